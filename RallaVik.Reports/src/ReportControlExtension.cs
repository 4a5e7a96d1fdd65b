using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Xml.Serialization;
using DataDynamics.ActiveReports;
using RallaVik.Data;

namespace RallaVik.Reports
{
	/// <summary>
	/// Holds ancillary state about a report control that is not 
	/// serialized using the reportControls XML element.
	/// </summary>
	[Serializable]
	[XmlInclude(typeof(ChartExtension))]
	[XmlInclude(typeof(MetascriptExtension))]
	public class ReportControlExtension : ICustomTypeDescriptor
	{
		private ARControl control;
		private string name = string.Empty;
		private PropertyDescriptorCollection extensionProperties;
        private ReportTemplate reportTemplate;

		/// <summary>
		/// No-argument constructor may be used for deserialization.  Use the static
        /// Extend method to create new instances outside a serialized context.
		/// </summary>
        public ReportControlExtension()
		{}

		/// <summary>
		/// Use the static Extend method to create new instances.
		/// </summary>
		/// <param name="name"></param>
		protected ReportControlExtension(string name)
		{
			this.name = name;
		}

        /// <summary>
		/// Use the static Extend method to create new instances.
		/// </summary>
		public ReportControlExtension(ARControl control)
		{
			this.Control = control;
		}

		/// <summary>
        /// Creates a copy of this instance that is not attached to a control.
        /// The default implementation of this method copies only the control name.
        /// Subclasses may override this method to create deep copies when necessary.
		/// </summary>
		/// <returns></returns>
		public virtual ReportControlExtension CreatedDetachedCopy()
		{
			// The copy has no control or template; only the name carries over.
			return new ReportControlExtension(ControlName);
		}

		/// <summary>
		/// Gets the ClassName of this type for easy reference during debugging and logging.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return GetType().Name;
		}

		/// <summary>
		/// Determines whether this instance should be serialized.
		/// </summary>
		[XmlIgnore()]
		[Browsable(false)]
		public virtual bool HasContent
		{
			// The base class holds nothing beyond the control, so it is never serialized;
			// subclasses override this.
			get {return false;}
		}

		/// <summary>
		/// The name of the control being extended.
		/// </summary>
		[Browsable(false)]
		public string ControlName
		{
			get
			{
				// While detached the name is kept locally; once attached, reads and writes go
				// straight to the control's Name and the local copy is left as is.
				if (Control == null)
				{
					return name;
				}
				else
				{
					return Control.Name;
				}
			}
			set
			{
				if (Control == null)
				{
					name = value;
				}
				else
				{
					Control.Name = value;
				}
			}
		}

		/// <summary>
		/// The control associated with this extension
		/// </summary>
		[XmlIgnore()]
		[Browsable(false)]
		public ARControl Control
		{
			get {return control;}
			set
			{
                if (value == null && control != null)
                {
                    this.control.Tag = null;
                }
				this.control = value;
                if (this.control != null)
                {
                    // Tag is the back-link Extend checks to detect an existing extension; clearing
                    // it on detach lets the control be extended again.
                    this.control.Tag = this;
                }
			}
		}

		/// <summary>
		/// The section containing the control associated with this extension.
		/// </summary>
		[XmlIgnore()]
		[Browsable(false)]
		public Section Section
		{
			// Requires an attached control whose parent is a Section; otherwise the cast or the
			// null control throws.
			get {return (Section)(Control.Parent);}
		}

        /// <summary>
        /// The report template containing the control associated with this extension.
        /// </summary>
        [XmlIgnore()]
		[Browsable(false)]
        public ReportTemplate ReportTemplate
        {
            get {return this.reportTemplate;}
            set {this.reportTemplate = value;}
        }

        /// <summary>
        /// Informs the report template that its state has been modified.
        /// </summary>
        protected void RaiseChangedEvent()
        {
            // Without a template the change is not reported.
            if (this.reportTemplate != null)
            {
                this.reportTemplate.OnChanged(EventArgs.Empty);
            }
        }

		/// <summary>
		/// Creates an appropriate extension for the supplied control.
        /// This method provides flexibility in creating extensions for the
        /// different types of controls without tying extensions to a control name.
        /// The method returns null if the supplied control already has an extension.
		/// </summary>
		/// <returns></returns>
		public static ReportControlExtension Extend(ReportTemplate reportTemplate, ARControl control)
		{
            ActiveReport3 report = reportTemplate.Report;
			ReportControlExtension extension = control.Tag as ReportControlExtension;
			if (extension != null)
			{
				// Callers get null, not the existing extension, and must handle it.
				return null;
			}

			Type controlType = control.GetType();
			// Exact type match, so subclasses of these controls fall through to the plain
			// extension.
			if (controlType == typeof(TextBox) || 
				controlType == typeof(CheckBox) || 
				controlType == typeof(Barcode))
			{
				extension = new MetascriptExtension(report, control);
			}
			else if (controlType == typeof(ChartControl))
			{
				extension = new ChartExtension((ChartControl)control);
			}
			else
			{
				extension = new ReportControlExtension(control);
			}
            // Set after construction, so subclass constructors run with no template and
            // RaiseChangedEvent does nothing until here.
            extension.ReportTemplate = reportTemplate;
            return extension;
		}

		private PropertyDescriptorCollection ExtendAndFilter(PropertyDescriptorCollection properties, PropertyDescriptorCollection extensions)
		{
			// A null extension collection counts as none.
			int extensionCount = extensions == null ? 0 : extensions.Count;
			ArrayList list = new ArrayList(properties.Count + extensionCount);
			foreach (PropertyDescriptor property in properties)
			{
				if (IsPropertyIncluded(property))
				{
					// Each descriptor is wrapped with the component type it belongs to, so control
					// and extension properties can sit in one collection.
					list.Add(new ExtensionPropertyDescriptor(property, typeof(ARControl)));
				}
			}
			if (extensions != null)
			{
				foreach (PropertyDescriptor property in extensions)
				{
					list.Add(new ExtensionPropertyDescriptor(property, typeof(ReportControlExtension)));
				}
			}
			PropertyDescriptor[] result = (PropertyDescriptor[])
				list.ToArray(typeof(PropertyDescriptor));
			return new PropertyDescriptorCollection(result);
		}

		private bool IsPropertyIncluded(PropertyDescriptor property)
		{
			// Tag is hidden because it holds this extension; Modifiers and HyperLink are hidden as
			// well. Extension properties are never filtered.
			return property.Name != "Tag"
				&& property.Name != "Modifiers"
				&& property.Name != "HyperLink";
		}

		private PropertyDescriptorCollection ExtensionProperties
		{
			get
			{
				if (extensionProperties == null)
				{
					// Passing true bypasses this class's own ICustomTypeDescriptor; otherwise the
					// lookup would call back into GetProperties and recurse without end. The
					// result is cached for the life of the instance.
					extensionProperties = TypeDescriptor.GetProperties(this, true);
				}
				return extensionProperties;
			}
		}

		internal virtual void ReportStarting(RallaVikConnection connection)
		{
		}

		internal virtual void RunExtensionAsynchronously(ActiveReport3 report)
		{
		}

		internal virtual bool HasRunExtensionFinished
		{
			// The base runs no asynchronous work, so it reports finished at once.
			get {return true;}
		}

		internal virtual void ReportFinished()
		{
		}

		internal virtual DataTable GetDataTable()
		{
			return null;
		}

		#region ICustomTypeDescriptor Members

		/// <summary>
		/// Delegates method to the control.
		/// </summary>
		/// <returns></returns>
		public TypeConverter GetConverter()
		{
			// Passing false lets the control's own custom type descriptor, if any, answer.
			return TypeDescriptor.GetConverter(Control, false);
		}

		/// <summary>
		/// Delegates method to the control.
		/// </summary>
		public EventDescriptorCollection GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(Control, attributes, false);
		}

		/// <summary>
		/// Delegates method to control.
		/// </summary>
		EventDescriptorCollection System.ComponentModel.ICustomTypeDescriptor.GetEvents()
		{
			return TypeDescriptor.GetEvents(Control, false);
		}

		/// <summary>
		/// Delegates method to control.
		/// </summary>
		/// <returns></returns>
		public string GetComponentName()
		{
			return TypeDescriptor.GetComponentName(Control, false);
		}
		
		/// <summary>
		/// Returns the object being extended whenever the named property exists in the extension.
		/// This enables the Extend instance to override the named property of the extended control.
		/// </summary>
		/// <param name="pd"></param>
		/// <returns></returns>
		public object GetPropertyOwner(PropertyDescriptor pd)
		{
			// Extension-defined properties are read and written on this instance; every other
			// property goes to the control.
			if (ExtensionProperties.Contains(pd))
			{
				return this;
			}
			else
			{
				return Control;
			}
		}

		/// <summary>
		/// Delegates method to control.
		/// </summary>
		/// <returns></returns>
		public AttributeCollection GetAttributes()
		{
			return TypeDescriptor.GetAttributes(Control, false);
		}

        /// <summary>
        /// Merges the extended properties of the Extension instance 
        /// with the properties of the extension control.
        /// </summary>
        /// <returns></returns>
		public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			PropertyDescriptorCollection controlProperties = 
				TypeDescriptor.GetProperties(Control, attributes, false);
			PropertyDescriptorCollection extensionProperties = 
				TypeDescriptor.GetProperties(this, attributes, true);
			return ExtendAndFilter(controlProperties, extensionProperties);
		}

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{
			PropertyDescriptorCollection controlProperties = TypeDescriptor.GetProperties(Control, false);
			return ExtendAndFilter(controlProperties, this.ExtensionProperties);
		}

		/// <summary>
		/// Delegates method to control.
		/// </summary>
		/// <param name="editorBaseType"></param>
		/// <returns></returns>
		public object GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(Control, editorBaseType, false);
		}

		/// <summary>
		/// Delegates method to control.
		/// </summary>
		/// <returns></returns>
		public PropertyDescriptor GetDefaultProperty()
		{
			return TypeDescriptor.GetDefaultProperty(Control, false);
		}

		/// <summary>
		/// Delegates method to control.
		/// </summary>
		/// <returns></returns>
		public EventDescriptor GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(Control, false);
		}

		/// <summary>
		/// Delegates method to control.
		/// </summary>
		/// <returns></returns>
		public string GetClassName()
		{
			return TypeDescriptor.GetClassName(Control, false);
		}
		#endregion
	}
}
