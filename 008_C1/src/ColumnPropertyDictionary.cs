/*
 * Exposes one grid column's style settings as a read-only, case-insensitive IDictionary of named
 * values. The table is built lazily: every read member calls Init, which fills a Hashtable from
 * the column and its ColumnStyle on first use and then reuses it. Every mutating member throws
 * NotSupportedException. Some keys are always present, while Format, EditMask, NullText,
 * IntegralLength, DecimalLength, Width and ItemList appear only when the style supplies a usable
 * value, so callers should test with Contains or expect null from the indexer.
 */
using System;
#region Using directives (editor-generated)
using System.Windows.Forms;
using System.Data;
using System.Collections;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Data.OracleClient;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Soap;

using C1.C1DataExtender;
#endregion Using directives (editor-generated)

/// <summary>
/// Dictinary implementation for implementing the parameters of the c1dataex style pair.
/// </summary>
/// <remarks>
/// Required keys:
///		Format
///		EditMask
///		NullText
///		Caption
///		Visible
///		NumericInput
///		IntegralLength
///		DecimalLength
///		DateTimeInput
///		Width
///		HorizontalAlignment
///		ItemList
///		ItemListIsLookup
///		
/// </remarks>
internal class ColumnPropertyDictionary : System.Collections.IDictionary
{		
	#region Private-
	/// <summary>
	/// Set once by the constructor and never null; Init reads the column's ColumnStyle, Caption,
	/// DataColumn and lookup capability.
	/// </summary>
	readonly C1.C1DataExtender.C1ViewColumn	viewColumn = null;
	/// <summary>
	/// Set to true on the first Init call, so the table reflects the column as it was at that
	/// moment and later style changes are not seen.
	/// </summary>
	bool							isPopulated = false;
	Hashtable						oHash = null;

	Hashtable Hash
	{
		get{return oHash;}
	}

	C1.C1DataExtender.C1ViewColumn ViewColumn
	{
		get{return viewColumn;}
	}

	#region Init

	void Init()
	{
		if( isPopulated )
			return;
		isPopulated = true;

		// Keys compare with InvariantCultureIgnoreCase, so Contains("format") finds "Format". Each
		// key is added at most once below, which keeps Hashtable.Add from throwing on a duplicate.
		oHash = new Hashtable( StringComparer.InvariantCultureIgnoreCase );
		C1.C1DataExtender.ColumnStyleBase style = this.ViewColumn.ColumnStyle;

		// Format
		if( ! StringHelper.IsNullOrEmpty( style.Format ) )
			this.Hash.Add( "Format", StringHelper.NullIfEmpty( style.Format ) );
		// EditMask
		if( ! StringHelper.IsNullOrEmpty( style.EditMask ) )
			this.Hash.Add( "EditMask", StringHelper.NullIfEmpty( style.EditMask ) );
		// NullText
		if( ! StringHelper.IsNullOrEmpty( style.NullText ) )
			this.Hash.Add( "NullText", StringHelper.NullIfEmpty( style.NullText ) );
		// Caption
		this.Hash.Add( "Caption", StringHelper.NullIfEmpty( this.ViewColumn.Caption ) );

		// Visible
		this.Hash.Add( "Visible", style.Visible );

		// NumericInput
		this.Hash.Add( "NumericInput", style.NumericInput );

		// [IntegralLength, DecimalLength]
		if( style.IntegralLength >= 0 )
			this.Hash.Add( "IntegralLength", style.IntegralLength );
		// A negative length means the style sets none, so that key is left out rather than stored
		// as -1.
		if( style.DecimalLength >= 0 )
			this.Hash.Add( "DecimalLength", style.DecimalLength );

		// DateTimeInput
		this.Hash.Add( "DateTimeInput", style.DateTimeInput );

		// Width
           int width = ( style.Width < 0 ? this.GetRenderWidth() : style.Width );

           // GetRenderWidth returns -1, so Width is stored only when the style sets it: Width 120
           // stores 120, and Width -1 leaves the key out.
           if (width >= 0)
               this.Hash.Add("Width", width);

		// HorizontalAlignment
		this.Hash.Add( "HorizontalAlignment", (int)style.HorizontalAlignment );

		// AllowDbNull
		this.Hash.Add( "AllowDbNull", ( this.ViewColumn.DataColumn != null ? this.ViewColumn.DataColumn.AllowDBNull : true ) );

		// ItemList, ItemListIsLookup
		ItemCollectionBase itemList = null;
		// Stays false unless a list is built, so ItemListIsLookup is always present even when
		// ItemList is not.
		bool itemListIsLookup = false;
		switch( style.ItemListType )
		{
			// For both fixed kinds a LookupItemLoader is built only when the effective list has
			// entries, and only FixedLookup marks it as a lookup. An empty list adds no ItemList
			// and the flag stays false.
			case ItemListTypeEnum.FixedLookup:
			case ItemListTypeEnum.FixedValues:
				if( style.ItemListEffective.Count > 0 )
				{
					itemList = new LookupItemLoader( this.ViewColumn );
					itemListIsLookup = ( style.ItemListType == ItemListTypeEnum.FixedLookup );
				}
				break;
			// A foreign-key list always counts as a lookup, but it is built only when the column
			// can have a lookup view. Any other list type adds no list.
			case ItemListTypeEnum.ForeignKey:
				if( this.ViewColumn.CanHaveLookupView )
				{
					itemList = new ForeignItems( this.ViewColumn );
					itemListIsLookup = true;
				}
				break;
		}
		if( itemList != null )
			this.Hash.Add( "ItemList", itemList );
		this.Hash.Add( "ItemListIsLookup", itemListIsLookup );
	}

	int GetRenderWidth()
	{
		return -1;
	}

	#endregion Init

	#endregion Private-
	internal ColumnPropertyDictionary( C1.C1DataExtender.C1ViewColumn viewColumn )
	{
		// Rejects null at once, because Init uses the column without checking it.
		if( viewColumn == null )
			throw new ArgumentNullException();
		this.viewColumn = viewColumn;
	}

	#region IEnumerator
	System.Collections.IDictionaryEnumerator System.Collections.IDictionary.GetEnumerator()
	{
		this.Init();
		return this.Hash.GetEnumerator();
	}

	/// <summary>
	/// Both IsFixedSize and IsReadOnly report true, matching the members that throw on Add, Clear,
	/// Remove and the indexer setter.
	/// </summary>
	bool System.Collections.IDictionary.IsFixedSize
	{
		get{return true;}
	}

	bool System.Collections.IDictionary.Contains(object key)
	{
		this.Init();
		return this.Hash.Contains( key );
	}

	void System.Collections.IDictionary.Add(object key, object value)
	{
		throw new NotSupportedException();
	}

	void System.Collections.IDictionary.Clear()
	{
		throw new NotSupportedException();
	}

	object System.Collections.IDictionary.this[object key]
	{
		get
		{
			this.Init();
			// A key that is absent returns null from the Hashtable, the same as a key that is
			// present but holds null, such as Caption.
			return this.Hash[key];
		}
		set
		{
			throw new NotSupportedException();
		}
	}

	System.Collections.ICollection System.Collections.IDictionary.Values
	{
		get
		{
			this.Init();
			return this.Hash.Values;
		}
	}

	void System.Collections.IDictionary.Remove(object key)
	{
		throw new NotSupportedException();
	}

	bool System.Collections.IDictionary.IsReadOnly
	{
		get{return true;}
	}

	System.Collections.ICollection System.Collections.IDictionary.Keys
	{
		get
		{
			this.Init();
			return this.Hash.Keys;
		}
	}
	#endregion IEnumerator
	#region ICollection
	void System.Collections.ICollection.CopyTo(System.Array array, int index)
	{
		this.Init();
		this.Hash.CopyTo( array, index );
	}

	int System.Collections.ICollection.Count
	{
		get
		{
			this.Init();
			return this.Hash.Count;
		}
	}

	bool System.Collections.ICollection.IsSynchronized
	{
		get
		{
			this.Init();
			return this.Hash.IsSynchronized;
		}
	}

	object System.Collections.ICollection.SyncRoot
	{
		get
		{
			this.Init();
			return this.Hash.SyncRoot;
		}
	}

	#endregion ICollection

	/// <summary>
	/// Routes through the IDictionary enumerator, so a plain foreach also triggers Init.
	/// </summary>
	System.Collections.IEnumerator IEnumerable.GetEnumerator()
	{
		return ((IDictionary)this).GetEnumerator();
	}
}
