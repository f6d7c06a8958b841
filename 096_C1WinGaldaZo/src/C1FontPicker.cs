using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using C1.Win.GaldaZo.Localization;
using System.Windows.Forms;
using Design = System.ComponentModel.Design;

namespace C1.Win.GaldaZo
{
    /// <summary>
    /// Represents a Windows font picker control supporting additional visual styles. 
    /// </summary>
    [C1Description("C1FontPicker", "Represents a Windows font picker control supporting additional visual styles.")]
    [DefaultEvent("ValueChanged")]
    [ToolboxItem(true), LicenseProvider]
    [ToolboxBitmap(typeof(C1FontPicker), "C1FontPicker.png")]
	public class C1FontPicker : C1BasePicker
	{
        /// <summary>
        /// Width used for the drop-down when DropDownFormWidth is 0.
        /// </summary>
        private static int DefaultWidth = 300;
        
        /// <summary>
        /// Static, so every picker shares this list. It feeds the "recently used" group each time a
        /// drop-down opens.
        /// </summary>
        private static List<string> _usedFonts = new List<string>();
        /// <summary>
        /// Static list of the fonts that the arrow keys step through. Each new picker clears and
        /// rebuilds it, so all pickers share the last-built list.
        /// </summary>
        private static List<string> _usedFontsList = new List<string>();
        private int _dropDownFormWidth;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1FontPicker"/> class.
        /// </summary>
        public C1FontPicker()
            : base()
        {
            base.VisibleButtons = DropDownControlButtonFlags.DropDown;
            DataType = typeof(string);

            // The cast needs DropDownForm to be a C1FontPickerDropDownForm, which
            // DefaultDropDownFormClassName names.
            C1FontListBox fontListBox = ((C1FontPickerDropDownForm)this.DropDownForm).fontListBox1;

            _usedFontsList.Clear();
            for (int i = 0; i < C1FontInfoCollection.InstalledFonts.Count; i++)
            {
                C1FontInfo fontInfo = C1FontInfoCollection.InstalledFonts[i];
                // Each nested test below keeps the font unless it falls into a category missing
                // from FontTypes. With the FontTypes set by C1FontPickerDropDownForm, raster fonts
                // are dropped and fixed and variable pitch fonts are both kept.
                if (fontListBox.CheckStyle(fontInfo))
                {
                    if ((fontListBox.FontTypes & FontTypes.FixedSize) != 0 || !fontInfo.FixedSize)
                    {
                        if ((fontListBox.FontTypes & FontTypes.VariableSize) != 0 || fontInfo.FixedSize)
                        {
                            if ((fontListBox.FontTypes & FontTypes.Raster) != 0 || fontInfo.Type != FontType.Raster)
                            {
                                if ((fontListBox.FontTypes & FontTypes.TrueType) != 0 || fontInfo.Type != FontType.TrueType)
                                {
                                    if ((fontListBox.FontTypes & FontTypes.OpenType) != 0 || fontInfo.Type != FontType.OpenType)
                                    {
                                        _usedFontsList.Add(fontInfo.Name);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Picks made in the list are copied back into Value.
            fontListBox.SelectedValueChanged += new EventHandler(listBox_SelectedValueChanged);
        }

        #region Public members
        /// <summary>
        /// Gets a collection of fonts installed on system.
        /// </summary>
        /// <remarks>
        /// This property supports the control infrastructure and is not intended
        /// to be used directly from your code.
        /// </remarks>
        [MergableProperty(true)]
        [C1Category("Data")]
        [C1Description("C1FontPicker.UsedFonts", "Gets a collection of fonts installed on system.")]
        [ReadOnly(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public static List<string> UsedFonts
        {
            get
            {
                return _usedFonts;
            }
        }

        /// <summary>
        /// Gets or sets a width of drop down list of fonts.
        /// </summary>
        [C1Category("Behaviour")]
        [DefaultValue(0)]
        [C1Description("C1FontPicker.DropDownFormWidth", "Gets or sets a width of drop down list of fonts.")]
        [MergableProperty(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int DropDownFormWidth
        {
            get
            {
                return _dropDownFormWidth;
            }
            set
            {
                _dropDownFormWidth = value;
                // Negative widths are stored as 0.
                if (_dropDownFormWidth < 0)
                {
                    _dropDownFormWidth = 0;
                }
                // A width of 0 means DefaultWidth. For example, -5 is stored as 0 and gives a 300
                // pixel form, while 250 gives 250.
                if (_dropDownFormWidth > 0)
                {
                    this.DropDownForm.Width = _dropDownFormWidth;
                }
                else
                {
                    this.DropDownForm.Width = DefaultWidth;
                }
            }
        }

        #endregion

        #region Protected members

        ///<exclude/>
        protected override string DefaultDropDownFormClassName
        {
            // Must equal the full name of C1FontPickerDropDownForm, because the constructor casts
            // DropDownForm to that type.
            get { return "C1.Win.GaldaZo.C1FontPickerDropDownForm"; }
        }

        /// <summary>
        /// Gets or sets the DropDown buttons shown within the control.
        /// </summary>
        /// <remarks>
        /// This property supports the control infrastructure and is not intended
        /// to be used directly from your code.
        /// </remarks>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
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
        /// Gets or sets the type of the data to edit.
        /// </summary>
        /// <remarks>
        /// The data type is used by the <see cref="C1BasePicker.TextToValue"/> and the <see cref="C1BasePicker.ValueToText"/> methods.
        /// This property supports the control infrastructure and is not intended
        /// to be used directly from your code.
        /// </remarks>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public override Type DataType
        {
            get
            {
                return base.DataType;
            }

            set
            {
                base.DataType = value;
            }
        }

        /// <summary>
        /// Converts the content of the text box to the content of the <see cref="C1BasePicker.Value"/> property.
        /// </summary>
        /// <param name="e">A value to text conversion.</param>
        protected override bool TextToValue(ref C1BasePicker.TextToValueArgs e)
        {
            // Empty text is never accepted as a value.
            if (String.IsNullOrEmpty(e.Text)) return false;

            C1FontInfo fontInfo = C1FontInfoCollection.InstalledFonts.FindByName(e.Text);
            // A name that is installed but is neither TrueType nor OpenType is rejected, just like
            // an unknown name.
            if (fontInfo == null || (fontInfo.Type != FontType.TrueType && fontInfo.Type != FontType.OpenType))
            {
                return false;
            }

            // The typed text is stored as it stands, not as the name held by the matching
            // C1FontInfo.
            e.Value = e.Text;
            return true;
        }

        /// <summary>
        /// Converts the content of the <see cref="C1BasePicker.Value"/> property to the content of the text box.
        /// </summary>
        /// <param name="e">A text to value conversion.</param>
        protected override void ValueToText(ref C1BasePicker.ValueToTextArgs e)
        {
            e.Text = e.Value as string;
        }

        /// <summary>
        /// Raises the <see cref="Control.KeyDown"/> events.
        /// </summary>
        /// <param name="e">The event args.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            string curFontName;
            int index;

            switch (e.KeyData)
            {
                case Keys.Up:
                    curFontName = this.Value.ToString();
                    // An index of -1 means the current name is not in _usedFontsList. In that case
                    // the index guards below leave Value unchanged.
                    index = _usedFontsList.IndexOf(curFontName);
                    // With no current font, both arrows start at the first entry.
                    if (string.IsNullOrEmpty(curFontName))
                    {
                        this.Value = _usedFontsList[0];
                    }
                    else
                    {
                        // At the first entry, Up leaves Value as it is.
                        if (index > 0)
                        {
                            this.Value = _usedFontsList[index - 1];
                        }
                    }
                    break;

                case Keys.Down:
                    curFontName = this.Value.ToString();
                    index = _usedFontsList.IndexOf(curFontName);
                    if (string.IsNullOrEmpty(curFontName))
                    {
                        this.Value = _usedFontsList[0];
                    }
                    else
                    {
                        // At the last entry, Down leaves Value as it is.
                        if (index != -1 && index < _usedFontsList.Count - 1)
                        {
                            this.Value = _usedFontsList[index + 1];
                        }
                    }
                    break;
            }

            // The base handler still runs after the value has been stepped.
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Raises the ValueChanged event.
        /// </summary>
        protected override void OnValueChanged(EventArgs e)
        {
            ((C1FontPickerDropDownForm)this.DropDownForm).Value = this.Value.ToString();
            // The list selection is set before ValueChanged is raised, so handlers see the
            // drop-down already in step.
            base.OnValueChanged(e);
        }

        #endregion

        #region Private
        private void listBox_SelectedValueChanged(object sender, EventArgs e)
        {
            string fontName = ((C1FontListBox)sender).SelectedFontName;
            // Equal names are skipped so that the round trip with OnValueChanged, which sets the
            // list selection, does not assign Value again.
            if (!fontName.Equals(this.Value))
            {
                this.Value = fontName;
            }
        }
        #endregion

        #region ** custom themes
        /// <summary>
        /// Gets the root path of the theme files that contain
        /// control's style information.
        /// </summary>
        protected internal override string DefaultThemeRootPath
        {
            get { return "GaldaZo\\C1FontPicker\\"; }
        }

        internal override void OnThemeChanged(object theme,
            ThemeDescriptor themeDescriptor, VisualStyle visualStyle)
        {
            base.OnThemeChanged(theme, themeDescriptor, visualStyle);
        }
        #endregion
    }
}
