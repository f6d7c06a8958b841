/*
 * Keeps each tracked file's checker in step with its editor window as the running document table
 * reports events. Showing a window can rebuild spelling markers and attaches a TextLinesWatcher to
 * the buffer; hiding it detaches the watcher and clears the file's suppression entry; the last
 * unlock records whether the document was dirty. The remaining events return S_OK without action.
 */
namespace C1.MellaTro
{
	using System;
	using Microsoft.VisualStudio;
	using Microsoft.VisualStudio.Shell;
	using Microsoft.VisualStudio.Shell.Interop;
	using Microsoft.VisualStudio.TextManager.Interop;

	internal class RunningDocTableListener : IVsRunningDocTableEvents
	{
		private IServiceProvider serviceProvider;
		private uint priority;

		/// <summary>
		/// Subscribes at construction, so the provider must already offer the running document
		/// table; the cookie kept in priority is what Disconnect uses, and zero means not
		/// subscribed.
		/// </summary>
		public RunningDocTableListener(IServiceProvider serviceProvider)
		{
			this.serviceProvider = serviceProvider;

			IVsRunningDocumentTable service = (IVsRunningDocumentTable)serviceProvider.GetService(typeof(SVsRunningDocumentTable));
			service.AdviseRunningDocTableEvents(this, out this.priority);
		}

		/// <summary>
		/// The finally block clears the cookie and provider even if unadvising throws, so a second
		/// call does nothing.
		/// </summary>
		public void Disconnect()
		{
			try
			{
				if (this.priority != 0)
				{
					IVsRunningDocumentTable table = this.serviceProvider.GetService(typeof(SVsRunningDocumentTable)) as IVsRunningDocumentTable;
					if (table != null)
					{
						table.UnadviseRunningDocTableEvents(this.priority);
					}
				}
			}
			finally
			{
				this.priority = 0;
				this.serviceProvider = null;
			}
		}

		int IVsRunningDocTableEvents.OnAfterAttributeChange(uint docCookie, uint grfAttribs)
		{
			return VSConstants.S_OK;
		}

		/// <summary>
		/// Stops background checking, detaches the file's watcher and drops its suppression entry
		/// before resetting suppression state; the HRESULT from reading the document name is
		/// returned.
		/// </summary>
		int IVsRunningDocTableEvents.OnAfterDocumentWindowHide(uint docCookie, IVsWindowFrame pFrame)
		{
			PackageServices.GetSuspender().Stop(false);

			object name = null;
			int result = pFrame.GetProperty((int)__VSFPROPID.VSFPROPID_pszMkDocument, out name);
			if (result == VSConstants.S_OK && name != null)
			{
				string fileName = (string)name;
				DocumentChecker item = PackageServices.GetSpellCheckManager().FileTasks().GetItem(fileName);
				if (item != null)
					item.SetTextLines(null);
				PackageServices.GetSuppressionState().Remove(fileName);
			}

			PackageServices.GetSuppressionState().Reset(true);
			return result;
		}

		int IVsRunningDocTableEvents.OnAfterFirstDocumentLock(uint docCookie, uint dwRDTLockType, uint dwReadLocksRemaining, uint dwEditLocksRemaining)
		{
			return VSConstants.S_OK;
		}

		int IVsRunningDocTableEvents.OnAfterSave(uint docCookie)
		{
			return VSConstants.S_OK;
		}

		int IVsRunningDocTableEvents.OnBeforeDocumentWindowShow(uint docCookie, int fFirstShow, IVsWindowFrame pFrame)
		{
			int isVisible = pFrame.IsVisible();
			int onScreen;
			pFrame.IsOnScreen(out onScreen);

			string strDocumentName;
			IVsHierarchy hierarchy;
			uint itemID;
			IntPtr punkDocData;
			if (DocumentTableHelper.GetDocumentInfo(docCookie, out strDocumentName, out hierarchy, out itemID, out punkDocData) == VSConstants.S_OK)
			{
				// Only the name, hierarchy and item are used, so the doc-data reference is
				// released right away.
				if (punkDocData != IntPtr.Zero)
					System.Runtime.InteropServices.Marshal.Release(punkDocData);
				DocumentChecker item = PackageServices.GetSpellCheckManager().FileTasks().GetItem(strDocumentName);
				var opt = PackageServices.GetOptions(false);
				// Markers are wanted for a file that already has checkers, or for an untracked
				// file when checking while typing is on.
				bool sinkForVisibleWindow = ((item != null && item.HasCheckers()) || (opt.CheckTyping && item == null));

				bool sinkWindow = false;
				// A visible frame sinks only on a repeat show that wants markers; a hidden frame
				// sinks on its first show while off screen. Visible, fFirstShow 0 and an item with
				// checkers gives true.
				if (isVisible == VSConstants.S_OK)
					sinkWindow = fFirstShow == 0 && sinkForVisibleWindow;
				else
					sinkWindow = onScreen == 0 && fFirstShow == 1;
				if (sinkWindow)
				{
					PackageServices.ReportProgress(false, Properties.Resources.RecreatingMarkers, 1, 1);
					// Files the options accept get their markers rebuilt; rejected files that are
					// tracked are removed from the task list.
					if (opt.IsValidItem(strDocumentName))
					{
						PackageServices.GetMarkerRecreator().RefreshFile(strDocumentName, DocumentTableHelper.GetProject(hierarchy), pFrame, sinkForVisibleWindow);
					}
					else if (item != null)
						PackageServices.GetSpellCheckManager().FileTasks().DeleteItem(strDocumentName);
				}

				// Looked up again so the watcher below goes to the entry present after the refresh
				// or delete.
				if (opt.CheckTyping)
					item = PackageServices.GetSpellCheckManager().FileTasks().GetItem(strDocumentName);

				// Attaches a watcher to the editor buffer once per entry; the hide handler clears
				// it, so the next show attaches a new one.
				if (item != null && item.GetTextLines() == null)
				{
					IVsTextView view = VsShellUtilities.GetTextView(pFrame);
					if (view != null)
					{
						IVsTextLines lines = null;
						if (view.GetBuffer(out lines) == VSConstants.S_OK && lines != null)
						{
							item.SetTextLines(new TextLinesWatcher(lines));
						}
					}
				}

				if (sinkWindow)
				{
					PackageServices.ReportProgress(true, string.Empty, 0, 0);
					if (sinkForVisibleWindow)
						PackageServices.GetSpellCheckManager().ScheduleRefresh();
				}
			}
			return VSConstants.S_OK;
		}

		int IVsRunningDocTableEvents.OnBeforeLastDocumentUnlock(uint docCookie, uint dwRDTLockType, uint dwReadLocksRemaining, uint dwEditLocksRemaining)
		{
			string strDocumentName;
			IVsHierarchy hierarchy;
			uint itemID;
			IntPtr punkDocData;
			// Acts only when no read or edit locks remain, copying the document's dirty flag into
			// its tracked entry.
			if (dwReadLocksRemaining == 0 && dwEditLocksRemaining == 0 &&
				DocumentTableHelper.GetDocumentInfo(docCookie, out strDocumentName, out hierarchy, out itemID, out punkDocData) == VSConstants.S_OK
				&& punkDocData != IntPtr.Zero)
			{
				IVsPersistDocData docData = null;
				try
				{
					// The unknown pointer is released in finally whether or not the cast succeeds.
					docData = System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(punkDocData) as Microsoft.VisualStudio.Shell.Interop.IVsPersistDocData;
				}
				finally { System.Runtime.InteropServices.Marshal.Release(punkDocData); }

				int isDirty;
				if (docData != null && docData.IsDocDataDirty(out isDirty) == VSConstants.S_OK)
				{
					var mapping = PackageServices.GetSpellCheckManager().FileTasks().GetItem(strDocumentName);
					if (mapping != null)
						mapping.SetModified(isDirty == 1);
				}
			}
			return VSConstants.S_OK;
		}
	}
}
