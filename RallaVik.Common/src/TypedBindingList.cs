using System;
using System.ComponentModel;
using System.Collections;
using System.Reflection;


namespace RallaVik.Common
{
	/// <summary>
	/// A TypedBindingList implements IBindingList and ITypedList.
	/// The IBindingList allows the list the participate in smart UI bindings 
	/// and the ITypedList allows the list to expose property information about
	/// its contents. Internally calls are redirected to an ArrayList.
	/// </summary>
	[Serializable]
	public class TypedBindingList : ITypedList, IBindingList {

		private Type itemType;

		private ArrayList innerList;

		/// <summary>
		/// These fields are not serialized, so after deserialization events are live again and the
		/// constructor lookup is redone.
		/// </summary>
		[NonSerialized]
		private ArrayList sortProperties;
		[NonSerialized]
		private ConstructorInfo defaultConstructor;

		[NonSerialized] 
		private bool defaultConstructorInitialized;
		[NonSerialized] 
		private bool eventsSuspended;
		[NonSerialized] 
		private bool issueRefreshWhenEventsResumed;

		/// <summary>Creates a new TypedBindingList.</summary>
		/// <param name="type">The type of the objects in the list.</param>
		public TypedBindingList(Type type) {
			if (type == null) {
				throw new ArgumentNullException("type");
			}
			itemType = type;
			innerList = new ArrayList();
		}

		/// <summary>Creates a new TypedBindingList.</summary>
		/// <param name="type">The type of the objects in the list.</param>
		/// <param name="capacity">The initial capacity of the inner array list.</param>
		public TypedBindingList(Type type, int capacity) {
			if (type == null) {
				throw new ArgumentNullException("type");
			}
			if (capacity < 0) {
				throw new ArgumentException("capacity");
			}
			itemType = type;
			innerList = new ArrayList(capacity);
		}

		/// <summary>Clone constructor.  Makes a shallow copy of the inner list.</summary>
		/// <param name="list">The list to be shallow cloned.</param>
		public TypedBindingList(TypedBindingList list) {
			itemType = list.ItemType;
			innerList = new ArrayList(list.InnerList);
			// Copies suspension state, so a clone of a suspended list starts suspended.
			defaultConstructor	        = list.defaultConstructor;
			eventsSuspended             = list.eventsSuspended;
			issueRefreshWhenEventsResumed = list.issueRefreshWhenEventsResumed;
		}

		/// <summary>Creates a new TypedBindingList.</summary>
		/// <param name="type">The type of the objects in the list.</param>
		/// <param name="list">The initial items.</param>
		public TypedBindingList(Type type, ArrayList list) {
			if (type == null) {
				throw new ArgumentNullException("type");
			}
			if (list == null) {
				throw new ArgumentNullException("list");
			}
			itemType = type;
			innerList = new ArrayList(list.Count);
			// Goes through Add so each item is type-checked; one ItemAdded event is raised per
			// item.
			foreach (object o in list) {
				Add(o);
			}
		}

		/// <summary>Deep clones the specified list.</summary>
		/// <param name="list">The list to be deep cloned.</param>
		public static TypedBindingList DeepClone(TypedBindingList list) {
			TypedBindingList clone = new TypedBindingList(list.ItemType, list.Count);
			for (int i = 0; i < list.Count; i++) {
				// Every item must implement ICloneable, or the cast throws part-way, and a null
				// item throws as well.
				ICloneable listItem = (ICloneable)list[i];
				clone.Add(listItem.Clone());
			}
			return clone;
		}

		/// <summary>Gets the type of the objects specified in the constructor.</summary>
		public Type ItemType {
			get { return itemType; }
		}

		/// <summary>Addes the specified items to the collection.</summary>
		public void AddRange(ICollection items) {
			// No type check happens here; one Reset event replaces per-item events.
			InnerList.AddRange(items);
			OnListChanged( ListChangedType.Reset, 0 );
		}

		public void SuspendEvents()
		{
			eventsSuspended =  true;
		}

		/// <summary>
		/// While suspended, changes are merged into a single Reset, raised here only if something
		/// changed in the meantime.
		/// </summary>
		public void ResumeEvents()
		{
			eventsSuspended = false;

			if ( issueRefreshWhenEventsResumed )
			{
				issueRefreshWhenEventsResumed = false;

				OnListChanged( ListChangedType.Reset, 0 );
			}
		}

		public void RaiseChange( int index )
		{
			OnListChanged( ListChangedType.ItemChanged, index );
		}

		public void RaiseChange()
		{
			OnListChanged( new ListChangedEventArgs( ListChangedType.Reset, 0 ) );
		}

		public bool EventsSuspended
		{
			get
			{
				return eventsSuspended;
			}
		}

		/// <summary>Gets the ArrayList containing the objects.</summary>
		protected ArrayList InnerList {
			get { return innerList; }
		}
		/// <summary>Gets the default constructor.</summary>
		protected ConstructorInfo DefaultConstructor {
			get {
				if (!defaultConstructorInitialized) {
					// Looked up once and cached; a null result is cached too through the flag, so
					// the lookup is never repeated.
					defaultConstructor = ItemType.GetConstructor(new Type[0]);
					defaultConstructorInitialized = true;
				}
				return defaultConstructor;
			}
		}
		private ArrayList SortProperties {
			get {
				if (sortProperties == null) {
					sortProperties = new ArrayList();
				}
				return sortProperties;
			}
		}
		/// <summary>Creates a shallow copy of the inner list.</summary>
		public object[] ToArray() {
			return InnerList.ToArray();
		}
		///<summary>Implements the ITypedList interface.</summary>
		public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors) {
			// Only flat lists are described; nested accessors are refused.
			if (listAccessors != null && listAccessors.Length > 0) {
				throw new NotSupportedException("The TypedBindingList class does not support nested property lists.");
			}
			PropertyDescriptorCollection descriptors = TypeDescriptor.GetProperties(ItemType);
			ArrayList browsableDescriptors = new ArrayList();
			foreach (PropertyDescriptor descriptor in descriptors) {
				BrowsableAttribute browsable = (BrowsableAttribute)descriptor.Attributes[typeof(BrowsableAttribute)];
				// Properties without a Browsable attribute are shown; only those marked not
				// browsable are hidden.
				if (browsable == null || browsable.Browsable) {
					browsableDescriptors.Add(descriptor);
				}
			}
			PropertyDescriptor[] browsableArray = (PropertyDescriptor[])browsableDescriptors.ToArray(typeof(PropertyDescriptor));
			return new PropertyDescriptorCollection(browsableArray);
		}

		///<summary>Implements the ITypedList interface.</summary>
		public string GetListName(PropertyDescriptor[] listAccessors) {
			if (listAccessors == null || listAccessors.Length == 0) {
				return StringTool.SpacedTitleCase( ItemType.Name );
			}
			PropertyDescriptor descriptor = listAccessors[listAccessors.Length - 1];
			return StringTool.SpacedTitleCase( descriptor.Name );
		}

				///<summary>Implements the IBindingList interface.</summary>
		public void AddIndex(PropertyDescriptor property) {
			throw new NotSupportedException("The AddIndex method is not supported.");
		}
		///<summary>Implements the IBindingList interface.</summary>
		public bool AllowNew {
			get { return (DefaultConstructor != null); }
		}
		///<summary>Implements the IBindingList interface.</summary>
		public void ApplySort(PropertyDescriptor property, ListSortDirection direction) {
			throw new NotSupportedException("The ApplySort method is not supported.");
		}

		/// <summary>
		/// Sorts in place with no change event, so callers must call RaiseChange to refresh bound
		/// views.
		/// </summary>
		public void ApplySort(IComparer comparer) 
		{
			innerList.Sort( comparer );
		}
		
		///<summary>Implements the IBindingList interface.</summary>
		public PropertyDescriptor SortProperty {
			// Sorting through descriptors is unsupported, so the sort property and direction are
			// fixed defaults.
			get { return null; }
		}
		///<summary>Implements the IBindingList interface.</summary>
		public int Find(PropertyDescriptor property, object key) {
			throw new NotSupportedException("The Find method is not supported.");
		}
		///<summary>Implements the IBindingList interface.</summary>
		public bool SupportsSorting {
			get { return false; }
		}
		///<summary>Implements the IBindingList interface.</summary>
		public bool IsSorted {
			get { return false; }
		}
		///<summary>Implements the IBindingList interface.</summary>
		public bool AllowRemove {
			get { return true; }
		}
		///<summary>Implements the IBindingList interface.</summary>
		public bool SupportsSearching {
			get { return false; }
		}
		///<summary>Implements the IBindingList interface.</summary>
		public ListSortDirection SortDirection {
			get { return ListSortDirection.Ascending; }
		}
		
		///<summary>Implements the IBindingList interface.</summary>
		[field: NonSerialized]
		public event ListChangedEventHandler ListChanged;
		///<summary>Raises the ListChanged event.</summary>
		protected virtual void OnListChanged(ListChangedEventArgs args) {

			// Every OnListChanged form applies the same suspension rule, so no event is lost while
			// suspended; it becomes a later Reset.
			if ( eventsSuspended )
			{
				issueRefreshWhenEventsResumed = true;
				return;
			}

			if ( ListChanged != null ) {
				ListChanged(this, args);
			}
		}
		///<summary>Raises the ListChanged event.</summary>
		protected virtual void OnListChanged(int newIndex, int oldIndex) {

			if ( eventsSuspended )
			{
				issueRefreshWhenEventsResumed = true;
				return;
			}

			if ( ListChanged != null ) {
				ListChanged(this, new ListChangedEventArgs(ListChangedType.ItemMoved, newIndex, oldIndex));
			}
		}
		///<summary>Raises the ListChanged event.</summary>
		protected virtual void OnListChanged(ListChangedType changeType, int newIndex) {
			if ( eventsSuspended )
			{
				issueRefreshWhenEventsResumed = true;
				return;
			}

			if ( ListChanged != null ) {
				ListChanged(this, new ListChangedEventArgs(changeType, newIndex, 0));
			}
		}
		///<summary>Implements the IBindingList interface.</summary>
		public bool SupportsChangeNotification {
			get { return true; }
		}
		///<summary>Implements the IBindingList interface.</summary>
		public void RemoveSort() {}
		///<summary>Implements the IBindingList interface.</summary>
		public object AddNew() {
			// AllowNew is false in this same case, so binders normally never call AddNew then.
			if (DefaultConstructor == null) {
				throw new RallaVikException ("No default constructor is defined for " + itemType.Name);
			}

			object item = DefaultConstructor.Invoke(null);
			Add(item);
			return item;
		}
		
		///<summary>Implements the IBindingList interface.</summary>
		public bool AllowEdit {
			get { return true; }
		}
		///<summary>Implements the IBindingList interface.</summary>
		public void RemoveIndex(PropertyDescriptor property) {
			throw new NotSupportedException("The RemoveIndex method is not supported.");
		}

		///<summary>Implements the IList interface.</summary>
		public bool IsReadOnly {
			get { return InnerList.IsReadOnly; }
		}

		///<summary>Implements the IList interface.</summary>
		public object this[int index] {
			get { return InnerList[index]; }
			set {
				if ( value == null || ItemType.IsAssignableFrom( value.GetType() ) )
				{
					InnerList[index] = value;
					OnListChanged( ListChangedType.ItemChanged, index );
				} 
				else 
				{
					throw new RallaVikException (
						"Can't place a " + value.GetType().Name + " to a list of " +
						ItemType.Name + " items."  );
				}
			}
		}

		///<summary>Implements the IList interface.</summary>
		public void RemoveAt(int index) {
			InnerList.RemoveAt(index);
			OnListChanged(ListChangedType.ItemDeleted, index);
		}

		///<summary>Implements the IList interface.</summary>
		public void Insert(int index, object value) {
			if ( value == null || ItemType.IsAssignableFrom( value.GetType() ) )
			{
				InnerList.Insert( index, value );
				// Sent as a Reset rather than ItemAdded, so bound views rebuild in full.
				OnListChanged( ListChangedType.Reset, index );
			} 
			else 
			{
				throw new RallaVikException (
					"Can't insert a " + value.GetType().Name + " into a list of " +
					ItemType.Name + " items."  );
			}
		}

		///<summary>Implements the IList interface.</summary>
		public void Remove(object value) {
			// Removes only the first match found through Equals; nothing happens when no match
			// exists.
			int removeIndex = InnerList.IndexOf(value);
			if (removeIndex >= 0) {
				RemoveAt(removeIndex);
			}
		}

		///<summary>Implements the IList interface.</summary>
		public bool Contains(object value) {
			return InnerList.Contains(value);
		}

		///<summary>Implements the IList interface.</summary>
		public void Clear() {
			InnerList.Clear();
			OnListChanged(ListChangedType.Reset, 0);
		}

		///<summary>Implements the IList interface.</summary>
		public int IndexOf(object value) {
			return InnerList.IndexOf(value);
		}

		///<summary>Implements the IList interface.</summary>
		public int Add(object value) {

			if ( value == null || ItemType.IsAssignableFrom( value.GetType() ) )
			{
				// It's an object of matching type or could be null, so just add it...
				int index = InnerList.Add(value);
				OnListChanged(ListChangedType.ItemAdded, index);

				return index;
			} 
			else 
			{
				throw new RallaVikException (

					"Can't add a " + value.GetType().Name + " to a list of " +
					ItemType.Name + " items."  );
			}
		}
		
		///<summary>Implements the IList interface.</summary>
		public bool IsFixedSize {
			get { return false; }
		}

		///<summary>Implements the ICollection interface.</summary>
		public bool IsSynchronized {
			get { return InnerList.IsSynchronized; }
		}

		///<summary>Implements the ICollection interface.</summary>
		public int Count {
			get { return InnerList.Count; }
		}

		///<summary>Implements the ICollection interface.</summary>
		public void CopyTo(Array array, int index) {
			InnerList.CopyTo(array, index);
		}

		///<summary>Implements the ICollection interface.</summary>
		public object SyncRoot {
			get { return InnerList.SyncRoot; }
		}

		///<summary>Implements the IEnumerable interface.</summary>
		public System.Collections.IEnumerator GetEnumerator() {
			return InnerList.GetEnumerator();
		}
	}

}
