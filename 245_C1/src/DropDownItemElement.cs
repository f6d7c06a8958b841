using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.GaldaZo;
using C1.Win.GaldaZo.Enums;

/// <summary>
/// Drop-down item showing an image and text, either as a docked menu row or as a plain button, with
/// optional toggle state.
/// </summary>
internal class DropDownItemElement : DropDownItemElementBase, IImageLayout
{
	#region Fields (DropDownItemElement)

	private ItemToggleButton _innerPanel;
	private RowPanel _itemPanel;
	private DropDownImageElement _imageElement;
	private TextElement _itemText;
	private RowPanel _itemTextPanel;
	private DockPanel _dockPanel;
	private RowPanel _itemArrow;
	private Image _image;
	private Size _imageSize = InputUtil.NotSetSize;
	private InputImageAlignment _imageAlign = InputImageAlignment.MiddleCenter;
	private InputImageScaling _imageScaling = InputImageScaling.Scale;
	private int _imageIndex = -1;
	private string _imageKey = string.Empty;

	#endregion

	#region Constructors (DropDownItemElement)

	internal DropDownItemElement(IDropDownItem item)
		: base(item)
	{ }

	#endregion

	#region Methods (DropDownItemElement)

	#region Private

	/// <summary>
	/// Create Visual Nodes.
	/// </summary>
	protected override void Initialize()
	{
		base.Initialize();

		// Turns on truncation of the item text in TruncatingTextElement, which only truncates
		// outside custom popups.
		base.Flag2 = true;

		_innerPanel = new ItemToggleButton(this);
		_itemPanel = new RowPanel();
		_imageElement = new DropDownImageElement(this);
		_itemTextPanel = new RowPanel();
		_itemText = new TruncatingTextElement(this);
		_itemText.Text = string.Empty;

		_innerPanel.Children.Add(_itemPanel);
		_innerPanel.Children.Add(_itemTextPanel);

		_itemPanel.Children.Add(_imageElement);
		_itemTextPanel.Children.Add(_itemText);

		Children.Add(_innerPanel);
	}

	/// <summary>
	/// Rebuilds the visual nodes as a docked menu row (image, text, arrow).
	/// </summary>
	private void BuildDockLayout()
	{
		// The dock panel is reused on rebuilds; the arrow cell is always created new.
		if (_dockPanel != null)
			_dockPanel.Children.Clear();
		else
			_dockPanel = new DockPanel();

		_itemArrow = new RowPanel();

		_innerPanel.Children.Clear();
		_innerPanel.Children.Add(_dockPanel);

		_dockPanel.AddChild(_itemPanel, DockStyle.Left);
		_dockPanel.AddChild(_itemArrow, DockStyle.Right);
		_dockPanel.AddChild(_itemTextPanel, DockStyle.Fill);

		// Menu rows don't keep a pressed look or take focus.
		_innerPanel.IsPressed = false;
		Focusable = false;
	}
	#endregion

	#endregion

	#region Properties (DropDownItemElement)

	#region IImageLayout
	Size IImageLayout.Flag1024
	{
		get
		{
			// Outside the menu-row layout the item's own image settings apply; in that layout
			// fixed defaults are used instead.
			return !base.Flag16 ? Flag32 : InputUtil.NotSetSize;
		}
	}

	InputImageAlignment IImageLayout.Flag2048
	{
		get
		{
			return !base.Flag16 ? Flag64 : InputImageAlignment.MiddleCenter;
		}
	}

	InputImageScaling IImageLayout.Flag4096
	{
		get
		{
			return !base.Flag16 ? Flag128 : InputImageScaling.Scale;
		}
	}
	#endregion

	#region Public
	#region Internal

	/// <summary>
	/// Root.
	/// </summary>
	internal new ItemToggleButton Flag1
	{
		get
		{
			return _innerPanel;
		}
	}

	/// <summary>
	/// Panel holding the item image.
	/// </summary>
	internal new RowPanel Flag2
	{
		get
		{
			return _itemPanel;
		}
	}

	/// <summary>
	/// Button's text.
	/// </summary>
	internal string Text
	{
		get
		{
			return _itemText.Text;
		}
		set
		{
			_itemText.Text = value;
		}
	}

	/// <summary>
	/// Button's image in the drop-down menu.
	/// </summary>
	internal new Image Flag4
	{
		get
		{
			return _imageElement.Image;
		}
		set
		{
			_imageElement.Image = value;
		}
	}

	/// <summary>
	/// Button's image.
	/// </summary>
	internal Image Image
	{
		get
		{
			return _image;
		}
		set
		{
			if (_image != value)
			{
				_image = value;
				base.ApplyDropDownTheme();
			}
		}
	}

	/// <summary>
	/// Index of image in the host image list.
	/// </summary>
	internal new int Flag8
	{
		get
		{
			return _imageIndex;
		}
		set
		{
			if (value != _imageIndex)
			{
				if (value >= 0)
				{
					// reset other mechanism
					_imageKey = string.Empty;
				}
				_imageIndex = value;
				base.ApplyDropDownTheme();
			}
		}
	}

	/// <summary>
	/// Key in the host image list.
	/// </summary>
	internal new string Flag16
	{
		get
		{
			return _imageKey;
		}
		set
		{
			if (value != _imageKey)
			{
				if (value.Length > 0)
				{
					// reset other mechanism
					_imageIndex = -1;
				}
				_imageKey = value;
				base.ApplyDropDownTheme();
			}
		}
	}

	/// <summary>
	/// Size of Button's image.
	/// </summary>
	internal new Size Flag32
	{
		get
		{
			return _imageSize;
		}
		set
		{
			// Size is compared field by field, so only a real change rebuilds the theme.
			if (_imageSize.Width != value.Width ||
				_imageSize.Height != value.Height)
			{
				_imageSize = value;
				base.ApplyDropDownTheme();
			}
		}
	}

	/// <summary>
	/// Alignment of Button's image.
	/// </summary>
	internal new InputImageAlignment Flag64
	{
		get
		{
			return _imageAlign;
		}
		set
		{
			if (_imageAlign != value)
			{
				_imageAlign = value;
				base.ApplyDropDownTheme();
			}
		}
	}

	/// <summary>
	/// Image scaling of Button's image.
	/// </summary>
	internal new InputImageScaling Flag128
	{
		get
		{
			return _imageScaling;
		}
		set
		{
			if (_imageScaling != value)
			{
				_imageScaling = value;
				base.ApplyDropDownTheme();
			}
		}
	}

	/// <summary>
	/// Is Button a toggle button.
	/// </summary>
	internal new bool Flag256
	{
		get
		{
			return _innerPanel.IsToggleButton;
		}
		set
		{
			if (_innerPanel.IsToggleButton != value)
			{
				_innerPanel.IsToggleButton = value;
				base.ApplyDropDownTheme();
			}
		}
	}

	/// <summary>
	/// Is Button checked.
	/// </summary>
	internal new bool Flag512
	{
		get
		{
			return _innerPanel.IsToggled;
		}
		set
		{
			if (_innerPanel.IsToggled != value)
			{
				_innerPanel.IsToggled = value;
				base.ApplyDropDownTheme();
			}
		}
	}

	/// <summary>
	/// Height
	/// </summary>
	internal override int ElementHeight
	{
		get
		{
			// -1 means the size is automatic and not fixed.
			return _innerPanel.AutoHeight ? -1 : _innerPanel.Height;
		}
		set
		{
			_innerPanel.Height = value;
		}
	}

	/// <summary>
	/// Width
	/// </summary>
	internal override int ElementWidth
	{
		get
		{
			return _innerPanel.AutoWidth ? -1 : _innerPanel.Width;
		}
		set
		{
			_innerPanel.Width = value;
		}
	}

	/// <summary>
	/// Element
	/// </summary>
	internal override Element HostElement
	{
		get
		{
			return _innerPanel;
		}
	}
	#endregion
	#endregion

	#endregion

	#region Overrides
	#region Protected
	/// <summary>
	/// Applies theme to a menu
	/// </summary>
	/// <param name="theme">The theme</param>
	internal override void ApplyTheme(SplitButtonTheme theme)
	{
		// resolve image first
		Flag4 = GetDropDownImage(Image, Flag8, Flag16);

		ItemAppearance appearance = DropDownItem.Style;
		Style = appearance.ApplyToStyle(theme[CoreStyles.OuterElement]);
		Style.Margins = theme.BorderThickness;

		if (IsCustomPopup)
		{
			// The layout is rebuilt only on the first pass or when the theme's right-to-left
			// setting changes, so repeated theming keeps the existing tree.
			if (!base.Flag16 || RightToLeft != theme.HasNoImageVariants)
			{
				BuildDockLayout();
				base.Flag16 = true;
				RightToLeft = theme.HasNoImageVariants;
			}

			_innerPanel.Style = theme[MenuStyles.ItemInner];
			_dockPanel.Style = theme[CoreStyles.OuterElement];

			Style itemStyle = theme[MenuStyles.ItemImageCell];

			if (Flag256 && Enabled)
			{
				if (Flag4 != null)
				{
					itemStyle = theme[MenuStyles.ToggleButtonImageCell];
				}
				else
				{
					itemStyle = theme[MenuStyles.ToggleButtonNoImageCell];
				}
			}

			// A non-negative image offset turns the image column into a fixed-width strip 16 high
			// with no back image, colored from the theme.
			if (theme.ImageOffset > -1)
			{
				Size sizeItem = new Size(theme.ImageOffset, 16);
				_itemPanel.Size = sizeItem;
				itemStyle.BackImage = null;

				if (theme.OuterBorderColor != Color.Empty)
				{
					itemStyle.BackColor = theme.OuterBorderColor;
					itemStyle.Pressed.BackColor = itemStyle.BackColor;
					itemStyle.Disabled.BackColor = Color.Transparent;
					itemStyle.Hot.BackColor = Color.Transparent;
				}

				if (theme.HighlightColor != Color.Empty)
				{
					itemStyle.BorderEdges.Right = theme.HighlightColor;
					itemStyle.Border = new Thickness(0, 0, 1, 0);
					itemStyle.Pressed.Border = itemStyle.Border;
					itemStyle.Pressed.BorderEdges = itemStyle.BorderEdges;
					itemStyle.Disabled.Border = itemStyle.Border;
					itemStyle.Disabled.BorderEdges = itemStyle.BorderEdges;
				}
			}
			else
			{
				if (itemStyle.BackImage != null)
					_itemPanel.Size = itemStyle.BackImage.Size;

				// This assumes the separator brush is a SolidBrush; any other brush type makes the
				// cast throw.
				itemStyle.BorderEdges.Right = ((SolidBrush)theme.GetBrush(InputThemeBrush.ImageBarSeparator)).Color;
				itemStyle.Border = new Thickness(0, 0, 1, 0);
				itemStyle.Pressed.Border = itemStyle.Border;
				itemStyle.Pressed.BorderEdges = itemStyle.BorderEdges;
				itemStyle.Disabled.Border = itemStyle.Border;
				itemStyle.Disabled.BorderEdges = itemStyle.BorderEdges;

				itemStyle.BackBrush = theme.GetBrush(InputThemeBrush.ImageBarBackground);
				itemStyle.Pressed.BackBrush = itemStyle.BackBrush;
				itemStyle.Disabled.BackBrush = itemStyle.BackBrush;
			}

			_itemPanel.Style = itemStyle;

			_itemTextPanel.Style = theme[MenuStyles.ItemTextCell];

			_itemText.Style = appearance.ApplyToStyle(theme[CoreStyles.InnerText]);

			_itemArrow.Size = new Size(theme[MenuStyles.ItemArrowCell].Padding.Width, 24);

			// restyle image for menu item
			Flag4 = InputUtil.ScaleImageTo16x16(Flag4);
		}
		else
		{
			ClearStylePadding();
			_innerPanel.Style = theme[CoreStyles.ButtonInner];

			_itemPanel.Style = theme[CoreStyles.ButtonImageCell];
			_itemTextPanel.Style = theme[CoreStyles.ButtonTextCell];

			_itemText.Style = appearance.GetStyle(theme, this, false);
		}

		_imageElement.ApplyImageStyle(theme);
	}

	/// <summary>
	/// Keeps the hot state in step with the inner panel while shown as a menu row.
	/// </summary>
	internal override void OnHotStateChanged()
	{
		if (base.Flag16)
		{
			IsHot = _innerPanel.IsHot;
		}
	}

	#region Events
	/// <summary>
	/// State changed.
	/// </summary>
	/// <param name="changed">Flags that changed.</param>
	protected override void OnStateChanged(Element.ElementFlags changed)
	{
		// The flag being in the changed set means the Hot state flipped, so the new state is
		// pushed down to the image and text cells.
		if (IsHot != ((ElementFlags.Hot & changed) == ElementFlags.Hot))
		{
			_itemPanel.SetFlags(ElementFlags.Hot, IsHot, false);
			_itemTextPanel.SetFlags(ElementFlags.Hot, IsHot, false);
			_itemText.SetFlags(ElementFlags.Hot, IsHot, false);
		}

		if (IsPressed != ((ElementFlags.Pressed & changed) == ElementFlags.Pressed))
		{
			_itemPanel.SetFlags(ElementFlags.Pressed, IsPressed, false);
			_itemTextPanel.SetFlags(ElementFlags.Pressed, IsPressed, false);
			_itemText.SetFlags(ElementFlags.Pressed, IsPressed, false);
		}
	}

	internal override void ResetDropDownState()
	{
		base.ResetDropDownState();

		IDropDownItem menuItem = DropDownItem;
		// The item's checked value is written back to the owning item only when it differs, which
		// avoids extra change notifications.
		if (menuItem.Checked != Flag512)
		{
			menuItem.Checked = Flag512;
		}
	}

	/// <summary>
	/// Click.
	/// </summary>
	internal override void OnClick()
	{
		// When we receive a click, we determine the dialog result to propagate based on the
		// DropDownItem's button result
		IDropDownItem owner = DropDownItem;
		// The item's dialog result is assigned to the hosting form before the click is raised, so
		// a modal form closes with that result.
		if (owner.SplitButton != null)
		{
			Form form = owner.SplitButton.Control.FindForm();

			if (form != null)
				form.DialogResult = DropDownItem.DialogResult;
		}

		owner.RaiseClick(true);

		base.OnClick();
	}

	/// <summary>
	/// Raised when focus is set.
	/// </summary>
	/// <param name="e">Event's arguments.</param>
	public override void OnGotFocus(EventArgs e)
	{
		// Outside the menu-row layout, focus stands in for the hover highlight.
		if (!base.Flag16)
			_innerPanel.IsHot = true;

		base.OnGotFocus(e);
		DropDownItem.RaiseGotFocus();
	}

	/// <summary>
	/// Raised when focus is lost.
	/// </summary>
	/// <param name="e">Event's arguments.</param>
	public override void OnLostFocus(EventArgs e)
	{
		if (!base.Flag16)
		{
			_innerPanel.IsHot = false;

			// A toggle button keeps its pressed look after focus is lost, because that look shows
			// the checked state.
			if (Flag256 == false)
			{
				_innerPanel.IsPressed = false;
			}
		}

		base.OnLostFocus(e);
		DropDownItem.RaiseLostFocus();
	}
	#endregion

	/// <summary>
	///	Handle input keys that Element needs.
	/// </summary>
	/// <param name="keyData">Key data of input characters.</param>
	/// <returns>True if input key is required, otherwise false.</returns>
	public override bool IsInputKey(Keys keyData)
	{
		switch (keyData)
		{
			case Keys.Enter:
				return true;
			case Keys.Escape:
			case Keys.Shift | Keys.Escape:
				// if we're pressed then we need to process the key
				if (!base.Flag16 && _innerPanel.IsPressed)
					return true;
				else
					return base.IsInputKey(keyData);
			default:
				return base.IsInputKey(keyData);
		}
	}
	/// <include file='Doc/ButtonElement.uex' path='docs/ButtonElement/OnKeyDown/*' />
	public override void OnKeyDown(KeyEventArgs e)
	{
		// pass event to others
		DropDownItem.RaiseKeyDown(e);

		if (e.Handled == false)
		{
			if (e.KeyData == Keys.Enter)
			{
				_innerPanel.TriggerActivate();
				e.Handled = true;
			}
			else if (e.KeyCode == Keys.Space)
			{
				// Space activates right away in a menu row. On a button it only presses, and
				// activation waits for key-up.
				if ((e.Modifiers == Keys.None || e.Modifiers == Keys.Shift))
				{
					if (base.Flag16)
					{
						_innerPanel.TriggerActivate();
					}
					else
					{
						_innerPanel.IsPressed = true;
					}

					e.Handled = true;
				}
			}
		}
	}
	/// <include file='Doc/ButtonElement.uex' path='docs/ButtonElement/OnKeyUp/*' />
	public override void OnKeyUp(KeyEventArgs e)
	{
		// pass event to others
		DropDownItem.RaiseKeyUp(e);

		if (e.Handled == false)
		{
			if (!base.Flag16 && _innerPanel.IsPressed)
			{
				if (e.Modifiers == Keys.None || e.Modifiers == Keys.Shift)
				{
					if (e.KeyCode == Keys.Space)
					{
						_innerPanel.TriggerActivate();
						e.Handled = true;
					}
					else if (e.KeyCode == Keys.Escape)
					{
						_innerPanel.IsPressed = false;
						e.Handled = true;
					}
				}
			}
		}
	}
	/// <include file='Doc/ButtonElement.uex' path='docs/ButtonElement/OnKeyPress/*' />
	public override void OnKeyPress(KeyPressEventArgs e)
	{
		DropDownItem.RaiseKeyPress(e);
	}

	/// <summary>
	/// Process mnemonic.
	/// </summary>
	/// <param name="charCode">Char.</param>
	/// <returns>True if char is mnemonic, otherwise false.</returns>
	internal override bool TryHandleMnemonic(char charCode)
	{
		// This item reports a mnemonic match only while it is visible and enabled.
		return IsVisible && IsEnabled && System.Windows.Forms.Control.IsMnemonic(charCode, this.Text);
	}

	/// <summary>
	/// Process mnemonic.
	/// </summary>
	/// <param name="charCode">Char.</param>
	/// <returns>True if mnemonic is supported, otherwise false.</returns>
	internal override bool ProcessMnemonic(char charCode)
	{
		CheckFocused(true);

		_innerPanel.TriggerActivate();

		return true;
	}

	#endregion

	#endregion
}
