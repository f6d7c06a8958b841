/*
 * Fills three caller-supplied hash tables with translated text for Japanese, Korean or Chinese
 * cultures. Each entry's key is the exact English text and its value is the translation, so a
 * caller can swap an English string for its translation with one lookup. The culture is chosen by
 * the first two letters of the culture name. English and any other culture leave the tables as
 * they were. Each culture branch adds all of its entries and then returns, so at most one language
 * is ever loaded per call.
 */
using System;
using System.Collections;

namespace C1.Util.Localization
{
    /// <summary>
    /// Holds no state. Its one static method writes straight into the tables it is given, so the
    /// caller owns the tables, their lifetime and any later lookups against them.
    /// </summary>
    internal class ChartStringLocalizer
    {
        /// <summary>
        /// Adds property description texts to descriptions, property category names to categories,
        /// and messages and menu captions to strings, all keyed by English text. Hashtable.Add
        /// throws ArgumentException when a key is already present. A second call with the same
        /// tables and a matching culture therefore fails on its first entry, so callers must pass
        /// empty tables or tables without these keys. A null culture throws NullReferenceException
        /// at the first StartsWith.
        /// </summary>
        internal static void AddLocalizedStrings(Hashtable descriptions, Hashtable categories, Hashtable strings, Hashtable other, String culture)
        {
            // StartsWith here is case-sensitive, so "en-US" and "en-GB" both return at once and
            // add nothing. A name such as "EN-us" does not match and falls through to the later
            // checks, where it matches none of them either.
            if (culture.StartsWith("en"))
                return;

            // Any name that begins with "ja", such as "ja-JP", selects this block. Names such as
            // "de-DE" or "fr-FR" match none of the branches, and the method ends without adding
            // anything.
            if (culture.StartsWith("ja"))
            {
                // Keys must match the English text character for character, including the final
                // period or its absence. A caller whose text differs by one character finds no
                // entry and gets no translation.
                descriptions.Add("Gets or sets a value indicating whether to use anti-aliasing when rendering the chart.", "グラフを描画する際アンチエイリアスを使用するかどうか取得または設定します。");
                descriptions.Add("Gets or sets the mechanism used for rendering the chart image.", "グラフイメージの描画に使用するメカニズムを取得または設定します。");
                descriptions.Add("Gets or sets the method used to generate ids for session, cache and file transfers", "セッション変数、キャッシュ変数、ファイル名の各IDを生成するために使用する方法を取得または設定します。");
                descriptions.Add("Gets or sets the method used to transfer the chart image to the rendering url.", "イメージデータをソースページに転送するメソッドを");
                descriptions.Add("Gets or sets the uri to the rendering object.", "描画するオブジェクトの Uri を取得または設定します。");
                descriptions.Add("Gets the Assembly File Version of the WebChart as a string", "アセンブリのファイルバージョンを文字列で取得します。");
                descriptions.Add("Gets the Assembly Version of the WebChart as a string", "アセンブリのアセンブリバージョンを文字列で取得します。");
                descriptions.Add("Occurs when the chart is redrawn.", "グラフが再描画されるときに発生します。");
                descriptions.Add("Gets the chart style", "Style オブジェクトを取得します。");
                descriptions.Add("Gets the control chart area object", "コントロールの ChartArea オブジェクトを取得します。");
                descriptions.Add("Gets the control chart groups object", "コントロールの ChartGroups オブジェクトを取得します。");
                descriptions.Add("Gets the control chart labels object", "コントロールの ChartLabel オブジェクトを取得します。");
                descriptions.Add("Gets the control footer object", "コントロールの Footer オブジェクトを取得します。");
                descriptions.Add("Gets the control header object", "コントロールの Header オブジェクトを取得します。");
                descriptions.Add("Gets the control legend object", "コントロールの Legend オブジェクトを取得します。");
                descriptions.Add("Gets or sets the Image format to be used for the client side image.", "クライアント側イメージで使用するためのイメージフォーマットを取得または設定します。");
                descriptions.Add("Gets or sets the image quality created when the ImageFormat is set to jpeg.", "ImageFormat を JPEG に設定した際に、作成するイメージの品質を取得または設定します。");
                descriptions.Add("Gets or sets the interval between the time the image was last accessed and the time when the image expires from the session, cache, or file object.", "イメージへの最後のアクセス時刻から、イメージがセッション、キャッシュ、およびファイルオブジェクトから期限切れとなる時刻までの時間量を設定します。");
                descriptions.Add("Gets or sets the location of background image.", "背景イメージの位置を取得または設定します。");
                descriptions.Add("Gets the MapAreaCollection object used to generate client side image maps.", "クライアント側イメージマップの生成に使用する MapAreaCollection オブジェクトを取得します。");
                descriptions.Add("Gets or sets a value indicating whether to use anti-aliasing while rendering chart text (only).", "チャートのテキストを描画する際にアンチエイリアスを使用するかどうかを示す値を取得または設定します。");
                descriptions.Add("Gets or sets a value indicating whether to use anti-aliasing while rendering chart graphics (only).", "チャートのグラフィックを描画する際にアンチエイリアスを使用するかどうかを示す値を取得または設定します。");
                descriptions.Add("Occurs when the chart image is clicked.", "グラフイメージがクリックされたときに発生します。");
                descriptions.Add("Gets or sets a value indicating whether to render the chart with grayscale instead of color.", "グラフをグレースケールで描画するかどうかを表す値を取得または設定します。");
                descriptions.Add("Gets or sets a value specifying theme based automatic color generation.", "テーマ別色の自動生成を指定する値を取得または設定します。");
                descriptions.Add("Occurs when a chart General callback is made.", "General コールバックが実行されるときに発生します。");
                descriptions.Add("Gets or sets the name of the control that should be shown during callback to provide visual feedback. If not specified, a default control is used.", "コールバックの実行中に表示されるコントロールを決定します。指定されていない場合はデフォルトのコントロールが使用されます。");
                descriptions.Add("Gets or sets the url of an image that should be shown during callback to provide visual feedback.", "コールバックの実行中に表示されるイメージの URL です。");
                descriptions.Add("Gets or sets a value indicating whether the control uses callback mechanism to load requested page to client.", "要求されたページをクライアント側で表示するためにコールバック操作を使用するかどうかを指定する値を取得または設定します。");
                // Category keys are the short English group names, kept apart from descriptions
                // and strings. Because each table has its own key space, the same English word
                // could appear in two tables without a clash.
                categories.Add("Appearance", "表示");
                categories.Add("Caching", "キャッシュ");
                categories.Add("Chart", "グラフ");
                categories.Add("Version Information", "バージョン情報");
                // The {0} placeholder is kept in the translation, so String.Format with the same
                // argument works on either text. In Japanese the placeholder moves to the front of
                // the sentence, which is allowed because its position in the value does not have
                // to match the key.
                strings.Add("About {0}...", "{0} のバージョン情報...");
                strings.Add("AspPage rendering cannot use file transfer.", "ファイル転送を使用して ASP ページを描画することができません。");
                strings.Add("Bad format of keyword(s)", "キーワードの書式が不正です。");
                // The key ends with "\r\n". A lookup must include that line break to find this
                // entry, and the value ends with the same "\r\n" so that text appended after it
                // still starts on a new line.
                strings.Add("Chart HttpHandler is not available.\r\n", "グラフの HttpHandler は利用できません。\r\n");
                strings.Add("Chart Properties... ", "グラフのプロパティ... ");
                strings.Add("Chart Wizard... ", "グラフウィザード... ");
                // This is a file dialog filter in pipe-separated pairs of description and pattern.
                // Example: "Chart3D xml files(*.chart3dxml)|*.chart3dxml|All files (*.*)|*.*" has
                // four fields making two pairs. The translation keeps the same four fields and the
                // patterns unchanged, so the dialog still pairs each label with its pattern.
                strings.Add("Chart3D xml files(*.chart3dxml)|*.chart3dxml|All files (*.*)|*.*", "Chart3D xml ファイル(*.chart3dxml)|*.chart3dxml|すべてのファイル(*.*)|*.*");
                strings.Add("Load chart description from file", "グラフの詳細をファイルから読み込む");
                strings.Add("Load Chart... ", "グラフの読み込み... ");
                strings.Add("Minimal angle should be positive", "角度の最小値は正値でなければなりません");
                strings.Add("Save chart description to file", "グラフの詳細をファイルへ保存");
                strings.Add("Save Chart... ", "グラフの保存... ");
                // The <br> tag is kept in the value at the same point as in the key, so the
                // translated message breaks into two lines where the English one does when shown
                // as HTML.
                strings.Add("There was an error rendering the control.<br>Check to make sure all properties are valid.", "コントロールの描画時にエラーが発生しました。<br>全てのプロパティ設定が正しいかどうか確認してください。");
                // The two banner keys differ only in the word naming the release kind. Each needs
                // its own entry because a lookup matches the whole key, including its "\n" breaks.
                strings.Add("This image was generated\nby an BETA version\nof VelteNor MiviTo", "このイメージは、ベータ版の MiviTo コントロール\nによって作成されました。製品版では、このバナーは\n表示されません。");
                strings.Add("This image was generated\nby an evaluation version\nof VelteNor MiviTo", "このイメージは、評価版の MiviTo コントロール\nによって作成されました。製品版では、このバナーは\n表示されません。");
                // This key also ends in "\r\n". The translation ends the same way, so text
                // appended after it starts on a new line.
                strings.Add("To use HttpHandler render method the following lines should be added to application web.config:\r\n", "HttpHandler 描画メソッドを使用するには、アプリケーションの web.config に以下の行を追加する必要があります:\r\n");
                strings.Add("Invalid string format.", "書式文字列が不正です。");
                strings.Add("MapArea names must be unique.", "マップ領域名は一意でなければなりません。");
                strings.Add("Warning", "注意");
                strings.Add("Current data will be lost. Continue?", "現在のデータは失われます。続行しますか？");
                strings.Add("Reset Chart...", "グラフのリセット...");
                strings.Add("Reset To Default Chart...", "デフォルト設定へリセット...");
                strings.Add("ChartType", "グラフの種類");
                strings.Add("Wizard...", "ウィザード...");
                strings.Add("Properties...", "プロパティ...");
                strings.Add("Do you want to add HttpHandler to web.config?", "HttpHandler を web.config へ追加してもよろしいですか？");
                strings.Add("Confirmation", "確認");
                strings.Add("Add HttpHandler to web.config", "HttpHandler を web.config へ追加");
                strings.Add("Click on chart\nto run SmartDesigner", "スマートデザイナを実行するには\nグラフをクリックしてください。");
                // These two keys differ by one letter but map to the same translation, so either
                // English wording finds a translated text.
                strings.Add("Enable Smart Designer", "スマートデザイナを有効にするかどうかを指定します。");
                strings.Add("Enables Smart Designer", "スマートデザイナを有効にするかどうかを指定します。");
                // Returning here keeps the Korean and Chinese checks from running. Those checks
                // could not match a "ja" name anyway, so the return only saves the extra
                // comparisons.
                return;
            }

            // The Korean block adds the same set of English keys as the Japanese one, so any key
            // looked up under one of these cultures has an entry under the other.
            if (culture.StartsWith("ko"))
            {
                // Several Korean values end with a trailing space. The value is used as it is, so
                // that space is part of the text the caller receives.
                descriptions.Add("Gets or sets a value indicating whether to use anti-aliasing when rendering the chart.", "차트를 렌더링 할때 앤티-앨리어싱을 사용할지 여부를 나타내는 값을 가져오거나 설정한다. ");
                descriptions.Add("Gets or sets the mechanism used for rendering the chart image.", "차트 이미지의 렌더링에 사용되는 메커니즘을 가져오거나 설정한다. ");
                descriptions.Add("Gets or sets the method used to generate ids for session, cache and file transfers", "세션, 캐시 및 파일 전송에 대한 ID를 생성하는데 사용되는 방법을 가져 오거나 설정한다, ");
                descriptions.Add("Gets or sets the method used to transfer the chart image to the rendering url.", "차트 이미지를 렌더링 URL에 전송하는데 사용되는 방법을 가져 오거나 설정한다. ");
                descriptions.Add("Gets or sets the uri to the rendering object.", "URI을 렌더링 개체에 설정하거나 가져 온다.");
                descriptions.Add("Gets the Assembly File Version of the WebChart as a string", "웹차트의 어셈블리 파일 버전을 문자열로 가져 온다. ");
                descriptions.Add("Gets the Assembly Version of the WebChart as a string", "웹차트의 어셈블리 버전을 문자열로 가져 온다.");
                descriptions.Add("Occurs when the chart is redrawn.", "차트를 다시 그려야 할때 발생한다. ");
                descriptions.Add("Gets the chart style", "차트 스타일을 가져 온다. ");
                descriptions.Add("Gets the control chart area object", "컨트롤 차트 영역 개체를 가져 온다. ");
                descriptions.Add("Gets the control chart groups object", "컨트롤 차트 그룹 개체를 가져 온다.");
                descriptions.Add("Gets the control chart labels object", "컨트롤 차트 레이블 개체를 가져 온다.");
                descriptions.Add("Gets the control footer object", "컨트롤 푸터(footer) 개체를 가져 온다. ");
                descriptions.Add("Gets the control header object", "컨트롤 헤더 개체를 가져 온다. ");
                descriptions.Add("Gets the control legend object", "컨트롤 레전드(legend) 개체를 가져 온다. ");
                descriptions.Add("Gets or sets the Image format to be used for the client side image.", "클라이언트 사이드 이미지에 사용될 이미지 포멧을 가져 오거나 설정한다. ");
                descriptions.Add("Gets or sets the image quality created when the ImageFormat is set to jpeg.", "이미지포멧(ImageFormat)이 JPEG으로 설정할 떄 생성된 이미지의 품질를 가져오거나 설정한다. ");
                descriptions.Add("Gets or sets the interval between the time the image was last accessed and the time when the image expires from the session, cache, or file object.", "이미지가 마지막으로 액세스 한 시간과 이미지가 세션의 캐시 또는 파일 개체에서 만료 한 시간 사이의 간격을 가져오거나 설정한다. ");
                descriptions.Add("Gets or sets the location of background image.", "배경 이미지의 위치를 가져오거나 설정한다. ");
                descriptions.Add("Gets the MapAreaCollection object used to generate client side image maps.", "클라이언트 사이드 이미지 맵을 생성하는데 사용된 MapAreaCollection 개체를 가저온다. ");
                descriptions.Add("Gets or sets a value indicating whether to use anti-aliasing while rendering chart text (only).", "차트 텍스트(만)를 렌더링 하는 동안 앤티-앨리어싱을 사용할지 여부를 나타내는 값을 가져오던지 설정한다. ");
                descriptions.Add("Gets or sets a value indicating whether to use anti-aliasing while rendering chart graphics (only).", "차트 그래픽(만)를 렌더링 하는 동안 앤티-앨리어싱을 사용할지 여부를 나타내는 값을 가져오던지 설정한다. ");
                descriptions.Add("Occurs when the chart image is clicked.", "차트 이미지를 클릭할 때 발생한다. ");
                descriptions.Add("Gets or sets a value indicating whether to render the chart with grayscale instead of color.", "칼러 대신에 그레이스케일로 차트를 렌더링 할지 여부를 나타내는 값을 가져오거나 설정한다. ");
                descriptions.Add("Gets or sets a value specifying theme based automatic color generation.", "자동 칼러 생성 기반의 테마를 지정하는 값을 가져오거나 설정한다. ");
                descriptions.Add("Occurs when a chart General callback is made.", "차트 일반 콜백이 만들어질 때 발생한다. ");
                descriptions.Add("Gets or sets the name of the control that should be shown during callback to provide visual feedback. If not specified, a default control is used.", "비주얼 피드백을 제공하기 위해 콜백 하는 동안 표시할 컨트롤의 이름을 가져오거나 설정한다. 지정되지 않으면 디폴트 컨트롤이 사용된다. ");
                descriptions.Add("Gets or sets the url of an image that should be shown during callback to provide visual feedback.", "비주얼 피드백을 제공하기 위해 콜백 하는 동안 표시할 이미지의 URL을 가져오거나 설정한다. ");
                descriptions.Add("Gets or sets a value indicating whether the control uses callback mechanism to load requested page to client.", "컨트롤이 요청한 페이지를 클라이언트에 로드하기 위해 콜백 메커니즘을 사용하는지 여부를 나타내는 값을 가져오거나 설정한다. ");
                // These are the same four category keys as in the Japanese block, so the same
                // category names are translated under either culture.
                categories.Add("Appearance", "외관");
                categories.Add("Caching", "캐싱");
                categories.Add("Chart", "차트");
                categories.Add("Version Information", "버전 정보");
                // The placeholder {0} stays in the value, so formatting with one argument gives,
                // for example, "X에 관하여..." when the argument is "X".
                strings.Add("About {0}...", "{0}에 관하여...");
                strings.Add("AspPage rendering cannot use file transfer.", "AspPage 렌더링은 파일 전송을 사용할 수 없다. ");
                strings.Add("Bad format of keyword(s)", "키워드의 잘못된 형식(들)");
                strings.Add("Chart HttpHandler is not available.\r\n", "차트 HttpHandler는 사용할 수 없다.\r\n");
                strings.Add("Chart Properties... ", "차트 속성... ");
                strings.Add("Chart Wizard... ", "차트 마법사... ");
                // Here the value repeats the key unchanged, so under a Korean culture the file
                // dialog shows the English filter text with the same two pairs.
                strings.Add("Chart3D xml files(*.chart3dxml)|*.chart3dxml|All files (*.*)|*.*", "Chart3D xml files(*.chart3dxml)|*.chart3dxml|All files (*.*)|*.*");
                strings.Add("Load chart description from file", "파일에서 차트 설명을 로드한다.");
                strings.Add("Load Chart... ", "차트를 로드 한다... ");
                strings.Add("Minimal angle should be positive", "최소 각도는 양수여야 한다.");
                strings.Add("Save chart description to file", "차트 설명을 파일에 저장한다");
                strings.Add("Save Chart... ", "차트를 저장한다... ");
                strings.Add("There was an error rendering the control.<br>Check to make sure all properties are valid.", "컨트롤를 렌더링하는 동안 에러가 발생했다.<br>모든 속성이 유효한지 확인하세요.");
                // The value has its own "\n" breaks, placed for Korean word order. A lookup still
                // uses the English key with its original breaks.
                strings.Add("This image was generated\nby an BETA version\nof VelteNor MiviTo", "이 이미지는 \nof VelteNor MiviTo의\n베타 버전에 의해 생성되었다.");
                strings.Add("This image was generated\nby an evaluation version\nof VelteNor MiviTo", "이 이미지는 \nVelteNor MiviTo의 \n평가 버전에 의해 생성되었다. ");
                // The value contains a tab and ends in "\r\n" like the key. The trailing line
                // break lets following text start on a new line as it does in English.
                strings.Add("To use HttpHandler render method the following lines should be added to application web.config:\r\n", "HttpHandler 렌더링 방법을 사용하려면\t 다음 라인을 어플리케이션에 추가해야 한다 web.config:\r\n");
                strings.Add("Invalid string format.", "잘못된 문자열 포멧.");
                strings.Add("MapArea names must be unique.", "MapArea 이름은 고유해야 한다.");
                strings.Add("Warning", "경고");
                strings.Add("Current data will be lost. Continue?", "현재 데이터가 손실되었다. 계속 진행하시겠습니까?");
                strings.Add("Reset Chart...", "차트를 리셋 한다...");
                strings.Add("Reset To Default Chart...", "디폴트 차트로 재설정한다...");
                strings.Add("ChartType", "차트타입(ChartType)");
                strings.Add("Wizard...", "마법사...");
                strings.Add("Properties...", "속성...");
                strings.Add("Do you want to add HttpHandler to web.config?", "HttpHandler를 web.config에 추가하시겠습니까?");
                strings.Add("Confirmation", "확인");
                strings.Add("Add HttpHandler to web.config", "HttpHandler를 web.config에 추가한다.");
                strings.Add("Click on chart\nto run SmartDesigner", "스마트디자이너(SmartDesigner)를\n실행하기 위해 차트 을 클릭한다. ");
                strings.Add("Enable Smart Designer", "스마트 디자이너를 적용 한다. ");
                strings.Add("Enables Smart Designer", "스마트 디자이너를 적용 한다. ");
                // Returning here skips the Chinese check, which a "ko" name could not match.
                return;
            }

            // Any name beginning with "zh" selects this block, so "zh-CN" and "zh-TW" get the same
            // simplified Chinese text.
            if (culture.StartsWith("zh"))
            {
                // The description keys are the same English sentences as in the other two blocks,
                // so a caller uses one set of keys whatever the culture.
                descriptions.Add("Gets or sets a value indicating whether to use anti-aliasing when rendering the chart.", "获取或设置一个值，该值指示是否在呈现图表时使用抗锯齿模式。");
                descriptions.Add("Gets or sets the mechanism used for rendering the chart image.", "获取或设置用作图表图片呈现的机制。");
                descriptions.Add("Gets or sets the method used to generate ids for session, cache and file transfers", "获取或设置用作产生会话，缓存以及文件交换的标识符的方法");
                descriptions.Add("Gets or sets the method used to transfer the chart image to the rendering url.", "获取或设置将图表图像传输给呈现URL的方法。");
                descriptions.Add("Gets or sets the uri to the rendering object.", "获取或设置呈现对象的URI。");
                descriptions.Add("Gets the Assembly File Version of the WebChart as a string", "获取字符串格式的WebChart的程序集文件版本");
                descriptions.Add("Gets the Assembly Version of the WebChart as a string", "获取字符串格式的WebChart的程序集版本");
                descriptions.Add("Occurs when the chart is redrawn.", "当图表重绘时触发。");
                descriptions.Add("Gets the chart style", "获取图表样式。");
                descriptions.Add("Gets the control chart area object", "获取控件的图表区域对象。");
                descriptions.Add("Gets the control chart groups object", "获取控件的图表分组对象。");
                descriptions.Add("Gets the control chart labels object", "获取控件的图表标签对象。");
                descriptions.Add("Gets the control footer object", "获取控件的页脚对象。");
                descriptions.Add("Gets the control header object", "获取控件的标头对象。");
                descriptions.Add("Gets the control legend object", "获取控件的图例对象。");
                descriptions.Add("Gets or sets the Image format to be used for the client side image.", "获取或设置用作客户端图像的图像格式。");
                descriptions.Add("Gets or sets the image quality created when the ImageFormat is set to jpeg.", "获取或设置当ImageFormat设置为JPEG时，创建的图像的质量水平。");
                descriptions.Add("Gets or sets the interval between the time the image was last accessed and the time when the image expires from the session, cache, or file object.", "获取或设置表示会话，缓存或者文件对象中的图像对象，自上次访问的过期时间。");
                descriptions.Add("Gets or sets the location of background image.", "获取或设置背景图的位置。");
                descriptions.Add("Gets the MapAreaCollection object used to generate client side image maps.", "获取用做产生客户端图像映射的MapAreaCollection对象。");
                descriptions.Add("Gets or sets a value indicating whether to use anti-aliasing while rendering chart text (only).", "获取或设置一个值，该值指示是否在呈现图表文本时使用抗锯齿模式（仅在呈现文本时）。");
                descriptions.Add("Gets or sets a value indicating whether to use anti-aliasing while rendering chart graphics (only).", "获取或设置一个值，该值指示是否在呈现图表图像本身时使用抗锯齿模式（仅在呈现图表图像时）。");
                descriptions.Add("Occurs when the chart image is clicked.", "当单击图表图片时触发。");
                descriptions.Add("Gets or sets a value indicating whether to render the chart with grayscale instead of color.", "获取或设置一个值，该值指示是否使用灰度而替代彩色呈现图表。");
                descriptions.Add("Gets or sets a value specifying theme based automatic color generation.", "获取或设置一个值，该值指定基于主题的颜色生成。");
                descriptions.Add("Occurs when a chart General callback is made.", "当生成图表回调时触发。");
                descriptions.Add("Gets or sets the name of the control that should be shown during callback to provide visual feedback. If not specified, a default control is used.", "获取或设置在回调时显示用做视觉反馈的控件名称。如果未指定，使用一个默认控件。");
                descriptions.Add("Gets or sets the url of an image that should be shown during callback to provide visual feedback.", "获取或设置应当在回调过程中显示，用作视觉反馈的图片的URL。");
                descriptions.Add("Gets or sets a value indicating whether the control uses callback mechanism to load requested page to client.", "获取或设置一个值，该值指示是否该控件采用回调机制向客户端加载页面。");
                // These are the same four category keys again, so category lookups behave the same
                // for all three supported cultures.
                categories.Add("Appearance", "外观");
                categories.Add("Caching", "缓存");
                categories.Add("Chart", "图表");
                categories.Add("Version Information", "版本信息");
                // The placeholder is kept with a space before it. Formatting with "X" gives "关于
                // X...".
                strings.Add("About {0}...", "关于 {0}...");
                strings.Add("AspPage rendering cannot use file transfer.", "AspPage呈现过程无法使用文件传输。");
                strings.Add("Bad format of keyword(s)", "无效的关键字格式");
                strings.Add("Chart HttpHandler is not available.\r\n", "图表的HttpHandler不可用。\r\n");
                strings.Add("Chart Properties... ", "图表属性...");
                strings.Add("Chart Wizard... ", "图表向导... ");
                // The translated labels keep the pipe-separated four-field layout and the
                // unchanged "*.chart3dxml" and "*.*" patterns, so the dialog pairs still line up.
                strings.Add("Chart3D xml files(*.chart3dxml)|*.chart3dxml|All files (*.*)|*.*", "Chart3D xml文件(*.chart3dxml)|*.chart3dxml|所有文件 (*.*)|*.*");
                strings.Add("Load chart description from file", "从文件加载图表描述");
                strings.Add("Load Chart... ", "加载图表... ");
                strings.Add("Minimal angle should be positive", "最小角度应当为正直");
                strings.Add("Save chart description to file", "保存图表描述至文件");
                strings.Add("Save Chart... ", "保存图表... ");
                strings.Add("There was an error rendering the control.<br>Check to make sure all properties are valid.", "在呈现控件的时候发生错误。<br>请检查并确认所有属性有效。");
                // The value breaks its text with "\r\n" into two lines, while the key uses "\n"
                // three times. A value's line count and break characters need not match its key's,
                // because only the key is compared.
                strings.Add("This image was generated\nby an BETA version\nof VelteNor MiviTo", "该图片由BETA版本的\r\nVelteNor MiviTo控件生成");
                strings.Add("This image was generated\nby an evaluation version\nof VelteNor MiviTo", "该图片由评估版本的\r\nVelteNor MiviTo控件生成");
                strings.Add("To use HttpHandler render method the following lines should be added to application web.config:\r\n", "为使用HttpHandler呈现方法，应当将以下内容添加至web.config：\r\n");
                strings.Add("Invalid string format.", "无效的格式字符串。");
                strings.Add("MapArea names must be unique.", "MapArea名称必须唯一。");
                strings.Add("Warning", "警告");
                strings.Add("Current data will be lost. Continue?", "当前数据将丢失。是否继续？");
                strings.Add("Reset Chart...", "重置图表...");
                strings.Add("Reset To Default Chart...", "重置为默认图表...");
                strings.Add("ChartType", "图表类型");
                strings.Add("Wizard...", "向导...");
                strings.Add("Properties...", "属性...");
                strings.Add("Do you want to add HttpHandler to web.config?", "是否将HttpHandler添加到web.config？");
                strings.Add("Confirmation", "确认");
                strings.Add("Add HttpHandler to web.config", "添加HttpHandler至web.config");
                strings.Add("Click on chart\nto run SmartDesigner", "单击图表以启动智能设置器");
                strings.Add("Enable Smart Designer", "启用智能设计器");
                strings.Add("Enables Smart Designer", "启用智能设计器");
                // This is the last culture branch. Falling out of the method after it is the same
                // as returning, so this return has no further effect.
                return;
            }
        }
    }
}
