/*
 * Fills four caller-supplied hashtables with localized strings, but only when the culture name
 * begins with "ja"; for any other culture the tables are left unchanged. htCat maps category
 * names, htDesc maps description keys, htGetStr maps UI text keyed by its English wording, and
 * htForms maps a form name to its own nested Hashtable of captions. The caller owns the tables and
 * reads them afterwards, and this code only adds entries. Hashtable.Add throws ArgumentException
 * on a duplicate key, so filling the same tables twice for a "ja" culture fails.
 */
namespace C1.Util.Localization
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Globalization;
    /// <summary>
    /// Holds only static members, so there is no instance state.
    /// </summary>
    internal class StringTables
    {

        /// <summary>
        /// Uses the current thread's culture name, so the result depends on the calling thread. For
        /// example, "ja-JP" passes the check below and fills the tables, while "en-US" adds
        /// nothing.
        /// </summary>
        static internal void InitTables(Hashtable htDesc, Hashtable htCat, Hashtable htGetStr, Hashtable htForms)
        {
            InitTables(htDesc, htCat,  htGetStr, htForms, System.Globalization.CultureInfo.CurrentCulture.Name);
        }
        /// <summary>
        /// The locale must not be null, because StartsWith would throw NullReferenceException. An
        /// empty name, which is the invariant culture's name, fails the check and adds nothing.
        /// </summary>
        static internal void InitTables(Hashtable htDesc, Hashtable htCat, Hashtable htGetStr, Hashtable htForms, string locale)
        {
            // Both "ja" and any "ja-" regional name match this prefix test. All entries are added
            // inside this single branch, so no other culture gets any entries.
            if (locale.StartsWith("ja"))
            {
                //htCat table
                htCat.Add("Action", "アクション");
                htCat.Add("Appearance", "外観");
                htCat.Add("Behavior", "動作");
                htCat.Add("Data", "データ");
                htCat.Add("Layout", "配置");
                //htDesc table
                htDesc.Add( "SL.C1SuperLabel" ,"フォームに HTML テキストを表示します。" );
                // Description keys use "SL." and "EP." prefixes, while later keys have no prefix.
                // "SL.BackgroundImage" and "BackgroundImage" are therefore distinct entries that
                // can hold different text.
                htDesc.Add( "SL.BorderStyle" ,"コントロールの境界線のスタイルを取得または設定します。" );
                htDesc.Add( "SL.Text","コントロールに表示される HTML テキストを取得または設定します。" );
                htDesc.Add( "SL.Images" ,"ラベルに表示されるイメージのコレクションを取得します。" );
                htDesc.Add( "SL.AutoSize" , "内容をすべて表示するためにコントロールのサイズを自動調整するかどうかを示す値を取得または設定します。" );
                htDesc.Add( "SL.BackgroundImageLayout" , "BackgroundImageLayout 列挙体で定義される背景画像の レイアウトを取得または設定します。" );
                htDesc.Add( "SL.BackgroundImage" , "コントロールに表示される背景画像を取得または設定します。" );
                htDesc.Add( "SL.UseMnemonic" , "アンパサンド（＆）の直後の文字をホットキーとして使用するかどうかを取得または設定します。" );
                htDesc.Add("EP.Error", "エラーの説明。");
                htDesc.Add("EP.IconAlignment", "コントロールに対するエラーアイコンの相対的な位置です。");
                htDesc.Add("EP.IconPadding", "エラーアイコンとコントロールの間の距離（ピクセル単位）です。");
                htDesc.Add("EP.ContainerControl", "データバインドされたコントロールを含む親コントロール（通常はフォーム）です。");
                htDesc.Add("EP.ToolTip", "関連付けられたC1SuperTooltipコンポーネントが表示するエラーの説明テキストです。");
                htDesc.Add("EP.DataSource", "エラーをバインドする、データのソースを示します。");
                htDesc.Add("EP.DataMember", "エラーをバインドする、DataSourceからのデータのサブリストを示します。");
                htDesc.Add("EP.Icon", "エラーを示すのに使用されるアイコンです（イメージが設定されていない場合）。");
                htDesc.Add("EP.Image", "アイコンの代わりにエラーを示すのに使用される小さなイメージ（通常 16x16)です。");
                htDesc.Add("EP.ImageHot", "エラーアイコン上にマウスを移動したときにコントロールの次に表示されるイメージです。");
                htDesc.Add("EP.Antiphased", "エラーアイコンが様々なコントロールのために異なるフェーズで点滅するべきかどうかを示します。");
                htDesc.Add("EP.BlinkCount", "コントロールに対して新しいエラーテキストが設定されたときに、エラーアイコンが点滅する数です。");
                htDesc.Add("EP.BlinkRate", "エラーアイコンが点滅するミリ秒での速度です。");
                htDesc.Add("EP.BlinkStyle", "エラーが設定されたときに、エラーアイコンを点滅させるかどうかを設定します。");
                htDesc.Add("EP.Tag", "コントロールに関連付けられた使用定義済みのデータです。");
                htDesc.Add("EP.IconClick", "エラーアイコンがクリックされたときに発生します。");
                htDesc.Add("EP.IconDoubleClick", "エラーアイコンがダブルクリックされたときに発生します。");
                // From here the description keys have no prefix. Each key may appear only once in
                // htDesc, or Add throws.
                htDesc.Add("C1SuperTooltip", "ユーザーがポインタをコントロール上に配置したときに HTML テキストを表示します。");
                htDesc.Add("C1SuperErrorProvider", "コントロールに関連付けられたエラーを示すユーザーインタフェースを提供します。");
                htDesc.Add("Active", "C1SuperTooltip が現在アクティブかどうかを示す値を取得または設定します。");
                htDesc.Add("AutomaticDelay", "C1SuperTooltip の自動遅延を取得または設定します。");
                htDesc.Add("AutoPopDelay", "コントロール上でポインタが静止している場合に、ツールチップが表示される時間（ミリ秒単位）を取得または設定します。 ");
                htDesc.Add("ShowAlways", "親コントロールがアクティブではない場合でも、ツールチップ ウィンドウを表示するかどうかを示す値を取得または設定します。");
                htDesc.Add("InitialDelay", "ツール チップが表示されるまでに経過する時間を取得または設定します。");
                htDesc.Add("ReshowDelay", "ポインタが 1 つのコントロールから別のコントロールに移動したときに、移動先のツールチップ ウィンドウが表示されるまでに経過する必要のある時間の長さを取得または設定します。");
                htDesc.Add("GetTooltip", "指定したコントロールに関連付けられているツールチップ テキストを取得します。");
                htDesc.Add("BackColor", "ツールチップウインドウの背景色を取得または設定します。");
                htDesc.Add("ForeColor", "ツールチップウインドウの前景色を取得または設定します。");
                htDesc.Add("Font", "ツールチップで使用するデフォルトのフォントを取得または設定します。");
                htDesc.Add("Shadow", "ツールチップウィンドウの背景スタイルに影を設定するかどうかを取得または設定します。");
                htDesc.Add("Border", "ツールチップウィンドウの境界線を表示するかどうかを取得または設定します。");
                htDesc.Add("BorderColor", "Border プロパティを True に設定した場合ツールチップの境界線の色を取得または設定します。");
                htDesc.Add("BackgroundImage", "ツールチップウィンドウに表示される背景画像を取得または設定します。");
                htDesc.Add("BackgroundImageLayout", "BackgroundImageLayout 列挙体で定義された背景画像の レイアウトを取得または設定します。");
                htDesc.Add("IsBalloon", "ツールチップにバルーン ウィンドウを使用するかどうかを取得または設定します。");
                htDesc.Add("Images", "ツールチップに表示される画像のコレクションを取得します。");
                htDesc.Add("BackgroundGradient", "ツールチップの背景グラデーションを取得または設定します");
                htDesc.Add("UseFading", "ツールチップを表示する際にフェード効果を適用するかどうかを取得または設定します。");
                htDesc.Add("StripAmpersands", "テキスト内のアンパサンド記号（＆）を非表示にするかどうかを取得または設定します。");
                htDesc.Add("RoundedCorners", "ツールチップウィンドウが角丸であるかどうかを取得または設定します。");
                htDesc.Add("MaximumWidth", "ツールチップの最大幅を取得または設定します。");
                htDesc.Add("Popup", "C1SuperTooltip が表示される前に発生します。 ");
                //htGetStr
                htGetStr.Add("About C1SuperLabel...", "C1SuperLabel のバージョン情報...");
                htGetStr.Add("Edit label...", "ラベルの編集...");
                htGetStr.Add("About C1SuperTooltip...", "C1SuperTooltip のバージョン情報...");
                // This key maps to identical text, so a lookup returns the same string it was
                // given.
                htGetStr.Add("IsBalloon", "IsBalloon");
                htGetStr.Add("Background Gradient", "背景グラデーション");
                htGetStr.Add( "About C1SuperErrorProvider...", "C1SuperErrorProvider のバージョン情報..." );
                htGetStr.Add( "Choose Data Source", "データ ソースの選択" );
                htGetStr.Add( "Choose C1SuperTooltip", "C1SuperTooltipの選択");
                htGetStr.Add("Blink Style", "点滅スタイル");
                // The key is the full English message, so a caller must pass exactly this text to
                // find the translation. Any change to the English wording elsewhere makes the
                // lookup miss.
                htGetStr.Add("BlinkCount must be positive. Negative and zero values are not permitted.", "BlinkCountは正値でなければなりません。0や負値は許可されません。");
                htGetStr.Add("BlinkRate must be zero or greater. Negative values are not permitted.", "BlinkRateは0以上でなければなりません。負値は許可されません。");
                // The ampersand marks the mnemonic character in Windows Forms captions.
                // Translations keep it in a trailing "(&U)" form so the shortcut letter still
                // works.
                htGetStr.Add("&Undo", "元に戻す(&U)");
                htGetStr.Add("&Redo", "やり直し(&R)");
                htGetStr.Add("Cu&t", "切り取り(&T)");
                htGetStr.Add("&Copy", "コピー（＆C)");
                htGetStr.Add("&Paste", "貼り付け(&P)");
                htGetStr.Add("&Delete", "削除(&D)");
                htGetStr.Add("Select &All", "すべて選択(&A)");
                htGetStr.Add("&Bold", "太字(&B)");
                htGetStr.Add("&Italic", "斜体(&I)");
                htGetStr.Add("&Underline", "下線(&U)");
                htGetStr.Add("Bullet &List","箇条書き(&L)");
                htGetStr.Add("&Numbered List", "番号付きリスト(&N)");
                htGetStr.Add("Insert Ima&ge", "画像の挿入(&G)");
                htGetStr.Add("New Image...", "新しい画像...");
                htGetStr.Add("(None)", "（なし）");
                htGetStr.Add("(Add image...)", "（画像の追加...）");
                htGetStr.Add("Edit Image Collection", "画像コレクションの編集");
                // This value follows the OpenFileDialog.Filter format of alternating description
                // and pattern parts separated by "|". The translation must keep the same six
                // description/pattern pairs, or assigning it as a filter throws ArgumentException.
                htGetStr.Add("All Image Files|*.bmp;*.png;*.gif;*.jpg;*.dib;*.ico;*.cur;*.wmf;*.emf|Bitmaps (*.bmp;*.dib)|*.bmp;*.dib|Icons & Cursors (*.ico;*.cur)|*.ico;*.cur|Web Images (*.gif;*.jpg;*.png)|*.gif;*.jpg;*.png|Metafiles (*.wmf;*.emf)|*.wmf;*.emf|All Files (*.*)|*.*","すべての画像ファイル|*.bmp;*.png;*.gif;*.jpg;*.dib;*.ico;*.cur;*.wmf;*.emf|ビットマップ (*.bmp;*.dib)|*.bmp;*.dib|アイコンとカーソル (*.ico;*.cur)|*.ico;*.cur|Web画像 (*.gif;*.jpg;*.png)|*.gif;*.jpg;*.png|メタファイル (*.wmf;*.emf)|*.wmf;*.emf|すべてのファイル (*.*)|*.*");
                // Forms
                Hashtable sub = new Hashtable();
                // Captions for a single form go into their own table, keyed by the English caption
                // text including any ampersand.
                sub.Add("C1SuperTooltip Editor", "C1SuperTooltip エディタ");
                sub.Add("Properties", "プロパティ");
                sub.Add("&Title", "タイトル");
                sub.Add("&Image", "画像");
                sub.Add("To&p Separator", "上部セパレータ");
                sub.Add("&Body Text", "本文");
                sub.Add("&Subtitle", "サブタイトル");
                sub.Add("Subi&mage", "サブ画像");
                sub.Add("Preview", "プレビュー");
                sub.Add("B&ottom Separator", "下部セパレータ");
                sub.Add("Cancel", "キャンセル");
                // htForms values are Hashtables rather than strings, so a reader must cast each
                // value before looking up a caption.
                htForms.Add("C1SuperTooltipWizard", sub);

                // A fresh table is required because the previous one is already stored under the
                // first form's key. Reusing it would throw on the repeated "Cancel" and "Preview"
                // keys.
                sub = new Hashtable();
                sub.Add("C1SuperLabel Editor","C1SuperLabel エディタ");
                sub.Add("Cancel","キャンセル");
                sub.Add("Preview","プレビュー");
                // Each form's table holds only the captions added for that form, so a caption not
                // added here is not found in it.
                htForms.Add("C1SuperLabelWizard", sub);


            }
        }
    }
}
