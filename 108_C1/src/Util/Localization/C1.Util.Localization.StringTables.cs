/*
 * Fills caller-supplied hashtables with Japanese translations keyed by their English text,
 * covering property descriptions, a category name, general strings and per-form captions. The
 * locale comes from the current culture unless one is passed. Only locales beginning with "ja" add
 * entries; any other locale leaves the tables untouched. htForms receives one nested table per
 * form name, holding that form's captions.
 */
namespace C1.Util.Localization
{
	using System;
	using System.Collections;
	using System.Globalization;
	using System.ComponentModel;

	/// <summary>
	/// The class is used for the localization of string tables
	/// </summary>
	internal class StringTables
	{
		/// <summary>
		/// Passes on the current culture's name, e.g. "ja-JP", which the overload matches by its
		/// "ja" prefix.
		/// </summary>
		internal static void InitTables(Hashtable htDesc, Hashtable htCat, Hashtable htGetStr, Hashtable htForms)
		{									
			InitTables(htDesc, htCat, htGetStr, htForms, CultureInfo.CurrentCulture.Name);
		}

		/// <summary>
		/// Entries go in through Hashtable.Add, which throws ArgumentException on a key already
		/// present, so the tables must not yet hold these keys and a second call on the same tables
		/// fails. A null locale throws on StartsWith, and an empty one adds nothing.
		/// </summary>
		internal static void InitTables(Hashtable htDesc, Hashtable htCat, Hashtable htGetStr, Hashtable htForms, string locale)
		{		
			#region Populate catalog tables

			if(locale.StartsWith("en"))
				return;
			if (locale.StartsWith("ja"))
			{
				htDesc.Add("D.ConnectionString", "組み込みのレコードセットの接続文字列を取得または設定します。");
				htDesc.Add("Name", "レポート名を取得または設定します。");
				htDesc.Add("OnFormat", "セクションがフォーマットされる前（フィールドの評価前）に実行されるスクリプトを取得または設定します。");
				htDesc.Add("OnPrint", "セクションが印刷される前（フォーマット後）に実行されるスクリプトを取得または設定します。");
				htDesc.Add("R.Cancel", "現在のレポートをキャンセルするかどうか指定します。");
				htDesc.Add("R.DataSource", "レポートのデータソースを指定します。");
				htDesc.Add("R.DoEvents", "レポートの処理中にメッセージを処理するかどうか指定します。");
				htDesc.Add("R.Font", "レポートのデフォルトフォントを指定します。");
				htDesc.Add("R.IsBusy", "コンポーネントがレポートを生成中かどうか参照します。");
				htDesc.Add("R.Layout", "レポートのページレイアウトを指定します。");
				htDesc.Add("R.MaxPages", "描画するページの最大数を取得または設定します。");
				htDesc.Add("R.OnClose", "レポートの終了時に実行するスクリプトを取得または設定します。");
				htDesc.Add("R.OnError", "エラー発生時に実行するスクリプトを取得または設定します。");
				htDesc.Add("R.OnNoData", "レポートがデータを持っていないときに実行するスクリプトを取得または設定します。");
				htDesc.Add("R.OnOpen", "レポートの開始時に実行するスクリプトを取得または設定します。");
				htDesc.Add("R.OnPage", "新規ページが作成された後に実行するスクリプトを取得または設定します。");
				htDesc.Add("R.Page", "現在のページ番号を取得または設定します。");

				htCat.Add("Script", "スクリプト");

				htGetStr.Add("About TalleRen...", "TalleRenのバージョン情報...");
				htGetStr.Add("Load Report...", "レポート定義ファイルの読み込み...");
				// The translation keeps the {0}, {1} and {2} placeholders, so the same
				// String.Format arguments still fill it.
				htGetStr.Add("{0} Groups, {1} Sections, {2} Fields", "{0} グループ, {1} セクション, {2} フィールド");
				htGetStr.Add("Cancel", "キャンセル");
				htGetStr.Add("Enter Report Parameters", "レポートパラメータの入力");
				htGetStr.Add("Sorry, I could not retrieve any reports from '{0}'", "'{0}' からレポートを検索することができませんでした。");
				// The translation keeps two description|pattern pairs in the same order, so filter
				// positions match the English string.
				htGetStr.Add("VelteNor Report Definition Files (*.xml)|*.xml|All files (*.*)|*.*", "レポート定義ファイル (*.xml)|*.xml|すべてのファイル (*.*)|*.*");	
				Hashtable htReportPicker = new Hashtable();
				// The ampersand marks the access key; the Japanese caption moves it into
				// parentheses after the text and keeps the same letter.
				htReportPicker.Add("&OK", "OK(&O)");
				htReportPicker.Add("&Cancel", "キャンセル(&C)");
				htReportPicker.Add("Clear", "クリア");
				htReportPicker.Add("&File:", "ファイル(&F)：");
				htReportPicker.Add("&Load", "読み込み(&L)");
				htReportPicker.Add("&Report:", "レポート(&R)：");
				htReportPicker.Add("Current:", "レポート：");
				htReportPicker.Add("Groups, Sections, Fields", "グループ, セクション, フィールド");
				htReportPicker.Add("ReportName", "レポート名");
				htReportPicker.Add("Select a report", "レポートの選択");

				Hashtable htScriptEditor = new Hashtable();
				htScriptEditor.Add("&Cancel", "キャンセル(&C)");
				htScriptEditor.Add("&OK", "OK(&O)");
				htScriptEditor.Add("VBScript Editor", "VBScript エディタ");

				// The nested tables are stored under form names, so a form's captions are reached
				// through its name first.
				htForms.Add("ReportPickerForm", htReportPicker);
				htForms.Add("ScriptEditorForm", htScriptEditor);
			}
			#endregion
		}
	}
}
