/*
 * Keeps a Frame's Style objects in order and in a name-keyed table, and ties each style to the
 * owner Frame and its style context. Attach links the styles to an owner and records their names.
 * RemoveAt refuses built-in styles, and otherwise drops the style from the context, the name table
 * and the list.
 */
using System;
using System.Drawing.Design;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

using C1.Util.Localization;
using C1.Win.C1List.Util;
using C1.Win.C1List.ListBase;
using C1.Win.C1List.Styles;


namespace C1.Win.C1List
{
	[Editor("C1.Win.C1List.Design.GridStyleCollectionEditor, C1.Win.C1List.4.Design", typeof(System.Drawing.Design.UITypeEditor)) ]
	public class GridStyleCollection: CollectionBase 
	{
		internal Frame _owner;
		private Hashtable _namedStyles = new Hashtable();

		internal GridStyleCollection() {}
		
		public GridStyleCollection(Frame owner)
		{
			this._owner = owner;
		}

		internal void Attach(Frame owner)
		{
			this._owner = owner;
			foreach (Style s in this)
			{
				s.Attach(this._owner);
				// Hashtable.Add throws on a name already present, so Attach expects an empty name
				// table and distinct names.
				this._namedStyles.Add(s.Name, s);
			}
		}

		/// <summary>
		/// Runs only for inserts made through IList, because Add and Insert below write InnerList
		/// directly. If the context already has the name, the base style gets a generated unique
		/// name before it is added.
		/// </summary>
		protected override void OnInsert(int index, object value) 
		{
			Style s = value as Style;
			if (s._owner == null && this._owner != null) 
			{
				s._owner = this._owner;
				StyleContext ctx = _owner._styleContext;
				if (ctx.HasStyle(s.Name))
				{
					s.BaseStyle._name = ctx.CreateUniqueName();
				}
				ctx.AddStyle(s.BaseStyle);
			}
		}

		public Style this[int index] {
			get {return (Style)InnerList[index];}
		}
		
		public Style this[string name] {
			get {return (Style)this._namedStyles[name];}
		}

		public int Add (Style style)
		{
			style._owner = this._owner;
			this._namedStyles.Add(style.Name, style);
			return this.InnerList.Add(style);
		}

		public void Insert(int index, Style style)
		{
			style._owner = this._owner;
			this._namedStyles.Add(style.Name, style);
			this.InnerList.Insert(index, style);
		}

		public int IndexOf(Style style)
		{
			return this.InnerList.IndexOf(style);
		}

		public new void RemoveAt(int index)
		{
			Style style = this[index];
			if (style._isBuiltIn) 
			{
				throw new System.ArgumentException("Can not remove built in Style");
			}
			this._owner._styleContext.RemoveStyle(style.Name);
			this._namedStyles.Remove(style.Name);
			base.RemoveAt(index);
		}
	}
}
