using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
namespace C1.WPF
{
	partial class C1TabControl
	{
		#region ShowSingleTab

		/// <summary>
		/// Gets or sets a value indicating whether a single tab item is displayed on the <see cref="C1TabControl"/>.
		/// This is a dependency property.
		/// </summary>
		public bool ShowSingleTab
		{
			// When false, the tab strip is hidden while there is at most one item (see
			// UpdateShowTabs).
			get { return (bool)GetValue(ShowSingleTabProperty); }
			set { SetValue(ShowSingleTabProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="ShowSingleTab"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowSingleTabProperty = DependencyProperty.Register("ShowSingleTab", typeof(bool), typeof(C1TabControl), new PropertyMetadata((bool)true, new PropertyChangedCallback(OnShowSingleTabPropertyChanged)));

		/// <summary>
		/// ShowSingleTabProperty property changed handler.
		/// </summary>
		/// <param name="d">C1TabControl that changed its ShowSingleTab.</param>
		/// <param name="e">DependencyPropertyChangedEventArgs.</param>
		private static void OnShowSingleTabPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1TabControl c1TabControl = d as C1TabControl;
			System.Diagnostics.Debug.Assert(c1TabControl != null);
			bool oldValue = (bool)e.OldValue;
			c1TabControl.OnShowSingleTabChanged(oldValue);
		}
		#endregion

		#region TabStripPlacement

		/// <summary>
		/// Gets or sets the position of tabs relative to the displayed items. This
		/// property allows users to display the tabs along the top, bottom, right, 
		/// or left side of the control.
		/// This is a dependency property.
		/// </summary>
		public Dock TabStripPlacement
		{
			get { return (Dock)GetValue(TabStripPlacementProperty); }
			set { SetValue(TabStripPlacementProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="TabStripPlacement"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TabStripPlacementProperty = DependencyProperty.Register("TabStripPlacement", typeof(Dock), typeof(C1TabControl), new PropertyMetadata(Dock.Bottom, new PropertyChangedCallback(OnTabStripPlacementPropertyChanged)));

		/// <summary>
		/// TabStripPlacement property changed handler.
		/// </summary>
		/// <param name="d">C1TabControl that changed its TabStripPlacement.</param>
		/// <param name="e">DependencyPropertyChangedEventArgs.</param>
		private static void OnTabStripPlacementPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1TabControl c1TabControl = d as C1TabControl;
			System.Diagnostics.Debug.Assert(c1TabControl != null);
			Dock oldValue = (Dock)e.OldValue;
			c1TabControl.OnTabStripPlacementChanged(oldValue);
		}
		#endregion

		#region TabStripOverlap
		/// <summary>
		/// Gets or sets the distance of the tabs within the TabPanel.
		/// This is a dependency property.
		/// </summary>
		public int TabStripOverlap
		{
			get { return (int)GetValue(TabStripOverlapProperty); }
			set { SetValue(TabStripOverlapProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="TabStripOverlap"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TabStripOverlapProperty = DependencyProperty.Register("TabStripOverlap", typeof(int), typeof(C1TabControl), new PropertyMetadata(2));
		#endregion

		#region TabStripOverlapDirection
		/// <summary>
		/// Gets or sets the direction of the tabs is overlapped with in the TabPanel.
		/// This is a dependency property.
		/// </summary>
		public C1TabPanelOverlapDirection TabStripOverlapDirection
		{
			get { return (C1TabPanelOverlapDirection)GetValue(TabStripOverlapDirectionProperty); }
			set { SetValue(TabStripOverlapDirectionProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="TabStripOverlapDirection"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TabStripOverlapDirectionProperty = DependencyProperty.Register("TabStripOverlapDirection", typeof(C1TabPanelOverlapDirection), typeof(C1TabControl), new PropertyMetadata(C1TabPanelOverlapDirection.Right));
		#endregion

		#region TabItemShape

		/// <summary>
		/// Gets or sets the shape of each tab item's headers.
		/// This is a dependency property.
		/// </summary>
		public C1TabItemShape TabItemShape
		{
			get { return (C1TabItemShape)GetValue(TabItemShapeProperty); }
			set { SetValue(TabItemShapeProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="TabItemShape"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TabItemShapeProperty = DependencyProperty.Register("TabItemShape", typeof(C1TabItemShape), typeof(C1TabControl), new PropertyMetadata(C1TabItemShape.Rectangle, new PropertyChangedCallback(OnTabItemShapePropertyChanged)));

		/// <summary>
		/// TabItemShape property changed handler.
		/// </summary>
		/// <param name="d">C1TabControl that changed its TabItemShape.</param>
		/// <param name="e">DependencyPropertyChangedEventArgs.</param>
		private static void OnTabItemShapePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1TabControl c1TabControl = d as C1TabControl;
			System.Diagnostics.Debug.Assert(c1TabControl != null);
			C1TabItemShape oldValue = (C1TabItemShape)e.OldValue;
			c1TabControl.OnTabItemShapeChanged(oldValue);
			// The shape visual state is changed after the change hook, with transitions.
			c1TabControl.ChangeVisualStateShape(true);
		}
		#endregion

		#region TabItemClose

		/// <summary>
		/// Gets or sets the option controlling the close button of each item.
		/// This is a dependency property.
		/// </summary>
		public C1TabItemCloseOptions TabItemClose
		{
			get { return (C1TabItemCloseOptions)GetValue(TabItemCloseProperty); }
			set { SetValue(TabItemCloseProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="TabItemClose"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TabItemCloseProperty = DependencyProperty.Register("TabItemClose", typeof(C1TabItemCloseOptions), typeof(C1TabControl), new PropertyMetadata(C1TabItemCloseOptions.None, new PropertyChangedCallback(OnTabItemClosePropertyChanged)));

		/// <summary>
		/// TabItemClose property changed handler.
		/// </summary>
		/// <param name="d">C1TabControl that changed its TabItemClose.</param>
		/// <param name="e">DependencyPropertyChangedEventArgs.</param>
		private static void OnTabItemClosePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1TabControl c1TabControl = d as C1TabControl;
			System.Diagnostics.Debug.Assert(c1TabControl != null);
			C1TabItemCloseOptions oldValue = (C1TabItemCloseOptions)e.OldValue;
			c1TabControl.OnTabItemCloseChanged(oldValue);
		}
		#endregion

		#region ItemContainerStyle

		/// <summary>
		/// Gets or sets a style that contains a set of Setter property/value pairs.
		/// This is a dependency property.
		/// </summary>
		public Style ItemContainerStyle
		{
			get { return (Style)GetValue(ItemContainerStyleProperty); }
			set { SetValue(ItemContainerStyleProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="ItemContainerStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ItemContainerStyleProperty = DependencyProperty.Register("ItemContainerStyle", typeof(Style), typeof(C1TabControl), new PropertyMetadata(new PropertyChangedCallback(OnItemContainerStylePropertyChanged)));

		/// <summary>
		/// ItemContainerStyle property changed handler.
		/// </summary>
		/// <param name="d">C1TabControl that changed its ItemContainerStyle.</param>
		/// <param name="e">DependencyPropertyChangedEventArgs.</param>
		private static void OnItemContainerStylePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1TabControl c1TabControl = d as C1TabControl;
			System.Diagnostics.Debug.Assert(c1TabControl != null);
			Style oldValue = (Style)e.OldValue;
			c1TabControl.OnItemContainerStyleChanged(oldValue);
		}
		#endregion

		#region TabStripMenuVisibility

		/// <summary>
		/// Gets or sets a value indicating whether a drop-down menu is able to select the tabs which are not visible.
		/// This is a dependency property.
		/// </summary>
		public Visibility TabStripMenuVisibility
		{
			get { return (Visibility)GetValue(TabStripMenuVisibilityProperty); }
			set { SetValue(TabStripMenuVisibilityProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="TabStripMenuVisibility"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TabStripMenuVisibilityProperty = DependencyProperty.Register("TabStripMenuVisibility", typeof(Visibility), typeof(C1TabControl), new PropertyMetadata(Visibility.Collapsed, new PropertyChangedCallback(OnTabStripMenuVisibilityPropertyChanged)));

		/// <summary>
		/// TabStripMenuVisibility property changed handler.
		/// </summary>
		/// <param name="d">C1TabControl that changed its TabStripMenuVisibility.</param>
		/// <param name="e">DependencyPropertyChangedEventArgs.</param>
		private static void OnTabStripMenuVisibilityPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1TabControl c1TabControl = d as C1TabControl;
			System.Diagnostics.Debug.Assert(c1TabControl != null);
			Visibility oldValue = (Visibility)e.OldValue;
			c1TabControl.OnTabStripMenuVisibilityChanged(oldValue);
		}
		#endregion

		#region CanUserReorder

		/// <summary>
		/// Gets or sets value indicating whether the items of the C1TabControl can be manually reordered or not.
		/// This is a dependency property.
		/// </summary>
		public bool CanUserReorder
		{
			get { return (bool)GetValue(CanUserReorderProperty); }
			set { SetValue(CanUserReorderProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="CanUserReorder"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CanUserReorderProperty = DependencyProperty.Register("CanUserReorder", typeof(bool), typeof(C1TabControl), new PropertyMetadata((bool)true));
		#endregion

		#region UpdateSourceCollection

		/// <summary>
		/// Gets or sets a value indicating whether the change should affect the source collection when
		/// the user reorders the items using the mouse pointer or when the user closes an item.
		/// This is a dependency property.
		/// </summary>
		public bool UpdateSourceCollection
		{
			get { return (bool)GetValue(UpdateSourceCollectionProperty); }
			set { SetValue(UpdateSourceCollectionProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="UpdateSourceCollection"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty UpdateSourceCollectionProperty = DependencyProperty.Register("UpdateSourceCollection", typeof(bool), typeof(C1TabControl), new PropertyMetadata((bool)true));
		#endregion

		#region TabStripHorizontalAlignment

		/// <summary>
		/// Gets or Sets the <see cref="HorizontalAlignment" /> characteristics that should be applied to the <see cref="TabStrip"/> when it is presented within the control container.
		/// This is a dependency property.
		/// </summary>.  
		public HorizontalAlignment TabStripHorizontalAlignment
		{
			get { return (HorizontalAlignment)GetValue(TabStripHorizontalAlignmentProperty); }
			set { SetValue(TabStripHorizontalAlignmentProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="TabStripHorizontalAlignment"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TabStripHorizontalAlignmentProperty = DependencyProperty.Register("TabStripHorizontalAlignment", typeof(HorizontalAlignment), typeof(C1TabControl), new PropertyMetadata(HorizontalAlignment.Left));
		#endregion

		#region TabStripVerticalAlignment

		/// <summary>
		/// Gets or Sets the <see cref="VerticalAlignment" /> characteristics that are applied to the <see cref="TabStrip"/> when it is presented within the control container.
		/// This is a dependency property.
		/// </summary>.  
		public VerticalAlignment TabStripVerticalAlignment
		{
			get { return (VerticalAlignment)GetValue(TabStripVerticalAlignmentProperty); }
			set { SetValue(TabStripVerticalAlignmentProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="TabStripVerticalAlignment"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TabStripVerticalAlignmentProperty = DependencyProperty.Register("TabStripVerticalAlignment", typeof(VerticalAlignment), typeof(C1TabControl), new PropertyMetadata(VerticalAlignment.Top));
		#endregion


		#region ContentTemplate
		/// <summary>
		/// Gets or sets the <see cref="DataTemplate" /> for the content of the selected <see cref="C1TabItem" />.
		/// This is a dependency property.
		/// </summary>
		public DataTemplate ContentTemplate
		{
			get { return (DataTemplate)GetValue(ContentTemplateProperty); }
			set { SetValue(ContentTemplateProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="ContentTemplate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ContentTemplateProperty = DependencyProperty.Register("ContentTemplate", typeof(DataTemplate), typeof(C1TabControl), null);
		#endregion

		#region UnselectedContentMode

		/// <summary>
		/// Gets or sets a value that indicates how an unselected and visible ItemPresenter will react to a change in the
		/// selected item 
		/// This is a dependency property.
		/// </summary>
		/// <returns>Returns <see cref="C1.WPF.UnselectedContentMode.Default"/> by default.</returns>
		public UnselectedContentMode UnselectedContentMode
		{
			get
			{
				return (UnselectedContentMode)GetValue(UnselectedContentModeProperty);
			}
			set
			{
				SetValue(UnselectedContentModeProperty, value);
			}
		}

		/// <summary>
		/// Identifies the <see cref="UnselectedContentMode"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty UnselectedContentModeProperty = DependencyProperty.Register("UnselectedContentMode", typeof(UnselectedContentMode), typeof(C1TabControl), new PropertyMetadata(UnselectedContentMode.Default));
		#endregion

		#region Visual state properties

		#region IsMouseOverChanged
		/// <summary>
		/// Occurs when the IsMouseOver property changed.
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs<bool>> IsMouseOverChanged;

		private static void OnIsMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1TabControl control = d as C1TabControl;
			System.Diagnostics.Debug.Assert(control != null);
			// _throwIsMouseOverChanged can suppress the event, but the visual state is still
			// updated.
			if (control.IsMouseOverChanged != null && control._throwIsMouseOverChanged)
			{
				control.IsMouseOverChanged(control, new PropertyChangedEventArgs<bool>()
				{
					OldValue = (bool)e.OldValue,
					NewValue = (bool)e.NewValue
				});
			}
			control.ChangeVisualStateCommon(true);
		}

		/// <summary>
		/// A no-op by default; other code may replace it to act on mouse-up before capture is
		/// released.
		/// </summary>
		internal Action InternalMouseLeftButtonUp = () => { };
		bool _throwIsMouseOverChanged = true;
		#endregion

		#region ForceMouseOver

		internal bool ForceMouseOver
		{
			get { return (bool)GetValue(ForceMouseOverProperty); }
			set { SetValue(ForceMouseOverProperty, value); }
		}
		/// <summary>
		/// Lets code force the MouseOver visual state while the pointer is not over the control.
		/// </summary>
		internal static readonly DependencyProperty ForceMouseOverProperty = DependencyProperty.Register("ForceMouseOver", typeof(bool), typeof(C1TabControl), new PropertyMetadata(new PropertyChangedCallback(OnForceMouseOverPropertyChanged)));
		private static void OnForceMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1TabControl c1TabControl = d as C1TabControl;
			System.Diagnostics.Debug.Assert(c1TabControl != null);
			c1TabControl.ChangeVisualStateCommon(true);
		}
		#endregion

		#region MouseOverBrush
		/// <summary>
		/// Gets or sets a <see cref="Brush"/> object representing the painting style used when the mouse pointer is over the <see cref="TabStrip"/> or <see cref="TabPanel"/>.
		/// This is a dependency property.
		/// </summary>
		public Brush MouseOverBrush
		{
			get { return (Brush)GetValue(MouseOverBrushProperty); }
			set { SetValue(MouseOverBrushProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="MouseOverBrush"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MouseOverBrushProperty = DependencyProperty.Register("MouseOverBrush", typeof(Brush), typeof(C1TabControl), null);
		#endregion

		#region PressedBrush
		/// <summary>
		/// Gets or sets a <see cref="Brush"/> object representing the painting style used when the pointing device button is pressed a tab header in either <see cref="TabStrip"/> or <see cref="TabPanel"/>.
		/// This is a dependency property.
		/// </summary>
		public Brush PressedBrush
		{
			get { return (Brush)GetValue(PressedBrushProperty); }
			set { SetValue(PressedBrushProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="PressedBrush"/> dependency property
		/// </summary>
		public static readonly DependencyProperty PressedBrushProperty = DependencyProperty.Register("PressedBrush", typeof(Brush), typeof(C1TabControl), null);
		#endregion

		#region SelectedBackground

		/// <summary>
		/// Gets or sets a <see cref="Brush"/> object representing the painting style used for the selected tab header background.
		/// This is a dependency property.
		/// </summary>
		public Brush SelectedBackground
		{
			get { return (Brush)GetValue(SelectedBackgroundProperty); }
			set { SetValue(SelectedBackgroundProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="SelectedBackground"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedBackgroundProperty = DependencyProperty.Register("SelectedBackground", typeof(Brush), typeof(C1TabControl), null);
		#endregion

		#region TabStripBackground
		
		/// <summary>
		/// Gets or sets a <see cref="Brush"/> object representing the painting style used for the background of the <see cref="TabStrip"/> and <see cref="TabPanel"/>.
		/// This is a dependency property.
		/// </summary>
		public Brush TabStripBackground
		{
			get { return (Brush)GetValue(TabStripBackgroundProperty); }
			set { SetValue(TabStripBackgroundProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="TabStripBackground"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TabStripBackgroundProperty = DependencyProperty.Register("TabStripBackground", typeof(Brush), typeof(C1TabControl), null);
		#endregion

		#region TabStripForeground

		/// <summary>
		/// Gets or sets a <see cref="Brush"/> object representing the painting style used for the text in the tab headers.
		/// This is a dependency property.
		/// </summary>
		public Brush TabStripForeground
		{
			get { return (Brush)GetValue(TabStripForegroundProperty); }
			set { SetValue(TabStripForegroundProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="TabStripForeground"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TabStripForegroundProperty = DependencyProperty.Register("TabStripForeground", typeof(Brush), typeof(C1TabControl), null);
		#endregion
		#endregion
	}
}
