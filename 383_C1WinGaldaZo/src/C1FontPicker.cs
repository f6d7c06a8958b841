using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Collections.Generic;
using C1.Win.GaldaZo.Localization;
using ComponentInfo = C1.Win.ComponentInfo;
using C1.Util.Win;
using DateInfo = C1.Win.DateInfo;
using C1.Win.Calendar;
using Misc = C1.Util.Win.Win32;

namespace C1.Win.GaldaZo
{
    /// <summary>
    /// Represents the Windows combo box control for selection of font.
    /// </summary>
    [DefaultEvent("ValueChanged")]
    [LicenseProvider]
    [ToolboxItem(true)]
    [C1Description("C1FontPicker", "Provides a drop-down list for font selection with additional visual styles.")]
    [ToolboxBitmap(typeof(C1FontPicker), "C1FontPicker.png")]
    public class C1FontPicker : C1BasePicker
    {
        private const int _defaultDropDownFormWidth = 300;
        private int _dropDownFormWidth;
        /// <summary>
        /// Gets a collection of fonts installed on system.
        /// </summary>
        /// <value>
        /// <para>
        /// The <see cref="UsedFonts"/> property returns a collection of <see cref="String"/> objects 
        /// that represent fonts installed on system that are displayed in <see cref="C1FontPicker"/> control.
        /// </para>
        /// </value>
        [MergableProperty(true)]
        [ReadOnly(true)]
        [RefreshPropertiesAttribute(RefreshProperties.Repaint)]
        [C1Category("Data")]
        [C1Description("C1FontPicker.UsedFonts", "Gets a collection of fonts installed on system.")]
        public static List<String> UsedFonts
        {
            get { return C1FontPicker.s_UsedFonts; }
        }

        /// <summary>
        /// Initializes a new instance of the C1FontPicker class.
        /// </summary>
        public C1FontPicker()
        {
            this.VisibleButtons = DropDownControlButtonFlags.DropDown;
            this.DataType = typeof(string);
            C1FontListBox fontListBox = ((C1FontPickerDropDownForm)this.DropDownForm).fontListBox1;
            // _fonts is static and shared by all pickers. Each constructor appends names that pass
            // this list box's filter, and duplicates are skipped. Arrow-key navigation steps
            // through this order.
            for (int i = 0; i < C1FontInfoCollection.InstalledFonts.Count; ++i)
            {
                C1FontInfo fi = (C1FontInfo)C1FontInfoCollection.InstalledFonts[i];
                if ((fontListBox.CheckStyle(fi)) &&
                    (((fontListBox.FontTypes & FontTypes.FixedSize) != 0 || !fi.FixedSize)) &&
                    ((fontListBox.FontTypes & FontTypes.VariableSize) != 0 || fi.FixedSize) &&
                    ((fontListBox.FontTypes & FontTypes.Raster) != 0 || fi.Type != FontType.Raster) &&
                    ((fontListBox.FontTypes & FontTypes.TrueType) != 0 || fi.Type != FontType.TrueType) &&
                    ((fontListBox.FontTypes & FontTypes.OpenType) != 0 || fi.Type != FontType.OpenType) &&
                    !_fonts.Contains(fi.Name))
                    _fonts.Add(fi.Name);
            }
            fontListBox.SelectedValueChanged += new EventHandler(FontListBox_SelectedValueChanged);
        }

        /// <summary>
        /// Gets or sets a width of drop down list of fonts.
        /// </summary>
        /// <value>
        /// <para>The <see cref="DropDownFormWidth"/> property determines a width of drop 
        /// down list of fonts.</para>
        /// <para>0 value sets standard width of drop down list of fonts.</para>
        /// </value>
        [MergableProperty(true)]
        [DefaultValue(0)]
        [RefreshPropertiesAttribute(RefreshProperties.Repaint)]
        [C1Category("Behavior")]
        [C1Description("C1FontPicker.DropDownFormWidth", "Gets or sets a width of drop down list of fonts.")]
        public int DropDownFormWidth
        {
            get { return this._dropDownFormWidth; }
            set
            {
                this._dropDownFormWidth = value;
                // Negative widths are stored as 0. A value of 0 gives the default width of 300.
                if (this._dropDownFormWidth < 0)
                    this._dropDownFormWidth = 0;
                if (this._dropDownFormWidth > 0)
                    this.DropDownForm.Width = this._dropDownFormWidth;
                else this.DropDownForm.Width = _defaultDropDownFormWidth;
            }
        }
        /// <summary>
        /// Gets the fully qualified name of the class that is created by default as a drop-down form.
        /// </summary>
        /// <value>
        /// <para>Read-only.</para>
        /// <para>Returns "C1.Win.GaldaZo.C1FontPickerDropDownForm".</para>
        /// </value>
        protected override string DefaultDropDownFormClassName
        {
            get { return "C1.Win.GaldaZo.C1FontPickerDropDownForm"; }
        }
        /// <summary>
        /// Gets or sets the visible buttons in the inner edit control.
        /// </summary>
        /// <remarks>
        /// <para>C1FontPicker displays only the drop-down button.</para>
        /// </remarks>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override DropDownControlButtonFlags VisibleButtons
        {
            get
            {
                return base.VisibleButtons;
            }
            set
            {
                base.VisibleButtons = value;
            }
        }
        /// <summary>
        /// Gets or sets the type of value.
        /// </summary>
        /// <remarks>
        /// C1FontPicker always returns the value as <see cref="String"/>.
        /// </remarks>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Type DataType
        {
            get { return base.DataType; }
            set { base.DataType = value; }
        }


        /// <summary>
        /// Converts the text to a font name value.
        /// </summary>
        /// <param name="e">A <see cref="C1BasePicker.TextToValueArgs"/> that contains the event data.</param>
        /// <returns>true if success else false.</returns>
        protected override bool TextToValue(ref C1BasePicker.TextToValueArgs e)
        {
            if (string.IsNullOrEmpty(e.Text))
                return false;
            C1FontInfo fi = C1FontInfoCollection.InstalledFonts.FindByName(e.Text);
            if (fi == null)
                return false;
            // 10122 Font type check
            if (fi.Type != FontType.TrueType && fi.Type != FontType.OpenType)
                return false;
            e.Value = e.Text;
            return true;
        }
        private static List<String> s_UsedFonts = new List<String>();
        private static List<string> _fonts = new List<string>();
        /// <summary>
        /// Converts the value to text and displays it in the inner edit control.
        /// </summary>
        /// <param name="e">A <see cref="C1BasePicker.ValueToTextArgs"/> that contains the event data.</param>
        protected override void ValueToText(ref C1BasePicker.ValueToTextArgs e)
        {
            e.Text = e.Value as String;
        }

        /// <summary>
        /// Raises the <see cref="Control.KeyDown"/> event. 
        /// </summary>
        /// <param name="e">A <see cref="KeyEventArgs"/> that contains the event data.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (!this.ReadOnly)
            {
                string name;
                int index;
                switch (e.KeyData)
                {
                    // With no value, Up selects the first font. A value not found in _fonts, or
                    // the first one, does not move.
                    case Keys.Up:
                        name = (Value).ToString();
                        index = _fonts.IndexOf(name);
                        if (string.IsNullOrEmpty(name))
                            SetValue(_fonts[0]);
                        else if (index > 0)
                            SetValue(_fonts[index - 1]);
                        break;
                    // With no value, Down selects the first font. A value not found in _fonts, or
                    // the last one, does not move.
                    case Keys.Down:
                        name = (Value).ToString();
                        index = _fonts.IndexOf(name);
                        if (string.IsNullOrEmpty(name))
                            SetValue(_fonts[0]);
                        else if (index != -1 && index < _fonts.Count - 1)
                            SetValue(_fonts[index + 1]);
                        break;
                }
            }
            base.OnKeyDown(e);
        }
        /// <summary>
		/// Raises the <see cref="C1BasePicker.ValueChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data. </param>
		protected override void OnValueChanged(EventArgs e)
        {
            C1FontPickerDropDownForm dropDownForm = (C1FontPickerDropDownForm)this.DropDownForm;
            // Keeps the drop-down selection in step with the value.
            dropDownForm.Value = (Value).ToString();
            base.OnValueChanged(e);
        }

        /// <summary>
        /// Updates the value when the selected font in the drop-down list changes.
        /// </summary>
        private void FontListBox_SelectedValueChanged(object sender, EventArgs e)
        {
            string fName = ((C1FontListBox)sender).SelectedFontName;
            // Skips unchanged names so that selection changes do not loop back through
            // OnValueChanged.
            if (!fName.Equals(Value))
                this.SetValue(fName);
        }
        private void SetValue(object value)
        {
            Value = value;
            // When the text is detached from the value, it must be updated explicitly to show the
            // new font.
            if (TextDetached)
                Text = value.ToString();
        }

        /// <summary>
        /// Gets path in Visual Style directory where the theme files of the C1FontPicker control reside.
        /// <see cref="Theme.RelativeThemeFilesDir"/>
        /// </summary>
        /// <remarks>
        /// <para>Read-only.</para>
        /// <para>Returns "GaldaZo\\C1FontPicker\\".</para>
        /// </remarks>
        protected internal override string DefaultThemeRootPath
        {
            get { return @"GaldaZo\C1FontPicker\"; }
        }


        /// <summary>
		/// Handles theme changed event and updates inner state according to new theme.
		/// Actual only at runtime.
		/// </summary>
		/// <param name="theme">New <see cref="Theme"/>.</param>
		/// <param name="themeDescriptor">New <see cref="ThemeDescriptor"/>.</param>
		/// <param name="visualStyle">New <see cref="VisualStyle"/>.</param>
		internal override void OnThemeChanged(object theme, ThemeDescriptor themeDescriptor, VisualStyle visualStyle)
        {
            base.OnThemeChanged(theme, themeDescriptor, visualStyle);
        }

    }

}
