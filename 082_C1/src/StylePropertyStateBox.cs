using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// User control used to determine inherited style property state.
/// </summary>
internal class StylePropertyStateBox : UserControl
{
    private Image _ownOverridenImage;
    private Image _inheritedImage;
    private Image _inheritedOverridenImage;
    private Image _ownImage;
    private StateBoxAlignment _inheritedStyleProperyState;

    /// <summary>
    /// This is the limit for every state image and matches the 16x16 picture box.
    /// </summary>
    private readonly Size _imageSize = new Size(16, 16);
    private readonly ToolTip _tooltip;
    private bool _isVisible;

    private System.ComponentModel.IContainer components;
    private PictureBox _pictureBox;

    public event EventHandler ImageClicked;

    /// <summary>
    /// Initializes a new instance of the <see cref="StylePropertyStateBox"/> class.
    /// </summary>
    public StylePropertyStateBox()
    {
        this.InitializeComponent();
        this._tooltip = new ToolTip();
        this._isVisible = true;
        // Clicks on the picture are filtered by state before ImageClicked is raised.
        this._pictureBox.Click += (o, args) => this.HandleOpenStylesClick();
    }

    /// <summary>
    /// Gets or sets a value indicating whether the picture is visible.
    /// </summary>
    public bool ShowPicture
    {
        get
        {
            return this._isVisible;
        }
        set
        {
            this._isVisible = value;
            this._pictureBox.Visible = this._isVisible;
        }
    }

    /// <summary>
    /// Gets or sets the inheritance state of the style property.
    /// </summary>
    public StateBoxAlignment State
    {
        get
        {
            return this._inheritedStyleProperyState;
        }
        set
        {
            // The value is stored before the switch, so an unknown value is kept even though the
            // switch throws.
            this._inheritedStyleProperyState = value;
            // The property names do not match the states. Default2 shows NoneImage,
            // InheritedNotOverridden shows LocalImage, InheritedOverridden shows InheritedImage,
            // and AmbientNotOverridden shows OverriddenImage.
            switch (this._inheritedStyleProperyState)
            {
                case StateBoxAlignment.Default2:
                    this._pictureBox.Image = this._ownImage;
                    this._tooltip.SetToolTip(this._pictureBox, String.Empty);
                    break;
                case StateBoxAlignment.InheritedNotOverridden:
                    this._pictureBox.Image = this._inheritedImage;
                    this._tooltip.SetToolTip(this._pictureBox,
                                             EditorConstants.ItemNames.Name3);
                    break;
                case StateBoxAlignment.InheritedOverridden:
                    this._pictureBox.Image = this._ownOverridenImage;
                    this._tooltip.SetToolTip(this._pictureBox,
                                    EditorConstants.ItemNames.Name1);
                    break;
                case StateBoxAlignment.AmbientNotOverridden:
                    this._pictureBox.Image = this._inheritedOverridenImage;
                    this._tooltip.SetToolTip(this._pictureBox,
                                             EditorConstants.ItemNames.Name2);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }

    /// <summary>
    /// Gets or sets an image that represents that style property is 
    /// inherited and overridden by the child.
    /// </summary>
    public Image InheritedImage
    {
        get
        {
            return this._ownOverridenImage;
        }
        set
        {
            // Images are copied into the picture box only by the State setter. After changing an
            // image, set State again for the change to appear.
            this.ValidateImage(value);
            this._ownOverridenImage = value;
        }
    }
    /// <summary>
    /// Gets or sets an image that represents that style property is 
    /// inherited and not overridden.
    /// </summary>
    public Image LocalImage
    {
        get
        {
            return this._inheritedImage;
        }
        set
        {
            this.ValidateImage(value);
            this._inheritedImage = value;
        }
    }
    /// <summary>
    /// Gets or sets an image that represents that style property is 
    /// taken from the ambient style and not overridden.
    /// </summary>
    public Image OverriddenImage
    {
        get
        {
            return this._inheritedOverridenImage;
        }
        set
        {
            this.ValidateImage(value);
            this._inheritedOverridenImage = value;
        }
    }
    /// <summary>
    /// Gets or sets an image that represents that style property is 
    /// not inherited.
    /// </summary>
    public Image NoneImage
    {
        get
        {
            return this._ownImage;
        }
        set
        {
            this.ValidateImage(value);
            this._ownImage = value;
        }
    }
    /// <summary>
    /// A null image is accepted and clears the image. An image larger than 16 pixels in either
    /// direction is rejected, while smaller sizes such as 16x12 are allowed.
    /// </summary>
    private void ValidateImage(Image image)
    {
        if (image == null)
        {
            return;
        }
        if (image.Size.Height > this._imageSize.Height ||
            image.Size.Width > this._imageSize.Width)
        {
            throw new ArgumentException("Image size must be less or equal 16x16", "image");
        }
    }

    private void HandleOpenStylesClick()
    {
        // Clicks in the Default2 state are ignored. Only the inherited and ambient states raise
        // ImageClicked.
        if (this._inheritedStyleProperyState == StateBoxAlignment.InheritedOverridden ||
            this._inheritedStyleProperyState == StateBoxAlignment.AmbientNotOverridden ||
            this._inheritedStyleProperyState == StateBoxAlignment.InheritedNotOverridden)
        {
            if (ImageClicked != null)
            {
                ImageClicked(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (null != components))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
        this._pictureBox = new System.Windows.Forms.PictureBox();
        ((System.ComponentModel.ISupportInitialize)(this._pictureBox)).BeginInit();
        this.SuspendLayout();
        // 
        // _pictureBox
        // 
        this._pictureBox.Location = new System.Drawing.Point(0, 0);
        this._pictureBox.Name = "_pictureBox";
        this._pictureBox.Size = new System.Drawing.Size(16, 16);
        this._pictureBox.TabIndex = 0;
        this._pictureBox.TabStop = false;
        // 
        // StylePropertyStateBox
        // 
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
        this.Controls.Add(this._pictureBox);
        this.Name = "InheritedStylePropertyStateBox";
        this.Size = new System.Drawing.Size(16, 16);
        ((System.ComponentModel.ISupportInitialize)(this._pictureBox)).EndInit();
        this.ResumeLayout(false);
    }
    #endregion
}
