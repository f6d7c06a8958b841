/*
 * Presents a floating settings panel of check boxes that mirror behavior properties of a MisaVia
 * schedule, and writes each change back by property name through the base form's SetValue. The
 * schedule constructor copies the current property values into the boxes while a flag silences the
 * change handlers, so loading writes nothing back. After that, every CheckedChanged handler pushes
 * its box's state immediately. In the edit-option group, the handlers for All, None and the six
 * flag boxes set each other's boxes to keep them consistent, and each such change fires further
 * handlers. Only the six flag handlers write EditOptions.
 */
using C1.Win.MisaVia.Localization;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.MisaVia.Design.Forms
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType]
    internal class ScheduleBehaviorForm : BaseFloatieForm
    {
        #region ** fields
        /// <summary>
        /// The schedule being edited; Initialize reads it, and the flag handlers build each new
        /// EditOptions value from it.
        /// </summary>
        MisaVia _schedule;
        /// <summary>
        /// True only while Initialize copies schedule values into the boxes; every handler checks
        /// it so that those programmatic Checked changes are not written back.
        /// </summary>
        bool _initializing;
        #endregion

        #region ** constructor

        /// <summary>
        /// Leaves _schedule null and skips Initialize, so the boxes keep the states set in
        /// InitializeComponent.
        /// </summary>
        internal ScheduleBehaviorForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(DesignStrings), this, this.GetType());
        }

        internal ScheduleBehaviorForm(MisaVia schedule)
            : base()
        {
            _schedule = schedule;
            // Also stored in the base form's _component, before any controls exist.
            this._component = schedule;
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(DesignStrings), this, this.GetType());
            // Must follow InitializeComponent, which creates the boxes and attaches the handlers
            // that _initializing then keeps quiet.
            Initialize();
        }
        #endregion

        #region ** overrides

        /// <summary>
        /// Returns true when any listed box differs from the state ResetValuesToDefault sets: the
        /// same ten boxes, with WorkTime and LargeButtons off by default and the rest on. The six
        /// edit flag boxes are not read directly.
        /// </summary>
        protected override bool RefreshControlsState()
        {
            return !_chkAll.Checked || !_chkContextMenu.Checked || !_chkReminder.Checked || !_chkToolTip.Checked || !_chkShowTitle.Checked || _chkWorkTime.Checked || _chkLargeButtons.Checked ||
                !_chkWeekViewType.Checked || !_chkAllDay.Checked || !_chkTimeLineStyle.Checked;
        }

        /// <summary>
        /// Runs with _initializing false, so each change fires its handler and is written to the
        /// schedule. Checking All also checks the six flag boxes through its handler, and those
        /// handlers write their EditOptions bits. Boxes already in their default state raise no
        /// event and write nothing.
        /// </summary>
        protected override void ResetValuesToDefault()
        {
            _chkAll.Checked = true;
            _chkContextMenu.Checked = true;
            _chkReminder.Checked = true;
            _chkToolTip.Checked = true;
            _chkShowTitle.Checked = true;
            _chkWorkTime.Checked = false;
            _chkLargeButtons.Checked = false;
            _chkWeekViewType.Checked = true;
            _chkTimeLineStyle.Checked = true;
            _chkAllDay.Checked = true;
            base.ResetValuesToDefault();
        }
        #endregion

        #region ** private methods
        private void Initialize()
        {
            _initializing = true;
            _chkContextMenu.Checked = _schedule.ShowContextMenu;
            _chkReminder.Checked = _schedule.ShowReminderForm;
            _chkToolTip.Checked = _schedule.ShowAppointmentToolTip;
            // Checked only for the Office2007 style; any other stored style shows as unchecked.
            _chkWeekViewType.Checked = _schedule.WeekViewStyle == WeekViewStyleEnum.Office2007;
            // Checked only for Hours; any other stored style shows as unchecked.
            _chkTimeLineStyle.Checked = _schedule.TimeLineStyle == TimeLineStyleEnum.Hours;

            // With the handlers silenced, All, None and the six flag boxes are each set straight
            // from the schedule's EditOptions, with no cross-updates between them.
            _chkAll.Checked = _schedule.EditOptions == EditOptions.All;
            _chkNone.Checked = _schedule.EditOptions == EditOptions.None;
            _chkNew.Checked = (_schedule.EditOptions & EditOptions.AllowAppointmentCreate) != 0;
            _chkRemove.Checked = (_schedule.EditOptions & EditOptions.AllowAppointmentDelete) != 0;
            _chkEdit.Checked = (_schedule.EditOptions & EditOptions.AllowAppointmentEdit) != 0;
            _chkDrag.Checked = (_schedule.EditOptions & EditOptions.AllowDrag) != 0;
            _chkKeyboardDrag.Checked = (_schedule.EditOptions & EditOptions.AllowKeyboardDrag) != 0;
            _chkInplace.Checked = (_schedule.EditOptions & EditOptions.AllowInplaceEdit) != 0;

            _chkShowTitle.Checked = _schedule.ShowTitle;
            _chkWorkTime.Checked = _schedule.ShowWorkTimeOnly;
            _chkAllDay.Checked = _schedule.ShowAllDayArea;
            _chkLargeButtons.Checked = _schedule.LargeButtons;

            _initializing = false;
        }
        #endregion
        #region ** event handlers
        private void _chkReminder_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!_initializing)
            {
                // Each plain property box follows this pattern: skip while loading, otherwise pass
                // the property name and the box's Checked value to SetValue.
                SetValue("ShowReminderForm", _chkReminder.Checked);
            }
        }

        private void _chkToolTip_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!_initializing)
            {
                SetValue("ShowAppointmentToolTip", _chkToolTip.Checked);
            }
        }

        private void _chkContextMenu_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!_initializing)
            {
                SetValue("ShowContextMenu", _chkContextMenu.Checked);
            }
        }

        #region Edit options
        /// <summary>
        /// Checking All checks the six flag boxes and clears None; each flag box that actually
        /// changes fires its own handler, which writes its bit. Unchecking All while all six flags
        /// are still checked puts the check back through RefreshAll, so All clears only when a flag
        /// box is cleared.
        /// </summary>
        private void _chkAll_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!_initializing)
            {
                if (_chkAll.Checked)
                {
                    _chkNew.Checked = _chkRemove.Checked = _chkEdit.Checked = _chkDrag.Checked = _chkKeyboardDrag.Checked = _chkInplace.Checked = true;
                    _chkNone.Checked = false;
                }
                else
                {
                    RefreshAll();
                }
            }
        }
        /// <summary>
        /// Checks All once every flag box is checked; that fires the All handler, which finds the
        /// flags already set and only clears None.
        /// </summary>
        private void RefreshAll()
        {
            if (_chkNew.Checked && _chkRemove.Checked && _chkEdit.Checked && _chkDrag.Checked && _chkKeyboardDrag.Checked && _chkInplace.Checked)
            {
                _chkAll.Checked = true;
            }
        }
        /// <summary>
        /// Checks None once every flag box is clear; the None handler then clears All, and the
        /// flags raise no events because they are already clear.
        /// </summary>
        private void RefreshNone()
        {
            if (!_chkNew.Checked && !_chkRemove.Checked && !_chkEdit.Checked && !_chkDrag.Checked && !_chkKeyboardDrag.Checked && !_chkInplace.Checked)
            {
                _chkNone.Checked = true;
            }
        }
        /// <summary>
        /// Checking None clears all six flags and All, and each flag handler removes its bit from
        /// EditOptions. Unchecking None by hand changes nothing else.
        /// </summary>
        private void _chkNone_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!_initializing)
            {
                if (_chkNone.Checked)
                {
                    _chkNew.Checked = _chkRemove.Checked = _chkEdit.Checked = _chkDrag.Checked = _chkKeyboardDrag.Checked = _chkInplace.Checked = _chkAll.Checked = false;
                }
            }
        }
        /// <summary>
        /// All six flag boxes follow this pattern. Checking clears None, may check All, then ORs
        /// the bit into the schedule's current EditOptions; clearing unchecks All, may check None,
        /// then removes the bit. For example, with AllowDrag and AllowInplaceEdit set, clearing
        /// this box writes only AllowInplaceEdit.
        /// </summary>
        private void _chkDrag_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!_initializing)
            {
                if (_chkDrag.Checked)
                {
                    // RefreshAll runs before SetValue, so checking the last clear flag checks All
                    // first and the bit is written afterwards. The new value comes from
                    // _schedule.EditOptions at that moment, not from the other boxes.
                    _chkNone.Checked = false; RefreshAll();
                    SetValue("EditOptions", _schedule.EditOptions | EditOptions.AllowDrag);
                }
                else { _chkAll.Checked = false; RefreshNone(); SetValue("EditOptions", (_schedule.EditOptions & ~EditOptions.AllowDrag)); }
            }
        }

        private void _chkKeyboardDrag_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!_initializing)
            {
                if (_chkKeyboardDrag.Checked)
                {
                    _chkNone.Checked = false; RefreshAll();
                    SetValue("EditOptions", _schedule.EditOptions | EditOptions.AllowKeyboardDrag);
                }
                else { _chkAll.Checked = false; RefreshNone(); SetValue("EditOptions", _schedule.EditOptions & ~EditOptions.AllowKeyboardDrag); }
            }
        }

        private void _chkInplace_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!_initializing)
            {
                if (_chkInplace.Checked)
                {
                    _chkNone.Checked = false; RefreshAll();
                    SetValue("EditOptions", _schedule.EditOptions | EditOptions.AllowInplaceEdit);
                }
                else { _chkAll.Checked = false; RefreshNone(); SetValue("EditOptions", _schedule.EditOptions & ~EditOptions.AllowInplaceEdit); }
            }
        }

        private void _chkNew_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!_initializing)
            {
                if (_chkNew.Checked)
                {
                    _chkNone.Checked = false; RefreshAll();
                    SetValue("EditOptions", _schedule.EditOptions | EditOptions.AllowAppointmentCreate);
                }
                else { _chkAll.Checked = false; RefreshNone(); SetValue("EditOptions", _schedule.EditOptions & ~EditOptions.AllowAppointmentCreate); }
            }
        }

        private void _chkEdit_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!_initializing)
            {
                if (_chkEdit.Checked)
                {
                    _chkNone.Checked = false; RefreshAll();
                    SetValue("EditOptions", _schedule.EditOptions | EditOptions.AllowAppointmentEdit);
                }
                else { _chkAll.Checked = false; RefreshNone(); SetValue("EditOptions", _schedule.EditOptions & ~EditOptions.AllowAppointmentEdit); }
            }
        }

        private void _chkRemove_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!_initializing)
            {
                if (_chkRemove.Checked)
                {
                    _chkNone.Checked = false; RefreshAll();
                    SetValue("EditOptions", _schedule.EditOptions | EditOptions.AllowAppointmentDelete);
                }
                else { _chkAll.Checked = false; RefreshNone(); SetValue("EditOptions", _schedule.EditOptions & ~EditOptions.AllowAppointmentDelete); }
            }
        }
        #endregion

        private void _chkShowTitle_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!_initializing)
            {
                SetValue("ShowTitle", _chkShowTitle.Checked);
            }
        }

        private void _chkWorkTime_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!_initializing)
            {
                SetValue("ShowWorkTimeOnly", _chkWorkTime.Checked);
            }
        }

        private void _chkAllDay_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!_initializing)
            {
                SetValue("ShowAllDayArea", _chkAllDay.Checked);
            }
        }

        private void _chkLargeButtons_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!_initializing)
            {
                SetValue("LargeButtons", _chkLargeButtons.Checked);
            }
        }

        private void _chkWeekViewType_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!_initializing)
            {
                // Unchecked always writes Standard, even if the schedule held some other style
                // when the form loaded.
                SetValue("WeekViewStyle", _chkWeekViewType.Checked ? WeekViewStyleEnum.Office2007 : WeekViewStyleEnum.Standard);
            }
        }

        private void _chkTimeLineStyle_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!_initializing)
            {
                // Unchecked always writes Days, whatever style the schedule held when the form
                // loaded.
                SetValue("TimeLineStyle", _chkTimeLineStyle.Checked ? TimeLineStyleEnum.Hours : TimeLineStyleEnum.Days);
            }
        }
        #endregion

        #region Designer generated:
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // The base form's own cleanup runs after this form's components are released.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._chkContextMenu = new System.Windows.Forms.CheckBox();
            this._chkToolTip = new System.Windows.Forms.CheckBox();
            this._chkReminder = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this._chkKeyboardDrag = new System.Windows.Forms.CheckBox();
            this._chkRemove = new System.Windows.Forms.CheckBox();
            this._chkEdit = new System.Windows.Forms.CheckBox();
            this._chkNew = new System.Windows.Forms.CheckBox();
            this._chkNone = new System.Windows.Forms.CheckBox();
            this._chkInplace = new System.Windows.Forms.CheckBox();
            this._chkDrag = new System.Windows.Forms.CheckBox();
            this._chkAll = new System.Windows.Forms.CheckBox();
            this._chkShowTitle = new System.Windows.Forms.CheckBox();
            this._chkLargeButtons = new System.Windows.Forms.CheckBox();
            this._chkWorkTime = new System.Windows.Forms.CheckBox();
            this._chkAllDay = new System.Windows.Forms.CheckBox();
            this._chkWeekViewType = new System.Windows.Forms.CheckBox();
            this._chkTimeLineStyle = new System.Windows.Forms.CheckBox();
            this.panelCaption.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelCaption
            // 
            this.panelCaption.Margin = new System.Windows.Forms.Padding(2);
            this.panelCaption.Size = new System.Drawing.Size(493, 22);
            // 
            // panelContent
            // 
            this.panelContent.AutoSize = true;
            this.panelContent.Controls.Add(this._chkTimeLineStyle);
            this.panelContent.Controls.Add(this._chkWeekViewType);
            this.panelContent.Controls.Add(this._chkShowTitle);
            this.panelContent.Controls.Add(this._chkLargeButtons);
            this.panelContent.Controls.Add(this._chkAllDay);
            this.panelContent.Controls.Add(this._chkWorkTime);
            this.panelContent.Controls.Add(this.groupBox1);
            this.panelContent.Controls.Add(this._chkToolTip);
            this.panelContent.Controls.Add(this._chkReminder);
            this.panelContent.Controls.Add(this._chkContextMenu);
            this.panelContent.Margin = new System.Windows.Forms.Padding(2);
            this.panelContent.Size = new System.Drawing.Size(493, 342);
            this.panelContent.Controls.SetChildIndex(this._chkContextMenu, 0);
            this.panelContent.Controls.SetChildIndex(this._chkReminder, 0);
            this.panelContent.Controls.SetChildIndex(this._chkToolTip, 0);
            this.panelContent.Controls.SetChildIndex(this.linkResetToDefault, 0);
            this.panelContent.Controls.SetChildIndex(this.groupBox1, 0);
            this.panelContent.Controls.SetChildIndex(this._chkWorkTime, 0);
            this.panelContent.Controls.SetChildIndex(this._chkAllDay, 0);
            this.panelContent.Controls.SetChildIndex(this._chkLargeButtons, 0);
            this.panelContent.Controls.SetChildIndex(this._chkShowTitle, 0);
            this.panelContent.Controls.SetChildIndex(this._chkWeekViewType, 0);
            this.panelContent.Controls.SetChildIndex(this._chkTimeLineStyle, 0);
            // 
            // linkResetToDefault
            // 
            this.linkResetToDefault.Location = new System.Drawing.Point(13, 314);
            this.linkResetToDefault.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.linkResetToDefault.TabIndex = 9;
            // 
            // labFormCaption
            // 
            this.labFormCaption.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labFormCaption.Size = new System.Drawing.Size(471, 18);
            this.labFormCaption.TabIndex = 0;
            this.labFormCaption.Text = "Settings";
            // 
            // _chkContextMenu
            // 
            this._chkContextMenu.AutoSize = true;
            this._chkContextMenu.Checked = true;
            this._chkContextMenu.CheckState = System.Windows.Forms.CheckState.Checked;
            this._chkContextMenu.Location = new System.Drawing.Point(229, 66);
            this._chkContextMenu.Margin = new System.Windows.Forms.Padding(2);
            this._chkContextMenu.Name = "_chkContextMenu";
            this._chkContextMenu.Size = new System.Drawing.Size(123, 17);
            this._chkContextMenu.TabIndex = 5;
            this._chkContextMenu.Text = "Show &Context Menu";
            this._chkContextMenu.UseVisualStyleBackColor = true;
            this._chkContextMenu.CheckedChanged += new System.EventHandler(this._chkContextMenu_CheckedChanged);
            // 
            // _chkToolTip
            // 
            this._chkToolTip.AutoSize = true;
            this._chkToolTip.Checked = true;
            this._chkToolTip.CheckState = System.Windows.Forms.CheckState.Checked;
            this._chkToolTip.Location = new System.Drawing.Point(229, 40);
            this._chkToolTip.Margin = new System.Windows.Forms.Padding(2);
            this._chkToolTip.Name = "_chkToolTip";
            this._chkToolTip.Size = new System.Drawing.Size(153, 17);
            this._chkToolTip.TabIndex = 4;
            this._chkToolTip.Text = "Show A&ppointment ToolTip";
            this._chkToolTip.UseVisualStyleBackColor = true;
            this._chkToolTip.CheckedChanged += new System.EventHandler(this._chkToolTip_CheckedChanged);
            // 
            // _chkReminder
            // 
            this._chkReminder.AutoSize = true;
            this._chkReminder.Checked = true;
            this._chkReminder.CheckState = System.Windows.Forms.CheckState.Checked;
            this._chkReminder.Location = new System.Drawing.Point(229, 14);
            this._chkReminder.Margin = new System.Windows.Forms.Padding(2);
            this._chkReminder.Name = "_chkReminder";
            this._chkReminder.Size = new System.Drawing.Size(127, 17);
            this._chkReminder.TabIndex = 3;
            this._chkReminder.Text = "Show &Reminder Form";
            this._chkReminder.UseVisualStyleBackColor = true;
            this._chkReminder.CheckedChanged += new System.EventHandler(this._chkReminder_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.AutoSize = true;
            this.groupBox1.Controls.Add(this._chkKeyboardDrag);
            this.groupBox1.Controls.Add(this._chkRemove);
            this.groupBox1.Controls.Add(this._chkEdit);
            this.groupBox1.Controls.Add(this._chkNew);
            this.groupBox1.Controls.Add(this._chkNone);
            this.groupBox1.Controls.Add(this._chkInplace);
            this.groupBox1.Controls.Add(this._chkDrag);
            this.groupBox1.Controls.Add(this._chkAll);
            this.groupBox1.Location = new System.Drawing.Point(5, 139);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox1.Size = new System.Drawing.Size(477, 173);
            this.groupBox1.TabIndex = 8;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Edit Options";
            // 
            // _chkKeyboardDrag
            // 
            this._chkKeyboardDrag.AutoSize = true;
            this._chkKeyboardDrag.Checked = true;
            this._chkKeyboardDrag.CheckState = System.Windows.Forms.CheckState.Checked;
            this._chkKeyboardDrag.Location = new System.Drawing.Point(224, 42);
            this._chkKeyboardDrag.Margin = new System.Windows.Forms.Padding(2);
            this._chkKeyboardDrag.Name = "_chkKeyboardDrag";
            this._chkKeyboardDrag.Size = new System.Drawing.Size(146, 17);
            this._chkKeyboardDrag.TabIndex = 3;
            this._chkKeyboardDrag.Text = "Allow &Keyboard Dragging";
            this._chkKeyboardDrag.UseVisualStyleBackColor = true;
            this._chkKeyboardDrag.CheckedChanged += new System.EventHandler(this._chkKeyboardDrag_CheckedChanged);
            // 
            // _chkRemove
            // 
            this._chkRemove.AutoSize = true;
            this._chkRemove.Checked = true;
            this._chkRemove.CheckState = System.Windows.Forms.CheckState.Checked;
            this._chkRemove.Location = new System.Drawing.Point(224, 138);
            this._chkRemove.Margin = new System.Windows.Forms.Padding(2);
            this._chkRemove.Name = "_chkRemove";
            this._chkRemove.Size = new System.Drawing.Size(93, 17);
            this._chkRemove.TabIndex = 7;
            this._chkRemove.Text = "Allow Re&move";
            this._chkRemove.UseVisualStyleBackColor = true;
            this._chkRemove.CheckedChanged += new System.EventHandler(this._chkRemove_CheckedChanged);
            // 
            // _chkEdit
            // 
            this._chkEdit.AutoSize = true;
            this._chkEdit.Checked = true;
            this._chkEdit.CheckState = System.Windows.Forms.CheckState.Checked;
            this._chkEdit.Location = new System.Drawing.Point(224, 90);
            this._chkEdit.Margin = new System.Windows.Forms.Padding(2);
            this._chkEdit.Name = "_chkEdit";
            this._chkEdit.Size = new System.Drawing.Size(72, 17);
            this._chkEdit.TabIndex = 5;
            this._chkEdit.Text = "Allow &Edit";
            this._chkEdit.UseVisualStyleBackColor = true;
            this._chkEdit.CheckedChanged += new System.EventHandler(this._chkEdit_CheckedChanged);
            // 
            // _chkNew
            // 
            this._chkNew.AutoSize = true;
            this._chkNew.Checked = true;
            this._chkNew.CheckState = System.Windows.Forms.CheckState.Checked;
            this._chkNew.Location = new System.Drawing.Point(224, 114);
            this._chkNew.Margin = new System.Windows.Forms.Padding(2);
            this._chkNew.Name = "_chkNew";
            this._chkNew.Size = new System.Drawing.Size(97, 17);
            this._chkNew.TabIndex = 6;
            this._chkNew.Text = "A&llow Add New";
            this._chkNew.UseVisualStyleBackColor = true;
            this._chkNew.CheckedChanged += new System.EventHandler(this._chkNew_CheckedChanged);
            // 
            // _chkNone
            // 
            this._chkNone.AutoSize = true;
            this._chkNone.Location = new System.Drawing.Point(11, 49);
            this._chkNone.Margin = new System.Windows.Forms.Padding(2);
            this._chkNone.Name = "_chkNone";
            this._chkNone.Size = new System.Drawing.Size(51, 17);
            this._chkNone.TabIndex = 1;
            this._chkNone.Text = "&None";
            this._chkNone.UseVisualStyleBackColor = true;
            this._chkNone.CheckedChanged += new System.EventHandler(this._chkNone_CheckedChanged);
            // 
            // _chkInplace
            // 
            this._chkInplace.AutoSize = true;
            this._chkInplace.Checked = true;
            this._chkInplace.CheckState = System.Windows.Forms.CheckState.Checked;
            this._chkInplace.Location = new System.Drawing.Point(224, 66);
            this._chkInplace.Margin = new System.Windows.Forms.Padding(2);
            this._chkInplace.Name = "_chkInplace";
            this._chkInplace.Size = new System.Drawing.Size(128, 17);
            this._chkInplace.TabIndex = 4;
            this._chkInplace.Text = "Allow &In-Place Editing";
            this._chkInplace.UseVisualStyleBackColor = true;
            this._chkInplace.CheckedChanged += new System.EventHandler(this._chkInplace_CheckedChanged);
            // 
            // _chkDrag
            // 
            this._chkDrag.AutoSize = true;
            this._chkDrag.Checked = true;
            this._chkDrag.CheckState = System.Windows.Forms.CheckState.Checked;
            this._chkDrag.Location = new System.Drawing.Point(224, 18);
            this._chkDrag.Margin = new System.Windows.Forms.Padding(2);
            this._chkDrag.Name = "_chkDrag";
            this._chkDrag.Size = new System.Drawing.Size(133, 17);
            this._chkDrag.TabIndex = 2;
            this._chkDrag.Text = "Allow &Drag Operations";
            this._chkDrag.UseVisualStyleBackColor = true;
            this._chkDrag.CheckedChanged += new System.EventHandler(this._chkDrag_CheckedChanged);
            // 
            // _chkAll
            // 
            this._chkAll.AutoSize = true;
            this._chkAll.Checked = true;
            this._chkAll.CheckState = System.Windows.Forms.CheckState.Checked;
            this._chkAll.Location = new System.Drawing.Point(11, 22);
            this._chkAll.Margin = new System.Windows.Forms.Padding(2);
            this._chkAll.Name = "_chkAll";
            this._chkAll.Size = new System.Drawing.Size(37, 17);
            this._chkAll.TabIndex = 0;
            this._chkAll.Text = "&All";
            this._chkAll.UseVisualStyleBackColor = true;
            this._chkAll.CheckedChanged += new System.EventHandler(this._chkAll_CheckedChanged);
            // 
            // _chkShowTitle
            // 
            this._chkShowTitle.AutoSize = true;
            this._chkShowTitle.Checked = true;
            this._chkShowTitle.CheckState = System.Windows.Forms.CheckState.Checked;
            this._chkShowTitle.Location = new System.Drawing.Point(19, 14);
            this._chkShowTitle.Margin = new System.Windows.Forms.Padding(2);
            this._chkShowTitle.Name = "_chkShowTitle";
            this._chkShowTitle.Size = new System.Drawing.Size(73, 17);
            this._chkShowTitle.TabIndex = 0;
            this._chkShowTitle.Text = "Show &title";
            this._chkShowTitle.UseVisualStyleBackColor = true;
            this._chkShowTitle.CheckedChanged += new System.EventHandler(this._chkShowTitle_CheckedChanged);
            // 
            // _chkLargeButtons
            // 
            this._chkLargeButtons.AutoSize = true;
            this._chkLargeButtons.Location = new System.Drawing.Point(19, 66);
            this._chkLargeButtons.Margin = new System.Windows.Forms.Padding(2);
            this._chkLargeButtons.Name = "_chkLargeButtons";
            this._chkLargeButtons.Size = new System.Drawing.Size(111, 17);
            this._chkLargeButtons.TabIndex = 2;
            this._chkLargeButtons.Text = "Use large &buttons";
            this._chkLargeButtons.UseVisualStyleBackColor = true;
            this._chkLargeButtons.CheckedChanged += new System.EventHandler(this._chkLargeButtons_CheckedChanged);
            // 
            // _chkWorkTime
            // 
            this._chkWorkTime.AutoSize = true;
            this._chkWorkTime.Location = new System.Drawing.Point(19, 40);
            this._chkWorkTime.Margin = new System.Windows.Forms.Padding(2);
            this._chkWorkTime.Name = "_chkWorkTime";
            this._chkWorkTime.Size = new System.Drawing.Size(124, 17);
            this._chkWorkTime.TabIndex = 1;
            this._chkWorkTime.Text = "Show &work time only";
            this._chkWorkTime.UseVisualStyleBackColor = true;
            this._chkWorkTime.CheckedChanged += new System.EventHandler(this._chkWorkTime_CheckedChanged);
            // 
            // _chkAllDay
            // 
            this._chkAllDay.AutoSize = true;
            this._chkAllDay.Location = new System.Drawing.Point(19, 92);
            this._chkAllDay.Margin = new System.Windows.Forms.Padding(2);
            this._chkAllDay.Name = "_chkAllDay";
            this._chkAllDay.Size = new System.Drawing.Size(114, 17);
            this._chkAllDay.TabIndex = 3;
            this._chkAllDay.Text = "Show All-Da&y area";
            this._chkAllDay.UseVisualStyleBackColor = true;
            this._chkAllDay.CheckedChanged += new System.EventHandler(this._chkAllDay_CheckedChanged);
            // 
            // _chkWeekViewType
            // 
            this._chkWeekViewType.AutoSize = true;
            this._chkWeekViewType.Location = new System.Drawing.Point(229, 92);
            this._chkWeekViewType.Margin = new System.Windows.Forms.Padding(2);
            this._chkWeekViewType.Name = "_chkWeekViewType";
            this._chkWeekViewType.Size = new System.Drawing.Size(166, 17);
            this._chkWeekViewType.TabIndex = 6;
            this._chkWeekViewType.Text = "Show &Office 2007 Week View";
            this._chkWeekViewType.UseVisualStyleBackColor = true;
            this._chkWeekViewType.CheckedChanged += new System.EventHandler(this._chkWeekViewType_CheckedChanged);
            // 
            // _chkTimeLineStyle
            // 
            this._chkTimeLineStyle.AutoSize = true;
            this._chkTimeLineStyle.Checked = true;
            this._chkTimeLineStyle.CheckState = System.Windows.Forms.CheckState.Checked;
            this._chkTimeLineStyle.Location = new System.Drawing.Point(229, 118);
            this._chkTimeLineStyle.Margin = new System.Windows.Forms.Padding(2);
            this._chkTimeLineStyle.Name = "_chkTimeLineStyle";
            this._chkTimeLineStyle.Size = new System.Drawing.Size(141, 17);
            this._chkTimeLineStyle.TabIndex = 7;
            this._chkTimeLineStyle.Text = "Show &Hours in Time Line";
            this._chkTimeLineStyle.UseVisualStyleBackColor = true;
            this._chkTimeLineStyle.CheckedChanged += new System.EventHandler(this._chkTimeLineStyle_CheckedChanged);
            // 
            // ScheduleBehaviorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(493, 364);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "ScheduleBehaviorForm";
            this.Text = "ScheduleBehaviorForm";
            this.panelCaption.ResumeLayout(false);
            this.panelContent.ResumeLayout(false);
            this.panelContent.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private IContainer components;
        /// <summary>
        /// Holds the All and None boxes and the six flag boxes for the edit options.
        /// </summary>
        private GroupBox groupBox1;
        private CheckBox _chkReminder;
        private CheckBox _chkContextMenu;
        private CheckBox _chkToolTip;
        private CheckBox _chkRemove;
        private CheckBox _chkEdit;
        private CheckBox _chkNew;
        private CheckBox _chkNone;
        private CheckBox _chkInplace;
        private CheckBox _chkDrag;
        private CheckBox _chkAll;
        private CheckBox _chkShowTitle;
        private CheckBox _chkLargeButtons;
        private CheckBox _chkWorkTime;
        private CheckBox _chkAllDay;
        private CheckBox _chkWeekViewType;
        private CheckBox _chkTimeLineStyle;
        private CheckBox _chkKeyboardDrag;
        #endregion Designer generated
    }
}
