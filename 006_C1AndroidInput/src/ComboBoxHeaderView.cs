using Android.App;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using C1.Android.Core;

namespace C1.Android.Input
{
    /// <summary>
    /// <para>Class of the edit text at top.</para>
    /// <para>Supports to close dropdown when clicked outside of dropdown.</para>
    /// </summary>
    public class ComboBoxHeaderView : C1EditText
    {
        /// <summary>
        /// Constructs a new instance of the <see cref="ComboBoxHeaderView" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="source">The instance of <see cref="C1ComboBox"/>.</param>
        public ComboBoxHeaderView(Context context, C1ComboBox source) : base(context)
        {
            ComboBox = source;

            // The system's scaled touch slop: the pointer travel, in pixels, under which a gesture
            // still counts as a tap.
            TouchSlop = ViewConfiguration.Get(context).ScaledTouchSlop;
        }

        /// <summary>
        /// ComboBox
        /// </summary>
        public C1ComboBox ComboBox { get; set; }

        /// <summary>Shows the combo box's text, the caret at its end.</summary>
        internal void Update()
        {
            Text = ComboBox.Text ?? string.Empty;
            SetSelection(Text.Length);
        }
    }
}
