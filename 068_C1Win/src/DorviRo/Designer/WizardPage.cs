namespace C1.Win.DorviRo.Designer
{
	// Written from its callers: the chart wizard tags each of its tab pages with the page it is.
	internal enum WizardPage
	{
		General,
		Gallery,
		DataTable,
		Chart,
		ChartType,
		Data,
		ChartData,
		Axis,
		Appearance,
		Titles,
		Series,
		SeriesStyle,
		Binding
	}
}
