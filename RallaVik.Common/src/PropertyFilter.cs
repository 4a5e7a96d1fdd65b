using System;
using System.ComponentModel;
using System.Collections;

namespace RallaVik.Common
{
   /// <summary>
   /// An abstract base class for property filter classes.  It is an implementation of
   /// the ICustomTypeDescriptor interface, to be used with a proxy object.
   /// </summary>
   public abstract class PropertyFilter : ICustomTypeDescriptor
   {
      /// <summary>
      /// Wraps one component and exposes it through ICustomTypeDescriptor. Every member answers for
      /// that component, and only the property lists pass through IsPropertyIncluded.
      /// </summary>
      private object component;

      // Abstraction representing the contract for property filtering
      protected abstract bool IsPropertyIncluded(PropertyDescriptor property);

      /// <summary>
      /// Initializes a new <see cref="PropertyFilter"/> instance.
      /// </summary>
      /// <param name="component">The object to be proxied and filtered.</param>
      public PropertyFilter(object component)
      {
         // component may be any object. All TypeDescriptor calls below are made against it, not
         // against this wrapper.
         this.component = component;
      }

      /// <summary>
      /// Gets the object that will often be used as the proxy (the argument
      /// to the constructor).
      /// </summary>
      protected object Component
      {
         get { return component; }
      }


      // The filter implementation
      private PropertyDescriptorCollection Filter(PropertyDescriptorCollection properties)
      {
         // Keeps the original descriptor order. When IsPropertyIncluded rejects everything, the
         // result is an empty collection, not null.
         ArrayList propertyList = new ArrayList(properties.Count);

         foreach (PropertyDescriptor property in properties)
         {
            // Called afresh for each property on every query; nothing here caches the answer.
            if (IsPropertyIncluded(property))
            {
               propertyList.Add(property);
            }
         }

         // Create a collection of filtered property descriptors
         PropertyDescriptor[] filtered = (PropertyDescriptor[])
            propertyList.ToArray(typeof(PropertyDescriptor));
         return new PropertyDescriptorCollection(filtered);
      }

      /// <summary>
      /// Gets the converter for this object.
      /// </summary>
      /// <returns>
      /// A <see cref="T:System.ComponentModel.TypeConverter"/> that is the converter for this object, or null 
      /// if there is no <see cref="T:System.ComponentModel.TypeConverter"/> for this object.
      /// </returns>
      public TypeConverter GetConverter()
      {
         // Passing false lets the component's own ICustomTypeDescriptor, if it has one, give the
         // answer, so one filter can wrap another.
         TypeConverter converter = TypeDescriptor.GetConverter(component, false);
         return converter;
      }

      /// <summary>
      /// Gets a collection of type <see cref="T:System.ComponentModel.EventDescriptor"/> with the event descriptions 
      /// for the specified component using the specified attributes as a filter.
      /// </summary>
      /// <returns>
      /// A collection of type <see cref="T:System.ComponentModel.EventDescriptor"/> that represents the filtered events for the
      /// component instance.
      /// </returns>
      /// <param name="attributes">An array of <see cref="T:System.Attribute"/> objects to use as a filter. This can be null.</param>
      public EventDescriptorCollection GetEvents(Attribute[] attributes)
      {
         // Events are passed through without filtering.
         EventDescriptorCollection events = 
            TypeDescriptor.GetEvents(component, attributes, false);
         return events;
      }

      /// <summary>
      /// Gets a collection of type <see cref="T:System.ComponentModel.EventDescriptor"/> with the event descriptions for this object.
      /// </summary>
      /// <returns>
      /// An <see cref="T:System.ComponentModel.EventDescriptorCollection"/> with the event descriptions for this
      /// object.
      /// </returns>
      EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
      {
         // The parameterless GetEvents and GetProperties are explicit interface members, reachable
         // only through an ICustomTypeDescriptor reference.
         EventDescriptorCollection events =
            TypeDescriptor.GetEvents(component, false);
         return events;
      }

      /// <summary>
      /// Gets the name of the class for this component, converted to
      /// culture-invariant string form. 
      /// </summary>
      /// <returns>
      /// A <see cref="T:System.String"/> containing the name of this component. The default is null.
      /// </returns>
      public string GetComponentName()
      {
         string componentName = TypeDescriptor.GetComponentName(component, false);
         return componentName;
      }

      /// <summary>
      /// Gets the object that is responsible for the specified property.
      /// </summary>
      /// <returns>
      /// An <see cref="T:System.Object"/> that represents the owner of the specified property. Can be null, if
      /// no owner was specified. 
      /// </returns>
      /// <param name="pd">A <see cref="T:System.ComponentModel.PropertyDescriptor"/> for which to retrieve the owning object.</param>
      public object GetPropertyOwner(PropertyDescriptor pd)
      {
         // Returning the wrapped component rather than this wrapper makes descriptors read and
         // write values on the real object.
         return component;
      }

      /// <summary>
      /// Gets a collection of type <see cref="T:System.ComponentModel.Attribute"/> with the attributes for this object.
      /// </summary>
      /// <returns>
      /// An <see cref="T:System.ComponentModel.AttributeCollection"/> with the attributes for this object.
      /// </returns>
      public AttributeCollection GetAttributes()
      {
         AttributeCollection attributes = 
            TypeDescriptor.GetAttributes(component, false);
         return attributes;
      }

      /// <summary>
      /// Gets a collection of type <see cref="T:System.ComponentModel.PropertyDescriptor"/> for this component instance that
      /// has the specified attributes.
      /// </summary>
      /// <returns>
      /// A collection of type <see cref="T:System.ComponentModel.PropertyDescriptor"/> that represents the filtered properties 
      /// for the component instance using the given attributes. 
      /// </returns>
      /// <param name="attributes">An array of <see cref="T:System.Attribute"/> objects to use as a filter. This can be null.</param>
      public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
      {
         PropertyDescriptorCollection properties =
            TypeDescriptor.GetProperties(component, attributes, false);
         // The attribute-filtered result is filtered again, so a PropertyGrid passing Browsable
         // attributes still sees only the included properties.
         return this.Filter(properties);
      }

      /// <summary>
      /// Gets a collection of type <see cref="T:System.ComponentModel.PropertyDescriptor"/> for this component instance.
      /// </summary>
      /// <returns>
      /// A <see cref="T:System.ComponentModel.PropertyDescriptorCollection"/> with the property descriptions for this
      /// object.
      /// </returns>
      PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
      {
         PropertyDescriptorCollection properties =
            TypeDescriptor.GetProperties(component, false);
         // Same filtering as the attribute overload, so both paths expose the same subset.
         return this.Filter(properties);
      }

      /// <summary>
      /// Gets an editor of the specified type for this instance.
      /// </summary>
      /// <returns>
      /// An <see cref="T:System.Object"/> of the specified type that is the editor for this object, or null if
      /// there is no editor.
      /// </returns>
      /// <param name="editorBaseType">The base <see cref="T:System.Type"/> of the desired editor.</param>
      public object GetEditor(Type editorBaseType)
      {
         object editor = TypeDescriptor.GetEditor(component, editorBaseType, false);
         return editor;
      }

      /// <summary>
      /// Gets the default property for this object.
      /// </summary>
      /// <returns>
      /// A <see cref="T:System.ComponentModel.PropertyDescriptor"/> that represents the default property for this
      /// object, or null if this object does not have properties.
      /// </returns>
      public PropertyDescriptor GetDefaultProperty()
      {
         // The default property and default event come from the component without filtering.
         PropertyDescriptor defaultProperty = 
            TypeDescriptor.GetDefaultProperty(component, false);
         return defaultProperty;
      }

      /// <summary>
      /// Gets the default event for this object.
      /// </summary>
      /// <returns>
      /// An <see cref="T:System.ComponentModel.EventDescriptor"/> that represents the default event for this object,
      /// or null if this object does not have events.
      /// </returns>
      public EventDescriptor GetDefaultEvent()
      {
         EventDescriptor defaultEvent = TypeDescriptor.GetDefaultEvent(component, false);
         return defaultEvent;
      }

      /// <summary>
      /// Gets the class name for this component instance.
      /// </summary>
      /// <returns>
      /// The CLS name of the class minus its namespace.
      /// </returns>
      public string GetClassName()
      {
         string result = TypeDescriptor.GetClassName(component, false);
         return result;
      }
   }
}
