// Written from their callers in the report component (TalleRen.cs): its expression editor opens the script form for a
// report and reads its Expression; the DataSource's property editor (its Editor attribute) hands the report to the
// application's EditDataSource delegate, when one is set.
using System.ComponentModel;
using System.Drawing.Design;

namespace C1.Win.TalleRen.Design
{
	internal partial class ScriptEditorForm
	{
		public ScriptEditorForm(TalleRen report) : this()
		{
			if (report != null && report.ReportName != null)
				Text = "Script - " + report.ReportName;
		}

		/// <summary>The expression or statement being edited (the same text as Script).</summary>
		public string Expression
		{
			get { return Script; }
			set { Script = value; }
		}
	}

	/// <summary>
	/// The property editor of a report's DataSource: the report's EditDataSource delegate edits it; without one the
	/// DataSource is left as it is.
	/// </summary>
	internal class DataSourceEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext ctx, System.IServiceProvider provider, object value)
		{
			DataSource ds = value as DataSource;
			TalleRen report = ds != null ? ds.ParentReport : null;
			if (report != null && report.EditDataSource != null)
				report.EditDataSource(report);
			return value;
		}
	}
}
