using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Printing;
using System.Windows.Documents.Serialization;
using C1.WPF.Grid.Resources;
using C1.WPF.Grid;
using System.Linq;
using System.Runtime.CompilerServices;
using C1.DataCollection;
using C1.WPF.Input;
using C1.WPF.Core;
using C1.WPF.DataFilter;
#if WINUI
using Windows.Foundation;
#else
#endif

namespace C1.WPF.Grid
{
    /// <summary>
    /// Defines the options that will be used by the <see cref="C1GridControl"/> for printing.
    /// </summary>
    public class GridPrintParameters
    {
        /// <summary>
        /// Gets or sets the document name shown in the print queue.
        /// </summary>
        public string DocumentName { get; set; }

        private GridScaleMode _scaleMode;
        /// <summary>
        /// Gets or sets how the grid will be scaled.
        /// </summary>
        public GridScaleMode ScaleMode
        {
            get { return this._scaleMode; }
            set { this._scaleMode = value; }
        }

		private Thickness _margin = new Thickness(96);
        /// <summary>
        /// Gets or sets a <see cref="Thickness"/> value indicating the page margin (1 inch = 96px).
        /// The default value is <see cref="Thickness"/> = 96px
        /// 1 (one) inch = 96 pixel in the "pixel" coordinate space. So, print with 1 inch margin, you should use "new Thickness(96)".
        /// </summary>
        public Thickness Margin
		{
            get { return this._margin; }
            set { this._margin = value; }
        }

        private int _maxPages = 100;
        /// <summary>
        /// Gets or sets the maximum number of pages to print. 
        /// The default value is 100.
        /// </summary>
        public int MaxPages
        {
            get { return this._maxPages; }
            set { this._maxPages = value; }
        }

        private bool _showPrintDialog = true;
        /// <summary>
        /// Gets or sets a value indicating whether the print dialog should be displayed.
        /// </summary>
        public bool ShowPrintDialog
        {
            get { return this._showPrintDialog; }
            set { this._showPrintDialog = value; }
        }

        /// <summary>
        /// Gets or sets a PrintQueue to print, if ShowPrintDialog is false.
        /// </summary>
        public PrintQueue PrintQueue { get; set; }

        /// <summary>
        /// Gets or sets a PrintTicket to print, if ShowPrintDialog is false.
        /// </summary>
        public PrintTicket PrintTicket { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the print preview should be displayed.
        /// </summary>
        public bool ShowPrintPreview { get; set; }

        /// <summary>
        /// Gets or sets the which print factory to use. If not set, the default print factory will be used.
        /// </summary>
        public IGridPrintFactory PrintFactory { get; set; }
    }

    internal class CustomDocumentViewer : System.Windows.Controls.DocumentViewer
    {
        internal GridPrintParameters CustomPrintParameters;

        protected override void OnPrintCommand()
        {
            var pd = new PrintDialog();
            pd.PrintQueue = this.CustomPrintParameters.PrintQueue ?? System.Printing.LocalPrintServer.GetDefaultPrintQueue();
            pd.PrintTicket = this.CustomPrintParameters.PrintTicket ?? pd.PrintQueue.DefaultPrintTicket;
            if (pd.ShowDialog().GetValueOrDefault())
            {
                var doc = this.Document as FixedDocumentSequence;
                doc.PrintTicket = pd.PrintTicket;
                PrintQueue.CreateXpsDocumentWriter(pd.PrintQueue).WriteAsync(doc, pd.PrintTicket);
            }
        }
    }

    /// <summary>
    /// Represents a class that divides the flexgrid of a document into pages suitable for displaying, printing or formatting.
    /// </summary>
    public class GridPaginator : DocumentPaginator
    {
        private FlexGrid _flex;
        private Size _pageSize;
        private GridPrintParameters _printParameters;
        private List<FrameworkElement> _pages;

        /// <summary>
        /// Gets FlexGrid.
        /// </summary>
        protected FlexGrid FlexGrid
        {
            get { return this._flex; }
        }

        /// <summary>
        /// Gets PrintParameters.
        /// </summary>
        protected GridPrintParameters PrintParameters
        {
            get { return this._printParameters; }
        }

        /// <summary>
        /// Gets the renderable pages.
        /// </summary>
        protected List<FrameworkElement> Pages
        {
            get { return this._pages; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridPaginator"/> class.
        /// </summary>
        /// <param name="flex">The FlexGrid to be printed.</param>
        /// <param name="pageSize">The size of the page to print.</param>
        /// <param name="pages">The pages to render.</param>
        /// <param name="printParameters">The print options.</param>
        public GridPaginator(FlexGrid flex, Size pageSize, List<FrameworkElement> pages, GridPrintParameters printParameters)
        {
            this._flex = flex;
            this._printParameters = printParameters;
            this._pageSize = pageSize;
            this._pages = pages;

           Thickness m = printParameters.Margin;
            this.ContentSize = new Size(
                this.PageSize.Width - m.Left - m.Right,
                this.PageSize.Height - m.Top - m.Bottom);
            this.ContentLocation = new Point(m.Left, m.Top);
        }

        /// <summary>
        /// When overridden in a derived class, gets the document page for the specified page number.
        /// <param name="pageNumber">The zero-based page number of the document page that is needed.</param>
        /// </summary>
        public override DocumentPage GetPage(int pageNumber)
        {
            System.Windows.Controls.Grid panel = new System.Windows.Controls.Grid();

            // Add page index
            TextBlock pageIndex = new TextBlock();
            pageIndex.Text = string.Format("{0} - {1} / {2}", this.PrintParameters.DocumentName, pageNumber + 1, this.PageCount);
            pageIndex.Margin = new Thickness(0, 12, 0, 0);
            pageIndex.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            pageIndex.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
            panel.Children.Add(pageIndex);

            double footerHeight = Math.Max(20, this.PageSize.Height - this.ContentSize.Height - this.ContentLocation.Y - 30); //consider the height of page index
            Size contentSize = new Size(this.ContentSize.Width, this.ContentSize.Height + footerHeight);

            // Add content
            if (pageNumber > -1 && pageNumber < this._pages.Count)
            {
                var content = this._pages[pageNumber];
                content.Margin = new Thickness(0, 0, 0, footerHeight);
                panel.Children.Add(content);
            }

            panel.Arrange(new Rect(this.ContentLocation, contentSize));
            return new DocumentPage(panel, this._pageSize, 
                new Rect(this.ContentLocation.X, this.ContentLocation.Y, this.ContentSize.Width, this.ContentSize.Height + 30), 
                new Rect(this.ContentLocation, this.ContentSize));
        }

        /// <summary>
        /// When overridden in a derived class, gets a count of the number of pages currently formatted.
        /// </summary>
        public override int PageCount 
        {
            get { return this._pages.Count; } 
        }

        /// <summary>
        /// When overridden in a derived class, gets a value indicating whether the
        /// document currently being paginated has been fully paginated.
        /// </summary>
        public override bool IsPageCountValid 
        {
            get { return true; } 
        }
        
        /// <summary>
        /// When overridden in a derived class, gets or sets the suggested size of the printed page.
        /// </summary>
        public override Size PageSize 
        {
            get { return this._pageSize; }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// When overridden in a derived class, gets the content being paginated.
        /// </summary>
        public override IDocumentPaginatorSource Source 
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the size of the area within the margins.
        /// </summary>
        public Size ContentSize { get; private set; }

        /// <summary>
        /// Gets the offset from the corner of the page to the start of the content.
        /// </summary>
        public Point ContentLocation { get; private set; }
    }

    /// <summary>
    /// Represents the theme resources used by the <see cref="C1GridControl"/>.
    /// </summary>
    public class GridResources : C1.WPF.Grid.Resources.Resources
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GridResources"/> class.
        /// </summary>
        public GridResources() : base()
        {
        }
    }
}
