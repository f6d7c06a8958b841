// Written from its callers (050's MiviTo chart wrapper and its designer, 068's data series): what hands the chart's
// data binding the field names of a data source and hears when a series' bound field changed. The web chart's
// wrapper implements it by asking its page designer.
namespace C1.Win.DorviRo.Designer
{
	internal interface IDataFieldProvider
	{
		/// <summary>The field names of the data source, or null.</summary>
		string[] GetFieldNames(object dataSource);

		/// <summary>Called when a series' bound field has changed.</summary>
		void FieldNamesChanged();
	}
}
