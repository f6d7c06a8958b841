/*
 * Declares an internal class whose only member is an empty constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.ReportViewer
{
    class AdobeCIDMap
    {
        public AdobeCIDMap()
        {
        }
    }
}
