/// <summary>
/// Empty type used as the declared type of the layouts that CreateLayout returns.
/// </summary>
internal class BarcodeModel
{
    public BarcodeModel()
    {
    }

}
