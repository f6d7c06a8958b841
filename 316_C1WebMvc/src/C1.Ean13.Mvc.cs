using System;
using System.ComponentModel;
using C1.Web.Mvc.Barcode;
using C1.JsonNet;
#pragma warning disable 1591

namespace C1.Web.Mvc
{
	/// <summary>
	/// EAN-13 barcode that adds an optional add-on, its height, its label position and a quiet zone
	/// that includes the add-on.
	/// </summary>
	public class Ean13 : EanBase
	{

		/// <summary>
		/// Initializes a new instance of the <see cref="C1.Web.Mvc.Ean13" /> class.
		/// </summary>
		public Ean13()
		{
			Initialize();
		}

		private void Initialize()
		{
			// Matches the DefaultValue(LabelPosition.Top) attribute on AddOnLabelPosition; the
			// main label keeps the Bottom default set by EanBase.
			AddOnLabelPosition = LabelPosition.Top;
		}

		/// <summary>
		/// Gets or sets a value indicating the add-on, 2 or 5 digits, do not include the check digit.
		/// </summary>
		/// <value>
		/// A <see cref="System.String" /> value indicating the add-on.
		/// </value>
		[Json(1)]
		public virtual string AddOn { get; set; }

		/// <summary>
		/// Gets or sets a value indicating the height of the add-on.
		/// </summary>
		/// <value>
		/// A <see cref="System.String" /> value indicating the height of the add-on.
		/// </value>
		[Json(1)]
		public virtual string AddOnHeight { get; set; }

		/// <summary>
		/// Gets or sets a value indicating the position of the add-on label.
		/// </summary>
		/// <value>
		/// A <see cref="C1.Web.Mvc.Barcode.LabelPosition" /> value indicating the position of the add-on label.
		/// </value>
		[Json(1)]
		[DefaultValue(LabelPosition.Top)]
		public virtual LabelPosition AddOnLabelPosition { get; set; }

		/// <summary>
		/// Gets or sets the size of the quiet zones around the barcode and add-on.
		/// </summary>
		/// <value>
		/// A <see cref="IQuietZoneWithAddOn" /> value indicating the size of the quiet zones around the bars and the 
		/// distance between the barcode and add-on.
		/// </value>
		[Json(1)]
		public virtual IQuietZoneWithAddOn QuietZone { get; set; }
	}
}
