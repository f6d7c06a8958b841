using System.ComponentModel;

using C1.Framework;
using C1.Win.DataFilter.Localization;

namespace C1.Win.DataFilter.Styles
{
	/// <summary>
	/// The base style for Buttons.
	/// </summary>
	public abstract class BaseItemStyle : BaseSubItemStyle
	{
		#region Constructor

		/// <summary>
		/// Buttons start with no padding or margins; the Reset methods restore the same empty
		/// values.
		/// </summary>
		internal BaseItemStyle()
		{
			this.Padding = Thickness.Empty;
			this.Margins = Thickness.Empty;
		}
		#endregion //Constructor

		#region Hidden Properties

		#region Padding
		/// <summary>
		/// Gets or sets the thickness of the padding between the element edges and its content.
		/// </summary>
		[C1Description("Style.Padding", "Gets or sets the thickness of the padding between the element edges and its content.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Thickness Padding
		{
			get
			{
				return (Thickness)this.GetProperty("Padding");
			}
			set
			{
				this.SetProperty(value, "Padding");
			}
		}

		/// <internalonly />
		protected bool ShouldSerializePadding()
		{
			return !this.IsDefaultProperty("Padding");
		}

		/// <internalonly />
		protected void ResetPadding()
		{
			this.ResetProperty("Padding", Thickness.Empty);
		}
		#endregion //Padding

		#region Margins
		/// <summary>
		/// Gets or sets the thickness of the margins around the element.
		/// </summary>
		[C1Description("Style.Margins", "Gets or sets the thickness of the margins around the element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Thickness Margins
		{
			get
			{
				return (Thickness)this.GetProperty("Margins");
			}
			set
			{
				this.SetProperty(value, "Margins");
			}
		}

		/// <internalonly />
		protected bool ShouldSerializeMargins()
		{
			return !this.IsDefaultProperty("Margins");
		}

		/// <internalonly />
		protected void ResetMargins()
		{
			this.ResetProperty("Margins", Thickness.Empty);
		}
		#endregion //Margins

		#region Hot
		/// <summary>
		/// Gets style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.
		/// </summary>
		[C1Description("Style.Hot", "Gets style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public new BaseSubItemStyle Hot
		{
			// Hover appearance; internal setter, so the designer serializes the sub-style's
			// contents rather than replacing it.
			get
			{
				return (BaseSubItemStyle)this.GetProperty("Hot");
			}
			internal set
			{
				this.SetProperty(value, "Hot");
			}
		}

		/// <internalonly />
		protected bool ShouldSerializeHot()
		{
			// Written out only when the hover sub-style has non-default values.
			return !this.Hot.IsDefault;
		}

		/// <internalonly />
		protected void ResetHot()
		{
			this.Hot.Reset();
		}

		#endregion //Hot

		#region Pressed
		/// <summary>
		/// Gets style containing display attributes that determine the general appearance of pressed element on the screen.
		/// </summary>
		[C1Description("Style.Pressed", "Gets style containing display attributes that determine the general appearance of pressed element on the screen.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public new BaseSubItemStyle Pressed
		{
			// Appearance while pressed, handled like Hot: internal setter, content serialization.
			get
			{
				return (BaseSubItemStyle)this.GetProperty("Pressed");
			}
			internal set
			{
				this.SetProperty(value, "Pressed");
			}
		}

		/// <internalonly />
		protected bool ShouldSerializePressed()
		{
			// Written out only when the pressed sub-style has non-default values.
			return !this.Pressed.IsDefault;
		}

		/// <internalonly />
		protected void ResetPressed()
		{
			this.Pressed.Reset();
		}

		#endregion //Pressed
		#endregion //Hidden Properties
	}
}
