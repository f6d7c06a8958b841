// The ids of the masked text view's layout attributes, as the Android build generates them from the attribute
// declarations (Resource.Styleable.X is the list of attribute ids of the styleable X; X_attr is that attribute's index
// in it). No file of the part holds the generated class: written from its callers (C1MaskedTextView, C1DropDown, C1ComboBox), an id and an
// index each.
namespace C1.Android.Input
{
    public partial class Resource
    {
        public partial class Styleable
        {
            public static readonly int[] C1MaskedTextView = { 0x7f010001, 0x7f010002, 0x7f010003, 0x7f010004, 0x7f010005 };
            public const int C1MaskedTextView_c1_mask = 0;
            public const int C1MaskedTextView_c1_placeholder1 = 1;
            public const int C1MaskedTextView_c1_placeholderColor = 2;
            public const int C1MaskedTextView_c1_promptChar = 3;
            public const int C1MaskedTextView_c1_textAlignment = 4;
            public static readonly int[] C1DropDown = { 0x7f010010, 0x7f010011, 0x7f010012, 0x7f010013, 0x7f010014, 0x7f010015, 0x7f010016, 0x7f010017, 0x7f010018, 0x7f010019, 0x7f01001a, 0x7f01001b, 0x7f01001c, 0x7f01001d, 0x7f01001e, 0x7f01001f };
            public const int C1DropDown_c1_animated = 0;
            public const int C1DropDown_c1_autoClose = 1;
            public const int C1DropDown_c1_buttonColor = 2;
            public const int C1DropDown_c1_dropDownBackgroundColor = 3;
            public const int C1DropDown_c1_dropDownBehavior = 4;
            public const int C1DropDown_c1_dropDownBorderColor = 5;
            public const int C1DropDown_c1_dropDownBorderWidth = 6;
            public const int C1DropDown_c1_dropDownDirection = 7;
            public const int C1DropDown_c1_dropDownHeight = 8;
            public const int C1DropDown_c1_dropDownOpen = 9;
            public const int C1DropDown_c1_dropDownWidth = 10;
            public const int C1DropDown_c1_headerBackgroundColor1 = 11;
            public const int C1DropDown_c1_headerBorderColor = 12;
            public const int C1DropDown_c1_headerBorderWidth = 13;
            public const int C1DropDown_c1_minDropDownHeight = 14;
            public const int C1DropDown_c1_showButton = 15;
            public static readonly int[] C1ComboBox = { 0x7f010030, 0x7f010031, 0x7f010032, 0x7f010033, 0x7f010034, 0x7f010035, 0x7f010036, 0x7f010037, 0x7f010038, 0x7f010039, 0x7f01003a };
            public const int C1ComboBox_c1_autoComplete = 0;
            public const int C1ComboBox_c1_displayMemberPath = 1;
            public const int C1ComboBox_c1_gravity = 2;
            public const int C1ComboBox_c1_isEditable = 3;
            public const int C1ComboBox_c1_placeholder = 4;
            public const int C1ComboBox_c1_selectedIndex = 5;
            public const int C1ComboBox_c1_selectedValuePath = 6;
            public const int C1ComboBox_c1_text = 7;
            public const int C1ComboBox_c1_textColor1 = 8;
            public const int C1ComboBox_c1_textSize1 = 9;
            public const int C1ComboBox_c1_typeface1 = 10;
        }

        public partial class Drawable
        {
            public const int menu_dropdown_panel_holo_light = 0x7f020001;
        }
    }
}
