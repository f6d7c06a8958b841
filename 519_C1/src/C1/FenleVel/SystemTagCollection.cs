/*
 * Holds the fixed set of built-in system tags. The constructor registers eleven tag objects, and
 * after that every change hook of the collection throws, so tags can only be read, by position or
 * by name. AddSysTag registers the name key with SetKey, writes straight to InnerList and makes
 * this collection the tag's owner.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Xml.Schema;

using C1.FenleVel.Localization;
using C1.FenleVel.NativeSerialization;
using C1.FenleVel.Serialization;

#endregion

namespace C1.FenleVel
{
	#region class SystemTagCollection
	public class SystemTagCollection : NamedCollection
	{
		//---------------------------------------------------------------------
		internal SystemTagCollection(ICollectionOwner owner) : base(owner)
		{
			// The order here fixes each tag's index for the int indexer.
			AddSysTag(new TagPageNo());
			AddSysTag(new TagPageCount());
			AddSysTag(new TagPageX());
			AddSysTag(new TagPageXCount());
			AddSysTag(new TagPageY());
			AddSysTag(new TagPageYCount());
			AddSysTag(new TagHyperlinkPageNo());
			AddSysTag(new TagGeneratedDateTime());
			AddSysTag(new TagPrintedDateTime());
			AddSysTag(new TagLastFileName());
			AddSysTag(new TagLastPrinterName());
		}

		//---------------------------------------------------------------------
		void AddSysTag(TagSys tag)
		{
			SetKey(tag, tag.Name);
			InnerList.Add(tag);
			((IOwnedCollectionItem)tag).Owner = this;
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// When overrided in a derived class, returns the Type of the valid values for the collection.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override Type GetItemType()
		{
			return typeof(TagSys);
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// Sys collection can not be modified
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void OnClear()
		{
			// Clear, insert, remove and set all throw NotSupportedException, so the public
			// collection operations cannot change the tag set after construction.
			throw new NotSupportedException();
		}
		//---------------------------------------------------------------------
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void OnInsert(int index, object value)
		{
			throw new NotSupportedException();
		}
		//---------------------------------------------------------------------
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void OnRemove(int index, object value)
		{
			throw new NotSupportedException();
		}
		//---------------------------------------------------------------------
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void OnSet(int index, object oldValue, object newValue)
		{
			throw new NotSupportedException();
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// The specified tag by index
		/// </summary>
		public TagSys this[int index]
		{
			get { return (TagSys)InnerList[index]; }
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// The specified tag by the tag name
		/// </summary>
		public TagSys this[string tagName]
		{
			get
			{
				// An unknown name yields null rather than an exception.
				int index = IndexOfName(tagName);
				if (index != -1)
					return this[index];
				return null;
			}
		}
	}
	#endregion 
}
