namespace C1.Win.Calendar.UI
{
	internal enum FormattedDateElementType
	{
		Month = 0,
		Year = 1,
		Era = 2,
		Text = 3,
		Empty = -1,
	}
}
