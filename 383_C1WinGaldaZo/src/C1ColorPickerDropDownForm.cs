/*
 * Hosts the picker's drop-down, which has three tabs: web colors, system colors and a custom
 * editor. All three are kept in step with one shared color, `_value`. When the form is shown, it
 * copies the owner's `AllowTransparent` and `AllowEmpty` flags, loads the owner's color and opens
 * the tab whose editor matches that color. A pick in either list is pushed to the owner at once
 * through `SetColorAndText`. The custom editor reaches the owner only when it raises
 * `ColorSelected`. While the form writes into its own editors, `_updateCount` is nonzero, so the
 * editors' change events are ignored instead of echoing back.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.GaldaZo
{
    using C1.Win.CalviNix;
    using System.ComponentModel.Design;
    using C1.Win.GaldaZo.Localization;

    /// <summary>
    /// Represents the <see cref="C1ColorPicker"/> drop down.
    /// </summary>
    public class C1ColorPickerDropDownForm : DropDownForm
    {
        #region Constants

        /// <summary>
        /// Bit flags that tell `UpdateControl` which editors to refresh. `All` (0x0007) is the OR
        /// of the three single bits.
        /// </summary>
        [Flags]
        enum Editors
        {
            None = 0x0000,

            WebColors = 0x0001,
            SystemColors = 0x0002,
            Custom = 0x0004,

            All = 0x0007,
        }

        #endregion

        #region Fields

        /// <summary>
        /// The color shared by all three editors. Writing through `Value` refreshes every editor,
        /// while the event handlers write this field directly and then refresh only the other two
        /// editors.
        /// </summary>
        private Color _value;
        /// <summary>
        /// Nesting counter for `BeginUpdate` and `EndUpdate`. Any nonzero count makes the selection
        /// handlers return early.
        /// </summary>
        private int _updateCount;

        #endregion

        #region Ctors

        /// <summary>
        /// Creates an instance of the <see cref="C1ColorPickerDropDownForm"/> object.
        /// </summary>
        public C1ColorPickerDropDownForm()
        {
            InitializeComponent();
            
            this.Options = DropDownFormOptionsFlags.Focusable |
                DropDownFormOptionsFlags.FixedWidth | DropDownFormOptionsFlags.FixedHeight;

            clbWebColors.ShowColors = ShowColors.Web;
            clbSystemColors.ShowColors = ShowColors.SystemColors;
        }

        #endregion

        #region Public

        #endregion

        #region Overrides

        /// <summary>
        /// Changes the value and hides the drop down UI.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnPostChanges(EventArgs e)
        {
            base.OnPostChanges(e);
            // Runs after the base processing. The owner's `Value` setter routes the color through
            // `Color`, which may swap `Transparent` or `Empty` for an allowed color.
            this.OwnerControl.Value = this.Value;
        }

        /// <summary>
        /// Initializes dropdown.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            if (this.Visible)
            {
                // When the owner forbids transparency, the `Transparent` entry is hidden from the
                // web list so it cannot be picked there.
                if (this.OwnerControl.AllowTransparent)
                {
                    clbWebColors.HiddenColors = null;
                }
                else
                {
                    clbWebColors.HiddenColors = new Color[] { Color.Transparent };
                }

                customColorEditor1.AllowTransparent = this.OwnerControl.AllowTransparent;

                customColorEditor1.AllowEmpty = this.OwnerControl.AllowEmpty;

                // The cast throws when the owner's value is not a `Color`, for example a database
                // null. The catch then falls back to `Transparent`.
                try
                {
                    Color? color = (Color)this.OwnerControl.Value;
                    this.Value = color != null ? (Color)color : Color.Transparent;
                }
                catch
                {
                    this.Value = Color.Transparent;
                }

                this.customColorEditor1.OldValue = this.Value;

                // `SelectedIndex` reflects the match made when `Value` was set above. The system
                // tab is checked first, then the web tab. A color matching neither list opens the
                // Custom tab.
                if (this.clbSystemColors.SelectedIndex >= 0)
                {
                    dtMain.SelectedTab = this.dtpSystemColors;
                    this.FocusControl = this.clbSystemColors;
                }
                else if (this.clbWebColors.SelectedIndex >= 0)
                {
                    dtMain.SelectedTab = this.dtpWebColors;
                    this.FocusControl = this.clbWebColors;
                }
                else
                {
                    dtMain.SelectedTab = this.dtpCustom;
                    this.FocusControl = this.customColorEditor1;
                }
            }
        }

        #endregion

        #region Internal

        #region DropDown colors

        /// <summary>
        /// Gets or sets the current color.
        /// </summary>
        internal Color Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
                // Refreshes every editor under the update lock, so their change events do not
                // write `_value` back or notify the owner.
                this.UpdateControl(Editors.All);
            }
        }   
     
        #endregion

        #endregion

        #region Private

        private C1ColorPicker OwnerControl
        {
            get
            {
                return (C1ColorPicker)base.OwnerControl;
            }
        }

        private bool UpdateLocked
        {
            get
            {
                return _updateCount != 0;
            }
        }

        private void BeginUpdate()
        {
            _updateCount++;
        }

        private void EndUpdate()
        {
            _updateCount--;
        }

        private void UpdateControl(Editors updateEditors)
        {
            // Paired with `EndUpdate` in `finally`, so the counter returns to zero even if an
            // editor setter throws.
            this.BeginUpdate();

            try
            {
                // update web colors' page
                if ((updateEditors & Editors.WebColors) != 0)
                {
                    clbWebColors.SelectedColor = _value; 
                }

                // update system colors' page
                if ((updateEditors & Editors.SystemColors) != 0)
                {
                    clbSystemColors.SelectedColor = _value; 
                }

                // update custom color editor
                if ((updateEditors & Editors.Custom) != 0)
                {
                    this.customColorEditor1.Value = _value; 
                }
            }
            finally
            {
                this.EndUpdate();
            }
        }

        private void clbWebColors_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
            {
                return;
            }

            // Handles a user pick in the web list. It skips refreshing the web list, which already
            // shows this color, and updates the owner immediately so its text follows while the
            // drop-down stays open.
            _value = clbWebColors.SelectedColor;
            this.UpdateControl(Editors.SystemColors | Editors.Custom);
            this.OwnerControl.SetColorAndText(_value);
        }

        private void clbSystemColors_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
            {
                return;
            }

            _value = clbSystemColors.SelectedColor;
            this.UpdateControl(Editors.WebColors | Editors.Custom);
            this.OwnerControl.SetColorAndText(_value);
        }

        private void customColorEditor1_ColorChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
            {
                return;
            }

            // Changes in the custom editor only sync the two lists. The owner is not told until
            // `customColorEditor1_ColorSelected`.
            _value = customColorEditor1.Value;
            this.UpdateControl(Editors.WebColors | Editors.SystemColors);
        }

        private void clbWebColors_MouseUp(object sender, MouseEventArgs e)
        {
            // A mouse release in the list closes the drop-down. The selection has already reached
            // the owner through `SelectedIndexChanged`.
            this.CloseDropDown(true);
        }

        private void clbSystemColors_MouseUp(object sender, MouseEventArgs e)
        {
            this.CloseDropDown(true);
        }

        private void customColorEditor1_ColorSelected(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
            {
                return;
            }

            // Commits the custom color. It does the same sync as the list handlers, then updates
            // the owner and closes.
            _value = customColorEditor1.Value;
            this.UpdateControl(Editors.WebColors | Editors.SystemColors);
            this.OwnerControl.SetColorAndText(_value);
            this.CloseDropDown(true);
        }

        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The owned `components` container is disposed only on explicit disposal, not from a
            // finalizer path.
            if ( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
        
        private System.ComponentModel.IContainer components;
        private C1.Win.CalviNix.C1DockingTab dtMain;
        private C1.Win.CalviNix.C1DockingTabPage dtpWebColors;
        private C1ColorListBox clbWebColors;
        private C1.Win.CalviNix.C1DockingTabPage dtpSystemColors;
        private C1.Win.CalviNix.C1DockingTabPage dtpCustom;
        private C1ColorListBox clbSystemColors;
        private C1CustomColorEditor customColorEditor1;

        #region Designer generated code
        private void InitializeComponent()
        {
            this.dtMain = new C1.Win.CalviNix.C1DockingTab();
            this.dtpWebColors = new C1.Win.CalviNix.C1DockingTabPage();
            this.clbWebColors = new C1.Win.GaldaZo.C1ColorListBox();
            this.dtpSystemColors = new C1.Win.CalviNix.C1DockingTabPage();
            this.clbSystemColors = new C1.Win.GaldaZo.C1ColorListBox();
            this.dtpCustom = new C1.Win.CalviNix.C1DockingTabPage();
            this.customColorEditor1 = new C1.Win.GaldaZo.C1CustomColorEditor();
            ((System.ComponentModel.ISupportInitialize)(this.dtMain)).BeginInit();
            this.dtMain.SuspendLayout();
            this.dtpWebColors.SuspendLayout();
            this.dtpSystemColors.SuspendLayout();
            this.dtpCustom.SuspendLayout();
            this.SuspendLayout();
            // 
            // dtMain
            // 
            this.dtMain.Controls.Add(this.dtpWebColors);
            this.dtMain.Controls.Add(this.dtpSystemColors);
            this.dtMain.Controls.Add(this.dtpCustom);
            this.dtMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dtMain.Location = new System.Drawing.Point(0, 0);
            this.dtMain.Name = "dtMain";
            this.dtMain.SelectedIndex = 3;
            this.dtMain.Size = new System.Drawing.Size(300, 380);
            this.dtMain.TabIndex = 1;
            this.dtMain.TabsCanFocus = false;
            this.dtMain.TabsSpacing = 0;
            this.dtMain.VisualStyle = C1.Win.CalviNix.VisualStyle.System;
            this.dtMain.VisualStyleBase = C1.Win.CalviNix.VisualStyle.System;
            // 
            // dtpWebColors
            // 
            this.dtpWebColors.Controls.Add(this.clbWebColors);
            this.dtpWebColors.Location = new System.Drawing.Point(2, 25);
            this.dtpWebColors.Name = "dtpWebColors";
            this.dtpWebColors.Size = new System.Drawing.Size(294, 351);
            this.dtpWebColors.TabIndex = 0;
            this.dtpWebColors.Text = "Web";
            // 
            // clbWebColors
            // 
            this.clbWebColors.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.clbWebColors.Dock = System.Windows.Forms.DockStyle.Fill;
            this.clbWebColors.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.clbWebColors.FormattingEnabled = true;
            this.clbWebColors.IntegralHeight = false;
            this.clbWebColors.ItemHeight = 18;
            this.clbWebColors.Location = new System.Drawing.Point(0, 0);
            this.clbWebColors.Name = "clbWebColors";
            this.clbWebColors.Size = new System.Drawing.Size(294, 351);
            this.clbWebColors.TabIndex = 0;
            this.clbWebColors.SelectedIndexChanged += new System.EventHandler(this.clbWebColors_SelectedIndexChanged);
            this.clbWebColors.MouseUp += new System.Windows.Forms.MouseEventHandler(this.clbWebColors_MouseUp);
            // 
            // dtpSystemColors
            // 
            this.dtpSystemColors.Controls.Add(this.clbSystemColors);
            this.dtpSystemColors.Location = new System.Drawing.Point(2, 25);
            this.dtpSystemColors.Name = "dtpSystemColors";
            this.dtpSystemColors.Size = new System.Drawing.Size(294, 351);
            this.dtpSystemColors.TabIndex = 1;
            this.dtpSystemColors.Text = "System";
            // 
            // clbSystemColors
            // 
            this.clbSystemColors.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.clbSystemColors.Dock = System.Windows.Forms.DockStyle.Fill;
            this.clbSystemColors.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.clbSystemColors.FormattingEnabled = true;
            this.clbSystemColors.IntegralHeight = false;
            this.clbSystemColors.ItemHeight = 18;
            this.clbSystemColors.Location = new System.Drawing.Point(0, 0);
            this.clbSystemColors.Name = "clbSystemColors";
            this.clbSystemColors.Size = new System.Drawing.Size(294, 351);
            this.clbSystemColors.TabIndex = 0;
            this.clbSystemColors.SelectedIndexChanged += new System.EventHandler(this.clbSystemColors_SelectedIndexChanged);
            this.clbSystemColors.MouseUp += new System.Windows.Forms.MouseEventHandler(this.clbSystemColors_MouseUp);
            // 
            // dtpCustom
            // 
            this.dtpCustom.BackColor = System.Drawing.SystemColors.Control;
            this.dtpCustom.Controls.Add(this.customColorEditor1);
            this.dtpCustom.Location = new System.Drawing.Point(2, 25);
            this.dtpCustom.Name = "dtpCustom";
            this.dtpCustom.Size = new System.Drawing.Size(294, 351);
            this.dtpCustom.TabIndex = 2;
            this.dtpCustom.Text = "Custom";
            // 
            // customColorEditor1
            // 
            this.customColorEditor1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.customColorEditor1.Location = new System.Drawing.Point(0, 0);
            this.customColorEditor1.Name = "customColorEditor1";
            this.customColorEditor1.Size = new System.Drawing.Size(294, 351);
            this.customColorEditor1.TabIndex = 0;
            this.customColorEditor1.VisualStyle = VisualStyle.System;
            this.customColorEditor1.ColorSelected += new System.EventHandler(this.customColorEditor1_ColorSelected);
            this.customColorEditor1.ColorChanged += new System.EventHandler(this.customColorEditor1_ColorChanged);
            // 
            // ColorPickerDropDownForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(300, 380);
            this.Controls.Add(this.dtMain);
            this.Name = "ColorDropDownForm";
            this.Text = "ColorPickerDropDownForm";
            ((System.ComponentModel.ISupportInitialize)(this.dtMain)).EndInit();
            this.dtMain.ResumeLayout(false);
            this.dtpWebColors.ResumeLayout(false);
            this.dtpSystemColors.ResumeLayout(false);
            this.dtpCustom.ResumeLayout(false);
            this.ResumeLayout(false);

		}		
		#endregion
		#endregion
    }
}
