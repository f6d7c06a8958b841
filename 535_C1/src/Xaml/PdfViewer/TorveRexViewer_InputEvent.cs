/*
 * Relays document events to the viewer's public events, keeps the command objects, raises
 * PropertyChanged, and turns pointer, pen, touch and keyboard input on the page panel into text
 * selection, thumb placement, clipboard copy and a context menu. The selection handlers return
 * early in System render mode. Mouse drags extend the selection and move the scroll viewer. Pen
 * input drives word selection and the two thumb ellipses, whose drag direction is stored in the
 * document before each drag. _isMouseInput records whether the last press came from touch or the
 * mouse, and thumbs follow scrolling only after touch.
 */
using C1.Silverlight;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Windows.Devices.Input;
using Windows.Foundation;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Shapes;
using Windows.UI.Core;
using Windows.System;

namespace C1.Xaml.PdfViewer
{
    partial class TorveRexViewer
    {
        #region Private Fields
        C1TapHelper _tapHelper;
        C1DragHelper _dragHelper;
        C1DragHelper _thumbStartDragHelper;
        C1DragHelper _thumbEndDragHelper;
        private bool _isMouseInput = true;
        #endregion

        #region Event Handler
        private void OnDocumentRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            if (RequestNavigate != null)
            {
                RequestNavigate(this, e);
            }
        }

        protected virtual void OnParsingError(object sender, ParsingErrorEventArgs e)
        {
            if (ParsingError != null)
            {
                ParsingError(this, e);
            }
        }

        /// <summary>
        /// In Extended mode, each case-insensitive occurrence of every blackout word on each loaded
        /// page is blacked out before the event is forwarded. Because n advances by one past each
        /// hit start, overlapping occurrences are found too.
        /// </summary>
        protected virtual void OnPreparingPage(object sender, PreparingPageEventArgs e)
        {
            //if it is a Extended PDF document
            if (BlackoutWords != null && RenderMode == RenderMode.Extended)
            {
                var document = sender as TorveRexDocument;
                foreach (var p in document._loader.Pages)
                {
                    for (int i = 0; i < BlackoutWords.Length; i++)
                    {
                        var s = BlackoutWords[i];
                        //using StringComparison.CurrentCultureIgnoreCase to ignore the case sensitive
                        int n = 0;
                        while ((n = p.TextPage.Text.IndexOf(s, n, StringComparison.CurrentCultureIgnoreCase)) > -1)
                        {
                            Document.ReplaceBlackoutWordsCore(p, n, s.Length);
                            n++;
                        }
                    }
                }
            }

            if (PreparingPage != null)
            {
                PreparingPage(this, e);
            }
        }

        protected virtual void OnPreparedPage(object sender, PreparedPageEventArgs e)
        {
            if (PreparedPage != null)
            {
                PreparedPage(this, e);
            }
        }

        private void OnTextBlockAdded(object sender, TextBlockAddedEventArgs e)
        {
            if (TextBlockAdded != null)
            {
                TextBlockAdded(this, e);
            }
        }
        #endregion

        #region ICommand implementation
        /// <summary>
        /// Registers the command so UpdateCommands can raise CanExecuteChanged on it.
        /// </summary>
        private ICommand CreateCommand(Predicate<object> canExecute, Action<object> execute)
        {
            DelegateCommand result = new DelegateCommand(canExecute, execute);
            _commands.Add(result);
            return result;
        }

        /// <summary>
        /// Raises CanExecuteChanged on every command made by CreateCommand, so bound controls query
        /// the predicates again.
        /// </summary>
        private void UpdateCommands()
        {
            foreach (var command in _commands)
            {
                command.OnCanExecuteChanged();
            }
        }
        #endregion

        #region INotifyPropertyChanged implementation

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="E:PropertyChanged" /> event.
        /// </summary>
        /// <param name="propertyName">The name of the property that changed.</param>
        protected void RaisePropertyChanged(string propertyName)
        {
            // For PageNumber the getter is read first, so a stale value is recomputed and
            // PageNumberChanged raised before listeners are told. With no PropertyChanged
            // subscribers nothing happens at all.
            if (PropertyChanged != null)
            {
                if (propertyName == "PageNumber")
                {
                    var v = PageNumber;
                }
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region Event Handler
        private void OnDocumentClearHighlights(object sender, EventArgs e)
        {
            // Both thumbs are hidden whenever the document clears its highlights.
            HideFrameworkElement(StartThumb);
            HideFrameworkElement(EndThumb);
        }
        /// <summary>
        /// Helpers are created on the first call only. Double tap is wired in every mode; taps,
        /// drags, pointer presses, keys and thumb drags are wired only outside System mode.
        /// </summary>
        private void AttachEvents()
        {
            if (_tapHelper == null)
            {
                _tapHelper = new C1TapHelper(ScrollPanel);
            }
            _tapHelper.DoubleTapped += OnDoubleTapped;

            if (RenderMode != RenderMode.System)
            {
                _tapHelper.Tapped += OnTapped;
                _tapHelper.RightTapped += OnRightTapped;

                if (_dragHelper == null)
                {
                    _dragHelper = new C1DragHelper(ScrollPanel, C1DragHelperMode.TranslateXY, 1);
                }
                _dragHelper.DragDelta += OnDragDelta;
                _dragHelper.DragCompleted += OnDragCompleted;
                ScrollPanel.PointerPressed += OnPointerPressed;
                ScrollPanel.KeyDown += OnKeyDown;

                if (_thumbStartDragHelper == null)
                {
                    _thumbStartDragHelper = new C1DragHelper(StartThumb, C1DragHelperMode.TranslateXY, 1);
                }
                _thumbStartDragHelper.DragStarting += OnDragStarting;
                _thumbStartDragHelper.DragDelta += OnDragDelta;
                _thumbStartDragHelper.DragCompleted += OnDragCompleted;

                if (_thumbEndDragHelper == null)
                {
                    _thumbEndDragHelper = new C1DragHelper(EndThumb, C1DragHelperMode.TranslateXY, 1);
                }
                _thumbEndDragHelper.DragStarting += OnDragStarting;
                _thumbEndDragHelper.DragDelta += OnDragDelta;
                _thumbEndDragHelper.DragCompleted += OnDragCompleted;
            }
        }

        private void OnPointerEntered(object sender, PointerRoutedEventArgs e)
        {
            // Only mouse pointers change the cursor: an I-beam on entering and an arrow on
            // leaving.
            if (e.Pointer.PointerDeviceType == Windows.Devices.Input.PointerDeviceType.Mouse)
            {
                Window.Current.CoreWindow.PointerCursor = new CoreCursor(CoreCursorType.IBeam, 1);
            }
        }

        private void OnPointerExited(object sender, PointerRoutedEventArgs e)
        {
            if (e.Pointer.PointerDeviceType == Windows.Devices.Input.PointerDeviceType.Mouse)
            {
                Window.Current.CoreWindow.PointerCursor = new CoreCursor(CoreCursorType.Arrow, 2);
            }
        }

        private void ScrollViewer_ViewChanging(object sender, ScrollViewerViewChangingEventArgs e)
        {
            // The thumbs are hidden as soon as the view starts moving, since their margins were
            // set for the old position.
            HideFrameworkElement(StartThumb);
            HideFrameworkElement(EndThumb);
        }

        private void ScrollViewer_ViewChanged(object sender, ScrollViewerViewChangedEventArgs e)
        {
            // After a final, non-intermediate view change following touch input, the document
            // repositions the thumbs at low dispatcher priority.
            if (!e.IsIntermediate)
            {
                if (!_isMouseInput)
                {
                    if (Document != null)
                    {
                        var v = Window.Current.Dispatcher.RunAsync(CoreDispatcherPriority.Low, () =>
                        {
                            Document.ShowThumbs(this);
                        });
                    }
                }
            }
        }

        private void OnDragStarting(object sender, C1DragStartingEventArgs e)
        {
            if (RenderMode == RenderMode.System)
                return;

            // For a pen drag on a thumb, the start thumb extends the selection backward and the
            // end thumb forward; the thumb is identified by its template name.
            if (e.PointerDeviceType == C1PointerDeviceType.Pen)
            {
                Ellipse thumb = sender as Ellipse;
                if (thumb != null)
                {
                    if (Document != null)
                    {
                        if (thumb.Name == SelectionStartThumbElementName)
                        {
                            Document._selectionExtend = LogicalDirection.Backward;
                        }
                        else
                        {
                            Document._selectionExtend = LogicalDirection.Forward;
                        }
                    }
                }
            }
        }

        private void OnKeyDown(object sender, KeyRoutedEventArgs e)
        {
            if (RenderMode == RenderMode.System)
                return;

            // Ctrl+C and Ctrl+Insert copy the selection.
            if (KeyboardUtil.Ctrl)
            {
                if (e.Key == VirtualKey.C || e.Key == VirtualKey.Insert)
                {
                    if (Document != null)
                    {
                        Document.ClipboardCopy();
                    }
                }
            }
        }

        private void OnDragCompleted(object sender, C1DragCompletedEventArgs e)
        {
            if (RenderMode == RenderMode.System)
                return;

            // After a pen drag the document shows the thumbs again.
            if (e.PointerDeviceType == C1PointerDeviceType.Pen)
            {
                if (Document != null)
                {
                    Document.ShowThumbs(this);
                }
            }
        }

        private void OnPointerPressed(object sender, PointerRoutedEventArgs e)
        {
            if (RenderMode == RenderMode.System)
                return;

            // Mouse presses other than the left button are ignored. A left press moves the
            // selection to the character under the pointer, passing whether Shift is held; a touch
            // press only records that touch is in use.
            if (e.Pointer.PointerDeviceType == PointerDeviceType.Mouse &&
                !e.GetCurrentPoint(ScrollPanel).Properties.IsLeftButtonPressed)
                return;

            if (e.Pointer.PointerDeviceType == PointerDeviceType.Mouse)
            {
                _isMouseInput = true;
                if (Document != null)
                {
                    int index = Document.GetIndexFromPoint(e.GetCurrentPoint(ScrollPanel).Position, ScrollPanel);
                    Document.MoveSelection(index, KeyboardUtil.Shift, ScrollViewer);
                }
            }

            if (e.Pointer.PointerDeviceType == PointerDeviceType.Touch)
            {
                _isMouseInput = false;
            }
        }

        private void OnRightTapped(object sender, C1TappedEventArgs e)
        {
            if (Document == null)
            {
                return;
            }

            if (RenderMode == RenderMode.System)
                return;

            // The context menu opens only over a non-empty selection, and only after the previous
            // menu has closed; the flag is set again when ShowAsync completes.
            Document.GetIndexFromPoint(e.GetPosition(ScrollPanel), ScrollPanel);
            if (Document.SelectionLength > 0)
            {
                var popupPoisition = e.GetPosition(null);
                if (Document._contextMenuIsCompleted)
                {
                    Document._contextMenuIsCompleted = false;
                    var v = _contextMenu.ShowAsync(popupPoisition);
                    v.Completed += (s, se) =>
                        {
                            Document._contextMenuIsCompleted = true;
                        };
                }
            }
        }

        private void OnTapped(object sender, C1TappedEventArgs e)
        {
            if (RenderMode == RenderMode.System)
                return;

            // A pen tap selects the text block under the pen, shows the thumbs and marks the event
            // handled.
            if (e.PointerDeviceType == C1PointerDeviceType.Pen)
            {
                if (Document != null)
                {
                    e.Handled = true;
                    var p = e.GetPosition(ScrollPanel);
                    Document.SelectSingleTextBlock(p, true, ScrollPanel);
                    Document.ShowThumbs(this);
                }
            }
        }

        private void ShowFrameworkElement(FrameworkElement fe, double left, double top, double right, double bottom)
        {
            // Instead of placing the element, it is made invisible when it would sit above the
            // panel top or more than half its width left of it. Otherwise it is positioned by
            // margin, shown, and given z-index 1000.
            if (fe != null)
            {
                if (top < 0 || left < -fe.Width / 2)
                {
                    fe.Opacity = 0;
                    return;
                }
                fe.Margin = new Thickness(left, top, right, bottom);
                fe.Opacity = 1;
                fe.SetValue(Canvas.ZIndexProperty, 1000);
            }
        }

        private void HideFrameworkElement(FrameworkElement fe)
        {
            if (fe != null)
            {
                // Hiding sets only the opacity; the element stays in the layout.
                if (fe.Opacity > 0)
                {
                    fe.Opacity = 0;
                }
            }
        }

        internal C1ListViewerPanel ScrollPanel
        {
            get
            {
                // Both panel accessors return null until the template supplies the page list.
                if (_elementPageList != null)
                {
                    return _elementPageList.Panel;
                }
                return null;
            }
        }

        internal ScrollViewer ScrollViewer
        {
            get
            {
                if (_elementPageList != null)
                {
                    return _elementPageList.ScrollViewer;
                }
                return null;
            }
        }

        private PopupMenu _contextMenu;
        private UICommand _copyCommand;

        private void OnDragDelta(object sender, C1DragDeltaEventArgs e)
        {
            if (Document == null)
            {
                return;
            }

            if (RenderMode == RenderMode.System)
                return;

            // Mouse drags extend the selection to the pointer and let the document move the scroll
            // viewer from the pointer position. Pen drags extend the selection only when they
            // start on a thumb ellipse.
            if (e.PointerDeviceType == C1PointerDeviceType.Mouse)
            {
                var p = e.GetPosition(ScrollPanel);
                Document.MoveSelection(Document.GetIndexFromPoint(p, ScrollPanel), true, ScrollViewer);
                var p1 = e.GetPosition(ScrollViewer);
                Document.MoveScrollViewer(p1, ScrollViewer);
            }

            if (e.PointerDeviceType == C1PointerDeviceType.Pen)
            {
                if (sender is Ellipse)
                {
                    var p = e.GetPosition(ScrollPanel);
                    Document.MoveSelection(Document.GetIndexFromPoint(p, ScrollPanel), true, ScrollViewer);
                }
            }
        }

        private void OnDoubleTapped(object sender, C1TappedEventArgs e)
        {
            if (Document == null)
            {
                return;
            }

            // A mouse double-click is marked handled in every mode, including System mode, where
            // no selection follows. Otherwise it selects the text block under the pointer.
            if (e.PointerDeviceType == C1PointerDeviceType.Mouse)
            {
                e.Handled = true;

                if (RenderMode == RenderMode.System)
                    return;

                var p = e.GetPosition(ScrollPanel);
                Document.SelectSingleTextBlock(p, false, ScrollPanel);
            }
        }
        #endregion
    }
}
