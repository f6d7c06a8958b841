/*
 * Fills lookup tables that map English interface text to Japanese, Korean or Chinese text, with
 * the language chosen by the prefix of a locale name. InitTables returns at once for any locale
 * beginning with "en". Otherwise it hands all four tables to InitChartTables, wraps the
 * description, category and GetString tables in safeHashtable, and adds the pairs for the one
 * matching language. The wrapper skips any key already present, so values placed earlier by
 * InitChartTables or by an earlier call win, and repeated calls never throw. The fourth table is
 * only passed on and is never written here.
 */
using System;
using System.Collections;
using System.Reflection;
using System.ComponentModel;

namespace C1.Util.Localization
{
	internal partial class StringTables
	{
		/// <summary>
		/// Each table is keyed by the exact English text and filled in place, so callers keep their
		/// own Hashtable instances and read the results from them after the call. htDesc receives
		/// property and event descriptions, htCat receives category names and htGetStr receives
		/// messages and menu captions. htForms is only forwarded to InitChartTables. A locale with
		/// none of the prefixes "en", "ja", "ko" or "zh" still runs InitChartTables but gets no
		/// pairs from this method.
		/// </summary>
		internal static void InitTables(Hashtable htDesc, Hashtable htCat, Hashtable htGetStr, Hashtable htForms, string localearg)
		{
			// localearg must not be null: the StartsWith call below is an instance call on it and
			// would raise NullReferenceException before any table is touched.
			string larg = localearg;
			// String.StartsWith(string) is case-sensitive and culture-sensitive, so "en-US" or
			// "en" returns here, while "EN-US" does not match and falls through to the other
			// prefix checks. The early return also skips InitChartTables, which leaves every table
			// exactly as the caller passed it.
			if (larg.StartsWith("en"))
				return;

			// This runs before any wrapper is created, so anything InitChartTables puts in a table
			// takes priority. The wrappers below skip a key that already exists, which lets the
			// entries added here fill only the gaps.
			InitChartTables(htDesc, htCat, htGetStr, htForms, larg);

			// Only these three tables get wrappers, and all writes after this point go through
			// them. Plain Hashtable.Add would throw ArgumentException on a key that
			// InitChartTables or a previous call had already stored.
			safeHashtable safedesc = new safeHashtable(htDesc);
			safeHashtable safecat = new safeHashtable(htCat);
			safeHashtable safegetstr = new safeHashtable(htGetStr);

			// Only the first matching prefix of the else-if chain runs, so one language at most is
			// added per call. For example, "ja-JP" and "ja" both enter this block, and "zh-TW"
			// enters the "zh" block further down.
			if (larg.StartsWith("ja"))
			{
				//Description
				safedesc.Add("Gets or sets a value indicating whether to use anti-aliasing when rendering the chart.", "グラフを描画する際アンチエイリアスを使用するかどうか取得または設定します。");
				// Lookups match the whole key character for character. A description with
				// different wording, punctuation or a trailing period finds no entry, and the
				// table then has nothing for that text.
				safedesc.Add("Gets or sets the mechanism used for rendering the chart image.", "グラフイメージの描画に使用するメカニズムを取得または設定します。");
				safedesc.Add("Gets or sets the method used to generate ids for session, cache and file transfers", "セッション変数、キャッシュ変数、ファイル名の各IDを生成するために使用する方法を取得または設定します。");
				safedesc.Add("Gets or sets the method used to transfer the chart image to the rendering url.", "イメージデータをソースページに転送するメソッドを");
				safedesc.Add("Gets or sets the uri to the rendering object.", "描画するオブジェクトの Uri を取得または設定します。");
				safedesc.Add("Gets the Assembly File Version of the WebChart as a string", "アセンブリのファイルバージョンを文字列で取得します。");
				safedesc.Add("Gets the Assembly Version of the WebChart as a string", "アセンブリのアセンブリバージョンを文字列で取得します。");
				safedesc.Add("Occurs when the chart is redrawn.", "グラフが再描画されるときに発生します。");
				safedesc.Add("Occurs when data series is drawing.", "データセットが描画されるときに発生します。");
				safedesc.Add("Gets the chart footer", "グラフのフッタを取得します。");
				safedesc.Add("Gets the chart header", "グラフのヘッダを取得します。");
				safedesc.Add("Gets the chart legend", "グラフの凡例を取得します。");
				safedesc.Add("Gets the chart style", "グラフのスタイルを取得します。");
				safedesc.Add("Gets the ChartArea object.", "ChartArea オブジェクトを取得します");
				// The key keeps the two spaces after the first sentence. A caller passing the text
				// with a single space would miss this entry.
				safedesc.Add("Gets the ChartGroups object.  Each ChartGroup contains information related to data values and appearance", "ChartGroups オブジェクトを取得します。各 ChartGroup にはデータ値に関連する情報と外観に関連する情報が含まれています。");
				safedesc.Add("Gets the ChartLabels object", "ChartLabels オブジェクトを取得します。");
				safedesc.Add("Gets or sets the data source that is bound to the chart.", "グラフに接続するデータソースを取得または設定します。");
				safedesc.Add("Gets or sets the Image format to be used for the client side image.", "クライアント側イメージで使用するためのイメージフォーマットを取得または設定します。");
				safedesc.Add("Gets or sets the image quality created when the ImageFormat is set to jpeg.", "ImageFormat を JPEG に設定した際に、作成するイメージの品質を取得または設定します。");
				safedesc.Add("Gets or sets the interval between the time the image was last accessed and the time when the image expires from the session, cache, or file object.", "イメージへの最後のアクセス時刻から、イメージがセッション、キャッシュ、およびファイルオブジェクトから期限切れとなる時刻までの時間量を設定します。");
				safedesc.Add("Gets or sets the location of background image.", "背景イメージの位置を取得または設定します。");
				safedesc.Add("Gets the MapAreaCollection object used to generate client side image maps.", "クライアント側イメージマップの生成に使用する MapAreaCollection オブジェクトを取得します。");
				safedesc.Add("Occurs when legend entry is drawing.", "凡例の項目が描画されるときに発生します。");
				safedesc.Add("Occurs when plot area is drawing.", "プロット領域が描画されるときに発生します。");
				safedesc.Add("Gets or sets a value indicating whether to use anti-aliasing while rendering chart text (only).", "チャートのテキストを描画する際にアンチエイリアスを使用するかどうかを示す値を取得または設定します。");
				safedesc.Add("Gets or sets a value indicating whether to use anti-aliasing while rendering chart graphics (only).", "チャートのグラフィックを描画する際にアンチエイリアスを使用するかどうかを示す値を取得または設定します。");
				safedesc.Add("Gets the VisualEffects object.", "VisualEffects オブジェクトを取得します。");
				safedesc.Add("Gets or sets the alternate text displayed in the control when the image is unavailable. Browsers that support the ToolTips feature display this text as a ToolTip.", "イメージを表示できないときに、代わりに表示されるテキストです。ツールチップ機能をサポートするブラウザでは、このテキストはツールチップとして表示します。");
				safedesc.Add("Gets or sets the location to a detailed description for the image.", "イメージの詳細説明を含む URL です。");
				safedesc.Add("Gets or sets a value indicating whether the control generates an alternate text attribute for an empty string value.", "代替テキストが指定されていないとき、空の代替テキスト属性を生成するかどうかを指定します。");
				safedesc.Add("Gets or sets the alignment of the control in relation to other elements on the Web page.", "Web ページ上の他の要素に対するコントロールの配置位置を取得または設定します。");
				safedesc.Add("Occurs when the chart image is clicked.", "グラフイメージがクリックされたときに発生します。");
				safedesc.Add("Gets or sets a value indicating whether to render the chart with grayscale instead of color.", "グラフをグレースケールで描画するかどうかを表す値を取得または設定します。");
				safedesc.Add("Gets or sets a value specifying theme based automatic color generation.", "テーマ別色の自動生成を指定する値を取得または設定します。");
				safedesc.Add("Gets the collection of the VisualEffectsStyle.", "VisualEffectsStyle オブジェクトのコレクションを取得します。");
				safedesc.Add("Occurs when a chart General callback is made.", "General コールバックが実行されるときに発生します。");
				safedesc.Add("Gets or sets the name of the control that should be shown during callback to provide visual feedback. If not specified, a default control is used.", "コールバックの実行中に表示されるコントロールを決定します。指定されていない場合はデフォルトのコントロールが使用されます。");
				safedesc.Add("Gets or sets the url of an image that should be shown during callback to provide visual feedback.", "コールバックの実行中に表示されるイメージの URL です。");
				safedesc.Add("Gets or sets a value indicating whether the control uses callback mechanism to load requested page to client.", "要求されたページをクライアント側で表示するためにコールバック操作を使用するかどうかを指定する値を取得または設定します。");
				//Category
				safecat.Add("Appearance", "表示");
				// The category table is keyed by the category names themselves, so the four short
				// keys here must equal the category text the caller looks up.
				safecat.Add("Caching", "キャッシュ");
				safecat.Add("Chart", "グラフ");
				safecat.Add("Version Information", "バージョン情報");
				//GetString
				safegetstr.Add("About {0}...", "{0} のバージョン情報...");
				// From here on the pairs go to the GetString table, which holds messages, dialog
				// titles and menu captions rather than property descriptions.
				safegetstr.Add("AspPage rendering cannot use file transfer.", "ファイル転送を使用して ASP ページを描画することができません。");
				safegetstr.Add("Bad format of keyword(s)", "キーワードの書式が不正です。");
				safegetstr.Add("Chart HttpHandler is not available.\r\n", "グラフの HttpHandler は利用できません。\r\n");
				safegetstr.Add("Chart Properties... ", "グラフのプロパティ... ");
				safegetstr.Add("Chart Wizard... ", "グラフウィザード... ");
				// Both key and value use the file-dialog filter layout of alternating description
				// and pattern segments separated by "|". The translation changes only the
				// description segments and keeps the patterns, so the same file extensions stay
				// selectable.
				safegetstr.Add("Chart2D xml files(*.chart2dxml)|*.chart2dxml|All files (*.*)|*.*", "Chart2D xml ファイル(*.chart2dxml)|*.chart2dxml|すべてのファイル(*.*)|*.*");
				safegetstr.Add("Load chart description from file", "グラフの詳細をファイルから読み込む");
				safegetstr.Add("Load Chart... ", "グラフの読み込み... ");
				safegetstr.Add("Minimal angle should be positive", "角度の最小値は正値でなければなりません");
				safegetstr.Add("Save chart description to file", "グラフの詳細をファイルへ保存");
				safegetstr.Add("Save Chart... ", "グラフの保存... ");
				// The "<br>" markup is part of the key and is repeated in the value, so a message
				// rendered as HTML keeps its line break after translation.
				safegetstr.Add("There was an error rendering the control.<br>Check to make sure all properties are valid.", "コントロールの描画時にエラーが発生しました。<br>全てのプロパティ設定が正しいかどうか確認してください。");
				// The embedded "\n" characters are part of the key, so the lookup text must have
				// the same breaks. The value may break its lines at other places, because only the
				// key is compared.
				safegetstr.Add("This image was generated\nby an BETA version\nof VelteNor MiviTo", "このイメージは、ベータ版の MiviTo コントロール\nによって作成されました。製品版では、このバナーは\n表示されません。");
				safegetstr.Add("This image was generated\nby an evaluation version\nof VelteNor MiviTo", "このイメージは、評価版の MiviTo コントロール\nによって作成されました。製品版では、このバナーは\n表示されません。");
				// The trailing "\r\n" belongs to the key. Text looked up without it, for example
				// with Trim applied, would not match.
				safegetstr.Add("To use HttpHandler render method the following lines should be added to application web.config:\r\n", "HttpHandler 描画メソッドを使用するには、アプリケーションの web.config に以下の行を追加する必要があります:\r\n");
				safegetstr.Add("Invalid string format.", "書式文字列が不正です。");
				safegetstr.Add("MapArea names must be unique.", "マップ領域名は一意でなければなりません。");
				safegetstr.Add("Warning", "注意");
				safegetstr.Add("Current data will be lost. Continue?", "現在のデータは失われます。続行しますか？");
				safegetstr.Add("Reset Chart...", "グラフのリセット...");
				safegetstr.Add("Reset To Default Chart...", "デフォルト設定へリセット...");
				safegetstr.Add("Visual Effects", "視覚エフェクト");
				safegetstr.Add("ChartType", "グラフの種類");
				safegetstr.Add("Wizard...", "ウィザード...");
				safegetstr.Add("Properties...", "プロパティ...");
				safegetstr.Add("Do you want to add HttpHandler to web.config?", "HttpHandler を web.config へ追加してもよろしいですか？");
				safegetstr.Add("Confirmation", "確認");
				safegetstr.Add("Add HttpHandler to web.config", "HttpHandler を web.config へ追加");
				// The key contains a "\n" between its two phrases, so the exact two-line form must
				// be used for the lookup.
				safegetstr.Add("Click on chart\nto run SmartDesigner", "スマートデザイナを実行するには\nグラフをクリックしてください。");
				safegetstr.Add("Enable Smart Designer", "スマートデザイナを有効にするかどうかを指定します。");
				safegetstr.Add("Enables Smart Designer", "スマートデザイナを有効にするかどうかを指定します。");
				// These four entries map a word to the same word. A lookup therefore succeeds and
				// returns the English text unchanged, instead of finding no entry.
				safegetstr.Add("Small", "Small");
				safegetstr.Add("Large", "Large");
				safegetstr.Add("Increment", "Increment");
				safegetstr.Add("Decrement", "Decrement");
				safegetstr.Add("Add ChartType Sample Data", "ここをクリックするとサンプルデータが適用されます。");
				// The trailing space after "..." is part of the key, the same as for the other
				// caption keys ending in "... ". "Save Chart and Images..." without the space is a
				// different key.
				safegetstr.Add("Save Chart and Images... ", "グラフと画像の保存...");
				safegetstr.Add("Load Chart and Images... ", "グラフと画像の読み込み...");
			}
			else if (larg.StartsWith("ko"))
			{
				//Description
				safedesc.Add("Gets or sets a value indicating whether to use anti-aliasing when rendering the chart.", "차트를 렌더링할 때 앤티-앨리어싱을 사용할지 여부를 나타내는 값을 가져오거나 설정한다. ");
				// The Korean block uses the same English texts as keys as the Japanese block, so
				// one lookup key works for any of the three languages.
				safedesc.Add("Gets or sets the mechanism used for rendering the chart image.", "차트 이미지를 렌더링을 위해 사용된 메커니즘을 가져오거나 설정한다. ");
				safedesc.Add("Gets or sets the method used to generate ids for session, cache and file transfers", "세션, 캐시 및 파일 전송에 대한 ID를 생성하는데 사용된 방법을 가져오거나 설정한다. ");
				safedesc.Add("Gets or sets the method used to transfer the chart image to the rendering url.", "차트 이미지를 렌더링 URL에 전송하기 위해 사용된 방법을 가져오거나 설정한다. ");
				safedesc.Add("Gets or sets the uri to the rendering object.", "URI를 렌더링 개체에 설정하거나 가져 온다.");
				safedesc.Add("Gets the Assembly File Version of the WebChart as a string", "웹차트의 어셈블리 파일 버전을 문자열로 가져 온다. ");
				safedesc.Add("Gets the Assembly Version of the WebChart as a string", "웹차트의 어셈블리 버전을 문자열로 가져 온다.");
				safedesc.Add("Occurs when the chart is redrawn.", "차트를 다시 그려야 할때 발생한다. ");
				safedesc.Add("Occurs when data series is drawing.", "데이터 시리즈가 드로잉(drawing)할 때 발생한다. ");
				safedesc.Add("Gets the chart footer", "차트 푸터(footer) 개체를 가져 온다. ");
				safedesc.Add("Gets the chart header", "차트 헤더를 가져 온다.");
				safedesc.Add("Gets the chart legend", "차트 레전드(legend)를 가져 온다. ");
				safedesc.Add("Gets the chart style", "차트 스타일을 가져 온다. ");
				safedesc.Add("Gets the ChartArea object.", "차트영역(ChartArea) 개체를 가져 온다.");
				safedesc.Add("Gets the ChartGroups object.  Each ChartGroup contains information related to data values and appearance", "차트그룹(ChartGroups) 개체를 가져 온다.  각 차트그룹(ChartGroup)은 데이터 값 및 외관에 관한 정보를 포함한다. ");
				safedesc.Add("Gets the ChartLabels object", "차트레이블(ChartLabels) 개체를 가져온다.");
				safedesc.Add("Gets or sets the data source that is bound to the chart.", "데이터 소스를 가져오거나 설정한다. ");
				safedesc.Add("Gets or sets the Image format to be used for the client side image.", "클라이언트 사이드 이미지에 사용될 이미지 포멧을 가져 오거나 설정한다.");
				safedesc.Add("Gets or sets the image quality created when the ImageFormat is set to jpeg.", "이미지포멧(ImageFormat)이 JPEG으로 설정할 떄 생성된 이미지의 품질를 가져오거나 설정한다. ");
				safedesc.Add("Gets or sets the interval between the time the image was last accessed and the time when the image expires from the session, cache, or file object.", "이미지가 마지막으로 액세스 한 시간과 이미지가 세셔느 캐시 또는 파일 개체에서 익스파이어 한 시간 사이의 간격을 가져오거나 설정한다. ");
				safedesc.Add("Gets or sets the location of background image.", "배경 이미지의 위치를 가져오거나 설정한다. ");
				safedesc.Add("Gets the MapAreaCollection object used to generate client side image maps.", "클라이언트 사이드 이미지 맵을 생성하는데 사용된 MapAreaCollection 개체를 가저온다. ");
				safedesc.Add("Occurs when legend entry is drawing.", "레전드 엔트리가 그려지고 있을 때 발생한다.");
				safedesc.Add("Occurs when plot area is drawing.", "플롯 영역이 그려지고 있을 때 발생한다.");
				safedesc.Add("Gets or sets a value indicating whether to use anti-aliasing while rendering chart text (only).", "차트 텍스트(만)를 렌더링 하는 동안 앤티-앨리어싱을 사용할지 여부를 나타내는 값을 가져오던지 설정한다. ");
				safedesc.Add("Gets or sets a value indicating whether to use anti-aliasing while rendering chart graphics (only).", "차트 그래픽(만)를 렌더링 하는 동안 앤티-앨리어싱을 사용할지 여부를 나타내는 값을 가져오던지 설정한다. ");
				safedesc.Add("Gets the VisualEffects object.", "비주얼이펙트(VisualEffects) 개체를 가져온다.");
				safedesc.Add("Gets or sets the alternate text displayed in the control when the image is unavailable. Browsers that support the ToolTips feature display this text as a ToolTip.", "이미지를 사용할 수 없을 때 컨트롤에 표시된 대체 텍스트를 가져오거나 설정한다. 툴팁 기능을 지원하는 브라우저는 이 텍스트를 툴팁으로 표시한다.");
				safedesc.Add("Gets or sets the location to a detailed description for the image.", "이미지를 이한 장세 설명에 대한 위치를 가져오거나 설정한다. ");
				safedesc.Add("Gets or sets a value indicating whether the control generates an alternate text attribute for an empty string value.", "컨트롤이 빈 문자열 값에 대한 대체 틱스트 속성의 생성 여부를 나타내는 값을 가져오거나 설정한다. ");
				safedesc.Add("Gets or sets the alignment of the control in relation to other elements on the Web page.", "왭 페이지의 다른 요소와 관련하여 컨트롤의 정렬을 가져오거나 설정한다. ");
				safedesc.Add("Occurs when the chart image is clicked.", "차트 이미지를 클릭할 때 발생한다. ");
				safedesc.Add("Gets or sets a value indicating whether to render the chart with grayscale instead of color.", "칼러 대신에 그레이스케일로 차트를 렌더링 할지 여부를 나타내는 값을 가져오거나 설정한다.");
				safedesc.Add("Gets or sets a value specifying theme based automatic color generation.", "자동 칼러 생성 기반의 테마를 지정하는 값을 가져오거나 설정한다.");
				safedesc.Add("Gets the collection of the VisualEffectsStyle.", "VisualEffectsStyle의 컬렉션을 가져온다.");
				safedesc.Add("Occurs when a chart General callback is made.", "차트 일반 콜백이 만들어질 때 발생한다. ");
				safedesc.Add("Gets or sets the name of the control that should be shown during callback to provide visual feedback. If not specified, a default control is used.", "비주얼 피드백을 제공하기 위해 콜백 하는 동안 표시할 컨트롤의 이름을 가져오거나 설정한다. 지정되지 않으면 디폴트 컨트롤이 사용된다. ");
				safedesc.Add("Gets or sets the url of an image that should be shown during callback to provide visual feedback.", "비주얼 피드백을 제공하기 위해 콜백 하는 동안 표시할 이미지의 URL을 가져오거나 설정한다. ");
				safedesc.Add("Gets or sets a value indicating whether the control uses callback mechanism to load requested page to client.", "컨트롤이 요청한 페이지를 클라이언트에 로드하기 위해 콜백 메커니즘을 사용하는지 여부를 나타내는 값을 가져오거나 설정한다. ");
				//Category
				safecat.Add("Appearance", "외관");
				safecat.Add("Caching", "캐싱");
				safecat.Add("Chart", "차트");
				safecat.Add("Version Information", "버전 정보");
				//GetString
				safegetstr.Add("About {0}...", "{0}에 관하여...");
				// The GetString pairs start here for Korean. Keys with "{0}" earlier in this block
				// keep the placeholder in the value, so String.Format can still insert the
				// argument after translation.
				safegetstr.Add("AspPage rendering cannot use file transfer.", "AspPage 렌더링은 파일 전송을 사용할 수 없다. ");
				safegetstr.Add("Bad format of keyword(s)", "키워드의 잘못된 형식(들)");
				safegetstr.Add("Chart HttpHandler is not available.\r\n", "차트 HttpHandler는 사용할 수 없다.\r\n");
				safegetstr.Add("Chart Properties... ", "차트 속성... ");
				safegetstr.Add("Chart Wizard... ", "차트 마법사... ");
				// The value repeats the key unchanged, so the dialog shows the English filter for
				// this locale while keeping a valid description|pattern layout.
				safegetstr.Add("Chart2D xml files(*.chart2dxml)|*.chart2dxml|All files (*.*)|*.*", "Chart2D xml files(*.chart2dxml)|*.chart2dxml|All files (*.*)|*.*");
				safegetstr.Add("Load chart description from file", "파일에서 차트 설명을 로드한다.");
				safegetstr.Add("Load Chart... ", "차트를 로드한다... ");
				safegetstr.Add("Minimal angle should be positive", "최소 각도는 양수여야 한다.");
				safegetstr.Add("Save chart description to file", "차트 설명을 파일에 저장한다");
				safegetstr.Add("Save Chart... ", "처트를 저장한다... ");
				safegetstr.Add("There was an error rendering the control.<br>Check to make sure all properties are valid.", "컨트롤를 렌드링하는 동안 에러가 발생했다.<br>모든 속성이 유효한지 확인하세요.");
				safegetstr.Add("This image was generated\nby an BETA version\nof VelteNor MiviTo", "이 이미지는 \nVelteNor MiviTo의 \n베타 버전에 의해 생성되었다. ");
				safegetstr.Add("This image was generated\nby an evaluation version\nof VelteNor MiviTo", "이 이미지는 \nVelteNor MiviTo의 \n평가 버전에 의해 생성되었다. ");
				// Only the key must equal the lookup text exactly. The value may hold any text,
				// including repeated line breaks.
				safegetstr.Add("To use HttpHandler render method the following lines should be added to application web.config:\r\n", "HttpHandler 렌더링 방법을 사용하려면  다음 라인을 어플리케이션에 추가해야 한다 web.config:\r\nweb.config:\r\n");
				safegetstr.Add("Invalid string format.", "잘못된 문자열 포멧.");
				safegetstr.Add("MapArea names must be unique.", "MapArea 이름은 고유해야 한다.");
				safegetstr.Add("Warning", "경고");
				safegetstr.Add("Current data will be lost. Continue?", "현재 데이터가 손실되었다. 계속 진행하시겠습니까?");
				safegetstr.Add("Reset Chart...", "차트를 리셋 한다...");
				safegetstr.Add("Reset To Default Chart...", "디폴트 차트로 재설정한다...");
				safegetstr.Add("Visual Effects", "시각 효과");
				safegetstr.Add("ChartType", "차트타입(ChartType)");
				safegetstr.Add("Wizard...", "마법사...");
				safegetstr.Add("Properties...", "속성...");
				safegetstr.Add("Do you want to add HttpHandler to web.config?", "HttpHandler를 web.config에 추가하시겠습니까?");
				safegetstr.Add("Confirmation", "확인");
				safegetstr.Add("Add HttpHandler to web.config", "HttpHandler를 web.config에 추가한다.");
				safegetstr.Add("Click on chart\nto run SmartDesigner", "스마트디자이너(SmartDesigner)를\n실행하기 위해 차트 을 클릭한다. ");
				// Like the self-mapped entries in the Japanese block, this key returns its own
				// English text when looked up.
				safegetstr.Add("Enable Smart Designer", "Enable Smart Designer");
				safegetstr.Add("Enables Smart Designer", "스마트 디자이너를 인에이블 한다. ");
				safegetstr.Add("Small", "작은");
				safegetstr.Add("Large", "큰");
				safegetstr.Add("Increment", "증가");
				safegetstr.Add("Decrement", "감소");
				safegetstr.Add("Add ChartType Sample Data", "차트타입ChartType) 샘플 데이터를 추가한다");
				safegetstr.Add("Save Chart and Images... ", "차트와 이미지를 저장한다... ");
				safegetstr.Add("Load Chart and Images... ", "차트와 이미지를 로드한다... ");
			}
			else if (larg.StartsWith("zh"))
			{
				//Description
				safedesc.Add("Gets or sets a value indicating whether to use anti-aliasing when rendering the chart.", "获取或设置一个值，该值指示是否在呈现图表时使用抗锯齿模式。");
				// The Chinese block follows the same shape as the other two: descriptions, then
				// categories, then GetString entries, all through the same wrappers.
				safedesc.Add("Gets or sets the mechanism used for rendering the chart image.", "获取或设置用作图表图片呈现的机制。");
				safedesc.Add("Gets or sets the method used to generate ids for session, cache and file transfers", "获取或设置用作产生会话，缓存以及文件交换的标识符的方法");
				safedesc.Add("Gets or sets the method used to transfer the chart image to the rendering url.", "获取或设置将图表图像传输给呈现URL的方法。");
				safedesc.Add("Gets or sets the uri to the rendering object.", "获取或设置呈现对象的URI。");
				safedesc.Add("Gets the Assembly File Version of the WebChart as a string", "获取字符串格式的WebChart的程序集文件版本");
				safedesc.Add("Gets the Assembly Version of the WebChart as a string", "获取字符串格式的WebChart的程序集版本");
				safedesc.Add("Occurs when the chart is redrawn.", "当图表重绘时触发。");
				safedesc.Add("Occurs when data series is drawing.", "当数据系列绘制时触发。");
				safedesc.Add("Gets the chart footer", "获取图表页脚。");
				safedesc.Add("Gets the chart header", "获取图表标头。");
				safedesc.Add("Gets the chart legend", "获取图表图例。");
				safedesc.Add("Gets the chart style", "获取图表样式。");
				safedesc.Add("Gets the ChartArea object.", "获取ChartArea对象。");
				safedesc.Add("Gets the ChartGroups object.  Each ChartGroup contains information related to data values and appearance", "获取ChartGroups对象。每一个ChartGroup对象包含关联到数据值和外观的信息");
				safedesc.Add("Gets the ChartLabels object", "获取ChartLabels对象。");
				safedesc.Add("Gets or sets the data source that is bound to the chart.", "获取或设置绑定到该图表的数据源。");
				safedesc.Add("Gets or sets the Image format to be used for the client side image.", "获取或设置用作客户端图像的图像格式。");
				safedesc.Add("Gets or sets the image quality created when the ImageFormat is set to jpeg.", "获取或设置当ImageFormat设置为JPEG时，创建的图像的质量水平。");
				// Adjacent literals joined with "+" form one constant string at compile time. This
				// key therefore equals the single-literal key used in the Japanese and Korean
				// blocks, and the split does not change matching.
				safedesc.Add("Gets or sets the interval between the time the image was last accessed and the time when" +
					" the image expires from the session, cache, or file object.", "获取或设置表示会话，缓存或者文件对象中的图像对象，自上次访问的过期时间。");
				safedesc.Add("Gets or sets the location of background image.", "获取或设置背景图的位置。");
				safedesc.Add("Gets the MapAreaCollection object used to generate client side image maps.", "获取用做产生客户端图像映射的MapAreaCollection对象。");
				safedesc.Add("Occurs when legend entry is drawing.", "当图例项进行绘制时触发。");
				safedesc.Add("Occurs when plot area is drawing.", "当绘图区进行绘制时触发。");
				// The split falls inside the text: "chart text" plus " (only)." gives back the
				// original single string, with its space restored from the second literal.
				safedesc.Add("Gets or sets a value indicating whether to use anti-aliasing while rendering chart text" +
					" (only).", "获取或设置一个值，该值指示是否在呈现图表文本时使用抗锯齿模式（仅在呈现文本时）。");
				safedesc.Add("Gets or sets a value indicating whether to use anti-aliasing while rendering chart graphic" +
					"s (only).", "获取或设置一个值，该值指示是否在呈现图表图像本身时使用抗锯齿模式（仅在呈现图表图像时）。");
				safedesc.Add("Gets the VisualEffects object.", "获取VisualEffects对象。");
				// Both the key and the value are built from concatenated literals. The value ends
				// up as one string in the table, just as if it had been written on one line.
				safedesc.Add("Gets or sets the alternate text displayed in the control when the image is unavailable. " +
					"Browsers that support the ToolTips feature display this text as a ToolTip.", "获取或设置当图片不可用时，控件中显示的替代文本。" +
					"支持提示文本特性的浏览器将该文本显示为提示文本。");
				safedesc.Add("Gets or sets the location to a detailed description for the image.", "获取或设置图片详细描述的位置。");
				safedesc.Add("Gets or sets a value indicating whether the control generates an alternate text attribute" +
					" for an empty string value.", "获取或设置一个值，该值指示是否控件为空白字符串的值生成替代文本属性。");
				safedesc.Add("Gets or sets the alignment of the control in relation to other elements on the Web page.", "获取或设置在Web页面上，控件相对于其他元素的对齐方式。");
				safedesc.Add("Occurs when the chart image is clicked.", "当单击图表图片时触发。");
				safedesc.Add("Gets or sets a value indicating whether to render the chart with grayscale instead of color.", "获取或设置一个值，该值指示是否使用灰度而替代彩色呈现图表。");
				safedesc.Add("Gets or sets a value specifying theme based automatic color generation.", "获取或设置一个值，该值指定基于主题的颜色生成。");
				safedesc.Add("Gets the collection of the VisualEffectsStyle.", "获取VisualEffectsStyle的集合。");
				safedesc.Add("Occurs when a chart General callback is made.", "当生成图表回调时触发。");
				safedesc.Add("Gets or sets the name of the control that should be shown during callback to provide v" +
					"isual feedback. If not specified, a default control is used.", "获取或设置在回调时显示用做视觉反馈的控件名称。如果未指定，使用一个默认控件。");
				safedesc.Add("Gets or sets the url of an image that should be shown during callback to provide visual feedback.", "获取或设置应当在回调过程中显示，用作视觉反馈的图片的URL。");
				safedesc.Add("Gets or sets a value indicating whether the control uses callback mechanism to load requ" +
					"ested page to client.", "获取或设置一个值，该值指示是否该控件采用回调机制向客户端加载页面。");
				//Category
				safecat.Add("Appearance", "外观");
				safecat.Add("Caching", "缓存");
				safecat.Add("Chart", "图表");
				safecat.Add("Version Information", "版本信息");
				//GetString
				safegetstr.Add("About {0}...", "关于 {0}...");
				safegetstr.Add("AspPage rendering cannot use file transfer.", "AspPage呈现过程无法使用文件传输。");
				safegetstr.Add("Bad format of keyword(s)", "无效的关键字格式");
				safegetstr.Add("Chart HttpHandler is not available.\r\n", "图表的HttpHandler不可用。\r\n");
				safegetstr.Add("Chart Properties... ", "图表属性...");
				safegetstr.Add("Chart Wizard... ", "图表向导... ");
				safegetstr.Add("Chart2D xml files(*.chart2dxml)|*.chart2dxml|All files (*.*)|*.*", "Chart2D XML 文件(*.chart2dxml)|*.chart2dxml|所有文件 (*.*)|*.*");
				safegetstr.Add("Load chart description from file", "从文件加载图表描述");
				safegetstr.Add("Load Chart... ", "加载图表... ");
				safegetstr.Add("Minimal angle should be positive", "最小角度应当为正直");
				safegetstr.Add("Save chart description to file", "保存图表描述至文件");
				safegetstr.Add("Save Chart... ", "保存图表... ");
				safegetstr.Add("There was an error rendering the control.<br>Check to make sure all properties are va" +
					"lid.", "在呈现控件的时候发生错误。<br>请检查并确认所有属性有效。");
				// The value uses "\r\n" while the key uses "\n". This does not affect lookups,
				// which compare the key only.
				safegetstr.Add("This image was generated\nby an BETA version\nof VelteNor MiviTo", "该图片由BETA版本的\r\nVelteNor MiviTo控件生成");
				safegetstr.Add("This image was generated\nby an evaluation version\nof VelteNor MiviTo", "该图片由评估版本的\r\nVelteNor MiviTo控件生成");
				// The split inside "application " plus "web.config:\r\n" rebuilds the exact key
				// used by the other languages, including its trailing line break.
				safegetstr.Add("To use HttpHandler render method the following lines should be added to application " +
					"web.config:\r\n", "为使用HttpHandler呈现方法，应当将以下内容添加至web.config：\r\n");
				safegetstr.Add("Invalid string format.", "无效的格式字符串。");
				safegetstr.Add("MapArea names must be unique.", "MapArea名称必须唯一。");
				safegetstr.Add("Warning", "警告");
				safegetstr.Add("Current data will be lost. Continue?", "当前数据将丢失。是否继续？");
				safegetstr.Add("Reset Chart...", "重置图表...");
				safegetstr.Add("Reset To Default Chart...", "重置为默认图表...");
				safegetstr.Add("Visual Effects", "视觉效果");
				safegetstr.Add("ChartType", "图表类型");
				safegetstr.Add("Wizard...", "向导...");
				safegetstr.Add("Properties...", "属性...");
				safegetstr.Add("Do you want to add HttpHandler to web.config?", "是否将HttpHandler添加到web.config？");
				safegetstr.Add("Confirmation", "确认");
				safegetstr.Add("Add HttpHandler to web.config", "添加HttpHandler至web.config");
				// The value drops the key's line break, which is allowed because only keys are
				// matched.
				safegetstr.Add("Click on chart\nto run SmartDesigner", "单击图表以启动智能设置器");
				safegetstr.Add("Enable Smart Designer", "启用智能设计器");
				safegetstr.Add("Enables Smart Designer", "启用智能设计器");
				safegetstr.Add("Small", "小");
				safegetstr.Add("Large", "大");
				safegetstr.Add("Increment", "增加");
				safegetstr.Add("Decrement", "减少");
				safegetstr.Add("Add ChartType Sample Data", "添加ChartType示例数据");
				safegetstr.Add("Save Chart and Images... ", "保存图表和图片... ");
				// This is the last entry. After it the method returns, and the three wrappers go
				// out of scope while their tables keep every pair added.
				safegetstr.Add("Load Chart and Images... ", "加载图表和图片... ");
			}
		}

		/// <summary>
		/// Holds a reference to one caller-owned Hashtable and adds to it only when the key is new,
		/// making each Add a first-write-wins insert that never raises a duplicate-key error.
		/// </summary>
		private class safeHashtable
		{
			/// <summary>
			/// This is the caller's table itself, not a copy, so every Add through the wrapper
			/// changes the Hashtable that InitTables received.
			/// </summary>
			private Hashtable _target;

			/// <summary>
			/// The wrapper takes no ownership beyond the reference and does no checks. A null
			/// target would only fail later, on the first Add.
			/// </summary>
			public safeHashtable(Hashtable target)
			{
				_target = target;
			}

			/// <summary>
			/// ContainsKey runs before Hashtable.Add, so an existing key keeps its old value and
			/// the new value is dropped without error. For example, calling InitTables twice with
			/// "ko" adds every pair on the first call; on the second call each ContainsKey returns
			/// true and nothing changes.
			/// </summary>
			public void Add(object key, object value)
			{
				// Hashtable compares string keys by value, so the same English text from a
				// different string instance still counts as present. A null key would make
				// ContainsKey throw ArgumentNullException, but every key in this file is a
				// literal.
				if (!_target.ContainsKey(key))
					_target.Add(key, value);
			}
		}
	}
}
