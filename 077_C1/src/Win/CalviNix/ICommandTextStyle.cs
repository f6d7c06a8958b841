/*
 * Text layout queries for command items on top of IStyledControl: two StringFormat results,
 * indent, padding, wrapping, trimming, line spacing, right-to-left and a MenuStyle.
 */
using System.Drawing;

namespace C1.Win.CalviNix {
    internal interface ICommandTextStyle : IStyledControl {

        StringFormat Style();

        StringFormat Alignment2();

        int IndentWidth();

        int TextPadding();

        bool IsWordWrap();

        bool IsTrimmed();

        int LineSpacing();

        bool IsRightToLeft();

        MenuStyle TextLayout();
    }
}
