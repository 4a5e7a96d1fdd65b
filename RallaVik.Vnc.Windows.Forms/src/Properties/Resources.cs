namespace RallaVik.Vnc.Windows.Forms.Properties {
    using System.Drawing;
    using System.Resources;

	/// <summary>
	/// The images of the assembly, read from the embedded Properties/Resources.resx.
	/// </summary>
	internal class Resources {
		static ResourceManager resourceManager;

		/// <summary>
		/// Created on first use. The base name must equal the embedded .resources name, or lookups
		/// throw MissingManifestResourceException.
		/// </summary>
		internal static ResourceManager ResourceManager {
			get {
				if (resourceManager == null)
					resourceManager = new ResourceManager("RallaVik.Vnc.Windows.Forms.Properties.Resources", typeof(Resources).Assembly);
				return resourceManager;
			}
		}

		internal static Bitmap Colors {
			get { return (Bitmap) ResourceManager.GetObject("Colors"); }
		}

		internal static Bitmap Resolution {
			get { return (Bitmap) ResourceManager.GetObject("Resolution"); }
		}
	}
}
