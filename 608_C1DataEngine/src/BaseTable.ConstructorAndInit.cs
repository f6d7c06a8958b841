using System.Runtime.Serialization;

namespace C1.DataEngine
{
	/// <summary>
	/// Defines a concrete table (as opposed to a view).
	/// </summary>
	[DataContract]
	public class BaseTable : Table
	{
		/// <summary>
		/// Constructor. Do not call directly - use Workspace.AddBaseTable instead.
		/// </summary>
		/// <param name="name">Table name. Must be unique within the workspace.</param>
		public BaseTable(string name)
			: base(name)
		{
		}

		/// <summary>
		/// Adds nothing beyond Table.Init.
		/// </summary>
		internal override void Init(object settings)
		{
			base.Init(settings);
		}
	}
}
