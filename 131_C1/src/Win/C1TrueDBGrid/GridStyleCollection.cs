using System;
using System.Text;
using System.Collections;
using C1.Util.Localization;

namespace C1.Win.C1TrueDBGrid
{
	/// <summary>
	/// Collection that holds Style Elements for C1TrueDBGrid UI components
	/// </summary>
	[System.ComponentModel.Editor("C1.Win.C1TrueDBGrid.Designer.GridStyleEditor, C1.Win.C1TrueDBGrid.4.Design", typeof(System.Drawing.Design.UITypeEditor))]
	public class GridStyleCollection: System.Collections.CollectionBase
	{
		internal C1.Win.C1TrueDBGrid.BaseGrid.Frame	m_owner;
		/// <summary>
		/// Maps style names to styles for the string indexer; Add and Insert put entries here and
		/// RemoveAt takes them out.
		/// </summary>
		private Hashtable m_names = new Hashtable();

		internal GridStyleCollection()
		{
		}

		/// <summary>
		/// Constructs new GridStyleCollection 
		/// </summary>
		/// <param name="owner"> The Grid that this object will be assigned</param>
		public GridStyleCollection(C1.Win.C1TrueDBGrid.BaseGrid.Frame owner)
		{
			m_owner = owner;
		}

		/// <summary>
		/// Rebinds every held style to the new owner and fills in any missing name entries, keeping
		/// the first style seen under a name.
		/// </summary>
		internal void Attach(C1.Win.C1TrueDBGrid.BaseGrid.Frame owner)
		{
			m_owner = owner;
			foreach(Style st in this)
			{
				st.Attach(m_owner);
				if(!m_names.Contains(st.Name))
				{
					m_names.Add(st.Name, st);
				}
			}
		}

		/// <summary>
		/// OnInsert perform when a new GridStyleElement inserting to the collection
		/// </summary>
		/// <remarks>
		/// Assure that the inserted GridStyleElement have its owner set to be this Grid.
		/// </remarks>
		/// <param name="index">The index</param>
		/// <param name="value">The inserting value</param>
		protected override void OnInsert(int index, object value)
		{
			Style st = value as Style;
			// Only styles without an owner are registered in the owner's style context; one that
			// is already owned keeps its name and registration.
			if( st.m_owner == null && m_owner != null) 
			{
				st.m_owner = this.m_owner;
				C1.Win.C1TrueDBGrid.Styles.StyleContext ctx = m_owner.m_styles;
				if(ctx.HasStyle(st.Name))
				{
					// A clash with an existing style name is resolved by renaming rather than
					// failing, unlike Add, which throws.
					st.m_style.m_Name = ctx.CreateUniqueName();
				}
				ctx.AddStyle(st.m_style);
			}
		}

		/// <summary>
		/// The GridStyleElement object in position "index". 
		/// </summary>
		public Style this[int index]
		{
			get { return (Style)InnerList[index]; }
		}

		/// <summary>
		/// The GridStyleElement object which has name "name"
		/// </summary>
		public Style this[string name]
		{
			// Returns null when no style has this name, since a Hashtable lookup of a missing key
			// yields null.
			get { return (Style)(m_names[name]); }
		}

		/// <summary>
		/// Add a new GridStyleElement object to this collection
		/// </summary>
		public int Add(Style style)
		{
			if( style.m_owner == null && m_owner != null) 
			{
				style.m_owner = this.m_owner;
				C1.Win.C1TrueDBGrid.Styles.StyleContext ctx = m_owner.m_styles;
				// The duplicate check runs against the owner's style context, not against this
				// collection's own names.
				if(ctx.HasStyle(style.Name))
				{
					throw new ArgumentException(C1Localizer.GetString("Style already exists"));
				}
				ctx.AddStyle(style.m_style);
			}
			// Hashtable.Add throws on a duplicate name, so a style already held under this name
			// cannot be added twice.
			m_names.Add(style.Name, style);
			return InnerList.Add(style);
		}

		/// <summary>
		/// Insert new GridStyleElement to the collection to the given position "index".
		/// </summary>
		/// <param name="index">Index of inserting position</param>
		/// <param name="style">the GridStyleElement object to be inserted</param>
		/// <remarks>
		/// This method automatically assign the inserting GridStyleElement owner to
		/// be this grid. 
		/// </remarks>
		public void Insert(int index, Style style)
		{
			// The owner is assigned unconditionally; a style without an owner is registered with
			// the owner's style context through OnInsert.
			OnInsert(index, style);
			style.m_owner = m_owner;
			m_names.Add(style.Name, style);
			InnerList.Insert(index, style);
		}

		/// <summary>
		/// Search the GridStyleElement object.
		/// </summary>
		public int IndexOf(Style style)
		{
			return InnerList.IndexOf(style);
		}

		/// <summary>
		/// Remove an GridStyleElement at position "index"
		/// </summary>
		/// <param name="index">Position of GridStyleElement to remove</param>
		public new void RemoveAt(int index)
		{
			Style element = this[index];
			// Built-in styles must stay in the collection, so removing one throws.
			if(element._isBuiltIn) //can't remove built in styles
			{
				throw new ArgumentException(C1Localizer.GetString("Can not remove built in Style"));
			}
			this.m_names.Remove(element.Name);
			// The name entry and the context registration are removed before the list entry, so
			// all three stay in step.
			this.m_owner.m_styles.RemoveStyle(element.Name);
			base.RemoveAt(index);
		}
	}
}
