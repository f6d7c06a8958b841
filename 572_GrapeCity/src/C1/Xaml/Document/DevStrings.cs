/*
 * Gives code in C1.Xaml.Document one internal, static place to fetch a fixed set of text strings.
 * Each property forwards to the member of the same name on
 * Silverlight.Document.Resources.BeldaTor_DevStrings. No state is held and no call order is
 * needed, because every read goes straight through to that class. A property therefore returns
 * whatever that member yields at the moment of the call.
 */
using System.Diagnostics.CodeAnalysis;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Being internal and static, the class cannot be instantiated or seen outside its assembly.
    /// Adding a string here needs a matching member on BeldaTor_DevStrings first, or this file will
    /// not compile.
    /// </summary>
    internal static class DevStrings
    {
        /// <summary>
        /// The same pattern repeats for every property: a getter with no setter, no caching and no
        /// fallback. A null or empty value from the resource member reaches the caller unchanged.
        /// </summary>
        public static string HtmlFilterFileNameIsEmpty
        {
            get { return Silverlight.Document.Resources.BeldaTor_DevStrings.HtmlFilterFileNameIsEmpty; }
        }

        public static string DocumentSourceBusy
        {
            get { return Silverlight.Document.Resources.BeldaTor_DevStrings.DocumentSourceBusy; }
        }

        public static string InvalidString
        {
            get { return Silverlight.Document.Resources.BeldaTor_DevStrings.InvalidString; }
        }

        public static string ObjectAlreadyAddedToDocument
        {
            get { return Silverlight.Document.Resources.BeldaTor_DevStrings.ObjectAlreadyAddedToDocument; }
        }

        public static string NameAlreadyExists
        {
            get { return Silverlight.Document.Resources.BeldaTor_DevStrings.NameAlreadyExists; }
        }

        /// <summary>
        /// NameCantBeNullOrEmpty and NameAlreadyExists are separate properties, and each reads only
        /// its own member. Changing the text behind one leaves the other untouched.
        /// </summary>
        public static string NameCantBeNullOrEmpty
        {
            get { return Silverlight.Document.Resources.BeldaTor_DevStrings.NameCantBeNullOrEmpty; }
        }

        public static string ItemAlreadyHasOwner
        {
            get { return Silverlight.Document.Resources.BeldaTor_DevStrings.ItemAlreadyHasOwner; }
        }

        public static string AliasAlreadyUsed
        {
            get { return Silverlight.Document.Resources.BeldaTor_DevStrings.AliasAlreadyUsed; }
        }

        public static string IdAlreadyUsed
        {
            get { return Silverlight.Document.Resources.BeldaTor_DevStrings.IdAlreadyUsed; }
        }

        public static string TypeAlreadyAliased
        {
            get { return Silverlight.Document.Resources.BeldaTor_DevStrings.TypeAlreadyAliased; }
        }

        public static string InvalidBarCodeNone
        {
            get { return Silverlight.Document.Resources.BeldaTor_DevStrings.InvalidBarCodeNone; }
        }

        public static string CanNotResolveType
        {
            get { return Silverlight.Document.Resources.BeldaTor_DevStrings.CanNotResolveType; }
        }

        public static string TypeNameNotSpecified
        {
            get { return Silverlight.Document.Resources.BeldaTor_DevStrings.TypeNameNotSpecified; }
        }

        /// <summary>
        /// The getters from here through ReadObjectError still only forward and do no formatting.
        /// Any formatting of the returned text is left to the caller.
        /// </summary>
        public static string CannotSerializeObject
        {
            get { return Silverlight.Document.Resources.BeldaTor_DevStrings.CannotSerializeObject; }
        }

        public static string NoParameterlessConstructor
        {
            get { return Silverlight.Document.Resources.BeldaTor_DevStrings.NoParameterlessConstructor; }
        }

        public static string ReferenceAlreadyResolved
        {
            get { return Silverlight.Document.Resources.BeldaTor_DevStrings.ReferenceAlreadyResolved; }
        }

        public static string IC1SerializableNotSupported
        {
            get { return Silverlight.Document.Resources.BeldaTor_DevStrings.IC1SerializableNotSupported; }
        }

        public static string ExpectedEnumerationType
        {
            get { return Silverlight.Document.Resources.BeldaTor_DevStrings.ExpectedEnumerationType; }
        }

        public static string IListNotSupported
        {
            get { return Silverlight.Document.Resources.BeldaTor_DevStrings.IListNotSupported; }
        }

        public static string ReadObjectError
        {
            get { return Silverlight.Document.Resources.BeldaTor_DevStrings.ReadObjectError; }
        }

        public static string UnknownType
        {
            get { return Silverlight.Document.Resources.BeldaTor_DevStrings.UnknownType; }
        }

        public static string PaginatedNotSupported
        {
            get { return Silverlight.Document.Resources.BeldaTor_DevStrings.PaginatedNotSupported; }
        }

        public static string NonPaginatedNotSupported
        {
            get { return Silverlight.Document.Resources.BeldaTor_DevStrings.NonPaginatedNotSupported; }
        }

        /// <summary>
        /// Names match the resource class exactly, including the spelling CanNoCreatePrintJob.
        /// Renaming only one side breaks the build.
        /// </summary>
        public static string CanNoCreatePrintJob
        {
            get { return Silverlight.Document.Resources.BeldaTor_DevStrings.CanNoCreatePrintJob; }
        }

        public static string PrintError
        {
            get { return Silverlight.Document.Resources.BeldaTor_DevStrings.PrintError; }
        }

        public static string DocumentLocationNotSpecified
        {
            get { return Silverlight.Document.Resources.BeldaTor_DevStrings.DocumentLocationNotSpecified; }
        }

        public static string ChildRecNotFound
        {
            get { return Silverlight.Document.Resources.BeldaTor_DevStrings.ChildRecNotFound; }
        }

        public static string InvalidPaperSize
        {
            get { return Silverlight.Document.Resources.BeldaTor_DevStrings.InvalidPaperSize; }
        }

        /// <summary>
        /// A new property belongs alongside this last one, with the same one-line forwarding
        /// getter, so that this class stays in step with the resource class.
        /// </summary>
        public static string XlsFilterInvalidToleranceValue
        {
            get { return Silverlight.Document.Resources.BeldaTor_DevStrings.XlsFilterInvalidToleranceValue; }
        }
    }
}
