/*
 * Drop-down form for the font picker that hosts a font list box, reloads it each time the form is
 * shown, and copies the chosen font back to the owning picker when changes are posted. On show,
 * the recently used group is filled from the picker's shared static list, the theme group is
 * cleared, items are refilled, and the height is trimmed to whole rows. A mouse-up in the list
 * calls CloseDropDown(true).
 */
using System;
using System.Windows.Forms;
using Strings = C1.Win.GaldaZo.Localization.Strings.FontPickerUIStrings;

namespace C1.Win.GaldaZo
{
    public partial class C1FontPickerDropDownForm : DropDownForm
    {
        public C1FontPickerDropDownForm():base()
        {
            InitializeComponent();
            Options = DropDownFormOptionsFlags.Focusable | DropDownFormOptionsFlags.FixedWidth | DropDownFormOptionsFlags.FixedHeight;
            fontListBox1.FontGroups.Add(new C1FontGroup { Caption = Strings.RecentlyUsedFonts });
            fontListBox1.FontGroups.Add(new C1FontGroup { Caption = Strings.ThemeFonts }); ;
            // Raster is left out, so raster fonts are not listed. The picker's constructor reads
            // these flags to build its arrow-key font list, so both lists follow them.
            fontListBox1.FontTypes = FontTypes.TrueType | FontTypes.OpenType | FontTypes.FixedSize | FontTypes.VariableSize;

        }

        protected override void OnPostChanges(EventArgs e)
        {
            base.OnPostChanges(e);
            this.OwnerControl.Value = this.Value;
        }

        protected override void OnVisibleChanged(EventArgs e) 
        {
            base.OnVisibleChanged(e);
            if (this.Visible)
            {
                C1FontGroup usedFonts;
                // The lock on the picker type guards the static UsedFonts list shared by every
                // picker; ToArray gives the group its own copy, and an empty list sets the group
                // to null.
                lock (typeof(C1FontPicker))
                {
                    usedFonts = fontListBox1.FontGroups.FindByCaption(Strings.RecentlyUsedFonts);
                    if (C1FontPicker.UsedFonts.Count > 0)
                    {
                        usedFonts.Fonts = C1FontPicker.UsedFonts.ToArray();
                    }
                    else
                    {
                        usedFonts.Fonts = null;
                    }
                }
                C1FontGroup themeFonts = fontListBox1.FontGroups.FindByCaption(Strings.ThemeFonts);
                themeFonts.Fonts = null;

                fontListBox1.FillItems();

                AdjustSize();
                try
                {
                    // A null or DBNull owner value clears the selection, and so does a non-string
                    // value, whose cast throws into the catch.
                    if (null == OwnerControl.Value || DBNull.Value == OwnerControl.Value)
                        this.Value = null;
                    else
                        this.Value = (string)OwnerControl.Value;
                }
                catch
                {
                    this.Value = null;
                }

                this.FocusControl = this.fontListBox1;
            }
        }

        internal string Value
        {
            get 
            {
                return this.fontListBox1.SelectedFontName;
            }

            set
            {
                this.fontListBox1.SelectedFontName = value;
            }
        }

        private C1FontPicker OwnerControl
        {
            get { return (C1FontPicker)base.OwnerControl; }
        }

        private void fontListBox1_MouseUp(object sender, MouseEventArgs e)
        {
            this.CloseDropDown(true);
        }

        internal void AdjustSize()
        {
            int itemHeight = this.fontListBox1.ItemHeight+1;
            // Example: with Height 350 and ItemHeight 16, the step is 17, 350 / 17 = 20 rows, so
            // Height becomes 340.
            int AdjustedHeight = (this.Height / itemHeight) * itemHeight;
            if (this.Height != AdjustedHeight)
                this.Height = AdjustedHeight;
        }
    }
}
