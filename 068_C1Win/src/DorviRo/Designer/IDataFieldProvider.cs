namespace C1.Win.DorviRo.Designer
{
	// Written from its callers (the binding editor, the data series whose field names change): what serves the
	// binding editor the field names of the chart's data source and hears when they change.
	internal interface IDataFieldProvider
	{
		void FieldNamesChanged();
	}
}
