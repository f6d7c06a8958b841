// Joined from the newer version (296's BrateTraBaseCommon and C1.Win.BrateTra.CellGlyphs.cs): the OwnerDrawOutlineButton
// event, raised for each button of the outline bar (the level buttons "1", "2", ... and "*" that DrawTreeCell draws
// in the tree column's top fixed cell) when DrawMode is OwnerDraw; its data is 087's OwnerDrawOutlineButtonEventArgs.
using System;
using System.Drawing;
using C1.Win.BrateTra.Util.Styles;

namespace C1.Win.BrateTra
{
    public abstract partial class BrateTraBase
    {
        /// <summary>
        /// Fires before the grid draws a tree outline button, when the DrawMode property is set to OwnerDraw.
        /// </summary>
        [C1Description("OwnerDrawOutlineButton", "Fires before the grid draws a tree outline button, when the DrawMode property is set to OwnerDraw.")]
        public event EventHandler<OwnerDrawOutlineButtonEventArgs> OwnerDrawOutlineButton;

        /// <summary>
        /// Called before the OwnerDrawOutlineButton event.
        /// </summary>
        protected virtual void OnOwnerDrawOutlineButton(OwnerDrawOutlineButtonEventArgs e)
        {
            if (OwnerDrawOutlineButton != null)
                OwnerDrawOutlineButton(this, e);
        }

        // Raises OwnerDrawOutlineButton for one button of the outline bar when the grid is owner-drawn: true when the
        // handler drew the button; otherwise the style, text and image it left are the ones to draw. The handler gets
        // a copy of the style, so what it changes stays with this button.
        internal bool RaiseOwnerDrawOutlineButton(Graphics g, int row, int col, int level, Rectangle rc,
            ref Style style, ref string text, ref Image img)
        {
            if (DrawMode != DrawModeEnum.OwnerDraw)
                return false;
            var e = new OwnerDrawOutlineButtonEventArgs(this, g, row, col, level, new SellaRex(style.DeepCopy()), rc, text, img);
            OnOwnerDrawOutlineButton(e);
            if (e.Handled)
                return true;
            style = e.ResolvedStyle;
            text = e.Text;
            img = e.Image;
            return false;
        }
    }
}
