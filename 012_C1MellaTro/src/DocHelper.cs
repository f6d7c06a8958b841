/*
 * Helpers that connect EnvDTE automation objects to Visual Studio shell interfaces for
 * hierarchies, the running document table, window frames and text views. Every service is obtained
 * through Helper.GetService or Helper.ServiceProvider. Callers use them to find the active
 * document and caret, to read a document's text whether or not it is saved, and to open a file and
 * get its view and text buffer. Many of them report failure as null, an empty string, -1 or
 * S_FALSE instead of throwing.
 */
using System;
using System.Windows.Forms;
using EnvDTE;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.TextManager.Interop;

namespace C1.MellaTro
{
	static class DocHelper
	{
		/// <summary>
		/// Looks up the containing project by its unique name, so the result is the project's
		/// hierarchy, not the item's; it stays null when the solution service is unavailable.
		/// </summary>
		public static IVsHierarchy DTEProjectToIVsHierarchy(EnvDTE.ProjectItem item)
		{
			IVsHierarchy ihier = null;
			IVsSolution soln = (IVsSolution)Helper.GetService(typeof(SVsSolution));
			if (soln != null)
				soln.GetProjectOfUniqueName(item.ContainingProject.UniqueName, out ihier);
			return ihier;
		}

		/// <summary>
		/// Exceptions from the automation property are swallowed, so callers get null instead.
		/// </summary>
		public static Document GetDTEActiveDocumentSafe(DTE dte)
		{
			if (dte != null)
			{
				try
				{
					if(dte.ActiveDocument != null)
						return dte.ActiveDocument;
				}
				catch(Exception) { }
			}
			return null;
		}

		/// <summary>
		/// The file path comes from the DTE active document and is then looked up in the running
		/// document table; the outputs stay null and 0 when there is no active document or it has
		/// no ProjectItem.
		/// </summary>
		public static void GetActiveDoc(out IVsHierarchy hier, out uint pItemID)
		{
			hier = null;
			pItemID = 0;
			
			Document doc = GetDTEActiveDocumentSafe(Helper.GetService(typeof(DTE)) as DTE);
			if (doc != null && doc.ProjectItem != null)
			{
				string filePath = DocHelper.GetFullPath(doc.ProjectItem);
				uint puiCookie;
				IVsPersistDocData ppIVsPersistDocData;
				VsShellUtilities.GetRDTDocumentInfo(Helper.ServiceProvider, filePath, out hier, out pItemID, out ppIVsPersistDocData, out puiCookie);
			}
		}

		/// <summary>
		/// Uses the active code-window view; (-1, -1) is returned when there is none, and
		/// LineCol.IsValid rejects it.
		/// </summary>
		public static LineCol GetCaretPos()
		{
			IVsTextView txtView;
			((IVsTextManager2)Helper.GetService(typeof(SVsTextManager))).GetActiveView2(0, null, (uint)_VIEWFRAMETYPE.vftCodeWindow, out txtView);
			if (txtView != null)
			{
				int nLine, nCol;
				txtView.GetCaretPos(out nLine, out nCol);
				return new LineCol(nLine, nCol);
			}
			return new LineCol(-1, -1);
		}

		// Returns non-null content of the document if it is opened in the IDE. Otherwise returns null.
		public static string GetContentFromIDE(string path)
		{
			string zs = null;

			IVsWindowFrame wf;
			if (IsDocumentOpen(path, VSConstants.LOGVIEWID_TextView, out wf))
			{
				// Text held in the running document table is tried first, and the view's buffer is
				// read only when that gives null.
				zs = VsShellUtilities.GetRunningDocumentContents(Helper.ServiceProvider, path);
				if (zs == null && wf != null)
				{
					IVsTextView txtV = VsShellUtilities.GetTextView(wf);
					if (txtV != null)
					{
						IVsTextLines txtL;
						if (txtV.GetBuffer(out txtL) == VSConstants.S_OK && txtL != null)
						{
							int nLines, iLastCol;
							// GetLastLineIndex gives the last line's index and its length, so the
							// span from (0,0) to that point covers the whole buffer; for 3 lines
							// ending in "ab" that is (2,2).
							txtL.GetLastLineIndex(out nLines, out iLastCol);
							txtL.GetLineText(0, 0, nLines, iLastCol, out zs);
						}
					}
				}
			}
			return zs;
		}

		/// <summary>
		/// The outputs are preset so callers see defaults when -1 is returned because the table is
		/// unavailable; otherwise the table's HRESULT is passed through, and flags and lock counts
		/// are discarded.
		/// </summary>
		public static int GetDocumentInfo(uint docCookie, out string moniker, out IVsHierarchy hier, out uint itemid, out IntPtr unkDocData)
		{
			moniker = null;
			hier = null;
			itemid = 0;
			unkDocData = IntPtr.Zero;

			IVsRunningDocumentTable rdt = Helper.ServiceProvider.GetService(typeof(SVsRunningDocumentTable)) as IVsRunningDocumentTable;
			if (rdt != null)
			{
				uint grfRDTFlags, dwReadLocks, dwEditLocks;
				return rdt.GetDocumentInfo(docCookie, out grfRDTFlags, out dwReadLocks, out dwEditLocks, out moniker, out hier, out itemid, out unkDocData);
			}
			return -1;
		}

		/// <summary>
		/// Any result other than S_OK yields an empty string, not null.
		/// </summary>
		public static string GetFullPath(IVsHierarchy hier, uint itemid)
		{
			string str;
			if (hier.GetCanonicalName(itemid, out str) != VSConstants.S_OK)
				return string.Empty;
			return str;
		}

		public static string GetFullPath(EnvDTE.ProjectItem item)
		{
			// DTE collections are 1-based, so index 1 is the item's first file name.
			return item.get_FileNames(1);
		}

		public static string GetProjectName(EnvDTE.ProjectItem item)
		{
			return item.ContainingProject.Name;
		}

		/// <summary>
		/// When the root exposes its automation Project this returns Project.FullName, unlike the
		/// ProjectItem overload, which returns Name; otherwise it falls back to the project's
		/// unique UI name.
		/// </summary>
		public static string GetProjectName(IVsHierarchy hierarchy)
		{
			object obj = null;
			if (hierarchy.GetProperty(VSConstants.VSITEMID_ROOT, (int)__VSHPROPID.VSHPROPID_ExtObject, out obj) == VSConstants.S_OK)
				return ((Project)obj).FullName;
			string prjUniqueName;
			((IVsSolution3)Helper.GetService(typeof(SVsSolution))).GetUniqueUINameOfProject(hierarchy, out prjUniqueName);
			return prjUniqueName;
		}

		public static bool IsDocumentOpen(string filePath, Guid logicalView, out IVsWindowFrame frame)
		{
			IVsUIHierarchy hier;
			uint itemid;
			return VsShellUtilities.IsDocumentOpen(Helper.ServiceProvider, filePath, logicalView, out hier, out itemid, out frame);
		}

		/// <summary>
		/// Opens the file through its project, brings the frame on screen if it is hidden, then
		/// extracts its view and buffer; each step runs only if the previous one returned S_OK. A
		/// missing frame or any exception, including a missing open-document service, gives
		/// S_FALSE.
		/// </summary>
		public static int OpenDocument(string filePath, Guid logicalView, out IVsWindowFrame frame, out IVsTextView view, out IVsTextLines buffer)
		{
			frame = null;
			view = null;
			buffer = null;

			int res = VSConstants.S_FALSE;
			try
			{
				IVsUIShellOpenDocument uiShellOpenDoc = Helper.GetService(typeof(SVsUIShellOpenDocument)) as IVsUIShellOpenDocument;
				IVsUIHierarchy uiHier;
				uint itemid;
				Microsoft.VisualStudio.OLE.Interop.IServiceProvider serviceProvider;
				res = uiShellOpenDoc.OpenDocumentViaProject(filePath, ref logicalView, out serviceProvider, out uiHier, out itemid, out frame);
				if (frame != null)
				{
					int onScreen;
					res = frame.IsOnScreen(out onScreen);
					if (res == VSConstants.S_OK && onScreen == 0)
						res = frame.Show();
					if (res == VSConstants.S_OK)
						res = ViewAndBufferFromFrame(frame, out view, out buffer);
				}
				else
					res = VSConstants.S_FALSE;
			}
			catch (Exception)
			{
				res = VSConstants.S_FALSE;
			}
			return res;
		}

		/// <summary>
		/// Same as the full overload, with the frame and view discarded.
		/// </summary>
		public static int OpenDocument(string filePath, Guid logicalView, out IVsTextLines buffer)
		{
			IVsWindowFrame frame;
			IVsTextView view;
			return OpenDocument(filePath, logicalView, out frame, out view, out buffer);
		}

		/// <summary>
		/// Returns S_FALSE when there is no frame or text view; otherwise it returns the HRESULT of
		/// GetBuffer.
		/// </summary>
		public static int ViewAndBufferFromFrame(IVsWindowFrame frame, out IVsTextView view, out IVsTextLines buffer)
		{
			int hr = VSConstants.S_FALSE;
			buffer = null;
			view = null;
			if (frame != null)
			{
				view = VsShellUtilities.GetTextView(frame);
				if (view != null)
				{
					hr = view.GetBuffer(out buffer);
				}
			}
			return hr;
		}
	}
}
