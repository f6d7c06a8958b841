using System.Runtime.Serialization;

namespace C1.DataEngine
{
    [DataContract]
	public class BaseTable : Table
	{
		public BaseTable(string name)
		: base(name)
		{
		}

        internal override void Init(object settings)
		{
			base.Init(settings);
		}
    }
}
