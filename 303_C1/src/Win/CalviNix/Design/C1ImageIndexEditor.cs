using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using C1.Win.CalviNix;
using SmartAssembly.Attributes;
#region CodeObfuscationFragmentation
namespace C1.Win.CalviNix.Design
{
	#region Image index editor with combobox and drop down
	/// <summary>
	/// Base class for ImageIndex editor.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	abstract internal class C1ImageIndexEditor : UITypeEditor
	{
		#region Fields

		const int _nI_NullIndex = -1;
		private Rectangle _rect = Rectangle.Empty;
		private IWindowsFormsEditorService _wfes;
		private ImageList _imageList;
		private UITypeEditor _imageEditor;

		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="T:C1ImageIndexEditor"/> class.
		/// </summary>
		public C1ImageIndexEditor()
		{
            // The editor registered for Image is reused to draw thumbnails. When none is
            // registered, the ImageList draws the picture itself.
            _imageEditor = (UITypeEditor)TypeDescriptor.GetEditor(typeof(Image), typeof(UITypeEditor));
		}
		#endregion

		#region Overrides

		/// <summary>
		/// Get edit style.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <returns>Edit style.</returns>
        [System.Security.Permissions.ReflectionPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.ReflectionPermissionFlag.MemberAccess)]
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// The value is chosen from a drop-down list and not from a modal dialog.
			return UITypeEditorEditStyle.DropDown;
		}

		/// <summary>
		/// Retrieves a value indicating whether painting is supported.
		/// </summary>
		/// <param name="context">ModeContext</param>
		/// <returns>Indicates successful completion of the method.</returns>
        [System.Security.Permissions.ReflectionPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.ReflectionPermissionFlag.MemberAccess)]
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			// This lets the property grid show the chosen picture next to the index.
			return true;
		}

		#endregion

		#region Event handler for the ListBox control

        /// <summary>
        /// Handles the Click event of the ListBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        public void OnListBoxClick(object sender, EventArgs e)
        {
            // Closing the drop-down here is what makes DropDownControl in EditValue return after a
            // pick.
            _wfes.CloseDropDown();
        }


        private void OnDrawItem(object sender, DrawItemEventArgs e)
        {
            System.Windows.Forms.ListBox lb = sender as System.Windows.Forms.ListBox;
            e.DrawBackground();

            // The text colour follows the selection state so the number stays readable on the
            // highlight background.
            Brush brush = (e.State & DrawItemState.Selected) == DrawItemState.Selected ? SystemBrushes.HighlightText : SystemBrushes.ControlText;

            int nImageIndex = -1;
            if(e.Index >= 0)
            {
                nImageIndex = (int)lb.Items[e.Index];
            }
            // The null index shows an empty frame of preview size instead of a picture, but its
            // number is still drawn beside it.
            if(nImageIndex == -1)
            {
                e.Graphics.DrawRectangle(Pens.Black, e.Bounds.Left, e.Bounds.Top + 2, _rect.Width, _rect.Height);
            }
            else
            {
                if(_imageList != null)
                {
                    // This falls back to ImageList.Draw when no Image editor was found.
                    if(_imageEditor != null)
                    {
                        Image image = _imageList.Images[nImageIndex];
                        _imageEditor.PaintValue(image, e.Graphics, new Rectangle(e.Bounds.Left, e.Bounds.Top+2, _rect.Width, _rect.Height));
                    }
                    else
                    {
                        _imageList.Draw(e.Graphics, e.Bounds.Left, e.Bounds.Top+2, _rect.Width, _rect.Height, nImageIndex);
                    }
                }
            }

            // The index number is drawn 2 pixels to the right of the preview area, on the same top
            // offset.
            e.Graphics.DrawString(nImageIndex.ToString(), lb.Font, brush, e.Bounds.Left + _rect.Width+2, e.Bounds.Top + 2);
            e.DrawFocusRectangle();
        }

        private void OnMeasureItem(object sender, MeasureItemEventArgs e)
        {
            System.Windows.Forms.ListBox lb = sender as System.Windows.Forms.ListBox;
            string nImageIndex =e.Index.ToString();
            SizeF size = e.Graphics.MeasureString(nImageIndex, lb.Font);
            // The item height fits whichever is taller, the text or the preview, plus the 2-pixel
            // top offset used when drawing and 2 pixels below. For example, text 13 high and a
            // 16-pixel preview give 20.
            e.ItemHeight = Math.Max((int)size.Height, _rect.Height) + 4;
        }
		#endregion

		#region Abstract methods
		/// <summary>
		/// Gets the image list.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <returns></returns>
		abstract protected ImageList GetImageList(ITypeDescriptorContext context);
		#endregion

		/// <summary>
		/// Edits the value.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="provider">The service provider.</param>
		/// <param name="value">The current image index.</param>
		/// <returns>The selected image index.</returns>
		[System.Security.Permissions.ReflectionPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags=System.Security.Permissions.ReflectionPermissionFlag.MemberAccess)]
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if(provider == null)
				return null;
			if(_wfes == null)
			{
				_wfes = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
				if(_wfes == null)
					return null;
			}
			_imageList = GetImageList(context);
			int nSelectImageIndex = _nI_NullIndex;
			ListBox lb = new ListBox();
			lb.Click += new EventHandler(OnListBoxClick);
			lb.MeasureItem += new MeasureItemEventHandler(OnMeasureItem);
			lb.DrawItem += new DrawItemEventHandler(OnDrawItem);
			// Variable owner draw is what makes the list raise MeasureItem for each item, so row
			// heights come from OnMeasureItem.
			lb.DrawMode = DrawMode.OwnerDrawVariable;
			lb.BorderStyle = BorderStyle.None;
            if (_imageList != null)
            {
                for (int i = 0; i < _imageList.Images.Count; i++)
                {
                    lb.Items.Add(i);
                    if (i == (int)value)
                        nSelectImageIndex = i;
                }
            }
            // The null entry is added after the images, so it sits at the bottom. Images are added
            // in order 0..Count-1, so each list position equals its image index, which the
            // SelectedIndex assignment below relies on.
            lb.Items.Add(_nI_NullIndex);
			// Only a value matching an existing image is preselected. Otherwise the list opens
			// with no selection.
			if(nSelectImageIndex >= 0)
			{
                if(_imageList != null) 
                {
                    if(nSelectImageIndex < _imageList.Images.Count)
					    lb.SelectedIndex = nSelectImageIndex;
                }
			}
			// DropDownControl blocks until the drop-down closes, so the selection is read only
			// after the user has clicked or dismissed it, and before the list box is disposed.
			_wfes.DropDownControl(lb);
			object selectedItem = lb.SelectedItem;
			_wfes.CloseDropDown();
			// This clears the cached service so the next EditValue call fetches it again from the
			// provider it is given, not from the one used last time.
			_wfes = null;
			lb.Dispose();
            // Without an image list the result is always the null index, whatever was selected or
            // passed in.
            if (this._imageList == null)
                return _nI_NullIndex;
			// If the drop-down closes with nothing selected, the original value is kept unchanged.
			if(selectedItem == null)
				return value;
			return selectedItem;
		}

		/// <summary>
		/// Paints the value.
		/// </summary>
		/// <param name="e">The paint value event arguments.</param>
        public override void PaintValue(System.Drawing.Design.PaintValueEventArgs e) 
		{
			// The bounds from the last property-grid paint are kept as the preview size for the
			// drop-down items. Until PaintValue has run, _rect is empty, so previews are
			// zero-sized and item height comes from the text alone.
			_rect = e.Bounds;
			_imageList = GetImageList(e.Context);
            if (this._imageList == null)
                return;
			int nImageIndex = (int)e.Value;
			// The null index paints nothing in the property grid.
			if(nImageIndex != _nI_NullIndex)
			{
                // An index at or beyond the image count paints nothing, so the cell stays blank
                // instead of drawing from outside the list.
                if (nImageIndex < _imageList.Images.Count)
                {
				    if(_imageEditor != null)
				    {
					    Image image = _imageList.Images[nImageIndex];
                        this._imageEditor.PaintValue(new PaintValueEventArgs(e.Context, image, e.Graphics, e.Bounds));
					    return;
				    }
                    this._imageList.Draw(e.Graphics, e.Bounds.Left, e.Bounds.Top, e.Bounds.Width, e.Bounds.Height, nImageIndex);
                }
			}
		}
		#endregion
	}

	/// <summary>
	/// Common ImageIndex editor for those without forms.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal class ImageIndexEditor : C1ImageIndexEditor 
	{
		/// <summary>
		/// Gets the image list.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <returns></returns>
		protected override ImageList GetImageList(ITypeDescriptorContext context) 
		{
			if(context == null || !(context.Instance is C1.Win.CalviNix.CalviNix))
				return null;
			// A command without an owning holder has no image list to offer.
			CalviNixHolder holder = ((C1.Win.CalviNix.CalviNix)context.Instance).Owner;
			if(holder == null)
				return null;
			return holder.ImageList;
		}
	}

	/// <summary>
	/// SideBar ImageIndex editor.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal class SideImageIndexEditor : C1ImageIndexEditor
	{
		/// <summary>
		/// Gets the image list.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <returns></returns>
		protected override ImageList GetImageList(ITypeDescriptorContext context) 
		{
			if(context == null || !(context.Instance is C1.Win.CalviNix.C1SideCaption))
				return null;
			C1SideCaption side = (C1SideCaption)context.Instance;
			if(side.Owner == null)
				return null;
			CalviNixHolder holder = side.Owner.CommandHolder;
			if(holder == null)
				return null;
			return holder.ImageList;
		}
	}

	/// <summary>
	/// For the ImageIndex editor of the tab page at the docking tab control.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal class PageImageIndexEditor : C1ImageIndexEditor
	{
		/// <summary>
		/// Gets the image list.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <returns></returns>
		protected override ImageList GetImageList(ITypeDescriptorContext context) 
		{
			if(context == null || !(context.Instance is C1DockingTabPage))
				return null;
			C1DockingTab tabControl = ((C1DockingTabPage)context.Instance).Owner;
			if(tabControl == null)
				return null;
			return tabControl.ImageList;
		}
	}

	/// <summary>
	/// For the ImageIndex editor of the outlook bar.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal class OutPageImageIndexEditor : C1ImageIndexEditor
	{
		/// <summary>
		/// Gets the image list.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <returns></returns>
		protected override ImageList GetImageList(ITypeDescriptorContext context) 
		{
			if(context == null || !(context.Instance is C1OutPage))
				return null;
			// A page whose parent is not a C1OutBar yields no image list.
			C1OutBar bar = ((C1OutPage)context.Instance).Parent as C1OutBar;
			if(bar == null)
				return null;
			return bar.ImageList;
		}
	}

	/// <summary>
	/// For the ImageIndex editor of the topicpage of the C1TopicBar.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal class TopicPageImageIndexEditor : C1ImageIndexEditor
	{
		/// <summary>
		/// Gets the image list.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <returns></returns>
		protected override ImageList GetImageList(ITypeDescriptorContext context) 
		{
			C1TopicPage topic = null;
			if(context == null || !(context.Instance is C1TopicPage))
			{
				// When the grid context is not a topic page, the object currently selected in the
				// topic bar designer is used instead. Only if that is not a topic page either is
				// no list found.
				topic = C1TopicBarDesigner.s_selectedObj as C1TopicPage;
				if(topic == null)
					return null;
			}
			else
				topic = (C1TopicPage)context.Instance;
			C1TopicBar bar = topic.TopicBar;
			if(bar == null)
				return null;
			return bar.ImageList;
		}
	}

	/// <summary>
	/// For the ImageIndex editor of the topiclink of the C1TopicBar.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
	internal class TopicLinkImageIndexEditor : C1ImageIndexEditor
	{
		/// <summary>
		/// Gets the image list.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <returns></returns>
		protected override ImageList GetImageList(ITypeDescriptorContext context) 
		{
			C1TopicLink link;
			if(context == null || !(context.Instance is C1TopicLink))
			{
				// The same fallback applies to topic links, taking the designer's selected object
				// when the context does not hold one.
				link = C1TopicBarDesigner.s_selectedObj as C1TopicLink;
				if(link == null)
					return null;
			}
			else
				link = (C1TopicLink)context.Instance;
			C1TopicPage page = link.TopicPage;
			if(page == null)
				return null;
			return page.ImageList;
		}
	}

	#region Drop Down Editor Classes
	/// <summary>
	/// For "CustomizerFormClassName" property of C1ToolBarCaption.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
	internal class CustomizerFormDropDownEditor : DropDownFormClassNameEditor
	{
		/// <summary>
		/// Gets the name of the base form class.
		/// </summary>
		/// <value></value>
		protected override string BaseFormClassName
		{
			get
			{
				// The form class name drop-down is built around this base form type.
				return typeof(C1.Win.CalviNix.C1CustomizerForm).FullName;
			}
		}
	}
	/// <summary>
	/// For "NewToolbarFormClassName" property of C1ToolBarCaption.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
	internal class NewToolbarFormDropDownEditor :  DropDownFormClassNameEditor
	{
		protected override string BaseFormClassName
		{
			get
			{
				return typeof(C1.Win.CalviNix.C1NewToolbarForm).FullName;
			}
		}
	}
	/// <summary>
	/// For "SelectMdiFormClassName" property C1ToolBarCaption.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
	internal class SelectMdiChildFormDropDownEditor : DropDownFormClassNameEditor
	{
		protected override string BaseFormClassName
		{
			get
			{
				return typeof(C1.Win.CalviNix.C1SelectMdiChildForm).FullName;
			}
		}
	}

    /// <summary>
    /// For "CommandPaintClass" property CalviNix.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal class CommandPaintClassDropDownEditor : DropDownFormClassNameEditor
    {
        protected override string BaseFormClassName
        {
            get
            {
                return typeof(C1.Win.CalviNix.CommandBarRenderer).FullName;
            }
        }
    }
	#endregion
}
#endregion CodeObfuscationFragmentation
