/*
 * Paints comment titles and their highlight marks over the page shown in a browser control, on top
 * of the page content. On each paint, Draw finds the comment container element and recomputes
 * marker positions for the selected and hovered comments. It then draws every comment element's
 * shortened title, and for the selected or hovered one it adds a reply icon, a relative timestamp,
 * an optional tooltip and connecting lines to its start and end markers. The selected and hovered
 * elements are set from outside through properties, and Reset releases them.
 */
namespace C1.Win.NormeRel.Internal
{
  using System;
  using System.Drawing;
  using System.Drawing.Imaging;
  using System.Runtime.InteropServices;

  using Win = System.Windows.Forms;
  using Internal.HTML;
  using C1.Win.Xhtml;

  internal class CommentBehavior : RenderingBehaviorBase
  {
    #region variable
    /// <summary>
    /// Owner that decides which elements are comments and supplies marker elements, positions and
    /// the reply button rectangle.
    /// </summary>
    private CommentSupport _parent;
    private C1WebBrowserBase _browser;
    private IHTMLElement _selectedComment;
    private IHTMLElement _hoverComment;
    /// <summary>
    /// Separates a comment title from its trailing timestamp; only the last occurrence counts.
    /// </summary>
    private readonly char DateTimeSplitChar = '|';
    /// <summary>
    /// Separators inside the timestamp; month, day, year, then optional hour, minute and second all
    /// split the same way.
    /// </summary>
    private readonly char[] DateTimeSplitSubChars = new char[] { '-', ':', '.' };

    private int _cookie;

    /// <summary>
    /// Page-relative points for one highlighted comment, filled by SetCommentDrawMarks and offset
    /// by the paint bounds in DrawMark.
    /// </summary>
    private class DrawData
    {
      public Pen ArrowPen;
      public Pen MarkerPen;

      public Point CommentUpperLeftPoint;
      public Point ContentRightPoint;
      public Point StartMarkerUpperPoint;
      public Point StartMarkerLowerPoint;
      public Point EndMarkerUpperPoint;
      public Point EndMarkerLowerPoint;
    }

    /// <summary>
    /// One instance each for the selected and the hovered comment, so both can be marked in the
    /// same paint.
    /// </summary>
    private DrawData _selectedData = new DrawData();
    private DrawData _hoverData = new DrawData();

    private readonly Color AddMarkerColor = Color.FromArgb(181, 8, 46);
    private readonly Color UpdateMarkerColor = Color.FromArgb(181, 8, 46);
    private readonly Color DispMarkerColor = Color.FromArgb(181, 8, 46);
    private bool _isSelectedCommentVisible;
    private bool _isHoverCommentVisible;
    private Font _boldFont;
    private Font _subFont;
    private Font _timeFont;
    private Brush _blackBrush;
    private Brush _commentBGBrush;
    private Pen _blackPen;

    /// <summary>
    /// Makes the light gray pixels of the reply icon transparent when it is drawn.
    /// </summary>
    private ImageAttributes _imgAttr;
    /// <summary>
    /// When true, the hovered comment also gets a tooltip box under its reply icon.
    /// </summary>
    private bool _showReplyButtonTooltip = false;

    [DllImport( "gdi32.dll" )]
    private static extern bool DeleteObject( IntPtr hObject );
    #endregion

    public CommentBehavior( CommentSupport parent, C1WebBrowserBase browser, Font font )
    {
      this._parent = parent;
      this._browser = browser;
      // Paints over the HTML content rather than beneath it, so titles and lines stay visible.
      this.ZOrderFlag = HTML_PAINT_ZORDER.HTMLPAINT_ZORDER_ABOVE_CONTENT;
      this._selectedData.ArrowPen = new Pen( this.UpdateMarkerColor, 1.0f );
      // The selected comment's marker lines are 2 pixels wide and the hovered comment's are 1,
      // which tells the two apart.
      this._selectedData.MarkerPen = new Pen( this.AddMarkerColor, 2.0f );
      this._hoverData.ArrowPen = new Pen( this.DispMarkerColor, 1.0f );
      this._hoverData.MarkerPen = new Pen( this.AddMarkerColor, 1.0f );
      this._boldFont = new Font( font, FontStyle.Bold );
      this._subFont = new Font( font, FontStyle.Regular );
      // Fixed 8-point sans-serif font, used only for the reply tooltip text.
      this._timeFont = new Font( FontFamily.GenericSansSerif, 8.0f );
      this._blackBrush = new SolidBrush( Color.Black );
      this._commentBGBrush = new SolidBrush( Color.FromArgb( 255, 255, 204 ) );
      this._blackPen = new Pen( this._blackBrush );
      this._imgAttr = new ImageAttributes();
      this._imgAttr.SetColorKey( Color.FromArgb( 211, 211, 211 ), Color.FromArgb( 211, 211, 211 ) );
    }

    /// <summary>
    /// Releases the COM references for both comments. The hover reference is skipped when it is the
    /// same object as the selected one, so a shared element is released once.
    /// </summary>
    public void Reset()
    {
      if( this._hoverComment != null && ( this._hoverComment != this._selectedComment ) )
        Common.ReleaseComObject( this._hoverComment );
      if( this._selectedComment != null )
        Common.ReleaseComObject( this._selectedComment );
      this._hoverComment = null;
      this._selectedComment = null;
    }

    public IHTMLElement SelectedComment
    {
      get
      {
        return this._selectedComment;
      }
      set
      {
        this._selectedComment = value;
      }
    }

    public IHTMLElement HoverComment
    {
      get
      {
        return this._hoverComment;
      }
      set
      {
        this._hoverComment = value;
      }
    }

    public bool ShowReplyButtonTooltip
    {
      get
      {
        return this._showReplyButtonTooltip;
      }
      set
      {
        this._showReplyButtonTooltip = value;
      }
    }

    public void Refresh()
    {
      // Recomputes marker positions without painting.
      this.RefreshCommentDrawMarks();
    }

    public int Cookie
    {
      get
      {
        return _cookie;
      }
      set
      {
        _cookie = value;
      }
    }

    #region IDisposable メンバ
    public override void Dispose()
    {
      this._imgAttr.Dispose();

      this._blackBrush.Dispose();
      this._commentBGBrush.Dispose();
      this._blackPen.Dispose();
      this._selectedData.ArrowPen.Dispose();
      this._selectedData.MarkerPen.Dispose();
      this._selectedData = null;
      this._hoverData.ArrowPen.Dispose();
      this._hoverData.MarkerPen.Dispose();
      this._hoverData = null;

      this._boldFont.Dispose();
      this._subFont.Dispose();
      this._timeFont.Dispose();

      this._browser = null;
      this._parent = null;

      base.Dispose();
    }
    #endregion

    /// <summary>
    /// Positions are recomputed on every paint so that scrolling or layout changes are reflected.
    /// Every descendant of the container is visited and released after use, and any exception ends
    /// the paint quietly so no error escapes the paint callback.
    /// </summary>
    protected override void Draw(int leftBounds, int topBounds, int rightBounds, int bottomBounds, IntPtr hdc)
    {
      try
      {
        IHTMLElement el = Comments_GetCommentContainer();
        if( el == null )
          return;

        IHTMLElementCollection comments = el.all as IHTMLElementCollection;
        if( comments == null )
          return;

        this.RefreshCommentDrawMarks();

        using( Graphics g = Graphics.FromHdc( hdc ) )
        {
          foreach( IHTMLElement comment in comments )
          {
            if( this._parent.IsCommentElement( comment, true ) )
              this.DrawComment( g, leftBounds, topBounds, comment );
            Common.ReleaseComObject( comment );
          }
          Common.ReleaseComObject( comments );
          comments = null;
        }
        Common.ReleaseComObject( el );
        el = null;
      }
      catch
      {
      }
    }

    /// <summary>
    /// Draws the title for every comment. The remaining steps run only for the selected or hovered
    /// comment: reply icon, tooltip, relative time and marker lines.
    /// </summary>
    private void DrawComment( Graphics g, int leftBlank, int topBlank, IHTMLElement comment )
    {
      Point drawPos = Common.GetElementLocation( comment );

      Rectangle replyButtonRect = this._parent.GetReplyRect( comment, drawPos );

      string title = ( string )comment.getAttribute( "title", 0 );
      // Removes the timestamp from title in place and returns its relative-time text, or an empty
      // string if there is none.
      string ctitle = this.SplitComtimeAndTitle( ref title );
      int dtw = ( int )g.MeasureString( ctitle, this._subFont ).Width;

      int tw;
      // tw comes back as the measured width of the possibly shortened title and places the time
      // text 5 pixels after it.
      string htitle = this.CreateNormeRelTitle( g, comment, drawPos, replyButtonRect, this._boldFont, dtw, title, out tw );
      g.DrawString( htitle, this._boldFont, this._blackBrush, drawPos.X + leftBlank + 2, drawPos.Y + topBlank + 2 );

      // With no selected or hovered comment, only the titles are drawn.
      if( !this._isSelectedCommentVisible && !this._isHoverCommentVisible )
        return;

      if( comment == this._selectedComment || comment == this._hoverComment )
      {
        if( this._parent.IsCommentElement( comment, false ) )
        {
          // GetHbitmap creates a GDI handle that the finally block frees with DeleteObject, even
          // if drawing throws.
          IntPtr hbmp = ( ( System.Drawing.Bitmap )( global::C1.Win.NormeRel.Resources.Resources.comment_reply_16x16 ) ).GetHbitmap();
          try
          {
            using( Image replyImage = Image.FromHbitmap( hbmp ) )
              g.DrawImage( replyImage,
                this.OffsetRectangle( replyButtonRect, leftBlank, topBlank ), 0, 0, 16, 16, GraphicsUnit.Pixel, this._imgAttr );
          }
          finally
          {
            DeleteObject( hbmp );
          }
          if( comment == this._hoverComment && this._showReplyButtonTooltip )
          {
            SizeF textSize = g.MeasureString( global::C1.Win.NormeRel.Strings.Comments.ReplyCommentToopTip, this._timeFont );
            // The box's left edge sits about one text width left of the icon, so its right edge
            // ends near the icon's right edge; the box starts just below the 16-pixel icon.
            int px = replyButtonRect.X + leftBlank - ( int )textSize.Width + 8;
            int py = replyButtonRect.Y + topBlank + 16;
            g.FillRectangle( this._commentBGBrush, px, py, ( int )textSize.Width + 4, ( int )textSize.Height + 4 );
            g.DrawRectangle( this._blackPen, px, py, ( int )textSize.Width + 4, ( int )textSize.Height + 4 );
            g.DrawString( global::C1.Win.NormeRel.Strings.Comments.ReplyCommentToopTip, this._timeFont, this._blackBrush, px + 2, py + 2 );
          }
        }
      }

      // Time text is shown when this element's resolved comment is the selected or hovered one.
      // The resolved element is released only when it differs from comment, which Draw releases
      // itself.
      IHTMLElement commentForTime = this._parent.GetCommentElement( comment, false );
      if( commentForTime == this._selectedComment || commentForTime == this._hoverComment )
        g.DrawString( ctitle, this._subFont, this._blackBrush, drawPos.X + leftBlank + tw + 5, drawPos.Y + topBlank + 2 );
      else if( comment != commentForTime )
        Common.ReleaseComObject( commentForTime );
      commentForTime = null;

      if( this._isSelectedCommentVisible && comment == this._selectedComment )
        this.DrawMark( g, this._selectedData, leftBlank, topBlank );

      if( this._isHoverCommentVisible && comment == this._hoverComment )
        this.DrawMark( g, this._hoverData, leftBlank, topBlank );
    }

    /// <summary>
    /// Draws two marker lines for the start and end elements with the marker pen. With the arrow
    /// pen it then draws a path from the top of the start marker across to the bend point and on to
    /// the comment's upper-left corner.
    /// </summary>
    private void DrawMark( Graphics g, DrawData dispData, int leftBlank, int topBlank )
    {
      g.DrawLine( dispData.MarkerPen, leftBlank + dispData.StartMarkerLowerPoint.X, topBlank + dispData.StartMarkerLowerPoint.Y,
                            leftBlank + dispData.StartMarkerUpperPoint.X, topBlank + dispData.StartMarkerUpperPoint.Y );
      g.DrawLine( dispData.MarkerPen, leftBlank + dispData.EndMarkerLowerPoint.X, topBlank + dispData.EndMarkerLowerPoint.Y,
                              leftBlank + dispData.EndMarkerUpperPoint.X, topBlank + dispData.EndMarkerUpperPoint.Y );

      g.DrawLine( dispData.ArrowPen, leftBlank + dispData.StartMarkerUpperPoint.X, topBlank + dispData.StartMarkerUpperPoint.Y,
                            leftBlank + dispData.ContentRightPoint.X, topBlank + dispData.ContentRightPoint.Y );
      g.DrawLine( dispData.ArrowPen, leftBlank + dispData.ContentRightPoint.X, topBlank + dispData.ContentRightPoint.Y,
                            leftBlank + dispData.CommentUpperLeftPoint.X, topBlank + dispData.CommentUpperLeftPoint.Y );
    }

    #region Comments (Common)

    /// <summary>
    /// A comment that is both selected and hovered counts only as selected, so it is marked once
    /// with the thicker pen.
    /// </summary>
    private void RefreshCommentDrawMarks()
    {
      this._isSelectedCommentVisible = this._selectedComment != null;
      this._isHoverCommentVisible = this._hoverComment != null && this._hoverComment != this._selectedComment;

      if( this._isSelectedCommentVisible )
        this.SetCommentDrawMarks( this._selectedComment, this._selectedData );

      if( this._isHoverCommentVisible )
        this.SetCommentDrawMarks( this._hoverComment, this._hoverData );
    }

    private Rectangle OffsetRectangle( Rectangle rect, int _x, int _y )
    {
      return new Rectangle( rect.X + _x, rect.Y + _y, rect.Width, rect.Height );
    }

    /// <summary>
    /// Positions come from the owner in page coordinates; the bounds offsets are added later in
    /// DrawMark.
    /// </summary>
    private void SetCommentDrawMarks( IHTMLElement comment, DrawData drawingData )
    {
      if( comment == null )
        return;

      IHTMLElement startElement;
      IHTMLElement endElement;
      this._parent.GetMarkerElementsByComment( comment, out startElement, out endElement );

      // Set comment rect
      drawingData.CommentUpperLeftPoint = Common.GetElementLocation( comment );

      this._parent.GetElementPosition( startElement, out drawingData.StartMarkerUpperPoint, out drawingData.StartMarkerLowerPoint );
      this._parent.GetElementPosition( endElement, out drawingData.EndMarkerUpperPoint, out drawingData.EndMarkerLowerPoint );

      // Moves both upper points 2 pixels down.
      drawingData.StartMarkerUpperPoint.Y += 2;
      drawingData.EndMarkerUpperPoint.Y += 2;
      // The bend point lies 10 pixels left of the comment, level with the start marker's upper
      // point, so the path runs level and then angles to the comment corner.
      drawingData.ContentRightPoint.X = drawingData.CommentUpperLeftPoint.X - 10;
      drawingData.ContentRightPoint.Y = drawingData.StartMarkerUpperPoint.Y;
    }

    private IHTMLElement Comments_GetCommentContainer()
    {
      return Common.GetHTMLElementByID( this._browser.Document, Const.IDs.CommentContainerID );
    }

    /// <summary>
    /// Parses the text after the last '|' as month, day, year and optional hour, minute, second.
    /// Four, five or six parts add hours, then minutes, then seconds. The title is cut at '|' only
    /// after parsing succeeds, so any bad number leaves the title whole and returns an empty
    /// string.
    /// </summary>
    private string SplitComtimeAndTitle( ref string title )
    {
      string ctitle = "";
      int pos = title.LastIndexOf( this.DateTimeSplitChar );
      if( pos >= 0 )
      {
        string[] vec = title.Substring( pos + 1 ).Split( this.DateTimeSplitSubChars );
        if( vec.Length >= 3 )
        {
          try
          {
            DateTime dt = new DateTime( int.Parse( vec[2] ), int.Parse( vec[0] ), int.Parse( vec[1] ) );
            if( vec.Length >= 6 )
              dt = dt.Add( new TimeSpan( int.Parse( vec[3] ), int.Parse( vec[4] ), int.Parse( vec[5] ) ) );
            else if( vec.Length >= 5 )
              dt = dt.Add( new TimeSpan( int.Parse( vec[3] ), int.Parse( vec[4] ), 0 ) );
            else if( vec.Length >= 4 )
              dt = dt.Add( new TimeSpan( int.Parse( vec[3] ), 0, 0 ) );

            title = title.Substring( 0, pos );

            // ToLocalTime treats this unspecified-kind value as UTC.
            DateTime tm = dt.ToLocalTime();
            DateTime now = DateTime.Now;
            TimeSpan ts = now - tm;
            // Example: 90 minutes ago gives TotalHours 1.5, which falls below 6 and is formatted
            // as 1 hour.
            if( ts.TotalSeconds < 60 )
              ctitle = global::C1.Win.NormeRel.Strings.Comments.CommentDateFewSecondsAgo;
            else if( ts.TotalMinutes < 10 )
              ctitle = global::C1.Win.NormeRel.Strings.Comments.CommentDateFewMinutesAgo;
            else if( ts.TotalMinutes < 60 )
              ctitle = string.Format( global::C1.Win.NormeRel.Strings.Comments.CommentDateMinutesAgo, ( int )ts.TotalMinutes );
            else if( ts.TotalHours < 6 )
              ctitle = string.Format( global::C1.Win.NormeRel.Strings.Comments.CommentDateHoursAgo, ( int )ts.TotalHours );
            else
            {
              // Past 6 hours the count is by calendar dates, not elapsed time, so a difference of
              // exactly one date gives the yesterday text.
              TimeSpan dd = now.Date - tm.Date;
              if( dd.TotalDays == 1 )
                ctitle = string.Format( global::C1.Win.NormeRel.Strings.Comments.CommentDateYesterday );
              else
                ctitle = string.Format( global::C1.Win.NormeRel.Strings.Comments.CommentDateDaysAgo, ( int )dd.TotalDays );
            }
          }
          catch
          {
          }
        }
      }
      return ctitle;
    }

    /// <summary>
    /// Space for the title is the reply button's X minus the title's X minus the time text width.
    /// While the measured width is larger, the title is rebuilt with its first and last i
    /// characters around "...", and i shrinks from Length/2-1 down to 3.
    /// </summary>
    private string CreateNormeRelTitle( Graphics g,
                                              IHTMLElement el,
                                              Point drawPos,
                                              Rectangle R,
                                              Font boldFont,
                                              int timeWidth,
                                              string title,
                                              out int width )
    {
      width = ( int )g.MeasureString( title, boldFont ).Width;
      int ReplyWidth = R.X - drawPos.X - timeWidth;
      string s = title;
      // A title of 7 characters or fewer never enters the loop. A 20-character title starts at
      // i=9, giving 21 characters, and shrinks to 9 characters at most, which can still be too
      // wide.
      for( int i = title.Length / 2 - 1; i > 2 && width > ReplyWidth; --i )
      {
        s = title.Substring( 0, i ) + "..." + title.Substring( title.Length - i );
        width = ( int )g.MeasureString( s, boldFont ).Width;
      }
      return s;
    }
    #endregion
  }
}
