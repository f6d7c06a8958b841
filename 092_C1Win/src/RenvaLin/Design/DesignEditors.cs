/*
 * Provides drop-down UITypeEditor pickers for design-time property editing: a nullable date with
 * optional time, a shape number, a time of day, and a file name. NullableDateEditControl gets a
 * NullableDateTimeEditor and the current value through BindValue, and rebuilds a nullable DateTime
 * from the calendar, the spinners and the default checkbox in GetValue. Its handlers call back
 * into that editor to close the drop-down or to mark a cancel. ShapeEditor and TimePortionEditor
 * each host their control through IWindowsFormsEditorService.DropDownControl and read the result
 * once the drop-down closes. Each hour and minute field pairs a text box with an inverted vertical
 * scroll bar, and flags stop the two from re-triggering each other.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using System.Drawing;
using System.Drawing.Design;

using System.Windows.Forms.Design;

using System.ComponentModel.Design;

using System.Diagnostics.CodeAnalysis;

using C1.Win.MisaVia;
using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin.Design
{
	/// <summary>
	/// Drop-down body for a nullable date. The checked default box means "no value" and yields
	/// null. An hour and minute field pair can be hidden for date-only values.
	/// </summary>
	class NullableDateEditControl : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Editor that receives CloseDropDown and SetCancel calls; it is set by BindValue, so
        /// handlers that use it must not run before binding.
        /// </summary>
        NullableDateTimeEditor editor;
        /// <summary>
        /// True while BindValue loads controls, so programmatic changes neither clear the default
        /// box nor close the drop-down.
        /// </summary>
        bool suppressValueChangedEvent;

        /// <summary>
        /// Set while a text box pushes its number into a scroll bar, so the scroll bar handler does
        /// not rewrite the text being typed.
        /// </summary>
        bool suppressValueCheck;
        /// <summary>
        /// Set while a scroll bar handler writes the text box, so the TextChanged handler does not
        /// push the value back into the scroll bar.
        /// </summary>
        bool internalSetValue;

        /// <summary>
        /// Holds the dateOnly flag from BindValue; when true, GetValue ignores the scroll bars and
        /// OnVisibleChanged sizes to the calendar alone.
        /// </summary>
        bool colorContainsTime;
        #region Desinger Methods

        private System.Windows.Forms.MonthCalendar mcDate;
        private System.Windows.Forms.Label labTime;
        private System.Windows.Forms.Label labSeparator;
        private System.Windows.Forms.VScrollBar sbHour;
        private System.Windows.Forms.VScrollBar sbMinute;
        private System.Windows.Forms.TextBox txtHour;
        private System.Windows.Forms.TextBox txtMinute;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckBox chkDefault;

        public NullableDateEditControl()
		{
			this.InitializeComponent();

            this.chkDefault.Text = Strings.Design.DefaultCheck;
            this.labTime.Text = Strings.Design.Time;
            this.txtHour.MouseWheel += new MouseEventHandler(txtHour_MouseWheel);
            this.txtMinute.MouseWheel += new MouseEventHandler(txtMinute_MouseWheel);
		}

        /// <summary>
        /// Loads the value into the controls. A null or non-DateTime? value checks the default box
        /// and shows today at 00:00. Setting the scroll bars raises their ValueChanged handlers,
        /// which fill the text boxes.
        /// </summary>
        internal void BindValue(NullableDateTimeEditor editor, object value, bool dateOnly)
        {
            this.editor = editor;
            this.colorContainsTime = dateOnly;
            // Raised before any control is touched, because checking chkDefault or changing a
            // scroll bar would otherwise close the drop-down or clear the default box.
            suppressValueChangedEvent = true;
            DateTime dt = DateTime.Today;
            // Anything that is not a DateTime with a value counts as "default", including values
            // of other types.
            if (value == null || !(value is DateTime?) || !((DateTime?)value).HasValue)
            {
                chkDefault.Checked = true;
            }
            else
            {
                chkDefault.Checked = false;
                dt = ((DateTime?)value).Value;
            }
            // Scroll bars are inverted so that scrolling up raises the time. For example, 14:30
            // gives sbHour 24 − 14 = 10 and sbMinute 60 − 30 = 30.
            if (!dateOnly)
            {
                sbHour.Value = 24 - dt.Hour;
                sbMinute.Value = 60 - dt.Minute;
            }
            else
            {
                labTime.Visible = false;
                labSeparator.Visible = false;
                sbHour.Visible = false;
                sbMinute.Visible = false;
                txtHour.Visible = false;
                txtMinute.Visible = false;
            }
            this.mcDate.SelectionStart = dt.Date;
            // Cleared only after the calendar selection is set, so the DateSelected event from
            // that assignment is also ignored.
            suppressValueChangedEvent = false;
        }

        /// <summary>
        /// Returns a boxed DateTime? that is null when the default box is checked. Otherwise it
        /// adds the spinner time to the selected day, e.g. sbHour 10 and sbMinute 30 add 14 hours
        /// and 30 minutes.
        /// </summary>
        internal object GetValue()
        {
            DateTime? val = null;
            if (!chkDefault.Checked)
            {
                DateTime dt = this.mcDate.SelectionStart;
                // In date-only mode the scroll bars were never loaded by BindValue, so they are
                // skipped here.
                if (!colorContainsTime)
                {
                    dt = dt.AddHours(24 - this.sbHour.Value);
                    dt = dt.AddMinutes(60 - this.sbMinute.Value);
                }
                val = dt;
            }
            return val;
        }

        /// <summary>
        /// Resizes the Control when its visibility has changed.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                // Height always ends at the calendar's bottom edge, since the calendar is the
                // lowest control.
                this.Height = mcDate.Top + mcDate.Height;
                if (this.colorContainsTime)
                {
                    this.Width = this.mcDate.Width;
                }
                else
                {
                    // With time shown, the time controls are anchored top-right. A wider control
                    // moves the calendar right so both right edges line up; a narrower one grows
                    // to the calendar width.
                    int w = this.Width;
                    int mcw = this.mcDate.Width;
                    if (w >= mcw)
                    {
                        this.mcDate.Left = w - mcw;
                    }
                    else
                    {
                        this.Width = mcw;
                    }
                }
            }
        }

        /// <summary>
        /// Picking a day counts as choosing a real value: it clears the default box and closes the
        /// drop-down at once.
        /// </summary>
        private void mcDate_DateSelected(object sender, DateRangeEventArgs e)
        {
            if(!this.suppressValueChangedEvent)
            {
                this.chkDefault.Checked = false;
                this.editor.CloseDropDown();
            }
        }

        /// <summary>
        /// Only checking the box (choosing "no value") closes the drop-down; unchecking it keeps
        /// the picker open for editing.
        /// </summary>
        private void chkDefault_CheckedChanged(object sender, EventArgs e)
        {
            if (!this.suppressValueChangedEvent && this.chkDefault.Checked)
            {
                this.chkDefault.Invalidate();
                // Pumps messages for about 0.3 seconds after invalidating, so the checkbox
                // repaints in its checked state before the drop-down closes.
                DateTime stop = DateTime.UtcNow.AddSeconds(0.3);
                do
                {
                    Application.DoEvents();
                } while (DateTime.UtcNow < stop);
                this.editor.CloseDropDown();
            }
        }

        /// <summary>
        /// Shared PreviewKeyDown handler for the checkbox, calendar and text boxes; Escape tells
        /// the editor to discard the edit.
        /// </summary>
        private void upContainer_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyData == Keys.Escape)
            {
                this.editor.SetCancel();
            }
        }

        /// <summary>
        /// Keeps the hour text box in step with sbHour and wraps the range. Any real user change
        /// clears the default box, because a time was chosen.
        /// </summary>
        private void sbHour_ValueChanged(object sender, EventArgs e)
        {
            // Checked before the default box is cleared, so typing an hour into the text box does
            // not uncheck "default".
            if (this.suppressValueCheck)
                return;
            if (!this.suppressValueChangedEvent)
                this.chkDefault.Checked = false;
            int val = this.sbHour.Value;
            // Value 0 is one step past 23:00 going up, so it wraps to 24, which is hour 00.
            // Setting it re-enters this handler, which then updates the text.
            if (val == 0)
            {
                this.sbHour.Value = 24;
                return;
            }
            // Value 25 is one step past 00 going down, so it wraps to 1, which is hour 23.
            // LargeChange 1 lets the user reach Maximum 25.
            if (val == 25)
            {
                this.sbHour.Value = 1;
                return;
            }
            // Converts back to hour of day: scroll value 10 becomes "14".
            val = 24 - val;
            this.internalSetValue = true;
            this.txtHour.Text = val.ToString("00");
            this.internalSetValue = false;
        }

        private void sbMinute_ValueChanged(object sender, EventArgs e)
        {
            if (this.suppressValueCheck)
                return;
            if (!this.suppressValueChangedEvent)
                this.chkDefault.Checked = false;
            int val = this.sbMinute.Value;
            if (val == 0)
            {
                this.sbMinute.Value = 60;
                return;
            }
            if (val == 61)
            {
                this.sbMinute.Value = 1;
                return;
            }
            val = 60 - val;
            this.internalSetValue = true;
            this.txtMinute.Text = val.ToString("00");
            this.internalSetValue = false;
        }

        /// <summary>
        /// Up lowers the scroll value, which raises the hour, matching the wheel and scroll arrow
        /// directions. SelectAll keeps the new number ready to be typed over.
        /// </summary>
        private void txtHour_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.KeyData == Keys.Up)
            {
                // A value of 0 or 25 reached here is wrapped by sbHour_ValueChanged.
                --this.sbHour.Value;
            }
            else if(e.KeyData == Keys.Down)
            {
                ++this.sbHour.Value;
            }
            else
            {
                return;
            }
            this.txtHour.SelectAll();
            e.Handled = true;
        }

        private void txtMinute_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Up)
            {
                --this.sbMinute.Value;
            }
            else if (e.KeyData == Keys.Down)
            {
                ++this.sbMinute.Value;
            }
            else
            {
                return;
            }
            this.txtMinute.SelectAll();
            e.Handled = true;
        }

        /// <summary>
        /// Wheel up (positive Delta) lowers the scroll value and so raises the hour; wheel down
        /// does the opposite.
        /// </summary>
        private void txtHour_MouseWheel(object sender, MouseEventArgs e)
        {
            if (e.Delta < 0)
            {
                ++this.sbHour.Value;
            }
            else
            {
                --this.sbHour.Value;
            }
        }

        private void txtMinute_MouseWheel(object sender, MouseEventArgs e)
        {
            if (e.Delta < 0)
            {
                ++this.sbMinute.Value;
            }
            else
            {
                --this.sbMinute.Value;
            }
        }

        private void txtHour_Enter(object sender, EventArgs e)
        {
            this.txtHour.SelectAll();
        }

        private void txtMinute_Enter(object sender, EventArgs e)
        {
            this.txtMinute.SelectAll();
        }

        /// <summary>
        /// Pushes a typed hour into sbHour. Empty text counts as 0, which sets value 24. Text that
        /// does not parse, or lies outside 0 to 23, is ignored and leaves the scroll bar unchanged.
        /// </summary>
        private void txtHour_TextChanged(object sender, EventArgs e)
        {
            if (this.internalSetValue)
                return;
            int val = 0;
            string v = this.txtHour.Text;
            if (v.Length == 0 || int.TryParse(v, out val))
            {
                if (val >= 0 && val < 24)
                {
                    // Guards the assignment so sbHour_ValueChanged returns early and does not
                    // reformat the text while the user is still typing.
                    this.suppressValueCheck = true;
                    this.sbHour.Value = 24 - val;
                    this.suppressValueCheck = false;
                }
            }
        }

        private void txtMinute_TextChanged(object sender, EventArgs e)
        {
            if (this.internalSetValue)
                return;
            int val = 0;
            string v = this.txtMinute.Text;
            if (v.Length == 0 || int.TryParse(v, out val))
            {
                if (val >= 0 && val < 60)
                {
                    this.suppressValueCheck = true;
                    this.sbMinute.Value = 60 - val;
                    this.suppressValueCheck = false;
                }
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This method was automatically generated for you. It contains all components added in Design View.
        /// Do not modify the contents of this method in the Code Editor as it may cause errors.
        /// </summary>
		[
		SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification="Method contains automatically generated code.")
		]
        private void InitializeComponent()
        {
            this.chkDefault = new System.Windows.Forms.CheckBox();
            this.mcDate = new System.Windows.Forms.MonthCalendar();
            this.labTime = new System.Windows.Forms.Label();
            this.labSeparator = new System.Windows.Forms.Label();
            this.sbHour = new System.Windows.Forms.VScrollBar();
            this.sbMinute = new System.Windows.Forms.VScrollBar();
            this.txtHour = new System.Windows.Forms.TextBox();
            this.txtMinute = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // chkDefault
            // 
            this.chkDefault.Location = new System.Drawing.Point(7, 2);
            this.chkDefault.Name = "chkDefault";
            this.chkDefault.Size = new System.Drawing.Size(80, 24);
            this.chkDefault.TabIndex = 0;
            this.chkDefault.Text = "(Default)";
            this.chkDefault.UseVisualStyleBackColor = true;
            this.chkDefault.CheckedChanged += new System.EventHandler(this.chkDefault_CheckedChanged);
            this.chkDefault.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.upContainer_PreviewKeyDown);
            // 
            // mcDate
            // 
            this.mcDate.Location = new System.Drawing.Point(0, 26);
            this.mcDate.Margin = new System.Windows.Forms.Padding(10);
            this.mcDate.MaxSelectionCount = 1;
            this.mcDate.Name = "mcDate";
            this.mcDate.TabIndex = 7;
            this.mcDate.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.upContainer_PreviewKeyDown);
            this.mcDate.DateSelected += new System.Windows.Forms.DateRangeEventHandler(this.mcDate_DateSelected);
            // 
            // labTime
            // 
            this.labTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labTime.Location = new System.Drawing.Point(87, 5);
            this.labTime.Name = "labTime";
            this.labTime.Size = new System.Drawing.Size(40, 17);
            this.labTime.TabIndex = 1;
            this.labTime.Text = "Time:";
            // 
            // labSeparator
            // 
            this.labSeparator.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labSeparator.Location = new System.Drawing.Point(171, 5);
            this.labSeparator.Name = "labSeparator";
            this.labSeparator.Size = new System.Drawing.Size(10, 17);
            this.labSeparator.TabIndex = 4;
            this.labSeparator.Text = ":";
            // 
            // sbHour
            // 
            this.sbHour.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.sbHour.LargeChange = 1;
            this.sbHour.Location = new System.Drawing.Point(152, 0);
            this.sbHour.Maximum = 25;
            this.sbHour.Name = "sbHour";
            this.sbHour.Size = new System.Drawing.Size(20, 27);
            this.sbHour.TabIndex = 3;
            this.sbHour.ValueChanged += new System.EventHandler(this.sbHour_ValueChanged);
            // 
            // sbMinute
            // 
            this.sbMinute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.sbMinute.LargeChange = 1;
            this.sbMinute.Location = new System.Drawing.Point(204, 0);
            this.sbMinute.Maximum = 61;
            this.sbMinute.Name = "sbMinute";
            this.sbMinute.Size = new System.Drawing.Size(20, 27);
            this.sbMinute.TabIndex = 6;
            this.sbMinute.ValueChanged += new System.EventHandler(this.sbMinute_ValueChanged);
            // 
            // txtHour
            // 
            this.txtHour.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtHour.Location = new System.Drawing.Point(128, 2);
            this.txtHour.Name = "txtHour";
            this.txtHour.Size = new System.Drawing.Size(25, 23);
            this.txtHour.TabIndex = 2;
            this.txtHour.Text = "00";
            this.txtHour.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtHour.TextChanged += new System.EventHandler(this.txtHour_TextChanged);
            this.txtHour.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.upContainer_PreviewKeyDown);
            this.txtHour.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtHour_KeyDown);
            this.txtHour.Enter += new System.EventHandler(this.txtHour_Enter);
            // 
            // txtMinute
            // 
            this.txtMinute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMinute.Location = new System.Drawing.Point(180, 2);
            this.txtMinute.Name = "txtMinute";
            this.txtMinute.Size = new System.Drawing.Size(25, 23);
            this.txtMinute.TabIndex = 5;
            this.txtMinute.Text = "00";
            this.txtMinute.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtMinute.TextChanged += new System.EventHandler(this.txtMinute_TextChanged);
            this.txtMinute.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.upContainer_PreviewKeyDown);
            this.txtMinute.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtMinute_KeyDown);
            this.txtMinute.Enter += new System.EventHandler(this.txtMinute_Enter);
            // 
            // NullableDateEditUI
            // 
            this.Controls.Add(this.txtMinute);
            this.Controls.Add(this.txtHour);
            this.Controls.Add(this.sbMinute);
            this.Controls.Add(this.sbHour);
            this.Controls.Add(this.labSeparator);
            this.Controls.Add(this.mcDate);
            this.Controls.Add(this.labTime);
            this.Controls.Add(this.chkDefault);
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.Name = "NullableDateEditUI";
            this.Size = new System.Drawing.Size(224, 188);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
    }

    /// <summary>
    /// Drop-down editor for an Int32 shape number: it lists the numbers 0 to 25 with their drawn
    /// shapes and paints the current shape beside the value in the grid.
    /// </summary>
    internal class ShapeEditor : UITypeEditor
    {
        /// <summary>
        /// ListBox that marks a cancel on Escape; base handling still runs afterwards.
        /// </summary>
        private class MyListBox : ListBox
        {
            private ShapeEditor _editor;
            internal MyListBox(ShapeEditor editor)
            {
                this._editor = editor;
            }

            protected override Boolean IsInputKey(Keys keyData)
            {
                if (keyData == Keys.Escape)
                {
                    this._editor.SetCancel();
                }
                return base.IsInputKey(keyData);
            }
        }

        private ListBox _listBox;
        private IWindowsFormsEditorService _edSvc;
        private Boolean _cancel;

        /// <summary>
        /// The list is built once per editor instance and reused for every EditValue call.
        /// </summary>
        public ShapeEditor()
        {
            this._listBox = new MyListBox(this);
           
            IList items = this._listBox.Items;
            // Items are the boxed integers 0 to 25, so an item's index equals its value.
            for (Int32 i = 0; i < 26; i++)
            {
                items.Add(i);
            }

            this._listBox.BorderStyle = BorderStyle.None;
            this._listBox.IntegralHeight = false;
            // Owner-draw fixed mode with an 18-pixel row; EditValue's height math depends on this
            // row size.
            this._listBox.ItemHeight = 18;
            this._listBox.DrawMode = DrawMode.OwnerDrawFixed;
            this._listBox.DrawItem += new DrawItemEventHandler(ListBox_DrawItem);
            this._listBox.MouseClick += new MouseEventHandler(ListBox_MouseClick);
        }

        public override Boolean GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            if (e.Value is Int32)
            {
                GanttResources.DrawShape((Int32)e.Value, e.Graphics, e.Bounds, Color.Black);

            }
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// Works only when both context and provider are given and the provider supplies
        /// IWindowsFormsEditorService; otherwise the value is returned unchanged.
        /// </summary>
        public override Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
        {
            this._edSvc = null;
            if (context != null && provider != null)
            {
                this._edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            }
            if (this._edSvc != null)
            {
                IList items = this._listBox.Items;
                Int32 len = items.Count;
                this._listBox.SelectedIndex = -1;
                // The value must be a boxed Int32, since this unboxing cast fails on any other
                // type. A number with no matching item leaves nothing selected.
                Int32 sel = (Int32)value;

                Int32 sel2;
                for (sel2 = 0; sel2 < len; sel2++)
                {
                    if (sel == (Int32)items[sel2])
                    {
                        this._listBox.SelectedIndex = sel2;
                        break;
                    }
                }

                // The visible height is capped at 12 rows: 26 items give 12 × 18 + 2 = 218 pixels,
                // and the list scrolls for the rest.
                if (len > 12)
                {
                    len = 12;
                }
                this._listBox.Height = len * 18 + 2;
                this._cancel = false;
                // DropDownControl blocks until the drop-down closes, so _cancel and SelectedIndex
                // are read only after the user is done.
                this._edSvc.DropDownControl(this._listBox);
                sel = this._listBox.SelectedIndex;
                // A cancel (Escape) or an empty selection keeps the original value.
                if (!this._cancel && sel >= 0)
                {
                    value = items[sel];
                }
                this._edSvc = null;
            }
            return value;
        }

        /// <summary>
        /// Paints the shape in a 24-pixel box at the left and the number in the remaining width,
        /// starting 27 pixels in.
        /// </summary>
        private void ListBox_DrawItem(Object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
  
            ListBox.ObjectCollection items = _listBox.Items;
            if (e.Index >= 0 && e.Index < items.Count)
            {
                Rectangle r = e.Bounds;
                r.Width = 24;

                Int32 val = (Int32)items[e.Index];
                Graphics g = e.Graphics;
                GanttResources.DrawShape(val, g, r, Color.Black);

                r.Width = e.Bounds.Width - 27;
                r.X += 27;

                Color c =Color.FromKnownColor(KnownColor.WindowText);
                // The text uses the Window color on a selected row so it stays readable against
                // the highlight that DrawBackground paints.
                if((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    c = Color.FromKnownColor(KnownColor.Window);
                }
                TextRenderer.DrawText(g, val.ToString(),
                    e.Font, r, c,
                    TextFormatFlags.SingleLine | TextFormatFlags.TextBoxControl | TextFormatFlags.VerticalCenter
                    );

                if ((e.State & DrawItemState.Focus) == DrawItemState.Focus)
                {
                    ControlPaint.DrawFocusRectangle(g, e.Bounds);
                }
            }
        }

        /// <summary>
        /// Only a click on an item closes the drop-down; a click on empty space below the items
        /// leaves it open.
        /// </summary>
        private void ListBox_MouseClick(Object sender, MouseEventArgs e)
        {
            ListBox lb = (ListBox)sender;
            if (lb.IndexFromPoint(e.X, e.Y) != -1)
            {
                this._edSvc.CloseDropDown();
            }
        }

        private void SetCancel()
        {
            this._cancel = true;
        }
    }

    /// <summary>
    /// File name editor whose dialog lists .c1d and .c1dx files first, with an all-files option.
    /// </summary>
    internal class C1dFileNameEditor : FileNameEditor
    {
		protected override void InitializeDialog(OpenFileDialog dialog)
		{
			base.InitializeDialog(dialog);
			dialog.Filter = "C1D files (*.c1d;*.c1dx)|*.c1d;*.c1dx|All files (*.*)|*.*";
		}
    }

    /// <summary>
    /// Drop-down editor for a time of day. The value passed in must be a DateTime, and the result
    /// carries only its hour and minute.
    /// </summary>
    internal class TimePortionEditor : UITypeEditor
    {
        private TimePortionEditControl _ui;
        private IWindowsFormsEditorService _edSvc;
        private Boolean _cancel;

        public TimePortionEditor()
        {
            this._ui = new TimePortionEditControl();
        }

        internal void SetCancel()
        {
            this._cancel = true;
        }

        /// <summary>
        /// Uses the service captured in EditValue, so it works only while the drop-down is open;
        /// _edSvc is null at other times.
        /// </summary>
        internal void CloseDropDown()
        {
            this._edSvc.CloseDropDown();
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// Binds the value, blocks in DropDownControl until the drop-down closes, then reads the
        /// new time unless Escape set _cancel.
        /// </summary>
        public override Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
        {
            this._edSvc = null;
            if (context != null && provider != null)
            {
                this._edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            }
            if (this._edSvc != null)
            {
                this._cancel = false;
                this._ui.BindValue(this, value);
                this._edSvc.DropDownControl(this._ui);
                if (!this._cancel)
                {
                    value = this._ui.GetValue();
                }
                this._edSvc = null;
            }
            return value;
        }
    }

    /// <summary>
    /// Hour and minute spinner pair without a date part or default box; it uses the same inverted
    /// scroll bar scheme as NullableDateEditControl.
    /// </summary>
    internal class TimePortionEditControl : System.Windows.Forms.UserControl
    {
        TimePortionEditor editor;
        bool suppressValueCheck;
        bool internalSetValue;

        #region Desinger Methods
        private System.Windows.Forms.Label labTime;
        private System.Windows.Forms.Label labSeparator;
        private System.Windows.Forms.VScrollBar sbHour;
        private System.Windows.Forms.VScrollBar sbMinute;
        private System.Windows.Forms.TextBox txtHour;
        private System.Windows.Forms.TextBox txtMinute;
        private System.ComponentModel.IContainer components;

        public TimePortionEditControl()
        {
            this.InitializeComponent();
            this.txtHour.MouseWheel += new MouseEventHandler(txtHour_MouseWheel);
            this.txtMinute.MouseWheel += new MouseEventHandler(txtMinute_MouseWheel);
        }

        /// <summary>
        /// Casts the value to DateTime, so null or other types fail. Each scroll bar assignment
        /// fills its text box through the ValueChanged handler.
        /// </summary>
        internal void BindValue(TimePortionEditor editor, object value)
        {
            this.editor = editor;
            DateTime dt = (DateTime)value;
            this.sbHour.Value = 24 - dt.Hour;
            this.sbMinute.Value = 60 - dt.Minute;
        }

        internal object GetValue()
        {
            DateTime dt = new DateTime(0);
            // Builds the time from tick zero: (25 − sbHour) × 60 − sbMinute equals hour × 60 +
            // minute. For 14:30, sbHour 10 and sbMinute 30 give 15 × 60 − 30 = 870 minutes.
            return dt.AddMinutes((25 - this.sbHour.Value) * 60 - this.sbMinute.Value);
        }

        private void upContainer_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyData == Keys.Escape)
            {
                this.editor.SetCancel();
            }
        }

        /// <summary>
        /// Same wrapping as the nullable control: value 0 becomes 24 (00) and 25 becomes 1 (23).
        /// There is no default box to clear here.
        /// </summary>
        private void sbHour_ValueChanged(object sender, EventArgs e)
        {
            if (this.suppressValueCheck)
                return;
            int val = this.sbHour.Value;
            if (val == 0)
            {
                this.sbHour.Value = 24;
                return;
            }
            if (val == 25)
            {
                this.sbHour.Value = 1;
                return;
            }
            val = 24 - val;
            this.internalSetValue = true;
            this.txtHour.Text = val.ToString("00");
            this.internalSetValue = false;
        }

        private void sbMinute_ValueChanged(object sender, EventArgs e)
        {
            if (this.suppressValueCheck)
                return;
            int val = this.sbMinute.Value;
            if (val == 0)
            {
                this.sbMinute.Value = 60;
                return;
            }
            if (val == 61)
            {
                this.sbMinute.Value = 1;
                return;
            }
            val = 60 - val;
            this.internalSetValue = true;
            this.txtMinute.Text = val.ToString("00");
            this.internalSetValue = false;
        }

        private void txtHour_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Up)
            {
                --this.sbHour.Value;
            }
            else if (e.KeyData == Keys.Down)
            {
                ++this.sbHour.Value;
            }
            else
            {
                return;
            }
            this.txtHour.SelectAll();
            e.Handled = true;
        }

        private void txtMinute_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Up)
            {
                --this.sbMinute.Value;
            }
            else if (e.KeyData == Keys.Down)
            {
                ++this.sbMinute.Value;
            }
            else
            {
                return;
            }
            this.txtMinute.SelectAll();
            e.Handled = true;
        }

        private void txtHour_MouseWheel(object sender, MouseEventArgs e)
        {
            if (e.Delta < 0)
            {
                ++this.sbHour.Value;
            }
            else
            {
                --this.sbHour.Value;
            }
        }

        private void txtMinute_MouseWheel(object sender, MouseEventArgs e)
        {
            if (e.Delta < 0)
            {
                ++this.sbMinute.Value;
            }
            else
            {
                --this.sbMinute.Value;
            }
        }

        private void txtHour_Enter(object sender, EventArgs e)
        {
            this.txtHour.SelectAll();
        }

        private void txtMinute_Enter(object sender, EventArgs e)
        {
            this.txtMinute.SelectAll();
        }

        /// <summary>
        /// An empty box counts as hour 0. Values outside 0 to 23, or text that does not parse,
        /// leave sbHour as it was, so GetValue may not match the text shown.
        /// </summary>
        private void txtHour_TextChanged(object sender, EventArgs e)
        {
            if (this.internalSetValue)
                return;
            int val = 0;
            string v = this.txtHour.Text;
            if (v.Length == 0 || int.TryParse(v, out val))
            {
                if (val >= 0 && val < 24)
                {
                    this.suppressValueCheck = true;
                    this.sbHour.Value = 24 - val;
                    this.suppressValueCheck = false;
                }
            }
        }

        private void txtMinute_TextChanged(object sender, EventArgs e)
        {
            if (this.internalSetValue)
                return;
            int val = 0;
            string v = this.txtMinute.Text;
            if (v.Length == 0 || int.TryParse(v, out val))
            {
                if (val >= 0 && val < 60)
                {
                    this.suppressValueCheck = true;
                    this.sbMinute.Value = 60 - val;
                    this.suppressValueCheck = false;
                }
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This method was automatically generated for you. It contains all components added in Design View.
        /// Do not modify the contents of this method in the Code Editor as it may cause errors.
        /// </summary>
		[
		SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification="Method contains automatically generated code.")
		]
        private void InitializeComponent()
        {
            this.labTime = new System.Windows.Forms.Label();
            this.labSeparator = new System.Windows.Forms.Label();
            this.sbHour = new System.Windows.Forms.VScrollBar();
            this.sbMinute = new System.Windows.Forms.VScrollBar();
            this.txtHour = new System.Windows.Forms.TextBox();
            this.txtMinute = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // labTime
            // 
            this.labTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labTime.Location = new System.Drawing.Point(3, 5);
            this.labTime.Name = "labTime";
            this.labTime.Size = new System.Drawing.Size(40, 17);
            this.labTime.TabIndex = 1;
            this.labTime.Text = "Time:";
            // 
            // labSeparator
            // 
            this.labSeparator.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labSeparator.Location = new System.Drawing.Point(87, 5);
            this.labSeparator.Name = "labSeparator";
            this.labSeparator.Size = new System.Drawing.Size(10, 17);
            this.labSeparator.TabIndex = 4;
            this.labSeparator.Text = ":";
            // 
            // sbHour
            // 
            this.sbHour.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.sbHour.LargeChange = 1;
            this.sbHour.Location = new System.Drawing.Point(68, 0);
            this.sbHour.Maximum = 25;
            this.sbHour.Name = "sbHour";
            this.sbHour.Size = new System.Drawing.Size(20, 27);
            this.sbHour.TabIndex = 3;
            this.sbHour.ValueChanged += new System.EventHandler(this.sbHour_ValueChanged);
            // 
            // sbMinute
            // 
            this.sbMinute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.sbMinute.LargeChange = 1;
            this.sbMinute.Location = new System.Drawing.Point(120, 0);
            this.sbMinute.Maximum = 61;
            this.sbMinute.Name = "sbMinute";
            this.sbMinute.Size = new System.Drawing.Size(20, 27);
            this.sbMinute.TabIndex = 6;
            this.sbMinute.ValueChanged += new System.EventHandler(this.sbMinute_ValueChanged);
            // 
            // txtHour
            // 
            this.txtHour.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtHour.Location = new System.Drawing.Point(44, 2);
            this.txtHour.Name = "txtHour";
            this.txtHour.Size = new System.Drawing.Size(25, 23);
            this.txtHour.TabIndex = 2;
            this.txtHour.Text = "00";
            this.txtHour.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtHour.TextChanged += new System.EventHandler(this.txtHour_TextChanged);
            this.txtHour.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.upContainer_PreviewKeyDown);
            this.txtHour.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtHour_KeyDown);
            this.txtHour.Enter += new System.EventHandler(this.txtHour_Enter);
            // 
            // txtMinute
            // 
            this.txtMinute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMinute.Location = new System.Drawing.Point(96, 2);
            this.txtMinute.Name = "txtMinute";
            this.txtMinute.Size = new System.Drawing.Size(25, 23);
            this.txtMinute.TabIndex = 5;
            this.txtMinute.Text = "00";
            this.txtMinute.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtMinute.TextChanged += new System.EventHandler(this.txtMinute_TextChanged);
            this.txtMinute.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.upContainer_PreviewKeyDown);
            this.txtMinute.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtMinute_KeyDown);
            this.txtMinute.Enter += new System.EventHandler(this.txtMinute_Enter);
            // 
            // TimePortionEditUI
            // 
            this.Controls.Add(this.txtMinute);
            this.Controls.Add(this.txtHour);
            this.Controls.Add(this.sbMinute);
            this.Controls.Add(this.sbHour);
            this.Controls.Add(this.labSeparator);
            this.Controls.Add(this.labTime);
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.Name = "TimePortionEditUI";
            this.Size = new System.Drawing.Size(140, 27);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
    }
}
