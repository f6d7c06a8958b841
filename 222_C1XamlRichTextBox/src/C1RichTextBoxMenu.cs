using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using C1.Xaml.RichTextBox.Documents;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using C1.Xaml;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
    /// Represents a control that provides a context menu for the <see cref="C1RichTextBox"/> control,
    /// where a user can change the formatting of text in a viewer.
    /// </summary>
	[TemplatePart(Name = RootElementName, Type = typeof(Grid))]
    [TemplatePart(Name = ContextMenuElementName, Type = typeof(C1RadialMenu))]
    [TemplatePart(Name = ContextSelectionMenuElementName, Type = typeof(C1RadialMenu))]
    [TemplatePart(Name = TableMenuElementName, Type = typeof(C1RadialMenu))]
    [TemplatePart(Name = TableSelectionMenuElementName, Type = typeof(C1RadialMenu))]
    public class C1RichTextBoxMenu : Control, IC1ContextMenu
    {
        #region Fields

        private Point _offset = new Point();
        internal const string RootElementName = "Root";
        internal const string ContextMenuElementName = "ContextMenu";
        internal const string ContextSelectionMenuElementName = "ContextSelectionMenu";
        internal const string TableMenuElementName = "TableMenu";
        internal const string TableSelectionMenuElementName = "TableSelectionMenu";
        private C1RadialMenu DisplayMenu;

        internal Grid _elementRoot;
        internal C1RadialMenu _elementContextMenu;
        internal C1RadialMenu _elementContextSelectionMenu;
        internal C1RadialMenu _elementTableMenu;
        internal C1RadialMenu _elementTableSelectionMenu;

        #region ** dependency properties

        /// <summary>
        /// Identifies the <see cref="RichTextBox"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RichTextBoxProperty =
            DependencyProperty.Register("RichTextBox", typeof(C1RichTextBox), typeof(C1RichTextBoxMenu), new PropertyMetadata(null, new PropertyChangedCallback(OnRichTextBoxPropertyChanged)));


		/// <summary>
		/// Identifies the <see cref="Offset"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty OffsetProperty =
			DependencyProperty.Register("Offset", typeof(Point), typeof(C1RichTextBoxMenu), new PropertyMetadata(new Point(150, 0)));

		/// <summary>
  		/// Identifies the <see cref="FontFamilies"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FontFamiliesProperty =
			DependencyProperty.Register("FontFamilies", typeof(List<string>), typeof(C1RichTextBoxMenu), new PropertyMetadata(new List<string> {
				"Arial",
				"Comic Sans MS",
				"Courier New",
				"Lucida Grande",
                "Times New Roman",
				"Trebuchet MS",
				"Verdana" }));

		/// <summary>
  		/// Identifies the <see cref="AccentBrush"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty AccentBrushProperty =
			DependencyProperty.Register("AccentBrush", typeof(Brush), typeof(C1RichTextBoxMenu), null);

		/// <summary>
  		/// Identifies the <see cref="BorderBrush"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty BorderBrushProperty =
			DependencyProperty.Register("BorderBrush", typeof(Brush), typeof(C1RichTextBoxMenu), null);

        #endregion

        #endregion

        #region Overridden part

        /// <summary>
        /// Called once from the constructor, so the IsEnabled handler is attached exactly once per
        /// instance.
        /// </summary>
        private void SetCustomDefaultValues()
        {
            // Re-enabling shows the active menu again at the last offset passed to Show; disabling
            // collapses it, which also hides it through SetMenuVisibility.
            this.IsEnabledChanged += (s, e) =>
            {
                if (DisplayMenu != null)
                {
                    // A menu that was never shown has no placement target, so it is only collapsed
                    // even when the control becomes enabled.
                    if (IsEnabled && DisplayMenu.PlacementTarget != null)
                    {
                        SetMenuVisibility(DisplayMenu, Visibility.Visible);
                        DisplayMenu.Show(DisplayMenu.PlacementTarget, _offset, false);
                    }
                    else
                    {
                        SetMenuVisibility(DisplayMenu, Visibility.Collapsed);
                    }
                }
            };
            // prevent re-entrant in keyboard handling 
            this.IsTabStop = false;
        }

        /// <summary>
        /// Binds the first visual child of the template to this control so template bindings can
        /// reach FontFamilies, AccentBrush and the other properties.
        /// </summary>
        private void OnAfterApplyTemplate()
        {
            if (VisualTreeHelper.GetChildrenCount(this) > 0)
            {
                var element = VisualTreeHelper.GetChild(this, 0) as FrameworkElement;
                if (element != null)
                    element.DataContext = this;
            }
            else
            {
                // The message names the toolbar class although this is the menu control.
                throw new InvalidOperationException("C1RichTextBoxToolbar.OnApplyTemplate called with an empty template.");
            }
        }

        /// <summary>
        /// Detaches from the previous editor only when it still points at this menu, so a menu that
        /// another control has taken over is left alone.
        /// </summary>
        private void OnRichTextBoxChanged(C1RichTextBox oldRtb)
        {
            if (oldRtb != null && oldRtb.ContextMenu != null && oldRtb.ContextMenu == this)
            {
                oldRtb.ContextMenu = null;
                oldRtb.SelectionChanged -= RichTextBox_SelectionChanged;
            }

            // The reference check stops a second SelectionChanged subscription when the same
            // editor is assigned again. The plain context menu becomes the active menu until the
            // selection changes.
            if (this.RichTextBox != null && this.RichTextBox.ContextMenu != this)
            {
                this.RichTextBox.ContextMenu = this;
                this.RichTextBox.SelectionChanged += RichTextBox_SelectionChanged;
                this.DisplayMenu = _elementContextMenu;
            }
        }
        #endregion

        /// <summary>
        /// Keeps exactly one of the four radial menus visible. The checks run in order: table
        /// selection first, then a caret inside a cell, then a plain caret, then a plain text
        /// selection.
        /// </summary>
        private void RichTextBox_SelectionChanged(object sender, EventArgs e)
        {
            C1RichTextBox sndRtb = sender as C1RichTextBox;
            var selM = sndRtb.Selection;

            // A selection counts as a table selection when cells can be merged, or when it covers
            // cells, equals their full cell range and is not empty.
            if (selM.CanMergeCells() || 
               (selM.Cells.Count() > 0 && selM == selM.CellRange() && !selM.IsEmpty))
            {
                SetMenuVisibility(this._elementTableSelectionMenu, Visibility.Visible);
                SetMenuVisibility(this._elementContextMenu, Visibility.Collapsed);
                SetMenuVisibility(this._elementContextSelectionMenu, Visibility.Collapsed);
                SetMenuVisibility(this._elementTableMenu, Visibility.Collapsed);
            }
            else if (selM.Cells.Count() > 0 && selM.IsEmpty)
            {
                SetMenuVisibility(this._elementTableMenu, Visibility.Visible);
                SetMenuVisibility(this._elementContextMenu, Visibility.Collapsed);
                SetMenuVisibility(this._elementContextSelectionMenu, Visibility.Collapsed);
                SetMenuVisibility(this._elementTableSelectionMenu, Visibility.Collapsed);
            }
            else if (selM.IsEmpty)
            {
                SetMenuVisibility(this._elementContextMenu, Visibility.Visible);
                SetMenuVisibility(this._elementContextSelectionMenu, Visibility.Collapsed);
                SetMenuVisibility(this._elementTableMenu, Visibility.Collapsed);
                SetMenuVisibility(this._elementTableSelectionMenu, Visibility.Collapsed);
            }
            else
            {
                SetMenuVisibility(this._elementContextSelectionMenu, Visibility.Visible);
                SetMenuVisibility(this._elementContextMenu, Visibility.Collapsed);
                SetMenuVisibility(this._elementTableMenu, Visibility.Collapsed);
                SetMenuVisibility(this._elementTableSelectionMenu, Visibility.Collapsed);
            }
        }

        /// <summary>
        /// The menu to show is set Visible before the others are collapsed. Collapsing a menu hides
        /// it only when it is the active DisplayMenu, so the newly shown menu stays active.
        /// </summary>
        private void SetMenuVisibility(C1RadialMenu menu, Visibility visibility)
        {
            if (menu != null)
            {
                // Assigns only on a real change, so layout is not invalidated when the value is
                // already set.
                if (menu.Visibility != visibility)
                {
                    menu.Visibility = visibility;
                }

                if (visibility == Visibility.Collapsed)
                {
                    if (DisplayMenu == menu)
                    {
                        this.DisplayMenu.Hide();
                    }
                }
                else
                {
                    // Any menu made visible becomes the one that Show, Hide and the IsEnabled
                    // handler act on.
                    this.DisplayMenu = menu;
                }
            }
        }

	    /// <summary>
		/// Shows the <see cref="C1RichTextBoxMenu"/> control.
		/// </summary>
        /// <param name="placementTarget">Placement target context menu.</param>
        /// <param name="offset">Offset context menu.</param>
		public void Show(FrameworkElement placementTarget, Point offset)
		{
			// A negative X offset, or having no active menu, makes the call do nothing.
			if (offset.X >= 0 && DisplayMenu != null)
			{
                Point point = Offset;

			    // Flips the vertical offset near the window edges. With the default Offset (150,
			    // 0) on a 1366-wide window, a touch at X greater than 1066 gives point.Y = ±0.
			    // With Offset (150, 100) on a 768-high window, a touch at Y greater than 568 gives
			    // -100; otherwise 100.
			    var bounds = Windows.UI.Xaml.Window.Current.CoreWindow.Bounds;

                if (offset.X > (bounds.Width - (Offset.X* 2)))
                {
                    point.Y = (offset.Y > (bounds.Height - (Offset.Y * 2))) ? -Offset.Y : Offset.Y;
                }

                DisplayMenu.Offset = point;

                DisplayMenu.Show(placementTarget, offset, false);
                // A disabled control still positions the menu but keeps it collapsed.
                DisplayMenu.Visibility = IsEnabled ? Visibility.Visible : Visibility.Collapsed;
                // Remembered so the IsEnabled handler can reopen the menu at the same place.
                this._offset = offset;
			}
		}

		/// <summary>
		/// Hides the <see cref="C1RichTextBoxMenu"/> control.
		/// </summary>
		public void Hide()
		{
			if (DisplayMenu != null)
			{
				DisplayMenu.Hide();
			}
		}

        /// <summary>
        /// PlacementTarget.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly", Justification = "This is an intentional CA violation")]
        public FrameworkElement PlacementTarget
        {
            get; set;
        }

		/// <summary>
		/// Gets or sets a <see cref="C1RichTextBox"/> control
		/// that the <see cref="C1RichTextBoxMenu"/> control provides the contextual menu for.
		/// </summary>
		public C1RichTextBox RichTextBox
		{
			get
			{
				return (C1RichTextBox)this.GetValue(RichTextBoxProperty);
			}
			set
			{
				this.SetValue(RichTextBoxProperty, value);
			}
		}

        /// <summary>
        /// Assumes d is always a C1RichTextBoxMenu, which holds because the property is registered
        /// only on this type.
        /// </summary>
        private static void OnRichTextBoxPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var changed = d as C1RichTextBoxMenu;
            C1RichTextBox oldCtrl = (C1RichTextBox)e.OldValue;
            changed.OnRichTextBoxChanged(oldCtrl);
        }

		/// <summary>
		/// Gets or sets the offset from the placement target origin.
		/// </summary>
		public Point Offset
		{
			get
			{
				return (Point)this.GetValue(OffsetProperty);
			}
			set
			{
				this.SetValue(OffsetProperty, value);
			}
		}
		/// <summary>
		/// Gets or sets a list of font families available in the FontFamily menu panel.
		/// </summary>
		public List<string> FontFamilies
		{
			get
			{
				return (List<string>)this.GetValue(FontFamiliesProperty);
			}
			set
			{
				this.SetValue(FontFamiliesProperty, value);
			}
		}
		/// <summary>
		/// Gets or sets the accent <see cref="Brush"/> for the selected radial buttons in the menu.
		/// </summary>
		public Brush AccentBrush
		{
			get
			{
				return (Brush)this.GetValue(AccentBrushProperty);
			}
			set
			{
				this.SetValue(AccentBrushProperty, value);
			}
		}
		/// <summary>
		/// Gets or sets the border <see cref="Brush"/> for the radial buttons in the menu.
		/// </summary>
		public Brush BorderBrush
		{
            get {
                return (Brush)this.GetValue(BorderBrushProperty);
            }
            set
            {
                this.SetValue(BorderBrushProperty, value);
			}
		}/// <summary>
        /// Initializes a new instance of the <see cref="C1RichTextBoxMenu"/> class.
        /// </summary>
        public C1RichTextBoxMenu()
        {
            this.DefaultStyleKey = typeof(C1RichTextBoxMenu);
            SetCustomDefaultValues();
        }

        #region Template Handling

        /// <summary>
        /// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call
        /// <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method 
        /// is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            // A flag informing us that errors were found in the template.
            string errors = string.Empty;

            // Template parts must be fetched after the base call, since the template is applied
            // there.
            base.OnApplyTemplate();

            // Step 1 - Get all the required template parts and resources

            // Get the required template parts
            _elementRoot = this.GetTemplateChild<Grid>(RootElementName, true, ref errors);
            _elementContextMenu = this.GetTemplateChild<C1RadialMenu>(ContextMenuElementName, true, ref errors);
            _elementContextSelectionMenu = this.GetTemplateChild<C1RadialMenu>(ContextSelectionMenuElementName, true, ref errors);
            _elementTableMenu = this.GetTemplateChild<C1RadialMenu>(TableMenuElementName, true, ref errors);
            _elementTableSelectionMenu = this.GetTemplateChild<C1RadialMenu>(TableSelectionMenuElementName, true, ref errors);
            
            // Step 2 - Make sure we have all the required template parts and resources

            // If there's a problem with one or more parts, throw an exception if the problem occurred during run-time,
            // or just return if the problem occurred during design-time.
            if (string.IsNullOrEmpty(errors) == false)
            {
                // With no template, or in the designer, missing parts are tolerated and the
                // DataContext step is skipped. At run time a broken template throws.
                if (this.Template == null)
                {
                    return;
                }

                if (this.IsInDesignMode())
                {
                    return;
                }

                throw new InvalidOperationException(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "Template cannot be applied to C1RichTextBoxMenu.\nDetails: {0}",
                        errors));
            }

            // Update state
            OnAfterApplyTemplate();
        }

        /// <summary>
        /// Get a template child with the specified type and name that is marked as required.
        /// </summary>
        /// <typeparam name="T">The type of the part.</typeparam>
        /// <param name="childName">The name of the part.</param>
        /// <param name="required">Indicates whether the part is required for the element to function properly.</param>
        /// <param name="errors">The list of errors to append to if the part is invalid.</param>
        /// <returns>The template part, or null if it has not been found.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "ApplyTemplateHelper checks for null arguments.")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "ApplyTemplateHelper checks for null arguments.")]
        private T GetTemplateChild<T>(string childName, bool required, ref string errors)
            where T : class
        {
            // Returns null when the part is missing or has the wrong type; the helper adds the
            // problem to errors when the part is required.
            DependencyObject child = this.GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);

            return child as T;
        }
        #endregion
    }
}
