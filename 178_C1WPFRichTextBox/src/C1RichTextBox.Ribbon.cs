// Written from their callers (181_C1WPFRichTextBoxRibbon's view, zoom and format painter tools and its find and
// replace dialog): the members of the WPF rich text box (C1RichTextBox.cs, written too) that those tools use, over
// what the control already holds: its presenter (zoom), view manager (rectangles of positions, page layout), scroll
// presenter (scrolling a position into view) and selection (the format painter, the selected text). WPF only: UWP's
// build compiles C1RichTextBox.cs without this half.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using C1.WPF.RichTextBox.Documents;

// The XAML namespace the ribbon's print panel templates name the pages panel in (<c1:C1PagesPanel Columns="2"/>).
[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.veltenor.com/winfx/2006/xaml", "C1.WPF.RichTextBox")]

namespace C1.WPF.RichTextBox
{
    public partial class C1RichTextBox
    {
        /// <summary>Identifies the <see cref="Zoom"/> dependency property.</summary>
        public static readonly DependencyProperty ZoomProperty = DependencyProperty.Register(
            "Zoom", typeof(double), typeof(C1RichTextBox),
            new FrameworkPropertyMetadata(1d, FrameworkPropertyMetadataOptions.AffectsMeasure, (d, e) => ((C1RichTextBox)d).ApplyZoom()),
            v => v is double && (double)v > 0 && !double.IsInfinity((double)v));

        /// <summary>Identifies the <see cref="PrintPanelTemplate"/> dependency property.</summary>
        public static readonly DependencyProperty PrintPanelTemplateProperty = DependencyProperty.Register(
            "PrintPanelTemplate", typeof(ItemsPanelTemplate), typeof(C1RichTextBox),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsMeasure));

        private PageViewMode _pageViewMode;
        private CopiedFormat _formatCopy;

        /// <summary>Gets or sets the scale the document is shown at (1 is 100 %; more than 0).</summary>
        public double Zoom
        {
            get { return (double)GetValue(ZoomProperty); }
            set { SetValue(ZoomProperty, value); }
        }

        /// <summary>Gets or sets how the print view fits its pages (the fit tools set it; a zoom tool sets Default).</summary>
        public PageViewMode PageViewMode
        {
            get { return _pageViewMode; }
            set
            {
                if (_pageViewMode == value) return;
                _pageViewMode = value;
                InvalidateMeasure();
            }
        }

        /// <summary>Gets or sets the panel the print view's pages stand in.</summary>
        public ItemsPanelTemplate PrintPanelTemplate
        {
            get { return (ItemsPanelTemplate)GetValue(PrintPanelTemplateProperty); }
            set { SetValue(PrintPanelTemplateProperty, value); }
        }

        /// <summary>Gets the template's vertical scroll bar (part "VerticalScrollBar"), or null when it has none.</summary>
        public ScrollBar VerticalScrollBar
        {
            get { return GetTemplateChild("VerticalScrollBar") as ScrollBar; }
        }

        /// <summary>Gets or sets the selection's plain text; setting it replaces the selected content.</summary>
        public string SelectedText
        {
            get { return Selection.Text; }
            set { Selection.Text = value ?? string.Empty; }
        }

        /// <summary>Occurs when a selection made with the mouse is completed (the left button is released).</summary>
        public event EventHandler MouseSelectionCompleted;

        /// <summary>Gets the bounds of <paramref name="position"/> in the laid-out document.</summary>
        public Rect GetRectFromPosition(C1TextPointer position)
        {
            if (position == null) throw new ArgumentNullException("position");
            return _viewManager.GetRectFromPosition(position);
        }

        /// <summary>Scrolls the box so that <paramref name="position"/> is shown.</summary>
        public void ScrollIntoView(C1TextPointer position)
        {
            if (position == null) throw new ArgumentNullException("position");
            if (_scrollPresenter == null) return;
            var rect = GetRectFromPosition(position);
            var zoom = Zoom;
            _scrollPresenter.ScrollIntoView(new Rect(rect.X * zoom, rect.Y * zoom, rect.Width * zoom, rect.Height * zoom));
        }

        /// <summary>Remembers the character formatting of the selection, for <see cref="FormatPaste"/>.</summary>
        public void FormatCopy()
        {
            _formatCopy = CopiedFormat.From(Selection);
        }

        /// <summary>
        /// Gives the selection the formatting <see cref="FormatCopy"/> remembered (what was mixed there stays as it is);
        /// nothing when nothing was copied.
        /// </summary>
        public void FormatPaste()
        {
            if (_formatCopy != null && !IsReadOnly)
                _formatCopy.ApplyTo(Selection);
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (MouseSelectionCompleted != null) MouseSelectionCompleted(this, EventArgs.Empty);
        }

        /// <summary>
        /// Keeps a fit view (one page, two pages, page width) fitted when the box is resized: the zoom is worked out
        /// again from the page layout and the new viewport.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            var layout = _viewManager.PresenterInfo as C1PageLayout;
            if (layout == null || _pageViewMode == PageViewMode.Default) return;
            var zoom = PageFit.Zoom(_pageViewMode, layout.Width, layout.Height,
                layout.Margin.Left + layout.Margin.Right, layout.Margin.Top + layout.Margin.Bottom, ViewportWidth, ViewportHeight);
            if (zoom > 0 && zoom != Zoom) Zoom = zoom;
        }

        /// <summary>Scales the presenter by <see cref="Zoom"/> and gives the page layout the same zoom.</summary>
        private void ApplyZoom()
        {
            var zoom = Zoom;
            var layout = _viewManager.PresenterInfo as C1PageLayout;
            if (layout != null) layout.Zoom = zoom;
            if (_presenter != null)
                _presenter.LayoutTransform = zoom == 1 ? Transform.Identity : new ScaleTransform(zoom, zoom);
        }
    }

    /// <summary>The zoom at which the pages of a fit view fill the viewport, as the ribbon's fit tools work it out.</summary>
    internal static class PageFit
    {
        /// <summary>
        /// The zoom for <paramref name="mode"/>: the page width across the viewport (FitWidth), the whole page (OnePage)
        /// or two pages side by side (TwoPagesPerRow), margins included; 0 where nothing fits (Default, an unmeasured
        /// page or viewport).
        /// </summary>
        internal static double Zoom(PageViewMode mode, double pageWidth, double pageHeight, double marginsAcross,
            double marginsDown, double viewportWidth, double viewportHeight)
        {
            if (!(pageWidth > 0) || !(viewportWidth > 0)) return 0;
            var across = (viewportWidth - marginsAcross) / pageWidth;
            if (mode == PageViewMode.FitWidth) return Math.Max(0, across);
            if (mode != PageViewMode.OnePage && mode != PageViewMode.TwoPagesPerRow) return 0;
            if (!(pageHeight > 0) || !(viewportHeight > 0)) return 0;
            if (mode == PageViewMode.TwoPagesPerRow)
                across = (viewportWidth - 2 * marginsAcross) / (2 * pageWidth);
            return Math.Max(0, Math.Min(across, (viewportHeight - marginsDown) / pageHeight));
        }
    }

    /// <summary>
    /// The character formatting of a range, as the format painter copies it: each value the whole range shares (null
    /// where it is mixed).
    /// </summary>
    internal sealed class CopiedFormat
    {
        internal FontFamily FontFamily;
        internal double? FontSize;
        internal FontWeight? FontWeight;
        internal FontStyle? FontStyle;
        internal Brush Foreground;
        internal Brush InlineBackground;
        internal C1TextDecorationCollection TextDecorations;
        internal C1VerticalAlignment? InlineAlignment;

        internal static CopiedFormat From(C1TextRange range)
        {
            return new CopiedFormat
            {
                FontFamily = range.FontFamily,
                FontSize = range.FontSize,
                FontWeight = range.FontWeight,
                FontStyle = range.FontStyle,
                Foreground = range.Foreground,
                InlineBackground = range.InlineBackground,
                TextDecorations = range.TextDecorations,
                InlineAlignment = range.InlineAlignment,
            };
        }

        internal void ApplyTo(C1TextRange range)
        {
            if (FontFamily != null) range.FontFamily = FontFamily;
            if (FontSize != null) range.FontSize = FontSize;
            if (FontWeight != null) range.FontWeight = FontWeight;
            if (FontStyle != null) range.FontStyle = FontStyle;
            if (Foreground != null) range.Foreground = Foreground;
            if (InlineBackground != null) range.InlineBackground = InlineBackground;
            if (TextDecorations != null) range.TextDecorations = TextDecorations;
            if (InlineAlignment != null) range.InlineAlignment = InlineAlignment;
        }
    }
}
