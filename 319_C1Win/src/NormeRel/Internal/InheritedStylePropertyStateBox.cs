/*
 * Shows a 16 by 16 picture whose image and tooltip reflect one of four style-property states, and
 * raises ImageClick when that picture is clicked in any state other than None. The four images
 * come from their own properties, each limited to 16 by 16, and are pushed into the picture box
 * only when State is assigned, so changing an image later does not alter the picture until State
 * is set again. ShowStateImage hides or shows the picture without touching the state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.NormeRel.Internal
{
    public enum InheritedStylePropertyStateBoxState
    {
        None,
        Specified,
        Inherited,
        Overridden
    }

    internal partial class InheritedStylePropertyStateBox : UserControl
    {
        private Image _imageNone;
        private Image _imageSpecified;
        private Image _imageInherited;
        private Image _imageOverridden;

        private InheritedStylePropertyStateBoxState _state;

        /// <summary>
        /// One ToolTip owned by this control, reused for the picture box across every state change.
        /// </summary>
        private readonly ToolTip _toolTip;
        private bool _showStateImage;

        public event EventHandler ImageClick;

        /// <summary>
        /// Upper bound used by CheckImageSize, matching the picture box size set in
        /// InitializeComponent.
        /// </summary>
        private readonly Size _imageMaxSize = new Size(16, 16);

        public InheritedStylePropertyStateBox()
        {
            InitializeComponent();
            _toolTip = new ToolTip();
            _showStateImage = true;

            // Clicks go through OnImageClick, which filters by state before raising ImageClick.
            _pictureBox.Click += delegate { OnImageClick(); };
        }

        public bool ShowStateImage
        {
            get
            {
                return _showStateImage;
            }
            set
            {
                _showStateImage = value;
                _pictureBox.Visible = _showStateImage;
            }
        }

        public InheritedStylePropertyStateBoxState State
        {
            get
            {
                return _state;
            }
            set
            {
                // The switch picks image and tooltip text; None clears the tooltip with an empty
                // string, and a value outside the four members throws ArgumentOutOfRangeException
                // after the field has already been stored.
                _state = value;
                switch (_state)
                {
                    case InheritedStylePropertyStateBoxState.None:
                        {
                            _pictureBox.Image = _imageNone;
                            _toolTip.SetToolTip(_pictureBox, string.Empty);
                        }
                        break;
                    case InheritedStylePropertyStateBoxState.Specified:
                        {
                            _pictureBox.Image = _imageSpecified;
                            _toolTip.SetToolTip(_pictureBox, Const.StylePropertyToolTips.Specified);
                        }
                        break;
                    case InheritedStylePropertyStateBoxState.Inherited:
                        {
                            _pictureBox.Image = _imageInherited;
                            _toolTip.SetToolTip(_pictureBox, Const.StylePropertyToolTips.Inherited);
                        }
                        break;
                    case InheritedStylePropertyStateBoxState.Overridden:
                        {
                            _pictureBox.Image = _imageOverridden;
                            _toolTip.SetToolTip(_pictureBox, Const.StylePropertyToolTips.Overridden);
                        }
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        public Image ImageNone
        {
            get
            {
                return _imageNone;
            }
            set
            {
                CheckImageSize(value);
                _imageNone = value;
            }
        }

        public Image ImageSpecified
        {
            get
            {
                return _imageSpecified;
            }
            set
            {
                CheckImageSize(value);
                _imageSpecified = value;
            }
        }

        public Image ImageInherited
        {
            get
            {
                return _imageInherited;
            }
            set
            {
                CheckImageSize(value);
                _imageInherited = value;
            }
        }

        public Image ImageOverridden
        {
            get
            {
                return _imageOverridden;
            }
            set
            {
                CheckImageSize(value);
                _imageOverridden = value;
            }
        }

        /// <summary>
        /// Null passes, so an image can be cleared; each dimension is checked on its own, so a 16
        /// by 20 or a 20 by 16 image throws ArgumentException.
        /// </summary>
        private void CheckImageSize(Image image)
        {
            if (image == null)
            {
                return;
            }

            if (image.Size.Height > _imageMaxSize.Height ||
                image.Size.Width > _imageMaxSize.Width)
            {
                throw new ArgumentException("Image size must be less or equal 16x16", "image");
            }
        }

        private void OnImageClick()
        {
            // Clicks in the None state are ignored; the event is raised with this control as
            // sender and empty arguments.
            switch (_state)
            {
                case InheritedStylePropertyStateBoxState.Specified:
                case InheritedStylePropertyStateBoxState.Overridden:
                case InheritedStylePropertyStateBoxState.Inherited:
                    {
                        if (ImageClick != null)
                        {
                            ImageClick(this, EventArgs.Empty);
                        }
                    }
                    break;
            }
        }
    }
}
