/*
 * Stores one end date, built from year, month and day, on an assembly at most once.
 */
namespace C1.Util.Licensing
{
	[System.AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = false, Inherited = false)]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class C1BetaEndSpecificationAttribute : System.Attribute
	{
		#region Object Model
		public C1BetaEndSpecificationAttribute(int endYear, int endMonth, int endDay)
		{
			// An impossible date, such as month 13, throws ArgumentOutOfRangeException when
			// reflection builds the attribute.
			System.DateTime date = new System.DateTime(endYear, endMonth, endDay);
			EndDate = date;
		}

		public System.DateTime EndDate { get; set; }
		#endregion Object Model
	}
}
