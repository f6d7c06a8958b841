using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.VisualStyles;
using C1.Win.GaldaZo.Localization;
using System.ComponentModel;

#pragma warning disable 1587
/// <summary>
/// C1.Win.GaldaZo.ButtonImages class.
/// </summary>
#pragma warning restore 1587
namespace C1.Win.GaldaZo
{
	/// <summary>
	/// The ButtonImages provides the add-ins for the <see cref="C1.Win.GaldaZo.C1DropDownControl"/>.
	/// </summary>
	[TypeConverter(typeof(ButtonImagesTypeConverter))]
	public class ButtonImages
	{
		#region Private Members

		private Image	 upImage;
		private Image	 downImage;
		private Image	 dropImage;
		private Image    modalImage;
        private Image    customImage;
		private C1DropDownControl owner;

		#endregion

		#region Constructor

		/// <summary>
		/// The owner is required: every setter and reset calls owner.OnImageChanged with no null
		/// check, so a null owner would throw on the first change.
		/// </summary>
		internal ButtonImages( C1DropDownControl o)
		{
			owner = o;
		}

		#endregion

		#region Public methods

		/// <summary>
		/// To clean up images.
		/// </summary>
		public void Reset()
		{
			// All five images are cleared before the single OnImageChanged call, so the owner
			// repaints once and not once per image.
			upImage = null;
			downImage = null;
			dropImage = null;
			modalImage = null;
			customImage = null;
		    // This is called even when every image was already null, so Reset always notifies the
		    // owner.
		    owner.OnImageChanged();
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Use this method to check for images
		/// </summary>
		public bool HasImage()
		{
			// This is true if any one of the five images is set. It is false only when all five
			// are null.
			return (upImage != null || downImage != null ||
				dropImage != null || modalImage != null || customImage != null);
		}

		/// <summary>
		/// Gets and sets image that used in the UpButton
		/// </summary>
		[
		C1Description("ButtonImages.UpImage", "Image for Up button")
		]
		public Image UpImage
		{
			get { return upImage;}
			set
			{
				// The Image is stored by reference and the owner is notified even when the same
				// image is assigned again. Disposing the Image elsewhere would leave this property
				// pointing at a disposed object.
				upImage = value;
				owner.OnImageChanged();
			}
		}

		/// <summary>
		/// Determines whether UpImage should be serialized
		/// </summary>
		protected bool ShouldSerializeUpImage()
		{
			// The designer matches this method to UpImage by name. Writing code only for non-null
			// images keeps unset buttons out of the generated code.
			return ( upImage != null );
		}

		/// <summary>
		/// Resets UpImage to default
		/// </summary>
		protected void ResetUpImage()
		{
			// The designer matches this method to UpImage by name, for Reset in the property grid.
			// It must notify the owner the same way the setter does.
			upImage = null;
			owner.OnImageChanged();
		}

		/// <summary>
		/// Gets and sets image that used in the DownButton.
		/// </summary>
		[
		C1Description("ButtonImages.DownImage", "Image for Down button")
		]
		public Image DownImage
		{
			get { return downImage;}
			set
			{
				downImage = value;
				owner.OnImageChanged();
			}
		}

		/// <summary>
		/// Determines whether DownImage should be serialized
		/// </summary>
		protected bool ShouldSerializeDownImage()
		{
			return ( downImage != null );
		}

		/// <summary>
		/// Resets DownImage to default
		/// </summary>
		protected void ResetDownImage()
		{
			downImage = null;
			owner.OnImageChanged();
		}

		/// <summary>
		/// Gets and sets image that used in the DropDown button
		/// </summary>
		[
		C1Description("ButtonImages.DropImage", "Image for DropDown button")
		]
		public Image DropImage
		{
			get { return this.dropImage;}
			set
			{
				dropImage = value;
				owner.OnImageChanged();
			}
		}

		/// <summary>
		/// Determines whether DropImage should be serialized
		/// </summary>
		protected bool ShouldSerializeDropImage()
		{
			return ( dropImage != null );
		}

		/// <summary>
		/// Resets DropImage to default
		/// </summary>
		protected void ResetDropImage()
		{
			dropImage = null;
			owner.OnImageChanged();
		}

		/// <summary>
		/// Gets and sets image that used in the Modal button
		/// </summary>
		[
		C1Description("ButtonImages.ModalImage", "Image for Modal button")
		]
        public Image ModalImage
        {
            get
            {
                return this.modalImage;
            }
            set
            {
                this.modalImage = value;
                owner.OnImageChanged();
            }
        }

        /// <summary>
        /// Determines whether ModalImage should be serialized
        /// </summary>
        protected bool ShouldSerializeModalImage()
        {
            return this.modalImage != null;
        }

        /// <summary>
        /// Resets ModalImage to default
        /// </summary>
        protected void ResetModalImage()
        {
            modalImage = null;
            owner.OnImageChanged();
        }

        /// <summary>
        /// Gets and sets image that used in the Custom button
        /// </summary>
        [
        C1Description("ButtonImages.CustomImage", "Image for Custom button")
        ]
        public Image CustomImage
        {
            get
            {
                return this.customImage;
            }
            set
            {
                this.customImage = value;
                owner.OnImageChanged();
            }
        }

        /// <summary>
        /// Determines whether CustomImage should be serialized
        /// </summary>
        protected bool ShouldSerializeCustomImage()
        {
            return this.customImage != null;
        }

        /// <summary>
        /// Resets CustomImage to default
        /// </summary>
        protected void ResetCustomImage()
        {
            customImage = null;
            owner.OnImageChanged();
        }
		#endregion

		#region ButtonImagesTypeConverter

		/// <summary>
		/// Allows to expand properties.
		/// </summary>
		public class ButtonImagesTypeConverter : ExpandableObjectConverter
		{
			/// <summary>
			/// Gets text representation.
			/// </summary>
            protected string Text
            {
                get
                {
					// This fixed text is shown for the collapsed row in the property grid,
					// whatever images are set.
					return "(ButtonImages)";
                }
            }

			/// <summary>
			/// Gets whether properties are supported or not.
			/// </summary>
			public override bool GetPropertiesSupported(ITypeDescriptorContext context)
			{
                // Returning true lets the grid expand the object into its five image properties.
                return true;
			}

            /// <summary>
            /// Performs type conversion.
            /// </summary>
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type type)
            {
                if (type == typeof(string))
                {
                    return Text;
                }
                // Other target types fall through to ExpandableObjectConverter's normal
                // conversion.
                return base.ConvertTo(context, culture, value, type);
            }
		}

		#endregion
    }
}
