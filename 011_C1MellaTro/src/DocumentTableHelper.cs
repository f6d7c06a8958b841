using System;
using EnvDTE; 
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Shell.Interop; 
using Microsoft.VisualStudio.TextManager.Interop; 
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio;

namespace C1.MellaTro
{
	internal static class DocumentTableHelper 
    {
		// -IVsHierarchy GetProjectHierarchy(ProjectItem); 
		//  return the hierarchy of this project item
		static public IVsHierarchy GetProjectHierarchy( 
			EnvDTE.ProjectItem projItem )
		{ 
			IVsHierarchy  volHier = null;

			IVsSolution pvolSol =
				(IVsSolution) PackageServices.GetService2( typeof(SVsSolution) );

			if( pvolSol != null )
				pvolSol.GetProjectOfUniqueName( 			
					projItem.ContainingProject.UniqueName,
					out volHier );

			return volHier;
		}

		// -Document GetActiveDocument(DTE); 
		//  return the active document
		static public EnvDTE.Document GetActiveDocument( 
			DTE dte )
		{
			// Any exception while reading ActiveDocument is swallowed, so callers only ever get a
			// document or null.
			if( dte != null ){
				try 
				{
					if( dte.ActiveDocument != null )
						return dte.ActiveDocument;
				}
				catch( Exception ) { } 
			}
			return null;
		}

		// -void GetActiveDocumentInfo( out IVsHierarchy,out uint ); 
		//  return the IVsHierarchy and item id of the current file
		static public void GetActiveDocumentInfo( 
			out IVsHierarchy wolPrj, 
			out uint         wuPrjItem )
		{
			// The outputs are set first so they hold null and 0 when there is no active document.
			wolPrj= null; 
			wuPrjItem= 0; 

			EnvDTE.Document doc = DocumentTableHelper.GetActiveDocument(
				PackageServices.GetService2( typeof(EnvDTE.DTE) ) as EnvDTE.DTE );
			if( doc != null && doc.ProjectItem != null )
			{
				uint        cookie; 
				// The project item's first file name is used as the running document table
				// moniker.
				string      moniker =
					DocumentTableHelper.GetFileName( doc.ProjectItem );

				Microsoft.VisualStudio.Shell.Interop.IVsPersistDocData pers; 
				Microsoft.VisualStudio.Shell.VsShellUtilities.GetRDTDocumentInfo(
					PackageServices.GetServiceProvider(), 
					moniker, 
					out wolPrj,
					out wuPrjItem,
					out pers, 
					out cookie);
			} 
		}

		// -TaskLocation GetCaretPosition(); 
		//  returns the caret position of the active code view,
		//  or (-1,-1) if there is none.
		static public TaskLocation GetCaretPosition()
		{
			IVsTextView view = null; 
            
			IVsTextManager2 vtman = 
				(IVsTextManager2) PackageServices.GetService2( typeof(SVsTextManager ) );

			// 0 lets the view be unfocused, null accepts any buffer, and only code-window frames
			// are considered.
			vtman.GetActiveView2( 
				0, 
				null, 
				(uint) _VIEWFRAMETYPE.vftCodeWindow, 
				out view );
            
			if( view != null )
			{
				int line, 
					col;

				view.GetCaretPos( 
					out line,
					out col );

				return new TaskLocation( line, col );
			}

			// (-1,-1) fails TaskLocation.IsValid, which is how callers tell that no code view was
			// found.
			return new TaskLocation( -1, -1 );
		}

		// -string GetDocumentText(string) 
		//  retrieves doc contents of an open document, either from
		//  the running document table or from its text view.  
		static public string GetDocumentText( 
			string moniker )
		{
			string         doccontents= null;
			IVsWindowFrame frame; 

			if( DocumentTableHelper.IsDocumentOpen( moniker, VSConstants.LOGVIEWID_TextView, out frame ) )
			{
				// The running document table is tried first; the view's buffer is read only when
				// that returns null and a frame exists.
				doccontents= VsShellUtilities.GetRunningDocumentContents(
					PackageServices.GetServiceProvider(),
					moniker );
							 
				if( doccontents == null && frame != null ) 
				{
					IVsTextView  view= VsShellUtilities.GetTextView( frame );
					IVsTextLines textlinesobj; 
					
					if(	view != null && 
						view.GetBuffer( out textlinesobj ) == VSConstants.S_OK && 
						textlinesobj != null )
					{
						int line,lastcolindex; 
						// GetLastLineIndex yields the last line and its length, so reading from
						// (0,0) to there covers the whole buffer; three lines with a 12-character
						// last line gives (2,12).
						textlinesobj.GetLastLineIndex( out line, out lastcolindex ); 
						textlinesobj.GetLineText( 0, 0, line, lastcolindex, out @doccontents ); 
					}
				}
			}

			return doccontents; 
		} 

		// -int GetRunningDocumentInfo 
        static public int GetRunningDocumentInfo( 
            uint uRDTCookie,
			out string         moniker,
			out IVsHierarchy   hier,
			out uint           itemId,
			out IntPtr         fpDataPtr ) 
		{
			int         res;
			moniker    = null;
			hier       = null;
			itemId     = 0;
			fpDataPtr  = IntPtr.Zero; 

			IVsRunningDocumentTable pDTable = 
				PackageServices.GetServiceProvider().GetService(
					typeof(SVsRunningDocumentTable)) as IVsRunningDocumentTable;

			if( pDTable != null ) 
			{
				uint Flags,locks,cookie; 

				res= pDTable.GetDocumentInfo(
					uRDTCookie, 
					out Flags, 
					out locks, 
					out cookie, 
					out moniker,
					out hier,
					out itemId,
					out fpDataPtr ); 
				return res; 
			} 

			// -1 is returned when the document table service is absent; otherwise it is the
			// HRESULT of GetDocumentInfo, whose flags, lock counts and cookie are discarded.
			return -1;
		}

		// -string GetCanonicalPath(IVsHierarchy,ProjectItemId)
		//  retrieve the canonical name of an item, given the IVsHierarchy
		//  and the item id
		static public string GetCanonicalPath( 
			IVsHierarchy wolPrj,
			uint uPrjItem ) 
		{
			string name; 
			// Any non-zero HRESULT, S_FALSE included, yields an empty string rather than null.
			if( wolPrj.GetCanonicalName( uPrjItem, out name ) != 0 )
				return string.Empty;

			return name;
		}

		// -string GetFileName(ProjectItem) 
		//  return the filepath of this ProjectItem
		static public string GetFileName( 
			ProjectItem p ) 
		{
			// EnvDTE file name indexes start at 1, so this is the item's first file.
			return p.get_FileNames(1); 
		}

		// -string GetProjectName(ProjectItem) 
		//  return the project name of this ProjectItem
		static public string GetProjectName(
			EnvDTE.ProjectItem projItem )
		{
			return projItem.ContainingProject.Name;
		}

		// -string GetProjectFullName(IVsHierarchy) 
		//  return the full path (it work with cs,vb and vc projects
		//  also)
		static public string GetProjectFullName(
			IVsHierarchy hier )
		{
			object o = null; 
			// The root's extensibility object is cast to an EnvDTE Project; if the property is not
			// available, the unique UI name is returned instead, which is a display name rather
			// than a path.
			if( hier.GetProperty( 
				VSConstants.VSITEMID_ROOT, 
				(int) __VSHPROPID.VSHPROPID_ExtObject,
				out o ) == VSConstants.S_OK )
				return ((EnvDTE.Project) o).FullName;


			// try this...
			string pname; 
			IVsSolution3 pvolSol = 
				(IVsSolution3) PackageServices.GetService2( typeof(SVsSolution) );
			pvolSol.GetUniqueUINameOfProject(
                (IVsHierarchy) hier, 
				out pname );
			return pname; 
		}

		// -bool IsDocumentOpen(string,Guid,out IVsWindowFrame frame) 
		//  check if this file is open, basically from
		//  Microsoft.VisualStudio.Shell.VsShellUtilities.
		static public bool IsDocumentOpen( 
			string    filename, 
			Guid idf,    
			out IVsWindowFrame frame )
		{
			IVsUIHierarchy     hier; 
			uint               itemid;
			 
			// The hierarchy and item id are discarded; only the frame is passed back.
			return VsShellUtilities.IsDocumentOpen( 
				PackageServices.GetServiceProvider(), 
				filename,
				idf, 
				out hier,
				out itemid, 
				out frame );
		}

		// -int OpenDocument(string filename,Guid,out IVsWindowFrame,out IVsTextView,out IVsTextLines)
		//  opens the document, shows its frame and gets its view and lines
		static public int OpenDocument( 
			string          filename, 
			Guid       idf,    
			out IVsWindowFrame   frame,
			out IVsTextView      view, 
			out IVsTextLines     lines )
		{
			frame = null;
			view  = null; 
			lines = null; 
			
			int res = VSConstants.S_OK; 
			
			try
			{
				Microsoft.VisualStudio.OLE.Interop.IServiceProvider pc;
				IVsUIHierarchy hier; 
				uint item; 

				res= ((IVsUIShellOpenDocument) PackageServices.GetService2(
					typeof(SVsUIShellOpenDocument))).OpenDocumentViaProject( 
						filename, 
						ref idf,
						out pc, 
						out hier, 
						out item,
						out frame );
						 
				if( frame != null )
				{
					int isvis;
					// isvis is 0 for a hidden frame, and only then is Show called; the buffer is
					// fetched only if every earlier step returned S_OK.
					res= frame.IsOnScreen( out isvis );

					if( res == VSConstants.S_OK && isvis==0 ) 
						res= frame.Show(); 

					if( res == VSConstants.S_OK )
						res=GetFrameBuffer( frame,out view,out lines );
				}
				else
				{
					// maybe the project isn't even open. fail nicely.
					res= VSConstants.S_FALSE; 
				}
			} 
			catch( Exception ) 
			{
				// An exception is reported as S_FALSE, the same result as a missing frame.
				res= VSConstants.S_FALSE; 
			}

			return( res ); 
		}

		// -int OpenDocumentBuffer(string filename,Guid,out IVsTextLines) 
		//  same as above, just that doesn't return IVsTextView
		static public int OpenDocumentBuffer( 
			string           filename, 
			Guid             idf,     
			out IVsTextLines @out )
		{
			IVsWindowFrame  frame; 
			IVsTextView     view; 
			return OpenDocument( filename, idf, out frame, out view, out @out ); 
		}

		// -int GetFrameBuffer(IVsWindowFrame,out IVsTextView,out IVsTextLines)
		//  given the frame, gets the view and the lines
		static public int GetFrameBuffer( 
			IVsWindowFrame   frame,
			out IVsTextView  view, 
			out IVsTextLines lines )
		{
			// S_FALSE remains when the frame or its view is null; otherwise the result is the
			// HRESULT of GetBuffer.
			int res= VSConstants.S_FALSE; 
			
			lines = null;
			view  =null; 

			if( frame != null )
			{
				view  = VsShellUtilities.GetTextView( frame ); 
				if( view != null )
					res=view.GetBuffer( out lines ); 
			}

			return( res ); 
		}
	}
}
