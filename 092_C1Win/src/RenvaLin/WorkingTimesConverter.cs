/*
 * Turns a WorkingTimes object into a label string by saving it as XML, and rebuilds it from such a
 * string by loading that XML.
 */
using System;
using System.Text;
using System.Xml;
using C1.GanttView;
using C1.Win.RenvaLin;

namespace C1.Win.RenvaLin
{
	///<exclude/>
	internal class WorkingTimesConverter : ValueLabelAttribute
	{
		internal override bool IsEnabled
		{
			get
			{
				return true;
			}
		}


		internal override string GetLabel(object instance)
		{
			StringBuilder sb = new StringBuilder();
			using (XmlWriter writer = XmlWriter.Create(sb))
			{
				((WorkingTimes)instance).Save(writer, "WorkingTimes");
			}
			return sb.ToString();
		}

		internal override void SetLabel(object instance, string value)
		{
			// A null or empty string leaves the instance unchanged.
			if (!String.IsNullOrEmpty(value))
			{
				XmlDocument document = new XmlDocument();
				document.LoadXml(value);
				((WorkingTimes)instance).Load(document.DocumentElement);
			}
		}

	}
}
