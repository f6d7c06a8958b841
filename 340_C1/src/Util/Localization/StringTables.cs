/*
 * Fills four caller-supplied hashtables with translated text, choosing entries by the prefix of a
 * culture name. The category, description and string tables map an English text or a resource ID
 * to its translation, while the forms table maps a form name to a nested table of that form's
 * control texts. C1Localizer creates fresh tables and calls the five-argument overload once, then
 * reads them through its lookup methods, which fall back to the original text when a key is
 * missing. Hashtable.Add throws on a duplicate key, so filling the same tables twice raises
 * ArgumentException.
 */
using System;
using System.Collections;
#pragma warning disable 1591


namespace C1.Util.Localization
{
    using C1.Util.Localization;

    /// <summary>
    /// Hard-coded strings.
    /// </summary>
    internal class StringTables
    {
        /// <summary>
        /// Initialize description/category/string tables.
        /// </summary>
        /// <param name="htDesc">Hash table for Description.</param>
        /// <param name="htCat">Hash table for Category.</param>
        /// <param name="htGetStr">Hash table for hard-coded strings.</param>
        /// <param name="htForms">Hash table for forms.</param>
        internal static void InitTables(
            Hashtable htDesc, Hashtable htCat, Hashtable htGetStr, Hashtable htForms)
        {
            // Uses the current culture's name; for example "ja-JP" starts with "ja" and takes the
            // translated branch.
            InitTables(htDesc, htCat, htGetStr, htForms, System.Globalization.CultureInfo.CurrentCulture.Name);
        }
        /// <summary>
        /// Initialize description/category/string tables.
        /// </summary>
        /// <param name="htDesc">Hash table for Description.</param>
        /// <param name="htCat">Hash table for Category.</param>
        /// <param name="htGetStr">Hash table for hard-coded strings.</param>
        /// <param name="htForms">Hash table for forms.</param>
        /// <param name="locale">Locale string.</param>
        internal static void InitTables(
            Hashtable htDesc, Hashtable htCat, Hashtable htGetStr, Hashtable htForms, string locale) 
        {
            // A null locale throws NullReferenceException here. Any culture name not starting with
            // "ja", such as "en-US", takes the else branch and gets no translations.
            if (locale.StartsWith("ja"))
            {
                // Categories
                htCat.Add("Gradient", "グラデーション");
                // Category keys are the raw names given to C1CategoryAttribute, whose
                // GetLocalizedString returns the name unchanged when no entry exists.
                htCat.Add("Image", "イメージ");
                htCat.Add("Border", "境界線");
                // Misc
                htGetStr.Add("About C1Sizer...", "C1Sizer のバージョン情報...");
                // Keys here are the English texts themselves, so GetString returns the key
                // unchanged for cultures without an entry.
                htGetStr.Add("Are you sure you want to clear the whole grid?", "グリッドを削除してもよろしいですか？");
                htGetStr.Add("Clear Grid", "グリッドの削除");
                htGetStr.Add("Auto Grid", "グリッドの自動設定");
                htGetStr.Add("Cannot insert Band at specified index.", "指定された位置でテーブル領域を挿入することはできません。");
                htGetStr.Add("Cannot remove Band at specified index.", "指定された位置でテーブル領域を削除することはできません。");
                htGetStr.Add("Column", "列");
                // This key is an ID rather than display text, so it is added in both branches;
                // without an entry GetString would return the ID itself.
                htGetStr.Add("DesignTimeMessage", "パネルにコントロールを追加したら、パネルを右クリックして「グリッドの自動設定」を選択し、グリッドレイアウトを作成してください。");
                htGetStr.Add("Edit Grid...", "グリッドの編集...");
                htGetStr.Add("Edit Gradient...", "グラデーションの編集...");
                htGetStr.Add("Fixed Size", "サイズを固定する");
                htGetStr.Add("Row", "行");
                htGetStr.Add("Splitter", "スプリッタ");
                // Description of C1SizerLight
                htDesc.Add("AutoSize", "子コントロールのレイアウトモードを取得または設定します。");
                htDesc.Add("BackColor", "背景色を取得または設定します。");
                htDesc.Add("Border", "コントロール境界線の太さ、色、四隅の半径を含む Border オブジェクトを取得します。");
                htDesc.Add("BorderWidth", "レイアウトグリッドの周りの領域の幅を取得または設定します。");
                htDesc.Add("Bounds", "コントロール内のバンドの位置とサイズを取得します。");
                // Dotted keys such as "C.Size" are plain strings to the Hashtable; the dot has no
                // meaning in the lookup.
                htDesc.Add("C.Size", "列の幅を取得または設定します (パーセント単位で入力することができます)。");
                htDesc.Add("Enabled", "実行時にフォームのリサイズにあわせてコントロールを自動的に調整するかどうかを示す値を取得または設定します。");
                htDesc.Add("Gradient", "コントロールのグラデーションの色、モード、ブレンド、ガンマ補正を含む Gradient オブジェクトを取得します。");
                htDesc.Add("Grid", "子コントロールをアタッチするためのグリッドを取得します。");
                htDesc.Add("Image", "コントロール内に表示するイメージを取得または設定します。");
                htDesc.Add("ImageAlignment", "イメージの描画に使用する描画位置を取得または設定します。");
                htDesc.Add("ImageScaling", "イメージの描画に使用するスケーリングを取得または設定します。");
                htDesc.Add("Index", "コレクション内のバンドのインデックスを取得します。");
                htDesc.Add("IsFixedSize", "コントロールをリサイズするとき、バンドのサイズを固定するかどうかを示す値を取得または設定します。");
                htDesc.Add("IsSplitter", "バンドをスプリッタのように動作させるかどうか（実行時にマウスによってリサイズできるようにするかどうか）を示す値を取得または設定します。");
                htDesc.Add("Padding", "コントロールの境界線とその内容との間の間隔を取得または設定します。");
                htDesc.Add("R.Size", "行の高さを取得または設定します (パーセント単位で入力することができます)。");
                htDesc.Add("ResizeFonts", "実行時にフォームのリサイズにあわせてフォントを自動的に調整するかどうかを示す値を取得または設定します。");
                htDesc.Add("ResizingControl", "フォームのリサイズに応じて C1SizerLight がコントロールをリサイズする前に発生します。");
                htDesc.Add("ResizingFont", "フォームのサイズ変更に応じて C1SizerLight がコントロールのフォントをサイズ変更する前に発生します。");
                htDesc.Add("SplitterMoved", "ユーザーがスプリッタバーのドラッグによるテーブル領域（行または列）のサイズ変更を終了すると発生します。");
                htDesc.Add("SplitterMoving", "レイアウトグリッドで、ユーザーがスプリッタをクリックしてテーブル領域（行または列）のサイズ変更を開始すると発生します。");
                htDesc.Add("SplitterWidth", "レイアウトグリッドのペイン間の間隔を取得または設定します。");
                // Description of Gradient
                htDesc.Add("Gradient.BackColor2", "背景のグラデーションを構築するための二次色を取得または設定します。");
                htDesc.Add("Gradient.Mode", "背景の描画に使用するグラデーションの種類を取得または設定します。");
                htDesc.Add("Gradient.GammaCorrection", "背景グラデーションにガンマ補正を適用するかどうかを示す値を取得または設定します。");
                htDesc.Add("Gradient.Blend", "背景グラデーションの塗りつぶしに使用する Blend オブジェクトを取得または設定します。");
                htDesc.Add("Gradient.Center", "放射状のグラデーション背景において中心となる点をパーセント単位で取得または設定します。");
                // Description of Border
                htDesc.Add("Border.Corners", "コントロールの四隅の半径を収録または設定します。");
                htDesc.Add("Border.Thickness", "コントロールを囲む境界線の太さを取得または設定します。");
                htDesc.Add("Border.Color", "境界線の色を取得または設定します。");
                // For each form.
                Hashtable htGridEditor = new Hashtable();
                htGridEditor.Add("&Add", "追加(&A)");
                htGridEditor.Add("&Clear", "クリア(&C)");
                htGridEditor.Add("&Delete", "削除(&D)");
                htGridEditor.Add("&Even", "均等(&E)");
                htGridEditor.Add("&Insert", "挿入(&I)");
                htGridEditor.Add("&OK", "OK(&O)");
                htGridEditor.Add("A&uto", "自動(&U)");
                htGridEditor.Add("Add a new band to the collection", "コレクションに新規バンドを追加します");
                htGridEditor.Add("C1Sizer Grid Editor", "C1Sizer グリッドエディタ");
                htGridEditor.Add("Columns", "列");
                htGridEditor.Add("Create bands based on child controls", "子コントロールを基にバンドを作成します");
                htGridEditor.Add("Delete the selected bands", "選択されているバンドを削除します");
                htGridEditor.Add("Insert a new band at the selection", "選択位置に新規バンドを挿入します");
                htGridEditor.Add("Make all bands the same size", "すべてのバンドを同じサイズに調整します");
                htGridEditor.Add("Remove all bands", "すべてのバンドを削除します");
                htGridEditor.Add("Rows", "行");
                // The key must equal the form's Name for LocalizeForm, or the type name without
                // its namespace when LocalizeInheritedForm walks the base types.
                htForms.Add("GridEditor", htGridEditor);
                Hashtable htStyleEditor = new Hashtable();
                htStyleEditor.Add("C1Sizer Gradient Editor", "C1Sizer グラデーションエディタ");
                htStyleEditor.Add("Gradient", "グラデーション");
                htStyleEditor.Add("&BackColor:", "背景色");
                htStyleEditor.Add("BackColor&2:", "背景色２");
                htStyleEditor.Add("Gradient&Mode:", "モード");
                htStyleEditor.Add("&GammaCorrection:", "ガンマ補正");
                htStyleEditor.Add("Blend", "ブレンド");
                htStyleEditor.Add("&Stock Blends:", "ブレンドのストック");
                htStyleEditor.Add("Customize Blend:", "ブレンドのカスタマイズ");
                htStyleEditor.Add("Preview:", "プレビュー");
                htStyleEditor.Add("Flip &Horizontal", "水平方向に反転");
                htStyleEditor.Add("Flip &Vertical", "垂直方向に反転");
                htStyleEditor.Add("&Cancel", "キャンセル");
                // Every nested form table is registered before the method returns, so the lookups
                // never see a form table that is only partly filled.
                htForms.Add("StyleEditor", htStyleEditor);
            }
            else
            {
                // The English branch adds only this ID-keyed message; every other lookup falls
                // back to the key's own English text.
                htGetStr.Add("DesignTimeMessage", "Add controls to the panel, then right-click the panel and select Auto Grid to create and activate the grid layout.");
            }
        }
    }
}
