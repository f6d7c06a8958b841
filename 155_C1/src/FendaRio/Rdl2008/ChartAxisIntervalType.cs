/*
 * Default 0, Auto 1 and Number 2 come first, then time units from Years 3 to Milliseconds 10.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ChartAxisIntervalType
	{
		Default = 0,
		Auto = 1,
		Number = 2,
		Years = 3,
		Months = 4,
		Weeks = 5,
		Days = 6,
		Hours = 7,
		Minutes = 8,
		Seconds = 9,
		Milliseconds = 10
	}
}
