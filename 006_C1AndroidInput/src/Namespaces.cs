// Names that the masked text view's files import and that no Android part declares (an Android data collection, a
// static helper class of the core): declared here, empty, so that their using directives resolve.
namespace C1.Android.DataCollection { }
namespace C1.Android.Core { internal static class CX { } }
