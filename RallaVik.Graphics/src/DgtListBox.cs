/*
 * Defines a list-box widget that holds a bindable list of DgtListBoxItem entries and a sorted
 * flag. Every constructor ends in Initialize, which subscribes to the list's ListChanged event.
 * The handler raises an Items property event on each change and gives newly added items the
 * widget's current model, while the RallaVikModel setter pushes a new model to all existing items.
 * Save and Load carry the item count among the integers, followed by a label and a script per
 * item.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Text;

using RallaVik.Common;
using Syncfusion.Windows.Forms.Diagram;

namespace RallaVik.Graphics
{
	[Serializable]
	public class DgtListBox : DgtTextWidget
	{
		public const string DgtTypeName = "LIST BOX";
		private bool sorted = false;
		/// <summary>
		/// This handler is hooked only by Initialize. The copy and deserialization constructors
		/// call it after replacing the list, so item changes there also raise a property event.
		/// </summary>
		private TypedBindingList items = new TypedBindingList(typeof(DgtListBoxItem));

		public DgtListBox()
			: base()
		{
			Initialize();
		}

		public DgtListBox(PointF[] points)
			: base(points)
		{
			Initialize();
		}

		public DgtListBox(DgtListBox obj)
			: base(obj)
		{
			sorted = obj.sorted;
			items = TypedBindingList.DeepClone(obj.items);
			Initialize();
		}

		protected DgtListBox(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			sorted = info.GetBoolean("sorted");
			items = (TypedBindingList) info.GetValue("items", typeof(TypedBindingList));
			Initialize();
		}

		protected override bool DefaultEzEngable
		{
			get
			{
				return true;
			}
		}

		protected override string DrawingLabel
		{
			get
			{
				// The design-time label is the type name followed by one line per item, so items A
				// and B draw as LIST BOX, A and B on three lines.
				StringBuilder builder = new StringBuilder();
				builder.Append(DgtTypeName);
				foreach(DgtListBoxItem item in items)
				{
					builder.Append(Environment.NewLine);
					builder.Append(item.Label);
				}

				return builder.ToString();
			}
		}
		
		public override DgtModel RallaVikModel
		{
			get
			{
				return base.RallaVikModel;
			}
			set
			{
				base.RallaVikModel = value;
				foreach(DgtListBoxItem item in items)
				{
					item.Model = value;
				}
			}
		}

		[Category("Appearance"),
		Description("Whether list box items are sorted alphabetically."),
		Design.DgtProperty()]
		public bool Sorted
		{
			get
			{
				return sorted;
			}
			set
			{
				this.sorted = value;
			}
		}
		
		[Description("A list of items to display in this list box."),
		Design.DgtProperty(),
		Editor(typeof(Design.DgtListBoxItemCollectionEditor), typeof(UITypeEditor))]
		public TypedBindingList Items
		{
			get
			{
				return items;
			}
		}

		[Design.DgtProperty(),
		Description("The type of dynamic graphic object."),
		Category("Misc")]
		public override string DgtType
		{
			get
			{
				return DgtTypeName;
			}
		}

		public override void Save(DgtWriter writer)
		{
			Debug.Assert(writer != null);

			// Sorted is written as 0 or 1 and the item count as the second value. Load reads them
			// back as indices 10 and 11 of its twelve integers, then reads that many label and
			// script pairs.
			writer.WriteHeader(this);
			
			// Values
			Write(writer, Convert.ToInt32(Sorted), Items.Count);
			WriteBaseStringData(writer);

			foreach(DgtListBoxItem item in Items)
			{
				writer.Write(item.Label);
				writer.Write(item.ActionScipt);
			}
		}

		public override void Load(DgtReader reader)
		{
			Debug.Assert(reader != null);

			int[] data = reader.ReadIntegers(12);
			Load(data);
			
			Sorted = Convert.ToBoolean(data[10]);
			int numItems = data[11];
			ReadBaseStringData(reader);

			// Each item added here passes through ListChanged, so it gets the current model and
			// raises an Items property event.
			for(int i = 0; i < numItems; i++)
			{
				DgtListBoxItem item = new DgtListBoxItem();
				item.Label = reader.ReadString();
				item.ActionScipt.SourceCode = reader.ReadString();
				Items.Add(item);
			}
		}

		private void Initialize()
		{
			items.ListChanged += new ListChangedEventHandler(HandleItemListChanged);
		}

		public override object Clone()
		{
			return new DgtListBox(this);
		}

		protected override void GetObjectData(
			SerializationInfo info,
			StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("sorted", sorted);
			info.AddValue("items", items);
		}

		private void HandleItemListChanged(object sender, ListChangedEventArgs e)
		{
			// The list is changed in place, so no earlier copy exists to pass, and null goes in as
			// the old value.
			OnPropertyChanged(new PropertyEventArgs(this, "Items", null, Items));
			if(e.ListChangedType == ListChangedType.ItemAdded)
			{
				// For an add, NewIndex gives the new item's position, so the item can be fetched,
				// cast and linked to the model.
				DgtListBoxItem item = (DgtListBoxItem) Items[e.NewIndex];
				item.Model = RallaVikModel;
			}
		}
	}
}
