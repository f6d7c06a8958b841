// Written for 044_C1: the type converter that Ean128Fnc1Options names in its [TypeConverter] attribute, in no part;
// as 382's converters of the other options (BarCodeOptionsConverter): expanded in a property grid, written as the
// options' ToString text ("Dpi;BarAdjust;ModuleSize") and read back through the constructor from that text.
namespace C1.BarCode
{
    internal class Brisaren28Converter : BarCodeOptionsConverter<Ean128Fnc1Options>
    {
        protected override Ean128Fnc1Options FromString(string text) { return text == null ? new Ean128Fnc1Options() : new Ean128Fnc1Options(text); }
    }
}
