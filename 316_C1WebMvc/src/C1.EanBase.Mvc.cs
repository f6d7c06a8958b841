using C1.Web.Mvc.Barcode;
using System.ComponentModel;
using C1.JsonNet;

namespace C1.Web.Mvc
{
	/// <summary>
	/// Represents a base of EAN8 and EAN13 barcodes.
	/// </summary>
	public abstract class EanBase : BarcodeBase
	{
		/// <summary>
		/// Initializes a new instance of the EanBase class.
		/// </summary>
		protected EanBase()
		{
			// Sets ShowLabel and LabelPosition for both EAN types before their own constructors
			// run.
			Initialize();
		}
		private void Initialize()
		{
			// These two values must match the DefaultValue attributes below, true and Bottom.
			ShowLabel = true;
			LabelPosition = LabelPosition.Bottom;
		}

		/// <summary>
		/// Gets or sets a value indicating whether to show the human-readable string of the barcode on the barcode image.
		/// </summary>
		[Json(1)]
		[DefaultValue(true)]
		public virtual bool ShowLabel { get; set; }

		/// <summary>
		/// Gets or sets a value indicating the position of the label.
		/// </summary>
		[Json(1)]
		[DefaultValue(LabelPosition.Bottom)]
		public virtual LabelPosition LabelPosition { get; set; }
	}
}
