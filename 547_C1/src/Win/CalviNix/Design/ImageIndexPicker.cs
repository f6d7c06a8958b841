/*
 * Provides a designer combo control that picks an image index through a FloatieImageIndexEditor,
 * drawing each item as the editor's image beside the value text. The style stays a drop-down list,
 * and an index below zero counts as no image and is not serialized.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Reflection;
using C1.Util.Design;
using SmartAssembly.Attributes;

namespace C1.Win.CalviNix.Design
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal class ImageIndexPicker : UITypeEditorControl
	{
		public ImageIndexPicker()
			: base(new FloatieImageIndexEditor(), true)
		{
			base.DropDownStyle = ComboBoxStyle.DropDownList;
		}

		[Browsable(false)]
		public ComboBoxStyle DropDownStyle
		{
			get { return ComboBoxStyle.DropDownList; }
			set { /*ignore setting*/ }
		}

		public int Value
		{
			// A stored value that is not an int, such as null, reads as -1.
			get { return base.Value is int ? (int) base.Value : -1; }
			set { base.Value = value; }
		}

		public override bool ShouldSerializeValue()
		{
			return Value >= 0;
		}

		public override void ResetValue()
		{
			Value = -1;
		}

		public ImageList ImageList
		{
			get { return ((FloatieImageIndexEditor) Editor).ImageList; }
			set
			{
				((FloatieImageIndexEditor) Editor).ImageList = value;
			}
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			Rectangle rectImg = e.Bounds;
			Rectangle rectText = e.Bounds;

			// The image gets a square as tall as the item, and the text starts after it with a
			// 2-pixel gap; e.g. bounds 100x16 give a 16x16 image and text at X+18, 82 wide.
			rectImg.Width = rectImg.Height;
			rectText.Width -= rectText.Height + 2;
			rectText.X += rectText.Height + 2;

			using (SolidBrush sb = new SolidBrush(e.BackColor))
			using (SolidBrush sf = new SolidBrush(e.ForeColor))
			using (Pen w = new Pen(e.ForeColor))
			{
				// background
				e.Graphics.FillRectangle(sb, e.Bounds);
				// text
				e.Graphics.DrawString(GetValueAsString(), Font, sf, rectText);
			}

			// image
			Editor.PaintValue(new PaintValueEventArgs(null, Value, e.Graphics, rectImg));
		}
    }
}
