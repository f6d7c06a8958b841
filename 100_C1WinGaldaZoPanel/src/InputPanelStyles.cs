/*
 * Builds and holds the Style objects the panel draws with, in five arrays, one per style enum:
 * core, element, drop-down, calendar and menu. The constructor sizes each array from the name
 * count of its enum. The typed indexers read and write slots by casting the enum key to an index,
 * and stamp each stored style with its enum name. BuildStyles fills the slots from the owner
 * panel's current InputStyle, base font and zoom factor, and sends most sizes, paddings and
 * margins through helpers that forward to the owner panel. Until BuildStyles runs, every indexer
 * read returns null, and so does ActiveInputStyle.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Drawing;
using Ownerdraw = C1.Framework;

namespace C1.Win.GaldaZoPanel
{
    // Summary:
    //     The Style object provides the primary appearance mechanism in the GaldaZoPanel
    //     control. Normally you don't need to manipulate these directly, since the Theme
    //     sets them at startup.
    internal class InputPanelStyles
    {
        // Summary:
        //     Names of the core styles.
        //XCoreStyles
        static string[] coreStyleNames = Enum.GetNames(typeof(XCoreStyles));
        // Summary:
        //     Names of the element styles.
        //XElementStyles
        static string[] elementStyleNames = Enum.GetNames(typeof(XElementStyles));
        // Summary:
        //     Names of the drop-down element styles.
        //XDropDownStyles
        static string[] dropDownStyleNames = Enum.GetNames(typeof(XDropDownStyles));
        // Summary:
        //     Names of the calendar element styles.
        //XCalendarStyles
        static string[] calendarStyleNames = Enum.GetNames(typeof(XCalendarStyles));
        // Summary:
        //     Names of the menu element styles.
        //XMenuStyles
        static string[] menuStyleNames = Enum.GetNames(typeof(XMenuStyles));

        // Summary:
        //     Initializes a new instance of the InputPanelStyles class.
        internal InputPanelStyles(GaldaZoPanel panel)
        {
            // The panel is kept for the whole life of this object. Every helper below and
            // BuildStyles dereference it, so those calls throw NullReferenceException if a null
            // panel was passed here.
            this.owner = panel;
            // Each array gets one slot per enum name, and every slot starts as null until
            // BuildStyles or a caller assigns it. For example, an enum with 12 names gives a
            // 12-slot array with valid indexes 0 through 11.
            this.coreStyles = new C1.Framework.Style[coreStyleNames.Length];
            this.elementStyles = new C1.Framework.Style[elementStyleNames.Length];
            this.dropDownStyles = new C1.Framework.Style[dropDownStyleNames.Length];
            this.calendarStyles = new C1.Framework.Style[calendarStyleNames.Length];
            // The five arrays are independent, so keys of different enums with the same underlying
            // value never collide.
            this.menuStyles = new C1.Framework.Style[menuStyleNames.Length];
        } //End Of Function

        // Summary:
        //     Gets or sets the style for a XCoreStyles value.
        internal C1.Framework.Style this[XCoreStyles key]
        {
            // Casts the key to its underlying int and returns that slot, with no range check of
            // its own. A value outside 0 to count minus 1 throws IndexOutOfRangeException, and a
            // slot never assigned yields null.
            get
            {
                return this.coreStyles[((int)key)];
            } //End Of Function
            // The setter renames the style to the enum name at the same array position before
            // storing it, so the stored Name follows the slot and not whatever the caller had set.
            set
            {
                // Enum.GetNames orders names by underlying value, so the stamped name matches the
                // key when the enum values run from 0 upward without gaps. A null value throws on
                // the Name assignment, before the array is touched.
                int index = (int)key;
                value.Name = coreStyleNames[index];
                this.coreStyles[index] = value;
            } //End Of Function
        } //End Of Function

        // Summary:
        //     Gets or sets the style for a XElementStyles value.
        internal C1.Framework.Style this[XElementStyles key]
        {
            // Same lookup as the core getter, over the element array.
            get
            {
                return this.elementStyles[((int)key)];
            } //End Of Function
            // Same rename-then-store rule as the core setter, using the element enum names.
            set
            {
                int index = (int)key;
                value.Name = elementStyleNames[index];
                this.elementStyles[index] = value;
            } //End Of Function
        } //End Of Function

        // Summary:
        //     Gets or sets the style for a XDropDownStyles value.
        internal C1.Framework.Style this[XDropDownStyles key]
        {
            // Same lookup as the core getter, over the drop-down array.
            get
            {
                return this.dropDownStyles[((int)key)];
            } //End Of Function
            // Same rename-then-store rule, using the drop-down enum names.
            set
            {
                int index = (int)key;
                value.Name = dropDownStyleNames[index];
                this.dropDownStyles[index] = value;
            } //End Of Function
        } //End Of Function

        // Summary:
        //     Gets or sets the style for a XCalendarStyles value.
        internal C1.Framework.Style this[XCalendarStyles key]
        {
            // Same lookup as the core getter, over the calendar array.
            get
            {
                return this.calendarStyles[((int)key)];
            } //End Of Function
            // Same rename-then-store rule, using the calendar enum names.
            set
            {
                int index = (int)key;
                value.Name = calendarStyleNames[index];
                this.calendarStyles[index] = value;
            } //End Of Function
        } //End Of Function

        // Summary:
        //     Gets or sets the style for a XMenuStyles value.
        internal C1.Framework.Style this[XMenuStyles key]
        {
            // Same lookup as the core getter, over the menu array.
            get
            {
                return this.menuStyles[((int)key)];
            } //End Of Function
            // Same rename-then-store rule, using the menu enum names.
            set
            {
                int index = (int)key;
                value.Name = menuStyleNames[index];
                this.menuStyles[index] = value;
            } //End Of Function
        } //End Of Function

        // Summary:
        //     Gets the GaldaZoPanel object.
        internal GaldaZoPanel Owner()
        {
            // Returns the panel passed to the constructor. Only the constructor assigns this
            // field.
            return this.owner;
        } //End Of Function

        // Summary:
        //     Gets the InputStyle object.
        internal InputStyle ActiveInputStyle()
        {
            // Returns the InputStyle captured by the most recent BuildStyles call, or null before
            // the first one. It is not reread from the panel, so it can differ from the panel's
            // current InputStyle if that has changed since.
            return this.inputStyle;
        } //End Of Function

        // Summary:
        //     Gets the font zoom factor from the GaldaZoPanel control.
        internal float ZoomFactor()
        {
            // Reads FontZoomFactor from the panel on every call instead of caching it. It can
            // therefore differ from the factor that the stored fonts were resolved with.
            GaldaZoPanel be = this.owner;
            return be.FontZoomFactor;
        } //End Of Function

        // Summary:
        //     Adjusts a value using the owner panel.
        internal int ScaleToZoom(int value)
        {
            // Passes the value to the panel's c member and returns its result unchanged. Nothing
            // is computed here.
            return this.owner.c(value);
        } //End Of Function

        // Summary:
        //     Gets a size computed by the owner panel.
        internal Size ToSize(int width, int height)
        {
            // Forwards width and height, in that order, to the panel's two-integer a overload.
            return this.owner.a(width, height);
        } //End Of Function

        // Summary:
        //     Gets a size computed by the owner panel.
        internal Size ScaleSize(Size size)
        {
            // Forwards the Size to the panel's a overload that takes a Size, and returns its
            // result as is.
            return this.owner.a(size);
        } //End Of Function

        // Summary:
        //     Gets thickness of constant size.
        internal C1.Framework.Thickness ToUniformThickness(int value)
        {
            // Forwards a single number to the panel's one-argument b. BuildStyles uses it wherever
            // only one value is given, for example the 1 for BoxElement padding.
            return this.owner.b(value);
        } //End Of Function

        // Summary:
        //     Gets thickness from horizontal and vertical values.
        internal C1.Framework.Thickness ToThicknessPair(int horizontal, int vertical)
        {
            // Forwards the pair, horizontal first, to the panel's two-argument b. For example,
            // MenuDockPanel passes 2 and 4.
            return this.owner.b(horizontal, vertical);
        } //End Of Function

        // Summary:
        //     Gets thickness from left, top, right and bottom values.
        internal C1.Framework.Thickness ToThickness(int left, int top, int right, int bottom)
        {
            // Forwards the four sides, in left, top, right, bottom order, to the panel's
            // four-argument a. Most of the paddings, margins and borders in BuildStyles come
            // through here.
            return this.owner.a(left, top, right, bottom);
        } //End Of Function

        // Summary:
        //     Gets thickness specified by Padding object.
        internal C1.Framework.Thickness ToThicknessFromPadding(Padding padding)
        {
            // Unpacks the Padding side by side into ToThickness, so its values go through the same
            // panel call as literal sides. For example, a Padding of 3, 3, 3, 3 becomes
            // ToThickness(3, 3, 3, 3).
            return this.ToThickness(padding.Left, padding.Top, padding.Right, padding.Bottom);
        } //End Of Function

        // Summary:
        //     Initializes all styles in this group with default settings.
        internal void BuildStyles()
        {
            // Reads the panel's InputStyle once and uses it below for fonts, flags, constants,
            // colors and brushes. Later changes to the panel's InputStyle are not picked up until
            // this method runs again.
            GaldaZoPanel gg = this.owner;
            InputStyle ss = gg.InputStyle;
            StyleColorSet cs = ss.ColorSet;
            // Stored before any style is built, so ActiveInputStyle reports the InputStyle these
            // styles came from.
            this.inputStyle = ss;
            // The control's own Font is the base that every FontSet entry below is resolved
            // against.
            Font hh = ((Control)gg).Font;
            // The Text font is resolved once, with the zoom factor current at this moment, and
            // shared by every style below that takes ff. A later zoom change leaves these styles
            // on this font until BuildStyles runs again.
            Font ff = ss.FontSet[StyleFont.Text].GetFont(hh, gg.FontZoomFactor);
            // The TextFontPadding flag is read once and given to most styles that use ff.
            bool D = ss.FlagSet[StyleFlag.TextFontPadding];
            // Reassigned for each style that gets a dynamic part. Each instance is built from the
            // style just configured and handed to that style's Freeze.
            C1.Framework.DynamicStyle ds;

            // Each style is created with this object as its argument, stored through the indexer,
            // which names it, and, for many of them, frozen. Because Freeze comes after the
            // assignment, the style already carries its slot name when it is frozen.
            C1.Framework.Style S = new C1.Framework.Style(this);
            S.HorizontalAlignment = C1.Framework.Alignment.Stretch;
            S.VerticalAlignment = C1.Framework.Alignment.Stretch;
            this[XCoreStyles.SpreadContents] = S;
            // DynamicStyle.Empty is passed when a style has nothing dynamic. Styles that need
            // colors, brushes or borders get a filled DynamicStyle instead, further down.
            S.Freeze(C1.Framework.DynamicStyle.Empty);

            // Same as SpreadContents except that the vertical alignment is centered.
            S = new C1.Framework.Style(this);
            S.HorizontalAlignment = C1.Framework.Alignment.Stretch;
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            this[XCoreStyles.MiddleAlignedContents] = S;
            S.Freeze(C1.Framework.DynamicStyle.Empty);

            // Same as SpreadContents except that the vertical alignment is near.
            S = new C1.Framework.Style(this);
            S.HorizontalAlignment = C1.Framework.Alignment.Stretch;
            S.VerticalAlignment = C1.Framework.Alignment.Near;
            this[XCoreStyles.TopAlignedContents] = S;
            S.Freeze(C1.Framework.DynamicStyle.Empty);

            // Centered on both axes.
            S = new C1.Framework.Style(this);
            S.HorizontalAlignment = C1.Framework.Alignment.Center;
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            this[XCoreStyles.ImageCell] = S;
            S.Freeze(C1.Framework.DynamicStyle.Empty);

            // Carries only its slot name; no layout value is set.
            S = new C1.Framework.Style(this);
            this[XCoreStyles.ImageElement] = S;
            S.Freeze(C1.Framework.DynamicStyle.Empty);

            S = new C1.Framework.Style(this);
            // Differs from ImageElement only by allowing the image to flip.
            S.ImageAllowFlip = true;
            this[XCoreStyles.ImageElementFlip] = S;
            S.Freeze(C1.Framework.DynamicStyle.Empty);

            // This is the base text style: ff, the TextFontPadding flag, near alignment, no
            // wrapping, and HotkeyPrefix.Show. With Show, an ampersand marks a mnemonic and the
            // following letter is drawn underlined.
            S = new C1.Framework.Style(this);
            S.Font = ff;
            S.FontPadding = D;
            S.HorizontalAlignment = C1.Framework.Alignment.Near;
            S.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
            S.WordWrap = false;
            this[XCoreStyles.OuterText] = S;
            // Clone keeps every OuterText setting and adds one unit of bottom padding. The indexer
            // then replaces the copied name with NormalText.
            S = S.Clone();
            S.Padding = this.ToThickness(0, 0, 0, 1);
            this[XCoreStyles.NormalText] = S;
            // MenuText is a copy of NormalText, so it has the same font, Show prefix and 0, 0, 0,
            // 1 padding. No Freeze call is made in this method for OuterText, NormalText or
            // MenuText.
            S = S.Clone();
            this[XCoreStyles.MenuText] = S;

            // Header text uses its own FontSet entry and flag, resolved against the same base font
            // and zoom. It uses HotkeyPrefix.Hide, which consumes ampersands without underlining.
            S = new C1.Framework.Style(this);
            S.Font = ss.FontSet[StyleFont.HeaderText].GetFont(hh, gg.FontZoomFactor);
            S.FontPadding = ss.FlagSet[StyleFlag.HeaderTextFontPadding];
            S.HorizontalAlignment = C1.Framework.Alignment.Near;
            S.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;
            S.Padding = this.ToThickness(0, 0, 0, 1);
            S.WordWrap = false;
            this[XCoreStyles.HeaderText] = S;

            // Same layout as HeaderText, but with the MenuHeader font and MenuHeaderFontPadding
            // flag.
            S = new C1.Framework.Style(this);
            S.Font = ss.FontSet[StyleFont.MenuHeader].GetFont(hh, gg.FontZoomFactor);
            S.FontPadding = ss.FlagSet[StyleFlag.MenuHeaderFontPadding];
            S.HorizontalAlignment = C1.Framework.Alignment.Near;
            S.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;
            S.Padding = this.ToThickness(0, 0, 0, 1);
            S.WordWrap = false;
            this[XCoreStyles.MenuHeaderText] = S;

            // Near horizontally and centered vertically, then frozen with Empty.
            S = new C1.Framework.Style(this);
            S.HorizontalAlignment = C1.Framework.Alignment.Near;
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            this[XCoreStyles.TextCell] = S;
            S.Freeze(C1.Framework.DynamicStyle.Empty);

            // Fills its parent on both axes, with one unit of padding from ToUniformThickness.
            S = new C1.Framework.Style(this);
            S.Padding = this.ToUniformThickness(1);
            S.HorizontalAlignment = C1.Framework.Alignment.Stretch;
            S.VerticalAlignment = C1.Framework.Alignment.Stretch;
            this[XCoreStyles.BoxElement] = S;

            // BoxText shares ff but is given no FontPadding value here, unlike OuterText. It uses
            // the Hide prefix.
            S = new C1.Framework.Style(this);
            S.Font = ff;
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            S.HorizontalAlignment = C1.Framework.Alignment.Near;
            S.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;
            S.WordWrap = false;
            this[XCoreStyles.BoxText] = S;

            // Centers its back image and scales it with NormalFit. It is not frozen here.
            S = new C1.Framework.Style(this);
            S.BackImageAlignment = Ownerdraw.ImageAlignment.Center;
            S.BackImageScaling = Ownerdraw.ImageScaling.NormalFit;
            this[XCoreStyles.DropDownArrow] = S;
            


            // Element styles start here. The outer padding comes from
            // InputPanelDefaults.DefaultPadding, converted by ToThicknessFromPadding.
            S = new C1.Framework.Style(this);
            S.HorizontalAlignment = C1.Framework.Alignment.Stretch;
            S.VerticalAlignment = C1.Framework.Alignment.Stretch;
            S.Padding = this.ToThicknessFromPadding(InputPanelDefaults.DefaultPadding);
            this[XElementStyles.InputPanel] = S;

            // Only child spacing is set, from ToSize(4, 2).
            S = new C1.Framework.Style(this);
            S.ChildSpacing = this.ToSize(4, 2);
            this[XElementStyles.InnerPanel] = S;
            S.Freeze(C1.Framework.DynamicStyle.Empty);

            // Base check/radio style: it fills its parent with a padding built from 2.
            S = new C1.Framework.Style(this);
            S.HorizontalAlignment = C1.Framework.Alignment.Stretch;
            S.VerticalAlignment = C1.Framework.Alignment.Stretch;
            S.Padding = this.ToUniformThickness(2);
            this[XElementStyles.CheckRadio] = S;
            S.Freeze(C1.Framework.DynamicStyle.Empty);

            // Left variant: near and centered, with 4 of left padding.
            S = new C1.Framework.Style(this);
            S.HorizontalAlignment = C1.Framework.Alignment.Near;
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            S.Padding = this.ToThickness(4, 0, 0, 0);
            this[XElementStyles.CheckRadioLeft] = S;
            S.Freeze(C1.Framework.DynamicStyle.Empty);

            // Right variant, mirroring Left: far alignment and 4 of right padding.
            S = new C1.Framework.Style(this);
            S.HorizontalAlignment = C1.Framework.Alignment.Far;
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            S.Padding = this.ToThickness(0, 0, 4, 0);
            this[XElementStyles.CheckRadioRight] = S;
            S.Freeze(C1.Framework.DynamicStyle.Empty);

            // Top variant: centered horizontally, near vertically, with 2 of top padding.
            S = new C1.Framework.Style(this);
            S.HorizontalAlignment = C1.Framework.Alignment.Center;
            S.VerticalAlignment = C1.Framework.Alignment.Near;
            S.Padding = this.ToThickness(0, 2, 0, 0);
            this[XElementStyles.CheckRadioTop] = S;
            S.Freeze(C1.Framework.DynamicStyle.Empty);

            // Back image centered with NormalFit, and not frozen here.
            S = new C1.Framework.Style(this);
            S.BackImageAlignment = Ownerdraw.ImageAlignment.Center;
            S.BackImageScaling = Ownerdraw.ImageScaling.NormalFit;
            this[XElementStyles.CheckImage] = S;

            // Both radio image styles set Ellipse. Only RadioButtonImage also centers itself.
            S = new C1.Framework.Style(this);
            S.HorizontalAlignment = C1.Framework.Alignment.Center;
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            S.Ellipse = true;
            this[XElementStyles.RadioButtonImage] = S;

            S = new C1.Framework.Style(this);
            S.Ellipse = true;
            this[XElementStyles.RadioInnerImage] = S;

            // Centered both ways, with padding 4, 4, 5, 4 and child spacing 4 by 4.
            S = new C1.Framework.Style(this);
            S.HorizontalAlignment = C1.Framework.Alignment.Center;
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            S.Padding = this.ToThickness(4, 4, 5, 4);
            S.ChildSpacing = this.ToSize(4, 4);
            this[XElementStyles.ButtonInner] = S;

            // Stretches vertically, with the pair 2, 4 as padding.
            S = new C1.Framework.Style(this);
            S.VerticalAlignment = C1.Framework.Alignment.Stretch;
            S.Padding = this.ToThicknessPair(2, 4);
            this[XElementStyles.MenuDockPanel] = S;

            // MenuImageCell and MenuTextCell share the 2, 0 padding. Only the text cell stretches
            // horizontally.
            S = new C1.Framework.Style(this);
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            S.Padding = this.ToThicknessPair(2, 0);
            this[XElementStyles.MenuImageCell] = S;
            S.Freeze(C1.Framework.DynamicStyle.Empty);

            S = new C1.Framework.Style(this);
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            S.HorizontalAlignment = C1.Framework.Alignment.Stretch;
            S.Padding = this.ToThicknessPair(2, 0);
            this[XElementStyles.MenuTextCell] = S;
            S.Freeze(C1.Framework.DynamicStyle.Empty);

            // Its padding, 4, 0, 2, 0, is heavier on the left side.
            S = new C1.Framework.Style(this);
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            S.Padding = this.ToThickness(4, 0, 2, 0);
            this[XElementStyles.MenuDropDownCell] = S;
            S.Freeze(C1.Framework.DynamicStyle.Empty);

            // Fills its parent with 1 of padding. It is the outer part of the split button styles
            // below.
            S = new C1.Framework.Style(this);
            S.HorizontalAlignment = C1.Framework.Alignment.Stretch;
            S.VerticalAlignment = C1.Framework.Alignment.Stretch;
            S.Padding = this.ToUniformThickness(1);
            this[XElementStyles.SplitOuter] = S;

            // SplitButton and SplitDropDown differ only in padding: 1, 3, 2, 3 against 4, 3, 3, 3.
            S = new C1.Framework.Style(this);
            S.HorizontalAlignment = C1.Framework.Alignment.Near;
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            S.Padding = this.ToThickness(1, 3, 2, 3);
            this[XElementStyles.SplitButton] = S;

            S = new C1.Framework.Style(this);
            S.HorizontalAlignment = C1.Framework.Alignment.Near;
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            S.Padding = this.ToThickness(4, 3, 3, 3);
            this[XElementStyles.SplitDropDown] = S;

            // The separator has no layout settings. Its look comes only from the dynamic part
            // below.
            S = new C1.Framework.Style(this);
            this[XElementStyles.InputSeparator] = S;

            
                // The DynamicStyle is built from S, and its back brush provider comes from the
                // color set's a member for ItemSeparator. Freeze then fixes S together with it.
                ds = new C1.Framework.DynamicStyle(S);
                ds.BackBrushProvider = cs.a(StyleColor.ItemSeparator);
            
            S.Freeze(ds);

            // Padded with the pair 7, 2, near and centered. It is not frozen here.
            S = new C1.Framework.Style(this);
            S.Padding = this.ToThicknessPair(7, 2);
            S.HorizontalAlignment = C1.Framework.Alignment.Near;
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            this[XElementStyles.GroupHeaderOuter] = S;

            // Child spacing of 6 by 0, and frozen with Empty.
            S = new C1.Framework.Style(this);
            S.HorizontalAlignment = C1.Framework.Alignment.Near;
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            S.ChildSpacing = this.ToSize(6, 0);
            this[XElementStyles.GroupHeaderInner] = S;
            S.Freeze(C1.Framework.DynamicStyle.Empty);

            // Only vertical centering is set.
            S = new C1.Framework.Style(this);
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            this[XElementStyles.CollapsingCell] = S;
            S.Freeze(C1.Framework.DynamicStyle.Empty);

            // The back image padding and the padding both use ToThicknessPair(0, 1).
            S = new C1.Framework.Style(this);
            S.BackImageAlignment = Ownerdraw.ImageAlignment.Center;
            S.BackImageScaling = Ownerdraw.ImageScaling.NormalFit;
            S.BackImagePadding = this.ToThicknessPair(0, 1);
            S.Padding = this.ToThicknessPair(0, 1);
            this[XElementStyles.CollapsingGlyph] = S;

            // Centered vertically and near horizontally.
            S = new C1.Framework.Style(this);
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            S.HorizontalAlignment = C1.Framework.Alignment.Near;
            this[XElementStyles.HeaderTextCell] = S;
            S.Freeze(C1.Framework.DynamicStyle.Empty);
            
            // Fills its parent with padding 5, 3, 6, 4.
            S = new C1.Framework.Style(this);
            S.HorizontalAlignment = C1.Framework.Alignment.Stretch;
            S.VerticalAlignment = C1.Framework.Alignment.Stretch;
            S.Padding = this.ToThickness(5, 3, 6, 4);
            this[XElementStyles.OptionElement] = S;

            // OptionText uses HotkeyPrefix.None, so an ampersand is drawn as a literal character
            // instead of marking a mnemonic.
            S = new C1.Framework.Style ( this );
            S.Font = ff;
            S.FontPadding = D;
            S.HorizontalAlignment = C1.Framework.Alignment.Near;
            S.WordWrap = false;
            S.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            this[XElementStyles.OptionText] = S;

            // The horizontal track bar stretches across and centers vertically. The vertical one
            // at the next style does the reverse, with matching padding values moved to the other
            // axis.
            S = new C1.Framework.Style(this);
            S.HorizontalAlignment = C1.Framework.Alignment.Stretch;
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            S.Padding = this.ToThickness(2, 3, 2, 2);
            this[XElementStyles.TrackBarHorizontal] = S;
            S.Freeze(C1.Framework.DynamicStyle.Empty);

            S = new C1.Framework.Style(this);
            S.HorizontalAlignment = C1.Framework.Alignment.Center;
            S.VerticalAlignment = C1.Framework.Alignment.Stretch;
            S.Padding = this.ToThickness(3, 2, 2, 2);
            this[XElementStyles.TrackBarVertical] = S;
            S.Freeze(C1.Framework.DynamicStyle.Empty);

            // The two dock styles each stretch along one axis only: the horizontal one vertically
            // and the vertical one horizontally.
            S = new C1.Framework.Style(this);
            S.VerticalAlignment = C1.Framework.Alignment.Stretch;
            this[XElementStyles.TrackBarDockHorizontal] = S;
            S.Freeze(C1.Framework.DynamicStyle.Empty);

            S = new C1.Framework.Style(this);
            S.HorizontalAlignment = C1.Framework.Alignment.Stretch;
            this[XElementStyles.TrackBarDockVertical] = S;
            S.Freeze(C1.Framework.DynamicStyle.Empty);

            // The back image padding and the padding are both built from 4.
            S = new C1.Framework.Style(this);
            S.BackImageAlignment = Ownerdraw.ImageAlignment.Center;
            S.BackImageScaling = Ownerdraw.ImageScaling.NormalFit;
            S.BackImagePadding = this.ToUniformThickness(4);
            S.Padding = this.ToUniformThickness(4);
            this[XElementStyles.TrackBarButton] = S;

            // The horizontal slider centers vertically and sits near horizontally, and the
            // vertical slider swaps the two.
            S = new C1.Framework.Style(this);
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            S.HorizontalAlignment = C1.Framework.Alignment.Near;
            this[XElementStyles.TrackBarSliderHorizontal] = S;

            S = new C1.Framework.Style(this);
            S.VerticalAlignment = C1.Framework.Alignment.Near;
            S.HorizontalAlignment = C1.Framework.Alignment.Center;
            this[XElementStyles.TrackBarSliderVertical] = S;

            // Carries only its slot name.
            S = new C1.Framework.Style(this);
            this[XElementStyles.TrackBarThumb] = S;

            S = new C1.Framework.Style(this);
            S.HorizontalAlignment = C1.Framework.Alignment.Stretch;
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            // The ProgressBarPadding constant goes straight to the Thickness constructor instead
            // of through ToUniformThickness. Unlike the other paddings here, it does not pass
            // through the panel's b.
            S.Padding = new C1.Framework.Thickness(ss.ConstSet[StyleConst.ProgressBarPadding]);
            this[XElementStyles.ProgressBarOuter] = S;
            S.Freeze(C1.Framework.DynamicStyle.Empty);

            // The inner part has 2 of padding, and the progress part stretches its back image.
            S = new C1.Framework.Style(this);
            S.Padding = this.ToUniformThickness(2);
            this[XElementStyles.ProgressBarInner] = S;

            S = new C1.Framework.Style(this);
            S.BackImageScaling = Ownerdraw.ImageScaling.Stretch;
            this[XElementStyles.ProgressBarProgress] = S;

            // Uses ff with near vertical alignment, so text starts at the top. Its padding is 4,
            // 4, 3, 5.
            S = new C1.Framework.Style(this);
            S.Font = ff;
            S.Padding = this.ToThickness(4, 4, 3, 5);
            S.VerticalAlignment = C1.Framework.Alignment.Near;
            this[XElementStyles.TextBoxElement] = S;

            // Padding of 1, and nothing else.
            S = new C1.Framework.Style(this);
            S.Padding = this.ToUniformThickness(1);
            this[XElementStyles.UpDownElement] = S;

            // UpDownTextBox and ComboTextBox get identical settings: ff, padding 3, 3, 2, 4,
            // centered vertically, near horizontally, Hide prefix and no wrapping.
            S = new C1.Framework.Style(this);
            S.Font = ff;
            S.Padding = this.ToThickness(3, 3, 2, 4);
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            S.HorizontalAlignment = C1.Framework.Alignment.Near;
            S.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;
            S.WordWrap = false;
            this[XElementStyles.UpDownTextBox] = S;

            // Only 1 of left padding.
            S = new C1.Framework.Style(this);
            S.Padding = this.ToThickness(1, 0, 0, 0);
            this[XElementStyles.SpinPanel] = S;

            // The up and down spin buttons are configured identically. Only the slot differs.
            S = new C1.Framework.Style(this);
            S.Padding = this.ToThicknessPair(4, 0);
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            this[XElementStyles.SpinUpButton] = S;

            S = new C1.Framework.Style(this);
            S.Padding = this.ToThicknessPair(4, 0);
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            this[XElementStyles.SpinDownButton] = S;

            // The two spin arrows are also identical, each with the pair 1, 0 as both back image
            // padding and padding.
            S = new C1.Framework.Style(this);
            S.BackImageAlignment = Ownerdraw.ImageAlignment.Center;
            S.BackImageScaling = Ownerdraw.ImageScaling.NormalFit;
            S.BackImagePadding = this.ToThicknessPair(1, 0);
            S.Padding = this.ToThicknessPair(1, 0);
            this[XElementStyles.SpinUpArrow] = S;

            S = new C1.Framework.Style(this);
            S.BackImageAlignment = Ownerdraw.ImageAlignment.Center;
            S.BackImageScaling = Ownerdraw.ImageScaling.NormalFit;
            S.BackImagePadding = this.ToThicknessPair(1, 0);
            S.Padding = this.ToThicknessPair(1, 0);
            this[XElementStyles.SpinDownArrow] = S;

            // Same settings as UpDownTextBox.
            S = new C1.Framework.Style(this);
            S.Font = ff;
            S.Padding = this.ToThickness(3, 3, 2, 4);
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            S.HorizontalAlignment = C1.Framework.Alignment.Near;
            S.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;
            S.WordWrap = false;
            this[XElementStyles.ComboTextBox] = S;

            // Same alignment and padding as SplitDropDown.
            S = new C1.Framework.Style(this);
            S.HorizontalAlignment = C1.Framework.Alignment.Near;
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            S.Padding = this.ToThickness(4, 3, 3, 3);
            this[XElementStyles.ComboDropDown] = S;

            // Lighter vertical padding than ComboDropDown: 3, 1, 2, 1.
            S = new C1.Framework.Style(this);
            S.HorizontalAlignment = C1.Framework.Alignment.Near;
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            S.Padding = this.ToThickness(3, 1, 2, 1);
            this[XElementStyles.DatePickerDropDown] = S;

            // Fills its parent with a padding of 2.
            S = new C1.Framework.Style(this);
            S.HorizontalAlignment = C1.Framework.Alignment.Stretch;
            S.VerticalAlignment = C1.Framework.Alignment.Stretch;
            S.Padding = this.ToUniformThickness(2);
            this[XElementStyles.InputImage] = S;
            S.Freeze(C1.Framework.DynamicStyle.Empty);

            // XElementStyles.ImageElement is a separate slot from XCoreStyles.ImageElement,
            // although both hold bare styles frozen with Empty.
            S = new C1.Framework.Style(this);
            this[XElementStyles.ImageElement] = S;
            S.Freeze(C1.Framework.DynamicStyle.Empty);

            // Centered, with a padding of 4.
            S = new C1.Framework.Style(this);
            S.Padding = this.ToUniformThickness(4);
            S.HorizontalAlignment = C1.Framework.Alignment.Center;
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            this[XElementStyles.NavigatorButton] = S;

            // Drop-down styles follow. The vertical and horizontal scroll bar groups are set up in
            // the same order with matching settings.
            S = new C1.Framework.Style(this);
            this[XDropDownStyles.VScrollBar] = S;
            S.Freeze(C1.Framework.DynamicStyle.Empty);

            S = new C1.Framework.Style(this);
            S.BackImageAlignment = Ownerdraw.ImageAlignment.Center;
            S.BackImageScaling = Ownerdraw.ImageScaling.NormalFit;
            this[XDropDownStyles.VScrollArrow] = S;

            S = new C1.Framework.Style(this);
            S.HorizontalAlignment = C1.Framework.Alignment.Center;
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            this[XDropDownStyles.VScrollBarButton] = S;

            S = new C1.Framework.Style(this);
            this[XDropDownStyles.VScrollBarThumb] = S;

            S = new C1.Framework.Style(this);
            this[XDropDownStyles.VScrollBarPage] = S;

            S = new C1.Framework.Style(this);
            this[XDropDownStyles.HScrollBar] = S;
            S.Freeze(C1.Framework.DynamicStyle.Empty);

            S = new C1.Framework.Style(this);
            S.BackImageAlignment = Ownerdraw.ImageAlignment.Center;
            S.BackImageScaling = Ownerdraw.ImageScaling.NormalFit;
            this[XDropDownStyles.HScrollArrow] = S;

            S = new C1.Framework.Style(this);
            S.HorizontalAlignment = C1.Framework.Alignment.Center;
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            this[XDropDownStyles.HScrollBarButton] = S;

            S = new C1.Framework.Style(this);
            this[XDropDownStyles.HScrollBarThumb] = S;

            S = new C1.Framework.Style(this);
            this[XDropDownStyles.HScrollBarPage] = S;

            // Both grip panels set Cursors.SizeNS, so the pointer becomes the north-south resize
            // cursor over them. They differ only in top padding, 2 against 1.
            S = new C1.Framework.Style(this);
            S.HorizontalAlignment = C1.Framework.Alignment.Center;
            S.VerticalAlignment = C1.Framework.Alignment.Near;
            S.Padding = this.ToThickness(0, 2, 0, 0);
            S.Cursor = Cursors.SizeNS;
            this[XDropDownStyles.ComboGripPanel] = S;
            S.Freeze(C1.Framework.DynamicStyle.Empty);

            S = new C1.Framework.Style(this);
            S.HorizontalAlignment = C1.Framework.Alignment.Center;
            S.VerticalAlignment = C1.Framework.Alignment.Near;
            S.Padding = this.ToThickness(0, 1, 0, 0);
            S.Cursor = Cursors.SizeNS;
            this[XDropDownStyles.ComboGripTopPanel] = S;
            S.Freeze(C1.Framework.DynamicStyle.Empty);

            // Only back image scaling is set, to NormalFit.
            S = new C1.Framework.Style(this);
            S.BackImageScaling = Ownerdraw.ImageScaling.NormalFit;
            this[XDropDownStyles.ComboGripHandle] = S;

            // Stretches horizontally, then is frozen with Empty.
            S = new C1.Framework.Style(this);
            S.HorizontalAlignment = C1.Framework.Alignment.Stretch;
            this[XDropDownStyles.Panel] = S;
            S.Freeze(C1.Framework.DynamicStyle.Empty);

            // Calendar styles start here. The pane grid gets a padding of 2.
            S = new C1.Framework.Style(this);
            S.Padding = this.ToUniformThickness(2);
            this[XCalendarStyles.PaneGrid] = S;
            S.Freeze(C1.Framework.DynamicStyle.Empty);

            // The header has a 3-unit bottom margin and a padding of 2, and is centered
            // horizontally while stretching vertically.
            S = new C1.Framework.Style(this);
            S.Margins = this.ToThickness(0, 0, 0, 3);
            S.Padding = this.ToUniformThickness(2);
            S.HorizontalAlignment = C1.Framework.Alignment.Center;
            S.VerticalAlignment = C1.Framework.Alignment.Stretch;
            this[XCalendarStyles.Header] = S;

            
                // The back brush provider comes from the brush set's a member for CalendarHeader.
                ds = new C1.Framework.DynamicStyle(S);
                ds.BackBrushProvider = ss.BrushSet.a(StyleBrush.CalendarHeader);
            
            S.Freeze(ds);

            // Header text uses ff and the TextFontPadding flag, centered both ways.
            S = new C1.Framework.Style(this);
            S.Font = ff;
            S.FontPadding = D;
            S.HorizontalAlignment = C1.Framework.Alignment.Center;
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            this[XCalendarStyles.HeaderText] = S;

            
                // Only the fore color is dynamic, taken from the color set's CalendarHeaderText
                // entry.
                ds = new C1.Framework.DynamicStyle(S);
                ds.ForeColor = ss.ColorSet[StyleColor.CalendarHeaderText];
            
            S.Freeze(ds);

            // PrevButton and NextButton mirror each other's side padding, 5 and 6 against 6 and 5.
            S = new C1.Framework.Style(this);
            S.Padding = this.ToThickness(5, 5, 6, 5);
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            this[XCalendarStyles.PrevButton] = S;
            S.Freeze(C1.Framework.DynamicStyle.Empty);

            S = new C1.Framework.Style(this);
            S.Padding = this.ToThickness(6, 5, 5, 5);
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            this[XCalendarStyles.NextButton] = S;
            S.Freeze(C1.Framework.DynamicStyle.Empty);

            // Back image centered with NormalFit, and not frozen here.
            S = new C1.Framework.Style(this);
            S.BackImageAlignment = Ownerdraw.ImageAlignment.Center;
            S.BackImageScaling = Ownerdraw.ImageScaling.NormalFit;
            this[XCalendarStyles.PrevNextArrow] = S;

            // Day headers are right-aligned through Far, with padding 4, 1, 4, 2.
            S = new C1.Framework.Style(this);
            S.Font = ff;
            S.FontPadding = D;
            S.Padding = this.ToThickness(4, 1, 4, 2);
            S.HorizontalAlignment = C1.Framework.Alignment.Far;
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            this[XCalendarStyles.DayHeader] = S;

            
                // The dynamic part adds a one-unit bottom border with the MenuSeparator brush,
                // plus the CalendarText fore color.
                ds = new C1.Framework.DynamicStyle(S);
                ds.Border = this.ToThickness(0, 0, 0, 1);
                ds.BorderBrush = ss.ColorSet.GetBrush(StyleColor.MenuSeparator);
                ds.ForeColor = ss.ColorSet[StyleColor.CalendarText];
            
            S.Freeze(ds);

            // Day, DayToday and DayTrail get identical settings in this method: ff, padding 0, 2,
            // 4, 2, far alignment and no wrapping. None of the three is frozen here.
            S = new C1.Framework.Style(this);
            S.Font = ff;
            S.FontPadding = D;
            S.Padding = this.ToThickness(0, 2, 4, 2);
            S.HorizontalAlignment = C1.Framework.Alignment.Far;
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            S.WordWrap = false;

            this[XCalendarStyles.Day] = S;

            S = new C1.Framework.Style(this);
            S.Font = ff;
            S.FontPadding = D;
            S.Padding = this.ToThickness(0, 2, 4, 2);
            S.HorizontalAlignment = C1.Framework.Alignment.Far;
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            S.WordWrap = false;
            this[XCalendarStyles.DayToday] = S;

            S = new C1.Framework.Style(this);
            S.Font = ff;
            S.FontPadding = D;
            S.Padding = this.ToThickness(0, 2, 4, 2);
            S.HorizontalAlignment = C1.Framework.Alignment.Far;
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            S.WordWrap = false;
            this[XCalendarStyles.DayTrail] = S;

            // DayCell and DayCellFocused are identical here. Both stretch on both axes.
            S = new C1.Framework.Style(this);
            S.HorizontalAlignment = C1.Framework.Alignment.Stretch;
            S.VerticalAlignment = C1.Framework.Alignment.Stretch;
            this[XCalendarStyles.DayCell] = S;

            S = new C1.Framework.Style(this);
            S.HorizontalAlignment = C1.Framework.Alignment.Stretch;
            S.VerticalAlignment = C1.Framework.Alignment.Stretch;
            this[XCalendarStyles.DayCellFocused] = S;

            // The bottom cell has 4 of top padding and is centered horizontally.
            S = new C1.Framework.Style(this);
            S.Padding = this.ToThickness(0, 4, 0, 0);
            S.HorizontalAlignment = C1.Framework.Alignment.Center;
            this[XCalendarStyles.BottomCell] = S;

            
                // The dynamic part adds a one-unit top border drawn with the MenuSeparator brush.
                ds = new C1.Framework.DynamicStyle(S);
                ds.Border = this.ToThickness(0, 1, 0, 0);
                ds.BorderBrush = ss.ColorSet.GetBrush(StyleColor.MenuSeparator);
            
            S.Freeze(ds);
            
            // Centered vertically, with child spacing of 6 by 0.
            S = new C1.Framework.Style(this);
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            S.ChildSpacing = this.ToSize(6, 0);
            this[XCalendarStyles.TodayDemo] = S;
            S.Freeze(C1.Framework.DynamicStyle.Empty);

            // Same font and alignment as the calendar HeaderText.
            S = new C1.Framework.Style(this);
            S.Font = ff;
            S.FontPadding = D;
            S.HorizontalAlignment = C1.Framework.Alignment.Center;
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            this[XCalendarStyles.TodayDemoText] = S;

            
                // The fore color is the CalendarText entry, the same one the day headers use.
                ds = new C1.Framework.DynamicStyle(S);
                ds.ForeColor = ss.ColorSet[StyleColor.CalendarText];
            
            S.Freeze(ds);

            // Menu styles start here. A menu item stretches horizontally, centers vertically and
            // has 2 of padding.
            S = new C1.Framework.Style(this);
            S.HorizontalAlignment = C1.Framework.Alignment.Stretch;
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            S.Padding = this.ToUniformThickness(2);
            this[XMenuStyles.MenuItem] = S;

            // Centered both ways, with a padding of 2.
            S = new C1.Framework.Style(this);
            S.Padding = this.ToUniformThickness(2);
            S.HorizontalAlignment = C1.Framework.Alignment.Center;
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            this[XMenuStyles.MenuImageCell] = S;
            S.Freeze(C1.Framework.DynamicStyle.Empty);

            // The back image padding of 4 is larger than the cell padding of 2.
            S = new C1.Framework.Style(this);
            S.BackImageAlignment = Ownerdraw.ImageAlignment.Center;
            S.BackImageScaling = Ownerdraw.ImageScaling.NormalFit;
            S.BackImagePadding = this.ToUniformThickness(4);
            S.Padding = this.ToUniformThickness(2);
            this[XMenuStyles.MenuToggleImageCell] = S;

            // Padded with the pair 5, 0.
            S = new C1.Framework.Style(this);
            S.HorizontalAlignment = C1.Framework.Alignment.Near;
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            S.Padding = this.ToThicknessPair(5, 0);
            this[XMenuStyles.MenuLabelCell] = S;
            S.Freeze(C1.Framework.DynamicStyle.Empty);

            // Stretches on both axes.
            S = new C1.Framework.Style(this);
            S.HorizontalAlignment = C1.Framework.Alignment.Stretch;
            S.VerticalAlignment = C1.Framework.Alignment.Stretch;
            this[XMenuStyles.MenuSplit] = S;

            // Padding of 2, 2, 1, 2. Its drop-down partner uses 7, 3, 7, 2.
            S = new C1.Framework.Style(this);
            S.HorizontalAlignment = C1.Framework.Alignment.Near;
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            S.Padding = this.ToThickness(2, 2, 1, 2);
            this[XMenuStyles.MenuSplitButton] = S;
            S.Freeze(C1.Framework.DynamicStyle.Empty);

            S = new C1.Framework.Style(this);
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            S.Padding = this.ToThickness(7, 3, 7, 2);
            this[XMenuStyles.MenuSplitDropDown] = S;

            // Padding of 7, 1, 5, 0, centered vertically.
            S = new C1.Framework.Style(this);
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            S.Padding = this.ToThickness(7, 1, 5, 0);
            this[XMenuStyles.SubmenuArrowCell] = S;
            S.Freeze(C1.Framework.DynamicStyle.Empty);

            // Uses ImageScaling.None, while most other arrow styles here use NormalFit.
            S = new C1.Framework.Style(this);
            S.BackImageAlignment = Ownerdraw.ImageAlignment.Center;
            S.BackImageScaling = Ownerdraw.ImageScaling.None;
            this[XMenuStyles.SubmenuArrowElement] = S;

            // Stretches horizontally and sits near vertically.
            S = new C1.Framework.Style(this);
            S.HorizontalAlignment = C1.Framework.Alignment.Stretch;
            S.VerticalAlignment = C1.Framework.Alignment.Near;
            this[XMenuStyles.ScrollableStack] = S;
            S.Freeze(C1.Framework.DynamicStyle.Empty);

            // Centered both ways.
            S = new C1.Framework.Style(this);
            S.HorizontalAlignment = C1.Framework.Alignment.Center;
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            this[XMenuStyles.StackScrollButton] = S;

            // Only the previous arrow gets a one-unit top margin. Both arrows use NormalFit.
            S = new C1.Framework.Style ( this );
            S.Margins = this.ToThickness(0, 1, 0, 0);
            S.BackImageScaling = Ownerdraw.ImageScaling.NormalFit;
            this[XMenuStyles.StackScrollArrowVPrev] = S;

            S = new C1.Framework.Style(this);
            S.BackImageScaling = Ownerdraw.ImageScaling.NormalFit;
            this[XMenuStyles.StackScrollArrowVNext] = S;

            S = new C1.Framework.Style(this);
            // The left margin comes from the MenuSeparatorLeftPadding constant and goes through
            // ToThickness with 1 above and 1 below. It is processed by the panel in the same way
            // as literal sides.
            S.Margins = this.ToThickness(ss.ConstSet[StyleConst.MenuSeparatorLeftPadding], 1, 0, 1);
            this[XMenuStyles.ItemSeparator] = S;

            
                // The back brush provider comes from the color set's a member for MenuSeparator.
                ds = new C1.Framework.DynamicStyle(S);
                ds.BackBrushProvider = cs.a(StyleColor.MenuSeparator);
            
            S.Freeze(ds);

            // Stretches horizontally, near vertically, and is frozen with Empty.
            S = new C1.Framework.Style(this);
            S.HorizontalAlignment = C1.Framework.Alignment.Stretch;
            S.VerticalAlignment = C1.Framework.Alignment.Near;
            this[XMenuStyles.GroupHeader] = S;
            S.Freeze(C1.Framework.DynamicStyle.Empty);

            // Padded with the pair 4, 2, near and centered.
            S = new C1.Framework.Style(this);
            S.Padding = this.ToThicknessPair ( 4, 2 );
            S.HorizontalAlignment = C1.Framework.Alignment.Near;
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            this[XMenuStyles.GroupHeaderOuter] = S;

            // Stretches both ways, with child spacing of 1 by 0.
            S = new C1.Framework.Style(this);
            S.HorizontalAlignment = C1.Framework.Alignment.Stretch;
            S.VerticalAlignment = C1.Framework.Alignment.Stretch;
            S.ChildSpacing = this.ToSize ( 1, 0 );
            this[XMenuStyles.GroupHeaderInner] = S;
            S.Freeze(C1.Framework.DynamicStyle.Empty);

            // Padded with the pair 6, 0. It is the last style assigned here.
            S = new C1.Framework.Style(this);
            S.VerticalAlignment = C1.Framework.Alignment.Center;
            S.HorizontalAlignment = C1.Framework.Alignment.Near;
            S.Padding = this.ToThicknessPair(6, 0);
            this[XMenuStyles.HeaderTextCell] = S;
            S.Freeze(C1.Framework.DynamicStyle.Empty);

        } //End Of Function

        // Fields - private
        GaldaZoPanel owner;
        /// <summary>
        /// Null until BuildStyles stores the panel's InputStyle, and then replaced on each later
        /// call.
        /// </summary>
        InputStyle inputStyle;
        /// <summary>
        /// Each array is sized once in the constructor from its enum's name count and never
        /// resized. BuildStyles only replaces the styles inside it.
        /// </summary>
        C1.Framework.Style[] coreStyles;
        /// <summary>
        /// Indexed by XElementStyles values.
        /// </summary>
        C1.Framework.Style[] elementStyles;
        /// <summary>
        /// Indexed by XDropDownStyles values.
        /// </summary>
        C1.Framework.Style[] dropDownStyles;
        /// <summary>
        /// Indexed by XCalendarStyles values.
        /// </summary>
        C1.Framework.Style[] calendarStyles;
        /// <summary>
        /// Indexed by XMenuStyles values.
        /// </summary>
        C1.Framework.Style[] menuStyles;

    }
}
