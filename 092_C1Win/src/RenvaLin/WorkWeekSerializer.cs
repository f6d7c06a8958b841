/*
 * Turns a BaseWorkWeek into an XML string under a "WorkWeek" element, and loads one back from such
 * a string's root element.
 */
namespace C1.Win.RenvaLin {
	internal class WorkWeekSerializer : C1.GanttView.ValueLabelAttribute {
		internal override bool IsEnabled {
			get { return true; }
		}
		internal override string GetLabel(object value) {
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			using (System.Xml.XmlWriter xml = System.Xml.XmlWriter.Create(sb)) {
				((BaseWorkWeek)value).SaveToXml(xml, "WorkWeek");
			}
			// Read only after the using block, since disposing the writer flushes its output into
			// sb.
			return sb.ToString();
		}
		internal override void SetLabel(object value, string label) {
			// A null or empty label leaves the work week unchanged.
			if (!string.IsNullOrEmpty(label)) {
				System.Xml.XmlDocument d = new System.Xml.XmlDocument();
				// With no resolver, external resources referenced by the XML are not fetched while
				// parsing.
				d.XmlResolver = null;
				d.LoadXml(label);
				((BaseWorkWeek)value).LoadFromXml(d.DocumentElement);
			}
		}
	}
}
