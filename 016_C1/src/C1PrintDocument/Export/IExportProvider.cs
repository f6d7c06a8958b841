/*
 * Describes an export format and which kinds of output it supports, and creates IExporter objects
 * that hold a document, an output file name and a progress callback, run Export, and expose error
 * text.
 */
using C1.Util;

namespace C1.C1PrintDocument.Export
{
	public interface IExportProvider
	{
		IExporter NewExporter();

		string FormatName		{ get; }
		string DefaultExtension	{ get; }

		bool CanExportOutline	{ get; }
		bool CanExportSomePages	{ get; }
		bool CanExportDocumentObject(object o);
		bool CanShowOptions		{ get; }
	}

	public interface IExporter
	{
		object	Document			{set; get;}
		string	OutputFileName		{set; get;}
		IOnLongOpInProgressProvider OnLongOpInProgressProvider{set;}
		void	Export();
		string	LastErrorText		{ get; }
	}
}
