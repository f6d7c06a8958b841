/*
 * Declares a single method that passes a BandLocalizationStrings set to the implementer.
 */
namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    public interface IBandLocalization
    {
        void LocalizeBands(BandLocalizationStrings strings);
    }
}
