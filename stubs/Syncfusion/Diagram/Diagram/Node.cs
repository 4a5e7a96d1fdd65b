// Stand-in for Syncfusion Essential Diagram: Node, the base of every element of a diagram model.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;

namespace Syncfusion.Windows.Forms.Diagram
{
	/// <summary>
	/// A named element of a diagram with a local transform (<see cref="matrix"/>), visibility and
	/// edit settings. Property changes bubble up the parent chain to the model.
	/// </summary>
	[Serializable]
	public abstract class Node : INode, ISerializable, ICloneable, IServiceProvider, IPropertyContainer
	{
		/// <summary>The node's transform within its parent.</summary>
		protected Matrix matrix = new Matrix();

		private string name;
		private ICompositeNode parent;
		private bool visible = true;
		private EditStyle editStyle = new EditStyle();
		private Hashtable properties;

		[field: NonSerialized]
		public event PropertyEventHandler PropertyChanged;

		protected Node()
		{
		}

		/// <summary>Copy constructor: name, visibility, edit settings and transform, not the parent.</summary>
		protected Node(Node src)
		{
			name = src.name;
			visible = src.visible;
			matrix = src.matrix.Clone();
			editStyle = new EditStyle
			{
				AllowSelect = src.editStyle.AllowSelect,
				AllowMove = src.editStyle.AllowMove,
				AllowResize = src.editStyle.AllowResize,
				AllowRotate = src.editStyle.AllowRotate,
				AllowVertexEdit = src.editStyle.AllowVertexEdit,
				AllowDelete = src.editStyle.AllowDelete,
				DefaultHandleEditMode = src.editStyle.DefaultHandleEditMode
			};
			if (src.properties != null)
			{
				properties = (Hashtable)src.properties.Clone();
			}
		}

		protected Node(SerializationInfo info, StreamingContext context)
		{
			name = info.GetString("name");
			visible = info.GetBoolean("visible");
			matrix = new Matrix();
			float[] elements = (float[])info.GetValue("matrix", typeof(float[]));
			matrix = new Matrix(elements[0], elements[1], elements[2], elements[3], elements[4], elements[5]);
			editStyle = (EditStyle)info.GetValue("editStyle", typeof(EditStyle));
		}

		[Browsable(false)]
		public virtual string Name
		{
			get { return name; }
			set
			{
				string oldValue = name;
				name = value;
				if (oldValue != value)
				{
					OnPropertyChanged(new PropertyEventArgs(this, "Name", oldValue, value));
				}
			}
		}

		[Browsable(false)]
		public virtual string FullName
		{
			get { return parent == null ? name : parent.FullName + "." + name; }
		}

		[Browsable(false)]
		public virtual ICompositeNode Parent
		{
			get { return parent; }
			set { parent = value; }
		}

		[Browsable(false)]
		public virtual INode Root
		{
			get { return parent == null ? (INode)this : parent.Root; }
		}

		[Browsable(false)]
		public virtual bool Visible
		{
			get { return visible; }
			set
			{
				if (visible != value)
				{
					visible = value;
					OnPropertyChanged(new PropertyEventArgs(this, "Visible", !value, value));
				}
			}
		}

		[Browsable(false)]
		public EditStyle EditStyle
		{
			get { return editStyle; }
		}

		/// <summary>The node's own transform.</summary>
		[Browsable(false)]
		public Matrix LocalTransform
		{
			get { return matrix; }
			set { matrix = value == null ? new Matrix() : value.Clone(); }
		}

		/// <summary>The node's transform combined with those of its parents.</summary>
		[Browsable(false)]
		public Matrix WorldTransform
		{
			get
			{
				Matrix world = matrix.Clone();
				Node parentNode = parent as Node;
				if (parentNode != null)
				{
					world.Multiply(parentNode.WorldTransform, MatrixOrder.Append);
				}
				return world;
			}
		}

		public abstract object Clone();

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			GetObjectData(info, context);
		}

		protected virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("name", name);
			info.AddValue("visible", visible);
			info.AddValue("matrix", matrix.Elements);
			info.AddValue("editStyle", editStyle);
		}

		/// <summary>Called after the node and its graph are deserialized.</summary>
		protected virtual void OnDeserialization(object sender)
		{
		}

		[OnDeserialized]
		private void HandleDeserialized(StreamingContext context)
		{
			OnDeserialization(this);
		}

		public virtual object GetService(Type serviceType)
		{
			return serviceType.IsInstanceOfType(this) ? this : null;
		}

		public virtual object GetPropertyValue(string propertyName)
		{
			return properties == null ? null : properties[propertyName];
		}

		public virtual void SetPropertyValue(string propertyName, object value)
		{
			if (properties == null)
			{
				properties = new Hashtable();
			}
			object oldValue = properties[propertyName];
			properties[propertyName] = value;
			OnPropertyChanged(new PropertyEventArgs(this, propertyName, oldValue, value));
		}

		/// <summary>Raises PropertyChanged and passes the change up to the parent (the model marks itself modified).</summary>
		protected virtual void OnPropertyChanged(PropertyEventArgs evtArgs)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, evtArgs);
			}
			Node parentNode = parent as Node;
			if (parentNode != null)
			{
				parentNode.OnPropertyChanged(evtArgs);
			}
		}

		public override string ToString()
		{
			return name ?? GetType().Name;
		}
	}
}
