/*
 * Fills caller-supplied hashtables with localized strings for the culture given. PopulateAll reads
 * the current culture and passes it to PopulateForCulture. For a culture name starting with "ja",
 * PopulateForCulture adds Japanese display text to local and property and event descriptions to
 * dicForward. It also builds a nested table of grid editor labels and stores it in package. Any
 * other culture gets a single English design-time message in local.
 */
using System;
using System.Collections;
using System.Globalization;

namespace C1.Util.Localization
{
	//------------------------------------------------------------------------------
	/// <summary>
	/// ローカライズ用の辞書を初期化するクラスです。
	/// </summary>
	//------------------------------------------------------------------------------
	internal class LocalizationTables
	{
		//------------------------------------------------------------------------------
		/// <summary>
		/// 現在のカルチャに合わせて辞書を初期化します。
		/// </summary>
		/// <param name="dicForward">プロパティの説明の辞書</param>
		/// <param name="dicBackward">ターゲット言語から元言語への変換辞書</param>
		/// <param name="local">各クラスの表示を含むその他ディクショナリ</param>
		/// <param name="package">画面ごとの辞書を格納するディクショナリ</param>
		//------------------------------------------------------------------------------
		internal static void PopulateAll(
			Hashtable dicForward,
			Hashtable dicBackward,
			Hashtable local,
			Hashtable package )
		{
			// The culture is read at call time, so the thread's current culture decides which
			// strings are added: "ja-JP" gives the Japanese tables and "en-US" gives the English
			// message.
			PopulateForCulture( dicForward, dicBackward, local, package, CultureInfo.CurrentCulture.Name );
		}

		//------------------------------------------------------------------------------
		/// <summary>
		/// 指定されたカルチャに合わせて辞書を初期化します。
		/// </summary>
		/// <param name="dicForward">プロパティの説明の辞書</param>
		/// <param name="dicBackward">ターゲット言語から元言語への変換辞書</param>
		/// <param name="local">各クラスの表示を含むその他ディクショナリ</param>
		/// <param name="package">画面ごとの辞書を格納するディクショナリ</param>
		/// <param name="cultureName">カルチャ名</param>
		//------------------------------------------------------------------------------
		internal static void PopulateForCulture(
			Hashtable dicForward,
			Hashtable dicBackward,
			Hashtable local,
			Hashtable package,
			string cultureName )
		{
			// Any culture name beginning with "ja" matches, whether neutral "ja" or specific
			// "ja-JP". The invariant culture's empty name does not match. A null name throws
			// before anything is added.
			if( cultureName.StartsWith( "ja" ) )
			{
				// 表示文字列
				local.Add( "About C1Sizer...", "C1Sizer のバージョン情報..." );
				// Hashtable.Add throws ArgumentException on a key already present, so these tables
				// must not already hold any of these keys. Running this method twice on the same
				// tables fails at the first duplicate.
				local.Add( "Edit Grid...", "グリッドの編集..." );
				local.Add( "Auto Grid", "グリッドの自動設定" );
				local.Add( "Clear Grid", "グリッドの削除" );
				local.Add( "Splitter", "スプリッタ" );
				local.Add( "Fixed Size", "サイズを固定する" );
				local.Add( "Are you sure you want to clear the whole grid?", "グリッドを削除してもよろしいですか？" );
				// The same key is also written on the English path. Only one path runs per call,
				// so callers see "DesignTimeMessage" whichever culture is chosen.
				local.Add( "DesignTimeMessage", "パネルにコントロールを追加したら、パネルを右クリックして「グリッドの自動設定」を選択し、グリッドレイアウトを作成してください。" );
				local.Add( "Cannot insert Band at specified position.", "指定された位置でテーブル領域を挿入することはできません。" );
				local.Add( "Cannot remove Band at specified position.", "指定された位置でテーブル領域を削除することはできません。" );

				// プロパティ・イベントの説明
				dicForward.Add( "Grid", "子コントロールをアタッチするためのグリッドを取得します。" );
				dicForward.Add( "BorderWidth", "レイアウトグリッドの周りの領域の幅を取得または設定します。" );
				dicForward.Add( "SplitterWidth", "レイアウトグリッドのペイン間の間隔を取得または設定します。" );
				dicForward.Add( "AutoSize", "子コントロールのレイアウトモードを取得または設定します。" );
				dicForward.Add( "IsFixedSize", "コントロールをリサイズするとき、バンドのサイズを固定するかどうかを示す値を取得または設定します。" );
				dicForward.Add( "IsSplitter", "バンドをスプリッタのように動作させるかどうか（実行時にマウスによってリサイズできるようにするかどうか）を示す値を取得または設定します。" );
				dicForward.Add( "Index", "コレクション内のバンドのインデックスを取得します。" );
				dicForward.Add( "Bounds", "コントロール内のバンドの位置とサイズを取得します。" );
				// Rows and columns each have a Size property with its own text, so prefixes keep
				// the two keys distinct in one table.
				dicForward.Add( "R.Size", "行の高さを取得または設定します (パーセント単位で入力することができます)。" );
				dicForward.Add( "C.Size", "列の幅を取得または設定します (パーセント単位で入力することができます)。" );
				dicForward.Add( "Enabled", "実行時にフォームのリサイズにあわせてコントロールを自動的に調整するかどうかを示す値を取得または設定します。" );
				dicForward.Add( "ResizeFonts", "実行時にフォームのリサイズにあわせてフォントを自動的に調整するかどうかを示す値を取得または設定します。" );
				dicForward.Add( "SplitterMoving", "レイアウトグリッドで、ユーザーがスプリッタをクリックしてテーブル領域（行または列）のサイズ変更を開始すると発生します。" );
				dicForward.Add( "SplitterMoved", "ユーザーがスプリッタバーのドラッグによるテーブル領域（行または列）のサイズ変更を終了すると発生します。" );
				dicForward.Add( "ResizingFont", "フォームのサイズ変更に応じて C1SizerLight がコントロールのフォントをサイズ変更する前に発生します。" );
				dicForward.Add( "ResizingControl", "フォームのリサイズに応じて C1SizerLight がコントロールをリサイズする前に発生します。" );

				// グリッドエディタの表示文字列
				Hashtable gridEditor = new Hashtable();
				// A new table is created on each call and is owned by package under the
				// "GridEditor" key, apart from the shared local table.
				gridEditor.Add( "C1Sizer Grid Editor", "C1Sizer グリッドエディタ" );
				gridEditor.Add( "Rows", "行" );
				gridEditor.Add( "Columns", "列" );
				// The "&" marks the mnemonic letter. The Japanese label appends "(&A)" so Alt+A
				// still reaches the same button.
				gridEditor.Add( "&Add", "追加(&A)" );
				gridEditor.Add( "Add a new band to the collection", "コレクションに新規バンドを追加します" );
				gridEditor.Add( "&Insert", "挿入(&I)" );
				gridEditor.Add( "Insert a new band at the selection", "選択位置に新規バンドを挿入します" );
				gridEditor.Add( "&Delete", "削除(&D)" );
				gridEditor.Add( "Delete the selected bands", "選択されているバンドを削除します" );
				gridEditor.Add( "&Even", "均等(&E)" );
				gridEditor.Add( "Make all bands the same size", "すべてのバンドを同じサイズに調整します" );
				gridEditor.Add( "&Clear", "クリア(&C)" );
				gridEditor.Add( "Remove all bands", "すべてのバンドを削除します" );
				gridEditor.Add( "A&uto", "自動(&U)" );
				gridEditor.Add( "Create bands based on child controls", "子コントロールを基にバンドを作成します" );
				gridEditor.Add( "&OK", "OK(&O)" );
				package.Add( "GridEditor", gridEditor );
				// Returning here skips the English entry below. Otherwise its Add of
				// "DesignTimeMessage" would collide with the Japanese one and throw.
				return;
			}

			// Non-Japanese cultures get only this key. dicForward and package are left untouched
			// on this path.
			local.Add( "DesignTimeMessage", "Add controls to the panel, then right-click the panel and select Auto Grid to create and activate the grid layout." );
		}
	}
}
