using System;
using System.Text;
using System.Runtime.Serialization;
using System.Drawing;
using Syncfusion.Windows.Forms.Diagram;
using RallaVik.Script;
using RallaVik.Graphics.Design;

namespace RallaVik.Graphics
{
	/// <summary>
	/// Summary description for DgtPictureButton.
	/// </summary>
	[Serializable()]
	[System.ComponentModel.DefaultProperty("ActionScript")]
	[System.ComponentModel.TypeConverter(typeof(DgtTypeConverter))]
	public class DgtPictureButton : DgtGroup
	{
		/// <summary>
		/// Type name returned by DgtType, which identifies this kind of element.
		/// </summary>
		public const string DgtTypeName = "PICTURE BUTTON";
		
		//
		//		private fields:
		//==========================================================
		private PictureButtonRectangle buttonRectangle;
		private bool defaultFocus=false;
		/// <summary>
		/// Number of integers written ahead of the scripts by Save and read back by Load: four
		/// bounds and the focus flag. Changing it changes the file layout.
		/// </summary>
		public const int PictureButtonIntegerHeaderSize=5;
		/// <summary>
		/// These defaults match the DefaultValue strings on the matching script properties.
		/// </summary>
		private Metascript actionScript=(Metascript)"RETURN;";
		private Metascript backgroundColorScript=(Metascript)"RETURN Grey;";
		private Metascript disableScript=(Metascript)"RETURN 0;";
		private Metascript foregroundColorScript=(Metascript)"RETURN Black;";

		//
		//		constructors:
		//==========================================================
		public DgtPictureButton()
		{
			// No rectangle is appended as a child here; Load appends the one that becomes the
			// child.
			buttonRectangle=new PictureButtonRectangle();
		}

		public DgtPictureButton(RectangleF rectangle)
		{
			buttonRectangle=new PictureButtonRectangle(rectangle);
			// The rectangle is a child of the group, so IdentifyButtonRectangleFromGroup can find
			// it again and Draw can skip it.
			AppendChild(buttonRectangle);
		}

		public DgtPictureButton(DgtPictureButton obj) : base(obj)
		{
			CopyDgtPictureButtonPortion(obj);
			// Points the field at the rectangle among this group's children, replacing the one
			// made by CopyDgtPictureButtonPortion. Throws DgtException when the children hold
			// none.
			IdentifyButtonRectangleFromGroup(false);
		}

		#region Serialization
		protected DgtPictureButton(SerializationInfo info,StreamingContext context) : base(info,context)
		{
			// Restore the data from the provided serialization store 
			defaultFocus=info.GetBoolean("defaultFocus");
			// get the scripts
			foregroundColorScript=(Metascript)info.GetString("foregroundColorScript");
			backgroundColorScript=(Metascript)info.GetString("backgroundColorScript");
			actionScript=(Metascript)info.GetString("actionScript");
			disableScript=(Metascript)info.GetString("disableScript");
		} 
		#endregion


		#region Properties
		/// <summary>
		/// The top left x coordinate of the button within its containing dynamic object.
		/// </summary>
		[System.ComponentModel.Category("Bounds")]
		[System.ComponentModel.Description("The X coordinate of the top left of the object in VDC units.")]
		[DgtProperty]
		public int TopLeftX
		{
			get 
			{
				// The bounds live on the button rectangle, not the group; these properties only
				// forward to it.
				return buttonRectangle.TopLeftX;
			}
			set 
			{
				buttonRectangle.TopLeftX = value;
			}
		}

		/// <summary>
		/// The top left y coordinate of the button within its containing dynamic object.
		/// </summary>
		[System.ComponentModel.Category("Bounds")]
		[System.ComponentModel.Description("The Y coordinate of the top left of the object in VDC units.")]
		[DgtProperty]
		public int TopLeftY
		{
			get 
			{
				return buttonRectangle.TopLeftY;
			}
			set 
			{
				buttonRectangle.TopLeftY = value;
			}
		}

		[System.ComponentModel.Category("Bounds")]
		[System.ComponentModel.Description("The X coordinate of the bottom right of the object in VDC units.")]
		[DgtProperty]
		public int BottomRightX
		{
			get 
			{
				return buttonRectangle.BottomRightX;
			}
			set 
			{
				buttonRectangle.BottomRightX = value;
			}
		}

		/// <summary>
		/// The bottom right y coordinate of the button within its containing dynamic object.
		/// </summary>
		[System.ComponentModel.Category("Bounds")]
		[System.ComponentModel.Description("The Y coordinate of the bottom right of the object in VDC units.")]
		[DgtProperty]
		public int BottomRightY
		{
			get 
			{
				return buttonRectangle.BottomRightY;
			}
			set 
			{
				buttonRectangle.BottomRightY = value;
			}
		}
		
		/// <summary>
		/// Whether the button takes input focus on startup.  Initial value false.
		/// </summary>
		[System.ComponentModel.Category("Behavior")]
		[System.ComponentModel.DefaultValue(false)]
		[System.ComponentModel.Description("Whether the widget gets keyboard focus by default.")]
		[DgtProperty]
		public bool DefaultFocus
		{
			get 
			{
				return this.defaultFocus;
			}
			set 
			{
				Set("DefaultFocus",ref this.defaultFocus,value);
			}
		}
		
		/// <summary>
		/// A script which returns non-zero to disable this button and zero to enable it.
		/// </summary>
		[System.ComponentModel.DefaultValue("RETURN 0;")]
		[System.ComponentModel.Description("A metascript which determines whether the button is disabled. The script should return non-zero to disable the button and zero to enable the button.")]
		[DgtProperty]
		public Metascript DisableScript
		{
			get 
			{
				return this.disableScript;
			}
			set 
			{
				Set("DisableScript",ref this.disableScript,value);
			}
		}
		
		/// <summary>
		/// A script which returns the color to display the button foreground in.
		/// </summary>
		[System.ComponentModel.DefaultValue("RETURN Black;")]
		[System.ComponentModel.Description("A metascript which dynamically defines what color to display the widget foreground in.")]
		[DgtProperty]
		public Metascript ForegroundColorScript
		{
			get 
			{
				return this.foregroundColorScript;
			}
			set 
			{
				// Set is not used here, so the fill colour can be updated before the change event
				// is raised.
				object oldValue=this.foregroundColorScript;
				this.foregroundColorScript=value;
				// Both colour setters write FillStyle.Color, so whichever was set last decides the
				// colour shown in the editor. Black is used when the script yields no
				// representative colour.
				FillStyle.Color=Dgt.GetRepresentativeColor(RallaVikModel,this.foregroundColorScript,DgtColor.Black);
				OnPropertyChanged(new PropertyEventArgs(this,"ForegroundColorScript",oldValue,this.foregroundColorScript));
			}
		}
		
		/// <summary>
		/// A script which returns the color to display the button background in.
		/// </summary>
		[System.ComponentModel.DefaultValue("RETURN Grey;")]
		[System.ComponentModel.Description("A metascript which dynamically defines what color to display the widget background in.")]
		[DgtProperty]
		public Metascript BackgroundColorScript
		{
			get 
			{
				return this.backgroundColorScript;
			}
			set 
			{
				object oldValue=this.backgroundColorScript;
				this.backgroundColorScript=value;
				FillStyle.Color=Dgt.GetRepresentativeColor(RallaVikModel,this.BackgroundColorScript,DgtColor.Grey);
				OnPropertyChanged(new PropertyEventArgs(this,"BackgroundColorScript",oldValue,this.backgroundColorScript));
			}
		}
		
		/// <summary>
		/// A script which is executed when this button is pressed.
		/// </summary>
		[System.ComponentModel.DefaultValue("RETURN;")]
		[System.ComponentModel.Description("A metascript which is executed when a user clicks on this button.")]
		[DgtProperty]
		public Metascript ActionScript
		{
			get 
			{
				return this.actionScript;
			}
			set 
			{
				Set("ActionScript",ref this.actionScript,value);
			}
		}
		#endregion

		#region DgtType identification code
		[System.ComponentModel.Category("Misc")]
		[System.ComponentModel.Description("The type of dynamic graphic object.")]
		[DgtProperty]
		public override string DgtType
		{
			get 
			{
				return DgtTypeName;
			}
		}
		#endregion

		#region Save and Load
		/// <summary>
		/// Save the dynamic graphic to the BFI file using the given writer.
		/// </summary>
		/// <param name="writer">A writer to perform the save operation.</param>
		public override void Save(DgtWriter writer)
		{
			// the super must declare the header
			writer.WriteHeader(this);
			// the bounds and color should be written 
			// follow with the button flaf
			int [] intData=new int[PictureButtonIntegerHeaderSize];
			// Integer layout is [0..3] bounds in VDC units and [4] the focus flag; Load reads the
			// same five in this order.
			intData[0]=TopLeftX;
			intData[1]=TopLeftY;
			intData[2]=BottomRightX;
			intData[3]=BottomRightY;
			// The focus flag is stored as 1 or 0.
			intData[4]= Convert.ToInt32(DefaultFocus);

			// write the int data
			writer.Write(intData);
			// write the script data
			writer.Write((string) ForegroundColorScript);
			// Scripts follow the integers in the order foreground, background, action, disable,
			// and Load reads them back in that order.
			writer.Write((string) BackgroundColorScript);
			writer.Write((string) ActionScript);
			writer.Write((string) DisableScript);

			// The adjusted bounds apply only while the group is written. The finally block
			// restores the model even if writing throws, so later elements are not written against
			// these bounds.
			try
			{
				// we need to write the group to the BFI file,
				// but we don't want it to write the 
				// controlled render stack info, because our 
				// dynamic picture button is pre-adjusted to pixel coords
				// reset the adjusted container for this purpose.
				RallaVikModel.SetAdjustedVdcBounds
					(TopLeftX,TopLeftY,BottomRightX,BottomRightY);
				// write the group
				writer.WriteGroup(this);
			}
			finally
			{
				RallaVikModel.ResetAdjustedVdcBounds();
			}

		}

		/// <summary>
		/// Load the dynamic graphic from the BFI file using the given reader.
		/// </summary>
		/// <param name="reader">A reader to perform the load operation.</param>
		public override void Load(DgtReader reader)
		{
			
			// Must match the integer layout written by Save.
			int [] intData=reader.ReadIntegers(PictureButtonIntegerHeaderSize);
			// adjust the coordinates
			int x1=RallaVikModel.GetReadAdjustedX(intData[0]);
			int y1=RallaVikModel.GetReadAdjustedY(intData[1]);
			int x2=RallaVikModel.GetReadAdjustedX(intData[2]);
			int y2=RallaVikModel.GetReadAdjustedY(intData[3]);
			// 
			DefaultFocus=Convert.ToBoolean(intData[4]);
			// Scripts are read into the existing Metascript objects in the order Save wrote them.
			ForegroundColorScript.SourceCode=reader.ReadString();
			BackgroundColorScript.SourceCode=reader.ReadString();
			ActionScript.SourceCode=reader.ReadString();
			DisableScript.SourceCode=reader.ReadString();

			// create the button rectangle
			RectangleF rect=RallaVikModel.GetPixelRectangle(x1,y1,x2,y2);
			buttonRectangle.Bounds=rect;
			buttonRectangle=new PictureButtonRectangle(rect);
			// The new rectangle becomes a child, so IdentifyButtonRectangleFromGroup finds it and
			// Draw skips it in the child loop.
			AppendChild(buttonRectangle);
			buttonRectangle.RallaVikModel=RallaVikModel;
			// read the rest of the group 
			try
			{
				// we need to read the group from the BFI file,
				// but we don't want it to read the 
				// controlled render stack info, because our 
				// dynamic picture button is pre-adjusted to pixel coords
				// reset the adjusted container for this purpose.
				RallaVikModel.SetAdjustedVdcBounds
					(TopLeftX,TopLeftY,BottomRightX,BottomRightY);
				// read the group
				reader.ReadGroup(this);
			}
			finally
			{
				// Restores the model's bounds even when ReadGroup throws.
				RallaVikModel.ResetAdjustedVdcBounds();
			}
			
		}

		#endregion
		#region Clone
		/// <summary>
		/// Create a new DGT picture button from this picture button.
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{
			// Goes through the copy constructor, so scripts and the rectangle are copied rather
			// than referenced.
			return new DgtPictureButton(this);
		}
		#endregion
		#region Serialization
		protected override void GetObjectData(SerializationInfo info,StreamingContext context)
		{
			// Keys added here must match those read by the serialization constructor.
			base.GetObjectData (info, context);
			// put the data into the serialization container
			info.AddValue("defaultFocus",this.defaultFocus);
			// save the script
			info.AddValue("foregroundColorScript",ForegroundColorScript.SourceCode);
			info.AddValue("backgroundColorScript",BackgroundColorScript.SourceCode);
			info.AddValue("actionScript",ActionScript.SourceCode);
			info.AddValue("disableScript",DisableScript.SourceCode);
		}

		#endregion
		#region Group Cloning and Copying
		public override DgtGroup CloneDgtGroupPortion()
		{
			// The group portion is copied first and the button-specific fields after it.
			DgtPictureButton button=new DgtPictureButton();
			button.CopyDgtGroupPortion(this);
			// fill in additional details
			button.CopyDgtPictureButtonPortion(this);
			return button;
		}

		/// <summary>
		/// Copy all rectangle specific properties from the specified reference into this object.
		/// Used by copy and clone methods.
		/// </summary>
		/// <param name="button"></param>
		protected void CopyDgtPictureButtonPortion(DgtPictureButton button)
		{
			this.defaultFocus=button.defaultFocus;
			// Scripts are copied by their source text through the string conversion, not by
			// reference.
			this.foregroundColorScript=(Metascript)button.ForegroundColorScript.SourceCode;
			this.backgroundColorScript=(Metascript)button.BackgroundColorScript.SourceCode;
			this.actionScript=(Metascript)button.ActionScript.SourceCode;
			this.disableScript=(Metascript)button.DisableScript.SourceCode;

			// create a new rectangle
			if(button.buttonRectangle!=null)
			{
				// The rectangle is copied only when the source has one; otherwise the current
				// field is kept.
				buttonRectangle=new PictureButtonRectangle(button.buttonRectangle);
			}
		}

		#endregion
		#region Drawing
		public override void Draw(System.Drawing.Graphics graphics)
		{
			if(Visible)
			{
				// set up a render matrix to apply our transformation
				graphics.Transform=Global.MatrixStack.Push(matrix);

				// draw the rectangle with our user defined colors and line depth
				buttonRectangle.Draw(graphics);
				// set the clipping region relative to pixel coords
				RectangleF pictureRect=RallaVikModel.GetPixelRectangle(TopLeftX,TopLeftY,BottomRightX,BottomRightY);
				// clip the drawing bounds to our viewpane region
				graphics.SetClip(pictureRect);
			
				// The rectangle was already drawn without the clip. Skipping it here keeps it from
				// being drawn a second time under the clip.
				for(int i=0;i<ChildCount;i++)
				{
					IDraw child=GetChild(i) as IDraw;
					if(child!=null && child!=buttonRectangle)
					{
						child.Draw(graphics);					
					}
				}
				// The clip is removed before the transform is popped, so elements drawn afterwards
				// are neither clipped nor transformed.
				graphics.ResetClip();

				// pop back to the previous transformation
				graphics.Transform=Global.MatrixStack.Pop();
			}

		}
		#endregion
		protected override void OnChildrenChangeComplete(NodeCollectionEventArgs evtArgs)
		{
			base.OnChildrenChangeComplete (evtArgs);

			// if we just added a rectangle, make sure it replaces the current button rectangle,
			// and don't do anything else
			if(evtArgs.ChangeType==CollectionExChangeType.Add && evtArgs.Node is PictureButtonRectangle)
			{
				// Any PictureButtonRectangle added as a child becomes the tracked rectangle; when
				// several are added, the last one wins.
				this.buttonRectangle=(PictureButtonRectangle) evtArgs.Node;
				return;
			}
		}
		/// <summary>
		/// Override method to ensure rectangle is
		/// properly identified when unpacking this dynamic.
		/// </summary>
		/// <param name="sender"></param>
		protected override void OnDeserialization(object sender)
		{
			base.OnDeserialization (sender);
			// Throws DgtException when the deserialized children hold no rectangle.
			IdentifyButtonRectangleFromGroup(false);
		}

		/// <summary>
		/// When this managed group is completed, it needs to figure out its rectangle.
		/// </summary>
		public override void HandleGroupCompletion()
		{
			// A group completed without a rectangle gets one created around it.
			IdentifyButtonRectangleFromGroup(true);
		}
		/// <summary>
		/// Get the PictureButtonRectangle from this groups children.
		/// </summary>
		private void IdentifyButtonRectangleFromGroup(bool autoCreate)
		{
			// With no children the loop never runs, so this reset is what leaves the field null.
			this.buttonRectangle=null;
			
			for(int i=0;i<ChildCount;i++)
			{
				INode child=GetChild(i);
				this.buttonRectangle=child as PictureButtonRectangle;
				if(this.buttonRectangle!=null)
				{
					break;
				}
			}

			// a true picture button
			if(this.buttonRectangle==null)
			{
				if(autoCreate)
				{
					// create an encompassing rectangle that is slightly
					// larger than this one
					int offset=8;
					RectangleF rect=new RectangleF(Bounds.X-offset,Bounds.Y-offset
						,Bounds.Width+2*offset,Bounds.Height+2*offset);

					this.buttonRectangle=new PictureButtonRectangle(rect);

					// Inserted at index 0 so it is the first child and is found first by the
					// search loop.
					InsertChild(this.buttonRectangle,0);
				}
				else
				{
					// this should NEVER happen unless user
					// tampered with BFI files.
					throw new DgtException("No PictureButtonRectangle found in picture button group.");
				}
			}

		}
	}
}
