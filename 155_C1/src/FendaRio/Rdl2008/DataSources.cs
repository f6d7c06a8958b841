/*
 * Named collection that holds the data sources of a report; items are created as DataSource,
 * lookups by name or index are cast to DataSource, and the owner is the report.
 */
namespace C1.FendaRio.Rdl2008
{
	[C1.FenleVel.Serialization.C1ClassSerialization(true)]
	public class DataSources : C1.FenleVel.NamedCollection
	{
		public DataSources(C1.FenleVel.ICollectionOwner owner)
			: base(owner)
		{

		}

		protected internal override System.Type GetItemType()
		{
			return typeof(DataSource);
		}

		/// <summary>
		/// The base lookup result is cast, so it must be a DataSource or null.
		/// </summary>
		new public DataSource FindByName(string name)
		{
			return (DataSource)base.FindByName(name);
		}

		public new FendaRioReport Owner
		{
			get
			{
				return (FendaRioReport)base.Owner;
			}
		}

		new public DataSource this[int index]
		{
			get { return (DataSource)GetByIndex(index); }
			set { SetByIndex(index, value); }
		}
	}
}
