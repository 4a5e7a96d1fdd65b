/*
 * Keeps a diagram rectangle's pixel geometry and an integer VDC copy of its corners in step, with
 * the RallaVikModel converting between the two. Setting a VDC corner property converts the value
 * to pixels and writes the inherited X, Y, Width or Height. Outside construction and Load, the VDC
 * fields are refreshed only by UpdateVdcBounds, which runs after moves, scales, bounds changes and
 * a change of model. Load and Write carry the four corners to and from integer records, with the
 * model applying read and write adjustments. The class also holds the label and the ID, whose
 * presence defines EzEngable, and setters that raise PropertyChanged only on a real change.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;
using RallaVik.Common;
using Syncfusion.Windows.Forms.Diagram;

namespace RallaVik.Graphics
{
	/// <summary>
	/// An abstract rectangle based on a RallaVik device coordinate system (VDC).
	/// </summary>
	[TypeConverter(typeof(Design.DgtTypeConverter))]
	public abstract class DgtRectangleBase : Syncfusion.Windows.Forms.Diagram.Rectangle, IEzEngableObject, IDgtObject
	{
		/// <summary>
		/// Number of leading integers Write puts in each record for the four corners, ahead of any
		/// derived-class header values.
		/// </summary>
		public const int RectangleBaseIntegerHeaderSize = 4;
		
		/// <summary>
		/// The four VDC corner fields always mirror the pixel bounds as last converted by
		/// UpdateVdcBounds.
		/// </summary>
		private int bottomRightX;
		private int bottomRightY;
		private string id;
		private string label;
		private DgtModel model;
		private int topLeftX;
		private int topLeftY;
		
		public abstract DgtCategory Category { get;}
		[Category("Misc")]
		[Description("The type of dynamic graphic object.")]		
		[Design.DgtProperty]
		public abstract string DgtType { get;}
		public abstract void Save(DgtWriter writer);
		public abstract void Load(DgtReader reader);
		
		/// <summary>
		/// DefaultEzEngable is false here, so a new object gets no ID unless a derived class
		/// returns true.
		/// </summary>
		public DgtRectangleBase() : base()
		{
			EzEngable = DefaultEzEngable;
		}
		
		public DgtRectangleBase(RectangleF rectangle) : base(rectangle)
		{
			EzEngable = DefaultEzEngable;
		}
		
		public DgtRectangleBase(PointF[] points) : base(points)
		{
			EzEngable = DefaultEzEngable;
		}
		
		/// <summary>
		/// Copies the VDC corners and label directly, and passes the ID through Dgt.CopyEzEngID;
		/// the model reference is not copied, so the copy starts with a null RallaVikModel.
		/// </summary>
		public DgtRectangleBase(DgtRectangleBase obj) : base(obj)
		{
			this.label = obj.label;
			this.id = Dgt.CopyEzEngID(obj.id);
			this.topLeftX = obj.topLeftX;
			this.topLeftY = obj.topLeftY;
			this.bottomRightX = obj.bottomRightX;
			this.bottomRightY = obj.bottomRightY;
		}
		
		/// <summary>
		/// Reads the same keys that GetObjectData writes, so the two must stay matched.
		/// </summary>
		protected DgtRectangleBase(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			this.label = info.GetString("label");
			this.id = Dgt.CopyEzEngID(info.GetString("id"));
			this.topLeftX = info.GetInt32("topLeftX");
			this.topLeftY = info.GetInt32("topLeftY");
			this.bottomRightX = info.GetInt32("bottomRightX");
			this.bottomRightY = info.GetInt32("bottomRightY");
		}
		
		/// <summary>
		/// The model/drawing on which this object is placed.
		/// </summary>
		public virtual DgtModel RallaVikModel
		{
			get
			{
				return model;
			}
			set
			{
				// Only an actual change of model re-derives the VDC corners from the current pixel
				// bounds, since another model can map the same pixels to different VDC values.
				if (model != value)
				{
					this.model = value;
					UpdateVdcBounds();
				}
			}
		}
		
		protected virtual bool DefaultEzEngable
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// The x coordinate of the top left corner in VDC units.
		/// </summary>
		[Category("Bounds")]
		[Design.DgtProperty]
		[Description("The X coordinate of the top left of the object in VDC units.")]
		public int TopLeftX
		{
			get
			{
				return topLeftX;
			}
			// Needs a non-null RallaVikModel. The topLeftX field is not written here; it is
			// refreshed once the pixel change reaches UpdateVdcBounds.
			set
			{
				value = Dgt.CheckSetVdcUnits(topLeftX, value);
				this.X = (float)RallaVikModel.GetPixelX(value);
			}
		}
		
		/// <summary>
		/// The y coordinate of the top left corner in VDC units.
		/// </summary>
		[Category("Bounds")]
		[Design.DgtProperty]
		[Description("The Y coordinate of the top left of the object in VDC units.")]
		public int TopLeftY
		{
			get
			{
				return topLeftY;
			}
			set
			{
				value = Dgt.CheckSetVdcUnits(topLeftY, value);
				this.Y = (float)RallaVikModel.GetPixelY(value);
			}
		}
		
		/// <summary>
		/// The x coordinate of the bottom right corner in VDC units.
		/// </summary>
		[Category("Bounds")]
		[Design.DgtProperty]
		[Description("The X coordinate of the bottom right of the object in VDC units.")]
		public int BottomRightX
		{
			get
			{
				return bottomRightX;
			}
			// Width comes from converting the VDC span rather than the corner itself: with
			// topLeftX 100 and a new value of 300, Width is GetPixelX(200).
			set
			{
				value = Dgt.CheckSetVdcUnits(bottomRightX, value);
				this.Width = (float)RallaVikModel.GetPixelX(value - topLeftX);
			}
		}
		
		/// <summary>
		/// The y coordinate of the bottom right corner in VDC units.
		/// </summary>
		[Category("Bounds")]
		[Design.DgtProperty]
		[Description("The Y coordinate of the bottom right of the object in VDC units.")]
		public int BottomRightY
		{
			get
			{
				return bottomRightY;
			}
			set
			{
				value = Dgt.CheckSetVdcUnits(bottomRightY, value);
				this.Height = (float)RallaVikModel.GetPixelY(value - topLeftY);
			}
		}
		
		protected virtual string DrawingLabel
		{
			get
			{
				return DgtType;
			}
		}

		/// <summary>
		/// A label used by the MetaScript SEND graphics command to identify which DGT object is meant.  This value
		/// is essential for MetaScript SEND command functionality.  It is not used directly by EzEng and the Dgt Studio.
		/// </summary>
		[Category("Misc")]
		[Design.DgtProperty]
		[Description("A label used to identify this object in metascript SEND message commands.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Label
		{
			get
			{
				return label;
			}
			// The model vets the new label against the old one; no PropertyChanged is raised for
			// label changes.
			set
			{
				label = RallaVikModel.CheckLabel(label, value);
			}
		}
		
		/// <summary>
		/// The unique ID for this object.  You don't have to set this value for the Gfx Engine
		/// Studio to work, but it's essential for the EzEng to be able to ID DGT objects as the
		/// Studio does.
		/// </summary>
		[Category("Misc")]
		[Design.DgtProperty]
		[Description("A unique ID used by EzEng to interact with this object in a dgt file. This ID is not required to be set for Studio functionality.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string ID
		{
			get
			{
				return id;
			}
			// PropertyChanged is raised on every set, even when CheckID leaves the ID unchanged.
			set
			{
				object oldValue = id;
				id = RallaVikModel.CheckID(id, value);
				OnPropertyChanged(new PropertyEventArgs(this, "ID", oldValue, id));
			}
		}
		
		/// <summary>
		/// Whether this object can be edited by EzEng.  Setting this to true will result in the
		/// ID property being automatically assigned.
		/// </summary>
		[Category("Misc")]
		[Design.DgtProperty]
		[Description("Whether this object can be edited in EzEng. Note that setting this to true will result in the ID property being automatically assigned.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool EzEngable
		{
			get
			{
				return StringTool.IsDefined(ID);
			}
			// Turning EzEngable off clears the ID to empty, and turning it on generates a fresh
			// one; the getter then reads the result back from ID.
			set
			{
				if (this.EzEngable != value)
				{
					object oldValue = this.EzEngable;
					if (this.EzEngable)
					{
						id = string.Empty;
					}
					else
					{
						id = Dgt.GetEzEngID();
					}
					OnPropertyChanged(new PropertyEventArgs(this, "EzEngable", oldValue, value));				
				}
			}
		}

		/// <summary>
		/// Keys written here must match those read in the serialization constructor.
		/// </summary>
		protected override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("label", label);
			info.AddValue("id", id);
			info.AddValue("topLeftX", topLeftX);
			info.AddValue("topLeftY", topLeftY);
			info.AddValue("bottomRightX", bottomRightX);
			info.AddValue("bottomRightY", bottomRightY);
		}

		/// <summary>
		/// The base handler runs first so X, Y, Width and Height already hold the new geometry
		/// before they are converted to VDC.
		/// </summary>
		protected override void OnBoundsChanged(BoundsEventArgs e)
		{
			base.OnBoundsChanged(e);
			UpdateVdcBounds();
		}
		
		protected override void OnMove(MoveEventArgs e)
		{
			base.OnMove(e);
			UpdateVdcBounds();
		}

		protected override void OnScale(ScaleEventArgs e)
		{
			base.OnScale(e);
			UpdateVdcBounds();
		}

		/// <summary>
		/// With no model the VDC fields are left as they were.
		/// </summary>
		protected void UpdateVdcBounds()
		{
			if (RallaVikModel != null)
			{
				// Each call passes the pixel coordinate together with the current VDC value to the
				// model.
				topLeftX = RallaVikModel.GetVdcX(this.X, this.topLeftX);
				topLeftY = RallaVikModel.GetVdcY(this.Y, this.topLeftY);
				// The bottom-right corner is derived from X plus Width and Y plus Height.
				bottomRightX = RallaVikModel.GetVdcX(this.X + this.Width, this.bottomRightX);
				bottomRightY = RallaVikModel.GetVdcY(this.Y + this.Height, this.bottomRightY);
			}
		}
		
		/// <summary>
		/// Each of the four corners is read on its own, so one bad value does not stop the rest;
		/// the errors are collected and rethrown afterwards.
		/// </summary>
		protected virtual void Load(int[] values)
		{
			List<Exception> exs = null;
			try
			{
				topLeftX = RallaVikModel.GetReadAdjustedX(values[0]);
			}
			catch (Exception ex)
			{
				exs = new List<Exception>(4);
				exs.Add(ex);
				// A failed top-left coordinate falls back to 0.
				topLeftX = 0;
			}
			try
			{
				topLeftY = RallaVikModel.GetReadAdjustedY(values[1]);
			}
			catch (Exception ex)
			{
				if (exs == null)
				{
					exs = new List<Exception>(4);
				}
				exs.Add(ex);
				topLeftY = 0;
			}
			try
			{
				bottomRightX = RallaVikModel.GetReadAdjustedX(values[2]);
			}
			catch (Exception ex)
			{
				if (exs == null)
				{
					exs = new List<Exception>(4);
				}
				exs.Add(ex);
				// A failed bottom-right coordinate falls back to the top-left value, giving a
				// zero-length span on that axis.
				bottomRightX = topLeftX;
			}
			try
			{
				bottomRightY = RallaVikModel.GetReadAdjustedY(values[3]);
			}
			catch (Exception ex)
			{
				if (exs == null)
				{
					exs = new List<Exception>(4);
				}
				exs.Add(ex);
				bottomRightY = topLeftY;
			}

			// The pixel rectangle is built from the loaded VDC corners and becomes the shape's
			// path before the VDC values are normalised from it.
			RectangleF pixelRect = RallaVikModel.GetPixelRectangle(topLeftX, topLeftY, bottomRightX, bottomRightY);
			grfxPath = new GraphicsPath();
			grfxPath.AddRectangle(pixelRect);
			UpdateVdcBounds();
			// Only the first error is thrown, and only after the whole rectangle has been set up
			// from whatever values could be read.
			if (exs != null && exs.Count > 0)
			{
				throw exs[0];
			}
		}
		
		/// <summary>
		/// Record layout is the four write-adjusted corners followed by the header; a header of {7,
		/// 9} gives [x1, y1, x2, y2, 7, 9].
		/// </summary>
		protected virtual void Write(DgtWriter writer, params int[] header)
		{
			int[] values = new int[header.Length + RectangleBaseIntegerHeaderSize];
			values[0] = RallaVikModel.GetWriteAdjustedX(TopLeftX);
			values[1] = RallaVikModel.GetWriteAdjustedY(TopLeftY);
			values[2] = RallaVikModel.GetWriteAdjustedX(BottomRightX);
			values[3] = RallaVikModel.GetWriteAdjustedY(BottomRightY);
			System.Array.Copy(header, 0, values, RectangleBaseIntegerHeaderSize, header.Length);
			writer.Write(values);
		}

		/// <summary>
		/// Scripts are compared by source text, so a new instance with identical source is not
		/// stored and raises no event.
		/// </summary>
		protected void SetScript(string propertyName, ref Script.Metascript script, Script.Metascript newScript)
		{
			if (script.SourceCode != newScript.SourceCode)
			{
				Script.Metascript oldValue = script;
				script = newScript;
				OnPropertyChanged(new PropertyEventArgs(this, propertyName, oldValue, newScript));
			}
		}
		
		/// <summary>
		/// SetInt, SetString, SetBool and SetColor assign the field through ref and raise
		/// PropertyChanged with old and new values only when they differ.
		/// </summary>
		protected void SetInt(string propertyName, ref int value, int newValue)
		{
			if (value != newValue)
			{
				int oldValue = value;
				value = newValue;
				OnPropertyChanged(new PropertyEventArgs(this, propertyName, oldValue, newValue));
			}
		}

		protected void SetString(string propertyName, ref string value, string newValue)
		{
			if (value != newValue)
			{
				string oldValue = value;
				value = newValue;
				OnPropertyChanged(new PropertyEventArgs(this, propertyName, oldValue, newValue));
			}
		}
		
		protected void SetBool(string propertyName, ref bool value, bool newValue)
		{
			if (value != newValue)
			{
				bool oldValue = value;
				value = newValue;
				OnPropertyChanged(new PropertyEventArgs(this, propertyName, oldValue, newValue));
			}
		}

		/// <summary>
		/// Colours are compared by their integer values.
		/// </summary>
		protected void SetColor(string propertyName, ref DgtColor value, DgtColor newValue)
		{
			if ((int)value != (int)newValue)
			{
				DgtColor oldValue = value;
				value = newValue;
				OnPropertyChanged(new PropertyEventArgs(this, propertyName, oldValue, newValue));
			}
		}

		#region IEzEngableObject Members
		
		/// <summary>
		/// Lets other code raise PropertyChanged on this object with arguments it has built itself.
		/// </summary>
		public void RaiseEvent(PropertyEventArgs e)
		{
			OnPropertyChanged(e);
		}
		
		#endregion
	}
}
