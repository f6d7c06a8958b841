/*
 * Records where a page break falls. The location is set only by the public constructor and is
 * read-only afterwards, with Start as its declared default value.
 */
using System.Xml.Serialization;
using C1.FenleVel.Serialization;


namespace C1.FendaRio.Rdl2008
{
    [C1ClassSerialization(true)]
    public class PageBreak
    {
        /// <summary>
        /// Leaves _breakLocation at the enum's zero value; it is not set to c_DefBreakLocation
        /// here.
        /// </summary>
        private PageBreak()
        {
        }
        public PageBreak(BreakLocation breakLocation)
        {
            _breakLocation = breakLocation;
        }

        private const BreakLocation c_DefBreakLocation = BreakLocation.Start;
        [System.ComponentModel.DefaultValue(c_DefBreakLocation)]
        [XmlElement("BreakLocation")] private BreakLocation _breakLocation;

        public BreakLocation BreakLocation
        {
            get { return _breakLocation; }
        }
    }
}
