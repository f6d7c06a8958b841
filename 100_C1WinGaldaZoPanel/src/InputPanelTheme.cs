/*
 * Loads, for each visual style, the images and brushes that input-panel elements are drawn with,
 * and turns them into per-panel Style objects for every element kind. InputPanelTheme.ForStyle
 * returns one cached theme per VisualStyle; its constructor fetches a ThemeImageSet, fills the
 * brush table through InitializeBrushes, then copies images out of the set into named fields. The
 * nested ThemeStyleSet pairs one GaldaZoPanel with a theme: BuildStyles reads the theme's brushes
 * and image fields, passes every size through the owner's helpers, and stores the resulting Style
 * objects in enum-indexed arrays that the Get...Style methods return. Cached themes and the static
 * day brushes are shared by every style set that uses them, while the resized separator bitmap
 * belongs to a single style set and is released by Refresh.
 */
namespace C1.Win.GaldaZoPanel {
    using C1.Framework;
    using System;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Drawing.Imaging;
    using System.Drawing.Text;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Windows.Forms.VisualStyles;
    
    /// <summary>
    /// Holds one visual style's ready-made drawing resources: a large set of image fields, a brush
    /// table indexed by InputThemeBrush and a window colour. All of them are assigned while the
    /// constructor runs, and nothing else in this class assigns them later; WindowColor is an
    /// internal field, so other code in the assembly can still change it. ThemeStyleSet reads the
    /// private image fields directly, and the getters below hand the same Image objects to other
    /// callers.
    /// </summary>
    internal class InputPanelTheme : Theme
    {
        /// <summary>
        /// One slot per VisualStyle name, indexed by the style's numeric value, so the enum has to
        /// be numbered from zero without gaps; a value outside 0 to Length-1 makes ForStyle throw
        /// IndexOutOfRangeException. Slots are filled on first request, and nothing here clears
        /// one, so a theme built through ForStyle stays in use, with all its brushes and images,
        /// for as long as the class is loaded.
        /// </summary>
        private static InputPanelTheme[] cache = new InputPanelTheme[System.Enum.GetNames(typeof(VisualStyle)).Length];
        internal static readonly Color SeparatorColor = Color.FromArgb(139, 139, 139);
        internal static readonly Color ErrorColor = Color.Red;
        /// <summary>
        /// Static brushes used as the Hot fore brush of calendar day text; being static, every
        /// style set of every theme hands out these same two instances. The first, read by the Day
        /// and DayToday styles, is RGB 0,102,204; the second, read only by DayTrail, is RGB
        /// 177,197,252.
        /// </summary>
        private static Brush hotDayBrush = new SolidBrush(Color.FromArgb(0, 0x66, 0xcc));
        private static Brush hotTrailDayBrush = new SolidBrush(Color.FromArgb(0xb1, 0xc5, 0xfc));
        /// <summary>
        /// Number of names in each style enum, computed once; the ThemeStyleSet constructor sizes
        /// its Style arrays with these. Because the arrays are then indexed by the numeric enum
        /// value, a member whose value is not below its enum's name count would throw
        /// IndexOutOfRangeException in both its Get and Set methods.
        /// </summary>
        private static int coreStyleCount = System.Enum.GetNames(typeof(CoreStyles)).Length;
        private static int comboBoxStyleCount = System.Enum.GetNames(typeof(ComboBoxStyles)).Length;
        private static int groupStyleCount = System.Enum.GetNames(typeof(GroupStyles)).Length;
        private static int menuStyleCount = System.Enum.GetNames(typeof(MenuStyles)).Length;
        private static int navigatorStyleCount = System.Enum.GetNames(typeof(NavigatorStyles)).Length;
        private static int scrollBarStyleCount = System.Enum.GetNames(typeof(ScrollBarStyles)).Length;
        private static int calendarStyleCount = System.Enum.GetNames(typeof(CalendarStyles)).Length;
        private static int trackBarStyleCount = System.Enum.GetNames(typeof(TrackBarStyles)).Length;
        /// <summary>
        /// Fixed when the theme is built. It picks the branch InitializeBrushes takes and decides
        /// the answers of IsModernStyle and IsOffice2010Style, which BuildStyles reads for the
        /// calendar header margin and the pane grid text colour.
        /// </summary>
        private VisualStyle visualStyle;
        /// <summary>
        /// Kept so the constructor can read primaryImage and secondaryImage through the field; it
        /// is the same object as the local images variable there.
        /// </summary>
        private ThemeImageSet imageSet;
        /// <summary>
        /// Starts as Color.White and is overwritten only in the default branch of
        /// InitializeBrushes, when the system window colour is anything other than opaque white; in
        /// that branch the InputPanel brush is built from the same value.
        /// </summary>
        internal Color WindowColor = Color.White;
        /// <summary>
        /// Indexed by the numeric InputThemeBrush value; allocated and filled once by
        /// InitializeBrushes and read through GetBrush. Several slots can hold the same brush
        /// instance, because some kinds are filled by reading another slot.
        /// </summary>
        private System.Drawing.Brush[] brushes;
        /// <summary>
        /// Sized 13 in the constructor, and radioButtonImages 9, with slot 0 left null in both, so
        /// the arrays line up directly with state numbers that start at 1.
        /// </summary>
        private Image[] checkBoxImages;
        private Image[] radioButtonImages;
        private Image backdropImage;
        private Image panelImage;
        private Image splitButtonLightHotImage;
        private Image scrollButtonNormalAlternateImage;
        private Image scrollButtonScrollBarHotAlternateImage;
        private Image scrollThumbNormalAlternateImage;
        private Image scrollThumbScrollBarHotAlternateImage;
        private Image scrollGripperNormalAlternateImage;
        private Image scrollButtonNormalImage;
        private Image scrollButtonScrollBarHotImage;
        private Image scrollThumbNormalImage;
        private Image scrollThumbScrollBarHotImage;
        private Image scrollGripperNormalImage;
        private Image comboBoxBaseImage;
        private Image comboBoxDropDownNormalImage;
        private Image comboBoxDropDownDisabledImage;
        private Image comboBoxDropDownEditorHotImage;
        private Image comboBoxDropDownHotImage;
        private Image comboBoxDropDownPressedImage;
        private Image textAreaNormalAlternateImage;
        private Image textAreaDisabledAlternateImage;
        private Image textAreaActiveAlternateImage;
        private Image textAreaNormalImage;
        private Image textAreaDisabledImage;
        private Image textAreaActiveImage;
        private Image spinUpButtonHotImage;
        private Image spinUpButtonEditorHotImage;
        private Image spinUpButtonPressedImage;
        private Image spinDownButtonHotImage;
        private Image spinDownButtonEditorHotImage;
        private Image spinDownButtonPressedImage;
        private Image groupCollapsePlusImage;
        private Image groupCollapseMinusImage;
        private Image primaryImage;
        private Image secondaryImage;
        private Image toggleButtonNormalImage;
        private Image toggleButtonDisabledImage;
        private Image toggleButtonHotImage;
        private Image toggleButtonPressedImage;
        private Image imageCellNormalImage;
        private Image dropDownArrowNormalImage;
        private Image dropDownArrowDisabledImage;
        private Image dropDownArrowHotPressedImage;
        private Image dateArrowDisabledImage;
        private Image dateArrowNormalImage;
        private Image dateArrowHotPressedImage;
        private Image progressBarImage;
        private Image progressDisabledImage;
        private Image progressNormalImage;
        private Image spinUpArrowHotImage;
        private Image spinUpArrowNormalImage;
        private Image spinUpArrowDisabledImage;
        private Image spinDownArrowHotImage;
        private Image spinDownArrowNormalImage;
        private Image spinDownArrowDisabledImage;
        private Image textBoxNormalImage;
        private Image textBoxDisabledImage;
        private Image textBoxActiveImage;
        private Image comboBoxArrowHotPressedImage;
        private Image optionHotImage;
        private Image gripHandleImage;
        private Image gripPanelBottomImage;
        private Image gripPanelTopImage;
        private Image groupHeaderImage;
        private Image menuGroupHeaderImage;
        private Image pressedImageCellImage;
        private Image pressedHotImageCellImage;
        private Image pressedDisabledImageCellImage;
        private Image pressedNoImageCellImage;
        private Image pressedHotNoImageCellImage;
        private Image pressedDisabledNoImageCellImage;
        private Image pressedRtlNoImageCellImage;
        private Image pressedRtlHotNoImageCellImage;
        private Image pressedRtlDisabledNoImageCellImage;
        private Image subMenuArrowDisabledImage;
        private Image subMenuArrowNormalImage;
        private Image separatorImage;
        private Image splitButtonHotImage;
        private Image splitButtonPressedImage;
        private Image splitDropDownHotImage;
        private Image splitDropDownPressedImage;
        private Image splitOuterLightHotImage;
        private Image splitOuterDisabledImage;
        private Image splitOuterNormalImage;
        private Image splitOuterHotMenuImage;
        private Image stackScrollButtonNormalImage;
        private Image stackScrollButtonHotImage;
        private Image stackScrollArrowNearImage;
        private Image stackScrollArrowFarImage;
        private Image toolBarSingleHotImage;
        private Image toolBarSinglePressedImage;
        private Image toolBarSingleDisabledImage;
        private Image toolBarSingleNormalImage;
        private Image toolBarMiddleNormalImage;
        private Image toolBarMiddleDisabledImage;
        private Image toolBarMiddleHotImage;
        private Image toolBarMiddlePressedImage;
        private Image toolBarFirstNormalImage;
        private Image toolBarFirstDisabledImage;
        private Image toolBarFirstHotImage;
        private Image toolBarFirstPressedImage;
        private Image toolBarLastNormalImage;
        private Image toolBarLastDisabledImage;
        private Image toolBarLastHotImage;
        private Image toolBarLastPressedImage;
        private Image arrowLeftDisabledImage;
        private Image arrowLeftNormalImage;
        private Image arrowRightDisabledImage;
        private Image arrowRightNormalImage;
        private Image arrowUpDisabledImage;
        private Image arrowUpNormalImage;
        private Image arrowDownDisabledImage;
        private Image arrowDownNormalImage;
        private Image hScrollButtonHotImage;
        private Image hScrollButtonPressedImage;
        private Image hScrollButtonDisabledImage;
        private Image vScrollButtonHotImage;
        private Image vScrollButtonPressedImage;
        private Image vScrollButtonDisabledImage;
        private Image hScrollPagePressedImage;
        private Image hScrollPageNormalImage;
        private Image vScrollPagePressedImage;
        private Image vScrollPageNormalImage;
        private Image hScrollThumbHotImage;
        private Image hScrollThumbPressedImage;
        private Image hScrollThumbDisabledImage;
        private Image vScrollThumbHotImage;
        private Image vScrollThumbPressedImage;
        private Image vScrollThumbDisabledImage;
        private Image dayFocusedImage;
        private Image dayHotImage;
        private Image dayHotSelectedImage;
        private Image daySelectedImage;
        private Image dayTodayImage;
        private Image calendarHeaderImage;
        private Image prevMonthImage;
        private Image prevMonthHotImage;
        private Image nextMonthImage;
        private Image nextMonthHotImage;
        private Image prevYearImage;
        private Image prevYearHotImage;
        private Image nextYearImage;
        private Image nextYearHotImage;
        private Image minusButtonNormalImage;
        private Image minusButtonDisabledImage;
        private Image minusButtonHotImage;
        private Image minusButtonPressedImage;
        private Image plusButtonNormalImage;
        private Image plusButtonDisabledImage;
        private Image plusButtonHotImage;
        private Image plusButtonPressedImage;
        private Image horizontalSliderImage;
        private Image verticalSliderImage;
        private Image horizontalThumbNormalImage;
        private Image horizontalThumbHotImage;
        private Image horizontalThumbPressedImage;
        private Image verticalThumbNormalImage;
        private Image verticalThumbHotImage;
        private Image verticalThumbPressedImage;
        
        /// <summary>
        /// Returns the shared theme for a style, building it on first request and keeping it in
        /// cache, so later calls for the same style get the same instance with the same brush and
        /// image objects. Example: two panels asking for Office2010Blue both receive
        /// cache[(int)VisualStyle.Office2010Blue]; only the first request runs the constructor,
        /// loads the image set and creates the brushes.
        /// </summary>
        public static InputPanelTheme ForStyle( VisualStyle visualStyle )
        {
            int index = (int) visualStyle;
            InputPanelTheme theme = cache[ index ];
            if (theme == null) {
                theme = new InputPanelTheme( visualStyle );
                cache[ index ] = theme;
            }
            return theme;
        }
        
        /// <summary>
        /// Builds a theme directly; ForStyle is the path that caches, so calling this constructor
        /// yourself gives a theme that is not stored in cache and has its own brush table. The
        /// style's enum name goes to the base Theme constructor, while GetThemeName below returns a
        /// fixed string for every style.
        /// </summary>
        public InputPanelTheme( VisualStyle visualStyle ) : base(visualStyle.ToString()) {
            this.visualStyle = visualStyle;
            // Every image field below is taken from this one image set. The a and b overloads are
            // chosen by the argument passed, so two fields can come from the same enum value
            // through different overloads, as with the Alternate scroll images and the horizontal
            // and vertical scroll parts.
            ThemeImageSet images = ThemeImageSet.a( visualStyle );
            this.imageSet = images;
            // Has to run after visualStyle is assigned, since its switch reads it, and before
            // anything calls GetBrush, because it is the step that allocates the brush table
            // GetBrush indexes.
            this.InitializeBrushes();
            // Slots 1 to 12 receive images.a(0) to images.a(11), one position lower than the slot
            // number, and slot 0 stays null. Example: a CheckBoxState value of 5 reaches slot 5,
            // which holds images.a(4).
            this.checkBoxImages = new Image[13];
            this.checkBoxImages[1] = images.a(0);
            this.checkBoxImages[2] = images.a(1);
            this.checkBoxImages[3] = images.a(2);
            this.checkBoxImages[4] = images.a(3);
            this.checkBoxImages[5] = images.a(4);
            this.checkBoxImages[6] = images.a(5);
            this.checkBoxImages[7] = images.a(6);
            this.checkBoxImages[8] = images.a(7);
            this.checkBoxImages[9] = images.a(8);
            this.checkBoxImages[10] = images.a(9);
            this.checkBoxImages[11] = images.a(10);
            this.checkBoxImages[12] = images.a(11);
            // Same layout for radio buttons: slots 1 to 8 take images.b(0) to images.b(7) and slot
            // 0 stays null, so a state value of 1 returns images.b(0).
            this.radioButtonImages = new Image[9];
            this.radioButtonImages[1] = images.b(0);
            this.radioButtonImages[2] = images.b(1);
            this.radioButtonImages[3] = images.b(2);
            this.radioButtonImages[4] = images.b(3);
            this.radioButtonImages[5] = images.b(4);
            this.radioButtonImages[6] = images.b(5);
            this.radioButtonImages[7] = images.b(6);
            this.radioButtonImages[8] = images.b(7);
            this.backdropImage = images.d();
            this.panelImage = images.m();
            this.splitButtonLightHotImage = images.a(SplitButtonState.LightHot);
            // The Alternate fields come from the b overload and the plain fields just below from
            // the a overload with the same state values. BuildStyles pairs the Alternate button
            // and thumb images with the horizontal scroll styles and the plain ones with the
            // vertical scroll styles.
            this.scrollButtonNormalAlternateImage = images.b(ScrollBarButtonState.Normal);
            this.scrollButtonScrollBarHotAlternateImage = images.b(ScrollBarButtonState.ScrollBarHot);
            this.scrollThumbNormalAlternateImage = images.b(ScrollBarThumbState.Normal);
            this.scrollThumbScrollBarHotAlternateImage = images.b(ScrollBarThumbState.ScrollBarHot);
            this.scrollGripperNormalAlternateImage = images.b(ScrollBarGripperState.Normal);
            this.scrollButtonNormalImage = images.a(ScrollBarButtonState.Normal);
            this.scrollButtonScrollBarHotImage = images.a(ScrollBarButtonState.ScrollBarHot);
            this.scrollThumbNormalImage = images.a(ScrollBarThumbState.Normal);
            this.scrollThumbScrollBarHotImage = images.a(ScrollBarThumbState.ScrollBarHot);
            this.scrollGripperNormalImage = images.a(ScrollBarGripperState.Normal);
            this.comboBoxBaseImage = images.f();
            this.comboBoxDropDownNormalImage = images.a(ComboBoxDropDownState.Normal);
            this.comboBoxDropDownDisabledImage = images.a(ComboBoxDropDownState.Disabled);
            this.comboBoxDropDownEditorHotImage = images.a(ComboBoxDropDownState.EditorHot);
            this.comboBoxDropDownHotImage = images.a(ComboBoxDropDownState.Hot);
            this.comboBoxDropDownPressedImage = images.a(ComboBoxDropDownState.Pressed);
            this.textAreaNormalAlternateImage = images.b(TextAreaState.Normal);
            this.textAreaDisabledAlternateImage = images.b(TextAreaState.Disabled);
            this.textAreaActiveAlternateImage = images.b(TextAreaState.Active);
            this.textAreaNormalImage = images.a(TextAreaState.Normal);
            this.textAreaDisabledImage = images.a(TextAreaState.Disabled);
            this.textAreaActiveImage = images.a(TextAreaState.Active);
            this.spinUpButtonHotImage = images.a(SpinUpDownButtonState.UpHot);
            this.spinUpButtonEditorHotImage = images.a(SpinUpDownButtonState.UpEditorHot);
            this.spinUpButtonPressedImage = images.a(SpinUpDownButtonState.UpPressed);
            this.spinDownButtonHotImage = images.a(SpinUpDownButtonState.DownHot);
            this.spinDownButtonEditorHotImage = images.a(SpinUpDownButtonState.DownEditorHot);
            this.spinDownButtonPressedImage = images.a(SpinUpDownButtonState.DownPressed);
            this.groupCollapsePlusImage = images.a(GroupCollapsedState.Plus);
            this.groupCollapseMinusImage = images.a(GroupCollapsedState.Minus);
            // Reads through the imageSet field rather than the local images; both refer to the
            // object assigned at the top of the constructor, which is why that assignment has to
            // come before these two calls.
            this.primaryImage = imageSet.a();
            this.secondaryImage = imageSet.e();
            this.toggleButtonNormalImage = images.a(ToggleButtonState.Normal);
            this.toggleButtonDisabledImage = images.a(ToggleButtonState.Disabled);
            this.toggleButtonHotImage = images.a(ToggleButtonState.Hot);
            this.toggleButtonPressedImage = images.a(ToggleButtonState.Pressed);
            this.imageCellNormalImage = images.a(ImageSellaRex.Normal);
            this.dropDownArrowNormalImage = images.a(DropDownArrowState.Normal);
            this.dropDownArrowDisabledImage = images.a(DropDownArrowState.Disabled);
            this.dropDownArrowHotPressedImage = images.a(DropDownArrowState.HotPressed);
            this.splitButtonHotImage = images.a(SplitButtonState.Hot);
            this.splitDropDownHotImage = images.a(SplitDropDownState.Hot);
            this.dateArrowDisabledImage = images.a(DatePickerDropDownArrowState.Disabled);
            this.dateArrowNormalImage = images.a(DatePickerDropDownArrowState.Normal);
            this.dateArrowHotPressedImage = images.a(DatePickerDropDownArrowState.HotPressed);
            this.progressBarImage = images.i();
            this.progressDisabledImage = images.a(ProgressBarProgressState.Disabled);
            this.progressNormalImage = images.a(ProgressBarProgressState.Normal);
            this.spinUpArrowHotImage = images.a(SpinUpDownArrowState.UpHot);
            this.spinUpArrowNormalImage = images.a(SpinUpDownArrowState.UpNormal);
            this.spinUpArrowDisabledImage = images.a(SpinUpDownArrowState.UpDisabled);
            this.spinDownArrowHotImage = images.a(SpinUpDownArrowState.DownHot);
            this.spinDownArrowNormalImage = images.a(SpinUpDownArrowState.DownNormal);
            this.spinDownArrowDisabledImage = images.a(SpinUpDownArrowState.DownDisabled);
            // The three textBox images repeat the textArea calls with identical TextAreaState
            // arguments, so each pair holds whatever the image set returns for the same call.
            // BuildStyles uses only the textBox fields, for the frames of TextBoxElement and
            // UpDownTextBox.
            this.textBoxNormalImage = images.a(TextAreaState.Normal);
            this.textBoxDisabledImage = images.a(TextAreaState.Disabled);
            this.textBoxActiveImage = images.a(TextAreaState.Active);
            this.comboBoxArrowHotPressedImage = images.a(DropDownArrowState.ComboBoxHotPressed);
            // Comes from the same images.f() call as comboBoxBaseImage; BuildStyles uses it as the
            // Hot back image of ComboBoxStyles.OptionElement, which its Pressed state shares.
            this.optionHotImage = images.f();
            this.gripHandleImage = images.b();
            this.gripPanelBottomImage = images.a(GripPanelStyle.Bottom);
            this.gripPanelTopImage = images.a(GripPanelStyle.Top);
            this.groupHeaderImage = images.g();
            this.menuGroupHeaderImage = images.c();
            this.pressedImageCellImage = images.a(ImageSellaRex.PressedImage);
            this.pressedHotImageCellImage = images.a(ImageSellaRex.PressedHotImage);
            this.pressedDisabledImageCellImage = images.a(ImageSellaRex.PressedDisabledImage);
            this.pressedNoImageCellImage = images.a(ImageSellaRex.PressedNoImage);
            this.pressedHotNoImageCellImage = images.a(ImageSellaRex.PressedHotNoImage);
            this.pressedDisabledNoImageCellImage = images.a(ImageSellaRex.PressedDisabledNoImage);
            this.pressedRtlNoImageCellImage = images.a(ImageSellaRex.PressedRtlNoImage);
            this.pressedRtlHotNoImageCellImage = images.a(ImageSellaRex.PressedRtlHotNoImage);
            this.pressedRtlDisabledNoImageCellImage = images.a(ImageSellaRex.PressedRtlDisabledNoImage);
            this.subMenuArrowDisabledImage = images.a(SubMenuArrowState.Disabled);
            this.subMenuArrowNormalImage = images.a(SubMenuArrowState.Normal);
            this.separatorImage = images.j();
            this.splitButtonPressedImage = images.a(SplitButtonState.Pressed);
            this.splitDropDownPressedImage = images.a(SplitDropDownState.Pressed);
            this.splitOuterLightHotImage = images.a(SplitOuterState.LightHot);
            this.splitOuterDisabledImage = images.a(SplitOuterState.Disabled);
            this.splitOuterNormalImage = images.a(SplitOuterState.Normal);
            this.splitOuterHotMenuImage = images.a(SplitOuterState.HotMenu);
            this.stackScrollButtonNormalImage = images.a(StackScrollButtonState.Normal);
            this.stackScrollButtonHotImage = images.a(StackScrollButtonState.Hot);
            this.stackScrollArrowNearImage = images.a(StackScrollArrowState.NearNormal);
            this.stackScrollArrowFarImage = images.a(StackScrollArrowState.FarNormal);
            this.toolBarSingleHotImage = images.a(ToolBarButtonState.SingleHot);
            this.toolBarSinglePressedImage = images.a(ToolBarButtonState.SinglePressed);
            this.toolBarSingleDisabledImage = images.a(ToolBarButtonState.SingleDisabled);
            this.toolBarSingleNormalImage = images.a(ToolBarButtonState.SingleNormal);
            this.toolBarMiddleNormalImage = images.a(ToolBarButtonState.MiddleNormal);
            this.toolBarMiddleDisabledImage = images.a(ToolBarButtonState.MiddleDisabled);
            this.toolBarMiddleHotImage = images.a(ToolBarButtonState.MiddleHot);
            this.toolBarMiddlePressedImage = images.a(ToolBarButtonState.MiddlePressed);
            this.toolBarFirstNormalImage = images.a(ToolBarButtonState.FirstNormal);
            this.toolBarFirstDisabledImage = images.a(ToolBarButtonState.FirstDisabled);
            this.toolBarFirstHotImage = images.a(ToolBarButtonState.FirstHot);
            this.toolBarFirstPressedImage = images.a(ToolBarButtonState.FirstPressed);
            this.toolBarLastNormalImage = images.a(ToolBarButtonState.LastNormal);
            this.toolBarLastDisabledImage = images.a(ToolBarButtonState.LastDisabled);
            this.toolBarLastHotImage = images.a(ToolBarButtonState.LastHot);
            this.toolBarLastPressedImage = images.a(ToolBarButtonState.LastPressed);
            // Left and right arrows use the a overload and up and down arrows use b with the same
            // ScrollBarArrowState values: the UpLeft states serve both left and up, the DownRight
            // states both right and down.
            this.arrowLeftDisabledImage = images.a(ScrollBarArrowState.UpLeftDisabled);
            this.arrowLeftNormalImage = images.a(ScrollBarArrowState.UpLeftNormal);
            this.arrowRightDisabledImage = images.a(ScrollBarArrowState.DownRightDisabled);
            this.arrowRightNormalImage = images.a(ScrollBarArrowState.DownRightNormal);
            this.arrowUpDisabledImage = images.b(ScrollBarArrowState.UpLeftDisabled);
            this.arrowUpNormalImage = images.b(ScrollBarArrowState.UpLeftNormal);
            this.arrowDownDisabledImage = images.b(ScrollBarArrowState.DownRightDisabled);
            this.arrowDownNormalImage = images.b(ScrollBarArrowState.DownRightNormal);
            // Horizontal scroll parts come from the b overload and vertical parts from a, the same
            // split as between the Alternate and plain images loaded earlier.
            this.hScrollButtonHotImage = images.b(ScrollBarButtonState.Hot);
            this.hScrollButtonPressedImage = images.b(ScrollBarButtonState.Pressed);
            this.hScrollButtonDisabledImage = images.b(ScrollBarButtonState.Disabled);
            this.vScrollButtonHotImage = images.a(ScrollBarButtonState.Hot);
            this.vScrollButtonPressedImage = images.a(ScrollBarButtonState.Pressed);
            this.vScrollButtonDisabledImage = images.a(ScrollBarButtonState.Disabled);
            this.hScrollPagePressedImage = images.b(ScrollBarTrackState.Pressed);
            this.hScrollPageNormalImage = images.b(ScrollBarTrackState.Normal);
            this.vScrollPagePressedImage = images.a(ScrollBarTrackState.Pressed);
            this.vScrollPageNormalImage = images.a(ScrollBarTrackState.Normal);
            this.hScrollThumbHotImage = images.b(ScrollBarThumbState.Hot);
            this.hScrollThumbPressedImage = images.b(ScrollBarThumbState.Pressed);
            this.hScrollThumbDisabledImage = images.b(ScrollBarThumbState.Disabled);
            this.vScrollThumbHotImage = images.a(ScrollBarThumbState.Hot);
            this.vScrollThumbPressedImage = images.a(ScrollBarThumbState.Pressed);
            this.vScrollThumbDisabledImage = images.a(ScrollBarThumbState.Disabled);
            this.dayFocusedImage = images.a(DayCellState.Focused);
            this.dayHotImage = images.a(DayCellState.Hot);
            this.dayHotSelectedImage = images.a(DayCellState.HotSelected);
            this.daySelectedImage = images.a(DayCellState.Selected);
            this.dayTodayImage = images.a(DayCellState.Today);
            this.calendarHeaderImage = images.l();
            this.prevMonthImage = images.a(MonthYearButtonState.Prev);
            this.prevMonthHotImage = images.a(MonthYearButtonState.PrevHot);
            this.nextMonthImage = images.a(MonthYearButtonState.Next);
            this.nextMonthHotImage = images.a(MonthYearButtonState.NextHot);
            // Year buttons reuse the month button states through the b overload, so each Prev or
            // Next state value feeds one month image and one year image.
            this.prevYearImage = images.b(MonthYearButtonState.Prev);
            this.prevYearHotImage = images.b(MonthYearButtonState.PrevHot);
            this.nextYearImage = images.b(MonthYearButtonState.Next);
            this.nextYearHotImage = images.b(MonthYearButtonState.NextHot);
            // Minus buttons take the Prev states of SliderButtonState and plus buttons the Next
            // states; BuildStyles gives both trackbar buttons normal, disabled, hot and pressed
            // images.
            this.minusButtonNormalImage = images.a(SliderButtonState.PrevNormal);
            this.minusButtonDisabledImage = images.a(SliderButtonState.PrevDisabled);
            this.minusButtonHotImage = images.a(SliderButtonState.PrevHot);
            this.minusButtonPressedImage = images.a(SliderButtonState.PrevPressed);
            this.plusButtonNormalImage = images.a(SliderButtonState.NextNormal);
            this.plusButtonDisabledImage = images.a(SliderButtonState.NextDisabled);
            this.plusButtonHotImage = images.a(SliderButtonState.NextHot);
            this.plusButtonPressedImage = images.a(SliderButtonState.NextPressed);
            this.horizontalSliderImage = images.k();
            this.verticalSliderImage = images.h();
            // Only the three BottomRight thumb states are loaded; horizontal thumbs take them
            // through the a overload and vertical thumbs through b.
            this.horizontalThumbNormalImage = images.a(SliderThumbState.BottomRightNormal);
            this.horizontalThumbHotImage = images.a(SliderThumbState.BottomRightHot);
            this.horizontalThumbPressedImage = images.a(SliderThumbState.BottomRightPressed);
            this.verticalThumbNormalImage = images.b(SliderThumbState.BottomRightNormal);
            this.verticalThumbHotImage = images.b(SliderThumbState.BottomRightHot);
            this.verticalThumbPressedImage = images.b(SliderThumbState.BottomRightPressed);
        }

        internal VisualStyle GetStyle()
        {
            return this.visualStyle;
        }

        /// <summary>
        /// True for every style except System and Windows7. Windows7 has brushes of its own in
        /// InitializeBrushes yet is grouped with System here, so BuildStyles gives both of them the
        /// extra calendar header margin and the system window text colour for the pane grid.
        /// </summary>
        internal bool IsModernStyle()
        {
            return ((this.visualStyle != VisualStyle.System) && (this.visualStyle != VisualStyle.Windows7));
        }

        /// <summary>
        /// True only for Office2010Black, Office2010Blue and Office2010Silver, tested by comparing
        /// against each of the three in turn; every other style returns false.
        /// </summary>
        internal bool IsOffice2010Style()
        {
            if (((this.visualStyle != VisualStyle.Office2010Black) && (this.visualStyle != VisualStyle.Office2010Blue)) && (this.visualStyle != VisualStyle.Office2010Silver))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Casts the state to int and indexes checkBoxImages directly with no range check. States 1
        /// to 12 return images.a(state - 1); a state of 0 returns the empty slot, null, and
        /// anything below 0 or above 12 throws IndexOutOfRangeException.
        /// </summary>
        internal Image GetCheckBoxImage(CheckBoxState state)
        {
            return this.checkBoxImages[ (int) state ];
        }

        /// <summary>
        /// Same direct indexing for radio buttons: states 1 to 8 return images.b(state - 1), 0
        /// returns null and any other value throws IndexOutOfRangeException.
        /// </summary>
        internal Image GetRadioButtonImage(RadioButtonState state)
        {
            return this.radioButtonImages[ (int) state ];
        }

        /// <summary>
        /// This getter and the ones that follow return the field filled in the constructor without
        /// checks, so they return null wherever the image set returned null, and every caller of a
        /// given theme gets the same Image instance, also used by the styles BuildStyles creates.
        /// </summary>
        internal Image GetBackdropImage()
        {
            return this.backdropImage;
        }

        internal Image GetPanelImage()
        {
            return this.panelImage;
        }

        internal Image GetSplitButtonLightHotImage()
        {
            return this.splitButtonLightHotImage;
        }

        internal Image GetScrollButtonNormalAlternateImage()
        {
            return this.scrollButtonNormalAlternateImage;
        }

        internal Image GetScrollButtonScrollBarHotAlternateImage()
        {
            return this.scrollButtonScrollBarHotAlternateImage;
        }

        internal Image GetScrollThumbNormalAlternateImage()
        {
            return this.scrollThumbNormalAlternateImage;
        }

        internal Image GetScrollThumbScrollBarHotAlternateImage()
        {
            return this.scrollThumbScrollBarHotAlternateImage;
        }

        internal Image GetScrollGripperNormalAlternateImage()
        {
            return this.scrollGripperNormalAlternateImage;
        }

        internal Image GetScrollButtonNormalImage()
        {
            return this.scrollButtonNormalImage;
        }

        internal Image GetScrollButtonScrollBarHotImage()
        {
            return this.scrollButtonScrollBarHotImage;
        }

        internal Image GetScrollThumbNormalImage()
        {
            return this.scrollThumbNormalImage;
        }

        internal Image GetScrollThumbScrollBarHotImage()
        {
            return this.scrollThumbScrollBarHotImage;
        }

        internal Image GetScrollGripperNormalImage()
        {
            return this.scrollGripperNormalImage;
        }

        internal Image GetComboBoxBaseImage()
        {
            return this.comboBoxBaseImage;
        }

        internal Image GetComboBoxDropDownNormalImage()
        {
            return this.comboBoxDropDownNormalImage;
        }

        internal Image GetComboBoxDropDownDisabledImage()
        {
            return this.comboBoxDropDownDisabledImage;
        }

        internal Image GetComboBoxDropDownEditorHotImage()
        {
            return this.comboBoxDropDownEditorHotImage;
        }

        internal Image GetComboBoxDropDownHotImage()
        {
            return this.comboBoxDropDownHotImage;
        }

        internal Image GetComboBoxDropDownPressedImage()
        {
            return this.comboBoxDropDownPressedImage;
        }

        internal Image GetTextAreaNormalAlternateImage()
        {
            return this.textAreaNormalAlternateImage;
        }

        internal Image GetTextAreaDisabledAlternateImage()
        {
            return this.textAreaDisabledAlternateImage;
        }

        internal Image GetTextAreaActiveAlternateImage()
        {
            return this.textAreaActiveAlternateImage;
        }

        internal Image GetTextAreaNormalImage()
        {
            return this.textAreaNormalImage;
        }

        internal Image GetTextAreaDisabledImage()
        {
            return this.textAreaDisabledImage;
        }

        internal Image GetTextAreaActiveImage()
        {
            return this.textAreaActiveImage;
        }

        /// <summary>
        /// The spin button images reach callers only through these getters: BuildStyles gives the
        /// SpinUpButton and SpinDownButton styles no back images and uses the spin arrow images for
        /// the SpinUpArrow and SpinDownArrow styles instead.
        /// </summary>
        internal Image GetSpinUpButtonHotImage()
        {
            return this.spinUpButtonHotImage;
        }

        internal Image GetSpinUpButtonUpEditorHotImage()
        {
            return this.spinUpButtonEditorHotImage;
        }

        internal Image GetSpinUpButtonPressedImage()
        {
            return this.spinUpButtonPressedImage;
        }

        internal Image GetSpinDownButtonHotImage()
        {
            return this.spinDownButtonHotImage;
        }

        internal Image GetSpinDownButtonEditorHotImage()
        {
            return this.spinDownButtonEditorHotImage;
        }

        internal Image GetSpinDownButtonPressedImage()
        {
            return this.spinDownButtonPressedImage;
        }

        internal Image GetGroupCollapsePlusImage()
        {
            return this.groupCollapsePlusImage;
        }

        internal Image GetGroupCollapseMinusImage()
        {
            return this.groupCollapseMinusImage;
        }

        /// <summary>
        /// primaryImage was taken from imageSet.a() and secondaryImage from imageSet.e();
        /// BuildStyles reads neither, so these getters are how they leave the theme.
        /// </summary>
        internal Image GetPrimaryImage()
        {
            return this.primaryImage;
        }

        internal Image GetSecondaryImage()
        {
            return this.secondaryImage;
        }

        /// <summary>
        /// Allocates one slot per InputThemeBrush name and fills eleven kinds for the current
        /// style: every branch sets DefaultInner, DefaultOuter, ComboBoxOption, Disabled,
        /// GroupHeader, MenuGroupHeader, InputPanel, InputSeparator, TextArea, TextAreaDisabled and
        /// TextAreaHot, and any other slot stays null. Each case returns at its end, and the
        /// default branch handles System and any style without a case of its own.
        /// </summary>
        private void InitializeBrushes()
        {
            Color color;
            int windowArgb;
            string[] names = System.Enum.GetNames( typeof( InputThemeBrush ) );
            // Sizing by the name count works only while InputThemeBrush runs from zero without
            // gaps, because GetBrush and SetBrush index by the numeric value.
            this.brushes = new System.Drawing.Brush[ names.Length ];
            switch (this.visualStyle)
            {
                // As in Office2010Black, DefaultOuter here gets a brush of its own, the shared
                // Brushes.White, instead of reusing the DefaultInner instance the way the other
                // named styles do.
                case VisualStyle.Office2007Black:
                    this.SetBrush(InputThemeBrush.DefaultInner, new SolidBrush(Color.FromArgb(70, 70, 70)));
                    this.SetBrush(InputThemeBrush.DefaultOuter, Brushes.White);
                    // GetBrush reads the slot written two calls earlier, so ComboBoxOption holds
                    // the very same SolidBrush instance as DefaultInner. Placing this call before
                    // the DefaultInner SetBrush would store null instead.
                    this.SetBrush(InputThemeBrush.ComboBoxOption, this.GetBrush(InputThemeBrush.DefaultInner));
                    this.SetBrush(InputThemeBrush.Disabled, new SolidBrush(Color.FromArgb(0xa7, 0xa7, 0xa7)));
                    this.SetBrush(InputThemeBrush.GroupHeader, new SolidBrush(Color.FromArgb(0xeb, 0xeb, 0xeb)));
                    this.SetBrush(InputThemeBrush.MenuGroupHeader, new SolidBrush(Color.FromArgb(0xeb, 0xeb, 0xeb)));
                    // The InputPanel colour uses the four-argument FromArgb with alpha 0xff, so it
                    // is fully opaque, just as the three-argument calls, which always produce
                    // alpha 255.
                    this.SetBrush(InputThemeBrush.InputPanel, new SolidBrush(Color.FromArgb(0xff, 70, 70, 70)));
                    this.SetBrush(InputThemeBrush.InputSeparator, new SolidBrush(Color.FromArgb(0xc5, 0xc5, 0xc5)));
                    this.SetBrush(InputThemeBrush.TextArea, new SolidBrush(Color.FromArgb(0xe8, 0xe8, 0xe8)));
                    this.SetBrush(InputThemeBrush.TextAreaDisabled, new SolidBrush(Color.FromArgb(0xef, 0xef, 0xef)));
                    this.SetBrush(InputThemeBrush.TextAreaHot, Brushes.White);
                    return;

                // Here, and in the Office2007Silver, Office2010Blue, Office2010Silver and Windows7
                // cases, DefaultInner is set first and DefaultOuter and ComboBoxOption are then
                // pointed at that same instance, so all three kinds draw with one brush object.
                case VisualStyle.Office2007Blue:
                    this.SetBrush(InputThemeBrush.DefaultInner, new SolidBrush(Color.FromArgb(0x15, 0x42, 0x8b)));
                    this.SetBrush(InputThemeBrush.DefaultOuter, this.GetBrush(InputThemeBrush.DefaultInner));
                    this.SetBrush(InputThemeBrush.ComboBoxOption, this.GetBrush(InputThemeBrush.DefaultInner));
                    this.SetBrush(InputThemeBrush.Disabled, new SolidBrush(Color.FromArgb(0xa7, 0xa7, 0xa7)));
                    this.SetBrush(InputThemeBrush.GroupHeader, new SolidBrush(Color.FromArgb(0xdd, 0xe7, 0xee)));
                    this.SetBrush(InputThemeBrush.MenuGroupHeader, new SolidBrush(Color.FromArgb(0xdd, 0xe7, 0xee)));
                    this.SetBrush(InputThemeBrush.InputPanel, new SolidBrush(Color.FromArgb(0xff, 0xa4, 0xc3, 0xeb)));
                    this.SetBrush(InputThemeBrush.InputSeparator, new SolidBrush(Color.FromArgb(0x77, 0x93, 0xb9)));
                    this.SetBrush(InputThemeBrush.TextArea, new SolidBrush(Color.FromArgb(0xea, 0xf2, 0xfb)));
                    this.SetBrush(InputThemeBrush.TextAreaDisabled, new SolidBrush(Color.FromArgb(0xef, 0xef, 0xef)));
                    this.SetBrush(InputThemeBrush.TextAreaHot, Brushes.White);
                    return;

                case VisualStyle.Office2007Silver:
                    this.SetBrush(InputThemeBrush.DefaultInner, new SolidBrush(Color.FromArgb(0x4c, 0x53, 0x5c)));
                    this.SetBrush(InputThemeBrush.DefaultOuter, this.GetBrush(InputThemeBrush.DefaultInner));
                    this.SetBrush(InputThemeBrush.ComboBoxOption, this.GetBrush(InputThemeBrush.DefaultInner));
                    this.SetBrush(InputThemeBrush.Disabled, new SolidBrush(Color.FromArgb(0xa7, 0xa7, 0xa7)));
                    this.SetBrush(InputThemeBrush.GroupHeader, new SolidBrush(Color.FromArgb(0xeb, 0xeb, 0xeb)));
                    this.SetBrush(InputThemeBrush.MenuGroupHeader, new SolidBrush(Color.FromArgb(0xeb, 0xeb, 0xeb)));
                    this.SetBrush(InputThemeBrush.InputPanel, new SolidBrush(Color.FromArgb(0xff, 170, 174, 181)));
                    this.SetBrush(InputThemeBrush.InputSeparator, new SolidBrush(Color.FromArgb(0xeb, 0xeb, 0xeb)));
                    this.SetBrush(InputThemeBrush.TextArea, new SolidBrush(Color.FromArgb(0xe8, 0xea, 0xec)));
                    // Office2007Silver is the only named style whose TextAreaDisabled is the
                    // shared Brushes.White, the same brush it uses for TextAreaHot, rather than a
                    // new SolidBrush.
                    this.SetBrush(InputThemeBrush.TextAreaDisabled, Brushes.White);
                    this.SetBrush(InputThemeBrush.TextAreaHot, Brushes.White);
                    return;

                // The dark case: a light DefaultOuter of RGB 226,226,226 against a dark
                // DefaultInner of RGB 30,30,30, and a Disabled brush of RGB 94,94,94, darker than
                // the Disabled brush of any other named style here.
                case VisualStyle.Office2010Black:
                    this.SetBrush(InputThemeBrush.DefaultInner, new SolidBrush(Color.FromArgb(30, 30, 30)));
                    this.SetBrush(InputThemeBrush.DefaultOuter, new SolidBrush(Color.FromArgb(0xe2, 0xe2, 0xe2)));
                    this.SetBrush(InputThemeBrush.ComboBoxOption, this.GetBrush(InputThemeBrush.DefaultInner));
                    this.SetBrush(InputThemeBrush.Disabled, new SolidBrush(Color.FromArgb(0x5e, 0x5e, 0x5e)));
                    this.SetBrush(InputThemeBrush.GroupHeader, new SolidBrush(Color.FromArgb(180, 180, 180)));
                    this.SetBrush(InputThemeBrush.MenuGroupHeader, new SolidBrush(Color.FromArgb(180, 180, 180)));
                    this.SetBrush(InputThemeBrush.InputPanel, new SolidBrush(Color.FromArgb(0xff, 0x8b, 0x8b, 0x8b)));
                    this.SetBrush(InputThemeBrush.InputSeparator, new SolidBrush(Color.FromArgb(0x52, 0x52, 0x52)));
                    this.SetBrush(InputThemeBrush.TextArea, new SolidBrush(Color.FromArgb(0xcc, 0xcc, 0xcc)));
                    this.SetBrush(InputThemeBrush.TextAreaDisabled, new SolidBrush(Color.FromArgb(0xb0, 0xb0, 0xb0)));
                    this.SetBrush(InputThemeBrush.TextAreaHot, Brushes.White);
                    return;

                case VisualStyle.Office2010Blue:
                    this.SetBrush(InputThemeBrush.DefaultInner, new SolidBrush(Color.FromArgb(0x1e, 0x39, 0x5b)));
                    this.SetBrush(InputThemeBrush.DefaultOuter, this.GetBrush(InputThemeBrush.DefaultInner));
                    this.SetBrush(InputThemeBrush.ComboBoxOption, this.GetBrush(InputThemeBrush.DefaultInner));
                    this.SetBrush(InputThemeBrush.Disabled, new SolidBrush(Color.FromArgb(0x87, 0x92, 0x9f)));
                    this.SetBrush(InputThemeBrush.GroupHeader, new SolidBrush(Color.FromArgb(240, 0xf5, 250)));
                    this.SetBrush(InputThemeBrush.MenuGroupHeader, new SolidBrush(Color.FromArgb(240, 0xf5, 250)));
                    this.SetBrush(InputThemeBrush.InputPanel, new SolidBrush(Color.FromArgb(0xff, 0xcf, 0xdd, 0xee)));
                    this.SetBrush(InputThemeBrush.InputSeparator, new SolidBrush(Color.FromArgb(0x91, 0xa6, 0xc2)));
                    this.SetBrush(InputThemeBrush.TextArea, new SolidBrush(Color.FromArgb(0xed, 0xf5, 0xfd)));
                    // TextAreaDisabled has the same RGB values as TextArea in this case but is a
                    // separate SolidBrush, so the two slots hold different objects of equal
                    // colour.
                    this.SetBrush(InputThemeBrush.TextAreaDisabled, new SolidBrush(Color.FromArgb(0xed, 0xf5, 0xfd)));
                    this.SetBrush(InputThemeBrush.TextAreaHot, Brushes.White);
                    return;

                case VisualStyle.Office2010Silver:
                    this.SetBrush(InputThemeBrush.DefaultInner, new SolidBrush(Color.FromArgb(0x3b, 0x3b, 0x3b)));
                    this.SetBrush(InputThemeBrush.DefaultOuter, this.GetBrush(InputThemeBrush.DefaultInner));
                    this.SetBrush(InputThemeBrush.ComboBoxOption, this.GetBrush(InputThemeBrush.DefaultInner));
                    this.SetBrush(InputThemeBrush.Disabled, new SolidBrush(Color.FromArgb(0x98, 0x98, 0x98)));
                    this.SetBrush(InputThemeBrush.GroupHeader, new SolidBrush(Color.FromArgb(0xce, 211, 0xd8)));
                    this.SetBrush(InputThemeBrush.MenuGroupHeader, new SolidBrush(Color.FromArgb(0xce, 211, 0xd8)));
                    this.SetBrush(InputThemeBrush.InputPanel, new SolidBrush(Color.FromArgb(0xff, 0xe9, 0xed, 0xf1)));
                    this.SetBrush(InputThemeBrush.InputSeparator, new SolidBrush(Color.FromArgb(0xbf, 0xc3, 0xc7)));
                    this.SetBrush(InputThemeBrush.TextArea, new SolidBrush(Color.FromArgb(0xfe, 0xfe, 0xfe)));
                    this.SetBrush(InputThemeBrush.TextAreaDisabled, new SolidBrush(Color.FromArgb(0xfa, 250, 250)));
                    this.SetBrush(InputThemeBrush.TextAreaHot, Brushes.White);
                    return;

                // Windows7 gets a full set of its own colours here, even though IsModernStyle
                // reports false for it; only the calendar choices in BuildStyles treat it the same
                // as System.
                case VisualStyle.Windows7:
                    this.SetBrush(InputThemeBrush.DefaultInner, new SolidBrush(Color.FromArgb(30, 0x39, 0x5b)));
                    this.SetBrush(InputThemeBrush.DefaultOuter, this.GetBrush(InputThemeBrush.DefaultInner));
                    this.SetBrush(InputThemeBrush.ComboBoxOption, this.GetBrush(InputThemeBrush.DefaultInner));
                    this.SetBrush(InputThemeBrush.Disabled, new SolidBrush(Color.FromArgb(0x8d, 0x8d, 0x8d)));
                    this.SetBrush(InputThemeBrush.GroupHeader, new SolidBrush(Color.FromArgb(0xe1, 0xe8, 0xed)));
                    this.SetBrush(InputThemeBrush.MenuGroupHeader, new SolidBrush(Color.FromArgb(0xe1, 0xe8, 0xed)));
                    this.SetBrush(InputThemeBrush.InputPanel, new SolidBrush(Color.FromArgb(0xff, 0xc5, 0xcf, 0xdf)));
                    this.SetBrush(InputThemeBrush.InputSeparator, new SolidBrush(Color.FromArgb(0x8a, 0x9c, 0xb8)));
                    this.SetBrush(InputThemeBrush.TextArea, new SolidBrush(Color.FromArgb(0xf3, 0xf7, 0xfc)));
                    this.SetBrush(InputThemeBrush.TextAreaDisabled, new SolidBrush(Color.FromArgb(250, 250, 250)));
                    this.SetBrush(InputThemeBrush.TextAreaHot, Brushes.White);
                    return;

                // Handles System and any VisualStyle without its own case. Text colours follow the
                // system palette, read once here, while the group header, menu group header and
                // separator colours are fixed RGB values.
                default:
                    color = SystemColors.ControlText;
                    // Color.FromArgb(color.ToArgb()) copies the current numeric value of the
                    // system colour into a plain colour, so the brush keeps the colour read when
                    // the theme was built; with the theme kept in cache by ForStyle, later changes
                    // to the system palette do not reach this brush.
                    this.SetBrush(InputThemeBrush.DefaultOuter, new SolidBrush(Color.FromArgb(color.ToArgb())));
                    this.SetBrush(InputThemeBrush.ComboBoxOption, this.GetBrush(InputThemeBrush.DefaultOuter));
                    color = SystemColors.GrayText;
                    this.SetBrush(InputThemeBrush.Disabled, new SolidBrush(Color.FromArgb(color.ToArgb())));
                    this.SetBrush(InputThemeBrush.GroupHeader, new SolidBrush(Color.FromArgb(0xd7, 0xe3, 240)));
                    this.SetBrush(InputThemeBrush.MenuGroupHeader, new SolidBrush(Color.FromArgb(0xee, 240, 0xf6)));
                    this.SetBrush(InputThemeBrush.InputSeparator, new SolidBrush(Color.FromArgb(160, 160, 180)));
                    // ToArgb packs alpha, red, green and blue into one int, and opaque white, all
                    // four bytes 255 or 0xFFFFFFFF, is -1 as a signed int. The test therefore
                    // separates an opaque white system window colour from every other window
                    // colour.
                    color = SystemColors.Window;
                    windowArgb = color.ToArgb();
                    if (windowArgb != -1)
                    {
                        // For any window colour other than opaque white, the panel background
                        // follows that colour, WindowColor records it, and DefaultInner is
                        // Brushes.Black whatever the system text colour is. Example: a window
                        // colour of RGB 240,240,240 makes both InputPanel and WindowColor that
                        // grey.
                        this.WindowColor = Color.FromArgb(windowArgb);
                        this.SetBrush(InputThemeBrush.InputPanel, new SolidBrush(this.WindowColor));
                        this.SetBrush(InputThemeBrush.DefaultInner, Brushes.Black);

                    }
                    else
                    {
                        // With an opaque white window, DefaultInner reuses the DefaultOuter
                        // instance set above, the system control text colour, and the panel
                        // background is fixed to RGB 240,240,240; WindowColor keeps its White
                        // default.
                        this.SetBrush(InputThemeBrush.DefaultInner, this.GetBrush(InputThemeBrush.DefaultOuter));
                        this.SetBrush(InputThemeBrush.InputPanel, new SolidBrush(Color.FromArgb(0xff, 0xf0, 240, 240)));
                    }
                    // All three text area kinds use the shared Brushes.White in this branch,
                    // whatever window colour the system reports.
                    this.SetBrush(InputThemeBrush.TextArea, Brushes.White);
                    this.SetBrush(InputThemeBrush.TextAreaDisabled, Brushes.White);
                    this.SetBrush(InputThemeBrush.TextAreaHot, Brushes.White);
                    return;

            }
        }

        /// <summary>
        /// Indexes the table directly: a kind no branch set returns null, and a value at or beyond
        /// the enum's name count throws IndexOutOfRangeException. Callers get the stored instance
        /// itself, which some kinds share, such as DefaultInner and ComboBoxOption.
        /// </summary>
        internal Brush GetBrush(InputThemeBrush brushKind)
        {
            return this.brushes[ (int) brushKind ];
        }

        /// <summary>
        /// Called only from InitializeBrushes. Setting a kind again replaces just that slot; a slot
        /// that earlier copied the old brush through GetBrush keeps the old instance.
        /// </summary>
        private void SetBrush(InputThemeBrush brushKind, Brush brush)
        {
            this.brushes[ (int) brushKind ]= brush;
        }

        /// <summary>
        /// Returns one fixed string for every visual style; the style's own name is what the
        /// constructor passes to the base Theme.
        /// </summary>
        protected override string GetThemeName()
        {
            return "GaldaZoPanel";
        }
        
        /// <summary>
        /// These are the styles for one GaldaZoPanel, built from a theme that other panels may
        /// share. Each array has one slot per name of its enum and is indexed by the numeric value,
        /// so those enums must be numbered from zero without gaps. Slots stay null until
        /// BuildStyles fills them.
        /// </summary>
        [DefaultMember("Item")]
        internal class ThemeStyleSet
        {
            /// <summary>
            /// The panel this style set is built for; BuildStyles reads its DesignScaleFactor, and
            /// every Scale method forwards to one of its helpers, so one style set serves exactly
            /// one panel.
            /// </summary>
            private GaldaZoPanel owner;
            private InputPanelTheme theme;
            private Style[] coreStyles;
            private Style[] comboBoxStyles;
            private Style[] groupStyles;
            private Style[] menuStyles;
            private Style[] navigatorStyles;
            private Style[] scrollBarStyles;
            private Style[] calendarStyles;
            private Style[] trackBarStyles;
            /// <summary>
            /// Resized copy of theme.separatorImage made by BuildStyles when DesignScaleFactor
            /// differs from 1. This style set creates and disposes it, whereas the theme's own
            /// separator image is shared and is not disposed here.
            /// </summary>
            private Image scaledSeparatorImage;
            /// <summary>
            /// Factor the current copy was made for. It starts at 0, is set to the factor when a
            /// copy is made, and is reset to 1 when a copy is released; BuildStyles compares the
            /// panel's factor against it to decide whether to rebuild the copy.
            /// </summary>
            private float separatorScale;

            /// <summary>
            /// Allocates empty arrays only; every slot stays null until BuildStyles runs, so any
            /// Get...Style call made before that returns null.
            /// </summary>
            internal ThemeStyleSet( GaldaZoPanel owner ,InputPanelTheme theme)
            {
                this.owner= owner;
                this.theme= theme;
                this.coreStyles= new Style[InputPanelTheme.coreStyleCount];
                this.comboBoxStyles= new Style[InputPanelTheme.comboBoxStyleCount];
                this.groupStyles= new Style[InputPanelTheme.groupStyleCount];
                this.menuStyles= new Style[InputPanelTheme.menuStyleCount];
                this.navigatorStyles= new Style[ InputPanelTheme.navigatorStyleCount ];
                this.scrollBarStyles= new Style[ InputPanelTheme.scrollBarStyleCount ];
                this.calendarStyles= new Style[ InputPanelTheme.calendarStyleCount ];
                this.trackBarStyles= new Style[ InputPanelTheme.trackBarStyleCount ];
            }
            
            /// <summary>
            /// Only drops the resized separator. The ItemSeparator style built earlier still refers
            /// to that bitmap, so BuildStyles is the call that replaces the reference. Example:
            /// after a release separatorScale is 1, so a following BuildStyles at factor 1.25 makes
            /// a new copy, while one at factor 1 uses the theme's separator directly.
            /// </summary>
            internal void Refresh()
            {
                this.ReleaseScaledSeparator();
            }
            
            /// <summary>
            /// Does nothing when no copy exists, and then separatorScale stays as it was. So when
            /// the first build runs at a factor of exactly 1, separatorScale remains 0, and later
            /// builds at 1 enter the change test each time without creating anything.
            /// </summary>
            private void ReleaseScaledSeparator()
            {
                if (this.scaledSeparatorImage != null)
                {
                    this.scaledSeparatorImage.Dispose();
                    this.scaledSeparatorImage= null;
                    this.separatorScale= 1f;
                }
            }

            public GaldaZoPanel GetOwner()
            {
                return this.owner;
            }

            public InputPanelTheme GetTheme()
            {
                return this.theme;
            }

            /// <summary>
            /// Each Get and Set pair below casts the kind to int and indexes its array. Set
            /// replaces the stored reference; Get returns the live Style object, so changes made
            /// through it are seen by every other caller of that kind.
            /// </summary>
            internal Style GetCoreStyle( CoreStyles kind )
            {
                return this.coreStyles[ (int) kind ];
            }

            internal void SetCoreStyle(CoreStyles kind, Style style)
            {
                this.coreStyles[ (int) kind ] = style;
            }

            internal Style GetComboBoxStyle( ComboBoxStyles kind )
            {
                return this.comboBoxStyles[ (int) kind ];
            }

            internal void SetComboBoxStyle(ComboBoxStyles kind, Style style)
            {
                this.comboBoxStyles[ (int) kind ] = style;
            }

            internal Style GetGroupStyle( GroupStyles kind )
            {
                return this.groupStyles[ (int) kind ];
            }

            internal void SetGroupStyle(GroupStyles kind, Style style)
            {
                this.groupStyles[ (int) kind ] = style;
            }

            internal Style GetMenuStyle( MenuStyles kind )
            {
                return this.menuStyles[ (int) kind ];
            }

            internal void SetMenuStyle(MenuStyles kind, Style style)
            {
                this.menuStyles[ (int) kind ] = style;
            }

            internal Style GetNavigatorStyle( NavigatorStyles kind )
            {
                return this.navigatorStyles[ (int) kind ];
            }

            internal void SetNavigatorStyle(NavigatorStyles kind, Style style)
            {
                this.navigatorStyles[ (int) kind ] = style;
            }

            internal Style GetScrollBarStyle(ScrollBarStyles kind)
            {
                return this.scrollBarStyles[ (int) kind ];
            }

            internal void SetScrollBarStyle(ScrollBarStyles kind, Style style)
            {
                this.scrollBarStyles[ (int) kind ] = style;
            }

            internal Style GetCalendarStyle( CalendarStyles kind )
            {
                return this.calendarStyles[ (int) kind ];
            }

            internal void SetCalendarStyle(CalendarStyles kind, Style style)
            {
                this.calendarStyles[ (int) kind ] = style;
            }

            internal Style GetTrackBarStyle( TrackBarStyles kind )
            {
                return this.trackBarStyles[ (int) kind ];
            }

            internal void SetTrackBarStyle(TrackBarStyles kind, Style style)
            {
                this.trackBarStyles[ (int) kind ] = style;
            }

            /// <summary>
            /// Reads the owner's FontZoomFactor at the moment of the call rather than a value
            /// captured when the style set was created.
            /// </summary>
            internal float GetFontZoomFactor()
            {
                return this.owner.FontZoomFactor;
            }

            /// <summary>
            /// Each Scale method forwards its arguments to one of the owner's helpers and returns
            /// the result unchanged. BuildStyles obtains every padding, margin, border and child
            /// spacing through them, so the values in a built style reflect the owner's state at
            /// build time and change only when BuildStyles runs again.
            /// </summary>
            internal int ScaleInteger(int value)
            {
                return this.owner.c( value );
            }

            internal Size ScaleSize( int width ,int height)
            {
                return this.owner.a( width, height );
            }

            internal Size ScaleSize(Size size)
            {
                return this.owner.a(size);
            }

            internal Thickness ScaleThickness(int all)
            {
                return this.owner.b( all );
            }

            internal Thickness ScaleThickness(int horizontal, int vertical)
            {
                return this.owner.b( horizontal, vertical );
            }

            internal Thickness ScaleThickness( int left,int top ,int right ,int bottom)
            {
                return this.owner.a( left, top, right, bottom );
            }

            /// <summary>
            /// Unpacks a Padding into left, top, right and bottom and takes the same owner helper
            /// as the four-integer overload above.
            /// </summary>
            internal Thickness ScaleThickness(Padding padding)
            {
                return this.owner.a( padding.Left, padding.Top, padding.Right, padding.Bottom );
            }

            /// <summary>
            /// Creates every style anew on each call and stores the new objects, replacing what the
            /// arrays held. Blocks run by enum: core, combo box, group, menu, navigator, scroll
            /// bar, calendar, track bar. A recurring pattern stores a style first and keeps
            /// changing it through the same reference, attaching Hot, Pressed, HotPressed or
            /// Disabled sub-styles cloned from it before or after its own images are set.
            /// </summary>
            internal void BuildStyles()
            {
                InputPanelTheme theme = this.theme;
                // Read once and reused by every block; they are the theme's own instances, so
                // styles from every style set built on this theme point at the same brush objects.
                Brush innerBrush = theme.GetBrush( InputThemeBrush.DefaultInner );
                Brush outerBrush = theme.GetBrush( InputThemeBrush.DefaultOuter );
                Brush disabledBrush = theme.GetBrush( InputThemeBrush.Disabled );

                // Read once, only to decide whether the menu separator needs a resized copy.
                float designScaleFactor = this.owner.DesignScaleFactor;

                // Worked case: the first build at factor 1.5 finds separatorScale 0, releases
                // nothing, and since 1.5 is more than 1E-05 away from 1 makes a copy and records
                // 1.5. A later build at 1.5 skips this block and reuses the copy. A build at 1
                // releases the copy, resets the scale to 1 and makes no new one.
                if (designScaleFactor != this.separatorScale)
                {
                    this.ReleaseScaledSeparator();
                    if (Math.Abs( designScaleFactor - 1f ) > 1E-05)
                    {
                        // Only the width goes through ScaleInteger; the height stays the image's
                        // own height.
                        Size size = theme.separatorImage.Size;
                        size.Width= this.ScaleInteger( size.Width );
                        // The Bitmap(Image, Size) constructor draws the theme image into a new
                        // bitmap of the given size and leaves theme.separatorImage untouched.
                        this.scaledSeparatorImage = new Bitmap( theme.separatorImage, size );
                        this.separatorScale= designScaleFactor;
                    }
                }
                // Template for text-bearing styles: hotkey prefix shown and no word wrap. It is
                // only ever cloned, never stored, so changes to a clone do not reach it; styles
                // that start from new Style() instead do not get these two settings.
                Style baseStyle = new Style();
                baseStyle.HotkeyPrefix = HotkeyPrefix.Show;
                baseStyle.WordWrap = false;
                // ButtonImageCell is a bare style with no settings at all.
                this.SetCoreStyle( CoreStyles.ButtonImageCell, new Style() );
                Style style = baseStyle.Clone();
                style.HorizontalAlignment = Alignment.Center;
                style.VerticalAlignment = Alignment.Center;
                style.Padding = this.ScaleThickness( 4 );
                style.ChildSpacing = this.ScaleSize( 4, 4 );
                // Stored before its state sub-styles exist. Style is changed in place through its
                // properties, as in style.Disabled.ForeBrush, so the following assignments alter
                // the ButtonInner object the array already holds.
                this.SetCoreStyle( CoreStyles.ButtonInner, style );
                // hot and pressed are cloned before any back image is set and then each gets one
                // toggle button image; Disabled gets the disabled brush and image. The normal
                // toggle image goes on the base style only after the clones are made.
                Style hot = style.Clone();
                Style pressed = style.Clone();
                style.Disabled = style.Clone();
                style.BackImage = theme.toggleButtonNormalImage;
                style.Disabled.ForeBrush = disabledBrush;
                style.Disabled.BackImage = theme.toggleButtonDisabledImage;
                hot.BackImage = theme.toggleButtonHotImage;
                pressed.BackImage = theme.toggleButtonPressedImage;
                style.Hot = hot;
                style.Pressed = pressed;
                // Reassigning the local to a new object ends the work on ButtonInner; the array
                // keeps its reference.
                style = new Style();
                style.Padding = this.ScaleThickness( 0, 0, 0, 1 );
                this.SetCoreStyle( CoreStyles.ButtonTextCell, style );
                style = new Style();
                style.HorizontalAlignment = Alignment.Stretch;
                style.VerticalAlignment = Alignment.Stretch;
                style.Padding = this.ScaleThickness( 2 );
                this.SetCoreStyle( CoreStyles.CheckRadio, style );
                style = new Style();
                style.ImageAlignment = ImageAlignment.CenterCenter;
                style.ImageScaling = ImageScaling.Uniform;
                this.SetCoreStyle( CoreStyles.CheckRadioImage, style );
                style = baseStyle.Clone();
                style.HorizontalAlignment = Alignment.Near;
                style.VerticalAlignment = Alignment.Center;
                style.Padding = this.ScaleThickness( 4, 0, 0, 0 );
                this.SetCoreStyle( CoreStyles.CheckRadioLeft, style );
                style = baseStyle.Clone();
                style.HorizontalAlignment = Alignment.Far;
                style.VerticalAlignment = Alignment.Center;
                style.Padding = this.ScaleThickness( 0, 0, 4, 0 );
                this.SetCoreStyle( CoreStyles.CheckRadioRight, style );
                style = baseStyle.Clone();
                style.HorizontalAlignment = Alignment.Center;
                style.VerticalAlignment = Alignment.Near;
                style.Padding = this.ScaleThickness( 0, 2, 0, 0 );
                this.SetCoreStyle( CoreStyles.CheckRadioTop, style );
                // The date arrow uses the single hot clone for both Hot and Pressed, so both
                // states show the hot-pressed image, and a later change to either sub-style is
                // seen in the other.
                style = new Style();
                style.BackImageScaling = ImageScaling.Uniform;
                this.SetCoreStyle( CoreStyles.DropDownDateArrow, style );
                hot = style.Clone();
                style.Disabled = style.Clone();
                style.Disabled.BackImage = theme.dateArrowDisabledImage;
                style.BackImage = theme.dateArrowNormalImage;
                hot.BackImage = theme.dateArrowHotPressedImage;
                style.Hot = hot;
                style.Pressed = hot;
                style = new Style();
                style.HorizontalAlignment = Alignment.Center;
                style.VerticalAlignment = Alignment.Center;
                style.ChildSpacing = this.ScaleSize( 0, 0 );
                // The hot, pressed and disabled sub-styles of DropDownDateElement are plain clones
                // with no setting changed.
                this.SetCoreStyle( CoreStyles.DropDownDateElement, style );
                hot = style.Clone();
                pressed = style.Clone();
                style.Disabled = style.Clone();
                style.Hot = hot;
                style.Pressed = pressed;
                style = new Style();
                this.SetCoreStyle( CoreStyles.ImageElement, style );
                style = new Style();
                style.ImageAllowFlip = true;
                this.SetCoreStyle( CoreStyles.ImageElementFlip, style );
                style = new Style();
                style.HorizontalAlignment = Alignment.Center;
                style.VerticalAlignment = Alignment.Center;
                this.SetCoreStyle( CoreStyles.ImageCell, style );
                // InnerText draws with DefaultInner and OuterText with DefaultOuter; in the styles
                // where DefaultOuter reuses the DefaultInner instance, both draw with one brush.
                style = baseStyle.Clone();
                style.ForeBrush = innerBrush;
                this.SetCoreStyle( CoreStyles.InnerText, style );
                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = disabledBrush;
                style = baseStyle.Clone();
                style.ChildSpacing = this.ScaleSize( 4, 2 );
                this.SetCoreStyle( CoreStyles.InnerPanel, style );
                style = new Style();
                style.HorizontalAlignment = Alignment.Stretch;
                style.VerticalAlignment = Alignment.Stretch;
                style.Padding = this.ScaleThickness( 2 );
                this.SetCoreStyle( CoreStyles.InputImage, style );
                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = disabledBrush;
                style = baseStyle.Clone();
                style.HorizontalAlignment = Alignment.Stretch;
                style.VerticalAlignment = Alignment.Stretch;
                this.SetCoreStyle( CoreStyles.InputLabel, style );
                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = disabledBrush;
                style = new Style();
                style.HorizontalAlignment = Alignment.Stretch;
                style.VerticalAlignment = Alignment.Stretch;
                // The panel background is the theme's InputPanel brush, and its padding is
                // InputPanelDefaults.DefaultPadding passed through the Padding overload of
                // ScaleThickness.
                style.Padding = this.ScaleThickness( InputPanelDefaults.DefaultPadding );
                style.BackBrush = theme.GetBrush( InputThemeBrush.InputPanel );
                this.SetCoreStyle( CoreStyles.InputPanel, style );
                style = new Style();
                style.BackBrush = theme.GetBrush( InputThemeBrush.InputSeparator );
                this.SetCoreStyle( CoreStyles.InputSeparator, style );
                style = new Style();
                style.HorizontalAlignment = Alignment.Stretch;
                style.VerticalAlignment = Alignment.Stretch;
                this.SetCoreStyle( CoreStyles.OuterElement, style );
                style = new Style();
                style.HorizontalAlignment = Alignment.Stretch;
                style.VerticalAlignment = Alignment.Near;
                this.SetCoreStyle( CoreStyles.TopAlignedElement, style );
                style = new Style();
                style.HorizontalAlignment = Alignment.Stretch;
                style.VerticalAlignment = Alignment.Center;
                this.SetCoreStyle( CoreStyles.CenterAlignedElement, style );
                style = baseStyle.Clone();
                style.ForeBrush = outerBrush;
                this.SetCoreStyle( CoreStyles.OuterText, style );
                style = new Style();
                style.HorizontalAlignment = Alignment.Stretch;
                style.VerticalAlignment = Alignment.Center;
                style.Padding = this.ScaleThickness( 2 );
                this.SetCoreStyle( CoreStyles.ProgressBar, style );
                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = disabledBrush;
                // The frame image goes on ProgressBarElement, while ProgressBarProgress stretches
                // the normal or disabled progress image over its area with ImageScaling.Fill.
                style = new Style();
                style.BackImage = theme.progressBarImage;
                style.Padding = this.ScaleThickness( 2 );
                this.SetCoreStyle( CoreStyles.ProgressBarElement, style );
                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = disabledBrush;
                style = new Style();
                style.BackImageScaling = ImageScaling.Fill;
                this.SetCoreStyle( CoreStyles.ProgressBarProgress, style );
                style.Disabled = style.Clone();
                style.Disabled.BackImage = theme.progressDisabledImage;
                style.Disabled.ForeBrush = disabledBrush;
                style.BackImage = theme.progressNormalImage;
                // Spin arrows get Hot and Disabled sub-styles but no Pressed one; the Disabled
                // clone is taken before the normal image is set and then receives the disabled
                // image.
                style = new Style();
                style.BackImageScaling = ImageScaling.Uniform;
                this.SetCoreStyle( CoreStyles.SpinUpArrow, style );
                hot = style.Clone();
                style.Disabled = style.Clone();
                hot.BackImage = theme.spinUpArrowHotImage;
                style.BackImage = theme.spinUpArrowNormalImage;
                style.Disabled.BackImage = theme.spinUpArrowDisabledImage;
                style.Hot = hot;
                style = new Style();
                style.BackImageScaling = ImageScaling.Uniform;
                this.SetCoreStyle( CoreStyles.SpinDownArrow, style );
                hot = style.Clone();
                style.Disabled = style.Clone();
                hot.BackImage = theme.spinDownArrowHotImage;
                style.BackImage = theme.spinDownArrowNormalImage;
                style.Disabled.BackImage = theme.spinDownArrowDisabledImage;
                style.Hot = hot;
                // The spin buttons only position their content; their hot, pressed and disabled
                // sub-styles are clones with nothing changed and no images.
                style = new Style();
                style.HorizontalAlignment = Alignment.Center;
                style.VerticalAlignment = Alignment.Center;
                this.SetCoreStyle( CoreStyles.SpinUpButton, style );
                hot = style.Clone();
                pressed = style.Clone();
                style.Disabled = style.Clone();
                style.Hot = hot;
                style.Pressed = pressed;
                style = new Style();
                style.HorizontalAlignment = Alignment.Center;
                style.VerticalAlignment = Alignment.Center;
                this.SetCoreStyle( CoreStyles.SpinDownButton, style );
                hot = style.Clone();
                pressed = style.Clone();
                style.Disabled = style.Clone();
                style.Hot = hot;
                style.Pressed = pressed;
                // A text box draws a stretched frame image over a background brush: normal uses
                // textBoxNormalImage with TextArea, Hot swaps in the active image with
                // TextAreaHot, and Disabled uses the disabled image, TextAreaDisabled and the
                // disabled fore brush.
                style = baseStyle.Clone();
                style.Padding = this.ScaleThickness( 4, 4, 3, 5 );
                style.BackImageScaling = ImageScaling.Fill;
                style.BackImage = theme.textBoxNormalImage;
                style.ForeBrush = innerBrush;
                style.BackBrush = theme.GetBrush( InputThemeBrush.TextArea );
                this.SetCoreStyle( CoreStyles.TextBoxElement, style );
                hot = style.Clone();
                hot.BackImage = theme.textBoxActiveImage;
                hot.BackBrush = theme.GetBrush( InputThemeBrush.TextAreaHot );
                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = disabledBrush;
                style.Disabled.BackImage = theme.textBoxDisabledImage;
                style.Disabled.BackBrush = theme.GetBrush( InputThemeBrush.TextAreaDisabled );
                style.Hot = hot;
                // Same brushes as TextBoxElement but no frame image, with padding 2,2,1,2; the
                // frame for up-down boxes is carried by UpDownTextBox below.
                style = baseStyle.Clone();
                style.ForeBrush = innerBrush;
                style.Padding = this.ScaleThickness( 2, 2, 1, 2 );
                style.BackBrush = theme.GetBrush( InputThemeBrush.TextArea );
                this.SetCoreStyle( CoreStyles.UpDownTextBoxElement, style );
                hot = style.Clone();
                hot.BackBrush = theme.GetBrush( InputThemeBrush.TextAreaHot );
                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = disabledBrush;
                style.Disabled.BackBrush = theme.GetBrush( InputThemeBrush.TextAreaDisabled );
                style.Hot = hot;
                // The NoUpDown variant is a clone of the element just stored, registered under its
                // own kind and given a bottom padding of 3 instead of 2. The same value is
                // assigned to its Hot and Disabled sub-styles, so all three states of this variant
                // carry it.
                style = style.Clone();
                this.SetCoreStyle( CoreStyles.UpDownTextBoxElementNoUpDown, style );
                style.Padding = this.ScaleThickness( 2, 2, 1, 3 );
                style.Hot.Padding = style.Padding;
                style.Disabled.Padding = style.Padding;
                // The outer up-down box carries the frame images and stretches to fill its cell;
                // the element inside has only brushes.
                style = baseStyle.Clone();
                style.Padding = this.ScaleThickness( 2 );
                style.HorizontalAlignment = Alignment.Stretch;
                style.VerticalAlignment = Alignment.Stretch;
                style.BackImageScaling = ImageScaling.Fill;
                style.BackImage = theme.textBoxNormalImage;
                style.BackBrush = theme.GetBrush( InputThemeBrush.TextArea );
                this.SetCoreStyle( CoreStyles.UpDownTextBox, style );
                hot = style.Clone();
                hot.BackImage = theme.textBoxActiveImage;
                hot.BackBrush = theme.GetBrush( InputThemeBrush.TextAreaHot );
                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = disabledBrush;
                style.Disabled.BackImage = theme.textBoxDisabledImage;
                style.Disabled.BackBrush = theme.GetBrush( InputThemeBrush.TextAreaDisabled );
                style.Hot = hot;
                // The combo text area has the text area brushes but no frame image, and a right
                // padding of 2 where TextBoxElement uses 3.
                style = baseStyle.Clone();
                style.Padding = this.ScaleThickness( 4, 4, 2, 5 );
                style.BackImageScaling = ImageScaling.Fill;
                style.ForeBrush = innerBrush;
                style.BackBrush = theme.GetBrush( InputThemeBrush.TextArea );
                this.SetComboBoxStyle( ComboBoxStyles.TextArea, style );
                hot = style.Clone();
                hot.BackBrush = theme.GetBrush( InputThemeBrush.TextAreaHot );
                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = disabledBrush;
                style.Disabled.BackBrush = theme.GetBrush( InputThemeBrush.TextAreaDisabled );
                style.Hot = hot;
                style = baseStyle.Clone();
                style.VerticalAlignment = Alignment.Center;
                style.HorizontalAlignment = Alignment.Stretch;
                style.Padding = this.ScaleThickness( 4, 0, 1, 0 );
                this.SetComboBoxStyle( ComboBoxStyles.TextCell, style );
                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = disabledBrush;
                style = new Style();
                style.VerticalAlignment = Alignment.Stretch;
                style.Padding = this.ScaleThickness( 1, 4, 0, 4 );
                style.ChildSpacing = this.ScaleSize( 0, 0 );
                this.SetComboBoxStyle( ComboBoxStyles.DockPanel, style );
                // As with the date arrow, Hot and Pressed are one shared clone; its image here is
                // comboBoxArrowHotPressedImage rather than the dropDownArrowHotPressedImage used
                // by the menu arrow.
                style = new Style();
                style.BackImageScaling = ImageScaling.Uniform;
                this.SetComboBoxStyle( ComboBoxStyles.DropDownArrow, style );
                hot = style.Clone();
                style.Disabled = style.Clone();
                style.Disabled.BackImage = theme.dropDownArrowDisabledImage;
                style.BackImage = theme.dropDownArrowNormalImage;
                hot.BackImage = theme.comboBoxArrowHotPressedImage;
                style.Hot = hot;
                style.Pressed = hot;
                style = new Style();
                style.HorizontalAlignment = Alignment.Center;
                style.VerticalAlignment = Alignment.Center;
                this.SetComboBoxStyle( ComboBoxStyles.DropDownCell, style );
                style = new Style();
                style.HorizontalAlignment = Alignment.Stretch;
                style.VerticalAlignment = Alignment.Stretch;
                style.ChildSpacing = this.ScaleSize( 0, 0 );
                this.SetComboBoxStyle( ComboBoxStyles.DropDownEditable, style );
                hot = style.Clone();
                pressed = style.Clone();
                style.Disabled = style.Clone();
                style.Hot = hot;
                style.Pressed = pressed;
                // A non-editable drop-down shows toggle button images in all four states, while
                // the editable variant above gets none.
                style = new Style();
                style.HorizontalAlignment = Alignment.Stretch;
                style.VerticalAlignment = Alignment.Stretch;
                style.ChildSpacing = this.ScaleSize( 0, 0 );
                this.SetComboBoxStyle( ComboBoxStyles.DropDownNotEditable, style );
                hot = style.Clone();
                hot.BackImage = theme.toggleButtonHotImage;
                pressed = style.Clone();
                pressed.BackImage = theme.toggleButtonPressedImage;
                style.Disabled = style.Clone();
                style.Disabled.BackImage = theme.toggleButtonDisabledImage;
                style.BackImage = theme.toggleButtonNormalImage;
                style.Hot = hot;
                style.Pressed = pressed;
                // The Hot and Disabled clones are made while ForeBrush is still DefaultInner; only
                // then is the base switched to ComboBoxOption. Disabled's brush is replaced
                // anyway. In the named styles ComboBoxOption is the DefaultInner instance; in the
                // default branch it is DefaultOuter, which can differ from DefaultInner's
                // Brushes.Black.
                style = baseStyle.Clone();
                style.ForeBrush = innerBrush;
                style.HorizontalAlignment = Alignment.Stretch;
                style.VerticalAlignment = Alignment.Stretch;
                style.Padding = this.ScaleThickness( 0, 0, 2, 0 );
                this.SetComboBoxStyle( ComboBoxStyles.OptionElement, style );
                hot = style.Clone();
                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = disabledBrush;
                hot.BackImage = theme.optionHotImage;
                style.Hot = hot;
                style.Pressed = hot;
                style.ForeBrush = theme.GetBrush( InputThemeBrush.ComboBoxOption );
                style = baseStyle.Clone();
                style.HorizontalAlignment = Alignment.Near;
                style.VerticalAlignment = Alignment.Near;
                style.Padding = this.ScaleThickness( 5, 3, 4, 4 );
                this.SetComboBoxStyle( ComboBoxStyles.OptionTextCell, style );
                // HotkeyPrefix.None makes an ampersand in option text draw as written instead of
                // marking a hotkey, unlike the baseStyle template.
                style = new Style();
                style.WordWrap = false;
                style.HotkeyPrefix = HotkeyPrefix.None;
                this.SetComboBoxStyle( ComboBoxStyles.OptionText, style );
                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = disabledBrush;
                style = new Style();
                style.HorizontalAlignment = Alignment.Stretch;
                style.VerticalAlignment = Alignment.Stretch;
                this.SetComboBoxStyle( ComboBoxStyles.OptionOuter, style );
                // The grip panels use Cursors.SizeNS, the vertical resize cursor, and sit
                // top-centre in their area; the bottom panel has a top padding of 4 and the top
                // panel 2.
                style = new Style();
                style.BackImage = theme.gripHandleImage;
                this.SetComboBoxStyle( ComboBoxStyles.GripHandle, style );
                style = new Style();
                style.HorizontalAlignment = Alignment.Center;
                style.VerticalAlignment = Alignment.Near;
                style.Padding = this.ScaleThickness( 0, 4, 0, 0 );
                style.BackImage = theme.gripPanelBottomImage;
                style.Cursor = Cursors.SizeNS;
                this.SetComboBoxStyle( ComboBoxStyles.GripPanel, style );
                style = new Style();
                style.HorizontalAlignment = Alignment.Center;
                style.VerticalAlignment = Alignment.Near;
                style.Padding = this.ScaleThickness( 0, 2, 0, 0 );
                style.BackImage = theme.gripPanelTopImage;
                style.Cursor = Cursors.SizeNS;
                this.SetComboBoxStyle( ComboBoxStyles.GripTopPanel, style );
                style = new Style();
                style.HorizontalAlignment = Alignment.Stretch;
                this.SetComboBoxStyle( ComboBoxStyles.Pane, style );
                // Group styles start from new Style(), so only TextCell, cloned from baseStyle,
                // carries the hotkey and no-wrap settings; the collapse and image cells just add a
                // disabled fore brush.
                style = new Style();
                style.ImageScaling = ImageScaling.Uniform;
                this.SetGroupStyle( GroupStyles.CollapseElement, style );
                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = disabledBrush;
                style = new Style();
                style.VerticalAlignment = Alignment.Center;
                this.SetGroupStyle( GroupStyles.CollapseCell, style );
                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = disabledBrush;
                // GroupHeader stretches the group header image over the GroupHeader brush;
                // MenuGroupHeader below does the same with its own image and brush and a side
                // padding of 4 instead of 5.
                style = new Style();
                style.BackImage = theme.groupHeaderImage;
                style.BackImageScaling = ImageScaling.Fill;
                style.Padding = this.ScaleThickness( 5, 0, 5, 1 );
                style.HorizontalAlignment = Alignment.Near;
                style.VerticalAlignment = Alignment.Center;
                style.BackBrush = theme.GetBrush( InputThemeBrush.GroupHeader );
                this.SetGroupStyle( GroupStyles.GroupHeader, style );
                style = new Style();
                style.Padding = this.ScaleThickness( 0, 2 );
                this.SetGroupStyle( GroupStyles.ImageCell, style );
                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = disabledBrush;
                style = new Style();
                style.Padding = this.ScaleThickness( 5, 2, 0, 2 );
                this.SetGroupStyle( GroupStyles.ImageCellCollapsible, style );
                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = disabledBrush;
                style = new Style();
                style.BackImage = theme.menuGroupHeaderImage;
                style.BackImageScaling = ImageScaling.Fill;
                style.Padding = this.ScaleThickness( 4, 0, 4, 1 );
                style.HorizontalAlignment = Alignment.Near;
                style.VerticalAlignment = Alignment.Center;
                style.BackBrush = theme.GetBrush( InputThemeBrush.MenuGroupHeader );
                this.SetGroupStyle( GroupStyles.MenuGroupHeader, style );
                style = baseStyle.Clone();
                style.VerticalAlignment = Alignment.Center;
                style.HorizontalAlignment = Alignment.Near;
                style.Padding = this.ScaleThickness( 5, 2, 5, 3 );
                this.SetGroupStyle( GroupStyles.TextCell, style );
                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = disabledBrush;
                // Menu styles start here; the menu text element hides hotkey prefixes, while the
                // text cell around it is cloned from baseStyle and shows them.
                style = new Style();
                style.VerticalAlignment = Alignment.Center;
                style.Padding = this.ScaleThickness( 3, 0, 1, 0 );
                this.SetMenuStyle( MenuStyles.ImageCell, style );
                style = new Style();
                style.ForeBrush = innerBrush;
                style.HotkeyPrefix = HotkeyPrefix.None;
                style.WordWrap = false;
                this.SetMenuStyle( MenuStyles.TextElement, style );
                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = disabledBrush;
                style = baseStyle.Clone();
                style.VerticalAlignment = Alignment.Center;
                style.Padding = this.ScaleThickness( 3, 0, 1, 1 );
                this.SetMenuStyle( MenuStyles.TextCell, style );
                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = disabledBrush;
                style = new Style();
                style.BackImageScaling = ImageScaling.Uniform;
                this.SetMenuStyle( MenuStyles.DropDownArrow, style );
                hot = style.Clone();
                style.Disabled = style.Clone();
                style.Disabled.BackImage = theme.dropDownArrowDisabledImage;
                style.BackImage = theme.dropDownArrowNormalImage;
                hot.BackImage = theme.dropDownArrowHotPressedImage;
                style.Hot = hot;
                style.Pressed = hot;
                // The menu drop-down element uses the same four toggle button images as the
                // non-editable combo drop-down.
                style = new Style();
                style.HorizontalAlignment = Alignment.Stretch;
                style.VerticalAlignment = Alignment.Stretch;
                this.SetMenuStyle( MenuStyles.DropDownElement, style );
                hot = style.Clone();
                hot.BackImage = theme.toggleButtonHotImage;
                pressed = style.Clone();
                pressed.BackImage = theme.toggleButtonPressedImage;
                style.Disabled = style.Clone();
                style.Disabled.BackImage = theme.toggleButtonDisabledImage;
                style.BackImage = theme.toggleButtonNormalImage;
                style.Hot = hot;
                style.Pressed = pressed;
                style = new Style();
                style.VerticalAlignment = Alignment.Stretch;
                style.Padding = this.ScaleThickness( 1, 4, 0, 4 );
                style.ChildSpacing = this.ScaleSize( 0, 0 );
                this.SetMenuStyle( MenuStyles.DockPanel, style );
                style = baseStyle.Clone();
                style.HorizontalAlignment = Alignment.Stretch;
                style.VerticalAlignment = Alignment.Stretch;
                this.SetMenuStyle( MenuStyles.ItemInner, style );
                hot = style.Clone();
                hot.BackImage = theme.toggleButtonHotImage;
                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = disabledBrush;
                style.Hot = hot;
                // Image cells centre both image and back image and do not scale the back image.
                // The hot and pressed clones are taken before imageCellNormalImage is set and
                // Disabled after it, so only the base and Disabled start from that image.
                style = new Style();
                style.Padding = this.ScaleThickness( 4, 4, 3, 4 );
                style.ImageAlignment = ImageAlignment.CenterCenter;
                style.BackImageAlignment = ImageAlignment.CenterCenter;
                style.BackImageScaling = ImageScaling.None;
                this.SetMenuStyle( MenuStyles.ItemImageCell, style );
                hot = style.Clone();
                pressed = style.Clone();
                style.BackImage = theme.imageCellNormalImage;
                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = disabledBrush;
                style.Hot = hot;
                style.Pressed = pressed;
                // ToggleButtonImageCell adds a HotPressed state. Pressed and hot-pressed get their
                // own images; Disabled is cloned before the normal image is set and then gets the
                // pressed-disabled image and disabled brush.
                style = new Style();
                style.Padding = this.ScaleThickness( 4, 4, 3, 4 );
                style.ImageAlignment = ImageAlignment.CenterCenter;
                style.BackImageAlignment = ImageAlignment.CenterCenter;
                style.BackImageScaling = ImageScaling.None;
                this.SetMenuStyle( MenuStyles.ToggleButtonImageCell, style );
                hot = style.Clone();
                pressed = style.Clone();
                Style hotPressed = style.Clone();
                pressed.BackImage = theme.pressedImageCellImage;
                hotPressed.BackImage = theme.pressedHotImageCellImage;
                style.Disabled = style.Clone();
                style.BackImage = theme.imageCellNormalImage;
                style.Disabled.BackImage = theme.pressedDisabledImageCellImage;
                style.Disabled.ForeBrush = disabledBrush;
                style.Hot = hot;
                style.Pressed = pressed;
                style.HotPressed = hotPressed;
                // The NoImage and RtlNoImage variants repeat this construction, each with the
                // pressed, hot-pressed and disabled images loaded from the matching ImageSellaRex
                // values.
                style = new Style();
                style.Padding = this.ScaleThickness( 4, 4, 3, 4 );
                style.ImageAlignment = ImageAlignment.CenterCenter;
                style.BackImageAlignment = ImageAlignment.CenterCenter;
                style.BackImageScaling = ImageScaling.None;
                this.SetMenuStyle( MenuStyles.ToggleButtonNoImageCell, style );
                hot = style.Clone();
                pressed = style.Clone();
                hotPressed = style.Clone();
                pressed.BackImage = theme.pressedNoImageCellImage;
                hotPressed.BackImage = theme.pressedHotNoImageCellImage;
                style.Disabled = style.Clone();
                style.BackImage = theme.imageCellNormalImage;
                style.Disabled.BackImage = theme.pressedDisabledNoImageCellImage;
                style.Disabled.ForeBrush = disabledBrush;
                style.Hot = hot;
                style.Pressed = pressed;
                style.HotPressed = hotPressed;
                style = new Style();
                style.Padding = this.ScaleThickness( 4, 4, 3, 4 );
                style.ImageAlignment = ImageAlignment.CenterCenter;
                style.BackImageAlignment = ImageAlignment.CenterCenter;
                style.BackImageScaling = ImageScaling.None;
                this.SetMenuStyle( MenuStyles.ToggleButtonRtlNoImageCell, style );
                hot = style.Clone();
                pressed = style.Clone();
                hotPressed = style.Clone();
                pressed.BackImage = theme.pressedRtlNoImageCellImage;
                hotPressed.BackImage = theme.pressedRtlHotNoImageCellImage;
                style.Disabled = style.Clone();
                style.BackImage = theme.imageCellNormalImage;
                style.Disabled.BackImage = theme.pressedRtlDisabledNoImageCellImage;
                style.Disabled.ForeBrush = disabledBrush;
                style.Hot = hot;
                style.Pressed = pressed;
                style.HotPressed = hotPressed;
                style = new Style();
                style.ImageAlignment = ImageAlignment.CenterCenter;
                this.SetMenuStyle( MenuStyles.ItemImage, style );
                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = disabledBrush;
                style = new Style();
                style.HorizontalAlignment = Alignment.Near;
                style.VerticalAlignment = Alignment.Center;
                style.Padding = this.ScaleThickness( 8, 0 );
                style.HotkeyPrefix = HotkeyPrefix.Show;
                style.WordWrap = false;
                this.SetMenuStyle( MenuStyles.ItemTextCell, style );
                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = disabledBrush;
                style = new Style();
                style.HorizontalAlignment = Alignment.Near;
                style.VerticalAlignment = Alignment.Center;
                style.Padding = this.ScaleThickness( 4, 0, 8, 0 );
                this.SetMenuStyle( MenuStyles.ItemArrowCell, style );
                style = new Style();
                style.BackImageScaling = ImageScaling.Uniform;
                this.SetMenuStyle( MenuStyles.ArrowElement, style );
                style.Disabled = style.Clone();
                style.Disabled.BackImage = theme.subMenuArrowDisabledImage;
                style.BackImage = theme.subMenuArrowNormalImage;
                style = new Style();
                // Uses the resized copy when the change test above made one, otherwise the theme's
                // shared separator; this is the only style that reads scaledSeparatorImage.
                style.BackImage = this.scaledSeparatorImage ?? theme.separatorImage;
                this.SetMenuStyle( MenuStyles.ItemSeparator, style );
                style = new Style();
                style.VerticalAlignment = Alignment.Stretch;
                style.ChildSpacing = this.ScaleSize( 0, 0 );
                this.SetMenuStyle( MenuStyles.SplitDockPanel, style );
                // SplitButton and SplitDropDown get hot and pressed images and a disabled brush;
                // SplitOuter wraps them with outer images for the normal, light-hot and disabled
                // states.
                style = baseStyle.Clone();
                style.HorizontalAlignment = Alignment.Near;
                style.VerticalAlignment = Alignment.Stretch;
                style.Padding = this.ScaleThickness( 1, 4, 2, 4 );
                this.SetMenuStyle( MenuStyles.SplitButton, style );
                hot = style.Clone();
                pressed = style.Clone();
                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = disabledBrush;
                hot.BackImage = theme.splitButtonHotImage;
                pressed.BackImage = theme.splitButtonPressedImage;
                style.Hot = hot;
                style.Pressed = pressed;
                style = new Style();
                style.HorizontalAlignment = Alignment.Near;
                style.VerticalAlignment = Alignment.Center;
                style.Padding = this.ScaleThickness( 3, 4, 5, 4 );
                this.SetMenuStyle( MenuStyles.SplitDropDown, style );
                hot = style.Clone();
                pressed = style.Clone();
                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = disabledBrush;
                hot.BackImage = theme.splitDropDownHotImage;
                pressed.BackImage = theme.splitDropDownPressedImage;
                style.Hot = hot;
                style.Pressed = pressed;
                style = new Style();
                style.HorizontalAlignment = Alignment.Stretch;
                style.VerticalAlignment = Alignment.Stretch;
                this.SetMenuStyle( MenuStyles.SplitOuter, style );
                hot = style.Clone();
                hot.BackImage = theme.splitOuterLightHotImage;
                style.Disabled = style.Clone();
                style.Disabled.BackImage = theme.splitOuterDisabledImage;
                style.BackImage = theme.splitOuterNormalImage;
                style.Hot = hot;
                // The menu-item split variants have only Hot images; ItemSplitOuter below gets
                // just a Hot sub-style with the hot-menu image and no disabled or normal image.
                style = baseStyle.Clone();
                style.HorizontalAlignment = Alignment.Near;
                style.VerticalAlignment = Alignment.Stretch;
                this.SetMenuStyle( MenuStyles.ItemSplitButton, style );
                hot = style.Clone();
                hot.BackImage = theme.splitButtonHotImage;
                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = disabledBrush;
                style.Hot = hot;
                style = baseStyle.Clone();
                style.HorizontalAlignment = Alignment.Near;
                style.VerticalAlignment = Alignment.Center;
                style.Padding = this.ScaleThickness( 6, 0, 8, 0 );
                this.SetMenuStyle( MenuStyles.ItemSplitDropDown, style );
                hot = style.Clone();
                hot.BackImage = theme.splitDropDownHotImage;
                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = disabledBrush;
                style.Hot = hot;
                style = new Style();
                style.HorizontalAlignment = Alignment.Stretch;
                style.VerticalAlignment = Alignment.Stretch;
                this.SetMenuStyle( MenuStyles.ItemSplitOuter, style );
                style.Hot = style.Clone();
                style.Hot.BackImage = theme.splitOuterHotMenuImage;
                style = new Style();
                style.HorizontalAlignment = Alignment.Stretch;
                this.SetMenuStyle( MenuStyles.Pane, style );
                style = new Style();
                style.HorizontalAlignment = Alignment.Stretch;
                style.VerticalAlignment = Alignment.Near;
                this.SetMenuStyle( MenuStyles.ScrollableStackV, style );
                // The stack scroll button's Pressed sub-style is given the very same image as Hot,
                // read back through hot.BackImage.
                style = new Style();
                style.HorizontalAlignment = Alignment.Center;
                style.VerticalAlignment = Alignment.Center;
                this.SetMenuStyle( MenuStyles.StackScrollButton, style );
                hot = style.Clone();
                pressed = style.Clone();
                style.BackImage = theme.stackScrollButtonNormalImage;
                hot.BackImage = theme.stackScrollButtonHotImage;
                pressed.BackImage = hot.BackImage;
                style.Hot = hot;
                style.Pressed = pressed;
                style = new Style();
                style.BackImage = theme.stackScrollArrowNearImage;
                style.BackImageScaling = ImageScaling.Uniform;
                this.SetMenuStyle( MenuStyles.StackScrollArrowVPrev, style );
                style = new Style();
                // Only the next arrow gets a top margin of 1; the previous arrow has none.
                style.Margins = this.ScaleThickness( 0, 1, 0, 0 );
                style.BackImage = theme.stackScrollArrowFarImage;
                style.BackImageScaling = ImageScaling.Uniform;
                this.SetMenuStyle( MenuStyles.StackScrollArrowVNext, style );
                // The menu grip panels mirror the combo box grips but with top paddings of 2 and 1
                // instead of 4 and 2.
                style = new Style();
                style.HorizontalAlignment = Alignment.Center;
                style.VerticalAlignment = Alignment.Near;
                style.Padding = this.ScaleThickness( 0, 2, 0, 0 );
                style.BackImage = theme.gripPanelBottomImage;
                style.Cursor = Cursors.SizeNS;
                this.SetMenuStyle( MenuStyles.MenuGripPanel, style );
                style = new Style();
                style.HorizontalAlignment = Alignment.Center;
                style.VerticalAlignment = Alignment.Near;
                style.Padding = this.ScaleThickness( 0, 1, 0, 0 );
                style.BackImage = theme.gripPanelTopImage;
                style.Cursor = Cursors.SizeNS;
                this.SetMenuStyle( MenuStyles.MenuGripTopPanel, style );
                style = new Style();
                style.BackImage = theme.gripHandleImage;
                style.BackImageScaling = ImageScaling.Uniform;
                this.SetMenuStyle( MenuStyles.MenuGripHandle, style );

                /* navigator */
                style = new Style();
                // Navigator Button uses the single toolbar images for all four states and is the
                // base for the three positional variants.
                style.Padding = this.ScaleThickness( 4 );
                style.HorizontalAlignment = Alignment.Center;
                style.VerticalAlignment = Alignment.Center;
                this.SetNavigatorStyle( NavigatorStyles.Button, style );
                hot = style.Clone();
                hot.BackImage = theme.toolBarSingleHotImage;
                pressed = style.Clone();
                pressed.BackImage = theme.toolBarSinglePressedImage;
                style.Disabled = style.Clone();
                style.Disabled.ForeBrush = disabledBrush;
                style.Disabled.BackImage = theme.toolBarSingleDisabledImage;
                style.BackImage = theme.toolBarSingleNormalImage;
                style.Hot = hot;
                style.Pressed = pressed;
                // ButtonCenter, ButtonLeft and ButtonRight are each cloned from the style stored
                // just before, so all inherit Button's padding and alignment; each then assigns
                // the middle, first or last images to its own BackImage and to the Disabled, Hot
                // and Pressed sub-styles it reaches.
                style = style.Clone();
                style.BackImage = theme.toolBarMiddleNormalImage;
                style.Disabled.BackImage = theme.toolBarMiddleDisabledImage;
                style.Hot.BackImage = theme.toolBarMiddleHotImage;
                style.Pressed.BackImage = theme.toolBarMiddlePressedImage;
                this.SetNavigatorStyle( NavigatorStyles.ButtonCenter, style );
                style = style.Clone();
                style.BackImage = theme.toolBarFirstNormalImage;
                style.Disabled.BackImage = theme.toolBarFirstDisabledImage;
                style.Hot.BackImage = theme.toolBarFirstHotImage;
                style.Pressed.BackImage = theme.toolBarFirstPressedImage;
                this.SetNavigatorStyle( NavigatorStyles.ButtonLeft, style );
                style = style.Clone();
                style.BackImage = theme.toolBarLastNormalImage;
                style.Disabled.BackImage = theme.toolBarLastDisabledImage;
                style.Hot.BackImage = theme.toolBarLastHotImage;
                style.Pressed.BackImage = theme.toolBarLastPressedImage;
                this.SetNavigatorStyle( NavigatorStyles.ButtonRight, style );
                style = new Style();
                style.HorizontalAlignment = Alignment.Stretch;
                style.VerticalAlignment = Alignment.Near;
                this.SetNavigatorStyle( NavigatorStyles.Navigator, style );
                style = new Style();
                style.HorizontalAlignment = Alignment.Stretch;
                style.VerticalAlignment = Alignment.Center;
                this.SetNavigatorStyle( NavigatorStyles.CenterPanel, style );

                /* scroll bar */
                style = new Style();
                // All four arrows centre their image and scale it uniformly; right and down add a
                // back-image padding and a padding of 1 on their left or top side respectively.
                style.BackImageAlignment = ImageAlignment.CenterCenter;
                style.BackImageScaling = ImageScaling.Uniform;
                this.SetScrollBarStyle( ScrollBarStyles.ArrowLeft, style );
                style.Disabled = style.Clone();
                style.Disabled.BackImage = theme.arrowLeftDisabledImage;
                style.BackImage = theme.arrowLeftNormalImage;
                style = new Style();
                style.BackImageAlignment = ImageAlignment.CenterCenter;
                style.BackImageScaling = ImageScaling.Uniform;
                style.BackImagePadding = this.ScaleThickness( 1, 0, 0, 0 );
                style.Padding = this.ScaleThickness( 1, 0, 0, 0 );
                this.SetScrollBarStyle( ScrollBarStyles.ArrowRight, style );
                style.Disabled = style.Clone();
                style.Disabled.BackImage = theme.arrowRightDisabledImage;
                style.BackImage = theme.arrowRightNormalImage;
                style = new Style();
                style.BackImageAlignment = ImageAlignment.CenterCenter;
                style.BackImageScaling = ImageScaling.Uniform;
                this.SetScrollBarStyle( ScrollBarStyles.ArrowUp, style );
                style.Disabled = style.Clone();
                style.Disabled.BackImage = theme.arrowUpDisabledImage;
                style.BackImage = theme.arrowUpNormalImage;
                style = new Style();
                style.BackImageAlignment = ImageAlignment.CenterCenter;
                style.BackImageScaling = ImageScaling.Uniform;
                style.BackImagePadding = this.ScaleThickness( 0, 1, 0, 0 );
                style.Padding = this.ScaleThickness( 0, 1, 0, 0 );
                this.SetScrollBarStyle( ScrollBarStyles.ArrowDown, style );
                style.Disabled = style.Clone();
                style.Disabled.BackImage = theme.arrowDownDisabledImage;
                style.BackImage = theme.arrowDownNormalImage;
                // Here Disabled is a separate clone attached at the end instead of being cloned in
                // place. The normal image is the Alternate one and the hot, pressed and disabled
                // images are the horizontal ones; VScrollButton repeats this with the plain and
                // vertical images.
                style = new Style();
                style.HorizontalAlignment = Alignment.Center;
                style.VerticalAlignment = Alignment.Center;
                this.SetScrollBarStyle( ScrollBarStyles.HScrollButton, style );
                hot = style.Clone();
                pressed = style.Clone();
                Style disabled = style.Clone();
                style.BackImage = theme.scrollButtonNormalAlternateImage;
                hot.BackImage = theme.hScrollButtonHotImage;
                pressed.BackImage = theme.hScrollButtonPressedImage;
                disabled.BackImage = theme.hScrollButtonDisabledImage;
                style.Hot = hot;
                style.Pressed = pressed;
                style.Disabled = disabled;
                style = new Style();
                style.HorizontalAlignment = Alignment.Center;
                style.VerticalAlignment = Alignment.Center;
                this.SetScrollBarStyle( ScrollBarStyles.VScrollButton, style );
                hot = style.Clone();
                pressed = style.Clone();
                disabled = style.Clone();
                style.BackImage = theme.scrollButtonNormalImage;
                hot.BackImage = theme.vScrollButtonHotImage;
                pressed.BackImage = theme.vScrollButtonPressedImage;
                disabled.BackImage = theme.vScrollButtonDisabledImage;
                style.Hot = hot;
                style.Pressed = pressed;
                style.Disabled = disabled;
                // Scroll track pages have only a Pressed sub-style, with no hot or disabled
                // images.
                style = new Style();
                this.SetScrollBarStyle( ScrollBarStyles.HScrollPage, style );
                style.Pressed = style.Clone();
                style.Pressed.BackImage = theme.hScrollPagePressedImage;
                style.BackImage = theme.hScrollPageNormalImage;
                style = new Style();
                this.SetScrollBarStyle( ScrollBarStyles.VScrollPage, style );
                style.Pressed = style.Clone();
                style.Pressed.BackImage = theme.vScrollPagePressedImage;
                style.BackImage = theme.vScrollPageNormalImage;
                style = new Style();
                style.ImageAlignment = ImageAlignment.CenterCenter;
                this.SetScrollBarStyle( ScrollBarStyles.HScrollThumb, style );
                hot = style.Clone();
                pressed = style.Clone();
                style.Disabled = style.Clone();
                style.BackImage = theme.scrollThumbNormalAlternateImage;
                hot.BackImage = theme.hScrollThumbHotImage;
                pressed.BackImage = theme.hScrollThumbPressedImage;
                style.Disabled.BackImage = theme.hScrollThumbDisabledImage;
                style.Hot = hot;
                style.Pressed = pressed;
                style = new Style();
                style.ImageAlignment = ImageAlignment.CenterCenter;
                // Only the vertical thumb turns back-image flipping off; the horizontal thumb
                // keeps whatever Style uses by default.
                style.BackImageAllowFlip = false;
                this.SetScrollBarStyle( ScrollBarStyles.VScrollThumb, style );
                hot = style.Clone();
                pressed = style.Clone();
                style.Disabled = style.Clone();
                style.BackImage = theme.scrollThumbNormalImage;
                hot.BackImage = theme.vScrollThumbHotImage;
                pressed.BackImage = theme.vScrollThumbPressedImage;
                style.Disabled.BackImage = theme.vScrollThumbDisabledImage;
                style.Hot = hot;
                style.Pressed = pressed;
                /* calendar */
                Style dayStyle = new Style
                {
                    Padding = this.ScaleThickness(0, 2, 4, 2),
                    HorizontalAlignment = Alignment.Far,
                    VerticalAlignment = Alignment.Center,
                    WordWrap = false
                };
                // dayStyle and daySellaRex are templates that are only cloned, never stored:
                // dayStyle for day text, right-aligned with no wrap, and daySellaRex for the
                // stretching cell behind it.
                Style daySellaRex = new Style
                {
                    HorizontalAlignment = Alignment.Stretch,
                    VerticalAlignment = Alignment.Stretch
                };
                // Each day text kind gets a Hot clone whose fore brush is one of the static
                // brushes, so all style sets share those two brush objects.
                style = dayStyle.Clone();
                this.SetCalendarStyle(CalendarStyles.Day, style);
                style.Hot = style.Clone();
                style.Hot.ForeBrush = InputPanelTheme.hotDayBrush;
                style = dayStyle.Clone();
                this.SetCalendarStyle(CalendarStyles.DayTrail, style);
                style.Hot = style.Clone();
                style.Hot.ForeBrush = InputPanelTheme.hotTrailDayBrush;
                // Hot already carries its own hotTrailDayBrush, so this disabled brush affects
                // only normal trail-day text.
                style.ForeBrush = disabledBrush;
                style = dayStyle.Clone();
                style.BackImage = theme.dayTodayImage;
                this.SetCalendarStyle(CalendarStyles.DayToday, style);
                style.Hot = style.Clone();
                style.Hot.ForeBrush = InputPanelTheme.hotDayBrush;
                style = daySellaRex.Clone();
                this.SetCalendarStyle(CalendarStyles.DayCell, style);
                style.Hot = style.Clone();
                style.Hot.BackImage = theme.dayHotImage;
                // The focused and selected cells both use the hot-selected image for Hot; their
                // normal back image and inner fore brush are set after the Hot clone is taken.
                style = daySellaRex.Clone();
                this.SetCalendarStyle(CalendarStyles.DayCellFocused, style);
                style.Hot = style.Clone();
                style.Hot.BackImage = theme.dayHotSelectedImage;
                style.BackImage = theme.dayFocusedImage;
                style.ForeBrush = innerBrush;
                style = daySellaRex.Clone();
                this.SetCalendarStyle(CalendarStyles.DayCellSelected, style);
                style.Hot = style.Clone();
                style.Hot.BackImage = theme.dayHotSelectedImage;
                style.BackImage = theme.daySelectedImage;
                style.ForeBrush = innerBrush;
                style = new Style();
                // Only System and Windows7, the non-modern styles, add a bottom margin of 3 under
                // the header.
                if (!theme.IsModernStyle())
                {
                    style.Margins = this.ScaleThickness(0, 0, 0, 3);
                }
                style.Padding = this.ScaleThickness(0, 3);
                style.HorizontalAlignment = Alignment.Center;
                style.VerticalAlignment = Alignment.Far;
                style.BackImage = theme.calendarHeaderImage;
                style.BackImageScaling = ImageScaling.Fill;
                style.ChildSpacing = this.ScaleSize(6, 0);
                this.SetCalendarStyle(CalendarStyles.Header, style);
                style = new Style();
                style.Padding = this.ScaleThickness(4, 1);
                style.HorizontalAlignment = Alignment.Far;
                style.VerticalAlignment = Alignment.Center;
                // A bottom border of 1 in Brushes.LightGray closes the weekday header; BottomCell
                // below uses a top border of 1 in the same colour.
                style.Border = this.ScaleThickness(0, 0, 0, 1);
                style.BorderBrush = Brushes.LightGray;
                this.SetCalendarStyle(CalendarStyles.DayHeader, style);
                style = new Style();
                style.HorizontalAlignment = Alignment.Center;
                this.SetCalendarStyle(CalendarStyles.MonthCaption, style);
                style = new Style();
                style.BackImageScaling = ImageScaling.Uniform;
                this.SetCalendarStyle(CalendarStyles.PrevMonth, style);
                style.Hot = style.Clone();
                style.BackImage = theme.prevMonthImage;
                style.Hot.BackImage = theme.prevMonthHotImage;
                style = new Style();
                style.BackImageScaling = ImageScaling.Uniform;
                this.SetCalendarStyle(CalendarStyles.NextMonth, style);
                style.Hot = style.Clone();
                style.BackImage = theme.nextMonthImage;
                style.Hot.BackImage = theme.nextMonthHotImage;
                style = new Style();
                style.BackImageScaling = ImageScaling.Uniform;
                this.SetCalendarStyle(CalendarStyles.PrevYear, style);
                style.Hot = style.Clone();
                style.BackImage = theme.prevYearImage;
                style.Hot.BackImage = theme.prevYearHotImage;
                style = new Style();
                style.BackImageScaling = ImageScaling.Uniform;
                this.SetCalendarStyle(CalendarStyles.NextYear, style);
                style.Hot = style.Clone();
                style.BackImage = theme.nextYearImage;
                style.Hot.BackImage = theme.nextYearHotImage;
                style = new Style();
                style.Border = this.ScaleThickness(0, 1, 0, 0);
                style.BorderBrush = Brushes.LightGray;
                style.Padding = this.ScaleThickness(0, 3, 0, 0);
                style.HorizontalAlignment = Alignment.Center;
                this.SetCalendarStyle(CalendarStyles.BottomCell, style);
                style = new Style();
                style.VerticalAlignment = Alignment.Center;
                style.ChildSpacing = this.ScaleSize(6, 0);
                this.SetCalendarStyle(CalendarStyles.TodayDemo, style);
                style = new Style();
                style.Padding = this.ScaleThickness(2);
                // Modern styles force black text; System and Windows7 copy the system window text
                // colour as a plain value at build time, so a palette change shows up only after
                // the next BuildStyles.
                if (theme.IsModernStyle())
                {
                    style.ForeColor = Color.Black;
                }
                else
                {
                    Color color;
                    color = SystemColors.WindowText;
                    style.ForeColor = Color.FromArgb(color.ToArgb());
                }
                this.SetCalendarStyle(CalendarStyles.PaneGrid, style);

                /* trackbar */
                style = new Style();
                // Both trackbar buttons have margins of 1, uniform back-image scaling and normal,
                // disabled, hot and pressed images.
                style.Margins = this.ScaleThickness(1);
                style.BackImageScaling = ImageScaling.Uniform;
                this.SetTrackBarStyle(TrackBarStyles.MinusButton, style);
                hot = style.Clone();
                pressed = style.Clone();
                style.Disabled = style.Clone();
                style.BackImage = theme.minusButtonNormalImage;
                style.Disabled.BackImage = theme.minusButtonDisabledImage;
                hot.BackImage = theme.minusButtonHotImage;
                pressed.BackImage = theme.minusButtonPressedImage;
                style.Hot = hot;
                style.Pressed = pressed;
                style = new Style();
                style.Margins = this.ScaleThickness(1);
                style.BackImageScaling = ImageScaling.Uniform;
                this.SetTrackBarStyle(TrackBarStyles.PlusButton, style);
                hot = style.Clone();
                pressed = style.Clone();
                style.Disabled = style.Clone();
                style.BackImage = theme.plusButtonNormalImage;
                style.Disabled.BackImage = theme.plusButtonDisabledImage;
                hot.BackImage = theme.plusButtonHotImage;
                pressed.BackImage = theme.plusButtonPressedImage;
                style.Hot = hot;
                style.Pressed = pressed;
                style = new Style();
                style.HorizontalAlignment = Alignment.Stretch;
                style.VerticalAlignment = Alignment.Center;
                style.Padding = this.ScaleThickness(2, 3, 2, 2);
                this.SetTrackBarStyle(TrackBarStyles.HorizontalBar, style);
                style = new Style();
                style.VerticalAlignment = Alignment.Stretch;
                this.SetTrackBarStyle(TrackBarStyles.HorizontalDockPanel, style);
                style = new Style();
                style.BackImage = theme.horizontalSliderImage;
                // The horizontal slider scales its image with Scale9 and the vertical one with
                // Scale9Vertical; neither thumb gets a Disabled sub-style.
                style.BackImageScaling = ImageScaling.Scale9;
                style.VerticalAlignment = Alignment.Center;
                style.HorizontalAlignment = Alignment.Near;
                this.SetTrackBarStyle(TrackBarStyles.HorizontalSlider, style);
                style = new Style();
                style.BackImageAlignment = ImageAlignment.CenterCenter;
                style.BackImageScaling = ImageScaling.Uniform;
                this.SetTrackBarStyle(TrackBarStyles.HorizontalThumb, style);
                hot = style.Clone();
                pressed = style.Clone();
                style.BackImage = theme.horizontalThumbNormalImage;
                hot.BackImage = theme.horizontalThumbHotImage;
                pressed.BackImage = theme.horizontalThumbPressedImage;
                style.Hot = hot;
                style.Pressed = pressed;
                style = new Style();
                style.HorizontalAlignment = Alignment.Center;
                style.VerticalAlignment = Alignment.Stretch;
                style.Padding = this.ScaleThickness(3, 2, 2, 2);
                this.SetTrackBarStyle(TrackBarStyles.VerticalBar, style);
                style = new Style();
                style.HorizontalAlignment = Alignment.Stretch;
                this.SetTrackBarStyle(TrackBarStyles.VerticalDockPanel, style);
                style = new Style();
                style.BackImage = theme.verticalSliderImage;
                style.BackImageScaling = ImageScaling.Scale9Vertical;
                style.HorizontalAlignment = Alignment.Center;
                style.VerticalAlignment = Alignment.Near;
                this.SetTrackBarStyle(TrackBarStyles.VerticalSlider, style);
                style = new Style();
                style.BackImageAlignment = ImageAlignment.CenterCenter;
                style.BackImageScaling = ImageScaling.Uniform;
                this.SetTrackBarStyle(TrackBarStyles.VerticalThumb, style);
                hot = style.Clone();
                pressed = style.Clone();
                style.BackImage = theme.verticalThumbNormalImage;
                hot.BackImage = theme.verticalThumbHotImage;
                pressed.BackImage = theme.verticalThumbPressedImage;
                style.Hot = hot;
                style.Pressed = pressed;
            }
        }
    }
}
