/*
 * Event data carrying one removed item of type T, set only by the constructor because ItemRemoved
 * has no setter.
 */
using System;

namespace RallaVik.Common
{
	/// <summary>
	/// Summary description for ItemRemovedEventArgs.
	/// </summary>
	public class ItemRemovedEventArgs<T> : EventArgs
	{
		private T itemRemoved;

		public T ItemRemoved
		{
			get
			{
				return itemRemoved;
			}
		}

		public ItemRemovedEventArgs ( T itemRemoved )
		{
			this.itemRemoved = itemRemoved;
		}
	}
}
