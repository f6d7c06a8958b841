/*
 * Holds up to five optional images, one per button kind, for an owning drop-down control, and
 * makes the owner redraw its buttons whenever any image is set or cleared. The owner is bound once
 * by the internal constructor and is called on every change. Each image has a ShouldSerialize and
 * Reset pair, following the designer naming pattern, so only non-null images are persisted and
 * each can be cleared on its own. The nested converter makes the object expandable in the property
 * grid and shows a fixed label in place of a value.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Security.Permissions;
using System.Windows.Forms;

using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Stores custom images for C1DropDownControl buttons.
	/// </summary>
	[TypeConverterAttribute(typeof(ButtonImages.ButtonImagesTypeConverter))]
	public class ButtonImages
	{
		// private members
		private Image upBtnImage;
		private Image downBtnImage;
		private Image dropBtnImage;
		private Image modalBtnImage;
		private Image customBtnImage;
		/// <summary>
		/// Set only by the constructor; Reset and every setter call RedrawButtons on it, so a null
		/// owner throws on the first change.
		/// </summary>
		C1DropDownControl _owner;

		/// <summary>
		/// Clears all five images and redraws once, instead of the five redraws that calling each
		/// per-image reset would cause.
		/// </summary>
		public void Reset()
		{
			upBtnImage = null;
			downBtnImage = null;
			dropBtnImage = null;
			modalBtnImage = null;
			customBtnImage = null;
			_owner.RedrawButtons();
		}

		/// <summary>
		/// Internal, so only code in this assembly can create an instance and bind it to an owner.
		/// </summary>
		internal ButtonImages(C1DropDownControl owner)
		{
			_owner = owner;
		}

		// Methods
		public bool HasImage()
		{
			// True if at least one image is set; with all five null it returns false.
			return (upBtnImage != null || downBtnImage != null || dropBtnImage != null || modalBtnImage != null || customBtnImage != null);
		}

		// Properties

		/// <summary>
		/// Gets or sets custom image for UpButton.
		/// </summary>
		[C1Description("ButtonImages.UpImage", "Image for Up button")]
		public Image UpImage
		{
			get { return upBtnImage; }
			set 
			{ 
				upBtnImage = value;
				// Redraws on every assignment, including null or the image already stored.
				_owner.RedrawButtons();
			}
		}
		protected bool ShouldSerializeUpImage()
		{
			// Returns false for null, so designer serialization skips unset images.
			return ( upBtnImage != null );
		}
		protected void ResetUpImage()
		{
			upBtnImage = null;
			_owner.RedrawButtons();
		}

		/// <summary>
		/// Gets or sets custom image for DownButton.
		/// </summary>
		[C1Description("ButtonImages.DownImage", "Image for Down button")]
		public Image DownImage
		{
			get { return downBtnImage; }
			set 
			{ 
				downBtnImage = value; 
				_owner.RedrawButtons();
			}
		}
		protected bool ShouldSerializeDownImage()
		{
			return ( downBtnImage != null );
		}
		protected void ResetDownImage()
		{
			downBtnImage = null;
			_owner.RedrawButtons();
		}

		/// <summary>
		/// Gets or sets custom image for DropButton.
		/// </summary>
		[C1Description("ButtonImages.DropImage", "Image for DropDown button")]
		public Image DropImage
		{
			get { return dropBtnImage; }
			set 
			{ 
				dropBtnImage = value;
 				_owner.RedrawButtons();
			}
		}
		protected bool ShouldSerializeDropImage()
		{
			return ( dropBtnImage != null );
		}
		protected void ResetDropImage()
		{
			dropBtnImage = null;
			_owner.RedrawButtons();
		}

		/// <summary>
		/// Gets or sets custom image for ModalButton.
		/// </summary>
		[C1Description("ButtonImages.ModalImage", "Image for Modal button")]
		public Image ModalImage
		{
			get { return modalBtnImage; }
			set 
			{ 
				modalBtnImage = value;	
				_owner.RedrawButtons();
			}
		}
		protected bool ShouldSerializeModalImage()
		{
			return ( modalBtnImage != null );
		}
		protected void ResetModalImage()
		{
			modalBtnImage = null;
			_owner.RedrawButtons();
		}	


		/// <summary>
		/// Gets or sets custom image for CustomButton.
		/// </summary>
		[C1Description("ButtonImages.CustomImage", "Image for Custom button")]
		public Image CustomImage
		{
			get { return customBtnImage; }
			set 
			{	
				customBtnImage = value; 
				_owner.RedrawButtons();
			}
		}
		protected bool ShouldSerializeCustomImage()
		{
			return ( customBtnImage != null );
		}
		protected void ResetCustomImage()
		{
			customBtnImage = null;
			_owner.RedrawButtons();
		}

		//Nested Types
		public class ButtonImagesTypeConverter : ExpandableObjectConverter
		{
			//Properties
			protected string Text
			{
				get { return "(ButtonImages)"; }
			}

			//Methods
			public override bool GetPropertiesSupported(ITypeDescriptorContext context)
			{
				return true;
			}

			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type type)
			{
				// Only conversion to string is replaced, so the grid shows "(ButtonImages)"
				// whatever images are set; other target types go to the base converter.
				if ((type == typeof(string)) && (Text != null))
				{
					return Text;
				}
				return base.ConvertTo(context, culture, value, type);
			}
		}
	}
}
