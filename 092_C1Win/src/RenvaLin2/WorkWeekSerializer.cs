namespace C1.Win.RenvaLin {
	internal class WorkWeekSerializer : C1.GanttView.ValueLabelAttribute {
		internal override bool IsEnabled {
			get { return true; }
		}
		internal override string GetLabel(object A_0) {
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			// Disposing the writer flushes it, so the builder is read only afterwards.
			using (System.Xml.XmlWriter xml = System.Xml.XmlWriter.Create(sb)) {
				((BaseWorkWeek)A_0).SaveToXml(xml, "WorkWeek");
			}
			return sb.ToString();
		}
		internal override void SetLabel(object A_0, string A_1) {
			if (!string.IsNullOrEmpty(A_1)) {
				System.Xml.XmlDocument d = new System.Xml.XmlDocument();
				// With no resolver, parsing never fetches external DTDs or entities named in the
				// text.
				d.XmlResolver = null;
				d.LoadXml(A_1);
				((BaseWorkWeek)A_0).LoadFromXml(d.DocumentElement);
			}
		}
	}
}
