// Stand-in for DeployLX licensing: SecureLicenseManager. It stands in for a licence check that
// always refuses: Validate throws, shows no form and accepts a null instance.
using System;
using System.ComponentModel;

namespace DeployLX.Licensing.v3
{
    /// <summary>
    /// The licence provider named in [LicenseProvider] attributes. No licence is ever granted.
    /// </summary>
    public class SecureLicenseManager : LicenseProvider
    {
        /// <summary>
        /// Checks the licence of <paramref name="type"/> (or of the instance's type). There is no
        /// licence to find, so this always throws a <see cref="LicenseException"/>.
        /// </summary>
        public static SecureLicense Validate(object instance, Type type, LicenseValidationRequestInfo info)
        {
            Type licensedType = type != null ? type : (instance != null ? instance.GetType() : typeof(object));
            string product = info != null && info.SupportInfo != null ? info.SupportInfo.Product : null;
            throw new LicenseException(licensedType, instance,
                "No valid licence was found for " + (product ?? licensedType.FullName) + ".");
        }

        /// <summary>
        /// Forgets a cached validation result for the licence. No result is ever cached, since
        /// no validation succeeds.
        /// </summary>
        public static void ResetCacheForLicense(SecureLicense license)
        {
        }

        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            try
            {
                return Validate(instance, type, null);
            }
            catch (LicenseException)
            {
                if (allowExceptions)
                {
                    throw;
                }
                return null;
            }
        }
    }
}
