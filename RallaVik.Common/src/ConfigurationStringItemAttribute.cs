using System;

namespace RallaVik.Common
{
   /// <summary>
   /// As meta-data attribute on a property.  Tells if the property is
   /// configurable with a string.
   /// </summary>
   [AttributeUsage(AttributeTargets.Property)]
   public class ConfigurationStringItemAttribute : Attribute
   {  public ConfigurationStringItemAttribute()
      {}
   }
}
