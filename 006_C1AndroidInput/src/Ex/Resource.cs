// The ids of the masked text view's layout attributes, as the Android build generates them from the attribute
// declarations (Resource.Styleable.X is the list of attribute ids of the styleable X; X_attr is that attribute's index
// in it). No file of the part holds the generated class: written from its callers (C1MaskedTextView), an id and an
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
        }
    }
}
