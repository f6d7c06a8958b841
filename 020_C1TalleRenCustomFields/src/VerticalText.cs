/*
 * A text field that differs from the base Field only in that its constructor sets TextDirection to
 * Down.
 */
using System.Drawing.Printing;
using System.ComponentModel;

namespace C1.TalleRen.CustomFields
{
    /// <summary>
    /// 縦書きテキストを表すフィールドです。
    /// </summary>
    [Description("縦書きテキスト")]
    public class VerticalText : Field
    {
        /// <summary>
        /// <see cref="VerticalText"/>クラスの新しいインスタンスを初期化します。
        /// </summary>
        public VerticalText()
            : base()
        {
            this.TextDirection = TextDirectionEnum.Down;
        }
    }
}
