using C1.Web.Mvc.Barcode;
using C1.JsonNet;

namespace C1.Web.Mvc
{
	/// <summary>
	/// Represents a EAN8 barcode.
	/// </summary>
	public class Ean8 : EanBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="C1.Web.Mvc.Ean8" /> class.
		/// </summary>
		public Ean8()
		{
			// EAN-8 keeps only the label defaults from EanBase and adds no settings of its own.
			Initialize();
		}
		private void Initialize()
		{

		}
	}
}
