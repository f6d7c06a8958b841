/*
 * Fills four hashtables supplied by the caller with Japanese or Chinese text for a grid control.
 * The tables hold category names, property and event descriptions, message and caption strings,
 * and per-dialog captions, each keyed by the English text or member name. The four-argument
 * overload reads the current culture's name and forwards it. The five-argument overload picks a
 * branch by the name's leading letters: it returns at once for "en" and adds nothing for any
 * language it does not test. Every entry goes in through Hashtable.Add, so the tables must not
 * already hold these keys, or the call throws partway through. The dialog tables are built fresh
 * on each call and stored in htForms under form names, so a reader looks up the form first and
 * then a caption inside that form's table.
 */
namespace C1.Util.Localization {

	/// <summary>
	/// Keeps no state of its own: every entry lands in hashtables the caller passes in and keeps,
	/// so the tables outlive the call and their lifetime and sharing are the caller's to manage.
	/// </summary>
	internal class StringTables {
		/// <summary>
		/// Overload for callers that want the running thread's culture. It only reads
		/// CultureInfo.CurrentCulture.Name and passes it on, so all branching, and every exception
		/// from duplicate keys or null tables, comes from the five-argument overload.
		/// </summary>
		internal static void InitTables(System.Collections.Hashtable htDesc, System.Collections.Hashtable htCat, System.Collections.Hashtable htGetStr, System.Collections.Hashtable htForms)
		{
			// CurrentCulture.Name is a tag such as "ja-JP" or "zh-CN". For the invariant culture
			// it is an empty string, which matches none of the prefixes below, so the tables come
			// back unchanged.
			InitTables(htDesc, htCat, htGetStr, htForms, System.Globalization.CultureInfo.CurrentCulture.Name);
		}
		/// <summary>
		/// Runs at most one language block, chosen by prefix: "ja-JP" runs the Japanese block,
		/// "zh-CN" or "zh-TW" the Chinese one, and "en-US" returns at once. A tag such as "fr-FR"
		/// fails both tests and returns with all four tables untouched. A null locale throws on the
		/// first StartsWith before any table is touched. The ja and zh tests are separate ifs
		/// rather than else-if, but no string starts with both, so they never both run.
		/// </summary>
		internal static void InitTables(System.Collections.Hashtable htDesc, System.Collections.Hashtable htCat, System.Collections.Hashtable htGetStr, System.Collections.Hashtable htForms, string locale)
		{
			// English needs no entries because the keys themselves are the English text or member
			// names. Returning here gives the same result that an untested language reaches by
			// falling past both blocks: nothing is added.
			if (locale.StartsWith("en")) return;
			// Every Add in this block throws ArgumentException when its key is already present,
			// and entries added before the throw stay in place. For example, running this block
			// twice on the same tables throws at "Layout" on the second pass, before any
			// description is added. A null table throws at its first Add, and htCat is the first
			// table written.
			if (locale.StartsWith("ja"))
			{
				// Category keys are English category names and values are their Japanese display
				// names. This block adds three categories, while the Chinese block adds only one.
				htCat.Add("Layout", "レイアウト");
				htCat.Add("Behavior", "動作");
				htCat.Add("Data", "データ");
				// DESCRIPTIONS
			    System.Collections.Hashtable __ = htDesc;
				// The double-underscore local is only an alias for htDesc. Hashtable is a
				// reference type, so each Add writes straight into the caller's table. Later
				// reassigning the alias to htGetStr changes the target without touching what was
				// already added. Keys are bare member names such as "AllowAddNew" and are matched
				// exactly by the default case-sensitive comparer.
				__.Add("AllowAddNew", "最終行の下に新規データ行のテンプレートを表示するかを設定および参照します。");
				__.Add("AllowDelete", "DELキーが押されたとき、選択された行を削除するかを設定および参照します。");
				__.Add("AllowDragging", "マウスによる列や行のドラッグを可能にします。");
				__.Add("AllowEditing", "グリッド内の編集を可能にします。");
				__.Add("AllowFreezing", "マウスによる列や行の静止を可能にします。");
				__.Add("AllowMerging", "同じ内容のセルをマージするかを決めます。");
				__.Add("AllowResizing", "マウスによる行や列のサイズ変更を可能にします。");
				__.Add("AllowSorting", "列ヘッダのクリックによる列のソートを可能にします。");
				__.Add("AutoClipboard", "クリップボードのキー（切り取り／コピー／貼り付け）を自動的に処理します。");
				__.Add("AutoGenerateColumns", "グリッドにデータソースを連結させるときに列を自動的に作成するかどうかを設定または参照します。");
				__.Add("AutoResize", "データをロードしたとき列の幅を自動的に調節するかを設定および参照します。");
				__.Add("AutoSearch", "ユーザーが文字をタイプしたとき一致する項目を自動的に検索するかを設定および参照します。");
				__.Add("AutoSearchDelay", "AutoSearchで使用されるバッファがリセットされるまでの遅延時間（秒単位）を設定および参照します。");
				__.Add("BorderStyle", "グリッド全体を取り囲むボーダースタイルを設定および参照します。");
				__.Add("CellButtonImage", "セルボタンに使用されるイメージを設定および参照します。");
				// Not every value is a full sentence. Some, like this one and those for "Rows" and
				// "Styles", are short labels, and they are stored and looked up the same way.
				__.Add("Cols", "Columnコレクション");
				__.Add("ComboList", "コンボやリストボックスのドロップダウンエディタで使用されるリストを設定および参照します。");
				__.Add("Cursor", "マウスがコントロール上を通過したときに表示されるカーソルを設定および参照します。");
				__.Add("CursorCell", "選択範囲(Row, Col)を取得します。");
				__.Add("DataMember", "グリッドに表示するデータソースのリストを設定および参照します。");
				__.Add("DataSource", "グリッドに表示するデータソース");
				__.Add("DoubleBuffer", "コントロールを再描画するとき画面のちらつきを少なくするために画面外のバッファを使用するかを設定および参照します。");
				__.Add("DragMode", "コントロールからデータをドラッグできるかを設定および参照します。");
				__.Add("DrawMode", "コントロールがOwnerDrawCellイベントを発生させるかを指定します。");
				__.Add("DropMode", "コントロールがドロップされたデータを受け入れるかを設定および参照します。");
				__.Add("EditMask", "セル編集に使用する入力マスクを設定および参照します。");
				__.Add("EditOptions", "グリッドの編集をカスタム化するフラグを設定および参照します。");
				__.Add("Editor", "セル編集中のコントロールの参照を返します。");
				__.Add("ExtendLastCol", "グリッドの最後（右端）の列幅をコントロール幅に合わせて自動的に調節するかを設定します。");
				__.Add("FocusRect", "フォーカス枠のスタイルを設定および参照します。");
				__.Add("Glyphs", "組み込みイメージ（ソート方向やチェックボックスなど）のコレクションを参照します。");
				__.Add("HighLight", "選択セルをハイライト表示するかを設定および参照します。");
				__.Add("KeyActionEnter", "Enterキーが押されたときに実行するアクションを設定および参照します。");
				__.Add("KeyActionTab", "Tabキーが押されたときに実行するアクションを設定および参照します。");
				__.Add("Redraw", "コントロールの内容を再描画すべきかを設定および参照します。");
				__.Add("Rows", "Rowコレクション");
				__.Add("ScrollableRectangle", "コントロールのスクロール可能な部分を定義する矩形領域を取得します。");
				__.Add("ScrollBars", "スクロールバーを表示すべきかを設定および参照します。");
				__.Add("ScrollTips", "垂直方向にスクロールするときツールチップを表示するかを設定および参照します。");
				__.Add("ScrollTrack", "スクロールバーのつまみを動かしたときコントロールの内容をスクロールするかを設定および参照します。");
				__.Add("SelectionMode", "グリッドの選択モードを設定および参照します。");
				__.Add("ShowButtons", "セルのドロップダウンボタンを描画します。");
				__.Add("ShowCellLabels", "セルラベルを表示するかどうかを設定および参照します。");
				__.Add("ShowCursor", "固定列上のDBスタイルカーソルを表示します。");
				__.Add("ShowErrors", "データソースを監視しエラーを表示するかどうかを設定および参照します。");
				__.Add("ShowSort", "ソート方向を示すアイコンをヘッダ上に表示します。");
				__.Add("ShowThemedHeaders", "行または列ヘッダの描画にWindowsXPのテーマを使用するかどうかを取得または設定します。");
				__.Add("Styles", "スタイルコレクション");
				__.Add("SubtotalPosition", "小計(ノード行）を挿入する位置（データの上または下）を設定および参照します。");
				__.Add("Tree", "ツリー（アウトライン列）の外観を制御します。");
				__.Add("UseCompatibleTextRendering", "テキストの描画方法にWindowsフォームの以前のバージョンと互換性を持たせるかどうかを指定する値を取得または設定します。");
				__.Add("ScrollOptions", "グリッドのスクロール動作を指定するフラグを設定および参照します。");
				// Keys with a dotted prefix share this flat table with bare names, so
				// "RC.AllowDragging" and "AllowDragging" are separate keys with separate text. A
				// caller must pass the whole prefixed string to reach the prefixed entry.
				__.Add("RC.AllowDragging", "マウスによる列や行のドラッグができるかを設定および参照します。");
				__.Add("RC.AllowEditing", "列内のセルが編集できるかを設定および参照します。");
				__.Add("RC.AllowMerging", "同じ内容の隣接した列や行をマージするかを設定および参照します。");
				__.Add("RC.AllowResizing", "マウスによる行や列のサイズ変更ができるかを設定および参照します。");
				__.Add("RC.AllowSorting", "列ヘッダのクリックによる列のソートができるかを設定および参照します。");
				__.Add("RC.Caption", "最初の固定行のタイトルを設定および参照します。");
				__.Add("RC.ComboList", "コンボやリストボックスのドロップダウンエディタで使用するリストを設定および参照します。");
				__.Add("RC.DataType", "列が保持するオブジェクトの型を設定および参照します。");
				__.Add("RC.EditMask", "列のセル編集に使用する入力マスクを設定および参照します。");
				__.Add("RC.Fixed", "コレクションの固定要素の数を設定および参照します。");
				__.Add("RC.Format", "列のフォーマットを設定および参照します。");
				__.Add("RC.Frozen", "コレクションの静止要素の数を設定および参照します。");
				__.Add("RC.ImageAlign", "列のセル内のどの位置にイメージを表示するかを設定および参照します。");
				__.Add("RC.ImageAlignFixed", "行または列の固定セルにおけるイメージの配置を設定および参照します。");
				__.Add("RC.MaxSize", "コレクションの要素の最大サイズを設定および参照します。");
				__.Add("RC.MinSize", "コレクションの要素の最小サイズを設定および参照します。");
				__.Add("RC.Name", "列の名前（インデクサとして利用）を設定および参照します。");
				__.Add("RC.TextAlign", "列のセル内のどの位置にテキストを表示するかを設定および参照します。");
				__.Add("RC.TextAlignFixed", "列の固定セル内のどの位置にテキストを表示するかを設定および参照します。");
				__.Add("RC.Visible", "行または列を表示するかを設定および参照します。");
				// The -1 inside this value is part of the Japanese sentence and is shown as
				// written. The table stores only strings, not numeric settings.
				__.Add("RC.Width", "列幅を設定および参照します(-1はデフォルト幅を使用することを意味します)。");
				__.Add("RCC.Count", "コレクションにおける列数を設定および参照します。");
				__.Add("RCR.Count", "コレクションにおける行数を設定および参照します。");
				// The same prefixing rule holds for the groups that follow. "CS.ComboList",
				// "RC.ComboList" and "ComboList" are three distinct keys, each with its own text,
				// and changing one leaves the others as they are.
				__.Add("Bdr.Color", "ボーダーの色（3Dボーダーを除く）を設定および参照します。");
				__.Add("Bdr.Direction", "ボーダーの方向を設定および参照します。");
				__.Add("Bdr.Style", "ボーダースタイルを設定および参照します。");
				__.Add("Bdr.Width", "ボーダーの幅（3Dボーダーを除く）を設定および参照します。");
				__.Add("CS.BackColor", "セルの背景色");
				__.Add("CS.Border", "セルの周りの罫線");
				__.Add("CS.ComboList", "コンボやリストボックスのドロップダウンエディタで使用されるリストを設定および参照します。");
				__.Add("CS.DataMap", "セルの値を表示値と結びつけるために使用するデータマップを設定および参照します。");
				__.Add("CS.Display", "イメージか文字列または両方を表示するかどうか");
				__.Add("CS.EditMask", "セル編集に使用する入力マスクを設定および参照します。");
				__.Add("CS.Editor", "セル編集中のコントロールの参照を返します。");
				__.Add("CS.Font", "セルのフォント");
				__.Add("CS.ForeColor", "セルの前景色");
				__.Add("CS.Format", "列のフォーマットを設定および参照します。");
				__.Add("CS.ImageAlign", "セルのどの位置にイメージを表示するかを設定および参照します。");
				__.Add("CS.ImageMap", "セルの値をイメージと結びつけるために使用するイメージマップを設定および参照します。");
				__.Add("CS.ImageSpacing", "セルのイメージとテキストの間をピクセルで設定および参照します。.");
				__.Add("CS.Margins", "セルのコンテンツとセル枠の間をピクセルで設定および参照します。");
				__.Add("CS.MergeWith", "スタイルに関連付けられたすべての定義済み属性をコピーします。");
				__.Add("CS.Name", "スタイル名");
				__.Add("CS.TextAlign", "セルのどの位置にテキストを表示するかを設定および参照します。");
				__.Add("CS.TextDirection", "テキストの方向を設定および参照します。");
				__.Add("CS.TextEffect", "テキストに3D効果を適用します。");
				__.Add("CS.Trimming", "長い文字列がセルに収まらないときどのように制御するかを設定および参照します。");
				__.Add("CS.UserData", "スタイルに関連付けられた任意のユーザーデータを設定および参照します。");
				__.Add("CS.WordWrap", "テキストがセル幅よりも長いときに折り返して表示するかを設定します。");
				__.Add("CSC.Alternate", "１行おきのスクロール可能なセルをペイントするのに用いるスタイルを参照します。");
				__.Add("CSC.Editor", "編集中のセルをペイントするために用いるスタイルを参照します。");
				__.Add("CSC.EmptyArea", "すべてのセルの下部から右側の領域をペイントするために用いるスタイルを参照します。");
				__.Add("CSC.Fixed", "固定セルをペイントするために用いるスタイルを参照します。");
				__.Add("CSC.Focus", "コントロールにフォーカスが当たったときのカレントセルをペイントするために用いるスタイルを参照します。");
				__.Add("CSC.Frozen", "静止セルをペイントするために用いるスタイルを参照します。");
				__.Add("CSC.Highlight", "ハイライトされた選択セルをペイントするために用いるスタイルを参照します。");
				__.Add("CSC.NewRow", "グリッドの最後に追加する新規行のセルをペイントするために用いるスタイルを参照します。");
				__.Add("CSC.Normal", "スクロール可能なセルをペイントするためのデフォルト スタイルを参照します。");
				__.Add("CSC.Search", "自動検索中に選択されたセルをペイントするために用いるスタイルを参照します。");
				__.Add("CSC.SelectedColumnHeader", "選択されている列ヘッダを描画するために使用されているスタイルを取得します。");
				__.Add("CSC.SelectedRowHeader", "選択されている行ヘッダを描画するために使用されているスタイルを取得します。");
				// Event descriptions go into the same table as property descriptions, with no
				// separate event table. "AfterEdit" is therefore looked up exactly like
				// "AllowEditing", and a key must not name both an event and a property, since the
				// second Add would throw.
				__.Add("AfterAddRow", "ユーザーにより新規行が追加された後に発生します。");
				__.Add("AfterCollapse", "ノードの行が縮小または展開した後に発生します。");
				__.Add("AfterDataRefresh", "データソースが通知を変更した後に発生します。");
				__.Add("AfterDeleteRow", "ユーザーによって行が削除された後に発生します。");
				__.Add("AfterDragColumn", "ユーザーが列のドラッグを完了した後に発生します。");
				__.Add("AfterDragRow", "ユーザーが行のドラッグを完了した後に発生します。");
				__.Add("AfterEdit", "セルが編集された後に発生します。");
				__.Add("AfterFreezeColumn", "分割線をドラッグして列が静止列になった後に発生します。");
				__.Add("AfterFreezeRow", "分割線をドラッグして行が静止行になった後に発生します。");
				__.Add("AfterResizeColumn", "列ヘッダのドラッグで列がリサイズされた後に発生します。");
				__.Add("AfterResizeRow", "行ヘッダのドラッグで行がリサイズされた後に発生します。");
				__.Add("AfterRowColChange", "カレントセル（RowおよびColプロパティ）が変更された後に発生します。");
				__.Add("AfterScroll", "グリッドがスクロールされた後に発生します。");
				__.Add("AfterSelChange", "選択範囲（Row, Col, RowSel, ColSelプロパティ）が変更された後に発生します。");
				__.Add("AfterSort", "列ヘッダのクリックでソートが行なわれた後に発生します。");
				__.Add("BeforeAddRow", "ユーザーにより新規行が追加される前に発生します。");
				__.Add("BeforeAutosizeColumn", "列ヘッダ上でダブルクリックして自動的にリサイズする前に発生します。");
				__.Add("BeforeAutosizeRow", "行ヘッダ上でダブルクリックして自動的にリサイズする前に発生します。");
				__.Add("BeforeCollapse", "ノードの行が縮小または展開する前に発生します。");
				__.Add("BeforeDeleteRow", "ユーザーによって行が削除される前に発生します。");
				__.Add("BeforeDoubleClick", "グリッドによってDoubleClickイベントが処理される前に発生します。");
				__.Add("BeforeDragColumn", "ユーザーが列のドラッグを開始する前に発生します。");
				__.Add("BeforeDragRow", "ユーザーが行のドラッグを開始する前に発生します。");
				__.Add("BeforeEdit", "編集可能なセルが選択された後に発生します。");
				__.Add("BeforeFreezeColumn", "分割線をドラッグして列が静止列になる前に発生します。");
				__.Add("BeforeFreezeRow", "分割線をドラッグして行が静止行になる前に発生します。");
				__.Add("BeforeMouseDown", "グリッドによってMouseDownイベントが処理される前に発生します。");
				__.Add("BeforePageBreak", "改ページを超えてコントロールが印刷されようとすると発生します。");
				__.Add("BeforeResizeColumn", "列ヘッダのドラッグで列がリサイズされる前に発生します。");
				__.Add("BeforeResizeRow", "行ヘッダのドラッグで行がリサイズされる前に発生します。");
				__.Add("BeforeRowColChange", "カレントセル（RowおよびColプロパティ）が変更される前に発生します。");
				__.Add("BeforeScroll", "グリッドがスクロールされる前に発生します。");
				__.Add("BeforeScrollTip", "垂直方向のスクロールチップが表示される前に発生します。");
				__.Add("BeforeSelChange", "選択範囲（Row, Col, RowSel, ColSelプロパティ）が変更される前に発生します。");
				__.Add("BeforeSort", "列ヘッダのクリックでソートが行なわれる前に発生します。");
				__.Add("BeginPrint", "グリッドが印刷される前に発生します。");
				__.Add("CancelAddRow", "変更が行なわれる前に、カーソルが新規行を離れるときに発生します。");
				__.Add("CellButtonClick", "ユーザーがセルのボタンをクリックした後に発生します。");
				__.Add("CellChanged", "セルの内容が変更された後に発生します。");
				__.Add("ChangeEdit", "編集モード中に、エディタの内容が変化した後に発生します。");
				__.Add("ComboCloseUp", "編集モード中に、エディタのドロップダウン部分が閉じたときに発生します。");
				__.Add("ComboDropDown", "編集モード中に、エディタのドロップダウン部分が開いたときに発生します。");
				__.Add("EndPrint", "グリッドが印刷された後に発生します。");
				// Several events carry identical text, as "EnterCell", "AfterRowColChange" and
				// "RowColChange" do. Each is still its own key, so editing one value does not
				// change the others.
				__.Add("EnterCell", "カレントセル（RowおよびColプロパティ）が変更された後に発生します。");
				__.Add("GetCellErrorInfo", "ShowErrors プロパティが True で、かつコントロールがセルのエラー情報を必要とするときに発生します。");
				__.Add("GetRowErrorInfo", "ShowErrors プロパティが True で、かつコントロールが行のエラー情報を必要とするときに発生します。");
				__.Add("GetUnboundValue", "アンバウンドのセルに対してグリッドがデータを供給する必要があるときに発生します。");
				__.Add("GridChanged", "グリッドまたはその内容が変化したときに発生します。");
				__.Add("GridError", "データソースがエラー条件を報告した後に発生します。");
				__.Add("KeyDownEdit", "編集モード中に、ユーザーがキーを処理したときに発生します。");
				__.Add("KeyPressEdit", "編集モード中に、ユーザーがASCIIキーを押したときに発生します。");
				__.Add("KeyUpEdit", "編集モード中に、ユーザーがキーを開放したときに発生します。");
				__.Add("LeaveCell", "カレントセル（RowおよびColプロパティ）が変更される前に発生します。");
				__.Add("LeaveEdit", "コントロールが編集モードから離れた後に発生します。");
				__.Add("MouseHoverCell", "マウスポインタがセル内に入るかセル外に出たときに発生します。");
				__.Add("OwnerDrawCell", "DrawModeプロパティがOwnerDrawに設定され、グリッドがセルを描画する前に発生します。");
				__.Add("PrintPage", "グリッドがページの印刷を完了した後に発生します。");
				__.Add("RowColChange", "カレントセル（RowおよびColプロパティ）が変更された後に発生します。");
				__.Add("SelChange", "選択範囲（Row, Col, RowSel, ColSelプロパティ）が変更された後に発生します。");
				__.Add("SetUnboundValue", "グリッドがアンバウンドセル内にデータを保存する必要があるときに発生します。");
				__.Add("SetupEditor", "グリッドによりセルのエディタが初期化され、追加によるカスタムの初期化が可能になった後に発生します。");
				__.Add("ShowScrollTip", "垂直方向スクロールバーのツールチップが表示される前に発生します。");
				__.Add("StartDrag", "グリッドが自動的なOLEドラッグ操作を開始する前に発生します。");
				__.Add("StartEdit", "コントロールが編集モードに入る前に発生します。");
				__.Add("ValidateEdit", "コントロールがセルの編集モードを終了する前で、エディタがまだアクティブなときに発生します。");
				// Another dotted-prefix group. These keys are distinct from any bare key with the
				// same ending and must be requested with the prefix included.
				__.Add("T.Column", "アウトラインツリーが表示される列のインデックスを示します。");
				__.Add("T.Indent", "各ツリーレベルのインデントをピクセル単位で指定します。");
				__.Add("T.LineColor", "アウトラインツリーの線の色を示します。");
				__.Add("T.LineStyle", "アウトラインツリーの線のスタイルを示します。");
				__.Add("T.NodeImageCollapsed", "折りたたまれたノードの横に表示されるイメージを示します。");
				__.Add("T.NodeImageExpanded", "展開されたノードの横に表示されるイメージを示します。");
				__.Add("T.Style", "アウトラインツリーのスタイルを示します。");
				__.Add("VisualStyle", "コントロールの外観を決定する値を取得または設定します。");
				__.Add("MouseEnterCell", "マウスがセルに移動されたときに発生します。");
				__.Add("MouseLeaveCell", "マウスがセルから移動されたときに発生します。");
                // These entries continue the same description table. Their position carries no
                // meaning because a Hashtable keeps no insertion order, so new keys can go
                // anywhere in the list as long as none repeats an earlier one.
                __.Add("AllowFiltering", "ユーザーがデータをフィルタリングできるかどうかを取得または設定します。");
                __.Add("RC.AllowFiltering", "列のフィルタリングが可能かどうかを取得または設定します。");
                __.Add("BeforeFilter", "列のフィルタがグリッドに適用される前に発生します。");
                __.Add("AfterFilter", "列のフィルタがグリッドに適用された後に発生します。");
                __.Add("AllowMergingFixed", "スクロール不可のセルのマージ方法を取得または設定します。");
                __.Add("ClipboardCopyMode", "クリップボードにグリッドのどの部分をコピーするかを取得または設定します。");
                __.Add("NewRowWatermark", "新規行のテンプレートに表示する文字列を取得または設定します。");
                __.Add("CSC.FilterEditor", "フィルタエディタをペイントするために用いるスタイルを参照します。");
                __.Add("AfterSubtotal", "小計行がグリッドに追加された後に発生します。");
                __.Add("BeforeSubtotal", "小計行がグリッドに追加される前に発生します。");
                __.Add("DataBindingComplete", "データ連結操作が完了した後に発生します。");
                __.Add("DataMemberChanged", "DataMemberプロパティの値が変更されたときに発生します。");
                __.Add("DataSourceChanged", "DataSourceプロパティの値が変更されたときに発生します。");
                __.Add("RowValidated", "行がフォーカスを失って検証された後に発生します。");
                __.Add("RowValidating", "行がフォーカスを失って検証されるときに発生します。");
                __.Add("CellChecked", "セル内のチェックボックスが、ユーザーによりチェックされた後、またはチェックが外された後に発生します。");
                __.Add("IgnoreDiacritics", "フィルタが発音区別符号（アクセント記号）を無視するかどうかを取得または設定します。");
                __.Add("Language", "列フィルタをローカライズするときに使用する言語を取得または設定します。");
                __.Add("RCR.GlyphRow", "ソートやフィルタのグリフを表示するために使用される行のインデックスを取得または設定します。");
                __.Add("GetLocalizedString", "文字列が表示される前にローカライズする必要があるときに発生します。");
                __.Add("DraggingRow", "ユーザーが行を新しい位置にドラッグするときに発生します。");
                __.Add("DraggingColumn", "ユーザーが列を新しい位置にドラッグするときに発生します。");
				// GETSTRINGS
				__ = htGetStr;
				// From here on the alias points at htGetStr. Its keys are whole English strings
				// rather than member names and include the ampersand that marks a Windows Forms
				// access key. A key must match the caller's English text character for character,
				// so "&Bottom" and "Bottom" would be different keys.
				__.Add("&Bottom", "下(&B)");
				__.Add("&Cancel", "キャンセル(&C)");
				__.Add("&Clear", "クリア(&C)");
				__.Add("&Clip", "配置 （&C）");
				__.Add("&Color", "色 (&C)");
				__.Add("&Direction", "文字の方向(&D)");
				__.Add("&Display", "表示方法 （&D）");
				__.Add("&Effect", "３D効果（&E）");
				__.Add("&Format", "書式設定(&F)");
				__.Add("&Horizontal", "横位置(&H)");
				__.Add("&Input Mask", "入力マスク(&I)");
				__.Add("&Left", "左(&L)");
				__.Add("&Name", "フォント名(&N)");
				// The Japanese values move the access key into a trailing form such as "(&O)", so
				// the same letter still works as a mnemonic after translation. "OK(&O)" shows as
				// OK(O) with O underlined.
				__.Add("&OK", "OK(&O)");
				__.Add("&Right", "右(&R)");
				__.Add("&Scale", "スケール (&S)");
				__.Add("&Size", "サイズ(&S)");
				__.Add("&Style", "スタイル(&S)");
				__.Add("&Tile", "タイル (&T)");
				__.Add("&Top", "上(&T)");
				__.Add("&Trimming", "トリミング(&T)");
				__.Add("&Vertical", "縦位置(&V)");
				__.Add("&Width", "幅(&W)");
				__.Add("&Word Wrap", "折り返して全体を表示する(&W)");
				// Keys may hold any characters, including angle brackets and punctuation;
				// "<Custom>" is matched literally, brackets and all.
				__.Add("<Custom>", "<カスタム>");
				__.Add("About BrateTra...", "BrateTraのバージョン情報...");
				__.Add("Action not supported in bound mode.", "この動作はバウンドモード時に使用できません。");
				__.Add("Add", "追加");
				__.Add("Adjust column widths after loading data", "ロード後に列幅を調整");
				__.Add("Align bottom", "下詰め");
				__.Add("Align center", "中央揃え");
				__.Add("Align general", "標準");
				__.Add("Align left", "左揃え");
				__.Add("Align middle", "中央揃え");
				__.Add("Align right", "右揃え");
				__.Add("Align top", "上詰め");
				__.Add("Alignment", "配置");
				__.Add("Allow Dragging", "順序変更を有効にする");
				__.Add("Allow Editing", "編集を有効にする");
				__.Add("Allow Merging", "マージを有効にする");
				__.Add("Allow Resizing", "サイズ変更を有効にする");
				__.Add("Allow Sorting", "ソートを有効にする");
				__.Add("Apply to fixed rows", "固定列を対象とする");
				__.Add("Are you sure you want to clear all styles?", "全てのスタイルをクリアしてもいいですか？");
				__.Add("AutoFormat...", "オートフォーマット...");
				__.Add("AutoSearchDelay must be > 0.", "AutoSearchDelayプロパティは、0より大きい値にしなければなりません。");
				__.Add("Background", "背景");
				__.Add("Background Color", "背景色");
				__.Add("Background Image", "背景画像");
				// Error messages are keyed by their full English wording, spaces and parentheses
				// included. If a caller's message text differs by even one character, it finds no
				// entry here.
				__.Add("Bad arguments in MoveRange command (index+count > list size)", "MoveRangeメソッドの引数が不正です。 引数の index + count が list size より大きい値です。");
				__.Add("Bad arguments in MoveRange command (indexNew is out of range)", "MoveRangeメソッドの引数が不正です。 引数の iindexNew が範囲外です。");
				__.Add("Bold", "太字");
				__.Add("Borders", "罫線");
				__.Add("Built-In Styles", "組み込みスタイル");
				__.Add("BrateTra Auto Format", "FlexGrid オートフォーマット");
				__.Add("BrateTra Column Editor", "FlexGrid 列エディタ");
				__.Add("BrateTra Style Editor", "FlexGrid スタイルエディタ");
				__.Add("BrateTra Tasks", "BrateTra タスク");
				__.Add("Cancel", "キャンセル");
				__.Add("Cannot add Parent/Root nodes.", "親またはルートのノードを追加できません。");
				__.Add("Cannot find 'BrateTra' node in Xml document.", "XMLドキュメント内に、ノード'BrateTra'が見つかりません。");
				// The {0} placeholder is kept in the translation, so text fetched by this key can
				// still go through String.Format with the caller's arguments. Formatting with
				// "Amount" gives "列'Amount'が見つかりません。".
				__.Add("Cannot find column '{0}'.", "列'{0}'が見つかりません。");
				__.Add("Cannot find location for new node.", "新しいノードの場所が見つかりません。");
				__.Add("Cannot insert rows when bound (only appending is supported).", "バウンドモード時に、行の挿入はできません （行の追加のみがサポートされます）。");
				__.Add("Cannot move row/column, new index is out of range.", "行／列を移動できません。移動先のインデックスが範囲外です。");
				__.Add("Cannot print", "印刷中止");
				__.Add("Cannot remove built-in styles.", "組み込みスタイルを削除することはできません。");
				__.Add("Cannot seek to end of stream.", "ストリームの末尾をシークすることができません。");
				__.Add("Cannot set stream length.", "ストリームの長さを設定できません。");
				__.Add("Caption Style", "キャプションスタイル");
				__.Add("Caption Style...", "キャプションスタイル...");
				__.Add("CellRange is invalid.", "CellRangeが無効です。");
				__.Add("Choose Data Source", "データソースの選択");
				__.Add("Clear", "クリア");
				__.Add("ClipSeparators must be a string with two distinct characters.", "ClipSeparatorsプロパティは、異なる2文字から構成したStringでなければなりません。");
				__.Add("Column {0} selected.", "列 {0} が選択されています。");
				__.Add("Column Caption", "列キャプション");
				__.Add("Column does not belong to grid.", "列がグリッドに存在しません。");
				__.Add("Column is already a member of a different sheet.", "列は既に違うシートに存在しています。");
				__.Add("Column is already in the sheet.", "列は既にシートに存在しています。");
				__.Add("Column Style...", "列スタイル...");
				__.Add("Column Style", "列スタイル");
				__.Add("Column Tasks", "Column タスク");
				// Key and value hold the same three placeholders, but the Japanese sentence
				// arranges them around its own wording. String.Format fills them by index, so the
				// arguments 2, 4, 3 give "列 2-4 が選択されています (全 3 列)。".
				__.Add("Columns {0}-{1} selected ({2} columns).", "列 {0}-{1} が選択されています (全 {2} 列)。");
				__.Add("Combo List", "コンボリスト");
				__.Add("Currency", "通貨");
				__.Add("Current Style", "現在のスタイル");
				__.Add("Custom", "カスタム");
				__.Add("Custom format:", "カスタム書式：");
				__.Add("Custom Styles", "カスタムスタイル");
				__.Add("Data Field", "データフィールド");
				__.Add("Data Format", "データ形式");
				__.Add("Data Type", "データ型");
				__.Add("Date Time", "日付と時刻");
				__.Add("DateTime", "日付と時刻");
				__.Add("Decimal places:", "小数点以下表示桁数：");
				__.Add("Delete selected columns", "列削除");
				__.Add("Designer...", "列エディタ...");
				__.Add("Display", "表示");
				__.Add("Display Hidden Columns", "非表示の列を表示する");
				__.Add("Dropdown Combo", "ドロップダウンコンボ");
				__.Add("Dropdown List", "ドロップダウンリスト");
				__.Add("Edit Mask", "入力マスク");
				__.Add("Ellipsis Button", "セルボタン");
				__.Add("Enable Adding Rows", "追加を有効にする");
				__.Add("Enable Column Reordering", "列の順序変更を有効にする");
				__.Add("Enable Deleting Rows", "削除を有効にする");
				__.Add("Enable Editing", "編集を有効にする");
				__.Add("Enter the string items  (one per line)", "コレクションに文字列を入力してください（各行に１つ）");
				__.Add("Failed to create storage file.", "ストレージファイルの作成に失敗しました。");
				__.Add("Failed to create stream.", "ストリームの作成に失敗しました。");
				__.Add("Failed to open storage file.", "ストレージファイルのオープンに失敗しました。");
				__.Add("Failed to open stream.", "ストリームのオープンに失敗しました。");
				__.Add("Font", "フォント");
				__.Add("Foreground color", "文字の色");
				__.Add("Format", "形式");
				__.Add("Format String", "書式設定");
				__.Add("Format type:", "形式の種類：");
				__.Add("Formatting", "フォーマット");
				__.Add("Formats", "フォーマット");
				__.Add("Group properties by category", "項目別");
				__.Add("H&ide", "非表示 (&I)");
				__.Add("Image", "画像");
				__.Add("Image Alignment", "画像の配置");
				__.Add("Input Mask", "定型入力");
				__.Add("Insert columns after selection", "セルの後に列挿入");
				__.Add("Insert columns before selection", "セルの前に列挿入");
				__.Add("Invalid file format.", "ファイルフォーマットが無効です。");
				__.Add("Invalid or duplicate style name.", "無効、または重複しているスタイル名です。");
				__.Add("Invalid parameter in XLSheet ctor ('book' must be non-null).", "XLSheet コンストラクタ内の引数が無効です（'book' は null 以外でなければなりません）。");
				__.Add("Invalid parameters for Select method.", "Selectメソッド内の引数が無効です。");
				__.Add("Invalid parameters in call to Subtotal method.", "Subtotal メソッドの引数が無効です。");
				__.Add("Invalid position for data row.", "行のポジションが無効です。");
				// The Japanese value is much longer than the English key and spells the naming
				// rules out in its text. A lookup returns the stored value whatever its length.
				__.Add("Invalid sheet name.", "シート名が無効です（有効な 文字数は 1 から 31 文字です。また、次の文字は使用できません： : * [ ] / \\ ?）。");
				__.Add("Invalid style name.", "スタイル名が無効です。");
				__.Add("Invalid value for AggregateEnum parameter.", "AggregateEnum引数の値が無効です。");
				__.Add("Italic", "斜体");
				__.Add("Layout", "レイアウト");
				__.Add("Make all columns visible", "非表示列を表示");
				__.Add("Make selected columns narrower", "列幅を狭くする");
				__.Add("Make selected columns the same width", "列幅を揃える");
				__.Add("Make selected columns wider", "列幅を広げる");
				__.Add("Margins", "余白");
				__.Add("Mask Description", "マスクの説明");
				__.Add("Mask placeHolder must be a printable character.", "マスクに使用するプレースホルダーは、印刷可能な文字でなければなりません。");
				__.Add("Mask:", "マスク");
				// The numbers in these two messages are plain text in both key and value, not
				// placeholders, so no formatting call fills them in.
				__.Add("Maximum number of columns exceeded (256).", "列の最大数（256）を超えました。");
				__.Add("Maximum number of rows exceeded (65536).", "行の最大数（65536）を超えました。");
				__.Add("Need target node argument for this type of move.", "移動するには 引数TargetNode が必要です。");
				__.Add("No columns selected.", "列が選択されていません。");
				__.Add("No Formatting", "書式設定なし");
				__.Add("None", "なし");
				__.Add("Null value:", "Null値：");
				__.Add("Number of columns must be positive.", "列数は正数でなければなりません。");
				__.Add("Numeric", "数字");
				__.Add("Numeric (5-digits)", "数字（５桁）");
				__.Add("OwnerDrawCellEventArgs has null Style.", "引数 OwnerDrawCellEventArgs に 空のスタイルが設定されています。");
				__.Add("Phone number", "電話番号");
				__.Add("Phone number no area code", "電話番号（市外局番なし）");
				__.Add("Please confirm", "確認してください。");
				__.Add("Preview", "プレビュー");
				__.Add("Preview Value", "サンプル");
				__.Add("Preview:", "プレビュー");
				__.Add("Reload all columns from data source", "データソースから再ロード");
				__.Add("Remove", "削除");
				__.Add("Row does not belong to grid.", "行がグリッド内に存在しません。");
				__.Add("Row is already a member of a different sheet.", "行は既に違うシートに存在しています。");
				__.Add("Row is already a member of this sheet.", "行は既にシートに存在しています。");
				__.Add("Row/Column collection does not have a parent grid.", "行／列のコレクションに親グリッドが存在しません。");
				__.Add("Row/Column has been removed from collection.", "行／列がコレクションから削除されています。");
				__.Add("Sample", "サンプル");
				__.Add("Scientific", "指数");
				__.Add("Sele&ct...", "選択...（&C）");
				__.Add("Sheet does not belong to this book.", "シートがブック内に存在しません。");
				__.Add("Sheet is already in the book.", "シートは既にブック内に存在します。");
				__.Add("Sheet names must be unique.", "シート名は一意でなければなりません。");
				__.Add("Short date", "短い形式の日付");
				__.Add("Short date and time (US)", "短い形式の日付と時刻");
				__.Add("Show hidden columns", "非表示の列を表示する");
				__.Add("Show property help", "プロパティヘルプ");
				__.Add("Show Sample &Image", "サンプルイメージの表示 (&I)");
				__.Add("Social Security number", "社会保障番号");
				__.Add("Sorry, this name is invalid.", "不正な名前です。");
				__.Add("Source Row is not a node.", "行はノードではありません。");
				__.Add("Specify the format for date and time values.", "日付と時刻の値に形式を指定します。");
				__.Add("Specify the format for monetary values.", "通貨の値の書式を指定してください。");
				__.Add("Specify the format for numbers. Note that the currency format type offers specialized formatting for monetary values.", "数値の書式を指定してください。通貨書式型では、通貨の値特有の書式が指定されます。");
				__.Add("Specify the format for values that use scientific notation.", "特別な形式を使用する値の書式を指定してください。");
				__.Add("Stretc&h", "ストレッチ (&H)");
				__.Add("Style not defined.", "スタイルが定義されていません。");
				__.Add("Style not found in Collection.", "コレクションでスタイルが見つかりません。");
				__.Add("Styles...", "スタイルエディタ...");
				__.Add("Text", "テキスト");
				__.Add("Text Alignment", "文字の配置");
				__.Add("Text/Image S&pacing", "テキスト/画像の間隔 （&P）");
				// In Windows Forms control text "&&" displays a single ampersand instead of
				// marking an access key. The key keeps the doubled form so it matches the text the
				// caller holds.
				__.Add("TextBox && Ellipsis Button", "セルボタン（入力可）");
				__.Add("The Editor property can only be set from the StartEdit event handler.", "EditorプロパティはStartEditイベント内でのみ設定できます。");
				__.Add("This file cannot be read because it is password-protected.", "パスワードで保護されているため、ファイルを読み込むことができません。");
				__.Add("This property can only be set while initializing the control.", "このプロパティはコントロールの初期化処理内でのみ設定できます。");
				__.Add("This property is read-only.", "このプロパティは読み取り専用です。");
				__.Add("This sheet name is already in use.", "このシート名は既に使われています。");
				__.Add("Til&eStretch", "タイルストレッチ (&E)");
				__.Add("Time (European/Military)", "時刻（24時間制）");
				__.Add("Time (US)", "時刻（12時間制）");
				__.Add("Toggle column visibility", "列の表示／非表示を切り替える");
				__.Add("Tree.Column property is not set to a valid column index.", "Tree.Columnプロパティが有効なカラムインデックスに指定されていません。");
				__.Add("Type a custom format string. A custom string may require extra handling unless it is a read-only value.", "カスタム書式を入力してください。カスタム文字列が読み取り専用の値でない場合、特別の処理が必要である可能性があります。");
				__.Add("Type:", "型：");
				__.Add("Underline", "下線");
				__.Add("Undo all changes", "すべての変更を元に戻す");
				__.Add("Unhide all columns", "すべての列を表示する");
				__.Add("Update with Literals", "リテラル文字を用いて更新");
				__.Add("Use no formatting to display the value from the source without adornment.", "表示要素を含まないソースから値を表示するには、書式を使用しないでください。");
				__.Add("Visible", "表示");
				__.Add("Zip Code", "郵便番号");
				// "(null)" is an ordinary string key like the others and has nothing to do with a
				// null reference; Hashtable.Add would throw for a real null key.
				__.Add("(null)", "(空白セル)");
                __.Add("Enable Column Filtering", "列のフィルタリングを有効にする");
                __.Add("Allow Filtering", "フィルタリング");

				// Per-form tables start here. Each is a new Hashtable created on every call,
				// filled, and then handed to htForms, so two calls never share inner tables. Many
				// keys repeat htGetStr keys with the same values, so a dialog can translate its
				// controls by reading only its own table.
				System.Collections.Hashtable _BrateTra_Dialogs = new System.Collections.Hashtable();
				_BrateTra_Dialogs.Add("BrateTra Auto Format", "FlexGrid オートフォーマット");
				_BrateTra_Dialogs.Add("&Cancel", "キャンセル(&C)");
				_BrateTra_Dialogs.Add("&OK", "OK(&O)");
				_BrateTra_Dialogs.Add("Formats", "フォーマット");
				_BrateTra_Dialogs.Add("Preview", "プレビュー");
				// The column editor table repeats the editor's labels and adds formatting
				// captions; its keys follow the exact spelling and case of the htGetStr entries it
				// copies.
				System.Collections.Hashtable _BrateTraColumnEditorForm = new System.Collections.Hashtable();
				_BrateTraColumnEditorForm.Add("BrateTra Column Editor", "FlexGrid 列エディタ");
				_BrateTraColumnEditorForm.Add("Adjust column widths after loading data", "ロード後に列幅を調整");
				_BrateTraColumnEditorForm.Add("Align center", "中央揃え");
				_BrateTraColumnEditorForm.Add("Align left", "左揃え");
				_BrateTraColumnEditorForm.Add("Align right", "右揃え");
				_BrateTraColumnEditorForm.Add("Cancel", "キャンセル");
				_BrateTraColumnEditorForm.Add("Delete selected columns", "列削除");
				_BrateTraColumnEditorForm.Add("Group properties by category", "項目別");
				_BrateTraColumnEditorForm.Add("Insert columns after selection", "セルの後に列挿入");
				_BrateTraColumnEditorForm.Add("Insert columns before selection", "セルの前に列挿入");
				_BrateTraColumnEditorForm.Add("Make all columns visible", "非表示列を表示");
				_BrateTraColumnEditorForm.Add("Make selected columns narrower", "列幅を狭くする");
				_BrateTraColumnEditorForm.Add("Make selected columns the same width", "列幅を揃える");
				_BrateTraColumnEditorForm.Add("Make selected columns wider", "列幅を広げる");
				_BrateTraColumnEditorForm.Add("Reload all columns from data source", "データソースから再ロード");
				_BrateTraColumnEditorForm.Add("Show property help", "プロパティヘルプ");
				_BrateTraColumnEditorForm.Add("Undo all changes", "すべての変更を元に戻す");
				// Keys inside a form table are case-sensitive too. "Background color" here and
				// "Background Color" in the style editor table are different keys, and each table
				// answers only for the spelling it holds.
				_BrateTraColumnEditorForm.Add("Background color", "背景色");
				_BrateTraColumnEditorForm.Add("Foreground color", "文字の色");
				_BrateTraColumnEditorForm.Add("Bold", "太字");
				_BrateTraColumnEditorForm.Add("Italic", "斜体");
				_BrateTraColumnEditorForm.Add("Underline", "下線");
				_BrateTraColumnEditorForm.Add("Align general", "標準");
				_BrateTraColumnEditorForm.Add("Align top", "上詰め");
				_BrateTraColumnEditorForm.Add("Align middle", "中央揃え");
				_BrateTraColumnEditorForm.Add("Align bottom", "下詰め");
				_BrateTraColumnEditorForm.Add("Apply to fixed rows", "固定列を対象とする");
				_BrateTraColumnEditorForm.Add("Toggle column visibility", "列の表示／非表示を切り替える");
				_BrateTraColumnEditorForm.Add("Unhide all columns", "すべての列を表示する");
				_BrateTraColumnEditorForm.Add("Show hidden columns", "非表示の列を表示する");
				// Some keys exist only in a form table, such as "Font size", which has no htGetStr
				// entry. A lookup for it in htGetStr finds nothing.
				_BrateTraColumnEditorForm.Add("Font size", "フォントサイズ");
				System.Collections.Hashtable _BrateTraStyleEditorForm = new System.Collections.Hashtable();
				_BrateTraStyleEditorForm.Add("BrateTra Style Editor", "FlexGrid スタイルエディタ");
				_BrateTraStyleEditorForm.Add("Add", "追加");
				_BrateTraStyleEditorForm.Add("AutoFormat...", "オートフォーマット...");
				_BrateTraStyleEditorForm.Add("Clear", "クリア");
				_BrateTraStyleEditorForm.Add("Current Style", "現在のスタイル");
				_BrateTraStyleEditorForm.Add("Remove", "削除");
				_BrateTraStyleEditorForm.Add("&Cancel", "キャンセル(&C)");
				_BrateTraStyleEditorForm.Add("&OK", "OK(&O)");
				// A form table can map a key to different text than htGetStr does. "Format String"
				// gives "書式設定" from htGetStr but the value below from this table, so the text a
				// dialog shows depends on which table it reads.
				System.Collections.Hashtable _PickerFormatString_Dialogs = new System.Collections.Hashtable();
				_PickerFormatString_Dialogs.Add("Format String", "書式文字列のダイアログ");
				_PickerFormatString_Dialogs.Add("Format", "形式");
				_PickerFormatString_Dialogs.Add("Format type:", "形式の種類：");
				_PickerFormatString_Dialogs.Add("Custom format:", "カスタム書式：");
				_PickerFormatString_Dialogs.Add("Decimal places:", "小数点以下表示桁数：");
				_PickerFormatString_Dialogs.Add("Type:", "型：");
				_PickerFormatString_Dialogs.Add("Sample", "サンプル");
				_PickerFormatString_Dialogs.Add("Null value:", "Null値：");
				_PickerFormatString_Dialogs.Add("Cancel", "キャンセル");
				System.Collections.Hashtable _InputMask_Dialogs = new System.Collections.Hashtable();
				_InputMask_Dialogs.Add("Input Mask", "定型入力");
				// These values end in a full-width colon that the htGetStr entries for "Mask:" and
				// "Preview:" lack. Each table returns only its own value for the same key.
				_InputMask_Dialogs.Add("Mask:", "マスク：");
				_InputMask_Dialogs.Add("Preview:", "プレビュー：");
				_InputMask_Dialogs.Add("Update with Literals", "リテラル文字を用いて更新");
				_InputMask_Dialogs.Add("Cancel", "キャンセル");
				// The largest form table. Its keys repeat many htGetStr keys, and a few values
				// differ from those copies only in spacing around the access-key parentheses.
				System.Collections.Hashtable _StyleEditor_Dialogs = new System.Collections.Hashtable();
				_StyleEditor_Dialogs.Add("Style Editor", "スタイルエディタ");
				_StyleEditor_Dialogs.Add("Text", "テキスト");
				_StyleEditor_Dialogs.Add("Font", "フォント");
				_StyleEditor_Dialogs.Add("&Name", "フォント名(&N)");
				_StyleEditor_Dialogs.Add("&Size", "サイズ(&S)");
				_StyleEditor_Dialogs.Add("&Color", "色(&C)");
				_StyleEditor_Dialogs.Add("&Direction", "文字の方向(&D)");
				_StyleEditor_Dialogs.Add("Formatting", "フォーマット");
				_StyleEditor_Dialogs.Add("&Format", "書式設定(&F)");
				_StyleEditor_Dialogs.Add("&Input Mask", "入力マスク(&I)");
				_StyleEditor_Dialogs.Add("&Effect", "３D効果（&E）");
				_StyleEditor_Dialogs.Add("&Trimming", "トリミング(&T)");
				_StyleEditor_Dialogs.Add("&Word Wrap", "折り返して全体を表示する(&W)");
				_StyleEditor_Dialogs.Add("Preview", "プレビュー");
				_StyleEditor_Dialogs.Add("Alignment", "配置");
				_StyleEditor_Dialogs.Add("Text Alignment", "文字の配置");
				_StyleEditor_Dialogs.Add("&Horizontal", "横位置(&H)");
				_StyleEditor_Dialogs.Add("&Vertical", "縦位置(&V)");
				_StyleEditor_Dialogs.Add("Image Alignment", "画像の配置");
				_StyleEditor_Dialogs.Add("&Clip", "配置（&C）");
				_StyleEditor_Dialogs.Add("&Scale", "スケール(&S)");
				_StyleEditor_Dialogs.Add("&Tile", "タイル(&T)");
				_StyleEditor_Dialogs.Add("Stretc&h", "ストレッチ(&H)");
				_StyleEditor_Dialogs.Add("Til&eStretch", "タイルストレッチ(&E)");
				_StyleEditor_Dialogs.Add("H&ide", "非表示(&I)");
				_StyleEditor_Dialogs.Add("Show Sample &Image", "サンプルイメージの表示(&I)");
				_StyleEditor_Dialogs.Add("Display", "表示");
				_StyleEditor_Dialogs.Add("Text/Image S&pacing", "テキスト/画像の間隔（&P）");
				_StyleEditor_Dialogs.Add("&Display", "表示方法（&D）");
				_StyleEditor_Dialogs.Add("Background Color", "背景色");
				_StyleEditor_Dialogs.Add("Background Image", "背景画像");
				_StyleEditor_Dialogs.Add("Background", "背景");
				_StyleEditor_Dialogs.Add("Image", "画像");
				_StyleEditor_Dialogs.Add("Sele&ct...", "選択...（&C）");
				_StyleEditor_Dialogs.Add("&Clear", "クリア(&C)");
				_StyleEditor_Dialogs.Add("Layout", "レイアウト");
				_StyleEditor_Dialogs.Add("Borders", "罫線");
				_StyleEditor_Dialogs.Add("&Style", "スタイル(&S)");
				_StyleEditor_Dialogs.Add("&Width", "幅(&W)");
				_StyleEditor_Dialogs.Add("Margins", "余白");
				_StyleEditor_Dialogs.Add("&Left", "左(&L)");
				_StyleEditor_Dialogs.Add("&Top", "上(&T)");
				_StyleEditor_Dialogs.Add("&Right", "右(&R)");
				_StyleEditor_Dialogs.Add("&Bottom", "下(&B)");
				_StyleEditor_Dialogs.Add("Cancel", "キャンセル");
				// These capitalized "Align Left"-style keys differ from the lower-case "Align
				// left" keys in htGetStr and in the column editor table. The default comparer is
				// case-sensitive, so each spelling matches only itself.
				_StyleEditor_Dialogs.Add("Align Left", "左揃え");
				_StyleEditor_Dialogs.Add("Align Center", "中央揃え");
				_StyleEditor_Dialogs.Add("Align Right", "右揃え");
				_StyleEditor_Dialogs.Add("Align General", "標準");
				_StyleEditor_Dialogs.Add("Align Top", "上揃え");
				_StyleEditor_Dialogs.Add("Align Middle", "中央揃え");
				_StyleEditor_Dialogs.Add("Align Bottom", "下揃え");
				// Each of the nine horizontal and vertical combinations is its own key. A caller
				// must use exactly one of these nine spellings to get a position name.
				_StyleEditor_Dialogs.Add("Left Top", "左上");
				_StyleEditor_Dialogs.Add("Center Top", "中央上");
				_StyleEditor_Dialogs.Add("Right Top", "右上");
				_StyleEditor_Dialogs.Add("Left Middle", "中央左");
				_StyleEditor_Dialogs.Add("Center Middle", "中央");
				_StyleEditor_Dialogs.Add("Right Middle", "中央右");
				_StyleEditor_Dialogs.Add("Left Bottom", "左下");
				_StyleEditor_Dialogs.Add("Center Bottom", "中央下");
				_StyleEditor_Dialogs.Add("Right Bottom", "右下");
				// Combo list dialog captions. Like the other form tables, its keys repeat htGetStr
				// keys with matching values.
				System.Collections.Hashtable _ComboListForm = new System.Collections.Hashtable();
				_ComboListForm.Add("Combo List", "コンボリスト");
				_ComboListForm.Add("Enter the string items  (one per line)", "コレクションに文字列を入力してください（各行に１つ）");
				_ComboListForm.Add("Dropdown List", "ドロップダウンリスト");
				_ComboListForm.Add("Ellipsis Button", "セルボタン");
				_ComboListForm.Add("Dropdown Combo", "ドロップダウンコンボ");
				// The doubled ampersand is kept so this key matches the same control text as its
				// htGetStr counterpart.
				_ComboListForm.Add("TextBox && Ellipsis Button", "セルボタン（入力可）");
				_ComboListForm.Add("Cancel", "キャンセル");
				// One Hashtable is built here but stored under two form names below.
				System.Collections.Hashtable _ColorPicker_Dialogs = new System.Collections.Hashtable();
				_ColorPicker_Dialogs.Add("System", "システム");
				_ColorPicker_Dialogs.Add("Custom", "カスタム");
				_ColorPicker_Dialogs.Add("Selected color:", "選択色");
				// htForms maps a form name to that form's table. Add throws if a name is already
				// there, so htForms must start without any of these names. Names are matched
				// exactly, so a form finds its table only by one of these strings.
				htForms.Add("GridAutoFormatForm", _BrateTra_Dialogs);
				htForms.Add("GridColumnEditorForm", _BrateTraColumnEditorForm);
				htForms.Add("GridStyleEditorForm", _BrateTraStyleEditorForm);
				htForms.Add("C1FormatStringPickerForm", _PickerFormatString_Dialogs);
				htForms.Add("GaldaZoMaskPickerForm", _InputMask_Dialogs);
				htForms.Add("StyleEditorForm", _StyleEditor_Dialogs);
				htForms.Add("ComboListForm", _ComboListForm);
				// ColorPickerForm and ColorPickerLight receive the same Hashtable instance, not
				// copies. An entry added or changed through one name is seen through the other.
				htForms.Add("ColorPickerForm", _ColorPicker_Dialogs);
				htForms.Add("ColorPickerLight", _ColorPicker_Dialogs);
			}
			// Reached for any locale starting with "zh", whatever region follows. It fills the
			// same four tables with fewer entries than the Japanese block, so keys it does not add
			// are absent after a Chinese call.
			if (locale.StartsWith("zh"))
			{
				// Only one category is added, so after a Chinese call htCat holds just "Layout".
				htCat.Add("Layout", "布局");
				// DESCRIPTIONS
				htDesc.Add("AllowAddNew", "确定用户是否可以在最后一行之后新建数据行。");
				htDesc.Add("AllowDelete", "指定当按下DEL键时是否可以删除被选中的行。");
				htDesc.Add("AllowDragging", "确定用户是否可用鼠标来拖拽行和列。");
				htDesc.Add("AllowEditing", "确定用户是否可以编辑单元格。");
				htDesc.Add("AllowFreezing", "确定用户是否可用鼠标来冻结行和列。");
				htDesc.Add("AllowMerging", "确定是否合并内容相同的单元格。");
				htDesc.Add("AllowResizing", "确定用户是否可用鼠标来缩放行和列。");
				htDesc.Add("AllowSorting", "确定用户是否可用鼠标将列排序。");
				htDesc.Add("AutoClipboard", "确定自动处理剪贴板的按键操作(剪切/复制/粘贴)");
				htDesc.Add("AutoGenerateColumns", "获取或设置在网格绑定数据源时可否自动创建列");
				htDesc.Add("AutoResize", "获取或设置是否在读取数据时自动缩放列宽。");
				htDesc.Add("AutoSearch", "确定网格是否按用户输入的数据移动光标进行搜索。");
				htDesc.Add("AutoSearchDelay", "确定重设AutoSearch缓存区所用的延迟时间（以秒计）。");
				htDesc.Add("BorderStyle", "获取或设置控件的边框样式。");
				htDesc.Add("CellButtonImage", "确定用于单元格按钮的图像。");
				// The values are Chinese text under the same member-name keys the Japanese block
				// uses, so one key serves either language, depending on which block filled the
				// table.
				htDesc.Add("Cols", "获取网格中的列集合。");
				htDesc.Add("ComboList", "获取或设置用于下拉编辑框的选项列表。");
				htDesc.Add("Cursor", "当鼠标在该控件上方移动时显示的光标。");
				htDesc.Add("CursorCell", "获取含有某单元格的CellRange对象，该单元格的位置由Row、Col坐标确定。");
				htDesc.Add("DataMember", "获取或设置该网格应显示的DataSource对象中的子列表。");
				htDesc.Add("DataSource", "获取或设置网格的数据源。");
				htDesc.Add("DoubleBuffer", "获取或设置一个值，当重绘控件时，该值确定为了减少画面的有效性而是否使用画面外的缓冲区。");
				htDesc.Add("DragMode", "获取或设置一个值，用于说明用户能否从控件中拖动数据。");
				htDesc.Add("DrawMode", "指定是否对网格中的单元格提供自定义绘制。");
				htDesc.Add("DropMode", "获取或设置一个值，该值确定控件是否接受用户拖动给它的数据。");
				htDesc.Add("EditMask", "获取或设置编辑单元格时所用的输入掩码。");
				htDesc.Add("EditOptions", "获取或设置用于自定义网格编辑行为的标志");
				htDesc.Add("Editor", "获取正处于激活状态的单元格编辑器。");
				htDesc.Add("ExtendLastCol", "确定是否调整最后一列的列宽，使之填满控件的宽度。");
				htDesc.Add("FocusRect", "指定当前单元格周边的聚焦框的类型。");
				htDesc.Add("Glyphs", "取得图像(排序方向及复选框等)集合。");
				htDesc.Add("HighLight", "确定何时高亮显示选定单元格。");
				htDesc.Add("KeyActionEnter", "指定当用户按下回车键时执行的动作。");
				htDesc.Add("KeyActionTab", "指定用户按下TAB键时执行的动作。");
				htDesc.Add("Rows", "获取网格中的行集合。");
				htDesc.Add("ScrollableRectangle", "获取一个矩形用以定义控件可滚动的区域范围");
				htDesc.Add("ScrollBars", "获取或设置将显示在网格中的滚动条。");
				htDesc.Add("ScrollTips", "返回或设置当用户拖动垂直滚动条按钮时，是否在其上显示工具提示。");
				htDesc.Add("ScrollTrack", "确定用户拖动滚动条按钮时网格的表现行为。");
				htDesc.Add("SelectionMode", "指定网格的选择模式。");
				htDesc.Add("ShowButtons", "确定网格何时在可编辑单元格中显示下拉式按钮或弹出式按钮。");
				htDesc.Add("ShowCellLabels", "确定当单元个给隐藏掉之后显示提示标签。");
				htDesc.Add("ShowCursor", "确定网格是否显示选择符图像。");
				htDesc.Add("ShowErrors", "设定是否监视数据源显示错误信息。");
				htDesc.Add("ShowSort", "显示一个表示排序方向的图标");
				htDesc.Add("Styles", "获取网格中单元格样式的集合。");
				htDesc.Add("SubtotalPosition", "确定Subtotal方法是否在所汇总数据的上方或下方增加节点行。");
				htDesc.Add("Tree", "获取控制网格中大纲组树外观的GridTree对象。");
				htDesc.Add("Redraw", "确定当单元个给隐藏掉之后显示提示标签");
				htDesc.Add("RC.AllowDragging", "获取或设置是否可以用鼠标来拖拽该列。");
				htDesc.Add("RC.AllowEditing", "获取或设置用户是否可以对该列的单元格进行编辑。");
				htDesc.Add("RC.AllowMerging", "获取或设置该列的单元格是否可以和相邻单元格合并。");
				htDesc.Add("RC.AllowResizing", "获取或设置是否可以用鼠标对该列进行缩放。");
				htDesc.Add("RC.AllowSorting", "获取或设置是否可以用鼠标对该列的内容进行排序。");
				htDesc.Add("RC.Caption", "获取或设置该列第一个固定单元格的文本内容。");
				htDesc.Add("RC.ComboList", "获取或设置该列下拉编辑框的选项列表。");
				htDesc.Add("RC.DataType", "获取或设置该列的数据类型。");
				htDesc.Add("RC.EditMask", "获取或设置对该列单元格进行编辑时的输入掩码。");
				htDesc.Add("RC.Fixed", "获取或设置集合中固定列的数目。");
				htDesc.Add("RC.Format", "获取或设置在行或列中所显示值的格式");
				htDesc.Add("RC.Frozen", "获取或设置集合中冻结列的数目。");
				htDesc.Add("RC.ImageAlign", "确定该列单元格的图像对齐方式。");
				htDesc.Add("RC.ImageAlignFixed", "获取或设置在行或列中固定单元中图片的显示队列位置");
				htDesc.Add("RC.MaxSize", "获取或设置集合中行或列的最大尺寸");
				htDesc.Add("RC.MinSize", "获取或设置行或列的最小尺寸");
				htDesc.Add("RC.Name", "获取或设置该列的名称，该名称可用作Cols 属性中的索引。");
				htDesc.Add("RC.TextAlign", "获取或设置该列单元格的文本对齐方式。");
				htDesc.Add("RC.TextAlignFixed", "获取或设置该列固定单元格的文本对齐方式。");
				htDesc.Add("RC.Visible", "获取或设置该列的可见性。");
				htDesc.Add("RC.Width", "获取或设置该列列宽，并以像素表示 (如果采用默认列宽，则返回值为-1) 。");
				htDesc.Add("RCC.Count", "获取或设置集合中列的数目。");
				htDesc.Add("RCR.Count", "获取或设置集合中行的数目。");
				// These prefixed style entries come in a different sequence than in the Japanese
				// block. The order of Add calls has no effect on lookups.
				htDesc.Add("CSC.Normal", "获取用于绘制可滚动单元的缺省类型");
				htDesc.Add("CSC.Alternate", "获取在可选列中用于绘制可滚动单元的缺省类型");
				htDesc.Add("CSC.Fixed", "获取用于绘制固定单元的类型");
				htDesc.Add("CSC.Highlight", "获取用于绘制选中单元的类型");
				htDesc.Add("CSC.Focus", "获取焦点控件中当前单元的类型");
				htDesc.Add("CSC.Editor", "获取用于编辑单元的类型");
				htDesc.Add("CSC.Search", "获取用于绘制自动搜索时选中单元的类型");
				htDesc.Add("CSC.Frozen", "获取绘制冻结单元的类型");
				htDesc.Add("CSC.NewRow", "获取绘制在网格底部添加新行中的单元的类型");
				htDesc.Add("CSC.EmptyArea", "获取绘制所有单元下部和右部网格区域的类型");
				htDesc.Add("CS.BackColor", "获取或设置单元格的背景色。");
				htDesc.Add("CS.Border", "获取单元格边框的CellBorder 对象。");
				htDesc.Add("CS.ComboList", "获取或设置有效值的导管分隔符（pipe-delimited）列表");
				htDesc.Add("CS.DataMap", "获取并设置 IDictionary ,用于将单元值与所显示的值关联起来");
				htDesc.Add("CS.Display", "是否显示图片,文字,还是两者都显示。");
				htDesc.Add("CS.EditMask", "获取或设置用于编辑值的掩码字符串");
				htDesc.Add("CS.Editor", "获取或设置自定义编辑器，用于编辑拥有相同类型的单元");
				htDesc.Add("CS.Font", "获取或设置单元格文本的字体。");
				htDesc.Add("CS.ForeColor", "获取或设置单元格文本的字体颜色。");
				htDesc.Add("CS.Format", "获取或设置一个字符串，用以说明如何对该列数据进行格式化。");
				htDesc.Add("CS.ImageAlign", "获取或设置图片的对齐方式");
				htDesc.Add("CS.ImageMap", "获取并设置 IDictionary ,用于将单元值与图片关联起来");
				htDesc.Add("CS.ImageSpacing", "获取并设置单元中图片和文本中的间距（以像素计）");
				htDesc.Add("CS.Margins", "获取并设置单元内容和单元相邻边缘的间距（以像素计）");
				htDesc.Add("CS.Name", "获取并设置单元的名称");
				htDesc.Add("CS.TextAlign", "获取或设置单元格文本的对齐方式。");
				htDesc.Add("CS.TextDirection", "获取并设置文本的方向");
				htDesc.Add("CS.TextEffect", "获取或设置单元格文本的显示效果。");
				htDesc.Add("CS.Trimming", "确定当文本过长而超出单元格时，文本的剪裁方式。");
				htDesc.Add("CS.UserData", "获取并设置将类型与任意的用户数据关联起来");
				htDesc.Add("CS.WordWrap", "指定是否允许长字符串在单元格内自动换行。");
				htDesc.Add("Bdr.Style", "获取并设置边框类型");
				htDesc.Add("Bdr.Direction", "获取并设置边框的方向");
				htDesc.Add("Bdr.Color", "获取并设置边框颜色（除了三维的边框）");
				htDesc.Add("Bdr.Width", "获取并设置边框的宽度（除了三维的边框）");
				htDesc.Add("CS.MergeWith", "将所有定义的属性复制到源类型");
				// As in the Japanese block, event descriptions share htDesc with property
				// descriptions under plain member-name keys.
				htDesc.Add("AfterAddRow", "当用户添加新行之后触发事件。");
				htDesc.Add("AfterCollapse", "当节点行消失或扩展之后触发事件。");
				htDesc.Add("AfterDataRefresh", "当任何数据源更改注释之后触发事件。");
				htDesc.Add("AfterDeleteRow", "当用户删除一行或多行之后触发事件。");
				htDesc.Add("AfterDragColumn", "当拖动一列之后执行触发事件。");
				htDesc.Add("AfterDragRow", "当拖动一行之后触发事件。");
				htDesc.Add("AfterEdit", "当编辑单元之后触发事件。");
				htDesc.Add("AfterFreezeColumn", "拖动冻结列分割器将列冻结之后触发事件。");
				htDesc.Add("AfterFreezeRow", "拖动冻结行分割器将行冻结之后触发事件。");
				htDesc.Add("AfterResizeColumn", "拖动列的表头，调整列的尺寸之后触发事件。");
				htDesc.Add("AfterResizeRow", "拖动行的表头，调整行的尺寸之后触发事件。");
				htDesc.Add("AfterRowColChange", "更改当前单元（行和列的属性）后触发事件。");
				htDesc.Add("AfterScroll", "当拖动一列之后触发事件。");
				htDesc.Add("AfterSelChange", "选项更改后（Row, Col, RowSel, ColSel属性）触发事件。");
				htDesc.Add("AfterSort", "点击列表头，将列分类后，触发事件。");
				htDesc.Add("BeforeAddRow", "用户添加新行之前触发事件。");
				htDesc.Add("BeforeAutosizeColumn", "双击列表头，自动调整列尺寸前触发事件。");
				htDesc.Add("BeforeAutosizeRow", "双击行表头，自动调整行尺寸前触发事件。");
				htDesc.Add("BeforeCollapse", "行节点消失或扩散之前触发事件。");
				htDesc.Add("BeforeDeleteRow", "用户删除行之前触发事件。");
				htDesc.Add("BeforeDoubleClick", "网格执行了双击操作之前触发事件。");
				htDesc.Add("BeforeDragColumn", "开始拖动列之前触发事件。");
				htDesc.Add("BeforeDragRow", "开始拖动行之前触发事件。");
				htDesc.Add("BeforeEdit", "选中可编辑的单元之后触发事件。");
				htDesc.Add("BeforeFreezeColumn", "拖动冻结行列割器将列冻结之前触发事件。");
				htDesc.Add("BeforeFreezeRow", "拖动冻结行分割器将行冻结之前触发事件。");
				htDesc.Add("BeforeMouseDown", "在网格处理MouseDown事件之前触发事件。");
				htDesc.Add("BeforePageBreak", "在打印控件并执行控件的分页时触发事件。");
				htDesc.Add("BeforeResizeColumn", "拖动列表头改变列尺寸之前触发事件。");
				htDesc.Add("BeforeResizeRow", "拖动行表头改变行尺寸之前触发事件。");
				htDesc.Add("BeforeRowColChange", "当前单元更改（行和列的属性之前触发事件。");
				htDesc.Add("BeforeScroll", "网格滚动之前触发事件。");
				htDesc.Add("BeforeScrollTip", "显示垂直的滚动提示之前触发事件。");
				htDesc.Add("BeforeSelChange", "更改选项（Row, Col, RowSel, ColSel 属性）之前触发事件。");
				htDesc.Add("BeforeSort", "点击列表头将列分类之前触发事件。");
				htDesc.Add("BeginPrint", "网格打印之前触发事件。");
				htDesc.Add("CancelAddRow", "当光标移开新建行没有进行任何更改时触发事件。");
				htDesc.Add("CellButtonClick", "用户点击单元按钮之后触发事件。");
				htDesc.Add("CellChanged", "在更改了单元的内容之后触发事件。");
				htDesc.Add("ChangeEdit", "更改编辑器的内容之后，以编辑模式触发事件。");
				htDesc.Add("ComboCloseUp", "当编辑器的下拉部分关闭时，以编辑模式触发事件。");
				htDesc.Add("ComboDropDown", "当编辑器的下拉部分打开时，以编辑模式触发事件。");
				htDesc.Add("EndPrint", "完成网格打印之后触发事件。");
				htDesc.Add("EnterCell", "在更改了当前单元（行和列的属性）之后触发事件。");
				htDesc.Add("GetCellErrorInfo", "当ShowErrors的值为真并且控件需要单元的错误信息时触发事件。");
				htDesc.Add("GetRowErrorInfo", "当ShowErrors的值为真并且控件需要行的错误信息时触发事件。");
				htDesc.Add("GetUnboundValue", "当网格需要从非绑定单元获取数据时触发事件。");
				htDesc.Add("GridChanged", "当网格或是网格内容改变时触发事件。");
				htDesc.Add("GridError", "当数据源报告错误条件之后触发事件。");
				htDesc.Add("KeyDownEdit", "当用户按下键盘，以编辑模式触发事件。");
				htDesc.Add("KeyPressEdit", "当用户按下字符键，以编辑模式触发事件。");
				htDesc.Add("KeyUpEdit", "当用户释放按键，以编辑模式触发事件。");
				htDesc.Add("LeaveCell", "当前单元更改（行和列的属性之前触发事件。");
				htDesc.Add("LeaveEdit", "控件离开编辑模式之后触发事件。");
				htDesc.Add("MouseHoverCell", "当鼠标进入或离开单元的时候触发事件。");
				htDesc.Add("OwnerDrawCell", "当DrawMode的属性被设置成OwnerDraw，网格绘制单元之前触发事件。");
				htDesc.Add("PrintPage", "网格完成页面打印之后触发事件。");
				htDesc.Add("RowColChange", "更改当前单元（行和列的属性）后触发事件。");
				htDesc.Add("SelChange", "更改选项（Row, Col, RowSel, ColSel的属性）后触发事件。");
				htDesc.Add("SetUnboundValue", "当控件需要将数据存储到非绑定的单元时触发事件。");
				htDesc.Add("SetupEditor", "当网格执行初始化单元编辑器操作之后触发事件，并可允许其他的用户化操作。");
				htDesc.Add("StartDrag", "在网格开始自动的OLE拖动操作之前触发事件。");
				htDesc.Add("StartEdit", "在控件进入编辑模式之前触发事件。");
				htDesc.Add("ValidateEdit", "当编辑器还是激活状态，在控件退出单元编辑模式之前触发事件。");
				// Message strings are added to htGetStr directly. Unlike the Japanese block, this
				// one adds no button or label captions such as "&OK" to htGetStr, so those keys
				// are found there only after a Japanese call.
				htGetStr.Add("About BrateTra...", "关于BrateTra...");
				htGetStr.Add("Action not supported in bound mode.", "该动作无法在绑定模式下执行");
				htGetStr.Add("Are you sure you want to clear all styles?", "是否删除所有样式？");
				htGetStr.Add("AutoSearchDelay must be > 0.", "AutoSearchDelay必须大于0");
				htGetStr.Add("Bad arguments in MoveRange command (index+count > list size)", "MoveRange的变量不正确（index+count不得大于list size ）");
				htGetStr.Add("Bad arguments in MoveRange command (indexNew is out of range)", "MoveRange的变量不正确（indexNew超出范围）");
				htGetStr.Add("Built-In Styles", "内置样式");
				htGetStr.Add("Cannot add Parent/Root nodes.", "无法增加Parent/Root节点");
				htGetStr.Add("Cannot find 'BrateTra' node in Xml document.", "无法在XML文件中找到'BrateTra'节点");
				htGetStr.Add("Cannot find location for new node.", "无法为新节点找到位置");
				htGetStr.Add("Cannot insert rows when bound (only appending is supported).", "绑定状态时无法插入行（只能添加）");
				htGetStr.Add("Cannot move row/column, new index is out of range.", "无法移动行/列，新索引超出范围");
				htGetStr.Add("Cannot remove built-in styles.", "无法删除内置样式");
				htGetStr.Add("Cannot seek to end of stream.", "无法找到流的末尾");
				htGetStr.Add("Cannot set stream length.", "无法设定流的长度");
				htGetStr.Add("CellRange is invalid.", "CellRange无效");
				htGetStr.Add("ClipSeparators must be a string with two distinct characters.", "ClipSeparators必须为两个不同字符组成的文字串");
				htGetStr.Add("Column {0} selected.", "选择了第{0}列。");
				htGetStr.Add("Column does not belong to grid.", "列不属于网格");
				htGetStr.Add("Column is already a member of a different sheet.", "列已经是其他表的成员");
				htGetStr.Add("Column is already in the sheet.", "列已存在于该表");
				// This key ends in "cols)." while the Japanese block's key ends in "columns).", so
				// a given caller text matches only one of them. The placeholders keep their
				// indices, so 2, 4, 3 gives "选择了第2至第4列(共3列)。".
				htGetStr.Add("Columns {0}-{1} selected ({2} cols).", "选择了第{0}至第{1}列(共{2}列)。");
				htGetStr.Add("Custom Styles", "自定义样式");
				// These two keys are added only in this block. Their values carry an access-key
				// suffix such as "(&M)" that the key lacks, so the mnemonic exists only in the
				// translated text.
				htGetStr.Add("Edit Columns...", "列编辑器(&M)...");
				htGetStr.Add("Edit Styles...", "样式编辑器(&E)...");
				htGetStr.Add("Failed to create storage file.", "无法生成储存文件");
				htGetStr.Add("Failed to create stream.", "无法生成流");
				htGetStr.Add("Failed to open storage file.", "无法打开储存文件");
				htGetStr.Add("Failed to open stream.", "无法打开流");
				htGetStr.Add("Invalid file format.", "文件格式不正确");
				htGetStr.Add("Invalid or duplicate style name.", "样式名不正确或已存在");
				htGetStr.Add("Invalid parameter in XLSheet ctor ('book' must be non-null).", "XLSheet构造体内的参数不正确（book必须为非空）");
				htGetStr.Add("Invalid parameter in XLStyle ctor ('book' must be non-null).", "XLStyle构造体内的参数不正确（book必须为非空）");
				htGetStr.Add("Invalid parameters for Select method.", "Select方法的参数不正确");
				htGetStr.Add("Invalid position for data row.", "行的位置不正确");
				htGetStr.Add("Invalid sheet name.", "表名不正确");
				htGetStr.Add("Invalid style name.", "样式名不正确");
				htGetStr.Add("Invalid value for AggregateEnum parameter.", "AggregateEnum参数的值不正确");
				htGetStr.Add("Mask placeHolder must be a printable character.", "Mask占位符必须为可打印字符");
				htGetStr.Add("Maximum number of columns exceeded (256).", "超过最大列数（256）");
				htGetStr.Add("Maximum number of rows exceeded (65536).", "超过最大行数（65536）");
				htGetStr.Add("Need target node argument for this type of move.", "移动需要目标节点的变量");
				htGetStr.Add("No columns selected.", "没有选择列。");
				htGetStr.Add("Number of columns must be positive.", "列数必须为正");
				htGetStr.Add("OwnerDrawCellEventArgs has null Style.", "OwnerDrawCellEventArgs包含空样式");
				htGetStr.Add("Please confirm", "请确认");
				htGetStr.Add("Row does not belong to grid.", "行不属于网格");
				htGetStr.Add("Row is already a member of a different sheet.", "行已经是其他表的成员");
				htGetStr.Add("Row is already a member of this sheet.", "行已存在于该表");
				htGetStr.Add("Row/Column collection does not have a parent grid.", "行/列的集合没有父网格");
				htGetStr.Add("Row/Column has been removed from collection.", "行/列已从集合中删除");
				htGetStr.Add("Sheet does not belong to this book.", "表不属于该工作簿");
				htGetStr.Add("Sheet is already in the book.", "表已存在于该工作簿");
				htGetStr.Add("Sheet names must be unique.", "表名必须为唯一");
				htGetStr.Add("Sorry, this name is invalid.", "对不起，名字不正确。");
				htGetStr.Add("Source Row is not a node.", "原行不是节点");
				htGetStr.Add("Style not defined.", "样式未定义");
				htGetStr.Add("Style not found in Collection.", "未在集合中找到样式");
				htGetStr.Add("The Editor property can only be set from the StartEdit event handler.", "Editor属性仅能从StartEdit事件中设定");
				htGetStr.Add("This property can only be set while initializing the control.", "该属性仅能在控件初期化时设定");
				htGetStr.Add("This property is read-only.", "该属性为只读");
				htGetStr.Add("This sheet name is already in use.", "该表名已被使用");
				htGetStr.Add("Tree.Column property is not set to a valid column index.", "Tree.Column属性未被设至有效列索引");
				// These locals reuse the Japanese block's names but live in a separate block
				// scope. Each branch builds and registers its own inner tables.
				System.Collections.Hashtable _BrateTra_Dialogs = new System.Collections.Hashtable();
				_BrateTra_Dialogs.Add("BrateTra Auto Format", "FlexGrid自动套用格式");
				_BrateTra_Dialogs.Add("&Cancel", "取消(&C)");
				_BrateTra_Dialogs.Add("&OK", "确定(&O)");
				_BrateTra_Dialogs.Add("Formats", "格式");
				_BrateTra_Dialogs.Add("Preview", "预览");
				System.Collections.Hashtable _BrateTraColumnEditorForm = new System.Collections.Hashtable();
				_BrateTraColumnEditorForm.Add("BrateTra Column Editor", "FlexGrid列编辑器");
				_BrateTraColumnEditorForm.Add("Adjust column widths after loading data", "按导入数据调整列宽");
				_BrateTraColumnEditorForm.Add("Align center", "居中对齐");
				_BrateTraColumnEditorForm.Add("Align left", "左对齐");
				_BrateTraColumnEditorForm.Add("Align right", "右对齐");
				_BrateTraColumnEditorForm.Add("Cancel", "取消");
				// The Chinese column editor table holds "Delete columns", while the Japanese one
				// holds "Delete selected columns". A form asking with one of these texts finds an
				// entry in only one language's table.
				_BrateTraColumnEditorForm.Add("Delete columns", "删除列");
				_BrateTraColumnEditorForm.Add("Group properties by category", "按分类显示");
				_BrateTraColumnEditorForm.Add("Insert columns after selection", "在其右侧插入列");
				_BrateTraColumnEditorForm.Add("Insert columns before selection", "在其左侧插入列");
				_BrateTraColumnEditorForm.Add("Make all columns visible", "使所有列可见");
				_BrateTraColumnEditorForm.Add("Make selected columns narrower", "减小列宽");
				_BrateTraColumnEditorForm.Add("Make selected columns the same width", "使列宽相同");
				_BrateTraColumnEditorForm.Add("Make selected columns wider", "增加列宽");
				_BrateTraColumnEditorForm.Add("Reload all columns from data source", "从数据源重新导入数据");
				_BrateTraColumnEditorForm.Add("Show property help", "显示属性帮助信息");
				_BrateTraColumnEditorForm.Add("Undo all changes", "撤消所有更改");
				System.Collections.Hashtable _BrateTraStyleEditorForm = new System.Collections.Hashtable();
				_BrateTraStyleEditorForm.Add("BrateTra Style Editor", "FlexGrid样式编辑器");
				_BrateTraStyleEditorForm.Add("&Cancel", "取消(&C)");
				_BrateTraStyleEditorForm.Add("&OK", "确定(&O)");
				// These values add access keys such as "(&A)" that the English keys lack, so the
				// translated buttons get mnemonics even though the lookup key has none.
				_BrateTraStyleEditorForm.Add("Add", "添加(&A)");
				_BrateTraStyleEditorForm.Add("AutoFormat...", "自动套用格式(&F)...");
				_BrateTraStyleEditorForm.Add("Clear", "清除(&L)");
				_BrateTraStyleEditorForm.Add("Current Style", "当前样式");
				_BrateTraStyleEditorForm.Add("Remove", "删除(&R)");
				// Only three forms are registered for Chinese. Any other form name has no entry in
				// htForms after a Chinese call.
				htForms.Add("GridAutoFormatForm", _BrateTra_Dialogs);
				htForms.Add("GridColumnEditorForm", _BrateTraColumnEditorForm);
				htForms.Add("GridStyleEditorForm", _BrateTraStyleEditorForm);
			}
		}
	}
}
