using System;

namespace Win.LandeRo
{
    /// <summary>
    /// An item in custom dictionaries
    /// </summary>
    public class DictionaryItem
    {
        private string item = string.Empty;
        private bool   bChecked = true;

        /// <summary>
        /// Item path
        /// </summary>
        public string Item
        {
            get
            {
                return item;
            }
            set
            {
                item = value;
            }
        }
        /// <summary>
        /// Whether items are checked
        /// </summary>
        public bool Checked    
        {
           get
           {
              return bChecked;
           }
           set
           {
                bChecked = value;
           }
        }

        /// <summary>
        /// Constructs instance
        /// </summary>
        public DictionaryItem()
        {
        }        
    }

    /// <summary>
    /// A collection of dictionary items
    /// </summary>
    public class CustomDictionaryCollection : System.Collections.CollectionBase
    {
        /// <summary>
        /// add a dictionary item
        /// </summary>
        /// <param name="item"> <see cref="DictionaryItem"/> object </param>
        public void Add(DictionaryItem item)
        {
            // Goes straight to InnerList, so CollectionBase's OnValidate and OnInsert hooks are
            // not run; null and duplicate items are accepted.
            InnerList.Add(item);
        }
        /// <summary>
        /// indexer
        /// </summary>
        public DictionaryItem this[int index]
        {
            get
            {
                return (DictionaryItem)InnerList[index];
            }
            set
            {
                InnerList[index] = value;
            }
        }
        /// <summary>
        /// insert a dictionary item
        /// </summary>
        /// <param name="index"> zero based index </param>
        /// <param name="item"> a <see cref="DictionaryItem"/> object </param>
        public void InsertAt(int index, DictionaryItem item)
        {
            // An index equal to Count appends; a negative index or one above Count throws
            // ArgumentOutOfRangeException.
            InnerList.Insert(index, item);
        }
        /// <summary>
        /// remove an item
        /// </summary>
        /// <param name="index"> zero based index </param>
        public void Remove(int index)
        {
            // Removes by position, not by item; an index outside 0..Count-1 throws
            // ArgumentOutOfRangeException.
            InnerList.RemoveAt(index);
        }
        /// <summary>
        /// removes all elements in collection
        /// </summary>
        public void Clear()
        {
            // Clears InnerList directly, so CollectionBase's OnClear and OnClearComplete hooks are
            // not run.
            this.InnerList.Clear();
        }

    }

    /// <summary>
    /// An internal dialog setting class.
    /// used to temporary save and retrive LandeRo settings
    /// Custom dictionary list is implemented as a collection of <see cref="DictionaryItem"/> objects,
    /// which contains full paths for all custom dictionaries.
    /// </summary>
    public class DlgSetting
    {
        private bool hasSuggest;
        private bool ignoreUpper;
        private bool ignoreNumber;
        private bool ignoreMixed;
        private CustomDictionaryCollection customDictionaries;

        /// <summary>
        /// Instance constructor: create an DlgSetting instance with default settings
        /// </summary>
        public DlgSetting()
        {
            // Defaults: suggestions on, all ignore options off, no custom dictionaries.
            customDictionaries = new CustomDictionaryCollection();

            hasSuggest = true;
            ignoreUpper = false;
            ignoreNumber = false;
            ignoreMixed = false;
        }
        /// <summary>
        /// instance constructor: clone settings from a LandeRo instance
        /// </summary>
        public DlgSetting(LandeRo spell)
        {
            // Assign creates the collection, so no field stays null; spell must not be null.
            Assign(spell);
        }
        ///<summary>
        /// Retrieves all LandeRo settings to this object.
        ///</summary>
        public void Assign(LandeRo spell)
        {
            hasSuggest = spell.HasSuggestions;
            ignoreUpper = spell.IgnoreInUpperCase;
            ignoreNumber = spell.IgnoreWithNumbers;
            ignoreMixed = spell.IgnoreInMixedCase;

            // A new collection replaces the old one, so a list obtained earlier from
            // CustomDictionaries keeps the previous items.
            customDictionaries = new CustomDictionaryCollection();
            // A null file list yields an empty collection.
            if (spell.CustomDictFiles != null)
            {
                for (int i = 0; i < spell.CustomDictFiles.GetLength(0); i++)
                {
                    DictionaryItem item = new DictionaryItem();
                    // Every loaded dictionary is marked checked; no Checked state is read from the
                    // component.
                    item.Checked = true;
                    item.Item = spell.CustomDictFiles[i];
                    customDictionaries.Add(item);
                }
            }

        }
        /// <summary>
        /// save current settings to a LandeRo instance
        /// </summary>
        public void AssignTo(LandeRo spell)
        {
            spell.HasSuggestions = hasSuggest;
            spell.IgnoreInUpperCase = ignoreUpper;
            spell.IgnoreWithNumbers = ignoreNumber;
            spell.IgnoreInMixedCase = ignoreMixed;

            // An empty list is written as null with a count of 0, not as an empty array.
            if (customDictionaries.Count == 0)
            {
                spell.CustomDictFiles = null;
                spell.CustomDictFilesCount = 0;
            }
            else
            {
                spell.CustomDictFilesCount = customDictionaries.Count;
                spell.CustomDictFiles = new string[customDictionaries.Count];
                // Every item is written whether Checked or not, in collection order.
                for (int i = 0; i < customDictionaries.Count; i++)
                    spell.CustomDictFiles[i] = customDictionaries[i].Item;
            }
        }

        /// <summary>
        ///  overrides 'Object.GetHashCode'
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode ();
        }

        /// <summary>
        ///  overrides 'Object.Equals'
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Only a LandeRo is compared by value; any other object, including another DlgSetting,
            // falls back to reference equality.
            if (obj is LandeRo)
            {
                LandeRo spell = (LandeRo)obj;
                // Checked flags are not compared; only the paths and the four options count.
                bool bRes = (spell.HasSuggestions == hasSuggest) &&
                            (spell.IgnoreInUpperCase == ignoreUpper) &&
                            (spell.IgnoreInMixedCase == ignoreMixed) &&
                            (spell.IgnoreWithNumbers == ignoreNumber);
                if (bRes)
                {
                    // A null file list counts as 0, so it equals an empty collection.
                    int count = spell.CustomDictFiles == null ? 0 : 
                                 spell.CustomDictFiles.GetLength(0);
                    if (count == customDictionaries.Count)
                    {
                        for (int i = 0; i < count && bRes != false; i++)
                        {
                            // The string != operator compares ordinally and case-sensitively, so
                            // paths differing only in case, or in order, are unequal.
                            if (customDictionaries[i].Item != spell.CustomDictFiles[i])
                                bRes = false;
                        }
                    }
                    else
                        bRes = false;

                }
                return bRes;

            }
            return
            base.Equals(obj);
        }

        /// <summary>
        /// clones this object
        /// </summary>
        /// <returns></returns>
        public DlgSetting Clone()
        {
            DlgSetting dlg = new DlgSetting();
            dlg.HasSuggest = hasSuggest;
            dlg.IgnoreMixed = ignoreMixed;
            dlg.IgnoreNumber = ignoreNumber;
            dlg.IgnoreUpper = ignoreUpper;
            // Shallow copy: the list is new but the DictionaryItem objects are shared, so editing
            // an item in the clone changes the original too.
            foreach (DictionaryItem item in customDictionaries)
                dlg.CustomDictionaries.Add(item);
            return dlg;
        }

        /// <summary>
        /// Interface to retrieve custom dictionary items
        /// </summary>
        public CustomDictionaryCollection CustomDictionaries
        {
            get
            {
                return customDictionaries;
            }
            set
            {
                // The collection is held by reference, not copied; later changes through either
                // reference show in both.
                customDictionaries = value;
            }
        }
        /// <summary>
        /// Indicates whether suggestions are available.
        /// </summary>
        public bool HasSuggest
        {
            get
            {
                return hasSuggest;
            }
            set
            {
                hasSuggest = value;
            }
        }
        /// <summary>
        /// <para>Indicates whether to ignore misspellings with mixed case.</para>
        /// <para><h9><b>HelloWORLD - true </b></h9></para>
        /// </summary>
        public bool IgnoreMixed
        {
            get
            {
                return ignoreMixed;
            }
            set
            {
                ignoreMixed = value;
            }
        }
        /// <summary>
        /// Indicates whether to ignore words with numbers in them.
        /// </summary>
        public bool IgnoreNumber
        {
            get
            {
                return ignoreNumber;
            }
            set
            {
                ignoreNumber = value;
            }
        }
        /// <summary>
        /// Indicates whether to ignore misspellings with uppercase
        /// </summary>
        public bool IgnoreUpper
        {
            get
            {
                return ignoreUpper;
            }
            set
            {
                ignoreUpper = value;
            }
        }
    }
}
