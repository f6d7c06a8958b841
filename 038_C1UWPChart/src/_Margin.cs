namespace C1.UWP.Chart
{
    /// <summary>
    /// User <see cref="ChartArea"/>_Margin structure.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public struct _Margin
    {
        /// <summary>
        /// Define left border.
        /// </summary>
        public double Left;

        /// <summary>
        /// Define right border.
        /// </summary>
        public double Right;

        /// <summary>
        /// Define top border.
        /// </summary>
        public double Top;

        /// <summary>
        /// Define bottom border.
        /// </summary>
        public double Bottom;

        /// <summary>
        /// Moves the edges of the <see cref="C1.UWP.Chart._Rect"/>.
        /// </summary>
        /// <param name="rect"><see cref="C1.UWP.Chart._Rect"/> to change by applied margins.</param>
        /// <returns>Return new <see cref="C1.UWP.Chart._Rect"/>.</returns>
        public _Rect Apply(_Rect rect)
        {
            // _Rect is a value type (it is used as _Rect?), so the caller's rect is left as is and
            // the shifted copy is returned.
            rect.Left += Left;
            rect.Top += Top;
            // Each size shrinks by both opposite margins. For example, width 100 with Left 10 and
            // Right 5 gives width 85, starting 10 further right. Margins larger than the size give
            // a negative size.
            rect.Width -= (Left + Right);
            rect.Height -= (Top + Bottom);
            return rect;
        }
    }
}
