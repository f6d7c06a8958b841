/*
 * Holds which report file and report name the owner control loads, kept in the owner's attributes,
 * and flags a reload when either of them changes. At design time, setting FileName checks that the
 * file lists at least one report and throws ArgumentException if not. LoadReport maps a relative
 * path against the page and loads the named report, but only outside design mode.
 */
using System;
using System.ComponentModel;
using C1.Util.Localization;

namespace C1.Web.C1WebReport
{
	/// <summary>
	/// The <see cref="ReportSource"/> component contains 
	/// the report loading information for C1WebReport.
	/// </summary>
	public class ReportSource
	{
		private	C1WebReport	_owner;
		/// <summary>
		/// Set by the constructor and both setters, and cleared by LoadReport.
		/// </summary>
		internal bool needsReload;
		internal ReportSource(C1WebReport owner)
		{
			_owner = owner;
			needsReload = true;
			// Goes through the setters, so the attributes are written and needsReload is set.
			FileName = ReportName = string.Empty;
		}

		#region object model
		/// <summary>
		/// Gets or sets the name of the report definition file that contains the report 
		/// you want to load.
		/// </summary>
        [C1Description("RS.FileName", "Gets or sets the name of the report definition file that contains the report.")]
        [C1Category("Data")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue("")]
		[Editor(typeof(Design.ReportFileNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string FileName
		{
			get
			{
				return (string)_owner.GetAttrR("RSFileName", string.Empty);
			}
			set
			{
				// If GetReportInfo throws, the file counts as holding no reports, and the
				// ArgumentException below is thrown.
				if(_owner.DesignMode && value != null && value.Length > 0)
				{
					// check if it is c1 format
					bool c1 = false;
					try
					{
						string[] reportList = _owner.Report.GetReportInfo(value);
						c1 = reportList.Length > 0;
					} 
					catch {}
					if(!c1)
					{
						string fmt = Localizer.GetString("File '{0}' does not contain any report definitions.");
						string message = string.Format(fmt, value);
						throw new ArgumentException(message);
					}
				}
				
				_owner.SetAttr("RSFileName", value, string.Empty);
				// Clearing the file name also clears the report name.
				if(value == null || value.Length == 0)
					ReportName = string.Empty;
				needsReload = true;
			}
		}

        [C1Description("RS.ReportName", "Gets or sets the name of the report to load from the report definition file.")]
        [C1Category("Data")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		[DefaultValue("")]
		[TypeConverter(typeof(Design.ReportNameConverter))]
		public string ReportName
		{
			get
			{
				return (string)_owner.GetAttrR("RSReportName", string.Empty);
			}
			set
			{
				_owner.SetAttr("RSReportName", value, string.Empty);
				needsReload = true;
			}
		}
		#endregion

		/// <summary>
		/// Returns a text representation of this object.
		/// </summary>
		public override string ToString()
		{
			string report = this.ReportName;
			if(report == null || report.Length == 0)
				return Localizer.GetString("(none)");
			return report;
		}

		internal bool LoadReport()
		{
			// Cleared before the checks, so an attempt that fails or is skipped is not retried
			// until a property changes again.
			needsReload = false;
			if(_owner.DesignMode)
				return false;
			string filename = this.FileName;
			string reportname = this.ReportName;
			if(filename == null || filename.Length == 0 ||
				reportname == null || reportname.Length == 0)
				return false;
			if(!System.IO.Path.IsPathRooted(filename))
				filename = _owner.Page.MapPath(filename);
			// Any exception from Load propagates, and needsReload is already false by then.
			_owner.Report.Load(filename, reportname);
			return true;
		}
	}
}
