/*
 * Fills lookup tables supplied by the caller with Japanese text, each entry keyed by the English
 * text it replaces, and does so only when the given culture name begins with "ja". The single
 * static method writes four kinds of entry: property descriptions, property category names,
 * general user-interface strings (captions, messages, tooltips and composite format strings), and
 * per-form tables that map the English captions of a dialog's controls to Japanese. Nothing is
 * returned, so the caller reads the results back out of the same Hashtable objects it passed in. A
 * lookup finds an entry only by the exact English key text added here.
 */
using System;
using System.Collections;

namespace PrintPreview.Util.Localization
{
	/// <summary>
	/// Declares no fields: its one static method writes only into tables handed to it, so it keeps
	/// no state between calls.
	/// </summary>
	internal class JapaneseResources
	{
		/// <summary>
		/// Preconditions: cultureName must not be null, since StartsWith is called on it before
		/// anything else. When the culture matches, all four tables must be non-null and must not
		/// already hold any of these keys, because Hashtable.Add throws ArgumentException on a
		/// duplicate key. Calling this twice with the same tables therefore throws at the first
		/// description. With a non-Japanese culture nothing is touched, so null tables then pass
		/// without error.
		/// </summary>
		internal static void AddJapaneseTranslations(Hashtable descriptionTable, Hashtable categoryTable, Hashtable stringTable, Hashtable formTable, string cultureName)
		{
			// The locals only give the parameters shorter names. Hashtable is a reference type, so
			// every Add below changes the caller's own table objects, not copies.
			Hashtable descriptions = descriptionTable, categories = categoryTable, strings = stringTable, forms = formTable;
			// String.StartsWith(string) compares under the current culture, so "ja" and "ja-JP"
			// both pass. "en-US" or an empty name skips this block and the two below it.
			if (cultureName.StartsWith("ja"))
			{
				// Description keys are whole English sentences or phrases, trailing period
				// included where present. "Controls whether the toolbar is visible." and the same
				// text without its period would therefore be two different keys.
				descriptions.Add("Alignment of the navigation tab control", "ナビゲーションタブコントロールの表示位置を取得または設定します。");

				descriptions.Add("Appearance of the navigation tab control", "ナビゲーションタブコントロールの外観を取得または設定します。");

				descriptions.Add("Background color of the navigation/outline pane", "アウトラインペインの背景色を取得または設定します。");

				descriptions.Add("Background color of the navigation/thumbnails pane", "サムネイルペインの背景色を取得または設定します。");

				descriptions.Add("Background color of the splitter", "スプリッタの背景色を取得または設定します。");

				descriptions.Add("Border style of the navigation/outline tab", "アウトラインタブの境界線スタイルを取得または設定します。");

				descriptions.Add("Border style of the navigation/thumbnails tab", "サムネイルタブの境界線スタイルを取得または設定します。");

				descriptions.Add("Border style of the splitter", "スプリッタの境界線スタイルを取得または設定します。");

				// Single-word keys such as this one share the table with long sentence keys. Keys
				// only need to be unique; no common form is required.
				descriptions.Add("Color", "色");

				descriptions.Add("Context menu of the navigation tab control", "ナビゲーションタブコントロールのコンテキストメニューを取得または設定します。");

				descriptions.Add("Context menu of the navigation/outline pane", "アウトラインペインのコンテキストメニューを取得または設定します。");

				descriptions.Add("Context menu of the navigation/thumbnails pane", "サムネイルペインのコンテキストメニューを取得または設定します。");

				descriptions.Add("Context menu of the splitter", "スプリッタに関連付けられたショートカットメニューを取得または設定します。");

				descriptions.Add("Controls hot tracking of the navigation tabs", "ナビゲーションタブのホットトラッキングを制御します。");

				descriptions.Add("Controls text alignment in the toolbar.", "ツールバー内のテキストの表示位置を取得または設定します。");

				descriptions.Add("Controls the docking of the navigation tab control", "ナビゲーションタブコントロールがドッキングする場所を制御します。");

				descriptions.Add("Controls the docking of the status bar.", "ステータスバーがドッキングする場所を制御します。");

				descriptions.Add("Controls the docking of the toolbar.", "ツールバーがドッキングする場所を制御します。");

				descriptions.Add("Controls the presence of drop down arrows in the toolbar.", "ツールバーにドロップダウン矢印を表示するかどうかを取得または設定します。");

				// Key text must match the English text character for character as it stands,
				// spelling included. Any edit to a key here, even to one letter, changes which
				// lookup can find the Japanese value.
				descriptions.Add("Controls the presense of toolbar divider.", "ツールバーに分割線を表示するかどうかを取得または設定します。");

				descriptions.Add("Controls whether the navigation pane is a tab stop.", "ナビゲーションバーで、フォーカスを移動するのに[TAB]キーを使用できるかどうかを取得または設定します。");

				descriptions.Add("Controls whether the navigation pane is visible.", "ナビゲーションバーを表示するかどうかを取得または設定します。");

				descriptions.Add("Controls whether the navigation tab control is enabled.", "ナビゲーションタブコントロールが有効かどうかを取得または設定します。");

				descriptions.Add("Controls whether the status bar is a tab stop.", "ステータスバーで、フォーカスを移動するのに[TAB]キーを使用できるかどうかを取得または設定します。");

				descriptions.Add("Controls whether the status bar is enabled.", "ステータスバーが有効かどうかを取得または設定します。");

				descriptions.Add("Controls whether the status bar is visible.", "ステータスバーを表示するかどうかを取得または設定します。");

				descriptions.Add("Controls whether the toolbar is enabled.", "ツールバーが有効かどうかを取得または設定します。");

				descriptions.Add("Controls whether the toolbar is visible.", "ツールバーを表示するかどうかを取得または設定します。");

				descriptions.Add("Controls whether the toolbar is wrappable.", "ツールバーが折り返し可能かどうかを取得または設定します。");

				descriptions.Add("Controls whether the toolbar shows tooltips.", "ツールバーでツールチップを表示するかどうかを取得または設定します。");

				descriptions.Add("Cursor of the navigation/outline pane", "マウスポインタがアウトラインペイン上を通過したときに表示されるカーソルを取得または設定します。");

				descriptions.Add("Cursor of the navigation/thumbnails pane", "マウスポインタがサムネイルペイン上を通過したときに表示されるカーソルを取得または設定します。");

				// The value keeps the event name MouseHover in Latin letters and states the unit
				// as milliseconds, so a setting of 500 means half a second in either language.
				descriptions.Add("Delay (in milliseconds) after which a mouse hover event is fired in the preview pane.", "プレビューペイン内で MouseHover イベントが発生するまでの遅延時間（ミリ秒単位）を取得または設定します。");

				descriptions.Add("Determines what predefined set of toolbar images is used.", "どの定義済みツールバーイメージセットを使用するかを取得または設定します。");

				descriptions.Add("Determines what tool the mouse is associated with.", "マウスが何のツールに関連付けられているかを取得または設定します。");

				descriptions.Add("Determines whether to reflow the current document after the user has changed the page setup", "ユーザーがページ設定を変更した後で、現在のページをリフローするかどうかを取得または設定します。");

				descriptions.Add("Determines whether zoom in and zoom out buttons are collapsed into one.", "ズームインとズームアウトのボタンを１つにまとめるかどうかを取得または設定します。");

				descriptions.Add("Font of the navigation/outline tab", "アウトラインタブのフォントを取得または設定します。");

				descriptions.Add("Font of the navigation/thumbnails tab", "サムネイルタブのフォントを取得または設定します。");

				descriptions.Add("Foreground color of the navigation/outline pane", "アウトラインペインの描画色を取得または設定します。");

				descriptions.Add("Foreground color of the navigation/thumbnails pane", "サムネイルペインの描画色を取得または設定します。");

				// Keys from here on repeat the full "Gets or sets a value indicating..." wording.
				// A shortened key would be a separate entry and would not be found by the long
				// text.
				descriptions.Add("Gets or sets a value indicating whether a scroll bar is added to the control when there is not enough room to display all thumbnails.", "すべてのサムネイルを表示するだけの領域がないときコントロールにスクロールバーを表示するかどうかを取得または設定します。");

				descriptions.Add("Gets or sets a value indicating whether a thumbnail is automatically selected when the mouse pointer remains over the thumbnail for a few seconds.", "マウスポインタがサムネイル上に数秒間残っていたとき、そのサムネイルを自動的に選択するかどうかを取得または設定します。");

				descriptions.Add("Gets or sets a value indicating whether lines are drawn between the outline nodes that are at the root of the outline view.", "アウトラインビューのルートノード間に線を表示するかどうかを取得または設定します。");

				descriptions.Add("Gets or sets a value indicating whether lines are drawn between tree nodes in the outline view.", "アウトラインビュー内のツリーノード間に線を描画するかどうかを取得または設定します。");

				descriptions.Add("Gets or sets a value indicating whether multiple thumbnails can be selected.", "複数のサムネイルを選択できるかどうかを取得または設定します。");

				descriptions.Add("Gets or sets a value indicating whether plus-sign (+) and minus-sign (-) buttons are displayed next to outline nodes that contain child outline nodes.", "親ノードの横にプラス/マイナスボタンを表示するかどうかを取得または設定します。");

				descriptions.Add("Gets or sets a value indicating whether the outline entry takes on the appearance of a hyperlink as the mouse pointer passes over it.", "マウスポインタがアウトラインエントリ上に移動したとき、ハイパーリンクの外観にするかどうかを取得または設定します。");

				descriptions.Add("Gets or sets a value indicating whether the outline view displays scroll bars when they are needed.", "必要に応じてアウトラインビューにスクロールバーを表示するかどうかを取得または設定します。");

				descriptions.Add("Gets or sets a value indicating whether the selected thumbnail in the control remains highlighted when the control loses focus.", "コントロールがフォーカスを失ったときに、選択されているサムネイルの強調表示を行うかどうかを取得または設定します。");

				descriptions.Add("Gets or sets a value indicating whether the selected tree node remains highlighted even when outline view has lost focus.", "コントロールがフォーカスを失ったときに、選択されているアウトラインの強調表示を行うかどうかを取得または設定します。");

				descriptions.Add("Gets or sets a value indicating whether the selection highlight spans the width of the outline.", "選択による強調表示をアウトラインの幅にまで広げるかどうかを示す値を取得または設定します。");

				descriptions.Add("Gets or sets a value indicating whether the user can give the focus to the outline using the TAB key.", "ユーザーによる[TAB]キーの押下で、アウトラインにフォーカスを移すことができるかどうかを示す値を取得または設定します。");

				descriptions.Add("Gets or sets a value indicating whether the user can give the focus to this control using the TAB key.", "ユーザーによる[TAB]キーの押下で、このコントロールにフォーカスを移すことができるかどうかを示す値を取得または設定します。");

				descriptions.Add("Gets or sets the distance to indent each of the outline node levels.", "アウトラインノードレベルごとのインデント量を取得または設定します。");

				descriptions.Add("Gets or sets the height of each node in the outline view.", "アウトラインビューの各ノードの高さを取得または設定します。");

				// These two near-identical keys differ in their closing words, which is enough to
				// make them distinct Hashtable keys. Their values likewise describe the docked
				// edge and the opposite edge.
				descriptions.Add("Gets or sets the minimum distance that must remain between the splitter control and the container edge that the control is docked to.", "スプリッタと、コントロールがドッキングされているコンテナの端の間に入れる必要がある最小の間隔を取得または設定します。");

				descriptions.Add("Gets or sets the minimum distance that must remain between the splitter control and the edge of the opposite side of the container preview control.", "スプリッタとコンテナの反対側の端（または、反対側にドッキングされている最も近いコントロール）の間に入れる必要がある最小の間隔を取得または設定します。");

				descriptions.Add("Gets or sets the tab order of the control within its container.", "このコントロールのタブオーダーを取得または設定します。");

				descriptions.Add("Gets or sets the tab order of the outline within its container.", "アウトラインのタブオーダーを取得または設定します。");

				descriptions.Add("Gets or sets whether page thumbnails are automatically kept arranged.", "サムネイルが自動的に整列されるかどうかを取得または設定します。");

				descriptions.Add("How document pages are scaled in the preview pane.", "ドキュメントページをどのくらいのサイズでプレビューペインに表示するか指定します。");

				descriptions.Add("How many columns of pages are displayed in the preview pane.", "プレビューペインに表示するページの列数を取得または設定します。");

				descriptions.Add("How many rows of pages are displayed in the preview pane.", "プレビューペインに表示するページの行数を取得または設定します。");

				descriptions.Add("How to search for an appropriate drawel when firing mouse events", "マウスイベントを発生させる場合の適切な描画領域を検出する方法を示す値を取得または設定します。");

				// The values keep the boolean name True in Latin letters rather than translating
				// it, matching the English key.
				descriptions.Add("If true, after a mouse zoom has been applied, the mouse is restored to the last tool used.", "True を設定した場合、マウスズームが適用された後、最後に使用したツールにマウスが復帰します。");

				descriptions.Add("If true, the preview control provides its own default keyboard handling.", "True を設定した場合、プレビューコントロールは自身のデフォルトキーボードハンドリングを提供します。");

				descriptions.Add("Gets or sets whether text operations (search and selection) are enabled.", "テキスト操作（検索、選択など）を有効にするかどうかを取得または設定します。");

				descriptions.Add("Indicates whether the document can reflow itself to accomodate different page settings.", "ユーザーが用紙設定を変更した後で、リフローを行うかどうかを指定します。");

				descriptions.Add("Outline view properties", "アウトラインビューのプロパティ");

				descriptions.Add("Properties of the built-in toolbar", "定義済みツールバーのプロパティ");

				descriptions.Add("Properties of the navigation pane", "ナビゲーションバーのプロパティ");

				descriptions.Add("Properties of the preview pane", "プレビューペインのプロパティ");

				descriptions.Add("Properties of the splitter between the preview and the navigation panes", "スプリッタのプロパティ");

				// This key describes a read-only value, and the Japanese ends in 取得します ("gets")
				// without the "or sets" wording used for settable properties.
				descriptions.Add("Returns the total number of pages in the preview document", "プレビュードキュメントのページ総数を取得します。");

				descriptions.Add("Set to True to reset the buttons to default values", "trueを設定すると、プレビューツールバーボタンをデフォルトの設定にリセットします。");

				// These two keys describe the same first page on different bases. If the third
				// page is the first one shown, the 0-based index reads 2 and the 1-based number
				// reads 3. The values keep the distinction and write ０ and １ as full-width digits.
				descriptions.Add("Sets or returns the 0-based index of the first page shown in the preview pane.", "プレビューペインに表示される先頭ページの番号を０から始まる番号で取得または設定します。");

				descriptions.Add("Sets or returns the 1-based number of the first page shown in the preview pane.", "プレビューペインに表示される先頭ページの番号を１から始まる番号で取得または設定します。");

				descriptions.Add("Sets or returns the background color of the preview pane.", "プレビューペインの背景色を取得または設定します。");

				descriptions.Add("Sets or returns the background image of the preview pane.", "プレビューペインの背景イメージを取得または設定します。");

				descriptions.Add("Sets or returns the border style of the preview pane.", "プレビューペインの境界線のスタイルを取得または設定します。");

				descriptions.Add("Sets or returns the busy state of the preview.", "プレビューの状態が処理中であるかどうかを取得または設定します。");

				descriptions.Add("Sets or returns the context menu of the preview pane.", "プレビューペインに関連付けられたショートカットメニューを取得または設定します。");

				descriptions.Add("Sets or returns the context menu of the status bar.", "ステータスバーに関連付けられたショートカットメニューを取得または設定します。");

				descriptions.Add("Sets or returns the context menu of the toolbar.", "ツールバーに関連付けられたショートカットメニューを取得または設定します。");

				descriptions.Add("Sets or returns the default page settings", "デフォルトのページ設定を取得または設定します。");

				descriptions.Add("Sets or returns the navigation tab control cursor", "マウスポインタがナビゲーションタブコントロールの上にあるときに表示されるカーソルを取得または設定します。");

				// The type names C1PrintDocument and PrintDocument are kept verbatim in the value,
				// inside parentheses after the translated sentence.
				descriptions.Add("Sets or returns the preview document (C1PrintDocument or PrintDocument)", "プレビュードキュメントを取得または設定します。 (C1PrintDocument あるいは PrintDocument)");

				descriptions.Add("Sets or returns the printer settings", "プリンタ設定を取得あるいは設定します。");

				descriptions.Add("Sets or returns the status bar cursor.", "マウスポインタがステータスバーの上にあるときに表示されるカーソルを取得または設定します。");

				descriptions.Add("Sets or returns the toolbar cursor.", "マウスポインタがツールバー上を通過したときに表示されるカーソルです。");

				descriptions.Add("Size mode of navigation tabs", "ナビゲーションタブのサイズモードを取得または設定します。");

				descriptions.Add("Splitter cursor", "マウスポインタがスプリッタの上にあるときに表示されるカーソルを取得または設定します。");

				descriptions.Add("Splitter width", "スプリッタの幅を取得または設定します。");

				descriptions.Add("StatusBar", "ステータスバー");

				descriptions.Add("Text of the navigation/outline tab", "アウトラインタブに関連付けられているテキストを取得または設定します。");

				descriptions.Add("Text of the navigation/thumbnails tab", "サムネイルタブに関連付けられているテキストを取得または設定します。");

				descriptions.Add("The background color of the status bar.", "ステータスバーの背景色を取得または設定します。");

				// Keys naming collections and controls follow, usually short noun phrases. The
				// value may be a full sentence even when the key is only a phrase.
				descriptions.Add("The buttons collection", "ツール バーに割り当てられたボタンのコレクションを取得します。");

				descriptions.Add("The C1DocEngine object attached to the preview.", "コントロールによって使用されるドキュメントエンジンを取得または設定します。");

				descriptions.Add("The C1PrintDocument shown by the preview.", "プレビューによって表示される C1PrintDocument オブジェクトを取得または設定します。");

				descriptions.Add("The collection of the preview document pages.", "プレビューするドキュメントページのコレクションを取得します。");

				descriptions.Add("The foreground color of the status bar.", "ステータスバーの前景色を取得または設定します。");

				descriptions.Add("The length of the page thumbnail side", "サムネイルの辺の長さを取得または設定します。");

				// The figures in the key are plain text copied into the value, not read anywhere
				// here. A factor of 10 is 10 × 100 = 1000 percent, and .05 × 100 = 5 percent; the
				// Japanese repeats exactly those numbers.
				descriptions.Add("The maximum allowed zoom factor, 10 (1000%) by default.", "拡大/縮小率の最大値です。デフォルトは 10 (1000%) です。");

				descriptions.Add("The minimum allowed zoom factor, .05 (5%) by default.", "拡大/縮小率の最小値です。デフォルトは .05 (5%) です。");

				descriptions.Add("The name of the preview document.", "ドキュメントに関連付けられている任意の文字列を取得または設定します。");

				// These component keys are noun phrases naming the child controls. Each value
				// pairs the Japanese name with コントロール, except the splitter entry, which is the
				// bare name.
				descriptions.Add("The navigation bar control", "ナビゲーションバー コントロール");

				descriptions.Add("The navigation tab control font", "ナビゲーションバー コントロールのフォント");

				descriptions.Add("The navigation tab control padding", "ナビゲーションバー コントロールのパディング");

				descriptions.Add("The preview pane control", "プレビューペイン コントロール");

				descriptions.Add("The preview status control", "ステータスバー コントロール");

				descriptions.Add("The preview tool bar control", "ツールバー コントロール");

				descriptions.Add("The PrintDocument shown by the preview.", "プレビューによって表示される .NET Framework の PrintDocument を取得または設定します。");

				descriptions.Add("The splitter between the preview pane and the navigation pane", "スプリッタ");

				descriptions.Add("The status text font.", "ステータスバーによって表示されるテキストのフォントを取得または設定します。");

				descriptions.Add("The status text.", "ステータスバーに関連付けられているテキストを取得または設定します。");

				descriptions.Add("The tab index of the navigation pane.", "ナビゲーションペインのタブオーダーを取得または設定します。");

				descriptions.Add("The tab index of the status bar.", "コンテナ内のステータスバーのタブオーダーを取得または設定します。");

				descriptions.Add("The toolbar font.", "ツールバーによって表示されるテキストのフォントを取得または設定します。");

				descriptions.Add("The width of the navigation pane.", "ナビゲーションバーの幅を取得または設定します。");

				// Two zoom scales sit side by side. The percent form takes 100 as actual size and
				// the factor form takes 1, so 150 percent corresponds to a factor of 1.5.
				descriptions.Add("The zoom factor in percent; 100 means pages are shown in actual size.", "百分率による拡大/縮小率です。設定値 100 は、実寸で表示されることを意味します。");

				descriptions.Add("The zoom factor of pages in the preveiw window; 1 means pages are shown in actual size.", "プレビューウィンドウ内のページの拡大/縮小率です。設定値１は、実寸で表示されることを意味します。");

				descriptions.Add("Thumbnails view properties", "サムネイルビューのプロパティ");

				descriptions.Add("Tooltip text of the navigation/outline tab", "アウトラインタブに関連付けられているツールチップテキストを取得または設定します。");

				descriptions.Add("Tooltip text of the navigation/thumbnails tab", "サムネイルタブに関連付けられているツールチップテキストを取得または設定します。");

				descriptions.Add("What to consider drawel boundaries when firing mouse events", "マウスイベントを発生させる場合の描画領域を何と考えるべきか示す値を取得または設定します。");

				descriptions.Add("Whether the navigation/outline pane is enabled", "アウトラインペインがユーザーとの対話に応答できるかどうかを示す値を取得または設定します。");

				descriptions.Add("Whether the navigation/outline tab is visible", "アウトラインタブが表示されているかどうかを示す値を取得または設定します。");

				descriptions.Add("Whether the navigation/thumbnails pane is enabled", "サムネイルペインがユーザーとの対話に応答できるかどうかを示す値を取得または設定します。");

				descriptions.Add("Whether the navigation/thumbnails tab is visible", "サムネイルタブが表示されているかどうかを示す値を取得または設定します。");

				descriptions.Add("Whether the splitter is enabled or not", "スプリッタがユーザーとの対話に応答できるかどうかを示す値を取得または設定します。");

				descriptions.Add("Whether the splitter is visible or not", "スプリッタが表示されているかどうかを示す値を取得または設定します。");

				descriptions.Add("Whether the status bar animates the page icon when the document is busy.", "ドキュメントの処理中に、ステータスバー上のページアイコンをアニメーション表示するかどうかを取得または設定します。");

				descriptions.Add("Whether the status bar shows the page combobox.", "ステータスバーにページコンボボックスを表示するかどうかを示す値を取得または設定します。");

				descriptions.Add("Whether the status bar shows the page icon.", "ステータスバーにページアイコンを表示するかどうかを示す値を取得または設定します。");

				descriptions.Add("Whether the status bar shows the progress bar when the document is busy.", "ドキュメントの処理中に、ステータスバーにプログレスバーを表示するかどうかを取得または設定します。");

				descriptions.Add("Whether the status bar shows the sizing grip.", "サイズ変更グリップをコントロールの右下隅に表示するかどうかを示す値を取得または設定します。");

				descriptions.Add("Whether the status bar shows the zoom combobox.", "ステータスバーにズームコンボボックスを表示するかどうかを示す値を取得または設定します。");

				descriptions.Add("Whether the status bar shows the zoom icon.", "ステータスバーにズームアイコンを表示するかどうかを示す値を取得または設定します。");

				descriptions.Add("Whether to fire mouse events in the preview pane.", "プレビューペイン内でマウスイベントを発生させるかどうか指定します。");

				descriptions.Add("Whether tooltips shown up over navigation tabs", "ツールヒントがある場合に、ナビゲーションタブ上でそれを表示するかどうかを示します。");

				// The list of zoom steps is copied into the value digit for digit, separators
				// included, because it is descriptive text here and is not parsed.
				descriptions.Add("Zoom steps. Default is 0.05, 0.125, 0.25, 0.3333, 0.5, 0.6667, 0.75, 1 1.25, 1.5, 2, 3, 4, 6, 8, 10.", "拡大/縮小率の増減値です。デフォルトは 0.05, 0.125, 0.25, 0.3333, 0.5, 0.6667, 0.75, 1 1.25, 1.5, 2, 3, 4, 6, 8, 10 です。");

				descriptions.Add("Gets or sets the class name of the DocumentInfo dialog form.", "ドキュメント情報ダイアログフォームのクラス名を取得または設定します。");

				descriptions.Add("Gets the array of export options.", "エクスポートオプションの配列を取得します。");

				descriptions.Add("Gets or sets the class name of the find text dialog form.", "テキスト検索ダイアログフォームのクラス名を取得または設定します。");

				// The history-option descriptions from here on cover capacity, the kinds of action
				// saved, drop-down menus and visited documents. Each key is a full sentence that
				// must match exactly.
				descriptions.Add("Specifies the preview history options.", "プレビュー履歴オプションを指定します。");

				descriptions.Add("Gets or sets the maximum number of items stored in the preview history.", "プレビュー履歴に保存する項目の最大数を取得または設定します。");

				descriptions.Add("Gets or sets the value indicating which kinds of actions are saved in the preview history.", "プレビュー履歴に保存されるアクションの種類を示す値を取得または設定します。");

				descriptions.Add("Gets or sets the maximum number of items shown in the history drop down menus.", "履歴ドロップダウンメニューに表示される項目の最大数を取得または設定します。");

				descriptions.Add("Gets or sets the value indicating whether to show the history drop down menus.", "履歴ドロップダインメニューを表示するかどうかを示す値を取得または設定します。");

				descriptions.Add("Gets or sets the value indicating how to store documents in the preview history.", "プレビュー履歴にドキュメントを保存する方法を示す値を取得または設定します。");

				descriptions.Add("Gets or sets the maximum number of stored visited documents.", "閲覧ドキュメントを保存する最大数を取得または設定します。");

				descriptions.Add("Gets or sets the value indicating whether to show the visited documents drop down menu.", "閲覧ドキュメントドロップダウンメニューを表示するかどうかを示す値を取得または設定します。");

				// The member name ToolBarImageSetEnum.Custom and the property name ImageSet appear
				// untranslated in both key and value, so the Japanese description names the same
				// identifiers.
				descriptions.Add("Specifies an ImageList object which is used when ImageSet equals to ToolBarImageSetEnum.Custom.", "ImageSet プロパティが ToolBarImageSetEnum.Custom のときに使用される ImageList オブジェクトを指定します。");

				descriptions.Add("Specifies a highlight ImageList object which is used when ImageSet equals to ToolBarImageSetEnum.Custom.", "ImageSet プロパティが ToolBarImageSetEnum.Custom のときに使用される、強調表示用の ImageList オブジェクトを指定します。");

				descriptions.Add("Gets or sets the class name of the export options dialog form.", "エクスポートオプションダイアログフォームのクラス名を取得または設定します。");

				// C1PrintPreview and FileSave stay in Latin letters in the value, matching the
				// identifiers in the key.
				descriptions.Add("Indicates whether the exporter appears in the default FileSave dialog of C1PrintPreview.", "C1PrintPreview のデフォルトの FileSave ダイアログ内に、エクスポーターを表示するかどうかを示します。");

				descriptions.Add("Sets or returns the value indicating whether to show the options dialog before export.", "エクスポート前にオプションダイアログを表示するかどうかを取得または設定します。");

				descriptions.Add("Gets the array of user interface strings for the preview.", "プレビューのユーザーインタフェース文字列の配列を取得します。");
			}

			// Repeats the same culture test instead of sharing the first block. cultureName is not
			// changed between the tests, so they evaluate alike and the tables are either all
			// filled or all left alone.
			if (cultureName.StartsWith("ja"))
			{
				// Category keys are short labels kept in their own table. "Outline" and
				// "Thumbnails" can therefore also be keys in the strings table without a
				// duplicate-key exception.
				categories.Add("Appearance", "表示");

				categories.Add("Behavior", "動作");

				categories.Add("Layout", "レイアウト");

				categories.Add("Mouse", "マウス");

				categories.Add("Navigation", "操作");

				categories.Add("Outline", "出力");

				categories.Add("PrintPreview", "印刷プレビュー");

				// This category key is a full phrase rather than a one-word label. That works
				// because keys are compared as whole strings of any length.
				categories.Add("Properties of the built-in status bar", "ステータスバーのプロパティ");

				categories.Add("Thumbnails", "サムネイル");
			}

			// General interface strings follow. Many are composite format strings whose {n} slots
			// must survive translation, because the same arguments are later substituted into the
			// Japanese text.
			if (cultureName.StartsWith("ja"))
			{
				// Both key and value carry slots {0} and {1}. Formatting the value with
				// String.Format and the arguments 3 and 10 gives "3 / 10" where the English gives
				// "3 of 10".
				strings.Add("{0} of {1}", "{0} / {1}");

				strings.Add("Actual Size", "実際のサイズ");

				strings.Add("All files (*.*)", "すべてのファイル (*.*)");

				strings.Add("Could not access printer: {0}", "プリンタにアクセスできません: {0}");

				strings.Add("Could not open '{0}'", "'{0}' を開くことができません");

				strings.Add("Could not save '{0}'", "'{0}' を保存することができません");

				strings.Add("Current buttons will be reset to default values. Do you want to continue?", "現在のボタンはデフォルト値に初期化されます。続行しますか？");

				strings.Add("Do you want to reflow the document with new page settings?", "新しいページ設定でドキュメントをリフローしますか？");

				strings.Add("Export error: {0}", "エクスポート エラー: {0}");

				strings.Add("File Open", "ファイルを開く");

				strings.Add("File Save", "ファイルの保存");

				strings.Add("Find Text", "テキストの検索");

				strings.Add("First Page", "最初のページ");

				// Values such as this one use the full-width digit ４ rather than ASCII 4, so
				// comparing the Japanese text against "4" does not match.
				strings.Add("Four Pages", "４ページ");

				strings.Add("Full Page", "ページ全体");

				// The value puts 作成日時 and two spaces before the {0} slot and drops the key's
				// trailing period. Formatting it with a date string gives 作成日時, the spaces, then
				// that text.
				strings.Add("Generated on {0}.", "作成日時:  {0}");

				// #p and #P are not composite-format slots; they pass into the value unchanged.
				// They differ only in letter case, so both must survive any edit to the value.
				strings.Add("Page #p of #P", "ページ #p / #P");

				strings.Add("Hand Tool", "ハンド ツール");

				strings.Add("Help", "ヘルプ");

				strings.Add("Last Page", "最後のページ");

				strings.Add("Loading Data...", "データの読み込み中...");

				strings.Add("Next Page", "次のページ");

				strings.Add("Next View", "次のビュー");

				strings.Add("Outline", "アウトライン");

				strings.Add("Page {0}", "ページ {0}");

				strings.Add("Page Setup", "ページ設定");

				strings.Add("Page Width", "ページ幅");

				strings.Add("Preview", "プレビュー");

				strings.Add("Preview has finished searching the document.", "ドキュメントの検索を完了しました。");

				strings.Add("PreviewToolBar", "プレビュー ツールバー");

				strings.Add("Previous Page", "前のページ");

				strings.Add("Previous View", "前のビュー");

				strings.Add("Print", "印刷");

				strings.Add("Ready", "準備完了");

				strings.Add("Reflow", "リフロー");

				strings.Add("Select Text", "テキストの選択");

				strings.Add("Show Navigation Bar", "ナビゲーションバーの表示");

				// Identifier-like keys such as StatusViewActual work like any other key. A
				// Hashtable key need not be readable English, only identical to the text used for
				// the lookup.
				strings.Add("StatusViewActual", "実際のサイズのステータス表示");

				strings.Add("StatusViewFour", "４ページのステータス表示");

				strings.Add("StatusViewFull", "ページ全体のステータス表示");

				strings.Add("StatusViewTwo", "２ページのステータス表示");

				strings.Add("StatusViewWidth", "ページ幅のステータス表示");

				strings.Add("Stop", "中断");

				strings.Add("This is page {0} of the sample document", "これはサンプルドキュメントの {0} ページです");

				strings.Add("Thumbnails", "サムネイル");

				strings.Add("Two Pages", "２ページ");

				strings.Add("Working...", "処理中...");

				strings.Add("Zoom In", "ズームイン");

				strings.Add("Zoom Out", "ズームアウト");

				strings.Add("Zoom Out Tool", "ズームアウト ツール");

				strings.Add("Zoom In Tool", "ズーム ツール");

				// The slot moves to the front in the value. Formatting with a product name X gives
				// "Xのバージョン情報..." where the English gives "About X ...".
				strings.Add("About {0} ...", "{0}のバージョン情報...");

				strings.Add("Document information", "ドキュメント情報");

				strings.Add("Open {0}", "{0} を開く");

				strings.Add("Jump to {0}", "{0} へジャンプ");

				// The value keeps the {0:P0} specifier, so a zoom factor of 1.5 still renders as
				// 150 percent with no decimals, following the formatting culture's percent
				// pattern, and then へズーム.
				strings.Add("Zoom to {0:P0}", "{0:P0} へズーム");

				strings.Add("Scroll", "スクロール");

				strings.Add("Text search", "テキスト検索");

				strings.Add("Document{0}", "ドキュメント{0}");

				strings.Add("{0} (reflow)", "{0} （リフロー）");

				// This key differs from "Actual Size" only in letter case, as do the four keys
				// below from their capitalised forms. Both spellings fit only because a Hashtable
				// compares keys case-sensitively by default; a table built with a case-insensitive
				// comparer would throw ArgumentException here.
				strings.Add("Actual size", "実際のサイズ");

				strings.Add("Full page", "ページ全体");

				strings.Add("Page width", "ページ幅");

				strings.Add("Two pages", "２ページ");

				strings.Add("Four pages", "４ページ");

				strings.Add("{0} must inherit from {1}.", "{0} は {1} から継承されなければいけません。");

				// The value reorders the slots, and String.Format places arguments by index, not
				// position. With the arguments "A" and "B" it yields "B タイプの A を作成できません", where
				// the English gives "Could not create A of type B."
				strings.Add("Could not create {0} of type {1}.", "{1} タイプの {0} を作成できません。");

				strings.Add("FindText form class", "FindText フォームクラス");

				strings.Add("FindText form", "FindText フォーム");

				// These history-action keys end in a period. "Scroll." and "Text search." are
				// therefore separate keys from "Scroll" and "Text search" above, and they carry
				// their own Japanese values ending in 。.
				strings.Add("No actions are saved.", "アクションは保存されていません。");

				strings.Add("Change of start page.", "スタートページの変更。");

				strings.Add("Hyperlink jump.", "ハイパーリンクジャンプ。");

				strings.Add("Zoom.", "ズーム。");

				strings.Add("Scroll.", "スクロール。");

				strings.Add("Text search.", "テキスト検索。");

				strings.Add("Open document.", "ドキュメントを開く。");

				strings.Add("All actions are saved.", "すべてのアクションは保存されました。");

				// From here the keys are English explanations of other entries. The escaped quotes
				// (\") are real characters in the key, so a lookup must include the quotation
				// marks exactly.
				strings.Add("Caption for the preview dialogs (\"Preview\").", "プレビューダイアログのキャプション（\"プレビュー\"）です。");

				strings.Add("Text of the \"Do you want to reflow the document with new page settings?\" question.", "\"新しいページ設定でドキュメントをリフローしますか？\" 問い合わせのテキストです。");

				strings.Add("The \"Preview has finished searching the document.\" message.", "\"ドキュメントの検索を完了しました。\" メッセージです。");

				strings.Add("The \"All files (*.*)\" string.", "\"すべてのファイル (*.*)\" 文字列です。");

				// The braces in this key and value belong to the example text inside the sentence.
				// They are part of the key, so the whole sentence, braces included, must match.
				strings.Add("Format used to list a file type in file dialogs: \"{0} (*.{1})\" where {0} is type name and {1} is extension.", "ファイルダイアログ内でファイルタイプをリスト化するのに使用される書式（\"{0} (*.{1})\"）です。 {0} はタイプ名で、{1} は拡張子です。");

				strings.Add("The \"Could not open '{0}'\" file error message.", "\"'{0}' を開くことができません\" ファイルエラーメッセージです。");

				strings.Add("The \"Could not save '{0}'\" file error message.", "\"'{0}' を保存することができません\" ファイルエラーメッセージです。");

				strings.Add("The \"Export error: {0}\" export error message.", "\"エクスポート エラー: {0}\" エクスポートエラーメッセージです。");

				strings.Add("The \"Could not access printer: {0}\" printer access error message.", "\"プリンタにアクセスできません: {0}\" プリンタアクセスエラーメッセージです。");

				strings.Add("\"Ready\" status message.", "\"準備完了\" ステータスメッセージです。");

				strings.Add("\"Working...\" status message.", "\"処理中...\" ステータスメッセージです。");

				strings.Add("String used to format the \"Page N\" entries in the page combo's dropdown list.", "ページコンポボックスのドロップダウンリスト内で、\"ページ N\" 項目のフォーマットに使用される文字列です。");

				strings.Add("String used to format the current page (\"N of M\")in the page number combo.", "ページ番号コンボボックス内の現在のページ（\"N / M\"）のフォーマットに使用される文字列です。");

				strings.Add("String used to format the current zoom factor (\"NNN%\")in the zoom combo.", "ズームコンボボックス内の現在のズーム率（\"NNN%\"）のフォーマットに使用される文字列です。");

				// The bracketed hint in each zoom-option key, about entering an empty string to
				// omit the option, is carried into the value as 削除する場合は空文字を入力.
				strings.Add("The \"Actual size\" zoom option (enter empty string to omit).", "\"実際のサイズ\" ズームオプションです（削除する場合は空文字を入力）。");

				strings.Add("The \"Full page\" zoom option (enter empty string to omit).", "\"ページ全体\" ズームオプションです（削除する場合は空文字を入力）。");

				strings.Add("The \"Page width\" zoom option (enter empty string to omit).", "\"ページ幅\" ズームオプションです（削除する場合は空文字を入力）。");

				strings.Add("The \"Two pages\" zoom option (enter empty string to omit).", "\"２ページ\" ズームオプションです（削除する場合は空文字を入力）。");

				strings.Add("The \"Four pages\" zoom option (enter empty string to omit).", "\"４ページ\" ズームオプションです（削除する場合は空文字を入力）。");

				// Each of these format descriptions quotes, in its value, the Japanese format
				// added for the matching entry earlier in this block, such as "{0} を開く" for "Open
				// {0}". An edit to one should keep the other in step.
				strings.Add("Format used to create thumbnail captions: \"Page {0}\", where {0} is the page number.", "サムネイルキャプションの作成に使用される書式（\"ページ {0}\"）です。{0} の場所にはページ番号が入ります。");

				strings.Add("Format used to create the 1st history item text for a new document: \"Open {0}\", where {0} is the document name.", "新規ドキュメントの１つ目の履歴項目テキストの作成に使用される書式（\"{0} を開く\"）です。{0} の場所にはドキュメント名が入ります。");

				strings.Add("Format used to create history item text when the start page changes: \"Page {0}\", where {0} is the page number.", "開始ページが変更されたときの履歴項目テキストの作成に使用される書式（\"ページ {0}\"）です。{0} の場所にはページ番号が入ります。");

				strings.Add("Format used to create history item text for hyperlink jumps: \"Jump to {0}\", where {0} is the anchor name.", "ハイパーリンクのジャンプのための履歴項目テキストの作成に使用される書式（\"{0} へジャンプ\"）です。{0} の場所にはアンカー名が入ります。");

				strings.Add("Format used to create history item text when the zoom factor changes: \"Zoom to {0:P0}\", where {0} is the new zoom factor.", "ズーム率を変更したときの履歴項目テキストの作成に使用される書式（\"{0:P0} へズーム\"）です。{0} の場所には新しいズーム率が入ります。");

				strings.Add("String used for the default history item text: \"Scroll\".", "デフォルトの履歴項目テキストに使用される文字列（\"スクロール\"）です。");

				strings.Add("String used for the default history item text: \"Text search\".", "デフォルトの履歴項目テキストに使用される文字列（\"テキスト検索\"）です。");

				strings.Add("Format used to created visited document entry for unnamed documents: \"Document{0}\".", "名前のないドキュメントのための閲覧ドキュメント項目を作成するために使用される書式（\"ドキュメント{0}\"）です。");

				strings.Add("Format used to modify the document's caption for history after reflow: \"{0} (reflow)\".", "リフロー後の履歴のためのドキュメントのキャプションを変更するために使用される書式（{0} （リフロー）\"）です。");

				strings.Add("Options for exporter to {0}", "{0} エクスポーターのオプション");

				// The tooltip descriptions through the end of this list each quote the Japanese
				// caption added earlier for the same button, for example "\"印刷\"" matching the
				// value for "Print".
				strings.Add("Tooltip text for the \"File Open\" toolbar button.", "\"ファイルを開く\" ツールバーボタンのツールチップテキストです。");

				strings.Add("Tooltip text for the \"File Save\" toolbar button.", "\"ファイルの保存\" ツールバーボタンのツールチップテキストです。");

				strings.Add("Tooltip text for the \"Print\" toolbar button.", "\"印刷\" ツールバーボタンのツールチップテキストです。");

				strings.Add("Tooltip text for the \"Page Setup\" toolbar button.", "\"ページ設定\" ツールバーボタンのツールチップテキストです。");

				strings.Add("Tooltip text for the \"Reflow\" toolbar button.", "\"リフロー\" ツールバーボタンのツールチップテキストです。");

				strings.Add("Tooltip text for the \"Stop\" toolbar button.", "\"中断\" ツールバーボタンのツールチップテキストです。");

				strings.Add("Tooltip text for the \"Show Navigation Bar\" toolbar button.", "\"ナビゲーションバーの表示\" ツールバーボタンのツールチップテキストです。");

				strings.Add("Tooltip text for the \"Hand Tool\" toolbar button.", "\"ハンド ツール\" ツールバーボタンのツールチップテキストです。");

				strings.Add("Tooltip text for the \"Zoom In Tool\" toolbar button.", "\"ズーム ツール\" ツールバーボタンのツールチップテキストです。");

				strings.Add("Tooltip text for the \"Zoom Out Tool\" toolbar button.", "\"ズームアウト ツール\" ツールバーボタンのツールチップテキストです。");

				strings.Add("Tooltip text for the \"Select Text\" toolbar button.", "\"テキストの選択\" ツールバーボタンのツールチップテキストです。");

				strings.Add("Tooltip text for the \"Find Text\" toolbar button.", "\"テキストの検索\" ツールバーボタンのツールチップテキストです。");

				strings.Add("Tooltip text for the \"First Page\" toolbar button.", "\"最初のページ\" ツールバーボタンのツールチップテキストです。");

				strings.Add("Tooltip text for the \"Previous Page\" toolbar button.", "\"前のページ\" ツールバーボタンのツールチップテキストです。");

				strings.Add("Tooltip text for the \"Next Page\" toolbar button.", "\"次のページ\" ツールバーボタンのツールチップテキストです。");

				strings.Add("Tooltip text for the \"Last Page\" toolbar button.", "\"最後のページ\" ツールバーボタンのツールチップテキストです。");

				strings.Add("Tooltip text for the \"Previous View\" toolbar button.", "\"前のビュー\" ツールバーボタンのツールチップテキストです。");

				strings.Add("Tooltip text for the \"Next View\" toolbar button.", "\"次のビュー\" ツールバーボタンのツールチップテキストです。");

				strings.Add("Tooltip text for the \"Zoom Out\" toolbar button.", "\"ズームアウト\" ツールバーボタンのツールチップテキストです。");

				strings.Add("Tooltip text for the \"Zoom In\" toolbar button.", "\"ズームイン\" ツールバーボタンのツールチップテキストです。");

				strings.Add("Tooltip text for the \"Actual Size\" toolbar button.", "\"実際のサイズ\" ツールバーボタンのツールチップテキストです。");

				strings.Add("Tooltip text for the \"Full Page\" toolbar button.", "\"ページ全体\" ツールバーボタンのツールチップテキストです。");

				strings.Add("Tooltip text for the \"Page Width\" toolbar button.", "\"ページ幅\" ツールバーボタンのツールチップテキストです。");

				strings.Add("Tooltip text for the \"Two Pages\" toolbar button.", "\"２ページ\" ツールバーボタンのツールチップテキストです。");

				strings.Add("Tooltip text for the \"Four Pages\" toolbar button.", "\"４ページ\" ツールバーボタンのツールチップテキストです。");

				strings.Add("Tooltip text for the \"Help\" toolbar button.", "\"ヘルプ\" ツールバーボタンのツールチップテキストです。");

				strings.Add("Tooltip text for the \"Document information\" toolbar button.", "\"ドキュメント情報\" ツールバーボタンのツールチップテキストです。");

				// A new table is created on each call to hold the find-text dialog's captions, so
				// no two calls share one nested table.
				Hashtable findTextFormStrings = new Hashtable();
				// Keys keep the ampersand exactly where it sits in the English caption, so
				// "C&ancel" and "Find wha&t:" only match text that contains the & at that spot.
				// None of the Japanese values contain an ampersand.
				findTextFormStrings.Add("C&ancel", "キャンセル");

				findTextFormStrings.Add("Find wha&t:", "検索文字列：");

				findTextFormStrings.Add("Direction", "方向");

				findTextFormStrings.Add("&Down", "下へ");

				findTextFormStrings.Add("&Up", "上へ");

				findTextFormStrings.Add("&Find Next", "次を検索");

				findTextFormStrings.Add("Match &whole words", "単語単位で検索する");

				findTextFormStrings.Add("Match &case", "大文字と小文字を区別する");

				// "Find" is a key of its own beside "&Find Next". The two never collide because
				// their full texts differ.
				findTextFormStrings.Add("Find", "検索");

				// The nested table is stored under a form class name, so a lookup takes two steps:
				// forms["C1FindTextForm"] gives the Hashtable, and that table maps "&Down" to 下へ.
				// Because this Add comes after the nested table is filled, the forms table
				// receives it only once all of its entries are in place.
				forms.Add("C1FindTextForm", findTextFormStrings);
			}

		}

	}
}
