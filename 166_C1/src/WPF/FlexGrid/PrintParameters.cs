/*
 * Holds print settings as public mutable fields, with their defaults set by field initializers.
 */
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.FlexGrid
{
    internal class PrintParameters
    {
        public ScaleMode _scaleMode;
        public string _docName = string.Empty;
        /// <summary>
        /// 96 WPF device-independent units equal one inch, so the default margin is one inch on
        /// every side.
        /// </summary>
        public Thickness _margin = new Thickness(96);
        public int _maxPages = 100;
    }
}
