// Stand-in for DeployLX licensing: the options of a validation request and its support details.
namespace DeployLX.Licensing.v3
{
    public class LicenseValidationRequestInfo
    {
        public bool DontShowForms { get; set; }
        public SupportInfo SupportInfo { get; set; }
    }

    public class SupportInfo
    {
        public string Company { get; set; }
        public string Email { get; set; }
        public string Product { get; set; }
        public string ProductVersion { get; set; }
        public bool UseFormEffects { get; set; }
        public string Website { get; set; }
    }
}
