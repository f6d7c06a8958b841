// Written from its callers (068's Chart2DPropBag): the chart's property bag, an XmlSerializableObject whose loaded
// copy is handed to CopyFrom and after which ResetChart runs, whether or not the load succeeded.
using System.ComponentModel;

namespace C1.Win.DorviRoBase
{
	[Browsable(false)]
	internal class C1PropBag : XmlSerializableObject
	{
		protected override void ApplyDeserialized(XmlSerializableObject obj)
		{
			CopyFrom(obj);
		}

		protected override void ResetAfterLoad()
		{
			ResetChart();
		}

		protected virtual void CopyFrom(XmlSerializableObject source)
		{
		}

		protected virtual void ResetChart()
		{
		}
	}
}
