using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace RallaVik.Common
{
   /// <summary>
   /// Compares two items by the value of one of their properties, in the given direction.
   /// </summary>
   public class PropertyComparer<T> : IComparer<T>
   {  private PropertyDescriptor property;
      private ListSortDirection direction;

      public PropertyComparer(PropertyDescriptor property, ListSortDirection direction)
      {  this.property=property;
         this.direction=direction;
      }

      public int Compare(T x, T y)
      {  int result=Comparer.Default.Compare(property.GetValue(x),property.GetValue(y));
         return direction==ListSortDirection.Ascending ? result : -result;
      }
   }
}
