/*
 * Wraps an existing property descriptor and forwards every metadata query and value operation to
 * it, but first passes each component argument through GetCore. When the component is a
 * ReportControlExtension and this descriptor was built for ARControl, the call goes to the
 * extension's Control; for any other type it goes to the extension itself, and components that are
 * not extensions pass through unchanged. This lets one extension object present properties that
 * belong either to itself or to the control it is attached to.
 */
using System;
using System.ComponentModel;

namespace RallaVik.Reports {
	internal class ExtensionPropertyDescriptor : PropertyDescriptor {
		private PropertyDescriptor property;
		/// <summary>
		/// Decides where GetCore sends an extension: only typeof(ARControl) redirects calls to the
		/// attached control, and every other type keeps the extension.
		/// </summary>
		private Type type;
		public ExtensionPropertyDescriptor(PropertyDescriptor property, Type type)
			: base(property) {
			this.property = property;
			this.type = type;
		}

		/// <summary>
		/// Handlers are attached to the mapped object, so RemoveValueChanged has to map the
		/// component the same way to detach them again.
		/// </summary>
		public override void AddValueChanged(object component, EventHandler handler) {
			property.AddValueChanged(GetCore(component), handler);
		}

		public override AttributeCollection Attributes {
			get {
				return property.Attributes;
			}
		}

		public override bool CanResetValue(object component) {
			return property.CanResetValue(GetCore(component));
		}

		public override string Category {
			get {
				return property.Category;
			}
		}

		public override Type ComponentType {
			get {
				return property.ComponentType;
			}
		}

		public override TypeConverter Converter {
			get {
				return property.Converter;
			}
		}

		public override string Description {
			get {
				return property.Description;
			}
		}

		public override bool DesignTimeOnly {
			get {
				return property.DesignTimeOnly;
			}
		}

		public override string DisplayName {
			get {
				return property.DisplayName;
			}
		}

		public override PropertyDescriptorCollection GetChildProperties(object instance, Attribute[] filter) {
			return property.GetChildProperties(GetCore(instance), filter);
		}

		public override object GetEditor(Type editorBaseType) {
			// Takes no component, so it is forwarded as it is with no mapping.
			return property.GetEditor(editorBaseType);
		}

		/// <summary>
		/// Example: GetValue on an extension with type ARControl reads the property from
		/// extension.Control, while the same call with any other type reads it from the extension.
		/// </summary>
		private object GetCore(object component) {
			ReportControlExtension extension = component as ReportControlExtension;
			if (extension != null) {
				if (type == typeof(DataDynamics.ActiveReports.ARControl)) {
					return extension.Control;
				}
				else {
					return extension;
				}
			}
			else {
				return component;
			}
		}

		public override object GetValue(object component) {
			return property.GetValue(GetCore(component));
		}

		public override bool IsBrowsable {
			get {
				return property.IsBrowsable;
			}
		}

		public override bool IsLocalizable {
			get {
				return property.IsLocalizable;
			}
		}

		public override bool IsReadOnly {
			get {
				return property.IsReadOnly;
			}
		}

		public override string Name {
			get {
				return property.Name;
			}
		}

		public override Type PropertyType {
			get {
				return property.PropertyType;
			}
		}

		public override void RemoveValueChanged(object component, EventHandler handler) {
			property.RemoveValueChanged(GetCore(component), handler);
		}

		public override void ResetValue(object component) {
			property.ResetValue(GetCore(component));
		}

		public override void SetValue(object component, object value) {
			property.SetValue(GetCore(component), value);
		}

		public override bool ShouldSerializeValue(object component) {
			return property.ShouldSerializeValue(GetCore(component));
		}
	}
}
