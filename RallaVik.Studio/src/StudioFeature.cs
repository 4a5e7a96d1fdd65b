/*
 * Wraps licence validation for one named studio feature through SecureLicenseManager. Initialize
 * creates an instance of the licensed type and validates it silently, storing any exception
 * instead of throwing it. Activate later validates again with forms allowed, after clearing the
 * cached licence. The status properties all derive from the stored licence's IsActivated and
 * IsActivation flags, treating a null licence as unlicensed.
 */
namespace RallaVik.Studio
{
	using System;
	using RallaVik.Common;
	using DeployLX.Licensing.v3;

	internal class StudioFeature
	{
		private object licensedObject;
		private readonly string featureName;

		private Exception licenseException;
		private SecureLicense license;

		internal StudioFeature(string name)
		{
			featureName = name;
		}

		public string FeatureName
		{
			get
			{
				return featureName;
			}
		}

		/// <summary>
		/// Only call this once.
		/// Will throw if called again.
		/// </summary>
		public void Initialize<T>()
			where T : new()
		{
			if (licensedObject != null)
			{
				// A non-null licensedObject means an earlier call got past new T(), so a second
				// call is rejected even if that earlier validation failed.
				throw new RallaVikException(@"StudioFeature.Initialize should only be called once.");
			}
			try
			{
				licensedObject = new T();
				LicenseValidationRequestInfo validationRequest = 
					CreateValidationRequest(false);
				license = SecureLicenseManager.Validate(licensedObject, null, validationRequest);
			}
			catch (System.Exception ex)
			{
				// The error is kept rather than rethrown, and license stays null; callers read it
				// through LicenseErrorOccurred and LicenseErrorText.
				licenseException = ex;
			}
		}

		public string FeatureStatus
		{
			get
			{
				if (IsLicensed)
				{
					return @"Licensed";
				}
				if (CanSave)
				{
					// Reached only for a licence that is not activated but is an activation
					// licence, because an activated one already returned Licensed.
					return @"Evaluation"; // only activated or activation
				}

				return @"Unlicensed";
			}
		}

		public bool CanSave
		{
			get
			{
				return 
					license != null &&
					(license.IsActivated || license.IsActivation);
			}
		}

		public bool IsLicensed
		{
			get
			{
				return 
					license != null && 
					license.IsActivated;
			}
		}

		public bool LicenseCanBeActivated
		{
			get
			{
				// True when validation produced no licence or an unactivated one, so Activate does
				// nothing once the licence is activated.
				return 
					license == null || 
					!license.IsActivated;
			}
		}

		public void Activate()
		{
			if (LicenseCanBeActivated)
			{
				try
				{
					if(license != null)
					{ 
						// Clears the cached result so the next Validate call does not reuse the
						// earlier licence state.
						SecureLicenseManager.ResetCacheForLicense(license); 
					}
					LicenseValidationRequestInfo validationRequest = 
						CreateValidationRequest(true);
					license = SecureLicenseManager.Validate(licensedObject, null, validationRequest);
				}
				catch (System.Exception ex)
				{
					// The failure is reported only in this dialog; license keeps its previous
					// value and licenseException is not updated.
					System.Windows.Forms.MessageBox.Show
					(
						@"Error activating the " +
						featureName +
						@" license:" +
						System.Environment.NewLine + ex.Message, 
						@"Licensing Error",
						System.Windows.Forms.MessageBoxButtons.OK,
						System.Windows.Forms.MessageBoxIcon.Error
					);
				}
			}
		}

		public bool LicenseErrorOccurred
		{
			get
			{
				return licenseException != null;
			}
		}

		public string LicenseErrorText
		{
			get
			{
				if (licenseException == null)
				{
					return string.Empty;
				}
				return licenseException.Message;
			}
		}

		/// <summary>
		/// The validation request can display the support form etc,
		/// which is only done when showForms is set.
		/// </summary>
		private LicenseValidationRequestInfo CreateValidationRequest(bool showForms)
		{
			LicenseValidationRequestInfo request =
				new LicenseValidationRequestInfo();
			// Initialize passes false and validates without forms, while Activate passes true so
			// the validation may show its activation and support forms.
			request.DontShowForms = !showForms;
			request.SupportInfo = CreateSupportInfo();

			return request;
		}

		private SupportInfo CreateSupportInfo()
		{
			SupportInfo supportInfo = new SupportInfo();
			supportInfo.Company = "Example Vendor";
			supportInfo.Email = "support@vendor.example";
			supportInfo.Product = "RallaVik Studio";
			supportInfo.ProductVersion = RallaVikStudio.Version;
			supportInfo.UseFormEffects = true;
			supportInfo.Website = "http://vendor.example";
			return supportInfo;
		}
	}
}
