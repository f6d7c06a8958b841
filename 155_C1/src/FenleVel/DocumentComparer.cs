// C1PrintDocument.FC, in no part: the document's comparer of lengths, which its halves create and tune (018's
// SetResolvedUnit) and the page areas, fragments and RDL layout compare by.
namespace C1.FenleVel
{
    public partial class C1PrintDocument
    {
        /// <summary>Compares lengths in the document's resolved unit within its tolerance.</summary>
        internal Utils.FC FC
        {
            get { return _fc; }
        }
    }
}
