/*
 * Wraps design-time type editors in combo-box style controls derived from UITypeEditorControl,
 * with one class each for colors, file names, images, fonts, dock and anchor settings, collections
 * and flags enums. Each class either passes its editor to the base constructor or, for the color
 * and wrapper classes, supplies it afterwards. Most of the classes lock the drop-down style to
 * DropDownList. They do this by setting the base property in the constructor and hiding it behind
 * a property whose setter ignores writes. The color, image and font pickers retype the base Value
 * and override OnDrawItem to paint a swatch or a formatted label.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Forms.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using C1.FenleVel;
using C1.FenleVel.Design;
using C1.Design;
using System.Collections;
using System.Reflection;
using System.Windows.Forms.ComponentModel;
using C1.Util.Design;

namespace C1.Util.Design
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class ColorPicker : UITypeEditorControl
	{
		/// <summary>
		/// Swatch width in pixels; the drawing code caps it at the item width with Math.Min.
		/// </summary>
		private const int c_swatchWidth = 18;

		/// <summary>
		/// The field starts as Classic, but the constructor switches to Office through
		/// _setEditorStyle, which also creates the Editor.
		/// </summary>
		private ColorPicker.EditorStyleEnum _editorStyle = ColorPicker.EditorStyleEnum.Classic;

		public ColorPicker()
			: base(null, true)
		{
			_setEditorStyle(ColorPicker.EditorStyleEnum.Office);
			base.DropDownStyle = ComboBoxStyle.DropDownList;
		}

		private void _setEditorStyle(ColorPicker.EditorStyleEnum editorStyle)
		{
			_editorStyle = editorStyle;

			// Classic uses the framework ColorEditor. Office and every other value, including
			// Chart, reach the default branch and get the Office-style form.
			switch (_editorStyle)
			{
				case ColorPicker.EditorStyleEnum.Classic:
					this.Editor = new System.Drawing.Design.ColorEditor();
					break;
				case ColorPicker.EditorStyleEnum.Office:
				default:
					this.Editor = new C1.Design.ColorPickerUITypeEditor();
					((C1.Design.ColorPickerUITypeEditor)this.Editor).FormType = typeof(C1.Design.ColorPickerOfficeForm);
					break;
			}
		}

		/// <summary>
		/// Hidden from the property grid. The getter always reports DropDownList and the setter
		/// discards its value, so the box stays non-editable. The constructor therefore writes
		/// base.DropDownStyle directly.
		/// </summary>
		[Browsable(false)]
		public new ComboBoxStyle DropDownStyle
		{
			get { return ComboBoxStyle.DropDownList; }
			set { }
		}

		public enum EditorStyleEnum
		{
			Office,
			Classic,
			Chart
		}

		public ColorPicker.EditorStyleEnum EditorStyle
		{
			get { return _editorStyle; }
			set
			{
				// Assigning the current style again does not replace the Editor instance.
				if (value != _editorStyle)
				{
					_setEditorStyle(value);
				}
			}
		}

		public new Color Value
		{
			get
			{
				// Null or any non-Color base value reads as Color.Empty.
				if (!(base.Value is Color)) return Color.Empty;
				return (Color)base.Value;
			}
			set { base.Value = value; }
		}

		/// <summary>
		/// Empty colors are not serialized, which keeps this in step with ResetValue, since reset
		/// stores Color.Empty.
		/// </summary>
		public override bool ShouldSerializeValue()
		{
			return !Value.IsEmpty;
		}

		public override void ResetValue()
		{
			Value = Color.Empty;
		}

		private static readonly StringFormat s_sf;

		/// <summary>
		/// One vertically centering StringFormat is created per type and shared by every instance
		/// for its labels.
		/// </summary>
		static ColorPicker()
		{
			s_sf = new StringFormat();
			s_sf.LineAlignment = StringAlignment.Center;
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			using (Brush b = new SolidBrush(e.BackColor))
			using (Brush textBrush = new SolidBrush(e.ForeColor))
			{
				Color color = Value;

				// Named colors show their name, for example "Red". Others show their components,
				// so Color.FromArgb(10, 20, 30) shows "10, 20, 30"; alpha is not shown.
				String label = color.IsNamedColor ? color.Name : string.Format("{0}, {1}, {2}", color.R, color.G, color.B);

				// The swatch sits at the left and is one pixel shorter, so its outline, which
				// DrawRectangle paints one pixel past the bottom edge, stays inside the item. With
				// bounds X=0 and Width=100, the swatch covers 0 to 18 and the text starts at 19
				// with a width of 82.
				Rectangle rect2 = new Rectangle(e.Bounds.X, e.Bounds.Y, Math.Min(e.Bounds.Width, c_swatchWidth), e.Bounds.Height - 1);
				RectangleF rect1 = new RectangleF(rect2.Right + 1, e.Bounds.Y, e.Bounds.Width - rect2.Width, e.Bounds.Height);

				// The background is filled first so the swatch and the label paint over it.
				e.Graphics.FillRectangle(b, e.Bounds);

				using (Brush swatchBrush = new SolidBrush(color))
				using (Pen swatchPen = new Pen(e.ForeColor))
				{
					e.Graphics.FillRectangle(swatchBrush, rect2);
					e.Graphics.DrawRectangle(swatchPen, rect2);
				}

				e.Graphics.DrawString(label, Font, textBrush, rect1, s_sf);
			}
		}
	}

	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class FileNamePicker : UITypeEditorControl
	{
		public FileNamePicker()
			: base(new System.Windows.Forms.Design.FileNameEditor(), true)
		{
		}
	}

	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class ImagePicker : UITypeEditorControl
	{
		private const int c_swatchWidth = 18;

		public ImagePicker()
			: base(new System.Drawing.Design.ImageEditor(), true)
		{
			base.DropDownStyle = ComboBoxStyle.DropDownList;
		}

		[Browsable(false)]
		public new ComboBoxStyle DropDownStyle
		{
			get { return ComboBoxStyle.DropDownList; }
			set { }
		}

		public new Image Value
		{
			get
			{
				// Null or any non-Image base value reads as null.
				if (!(base.Value is Image)) return null;
				return (Image)base.Value;
			}
			set { base.Value = value; }
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Back or Delete clears the image, and the key is still passed on to the base handler.
			if (e.KeyCode == Keys.Back || e.KeyCode == Keys.Delete)
			{
				ResetValue();
			}

			base.OnKeyDown(e);
		}

		private static readonly StringFormat s_sf;

		static ImagePicker()
		{
			s_sf = new StringFormat();
			s_sf.LineAlignment = StringAlignment.Center;
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			using (Brush b = new SolidBrush(e.BackColor))
			using (Brush textBrush = new SolidBrush(e.ForeColor))
			{
				Image value = Value;
				// The label is the runtime type name of the image, for example "Bitmap".
				String label = (value == null) ? string.Empty : value.GetType().Name;
				Rectangle rect2 = new Rectangle(e.Bounds.X, e.Bounds.Y, Math.Min(e.Bounds.Width, c_swatchWidth), e.Bounds.Height - 1);
				RectangleF rect1 = new RectangleF(rect2.Right + 1, e.Bounds.Y, e.Bounds.Width - rect2.Width, e.Bounds.Height);

				e.Graphics.FillRectangle(b, e.Bounds);
				// A white fill goes under the image, so transparent areas and the no-image case
				// both show white.
				e.Graphics.FillRectangle(Brushes.White, rect2);

				if (value != null)
				{
					e.Graphics.DrawImage(value, rect2);
				}

				using (Pen swatchPen = new Pen(e.ForeColor))
				{
					e.Graphics.DrawRectangle(swatchPen, rect2);
				}

				e.Graphics.DrawString(label, Font, textBrush, rect1, s_sf);
			}
		}
	}

	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class FontPicker : UITypeEditorControl
	{
		public FontPicker()
			: base(new System.Drawing.Design.FontEditor(), true)
		{
			base.DropDownStyle = ComboBoxStyle.DropDownList;
		}

		[Browsable(false)]
		public new ComboBoxStyle DropDownStyle
		{
			get { return ComboBoxStyle.DropDownList; }
			set { }
		}

		public new Font Value
		{
			get
			{
				if (!(base.Value is Font)) return null;
				return (Font)base.Value;
			}
			set { base.Value = value; }
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			using (Brush b = new SolidBrush(e.BackColor))
			using (Brush textBrush = new SolidBrush(e.ForeColor))
			using (Pen pen = new Pen(e.ForeColor))
			{
				Font value = Value;
				// For example, Arial at 9 points with no style gives "Arial, 9pt, Regular".
				// Combined styles print as "Bold, Italic".
				String label = (value == null) ? string.Empty : string.Format("{0}, {1}pt, {2}", value.FontFamily.Name, value.SizeInPoints, value.Style.ToString());

				e.Graphics.FillRectangle(b, e.Bounds);

				// The label is drawn in the chosen font itself, falling back to the control's Font
				// when no font is set.
				e.Graphics.DrawString(label, (value == null) ? Font : value, textBrush, e.Bounds);
			}
		}
	}

	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class DockPicker : UITypeEditorControl
	{
		public DockPicker()
			: base(new System.Windows.Forms.Design.DockEditor(), true)
		{
		}
	}

	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class AnchorPicker : UITypeEditorControl
	{
		public AnchorPicker()
			: base(new System.Windows.Forms.Design.AnchorEditor(), true)
		{
		}
	}

	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class ExternalEditorWrapper : UITypeEditorControl
	{
		public ExternalEditorWrapper()
			: base(null, true)
		{
			base.DropDownStyle = ComboBoxStyle.DropDownList;
		}

		/// <summary>
		/// Hidden from the property grid and null by default, so the editor has to be assigned from
		/// code.
		/// </summary>
		[DefaultValue(null)]
		[Browsable(false)]
		public new System.Drawing.Design.UITypeEditor Editor
		{
			get { return base.Editor; }
			set { base.Editor = value; }
		}

		[DefaultValue(ComboBoxStyle.DropDownList)]
		[Browsable(false)]
		public new ComboBoxStyle DropDownStyle
		{
			get { return ComboBoxStyle.DropDownList; }
			set { }
		}
	}

	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class CollectionEditorControl : ExternalEditorWrapper
	{
		public CollectionEditorControl()
		{
		}

		[Browsable(false)]
		public new ComboBoxStyle DropDownStyle
		{
			get { return ComboBoxStyle.DropDownList; }
			set { }
		}

		/// <summary>
		/// Joins the items with ", ", using each item's string form, then trims the trailing
		/// separator. For example, {1, 2, 3} gives "1, 2, 3". A null or non-collection value gives
		/// an empty string.
		/// </summary>
		protected override string GetValueAsString()
		{
			ICollection c = Value as ICollection;
			if (c == null) return string.Empty;

			StringBuilder sb = new StringBuilder();
			foreach (object o in c)
			{
				sb.AppendFormat("{0}, ", o);
			}

			if (sb.Length > 2)
			{
				sb.Remove(sb.Length - 2, 2);
			}

			return sb.ToString();
		}
	}

	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class FlagsEnumPicker : UITypeEditorControl
	{
		public FlagsEnumPicker()
			: base(new C1.FenleVel.Design.FlagsEnumEditor(), true)
		{
			base.DropDownStyle = ComboBoxStyle.DropDownList;
		}

		[Browsable(false)]
		public new ComboBoxStyle DropDownStyle
		{
			get { return ComboBoxStyle.DropDownList; }
			set { }
		}
	}

}
