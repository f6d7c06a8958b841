// In no part: 019's data binding's obfuscated names of its owner's members (BindingOwner is 015's
// IDataBindingOwner, named by alias in 019's C1DataBinding.cs): eu (GetDocument), ev (GetParentDataBinding), ew
// (GetDocumentLocation); and of the document's warning list (bp: AddWarning).
namespace C1.FenleVel.DataBinding
{
    internal static class BindingOwnerNames
    {
        public static C1PrintDocument eu(this IDataBindingOwner owner)
        {
            return owner.GetDocument();
        }

        public static C1DataBinding ev(this IDataBindingOwner owner, C1DataBinding child)
        {
            return owner.GetParentDataBinding(child);
        }

        public static IDocumentLocation ew(this IDataBindingOwner owner)
        {
            return owner.GetDocumentLocation();
        }

        /// <summary>A warning of the document's generation, at the binding owner's place.</summary>
        public static void bp(this C1PrintDocument document, GenerateErrorEnum code, IDocumentLocation location, string description)
        {
            document.AddWarning(code, location, description);
        }
    }
}
