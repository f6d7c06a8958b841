using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Shapes;
using System.Windows.Automation.Peers;
using C1.CodeGeneration;
using C1.Util.Licensing;
namespace C1.WPF.TabControl
{
	#region ** Control
	/// <summary>
	/// Represents a presenter used inside a C1TabItem control.
	/// </summary>
	[C1Control(GenerateCommonApi = true)]
	[C1VisualState(Name = "LeftTabStripPlacement", GroupName = "TabStripPlacement", Condition = "TabStripPlacement == Dock.Left")]
	[C1VisualState(Name = "TopTabStripPlacement", GroupName = "TabStripPlacement", Condition = "TabStripPlacement == Dock.Top")]
	[C1VisualState(Name = "RightTabStripPlacement", GroupName = "TabStripPlacement", Condition = "TabStripPlacement == Dock.Right")]
	[C1VisualState(Name = "BottomTabStripPlacement", GroupName = "TabStripPlacement", Condition = "TabStripPlacement == Dock.Bottom")]
	[
	TemplateVisualState(Name = "Normal", GroupName = "CommonStates"),
	TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates"),
	TemplateVisualState(Name = "Focused", GroupName = "CommonStates"),
	TemplateVisualState(Name = "Disabled", GroupName = "CommonStates"),
	TemplateVisualState(Name = "LeftTabStripPlacement", GroupName = "TabStripPlacementStates"),
	TemplateVisualState(Name = "TopTabStripPlacement", GroupName = "TabStripPlacementStates"),
	TemplateVisualState(Name = "RightTabStripPlacement", GroupName = "TabStripPlacementStates"),
	TemplateVisualState(Name = "BottomTabStripPlacement", GroupName = "TabStripPlacementStates")
	]
	public class C1TabItemPresenter : Core.C1ContentControl
	{
		private Core.C1LayoutTransformer _elementOuterTransformer;
		private Core.C1LayoutTransformer _elementInnerTransformer;
		[C1DependencyProperty]
		private C1TabItemShape _tabShape;
		[C1DependencyProperty]
		private Brush _mouseOverBrush;
		[C1DependencyProperty]
		private Brush _pressedBrush;
		[C1DependencyProperty]
		private Dock _tabStripPlacement = Dock.Top;

		static C1TabItemPresenter()
		{
			RotationAngleProperty = DependencyProperty.Register("RotationAngle", typeof(int),
				typeof(C1TabItemPresenter), new PropertyMetadata(0, RotationAnglePropertyChanged));
			TabShapeProperty =
				Core.DependencyPropertyEx.Register<C1TabItemPresenter, C1TabItemShape>("TabShape", C1TabItemShape.Rectangle, null,
				(c, o, n) => { }, null);
			TabStripPlacementProperty =
				Core.DependencyPropertyEx.Register<C1TabItemPresenter, Dock>("TabStripPlacement", Dock.Top, null,
				(c, o, n) => c.OnTabStripPlacementChanged(), null);
			MouseOverBrushProperty =
				Core.DependencyPropertyEx.Register<C1TabItemPresenter, Brush>("MouseOverBrush", null, null,
				(c, o, n) => { }, null);
			PressedBrushProperty =
				Core.DependencyPropertyEx.Register<C1TabItemPresenter, Brush>("PressedBrush", null, null,
				(c, o, n) => { }, null);
			DefaultStyleKeyProperty.OverrideMetadata(typeof(C1TabItemPresenter), new FrameworkPropertyMetadata(typeof(C1TabItemPresenter)));
		}

		/// <summary>
		/// Identifies the <see cref="RotationAngle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty RotationAngleProperty;

		/// <summary>
		/// Identifies the <see cref="TabShape"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TabShapeProperty;

		/// <summary>
		/// Identifies the <see cref="TabStripPlacement"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TabStripPlacementProperty;

		/// <summary>
		/// Identifies the <see cref="MouseOverBrush"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MouseOverBrushProperty;

		/// <summary>
		/// Identifies the <see cref="PressedBrush"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty PressedBrushProperty;

		/// <summary>
		/// Gets or sets the number of Degree that the text and image will be rotated.
		/// </summary>
		public int RotationAngle
		{
			get
			{
				return (int)GetValue(RotationAngleProperty);
			}
			set
			{
				SetValue(RotationAngleProperty, value);
			}
		}

		// RotationAngle changed.
		private static void RotationAnglePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var tab = d as C1TabItemPresenter;
			tab.RotateTabContent();
		}

		// changed rotation angle of each text and image.
		private void RotateTabContent()
		{
			if (_elementOuterTransformer == null || _elementInnerTransformer == null)
			{
				ApplyTemplate();

				_elementOuterTransformer = this.GetTemplateChild("OuterTransformer") as Core.C1LayoutTransformer;
				_elementInnerTransformer = this.GetTemplateChild("InnerTransformer") as Core.C1LayoutTransformer;
			}

			if (_elementOuterTransformer != null)
			{
				TransformGroup group = new TransformGroup();
				if (TabStripPlacement == Dock.Left || TabStripPlacement == Dock.Bottom)
					group.Children.Add(new ScaleTransform() { ScaleY = -1 });
				group.Children.Add(new RotateTransform(RotationAngle));
				_elementOuterTransformer.LayoutTransform = group;
			}

			if (_elementInnerTransformer!= null)
			{
				if (TabStripPlacement == Dock.Left || TabStripPlacement == Dock.Bottom)
					_elementInnerTransformer.LayoutTransform = new ScaleTransform() { ScaleY = -1 };
				else
					_elementInnerTransformer.LayoutTransform = null;
			}
		}

		private bool IsUIInitialized { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="C1TabItemPresenter"/> class.
		/// </summary>
		public C1TabItemPresenter()
		{
			LicenseHelper.Validate(typeof(C1TabItemPresenter), this);
			IsEnabledChanged += ((s, e) => ChangeVisualStateCommon(true));
			MouseEnter += ((s, e) => ChangeVisualStateCommon(true));
			MouseLeave += ((s, e) => ChangeVisualStateCommon(true));
			GotFocus += (s, e) => { IsFocused = true; ChangeVisualStateCommon(true); };
			LostFocus += (s, e) => { IsFocused = false; ChangeVisualStateCommon(true); };
		}

		/// <summary>
		/// Called once all the visual elements have been instantiated from template and added
		/// to the visual tree.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			IsUIInitialized = true;
			ChangeVisualStateCommon(false);
			ChangeVisualStateTabStripPlacement(false);
		}

		/// <summary>
		/// Clear all reference when <see cref="C1TabItemPresenter"/> is disposed.
		/// </summary>
		/// <param name="disposing">Value indicates whether the method is called from given override</param>
		protected override void Dispose(bool disposing)
		{
			if (!IsDisposed)
			{
				if (disposing && IsUIInitialized)
				{
					IsUIInitialized = false;
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Gets whether the presenter has the focus.
		/// </summary>
		public bool IsFocused { get; private set; }

        /// <summary>
        /// Gets or sets the shape of the tab.
        /// </summary>
        public C1TabItemShape TabShape
		{
			get
			{
				return (C1TabItemShape)GetValue(TabShapeProperty);
			}
			set
			{
				SetValue(TabShapeProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the side on which the tab strip is placed.
		/// </summary>
		public Dock TabStripPlacement
		{
			get
			{
				return (Dock)GetValue(TabStripPlacementProperty);
			}
			set
			{
				SetValue(TabStripPlacementProperty, value);
			}
		}

		private void OnTabStripPlacementChanged()
		{
			RotateTabContent();
			ChangeVisualStateTabStripPlacement(true);
		}

		/// <summary>
		/// Gets or sets the <see cref="Brush"/> that highlights the inner border when mouse is over.
		/// </summary>
		public Brush MouseOverBrush
		{
			get
			{
				return (Brush)GetValue(MouseOverBrushProperty);
			}
			set
			{
				SetValue(MouseOverBrushProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="Brush"/> that highlights the inner border when mouse clicking.
		/// </summary>
		public Brush PressedBrush
		{
			get
			{
				return (Brush)GetValue(PressedBrushProperty);
			}
			set
			{
				SetValue(PressedBrushProperty, value);
			}
		}

		/// <summary>
		/// Change to the correct visual state for the <see cref="C1TabItemPresenter"/> control.
		/// </summary>
		/// <param name="useTransitions">
		/// true to use transitions when updating the visual state, false to
		/// snap directly to the new visual state.
		/// </param>
		protected void ChangeVisualStateCommon(bool useTransitions)
		{
			// decide which storyboard use
			if (IsEnabled == false)
			{
				Core.VisualStateManagerEx.GoToState(this, "Disabled", useTransitions);
			}
			else if (IsFocused)
			{
				Core.VisualStateManagerEx.GoToState(this, "Focused", useTransitions);
            }
			else if (IsMouseOver)
			{
				Core.VisualStateManagerEx.GoToState(this, "MouseOver", useTransitions);
			}
			else
			{
				Core.VisualStateManagerEx.GoToState(this, "Normal", useTransitions);
			}
		}

		/// <summary>
		/// Change to the correct visual state for the <see cref="C1TabItemPresenter"/> control.
		/// </summary>
		/// <param name="useTransitions">
		/// true to use transitions when updating the visual state, false to
		/// snap directly to the new visual state.
		/// </param>
		protected void ChangeVisualStateTabStripPlacement(bool useTransitions)
		{
			if (TabStripPlacement == Dock.Left)
			{
				Core.VisualStateManagerEx.GoToState(this, "LeftTabStripPlacement", useTransitions);
			}
			else if (TabStripPlacement == Dock.Top)
			{
				Core.VisualStateManagerEx.GoToState(this, "TopTabStripPlacement", useTransitions);
			}
			else if (TabStripPlacement == Dock.Right)
			{
				Core.VisualStateManagerEx.GoToState(this, "RightTabStripPlacement", useTransitions);
			}
			else if (TabStripPlacement == Dock.Bottom)
			{
				Core.VisualStateManagerEx.GoToState(this, "BottomTabStripPlacement", useTransitions);
			}
		}
	}
	#endregion
}
