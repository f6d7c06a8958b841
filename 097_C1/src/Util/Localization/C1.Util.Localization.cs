/*
 * Fills Hashtables handed in by the caller with Japanese, Korean or Chinese interface text, chosen
 * by the first letters of a locale string. The single static method, InitTables, tests locale
 * against the prefixes "ja", "ko" and "zh". For the test that passes, it calls Add on the tables:
 * htDesc maps dotted Type.Member keys to property and event descriptions, htCat maps English
 * category names to local ones, and htGetStr maps whole English messages to their translations.
 * The tables come back filled in place and nothing is returned. A locale that matches no prefix
 * leaves every table as it was.
 */
using System;
using System.Collections;
using System.Globalization;

namespace C1.Util.Localization
{
	/// <summary>
	/// Has no fields and no instance members, and internal keeps it inside its own assembly.
	/// Nothing survives between calls, because every result goes straight into the tables passed to
	/// InitTables, and the caller decides how long those tables live and when they are read.
	/// </summary>
	internal class StringTables
	{
		/// <summary>
		/// The first StartsWith test reads locale before anything else, so a null locale throws
		/// NullReferenceException before any entry is added, while a null table throws only when a
		/// matching block reaches its first Add on it. The three tests are separate if statements,
		/// but no string begins with two of "ja", "ko" and "zh", so at most one block runs.
		/// StartsWith(string) uses a case-sensitive current-culture comparison: "ja-JP" and plain
		/// "ja" both select the Japanese entries, while "JA-JP", "en-US" or an empty string add
		/// nothing.
		/// </summary>
		static internal void InitTables(Hashtable htDesc, Hashtable htCat, Hashtable htGetStr, Hashtable htForms, string locale)
		{
			//ja-JP
/* START JP */ 
			if (locale.StartsWith("ja"))
			{
				//htDesc
				htDesc.Add("Common.VisualStyle", "Gets or sets the visual style of the control.");
				// Each entry goes through Hashtable.Add, which throws ArgumentException when the
				// key is already present, so the tables must not yet hold any key this block adds.
				// A second call with the same tables and a Japanese locale therefore throws on the
				// very first Add of the block, and everything from the first call stays as it was.
				// The same rule forbids writing one key twice inside a block.
				htDesc.Add("Common.VisualStyleChanged", "Occurs when the VisualStyle property has changed.");
				// Like the two Common entries just above, C1DbNavigator.AutoSize gets English text
				// inside the Japanese block. A Hashtable hands back exactly the string that was
				// added, so a Japanese lookup of these keys yields the English sentence, as it
				// also does for the C1GroupBox, C1ProgressBar and C1RadioGroup runs further down.
				htDesc.Add("C1DbNavigator.AutoSize", "Gets or sets the value indicating whether the control auto-sizes itself.");
				htDesc.Add("C1DateEdit.Calendar", "ドロップダウンカレンダーオブジェクトです。");
				// htDesc keys join a type name and a member name with a dot, and a lookup matches
				// only the complete string. FormatType here, on C1Label, C1NumericEdit and
				// C1TextBox, and on FormatInfo and ParseInfo therefore makes six separate keys,
				// each needing its own Add, while a bare member name such as FormatType on its own
				// finds nothing.
				htDesc.Add("C1DateEdit.FormatType", "標準の .NET 書式、カスタム書式などを含め、書式化の方法を決める列挙値です。");
				htDesc.Add("C1DateEdit.ShowUpDownButtons", "[アップ]/[ダウン]ボタンを表示するかどうかを示す値を取得または設定します。");
				// Event texts such as BeforeAction and ButtonClick share the table with property
				// texts, and nothing in the key tells the two kinds apart. A property and an event
				// of one type therefore cannot both use one member name here, since the second Add
				// of that Type.Member string would throw.
				htDesc.Add("C1DbNavigator.BeforeAction", "ボタンがクリックされたとき、アクションが実行される前に発生します。");
				htDesc.Add("C1DbNavigator.BindingSource", "The BindingSource object to which the control is bound.");
				htDesc.Add("C1DbNavigator.BorderStyle", "ナビゲータの境界線スタイルです。");
				htDesc.Add("C1DbNavigator.ButtonClick", "ボタンがクリックされたとき、アクションが実行された後で発生します。");
				htDesc.Add("C1DbNavigator.ButtonCursor", "マウスがナビゲータボタン上に移動するときに表示するカーソルです。");
				// ButtonCursorChanged is a key of its own, apart from ButtonCursor above. The
				// table keeps no link between a member and its Changed event, so a text added for
				// one covers nothing of the other, and C1DropDownControl adds the same pair again
				// under its own type name.
				htDesc.Add("C1DbNavigator.ButtonCursorChanged", "ButtonCursor プロパティの値が変更されたときに発生します。");
				htDesc.Add("C1DbNavigator.ButtonSize", "ナビゲータボタンのサイズです。");
				htDesc.Add("C1DbNavigator.ButtonStyle", "ナビゲータボタンのスタイルです。");
				htDesc.Add("C1DbNavigator.ButtonTextAlign", "ナビゲーションボタン内のイメージに関連付けてテキストを配置する方法を制御します。");
				htDesc.Add("C1DbNavigator.ButtonTexts", "ボタン上に表示するテキストを取得または設定します。");
				// ButtonToolTips and ButtonTexts name members that hold several strings, yet
				// htDesc stores one flat description per key. The individual tooltips and button
				// captions are not kept in this table; the htGetStr entries further down hold the
				// button names and their quoted descriptions as separate keys.
				htDesc.Add("C1DbNavigator.ButtonToolTips", "ナビゲータボタンのツールチップを定義する文字列コレクションです。");
				htDesc.Add("C1DbNavigator.CausesFormValidation", "ナビゲータによってボタンのクリックがハンドルされる前に、フォーカスがあるコントロールを検証するかどうかを示す値を取得または設定します。");
				htDesc.Add("C1DbNavigator.ColorButtons", "ナビゲータボタンに色つきのビットマップを指定するかどうかを示す値を取得または設定します。");
				htDesc.Add("C1DbNavigator.ColorWhenHover", "True を設定すると、項目上にマウスを移動すると、ナビゲータはそれを色付きのビットマップで表示します。");
				htDesc.Add("C1DbNavigator.ConfirmDelete", "レコードを削除する前に確認ダイアログを表示するかどうかを示す値を取得または設定します。");
				htDesc.Add("C1DbNavigator.Editing", "[行の編集]ボタンが押されたときに発生します。");
				htDesc.Add("C1DbNavigator.EnabledButtons", "どのボタンを有効にするかを指定する列挙型のフラグです。");
				htDesc.Add("C1DbNavigator.Error", "ボタンのクリックによって実行されるアクションが例外を起こしたときに発生します。");
				htDesc.Add("C1DbNavigator.ErrorProvider", "現在のデータ行のエラー状態を示すために使用する ErrorProvider オブジェクトを取得または設定します。");
				htDesc.Add("C1DbNavigator.HorizontalIndent", "境界線とボタンとの間の水平方向のマージンです。");
				htDesc.Add("C1DbNavigator.ImageList", "強調表示無しのボタンイメージを表示するために使用する ImageList を取得または設定します。");
				htDesc.Add("C1DbNavigator.ImageListHighlight", "強調表示状態のボタンイメージを表示するために使用する ImageList を取得または設定します。");
				htDesc.Add("C1DbNavigator.ItemChanged", "現在の変更されている場合に発生します。");
				// MoveDelayFirst and MoveDelayNext give their unit, milliseconds, only inside the
				// wording. htDesc holds text and no numbers, so the delay values themselves are
				// not stored in these tables, and a change of unit would have to be made in the
				// text of every block that carries these two keys.
				htDesc.Add("C1DbNavigator.MoveDelayFirst", "[前の行]/[次の行]ボタンが押されてから自動的にスクロールが開始するまでの遅延時間をミリ秒単位で指定します。");
				htDesc.Add("C1DbNavigator.MoveDelayNext", "自動スクロールによる行の移動ごとの経過時間をミリ秒単位で指定します。");
				htDesc.Add("C1DbNavigator.PageSize", "行位置編集フィールドにフォーカスがあるとき、ユーザーが[PageUp]/[PageDown]キーを押したときに移動する行数を指定します。");
				htDesc.Add("C1DbNavigator.PositionChanged", "行の位置が変更されたときに発生します。");
				htDesc.Add("C1DbNavigator.PositionVisible", "行位置編集フィールドと行キャプションをナビゲータ内に表示するかどうかを示す値を取得または設定します。");
				htDesc.Add("C1DbNavigator.RefreshData", "[データの再取得]ボタンが押されたときに発生します。");
				htDesc.Add("C1DbNavigator.ShowToolTips", "ツールチップをボタンに表示するかどうかを示す値を取得または設定します。");
				htDesc.Add("C1DbNavigator.UIStrings", "ユーザーインタフェース文字列のコレクションを取得します。");
				htDesc.Add("C1DbNavigator.UpdateData", "[データの更新]ボタンが押されたときに発生します。");
				htDesc.Add("C1DbNavigator.VerticalAlign", "ナビゲータボタンの垂直方向の位置です。");
				htDesc.Add("C1DbNavigator.VerticalIndent", "境界線とボタンとの間の垂直方向のマージンです。");
				htDesc.Add("C1DbNavigator.VisibleButtons", "どのボタンを表示するかを指定する列挙型のフラグです。");
				// Adding and Deleting come after the rest of the C1DbNavigator keys rather than in
				// alphabetical place. A Hashtable neither keeps nor reports insertion order, and
				// its enumeration follows hash buckets, so an entry can sit anywhere inside its
				// block without changing what any lookup returns.
				htDesc.Add("C1DbNavigator.Adding", "[行の追加]ボタンが押されたときに発生します。");
				htDesc.Add("C1DbNavigator.Deleting", "[行の削除]ボタンが押されたときに発生します。");
				// The value here is character for character the one stored for
				// C1TextBox.BorderStyle and DropDownForm.BorderStyle. Each is a separate string
				// under a separate key, so a change of wording has to be made at all three keys to
				// keep them alike.
				htDesc.Add("C1DropDownControl.BorderStyle", "コントロールの境界線のスタイルを指定します。");
				htDesc.Add("C1DropDownControl.BorderStyleChanged", "BorderStyle プロパティの値が変更されたときに発生します。");
				htDesc.Add("C1DropDownControl.ButtonCursor", "マウスがボタン上に移動するときに表示するカーソルです。");
				htDesc.Add("C1DropDownControl.ButtonCursorChanged", "ButtonCursor プロパティの値が変更されたときに発生します。");
				htDesc.Add("C1DropDownControl.ButtonWidth", "それぞれの表示ボタンの幅です。");
				htDesc.Add("C1DropDownControl.DropDownClosed", "ドロップダウンが閉じたときに発生します。");
				htDesc.Add("C1DropDownControl.DropDownFormAlign", "コントロールに関連付けられているドロップダウンフォームの位置です。");
				htDesc.Add("C1DropDownControl.DropDownFormAlignChanged", "DropDownFormAlign プロパティの値が変更されたときに発生します。");
				htDesc.Add("C1DropDownControl.DropDownFormClassName", "ドロップダウンウィンドウとして使用するフォームのクラス名を指定します。");
				htDesc.Add("C1DropDownControl.DropDownOpened", "ドロップダウンが開いたときに発生します。");
				htDesc.Add("C1DropDownControl.GapHeight", "コントロール端とドロップダウン間のピクセル単位の間隔です。");
				htDesc.Add("C1DropDownControl.InterceptArrowKeys", "上もしくは下矢印キーを[アップ]/[ダウン]ボタンのクリックとして扱うかどうかを示す値を取得または設定します。");
				htDesc.Add("C1DropDownControl.ModalButtonClick", "[モーダル]ボタンがクリックされたときに発生します。");
				htDesc.Add("C1DropDownControl.MouseClickPassThrough", "ドロップダウンを閉じた後にマウスクリックイベントをスルーするかどうかを取得または設定します。");
				htDesc.Add("C1DropDownControl.ShowDropDownButton", "ドロップダウンボタンを表示するかどうかを示す値を取得または設定します。");
				htDesc.Add("C1DropDownControl.ShowUpDownButtons", "[アップ]/[ダウン]ボタンを表示するかどうかを示す値を取得または設定します。");
				htDesc.Add("C1DropDownControl.UpDownButtonClick", "[アップ]/[ダウン]ボタンをクリックしたときに発生します。");
				htDesc.Add("C1DropDownControl.VisibleButtons", "どのボタンを表示するかを示す列挙体のフラグです。");
				// From C1GroupBox.CaptionBackColor through C1GroupBox.TextMargin the stored values
				// are English and contain no braces. None of them holds a composite-format
				// placeholder, and each comes back exactly as written whether or not it is later
				// passed through String.Format.
				htDesc.Add("C1GroupBox.CaptionBackColor", "Gets or sets the background color for the caption area of the groupbox.");
				htDesc.Add("C1GroupBox.CaptionForeColor", "Gets or sets the text color for the caption area of the groupbox.");
				htDesc.Add("C1GroupBox.Checked", "Gets or sets the value indicating whether the groupbox checkbox is checked (unchecked checkbox disables all child controls).");
				htDesc.Add("C1GroupBox.CheckBoxVisible", "Gets or sets the value indicating whether the checkbox is visible in the groupbox caption.");
				htDesc.Add("C1GroupBox.LookAndFeel", "Gets or sets the visual style of the groupbox.");
				htDesc.Add("C1GroupBox.Text", "Gets or sets the text of the groupbox caption.");
				htDesc.Add("C1GroupBox.TextAlign", "Gets or sets the alignment of the caption area text on the groupbox control.");
				htDesc.Add("C1GroupBox.TextMargin", "Gets or sets the margin between the left side of the groupbox and its text.");
				// The C1Label texts repeat many sentences that are stored again for C1TextBox
				// further down, such as CaseSensitive, Culture, TrimStart and TrimEnd. Each pair
				// is two unrelated strings in the table, so editing one leaves the other
				// untouched, and a lookup of C1Label.Culture never falls back to the C1TextBox
				// entry.
				htDesc.Add("C1Label.BindingFormatting", "データソースから値が検索されるときに発生します。");
				htDesc.Add("C1Label.CaseSensitive", "文字列比較で大文字と小文字を区別するかどうかを示す値を取得または設定します。");
				htDesc.Add("C1Label.Culture", "カルチャ ID です。");
				htDesc.Add("C1Label.CultureInfoSetup", "スタートアップ時もしくは Culture プロパティが変更されたときに発生します。");
				// CurrentTimeZone, GMTOffset and DaylightTimeAdjustment are worded as a set: the
				// texts tie GMTOffset and the daylight adjustment to the case CurrentTimeZone =
				// False. The table stores them as three unrelated keys, so the cross references
				// exist only inside the wording, and nothing here checks that the three texts
				// agree.
				htDesc.Add("C1Label.CurrentTimeZone", "True を設定すると、Value プロパティは現在のタイムゾーンで保存されます。False を設定すると、GMTOffset プロパティで定義されたタイムゾーンで調整されます。");
				htDesc.Add("C1Label.CustomFormat", "FormatType = FormatTypeEnum.CustomFormat のときに使用されるカスタム書式を指定します。");
				htDesc.Add("C1Label.DataField", "コントロールに連結するデータソースオブジェクトのフィールドです。");
				htDesc.Add("C1Label.DataSource", "コントロールに連結するデータソースオブジェクトです。");
				htDesc.Add("C1Label.DataType", "Value プロパティの型です。");
				htDesc.Add("C1Label.DataTypeChanged", "DataType プロパティの値が変更されたときに発生します。");
				htDesc.Add("C1Label.DaylightTimeAdjustment", "GMTOffset プロパティで指定された値を、サマータイムによる変更によって進めたり戻したりできます（CurrentTimeZone = False の場合のみ）。");
				// EmptyAsNull carries this same Japanese sentence under C1Label, C1TextBox,
				// FormatInfo, MaskInfo and ParseInfo. That makes five keys, five Add calls and
				// five copies that must each be edited when the wording changes, since the table
				// shares nothing between them.
				htDesc.Add("C1Label.EmptyAsNull", "True を設定すると、空値は null 値（DbNull）と解釈されます。");
				htDesc.Add("C1Label.ErrorProvider", "コントロールのエラー状態を示すために使用する ErrorProvider オブジェクトを取得または設定します。");
				htDesc.Add("C1Label.FormatError", "保存された値の書式化中にエラーが起こった場合に発生します。");
				htDesc.Add("C1Label.FormatInfo", "値を表示するために使用する書式です。");
				htDesc.Add("C1Label.Formatted", "値が書式化された後で発生します。");
				htDesc.Add("C1Label.Formatting", "プログラムで値を書式化する際に発生します。");
				htDesc.Add("C1Label.FormatType", "標準の .NET 書式、カスタム書式などを含め、書式化の方法を決める列挙値です。");
				htDesc.Add("C1Label.GMTOffset", "CurrentTimeZone = False の場合に使用する、Value プロパティのタイムゾーンです。");
				htDesc.Add("C1Label.MaskInfo", "マスク設定を編集します。");
				htDesc.Add("C1Label.NullText", "DbNull 値を表す文字列です。");
				htDesc.Add("C1Label.Tag", "コントロールに関連付けられたユーザー定義データを取得または設定します。");
				htDesc.Add("C1Label.TextDetached", "Value および Text プロパティを独立して設定することができるかどうかを示す値を取得または設定します。");
				htDesc.Add("C1Label.TrimEnd", "True を設定すると、文字列に続く空白を削除します。");
				htDesc.Add("C1Label.TrimStart", "True を設定すると、文字列の先頭の空白を削除します。");
				// UseColumnStyles has English text under both C1Label and C1TextBox in this block,
				// while the Korean and Chinese blocks translate both keys. A lookup simply returns
				// the stored string, so the language of the answer is whatever the selected block
				// added.
				htDesc.Add("C1Label.UseColumnStyles", "Indicates whether to honor the ColumnStyle properties defined on the C1ViewColumn object that this control is bound to.");
				htDesc.Add("C1Label.UserCultureOverride", "True を設定すると、現在のユーザー地域の設定が選択されたカルチャでオーバーライドされます。");
				// C1Label.Value and C1TextBox.Value share one Japanese sentence that names GaldaZo
				// as a plain word. The sentence has no braces, so no part of it is filled in, and
				// it is returned exactly as stored.
				htDesc.Add("C1Label.Value", "GaldaZo コントロールのメインの連結プロパティです。");
				htDesc.Add("C1Label.ValueChanged", "Value プロパティの値が変更されたときに発生します。");
				htDesc.Add("C1Label.ValueIsDbNull", "Value プロパティが DbNull かどうかを示す値を取得または設定します。");
				htDesc.Add("C1NumericEdit.Calculator", "ドロップダウン電卓オブジェクトです。");
				htDesc.Add("C1NumericEdit.CalculatorButtonStyle", "ドロップダウン電卓ボタンのスタイルを指定します。");
				htDesc.Add("C1NumericEdit.CalculatorNumberFormat", "ドロップダウン電卓を開くときに使用するカスタム書式を指定します。");
				htDesc.Add("C1NumericEdit.DataType", "Value プロパティの型です。");
				htDesc.Add("C1NumericEdit.FormatType", "標準の .NET 書式、カスタム書式などを含め、書式化方法を決める列挙値です。");
				htDesc.Add("C1NumericEdit.Increment", "[アップ]/[ダウン]ボタンをクリックしたとき、増加もしくは減少する量を指定します。");
				// The C1ProgressBar texts from here on are English. Among them, only the Text
				// entry below contains braces, which matters only if that description is run
				// through composite formatting rather than shown as stored.
				htDesc.Add("C1ProgressBar.BindingFormatting", "Occurs when the value is retrieved from the data source.");
				htDesc.Add("C1ProgressBar.BindingParsing", "Occurs when the value is stored in the data source.");
				htDesc.Add("C1ProgressBar.BorderStyle", "Gets or sets the border style of the progress bar.");
				htDesc.Add("C1ProgressBar.DataSource", "Gets or sets the data source for this control.");
				htDesc.Add("C1ProgressBar.DataField", "Gets or sets the name of the field bound to the control.");
				htDesc.Add("C1ProgressBar.FillColor", "Gets or sets the fill color of the progress bar.");
				htDesc.Add("C1ProgressBar.Maximum", "Gets or sets the maximum value of the range of the control.");
				htDesc.Add("C1ProgressBar.Minimum", "Gets or sets the minimum value of the range of the control.");
				htDesc.Add("C1ProgressBar.Percent", "Gets the current position of the progress bar, in percent.");
				htDesc.Add("C1ProgressBar.PercentChanged", "Occurs when the Percent property value changes.");
				htDesc.Add("C1ProgressBar.Step", "Gets or sets the amount by which a call to the PerformStep method increases the current position of the progress bar.");
				// This description holds a literal {0} inside its own wording. A plain lookup
				// returns the braces as written. If the text were passed to String.Format, {0}
				// would be read as a placeholder and filled, or FormatException would be thrown
				// when no argument is supplied.
				htDesc.Add("C1ProgressBar.Text", "Gets or sets the text shown on the progress bar. If that text contains {0}, the Percent value will be inserted.");
				htDesc.Add("C1ProgressBar.Value", "The main bindable property of the control.");
				htDesc.Add("C1ProgressBar.ValueChanged", "Occurs when the Value property value changes.");
				// C1PictureBox gets its own BindingFormatting, BindingParsing, DataField and
				// DataSource keys, although C1Label and C1TextBox use the same member names. Only
				// the full Type.Member string finds an entry, so each type that shows a
				// description needs its own set of Add calls.
				htDesc.Add("C1PictureBox.BindingFormatting", "データソースからイメージが検索されるときに発生します。");
				htDesc.Add("C1PictureBox.BindingParsing", "データソースにイメージを保存するときに発生します。");
				htDesc.Add("C1PictureBox.DataField", "コントロールに連結するデータソースオブジェクトのフィールドです。");
				htDesc.Add("C1PictureBox.DataSource", "コントロールに連結するデータソースオブジェクトです。");
				htDesc.Add("C1PictureBox.Image", "コントロールに表示するイメージです。");
				htDesc.Add("C1PictureBox.ImageChanged", "Image プロパティの値が変更されたときに発生します。");
				htDesc.Add("C1PictureBox.ImmediateUpdate", "Image プロパティが変更されたすぐ後にイメージをデータソースへ保存するか、CurrencyManager.EndCurrentEdit() の次の呼び出しまでイメージをデータソースへ保存しないようにするかを取得または設定します。");
				// C1RadioGroup's BindingFormatting, BindingParsing, DataField, DataSource, Value
				// and ValueChanged texts are the same English sentences given to C1ProgressBar
				// just above. Each is still its own entry under its own key, so the two sets can
				// be changed independently.
				htDesc.Add("C1RadioGroup.BindingFormatting", "Occurs when the value is retrieved from the data source.");
				htDesc.Add("C1RadioGroup.BindingParsing", "Occurs when the value is stored in the data source.");
				htDesc.Add("C1RadioGroup.ButtonCheckedChanged", "Occurs when the Checked property of a radio button changes.");
				htDesc.Add("C1RadioGroup.Click", "Occurs when a radio button is clicked.");
				htDesc.Add("C1RadioGroup.ColumnCount", "Gets or sets the number of columns of radiobuttons.");
				htDesc.Add("C1RadioGroup.DataField", "Gets or sets the name of the field bound to the control.");
				htDesc.Add("C1RadioGroup.DataSource", "Gets or sets the data source for this control.");
				htDesc.Add("C1RadioGroup.ItemIndex", "Gets or sets the index of the currently checked button in the group.");
				htDesc.Add("C1RadioGroup.ItemIndexChanged", "Occurs when the ItemIndex property value changes.");
				htDesc.Add("C1RadioGroup.Items", "Gets the collection of items in this control.");
				htDesc.Add("C1RadioGroup.MapMode", "Gets or sets the mapping mode between the selected item and the corresponding value.");
				htDesc.Add("C1RadioGroup.SelectedItemText", "Gets the text of the currently checked radiobutton.");
				htDesc.Add("C1RadioGroup.Value", "The main bindable property of the control.");
				htDesc.Add("C1RadioGroup.ValueChanged", "Occurs when the Value property value changes.");
				htDesc.Add("C1RadioGroup.Values", "The list of values corresponding to each radiobutton.");
				htDesc.Add("C1RadioGroup.ValuesMatchItems", "Gets the value indicating whether the number of items in the Values collection matches the number of radio buttons.");
				htDesc.Add("C1TextBox.AcceptsEscape", "[ESC]キーが押されたとき、それを親フォームに通知せずにコントロールで編集のキャンセルとしてハンドリングするか（AcceptEscape = True）、それをフォームに通知して、フォームが<キャンセル>ボタンを持つ場合にフォームを閉じるか（AcceptEscape = False）を示します。");
				htDesc.Add("C1TextBox.AcceptsTab", "コントロールによって[Tab]および[Shift+Tab]キーを受け入れ、入力マスクおよび日付入力モードの次（もしくは前）の入力文字グループにフォーカスを移動するかどうかを示す値を取得または設定します。");
				htDesc.Add("C1TextBox.AllowDbNull", "コントロール内に DbNull 値を入力することを可能にするかどうかを示す値を取得または設定します。");
				htDesc.Add("C1TextBox.AutoChangePosition", "このプロパティを False に設定すると、ユーザーは次の日付項目に移動するために、右矢印か次のリテラル文字を入力する必要があります。");
				htDesc.Add("C1TextBox.BindingFormatting", "データソースからイメージが検索されるときに発生します。");
				htDesc.Add("C1TextBox.BindingParsing", "データソースに値を保存するときに発生します。");
				htDesc.Add("C1TextBox.BorderStyle", "コントロールの境界線のスタイルを指定します。");
				htDesc.Add("C1TextBox.CaseSensitive", "文字列比較で大文字と小文字を区別するかどうかを示す値を取得または設定します。");
				htDesc.Add("C1TextBox.CausesValidation", "コントロールを検証するかどうか（Validating および Validated イベントを発生させるかどうか）を示す値を取得または設定します。");
				htDesc.Add("C1TextBox.CopyWithLiterals", "True を設定すると、クリップボードにコピーするテキストにリテラルを含めます。数値入力モードおよび入力マスクで使用します。");
				htDesc.Add("C1TextBox.Culture", "カルチャ ID です。");
				htDesc.Add("C1TextBox.CultureInfoSetup", "スタートアップ時もしくは Culture プロパティが変更されたときに発生します。");
				htDesc.Add("C1TextBox.CurrentTimeZone", "True を設定すると、Value プロパティは現在のタイムゾーンで保存されます。False を設定すると、GMTOffset プロパティで定義されたタイムゾーンで調整されます。");
				htDesc.Add("C1TextBox.CustomFormat", "FormatType = FormatTypeEnum.CustomFormat のときに使用されるカスタム書式を指定します。");
				htDesc.Add("C1TextBox.DataField", "コントロールに連結するデータソースオブジェクトのフィールドです。");
				htDesc.Add("C1TextBox.DataSource", "コントロールに連結するデータソースオブジェクトです。");
				htDesc.Add("C1TextBox.DataType", "Value プロパティの型です。");
				htDesc.Add("C1TextBox.DataTypeChanged", "DataType プロパティの値が変更されたときに発生します。");
				htDesc.Add("C1TextBox.DateTimeInput", "日付入力の専用の編集モードを使用するかどうかを示す値を取得または設定します。");
				htDesc.Add("C1TextBox.DaylightTimeAdjustment", "GMTOffset プロパティで指定された値を、サマータイムによる変更によって進めたり戻したりできます（CurrentTimeZone = False の場合のみ）。");
				htDesc.Add("C1TextBox.DisableOnNoData", "空のデータソース（例：CurrencyManager.Count = 0）とバウンドするとき、テキストボックスを無効にするかどうかを取得または設定します。");
				htDesc.Add("C1TextBox.DisplayFormat", "コントロールが編集モードでないときに値を表示するために使用する書式です。");
				// DisplayFormat and EditFormat are worded as a pair, one for when the control is
				// out of edit mode and one for when it is in it. The table stores them as two
				// unrelated keys, so the pairing is carried only by the wording and the shared
				// C1TextBox prefix.
				htDesc.Add("C1TextBox.EditFormat", "コントロールが編集モード（コントロールが編集可能で、入力フォーカスを持っている）のときに表示する値のために使用する書式です。");
				htDesc.Add("C1TextBox.EditMask", "ユーザーの入力を制限する編集マスク文字列です。");
				htDesc.Add("C1TextBox.EmptyAsNull", "True を設定すると、空値は null 値（DbNull）と解釈されます。");
				htDesc.Add("C1TextBox.ErrorInfo", "コントロールのエラーハンドリングに関する設定です。");
				htDesc.Add("C1TextBox.FormatError", "保存された値の書式化中にエラーが起こった場合に発生します。");
				htDesc.Add("C1TextBox.Formatted", "値が書式化された後で発生します。");
				htDesc.Add("C1TextBox.Formatting", "プログラムで値を書式化する際に発生します。");
				htDesc.Add("C1TextBox.FormatType", "標準の .NET 書式、カスタム書式などを含め、書式化方法を決める列挙値です。");
				htDesc.Add("C1TextBox.GMTOffset", "CurrentTimeZone = False の場合に使用する、Value プロパティのタイムゾーンです。");
				htDesc.Add("C1TextBox.InitialSelection", "コントロールが入力フォーカスを受け取ったときの選択位置を取得または設定します。");
				htDesc.Add("C1TextBox.Label", "入力フィールドの関連付けられたラベルコントロールです。");
				htDesc.Add("C1TextBox.Lines", "複数行入力コントロール内のテキストの行です。");
				htDesc.Add("C1TextBox.Margins", "入力コントロールの内容とコントロールの端と間の間隔をピクセル単位で取得または設定します。");
				htDesc.Add("C1TextBox.MarginsChanged", "Margins プロパティの値が変更されたときに発生します。");
				htDesc.Add("C1TextBox.VerticalAlignChanged", "VerticalAlign プロパティの値が変更されたときに発生します。");
				htDesc.Add("C1TextBox.MaskInfo", "マスク設定を編集します。");
				htDesc.Add("C1TextBox.MinShortYear", "先行するゼロを付けずに入力できる最小の年です。");
				htDesc.Add("C1TextBox.NullText", "DbNull 値を表す文字列です。");
				htDesc.Add("C1TextBox.NumericInput", "数値入力の専用の編集モードを使用するかどうかを示す値を取得または設定します。");
				// The special keys that NumericInputKeys switches are each described by a full
				// English sentence in htGetStr further down, such as those beginning "Indicates
				// that F2", "F3", "F4" and "F9". Those entries live in another table and are found
				// by that sentence, not by a Type.Member key.
				htDesc.Add("C1TextBox.NumericInputKeys", "NumericInput = True のときに使用される特殊キーの有効/無効を指定します。");
				htDesc.Add("C1TextBox.Parsed", "入力文字列を日付に変換した後で発生します。");
				htDesc.Add("C1TextBox.ParseInfo", "ユーザーによって入力された文字列の DataType で指定された型への変換や解析に関する設定です。");
				htDesc.Add("C1TextBox.Parsing", "プログラムで入力文字列を解析する際に発生します。");
				// As worded, input passes through PreValidating and PreValidated on the raw
				// string, then Parsing and Parsed for the conversion, then PostValidating and
				// PostValidated on the converted value. The table keeps no such sequence, only one
				// text per event key, and the Add calls here run alphabetically rather than in
				// that order.
				htDesc.Add("C1TextBox.PostValidated", "入力した値を検証した後で発生します。");
				htDesc.Add("C1TextBox.PostValidating", "プログラムで入力値を検証する際に発生します。");
				htDesc.Add("C1TextBox.PostValidation", "ユーザーによって入力された文字列の DataType で指定された型への変換や解析の後に適用する検証ルールです。");
				htDesc.Add("C1TextBox.PreValidated", "入力文字列が検証された後で発生します。");
				htDesc.Add("C1TextBox.PreValidating", "プログラムで入力文字列を検証する際に発生します。");
				htDesc.Add("C1TextBox.PreValidation", "ユーザーによって入力された文字列の DataType で指定された型への変換や解析の前に適用する検証ルールです。");
				htDesc.Add("C1TextBox.ShowContextMenu", "ショートカットメニューをコントロールに表示するかどうかを取得または設定します。");
				htDesc.Add("C1TextBox.ShowFocusRectangle", "フォーカス矩形をクライアント領域の周りに表示するかどうかを指定します。");
				htDesc.Add("C1TextBox.Tag", "コントロールに関連付けられたユーザー定義データを取得または設定します。");
				htDesc.Add("C1TextBox.TextDetached", "Value および Text プロパティを独立して設定することができるかどうかを示す値を取得または設定します。");
				htDesc.Add("C1TextBox.TrimEnd", "True を設定すると、文字列に続く空白を削除します。");
				htDesc.Add("C1TextBox.TrimStart", "True を設定すると、文字列の先頭の空白を削除します。");
				htDesc.Add("C1TextBox.UseColumnStyles", "Indicates whether to honor the ColumnStyle properties defined on the C1ViewColumn object that this control is bound to.");
				htDesc.Add("C1TextBox.UserCultureOverride", "True を設定すると、現在のユーザー地域の設定が選択されたカルチャでオーバーライドされます。");
				htDesc.Add("C1TextBox.ValidationError", "入力文字列の検証や解析中にエラーが起こると発生します。");
				htDesc.Add("C1TextBox.Value", "GaldaZo コントロールのメインの連結プロパティです。");
				htDesc.Add("C1TextBox.ValueChanged", "Value プロパティの値が変更されたときに発生します。");
				htDesc.Add("C1TextBox.ValueIsDbNull", "Value プロパティが DbNull かどうかを示す値を取得または設定します。");
				htDesc.Add("C1TextBox.VerticalAlign", "コントロール内のコンテンツの垂直方向の配置を取得または設定します。");
				htDesc.Add("C1TextBox.WrapDateTimeFields", "False を設定すると、ユーザーが月末を越えて日を増加させたとき、自動的に月を増加します。日付/時刻値の他の項目についても同様です。");
				// The CustomPlaceholder descriptions cover members that several htGetStr messages
				// speak of, such as placeholders with empty LookupChars, with an empty Placeholder
				// character, and duplicates in the collection. Those messages are found by their
				// English sentence, so renaming a member here leaves their keys unchanged.
				htDesc.Add("CustomPlaceholder.CaseSensitive", "文字列比較で大文字と小文字を区別するかどうかを示す値を取得または設定します。");
				htDesc.Add("CustomPlaceholder.Excluding", "LookupChars を許可もしくは拒絶する文字として解釈するかどうかを示す値を取得または設定します。");
				htDesc.Add("CustomPlaceholder.LookupChars", "プレースホルダとマッチする文字のリスト（文字列）です。");
				htDesc.Add("CustomPlaceholder.Optional", "True を設定すると、文字は任意で省略することができます。");
				htDesc.Add("CustomPlaceholder.Placeholder", "特殊文字をユーザー定義プレースホルダとして使用されます。");
				htDesc.Add("DateEditMonthCalendar.ClearButtonClick", "[クリア]ボタンがクリックされたときに発生します。");
				htDesc.Add("DateEditMonthCalendar.ClearButtonVisibilityChanged", "[クリア]ボタンの表示が変更されたときに発生します。");
				htDesc.Add("DateEditMonthCalendar.DateChanged", "Date プロパティの値が変更されたときに発生します。");
				htDesc.Add("DateEditMonthCalendar.ShowClearButton", "ドロップダウンカレンダーの[クリア]ボタンを表示するかどうかを示す値を取得または設定します。");
				htDesc.Add("DateEditMonthCalendar.ShowTodayButton", "ドロップダウンカレンダーの[今日]ボタンを表示するかどうかを示す値を取得または設定します。");
				htDesc.Add("DateEditMonthCalendar.TodayButtonClick", "[今日]ボタンがクリックされたときに発生します。");
				htDesc.Add("DateEditMonthCalendar.TodayButtonVisibilityChanged", "[今日]ボタンの表示が変更されたときに発生します。");
				htDesc.Add("DateEditMonthCalendar.UIStrings", "ユーザーインタフェース文字列のコレクションを取得します。");
				htDesc.Add("DropDownForm.BorderStyle", "コントロールの境界線のスタイルを指定します。");
				htDesc.Add("DropDownForm.CancelChanges", "ドロップダウンフォームによる変更をキャンセルしたときに発生します。");
				htDesc.Add("DropDownForm.DropDownAlign", "コントロールに関連付けられているドロップダウンフォームの配置を指定します。");
				htDesc.Add("DropDownForm.FocusControl", "フォームが表示されるときに入力フォーカスを取得するフォーム上のコントロールを指定します。");
				htDesc.Add("DropDownForm.Open", "ドロップダウンフォームが開かれるときに発生します。");
				htDesc.Add("DropDownForm.Options", "ドロップダウンフォームのさまざまな動作オプションを指定します。");
				htDesc.Add("DropDownForm.OwnerControlTextChanged", "OwnerControl.Text プロパティの値が変更されたときに発生します。");
				htDesc.Add("DropDownForm.OwnerControlValueChanged", "OwnerControl.Value プロパティの値が変更されたときに発生します。");
				htDesc.Add("DropDownForm.PostChanges", "OwnerControl.Value プロパティの値が更新されたときに発生します。");
				htDesc.Add("ErrorInfo.BeepOnError", "True を設定すると、エラー時にビープ音を鳴らします。デフォルトは False です。");
				htDesc.Add("ErrorInfo.CanLoseFocus", "コントロールがエラー後にフォーカスを失うことを許可するかどうかを示す値を取得または設定します。");
				htDesc.Add("ErrorInfo.ErrorAction", "エラー発生時にコントロール値に対して実行するアクションを指定する列挙値です。");
				htDesc.Add("ErrorInfo.ErrorMessage", "標準のメッセージボックスや例外発生時に表示するエラーメッセージです。");
				htDesc.Add("ErrorInfo.ErrorMessageCaption", "エラーメッセージボックスのタイトルバーに表示するテキストです。");
				htDesc.Add("ErrorInfo.ErrorProvider", "コントロールのエラー状態を示すために使用する ErrorProvider オブジェクトを取得または設定します。");
				htDesc.Add("ErrorInfo.ShowErrorMessage", "True （デフォルト）を設定すると、標準のエラーメッセージが表示されます。");
				// ValueOnError and ValueOnErrorIsDbNull relate to the htGetStr message about
				// failing to convert ValueOnError. In this block that message's key contains a
				// line break after "destination type.", and only a lookup with the same break
				// matches it.
				htDesc.Add("ErrorInfo.ValueOnError", "ErrorAction = SetValueOnError のときにコントロールをリセットするために使用する値です。");
				htDesc.Add("ErrorInfo.ValueOnErrorIsDbNull", "ValueOnError に DbNull を設定するために使用されるブール型のプロパティです（デザイン時のみ使用できます）。");
				htDesc.Add("FormatInfo.CustomFormat", "FormatType = FormatTypeEnum.CustomFormat のときに使用されるカスタム書式を指定します。");
				htDesc.Add("FormatInfo.EmptyAsNull", "True を設定すると、空値は null 値（DbNull）と解釈されます。");
				htDesc.Add("FormatInfo.FormatType", "標準の .NET 書式、カスタム書式などを含め、書式化方法を決める列挙値です。");
				htDesc.Add("FormatInfo.Inherit", "ホストコントロールからの FormatInfo プロパティの継承を管理します。");
				htDesc.Add("FormatInfo.NullText", "DbNull 値を表す文字列です。");
				htDesc.Add("FormatInfo.TrimEnd", "True を設定すると、文字列に続く空白を削除します。");
				htDesc.Add("FormatInfo.TrimStart", "True を設定すると、文字列の先頭の空白を削除します。");
				// The Margins texts give pixels as the unit. The htGetStr messages about negative
				// margin values, values larger than the textbox, and margins not written as "left,
				// right, top, bottom" are separate keys in another table and do not depend on
				// these entries.
				htDesc.Add("Margins.Bottom", "下マージンをピクセル単位で取得または設定します。");
				htDesc.Add("Margins.Left", "左マージンをピクセル単位で取得または設定します。");
				htDesc.Add("Margins.Right", "右マージンをピクセル単位で取得または設定します。");
				htDesc.Add("Margins.Top", "上マージンをピクセル単位で取得または設定します。");
				htDesc.Add("MaskInfo.AutoTabWhenFilled", "True を設定すると、すべてのマスクが埋められたときに自動的に次のコントロールにフォーカスを移動します。");
				htDesc.Add("MaskInfo.CaseSensitive", "文字列比較で大文字と小文字を区別するかどうかを示す値を取得または設定します。");
				htDesc.Add("MaskInfo.CopyWithLiterals", "True を設定すると、クリップボードにコピーするテキストにリテラルを含めます。");
				htDesc.Add("MaskInfo.CustomPlaceholders", "ユーザー定義マスク文字のコレクションです。");
				htDesc.Add("MaskInfo.EditMask", "ユーザーの入力を制限する編集マスク文字列です。");
				htDesc.Add("MaskInfo.EmptyAsNull", "True を設定すると、空値は null 値（DbNull）と解釈されます。");
				htDesc.Add("MaskInfo.ErrorMessage", "標準のメッセージボックスや例外発生時に表示するエラーメッセージです。");
				// MaskInfo.Inherit, like the Inherit keys on FormatInfo, ParseInfo, PreValidation
				// and PostValidation, describes inheritance from the host control. The htGetStr
				// sentences "Indicates that ... property is inherited." each cover one property
				// and are keyed by that whole sentence, so there is one key per property name.
				htDesc.Add("MaskInfo.Inherit", "ホストコントロールからの MaskInfo プロパティの継承を管理します。");
				htDesc.Add("MaskInfo.PromptChar", "編集モードの空のマスク位置に表示される文字列です。");
				htDesc.Add("MaskInfo.SaveBlanks", "True を設定すると、StoredEmptyChar とする位置のブランクを保存するテキストに含めます。");
				htDesc.Add("MaskInfo.SaveLiterals", "True （デフォルト）を設定すると、保存するテキストにリテラルを含めます。");
				htDesc.Add("MaskInfo.ShowLiterals", "リテラルを表示する方法です。");
				htDesc.Add("MaskInfo.SkipOptional", "True （デフォルト）を設定すると、文字の入力を許可する最初の位置まで任意のマスク位置を自動的にスキップします。");
				htDesc.Add("MaskInfo.StoredEmptyChar", "空のマスク位置を表す文字です。");
				htDesc.Add("NumericEditCalculator.ButtonFlatStyle", "ドロップダウン電卓のボタンのスタイルを決定します。");
				htDesc.Add("NumericEditCalculator.DisplayFormat", "ドロップダウン電卓内に表示される値のフォーマットに使用されるカスタム書式を指定します。");
				htDesc.Add("NumericEditCalculator.FormatOnClose", "StoredFormat の書式をドロップダウン電卓に入力される値に適用されるべきかどうかを取得または設定します。");
				htDesc.Add("NumericEditCalculator.StoredFormat", "ドロップダウン電卓内の保存される値のフォーマットに使用されるカスタム書式を指定します。");
				// NumericEditCalculator.UIStrings, like the UIStrings keys on C1DbNavigator and
				// DateEditMonthCalendar, is described as a collection of interface strings. htDesc
				// holds only that one description and none of the collection's items.
				htDesc.Add("NumericEditCalculator.UIStrings", "ユーザーインタフェース文字列のコレクションです。");
				htDesc.Add("NumericEditCalculator.UseStaticMemory", "ドロップダウン電卓の静的メモリコンテキストメニューを表示するかどうかを取得または設定します。");
				htDesc.Add("ParseInfo.CaseSensitive", "文字列比較で大文字と小文字を区別するかどうかを示す値を取得または設定します。");
				htDesc.Add("ParseInfo.CustomFormat", "カスタム書式を指定します（DateTime 型もしくは Boolean 型のみ使用されます）。");
				htDesc.Add("ParseInfo.DateTimeStyle", "日付/時刻を表す入力文字列に許可するスタイル（フラグ）を指定します。");
				htDesc.Add("ParseInfo.EmptyAsNull", "True を設定すると、空値は null 値（DbNull）と解釈されます。");
				htDesc.Add("ParseInfo.ErrorMessage", "標準のメッセージボックスや例外発生時に表示するエラーメッセージです。");
				htDesc.Add("ParseInfo.FormatType", "解析に使用される書式です。");
				htDesc.Add("ParseInfo.Inherit", "ホストコントロールからの ParseInfo プロパティの継承を管理します。");
				htDesc.Add("ParseInfo.NullText", "DbNull 値を表す文字列です。");
				htDesc.Add("ParseInfo.NumberStyle", "数値を表す入力文字列に許可するスタイル（フラグ）を指定します。");
				htDesc.Add("ParseInfo.TrimEnd", "True を設定すると、文字列に続く空白を削除します。");
				htDesc.Add("ParseInfo.TrimStart", "True を設定すると、文字列の先頭の空白を削除します。");
				htDesc.Add("PostValidation.AllowDbNull", "コントロール内に DbNull 値を入力することを可能にするかどうかを示す値を取得または設定します。");
				htDesc.Add("PostValidation.CaseSensitive", "文字列比較で大文字と小文字を区別するかどうかを示す値を取得または設定します。");
				htDesc.Add("PostValidation.ErrorMessage", "標準のメッセージボックスや例外発生時に表示するエラーメッセージです。");
				htDesc.Add("PostValidation.Inherit", "ホストコントロールからの PostValidation プロパティの継承を管理します。");
				// PostValidation.Intervals says an input value must fall in one of the intervals
				// that the ValueInterval keys below describe. Per those texts, IncludeMin and
				// IncludeMax default to True, and an unused bound counts as infinite. So an
				// interval with UseMinValue False, UseMaxValue True, MaxValue 10 and IncludeMax
				// True reads as every value up to and including 10.
				htDesc.Add("PostValidation.Intervals", "間隔のコレクションです。入力値はこれらの間隔の１つに属さなければなりません。");
				htDesc.Add("PostValidation.Validation", "検証の方法です。");
				htDesc.Add("PostValidation.Values", "入力値とのマッチングに使用する、事前に定義された値です。");
				htDesc.Add("PostValidation.ValuesExcluded", "入力値として許可されない値のリストです。");
				htDesc.Add("PreValidation.CaseSensitive", "文字列比較で大文字と小文字を区別するかどうかを示す値を取得または設定します。");
				htDesc.Add("PreValidation.CustomPlaceholders", "ワイルドカードパターンとして使用されるユーザー定義文字のコレクションです。");
				htDesc.Add("PreValidation.ErrorMessage", "標準のメッセージボックスや例外発生時に表示するエラーメッセージです。");
				htDesc.Add("PreValidation.Inherit", "ホストコントロールからの PreValidation プロパティの継承を管理します。");
				htDesc.Add("PreValidation.ItemSeparator", "PatternString 内のリスト項目を分割する文字列です。");
				htDesc.Add("PreValidation.PatternString", "検証パターンを含む文字列です。");
				// RegexOptions gets one description here. The htGetStr sentences on multiline
				// mode, single-line mode, ECMAScript behaviour, explicit captures, right-to-left
				// search and unescaped white space are each stored under their own full English
				// sentence. Characters such as ^, $ and # inside them are plain text in a C#
				// string.
				htDesc.Add("PreValidation.RegexOptions", "正規表現マッチングに関する設定です。");
				htDesc.Add("PreValidation.TrimEnd", "True を設定すると、文字列に続く空白を削除します。");
				htDesc.Add("PreValidation.TrimStart", "True を設定すると、文字列の先頭の空白を削除します。");
				htDesc.Add("PreValidation.Validation", "検証方法です。");
				htDesc.Add("ValueInterval.IncludeMax", "True （デフォルト）を設定すると、上限値を含めます（<=）。");
				htDesc.Add("ValueInterval.IncludeMin", "True （デフォルト）を設定すると、下限値を含めます（>=）。");
				htDesc.Add("ValueInterval.MaxValue", "上限値です。");
				htDesc.Add("ValueInterval.MinValue", "下限値です。");
				htDesc.Add("ValueInterval.UseMaxValue", "False （デフォルト）を設定すると、上限値は正の無限値とみなします。");
				htDesc.Add("ValueInterval.UseMinValue", "False （デフォルト）を設定すると、下限値は負の無限値とみなします。");
				// TextChanged is the one key in this block's htDesc with no type prefix. A lookup
				// of the bare name finds this single text, while a qualified key such as
				// C1TextBox.TextChanged would be a different string that never reaches it.
				htDesc.Add("TextChanged", "Text プロパティの値が変更されたときに発生します。");

				//htCat
				htCat.Add("Action", "アクション");
				// htCat maps English category names, some with a space or hyphen such as "Property
				// Changed" and "Date-Time", to Japanese names. The Korean and Chinese blocks add
				// the same ten keys, Action, Appearance, Behavior, Calendar, Data, Date-Time,
				// DropDown, Focus, Format and Property Changed, each in its own order.
				htCat.Add("Appearance", "表示");
				htCat.Add("Behavior", "動作");
				htCat.Add("Calendar", "カレンダー");
				htCat.Add("Data", "データ");
				htCat.Add("Date-Time", "日付");
				htCat.Add("DropDown", "ドロップダウン");
				htCat.Add("Focus", "フォーカス");
				htCat.Add("Format", "書式");
				htCat.Add("Property Changed", "プロパティ変更");

				//htGetStr
				htGetStr.Add("&Clear", "クリア(&C)");
				// Each & in these values stays directly before the same Latin letter that follows
				// it in the key, moved into parentheses at the end of the Japanese text. So
				// "&Clear All" keeps C marked, the same letter as "&Clear", and "&Today" keeps T.
				htGetStr.Add("&Clear All", "すべてクリア(&C)");
				htGetStr.Add("&Today", "今日(&T)");
				htGetStr.Add("(Current Culture)", "(現在のカルチャ)");
				htGetStr.Add("(empty)", "(空)");
				htGetStr.Add("(inactive)", "(選択なし)");
				htGetStr.Add("(Invariant Culture)", "(インバリアントカルチャ)");
				htGetStr.Add("(none)", "(なし)");
				// "&Static Memory" follows the same pattern with (&S) at the end, so the marked
				// letter in the value is S, as in the key. The Korean block instead puts & before
				// the first Hangul syllable, and the Chinese block uses fullwidth parentheses.
				htGetStr.Add("&Static Memory", "静的メモリ(&S)");
				// "???" maps to itself. An identical value still makes the key present, so a
				// lookup returns "???" rather than finding nothing, and the Korean and Chinese
				// blocks add the same identity pair.
				htGetStr.Add("???", "???");
				// \" puts a double quote into both key and value, so the stored key starts with a
				// quote character and only a lookup that includes those quotes matches. If the
				// text is formatted, {0} and {1} are filled by index: with arguments abc and 00-00
				// the value reads "abc" はマスクに対応していません："00-00".
				htGetStr.Add("\"{0}\" does not conform to the mask: \"{1}\".", "\"{0}\" はマスクに対応していません：\"{1}\"");
				// The navigator button descriptions are keyed with the button name in escaped
				// quotes, as in "Add row" button. The Korean and Chinese blocks key the same texts
				// as Add row button. with no quotes, and a Hashtable treats these as different
				// strings, each found only by its own exact text.
				htGetStr.Add("\"Add row\" button.", "\"行の追加\" ボタンです。");
				htGetStr.Add("\"Apply\" button.", "\"変更内容の反映\" ボタンです。");
				htGetStr.Add("\"Cancel\" button.", "\"変更のキャンセル\" ボタンです。");
				htGetStr.Add("\"Delete row\" button.", "\"行の削除\" ボタンです。");
				htGetStr.Add("\"Edit row\" button.", "\"行の編集\" ボタンです。");
				htGetStr.Add("\"First row\" button.", "\"先頭行\" ボタンです。");
				htGetStr.Add("\"Last row\" button.", "\"最終行\" ボタンです。");
				htGetStr.Add("\"Next row\" button.", "\"次の行\" ボタンです。");
				htGetStr.Add("\"Previous row\" button.", "\"前の行\" ボタンです。");
				htGetStr.Add("\"Refresh\" button.", "\"データの再取得\" ボタンです。");
				htGetStr.Add("\"Update\" button.", "\"データの更新\" ボタンです。");
				// The key has two spaces between '{0}' and Special, while the value has one space
				// before its text. Both spaces belong to the key, so a lookup written with a
				// single space finds nothing.
				htGetStr.Add("'{0}'  Special Character", "'{0}' 特殊文字");
				// The translation moves the placeholder to the front: "About {0}..." becomes "{0}
				// のバージョン情報...", so with argument X the Japanese text starts with X. Composite
				// formatting fills by index, not by position in the sentence, so this reordering
				// needs no other change.
				htGetStr.Add("About {0}...", "{0} のバージョン情報...");
				htGetStr.Add("Add row", "行の追加");
				// Both margin messages are plain sentences with no placeholders, so their values
				// come back complete from the lookup with nothing left to fill.
				htGetStr.Add("An attempt to assign negative value to a property of the Margins object.", "Margins オブジェクトのプロパティに負の値を設定しようとしています。");
				htGetStr.Add("An attempt to assign a value to Margins object greater then size of textbox.", "テキストボックスのサイズより大きい値を Margins オブジェクトに割り当てようとしています。");
				htGetStr.Add("Apply", "変更内容の反映");
				// The name C1DbNavigator maps to itself here and in the Korean and Chinese blocks,
				// so the lookup succeeds and returns the same text.
				htGetStr.Add("C1DbNavigator", "C1DbNavigator");
				htGetStr.Add("GaldaZo Data Type Conversion Error", "GaldaZo データ形式変換エラー");
				htGetStr.Add("GaldaZo Validation Error", "GaldaZo 検証エラー");
				htGetStr.Add("Cancel", "変更のキャンセル");
				// \n in this key is a line-feed character, so the key spans two lines and a lookup
				// must contain that break after GaldaZo. The value carries its own break, placed
				// after 非表示の; breaks in key and value are independent of each other.
				htGetStr.Add("Can't assign text to readonly, disabled or hidden GaldaZo\ncontrol when its Text property is not detached.", "TextDetached プロパティが False のとき、読み取り専用、無効、または非表示の\nGaldaZo コントロールにテキストを割り当てることはできません。");
				// Composite formatting lets an index repeat: {0} and {1} each occur twice in both
				// key and value, so one pair of arguments fills all four spots. With arguments
				// TypeA and TypeB, both mentions of {0} in the Japanese sentence become TypeA.
				htGetStr.Add("Cannot cast type {0} to {1}. If {0} is derived from {1}, the error can be caused by multiple copies of the assembly loaded in memory (for example, this can happen if the assembly is present both in the GAC and in the project bin directory).", "{0} 型を {1} にキャストできません。{0} が {1} から派生する場合、アセンブリの複数のコピーがメモリに読み込まれることによってエラーが発生します（例えば、アセンブリが GAC とプロジェクトの bin フォルダの両方に存在する場合に発生します）。");
				htGetStr.Add("Class {0} cannot be found.", "{0} クラスが見つかりません。");
				htGetStr.Add("Confirmation", "確認");
				htGetStr.Add("Control does not belong to the form.", "コントロールはフォームに属していません。");
				htGetStr.Add("Delete row", "行の削除");
				htGetStr.Add("Determines when PostChanges event should occur.", "PostChanges イベントをいつ発生させるかを指定します。");
				htGetStr.Add("Do you want to delete the row?", "行を削除してもよろしいですか？");
				htGetStr.Add("Edit row", "行の編集");
				htGetStr.Add("Eliminates unescaped white space from the pattern and enables comments marked with #.", "パターンからエスケープが解除された空白を削除し、# でマークされたコメントを有効にします。");
				htGetStr.Add("Empty", "空");
				htGetStr.Add("Enables ECMAScript-compliant behavior for the expression.", "式の ECMAScript 準拠の動作を有効にします。");
				htGetStr.Add("Entered value rejected by validation after parsing.", "解析後の検証によって入力値が拒絶されました。");
				htGetStr.Add("Error", "エラー");
				htGetStr.Add("Error occurred: {0}", "エラー発生：{0}");
				htGetStr.Add("First row", "先頭行");
				// The apostrophes around r and R need no escape inside a double-quoted C# string.
				// The Korean block writes \'r\' instead, and both forms store the same apostrophe
				// character.
				htGetStr.Add("Formats 'r' and 'R' are used with Single and Double types only.", "'r' および 'R' 書式は Single 型 および Double 型のみ使用します。");
				htGetStr.Add("Hexadecimal formats apply to integer numbers only.", "16進書式は整数値のみ適用されます。");
				htGetStr.Add("Increment is DbNull.", "増分は DbNull です。");
				htGetStr.Add("Indicates that '-' makes the displayed number negative.", "'-' は表示されている数が負値であることを示します。");
				htGetStr.Add("Indicates that '+' makes the displayed number positive.", "'+' は表示されている数が正値であることを示します。");
				htGetStr.Add("Indicates that a leading white-space character must be ignored during parsing.", "先頭の空白文字を解析中に無視することを示します。");
				htGetStr.Add("Indicates that CaseSensitive property is inherited.", "CaseSensitive プロパティが継承されていることを示します。");
				htGetStr.Add("Indicates that CopyWithLiterals property is inherited.", "CopyWithLiterals プロパティが継承されていることを示します。");
				htGetStr.Add("Indicates that CustomFormat property is inherited.", "CustomFormat プロパティが継承されていることを示します。");
				htGetStr.Add("Indicates that Decimal key enters a decimal separator regardless of culture settings.", "カルチャ設定に関わらず、[.]キーが小数点を入力することを示します。");
				// The dropdown-form option sentences from here on are keyed by their full English
				// text. Words such as rightEdge and OwnerControl are part of each key and must
				// match letter for letter, case included, for the Japanese value to be found.
				htGetStr.Add("Indicates that dropdown form can get input focus.", "ドロップダウンフォームが入力フォーカスを取得できることを示します。");
				htGetStr.Add("Indicates that dropdown form has constant heigth.", "ドロップダウンフォームが固定の高さを持つことをを示します。");
				htGetStr.Add("Indicates that dropdown form has constant size.", "ドロップダウンフォームが固定のサイズを持つことをを示します。");
				htGetStr.Add("Indicates that dropdown form has constant rightEdge.", "ドロップダウンフォームが固定の幅を持つことをを示します。");
				htGetStr.Add("Indicates that dropdown form will be automatically resized to fit OwnerControl rightEdge.", "ドロップダウンフォームが親コントロールの幅にフィットするよう自動的にリサイズすることを示します。");
				htGetStr.Add("Indicates that dropdown form will not be cancelled when Escape is pressed.", "[ESC]キーが押されたときにドロップダウンフォームをキャンセルしないようにすることを示します。");
				htGetStr.Add("Indicates that dropdown form will not be closed when Enter is pressed.", "[ENTER]キーが押されたときにドロップダウンフォームを閉じないようにすることを示します。");
				htGetStr.Add("Indicates that EmptyAsNull property is inherited.", "EmptyAsNull プロパティが継承されていることを示します。");
				htGetStr.Add("Indicates that ErrorMessage property is inherited from ErrorInfo.ErrorMessage property.", "ErrorInfo.ErrorMessage から ErrorMessage プロパティが継承されているかどうかを示します。");
				htGetStr.Add("Indicates that extra white space characters anywhere in the string must be ignored during parsing, except if those white space characters occur in the DateTimeFormatInfo format patterns.", "DateTimeFormatInfo 書式パターンにそれが存在する場合を除き、文字列内に含まれる余分な空白文字を解析中に無視することを示します。");
				htGetStr.Add("Indicates that extra white space characters in the middle of the string must be ignored during parsing, except if those white space characters occur in the DateTimeFormatInfo format patterns.", "DateTimeFormatInfo 書式パターンにそれが存在する場合を除き、文字列の途中にある空白文字を解析中に無視することを示します。");
				// Each of these four keys is a whole sentence naming one function key. A lookup
				// matches only identical text, so a change to any word of the English sentence
				// must be made to the key in every block that carries it, or the translation stops
				// being found.
				htGetStr.Add("Indicates that F2 enters negative infinity (-Infinity).", "[F2]キーが－∞を入力することを示します。");
				htGetStr.Add("Indicates that F3 enters positive infinity (+Infinity).", "[F3]キーが＋∞を入力することを示します。");
				htGetStr.Add("Indicates that F4 enters the \"not a number\" value (NaN).", "[F4]キーが\"非数値\"（NaN）を入力することを示します。");
				htGetStr.Add("Indicates that F9 toggles the sign of the displayed number.", "[F9]キーが表示されている数値の符号を切り替えることを示します。");
				htGetStr.Add("Indicates that FormatType property is inherited.", "FormatType プロパティが継承されていることを示します。");
				htGetStr.Add("Indicates that leading white space characters must be ignored during parsing, except if those white space characters occur in the DateTimeFormatInfo format patterns.", "DateTimeFormatInfo 書式パターンにそれが存在する場合を除き、文字列の先頭にある空白文字を解析中に無視することを示します。");
				htGetStr.Add("Indicates that none of special keys are used in the NumericInput mode.", "NumericInput モードにて特殊キーを使用しないことを示します。");
				htGetStr.Add("Indicates that none of the bit styles are allowed.", "いずれのスタイルも許可されないことを示します。");
				htGetStr.Add("Indicates that none of the dropdown form options are selected.", "ドロップダウンフォームのオプションが選択されていないことを示します。");
				htGetStr.Add("Indicates that none of the properties are inherited.", "どのプロパティも継承されていないことを示します。");
				htGetStr.Add("Indicates that NullText property is inherited.", "NullText プロパティが継承されていることを示します。");
				htGetStr.Add("Indicates that the default formatting options must be used.", "デフォルトの書式オプションが使用されることを示します。");
				htGetStr.Add("Indicates that the numeric string can be in exponential notation.", "数値の文字列で指数を表すことができることを示します。");
				htGetStr.Add("Indicates that the numeric string can have a decimal point.", "数値の文字列に小数点を含めることができることを示します。");
				htGetStr.Add("Indicates that the numeric string can have a leading sign.", "数値の文字列の先頭に記号を含めることができることを示します。");
				htGetStr.Add("Indicates that the numeric string can have a trailing sign.", "数値の文字列の最後に記号を含めることができることを示します。");
				htGetStr.Add("Indicates that the numeric string can have group separators.", "数値の文字列に桁区切りを含めることができることを示します。");
				htGetStr.Add("Indicates that the numeric string can have hexadecimal digits A-F and a-f.", "数値の文字列に16進数の A-F および a-f を含めることができることを示します。");
				htGetStr.Add("Indicates that the numeric string can have one pair of parentheses enclosing the number.", "数値の文字列で数値を括弧で括ることができることを示します。");
				htGetStr.Add("Indicates that the numeric string is parsed as currency if it contains a currency symbol.", "通貨記号を含む数値の文字列を通貨と解釈することを示します。");
				htGetStr.Add("Indicates that the X key starts entry of the exponent part in scientific-notation numbers.", "[X]キーが指数表記における指数部の項目を開始することを示します。");
				htGetStr.Add("Indicates that trailing white space characters must be ignored during parsing, except if those white space characters occur in the DateTimeFormatInfo format patterns.", "DateTimeFormatInfo 書式パターンにそれが存在する場合を除き、文字列の最後にある空白文字を解析中に無視することを示します。");
				htGetStr.Add("Indicates that trailing white-space character must be ignored during parsing.", "最後の空白文字を解析中に無視することを示します。");
				htGetStr.Add("Indicates that TrimEnd property is inherited.", "TrimEnd プロパティが継承されていることを示します。");
				htGetStr.Add("Indicates that TrimStart property is inherited.", "TrimStart プロパティが継承されていることを示します。");
				// Long keys such as this one cost only hashing time. The Hashtable hashes the
				// whole string and then compares it in full against candidates, so length affects
				// speed, not which entry a lookup returns.
				htGetStr.Add("Indicates that, if the parsed string contains only the time and not the date, the date with year = 1, month = 1, and date = 1 is assumed. Otherwise, the current date is assumed.", "もし解析文字列が時刻だけで日付を含まない場合、日付は１年１月１日であると仮定することを示します。False の場合は現在の日付であると仮定されます。");
				htGetStr.Add("Item separator cannot be an empty string.", "項目のセパレータを空文字にすることはできません。");
				htGetStr.Add("Last row", "最終行");
				htGetStr.Add("Localizable interface string.", "インタフェース文字列のローカライズ用です。");
				// The & here sits before the {0} placeholder, so after formatting it precedes the
				// first character of the first argument: with arguments 2 and 15 the text becomes
				// M&2 = 15, marking 2. The Japanese value equals the key, and the Korean and
				// Chinese blocks keep the same identity pair.
				htGetStr.Add("M&{0} = {1}", "M&{0} = {1}");
				htGetStr.Add("Multiline mode. Changes the meaning of ^ and $ so they match at the beginning and end, respectively, of any line, and not just the beginning and end of the entire string.", "複数行モードを指定します。^ と $ の意味を変更して、文字列全体の先頭と末尾だけでなく、任意の行の先頭と末尾にもそれぞれが一致するようにします。");
				htGetStr.Add("Next row", "次の行");
				htGetStr.Add("No", "いいえ");
				htGetStr.Add("No buttons.", "ボタンを表示しません。");
				htGetStr.Add("Nothing (null) cannot be converted to any type.", "Null 値を任意の型に変換することができません。");
				htGetStr.Add("Null value is not allowed for this field.", "このフィールドに Null 値を割り当てることはできません。");
				// The placeholder is wrapped in added words: with argument 25 the value becomes (全
				// 25 行). The Korean block gives {0}의 and the Chinese block 的 {0} for this same
				// key.
				htGetStr.Add("of {0}", "(全 {0} 行)");
				// On and Off map to themselves in this block, so a Japanese lookup returns the
				// English words unchanged.
				htGetStr.Add("Off", "Off");
				htGetStr.Add("On", "On");
				// The key breaks onto three lines with \n, and only the same breaks match it,
				// while the value has none. The value orders the placeholders {2}, {0}, {1}, and
				// formatting fills by index. With arguments abc, Int32 and N2 it reads 解析エラー：N2
				// 書式を使用して、"abc" を目的の Int32 型に変換することができません。
				htGetStr.Add("Parsing error: Value \"{0}\" cannot be converted\nto the destination type {1}\nusing format \"{2}\".", "解析エラー：{2} 書式を使用して、\"{0}\" を目的の {1} 型に変換することができません。");
				htGetStr.Add("Placeholders with empty LookupChars are not allowed.", "LookupChars が空のプレースホルダは許可されません。");
				htGetStr.Add("Placeholders with empty PlaceHolder char are not allowed.", "PlaceHolder 文字が空のプレースホルダは許可されません。");
				htGetStr.Add("Previous row", "前の行");
				htGetStr.Add("PromptChar must be a printable character.", "プロンプト文字は印刷可能な文字でなければなりません。");
				htGetStr.Add("Property {0} is not found in the control.", "{0} プロパティがコントロール内に見つかりません。");
				htGetStr.Add("Refresh", "データの再取得");
				htGetStr.Add("Row:", "行：");
				// "Set M&{0}" becomes "M&{0} をセット", so the & still comes right before the first
				// character of the argument: with argument 3 the text becomes M&3 をセット, marking 3.
				htGetStr.Add("Set M&{0}", "M&{0} をセット");
				htGetStr.Add("Setting Value cancelled by the DataSource.", "データソースによって設定値がキャンセルされました。");
				htGetStr.Add("Show button to start a modal dialog.", "モーダルダイアログボタンを表示します。");
				htGetStr.Add("Show dropdown button.", "ドロップダウンボタンを表示します。");
				htGetStr.Add("Show up/down buttons.", "[アップ]/[ダウン]ボタンを表示します。");
				// \\ is an escaped backslash, so this key and value contain a backslash followed
				// by the letter n, not a line break. The Korean and Chinese blocks write \n in the
				// same spot, which stores a real line feed, so their key is a different string
				// from this one.
				htGetStr.Add("Specifies single-line mode. Changes the meaning of the dot (.) so it matches every character (instead of every character except\\n).", "単一行モードを指定します。\\n 以外の任意の文字ではなく、すべての文字と一致するようにピリオド (.) の意味を変更します。");
				htGetStr.Add("Specifies that no options are set.", "オプションが何も設定されないことを指定します。");
				// Parentheses, angle brackets and question marks are ordinary characters here.
				// Only braces matter to composite formatting, and this sentence has none, so
				// (?<name>...) and (?:...) come back exactly as written.
				htGetStr.Add("Specifies that the only valid captures are explicitly named or numbered groups of the form (?<name>...). This allows parentheses to act as noncapturing groups without the syntactic clumsiness of (?:...).", "明示的に名前または番号を指定された (?<name>...) の形式のグループだけが有効なキャプチャであることを指定します。これにより、名前のない括弧は表現 (?:...) に構文上の間違いがなくても、非キャプチャグループとして機能するようになります。");
				htGetStr.Add("Specifies that the search will be from right to left instead of from left to right.", "検索が左から右ではなく右から左に行われるように指定します。");
				htGetStr.Add("String does not conform to specified Wildcard pattern(s).", "指定されたワイルドカードパターンに文字列が一致しません。");
				htGetStr.Add("String does not match the specified Regular expression.", "指定された正規表現に文字列が一致しません。");
				htGetStr.Add("String not found in the ExactList.", "ExactList 内に文字列が見つかりません。");
				htGetStr.Add("String rejected by validation before parsing.", "解析前の検証によって文字列が拒絶されました。");
				// Both placeholders survive the translation in their original order: with
				// arguments 12345 and 00-00 the text becomes "12345" はマスクとして長すぎます："00-00".
				htGetStr.Add("The content \"{0}\" is too long for the mask: \"{1}\".", "\"{0}\" はマスクとして長すぎます：\"{1}\"");
				htGetStr.Add("The control must implement IGaldaZoControl interface.", "コントロールは IGaldaZoControl インタフェースを実装しなければなりません。");
				htGetStr.Add("The entered string cannot be parsed.", "入力文字列は解析できません。");
				htGetStr.Add("The placeholder '{0}' is reserved as a special character.", "'{0}' プレースホルダは特殊文字として予約されています。");
				htGetStr.Add("The value is not allowed, excluded from range.", "値は許容されず、範囲から除外されます。");
				htGetStr.Add("The value is out of range or does not belong to the list of possible values.", "値は範囲外か、利用可能な値のリストに属していません。");
				htGetStr.Add("There are duplicate placeholders in the collection.", "コレクション内に重複するプレースホルダがあります。");
				htGetStr.Add("Today: {0}", "今日：{0}");
				htGetStr.Add("TypeConverter not found for the type \"{0}\".", "TypeConverter が \"{0}\" 型に見つかりません");
				// In this key \n ends the first sentence, so the lookup must carry that break,
				// while the value runs its two sentences together without one. The Korean and
				// Chinese blocks key the same message with a space in place of the break.
				htGetStr.Add("Unable to convert ValueOnError to the destination type.\nErrorInfo.ValueOnError will be set to DbNull.", "ValueOnError を目的の型に変換することはできません。ErrorInfo.ValueOnError には DbNull が設定されています。");
				htGetStr.Add("Unable to format value: \"{0}\".", "書式値として使用できません：\"{0}\".");
				htGetStr.Add("Update", "データの更新");
				htGetStr.Add("Value Collection Editor", "値コレクションエディタ");
				// \" quotes surround both the {0} placeholder and the format sample left, right,
				// top, bottom, and the sample stays in English inside the Japanese value. With
				// argument 1,2 the message opens with "1,2" は不正なマージンです。
				htGetStr.Add("Wrong margins: \"{0}\". They should be specified in the format: \"left, right, top, bottom\".", "\"{0}\" は不正なマージンです。それらは、\"left, right, top, bottom\"の形式で指定されなければなりません。");
				htGetStr.Add("Yes", "はい");

				htGetStr.Add("Used object is null or has invalid type. C1RadioGroup can contain only RadioButton controls.", "[tbd]");
				htGetStr.Add("Text length exceeds MaxLength.", "[tbd]");
			}
/* END JP */
//ko-kr
/* START KO */

			if (locale.StartsWith("ko"))
			{
				// The Korean block adds categories first, then messages, then descriptions, an
				// order unlike the Japanese one. Since the tables are Hashtables, the order of Add
				// calls changes nothing that a lookup returns. The block adds the same ten
				// category keys as the Japanese block, each again subject to the duplicate-key
				// exception.
				htCat.Add("Data", "데이터");
				htCat.Add("Calendar", "달력");
				htCat.Add("Format", "형식");
				htCat.Add("Date-Time", "날짜-시간");
				htCat.Add("Property Changed", "속성이 변경됨");
				htCat.Add("Appearance", "외관");
				htCat.Add("Behavior", "행동");
				// DropDown maps to itself, so a Korean lookup of that category returns the English
				// word; the Chinese block translates the same key.
				htCat.Add("DropDown", "DropDown");
				htCat.Add("Focus", "초점");
				htCat.Add("Action", "실행");

				// Korean htGetStr entries follow the same rule as the Japanese ones: each key is
				// the full English text, and the value is what a lookup returns. The entries are
				// listed in an order unrelated to the English text, which makes no difference to
				// the table.
				htGetStr.Add("Indicates that none of the bit styles are allowed.", "어떠한 비트 스타일도 허용되지 않음을 나타냅니다.");
				htGetStr.Add("Indicates that the X key starts entry of the exponent part in scientific-notation numbers.", "X 키가 과학적-표기법 숫자의 지수 부분을 입력하기 시작했음을 나타냅니다.");
				htGetStr.Add("Indicates that the numeric string can be in exponential notation.", "숫자 문자열이 지수 표시 일 수 있다는 것을 나타냅니다.");
				// This key has a space between GaldaZo and control where the Japanese key has a
				// line break. The two are different strings, so each block answers only a lookup
				// that uses its own form.
				htGetStr.Add("Can't assign text to readonly, disabled or hidden GaldaZo control when its Text property is not detached.", "GaldaZo 컨트롤의 Text 속성이 분리되지 않았을 경우에, 읽기 전용이나 비활성화 또는 숨은 GaldaZo 컨트롤에는 텍스트를 할당 할 수 없다.");
				htGetStr.Add("No", "아니오");
				// This key carries no line breaks. The value orders the placeholders {0}, {2},
				// {1}; filled by index with abc, Int32 and N2, it reads 구문 해석 에러: 값 "abc"은 형식
				// "N2"을 사용하여 목적 타입 Int32로 변환될 수 없습니다.
				htGetStr.Add("Parsing error: Value \"{0}\" cannot be converted to the destination type {1} using format \"{2}\".", "구문 해석 에러: 값 \"{0}\"은 형식 \"{2}\"을 사용하여 목적 타입 {1}로 변환될 수 없습니다.");
				// Button descriptions in this block are keyed as Delete row button. and so on,
				// with no quotes around the name. The plain button names, such as Delete row, are
				// separate keys of their own.
				htGetStr.Add("Delete row button.", "열 버튼을 삭제합니다.");
				htGetStr.Add("Indicates that the numeric string can have a decimal point.", "숫자 문자열이 소수점을 가질 수 있음을 나타냅니다.");
				htGetStr.Add("Show up/down buttons.", "Up/Down 버튼을 표시합니다.");
				htGetStr.Add("Indicates that F9 toggles the sign of the displayed number.", " F9이 표시된 숫자의 음양 부호를 전환함을 나타냅니다.");
				// Here & precedes the first Hangul syllable rather than a Latin letter in
				// parentheses, the form also used for &지우기, &오늘 and &모두 지우기 below. Each of these
				// values still holds exactly one &.
				htGetStr.Add("&Static Memory", "&고정 메모리");
				htGetStr.Add("Indicates that F4 enters the \"not a number\" value (NaN).", "F4는 \"숫자가 아닌\" 값(NaN)을 입력함을 나타냅니다.");
				htGetStr.Add("There are duplicate placeholders in the collection.", "모음 안에 중복된 자리표시자가 있습니다.");
				htGetStr.Add("Indicates that the numeric string can have hexadecimal digits A-F and a-f.", "숫자 문자열에 16진수 숫자(A-F 및 a-f)가 있을 수 있다는 것을 나타냅니다.");
				htGetStr.Add("Wrong margins: \"{0}\". They should be specified in the format: \"left, right, top, bottom\".", "잘못된 여백: \"{0}\". 다음 형식으로 지정되어야 합니다: \"왼쪽, 오른쪽, 상단, 하단\".");
				htGetStr.Add("Add row button.", "열 버튼 추가");
				htGetStr.Add("Indicates that dropdown form has constant rightEdge.", "드롭다운 양식에 상수 rightEdge가 있음을 나타냅니다.");
				// C1DbNavigator again maps to itself, as in the Japanese block.
				htGetStr.Add("C1DbNavigator", "C1DbNavigator");
				htGetStr.Add("Unable to convert ValueOnError to the destination type. ErrorInfo.ValueOnError will be set to DbNull.", "ValueOnError을 목적 유형으로 변환할 수 없습니다. ErrorInfo.ValueOnError는 DbNull으로 설정될 것 입니다.");
				htGetStr.Add("On", "On");
				htGetStr.Add("Entered value rejected by validation after parsing.", "입력된 값이 구문 해석 후 검증과정에서 거부되었습니다.");
				htGetStr.Add("The placeholder '{0}' is reserved as a special character.", "이 자리표시자는 '{0}' 특별 문자를 할당하도록 예약되어 있습니다.");
				htGetStr.Add("&Clear", "&지우기");
				htGetStr.Add("Indicates that FormatType property is inherited.", "FormatType 속성을 상속받았는지를 나타냅니다.");
				htGetStr.Add("GaldaZo Validation Error", "GaldaZo 검증 오류");
				htGetStr.Add("Update button.", "버튼 업데이트.");
				htGetStr.Add("Refresh button.", "새로고침 버튼.");
				htGetStr.Add("Do you want to delete the row?", "이 열을 지금 삭제하시겠습니까?");
				htGetStr.Add("Null value is not allowed for this field.", "이 필드에 Null값은 허용되지 않습니다.");
				htGetStr.Add("First row", "첫번째 열");
				htGetStr.Add("The control must implement IGaldaZoControl interface.", "해당 컨트롤은 IGaldaZoControl 인터페이스를 구현해야 합니다.");
				// (none) maps to itself in this block, so a Korean lookup returns the English word
				// in parentheses, while (empty) and (inactive) get Korean text.
				htGetStr.Add("(none)", "(none)");
				htGetStr.Add("Delete row", "열 삭제");
				htGetStr.Add("Specifies that no options are set.", "옵션이 설정되지 않았음을 지정합니다.");
				htGetStr.Add("Control does not belong to the form.", "컨트롤은 이 양식에 속하지 않는다.");
				htGetStr.Add("Indicates that extra white space characters in the middle of the string must be ignored during parsing, except if those white space characters occur in the DateTimeFormatInfo format patterns.", "문자열 가운데 있는 추가 공백 문자는, 그 공백 문자가 DateTimeFormatInfo 형식 패턴 내에서 발생하는 경우를 제외하고는, 구문 해석 중에는 무시됩니다.");
				htGetStr.Add("Setting Value cancelled by the DataSource.", "DataSource에 의해 취소된 Value를 설정.");
				htGetStr.Add("Error", "오류");
				htGetStr.Add("Localizable interface string.", "현지화 할 수 있는 인터페이스 문자열.");
				htGetStr.Add("An attempt to assign negative value to a property of the Margins object.", "Margins 객체의 속성에 음수를 할당하려는 시도.");
				htGetStr.Add("Cancel button.", "취소 버튼.");
				htGetStr.Add("Indicates that the numeric string can have a leading sign.", "숫자 문자열의 시작위치에 기호가 존재할 수 있는지를 나타냅니다.");
				htGetStr.Add("String rejected by validation before parsing.", "구문 해석 전에 검증에 의해 거부된 문자열.");
				htGetStr.Add("Indicates that the numeric string can have group separators.", "숫자 문자열에 그룹 구분자가 있을 수 있는지를 나타냅니다.");
				htGetStr.Add("Apply button.", "적용 버튼.");
				htGetStr.Add("Indicates that the numeric string can have one pair of parentheses enclosing the number.", "해당 숫자 문자열에 숫자를 둘러싸는 한 쌍의 괄호가 있을 수 있는지를 나타냅니다.");
				htGetStr.Add("PromptChar must be a printable character.", "PromptChar는 프린트 가능한 문자이어야 합니다.");
				// The Korean sentence also uses {0} and {1} twice each, so the same two arguments
				// fill all four places, as in the Japanese sentence for this message.
				htGetStr.Add("Cannot cast type {0} to {1}. If {0} is derived from {1}, the error can be caused by multiple copies of the assembly loaded in memory (for example, this can happen if the assembly is present both in the GAC and in the project bin directory).", "유형 {0}을 {1}로 캐스트 할 수 없습니다. 만일 {0}이 {1}에서 파생되었다면, 이 오류는 메모리에 로딩 된 여러 복사본에 의해 발생될 수 있습니다 (예를 들면, 해당 어셈블리가 GAC 와 프로젝트 bin 디렉터리 내 모두 존재할 경우 발생할 수 있습니다).");
				htGetStr.Add("Indicates that dropdown form can get input focus.", "드롭다운 양식에 초점이 있을 수 있음을 나타냅니다.");
				htGetStr.Add("Apply", "적용");
				htGetStr.Add("Indicates that dropdown form has constant size.", "드롭다운 양식이 일정한 크기를 가지고 있음을 나타냅니다.");
				htGetStr.Add("The content \"{0}\" is too long for the mask: \"{1}\".", "\"{0}\"의 내용은 이 마스크에는 너무 깁니다: \"{1}\".");
				htGetStr.Add("Value Collection Editor", "값 모음 편집기");
				htGetStr.Add("Indicates that the default formatting options must be used.", "기본 형식 옵션이 사용되어야 하는지를 나타냅니다.");
				// Korean places the placeholder first: with argument 25 the value becomes 25의.
				htGetStr.Add("of {0}", "{0}의");
				htGetStr.Add("(inactive)", "(비활성)");
				htGetStr.Add("Off", "끄기");
				htGetStr.Add("Item separator cannot be an empty string.", "항목 구분자 빈 문자열이 될 수 없습니다.");
				htGetStr.Add("Indicates that TrimStart property is inherited.", "TrimStart 속성이 상속되었음을 나타냅니다.");
				// The placeholder moves to the front again: About {0}... becomes {0}에 관하여..., so
				// with argument X the text begins with X and keeps the trailing three dots.
				htGetStr.Add("About {0}...", "{0}에 관하여...");
				htGetStr.Add("Indicates that '+' makes the displayed number positive.", "+'가 표시된 숫자를 양수로 만들어줌을 나타냅니다.");
				htGetStr.Add("Multiline mode. Changes the meaning of ^ and $ so they match at the beginning and end, respectively, of any line, and not just the beginning and end of the entire string.", "여러줄 모드. ^과 $의 의미를 변경하여 각각 모든 줄의 처음과 끝에 해당하며, 단지 전체 문자열의 처음과 끝이라는 뜻이 아니라는 것을 의미합니다.");
				htGetStr.Add("Indicates that trailing white space characters must be ignored during parsing, except if those white space characters occur in the DateTimeFormatInfo format patterns.", "공백 문자가 DateTimeFormatInfo 형식 패턴 내에서 발생하는 경우를 제외하고는, 맨 끝에 위치한 공백문자는 구문 해석 중에 무시해야 함을 나타냅니다.");
				htGetStr.Add("Indicates that the numeric string is parsed as currency if it contains a currency symbol.", "숫자 문자열에 통화 기호가 포함된 경우 그것은 통화로 구문 해석이 됨을 나타냅니다.");
				htGetStr.Add("Placeholders with empty LookupChars are not allowed.", " 빈 LookupChars이 있는 자리표시자는 허용되지 않는다.");
				htGetStr.Add("(Invariant Culture)", "(불변 컬처)");
				htGetStr.Add("Indicates that dropdown form will not be cancelled when Escape is pressed.", "Escape을 누를 때 드롭다운 양식이 취소하지 않음을 나타냅니다.");
				htGetStr.Add("Indicates that extra white space characters anywhere in the string must be ignored during parsing, except if those white space characters occur in the DateTimeFormatInfo format patterns.", "공백 문자가 DateTimeFormatInfo 형식 패턴 내에서 발생하는 경우를 제외하고는, 문자열 내 있는 모든 추가 공백 문자는 구문 해석 중에 무시해야 함을 나타냅니다.");
				htGetStr.Add("Next row button.", "다음 열 버튼.");
				htGetStr.Add("Show dropdown button.", "드롭다운 버튼 보기.");
				htGetStr.Add("Indicates that none of the properties are inherited.", "속성 중 어느것도 상속되지 않았음을 나타냅니다.");
				htGetStr.Add("Determines when PostChanges event should occur.", "PostChanges 이벤트가 언제 발생해야 할지 결정합니다.");
				htGetStr.Add("Indicates that the numeric string can have a trailing sign.", "숫자 문자열 끝부분에 기호를 넣을 수 있음을 나타냅니다.");
				htGetStr.Add("Enables ECMAScript-compliant behavior for the expression.", "해당 수식에 대해 ECMAScript을 준수하는 행동을 활성화 합니다.");
				htGetStr.Add("Indicates that leading white space characters must be ignored during parsing, except if those white space characters occur in the DateTimeFormatInfo format patterns.", "공백 문자가 DateTimeFormatInfo 형식 패턴 내에서 발생하는 경우를 제외하고는, 시작 위치에 있는 공백 문자는 구문 해석 중에 무시해야 함을 나타냅니다.");
				htGetStr.Add("Indicates that, if the parsed string contains only the time and not the date, the date with year = 1, month = 1, and date = 1 is assumed. Otherwise, the current date is assumed.", "만일 구문 해석된 문자열에 시간만 있고 날짜는 없는 경우, 년도=1, 달=1, 그리고 날짜=1을 가정함을 나타냅니다. 그렇지 않을 경우, 현재 날짜를 가정합니다.");
				htGetStr.Add("(empty)", "(비어있음)");
				htGetStr.Add("Indicates that a leading white-space character must be ignored during parsing.", "문자열 시작부분에 있는 공백문자는 구문 해석 실행 중에 무시되어야 한다는 것을 나타냅니다.");
				htGetStr.Add("The entered string cannot be parsed.", "입력된 문자열은 구문 해석될 수 없습니다.");
				htGetStr.Add("Indicates that ErrorMessage property is inherited from ErrorInfo.ErrorMessage property.", "ErrorMessage 속성이 ErrorInfo.ErrorMessage 속성으로부터 상속받았음을 나타냅니다.");
				htGetStr.Add("Indicates that none of the dropdown form options are selected.", "드롭다운 양식 옵션이 하나도 선택되지 않았음을 나타냅니다.");
				htGetStr.Add("Indicates that CopyWithLiterals property is inherited.", "CopyWithLiterals 속성이 상속되었음을 나타냅니다.");
				htGetStr.Add("Eliminates unescaped white space from the pattern and enables comments marked with #.", "패턴에서 남아있는 공백을 제거하고 # 기호로 표시된 코멘트를 활성화 합니다.");
				htGetStr.Add("???", "???");
				htGetStr.Add("String does not conform to specified Wildcard pattern(s).", "지정한 와일드 카드 패턴에 부합하지 않는 문자열.");
				htGetStr.Add("'{0}'  Special Character", "{0}'  특수 문자");
				htGetStr.Add("Indicates that dropdown form has constant heigth.", "드롭다운 양식이 일정한 높이라는 것을 나타냅니다.");
				htGetStr.Add("TypeConverter not found for the type \"{0}\".", "\"{0}\" 타입에 대한 TypeConverter을 찾을 수 없습니다.");
				htGetStr.Add("Indicates that NullText property is inherited.", "NullText 속성이 상속되지 않았다는 것을 나타냅니다.");
				// Here \n is an escape for a real line feed, so this key holds a line break
				// between except and the closing parenthesis, unlike the backslash-n pair in the
				// Japanese key. The value contains the same line feed inside its parentheses.
				htGetStr.Add("Specifies single-line mode. Changes the meaning of the dot (.) so it matches every character (instead of every character except\n).", "한 줄 모드를 나타내며, 점(.)의 의미를 변경시켜서 모든 문자와 일치하게 만든다(\n을 제외한 모든 문자 대신).");
				htGetStr.Add("Indicates that TrimEnd property is inherited.", "TrimEnd 속성이 상속되었음을 나타냅니다.");
				htGetStr.Add("Indicates that dropdown form will be automatically resized to fit OwnerControl rightEdge.", "드롭다운 양식이 OwnerControl rightEdge에 맞게 자동으로 크기가 조절될 것이라는 것을 나타냅니다.");
				htGetStr.Add("Hexadecimal formats apply to integer numbers only.", "16진수 형식은 정수에만 적용됩니다.");
				htGetStr.Add("&Today", "&오늘");
				htGetStr.Add("Add row", "열 추가");
				htGetStr.Add("Class {0} cannot be found.", "클래스 {0}을 찾을 수 없습니다.");
				htGetStr.Add("Cancel", "취소");
				htGetStr.Add("No buttons.", "버튼 없음.");
				htGetStr.Add("The value is out of range or does not belong to the list of possible values.", "이 값은 범위 밖이거나 가능한 값의 목록에 속하지 않습니다.");
				htGetStr.Add("(Current Culture)", "(현재 컬처)");
				// The key is two English sentences joined by a full stop and a space, and both
				// belong to what a lookup must match.
				htGetStr.Add("Used object is null or has invalid type. C1RadioGroup can contain only RadioButton controls.", "사용된 객체가 null 이거나 잘못된 타입입니다. C1RadioGroup은 RadioButton 컨트롤만 포함할 수 있습니다.");

				htGetStr.Add("Edit row", "열 편집");
				htGetStr.Add("Indicates that Decimal key enters a decimal separator regardless of culture settings.", "Decimal 키는 컬처 설정에 관계없이 소수점 구분기호 하나를 입력함을 나타냅니다.");
				htGetStr.Add("Specifies that the search will be from right to left instead of from left to right.", "검색이 왼쪽에서 오른쪽 대신 오른쪽에서 왼쪽 순서로 실행됨을 지정합니다.");
				htGetStr.Add("Next row", "다음 열");
				htGetStr.Add("Unable to format value: \"{0}\".", "\"{0}\" 값을 포맷할 수 없습니다.");
				htGetStr.Add("GaldaZo Data Type Conversion Error", "GaldaZo 데이터 타입 변환 에러");
				htGetStr.Add("String not found in the ExactList.", "ExactList 에서 문자열을 찾을 수 없습니다.");
				htGetStr.Add("Edit row button.", "문자 편집 버튼.");
				htGetStr.Add("Nothing (null) cannot be converted to any type.", "없음(null)은 어느 타입으로도 전환될 수 없습니다.");
				htGetStr.Add("Indicates that EmptyAsNull property is inherited.", "EmptyAsNull 속성이 상속되었음을 나타냅니다.");
				htGetStr.Add("String does not match the specified Regular expression.", "문자열이 지정한 정규식과 일치하지 않습니다.");
				htGetStr.Add("Last row button.", "마지막 열 버튼.");
				htGetStr.Add("Indicates that none of special keys are used in the NumericInput mode.", "NumericInput 모드에서는 특수 키가 하나도 사용되지 않았음을 나타냅니다.");
				// This key has no quotes around {0}, unlike the Japanese key for the same message,
				// so the two are separate strings. The placeholders keep their order; filled with
				// abc and 00-00, the text reads abc 은 마스크 "00-00"과 일치하지 않습니다.
				htGetStr.Add("{0} does not conform to the mask: \"{1}\".", "{0} 은 마스크 \"{1}\"과 일치하지 않습니다.");
				htGetStr.Add("Indicates that CustomFormat property is inherited.", "CustomFormat 속성이 상속되었음을 나타냅니다.");
				htGetStr.Add("An attempt to assign a value to Margins object greater then size of textbox.", "Margins 객체에 텍스트 상자의 크기보다 큰 값을 할당하려는 시도");
				htGetStr.Add("Indicates that F2 enters negative infinity (-Infinity).", "F2는 음의 무한수(-무한대)를 입력함을 나타냅니다.");
				htGetStr.Add("Indicates that trailing white-space character must be ignored during parsing.", "가장 끝부분에 위치한 공백 문자는 구문 해석 실행 시 무시되어야 함을 나타냅니다.");
				htGetStr.Add("Previous row button.", "이전 열 버튼.");
				htGetStr.Add("Indicates that dropdown form will not be closed when Enter is pressed.", "Enter를 누를 때 드롭다운 양식이 닫히지 않음을 나타냅니다.");
				htGetStr.Add("First row button.", "첫번째 열 버튼.");
				htGetStr.Add("Placeholders with empty PlaceHolder char are not allowed.", "빈 PlaceHolder 문자가 있는 자리표시자는 허용되지 않는다.");
				htGetStr.Add("Empty", "비어있음");
				htGetStr.Add("Indicates that CaseSensitive property is inherited.", "CaseSensitive 속성이 상속되었음을 나타냅니다.");
				htGetStr.Add("Text length exceeds MaxLength.", "텍스트 길이가 MaxLength을 초과합니다.");
				htGetStr.Add("Yes", "예");
				// \' is a valid escape for an apostrophe in a C# string, so \'r\' stores the same
				// characters as 'r'. The key, written without escapes, is the same text as the
				// Japanese key.
				htGetStr.Add("Formats 'r' and 'R' are used with Single and Double types only.", "형식 \'r\'과 \'R\' 은 오직 Single 및 Double 타입에서만 사용됩니다.");
				htGetStr.Add("Property {0} is not found in the control.", "{0} 속성을 컨트롤에서 찾을 수 없습니다.");
				htGetStr.Add("Indicates that F3 enters positive infinity (+Infinity).", "F3가 양수 무한을(+무한대) 입력함을 나타냅니다.");
				// The M&{0} = {1} pair maps to itself here as well, so formatting gives the same
				// result as in the Japanese block.
				htGetStr.Add("M&{0} = {1}", "M&{0} = {1}");
				htGetStr.Add("Confirmation", "확인 ");
				htGetStr.Add("Row:", "열:");
				// \xa0 stores U+00A0, a no-break space, before (?:...). A C# \x escape reads up to
				// four hex digits, so it ends here only because the next character, an opening
				// parenthesis, is not a hex digit. A digit or a letter a to f placed right after
				// it would change the stored character.
				htGetStr.Add("Specifies that the only valid captures are explicitly named or numbered groups of the form (?<name>...). This allows parentheses to act as noncapturing groups without the syntactic clumsiness of (?:...).", "유일하게 유효한 캡처는 이 양식을 명시적으로 명명하였거나 번호붙인 그룹이다(?<name>...). 이렇게 하면 괄호기호가 \xa0(?:...)와 같은 문법적인 문제 없이 비캡쳐(noncapturing) 그룹으로 동작할 수 있다.");
				htGetStr.Add("Refresh", "새로고침");
				htGetStr.Add("Error occurred: {0}", "에러 발생: {0}");
				htGetStr.Add("Previous row", "이전 열");
				htGetStr.Add("Increment is DbNull.", "DbNull의 증가");
				// \'-\' again stores a plain apostrophe on each side of the minus sign; the escape
				// changes nothing in the stored text compared with writing the apostrophes bare.
				htGetStr.Add("Indicates that '-' makes the displayed number negative.", "이 \'-\' 은 표시된 숫자를 음수로 만든다는 것을 나타냅니다.");
				htGetStr.Add("Show button to start a modal dialog.", "모델 대화상자를 시작하는 Show 버튼");
				htGetStr.Add("Last row", "마지막 열");
				htGetStr.Add("The value is not allowed, excluded from range.", "이 값은 범위 외이며, 허용되지 않는 값입니다.");
				// Set M&{0} becomes M&{0} 설정, so the & stays right before the argument: with
				// argument 3 the text reads M&3 설정.
				htGetStr.Add("Set M&{0}", "M&{0} 설정");
				htGetStr.Add("&Clear All", "&모두 지우기");
				htGetStr.Add("Today: {0}", "오늘: {0}");
				htGetStr.Add("Update", "업데이트");

				// The Korean descriptions use the same dotted Type.Member keys as the Japanese
				// block, in a scattered order that the table ignores. Keys with no Korean entry,
				// such as the bare TextChanged, are simply absent after a Korean call.
				htDesc.Add("C1Label.NullText", "DbNull 값을 나타내는 문자열.");
				htDesc.Add("Margins.Left", "왼쪽 여백을 가져오거나 설정한다(픽셀 단위)");
				htDesc.Add("C1DbNavigator.MoveDelayFirst", "다음/이전 버튼을 누르고 자동 스크롤이 시작되기 전의 시간 간격(밀리 초 단위)");
				htDesc.Add("C1NumericEdit.FormatType", "형식의 방법을 결정하는 열거 값으로, 표준 .NET 형식 지정자, 사용자 지정 및 프로그래밍 형식을 포함합니다.");
				htDesc.Add("ErrorInfo.ValueOnErrorIsDbNull", "ValueOnError을 DbNull로 설정하는데 사용되는 불(Boolean) 속성(설계시에만 필요).");
				htDesc.Add("C1TextBox.CurrentTimeZone", "True 인 경우, 이 컨트롤에 저장된 Value는 현재 시간대이다; 그렇지 않다면, 이 Value는 GMTOffset 속성에 의해 정의 된 시간대로 조정됩니다.");
				htDesc.Add("C1DbNavigator.HorizontalIndent", "경계와 버튼 사이의 수평 여백.");
				htDesc.Add("C1TextBox.GMTOffset", "CurrentTimeZone = False 일 경우 사용하는 Value 속성의 시간대.");
				// The Korean text points to Excluding for how LookupChars is read. That pointer
				// exists only in the wording, and CustomPlaceholder.Excluding is a separate key
				// added further down.
				htDesc.Add("CustomPlaceholder.LookupChars", "자리표시자(placeholder)와 일치하는 문자 목록(문자열)(Excluding도 참조)");
				htDesc.Add("MaskInfo.Inherit", "호스트 제어속성으로부터의 MaskInfo 속성의 상속을 관리합니다.");
				htDesc.Add("C1DbNavigator.CausesFormValidation", "탐색기 버튼 클릭을 처리하기 전에 초점 내 컨트롤을 검증해야 하는지 여부를 지정합니다.");
				htDesc.Add("C1TextBox.Label", "이 입력 필드와 관련된 라벨 컨트롤.");
				htDesc.Add("ErrorInfo.CanLoseFocus", "오류 발생 후 해당 컨트롤이 초점을 잃을 수 있는지 여부를 결정합니다.");
				htDesc.Add("C1DbNavigator.EnabledButtons", "어느 버튼이 활성화될지 지정하는 플래그 나열.");
				htDesc.Add("C1DropDownControl.ButtonCursor", "마우스가 버튼 위에 있을 때 표시되는 커서.");
				htDesc.Add("C1Label.Culture", "컬처 ID.");
				htDesc.Add("ValueInterval.IncludeMin", "True(기본값)일 경우, 하한이 포함된다(>=)");
				htDesc.Add("C1TextBox.Value", "GaldaZo 컨트롤의 주요 바인딩 가능한 속성.");
				htDesc.Add("MaskInfo.ShowLiterals", "글자 그대로의 표시 방법");
				htDesc.Add("ValueInterval.UseMaxValue", "True(기본값)일 경우, 상한은 양수의 무한대가 됩니다.");
				htDesc.Add("DropDownForm.BorderStyle", "컨트롤의 경계 스타일을 결정합니다.");
				htDesc.Add("C1DropDownControl.MouseClickPassThrough", "마우스 클릭 이벤트가 사용되는지 혹은 드롭다운을 닫은 후 전달되는지 여부를 가져오거나 결정합니다. ");
				htDesc.Add("C1DbNavigator.ColorButtons", "탐색기 버튼에 색상 비트맵이 있는지 여부를 지정합니다.");
				htDesc.Add("ErrorInfo.ShowErrorMessage", "True(기본값)일 경우, 표준 오류 메시지가 표시됩니다.");
				htDesc.Add("C1TextBox.ErrorInfo", "컨트롤에서 오류 처리에 영향을 미치는 설정들");
				htDesc.Add("PreValidation.Validation", "검증 방법.");
				htDesc.Add("C1TextBox.Culture", "컬처 ID.");
				htDesc.Add("C1TextBox.DaylightTimeAdjustment", "GMTOffset 속성에서 지정된 값은 고급으로 또는 서머타임으로 인해 늦추어 설정할 수 있다( CurrentTimeZone = False일 경우에만 사용).");
				htDesc.Add("C1TextBox.EditFormat", "컨트롤이 편집 모드에 있을 때(입력 초점을 가지고 있고 읽기 전용이 아닐 경우) 값을 표시하는 방법.");
				htDesc.Add("FormatInfo.FormatType", "형식의 방법을 결정하는 열거 값으로, 표준 .NET 형식 지정자, 사용자 지정 및 프로그래밍 형식을 포함합니다.");
				htDesc.Add("C1DbNavigator.ButtonStyle", "탐색기 버튼 스타일");
				htDesc.Add("C1Label.GMTOffset", "CurrentTimeZone = False 일 경우 사용하는 Value 속성의 시간대.");
				htDesc.Add("PreValidation.ErrorMessage", "표준 메시지 박스 그리고/또는 Exception 이벤트에서 표시되는 오류 메시지.");
				htDesc.Add("ParseInfo.TrimStart", "True 일 경우, 시작 지점의 공백은 구문 해석 전에 제거합니다.");
				htDesc.Add("C1TextBox.AutoChangePosition", "만일 이 속성이 False 일 경우, 사용자는 오른쪽 화살표 키나 다른 문자를 눌러 다음 날짜 부분으로 이동해야 합니다.");
				htDesc.Add("ParseInfo.EmptyAsNull", "True일 경우, 빈 문자열은 null 값으로 해석된다(DbNull).");
				htDesc.Add("DropDownForm.FocusControl", "이 양식이 표시될 때 입력 초점을 가져가는 양식 상의 컨트롤을 결정합니다.");
				htDesc.Add("C1DbNavigator.ErrorProvider", "현재의 데이터 열의 오류 상태를 나타내는데 사용하는 ErrorProvider 객체를 가져오거나 설정합니다.");
				htDesc.Add("CustomPlaceholder.CaseSensitive", "문자열 비교 시 대소문자 구분을 할 경우 True가 되고, 아니면 False가 됩니다.");
				htDesc.Add("C1Label.Value", "GaldaZo 컨트롤의 주요 바인딩 가능한 속성.");
				htDesc.Add("C1DropDownControl.VisibleButtons", "어느 버튼이 표시가능한지 지정하는 플래그의 열거.");
				htDesc.Add("C1TextBox.DataField", "컨트롤이 바인딩 되는 데이터 소스 객체의 필드.");
				htDesc.Add("NumericEditCalculator.StoredFormat", "드롭다운 계산기애 저장된 값의 형식을 정하는데 사용되는 사용자 지정 형식 지정자.");
				htDesc.Add("CustomPlaceholder.Optional", "문자가 선택사항이고 생략 가능할 경우 True.");
				htDesc.Add("ValueInterval.IncludeMax", "True(기본값)일 경우, 상한이 포함된 (<=)");
				htDesc.Add("PreValidation.PatternString", "검증 패턴을 담고 있는 문자열.");
				htDesc.Add("C1Label.DaylightTimeAdjustment", "GMTOffset 속성에서 지정된 값은 고급 또는 서머타임으로 인해 늦추어 설정할 수 있다( CurrentTimeZone = False일 경우에만 사용).");
				htDesc.Add("C1Label.DataField", "컨트롤이 바인딩 되는 데이터 소스 객체의 필드.");
				htDesc.Add("PostValidation.CaseSensitive", "문자열 비교가 대소문자 구분을 할 경우 True가 되고, 아니면 False.");
				htDesc.Add("PreValidation.ItemSeparator", "PatternString에서 목록 항목을 분리하는 문자열.");
				htDesc.Add("C1TextBox.WrapDateTimeFields", "이 속성이 False 일 경우, 사용자가 해당 월의 마지막 일을 지나 날짜를 진행하면 월이 자동으로 증가합니다. 날짜/시간 값의 다른 부분에 대해서도 마찬가지입니다.");
				htDesc.Add("C1DbNavigator.VerticalIndent", "경계와 버튼 사이의 수직 여백.");
				htDesc.Add("C1TextBox.MinShortYear", "앞부분의 0이 없이 입력할 수 있는 연도의 가장 작은 값.");
				htDesc.Add("MaskInfo.SaveBlanks", "True일 경우, 저장된 텍스트는 StoredEmptyChar로 공백을 포함합니다.");
				htDesc.Add("PostValidation.ErrorMessage", "표준 메시지 박스 그리고/또는 Exception 이벤트에서 표시되는 오류 메시지.");
				htDesc.Add("C1TextBox.FormatType", "형식의 방법을 결정하는 열거 값으로, 표준 .NET 형식 지정자, 사용자 지정 및 프로그래밍 형식을 포함합니다.");
				htDesc.Add("PreValidation.RegexOptions", "정규식 일치에 영향을 미치는 설정들.");
				htDesc.Add("ParseInfo.DateTimeStyle", "날짜/시간을 나타내는 입력 문자열에 허용되는 스타일(플래그)을 결정합니다.");
				htDesc.Add("C1DbNavigator.UIStrings", "사용자 인터페이스 문자열의 모음을 가져온다.");
				htDesc.Add("CustomPlaceholder.Excluding", "LookupChars가 허용 또는 허용되지 않는 문자로 해석되는지의 여부를 지정합니다.");
				htDesc.Add("FormatInfo.TrimEnd", "True 일 경우, 끝에 있는 공백은 삭제됩니다.");
				htDesc.Add("C1DbNavigator.MoveDelayNext", "자동 스크롤에서 줄 사이의 이동 시 지연시간(밀리 초 단위)");
				htDesc.Add("C1Label.TextDetached", "Value와 Text 속성이 별도로 설정될 수 있는지 여부를 지정합니다.");
				htDesc.Add("C1DropDownControl.GapHeight", "컨트롤 가장자리와 드롭다운 사이의 거리(픽셀 단위)");
				htDesc.Add("PostValidation.Values", "입력 값과 일치하는데 사용되는 사전 정의 값.");
				htDesc.Add("C1DbNavigator.ImageList", "버튼 이미지를 강조하지 않고 표시할 때 사용되는 ImageList을 가져오거나 설정합니다.");
				htDesc.Add("MaskInfo.EditMask", "사용자의 입력을 제한하는 편집 마스크 문자열.");
				htDesc.Add("C1TextBox.Lines", "다중라인 컨트롤에 있는 텍스트의 행");
				htDesc.Add("C1Label.ErrorProvider", "컨트롤의 오류 상태를 나타내는 데 사용되는 ErrorProvider 객체를 가져오거나 설정합니다.");
				htDesc.Add("C1TextBox.TrimEnd", "True 일 경우, 마지막에 있는 공백은 삭제됩니다.");
				htDesc.Add("C1TextBox.DataType", "Value 속성의 유형.");
				htDesc.Add("MaskInfo.CopyWithLiterals", "True 일 경우, 클립보드에 복사된 텍스트는 리터럴을 포함합니다.");
				htDesc.Add("ParseInfo.TrimEnd", "True 일 경우, 마지막에 있는 공백은 구문 해석 전에 삭제됩니다.");
				htDesc.Add("C1DbNavigator.ConfirmDelete", "레코드 삭제 전에 확인 메시지 창이 뜨는지의 여부.");
				htDesc.Add("FormatInfo.TrimStart", "True 일 경우, 앞쪽에 있는 공백들은 삭제됩니다.");
				htDesc.Add("C1Label.MaskInfo", "마스크 설정 편집.");
				htDesc.Add("NumericEditCalculator.UIStrings", "사용자 인터페이스 문자열의 모음.");
				htDesc.Add("C1TextBox.InitialSelection", "컨트롤이 입력 초점을 받을 때 선택 위치를 가져오거나 설정합니다.");
				htDesc.Add("C1DbNavigator.ButtonTextAlign", "탐색기 버튼 내에서 텍스트가 이미지에 대해 상대적으로 어떻게 배치될 지를 제어합니다.");
				htDesc.Add("PreValidation.CustomPlaceholders", "와일드 카드 패턴에서 사용하기 위한 사용자 정의 문자의 모음.");
				htDesc.Add("C1DropDownControl.DropDownFormClassName", "드롭다운 윈도우로 제공되는 Form의 클래스 이름을 지정합니다.");
				htDesc.Add("ErrorInfo.BeepOnError", "True 일 경우, 컨트롤이 오류를 알려주기 위해 삐 소리를 냅니다. 기본값: False.");
				htDesc.Add("C1Label.CaseSensitive", "문자열 비교 시 대소문자 구분을 할 경우 True가 되고, 아니면 False.");
				htDesc.Add("C1DateEdit.FormatType", "형식의 방법을 결정하는 열거 값으로, 표준 .NET 형식 지정자, 사용자 지정 및 프로그래밍 형식을 포함합니다.");
				htDesc.Add("DropDownForm.Options", "드롭다운 양식의 다양한 행동 옵션을 결정합니다.");
				htDesc.Add("NumericEditCalculator.UseStaticMemory", "Static Memory 컨텍스트 메뉴가 드롭다운 계산기에서 나타나야 할지를 가져오거나 결정합니다.");
				htDesc.Add("Common.VisualStyle", "컨트롤의 시각적 스타일을 가져오거나 결정합니다.");
				htDesc.Add("MaskInfo.StoredEmptyChar", "빈 마스크 위치에 저장된 문자.");
				htDesc.Add("C1DbNavigator.VerticalAlign", "탐색기 버튼의 수직 정렬.");
				htDesc.Add("C1DropDownControl.InterceptArrowKeys", "위/아래 버튼이 개입하여 Up과 Down 화살표 키를 처리하는지를 결정합니다.");
				htDesc.Add("CustomPlaceholder.Placeholder", "사용자 정의 자리표시자로 사용되는 특수 문자.");
				htDesc.Add("C1TextBox.Tag", "컨트롤에 관한 데이터를 담고 있는 객체를 가져오거나 설정합니다.");
				htDesc.Add("PostValidation.ValuesExcluded", "입력 값으로 허용되지 않는 값의 목록.");
				htDesc.Add("C1TextBox.DisableOnNoData", "텍스트 박스가 빈 데이터 소스와 바인딩 되었을 경우 비활성화 되여야 할 지 여부를 가져오거나 설정합니다. 예: CurrencyManager.Count = 0.");
				htDesc.Add("DateEditMonthCalendar.ShowClearButton", "드롭다운 달력의 Clear 버튼이 표시가능한지 여부를 결정합니다.");
				htDesc.Add("ErrorInfo.ValueOnError", "ErrorAction = SetValueOnError 일 경우, 컨트롤을 재설정 하는데 사용된 값.");
				htDesc.Add("C1Label.CustomFormat", "FormatType = FormatTypeEnum.CustomFormat 일 경우 사용되는 사용자 지정 형식 지정자(Custom format specifier)");
				htDesc.Add("Margins.Top", "상단의 여백을 가져오거나 설정한다(픽셀 단위).");
				htDesc.Add("NumericEditCalculator.DisplayFormat", "드롭다운 계산기에 표시될 값의 형식을 정하는데 사용되는 사용자 지정 형식 지정자.");
				htDesc.Add("NumericEditCalculator.ButtonFlatStyle", "드롭다운 계산기 버튼의 스타일을 결정합니다.");
				htDesc.Add("MaskInfo.AutoTabWhenFilled", "True 일 경우, 마스크가 채워졌을 경우 초점을 자동으로 다음 컨트롤로 이동합니다.");
				htDesc.Add("C1NumericEdit.Calculator", "드롭다운 계산기 객체.");
				htDesc.Add("C1PictureBox.ImmediateUpdate", "Image 속성이 변경된 직후 해당 이미지를 데이터 소스에 두어야 하는지 또는 CurrencyManager.EndCurrentEdit() 매소드의 다음 호출까지 거기에 두어서는 안되는지의 여부를 가져오거나 결정합니다.");
				htDesc.Add("Margins.Right", "오른쪽 여백을 가져오거나 설정한다(픽셀 단위)");
				htDesc.Add("PostValidation.Validation", "인증 방법.");
				htDesc.Add("ValueInterval.MaxValue", "상한");
				htDesc.Add("FormatInfo.NullText", "DbNull 값을 나타내는 문자열.");
				htDesc.Add("ParseInfo.FormatType", "구문 해석에 사용되는 형식");
				htDesc.Add("MaskInfo.ErrorMessage", "표준 메시지 박스 그리고/또는 Exception 발생시 표시되는 오류 메시지.");
				htDesc.Add("FormatInfo.EmptyAsNull", "True일 경우, 빈 문자열은 null 값으로 해석된다(DbNull).");
				htDesc.Add("ErrorInfo.ErrorMessage", "표준 메시지 박스 그리고/또는 Exception 이벤트에서 표시되는 오류 메시지.");
				htDesc.Add("C1DateEdit.Calendar", "드롭다운 달력 객체.");
				// As worded here, PostValidation applies after the typed conversion, and
				// PreValidation, added further down, applies before it on the raw string. The two
				// are separate keys and their texts are edited independently.
				htDesc.Add("C1TextBox.PostValidation", "구문 해석 후, 즉 사용자가 입력한 문자열을 DataType으로 변환 후 적용되는 검증(타입이 있는 검증)");
				htDesc.Add("ParseInfo.NumberStyle", "숫자를 나타내는 입력 문자에서 허용되는 스타일(플래그)를 결정합니다.");
				htDesc.Add("C1TextBox.Margins", "입력 컨트롤 내용과 그 가장자리 사이의 공간을 가져오거나 설정한다(픽셀 단위)");
				htDesc.Add("C1Label.FormatInfo", "값을 표시하는데 사용되는 형식.");
				htDesc.Add("C1TextBox.ShowFocusRectangle", "클라이언트 영역 주변에 초점 사각형이 표시되어야 하는지 여부를 지정합니다.");
				htDesc.Add("ParseInfo.ErrorMessage", "표준 메시지 박스 그리고/또는 Exception 이벤트에서 표시되는 오류 메시지.");
				htDesc.Add("C1DbNavigator.ButtonSize", "탐색기 버튼의 크기.");
				htDesc.Add("C1TextBox.ShowContextMenu", "해당 컨트롤에 대한 바로가기 메뉴를 표시하는지 여부를 가져오거나 설정합니다.");
				htDesc.Add("C1Label.EmptyAsNull", "True일 경우, 빈 문자열은 null 값으로 해석된다(DbNull).");
				htDesc.Add("C1TextBox.BorderStyle", "해당 컨트롤 경계의 스타일을 결정합니다.");
				htDesc.Add("C1Label.FormatType", "형식의 방법을 결정하는 열거 값으로, 표준 .NET 형식 지정자, 사용자 지정 및 프로그래밍 형식을 포함합니다.");
				htDesc.Add("PostValidation.Inherit", "호스트 제어 속성으로부터의 PreValidation 속성의 상속을 관리합니다.");
				htDesc.Add("C1DbNavigator.ButtonCursor", "마우스가 탐색기 버튼 위에 있을 때 표시되는 커서.");
				htDesc.Add("C1TextBox.TextDetached", "Value와 Text 속성이 별도로 설정될 수 있는지 여부를 지정합니다.");
				htDesc.Add("C1TextBox.EmptyAsNull", "True일 경우, 빈 문자열은 null 값으로 해석된다(DbNull).");
				htDesc.Add("C1DropDownControl.ButtonWidth", "각 표시 버튼의 너비.");
				htDesc.Add("C1TextBox.NumericInput", "숫자 값에 대하여 특별 편집 모드가 사용되는지 여부를 나타내는 값을 가져오거나 설정합니다.");
				htDesc.Add("C1PictureBox.Image", "컨트롤에 표시되는 이미지.");
				htDesc.Add("PostValidation.Intervals", "간격의 모음. 그 입력 값은 다음 간격 중 하나에 속해야 합니다.");
				htDesc.Add("ErrorInfo.ErrorAction", "오류 발생 시 해당 컨트롤 값에 대해 어떤 조치를 할지를 결정하는 열거 값.");
				htDesc.Add("ParseInfo.Inherit", "ParseInfo 속성의 호스트 컨트롤 속성으로부터의 상속을 관리합니다.");
				htDesc.Add("MaskInfo.SkipOptional", "True(기본값)일 경우, 입력한 문자가 첫 번째 위치에 허용될 때까지 선택적인 마스크 위치는 자동으로 건너뜁니다.");
				htDesc.Add("PreValidation.TrimEnd", "True일 경우, 뒤편의 여백은 검증 전에 삭제됩니다.");
				htDesc.Add("ValueInterval.MinValue", "하한");
				htDesc.Add("C1TextBox.AcceptsEscape", "변경된 값을 취소하는 Escape 키가 소유자 양식으로 전달되지 않고 컨트롤에 의해 처리되거나(AcceptsEscape=True), 또는 이후 양식에 전달되어 그 양식에 CancelButton이 있는 경우(AcceptsEscape=False) 닫을 지의 여부를 나타냅니다.");
				htDesc.Add("C1PictureBox.DataField", "컨트롤이 바인딩 되는 데이터 소스 객체의 필드.");
				htDesc.Add("DropDownForm.DropDownAlign", "소유자 컨트롤에 대해 상대적인 드롭다운 양식의 정렬.");
				htDesc.Add("C1DropDownControl.DropDownFormAlign", "컨트롤에 대해 상대적인 드롭다운 양식의 정렬.");
				htDesc.Add("C1Label.TrimEnd", "True 일 경우, 끝에 있는 공백은 삭제됩니다.");
				htDesc.Add("C1TextBox.CausesValidation", "해당 컨트롤이 검증을 발생시키는지 여부를 나타내는 값을 가져오거나 설정한다(예: Validating 및 Validated 이벤트의 호출).");
				htDesc.Add("ParseInfo.CaseSensitive", "문자열 비교 시 대소문자 구분을 할 경우 True가 되고, 아니면 False.");
				htDesc.Add("PreValidation.CaseSensitive", "문자열 비교 시 대소문자 구분을 할 경우 True가 되고, 아니면 False.");
				htDesc.Add("C1TextBox.CustomFormat", "FormatType = FormatTypeEnum.CustomFormat 일 경우 사용되는 사용자 지정 형식 지정자(Custom format specifier)");
				htDesc.Add("C1TextBox.PreValidation", "구문 해석 전에, 즉, 사용자가 입력한 문자열을 DataType으로 변환 전 적용되는 검증(원시 문자열 검증)");
				htDesc.Add("NumericEditCalculator.FormatOnClose", "이 드롭다운 계산기에 입력되는 값에 StoredFormat이 적용되어야 할 지의 여부를 가져오거나 설정합니다.");
				htDesc.Add("C1DbNavigator.ImageListHighlight", "버튼 이미지를 강조 상태로 표시할 때 사용되는 ImageList를 가져오거나 설정합니다.");
				htDesc.Add("C1DbNavigator.ButtonTexts", "버튼 상에 표시되는 텍스트를 가져오거나 설정합니다.");
				htDesc.Add("C1DbNavigator.ShowToolTips", "해당 버튼에 대해 툴팁이 표시될지 여부를 나타냅니다.");
				htDesc.Add("C1Label.ValueIsDbNull", "Value가 DbNull 인지 여부를 나타내는 값을 가져오거나 설정합니다.");
				htDesc.Add("C1Label.DataSource", "컨트롤이 바인딩 되는 데이터 소스 객체.");
				// The Korean block translates UseColumnStyles for C1Label here and for C1TextBox
				// further down, where the Japanese block stored English text for both keys.
				htDesc.Add("C1Label.UseColumnStyles", "이 컨트롤이 바인딩 된 C1ViewColumn 객체 상에 정의한 ColumnStyle 속성을 인정하는지 여부를 나타냅니다.");
				htDesc.Add("C1DbNavigator.AutoSize", "탐색기 버튼에 색상 비트맵이 있는지 여부를 지정합니다.");
				htDesc.Add("C1TextBox.DataSource", "컨트롤이 바인딩 되는 데이터 소스 객체.");
				htDesc.Add("C1TextBox.DateTimeInput", "DateTime 값에 대해 특별 편집 모드가 사용되는지 여부를 나타내는 값을 가져오거나 설정합니다.");
				htDesc.Add("C1TextBox.NumericInputKeys", "NumericInput = True 일 경우 사용되는 특별 키를 활성화/비활성화합니다.");
				htDesc.Add("C1Label.DataType", "Value 속성의 유형.");
				htDesc.Add("C1Label.UserCultureOverride", "True일 경우, 현재 사용자 영역 설정이 선택한 컬쳐에 우선합니다.");
				htDesc.Add("MaskInfo.SaveLiterals", "True(기본값) 일 경우, 저장된 텍스트는 리터럴을 포함합니다.");
				htDesc.Add("C1Label.Tag", "해당 컨트롤에 대한 데이터를 포함하는 객체를 가져오거나 설정합니다.");
				htDesc.Add("C1TextBox.MaskInfo", "마스크 설정 편집.");
				htDesc.Add("MaskInfo.CustomPlaceholders", "사용자 정의 마스크 문자의 모음.");
				htDesc.Add("C1DbNavigator.PageSize", "사용자가 PageUp/Down을 누를 때 건너뛸 줄의 개수 .");
				htDesc.Add("ErrorInfo.ErrorProvider", "해당 컨트롤의 오류 상태를 나타내는 ErrorProvider 객체를 가져오거나 설정합니다.");
				htDesc.Add("C1TextBox.UserCultureOverride", "True일 경우, 현재 사용자 영역 설정이 선택한 컬쳐에 우선합니다.");
				htDesc.Add("ValueInterval.UseMinValue", "False(기본값) 일 경우, 하한은 음수의 무한수입니다.");
				htDesc.Add("C1TextBox.VerticalAlign", "컨트롤 안에 있는 내용의 수직적 정렬을 가져오거나 설정합니다.");
				htDesc.Add("PreValidation.TrimStart", "True 일 경우, 앞쪽에 있는 공백들은 검증 전에 삭제됩니다.");
				htDesc.Add("C1TextBox.DisplayFormat", "컨트롤이 편집 모드에 있지 않을 때 값을 표시하기 위해 사용되는 형식.");
				htDesc.Add("FormatInfo.Inherit", "FormatInfo 속성을 호스트 컨트롤 속성으로부터 상속하는 것을 관리합니다.");
				htDesc.Add("C1TextBox.TrimStart", "True 일 경우, 앞쪽에 있는 공백들은 삭제됩니다.");
				htDesc.Add("FormatInfo.CustomFormat", "FormatType = FormatTypeEnum.CustomFormat 일 경우 사용되는 사용자 지정 형식 지정자(Custom format specifier)");
				htDesc.Add("C1Label.CurrentTimeZone", "True일 경우, 이 컨트롤에 저장된 Value는 현재 시간대에 있다; 그렇지 않다면, 이 Value는 GMTOffset 속성에 의해 정의 된 시간대로 조정됩니다.");
				htDesc.Add("C1TextBox.ParseInfo", "사용자가 입력한 문자열을 데이터 타입으로 변환하는, 유효 구문 해석 설정.");
				htDesc.Add("C1DbNavigator.VisibleButtons", "어느 버튼이 표시가능한지 지정하는 플래그의 열거.");
				htDesc.Add("Margins.Bottom", "하단의 공백을 가져오거나 설정한다(픽셀 단위).");
				htDesc.Add("C1Label.TrimStart", "True 일 경우, 앞쪽에 있는 공백들은 삭제됩니다.");
				htDesc.Add("PreValidation.Inherit", "PreValidation 속성이 호스트 컨트롤 속성으로부터 상속하는 것을 관리합니다.");
				htDesc.Add("C1DbNavigator.PositionVisible", "탐색기에서 편집 가능한 열의 위치 필드와 열 캡션을 표시하는지 여부를 지정합니다.");
				htDesc.Add("C1DbNavigator.ButtonToolTips", "탐색기 버튼 툴팁을 정의하는 문자열 모음.");
				htDesc.Add("C1TextBox.UseColumnStyles", "이 컨트롤이 바인딩 된 C1ViewColumn 객체 상에 정의한 ColumnStyle 속성을 인정하는지 여부를 나타냅니다.");
				htDesc.Add("C1NumericEdit.Increment", "사용자가 Up/Down 버튼을 클릭 할 때 증가/감소의 크기를 나타냅니다.");
				htDesc.Add("C1TextBox.EditMask", "사용자의 입력을 제한하는 편집 마스크 문자열.");
				htDesc.Add("C1DbNavigator.BorderStyle", "탐색기의 경계 스타일.");
				htDesc.Add("ErrorInfo.ErrorMessageCaption", "오류 메시지 박스의 제목 표시줄에 나타날 텍스트.");
				htDesc.Add("C1PictureBox.DataSource", "해당 컨트롤이 바인딩 되는 데이터 소스 객체.");
				htDesc.Add("C1TextBox.NullText", "DbNull 값을 나타내는 문자열.");
				htDesc.Add("DateEditMonthCalendar.ShowTodayButton", "드롭다운 달력의 Today 버튼이 표시 가능한지를 결정합니다.");
				htDesc.Add("C1DbNavigator.ColorWhenHover", "True 일 경우, 탐색기 버튼은 마우스가 버튼 위에 있을 때 색상 비트맵을 표시합니다.");
				htDesc.Add("PostValidation.AllowDbNull", "컨트롤에 DbNull 값을 입력할 수 있는지 여부를 결정합니다.");
				htDesc.Add("C1NumericEdit.DataType", "Value 속성의 유형.");
				htDesc.Add("MaskInfo.PromptChar", "편집 모드에서 빈 마스크의 위치에 표시되는 문자.");
				htDesc.Add("C1TextBox.ValueIsDbNull", "Value가 DbNull 인지 여부를 나타내는 값을 가져오거나 설정합니다.");
				htDesc.Add("ParseInfo.NullText", "DbNull 값을 나타내는 문자열.");
				htDesc.Add("ParseInfo.CustomFormat", "사용자 지정 형식 지정자(DateTime 및 Boolean 타입에 대해 사용되는 구문 해석에만 적용).");
				htDesc.Add("C1TextBox.CaseSensitive", "문자열 비교 시 대소문자 구분을 할 경우 True가 되고, 아니면 False.");
				// MaskInfo.CaseSensitive speaks here of comparing against mask literals, while the
				// other CaseSensitive keys use a general string-comparison sentence. Each key
				// holds its own text, so the difference stays local to this entry.
				htDesc.Add("MaskInfo.CaseSensitive", "마스크 리터럴과 비교 시 대소문자를 구분할 경우 True가 되고, 아닐 경우 False.");
				htDesc.Add("C1TextBox.AcceptsTab", "편집 마스크와 DateTimeInput 모드에서 Tab 및 Shift+Tab 키를 컨트롤이 허용하고 그 초점을 다음(이전) 입력문자 그룹으로 이동하는지를 나타냅니다.");
				// MaskInfo.EmptyAsNull closes the Korean block. After it the method moves on to
				// the Chinese test, which cannot match a locale that began with "ko".
				htDesc.Add("MaskInfo.EmptyAsNull", "True일 경우, 빈 문자열은 null 값으로 해석된다(DbNull).");
			}
/* END KO */
			//zh-CHS
/* START ZH */
			if (locale.StartsWith("zh"))
			{
				// The Chinese block serves any locale starting with "zh", so "zh-CN", "zh-TW" and
				// "zh-CHS" all get these same entries. It adds the ten category keys first, then
				// descriptions, then messages. Like the other blocks, it throws on any key the
				// tables already hold.
				htCat.Add("Data", "数据");
				htCat.Add("Calendar", "日历");
				htCat.Add("Format", "格式");
				htCat.Add("Date-Time", "日期-时间");
				htCat.Add("Property Changed", "属性变更");
				htCat.Add("Appearance", "属性变更");
				htCat.Add("Behavior", "行为");
				htCat.Add("DropDown", "下拉");
				htCat.Add("Focus", "焦点");
				htCat.Add("Action", "动作");

				// The Chinese descriptions start with the same keys in the same order as the
				// Korean ones, C1Label.NullText, Margins.Left and C1DbNavigator.MoveDelayFirst,
				// and that order is again irrelevant to the table.
				htDesc.Add("C1Label.NullText", "表示DBNull值的字符串。");
				htDesc.Add("Margins.Left", "获取或设置左边距，单位是像素。");
				htDesc.Add("C1DbNavigator.MoveDelayFirst", "在按下上一页/下一页按钮之后，开始滚动之前的延迟时间（以毫秒为单位）。");
				htDesc.Add("C1NumericEdit.FormatType", "决定格式化方法的枚举，包括标准.NET格式化说明，自定义以及程序的格式化。");
				htDesc.Add("ErrorInfo.ValueOnErrorIsDbNull", "用来将ValueOnError设置为DBNull的布尔型值（仅在设计时需要）。");
				htDesc.Add("C1TextBox.CurrentTimeZone", "如果设置为true，控件保存的值使用当前的时区；否则，Value调整为GMTOffset属性定义的时区。");
				htDesc.Add("C1DbNavigator.HorizontalIndent", "边框和按钮之间的水平边距。");
				htDesc.Add("C1TextBox.GMTOffset", "如果CurrentTimeZone = False，Value属性使用的时区信息。");
				htDesc.Add("CustomPlaceholder.LookupChars", "匹配占位符的字符列表（字符串）（参见Excluding）。");
				htDesc.Add("MaskInfo.Inherit", "管理来自宿主控件属性的MaskInfo属性的实例。");
				htDesc.Add("C1DbNavigator.CausesFormValidation", "是否在导航器处理按钮单击事件之前，对具有焦点的控件进行验证。");
				htDesc.Add("C1TextBox.Label", "关联到此输入字段的标签控件。");
				htDesc.Add("ErrorInfo.CanLoseFocus", "确定是否该控件允许在发生错误的时候丢失焦点。");
				htDesc.Add("C1DbNavigator.EnabledButtons", "指定那些按钮启用的标志枚举。");
				htDesc.Add("C1DropDownControl.ButtonCursor", "当鼠标悬停在某个按钮上方时，显示的光标。");
				htDesc.Add("C1Label.Culture", "文化ID。");
				htDesc.Add("ValueInterval.IncludeMin", "如果设置为True（默认值），包含下限（大于或等于）。");
				htDesc.Add("C1TextBox.Value", "GaldaZo控件的主绑定属性。");
				htDesc.Add("MaskInfo.ShowLiterals", "字面文字显示方法。");
				htDesc.Add("ValueInterval.UseMaxValue", "如果设置为False（默认值），上限是正无穷大。");
				htDesc.Add("DropDownForm.BorderStyle", "确定控件的边框的样式。");
				htDesc.Add("C1DropDownControl.MouseClickPassThrough", "获取或设置鼠标单击事件在下拉框关闭之后是被消耗还是继续处理。");
				htDesc.Add("C1DbNavigator.ColorButtons", "指定是否导航按钮具有彩色位图。");
				htDesc.Add("ErrorInfo.ShowErrorMessage", "如果设置为True（默认值），显示标准错误消息。");
				htDesc.Add("C1TextBox.ErrorInfo", "影响控件错误处理的设置。");
				htDesc.Add("PreValidation.Validation", "验证方法。");
				htDesc.Add("C1TextBox.Culture", "文化ID。");
				htDesc.Add("C1TextBox.DaylightTimeAdjustment", "GMTOffset属性指定的值，可以按照夏时制时间向前或者向后调整（仅当CurrentTimeZone=False时使用）。");
				htDesc.Add("C1TextBox.EditFormat", "用来在控件处于编辑模式（具有输入焦点并且不是只读）时用来显示值的格式。");
				htDesc.Add("FormatInfo.FormatType", "决定格式化方法的枚举，包括标准.NET格式化说明，自定义以及程序的格式化。");
				htDesc.Add("C1DbNavigator.ButtonStyle", "导航按钮样式。");
				htDesc.Add("C1Label.GMTOffset", "如果CurrentTimeZone = False，Value属性使用的时区信息。");
				htDesc.Add("PreValidation.ErrorMessage", "显示在标准消息对话框和/或异常中的错误消息。");
				htDesc.Add("ParseInfo.TrimStart", "如果设置为True，在解析之前，前导空白将被移除。");
				htDesc.Add("C1TextBox.AutoChangePosition", "如果该属性设置为False，用户需要按下右箭头或下一个字面文字字符以移动到下一个日期部分。");
				htDesc.Add("ParseInfo.EmptyAsNull", "如果为True，空字符串解释为空值（为DBNull）。");
				htDesc.Add("DropDownForm.FocusControl", "确定当窗体显示时，窗体上获取输入焦点的控件。");
				htDesc.Add("C1DbNavigator.ErrorProvider", "获取或设置当窗体显示时，窗体上获取输入焦点的控件。");
				htDesc.Add("CustomPlaceholder.CaseSensitive", "如果字符串比较是区分大小写的则为True，否则为False。");
				htDesc.Add("C1Label.Value", "GaldaZo控件的主绑定属性。");
				htDesc.Add("C1DropDownControl.VisibleButtons", "指定哪个按钮是可见的标志枚举。");
				htDesc.Add("C1TextBox.DataField", "控件绑定到的数据源的字段。");
				htDesc.Add("NumericEditCalculator.StoredFormat", "用来格式化下拉计算器存储值的自定义格式说明符。");
				htDesc.Add("CustomPlaceholder.Optional", "设置为True表示字符是可选的，可以忽略。");
				htDesc.Add("ValueInterval.IncludeMax", "如果设置为True（默认值），包含上限（小于等于）。");
				htDesc.Add("PreValidation.PatternString", "包含验证模式的字符串。");
				htDesc.Add("C1Label.DaylightTimeAdjustment", "GMTOffset属性指定的值，可以按照夏时制时间向前或者向后调整（仅当CurrentTimeZone=False时使用）。");
				htDesc.Add("C1Label.DataField", "控件绑定到的数据源的字段。");
				htDesc.Add("PostValidation.CaseSensitive", "如果字符串比较是区分大小写的则为True，否则为False。");
				htDesc.Add("PreValidation.ItemSeparator", "PatternString中间用于分隔列表项目的字符串。");
				htDesc.Add("C1TextBox.WrapDateTimeFields", "如果该属性设置为False，则月份值在用户滚动到月份结束日期的时候自动增加。日期/时间值的其它部分策略遵循同样策略。");
				htDesc.Add("C1DbNavigator.VerticalIndent", "边框和按钮之间的垂直边距。");
				htDesc.Add("C1TextBox.MinShortYear", "可以输入不带前导零的最小年份。");
				htDesc.Add("MaskInfo.SaveBlanks", "如果设置为True，和StoredEmptyChar一样，保存的文本包括空白位置。");
				htDesc.Add("PostValidation.ErrorMessage", "显示在标准消息对话框和/或异常中的错误消息。");
				htDesc.Add("C1TextBox.FormatType", "决定格式化方法的枚举，包括标准.NET格式化说明，自定义以及程序的格式化。");
				htDesc.Add("PreValidation.RegexOptions", "影响正则表达式匹配的设置。");
				htDesc.Add("ParseInfo.DateTimeStyle", "确定在输入字符串中，表示日期/时间的允许的样式（标志）。");
				htDesc.Add("C1DbNavigator.UIStrings", "获取用户界面字符串的集合。");
				htDesc.Add("CustomPlaceholder.Excluding", "指定是否被解释为允许或不允许的字符的LookupChars。");
				htDesc.Add("FormatInfo.TrimEnd", "如果为True，尾部的空格被删除。");
				htDesc.Add("C1DbNavigator.MoveDelayNext", "在自动滚动过程中，两次行滚动之间的时间间隔，以毫秒为单位。");
				htDesc.Add("C1Label.TextDetached", "指定是否Value和Text属性可以独立设置。");
				htDesc.Add("C1DropDownControl.GapHeight", "控件边缘和下拉框之间的距离，以像素为单位。");
				htDesc.Add("PostValidation.Values", "用于和输入值进行匹配的预定义值。");
				htDesc.Add("C1DbNavigator.ImageList", "获取或设置用来显示非高亮状态的按钮的图片的ImageList。");
				htDesc.Add("MaskInfo.EditMask", "限制用户输入的字符串的编辑掩码。");
				htDesc.Add("C1TextBox.Lines", "多行控件所有的文本行。");
				htDesc.Add("C1Label.ErrorProvider", "获取或设置用来指示控件错误状态的ErrorProvider对象。");
				htDesc.Add("C1TextBox.TrimEnd", "如果为True，尾部的空格被删除。");
				htDesc.Add("C1TextBox.DataType", "Value属性的类型。");
				htDesc.Add("MaskInfo.CopyWithLiterals", "如果设置为True，复制到剪贴板的文本包含字面值。");
				htDesc.Add("ParseInfo.TrimEnd", "如果设置为True，尾部的空格在解析之前删除。");
				htDesc.Add("C1DbNavigator.ConfirmDelete", "是否在删除记录之前显示一个确认对话框。");
				htDesc.Add("FormatInfo.TrimStart", "如果设置为True，前导空白将被删除。");
				htDesc.Add("C1Label.MaskInfo", "编辑掩码设置。");
				htDesc.Add("NumericEditCalculator.UIStrings", "用户界面字符串的集合。");
				htDesc.Add("C1TextBox.InitialSelection", "获取或设置当控件获取输入焦点时，选择的位置。");
				htDesc.Add("C1DbNavigator.ButtonTextAlign", "控制在导航按钮上，文本和图片的相对摆放位置。");
				htDesc.Add("PreValidation.CustomPlaceholders", "在一个通配符模式中使用的用户定义字符的集合。");
				htDesc.Add("C1DropDownControl.DropDownFormClassName", "指定作为下拉窗口的一个窗体的类名称。");
				htDesc.Add("ErrorInfo.BeepOnError", "如果设置为True，控件会发出蜂鸣以通知错误发生。默认值：False。");
				htDesc.Add("C1Label.CaseSensitive", "如果字符串比较是区分大小写的则为True，否则为False。");
				htDesc.Add("C1DateEdit.FormatType", "决定格式化方法的枚举，包括标准.NET格式化说明，自定义以及程序的格式化。");
				htDesc.Add("DropDownForm.Options", "确定下拉窗体的各种行为选项。");
				htDesc.Add("NumericEditCalculator.UseStaticMemory", "获取或设置是否Sataic Memory上下文菜单应当出现在下拉计算器上。");
				htDesc.Add("Common.VisualStyle", "获取或设置该控件的视觉样式。");
				htDesc.Add("MaskInfo.StoredEmptyChar", "存储在空的掩码的位置的字符。");
				htDesc.Add("C1DbNavigator.VerticalAlign", "导航按钮垂直对齐。");
				htDesc.Add("C1DropDownControl.InterceptArrowKeys", "确定是否上/下按钮截获并处理向上和向下箭头键。");
				htDesc.Add("CustomPlaceholder.Placeholder", "作为一个用户自定义的占位符的特殊字符。");
				htDesc.Add("C1TextBox.Tag", "获取或设置包含控件的数据的对象。");
				htDesc.Add("PostValidation.ValuesExcluded", "不允许作为输入值的值列表。");
				htDesc.Add("C1TextBox.DisableOnNoData", "获取或设置是否当一个文本框绑定到一个空数据源（例如，CurrencyManager.Count = 0）时，是否禁用该文本框。");
				htDesc.Add("DateEditMonthCalendar.ShowClearButton", "确定是否下拉日历的Clear按钮可见。");
				htDesc.Add("ErrorInfo.ValueOnError", "当ErrorAction = SetValueOnError时，用来重置控件的值。");
				htDesc.Add("C1Label.CustomFormat", "当FormatType = FormatTypeEnum.CustomFormat，使用的自定义格式化描述符。");
				htDesc.Add("Margins.Top", "获取或设置上边距，单位是像素。");
				htDesc.Add("NumericEditCalculator.DisplayFormat", "用于格式化显示在下拉列表中的计算器值的自定义格式说明符。");
				htDesc.Add("NumericEditCalculator.ButtonFlatStyle", "确定下拉计算器按钮的样式。");
				htDesc.Add("MaskInfo.AutoTabWhenFilled", "如果设置为True，当Mask填充完成的时候焦点自动移动到下一个控件。");
				htDesc.Add("C1NumericEdit.Calculator", "下拉计算器对象。");
				htDesc.Add("C1PictureBox.ImmediateUpdate", "获取或设置图片是应当在Image属性发生变化之后立刻放进数据源还是直到调用了CurrencyManager.EndCurrentEdit()方法之后才放进数据源。");
				htDesc.Add("Margins.Right", "获取或设置右边距，单位是像素。");
				htDesc.Add("PostValidation.Validation", "验证方法。");
				htDesc.Add("ValueInterval.MaxValue", "上界。");
				htDesc.Add("FormatInfo.NullText", "表示DBNull值的字符串。");
				htDesc.Add("ParseInfo.FormatType", "用作解析的格式。");
				htDesc.Add("MaskInfo.ErrorMessage", "显示在标准消息对话框和/或异常中的错误消息。");
				htDesc.Add("FormatInfo.EmptyAsNull", "如果为True，空字符串解释为空值（为DBNull）。");
				htDesc.Add("ErrorInfo.ErrorMessage", "显示在标准消息对话框和/或异常中的错误消息。");
				htDesc.Add("C1DateEdit.Calendar", "下拉日历对象。");
				// PostValidation and PreValidation are again described as typed validation after
				// conversion and raw-string validation before it. The difference lives only in the
				// text of these two separate keys.
				htDesc.Add("C1TextBox.PostValidation", "进行解析之后应用的验证规则，也就是说，用户输入转换之后的数据类型（基于类型的验证）。");
				htDesc.Add("ParseInfo.NumberStyle", "确定表示数值的输入字符串中允许输入的字符串（标志）。");
				htDesc.Add("C1TextBox.Margins", "获取或设置输入控件内容和其边缘的空白，以像素表示。");
				htDesc.Add("C1Label.FormatInfo", "用来显示值的格式。");
				htDesc.Add("C1TextBox.ShowFocusRectangle", "指定是否焦点框应当显示在客户区周围。");
				htDesc.Add("ParseInfo.ErrorMessage", "显示在标准消息对话框和/或异常中的错误消息。");
				htDesc.Add("C1DbNavigator.ButtonSize", "导航按钮的尺寸。");
				htDesc.Add("C1TextBox.ShowContextMenu", "获取或设置是否显示控件的快捷菜单。");
				htDesc.Add("C1Label.EmptyAsNull", "如果为True，空字符串解释为空值（为DBNull）。");
				htDesc.Add("C1TextBox.BorderStyle", "确定控件的边框的样式。");
				htDesc.Add("C1Label.FormatType", "决定格式化方法的枚举，包括标准.NET格式化说明，自定义以及程序的格式化。");
				htDesc.Add("PostValidation.Inherit", "管理PreValidation属性是否继承自宿主控件。");
				htDesc.Add("C1DbNavigator.ButtonCursor", "当鼠标悬停在导航按钮上方时显示的光标。");
				htDesc.Add("C1TextBox.TextDetached", "指定是否Value和Text属性可以独立设置。");
				htDesc.Add("C1TextBox.EmptyAsNull", "如果为True，空字符串解释为空值（为DBNull）。");
				htDesc.Add("C1DropDownControl.ButtonWidth", "每一个可见按钮的宽度。");
				htDesc.Add("C1TextBox.NumericInput", "获取或设置一个值，该值指示是否为数值类型的值使用一个特殊的编辑模式。");
				htDesc.Add("C1PictureBox.Image", "显示在控件上的图片。");
				htDesc.Add("PostValidation.Intervals", "区间的集合。输入的值必须属于这些区间中的一个。");
				htDesc.Add("ErrorInfo.ErrorAction", "一个枚举值，决定当错误发生时，在控件上执行的动作。");
				htDesc.Add("ParseInfo.Inherit", "管理ParseInfo属性是否继承自宿主控件。");
				htDesc.Add("MaskInfo.SkipOptional", "如果设置为True（默认值），可选的掩码位置会被自动跳过，直到找到第一个可接受输入字符的位置。");
				htDesc.Add("PreValidation.TrimEnd", "如果设置为True，在执行验证之前，尾部的空白将被移除。");
				htDesc.Add("ValueInterval.MinValue", "下界。");
				htDesc.Add("C1TextBox.AcceptsEscape", "表示如果取消改变值的Escape键是被控件处理而不传递给宿主窗体（AcceptsEscape = True），还是继续传递给窗体并且当窗体包含CancelButton的时候关闭窗体（AcceptsEscape = False）。");
				htDesc.Add("C1PictureBox.DataField", "控件绑定到的数据源的字段。");
				htDesc.Add("DropDownForm.DropDownAlign", "下拉窗体相对于宿主控件的对齐方式。");
				htDesc.Add("C1DropDownControl.DropDownFormAlign", "下拉窗体相对于控件的对齐方式。");
				htDesc.Add("C1Label.TrimEnd", "如果为True，尾部的空格被删除。");
				htDesc.Add("C1TextBox.CausesValidation", "获取或设置一个值，该值指示是否控件触发验证（例如，调用Validating以及Validated事件）。");
				htDesc.Add("ParseInfo.CaseSensitive", "如果字符串比较是区分大小写的则为True，否则为False。");
				htDesc.Add("PreValidation.CaseSensitive", "如果字符串比较是区分大小写的则为True，否则为False。");
				htDesc.Add("C1TextBox.CustomFormat", "当FormatType = FormatTypeEnum.CustomFormat，使用的自定义格式化描述符。");
				htDesc.Add("C1TextBox.PreValidation", "应用于解析之前的验证规则，也就是转换之前用户输入的数据类型（原始字符串验证）。");
				htDesc.Add("NumericEditCalculator.FormatOnClose", "获取或设置是否StoredFormat应用于下拉计算器输入的值。");
				htDesc.Add("C1DbNavigator.ImageListHighlight", "获取或设置用来显示高亮状态按钮图片的ImageList。");
				htDesc.Add("C1DbNavigator.ButtonTexts", "获取或设置按钮上显示的文本。");
				htDesc.Add("C1DbNavigator.ShowToolTips", "表示是否按钮显示提示文本。");
				htDesc.Add("C1Label.ValueIsDbNull", "获取或设置一个值，该值指示是否Value为DBNull。");
				htDesc.Add("C1Label.DataSource", "控件绑定的数据源对象。");
				htDesc.Add("C1Label.UseColumnStyles", "表示是否是否遵照控件绑定到的C1ViewColumn对象上定义的ColumnStyle。");
				htDesc.Add("C1DbNavigator.AutoSize", "指定是否导航按钮具有彩色位图。");
				htDesc.Add("C1TextBox.DataSource", "控件绑定的数据源对象。");
				htDesc.Add("C1TextBox.DateTimeInput", "获取或设置一个值，该值表示是否应当为日期时间值类型使用一个特殊的编辑模式。");
				htDesc.Add("C1TextBox.NumericInputKeys", "启用/禁用当NumericInput = True时使用的特殊键。");
				htDesc.Add("C1Label.DataType", "Value属性的类型。");
				htDesc.Add("C1Label.UserCultureOverride", "如果设置为True，当前用户的区域设置将覆盖选中的文化。");
				htDesc.Add("MaskInfo.SaveLiterals", "如果设置为True（默认值），保存的文本将包含字面值。");
				htDesc.Add("C1Label.Tag", "获取或设置包含控件的数据的对象。");
				htDesc.Add("C1TextBox.MaskInfo", "编辑Mask设置。");
				htDesc.Add("MaskInfo.CustomPlaceholders", "用户自定义的Mask字符的集合。");
				htDesc.Add("C1DbNavigator.PageSize", "当用户按下PageUp/PageDown时，跳过的行数。");
				htDesc.Add("ErrorInfo.ErrorProvider", "获取或设置用来指示控件错误状态的ErrorProvider对象。");
				htDesc.Add("C1TextBox.UserCultureOverride", "如果设置为True，当前用户的区域设置将覆盖选中的文化。");
				htDesc.Add("ValueInterval.UseMinValue", "如果设置为False（默认值），下界为负无穷大。");
				htDesc.Add("C1TextBox.VerticalAlign", "获取或设置控件内容的垂直对齐方式。");
				htDesc.Add("PreValidation.TrimStart", "如果设置为True，验证之前移除前导空白。");
				htDesc.Add("C1TextBox.DisplayFormat", "当控件处于非编辑态时，用来显示值的格式。");
				htDesc.Add("FormatInfo.Inherit", "管理FormatInfo属性是否继承自宿主控件。");
				htDesc.Add("C1TextBox.TrimStart", "如果设置为True，前导空白将被删除。");
				htDesc.Add("FormatInfo.CustomFormat", "当FormatType = FormatTypeEnum.CustomFormat，使用的自定义格式化描述符。");
				htDesc.Add("C1Label.CurrentTimeZone", "如果设置为true，控件保存的值使用当前的时区；否则，Value调整为GMTOffset属性定义的时区。");
				htDesc.Add("C1TextBox.ParseInfo", "影响解析的设置，即，转换由用户输入的字符串为特定数据类型。");
				htDesc.Add("C1DbNavigator.VisibleButtons", "指定哪个按钮是可见的标志枚举。");
				htDesc.Add("Margins.Bottom", "获取或设置下边距，单位是像素。");
				htDesc.Add("C1Label.TrimStart", "如果设置为True，前导空白将被删除。");
				htDesc.Add("PreValidation.Inherit", "管理PreValidation属性是否继承自宿主控件。");
				htDesc.Add("C1DbNavigator.PositionVisible", "指定是否可编辑的行位置域以及行标题在导航上可见。");
				htDesc.Add("C1DbNavigator.ButtonToolTips", "定义导航按钮提示文本的字符串集合。");
				htDesc.Add("C1TextBox.UseColumnStyles", "表示是否是否遵照控件绑定到的C1ViewColumn对象上定义的ColumnStyle。");
				htDesc.Add("C1NumericEdit.Increment", "表示当用户按下上/下按钮时，增加/减少的量。");
				htDesc.Add("C1TextBox.EditMask", "限制用户输入的字符串的编辑掩码。");
				htDesc.Add("C1DbNavigator.BorderStyle", "导航边框样式。");
				htDesc.Add("ErrorInfo.ErrorMessageCaption", "显示在错误信息对话框标题栏的文本。");
				htDesc.Add("C1PictureBox.DataSource", "控件绑定的数据源对象。");
				htDesc.Add("C1TextBox.NullText", "表示DBNull值的字符串。");
				htDesc.Add("DateEditMonthCalendar.ShowTodayButton", "确定是否下拉日历上的Today按钮为可见。");
				htDesc.Add("C1DbNavigator.ColorWhenHover", "如果设置为True，导航按钮在鼠标悬停在其上方时显示彩色位图。");
				htDesc.Add("PostValidation.AllowDbNull", "确定是否可以在控件上输入DBNull值。");
				htDesc.Add("C1NumericEdit.DataType", "Value属性的类型。");
				htDesc.Add("MaskInfo.PromptChar", "编辑模式下，空的掩码位置显示的字符。");
				htDesc.Add("C1TextBox.ValueIsDbNull", "获取或设置一个值，该值指示是否Value为DBNull。");
				htDesc.Add("ParseInfo.NullText", "表示DBNull值的字符串。");
				htDesc.Add("ParseInfo.CustomFormat", "自定义格式说明符（仅用于日期时间和布尔类型的解析过程）。");
				htDesc.Add("C1TextBox.CaseSensitive", "如果字符串比较是区分大小写的则为True，否则为False。");
				htDesc.Add("MaskInfo.CaseSensitive", "当带有掩码字面值的字符串比较为大小写敏感的则为True，否则为False。");
				htDesc.Add("C1TextBox.AcceptsTab", "表示在掩码编辑或者DateTimeInput模式下，控件是否接受Tab和Shift+Tab键并且将焦点移动到上一个/下一个输入字符分组。");
				// MaskInfo.EmptyAsNull is the last Chinese description. The entries that follow go
				// into htGetStr, and this block adds nothing to htCat after its opening ten keys.
				htDesc.Add("MaskInfo.EmptyAsNull", "如果为True，空字符串解释为空值（为DBNull）。");
			

				// The Chinese messages use key forms such as button descriptions without quotes
				// and the parsing message without line breaks. Keys written this way match the
				// Korean entries' keys, not the Japanese ones.
				htGetStr.Add("Indicates that none of the bit styles are allowed.", "表示不允许任何位样式。");
				htGetStr.Add("Indicates that the X key starts entry of the exponent part in scientific-notation numbers.", "表示X键开始进入科学计数法表示的数字的指数部分。");
				htGetStr.Add("Indicates that the numeric string can be in exponential notation.", "表示数值字符串可以作为指数符号。");
				htGetStr.Add("Can't assign text to readonly, disabled or hidden GaldaZo control when its Text property is not detached.", "当GaldaZo控件的Text属性未分离时，无法向只读，禁用或者隐藏的GaldaZo控件指定文本。");
				// No maps to itself here, while Yes is translated further down, so a Chinese
				// lookup of No returns the English word.
				htGetStr.Add("No", "No");
				htGetStr.Add("Parsing error: Value \"{0}\" cannot be converted to the destination type {1} using format \"{2}\".", "解析错误：值“{0}”无法使用格式“{2}”转换为目标类型{1}。");
				htGetStr.Add("Delete row button.", "删除行按钮。");
				htGetStr.Add("Indicates that the numeric string can have a decimal point.", "表示数值字符串可以具有小数点。");
				htGetStr.Add("Show up/down buttons.", "显示上/下按钮。");
				htGetStr.Add("Indicates that F9 toggles the sign of the displayed number.", "表示F9切换显示数值的符号。");
				// The Chinese value places the marked letter inside fullwidth parentheses, （&S）,
				// the same form as （&C） and （&T） further down. The & still precedes a Latin
				// letter, as in the key.
				htGetStr.Add("&Static Memory", "静态存储器（&S）");
				htGetStr.Add("Indicates that F4 enters the \"not a number\" value (NaN).", "表示F4键输入一个“非数值”的值（NaN）。");
				htGetStr.Add("There are duplicate placeholders in the collection.", "集合中包含重复的占位符。");
				htGetStr.Add("Indicates that the numeric string can have hexadecimal digits A-F and a-f.", "表示数值字符串可以具有十六进制的位A-F以及a-f。");
				htGetStr.Add("Wrong margins: \"{0}\". They should be specified in the format: \"left, right, top, bottom\".", "错误的边距：“{0}”。应当按照格式：“左，右，上，下”指定。");
				htGetStr.Add("Add row button.", "添加行按钮。");
				htGetStr.Add("Indicates that dropdown form has constant rightEdge.", "表示下拉窗体具有恒定的右边缘。");
				// C1DbNavigator maps to itself in this block too.
				htGetStr.Add("C1DbNavigator", "C1DbNavigator");
				htGetStr.Add("Unable to convert ValueOnError to the destination type. ErrorInfo.ValueOnError will be set to DbNull.", "无法将ValueOnError转换成目标类型。ErrorInfo.ValueOnError将被设置为DBNull。");
				htGetStr.Add("On", "开");
				htGetStr.Add("Entered value rejected by validation after parsing.", "解析之后，输入的值被验证逻辑拒绝。");
				htGetStr.Add("The placeholder '{0}' is reserved as a special character.", "占位符'{0}'是一个保留的特殊字符。");
				htGetStr.Add("&Clear", "清空（&C）");
				htGetStr.Add("Indicates that FormatType property is inherited.", "表示FormatType属性是继承的。");
				htGetStr.Add("GaldaZo Validation Error", "GaldaZo验证错误");
				htGetStr.Add("Update button.", "更新按钮。");
				htGetStr.Add("Refresh button.", "刷新按钮。");
				htGetStr.Add("Do you want to delete the row?", "确认删除此行？");
				htGetStr.Add("Null value is not allowed for this field.", "此字段不支持空值。");
				htGetStr.Add("First row", "第一行");
				htGetStr.Add("The control must implement IGaldaZoControl interface.", "控件必须实现IGaldaZoControl接口。");
				// (none) and (empty) both map to （空） here. A Hashtable allows equal values under
				// different keys, so only the keys must be unique.
				htGetStr.Add("(none)", "（空）");
				htGetStr.Add("Delete row", "删除行");
				htGetStr.Add("Specifies that no options are set.", "表示没有选项设置。");
				htGetStr.Add("Control does not belong to the form.", "控件不属于该窗体。");
				htGetStr.Add("Indicates that extra white space characters in the middle of the string must be ignored during parsing, except if those white space characters occur in the DateTimeFormatInfo format patterns.", "表示在解析过程中，字符串中间多余的空白字符应当被忽略，除非这些空白字符位于DateTimeFormatInfo格式模式之中。");
				htGetStr.Add("Setting Value cancelled by the DataSource.", "设定值被数据源取消。");
				htGetStr.Add("Error", "错误");
				htGetStr.Add("Localizable interface string.", "可本地化的接口字符串。");
				htGetStr.Add("An attempt to assign negative value to a property of the Margins object.", "试图设置负数值给Margins对象的属性。");
				htGetStr.Add("Cancel button.", "取消按钮。");
				htGetStr.Add("Indicates that the numeric string can have a leading sign.", "表示数值字符串可以具有一个前导符号。");
				htGetStr.Add("String rejected by validation before parsing.", "字符串在解析之前被验证逻辑拒绝。");
				htGetStr.Add("Indicates that the numeric string can have group separators.", "表示数值字符串可以具有组分隔符。");
				htGetStr.Add("Apply button.", "应用按钮。");
				htGetStr.Add("Indicates that the numeric string can have one pair of parentheses enclosing the number.", "表示数值字符串可以具有一对括号包围数字。");
				htGetStr.Add("PromptChar must be a printable character.", "PromptChar必须是可打印字符。");
				htGetStr.Add("Cannot cast type {0} to {1}. If {0} is derived from {1}, the error can be caused by multiple copies of the assembly loaded in memory (for example, this can happen if the assembly is present both in the GAC and in the project bin directory).", "无法将类型{0}转换成{1}。如果{0}继承自{1}，这个错误可能由于多个程序集的拷贝同时加载到内存的原因造成（例如，当该程序集同时存在于GAC和工程的Bin目录时，会造成此错误）。");
				htGetStr.Add("Indicates that dropdown form can get input focus.", "表示下拉窗体可以获取输入焦点。");
				htGetStr.Add("Apply", "应用");
				htGetStr.Add("Indicates that dropdown form has constant size.", "表示下拉窗体具有恒定的尺寸。");
				htGetStr.Add("The content \"{0}\" is too long for the mask: \"{1}\".", "内容“{0}”相对于掩码：“{1}”过长。");
				htGetStr.Add("Value Collection Editor", "Value集合编辑器");
				htGetStr.Add("Indicates that the default formatting options must be used.", "表示必须使用的默认格式设置选项。");
				// The value keeps {0} after 的 and a space: with argument 25 it becomes 的 25.
				htGetStr.Add("of {0}", "的 {0}");
				htGetStr.Add("(inactive)", "（已停用）");
				htGetStr.Add("Off", "关");
				htGetStr.Add("Item separator cannot be an empty string.", "项目分隔符不能为空字符串。");
				htGetStr.Add("Indicates that TrimStart property is inherited.", "表示TrimStart属性是继承的。");
				// The placeholder follows 关于 directly with no space: with argument X the text
				// reads 关于X...
				htGetStr.Add("About {0}...", "关于{0}...");
				htGetStr.Add("Indicates that '+' makes the displayed number positive.", "表示'+'将显示的数值变为正数。");
				htGetStr.Add("Multiline mode. Changes the meaning of ^ and $ so they match at the beginning and end, respectively, of any line, and not just the beginning and end of the entire string.", "多行模式。更改 ^ 和 $ 的含义，使它们分别在任意一行的行首和行尾匹配，而不仅仅在整个字符串的开头和结尾匹配。");
				htGetStr.Add("Indicates that trailing white space characters must be ignored during parsing, except if those white space characters occur in the DateTimeFormatInfo format patterns.", "表示在解析过程中，字符串尾部多余的空白字符应当被忽略，除非这些空白字符位于DateTimeFormatInfo格式模式之中。");
				htGetStr.Add("Indicates that the numeric string is parsed as currency if it contains a currency symbol.", "表示如果数值字符串包含货币符号将作为货币解析。");
				htGetStr.Add("Placeholders with empty LookupChars are not allowed.", "不允许具有空的LookupChars的占位符。");
				htGetStr.Add("(Invariant Culture)", "（不区分区域性）");
				htGetStr.Add("Indicates that dropdown form will not be cancelled when Escape is pressed.", "表示当Escape键被按下时，不会取消并关闭下拉窗体。");
				htGetStr.Add("Indicates that extra white space characters anywhere in the string must be ignored during parsing, except if those white space characters occur in the DateTimeFormatInfo format patterns.", "表示在解析过程中，字符串任意位置多余的空白字符应当被忽略，除非这些空白字符位于DateTimeFormatInfo格式模式之中。");
				htGetStr.Add("Next row button.", "下一行按钮。");
				htGetStr.Add("Show dropdown button.", "显示下拉按钮。");
				htGetStr.Add("Indicates that none of the properties are inherited.", "表示没有属性被继承。");
				htGetStr.Add("Determines when PostChanges event should occur.", "确定何时应当触发PostChanges事件。");
				htGetStr.Add("Indicates that the numeric string can have a trailing sign.", "表示数值字符串可以具有一个尾部符号。");
				htGetStr.Add("Enables ECMAScript-compliant behavior for the expression.", "为表达式启用符合 ECMAScript 的行为。");
				htGetStr.Add("Indicates that leading white space characters must be ignored during parsing, except if those white space characters occur in the DateTimeFormatInfo format patterns.", "表示在解析过程中，字符串开始位置多余的空白字符应当被忽略，除非这些空白字符位于DateTimeFormatInfo格式模式之中。");
				htGetStr.Add("Indicates that, if the parsed string contains only the time and not the date, the date with year = 1, month = 1, and date = 1 is assumed. Otherwise, the current date is assumed.", "指示，如果分析的字符串仅包含的时间和日期，年的日期= 1，月= 1，和日期=则假定为1，否则，当按照前日期假设。");
				htGetStr.Add("(empty)", "（空）");
				htGetStr.Add("Indicates that a leading white-space character must be ignored during parsing.", "表示解析过程中忽略前导空白字符。");
				htGetStr.Add("The entered string cannot be parsed.", "输入字符串无法被解析。");
				htGetStr.Add("Indicates that ErrorMessage property is inherited from ErrorInfo.ErrorMessage property.", "表示ErrorMessage属性继承自ErrorInfo.ErrorMessage属性。");
				htGetStr.Add("Indicates that none of the dropdown form options are selected.", "表示未选择下拉窗体选项。");
				htGetStr.Add("Indicates that CopyWithLiterals property is inherited.", "表示CopyWithLiterals属性是继承的。");
				htGetStr.Add("Eliminates unescaped white space from the pattern and enables comments marked with #.", "消除模式中的非转义空白并启用由 # 标记的注释。");
				htGetStr.Add("???", "???");
				htGetStr.Add("String does not conform to specified Wildcard pattern(s).", "字符串不匹配指定的通配符模式。");
				htGetStr.Add("'{0}'  Special Character", "'{0}' 特殊字符");
				htGetStr.Add("Indicates that dropdown form has constant heigth.", "表示下拉窗体具有恒定的高度。");
				htGetStr.Add("TypeConverter not found for the type \"{0}\".", "找不到类型“{0}”的TypeConverter。");
				htGetStr.Add("Indicates that NullText property is inherited.", "表示NullText属性是继承的。");
				// Like the Korean key, this key stores a real line feed before the closing
				// parenthesis, and the value puts one at the same place inside its fullwidth
				// parentheses.
				htGetStr.Add("Specifies single-line mode. Changes the meaning of the dot (.) so it matches every character (instead of every character except\n).", "指定单行模式。改变点（.）的含义为匹配任意字符（而不是除了\n之外的任意字符）。");
				htGetStr.Add("Indicates that TrimEnd property is inherited.", "表示TrimEnd属性是继承的。");
				htGetStr.Add("Indicates that dropdown form will be automatically resized to fit OwnerControl rightEdge.", "表示下拉窗体将自动改变尺寸以适应OnwerControl的右边缘。");
				htGetStr.Add("Hexadecimal formats apply to integer numbers only.", "十六进制格式仅适用于整数。");
				// &Today becomes 今日（&T）, keeping T as the marked letter.
				htGetStr.Add("&Today", "今日（&T）");
				htGetStr.Add("Add row", "添加行");
				htGetStr.Add("Class {0} cannot be found.", "无法找到类{0}。");
				htGetStr.Add("Cancel", "取消");
				htGetStr.Add("No buttons.", "没有按钮。");
				htGetStr.Add("The value is out of range or does not belong to the list of possible values.", "该值超界或者没有包含在可选值列表中间。");
				htGetStr.Add("(Current Culture)", "（当前文化）");
				htGetStr.Add("Used object is null or has invalid type. C1RadioGroup can contain only RadioButton controls.", "使用的对象为空或者包含无效类型。C1RadioGroup仅能包含RadioButton控件。");
				htGetStr.Add("Edit row", "编辑行");
				htGetStr.Add("Indicates that Decimal key enters a decimal separator regardless of culture settings.", "表示Decimal键将无视区域设置，始终输入一个小数点。");
				htGetStr.Add("Specifies that the search will be from right to left instead of from left to right.", "指定搜索将从右向左而不是从左向右执行。");
				htGetStr.Add("Next row", "下一行");
				htGetStr.Add("Unable to format value: \"{0}\".", "无法格式化值：“{0}”。");
				htGetStr.Add("GaldaZo Data Type Conversion Error", "GaldaZo数据类型转换错误");
				htGetStr.Add("String not found in the ExactList.", "ExactList中没有找到字符串。");
				htGetStr.Add("Edit row button.", "编辑行按钮。");
				htGetStr.Add("Nothing (null) cannot be converted to any type.", "空引用（null）无法被转换为任何类型。");
				htGetStr.Add("Indicates that EmptyAsNull property is inherited.", "表示EmptyAsNull属性是继承的。");
				htGetStr.Add("String does not match the specified Regular expression.", "字符串不匹配指定的正则表达式。");
				htGetStr.Add("Last row button.", "末尾行按钮。");
				htGetStr.Add("Indicates that none of special keys are used in the NumericInput mode.", "表示在NumericInput模式下，没有使用特殊按键。");
				// As in the Korean block, {0} has no quotes in this key; with abc and 00-00 the
				// value reads abc不符合Mask：“00-00”。
				htGetStr.Add("{0} does not conform to the mask: \"{1}\".", "{0}不符合Mask：“{1}”。");
				htGetStr.Add("Indicates that CustomFormat property is inherited.", "表示CustomFormat属性是继承的。");
				htGetStr.Add("An attempt to assign a value to Margins object greater then size of textbox.", "尝试将大于文本框尺寸的值赋给Margins对象。");
				htGetStr.Add("Indicates that F2 enters negative infinity (-Infinity).", "表示F2输入负无穷大。");
				htGetStr.Add("Indicates that trailing white-space character must be ignored during parsing.", "表示在解析过程中，尾部的空白字符将被忽略。");
				htGetStr.Add("Previous row button.", "前一行按钮。");
				htGetStr.Add("Indicates that dropdown form will not be closed when Enter is pressed.", "表示在回车键被按下时，下拉窗体不会被关闭。");
				htGetStr.Add("First row button.", "第一行按钮。");
				htGetStr.Add("Placeholders with empty PlaceHolder char are not allowed.", "不允许空的PlaceHoder字符的占位符。");
				htGetStr.Add("Empty", "空");
				htGetStr.Add("Indicates that CaseSensitive property is inherited.", "表示CaseSensitive属性是继承的。");
				htGetStr.Add("Text length exceeds MaxLength.", "文字长度超过最大长度。");
				htGetStr.Add("Yes", "是");
				htGetStr.Add("Formats 'r' and 'R' are used with Single and Double types only.", "格式'r'以及'R'仅用在单精度和双精度类型上。");
				htGetStr.Add("Property {0} is not found in the control.", "在控件上没有找到属性{0}。");
				htGetStr.Add("Indicates that F3 enters positive infinity (+Infinity).", "表示F3输入正无穷大。");
				// M&{0} = {1} maps to itself, the same as in the other two blocks.
				htGetStr.Add("M&{0} = {1}", "M&{0} = {1}");
				htGetStr.Add("Confirmation", "确认");
				htGetStr.Add("Row:", "行：");
				// This long regex sentence carries no braces, so its (?<name>...) and (?:...) text
				// is never read as a placeholder, and the Chinese value keeps both forms verbatim.
				htGetStr.Add("Specifies that the only valid captures are explicitly named or numbered groups of the form (?<name>...). This allows parentheses to act as noncapturing groups without the syntactic clumsiness of (?:...).", "指定有效的捕获仅为形式为 (?<name>...) 的显式命名或编号的组。这使未命名的圆括号可以充当非捕获组，并且不会使表达式的语法 (?:...) 显得笨拙。");
				htGetStr.Add("Refresh", "刷新");
				htGetStr.Add("Error occurred: {0}", "错误发生：{0}");
				htGetStr.Add("Previous row", "前一行");
				htGetStr.Add("Increment is DbNull.", "增量值为DBNull。");
				htGetStr.Add("Indicates that '-' makes the displayed number negative.", "表示'-'使得显示的数值变为负值。");
				htGetStr.Add("Show button to start a modal dialog.", "显示一个启动模态对话框的按钮。");
				htGetStr.Add("Last row", "末尾行");
				htGetStr.Add("The value is not allowed, excluded from range.", "该值是不允许的，从范围中排除。");
				// Set M&{0} becomes 设置 M&{0}, so with argument 3 the text reads 设置 M&3, and the &
				// still precedes the argument.
				htGetStr.Add("Set M&{0}", "设置 M&{0}");
				htGetStr.Add("&Clear All", "全部清除（&C）");
				// The value uses a fullwidth colon and puts {0} right after it, so the argument
				// follows the colon with no space.
				htGetStr.Add("Today: {0}", "今日：{0}");
				// Update is the last Add of the method. After it InitTables returns, leaving
				// whatever the matching block added in the caller's tables and every other entry
				// as it was.
				htGetStr.Add("Update", "更新");
			}
/* END ZH */
		}
	}
}
