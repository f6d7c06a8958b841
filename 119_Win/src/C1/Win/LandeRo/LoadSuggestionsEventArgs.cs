/*
 * Holds small data carriers: an event-args class whose SuggestionsMethodEnum defaults to Add, a
 * ListItem struct that pairs a list text with a full path and a checked flag, and a typed
 * CollectionBase wrapper that stores ListItem values.
 */
namespace C1.Win.LandeRo
{
	using System;
	
	// LoadSuggestionsEventArgs
	internal class LoadSuggestionsEventArgs : System.EventArgs
	{
		// private fields
		private SuggestionsMethodEnum _sugMethod;
    
		public LoadSuggestionsEventArgs()
		{
			_sugMethod = SuggestionsMethodEnum.Add;
		}
    
		public LoadSuggestionsEventArgs(SuggestionsMethodEnum sugMethod)
		{
			_sugMethod = sugMethod;
		}

		public SuggestionsMethodEnum SugMethod
		{
			get{return _sugMethod;}
			set{_sugMethod = value;}
		}
	}


	/// <summary>
	/// ListItem is a struct, so the collection's indexer returns an unboxed copy, and setting a
	/// property on that copy leaves the stored item unchanged; to change an entry, remove it and
	/// insert a new value.
	/// </summary>
	internal struct ListItem
	{
		private string listEle;
		private string fullPath;
		private bool isChecked;

		public string ListElement { get{return listEle;} set{listEle = value;} }
		public string FullPath { get{return fullPath;} set{fullPath = value;} }
		public bool Checked { get{return isChecked;} set{isChecked = value;} }
	}
	
	internal class ListItemCol : System.Collections.CollectionBase
	{
		public void Add(ListItem item)
		{
			InnerList.Add(item);
		}

		public ListItem this[int index]
		{
			get{return (ListItem) InnerList[index];}
		}

		public void InsertAt(int index, ListItem item)
		{
			InnerList.Insert(index, item);
		}

		public void Remove(int index)
		{
			InnerList.RemoveAt(index);
		}

		public void Clear()
		{
			InnerList.Clear();
		}
	};
}
