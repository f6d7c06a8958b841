/*
 * Converts a subreport object. On-demand subreports become link-style text fields, others become
 * subreport fields. Formatting opens the subreport through both the report engine and the client
 * document, finds its print engine job, imports it into a new BraneLia with a nested
 * ReportImporter, then either writes the link text or attaches the imported report and its record
 * filter.
 */
using TalleRen;
using C1.Win.OblaRex;
using C1.Win.FlexReport;
using CrystalDecisions.ReportAppServer.CommonObjectModel;
using CrystalDecisions.ReportAppServer.Controllers;
using CrystalDecisions.ReportAppServer.DataDefModel;
using CrystalDecisions.ReportAppServer.ReportDefModel;
using System;
using System.IO;
using System.Runtime.InteropServices;

internal class SubreportFieldBuilder : ReportObjectConverter
{
	internal SubreportFieldBuilder(ReportSourceBase info, ISCRReportObject rptObject)
		: base(info, rptObject)
	{
	}

	public override FieldBase CreateField()
	{
		if (((ISCRSubreportObject)(ReportObject as SubreportObject)).EnableOnDemand)
		{
			return new TextField();
		}

		return new SubreportField();
	}

	public override void ApplyObjectFormat(SubSection section, FieldBase field)
	{
		base.ApplyObjectFormat(section, field);

		// Inside a subreport only the base formatting is applied.
		if (Context.IsSubreport)
		{
			return;
		}

		SubreportObject subObj = ReportObject as SubreportObject;
		BraneLia report;
		SubreportSource info;

		// PrepareSubReport runs before the on-demand check, so on-demand subreports are still
		// imported; its result matters only for embedded ones.
		bool bOk = PrepareSubReport(subObj, out report, out info);

		if (((ISCRSubreportObject)subObj).EnableOnDemand)
		{
			Convert_OnDemand(subObj, field);
			return;
		}

		if (!bOk)
		{
			return;
		}

		SubreportField subField = field as SubreportField;

		if (info != null)
		{
			HandleLinkInfo(info, subField);
		}

		subField.Subreport = report;
	}

	private bool PrepareSubReport(SubreportObject obj, out BraneLia report, out SubreportSource info)
	{
		report = null;
		info = null;

		string subName = ((ISCRSubreportObject)obj).SubreportName;

		CrystalDecisions.CrystalReports.Engine.ReportDocument sub = null;
		SubreportClientDocument sub_SDKwrapper = null;
		short subSection = -1;
		try
		{
			// Any failure here is passed to WarnVersionMismatch and returns false with both
			// outputs null.
			sub = Context.Report.OpenSubreport(subName);
			sub_SDKwrapper = ((ISCRSubreportController)Context.ClientDocument.SubreportController).GetSubreport(subName);
			subSection = FindMatchingSection(subName, ((ISCRSubreportClientDocument)sub_SDKwrapper).SubreportLocation);
		}
		catch (Exception e)
		{
			Context.WarnVersionMismatch(e);
			return false;
		}

		info = new SubreportSource(Context, Path.GetFileNameWithoutExtension(subName), subSection, sub, sub_SDKwrapper);

		ReportImporter subReportImporter = new ReportImporter(info);
		report = new BraneLia();
		subReportImporter.ImportReport(report);

		// The print job from FindMatchingSection is closed once the import finishes.
		PrintEngine.PEClosePrintJob(subSection);
		return true;
	}

	private void HandleLinkInfo(SubreportSource info, SubreportField subField)
	{
		Filter filter = info.DataDefinition.RecordFilter;
		string scriptFilter = new ConcatFormatter(Context).BuildFormula(filter);

		// An empty formula sets nothing; otherwise the formula is stored with a leading = and a
		// warning quoting the filter text is added.
		if (!string.IsNullOrEmpty(scriptFilter))
		{
			//we need filter info here
			subField.SubreportFilter = "=" + scriptFilter;
			string msg = string.Format("The sub report {0} contains filter expression \"{1}\". After importing, remember to set the SubreportFilter property to the appropriate linking expression.",
				subField.Name,
				((ISCRFilter)filter).ComputeText());
			Context.Filter.c.Add(ImportMessageType.Warning, msg);

		}
	}

	private void Convert_OnDemand(SubreportObject obj, FieldBase field)
	{
		(field as TextField).Align = ReportConverter.ToFieldAlign(((ISCRObjectFormat)((ISCRSubreportObject)obj).Format).HorizontalAlignment);
		(field as TextField).Text = ((ISCRSubreportObject)obj).SubreportName;
		(field as TextField).ForeColor = C1.Win.Interop.C1Colors.Blue;
		(field as TextField).Font.Underline = true;
	}

	/// <summary>
	/// Tries the subreport name first, then the object's visible index within its section, and, if
	/// the handle is still 0, opens the subreport location as a print job; a negative first result
	/// skips that last step.
	/// </summary>
	private short FindMatchingSection(string subName, string reportLocation)
	{
		short ret = PrintEngine.PEOpenSubreport(Context.LocaleId, subName);
		if (ret > 0)
		{
			return ret;
		}

		short index = ReportConverter.GetVisibleObjectIndex(Context, ReportObject);
		short sc = PrintEngine.PEGetNthSubreportInSection(Context.LocaleId, (short)ReportObject.SectionCode, index);
		if (sc >= 0)
		{
			PrintEngine.SubreportInfo subInfo;
			subInfo = default(PrintEngine.SubreportInfo);
			// Version is set to the marshalled size of the struct before the call.
			subInfo.Version = (short)Marshal.SizeOf(subInfo);
			if (PrintEngine.PEGetSubreportInfo(Context.LocaleId, sc, ref subInfo))
			{
				ret = PrintEngine.PEOpenSubreport(Context.LocaleId, subInfo.Name);
			}
		}

		if (ret == 0)
		{
			ret = PrintEngine.PEOpenPrintJob(reportLocation);
		}

		return ret;
	}
}
