/*
 * Fills hash tables supplied by the caller with translations of English UI text for a chart
 * control, each keyed by its exact English wording. One static method chooses a block of entries
 * from the first letters of a culture name. The Japanese, Korean and Chinese blocks each add 39
 * property or event descriptions, 4 category names and 39 general messages. English and every
 * other culture add nothing. The tables are filled in place, so the caller keeps them and reads a
 * translation by looking up the English string. Hashtable.Add rejects a key it already holds, so
 * the method expects tables not yet filled for that culture.
 */
namespace C1.Util.Localization
{
/// <summary>
/// This class is not intended to be used outside of the libraries.
/// </summary>
	internal class LocalizationTables
	{

		/// <summary>
		/// Adds one culture's translations to three of the given tables, each entry keyed by its
		/// English source text. It never creates, clears or replaces a table; it only calls Add, so
		/// the entries land in the caller's objects. If a table already holds one of the keys, Add
		/// throws ArgumentException partway through and the entries added before it stay. For
		/// example, a second call with the same tables and "ja-JP" throws at the first description.
		/// A null culture name throws NullReferenceException at the first StartsWith call.
		/// </summary>
		internal static void AddLocalizedStrings(System.Collections.Hashtable descriptions, System.Collections.Hashtable categories, System.Collections.Hashtable strings, System.Collections.Hashtable extraStrings, string cultureName)
		{
			// The culture name is matched by its prefix only. "ja", "ja-JP" and any other name
			// that begins with the same two letters all choose the same block, so a region suffix
			// changes nothing.
			string culture = cultureName;
			// StartsWith with a single string argument compares case-sensitively. "en-GB" returns
			// here, but "EN-GB" does not, and it then matches none of the later prefixes either,
			// so it falls through and adds nothing. An empty name also matches no prefix and
			// leaves every table untouched.
			if (culture.StartsWith("en"))
			{
				// This return comes before any Add, so all tables stay exactly as they were passed
				// in. The English text already serves as the keys, so English needs no entries of
				// its own.
				return;
			}
			// These locals point to the same Hashtable objects as the parameters. Hashtable is a
			// reference type, so every Add below changes the caller's tables and not copies of
			// them.
			System.Collections.Hashtable descriptionTable = descriptions;
			System.Collections.Hashtable categoryTable = categories;
			System.Collections.Hashtable stringTable = strings;
			// Each culture block ends with its own return, so at most one block runs per call. The
			// prefixes are tested in the order en, ja, ko, zh, and the first match decides.
			if (culture.StartsWith("ja"))
			{
				// Each description entry pairs the English text of a property or event description
				// with its translation. A Hashtable finds a string key only by exact,
				// case-sensitive equality, so the key must match the text used for the lookup
				// character for character. That includes punctuation and spacing, such as the
				// double space after "object." in the ChartGroups entry.
				descriptionTable.Add("Gets or sets a value indicating whether to use anti-aliasing when rendering the chart.", "グラフを描画する際アンチエイリアスを使用するかどうか取得または設定します。");
				descriptionTable.Add("Gets or sets the mechanism used for rendering the chart image.", "グラフイメージの描画に使用するメカニズムを取得または設定します。");
				descriptionTable.Add("Gets or sets the method used to generate ids for session, cache and file transfers", "セッション変数、キャッシュ変数、ファイル名の各IDを生成するために使用する方法を取得または設定します。");
				descriptionTable.Add("Gets or sets the method used to transfer the chart image to the rendering url.", "イメージデータをソースページに転送するメソッドを");
				descriptionTable.Add("Gets or sets the uri to the rendering object.", "描画するオブジェクトの Uri を取得または設定します。");
				descriptionTable.Add("Gets the Assembly File Version of the WebChart as a string", "アセンブリのファイルバージョンを文字列で取得します。");
				descriptionTable.Add("Gets the Assembly Version of the WebChart as a string", "アセンブリのアセンブリバージョンを文字列で取得します。");
				descriptionTable.Add("Occurs when the chart is redrawn.", "グラフが再描画されるときに発生します。");
				descriptionTable.Add("Occurs when data series is drawing.", "データセットが描画されるときに発生します。");
				descriptionTable.Add("Gets the chart footer", "グラフのフッタを取得します。");
				descriptionTable.Add("Gets the chart header", "グラフのヘッダを取得します。");
				descriptionTable.Add("Gets the chart legend", "グラフの凡例を取得します。");
				descriptionTable.Add("Gets the chart style", "グラフのスタイルを取得します。");
				descriptionTable.Add("Gets the ChartArea object.", "ChartArea オブジェクトを取得します");
				descriptionTable.Add("Gets the ChartGroups object.  Each ChartGroup contains information related to data values and appearance", "ChartGroups オブジェクトを取得します。各 ChartGroup にはデータ値に関連する情報と外観に関連する情報が含まれています。");
				descriptionTable.Add("Gets the ChartLabels object", "ChartLabels オブジェクトを取得します。");
				descriptionTable.Add("Gets or sets the data source that is bound to the chart.", "グラフに接続するデータソースを取得または設定します。");
				descriptionTable.Add("Gets or sets the Image format to be used for the client side image.", "クライアント側イメージで使用するためのイメージフォーマットを取得または設定します。");
				descriptionTable.Add("Gets or sets the image quality created when the ImageFormat is set to jpeg.", "ImageFormat を JPEG に設定した際に、作成するイメージの品質を取得または設定します。");
				descriptionTable.Add("Gets or sets the interval between the time the image was last accessed and the time when the image expires from the session, cache, or file object.", "イメージへの最後のアクセス時刻から、イメージがセッション、キャッシュ、およびファイルオブジェクトから期限切れとなる時刻までの時間量を設定します。");
				descriptionTable.Add("Gets or sets the location of background image.", "背景イメージの位置を取得または設定します。");
				descriptionTable.Add("Gets the MapAreaCollection object used to generate client side image maps.", "クライアント側イメージマップの生成に使用する MapAreaCollection オブジェクトを取得します。");
				descriptionTable.Add("Occurs when legend entry is drawing.", "凡例の項目が描画されるときに発生します。");
				descriptionTable.Add("Occurs when plot area is drawing.", "プロット領域が描画されるときに発生します。");
				descriptionTable.Add("Gets or sets a value indicating whether to use anti-aliasing while rendering chart text (only).", "チャートのテキストを描画する際にアンチエイリアスを使用するかどうかを示す値を取得または設定します。");
				descriptionTable.Add("Gets or sets a value indicating whether to use anti-aliasing while rendering chart graphics (only).", "チャートのグラフィックを描画する際にアンチエイリアスを使用するかどうかを示す値を取得または設定します。");
				descriptionTable.Add("Gets the VisualEffects object.", "VisualEffects オブジェクトを取得します。");
				descriptionTable.Add("Gets or sets the alternate text displayed in the control when the image is unavailable. Browsers that support the ToolTips feature display this text as a ToolTip.", "イメージを表示できないときに、代わりに表示されるテキストです。ツールチップ機能をサポートするブラウザでは、このテキストはツールチップとして表示します。");
				descriptionTable.Add("Gets or sets the location to a detailed description for the image.", "イメージの詳細説明を含む URL です。");
				descriptionTable.Add("Gets or sets a value indicating whether the control generates an alternate text attribute for an empty string value.", "代替テキストが指定されていないとき、空の代替テキスト属性を生成するかどうかを指定します。");
				descriptionTable.Add("Gets or sets the alignment of the control in relation to other elements on the Web page.", "Web ページ上の他の要素に対するコントロールの配置位置を取得または設定します。");
				descriptionTable.Add("Occurs when the chart image is clicked.", "グラフイメージがクリックされたときに発生します。");
				descriptionTable.Add("Gets or sets a value indicating whether to render the chart with grayscale instead of color.", "グラフをグレースケールで描画するかどうかを表す値を取得または設定します。");
				descriptionTable.Add("Gets or sets a value specifying theme based automatic color generation.", "テーマ別色の自動生成を指定する値を取得または設定します。");
				descriptionTable.Add("Gets the collection of the VisualEffectsStyle.", "VisualEffectsStyle オブジェクトのコレクションを取得します。");
				descriptionTable.Add("Occurs when a chart General callback is made.", "General コールバックが実行されるときに発生します。");
				descriptionTable.Add("Gets or sets the name of the control that should be shown during callback to provide visual feedback. If not specified, a default control is used.", "コールバックの実行中に表示されるコントロールを決定します。指定されていない場合はデフォルトのコントロールが使用されます。");
				descriptionTable.Add("Gets or sets the url of an image that should be shown during callback to provide visual feedback.", "コールバックの実行中に表示されるイメージの URL です。");
				descriptionTable.Add("Gets or sets a value indicating whether the control uses callback mechanism to load requested page to client.", "要求されたページをクライアント側で表示するためにコールバック操作を使用するかどうかを指定する値を取得または設定します。");
				// Category entries translate the names of the four property categories,
				// Appearance, Caching, Chart and Version Information. Each culture block adds the
				// same four keys.
				categoryTable.Add("Appearance", "表示");
				categoryTable.Add("Caching", "キャッシュ");
				categoryTable.Add("Chart", "グラフ");
				categoryTable.Add("Version Information", "バージョン情報");
				// The {0} placeholder is kept in the translated value. Text inserted into the
				// English pattern with String.Format can therefore be inserted into the
				// translation the same way.
				stringTable.Add("About {0}...", "{0} のバージョン情報...");
				stringTable.Add("AspPage rendering cannot use file transfer.", "ファイル転送を使用して ASP ページを描画することができません。");
				stringTable.Add("Bad format of keyword(s)", "キーワードの書式が不正です。");
				// Both the key and the value end with \r\n. The trailing line break is part of the
				// key, so a lookup with the bare sentence does not find this entry.
				stringTable.Add("Chart HttpHandler is not available.\r\n", "グラフの HttpHandler は利用できません。\r\n");
				// The space after the ellipsis belongs to the key, so "Chart Properties..."
				// without it is a different key with no entry. The same holds for the other
				// menu-style keys that end in "... ".
				stringTable.Add("Chart Properties... ", "グラフのプロパティ... ");
				stringTable.Add("Chart Wizard... ", "グラフウィザード... ");
				// The key and the value both use the file-dialog filter format: descriptions and
				// patterns separated by '|', here four segments forming two pairs. Only the
				// descriptive segments are translated, and the *.chart2dxml and *.* patterns stay
				// as they are, so the structure still splits into the same pairs.
				stringTable.Add("Chart2D xml files(*.chart2dxml)|*.chart2dxml|All files (*.*)|*.*", "Chart2D xml ファイル(*.chart2dxml)|*.chart2dxml|すべてのファイル(*.*)|*.*");
				stringTable.Add("Load chart description from file", "グラフの詳細をファイルから読み込む");
				stringTable.Add("Load Chart... ", "グラフの読み込み... ");
				stringTable.Add("Minimal angle should be positive", "角度の最小値は正値でなければなりません");
				stringTable.Add("Save chart description to file", "グラフの詳細をファイルへ保存");
				stringTable.Add("Save Chart... ", "グラフの保存... ");
				// The <br> tag is kept in the translation, so the message still breaks at the same
				// point when it is written out as HTML.
				stringTable.Add("There was an error rendering the control.<br>Check to make sure all properties are valid.", "コントロールの描画時にエラーが発生しました。<br>全てのプロパティ設定が正しいかどうか確認してください。");
				// The \n characters split the key over three lines. The translation places its own
				// breaks where its wording needs them, so the two need not have the same number of
				// lines.
				stringTable.Add("This image was generated\nby an BETA version\nof VelteNor MiviTo", "このイメージは、ベータ版の MiviTo コントロール\nによって作成されました。製品版では、このバナーは\n表示されません。");
				stringTable.Add("This image was generated\nby an evaluation version\nof VelteNor MiviTo", "このイメージは、評価版の MiviTo コントロール\nによって作成されました。製品版では、このバナーは\n表示されません。");
				stringTable.Add("To use HttpHandler render method the following lines should be added to application web.config:\r\n", "HttpHandler 描画メソッドを使用するには、アプリケーションの web.config に以下の行を追加する必要があります:\r\n");
				stringTable.Add("Invalid string format.", "書式文字列が不正です。");
				stringTable.Add("MapArea names must be unique.", "マップ領域名は一意でなければなりません。");
				stringTable.Add("Warning", "注意");
				stringTable.Add("Current data will be lost. Continue?", "現在のデータは失われます。続行しますか？");
				stringTable.Add("Reset Chart...", "グラフのリセット...");
				stringTable.Add("Reset To Default Chart...", "デフォルト設定へリセット...");
				stringTable.Add("Visual Effects", "視覚エフェクト");
				stringTable.Add("ChartType", "グラフの種類");
				stringTable.Add("Wizard...", "ウィザード...");
				stringTable.Add("Properties...", "プロパティ...");
				stringTable.Add("Do you want to add HttpHandler to web.config?", "HttpHandler を web.config へ追加してもよろしいですか？");
				stringTable.Add("Confirmation", "確認");
				stringTable.Add("Add HttpHandler to web.config", "HttpHandler を web.config へ追加");
				// A key with an embedded \n can only be found by a lookup that uses the same
				// break. The value's break sits where the translated wording needs it.
				stringTable.Add("Click on chart\nto run SmartDesigner", "スマートデザイナを実行するには\nグラフをクリックしてください。");
				stringTable.Add("Enable Smart Designer", "スマートデザイナを有効にするかどうかを指定します。");
				stringTable.Add("Enables Smart Designer", "スマートデザイナを有効にするかどうかを指定します。");
				// These four values are the same as their keys. They still add entries, so a
				// lookup for any of them succeeds and returns the unchanged English word.
				stringTable.Add("Small", "Small");
				stringTable.Add("Large", "Large");
				stringTable.Add("Increment", "Increment");
				stringTable.Add("Decrement", "Decrement");
				stringTable.Add("Add ChartType Sample Data", "ここをクリックするとサンプルデータが適用されます。");
				stringTable.Add("Save Chart and Images... ", "グラフと画像の保存...");
				stringTable.Add("Load Chart and Images... ", "グラフと画像の読み込み...");
				// By this return the Japanese block has added 39 descriptions, 4 categories and 39
				// strings, 82 entries in all.
				return;
			}
			// The Korean block uses the same English keys in the same order as the Japanese block.
			// A key added to only one block leaves the other cultures without a translation for
			// it.
			if (culture.StartsWith("ko"))
			{
				// Several Korean values end with a space after the final period. Values are stored
				// as written, so that space is part of the returned text.
				descriptionTable.Add("Gets or sets a value indicating whether to use anti-aliasing when rendering the chart.", "차트를 렌더링할 때 앤티-앨리어싱을 사용할지 여부를 나타내는 값을 가져오거나 설정한다. ");
				descriptionTable.Add("Gets or sets the mechanism used for rendering the chart image.", "차트 이미지를 렌더링을 위해 사용된 메커니즘을 가져오거나 설정한다. ");
				descriptionTable.Add("Gets or sets the method used to generate ids for session, cache and file transfers", "세션, 캐시 및 파일 전송에 대한 ID를 생성하는데 사용된 방법을 가져오거나 설정한다. ");
				descriptionTable.Add("Gets or sets the method used to transfer the chart image to the rendering url.", "차트 이미지를 렌더링 URL에 전송하기 위해 사용된 방법을 가져오거나 설정한다. ");
				descriptionTable.Add("Gets or sets the uri to the rendering object.", "URI를 렌더링 개체에 설정하거나 가져 온다.");
				descriptionTable.Add("Gets the Assembly File Version of the WebChart as a string", "웹차트의 어셈블리 파일 버전을 문자열로 가져 온다. ");
				descriptionTable.Add("Gets the Assembly Version of the WebChart as a string", "웹차트의 어셈블리 버전을 문자열로 가져 온다.");
				descriptionTable.Add("Occurs when the chart is redrawn.", "차트를 다시 그려야 할때 발생한다. ");
				descriptionTable.Add("Occurs when data series is drawing.", "데이터 시리즈가 드로잉(drawing)할 때 발생한다. ");
				descriptionTable.Add("Gets the chart footer", "차트 푸터(footer) 개체를 가져 온다. ");
				descriptionTable.Add("Gets the chart header", "차트 헤더를 가져 온다.");
				descriptionTable.Add("Gets the chart legend", "차트 레전드(legend)를 가져 온다. ");
				descriptionTable.Add("Gets the chart style", "차트 스타일을 가져 온다. ");
				descriptionTable.Add("Gets the ChartArea object.", "차트영역(ChartArea) 개체를 가져 온다.");
				descriptionTable.Add("Gets the ChartGroups object.  Each ChartGroup contains information related to data values and appearance", "차트그룹(ChartGroups) 개체를 가져 온다.  각 차트그룹(ChartGroup)은 데이터 값 및 외관에 관한 정보를 포함한다. ");
				descriptionTable.Add("Gets the ChartLabels object", "차트레이블(ChartLabels) 개체를 가져온다.");
				descriptionTable.Add("Gets or sets the data source that is bound to the chart.", "데이터 소스를 가져오거나 설정한다. ");
				descriptionTable.Add("Gets or sets the Image format to be used for the client side image.", "클라이언트 사이드 이미지에 사용될 이미지 포멧을 가져 오거나 설정한다.");
				descriptionTable.Add("Gets or sets the image quality created when the ImageFormat is set to jpeg.", "이미지포멧(ImageFormat)이 JPEG으로 설정할 떄 생성된 이미지의 품질를 가져오거나 설정한다. ");
				descriptionTable.Add("Gets or sets the interval between the time the image was last accessed and the time when the image expires from the session, cache, or file object.", "이미지가 마지막으로 액세스 한 시간과 이미지가 세셔느 캐시 또는 파일 개체에서 익스파이어 한 시간 사이의 간격을 가져오거나 설정한다. ");
				descriptionTable.Add("Gets or sets the location of background image.", "배경 이미지의 위치를 가져오거나 설정한다. ");
				descriptionTable.Add("Gets the MapAreaCollection object used to generate client side image maps.", "클라이언트 사이드 이미지 맵을 생성하는데 사용된 MapAreaCollection 개체를 가저온다. ");
				descriptionTable.Add("Occurs when legend entry is drawing.", "레전드 엔트리가 그려지고 있을 때 발생한다.");
				descriptionTable.Add("Occurs when plot area is drawing.", "플롯 영역이 그려지고 있을 때 발생한다.");
				descriptionTable.Add("Gets or sets a value indicating whether to use anti-aliasing while rendering chart text (only).", "차트 텍스트(만)를 렌더링 하는 동안 앤티-앨리어싱을 사용할지 여부를 나타내는 값을 가져오던지 설정한다. ");
				descriptionTable.Add("Gets or sets a value indicating whether to use anti-aliasing while rendering chart graphics (only).", "차트 그래픽(만)를 렌더링 하는 동안 앤티-앨리어싱을 사용할지 여부를 나타내는 값을 가져오던지 설정한다. ");
				descriptionTable.Add("Gets the VisualEffects object.", "비주얼이펙트(VisualEffects) 개체를 가져온다.");
				descriptionTable.Add("Gets or sets the alternate text displayed in the control when the image is unavailable. Browsers that support the ToolTips feature display this text as a ToolTip.", "이미지를 사용할 수 없을 때 컨트롤에 표시된 대체 텍스트를 가져오거나 설정한다. 툴팁 기능을 지원하는 브라우저는 이 텍스트를 툴팁으로 표시한다.");
				descriptionTable.Add("Gets or sets the location to a detailed description for the image.", "이미지를 이한 장세 설명에 대한 위치를 가져오거나 설정한다. ");
				descriptionTable.Add("Gets or sets a value indicating whether the control generates an alternate text attribute for an empty string value.", "컨트롤이 빈 문자열 값에 대한 대체 틱스트 속성의 생성 여부를 나타내는 값을 가져오거나 설정한다. ");
				descriptionTable.Add("Gets or sets the alignment of the control in relation to other elements on the Web page.", "왭 페이지의 다른 요소와 관련하여 컨트롤의 정렬을 가져오거나 설정한다. ");
				descriptionTable.Add("Occurs when the chart image is clicked.", "차트 이미지를 클릭할 때 발생한다. ");
				descriptionTable.Add("Gets or sets a value indicating whether to render the chart with grayscale instead of color.", "칼러 대신에 그레이스케일로 차트를 렌더링 할지 여부를 나타내는 값을 가져오거나 설정한다.");
				descriptionTable.Add("Gets or sets a value specifying theme based automatic color generation.", "자동 칼러 생성 기반의 테마를 지정하는 값을 가져오거나 설정한다.");
				descriptionTable.Add("Gets the collection of the VisualEffectsStyle.", "VisualEffectsStyle의 컬렉션을 가져온다.");
				descriptionTable.Add("Occurs when a chart General callback is made.", "차트 일반 콜백이 만들어질 때 발생한다. ");
				descriptionTable.Add("Gets or sets the name of the control that should be shown during callback to provide visual feedback. If not specified, a default control is used.", "비주얼 피드백을 제공하기 위해 콜백 하는 동안 표시할 컨트롤의 이름을 가져오거나 설정한다. 지정되지 않으면 디폴트 컨트롤이 사용된다. ");
				descriptionTable.Add("Gets or sets the url of an image that should be shown during callback to provide visual feedback.", "비주얼 피드백을 제공하기 위해 콜백 하는 동안 표시할 이미지의 URL을 가져오거나 설정한다. ");
				descriptionTable.Add("Gets or sets a value indicating whether the control uses callback mechanism to load requested page to client.", "컨트롤이 요청한 페이지를 클라이언트에 로드하기 위해 콜백 메커니즘을 사용하는지 여부를 나타내는 값을 가져오거나 설정한다. ");
				categoryTable.Add("Appearance", "외관");
				categoryTable.Add("Caching", "캐싱");
				categoryTable.Add("Chart", "차트");
				categoryTable.Add("Version Information", "버전 정보");
				stringTable.Add("About {0}...", "{0}에 관하여...");
				stringTable.Add("AspPage rendering cannot use file transfer.", "AspPage 렌더링은 파일 전송을 사용할 수 없다. ");
				stringTable.Add("Bad format of keyword(s)", "키워드의 잘못된 형식(들)");
				stringTable.Add("Chart HttpHandler is not available.\r\n", "차트 HttpHandler는 사용할 수 없다.\r\n");
				stringTable.Add("Chart Properties... ", "차트 속성... ");
				stringTable.Add("Chart Wizard... ", "차트 마법사... ");
				// This value is the same as its key, so for this culture the filter stays in
				// English while the key still has an entry.
				stringTable.Add("Chart2D xml files(*.chart2dxml)|*.chart2dxml|All files (*.*)|*.*", "Chart2D xml files(*.chart2dxml)|*.chart2dxml|All files (*.*)|*.*");
				stringTable.Add("Load chart description from file", "파일에서 차트 설명을 로드한다.");
				stringTable.Add("Load Chart... ", "차트를 로드한다... ");
				stringTable.Add("Minimal angle should be positive", "최소 각도는 양수여야 한다.");
				stringTable.Add("Save chart description to file", "차트 설명을 파일에 저장한다");
				stringTable.Add("Save Chart... ", "처트를 저장한다... ");
				stringTable.Add("There was an error rendering the control.<br>Check to make sure all properties are valid.", "컨트롤를 렌드링하는 동안 에러가 발생했다.<br>모든 속성이 유효한지 확인하세요.");
				// The line breaks in the value follow the translated word order and do not line up
				// with those in the key. Only the key has to match exactly.
				stringTable.Add("This image was generated\nby an BETA version\nof VelteNor MiviTo", "이 이미지는 \nVelteNor MiviTo의 \n베타 버전에 의해 생성되었다. ");
				stringTable.Add("This image was generated\nby an evaluation version\nof VelteNor MiviTo", "이 이미지는 \nVelteNor MiviTo의 \n평가 버전에 의해 생성되었다. ");
				stringTable.Add("To use HttpHandler render method the following lines should be added to application web.config:\r\n", "HttpHandler 렌더링 방법을 사용하려면  다음 라인을 어플리케이션에 추가해야 한다 web.config:\r\nweb.config:\r\n");
				stringTable.Add("Invalid string format.", "잘못된 문자열 포멧.");
				stringTable.Add("MapArea names must be unique.", "MapArea 이름은 고유해야 한다.");
				stringTable.Add("Warning", "경고");
				stringTable.Add("Current data will be lost. Continue?", "현재 데이터가 손실되었다. 계속 진행하시겠습니까?");
				stringTable.Add("Reset Chart...", "차트를 리셋 한다...");
				stringTable.Add("Reset To Default Chart...", "디폴트 차트로 재설정한다...");
				stringTable.Add("Visual Effects", "시각 효과");
				stringTable.Add("ChartType", "차트타입(ChartType)");
				stringTable.Add("Wizard...", "마법사...");
				stringTable.Add("Properties...", "속성...");
				stringTable.Add("Do you want to add HttpHandler to web.config?", "HttpHandler를 web.config에 추가하시겠습니까?");
				stringTable.Add("Confirmation", "확인");
				stringTable.Add("Add HttpHandler to web.config", "HttpHandler를 web.config에 추가한다.");
				stringTable.Add("Click on chart\nto run SmartDesigner", "스마트디자이너(SmartDesigner)를\n실행하기 위해 차트 을 클릭한다. ");
				// In this block "Enable Smart Designer" maps to its own English text, while
				// "Enables Smart Designer" on the next line is translated. The two keys differ by
				// one letter and are separate entries.
				stringTable.Add("Enable Smart Designer", "Enable Smart Designer");
				stringTable.Add("Enables Smart Designer", "스마트 디자이너를 인에이블 한다. ");
				stringTable.Add("Small", "작은");
				stringTable.Add("Large", "큰");
				stringTable.Add("Increment", "증가");
				stringTable.Add("Decrement", "감소");
				stringTable.Add("Add ChartType Sample Data", "차트타입ChartType) 샘플 데이터를 추가한다");
				stringTable.Add("Save Chart and Images... ", "차트와 이미지를 저장한다... ");
				stringTable.Add("Load Chart and Images... ", "차트와 이미지를 로드한다... ");
				// As with the Japanese block, 82 entries have been added by this point: 39
				// descriptions, 4 categories and 39 strings.
				return;
			}
			// Culture names such as "zh-CN" and "zh-TW" both start with "zh", so both receive this
			// same set of values.
			if (culture.StartsWith("zh"))
			{
				// The Chinese descriptions pair with the same English keys as the two blocks
				// above. A lookup that works for Japanese or Korean therefore finds a Chinese
				// entry as well.
				descriptionTable.Add("Gets or sets a value indicating whether to use anti-aliasing when rendering the chart.", "获取或设置一个值，该值指示是否在呈现图表时使用抗锯齿模式。");
				descriptionTable.Add("Gets or sets the mechanism used for rendering the chart image.", "获取或设置用作图表图片呈现的机制。");
				descriptionTable.Add("Gets or sets the method used to generate ids for session, cache and file transfers", "获取或设置用作产生会话，缓存以及文件交换的标识符的方法");
				descriptionTable.Add("Gets or sets the method used to transfer the chart image to the rendering url.", "获取或设置将图表图像传输给呈现URL的方法。");
				descriptionTable.Add("Gets or sets the uri to the rendering object.", "获取或设置呈现对象的URI。");
				descriptionTable.Add("Gets the Assembly File Version of the WebChart as a string", "获取字符串格式的WebChart的程序集文件版本");
				descriptionTable.Add("Gets the Assembly Version of the WebChart as a string", "获取字符串格式的WebChart的程序集版本");
				descriptionTable.Add("Occurs when the chart is redrawn.", "当图表重绘时触发。");
				descriptionTable.Add("Occurs when data series is drawing.", "当数据系列绘制时触发。");
				descriptionTable.Add("Gets the chart footer", "获取图表页脚。");
				descriptionTable.Add("Gets the chart header", "获取图表标头。");
				descriptionTable.Add("Gets the chart legend", "获取图表图例。");
				descriptionTable.Add("Gets the chart style", "获取图表样式。");
				descriptionTable.Add("Gets the ChartArea object.", "获取ChartArea对象。");
				descriptionTable.Add("Gets the ChartGroups object.  Each ChartGroup contains information related to data values and appearance", "获取ChartGroups对象。每一个ChartGroup对象包含关联到数据值和外观的信息");
				descriptionTable.Add("Gets the ChartLabels object", "获取ChartLabels对象。");
				descriptionTable.Add("Gets or sets the data source that is bound to the chart.", "获取或设置绑定到该图表的数据源。");
				descriptionTable.Add("Gets or sets the Image format to be used for the client side image.", "获取或设置用作客户端图像的图像格式。");
				descriptionTable.Add("Gets or sets the image quality created when the ImageFormat is set to jpeg.", "获取或设置当ImageFormat设置为JPEG时，创建的图像的质量水平。");
				descriptionTable.Add("Gets or sets the interval between the time the image was last accessed and the time when the image expires from the session, cache, or file object.", "获取或设置表示会话，缓存或者文件对象中的图像对象，自上次访问的过期时间。");
				descriptionTable.Add("Gets or sets the location of background image.", "获取或设置背景图的位置。");
				descriptionTable.Add("Gets the MapAreaCollection object used to generate client side image maps.", "获取用做产生客户端图像映射的MapAreaCollection对象。");
				descriptionTable.Add("Occurs when legend entry is drawing.", "当图例项进行绘制时触发。");
				descriptionTable.Add("Occurs when plot area is drawing.", "当绘图区进行绘制时触发。");
				descriptionTable.Add("Gets or sets a value indicating whether to use anti-aliasing while rendering chart text (only).", "获取或设置一个值，该值指示是否在呈现图表文本时使用抗锯齿模式（仅在呈现文本时）。");
				descriptionTable.Add("Gets or sets a value indicating whether to use anti-aliasing while rendering chart graphics (only).", "获取或设置一个值，该值指示是否在呈现图表图像本身时使用抗锯齿模式（仅在呈现图表图像时）。");
				descriptionTable.Add("Gets the VisualEffects object.", "获取VisualEffects对象。");
				descriptionTable.Add("Gets or sets the alternate text displayed in the control when the image is unavailable. Browsers that support the ToolTips feature display this text as a ToolTip.", "获取或设置当图片不可用时，控件中显示的替代文本。支持提示文本特性的浏览器将该文本显示为提示文本。");
				descriptionTable.Add("Gets or sets the location to a detailed description for the image.", "获取或设置图片详细描述的位置。");
				descriptionTable.Add("Gets or sets a value indicating whether the control generates an alternate text attribute for an empty string value.", "获取或设置一个值，该值指示是否控件为空白字符串的值生成替代文本属性。");
				descriptionTable.Add("Gets or sets the alignment of the control in relation to other elements on the Web page.", "获取或设置在Web页面上，控件相对于其他元素的对齐方式。");
				descriptionTable.Add("Occurs when the chart image is clicked.", "当单击图表图片时触发。");
				descriptionTable.Add("Gets or sets a value indicating whether to render the chart with grayscale instead of color.", "获取或设置一个值，该值指示是否使用灰度而替代彩色呈现图表。");
				descriptionTable.Add("Gets or sets a value specifying theme based automatic color generation.", "获取或设置一个值，该值指定基于主题的颜色生成。");
				descriptionTable.Add("Gets the collection of the VisualEffectsStyle.", "获取VisualEffectsStyle的集合。");
				descriptionTable.Add("Occurs when a chart General callback is made.", "当生成图表回调时触发。");
				descriptionTable.Add("Gets or sets the name of the control that should be shown during callback to provide visual feedback. If not specified, a default control is used.", "获取或设置在回调时显示用做视觉反馈的控件名称。如果未指定，使用一个默认控件。");
				descriptionTable.Add("Gets or sets the url of an image that should be shown during callback to provide visual feedback.", "获取或设置应当在回调过程中显示，用作视觉反馈的图片的URL。");
				descriptionTable.Add("Gets or sets a value indicating whether the control uses callback mechanism to load requested page to client.", "获取或设置一个值，该值指示是否该控件采用回调机制向客户端加载页面。");
				categoryTable.Add("Appearance", "外观");
				categoryTable.Add("Caching", "缓存");
				categoryTable.Add("Chart", "图表");
				categoryTable.Add("Version Information", "版本信息");
				stringTable.Add("About {0}...", "关于 {0}...");
				stringTable.Add("AspPage rendering cannot use file transfer.", "AspPage呈现过程无法使用文件传输。");
				stringTable.Add("Bad format of keyword(s)", "无效的关键字格式");
				stringTable.Add("Chart HttpHandler is not available.\r\n", "图表的HttpHandler不可用。\r\n");
				stringTable.Add("Chart Properties... ", "图表属性...");
				stringTable.Add("Chart Wizard... ", "图表向导... ");
				stringTable.Add("Chart2D xml files(*.chart2dxml)|*.chart2dxml|All files (*.*)|*.*", "Chart2D XML 文件(*.chart2dxml)|*.chart2dxml|所有文件 (*.*)|*.*");
				stringTable.Add("Load chart description from file", "从文件加载图表描述");
				stringTable.Add("Load Chart... ", "加载图表... ");
				stringTable.Add("Minimal angle should be positive", "最小角度应当为正直");
				stringTable.Add("Save chart description to file", "保存图表描述至文件");
				stringTable.Add("Save Chart... ", "保存图表... ");
				stringTable.Add("There was an error rendering the control.<br>Check to make sure all properties are valid.", "在呈现控件的时候发生错误。<br>请检查并确认所有属性有效。");
				// This value breaks its lines with \r\n, while the key uses \n alone. Only the key
				// takes part in matching, so the lookup text must still use the \n form.
				stringTable.Add("This image was generated\nby an BETA version\nof VelteNor MiviTo", "该图片由BETA版本的\r\nVelteNor MiviTo控件生成");
				stringTable.Add("This image was generated\nby an evaluation version\nof VelteNor MiviTo", "该图片由评估版本的\r\nVelteNor MiviTo控件生成");
				stringTable.Add("To use HttpHandler render method the following lines should be added to application web.config:\r\n", "为使用HttpHandler呈现方法，应当将以下内容添加至web.config：\r\n");
				stringTable.Add("Invalid string format.", "无效的格式字符串。");
				stringTable.Add("MapArea names must be unique.", "MapArea名称必须唯一。");
				stringTable.Add("Warning", "警告");
				stringTable.Add("Current data will be lost. Continue?", "当前数据将丢失。是否继续？");
				stringTable.Add("Reset Chart...", "重置图表...");
				stringTable.Add("Reset To Default Chart...", "重置为默认图表...");
				stringTable.Add("Visual Effects", "视觉效果");
				stringTable.Add("ChartType", "图表类型");
				stringTable.Add("Wizard...", "向导...");
				stringTable.Add("Properties...", "属性...");
				stringTable.Add("Do you want to add HttpHandler to web.config?", "是否将HttpHandler添加到web.config？");
				stringTable.Add("Confirmation", "确认");
				stringTable.Add("Add HttpHandler to web.config", "添加HttpHandler至web.config");
				stringTable.Add("Click on chart\nto run SmartDesigner", "单击图表以启动智能设置器");
				stringTable.Add("Enable Smart Designer", "启用智能设计器");
				stringTable.Add("Enables Smart Designer", "启用智能设计器");
				stringTable.Add("Small", "小");
				stringTable.Add("Large", "大");
				stringTable.Add("Increment", "增加");
				stringTable.Add("Decrement", "减少");
				stringTable.Add("Add ChartType Sample Data", "添加ChartType示例数据");
				stringTable.Add("Save Chart and Images... ", "保存图表和图片... ");
				stringTable.Add("Load Chart and Images... ", "加载图表和图片... ");
				// The final return ends the last block. A culture name that matches none of the
				// three prefixes reaches the end of the method without adding anything, so its
				// tables stay as passed in.
				return;
			}
		}
	}
}
