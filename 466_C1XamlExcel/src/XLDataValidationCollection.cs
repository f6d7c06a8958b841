using System.Collections.ObjectModel;

namespace C1.Xaml.Excel
{
	/// <summary>
	/// Defines a collection of <see cref="XLDataValidation" /> objects.
	/// </summary>
	public class XLDataValidationCollection : Collection<XLDataValidation>
	{

        internal XLDataValidationCollection(XLSheet sheet)
		{
            // -1 marks a collection that has no object identifier yet.
            ObjectId = -1;
			Sheet = sheet;
		}

		/// <summary>
		/// Gets or sets the worksheet owned this collection.
		/// </summary>
		public XLSheet Sheet { get; private set; }

		/// <summary>
		/// Indicates whether the promts should be displayed for this worksheet.
		/// </summary>
		public bool DisablePrompts { get; set; }

		/// <summary>
		/// Specifies the x-coordinate (in screen pixels) of the initial display of the prompt message title box.
		/// </summary>
		public int XWindow { get; set; }

		/// <summary>
		/// Specifies the y-coordinate (in screen pixels) of the initial display of the prompt message title box
		/// </summary>
		public int YWindow { get; set; }

		/// <summary>
		/// Gets or sets the object identifier of this collection.
		/// </summary>
		public int ObjectId { get; set; }

		/// <summary>
		/// Each validation is copied with its shallow Clone, so the new sheet's validations still
		/// share ranges and formulas with the source.
		/// </summary>
		internal XLDataValidationCollection Clone(XLSheet sheet)
		{
			var nv = new XLDataValidationCollection(sheet);
			foreach (XLDataValidation val in this)
				nv.Add(val.Clone());
			return nv;
		}
	}
}
