using C1.FenleVel;
using System.Xml.Serialization;

namespace C1.FendaRio.Rdl2008
{
}
