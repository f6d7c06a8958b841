using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
    /// <summary>
    /// Temporary control that shows a page sliding between its old and new index; it takes the page
    /// out of the owner, hosts it, and paints the title bars it passes over.
    /// </summary>
    internal sealed class OutPageMover : Control
    {
        private Rectangle _arrowRect;
        private readonly int _drawTop;
        private readonly int _firstIndex;
        private readonly int _lastIndex;
        private readonly C1OutBar _owner;
        private readonly bool _up;

        public OutPageMover(C1OutBar owner, int oldIndex, int newIndex)
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            _owner = owner;

			// The page is detached from the owner and later re-parented to this control, so both
			// layouts are suspended until the mover is set up.
			C1OutPage outPage = _owner.Pages[oldIndex];
			_owner.SuspendLayout();
			_owner.Parent.SuspendLayout();
			_owner.Controls.Remove(outPage);

			// outBar overall top
			int top;

			// overall height
			int height;

			// the top of moving page in overall (outBar+outPage)
			_drawTop = 0;

			// we have to draw page between
			// (outBar.Name-outPage.Name)
			if ( newIndex > oldIndex )
			{
				// out page higher
				_up = true;

				// fist out page
				_firstIndex = _owner.ValidatePageIndex( oldIndex + 1 );

				//last out page (where the moving page is)
				_lastIndex = newIndex;

				// Moving to a higher index: the mover starts at the old page area and covers
				// titles from oldIndex+1 through newIndex, drawn below the moving page's body.
				top = _owner.Pages[oldIndex].PageRect.Top;
				height = _owner.Pages[newIndex].TitleRect.Bottom
					- _owner.Pages[_firstIndex].TitleRect.Top;
				_drawTop = outPage.PageRect.Bottom - outPage.PageRect.Top;
			}
			else
			{
				// the mover page is lower than it's old place
				_up = false;

				// the first is the mover page
				_firstIndex = _owner.ValidatePageIndex( newIndex + 1 );

				// the last out page to draw
				_lastIndex = oldIndex;

				// Moving to a lower index: the covered titles run from newIndex+1 through oldIndex
				// and are drawn from the top, with the page placed below them.
				top = _owner.Pages[_firstIndex].TitleRect.Top;
				height = _owner.Pages[oldIndex].TitleRect.Bottom -
					_owner.Pages[_firstIndex].TitleRect.Top;

				_drawTop = 0;
			}

			// init up/down rect
			if ( _up )
			{
				_arrowRect = _owner.DownRect;
				// The down arrow sits on the first title drawn, which starts right after the page
				// body.
				_arrowRect.Y = _drawTop;
			}
			else
			{
				_arrowRect = _owner.UpRect;
				// The up arrow sits on the last title drawn, one title height above the bottom of
				// the title band.
				_arrowRect.Y = height -
					_owner.Pages[_lastIndex].TitleHeight;
			}

			// Spans the owner's width and covers the title band plus the moving page's height,
			// placed in the owner's parent coordinates.
			Bounds = new Rectangle( _owner.Left,
				_owner.Top + top,
				_owner.Width,
				height + outPage.PageRect.Height );

			BackColor = _owner.BackColor;
			Controls.Add( outPage );
			// The page sits above the titles when moving up and below them when moving down.
			outPage.Top = (newIndex > oldIndex) ? 0 : height;

			Parent = _owner.Parent;
			Visible = true;
			_owner.Parent.ResumeLayout( false );
			_owner.ResumeLayout( false );
        }

        protected override void OnPaint( PaintEventArgs e )
        {
            base.OnPaint (e);

            int currentTop = _drawTop;
			for ( int i = _firstIndex; i <= _lastIndex; i++ )
			{
				C1OutPage outPage = _owner.Pages[i];
				if (outPage.IsPageVisible)
				{
				Rectangle rectTitle = outPage.TitleRect;
				rectTitle.Y = currentTop;
				// Only the title that shares the arrow's Y is narrowed, by its height, so the
				// square arrow is not painted over.
				if ( rectTitle.Y == _arrowRect.Y )
				{
					// We should not paint under scrolled button.
					rectTitle.Width = Width - rectTitle.Height;
				}
				else
				{
					rectTitle.Width = Width;
				}
				// increment top for every draw to sort rectTitles
				currentTop += outPage.TitleHeight;
				// draw titel and image
				_owner.DrawPageTitle( outPage, e.Graphics, rectTitle );
				}
			}
            // Arrow matches the side it was placed on in the constructor.
            if (!_owner.ShowScrollButtons)
                return;
			if (_up)
				_owner.DrawDownArrow(e, _arrowRect, false, false);
			else
				_owner.DrawUpArrow(e, _arrowRect, false, false);
        }
    }
}
