/*
 * Describes one collection change: its kind, the item before and after, and the position. The
 * parameterless constructor describes a Reset with no items and index -1.
 */
using System;
using SmartAssembly.Attributes;
using System.Reflection;

namespace C1.FenleVelClient
{
	[DoNotObfuscate]
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	internal class EventCollectionChangeEventArgs : EventArgs
	{
		public EventCollectionChangeEventArgs(EventCollectionChangeTypeEnum changeType, object oldItem, object newItem, int index)
		{
			_changeType = changeType;
			_oldItem = oldItem;
			_newItem = newItem;
			_index = index;
		}

		public EventCollectionChangeEventArgs()
			: this(EventCollectionChangeTypeEnum.Reset, null, null, -1)
		{}

		public EventCollectionChangeTypeEnum ChangeType
		{
			get
			{
				return _changeType;
			}
		}

		public object OldItem
		{
			get
			{
				return _oldItem;
			}
		}

		public object NewItem
		{
			get
			{
				return _newItem;
			}
		}

		/// <summary>
		/// Index is exposed as object, so the stored int is boxed and readers must unbox it back to
		/// int.
		/// </summary>
		public object Index
		{
			get
			{
				return _index;
			}
		}

		EventCollectionChangeTypeEnum _changeType;
		object _oldItem, _newItem;
		int _index;
	}
}
