/*
 * Keeps one site definition per server address for the whole process. The first request for an
 * address loads a stored copy, or builds a new definition when none is found.
 */
using System.Collections.Generic;

namespace RallaVik.Script
{
    public static class MetasenseRegistry
    {
        private static Dictionary<string, MetasenseSiteDefinition> cache = new Dictionary<string, MetasenseSiteDefinition>();

        public static MetasenseSiteDefinition LoadMetasense(string serverAddress)
        {
            if (!cache.ContainsKey(serverAddress))
            {
                MetasenseSiteDefinition site = MetasenseSiteDefinition.LoadFromCache(serverAddress);

                if (site == null)
                    site = new MetasenseSiteDefinition(serverAddress);

                // Later calls with the same address return this same instance.
                cache.Add(serverAddress, site);

                return site;
            }

            return cache[serverAddress];
        }
    }
}
