/*
 * Drop-down editor for an image index property. It lists every index of an image list, supplied by
 * a subclass through GetImageList, as an owner-drawn row with its image and number, and adds -1
 * last for no image. PaintValue stores the grid's paint rectangle in _rect, and the list rows
 * reuse its size for their thumbnails. EditValue opens the list through the editor service until a
 * click closes it. The four subclasses differ only in how they reach the image list from the
 * selected component.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.CalviNix.Design
{
	internal abstract class C1ImageIndexEditor : UITypeEditor
	{
		private const int NullIndex = -1;
		private IWindowsFormsEditorService _wfes = null;
		/// <summary>
		/// Size comes from the last PaintValue call; before any such call it is empty, and
		/// thumbnails are drawn with zero size.
		/// </summary>
		private Rectangle _rect = Rectangle.Empty;
		private ImageList _imageList = null;
		protected abstract ImageList GetImageList(ITypeDescriptorContext context);
		public C1ImageIndexEditor() : base()
		{
			
		}
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}
		public override bool GetPaintValueSupported(ITypeDescriptorContext context) 
		{
			return true;
		}
		
		public void OnListBoxClick(object sender, EventArgs e)
		{
			_wfes.CloseDropDown();			
		}
		
		private void OnDrawItem(object sender, DrawItemEventArgs e)
		{
			ListBox lst = sender as ListBox;
			e.DrawBackground();

			Brush textBrush = ((e.State & DrawItemState.Selected) == DrawItemState.Selected) 
				? SystemBrushes.HighlightText : SystemBrushes.ControlText;
			int value = NullIndex;
			if (e.Index >= 0)
			{
				// Items are boxed ints: the image indexes followed by -1.
				value = (int)lst.Items[e.Index];			
			}
			// -1 is drawn as an empty outlined box where an image would be.
			if (value == NullIndex)
			{
				e.Graphics.DrawRectangle(Pens.Black, e.Bounds.Left, e.Bounds.Top + 2, _rect.Width, _rect.Height);
			}
			else
			{
				if (_imageList != null)
					_imageList.Draw(e.Graphics, e.Bounds.Left, e.Bounds.Top + 2, _rect.Width, _rect.Height, value);
			}
			e.Graphics.DrawString(value.ToString(), lst.Font, textBrush, e.Bounds.Left + _rect.Width + 2, e.Bounds.Top + 2);
			e.DrawFocusRectangle();
		}
		private void OnMeasureItem(object sender, MeasureItemEventArgs e)
		{
			ListBox lst = sender as ListBox;
			string txt = e.Index.ToString();
			
			SizeF size = e.Graphics.MeasureString(txt, lst.Font);
			// Example: text 13 pixels high and a 16-pixel paint rectangle give 16 + 4 = 20.
			e.ItemHeight = (int)Math.Max(size.Height, _rect.Height) + 4;
		}
			
		public override object EditValue(ITypeDescriptorContext context, 
			IServiceProvider provider, object value)
		{
			if (provider == null)
			{
				return null;
			}
			
			// The service is fetched once per edit and cleared at the end, so each edit asks the
			// provider again.
			if (_wfes == null)
			{
				_wfes = provider.GetService(typeof(IWindowsFormsEditorService)) 
					as IWindowsFormsEditorService;		
				if (_wfes == null)
				{
					return null;
				}
			}

			_imageList = GetImageList(context);
			int start = -1;
			ListBox lst = new ListBox();
			lst.Click += new EventHandler(OnListBoxClick);
			lst.MeasureItem += new MeasureItemEventHandler(OnMeasureItem);
			lst.DrawItem += new DrawItemEventHandler(OnDrawItem);
			lst.DrawMode = DrawMode.OwnerDrawVariable;
			lst.BorderStyle = BorderStyle.None;
			// add image item to list:
			if (_imageList != null)
			{
				for (int i = 0; i < _imageList.Images.Count; i++)
				{				
					lst.Items.Add(i);
					// value must be a boxed int for this cast; start records the row to preselect.
					if (i == (int)value)
					{
						start = i;
					}
				}
			}
			lst.Items.Add(NullIndex);
			// set initial select:
			if (start >= 0 && _imageList != null && start < _imageList.Images.Count)
			{
				lst.SelectedIndex = start;
			}
			// dropdown list
			_wfes.DropDownControl (lst);
			
			// DropDownControl returns once OnListBoxClick or the grid closes the drop-down. With
			// nothing selected the original value is kept, and without an image list the result is
			// -1.
			object newValue = lst.SelectedItem;
			_wfes.CloseDropDown();
			_wfes = null;
			lst.Dispose();
			if (_imageList == null)
			{
				return NullIndex;
			}			
			return (newValue == null ? value : newValue);			
		}
		public override void PaintValue(PaintValueEventArgs e)
		{
			_rect = e.Bounds;
			_imageList = GetImageList(e.Context);
			if (_imageList == null)
			{
				return;
			}
			int value = (int)(e.Value);
			// Nothing is drawn for -1 or for an index past the end of the list.
			if (value != NullIndex && value < _imageList.Images.Count)
			{
				_imageList.Draw(e.Graphics, 
					e.Bounds.Left, e.Bounds.Top, 
					e.Bounds.Width, e.Bounds.Height, value);				
			}
		}
	}



	internal class ImageIndexEditor : C1ImageIndexEditor
	{
		/// <summary>
		/// The image list belongs to the holder that owns the command; without a holder there is
		/// none.
		/// </summary>
		protected override ImageList GetImageList(ITypeDescriptorContext context)
		{
			if ( context == null || !(context.Instance is CalviNix))
			{
				return null;
			}
			CalviNix command = (CalviNix)context.Instance;
			CalviNixHolder holder = command.Owner;
			if (holder == null)
			{
				return null;
			}
			return holder.ImageList;
		}
	}

	internal class SideImageIndexEditor : C1ImageIndexEditor
	{
		protected override ImageList GetImageList(ITypeDescriptorContext context)
		{
			// Reached through the side bar's command holder; a missing side bar or holder gives no
			// list.
			if ( context == null || !(context.Instance is C1SideCaption))
			{
				return null;
			}
			C1SideCaption sideCaption = (C1SideCaption)context.Instance;
			if (sideCaption.SideBar == null)
			{
				return null;
			}
			CalviNixHolder holder = sideCaption.SideBar.CommandHolder;
			if (holder == null)
			{
				return null;
			}
			return holder.ImageList;
		}
	}

	internal class PageImageIndexEditor : C1ImageIndexEditor
	{
		protected override ImageList GetImageList(ITypeDescriptorContext context)
		{
			// Uses the parent tab's image list.
			if ( context == null || !(context.Instance is C1DockingTabPage))
			{
				return null;
			}
			C1DockingTabPage page = (C1DockingTabPage)context.Instance;
			C1DockingTab tab = page.ParentTab;
			if (tab == null)
			{
				return null;
			}
			return tab.ImageList;
		}
	}

	internal class OutPageImageIndexEditor : C1ImageIndexEditor
	{
		protected override ImageList GetImageList(ITypeDescriptorContext context)
		{
			// Only a page whose parent is an out bar gets that bar's image list.
			if ( context == null || !(context.Instance is C1OutPage))
			{
				return null;
			}
			C1OutPage page = (C1OutPage)context.Instance;
			C1OutBar outBar = page.Parent as C1OutBar;
			if (outBar == null)
			{
				return null;
			}
			return outBar.ImageList;
		}
	}
}
