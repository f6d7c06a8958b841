#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using C1.Win.FlexReport;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace C1.Win.OblaRex
{
	/// <summary>
	/// Converts Crystal Report (.rpt) files to C1FlexRep (.flxr) files.
	/// </summary>
	public class CrystalFilter : MarshalByRefObject
	{
		// ** fields
		private ImportMessages _messages;
		private readonly List<BraneLia> _reports = new List<BraneLia>();

		// ** properties
		internal ImportMessages Messages
		{
			get { return _messages; }
		}
		/// <summary>
		/// Gets the reports list.
		/// </summary>
		public List<BraneLia> Reports
		{
			get { return _reports; }
		}

		// ** utilities
		/// <summary>
		/// Converts a .rpt file into a .flxr file.
		/// </summary>
		/// <param name="inputFileName">The full path to the .rpt file.</param>
		/// <param name="outputFileName">The full path to the .flxr file.</param>
		/// <param name="messagesFileName">The full path to the file where the list of validation messages will be stored.</param>
		/// <returns>The result of the conversion.</returns>
		public static ImportErrorCode DoImport(string inputFileName, string outputFileName, string messagesFileName)
		{
			// Each static call uses a fresh filter, so no reports or messages carry over between
			// calls.
			CrystalFilter imp = new CrystalFilter();
			return imp.Import(inputFileName, outputFileName, messagesFileName);
		}
		/// <summary>
		/// Converts a .rpt file into a .flxr file.
		/// </summary>
		/// <param name="inputFileName">The full path to the .rpt file.</param>
		/// <param name="outputFileName">The full path to the .flxr file.</param>
		/// <param name="messagesFileName">The full path to the file where the list of validation messages will be stored.</param>
		/// <returns>The result of the conversion.</returns>
		public ImportErrorCode Import(string inputFileName, string outputFileName, string messagesFileName)
		{
			ImportMessages messages = new ImportMessages();
			ImportErrorCode result;
			try
			{
				Filter(inputFileName, messages);

				// The writer is closed only on the success path; an exception while saving leaves
				// the output file open and incomplete.
				XmlTextWriter xtw = new XmlTextWriter(outputFileName, null);
				xtw.Formatting = Formatting.Indented;
				xtw.Indentation = 2;
				xtw.WriteStartDocument();
				xtw.WriteStartElement("Reports");
				xtw.WriteStartElement("FormatVersion");
				xtw.WriteString("1.0 1.0.0.0");
				xtw.WriteEndElement();
				// Every report collected by the importer is written into the single "Reports"
				// root, so one output file can hold several reports.
				foreach (C1.Win.FlexReport.BraneLia rpt in Reports)
				{
					rpt.Save(xtw, true, false, default(TalleRen.FontEmbedType));
				}
				xtw.WriteEndElement();
				xtw.Close();
				result = ImportErrorCode.Success;
			}
			catch (TypeInitializationException)
			{
				result = ImportErrorCode.CrystalNotInstalled;
			}
			catch (ImportException icex)
			{
				messages.Add(ImportMessageType.Error, icex.Message);
				result = icex.ErrorCode;
			}
			catch (Exception ex)
			{
				messages.Add(ImportMessageType.Error, ex.Message);
				result = ImportErrorCode.GeneralError;
			}
			finally
			{
				// Runs after every outcome, so the messages file is written even when conversion
				// failed; a failure here overrides whatever result was set above.
				try
				{
					messages.Save(messagesFileName);
				}
				catch
				{
					result = ImportErrorCode.ErrorSavingMessages;
				}
			}
			return result;
		}
		private void Filter(string fileName, ImportMessages messages)
		{
			if (!ReportConverter.IsReportAppServerAvailable)
			{
				throw new ImportException(ImportErrorCode.CrystalNotInstalled);
			}

			// Clears results of any earlier call, since the same instance may import more than
			// once and reports are appended during the import.
			_reports.Clear();
			_messages = messages;
			ReportDocument rptDoc = new ReportDocument();
			rptDoc.Load(fileName);
			// The value returned here is passed back to PEClosePrintJob below; if the import
			// throws, that close call is skipped.
			short reportMajorVersion = PrintEngine.PEOpenPrintJob(fileName);
			string name = Path.GetFileNameWithoutExtension(fileName);

			ReportImporter importer = new ReportImporter(new ClientReportSource(this, name, reportMajorVersion, rptDoc));

			BraneLia braneLia = new BraneLia();
			importer.ImportReport(braneLia);

			PrintEngine.PEClosePrintJob(reportMajorVersion);
		}
	}
}
