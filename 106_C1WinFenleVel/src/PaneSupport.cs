// Written from their callers: the preview pane's own support classes, which stand in no part (plan106.md, P3).
// Callers: 106's FenleVelPane partials (.cs, .2-.6), DocumentHandlers.cs (KeyMapStack, the PrintDocument handler),
// RenderInputLink.cs, C1PrintPreviewControl.generated.cs (tool bar tags, text box disposal); 109's FenleVelPane.cs
// (ToolTip, ShowToolTips); 378's FenleVelToolsIntegrator.cs, FenleVelFileActions.cs, Util.cs, the pane's scrolling
// code (C1.Win.TalleRen.FenleVelPaneScrollingAndSelection.cs) and its rulers (FenleVelPane.ThemeAndSsrs.cs, FenleVelPane.PrintingAndProperties.cs: RulerUnits). The pane's own members
// written for it stand in PaneSupportPane.cs, which joins with the pane.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace C1.Win.FenleVel
{
    /// <summary>
    /// The pane's localized description: the key is looked up in the preview's string table
    /// (<see cref="Strings"/>) unless another table is given. Placed in the pane's namespace, it is found before
    /// the framework's (C1.Win's, keyed to the framework's own table).
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
    {
        public C1DescriptionAttribute(string key, string description)
            : base(typeof(Strings), key, description)
        {
        }

        public C1DescriptionAttribute(Type stringsType, string key, string description)
            : base(stringsType, key, description)
        {
        }
    }

    /// <summary>
    /// The pane's localized category: the key is looked up in the preview's string table unless another is given.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
    {
        public C1CategoryAttribute(string name)
            : base(typeof(Strings), name, name)
        {
        }

        public C1CategoryAttribute(Type stringsType, string name)
            : base(stringsType, name, name)
        {
        }

        public C1CategoryAttribute(Type stringsType, string key, string name)
            : base(stringsType, key, name)
        {
        }
    }

    public static partial class Strings
    {
        /// <summary>The texts of the pane's file open and save (378's FenleVelFileActions).</summary>
        public static class PreviewFileActions
        {
            public static string C1dFileFilter { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "C1 Documents (*.c1d;*.c1dx)|*.c1d;*.c1dx|All files (*.*)|*.*"); } }
        }
    }

    /// <summary>The units the pane's rulers count in (FenleVelPane.RulerUnits): the region's, metric or imperial.</summary>
    public enum RulerUnits
    {
        Default,
        Metric,
        Imperial,
    }

    /// <summary>
    /// A table of key handlers: each key (with its modifiers) runs one action, which tells whether it handled the
    /// key. The pane keeps a stack of them (<see cref="KeyMapStack"/>); a document handler pushes its own.
    /// </summary>
    public class KeyMap
    {
        /// <summary>Runs an action for a key; returns true when the key was handled.</summary>
        public delegate bool DoAction();

        private readonly Dictionary<Keys, DoAction> _handlers = new Dictionary<Keys, DoAction>();

        /// <summary>Gets or sets the owner's mark, which <see cref="KeyMapStack.FindByTag"/> looks for.</summary>
        public object Tag { get; set; }

        /// <summary>Sets the action of a key (a later handler for the same key replaces the earlier one).</summary>
        public void AddHandler(Keys keyData, DoAction action)
        {
            if (action == null)
                throw new ArgumentNullException("action");
            _handlers[keyData] = action;
        }

        /// <summary>Tells whether the map has an action for the key.</summary>
        public bool CanHandle(Keys keyData)
        {
            return _handlers.ContainsKey(keyData);
        }

        /// <summary>Runs the key's action; false when the map has none or the action did not handle it.</summary>
        public bool HandleKey(Keys keyData)
        {
            DoAction action;
            return _handlers.TryGetValue(keyData, out action) && action();
        }
    }

    /// <summary>
    /// The pane's tool tip: the texts of the cursor operations (margin resizing, hiding and showing margins) are
    /// asked of the pane through <see cref="GetToolTips"/>; <see cref="Update"/> shows the one of the operation
    /// under the mouse.
    /// </summary>
    public class PreviewToolTip : ToolTip
    {
        /// <summary>Carries the texts a handler fills in, one a cursor operation.</summary>
        public class GetToolTipsEventArgs : EventArgs
        {
            private readonly Dictionary<CursorOpEnum, string> _toolTips;

            internal GetToolTipsEventArgs(Dictionary<CursorOpEnum, string> toolTips)
            {
                _toolTips = toolTips;
            }

            /// <summary>The texts by cursor operation.</summary>
            public Dictionary<CursorOpEnum, string> ToolTips
            {
                get { return _toolTips; }
            }
        }

        /// <summary>Handles <see cref="GetToolTips"/>.</summary>
        public delegate void GetToolTipsEventHandler(object sender, GetToolTipsEventArgs e);

        private readonly Control _owner;
        private readonly Dictionary<CursorOpEnum, string> _texts = new Dictionary<CursorOpEnum, string>();
        private bool _showToolTips = true;
        private CursorOpEnum _shown = CursorOpEnum.None;

        /// <summary>Asks for the texts of the cursor operations.</summary>
        public event GetToolTipsEventHandler GetToolTips;

        public PreviewToolTip(Control owner)
        {
            _owner = owner;
        }

        /// <summary>Gets or sets whether the tool tips are shown.</summary>
        public bool ShowToolTips
        {
            get { return _showToolTips; }
            set
            {
                _showToolTips = value;
                Active = value;
                if (!value)
                    Update(CursorOpEnum.None);
            }
        }

        /// <summary>Asks the texts again (after a change of the pane's state or of the language).</summary>
        public void RefetchTexts()
        {
            _texts.Clear();
            if (GetToolTips != null)
                GetToolTips(this, new GetToolTipsEventArgs(_texts));
        }

        /// <summary>Gets the text of a cursor operation, or null.</summary>
        public string GetText(CursorOpEnum cursorOp)
        {
            string text;
            return _texts.TryGetValue(cursorOp, out text) ? text : null;
        }

        /// <summary>Shows the text of the cursor operation under the mouse, or none.</summary>
        public void Update(CursorOpEnum cursorOp)
        {
            if (cursorOp == _shown)
                return;
            _shown = cursorOp;
            string text = _showToolTips ? GetText(cursorOp) : null;
            SetToolTip(_owner, text);
        }

        /// <summary>The size the tool tip takes to show a text.</summary>
        public Size FindSize(string text)
        {
            Size size = TextRenderer.MeasureText(text ?? string.Empty, SystemFonts.StatusFont);
            return new Size(size.Width + 6, size.Height + 4);
        }
    }

    /// <summary>
    /// The pane's cursors: the pan markers of the middle-button pan, the hand tool, the zoom tools and the margin
    /// show/hide cursors. No part holds their cursor files: the system cursors of the same meaning are used.
    /// </summary>
    public class FenleVelCursors
    {
        public Cursor PanMarker { get { return Cursors.NoMove2D; } }
        public Cursor PanMarkerEW { get { return Cursors.NoMoveHoriz; } }
        public Cursor PanMarkerNS { get { return Cursors.NoMoveVert; } }
        public Cursor PanMarkerN { get { return Cursors.PanNorth; } }
        public Cursor PanMarkerNE { get { return Cursors.PanNE; } }
        public Cursor PanMarkerE { get { return Cursors.PanEast; } }
        public Cursor PanMarkerSE { get { return Cursors.PanSE; } }
        public Cursor PanMarkerS { get { return Cursors.PanSouth; } }
        public Cursor PanMarkerSW { get { return Cursors.PanSW; } }
        public Cursor PanMarkerW { get { return Cursors.PanWest; } }
        public Cursor PanMarkerNW { get { return Cursors.PanNW; } }
        public Cursor HandGrab { get { return Cursors.SizeAll; } }
        public Cursor HandHover { get { return Cursors.Hand; } }
        public Cursor ZoomIn { get { return Cursors.Cross; } }
        public Cursor ZoomOut { get { return Cursors.Cross; } }
        public Cursor MarginsShowH { get { return Cursors.HSplit; } }
        public Cursor MarginsHideH { get { return Cursors.HSplit; } }
        public Cursor MarginsShowV { get { return Cursors.VSplit; } }
        public Cursor MarginsHideV { get { return Cursors.VSplit; } }
        public Cursor MarginsShow { get { return Cursors.SizeAll; } }
        public Cursor MarginsHide { get { return Cursors.SizeAll; } }
    }

    /// <summary>
    /// The preview actions of the tool bars and the context menu: an item's Tag "FenleVelActionEnum.Name" names its
    /// action; each action belongs to one flag of <see cref="FenleVelActionFlags"/> (AvailablePreviewActions).
    /// </summary>
    public static class FenleVelAction
    {
        private const string c_tagPrefix = "FenleVelActionEnum.";

        /// <summary>What <see cref="ActionFromTag"/> gives for a tag that names no action (the designers' test).</summary>
        public const FenleVelActionEnum Undefined = FenleVelActionEnum.None;

        /// <summary>The action a tag names, or None.</summary>
        public static FenleVelActionEnum ActionFromTag(string tag)
        {
            if (string.IsNullOrEmpty(tag) || !tag.StartsWith(c_tagPrefix, StringComparison.Ordinal))
                return FenleVelActionEnum.None;
            string name = tag.Substring(c_tagPrefix.Length);
            if (!Enum.IsDefined(typeof(FenleVelActionEnum), name))
                return FenleVelActionEnum.None;
            return (FenleVelActionEnum)Enum.Parse(typeof(FenleVelActionEnum), name);
        }

        /// <summary>
        /// The flag that allows an action: its own flag, GoPage for the page number boxes, Find for the search
        /// bar, PageView for the print layout; an action with no flag of its own (the navigation panel, the
        /// parameters, stop) is allowed with any action.
        /// </summary>
        public static FenleVelActionFlags ActionFlags(FenleVelActionEnum action)
        {
            switch (action)
            {
                case FenleVelActionEnum.None:
                    return FenleVelActionFlags.None;
                case FenleVelActionEnum.GoPageLabel:
                case FenleVelActionEnum.GoPageNumber:
                case FenleVelActionEnum.GoPageCount:
                    return FenleVelActionFlags.GoPage;
                case FenleVelActionEnum.SearchText:
                case FenleVelActionEnum.SearchNext:
                case FenleVelActionEnum.SearchPrevious:
                case FenleVelActionEnum.MatchCase:
                case FenleVelActionEnum.MatchWholeWord:
                case FenleVelActionEnum.CloseSearch:
                    return FenleVelActionFlags.Find;
                case FenleVelActionEnum.PrintLayout:
                    return FenleVelActionFlags.PageView;
            }
            string name = action.ToString();
            if (Enum.IsDefined(typeof(FenleVelActionFlags), name))
                return (FenleVelActionFlags)Enum.Parse(typeof(FenleVelActionFlags), name);
            return FenleVelActionFlags.All;
        }

        /// <summary>
        /// The 16x16 image of an action in an image set. No part holds the image files: each image is drawn, a
        /// glyph of the action in the set's colours.
        /// </summary>
        public static Image GetImage(ImageSetEnum imageSet, FenleVelActionEnum action)
        {
            Bitmap bmp = new Bitmap(16, 16);
            Color fore = SetColor(imageSet);
            using (Graphics g = Graphics.FromImage(bmp))
            using (Pen pen = new Pen(fore, 1.5f))
            using (Brush brush = new SolidBrush(fore))
            {
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                switch (action)
                {
                    case FenleVelActionEnum.GoFirst:
                    case FenleVelActionEnum.GoPrev:
                    case FenleVelActionEnum.HistoryPrev:
                        g.FillPolygon(brush, new[] { new Point(11, 3), new Point(11, 13), new Point(4, 8) });
                        if (action == FenleVelActionEnum.GoFirst) g.DrawLine(pen, 3, 3, 3, 13);
                        break;
                    case FenleVelActionEnum.GoNext:
                    case FenleVelActionEnum.GoLast:
                    case FenleVelActionEnum.HistoryNext:
                        g.FillPolygon(brush, new[] { new Point(4, 3), new Point(4, 13), new Point(11, 8) });
                        if (action == FenleVelActionEnum.GoLast) g.DrawLine(pen, 12, 3, 12, 13);
                        break;
                    case FenleVelActionEnum.ZoomIn:
                    case FenleVelActionEnum.ZoomOut:
                    case FenleVelActionEnum.ZoomInTool:
                    case FenleVelActionEnum.ZoomOutTool:
                    case FenleVelActionEnum.Find:
                        g.DrawEllipse(pen, 2, 2, 9, 9);
                        g.DrawLine(pen, 10, 10, 14, 14);
                        if (action != FenleVelActionEnum.Find)
                            g.DrawLine(pen, 4, 6.5f, 9, 6.5f);
                        if (action == FenleVelActionEnum.ZoomIn || action == FenleVelActionEnum.ZoomInTool)
                            g.DrawLine(pen, 6.5f, 4, 6.5f, 9);
                        break;
                    default:
                        g.DrawRectangle(pen, 2, 1, 11, 13);
                        string letter = action.ToString().Substring(0, 1);
                        using (Font font = new Font(FontFamily.GenericSansSerif, 7f, FontStyle.Bold, GraphicsUnit.Pixel))
                            g.DrawString(letter, font, brush, 4, 4);
                        break;
                }
            }
            return bmp;
        }

        private static Color SetColor(ImageSetEnum imageSet)
        {
            switch (imageSet)
            {
                case ImageSetEnum.Classic: return Color.Black;
                case ImageSetEnum.XP: return Color.FromArgb(0, 84, 166);
                case ImageSetEnum.XP2: return Color.FromArgb(0, 128, 0);
                case ImageSetEnum.XP3: return Color.FromArgb(128, 64, 0);
                case ImageSetEnum.Adobe: return Color.FromArgb(160, 0, 0);
                case ImageSetEnum.OsX: return Color.FromArgb(90, 90, 90);
                default: return Color.FromArgb(32, 32, 96);
            }
        }
    }

    /// <summary>The tags of the pane's context menu items (FenleVelPane._initContextMenu).</summary>
    internal static class ContextMenuTags
    {
        public const string SelectTool = "FenleVelPane.ContextMenu.SelectTool";
        public const string HandTool = "FenleVelPane.ContextMenu.HandTool";
        public const string ZoomTool = "FenleVelPane.ContextMenu.ZoomTool";
        public const string Copy = "FenleVelPane.ContextMenu.Copy";
        public const string SelectAll = "FenleVelPane.ContextMenu.SelectAll";
        public const string DeselectAll = "FenleVelPane.ContextMenu.DeselectAll";
        public const string Print = "FenleVelPane.ContextMenu.Print";
        public const string Find = "FenleVelPane.ContextMenu.Find";
        public const string ZoomIn = "FenleVelPane.ContextMenu.ZoomIn";
        public const string ZoomOut = "FenleVelPane.ContextMenu.ZoomOut";
    }

    /// <summary>Rectangle and size arithmetic of the pane's layout (pixels, hundredths of an inch, zoom).</summary>
    internal static class DrawingUtil
    {
        /// <summary>A rectangle of the given size centred in another.</summary>
        public static RectangleF CenterRect(SizeF size, RectangleF rect)
        {
            return new RectangleF(rect.X + (rect.Width - size.Width) / 2, rect.Y + (rect.Height - size.Height) / 2,
                size.Width, size.Height);
        }

        /// <summary>The rectangle two opposite corners span, in whichever order they come.</summary>
        public static Rectangle RectFromCorners(Point p1, Point p2)
        {
            return Rectangle.FromLTRB(Math.Min(p1.X, p2.X), Math.Min(p1.Y, p2.Y), Math.Max(p1.X, p2.X), Math.Max(p1.Y, p2.Y));
        }

        /// <summary>The size turned by 90 degrees.</summary>
        public static SizeF RotateSize(SizeF size)
        {
            return new SizeF(size.Height, size.Width);
        }

        /// <summary>The rectangle with its place and size scaled by a zoom factor.</summary>
        public static RectangleF ZoomRect(RectangleF rect, double zoom)
        {
            return ZoomRect(rect, (float)zoom, (float)zoom);
        }

        /// <summary>The rectangle with its place and size scaled by a factor each way.</summary>
        public static RectangleF ZoomRect(RectangleF rect, float zoomX, float zoomY)
        {
            return new RectangleF(rect.X * zoomX, rect.Y * zoomY, rect.Width * zoomX, rect.Height * zoomY);
        }

        /// <summary>The size scaled by a factor each way.</summary>
        public static SizeF ZoomSize(SizeF size, float zoomX, float zoomY)
        {
            return new SizeF(size.Width * zoomX, size.Height * zoomY);
        }
    }

    /// <summary>
    /// Disposes the text boxes of a tool strip with it: a ToolStripTextBox's hosted control is a child of the
    /// strip's overflow or of the strip, and is not disposed when it is removed from the strip by the tool bars'
    /// rearrangement.
    /// </summary>
    internal static class ToolStripTextBoxDisposeHelper
    {
        public static void CreateToolStripDisposeHelpers(ToolStrip toolStrip)
        {
            toolStrip.Disposed += delegate
            {
                List<ToolStripControlHost> hosts = new List<ToolStripControlHost>();
                foreach (ToolStripItem item in toolStrip.Items)
                {
                    ToolStripControlHost host = item as ToolStripControlHost;
                    if (host != null)
                        hosts.Add(host);
                }
                foreach (ToolStripControlHost host in hosts)
                    host.Dispose();
            };
        }
    }

    /// <summary>Prints a .NET PrintDocument into page images (the preview of a plain PrintDocument).</summary>
    internal static class C1PrintController
    {
        /// <summary>
        /// The pages of a PrintDocument, each an image, as its PrintPage events draw them; the document's own print
        /// controller is kept.
        /// </summary>
        public static ArrayList MakePageImageList(PrintDocument document)
        {
            ArrayList images = new ArrayList();
            if (document == null)
                return images;
            PrintController old = document.PrintController;
            PreviewPrintController controller = new PreviewPrintController();
            document.PrintController = controller;
            try
            {
                document.Print();
            }
            finally
            {
                document.PrintController = old;
            }
            foreach (PreviewPageInfo info in controller.GetPreviewPageInfo())
                images.Add(info.Image);
            return images;
        }
    }

}
