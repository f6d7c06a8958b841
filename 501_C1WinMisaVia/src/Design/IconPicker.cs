/*
 * Shows an icon value in a combo-style picker. The constructor hands an IconEditor to the
 * UITypeEditorControl base and fixes the list style. Value narrows the base value to an Icon, and
 * the owner-drawn items paint an 18-pixel white swatch holding that icon, followed by a text
 * label.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.MisaVia.Design
{
	[System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class IconPicker : C1.Util.Design.UITypeEditorControl
	{
		static readonly StringFormat s_sf;
		const int c_swatchWidth = 18;

		static IconPicker()
		{
			s_sf = new StringFormat();
			s_sf.LineAlignment = StringAlignment.Center;
		}

		public IconPicker(): 
			base(new System.Drawing.Design.IconEditor(), false)
		{
			base.DropDownStyle = ComboBoxStyle.DropDownList;
		}

		// non-editable
		[System.ComponentModel.Browsable(false)]
		public new ComboBoxStyle DropDownStyle 
		{
			get { return ComboBoxStyle.DropDownList; }
			set { }
		}

		public new Icon Value
		{
			get 
			{
				// Any base value that is not an Icon, including null, reads as null.
				if (!(base.Value is Icon))
					return null;
				return (Icon)base.Value;
			}
			set { base.Value = value; }
		}
		
		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			// prepare
			Icon icon = Value;
			// Every item draws the current Value, not an entry chosen by e.Index. The label is the
			// value's runtime type name, or empty when no icon is set.
			string name = (icon == null) ? string.Empty : icon.GetType().Name;
			// Example: with item bounds 100 wide, the swatch is 18 wide, and the text starts 19
			// pixels right of the item's left edge and is 82 wide.
			Rectangle iconRect = new Rectangle(e.Bounds.X, e.Bounds.Y, Math.Min(e.Bounds.Width, c_swatchWidth), e.Bounds.Height - 1);
			Rectangle textRect = new Rectangle(iconRect.Right + 1, e.Bounds.Y, e.Bounds.Width - iconRect.Width, e.Bounds.Height);

			using (SolidBrush b = new SolidBrush(e.BackColor))
			using (SolidBrush fb = new SolidBrush(e.ForeColor))
			using (Pen p = new Pen(e.ForeColor))
			{
				e.Graphics.FillRectangle(b, e.Bounds);
				e.Graphics.FillRectangle(Brushes.White, iconRect);
				if (icon != null)
					e.Graphics.DrawIcon(icon, iconRect);
				e.Graphics.DrawRectangle(p, iconRect);
				e.Graphics.DrawString(name, Font, fb, textRect, s_sf);
			}
		}
		
	}
}
