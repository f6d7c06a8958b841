/*
 * Style keys for Qat areas, rows, drop-down and shevron pieces, and its separator, text and
 * images.
 */
namespace C1.Win.Ribbon
{
  internal enum XQatStyles
  {
    TopQatArea,
    QatRowPanel,
     QatDropDownRowPanel,
      QatDropDownOuter,
       QatDropDown,
        QatShevron,
         QatDropDownArrow,
    BottomQat,

    QatOuter,
    QatLeftRightCell,
    ShevronPane,

    ShevronScrollableStack,

    Separator,
    QatText,
    QatButtonImage,
    QatButtonImageFlip,
  }
}
