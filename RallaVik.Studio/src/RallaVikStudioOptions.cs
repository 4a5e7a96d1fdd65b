/*
 * Keeps the studio's settings (diagram size, grid, nudge step, parts definition file, macro
 * folder) in one shared instance that Singleton loads lazily from Syncfusion's AppStateSerializer
 * under the class name, and that SaveOptions writes back under the same name. The metafile-order
 * flag is copied into the static DgtModel.RetainMetafileOrder when an instance is constructed,
 * after a successful load and on every set, so the model and the options agree.
 */
namespace RallaVik.Studio
{
	using System;
	using System.IO;

	using RallaVik.Common;
	using RallaVik.Graphics;

	[Serializable]
	public class RallaVikStudioOptions
	{
		private static readonly string SerializationTitle = typeof(RallaVikStudioOptions).Name;
		private const int DefaultDiagramWidth = 1024;
		private const int DefaultDiagramHeight = 768;
		private const int DefaultHorizontalGridSpacing = 20;
		private const int DefaultVerticalGridSpacing = 20;

		public RallaVikStudioOptions ()
		{
			// A new instance starts from the model's current flag, so a fresh default object does
			// not change model behaviour.
			this.retainMetafileOrder = DgtModel.RetainMetafileOrder;
		}

		#region Singleton
		private static RallaVikStudioOptions singleton = null;

		public static RallaVikStudioOptions Singleton
		{
			get
			{
				if (singleton == null)
				{
					LoadSingleton ();
				}
				return singleton;
			}
		}

		public static void LoadSingleton ()
		{
			if (singleton == null)
			{
				try
				{
					// Any failure here, including a stored object of another type failing the
					// cast, is written to the console and falls through to the default instance
					// below.
					singleton = (RallaVikStudioOptions) Syncfusion.Runtime.Serialization.AppStateSerializer.GetSingleton().DeserializeObject(SerializationTitle);
					if (singleton != null)
					{
						DgtModel.RetainMetafileOrder	= singleton.retainMetafileOrder;
					}
				}
				catch (Exception ex)
				{
					Console.WriteLine ("Error reading the " + SerializationTitle + " + information.");
					Console.WriteLine (ex);
				}
				if (singleton == null)
				{
					singleton = new RallaVikStudioOptions();
					singleton.retainMetafileOrder	= DgtModel.RetainMetafileOrder;
				}
			}
		}

		public static void SaveOptions ()
		{
			// Reading Singleton here loads or creates the instance first, so saving before any
			// load still writes a valid object.
			Syncfusion.Runtime.Serialization.AppStateSerializer.GetSingleton().SerializeObject(SerializationTitle, Singleton);
		}
		#endregion // Singleton

		private bool retainMetafileOrder;
		public bool RetainMetafileOrder
		{
			get {return this.retainMetafileOrder;}
			set
			{
				this.retainMetafileOrder = value;
				DgtModel.RetainMetafileOrder	= value;
			}
		}

		private int diagramWidth;
		public int DiagramWidth
		{
			// Zero means "not set": a stored width of 0 reads as 1024, while any other value,
			// negative included, is returned unchanged.
			get {return (this.diagramWidth != 0 ? this.diagramWidth : DefaultDiagramWidth);}
			set {this.diagramWidth = value;}
		}

		private int diagramHeight;
		public int DiagramHeight
		{
			get {return (this.diagramHeight != 0 ? this.diagramHeight : DefaultDiagramHeight);}
			set {this.diagramHeight = value;}
		}

		private bool displayGrid;
		public bool DisplayGrid
		{
			get {return this.displayGrid;}
			set {this.displayGrid = value;}
		}

		private bool snapToGrid;
		public bool SnapToGrid
		{
			get {return this.snapToGrid;}
			set {this.snapToGrid = value;}
		}

		private int horizontalGridSpacing = DefaultHorizontalGridSpacing;
		public int HorizontalGridSpacing
		{
			get {return this.horizontalGridSpacing;}
			set {this.horizontalGridSpacing = value;}
		}

		private int verticalGridSpacing = DefaultVerticalGridSpacing;
		public int VerticalGridSpacing
		{
			get {return this.verticalGridSpacing;}
			set {this.verticalGridSpacing = value;}
		}

		private float nudgeIncrement;
		public float NudgeIncrement
		{
			get {return this.nudgeIncrement;}
			set {this.nudgeIncrement = value;}
		}

		private string partsDefinitionFile = string.Empty;
		public string PartsDefinitionFile
		{
			// A null stored path reads as an empty string, so callers need no null check.
			get {return (this.partsDefinitionFile != null ? this.partsDefinitionFile : string.Empty);}
			set {this.partsDefinitionFile = value;}
		}

		/// <summary>
		/// Gets the folder where the <see cref="PartsDefinitionFile"/> is stored.
		/// </summary>
		public string PartsDefinitionDirectory
		{
			get
			{
				if (StringTool.IsDefined (this.partsDefinitionFile))
				{
					// GetFullPath resolves a relative path against the process's current
					// directory, so "parts\a.xml" yields that directory's "parts" subfolder.
					string		path = Path.GetFullPath(this.partsDefinitionFile);
					return Path.GetDirectoryName(path);
				}
				return string.Empty;
			}
		}

		private string macrodir = string.Empty;
		public string Macrodir
		{
			get {return (this.macrodir != null ? this.macrodir : string.Empty);}
			set {this.macrodir = value;}
		}
	}
}
