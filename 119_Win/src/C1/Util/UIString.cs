using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Globalization;

namespace C1.Util
{
	/// <summary>
	/// Localizable string.
	/// </summary>
	internal class UIString
	{
		public int Ordinal = 0;							// ordering info
		public string Value = string.Empty;				// localized value
		public string DefaultValue = string.Empty;		// default value
		public string Description = string.Empty;		// description

		/// <summary>
		/// Value and DefaultValue start equal, so a new string reports IsDefault until Value is
		/// changed.
		/// </summary>
		public UIString(int ordinal, string value, string description)
		{
			this.Ordinal = ordinal;
			this.Value = this.DefaultValue = value;
			this.Description = description;
		}

		public bool IsDefault
		{
			get{return this.Value == this.DefaultValue;}
		}

		public void Reset()
		{
			this.Value = this.DefaultValue;
		}
	}

	/// <summary>
	/// Helper class used to sort strings by ordinal value.
	/// </summary>
	internal class UisSorter : IComparable
	{
		public object		Key;		// Hashtable key
		public string		StrKey;		// Hashtable key, string representation
		public UIString		Uis;		// corresponding UIString

		public UisSorter(object key, string strKey, UIString uis)
		{
			this.Key = key;
			this.StrKey = strKey;
			this.Uis = uis;
		}

		/// <summary>
		/// Orders by Ordinal first and breaks ties with a case-sensitive invariant compare of
		/// StrKey. Anything that is not a UisSorter sorts after this one.
		/// </summary>
		public int CompareTo(object obj)
		{
			UisSorter other = obj as UisSorter;
			if(other is UisSorter)
			{
				if(this.Uis.Ordinal < other.Uis.Ordinal) return -1;
				if(this.Uis.Ordinal > other.Uis.Ordinal) return 1;
				return string.Compare(this.StrKey, other.StrKey, false, CultureInfo.InvariantCulture);
			}
			return 1;
		}
	}
}
