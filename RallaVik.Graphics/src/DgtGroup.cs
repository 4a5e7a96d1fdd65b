/*
 * Provides the shared base for dynamic graphic groups built on a Syncfusion diagram Group: it
 * holds a label, an EzEng ID and the owning DgtModel, and exposes them as designer properties.
 * Derived types supply DgtType, Save and Load, and use the Set overloads so that each real change
 * raises OnPropertyChanged with the old and new values. Label and ID go through the model's
 * checks, so RallaVikModel must be assigned before either is set. Bounds, move and rotate events
 * fan out to child objects through UpdateDerivedGeometry. Assigning the model pushes it down to
 * each IDgtObject child. Both walks run while this group's matrix sits on the global matrix stack.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.Serialization;
using Syncfusion.Windows.Forms.Diagram;
using RallaVik.Common;
using RallaVik.Graphics.Design;
using RallaVik.Script;

namespace RallaVik.Graphics
{
	[
	TypeConverter (typeof (DgtTypeConverter))
	]
	public abstract class DgtGroup : Syncfusion.Windows.Forms.Diagram.Group, IEzEngableObject, IDgtObject, ICloneable
	{
		private string id;
		private string label;
		/// <summary>
		/// Owning model. CopyDgtGroupPortion copies it, but the copy constructor and the
		/// serialization constructor do not, so copies made those ways have no model until
		/// RallaVikModel is set.
		/// </summary>
		private DgtModel model;

		public DgtGroup()
		{
			Initialize();
			// Runs after Initialize. The setter acts only when the value differs from the current
			// state, so a type whose DefaultEzEngable is true gets a fresh ID from Dgt.GetEzEngID
			// here when none is defined.
			EzEngable = DefaultEzEngable;
		}

		public DgtGroup(DgtGroup group) : base(group)
		{
			label = group.label;
			// The ID is passed through Dgt.CopyEzEngID rather than assigned directly, both here
			// and when deserializing.
			id = Dgt.CopyEzEngID(group.id);
			Initialize();
		}

		/// <summary>
		/// Restores label and id under the same keys GetObjectData writes; the model is not part of
		/// the stored data.
		/// </summary>
		protected DgtGroup(SerializationInfo info, StreamingContext context) : base(info,context) 
		{
			label = info.GetString("label");
			id = Dgt.CopyEzEngID(info.GetString("id"));
		}

		/// <summary>
		/// Read by the public constructor to decide whether a new object starts with an EzEng ID.
		/// </summary>
		protected virtual bool DefaultEzEngable {get {return false;}}

		[Description("The type of dynamic graphic object.")]
		public abstract string DgtType 
		{ 
			get;
		}

		public virtual DgtCategory Category 
		{
			get {return DgtCategory.Dynamic;}
		}
		
		public abstract void Save(DgtWriter writer);
		public abstract void Load(DgtReader reader);

		protected override void GetObjectData(SerializationInfo info, StreamingContext context) 
		{
			base.GetObjectData(info, context);
			info.AddValue("label",label);
			info.AddValue("id",id);
		}
		
		/// <summary>
		/// Allows move, resize, rotate and selection but not vertex editing; used by the default
		/// and copy constructors.
		/// </summary>
		private void Initialize()
		{
			EditStyle.AllowMove = true;
			EditStyle.AllowResize = true;
			EditStyle.AllowRotate = true;
			EditStyle.AllowVertexEdit = false;
			EditStyle.AllowSelect = true;
		}

		/// <summary>
		/// Both clone methods throw NotImplementedException unless a derived type overrides them.
		/// </summary>
		public virtual object Clone()
		{
			throw new NotImplementedException ("The Clone method for "+GetType().Name+" has not been implemented." );
		}

		public virtual DgtGroup CloneDgtGroupPortion()
		{
			throw new NotImplementedException ("The CloneDgtGroupPortion method for "+GetType().Name+" has not been implemented." );
		}

		/// <summary>
		/// Copies the model reference, the label and a CopyEzEngID copy of the ID. Derived
		/// CloneDgtGroupPortion methods call it on a freshly constructed object.
		/// </summary>
		protected void CopyDgtGroupPortion(DgtGroup group)
		{
			model = group.model;
			label = group.label;
			id = Dgt.CopyEzEngID(group.ID);
		}

		public override string ToString()
		{
			return DgtType;
		}
		
		/// <summary>
		/// The base handler runs first, then children refresh their derived geometry; move and
		/// rotate follow the same pattern.
		/// </summary>
		protected override void OnBoundsChanged(BoundsEventArgs evtArgs)
		{
			base.OnBoundsChanged (evtArgs);
			UpdateDerivedGeometry();
		}

		protected override void OnMove(MoveEventArgs evtArgs)
		{
			base.OnMove (evtArgs);
			UpdateDerivedGeometry();
		}

		protected override void OnRotate(RotateEventArgs evtArgs)
		{
			base.OnRotate (evtArgs);
			UpdateDerivedGeometry();
		}

		/// <summary>
		/// Lets code outside the class raise OnPropertyChanged with arguments it has built.
		/// </summary>
		public void RaiseEvent (Syncfusion.Windows.Forms.Diagram.PropertyEventArgs e)
		{
			OnPropertyChanged(e);
		}

		/// <summary>
		/// Compares by SourceCode, so a new Metascript with the same text is ignored and the old
		/// instance is kept. For example, replacing "RETURN 0;" with another "RETURN 0;" raises
		/// nothing.
		/// </summary>
		protected void Set (string propertyName, ref Metascript script, Metascript newScript)
		{
			if (script.SourceCode != newScript.SourceCode)
			{		
				Metascript oldValue = script;			
				script = newScript;
				OnPropertyChanged(new PropertyEventArgs(this, propertyName, oldValue, newScript));
			}
		}
		
		protected void Set (string propertyName, ref int value, int newValue)
		{
			if (value != newValue)
			{		
				int oldValue = value;			
				value = newValue;
				OnPropertyChanged(new PropertyEventArgs(this, propertyName, oldValue, newValue));
			}
		}

		/// <summary>
		/// String != compares values, so a change from null to an empty string counts as a change
		/// and raises the event.
		/// </summary>
		protected void Set (string propertyName, ref string value, string newValue)
		{
			if (value != newValue)
			{		
				string oldValue = value;			
				value = newValue;
				OnPropertyChanged(new PropertyEventArgs(this, propertyName, oldValue, newValue));
			}
		}

		protected void Set (string propertyName, ref bool value, bool newValue)
		{
			if (value != newValue)
			{		
				bool oldValue = value;			
				value = newValue;
				OnPropertyChanged(new PropertyEventArgs(this, propertyName, oldValue, newValue));
			}
		}		
		
		public virtual void HandleGroupCompletion()
		{
		}

		[Browsable (false)]
		public DgtModel RallaVikModel 
		{
			get {return model;}
			set 
			{
				model = value;			
				// The group's matrix is pushed while children are visited and popped in finally,
				// so the global stack stays balanced even if a child's setter throws.
				Syncfusion.Windows.Forms.Diagram.Global.MatrixStack.Push(matrix);
				try
				{
					for(int i = 0; i < ChildCount; i++)
					{
						IDgtObject child = GetChild(i) as IDgtObject;
						if (child != null)
							child.RallaVikModel = model;
					}
				}
				finally
				{
					Syncfusion.Windows.Forms.Diagram.Global.MatrixStack.Pop();
				}
			}
		}
		[
		DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden),
		Category ("Misc"),
		Description ("A label used to identify this object in metascript SEND message commands."),
		RallaVik.Graphics.Design.DgtProperty()
		]
		public string Label
		{
			get {return label;}
			// Stores whatever model.CheckLabel returns for the old and requested label, so model
			// must be set before this runs.
			set {label = model.CheckLabel(label, value);}
		}

		[
		Category ("Misc"),
		Description ("A unique ID used by EzEng to interact with this object in a dgt file. This ID is not required to be set for Studio functionality."),
		RallaVik.Graphics.Design.DgtProperty(),
		DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden),
		]
		public string ID
		{
			get
			{
				return id;
			}
			
			// Raises the ID event on every assignment, even when CheckID returns the unchanged
			// value.
			set
			{
				object oldValue = id;
				id = model.CheckID(id, value);
				OnPropertyChanged (new PropertyEventArgs(this, "ID", oldValue, id));
			}
		}

		[
		RallaVik.Graphics.Design.DgtProperty(),
		Description ("Whether this object can be edited in EzEng. Note that setting this to true will result in the ID property being automatically assigned."),
		Category ("Misc"),
		DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)		
		]
		public bool EzEngable 
		{
			// An object counts as EzEngable exactly when its ID is defined; there is no separate
			// flag.
			get {return ID.IsDefined();}
			set
			{
				if (EzEngable != value)
				{
					object oldValue = EzEngable;
					// Turning off clears the ID to an empty string, and turning on assigns a new
					// one from Dgt.GetEzEngID. Only the EzEngable event is raised, not ID.
					if(EzEngable)
						id = string.Empty;
					else
						id = Dgt.GetEzEngID();
					OnPropertyChanged (new PropertyEventArgs(this, "EzEngable", oldValue, value));
				}
			}
		}

		/// <summary>
		/// Only children implementing IDgtStaticObject are updated; other children are skipped.
		/// </summary>
		public void UpdateDerivedGeometry()
		{
			Syncfusion.Windows.Forms.Diagram.Global.MatrixStack.Push(matrix);
			try
			{
				for(int i = 0; i < ChildCount; i++)
				{
					IDgtStaticObject child = GetChild(i) as IDgtStaticObject;
					if (child != null)
						child.UpdateDerivedGeometry();
				}
			}
			finally
			{
				Syncfusion.Windows.Forms.Diagram.Global.MatrixStack.Pop();
			}
		}

	}
}
