// Namespaces that the chart's files import and that no file of the Android chart declares otherwise (the shared
// calculators' Android branch names an Android data collection; the sunburst and tree map name an interface
// namespace): declared here, empty, so that their using directives resolve.
namespace C1.Android.DataCollection { }
namespace C1.Android.Chart.Interface { }
