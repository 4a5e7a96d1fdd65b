using System;
using System.Drawing;
using Syncfusion.Windows.Forms.Diagram;
using System.Runtime.Serialization;
using RallaVik.Graphics.Design;
using RallaVik.Common;

namespace RallaVik.Graphics
{
	/// <summary>
	/// Summary description for DgtComboBox.
	/// </summary>
	[Serializable()]
	[System.ComponentModel.TypeConverter(typeof(DgtTypeConverter))]
	public class DgtComboBox : DgtComboBase
	{
		/// <summary>
		/// Type name returned by DgtType, which identifies this kind of element.
		/// </summary>
		public const string DgtTypeName = "COMBO BOX";

		//
		//		private fields:
		//==========================================================

		private TypedBindingList listItems = new TypedBindingList(typeof(LabelledStringValue));

		#region Constructors
		/// <summary>
		/// Initialize subscribes to changes on the list created by the field initializer.
		/// </summary>
		public DgtComboBox()
		{
			Initialize();
		}

		public DgtComboBox(PointF[] points) : base(points)
		{
			Initialize();
		}

		public DgtComboBox(DgtComboBox obj) : base(obj)
		{
			listItems=TypedBindingList.DeepClone(obj.listItems);
			Initialize();
		}
		#endregion
		#region Serialization
		protected DgtComboBox(SerializationInfo info,StreamingContext context) : base(info,context)
		{
			// Restore the data from the provided serialization store 
			listItems=(TypedBindingList)info.GetValue("listItems",typeof(TypedBindingList));
			Initialize();
		}
		#endregion

		#region Properties
		/// <summary>
		/// The number of items in the combo box drop-down list.
		/// </summary>
		[System.ComponentModel.Category("Behavior")]
		[System.ComponentModel.Description("The number of items in the combo box list.")]
		[DgtProperty]
		public int ItemCount
		{
			// Save writes this count and Load uses it to know how many label and value pairs
			// follow.
			get {return ListItems.Count;}
		}

		
		/// <summary>
		/// The list of labelled string items associated with this combo 
		/// box.
		/// </summary>
		[System.ComponentModel.Editor(typeof(LabelledStringValueListEditor),
			 typeof(System.Drawing.Design.UITypeEditor))]
		[System.ComponentModel.Description("A list of the items displayed by this combo box.")]
		[DgtProperty]
		public TypedBindingList ListItems
		{
			get
			{
				return listItems;
			}
			set
			{
				listItems=value;
			}
		}
		#endregion
		#region DgtType identification code
		/// <summary>
		/// Specify the drawing label
		/// </summary>
		protected override string DrawingLabel
		{
			get {return "Combo: "+ EditVariable;}
		}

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

			Write(writer,(int) ComboStyle,Convert.ToInt32(Sorted),ItemCount
				,ModificationTimeOut,(int) ModificationColor);
			// inherit the editSingleLine       , strings     , font  , horizontal align, vertical align
			//				 modification desktop task, (research, variable), validityScript for edit variable
			WriteBaseStringData(writer);
			// After the base string data come the edit variable, the validity script, then one
			// label and value pair per item. Load reads them in the same order.
			writer.Write( EditVariable);
			writer.Write( (string) ValidityScript);
			foreach(LabelledStringValue value in ListItems)
			{
				writer.Write(value.Label);
				writer.Write(value.Value);
			}
		}


		public override void Load(DgtReader reader)
		{
			// The first ten of the fifteen integers go to Load(intData). Entries [10] to [14] are
			// style, sorted flag, item count, modification time-out and colour, in the order Save
			// writes them.
			int [] intData=reader.ReadIntegers(15);
			
			
			Load(intData);
			ComboStyle=(DgtComboStyle) intData[10];
			Sorted=Convert.ToBoolean(intData[11]);
			// A count of zero reads no pairs.
			int itemCount=intData[12];
			ModificationTimeOut=intData[13];
			ModificationColor=(DgtColor)intData[14];

			// inherit the editSingleLine        , strings     , font  , horizontal align, vertical align
			//				 modification desktop task, (research, variable),  data confirm script
			ReadBaseStringData(reader);
			EditVariable=reader.ReadString();
			ValidityScript.SourceCode=reader.ReadString();

			// read in the list contents
			for(int i=0;i<itemCount;i++)
			{
				string label=reader.ReadString();
				string lVal=reader.ReadString();
				LabelledStringValue val=new LabelledStringValue(label,lVal);
				// Items are appended to the current list, not written over it.
				ListItems.Add(val);
			}
		}

		#endregion

		#region Initialization and Basic Ops
		/// <summary>
		/// Every change to the list, whether an add, removal or edit, marks the model as modified
		/// through HandleListItemsChanged.
		/// </summary>
		private void Initialize()
		{
			// register a handler to make sure that all changes result in recomputations of the environment
			listItems.ListChanged+=new System.ComponentModel.ListChangedEventHandler(HandleListItemsChanged);;
		}

		#endregion

		#region Clone
		/// <summary>
		/// Create a copy of this combo box that is independent of its source.
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{

			return new DgtComboBox(this);
		}	
		#endregion

		#region Serialization
		protected override void GetObjectData(SerializationInfo info,StreamingContext context)
		{
			// The key added here must match the one read by the serialization constructor.
			base.GetObjectData (info, context);
			// put the data into the serialization container
			info.AddValue("listItems",listItems);
		}

		#endregion

		private void HandleListItemsChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
		{
			// update the render count
			Dgt.SetModification(RallaVikModel);
		} 

	}

}
