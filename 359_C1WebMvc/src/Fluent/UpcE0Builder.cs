using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc.Fluent
{
  /// <summary>
  /// Provides a builder class for UpcE0.
  /// </summary>
  public class UpcE0Builder
		: UpcBaseBuilder<UpcE0, UpcE0Builder>
  	
  {
		/// <summary>
		/// Initializes an instance of the UpcE0Builder class.
		/// </summary>
    /// <param name="component">Underlying UpcE0 object.</param>
    public UpcE0Builder(UpcE0 component) : base(component)
    {
    }

  }
}
