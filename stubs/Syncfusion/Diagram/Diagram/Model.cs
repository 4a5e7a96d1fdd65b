// Stand-in for Syncfusion Essential Diagram: Model, the root of a diagram (page size, background,
// layers, modified flag).
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Runtime.Serialization;

namespace Syncfusion.Windows.Forms.Diagram
{
	/// <summary>
	/// The root group of a diagram. Width and Height are the page size in world units; any
	/// property change below it sets Modified.
	/// </summary>
	[Serializable]
	public class Model : Group, ISupportInitialize
	{
		private float width = 816F;
		private float height = 1056F;
		private GraphicsUnit measurementUnits = GraphicsUnit.Pixel;
		private float measurementScale = 1F;
		private BackgroundStyle backgroundStyle = new BackgroundStyle();
		private RenderingStyle renderingStyle = new RenderingStyle();
		private ShadowStyle shadowStyle = new ShadowStyle();
		private LayerCollection layers = new LayerCollection();
		[NonSerialized]
		private PageSettings pageSettings;
		private bool modified;
		private int updateCount;
		private bool boundaryConstraintsEnabled = true;

		/// <summary>Raised when Modified changes or, after EndUpdate, when the model should be redrawn.</summary>
		[field: NonSerialized]
		public event EventHandler ModelChanged;

		public Model()
		{
			backgroundStyle.Properties = this;
			renderingStyle.Properties = this;
			shadowStyle.Properties = this;
		}

		public Model(Model src) : base(src)
		{
			width = src.width;
			height = src.height;
			measurementUnits = src.measurementUnits;
			measurementScale = src.measurementScale;
			backgroundStyle = new BackgroundStyle { Color = src.backgroundStyle.Color, Type = src.backgroundStyle.Type, Properties = this };
		}

		protected Model(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			width = info.GetSingle("width");
			height = info.GetSingle("height");
			measurementUnits = (GraphicsUnit)info.GetInt32("measurementUnits");
			measurementScale = info.GetSingle("measurementScale");
			backgroundStyle = new BackgroundStyle { Color = Color.FromArgb(info.GetInt32("backgroundColor")), Properties = this };
		}

		protected override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("width", width);
			info.AddValue("height", height);
			info.AddValue("measurementUnits", (int)measurementUnits);
			info.AddValue("measurementScale", measurementScale);
			info.AddValue("backgroundColor", backgroundStyle.Color.ToArgb());
		}

		public override object Clone()
		{
			return new Model(this);
		}

		/// <summary>The page width in world units.</summary>
		public new float Width
		{
			get { return width; }
			set
			{
				float old = width;
				width = value;
				if (old != value)
				{
					OnPropertyChanged(new PropertyEventArgs(this, "Width", old, value));
				}
			}
		}

		/// <summary>The page height in world units.</summary>
		public new float Height
		{
			get { return height; }
			set
			{
				float old = height;
				height = value;
				if (old != value)
				{
					OnPropertyChanged(new PropertyEventArgs(this, "Height", old, value));
				}
			}
		}

		/// <summary>The page: (0, 0, Width, Height).</summary>
		public override RectangleF Bounds
		{
			get { return new RectangleF(0, 0, width, height); }
			set
			{
				Width = value.Width;
				Height = value.Height;
			}
		}

		public GraphicsUnit MeasurementUnits
		{
			get { return measurementUnits; }
			set { measurementUnits = value; }
		}

		public float MeasurementScale
		{
			get { return measurementScale; }
			set { measurementScale = value; }
		}

		[Browsable(false)]
		public BackgroundStyle BackgroundStyle
		{
			get { return backgroundStyle; }
		}

		[Browsable(false)]
		public RenderingStyle RenderingStyle
		{
			get { return renderingStyle; }
		}

		[Browsable(false)]
		public ShadowStyle ShadowStyle
		{
			get { return shadowStyle; }
		}

		[Browsable(false)]
		public LayerCollection Layers
		{
			get { return layers; }
		}

		[Browsable(false)]
		public PageSettings PageSettings
		{
			get
			{
				if (pageSettings == null)
				{
					pageSettings = new PageSettings();
				}
				return pageSettings;
			}
			set { pageSettings = value; }
		}

		/// <summary>Whether nodes are kept inside the page while editing.</summary>
		public bool BoundaryConstraintsEnabled
		{
			get { return boundaryConstraintsEnabled; }
			set { boundaryConstraintsEnabled = value; }
		}

		/// <summary>Whether the model changed since it was last marked unmodified.</summary>
		[Browsable(false)]
		public bool Modified
		{
			get { return modified; }
			set
			{
				if (modified != value)
				{
					modified = value;
					RaiseModelChanged();
				}
			}
		}

		/// <summary>Whether BeginUpdate has been called more often than EndUpdate.</summary>
		[Browsable(false)]
		public bool Updating
		{
			get { return updateCount > 0; }
		}

		public void BeginUpdate()
		{
			updateCount++;
		}

		public void EndUpdate()
		{
			EndUpdate(true);
		}

		/// <summary>Ends an update; with <paramref name="refresh"/> the views are told to redraw.</summary>
		public void EndUpdate(bool refresh)
		{
			if (updateCount > 0 && --updateCount == 0 && refresh)
			{
				RaiseModelChanged();
			}
		}

		private void RaiseModelChanged()
		{
			if (updateCount == 0 && ModelChanged != null)
			{
				ModelChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>Any change below the model marks it modified and tells the views to redraw.</summary>
		protected override void OnPropertyChanged(PropertyEventArgs evtArgs)
		{
			base.OnPropertyChanged(evtArgs);
			if (Modified)
			{
				RaiseModelChanged();
			}
			Modified = true;
		}

		/// <summary>Paints the background over the page and then the nodes.</summary>
		public override void Draw(System.Drawing.Graphics graphics)
		{
			DrawBackground(graphics);
			DrawNodes(graphics);
		}

		/// <summary>Paints BackgroundStyle over the page.</summary>
		public virtual void DrawBackground(System.Drawing.Graphics graphics)
		{
			graphics.Transform = Global.ViewMatrix;
			graphics.SmoothingMode = renderingStyle.SmoothingMode == SmoothingMode.Invalid ? SmoothingMode.Default : renderingStyle.SmoothingMode;
			RectangleF page = Bounds;
			if (backgroundStyle.Color.A != 0)
			{
				using (Brush brush = backgroundStyle.CreateBrush(page))
				{
					graphics.FillRectangle(brush, page);
				}
			}
		}

		/// <summary>Draws each node in order (non-Node children such as plain INodes are skipped).</summary>
		public virtual void DrawNodes(System.Drawing.Graphics graphics)
		{
			base.Draw(graphics);
		}

		void ISupportInitialize.BeginInit()
		{
			BeginUpdate();
		}

		void ISupportInitialize.EndInit()
		{
			EndUpdate();
		}
	}

	/// <summary>A named layer of the model.</summary>
	[Serializable]
	public class Layer
	{
		public Layer()
		{
			Visible = true;
		}

		public Layer(string name) : this()
		{
			Name = name;
		}

		public string Name { get; set; }
		public bool Visible { get; set; }
	}

	/// <summary>The layers of a model.</summary>
	[Serializable]
	public class LayerCollection : CollectionBase
	{
		public Layer this[int index]
		{
			get { return (Layer)InnerList[index]; }
		}

		public int Add(Layer layer)
		{
			return InnerList.Add(layer);
		}

		public int Add(string name)
		{
			return Add(new Layer(name));
		}

		public Layer this[string name]
		{
			get
			{
				foreach (Layer layer in InnerList)
				{
					if (layer.Name == name)
					{
						return layer;
					}
				}
				return null;
			}
		}
	}
}
