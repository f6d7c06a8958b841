using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;
using C1.Win.MisaVia;

using C1.Framework;

#pragma warning disable 1591

namespace C1.Win.MisaVia.UI
{
    // implements title bar for the calendar
    internal class ExpandState : StackPanel, IDisposable
    {
        // handlers of the date changed event
        private EventHandler dateChanged;

        // title text
        private ToggleTextElement titleLabel;

        // panel with the months
        private MonthCellsPanel cellPanel;

        // popup form
        private DropDownForm dropDown;

        // user defined value
        private Object tag;

        // current calendar month
        private DateTime date;

        // flag preventing recursive updating
        private bool updateLocked;

        // default style of the month cells
        private static C1.Framework.Style itemStyle;

        // event that occurs when the displayed calendar changes
        internal event EventHandler DateChanged
        {
            add { this.dateChanged = (EventHandler)Delegate.Combine(dateChanged, value); }
            remove { this.dateChanged = (EventHandler)Delegate.Remove(dateChanged, value); }
        }

        // sets the date and raises event that occurs when the displayed calendar changes
        internal void ApplyDate(DateTime dateTime)
        {
            // Sets the field and refreshes the title and cells through UpdateUI.
            // Handlers receive null event args.
            date = dateTime;
            this.UpdateUI();
            if (this.dateChanged != null)
                this.dateChanged(this, null);
        }

        // define class styles
        static ExpandState()
        {
            // One style object is shared by every month cell of every instance.
            ExpandState.itemStyle = new C1.Framework.Style();
            ExpandState.itemStyle.Font = SystemFonts.DefaultFont;
            ExpandState.itemStyle.Padding = new C1.Framework.Thickness(4, 0);
            ExpandState.itemStyle.HorizontalAlignment = C1.Framework.Alignment.Center;

            ExpandState.itemStyle.ForeColor = SystemColors.WindowText;
            ExpandState.itemStyle.BackColor = SystemColors.Window;

            // Clone only after the base font, padding, alignment and colors are set, so Hot
            // inherits them and overrides just the two colors.
            ExpandState.itemStyle.Hot = ExpandState.itemStyle.Clone();
            ExpandState.itemStyle.Hot.ForeColor = SystemColors.HighlightText;
            ExpandState.itemStyle.Hot.BackColor = SystemColors.Highlight;

        }

        // number of months between neighbouring cells
        private int monthStep = 1;

        // number of months displayed in the panel
        private int monthCount = 9;

        // number of months displayed before the current one
        private int monthsBefore = 4;

        // display format for the calendar title strings
        private string format = "MMMM yyy";

        // culture information that defines calendar's language or culture
        private CultureInfo culture = CultureInfo.CurrentCulture;

        // constructor
        internal ExpandState(DateTime dateTime, int step)
        {
            monthStep = step;
            date = dateTime;

            // set view default properties
            base.Orientation = Orientation.Horizontal;
            base.Focusable = true;
            base.ShowFocusRectangle = false;
            base.HitTestable = true;

            // create title selection panel
            this.titleLabel = new ToggleTextElement(this);
            // Only the title is filled here. The month cells stay empty until a property change or
            // EndUpdate calls UpdateUI.
            this.titleLabel.Text = dateTime.ToString(format, culture);

            // create navigation month panel
            this.cellPanel = new MonthCellsPanel(this);

            // add navigation title panel to view
            ((ArrayList)this.Children).Add(this.titleLabel);
        }

        // gets date that defines the displayed calendar
        internal DateTime Date
        {
            get { return date; }
            set
            {
                // Assigning the same date skips the refresh and raises no DateChanged.
                if (date != value)
                {
                    date = value;
                    // update panels
                    this.UpdateUI();
                }
            }
        }

        // gets or sets the display format for the calendar's title string
        internal string Format
        {
            get { return format; }
            set
            {
                if (format != value)
                {
                    format = value;
                    // update panels
                    this.UpdateUI();
                }
            }
        }

        // implements culture information that defines calendar's language or culture
        internal CultureInfo Culture
        {
            get { return culture; }
            set
            {
                // CultureInfo is compared by reference, so assigning an equal culture as another
                // instance still refreshes.
                if (culture != value)
                {
                    culture = value;
                    // update panels
                    this.UpdateUI();
                }
            }
        }

        // gets or sets number of months between neighbouring cells
        internal int MonthStep
        {
            get { return monthStep; }
            set
            {
                if (monthStep != value)
                {
                    monthStep = value;
                    // update panels
                    this.UpdateUI();
                }
            }
        }

        // gets or sets number of months in the panel
        internal int MonthCount
        {
            get { return monthCount; }
            set
            {
                if (monthCount != value)
                {
                    monthCount = value;
                    // Integer division keeps the current month central for odd counts. An even
                    // count such as 10 gives 5 months before and 4 after. monthsBefore is
                    // recomputed only here, so the field default of 4 matches the default count of
                    // 9.
                    monthsBefore = value / 2;
                    // update panels
                    this.UpdateUI();
                }
            }
        }

        // updates displayed text month and years
        private void UpdateUI()
        {
            // While locked, changed settings are stored but not shown until EndUpdate refreshes
            // them.
            if (updateLocked)
                return;
            // update text in title selection panel
            titleLabel.Text = date.ToString(format, culture);

            // update months shown in the navigation center panel
            ((ArrayList)this.cellPanel.Children).Clear();
            // Start the cells monthsBefore steps before the current month. With the defaults (9
            // cells, 4 before, step 1) they run from four months before to four months after; with
            // step 3 the first cell is twelve months back and each cell is three months apart.
            DateTime dt = date.AddMonths(-monthsBefore * monthStep);
            for (int month = 0; month < monthCount; month++)
                ((ArrayList)cellPanel.Children).Add(
                    new DateRowPanel(ExpandState.itemStyle, dt.AddMonths(month * monthStep), format, culture));
        }

        // lock updates of months
        internal void BeginUpdate()
        {
            // A plain flag, not a counter: one EndUpdate unlocks however many BeginUpdate calls
            // came before it.
            updateLocked = true;
        }

        // unlock update of months
        internal void EndUpdate()
        {
            updateLocked = false;
            // Always rebuilds the title and cells, even if nothing changed while locked.
            UpdateUI();
        }



        // gets navigation center panel
        internal MonthCellsPanel CellPanel
        {
            get { return cellPanel; }
        }

        // gets if a month selection popup is currently displayed
        internal bool PopupVisible
        {
            get { return (dropDown != null && dropDown.Visible); }
            set
            {
                // Only acts when the requested state differs from the actual one, so repeated show
                // or hide requests do nothing.
                if (value != this.PopupVisible)
                {
                    if (value)
                    {
                        if (dropDown == null)
                        {
                            dropDown = new DropDownForm(this);
                            if (dropDown == null)
                                return; // abort
                        }
                        // Once the form is disposed, show requests do nothing until
                        // ReleaseResources clears the field and a new form can be created.
                        if (dropDown.IsDisposed)
                            return;

                        // ignore sibbling events by capturing mouse
                        titleLabel.IsPressed = true;

                        // show calendar
                        dropDown.ShowPopup();
                    }
                    else if (dropDown != null)
                    {
                        // hide calendar
                        dropDown.FocusHostAndClose();
                    }
                }
            }
        }

        // gets or sets height with auto resize option disabled
        internal int LabelHeight
        {
            // -1 means the title sizes its height automatically, so no fixed value applies.
            get { return titleLabel.AutoHeight ? -1 : titleLabel.Height; }
            set { titleLabel.Height = value; }
        }

        // gets or sets width with auto resize option disabled
        internal int LabelWidth
        {
            // -1 means the title sizes its width automatically.
            get { return titleLabel.AutoWidth ? -1 : titleLabel.Width; }
            set { titleLabel.Width = value; }
        }

        // gets the title element
        internal Element TitleLabel
        {
            get { return titleLabel; }
        }

        // gets or sets user defined value
        internal Object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        // defines an artificial mouse-up used to simulate a mouse-up on a non existing element
        internal void ClearPressedState()
        {
            this.titleLabel.IsPressed = false;
        }

        // handles a mouse event
        internal virtual bool HandleMouse(MouseEventArgs msgevent)
        {
            // Returns false for not handled, so the event passes on unless a derived class
            // overrides this.
            return false; // default failure
        }

        // implements a default keyboard event handler
        internal virtual bool HandleKeyPress(char key)
        {
            return false;
        }

        // implements a default keyboard event handler
        internal virtual bool HandleKeyUp(char key)
        {
            return false;
        }

        // called when the control’s resources are released
        void IDisposable.Dispose()
        {
            this.ReleaseResources();
        }

        // called when the control’s resources are released
        internal virtual void ReleaseResources()
        {
            // free up resources
            if (this.dropDown != null)
            {
                this.dropDown.Dispose();
                // Cleared so PopupVisible reads false and a later show creates a fresh form.
                this.dropDown = null;
            }

            if (this.cellPanel != null)
                this.cellPanel = null;
        }

    }



    // implements panel with months
    internal class MonthCellsPanel : ColumnPanel // for performance sake
    {
        // back references
        private ExpandState owner;

        // default style shared by all instances
        private static C1.Framework.Style panelStyle;

        // define class styles
        static MonthCellsPanel()
        {
            MonthCellsPanel.panelStyle = new C1.Framework.Style();
            MonthCellsPanel.panelStyle.Padding = new C1.Framework.Thickness(0, 3);
            MonthCellsPanel.panelStyle.ChildSpacing = new Size(2, 2);
            MonthCellsPanel.panelStyle.BackBrush = SystemBrushes.Window;
            MonthCellsPanel.panelStyle.HorizontalAlignment = C1.Framework.Alignment.Stretch;

        }

        // constructor
        internal MonthCellsPanel(ExpandState view) : base()
        {
            base.SetFlags(ElementFlags.LayoutAuto, true);

            // Every panel shares this one style instance, so changing it affects all panels.
            base.Style = MonthCellsPanel.panelStyle;

            // save back references
            this.owner = view;
        }

        // gets back reference to parent panel
        internal ExpandState Owner
        {
            get { return owner; }
        }

        internal static ElementList NewElementList()
        {
            return new ElementList(null);
        }
    }
}
