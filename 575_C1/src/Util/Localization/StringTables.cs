/*
 * Fills the localization tables for a culture name. The text added depends only on the name's
 * prefix. For "en", a single message is added to the GetString table and the method returns. For
 * "ja", message translations and property descriptions keyed by property name are added. Any other
 * culture, including the invariant one with an empty name, leaves every table empty. Neither
 * branch adds to the category or forms tables, so those lookups find nothing.
 */
using System;
using System.Collections;
using System.Globalization;

namespace C1.Util.Localization
{
	internal class StringTables
	{
		/// <summary>
		/// Uses the current culture's name, the same choice C1Localizer makes.
		/// </summary>
		internal static void InitTables(Hashtable htDesc, Hashtable htCat, Hashtable htGetStr, Hashtable htForms)
		{
			InitTables(htDesc, htCat, htGetStr, htForms, CultureInfo.CurrentCulture.Name);
		}

		/// <summary>
		/// Hashtable.Add throws on a duplicate key, so each call needs fresh tables; C1Localizer
		/// creates new ones before every call.
		/// </summary>
		internal static void InitTables(Hashtable htDesc, Hashtable htCat, Hashtable htGetStr, Hashtable htForms, string locale)
		{
			// A prefix match covers regional variants such as "en-US" and "en-GB", as well as the
			// neutral "en".
			if(locale.StartsWith("en"))
			{
                // Under English, only this message gets a longer text; any other key passed to
                // GetString comes back unchanged.
                htGetStr.Add("Document is closed.", "Pdf document is closed: call Clear() to start a new one before adding any content.");
                return;
			}

			if(locale.StartsWith("ja"))
			{
                // Message keys must match the strings passed to GetString exactly, such as the
                // designer verb text "About TorveRexDocument...".
                htGetStr.Add("About TorveRexDocument...", "TorveRexDocumentのバージョン情報...");
                htGetStr.Add("Document is closed.", "Pdf ドキュメントは閉じています。コンテンツを追加する前に Clear メソッドを呼び出して新規ドキュメントを開始してください。");
                htGetStr.Add("Cannot find file to include as attachment.", "添付するファイルが見つかりません。");
                htGetStr.Add("Object is not a PdfPage.", "オブジェクトは Pdf ページではありません。");
                // Description keys are the property names given to C1DescriptionAttribute; a
                // property without an entry keeps the attribute's own text.
                htDesc.Add("AllowCopyContent", "PDF ドキュメントの内容のコピーを許可するかどうかを取得または設定します。");
                htDesc.Add("AllowEditAnnotations", "PDF ドキュメント内の注釈の編集を許可するかどうかを取得または設定します。");
                htDesc.Add("AllowEditContent", "PDF ドキュメントの内容の編集を許可するかどうかを取得または設定します。");
                htDesc.Add("AllowPrint", "PDF ドキュメントの印刷を許可するかどうかを取得または設定します。");
                htDesc.Add("Author", "PDF ドキュメントの作成者を取得または設定します。");
                htDesc.Add("Compression", "ドキュメントを保存するときに使用する圧縮レベルを取得または設定します。");
                htDesc.Add("Creator", "オリジナルのドキュメントを作成したアプリケーション名を取得または設定します。");
                htDesc.Add("DocumentInfo", "このドキュメントについての情報（作成者など）を含むオブジェクトを取得します。");
                htDesc.Add("FontType", "ドキュメントに保存されるフォントの種類を取得または設定します。");
                htDesc.Add("ImageQuality", "ドキュメントを保存するときに使用するイメージ品質を取得または設定します。");
                htDesc.Add("Keywords", "PDF ドキュメントに関連付けるキーワードを取得または設定します。");
                htDesc.Add("Landscape", "ドキュメントのデフォルトページの用紙方向を取得または設定します。");
                htDesc.Add("OwnerPassword", "PDF ドキュメントの変更を許可するために必要なパスワードを取得または設定します。");
                htDesc.Add("Pages", "ドキュメントを構成する PdfPage オブジェクトのコレクションを取得します。");
                htDesc.Add("PaperKind", "ドキュメントのデフォルトページのサイズを取得または設定します。");
                htDesc.Add("Producer", "PDF ドキュメントを作成したアプリケーション名を取得または設定します。");
                htDesc.Add("Security", "このドキュメントのセキュリティ（パスワードなど）を制御するオブジェクトを取得します。");
                htDesc.Add("Subject", "PDF ドキュメントの主題を取得または設定します。");
                htDesc.Add("Title", "PDF ドキュメントのタイトルを取得または設定します。");
                htDesc.Add("UserPassword", "PDF ドキュメントの閲覧に必要なパスワードを取得または設定します。");
                htDesc.Add("PageMode", "ドキュメントを開くときに使用する表示方法を取得または設定します。");
                htDesc.Add("PageLayout", "ドキュメントを開くときに使用するページレイアウトを取得または設定します。");
                htDesc.Add("HideToolBar", "ドキュメントがアクティブ状態にある場合ツールバーを非表示するかどうかを取得または設定します。");
                htDesc.Add("HideMenuBar", "ドキュメントがアクティブ状態にある場合メニューバーを非表示するかどうかを取得または設定します。");
                htDesc.Add("FitWindow", "最初に表示されたページのサイズに合うようにドキュメントウィンドウをリサイズするかどうかを取得または設定します。");
                htDesc.Add("CenterWindow", "ドキュメントウィンドウを表示画面の中央に配置するかどうかを取得または設定します。");
                htDesc.Add("ViewerPreferences", "ドキュメントの表示方法に関する情報を持つオブジェクトを取得または設定します。");
                htDesc.Add("CreationDate", "Pdf ドキュメントの作成日および時刻を取得または設定します。");
                htDesc.Add("SaveAllImagesAsJpeg", "すべての画像をJPEG形式で保存するかどうかを取得または設定します。");
			}
		}
	}
}
