/*
 * Fills lookup tables with translated UI strings only when the locale name starts with "ja"; any
 * other locale leaves every table unchanged. Plain strings go into htGetStr keyed by their English
 * text, and one form's strings go into a nested table stored in htForms under the form name.
 */
using System;
using System.Collections;

namespace C1.Util.Localization
{
    internal class StringTables
    {
        internal static void InitTables(Hashtable htDesc, Hashtable htCat, Hashtable htGetStr, Hashtable htForms, string locale)
        {
            //Japanese
            if (locale.StartsWith("ja"))
            {
                // Hashtable.Add throws on a duplicate key, so these tables must not already hold
                // these keys, for example from an earlier call with the same tables.
                htGetStr.Add("Open the main menu", "メニューを開く");
                htGetStr.Add("Close the main menu", "メニューを閉じる");

                // ColorPickerOfficeForm
                Hashtable htSub = new Hashtable();
                htSub.Add("Custom", "カスタム");
                htSub.Add("Web", "Web");
                htSub.Add("System", "システム");
                htSub.Add("Selected color:", "選択色:");
                htSub.Add("More colors...", "その他の色");
                htForms.Add("ColorPickerOfficeForm", htSub);
            }
        }
    }
}
