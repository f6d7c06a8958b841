/*
 * Supplies every bitmap and base color used to paint the ribbon, per visual style, and lets the
 * three Office2007* styles replace them from a binary stream. One lazily created instance per
 * VisualStyle keeps a per-style image cache. Its path helpers turn an enum member name into a
 * resource path and fetch "<style>.<path>.png" once. Most getters then pass that strip, a state
 * ordinal and the state count to RibbonMetrics to get one frame. Static caches hold colored
 * application-button frames and old-style QAT frames shared by all styles. LoadCustomImages
 * overwrites the shared color arrays and the cached entries in place, so later getters return the
 * custom data.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Globalization;
using System.Windows.Forms.VisualStyles;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Provides functionalities of plugging custom theme images into Office 2007-like themes, which are based on overall images. It also contains all images used to paint Ribbon.
	/// </summary>
	public class ThemeImages
	{
		#region static
		/// <summary>
		/// One ThemeImages per VisualStyle, indexed by the style's integer value and filled on
		/// first request by GetInstance; the slot stays null until then.
		/// </summary>
		static ThemeImages[] _themeLoaders;
		/// <summary>
		/// Shared by all styles: holds both whole colored-button strips (keyed by button name) and
		/// the single-state frames cut from them (keyed by name plus state ordinal).
		/// </summary>
		static Dictionary<string, Image> _loadedColoredImages;
		/// <summary>
		/// Shared QAT cache: the key "&lt;QatStyle&gt;.&lt;QatItem&gt;" holds the whole image, and
		/// that key with "0" or "1" appended holds a half cut from it. LoadCustomQatImage replaces
		/// the first and removes the other two.
		/// </summary>
		static Dictionary<string, Image> _loadedQatImages;
		/// <summary>
		/// These name tables are indexed by casting an enum value to int. Enum.GetNames orders
		/// names by value, so this returns the right name only while each enum's values run 0, 1,
		/// 2… without gaps, as RibbonItem and ToolBarItem below do.
		/// </summary>
		static string[] _ribbonItemPaths = Enum.GetNames(typeof(RibbonItem));
		static string[] _toolBarItemPaths = Enum.GetNames(typeof(ToolBarItem));
		static string[] _toolBarItemPositionPaths = Enum.GetNames(typeof(ToolBarItemPosition));
		static string[] _coloredButtonPaths = Enum.GetNames(typeof(ColoredButton));
		static string[] _qatStylePaths = Enum.GetNames(typeof(QatStyle));
		static string[] _qatItemPaths = Enum.GetNames(typeof(QatItem));
		/// <summary>
		/// Base brush colors per Office2007 style, one slot per ThemeBrushColor member.
		/// LoadCustomImages writes into these same arrays, so the Get*Color methods see custom
		/// colors once they are loaded.
		/// </summary>
		static Color[] _blackColors;
		static Color[] _blueColors;
		static Color[] _silverColors;
		/// <summary>
		/// The 16 bytes every custom theme stream must start with; LoadCustomImages compares them
		/// byte by byte before reading anything else.
		/// </summary>
		static readonly byte[] _customThemeLoadingIndentitySeal;

		/// <summary>
		/// Frame counts for the state strips, taken from the number of names in each enum. Every
		/// getter below passes one of these as the frame count, so adding a member to an enum also
		/// requires one more frame in the matching image.
		/// </summary>
		static int _appButtonStateCount = Enum.GetNames(typeof(AppButtonState)).Length;
		static int _appMenuBorderCount = Enum.GetNames(typeof(AppMenuBorder)).Length;
		static int _appMenuBottomButtonStateCount = Enum.GetNames(typeof(AppMenuBottomButtonState)).Length;
		static int _buttonStateCount = Enum.GetNames(typeof(ButtonState)).Length;
		static int _checkBoxStateCount = Enum.GetNames(typeof(System.Windows.Forms.VisualStyles.CheckBoxState)).Length;
		static int _collapsedGroupStateCount = Enum.GetNames(typeof(CollapsedGroupState)).Length;
		static int _comboBoxDropDownStateCount = Enum.GetNames(typeof(ComboBoxDropDownState)).Length;
		static int _datePickerDropDownArrowStateCount = Enum.GetNames(typeof(DatePickerDropDownArrowState)).Length;
		static int _dayCellStateCount = Enum.GetNames(typeof(DayCellState)).Length;
		static int _dialogLauncherStateCount = Enum.GetNames(typeof(DialogLauncherState)).Length;
		static int _dropDownArrowStateCount = Enum.GetNames(typeof(DropDownArrowState)).Length;
		static int _expandedGroupStateCount = Enum.GetNames(typeof(ExpandedGroupState)).Length;
		static int _galleryBackgroundStateCount = Enum.GetNames(typeof(GalleryBackgroundState)).Length;
		static int _galleryButtonStateCount = Enum.GetNames(typeof(GalleryButtonState)).Length;
		static int _galleryResizeGripperStyleCount = Enum.GetNames(typeof(GalleryResizeGripperStyle)).Length;
		static int _gripPanelStyleCount = Enum.GetNames(typeof(GripPanelStyle)).Length;
		static int _groupOnQatStateCount = Enum.GetNames(typeof(GroupOnQatState)).Length;
		static int _imageSellaRexCount = Enum.GetNames(typeof(ImageSellaRex)).Length;
		static int _keyTipBackgroundStateCount = Enum.GetNames(typeof(KeyTipBackgroundState)).Length;
		static int _maximizedMdiButtonCount = Enum.GetNames(typeof(MaximizedMdiButton)).Length;
		static int _monthYearButtonStateCount = Enum.GetNames(typeof(MonthYearButtonState)).Length;
		static int _progressBarProgressStateCount = Enum.GetNames(typeof(ProgressBarProgressState)).Length;
		static int _qatDropDownArrowStateCount = Enum.GetNames(typeof(QatDropDownArrowState)).Length;
		static int _qatShevronArrowStateCount = Enum.GetNames(typeof(QatShevronArrowState)).Length;
		static int _ribbonMinimizeButtonStateCount = Enum.GetNames(typeof(RibbonMinimizeButtonState)).Length;
		static int _ribbonTabColorCount = Enum.GetNames(typeof(RibbonTabColor)).Length;
		static int _ribbonTabStateCount = Enum.GetNames(typeof(RibbonTabState)).Length;
		static int _scrollBarArrowStateCount = Enum.GetNames(typeof(ScrollBarArrowState)).Length;
		static int _scrollBarButtonStateCount = Enum.GetNames(typeof(ScrollBarButtonState)).Length;
		static int _scrollBarGripperStateCount = Enum.GetNames(typeof(ScrollBarGripperState)).Length;
		static int _scrollBarThumbStateCount = Enum.GetNames(typeof(ScrollBarThumbState)).Length;
		static int _scrollBarTrackStateCount = Enum.GetNames(typeof(ScrollBarTrackState)).Length;
		static int _sliderButtonStateCount = Enum.GetNames(typeof(SliderButtonState)).Length;
		static int _sliderThumbStateCount = Enum.GetNames(typeof(SliderThumbState)).Length;
		static int _spinUpDownArrowStateCount = Enum.GetNames(typeof(SpinUpDownArrowState)).Length;
		static int _spinUpDownButtonStateCount = Enum.GetNames(typeof(SpinUpDownButtonState)).Length;
		static int _splitButtonStateCount = Enum.GetNames(typeof(SplitButtonState)).Length;
		static int _splitDropDownStateCount = Enum.GetNames(typeof(SplitDropDownState)).Length;
		static int _splitLargeDropDownStateCount = Enum.GetNames(typeof(SplitLargeDropDownState)).Length;
		static int _stackScrollArrowStateCount = Enum.GetNames(typeof(StackScrollArrowState)).Length;
		static int _stackScrollButtonStateCount = Enum.GetNames(typeof(StackScrollButtonState)).Length;
		static int _subMenuArrowStateCount = Enum.GetNames(typeof(SubMenuArrowState)).Length;
		static int _textAreaStateCount = Enum.GetNames(typeof(TextAreaState)).Length;
		static int _toggleButtonStateCount = Enum.GetNames(typeof(ToggleButtonState)).Length;
		static int _toolBarButtonStateCount = Enum.GetNames(typeof(ToolBarButtonState)).Length;
		static int _toolBarSplitButtonStateCount = Enum.GetNames(typeof(ToolBarSplitButtonState)).Length;
		static int _toolBarSplitDropDownStateCount = Enum.GetNames(typeof(ToolBarSplitDropDownState)).Length;
		static int _toolBarSplitOuterStateCount = Enum.GetNames(typeof(ToolBarSplitOuterState)).Length;
		static int _toolBarToggleButtonStateCount = Enum.GetNames(typeof(ToolBarToggleButtonState)).Length;
		static int _windowButtonBackgroundStateCount = Enum.GetNames(typeof(WindowButtonBackgroundState)).Length;
		static int _windowButtonImageStateCount = Enum.GetNames(typeof(WindowButtonImageState)).Length;
		static int _windowCaptionBackgroundStateCount = Enum.GetNames(typeof(WindowCaptionBackgroundState)).Length;
		static int _windowCornerStyleCount = Enum.GetNames(typeof(WindowCornerStyle)).Length;
		static int _windowSideBorderStyleCount = Enum.GetNames(typeof(WindowSideBorderStyle)).Length;
		static int _windowTopBottomBorderStyleCount = Enum.GetNames(typeof(WindowTopBottomBorderStyle)).Length;

		/// <summary>
		/// Runs once before first use. It sizes the tables from the enum lengths, fills the color
		/// arrays, and creates the two shared image caches.
		/// </summary>
		static ThemeImages()
		{
			// The seal is the byte form of a fixed Guid, 16 bytes long, which matches the 16-byte
			// read in LoadCustomImages.
			_customThemeLoadingIndentitySeal = (new Guid("7A01A40B-C7C1-4157-9752-8EDC0B6BC8FA")).ToByteArray();
			// One slot per VisualStyle name; GetInstance indexes this array with (int)visualStyle.
			_themeLoaders = new ThemeImages[Enum.GetNames(typeof(VisualStyle)).Length];
			// All three color arrays share this length, so any ThemeBrushColor cast to int is a
			// valid index into each of them.
			int brushColorCount = Enum.GetNames(typeof(ThemeBrushColor)).Length;
			_blackColors = new Color[brushColorCount];
			_blueColors = new Color[brushColorCount];
			_silverColors = new Color[brushColorCount];
			// Must run after the three arrays are allocated, since it writes into them by index.
			InitializeOffice2007ThemeColors();
			_loadedColoredImages = new Dictionary<string, Image>();
			_loadedQatImages = new Dictionary<string, Image>();
		}

		/// <summary>
		/// Fills the built-in colors for the black, blue and silver tables. Any ThemeBrushColor
		/// member not assigned here keeps default(Color), which is Color.Empty.
		/// </summary>
		private static void InitializeOffice2007ThemeColors()
		{
			_blackColors[(int)ThemeBrushColor.Border]							= Color.FromArgb(  70,  70,  70);
			_blackColors[(int)ThemeBrushColor.BorderHotMouse]					= Color.White;
			_blackColors[(int)ThemeBrushColor.BorderHotKeyboard]				= Color.Black;
			_blackColors[(int)ThemeBrushColor.BorderPressedMouse]				= Color.FromArgb( 167, 167, 167);
			_blackColors[(int)ThemeBrushColor.BorderPressedKeyboard]			= Color.White;
			_blackColors[(int)ThemeBrushColor.CaptionBackgroundActive]			= Color.FromArgb( 232, 232, 232);
			_blackColors[(int)ThemeBrushColor.CaptionBackgroundInactive]		= Color.White;
			_blackColors[(int)ThemeBrushColor.Gloss]							= Color.FromArgb( 239, 239, 239);
			_blackColors[(int)ThemeBrushColor.QatBackgroundHot]					= Color.FromArgb( 174, 209, 255);
			_blackColors[(int)ThemeBrushColor.QatBackgroundPressedHot]			= Color.White;
			_blackColors[(int)ThemeBrushColor.QatBackgroundPressedMouse]		= Color.FromArgb( 225, 225, 225);
			_blackColors[(int)ThemeBrushColor.Text]								= Color.FromArgb(  70,  70,  70);
			_blackColors[(int)ThemeBrushColor.Verticaltext]						= Color.FromArgb( 250, 250, 250);
			_blackColors[(int)ThemeBrushColor.GroupText]						= Color.FromArgb( 233, 234, 238);

			_blueColors[(int)ThemeBrushColor.Border]							= Color.FromArgb(  21,  66, 139);
			_blueColors[(int)ThemeBrushColor.BorderHotMouse]					= Color.FromArgb(  21,  66, 139);
			_blueColors[(int)ThemeBrushColor.BorderHotKeyboard]					= Color.Black;
			_blueColors[(int)ThemeBrushColor.BorderPressedMouse]				= Color.FromArgb( 167, 167, 167);
			_blueColors[(int)ThemeBrushColor.BorderPressedKeyboard]				= Color.FromArgb(  62, 106, 170);
			_blueColors[(int)ThemeBrushColor.CaptionBackgroundActive]			= Color.FromArgb( 234, 242, 251);
			_blueColors[(int)ThemeBrushColor.CaptionBackgroundInactive]			= Color.White;
			_blueColors[(int)ThemeBrushColor.Gloss]								= Color.FromArgb( 239, 239, 239);
			_blueColors[(int)ThemeBrushColor.QatBackgroundHot]					= Color.FromArgb(  62, 106, 170);
			_blueColors[(int)ThemeBrushColor.QatBackgroundPressedHot]			= Color.FromArgb( 105, 112, 121);
			_blueColors[(int)ThemeBrushColor.QatBackgroundPressedMouse]			= Color.FromArgb( 160, 160, 160);
			_blueColors[(int)ThemeBrushColor.Text]								= Color.FromArgb( 164, 195, 235);
			_blueColors[(int)ThemeBrushColor.Verticaltext]						= Color.FromArgb( 250, 250, 250);
			_blueColors[(int)ThemeBrushColor.GroupText]							= Color.FromArgb( 233, 234, 238);

			_silverColors[(int)ThemeBrushColor.Border]							= Color.FromArgb(  76,  83,  92);
			_silverColors[(int)ThemeBrushColor.BorderHotMouse]					= Color.FromArgb(  76,  83,  92);
			_silverColors[(int)ThemeBrushColor.BorderHotKeyboard]				= Color.Black;
			_silverColors[(int)ThemeBrushColor.BorderPressedMouse]				= Color.FromArgb( 167, 167, 167);
			_silverColors[(int)ThemeBrushColor.BorderPressedKeyboard]			= Color.FromArgb(  83,  84,  89);
			_silverColors[(int)ThemeBrushColor.CaptionBackgroundActive]			= Color.FromArgb( 232, 234, 236);
			_silverColors[(int)ThemeBrushColor.CaptionBackgroundInactive]		= Color.White;
			_silverColors[(int)ThemeBrushColor.Gloss]							= Color.White;
			_silverColors[(int)ThemeBrushColor.QatBackgroundHot]				= Color.FromArgb(  53, 110, 170);
			_silverColors[(int)ThemeBrushColor.QatBackgroundPressedHot]			= Color.FromArgb(  69,  69,  69);
			_silverColors[(int)ThemeBrushColor.QatBackgroundPressedMouse]		= Color.FromArgb( 138, 138, 138);
			_silverColors[(int)ThemeBrushColor.Text]							= Color.FromArgb( 170, 174, 181);
			_silverColors[(int)ThemeBrushColor.Verticaltext]					= Color.FromArgb( 250, 250, 250);
			_silverColors[(int)ThemeBrushColor.GroupText]						= Color.FromArgb( 241, 242, 245);
		}

		/// <summary>
		/// Reads the live array, so it returns the custom value after LoadCustomImages has run for
		/// VisualStyle.Office2007Black.
		/// </summary>
		internal static Color GetBlackColor(ThemeBrushColor kind)
		{
			return _blackColors[(int)kind];
		}

		/// <summary>
		/// Same live-array lookup for the blue table, which LoadCustomImages overwrites for
		/// VisualStyle.Office2007Blue.
		/// </summary>
		internal static Color GetBlueColor(ThemeBrushColor kind)
		{
			return _blueColors[(int)kind];
		}

		/// <summary>
		/// Same live-array lookup for the silver table, which LoadCustomImages overwrites for
		/// VisualStyle.Office2007Silver.
		/// </summary>
		internal static Color GetSilverColor(ThemeBrushColor kind)
		{
			return _silverColors[(int)kind];
		}

		/// <summary>
		/// Loads images for called "Office 2007" themes - <see cref="VisualStyle.Office2007Black"/>, 
		/// <see cref="VisualStyle.Office2007Blue"/> and 
		/// <see cref="VisualStyle.Office2007Silver"/> from a stream.
		/// </summary>
		/// <param name="stream">Stream that containing the theme images which the visual style is required.</param>
		/// <param name="visualStyle">The visual style will be applied to the theme images.</param>
		/// <exception cref="System.ApplicationException">The stream is not in a correct format or the provided visual style is not a Office 2007 one.</exception>
		public static void LoadCustomImages(Stream stream, VisualStyle visualStyle)
		{
			// Only the three Office2007 styles accept custom data. Any other style throws before a
			// single byte is read, so the stream position is left untouched in that case.
			if ((visualStyle != VisualStyle.Office2007Black)
				&& (visualStyle != VisualStyle.Office2007Blue)
				&& (visualStyle != VisualStyle.Office2007Silver))
			{
				throw new ApplicationException("Can not load the custom theme images for visual styles other than Office2007.");
			}

			// Stream layout, in this order: the 16-byte seal; 4 bytes per ThemeBrushColor; 5
			// length-prefixed QAT images; the length-prefixed ribbon images; and 20
			// length-prefixed toolbar images. Every item is read in sequence with no tags, so the
			// writer must use exactly this order.
			byte[] seal = new byte[16];
			stream.Read(seal, 0, 16);
			// Compares the bytes one by one and throws ApplicationException at the first mismatch.
			// The remaining bytes are not compared, and nothing has been changed yet at that
			// point.
			for (int i = 0; i < 16; i++)
			{
				if (seal[i] != _customThemeLoadingIndentitySeal[i])
				{
					throw new ApplicationException("The provided stream doesn't not contain the custom theme images.");
				}
			}

			// The style check above has already excluded every other style, so the switch always
			// sets colors. The Aero default for qatStyle is only a starting value that one of the
			// three cases replaces.
			Color[] colors = null;
			QatStyle qatStyle = QatStyle.Aero;
			switch (visualStyle)
			{
				case VisualStyle.Office2007Black:
					colors = _blackColors;
					qatStyle = QatStyle.Black;
					break;
				case VisualStyle.Office2007Blue:
					colors = _blueColors;
					qatStyle = QatStyle.Blue;
					break;
				case VisualStyle.Office2007Silver:
					colors = _silverColors;
					qatStyle = QatStyle.Silver;
					break;
			}

			// Reads one 4-byte record per ThemeBrushColor into the chosen shared array, reusing
			// the seal buffer. Byte 0 is blue, 1 green, 2 red and 3 alpha. For example, bytes 40
			// 80 C0 FF (hex) give A=255, R=192, G=128, B=64. These records are written over the
			// built-in colors in place.
			int count = Enum.GetNames(typeof(ThemeBrushColor)).Length;
			for (int i = 0; i < count; i++)
			{
				stream.Read(seal, 0, 4);
				colors[i] = Color.FromArgb(seal[3], seal[2], seal[1], seal[0]);
			}

			// The QAT images come first and go into the shared static cache under this style's
			// QatStyle name. Their order here is part of the stream format.
			LoadCustomQatImage(stream, qatStyle, QatItem.AppButtonQatBackground);
			LoadCustomQatImage(stream, qatStyle, QatItem.QatBackground);
			LoadCustomQatImage(stream, qatStyle, QatItem.QatLeft);
			LoadCustomQatImage(stream, qatStyle, QatItem.QatLeftWin7);
			LoadCustomQatImage(stream, qatStyle, QatItem.QatRight);

			// Creates the style's instance if needed, so custom images are cached before any
			// getter loads the embedded resource for the same path.
			ThemeImages loader = GetInstance(visualStyle);
			// The ribbon images follow RibbonItem order from AppMenuBorder (0) to TextBoxTextArea
			// (97), one call per member. Reordering these calls shifts every later image in the
			// stream.
			LoadCustomImage(stream, loader, RibbonItem.AppMenuBorder);
			LoadCustomImage(stream, loader, RibbonItem.AppMenuBottom);
			LoadCustomImage(stream, loader, RibbonItem.AppMenuBottomButton);
			LoadCustomImage(stream, loader, RibbonItem.AppMenuItemSelection);
			LoadCustomImage(stream, loader, RibbonItem.AppMenuPanelSeparator);
			LoadCustomImage(stream, loader, RibbonItem.AppMenuSeparator);
			LoadCustomImage(stream, loader, RibbonItem.AppMenuTop);
			LoadCustomImage(stream, loader, RibbonItem.AppRightPaneCaption);
			LoadCustomImage(stream, loader, RibbonItem.AppRoundButton);
			LoadCustomImage(stream, loader, RibbonItem.AppRoundPressedBottom);
			LoadCustomImage(stream, loader, RibbonItem.CalendarHeader);
			LoadCustomImage(stream, loader, RibbonItem.CheckBox);
			LoadCustomImage(stream, loader, RibbonItem.CollapsedGroup);
			LoadCustomImage(stream, loader, RibbonItem.ComboBoxDropDown);
			LoadCustomImage(stream, loader, RibbonItem.ComboBoxDropDownOnSB);
			LoadCustomImage(stream, loader, RibbonItem.ComboBoxItemSelection);
			LoadCustomImage(stream, loader, RibbonItem.ComboBoxPopupBackground);
			LoadCustomImage(stream, loader, RibbonItem.ComboBoxTextArea);
			LoadCustomImage(stream, loader, RibbonItem.ComboBoxTextAreaOnSB);
			LoadCustomImage(stream, loader, RibbonItem.ContextTab);
			LoadCustomImage(stream, loader, RibbonItem.DatePickerDropDownArrow);
			LoadCustomImage(stream, loader, RibbonItem.DayCell);
			LoadCustomImage(stream, loader, RibbonItem.DialogLauncher);
			LoadCustomImage(stream, loader, RibbonItem.DropDownArrow);
			LoadCustomImage(stream, loader, RibbonItem.ExpandedGroup);
			LoadCustomImage(stream, loader, RibbonItem.FormCaptionBackground);
			LoadCustomImage(stream, loader, RibbonItem.GalleryBackground);
			LoadCustomImage(stream, loader, RibbonItem.GalleryCategoryHeader);
			LoadCustomImage(stream, loader, RibbonItem.GalleryDownScrollButton);
			LoadCustomImage(stream, loader, RibbonItem.GalleryDropDownButton);
			LoadCustomImage(stream, loader, RibbonItem.GalleryGripPanel);
			LoadCustomImage(stream, loader, RibbonItem.GalleryPopupBackground);
			LoadCustomImage(stream, loader, RibbonItem.GalleryResizeGripper);
			LoadCustomImage(stream, loader, RibbonItem.GalleryUpScrollButton);
			LoadCustomImage(stream, loader, RibbonItem.GroupButtonImage);
			LoadCustomImage(stream, loader, RibbonItem.GroupCaption);
			LoadCustomImage(stream, loader, RibbonItem.GroupImageBox);
			LoadCustomImage(stream, loader, RibbonItem.GroupItemSeparator);
			LoadCustomImage(stream, loader, RibbonItem.GroupOnQat);
			LoadCustomImage(stream, loader, RibbonItem.IconBoxSeparator);
			LoadCustomImage(stream, loader, RibbonItem.ImageCell);
			LoadCustomImage(stream, loader, RibbonItem.KeyTipBackground);
			LoadCustomImage(stream, loader, RibbonItem.LargeButton);
			LoadCustomImage(stream, loader, RibbonItem.LargeSplitButton);
			LoadCustomImage(stream, loader, RibbonItem.LargeSplitDropDown);
			LoadCustomImage(stream, loader, RibbonItem.LargeSplitOuter);
			LoadCustomImage(stream, loader, RibbonItem.LargeToggleButton);
			LoadCustomImage(stream, loader, RibbonItem.MaximizedMdiButton);
			LoadCustomImage(stream, loader, RibbonItem.MenuItemSelection);
			LoadCustomImage(stream, loader, RibbonItem.MenuLabel);
			LoadCustomImage(stream, loader, RibbonItem.MenuPopupBackground);
			LoadCustomImage(stream, loader, RibbonItem.MenuSeparator);
			LoadCustomImage(stream, loader, RibbonItem.MonthButton);
			LoadCustomImage(stream, loader, RibbonItem.PopupGripPanel);
			LoadCustomImage(stream, loader, RibbonItem.PopupPanelSeparator);
			LoadCustomImage(stream, loader, RibbonItem.PopupResizeGripper);
			LoadCustomImage(stream, loader, RibbonItem.ProgressBar);
			LoadCustomImage(stream, loader, RibbonItem.ProgressBarProgress);
			LoadCustomImage(stream, loader, RibbonItem.QatBelowRibbonBackground);
			LoadCustomImage(stream, loader, RibbonItem.QatDropDownArrow);
			LoadCustomImage(stream, loader, RibbonItem.QatShevronArrow);
			LoadCustomImage(stream, loader, RibbonItem.QatShevronPopupBackground);
			LoadCustomImage(stream, loader, RibbonItem.ResizeGripper);
			LoadCustomImage(stream, loader, RibbonItem.RibbonCaptionBackground);
			LoadCustomImage(stream, loader, RibbonItem.RibbonMinimizeButton);
			LoadCustomImage(stream, loader, RibbonItem.ScrollBarArrow);
			LoadCustomImage(stream, loader, RibbonItem.ScrollBarButton);
			LoadCustomImage(stream, loader, RibbonItem.ScrollBarGripper);
			LoadCustomImage(stream, loader, RibbonItem.ScrollBarThumb);
			LoadCustomImage(stream, loader, RibbonItem.ScrollBarTrack);
			LoadCustomImage(stream, loader, RibbonItem.SliderButton);
			LoadCustomImage(stream, loader, RibbonItem.SliderThumb);
			LoadCustomImage(stream, loader, RibbonItem.SliderTick);
			LoadCustomImage(stream, loader, RibbonItem.SliderTrack);
			LoadCustomImage(stream, loader, RibbonItem.SmallButton);
			LoadCustomImage(stream, loader, RibbonItem.SmallSplitButton);
			LoadCustomImage(stream, loader, RibbonItem.SmallSplitDropDown);
			LoadCustomImage(stream, loader, RibbonItem.SmallSplitOuter);
			LoadCustomImage(stream, loader, RibbonItem.SmallToggleButton);
			LoadCustomImage(stream, loader, RibbonItem.SpinUpDownArrow);
			LoadCustomImage(stream, loader, RibbonItem.SpinUpDownButton);
			LoadCustomImage(stream, loader, RibbonItem.StackScrollArrowH);
			LoadCustomImage(stream, loader, RibbonItem.StackScrollArrowV);
			LoadCustomImage(stream, loader, RibbonItem.StackScrollButton);
			LoadCustomImage(stream, loader, RibbonItem.StatusBarAreaSeparator);
			LoadCustomImage(stream, loader, RibbonItem.StatusBarBottomBorder);
			LoadCustomImage(stream, loader, RibbonItem.StatusBarControlsArea);
			LoadCustomImage(stream, loader, RibbonItem.StatusBarCorner);
			LoadCustomImage(stream, loader, RibbonItem.StatusBarItemSeparator);
			LoadCustomImage(stream, loader, RibbonItem.StatusBarNotificationsArea);
			LoadCustomImage(stream, loader, RibbonItem.SubMenuArrow);
			LoadCustomImage(stream, loader, RibbonItem.Tab);
			LoadCustomImage(stream, loader, RibbonItem.TabArea);
			LoadCustomImage(stream, loader, RibbonItem.TabAreaWithoutSelection);
			LoadCustomImage(stream, loader, RibbonItem.TabBottom);
			LoadCustomImage(stream, loader, RibbonItem.TabContainer);
			LoadCustomImage(stream, loader, RibbonItem.TabPage);
			LoadCustomImage(stream, loader, RibbonItem.TextBoxTextArea);

			LoadCustomImage(stream, loader, RibbonItem.TitleBarSeparator);
			LoadCustomImage(stream, loader, RibbonItem.ToolBarItemSeparator);
			LoadCustomImage(stream, loader, RibbonItem.WindowBottomBorder);
			LoadCustomImage(stream, loader, RibbonItem.WindowBottomCorner);
			LoadCustomImage(stream, loader, RibbonItem.WindowButtonBackground);
			LoadCustomImage(stream, loader, RibbonItem.WindowButtonImage);
			LoadCustomImage(stream, loader, RibbonItem.WindowSideBorder);
			LoadCustomImage(stream, loader, RibbonItem.WindowTopBorder);
			LoadCustomImage(stream, loader, RibbonItem.WindowTopCorner);
			LoadCustomImage(stream, loader, RibbonItem.YearButton);

			// Twenty toolbar images in total: each ToolBarItem paired with each position, in the
			// order First, Last, Middle, Single. They are stored under
			// "ToolBar.<item>.<position>", the same key GetImage(ToolBarItem, ToolBarItemPosition)
			// builds.
			LoadCustomImage(stream, loader, ToolBarItem.Button, ToolBarItemPosition.First);
			LoadCustomImage(stream, loader, ToolBarItem.Button, ToolBarItemPosition.Last);
			LoadCustomImage(stream, loader, ToolBarItem.Button, ToolBarItemPosition.Middle);
			LoadCustomImage(stream, loader, ToolBarItem.Button, ToolBarItemPosition.Single);
			LoadCustomImage(stream, loader, ToolBarItem.SplitButton, ToolBarItemPosition.First);
			LoadCustomImage(stream, loader, ToolBarItem.SplitButton, ToolBarItemPosition.Last);
			LoadCustomImage(stream, loader, ToolBarItem.SplitButton, ToolBarItemPosition.Middle);
			LoadCustomImage(stream, loader, ToolBarItem.SplitButton, ToolBarItemPosition.Single);
			LoadCustomImage(stream, loader, ToolBarItem.SplitDropDown, ToolBarItemPosition.First);
			LoadCustomImage(stream, loader, ToolBarItem.SplitDropDown, ToolBarItemPosition.Last);
			LoadCustomImage(stream, loader, ToolBarItem.SplitDropDown, ToolBarItemPosition.Middle);
			LoadCustomImage(stream, loader, ToolBarItem.SplitDropDown, ToolBarItemPosition.Single);
			LoadCustomImage(stream, loader, ToolBarItem.SplitOuter, ToolBarItemPosition.First);
			LoadCustomImage(stream, loader, ToolBarItem.SplitOuter, ToolBarItemPosition.Last);
			LoadCustomImage(stream, loader, ToolBarItem.SplitOuter, ToolBarItemPosition.Middle);
			LoadCustomImage(stream, loader, ToolBarItem.SplitOuter, ToolBarItemPosition.Single);
			LoadCustomImage(stream, loader, ToolBarItem.ToggleButton, ToolBarItemPosition.First);
			LoadCustomImage(stream, loader, ToolBarItem.ToggleButton, ToolBarItemPosition.Last);
			LoadCustomImage(stream, loader, ToolBarItem.ToggleButton, ToolBarItemPosition.Middle);
			LoadCustomImage(stream, loader, ToolBarItem.ToggleButton, ToolBarItemPosition.Single);
		}

		/// <summary>
		/// Reads one length-prefixed bitmap and installs it as the whole image for a QAT style and
		/// item. It also drops that image's cached halves, so GetOldStyleQatImage cuts them again
		/// from the new bitmap.
		/// </summary>
		private static void LoadCustomQatImage(Stream stream, QatStyle qatStyle, QatItem qatItem)
		{
			// get length
			byte[] countBytes = new byte[4];
			stream.Read(countBytes, 0, 4);
			// The length is a little-endian 32-bit integer built by shifting the high byte left
			// step by step. For example, bytes 10 02 00 00 (hex) give ((0<<8|0)<<8|0x02)<<8|0x10 =
			// 0x0210 = 528 bytes of image data.
			int count = ((countBytes[3] << 8 | countBytes[2]) << 8 | countBytes[1]) << 8 | countBytes[0];

			// get data
			countBytes = new byte[count];
			stream.Read(countBytes, 0, count);
			// The Bitmap is decoded from only the count bytes just read, and the next call
			// continues from the stream position right after them.
			MemoryStream ms = new MemoryStream(countBytes, 0, count);
			Bitmap image = new Bitmap(ms);
			ms.Close();

			// change cache
			string key = _qatStylePaths[(int)qatStyle] + '.' + _qatItemPaths[(int)qatItem];
			// The indexer adds or replaces the entry, so a key that already holds an embedded or
			// earlier custom image is overwritten. For example, Blue and QatBackground give the
			// key "Blue.QatBackground".
			_loadedQatImages[key] = image;
			// Removes the horizontal (0) and vertical (1) halves that GetOldStyleQatImage may have
			// cached from the previous image. Remove on a missing key just returns false, so this
			// is harmless on a first load.
			_loadedQatImages.Remove(key + '0');
			_loadedQatImages.Remove(key + '1');
		}

		/// <summary>
		/// Maps a RibbonItem to its cache path and reads the next image from the stream into the
		/// owner's per-style cache.
		/// </summary>
		private static void LoadCustomImage(Stream stream, ThemeImages owner, RibbonItem item)
		{
			string path = _ribbonItemPaths[(int)item];
			// These two items are stored under "TabBottom.Default" and "TabContainer.Default".
			// GetTabBottomImage and GetTabContainerImage read those keys only when
			// StyleFactory.IsSupportedTheme returns false. Otherwise they read the plain
			// "TabBottom" or "TabContainer" key.
			if ((item == RibbonItem.TabBottom) || (item == RibbonItem.TabContainer))
			{
				path += ".Default";
			}

			owner.LoadCustomImage(stream, path);
		}

		/// <summary>
		/// For example, SplitButton and Middle give the path "ToolBar.SplitButton.Middle".
		/// </summary>
		private static void LoadCustomImage(Stream stream, ThemeImages owner, ToolBarItem item, ToolBarItemPosition position)
		{
			owner.LoadCustomImage(stream, "ToolBar." + _toolBarItemPaths[(int)item] + '.' + _toolBarItemPositionPaths[(int)position]);
		}
		#endregion

		#region fields
		/// <summary>
		/// Per-style cache from path to image, filled either by GetImage from embedded resources or
		/// by LoadCustomImage from a custom stream, whichever reaches a path first.
		/// </summary>
		private Dictionary<string, Image> _loadedImages;
		/// <summary>
		/// Caches the result of GetWindowPartImage per WindowPart. Entries are built from
		/// _loadedImages when first requested and are not refreshed by a later custom load.
		/// </summary>
		private Dictionary<WindowPart, Image> _base1Images;
		/// <summary>
		/// Caches ComposeImages results under a key that includes both parts and the caption-button
		/// size, so a size change creates new entries and leaves the old ones in place.
		/// </summary>
		private Dictionary<string, Image> _imageArrays;
		private VisualStyle _visualStyle;
		/// <summary>
		/// The resource name prefix. For example, VisualStyle.Office2007Blue gives
		/// "Office2007Blue.".
		/// </summary>
		private string _subFolderName;
		#endregion

		/// <summary>
		/// Private, so instances come only from GetInstance, which keeps a single instance per
		/// style.
		/// </summary>
		private ThemeImages(VisualStyle visualStyle)
		{
			_visualStyle = visualStyle;
			_subFolderName = visualStyle.ToString() + '.';
			_loadedImages = new Dictionary<string, Image>();
			_base1Images = new Dictionary<WindowPart, Image>();
			_imageArrays = new Dictionary<string, Image>();
		}

		/// <summary>
		/// Looks up the cache first and asks ResourceLoader only on a miss. For example, the path
		/// "LargeButton" under Office2007Silver loads "Office2007Silver.LargeButton.png". Whatever
		/// the loader returns is cached and returned from then on.
		/// </summary>
		private Image GetImage(string path)
		{
			Image image = null;
			if (!_loadedImages.TryGetValue(path, out image))
			{
				image = ResourceLoader.FromAssembly(_subFolderName + path + ".png");
				_loadedImages.Add(path, image);
			}
			return image;
		}

		/// <summary>
		/// Same length-prefixed format as LoadCustomQatImage, but the bitmap goes into this style's
		/// _loadedImages under the given path, so later GetImage calls for that path return it
		/// instead of the embedded resource.
		/// </summary>
		private void LoadCustomImage(Stream stream, string path)
		{
			// get length
			byte[] countBytes = new byte[4];
			stream.Read(countBytes, 0, 4);
			// For example, bytes 00 01 00 00 (hex) decode to 256 image bytes.
			int count = ((countBytes[3] << 8 | countBytes[2]) << 8 | countBytes[1]) << 8 | countBytes[0];

			// get data
			countBytes = new byte[count];
			stream.Read(countBytes, 0, count);
			// The image is then written to the cache with the indexer, which replaces any entry
			// GetImage may already have added for this path.
			MemoryStream ms = new MemoryStream(countBytes, 0, count);
			Bitmap image = new Bitmap(ms);
			ms.Close();

			// change cache
			_loadedImages[path] = image;
		}

		/// <summary>
		/// The path is the enum member name itself, for example RibbonItem.DayCell becomes
		/// "DayCell".
		/// </summary>
		private Image GetImage(RibbonItem item)
		{
			return GetImage(_ribbonItemPaths[(int)item]);
		}

		/// <summary>
		/// Builds the same "ToolBar.&lt;item&gt;.&lt;position&gt;" key that the static toolbar
		/// loader writes, so custom toolbar images are found here.
		/// </summary>
		private Image GetImage(ToolBarItem item, ToolBarItemPosition position)
		{
			return GetImage("ToolBar." + _toolBarItemPaths[(int)item] + '.' + _toolBarItemPositionPaths[(int)position]);
		}

		/// <summary>
		/// Creates the instance for a style on first request, stores it in its slot, and returns
		/// the same instance for every later call with that style.
		/// </summary>
		internal static ThemeImages GetInstance(VisualStyle visualStyle)
		{
			ThemeImages images = _themeLoaders[(int)visualStyle];
			if (images == null)
			{
				images = new ThemeImages(visualStyle);
				_themeLoaders[(int)visualStyle] = images;
			}
			return images;
		}

		/// <summary>
		/// Builds one caption-button bitmap: the background part stretched to the full button size,
		/// with the glyph part drawn centered on top. The result is cached per part pair and size.
		/// </summary>
		internal Image ComposeImages(WindowPart kind, WindowPart kind2)
		{
			// The size is read from RenderSize at every call, so a different caption-button size
			// produces a separate cache entry rather than reusing the old one.
			int cx = RenderSize.CaptionButtonWidth;
			int cy = RenderSize.CaptionButtonHeight;
			// InvariantCulture keeps the key free of culture-specific digits. For example, kinds 3
			// and 12 at size 25x20 give "b3f12w25h20".
			string cacheKey = string.Format(CultureInfo.InvariantCulture, "b{0}f{1}w{2}h{3}", (int)kind, (int)kind2, cx, cy);
			Image image;
			if (!_imageArrays.TryGetValue(cacheKey, out image))
			{
				// A premultiplied 32-bit ARGB surface the size of one caption button; it stays
				// cached, so it is not disposed here.
				image = new Bitmap(cx, cy, PixelFormat.Format32bppPArgb);
				Graphics g = Graphics.FromImage(image);
				// The background fills the full cx by cy area through RibbonMetrics.DrawImage.
				RibbonMetrics.DrawImage(g, GetWindowPartImage(kind), 0, 0, cx, cy);
				Image image2 = GetWindowPartImage(kind2);
				// The glyph is drawn at its own size and centered with integer division. For
				// example, cx=25 with a glyph 10 wide puts it at x=(25-10)/2=7.
				g.DrawImage(image2, (cx - image2.Width) / 2, (cy - image2.Height) / 2);
				g.Dispose();

				// Add would throw on a duplicate key; that cannot happen here because this line
				// runs only after TryGetValue missed.
				_imageArrays.Add(cacheKey, image);
			}
			return image;
		}

		/// <summary>
		/// Maps each WindowPart to one frame of a window-chrome strip and caches it per part. A
		/// WindowPart with no case below leaves image null, and that null is cached and returned.
		/// </summary>
		internal Image GetWindowPartImage(WindowPart kind)
		{
			Image image;
			if (!_base1Images.TryGetValue(kind, out image))
			{
				// Each case picks a strip getter and the frame that matches the part's active,
				// inactive, hot, pressed or disabled variant.
				switch (kind)
				{
					case WindowPart.FormCaption:
						image = GetFormCaptionBackgroundImage(WindowCaptionBackgroundState.Active);
						break;
					case WindowPart.FormCaptionInactive:
						image = GetFormCaptionBackgroundImage(WindowCaptionBackgroundState.Inactive);
						break;
					// The Win7 caption parts use the RibbonCaptionBackground strip, while the
					// plain caption parts use FormCaptionBackground.
					case WindowPart.FormCaptionWin7:
						image = GetRibbonCaptionBackgroundImage(WindowCaptionBackgroundState.Active);
						break;
					case WindowPart.FormCaptionInactiveWin7:
						image = GetRibbonCaptionBackgroundImage(WindowCaptionBackgroundState.Inactive);
						break;
					case WindowPart.FormCaptionButtonBackground:
						image = GetWindowButtonBackgroundImage(WindowButtonBackgroundState.Normal);
						break;
					case WindowPart.FormCaptionButtonHotBackground:
						image = GetWindowButtonBackgroundImage(WindowButtonBackgroundState.Hot);
						break;
					case WindowPart.FormCaptionButtonPressedBackground:
						image = GetWindowButtonBackgroundImage(WindowButtonBackgroundState.Pressed);
						break;
					case WindowPart.FormCaptionCloseButtonNormalBackground:
						image = GetWindowButtonBackgroundImage(WindowButtonBackgroundState.CloseNormal);
						break;
					case WindowPart.FormCaptionCloseButtonHotBackground:
						image = GetWindowButtonBackgroundImage(WindowButtonBackgroundState.CloseHot);
						break;
					case WindowPart.FormCaptionCloseButtonPressedBackground:
						image = GetWindowButtonBackgroundImage(WindowButtonBackgroundState.ClosePressed);
						break;
					case WindowPart.FormCaptionButtonInactiveBackground:
						image = GetWindowButtonBackgroundImage(WindowButtonBackgroundState.Inactive);
						break;
					// The glyph cases all slice the single WindowButtonImage strip. Only the
					// WindowButtonImageState value differs between them.
					case WindowPart.FormCaptionCloseButtonNormalImage:
						image = GetWindowButtonImage(WindowButtonImageState.CloseNormal);
						break;
					case WindowPart.FormCaptionCloseButtonInactiveImage:
						image = GetWindowButtonImage(WindowButtonImageState.CloseInactive);
						break;
					case WindowPart.FormCaptionCloseButtonHotImage:
						image = GetWindowButtonImage(WindowButtonImageState.CloseHot);
						break;
					case WindowPart.FormCaptionCloseButtonPressedImage:
						image = GetWindowButtonImage(WindowButtonImageState.ClosePressed);
						break;
					case WindowPart.FormCaptionCloseButtonDisabledImage:
						image = GetWindowButtonImage(WindowButtonImageState.CloseDisabled);
						break;
					case WindowPart.FormCaptionHelpButtonNormalImage:
						image = GetWindowButtonImage(WindowButtonImageState.HelpNormal);
						break;
					case WindowPart.FormCaptionHelpButtonInactiveImage:
						image = GetWindowButtonImage(WindowButtonImageState.HelpInactive);
						break;
					case WindowPart.FormCaptionHelpButtonHotImage:
						image = GetWindowButtonImage(WindowButtonImageState.HelpHot);
						break;
					case WindowPart.FormCaptionHelpButtonPressedImage:
						image = GetWindowButtonImage(WindowButtonImageState.HelpPressed);
						break;
					case WindowPart.FormCaptionHelpButtonDisabledImage:
						image = GetWindowButtonImage(WindowButtonImageState.HelpDisabled);
						break;
					case WindowPart.FormCaptionMaximizeButtonNormalImage:
						image = GetWindowButtonImage(WindowButtonImageState.MaximizeNormal);
						break;
					case WindowPart.FormCaptionMaximizeButtonInactiveImage:
						image = GetWindowButtonImage(WindowButtonImageState.MaximizeInactive);
						break;
					case WindowPart.FormCaptionMaximizeButtonHotImage:
						image = GetWindowButtonImage(WindowButtonImageState.MaximizeHot);
						break;
					case WindowPart.FormCaptionMaximizeButtonPressedImage:
						image = GetWindowButtonImage(WindowButtonImageState.MaximizePressed);
						break;
					case WindowPart.FormCaptionMaximizeButtonDisabledImage:
						image = GetWindowButtonImage(WindowButtonImageState.MaximizeDisabled);
						break;
					case WindowPart.FormCaptionMinimizeButtonNormalImage:
						image = GetWindowButtonImage(WindowButtonImageState.MinimizeNormal);
						break;
					case WindowPart.FormCaptionMinimizeButtonInactiveImage:
						image = GetWindowButtonImage(WindowButtonImageState.MinimizeInactive);
						break;
					case WindowPart.FormCaptionMinimizeButtonHotImage:
						image = GetWindowButtonImage(WindowButtonImageState.MinimizeHot);
						break;
					case WindowPart.FormCaptionMinimizeButtonPressedImage:
						image = GetWindowButtonImage(WindowButtonImageState.MinimizePressed);
						break;
					case WindowPart.FormCaptionMinimizeButtonDisabledImage:
						image = GetWindowButtonImage(WindowButtonImageState.MinimizeDisabled);
						break;
					case WindowPart.FormCaptionRestoreButtonNormalImage:
						image = GetWindowButtonImage(WindowButtonImageState.RestoreNormal);
						break;
					case WindowPart.FormCaptionRestoreButtonInactiveImage:
						image = GetWindowButtonImage(WindowButtonImageState.RestoreInactive);
						break;
					case WindowPart.FormCaptionRestoreButtonHotImage:
						image = GetWindowButtonImage(WindowButtonImageState.RestoreHot);
						break;
					case WindowPart.FormCaptionRestoreButtonPressedImage:
						image = GetWindowButtonImage(WindowButtonImageState.RestorePressed);
						break;
					case WindowPart.FormCaptionRestoreButtonDisabledImage:
						image = GetWindowButtonImage(WindowButtonImageState.RestoreDisabled);
						break;
					// The side border cases slice one vertical strip with four left and right,
					// active and inactive frames.
					case WindowPart.FormLeftActive:
						image = GetWindowSideBorderImage(WindowSideBorderStyle.LeftActive);
						break;
					case WindowPart.FormLeftInactive:
						image = GetWindowSideBorderImage(WindowSideBorderStyle.LeftInactive);
						break;
					case WindowPart.FormRightActive:
						image = GetWindowSideBorderImage(WindowSideBorderStyle.RightActive);
						break;
					case WindowPart.FormRightInactive:
						image = GetWindowSideBorderImage(WindowSideBorderStyle.RightInactive);
						break;
					case WindowPart.FormTopActive:
						image = GetWindowTopBorderImage(WindowTopBottomBorderStyle.Active);
						break;
					case WindowPart.FormTopInactive:
						image = GetWindowTopBorderImage(WindowTopBottomBorderStyle.Inactive);
						break;
					case WindowPart.FormBottomActive:
						image = GetWindowBottomBorderImage(WindowTopBottomBorderStyle.Active);
						break;
					case WindowPart.FormBottomInactive:
						image = GetWindowBottomBorderImage(WindowTopBottomBorderStyle.Inactive);
						break;
					// The status bar bottom border parts use the StatusBarBottomBorder strip,
					// while FormBottom* uses WindowBottomBorder.
					case WindowPart.FormStatusBarBottomActive:
						image = GetStatusBarBottomBorderImage(WindowTopBottomBorderStyle.Active);
						break;
					case WindowPart.FormStatusBarBottomInactive:
						image = GetStatusBarBottomBorderImage(WindowTopBottomBorderStyle.Inactive);
						break;
					// The FormBottomLeft and FormBottomRight cases read frames of the
					// WindowTopCorner strip.
					case WindowPart.FormBottomLeftActive:
						image = GetWindowTopCornerImage(WindowCornerStyle.LeftActive);
						break;
					case WindowPart.FormBottomLeftInactive:
						image = GetWindowTopCornerImage(WindowCornerStyle.LeftInactive);
						break;
					case WindowPart.FormBottomRightActive:
						image = GetWindowTopCornerImage(WindowCornerStyle.RightActive);
						break;
					case WindowPart.FormBottomRightInactive:
						image = GetWindowTopCornerImage(WindowCornerStyle.RightInactive);
						break;
					// The FormTopLeft and FormTopRight cases read frames of the StatusBarCorner
					// strip.
					case WindowPart.FormTopLeftActive:
						image = GetStatusBarCornerImage(WindowCornerStyle.LeftActive);
						break;
					case WindowPart.FormTopLeftInactive:
						image = GetStatusBarCornerImage(WindowCornerStyle.LeftInactive);
						break;
					case WindowPart.FormTopRightActive:
						image = GetStatusBarCornerImage(WindowCornerStyle.RightActive);
						break;
					case WindowPart.FormTopRightInactive:
						image = GetStatusBarCornerImage(WindowCornerStyle.RightInactive);
						break;
					// The FormStatusBarLeft and FormStatusBarRight cases read frames of the
					// WindowBottomCorner strip.
					case WindowPart.FormStatusBarLeftActive:
						image = GetWindowBottomCornerImage(WindowCornerStyle.LeftActive);
						break;
					case WindowPart.FormStatusBarLeftInactive:
						image = GetWindowBottomCornerImage(WindowCornerStyle.LeftInactive);
						break;
					case WindowPart.FormStatusBarRightActive:
						image = GetWindowBottomCornerImage(WindowCornerStyle.RightActive);
						break;
					case WindowPart.FormStatusBarRightInactive:
						image = GetWindowBottomCornerImage(WindowCornerStyle.RightInactive);
						break;
				}
				// Reached only after TryGetValue missed, so Add never sees a duplicate key.
				_base1Images.Add(kind, image);
			}
			return image;
		}

		/// <summary>
		/// This and the other getters taking an enum pass the member's ordinal and its enum's name
		/// count to RibbonMetrics, so the strip must hold one frame per member in enum order.
		/// </summary>
		internal Image GetAppMenuBorderImage(AppMenuBorder item)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(RibbonItem.AppMenuBorder), (int)item, _appMenuBorderCount);
		}

		/// <summary>
		/// Getters without a state argument return the whole cached image, with nothing cut from
		/// it.
		/// </summary>
		internal Image GetAppMenuBottomImage()
		{
			return GetImage(RibbonItem.AppMenuBottom);
		}

		internal Image GetAppMenuBottomButtonImage(AppMenuBottomButtonState state)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(RibbonItem.AppMenuBottomButton), (int)state, _appMenuBottomButtonStateCount);
		}

		internal Image GetAppMenuItemSelectionImage()
		{
			return GetImage(RibbonItem.AppMenuItemSelection);
		}

		internal Image GetAppMenuPanelSeparatorImage()
		{
			return GetImage(RibbonItem.AppMenuPanelSeparator);
		}

		internal Image GetAppMenuSeparatorImage()
		{
			return GetImage(RibbonItem.AppMenuSeparator);
		}

		internal Image GetAppMenuTopImage()
		{
			return GetImage(RibbonItem.AppMenuTop);
		}

		internal Image GetAppRightPaneCaptionImage()
		{
			return GetImage(RibbonItem.AppRightPaneCaption);
		}

		/// <summary>
		/// The application round button strip is cut with GetHorizontalImage, one frame per
		/// AppButtonState member.
		/// </summary>
		internal Image GetAppRoundButtonImage(AppButtonState state)
		{
			return RibbonMetrics.GetHorizontalImage(GetImage(RibbonItem.AppRoundButton), (int)state, _appButtonStateCount);
		}

		internal Image GetAppRoundPressedBottomImage()
		{
			return GetImage(RibbonItem.AppRoundPressedBottom);
		}

		internal Image GetCalendarHeaderImage()
		{
			return GetImage(RibbonItem.CalendarHeader);
		}

		/// <summary>
		/// Takes a raw int rather than an enum. The frame count comes from
		/// System.Windows.Forms.VisualStyles.CheckBoxState, so the value passed must be one of that
		/// enum's ordinals.
		/// </summary>
		internal Image GetCheckBoxImage(int state)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(RibbonItem.CheckBox), state, _checkBoxStateCount);
		}

		/// <summary>
		/// For every style but Windows7, the image is a grid indexed by tab color and by group
		/// state. Windows7 images hold only the state frames, so color is ignored there.
		/// </summary>
		internal Image GetCollapsedGroupImage(RibbonTabColor color, CollapsedGroupState state)
		{
			if (_visualStyle != VisualStyle.Windows7)
			{
				// Argument order here is color first, then state, the same as
				// GetExpandedGroupImage. GetGroupCaptionImage and GetTabImage pass state first.
				return RibbonMetrics.GetFrameImage(GetImage(RibbonItem.CollapsedGroup), (int)color, _ribbonTabColorCount, (int)state, _collapsedGroupStateCount);
			}
			else
			{
				return RibbonMetrics.GetVerticalImage(GetImage(RibbonItem.CollapsedGroup), (int)state, _collapsedGroupStateCount);
			}
		}

		/// <summary>
		/// The normal and the "OnSB" drop-down images share the ComboBoxDropDownState frame count,
		/// so both strips must hold the same number of frames.
		/// </summary>
		internal Image GetComboBoxDropDownImage(ComboBoxDropDownState state)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(RibbonItem.ComboBoxDropDown), (int)state, _comboBoxDropDownStateCount);
		}

		internal Image GetComboBoxDropDownOnSBImage(ComboBoxDropDownState state)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(RibbonItem.ComboBoxDropDownOnSB), (int)state, _comboBoxDropDownStateCount);
		}

		internal Image GetComboBoxItemSelectionImage()
		{
			return GetImage(RibbonItem.ComboBoxItemSelection);
		}

		internal Image GetComboBoxPopupBackgroundImage()
		{
			return GetImage(RibbonItem.ComboBoxPopupBackground);
		}

		/// <summary>
		/// ComboBox, the ComboBox "OnSB" variant and TextBox text areas all use the TextAreaState
		/// frame count.
		/// </summary>
		internal Image GetComboBoxTextAreaImage(TextAreaState state)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(RibbonItem.ComboBoxTextArea), (int)state, _textAreaStateCount);
		}

		internal Image GetComboBoxTextAreaOnSBImage(TextAreaState state)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(RibbonItem.ComboBoxTextAreaOnSB), (int)state, _textAreaStateCount);
		}

		/// <summary>
		/// The first RibbonTabColor member has no frame in this strip. The color value is shifted
		/// down by one against count minus one, so a color with value 3 selects frame 2. Callers
		/// must therefore pass a color other than the first member.
		/// </summary>
		internal Image GetContextTabImage(RibbonTabColor color)
		{
			return RibbonMetrics.GetHorizontalImage(GetImage(RibbonItem.ContextTab), (int)color - 1, _ribbonTabColorCount - 1);
		}

		internal Image GetDatePickerDropDownArrowImage(DatePickerDropDownArrowState state)
		{
			return RibbonMetrics.GetHorizontalImage(GetImage(RibbonItem.DatePickerDropDownArrow), (int)state, _datePickerDropDownArrowStateCount);
		}

		internal Image GetDayCellImage(DayCellState state)
		{
			return RibbonMetrics.GetHorizontalImage(GetImage(RibbonItem.DayCell), (int)state, _dayCellStateCount);
		}

		internal Image GetDialogLauncherImage(DialogLauncherState state)
		{
			return RibbonMetrics.GetHorizontalImage(GetImage(RibbonItem.DialogLauncher), (int)state, _dialogLauncherStateCount);
		}

		internal Image GetDropDownArrowImage(DropDownArrowState state)
		{
			return RibbonMetrics.GetHorizontalImage(GetImage(RibbonItem.DropDownArrow), (int)state, _dropDownArrowStateCount);
		}

		/// <summary>
		/// Same Windows7 split as GetCollapsedGroupImage: a color-by-state grid elsewhere, a
		/// state-only vertical strip for Windows7.
		/// </summary>
		internal Image GetExpandedGroupImage(RibbonTabColor color, ExpandedGroupState state)
		{
			if (_visualStyle != VisualStyle.Windows7)
			{
				return RibbonMetrics.GetFrameImage(GetImage(RibbonItem.ExpandedGroup), (int)color, _ribbonTabColorCount, (int)state, _expandedGroupStateCount);
			}
			else
			{
				return RibbonMetrics.GetVerticalImage(GetImage(RibbonItem.ExpandedGroup), (int)state, _expandedGroupStateCount);
			}
		}

		/// <summary>
		/// Also reached through GetWindowPartImage for the FormCaption and FormCaptionInactive
		/// parts.
		/// </summary>
		internal Image GetFormCaptionBackgroundImage(WindowCaptionBackgroundState state)
		{
			return RibbonMetrics.GetHorizontalImage(GetImage(RibbonItem.FormCaptionBackground), (int)state, _windowCaptionBackgroundStateCount);
		}

		internal Image GetGalleryBackgroundImage(GalleryBackgroundState state)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(RibbonItem.GalleryBackground), (int)state, _galleryBackgroundStateCount);
		}

		internal Image GetGalleryCategoryHeaderImage()
		{
			return GetImage(RibbonItem.GalleryCategoryHeader);
		}

		/// <summary>
		/// The up, down and drop-down gallery buttons all use the GalleryButtonState frame count.
		/// </summary>
		internal Image GetGalleryDownScrollButtonImage(GalleryButtonState state)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(RibbonItem.GalleryDownScrollButton), (int)state, _galleryButtonStateCount);
		}

		internal Image GetGalleryDropDownButtonImage(GalleryButtonState state)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(RibbonItem.GalleryDropDownButton), (int)state, _galleryButtonStateCount);
		}

		/// <summary>
		/// The gallery and popup grip panels share the GripPanelStyle frame count but come from
		/// different images.
		/// </summary>
		internal Image GetGalleryGripPanelImage(GripPanelStyle state)
		{
			return RibbonMetrics.GetHorizontalImage(GetImage(RibbonItem.GalleryGripPanel), (int)state, _gripPanelStyleCount);
		}

		internal Image GetGalleryPopupBackgroundImage()
		{
			return GetImage(RibbonItem.GalleryPopupBackground);
		}

		internal Image GetGalleryResizeGripperImage(GalleryResizeGripperStyle state)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(RibbonItem.GalleryResizeGripper), (int)state, _galleryResizeGripperStyleCount);
		}

		internal Image GetGalleryUpScrollButtonImage(GalleryButtonState state)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(RibbonItem.GalleryUpScrollButton), (int)state, _galleryButtonStateCount);
		}

		internal Image GetGroupButtonImage()
		{
			return GetImage(RibbonItem.GroupButtonImage);
		}

		/// <summary>
		/// The grid is passed state first, then color, the reverse of GetExpandedGroupImage.
		/// Windows7 uses a horizontal state-only strip here, while its expanded group image is
		/// vertical.
		/// </summary>
		internal Image GetGroupCaptionImage(RibbonTabColor color, ExpandedGroupState state)
		{
			if (_visualStyle != VisualStyle.Windows7)
			{
				return RibbonMetrics.GetFrameImage(GetImage(RibbonItem.GroupCaption), (int)state, _expandedGroupStateCount, (int)color, _ribbonTabColorCount);
			}
			else
			{
				return RibbonMetrics.GetHorizontalImage(GetImage(RibbonItem.GroupCaption), (int)state, _expandedGroupStateCount);
			}
		}

		internal Image GetGroupImageBoxImage()
		{
			return GetImage(RibbonItem.GroupImageBox);
		}

		internal Image GetGroupItemSeparatorImage()
		{
			return GetImage(RibbonItem.GroupItemSeparator);
		}

		internal Image GetGroupOnQatImage(GroupOnQatState state)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(RibbonItem.GroupOnQat), (int)state, _groupOnQatStateCount);
		}

		internal Image GetIconBoxSeparatorImage()
		{
			return GetImage(RibbonItem.IconBoxSeparator);
		}

		/// <summary>
		/// The frame count comes from the ImageSellaRex enum, indexed by the given member's
		/// ordinal.
		/// </summary>
		internal Image GetImageCellImage(ImageSellaRex state)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(RibbonItem.ImageCell), (int)state, _imageSellaRexCount);
		}

		internal Image GetKeyTipBackgroundImage(KeyTipBackgroundState state)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(RibbonItem.KeyTipBackground), (int)state, _keyTipBackgroundStateCount);
		}

		/// <summary>
		/// Large and small buttons share the ButtonState frame count, but each reads its own image.
		/// </summary>
		internal Image GetLargeButtonImage(ButtonState state)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(RibbonItem.LargeButton), (int)state, _buttonStateCount);
		}

		/// <summary>
		/// The large split button strip is horizontal, while the small split button at
		/// GetSmallSplitButtonImage is cut vertically.
		/// </summary>
		internal Image GetLargeSplitButtonImage(SplitButtonState state)
		{
			return RibbonMetrics.GetHorizontalImage(GetImage(RibbonItem.LargeSplitButton), (int)state, _splitButtonStateCount);
		}

		internal Image GetLargeSplitDropDownImage(SplitLargeDropDownState state)
		{
			return RibbonMetrics.GetHorizontalImage(GetImage(RibbonItem.LargeSplitDropDown), (int)state, _splitLargeDropDownStateCount);
		}

		internal Image GetLargeSplitOuterImage()
		{
			return GetImage(RibbonItem.LargeSplitOuter);
		}

		internal Image GetLargeToggleButtonImage(ToggleButtonState state)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(RibbonItem.LargeToggleButton), (int)state, _toggleButtonStateCount);
		}

		internal Image GetMaximizedMdiButtonImage(MaximizedMdiButton state)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(RibbonItem.MaximizedMdiButton), (int)state, _maximizedMdiButtonCount);
		}

		internal Image GetMenuItemSelectionImage()
		{
			return GetImage(RibbonItem.MenuItemSelection);
		}

		internal Image GetMenuLabelImage()
		{
			return GetImage(RibbonItem.MenuLabel);
		}

		internal Image GetMenuPopupBackgroundImage()
		{
			return GetImage(RibbonItem.MenuPopupBackground);
		}

		internal Image GetMenuSeparatorImage()
		{
			return GetImage(RibbonItem.MenuSeparator);
		}

		internal Image GetMonthButtonImage(MonthYearButtonState state)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(RibbonItem.MonthButton), (int)state, _monthYearButtonStateCount);
		}

		internal Image GetPopupGripPanelImage(GripPanelStyle state)
		{
			return RibbonMetrics.GetHorizontalImage(GetImage(RibbonItem.PopupGripPanel), (int)state, _gripPanelStyleCount);
		}

		internal Image GetPopupPanelSeparatorImage()
		{
			return GetImage(RibbonItem.PopupPanelSeparator);
		}

		internal Image GetPopupResizeGripperImage()
		{
			return GetImage(RibbonItem.PopupResizeGripper);
		}

		internal Image GetProgressBarImage()
		{
			return GetImage(RibbonItem.ProgressBar);
		}

		internal Image GetProgressBarProgressImage(ProgressBarProgressState state)
		{
			return RibbonMetrics.GetHorizontalImage(GetImage(RibbonItem.ProgressBarProgress), (int)state, _progressBarProgressStateCount);
		}

		internal Image GetQatBelowRibbonBackgroundImage()
		{
			return GetImage(RibbonItem.QatBelowRibbonBackground);
		}

		/// <summary>
		/// The QAT drop-down arrow is cut vertically and the chevron arrow horizontally. Each uses
		/// its own state enum for the count.
		/// </summary>
		internal Image GetQatDropDownArrowImage(QatDropDownArrowState state)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(RibbonItem.QatDropDownArrow), (int)state, _qatDropDownArrowStateCount);
		}

		internal Image GetQatShevronArrowImage(QatShevronArrowState state)
		{
			return RibbonMetrics.GetHorizontalImage(GetImage(RibbonItem.QatShevronArrow), (int)state, _qatShevronArrowStateCount);
		}

		internal Image GetQatShevronPopupBackgroundImage()
		{
			return GetImage(RibbonItem.QatShevronPopupBackground);
		}

		internal Image GetResizeGripperImage()
		{
			return GetImage(RibbonItem.ResizeGripper);
		}

		/// <summary>
		/// Also reached through GetWindowPartImage for the Win7 caption parts, with the same
		/// WindowCaptionBackgroundState count as the form caption.
		/// </summary>
		internal Image GetRibbonCaptionBackgroundImage(WindowCaptionBackgroundState state)
		{
			return RibbonMetrics.GetHorizontalImage(GetImage(RibbonItem.RibbonCaptionBackground), (int)state, _windowCaptionBackgroundStateCount);
		}

		internal Image GetRibbonMinimizeButtonImage(RibbonMinimizeButtonState state)
		{
			return RibbonMetrics.GetHorizontalImage(GetImage(RibbonItem.RibbonMinimizeButton), (int)state, _ribbonMinimizeButtonStateCount);
		}

		internal Image GetScrollBarArrowImage(ScrollBarArrowState state)
		{
			return RibbonMetrics.GetHorizontalImage(GetImage(RibbonItem.ScrollBarArrow), (int)state, _scrollBarArrowStateCount);
		}

		internal Image GetScrollBarButtonImage(ScrollBarButtonState state)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(RibbonItem.ScrollBarButton), (int)state, _scrollBarButtonStateCount);
		}

		internal Image GetScrollBarGripperImage(ScrollBarGripperState state)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(RibbonItem.ScrollBarGripper), (int)state, _scrollBarGripperStateCount);
		}

		internal Image GetScrollBarThumbImage(ScrollBarThumbState state)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(RibbonItem.ScrollBarThumb), (int)state, _scrollBarThumbStateCount);
		}

		internal Image GetScrollBarTrackImage(ScrollBarTrackState state)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(RibbonItem.ScrollBarTrack), (int)state, _scrollBarTrackStateCount);
		}

		internal Image GetSliderButtonImage(SliderButtonState state)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(RibbonItem.SliderButton), (int)state, _sliderButtonStateCount);
		}

		internal Image GetSliderThumbImage(SliderThumbState state)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(RibbonItem.SliderThumb), (int)state, _sliderThumbStateCount);
		}

		internal Image GetSliderTickImage()
		{
			return GetImage(RibbonItem.SliderTick);
		}

		internal Image GetSliderTrackImage()
		{
			return GetImage(RibbonItem.SliderTrack);
		}

		internal Image GetSmallButtonImage(ButtonState state)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(RibbonItem.SmallButton), (int)state, _buttonStateCount);
		}

		internal Image GetSmallSplitButtonImage(SplitButtonState state)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(RibbonItem.SmallSplitButton), (int)state, _splitButtonStateCount);
		}

		internal Image GetSmallSplitDropDownImage(SplitDropDownState state)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(RibbonItem.SmallSplitDropDown), (int)state, _splitDropDownStateCount);
		}

		internal Image GetSmallSplitOuterImage()
		{
			return GetImage(RibbonItem.SmallSplitOuter);
		}

		internal Image GetSmallToggleButtonImage(ToggleButtonState state)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(RibbonItem.SmallToggleButton), (int)state, _toggleButtonStateCount);
		}

		internal Image GetSpinUpDownArrowImage(SpinUpDownArrowState state)
		{
			return RibbonMetrics.GetHorizontalImage(GetImage(RibbonItem.SpinUpDownArrow), (int)state, _spinUpDownArrowStateCount);
		}

		internal Image GetSpinUpDownButtonImage(SpinUpDownButtonState state)
		{
			return RibbonMetrics.GetHorizontalImage(GetImage(RibbonItem.SpinUpDownButton), (int)state, _spinUpDownButtonStateCount);
		}

		/// <summary>
		/// The H variant is cut vertically and the V variant horizontally, both with the
		/// StackScrollArrowState frame count.
		/// </summary>
		internal Image GetStackScrollArrowHImage(StackScrollArrowState state)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(RibbonItem.StackScrollArrowH), (int)state, _stackScrollArrowStateCount);
		}

		internal Image GetStackScrollArrowVImage(StackScrollArrowState state)
		{
			return RibbonMetrics.GetHorizontalImage(GetImage(RibbonItem.StackScrollArrowV), (int)state, _stackScrollArrowStateCount);
		}

		internal Image GetStackScrollButtonImage(StackScrollButtonState state)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(RibbonItem.StackScrollButton), (int)state, _stackScrollButtonStateCount);
		}

		internal Image GetStatusBarAreaSeparatorImage()
		{
			return GetImage(RibbonItem.StatusBarAreaSeparator);
		}

		/// <summary>
		/// Frames are chosen by WindowTopBottomBorderStyle, the same count used for the window top
		/// and bottom borders.
		/// </summary>
		internal Image GetStatusBarBottomBorderImage(WindowTopBottomBorderStyle state)
		{
			return RibbonMetrics.GetHorizontalImage(GetImage(RibbonItem.StatusBarBottomBorder), (int)state, _windowTopBottomBorderStyleCount);
		}

		internal Image GetStatusBarControlsAreaImage()
		{
			return GetImage(RibbonItem.StatusBarControlsArea);
		}

		/// <summary>
		/// Frames are chosen by WindowCornerStyle, and GetWindowPartImage uses this strip for the
		/// FormTopLeft and FormTopRight parts.
		/// </summary>
		internal Image GetStatusBarCornerImage(WindowCornerStyle state)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(RibbonItem.StatusBarCorner), (int)state, _windowCornerStyleCount);
		}

		internal Image GetStatusBarItemSeparatorImage()
		{
			return GetImage(RibbonItem.StatusBarItemSeparator);
		}

		internal Image GetStatusBarNotificationsAreaImage()
		{
			return GetImage(RibbonItem.StatusBarNotificationsArea);
		}

		internal Image GetSubMenuArrowImage(SubMenuArrowState state)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(RibbonItem.SubMenuArrow), (int)state, _subMenuArrowStateCount);
		}

		/// <summary>
		/// A grid cut by tab state first, then by tab color, both counts coming from their enums.
		/// </summary>
		internal Image GetTabImage(RibbonTabColor color, RibbonTabState state)
		{
			return RibbonMetrics.GetFrameImage(GetImage(RibbonItem.Tab), (int)state, _ribbonTabStateCount, (int)color, _ribbonTabColorCount);
		}

		/// <summary>
		/// The strip is indexed by color, starting from the first RibbonTabColor member, unlike
		/// GetContextTabImage.
		/// </summary>
		internal Image GetTabAreaImage(RibbonTabColor color)
		{
			return RibbonMetrics.GetHorizontalImage(GetImage(RibbonItem.TabArea), (int)color, _ribbonTabColorCount);
		}

		internal Image GetTabAreaWithoutSelectionImage()
		{
			return GetImage(RibbonItem.TabAreaWithoutSelection);
		}

		/// <summary>
		/// When StyleFactory.IsSupportedTheme reports the style as supported, a color frame is cut
		/// from "TabBottom". Otherwise the whole "TabBottom.Default" image is used, which is the
		/// key custom streams write to.
		/// </summary>
		internal Image GetTabBottomImage(RibbonTabColor color)
		{
			if (StyleFactory.IsSupportedTheme(_visualStyle))
			{
				return RibbonMetrics.GetHorizontalImage(GetImage(RibbonItem.TabBottom), (int)color, _ribbonTabColorCount);
			}
			else
			{
				return GetImage("TabBottom.Default");
			}
		}

		internal Image GetTabContainerImage(RibbonTabColor color)
		{
			if (StyleFactory.IsSupportedTheme(_visualStyle))
			{
				// As in GetContextTabImage, the first color has no frame, so the color value and
				// count are both reduced by one. Unsupported styles get "TabContainer.Default"
				// instead.
				return RibbonMetrics.GetHorizontalImage(GetImage(RibbonItem.TabContainer), (int)color - 1, _ribbonTabColorCount - 1);
			}
			else
			{
				return GetImage("TabContainer.Default");
			}
		}

		internal Image GetTabPageImage(RibbonTabColor color)
		{
			// The tab page strip is cut vertically, one frame per RibbonTabColor member including
			// the first.
			return RibbonMetrics.GetVerticalImage(GetImage(RibbonItem.TabPage), (int)color, _ribbonTabColorCount);
		}

		internal Image GetTextBoxTextAreaImage(TextAreaState state)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(RibbonItem.TextBoxTextArea), (int)state, _textAreaStateCount);
		}

		internal Image GetTitleBarSeparatorImage()
		{
			return GetImage(RibbonItem.TitleBarSeparator);
		}

		internal Image GetToolBarItemSeparatorImage()
		{
			return GetImage(RibbonItem.ToolBarItemSeparator);
		}

		/// <summary>
		/// TopLayoutHalfPanel and TopLayoutPanel are never read from a custom stream, so these two
		/// always return the embedded images.
		/// </summary>
		internal Image GetTopLayoutHalfPanelImage()
		{
			return GetImage(RibbonItem.TopLayoutHalfPanel);
		}

		internal Image GetTopLayoutPanelImage()
		{
			return GetImage(RibbonItem.TopLayoutPanel);
		}

		internal Image GetWindowBottomBorderImage(WindowTopBottomBorderStyle state)
		{
			return RibbonMetrics.GetHorizontalImage(GetImage(RibbonItem.WindowBottomBorder), (int)state, _windowTopBottomBorderStyleCount);
		}

		/// <summary>
		/// GetWindowPartImage uses this strip for the FormStatusBarLeft and FormStatusBarRight
		/// parts.
		/// </summary>
		internal Image GetWindowBottomCornerImage(WindowCornerStyle state)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(RibbonItem.WindowBottomCorner), (int)state, _windowCornerStyleCount);
		}

		internal Image GetWindowButtonBackgroundImage(WindowButtonBackgroundState state)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(RibbonItem.WindowButtonBackground), (int)state, _windowButtonBackgroundStateCount);
		}

		internal Image GetWindowButtonImage(WindowButtonImageState state)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(RibbonItem.WindowButtonImage), (int)state, _windowButtonImageStateCount);
		}

		internal Image GetWindowSideBorderImage(WindowSideBorderStyle state)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(RibbonItem.WindowSideBorder), (int)state, _windowSideBorderStyleCount);
		}

		internal Image GetWindowTopBorderImage(WindowTopBottomBorderStyle state)
		{
			return RibbonMetrics.GetHorizontalImage(GetImage(RibbonItem.WindowTopBorder), (int)state, _windowTopBottomBorderStyleCount);
		}

		/// <summary>
		/// GetWindowPartImage uses this strip for the FormBottomLeft and FormBottomRight parts.
		/// </summary>
		internal Image GetWindowTopCornerImage(WindowCornerStyle state)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(RibbonItem.WindowTopCorner), (int)state, _windowCornerStyleCount);
		}

		internal Image GetYearButtonImage(MonthYearButtonState state)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(RibbonItem.YearButton), (int)state, _monthYearButtonStateCount);
		}

		/// <summary>
		/// The position picks which image to load, for example "ToolBar.Button.First". The state
		/// then picks a vertical frame within it.
		/// </summary>
		internal Image GetToolBarButtonImage(ToolBarItemPosition position, ToolBarButtonState state)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(ToolBarItem.Button, position), (int)state, _toolBarButtonStateCount);
		}

		internal Image GetToolBarSplitButtonImage(ToolBarItemPosition position, ToolBarSplitButtonState state)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(ToolBarItem.SplitButton, position), (int)state, _toolBarSplitButtonStateCount);
		}

		internal Image GetToolBarSplitDropDownImage(ToolBarItemPosition position, ToolBarSplitDropDownState state)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(ToolBarItem.SplitDropDown, position), (int)state, _toolBarSplitDropDownStateCount);
		}

		/// <summary>
		/// The outer part of a toolbar split item also has its own state enum and frame count,
		/// unlike the ribbon split outers, which are whole images.
		/// </summary>
		internal Image GetToolBarSplitOuterImage(ToolBarItemPosition position, ToolBarSplitOuterState state)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(ToolBarItem.SplitOuter, position), (int)state, _toolBarSplitOuterStateCount);
		}

		internal Image GetToolBarToggleButtonImage(ToolBarItemPosition position, ToolBarToggleButtonState state)
		{
			return RibbonMetrics.GetVerticalImage(GetImage(ToolBarItem.ToggleButton, position), (int)state, _toolBarToggleButtonStateCount);
		}

		/// <summary>
		/// Static and shared by all styles. The whole strip is cached under the button name, and
		/// each cut frame under the name plus the state ordinal. For a button named N in state 2,
		/// the strip comes from "Colored.AppButton.N.png" and the frame is cached as "N2".
		/// </summary>
		internal static Image GetColoredButtonImage(ColoredButton button, AppButtonState state)
		{
			string buttonString = _coloredButtonPaths[(int)button];
			int stateIndex = (int)state;
			string cacheKey = buttonString + stateIndex.ToString();
			Image image = null;
			if (!_loadedColoredImages.TryGetValue(cacheKey, out image))
			{
				Image button2 = null;
				// The strip is loaded once and then reused for every other state of the same
				// button.
				if (!_loadedColoredImages.TryGetValue(buttonString, out button2))
				{
					button2 = ResourceLoader.FromAssembly("Colored.AppButton." + buttonString + ".png");
					_loadedColoredImages.Add(buttonString, button2);
				}

				// Cut horizontally into as many frames as AppButtonState has names, the same
				// layout as the round application button.
				image = RibbonMetrics.GetHorizontalImage(button2, stateIndex, _appButtonStateCount);
				_loadedColoredImages.Add(cacheKey, image);
			}
			return image;
		}

		/// <summary>
		/// Returns a QAT image from the shared cache, loading
		/// "OldStyleQat.&lt;style&gt;.&lt;item&gt;.png" on a miss. Aero returns the whole image.
		/// Other styles return one of two halves, cached under the key plus "0" for horizontal or
		/// "1" for vertical.
		/// </summary>
		internal static Image GetOldStyleQatImage(QatStyle qatStyle, QatItem qatItem, bool is_horizontal)
		{
			Image image = null;
			string cacheKey = _qatStylePaths[(int)qatStyle] + '.' + _qatItemPaths[(int)qatItem];
			if (!_loadedQatImages.TryGetValue(cacheKey, out image))
			{
				image = ResourceLoader.FromAssembly("OldStyleQat." + cacheKey + ".png");
				_loadedQatImages.Add(cacheKey, image);
			}

			if (qatStyle != QatStyle.Aero)
			{
				// For example, Black and QatRight with is_horizontal false give the half key
				// "Black.QatRight1".
				int count = is_horizontal ? 0 : 1;
				cacheKey += count.ToString();
				Image image2 = null;
				if (!_loadedQatImages.TryGetValue(cacheKey, out image2))
				{
					// The QatItem whose underlying value is 0 is split with GetHorizontalImage,
					// and every other item with GetVerticalImage, both into two frames.
					if ((int)qatItem > 0)
					{
						image2 = RibbonMetrics.GetVerticalImage(image, count, 2);
					}
					else
					{
						image2 = RibbonMetrics.GetHorizontalImage(image, count, 2);
					}
					// These halves are what LoadCustomQatImage removes, so a custom image is cut
					// again on its next request.
					_loadedQatImages.Add(cacheKey, image2);
				}
				image = image2;
			}

			return image;
		}

		#region enum
		/// <summary>
		/// The explicit values run 0 to 109 in declaration order with no gaps, which keeps
		/// _ribbonItemPaths[(int)item] equal to each member's own name. Each name is also the
		/// resource path and the custom-image cache key.
		/// </summary>
		private enum RibbonItem
		{
			AppMenuBorder = 0,
			AppMenuBottom = 1,
			AppMenuBottomButton = 2,
			AppMenuItemSelection = 3,
			AppMenuPanelSeparator = 4,
			AppMenuSeparator = 5,
			AppMenuTop = 6,
			AppRightPaneCaption = 7,
			AppRoundButton = 8,
			AppRoundPressedBottom = 9,
			CalendarHeader = 10,
			CheckBox = 11,
			CollapsedGroup = 12,
			ComboBoxDropDown = 13,
			ComboBoxDropDownOnSB = 14,
			ComboBoxItemSelection = 15,
			ComboBoxPopupBackground = 16,
			ComboBoxTextArea = 17,
			ComboBoxTextAreaOnSB = 18,
			ContextTab = 19,
			DatePickerDropDownArrow = 20,
			DayCell = 21,
			DialogLauncher = 22,
			DropDownArrow = 23,
			ExpandedGroup = 24,
			FormCaptionBackground = 25,
			GalleryBackground = 26,
			GalleryCategoryHeader = 27,
			GalleryDownScrollButton = 28,
			GalleryDropDownButton = 29,
			GalleryGripPanel = 30,
			GalleryPopupBackground = 31,
			GalleryResizeGripper = 32,
			GalleryUpScrollButton = 33,
			GroupButtonImage = 34,
			GroupCaption = 35,
			GroupImageBox = 36,
			GroupItemSeparator = 37,
			GroupOnQat = 38,
			IconBoxSeparator = 39,
			ImageCell = 40,
			KeyTipBackground = 41,
			LargeButton = 42,
			LargeSplitButton = 43,
			LargeSplitDropDown = 44,
			LargeSplitOuter = 45,
			LargeToggleButton = 46,
			MaximizedMdiButton = 47,
			MenuItemSelection = 48,
			MenuLabel = 49,
			MenuPopupBackground = 50,
			MenuSeparator = 51,
			MonthButton = 52,
			PopupGripPanel = 53,
			PopupPanelSeparator = 54,
			PopupResizeGripper = 55,
			ProgressBar = 56,
			ProgressBarProgress = 57,
			QatBelowRibbonBackground = 58,
			QatDropDownArrow = 59,
			QatShevronArrow = 60,
			QatShevronPopupBackground = 61,
			ResizeGripper = 62,
			RibbonCaptionBackground = 63,
			RibbonMinimizeButton = 64,
			ScrollBarArrow = 65,
			ScrollBarButton = 66,
			ScrollBarGripper = 67,
			ScrollBarThumb = 68,
			ScrollBarTrack = 69,
			SliderButton = 70,
			SliderThumb = 71,
			SliderTick = 72,
			SliderTrack = 73,
			SmallButton = 74,
			SmallSplitButton = 75,
			SmallSplitDropDown = 76,
			SmallSplitOuter = 77,
			SmallToggleButton = 78,
			SpinUpDownArrow = 79,
			SpinUpDownButton = 80,
			StackScrollArrowH = 81,
			StackScrollArrowV = 82,
			StackScrollButton = 83,
			StatusBarAreaSeparator = 84,
			StatusBarBottomBorder = 85,
			StatusBarControlsArea = 86,
			StatusBarCorner = 87,
			StatusBarItemSeparator = 88,
			StatusBarNotificationsArea = 89,
			SubMenuArrow = 90,
			Tab = 91,
			TabArea = 92,
			TabAreaWithoutSelection = 93,
			TabBottom = 94,
			TabContainer = 95,
			TabPage = 96,
			TextBoxTextArea = 97,
			TitleBarSeparator = 98,
			ToolBarItemSeparator = 99,
			TopLayoutHalfPanel = 100,
			TopLayoutPanel = 101,
			WindowBottomBorder = 102,
			WindowBottomCorner = 103,
			WindowButtonBackground = 104,
			WindowButtonImage = 105,
			WindowSideBorder = 106,
			WindowTopBorder = 107,
			WindowTopCorner = 108,
			YearButton = 109,
		}

		/// <summary>
		/// Values run 0 to 4 in order, so _toolBarItemPaths[(int)item] gives the member name used
		/// in the "ToolBar.&lt;item&gt;.&lt;position&gt;" paths.
		/// </summary>
		private enum ToolBarItem
		{
			Button = 0,
			SplitButton = 1,
			SplitDropDown = 2,
			SplitOuter = 3,
			ToggleButton = 4,
		}
		#endregion
	}
}
