using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using C1.Win.C1Win7Pack.Design;
using C1.Win.C1Win7Pack.Localization;

namespace C1.Win.C1Win7Pack
{
	/// <summary>
	/// The thumbnail of the owner form in the taskbar button flyout: its tooltip, the part of the form it
	/// shows, and its toolbar buttons. Settings made before the button is on the taskbar are sent when it
	/// gets there.
	/// </summary>
	public class C1Thumbnail
	{
		private C1TaskbarButton _owner;
		private string _tooltip = string.Empty;
		private Control _clipControl;
		private ImageList _imageList;
		private ThumbButtonCollection _buttons;
		// The taskbar takes the toolbar once per window; later changes are updates of those buttons.
		private bool _buttonsAdded;

		internal C1Thumbnail(C1TaskbarButton owner)
		{
			_owner = owner;
			_buttons = new ThumbButtonCollection(this);
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1TaskbarButton Owner
		{
			get { return _owner; }
		}

		[C1Category("Appearance")]
		[C1Description("C1Thumbnail.Tooltip", "The tooltip of the thumbnail.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string Tooltip
		{
			get { return _tooltip; }
			set
			{
				if (value == null)
					value = string.Empty;
				if (_tooltip != value)
				{
					_tooltip = value;
					if (_owner.IsRegistered)
						SetTooltip();
				}
			}
		}

		[C1Category("Appearance")]
		[C1Description("C1Thumbnail.ClipControl", "The control whose area of the form the thumbnail shows.")]
		[DefaultValue(null)]
		public Control ClipControl
		{
			get { return _clipControl; }
			set
			{
				if (_clipControl != value)
				{
					_clipControl = value;
					if (_owner.IsRegistered)
						SetClip();
				}
			}
		}

		[C1Category("Appearance")]
		[C1Description("C1Thumbnail.ImageList", "The images of the thumbnail toolbar buttons.")]
		[DefaultValue(null)]
		public ImageList ImageList
		{
			get { return _imageList; }
			set
			{
				if (_imageList != value)
				{
					_imageList = value;
					if (_owner.IsRegistered)
						SetImageList();
				}
			}
		}

		[C1Category("Behavior")]
		[C1Description("C1Thumbnail.Buttons", "The toolbar buttons of the thumbnail.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ThumbButtonCollection Buttons
		{
			get { return _buttons; }
		}

		/// <summary>
		/// Sends every setting to the taskbar button just registered.
		/// </summary>
		internal void Restore()
		{
			_buttonsAdded = false;
			if (_tooltip.Length > 0)
				SetTooltip();
			if (_clipControl != null)
				SetClip();
			if (_imageList != null)
				SetImageList();
			UpdateButtons();
		}

		/// <summary>
		/// The window left the taskbar: its toolbar has to be added again on the next one.
		/// </summary>
		internal void Release()
		{
			_buttonsAdded = false;
		}

		/// <summary>
		/// A toolbar button was clicked; its command id is the base id plus its index.
		/// </summary>
		internal void HandleButtonClick(int id)
		{
			int index = id - Const.Toolbar_ButtonIDBase;
			if (index >= 0 && index < _buttons.Count)
				_owner.RaiseThumbButtonClick(new ThumbButtonEventArgs(_buttons[index], index));
		}

		/// <summary>
		/// Sends the buttons: all seven slots at once, those with no button hidden, since the taskbar takes
		/// the toolbar only once per window.
		/// </summary>
		internal void UpdateButtons()
		{
			IntPtr hwnd = _owner.WindowHandle;
			if (!_owner.IsRegistered || hwnd == IntPtr.Zero || (!_buttonsAdded && _buttons.Count == 0))
				return;
			ThumbButtonInternal[] buttons = new ThumbButtonInternal[Const.Toolbar_MaxButtonCount];
			for (int i = 0; i < buttons.Length; i++)
			{
				buttons[i].Id = Const.Toolbar_ButtonIDBase + i;
				buttons[i].Mask = ThumbButtonInternal.MaskFlags | ThumbButtonInternal.MaskBitmap | ThumbButtonInternal.MaskTooltip;
				buttons[i].Bitmap = -1;
				buttons[i].Flags = ThumbButtonInternal.FlagHidden;
				if (i < _buttons.Count)
				{
					C1ThumbButton button = _buttons[i];
					string tip = button.ToolTip;
					if (tip.Length >= Const.Toolbar_MaxTipLength)
						tip = tip.Substring(0, Const.Toolbar_MaxTipLength - 1);
					buttons[i].Tip = tip;
					buttons[i].Bitmap = button.ImageIndex;
					buttons[i].Flags = !button.Visible ? ThumbButtonInternal.FlagHidden
						: button.Enabled ? ThumbButtonInternal.FlagEnabled : ThumbButtonInternal.FlagDisabled;
				}
			}
			if (_buttonsAdded)
			{
				TaskbarList.Instance.ThumbBarUpdateButtons(hwnd, buttons.Length, buttons);
			}
			else
			{
				TaskbarList.Instance.ThumbBarAddButtons(hwnd, buttons.Length, buttons);
				_buttonsAdded = true;
			}
		}

		private void SetTooltip()
		{
			TaskbarList.Instance.SetThumbnailTooltip(_owner.WindowHandle, _tooltip.Length > 0 ? _tooltip : null);
		}

		private void SetImageList()
		{
			TaskbarList.Instance.ThumbBarSetImageList(_owner.WindowHandle, _imageList != null ? _imageList.Handle : IntPtr.Zero);
		}

		/// <summary>
		/// Without a control the whole window is shown; else the control's bounds in the form's client area.
		/// </summary>
		private void SetClip()
		{
			if (_clipControl == null || _owner.ContainerForm == null)
			{
				TaskbarList.Instance.SetThumbnailClip(_owner.WindowHandle, IntPtr.Zero);
				return;
			}
			Rectangle r = _owner.ContainerForm.RectangleToClient(_clipControl.RectangleToScreen(_clipControl.ClientRectangle));
			IntQuad rect = new IntQuad { Left = r.Left, Top = r.Top, Right = r.Right, Bottom = r.Bottom };
			IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(IntQuad)));
			try
			{
				Marshal.StructureToPtr(rect, p, false);
				TaskbarList.Instance.SetThumbnailClip(_owner.WindowHandle, p);
			}
			finally
			{
				Marshal.FreeHGlobal(p);
			}
		}
	}

	/// <summary>
	/// A button of the thumbnail toolbar.
	/// </summary>
	public class C1ThumbButton : ICloneable
	{
		internal C1Thumbnail _thumbnail;
		private string _name = string.Empty;
		private string _toolTip = string.Empty;
		private int _imageIndex = -1;
		private bool _enabled = true;
		private bool _visible = true;

		public C1ThumbButton()
		{
		}

		object ICloneable.Clone()
		{
			return new C1ThumbButton() { _toolTip = _toolTip, _imageIndex = _imageIndex, _enabled = _enabled, _visible = _visible };
		}

		[C1Category("Behavior")]
		[C1Description("C1ThumbButton.Name", "Name associated with the thumbnail button.")]
		[DefaultValue("")]
		public string Name
		{
			get { return _name; }
			set { _name = value ?? string.Empty; }
		}

		[C1Category("Appearance")]
		[C1Description("C1ThumbButton.ToolTip", "The tooltip of the button.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string ToolTip
		{
			get { return _toolTip; }
			set
			{
				if (value == null)
					value = string.Empty;
				if (_toolTip != value)
				{
					_toolTip = value;
					Update();
				}
			}
		}

		[C1Category("Appearance")]
		[C1Description("C1ThumbButton.ImageIndex", "The index of the button image in the thumbnail's image list.")]
		[DefaultValue(-1)]
		public int ImageIndex
		{
			get { return _imageIndex; }
			set
			{
				if (value < 0)
					value = -1;
				if (_imageIndex != value)
				{
					_imageIndex = value;
					Update();
				}
			}
		}

		[C1Category("Behavior")]
		[C1Description("C1ThumbButton.Enabled", "Indicates whether the button is enabled.")]
		[DefaultValue(true)]
		public bool Enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled != value)
				{
					_enabled = value;
					Update();
				}
			}
		}

		[C1Category("Behavior")]
		[C1Description("C1ThumbButton.Visible", "Indicates whether the button is shown.")]
		[DefaultValue(true)]
		public bool Visible
		{
			get { return _visible; }
			set
			{
				if (_visible != value)
				{
					_visible = value;
					Update();
				}
			}
		}

		private void Update()
		{
			if (_thumbnail != null)
				_thumbnail.Buttons.OnChanged();
		}
	}

	/// <summary>
	/// The toolbar buttons of a <see cref="C1Thumbnail"/> (the taskbar shows seven at most). Changes are
	/// sent to the taskbar at once, or at EndUpdate.
	/// </summary>
	[Editor(typeof(ThumbButtonCollectionEditor), typeof(UITypeEditor))]
	public class ThumbButtonCollection : Collection<C1ThumbButton>
	{
		private C1Thumbnail _owner;
		private int _updateCount;

		internal ThumbButtonCollection(C1Thumbnail owner)
		{
			_owner = owner;
		}

		public void BeginUpdate()
		{
			_updateCount++;
		}

		public void EndUpdate()
		{
			if (_updateCount > 0 && --_updateCount == 0)
				OnChanged();
		}

		internal void OnChanged()
		{
			if (_updateCount == 0)
				_owner.UpdateButtons();
		}

		protected override void InsertItem(int index, C1ThumbButton item)
		{
			base.InsertItem(index, item);
			item._thumbnail = _owner;
			OnChanged();
		}

		protected override void SetItem(int index, C1ThumbButton item)
		{
			this[index]._thumbnail = null;
			base.SetItem(index, item);
			item._thumbnail = _owner;
			OnChanged();
		}

		protected override void RemoveItem(int index)
		{
			this[index]._thumbnail = null;
			base.RemoveItem(index);
			OnChanged();
		}

		protected override void ClearItems()
		{
			foreach (C1ThumbButton item in this)
				item._thumbnail = null;
			base.ClearItems();
			OnChanged();
		}
	}
}
