/*
 * Unknown is zero, so an unset value names no format; RDL2008 is 1 and RDL2010 is 2.
 */
namespace C1.FendaRio
{
	public enum RdlFormatVersion
	{
		Unknown,
		RDL2008,
		RDL2010
	}
}
