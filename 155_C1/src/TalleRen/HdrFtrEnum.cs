/*
 * AllPages is zero and so the default; the three NotWith exclusions are 1 to 3.
 */
namespace C1.TalleRen
{
	public enum HdrFtrEnum
	{
		AllPages,
		NotWithReportHdr,
		NotWithReportFtr,
		NotWithReportHdrFtr
	}
}
