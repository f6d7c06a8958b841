/*
 * CMap that carries only the name it was constructed with.
 */
namespace GrapeCity.Documents.Pdf.Text.CMap
{
    internal class UnknownCMap : CMapBase
    {
        public UnknownCMap(string name)
        {
            Name = name;
        }
    }
}
