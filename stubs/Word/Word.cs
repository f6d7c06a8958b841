// Stand-in for Word's object model (Microsoft.Office.Interop.Word), which Word itself serves to an add-in and no
// registry ships. 620_PXMLAddIn names only the selection, as the argument of IWordTableXml.GetFigure; the code that
// would read it (PXML) needs the grid, which is not built, so no member of it is called. Called members only.
namespace Microsoft.Office.Interop.Word
{
	public interface Selection
	{
	}
}
