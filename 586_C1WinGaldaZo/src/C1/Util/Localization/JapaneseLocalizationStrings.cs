/*
 * Fills caller-supplied lookup tables with Japanese text when the given culture name begins with
 * "ja", and leaves them untouched for any other culture. A single static method does all the work.
 * It receives the tables, tests the culture name once, then adds entries in a fixed order:
 * descriptions first, then categories, then general strings. Keys are English identifiers or
 * English source sentences, and values are the matching Japanese text, though some values are left
 * in English. Nothing is kept between calls; all state lives in the tables, which the caller owns
 * and must pass in without these keys already present.
 */
using System;
using System.Collections;

namespace C1.Util.Localization
{
	/// <summary>
	/// Holds no fields and no instance members, only the static method below, so creating an
	/// instance would serve no purpose; every effect of the class is on the tables its caller
	/// passes in.
	/// </summary>
	internal class JapaneseLocalizationStrings
	{
		/// <summary>
		/// Adds each entry with Hashtable.Add, which throws ArgumentException when the key is
		/// already present. So each table must not yet hold any of these keys, and the method can
		/// run only once per set of tables; a second call with the same tables fails on the first
		/// description key. A null cultureName throws NullReferenceException at the culture test
		/// before any table is touched. A null table throws only after the test passes, at its
		/// first Add.
		/// </summary>
		internal static void AddJapaneseStrings(Hashtable descriptions, Hashtable categories, Hashtable strings, Hashtable otherStrings, string cultureName)
		{
			// String.StartsWith(string) compares with the current culture and is case-sensitive.
			// So "ja" and "ja-JP" pass, while "en-US", an empty string and an upper-case "JA-JP"
			// do not. Any name that merely begins with these two lowercase letters also passes.
			// When the test fails the method returns at once and every table keeps exactly the
			// contents the caller passed in.
			if (cultureName.StartsWith("ja"))
			{
				// Description keys take the form TypeName.MemberName, and Hashtable compares
				// string keys by their exact characters, so an entry under "C1TextBox.Value" is
				// not found as "c1textbox.value". If any Add throws partway, entries added before
				// it stay in their tables. A failure on a description key therefore leaves the
				// earlier descriptions in place and none of the category or string entries.
				descriptions.Add("C1DateEdit.Calendar", "ドロップダウンカレンダーオブジェクトです。");
				// The same Japanese sentence, word for word, is stored again under
				// C1Label.FormatType. Each key names exactly one type, so rewording the text for
				// one type leaves the others unchanged; a shared wording must be edited under
				// every prefix that carries it.
				descriptions.Add("C1DateEdit.FormatType", "標準の .NET 書式、カスタム書式などを含め、書式化の方法を決める列挙値です。");
				descriptions.Add("C1DateEdit.ShowUpDownButtons", "[アップ]/[ダウン]ボタンを表示するかどうかを示す値を取得または設定します。");
				// The C1DbNavigator entries run from here through its Deleting key and mix event
				// texts, which say when something occurs, with property texts. Adding and Deleting
				// come after VisibleButtons; that placement has no effect on lookup because
				// Hashtable keeps no order.
				descriptions.Add("C1DbNavigator.BeforeAction", "ボタンがクリックされたとき、アクションが実行される前に発生します。");
				// Unlike its neighbours, this value is an English sentence. The method stores it
				// exactly as written, so under a Japanese culture this key still maps to English
				// text.
				descriptions.Add("C1DbNavigator.BindingSource", "The BindingSource object to which the control is bound.");
				descriptions.Add("C1DbNavigator.BorderStyle", "ナビゲータの境界線スタイルです。");
				descriptions.Add("C1DbNavigator.ButtonClick", "ボタンがクリックされたとき、アクションが実行された後で発生します。");
				descriptions.Add("C1DbNavigator.ButtonCursor", "マウスがナビゲータボタン上に移動するときに表示するカーソルです。");
				// Member names quoted inside a value, such as ButtonCursor here, are written in
				// Latin letters exactly as the keys spell them, and are not translated into
				// Japanese.
				descriptions.Add("C1DbNavigator.ButtonCursorChanged", "ButtonCursor プロパティの値が変更されたときに発生します。");
				descriptions.Add("C1DbNavigator.ButtonSize", "ナビゲータボタンのサイズです。");
				descriptions.Add("C1DbNavigator.ButtonStyle", "ナビゲータボタンのスタイルです。");
				descriptions.Add("C1DbNavigator.ButtonTextAlign", "ナビゲーションボタン内のイメージに関連付けてテキストを配置する方法を制御します。");
				descriptions.Add("C1DbNavigator.ButtonTexts", "ボタン上に表示するテキストを取得または設定します。");
				descriptions.Add("C1DbNavigator.ButtonToolTips", "ナビゲータボタンのツールチップを定義する文字列コレクションです。");
				descriptions.Add("C1DbNavigator.CausesFormValidation", "ナビゲータによってボタンのクリックがハンドルされる前に、フォーカスがあるコントロールを検証するかどうかを示す値を取得または設定します。");
				descriptions.Add("C1DbNavigator.ColorButtons", "ナビゲータボタンに色つきのビットマップを指定するかどうかを示す値を取得または設定します。");
				// The value keeps the English literal True for the Boolean setting, as do the
				// other texts further down that describe what setting a flag to True or False
				// does.
				descriptions.Add("C1DbNavigator.ColorWhenHover", "True を設定すると、項目上にマウスを移動すると、ナビゲータはそれを色付きのビットマップで表示します。");
				descriptions.Add("C1DbNavigator.ConfirmDelete", "レコードを削除する前に確認ダイアログを表示するかどうかを示す値を取得または設定します。");
				descriptions.Add("C1DbNavigator.Editing", "[行の編集]ボタンが押されたときに発生します。");
				descriptions.Add("C1DbNavigator.EnabledButtons", "どのボタンを有効にするかを指定する列挙型のフラグです。");
				descriptions.Add("C1DbNavigator.Error", "ボタンのクリックによって実行されるアクションが例外を起こしたときに発生します。");
				descriptions.Add("C1DbNavigator.ErrorProvider", "現在のデータ行のエラー状態を示すために使用する ErrorProvider オブジェクトを取得または設定します。");
				descriptions.Add("C1DbNavigator.HorizontalIndent", "境界線とボタンとの間の水平方向のマージンです。");
				descriptions.Add("C1DbNavigator.ImageList", "強調表示無しのボタンイメージを表示するために使用する ImageList を取得または設定します。");
				descriptions.Add("C1DbNavigator.ImageListHighlight", "強調表示状態のボタンイメージを表示するために使用する ImageList を取得または設定します。");
				descriptions.Add("C1DbNavigator.ItemChanged", "現在の変更されている場合に発生します。");
				// The MoveDelayFirst and MoveDelayNext texts give their values in milliseconds.
				// The unit is only part of the wording; nothing here checks, stores or converts a
				// number.
				descriptions.Add("C1DbNavigator.MoveDelayFirst", "[前の行]/[次の行]ボタンが押されてから自動的にスクロールが開始するまでの遅延時間をミリ秒単位で指定します。");
				descriptions.Add("C1DbNavigator.MoveDelayNext", "自動スクロールによる行の移動ごとの経過時間をミリ秒単位で指定します。");
				descriptions.Add("C1DbNavigator.PageSize", "行位置編集フィールドにフォーカスがあるとき、ユーザーが[PageUp]/[PageDown]キーを押したときに移動する行数を指定します。");
				descriptions.Add("C1DbNavigator.PositionChanged", "行の位置が変更されたときに発生します。");
				descriptions.Add("C1DbNavigator.PositionVisible", "行位置編集フィールドと行キャプションをナビゲータ内に表示するかどうかを示す値を取得または設定します。");
				descriptions.Add("C1DbNavigator.RefreshData", "[データの再取得]ボタンが押されたときに発生します。");
				descriptions.Add("C1DbNavigator.ShowToolTips", "ツールチップをボタンに表示するかどうかを示す値を取得または設定します。");
				descriptions.Add("C1DbNavigator.UIStrings", "ユーザーインタフェース文字列のコレクションを取得します。");
				descriptions.Add("C1DbNavigator.UpdateData", "[データの更新]ボタンが押されたときに発生します。");
				descriptions.Add("C1DbNavigator.VerticalAlign", "ナビゲータボタンの垂直方向の位置です。");
				descriptions.Add("C1DbNavigator.VerticalIndent", "境界線とボタンとの間の垂直方向のマージンです。");
				descriptions.Add("C1DbNavigator.VisibleButtons", "どのボタンを表示するかを指定する列挙型のフラグです。");
				descriptions.Add("C1DbNavigator.Adding", "[行の追加]ボタンが押されたときに発生します。");
				descriptions.Add("C1DbNavigator.Deleting", "[行の削除]ボタンが押されたときに発生します。");
				// The C1DropDownControl entries cover border, button, drop-down and up/down
				// settings and their change events. BorderStyle, ButtonCursor and VisibleButtons
				// also appear under C1DbNavigator, but as separate keys with their own wording, so
				// an edit to one does not reach the other.
				descriptions.Add("C1DropDownControl.BorderStyle", "コントロールの境界線のスタイルを指定します。");
				descriptions.Add("C1DropDownControl.BorderStyleChanged", "BorderStyle プロパティの値が変更されたときに発生します。");
				descriptions.Add("C1DropDownControl.ButtonCursor", "マウスがボタン上に移動するときに表示するカーソルです。");
				descriptions.Add("C1DropDownControl.ButtonCursorChanged", "ButtonCursor プロパティの値が変更されたときに発生します。");
				descriptions.Add("C1DropDownControl.ButtonWidth", "それぞれの表示ボタンの幅です。");
				descriptions.Add("C1DropDownControl.DropDownClosed", "ドロップダウンが閉じたときに発生します。");
				descriptions.Add("C1DropDownControl.DropDownFormAlign", "コントロールに関連付けられているドロップダウンフォームの位置です。");
				descriptions.Add("C1DropDownControl.DropDownFormAlignChanged", "DropDownFormAlign プロパティの値が変更されたときに発生します。");
				descriptions.Add("C1DropDownControl.DropDownFormClassName", "ドロップダウンウィンドウとして使用するフォームのクラス名を指定します。");
				descriptions.Add("C1DropDownControl.DropDownOpened", "ドロップダウンが開いたときに発生します。");
				descriptions.Add("C1DropDownControl.GapHeight", "コントロール端とドロップダウン間のピクセル単位の間隔です。");
				descriptions.Add("C1DropDownControl.InterceptArrowKeys", "上もしくは下矢印キーを[アップ]/[ダウン]ボタンのクリックとして扱うかどうかを示す値を取得または設定します。");
				descriptions.Add("C1DropDownControl.ModalButtonClick", "[モーダル]ボタンがクリックされたときに発生します。");
				descriptions.Add("C1DropDownControl.MouseClickPassThrough", "ドロップダウンを閉じた後にマウスクリックイベントをスルーするかどうかを取得または設定します。");
				descriptions.Add("C1DropDownControl.ShowDropDownButton", "ドロップダウンボタンを表示するかどうかを示す値を取得または設定します。");
				descriptions.Add("C1DropDownControl.ShowUpDownButtons", "[アップ]/[ダウン]ボタンを表示するかどうかを示す値を取得または設定します。");
				descriptions.Add("C1DropDownControl.UpDownButtonClick", "[アップ]/[ダウン]ボタンをクリックしたときに発生します。");
				descriptions.Add("C1DropDownControl.VisibleButtons", "どのボタンを表示するかを示す列挙体のフラグです。");
				// All eight C1GroupBox values, from CaptionBackColor to TextMargin, are English
				// sentences, so this type has no Japanese description text in the table at all.
				descriptions.Add("C1GroupBox.CaptionBackColor", "Gets or sets the background color for the caption area of the groupbox.");
				descriptions.Add("C1GroupBox.CaptionForeColor", "Gets or sets the text color for the caption area of the groupbox.");
				descriptions.Add("C1GroupBox.Checked", "Gets or sets the value indicating whether the groupbox checkbox is checked (unchecked checkbox disables all child controls).");
				descriptions.Add("C1GroupBox.CheckBoxVisible", "Gets or sets the value indicating whether the checkbox is visible in the groupbox caption.");
				descriptions.Add("C1GroupBox.LookAndFeel", "Gets or sets the visual style of the groupbox.");
				descriptions.Add("C1GroupBox.Text", "Gets or sets the text of the groupbox caption.");
				descriptions.Add("C1GroupBox.TextAlign", "Gets or sets the alignment of the caption area text on the groupbox control.");
				descriptions.Add("C1GroupBox.TextMargin", "Gets or sets the margin between the left side of the groupbox and its text.");
				// The C1Label keys share many member names and, word for word, many texts with the
				// C1TextBox block further down, for example CaseSensitive, NullText, TrimStart and
				// TrimEnd. Each copy is a separate entry that has to be changed on its own.
				descriptions.Add("C1Label.BindingFormatting", "データソースから値が検索されるときに発生します。");
				descriptions.Add("C1Label.CaseSensitive", "文字列比較で大文字と小文字を区別するかどうかを示す値を取得または設定します。");
				descriptions.Add("C1Label.Culture", "カルチャ ID です。");
				descriptions.Add("C1Label.CultureInfoSetup", "スタートアップ時もしくは Culture プロパティが変更されたときに発生します。");
				// The CurrentTimeZone, DaylightTimeAdjustment and GMTOffset texts refer to one
				// another by property name. The conditions they quote, such as CurrentTimeZone =
				// False, are written as code expressions inside the Japanese sentence.
				descriptions.Add("C1Label.CurrentTimeZone", "True を設定すると、Value プロパティは現在のタイムゾーンで保存されます。False を設定すると、GMTOffset プロパティで定義されたタイムゾーンで調整されます。");
				descriptions.Add("C1Label.CustomFormat", "FormatType = FormatTypeEnum.CustomFormat のときに使用されるカスタム書式を指定します。");
				descriptions.Add("C1Label.DataField", "コントロールに連結するデータソースオブジェクトのフィールドです。");
				descriptions.Add("C1Label.DataSource", "コントロールに連結するデータソースオブジェクトです。");
				descriptions.Add("C1Label.DataType", "Value プロパティの型です。");
				descriptions.Add("C1Label.DataTypeChanged", "DataType プロパティの値が変更されたときに発生します。");
				descriptions.Add("C1Label.DaylightTimeAdjustment", "GMTOffset プロパティで指定された値を、サマータイムによる変更によって進めたり戻したりできます（CurrentTimeZone = False の場合のみ）。");
				descriptions.Add("C1Label.EmptyAsNull", "True を設定すると、空値は null 値（DbNull）と解釈されます。");
				descriptions.Add("C1Label.ErrorProvider", "コントロールのエラー状態を示すために使用する ErrorProvider オブジェクトを取得または設定します。");
				descriptions.Add("C1Label.FormatError", "保存された値の書式化中にエラーが起こった場合に発生します。");
				descriptions.Add("C1Label.FormatInfo", "値を表示するために使用する書式です。");
				descriptions.Add("C1Label.Formatted", "値が書式化された後で発生します。");
				descriptions.Add("C1Label.Formatting", "プログラムで値を書式化する際に発生します。");
				descriptions.Add("C1Label.FormatType", "標準の .NET 書式、カスタム書式などを含め、書式化の方法を決める列挙値です。");
				descriptions.Add("C1Label.GMTOffset", "CurrentTimeZone = False の場合に使用する、Value プロパティのタイムゾーンです。");
				descriptions.Add("C1Label.MaskInfo", "マスク設定を編集します。");
				descriptions.Add("C1Label.NullText", "DbNull 値を表す文字列です。");
				descriptions.Add("C1Label.Tag", "コントロールに関連付けられたユーザー定義データを取得または設定します。");
				descriptions.Add("C1Label.TextDetached", "Value および Text プロパティを独立して設定することができるかどうかを示す値を取得または設定します。");
				descriptions.Add("C1Label.TrimEnd", "True を設定すると、文字列に続く空白を削除します。");
				descriptions.Add("C1Label.TrimStart", "True を設定すると、文字列の先頭の空白を削除します。");
				// UseColumnStyles is the one English value in the C1Label block. The same English
				// sentence is stored again under C1TextBox.UseColumnStyles.
				descriptions.Add("C1Label.UseColumnStyles", "Indicates whether to honor the ColumnStyle properties defined on the C1ViewColumn object that this control is bound to.");
				descriptions.Add("C1Label.UserCultureOverride", "True を設定すると、現在のユーザー地域の設定が選択されたカルチャでオーバーライドされます。");
				// The word GaldaZo stays in Latin letters inside the Japanese value, as it does in
				// C1TextBox.Value and in the GaldaZo error titles among the general strings.
				descriptions.Add("C1Label.Value", "GaldaZo コントロールのメインの連結プロパティです。");
				descriptions.Add("C1Label.ValueChanged", "Value プロパティの値が変更されたときに発生します。");
				descriptions.Add("C1Label.ValueIsDbNull", "Value プロパティが DbNull かどうかを示す値を取得または設定します。");
				// The C1NumericEdit entries cover the drop-down calculator and the up/down step
				// amount. Its FormatType wording matches C1TextBox.FormatType, while C1DateEdit
				// and C1Label use a slightly different phrasing of the same sentence.
				descriptions.Add("C1NumericEdit.Calculator", "ドロップダウン電卓オブジェクトです。");
				descriptions.Add("C1NumericEdit.CalculatorButtonStyle", "ドロップダウン電卓ボタンのスタイルを指定します。");
				descriptions.Add("C1NumericEdit.CalculatorNumberFormat", "ドロップダウン電卓を開くときに使用するカスタム書式を指定します。");
				descriptions.Add("C1NumericEdit.DataType", "Value プロパティの型です。");
				descriptions.Add("C1NumericEdit.FormatType", "標準の .NET 書式、カスタム書式などを含め、書式化方法を決める列挙値です。");
				descriptions.Add("C1NumericEdit.Increment", "[アップ]/[ダウン]ボタンをクリックしたとき、増加もしくは減少する量を指定します。");
				// The fourteen C1ProgressBar values, from BindingFormatting to ValueChanged, are
				// English. The Text value quotes the marker {0} inside its own sentence, so that
				// description text itself contains a format marker.
				descriptions.Add("C1ProgressBar.BindingFormatting", "Occurs when the value is retrieved from the data source.");
				descriptions.Add("C1ProgressBar.BindingParsing", "Occurs when the value is stored in the data source.");
				descriptions.Add("C1ProgressBar.BorderStyle", "Gets or sets the border style of the progress bar.");
				descriptions.Add("C1ProgressBar.DataSource", "Gets or sets the data source for this control.");
				descriptions.Add("C1ProgressBar.DataField", "Gets or sets the name of the field bound to the control.");
				descriptions.Add("C1ProgressBar.FillColor", "Gets or sets the fill color of the progress bar.");
				descriptions.Add("C1ProgressBar.Maximum", "Gets or sets the maximum value of the range of the control.");
				descriptions.Add("C1ProgressBar.Minimum", "Gets or sets the minimum value of the range of the control.");
				descriptions.Add("C1ProgressBar.Percent", "Gets the current position of the progress bar, in percent.");
				descriptions.Add("C1ProgressBar.PercentChanged", "Occurs when the Percent property value changes.");
				descriptions.Add("C1ProgressBar.Step", "Gets or sets the amount by which a call to the PerformStep method increases the current position of the progress bar.");
				descriptions.Add("C1ProgressBar.Text", "Gets or sets the text shown on the progress bar. If that text contains {0}, the Percent value will be inserted.");
				descriptions.Add("C1ProgressBar.Value", "The main bindable property of the control.");
				descriptions.Add("C1ProgressBar.ValueChanged", "Occurs when the Value property value changes.");
				// The C1PictureBox texts speak of an image rather than a value. ImmediateUpdate
				// names CurrencyManager.EndCurrentEdit() literally, parentheses included, inside
				// the Japanese sentence.
				descriptions.Add("C1PictureBox.BindingFormatting", "データソースからイメージが検索されるときに発生します。");
				descriptions.Add("C1PictureBox.BindingParsing", "データソースにイメージを保存するときに発生します。");
				descriptions.Add("C1PictureBox.DataField", "コントロールに連結するデータソースオブジェクトのフィールドです。");
				descriptions.Add("C1PictureBox.DataSource", "コントロールに連結するデータソースオブジェクトです。");
				descriptions.Add("C1PictureBox.Image", "コントロールに表示するイメージです。");
				descriptions.Add("C1PictureBox.ImageChanged", "Image プロパティの値が変更されたときに発生します。");
				descriptions.Add("C1PictureBox.ImmediateUpdate", "Image プロパティが変更されたすぐ後にイメージをデータソースへ保存するか、CurrencyManager.EndCurrentEdit() の次の呼び出しまでイメージをデータソースへ保存しないようにするかを取得または設定します。");
				// The sixteen C1RadioGroup values, from BindingFormatting to ValuesMatchItems, are
				// English sentences stored unchanged, like those of C1ProgressBar.
				descriptions.Add("C1RadioGroup.BindingFormatting", "Occurs when the value is retrieved from the data source.");
				descriptions.Add("C1RadioGroup.BindingParsing", "Occurs when the value is stored in the data source.");
				descriptions.Add("C1RadioGroup.ButtonCheckedChanged", "Occurs when the Checked property of a radio button changes.");
				descriptions.Add("C1RadioGroup.Click", "Occurs when a radio button is clicked.");
				descriptions.Add("C1RadioGroup.ColumnCount", "Gets or sets the number of columns of radiobuttons.");
				descriptions.Add("C1RadioGroup.DataField", "Gets or sets the name of the field bound to the control.");
				descriptions.Add("C1RadioGroup.DataSource", "Gets or sets the data source for this control.");
				descriptions.Add("C1RadioGroup.ItemIndex", "Gets or sets the index of the currently checked button in the group.");
				descriptions.Add("C1RadioGroup.ItemIndexChanged", "Occurs when the ItemIndex property value changes.");
				descriptions.Add("C1RadioGroup.Items", "Gets the collection of items in this control.");
				descriptions.Add("C1RadioGroup.MapMode", "Gets or sets the mapping mode between the selected item and the corresponding value.");
				descriptions.Add("C1RadioGroup.SelectedItemText", "Gets the text of the currently checked radiobutton.");
				descriptions.Add("C1RadioGroup.Value", "The main bindable property of the control.");
				descriptions.Add("C1RadioGroup.ValueChanged", "Occurs when the Value property value changes.");
				descriptions.Add("C1RadioGroup.Values", "The list of values corresponding to each radiobutton.");
				descriptions.Add("C1RadioGroup.ValuesMatchItems", "Gets the value indicating whether the number of items in the Values collection matches the number of radio buttons.");
				// The C1TextBox block is the largest, covering input modes, masks, parsing,
				// validation, time zones and culture. Several of its texts also appear word for
				// word under C1Label and under the FormatInfo, MaskInfo, ParseInfo, PostValidation
				// and PreValidation prefixes. For example, the AllowDbNull text here matches
				// PostValidation.AllowDbNull, and the EditMask text matches MaskInfo.EditMask.
				descriptions.Add("C1TextBox.AcceptsEscape", "[ESC]キーが押されたとき、それを親フォームに通知せずにコントロールで編集のキャンセルとしてハンドリングするか（AcceptEscape = True）、それをフォームに通知して、フォームが<キャンセル>ボタンを持つ場合にフォームを閉じるか（AcceptEscape = False）を示します。");
				descriptions.Add("C1TextBox.AcceptsTab", "コントロールによって[Tab]および[Shift+Tab]キーを受け入れ、入力マスクおよび日付入力モードの次（もしくは前）の入力文字グループにフォーカスを移動するかどうかを示す値を取得または設定します。");
				descriptions.Add("C1TextBox.AllowDbNull", "コントロール内に DbNull 値を入力することを可能にするかどうかを示す値を取得または設定します。");
				descriptions.Add("C1TextBox.AutoChangePosition", "このプロパティを False に設定すると、ユーザーは次の日付項目に移動するために、右矢印か次のリテラル文字を入力する必要があります。");
				descriptions.Add("C1TextBox.BindingFormatting", "データソースからイメージが検索されるときに発生します。");
				descriptions.Add("C1TextBox.BindingParsing", "データソースに値を保存するときに発生します。");
				descriptions.Add("C1TextBox.BorderStyle", "コントロールの境界線のスタイルを指定します。");
				descriptions.Add("C1TextBox.CaseSensitive", "文字列比較で大文字と小文字を区別するかどうかを示す値を取得または設定します。");
				descriptions.Add("C1TextBox.CausesValidation", "コントロールを検証するかどうか（Validating および Validated イベントを発生させるかどうか）を示す値を取得または設定します。");
				descriptions.Add("C1TextBox.CopyWithLiterals", "True を設定すると、クリップボードにコピーするテキストにリテラルを含めます。数値入力モードおよび入力マスクで使用します。");
				descriptions.Add("C1TextBox.Culture", "カルチャ ID です。");
				descriptions.Add("C1TextBox.CultureInfoSetup", "スタートアップ時もしくは Culture プロパティが変更されたときに発生します。");
				descriptions.Add("C1TextBox.CurrentTimeZone", "True を設定すると、Value プロパティは現在のタイムゾーンで保存されます。False を設定すると、GMTOffset プロパティで定義されたタイムゾーンで調整されます。");
				descriptions.Add("C1TextBox.CustomFormat", "FormatType = FormatTypeEnum.CustomFormat のときに使用されるカスタム書式を指定します。");
				descriptions.Add("C1TextBox.DataField", "コントロールに連結するデータソースオブジェクトのフィールドです。");
				descriptions.Add("C1TextBox.DataSource", "コントロールに連結するデータソースオブジェクトです。");
				descriptions.Add("C1TextBox.DataType", "Value プロパティの型です。");
				descriptions.Add("C1TextBox.DataTypeChanged", "DataType プロパティの値が変更されたときに発生します。");
				descriptions.Add("C1TextBox.DateTimeInput", "日付入力の専用の編集モードを使用するかどうかを示す値を取得または設定します。");
				descriptions.Add("C1TextBox.DaylightTimeAdjustment", "GMTOffset プロパティで指定された値を、サマータイムによる変更によって進めたり戻したりできます（CurrentTimeZone = False の場合のみ）。");
				// The example inside the DisableOnNoData text, CurrencyManager.Count = 0, is part
				// of the wording only; the condition it names is not evaluated anywhere in this
				// method.
				descriptions.Add("C1TextBox.DisableOnNoData", "空のデータソース（例：CurrencyManager.Count = 0）とバウンドするとき、テキストボックスを無効にするかどうかを取得または設定します。");
				descriptions.Add("C1TextBox.DisplayFormat", "コントロールが編集モードでないときに値を表示するために使用する書式です。");
				descriptions.Add("C1TextBox.EditFormat", "コントロールが編集モード（コントロールが編集可能で、入力フォーカスを持っている）のときに表示する値のために使用する書式です。");
				descriptions.Add("C1TextBox.EditMask", "ユーザーの入力を制限する編集マスク文字列です。");
				descriptions.Add("C1TextBox.EmptyAsNull", "True を設定すると、空値は null 値（DbNull）と解釈されます。");
				descriptions.Add("C1TextBox.ErrorInfo", "コントロールのエラーハンドリングに関する設定です。");
				descriptions.Add("C1TextBox.FormatError", "保存された値の書式化中にエラーが起こった場合に発生します。");
				descriptions.Add("C1TextBox.Formatted", "値が書式化された後で発生します。");
				descriptions.Add("C1TextBox.Formatting", "プログラムで値を書式化する際に発生します。");
				descriptions.Add("C1TextBox.FormatType", "標準の .NET 書式、カスタム書式などを含め、書式化方法を決める列挙値です。");
				descriptions.Add("C1TextBox.GMTOffset", "CurrentTimeZone = False の場合に使用する、Value プロパティのタイムゾーンです。");
				descriptions.Add("C1TextBox.InitialSelection", "コントロールが入力フォーカスを受け取ったときの選択位置を取得または設定します。");
				descriptions.Add("C1TextBox.Label", "入力フィールドの関連付けられたラベルコントロールです。");
				descriptions.Add("C1TextBox.Lines", "複数行入力コントロール内のテキストの行です。");
				descriptions.Add("C1TextBox.Margins", "入力コントロールの内容とコントロールの端と間の間隔をピクセル単位で取得または設定します。");
				descriptions.Add("C1TextBox.MarginsChanged", "Margins プロパティの値が変更されたときに発生します。");
				descriptions.Add("C1TextBox.VerticalAlignChanged", "VerticalAlign プロパティの値が変更されたときに発生します。");
				descriptions.Add("C1TextBox.MaskInfo", "マスク設定を編集します。");
				descriptions.Add("C1TextBox.MinShortYear", "先行するゼロを付けずに入力できる最小の年です。");
				descriptions.Add("C1TextBox.NullText", "DbNull 値を表す文字列です。");
				descriptions.Add("C1TextBox.NumericInput", "数値入力の専用の編集モードを使用するかどうかを示す値を取得または設定します。");
				descriptions.Add("C1TextBox.NumericInputKeys", "NumericInput = True のときに使用される特殊キーの有効/無効を指定します。");
				descriptions.Add("C1TextBox.Parsed", "入力文字列を日付に変換した後で発生します。");
				descriptions.Add("C1TextBox.ParseInfo", "ユーザーによって入力された文字列の DataType で指定された型への変換や解析に関する設定です。");
				descriptions.Add("C1TextBox.Parsing", "プログラムで入力文字列を解析する際に発生します。");
				descriptions.Add("C1TextBox.PostValidated", "入力した値を検証した後で発生します。");
				descriptions.Add("C1TextBox.PostValidating", "プログラムで入力値を検証する際に発生します。");
				// PostValidation and PreValidation differ only in whether the rules apply after or
				// before conversion to the DataType type. The PostValidated/PostValidating and
				// PreValidated/PreValidating event texts around them follow the same split.
				descriptions.Add("C1TextBox.PostValidation", "ユーザーによって入力された文字列の DataType で指定された型への変換や解析の後に適用する検証ルールです。");
				descriptions.Add("C1TextBox.PreValidated", "入力文字列が検証された後で発生します。");
				descriptions.Add("C1TextBox.PreValidating", "プログラムで入力文字列を検証する際に発生します。");
				descriptions.Add("C1TextBox.PreValidation", "ユーザーによって入力された文字列の DataType で指定された型への変換や解析の前に適用する検証ルールです。");
				descriptions.Add("C1TextBox.ShowContextMenu", "ショートカットメニューをコントロールに表示するかどうかを取得または設定します。");
				descriptions.Add("C1TextBox.ShowFocusRectangle", "フォーカス矩形をクライアント領域の周りに表示するかどうかを指定します。");
				descriptions.Add("C1TextBox.Tag", "コントロールに関連付けられたユーザー定義データを取得または設定します。");
				descriptions.Add("C1TextBox.TextDetached", "Value および Text プロパティを独立して設定することができるかどうかを示す値を取得または設定します。");
				descriptions.Add("C1TextBox.TrimEnd", "True を設定すると、文字列に続く空白を削除します。");
				descriptions.Add("C1TextBox.TrimStart", "True を設定すると、文字列の先頭の空白を削除します。");
				descriptions.Add("C1TextBox.UseColumnStyles", "Indicates whether to honor the ColumnStyle properties defined on the C1ViewColumn object that this control is bound to.");
				descriptions.Add("C1TextBox.UserCultureOverride", "True を設定すると、現在のユーザー地域の設定が選択されたカルチャでオーバーライドされます。");
				descriptions.Add("C1TextBox.ValidationError", "入力文字列の検証や解析中にエラーが起こると発生します。");
				descriptions.Add("C1TextBox.Value", "GaldaZo コントロールのメインの連結プロパティです。");
				descriptions.Add("C1TextBox.ValueChanged", "Value プロパティの値が変更されたときに発生します。");
				descriptions.Add("C1TextBox.ValueIsDbNull", "Value プロパティが DbNull かどうかを示す値を取得または設定します。");
				descriptions.Add("C1TextBox.VerticalAlign", "コントロール内のコンテンツの垂直方向の配置を取得または設定します。");
				// The WrapDateTimeFields text describes only the False case: stepping the day past
				// the end of a month carries into the month, and the same applies to the other
				// date and time fields.
				descriptions.Add("C1TextBox.WrapDateTimeFields", "False を設定すると、ユーザーが月末を越えて日を増加させたとき、自動的に月を増加します。日付/時刻値の他の項目についても同様です。");
				// The CustomPlaceholder texts describe one user-defined mask character: the
				// Placeholder character itself, the LookupChars list it matches, and Excluding,
				// which turns that list into characters that are rejected instead of allowed.
				descriptions.Add("CustomPlaceholder.CaseSensitive", "文字列比較で大文字と小文字を区別するかどうかを示す値を取得または設定します。");
				descriptions.Add("CustomPlaceholder.Excluding", "LookupChars を許可もしくは拒絶する文字として解釈するかどうかを示す値を取得または設定します。");
				descriptions.Add("CustomPlaceholder.LookupChars", "プレースホルダとマッチする文字のリスト（文字列）です。");
				descriptions.Add("CustomPlaceholder.Optional", "True を設定すると、文字は任意で省略することができます。");
				descriptions.Add("CustomPlaceholder.Placeholder", "特殊文字をユーザー定義プレースホルダとして使用されます。");
				// The DateEditMonthCalendar entries pair each button, Clear and Today, with a
				// visibility property, a click event and a visibility-changed event, giving four
				// keys per button.
				descriptions.Add("DateEditMonthCalendar.ClearButtonClick", "[クリア]ボタンがクリックされたときに発生します。");
				descriptions.Add("DateEditMonthCalendar.ClearButtonVisibilityChanged", "[クリア]ボタンの表示が変更されたときに発生します。");
				descriptions.Add("DateEditMonthCalendar.DateChanged", "Date プロパティの値が変更されたときに発生します。");
				descriptions.Add("DateEditMonthCalendar.DateSelected", "ユーザーが Date プロパティの新しい値を選択したときに発生します。");
				descriptions.Add("DateEditMonthCalendar.ShowClearButton", "ドロップダウンカレンダーの[クリア]ボタンを表示するかどうかを示す値を取得または設定します。");
				descriptions.Add("DateEditMonthCalendar.ShowTodayButton", "ドロップダウンカレンダーの[今日]ボタンを表示するかどうかを示す値を取得または設定します。");
				descriptions.Add("DateEditMonthCalendar.TodayButtonClick", "[今日]ボタンがクリックされたときに発生します。");
				descriptions.Add("DateEditMonthCalendar.TodayButtonVisibilityChanged", "[今日]ボタンの表示が変更されたときに発生します。");
				descriptions.Add("DateEditMonthCalendar.UIStrings", "ユーザーインタフェース文字列のコレクションを取得します。");
				// The DropDownForm texts refer to the owning control through OwnerControl.Text and
				// OwnerControl.Value, written in Latin letters inside the Japanese sentences.
				descriptions.Add("DropDownForm.BorderStyle", "コントロールの境界線のスタイルを指定します。");
				descriptions.Add("DropDownForm.CancelChanges", "ドロップダウンフォームによる変更をキャンセルしたときに発生します。");
				descriptions.Add("DropDownForm.DropDownAlign", "コントロールに関連付けられているドロップダウンフォームの配置を指定します。");
				descriptions.Add("DropDownForm.FocusControl", "フォームが表示されるときに入力フォーカスを取得するフォーム上のコントロールを指定します。");
				descriptions.Add("DropDownForm.Open", "ドロップダウンフォームが開かれるときに発生します。");
				descriptions.Add("DropDownForm.Options", "ドロップダウンフォームのさまざまな動作オプションを指定します。");
				descriptions.Add("DropDownForm.OwnerControlTextChanged", "OwnerControl.Text プロパティの値が変更されたときに発生します。");
				descriptions.Add("DropDownForm.OwnerControlValueChanged", "OwnerControl.Value プロパティの値が変更されたときに発生します。");
				descriptions.Add("DropDownForm.PostChanges", "OwnerControl.Value プロパティの値が更新されたときに発生します。");
				// The ErrorInfo texts that mention a default, such as BeepOnError and
				// ShowErrorMessage, state it only in words; nothing in this method sets or reads
				// any default value.
				descriptions.Add("ErrorInfo.BeepOnError", "True を設定すると、エラー時にビープ音を鳴らします。デフォルトは False です。");
				descriptions.Add("ErrorInfo.CanLoseFocus", "コントロールがエラー後にフォーカスを失うことを許可するかどうかを示す値を取得または設定します。");
				descriptions.Add("ErrorInfo.ErrorAction", "エラー発生時にコントロール値に対して実行するアクションを指定する列挙値です。");
				descriptions.Add("ErrorInfo.ErrorMessage", "標準のメッセージボックスや例外発生時に表示するエラーメッセージです。");
				descriptions.Add("ErrorInfo.ErrorMessageCaption", "エラーメッセージボックスのタイトルバーに表示するテキストです。");
				descriptions.Add("ErrorInfo.ErrorProvider", "コントロールのエラー状態を示すために使用する ErrorProvider オブジェクトを取得または設定します。");
				descriptions.Add("ErrorInfo.ShowErrorMessage", "True （デフォルト）を設定すると、標準のエラーメッセージが表示されます。");
				descriptions.Add("ErrorInfo.ValueOnError", "ErrorAction = SetValueOnError のときにコントロールをリセットするために使用する値です。");
				descriptions.Add("ErrorInfo.ValueOnErrorIsDbNull", "ValueOnError に DbNull を設定するために使用されるブール型のプロパティです（デザイン時のみ使用できます）。");
				// FormatInfo, MaskInfo, ParseInfo, PostValidation and PreValidation each have an
				// Inherit key whose text describes inheriting that settings object from the host
				// control. The flag-by-flag explanations of inheritance sit among the general
				// strings below.
				descriptions.Add("FormatInfo.CustomFormat", "FormatType = FormatTypeEnum.CustomFormat のときに使用されるカスタム書式を指定します。");
				descriptions.Add("FormatInfo.EmptyAsNull", "True を設定すると、空値は null 値（DbNull）と解釈されます。");
				descriptions.Add("FormatInfo.FormatType", "標準の .NET 書式、カスタム書式などを含め、書式化方法を決める列挙値です。");
				descriptions.Add("FormatInfo.Inherit", "ホストコントロールからの FormatInfo プロパティの継承を管理します。");
				descriptions.Add("FormatInfo.NullText", "DbNull 値を表す文字列です。");
				descriptions.Add("FormatInfo.TrimEnd", "True を設定すると、文字列に続く空白を削除します。");
				descriptions.Add("FormatInfo.TrimStart", "True を設定すると、文字列の先頭の空白を削除します。");
				// The four Margins keys are added in alphabetical order, Bottom, Left, Right, Top,
				// and every text says pixels. The order has no effect, since Hashtable lookup
				// ignores insertion order.
				descriptions.Add("Margins.Bottom", "下マージンをピクセル単位で取得または設定します。");
				descriptions.Add("Margins.Left", "左マージンをピクセル単位で取得または設定します。");
				descriptions.Add("Margins.Right", "右マージンをピクセル単位で取得または設定します。");
				descriptions.Add("Margins.Top", "上マージンをピクセル単位で取得または設定します。");
				// The MaskInfo texts name related properties such as StoredEmptyChar inside their
				// sentences, so SaveBlanks can only be understood together with the
				// StoredEmptyChar entry that follows it.
				descriptions.Add("MaskInfo.AutoTabWhenFilled", "True を設定すると、すべてのマスクが埋められたときに自動的に次のコントロールにフォーカスを移動します。");
				descriptions.Add("MaskInfo.CaseSensitive", "文字列比較で大文字と小文字を区別するかどうかを示す値を取得または設定します。");
				descriptions.Add("MaskInfo.CopyWithLiterals", "True を設定すると、クリップボードにコピーするテキストにリテラルを含めます。");
				descriptions.Add("MaskInfo.CustomPlaceholders", "ユーザー定義マスク文字のコレクションです。");
				descriptions.Add("MaskInfo.EditMask", "ユーザーの入力を制限する編集マスク文字列です。");
				descriptions.Add("MaskInfo.EmptyAsNull", "True を設定すると、空値は null 値（DbNull）と解釈されます。");
				descriptions.Add("MaskInfo.ErrorMessage", "標準のメッセージボックスや例外発生時に表示するエラーメッセージです。");
				descriptions.Add("MaskInfo.Inherit", "ホストコントロールからの MaskInfo プロパティの継承を管理します。");
				descriptions.Add("MaskInfo.PromptChar", "編集モードの空のマスク位置に表示される文字列です。");
				descriptions.Add("MaskInfo.SaveBlanks", "True を設定すると、StoredEmptyChar とする位置のブランクを保存するテキストに含めます。");
				descriptions.Add("MaskInfo.SaveLiterals", "True （デフォルト）を設定すると、保存するテキストにリテラルを含めます。");
				descriptions.Add("MaskInfo.ShowLiterals", "リテラルを表示する方法です。");
				descriptions.Add("MaskInfo.SkipOptional", "True （デフォルト）を設定すると、文字の入力を許可する最初の位置まで任意のマスク位置を自動的にスキップします。");
				descriptions.Add("MaskInfo.StoredEmptyChar", "空のマスク位置を表す文字です。");
				// The NumericEditCalculator texts distinguish a DisplayFormat for values shown in
				// the drop-down calculator from a StoredFormat for values it saves, and
				// FormatOnClose refers back to StoredFormat.
				descriptions.Add("NumericEditCalculator.ButtonFlatStyle", "ドロップダウン電卓のボタンのスタイルを決定します。");
				descriptions.Add("NumericEditCalculator.DisplayFormat", "ドロップダウン電卓内に表示される値のフォーマットに使用されるカスタム書式を指定します。");
				descriptions.Add("NumericEditCalculator.FormatOnClose", "StoredFormat の書式をドロップダウン電卓に入力される値に適用されるべきかどうかを取得または設定します。");
				descriptions.Add("NumericEditCalculator.StoredFormat", "ドロップダウン電卓内の保存される値のフォーマットに使用されるカスタム書式を指定します。");
				descriptions.Add("NumericEditCalculator.UIStrings", "ユーザーインタフェース文字列のコレクションです。");
				descriptions.Add("NumericEditCalculator.UseStaticMemory", "ドロップダウン電卓の静的メモリコンテキストメニューを表示するかどうかを取得または設定します。");
				descriptions.Add("ParseInfo.CaseSensitive", "文字列比較で大文字と小文字を区別するかどうかを示す値を取得または設定します。");
				// The ParseInfo.CustomFormat text limits itself to DateTime and Boolean types. The
				// NumberStyle and DateTimeStyle texts describe flag sets whose single flags have
				// their own descriptions among the general strings below.
				descriptions.Add("ParseInfo.CustomFormat", "カスタム書式を指定します（DateTime 型もしくは Boolean 型のみ使用されます）。");
				descriptions.Add("ParseInfo.DateTimeStyle", "日付/時刻を表す入力文字列に許可するスタイル（フラグ）を指定します。");
				descriptions.Add("ParseInfo.EmptyAsNull", "True を設定すると、空値は null 値（DbNull）と解釈されます。");
				descriptions.Add("ParseInfo.ErrorMessage", "標準のメッセージボックスや例外発生時に表示するエラーメッセージです。");
				descriptions.Add("ParseInfo.FormatType", "解析に使用される書式です。");
				descriptions.Add("ParseInfo.Inherit", "ホストコントロールからの ParseInfo プロパティの継承を管理します。");
				descriptions.Add("ParseInfo.NullText", "DbNull 値を表す文字列です。");
				descriptions.Add("ParseInfo.NumberStyle", "数値を表す入力文字列に許可するスタイル（フラグ）を指定します。");
				descriptions.Add("ParseInfo.TrimEnd", "True を設定すると、文字列に続く空白を削除します。");
				descriptions.Add("ParseInfo.TrimStart", "True を設定すると、文字列の先頭の空白を削除します。");
				descriptions.Add("PostValidation.AllowDbNull", "コントロール内に DbNull 値を入力することを可能にするかどうかを示す値を取得または設定します。");
				descriptions.Add("PostValidation.CaseSensitive", "文字列比較で大文字と小文字を区別するかどうかを示す値を取得または設定します。");
				descriptions.Add("PostValidation.ErrorMessage", "標準のメッセージボックスや例外発生時に表示するエラーメッセージです。");
				descriptions.Add("PostValidation.Inherit", "ホストコントロールからの PostValidation プロパティの継承を管理します。");
				// The Intervals text requires an input value to fall inside at least one interval.
				// The ValueInterval keys at the end of the descriptions describe the bounds of
				// each interval.
				descriptions.Add("PostValidation.Intervals", "間隔のコレクションです。入力値はこれらの間隔の１つに属さなければなりません。");
				descriptions.Add("PostValidation.Validation", "検証の方法です。");
				descriptions.Add("PostValidation.Values", "入力値とのマッチングに使用する、事前に定義された値です。");
				descriptions.Add("PostValidation.ValuesExcluded", "入力値として許可されない値のリストです。");
				descriptions.Add("PreValidation.CaseSensitive", "文字列比較で大文字と小文字を区別するかどうかを示す値を取得または設定します。");
				descriptions.Add("PreValidation.CustomPlaceholders", "ワイルドカードパターンとして使用されるユーザー定義文字のコレクションです。");
				descriptions.Add("PreValidation.ErrorMessage", "標準のメッセージボックスや例外発生時に表示するエラーメッセージです。");
				descriptions.Add("PreValidation.Inherit", "ホストコントロールからの PreValidation プロパティの継承を管理します。");
				descriptions.Add("PreValidation.ItemSeparator", "PatternString 内のリスト項目を分割する文字列です。");
				descriptions.Add("PreValidation.PatternString", "検証パターンを含む文字列です。");
				descriptions.Add("PreValidation.RegexOptions", "正規表現マッチングに関する設定です。");
				descriptions.Add("PreValidation.TrimEnd", "True を設定すると、文字列に続く空白を削除します。");
				descriptions.Add("PreValidation.TrimStart", "True を設定すると、文字列の先頭の空白を削除します。");
				descriptions.Add("PreValidation.Validation", "検証方法です。");
				// The ValueInterval texts pair IncludeMax with <= and IncludeMin with >=, and
				// describe an unused bound as positive or negative infinity. Read together,
				// MinValue 1 and MaxValue 10 with both Include flags True describe the range 1 to
				// 10 with both ends included.
				descriptions.Add("ValueInterval.IncludeMax", "True （デフォルト）を設定すると、上限値を含めます（<=）。");
				descriptions.Add("ValueInterval.IncludeMin", "True （デフォルト）を設定すると、下限値を含めます（>=）。");
				descriptions.Add("ValueInterval.MaxValue", "上限値です。");
				descriptions.Add("ValueInterval.MinValue", "下限値です。");
				descriptions.Add("ValueInterval.UseMaxValue", "False （デフォルト）を設定すると、上限値は正の無限値とみなします。");
				descriptions.Add("ValueInterval.UseMinValue", "False （デフォルト）を設定すると、下限値は負の無限値とみなします。");
				// The ten category keys are English names, spelled exactly as written, including
				// the hyphen in Date-Time and the space in Property Changed. A category name
				// differing in any character finds no Japanese entry.
				categories.Add("Action", "アクション");
				categories.Add("Appearance", "表示");
				categories.Add("Behavior", "動作");
				categories.Add("Calendar", "カレンダー");
				categories.Add("Data", "データ");
				categories.Add("Date-Time", "日付");
				categories.Add("DropDown", "ドロップダウン");
				categories.Add("Focus", "フォーカス");
				categories.Add("Format", "書式");
				categories.Add("Property Changed", "プロパティ変更");
				// General string keys are whole English source texts, so a key must match its
				// source character for character, spelling, spaces and punctuation included. A
				// leading ampersand marks an access-key letter; the Japanese value keeps that
				// letter, here C, in parentheses after the translated word.
				strings.Add("&Clear", "クリア(&C)");
				strings.Add("&Clear All", "すべてクリア(&C)");
				strings.Add("&Today", "今日(&T)");
				// Parenthesised keys such as (empty) and (none) keep their parentheses in the
				// value, which is enclosed in the same ASCII parentheses.
				strings.Add("(Current Culture)", "(現在のカルチャ)");
				strings.Add("(empty)", "(空)");
				strings.Add("(inactive)", "(選択なし)");
				strings.Add("(Invariant Culture)", "(インバリアントカルチャ)");
				strings.Add("(none)", "(なし)");
				strings.Add("&Static Memory", "静的メモリ(&S)");
				// The key and value here are the same text. The same holds for C1DbNavigator, On,
				// Off and M&{0} = {1} further down, so those keys map to unchanged text under a
				// Japanese culture.
				strings.Add("???", "???");
				// The backslash-quote pairs are escaped double-quote characters that belong to the
				// text. Both key and value keep the quotes around {0} and {1}, though the value
				// drops the final full stop and uses a full-width colon.
				strings.Add("\"{0}\" does not conform to the mask: \"{1}\".", "\"{0}\" はマスクに対応していません：\"{1}\"");
				// The eleven button-description keys, from "Add row" to "Update", use the same
				// Japanese button names as the short keys further down. For example, the value for
				// "Apply" button. and the value for Apply both say 変更内容の反映.
				strings.Add("\"Add row\" button.", "\"行の追加\" ボタンです。");
				strings.Add("\"Apply\" button.", "\"変更内容の反映\" ボタンです。");
				strings.Add("\"Cancel\" button.", "\"変更のキャンセル\" ボタンです。");
				strings.Add("\"Delete row\" button.", "\"行の削除\" ボタンです。");
				strings.Add("\"Edit row\" button.", "\"行の編集\" ボタンです。");
				strings.Add("\"First row\" button.", "\"先頭行\" ボタンです。");
				strings.Add("\"Last row\" button.", "\"最終行\" ボタンです。");
				strings.Add("\"Next row\" button.", "\"次の行\" ボタンです。");
				strings.Add("\"Previous row\" button.", "\"前の行\" ボタンです。");
				strings.Add("\"Refresh\" button.", "\"データの再取得\" ボタンです。");
				strings.Add("\"Update\" button.", "\"データの更新\" ボタンです。");
				// The key has two spaces between '{0}' and Special while the value has one. The
				// key must keep both spaces for an exact match.
				strings.Add("'{0}'  Special Character", "'{0}' 特殊文字");
				strings.Add("About {0}...", "{0} のバージョン情報...");
				strings.Add("Add row", "行の追加");
				// The two Margins error keys are full English sentences and must keep their exact
				// wording, including "greater then", for the matching text to be found.
				strings.Add("An attempt to assign negative value to a property of the Margins object.", "Margins オブジェクトのプロパティに負の値を設定しようとしています。");
				strings.Add("An attempt to assign a value to Margins object greater then size of textbox.", "テキストボックスのサイズより大きい値を Margins オブジェクトに割り当てようとしています。");
				strings.Add("Apply", "変更内容の反映");
				strings.Add("C1DbNavigator", "C1DbNavigator");
				strings.Add("GaldaZo Data Type Conversion Error", "GaldaZo データ形式変換エラー");
				strings.Add("GaldaZo Validation Error", "GaldaZo 検証エラー");
				strings.Add("Cancel", "変更のキャンセル");
				// The \n in each string is a real line break. The key breaks before "control" and
				// the Japanese value breaks before "GaldaZo", so the line splits fall at different
				// points.
				strings.Add("Can't assign text to readonly, disabled or hidden GaldaZo\ncontrol when its Text property is not detached.", "TextDetached プロパティが False のとき、読み取り専用、無効、または非表示の\nGaldaZo コントロールにテキストを割り当てることはできません。");
				// Each marker appears twice in both key and value. With {0} = Foo and {1} = Bar,
				// the key begins "Cannot cast type Foo to Bar. If Foo is derived from Bar", and
				// the value begins "Foo 型を Bar に…Foo が Bar から", so both uses of each argument
				// survive translation.
				strings.Add("Cannot cast type {0} to {1}. If {0} is derived from {1}, the error can be caused by multiple copies of the assembly loaded in memory (for example, this can happen if the assembly is present both in the GAC and in the project bin directory).", "{0} 型を {1} にキャストできません。{0} が {1} から派生する場合、アセンブリの複数のコピーがメモリに読み込まれることによってエラーが発生します（例えば、アセンブリが GAC とプロジェクトの bin フォルダの両方に存在する場合に発生します）。");
				strings.Add("Class {0} cannot be found.", "{0} クラスが見つかりません。");
				strings.Add("Confirmation", "確認");
				strings.Add("Control does not belong to the form.", "コントロールはフォームに属していません。");
				strings.Add("Delete row", "行の削除");
				strings.Add("Determines when PostChanges event should occur.", "PostChanges イベントをいつ発生させるかを指定します。");
				// The delete question and the Confirmation title are separate keys, and the answer
				// words Yes and No are stored as their own keys further down.
				strings.Add("Do you want to delete the row?", "行を削除してもよろしいですか？");
				strings.Add("Edit row", "行の編集");
				// The texts for the regular-expression options appear in alphabetical order of
				// their English keys, not grouped together. They include this one, the ECMAScript
				// one, the multiline, single-line, explicit-capture and right-to-left ones, and
				// "no options are set".
				strings.Add("Eliminates unescaped white space from the pattern and enables comments marked with #.", "パターンからエスケープが解除された空白を削除し、# でマークされたコメントを有効にします。");
				strings.Add("Empty", "空");
				strings.Add("Enables ECMAScript-compliant behavior for the expression.", "式の ECMAScript 準拠の動作を有効にします。");
				strings.Add("Entered value rejected by validation after parsing.", "解析後の検証によって入力値が拒絶されました。");
				strings.Add("Error", "エラー");
				strings.Add("Error occurred: {0}", "エラー発生：{0}");
				strings.Add("First row", "先頭行");
				strings.Add("Formats 'r' and 'R' are used with Single and Double types only.", "'r' および 'R' 書式は Single 型 および Double 型のみ使用します。");
				strings.Add("Hexadecimal formats apply to integer numbers only.", "16進書式は整数値のみ適用されます。");
				strings.Add("Increment is DbNull.", "増分は DbNull です。");
				// The keys for the NumericInput special keys describe the F2, F3, F4, F9, X and
				// Decimal keys and the plus and minus signs. Each value names the keyboard key in
				// square brackets, such as [F9].
				strings.Add("Indicates that '-' makes the displayed number negative.", "'-' は表示されている数が負値であることを示します。");
				strings.Add("Indicates that '+' makes the displayed number positive.", "'+' は表示されている数が正値であることを示します。");
				// Two families of parse-style texts sit next to each other: the short number-style
				// white-space keys, and the longer date-style keys that add the exception for
				// DateTimeFormatInfo patterns. Keys that differ only in that tail are different
				// entries.
				strings.Add("Indicates that a leading white-space character must be ignored during parsing.", "先頭の空白文字を解析中に無視することを示します。");
				strings.Add("Indicates that CaseSensitive property is inherited.", "CaseSensitive プロパティが継承されていることを示します。");
				strings.Add("Indicates that CopyWithLiterals property is inherited.", "CopyWithLiterals プロパティが継承されていることを示します。");
				strings.Add("Indicates that CustomFormat property is inherited.", "CustomFormat プロパティが継承されていることを示します。");
				strings.Add("Indicates that Decimal key enters a decimal separator regardless of culture settings.", "カルチャ設定に関わらず、[.]キーが小数点を入力することを示します。");
				strings.Add("Indicates that dropdown form can get input focus.", "ドロップダウンフォームが入力フォーカスを取得できることを示します。");
				// The height, size and width keys differ by one word each. The height key must
				// keep its spelling exactly as shown for an exact match.
				strings.Add("Indicates that dropdown form has constant heigth.", "ドロップダウンフォームが固定の高さを持つことをを示します。");
				strings.Add("Indicates that dropdown form has constant size.", "ドロップダウンフォームが固定のサイズを持つことをを示します。");
				strings.Add("Indicates that dropdown form has constant width.", "ドロップダウンフォームが固定の幅を持つことをを示します。");
				strings.Add("Indicates that dropdown form will be automatically resized to fit OwnerControl width.", "ドロップダウンフォームが親コントロールの幅にフィットするよう自動的にリサイズすることを示します。");
				strings.Add("Indicates that dropdown form will not be cancelled when Escape is pressed.", "[ESC]キーが押されたときにドロップダウンフォームをキャンセルしないようにすることを示します。");
				strings.Add("Indicates that dropdown form will not be closed when Enter is pressed.", "[ENTER]キーが押されたときにドロップダウンフォームを閉じないようにすることを示します。");
				strings.Add("Indicates that EmptyAsNull property is inherited.", "EmptyAsNull プロパティが継承されていることを示します。");
				strings.Add("Indicates that ErrorMessage property is inherited from ErrorInfo.ErrorMessage property.", "ErrorInfo.ErrorMessage から ErrorMessage プロパティが継承されているかどうかを示します。");
				strings.Add("Indicates that extra white space characters anywhere in the string must be ignored during parsing, except if those white space characters occur in the DateTimeFormatInfo format patterns.", "DateTimeFormatInfo 書式パターンにそれが存在する場合を除き、文字列内に含まれる余分な空白文字を解析中に無視することを示します。");
				strings.Add("Indicates that extra white space characters in the middle of the string must be ignored during parsing, except if those white space characters occur in the DateTimeFormatInfo format patterns.", "DateTimeFormatInfo 書式パターンにそれが存在する場合を除き、文字列の途中にある空白文字を解析中に無視することを示します。");
				// The infinity values use full-width minus and plus signs before the infinity
				// symbol, while the key spells the values out as -Infinity and +Infinity.
				strings.Add("Indicates that F2 enters negative infinity (-Infinity).", "[F2]キーが－∞を入力することを示します。");
				strings.Add("Indicates that F3 enters positive infinity (+Infinity).", "[F3]キーが＋∞を入力することを示します。");
				strings.Add("Indicates that F4 enters the \"not a number\" value (NaN).", "[F4]キーが\"非数値\"（NaN）を入力することを示します。");
				strings.Add("Indicates that F9 toggles the sign of the displayed number.", "[F9]キーが表示されている数値の符号を切り替えることを示します。");
				strings.Add("Indicates that FormatType property is inherited.", "FormatType プロパティが継承されていることを示します。");
				strings.Add("Indicates that leading white space characters must be ignored during parsing, except if those white space characters occur in the DateTimeFormatInfo format patterns.", "DateTimeFormatInfo 書式パターンにそれが存在する場合を除き、文字列の先頭にある空白文字を解析中に無視することを示します。");
				strings.Add("Indicates that none of special keys are used in the NumericInput mode.", "NumericInput モードにて特殊キーを使用しないことを示します。");
				// The "none" keys for bit styles, dropdown options, inherited properties and
				// special keys all begin with "Indicates that none", yet each is a different
				// sentence and a different entry.
				strings.Add("Indicates that none of the bit styles are allowed.", "いずれのスタイルも許可されないことを示します。");
				strings.Add("Indicates that none of the dropdown form options are selected.", "ドロップダウンフォームのオプションが選択されていないことを示します。");
				strings.Add("Indicates that none of the properties are inherited.", "どのプロパティも継承されていないことを示します。");
				strings.Add("Indicates that NullText property is inherited.", "NullText プロパティが継承されていることを示します。");
				strings.Add("Indicates that the default formatting options must be used.", "デフォルトの書式オプションが使用されることを示します。");
				strings.Add("Indicates that the numeric string can be in exponential notation.", "数値の文字列で指数を表すことができることを示します。");
				strings.Add("Indicates that the numeric string can have a decimal point.", "数値の文字列に小数点を含めることができることを示します。");
				strings.Add("Indicates that the numeric string can have a leading sign.", "数値の文字列の先頭に記号を含めることができることを示します。");
				strings.Add("Indicates that the numeric string can have a trailing sign.", "数値の文字列の最後に記号を含めることができることを示します。");
				strings.Add("Indicates that the numeric string can have group separators.", "数値の文字列に桁区切りを含めることができることを示します。");
				strings.Add("Indicates that the numeric string can have hexadecimal digits A-F and a-f.", "数値の文字列に16進数の A-F および a-f を含めることができることを示します。");
				strings.Add("Indicates that the numeric string can have one pair of parentheses enclosing the number.", "数値の文字列で数値を括弧で括ることができることを示します。");
				strings.Add("Indicates that the numeric string is parsed as currency if it contains a currency symbol.", "通貨記号を含む数値の文字列を通貨と解釈することを示します。");
				strings.Add("Indicates that the X key starts entry of the exponent part in scientific-notation numbers.", "[X]キーが指数表記における指数部の項目を開始することを示します。");
				strings.Add("Indicates that trailing white space characters must be ignored during parsing, except if those white space characters occur in the DateTimeFormatInfo format patterns.", "DateTimeFormatInfo 書式パターンにそれが存在する場合を除き、文字列の最後にある空白文字を解析中に無視することを示します。");
				strings.Add("Indicates that trailing white-space character must be ignored during parsing.", "最後の空白文字を解析中に無視することを示します。");
				strings.Add("Indicates that TrimEnd property is inherited.", "TrimEnd プロパティが継承されていることを示します。");
				strings.Add("Indicates that TrimStart property is inherited.", "TrimStart プロパティが継承されていることを示します。");
				// By its wording, a time-only string takes the date year 1, month 1, day 1 under
				// this flag, and the current date otherwise. The value carries the same numbers as
				// 1年1月1日 with full-width digits.
				strings.Add("Indicates that, if the parsed string contains only the time and not the date, the date with year = 1, month = 1, and day = 1 is assumed. Otherwise, the current date is assumed.", "もし解析文字列が時刻だけで日付を含まない場合、日付は１年１月１日であると仮定することを示します。False の場合は現在の日付であると仮定されます。");
				// The ItemSeparator rule stated here matches the PreValidation.ItemSeparator
				// description, which splits PatternString into list items.
				strings.Add("Item separator cannot be an empty string.", "項目のセパレータを空文字にすることはできません。");
				strings.Add("Last row", "最終行");
				strings.Add("Localizable interface string.", "インタフェース文字列のローカライズ用です。");
				// With {0} = 1 and {1} = 42 this text reads M&1 = 42, the ampersand standing
				// directly before the substituted value. Set M&{0} further down carries its marker
				// the same way.
				strings.Add("M&{0} = {1}", "M&{0} = {1}");
				strings.Add("Multiline mode. Changes the meaning of ^ and $ so they match at the beginning and end, respectively, of any line, and not just the beginning and end of the entire string.", "複数行モードを指定します。^ と $ の意味を変更して、文字列全体の先頭と末尾だけでなく、任意の行の先頭と末尾にもそれぞれが一致するようにします。");
				strings.Add("Next row", "次の行");
				strings.Add("No", "いいえ");
				strings.Add("No buttons.", "ボタンを表示しません。");
				strings.Add("Nothing (null) cannot be converted to any type.", "Null 値を任意の型に変換することができません。");
				strings.Add("Null value is not allowed for this field.", "このフィールドに Null 値を割り当てることはできません。");
				// The Japanese value wraps the count in parentheses and adds a row counter word.
				// With {0} = 25 the key reads "of 25", while the value reads (全 25 行).
				strings.Add("of {0}", "(全 {0} 行)");
				strings.Add("Off", "Off");
				strings.Add("On", "On");
				// The value moves {2} to the front and drops both line breaks. With {0} = abc, {1}
				// = Int32 and {2} = N0, the key runs over three lines ending "using format "N0".",
				// while the value reads 解析エラー：N0 書式を使用して、"abc" を目的の Int32 型に変換することができません。
				strings.Add("Parsing error: Value \"{0}\" cannot be converted\nto the destination type {1}\nusing format \"{2}\".", "解析エラー：{2} 書式を使用して、\"{0}\" を目的の {1} 型に変換することができません。");
				strings.Add("Placeholders with empty LookupChars are not allowed.", "LookupChars が空のプレースホルダは許可されません。");
				strings.Add("Placeholders with empty PlaceHolder char are not allowed.", "PlaceHolder 文字が空のプレースホルダは許可されません。");
				strings.Add("Previous row", "前の行");
				strings.Add("PromptChar must be a printable character.", "プロンプト文字は印刷可能な文字でなければなりません。");
				strings.Add("Property {0} is not found in the control.", "{0} プロパティがコントロール内に見つかりません。");
				strings.Add("Refresh", "データの再取得");
				strings.Add("Row:", "行：");
				strings.Add("Set M&{0}", "M&{0} をセット");
				strings.Add("Setting Value cancelled by the DataSource.", "データソースによって設定値がキャンセルされました。");
				strings.Add("Show button to start a modal dialog.", "モーダルダイアログボタンを表示します。");
				strings.Add("Show dropdown button.", "ドロップダウンボタンを表示します。");
				strings.Add("Show up/down buttons.", "[アップ]/[ダウン]ボタンを表示します。");
				// Here \\n is a backslash followed by the letter n, two characters, not a line
				// break. The key has no space between "except" and the backslash, and the exact
				// match depends on that.
				strings.Add("Specifies single-line mode. Changes the meaning of the dot (.) so it matches every character (instead of every character except\\n).", "単一行モードを指定します。\\n 以外の任意の文字ではなく、すべての文字と一致するようにピリオド (.) の意味を変更します。");
				strings.Add("Specifies that no options are set.", "オプションが何も設定されないことを指定します。");
				strings.Add("Specifies that the only valid captures are explicitly named or numbered groups of the form (?<name>...). This allows parentheses to act as noncapturing groups without the syntactic clumsiness of (?:...).", "明示的に名前または番号を指定された (?<name>...) の形式のグループだけが有効なキャプチャであることを指定します。これにより、名前のない括弧は表現 (?:...) に構文上の間違いがなくても、非キャプチャグループとして機能するようになります。");
				strings.Add("Specifies that the search will be from right to left instead of from left to right.", "検索が左から右ではなく右から左に行われるように指定します。");
				strings.Add("String does not conform to specified Wildcard pattern(s).", "指定されたワイルドカードパターンに文字列が一致しません。");
				strings.Add("String does not match the specified Regular expression.", "指定された正規表現に文字列が一致しません。");
				strings.Add("String not found in the ExactList.", "ExactList 内に文字列が見つかりません。");
				strings.Add("String rejected by validation before parsing.", "解析前の検証によって文字列が拒絶されました。");
				// As in the mask-conformance text above, {0} is the content and {1} the mask. The
				// value keeps both in quotes and ends with the same full-width colon style.
				strings.Add("The content \"{0}\" is too long for the mask: \"{1}\".", "\"{0}\" はマスクとして長すぎます：\"{1}\"");
				strings.Add("The control must implement IGaldaZoControl interface.", "コントロールは IGaldaZoControl インタフェースを実装しなければなりません。");
				strings.Add("The entered string cannot be parsed.", "入力文字列は解析できません。");
				strings.Add("The placeholder '{0}' is reserved as a special character.", "'{0}' プレースホルダは特殊文字として予約されています。");
				strings.Add("The value is not allowed, excluded from range.", "値は許容されず、範囲から除外されます。");
				strings.Add("The value is out of range or does not belong to the list of possible values.", "値は範囲外か、利用可能な値のリストに属していません。");
				strings.Add("There are duplicate placeholders in the collection.", "コレクション内に重複するプレースホルダがあります。");
				// Today: {0} keeps its single marker after a full-width colon; with {0} = a
				// formatted date, the value reads 今日： followed by that date.
				strings.Add("Today: {0}", "今日：{0}");
				strings.Add("TypeConverter not found for the type \"{0}\".", "TypeConverter が \"{0}\" 型に見つかりません");
				// The key contains a line break before ErrorInfo.ValueOnError, but the Japanese
				// value is a single line.
				strings.Add("Unable to convert ValueOnError to the destination type.\nErrorInfo.ValueOnError will be set to DbNull.", "ValueOnError を目的の型に変換することはできません。ErrorInfo.ValueOnError には DbNull が設定されています。");
				strings.Add("Unable to format value: \"{0}\".", "書式値として使用できません：\"{0}\".");
				strings.Add("Update", "データの更新");
				strings.Add("Value Collection Editor", "値コレクションエディタ");
				// The quoted layout "left, right, top, bottom" stays in English inside the value.
				// An entry such as "5, 5, 2, 2" would be the example of that layout the text
				// describes.
				strings.Add("Wrong margins: \"{0}\". They should be specified in the format: \"left, right, top, bottom\".", "\"{0}\" は不正なマージンです。それらは、\"left, right, top, bottom\"の形式で指定されなければなりません。");
				// Yes and No are separate keys. Together with the Confirmation title and the
				// delete question they form the set of texts for a yes/no confirmation.
				strings.Add("Yes", "はい");
				strings.Add("Used object is null or has invalid type. C1RadioGroup can contain only RadioButton controls", "");
			}
		}
	}
}
