/*
 * Drop-down form for a font picker, holding a font list box that fills the form and has two
 * captioned groups, recently used fonts and theme fonts. Each time it is shown, it loads the
 * shared used-fonts list into the recent group, clears the theme group, rebuilds the list, trims
 * the form height and selects the owner's current value. A mouse-up on the list closes the
 * drop-down, and posting changes writes the selected font name back to the owner.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FontPickerUIStrings = C1.Win.GaldaZo.Localization.Strings.FontPickerUIStrings;

namespace C1.Win.GaldaZo
{
	public class C1FontPickerDropDownForm : DropDownForm
	{
		private System.ComponentModel.IContainer components;
		internal C1FontListBox fontListBox1;

		public C1FontPickerDropDownForm()
		{
			this.InitializeComponent();
			
			this.Options = DropDownFormOptionsFlags.Focusable | DropDownFormOptionsFlags.FixedWidth | DropDownFormOptionsFlags.FixedHeight;
			
			// set font groups
			this.fontListBox1.FontGroups.Add(new C1FontGroup() { Caption = FontPickerUIStrings.RecentlyUsedFonts });
			this.fontListBox1.FontGroups.Add(new C1FontGroup() { Caption = FontPickerUIStrings.ThemeFonts });

			this.fontListBox1.FontTypes = FontTypes.TrueType | FontTypes.OpenType | FontTypes.FixedSize | FontTypes.VariableSize;
		}

		protected override void OnPostChanges(EventArgs e)
		{
			base.OnPostChanges(e);
			this.OwnerControl.Value = this.Value;
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged (e);

			if (Visible)
			{
				this.RightToLeft = OwnerControl.RightToLeft;
				this.fontListBox1.RightToLeft = this.RightToLeft;

				// Locking on the C1FontPicker type guards the static UsedFonts list while its
				// array is taken.
				lock (typeof(C1FontPicker))
				{
					C1FontGroup fg = this.fontListBox1.FontGroups.FindByCaption(FontPickerUIStrings.RecentlyUsedFonts);
					if (C1FontPicker.UsedFonts.Count > 0)
					{
						fg.Fonts = C1FontPicker.UsedFonts.ToArray();
					}
					else
					{
						fg.Fonts = null;
					}
				}

				C1FontGroup fg1 = this.fontListBox1.FontGroups.FindByCaption(FontPickerUIStrings.ThemeFonts);
				fg1.Fonts = null;

				this.fontListBox1.FillItems();

				this.AdjustSize();

				try
				{
					// Null or DBNull clears the selection; a value that fails the string cast
					// lands in the catch and clears it too.
					if (this.OwnerControl.Value == null || this.OwnerControl.Value == DBNull.Value)
					{
						this.Value = null;
					}
					else
					{
						this.Value = (string)this.OwnerControl.Value;
					}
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
			get
			{
				return (C1FontPicker)base.OwnerControl;
			}
		}

		private void fontListBox1_MouseUp(object sender, MouseEventArgs e)
		{
			this.CloseDropDown(true);
		}

		internal void AdjustSize()
		{
			// Rounds the height down to whole rows of ItemHeight plus one pixel; for ItemHeight 16
			// and Height 350, 350 / 17 = 20 rows, so the height becomes 340.
			int itemHeight = this.fontListBox1.ItemHeight + 1;
			int height = this.Height / itemHeight * itemHeight;

			if (this.Height != height)
			{
				this.Height = height;
			}
		}

		#region Disposing

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.fontListBox1 = new C1FontListBox();
			this.SuspendLayout();

			this.fontListBox1.Dock = DockStyle.Fill;
			this.fontListBox1.DrawMode = DrawMode.OwnerDrawVariable;
			this.fontListBox1.FormattingEnabled = true;
			this.fontListBox1.IntegralHeight = false;
			this.fontListBox1.Location = new Point(0, 0);
			this.fontListBox1.Name = "fontListBox1";
			this.fontListBox1.Size = new Size(300, 350);
			this.fontListBox1.TabIndex = 0;
			this.fontListBox1.MouseUp += new MouseEventHandler(this.fontListBox1_MouseUp);

			this.AutoScaleMode = AutoScaleMode.None;
			this.ClientSize = new Size(300, 350);
			this.Controls.Add(this.fontListBox1);
			this.Name = "FontPickerDropDownForm";
			this.Text = "FontPickerDropDownForm";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
