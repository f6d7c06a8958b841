/*
 * Supplies localized text for design-time descriptions and categories, and fills lookup tables
 * with Japanese translations keyed by exact English text. The two attributes hold English text and
 * defer to LocalizationHelper the first time their text is read. Whenever the helper answers null,
 * they keep the English text they were built with. LocalizationTables writes into four Hashtables
 * owned by the caller: member descriptions, category names, general captions and messages, and one
 * nested table per dialog form or panel. Only a culture whose name starts with "ja" gets entries;
 * every other culture leaves the tables as they were.
 */
namespace C1.Util.Localization
{
    using System;
    using System.Collections;
    using System.Globalization;
    using System.ComponentModel;


	/// <summary>
	/// Usable on any target, but AttributeUsage's default AllowMultiple is false, so a member
	/// carries at most one of these descriptions.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
    class C1DescriptionAttribute : DescriptionAttribute
    {
        #region Constructors

        // this attribute can be used along with the LocalizationHelper class to
        // provide localized strings for the descriptions of members.
        public C1DescriptionAttribute(string key)
        {
            // The key doubles as the English fallback text. DescriptionValue starts as the key, so
            // when no translation is found, Description returns the key sentence itself.
            _key = key;
            // DescriptionValue is the protected field behind base.Description, so setting it here
            // is what the getter below eventually returns.
            DescriptionValue = key;
        }

        /// <summary>
        /// This overload keeps the lookup key apart from the fallback text. With key "K" and
        /// description "D", Description returns "D" whenever LocalizationHelper.GetString("K")
        /// gives null.
        /// </summary>
        public C1DescriptionAttribute(string key, string description)
        {
            // A null key skips the lookup entirely, so this overload then behaves like a plain
            // DescriptionAttribute returning the given description.
            _key = key;
            DescriptionValue = description;
        }
        #endregion

        #region Overrides

        /// <summary>
        /// _key is the lookup still pending. Null means the lookup has already run, or was never
        /// wanted, and DescriptionValue is final.
        /// </summary>
        private string _key;
        /// <summary>
        /// Translation is lazy: nothing is looked up at construction, only on the first read of
        /// Description.
        /// </summary>
        public override string Description
        {
            get
            {
                // Only the first read after construction takes this branch; every later read goes
                // straight to the base value.
                if (_key != null)
                {
                    // The key is passed as is, so it must match the translation key exactly,
                    // including case, punctuation and any trailing space.
                    string s = LocalizationHelper.GetString(_key);
                    // A null answer means no translation, and DescriptionValue keeps the
                    // constructor's text. Any non-null answer replaces it.
                    if (s != null)
                        DescriptionValue = s;
                    // Clearing the key makes the lookup happen at most once per attribute
                    // instance, whether or not it succeeded. The culture in effect at that first
                    // read therefore fixes the text for the instance's lifetime.
                    _key = null;
                }
                // Returns DescriptionValue: either the translation found above or the text given
                // to the constructor.
                return base.Description;
            }
        }
        #endregion
    }

	/// <summary>
	/// Same targets and single-use rule as the description attribute above.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
    class C1CategoryAttribute : CategoryAttribute
	{
		#region Constructors

        /// <summary>
        /// CategoryAttribute keeps this name and calls GetLocalizedString with it when Category is
        /// first read, caching whatever comes back.
        /// </summary>
        public C1CategoryAttribute(string name) : base(name) { }

		#endregion

		#region Overrides

		/// <summary>
		/// Translation goes through LocalizationHelper.TranslateCategory instead of the framework's
		/// built-in category resources.
		/// </summary>
		protected override string GetLocalizedString(string value)
		{
			// The value is the English category name, such as "Appearance" or "Popup Mode".
			string s = LocalizationHelper.TranslateCategory(value);
			// On a null answer the English name is returned unchanged; for example, "Popup Mode"
			// stays "Popup Mode" when the helper returns null.
			if (s == null)
				return value;
			return s;
		}

		#endregion
	}

    /// <summary>
    /// Holds no state of its own and writes only into the Hashtables passed in by the caller.
    /// </summary>
    internal class LocalizationTables
    {
        /// <summary>
        /// Uses CultureInfo.CurrentCulture at call time, so the tables reflect the culture current
        /// when this runs, not when they are later read. For example, "ja-JP" gets the Japanese
        /// entries, while "en-US" gets none.
        /// </summary>
        internal static void AddTranslations(Hashtable descrDict, Hashtable catDict, Hashtable dictionary, Hashtable customDictionary) 
        {
            // Delegates to the culture-specific overload with the current culture's name, such as
            // "ja-JP" or "de-DE".
            AddCultureTranslations(descrDict, catDict, dictionary, customDictionary, CultureInfo.CurrentCulture.Name);
        }
        /// <summary>
        /// descrDict receives member descriptions, catDict category names, dictionary general
        /// captions and messages, and customDictionary one nested Hashtable per form or panel name.
        /// Hashtable.Add throws ArgumentException on a key already present, so a set of tables can
        /// be filled only once and must not already hold these keys. A null cultureName throws at
        /// StartsWith.
        /// </summary>
        internal static void AddCultureTranslations(Hashtable descrDict, Hashtable catDict, Hashtable dictionary, Hashtable customDictionary, String cultureName)
        {
            // English cultures are skipped because the keys are already English text. The
            // invariant culture, whose Name is empty, also fails both tests and adds nothing.
            if (!cultureName.StartsWith("en"))
            {
                // Matches the neutral "ja" as well as specific names such as "ja-JP". Any other
                // non-English culture, such as "fr-FR", adds no entries to any of the four tables.
                if (cultureName.StartsWith("ja"))
                {
                    // locailizable strings dictionary
                    // string For JA
                    descrDict.Add(@"Construct a new instance of C1WebCalendar.", @"C1WebCalendar の新しいインスタンスを初期化します。");
                    // Each description key is the full English sentence, compared exactly and
                    // case-sensitively by the default Hashtable comparer. If a member's English
                    // description changes without its key here changing to match, this translation
                    // no longer applies.
                    descrDict.Add(@"Gets or sets the amount of space between the contents of a calendar cell and the cell's border.", @"セルの内容とセルの境界線との間隔です。");
                    descrDict.Add(@"Gets or sets the amount of space between calendar cells.", @"セル間の間隔です。");
                    descrDict.Add(@"Determines whether to display grid lines for month view table.", @"月ビューで日付をグリッド線で区切るかどうかを指定します。");
                    descrDict.Add(@"Determines whether to diaplay days that belong to other month in a month view.", @"月ビューで先月および来月に属する日付を表示するかどうかを指定します。");
                    descrDict.Add(@"Determines whether the calendar is in popup mode.", @"カレンダーがポップアップモードに設定されているかどうかを指定します。");
                    descrDict.Add(@"Determines the settings for Popup Mode.", @"ポップアップモードの表示設定を指定します。");
                    descrDict.Add(@"Determines the date format for tooltip when mouse is over the calendar days.", @"日付上にマウスが置かれた時に表示されるツールチップ内の日付書式を指定します。");
                    descrDict.Add(@"Determines the built-in images for calendar surface.", @"カレンダーに表示されるイメージを指定します。");
                    descrDict.Add(@"Gets or sets the number of rows in month view.", @"月ビューで表示する行数です。");
                    descrDict.Add(@"Gets or sets the number of columns in month view.", @"月ビューで表示する列数です。");
                    descrDict.Add(@"Gets or sets a value that determines whether post back to server automatically when user selects a date.", @"日付を選択した場合、自動ポストバックを行うかどうかを表す値を取得または設定します。");
                    descrDict.Add(@"Gets or sets a value that determines whether post back to server automatically when user navigates between monthes.", @"月を移動した場合、自動ポストバックを行うかどうかを表す値を取得または設定します。");
                    descrDict.Add(@"Gets or sets the culture information for the calendar control rendering.", @"C1WebCalendar コントロールを表示する時のカルチャ情報を取得または設定します。");
                    descrDict.Add(@"Gets or sets the display format for week headers.", @"曜日ヘッダの表示書式を示します。");
                    descrDict.Add(@"Gets or sets the display format for calendar days.", @"日付の表示書式を示します。");
                    descrDict.Add(@"Determines whether to display the calendar title.", @"カレンダータイトルを表示するかどうかを指定します。");
                    descrDict.Add(@"Determines the string that displays on calendar title.", @"カレンダータイトルに表示される文字列を指定します。");
                    descrDict.Add(@"Determines the string that displays on month view title.", @"月ビューのタイトルとして表示される文字列を指定します。");
                    descrDict.Add(@"Determines the horizontal alignment for calendar title.", @"カレンダータイトルの水平位置を指定します。");
                    descrDict.Add(@"Gets or sets the cell padding for navigation table.", @"ナビゲーションテーブルとコントロールの境界線との間隔です。");
                    descrDict.Add(@"Gets or sets the cell spacing for navigation table.", @"ナビゲーションテーブルのセル間の間隔です。");
                    descrDict.Add(@"Gets or sets a value that determines whether to display month navigator.", @"月を移動するためのナビゲータを表示するかどうかを指定します。");
                    descrDict.Add(@"Gets or sets a value that determines whether to popup month picker while clicking on the calendar title.", @"カレンダータイトル上をクリックした際、月選択ウィンドウをポップアップ表示するかどうかを表す値を取得または設定します。");
                    descrDict.Add(@"Gets or sets the text displayed for the next navigation button.", @"「来月へ移動」ナビゲーションボタンのテキストを取得または設定します。");
                    descrDict.Add(@"Gets or sets the image for the next navigation button.", @"「来月へ移動」ナビゲーションボタンの画像を取得または設定します。");
                    descrDict.Add(@"Gets or sets the tooltip string displayed for the next navigation button.", @"「来月へ移動」ナビゲーションボタンのツールチップテキストを取得または設定します。");
                    descrDict.Add(@"Gets or sets the text displayed for the previous navigation button.", @"「先月へ移動」ナビゲーションボタンのテキストを取得または設定します。");
                    descrDict.Add(@"Gets or sets the image for the previous navigation button.", @"「先月へ移動」ナビゲーションボタンの画像を取得または設定します。");
                    descrDict.Add(@"Gets or sets the tooltip string for the previous navigation button.", @"「先月へ移動」ナビゲーションボタンのツールチップテキストを取得または設定します。");
                    descrDict.Add(@"Gets or sets the text displayed for the next quick-navigation button.", @"「次へ移動」クイックナビゲーションボタンのテキストを取得または設定します。");
                    descrDict.Add(@"Gets or sets the image name for the next quick-navigation button.", @"「次へ移動」クイックナビゲーションボタンの画像名を取得または設定します。");
                    descrDict.Add(@"Gets or sets the tooltip string for the next quick-navigation button.", @"「次へ移動」クイックナビゲーションボタンのツールチップテキストを取得または設定します。");
                    descrDict.Add(@"Gets or sets the text displayed for the previous quick-navigation button.", @"「前へ移動」クイックナビゲーションボタンのテキストを取得または設定します。");
                    descrDict.Add(@"Gets or sets the image name for the previous quick-navigation button.", @"「前へ移動」クイックナビゲーションボタンの画像名を取得または設定します。");
                    descrDict.Add(@"Gets or sets the tooltip string for the previous quick-navigation button.", @"「前へ移動」クイックナビゲーションボタンのツールチップテキストを取得または設定します。");
                    // Keys that differ only slightly, such as the navigation and quick-navigation
                    // swap counts here, are separate entries, and each needs its own exact match.
                    descrDict.Add(@"Gets or sets the number of months to swap after clicking the navigation button.", @"ナビゲーションボタンをクリックした際に切り替える月の間隔を指定します。");
                    descrDict.Add(@"Gets or sets the slide type while month swapping.", @"月切り替えの時のアニメーションを指定します。");
                    descrDict.Add(@"Gets or sets the number of months to swap after clicking the quick-navigation button.", @"クイックナビゲーションボタンをクリックした際に切り替える月の間隔を指定します。");
                    descrDict.Add(@"Gets or sets whether the preview area is displayed.", @"プレビュー領域を表示するかどうかを指定します。");
                    descrDict.Add(@"Gets or sets the image for the next preview bar.", @"「次へ」プレビューバーの画像を取得または設定です。");
                    descrDict.Add(@"Gets or sets the image for the previous preview bar.", @"「前へ」プレビューバーの画像を取得または設定します。");
                    descrDict.Add(@"Gets or sets the first day of week.", @"週の最初の日を取得または設定します。");
                    descrDict.Add(@"Gets or sets the disable dates collection.", @"無効な日付のコレクションを取得または設定します。");
                    descrDict.Add(@"Gets or sets the maximal date for selection.", @"日付の有効範囲の最大値を取得または設定します。");
                    descrDict.Add(@"Gets or sets the minimal date for selection.", @"日付の有効範囲の最小値を取得または設定します。");
                    descrDict.Add(@"Gets the collection of custom days.", @"カスタム日付のコレクションを取得します。");
                    descrDict.Add(@"Gets the template controls for custom days.", @"カスタム日付に適用するテンプレートを指定します。");
                    descrDict.Add(@"The footer template of Calendar.", @"C1Calendar コントロールのフッタテンプレートです。");
                    descrDict.Add(@"The header template of Calendar.", @"C1Calendar コントロールのヘッダテンプレートです。");
                    descrDict.Add(@"Gets or sets the date for the current display month.", @"現在表示されている月の日付を指定します。");
                    descrDict.Add(@"Gets or sets the number of month view columns.", @"表示される月の列数を取得または設定します。");
                    descrDict.Add(@"Gets or sets the number of month view rows.", @"表示される月の行数を取得または設定します。");
                    descrDict.Add(@"Gets or sets the spacing between month views.", @"表示される月の間の間隔を取得または設定します。");
                    descrDict.Add(@"Determines whether to display week days.", @"曜日を表示するかどうかを決定します。");
                    descrDict.Add(@"Determines whether to display week numbers.", @"週番号を表示するかどうかを決定します。");
                    descrDict.Add(@"Gets or sets the text displayed on the corner of month view.", @"月ビューの隅に表示されるテキストを取得または設定します。");
                    descrDict.Add(@"Gets or sets the image displayed on the corner of month view.", @"月ビューの隅に表示される画像を取得または設定します。");
                    descrDict.Add(@"Determines the selection mode.", @"選択モードを指定します。");
                    // Keys stay unique even where two sentences describe similar properties, as in
                    // the row and column counts above; a repeated key would make Add throw and
                    // stop filling the rest of the tables.
                    descrDict.Add(@"Gets or sets the latest selected date.", @"選択された日付です。 ");
                    descrDict.Add(@"Gets or sets the selected dates collection.", @"選択された日付のコレクションです。");
                    descrDict.Add(@"Gets or sets the C1WebSchedule control to interact with.", @"C1Calendar が連結する C1WebSchedule を取得または設定します。");
                    descrDict.Add(@"Gets or sets the compound style for normal days.", @"日付の複合スタイルを指定します。");
                    descrDict.Add(@"Gets or sets the compound style for days when mouse is over.", @"日付上にマウスが置かれた時の複合スタイルを指定します。");
                    descrDict.Add(@"Gets or sets the compound style for week days.", @"曜日の複合スタイルを指定します。");
                    descrDict.Add(@"Gets or sets the compound style for week days when mouse is over the cells.", @"曜日上にマウスが置かれた時の複合スタイルを指定します。");
                    descrDict.Add(@"Gets or sets the compound style for the week number cells.", @"週番号の複合スタイルを指定します。");
                    descrDict.Add(@"Gets or sets the compound style for the week number cells when mouse is over.", @"週番号セル上にマウスが置かれた時の複合スタイルを指定します。");
                    descrDict.Add(@"Gets or sets the compound style for the days that belong to onther month in a month view.", @"月ビューで来月／先月の日付のスタイルを指定します。");
                    descrDict.Add(@"Gets or sets the compound style for the days out of the valid range.", @"有効範囲外の日付を指定します。");
                    descrDict.Add(@"Gets or sets the compound style for the selected days.", @"選択した日付の複合スタイルを指定します。");
                    descrDict.Add(@"Gets or sets the compound style for the selected days when mouse is over it.", @"選択した日付上にマウスが置かれた時の複合スタイルを指定します。");
                    descrDict.Add(@"Gets or sets the compound style for the disable days.", @"無効な日付の複合スタイルをを指定します。");
                    descrDict.Add(@"Gets or sets the compound style for today.", @"今日の日付の複合スタイルをを指定します。");
                    descrDict.Add(@"Gets or sets the compound style for today when mouse is over it.", @"今日の日付上にマウスが置かれた時の複合スタイルをを指定します。");
                    descrDict.Add(@"Gets or sets the compound style for the weekend days.", @"週末の日付の複合スタイルを指定します。");
                    descrDict.Add(@"Gets or sets the compound style for the weekend days when mouse is over it.", @"週末の日付上にマウスが置かれた時の複合スタイルを指定します。");
                    descrDict.Add(@"Gets or sets the compound style for next navigation element.", @"「次へ」ナビゲーション要素の複合スタイルを指定します。");
                    descrDict.Add(@"Gets or sets the compound style for next navigation element when mouse is over it.", @"「次へ」ナビゲーション要素上にマウスが置かれた時の複合スタイルを指定します。");
                    descrDict.Add(@"Gets or sets the compound style for the next quick-navigation element.", @"「次へ」クイックナビゲーション要素の複合スタイルを指定します。");
                    descrDict.Add(@"Gets or sets the compound style for the next quick-navigation element when mouse is over it.", @"「次へ」クイックナビゲーション要素上にマウスが置かれた時の複合スタイルを指定します。");
                    descrDict.Add(@"Gets or sets the compound style for previous navigation element.", @"「前へ」ナビゲーション要素の複合スタイルを指定します。");
                    descrDict.Add(@"Gets or sets the compound style for previous navigation element when mouse is over it.", @"「前へ」ナビゲーション要素上にマウスが置かれた時の複合スタイルを指定します。");
                    descrDict.Add(@"Gets or sets the compound style for the previous quick-navigation element.", @"「前月」クイックナビゲーション要素の複合スタイルを指定します。");
                    descrDict.Add(@"Gets or sets the compound style for the previous quick-navigation element when mouse is over it.", @"「前へ」クイックナビゲーション要素上にマウスが置かれた時の複合スタイルを指定します。");
                    descrDict.Add(@"Gets or sets the compound style for calendar title.", @"カレンダータイトルの複合スタイルを指定します。");
                    descrDict.Add(@"Gets or sets the compound style for month view.", @"月ビューの複合スタイルを指定します。");
                    descrDict.Add(@"Gets or sets the compound style for the next preview bar.", @"「次へ」プレビューバーの複合スタイルを指定します。");
                    descrDict.Add(@"Gets or sets the compound style for the next preview bar when mouse is over it.", @"「次へ」プレビューバー上にマウスが置かれた時の複合スタイルを指定します。");
                    descrDict.Add(@"Gets or sets the compound style for the previous preview bar.", @"「前へ」プレビューバーの複合スタイルを指定します。");
                    descrDict.Add(@"Gets or sets the compound style for the previous preview bar when mouse is over it.", @"「前へ」プレビューバー上にマウスが置かれた時の複合スタイルを指定します。");
                    descrDict.Add(@"Gets or sets the compound style for the month title.", @"月タイトルの複合スタイルを指定します。");
                    // Event descriptions share the same table as property descriptions, since
                    // lookup only needs the English sentence.
                    descrDict.Add(@"Fires when the SelectedDates property is changed by mouse clicking.", @"SelectedDates プロパティの値が変更された時に発生します。");
                    descrDict.Add(@"Fires when the DisplayDate property is changed by navigating.", @"DisplayDate プロパティの値が変更された時に発生します。 ");
                    descrDict.Add(@"Gets or sets the method to be called before calendar is popup.", @"カレンダーがポップアップされる前に呼び出されるメソッドを示します。");
                    descrDict.Add(@"Gets or sets the method to be called after calendar is popup.", @"カレンダーがポップアップされた後で呼び出されるメソッドを示します。");
                    descrDict.Add(@"Gets or sets the method to be called before the calendar is closed.", @"カレンダーを閉じる前に呼び出されるメソッドを示します。");
                    descrDict.Add(@"Gets or sets the method to be called after the calendar is closed.", @"カレンダーを閉じた後で呼び出されるメソッドを示します。");
                    descrDict.Add(@"Gets or sets the method to be called when selection is made.", @"日付が選択された時に呼び出されるメソッドを示します。");
                    descrDict.Add(@"Determines the transition type while collapsing the popup window.", @"ポップアップウィンドウが折りたたむときのスタイルを指定します。");
                    descrDict.Add(@"Determines the transition type while expanding the popup window.", @"ポップアップウィンドウが展開するときのスタイルを指定します。");
                    // Descriptions for style-related members, such as borders and background
                    // images, follow in the same table.
                    descrDict.Add(@"URL to background image.", @"背景に表示される画像の URL を指定します。");
                    descrDict.Add(@"Css style string.", @"Css 式の文字列");
                    descrDict.Add(@"Style for each border side.", @"境界線のスタイルを指定します。");
                    descrDict.Add(@"Gets or sets the compound style for days when mouse is over the cells.", @"マウスがセルに置かれたときのセルのスタイルを取得または設定します。");
                    descrDict.Add(@"The date this custom day represents.", @"カスタム日付を示す日付です。");
                    descrDict.Add(@"The style of this custom day.", @"カスタム日付を示すスタイルです。");
                    descrDict.Add(@"The style of this custom day when mouse is over it.", @"マウスが置かれた時のカスタム日付のスタイルです。");
                    descrDict.Add(@"ID of template added in DayTemplates collection.", @"DayTemplates コレクションに追加されたテンプレートの ID です。");
                    descrDict.Add(@"Gets or sets the date stored in this wrapper.", @"C1Date ラッパークラスに保存された日付を示します。");
                    descrDict.Add(@"Determines whether collapse the popup window automatically when clicking the outside of the calendar.", @"カレンダ領域外をクリックした際にポップアップウィンドウが自動縮小されるかどうかを指定します。");
                    descrDict.Add(@"Determines the alignment of the popup window to its buddy control.", @"関連するコントロールに対するポップアップウィンドウの配置を指定します。");
                    descrDict.Add(@"Determines whether the shadow is dropped for the popup window.", @"ポップアップウィンドウに影を付けるかどうかを指定します。");
                    descrDict.Add(@"Determines the shadow offset.", @"ポップアップウィンドウの影のオフセットを指定します。");
                    descrDict.Add(@"Determines the shadow color.", @"ポップアップウィンドウの影の色を指定します。");
                    descrDict.Add(@"Determines the offset of the popup window to its buddy control.", @"関連するコントロールとのオフセットを指定します。");
                    descrDict.Add(@"Determines the slide duration in millisecond.", @"ポップアップウィンドウを展開する期間をミリ妙単位で指定します。");
                    descrDict.Add(@"Determines the slide direction while expanding the popup window.", @"ポップアップウィンドウを展開するときの方向を指定します。");
                    descrDict.Add(@"Determines the slide direction while collapsing the popup window.", @"ポップアップウィンドウを縮小するときの方向を指定します。");
                    descrDict.Add(@"Determines the slide type while expanding the popup window.", @"ポップアップウィンドウを展開するときのスタイルを指定します。");
                    descrDict.Add(@"Determines the slide type while collapsing the popup window.", @"ポップアップウィンドウを縮小するときのスタイルを指定します。");
                    descrDict.Add(@"Left border color.", @"左部境界線の色です。");
                    descrDict.Add(@"Right border color.", @"右部境界線の色です。");
                    descrDict.Add(@"Top border color.", @"上部境界線の色です。");
                    descrDict.Add(@"Bottom border color.", @"下部境界線の色です。");
                    descrDict.Add(@"Left border style.", @"左部境界線のスタイルです。");
                    descrDict.Add(@"Right border style.", @"右部境界線のスタイルです。");
                    descrDict.Add(@"Top border style.", @"上部境界線のスタイルです。");
                    descrDict.Add(@"Bottom border style.", @"下部境界線のスタイルです。");
                    descrDict.Add(@"Left border width.", @"左部境界線の幅です。");
                    descrDict.Add(@"Right border width.", @"右部境界線の幅です。");
                    descrDict.Add(@"Top border width.", @"上部境界線の幅です。");
                    descrDict.Add(@"Bottom border width.", @"下部境界線の幅です。");
                    // Last description entry; category names follow in their own table.
                    descrDict.Add(@"Represent resulting string what will apply to style html attribute.", @"HTML のスタイル属性に適用される文字列です。");

                    // Category names are kept apart from descriptions, so the same English word
                    // can appear as a key in several tables without a duplicate-key exception.
                    catDict.Add(@"Appearance", @"外観");
                    catDict.Add(@"Behavior", @"動作");
                    catDict.Add(@"Data", @"データ");
                    catDict.Add(@"Display", @"表示");
                    catDict.Add(@"Printing", @"印刷");
                    // Besides standard property-grid categories such as "Appearance" and
                    // "Behavior", custom names such as "Popup Mode" and "Month Navigation" are
                    // translated here.
                    catDict.Add(@"Popup Mode", @"ポップアップモード");
                    catDict.Add(@"Layout", @"レイアウト");
                    catDict.Add(@"Localization", @"ローカライゼーション");
                    catDict.Add(@"Month Navigation", @"月ナビゲーション");
                    catDict.Add(@"Preview", @"プレビュー");
                    catDict.Add(@"Dates", @"日付");
                    catDict.Add(@"Templates", @"テンプレート");
                    catDict.Add(@"Month View", @"月ビュー");
                    catDict.Add(@"Selection", @"選択");
                    catDict.Add(@"Styles", @"スタイル");
                    // Last category entry; the general caption and message table follows.
                    catDict.Add(@"Client Events", @"クライアント側イベント");
                    
                    // This key includes a trailing space, so only a lookup with exactly "About "
                    // matches it; "About" would not.
                    dictionary.Add(@"About ", @"バージョン情報");
                    dictionary.Add(@"Header and Footer", @"ヘッダおよびフッタ");
                    dictionary.Add(@"Calendar Header", @"カレンダーヘッダ");
                    dictionary.Add(@"Calendar Footer", @"カレンダーフッタ");
                    dictionary.Add(@"Property Builder", @"プロパティビルダ");
                    dictionary.Add(@"About C1WebCalendar...", @"C1WebCalendar のバージョン情報...");
                    dictionary.Add(@"VelteNor WebCalendar for ASP.NET (Evaluation Version).", @"VelteNor WebCalendar for ASP.NET (トライアル版).");
                    dictionary.Add(@"Web Schedule", @"WebSchedule");
                    // "Normal" and "General" are distinct keys that share one translation;
                    // Hashtable requires unique keys but allows equal values.
                    dictionary.Add(@"Normal", @"共通");
                    dictionary.Add(@"Hover", @"ホバー");
                    dictionary.Add(@"General", @"共通");
                    dictionary.Add(@"Borders", @"境界線");
                    dictionary.Add(@"Title", @"タイトル");
                    dictionary.Add(@"Format", @"形式");
                    dictionary.Add(@"Popup", @"ポップアップ");
                    dictionary.Add(@"Month Title", @"月のヘッダ");
                    // "Month View" also appears in catDict. Being a separate table, it does not
                    // clash, and each table is read independently.
                    dictionary.Add(@"Month View", @"月ビュー");
                    dictionary.Add(@"Navigator Buttons", @"ナビゲーションボタン");
                    dictionary.Add(@"Quick Previous Button", @"クイック「前へ」ボタン");
                    dictionary.Add(@"Previous Button", @"「前へ」ボタン");
                    dictionary.Add(@"Next Button", @"「次へ」ボタン");
                    dictionary.Add(@"Quick Next Button", @"クイック「次へ」ボタン");
                    dictionary.Add(@"Preview Bars", @"プレビューバー");
                    dictionary.Add(@"Previous Preview", @"先月のプレビュー");
                    dictionary.Add(@"Next Preview", @"来月のプレビュー");
                    dictionary.Add(@"Calendar Cells", @"カレンダーのセル");
                    dictionary.Add(@"Day", @"曜日");
                    dictionary.Add(@"Week Day", @"平日");
                    dictionary.Add(@"Week Number", @"週番号");
                    dictionary.Add(@"Weekend Day", @"週末");
                    dictionary.Add(@"Other Month Day", @"今月に該当しない日");
                    dictionary.Add(@"Out of Range Day", @"範囲外の日");
                    dictionary.Add(@"Selected Day", @"選択された日");
                    dictionary.Add(@"Disabled Day", @"選択無効な日");
                    dictionary.Add(@"Custom Days", @"カスタム日");
                    dictionary.Add(@"Remove Formatting", @"書式なし");
                    dictionary.Add(@"Preview Next Month", @"来月を表示");
                    dictionary.Add(@"Preview Previous Month", @"先月を表示");
                    // From here on the entries are messages rather than captions.
                    dictionary.Add(@"Neutral Culture is not supported for CultureInfo property.", @"NeutralCulture はサポートされていません。");
                    dictionary.Add(@"TitleFormat is invalid.", @"コントロールの描画エラー:");
                    dictionary.Add(@"Select all", @"すべて選択");
                    dictionary.Add(@"C1WebCalendar Properties", @"C1WebCalendar プロパティ");
                    dictionary.Add(@"Cancel", @"キャンセル");
                    dictionary.Add(@"Today", @"今日");
                    dictionary.Add(@"Invalid Indexer.", @"インデクサが無効です。");
                    // Keys keep the property names and numbers exactly as they appear in the
                    // English message text.
                    dictionary.Add(@"MonthCol should be greater or equal to 1.", @"onthCol は１以上でなければなりません。");
                    dictionary.Add(@"MonthRows should be greater or equal to 1.", @"MonthRow は１以上でなければなりません。");
                    dictionary.Add(@"Spacing should be greater or equal to 0.", @"Spacing は０以上でなければなりません。");
                    // The {0} placeholder appears in both key and value, so formatting the
                    // translated text with one argument still inserts the template ID.
                    dictionary.Add(@"Template with ID: {0} can not be found.", @"ID: {0} のテンプレートにはコンテンツが含まれていません。");

					// PropertyBuilderDialog form
					Hashtable form = new Hashtable();
                    // The nested table is stored before it is filled; customDictionary holds the
                    // reference, so the entries added below are visible through it. The outer key
                    // is the form name, which keeps each form's captions apart, so "Cancel" can
                    // have an entry here as well as in dictionary.
                    customDictionary.Add("PropertyBuilderDialog", form);

                    // Keys are the exact captions of the form's controls, including any &
                    // access-key marker.
                    form.Add("Cancel", "キャンセル");
					form.Add("&Help", "ヘルプ(H)");
					form.Add("&Apply", "適用(A)");

					// BordersPanel control
					Hashtable ctrl1 = new Hashtable();
                    // Same pattern: the panel's own table is registered under its name, then
                    // filled.
                    customDictionary.Add("BordersPanel", ctrl1);

                    // Group captions without an access key, such as "Cell margins", are stored as
                    // is. Labels ending in a colon keep the colon in both key and value.
                    ctrl1.Add("Cell margins", "セルマージン");
					// The & marker sits inside the English key, such as "Cell &padding:", so a
					// lookup must use the caption with the marker, not the plain text.
					ctrl1.Add("Cell &padding:", "セルのパディング(&P):");
					ctrl1.Add("Cell &spacing:", "セル間の間隔(&S):");
					ctrl1.Add("&Gridlines:", "グリッド線(&G):");
					ctrl1.Add("Border lines", "境界線");
					ctrl1.Add("Border &color:", "境界線の色(&C):");
					ctrl1.Add("Border s&tyle:", "境界線のスタイル(&T):");
					ctrl1.Add("Border &width:", "境界線の幅(&W):");

					// FormatPanel control
					Hashtable ctrl2 = new Hashtable();
                    // "Appearance" below is a key of this panel's table and does not collide with
                    // the category entry of the same name.
                    customDictionary.Add("FormatPanel", ctrl2);

                    ctrl2.Add("&Objects:", "オブジェクト(&O):");
					ctrl2.Add("Appearance", "外観");
					ctrl2.Add("&Back color:", "背景色(&B):");
					// The Japanese values move the access key into a parenthesis, such as "(&C)",
					// instead of marking a letter of the translated word.
					ctrl2.Add("Fore&color:", "前景色(&C)：");
					ctrl2.Add("&Font name:", "フォント名(&F):");
					ctrl2.Add("Font &size:", "フォントサイズ(&S):");
					ctrl2.Add("Bo&ld", "太字(&O)");
					ctrl2.Add("S&trikeout", "取り消し線(&T)");
					ctrl2.Add("&Italic", "斜体(&I)");
					ctrl2.Add("Ov&erline", "上線(&E)");
					ctrl2.Add("&Underline", "下線(&U)");
					ctrl2.Add("Alignment", "配置");
					ctrl2.Add("Hori&zontal alignment:", "水平位置(&Z):");
					ctrl2.Add("&Vertical alignment:", "垂直位置(&V):");
					ctrl2.Add("W&rap text", "テキストの折り返し(&R)");
					ctrl2.Add("Reset", "リセット");

					// GeneralPanel control
					Hashtable ctrl3 = new Hashtable();
                    // Layout, popup and behavior captions of the general settings panel.
                    customDictionary.Add("GeneralPanel", ctrl3);

                    ctrl3.Add("Calendar layout", "カレンダーレイアウト");
					ctrl3.Add("Show week &days", "曜日の表示(&D)");
					ctrl3.Add("Show week &numbers", "週番号の表示(&N)");
					ctrl3.Add("Show &other month days", "先月／来月に属する日付の表示(&O)");
					ctrl3.Add("Popup mode", "ポップアップモード");
					ctrl3.Add("&First day of week:", "週の初日(&F):");
					ctrl3.Add("Weekday &format:", "曜日の書式(&F):");
					ctrl3.Add("Month &columns:", "表示する月の列数(&C):");
                    ctrl3.Add("Month &rows:", "表示する月の行数(&R):");
					ctrl3.Add("Behavior", "動作");
					ctrl3.Add("Allow &preview", "プレビューを許可する(&P)");
					ctrl3.Add("Allow &quick selector", "クイックセレクタを許可する(&Q)");
					ctrl3.Add("Allow &selection on:", "選択を許可する(&S):");
					// "Day" here has a different translation from the "Day" key in dictionary,
					// because each table is looked up separately.
					ctrl3.Add("Day", "日付");
					ctrl3.Add("Days", "複数の日付");
					ctrl3.Add("Week day", "曜日");
					ctrl3.Add("Week number", "週番号");
					ctrl3.Add("Month", "月");
					// This caption has no access key, so the key and the value both lack an &
					// marker.
					ctrl3.Add("Navigation slide type:", "ナビゲーションのスライド形式:");

					// PopupPanel control
					Hashtable ctrl4 = new Hashtable();
                    // None of the popup panel captions carry an access key, so the keys are the
                    // plain label text.
                    customDictionary.Add("PopupPanel", ctrl4);

                    ctrl4.Add("Settings", "設定");
					ctrl4.Add("Dock:", "ドッキング:");
					ctrl4.Add("Offset:", "オフセット:");
					ctrl4.Add("Auto-Collapse", "自動縮小");
					ctrl4.Add("Expand direction:", "展開方向:");
					ctrl4.Add("Collapse direction:", "縮小方向:");
					ctrl4.Add("Slide duration:", "スライド期間:");
					ctrl4.Add("Expand type:", "展開タイプ:");
					ctrl4.Add("Collapse type:", "縮小タイプ:");
					ctrl4.Add("Shadow", "影");
					ctrl4.Add("Shadow enabled", "影付き");
					ctrl4.Add("Shadow offset:", "影のオフセット:");
					ctrl4.Add("Shadow color:", "影の色:");

					// TitlePanel control
					Hashtable ctrl = new Hashtable();
                    // The title panel's table is named ctrl, and like the others it is registered
                    // under the panel's name before it is filled.
                    customDictionary.Add("TitlePanel", ctrl);

                    // "Title" is also a key in dictionary; here it belongs only to the title
                    // panel's table.
                    ctrl.Add("Title", "タイトル");
					ctrl.Add("&Show calendar title", "カレンダータイトルの表示(&S)");
					ctrl.Add("Show &navigation buttons", "ナビゲーションボタンの表示(&N)");
					ctrl.Add("&Calendar title:", "カレンダーのタイトル(&C):");
					ctrl.Add("&Month view title:", "月ビューのタイトル(&M):");
					// Last entry. Non-Japanese cultures never reach this block, so their
					// customDictionary gets no nested tables at all.
					ctrl.Add("Alignment:", "配置:");
				}
			}
		}
	}
}
