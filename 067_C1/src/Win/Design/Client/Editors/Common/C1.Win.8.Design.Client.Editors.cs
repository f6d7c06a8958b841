/*
 * Provides design-time editors and value pickers. C1ImageIndexEditor shows an ImageList's images
 * as a drop-down list of indices and paints the selected image as the property preview.
 * FloatieImageIndexEditor supplies that ImageList from its own property. The PickerBase subclasses
 * pin the combo box to DropDownList style, attach a standard or custom UITypeEditor, and
 * optionally owner-draw the current value. In C1ImageIndexEditor, PaintValue records the preview
 * bounds in _rect, and the drop-down's draw and measure handlers later size each image slot from
 * those bounds.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Text;
using System.Reflection;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Design;
using SmartAssembly.Attributes;

namespace C1.Win.Design.Client.Editors.Common
{
	// Editor that provides dropdown for picking resource image from specified ImageList
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	public abstract class C1ImageIndexEditor : UITypeEditor
	{
		/// <summary>
		/// Standard Image editor found through TypeDescriptor; when it is null, drawing falls back
		/// to ImageList.Draw.
		/// </summary>
		UITypeEditor _imageEditor;

		public C1ImageIndexEditor()
		{
			// get standard image UITypeEditor
			_imageEditor = (UITypeEditor)TypeDescriptor.GetEditor(typeof(Image), typeof(UITypeEditor));
		}

		/// <summary>
		/// Entry meaning "no image"; it is always appended as the last list item.
		/// </summary>
		const int NullIndex = -1;
		/// <summary>
		/// Fetched lazily in EditValue and cleared after each edit, so every edit session uses the
		/// service of its own provider.
		/// </summary>
		IWindowsFormsEditorService _wfes;
		protected abstract System.Windows.Forms.ImageList GetImageList(ITypeDescriptorContext context);
		/// <summary>
		/// Shared by PaintValue, EditValue and OnDrawItem; each PaintValue and EditValue call
		/// refreshes it from GetImageList.
		/// </summary>
		ImageList _imageList;

		[ReflectionPermission(SecurityAction.LinkDemand)]
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		[ReflectionPermission(SecurityAction.LinkDemand)]
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// Any click closes the drop-down, so EditValue resumes and reads whatever item the click
		/// selected.
		/// </summary>
		public void OnListBoxClick(object sender, EventArgs e)
		{
			_wfes.CloseDropDown();
		}

		/// <summary>
		/// Bounds from the last PaintValue call; the drop-down draws each image slot at this size,
		/// and it stays empty (0×0) until PaintValue has run.
		/// </summary>
		private System.Drawing.Rectangle _rect = Rectangle.Empty;

		private void OnDrawItem(object sender, DrawItemEventArgs e)
		{
			ListBox lb = sender as ListBox;
			e.DrawBackground();
			Brush foreBrush = ((e.State & DrawItemState.Selected) == DrawItemState.Selected) ?
				SystemBrushes.HighlightText : SystemBrushes.ControlText;

			int index = NullIndex;
			if (e.Index >= 0)
			{
				// Items are boxed ints, so the value is the image index and not the row position;
				// the -1 row sits last.
				index = (int)lb.Items[e.Index];
			}
			if (index == NullIndex)
			{
				// The "no image" row draws an empty outlined box of the slot size in place of a
				// picture.
				e.Graphics.DrawRectangle(Pens.Black, e.Bounds.Left, e.Bounds.Top + 2, _rect.Width, _rect.Height);
			}
			else
				if (_imageList != null)
			{
				if (_imageEditor != null)
				{
					Image img = _imageList.Images[index];
					_imageEditor.PaintValue(img, e.Graphics, new System.Drawing.Rectangle(e.Bounds.Left, e.Bounds.Top + 2, _rect.Width, _rect.Height));
				}
				else
				{
					_imageList.Draw(e.Graphics, e.Bounds.Left, e.Bounds.Top + 2, _rect.Width, _rect.Height, index);
				}
			}

			// The index text sits 2 pixels to the right of the image slot, e.g. at Left + 18 for a
			// 16-pixel slot.
			e.Graphics.DrawString(index.ToString(), lb.Font, foreBrush, e.Bounds.Left + _rect.Width + 2, e.Bounds.Top + 2);
			e.DrawFocusRectangle();
		}

		private void OnMeasureItem(object sender, MeasureItemEventArgs e)
		{
			ListBox lb = sender as ListBox;
			string text = e.Index.ToString();
			SizeF sz = e.Graphics.MeasureString(text, lb.Font);
			// The 4-pixel padding leaves room for the 2-pixel top offset used when drawing; for
			// example, 13-pixel text and a 16-pixel slot give a height of 20.
			e.ItemHeight = (int)Math.Max(sz.Height, _rect.Height) + 4;
		}
		
		[ReflectionPermission(SecurityAction.LinkDemand)]
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if(provider == null)
				return null;
			if (_wfes == null)
			{
				// Without the editor service no drop-down can be shown, so the edit is abandoned
				// with a null result.
				_wfes = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
				if (_wfes == null)
					return null;
			}
			_imageList = GetImageList(context);
			//
			int currentIndex = NullIndex;
			ListBox lb = new ListBox();

			lb.Click += new EventHandler(OnListBoxClick);
			lb.MeasureItem += new MeasureItemEventHandler(OnMeasureItem);
			lb.DrawItem += new DrawItemEventHandler(OnDrawItem);

			// OwnerDrawVariable makes the list call OnMeasureItem for each row and OnDrawItem to
			// paint it.
			lb.DrawMode = DrawMode.OwnerDrawVariable;
			lb.BorderStyle = BorderStyle.None;
			//
			if (_imageList != null)
			{
				// Rows are added in index order, so each row position equals its image index. With
				// 3 images and a value of 1, the items are 0,1,2,-1 and row 1 is preselected.
				for (int i = 0; i < _imageList.Images.Count; i++)
				{
					lb.Items.Add(i);
					if (i == (int)value)
						currentIndex = i;
				}
			}
			lb.Items.Add(NullIndex);
			//
			if (currentIndex >= 0 && _imageList != null && currentIndex < _imageList.Images.Count)
				lb.SelectedIndex = currentIndex;
			//
			_wfes.DropDownControl(lb);
			// DropDownControl blocks until the drop-down closes, so SelectedItem now holds the
			// user's choice or null.
			object ret = lb.SelectedItem;
			_wfes.CloseDropDown();
			_wfes = null;
			lb.Dispose();
			//
			if (_imageList == null)
				return -1;
			else if (ret == null)
				return value;
			else
				return ret;
		}

		public override void PaintValue(PaintValueEventArgs e)
		{
			// Saving the bounds here sets the slot size used later by the drop-down rows.
			_rect = e.Bounds;
			_imageList = GetImageList(e.Context);
			//
			if (_imageList == null)
				return;
			//
			int imageIndex = (int)e.Value;
			// Out-of-range indices and -1 paint nothing, so a stale index left in a property does
			// not fault the preview.
			if (imageIndex != NullIndex && imageIndex < _imageList.Images.Count)
			{
				if (_imageEditor != null)
				{
					Image img = _imageList.Images[imageIndex];
					_imageEditor.PaintValue(new PaintValueEventArgs(e.Context, img, e.Graphics, e.Bounds));
				}
				else
				{
					_imageList.Draw(e.Graphics, e.Bounds.Left, e.Bounds.Top, e.Bounds.Width, e.Bounds.Height, imageIndex);
				}
			}
		}
	}

	public class ColorPicker : PickerBase<Color>
	{
		public ColorPicker()
			: base(null, true)
		{
			// The field starts as Classic, so the constructor sets Office directly to install the
			// Office-style editor.
			_setEditorStyle(EditorStyleEnum.Office);
			base.DropDownStyle = ComboBoxStyle.DropDownList;
		}

		private EditorStyleEnum _editorStyle = EditorStyleEnum.Classic;

		private void _setEditorStyle(EditorStyleEnum editorStyle)
		{
			_editorStyle = editorStyle;
			// Chart has no case of its own and falls to the default branch, getting the same
			// Office editor as Office.
			switch (_editorStyle)
			{
				case EditorStyleEnum.Classic:
					this.Editor = new System.Drawing.Design.ColorEditor();
					break;
				default:
					this.Editor = new C1.Design.ColorPickerUITypeEditor();
					((ColorPickerUITypeEditor)this.Editor).FormType = typeof(ColorPickerOfficeForm);
					break;
			}
		}

		[Browsable(false)]
		public new ComboBoxStyle DropDownStyle { get { return ComboBoxStyle.DropDownList; } set { } }

		public EditorStyleEnum EditorStyle
		{
			get { return _editorStyle; }
			set
			{
				// The editor instance is rebuilt only when the style actually changes.
				if (value != _editorStyle)
					_setEditorStyle(value);
			}
		}

		/// <summary>
		/// Created once in the static constructor and shared by all instances; it centres text
		/// vertically in the drawn row.
		/// </summary>
		private static readonly StringFormat s_sf;
		private const int c_swatchWidth = 18;

		public override bool ShouldSerializeValue()
		{
			// Color.Empty counts as the default, so it is not serialized; ResetValue restores
			// exactly that value.
			return !this.Value.IsEmpty;
		}

		public override void ResetValue()
		{
			this.Value = Color.Empty;
		}

		static ColorPicker()
		{
			s_sf = new StringFormat();
			s_sf.LineAlignment = StringAlignment.Center;
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			var newValue = this.Value;
			// Unnamed colours show their RGB components, e.g. (10, 20, 30) becomes "10, 20, 30";
			// alpha is not shown.
			string text = newValue.IsNamedColor ? newValue.Name : string.Format("{0}, {1}, {2}", newValue.R, newValue.G, newValue.B);
			// The swatch is at most 18 pixels wide and one pixel shorter than the row so its drawn
			// border stays inside the bounds. For a 100-pixel row, the text starts at X + 19 and
			// is 82 pixels wide.
			Rectangle swatchRect = new Rectangle(e.Bounds.X, e.Bounds.Y, Math.Min(e.Bounds.Width, c_swatchWidth), e.Bounds.Height - 1);
			Rectangle textRect = new Rectangle(swatchRect.Right + 1, e.Bounds.Y, e.Bounds.Width - swatchRect.Width, e.Bounds.Height);
			using (SolidBrush bgBrush = new SolidBrush(e.BackColor))
			{
				using (SolidBrush textBrush = new SolidBrush(e.ForeColor))
				{
					using (SolidBrush swatchBrush = new SolidBrush(newValue))
					{
						using (Pen borderPen = new Pen(e.ForeColor))
						{
							// background
							e.Graphics.FillRectangle(bgBrush, e.Bounds);
							// swatch
							e.Graphics.FillRectangle(swatchBrush, swatchRect);
							e.Graphics.DrawRectangle(borderPen, swatchRect);
							// text
							e.Graphics.DrawString(text, this.Font, textBrush, textRect, s_sf);
						}
					}
				}
			}
		}

		public enum EditorStyleEnum
		{
			Office,
			Classic,
			Chart
		}
	}

	public class CursorPicker : PickerBase<Cursor>
	{
		public CursorPicker()
			: base(new System.Drawing.Design.CursorEditor(), true)
		{
			base.DropDownStyle = ComboBoxStyle.DropDownList;
		}

		[Browsable(false)]
		public new ComboBoxStyle DropDownStyle { get { return ComboBoxStyle.DropDownList; } set { } }
	}

	public class DockStylePicker : PickerBase<DockStyle>
	{
		public DockStylePicker()
			: base(new System.Windows.Forms.Design.DockEditor(), true)
		{
			base.DropDownStyle = ComboBoxStyle.DropDownList;
		}

		[Browsable(false)]
		public new ComboBoxStyle DropDownStyle { get { return ComboBoxStyle.DropDownList; } set { } }

		protected override string GetValueAsString()
		{
			// The enum name, e.g. "Fill", is used as the displayed text.
			return this.Value.ToString();
		}
	}

	public class FlagsEnumPicker : PickerBase<ulong>
	{
		public FlagsEnumPicker()
			: base(new FlagEditor(), true)
		{
			base.DropDownStyle = ComboBoxStyle.DropDownList;
		}

		[Browsable(false)]
		public new ComboBoxStyle DropDownStyle { get { return ComboBoxStyle.DropDownList; } set { } }
	}

	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	public class FloatieImageIndexEditor : C1ImageIndexEditor
	{
		private ImageList _imageList;
		public ImageList ImageList
		{
			get
			{
				return _imageList;
			}
			set
			{
				if (_imageList == value)
					return;
				_imageList = value;
			}
		}

		private bool ShouldSerializeImageList()
		{
			return _imageList != null;
		}

		private void ResetImageList()
		{
			_imageList = null;
		}

		/// <summary>
		/// The context is ignored; images always come from this editor's own ImageList property.
		/// </summary>
		protected override ImageList GetImageList(ITypeDescriptorContext context)
		{
			return ImageList;
		}
	}

	public class FontPicker : PickerBase<Font>
	{
		public FontPicker()
			: base(new System.Drawing.Design.FontEditor(), true)
		{
			base.DropDownStyle = ComboBoxStyle.DropDownList;
		}

		[Browsable(false)]
		public new ComboBoxStyle DropDownStyle { get { return ComboBoxStyle.DropDownList; } set { } }

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			var newValue = this.Value;
			// Shown as family, point size and style, e.g. "Arial, 9pt, Bold"; a null font shows
			// empty text.
			string text = newValue == null ? string.Empty : string.Format("{0}, {1}pt, {2}", newValue.FontFamily.Name, newValue.SizeInPoints, newValue.Style.ToString());
			using (SolidBrush bgBrush = new SolidBrush(e.BackColor))
			{
				using (SolidBrush textBrush = new SolidBrush(e.ForeColor))
				{
					using (Pen borderPen = new Pen(e.ForeColor))
					{
						// background
						e.Graphics.FillRectangle(bgBrush, e.Bounds);
						// The text is drawn in the chosen font itself, falling back to the control
						// font when no value is set.
						e.Graphics.DrawString(text, newValue ?? this.Font, textBrush, e.Bounds);
					}
				}
			}
		}
	}
}
