// In no part under C1.FenleVel: the print options of the print manager and of the preview pane, and the event the
// manager raises for each page it prints, written from their callers (106's FenleVelPane: PrintOptions with
// AutoPaperSource, AutoRotate, PageScaling and PropertyChanged, the AdjustPrintPage event it passes on from the
// C1PrintManager that prints its document; 155's C1PrintManager and PrintingUtil.LayoutPrintPage apply them).
using System;
using System.ComponentModel;
using System.Drawing.Printing;

namespace C1.FenleVel
{
    /// <summary>How pages go onto the printer's sheets: turned to lie along the sheet (AutoRotate), scaled to the
    /// sheet (PageScaling), each on paper of its own size (AutoPaperSource).</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class C1PrintOptions : INotifyPropertyChanged
    {
        private bool _autoRotate = true;
        private bool _autoPaperSource;
        private PageScalingEnum _pageScaling = PageScalingEnum.None;

        /// <summary>Raised when an option changes (the pane lays its pages out again).</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>A page that lies across the sheet (landscape on portrait paper or the reverse) is printed
        /// turned, along the sheet.</summary>
        [DefaultValue(true)]
        public bool AutoRotate
        {
            get { return _autoRotate; }
            set
            {
                if (_autoRotate == value)
                    return;
                _autoRotate = value;
                OnPropertyChanged("AutoRotate");
            }
        }

        /// <summary>Each page is printed on paper of its own size and orientation (the printer's paper of that
        /// size), rather than on the sheet the print's page settings name.</summary>
        [DefaultValue(false)]
        public bool AutoPaperSource
        {
            get { return _autoPaperSource; }
            set
            {
                if (_autoPaperSource == value)
                    return;
                _autoPaperSource = value;
                OnPropertyChanged("AutoPaperSource");
            }
        }

        /// <summary>How a page is scaled to the sheet: not at all, fitted to it, or reduced only when larger.</summary>
        [DefaultValue(PageScalingEnum.None)]
        public PageScalingEnum PageScaling
        {
            get { return _pageScaling; }
            set
            {
                if (_pageScaling == value)
                    return;
                _pageScaling = value;
                OnPropertyChanged("PageScaling");
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>A page about to be printed by a C1PrintManager: its index, the print page's graphics and sheet, and
    /// how the print options lay it on the sheet.</summary>
    public class AdjustPrintPageEventArgs : EventArgs
    {
        private readonly int _pageIndex;
        private readonly PrintPageEventArgs _printPageEventArgs;
        private readonly bool _rotated;
        private readonly double _zoom;

        public AdjustPrintPageEventArgs(int pageIndex, PrintPageEventArgs printPageEventArgs, bool rotated, double zoom)
        {
            _pageIndex = pageIndex;
            _printPageEventArgs = printPageEventArgs;
            _rotated = rotated;
            _zoom = zoom;
        }

        /// <summary>The index of the page in its document.</summary>
        public int PageIndex
        {
            get { return _pageIndex; }
        }

        /// <summary>The print document's PrintPage arguments: the graphics the page is drawn on, the sheet's bounds.</summary>
        public PrintPageEventArgs PrintPageEventArgs
        {
            get { return _printPageEventArgs; }
        }

        /// <summary>Whether the page is printed turned on the sheet (AutoRotate).</summary>
        public bool Rotated
        {
            get { return _rotated; }
        }

        /// <summary>The page's scale on the sheet (PageScaling; 1 unscaled).</summary>
        public double Zoom
        {
            get { return _zoom; }
        }
    }

    public delegate void AdjustPrintPageEventHandler(object sender, AdjustPrintPageEventArgs e);
}
