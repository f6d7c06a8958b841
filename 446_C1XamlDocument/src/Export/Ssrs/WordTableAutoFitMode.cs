/*
 * Lists the auto-fit choices for Word table export. False has the value 0 and is the default.
 */
using C1.Xaml.Document;
using C1.Xaml.Document.Util;

namespace C1.Xaml.Document.Export.Ssrs
{
    public enum WordTableAutoFitMode
    {
        False,
        True,
        Never,
        Default,
    }
}
