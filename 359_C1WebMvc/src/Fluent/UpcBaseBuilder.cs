using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc.Fluent
{
  /// <summary>
  /// Provides a builder class for UpcBase.
  /// </summary>
  /// <typeparam name="TControl">The type of the underlying control.</typeparam>
  /// <typeparam name="TBuilder">The type of the builder.</typeparam>
  public abstract class UpcBaseBuilder<TControl, TBuilder>
    : BarcodeBaseBuilder<TControl, TBuilder>
    where TControl : UpcBase
    where TBuilder : UpcBaseBuilder<TControl, TBuilder>
  {
    /// <summary>
    /// Initializes an instance of the UpcBaseBuilder&lt;TControl, TBuilder&gt; class.
    /// </summary>
    /// <param name="component">Underlying UpcBase object.</param>
    protected UpcBaseBuilder(TControl component) : base(component)
    {
    }

    /// <summary>
    /// Sets <see cref="UpcBase.ShowLabel"/> and returns self instance.
    /// </summary>
    public virtual TBuilder ShowLabel(bool value)
    {
      // The value is stored on the shared control, so the last call wins; chained calls on the
      // same builder overwrite rather than accumulate.
      Object.ShowLabel = value;
      // The "as" cast succeeds because TBuilder is constrained to derive from this class; a
      // subclass that breaks that pattern would get null back and fail on the next chained call.
      return this as TBuilder;
    }

    /// <summary>
    /// Sets <see cref="UpcBase.LabelPosition"/> and returns self instance.
    /// </summary>
    public virtual TBuilder LabelPosition(LabelPosition value)
    {
      Object.LabelPosition = value;
      return this as TBuilder;
    }

    /// <summary>
    /// Sets <see cref="UpcBase.AddOn"/> and returns self instance.
    /// </summary>
    public virtual TBuilder AddOn(string value)
    {
      // The add-on text is stored as given; any check on its length or characters happens in the
      // control, not here.
      Object.AddOn = value;
      return this as TBuilder;
    }

    /// <summary>
    /// Sets <see cref="UpcBase.AddOnHeight"/> and returns self instance.
    /// </summary>
    public virtual TBuilder AddOnHeight(string value)
    {
      // The height is a string, so units or percentages pass through unchanged to the client.
      Object.AddOnHeight = value;
      return this as TBuilder;
    }

    /// <summary>
    /// Sets <see cref="UpcBase.AddOnLabelPosition"/> and returns self instance.
    /// </summary>
    public virtual TBuilder AddOnLabelPosition(LabelPosition value)
    {
      Object.AddOnLabelPosition = value;
      return this as TBuilder;
    }

    /// <summary>
    /// Sets <see cref="UpcBase.QuietZone"/> and returns self instance.
    /// </summary>
    public virtual TBuilder QuietZone(IQuietZoneWithAddOn value)
    {
      // Only quiet zones that also carry add-on margins are accepted here, which keeps UPC
      // controls from taking a plain quiet zone.
      Object.QuietZone = value;
      return this as TBuilder;
    }

  }
}
