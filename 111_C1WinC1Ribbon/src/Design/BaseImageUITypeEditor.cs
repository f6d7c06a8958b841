/*
 * Provides a property-grid editor that shows a drop-down image picker for a component and paints a
 * thumbnail of its current image. GetPaintValueSupported reads the image from the edited instance
 * into _image, which PaintValue later draws. EditValue keeps the context, provider and editor
 * service in fields because the picker's event handlers run later and need them to open the
 * standard image editor or close the drop-down. Subclasses choose the image and the picker.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace C1.Win.C1Ribbon.Design
{
	abstract internal class BaseImageUITypeEditor : UITypeEditor
	{
		private Image _image;
		private IWindowsFormsEditorService _editorService;
		private ITypeDescriptorContext _context;
		private IServiceProvider _provider;

		abstract internal Image GetImage(Component item);
		abstract internal ImagePicker GetImagePicker(Component item);

		public BaseImageUITypeEditor()
		{}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
			{
				return UITypeEditorEditStyle.DropDown;
			}
			return base.GetEditStyle (context);
		}

		public override void PaintValue(PaintValueEventArgs e)
		{
			if(_image != null)
			{
				e.Graphics.DrawImage(_image, e.Bounds);
			}
		}

		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			// The instance must be a Component; otherwise the cached image stays unchanged, yet
			// painting is still reported as supported.
			Component item = context != null ? context.Instance as Component : null;
			if(item != null)
			{
				_image = GetImage(item);
			}
			return true;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if(context != null && context.Instance != null && provider != null)
			{
				_context = context;
				_provider = provider;
				Component item = context.Instance as Component;

				_editorService = (IWindowsFormsEditorService)provider.GetService (typeof(IWindowsFormsEditorService));

				if (_editorService != null)
				{
					ImagePicker picker = GetImagePicker(item);
					picker.Selected += new EventHandler(picker_Selected);
					picker.EditValue += new EventHandler(picker_EditValue);
					_editorService.DropDownControl(picker);
					// DropDownControl returns only after the drop-down closes, so the picker's
					// Image read here is the final choice.
					value = picker.Image;
				}
			}
			return value;
		}

		private void picker_EditValue(object sender, EventArgs e)
		{
			ImagePicker picker = (ImagePicker)sender;
			Image image = picker.Image;
			UITypeEditor editor = TypeDescriptor.GetEditor(typeof(Image), typeof(UITypeEditor)) as UITypeEditor;
			if(editor != null)
			{
				Image newImage = editor.EditValue(_context, _provider, image) as Image;
				// Only a different image reference updates the picker and closes the drop-down; if
				// the nested editor returns the same image, the drop-down stays open.
				if(newImage != image)
				{
					picker.Image = newImage;
					_editorService.CloseDropDown();
				}
			}
		}

		private void picker_Selected(object sender, EventArgs e)
		{
			_editorService.CloseDropDown();
		}
	}
}
