using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;

namespace C1.C1DataExtender
{
	/// <summary>
	/// Represets a constant value option in a <see cref="LookupSource"/>.
	/// </summary>
	public class LookupItem
	{
		///<summary/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public LookupItem()
		{
		}

		/// <summary>
		/// Actual value.
		/// </summary>
		[TypeConverter(typeof(StringConverter))]
		public object Value
		{
			get{return _value;}
			set{_value = value;}
		}
		object _value;

		/// <summary>
		/// Display value.
		/// </summary>
		[TypeConverter(typeof(StringConverter))]
		public object DisplayValue
		{
			get{return _displayValue;}
			set{_displayValue = value;}
		}
		object _displayValue;

		LookupItemList _collection;
		private LookupItemList Collection
		{
			get{return _collection;}
		}
		internal void SetCollection(LookupItemList collection)
		{
			_collection = collection;
		}
	}

	/// <summary>
	/// Represents a collection of <see cref="RowDisplayColumnRef"/> objects.
	/// </summary>
	public class RowDisplayColumnCollection : System.Collections.CollectionBase
	{
		private readonly RowDisplayBase _owner;
		internal RowDisplayColumnCollection(RowDisplayBase owner)
		{
			// The owner is required because name lookups read the culture through Owner.Owner.
			if(owner == null)
				throw new ArgumentNullException();
			this._owner = owner;
		}

		/// <summary>
		/// Returns the <see cref="RowDisplayColumnRef"/> at the specified index.
		/// </summary>
		/// <param name="index">Zero-based index of the <see cref="RowDisplayColumnRef"/> to return.
		/// </param>
		/// <returns>The <see cref="RowDisplayColumnRef"/> at the specified index.</returns>
		public RowDisplayColumnRef this[int index]
		{
			get{return (RowDisplayColumnRef)this.InnerList[index];}
		}

		/// <summary>
		/// Returns the first <see cref="RowDisplayColumnRef"/> with the specified column name.
		/// </summary>
		/// <param name="columnName">Case-insensitive name of the column.</param>
		/// <returns>The first <see cref="RowDisplayColumnRef"/> with the specified column name.
		/// </returns>
		public RowDisplayColumnRef this[string columnName]
		{
			get
			{
				foreach(RowDisplayColumnRef item in this)
				{
					// Compared case-insensitively in the owner's culture. Add does not reject
					// duplicate names, so this returns the first match, or null if there is none.
					if(string.Compare(item.ColumnName,columnName,true,Owner.Owner.Culture) == 0)
						return item;
				}
				return null;
			}
		}

		/// <summary>
		/// Adds an <see cref="RowDisplayColumnRef"/> to the collection.
		/// </summary>
		/// <param name="columnRef">The <see cref="RowDisplayColumnRef"/> to add.</param>
		/// <returns>The zero based index of the added item.</returns>
		public int Add(RowDisplayColumnRef columnRef)
		{
			return this.List.Add(columnRef);
		}

		/// <summary>
		/// Returns whether a <see cref="RowDisplayColumnRef"/> with the specified column name
		/// exists in the collection.
		/// </summary>
		/// <param name="columnName">Case-insensitive name of the column.</param>
		/// <returns>True if a <see cref="RowDisplayColumnRef"/> with the specified 
		/// column name exists.</returns>
		public bool Contains(string columnName)
		{
			return this[columnName] != null;
		}

		/// <summary>
		/// Removes all <see cref="RowDisplayColumnRef"/>s with the specified column name.
		/// </summary>
		/// <param name="columnName">Case-insensitive name of the column.</param>
		public void Remove(string columnName)
		{
			// Walks backwards so that RemoveAt does not shift items not yet visited. Every match
			// is removed, not just the first.
			for(int i = this.Count - 1 ; i >= 0 ; i--)
			{
				if(string.Compare(this[i].ColumnName,columnName,true,Owner.Owner.Culture) == 0)
					this.RemoveAt(i);
			}
		}

		internal RowDisplayBase Owner
		{
			get{return this._owner;}
		}

		/// <summary>
		/// <see cref="CollectionBase.OnValidate"/>
		/// </summary>
		protected override void OnValidate(object value)
		{
			base.OnValidate(value);
			// base.OnValidate already rejects null; this rejects any other item type with
			// ArgumentException.
			if(!(value is RowDisplayColumnRef))
				throw new ArgumentException();
		}
		/// <summary>
		/// <see cref="CollectionBase.OnInsertComplete"/>
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			// Add and Insert both end here, so an inserted item points back at this collection.
			base.OnInsertComplete(index, value);
			((RowDisplayColumnRef)value).SetCollection(this);
		}
		/// <summary>
		/// <see cref="CollectionBase.OnRemove"/>
		/// </summary>
		protected override void OnRemove(int index, object value)
		{
			// An item leaving the collection loses its back-reference.
			base.OnRemove(index, value);
			((RowDisplayColumnRef)value).SetCollection(null);
		}
		/// <summary>
		/// <see cref="CollectionBase.OnClear"/>
		/// </summary>
		protected override void OnClear()
		{
			// CollectionBase calls OnClear before emptying the inner list, so the items can still
			// be enumerated here to clear their back-references.
			base.OnClear();
			foreach(RowDisplayColumnRef item in this)
			{
				item.SetCollection(null);
			}
		}
	}

	/// <summary>
	/// Represents a reference to a <see cref="DataColumn"/> to be displayed for a 
	/// <see cref="LookupSource"/> or a <see cref="RelationLink"/>.
	/// </summary>
	public class RowDisplayColumnRef
	{
		private RowDisplayColumnCollection _collection;

		string _columnName = "";
		/// <summary>
		/// Name of the <see cref="DataColumn"/> to display.
		/// </summary>
		public string ColumnName
		{
			get{return _columnName;}
			set{_columnName = NullHelper.Normalize(value);}
		}

		/// <summary>
		/// Returns <see cref="ColumnName"/>.
		/// </summary>
		/// <returns><see cref="ColumnName"/></returns>
		public override string ToString()
		{
			return this.ColumnName;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RowDisplayColumnRef()
		{
		}

		internal RowDisplayColumnCollection Collection
		{
			get{return this._collection;}
		}
		internal void SetCollection(RowDisplayColumnCollection collection)
		{
			this._collection = collection;
		}
	}

	/// <summary>
	/// Represents data to specify a user-defined expression.
	/// </summary>
	public class C1ExpressionDef
	{
		private readonly ExpressionCodeGenerator _evaluator;
		internal C1ExpressionDef(ExpressionCodeGenerator evaluator)
		{
			if(evaluator == null)
				throw new ArgumentNullException();
			this._evaluator = evaluator;
		}

		/// <summary>
		/// Language for the expression.
		/// </summary>
		[NotifyParentProperty(true)]
		[Editor(typeof(LanguageEnumEditor),typeof(System.Drawing.Design.UITypeEditor))]
		public string Language
		{
			// Language and Text live in the evaluator; this class keeps no copy of either.
			get{return Evaluator.GetLanguage();}
			set{Evaluator.SetLanguage(value);}
		}

		/// <summary>
		/// Expression text.
		/// </summary>
		[Editor(typeof(MultilineStringEditor),typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty(true)]
		public string Text
		{
			get{return Evaluator.Text;}
			set{Evaluator.Text = value;}
		}

		/// <summary>
		/// Returns the installed languages.
		/// </summary>
		/// <returns>Strings representing the available languages for the
		/// expression.</returns>
		public string[] GetAvailableLanguages()
		{
			// Takes the first language name of each registered CodeDOM compiler. Compilers that
			// report no names are skipped.
			System.CodeDom.Compiler.CompilerInfo[] infos = 
				System.CodeDom.Compiler.CodeDomProvider.GetAllCompilerInfo();
			List<string> result = new List<string>(infos.Length);
			foreach(System.CodeDom.Compiler.CompilerInfo info in infos)
			{
				string[] languages = info.GetLanguages();
				if(languages.Length > 0) result.Add(languages[0]);
			}
			string[] resultArray = new string[result.Count];
			result.CopyTo(resultArray);
			return resultArray;
		}

		internal bool IsDefined
		{
			// An expression counts as defined only when both a non-blank language and non-empty
			// text are set.
			get{return this.ShouldSerializeLanguage() && this.ShouldSerializeText();}
		}

		internal ExpressionCodeGenerator Evaluator
		{
			get{return this._evaluator;}
		}

		/// <summary>
		/// The designer's property reflection finds this by name to decide whether Language is
		/// written out.
		/// </summary>
		private bool ShouldSerializeLanguage()
		{
			return !NullHelper.IsNullOrEmptyTrimmed(Language);
		}
		private bool ShouldSerializeText()
		{
			return !NullHelper.IsNullOrEmpty(Text);
		}
	}

	/// <summary>
	/// Represents a expression-type constraint.
	/// </summary>
	public class ConstraintExpression
	{
		private readonly C1ExpressionDef _expression;
		internal ConstraintExpression(ExpressionCodeGenerator evaluator)
		{
			if(evaluator == null)
				throw new ArgumentNullException();
			// Created once per constraint; Expression has no setter and is serialized by content.
			_expression = new C1ExpressionDef(evaluator);
		}

		/// <summary>
		/// Data representing the expression.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public C1ExpressionDef Expression
		{
			get{return this._expression;}
		}

		string _errorDescription = "";
		/// <summary>
		/// Error description to display when the constraint is violated.
		/// <para>If not set, default description is used.</para>
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		public string ErrorDescription
		{
			get{return this._errorDescription;}
			set{_errorDescription = NullHelper.Normalize(value);}
		}
	}
}
