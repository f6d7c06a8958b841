// Namespaces that the list's files name in using directives and that hold nothing of their own here
// (their classes stand under C1.Win.C1List and C1.Win.C1List.Util): declared so the directives resolve.
namespace C1.Win.C1List.Splits { }
namespace C1.Win.C1List.UITypeEditors { }
namespace C1.Win.C1List.Util.Collections { }
namespace C1.Win.C1List.Util.Localization { }
namespace C1.Win.C1List.Util.Licensing { }
namespace C1.Win.C1List.Util.Interop { }
