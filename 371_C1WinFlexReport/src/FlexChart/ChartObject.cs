/*
 * Base for chart parts that belong to a chart field. Property changes are forwarded to the owning
 * field, and ParentReport is reached through that field. Serialization uses the props table that
 * each subclass returns from GetPropsTable.
 */
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Serialization;

namespace C1.Win.FlexReport.FlexChart
{
	public abstract class ChartObject : OwnedObject, IC1Serializable
	{
		#region Internal
		internal abstract IC1PropsTable GetPropsTable();
		protected virtual void OnPropertyChanged()
		{
			// With no field, for example on an object that has no owner, the change notification
			// is dropped without error.
			var field = Field;
			if (field != null)
				field.OnPropertyChanged();
		}
		#endregion


		#region Public
		public abstract FlexChartFieldBase Field { get; }

		public BraneLia ParentReport
		{
			get
			{
				var @field = Field;
				return (@field == null) ? null : @field.ParentReport;
			}
		}
		#endregion

		#region IC1Serializable
		void IC1Serializable.Deserialize(C1ReaderBase reader)
		{
			GetPropsTable().Deserialize(reader, this);
		}

		void IC1Serializable.ReadProp(C1ReaderBase reader)
		{

		}

		void IC1Serializable.Serialize(C1WriterBase writer)
		{
			GetPropsTable().Serialize(writer, this);
		}
		#endregion
	}
}
