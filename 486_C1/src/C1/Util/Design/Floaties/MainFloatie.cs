/*
 * A small floatie with two states. Closed, it shows only a button that opens it; open, it shows
 * its other items and a button that closes it. Each timer tick checks CanShow and shows or hides
 * the floatie, unless another floatie is tracking inside its owner's drop-down. The open state
 * also controls the drop shadow and the help display. Button images are loaded once from embedded
 * data, and an inverted copy of each is made for dark backgrounds.
 */
namespace C1.Util.Design.Floaties
{
    using System;
    using System.Windows.Forms;
	using System.Drawing;
	using System.ComponentModel;

    /// <summary>
    /// Localized tooltip texts. Each property passes its own getter's MethodInfo together with
    /// fallback English text.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class FloatiesStrings
    {
        public static string OpenMainMenu
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Open the main menu", null);
            }
        }
        public static string CloseMainMenu
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Close the main menu", null);
            }
        }

        public static global::System.Globalization.CultureInfo UICulture
        {
            get { return System.Globalization.CultureInfo.CurrentUICulture; }
        }
    }

    internal class MainFloatie : PopupFloatie
    {
        #region Static fields
        /// <summary>
        /// Base64 image data, decoded into bitmaps in the static constructor.
        /// </summary>
        static string s_dataMainMenuClose = 
"iVBORw0KGgoAAAANSUhEUgAAAAkAAAAQCAYAAADESFVDAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjw" +
"v8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAAAlwSFlzAAAL" +
"OgAACzoBZH9XDQAAAE5JREFUKFNj/P//PwNBAFJECBNUALaJkCnkKQJ6AKgR4UYYH24dSABZETIfrAgm" +
"ANcJ1YBiElGKkE2DuQnDOmQJvA7HF140CkxcVhJlHQDEO2apEwH54AAAAABJRU5ErkJggg==";

        static string s_dataMainMenuOpen =
"iVBORw0KGgoAAAANSUhEUgAAAAkAAAAICAYAAAArzdW1AAAAAXNSR0IArs4c6QAAAARnQU1BAACxjw" +
"v8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAAAlwSFlzAAAL" +
"OgAACzoBZH9XDQAAADdJREFUKFNj/P//PwNBAFUEpP4zwDBQEyofpghZAsRG4SMrgknAFMH5JCtCdh" +
"NW6wg6HFkBNjYA40aPcjgSSywAAAAASUVORK5CYII=";

        /// <summary>
        /// Backing field for IsOpen. The constructor flips it once so that the first assignment
        /// runs the full layout.
        /// </summary>
        private bool _isOpen;
        private ToolStripButton _openButton;
        private ToolStripButton _closeButton;

        /// <summary>
        /// Color written into the background pixels of both image copies. The buttons mark it as
        /// transparent.
        /// </summary>
        static System.Drawing.Color s_transColor = Color.Magenta;
        static Bitmap s_mainMenuOpenImage = null;
        static Bitmap s_mainMenuCloseImage = null;
        static Bitmap s_mainMenuOpenImageInv = null;
        static Bitmap s_mainMenuCloseImageInv = null;

        /// <summary>
        /// Strip padding when closed and when open. The closed value also enters the strip size
        /// computed in IsOpen.
        /// </summary>
        static System.Windows.Forms.Padding s_closedPadding = new Padding(1, 0, 0, 0);
        static System.Windows.Forms.Padding s_openPadding = new Padding(2, 1, 2, 1);

        private const int s_openButtonDX = 2;
        private const int s_openButtonDY = 2;
        private const int s_closeButtonDX = 2;

        private IContainer components;
        #endregion
        #region Constructors
        /// <summary>
        /// Decodes each image, clones it, and then PrepImages makes the background transparent in
        /// both copies and color-inverts the clone.
        /// </summary>
        static MainFloatie()
        {
            s_mainMenuCloseImage = new Bitmap(
                new System.IO.MemoryStream(Convert.FromBase64String(s_dataMainMenuClose)));
            s_mainMenuCloseImageInv = s_mainMenuCloseImage.Clone() as Bitmap;
            PrepImages(s_mainMenuCloseImage, s_mainMenuCloseImageInv);
            s_mainMenuOpenImage = new Bitmap(
                new System.IO.MemoryStream(Convert.FromBase64String(s_dataMainMenuOpen)));
            s_mainMenuOpenImageInv = s_mainMenuOpenImage.Clone() as Bitmap;
            PrepImages(s_mainMenuOpenImage, s_mainMenuOpenImageInv);
        }

        /// <summary>
        /// Replaces the base strip's items with the two buttons and hides the help control. It then
        /// forces the closed layout and hooks the items through FloatieConstructed, which must come
        /// last.
        /// </summary>
        public MainFloatie(IFloatieOwner owner) : base(owner, typeof(MainFloatie))
        {
            InitializeComponent();

            this.m_toolStrip.SuspendLayout();
            this.m_help.SuspendLayout();
            this.SuspendLayout();

            this.m_toolStrip.Items.Clear();
            this.m_help.Visible = false;
            this.Padding = Padding.Empty;
            _openButton = new ToolStripButton();
            // Buttons on a dark background get the inverted image so the glyph stays visible.
            if (IsDarkColor(_openButton.BackColor))
                _openButton.Image = s_mainMenuOpenImageInv;
            else
                _openButton.Image = s_mainMenuOpenImage;
            _openButton.ImageTransparentColor = s_transColor;
            
			_openButton.ToolTipText = FloatiesStrings.OpenMainMenu;
            _openButton.AutoSize = false;
            _openButton.ImageScaling = ToolStripItemImageScaling.None;
            // The button is sized to the image plus 4 pixels, with scaling off, so the closed
            // strip size computed in IsOpen is predictable.
            _openButton.Width = s_mainMenuOpenImage.Width + 4;
            _openButton.Height = s_mainMenuOpenImage.Height + 4;
            _openButton.Padding = Padding.Empty;
            _openButton.Click += new EventHandler(_openButton_Click);
            m_toolStrip.Items.Add(_openButton);

            _closeButton = new ToolStripButton();
            if (IsDarkColor(_closeButton.BackColor))
                _closeButton.Image = s_mainMenuCloseImageInv;
            else
                _closeButton.Image = s_mainMenuCloseImage;
            _closeButton.ImageTransparentColor = s_transColor;
			
            _closeButton.ToolTipText = FloatiesStrings.CloseMainMenu;
            _closeButton.AutoSize = false;
            _closeButton.ImageScaling = ToolStripItemImageScaling.None;
            _closeButton.Width = s_mainMenuCloseImage.Width + 4;
            _closeButton.Padding = Padding.Empty;
            _closeButton.Click += new EventHandler(_closeButton_Click);
            m_toolStrip.Items.Add(_closeButton);

            // _isOpen starts false and becomes true here, so assigning IsOpen = false changes the
            // value and runs the setter. The floatie therefore starts in the laid-out closed
            // state.
            _isOpen = !_isOpen; // force update on IsOpen property
            IsOpen = !_isOpen;

            this.m_toolStrip.ResumeLayout(true);
            this.m_help.ResumeLayout(true);
            this.ResumeLayout(true);

            FloatieConstructed();
        }

        /// <summary>
        /// Marks this as the main floatie, which stays visible even while another floatie tracks.
        /// </summary>
        protected override bool IsMain
        {
            get { return true; }
        }
        /// <summary>
        /// A shadow is drawn only in the open state.
        /// </summary>
        protected override bool HasShadow
        {
            get { return IsOpen; }
        }
        #region Visibility check
        /// <summary>
        /// The floatie should be visible when CanShow passes and no other floatie is tracking
        /// inside its owner's drop-down. Show or Hide runs only when this differs from the current
        /// state, and the shadow is drawn right after showing.
        /// </summary>
        protected override void OnTimerTick()
        {
            // (0) Check 
            try
            {
                bool shouldBeVisible = CanShow() &&
                    (FloatieBase.TrackingFloatie == null ||
                    FloatieBase.TrackingFloatie == this ||
                    !FloatieBase.TrackingFloatie.InOwnerDropDown);

                if (shouldBeVisible != Visible)
                {
                    if (shouldBeVisible)
                    {
                        Show();
                        DrawShadow();
                    }
                    else
                        Hide();
                }

                // Help is shown only while the floatie is visible, open, and ShowHelp is set.
                HandleHelpOnTimerTick(this.Visible && ShowHelp && IsOpen);

            }
            catch { ;}
        }

        /// <summary>
        /// Closing also turns help off, so reopening from inside a drop-down does not bring it
        /// back.
        /// </summary>
        void _closeButton_Click(object sender, EventArgs e)
        {
            ShowHelp = false;
            IsOpen = false;
        }
        /// <summary>
        /// Help is turned on only when the floatie is opened outside the owner's drop-down.
        /// </summary>
        void _openButton_Click(object sender, EventArgs e)
        {
            IsOpen = true;
            if (!InOwnerDropDown)
                ShowHelp = true;
        }
        #endregion

        /// <summary>
        /// Changing the value toggles which items are visible and resizes the strip: it auto-sizes
        /// when open and has a fixed size when closed. It then updates the shadow. Assigning the
        /// current value does nothing.
        /// </summary>
        public bool IsOpen
        {
            get
            {
                return _isOpen;
            }
            set
            {
                if (value != _isOpen)
                {
                    _isOpen = value;

                    this.SuspendLayout();        // 1
                    this.m_toolStripPanel.SuspendLayout();// (0)
                    this.m_toolStrip.SuspendLayout();   // (2)
                    this.m_help.SuspendLayout();        // (3)

                    // The open button is the only item visible when closed. Every other item,
                    // including the close button, is visible only when open.
                    foreach (ToolStripItem item in m_toolStrip.Items)
                    {
                        if (item == _openButton)
                            item.Visible = !_isOpen;
                        else
                            item.Visible = _isOpen;
                    }
                    if (_isOpen)
                    {
                        m_toolStrip.AutoSize = true;
                        m_toolStrip.Padding = s_openPadding;
                    }
                    else
                    {
                        // (3)
                        m_toolStrip.AutoSize = false;
                        m_toolStrip.CanOverflow = false;
                        m_toolStrip.Padding = s_closedPadding;
                        // update to size of MainMenuButton
                        Size newSize = _openButton == null ? Size.Empty : _openButton.Size;
                        // The closed strip is the open button's size plus padding and 2. For
                        // example, a 20x20 button with padding (1,0,0,0) gives 20+1+2 by 20+0+2,
                        // which is 23x22.
                        newSize.Width += s_closedPadding.Horizontal + 2;
                        newSize.Height += s_closedPadding.Vertical + 2;
                        m_toolStrip.Size = newSize;

                    }

                    this.m_toolStrip.ResumeLayout(true);
                    this.m_toolStripPanel.ResumeLayout(true);
                    this.m_help.ResumeLayout(true);               
                            this.ResumeLayout(false);             
                            PerformLayout();

                    // The shadow is attached after layout so it matches the new size, and it is
                    // removed when closed, in line with HasShadow.
                    if (_isOpen)
                        DrawShadow();
                    else
                        HideShadow();
                }
            }
        }
        #region Helpers
        /// <summary>
        /// A color is dark only when all three channels are below 64. For example, (30,30,30) is
        /// dark, but (30,30,100) is not.
        /// </summary>
        static bool IsDarkColor(Color c)
        {
            return (c.R < 64) && (c.G < 64) && (c.B < 64);
        }
        /// <summary>
        /// The top-left pixel is taken as the background. Every pixel equal to it becomes the
        /// transparent color in both copies. Other pixels are RGB-inverted in the second copy, so
        /// (200,200,200) becomes (55,55,55), and their alpha is set to opaque.
        /// </summary>
        private static void PrepImages(Bitmap bmpDirect, Bitmap bmpInverted)
        {
            if (bmpDirect == null || bmpInverted == null)
                return;
            Color cback = bmpDirect.GetPixel(0, 0);
            for (int i = 0; i < bmpDirect.Width; i++)
            {
                for (int j = 0; j < bmpDirect.Height; j++)
                {
                    Color c = bmpDirect.GetPixel(i, j);
                    if (c == cback)
                    {
                        bmpDirect.SetPixel(i, j, s_transColor);
                        bmpInverted.SetPixel(i, j, s_transColor);
                    }
                    else
                        bmpInverted.SetPixel(i, j, Color.FromArgb(255 - c.R, 255 - c.G, 255 - c.B));
                }
            }
        }

        #endregion
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
            base.Dispose(disposing);
		}
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
		}
        #endregion
        #endregion
    }
}
