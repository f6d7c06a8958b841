using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.TextManager.Interop;

namespace C1.MellaTro
{
    // -Locks
    //  this implements a marker type provider (an implementation
    //  of IVsTextMarkerTypeProvider) and manages the markers
	[Guid( "A4149E8F-F2C4-4497-92F8-A6A0295D28D0" )]
	internal class Locks : Microsoft.VisualStudio.TextManager.Interop.IVsTextMarkerTypeProvider
	{
		public const int DelayMilliseconds = 500; 

		internal static object SyncRoot = new object(); 

		public Locks() 
		{
		}

		// -Mark
        //  Adds a marker to the text span of the misspelling.
		//
		//  We always remove the previous marker (if any) 
		//  before inserting a new one.
		public void Mark( 
			SpellIssue marker, 
			IVsTextView textview, 
			IVsTextLines lines ) 
		{
			// SyncRoot is static, so all Locks instances share it; MarkerClient timer callbacks
			// reach Refresh from thread-pool threads.
			lock( SyncRoot )
			{ 
				Guid type= Guid.Empty; 

				IVsTextLineMarker[] @out = new IVsTextLineMarker[1]; 

				MarkerClient client= new MisspellingMarker( marker );

				int 
					startline = marker.j(),
					startindex= marker.i(); 

				int endline, 
					endindex; 

				// The end is the line and column the view gives for d() plus the word's length;
				// the client is attached only if that, marker creation and a non-null marker all
				// succeed.
				if(	textview.GetLineAndColumn(
						marker.d() + marker.g().Length, 
						out endline, 
						out endindex )  == VSConstants.S_OK && 
					lines.CreateLineMarker( 
						(int) MARKERTYPE.MARKER_CODESENSE_ERROR ,
						startline,
						startindex,
						endline,
						endindex, 
						client,
						@out ) == VSConstants.S_OK &&
					@out[0] != null ) 
				{
					marker.a( client ); 
					marker.c().Marker = @out[0]; 
				}
			}
		}
		/////////////////////////////////////////////////////////////////
		
		// -Locks::Refresh
		//  Takes a MarkerClient and checks if the position has changed by
		//  analysing the span of its marker. If the word is gone or now
		//  correct, it is removed from the checking list; otherwise the
		//  local span information is updated.
		public void Refresh( 
			MarkerClient m ) 
		{ 
			lock( SyncRoot )
			{ 
				IVsTextLineMarker mrk = m.Marker; 
				if( mrk == null )
					return; 

				TextSpan[] loc = new TextSpan[1]; 
				// GetCurrentSpan reports where the marker sits after edits, not where it was
				// created.
				mrk.GetCurrentSpan( loc ); 
				TextSpan span = loc[0];
				
				IVsTextLines pobj; 
				mrk.GetLineBuffer( out pobj );  

				string line; 
				pobj.GetLineText( 
					span.iStartLine,
					span.iStartIndex, 
					span.iEndLine,
					span.iEndIndex, 
					out line ); 

				// && binds tighter than ||, so the word is dropped when the span text is empty, or
				// when it differs from g() and now passes CheckWord.
				if( 
						string.IsNullOrEmpty( line ) ||
						line != m.Misspelling.g() && 
							PackageServices.GetSpellChecker().CheckWord( line ) )
				{
					if( m.Misspelling.h() != null )
						m.Misspelling.h().h().b(
                            m.Misspelling );
				}
				else
				{
					// Otherwise the stored position and text follow the marker's current span,
					// which may now hold different text that still fails the check.
					int pos; 
					pobj.GetPositionOfLineIndex(
						span.iStartLine,
						span.iStartIndex,
						out pos ); 

					m.Misspelling.d( pos );

					m.Misspelling.f( span.iStartIndex ); 
					m.Misspelling.c( span.iStartLine );
					m.Misspelling.a( line );
				}
			}
		}

		/// -Locks::Detach(MarkerClient)
		///  Requests the checker to remove this word from the checking list.
		public void Detach( 
			MarkerClient span ) 
		{
			lock( SyncRoot )
			{ 
				DocumentChecker checker; 
				checker = span.Misspelling.h(); 

				if( checker != null ) 
					checker.h().b( span.Misspelling );
			}
		}
		/////////////////////////////////////////////////////////////////
 
		/////////////////////////////////////////////////////////////////
		//  -Remove functions
		/////////////////////////////////////////////////////////////////

		// -Locks::Pause(bool)
		//  signals and waits on an event that is already set
		public void Pause( 
			bool wait ) 
		{
			ManualResetEvent ev = new ManualResetEvent( false ); 
			ev.Set(); 
			ev.WaitOne(); 
		} 

		// -Locks::Unmark(SpellIssue)
		//  Remove the marker and release the client
		public void Unmark( 
			SpellIssue m ) 
		{ 
			lock( SyncRoot ) 
			{ 
				if( m.c() != null )
				{
					try
					{
						m.c().Dispose(); 
					} 
					finally
					{
						// The reference is cleared in finally, so it is dropped even if Dispose
						// throws.
						m.a( (MarkerClient) null ); 
					}
				}
			}
		}

		// --Locks::RecheckAll()
		//  removes all the markers
		public void RecheckAll()
		{
			// The predicate ignores its arguments, so every misspelling in every file loses its
			// marker.
			this.RemoveMatching( delegate( SpellIssue m,
					string     language ) { return true; }, string.Empty );
		}
		 
		public void RecheckDocument( 
			string language )
		{
			lock( SyncRoot )
			{ 
				DocumentChecker checker =
					PackageServices.GetSpellCheckManager().FileTasks.a( language );

				if( checker != null )
					for( int i = 0; i < checker.h().Count; i++ )
						PackageServices.GetMarkerRecreator().Unmark( 
							checker.h().a( i ) ); 
			}
		}

		public void RecheckLanguage( string language )
		{
			this.RemoveMatching( delegate( SpellIssue m, 
				string     lang ) { return m.h().f() == lang; }, 
				language );
		}

		// -Locks::RemoveMatching(delegate)
		//  iterates through all the misspellings removing the markers
		//  of those who match pred(SpellIssue,string)
		private delegate bool MarkerPredicate( 
			SpellIssue  marker,
			string      language );

		private void RemoveMatching( 
			MarkerPredicate f, 
			string       language )
		{
			lock( SyncRoot )
			{ 
				IEnumerator enums = 
					PackageServices.GetSpellCheckManager().FileTasks.Keys.GetEnumerator(); 
				
				// the misspellings themselves are kept: they are a relatively
				// low weighted structure, and we might want to use them
				// after removing all the markers to repopulate. 

				while( enums.MoveNext() ) 
				{ 
					DocumentChecker checker = PackageServices.GetSpellCheckManager().FileTasks.a( (string) enums.Current ); 

					for( int i = 0, len = checker.h().Count;
						     i < len; i++ ) 
					{ 
						SpellIssue m= checker.h().a( i ); 

						// Unmark locks SyncRoot again on the same thread; Monitor locks are
						// reentrant, so this does not deadlock.
						if( f( m, language ) )
							this.Unmark( m ); 
					} 
				} 
			 } 
        }

        /// <summary>
		/// Implements interface
        /// </summary>
        /// <param name="guidTextMarkerType"></param>
		/// <param name="ivsPackageDefinedTextMarkerType"></param>
		/// <returns></returns>
		int IVsTextMarkerTypeProvider.GetTextMarkerType( 
			ref Guid                            guidTextMarkerType, 
			out IVsPackageDefinedTextMarkerType        ivsPackageDefinedTextMarkerType)
        {
			// E_FAIL is returned for every GUID; Mark uses the built-in MARKER_CODESENSE_ERROR
			// type instead.
			ivsPackageDefinedTextMarkerType = null;
			return (int) VSConstants.E_FAIL;
		}
    }
	
	/// <summary>
	/// Adds nothing to MarkerClient; this is the client type Mark creates.
	/// </summary>
	[Guid( "E65E5A22-390C-40db-A65C-5A6A2CA2472E" )]
	internal class MisspellingMarker : MarkerClient
	{
		public MisspellingMarker( SpellIssue m ) : base( m ) 
		{
		}
	}
}
