/*
 * An immutable pair linking a report item to an optional value, both fixed at construction.
 */
using C1.FenleVel.Serialization;


namespace C1.FendaRio.Rdl2008
{
    [C1ClassSerialization(true)]
    internal class RenderObjectUserData
    {
        private ReportItem _source;
        private object _value;

        public RenderObjectUserData(ReportItem source, object value)
        {
            _source = source;
            _value = value;
        }
        /// <summary>
        /// Stores null as the value when only the source item is known.
        /// </summary>
        public RenderObjectUserData(ReportItem source)
            : this(source, null) { }

        public ReportItem Source
        {
            get { return _source; }
        }
        public object Value
        {
            get { return _value; }
        }
    }
}
