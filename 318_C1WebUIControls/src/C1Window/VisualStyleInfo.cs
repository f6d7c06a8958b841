namespace C1.Web.UI.Controls.C1Window
{
    /// <summary>
    /// A structure that encapsulates the visible size and the status area height of a C1Window.
    /// The height includes the status area when the window shows it.
    /// </summary>
    internal struct VisualStyleInfo
    {
        private int _height;
        private readonly int _statusHeight;
        private int _width;
        private readonly C1Window _window;

        internal VisualStyleInfo(int width, int height, int statusHeight, C1Window window)
        {
            _width = width;
            _height = height;
            _statusHeight = statusHeight;
            _window = window;
        }

        internal int Width
        {
            get { return _width; }
            set { _width = value; }
        }

        internal int Height
        {
            get
            {
                int height = _height;
                // The status height is added on every read, so assigning the value read back from
                // Height stores it with the status area included; for example 300 with a 20 status
                // bar reads as 320.
                if (_window.StatusVisible) height += _statusHeight;

                return height;
            }
            set { _height = value; }
        }
    }
}
