using System;
using System.Xml.Xsl;
using System.Xml.Serialization;
using System.Collections;

namespace C1.Util.Localization
{
	/// <summary>
	/// Root element.
	/// </summary>
	public class DorviRoLocalization
	{
		public DorviRoLocalization()
		{
		}
		
		private DorviRoTranslation[] descriptions;

		/// <summary>
		/// Internal, do not use.
		/// </summary>
		public DorviRoTranslation[] Descriptions 
		{ 
			get { return descriptions; }
			set { descriptions = value; }
		}

		private DorviRoTranslation[] categories;

		/// <summary>
		/// Internal, do not use.
		/// </summary>
		public DorviRoTranslation[] Categories 
		{ 
			get { return categories; }
			set { categories = value; }
		}
		
		private DorviRoTranslation[] strings;

		/// <summary>
		/// Internal, do not use.
		/// </summary>
		public DorviRoTranslation[] Strings 
		{ 
			get { return strings; }
			set { strings = value; }
		}

		private DorviRoFormLocalization[] forms;

		/// <summary>
		/// Internal, do not use.
		/// </summary>
		public DorviRoFormLocalization[] Forms
		{ 
			get { return forms; }
			set { forms = value; }
		}
	}

	/// <summary>
	/// Internal, do not use.
	/// </summary>
	public class DorviRoFormLocalization
	{
		public DorviRoFormLocalization()
		{
		}
		
		/// <summary>
		/// Internal, do not use.
		/// </summary>
		public DorviRoFormLocalization(string formName, DorviRoTranslation[] translations)
		{
			this.FormName = formName;
			this.Translations = translations;
		}

		private string formName;

		/// <summary>
		/// Internal, do not use.
		/// </summary>
		public string FormName 
		{ 
			get { return formName; }
			set { formName = value; }
		}

		private DorviRoTranslation[] translations;

		/// <summary>
		/// Internal, do not use.
		/// </summary>
		public DorviRoTranslation[] Translations 
		{ 
			get { return translations; }
			set { translations = value; }
		}
		
		/// <summary>
		/// Internal, do not use.
		/// </summary>
		public static DorviRoFormLocalization[] LoadFormLocArrayFromHashtable(Hashtable ht)
		{
			DorviRoFormLocalization[] formLocArray = new DorviRoFormLocalization[ht.Count];

			int i = 0;
			foreach(string formName in ht.Keys)
			{
				Hashtable formHt = ht[formName] as Hashtable;
				DorviRoTranslation[] formTrans = formHt == null ?
					new DorviRoTranslation[0] :
					DorviRoTranslation.LoadTransArrayFromHashtable(formHt);
				DorviRoFormLocalization formLoc = 
					new DorviRoFormLocalization(formName, formTrans);
				formLocArray[i++] = formLoc;
			}
			return formLocArray;
		}
			
		/// <summary>
		/// Internal, do not use.
		/// </summary>
		public static Hashtable LoadHashtableFromFormLocArray(DorviRoFormLocalization[] formLocArray)
		{
			Hashtable ht = new Hashtable();
			// Throws on a null array.
			foreach(DorviRoFormLocalization formLoc in formLocArray)
			{
				ht.Add(formLoc.FormName, 
					DorviRoTranslation.LoadHashtableFromTransArray(formLoc.Translations));
			}
			return ht;
		}
	}

	/// <summary>
	/// Internal, do not use.
	/// </summary>
	public class DorviRoTranslation : System.IComparable
	{
		public DorviRoTranslation()
		{
		}
		
		/// <summary>
		/// Internal, do not use.
		/// </summary>
		public DorviRoTranslation(string keystr, string trans)
		{
			this.KeyStr = keystr;
			this.Trans = trans;
		}

		private string keyStr;

		/// <summary>
		/// Internal, do not use.
		/// </summary>
		public string KeyStr 
		{ 
			get { return keyStr; }
			set { keyStr = value; }
		}

		private string trans;

		/// <summary>
		/// Internal, do not use.
		/// </summary>
		public string Trans 
		{ 
			get { return trans; }
			set { trans = value; }
		}
		
		/// <summary>
		/// Internal, do not use.
		/// </summary>
		public static DorviRoTranslation[] LoadTransArrayFromHashtable(Hashtable ht)
		{
			DorviRoTranslation[] transArray = new DorviRoTranslation[ht.Count];
			
			int i = 0;
			foreach(string keyStr in ht.Keys)
			{
				object o = ht[keyStr];
				string transStr = o as string;
				if(transStr == null)
					transStr = "";
				DorviRoTranslation tran = new DorviRoTranslation(keyStr, transStr);
				transArray[i++] = tran;
			}
			Array.Sort(transArray);
			return transArray;
		}
		
		/// <summary>
		/// Internal, do not use.
		/// </summary>
		public static Hashtable LoadHashtableFromTransArray(DorviRoTranslation[] trans)
		{
			Hashtable ht = null;
			if(trans != null && trans.Length != 0)
			{
				ht = new Hashtable();
				foreach(DorviRoTranslation tran in trans)
				{
					if(!ht.ContainsKey(tran.KeyStr))
						ht.Add(tran.KeyStr, tran.Trans);
				}
			}
			return ht;
		}

		/// <summary>
		/// Internal, do not use.
		/// </summary>
		public int CompareTo(object obj)
		{
			// Throws if obj is not a DorviRoTranslation.
			return String.Compare(
				this.KeyStr, 
				((DorviRoTranslation)obj).KeyStr);
		}
	}
}
