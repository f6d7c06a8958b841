/*
 * Fills four caller-supplied hashtables with translated UI text for the current or a given
 * culture, keyed by the English text or an identifier. Cultures whose name starts with "en" get
 * nothing added, because the keys are already the English text, and only names starting with "ja"
 * get entries. Category names, member descriptions and general messages go straight into their
 * tables. Per-form control captions are first built in their own nested tables, which are then
 * stored in the forms table under a form name. Every insert uses Hashtable.Add, which throws on a
 * key that is already present. So each set of tables can be filled only once for a given culture,
 * and the caller must pass empty tables or tables without these keys.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Globalization;

namespace Metafile.Util.Localization {
	internal class LocalizationTables
	{
		/// <summary>
		/// Reads the culture name at call time from CultureInfo.CurrentCulture, so a
		/// region-specific name such as "ja-JP" still selects the Japanese block through the prefix
		/// test in the other overload.
		/// </summary>
		internal static void AddTranslations(System.Collections.Hashtable descriptions, System.Collections.Hashtable categories, System.Collections.Hashtable messages, System.Collections.Hashtable forms)
		{
			LocalizationTables.AddTranslations(descriptions, categories, messages, forms, System.Globalization.CultureInfo.CurrentCulture.Name);
		}
		/// <summary>
		/// Matching is by prefix only, so "ja" and "ja-JP" give the same result, and a culture
		/// matching neither prefix leaves all four tables unchanged. A null cultureName throws at
		/// the first StartsWith call.
		/// </summary>
		internal static void AddTranslations(System.Collections.Hashtable descriptions, System.Collections.Hashtable categories, System.Collections.Hashtable messages, System.Collections.Hashtable forms, string cultureName)
		{
			// Checked first so English cultures return at once with no work done. Lookups then
			// miss and callers fall back to the key text itself.
			if (cultureName.StartsWith("en"))
			{
				return;
			}
			if (cultureName.StartsWith("ja"))
			{
				// Category keys are the English category names, so the lookup key is the category
				// string as written.
				categories.Add("Appearance", "表示");
				categories.Add("Behavior", "動作");
				categories.Add("Border", "境界線");
				categories.Add("Data", "データ");
				categories.Add("Design", "デザイン");
				categories.Add("Image", "イメージ");
				categories.Add("Layout", "レイアウト");
				categories.Add("Special", "特殊");
				categories.Add("Script", "スクリプト");
				descriptions.Add("D.ConnectionString", "レポートデータを取得するのに使用されるOleDb接続文字列を取得または設定します。");
				descriptions.Add("D.RecordSource", "データソースで実行される SQL 構文もしくはストアドプロシージャを取得または設定します。");
				descriptions.Add("D.Filter", "ソースレコードセットのフィルタに使用される式を取得または設定します。");
				// The translated text keeps the note that 0 means all records, so the description
				// must stay in line with how that property treats zero.
				descriptions.Add("D.MaxRecords", "データベースから取得されるレコードの最大数を取得または設定します（0 を設定すると、全てのレコードを取得します）。");
				descriptions.Add("D.CommandTimeOut", "データ接続がタイムアウトするまでの時間を秒数で取得または設定します（-1 を設定すると、デフォルト値を使用します）。");
				descriptions.Add("R.Name", "レポート名を取得または設定します。");
				descriptions.Add("R.ReportInfo", "レポートのメタデータ（作成者、キーワード など）のオブジェクトを取得します。");
				descriptions.Add("R.DataSource", "レポートのデータソースを指定します。");
				descriptions.Add("R.Layout", "レポートのページレイアウトを指定します。");
				descriptions.Add("R.Font", "レポートのデフォルトフォントを指定します。");
				descriptions.Add("R.MaxPages", "描画するページの最大数を取得または設定します。");
				descriptions.Add("R.DoEvents", "レポートの処理中にメッセージを処理するかどうかを指定します。");
				descriptions.Add("R.OnOpen", "レポートの開始時に実行するスクリプトを取得または設定します。");
				descriptions.Add("R.OnClose", "レポートの終了時に実行するスクリプトを取得または設定します。");
				descriptions.Add("R.OnNoData", "レポートがデータを持っていないときに実行するスクリプトを取得または設定します。");
				descriptions.Add("R.OnPage", "新規ページが作成された後に実行するスクリプトを取得または設定します。");
				descriptions.Add("R.OnError", "エラー発生時に実行するスクリプトを取得または設定します。");
				descriptions.Add("R.Page", "現在のページ番号を取得または設定します。");
				descriptions.Add("R.Cancel", "現在のレポート生成をキャンセルするかどうかを指定します。");
				descriptions.Add("R.IsBusy", "コンポーネントがレポートを生成中かどうかを参照します。");
				descriptions.Add("R.Tag", "レポートに関連付けるユーザー定義データを取得または設定します。");
				descriptions.Add("R.ParentReport", "このサブレポートが含まれるメインレポートを取得します（これがメインレポートであれば null）。");
				descriptions.Add("R.GrowShrinkMode", "CanGrow/CanShrink フィールドの処理に使用する方法を取得または設定します。");
				descriptions.Add("R.UsePrinterResolution", "高解像度で描画するために印刷解像度を使用するかどうかを指定します。");
				// These plain keys share the table with the prefixed ones, so a plain key must
				// never equal a prefixed one or Add throws.
				descriptions.Add("StartReport", "レポートの出力を開始するときに発生します。");
				descriptions.Add("EndReport", "レポートの出力を完了するときに発生します。");
				descriptions.Add("NoData", "レポートの出力を開始するとき、データが存在しないと発生します。");
				descriptions.Add("StartPage", "コントロールがページの出力を開始するときに発生します。");
				descriptions.Add("EndPage", "コントロールがページの出力を完了するときに発生します。");
				descriptions.Add("StartSection", "コントロールがセクションの編集を開始するときに発生します。");
				descriptions.Add("PrintSection", "コントロールがセクションの出力を開始するときに発生します。");
				descriptions.Add("EndSection", "コントロールがセクションの出力を完了するときに発生します。");
				descriptions.Add("ReportError", "レポートの出力中にエラーを検出すると発生します。");
				descriptions.Add("InitializeParametersDialog", "コントロールが「レポートパラメータの入力」ダイアログを表示する前に発生します。");
				descriptions.Add("AddOutlineEntry", "コントロールがレポートにアウトラインエントリを追加する前に発生します。");
				// Message keys are the full English text, so a key must match the caller's string
				// exactly, including punctuation, spacing and the \r\n breaks.
				messages.Add("(none)", "（なし)");
				messages.Add("Cannot change data source while rendering.", "出力中はデータソースを変更できません。");
				// The translation keeps both {0} and {1}, so string.Format with two arguments
				// works on either version. An index missing from the translated text would drop
				// that argument silently, and an index beyond the argument count would make Format
				// throw.
				messages.Add("Data sorting/filtering failed for report '{0}'.\r\nPlease check the DataSource.Filter property (and the Text property in subreport fields).\r\n\r\nError details: {1}.", "'{0}' レポートのデータの並べ替え/フィルタリングに失敗しました。\r\nDataSource.Filter プロパティ（およびサブレポートフィールドの Text 'プロパティ）をチェックしてください。\r\n\r\nエラーの詳細：{1}");
				messages.Add("Object '{0}' cannot be used as a report data source.", "'{0}' オブジェクトはデータソースとして使用できません。");
				messages.Add("About TalleRen...", "TalleRen のバージョン情報...");
				messages.Add("Load Report...", "レポート定義ファイルの読み込み...");
				messages.Add("Edit Report...", "レポートの編集...");
				messages.Add("{0} Groups, {1} Sections, {2} Fields.", "{0} グループ, {1} セクション, {2} フィールド");
				// The value is a file-dialog filter in label|pattern pairs, so the translation
				// must keep the same number of '|' segments and the same patterns, or the dialog
				// filter breaks.
				messages.Add("VelteNor Report Definition Files (*.xml)|*.xml|All files (*.*)|*.*", "レポート定義ファイル (*.xml)|*.xml|すべてのファイル (*.*)|*.*");
				messages.Add("File '{0}' does not contain any report definitions.", "'{0}' ファイルにはレポート定義が含まれていません。");
				messages.Add("Select Unbound Image", "アンバウンドイメージの選択");
				// Six label/pattern pairs, twelve segments in all. Only the labels are translated
				// and every pattern string is copied unchanged.
				messages.Add("All Image Files|*.bmp;*.png;*.gif;*.jpg;*.dib;*.ico;*.cur;*.wmf;*.emf|Bitmaps (*.bmp;*.dib)|*.bmp;*.dib|Icons & Cursors (*.ico;*.cur)|*.ico;*.cur|Web Images (*.gif;*.jpg;*.png)|*.gif;*.jpg;*.png|Metafiles (*.wmf;*.emf)|*.wmf;*.emf|All Files (*.*)|*.*", "すべてのイメージファイル|*.bmp;*.png;*.gif;*.jpg;*.dib;*.ico;*.cur;*.wmf;*.emf|ビットマップ (*.bmp;*.dib)|*.bmp;*.dib|アイコン＆カーソル (*.ico;*.cur)|*.ico;*.cur|Web イメージ (*.gif;*.jpg;*.png)|*.gif;*.jpg;*.png|メタファイル (*.wmf;*.emf)|*.wmf;*.emf|すべてのファイル (*.*)|*.*");
				messages.Add("Failed to create directory '{0}' for report images.", "レポートイメージのための '{0}' フォルダの作成に失敗しました。");
				messages.Add("Reports with images require a directory, use the HtmlFilter constructor that takes a file name as a parameter.", "イメージを含むレポートはフォルダが必要です。ファイル名をパラメータとして設定する HtmlFilter コンストラクタを使用してください。");
				messages.Add("Margins cannot be negative.", "マージンを負値にすることはできません。");
				messages.Add("Field position and dimensions must be positive.", "フィールドの位置やサイズは正値でなければなりません。");
				messages.Add("Invalid field index: {0}.", "無効なフィールドインデックスです：{0}");
				messages.Add("Field '{0}' not found.", "'{0}' フィールドが見つかりません。");
				messages.Add("Invalid new index for group.", "グループの無効な新規インデックスです。");
				messages.Add("Invalid current index for group.", "グループの無効なカレントインデックスです。");
				messages.Add("Group '{0}' not found.", "'{0}' グループが見つかりません。");
				messages.Add("The number of columns must be >= 1.", "列数は 1 以上でなければなりません。");
				messages.Add("Enter Report Parameters", "レポートパラメータの入力");
				messages.Add("OK", "OK");
				messages.Add("Cancel", "キャンセル");
				messages.Add("Cannot open data source, please check ConnectionString and RecordSource properties.", "データソースを開くことができません。ConnectionString および RecordSource プロパティを確認してください。");
				messages.Add("Cannot open data source, DataObject doesn't implement ITypedList interface.", "データソースを開くことができません。データオブジェクトには、ITypedList インタフェースが実装されていません。");
				messages.Add("Cannot open data source, DataObject doesn't contain data for the selected RecordSource.", "データソースを開くことができません。データオブジェクトには、選択されたレコードソースのデータが含まれていません。");
				messages.Add("Cannot open data source.", "データソースを開くことができません。");
				messages.Add("The component is busy rendering a report.", "コンポーネントはビジー状態（レポートの出力中）です。");
				messages.Add("Report '{0}' not found in '{1}'.", "'{0}' レポートは '{1}' 内に見つかりません。");
				messages.Add("Cannot render format '{0}' into streams (use RenderToFile instead).", "ストリーム内に '{0}' フォーマットを出力できません（代わりに RenderToFile を使用してください）。");
				messages.Add("This filter has been disposed of and cannot be re-utilized.", "このフィルタは破棄されており、再利用できません。");
				messages.Add("Label offset cannot be negative.", "ラベルのオフセットは負値に設定できません。");
				messages.Add("Section '{0}' not found.", "'{0}' セクションが見つかりません。");
				messages.Add("Invalid parameter for PictureHolder constructor.", "PictureHolder コンストラクタのパラメータが無効です。");
				messages.Add("(Picture)", "(ピクチャ)");
				messages.Add("Syntax Error", "構文エラー");
				messages.Add("Variable '{0}' used without being initialized.", "変数 '{0}' は初期化されていません。");
				messages.Add("Cannot assign new value to constant '{0}'.", "新しい値を定数 '{0}' に割り当てることはできません。");
				messages.Add("Unexpected end of expression.", "予期しない式の終わりです。");
				messages.Add("Invalid assignment: 'lvalue' expected.", "無効な割り当て：'lvalue' がありません。");
				messages.Add("Invalid assignment: '=' expected.", "無効な割り当て：'=' がありません。");
				messages.Add("Invalid constant declaration: expected <name> = <value>.", "無効な定数宣言：<name> = <value> がありません。");
				messages.Add("Invalid statement: 'Then' expected.", "無効なステートメント：'Then' がありません。");
				messages.Add("Invalid statement: 'EndIf' expected.", "無効なステートメント：'EndIf' がありません。");
				messages.Add("Invalid statement: 'Wend' expected.", "無効なステートメント：'Wend' がありません。");
				messages.Add("Invalid statement: assignment expected after 'For'.", "無効なステートメント：'For' の後の割り当てがありません。");
				messages.Add("Invalid statement: 'To' expected.", "無効なステートメント：'To' がありません。");
				messages.Add("Invalid statement: 'Next' expected.", "無効なステートメント：'Next' がありません。");
				messages.Add("Expression expected.", "式がありません。");
				// These keys start with a space, and the translations keep a leading space too.
				// The placeholders {0}, {1} and {2} keep their order here, and {0} and {1} in the
				// shorter form below.
				messages.Add(" (near '{0}' at line {1}, column {2})", " （'{0}' の行 {1}、列 {2}）");
				messages.Add(" (at line {0}, column {1})", " （行 {0}、列 {1}）");
				messages.Add("Failed to create custom field '{0}' from assembly '{1}'.\r\nPlease make sure the assembly and its dependencies are available.", "'{1}' から '{0}' カスタムフィールドの作成に失敗しました。\r\nアセンブリとその依存関係が利用可能であることを確認してください。");
				messages.Add("Failed to open storage file.", "ストレージファイルのオープンに失敗しました。");
				messages.Add("Failed to create storage file.", "ストレージファイルの作成に失敗しました。");
				// The key holds a literal backslash written as \\, so a caller's string must also
				// contain one backslash at that point for the lookup to match.
				messages.Add("This sheet name is invalid (must be between 1 and 31 characters and not contain any of the following characters: : * [ ] / \\ or ?.", "このシート名は無効です（次の文字を含まない、１から３１文字までの文字列でなければなりません： * [ ] / \\ ?）。");
				// Holds control captions for one form. '&' marks the access-key letter, and the
				// translation moves it into a "(&O)"-style suffix so the same key letter still
				// works.
				Hashtable reportPicker = new Hashtable();
				reportPicker.Add("&OK", "OK(&O)");
				reportPicker.Add("&Cancel", "キャンセル(&C)");
				reportPicker.Add("Clear", "クリア");
				reportPicker.Add("&File:", "ファイル(&F)：");
				reportPicker.Add("&Load", "読み込み(&L)");
				reportPicker.Add("&Report:", "レポート(&R)：");
				reportPicker.Add("Current:", "レポート：");
				reportPicker.Add("Groups, Sections, Fields.", "グループ, セクション, フィールド");
				reportPicker.Add("ReportName", "レポート名");
				reportPicker.Add("Select a report", "レポートの選択");
				// A separate table from reportPicker, so the same keys "&OK" and "&Cancel" can
				// appear in both without a duplicate-key error.
				Hashtable scriptEditor = new Hashtable();
				scriptEditor.Add("&Cancel", "キャンセル(&C)");
				scriptEditor.Add("&OK", "OK(&O)");
				scriptEditor.Add("VBScript Editor", "VBScript エディタ");
				// Each form table is stored by reference, so the forms entry and the local table
				// are the same object. Form-level lookups take two steps: first the form name,
				// then the caption.
				forms.Add("ReportPickerForm", reportPicker);
				forms.Add("ScriptEditorForm", scriptEditor);
			}
		}
	}
}
