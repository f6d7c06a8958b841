/*
 * Hosts four radial menus from the template and shows whichever one fits the current selection as
 * the rich text box's context menu. Setting RichTextBox registers this control as that box's
 * ContextMenu and subscribes to SelectionChanged. Each selection change makes one menu visible and
 * collapses the others through SetMenuVisibility, which also records the visible menu in
 * DisplayMenu. Show and Hide act only on DisplayMenu, and toggling IsEnabled re-shows or collapses
 * it at the last point Show stored in _offset.
 */
using C1.Xaml.RichTextBox.Documents;
using C1.Util.Licensing;
using C1.Xaml;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// Represents a C1RichTextBoxMenu control.
    /// </summary>
    [TemplatePart(Name = "Root", Type = typeof(Grid))]
    [TemplatePart(Name = "ContextMenu", Type = typeof(C1RadialMenu))]
    [TemplatePart(Name = "ContextSelectionMenu", Type = typeof(C1RadialMenu))]
    [TemplatePart(Name = "TableMenu", Type = typeof(C1RadialMenu))]
    [TemplatePart(Name = "TableSelectionMenu", Type = typeof(C1RadialMenu))]
    public partial class C1RichTextBoxMenu : Control, IC1ContextMenu
    {
        /// <summary>
        /// Every change goes through OnRichTextBoxChanged, which detaches from the old box and
        /// attaches to the new one.
        /// </summary>
        public static readonly DependencyProperty RichTextBoxProperty =  DependencyProperty.Register("RichTextBox", typeof(C1RichTextBox), typeof(C1RichTextBoxMenu), new PropertyMetadata(null, OnRichTextBoxPropertyChanged));

        /// <summary>
        /// Default distance of the menu from its show point; Show may flip its Y near the window's
        /// right and bottom edges.
        /// </summary>
        public static readonly DependencyProperty OffsetProperty = DependencyProperty.Register("Offset", typeof(Point), typeof(C1RichTextBoxMenu), new PropertyMetadata(new Point(150, 0)));

        /// <summary>
        /// The default list is a single instance held in the metadata, returned to every menu that
        /// has not set its own list.
        /// </summary>
        public static readonly DependencyProperty FontFamiliesProperty = DependencyProperty.Register(
            "FontFamilies", 
            typeof(List<string>), 
            typeof(C1RichTextBoxMenu), 
            new PropertyMetadata(new List<string>()
            {
                "Arial",
                "Comic Sans MS",
                "Courier New",
                "Lucida Grande",
                "Times New Roman",
                "Trebuchet MS",
                "Verdana"
            }));

        public static readonly DependencyProperty AccentBrushProperty = DependencyProperty.Register("AccentBrush", typeof(Brush), typeof(C1RichTextBoxMenu), null);

        public static readonly DependencyProperty BorderBrushProperty = DependencyProperty.Register("BorderBrush", typeof(Brush), typeof(C1RichTextBoxMenu), null);

        /// <summary>
        /// The menu that Show, Hide and the IsEnabled handler act on. It stays null until a box is
        /// attached after the template is applied, or until SetMenuVisibility makes a non-null menu
        /// visible.
        /// </summary>
        private C1RadialMenu DisplayMenu;

        /// <summary>
        /// The last point passed to Show, reused when IsEnabled turns back on.
        /// </summary>
        private Point _offset;
       
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Windows.UI.Xaml.FrameworkElement PlacementTarget { get; set; }

        public C1RichTextBoxMenu()
        {
            this.DefaultStyleKey = typeof(C1RichTextBoxMenu);
            this.SetCustomDefaultValues();
        }

        protected void SetCustomDefaultValues()
        {
            LicenseHelper.License(typeof(C1RichTextBoxMenu), this);
            // Enabling re-shows DisplayMenu only if it already has a placement target; disabling,
            // or enabling without a target, collapses it.
            this.IsEnabledChanged += ((object s, DependencyPropertyChangedEventArgs e) =>
            {
                if (this.DisplayMenu != null)
                {
                    if (this.IsEnabled && this.DisplayMenu.PlacementTarget != null)
                    {
                        this.SetMenuVisibility(this.DisplayMenu, Windows.UI.Xaml.Visibility.Visible);
                        this.DisplayMenu.Show(this.DisplayMenu.PlacementTarget, this._offset);
                    }
                    else
                    {
                        this.SetMenuVisibility(this.DisplayMenu, Windows.UI.Xaml.Visibility.Collapsed);
                    }
                }
            });
            this.IsTabStop = false;
        }
        
        /// <summary>
        /// Gets or sets the C1RichTextBox that this menu is attached to.
        /// </summary>
        public C1RichTextBox RichTextBox
        {
            get { return (C1RichTextBox)GetValue(RichTextBoxProperty); }
            set { SetValue(RichTextBoxProperty, value); }
        }
        private void UpdateText() { }
        private static void OnRichTextBoxPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The new box is not taken from e here; OnRichTextBoxChanged reads it back through the
            // RichTextBox property.
            var richTextBoxMenu = d as C1RichTextBoxMenu;
            C1RichTextBox oldRtb = e.OldValue as C1RichTextBox;
            richTextBoxMenu.OnRichTextBoxChanged(oldRtb);
        }

        /// <summary>
        /// Gets or sets the offset of the menu from the point where it is shown.
        /// </summary>
        public Point Offset
        {
            get { return (Point)GetValue(OffsetProperty); }
            set { SetValue(OffsetProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font-family list.
        /// </summary>
        public List<string> FontFamilies
        {
            get { return (List<string>)GetValue(FontFamiliesProperty); }
            set { SetValue(FontFamiliesProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush to be used for highlighting.
        /// </summary>
        public Brush AccentBrush
        {
            get { return (Brush)GetValue(AccentBrushProperty); }
            set { SetValue(AccentBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush to be used for borders.
        /// </summary>
        public Brush BorderBrush
        {
            get { return (Brush)GetValue(BorderBrushProperty); }
            set { SetValue(BorderBrushProperty, value); }
        }

        private void OnRichTextBoxChanged(C1RichTextBox oldRtb)
        {
            // Detaches only while the old box still points at this menu, so a box that has since
            // taken another menu keeps it.
            if (oldRtb != null && oldRtb.ContextMenu != null && oldRtb.ContextMenu == this)
            {
                oldRtb.ContextMenu = null;
                oldRtb.SelectionChanged -= RichTextBox_SelectionChanged;
            }

            // Attaches only when the box does not already point at this menu, so the handler is
            // added once per attachment.
            if (this.RichTextBox != null && this.RichTextBox.ContextMenu != this)
            {
                this.RichTextBox.ContextMenu = this;
                this.RichTextBox.SelectionChanged += RichTextBox_SelectionChanged;
                // Starts with the plain context menu. If the template is not applied yet, this
                // part is null and DisplayMenu stays null.
                DisplayMenu = this._elementContextMenu;
            }
        }
        private void RichTextBox_SelectionChanged(object sender, EventArgs e)
        {
            C1TextRange textrange = (sender as C1RichTextBox).Selection;
            // The first matching branch wins. Cells that can be merged, or a non-empty selection
            // that equals its own cell range, gives the table selection menu. A caret inside a
            // cell gives the table menu, a caret elsewhere gives the context menu, and any other
            // selection gives the selection menu.
            if (textrange.CanMergeCells() || (textrange.Cells.Count() > 0 && textrange == textrange.CellRange() && !textrange.IsEmpty))
            {
                // The visible menu is set first, so DisplayMenu already points at it. Collapsing
                // the previously shown menu afterwards only changes its Visibility and does not
                // call Hide on it.
                this.SetMenuVisibility(this._elementTableSelectionMenu, Visibility.Visible);
                this.SetMenuVisibility(this._elementContextMenu, Visibility.Collapsed);
                this.SetMenuVisibility(this._elementContextSelectionMenu, Visibility.Collapsed);
                this.SetMenuVisibility(this._elementTableMenu, Visibility.Collapsed);
            }
            else if (textrange.Cells.Count() > 0 && textrange.IsEmpty)
            {
                this.SetMenuVisibility(this._elementTableMenu, Visibility.Visible);
                this.SetMenuVisibility(this._elementContextMenu, Visibility.Collapsed);
                this.SetMenuVisibility(this._elementContextSelectionMenu, Visibility.Collapsed);
                this.SetMenuVisibility(this._elementTableSelectionMenu, Visibility.Collapsed);
            } 
            else if(textrange.IsEmpty)
            {
                this.SetMenuVisibility(this._elementContextMenu, Visibility.Visible);
                this.SetMenuVisibility(this._elementContextSelectionMenu, Visibility.Collapsed);
                this.SetMenuVisibility(this._elementTableMenu, Visibility.Collapsed);
                this.SetMenuVisibility(this._elementTableSelectionMenu, Visibility.Collapsed);
            }
            else
            {
                this.SetMenuVisibility(this._elementContextSelectionMenu, Visibility.Visible);
                this.SetMenuVisibility(this._elementContextMenu, Visibility.Collapsed);
                this.SetMenuVisibility(this._elementTableMenu, Visibility.Collapsed);
                this.SetMenuVisibility(this._elementTableSelectionMenu, Visibility.Collapsed);
            }
        }

        /// <summary>
        /// Null menus (parts that were not found) are ignored. Making a menu visible records it as
        /// DisplayMenu. Collapsing calls Hide only on the current DisplayMenu, which keeps pointing
        /// at that menu afterwards.
        /// </summary>
        private void SetMenuVisibility(C1RadialMenu menu, Visibility visibility)
        {
            if(menu != null)
            {
                if (menu.Visibility != visibility)
                {
                    menu.Visibility = visibility;
                }
                if (visibility == Visibility.Collapsed)
                {
                    if(this.DisplayMenu == menu)
                    {
                        this.DisplayMenu.Hide();
                    }
                }
                else
                {
                    this.DisplayMenu = menu;
                }
            }          
        }

        public void Show(Windows.UI.Xaml.FrameworkElement placementTarget, Point offset)
        {
            // A negative X, or no display menu yet, leaves everything unchanged, including
            // _offset.
            if (offset.X >= 0 && this.DisplayMenu != null)
            {
                Point _trulyOffset = this.Offset;
                Rect window = Windows.UI.Xaml.Window.Current.CoreWindow.Bounds;
                // Only a point near the right edge can change Y. For example, with a 1000x700
                // window and Offset (150, 40), a point at (750, 650) passes 750 > 700 and 650 >
                // 620, so Y becomes -40. A point at (750, 100) keeps +40.
                if (offset.X > window.Width - this.Offset.X * 2)
                {
                    if (offset.Y > window.Height - this.Offset.Y * 2)
                    {
                        _trulyOffset.Y = -this.Offset.Y;
                    }
                    else
                    {
                        _trulyOffset.Y = this.Offset.Y;
                    }
                }
                // X always stays Offset.X; only Y is adjusted above.
                this.DisplayMenu.Offset = _trulyOffset;
                this.DisplayMenu.Show(placementTarget, offset, false);
                // Visibility follows IsEnabled, so a disabled menu is positioned but collapsed
                // until the IsEnabled handler shows it again at _offset.
                this.DisplayMenu.Visibility = this.IsEnabled ? Visibility.Visible : Visibility.Collapsed;
                // Stored for the IsEnabled handler, which re-shows the menu at this point.
                this._offset = offset;
            }
        }

        /// <summary>
        /// Hides only the current DisplayMenu; the other menus keep their Visibility.
        /// </summary>
        public void Hide()
        {
            if(this.DisplayMenu != null)
            {
                this.DisplayMenu.Hide();
            }
        }
    }
}
