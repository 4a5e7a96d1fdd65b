using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.Collections;

namespace RallaVik.Common
{
   /// <summary>
   /// A binding list which can be sorted.  It allows a property on the
   /// type being listed to be specified by its name in the SortKey property,
   /// or an IComparer instance which is capable of sorting the instances contained
   /// in the list.
   /// </summary>
   public class SortedBindingList<T> : BindingList<T>
   {  private string sortPropertyName="";
      /// <summary>
      /// Static fields are initialized before any instance field, so itemType is already set when
      /// this descriptor table is built.
      /// </summary>
      private readonly PropertyDescriptorCollection itemTypeProperties=
         TypeDescriptor.GetProperties(itemType);
      private bool sorted;
      /// <summary>
      /// Starts true so that setting SortKey or CustomComparer from a constructor does not sort
      /// before construction ends. Each constructor clears it as its last step.
      /// </summary>
      private bool ignoreListChanged=true;
      private bool sortingEnabled;
      private ListSortDirection sortDirection;
      private PropertyDescriptor sortProperty;
      private IComparer<T> comparer;
      private static readonly Type itemType = typeof(T);

      protected override bool SupportsSortingCore
      {
         get { return true; }
      }

      protected override bool IsSortedCore
      {
         get { return sorted; }
      }

      protected override ListSortDirection SortDirectionCore
      {
         get { return sortDirection; }
      }

      protected override PropertyDescriptor SortPropertyCore
      {
         get { return sortProperty; }
      }

      /// <summary>
      /// Gets or sets the name of the property on the type being listed to sort on.
      /// </summary>
      public string SortKey
      {
         get { return this.sortPropertyName; }
         set
         {
            string propName=value;
            PropertyDescriptor prop=itemTypeProperties.Find(propName,false);
            if (prop==null)
               throw new
                  ArgumentOutOfRangeException("Cannot set sortation key to property "+
                  propName+" because type "+itemType.Name+" has no such property.");
            this.sortProperty=prop;
            this.sortPropertyName=propName;
            // A new key replaces any custom comparer. The key's comparer uses the direction that
            // is current at this moment.
            this.comparer=new PropertyComparer<T>(prop,this.SortDirection);
            SortBindingList(ListChangedType.Reset);
         }
      }

      /// <summary>
      /// Gets or sets the IComparer to use for sortation, instead
      /// of using the default one.  If this is set, SortKey is
      /// disregarded.
      /// </summary>
      public IComparer<T> CustomComparer
      {
         get { return comparer; }
         set 
         {
            if (value==null)
               throw new NullReferenceException("Custom Comparer must not be null");
            this.comparer=value;
            this.sortProperty=null;
            this.sortPropertyName="";
            SortBindingList(ListChangedType.Reset);
         }
      }

      /// <summary>
      /// Gets or sets the direction of the sort.  It can be Ascending or Descending.
      /// </summary>
      public ListSortDirection SortDirection
      {
         get { return sortDirection; }
         set
         {
            this.sortDirection=value;
            // Changing the direction rebuilds only a property comparer and does not re-sort. A
            // custom comparer is kept as it is.
            if (this.sortProperty!=null)
               this.comparer=new 
                  PropertyComparer<T>(this.sortProperty,this.sortDirection);
         }
      }

      /// <summary>
      /// Tells if sorting is enabled.
      /// </summary>
      public bool SortingEnabled
      {
         get { return sortingEnabled; }
      }

      /// <summary>
      /// Tells if sorting has been applied (that i the list has been sorted).
      /// </summary>
      public bool IsSorted
      {
         get
         {
            return this.sorted;
         }
      }

      /// <summary>
      /// Initializes a new <see cref="SortedBindingList&lt;T&gt;"/> instance.
      /// </summary>
      public SortedBindingList()
      {  this.sortingEnabled=false;
         this.ignoreListChanged=false;
      }

      /// <summary>
      /// Initializes a new <see cref="SortedBindingList&lt;T&gt;"/> instance.
      /// </summary>
      /// <param name="propertyName">Name of property in the type 
      /// being listed to sort on.</param>
      public SortedBindingList(string propertyName)
      {
         this.SortKey=propertyName;
         this.sortingEnabled=true;
         this.ignoreListChanged=false;
      }

      /// <summary>
      /// Initializes a new <see cref="SortedBindingList&lt;T&gt;"/> instance.
      /// </summary>
      /// <param name="comparer">The comparer used to sort the items
      /// in the list.</param>
      public SortedBindingList(IComparer<T> comparer)
      {
         this.CustomComparer=comparer;
         this.sortingEnabled=true;
         this.ignoreListChanged=false;
      }

      /// <summary>
      /// Suspends the sorting of the list.
      /// </summary>
      public void SortingSuspend()
      {
         // Suspending also marks the list unsorted, so IsSorted stays false until SortingResume
         // sorts again.
         this.sortingEnabled=false;
         this.sorted=false;
      }

      /// <summary>
      /// Resumes the sorting of the list.
      /// </summary>
      public void SortingResume()
      {  if (this.comparer==null)
         {  string message="Cannot resume sorting because no "+
               "property (of those in type "+SortedBindingList<T>.itemType.Name+
               ") is set as the sortation key, and no Custom Comparer has been set.";
            throw new InvalidOperationException(message);
         }
         // sortingEnabled is set only after the sort, so the Reset that ApplySortCore raises does
         // not start a second sort.
         ApplySortCore(this.sortProperty,this.sortDirection);
         this.sortingEnabled=true;
      }

      protected override void ApplySortCore(PropertyDescriptor prop, 
         ListSortDirection direction)
      {
         // Only a List<T> backing store can be sorted in place. Any other store leaves the list
         // marked unsorted.
         this.SortDirection=direction;
         List<T> items = this.Items as List<T>;
         if (items != null)
         {
            // An existing comparer takes precedence over prop. prop is used only when neither a
            // key nor a custom comparer has been set.
            if (comparer==null)
            {  this.sortProperty=prop;
               this.sortPropertyName=prop.Name;
               this.comparer=new
                  PropertyComparer<T>(prop,this.SortDirection);
            }
            items.Sort(comparer);
            this.sorted = true;
         }
         else
         {
            this.sorted = false;
         }

         // Let bound controls know they should refresh their views
         this.OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
      }
        
      protected override void RemoveSortCore()
      {
         this.sorted = false;
      }

      protected override void OnListChanged(ListChangedEventArgs e) 
      {  if (e.ListChangedType==ListChangedType.ItemAdded)
         {  T item=this.Items[e.NewIndex];
            SortBindingList(e.ListChangedType);
            int newIndex=this.Items.IndexOf(item);
            ListChangedEventArgs newEvent=new ListChangedEventArgs(e.ListChangedType,
               newIndex);
            base.OnListChanged(newEvent);
         }
         else
         {  SortBindingList(e.ListChangedType);
            base.OnListChanged(e);
         }
      }

      protected override void RemoveItem(int index)
      {
         // Taken before removal, because afterwards the index no longer refers to this item.
         T removedItem=this[index];
         base.RemoveItem(index);
         // Raised after the base removal, so handlers see the list without the item.
         OnItemRemoved(removedItem);
      }
      
      /// <summary>
      /// This event is fired when an item has been removed from the list.
      /// The items is provided as event information.
      /// </summary>
      public event EventHandler<ItemRemovedEventArgs<T>> ItemRemoved;

      private void SortBindingList(ListChangedType listChangedType)
      {
         if (this.ignoreListChanged)
            return;
         if (!this.sortingEnabled)
            return;
         // A deletion cannot disturb the order, so no sort is needed.
         if (listChangedType == ListChangedType.ItemDeleted)
            return;
         // ApplySortCore raises its own Reset through OnListChanged; this flag stops that event
         // from sorting again recursively.
         this.ignoreListChanged=true;
         ApplySortCore(this.sortProperty,this.sortDirection);
         this.ignoreListChanged=false;
      }      

      private void OnItemRemoved(T item)
      {
         ItemRemovedEventArgs<T> args=
            new ItemRemovedEventArgs<T>(item);
         if (ItemRemoved!=null)
            ItemRemoved(this,args);
      }
   }
}
