/*
 * Keeps an ordered list of custom placeholders keyed by their character, and rejects empty,
 * reserved or repeated characters before they are stored. Add, Insert and AddRange validate and
 * then write straight to InnerList, while inserts made through the IList view are validated in
 * OnInsert.
 */
using System.ComponentModel;
using System;
using System.Collections;
using System.Drawing.Design;
namespace C1.Win.GaldaZo
{

	[Editor(typeof(C1.Win.GaldaZo.Design.GenericCollectionEditor), typeof(UITypeEditor))]
	[ListBindable(false)]
	public class PlaceholderCollection : CollectionBase
	{
		/// <summary>
		/// Characters that may never be placeholders; only the internal constructor sets them.
		/// </summary>
		private string reservedChars;
		public event EventHandler Changed;
		internal PlaceholderCollection(string reservedChars)
		{
			this.reservedChars = reservedChars;
		}
		public CustomPlaceholder this[int index] { get { return (CustomPlaceholder)List[index]; } }
		public void AddRange(CustomPlaceholder[] c)
		{
			for (int i = 0; i < c.Length; i++)
			{
				CheckItemBeforeAdding(c[i]);
				// CheckItemBeforeAdding only sees stored items, so each item is also compared with
				// the earlier ones in the array; for ['#','#'] the second fails at j = 0 and
				// nothing is added.
				for (int j = 0; j < i; j++)
				{
					if (c[j].Placeholder == c[i].Placeholder) throw new Exception(GaldaZoStrings.errDuplicatePlaceholder);
				}
			}
			this.InnerList.AddRange(c);
			OnChanged(EventArgs.Empty);
		}
		public void CheckItemBeforeAdding(CustomPlaceholder cph)
		{
			// The null character is rejected first, then reserved characters, then duplicates,
			// then the lookup-character check, so the first rule that fails decides the exception.
			if (cph.Placeholder != '\0')
			{
				if (this.reservedChars.IndexOf(cph.Placeholder) != -1) throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, GaldaZoStrings.errReservedPlaceholder, cph.Placeholder));
				if (this.Contains(cph.Placeholder)) throw new Exception(GaldaZoStrings.errDuplicatePlaceholder);
				if (StringHelper.n(cph.LookupChars)) throw new Exception(GaldaZoStrings.errLookupCharsWanted);
			}
			else throw new ArgumentException(GaldaZoStrings.errEmptyPlaceholder);
		}
		public void Add(CustomPlaceholder cph)
		{
			CheckItemBeforeAdding(cph);
			this.InnerList.Add(cph);
			OnChanged(EventArgs.Empty);
		}
		public void Insert(int index, CustomPlaceholder cph)
		{
			CheckItemBeforeAdding(cph);
			this.InnerList.Insert(index, cph);
			OnChanged(EventArgs.Empty);
		}
		protected override void OnInsert(int index, object value)
		{
			base.OnInsert(index, value);
			// CollectionBase calls this before it stores an item added through the IList view, so
			// a throw here keeps the item out.
			CheckItemBeforeAdding((CustomPlaceholder)value);
			OnChanged(EventArgs.Empty);
		}
		public bool Contains(char placeholder)
		{
			foreach (CustomPlaceholder cph in this.InnerList)
			{
				if (cph.Placeholder == placeholder) return true;
			}
			return false;
		}
		public int IndexOf(char placeholder)
		{
			for (int i = 0; i < this.InnerList.Count; i++)
			{
				if (((CustomPlaceholder)this.InnerList[i]).Placeholder == placeholder) return i;
			}
			return -1;
		}
		public void Remove(char placeholder)
		{
			for (int i = 0; i < this.InnerList.Count; i++)
			{
				if (((CustomPlaceholder)this.InnerList[i]).Placeholder == placeholder)
				{
					// Only the first match is removed, and Changed fires only when one was found.
					this.InnerList.RemoveAt(i);
					OnChanged(EventArgs.Empty);
					return;
				}
			}
		}
		public void CopyTo(CustomPlaceholder[] array, int index) { this.InnerList.CopyTo(array, index); }
		public CustomPlaceholder GetItem(char placeholder)
		{
			foreach (CustomPlaceholder cph in this.InnerList)
			{
				if (cph.Placeholder == placeholder) return cph;
			}
			return null;
		}
		protected void OnChanged(EventArgs e)
		{
			if (Changed != null) Changed.Invoke(this, e);
		}
	}
}
