/*
 * Paints an overlay over the comment elements in a hosted HTML document: each visible comment body
 * gets its author name, and the comments tied to the primary or secondary element also get a
 * relative date, a reply icon, an optional tooltip and connector lines. Callers set PrimaryElement
 * and SecondaryElement. Draw then calls PrepareDrawer, which sets the two draw flags and fills one
 * ConnectorLines per element with marker and anchor points. DrawComment reads those flags and
 * points for every element it paints. RequestRepaint releases both held COM references and clears
 * them, so the next paint draws no highlight until new elements are assigned.
 */
using C1.Win.NormeRel.Internal.HTML;
using C1.Win.NormeRel.Internal;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using C1.Win.NormeRel;
using C1.Win.NormeRel.Resources;

internal class CommentOverlayRenderer : HtmlPainterBase
{
    private HtmlCommentDesigner _editorDesigner;
    private C1WebBrowserBase _browser;
    /// <summary>
    /// COM references held across paints; the same element may be stored in both fields, which
    /// RequestRepaint accounts for by releasing it once.
    /// </summary>
    private IHTMLElement _selectedComment, _hoverComment;
    private int _level = 0;
    /// <summary>
    /// Recomputed by PrepareDrawer on every paint; the secondary element is drawn only when it is a
    /// different object from the primary one.
    /// </summary>
    private bool _drawSelected = false, _drawHover = false;
    private bool _showReplyTooltip = false;
    /// <summary>
    /// Reused between paints; ProcessComment overwrites every point field in place, so no
    /// allocation happens per paint.
    /// </summary>
    private ConnectorLines _selectionPens = new ConnectorLines();
    private ConnectorLines _hoverPens = new ConnectorLines();
    private readonly Font _usernameFont, _usernameHoverFont, _tootipFont;

    private readonly Color _containerColor = Color.FromArgb(181, 8, 46);
    private readonly Color _usernameHoverColor = Color.FromArgb(181, 8, 46);
    private readonly Color _usernameLineColor = Color.FromArgb(181, 8, 46);
    private readonly Brush _usernameBrush, _tooltipBackground;
    private readonly Pen _tooltipBorder;
    private readonly ImageAttributes imgAttr;

    [System.Runtime.InteropServices.DllImport("gdi32.dll")]
    private static extern bool DeleteObject(IntPtr hObject);

    /// <summary>
    /// The title attribute is read as a name, then this separator, then date parts split on the
    /// characters below.
    /// </summary>
    private readonly char _profileNameDateSeparator = '|';
    private readonly char[] _dateSeparators = new char[] { '-', ':', '.' };

    public CommentOverlayRenderer(HtmlCommentDesigner ew, C1WebBrowserBase browser, Font mainFont)
    {
        this._editorDesigner = ew;
        this._browser = browser;

        // The layer order depends on which browser engine the designer reports.
        base.ZOrder = IsBootstrap ? Category.Value8 : Category.Value7;

        _selectionPens.outerPen = new Pen(_usernameHoverColor, 1);
        _selectionPens.innerPen = new Pen(_containerColor, 2);
        _hoverPens.outerPen = new Pen(_usernameLineColor, 1);
        _hoverPens.innerPen = new Pen(_containerColor, 1);

        _usernameHoverFont = new Font(mainFont, FontStyle.Bold);
        _usernameFont = new Font(mainFont, FontStyle.Regular);
        _tootipFont = new Font(FontFamily.GenericSansSerif, 8);
        _usernameBrush = new SolidBrush(Color.Black);
        _tooltipBackground = new SolidBrush(Color.FromArgb(255, 255, 204));
        _tooltipBorder = new Pen(_usernameBrush);
        imgAttr = new ImageAttributes();
        // With equal low and high keys, only pixels of exactly this light gray become transparent
        // when the reply icon is drawn.
        imgAttr.SetColorKey(Color.FromArgb(211, 211, 211), Color.FromArgb(211, 211, 211));
    }

    public void RequestRepaint()
    {
        // The secondary element is released only when it is not also the primary one, so a shared
        // object is not released twice.
        if (this._hoverComment != null && this._hoverComment != this._selectedComment)
        {
            ComHelper.Release(this._hoverComment);
        }
        if (this._selectedComment != null)
        {
            ComHelper.Release(this._selectedComment);
        }

        this._hoverComment = null;
        this._selectedComment = null;
    }

    public IHTMLElement PrimaryElement
    {
        get { return _selectedComment; }
        set { _selectedComment = value; }
    }

    public IHTMLElement SecondaryElement
    {
        get { return _hoverComment; }
        set { _hoverComment = value; }
    }

    public bool ReplyTooltipShown
    {
        get { return _showReplyTooltip; }
        set { _showReplyTooltip = value; }
    }

    public void Refresh()
    {
        PrepareDrawer();
    }

    public int Level
    {
        get { return _level; }
        set { _level = value; }
    }

    public override void Dispose()
    {
        imgAttr.Dispose();

        _usernameBrush.Dispose();
        _tooltipBackground.Dispose();
        _tooltipBorder.Dispose();
        _selectionPens.outerPen.Dispose();
        _selectionPens.innerPen.Dispose();
        _selectionPens = null;
        _hoverPens.outerPen.Dispose();
        _hoverPens.innerPen.Dispose();
        _hoverPens = null;
        _usernameHoverFont.Dispose();
        _usernameFont.Dispose();
        _tootipFont.Dispose();
        _browser = null;
        _editorDesigner = null;
        base.Dispose();
    }

    protected override void Draw(int x, int y, int w, int h, IntPtr hdc)
    {
        try
        {
            // The comment container is located by attribute, and every element under it is walked
            // through its all collection.
            IHTMLElement doc = GetComments();
            if (doc != null)
            {
                IHTMLElementCollection collection = doc.all as IHTMLElementCollection;
                if (collection != null)
                {
                    // Connector points are refreshed before painting so they follow scrolling or
                    // layout changes since the last paint.
                    PrepareDrawer();

                    using (Graphics gr = Graphics.FromHdc(hdc))
                    {
                        foreach (IHTMLElement element in collection)
                        {
                            // Elements with a zero width or height are skipped because they are
                            // hidden and would draw text at a meaningless position.
                            if (_editorDesigner.IsCommentBody(element, true) && element.offsetHeight > 0 && element.offsetWidth > 0)
                            {
                                DrawComment(gr, x, y, element);
                            }

                            // Each enumerated element is released whether or not it was drawn; the
                            // fields still hold their own references for comparison.
                            ComHelper.Release(element);
                        }
                        ComHelper.Release(collection);
                    }

                    ComHelper.Release(doc);
                }
            }
        }
        catch { }
    }

    private bool IsBootstrap { get { return _editorDesigner.IsIE8Engine; } }

    private void DrawComment(Graphics gr, int x, int y, IHTMLElement comment)
    {
        // The close button bounds serve both as the reply icon's rectangle and as the right limit
        // for the author name.
        Point p = ComHelper.GetScreenPosition(comment);
        Rectangle r = _editorDesigner.GetCloseButtonBoundsAt(comment, p);
        string commentData = (string)comment.getAttribute("title", 0);

        // Passed by ref because a successful parse strips the date suffix, leaving only the name
        // in commentData.
        string date = DateTimeStringToFriendlyString(ref commentData);

        int dateSize = (int)gr.MeasureString(date, _usernameFont).Width;
        int usernameSize;
        // The date's width is reserved so the bold name is shortened until name and date fit left
        // of the button.
        string username = FitString(gr, comment, p, r, _usernameHoverFont, dateSize, commentData, out usernameSize);

        gr.DrawString(username, _usernameHoverFont, _usernameBrush, p.X + 2, p.Y + 2);

        if (_drawSelected || _drawHover)
        {
            if (comment == _hoverComment || comment == _selectedComment)
            {
                if (_editorDesigner.IsCommentBody(comment, false))
                {
                    // GetHbitmap creates a GDI handle that the managed Image does not own, so the
                    // finally block frees it even if drawing throws.
                    IntPtr hReplyBitmap = Resources.comment_reply_16x16.GetHbitmap();
                    try
                    {
                        using (Image replyImage = Image.FromHbitmap(hReplyBitmap))
                            gr.DrawImage(replyImage, r, 0, 0, 16, 16, GraphicsUnit.Pixel, imgAttr);
                    }
                    finally
                    {
                        DeleteObject(hReplyBitmap);
                    }
                    if (comment == _hoverComment && _showReplyTooltip)
                    {
                        SizeF sz = gr.MeasureString(DesignStrings.Comments.ReplyCommentToopTip, _tootipFont);
                        // The box is sz.Width + 4 wide starting at r.X - sz.Width + 8, so its
                        // right edge always lands 12 px right of the icon's left edge, just below
                        // the 16 px icon.
                        int scrollX = r.X - (int)sz.Width + 8;
                        int scrollY = r.Y + 16;
                        gr.FillRectangle(_tooltipBackground, scrollX, scrollY, (int)sz.Width + 4, (int)sz.Height + 4);
                        gr.DrawRectangle(_tooltipBorder, scrollX, scrollY, (int)sz.Width + 4, (int)sz.Height + 4);
                        gr.DrawString(DesignStrings.Comments.ReplyCommentToopTip, _tootipFont, _usernameBrush, scrollX + 2, scrollY + 2);
                    }
                }
            }

            // A comment shows its date when its ancestor is one of the held elements; otherwise
            // the ancestor reference was obtained only for this test and is released, unless it is
            // the comment itself, which Draw releases.
            IHTMLElement parent = _editorDesigner.FindCommentAncestor(comment, false);
            if (parent == _hoverComment || parent == _selectedComment)
            {
                gr.DrawString(date, _usernameFont, _usernameBrush, p.X + usernameSize + 5, p.Y + 2);
            }
            else
            {
                if (comment != parent)
                    ComHelper.Release(parent);
            }
        }

        if (_drawSelected && comment == _selectedComment)
            DrawLines(gr, _selectionPens, x, y);
        if (_drawHover && comment == _hoverComment)
            DrawLines(gr, _hoverPens, x, y);
    }

    private void DrawLines(Graphics gr, ConnectorLines pens, int parentX, int parentY)
    {
        // Under the IE8 engine, only the marker end points shift down 3 px; the offsets and the
        // anchor are not shifted.
        int yOffset = IsBootstrap ? 3 : 0;
        // The inner pen joins each marker offset to its marker point; the outer pen runs from the
        // start marker to the elbow and then to the anchor, which is added without parentX or
        // parentY because it is already a screen position.
        gr.DrawLine(pens.innerPen, parentX + pens.StartOffset.X, parentY + pens.StartOffset.Y, parentX + pens.StartPoint.X, parentY + yOffset + pens.StartPoint.Y);
        gr.DrawLine(pens.innerPen, parentX + pens.EndOffset.X, parentY + pens.EndOffset.Y, parentX + pens.EndPoint.X, parentY + yOffset + pens.EndPoint.Y);
        gr.DrawLine(pens.outerPen, parentX + pens.StartPoint.X, parentY + yOffset + pens.StartPoint.Y, parentX + pens.ElbowPoint.X, parentY + yOffset + pens.ElbowPoint.Y);
        gr.DrawLine(pens.outerPen, parentX + pens.ElbowPoint.X, parentY + yOffset + pens.ElbowPoint.Y, pens.AnchorPoint.X, pens.AnchorPoint.Y);
    }

    private void PrepareDrawer()
    {
        _drawSelected = _selectedComment != null;
        _drawHover = _hoverComment != null && _hoverComment != _selectedComment;

        // Each element fills its own ConnectorLines, so the two sets of lines can be drawn in one
        // paint without overwriting each other.
        if (_drawSelected)
            ProcessComment(_selectedComment, _selectionPens);
        if (_drawHover)
            ProcessComment(_hoverComment, _hoverPens);
    }

    private void ProcessComment(IHTMLElement comment, ConnectorLines pens)
    {
        if (comment == null)
            return;

        IHTMLElement parent, child;
        // The marker pair bounds the commented text; their positions become the two ends of the
        // connector.
        _editorDesigner.FindMarkerPair(comment, out parent, out child);

        pens.AnchorPoint = ComHelper.GetScreenPosition(comment);
        _editorDesigner.GetMarkerPosition(parent, out pens.StartPoint, out pens.StartOffset);
        _editorDesigner.GetMarkerPosition(child, out pens.EndPoint, out pens.EndOffset);

        // Both marker points move 2 px down so the lines sit slightly below the marker tops.
        pens.StartPoint.Y += 2;
        pens.EndPoint.Y += 2;

        // The elbow sits 10 px left of the anchor at the start marker's height, giving a
        // horizontal run and then a short leg; anchor (400,120) with start (150,52) puts the elbow
        // at (390,52).
        pens.ElbowPoint.X = pens.AnchorPoint.X - 10;
        pens.ElbowPoint.Y = pens.StartPoint.Y;
    }

    private IHTMLElement GetComments()
    {
        return ComHelper.GetWindowsHTMLElementsFromAttribute(_browser.Document, AttributeKeys.AttributeNames.commentElement);
    }

    private string DateTimeStringToFriendlyString(ref string profileData)
    {
        string friendlyDate = "";

        // The last separator is used, so a '|' inside the name stays part of the name.
        int separatorPos = profileData.LastIndexOf(_profileNameDateSeparator);
        if (separatorPos >= 0)
        {
            string[] splitDateString = profileData.Substring(separatorPos + 1).Split(_dateSeparators);

            // With fewer than three date parts, no date is returned and profileData is left
            // unchanged.
            if (splitDateString.Length >= 3)
            {
                try
                {
                    // Parts are read as month, day, year, then optional hour, minute and second; a
                    // non-numeric or out-of-range part throws and yields an empty date.
                    DateTime postDateUTC = new DateTime(Int32.Parse(splitDateString[2]), Int32.Parse(splitDateString[0]), Int32.Parse(splitDateString[1]));

                    if (splitDateString.Length >= 6)
                    {
                        postDateUTC = postDateUTC.Add(new TimeSpan(Int32.Parse(splitDateString[3]), Int32.Parse(splitDateString[4]), Int32.Parse(splitDateString[5])));
                    }
                    else if (splitDateString.Length >= 5)
                    {
                        postDateUTC = postDateUTC.Add(new TimeSpan(Int32.Parse(splitDateString[3]), Int32.Parse(splitDateString[4]), 0));
                    }
                    else if (splitDateString.Length >= 4)
                    {
                        postDateUTC = postDateUTC.Add(new TimeSpan(Int32.Parse(splitDateString[3]), 0, 0));
                    }
                    // The name is trimmed only after parsing succeeds, so a failed parse keeps the
                    // full title text.
                    profileData = profileData.Substring(0, separatorPos);
                    // The parsed value has an unspecified kind, which ToLocalTime treats as UTC.
                    DateTime postDateLocal = postDateUTC.ToLocalTime();
                    DateTime localNow = DateTime.Now;
                    TimeSpan diff = localNow - postDateLocal;
                    // Buckets run under a minute, under ten minutes, under an hour with a minute
                    // count, then under six hours with an hour count; 135 minutes gives TotalHours
                    // 2.25, shown as 2. A future time gives a negative diff and lands in the first
                    // bucket.
                    if (diff.TotalSeconds < 60)
                    {
                        friendlyDate = DesignStrings.Comments.CommentDateFewSecondsAgo;
                    }
                    else if (diff.TotalMinutes < 10)
                    {
                        friendlyDate = DesignStrings.Comments.CommentDateFewMinutesAgo;
                    }
                    else if (diff.TotalMinutes < 60)
                    {
                        friendlyDate = String.Format(DesignStrings.Comments.CommentDateMinutesAgo, (int)diff.TotalMinutes);
                    }
                    else if (diff.TotalHours < 6)
                    {
                        friendlyDate = String.Format(DesignStrings.Comments.CommentDateHoursAgo, (int)diff.TotalHours);
                    }
                    else
                    {
                        // Beyond six hours calendar dates are compared, so a post at 23:00 seen at
                        // 07:00 the next morning is eight hours old yet shows as yesterday.
                        TimeSpan daysDiff = localNow.Date - postDateLocal.Date;
                        if (daysDiff.TotalDays == 1)
                        {
                            friendlyDate = String.Format(DesignStrings.Comments.CommentDateYesterday);
                        }
                        else
                        {
                            friendlyDate = String.Format(DesignStrings.Comments.CommentDateDaysAgo, (int)daysDiff.TotalDays);
                        }
                    }
                }
                catch { }
            }
        }

        return friendlyDate;
    }

    private string FitString(Graphics gr, IHTMLElement comment , Point p, Rectangle r, Font f, int sizeOffset, string str, out int size)
    {
        // If the full string already fits, the loop does not run and str is returned with this
        // measured width.
        size = (int)gr.MeasureString(str, f).Width;

        // This is the room from the text start to the button's left edge, minus the width reserved
        // for the date.
        int rightPosition = r.X - p.X - sizeOffset;
        string newS = str;

        // Each pass keeps sub characters from each end around an ellipsis, one fewer per pass,
        // stopping at three per side even if still too wide; a 20-character name starts at nine
        // per side. Names under eight characters are never shortened, and size always reports the
        // width of the returned string.
        for (int sub = (str.Length / 2) - 1; sub > 2 && size > rightPosition; sub--)
        {
            newS = str.Substring(0, sub) + "..." + str.Substring(str.Length - sub);
            size = (int)gr.MeasureString(newS, f).Width;
        }

        return newS;
    }

    /// <summary>
    /// Fields rather than properties, so GetMarkerPosition can write the points directly through
    /// out parameters.
    /// </summary>
    private class ConnectorLines
    {
        public Pen outerPen, innerPen;
        public Point AnchorPoint, ElbowPoint, StartPoint, StartOffset, EndPoint, EndOffset;
    }
}
