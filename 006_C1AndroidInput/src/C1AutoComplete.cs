using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using C1.Android.Core;
using C1.DataCollection;
using Orientation = Android.Content.Res.Orientation;
using Java.Lang;

namespace C1.Android.Input
{
    /// <summary>
    /// This control allows users to select items from a dropdown list or type values directly.
    /// The values in the text box automatically match the closest item on the list as you type.
    /// </summary>
    [C1LicensedControl]
    public class C1AutoComplete : C1ComboBox
    {
        #region Constructors

        /// <summary>
        /// Constructs a new instance of the <see cref="C1AutoComplete" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public C1AutoComplete(Context context)
            : this(context, null)
        {
        }

        /// <summary>
        /// Constructs a new instance of the <see cref="C1AutoComplete" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="attrs">The attributes.</param>
        public C1AutoComplete(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        #endregion Constructors
    }
}
