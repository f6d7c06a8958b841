using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc.Fluent
{
  /// <summary>
  /// Provides a builder class for UpcE1.
  /// </summary>
  public class UpcE1Builder
		: UpcBaseBuilder<UpcE1, UpcE1Builder>
  	
  {
		/// <summary>
		/// Initializes an instance of the UpcE1Builder class.
		/// </summary>
    /// <param name="component">Underlying UpcE1 object.</param>
    public UpcE1Builder(UpcE1 component) : base(component)
    {
    }

  }
}
