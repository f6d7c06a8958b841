/*
 * Adds Japanese translations of design-time and runtime text to Hashtables that the caller creates
 * and owns. LoadStrings reads the current culture name and passes it to LoadStringsForCulture.
 * That method returns at once for names beginning with "en", fills the tables for names beginning
 * with "ja", and adds nothing for any other name. Each key is the exact English text and each
 * value is its translation: descriptions, categories and strings are flat maps, while forms maps a
 * form or control name to a table of its own. Every entry goes in through Hashtable.Add, so the
 * tables must not already hold these keys.
 */
namespace C1.Util.Localization { using System;
using System.Collections;
using System.Globalization;

/// <summary>
/// Has no fields or instance members, and both methods are static and write only into the tables
/// passed to them. The class therefore keeps no state between calls. For a "ja" culture, tables
/// that were filled once must be cleared before they can be filled again.
/// </summary>
internal class CultureStringLoader {
	#region ** Design Localization

	/// <summary>
	/// Ties loading to the calling thread's culture. The four tables need to be non-null only when
	/// that culture's name starts with "ja", because only that branch touches them. On an "en-US"
	/// thread the call returns without using the tables. On a "ja-JP" thread it adds every
	/// translation below into them.
	/// </summary>
	internal static void LoadStrings(Hashtable descriptions,Hashtable categories,Hashtable strings,Hashtable forms) {
		// CultureInfo.CurrentCulture is the calling thread's formatting culture, and its Name is a
		// string such as "ja-JP" or "en-US". That name alone decides which branch of
		// LoadStringsForCulture runs.
		LoadStringsForCulture(descriptions,categories,strings,forms,CultureInfo.CurrentCulture.Name);
	}

	/// <summary>
	/// Chooses a language by the prefix of cultureName, then runs one fixed sequence of Add calls
	/// with no loops or lookups, so the prefix alone decides the result. cultureName must not be
	/// null, because StartsWith is called on it directly and would throw NullReferenceException.
	/// Hashtable.Add throws ArgumentException when a key is already present, and entries added
	/// before the throw remain. A second call with the same tables, or with tables already holding
	/// any of these keys, therefore stops partway and leaves them partly filled.
	/// </summary>
	internal static void LoadStringsForCulture(Hashtable descriptions,Hashtable categories,Hashtable strings,Hashtable forms,string cultureName) {  
		// String.StartsWith with one string argument compares using the current culture. "en",
		// "en-US" and "en-GB" all pass this test, and the method returns before touching any
		// table, so whatever the caller had in the tables stays unchanged. The English text is the
		// key in every table below, so these cultures need no entries.
		if (cultureName.StartsWith("en")){
			// the bundled strings are in English by default
			// no translation required		
			return;
		}
		// Matches both the neutral "ja" and specific names such as "ja-JP". No else branch follows
		// this block. A name such as "de-DE" or "fr-FR" therefore fails both tests, and the method
		// ends with all four tables exactly as they came in.
		if (cultureName.StartsWith("ja")) {

			// handle culture strings

			// propDesc strings

			descriptions.Add("Adds a cell condition to the grid","セルのスタイル適用条件をグリッドに追加します。");
            // Each descriptions key is the full English description, punctuation included. A
            // Hashtable built with the default constructor compares string keys by ordinal,
            // case-sensitive equality. A lookup therefore finds an entry only when its text
            // matches character for character. A changed word, an added space or a dropped period
            // in the English text gives a different key, which this table does not hold.
            descriptions.Add("Adds a regular expression cell condition to the grid", "正規表現型セルのスタイル適用条件をグリッドに追加します。");
			descriptions.Add("Allow/Disallow filter bar for current split","カレントスプリットにフィルタバーを表示するかどうかを設定します。");
			descriptions.Add("Allows different Views of the data","データの表現方法を指定します。");
			descriptions.Add("Allows/disallows user to cross split boundaries using the tab and arrow keys","タブキーまたは矢印キーでスプリットを越えられるかどうかを設定します。");
			descriptions.Add("Background color of the dead area in the grid","グリッドの灰色領域の背景色を設定します。");
			descriptions.Add("Clears the current column/field layout","カレントの列またはフィールドのレイアウトをクリアします。");			
			descriptions.Add("Collapses the given band","指定されたバンドを縮小します。");
			descriptions.Add("Color of the subrow divider in a multi-line grid","複数行表示における行の副境界線の色を設定します。");
			descriptions.Add("Contains a collection of C1DataColumn objects","C1DataColumn オブジェクトのコレクションを参照します。");
			descriptions.Add("Contains a collection of grid split objects","Split オブジェクトのコレクションを参照します。");
			descriptions.Add("Contains a collection of grid style objects","Style オブジェクトのコレクションを参照します。");
			descriptions.Add("Contains a collection of selected C1DataColumns","選択された C1DataColumn のコレクションを参照します。");
			descriptions.Add("Contains a collection of selected rows","選択された行のコレクションを参照します。");
			descriptions.Add("Controls appearance of current row/cell in the grid when MarqueeStyle set to Highlight Row/Cell","MarqueeStyle を HighlightRow あるいは HighlightCell に設定したときのカレントの行またはセルの外観を設定します。");
			descriptions.Add("Controls interactive creation of Horizontal Splits","ユーザーが水平スプリットを生成できるようにします。");
			descriptions.Add("Controls interactive creation of Vertical Splits","ユーザーが垂直スプリットを生成できるようにします。");
			descriptions.Add("Controls interactive row resizing","行の高さを変更できるようにします。");
			descriptions.Add("Controls scrolling behavior when rightmost visible cell is clicked","画面右端のセルをクリックしたときのスクロールのタイミングを設定します。");
			descriptions.Add("Controls the 3D look of headers and buttons","ヘッダとボタンを３D表示にします。");
			descriptions.Add("Controls the caption style for the grid","グリッドキャプションのスタイルを設定します。");
			descriptions.Add("Controls the editor style for the grid","グリッドのエディタのスタイルを設定します。");
			descriptions.Add("Controls the footer style for all columns in the grid","グリッドのすべての列のフッタスタイルを設定します。");
			descriptions.Add("Controls the heading style for the grid","グリッドヘッダのスタイルを設定します。");
			descriptions.Add("Controls the inactive heading style for the grid","非アクティブ時のグリッドヘッダのスタイルを設定します。");
			descriptions.Add("Controls the normal style for the grid","グリッドの通常時のスタイルを設定します。");
			descriptions.Add("Controls the record selector style for the grid","グリッドのレコードセレクタのスタイルを設定します。");
			descriptions.Add("Controls the row style for even numbered rows","偶数行のスタイルを設定します。");
			descriptions.Add("Controls the row style for odd numbered rows","奇数行のスタイルを設定します。");
			descriptions.Add("Controls the selected row style for the grid","グリッドの選択行のスタイルを設定します。");
			descriptions.Add("Controls the style for the grouping area of the grid","グリッドのグループボックスのスタイルを設定します。");
			// This key ends with a period, and a later key has the same wording without it. The
			// two are separate entries with the same Japanese value, so either spelling of the
			// English text finds a translation.
			descriptions.Add("Controls the style of the columns in the filter bar.","フィルタバー内の列のスタイルを設定します。");
			// The same wording appears again later with a final period. The two keys differ by
			// that one character, so both Adds succeed without an ArgumentException and each maps
			// to its own translation.
			descriptions.Add("Controls whether the EvenRow/OddRow styles are applied for the grid","EvenRowStyle と OddRowStyle の内容をグリッドに適用するかどうかを設定します。");
			descriptions.Add("Controls whether the FetchRowStyle event will be fired","FetchRowStyle イベントを発生させるかどうかを設定します。");
			descriptions.Add("Defines behavior of tab and arrow keys at row boundaries","行の境界でのタブキーと矢印キーの動作を指定します。");
			descriptions.Add("Defines behavior of the tab key in grid","グリッド内のタブキーの動作を指定します。");
			descriptions.Add("Deletes the current row and moves to the next row of the data source","カレント行を削除してデータソースの次の行へ移動します。");
			descriptions.Add("Enables/disabled column footers","列フッタを有効にします。");
			descriptions.Add("Enables/disabled column headings","列ヘッダを有効にします。");
			descriptions.Add("Enables/disables cell tips","セルチップを有効にします。");
			descriptions.Add("Enables/disables dragging","ドラッグ操作を有効にします。");
			descriptions.Add("Enables/disables empty rows in an underpopulated grid","グリッドを空白行で埋めるかどうかを設定します。");
			descriptions.Add("Enables/disables interactive column movement","ユーザーが列を移動できるようにします。");
			descriptions.Add("Enables/disables interactive column selection","ユーザーが列を選択できるようにします。");
			descriptions.Add("Enables/disables interactive record addition","ユーザーがレコードを追加できるようにします。");
			descriptions.Add("Enables/disables interactive record deletion","ユーザーがレコードを削除できるようにします。");
			descriptions.Add("Enables/disables interactive record modification","ユーザーがレコードを更新できるようにします。");
			descriptions.Add("Enables/disables interactive row selection","ユーザーが行を選択できるようにします。");
			descriptions.Add("Enables/disables scroll tips","スクロールチップを有効にします。");
			descriptions.Add("Enables/disables use of arrow keys for grid navigation","グリッド内のカーソル移動に矢印キーを使用できるようにします。");
			descriptions.Add("Expands the given band","指定されたバンドを展開します。");
			descriptions.Add("Exports the grid data to a delimited file","グリッド内のデータを区切り文字型テキストファイルにエクスポートします。");
			descriptions.Add("Exports the grid to a file","グリッド内の指定範囲の行を HTML 形式のテーブルにエクスポートします。");
			// Later the table gains "Get the number of bands in an Hierarchical grid". It differs
			// from this key by one word, so it is a distinct entry with a different value. Editing
			// either key so that it equals the other would make the second Add throw.
			descriptions.Add("Get number of bands in an Hierarchical grid","階層表示しているグリッドのバンド数を取得します。");
			descriptions.Add("Gets or sets how the grid scrolls when the scrollbar thumb is moved","スクロールボックスを移動したときのグリッドのスクロール方法を設定または取得します。");
			descriptions.Add("Gets or sets the sub-list of the data source that is bound to the grid","グリッドにバウンドされたデータソースのサブリストを設定または取得します。");
			descriptions.Add("Holds the current column/field layout","カレントの列またはフィールドのレイアウトを保持します。");
			descriptions.Add("Horizontal Scroll Bar","水平スクロールバーを設定します。");
			descriptions.Add("Identifies the index of the DisplayColumn under an X coordinate","指定された X 座標にある表示列のインデックスを取得します。");
			descriptions.Add("Identifies the index of the grid split under an (X,Y) coordinate","指定された座標にあるスプリットのインデックスを取得します。");
			descriptions.Add("Identifies the ordinal position of the visible row under a Y coordinate","指定された Y 座標にある表示行の番号を取得します。");
			descriptions.Add("Inserts new Horizontal Splits at the given position","指定位置に新しい水平スプリットを挿入します。");
			descriptions.Add("Inserts new Vertical Splits at the given position","指定位置に新しい垂直スプリットを挿入します。");
			descriptions.Add("Loads a saved layout from the given file","指定ファイルからレイアウト情報を読み込みます。");
			descriptions.Add("Loads a saved layout from the given stream","指定ストリームからレイアウト情報を読み込みます。");
			descriptions.Add("Moves to the first row of the data source","データソースの最初の行に移動します。");
			descriptions.Add("Moves to the last row of the data source","データソースの最後の行に移動します。");
			descriptions.Add("Moves to the next row of the data source","データソースの次の行に移動します。");
			descriptions.Add("Moves to the previous row of the data source","データソースの前の行に移動します。");
			descriptions.Add("Moves to the row specified by the given row and offset","特定の行とそこからのオフセットで指定された位置に行を移動します。");
			descriptions.Add("New cell location when the enter key is pressed","Enter キーを押したときにカレントセルをどの方向に移動するかを指定します。");
			descriptions.Add("Refetches the current row data from the data source","カレント行のデータをデータソースから再取得します。");
			descriptions.Add("Refetches the specified row data from the data source","指定行のデータをデータソースから再取得します。");
			descriptions.Add("Reinitializes grid with data from its data source","データソースのデータでグリッドを再初期化します。");
			descriptions.Add("Removes a cell condition from the grid","セルのスタイル適用条件をグリッドから削除します。");
            descriptions.Add("Removes a regular expression cell condition from the grid", "正規表現型セルのスタイル適用条件をグリッドから削除します。");
			descriptions.Add("Removes all the Horizontal Splits at the given position","指定位置のすべての水平スプリットを削除します。");
			descriptions.Add("Removes all the Vertical Splits at the given position","指定位置のすべての垂直スプリットを削除します。");
			descriptions.Add("Repaints the current column","カレント列を再描画します。");
			descriptions.Add("Repaints the current row","カレント行を再描画します。");
			descriptions.Add("Repaints the specified column","指定列を再描画します。");
			descriptions.Add("Repaints the specified row","指定行を再描画します。");
			descriptions.Add("Returns number of visible columns in the current split","カレントスプリット内に表示されている列の数を取得します。");
			descriptions.Add("Returns number of visible displayed rows","表示されている行の数を取得します。");
			descriptions.Add("Returns the band number given a column index","インデックスで指定された列のバンド数を取得します。");
			descriptions.Add("Returns the column number of the destination column during cell transition","セル移動時に移動先の列のインデックスを取得します。");
			descriptions.Add("Returns the current AddNew state","現在の新規行追加の状態を取得します。");
			// A later key repeats this text with "(x,y)" in lower case. Because the comparison is
			// case-sensitive, the two are distinct entries and both Adds succeed. Lowering the
			// case here would make them duplicates, and the later Add would throw
			// ArgumentException.
			descriptions.Add("Returns the grid row and column located under an (X,Y) coordinate","指定された座標の行と列を取得します。");
			descriptions.Add("Returns the row number of the destination row during cell transition","セル移動時に移動先の行番号を取得します。");
			descriptions.Add("Returns the split index of the destination split during cell transition","セル移動時に移動先のスプリットのインデックスを取得します。");
			descriptions.Add("Returns the type of grid element under the specified (X,Y) coordinate","指定された座標のグリッド要素のタイプを取得します。");
			descriptions.Add("Returns the value of ExtendRightColumn for current split, or sets it for all splits","カレントスプリットの ExtendRightColum の値を取得します。または、すべてのスプリットに対して ExtendRightColum の値を設定します。");
			descriptions.Add("Returns the Y position of a row's top border","行の上部境界線の Y 座標を取得します。");
			descriptions.Add("Returns true if a range of cells is selected","セルが範囲選択されていれば True を戻します。");
			descriptions.Add("Returns true if columns in the current split size with the split or sets it for all splits","カレントスプリット内に列がちょうど収まっているときに True を戻します。また、True に設定するとすべてのスプリットで列がきちんとスプリット内に収まるようになります。");
			descriptions.Add("Returns true if the given band is in the expanded state","指定されたバンドが展開されていれば True を戻します。");
			descriptions.Add("Returns type of marquee used to show current row/cell, or sets it for all splits","カレントの行またはセルに設定されているマーキースタイルを取得します。または、すべてのスプリットのマーキースタイルを設定します。");
			descriptions.Add("Saves the grids layout to the given file","グリッドのレイアウト情報を指定されたファイルに保存します。");
			descriptions.Add("Saves the grids layout to the given stream","グリッドのレイアウト情報を指定されたストリームに保存します。");
			descriptions.Add("Scrolls the grid data area by the specified number of rows and columns","グリッドのデータ領域を指定された行数または列数だけスクロールします。");
			descriptions.Add("Sets the child grid control when using master/detail","ドリルダウン表示に使うチャイルドグリッドを設定します。");
			descriptions.Add("Sets/returns current column number","カレントの列番号を設定または取得します。");
			descriptions.Add("Sets/returns current row number","カレントの行番号を設定または取得します。");
			descriptions.Add("Sets/returns height of each row in the grid","グリッド内の行の高さを設定または取得します。");
			descriptions.Add("Sets/returns idle time in milliseconds before a cell tip are displayed","セルチップを表示するまでの遅延をミリ秒単位で設定または取得します。");
			descriptions.Add("Sets/returns index of leftmost visible column","表示されている左端の列のインデックスを設定または取得します。");
			descriptions.Add("Sets/returns index of the current split in the grid","グリッドのカレントスプリットのインデックスを設定または取得します。");
			descriptions.Add("Sets/returns information related to print preview window of the grid","グリッドの印刷プレビューに関する内容を設定または取得します。");
			descriptions.Add("Sets/returns information related to printing the grid","グリッドの印刷に関する内容を設定または取得します。");
			descriptions.Add("Sets/returns length of selected text","選択文字列の長さを設定または取得します。");
			descriptions.Add("Sets/returns modification status of the current row","カレント行の更新状態を設定または取得します。");
			descriptions.Add("Sets/returns picture displayed for a modified row in the record selector column","レコードセレクタ列で更新行を表すピクチャを設定または取得します。");
			descriptions.Add("Sets/returns picture displayed for a standard row in the record selector column","レコードセレクタ列で通常行を表すピクチャを設定または取得します。");
			descriptions.Add("Sets/returns picture displayed for the AddNew row in the record selector column","レコードセレクタ列で新規行を表すピクチャを設定または取得します。");
			descriptions.Add("Sets/returns picture displayed for the current row in the record selector column","レコードセレクタ列でカレント行を表すピクチャを設定または取得します。");
			descriptions.Add("Sets/returns picture displayed for the FilterBar row in the record selector column","レコードセレクタ列でフィルタバー行を表すピクチャを設定または取得します。");
			descriptions.Add("Sets/returns picture displayed for the footer row in the record selector column","レコードセレクタ列でフッタ行を表すピクチャを設定または取得します。");
			descriptions.Add("Sets/returns picture displayed for the header row in the record selector column","レコードセレクタ列でヘッダ行を表すピクチャを設定または取得します。");
			descriptions.Add("Sets/returns position of current row","カレント行の位置を設定または取得します。");
			descriptions.Add("Sets/returns row number of the first visible row","先頭の表示行の行番号を設定または取得します。");
			descriptions.Add("Sets/returns selected text","文字列を選択状態にするか、または選択された文字列を取得します。");
			descriptions.Add("Sets/returns start of selected text","選択文字列の先頭位置を設定または取得します。");
			// A later "Sets or retrieves" form of this collapse-icon text maps to the same value.
			// Either wording of the English source therefore finds the translation, while each
			// still counts as its own key.
			descriptions.Add("Sets/returns the color of the collapse icon","縮小アイコンの色を設定または取得します。");
			descriptions.Add("Sets/returns the color of the expand icon","展開アイコンの色を設定または取得します。");
			descriptions.Add("Sets/returns the record selector width","レコードセレクタの幅を設定または取得します。");
			descriptions.Add("Sets/returns the text displayed in the group by box when no groupings are defined","グループが設定されていないときにグループボックスに表示する文字列を設定または取得します。");
			descriptions.Add("Sets/returns the type of selection allowed in the grid","グリッドで許可されている選択方法を設定または取得します。");
			descriptions.Add("Sets/returns the visibility of the current cell","カレントセルの外観を設定または取得します。");
			descriptions.Add("Sets/returns whether a pop-up text window is used for editing large fields","編集時にポップアップウィンドウを表示するかどうかを設定または取得します。");
			descriptions.Add("Sets/returns whether editing in the filter bar","フィルタバー内での編集を許可するかどうかを設定または取得します。");
			descriptions.Add("Sets/returns whether the grid's editor is active in the current cell","カレントセルが編集可能かどうかを設定または取得します。");
			descriptions.Add("Sets/returns width of the cell tip window","セルチップの幅を設定または取得します。");
			descriptions.Add("Shows/hides record selection panel at left of grid","グリッドの左端にレコード選択パネルを表示するかどうかを設定します。");
			descriptions.Add("Specifies column width for auto-created columns","自動生成させる列の幅を指定します。");
			descriptions.Add("Style and color of row dividers","行の境界線のスタイルと色を設定します。");
			descriptions.Add("The data source that is bound to the grid","グリッドにバウンドするデータソースを設定します。");
			descriptions.Add("Updates any changes on the current row to the data source","カレント行の変更内容にもとづいてデータソースを更新します。");
			descriptions.Add("Vertical Scroll Bar","垂直スクロールバーを設定します。");
			descriptions.Add("Width of the Column caption in Form or Inverted DataView","単票表示または反転表示における列のキャプション幅を設定します。");
			descriptions.Add("Width of the Column in Form or Inverted DataView","単票表示または反転表示における列の幅を設定します。");
			descriptions.Add("Extends the right column to the right edge of the controls when all columns are visible","すべての列が表示されているときに、最後の列を広げてグリッドのデッドエリアを埋めます。");
			descriptions.Add("Number of lines per row in MultipleLinesFixed dataview","MultipleLinesFixed データビューで各データ行に表示される行数を設定します。");
			descriptions.Add("Controls the visibility of the Grouping area","グループ領域の表示を制御します。");
			descriptions.Add("Enables/disables updates when the grid loses focus","グリッドがフォーカスを失ったときに更新するかどうかを設定します。");
			descriptions.Add("Returns the type of aggregate computed for a grouped row.","グループ化された行に対して計算される統計値のタイプを返します。");
			descriptions.Add("Sets or retrieves the Image shown in a column dropdown button.","列のドロップダウンボタンに表示される画像を設定または取得します。");
			descriptions.Add("Sets or retrieves column heading text.","列ヘッダのテキストを設定または取得します。");
			descriptions.Add("Sets or retrieves whether data in this column has been modified by the user.","列のデータが変更されたかどうかを設定または取得します。");
			descriptions.Add("Sets or retrieves the database field name for a column.","列に対するデータベースフィールド名を設定または取得します。");
			descriptions.Add("Sets or retrieves the maximum number of characters which may be entered for cells in this column.","列のセルに入力される文字の最大数を設定または取得します。");
			descriptions.Add("Sets or retrieves the default cell value for a column.","列に対するデフォルトのセル値を設定または取得します。");
			descriptions.Add("Sets or retrieves the C1TrueDBDropdown control associated with this column.","列に関連したC1TrueDBDropdownコントロールを設定または取得します。");
			descriptions.Add("Sets or retrieves the input edit mask for a column.","列に対する入力エディットマスクを設定または取得します。");
			descriptions.Add("Sets or retrieves how literal characters in edit mask are updated to the underlying data source.","エディットマスク中のリテラル文字列を、元となるデータソースに対してどのように更新するかを設定または取得します。");
            descriptions.Add("Sets the editor that is used to edit cell data.", "セルデータを編集するために用いるエディタを設定します。");
			descriptions.Add("Sets or retrieves the Image shown in a column filter button","列のフィルタボタンに表示される画像を設定または取得します。");
			descriptions.Add("Sets or retrieves those characters that should be escaped when applying the filter criteria to the datasource.","データソースにフィルタ条件を適用する場合のエスケープ文字を設定または取得します。");
			descriptions.Add("Sets or retrieves the key used to initiate the filtering operation as the user types in the filterbar.","ユーザがフィルタバーに入力するときに、フィルタ操作の初期化に用いるキーを設定または取得します。");
			descriptions.Add("Sets or retrieves the operator that is used for a filter expression.","フィルタ表現に用いる操作を設定または取得します。");
			descriptions.Add("Sets or retrieves the data associated with the value of the filter for a column.","列のフィルタ値に関連したデータを設定または取得します。");
			descriptions.Add("Sets or retrieves the text displayed in the footer.","フッタに表示されるテキストを設定または取得します。");
			descriptions.Add("Returns the GroupInfo associated with this column.","列に関連したGroupInfoを返します。");
			descriptions.Add("Specifies the level in a hierarchical datasource.","階層的なデータソースのレベルを指定します。");
			descriptions.Add("Sets or retrieves the formatting string for a column.","列に対する書式制御文字列を設定または取得します。");
			descriptions.Add("Sets or retrieves the state of the sort direction indicators in the column caption.","列キャプション内に示されるソート方向の状態を設定または取得します。");
			descriptions.Add("Sets or retrieves the display contents of the current cell.","カレントセルの表示内容を設定または取得します。");
			descriptions.Add("Sets or retrieves the value of the current cell.","カレントセルの値を設定または取得します。");
			descriptions.Add("Returns a ValueItems object for a column.","列に対するValueItemsオブジェクトを返します。");
			descriptions.Add("Sets or retrieves the background color associated with a style.","スタイルに関連した背景色を設定または取得します。");
			descriptions.Add("Sets or retrieves the background image associated with a style.","スタイルに関連した背景画像を設定または取得します。");
			descriptions.Add("Sets or retrieves the background picture draw mode associated with a style.","スタイルに関連した背景画像の描画モードを設定または取得します。");
			descriptions.Add("Retrieves the GridBorders that this style renders.","このスタイルがレンダリングするGridBordersを取得します。");
			descriptions.Add("Sets or retrieves the font associated with a style.","スタイルに関連したフォントを設定または取得します。");
			descriptions.Add("Sets or retrieves the foreground color associated with a style.","スタイルに関連した前景色を設定または取得します。");
			descriptions.Add("Sets or retrieves the foreground image associated with a style.","スタイルに関連した前景画像を設定または取得します。");
			descriptions.Add("Sets or retrieves the foreground image position associated with a style.","スタイルに関連した前景画像の位置を設定または取得します。");
			descriptions.Add("Sets or retrieves the horizontal text alignment.","テキストの水平方向の配置を設定または取得します。");
			descriptions.Add("Sets or retrieves whether data entry is permitted for the associated object.","関連オブジェクトに対し、どのデータエントリが許可されるかを設定または取得します。");
			descriptions.Add("Sets or retrieves the name of the style.","スタイル名を設定または取得します。");
			descriptions.Add("Sets or retrieves how to trim characters from a string that does not completely fit into a layout shape.","文字列がレイアウトに完全にフィットしない場合、文字をどのように切り取るかを設定または取得します。");
			descriptions.Add("Sets or retrieves the vertical text alignment.","テキストの垂直方向の配置を設定または取得します。");
			descriptions.Add("Sets or retrieves whether text is word-wrapped in the associated object.","関連するオブジェクト内でテキストをワードラップさせるかどうかを設定または取得します。");
			descriptions.Add("Sets or retrieves the type of border.","境界線のタイプを設定または取得します。");
			descriptions.Add("Sets or retrieves the width of the bottom border.","下部の境界の幅を設定または取得します。");
			descriptions.Add("Sets or retrieves the color of the border.","境界線の色を設定または取得します。");
			descriptions.Add("Sets or retrieves the width of the left border.","左の境界線の幅を設定または取得します。");
			descriptions.Add("Sets or retrieves the width of the right border.","右の境界線の幅を設定または取得します。");
			descriptions.Add("Sets or retrieves the width of the top border.","上部の境界線の幅を設定または取得します。");
			descriptions.Add("True to display both value and display value.","値および表示値の両方を表示する場合Trueにします。");
			descriptions.Add("Sets or retrieves whether user can cycle through values by clicking on a cell in the column.","列のセルをクリックした場合に、値を切り替えるかどうかを設定または取得します。");
			// The "-1" in this description is literal wording and is copied into the value.
			// Nothing in this method reads it as a number.
			descriptions.Add("Sets or retrieves the index of default ValueItem or -1 if no default.","デフォルトのValueItemのインデックス、またはデフォルトがなければ-1を設定または取得します。");
            descriptions.Add("Sets or retrieves the maximum number of visible rows displayed in a dropdown combobox.", "ドロップダウン コンボボックス内に表示される可視行の最大数を設定または取得します。");
			descriptions.Add("Sets or retrieves how ValueItems are displayed.","ValueItemsをどのように表示するかを設定または取得します。");
			descriptions.Add("Sets or retrieves whether or not data values in the column are translated using ValueItems.","ValueItemsを用いて列のデータ値を変換するかどうかを設定または取得します。");
			descriptions.Add("Sets or retrieves whether input values are validated using the ValueItemCollection.","ValueItemCollectionを用いて入力値を評価するかどうかを設定または取得します。");
			descriptions.Add("Returns a collection of Value/DisplayValue pairs.","Value/DisplayValueペアのコレクショを返します。");
			descriptions.Add("Sets or retrieves the color of the line.","線の色を設定または取得します。");
			descriptions.Add("Sets or retrieves the style of the line.","線のスタイルを設定または取得します。");
			descriptions.Add("Specifies if the grid should automatically filter data in the filter bar.","フィルタバー内で自動的にデータをフィルタリングするかどうかを指定します。");
			descriptions.Add("Specifies if a user is allowed to sort columns.","列のソートを許可するかどうかを指定します。");
			descriptions.Add("Get the number of bands in an Hierarchical grid","階層化グリッド内のレベルの数を取得します。");
			descriptions.Add("Sets or retrieves the grid's caption text.","グリッドのキャプションテキストを設定または取得します。");
			descriptions.Add("Sets or retrieves the current split column index.","カレントスプリットの列インデックスを設定または取得します。");
			descriptions.Add("Sets or retrieves the color of the collapse icon","縮小アイコンの色を設定または取得します。");
			descriptions.Add("Specifies whether the control should use an off-screen buffer when painting to reduce flicker.","ちらつきを減らすため、描画時にコントロールがオフスクリーンバッファを使用すべきかどうかを指定します。");
			descriptions.Add("The image used for ErrorProvider","ErrorProviderに用いる画像です。");
			descriptions.Add("Returns the Rectangle occupied by the Grouping area.","グループ化領域が占めるRectangleを返します。");
			descriptions.Add("Contains a collection of C1DataColumn objects that represent the columns being grouped","グループ化されている列を表すC1DataColumnオブジェクトのコレクションを含みます。");
			descriptions.Add("Retrieves the row object associated with the given row.","与えられた行に関連した行オブジェクトを取得します。");
			descriptions.Add("Controls how the grid maintains row currency when the datasource is sorted.","データソースがソートされる場合、行の通貨型をどのように維持するかを制御します。");
			descriptions.Add("Gets/Sets a value indicating the timeout, in milliseconds, for incremental searching in a DropDownList.","DropDownList内でインクリメンタルサーチを行うときのタイムアウト時間を、ミリ秒で設定または取得します。");
			descriptions.Add("Sets or retrieves how the grid scrolls when the scrollbar thumb is moved","スクロールバーのつまみを動かしたとき、グリッドのスクロールをどのように行うかを設定または取得します。");
			descriptions.Add("Returns the grid row and column located under an (x,y) coordinate","グリッドの行および列の位置を(x,y) 座標で取得します。");
			descriptions.Add("Closes the Child Grid","子のグリッドを閉じます。");
			descriptions.Add("Collapses the given row in GroupBy DataView","GroupBy DataView内の与えられた行を縮小します。");
			descriptions.Add("Displays the Child Grid","子のグリッドを表示します。");
			descriptions.Add("Expands the given row in GroupBy DataView","与えられた行をGroupBy DataView内で展開します。");
			descriptions.Add("Exports the grid based upon the file extension.","ファイルの拡張子に基づき、グリッドをエクスポートします。");
			descriptions.Add("Opens the dialog in which the user can select the export format.","エクスポートの書式を選択するためのダイアログを開きます。");
			descriptions.Add("Exports the grid to a XLS file","グリッドをExcelファイルにエクスポートします。");
			descriptions.Add("Exports the grid to an HTML file","グリッドをHTML ファイルにエクスポートします。");
			descriptions.Add("Exports the grid to a PDF file","グリッドをPDFファイルにエクスポートします。");
			descriptions.Add("Exports the grid to a RTF file","グリッドをRTFファイルにエクスポートします。");
			descriptions.Add("Returns the underlying row object for the given band and row.","与えられたバンドおよび行に対して元となる行オブジェクトを返します。");
            descriptions.Add("Returns the type of grid element under the specified Point", "指定した点の位置にあるグリッド要素のタイプを返します。");
			descriptions.Add("Refetches the current row data from the data sourceGrid.","RefetchRow\tデータソースのGrid.RefetchRowからカレント行のデータを取得します。");
			descriptions.Add("Resumes data binding notification from the datasource","データソースからのデータバインドの通知履歴です。");
			descriptions.Add("Returns the row index of the DataSource for a display row","表示行のDataSourceの行インデックスを返します。");
			descriptions.Add("Temporary suspension of data binding notifications from the datasource","データソースからのデータバインドを一時停止します。");
			descriptions.Add("Enables interactive column movement for all columns in a split.","スプリット内の全カラムに対する対話型の列移動を有効にします。");
			descriptions.Add("Enables/disables interactive column selection for all columns in a split.","スプリット内の全カラムに対する対話型の列選択を可能／不可能にします。");
			descriptions.Add("Allows/disallows cells within a split to receive focus.","スプリット内のセルがフォーカスを受け取ることを許可／不許可にします。");
			descriptions.Add("Specifies if a user is allowed to resize horizontal splits.","水平スプリットのリサイズを許可するかどうかを指定します。");
			descriptions.Add("Enables interactive row selection for all columns in a split.","スプリット内のすべての列に対して、対話型の行選択を有効にします。");
			descriptions.Add("Enables interactive row resizing.","対話型の行リサイズを有効にします。");
			descriptions.Add("Specifies if a user is allowed to resize vertical splits.","垂直スプリットのリサイズを許可するかどうかを指定します。");
			descriptions.Add("Controls whether the EvenRow/OddRow styles are applied for the grid.","グリッドにEvenRow/OddRowスタイルを適用するかどうかを制御します。");
			descriptions.Add("Sets or retrieves the splits caption text.","スプリットのキャプションのテキストを設定または取得します。");
			descriptions.Add("Sets or retrieves the height of the caption.","キャプションの高さを設定または取得します。");
			descriptions.Add("Controls the caption style for the split","スプリットのキャプションのスタイルを設定または取得します。");
			descriptions.Add("Sets or retrieves the height of the column captions.","列のキャプションの高さを設定または取得します。");
			descriptions.Add("Sets or retrieves the height of the column footers.","列フッタの高さを設定または取得します。");
			descriptions.Add("Returns a collection of C1DisplayColumn objects.","C1DisplayColumnオブジェクトのコレクションを返します。");
			descriptions.Add("Enables/disables extension of the rightmost column to fill unused area of the split.","右端の列をスプリットの未使用エリアまで拡張することを可能／不可能にします。");
			descriptions.Add("Allow/Disallow filter bar.","フィルタバーの使用を許可／不許可にします。");
			descriptions.Add("Controls the footer style for all columns in the split","スプリット内のすべての列に対するフッタスタイルを制御します。");
			descriptions.Add("Controls the heading style for the split","スプリットのヘッダスタイルを制御します。");
			descriptions.Add("Synchronizes horizontal scrolling between splits.","スプリット間の水平スクロールを同期させます。");
			descriptions.Add("Horizontal Scroll Bar.","水平スクロールバーです。");
			descriptions.Add("Enables/disables data entry for all columns of a split.","スプリットのすべての列に対するデータエントリを有効／無効にします。");
			descriptions.Add("Sets or retrieves the marquee style.","マーキースタイルを設定または取得します。");
			descriptions.Add("Sets or retrieves the minimum height that a split can be resized interactively.","スプリットを対話的にリサイズできる最小の高さを設定または取得します。");
			descriptions.Add("Sets or retrieves the minimum width that a split can be resized interactively.","スプリットを対話的にリサイズできる最小の幅を設定または取得します。");
			descriptions.Add("Sets or retrieves the name of the split.","スプリット名を設定または取得します。");
			descriptions.Add("Shows/hides row selection panel at left of split.","スプリットの左の行選択ペインを表示または非表示にします。");
			descriptions.Add("Controls the record selector style for the split","スプリットのレコード選択スタイルを制御します。");
			descriptions.Add("Sets or retrieves the record selector width.","レコードセレクタの幅を設定または取得します。");
			descriptions.Add("Controls the selected row/column style for the split","スプリットの行／列の選択を制御します。");
			descriptions.Add("Sets or retrieves the size of a split.","スプリットのサイズを設定または取得します。");
			descriptions.Add("Determines how the SplitSize property is used to determine the actual size of a split.","スプリットの実際のサイズを決めるため、SplitSizeプロパティをどのように用いるかを定義します。");
			descriptions.Add("Sets or retrieves how columns size when the split is resized.","スプリットをリサイズするときどのように列サイズを変更するかを設定または取得します。");
			descriptions.Add("Controls the selected row style for the split","スプリットに対する選択行のスタイルを制御します。");
			descriptions.Add("Synchronizes vertical scrolling between splits.","スプリット間の垂直スクロールを制御します。");
			descriptions.Add("Vertical Scroll Bar.","垂直スクロールバーです。");
			descriptions.Add("Sets or retrieves the text that is displayed in the group footer rows.","グループのフッタ行内に表示されるテキストを設定または取得します。");
			descriptions.Add("Sets or retrieves the text that is displayed in the group header rows.","グループのヘッダ行内に表示されるテキストを設定または取得します。");
			descriptions.Add("Sets or retrieves the initial state of the grouped rows (expanded or collapsed).","グループ化された行の初期状態（縮小または展開）を設定または取得します。");
			descriptions.Add("Determines whether the grid should insert header and/or footer rows for the column being grouped.","グループ化されている列にヘッダまたはフッタ行を挿入すべきかどうかを定義します。");
			descriptions.Add("Modes of stretching to the page width.","ページ幅を広げるためのモードです。");
			descriptions.Add("Row height in hundredths of an inch.","100分の1インチで行の高さを指定します。");
			descriptions.Add("Sets or retrieves whether the page header is owner-drawn.","ページヘッダをオーナー描画するかどうかを設定または取得します。");
			descriptions.Add("Horizontal page break mode.","水平方向の改ページモードです。");
			descriptions.Add("Sets or retrieves a string to be printed at the bottom of each page.","各ページの下部に印刷する文字列を設定または取得します。");
			descriptions.Add("Height of page footer in hundredths of an inch.","100分の1インチでページフッタの高さを指定します。");
			descriptions.Add("Style for printing page footer.","ページヘッダを印刷するためのスタイルです。");
			descriptions.Add("Style for printing page header.","ページフッタを印刷するためのスタイルです。");
			descriptions.Add("Height of page header in hundreds of an inch.","100分の1インチでページヘッダの高さを指定します。");
			descriptions.Add("Page settings for printing.","印刷のためのページ設定です。");
			descriptions.Add("Contains the class name of the form which will be used as the preview form.","プレビューフォームとして用いるフォームのクラス名です。");
			descriptions.Add("Controls the printing of horizontal splits when previewing and printing.","プレビューおよび印刷時の水平スプリットの印刷を制御します。");
			descriptions.Add("Contains the class name of the form which will be used as the Print Options form.","印刷オプションのフォームとして用いるフォームのクラス名を含みます。");
			descriptions.Add("Controls the caption of the Progress dialog box.","プログレスダイアログボックスのキャプションを制御します。");
			descriptions.Add("Determines whether column footers should appear on each page.","列フッタを各ページに表示するかどうかを定義します。");
			descriptions.Add("Determines whether column headers should appear on each page.","列ヘッダを各ページに表示するかどうかを定義します。");
			descriptions.Add("Determines whether the grid caption should appear on each page.","グリッドキャプションを各ページに表示するかどうかを定義します。");
			descriptions.Add("Determines whether split captions should appear on each page.","スプリットのキャプションを各ページに表示するかどうかを定義します。");
			descriptions.Add("Determines whether the Options dialog box appears.","オプションダイアログボックスを表示するかどうかを定義します。");
			descriptions.Add("Determines whether the Progress Form appears.","プログレスのフォームを表示するかどうかを定義します。");
			descriptions.Add("Controls the visibility of selected cells for previewing and printing the grid.","グリッドの印刷およびレビューの際に、選択したセルを表示するかどうか制御します。");
			descriptions.Add("Sets or retrieves whether the grid's color scheme is translated to the print out of the grid.","グリッドの印刷の際に、グリッドの色のスキーマを変換するかどうかを設定または取得します。");
			descriptions.Add("RowHeight mode.","RowHeightのモードです。");
			descriptions.Add("Sets or retrieves a value indicating whether an object wordwraps text at cell boundaries.","セルの境界でオブジェクトがテキストをワードラップするかどうかを示す値を設定または取得します。");
			descriptions.Add("Specifies whether the user has the ability to size the preview window.","プレビューウィンドウのサイズを任意に変更できるかどうかを指定します。");
			descriptions.Add("Sets or retrieves the caption of the preview window.","プレビューウィンドウのキャプションを設定または取得します。");
			descriptions.Add("Sets or retrieves the coordinates of the upper-left corner of the preview window.","プレビューウィンドウの左上角の座標を設定または取得します。");
			descriptions.Add("Specifies the position and manner in which a control is docked in the navigation pane.","ナビゲーションペイン内でコントロールがドッキングする場所と方法を指定します。");
			descriptions.Add("Sets or retrieves the size of the form.","フォームのサイズを設定または取得します。");
			descriptions.Add("Determines whether the toolbar is visible.","ツールバーを表示するかどうかを定義します。");
			descriptions.Add("Gets the array of user interface strings.","ユーザーインターフェースの文字列の配列を取得します。");
			descriptions.Add("Sets or retrieves the current zoom level of the page.","ページの現在のズームレベルを設定または取得します。");
			descriptions.Add("Sets or retrieves the ability of a column to receive focus.","列にフォーカスを移動できるかどうかを制御します。");
			descriptions.Add("Sets or retrieves interactive column resizing.","ユーザーに、列をサイズ変更する機能を提供するかどうかを指定します。");
			descriptions.Add("Sets or retrieves whether the dropdown auto fills the edit cell with the matched entry.","データエントリを自動的に完了するかどうかを指定します。");
			descriptions.Add("Sets or retrieves whether the dropdown opens automatically when a key is typed.","入力に応答してドロップダウンを開くかどうかを指定します。");
			descriptions.Add("Sets or retrieves whether a dropdown button will be displayed in this column.","現在のセル内にボタンを表示するかどうかを制御します。");
			descriptions.Add("Sets or retrieves if buttons are displayed for all cells in column.","セル内ボタンをいつ表示するかを制御します。");
			descriptions.Add("Controls whether a column footer will act like a standard button.","列のフッタもボタンにするかどうかを指定します。");
			descriptions.Add("Controls whether a column header will act like a standard button.","列のヘッダもボタンにするかどうかを指定します。");
			descriptions.Add("Sets or retrieves whether cells in this column look like buttons.","セルをボタンとしてレンダリングするかどうかを制御します。");
			descriptions.Add("Sets or retrieves the style of the border drawn between columns.","列間の分割線を制御します。");
			descriptions.Add("Sets or retrieves whether dropdown acts like a dropdown list (text portion is not editable).","ドロップダウンコントロールをリストボックスのように動作させるかどうかを指定します。");
			descriptions.Add("Returns the style used for the editor.","列のエディタのスタイルを制御します。");
			descriptions.Add("Sets or retrieves whether the FetchSellaRex event will be raised for a column.","FetchSellaRex イベントを発生させるかどうかを指定します。");
			descriptions.Add("Sets or retrieves whether a button will be displayed for the filter column.","フィルタセルにボタンを表示するかどうかを指定します。");
			descriptions.Add("Sets or retrieves whether to display the divider for this column in the footer area.","列のフッタ領域に分割線を表示するかどうかを指定します。");
			descriptions.Add("Returns the style used to render the column footer.","列のフッタのスタイルを制御します。");
			descriptions.Add("Returns the style used to render the cell in the grouped footer row.","グループ化されたフッタ行のスタイルを制御します。");
			descriptions.Add("Returns the style used to render the cell in the grouped header row.","グループ化されたヘッダ行のスタイルを制御します。");
			descriptions.Add("Sets or retrieves whether to display the divider for this column in the header area.","列のヘッダの右端を垂直分割線で描画するかどうかを指定します。");
			descriptions.Add("Returns the style used to render the column header.","Inverted DataViewまたはForm DataViewでのヘッダのスタイルを制御します。");
			descriptions.Add("Sets or retrieves the height of a column.","列の高さを制御します。");
			descriptions.Add("Sets or retrieves whether editing is permitted in the column.","列の編集をロックするかどうかを指定します。");
			descriptions.Add("Sets or retrieves whether contiguous like-valued cells of this column are merged into one large cell.","特定の列内で、同じ値のセルを持つ隣接する行を結合する場合は、True。");
			descriptions.Add("Sets or retrieves the minimum width a column can resize to when in springmode.","列の最小幅を指定します。");
			descriptions.Add("Sets or retrieves whether cells in this column are drawn by the user in the OwnerDrawCell event.","OwnerDrawCell イベントを発生させるかどうかを指定します。");
			descriptions.Add("Returns the style used to render a column.","列の標準のスタイルを制御します。");
			descriptions.Add("Sets or retrieves the columns visibility.","列を表示または非表示にします。");
			descriptions.Add("Sets or retrieves the width of a column.","コンテナの座標で列幅を設定または取得します。");
			descriptions.Add("Returns the C1DataColumn associated with this column.","関連付けられているC1DataColumnオブジェクトを返します。");
			descriptions.Add("Controls the height and width of Split Borders.","スプリットの境界線の幅および高さを制御します。");
			descriptions.Add("Determines how the borders of a split is rendered.","スプリットの境界線をレンダリングする方法を決定します。");
			descriptions.Add("Gets or sets the type of object stored for a Column.","列に保存されるオブジェクトの型を設定または取得します。");
			descriptions.Add("Gets or sets a value indicating whether a dropdown list is displayed in the filter cell that lists all the values of the field.","フィールドのすべての値をリストするドロップダウンリストをフィルタセル内に表示するかどうかを示す値を設定または取得します。");
			descriptions.Add("Sets or retrieves the background color that represents the ending color of a linear gradient.","線形グラデーションの終了色を表す背景色を設定または取得します。");
			descriptions.Add("Gets or sets a value indicating whether gamma correction is enabled when a linear gradient style is rendered.","線形グラデーションをレンダリングするときにガンマ補正を有効にするかどうかを示す値を設定または取得します。");
			descriptions.Add("Specifies the direction of a linear gradient.","線形グラデーションの方向を指定します。");
			descriptions.Add("Gets or sets the alpha component when the style is rendered.","スタイルをレンダリングするときのアルファコンポーネント値を設定または取得します。");
			descriptions.Add("Gets or sets the spacing between cell content and its edges, in pixels.","セルの端からコンテンツまでの間隔をピクセル単位で設定または取得します。");
			descriptions.Add("Sets or retrieves the raw (untranslated) value of this item.","項目の生の（未変換の）値を設定または取得します。");
			descriptions.Add("Sets or retrieves the formatted (display) value of this item.","項目の書式化された（表示される）値を設定または取得します。");
			descriptions.Add("Gets or sets a value indicating whether the column scrolls.","列をスクロールするかどうかを示す値を設定または取得します。");
			descriptions.Add("Sets or retrieves the way rows are grouped.","行をグループ化する方法を設定または取得します。");
			descriptions.Add("Sets or retrieves the visibility of a Column when it's grouped.","グループ化された列を表示するかどうかを設定または取得します。");
			descriptions.Add("Controls the appearance of the seperator for the filterbar.","フィルタバーのセパレータの外観を制御します。");
			descriptions.Add("Gets or sets the height of a split.","スプリットの高さを取得または設定します。");
			descriptions.Add("Returns the vertical offset of the top of the cell for the current row.","特定の列にあるセルの上部の垂直オフセットを返します。");
			// The next three entries describe what an event's arguments carry. They go into the
			// same descriptions table as the property and method texts, so the table tells entries
			// apart only by their exact text, not by the kind of member they describe.
			descriptions.Add("True to continue as if no exception was raised.","True に設定すると、エラーが起こらなかったものとして処理を継続するようグリッドに通知します。");
			descriptions.Add("True if the exception has been handled.","True に設定すると、例外に対してメッセージボックスを表示しないようにします。");
			descriptions.Add("The exception which caused the Event to be raised.","このイベントを発生させた例外。");
			descriptions.Add("Binds the grid to a DataSource at runtime","実行時にグリッドを DataSource に連結します。");
			descriptions.Add("Type of row that this object represents","このオブジェクトが表す行のタイプ。");
			descriptions.Add("Sets or retrieves whether the page footer is owner-drawn.","ページフッタがオーナー描画されるかどうかを取得または設定します。");
			descriptions.Add("Sets or retrieves whether the grids color scheme is translated to the print out of the grid.","グリッドの出力で、グリッドの配色を使用するかどうかを取得または設定します。");
			descriptions.Add("Value that the data is being grouped on.","グループ化されているデータの値。");
			descriptions.Add("Column that is being grouped.","グループ化されている C1DisplayColumn 。");
			descriptions.Add("Type of row being grouped.","グループ化されている行の種類。");
			descriptions.Add("First row index that is being grouped.","グループ化されているデータソースの最初の行のインデックス。");
			descriptions.Add("Last row index that is being grouped.","グループ化されているデータソースの最後の行のインデックス。");
			descriptions.Add("Gets or sets a value indicating whether a DateTime picker is used to edit this column.","列の編集に DateTime Picker を用いるかどうかを表す値を取得または設定します。");
			descriptions.Add("Set or retrieve the cell value at the given row and column.","特定のセルの値を取得または設定します。");
			descriptions.Add("Controls the style of the columns in the filter bar","フィルタバー内の列のスタイルを設定します。");
			descriptions.Add("Custom text for the grouped row.","グループ化された行に対する独自のテキストです。");
			descriptions.Add("Gets or sets the type of editor used to edit cell data.","セルデータの編集に用いるエディタの種類を取得または設定します。");
			descriptions.Add("The key of the item being added or changed.","項目のキーが追加または変更されました。");
			descriptions.Add("The new string value.","新規文字列の値。");
			descriptions.Add("True if the value is equal to the default string.","値がデフォルト値に等しい場合は True です。");
			descriptions.Add("The description provided for the item.","項目に対する説明。");
			// From here through the "Occurs when..." texts, the entries describe a string
			// collection's members. They share the descriptions table with the grid texts above,
			// so none of them may repeat a key already added earlier in this method.
			descriptions.Add("Adds a string to the collection, specifying the ordinal.","順序を指定して、文字列をコレクション に追加します。");
			descriptions.Add("Adds a string to the collection in alphabetical order.","文字列をアルファベット順でコレクションに追加します。");
			descriptions.Add("Adds a string to the collection, preserving the order.","順序を保持したまま、文字列をコレクションに追加します。");
			descriptions.Add("Gets or sets the string value for the specified key.","指定されたキーに対する文字列値を取得または設定します。");
			descriptions.Add("Used for serialization of strings.","文字列の順序を決定するために使用されます。");
			descriptions.Add("This text is shown in Properties window in the IDE.","このテキストは IDE 内のプロパティウィンドウに表示されます。");
			descriptions.Add("Sets all strings in collection to their default values.","コレクション内のすべての文字列をデフォルト値に設定します。");
			descriptions.Add("Returns true if there is any non-default string in the collection.","コレクション内にデフォルト以外の文字列がある場合、True を返します。");
			descriptions.Add("Returns the number of elements contained in the collection.","コレクションに含まれる要素数を返します。");
			descriptions.Add("Returns true if the string is equal to its default value.","文字列がデフォルト値の場合、Trueを返します。");
			descriptions.Add("Returns the item description.","項目の説明を返します。");
			descriptions.Add("Sets the string to its default value.","文字列をデフォルト値に設定します。");
			descriptions.Add("Returns the key of an item with the specified index.","指定したインデックスを持つ項目のキーを返します。");
			descriptions.Add("Gets the string by its index.","指定したインデックスにある文字列を取得します。");
			descriptions.Add("Sets the string by its index.","指定したインデックスに文字列を設定します。");
			descriptions.Add("Occurs when a new item added to the collection.","コレクションに新しい項目が追加された時発生します。");
			descriptions.Add("Occurs when an item changed in the collection.","コレクションの項目が変更されたときに発生します。");
			descriptions.Add("Occurs when the collection has been changed.","コレクションが変更されたときに発生します。");
			descriptions.Add("Gets or sets a value indicating whether Style information is applied from the datasource.","データソースのスタイル情報を適用するかどうかを示す値を取得または設定します。");
			// Last descriptions entry. Every description above goes into the one table passed as
			// descriptions, and none go into categories or strings.
			descriptions.Add("Gets or sets a value whether to print a grid if it has no data rows.","グリッドにデータ行がない場合、グリッドを印刷するかどうかを示す値を取得または設定します。");
			
			
			
			
			#region ** Property lists: Categories and Type Editors

			// evaluating property categories in the IDE
			categories.Add("Appearance","外観");
			// categories maps an English category name to its Japanese name, with nine entries
			// starting with "Appearance" just above. "Appearance" is also added to strings further
			// down. That causes no clash, because each Hashtable checks duplicates only against
			// its own keys.
			categories.Add("Behavior","動作");
			categories.Add("Data","データ");
			categories.Add("Display","表示");
			categories.Add("Printing","印刷");
			categories.Add("ScrollBars","スクロールバー");
			categories.Add("Scrolling","スクロール");
			categories.Add("Splits","スプリット");
			// Last category entry. The categories table gets nothing else in this method, so a
			// category name not listed here has no entry.
			categories.Add("Styles","スタイル");
		
			#endregion

			#region ** type editor UI strings

			// C1TrueDBGridDesigner
			strings.Add("Column New","新しい列");
			// From "Column New" on, designer captions, progress messages, editor choices,
			// exception messages and helper texts all go into the single strings table. The
			// comments that divide them are only labels. Because the table is flat, a key must be
			// unique across every group, not only within its own group.
			strings.Add("Custom Style","ユーザー定義スタイル");
			strings.Add("Drag a column header here to group by that column","列でグループ化するには、ここに列ヘッダをドラッグします。");
			// The key is a |-separated text of description and pattern pairs. The value keeps four
			// segments in the same order, with the *.xml and *.* patterns unchanged, and
			// translates only the descriptions. Splitting the value on | therefore gives the same
			// number of parts as splitting the key.
			strings.Add("layout files (*.xml)|*.xml|All files (*.*)|*.*","レイアウトファイル (*.xml)|*.xml|すべてのファイル(*.*)|*.*");
			// The {0} placeholder is carried into the value, so String.Format takes the same
			// argument in either language. With 3 as the argument, the value formats to "3
			// 列のプロパティ".
			strings.Add("Properties for {0} columns","{0} 列のプロパティ");
			strings.Add("Properties for C1TrueDBGrid","C1TrueDBGrid のプロパティ");
			// The placeholder moves into the middle of the value, after "列: ". Formatting with
			// "Name" gives "列: Name のプロパティ", and the split and style entries below follow the same
			// pattern.
			strings.Add("Properties for column: {0}","列: {0} のプロパティ");
			strings.Add("Properties for split: {0}","スプリット: {0} のプロパティ");
			strings.Add("Properties for style: {0}","スタイル: {0} のプロパティ");
			strings.Add("single","シングル");
			strings.Add("SplitCollection Editor","SplitCollection エディタ");
			strings.Add("C1DisplayColumnCollection Editor","C1DisplayColumnCollection エディタ");
			strings.Add("C1DataColumnCollection Editor","C1DataColumnCollection エディタ");
			strings.Add("Retrieve Fields","フィールドの取得");
			strings.Add("Clear Fields","フィールドのクリア");
			strings.Add("Design...","デザイナの起動...");
			strings.Add("Save layout...","レイアウトの保存...");
			strings.Add("Load layout...","レイアウトの読み込み...");
			strings.Add("About VelteNor C1TrueDBGrid...","バージョン情報...");

			// PrintProgress
			strings.Add("Processing row {0} of {1}","行 {0} / {1} を処理中...");
			// Each value keeps the placeholder indices of its key. The entry just above keeps {0}
			// and {1} in the same order, so formatting it with 5 and 100 gives "行 5 / 100
			// を処理中...". This entry with 2 gives "ページ 2 をレンダリング中...".
			strings.Add("Rendering page {0}...","ページ {0} をレンダリング中...");
			strings.Add("Print","印刷");
			strings.Add("None","なし");
			// Here the value moves the placeholder to the front: "{0}へのエクスポート". String.Format
			// substitutes by index, not by position, so an argument of "PDF" still lands in the
			// right place and gives "PDFへのエクスポート".
			strings.Add("Export to {0}","{0}へのエクスポート");

			// ColumnEditor
			strings.Add("Add Absent Fields","フィールドの追加");
			strings.Add("Custom","カスタム");
			strings.Add("(none)","(なし)");
			strings.Add("PrintPreview Window","印刷プレビューウィンドウ");
			strings.Add("Please provide a file name","ファイル名を入力してください。");			
			strings.Add("Export To...","エクスポート先");
			strings.Add("Fit columns on one page","全列をページに収める");
			strings.Add("Clip columns in page","あふれた列をカット");
			strings.Add("Break on splits","スプリットの区切り");
			strings.Add("Break on any column","列の区切り");
			strings.Add("Wrap all text","ワードラップする");
			strings.Add("Do not wrap text","ワードラップしない");
			strings.Add("Wrap like columns","列の設定に合せる");
			strings.Add("Stretch all columns","全ての列を調節");
			// Values need not be unique. "Do not stretch" here and "Fixed" a few entries down both
			// map to "固定". Add checks only keys, so repeated values are allowed.
			strings.Add("Do not stretch","固定");
			strings.Add("Stretch last column","最後の列を調節");
			strings.Add("Stretch to fit","自動調節");
			strings.Add("Fixed","固定");
			strings.Add("Stretch up to value","指定値に合せる");
			strings.Add("Print Preview","印刷プレビュー");
			strings.Add("Export to HTML","HTMLにエクスポート");
			strings.Add("Export to PDF","PDFにエクスポート");		
	
			// Exceptions
			strings.Add("Shouldn't happen!","発生すべきではありません。");
			// Exception and message texts, each keyed by its exact English wording. Some keys
			// below end in a space or a newline. Those characters are part of the key, and the
			// table does nothing to join neighbouring entries.
			strings.Add("Invalid Column Offset","列のオフセットが不正です。");
			strings.Add("This property is not available at runtime.","実行時にこのプロパティを使用することはできません。");
			strings.Add("Invalid length","長さが不正です。");
			strings.Add("Invalid file name","ファイル名が不正です。");
			strings.Add("File path can not be found.","ファイルのパスが見つかりません。");
			strings.Add("Can't remove last Horizontal Split","最後の水平スプリットを削除することはできません。");			
			strings.Add("Row not visible","行が表示されません。");
			strings.Add("Col not visible","列が表示されません。");	
			strings.Add("Not a beta product!","ベータ版ではありません。");	
			strings.Add("Invalid character has occured!","生成された文字が不正です。");	
			strings.Add("Could not create an export provider","エクスポートプロバイダを作成することができません。");	
			strings.Add("Invalid Row Index","行のインデックスが不正です。");	
			strings.Add("Invalid Column Index","列のインデックスが不正です。");	
			strings.Add("Invalid dimension","次元が不正です。");	
			strings.Add("File path is not initialized.","ファイルのパスが初期化されていません。");	
			strings.Add("StreamReader is not initialized.","StreamReader が初期化されていません。");	
			strings.Add("StreamWriter is not initialized.","StreamWriter が初期化されていません。");	
			strings.Add("BinaryReader is not initialized.","BinaryReader が初期化されていません。");	
			strings.Add("BinaryWriter is not initialized.","BinaryWriter が初期化されていません。");	
			strings.Add("C1TrueDBGrid","C1TrueDBGrid");
			strings.Add("Export","エクスポート");
			strings.Add("Replace existing column layout?","既存の列のレイアウトを置き換えますか？");
			// This key ends in a newline character, and so does its value. Only text that includes
			// the trailing \n matches it. The next key, without a newline, is a separate entry.
			strings.Add("Could not initialize C1.FenleVel.2.dll or C1.Win.FenleVel.2.dll.\n","C1.FenleVel.2.dll または C1.Win.FenleVel.2.dll を初期化できません。\n");
			strings.Add("Please make sure that it is available and properly installed.","それが利用可能か、または適切にインストールされているかを確認してください。");
			// The key ends with a space after the period, and that space is part of what must
			// match. The value has no trailing space. The following key, like the one above, ends
			// in a newline instead.
			strings.Add("The grid could not be printed with the specified page settings. ","指定したページ設定の内容でグリッドを印刷できませんでした。");
			strings.Add("A probable cause is that all grid's columns could not fit on one page.\n","原因として、グリッドの全列を１ページに合わせられないことが考えられます。\n");
			strings.Add("Please adjust the values of PageBreak and related properties.","改ページおよび関連プロパティの値を調節してください。");
			strings.Add("Height or Width must > 0","高さおよび幅は０より大きくなければなりません。");	
			strings.Add("InvalidArgument","不正な引数");	
			strings.Add("PlaceHolder must be a printable character.","プレースホルダは印刷可能な文字でなければなりません。");	
			strings.Add("Not supported when the grid is bound","連結グリッドではサポートされません。");	
			strings.Add("Can not change the type of a bound column","連結列の型は変更できません。");	
			strings.Add("Can not renamed Built in Style","組み込みスタイル名は変更できません。");	
			strings.Add("Invalid or Duplicate name","名前が不正、または重複しています。");	
			strings.Add("destinationtype","移動先の型");	
			strings.Add("Not allowed to add rows when columns are grouped.","グループ化された列では、行を追加することはできません。");	
			strings.Add("Style already exists","スタイルがすでに存在します。");	
			strings.Add("Can not remove built in Style","組み込みスタイルは削除できません。");
			strings.Add("DataColumn not found","DataColumn が見つかりません。");
			strings.Add("DataField or Caption not found","データフィールドまたはキャプションが見つかりません。");
			strings.Add("Column already exists in collection","コレクション内にすでに列が存在します。");
			strings.Add("Invalid Split Name","スプリット名が不正です。");
			strings.Add("Not Allowed to remove Split","スプリットを削除することはできません。");
			strings.Add("BorderMulti needs an array with at least three values.","BorderMulti には、少なくとも３つの値を持つ配列が必要です。");
			strings.Add("BorderMulti needs at least two levels","BorderMulti には、少なくとも２つのレベルが必要です。");

		
			// Documentation
			strings.Add("Style '","スタイル");
			// The key just before this one, "Style '", includes the opening apostrophe, while its
			// value does not. "not defined" is a key of its own that carries no quote character.
			strings.Add("not defined","定義されていません。");

			#endregion

			#region ** Print Locale

			// String Helper
			strings.Add("Invalid context","コンテキストが不正です。");
			// Short generic keys such as "Invalid name" differ from "Invalid Split Name" and
			// "Invalid or Duplicate name" added earlier. All three therefore coexist in strings
			// with their own values.
			strings.Add("Invalid name","名前が不正です。");
			strings.Add("Invalid parent style","親のスタイルが不正です。");
			strings.Add("Invalid attribute name","属性名が不正です。");
			// Key and value both end with an apostrophe, which is part of the exact key. The
			// Japanese text keeps it at the end, as the English does.
			strings.Add("Incompatible attribute value for '","次の属性値に対して互換性がありません '");
			strings.Add("Not a number","数値ではありません。");
			
			// BackImage
			strings.Add("Alpha channel","アルファチャンネル");
			strings.Add("Bitmap","ビットマップ");
			strings.Add("<none>","<なし>");
			strings.Add("Illegal image file format","無効な画像ファイル形式");
			strings.Add("File error","ファイルエラー");

			// designer tasks and dialogs
			strings.Add("Caption Style","Caption スタイル");
			// Texts such as "Caption Style" and "Caption Style..." differ only by the trailing
			// ellipsis and are separate keys. Each value keeps the ellipsis whenever its key has
			// one.
			strings.Add("Column Style","Column スタイル");
			strings.Add("GroupBy Style","GroupBy スタイル");
			strings.Add("Column Tasks","Column タスク");
			strings.Add("Select Column","列の選択");
			strings.Add("Column Caption","Column キャプション");
			strings.Add("Data Field","データフィールド");
			strings.Add("Input Mask","入力マスク");
			strings.Add("Aggregate","集計タイプ");
			strings.Add("Visible","表示");
			strings.Add("Visible when Grouped","グループ化の際に表示");
			strings.Add("Edit using DateTimePicker","DateTimePicker を用いて編集");
			strings.Add("Caption Style...","Caption スタイル...");
			strings.Add("Column Style...","Column スタイル...");
			strings.Add("Value Items...","ValueItems エディタ...");
			strings.Add("GroupBy Tasks","GroupBy タスク");
			strings.Add("C1TrueDBGrid Tasks","C1TrueDBGrid タスク");
			strings.Add("Value Items","ValueItems エディタ");
			strings.Add("Value Item","値アイテム");
			strings.Add("Choose Data Source","データソースの選択");
			strings.Add("Data Layout","データレイアウト");
			strings.Add("Caption","キャプション");
			strings.Add("Appearance","外観");
			strings.Add("Enable Adding","追加を有効にする");
			strings.Add("Enable Editing","編集を有効にする");
			strings.Add("Enable Deleting","削除を有効にする");
			strings.Add("Enable FilterBar","フィルタバーを有効にする");
			strings.Add("Enable Alternating Rows","行の色を互い違いにする");
			strings.Add("Designer...","デザイナ...");
			strings.Add("Group Caption","Group キャプション");
			strings.Add("Group Style","Group スタイル");
			strings.Add("Group Area Visible","グループ化領域を表示");
			strings.Add("Group Style...","Group スタイル...");
			strings.Add("Zip Code","郵便番号");
			strings.Add("Time (US)","時刻（US)");
			strings.Add("Time (European/Military)","時刻 (European/Military)");
			strings.Add("Social Security number","社会保障番号");
			strings.Add("Short date and time (US)","日付と時刻（US：短い形式)");
			strings.Add("Short date","日付（短い形式）");
			strings.Add("Phone number no area code","電話番号(市外局番なし)");
			strings.Add("Phone number","電話番号");
			strings.Add("Numeric (5-digits)","数字（５桁）");
			strings.Add("<Custom>","<カスタム>");
			// The key ends with a colon and a space, while the value ends with a colon only. A
			// lookup must include that trailing space. "Key has invalid format:" and "Key not
			// found:" below end with a colon and no space.
			strings.Add("Invalid key type: ","無効なキーのタイプ:");
			strings.Add("key","キー");
			strings.Add("Key must not be empty.","キーの値を空にすることはできません。");
			strings.Add("Key has invalid format:","キーの書式が不正です。");
			strings.Add("Invalid format of saved UIStrings.","保存された UIStrings の書式が不正です");
			strings.Add("Key not found:","キーが見つかりません:");
			strings.Add("values","値");
			strings.Add("Values array contains too many items.","値の配列に含まれる項目が多すぎます。");
			strings.Add("Mask Description","マスクの説明");
			strings.Add("Data Format","データ表示形式");
			strings.Add("ValueItem Collection","ValueItem コレクション");
			strings.Add("Value","データ値");
			strings.Add("Display Value","表示値");
			strings.Add("Preparing document","文書を準備しています");
			strings.Add("Rendering document","文書を表示しています");
			// Final entry of the flat strings table. Everything after this goes into new per-form
			// tables instead.
			strings.Add("Please make sure that both dlls are available and properly installed.","これらの ｄｌｌ が利用可能かどうか、そして正しくインストールされているかどうかを確認してください。");

			#endregion
			
			#region ** Design Window Localization

			// style editor translations
			Hashtable styleEditorStrings = new Hashtable();
			styleEditorStrings.Add("Style Editor","スタイルエディタ");
			// "Cancel" is added to this table and again to several others below. Each of those is
			// a different Hashtable, so the repeats never reach Add on the same table and none of
			// them throws.
			styleEditorStrings.Add("Cancel","キャンセル");

			// custom style editor translations
			Hashtable styleEditorControlStrings = new Hashtable();
			styleEditorControlStrings.Add("Content","内容");
			styleEditorControlStrings.Add("Padding","パディング");
			styleEditorControlStrings.Add("Bottom","下");
			styleEditorControlStrings.Add("Right","右");
			styleEditorControlStrings.Add("Top","上");
			styleEditorControlStrings.Add("Left","左");
			styleEditorControlStrings.Add("Trimming","トリミング");
			styleEditorControlStrings.Add("Wrap text","テキストの折り返し");
			styleEditorControlStrings.Add("Locked","編集ロック");
			styleEditorControlStrings.Add("Vertical Alignment","垂直方向");
			styleEditorControlStrings.Add("Horizontal Alignment","水平方向");
			styleEditorControlStrings.Add("Choose a font","フォントの選択");
			styleEditorControlStrings.Add("Font","フォント");
			styleEditorControlStrings.Add("ForeColor","前景色");
			styleEditorControlStrings.Add("Fill Effects","塗りつぶし");
			styleEditorControlStrings.Add("Borders","境界線");
			styleEditorControlStrings.Add("Border Color","境界線の色");
			styleEditorControlStrings.Add("Border Type","境界線の種類");
			styleEditorControlStrings.Add("Gradient mode","グラデーションの方向");
			styleEditorControlStrings.Add("Gamma correction","ガンマ補正");
			styleEditorControlStrings.Add("BackColor","背景色");
			styleEditorControlStrings.Add("BackColor 2","背景色 2");
			styleEditorControlStrings.Add("Alpha channel","アルファチャンネル");
			styleEditorControlStrings.Add("Images","画像");
			styleEditorControlStrings.Add("Foreground Picture Position","前景画像の配置方法");
			styleEditorControlStrings.Add("Background Picture Draw Mode","背景画像の表示方法");
			styleEditorControlStrings.Add("Clear selection","選択のクリア");
			styleEditorControlStrings.Add("<none>","<なし>");
			styleEditorControlStrings.Add("Foreground Image","前景画像");
			styleEditorControlStrings.Add("Select image file","画像ファイルの選択");
			styleEditorControlStrings.Add("Background Image","背景画像");
			styleEditorControlStrings.Add("Preview","プレビュー");

			// grid designer
			Hashtable columnEditorStrings = new Hashtable();
			// Column editor texts, registered below under a form name. The alignment captions
			// differ only in their final word, and each is its own key.
			columnEditorStrings.Add("Align bottom","下揃え");
			columnEditorStrings.Add("Align center","中央揃え");
			columnEditorStrings.Add("Align justify","両端揃え");
			columnEditorStrings.Add("Align left","左揃え");
			columnEditorStrings.Add("Align right","右揃え");
			columnEditorStrings.Add("Align top","上揃え");
			columnEditorStrings.Add("Align vertical center","中央揃え(垂直方向)");
			columnEditorStrings.Add("C1TrueDBGrid Designer","C1TrueDBGrid デザイナ");
			columnEditorStrings.Add("Cancel","キャンセル");
			columnEditorStrings.Add("Data columns","データ列");
			columnEditorStrings.Add("Delete Horizontal Split","水平スプリットの削除");
			columnEditorStrings.Add("Delete selected columns","選択列の削除");
			columnEditorStrings.Add("Delete Vertical Split","垂直スプリットの削除");
			columnEditorStrings.Add("Display columns","表示列");
			columnEditorStrings.Add("Group properties by category","項目別プロパティ");
			columnEditorStrings.Add("Horizontal Split","水平スプリット");
			columnEditorStrings.Add("Insert column","列を挿入");
			columnEditorStrings.Add("Make all columns visible","すべての列を表示");
			columnEditorStrings.Add("Make all columns narrower","すべての列幅を狭める");
			columnEditorStrings.Add("Make all columns the same width","すべての列を等幅にする");
			columnEditorStrings.Add("Make all columns wider","すべての列幅を広げる");
			// "OK" maps to itself, as does "ppg" just below. These identity entries still put the
			// key in the table, so a lookup of that key finds a value.
			columnEditorStrings.Add("OK","OK");
			columnEditorStrings.Add("ppg","ppg");
			columnEditorStrings.Add("Select column","列の選択");
			columnEditorStrings.Add("Show property help","プロパティのヘルプを表示");
			columnEditorStrings.Add("Splits","スプリット");
			columnEditorStrings.Add("Switch properties","プロパティの切り替え");
			columnEditorStrings.Add("Vertical Split","垂直スプリット");

			// grid style editor
			Hashtable gridStyleEditorStrings = new Hashtable();
			// "&Cancel" includes the ampersand in the key, so it matches only text that carries
			// that character, and the value drops it. This table has no plain "Cancel" key.
			gridStyleEditorStrings.Add("&Cancel","キャンセル");
			gridStyleEditorStrings.Add("OK","OK");
			gridStyleEditorStrings.Add("Add custom style","カスタムスタイルを追加");
			gridStyleEditorStrings.Add("C1TrueDBGrid Style Editor","GridStyleCollection エディタ");
			gridStyleEditorStrings.Add("Clear all custom styles","カスタムスタイルをすべてクリア");
			gridStyleEditorStrings.Add("Current Style","現在のスタイル");
			gridStyleEditorStrings.Add("Delete custom style","カスタムスタイルを削除");
			gridStyleEditorStrings.Add("Help show","ヘルプの表示");
			gridStyleEditorStrings.Add("Properties by category","項目別プロパティ");
			gridStyleEditorStrings.Add("PropertyGrid","プロパティグリッド");

			// print progress
			Hashtable printProgressStrings = new Hashtable();
			printProgressStrings.Add("Cancel","キャンセル");
			printProgressStrings.Add("Processing Document","ドキュメントを処理中です。");
			printProgressStrings.Add("Initializing...","初期化中...");

			// print options
			Hashtable printOptionsStrings = new Hashtable();
			// Both keys begin with a space, which is part of the key. The values do not begin with
			// one, so the text being looked up must include the leading space to match.
			printOptionsStrings.Add(" Normal and GroupBy View Options","「標準」および「グループ」表示のときのみ有効");
			printOptionsStrings.Add(" Page Headers and Footers","ページヘッダとページフッタ");
			printOptionsStrings.Add("(in 1/100 inch)","(1/100インチ)");
			printOptionsStrings.Add("...","...");
			printOptionsStrings.Add("Action:","タイプ:");
			printOptionsStrings.Add("Cancel","キャンセル");
			printOptionsStrings.Add("File name:","ファイル名:");
			printOptionsStrings.Add("Footer text","フッタテキスト:");
			printOptionsStrings.Add("Header text","ヘッダテキスト:");
			printOptionsStrings.Add("Height (in 1/100 inch)","高さ\u3000(1/100インチ):");
			printOptionsStrings.Add("Horizontal page break","水平方向の改ページ:");
			printOptionsStrings.Add("OK","OK");
			printOptionsStrings.Add("Options...","オプション...");
			// In C# source "\\p" is one backslash followed by p, so the key at run time is "Page
			// \p of \P". The value keeps both backslash sequences verbatim and in the same order.
			printOptionsStrings.Add("Page \\p of \\P","ページ \\p / \\P");
			printOptionsStrings.Add("Repeat column footers","列フッタ");
			printOptionsStrings.Add("Repeat column headers","列ヘッダ");
			printOptionsStrings.Add("Repeat grid header","グリッドのヘッダ");
			printOptionsStrings.Add("Repeat split headers","スプリットのヘッダ");
			printOptionsStrings.Add("Row height","行の高さ:");
			printOptionsStrings.Add("Show progress","ステータスを表示");
			printOptionsStrings.Add("Stretch to page width","ページ幅に合わせる:");
			printOptionsStrings.Add("TrueDBGrid Print/Export Options","C1TrueDBGrid 印刷のオプション");
			printOptionsStrings.Add("Use grid colors","グリッドの配色を使用");
			printOptionsStrings.Add("Wrap text in columns","ワードラップ:");
			printOptionsStrings.Add("Print horizontal splits","水平方向スプリットの印刷");
			printOptionsStrings.Add("Form view options","Form ビューのオプション");

			// input mask picker form
			Hashtable inputMaskPickerFormStrings = new Hashtable();
			// The mask picker form and the mask picker control each get their own table, so a
			// caption may appear in both without conflict.
			inputMaskPickerFormStrings.Add("OK","OK");
			inputMaskPickerFormStrings.Add("Cancel","キャンセル");
			inputMaskPickerFormStrings.Add("Input Mask","入力マスク");

			// input mask picker
			Hashtable inputMaskPickerStrings = new Hashtable();
			// "Mask Description" and "Data Format" are added both to this control table and to
			// strings above, with the same values. Each Add goes to a different Hashtable, so
			// neither throws.
			inputMaskPickerStrings.Add("Mask:","マスク");
			inputMaskPickerStrings.Add("Preview:","プレビュー:");
			inputMaskPickerStrings.Add("Update with Literals","リテラル文字を用いて更新");
			inputMaskPickerStrings.Add("Mask Description","マスクの説明");
			inputMaskPickerStrings.Add("Data Format","データ表示形式");

			// value items editor
			Hashtable valueItemsStrings = new Hashtable();
			// Value items editor captions. The keys are checked for uniqueness only within this
			// table.
			valueItemsStrings.Add("Presentation","表現方法");
			valueItemsStrings.Add("Normal","標準");
			valueItemsStrings.Add("RadioButton","ラジオボタン");
			valueItemsStrings.Add("CheckBox","チェックボックス");
			valueItemsStrings.Add("Sorted ComboBox","ソート済みコンボボックス");
			valueItemsStrings.Add("ComboBox","コンボボックス");
			valueItemsStrings.Add("Behavior","動作");
			valueItemsStrings.Add("Annotate Picture","テキストとグラフィックス");
			valueItemsStrings.Add("Translate","データ値を変換");
			valueItemsStrings.Add("Validate","入力値の検証");
			valueItemsStrings.Add("Cycle on click","クリックによる逐次選択");
			valueItemsStrings.Add("Visible combobox items","表示するコンボボックスの数");
			valueItemsStrings.Add("Default Item index","デフォルトの値 ValueItem  のインデックス");
			valueItemsStrings.Add("OK","OK");
			valueItemsStrings.Add("Cancel","キャンセル");
			valueItemsStrings.Add("ValueItems Editor","ValueItems エディタ");
			// Here both "Value Items" and "Value Item" map to the same value, whereas strings
			// gives "Value Items" a different value. The translation shown therefore depends on
			// which table is consulted for the key.
			valueItemsStrings.Add("Value Items","値アイテム");
			valueItemsStrings.Add("Value Item","値アイテム");

			// value list editor
			Hashtable valueListStrings = new Hashtable();
			// Three entries for the value list editor. "OK" and "Cancel" repeat keys from other
			// per-form tables, which is allowed because this is a new Hashtable.
			valueListStrings.Add("OK","OK");
			valueListStrings.Add("Cancel","キャンセル");
			valueListStrings.Add("ValueItem Collection Editor","ValueItemCollection エディタ");

			// C1GridDesigner
			forms.Add("GridColumnEditorForm",columnEditorStrings);
			forms.Add("GridStyleEditorForm",gridStyleEditorStrings);
			forms.Add("C1PrintProgress",printProgressStrings);
			forms.Add("PrintOptionsForm",printOptionsStrings);
			forms.Add("StyleEditorForm",styleEditorStrings);
			forms.Add("StyleEditorUIControl",styleEditorControlStrings);

			// GaldaZoMaskPickerForm
			forms.Add("GaldaZoMaskPickerForm",inputMaskPickerFormStrings);
			forms.Add("GaldaZoMaskPicker",inputMaskPickerStrings);

			// C1ValueItemsForm
			forms.Add("ValueItemsForm",valueItemsStrings);
			forms.Add("ValueListForm",valueListStrings);
		
			#endregion
		}
	}

	#endregion
}

}
