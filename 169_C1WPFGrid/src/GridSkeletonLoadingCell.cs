using System.Windows;
using System.Windows.Media.Animation;
using C1.WPF.Core;

namespace C1.WPF.Grid
{
    /// <summary>
    /// Provides a view of GridSkeletonLoadingCell.
    /// </summary>
    [C1.CodeGeneration.C1ControlAttribute(CheckLicense = false)]
    [C1.CodeGeneration.C1TemplatePart(Name = "LoadingElement", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "LoadingElement", Type = typeof(FrameworkElement))]
    public class GridSkeletonLoadingCell : C1.WPF.Core.C1View
    {
        /// <summary>
        /// Makes the default theme style for this exact type supply the template that holds
        /// LoadingElement.
        /// </summary>
        static GridSkeletonLoadingCell()
        {
            // override the DefaultStyleKey property
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(GridSkeletonLoadingCell),
                new FrameworkPropertyMetadata(typeof(GridSkeletonLoadingCell)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridSkeletonLoadingCell"/> class.
        /// </summary>
        public GridSkeletonLoadingCell()
        {
        }

        private Storyboard _elementLoadingStoryboard;
        private FrameworkElement _elementLoadingElement;

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is called just before a UI element displays in an application.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Set before InitializeUI so the flag already holds when the storyboard is first
            // started.
            IsUIInitialized = true;
            // A template without a FrameworkElement named "LoadingElement" leaves this null, and
            // InitializeUI then leaves the storyboard null.
            _elementLoadingElement = GetTemplateChild("LoadingElement") as FrameworkElement;
            InitializeUI();
        }

        // make it private so that it's never called before InitializeUi
        private void InitializeUI()
        {
            // The storyboard is read from the template part's own resources under the key
            // "LoadingStoryboard"; if the key is absent or not a Storyboard, the field stays null
            // and IsStarted has no visible effect.
            _elementLoadingStoryboard = _elementLoadingElement?.Resources["LoadingStoryboard"] as Storyboard;
            UpdateLoadingStoryBoard();
        }

        private void UpdateLoadingStoryBoard()
        {
            // Runs both from the IsStarted change callback and from template application; before a
            // template is applied the storyboard field is null and the null-conditional calls make
            // this a no-op, so the flag can be set early.
            if (IsStarted)
            {
                _elementLoadingStoryboard?.Begin();
            }
            else
            {
                // Stop resets the storyboard to its start, so starting again replays the shimmer
                // from the beginning instead of resuming mid-cycle.
                _elementLoadingStoryboard?.Stop();
            }
        }

        /// <summary>
        /// Dispose control.
        /// </summary>
        /// <param name="disposing">Whether the function was called from Dispose.</param>
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    if (IsUIInitialized)
                    {
                        IsUIInitialized = false;
                    }
                    // Drops the template part reference on explicit disposal only; the storyboard
                    // field is kept.
                    _elementLoadingElement = null;
                }
            }
            base.Dispose(disposing);
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
        }

        /// <summary>
        /// Description for IsStarted.
        /// </summary>
        public static readonly DependencyProperty IsStartedProperty = DependencyPropertyEx.Register<GridSkeletonLoadingCell, bool>("IsStarted", false, null, (c, o, n) =>
        {
            // update UI related properties after the dependency property's value changed
            c.UpdateLoadingStoryBoard();
        });

        /// <summary>
        /// Description for IsStarted.
        /// </summary>
        public bool IsStarted
        {
            get { return (bool)GetValue(IsStartedProperty); }
            set { SetValue(IsStartedProperty, value); }
        }

        private bool IsUIInitialized { get; set; }
    }
}
