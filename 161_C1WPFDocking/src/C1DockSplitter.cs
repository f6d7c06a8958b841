/*
 * Implements a draggable splitter bar for the docking layout. A drag helper on the template's Root
 * element reports drag start, delta and completion, and each delta turns the pointer's travel
 * along Orientation into new DockWidth or DockHeight values. A tab control in Sliding mode is
 * resized directly from its Dock side. Otherwise the splitter's layout node grows the Hi or Lo
 * node, and AdjustUp walks the parent chain, shrinking, pinning or growing siblings through Grow,
 * Shrink and Adjust. When the root dock control has ShowPreview set, a PreviewAdorner line follows
 * the mouse during the drag and is removed when the drag completes.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using C1.WPF.Core;
using C1.CodeGeneration;
using C1.Util.Licensing;

namespace C1.WPF.Docking
{
    [C1Control]
    [TemplatePart(Name = "Root", Type = typeof(FrameworkElement))]
    [TemplateVisualState(Name = "Horizontal", GroupName = "OrientationStates")]
    [TemplateVisualState(Name = "Vertical", GroupName = "OrientationStates")]
    [C1TemplatePart(Name = "Root", Type = typeof(FrameworkElement))]
    [C1VisualState(Name = "Horizontal", GroupName = "Orientation", Condition = "Orientation == Orientation.Horizontal")]
    [C1VisualState(Name = "Vertical", GroupName = "Orientation")]
    public partial class C1DockSplitter : Control, IComponent, IDisposable
    {
        /// <summary>
        /// Tab control the splitter belongs to. Its DockMode chooses between the direct resize and
        /// the tree walk, and its Dock side picks the preview axis. It is also the starting point
        /// for C1DockControl.GetRoot.
        /// </summary>
        internal C1DockTabControl TabControl
        {
            get
            {
                return _tabControl;
            }
            set
            {
                _tabControl = value;
            }
        }

        LeafNode horizontalNode;
        internal LeafNode HorizontalNode
        {
            get => horizontalNode;
            set => horizontalNode = value;
        }
        LeafNode verticalNode;
        internal LeafNode VerticalNode
        {
            get => verticalNode;
            set => verticalNode = value;
        }
        /// <summary>
        /// Lo and Hi are the nodes UpdateTabSpiliter grows first: Lo when the pointer moves in the
        /// positive direction, Hi when it moves in the negative one.
        /// </summary>
        Node lo;
        internal Node Lo
        {
            get => lo;
            set => lo = value;
        }
        Node hi;
        internal Node Hi
        {
            get => hi;
            set => hi = value;
        }
        C1DockTabControl _tabControl;
        /// <summary>
        /// Pointer coordinate along the Orientation axis, relative to the splitter, captured at
        /// drag start; every later growth is measured from it.
        /// </summary>
        double grabPosition;
        /// <summary>
        /// The adorner is created on a preview drag and set back to null on completion, so each
        /// preview drag adds a fresh one; the adorner layer is kept once found.
        /// </summary>
        PreviewAdorner Preview;
        AdornerLayer DockControlAdornerLayer;

        /// <summary>
        /// Records the grab offset. Only when the root dock control shows previews does it look up
        /// its adorner layer (once) and add a PreviewAdorner if none is attached.
        /// </summary>
        private void DragStarted(object sender, C1DragStartedEventArgs e)
        {
            this.grabPosition = Isotropy.GetCoordinate(this.Orientation, ((GaldaZoEventArgs)e).GetPosition(this));

            C1DockControl dockControl = C1DockControl.GetRoot(TabControl);
            if (dockControl != null && dockControl.ShowPreview)
            {
                if (DockControlAdornerLayer == null)
                {
                    DockControlAdornerLayer = AdornerLayer.GetAdornerLayer(dockControl);
                }
                if (Preview == null)
                {
                    Preview = new PreviewAdorner(dockControl);
                    DockControlAdornerLayer.Add(Preview);
                }
            }
        }

        /// <summary>
        /// Turns the pointer's travel since the grab into sizes. Example: grabPosition 4 and a
        /// current coordinate of 24 give growth 20.
        /// </summary>
        void UpdateTabSpiliter(C1DragEventArgs e)
        {
            double growth = Isotropy.GetCoordinate(Orientation, e.GetPosition(this)) - grabPosition;

            // A sliding tab control is sized on its own: Left and Top add growth while Right and
            // Bottom subtract it, floored at 0. For example, Dock.Right with ActualWidth 200 and
            // growth -30 gives DockWidth 230.
            if (TabControl != null && TabControl.DockMode == DockMode.Sliding)
            {
                switch (TabControl.Dock)
                {
                    case Dock.Left:
                        TabControl.DockWidth = Math.Max(0, TabControl.ActualWidth + growth);
                        break;
                    case Dock.Top:
                        TabControl.DockHeight = Math.Max(0, TabControl.ActualHeight + growth);
                        break;
                    case Dock.Right:
                        TabControl.DockWidth = Math.Max(0, TabControl.ActualWidth - growth);
                        break;
                    case Dock.Bottom:
                        TabControl.DockHeight = Math.Max(0, TabControl.ActualHeight - growth);
                        break;
                }
            }
            else
            {
                LeafNode node = Isotropy.GetNode(this.Orientation, this);

                Heading winner, loser;
                Node winnerChild;
                // Negative growth makes Hi the winner, capped by node.MaxGrowthLo; positive growth
                // makes Lo the winner, capped by node.MaxGrowthHi. The amount becomes non-negative
                // here, so direction is carried only by winner and loser. E.g. growth -50 with
                // MaxGrowthLo 30 grows Hi by 30.
                if (growth < 0)
                {
                    winner = Heading.Hi;
                    loser = Heading.Lo;
                    winnerChild = Hi;
                    growth = Math.Min(-growth, node.MaxGrowthLo);
                }
                else
                {
                    winner = Heading.Lo;
                    loser = Heading.Hi;
                    winnerChild = Lo;
                    growth = Math.Min(growth, node.MaxGrowthHi);
                }

                // Returns early when the pointer has not moved or the cap leaves no room, so no
                // DockWidth or DockHeight is touched.
                if (growth == 0)
                    return;

                // The winner grows first, then AdjustUp carries the same amount up the tree so
                // siblings at each level give up, keep or take space.
                Grow(winnerChild, growth, winner);
                AdjustUp(winner, loser, winnerChild, growth);
            }
        }

        /// <summary>
        /// Sizes are applied on every delta whether or not a preview is shown; the preview line is
        /// then moved to the mouse.
        /// </summary>
        private void DragDelta(object sender, C1DragDeltaEventArgs e)
        {
            C1DockControl dockControl = C1DockControl.GetRoot(TabControl);
            UpdateTabSpiliter(e);
            if (dockControl != null && dockControl.ShowPreview)
            {
                ShowPreview(dockControl);
            }
        }

        void ShowPreview(C1DockControl dockControl)
        {
            if (Preview != null && DockControlAdornerLayer != null)
            {
                // Left/Right docking moves the line along X, Top/Bottom along Y. The position is
                // the mouse relative to the dock control, clamped between 0 and its inner size.
                // E.g. ActualWidth 500, 1-pixel left and right borders and mouse X 510 give Left
                // 498.
                if (TabControl.Dock == Dock.Left || TabControl.Dock == Dock.Right)
                {
                    Preview.IsHorizontal = true;
                    Preview.Left = Math.Min(Mouse.GetPosition(dockControl).X, dockControl.ActualWidth - dockControl.BorderThickness.Left - dockControl.BorderThickness.Right);
                    Preview.Left = Math.Max(Preview.Left, 0);
                }
                else
                {
                    Preview.IsHorizontal = false;
                    Preview.Top = Math.Min(Mouse.GetPosition(dockControl).Y, dockControl.ActualHeight - dockControl.BorderThickness.Top - dockControl.BorderThickness.Bottom);
                    Preview.Top = Math.Max(Preview.Top, 0);
                }
                // Asks the adorner layer to refresh so the moved line is drawn.
                DockControlAdornerLayer.Update();
            }
        }

        /// <summary>
        /// Only in preview mode: the adorner is detached and cleared so the next drag creates a new
        /// one, and the final position is applied once more through UpdateTabSpiliter.
        /// </summary>
        private void DragCompleted(object sender, C1DragCompletedEventArgs e)
        {
            C1DockControl dockControl = C1DockControl.GetRoot(TabControl);
            if (dockControl != null && dockControl.ShowPreview)
            {
                if (DockControlAdornerLayer != null && Preview != null)
                {
                    DockControlAdornerLayer.Remove(Preview);
                    Preview = null;
                }
                UpdateTabSpiliter(e);
            }
        }

        /// <summary>
        /// Climbs from winnerChild to the root, handling the winner's sibling at each level. In a
        /// SeqNode, a sibling on the loser side shrinks by at most its length minus its splitter
        /// length, and that amount leaves growth. A sibling on the winner side is pinned at its
        /// current size with a zero Grow. In any other parent, a sibling holding tab controls grows
        /// by the same amount. The loop ends at a node with no parent.
        /// </summary>
        static void AdjustUp(Heading winner, Heading loser, Node winnerChild, double growth)
        {
            for (; ; )
            {
                ParentNode parent = winnerChild.Parent;
                if (parent == null)
                    return;

                Node loserChild = parent.Lo;
                if (loserChild == winnerChild)
                    loserChild = parent.Hi;

                if (parent is SeqNode)
                {
                    if (loserChild == Isotropy.GetChild(loser, parent))
                    {
                        Node child = loserChild;
                        // E.g. growth 50, sibling length 40, splitter length 5: shrinkage is 35,
                        // leaving 15 for higher levels.
                        double shrinkage = Math.Min(growth, child.ActualLength - child.ActualSplitterLength);
                        Shrink(child, shrinkage, winner);
                        growth -= shrinkage;
                    }
                    else
                    {
                        Grow(loserChild, 0, winner);
                    }
                }
                else
                {
                    if (loserChild.TabControlCount > 0)
                    {
                        Grow(loserChild, growth, winner);
                    }
                }

                winnerChild = parent;
            }
        }

        /// <summary>
        /// Writes ActualLength + delta to DockHeight when the leaf is its tab control's
        /// VerticalNode, or to DockWidth when it is the HorizontalNode. A leaf with no tab control,
        /// or matching neither, is left alone. A delta of 0 fixes the current size.
        /// </summary>
        static void Adjust(LeafNode node, double delta)
        {
            if (node.TabControl != null)
            {
                double length = node.ActualLength + delta;
                if (node == node.TabControl.VerticalNode)
                {
                    node.TabControl.DockHeight = length;
                }
                else if (node == node.TabControl.HorizontalNode)
                {
                    node.TabControl.DockWidth = length;
                }
            }
        }

        /// <summary>
        /// Distributes growth down a subtree. In a SeqNode only one child changes size. If the
        /// child opposite constant holds tab controls, it takes delta and the constant-side child
        /// is pinned with 0; otherwise the constant-side child takes delta. In other parents, each
        /// child holding tab controls receives the full delta.
        /// </summary>
        static void Grow(Node node, double delta, Heading constant)
        {
            if (node is LeafNode)
            {
                Adjust((LeafNode)node, delta);
            }
            else
            {
                ParentNode parent = (ParentNode)node;
                if (parent is SeqNode)
                {
                    Node childConst = Isotropy.GetChild(constant, parent);
                    Node childGrow = Isotropy.GetChild(Isotropy.GetOpposite(constant), parent);
                    if (childGrow.TabControlCount > 0)
                    {
                        Grow(childConst, 0, constant);
                        Grow(childGrow, delta, constant);
                    }
                    else
                    {
                        Grow(childConst, delta, constant);
                    }
                }
                else
                {
                    if (parent.Lo.TabControlCount > 0)
                    {
                        Grow(parent.Lo, delta, constant);
                    }
                    if (parent.Hi.TabControlCount > 0)
                    {
                        Grow(parent.Hi, delta, constant);
                    }
                }
            }
        }

        /// <summary>
        /// Removes delta from a subtree. In a SeqNode the child on the loser side gives up as much
        /// as it can, down to its splitter length, and the other child gives the rest. E.g. delta
        /// 50, loser-side length 40 and splitter 5 split into 35 and 15. In other parents, each
        /// child with tab controls shrinks by the full delta.
        /// </summary>
        static void Shrink(Node node, double delta, Heading loser)
        {
            if (node is LeafNode)
            {
                Adjust((LeafNode)node, -delta);
            }
            else
            {
                ParentNode parent = (ParentNode)node;
                if (parent is SeqNode)
                {
                    Node childLose = Isotropy.GetChild(loser, parent);
                    Node childWin = Isotropy.GetChild(Isotropy.GetOpposite(loser), parent);
                    double d = Math.Min(delta, childLose.ActualLength - childLose.ActualSplitterLength);
                    Shrink(childLose, d, loser);
                    Shrink(childWin, delta - d, loser);
                }
                else
                {
                    if (parent.Lo.TabControlCount > 0)
                    {
                        Shrink(parent.Lo, delta, loser);
                    }
                    if (parent.Hi.TabControlCount > 0)
                    {
                        Shrink(parent.Hi, delta, loser);
                    }
                }
            }
        }
    }

    partial class C1DockSplitter
    {
        #region fields

        [C1DependencyProperty]
        private Orientation _orientation;

        /// <summary>
        /// Template part named Root; the drag helper is attached to it in InitializeUI.
        /// </summary>
        private FrameworkElement _elementRoot;

        #endregion fields

        #region dependency properties

        /// <summary>
        /// DependencyProperty for <see cref="Orientation"/> property.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
            DependencyPropertyEx.Register<C1DockSplitter, Orientation>(nameof(Orientation),
                Orientation.Horizontal,
                propertyChanged: (c, o, n) =>
                {
                });

        #endregion dependency properties

        #region ctors

        static C1DockSplitter()
        {

            // Points DefaultStyleKey at this type so the control takes the style defined for
            // C1DockSplitter.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1DockSplitter), new FrameworkPropertyMetadata(typeof(C1DockSplitter)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1DockSplitter"/> class.
        /// </summary>
        public C1DockSplitter()
        {
            // The theme is resolved for this control here and released again in Dispose.
            this.Theme = ThemeEx.ForContext(this);

            LicenseHelper.Validate(typeof(C1DockSplitter), this);

            InitializeModel();
        }

        #endregion ctors

        #region properties

        private bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }

        #endregion properties

        #region event handlers

        /// <summary>
        /// Apply the template and setup the template (see <see cref="System.Windows.FrameworkElement.OnApplyTemplate"/>).
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            this.IsUIInitialized = true;

            this._elementRoot = this.GetTemplateChild("Root") as FrameworkElement;

            // The visual state is set without transitions when the template is applied.
            this.ChangeVisualStateOrientation(false);

            // Drag handling is wired only after Root is known, since the helper is built on that
            // element.
            this.InitializeUI();
        }

        #endregion event handlers

        #region IDisposable implementation

        /// <summary>
        /// Gets a value whether the control is already disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets or sets the site of the component.
        /// </summary>
        public ISite Site { get; set; }

        /// <summary>
        /// Exposes the component to disposed window event.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Disposes the object.
        /// </summary>
        public void Dispose()
        {
            if (this.IsUIInitialized)
            {
                this.IsUIInitialized = false;
            }


            this.Theme?.Dispose();
            this.Theme = null;

            // IsDisposed is set before Disposed is raised, so handlers already see the control as
            // disposed.
            this.IsDisposed = true;

            Disposed?.Invoke(this, new EventArgs());
        }

        #endregion IDisposable implementation

        #region initialization

        private void InitializeModel()
        {
            // Keeps the splitter out of keyboard Tab navigation; it is driven only by dragging.
            this.IsTabStop = false;
        }

        private void InitializeUI()
        {
            // A new drag helper and Loaded handler are set up each time the template is applied.
            C1DragHelper _dragHelper = new C1DragHelper(this._elementRoot, C1DragHelperMode.TranslateX | C1DragHelperMode.TranslateY);
            _dragHelper.DragStarted += DragStarted;
            _dragHelper.DragDelta += DragDelta;
            _dragHelper.DragCompleted += DragCompleted;
            // On load, a splitter that got no width is collapsed unless its tab control is in
            // Sliding mode; with Sliding mode it is always made visible.
            this.Loaded += (s, e) =>
            {
                if (this.ActualWidth <= 0)
                {
                    if (this.TabControl != null && this.TabControl.DockMode != DockMode.Sliding)
                    {
                        this.Visibility = Visibility.Collapsed;
                    }
                }
                if (this.TabControl != null && this.TabControl.DockMode == DockMode.Sliding)
                {
                    this.Visibility = Visibility.Visible;
                }
            };
        }

        #endregion initialization
        #region public properties


        public Orientation Orientation
        {
            get
			{
				// Backed by OrientationProperty with default Horizontal; it selects the coordinate
				// used for drag growth and the visual state.
				return (Orientation)GetValue(OrientationProperty);
            }
			set
			{
				SetValue(OrientationProperty, value);
            }
        }

        #endregion public properties

        #region UI update

        // go to the visual state that matches the orientation.
        protected void ChangeVisualStateOrientation(bool useTransitions)
        {
            // Any value other than Horizontal maps to the Vertical state, matching the
            // OrientationStates group declared on the class.
            if (this.Orientation == System.Windows.Controls.Orientation.Horizontal)
            {
                VisualStateManagerEx.GoToState(this, "Horizontal", useTransitions);
            }
            else
            {
                VisualStateManagerEx.GoToState(this, "Vertical", useTransitions);
            }
        }

        #endregion
    }
}
