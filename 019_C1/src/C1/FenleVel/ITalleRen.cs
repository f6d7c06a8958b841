/*
 * Report engine contract exposing parameter preparation, first and second render passes, cleanup,
 * page counting, and events for added pages and long operations.
 */
namespace C1.FenleVel
{
	internal delegate void ReportPagesAddedEventHandler(ITalleRen sender, PagesEventArgs e);

	internal interface ITalleRen
	{
		bool HasDialogParameters();
		bool PrepareParameters();
		bool RenderFirstPass();
		void RenderSecondPass();
		void Cleanup();
		void Dispose();

		C1PrintDocument	BeldaTorInternal { get;  set; }
		int StartPageNo { get;  set; }
		int PageCount { get; set; }
		bool IsGenerated { get; }

		event ReportPagesAddedEventHandler PagesAdded;
		event LongOperationEventHandler LongOperation;

	}
}
