using System;
using System.Linq;
using System.Text;
using System.ComponentModel;
using C1.Util.Licensing;
using System.Drawing;
using SmartAssembly.Attributes;
using System.Reflection;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows;
using C1.FenleVel;
using C1.TalleRen;

namespace C1.WPF.TalleRen
{
	/// <summary>
	/// Represents a WPF control that displays document fixed in a report (.xml or .c1d file) 
	/// in a form where you can navigate from page to page, zoom the content, print and so on. 
	/// You can use <see cref="C1.WPF.TalleRen.BeldaTorViewer"/> to simply display fixed
	/// document, or use the methods of the <see cref="C1.TalleRen.TalleRen"/> class to create 
	/// a new document at runtime.
	/// </summary>
	[LicenseProvider]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	[ToolboxBitmap(typeof(BeldaTorViewer))]
	public class BeldaTorViewer : System.Windows.Controls.DocumentViewer
	{
		#region ** fields

		/// <summary>
		/// Identifies the <see cref="FileName"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FileNameProperty = DependencyProperty.Register(
			"FileName", typeof(string), typeof(BeldaTorViewer),
			new PropertyMetadata("", new PropertyChangedCallback(FileNameChangedCallback)));

		/// <summary>
		/// Identifies the <see cref="ReportName"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ReportNameProperty = DependencyProperty.Register(
			"ReportName", typeof(string), typeof(BeldaTorViewer),
			new PropertyMetadata("", new PropertyChangedCallback(ReportNameChangedCallback)));

		/// <summary>
		/// Identifies the <see cref="DocumentViewer"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DocumentViewerProperty = DependencyProperty.Register(
			"DocumentViewer", typeof(BeldaTorViewer), typeof(BeldaTorViewer),
			new PropertyMetadata());

		#endregion

		#region ** initializations

		/// <summary>
		/// Initializes a new instance of the <see cref="BeldaTorViewer"/> class.
		/// </summary>
		public BeldaTorViewer()
		{
			// The control points DocumentViewer at itself by default, so bindings to it resolve to
			// this instance until a different viewer is set.
			SetValue(DocumentViewerProperty, this);
			// License validation runs on every construction; when invalid, the nag for a framework
			// element waits for its Loaded event.
			ProviderInfoWPF.Validate(typeof(BeldaTorViewer), this);
		}

		#endregion

		#region ** properties

		/// <summary>
		/// Gets or sets the path to the report file (.c1d or .xml) can be loaded 
		/// into the <see cref="C1.WPF.TalleRen.BeldaTorViewer"/> component.
		/// </summary>
		[Category("TalleRen")]
		[DefaultValue("")]
		public string FileName
		{
			get { return (string)GetValue(BeldaTorViewer.FileNameProperty); }
			set { SetValue(BeldaTorViewer.FileNameProperty, value); }
		}

		static void FileNameChangedCallback(DependencyObject depo, DependencyPropertyChangedEventArgs e)
		{
			BeldaTorViewer dv = (BeldaTorViewer)depo;
			// While updates are suspended, FileName and ReportName can both change without
			// reloading the document once for each.
			if (!dv._suspend)
			{
				// The values are boxed strings, so this compares references; equal text held in
				// two separate string instances still triggers a reload.
				if (e.NewValue != e.OldValue)
					dv.UpdateDocument();
			}
		}

		/// <summary>
		/// Gets or sets the name of the report in the report file. 
		/// The property cannot be empty if FileName contains name of XML report
		/// </summary>
		[Category("TalleRen")]
		[DefaultValue("")]
		public string ReportName
		{
			get { return (string)GetValue(BeldaTorViewer.ReportNameProperty); }
			set { SetValue(BeldaTorViewer.ReportNameProperty, value); }
		}

		static void ReportNameChangedCallback(DependencyObject depo, DependencyPropertyChangedEventArgs e)
		{
			BeldaTorViewer dv = (BeldaTorViewer)depo;
			if (!dv._suspend)
			{
				if (e.NewValue != e.OldValue)
					dv.UpdateDocument();
			}
		}

		/// <summary>
		/// Viewer source
		/// </summary>
		[Category("TalleRen")]
		[DefaultValue(null)]
		public BeldaTorViewer DocumentViewer
		{
			get { return (BeldaTorViewer)GetValue(BeldaTorViewer.DocumentViewerProperty); }
			set { SetValue(BeldaTorViewer.DocumentViewerProperty, value); }
		}

		#endregion

		#region ** implementation

		internal void ShowAboutBox()
		{
			ProviderInfo.ShowAboutBox(this);
		}

		bool _suspend;
		internal void SuspendUpdates()
		{
			_suspend = true;
		}

		internal void ResumeUpdates(bool update)
		{
			_suspend = false;
			if (update)
				UpdateDocument();
		}

		/// <summary>
		/// Load order: a file whose extension starts with ".c1d" is tried first, then RDL when no
		/// report name is given, then a named report. Each failure overwrites the exception from
		/// the previous attempt.
		/// </summary>
		internal void UpdateDocument()
		{
			// no file specified - show nothing
			if (string.IsNullOrEmpty(FileName))
			{
				// An empty or null FileName clears the viewer instead of showing an error page.
				Document = null;
				return;
			}

			// file not found
			if (!System.IO.File.Exists(FileName))
			{
				ShowErrorMessage(string.Format(Util.Localization.C1Localizer.GetString("Cannot load report, file \"{0}\" not found"), FileName));
				return;
			}

			// try loading different formats
			bool loaded = false;
			Exception ex = null;

			// .c1d file?
			if (System.IO.Path.GetExtension(FileName).ToLower().StartsWith(".c1d"))
			{
				loaded = TryLoadC1d(out ex);
			}

			// if (still) not loaded, try RDL as well
			if (!loaded && string.IsNullOrEmpty(ReportName))
			{
				loaded = TryLoadRdl(out ex);
			}

			// .xml file
			if (!loaded && !string.IsNullOrEmpty(ReportName))
			{
				loaded = TryLoadReport(out ex);
			}

			// reporting error
			if (!loaded)
			{
				// An .xml file with no report name fails as RDL, and that RDL exception is
				// discarded so the user is asked for a report name instead.
				if (System.IO.Path.GetExtension(FileName).ToLower().StartsWith(".xml") && String.IsNullOrEmpty(ReportName))
				{
					ex = null;
				}

				if (ex != null)
				{
					ShowErrorMessage(string.Format(Util.Localization.C1Localizer.GetString("Cannot load report, error: {0}"), ex.Message));
					return;
				}
				else if (!string.IsNullOrEmpty(ReportName))
				{
					// A report name is set but loading failed without an exception, so the report
					// is treated as missing from the file.
					ShowErrorMessage(string.Format(Util.Localization.C1Localizer.GetString("Report {0} not found in file {1}."), ReportName, FileName));
					return;
				}
				else
				{
					ShowErrorMessage(string.Format(Util.Localization.C1Localizer.GetString("Please specify a report name to load.")));
				}
			}
		}

		void ShowErrorMessage(string message)
		{
			// Errors are shown as a one-page generated document inside the viewer, so a bad file
			// never throws out of the property setter.
			C1PrintDocument doc = new C1PrintDocument();
			doc.Body.Children.Add(new RenderText(message));
			this.Document = doc.FixedDocumentSequence;
		}

		bool TryLoadC1d(out Exception ex)
		{
			ex = null;
			// The fixed document sequence is taken from the document before it is disposed at the
			// end of the using block.
			using (C1PrintDocument doc = new C1PrintDocument())
			{
				try
				{
					doc.Load(FileName);
					Document = doc.FixedDocumentSequence;
					return true;
				}
				catch (Exception e)
				{
					ex = e;
					return false;
				}
			}
		}

		bool TryLoadRdl(out Exception ex)
		{
			ex = null;
			using (C1.FendaRio.Rdl2008.FendaRioReport rpt = new C1.FendaRio.Rdl2008.FendaRioReport())
			{
				try
				{
					rpt.Load(FileName);
					Document = rpt.FixedDocumentSequence;
					return true;
				}
				catch (Exception e)
				{
					ex = e;
					return false;
				}
			}
		}

		bool TryLoadReport(out Exception ex)
		{
			ex = null;
			using (C1.TalleRen.TalleRen rpt = new C1.TalleRen.TalleRen())
			{
				try
				{
					rpt.Load(FileName, ReportName);
					// In the designer, report generation stops after 4 pages.
					if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
						rpt.MaxPages = 4;
					C1PrintDocument doc = rpt.BeldaTor;
					Document = doc.FixedDocumentSequence;
					// Only the fixed document sequence is kept; the generated print document is
					// disposed once it has been handed to the viewer.
					doc.Dispose();
					return true;
				}
				catch (Exception e)
				{
					ex = e;
					return false;
				}
			}
		}

		#endregion
	}
}
