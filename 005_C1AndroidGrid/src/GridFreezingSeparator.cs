using Android.Content;
using C1.Android.Core;

namespace C1.Android.Grid
{
    /// <summary>
    /// Represents a custom element used in order to provide a freezing separator between the columns/rows (it handles the correct drawing of the freeze splitters).
    /// </summary>
    internal class GridFreezingSeparator : C1Border
    {
        /// <summary>
        /// The setter applies this directly as a render translation along one axis; the layout
        /// position is left as it is.
        /// </summary>
        private double? _offset;

        public GridFreezingSeparator(Context context) : base(context)
        {
            
        }

        /// <summary>
        /// Gets the offset used for movement of the freezing line.
        /// </summary>
        public double? Offset
        {
            get { return _offset; }
            // Setting null throws, because .Value is read without a check. The separator moves
            // along X when IsVertical is set, otherwise along Y.
            internal set
            {
                _offset = value;

                if (IsVertical)
                {
                    this.SetRenderTranslateX(_offset.Value);
                }
                else
                {
                    this.SetRenderTranslateY(_offset.Value);
                }
            }
        }

        /// <summary>
        /// Gets whether the separator is in height or width straint.
        /// </summary>
        public bool IsVertical
        {
            // Set this before Offset. The setter reads it only at assignment, so changing it later
            // does not move the translation to the other axis.
            get;
            set;
        }
    }
}
