// Namespaces that linked chart files import and that the iOS build does not declare: empty, so that their using
// directives resolve.
namespace Windows.UI.Input { }
namespace Windows.UI.Core { }
namespace C1.Android.Core { }
namespace C1.UWP.Core { }
