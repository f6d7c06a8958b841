using C1.DataCollection;
using System;
using System.Windows;

namespace C1.WPF.DataFilter
{
    /// <summary>
    /// <para>Represents a filter supports the given property as a date to be compared to the given date to the <see cref="Filter.Value"/> property.</para>
    /// </summary>
    [Obsolete("The class going to be deleted in further releases. Use instead specific version, like DateOnlyFilter or DateTimeFilter")]
    public class DateFilter : DateTimeFilter
    {
        /// <summary>
        /// <para>Gets or sets a string that describes the date and time formatting in editor. In case the <see cref="Format"/> differs from <see cref="DateFormat"/>, the latter takes predominance over the <see cref="Format"/> value.</para>
        /// </summary>
        /// <remarks><para>By default, format uses the current culture's short date pattern, "d".</para></remarks>
        /// <example>
        /// This example causes the DateFilter editor calendar text box return a date and time according to preferences in DateFormat.
        /// <code>
        /// public void sampleDateFilter()
        /// {
        ///   DateFilter dateFilter = new DateFilter();
        ///   dateFilter.Format = "dd/MM/yy HH:mm";
        /// }
        /// </code>
        /// </example>
        public string Format
        {
            // Format has no storage of its own. It reads and writes DateFormat, so both always
            // hold the same value and whichever is set last wins.
            get { return DateFormat; }
            set { DateFormat = value; }
        }
    }
}
