/*
 * An owner of data bindings provides the document, the parent binding and the location.
 */
namespace C1.FenleVel.DataBinding
{
	internal interface IDataBindingOwner
	{
		C1PrintDocument GetDocument();
		C1DataBinding GetParentDataBinding(C1DataBinding child);
		IDocumentLocation GetDocumentLocation();
	}
}
