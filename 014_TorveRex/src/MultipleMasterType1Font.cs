/// <summary>
/// Handles /MMType1 fonts exactly as SimpleFont does, adding nothing of its own.
/// </summary>
internal class MultipleMasterType1Font : SimpleFont
{
    public MultipleMasterType1Font(PdfObject props) : base(props)
    {
    }
}
