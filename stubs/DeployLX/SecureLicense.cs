// Stand-in for DeployLX licensing: SecureLicense, a licence that Validate would return.
using System.ComponentModel;

namespace DeployLX.Licensing.v3
{
    public class SecureLicense : License
    {
        private readonly string key = string.Empty;

        public bool IsActivated { get; private set; }
        public bool IsActivation { get; private set; }

        public override string LicenseKey
        {
            get { return key; }
        }

        public override void Dispose()
        {
        }
    }
}
