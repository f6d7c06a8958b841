/*
 * Builds and runs a record-navigator strip: move first, previous, next and last buttons, a
 * position text box, a record-count label, and add, delete, edit, apply, cancel, save and reload
 * buttons, all working on the owning InputDataNavigator's CurrencyManager. Initialize builds the
 * element tree and wires the events; a button click only calls RaiseButtonClick, while the
 * keyboard, the mouse wheel and the OnMove/OnAddNew/OnDelete family act on the CurrencyManager
 * directly and send failures through HandleException. ApplyStyleSet or ApplyTheme restyles every
 * child, then calls UpdateButtons and UpdateCountLabel to bring enablement and the count text into
 * line with the data. The position box commits a typed record number on Enter or on validation and
 * reverts on Escape. The flat _elements list, kept in display order, is shared state that
 * separators and buttons scan to pick their width and edge style.
 */
using System;
using System.Runtime;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using System.Xml.Serialization;
using System.Globalization;
using System.Resources;
using System.Drawing.Design;

using C1.Util.Win;
using C1.Util.Localization;
using C1.Framework;
using C1.Win.GaldaZoPanel;

namespace C1.Win.GaldaZoPanel
{
	/// <summary>
	/// Exposes the image size, alignment and scaling through IImageHolder; each ButtonImageElement
	/// is built with this instance as its owner.
	/// </summary>
	internal class XInputDataNavigator : XInputElement, IImageHolder
	{
		/// <summary>
		/// Root layout panel: _leftPanel is docked left and holds every button plus the center
		/// panel, and _fillPanel takes the remaining width; no children are added to _fillPanel
		/// here.
		/// </summary>
		private C1.Framework.DockPanel _dockPanel;
		private C1.Framework.RowPanel _leftPanel;
		/// <summary>
		/// Holds the position box and the count label between separators 1 to 3, and gets its own
		/// style (MiddleAlignedContents or the theme's CenterPanel).
		/// </summary>
		private C1.Framework.RowPanel _leftCenterPanel;
		private C1.Framework.RowPanel _fillPanel;
		private NavigatorButtonElement _moveFirstButton;
		/// <summary>
		/// Previous and next are repeat-button elements; MoveButtonPressDelay and
		/// MoveButtonPressInterval set their Delay and Interval together.
		/// </summary>
		private NavigatorRepeatButtonElement _movePreviousButton;
		private NavigatorSeparatorElement _separator1;
		private InputTextBoxElement _positionElement;
		private NavigatorSeparatorElement _separator2;
		private C1.Framework.TextElement _countLabelElement;
		private NavigatorSeparatorElement _separator3;
		private NavigatorRepeatButtonElement _moveNextButton;
		private NavigatorButtonElement _moveLastButton;
		private NavigatorSeparatorElement _separator4;
		private NavigatorButtonElement _addNewButton;
		private NavigatorButtonElement _deleteButton;
		private NavigatorButtonElement _editButton;
		private NavigatorSeparatorElement _separator5;
		private NavigatorButtonElement _applyButton;
		private NavigatorButtonElement _cancelButton;
		private NavigatorSeparatorElement _separator6;
		private NavigatorButtonElement _saveButton;
		private NavigatorButtonElement _reloadButton;

		/// <summary>
		/// One image child per button; the image properties further down read and write these
		/// directly.
		/// </summary>
		private ButtonImageElement _moveFirstImageElement;
		private ButtonImageElement _movePreviousImageElement;
		private ButtonImageElement _moveNextImageElement;
		private ButtonImageElement _moveLastImageElement;
		private ButtonImageElement _addNewImageElement;
		private ButtonImageElement _deleteImageElement;
		private ButtonImageElement _editImageElement;
		private ButtonImageElement _applyImageElement;
		private ButtonImageElement _cancelImageElement;
		private ButtonImageElement _saveImageElement;
		private ButtonImageElement _reloadImageElement;
		/// <summary>
		/// Bit flags that choose which of the ten standard items are visible, checked through
		/// TestItem. Edit, save and reload are not covered by these flags and use the Show*
		/// properties instead.
		/// </summary>
		private InputNavigatorItems _navigatorItems = InputNavigatorItems.All;
		/// <summary>
		/// Every item of the strip in left-to-right display order, leaving out the layout panels.
		/// Separators and buttons find their neighbours by index in this list, so its order must
		/// match the order of the children in _leftPanel and _leftCenterPanel.
		/// </summary>
		private ArrayList _elements = new ArrayList();
		/// <summary>
		/// Indexed by the integer value of InputNavigatorButton. The array has one slot per enum
		/// value, so (int)button stays in range only while those values run from 0 to count-1.
		/// </summary>
		private string[] _buttonToolTips;
		private Size _imageSize = InputUtil.NotSetSize;
		private InputImageAlignment _imageAlign = InputImageAlignment.MiddleCenter;
		private InputImageScaling _imageScaling = InputImageScaling.Scale;
		/// <summary>
		/// Width of the position box before zoom; ApplyStyleSet and ApplyTheme scale it with Zoom.
		/// </summary>
		private int _posWidth = 50;
		private HorizontalAlignment _textAlign;
		/// <summary>
		/// Format string for the error shown on a bad position; {0} receives the text the user
		/// typed.
		/// </summary>
		private string _wrongPositionErrorText;
		/// <summary>
		/// These three start false, matching the edit, save and reload buttons that Initialize
		/// hides.
		/// </summary>
		private bool _showEditButton;
		private bool _showSaveButton;
		private bool _showReloadButton;

		internal XInputDataNavigator(InputDataNavigator inputDataNavigator) : base(inputDataNavigator) {}

		//===========================================================================
		//  Initialize
		protected override void Initialize()
		{
			// The base class initializes first, so the properties set below are not overwritten by
			// it.
			base.Initialize ();

			Orientation = System.Windows.Forms.Orientation.Horizontal;
			// The element starts unfocusable; UpdateButtons makes it focusable only when there is
			// a current record and the position box is visible.
			Focusable = false;

			// Create inner elements
			_dockPanel = new C1.Framework.DockPanel();
			_leftPanel = new C1.Framework.RowPanel();
			_leftCenterPanel = new C1.Framework.RowPanel();
			_fillPanel = new C1.Framework.RowPanel();

			// Each button carries its InputNavigatorButton id, which is used for its tooltip
			// lookup and for the id passed to RaiseButtonClick.
			_moveFirstButton = new NavigatorButtonElement(this, InputNavigatorButton.MoveFirst);
			_movePreviousButton = new NavigatorRepeatButtonElement(this, InputNavigatorButton.MovePrevious);
			_separator1 = new NavigatorSeparatorElement(this);
			_positionElement = new InputTextBoxElement(this);
			_separator2 = new NavigatorSeparatorElement(this);
			_countLabelElement = new C1.Framework.TextElement();
			_separator3 = new NavigatorSeparatorElement(this);
			_moveNextButton = new NavigatorRepeatButtonElement(this, InputNavigatorButton.MoveNext);
			_moveLastButton = new NavigatorButtonElement(this, InputNavigatorButton.MoveLast);
			_separator4 = new NavigatorSeparatorElement(this);
			_addNewButton = new NavigatorButtonElement(this, InputNavigatorButton.AddNew);
			_deleteButton = new NavigatorButtonElement(this, InputNavigatorButton.Delete);
			_editButton = new NavigatorButtonElement(this, InputNavigatorButton.Edit);
			_separator5 = new NavigatorSeparatorElement(this);
			_applyButton = new NavigatorButtonElement(this, InputNavigatorButton.Apply);
			_cancelButton = new NavigatorButtonElement(this, InputNavigatorButton.Cancel);
			_separator6 = new NavigatorSeparatorElement(this);
			_saveButton = new NavigatorButtonElement(this, InputNavigatorButton.Save);
			_reloadButton = new NavigatorButtonElement(this, InputNavigatorButton.Reload);

			// Only ShowEditButton, ShowSaveButton and ShowReloadButton make these visible; the
			// NavigatorItems setter never touches them.
			_editButton.Visible = false;
			_saveButton.Visible = false;
			_reloadButton.Visible = false;

			// The flag is true only for the four move buttons and false for the action buttons.
			_moveFirstImageElement = new ButtonImageElement(this, true);
			_movePreviousImageElement = new ButtonImageElement(this, true);
			_moveNextImageElement = new ButtonImageElement(this, true);
			_moveLastImageElement = new ButtonImageElement(this, true);
			_addNewImageElement = new ButtonImageElement(this, false);
			_deleteImageElement = new ButtonImageElement(this, false);
			_editImageElement = new ButtonImageElement(this, false);
			_applyImageElement = new ButtonImageElement(this, false);
			_cancelImageElement = new ButtonImageElement(this, false);
			_saveImageElement = new ButtonImageElement(this, false);
			_reloadImageElement = new ButtonImageElement(this, false);

			// Add images to buttons
			_moveFirstButton.Children.Add(_moveFirstImageElement);
			_movePreviousButton.Children.Add(_movePreviousImageElement);
			_moveNextButton.Children.Add(_moveNextImageElement);
			_moveLastButton.Children.Add(_moveLastImageElement);
			_addNewButton.Children.Add(_addNewImageElement);
			_deleteButton.Children.Add(_deleteImageElement);
			_editButton.Children.Add(_editImageElement);
			_applyButton.Children.Add(_applyImageElement);
			_cancelButton.Children.Add(_cancelImageElement);
			_saveButton.Children.Add(_saveImageElement);
			_reloadButton.Children.Add(_reloadImageElement);

			// Add elements to the navigation panel
			_leftPanel.Children.Add(_moveFirstButton);
			_leftPanel.Children.Add(_movePreviousButton);
			_leftCenterPanel.Children.Add(_separator1);
			_leftCenterPanel.Children.Add(_positionElement);
			_leftCenterPanel.Children.Add(_separator2);
			_leftCenterPanel.Children.Add(_countLabelElement);
			_leftCenterPanel.Children.Add(_separator3);
			_leftPanel.Children.Add(_leftCenterPanel);
			_leftPanel.Children.Add(_moveNextButton);
			_leftPanel.Children.Add(_moveLastButton);
			_leftPanel.Children.Add(_separator4);
			_leftPanel.Children.Add(_addNewButton);
			_leftPanel.Children.Add(_deleteButton);
			_leftPanel.Children.Add(_editButton);
			_leftPanel.Children.Add(_separator5);
			_leftPanel.Children.Add(_applyButton);
			_leftPanel.Children.Add(_cancelButton);
			_leftPanel.Children.Add(_separator6);
			_leftPanel.Children.Add(_saveButton);
			_leftPanel.Children.Add(_reloadButton);
			// The button row sits at the left at its natural width, and the fill panel takes up
			// whatever width is left.
			_dockPanel.AddChild(_leftPanel, System.Windows.Forms.DockStyle.Left);
			_dockPanel.AddChild(_fillPanel, System.Windows.Forms.DockStyle.Fill);
			Children.Add(_dockPanel);

			// Add buttons to the inputs collection
			_elements.Add(_moveFirstButton);
			_elements.Add(_movePreviousButton);
			_elements.Add(_separator1);
			_elements.Add(_positionElement);
			_elements.Add(_separator2);
			_elements.Add(_countLabelElement);
			_elements.Add(_separator3);
			_elements.Add(_moveNextButton);
			_elements.Add(_moveLastButton);
			_elements.Add(_separator4);
			_elements.Add(_addNewButton);
			_elements.Add(_deleteButton);
			_elements.Add(_editButton);
			_elements.Add(_separator5);
			_elements.Add(_applyButton);
			_elements.Add(_cancelButton);
			_elements.Add(_separator6);
			_elements.Add(_saveButton);
			_elements.Add(_reloadButton);

			// Add event handlers
			_moveFirstButton.Click += new EventHandler(MoveFirstButton_Click);
			_movePreviousButton.Click += new EventHandler(MovePreviousButton_Click);
			_moveNextButton.Click += new EventHandler(MoveNextButton_Click);
			_moveLastButton.Click += new EventHandler(MoveLastButton_Click);
			_addNewButton.Click += new EventHandler(AddNewButton_Click);	
			_deleteButton.Click += new EventHandler(DeleteButton_Click);	
			_editButton.Click += new EventHandler(EditButton_Click);	
			_applyButton.Click += new EventHandler(ApplyButton_Click);	
			_cancelButton.Click += new EventHandler(CancelButton_Click);	
			_saveButton.Click += new EventHandler(SaveButton_Click);	
			_reloadButton.Click += new EventHandler(ReloadButton_Click);	

			// Initialize elements
			_buttonToolTips = new string[Enum.GetValues(typeof(InputNavigatorButton)).Length];
			for (int i = 0; i < _buttonToolTips.Length; i++)
				_buttonToolTips[i] = string.Empty;
			_wrongPositionErrorText = InputConst.DataNavigator_WrongPositionText;

			// The position box is a real TextBox; its focus, key and mouse events are routed to
			// the handlers in the text box section.
			TextBox textBox = _positionElement.TextBox;
			textBox.AcceptsTab = false;
			textBox.TabStop = false;			// Disable tabStop in this textBox to keep unfocusable feature btw input and navigators.
			textBox.AcceptsReturn = false;
			textBox.Multiline = false;
			textBox.TextChanged += new EventHandler(TextBox_TextChanged);
			textBox.GotFocus += new EventHandler(TextBox_GotFocus);
			textBox.LostFocus += new EventHandler(TextBox_LostFocus);
			textBox.KeyDown += new KeyEventHandler(TextBox_KeyDown);
			textBox.KeyUp += new KeyEventHandler(TextBox_KeyUp);
			textBox.KeyPress += new KeyPressEventHandler(TextBox_KeyPress);
			textBox.MouseDown += new MouseEventHandler(TextBox_MouseDown);
			textBox.MouseMove += new MouseEventHandler(TextBox_MouseMove);
			textBox.MouseUp += new MouseEventHandler(TextBox_MouseUp);

			// WasEnabled is the enabled state that UpdateButtons restores when the data allows it;
			// it starts out true.
			WasEnabled = true;
		}


		//===========================================================================
		//  IImageHolder implementation
		Size IImageHolder.ImageSize
		{
			get { return ImageSize; }
		}

		InputImageAlignment IImageHolder.ImageAlign
		{
			get { return ImageAlign; }
		}

		InputImageScaling IImageHolder.ImageScaling
		{
			get { return ImageScaling; }
		}


		//===========================================================================
		//  Properties
		internal ArrayList Elements
		{
			get { return _elements; }
		}

		/// <summary>
		/// Setting NavigatorItems shows or hides only the ten flag-controlled items, then calls
		/// ReapplyTheme. Separators are never hidden: during restyling they shrink to zero width
		/// based on their neighbours. Example: clearing PositionInputBox and CountLabel leaves
		/// separator 1 at full width and collapses separators 2 and 3.
		/// </summary>
		internal InputNavigatorItems NavigatorItems
		{
			get { return _navigatorItems; }
			set
			{
				if (_navigatorItems != value)
				{
					_navigatorItems = value;

					_moveFirstButton.Visible = TestItem(InputNavigatorItems.MoveFirstButton);
					_movePreviousButton.Visible = TestItem(InputNavigatorItems.MovePreviousButton);
					_positionElement.Visible = TestItem(InputNavigatorItems.PositionInputBox);
					_countLabelElement.Visible = TestItem(InputNavigatorItems.CountLabel);
					_moveNextButton.Visible = TestItem(InputNavigatorItems.MoveNextButton);
					_moveLastButton.Visible = TestItem(InputNavigatorItems.MoveLastButton);
					_addNewButton.Visible = TestItem(InputNavigatorItems.AddNewButton);
					_deleteButton.Visible = TestItem(InputNavigatorItems.DeleteButton);
					_applyButton.Visible = TestItem(InputNavigatorItems.ApplyButton);
					_cancelButton.Visible = TestItem(InputNavigatorItems.CancelButton);

					ReapplyTheme();
				}
			}
		}

		/// <summary>
		/// Unlike NavigatorItems, these three setters change a single button's visibility and then
		/// restyle, so the neighbouring separators and button edge styles are recomputed.
		/// </summary>
		internal bool ShowEditButton
		{
			get { return _showEditButton;}
			set
			{
				if(_showEditButton != value)
				{
					_showEditButton = value;
					_editButton.Visible = value;
					ReapplyTheme();
				}
			}
		}

		internal bool ShowSaveButton
		{
			get { return _showSaveButton;}
			set
			{
				if(_showSaveButton != value)
				{
					_showSaveButton = value;
					_saveButton.Visible = value;
					ReapplyTheme();
				}
			}
		}

		internal bool ShowReloadButton
		{
			get { return _showReloadButton;}
			set
			{
				if(_showReloadButton != value)
				{
					_showReloadButton = value;
					_reloadButton.Visible = value;
					ReapplyTheme();
				}
			}
		}

		/// <summary>
		/// Width and height are compared separately, and a restyle happens only when one of them
		/// actually changes.
		/// </summary>
		internal Size ImageSize
		{
			get { return _imageSize; }
			set
			{
				if (_imageSize.Width != value.Width || _imageSize.Height != value.Height)
				{
					_imageSize = value;

					ReapplyTheme();
				}
			}
		}

		internal InputImageAlignment ImageAlign
		{
			get { return _imageAlign; }
			set
			{
				if (_imageAlign != value)
				{
					_imageAlign = value;
					ReapplyTheme();
				}
			}
		}

		internal InputImageScaling ImageScaling
		{
			get { return _imageScaling; }
			set
			{
				if (_imageScaling != value)
				{
					_imageScaling = value;
					ReapplyTheme();
				}
			}
		}

		/// <summary>
		/// Values of zero or less are ignored, so the position box always keeps a positive width
		/// before zoom.
		/// </summary>
		internal int PositionWidth
		{
			get { return _posWidth; }
			set
			{
				if (_posWidth != value && value > 0)
				{
					_posWidth = value;

					ReapplyTheme();
				}
			}
		}

		/// <summary>
		/// The image setters write straight to the image elements and do not call ReapplyTheme.
		/// </summary>
		internal Image MoveFirstImage
		{
			get { return _moveFirstImageElement.Image; }
			set { _moveFirstImageElement.Image = value; }
		}

		internal Image MovePreviousImage
		{
			get { return _movePreviousImageElement.Image; }
			set { _movePreviousImageElement.Image = value; }
		}

		internal Image MoveNextImage
		{
			get { return _moveNextImageElement.Image; }
			set { _moveNextImageElement.Image = value; }
		}

		internal Image MoveLastImage
		{
			get { return _moveLastImageElement.Image; }
			set { _moveLastImageElement.Image = value; }
		}

		internal Image AddNewImage
		{
			get { return _addNewImageElement.Image; }
			set { _addNewImageElement.Image = value; }
		}

		internal Image DeleteImage
		{
			get { return _deleteImageElement.Image; }
			set { _deleteImageElement.Image = value; }
		}

		internal Image EditImage
		{
			get { return _editImageElement.Image; }
			set { _editImageElement.Image = value; }
		}

		internal Image ApplyImage
		{
			get { return _applyImageElement.Image; }
			set { _applyImageElement.Image = value; }
		}

		internal Image CancelImage
		{
			get { return _cancelImageElement.Image; }
			set { _cancelImageElement.Image = value; }
		}

		internal Image SaveImage
		{
			get { return _saveImageElement.Image; }
			set { _saveImageElement.Image = value; }
		}

		internal Image ReloadImage
		{
			get { return _reloadImageElement.Image; }
			set { _reloadImageElement.Image = value; }
		}

		/// <summary>
		/// The getter reads only the next button, while the setter writes both buttons so they stay
		/// in step.
		/// </summary>
		internal int MoveButtonPressDelay
		{
			get { return _moveNextButton.Delay; }
			set
			{
				_movePreviousButton.Delay = value;
				_moveNextButton.Delay = value;
			}
		}

		internal int MoveButtonPressInterval
		{
			get { return _moveNextButton.Interval; }
			set
			{
				_movePreviousButton.Interval = value;
				_moveNextButton.Interval = value;
			}
		}

		/// <summary>
		/// Stored here and turned into the position box's horizontal alignment during ApplyStyleSet
		/// or ApplyTheme.
		/// </summary>
		internal HorizontalAlignment TextAlign
		{
			get { return _textAlign; }
			set
			{
				if (_textAlign != value)
				{
					_textAlign = value;

					ReapplyTheme();
				}
			}
		}

		/// <summary>
		/// Used only when CheckPositionText fails; it is passed to string.Format, so it must be a
		/// valid format string.
		/// </summary>
		internal string WrongPositionErrorText
		{
			get { return _wrongPositionErrorText; }
			set { _wrongPositionErrorText = value; }
		}

		internal TextBox TextBoxControl
		{
			get { return _positionElement.TextBox; }
		}

		//  InputElement overrides
		internal override int ElementWidth
		{
			// -1 means the panel sizes itself automatically; otherwise the panel's size is
			// truncated to an int.
			get { return _dockPanel.AutoWidth ? -1 : (int)_dockPanel.Width; }
			set { _dockPanel.Width = value; }
		}

		internal override int ElementHeight
		{
			get { return _dockPanel.AutoHeight ? -1 : (int)_dockPanel.Height; }
			set { _dockPanel.Height = value; }
		}

		/// <summary>
		/// The position text box is treated as the content of this input element.
		/// </summary>
		internal override Element ContentElement
		{
			get { return _positionElement; }
		}


		//===========================================================================
		//  Customize appearance functionality
		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			// Called for each named dynamic style. It returns true when it sets a style itself and
			// false for names it does not handle.
			InputStyle inputStyle = ((XStyleSet)ds.Owner).InputStyle;
			StyleColorSet scs = inputStyle.ColorSet;

			switch (ds.Name)
			{
				case "NavigatorButton":
				{
					ButtonElement buttonElement = (ButtonElement)te;
					// Pressed takes priority over hot; when a button is neither, its
					// BackBrushProvider is left unchanged.
					if (buttonElement.IsPressed)
						ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonPressed);
					else if (buttonElement.IsHot)
						ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonHot);
				}
					break;

				case "TextBoxElement":
					// A one-pixel border on every side. The hot border color is used while the
					// navigator has focus or is hot, and the disabled colors are used when the
					// whole element is disabled.
					ds.Border = new Thickness(1, 1, 1, 1);
					if (IsEnabled)
					{
						ds.ForeColor = InputComponent.Style.GetForeColor(scs[StyleColor.BoxText]);
						ds.BorderBrush = scs.GetBrush(HasFocus || IsHot ? StyleColor.BoxHotBorder : StyleColor.BoxBorder);
						ds.BackBrushProvider = scs.GetBrushProvider(StyleColor.BoxBackground);
					}
					else
					{
						ds.ForeColor = scs[StyleColor.BoxDisabledText];
						ds.BorderBrush = scs.GetBrush(StyleColor.BoxDisabledBorder);
						ds.BackBrushProvider = scs.GetBrushProvider(StyleColor.BoxDisabledBackground);
					}
					break;

				// Unlike the text box case, this checks whether the styled element itself is
				// enabled, not the navigator.
				case "NormalText":
					if (te.IsEnabled)
						ds.ForeColor = InputComponent.Style.GetForeColor(scs[StyleColor.Text]);
					else
						ds.ForeColor = scs[StyleColor.DisabledText];
					break;

				default:
					return false;
			}
			return true;
		}

		internal override void ApplyStyleSet(XStyleSet xss)
		{
			// Height and width are refreshed before any child is styled.
			UpdateHW();

			CustomStyle cs = InputComponent.Style;
			// Apply style to the elements
			Style = cs.GetElementStyle(this, xss[XCoreStyles.TopAlignedContents]);
			_dockPanel.Style        = xss[XCoreStyles.SpreadContents];
			_leftPanel.Style        = xss[XCoreStyles.SpreadContents];
			_leftCenterPanel.Style  = xss[XCoreStyles.MiddleAlignedContents];

			// Only the buttons and separators implement INavigatorElement; the position box and
			// count label are styled separately below. Visibility has already been set, so
			// separators can measure their neighbours here.
			for (int i = 0; i < _elements.Count; i++)
			{
				INavigatorElement ne = _elements[i] as INavigatorElement;
				if (ne != null)
					ne.ApplyStyleSet(xss);
			}

			_moveFirstImageElement.ApplyStyleSet(xss);
			_movePreviousImageElement.ApplyStyleSet(xss);
			_moveNextImageElement.ApplyStyleSet(xss);
			_moveLastImageElement.ApplyStyleSet(xss);
			_addNewImageElement.ApplyStyleSet(xss);
			_deleteImageElement.ApplyStyleSet(xss);
			_editImageElement.ApplyStyleSet(xss);
			_applyImageElement.ApplyStyleSet(xss);
			_cancelImageElement.ApplyStyleSet(xss);
			_saveImageElement.ApplyStyleSet(xss);
			_reloadImageElement.ApplyStyleSet(xss);

			Style style = cs.GetTextStyle(xss[XElementStyles.TextBoxElement], true);
			// Any other alignment value leaves the alignment from the text style unchanged.
			switch (_textAlign)
			{
				case HorizontalAlignment.Left:
					style.HorizontalAlignment = Alignment.Left;
					break;
				case HorizontalAlignment.Center:
					style.HorizontalAlignment = Alignment.Center;
					break;
				case HorizontalAlignment.Right:
					style.HorizontalAlignment = Alignment.Right;
					break;
			}
			_positionElement.Style = style;
			_positionElement.Width = xss.Zoom(_posWidth);
			_countLabelElement.Style = cs.GetTextStyle(xss[XCoreStyles.NormalText], false);

			// Runs last so that enablement and the count text reflect the current data after every
			// restyle.
			UpdateButtons();
			UpdateCountLabel();
		}
		internal override void ApplyTheme(InputTheme.StyleSet tss)
		{
			UpdateHW();

			CustomStyle cs = InputComponent.Style;
			// Apply style to the elements
			Style = cs.CustomizeStyle(tss[NavigatorStyles.Navigator]);
			UpdatePadding();

			_dockPanel.Style        = tss[CoreStyles.OuterElement];
			_leftPanel.Style        = tss[CoreStyles.OuterElement];
			_leftCenterPanel.Style = tss[NavigatorStyles.CenterPanel];

			for (int i = 0; i < _elements.Count; i++)
			{
				INavigatorElement ne = _elements[i] as INavigatorElement;
				if (ne != null)
					ne.ApplyTheme(tss);
			}

			_moveFirstImageElement.ApplyTheme(tss);
			_movePreviousImageElement.ApplyTheme(tss);
			_moveNextImageElement.ApplyTheme(tss);
			_moveLastImageElement.ApplyTheme(tss);
			_addNewImageElement.ApplyTheme(tss);
			_deleteImageElement.ApplyTheme(tss);
			_editImageElement.ApplyTheme(tss);
			_applyImageElement.ApplyTheme(tss);
			_cancelImageElement.ApplyTheme(tss);
			_saveImageElement.ApplyTheme(tss);
			_reloadImageElement.ApplyTheme(tss);

			// Alignment is set on a clone so that the component's shared CustomStyle is not
			// changed; the position box is top-aligned vertically.
			CustomStyle cs1 = cs.Clone();
			cs1.VerticalAlign = InputContentAlignment.Near;
			switch (_textAlign)
			{
				case HorizontalAlignment.Left:
					cs1.HorizontalAlign = InputContentAlignment.Near;
					break;
				case HorizontalAlignment.Center:
					cs1.HorizontalAlign = InputContentAlignment.Center;
					break;
				case HorizontalAlignment.Right:
					cs1.HorizontalAlign = InputContentAlignment.Far;
					break;
			}
			_positionElement.Style = cs1.CustomizeStyle(tss[CoreStyles.TextBoxElement]);
			_positionElement.Width = tss.Zoom(_posWidth);
			_countLabelElement.Style = cs.CustomizeTextStyle(tss, this, true);

			UpdateButtons();
			UpdateCountLabel();
		}

		protected override void OnStateChanged(Element.ElementFlags oldFlags)
		{
			// The XOR is true only when the hot flag actually flipped, for example from not hot to
			// hot. The null check skips the calls made before Initialize has created the position
			// box.
			if (_positionElement != null && (IsHot ^ ((oldFlags & ElementFlags.Hot) == ElementFlags.Hot)))
				OnHotChanged();
		}

		/// <summary>
		/// With a custom style the element is only invalidated. Otherwise the theme's
		/// TextBoxElement back image and brush are copied onto the position box: the Hot variant
		/// while the strip is hot or focused, and the normal one otherwise.
		/// </summary>
		internal override void OnHotChanged()
		{
			if (this.CustomStyle)
			{
				// Invalidate all
				Invalidate();
				return;
			}

			Style style = _positionElement.Style;
			GaldaZoPanel ip = InputComponent.InputPanel;
			if (ip != null && style != null)
			{
				Style style1 = ip.ThemeStyleSet[CoreStyles.TextBoxElement];

				if (IsHot || HasFocus)
				{
					style.BackImage = style1.Hot.BackImage;
					style.BackBrush = style1.Hot.BackBrush;
				}
				else
				{
					style.BackImage = style1.BackImage;
					style.BackBrush = style1.BackBrush;
				}
				Invalidate();
			}
		}

		//===========================================================================
		//  Event handling
		public override void OnValidating(CancelEventArgs e)
		{
			// TextChanged marks an uncommitted user edit. An invalid number cancels validation, so
			// focus stays in the box while the error text is shown.
			if (TextChanged && !CheckPositionText())
				e.Cancel = true;
		}

		public override void OnValidated(EventArgs e)
		{
			// Reached only after OnValidating passed, so the text already holds a number in range
			// unless there are no records.
			if (TextChanged)
				OnCommitChanges();
		}

		public override bool IsInputKey(Keys keyData)
		{
			// Enter and Escape are claimed as input keys only while an edit is pending, so that
			// TextBox_KeyDown receives them to commit or revert.
			if (TextChanged)
			{
				if (keyData == Keys.Return || keyData == Keys.Escape)
					return true;
			}
			return base.IsInputKey(keyData);
		}

		public override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			// Focus on the element is passed on to the position TextBox, which is the control that
			// actually takes keyboard input.
			_positionElement.TextBox.Focus();
		}

		public override void OnMouseEnter(EventArgs e)
		{
			IsHot = true;
		}

		/// <summary>
		/// A negative Delta (scrolling down) moves forward and a positive one moves back; holding
		/// Ctrl makes it a jump of 10 records. The wheel is consumed even when the matching button
		/// is disabled, and only a Delta of zero returns false.
		/// </summary>
		internal override bool HandleMouseWheel(MouseEventArgs e)
		{
			if (e.Delta < 0)
			{
				// Scroll down - move forth
				if (_moveNextButton.Enabled)
					OnMoveNext(Control.ModifierKeys == Keys.Control);
				return true;
			}

			if (e.Delta > 0)
			{
				// Scroll up - move back
				if (_movePreviousButton.Enabled)
					OnMovePrevious(Control.ModifierKeys == Keys.Control);
				return true;
			}
			
			return false;
		}


		//===========================================================================
		//  Local properties
		private InputDataNavigator InputDataNavigator
		{
			get { return (InputDataNavigator)InputComponent; }
		}

		/// <summary>
		/// Every bit of item must be set; for example, with only MoveFirstButton set, a test for
		/// MoveFirstButton is true and any other item is false.
		/// </summary>
		private bool TestItem(InputNavigatorItems item)
		{
			return (_navigatorItems & item) == item;
		}

		//===========================================================================
		//  Public methods
		internal void CheckButtonPlace(int index, 
			out bool isButtonBefore, out bool isButtonAfter)
		{
			int i = index - 1;
			for (; i >= 0; i--)
			{
				if (((Element)_elements[i]).Visible)
					break;
			}
			int j = index + 1;
			for (; j < _elements.Count; j++)
			{
				if (((Element)_elements[j]).Visible)
					break;
			}
			isButtonBefore = i >= 0 && !(_elements[i] is NavigatorSeparatorElement);
			isButtonAfter = j < _elements.Count && !(_elements[j] is NavigatorSeparatorElement);
		}

		internal string GetButtonToolTip(InputNavigatorButton button)
		{
			// Never returns null, because SetButtonToolTip stores an empty string in place of
			// null.
			return _buttonToolTips[(int)button];
		}

		internal void SetButtonToolTip(InputNavigatorButton button, string text)
		{
			_buttonToolTips[(int)button] = text != null ? text : string.Empty;
		}

		internal bool IsButtonEnabled(InputNavigatorButton button)
		{
			// Save, Reload and any other value are not listed and fall through to true.
			switch (button)
			{
				case InputNavigatorButton.MoveFirst:
					return _moveFirstButton.Enabled;
				case InputNavigatorButton.MovePrevious:
					return _movePreviousButton.Enabled;
				case InputNavigatorButton.MoveNext:
					return _moveNextButton.Enabled;
				case InputNavigatorButton.MoveLast:
					return _moveLastButton.Enabled;
				case InputNavigatorButton.AddNew:
					return _addNewButton.Enabled;
				case InputNavigatorButton.Delete:
					return _deleteButton.Enabled;
				case InputNavigatorButton.Edit:
					return _editButton.Enabled;
				case InputNavigatorButton.Apply:
					return _applyButton.Enabled;
				case InputNavigatorButton.Cancel:
					return _cancelButton.Enabled;
			}
			return true;
		}

		internal void UpdateButtons()
		{
			// At design time only the stored enabled state is restored and the data checks are
			// skipped.
			if (InDesignMode)
			{
				Enabled = WasEnabled;
				return;
			}

			CurrencyManager cm = InputDataNavigator.CurrencyManager;
			if (cm == null)
			{
				// Without a CurrencyManager the whole strip is disabled.
				Enabled = false;
				Invalidate();
				return;
			}

			// Example: with Count 1 and Position 0, outTop and outBottom are both true, so all
			// four move buttons are disabled. With Count 0, canMove is false and the same happens.
			bool canMove = cm.Count > 0 && cm.Position >= 0;
			bool outTop = canMove && cm.Position == 0;
			bool outBottom = canMove && cm.Position == cm.Count - 1;
			bool readOnly = InputComponent.IsReadOnly;

			// The strip's own enabled state comes back from WasEnabled, and the position box is
			// disabled as well when there is no current record.
			Enabled = WasEnabled;
			Focusable = canMove && _positionElement.Visible;
			_positionElement.Enabled = WasEnabled && canMove;
			_positionElement.Invalidate();

			_moveFirstButton.Enabled = !outTop && canMove;
			_movePreviousButton.Enabled = !outTop && canMove;
			_moveNextButton.Enabled = !outBottom && canMove;
			_moveLastButton.Enabled = !outBottom && canMove;

			IBindingList bindingList = cm.List as IBindingList;
			if (bindingList != null)
			{
				// Add needs only AllowNew and a writable component, because it works on an empty
				// list too; delete, edit, apply and cancel also need a current record. Edit, apply
				// and cancel share one flag.
				_addNewButton.Enabled = bindingList.AllowNew && !readOnly;
				_deleteButton.Enabled = canMove && bindingList.AllowRemove && !readOnly;
				bool allowEdit = canMove && bindingList.AllowEdit && !readOnly;
				_editButton.Enabled = allowEdit;
				_applyButton.Enabled = allowEdit;
				_cancelButton.Enabled = allowEdit;
			}
			else
			{
				// A list that is not an IBindingList gives no information about add, remove or
				// edit, so all five of these buttons are disabled.
				_addNewButton.Enabled = false;
				_deleteButton.Enabled = false;
				_editButton.Enabled = false;
				_applyButton.Enabled = false;
				_cancelButton.Enabled = false;
			}
			// Save and reload follow only WasEnabled; the binding list and read-only state do not
			// affect them.
			_saveButton.Enabled = WasEnabled;
			_reloadButton.Enabled = WasEnabled;
		}

		internal void UpdatePositionText()
		{
			// Clears any position error first.
			ClearPositionError();

			if (InDesignMode)
			{
				_positionElement.Text = string.Empty;
				TextChanged = false;
				return;
			}

			CurrencyManager cm = InputDataNavigator.CurrencyManager;
			if (cm == null)
				_positionElement.Text = "0";
			else
			{
				// The box shows a 1-based number: position 0 shows "1", position 4 shows "5". With
				// no CurrencyManager it shows "0".
				int pos = cm.Position + 1;
				_positionElement.Text = pos.ToString();
			}
			// Cleared after the assignment so that this update by the code is not treated as a
			// pending user edit.
			TextChanged = false;
		}

		internal void UpdateCountLabel()
		{
			if (InDesignMode)
			{
				// At design time the raw format string is shown, since there is no data to count.
				_countLabelElement.Text = InputDataNavigator.CountLabelFormat;
				return;
			}

			CurrencyManager cm = InputDataNavigator.CurrencyManager;
			// {0} in CountLabelFormat receives the record count, or 0 without a CurrencyManager.
			_countLabelElement.Text = string.Format(InputDataNavigator.CountLabelFormat, cm != null ? cm.Count : 0);
		}

		private void HandleException(InputNavigatorButton button, Exception e)
		{
			// The owner gets the chance to handle the error through its Error event; if nothing
			// sets Handled, the same exception object is thrown again to the caller.
			InputNavigatorErrorEventArgs ea = new InputNavigatorErrorEventArgs(button, e);

			InputDataNavigator.RaiseError(ea);

			if (!ea.Handled)
				throw e;
		}

		internal void OnMoveFirst()
		{
			CurrencyManager cm = InputDataNavigator.CurrencyManager;
			// An empty list or a missing CurrencyManager makes this do nothing.
			if (cm != null && cm.Count > 0)
			{
				try
				{
					cm.Position = 0;
				}
				catch (Exception e)
				{
					HandleException(InputNavigatorButton.MoveFirst, e);
				}
			}
		}

		internal void OnMovePrevious(bool fast)
		{
			CurrencyManager cm = InputDataNavigator.CurrencyManager;
			if (cm != null && cm.Count > 0)
			{
				// A fast move steps 10 records instead of 1, and the result is clamped at 0.
				// Example: Position 5 with fast gives -5, which becomes 0.
				int newPos = cm.Position - (fast ? 10 : 1);
				if (newPos < 0)
					newPos = 0;
				try
				{
					cm.Position = newPos;
				}
				catch (Exception e)
				{
					HandleException(InputNavigatorButton.MovePrevious, e);
				}
			}
		}

		internal void OnMoveNext(bool fast)
		{
			CurrencyManager cm = InputDataNavigator.CurrencyManager;
			if (cm != null && cm.Count > 0)
			{
				// The result is clamped to the last index. Example: Count 12 and Position 7 with
				// fast gives 17, which is capped at 11.
				int newPos = cm.Position + (fast ? 10 : 1);
				int lastPos = cm.Count - 1;
				if (newPos > lastPos)
					newPos = lastPos;
				try
				{
					cm.Position = newPos;
				}
				catch (Exception e)
				{
					HandleException(InputNavigatorButton.MoveNext, e);
				}
			}
		}

		internal void OnMoveLast()
		{
			CurrencyManager cm = InputDataNavigator.CurrencyManager;
			if (cm != null && cm.Count > 0)
			{
				try
				{
					cm.Position = cm.Count - 1;
				}
				catch (Exception e)
				{
					HandleException(InputNavigatorButton.MoveLast, e);
				}
			}
		}

		/// <summary>
		/// There is no Count check here, so a record can be added to an empty list as long as the
		/// list allows new items.
		/// </summary>
		internal void OnAddNew()
		{
			CurrencyManager cm = InputDataNavigator.CurrencyManager;
			if (cm != null)
			{
				IBindingList bindingList = cm.List as IBindingList;
				if (bindingList != null && bindingList.AllowNew)
				{
					try
					{
						cm.AddNew();
					}
					catch (Exception e)
					{
						HandleException(InputNavigatorButton.AddNew, e);
					}
				}
			}
		}

		internal void OnDelete()
		{
			CurrencyManager cm = InputDataNavigator.CurrencyManager;
			if (cm != null && cm.Count > 0)
			{
				IBindingList bindingList = cm.List as IBindingList;
				if (bindingList != null && bindingList.AllowRemove)
				{
					// A record is removed only when the current position is a valid index and no
					// ConfirmDelete handler set Cancel.
					int position = cm.Position;
					if (position >= 0 && position < cm.Count)
					{
						CancelEventArgs ea = new CancelEventArgs();
						InputDataNavigator.RaiseConfirmDelete(ea);
						if (!ea.Cancel)
						{
							try
							{
								cm.RemoveAt(position);
							}
							catch (Exception e)
							{
								HandleException(InputNavigatorButton.Delete, e);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// This only raises the owner's Editing event with the current position; it does not begin
		/// an edit on the CurrencyManager itself.
		/// </summary>
		internal void OnEdit()
		{
			CurrencyManager cm = InputDataNavigator.CurrencyManager;
			if (cm != null && cm.Count > 0)
			{
				IBindingList bindingList = cm.List as IBindingList;
				if (bindingList != null && bindingList.AllowEdit)
				{
					int position = cm.Position;
					if (position >= 0 && position < cm.Count)
					{
						try
						{
							InputDataNavigator.RaiseEditing(position);
						}
						catch(Exception e)
						{
							HandleException(InputNavigatorButton.Edit, e);
						}
					}
				}
			}
		}

		/// <summary>
		/// Ends the pending edit on the current item; a list that does not allow editing is
		/// skipped.
		/// </summary>
		internal void OnApply()
		{
			CurrencyManager cm = InputDataNavigator.CurrencyManager;
			if (cm != null)
			{
				IBindingList bindingList = cm.List as IBindingList;
				if (bindingList != null && bindingList.AllowEdit)
				{
					try
					{
						cm.EndCurrentEdit();
					}
					catch (Exception e)
					{
						HandleException(InputNavigatorButton.Apply, e);
					}
				}
			}
		}

		/// <summary>
		/// Discards the pending edit on the current item; a list that does not allow editing is
		/// skipped.
		/// </summary>
		internal void OnCancel()
		{
			CurrencyManager cm = InputDataNavigator.CurrencyManager;
			if (cm != null)
			{
				IBindingList bindingList = cm.List as IBindingList;
				if (bindingList != null && bindingList.AllowEdit)
				{
					try
					{
						cm.CancelCurrentEdit();
					}
					catch (Exception e)
					{
						HandleException(InputNavigatorButton.Cancel, e);
					}
				}
			}
		}

		internal void OnSave()
		{
			// The pending edit is committed before the owner is asked to save. If HandleException
			// rethrows, the focus step below is not reached.
			OnApply();

			try
			{
				InputDataNavigator.RaiseSaveData();
			}
			catch(Exception e)
			{
				HandleException(InputNavigatorButton.Save, e);
			}

			if (_positionElement.IsEnabled)
				FocusIfAvailable(false);

		}

		internal void OnReload()
		{
			// The pending edit is discarded before the owner reloads the data, so that edit is not
			// kept.
			OnCancel();

			try
			{
				InputDataNavigator.RaiseReloadData();
			}
			catch(Exception e)
			{
				HandleException(InputNavigatorButton.Reload, e);
			}

			if (_positionElement.IsEnabled)
				FocusIfAvailable(false);
		}

		/// <summary>
		/// The error text is reset only when one is being shown.
		/// </summary>
		private void ClearPositionError()
		{
			if (ErrorTextShowing)
				ErrorText = string.Empty;
		}

		/// <summary>
		/// Accepts a 1-based number from 1 to Count. Example: with Count 3, "2" passes while "0",
		/// "4" and "abc" fail and show the formatted error. With no records or no CurrencyManager
		/// any text passes.
		/// </summary>
		private bool CheckPositionText()
		{
			ClearPositionError();

			bool isPositionOK = true;
			CurrencyManager cm = InputDataNavigator.CurrencyManager;
			if (cm != null && cm.Count > 0)
			{
				int position;
				if (!int.TryParse(_positionElement.Text, out position) || position <= 0 || position > cm.Count)
				{
					ErrorText = string.Format(CultureInfo.CurrentCulture, _wrongPositionErrorText, _positionElement.Text);
					ErrorTextShowing = true;
					isPositionOK = false;
				}
			}

			return isPositionOK;
		}

		private void OnCommitChanges()
		{
			CurrencyManager cm = InputDataNavigator.CurrencyManager;
			if (cm != null)
			{
				int position;
				// Text that does not parse, or that falls out of range, is ignored without any
				// error. Example: "3" becomes index 2 and is applied only if Count is above 2.
				if (int.TryParse(_positionElement.Text, out position))
				{
					position--;
					if (position >= 0 && position < cm.Count)
					{
						// Decides which move button is named in the error report, based on whether
						// the target lies before the current record.
						bool isMovePrevious = position < cm.Position;
						try
						{
							// Sets the position through the owner rather than the CurrencyManager.
							// ChangeCommitted is raised only if setting the position did not
							// throw.
							InputDataNavigator.Position = position;
							InputComponent.RaiseChangeCommitted();
						}
						catch (Exception e)
						{
							HandleException(isMovePrevious ? InputNavigatorButton.MovePrevious : InputNavigatorButton.MoveNext, e);
						}
						TextBoxControl.SelectAll();
					}
				}
			}
		}

		/// <summary>
		/// Reverts the text to the current record number (which also clears TextChanged), raises
		/// ChangeCanceled, and selects the text for the next entry.
		/// </summary>
		private void OnCancelChanges()
		{
			UpdatePositionText();
			InputComponent.RaiseChangeCanceled();
			TextBoxControl.SelectAll();
		}

		//===========================================================================
		//  Button click handlers
		private void MoveFirstButton_Click(object sender, EventArgs e)
		{
			InputDataNavigator.RaiseButtonClick(InputNavigatorButton.MoveFirst);
		}

		private void MovePreviousButton_Click(object sender, EventArgs e)
		{
			InputDataNavigator.RaiseButtonClick(InputNavigatorButton.MovePrevious);
		}

		private void MoveNextButton_Click(object sender, EventArgs e)
		{
			InputDataNavigator.RaiseButtonClick(InputNavigatorButton.MoveNext);
		}
		
		private void MoveLastButton_Click(object sender, EventArgs e)
		{
			InputDataNavigator.RaiseButtonClick(InputNavigatorButton.MoveLast);
		}

		private void AddNewButton_Click(object sender, EventArgs e)
		{
			InputDataNavigator.RaiseButtonClick(InputNavigatorButton.AddNew);
		}

		private void DeleteButton_Click(object sender, EventArgs e)
		{
			InputDataNavigator.RaiseButtonClick(InputNavigatorButton.Delete);
		}

		private void EditButton_Click(object sender, EventArgs e)
		{
			InputDataNavigator.RaiseButtonClick(InputNavigatorButton.Edit);
		}

		private void ApplyButton_Click(object sender, EventArgs e)
		{
			InputDataNavigator.RaiseButtonClick(InputNavigatorButton.Apply);
		}

		private void CancelButton_Click(object sender, EventArgs e)
		{
			InputDataNavigator.RaiseButtonClick(InputNavigatorButton.Cancel);
		}

		private void SaveButton_Click(object sender, EventArgs e)
		{
			InputDataNavigator.RaiseButtonClick(InputNavigatorButton.Save);
		}

		private void ReloadButton_Click(object sender, EventArgs e)
		{
			InputDataNavigator.RaiseButtonClick(InputNavigatorButton.Reload);
		}

		//===========================================================================
		//  Text box event handlers
		private void TextBox_TextChanged(object sender, EventArgs e)
		{
			// Marks a pending edit, which Validating, Validated, IsInputKey and KeyDown all check.
			TextChanged = true;
			InputComponent.RaiseTextChanged();
		}

		private void TextBox_KeyDown(object sender, KeyEventArgs e)
		{
			// The owner's KeyDown handlers run first; if one of them sets Handled, none of the
			// handling below runs.
			InputComponent.RaiseKeyDown(e);
			if (!e.Handled)
			{
				// Test resetting/committing changes
				if (e.KeyData == Keys.Return)
				{
					// Enter commits only a valid pending edit; an invalid one leaves the error
					// text showing. The key counts as handled either way.
					if (TextChanged && CheckPositionText())
						OnCommitChanges();
					e.Handled = true;
					return;
				}

				if (e.KeyData == Keys.Escape)
				{
					if (TextChanged)
						OnCancelChanges();
					e.Handled = true;
					return;
				}

				// KeyData includes modifier keys, so only plain Up, PageUp (Prior), Down, PageDown
				// (Next), Home and End match here; Ctrl+Up, for example, reaches the text box
				// unhandled. PageUp and PageDown jump 10 records.
				if (e.KeyData == Keys.Up)
				{
					if (_movePreviousButton.Enabled)
						OnMovePrevious(false);
				}
				else
					if (e.KeyData == Keys.Prior)
					{
						if (_movePreviousButton.Enabled)
							OnMovePrevious(true);
					}
				else
					if (e.KeyData == Keys.Down)
					{
						if (_moveNextButton.Enabled)
							OnMoveNext(false);
					}
				else
					if (e.KeyData == Keys.Next)
					{
						if (_moveNextButton.Enabled)
							OnMoveNext(true);
					}
				else
					if (e.KeyData == Keys.Home)
					{
						if (_moveFirstButton.Enabled)
							OnMoveFirst();
					}
				else
					if (e.KeyData == Keys.End)
					{
						if (_moveLastButton.Enabled)
							OnMoveLast();
					}
				else
					return;

				// After a navigation key the text is selected and the key handled, even when the
				// matching button was disabled and nothing moved.
				_positionElement.SelectAll();

				e.Handled = true;
			}
		}

		private void TextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			InputComponent.RaiseKeyPress(e);
			if (!e.Handled)
			{
				// The carriage return and escape characters (13 and 27, the same values as
				// Keys.Return and Keys.Escape) are swallowed, so the single-line box does not
				// process them as characters after KeyDown has dealt with the keys.
				int c = e.KeyChar;
				if (c == (int)Keys.Return || c == (int)Keys.Escape)
					e.Handled = true;
			}
		}

		private void TextBox_KeyUp(object sender, KeyEventArgs e)
		{
			InputComponent.RaiseKeyUp(e);
		}

		private void TextBox_GotFocus(object sender, EventArgs e)
		{
			// Returns early when InGotFocus or FocusNotValidatedElementIfNecessary is true.
			if (InGotFocus || FocusNotValidatedElementIfNecessary())
				return;

			// Focus events are raised only on a real change, and the hot look is refreshed at the
			// same time.
			if (!HasFocus)
			{
				HasFocus = true;
				OnHotChanged();
				InputComponent.RaiseGotFocus();
			}
			// When focus arrives by keyboard the text is selected at once. When it arrives by a
			// mouse press, JustFocused defers the select-all to MouseUp, so the click's caret
			// placement does not replace the selection.
			if (!InputUtil.IsMouseDownInControl(_positionElement.TextBox))
				_positionElement.TextBox.SelectAll();
			else
				JustFocused = true;
		}

		private void TextBox_LostFocus(object sender, EventArgs e)
		{
			// The selection is collapsed so that no highlighted text is left behind in the
			// unfocused box.
			TextBoxControl.Select(0, 0);
			if (HasFocus)
			{
				HasFocus = false;
				OnHotChanged();
				InputComponent.RaiseLostFocus();
			}
		}

		private void TextBox_MouseDown(object sender, MouseEventArgs e)
		{
			// The text box's mouse events are forwarded to the panel together with the TextBox as
			// their source.
			RaisePanelMouseDown(e, TextBoxControl);
		}

		private void TextBox_MouseMove(object sender, MouseEventArgs e)
		{
			RaisePanelMouseMove(e, TextBoxControl);
		}

		private void TextBox_MouseUp(object sender, MouseEventArgs e)
		{
			RaisePanelMouseUp(e, TextBoxControl);

			// Completes the select-all deferred by TextBox_GotFocus on the first left-button
			// release; the flag is cleared on every mouse up.
			if (e.Button == MouseButtons.Left && JustFocused)
				_positionElement.TextBox.SelectAll();
			JustFocused = false;
		}


		//===========================================================================
		//  Inner classes
		internal class NavigatorSeparatorElement : RowPanel, INavigatorElement
		{
			private XInputDataNavigator _owner;

			// Constructors
			internal NavigatorSeparatorElement(XInputDataNavigator owner)
			{
				_owner = owner;
			}

			void INavigatorElement.ApplyStyleSet(XStyleSet xss)
			{
				InputStyle inputStyle = xss.InputStyle;
				InputTheme theme = InputTheme.GetTheme(VisualStyle.System);

				ArrayList inputs = _owner.Elements;
				// The separator finds its own place in the owner's display-order list, so it must
				// be a member of that list.
				int index = inputs.IndexOf(this);

				// Check if there is a visible button before
				int pos = index - 1;
				for (; pos >= 0; pos--)
				{
					if (((Element)inputs[pos]).Visible)
						break;
				}
				// Check if there is a visible button after
				int pos1 = index + 1;
				for (; pos1 < inputs.Count; pos1++)
				{
					if (((Element)inputs[pos1]).Visible)
						break;
				}

				// If this element has both visible buttons on the left and
				// on the right, apply to it non-zero width, otherwise, hide it
				int w = 0;
				// Full width needs a visible neighbour after it and a visible non-separator before
				// it. Example: with the position box and count label hidden, separator 2's nearest
				// visible item before it is separator 1, so separator 2 gets width 0 and only
				// separator 1 shows.
				if (pos >= 0 && pos1 < inputs.Count && !(inputs[pos] is NavigatorSeparatorElement))
				{
					w = inputStyle.ConstSet[StyleConst.NavigatorSeparatorWidth];
				}
				// The height is always 4 before zoom; only the width changes. Clearing Style
				// leaves no separate style on the separator.
				Size = xss.ZoomSize(w, 4);
				Style = null;
			}

			void INavigatorElement.ApplyTheme(InputTheme.StyleSet tss)
			{
				ArrayList inputs = _owner.Elements;
				int index = inputs.IndexOf(this);

				// Check if there is a visible button before
				int pos = index - 1;
				for (; pos >= 0; pos--)
				{
					if (((Element)inputs[pos]).Visible)
						break;
				}
				// Check if there is a visible button after
				int pos1 = index + 1;
				for (; pos1 < inputs.Count; pos1++)
				{
					if (((Element)inputs[pos1]).Visible)
						break;
				}

				// If this element has both visible buttons on the left and
				// on the right, apply to it non-zero width, otherwise, hide it
				int w = 0;
				if (pos >= 0 && pos1 < inputs.Count && !(inputs[pos] is NavigatorSeparatorElement))
				{
					// The theme path uses a fixed width of 4 instead of the style set's separator
					// width constant.
					w = 4;
				}
				Size = tss.ZoomSize(w, 4);
				Style = null; 
			}
		}

		/// <summary>
		/// A navigator button whose tooltip comes from the owner's per-button table and whose style
		/// depends on its visible neighbours.
		/// </summary>
		internal class NavigatorButtonElement : ButtonElement, IToolTipElement, INavigatorElement
		{
			private XInputDataNavigator _owner;
			private InputNavigatorButton _button;

			// Constructors
			internal NavigatorButtonElement(XInputDataNavigator owner, InputNavigatorButton button)
			{
				_owner = owner;
				_button = button;
			}

			string IToolTipElement.ToolTipText
			{
				get { return _owner.GetButtonToolTip(_button); }
			}

			void INavigatorElement.ApplyStyleSet(XStyleSet xss)
			{
				Style = xss[XElementStyles.NavigatorButton];
			}

			/// <summary>
			/// Picks one of four edge styles from the neighbours found by CheckButtonPlace: Center
			/// when there are buttons on both sides, Right when there is one only before, Left when
			/// there is one only after, and the plain Button style when it stands alone. Example:
			/// MoveLast with MoveNext before it and separator 4 after it gets ButtonRight.
			/// </summary>
			void INavigatorElement.ApplyTheme(InputTheme.StyleSet tss)
			{
				bool isButtonBefore;
				bool isButtonAfter;
				_owner.CheckButtonPlace(_owner.Elements.IndexOf(this), out isButtonBefore, out isButtonAfter);

				if (isButtonBefore)
				{
					if (isButtonAfter)
						Style = tss[NavigatorStyles.ButtonCenter];
					else
						Style = tss[NavigatorStyles.ButtonRight];
				}
				else
				{
					if (isButtonAfter)
						Style = tss[NavigatorStyles.ButtonLeft];
					else
						Style = tss[NavigatorStyles.Button];
				}
			}

			public override void OnMouseEnter(EventArgs e)
			{
				// Only marks the button hot, which the NavigatorButton case of UpdateStyle checks
				// when choosing the hot brush.
				IsHot = true;
			}
		}

		/// <summary>
		/// The repeat-button version used for previous and next; its tooltip and edge styling work
		/// the same way as NavigatorButtonElement.
		/// </summary>
		internal class NavigatorRepeatButtonElement : InputRepeatButtonElement, IToolTipElement, INavigatorElement
		{
			private XInputDataNavigator _owner;
			private InputNavigatorButton _button;

			// Constructors
			internal NavigatorRepeatButtonElement(XInputDataNavigator owner, InputNavigatorButton button)
			{
				_owner = owner;
				_button = button;
			}

			string IToolTipElement.ToolTipText
			{
				get { return _owner.GetButtonToolTip(_button); }
			}

			void INavigatorElement.ApplyStyleSet(XStyleSet xss)
			{
				Style = xss[XElementStyles.NavigatorButton];
			}

			void INavigatorElement.ApplyTheme(InputTheme.StyleSet tss)
			{
				bool isButtonBefore;
				bool isButtonAfter;
				_owner.CheckButtonPlace(_owner.Elements.IndexOf(this), out isButtonBefore, out isButtonAfter);

				if (isButtonBefore)
				{
					if (isButtonAfter)
						Style = tss[NavigatorStyles.ButtonCenter];
					else
						Style = tss[NavigatorStyles.ButtonRight];
				}
				else
				{
					if (isButtonAfter)
						Style = tss[NavigatorStyles.ButtonLeft];
					else
						Style = tss[NavigatorStyles.Button];
				}
			}
		}

		/// <summary>
		/// Implemented by the buttons and separators so the styling loops can restyle them through
		/// a single "as" cast; the items in _elements that do not implement it are styled directly.
		/// </summary>
		private interface INavigatorElement
		{
			void ApplyStyleSet(XStyleSet xss);
			void ApplyTheme(InputTheme.StyleSet tss);
		}
	}
}
