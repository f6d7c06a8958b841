/*
 * Supplies translated text for designer attributes, string lookups and Windows Forms control
 * trees, and writes or reads that text as an XML document. It works with two layers of tables. The
 * per-culture tables (descriptionsHT and its siblings) are filled lazily from LocalizationTables
 * for the current UI culture. An optional override dictionary, tranTopHashtable, is replaced by
 * the load methods with sections deserialized from a DorviRoLocalization document. GetDescription,
 * GetCategory and GetString read the culture table first and then pass the result to
 * LookupTranslation, whose override wins when present. ApplyLocalization and
 * ApplyToControlHierarchy walk a control and its children, translating texts, menus, tooltips,
 * tool strips and grid headers through TranslateText.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Reflection;

namespace C1.Util.Localization
{
	/// <summary>
	/// Internal, do not use.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	internal class LocalizedDescriptionAttribute : System.ComponentModel.DescriptionAttribute
	{
		/// <summary>
		/// Lookup key for the localized description. It is set to null after the first Description
		/// read, so the manager is queried once and the result is kept in DescriptionValue.
		/// </summary>
		private string key;

		/// <summary>
		/// Internal, do not use.
		/// </summary>
		public LocalizedDescriptionAttribute(string description)
		{
			key = description;
			// With one argument, the description text is both its own lookup key and the fallback
			// shown when no translation exists.
			DescriptionValue = description;
		}

		/// <summary>
		/// Internal, do not use.
		/// </summary>
		public LocalizedDescriptionAttribute(string key, string description)
		{
			this.key = key;
			DescriptionValue = description;
		}

		/// <summary>
		/// Internal, do not use.
		/// </summary>
		public override string Description
		{
			get
			{
				// Resolved lazily, once. A translation that is found replaces DescriptionValue;
				// otherwise the constructor text stays. Either way key becomes null, so later
				// reads skip the lookup even if the tables change afterwards.
				if(key != null)
				{
					string description = LocalizationManager.GetDescription(key);
					if(description != null)
						DescriptionValue = description;
					key = null;
				}
				return base.Description;
			}
		}
		
	}

	/// <summary>
	/// Internal, do not use.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	internal class LocalizedCategoryAttribute : System.ComponentModel.CategoryAttribute
	{
		/// <summary>
		/// Internal, do not use.
		/// </summary>
		public LocalizedCategoryAttribute(string name) : base(name)
		{
		}

		/// <summary>
		/// Internal, do not use.
		/// </summary>
		protected override string GetLocalizedString(string value)
		{
			// CategoryAttribute calls this to turn the category name into display text. A null
			// from the manager means there is no translation, so the name itself is shown.
			string transLoc = LocalizationManager.GetCategory(value);
			if(transLoc == null)
				return value;
			else 
				return transLoc;
		}
	}

	/// <summary>
	/// Internal, do not use.
	/// </summary>
	internal class LocalizationManager
	{
		//translation top hashtable members
		static Dictionary<string, Hashtable> tranTopHashtable = null;
		/// <summary>
		/// Section names used as the keys of tranTopHashtable; SaveLocalizations maps them onto the
		/// matching DorviRoLocalization arrays.
		/// </summary>
		private const string HT_KEY_DESCRIPTIONS = "Descriptions";
		private const string HT_KEY_STRINGS = "Strings";
		private const string HT_KEY_CATEGORIES = "Categories";
		private const string HT_KEY_FORMS = "Forms";
		
		//form translation hashtable members
		private const string HT_KEY_FORMNAME = "thisFormName";
		
		private static void ErrorMsg(Exception ex, string msg)
		{
			_ = ex.InnerException != null ? ex.InnerException.Message : ex.Message;
		}

		//save methods on init:
		internal static void ResetCache()
		{
			// Drops only the override tables. The per-culture tables stay, so lookups fall back to
			// culture text alone.
			tranTopHashtable = null;
		}

		/// <summary>
		/// Creates or truncates the file and writes the XML through SaveToStream. An exception
		/// while opening yields false, and the stream is closed in every case.
		/// </summary>
		internal static bool SaveToFile(string outputFile)
		{
			bool rval = false;
			Stream st = null;
			try
			{
				st = new FileStream(outputFile, FileMode.Create, FileAccess.Write);
				rval = SaveToStream(st);
			}
			catch(Exception ex)
			{
				ErrorMsg(ex, "Failed SaveLocalizations creating FileStream");
				rval = false;
			}
			if(st != null)
				st.Close();
			return rval;
		}

		/// <summary>
		/// Serializes into a MemoryStream and copies its whole contents into a new array.
		/// </summary>
		internal static bool SaveToBytes(out byte[] writtenStream)
		{
			bool rval = false;
			writtenStream = null;

			Stream st = null;
			try
			{
				MemoryStream ms = new MemoryStream();
				st = ms;
				SaveToStream(st);
				byte[] outStream = new byte[ms.Length];
				// Writing leaves the position at the end, so without this rewind Read would copy
				// nothing.
				ms.Seek(0L, SeekOrigin.Begin);
				ms.Read(outStream, 0, outStream.Length);
				writtenStream = outStream;
				rval = true;
			}
			catch(Exception ex)
			{
				ErrorMsg(ex, "Failed SaveLocalizations to byte array");
			}

			if(st != null)
				st.Close();

			return rval;
		}

		/// <summary>
		/// Wraps the caller's stream in a UTF-8 writer and flushes it without disposing it, so the
		/// underlying stream stays open for the caller to close. Any exception gives false.
		/// </summary>
		internal static bool SaveToStream(Stream st)
		{
			bool rval = false;
			
			StreamWriter sw = null;
			try
			{
				sw = new StreamWriter(st, System.Text.Encoding.UTF8);
				rval = SaveLocalizations(sw);
			}
			catch
			{
			}
			if(sw != null)
			{
				sw.Flush();
				sw = null;
			}

			return rval;
		}

		/// <summary>
		/// Builds a DorviRoLocalization from the top table and serializes it. Each non-Forms
		/// section becomes a translation array sorted by key, and Forms becomes one entry per form
		/// name. Sections with null tables are left null on the output object.
		/// </summary>
		private static bool SaveLocalizations(System.IO.StreamWriter sw)
		{
			DorviRoLocalization outLoc = new DorviRoLocalization();
			// When nothing has been loaded, this is a dictionary over the culture tables, or a
			// template of all keys with empty values, rather than the override dictionary.
			Dictionary<string, Hashtable> topht = GetTranslationTopHashtable();
			foreach(string topHtKeyStr in topht.Keys)
			{
				Hashtable ht = topht[topHtKeyStr];
				// a loaded file's empty section has a null table
				if(ht == null)
					continue;

				if(topHtKeyStr == HT_KEY_FORMS)
				{
					outLoc.Forms = DorviRoFormLocalization.LoadFormLocArrayFromHashtable(ht);
					continue;
				}

				DorviRoTranslation[] transArray = 
					DorviRoTranslation.LoadTransArrayFromHashtable(ht);

				// Any other section key produces an array that is simply dropped.
				switch(topHtKeyStr)
				{
					case HT_KEY_DESCRIPTIONS:
						outLoc.Descriptions = transArray;
						break;
					case HT_KEY_CATEGORIES:
						outLoc.Categories = transArray;
						break;
					case HT_KEY_STRINGS:
						outLoc.Strings = transArray;
						break;
					default:
						break;
				}
			}
			XmlSerializer serializer = new XmlSerializer(typeof(DorviRoLocalization));
			serializer.Serialize(sw, outLoc);
			sw.Flush();
			return true;
		}

		//load methods on init:
		internal static bool LoadFromFile(string inputFile)
		{
			// A null path clears the overrides and counts as success, which returns lookups to
			// culture-only text.
			if (inputFile == null) 
			{
				ResetCache();
				return true;
			}

			bool rval = false;
			try
			{
				// If the file fails to open or parse, the method returns false and the previous
				// overrides stay, because tranTopHashtable is only replaced after the whole new
				// dictionary has been built.
				using (Stream st = new FileStream(inputFile, FileMode.Open, FileAccess.Read))
				{
					if(st != null)
						return LoadFromStream(st);
				}
			}
			catch
			{
			}
			return rval;

		}
		/// <summary>
		/// Same contract as LoadFromFile for an in-memory document: null resets the overrides and
		/// succeeds.
		/// </summary>
		internal static bool LoadFromBytes(byte[] locArray)
		{
			if (locArray == null) 
			{
				ResetCache();
				return true;
			}

			bool rval = false;
			Stream st = null;
			try
			{
				MemoryStream ms = new MemoryStream(locArray);
				st = ms;
				ms.Seek(0L, SeekOrigin.Begin);
				rval = LoadFromStream(ms);
			}
			catch(Exception ex)
			{
				ErrorMsg(ex, "Failed LoadLocalizations from byte array");
				rval = false;
			}
			if(st != null)
				st.Close();

			return rval;

		}

		internal static bool LoadFromStream(Stream st)
		{
			if (st == null) 
			{
				ResetCache();
				return true;
			}

			bool rval = false;
			try
			{
				// The reader detects the encoding from a byte order mark and otherwise reads
				// UTF-8.
				rval = LoadLocalizations(new StreamReader(st, true));
			}
			catch
			{
			}
			return rval;
		}

		/// <summary>
		/// Deserializes a DorviRoLocalization and replaces tranTopHashtable with its four sections
		/// as hashtables. A description, string or category section that is absent or empty yields
		/// a null table, which SaveLocalizations and LookupTranslation both skip.
		/// </summary>
		private static bool LoadLocalizations(StreamReader sr)
		{
			bool rval = false;

			DorviRoLocalization loc = null;
			try
			{
				XmlSerializer serializer = 
					new XmlSerializer(typeof(DorviRoLocalization));
				XmlReaderSettings settings = new XmlReaderSettings();
				// DTD processing is refused and no resolver is set, so the document cannot pull in
				// external entities or DTDs.
				settings.DtdProcessing = DtdProcessing.Prohibit;
				settings.XmlResolver = null;
				loc = serializer.Deserialize(XmlReader.Create(sr, settings)) as DorviRoLocalization;

				if(loc != null)
				{
					tranTopHashtable = new Dictionary<string, Hashtable>(4)
						{ 
						{ HT_KEY_DESCRIPTIONS, DorviRoTranslation.LoadHashtableFromTransArray(loc.Descriptions) },
						{ HT_KEY_STRINGS, DorviRoTranslation.LoadHashtableFromTransArray(loc.Strings) },
						{ HT_KEY_CATEGORIES, DorviRoTranslation.LoadHashtableFromTransArray(loc.Categories) },
						{ HT_KEY_FORMS, DorviRoFormLocalization.LoadHashtableFromFormLocArray(loc.Forms) },
						};
					rval = true;
				}
			}
			catch
			{
			}

			return rval;
		}

		//helping methods when writing locallization XML file.
		private static void ClearXMLFile(Hashtable outHt)
		{
			// Blanks every value while keeping the keys, so a saved template lists each key with
			// an empty translation. In the Forms table each value is a per-form hashtable, whose
			// own values are blanked in place.
			if((outHt != null) && (outHt.Count != 0))
			{
				string[] strs = new string[outHt.Count];
				// Keys are copied to an array first, because setting a value through the indexer
				// while enumerating Keys would make the Hashtable enumerator throw.
				outHt.Keys.CopyTo(strs, 0);
				foreach(string s in strs)
				{
					object o = outHt[s];
					if(o is string)
					{
						outHt[s] = null;
					}
					else if(o is Hashtable)
					{
						Hashtable fmHt = o as Hashtable;
						string[] strForHt = new string[fmHt.Count];
						fmHt.Keys.CopyTo(strForHt, 0);
						foreach(string sFHt in strForHt)
						{
							fmHt[sFHt] = null;
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the loaded overrides if there are any. Otherwise it assembles a new dictionary
		/// holding references to the current culture tables, not copies of them.
		/// </summary>
		private static Dictionary<string, Hashtable> GetTranslationTopHashtable()
		{
			Dictionary<string, Hashtable> rtHt = null;
			if(tranTopHashtable == null)
			{
				rtHt = new Dictionary<string, Hashtable>();

				Hashtable descriptions; //own a reference on hashtable, no copy
				Hashtable categories;
				Hashtable strings;
				Hashtable forms;
				if(descriptionsHT == null)
					GetCurrentCultureHashtables();

				descriptions = descriptionsHT;
				strings = stringsHT;
				categories = categoriesHT;
				forms = formsHT;

				// Only the description count is checked. When it is empty, all four sections are
				// replaced by a blank template built through FillTranslationTables and
				// ClearXMLFile, which is what a save then writes out.
				if(descriptions.Count <= 0)
				{
					descriptions = new Hashtable();
					strings= new Hashtable();
					categories= new Hashtable();
					forms = new Hashtable();
					LocalizationTables.FillTranslationTables(descriptions, categories, strings, forms, "saveLocalizations");
					ClearXMLFile(descriptions);
					ClearXMLFile(strings);
					ClearXMLFile(categories);
					ClearXMLFile(forms);
				}

				rtHt.Add(HT_KEY_DESCRIPTIONS, descriptions);
				rtHt.Add(HT_KEY_CATEGORIES, categories);
				rtHt.Add(HT_KEY_STRINGS, strings);
				rtHt.Add(HT_KEY_FORMS, forms);
				
			}
			else
			{
				rtHt = tranTopHashtable;
			}

			return rtHt;
		}

		//hashtables for current culture localization on init.
		static Hashtable descriptionsHT; 
		/// <summary>
		/// The four culture tables are created together by GetCurrentCultureHashtables, so they are
		/// null or non-null as a group; each getter checks only its own table.
		/// </summary>
		static Hashtable categoriesHT;
		static Hashtable stringsHT;
		static Hashtable formsHT;

		/// <summary>
		/// Takes the culture text, then lets an override replace it. The override is keyed by the
		/// culture text when there is one, else by the ID. For example, with culture text "Width"
		/// for ID "X.Width", an override entry under "Width" wins. Returns null when neither layer
		/// has the ID.
		/// </summary>
		internal static string GetDescription(string descriptionID)
		{
			if(descriptionsHT == null)
				GetCurrentCultureHashtables();
			string rtString = (string)descriptionsHT[descriptionID];

			string str = LookupTranslation(HT_KEY_DESCRIPTIONS, rtString, descriptionID);
			if(str != null)
				rtString = str;

			return rtString;
		}
		internal static string GetCategory(string categoryID)
		{
			if(categoriesHT == null)
				GetCurrentCultureHashtables();
			string rtString = (string)categoriesHT[categoryID];

			string str = LookupTranslation(HT_KEY_CATEGORIES, rtString, categoryID);
			if(str != null)
				rtString = str;

			return rtString;
		}

		/// <summary>
		/// Unlike descriptions and categories, a missing string falls back to the ID itself, so for
		/// a non-null ID the result is never null.
		/// </summary>
		internal static string GetString(string stringID)
		{
			if(stringsHT == null)
				GetCurrentCultureHashtables();

			string rtString = (string)stringsHT[stringID];

			if(rtString == null)
				rtString = stringID;

			string str = LookupTranslation(HT_KEY_STRINGS, rtString, stringID);
			if(str != null)
				rtString = str;

			return rtString;
		}

		/// <summary>
		/// Translates one form tree using the culture form table found under the control's Name. If
		/// the override file has an entry for that name, the entry is attached under the
		/// thisFormName key, creating a table when the culture had none, so TranslateText applies
		/// it as a second stage. The key is then removed so the shared culture table does not keep
		/// it.
		/// </summary>
		internal static void ApplyLocalization(Control c, System.ComponentModel.IContainer components)
		{
			if(formsHT == null)
				GetCurrentCultureHashtables();

			Hashtable formHashtable = null;
			if(formsHT != null)
			{
				if(formsHT.Contains(c.Name))
					formHashtable = formsHT[c.Name] as Hashtable;
			}
			
			// add form name to culture hashtable
			bool addedFormKey = AddFormNameToCultureDict(c.Name, ref formHashtable);

			if (formHashtable != null)
			{
				ApplyTranslations(c, components, formHashtable);

				// remove form name from culture hashtable
				if (addedFormKey)
					RemoveFormNameKeyFromHashtable(formHashtable);
			}
		}

		/// <summary>
		/// Checks the control's Name first and then the namespace-free name of each base type that
		/// is still a Control, applying every matching culture table. For a control "form1" of a
		/// Form subclass, it checks "form1", "Form", "ContainerControl", "ScrollableControl" and
		/// "Control". Each later match sees the text left by earlier ones. No override table is
		/// attached here, so only culture tables are used.
		/// </summary>
		internal static void ApplyToControlHierarchy(Control c, System.ComponentModel.IContainer components, object[] formObjects)
		{
			if(formsHT == null)
				GetCurrentCultureHashtables();

			if(formsHT != null)
			{
				// search for localization using default
				Type type = c.GetType();
				string name = c.Name;
				while(true)
				{
					if (formsHT.Contains(name))
					{
						Hashtable formHashtable = (Hashtable)formsHT[name];
						ApplyTranslations(c, components, formHashtable);
						if (formObjects != null)
						{
							foreach (object formObject in formObjects)
								LocalizeFormObject(formObject, formHashtable);
						}
					}
					type = type.BaseType;
					if (!typeof(Control).IsAssignableFrom(type))
						break;
					// skip the namespace: everything after the dot
					name = type.FullName.Replace(type.Namespace + ".", String.Empty);
				}

			}

		}

		internal static void ApplyToControl(Control c, System.ComponentModel.IContainer components)
		{
			ApplyToControlHierarchy(c, components, null);
		}

		/// <summary>
		/// Returns the override text for a section, keyed by the culture text when present and
		/// otherwise by the ID. It returns null when nothing is loaded, the section table is null,
		/// or no entry exists. A blank template entry returns an empty string, which callers treat
		/// as a translation.
		/// </summary>
		internal static string LookupTranslation(string namekey, string defaultStr, string idStr)
		{
			if(defaultStr == null && idStr == null)
				return null;
			
			if(tranTopHashtable != null)
			{
				Hashtable ht = tranTopHashtable[namekey];
				if(ht != null)
				{
					string key = defaultStr != null ? defaultStr : idStr;
					return ht[key] as string;
				}
			}
			return null;
		}

		/// <summary>
		/// Adds the form name to the culture dictionary
		/// </summary>
		/// <param name="formName">form name, as found in the file and hashtable</param>
		/// <param name="formHashtable">the form's corresponding hashtable</param>
		/// <returns>true if we added the form name key to this hashtable</returns>
		private static bool AddFormNameToCultureDict(string formName, ref Hashtable formHashtable)
		{
			bool rval = false;
			Hashtable formsHashtable = null;

			// The override entry is found by the same form name. The whole per-form override table
			// is stored as a single value, and Hashtable.Add throws if the key is already present.
			if(tranTopHashtable != null)
				formsHashtable = tranTopHashtable[HT_KEY_FORMS][formName] as Hashtable;

			if (formsHashtable != null)
			{
				if (formHashtable == null)
					formHashtable = new Hashtable();

				formHashtable.Add(HT_KEY_FORMNAME, formsHashtable);
				rval = true;
			}
			return rval;
		}

		/// <summary>
		/// Remove form name key from hashtable.
		/// </summary>
		/// <param name="formHashtable">form hashtable</param>
		private static void RemoveFormNameKeyFromHashtable(Hashtable formHashtable)
		{
			if (formHashtable != null && formHashtable.ContainsKey(HT_KEY_FORMNAME))
				formHashtable.Remove(HT_KEY_FORMNAME);
		}

		/// <summary>
		/// Localize a string with the dictionary - takes into account first the 
		/// generic strings, and then the form span strings / form-specific strings
		/// </summary>
		/// <param name="str">string to translate</param>
		/// <param name="formHashtable">encapsulating form's dictionary containing generic, 
		/// spanning or form-specific strings</param>
		/// <returns>translated string</returns>
		internal static string TranslateText(string str, Hashtable formHashtable)
		{
			// Works in two stages. First the culture form table maps the text. Then, if an
			// override table is attached under thisFormName, it is consulted with the stage-one
			// result, or with the original text when stage one found nothing. For example, "Open"
			// to "Ouvrir" in the culture table, then "Ouvrir" to "Ouvrir le fichier" in the
			// override, gives "Ouvrir le fichier". Null means leave the text unchanged, which also
			// covers null or empty input.
			string rval = null;
			if (!String.IsNullOrEmpty(str))
			{
				// first set the string to our string found in hashtable
				rval = formHashtable[str] as string;

				// trickiness here - if the hashtable has our thisFormName key, it will always
				// be a Hashtable instead of a string. Otherwise, we know it is a string.
				Hashtable formNameHashtable = formHashtable[HT_KEY_FORMNAME] as Hashtable;
				if (formNameHashtable != null)
				{
					// we replace output if we already have a translation in our 
					// form-specific dictionary
					string formSpecificTranslation = rval == null ? str : rval;
					formSpecificTranslation = formNameHashtable[formSpecificTranslation] as string;
					if (formSpecificTranslation != null)
						rval = formSpecificTranslation;
				}

			}
			return rval;
		}

		/// <summary>
		/// Fills all four culture tables for the CurrentUICulture name, such as "fr-FR". The tables
		/// are built only while null, so a later culture change is not picked up here.
		/// </summary>
		private static void GetCurrentCultureHashtables()
		{
			CultureInfo ci = CultureInfo.CurrentUICulture;

			descriptionsHT = new Hashtable();
			categoriesHT = new Hashtable();
			stringsHT = new Hashtable();
			formsHT = new Hashtable();

			LocalizationTables.LoadTranslations(descriptionsHT, categoriesHT, stringsHT, formsHT, ci.Name);
		}


		/// <summary>
		/// Translates the control's text, context menu, tooltips and type-specific parts, then
		/// recurses depth-first into each child with the same table and container.
		/// </summary>
		internal static void ApplyTranslations(Control c, System.ComponentModel.IContainer components, Hashtable formHashtable)
		{
			// set the string to our string found in hashtable
			string str = TranslateText(c.Text, formHashtable);
			if (str != null)
				c.Text = str;
			if (c.ContextMenu != null)
				TranslateMenuItems(c.ContextMenu.MenuItems, formHashtable);

			// if user control and components is null, check to see if any tooltips should be added
			if(c is UserControl && components == null)
			{
				// A UserControl passed no container has its private ToolTip fields gathered into a
				// new one. The loop below can then translate the tooltips for this control, and
				// the children receive the same container through the recursion.
				foreach (System.Reflection.FieldInfo fi in c.GetType().GetFields(BindingFlags.NonPublic|BindingFlags.Instance))
				{
					if (fi.FieldType == typeof(System.Windows.Forms.ToolTip))
					{
						ToolTip tt = fi.GetValue(c) as ToolTip;
						if (components == null)
							components = new System.ComponentModel.Container();
						components.Add(tt);
					}
				}
			}

			// do tooltip localization using the components container
			if (components != null)
			{
				foreach (Object o in components.Components)
				{
					ToolTip tt = o as ToolTip;
					if (tt != null)
					{
						string value = tt.GetToolTip(c);
						value = TranslateText(value, formHashtable);
						if (value != null)
							tt.SetToolTip(c, value);
					}
				}
			}

			// Angle brackets in the already translated text mark the link. For example, "Visit
			// <site> now" becomes "Visit site now" with a link at index 6 of length 11-6-1 = 4.
			// Without an ordered bracket pair, the whole text becomes the link.
			if(c is LinkLabel)
			{
				string transText = c.Text;
				LinkLabel llbl = null;
				if(c is LinkLabel)
				{
					llbl = (LinkLabel)c;
				}

				int lported_index = transText.IndexOf('<');
				int rported_index = transText.IndexOf('>');
				if(lported_index > -1 && rported_index > -1 && rported_index > lported_index)
				{
					transText = transText.Replace("<", "");
					transText = transText.Replace(">", "");
					llbl.Text = transText;
					llbl.LinkArea = new LinkArea(lported_index, rported_index - lported_index - 1);
				}
				else
				{
					llbl.LinkArea = new LinkArea(0, transText.Length);
				}
			}

			if(c is ToolBar)
			{
				foreach (ToolBarButton tbb in ((ToolBar) c).Buttons)
				{
					str = TranslateText(tbb.Text, formHashtable);
					if (str != null)
						tbb.Text = str;
					
					str = TranslateText(tbb.ToolTipText, formHashtable);
					if (str != null)
						tbb.ToolTipText = str;

					if (tbb.DropDownMenu != null && tbb.DropDownMenu.MenuItems != null)
						TranslateMenuItems(tbb.DropDownMenu.MenuItems, formHashtable);
				}
			}

			if(c is ToolStrip)
			{
				LocalizeRecurseToolStripItems(((ToolStrip)c).Items, formHashtable);
			}

			if(c is StatusStrip)
			{
				LocalizeRecurseToolStripItems(((StatusStrip)c).Items, formHashtable);
			}
			
			if(c is TabPage)
			{
				TabPage tpg = (TabPage)c;
				str = TranslateText(tpg.ToolTipText, formHashtable);
				if (str != null)
					tpg.ToolTipText = str;
			}

			Form frm = c as Form;
			if(frm != null && frm.Menu != null)	// Convert the menu if a Form
				TranslateMenuItems( ((Form)frm).Menu.MenuItems, formHashtable );

			// convert all children
			DataGrid dg = c as DataGrid;
			if (dg != null)
				LocalizeGridTableStyles(dg.TableStyles, formHashtable);

			foreach (Control child in c.Controls)
				ApplyTranslations(child, components, formHashtable);
		}

		/// <summary>
		/// Recurses into each item's submenu, so nested menus of any depth are translated.
		/// </summary>
		internal static void TranslateMenuItems(Menu.MenuItemCollection mic, Hashtable formHashtable)
		{
			foreach (MenuItem mi in mic)
			{
				string str = TranslateText(mi.Text, formHashtable);
				if (str != null)
					mi.Text = str;

				if (mi.MenuItems != null)
					TranslateMenuItems(mi.MenuItems, formHashtable);
			}
		}


		/// <summary>
		/// Handles extra objects that are not part of the control tree, tested in order: context
		/// menu, list view columns, file dialog, then any IList. Objects of other types are
		/// ignored.
		/// </summary>
		private static void LocalizeFormObject(object formObject, Hashtable formHashtable)
		{
			// if it is a context menu, send it to menu localizing
			if (formObject is ContextMenu)
				TranslateMenuItems(((ContextMenu)formObject).MenuItems, formHashtable);
			else
			{
				if (formObject is ListView.ColumnHeaderCollection)
					LocalizeListView((ListView.ColumnHeaderCollection)formObject, formHashtable);
				else
				{
					if (formObject is FileDialog)
						LocalizeFileDialog((FileDialog)formObject, formHashtable);
					else
					{
						// if we reached this point, it is hopefully the end of our localization tree
						if (formObject is System.Collections.IList)
							LocalizeList(formObject as System.Collections.IList, formHashtable);
					}
				}
			}
		}

		private static void LocalizeListView(ListView.ColumnHeaderCollection columns, Hashtable formHashtable)
		{
			if (columns != null)
			{
				foreach (ColumnHeader ch in columns)
				{
					string str = TranslateText(ch.Text, formHashtable);
					if (str != null)
						ch.Text = str;
				}

			}
		}

		private static void LocalizeFileDialog(FileDialog fdiag, Hashtable formHashtable)
		{
			if (fdiag != null)
			{
				string str = TranslateText(fdiag.Title, formHashtable);
				if (str != null)
					fdiag.Title = str;
				// The whole filter string is a single key, so its translation must repeat every
				// description and pattern pair.
				str = TranslateText(fdiag.Filter, formHashtable);
				if (str != null)
					fdiag.Filter = str;
			}
		}

		private static void LocalizeGridTableStyles(GridTableStylesCollection gtsc, Hashtable formHashtable)
		{
			if (gtsc != null)
			{
				foreach (object gtsColl in gtsc)
					LocalizeGridColumnStyles(((DataGridTableStyle)gtsColl).GridColumnStyles, formHashtable);
			}
		}

		private static void LocalizeGridColumnStyles(GridColumnStylesCollection gcsc, Hashtable formHashtable)
		{
			if (gcsc != null)
			{
				foreach (DataGridColumnStyle gcs in gcsc)
				{
					string str = TranslateText(gcs.HeaderText, formHashtable);
					if (str != null)
						gcs.HeaderText = str;
				}
			}
		}

		/// <summary>
		/// Translates each item's text and tooltip separately, recurses into drop-down items, and
		/// translates the string entries of combo boxes.
		/// </summary>
		private static void LocalizeRecurseToolStripItems(ToolStripItemCollection tsic, Hashtable formHashtable)
		{
			if (tsic != null)
			{
				foreach (ToolStripItem tsi in tsic)
				{
					string str = TranslateText(tsi.Text, formHashtable);
					if (str != null)
						tsi.Text = str;
					// another excursion to localize the tooltip
					str = TranslateText(tsi.ToolTipText, formHashtable);
					if (str != null)
						tsi.ToolTipText = str;

					// handle casing
					if (tsi is ToolStripDropDownItem)
					{
						ToolStripDropDownItem tsddi = tsi as ToolStripDropDownItem;
						LocalizeRecurseToolStripItems(tsddi.DropDownItems, formHashtable);
					}
					else if (tsi is ToolStripComboBox)
					{
						ToolStripComboBox tscb = tsi as ToolStripComboBox;
						LocalizeList(tscb.Items, formHashtable);
					}
				}
			}
		}

		/// <summary>
		/// Replaces only string elements, in place by index; read-only lists are left untouched.
		/// </summary>
		private static void LocalizeList(System.Collections.IList cbiCollec, Hashtable formHashtable)
		{
			if (cbiCollec != null && !cbiCollec.IsReadOnly)
			{
				for (int i = 0; i < cbiCollec.Count; i++)
				{
					string str = cbiCollec[i] as string;
					if (str != null)
					{
						str = TranslateText(str, formHashtable);
						if (str != null)
							cbiCollec[i] = str;
					}
				}
			}

		}

	}
}
