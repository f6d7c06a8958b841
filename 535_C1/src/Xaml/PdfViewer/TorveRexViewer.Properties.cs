using System;
using System.Collections.Generic;
using System.ComponentModel;
using Windows.ApplicationModel;
using Windows.Foundation;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;
using Windows.Storage;
using C1.Silverlight;
using Windows.UI.Input;
using Windows.Devices.Input;
using System.Windows.Input;
using System.Runtime.CompilerServices;
using Windows.Graphics.Imaging;
using Windows.Storage.Pickers;
using Windows.Storage.Streams;

namespace C1.Xaml.PdfViewer
{
    partial class TorveRexViewer
    {
        #region ZoomProperty

        /// <summary>
        /// Identifies the <see cref="Zoom"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ZoomProperty = DependencyProperty.Register("Zoom", typeof(double), typeof(TorveRexViewer), new PropertyMetadata(1d, OnZoomPropertyChanged));

        /// <summary>
        /// Gets or sets the zoom factor, or percentage, of content scaling that is applied in the PDF preview.
        /// </summary>
        /// <value></value>
        /// <returns>The zoom factor; or percentage, of content scaling that is applied to the content. The default value is 1.0, which indicates that no scaling is applied.</returns>
        public double Zoom
        {
            get { return (double)GetValue(ZoomProperty); }
            set { SetValue(ZoomProperty, value); }
        }

        /// <summary>
        /// Occurs when the value of the <see cref="Zoom"/> property changes.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<Double>> ZoomChanged = null;

        /// <summary>
        /// Always true here; the Zoom change handler still runs when it is false, only the public
        /// event is skipped.
        /// </summary>
        private bool _throwZoomChanged = true;

        private static void OnZoomPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TorveRexViewer c = d as TorveRexViewer;
            var old = (double)e.OldValue;
            c.OnZoomChanged(old);
            if (c.ZoomChanged != null && c._throwZoomChanged)
            {
                c.ZoomChanged(c, new PropertyChangedEventArgs<Double>() { OldValue = (double)e.OldValue, NewValue = (double)e.NewValue });
            }
        }

        /// <summary>
        /// Identifies the <see cref="ViewMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ViewModeProperty = DependencyProperty.Register("ViewMode", typeof(ViewMode), typeof(TorveRexViewer), new PropertyMetadata(ViewMode.Normal, OnViewModePropertyChanged));

        /// <summary>
        /// Gets or sets a mode that makes the PDF page fit the view. 
        /// </summary>
        /// <value></value>
        /// <returns>The mode for displaying the PDF page. The default is <see cref="ViewMode.Normal"/>.</returns>
        public ViewMode ViewMode
        {
            get { return (ViewMode)GetValue(ViewModeProperty); }
            set { SetValue(ViewModeProperty, value); }
        }

        /// <summary>
        /// Occurs when the value of the <see cref="ViewMode"/> property changes.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<ViewMode>> ViewModeChanged = null;

        private bool _throwViewModeChanged = true;

        private static void OnViewModePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TorveRexViewer c = d as TorveRexViewer;
            var old = (ViewMode)e.OldValue;
            c.OnViewModeChanged(old);
            if (c.ViewModeChanged != null && c._throwViewModeChanged)
            {
                c.ViewModeChanged(c, new PropertyChangedEventArgs<ViewMode>() { OldValue = (ViewMode)e.OldValue, NewValue = (ViewMode)e.NewValue });
            }
        }
        #endregion

        #region Command
        /// <summary>
        /// Identifies the <see cref="FirstPageCommand"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FirstPageCommandProperty = DependencyProperty.Register("FirstPageCommand", typeof(System.Windows.Input.ICommand), typeof(TorveRexViewer), null);

        /// <summary>
        /// Identifies the <see cref="PreviousPageCommand"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PreviousPageCommandProperty = DependencyProperty.Register("PreviousPageCommand", typeof(System.Windows.Input.ICommand), typeof(TorveRexViewer), null);

        /// <summary>
        /// Identifies the <see cref="NextPageCommand"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NextPageCommandProperty = DependencyProperty.Register("NextPageCommand", typeof(System.Windows.Input.ICommand), typeof(TorveRexViewer), null);

        /// <summary>
        /// Identifies the <see cref="LastPageCommand"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LastPageCommandProperty = DependencyProperty.Register("LastPageCommand", typeof(System.Windows.Input.ICommand), typeof(TorveRexViewer), null);

        /// <summary>
        /// Identifies the <see cref="DecreaseZoomCommand"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DecreaseZoomCommandProperty = DependencyProperty.Register("DecreaseZoomCommand", typeof(System.Windows.Input.ICommand), typeof(TorveRexViewer), null);

        /// <summary>
        /// Identifies the <see cref="IncreaseZoomCommand"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IncreaseZoomCommandProperty = DependencyProperty.Register("IncreaseZoomCommand", typeof(System.Windows.Input.ICommand), typeof(TorveRexViewer), null);

        /// <summary>
        /// Identifies the <see cref="SaveCommand"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SaveCommandProperty = DependencyProperty.Register("SaveCommand", typeof(System.Windows.Input.ICommand), typeof(TorveRexViewer), null);

        /// <summary>
        /// Identifies the <see cref="FindNextCommand"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FindNextCommandProperty = DependencyProperty.Register("FindNextCommand", typeof(System.Windows.Input.ICommand), typeof(TorveRexViewer), null);

        /// <summary>
        /// Identifies the <see cref="FindPreviousCommand"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FindPreviousCommandProperty = DependencyProperty.Register("FindPreviousCommand", typeof(System.Windows.Input.ICommand), typeof(TorveRexViewer), null);

        /// <summary>
        /// Gets or sets the command that is invoked by pressing the button for going to the first page.
        /// </summary>
        public System.Windows.Input.ICommand FirstPageCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(FirstPageCommandProperty); }
            set { SetValue(FirstPageCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the command that is invoked by pressing the button for going to the previous page.
        /// </summary>
        public System.Windows.Input.ICommand PreviousPageCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(PreviousPageCommandProperty); }
            set { SetValue(PreviousPageCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the command that is invoked by pressing the button for going to the next page.
        /// </summary>
        public System.Windows.Input.ICommand NextPageCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(NextPageCommandProperty); }
            set { SetValue(NextPageCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the command that is invoked by pressing the button for going to the last page.
        /// </summary>
        public System.Windows.Input.ICommand LastPageCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(LastPageCommandProperty); }
            set { SetValue(LastPageCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the command that is invoked by pressing the button for zooming out.
        /// </summary>
        public System.Windows.Input.ICommand DecreaseZoomCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(DecreaseZoomCommandProperty); }
            set { SetValue(DecreaseZoomCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the command that is invoked by pressing the button for zooming in.
        /// </summary>
        public System.Windows.Input.ICommand IncreaseZoomCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(IncreaseZoomCommandProperty); }
            set { SetValue(IncreaseZoomCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the command that is invoked by pressing the button for saving.
        /// </summary>
        public System.Windows.Input.ICommand SaveCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(SaveCommandProperty); }
            set { SetValue(SaveCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the command that is invoked by pressing the button for finding.
        /// </summary>
        public System.Windows.Input.ICommand FindNextCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(FindNextCommandProperty); }
            set { SetValue(FindNextCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the command that is invoked by pressing the button for finding backward.
        /// </summary>
        public System.Windows.Input.ICommand FindPreviousCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(FindPreviousCommandProperty); }
            set { SetValue(FindPreviousCommandProperty, value); }
        }
        #endregion

        #region Find propertis
        /// <summary>
        /// Every command created by CreateCommand, re-queried together by UpdateCommands.
        /// </summary>
        private System.Collections.Generic.List<DelegateCommand> _commands = new System.Collections.Generic.List<DelegateCommand>();

        /// <summary>
        /// Identifies the <see cref="FindText"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FindTextProperty = DependencyProperty.Register("FindText", typeof(string), typeof(TorveRexViewer), new PropertyMetadata("", OnFindTextPropertyChanged));

        /// <summary>
        /// Gets or sets the value of the text to be searched in <see cref="TorveRexViewer"/>.
        /// </summary>
        public string FindText
        {
            get { return (string)GetValue(FindTextProperty); }
            set { SetValue(FindTextProperty, value); }
        }

        /// <summary>
        /// Occurs when the value of the <see cref="FindText"/> property changes.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<string>> FindTextChanged = null;

        private bool _throwFindTextChanged = true;

        private static void OnFindTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TorveRexViewer c = d as TorveRexViewer;
            var old = (string)e.OldValue;
            c.OnFindTextChanged(old);
            if (c.FindTextChanged != null && c._throwFindTextChanged)
            {
                c.FindTextChanged(c, new PropertyChangedEventArgs<string>() { OldValue = (string)e.OldValue, NewValue = (string)e.NewValue });
            }
        }

        /// <summary>
        /// Identifies the <see cref="FindCount"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FindCountProperty = DependencyProperty.Register("FindCount", typeof(int), typeof(TorveRexViewer), new PropertyMetadata(null, OnFindCountPropertyChanged));

        /// <summary>
        /// Gets the total number of times that the value you are looking for occurs in <see cref="TorveRexViewer"/>.
        /// </summary>
        public int FindCount
        {
            get { return (int)GetValue(FindCountProperty); }
            private set { SetValue(FindCountProperty, value); }
        }

        /// <summary>
        /// Occurs when the value of the <see cref="FindCount"/> property changes.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<int>> FindCountChanged = null;

        private bool _throwFindCountChanged = true;

        private static void OnFindCountPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TorveRexViewer c = d as TorveRexViewer;
            if (c.FindCountChanged != null && c._throwFindCountChanged)
            {
                c.FindCountChanged(c, new PropertyChangedEventArgs<int>() { OldValue = (int)e.OldValue, NewValue = (int)e.NewValue });
            }
        }

        /// <summary>
        /// Identifies the <see cref="FindNumber"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FindNumberProperty = DependencyProperty.Register("FindNumber", typeof(int), typeof(TorveRexViewer), new PropertyMetadata(null, OnFindNumberPropertyChanged));

        /// <summary>
        /// Gets a value that represents the order in which the "Value to be Searched" occurs in the search results.
        /// </summary>
        public int FindNumber
        {
            get { return (int)GetValue(FindNumberProperty); }
            private set { SetValue(FindNumberProperty, value); }
        }

        /// <summary>
        /// Occurs when the value of the <see cref="FindNumber"/> property changes.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<int>> FindNumberChanged = null;

        private bool _throwFindNumberChanged = true;

        private static void OnFindNumberPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TorveRexViewer c = d as TorveRexViewer;
            if (c.FindNumberChanged != null && c._throwFindNumberChanged)
            {
                c.FindNumberChanged(c, new PropertyChangedEventArgs<int>() { OldValue = (int)e.OldValue, NewValue = (int)e.NewValue });
            }
        }
        #endregion

        #region DependencyProperty
        /// <summary>
        /// Identifies the <see cref="SelectionBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectionBackgroundProperty = DependencyProperty.Register("SelectionBackground", typeof(Windows.UI.Xaml.Media.Brush), typeof(TorveRexViewer), null);

        /// <summary>
        /// Identifies the <see cref="PageTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PageTemplateProperty = DependencyProperty.Register("PageTemplate", typeof(DataTemplate), typeof(TorveRexViewer), null);

        /// <summary>
        /// Identifies the <see cref="HorizontalScrollBarVisibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty = DependencyProperty.Register("HorizontalScrollBarVisibility", typeof(ScrollBarVisibility), typeof(TorveRexViewer), new PropertyMetadata(ScrollBarVisibility.Auto));

        /// <summary>
        /// Identifies the <see cref="VerticalScrollBarVisibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty VerticalScrollBarVisibilityProperty = DependencyProperty.Register("VerticalScrollBarVisibility", typeof(ScrollBarVisibility), typeof(TorveRexViewer), new PropertyMetadata(ScrollBarVisibility.Auto));

        /// <summary>
        /// Identifies the <see cref="HorizontalOffset"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HorizontalOffsetProperty = DependencyProperty.Register("HorizontalOffset", typeof(double), typeof(TorveRexViewer), new PropertyMetadata(null, OnHorizontalOffsetPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="VerticalOffset"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty VerticalOffsetProperty = DependencyProperty.Register("VerticalOffset", typeof(double), typeof(TorveRexViewer), new PropertyMetadata(null, OnVerticalOffsetPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="Orientation"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(TorveRexViewer), new PropertyMetadata(Orientation.Vertical));

        /// <summary>
        /// Identifies the <see cref="ViewportGap"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ViewportGapProperty = DependencyProperty.Register("ViewportGap", typeof(double), typeof(TorveRexViewer), new PropertyMetadata(0d));

        /// <summary>
        /// Identifies the <see cref="BlackoutWords"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BlackoutWordsProperty = DependencyProperty.Register("BlackoutWords", typeof(String[]), typeof(TorveRexViewer), new PropertyMetadata(null, OnBlackoutWordsPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="MaxZoom"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxZoomProperty = DependencyProperty.Register("MaxZoom", typeof(double), typeof(TorveRexViewer), new PropertyMetadata(8d, OnMaxZoomPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="MinZoom"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinZoomProperty = DependencyProperty.Register("MinZoom", typeof(double), typeof(TorveRexViewer), new PropertyMetadata(0.25, OnMinZoomPropertyChanged));

        /// <summary>
        /// Represents a brush that will be used for highlighting selected content within a PDF document.
        /// </summary>
        public Windows.UI.Xaml.Media.Brush SelectionBackground
        {
            get { return (Windows.UI.Xaml.Media.Brush)GetValue(SelectionBackgroundProperty); }
            set { SetValue(SelectionBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the data template for items inside the control.
        /// </summary>
        public DataTemplate PageTemplate
        {
            get { return (DataTemplate)GetValue(PageTemplateProperty); }
            set { SetValue(PageTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the viewer displays the horizontal scroll bar.
        /// </summary>
        public ScrollBarVisibility HorizontalScrollBarVisibility
        {
            get { return (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); }
            set { SetValue(HorizontalScrollBarVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the viewer displays the vertical scroll bar.
        /// </summary>
        public ScrollBarVisibility VerticalScrollBarVisibility
        {
            get { return (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); }
            set { SetValue(VerticalScrollBarVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets the horizontal offset of the <see cref="TorveRexViewer"/>.
        /// </summary>
        public double HorizontalOffset
        {
            get { return (double)GetValue(HorizontalOffsetProperty); }
            set { SetValue(HorizontalOffsetProperty, value); }
        }

        private static void OnHorizontalOffsetPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TorveRexViewer c = d as TorveRexViewer;
            var old = (double)e.OldValue;
            c.OnHorizontalOffsetChanged(old);
        }

        /// <summary>
        /// Gets or sets the vertical offset of the <see cref="TorveRexViewer"/>.
        /// </summary>
        public double VerticalOffset
        {
            get { return (double)GetValue(VerticalOffsetProperty); }
            set { SetValue(VerticalOffsetProperty, value); }
        }

        private static void OnVerticalOffsetPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TorveRexViewer c = d as TorveRexViewer;
            var old = (double)e.OldValue;
            c.OnVerticalOffsetChanged(old);
        }

        /// <summary>
        /// Gets or sets a value that indicates the scroll orientation.
        /// </summary>
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// Gets or sets the size of the gap between items.
        /// </summary>
        public double ViewportGap
        {
            get { return (double)GetValue(ViewportGapProperty); }
            set { SetValue(ViewportGapProperty, value); }
        }

        /// <summary>
        /// Gets or sets a different String array.
        /// </summary>
        public String[] BlackoutWords
        {
            get { return (String[])GetValue(BlackoutWordsProperty); }
            set { SetValue(BlackoutWordsProperty, value); }
        }

        private static void OnBlackoutWordsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TorveRexViewer c = d as TorveRexViewer;
            var old = (String[])e.OldValue;
            c.OnBlackoutWordsChanged(old);
        }

        /// <summary>
        /// Gets or sets the maximum zoom factor that can be applied to the PDF preview.
        /// </summary>
        public double MaxZoom
        {
            get { return (double)GetValue(MaxZoomProperty); }
            set { SetValue(MaxZoomProperty, value); }
        }

        private static void OnMaxZoomPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TorveRexViewer c = d as TorveRexViewer;
            var old = (double)e.OldValue;
            c.OnMaxZoomChanged(old);
        }

        /// <summary>
        /// Gets or sets the smallest zoom factor that can be applied to the PDF preview.
        /// </summary>
        public double MinZoom
        {
            get { return (double)GetValue(MinZoomProperty); }
            set { SetValue(MinZoomProperty, value); }
        }

        private static void OnMinZoomPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TorveRexViewer c = d as TorveRexViewer;
            var old = (double)e.OldValue;
            c.OnMinZoomChanged(old);
        }
        #endregion
    }
}
