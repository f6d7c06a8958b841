#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Reflection;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using C1.Win.GaldaZo.Localization;

#endregion

namespace C1.Win.GaldaZo
{
	#region Public Event Args

	/// <summary>
	/// Provides arguments for spin button click event.
	/// </summary>
	public class UpDownButtonClickEventArgs : EventArgs
	{
		private int _delta;
		private bool _done;

		/// <summary>
		/// Initializes a new instance of the <see cref="UpDownButtonClickEventArgs"/> class.
		/// </summary>
		/// <param name="delta">The value that needs to be added to the control's value.</param>
		/// <param name="done">The boolean value determines whether the current event handler
		/// will be the last one. If it is true, the next default event handler will not handle the event.</param>
		public UpDownButtonClickEventArgs(int delta, bool done)
		{
			// Delta may be negative, as for a Down click; handlers add it to the control's value
			// as it stands.
			_delta = delta;
			_done = done;
		}

		/// <summary>
		/// The value that needs to be added to the control's value.
		/// </summary>
		public int Delta { get { return _delta; } }

		/// <summary>
		/// The boolean value determines whether the current event handler
		/// will be the last one. If it is true, the next default event handler will not handle the event.
		/// </summary>
		public bool Done
		{
			// Done is the only writable member, so a handler can set it to true to stop the
			// default handling after it.
			get { return _done; }
			set { _done = value; }
		}
	}

	/// <summary>
	/// Provides arguments for drop down closed event.
	/// </summary>
	public class  DropDownClosedEventArgs : EventArgs
	{
		/// <summary>
		/// Indicates if some item has been selected to drop down (true) or form has been canceled (false).
		/// </summary>
		public readonly bool Selected;

		/// <summary>
		/// Initializes a new instance of the <see cref="DropDownClosedEventArgs"/> class.
		/// </summary>
		/// <param name="selected">A boolean value that indicates if some item was selected to drop down (true) or form has been canceled (false).</param>
		public DropDownClosedEventArgs(bool selected)
		{
			// False means the drop-down form was canceled, not that it closed without a choice
			// being made.
			Selected = selected;
		}
	}

	#endregion

	#region DropDownControlButtonConverter

	/// <summary>
	/// Keeps this type's name and members as they are, since the designer finds the converter by
	/// its type name.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class DropDownControlButtonConverter : FlagsConverter
	{
		public DropDownControlButtonConverter() :
			base(typeof(DropDownControlButtonFlags), GaldaZoStrings.flagsDropDownControlButtons)
		{
		}
	}

	#endregion

	#region ButtonImages

	/// <summary>
	/// Contains the images for spin button of the <see cref="C1NumericEdit" /> control.
	/// </summary>
	[TypeConverter(typeof(ButtonImagesTypeConverter))]
	public class ButtonImages
	{
		#region public class(System.ComponentModel.ExpandableObjectConverter)

		/// <summary>
		/// Provides a custom type converter for the ButtonImages class.
		/// </summary>
		public class ButtonImagesTypeConverter :
			ExpandableObjectConverter
		{
			/// <summary>
			/// The designer shows this fixed text in the property grid in place of a value, because
			/// the object is only edited through its expanded sub-properties.
			/// </summary>
			protected string Text
			{
				get { return "(ButtonImages)"; }
			}

			/// <summary>
			/// Returning true lets the property grid expand ButtonImages into its five image
			/// properties.
			/// </summary>
			public override bool GetPropertiesSupported(ITypeDescriptorContext context)
			{
				return true;
			}

			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type type)
			{
				// Only a conversion to string is replaced; any other target type goes to the
				// expandable converter's default.
				if (type == typeof(string))
					return Text;

				return base.ConvertTo (context, culture, value, type);
			}
		}
		
		#endregion
		
		private Image _upImage;
		private Image _downImage;
		private Image _dropImage;
		private Image _modalImage;
		private Image _customImage;
		private C1DropDownControl _owner;

		internal ButtonImages(C1DropDownControl owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// Resets increase, decrease, drop, modal and custom button images.
		/// </summary>
		public void Reset()
		{
			_upImage = null;
			_downImage = null;
			_dropImage = null;
			_modalImage = null;
			_customImage = null;
			// A single repaint after all five fields are cleared, so the owner never draws a
			// half-reset set of buttons.
			_owner.SendNcPaint();
		}

		/// <summary>
		/// True when at least one button has a custom image; false only when all five are null.
		/// </summary>
		public bool HasImage()
		{
			return (_upImage != null || _downImage != null || _dropImage != null || _modalImage != null || _customImage != null);
		}

		/// <summary>
		/// Gets or sets the image for Up button of the control.
		/// </summary>
		[
		C1Description("ButtonImages.UpImage", "Image for Up button")
		]
		public Image UpImage
		{
			set
			{
				// The buttons are drawn in the owner's non-client area, so each change asks the
				// owner to repaint that area; without it the old image stays until some other
				// repaint.
				_upImage = value;
				_owner.SendNcPaint();
			}
			get { return _upImage; }
		}

		/// <summary>
		/// The designer writes this image into code only when one is set; a null image is left out
		/// as the default.
		/// </summary>
		protected bool ShouldSerializeUpImage()
		{
			return (_upImage != null);
		}

		/// <summary>
		/// The designer calls this for its Reset command; it repaints like the setter so the
		/// default glyph shows again at once.
		/// </summary>
		protected void ResetUpImage()
		{
			_upImage = null;
			_owner.SendNcPaint();
		}

		/// <summary>
		/// Gets or sets the image for Down button of the control.
		/// </summary>
		[
		C1Description("ButtonImages.DownImage", "Image for Down button")
		]
		public Image DownImage
		{
			set
			{
				_downImage = value;
				_owner.SendNcPaint();
			}
			get { return _downImage; }
		}

		protected bool ShouldSerializeDownImage()
		{
			return (_downImage != null);
		}

		protected void ResetDownImage()
		{
			_downImage = null;
			_owner.SendNcPaint();
		}

		/// <summary>
		/// Gets or sets the image for Drop button of the control.
		/// </summary>
		[
		C1Description("ButtonImages.DropImage", "Image for DropDown button")
		]
		public Image DropImage
		{
			set
			{
				_dropImage = value;
				_owner.SendNcPaint();
			}
			get { return _dropImage; }
		}

		protected bool ShouldSerializeDropImage()
		{
			return (_dropImage != null);
		}

		protected void ResetDropImage()
		{
			_dropImage = null;
			_owner.SendNcPaint();
		}

		/// <summary>
		/// Gets or sets the image for Modal button of the control.
		/// </summary>
		[
		C1Description("ButtonImages.ModalImage", "Image for Modal button")
		]
		public Image ModalImage
		{
			set
			{
				_modalImage = value;
				_owner.SendNcPaint();
			}
			get { return _modalImage; }
		}

		protected bool ShouldSerializeModalImage()
		{
			return (_modalImage != null);
		}

		protected void ResetModalImage()
		{
			_modalImage = null;
			_owner.SendNcPaint();
		}

		/// <summary>
		/// Gets or sets the image for Custom button of the control.
		/// </summary>
		[
		C1Description("ButtonImages.CustomImage", "Image for Custom button")
		]
		public Image CustomImage
		{
			set
			{
				_customImage = value;
				_owner.SendNcPaint();
			}
			get { return _customImage; }
		}

		protected bool ShouldSerializeCustomImage()
		{
			return (_customImage != null);
		}

		protected void ResetCustomImage()
		{
			_customImage = null;
			_owner.SendNcPaint();
		}
	}

	#endregion

	#region DropDownOptionsConverter

	/// <summary>
	/// Kept out of renaming for the same reason as the button converter, since the designer
	/// resolves it by name.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class DropDownOptionsConverter : FlagsConverter
	{
		public DropDownOptionsConverter() :
			base(typeof(DropDownFormOptionsFlags), GaldaZoStrings.flagsDropDownFormOptions)
		{
		}
	}

	#endregion
}
