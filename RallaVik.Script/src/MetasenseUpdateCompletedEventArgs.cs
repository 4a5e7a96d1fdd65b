using System;
using System.ComponentModel;

namespace RallaVik.Script
{
    /// <summary>
    /// Reports the end of a metasense site update: its error, if any, and whether it was
    /// cancelled.
    /// </summary>
    public class MetasenseUpdateCompletedEventArgs : AsyncCompletedEventArgs
    {
        public MetasenseUpdateCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }
}
