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

namespace C1.Win.TalleRen.Design
{
	using System;
	using System.ComponentModel;
	using System.Drawing.Design;
	using System.Globalization;
	using System.Windows.Forms;

	/// <summary>
	/// Written from Layout's attribute: edits the report's layout in the page setup dialog (margins and
	/// orientation, in hundredths of an inch there, twips in the layout).
	/// </summary>
	internal class LayoutEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext ctx, IServiceProvider provider, object value)
		{
			Layout layout = value as Layout;
			if (layout == null)
				return value;
			using (PageSetupDialog dlg = new PageSetupDialog())
			{
				dlg.PageSettings = new System.Drawing.Printing.PageSettings();
				dlg.PageSettings.Margins = new System.Drawing.Printing.Margins((int)(layout.MarginLeft / 14.4), (int)(layout.MarginRight / 14.4),
					(int)(layout.MarginTop / 14.4), (int)(layout.MarginBottom / 14.4));
				dlg.PageSettings.Landscape = layout.Orientation == OrientationEnum.Landscape;
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					System.Drawing.Printing.Margins m = dlg.PageSettings.Margins;
					layout.MarginLeft = m.Left * 14.4;
					layout.MarginRight = m.Right * 14.4;
					layout.MarginTop = m.Top * 14.4;
					layout.MarginBottom = m.Bottom * 14.4;
					layout.Orientation = dlg.PageSettings.Landscape ? OrientationEnum.Landscape : OrientationEnum.Portrait;
					if (ctx != null)
						ctx.OnComponentChanged();
				}
			}
			return value;
		}
	}

	/// <summary>Written from Layout.PictureAlign's attribute: picks the alignment from a drop-down list.</summary>
	internal class PictureAlignEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext ctx, IServiceProvider provider, object value)
		{
			System.Windows.Forms.Design.IWindowsFormsEditorService svc = provider == null ? null :
				(System.Windows.Forms.Design.IWindowsFormsEditorService)provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));
			if (svc == null)
				return value;
			using (ListBox list = new ListBox())
			{
				list.BorderStyle = BorderStyle.None;
				foreach (PictureAlignEnum a in Enum.GetValues(typeof(PictureAlignEnum)))
					list.Items.Add(a);
				list.SelectedItem = value;
				list.Click += delegate { svc.CloseDropDown(); };
				svc.DropDownControl(list);
				return list.SelectedItem != null ? list.SelectedItem : value;
			}
		}
	}

	/// <summary>
	/// Written from Layout's attributes: a length in twips, typed as a number of twips or with a unit
	/// (in, cm, mm, pt).
	/// </summary>
	internal class PageUnitConverter : DoubleConverter
	{
		public override object ConvertFrom(ITypeDescriptorContext ctx, CultureInfo ci, object value)
		{
			string s = value as string;
			if (s != null)
			{
				s = s.Trim().ToLowerInvariant();
				string[] units = { "in", "cm", "mm", "pt" };
				double[] twips = { 1440, 1440 / 2.54, 1440 / 25.4, 20 };
				for (int i = 0; i < units.Length; i++)
					if (s.EndsWith(units[i]))
						return Math.Round((double)base.ConvertFrom(ctx, ci, s.Substring(0, s.Length - units[i].Length).Trim()) * twips[i]);
			}
			return base.ConvertFrom(ctx, ci, value);
		}
	}
}

namespace C1.Win.TalleRen.Design
{
	/// <summary>Written from its caller (109's PictureHolderEditor): the report an edited object belongs to.</summary>
	internal static class Utils
	{
		internal static TalleRen FindReport(System.ComponentModel.ITypeDescriptorContext ctx)
		{
			object o = ctx == null ? null : ctx.Instance;
			if (o is TalleRen) return (TalleRen)o;
			if (o is Field) return ((Field)o).ParentReport;
			if (o is Section) return ((Section)o).ParentReport;
			if (o is Layout) return ((Layout)o).ParentReport;
			return null;
		}
	}
}
