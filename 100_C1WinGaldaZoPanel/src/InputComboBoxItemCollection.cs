using System;
using System.Collections;

namespace C1.Win.GaldaZoPanel
{
	/// <summary>
	/// Represents a collection of <see cref="InputComboBox"/>.
	/// </summary>
	public class InputComboBoxItemCollection : InputComponentCollection
	{
		#region Ctor
		internal InputComboBoxItemCollection(InputComboBox owner) : base(owner) 
		{
		}
		#endregion

		#region 	Public methods
		/// <summary>
		/// Adds a <see cref="InputOption"/> that contains the 'text' to the list.
		/// </summary>
		/// <param name="text">The string to be added to the list.</param>
		/// <returns>The index at which the new item was inserted.</returns>
		public int AddText(string text)
		{
			return List.Add(new InputOption(text));
		}

		/// <summary>
		/// Adds an array of <see cref="InputOption"/>s to the list.
		/// </summary>
		/// <param name="textItems">An array of strings to be added to the list.</param>
		public void AddText(string[] textItems)
		{
			// A null array adds nothing; null elements still become options.
			if(textItems != null) 
			{
				for(int i = 0; i < textItems.Length; i++) 
				{
					List.Add(new InputOption(textItems[i]));
				}
			}
		}

		/// <summary>
		/// Inserts a <see cref="InputOption"/> at the specified index of the list.
		/// </summary>
		/// <param name="index">The zero-based index where 'text' should be inserted. </param>
		/// <param name="text">The string to insert. </param>
		public void InsertText(int index, string text) 
		{
			List.Insert(index, new InputOption(text));
		}

		#endregion
		
		#region Public method

		/// <summary>
		/// Removes the <see cref="InputOption"/> that belongs to the 'text'.
		/// </summary>
		/// <param name="text">The string to be removed from the collection, if found.</param>
		public void RemoveText(string text) 
		{
			// Removes only the first item whose text matches; nothing happens when the text is
			// absent or null.
			int index = IndexOfText(text);
			if(index >= 0) 
			{
				List.RemoveAt(index);
			}
		}

		/// <summary>
		/// Determines whether the collection contains the 'text'.
		/// </summary>
		/// <param name="text">The string to be searched for.</param>
		/// <returns>A boolean value that indicates whether the item is found in the collection.</returns>
		public bool ContainsText(string text) 
		{
			if(text != null) 
			{
				// Scans the underlying list directly, so items that are not InputOption are
				// skipped rather than matched.
				ArrayList list = InnerList;
				for(int i = 0; i < list.Count; i++) 
				{
					InputOption option = list[i] as InputOption;
					// Matching is ordinal and case-sensitive through string.Equals; a null Text
					// never matches.
					if(option != null && text.Equals(option.Text)) 
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the zero-based index of the item in the collection
		/// that matches the 'text'.
		/// </summary>
		/// <param name="text">The string to be searched for.</param>
		/// <returns>The zero-based index of the item in the collection, if found; otherwise – 1.</returns>
		public int IndexOfText(string text) 
		{
			// A null search text returns -1 without scanning.
			if(text != null) 
			{
				ArrayList list = InnerList;
				for(int i = 0; i < list.Count; i++) 
				{
					InputOption option = list[i] as InputOption;
					if(option != null && text.Equals(option.Text)) 
					{
						// Returns the first match only; with duplicate texts the later items are
						// never found.
						return i;
					}
				}
			}
			return -1;
		}
		#endregion
	}
}
