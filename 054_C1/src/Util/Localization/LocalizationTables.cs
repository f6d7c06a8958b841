/*
 * Fills caller-supplied Hashtables with Japanese, Korean or Chinese text for English description,
 * caption and message strings, choosing the language from the prefix of a tag. LoadTranslations is
 * the entry point. It first calls FillTranslationTables, which inserts the core entries with
 * Hashtable.Add. It then tops up three of the tables through the nested TranslationAdder, whose
 * AddIfMissing keeps any value already stored. The fourth table receives five newly built per-form
 * Hashtables keyed by form name. Because the core step uses Add, the tables must start without
 * those keys, and a repeated fill into the same tables throws ArgumentException.
 */
using System;
using System.Collections;

namespace C1.Util.Localization
{
    /// <summary>
    /// Has only static members and no instance state, so it is used without creating an object.
    /// Both filling methods return void and deliver their results by mutating the Hashtables the
    /// caller passes in.
    /// </summary>
    internal class LocalizationTables
    {
        /// <summary>
        /// Backing store for Localized. Being static, one value is shared by every caller in the
        /// application domain. Neither filling method reads or writes it, so it holds false until
        /// something assigns it.
        /// </summary>
        private static bool _localized;

        /// <summary>
        /// Plain read/write access to _localized with no validation and no side effect. Setting it
        /// neither loads nor clears any translation table.
        /// </summary>
        internal static bool Localized
        {
            get { return _localized; }
            set { _localized = value; }
        }

        /// <summary>
        /// Adds the core entries for the language selected by prefix: "ja" or the exact tag
        /// "saveLocalizations", "ko", or "zh". Every insert uses Hashtable.Add, which throws
        /// ArgumentException when the key already exists. Each table must therefore start without
        /// these keys. A second call on the same tables fails on its first key and leaves whatever
        /// was added before the throw. A null language throws at the first StartsWith. Any other
        /// prefix, such as "fr" or "de-DE", adds nothing, though the five local tables are still
        /// allocated.
        /// </summary>
        internal static void FillTranslationTables(Hashtable localization, Hashtable localizationForms1, Hashtable localizationForms2, Hashtable localizationForms3, string language)
        {
            // Local alias for the tag; every prefix test below reads it. The tests are
            // case-sensitive, so "ja-JP" selects the Japanese block while "JA-JP" selects none and
            // leaves the tables unchanged.
            string lan = language;

            // Any tag beginning with "en" ("en", "en-US", "en-GB") returns before anything is
            // allocated or added, so the four tables come back exactly as they were passed in.
            if (lan.StartsWith("en")) // English, no need to localize
                return;

            // Five per-form tables are created on every non-English call, even when no language
            // block matches. They reach the caller only when a block registers them in
            // localizationForms3; otherwise they are dropped on return. All three language blocks
            // reuse the same five variables. This works because the prefix tests exclude each
            // other, so at most one block fills them per call.
            Hashtable formJapanese1 = new Hashtable();
            Hashtable formJapanese2 = new Hashtable();
            Hashtable formJapanese3 = new Hashtable();
            Hashtable formJapanese4 = new Hashtable();
            Hashtable formJapanese5 = new Hashtable();

            // Besides "ja"-prefixed tags, the exact string "saveLocalizations" selects the
            // Japanese entries. The equality test is ordinal and case-sensitive, so
            // "SaveLocalizations" matches nothing. That tag starts with neither "ko" nor "zh", so
            // no second block can run and throw on keys this block already added.
            if (lan.StartsWith("ja") || lan == "saveLocalizations")
            {
                //--- Global ---
                localization.Add("Array of z-value data.", "Z 値データの配列です。");
                // Each key in the main description table is an English sentence matched character
                // for character, including case, final periods and doubled spaces. Editing a key's
                // punctuation creates a different key, and a lookup with the old text no longer
                // finds a translation.
                localization.Add("Auto calculation of contour levels", "等高レベルの間隔を決定するために、線形分布表を使用するかどうか取得または設定します。");
                localization.Add("Axis grid across X", "X 軸を横切る軸グリッドです。");
                localization.Add("Axis grid across Y", "Y 軸を横切る軸グリッドです。");
                localization.Add("Axis grid across Z", "Z 軸を横切る軸グリッドです。");
                localization.Add("Axis grid style", "軸グリッドのスタイルです。");
                localization.Add("Axis title", "軸のタイトルです。");
                // A separate entry from "Axis title" just above: the final period makes a
                // different Hashtable key, so both spellings resolve. Here both map to the same
                // text, and the two Adds do not collide.
                localization.Add("Axis title.", "軸のタイトルです。");
                localization.Add("Background color of 3-D cube", "3D キューブの背景色を取得または設定します。");
                localization.Add("Bar color", "棒の色を取得または設定します。");
                localization.Add("Bar column width(%)", "棒の列幅の割合を取得または設定します。");
                localization.Add("Bar origin(z-coordinate)", "棒グラフの起点（Z 座標）を取得または設定します。");
                localization.Add("Bar row width(%)", "棒の行幅の割合を取得または設定します。");
                localization.Add("Column mesh filter", "列のデータ結線の密度を取得または設定します。");
                // The "-1" inside this key is plain text that nothing here interprets. The value
                // keeps the literal -1, so the number reads the same in both languages.
                localization.Add("Column number. If -1 then color applied to all column", "列番号を取得または設定します。-1を設定すると、すべての列に色が適用されます。");
                localization.Add("Determines position of axis annotation and text.", "軸ラベルやテキストの位置を取得または設定します。");
                localization.Add("Foreground color of 3-D cube", "3D キューブの前景色を取得または設定します。");
                // This key and the next open with "Get or sets" and are stored exactly so. Lookup
                // is exact, so the text being translated must use this identical wording; the
                // "Gets or sets" spelling would be a different key.
                localization.Add("Get or sets whether major tickmark values are calculated automatically", "主目盛の値を自動的に計算するかどうか取得または設定します。");
                localization.Add("Get or sets whether minor tickmark values are calculated automatically", "副目盛の値を自動的に計算するかどうか取得または設定します。");
                localization.Add("Gets axis value labels collection.", "軸の ValueLabels コレクションを取得します。");
                localization.Add("Gets bar color collection.", "BarColor のコレクションを取得します。");
                localization.Add("Gets chart group", "Chart3DGroup を取得します。");
                localization.Add("Gets chart groups collection", "Chart3DGroup のコレクションを取得します。");
                localization.Add("Gets colors collection for contour", "等高線の色コレクションを取得します。");
                localization.Add("Gets column labels collection", "列ラベルのコレクションを取得します。");
                localization.Add("Gets contour style collection", "等高線スタイルのコレクションを取得します。");
                // Differs from the preceding key only by the plural "styles". The two are distinct
                // keys mapping to the same value, so either spelling finds a translation.
                localization.Add("Gets contour styles collection", "等高線スタイルのコレクションを取得します。");
                localization.Add("Gets label collection", "ラベルのコレクションを取得します。");
                localization.Add("Gets levels list", "レベルのリストを取得します。");
                localization.Add("Gets or set array of distances between data columns.", "データの列間の間隔の配列を取得または設定します。");
                localization.Add("Gets or set array of distances between data rows.", "データの行間の間隔の配列を取得または設定します。");
                localization.Add("Gets or set data array for contour(4D-chart).", "等高線（4D チャート）のデータ配列を取得または設定します。");
                localization.Add("Gets or set data layout.", "データレイアウトを取得または設定します。");
                localization.Add("Gets or set dataset", "データセットを取得または設定します。");
                localization.Add("Gets or set first color for contour", "等高線の最初の色を取得または設定します。");
                localization.Add("Gets or set index for label", "ラベルのインデックスを取得または設定します。");
                localization.Add("Gets or set irregular grid dataset", "不規則グリッドのデータセットを取得または設定します。");
                localization.Add("Gets or set label text", "ラベルテキストを取得または設定します。");
                localization.Add("Gets or set level value", "レベル値を取得または設定します。");
                localization.Add("Gets or set line style for drawing contours", "等高線を描画する線のスタイルを取得または設定します。");
                localization.Add("Gets or set point dataset", "ポイントのデータセットを取得または設定します。");
                localization.Add("Gets or set regular grid dataset", "標準グリッドのデータセットを取得または設定します。");
                localization.Add("Gets or set second color for contour", "等高線の二次色を取得または設定します。");
                localization.Add("Gets or set zone fill color", "領域区分の塗りつぶし色を取得または設定します。");
                localization.Add("Gets or sets a value indicating whether to use anti-aliasing when rendering the chart.", "グラフを描画する際アンチエイリアスを使用するかどうか取得または設定します。");
                localization.Add("Gets or sets a value indicating whether to use double buffer when repainting the chart.", "グラフを描画する際ダブルバッファを使用するかどうか取得または設定します。");
                localization.Add("Gets or sets array of levels for contour calculation", "等高線の計算のためのレベルの配列を取得または設定します。");
                localization.Add("Gets or sets column format", "列の書式を取得または設定します。");
                localization.Add("Gets or sets level style", "レベルのスタイルを取得または設定します。");
                localization.Add("Gets or sets numbers of contours", "等高線の数を取得または設定します。");
                localization.Add("Gets or sets permission to allow the chart to redraw itself", "グラフを再描画することを可能にするかどうか取得または設定します。");
                localization.Add("Gets or sets predefined colors for contour styles", "等高線スタイルの定義済みの色のコレクションを取得します。");
                localization.Add("Gets or sets predefined view.", "定義済みの表示設定を取得または設定します。");
                localization.Add("Gets or sets row format", "行の書式を取得または設定します。");
                localization.Add("Gets or sets the 3D-view plane of the label", "ラベルの 3D 表示面を取得または設定します。");
                localization.Add("Gets or sets the annotation format string used with manual formats", "手動による書式設定で使用して、軸ラベルの書式文字列を取得または設定します。");
                localization.Add("Gets or sets the annotation format", "軸ラベルの書式を取得または設定します。");
                localization.Add("Gets or sets the attachment data for the label", "ラベルの添付データを取得または設定します。");
                localization.Add("Gets or sets the backcolor", "背景色を取得または設定します。");
                localization.Add("Gets or sets the border color", "枠線の色を取得または設定します。");
                localization.Add("Gets or sets the border style", "枠線のスタイルを取得または設定します。");
                localization.Add("Gets or sets the border thickness", "枠線の太さを取得または設定します。");
                localization.Add("Gets or sets the color of a data point symbol", "データポイントシンボルの色を取得または設定します。");
                localization.Add("Gets or sets the color of a plotted line", "描画する線の色を取得または設定します。");
                localization.Add("Gets or sets the control style", "コントロールのスタイルを取得または設定します。");
                // Two spaces follow the first period in this key and in several below. Those
                // spaces belong to the key, so collapsing them to one would make the stored key
                // and the lookup text differ.
                localization.Add("Gets or sets the default location of the object.  Negative values will allow autopositioning.", "オブジェクトのデフォルトの位置を取得または設定します。負数の場合、自動的に位置を設定します。");
                localization.Add("Gets or sets the default size of the object.  Negative values will allow autopositioning.", "オブジェクトのデフォルトのサイズを取得または設定します。負数の場合、自動的にサイズを設定します。");
                localization.Add("Gets or sets the font object", "Font オブジェクトを取得します。");
                localization.Add("Gets or sets the forecolor", "前景色を取得または設定します。");
                localization.Add("Gets or sets the general positioning of the legend", "凡例の一般的な位置を取得または設定します。");
                localization.Add("Gets or sets the general positioning of the object", "オブジェクトの一般的な位置を取得または設定します。");
                localization.Add("Gets or sets the image alignment", "イメージの配置を取得または設定します。");
                localization.Add("Gets or sets the label attachment method", "ラベルの添付方法を取得または設定します。");
                localization.Add("Gets or sets the label name", "ラベル名を取得または設定します。");
                localization.Add("Gets or sets the legend orientation", "凡例の方向を取得または設定します。");
                localization.Add("Gets or sets the legend type of zoned chart.", "領域区分グラフの凡例の形式を取得または設定します。");
                // Unlike the ChartArea variant further down, this key has no period after
                // "LocationDefault". Apart from the differing subject, that alone makes the two
                // independent entries.
                localization.Add("Gets or sets the location of the object in chart control client coordinates.  Modifying this value will change LocationDefault", "グラフコントロールのクライアント座標で、オブジェクトの位置を取得または設定します。この値を変更すると LocationDefault が更新されます。");
                localization.Add("Gets or sets the maximum value of the axis", "軸の最大値を取得または設定します。");
                localization.Add("Gets or sets the minimum value of the axis", "軸の最小値を取得または設定します。");
                localization.Add("Gets or sets the object visibility", "オブジェクトを表示するかどうか取得または設定します。");
                localization.Add("Gets or sets the offset distance from an associated data point", "関連するデータ点からのオフセットの距離を取得または設定します。");
                localization.Add("Gets or sets the opaqueness of the background", "背景を不透明にするかどうか取得または設定します。");
                localization.Add("Gets or sets the outline color of the data point symbol", "データ点のシンボルの輪郭線の色を取得または設定します。");
                localization.Add("Gets or sets the outline width of the data point symbol", "データ点のシンボルの輪郭線の幅を取得または設定します。");
                localization.Add("Gets or sets the pattern of a plotted line", "描画する線のパターンを取得または設定します。");
                localization.Add("Gets or sets the position of the label relative it's specified location", "指定した位置を基準にラベルの位置を取得または設定します。");
                localization.Add("Gets or sets the primary text of the object", "オブジェクトの一次テキストを取得または設定します。");
                localization.Add("Gets or sets the radius of rounding for all corners of rectangle.", "矩形のすべての角に対する丸め処理の半径を取得または設定します。");
                localization.Add("Gets or sets the radius of rounding for left bottom corner of rectangle.", "矩形の左下の角に対する丸め処理の半径を取得または設定します。");
                localization.Add("Gets or sets the radius of rounding for left top corner of rectangle.", "矩形の左上の角に対する丸め処理の半径を取得または設定します。");
                localization.Add("Gets or sets the radius of rounding for right bottom corner of rectangle.", "矩形の右下の角に対する丸め処理の半径を取得または設定します。");
                localization.Add("Gets or sets the radius of rounding for right top corner of rectangle.", "矩形の右上の角に対する丸め処理の半径を取得または設定します。");
                localization.Add("Gets or sets the second backcolor.", "二次背景色を取得または設定します。");
                localization.Add("Gets or sets the series label.", "データセットのラベルを取得または設定します。");
                localization.Add("Gets or sets the series visibility.", "データセットを表示するかどうか取得または設定します。");
                localization.Add("Gets or sets the shape of a data point symbol", "データポイントシンボルの形状を取得または設定します。");
                localization.Add("Gets or sets the size of a data point symbol", "データポイントシンボルのサイズを取得または設定します。");
                localization.Add("Gets or sets the size of the object in chart control client coordinates.  Modifying this value will change SizeDefault.", "グラフコントロールのクライアント座標で、オブジェクトのサイズを取得または設定します。この値を変更すると SizeDefault が更新されます。");
                localization.Add("Gets or sets the text horizontal alignment", "テキストの水平方向の配置を取得または設定します。");
                localization.Add("Gets or sets the text orientation", "テキストの方向を取得または設定します。");
                localization.Add("Gets or sets the text rotational orientation", "テキストの回転方向を取得または設定します。");
                localization.Add("Gets or sets the text vertical alignment", "テキストの垂直方向の配置を取得または設定します。");
                localization.Add("Gets or sets the thickness of a plotted line", "描画する線の太さを取得または設定します。");
                localization.Add("Gets or sets the type of gradient background filling.", "背景のグラデーションによる塗潰しスタイルを取得または設定します。");
                localization.Add("Gets or sets the type of hatch background filling.", "背景のハッチパターンによる塗潰しスタイルを取得または設定します。");
                localization.Add("Gets or sets the units between major tick marks", "主目盛の単位を取得または設定します。");
                localization.Add("Gets or sets the units between minor tick marks", "副目盛の単位を取得または設定します。");
                localization.Add("Gets or sets the whether the background is opaque", "背景を不透明にするかどうか取得または設定します。");
                localization.Add("Gets or sets transparency of data plotting", "描画するデータの透過率を取得または設定します。");
                localization.Add("Gets or sets type of chart", "グラフの種類を取得または設定します。");
                localization.Add("Gets or sets view parameters.", "表示のパラメータを取得または設定します。");
                localization.Add("Gets or sets whether a connecting line is drawn to an associated data point", "関連するデータ点を結んだ線を描画するかどうかを取得または設定します。");
                localization.Add("Gets or sets whether a print dialog is used when printing", "印刷時に印刷ダイアログを使用するかどうか取得または設定します。");
                localization.Add("Gets or sets whether grid lines are to appear on the XY-plane.", "XY 面上にグリッド線を表示するかどうかを取得または設定します。");
                localization.Add("Gets or sets whether grid lines are to appear on the XZ-plane.", "XZ 面上にグリッド線を表示するかどうかを取得または設定します。");
                localization.Add("Gets or sets whether grid lines are to appear on the YZ-plane.", "YZ 面上にグリッド線を表示するかどうかを取得または設定します。");
                localization.Add("Gets or sets whether text automatically wraps", "テキストを自動的にワードラップするかどうか取得または設定します。");
                localization.Add("Gets or sets whether the axis minimum value is calculated automatically", "軸の最小値を自動的に計算するかどうか取得または設定します。");
                localization.Add("Gets or sets whether the full plotting cube is shown.", "プロットキューブ全体を表示するかどうか取得または設定します。");
                localization.Add("Gets or sets whether the series points are connected with lines.", "データセットのポイントを線で結ぶかどうか取得または設定します。");
                localization.Add("Gets or sets zone calculation method", "領域区分の計算方法を取得または設定します。");
                localization.Add("Gets point series collection", "データ点のデータセットのコレクションを取得します。");
                localization.Add("Gets row labels collection", "行ラベルのコレクションを取得します。");
                localization.Add("Gets the 3d-view object", "View オブジェクトを取得します。");
                localization.Add("Gets the Assembly File Version of the Chart as a string", "アセンブリのファイルバージョンを文字列で取得します。");
                localization.Add("Gets the Assembly Version of the Chart as a string", "アセンブリのアセンブリバージョンを文字列で取得します。");
                localization.Add("Gets the axes collection object", "軸のコレクションを取得します。");
                localization.Add("Gets the axis grid.", "軸のグリッドを取得します。");
                localization.Add("Gets the axis label font", "軸ラベルのフォントを取得します。");
                localization.Add("Gets the axis title font", "軸タイトルのフォントを取得します。");
                localization.Add("Gets the bar object", "Bar オブジェクトを取得します。");
                localization.Add("Gets the border object", "Border オブジェクトを取得します。");
                localization.Add("Gets the border rounding.", "枠線の角の丸め処理に関する設定です。");
                localization.Add("Gets the ceiling object", "Ceiling オブジェクトを取得します。");
                localization.Add("Gets the chart area style", "AreaStyle オブジェクトを取得します。");
                localization.Add("Gets the chart data object", "ChartData オブジェクトを取得します。");
                localization.Add("Gets the chart style", "Style オブジェクトを取得します。");
                localization.Add("Gets the contour object", "Contour オブジェクトを取得します。");
                localization.Add("Gets the control chart area object", "コントロールの ChartArea オブジェクトを取得します。");
                localization.Add("Gets the control chart groups object", "コントロールの ChartGroups オブジェクトを取得します。");
                localization.Add("Gets the control chart labels object", "コントロールの ChartLabel オブジェクトを取得します。");
                localization.Add("Gets the control footer object", "コントロールの Footer オブジェクトを取得します。");
                localization.Add("Gets the control header object", "コントロールの Header オブジェクトを取得します。");
                localization.Add("Gets the control legend object", "コントロールの Legend オブジェクトを取得します。");
                localization.Add("Gets the default label style", "デフォルトのラベルスタイルを取得します。");
                localization.Add("Gets the elevation object", "Elevation オブジェクトを取得します。");
                localization.Add("Gets the floor object", "Floor オブジェクトを取得します。");
                localization.Add("Gets the font object", "Font オブジェクトを取得します。");
                localization.Add("Gets the footer style", "フッタのスタイルを取得します。");
                localization.Add("Gets the header style", "ヘッダのスタイルを取得します。");
                localization.Add("Gets the legend style", "凡例のスタイルを取得します。");
                localization.Add("Gets the location of the label.", "ラベルの位置を取得します。");
                // This key ends with a space after "parent object". The space must also be present
                // in the lookup text, or the entry is not found.
                localization.Add("Gets the object style.  A object's style usually inherits from its parent object ", "オブジェクトのスタイルを取得します。オブジェクトのスタイルは、通常親オブジェクトから継承されます。");
                localization.Add("Gets the series point number.", "データセット内のデータ点の数を取得します。");
                localization.Add("Gets the series points.", "データセット内のデータ点の配列を取得または設定します。");
                localization.Add("Gets the series style.", "データセットのスタイルを取得します。");
                localization.Add("Gets the size of the label.", "ラベルのサイズを取得します。");
                localization.Add("Gets the surface object", "Surface オブジェクトを取得します。");
                localization.Add("Gets the X axis object", "X 軸のオブジェクトを取得します。");
                localization.Add("Gets the Y axis object", "Y 軸のオブジェクトを取得します。");
                localization.Add("Gets the Z axis object", "Z 軸のオブジェクトを取得します。");
                localization.Add("Grid line style", "グリッド線のラインスタイルを取得または設定します。");
                localization.Add("Horizontal shift", "グラフの表示域の水平方向の移動を取得または設定します。");
                localization.Add("Indicates space between neighbor columns.", "グリッドの列間の間隔を指定します。");
                localization.Add("Indicates space between neighbor rows", "グリッドの行間の間隔を指定します。");
                localization.Add("Is axis annotation rotated", "軸ラベルを回転させるかどうかを取得または設定します。");
                localization.Add("Is axis annotation vertical", "軸ラベルを垂直にするかどうかを取得または設定します。");
                localization.Add("Is axis visible", "軸を表示するかどうか取得または設定します。");
                localization.Add("Is chart contoured", "グラフの等高線を表示するかどうか取得または設定します。");
                localization.Add("Is chart view interactive", "グラフの表示をインタラクティブに変更できるようにするかどうか取得または設定します。");
                localization.Add("Is chart zoned", "領域区分を表示するかどうか取得または設定します。");
                localization.Add("Is column width fixed", "列幅を固定するかどうか取得または設定します。");
                localization.Add("Is plotting meshed", "データ結線を表示するかどうか取得または設定します。");
                localization.Add("Is plotting shaded", "陰影を描画するかどうか取得または設定します。");
                localization.Add("Is row width fixed", "行幅を固定するかどうか取得または設定します。");
                localization.Add("Label text", "ラベルのテキストを取得または設定します。");
                localization.Add("Mesh bottom color", "データ結線の下部の色を取得または設定します。");
                localization.Add("Mesh top color", "データ結線の上部の色を取得または設定します。");
                localization.Add("Method of axis annotation.", "使用する軸ラベルの方法を取得または設定します。");
                localization.Add("Number of data columns.", "データ列の数を取得または設定します。");
                localization.Add("Number of data rows.", "データ行の数を取得または設定します。");
                localization.Add("Perspective of 3-D view", "3D 表示の奥行きを取得または設定します。");
                localization.Add("Points drop lines", "各データ点に垂線を表示するかどうか取得または設定します。");
                localization.Add("Preview method", "グラフをプレビューする方法を取得または設定します。");
                localization.Add("Rotation around X-axis", "X 軸の回転度数を取得または設定します。");
                localization.Add("Rotation around Y-axis", "Y 軸の回転度数を取得または設定します。");
                localization.Add("Rotation around Z-axis", "Z 軸の回転度数を取得または設定します。");
                localization.Add("Row mesh filter", "行のデータ結線の密度を取得または設定します。");
                localization.Add("Row number. If -1 then color applied to all row", "行番号を取得または設定します。-1を設定すると、すべての行に色が適用されます。");
                localization.Add("Scale of chart view", "グラフの表示域の伸縮比率を取得または設定します。");
                localization.Add("Scale X-axis", "プロットキューブの X 軸方向の伸縮比率を取得または設定します。");
                localization.Add("Scale Y-axis", "プロットキューブの Y 軸方向の伸縮比率を取得または設定します。");
                localization.Add("Shaded bottom color", "影付き曲面の下部の色を取得または設定します。");
                localization.Add("Shaded top color", "影付き曲面の上部の色を取得または設定します。");
                localization.Add("Size of point symbols depends on distance", "データ点のサイズを目視距離によって調整するかどうか取得または設定します。");
                localization.Add("Text rotation in 3D cube.", "3Dキューブにおけるテキストの回転方法を取得または設定します。");
                localization.Add("The origin of grid data.", "グリッドデータの起点を取得または設定します。");
                localization.Add("The value representing a missing data value (a hole in the chart).", "欠損値を取得または設定します。");
                localization.Add("Value on axis for this label", "ラベルの軸上の値です。");
                localization.Add("Vertical shift", "グラフの表示域の垂直方向の移動を取得または設定します。");
                // ChartArea-specific forms of the generic object location and size descriptions.
                // They are separate keys from the "object" versions above, so each wording needs
                // its own entry.
                localization.Add("Gets or sets the default location of the ChartArea.  Negative values will allow autopositioning.", "ChartArea のデフォルトの位置を取得または設定します。負数の場合、自動的に位置を設定します。");
                localization.Add("Gets or sets the default size of the ChartArea.  Negative values will allow autopositioning.", "ChartArea のデフォルトのサイズを取得または設定します。負数の場合、自動的にサイズを設定します。");
                localization.Add("Gets or sets the location of the ChartArea in chart control client coordinates.  Modifying this value will change LocationDefault.", "グラフコントロールのクライアント座標で、ChartArea の位置を取得または設定します。この値を変更すると LocationDefault が更新されます。");
                localization.Add("Gets or sets the size of the ChartArea in chart control client coordinates.  Modifying this value will change SizeDefault.", "グラフコントロールのクライアント座標で、ChartArea のサイズを取得または設定します。");
                localization.Add("Gets or sets legend visibility.", "凡例を表示するかどうかを取得または設定します。");
                localization.Add("Gets or sets the Column of the data point to attach a label when the label AttachMethod property specifies DataIndex attachment and data layout is regular or irregular grid.", "ラベルの AttachMethod プロパティが DataIndex で、データレイアウトが標準または不規則グリッドのときに、データ点の列を取得または設定してラベルを添付します。");
                localization.Add("Gets or sets the default location of the element in chart control client coordinates.", "グラフコントロールのクライアント座標で、要素のデフォルトの位置を取得または設定します。");
                localization.Add("Gets or sets the default size of the element.", "グラフコントロールのクライアント座標で、要素のデフォルトのサイズを取得または設定します。");
                localization.Add("Gets or sets the element text.", "要素のテキストを取得または設定します。");
                localization.Add("Gets or sets the element visibility.", "要素を表示するかどうかを取得または設定します。");
                localization.Add("Gets or sets the frequency with which column mesh lines are drawn.", "列のデータ結線の密度を取得または設定します。");
                localization.Add("Gets or sets the frequency with which row mesh lines are drawn.", "行のデータ結線の密度を取得または設定します。");
                localization.Add("Gets or sets the LineStyle which specifies the color, pattern, and thickness of drop lines in scatter plots.", "散布図の垂線の色、パターン、および太さを指定します。");
                localization.Add("Gets or sets the location of the element in chart control client coordinates.", "グラフコントロールのクライアント座標で、要素の位置を取得または設定します。");
                localization.Add("Gets or sets the point index of the data point to attach a label when the label AttachMethod property specifies DataIndex attachment and data layout specified is point layout.", "ラベルの AttachMethod プロパティが DataIndex で、データレイアウトがポイントのときに、データ点のポイントインデックスを取得または設定してラベルを添付します。");
                localization.Add("Gets or sets the Row of the data point to attach a label when the label AttachMethod property specifies DataIndex attachment and data layout is regular or irregular grid.", "ラベルの AttachMethod プロパティが DataIndex で、データレイアウトが標準または不規則グリッドのときに、データ点の行を取得または設定してラベルを添付します。");
                localization.Add("Gets or sets the series index of the data point to attach a label when the label AttachMethod property specifies DataIndex attachment and data layout specified is point layout.", "ラベルの AttachMethod プロパティが DataIndex で、データレイアウトがポイントのときに、データ点のデータセットインデックスを取得または設定してラベルを添付します。");
                localization.Add("Gets or sets the size of the element in chart control client coordinates.", "グラフコントロールのクライアント座標で、要素のサイズを取得または設定します。");
                localization.Add("Gets or sets the SymbolStyle which specifies the color, size, and shape of points in scatter plots.", "散布図のデータ点の色、サイズ、および形状を指定します。");
                localization.Add("Gets or sets the X coordinate (data or client) when the label AttachMethod property specifies Coordinate or DataCoordinate attachment.", "ラベルの AttachMethod プロパティが Coordinate または DataCoordinate の場合、X 座標（データまたはクライアント）を取得または設定します。");
                localization.Add("Gets or sets the Y coordinate (data or client) when the label AttachMethod property specifies Coordinate or DataCoordinate attachment.", "ラベルの AttachMethod プロパティが Coordinate または DataCoordinate の場合、Y 座標（データまたはクライアント）を取得または設定します。");
                localization.Add("Gets or sets the Z data coordinate when the label AttachMethod property specifies DataCoordinate attachment.", "ラベルの AttachMethod プロパティが DataCoordinate の場合、Z 座標（データまたはクライアント）を取得または設定します。");
                localization.Add("Gets or sets whether projected contours are to be drawn.", "等高線の投影を描画するかどうかを指定します。");
                localization.Add("Gets or sets whether the chart is contoured.", "グラフを等高線で表示するかどうかを取得または設定します。");
                localization.Add("Gets or sets whether the chart is zoned.", "グラフを領域区分で表示するかどうかを取得または設定します。");
                localization.Add("Gets or sets whether the column mesh lines are to appear.", "列のデータ結線を表示するかどうかを指定します。");
                localization.Add("Gets or sets whether the row mesh lines are to appear.", "行のデータ結線を表示するかどうかを指定します。");
                // Adds "Gets the legend style." with a final period beside the earlier key without
                // one. Both are needed because the keys differ, and adding either one a second
                // time would throw.
                localization.Add("Gets the legend style.", "凡例のスタイルを取得します。");
                localization.Add("Gets the maximum X value of the chart data.", "グラフデータの最大の X 値を取得します。");
                localization.Add("Gets the maximum Y value of the chart data.", "グラフデータの最大の Y 値を取得します。");
                localization.Add("Gets the maximum Z value of the chart data.", "グラフデータの最大の Z 値を取得します。");
                localization.Add("Gets the minimum X value of the chart data.", "グラフデータの最小の X 値を取得します。");
                localization.Add("Gets the minimum Y value of the chart data.", "グラフデータの最小の Y 値を取得します。");
                localization.Add("Gets the minimum Z value of the chart data.", "グラフデータの最小の Z 値を取得します。");
                localization.Add("Gets the Style object of the label.", "ラベルの Style オブジェクトを取得します。");
                localization.Add("Gets or sets the maximum number of iterations.", "繰り返しの最大数を取得または設定します。");
                localization.Add("Gets or sets the maximum offset distance in pixels from an associated point.", "関連付けられた点からの最大の相対距離をピクセル単位で取得または設定します。");
                // Event descriptions ("Occurs when…", "Occurs before…") share this table with
                // property descriptions, so one table covers every described member regardless of
                // kind.
                localization.Add("Occurs when the chart has changed.", "グラフが変更されたときに発生します。");
                localization.Add("Occurs before rendering the labels.", "ラベルが描画される前に発生します。");
                localization.Add("Gets or sets whether the x/y ratio for 2D projection is calculated automatically.", "2D 投影を自動的に計算する際に x/y 比率を調整するかどうかを取得または設定します。");
                localization.Add("Gets or sets a value indicating whether to use anti-aliasing while rendering chart text (only).", "チャートのテキストを描画する際にアンチエイリアスを使用するかどうかを示す値を取得または設定します。");
                localization.Add("Gets or sets a value indicating whether to use anti-aliasing while rendering chart graphics (only).", "チャートのグラフィックを描画する際にアンチエイリアスを使用するかどうかを示す値を取得または設定します。");
                localization.Add("Gets or sets a value indicating whether to render the chart with grayscale instead of color.", "グラフをグレースケールで描画するかどうかを表す値を取得または設定します。");
                localization.Add("Gets the Interaction object.", "Interaction オブジェクトを取得します。");
                localization.Add("Gets the collection of actions.", "アクションのコレクションを取得します。");
                localization.Add("Gets or sets whether the chart interaction is enabled.", "グラフのインタラクティブ操作を有効にするかどうかを取得または設定します。");
                localization.Add("Gets or sets whether the action is enabled.", "アクションが有効であるかどうかを取得または設定します。");
                localization.Add("Gets or sets the key character.", "押されたキーに対する文字を取得または設定します。");
                localization.Add("Gets or sets the key modifier.", "修飾キーを取得または設定します。");
                localization.Add("Gets or sets the mouse button that starts this action.", "アクションを実行するマウスボタンを取得または設定します。");
                localization.Add("Gets the name of the action.", "アクションの名前を取得します。");
                // These three long keys differ in their opening and in the property name they
                // mention, but share the trailing explanation. A change to any word, including the
                // embedded property name, produces a new key.
                localization.Add("Gets or sets whether the annotation text is displayed vertically.  AnnoVerticalText allows some double byte characters to be rendered from top to bottom instead of left to right. For single byte characters AnnoVerticalText appears as rotated text, 90 degrees in the clockwise direction.", "軸ラベルを縦方向に表示するかどうかを取得または設定します。このプロパティをtrueに設定すると、2バイト文字を左から右方向ではなく上から下方向に描画することができます。1バイト文字では、縦方向のテキストは時計回りに90度回転したテキストとして表示されます。");
                localization.Add("Gets or sets whether the label text is displayed vertically.  VerticalText allows some double byte characters to be rendered from top to bottom instead of left to right. For single byte characters VerticalText appears as rotated text, 90 degrees in the clockwise direction.", "ラベルを縦方向に表示するかどうかを取得または設定します。このプロパティをtrueに設定すると、2バイト文字を左から右方向ではなく上から下方向に描画することができます。1バイト文字では、縦方向のテキストは時計回りに90度回転したテキストとして表示されます。");
                localization.Add("Gets or sets whether text is displayed vertically.  VerticalText allows some double byte characters to be rendered from top to bottom instead of left to right. For single byte characters VerticalText appears as rotated text, 90 degrees in the clockwise direction.", "テキストを縦方向に表示するかどうかを取得または設定します。このプロパティをtrueに設定すると、2バイト文字を左から右方向ではなく上から下方向に描画することができます。1バイト文字では、縦方向のテキストは時計回りに90度回転したテキストとして表示されます。");
                localization.Add("Gets or sets the legend format string for numerical values.", "凡例の数値のための書式文字列を取得または設定します。");
                localization.Add("Gets or sets the separator between range values of a stepped legend.", "段状の凡例の範囲値の間の区切りを取得または設定します。");
                localization.Add("Gets or sets the contour calculation method.", "等高線の計算方法を取得または設定します。");
                // localizationForms1 receives six short labels here. A key such as "Appearance"
                // may coincide with a key in another table without conflict, because each table is
                // a separate Hashtable with its own key set.
                localizationForms1.Add("Appearance", "表示");
                localizationForms1.Add("Behavior", "動作");
                localizationForms1.Add("Misc", "その他");
                localizationForms1.Add("Styles", "スタイル");
                localizationForms1.Add("Titles", "タイトル");
                localizationForms1.Add("Version Information", "バージョン情報");
                // localizationForms2 takes messages, menu captions and dialog text. This key
                // starts with a space, and the value keeps a matching leading space; a lookup
                // without that leading space would not match.
                localizationForms2.Add(" Click Apply button to change data layout", " レイアウトの変更には更新が必要です");
                // The six suffix keys beginning with ", " are translated in this block, and each
                // value also starts with ", ". The Korean and Chinese blocks give the same keys
                // empty values instead.
                localizationForms2.Add(", 2D projection", ", 投影");
                localizationForms2.Add(", contoured", ", 等高線");
                localizationForms2.Add(", drop lines", ", 結線");
                localizationForms2.Add(", meshed", ", データ結線");
                localizationForms2.Add(", shaded", ", 陰影");
                localizationForms2.Add(", zoned", ", 領域区分");
                // The {0} placeholder is carried into the value. Composite formatting with
                // String.Format therefore substitutes the same argument at index 0: formatting
                // either text with "Abc" places "Abc" where {0} stands.
                localizationForms2.Add("About {0}...", "{0} のバージョン情報...");
                localizationForms2.Add("Apply", "更新");
                // Key and value both end with a space. The key cannot be trimmed without breaking
                // the match, and text placed after the value keeps one space of separation.
                localizationForms2.Add("Array length must be ", "配列の大きさは次の大きさでなければなりません: ");
                localizationForms2.Add("Array members must be different.", "配列のメンバは異なるものでなければなりません");
                localizationForms2.Add("Array members must have positive values", "配列のメンバは正値でなければなりません");
                localizationForms2.Add("Bar chart", "棒グラフ");
                localizationForms2.Add("BorderMulti needs an array with at least three values.", "BorderMulti は少なくとも３つの値を持つ配列が必要です");
                localizationForms2.Add("BorderMulti needs at least two levels", "BorderMulti は少なくとも２つのレベルが必要です");
                localizationForms2.Add("veldeRixVector", "veldeRixVector");
                localizationForms2.Add("Cannot return CompassEnum value for Center-Center", "中央揃えとして CompassEnum の値を返すことはできません");
                // Several menu keys end with a space after the ellipsis ("Chart Properties... ",
                // "Load Chart... ", "Save Chart... "), while "Reset Chart..." has none. Each must
                // be looked up exactly as written.
                localizationForms2.Add("Chart Properties... ", "グラフのプロパティ... ");
                localizationForms2.Add("Chart3D Wizard", "グラフウィザード");
                localizationForms2.Add("Chart3D Wizard... ", "グラフウィザード... ");
                // The key uses the description|pattern pairs layout of a file-dialog filter. The
                // value keeps the same four '|'-separated segments and translates only the two
                // descriptions, so *.chart3dxml and *.* stay in the same slots.
                localizationForms2.Add("Chart3D xml files(*.chart3dxml)|*.chart3dxml|All files (*.*)|*.*", "Chart3D xml ファイル(*.chart3dxml)|*.chart3dxml|すべてのファイル(*.*)|*.*");
                localizationForms2.Add("Current data will be lost. Continue?", "現在のデータは失われます。続行しますか？");
                localizationForms2.Add("Current layout is irregular grid.", "現在のレイアウトは不規則グリッドです。");
                localizationForms2.Add("Current layout is point.", "現在のレイアウトはポイントです。");
                localizationForms2.Add("Current layout is regular grid.", "現在のレイアウトは標準グリッドです。");
                localizationForms2.Add("Finish", "完了");
                localizationForms2.Add("ImageFormat not supported", "サポートされないイメージフォーマットです");
                localizationForms2.Add("Incompatible attribute value for", "互換性が無い属性値です");
                localizationForms2.Add("Invalid attribute name", "属性名が無効です");
                localizationForms2.Add("Invalid context", "無効なコンテキストです");
                localizationForms2.Add("Invalid data file.", "データ形式が無効です");
                localizationForms2.Add("Invalid name", "無効な名前です");
                localizationForms2.Add("Invalid parent style", "親のスタイルが無効です");
                localizationForms2.Add("InvalidDate", "無効な日付です");
                localizationForms2.Add("Load chart description from file", "グラフの詳細をファイルから読み込む");
                localizationForms2.Add("Load Chart... ", "グラフの読み込み... ");
                localizationForms2.Add("Minimal angle should be positive", "角度の最小値は正値でなければなりません");
                localizationForms2.Add("Next >", "次へ >");
                localizationForms2.Add("not defined", "未定義");
                localizationForms2.Add("Reset Chart...", "グラフのリセット...");
                localizationForms2.Add("Reset To Default Chart...", "デフォルト設定へリセット...");
                localizationForms2.Add("Save chart description to file", "グラフの詳細をファイルへ保存");
                localizationForms2.Add("Save Chart... ", "グラフの保存... ");
                localizationForms2.Add("Scatter chart", "散布図");
                localizationForms2.Add("Style", "スタイル");
                localizationForms2.Add("Surface chart", "曲面グラフ");
                localizationForms2.Add("Update License File... ", "ライセンスファイルの更新... ");
                // This long key also appears in the Chart3DWizard per-form table below. Holding it
                // in both is allowed because they are different Hashtables, and each copy can
                // carry its own value.
                localizationForms2.Add("Use Grid layout when the X- coordinates of each point and the Y-coordinates of each point are always the same distance apart.", "それぞれのポイントの X 座標と Y 座標が等間隔の場合、標準グリッドを使用してください。");
                localizationForms2.Add("Use Irregular Grid layout when the X- coordinates of each point or the Y-coordinates of each point are not the same distance apart.", "それぞれのポイントの X 座標と Y 座標が等間隔でない場合、不規則グリッドを使用してください。");
                localizationForms2.Add("Use Point Layout for scatter plots when you want to chart multiple series of points.", "複数のデータセットが必要な場合、散布図グラフのポイントレイアウトを使用してください。");
                localizationForms2.Add("Warning", "注意");
                // The banner keys contain \n escapes. The newline characters are part of each key,
                // and the values use \n to break the translated text into lines too.
                localizationForms2.Add("This image was generated\nby a BETA version\nof VelteNor DorviRo", "このイメージは、\nベータ版の DorviRo を\n使用して作成されました");
                localizationForms2.Add("This image was generated\nby an evaluation version\nof VelteNor DorviRo", "This image was generatedこのイメージは、\n評価版の DorviRo を\n使用して作成されました");
                // The short chart-type names are separate keys from "Bar chart", "Scatter chart"
                // and "Surface chart" above, so both the short and the long captions resolve.
                localizationForms2.Add("Bar", "棒グラフ");
                localizationForms2.Add("Scatter", "散布図");
                localizationForms2.Add("Surface", "曲面グラフ");
                localizationForms2.Add("Open toolbar", "ツールバーを開く");
                localizationForms2.Add("Close toolbar", "ツールバーを閉じる");
                localizationForms2.Add("Chart type", "グラフの種類");
                localizationForms2.Add("Chart sub-type", "形式");
                localizationForms2.Add("Layout", "レイアウト");
                localizationForms2.Add("Font", "フォント");
                localizationForms2.Add("Background", "背景");
                localizationForms2.Add("Border", "境界線");
                localizationForms2.Add("Header", "ヘッダ");
                localizationForms2.Add("Footer", "フッタ");
                localizationForms2.Add("Legend", "凡例");
                localizationForms2.Add("North", "北");
                localizationForms2.Add("South", "南");
                localizationForms2.Add("West", "西");
                localizationForms2.Add("East", "東");
                localizationForms2.Add("ChartArea", "グラフ領域");
                localizationForms2.Add("Click to edit text", "文字列を編集するにはクリックしてください");
                localizationForms2.Add("Sample border", "境界線のサンプル");
                localizationForms2.Add("ChartType", "グラフの種類");
                localizationForms2.Add("Wizard...", "ウィザード...");
                localizationForms2.Add("Properties...", "プロパティ...");
                // "Enable Smart Designer" and "Enables Smart Designer" differ by one letter and
                // form two keys with the same value. The supplement pass in LoadTranslations finds
                // both already present and leaves these values in place.
                localizationForms2.Add("Enable Smart Designer", "スマートデザイナを有効にする");
                localizationForms2.Add("Enables Smart Designer", "スマートデザイナを有効にする");
                // Placeholder indices stay with their words: {1} with columns and {0} with rows.
                // Formatting with 4 then 7 shows 7 columns and 4 rows, in both the key and this
                // value, even though the rows argument comes first.
                localizationForms2.Add("Columns: {1}  Rows: {0}", "列: {1}  行: {0}");
                localizationForms2.Add("Save Chart Template... ", "グラフテンプレートの保存... ");
                localizationForms2.Add("Load Chart Template... ", "グラフテンプレートの読み込み... ");
                // Entries for the nested table registered below as "BorderPickerForm". "Sample
                // border" is also a key in localizationForms2. Because this is a separate table
                // the two Adds do not collide, and each table returns its own value for the key.
                formJapanese3.Add("Color", "色");
                formJapanese3.Add("Type", "種類");
                formJapanese3.Add("Thickness", "太さ");
                formJapanese3.Add("Sample border", "境界線サンプル");
                formJapanese3.Add("Same rounding for all corners", "すべてのコーナーを等しく丸める");
                formJapanese3.Add("Rounding", "丸角");
                // Entries for the "ColorPickerForm" table. The channel labels "A:", "G:", "B:" and
                // "R:" map to themselves, so a lookup finds an entry and gets the label back
                // unchanged.
                formJapanese4.Add("System", "システム");
                formJapanese4.Add("Web", "Web");
                formJapanese4.Add("Custom", "カスタム");
                formJapanese4.Add("Selected color:", "色の選択:");
                formJapanese4.Add("A:", "A:");
                formJapanese4.Add("G:", "G:");
                formJapanese4.Add("B:", "B:");
                formJapanese4.Add("R:", "R:");
                // Entries for the "FillPickerForm" table. "Color1" and "Color2" are distinct keys,
                // and their values keep the digit so the two remain distinguishable.
                formJapanese5.Add("Simple", "シンプル");
                formJapanese5.Add("Gradient", "グラデーション");
                formJapanese5.Add("Pattern", "パターン");
                formJapanese5.Add("Color1", "色１");
                formJapanese5.Add("Color2", "色２");
                formJapanese5.Add("Swap", "交換");
                formJapanese5.Add("Opaque", "不透明");
                // Entries for the "Chart3DWizard" table. Its "Apply" is independent of the "Apply"
                // key in localizationForms2, so the wizard's caption and the general one can
                // differ without affecting each other.
                formJapanese1.Add("3D-View", "3D 表示");
                formJapanese1.Add("< Back", "< 戻る");
                formJapanese1.Add("Apply", "更新");
                formJapanese1.Add("Cancel", "キャンセル");
                formJapanese1.Add("Chart sub-type:", "形式：");
                formJapanese1.Add("Chart type:", "グラフの種類：");
                formJapanese1.Add("Chart3D Properties", "グラフのプロパティ");
                formJapanese1.Add("Contour", "等高線");
                formJapanese1.Add("Data layout", "データレイアウト");
                formJapanese1.Add("Data", "データ");
                formJapanese1.Add("Gallery", "グラフ種");
                formJapanese1.Add("Irregular Grid", "不規則グリッド");
                formJapanese1.Add("NumLevels", "等高レベル");
                // Identity entries such as "OK", "X" and "Y" place the key in this table with
                // unchanged text. A lookup of them succeeds instead of finding nothing.
                formJapanese1.Add("OK", "OK");
                formJapanese1.Add("On", "有効");
                formJapanese1.Add("Perspective", "奥行き");
                formJapanese1.Add("Point(scatter chart)", "ポイント（散布図）");
                formJapanese1.Add("Regular Grid", "標準グリッド");
                formJapanese1.Add("Reset", "リセット");
                formJapanese1.Add("Scale", "伸縮比率");
                formJapanese1.Add("Use Grid layout when the X- coordinates of each point and the Y-coordinates of each point are always the same distance apart.", "それぞれのポイントの X-座標と Y-座標が等間隔の場合、標準グリッドを使用してください。");
                formJapanese1.Add("X", "X");
                formJapanese1.Add("Y", "Y");
                // Entries for the "FloatArray2DEditorForm" table. Its "Ok" differs in case from
                // the wizard table's "OK". Hashtable string keys compare case-sensitively, so only
                // the exact casing used in a lookup matches.
                formJapanese2.Add("Cancel", "キャンセル");
                formJapanese2.Add("Col/Row", "列/行");
                formJapanese2.Add("Ok", "OK");
                // The "[,]" in this key is literal text; the brackets and comma must appear
                // exactly so in the lookup string.
                formJapanese2.Add("Single [,] Array Editor", "配列エディタ");
                formJapanese2.Add("Values", "値");
                // Registers the five nested tables under form-name keys. The values are references
                // to the Hashtables created at the top of this call, not copies. Reading them back
                // through localizationForms3 yields object, which the caller must cast to
                // Hashtable.
                localizationForms3.Add("Chart3DWizard", formJapanese1);
                localizationForms3.Add("FloatArray2DEditorForm", formJapanese2);
                localizationForms3.Add("BorderPickerForm", formJapanese3);
                localizationForms3.Add("ColorPickerForm", formJapanese4);
                localizationForms3.Add("FillPickerForm", formJapanese5);
            }

            // Korean block. It is a separate if rather than else-if, but no tag can start with
            // both "ja" and "ko", so it never runs after the Japanese block in one call. It fills
            // the same four tables and five nested tables with Korean values.
            if (lan.StartsWith("ko")) // ko : Korean
            {
                //--- Global ---
                localization.Add("Array of z-value data.", "z 값 데이터의 배열");
                // The keys in this block must match the Japanese block's keys character for
                // character. A lookup of one English text then finds a value whichever language
                // was loaded; a mistyped key affects only this language.
                localization.Add("Auto calculation of contour levels", "윤곽 수준의 자동 계산");
                localization.Add("Axis grid across X", "X 축에서의 그리드");
                localization.Add("Axis grid across Y", "Y 축에서의 그리드");
                localization.Add("Axis grid across Z", "Z 축에서의 그리드");
                localization.Add("Axis grid style", "축 그리드 스타일");
                localization.Add("Axis title", "축 제목");
                // As in the Japanese block, "Axis title" and "Axis title." are separate keys, here
                // both mapping to the same Korean text.
                localization.Add("Axis title.", "축 제목");
                localization.Add("Background color of 3-D cube", "3-D 큐브 배경색");
                localization.Add("Bar color", "바 색상");
                localization.Add("Bar column width(%)", "바 행 너비(%)");
                localization.Add("Bar origin(z-coordinate)", "바 원점(z-좌표)");
                localization.Add("Bar row width(%)", "바 열 너비(%)");
                localization.Add("Column mesh filter", "행 매쉬 필터");
                localization.Add("Column number. If -1 then color applied to all column", "행 번호. -1이면 모든 행에 색을 적용");
                localization.Add("Determines position of axis annotation and text.", "축 주석 및 텍스트의 위치를 정합니다");
                localization.Add("Foreground color of 3-D cube", "3D 큐브의 전경색");
                localization.Add("Get or sets whether major tickmark values are calculated automatically", "주 눈금표시 값이 자동으로 계산되는지 여부를 가져오거나 설정합니다");
                localization.Add("Get or sets whether minor tickmark values are calculated automatically", "보조 눈금표시 값이 자동으로 계산되는지 여부를 가져오거나 설정합니다");
                localization.Add("Gets axis value labels collection.", "축 값의 라벨 모음을 가져옵니다.");
                localization.Add("Gets bar color collection.", "바의 색 모음을 가져옵니다.");
                localization.Add("Gets chart group", "차트 그룹을 가져옵니다.");
                localization.Add("Gets chart groups collection", "차트 그룹 모음을 가져옵니다.");
                localization.Add("Gets colors collection for contour", "윤곽의 색 모음을 가져옵니다.");
                localization.Add("Gets column labels collection", "행 라벨 모음을 가져옵니다.");
                localization.Add("Gets contour style collection", "윤곽 스타일 모음을 가져옵니다.");
                // The singular and plural contour-style keys both appear again, each with its own
                // Add, so either spelling resolves in Korean.
                localization.Add("Gets contour styles collection", "윤곽 스타일 모음을 가져옵니다.");
                localization.Add("Gets label collection", "라벨 모음을 가져옵니다.");
                localization.Add("Gets levels list", "레벨 목록을 가져옵니다.");
                localization.Add("Gets or set array of distances between data columns.", "데이터 행 사이의 거리 배열을 가져오거나 설정합니다.");
                localization.Add("Gets or set array of distances between data rows.", "데이터 열 사이의 거리 배열을 가져오거나 설정합니다.");
                localization.Add("Gets or set data array for contour(4D-chart).", "윤곽(4D-차트)의 데이터 배열을 가져오거나 설정합니다.");
                localization.Add("Gets or set data layout.", "데이터 레이아웃을 가져오거나 설정합니다.");
                localization.Add("Gets or set dataset", "데이터 집합을 가져오거나 설정합니다.");
                localization.Add("Gets or set first color for contour", "윤곽의 첫 색상을 가져오거나 설정합니다.");
                localization.Add("Gets or set index for label", "라벨에 대한 인덱스를 가져오거나 설정합니다.");
                localization.Add("Gets or set irregular grid dataset", "불규칙 그리드 데이터 집합을 가져오거나 설정합니다.");
                localization.Add("Gets or set label text", "라벨 텍스트를 가져오거나 설정합니다.");
                localization.Add("Gets or set level value", "레벨 값을 가져오거나 설정합니다.");
                localization.Add("Gets or set line style for drawing contours", "윤곽선 그리기에 대한 선 스타일을 가져오거나 설정합니다.");
                localization.Add("Gets or set point dataset", "점 데이터 집합을 가져오거나 설정합니다.");
                localization.Add("Gets or set regular grid dataset", "불규칙 그리드 데이터 집합을 가져오거나 설정합니다.");
                localization.Add("Gets or set second color for contour", "윤곽에 대한 두 번째 색을 가져오거나 설정합니다.");
                localization.Add("Gets or set zone fill color", "영역 채우기 색상을 가져오거나 설정합니다.");
                localization.Add("Gets or sets a value indicating whether to use anti-aliasing when rendering the chart.", "차트 랜더링 시 안티 앨리어싱을 사용하는지 여부를 나타내는 값을 가져오거나 설정합니다.");
                localization.Add("Gets or sets a value indicating whether to use double buffer when repainting the chart.", "차트 재 채색 시 이중 버퍼를 사용하는지 여부를 나타내는 값을 가져오거나 설정합니다.");
                localization.Add("Gets or sets array of levels for contour calculation", "윤곽 계산에 대한 레벨 배열을 가져오거나 설정합니다.");
                localization.Add("Gets or sets column format", "행 형식을 가져오거나 설정합니다.");
                localization.Add("Gets or sets level style", "레벨 스타일을 가져오거나 설정합니다.");
                localization.Add("Gets or sets numbers of contours", "윤곽의 개수를 가져오거나 설정합니다.");
                localization.Add("Gets or sets permission to allow the chart to redraw itself", "차트가 스스로를 다시 그릴 수 있는 허용을 가져오거나 설정합니다.");
                localization.Add("Gets or sets predefined colors for contour styles", "윤곽 스타일에 대한 사전 설정 색을 가져오거나 설정합니다.");
                localization.Add("Gets or sets predefined view.", "사전 설정 보기를 가져오거나 설정합니다.");
                localization.Add("Gets or sets row format", "열 형식을 가져오거나 설정합니다.");
                localization.Add("Gets or sets the 3D-view plane of the label", "라벨의 3D-뷰 면을 가져오거나 설정합니다.");
                localization.Add("Gets or sets the annotation format string used with manual formats", "매뉴얼 형식에 사용되는 주석 형식 문자열을 가져오거나 설정합니다.");
                localization.Add("Gets or sets the annotation format", "주석 형식을 가져오거나 설정합니다.");
                localization.Add("Gets or sets the attachment data for the label", "라벨에 대한 첨부 데이터를 가져오거나 설정합니다.");
                localization.Add("Gets or sets the backcolor", "backcolor을 가져오거나 설정합니다.");
                localization.Add("Gets or sets the border color", "경계 색을 가져오거나 설정합니다.");
                localization.Add("Gets or sets the border style", "경계 스타일을 가져오거나 설정합니다.");
                localization.Add("Gets or sets the border thickness", "경계 두께를 가져오거나 설정합니다.");
                localization.Add("Gets or sets the color of a data point symbol", "데이터 점 기호의 색을 가져오거나 설정합니다.");
                localization.Add("Gets or sets the color of a plotted line", "제도 라인의 색을 가져오거나 설정합니다.");
                localization.Add("Gets or sets the control style", "컨트롤 스타일을 가져오거나 설정합니다.");
                // The doubled space after the first sentence is kept in these keys, exactly as in
                // the Japanese block, so the same lookup text matches in both languages.
                localization.Add("Gets or sets the default location of the object.  Negative values will allow autopositioning.", "객체의 기본 위치를 가져오거나 설정합니다. 음수 값은 자동 배치를 허용한다는 뜻 입니다.");
                localization.Add("Gets or sets the default size of the object.  Negative values will allow autopositioning.", "객체의 기본 크기를 가져오거나 설정합니다. 음수 값은 자동 배치를 허용한다는 뜻 입니다.");
                localization.Add("Gets or sets the font object", "글꼴 객체를 가져오거나 설정합니다.");
                localization.Add("Gets or sets the forecolor", "forecolor을 가져오거나 설정합니다.");
                localization.Add("Gets or sets the general positioning of the legend", "기호 설명표의 일반 배치를 가져오거나 설정합니다.");
                localization.Add("Gets or sets the general positioning of the object", "객체의 일반 위치를 가져오거나 설정합니다.");
                localization.Add("Gets or sets the image alignment", "이미지 정렬을 가져오거나 설정합니다.");
                localization.Add("Gets or sets the label attachment method", "라벨 첨부 매소드를 가져오거나 설정합니다.");
                localization.Add("Gets or sets the label name", "라벨 이름을 가져오거나 설정합니다.");
                localization.Add("Gets or sets the legend orientation", "기호 설명표 방향을 가져오거나 설정합니다.");
                localization.Add("Gets or sets the legend type of zoned chart.", "영역 차트의 기호 설명표 유형을 가져오거나 설정합니다.");
                localization.Add("Gets or sets the location of the object in chart control client coordinates.  Modifying this value will change LocationDefault", "차트 컨트롤 클라이언트 좌표 내 객체의 위치를 가져오거나 설정합니다. 이 값을 변경하면 LocationDefault도 변경될 것 입니다");
                localization.Add("Gets or sets the maximum value of the axis", "축의 최대 값을 가져오거나 설정합니다");
                localization.Add("Gets or sets the minimum value of the axis", "축의 최소 값을 가져오거나 설정합니다");
                localization.Add("Gets or sets the object visibility", "객체의 가시성을 가져오거나 설정합니다");
                localization.Add("Gets or sets the offset distance from an associated data point", "관련 데이터 점으로부터의 오프셋 거리를 가져오거나 설정합니다");
                localization.Add("Gets or sets the opaqueness of the background", "배경의 불투명성을 가져오거나 설정합니다");
                localization.Add("Gets or sets the outline color of the data point symbol", "데이터 점 기호의 외곽 색을 가져오거나 설정합니다");
                localization.Add("Gets or sets the outline width of the data point symbol", "데이터 점 기호의 외곽 너비를 가져오거나 설정합니다");
                localization.Add("Gets or sets the pattern of a plotted line", "제도 라인의 패턴을 가져오거나 설정합니다");
                localization.Add("Gets or sets the position of the label relative it's specified location", "라벨의 지정된 위치에 대해 상대적인 위치를 가져오거나 설정합니다");
                localization.Add("Gets or sets the primary text of the object", "객체의 기본 텍스트를 가져오거나 설정합니다.");
                localization.Add("Gets or sets the radius of rounding for all corners of rectangle.", "사각형의 모든 모서리에 대한 둥글림의 반지름을 가져오거나 설정합니다.");
                localization.Add("Gets or sets the radius of rounding for left bottom corner of rectangle.", "사각형의 왼쪽 하단 모서리에 대한 둥글림의 반지름을 가져오거나 설정합니다.");
                localization.Add("Gets or sets the radius of rounding for left top corner of rectangle.", "사각형의 왼쪽 상단 모서리에 대한 둥글림의 반지름을 가져오거나 설정합니다.");
                localization.Add("Gets or sets the radius of rounding for right bottom corner of rectangle.", "사각형의 오른쪽 하단 모서리에 대한 둥글림의 반지름을 가져오거나 설정합니다.");
                localization.Add("Gets or sets the radius of rounding for right top corner of rectangle.", "사각형의 오른쪽 상단 모서리에 대한 둥글림의 반지름을 가져오거나 설정합니다.");
                localization.Add("Gets or sets the second backcolor.", "두 번째 backcolor을 가져오거나 설정합니다.");
                localization.Add("Gets or sets the series label.", "시리즈 라벨을 가져오거나 설정합니다.");
                localization.Add("Gets or sets the series visibility.", "시리즈의 가시성을 가져오거나 설정합니다.");
                localization.Add("Gets or sets the shape of a data point symbol", "데이터 점 기호의 모양을 가져오거나 설정합니다");
                localization.Add("Gets or sets the size of a data point symbol", "데이터 점 기호의 크기를 가져오거나 설정합니다");
                localization.Add("Gets or sets the size of the object in chart control client coordinates.  Modifying this value will change SizeDefault.", "차트 컨트롤 클라이언트 좌표 내 객체의 크기를 가져오거나 설정합니다. 이 값을 변경할 경우 SizeDefault도 변경됩니다.");
                localization.Add("Gets or sets the text horizontal alignment", "텍스트 가로 맞춤을 가져오거나 설정합니다");
                localization.Add("Gets or sets the text orientation", "텍스트 방향을 가져오거나 설정합니다");
                localization.Add("Gets or sets the text rotational orientation", "텍스트 회전 방향을 가져오거나 설정합니다");
                localization.Add("Gets or sets the text vertical alignment", "텍스트 세로 맞춤을 가져오거나 설정합니다");
                localization.Add("Gets or sets the thickness of a plotted line", "제도 라인의 두께를 가져오거나 설정합니다");
                localization.Add("Gets or sets the type of gradient background filling.", "그라디언트 배경 채움의 유형을 가져오거나 설정합니다.");
                localization.Add("Gets or sets the type of hatch background filling.", "해치 배경 채움의 유형을 가져오거나 설정합니다.");
                localization.Add("Gets or sets the units between major tick marks", "주 눈금표시 사이의 단위를 가져오거나 설정합니다");
                localization.Add("Gets or sets the units between minor tick marks", "보조 눈금표시 사이의 단위를 가져오거나 설정합니다");
                localization.Add("Gets or sets the whether the background is opaque", "배경의 불투명성 여부를 가져오거나 설정합니다");
                localization.Add("Gets or sets transparency of data plotting", "데이터 제도의 투명성을 가져오거나 설정합니다");
                localization.Add("Gets or sets type of chart", "차트의 유형을 가져오거나 설정합니다");
                localization.Add("Gets or sets view parameters.", "보기 매개변수를 가져오거나 설정합니다");
                localization.Add("Gets or sets whether a connecting line is drawn to an associated data point", "관련 데이터 점으로 연결 선을 그리는지 여부를 가져오거나 설정합니다.");
                localization.Add("Gets or sets whether a print dialog is used when printing", "인쇄 시 인쇄 대화창을 사용하는지 여부를 가져오거나 설정합니다.");
                localization.Add("Gets or sets whether grid lines are to appear on the XY-plane.", "XY-면에 그리드 선이 나타나는지 여부를 가져오거나 설정합니다.");
                localization.Add("Gets or sets whether grid lines are to appear on the XZ-plane.", "XZ-면에 그리드 선이 나타나는지 여부를 가져오거나 설정합니다.");
                localization.Add("Gets or sets whether grid lines are to appear on the YZ-plane.", "YZ-면에 그리드 선이 나타나는지 여부를 가져오거나 설정합니다.");
                localization.Add("Gets or sets whether text automatically wraps", "텍스트 자동 줄바꿈 여부를 가져오거나 설정합니다.");
                localization.Add("Gets or sets whether the axis minimum value is calculated automatically", "축 최소값이 자동으로 계산되는지 여부를 가져오거나 설정합니다.");
                localization.Add("Gets or sets whether the full plotting cube is shown.", "전체 제도 큐브를 표시하는지 여부를 가져오거나 설정합니다.");
                localization.Add("Gets or sets whether the series points are connected with lines.", "시리즈 점이 선으로 연결되는지 여부를 가져오거나 설정합니다.");
                localization.Add("Gets or sets zone calculation method", "영역 계산 매소드를 가져오거나 설정합니다");
                localization.Add("Gets point series collection", "점 시리즈 모음을 가져옵니다");
                localization.Add("Gets row labels collection", "열 라벨 모음을 가져옵니다");
                localization.Add("Gets the 3d-view object", "3d-뷰 객체를 가져옵니다");
                localization.Add("Gets the Assembly File Version of the Chart as a string", "차트의 어셈블리 파일 버전을 문자열로 가져옵니다");
                localization.Add("Gets the Assembly Version of the Chart as a string", "차트의 어셈블리 버전을 문자열로 가져옵니다");
                localization.Add("Gets the axes collection object", "축 모음 객체를 가져옵니다");
                localization.Add("Gets the axis grid.", "축 그리드를 가져옵니다.");
                localization.Add("Gets the axis label font", "축 라벨 글꼴을 가져옵니다");
                localization.Add("Gets the axis title font", "축 제목 글꼴을 가져옵니다");
                localization.Add("Gets the bar object", "바 객체를 가져옵니다");
                localization.Add("Gets the border object", "경계 객체를 가져옵니다");
                localization.Add("Gets the border rounding.", "경계의 둥글림을 가져옵니다.");
                localization.Add("Gets the ceiling object", "천정 객체를 가져옵니다");
                localization.Add("Gets the chart area style", "차트 영역 스타일을 가져옵니다");
                localization.Add("Gets the chart data object", "차트 데이터 객체를 가져옵니다");
                localization.Add("Gets the chart style", "차트 스타일을 가져옵니다");
                localization.Add("Gets the contour object", "윤곽 객체를 가져옵니다");
                localization.Add("Gets the control chart area object", "컨트롤 차트 영역 객체를 가져옵니다");
                localization.Add("Gets the control chart groups object", "컨트롤 차트 그룹 객체를 가져옵니다");
                localization.Add("Gets the control chart labels object", "컨트롤 차트 라벨 객체를 가져옵니다");
                localization.Add("Gets the control footer object", "컨트롤 바닥글 객체를 가져옵니다");
                localization.Add("Gets the control header object", "컨트롤 머리글 객체를 가져옵니다");
                localization.Add("Gets the control legend object", "컨트롤 기호 설명표 객체를 가져옵니다");
                localization.Add("Gets the default label style", "기본 라벨 스타일을 가져옵니다");
                localization.Add("Gets the elevation object", "고도 객체를 가져옵니다");
                localization.Add("Gets the floor object", "바닥 객체를 가져옵니다");
                localization.Add("Gets the font object", "글꼴 객체를 가져옵니다");
                localization.Add("Gets the footer style", "바닥글 객체를 가져옵니다");
                localization.Add("Gets the header style", "머리글 객체를 가져옵니다");
                localization.Add("Gets the legend style", "기호 설명표 객체를 가져옵니다");
                localization.Add("Gets the location of the label.", "라벨의 위치를 가져옵니다.");
                // The trailing space after "parent object" is present in this key as well; without
                // it the Korean entry would not share the lookup text used for the other
                // languages.
                localization.Add("Gets the object style.  A object's style usually inherits from its parent object ", "객체 스타일을 가져옵니다. 객체의 스타일은 일반적으로 부모 객체로부터 상속 받습니다");
                localization.Add("Gets the series point number.", "시리즈 점 숫자를 가져옵니다.");
                localization.Add("Gets the series points.", "시리지 점을 가져옵니다.");
                localization.Add("Gets the series style.", "시리즈 스타일을 가져옵니다.");
                localization.Add("Gets the size of the label.", "라벨의 크기를 가져옵니다.");
                localization.Add("Gets the surface object", "표면 객체를 가져옵니다.");
                localization.Add("Gets the X axis object", "X 축 객체를 가져옵니다");
                localization.Add("Gets the Y axis object", "Y 축 객체를 가져옵니다");
                localization.Add("Gets the Z axis object", "Z 축 객체를 가져옵니다");
                localization.Add("Grid line style", "그리드 선 스타일");
                localization.Add("Horizontal shift", "수평 이동");
                localization.Add("Indicates space between neighbor columns.", "인접하는 행 사이의 공간을 나타냅니다.");
                localization.Add("Indicates space between neighbor rows", "인접하는 열 사이의 공간을 나타냅니다");
                localization.Add("Is axis annotation rotated", "축 주석 회전 입니다");
                localization.Add("Is axis annotation vertical", "축 주석 세로형 입니다");
                localization.Add("Is axis visible", "축이 표시 가능합니다");
                localization.Add("Is chart contoured", "차트 외곽 표시 되어 있습니다");
                localization.Add("Is chart view interactive", "차트 보기 상호작용입니다");
                localization.Add("Is chart zoned", "차트 영역화 입니다");
                localization.Add("Is column width fixed", "행 너비 고정입니다");
                localization.Add("Is plotting meshed", "매쉬형 제도 입니다");
                localization.Add("Is plotting shaded", "그림자 제도 입니다");
                localization.Add("Is row width fixed", "열 넓이 고정입니다");
                localization.Add("Label text", "라벨 텍스트 ");
                localization.Add("Mesh bottom color", "매쉬 하단 색");
                localization.Add("Mesh top color", "매쉬 상단 색");
                localization.Add("Method of axis annotation.", "축 주석의 매소드");
                localization.Add("Number of data columns.", "데이터 행의 개수");
                localization.Add("Number of data rows.", "데이터 열의 개수");
                localization.Add("Perspective of 3-D view", "3-D 뷰의 관점");
                localization.Add("Points drop lines", "점 드롭 선");
                localization.Add("Preview method", "미리보기 방법");
                localization.Add("Rotation around X-axis", "X-축 주위로 회전");
                localization.Add("Rotation around Y-axis", "Y-축 주위로 회전");
                localization.Add("Rotation around Z-axis", "Z-축 주위로 회전");
                localization.Add("Row mesh filter", "열 매쉬 필터");
                localization.Add("Row number. If -1 then color applied to all row", "열 번호. -1이면 모든 열에 색을 적용합니다");
                localization.Add("Scale of chart view", "차트 보기의 크기조절");
                localization.Add("Scale X-axis", "X-축 크기조절");
                localization.Add("Scale Y-axis", "Y-축 크기조절");
                localization.Add("Shaded bottom color", "그림자 있는 하단 색상");
                localization.Add("Shaded top color", "그림자 있는 상단 색상");
                localization.Add("Size of point symbols depends on distance", "점 기호의 크기는 거리에 따라 달라집니다");
                localization.Add("Text rotation in 3D cube.", "3D 큐브 내 텍스트 회전");
                localization.Add("The origin of grid data.", "그리드 데이터의 원점");
                localization.Add("The value representing a missing data value (a hole in the chart).", "빠진 데이터 값을 나타내는 값(차트 내 구멍).");
                localization.Add("Value on axis for this label", "이 라벨의 축 위에 값");
                localization.Add("Vertical shift", "수직 이동");
                // The ChartArea-specific location and size keys are repeated with Korean values.
                // They remain separate from the generic "object" keys above.
                localization.Add("Gets or sets the default location of the ChartArea.  Negative values will allow autopositioning.", "ChartArea의 기본 위치를 가져오거나 설정합니다.  음수는 자동 배치를 의미합니다.");
                localization.Add("Gets or sets the default size of the ChartArea.  Negative values will allow autopositioning.", "ChartArea의 기본 크기를 가져오거나 설정합니다.  음수는 자동 배치를 의미합니다.");
                localization.Add("Gets or sets the location of the ChartArea in chart control client coordinates.  Modifying this value will change LocationDefault.", "차트 컨트롤 클라이언트 좌표 내 ChartArea의 위치를 가져오거나 설정합니다.  이 값을 변경하면 LocationDefault도 변경됩니다.");
                localization.Add("Gets or sets the size of the ChartArea in chart control client coordinates.  Modifying this value will change SizeDefault.", "차트 컨트롤 클라이언트 좌표 내 ChartArea의 크기를 가져오거나 설정합니다.  이 값을 변경하면 SizeDefault도 변경됩니다.");
                localization.Add("Gets or sets legend visibility.", "기호 설명표의 가시성을 가져오거나 설정합니다. ");
                localization.Add("Gets or sets the Column of the data point to attach a label when the label AttachMethod property specifies DataIndex attachment and data layout is regular or irregular grid.", "라벨의 AttachMethod 속성이 DataIndex 첨부를 지정하고 데이터 레이아웃이 규칙 또는 불규칙 그리드 인 경우 라벨을 부착할 데이터 점의 Column을 가져오거나 설정합니다.");
                localization.Add("Gets or sets the default location of the element in chart control client coordinates.", "차트 컨트롤 클라이언트 좌표 내 요소의 기본 위치를 가져오거나 설정합니다.");
                localization.Add("Gets or sets the default size of the element.", "요소의 기본 크기를 가져오거나 설정합니다.");
                localization.Add("Gets or sets the element text.", "요소 텍스트를 가져오거나 설정합니다.");
                localization.Add("Gets or sets the element visibility.", "요소의 가시성을 가져오거나 설정합니다.");
                localization.Add("Gets or sets the frequency with which column mesh lines are drawn.", "행 매쉬 선이 그려지는 빈도를 가져오거나 설정합니다.");
                localization.Add("Gets or sets the frequency with which row mesh lines are drawn.", "열 매쉬 선이 그려지는 빈도를 가져오거나 설정합니다.");
                localization.Add("Gets or sets the LineStyle which specifies the color, pattern, and thickness of drop lines in scatter plots.", "분산형 제도 내 드롭 선의 색, 패턴, 두께를 지정하는 LineStyle을 가져오거나 설정합니다.");
                localization.Add("Gets or sets the location of the element in chart control client coordinates.", "차트 컨트롤 클라이언트 좌표 내 요소의 위치를 가져오거나 설정합니다.");
                localization.Add("Gets or sets the point index of the data point to attach a label when the label AttachMethod property specifies DataIndex attachment and data layout specified is point layout.", "라벨의 AttachMethod 속성이 DataIndex 첨부를 지정하고 데이터 레이아웃이 포인트 레이아웃 인 경우, 라벨을 부착할 데이터 점의 점 인덱스를 가져오거나 설정합니다.");
                localization.Add("Gets or sets the Row of the data point to attach a label when the label AttachMethod property specifies DataIndex attachment and data layout is regular or irregular grid.", "라벨의 AttachMethod 속성이 DataIndex 첨부를 지정하고 데이터 레이아웃이 규칙 또는 불규칙 그리드 인 경우 라벨을 부착할 데이터 점의 Row을 가져오거나 설정합니다.");
                localization.Add("Gets or sets the series index of the data point to attach a label when the label AttachMethod property specifies DataIndex attachment and data layout specified is point layout.", "라벨의 AttachMethod 속성이 DataIndex 첨부를 지정하고 데이터 레이아웃이 점 레이아웃 인 경우, 라벨을 부착할 데이터 점의 시리즈 인덱스를 가져오거나 설정합니다.");
                localization.Add("Gets or sets the size of the element in chart control client coordinates.", "차트 컨트롤 클라이언트 좌표 내 요소의 크기를 가져오거나 설정합니다.");
                localization.Add("Gets or sets the SymbolStyle which specifies the color, size, and shape of points in scatter plots.", "분산형 제도 내 점의 색, 크기, 모양을 지정하는 SymbolStyle을 가져오거나 설정합니다.");
                localization.Add("Gets or sets the X coordinate (data or client) when the label AttachMethod property specifies Coordinate or DataCoordinate attachment.", "라벨 AttachMethod 속성이 Coordinate 또는 DataCoordinate 첨부를 지정할 경우, X 좌표(데이터 또는 클라이언트)를 가져오거나 설정합니다.");
                localization.Add("Gets or sets the Y coordinate (data or client) when the label AttachMethod property specifies Coordinate or DataCoordinate attachment.", "라벨 AttachMethod 속성이 Coordinate 또는 DataCoordinate 첨부를 지정할 경우, Y 좌표(데이터 또는 클라이언트)를 가져오거나 설정합니다.");
                localization.Add("Gets or sets the Z data coordinate when the label AttachMethod property specifies DataCoordinate attachment.", "라벨 AttachMethod 속성이 DataCoordinate 첨부를 지정할 경우, Y 데이터 좌표를 가져오거나 설정합니다.");
                localization.Add("Gets or sets whether projected contours are to be drawn.", "투영 윤곽이 그려지는지 여부를 가져오거나 설정합니다.");
                localization.Add("Gets or sets whether the chart is contoured.", "차트가 윤곽이 있는지 여부를 가져오거나 설정합니다.");
                localization.Add("Gets or sets whether the chart is zoned.", "차트가 영역화 되었는지 여부를 가져오거나 설정합니다.");
                localization.Add("Gets or sets whether the column mesh lines are to appear.", "행 매쉬 선이 나타나는지 여부를 가져오거나 설정합니다.");
                localization.Add("Gets or sets whether the row mesh lines are to appear.", "열 매쉬 선이 나타나는지 여부를 가져오거나 설정합니다.");
                // The period-terminated "Gets the legend style." is again added alongside the
                // earlier key without a period, so both forms resolve in Korean.
                localization.Add("Gets the legend style.", "기호 설명표의 스타일을 가져옵니다.");
                localization.Add("Gets the maximum X value of the chart data.", "차트 데이터의 최대 X 값을 가져옵니다.");
                localization.Add("Gets the maximum Y value of the chart data.", "차트 데이터의 최대 Y 값을 가져옵니다.");
                localization.Add("Gets the maximum Z value of the chart data.", "차트 데이터의 최대 Z 값을 가져옵니다.");
                localization.Add("Gets the minimum X value of the chart data.", "차트 데이터의 최소 X 값을 가져옵니다.");
                localization.Add("Gets the minimum Y value of the chart data.", "차트 데이터의 최소 Y 값을 가져옵니다.");
                localization.Add("Gets the minimum Z value of the chart data.", "차트 데이터의 최소 Z 값을 가져옵니다.");
                localization.Add("Gets the Style object of the label.", "라벨의 Style 객체를 가져옵니다.");
                localization.Add("Gets or sets the maximum number of iterations.", "반복의 최대 회수를 가져오거나 설정합니다.");
                localization.Add("Gets or sets the maximum offset distance in pixels from an associated point.", "관련된 점으로부터의 최대 오프셋 거리를 픽셀로 가져오거나 설정합니다.");
                localization.Add("Occurs when the chart has changed.", "차트를 변경할 때 발생합니다.");
                localization.Add("Occurs before rendering the labels.", "라벨의 랜더링 전에 발생합니다.");
                localization.Add("Gets or sets whether the x/y ratio for 2D projection is calculated automatically.", "2D 투영의 x/y 비율이 자동으로 계산되는지 여부를 가져오거나 설정합니다.");
                localization.Add("Gets or sets a value indicating whether to use anti-aliasing while rendering chart text (only).", "차트 텍스트(만) 랜더링 시 안티 앨리어싱의 사용 여부를 나타내는 값을 가져오거나 설정합니다.");
                localization.Add("Gets or sets a value indicating whether to use anti-aliasing while rendering chart graphics (only).", "차트 그래픽(만) 랜더링 시 안티 앨리어싱의 사용 여부를 나타내는 값을 가져오거나 설정합니다.");
                localization.Add("Gets or sets a value indicating whether to render the chart with grayscale instead of color.", "차트를 색 대신 그레이 스케일로 랜더링 하는지 여부를 나타내는 값을 가져오거나 설정합니다.");
                localization.Add("Gets the Interaction object.", "Interaction 객체를 가져오거나 설정합니다.");
                localization.Add("Gets the collection of actions.", "작동의 모음을 가져오거나 설정합니다.");
                localization.Add("Gets or sets whether the chart interaction is enabled.", "차트 반복이 활성화 되었는지 여부를 가져오거나 설정합니다.");
                localization.Add("Gets or sets whether the action is enabled.", "작동의 활성화 여부를 가져오거나 설정합니다.");
                localization.Add("Gets or sets the key character.", "키 문자를 가져오거나 설정합니다.");
                localization.Add("Gets or sets the key modifier.", "키 변환자를 가져오거나 설정합니다.");
                localization.Add("Gets or sets the mouse button that starts this action.", "이 작동을 시작하는 마우스 버튼을 가져오거나 설정합니다.");
                localization.Add("Gets the name of the action.", "이 작동의 이름을 가져오거나 설정합니다.");
                // The three long vertical-text keys are repeated with full Korean sentences. Their
                // English property names stay inside the keys, so those names must stay unchanged
                // for the keys to match.
                localization.Add("Gets or sets whether the annotation text is displayed vertically.  AnnoVerticalText allows some double byte characters to be rendered from top to bottom instead of left to right. For single byte characters AnnoVerticalText appears as rotated text, 90 degrees in the clockwise direction.", "주석 텍스트가 세로로 표시되는지 여부를 가져오거나 설정합니다. AnnoVerticalText에서 일부 2 바이트 문자가 왼쪽에서 오른쪽 방향 대신에 상단에서 하단 방향으로 랜더링 되는 것도 허용됩니다. 1 바이트 문자에 대해서는, AnnoVerticalText가 시계방향으로 90 도 회전하는 회전 텍스트로 나타납니다.");
                localization.Add("Gets or sets whether the label text is displayed vertically.  VerticalText allows some double byte characters to be rendered from top to bottom instead of left to right. For single byte characters VerticalText appears as rotated text, 90 degrees in the clockwise direction.", "라벨 텍스트가 세로로 표시되는지 여부를 가져오거나 설정합니다. VerticalText에서 일부 2 바이트 문자가 왼쪽에서 오른쪽 방향 대신에 상단에서 하단 방향으로 랜더링 되는 것도 허용됩니다. 1 바이트 문자에 대해서는, VerticalText가 시계방향으로 90 도 회전하는 회전 텍스트로 나타납니다.");
                localization.Add("Gets or sets whether text is displayed vertically.  VerticalText allows some double byte characters to be rendered from top to bottom instead of left to right. For single byte characters VerticalText appears as rotated text, 90 degrees in the clockwise direction.", "텍스트가 세로로 표시되는지 여부를 가져오거나 설정합니다. VerticalText에서 일부 2 바이트 문자가 왼쪽에서 오른쪽 방향 대신에 상단에서 하단 방향으로 랜더링 되는 것도 허용됩니다. 1 바이트 문자에 대해서는, VerticalText가 시계방향으로 90 도 회전하는 회전 텍스트로 나타납니다.");
                localization.Add("Gets or sets the legend format string for numerical values.", "숫자값을 위한 범례 형식 문자열을 가져오거나 설정 합니다.");
                localization.Add("Gets or sets the separator between range values of a stepped legend.", "단계별 범례의 범위 값 중 구분자를 가져오거나 설정합니다.");
                localization.Add("Gets or sets the contour calculation method.", "윤곽 계산 매소드를 가져오거나 설정합니다.");
                // Korean values for the six short labels. The keys are the same as in the Japanese
                // block, so one lookup string works whichever language was filled.
                localizationForms1.Add("Appearance", "외관");
                localizationForms1.Add("Behavior", "행동");
                localizationForms1.Add("Misc", "그 외");
                localizationForms1.Add("Styles", "스타일");
                localizationForms1.Add("Titles", "제목");
                localizationForms1.Add("Version Information", "버전 정보");
                // The leading-space key is repeated here, and the Korean value also starts with a
                // space.
                localizationForms2.Add(" Click Apply button to change data layout", " 데이터 레이아웃을 변경하려면 적용 버튼을 클릭하십시오");
                // The six ", …" suffix keys are added with empty values in this language. Each key
                // is present, so ContainsKey reports true, but it contributes no text. An absent
                // key would make the Hashtable indexer return null instead.
                localizationForms2.Add(", 2D projection", "");
                localizationForms2.Add(", contoured", "");
                localizationForms2.Add(", drop lines", "");
                localizationForms2.Add(", meshed", "");
                localizationForms2.Add(", shaded", "");
                localizationForms2.Add(", zoned", "");
                // {0} survives translation but moves to the front of the Korean sentence.
                // Composite formatting substitutes by index, not by position, so the argument
                // still lands in the intended place.
                localizationForms2.Add("About {0}...", "{0}에 관하여...");
                localizationForms2.Add("Apply", "적용");
                localizationForms2.Add("Array length must be ", "배열의 길이의 요구조건");
                localizationForms2.Add("Array members must be different.", "배열의 멤버는 달라야 합니다.");
                localizationForms2.Add("Array members must have positive values", "배열의 멤버는 양수 값이어야 합니다");
                localizationForms2.Add("Bar chart", "막대 차트");
                localizationForms2.Add("BorderMulti needs an array with at least three values.", "BorderMulti는 최소 3개의 값을 가진 배열이어야 합니다.");
                localizationForms2.Add("BorderMulti needs at least two levels", "BorderMulti는 최소 2개의 레벨이 필요합니다.");
                localizationForms2.Add("veldeRixVector", "veldeRixVector");
                localizationForms2.Add("Cannot return CompassEnum value for Center-Center", "Center-Center 값으로 CompassEnum을 반환할 수 없습니다");
                // The key keeps its trailing space, but the Korean value has none. Matching
                // depends only on the key, so the value may end differently.
                localizationForms2.Add("Chart Properties... ", "차트 속성...");
                localizationForms2.Add("Chart3D Wizard", "Chart3D 마법사");
                localizationForms2.Add("Chart3D Wizard... ", "Chart3D 마법사...");
                // The filter key keeps its four '|'-separated segments in the Korean value, with
                // only the descriptions translated and both patterns in place.
                localizationForms2.Add("Chart3D xml files(*.chart3dxml)|*.chart3dxml|All files (*.*)|*.*", "Chart3D xml 파일(*.chart3dxml)|*.chart3dxml|모든 파일 (*.*)|*.*");
                localizationForms2.Add("Current data will be lost. Continue?", "현재 데이터를 잃을 것 입니다. 계속할까요?");
                localizationForms2.Add("Current layout is irregular grid.", "현재 레이아웃은 불규칙 그리드 입니다.");
                localizationForms2.Add("Current layout is point.", "현재 레이아웃은 점 입니다.");
                localizationForms2.Add("Current layout is regular grid.", "현재 레이아웃은 규칙 그리드 입니다.");
                localizationForms2.Add("Finish", "마침");
                localizationForms2.Add("ImageFormat not supported", "ImageFormat은 지원되지 않습니다");
                localizationForms2.Add("Incompatible attribute value for", "호환되지 않는 속성값");
                localizationForms2.Add("Invalid attribute name", "잘못된 속성 이름");
                localizationForms2.Add("Invalid context", "잘못된 컨텍스트");
                localizationForms2.Add("Invalid data file.", "잘못된 데이터 파일");
                localizationForms2.Add("Invalid name", "잘못된 이름");
                localizationForms2.Add("Invalid parent style", "잘못된 부모 스타일");
                // "InvalidDate" maps to itself in this block, so the key is present and returns
                // the English text.
                localizationForms2.Add("InvalidDate", "InvalidDate");
                localizationForms2.Add("Load chart description from file", "파일에서 차트 설명 로딩");
                localizationForms2.Add("Load Chart... ", "차트 로딩...");
                localizationForms2.Add("Minimal angle should be positive", "최소 각은 양수 이어야 합니다");
                localizationForms2.Add("Next >", "다음 >");
                localizationForms2.Add("not defined", "정의되어 있지 않음");
                localizationForms2.Add("Reset Chart...", "차트 재정의...");
                localizationForms2.Add("Reset To Default Chart...", "기본 차트로 재정의");
                localizationForms2.Add("Save chart description to file", "차트 설명을 파일에 저장");
                localizationForms2.Add("Save Chart... ", "차트 저장...");
                localizationForms2.Add("Scatter chart", "분산 차트");
                localizationForms2.Add("Style", "스타일");
                localizationForms2.Add("Surface chart", "표면 차트");
                localizationForms2.Add("Update License File... ", "라이선스 파일 업데이트 중...");
                // This grid-layout key is added here and again in the Chart3DWizard table below;
                // the two tables are separate, so both Adds succeed.
                localizationForms2.Add("Use Grid layout when the X- coordinates of each point and the Y-coordinates of each point are always the same distance apart.", "각 점의 X-좌표와 각 점의 Y-좌표가 항상 같은 거리로 떨어져 있을 때는 그리드 레이아웃을 사용하십시오.");
                localizationForms2.Add("Use Irregular Grid layout when the X- coordinates of each point or the Y-coordinates of each point are not the same distance apart.", "각 점의 X-좌표와 각 점의 Y-좌표가 같은 거리로 떨어져 있지 않을 때는 불규칙 그리드 레이아웃을 사용하십시오.");
                localizationForms2.Add("Use Point Layout for scatter plots when you want to chart multiple series of points.", "점의 다중 시리즈를 차트화 하고 싶을 경우 분산 점에 대한 점 레이아웃을 사용하십시오.");
                localizationForms2.Add("Warning", "경고");
                localizationForms2.Add("This image was generated\nby a BETA version\nof VelteNor DorviRo", "VelteNor DorviRo의\nBETA 버전에 의해 \n이미지가 생성되었습니다\n");
                localizationForms2.Add("This image was generated\nby an evaluation version\nof VelteNor DorviRo", "VelteNor DorviRo의\n평가 버전에 의해 \n이미지가 생성되었습니다\n");
                localizationForms2.Add("Bar", "막대");
                localizationForms2.Add("Scatter", "분산");
                localizationForms2.Add("Surface", "표면");
                localizationForms2.Add("Open toolbar", "도구모음 열기");
                localizationForms2.Add("Close toolbar", "도구모음 닫기");
                localizationForms2.Add("Chart type", "차트 유형");
                localizationForms2.Add("Chart sub-type", "차트 하위 유형");
                localizationForms2.Add("Layout", "레이아웃");
                localizationForms2.Add("Font", "글꼴");
                localizationForms2.Add("Background", "배경");
                localizationForms2.Add("Border", "경계");
                localizationForms2.Add("Header", "머리글");
                localizationForms2.Add("Footer", "바닥글 ");
                localizationForms2.Add("Legend", "기호 설명표");
                localizationForms2.Add("North", "북");
                localizationForms2.Add("South", "남");
                localizationForms2.Add("West", "서");
                localizationForms2.Add("East", "동");
                localizationForms2.Add("ChartArea", "ChartArea");
                localizationForms2.Add("Click to edit text", "텍스트를 편집하려면 클릭하십시오");
                localizationForms2.Add("Sample border", "단순 경계");
                localizationForms2.Add("ChartType", "ChartType");
                localizationForms2.Add("Wizard...", "마법사...");
                localizationForms2.Add("Properties...", "속성...");
                localizationForms2.Add("Enable Smart Designer", "스마트 디자이너 활성화");
                localizationForms2.Add("Enables Smart Designer", "스마트 디자이너 활성화");
                // Both placeholders survive, with the column label beside {1} and the row label
                // beside {0} as in the key. Exchanging the indices in the value would exchange the
                // numbers shown.
                localizationForms2.Add("Columns: {1}  Rows: {0}", "행: {1} 열: {0}");
                localizationForms2.Add("Save Chart Template... ", "차트 템플릿 저장... ");
                localizationForms2.Add("Load Chart Template... ", "차트 템플릿 로드... ");
                // Korean values for the per-form tables. They go into the same five local tables,
                // which are fresh objects for this call, and are registered under the same form
                // names below.
                formJapanese3.Add("Color", "색");
                formJapanese3.Add("Type", "유형");
                formJapanese3.Add("Thickness", "두께");
                formJapanese3.Add("Sample border", "단순 경계");
                formJapanese3.Add("Same rounding for all corners", "모든 모서리에 대한 동일한 둥글림");
                formJapanese3.Add("Rounding", "둥글림");
                formJapanese4.Add("System", "시스템");
                // "Web" gets a Korean value here, whereas the Japanese block mapped it to itself;
                // each block decides independently whether a key is translated.
                formJapanese4.Add("Web", "웹");
                formJapanese4.Add("Custom", "사용자 지정");
                formJapanese4.Add("Selected color:", "색 선택:");
                formJapanese4.Add("A:", "A:");
                formJapanese4.Add("G:", "G:");
                formJapanese4.Add("B:", "B:");
                formJapanese4.Add("R:", "R:");
                // The "Simple" value ends with a space; values are stored as given, so any padding
                // appears wherever the value is used.
                formJapanese5.Add("Simple", "단순 ");
                formJapanese5.Add("Gradient", "그라디언트");
                formJapanese5.Add("Pattern", "패턴");
                formJapanese5.Add("Color1", "색1");
                formJapanese5.Add("Color2", "색2");
                formJapanese5.Add("Swap", "교환");
                formJapanese5.Add("Opaque", "불투명");
                formJapanese1.Add("3D-View", "3D-뷰 ");
                formJapanese1.Add("< Back", "< 뒤로");
                formJapanese1.Add("Apply", "적용");
                formJapanese1.Add("Cancel", "취소");
                formJapanese1.Add("Chart sub-type:", "차트 하위 유형:");
                formJapanese1.Add("Chart type:", "차트 유형:");
                formJapanese1.Add("Chart3D Properties", "Chart3D 속성");
                formJapanese1.Add("Contour", "윤곽");
                formJapanese1.Add("Data layout", "데이터 레이아웃 ");
                formJapanese1.Add("Data", "데이터");
                formJapanese1.Add("Gallery", "갤러리");
                formJapanese1.Add("Irregular Grid", "불규칙 그리드   ");
                // "NumLevels" maps to itself in this block. The entry exists, so the English text
                // comes back unchanged rather than the lookup failing.
                formJapanese1.Add("NumLevels", "NumLevels");
                formJapanese1.Add("OK", "확인");
                formJapanese1.Add("On", "켜짐");
                formJapanese1.Add("Perspective", "투영   ");
                formJapanese1.Add("Point(scatter chart)", "점(분산 차트)");
                formJapanese1.Add("Regular Grid", "규칙 그리드");
                formJapanese1.Add("Reset", "재설정");
                formJapanese1.Add("Scale", "스케일");
                formJapanese1.Add("Use Grid layout when the X- coordinates of each point and the Y-coordinates of each point are always the same distance apart.", "각 점의 X-좌표와 각 점의 Y-좌표가 항상 같은 거리로 떨어져 있을 때는 그리드 레이아웃을 사용하십시오.");
                formJapanese1.Add("X", "X");
                formJapanese1.Add("Y", "Y");
                formJapanese2.Add("Cancel", "취소");
                formJapanese2.Add("Col/Row", "행/열");
                // As in the Japanese block, "Ok" in the array-editor table is distinct from "OK"
                // in the wizard table.
                formJapanese2.Add("Ok", "확인");
                formJapanese2.Add("Single [,] Array Editor", "단독 [,] 배열 편집기");
                formJapanese2.Add("Values", "값");
                // The same five form-name keys as in the Japanese block. Only one block runs per
                // call, so these Adds cannot collide with that block's entries.
                localizationForms3.Add("Chart3DWizard", formJapanese1);
                localizationForms3.Add("FloatArray2DEditorForm", formJapanese2);
                localizationForms3.Add("BorderPickerForm", formJapanese3);
                localizationForms3.Add("ColorPickerForm", formJapanese4);
                localizationForms3.Add("FillPickerForm", formJapanese5);
            }

            // Chinese block. Any tag beginning with "zh" ("zh-Hans", "zh-Hant", "zh-CN", "zh-TW")
            // receives this one set of values; there is no separate branch per script or region.
            if (lan.StartsWith("zh")) // zh-hans : Chinese simple / zh-hant : Chinese Taiwan
            {
                //--- Global ---
                localization.Add("Array of z-value data.", "z-值数据的数组。");
                // These keys repeat the Japanese and Korean key set. Each lookup string must
                // appear here exactly as in those blocks to resolve under a Chinese tag.
                localization.Add("Auto calculation of contour levels", "自动计算等高线级别");
                localization.Add("Axis grid across X", "整个X轴网格");
                localization.Add("Axis grid across Y", "整个Y轴网格");
                localization.Add("Axis grid across Z", "整个Z轴网格");
                localization.Add("Axis grid style", "坐标轴网格样式");
                localization.Add("Axis title", "坐标轴标题");
                // The period-terminated "Axis title." is again its own key; both values here keep
                // the difference by ending with or without the full-width stop.
                localization.Add("Axis title.", "坐标轴标题。");
                localization.Add("Background color of 3-D cube", "3-D立方体的背景色");
                localization.Add("Bar color", "条形颜色");
                localization.Add("Bar column width(%)", "条形列宽度（百分比）");
                localization.Add("Bar origin(z-coordinate)", "条形原点（z轴）");
                localization.Add("Bar row width(%)", "条形行宽度（百分比）");
                localization.Add("Column mesh filter", "列网状过滤器");
                localization.Add("Column number. If -1 then color applied to all column", "列号码。如果为-1则颜色应用到所有列");
                localization.Add("Determines position of axis annotation and text.", "确定轴标注和文字的位置。");
                localization.Add("Foreground color of 3-D cube", "3-D立方体的前景色");
                localization.Add("Get or sets whether major tickmark values are calculated automatically", "获取或设置一个值，该值指示是否主要刻度标记的值为自动计算。");
                localization.Add("Get or sets whether minor tickmark values are calculated automatically", "获取或设置一个值，该值指示是否次要刻度标记的值为自动计算。");
                localization.Add("Gets axis value labels collection.", "获取坐标轴值标签集合。");
                localization.Add("Gets bar color collection.", "获取条形颜色集合。");
                localization.Add("Gets chart group", "获取图表分组。");
                localization.Add("Gets chart groups collection", "获取图表分组集合。");
                localization.Add("Gets colors collection for contour", "获取等高线颜色的集合。");
                localization.Add("Gets column labels collection", "获取列标签集合。");
                localization.Add("Gets contour style collection", "获取等高线样式集合。");
                // The plural contour-styles key is added alongside the singular one, both mapping
                // to the same Chinese text.
                localization.Add("Gets contour styles collection", "获取等高线样式集合。");
                localization.Add("Gets label collection", "获取标签集合。");
                localization.Add("Gets levels list", "获取级别列表。");
                localization.Add("Gets or set array of distances between data columns.", "获取或设置数据列之间距离的数组。");
                localization.Add("Gets or set array of distances between data rows.", "获取或设置数据行之间距离的数组。");
                localization.Add("Gets or set data array for contour(4D-chart).", "获取或设置等高线（4D-图表）数据数组。");
                localization.Add("Gets or set data layout.", "获取或设置数据布局。");
                localization.Add("Gets or set dataset", "获取或设置数据集。");
                localization.Add("Gets or set first color for contour", "获取或设置等高线第一个颜色。");
                localization.Add("Gets or set index for label", "获取或设置标签的索引。");
                localization.Add("Gets or set irregular grid dataset", "获取或设置不规则网格数据集。");
                localization.Add("Gets or set label text", "获取或设置标签文本。");
                localization.Add("Gets or set level value", "获取或设置级别值。");
                localization.Add("Gets or set line style for drawing contours", "获取或设置绘制等高线的线形样式。");
                localization.Add("Gets or set point dataset", "获取或设置点数据集。");
                localization.Add("Gets or set regular grid dataset", "获取或设置规则网格数据集。");
                localization.Add("Gets or set second color for contour", "获取或设置等高线的第二个颜色。");
                localization.Add("Gets or set zone fill color", "获取或设置区域填充颜色。");
                localization.Add("Gets or sets a value indicating whether to use anti-aliasing when rendering the chart.", "获取或设置一个值，该值指示是否在呈现图表的时候使用抗锯齿模式。");
                localization.Add("Gets or sets a value indicating whether to use double buffer when repainting the chart.", "获取或设置一个值，该值指示是否使用双缓冲技术重绘图表。");
                localization.Add("Gets or sets array of levels for contour calculation", "获取或设置等高线计算级别的数组。");
                localization.Add("Gets or sets column format", "获取或设置列格式。");
                localization.Add("Gets or sets level style", "获取或设置级别样式。");
                localization.Add("Gets or sets numbers of contours", "获取或设置等高线的数目。");
                localization.Add("Gets or sets permission to allow the chart to redraw itself", "获取或设置图表重绘自身的权限。");
                localization.Add("Gets or sets predefined colors for contour styles", "获取或设置等高线样式预定义颜色。");
                localization.Add("Gets or sets predefined view.", "获取或设置预定义视图。");
                localization.Add("Gets or sets row format", "获取或设置行格式。");
                localization.Add("Gets or sets the 3D-view plane of the label", "获取或设置标签的3D视图平面。");
                localization.Add("Gets or sets the annotation format string used with manual formats", "获取或设置使用手册格式的注释格式字符串。");
                localization.Add("Gets or sets the annotation format", "获取或设置注释格式。");
                localization.Add("Gets or sets the attachment data for the label", "获取或设置标签的附件数据。");
                localization.Add("Gets or sets the backcolor", "获取或设置背景色。");
                localization.Add("Gets or sets the border color", "获取或设置边框颜色。");
                localization.Add("Gets or sets the border style", "获取或设置边框样式。");
                localization.Add("Gets or sets the border thickness", "获取或设置边框粗细。");
                localization.Add("Gets or sets the color of a data point symbol", "获取或设置一个数据点符号的颜色。");
                localization.Add("Gets or sets the color of a plotted line", "获取或设置绘制线形的颜色。");
                localization.Add("Gets or sets the control style", "获取或设置控件样式。");
                // The doubled space inside these keys is kept for Chinese too, so the key text is
                // identical across the three blocks.
                localization.Add("Gets or sets the default location of the object.  Negative values will allow autopositioning.", "获取或设置对象的默认位置。负值将允许自动定位。");
                localization.Add("Gets or sets the default size of the object.  Negative values will allow autopositioning.", "获取或设置对象的默认尺寸。负值将允许自动定位。");
                localization.Add("Gets or sets the font object", "获取或设置字体对象。");
                localization.Add("Gets or sets the forecolor", "获取或设置前景色。");
                localization.Add("Gets or sets the general positioning of the legend", "获取或设置图例的通用定位。");
                localization.Add("Gets or sets the general positioning of the object", "获取或设置对象的通用定位。");
                localization.Add("Gets or sets the image alignment", "获取或设置图片的对齐方式。");
                localization.Add("Gets or sets the label attachment method", "获取或设置标签附加附件的方法。");
                localization.Add("Gets or sets the label name", "获取或设置标签名称。");
                localization.Add("Gets or sets the legend orientation", "获取或设置图例的方位。");
                localization.Add("Gets or sets the legend type of zoned chart.", "获取或设置分区的图表的图例类型。");
                localization.Add("Gets or sets the location of the object in chart control client coordinates.  Modifying this value will change LocationDefault", "获取或设置基于控件客户区坐标系的对象的位置。修改此值将改变LocationDefault");
                localization.Add("Gets or sets the maximum value of the axis", "获取或设置坐标轴的最大值。");
                localization.Add("Gets or sets the minimum value of the axis", "获取或设置坐标轴的最小值。");
                localization.Add("Gets or sets the object visibility", "获取或设置对象是否可见。");
                localization.Add("Gets or sets the offset distance from an associated data point", "获取或设置相关联的数据点的偏移距离。");
                localization.Add("Gets or sets the opaqueness of the background", "获取或设置背景的不透明度。");
                localization.Add("Gets or sets the outline color of the data point symbol", "获取或设置数据点符号的轮廓颜色。");
                localization.Add("Gets or sets the outline width of the data point symbol", "获取或设置数据点符号的轮廓宽度。");
                localization.Add("Gets or sets the pattern of a plotted line", "获取或设置绘制的线的模式。");
                localization.Add("Gets or sets the position of the label relative it's specified location", "获取或设置标签相对于指定的位置的位置。");
                localization.Add("Gets or sets the primary text of the object", "获取或设置对象的主要文本。");
                localization.Add("Gets or sets the radius of rounding for all corners of rectangle.", "获取或设置矩形所有角的圆角的半径。");
                localization.Add("Gets or sets the radius of rounding for left bottom corner of rectangle.", "获取或设置矩形左下角的圆角的半径。");
                localization.Add("Gets or sets the radius of rounding for left top corner of rectangle.", "获取或设置矩形左上角的圆角的半径。");
                localization.Add("Gets or sets the radius of rounding for right bottom corner of rectangle.", "获取或设置矩形右下角的圆角的半径。");
                localization.Add("Gets or sets the radius of rounding for right top corner of rectangle.", "获取或设置矩形右上角的圆角的半径。");
                localization.Add("Gets or sets the second backcolor.", "获取或设置第二背景色。");
                localization.Add("Gets or sets the series label.", "获取或设置系列标签。");
                localization.Add("Gets or sets the series visibility.", "获取或设置系列是否可见。");
                localization.Add("Gets or sets the shape of a data point symbol", "获取或设置数据点符号的形状。");
                localization.Add("Gets or sets the size of a data point symbol", "获取或设置数据点符号的尺寸。");
                localization.Add("Gets or sets the size of the object in chart control client coordinates.  Modifying this value will change SizeDefault.", "获取或设置基于控件客户区坐标系的对象的尺寸。改变此值将改变SizeDefault。");
                localization.Add("Gets or sets the text horizontal alignment", "获取或设置文本水平对齐方式。");
                localization.Add("Gets or sets the text orientation", "获取或设置文本方位。");
                localization.Add("Gets or sets the text rotational orientation", "获取或设置文本旋转方位。");
                localization.Add("Gets or sets the text vertical alignment", "获取或设置文本垂直对齐方式。");
                localization.Add("Gets or sets the thickness of a plotted line", "获取或设置绘制线形的粗细。");
                localization.Add("Gets or sets the type of gradient background filling.", "获取或设置渐变背景填充的类型。");
                localization.Add("Gets or sets the type of hatch background filling.", "获取或设置阴影背景填充的类型。");
                localization.Add("Gets or sets the units between major tick marks", "获取或设置主要刻度之间的单位。");
                localization.Add("Gets or sets the units between minor tick marks", "获取或设置次要刻度之间的单位。");
                localization.Add("Gets or sets the whether the background is opaque", "获取或设置是否背景不透明。");
                localization.Add("Gets or sets transparency of data plotting", "获取或设置数据绘制的不透明度。");
                localization.Add("Gets or sets type of chart", "获取或设置图表的类型。");
                localization.Add("Gets or sets view parameters.", "获取或设置视图参数。");
                localization.Add("Gets or sets whether a connecting line is drawn to an associated data point", "获取或设置一个值，该值指示是否在相关联的数据点之间绘制连接线。");
                localization.Add("Gets or sets whether a print dialog is used when printing", "获取或设置一个值，该值指示是否在打印时使用打印对话框。");
                localization.Add("Gets or sets whether grid lines are to appear on the XY-plane.", "获取或设置一个值，该值指示是否网格线显示在XY平面上。");
                localization.Add("Gets or sets whether grid lines are to appear on the XZ-plane.", "获取或设置一个值，该值指示是否网格线显示在XZ平面上。");
                localization.Add("Gets or sets whether grid lines are to appear on the YZ-plane.", "获取或设置一个值，该值指示是否网格线显示在YZ平面上。");
                localization.Add("Gets or sets whether text automatically wraps", "获取或设置一个值，该值指示是否文本自动折行。");
                localization.Add("Gets or sets whether the axis minimum value is calculated automatically", "获取或设置一个值，该值指示是否坐标轴最小值为自动计算。");
                localization.Add("Gets or sets whether the full plotting cube is shown.", "获取或设置一个值，该值指示是否显示完整的绘图立方体。");
                localization.Add("Gets or sets whether the series points are connected with lines.", "获取或设置一个值，该值指示是否系列点由线形连接。");
                localization.Add("Gets or sets zone calculation method", "获取或设置分区计算方法。");
                localization.Add("Gets point series collection", "获取点系列集合。");
                localization.Add("Gets row labels collection", "获取行标签集合。");
                localization.Add("Gets the 3d-view object", "获取3D视图对象。");
                localization.Add("Gets the Assembly File Version of the Chart as a string", "获取字符串表示的图表的程序集文件版本号。");
                localization.Add("Gets the Assembly Version of the Chart as a string", "获取字符串表示的图表的程序集版本号。");
                localization.Add("Gets the axes collection object", "获取坐标轴集合对象。");
                localization.Add("Gets the axis grid.", "获取坐标轴网格。");
                localization.Add("Gets the axis label font", "获取坐标轴标签字体。");
                localization.Add("Gets the axis title font", "获取坐标轴标题字体。");
                localization.Add("Gets the bar object", "获取条形对象。");
                localization.Add("Gets the border object", "获取边框对象。");
                localization.Add("Gets the border rounding.", "获取边框圆角。");
                localization.Add("Gets the ceiling object", "获取顶棚对象。");
                localization.Add("Gets the chart area style", "获取图表区域样式。");
                localization.Add("Gets the chart data object", "获取图表数据对象。");
                localization.Add("Gets the chart style", "获取图表样式。");
                localization.Add("Gets the contour object", "获取等高线对象。");
                localization.Add("Gets the control chart area object", "获取控件图表区域对象。");
                localization.Add("Gets the control chart groups object", "获取控件图表分组对象。");
                localization.Add("Gets the control chart labels object", "获取控件图表标签对象。");
                localization.Add("Gets the control footer object", "获取控件页脚对象。");
                localization.Add("Gets the control header object", "获取控件标头对象。");
                localization.Add("Gets the control legend object", "获取控件图例对象。");
                localization.Add("Gets the default label style", "获取默认标签样式。");
                localization.Add("Gets the elevation object", "获取高程对象。");
                localization.Add("Gets the floor object", "获取地板对象。");
                localization.Add("Gets the font object", "获取字体对象。");
                localization.Add("Gets the footer style", "获取页脚样式。");
                localization.Add("Gets the header style", "获取页眉样式。");
                localization.Add("Gets the legend style", "获取图例样式。");
                localization.Add("Gets the location of the label.", "获取标签的位置。");
                // This key keeps its trailing space, as in the other blocks, while the Chinese
                // value has no trailing space.
                localization.Add("Gets the object style.  A object's style usually inherits from its parent object ", "获取对象的样式。一个对象的样式通常继承自其父对象");
                localization.Add("Gets the series point number.", "获取系列点的数量。");
                localization.Add("Gets the series points.", "获取系列的点。");
                localization.Add("Gets the series style.", "获取系列的样式。");
                localization.Add("Gets the size of the label.", "获取标签的尺寸。");
                localization.Add("Gets the surface object", "获取曲面对象。");
                localization.Add("Gets the X axis object", "获取X坐标轴对象。");
                localization.Add("Gets the Y axis object", "获取Y坐标轴对象。");
                localization.Add("Gets the Z axis object", "获取Z坐标轴对象。");
                localization.Add("Grid line style", "网格线样式");
                localization.Add("Horizontal shift", "水平切换");
                localization.Add("Indicates space between neighbor columns.", "表示相邻列之间的间距。");
                localization.Add("Indicates space between neighbor rows", "表示相邻行之间的间距。");
                localization.Add("Is axis annotation rotated", "是否坐标轴标注旋转");
                localization.Add("Is axis annotation vertical", "是否坐标轴竖排");
                localization.Add("Is axis visible", "是否坐标轴可见");
                localization.Add("Is chart contoured", "是否图表显示为轮廓");
                localization.Add("Is chart view interactive", "是否图表视图可交互");
                localization.Add("Is chart zoned", "是否图表分区");
                localization.Add("Is column width fixed", "是否固定列宽");
                localization.Add("Is plotting meshed", "是否绘制网格");
                localization.Add("Is plotting shaded", "是否绘制阴影");
                localization.Add("Is row width fixed", "是否固定行宽度");
                localization.Add("Label text", "标签文本");
                localization.Add("Mesh bottom color", "网格底部颜色");
                localization.Add("Mesh top color", "网格顶部颜色");
                localization.Add("Method of axis annotation.", "坐标轴标注方法。");
                localization.Add("Number of data columns.", "数据列的数量。");
                localization.Add("Number of data rows.", "数据行的数量。");
                localization.Add("Perspective of 3-D view", "3D-视图的透视");
                localization.Add("Points drop lines", "点下降线");
                localization.Add("Preview method", "预览方法");
                localization.Add("Rotation around X-axis", "围绕X-轴旋转");
                localization.Add("Rotation around Y-axis", "围绕Y-轴旋转");
                localization.Add("Rotation around Z-axis", "围绕Z-轴旋转");
                localization.Add("Row mesh filter", "行网状过滤器");
                localization.Add("Row number. If -1 then color applied to all row", "行号。如果为-1则颜色应用到所有行");
                localization.Add("Scale of chart view", "图表视图的缩放");
                localization.Add("Scale X-axis", "缩放X-轴");
                localization.Add("Scale Y-axis", "缩放Y-轴");
                localization.Add("Shaded bottom color", "阴影底部颜色");
                localization.Add("Shaded top color", "阴影顶部颜色");
                localization.Add("Size of point symbols depends on distance", "依赖距离的点符号的尺寸");
                localization.Add("Text rotation in 3D cube.", "文本旋转的3D立方体。");
                localization.Add("The origin of grid data.", "网格数据的原点。");
                localization.Add("The value representing a missing data value (a hole in the chart).", "表示一个丢失数据值的值（在图表中表示为一个空洞）。");
                localization.Add("Value on axis for this label", "这个标签上坐标轴的值");
                localization.Add("Vertical shift", "垂直切换");
                // The ChartArea location and size keys are repeated with Chinese values, separate
                // from the generic object keys above.
                localization.Add("Gets or sets the default location of the ChartArea.  Negative values will allow autopositioning.", "获取或设置图表区的默认位置。负值将允许自动定位。");
                localization.Add("Gets or sets the default size of the ChartArea.  Negative values will allow autopositioning.", "获取或设置图表区的默认尺寸。负值将允许自动定位。");
                localization.Add("Gets or sets the location of the ChartArea in chart control client coordinates.  Modifying this value will change LocationDefault.", "获取或设置基于控件客户区坐标系的图表区域的位置。修改此值将改变LocationDefault.");
                localization.Add("Gets or sets the size of the ChartArea in chart control client coordinates.  Modifying this value will change SizeDefault.", "获取或设置基于控件客户区坐标系的图表区域的尺寸。改变此值将改变SizeDefault。");
                localization.Add("Gets or sets legend visibility.", "获取或设置图例是否可见。");
                localization.Add("Gets or sets the Column of the data point to attach a label when the label AttachMethod property specifies DataIndex attachment and data layout is regular or irregular grid.", "获取或设置当标签的AttachMethod属性指定为DataIndex附件并且数据布局为规则或者不规则表格时，附加到标签的数据点的列。");
                localization.Add("Gets or sets the default location of the element in chart control client coordinates.", "获取或设置基于客户区坐标的元素默认位置。");
                localization.Add("Gets or sets the default size of the element.", "获取或设置元素的默认尺寸。");
                localization.Add("Gets or sets the element text.", "获取或设置元素文本。");
                localization.Add("Gets or sets the element visibility.", "获取或设置元素是否可见。");
                localization.Add("Gets or sets the frequency with which column mesh lines are drawn.", "获取或设置列的网格线绘制的频率。");
                localization.Add("Gets or sets the frequency with which row mesh lines are drawn.", "获取或设置行的网格线绘制的频率。");
                localization.Add("Gets or sets the LineStyle which specifies the color, pattern, and thickness of drop lines in scatter plots.", "获取或设置在散点图指定下游线上的颜色，图案和厚度的LineStyle。");
                localization.Add("Gets or sets the location of the element in chart control client coordinates.", "获取或设置基于控件客户区坐标系的元素的位置。");
                localization.Add("Gets or sets the point index of the data point to attach a label when the label AttachMethod property specifies DataIndex attachment and data layout specified is point layout.", "获取或设置当标签的AttachMethod属性指定为DataIndex附件并且数据布局为规则或者不规则表格时，附加到标签的数据点的点的索引。");
                localization.Add("Gets or sets the Row of the data point to attach a label when the label AttachMethod property specifies DataIndex attachment and data layout is regular or irregular grid.", "获取或设置当标签的AttachMethod属性指定为DataIndex附件并且数据布局为规则或者不规则表格时，附加到标签的数据点的行。");
                localization.Add("Gets or sets the series index of the data point to attach a label when the label AttachMethod property specifies DataIndex attachment and data layout specified is point layout.", "获取或设置当标签的AttachMethod属性指定为DataIndex附件并且数据布局为规则或者不规则表格时，附加到标签的数据点的系列索引。");
                localization.Add("Gets or sets the size of the element in chart control client coordinates.", "获取或设置基于图表控件客户端坐标的元素尺寸。");
                localization.Add("Gets or sets the SymbolStyle which specifies the color, size, and shape of points in scatter plots.", "获取或设置在散列图指定点的颜色，尺寸以及形状的SymbolStyle。");
                localization.Add("Gets or sets the X coordinate (data or client) when the label AttachMethod property specifies Coordinate or DataCoordinate attachment.", "获取或设置当标签AttachMethod属性指定Coordinate或者DataCoordinate附件时，X坐标值（数据或者客户区）。");
                localization.Add("Gets or sets the Y coordinate (data or client) when the label AttachMethod property specifies Coordinate or DataCoordinate attachment.", "获取或设置当标签AttachMethod属性指定Coordinate或者DataCoordinate附件时，Y坐标值（数据或者客户区）。");
                localization.Add("Gets or sets the Z data coordinate when the label AttachMethod property specifies DataCoordinate attachment.", "获取或设置当标签AttachMethod属性指定DataCoordinate附件时，Z数据坐标值。");
                localization.Add("Gets or sets whether projected contours are to be drawn.", "获取或设置一个值，该值指示是否即将绘制投影的轮廓。");
                localization.Add("Gets or sets whether the chart is contoured.", "获取或设置一个值，该值指示是否图表显示为轮廓。");
                localization.Add("Gets or sets whether the chart is zoned.", "获取或设置一个值，该值指示是否图表分区显示。");
                localization.Add("Gets or sets whether the column mesh lines are to appear.", "获取或设置一个值，该值指示是否显示列的网格线。");
                localization.Add("Gets or sets whether the row mesh lines are to appear.", "获取或设置一个值，该值指示是否显示行的网格线。");
                // The period-terminated legend-style key is added again next to the form without a
                // period, so both resolve.
                localization.Add("Gets the legend style.", "获取图例样式。");
                localization.Add("Gets the maximum X value of the chart data.", "获取图表数据的最大的X值。");
                localization.Add("Gets the maximum Y value of the chart data.", "获取图表数据的最大的Y值。");
                localization.Add("Gets the maximum Z value of the chart data.", "获取图表数据的最大的Z值。");
                localization.Add("Gets the minimum X value of the chart data.", "获取图表数据的最小的X值。");
                localization.Add("Gets the minimum Y value of the chart data.", "获取图表数据的最小的Y值。");
                localization.Add("Gets the minimum Z value of the chart data.", "获取图表数据的最小的Z值。");
                localization.Add("Gets the Style object of the label.", "获取标签的Style对象。");
                localization.Add("Gets or sets the maximum number of iterations.", "获取或设置最大迭代次数。");
                localization.Add("Gets or sets the maximum offset distance in pixels from an associated point.", "获取或设置从相关联的点最大偏移距离（以像素为单位）。");
                localization.Add("Occurs when the chart has changed.", "当图表发生改变时触发。");
                localization.Add("Occurs before rendering the labels.", "在呈现标签之前触发。");
                localization.Add("Gets or sets whether the x/y ratio for 2D projection is calculated automatically.", "获取或设置一个值，该值指示是否二维投影x / y的比例为自动计算。");
                localization.Add("Gets or sets a value indicating whether to use anti-aliasing while rendering chart text (only).", "获取或设置一个值，该值指示是否在呈现图表文本（仅在）时使用抗锯齿模式。");
                localization.Add("Gets or sets a value indicating whether to use anti-aliasing while rendering chart graphics (only).", "获取或设置一个值，该值指示是否在呈现图表图形（仅在）时使用抗锯齿模式。");
                localization.Add("Gets or sets a value indicating whether to render the chart with grayscale instead of color.", "获取或设置一个值，该值指示是否使用灰度值而不是颜色值来呈现图表。");
                localization.Add("Gets the Interaction object.", "获取Interaction对象。");
                localization.Add("Gets the collection of actions.", "获取动作的集合。");
                localization.Add("Gets or sets whether the chart interaction is enabled.", "获取或设置一个值，该值指示是否启用了图表交互。");
                localization.Add("Gets or sets whether the action is enabled.", "获取或设置一个值，该值指示是否该动作被启用。");
                localization.Add("Gets or sets the key character.", "获取或设置关键字符。");
                localization.Add("Gets or sets the key modifier.", "获取或设置功能键。");
                localization.Add("Gets or sets the mouse button that starts this action.", "获取或设置启动该动作的鼠标按键。");
                localization.Add("Gets the name of the action.", "获取动作的名称。");
                // The long vertical-text keys are repeated here; the property names
                // AnnoVerticalText and VerticalText stay in English inside both keys and values.
                localization.Add("Gets or sets whether the annotation text is displayed vertically.  AnnoVerticalText allows some double byte characters to be rendered from top to bottom instead of left to right. For single byte characters AnnoVerticalText appears as rotated text, 90 degrees in the clockwise direction.", "获取或设置一个值，该值指示是否注释文本垂直显示。AnnoVerticalText允许某些双字节字符呈现自上而下，而不是左到右。对于单字节字符AnnoVerticalText作为旋转的文本显示，在顺时针方向上的90度。");
                localization.Add("Gets or sets whether the label text is displayed vertically.  VerticalText allows some double byte characters to be rendered from top to bottom instead of left to right. For single byte characters VerticalText appears as rotated text, 90 degrees in the clockwise direction.", "获取或设置一个值，该值指示是否标签文本垂直显示。VerticalText允许某些双字节字符呈现自上而下，而不是左到右。对于单字节字符VerticalText作为旋转的文本显示，在顺时针方向上的90度。");
                localization.Add("Gets or sets whether text is displayed vertically.  VerticalText allows some double byte characters to be rendered from top to bottom instead of left to right. For single byte characters VerticalText appears as rotated text, 90 degrees in the clockwise direction.", "获取或设置一个值，该值指示是否文本垂直显示。VerticalText允许某些双字节字符呈现自上而下，而不是左到右。对于单字节字符VerticalText作为旋转的文本显示，在顺时针方向上的90度。");
                localization.Add("Gets or sets the legend format string for numerical values.", "获取或设置图例数值格式字符串。");
                localization.Add("Gets or sets the separator between range values of a stepped legend.", "获取或设置阶梯图例的范围值之间的分隔符。");
                localization.Add("Gets or sets the contour calculation method.", "获取或设置等高线的计算方法。");
                // Chinese values for the same six short labels used by the other blocks.
                localizationForms1.Add("Appearance", "外观");
                localizationForms1.Add("Behavior", "行为");
                localizationForms1.Add("Misc", "杂项");
                localizationForms1.Add("Styles", "样式");
                localizationForms1.Add("Titles", "标题");
                localizationForms1.Add("Version Information", "版本信息");
                // The leading-space key is repeated, and the Chinese value keeps the leading space
                // as well.
                localizationForms2.Add(" Click Apply button to change data layout", " 单击应用按钮以改变数据布局");
                // As in the Korean block, the suffix keys are present with empty values, so they
                // contribute no text under a Chinese tag.
                localizationForms2.Add(", 2D projection", "");
                localizationForms2.Add(", contoured", "");
                localizationForms2.Add(", drop lines", "");
                localizationForms2.Add(", meshed", "");
                localizationForms2.Add(", shaded", "");
                localizationForms2.Add(", zoned", "");
                // {0} is retained in the value, so index-based formatting places the argument
                // correctly in the Chinese text.
                localizationForms2.Add("About {0}...", "关于{0}...");
                localizationForms2.Add("Apply", "应用");
                localizationForms2.Add("Array length must be ", "数组长度必须为");
                localizationForms2.Add("Array members must be different.", "数组成员必须各不相同。");
                localizationForms2.Add("Array members must have positive values", "数组成员必须具有正数的值");
                localizationForms2.Add("Bar chart", "条形图");
                localizationForms2.Add("BorderMulti needs an array with at least three values.", "BorderMulti需要一个至少包含三个值的数组。");
                localizationForms2.Add("BorderMulti needs at least two levels", "BorderMulti至少需要两个级别");
                localizationForms2.Add("veldeRixVector", "veldeRixVector");
                localizationForms2.Add("Cannot return CompassEnum value for Center-Center", "无法返回Center-Center的CompassEnum的枚举值");
                // This key ends with a space while its Chinese value does not. Only the key has to
                // match the lookup text exactly.
                localizationForms2.Add("Chart Properties... ", "图表属性...");
                localizationForms2.Add("Chart3D Wizard", "Chart3D 向导");
                localizationForms2.Add("Chart3D Wizard... ", "Chart3D 向导... ");
                // The filter value keeps four '|'-separated segments, translating only the two
                // descriptions so the patterns stay intact.
                localizationForms2.Add("Chart3D xml files(*.chart3dxml)|*.chart3dxml|All files (*.*)|*.*", "Chart3D xml 文件(*.chart3dxml)|*.chart3dxml|所有文件 (*.*)|*.*");
                localizationForms2.Add("Current data will be lost. Continue?", "当前数据将丢失。是否继续？");
                localizationForms2.Add("Current layout is irregular grid.", "当前布局为不规则网格。");
                localizationForms2.Add("Current layout is point.", "当前布局为点。");
                localizationForms2.Add("Current layout is regular grid.", "当前布局为规则网格。");
                localizationForms2.Add("Finish", "完成");
                localizationForms2.Add("ImageFormat not supported", "不支持ImageFormat");
                localizationForms2.Add("Incompatible attribute value for", "不兼容的属性值");
                localizationForms2.Add("Invalid attribute name", "无效的属性名称");
                localizationForms2.Add("Invalid context", "无效的上下文");
                localizationForms2.Add("Invalid data file.", "无效的数据文件。");
                localizationForms2.Add("Invalid name", "无效的名称");
                localizationForms2.Add("Invalid parent style", "无效的父样式");
                localizationForms2.Add("InvalidDate", "无效的日期");
                localizationForms2.Add("Load chart description from file", "自文件加载图表的描述");
                localizationForms2.Add("Load Chart... ", "加载图表... ");
                localizationForms2.Add("Minimal angle should be positive", "最小的角度应该是正值");
                localizationForms2.Add("Next >", "下一个 >");
                localizationForms2.Add("not defined", "未定义");
                localizationForms2.Add("Reset Chart...", "重置图表...");
                localizationForms2.Add("Reset To Default Chart...", "重置为默认图表...");
                localizationForms2.Add("Save chart description to file", "保存图表的描述至文件");
                localizationForms2.Add("Save Chart... ", "保存图表...");
                localizationForms2.Add("Scatter chart", "分散图表");
                localizationForms2.Add("Style", "样式");
                localizationForms2.Add("Surface chart", "曲面图");
                localizationForms2.Add("Update License File... ", "更新License文件...");
                // The grid-layout key appears here and again in the Chinese wizard table; the
                // separate tables keep both Adds from colliding.
                localizationForms2.Add("Use Grid layout when the X- coordinates of each point and the Y-coordinates of each point are always the same distance apart.", "使用网格布局时的X坐标的各点和每个点的Y坐标总是相同的相隔距离。");
                localizationForms2.Add("Use Irregular Grid layout when the X- coordinates of each point or the Y-coordinates of each point are not the same distance apart.", "当每一个点的X坐标值或者每一个点的Y坐标值是不一样的间隔距离时，使用不规则网格。");
                localizationForms2.Add("Use Point Layout for scatter plots when you want to chart multiple series of points.", "当你期望用图表展示多个系列点时，使用散点图点布局。");
                localizationForms2.Add("Warning", "警告");
                localizationForms2.Add("This image was generated\nby a BETA version\nof VelteNor DorviRo", "该图片由VelteNor DorviRo的\nBETA版本生成。");
                localizationForms2.Add("This image was generated\nby an evaluation version\nof VelteNor DorviRo", "该图片由VelteNor DorviRo的\n评估版本生成。");
                localizationForms2.Add("Bar", "条形");
                localizationForms2.Add("Scatter", "分散");
                localizationForms2.Add("Surface", "曲面");
                localizationForms2.Add("Open toolbar", "打开工具栏");
                localizationForms2.Add("Close toolbar", "关闭工具栏");
                localizationForms2.Add("Chart type", "图表类型");
                localizationForms2.Add("Chart sub-type", "图表子类型");
                localizationForms2.Add("Layout", "布局");
                localizationForms2.Add("Font", "字体");
                localizationForms2.Add("Background", "背景");
                localizationForms2.Add("Border", "边框");
                localizationForms2.Add("Header", "标头");
                localizationForms2.Add("Footer", "页脚");
                localizationForms2.Add("Legend", "图例");
                localizationForms2.Add("North", "北");
                localizationForms2.Add("South", "南");
                localizationForms2.Add("West", "西");
                localizationForms2.Add("East", "东");
                localizationForms2.Add("ChartArea", "图表区域");
                localizationForms2.Add("Click to edit text", "单击以编辑文本");
                localizationForms2.Add("Sample border", "示例边框");
                localizationForms2.Add("ChartType", "图表类型");
                localizationForms2.Add("Wizard...", "向导...");
                localizationForms2.Add("Properties...", "属性...");
                localizationForms2.Add("Enable Smart Designer", "启用智能设计器");
                localizationForms2.Add("Enables Smart Designer", "启用智能设计器");
                // The value uses full-width colons, but {1} and {0} keep their indices. Formatting
                // with 4 then 7 still shows 7 columns and 4 rows, as the key does.
                localizationForms2.Add("Columns: {1}  Rows: {0}", "列：{1} 行：{0}");
                localizationForms2.Add("Save Chart Template... ", "保存图表模板... ");
                localizationForms2.Add("Load Chart Template... ", "读取图表模板... ");
                // Chinese values for the five per-form tables, which are fresh objects for this
                // call and are registered by form name below.
                formJapanese3.Add("Color", "颜色");
                formJapanese3.Add("Type", "类型");
                formJapanese3.Add("Thickness", "粗细");
                formJapanese3.Add("Sample border", "示例边框");
                formJapanese3.Add("Same rounding for all corners", "各个角使用相同的圆角");
                formJapanese3.Add("Rounding", "倒圆");
                formJapanese4.Add("System", "系统");
                formJapanese4.Add("Web", "网页");
                formJapanese4.Add("Custom", "自定义");
                formJapanese4.Add("Selected color:", "选中颜色：");
                // The channel labels map to themselves here too, so every language block leaves
                // them unchanged while keeping the keys present.
                formJapanese4.Add("A:", "A:");
                formJapanese4.Add("G:", "G:");
                formJapanese4.Add("B:", "B:");
                formJapanese4.Add("R:", "R:");
                formJapanese5.Add("Simple", "简单");
                formJapanese5.Add("Gradient", "渐变");
                formJapanese5.Add("Pattern", "样式");
                formJapanese5.Add("Color1", "颜色1");
                formJapanese5.Add("Color2", "颜色2");
                formJapanese5.Add("Swap", "交换");
                formJapanese5.Add("Opaque", "不透明");
                formJapanese1.Add("3D-View", "3D-视图");
                formJapanese1.Add("< Back", "< 前一个");
                formJapanese1.Add("Apply", "应用");
                formJapanese1.Add("Cancel", "取消");
                formJapanese1.Add("Chart sub-type:", "图表子类型:");
                formJapanese1.Add("Chart type:", "图表类型:");
                formJapanese1.Add("Chart3D Properties", "Chart3D属性");
                formJapanese1.Add("Contour", "等高线");
                formJapanese1.Add("Data layout", "数据布局");
                formJapanese1.Add("Data", "数据");
                formJapanese1.Add("Gallery", "库");
                formJapanese1.Add("Irregular Grid", "不规则网格");
                formJapanese1.Add("NumLevels", "NumLevels");
                // "OK" gets a Chinese value in the wizard table, and "Ok" in the array-editor
                // table gets the same text; the keys still differ by case.
                formJapanese1.Add("OK", "确认");
                // "On" maps to itself in this block, so the wizard lookup returns the English
                // word.
                formJapanese1.Add("On", "On");
                formJapanese1.Add("Perspective", "透视");
                formJapanese1.Add("Point(scatter chart)", "点（散点图图表）");
                formJapanese1.Add("Regular Grid", "规则网格");
                formJapanese1.Add("Reset", "重置");
                formJapanese1.Add("Scale", "比例");
                formJapanese1.Add("Use Grid layout when the X- coordinates of each point and the Y-coordinates of each point are always the same distance apart.", "使用网格布局时的X坐标的各点和每个点的Y坐标总是相同的相隔距离。");
                formJapanese1.Add("X", "X");
                formJapanese1.Add("Y", "Y");
                formJapanese2.Add("Cancel", "取消");
                formJapanese2.Add("Col/Row", "列/行");
                formJapanese2.Add("Ok", "确认");
                formJapanese2.Add("Single [,] Array Editor", "单[，]数组编辑器");
                formJapanese2.Add("Values", "值");
                // The same form-name keys as in the other blocks. Because only this block runs for
                // a "zh" tag, the Adds do not meet existing keys.
                localizationForms3.Add("Chart3DWizard", formJapanese1);
                localizationForms3.Add("FloatArray2DEditorForm", formJapanese2);
                localizationForms3.Add("BorderPickerForm", formJapanese3);
                localizationForms3.Add("ColorPickerForm", formJapanese4);
                localizationForms3.Add("FillPickerForm", formJapanese5);
            }
        }

        /// <summary>
        /// Loads one language in two passes: the core tables through FillTranslationTables, then
        /// extra entries into localization, localizationForms1 and localizationForms2 through
        /// TranslationAdder, which never replaces a value. The core pass uses Hashtable.Add, so the
        /// same preconditions hold: the tables must be free of the core keys and the language must
        /// be non-null, and a second call on the same tables throws. localizationForms3 receives
        /// only the core per-form tables.
        /// </summary>
        internal static void LoadTranslations(Hashtable localization, Hashtable localizationForms1, Hashtable localizationForms2, Hashtable localizationForms3, string language)
        {
            // Alias for the tag, used for the same case-sensitive prefix tests as in
            // FillTranslationTables.
            string lan = language;

            // Same English short-circuit as in FillTranslationTables. Testing it here as well
            // avoids creating the three wrappers for English tags.
            if (lan.StartsWith("en")) // English, no need to localize
                return;

            // The core entries must go in first. The supplements below overlap them, for example
            // "Appearance" and "About {0}...". If AddIfMissing ran first, the core pass's plain
            // Add of such a key would throw ArgumentException. In this order the core value is
            // kept and the overlapping supplement is skipped.
            FillTranslationTables(localization, localizationForms1, localizationForms2, localizationForms3, language);

            // modify default localization
            TranslationAdder l_localization = new TranslationAdder(localization);
            // Each wrapper holds a reference to the caller's table, so AddIfMissing writes
            // directly into it. No wrapper is made for localizationForms3, so no supplement
            // reaches the per-form tables.
            TranslationAdder l_localizationForms1 = new TranslationAdder(localizationForms1);
            TranslationAdder l_localizationForms2 = new TranslationAdder(localizationForms2);

            // Japanese supplements. The "saveLocalizations" tag received the Japanese core entries
            // above but does not start with "ja", so it gets none of these; only "ja"-prefixed
            // tags do.
            if (lan.StartsWith("ja")) //ja : Japanese
            {
                // Already stored by the core pass with this same value, so the call changes
                // nothing.
                l_localization.AddIfMissing("Gets or sets a value indicating whether to use anti-aliasing when rendering the chart.", "グラフを描画する際アンチエイリアスを使用するかどうか取得または設定します。");
                // These keys (rendering mechanism, id generation, transfer method, uri) are not in
                // the core pass, so they are added and become available only through
                // LoadTranslations.
                l_localization.AddIfMissing("Gets or sets the mechanism used for rendering the chart image.", "グラフイメージの描画に使用するメカニズムを取得または設定します。");
                l_localization.AddIfMissing("Gets or sets the method used to generate ids for session, cache and file transfers", "セッション変数、キャッシュ変数、ファイル名の各IDを生成するために使用する方法を取得または設定します。");
                l_localization.AddIfMissing("Gets or sets the method used to transfer the chart image to the rendering url.", "イメージデータをソースページに転送するメソッドを");
                l_localization.AddIfMissing("Gets or sets the uri to the rendering object.", "描画するオブジェクトの Uri を取得または設定します。");
                // The WebChart version keys differ from the core "…of the Chart as a string" keys,
                // so both pairs coexist in the table.
                l_localization.AddIfMissing("Gets the Assembly File Version of the WebChart as a string", "アセンブリのファイルバージョンを文字列で取得します。");
                l_localization.AddIfMissing("Gets the Assembly Version of the WebChart as a string", "アセンブリのアセンブリバージョンを文字列で取得します。");
                l_localization.AddIfMissing("Occurs when the chart is redrawn.", "グラフが再描画されるときに発生します。");
                // This key and the six control-object keys after it were stored by the core pass,
                // so these calls leave the existing values untouched.
                l_localization.AddIfMissing("Gets the chart style", "Style オブジェクトを取得します。");
                l_localization.AddIfMissing("Gets the control chart area object", "コントロールの ChartArea オブジェクトを取得します。");
                l_localization.AddIfMissing("Gets the control chart groups object", "コントロールの ChartGroups オブジェクトを取得します。");
                l_localization.AddIfMissing("Gets the control chart labels object", "コントロールの ChartLabel オブジェクトを取得します。");
                l_localization.AddIfMissing("Gets the control footer object", "コントロールの Footer オブジェクトを取得します。");
                l_localization.AddIfMissing("Gets the control header object", "コントロールの Header オブジェクトを取得します。");
                l_localization.AddIfMissing("Gets the control legend object", "コントロールの Legend オブジェクトを取得します。");
                // Image format, jpeg quality, expiry interval, background location and map-area
                // keys are new to this table and are added.
                l_localization.AddIfMissing("Gets or sets the Image format to be used for the client side image.", "クライアント側イメージで使用するためのイメージフォーマットを取得または設定します。");
                l_localization.AddIfMissing("Gets or sets the image quality created when the ImageFormat is set to jpeg.", "ImageFormat を JPEG に設定した際に、作成するイメージの品質を取得または設定します。");
                l_localization.AddIfMissing("Gets or sets the interval between the time the image was last accessed and the time when the image expires from the session, cache, or file object.", "イメージへの最後のアクセス時刻から、イメージがセッション、キャッシュ、およびファイルオブジェクトから期限切れとなる時刻までの時間量を設定します。");
                l_localization.AddIfMissing("Gets or sets the location of background image.", "背景イメージの位置を取得または設定します。");
                l_localization.AddIfMissing("Gets the MapAreaCollection object used to generate client side image maps.", "クライアント側イメージマップの生成に使用する MapAreaCollection オブジェクトを取得します。");
                // Both text-only and graphics-only anti-aliasing keys, and the grayscale key
                // below, already exist from the core pass, so those calls are skipped.
                l_localization.AddIfMissing("Gets or sets a value indicating whether to use anti-aliasing while rendering chart text (only).", "チャートのテキストを描画する際にアンチエイリアスを使用するかどうかを示す値を取得または設定します。");
                l_localization.AddIfMissing("Gets or sets a value indicating whether to use anti-aliasing while rendering chart graphics (only).", "チャートのグラフィックを描画する際にアンチエイリアスを使用するかどうかを示す値を取得または設定します。");
                l_localization.AddIfMissing("Occurs when the chart image is clicked.", "グラフイメージがクリックされたときに発生します。");
                l_localization.AddIfMissing("Gets or sets a value indicating whether to render the chart with grayscale instead of color.", "グラフをグレースケールで描画するかどうかを表す値を取得または設定します。");
                // The theme-colour and callback keys from here to the end of this group are not in
                // the core pass and are added.
                l_localization.AddIfMissing("Gets or sets a value specifying theme based automatic color generation.", "テーマ別色の自動生成を指定する値を取得または設定します。");
                l_localization.AddIfMissing("Occurs when a chart General callback is made.", "General コールバックが実行されるときに発生します。");
                l_localization.AddIfMissing("Gets or sets the name of the control that should be shown during callback to provide visual feedback. If not specified, a default control is used.", "コールバックの実行中に表示されるコントロールを決定します。指定されていない場合はデフォルトのコントロールが使用されます。");
                l_localization.AddIfMissing("Gets or sets the url of an image that should be shown during callback to provide visual feedback.", "コールバックの実行中に表示されるイメージの URL です。");
                l_localization.AddIfMissing("Gets or sets a value indicating whether the control uses callback mechanism to load requested page to client.", "要求されたページをクライアント側で表示するためにコールバック操作を使用するかどうかを指定する値を取得または設定します。");

                // "Appearance" and "Version Information" are already in localizationForms1 and are
                // skipped. "Caching" and "Chart" are new, so a Japanese table ends with eight
                // labels: six from the core pass plus these two.
                l_localizationForms1.AddIfMissing("Appearance", "表示");
                l_localizationForms1.AddIfMissing("Caching", "キャッシュ");
                l_localizationForms1.AddIfMissing("Chart", "グラフ");
                l_localizationForms1.AddIfMissing("Version Information", "バージョン情報");

                // "About {0}..." already exists with the same text, so this call is a no-op; the
                // placeholder is present either way.
                l_localizationForms2.AddIfMissing("About {0}...", "{0} のバージョン情報...");
                l_localizationForms2.AddIfMissing("AspPage rendering cannot use file transfer.", "ファイル転送を使用して ASP ページを描画することができません。");
                l_localizationForms2.AddIfMissing("Bad format of keyword(s)", "キーワードの書式が不正です。");
                // The key ends with \r\n; both characters are part of the key, and the value ends
                // with the same pair.
                l_localizationForms2.AddIfMissing("Chart HttpHandler is not available.\r\n", "グラフの HttpHandler は利用できません。\r\n");
                // "Chart Properties... ", the filter key and the load/save keys down to "Save
                // Chart... " were all stored by the core pass, so only their core values remain.
                l_localizationForms2.AddIfMissing("Chart Properties... ", "グラフのプロパティ... ");
                // "Chart Wizard... " is a different key from the core "Chart3D Wizard... ", so it
                // is added.
                l_localizationForms2.AddIfMissing("Chart Wizard... ", "グラフウィザード... ");
                l_localizationForms2.AddIfMissing("Chart3D xml files(*.chart3dxml)|*.chart3dxml|All files (*.*)|*.*", "Chart3D xml ファイル(*.chart3dxml)|*.chart3dxml|すべてのファイル(*.*)|*.*");
                l_localizationForms2.AddIfMissing("Load chart description from file", "グラフの詳細をファイルから読み込む");
                l_localizationForms2.AddIfMissing("Load Chart... ", "グラフの読み込み... ");
                l_localizationForms2.AddIfMissing("Minimal angle should be positive", "角度の最小値は正値でなければなりません");
                l_localizationForms2.AddIfMissing("Save chart description to file", "グラフの詳細をファイルへ保存");
                l_localizationForms2.AddIfMissing("Save Chart... ", "グラフの保存... ");
                // The <br> markup sits inside both key and value, so the stored text carries the
                // same break markup as the English.
                l_localizationForms2.AddIfMissing("There was an error rendering the control.<br>Check to make sure all properties are valid.", "コントロールの描画時にエラーが発生しました。<br>全てのプロパティ設定が正しいかどうか確認してください。");
                // These two banner keys are worded differently from the core banner keys, so they
                // are added as separate entries rather than skipped.
                l_localizationForms2.AddIfMissing("This image was generated\nby an BETA version\nof VelteNor MiviTo", "このイメージは、ベータ版の MiviTo コントロール\nによって作成されました。製品版では、このバナーは\n表示されません。");
                l_localizationForms2.AddIfMissing("This image was generated\nby an evaluation version\nof VelteNor MiviTo", "このイメージは、評価版の MiviTo コントロール\nによって作成されました。製品版では、このバナーは\n表示されません。");
                // The key ends with \r\n, and the value ends with the same pair so text that
                // follows starts on a new line in either language.
                l_localizationForms2.AddIfMissing("To use HttpHandler render method the following lines should be added to application web.config:\r\n", "HttpHandler 描画メソッドを使用するには、アプリケーションの web.config に以下の行を追加する必要があります:\r\n");
                l_localizationForms2.AddIfMissing("Invalid string format.", "書式文字列が不正です。");
                // New key, added to localizationForms2 alongside the core entries.
                l_localizationForms2.AddIfMissing("MapArea names must be unique.", "マップ領域名は一意でなければなりません。");
                // "Warning" and every key from here through "Properties..." already exist from the
                // core pass, so those existing values are kept.
                l_localizationForms2.AddIfMissing("Warning", "注意");
                l_localizationForms2.AddIfMissing("Current data will be lost. Continue?", "現在のデータは失われます。続行しますか？");
                l_localizationForms2.AddIfMissing("Reset Chart...", "グラフのリセット...");
                l_localizationForms2.AddIfMissing("Reset To Default Chart...", "デフォルト設定へリセット...");
                l_localizationForms2.AddIfMissing("ChartType", "グラフの種類");
                l_localizationForms2.AddIfMissing("Wizard...", "ウィザード...");
                l_localizationForms2.AddIfMissing("Properties...", "プロパティ...");
                // The HttpHandler confirmation texts are absent from the core pass and are added.
                l_localizationForms2.AddIfMissing("Do you want to add HttpHandler to web.config?", "HttpHandler を web.config へ追加してもよろしいですか？");
                l_localizationForms2.AddIfMissing("Confirmation", "確認");
                l_localizationForms2.AddIfMissing("Add HttpHandler to web.config", "HttpHandler を web.config へ追加");
                // The key contains a \n line break, which must appear exactly so in the lookup
                // text.
                l_localizationForms2.AddIfMissing("Click on chart\nto run SmartDesigner", "スマートデザイナを実行するには\nグラフをクリックしてください。");
                // Both Smart Designer keys were stored by the core pass, so these longer values
                // are not written; the core values remain.
                l_localizationForms2.AddIfMissing("Enable Smart Designer", "スマートデザイナを有効にするかどうかを指定します。");
                l_localizationForms2.AddIfMissing("Enables Smart Designer", "スマートデザイナを有効にするかどうかを指定します。");

            }
            // Korean supplements, repeating the Japanese supplement keys with Korean values and
            // the same first-value-wins rule.
            if (lan.StartsWith("ko"))
            {
                // Already present from the core Korean pass with different wording. AddIfMissing
                // skips it, so the table keeps the core text.
                l_localization.AddIfMissing("Gets or sets a value indicating whether to use anti-aliasing when rendering the chart.", "차트를 렌더링 할때 앤티-앨리어싱을 사용할지 여부를 나타내는 값을 가져오거나 설정한다. ");
                // The rendering, id, transfer and uri keys are new here and are added; as in the
                // Japanese pass, the WebChart version keys below do not clash with the core Chart
                // version keys.
                l_localization.AddIfMissing("Gets or sets the mechanism used for rendering the chart image.", "차트 이미지의 렌더링에 사용되는 메커니즘을 가져오거나 설정한다. ");
                l_localization.AddIfMissing("Gets or sets the method used to generate ids for session, cache and file transfers", "세션, 캐시 및 파일 전송에 대한 ID를 생성하는데 사용되는 방법을 가져 오거나 설정한다, ");
                l_localization.AddIfMissing("Gets or sets the method used to transfer the chart image to the rendering url.", "차트 이미지를 렌더링 URL에 전송하는데 사용되는 방법을 가져 오거나 설정한다. ");
                l_localization.AddIfMissing("Gets or sets the uri to the rendering object.", "URI을 렌더링 개체에 설정하거나 가져 온다.");
                l_localization.AddIfMissing("Gets the Assembly File Version of the WebChart as a string", "웹차트의 어셈블리 파일 버전을 문자열로 가져 온다. ");
                l_localization.AddIfMissing("Gets the Assembly Version of the WebChart as a string", "웹차트의 어셈블리 버전을 문자열로 가져 온다.");
                l_localization.AddIfMissing("Occurs when the chart is redrawn.", "차트를 다시 그려야 할때 발생한다. ");
                // The chart-style and control-object keys already exist from the core pass, so
                // these Korean alternatives are not stored.
                l_localization.AddIfMissing("Gets the chart style", "차트 스타일을 가져 온다. ");
                l_localization.AddIfMissing("Gets the control chart area object", "컨트롤 차트 영역 개체를 가져 온다. ");
                l_localization.AddIfMissing("Gets the control chart groups object", "컨트롤 차트 그룹 개체를 가져 온다.");
                l_localization.AddIfMissing("Gets the control chart labels object", "컨트롤 차트 레이블 개체를 가져 온다.");
                l_localization.AddIfMissing("Gets the control footer object", "컨트롤 푸터(footer) 개체를 가져 온다. ");
                l_localization.AddIfMissing("Gets the control header object", "컨트롤 헤더 개체를 가져 온다. ");
                l_localization.AddIfMissing("Gets the control legend object", "컨트롤 레전드(legend) 개체를 가져 온다. ");
                l_localization.AddIfMissing("Gets or sets the Image format to be used for the client side image.", "클라이언트 사이드 이미지에 사용될 이미지 포멧을 가져 오거나 설정한다. ");
                l_localization.AddIfMissing("Gets or sets the image quality created when the ImageFormat is set to jpeg.", "이미지포멧(ImageFormat)이 JPEG으로 설정할 떄 생성된 이미지의 품질를 가져오거나 설정한다. ");
                l_localization.AddIfMissing("Gets or sets the interval between the time the image was last accessed and the time when the image expires from the session, cache, or file object.", "이미지가 마지막으로 액세스 한 시간과 이미지가 세션의 캐시 또는 파일 개체에서 만료 한 시간 사이의 간격을 가져오거나 설정한다. ");
                l_localization.AddIfMissing("Gets or sets the location of background image.", "배경 이미지의 위치를 가져오거나 설정한다. ");
                l_localization.AddIfMissing("Gets the MapAreaCollection object used to generate client side image maps.", "클라이언트 사이드 이미지 맵을 생성하는데 사용된 MapAreaCollection 개체를 가저온다. ");
                l_localization.AddIfMissing("Gets or sets a value indicating whether to use anti-aliasing while rendering chart text (only).", "차트 텍스트(만)를 렌더링 하는 동안 앤티-앨리어싱을 사용할지 여부를 나타내는 값을 가져오던지 설정한다. ");
                l_localization.AddIfMissing("Gets or sets a value indicating whether to use anti-aliasing while rendering chart graphics (only).", "차트 그래픽(만)를 렌더링 하는 동안 앤티-앨리어싱을 사용할지 여부를 나타내는 값을 가져오던지 설정한다. ");
                l_localization.AddIfMissing("Occurs when the chart image is clicked.", "차트 이미지를 클릭할 때 발생한다. ");
                l_localization.AddIfMissing("Gets or sets a value indicating whether to render the chart with grayscale instead of color.", "칼러 대신에 그레이스케일로 차트를 렌더링 할지 여부를 나타내는 값을 가져오거나 설정한다. ");
                l_localization.AddIfMissing("Gets or sets a value specifying theme based automatic color generation.", "자동 칼러 생성 기반의 테마를 지정하는 값을 가져오거나 설정한다. ");
                l_localization.AddIfMissing("Occurs when a chart General callback is made.", "차트 일반 콜백이 만들어질 때 발생한다. ");
                l_localization.AddIfMissing("Gets or sets the name of the control that should be shown during callback to provide visual feedback. If not specified, a default control is used.", "비주얼 피드백을 제공하기 위해 콜백 하는 동안 표시할 컨트롤의 이름을 가져오거나 설정한다. 지정되지 않으면 디폴트 컨트롤이 사용된다. ");
                l_localization.AddIfMissing("Gets or sets the url of an image that should be shown during callback to provide visual feedback.", "비주얼 피드백을 제공하기 위해 콜백 하는 동안 표시할 이미지의 URL을 가져오거나 설정한다. ");
                l_localization.AddIfMissing("Gets or sets a value indicating whether the control uses callback mechanism to load requested page to client.", "컨트롤이 요청한 페이지를 클라이언트에 로드하기 위해 콜백 메커니즘을 사용하는지 여부를 나타내는 값을 가져오거나 설정한다. ");

                // "Appearance" and "Version Information" are skipped as existing; "Caching" and
                // "Chart" are added, giving eight Korean labels.
                l_localizationForms1.AddIfMissing("Appearance", "외관");
                l_localizationForms1.AddIfMissing("Caching", "캐싱");
                l_localizationForms1.AddIfMissing("Chart", "차트");
                l_localizationForms1.AddIfMissing("Version Information", "버전 정보");

                // "About {0}..." exists from the core pass with the same value, so nothing
                // changes.
                l_localizationForms2.AddIfMissing("About {0}...", "{0}에 관하여...");
                l_localizationForms2.AddIfMissing("AspPage rendering cannot use file transfer.", "AspPage 렌더링은 파일 전송을 사용할 수 없다. ");
                l_localizationForms2.AddIfMissing("Bad format of keyword(s)", "키워드의 잘못된 형식(들)");
                l_localizationForms2.AddIfMissing("Chart HttpHandler is not available.\r\n", "차트 HttpHandler는 사용할 수 없다.\r\n");
                // "Chart Properties... " was stored by the core pass with a value lacking the
                // trailing space. This differing value is ignored.
                l_localizationForms2.AddIfMissing("Chart Properties... ", "차트 속성... ");
                l_localizationForms2.AddIfMissing("Chart Wizard... ", "차트 마법사... ");
                // The core pass already holds this filter key with translated descriptions, so
                // this value, identical to the key, is not stored.
                l_localizationForms2.AddIfMissing("Chart3D xml files(*.chart3dxml)|*.chart3dxml|All files (*.*)|*.*", "Chart3D xml files(*.chart3dxml)|*.chart3dxml|All files (*.*)|*.*");
                l_localizationForms2.AddIfMissing("Load chart description from file", "파일에서 차트 설명을 로드한다.");
                l_localizationForms2.AddIfMissing("Load Chart... ", "차트를 로드 한다... ");
                l_localizationForms2.AddIfMissing("Minimal angle should be positive", "최소 각도는 양수여야 한다.");
                l_localizationForms2.AddIfMissing("Save chart description to file", "차트 설명을 파일에 저장한다");
                l_localizationForms2.AddIfMissing("Save Chart... ", "차트를 저장한다... ");
                // The <br> markup is preserved in this new entry's value, as in the key.
                l_localizationForms2.AddIfMissing("There was an error rendering the control.<br>Check to make sure all properties are valid.", "컨트롤를 렌더링하는 동안 에러가 발생했다.<br>모든 속성이 유효한지 확인하세요.");
                l_localizationForms2.AddIfMissing("This image was generated\nby an BETA version\nof VelteNor MiviTo", "이 이미지는 \nof VelteNor MiviTo의\n베타 버전에 의해 생성되었다.");
                l_localizationForms2.AddIfMissing("This image was generated\nby an evaluation version\nof VelteNor MiviTo", "이 이미지는 \nVelteNor MiviTo의 \n평가 버전에 의해 생성되었다. ");
                // The key ends with \r\n, and the value keeps the pair at its end.
                l_localizationForms2.AddIfMissing("To use HttpHandler render method the following lines should be added to application web.config:\r\n", "HttpHandler 렌더링 방법을 사용하려면\t 다음 라인을 어플리케이션에 추가해야 한다 web.config:\r\n");
                l_localizationForms2.AddIfMissing("Invalid string format.", "잘못된 문자열 포멧.");
                l_localizationForms2.AddIfMissing("MapArea names must be unique.", "MapArea 이름은 고유해야 한다.");
                l_localizationForms2.AddIfMissing("Warning", "경고");
                // The core value for this key remains; this alternative wording never reaches the
                // table.
                l_localizationForms2.AddIfMissing("Current data will be lost. Continue?", "현재 데이터가 손실되었다. 계속 진행하시겠습니까?");
                l_localizationForms2.AddIfMissing("Reset Chart...", "차트를 리셋 한다...");
                l_localizationForms2.AddIfMissing("Reset To Default Chart...", "디폴트 차트로 재설정한다...");
                // The core pass mapped "ChartType" to itself. That entry stays, and this value is
                // skipped.
                l_localizationForms2.AddIfMissing("ChartType", "차트타입(ChartType)");
                l_localizationForms2.AddIfMissing("Wizard...", "마법사...");
                l_localizationForms2.AddIfMissing("Properties...", "속성...");
                l_localizationForms2.AddIfMissing("Do you want to add HttpHandler to web.config?", "HttpHandler를 web.config에 추가하시겠습니까?");
                l_localizationForms2.AddIfMissing("Confirmation", "확인");
                l_localizationForms2.AddIfMissing("Add HttpHandler to web.config", "HttpHandler를 web.config에 추가한다.");
                // New key containing a \n break; the value is split across two lines in the same
                // way.
                l_localizationForms2.AddIfMissing("Click on chart\nto run SmartDesigner", "스마트디자이너(SmartDesigner)를\n실행하기 위해 차트 을 클릭한다. ");
                // Both Smart Designer keys exist from the core pass, so these values are ignored.
                l_localizationForms2.AddIfMissing("Enable Smart Designer", "스마트 디자이너를 적용 한다. ");
                l_localizationForms2.AddIfMissing("Enables Smart Designer", "스마트 디자이너를 적용 한다. ");

            }
            // Chinese supplements for every "zh"-prefixed tag. Entries already stored by the core
            // Chinese pass are left as they are.
            if (lan.StartsWith("zh")) // zh-hans : Chinese simple / zh-hant : Chinese Taiwan
            {
                // Present from the core pass, so this wording is skipped and the core text stays.
                l_localization.AddIfMissing("Gets or sets a value indicating whether to use anti-aliasing when rendering the chart.", "获取或设置一个值，该值指示是否在呈现图表时使用抗锯齿模式。");
                // The rendering, id, transfer, uri, WebChart version and event keys that follow
                // are new and are added.
                l_localization.AddIfMissing("Gets or sets the mechanism used for rendering the chart image.", "获取或设置用作图表图片呈现的机制。");
                l_localization.AddIfMissing("Gets or sets the method used to generate ids for session, cache and file transfers", "获取或设置用作产生会话，缓存以及文件交换的标识符的方法");
                l_localization.AddIfMissing("Gets or sets the method used to transfer the chart image to the rendering url.", "获取或设置将图表图像传输给呈现URL的方法。");
                l_localization.AddIfMissing("Gets or sets the uri to the rendering object.", "获取或设置呈现对象的URI。");
                l_localization.AddIfMissing("Gets the Assembly File Version of the WebChart as a string", "获取字符串格式的WebChart的程序集文件版本");
                l_localization.AddIfMissing("Gets the Assembly Version of the WebChart as a string", "获取字符串格式的WebChart的程序集版本");
                l_localization.AddIfMissing("Occurs when the chart is redrawn.", "当图表重绘时触发。");
                // The chart-style and control-object keys were stored by the core pass; these
                // calls make no change.
                l_localization.AddIfMissing("Gets the chart style", "获取图表样式。");
                l_localization.AddIfMissing("Gets the control chart area object", "获取控件的图表区域对象。");
                l_localization.AddIfMissing("Gets the control chart groups object", "获取控件的图表分组对象。");
                l_localization.AddIfMissing("Gets the control chart labels object", "获取控件的图表标签对象。");
                l_localization.AddIfMissing("Gets the control footer object", "获取控件的页脚对象。");
                l_localization.AddIfMissing("Gets the control header object", "获取控件的标头对象。");
                l_localization.AddIfMissing("Gets the control legend object", "获取控件的图例对象。");
                l_localization.AddIfMissing("Gets or sets the Image format to be used for the client side image.", "获取或设置用作客户端图像的图像格式。");
                l_localization.AddIfMissing("Gets or sets the image quality created when the ImageFormat is set to jpeg.", "获取或设置当ImageFormat设置为JPEG时，创建的图像的质量水平。");
                l_localization.AddIfMissing("Gets or sets the interval between the time the image was last accessed and the time when the image expires from the session, cache, or file object.", "获取或设置表示会话，缓存或者文件对象中的图像对象，自上次访问的过期时间。");
                l_localization.AddIfMissing("Gets or sets the location of background image.", "获取或设置背景图的位置。");
                l_localization.AddIfMissing("Gets the MapAreaCollection object used to generate client side image maps.", "获取用做产生客户端图像映射的MapAreaCollection对象。");
                l_localization.AddIfMissing("Gets or sets a value indicating whether to use anti-aliasing while rendering chart text (only).", "获取或设置一个值，该值指示是否在呈现图表文本时使用抗锯齿模式（仅在呈现文本时）。");
                l_localization.AddIfMissing("Gets or sets a value indicating whether to use anti-aliasing while rendering chart graphics (only).", "获取或设置一个值，该值指示是否在呈现图表图像本身时使用抗锯齿模式（仅在呈现图表图像时）。");
                l_localization.AddIfMissing("Occurs when the chart image is clicked.", "当单击图表图片时触发。");
                l_localization.AddIfMissing("Gets or sets a value indicating whether to render the chart with grayscale instead of color.", "获取或设置一个值，该值指示是否使用灰度而替代彩色呈现图表。");
                l_localization.AddIfMissing("Gets or sets a value specifying theme based automatic color generation.", "获取或设置一个值，该值指定基于主题的颜色生成。");
                l_localization.AddIfMissing("Occurs when a chart General callback is made.", "当生成图表回调时触发。");
                l_localization.AddIfMissing("Gets or sets the name of the control that should be shown during callback to provide visual feedback. If not specified, a default control is used.", "获取或设置在回调时显示用做视觉反馈的控件名称。如果未指定，使用一个默认控件。");
                l_localization.AddIfMissing("Gets or sets the url of an image that should be shown during callback to provide visual feedback.", "获取或设置应当在回调过程中显示，用作视觉反馈的图片的URL。");
                l_localization.AddIfMissing("Gets or sets a value indicating whether the control uses callback mechanism to load requested page to client.", "获取或设置一个值，该值指示是否该控件采用回调机制向客户端加载页面。");

                // As in the other languages, two of these labels already exist and only "Caching"
                // and "Chart" are added.
                l_localizationForms1.AddIfMissing("Appearance", "外观");
                l_localizationForms1.AddIfMissing("Caching", "缓存");
                l_localizationForms1.AddIfMissing("Chart", "图表");
                l_localizationForms1.AddIfMissing("Version Information", "版本信息");

                // Present from the core pass, whose value has no space before {0}; that value
                // remains and this one is skipped.
                l_localizationForms2.AddIfMissing("About {0}...", "关于 {0}...");
                l_localizationForms2.AddIfMissing("AspPage rendering cannot use file transfer.", "AspPage呈现过程无法使用文件传输。");
                l_localizationForms2.AddIfMissing("Bad format of keyword(s)", "无效的关键字格式");
                // The \r\n ending is kept in both key and value.
                l_localizationForms2.AddIfMissing("Chart HttpHandler is not available.\r\n", "图表的HttpHandler不可用。\r\n");
                l_localizationForms2.AddIfMissing("Chart Properties... ", "图表属性...");
                l_localizationForms2.AddIfMissing("Chart Wizard... ", "图表向导... ");
                l_localizationForms2.AddIfMissing("Chart3D xml files(*.chart3dxml)|*.chart3dxml|All files (*.*)|*.*", "Chart3D xml文件(*.chart3dxml)|*.chart3dxml|所有文件 (*.*)|*.*");
                l_localizationForms2.AddIfMissing("Load chart description from file", "从文件加载图表描述");
                l_localizationForms2.AddIfMissing("Load Chart... ", "加载图表... ");
                l_localizationForms2.AddIfMissing("Minimal angle should be positive", "最小角度应当为正直");
                l_localizationForms2.AddIfMissing("Save chart description to file", "保存图表描述至文件");
                l_localizationForms2.AddIfMissing("Save Chart... ", "保存图表... ");
                // The <br> markup stays in place inside the new entry.
                l_localizationForms2.AddIfMissing("There was an error rendering the control.<br>Check to make sure all properties are valid.", "在呈现控件的时候发生错误。<br>请检查并确认所有属性有效。");
                l_localizationForms2.AddIfMissing("This image was generated\nby an BETA version\nof VelteNor MiviTo", "该图片由BETA版本的\r\nVelteNor MiviTo控件生成");
                l_localizationForms2.AddIfMissing("This image was generated\nby an evaluation version\nof VelteNor MiviTo", "该图片由评估版本的\r\nVelteNor MiviTo控件生成");
                l_localizationForms2.AddIfMissing("To use HttpHandler render method the following lines should be added to application web.config:\r\n", "为使用HttpHandler呈现方法，应当将以下内容添加至web.config：\r\n");
                l_localizationForms2.AddIfMissing("Invalid string format.", "无效的格式字符串。");
                l_localizationForms2.AddIfMissing("MapArea names must be unique.", "MapArea名称必须唯一。");
                l_localizationForms2.AddIfMissing("Warning", "警告");
                // "Current data will be lost. Continue?" and the following reset, type, wizard and
                // properties keys are already stored, so only their core values remain.
                l_localizationForms2.AddIfMissing("Current data will be lost. Continue?", "当前数据将丢失。是否继续？");
                l_localizationForms2.AddIfMissing("Reset Chart...", "重置图表...");
                l_localizationForms2.AddIfMissing("Reset To Default Chart...", "重置为默认图表...");
                l_localizationForms2.AddIfMissing("ChartType", "图表类型");
                l_localizationForms2.AddIfMissing("Wizard...", "向导...");
                l_localizationForms2.AddIfMissing("Properties...", "属性...");
                // The HttpHandler confirmation keys are new for Chinese and are added.
                l_localizationForms2.AddIfMissing("Do you want to add HttpHandler to web.config?", "是否将HttpHandler添加到web.config？");
                l_localizationForms2.AddIfMissing("Confirmation", "确认");
                l_localizationForms2.AddIfMissing("Add HttpHandler to web.config", "添加HttpHandler至web.config");
                // New key with a \n break in the key; the stored value is a single line.
                l_localizationForms2.AddIfMissing("Click on chart\nto run SmartDesigner", "单击图表以启动智能设置器");
                // Both Smart Designer keys exist from the core pass with the same value, so these
                // calls change nothing.
                l_localizationForms2.AddIfMissing("Enable Smart Designer", "启用智能设计器");
                l_localizationForms2.AddIfMissing("Enables Smart Designer", "启用智能设计器");

            }
        }

        /// <summary>
        /// Wraps one Hashtable to give add-if-absent inserts, so supplement entries neither
        /// overwrite existing values nor throw on keys that are already present.
        /// </summary>
        private class TranslationAdder
        {
            /// <summary>
            /// Reference to the caller's table, not a copy; every AddIfMissing mutates that same
            /// table.
            /// </summary>
            private Hashtable mLocalization;
            /// <summary>
            /// Stores the reference without checking it. A null table fails at the first
            /// AddIfMissing call, when ContainsKey is invoked on it.
            /// </summary>
            public TranslationAdder(Hashtable lc)
            {
                mLocalization = lc;
            }

            /// <summary>
            /// Adds o with value oo only when o is not yet a key; otherwise it leaves the stored
            /// value and reports nothing, so the first value for a key wins. With "Appearance"
            /// already mapped, AddIfMissing("Appearance", x) leaves the old value; with "Caching"
            /// absent, it adds "Caching" with x. A null key makes ContainsKey throw
            /// ArgumentNullException.
            /// </summary>
            public void AddIfMissing(object o, object oo)
            {
                // Testing first is what avoids the ArgumentException that Hashtable.Add raises for
                // an existing key.
                if (!mLocalization.ContainsKey(o))
                {
                    // Reached only for a new key, so this Add cannot hit a duplicate within a
                    // single call.
                    mLocalization.Add(o, oo);
                }
            }
        }
    }
}
