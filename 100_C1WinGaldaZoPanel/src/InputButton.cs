using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Windows.Forms;
using System.Xml;

using C1.Win.GaldaZoPanel.Localization;

namespace C1.Win.GaldaZoPanel
{
	/// <summary>
	/// Represents a Button element.
	/// </summary>
	[DefaultEvent("Click")]
	public class InputButton : InputComponent, IButtonBehavior
	{
		#region Fields
		private DialogResult _dialogRes = DialogResult.None;
		#endregion

		#region Ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="InputButton"/> class.
		/// </summary>
		public InputButton() : base()
		{
		} 

		#endregion

		#region Overrides
		internal override void CreateElement()
		{
			// XInputButton casts this element, so it must remain a ButtonElement.
			XInputElement = new XInputButton(this);
		}

		internal override void InitializeNewItem(InputComponentCollection collection)
		{
			// Only freshly created items get the default image and caption; loaded items get
			// theirs from XML.
			Image = InputUtil.GetDefaultImage();
			Text = Strings.Misc.Button;
		}
		#endregion 

		#region Load/Save

		/// <summary>
		/// Attribute names here must stay in step with Save, which omits values equal to their
		/// defaults.
		/// </summary>
		internal override void Load(XmlNode node)
		{
			LoadProperties(node, ElementKeys.Button);
			CheckOnClick = InputUtil.Read(node, "checkOnClick", false);

			// Pressed
			string value = InputUtil.Read(node, "pressed", string.Empty);
			// An absent "pressed" attribute clears the state through ResetPressed, which leaves
			// Pressed alone when CheckOnClick is false. So CheckOnClick must be read first.
			if(value.Length > 0) 
			{
				// bool.Parse throws on anything other than "True" or "False" in any case.
				Pressed = bool.Parse(value);
			} 
			else 
			{
				ResetPressed();
			}
			// Result
			value = InputUtil.Read(node, "dialogResult", string.Empty);
			if(value.Length > 0) 
			{
				// Enum.Parse throws on an unknown name, which aborts the rest of the load.
				DialogResult = (DialogResult)Enum.Parse(typeof(DialogResult), value);
			} 
			else 
			{
				DialogResult = DialogResult.None;
			}
			AutoEllipsis = InputUtil.Read(node, "autoEllipsis", true);

			// ImageSize
			TypeConverter converter = TypeDescriptor.GetConverter(typeof(Size));
			// Uses the invariant culture so that "-1, -1" and saved sizes round-trip whatever the
			// thread culture is.
			value = InputUtil.Read(node, "imageSize", "-1, -1");
			ImageSize = (Size)converter.ConvertFromString(null, CultureInfo.InvariantCulture, value);

			//ImageAlign
			value = InputUtil.Read(node, "imageAlign", string.Empty);
			if(value.Length > 0) 
			{
				// A missing value falls back to MiddleCenter, matching the DefaultValue and the
				// case Save skips.
				ImageAlign = (InputImageAlignment)Enum.Parse(typeof(InputImageAlignment), value);
			} 
			else 
			{
				ImageAlign = InputImageAlignment.MiddleCenter;
			}

			//ImageScaling
			value = InputUtil.Read(node, "imageScaling", string.Empty);
			if(value.Length > 0) 
			{
				// A missing value falls back to Scale, the same default Save leaves out.
				ImageScaling = (InputImageScaling)Enum.Parse(typeof(InputImageScaling), value);
			} 
			else 
			{
				ImageScaling = InputImageScaling.Scale;
			}

			ImageIndex = InputUtil.Read(node, "imageIndex", -1);
			ImageKey = InputUtil.Read(node, "imageKey", string.Empty);

			// Image
			Image = InputUtil.ReadImage(node, "image");
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("button");
			SaveProperties(writer, ElementKeys.Button);

			InputUtil.Write(writer, "checkOnClick", this.CheckOnClick, false);
			// Pressed is written only when CheckOnClick is on and the button is pressed. For
			// example, CheckOnClick=false with Pressed=true writes nothing.
			if(ShouldSerializePressed()) 
			{
				writer.WriteAttributeString("pressed", Pressed.ToString());
			}
			if(this.DialogResult != DialogResult.None) 
			{
				writer.WriteAttributeString("dialogResult", this.DialogResult.ToString());
			}

			InputUtil.Write(writer, "autoEllipsis", this.AutoEllipsis, true);
			// The invariant culture keeps the string identical to the "-1, -1" default so that the
			// default can be left out.
			string imageSizeString = TypeDescriptor.GetConverter(typeof(Size)).ConvertToString(null, CultureInfo.InvariantCulture, this.ImageSize);
			InputUtil.Write(writer, "imageSize", imageSizeString, "-1, -1");

			if(this.ImageAlign != InputImageAlignment.MiddleCenter) 
			{
				writer.WriteAttributeString("imageAlign", this.ImageAlign.ToString());
			}

			if(this.ImageScaling != InputImageScaling.Scale) 
			{
				writer.WriteAttributeString("imageScaling", this.ImageScaling.ToString());
			}

			InputUtil.Write(writer, "imageIndex", ImageIndex, -1);
			InputUtil.Write(writer, "imageKey", ImageKey, string.Empty);
			// The image is written last, after every attribute, and then the element is closed.
			InputUtil.WriteImage(writer, "image", Image);
			writer.WriteEndElement();
		}

		#endregion

		#region Exposed properties & methods

		/// <summary>
		/// Gets or sets a value indicating whether the InputButton
		/// should toggle its pressed state when it is clicked.
		/// </summary>
		/// <value>
		/// <b>true</b> if the <see cref="InputButton"/> toggles its pressed state
		/// when it is clicked; otherwise, <b>false</b>.  The default is <b>false</b>.
		/// </value>
		[C1Description("InputButton.CheckOnClick", "Indicates whether the button should toggle its pressed state when it is clicked.")]
		[C1Category("Behavior")]
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool CheckOnClick
		{
			get { return XInputButton.CheckOnClick; }
			set { XInputButton.CheckOnClick = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the button is pressed.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("InputButton.Pressed", "Indicates whether the button is pressed.")]
		public bool Pressed
		{
			get { return XInputButton.Pressed; }
			set { XInputButton.Pressed = value; }
		}

		/// <summary>
		/// Determines whether the <see cref="Pressed"/> should be serialized.
		/// </summary>
		/// <returns><b>true</b> if <see cref="Pressed"/> should be serialized; otherwise, <b>false</b>.</returns>
		protected bool ShouldSerializePressed()
		{
			// Without CheckOnClick the pressed state is not kept between saves.
			return CheckOnClick && Pressed;
		}

		/// <summary>
		/// Reset the <see cref="Pressed"/> value.
		/// </summary>
		protected void ResetPressed()
		{
			// A no-op unless the button toggles.
			if(CheckOnClick) 
			{
				Pressed = false;
			}
		}

		/// <summary>
		/// Gets or sets the dialog-box result produced in a modal form
		/// by clicking the button.
		/// </summary>
        [C1Description("InputButton.DialogResult", "The dialog-box result produced in a modal form by clicking the button.")]
		[C1Category("Behavior")]
		[DefaultValue(DialogResult.None)]
        public DialogResult DialogResult
		{
			get { return this._dialogRes; }
			set { this._dialogRes = value; }
		}

		/// <summary>
		/// Gets or sets the text associated with the item.
		/// </summary>
		[Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design", typeof(UITypeEditor))]
		public override string Text
		{
			get	{ return XInputButton.Text; }
			set
			{
				// Null is stored as an empty string, so the getter never sees null from this
				// setter.
				if(value == null) 
				{
					value = string.Empty;
				}
				// TextChanged is raised only on a real change, so setting the same text twice
				// raises it once.
				if(this.Text != value) 
				{
					XInputButton.Text = value;
					RaiseTextChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether automatic handling of text extending
		/// beyond the width of the button is enabled.
		/// </summary>
		/// <value>
		/// <b>true</b> if automatic handling of text extending beyond the width
		/// of the button is enabled; otherwise, <b>false</b>.  The default is <b>true</b>.
		/// </value>
		[DefaultValue(true)]
		[C1Category("Behavior")]
		[C1Description("InputButton.AutoEllipsis", "Enables the automatic handling of text that extends beyond the width of the button.")]
		public bool AutoEllipsis
        {
			get { return XInputButton.AutoEllipsis; }
			set
			{
				// The panel is repainted only when the value changes and the button is attached to
				// a panel.
				if(this.AutoEllipsis != value) 
				{
					XInputButton.AutoEllipsis = value;
					GaldaZoPanel panel = InputPanel;
					if(panel != null)
                    {
						panel.Invalidate();
                    }
				}
			}
		}

		/// <summary>
		/// Gets or sets the image associated with the button.
		/// </summary>
		/// <value>
		/// An <see cref="Image"/> displayed on the <see cref="InputButton"/>.
		/// </value>
		[C1Category("Appearance")]
		[C1Description("InputButton.Image", "The image associated with the button.")]
		[DefaultValue(null)]
		[Bindable(true), Localizable(true)]
		public Image Image
		{
			get { return XInputButton.Image; }
			set { XInputButton.Image = value; }
		}

        /// <summary>
        /// Gets the parent <see cref="InputPanel"/>'s <see cref="InputPanel.ImageList"/>.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ImageList ImageList
        {
            get
            {
                // A button not yet placed on a panel has no image list.
                if (InputPanel == null)
                    return null;
                else
                    return InputPanel.ImageList;
            }
        }

		/// <summary>
		/// Gets or sets the index of the image in the <see cref="ImageList"/>.
		/// </summary>
		/// <value>
		/// The index of the image in the <see cref="ImageList"/> to be displayed on the button.
		/// </value>
        [RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(-1)]
		[TypeConverter(typeof(ImageIndexConverter))]
		[C1Description("InputButton.ImageIndex", "The index of the image in the ImageList.")]
		[Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(UITypeEditor))]
		[C1Category("Appearance")]
		[Localizable(true)]
		[RelatedImageList("ImageList")]
		public int ImageIndex
		{
			get { return XInputButton.ImageIndex; }
			set { XInputButton.ImageIndex = value; }
		}

		/// <summary>
		/// Gets or sets the current key for accessing the image in the <see cref="ImageList"/>.
		/// </summary>
		/// <value>
		/// A string containing the key of the image in the <see cref="ImageList"/>.
		/// If <b>null</b> or empty string, no image is selected and the current image is unspecified.
		/// </value>
		[TypeConverter(typeof(ImageKeyConverter))]
		[C1Description("InputButton.ImageKey", "The image key in the ImageList.")]
		[Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(UITypeEditor))]
		[RelatedImageList("ImageList")]
		[C1Category("Appearance")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue("")]
        [Localizable(true)]
		public string ImageKey
		{
			get { return XInputButton.ImageKey; }
			// Null becomes an empty string to match DefaultValue("") and the Save default.
			set { XInputButton.ImageKey = value != null ? value : string.Empty; }
		}


		/// <summary>
		/// Gets or sets the size of the image that will be displayed on the button.
		/// </summary>
		/// <value>
		/// A <see cref="Size"/> representing the size of the image that will be displayed on the button.
		/// The default is (-1, -1) which indicates that the size of the image results
		/// from the parent panel's <see cref="InputPanel.ImageSize"/> property.
		/// </value>
		[C1Category("Appearance")]
		[Localizable(true)]
		[C1Description("InputButton.ImageSize", "The size of the image that will be displayed on the button.")]
		[DefaultValue(typeof(Size), "-1, -1")]
		public Size ImageSize
		{
			get { return XInputButton.ImageSize; }
			set { XInputButton.ImageSize = value; }
		}

		/// <summary>
		/// Gets or sets the alignment of the image within the bounds specified
		/// by the <see cref="ImageSize"/> property.
		/// </summary>
		/// <value>
		/// One of <see cref="InputImageAlignment"/> values.
		/// The default is <see cref="InputImageAlignment.MiddleCenter"/>.
		/// </value>
		[C1Category("Appearance")]
		[Localizable(true)]
		[C1Description("InputButton.ImageAlign", "The alignment of the image within the bounds specified by the ImageSize property.")]
		[DefaultValue(InputImageAlignment.MiddleCenter)]
		public InputImageAlignment ImageAlign
		{
			get { return XInputButton.ImageAlign; }
			set { XInputButton.ImageAlign = value; }
		}

		/// <summary>
		/// Gets or sets how the image will be scaled to fit within the 'ImageSize'.
		/// </summary>
		/// <value>
		/// One of <see cref="InputImageScaling"/> values.
		/// The default is <see cref="InputImageScaling.Scale"/>.
		/// </value>
		[C1Category("Appearance")]
		[Localizable(true)]
		[C1Description("InputButton.ImageScaling", "Specifies how the image will be scaled to fit within 'ImageSize'.")]
		[DefaultValue(InputImageScaling.Scale)]
		public InputImageScaling ImageScaling
		{
			get { return XInputButton.ImageScaling; }
			set { XInputButton.ImageScaling = value; }
		}

		/// <summary>
		/// NOT IMPLEMENTED!
		/// </summary>
		[Bindable(false)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object BoundValue
		{
			get { return base.BoundValue; }
			// Setters on the data-binding members drop the value on purpose, because a button has
			// no bound value.
			set {}
		}
		/// <summary>
		/// NOT IMPLEMENTED!
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object DataSource
		{
			get { return base.DataSource; }
			set {}
		}
		/// <summary>
		/// NOT IMPLEMENTED!
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string DataField
        {
			get { return base.DataField; }
			set {}
		}

		/// <summary>
		/// NOT IMPLEMENTED!
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool DisableOnNoData
        {
			get { return base.DisableOnNoData; }
			set {}
		}

		#endregion 

		#region Events

		/// <summary>Occurs when the value of the PressedChanged property is changed. </summary>
		[C1Category("Action")]
		[C1Description("InputButton.PressedChanged", "Fires when the Pressed property is changed.")]
		public event EventHandler PressedChanged;

		/// <summary>
		/// Raises the PressedChanged event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> containing the event data.</param>
		protected virtual void OnPressedChanged(EventArgs e) 
		{
			if(this.PressedChanged != null) 
			{
				this.PressedChanged(this,e);
			}
		}

		/// <summary>
		/// Events are suppressed once the component is disposed.
		/// </summary>
		internal void RaisePressedChanged() 
		{
			if(!IsDisposed) 
			{
				OnPressedChanged(EventArgs.Empty);
			}
		}

		/// <summary>NOT IMPLEMENTED.</summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public event EventHandler DoubleClick;

		/// <summary>NOT IMPLEMENTED.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public event EventHandler BoundValueChanged;

		/// <summary>NOT IMPLEMENTED.</summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public event EventHandler ChangeCommitted;

		/// <summary>NOT IMPLEMENTED.</summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public event EventHandler ChangeCanceled;
		#endregion 

		/// <summary>
		/// Generates a Click event for a button.
		/// </summary>
		public void PerformClick()
		{
			// A programmatic click goes through the same path as the accessibility action.
			XInputButton.OnClick();
		}
		internal override NewItemType GetItemType()
		{
			return NewItemType.InputButton;
		}
		/// <summary>
		/// Returning false keeps the binding events from being attached to a button.
		/// </summary>
		internal override bool ShouldAttachBindingEvents
		{
			get
			{
				// Button is actionItem, so don't attach binding events.
				return false;
			}
		}

		internal override bool SupportDoubleClick
		{
			get
			{
				return false;
			}
		}
		
		internal XInputButton XInputButton
		{
			// The cast holds because CreateElement always makes an XInputButton.
			get { return (XInputButton)XInputElement; }
		}
	}
}
