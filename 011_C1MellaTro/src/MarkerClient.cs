/*
 * Links one spell issue to its editor text marker and reacts to editor callbacks on that marker.
 * When the marked text changes, a one-shot 500 ms timer is restarted; when it fires, the marker
 * recreator's Refresh re-reads the span and the spell-check manager is asked to refresh. If the
 * editor invalidates the marker, the issue is detached unless this object caused the invalidation
 * itself. Dispose stops the timer, unadvises the marker and invalidates it, using two flags to
 * avoid detaching twice.
 */
using System;
using System.Threading;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;

namespace C1.MellaTro
{
    internal class MarkerClient
		: IVsTextMarkerClient
		, IVsTextMarkerClientEx
		, IDisposable
	{
		public MarkerClient( SpellIssue m )
		{
			misspelling= m;
			// A Timer built from only a callback does not fire until Change is called, and it
			// passes itself as the callback's state argument.
			this.timer= new Timer( this.OnTimerElapsed ); 
		} 

        private IVsTextLineMarker marker;
		//  the marker of this span, kept here for future tidying.

		// -bool invalidated
		//  true once the marker has been invalidated
		//  (MarkerInvalidated from IVsTextMarkerClient or
		//  IVsTextMarkerClientEx); then the marker is not
		//  invalidated again on dispose.

		bool invalidated; 

		// -bool released 
		//  true when we invalidate the marker ourselves from Dispose,
		//  so we don't end-up releasing again in MarkerInvalidated

		bool released;
		SpellIssue         misspelling; 

		public SpellIssue Misspelling
		{
			get
			{
				return misspelling; 
			}
			internal set
			{
				misspelling= value; 
			}
		} 

		public IVsTextLineMarker Marker
		{
			get
			{
				return marker; 
			}
			set
			{
				marker= value; 
			}
		}

		private bool enabled = true;

		public bool Enabled
		{
			get
			{
				return enabled; 
			}
			set
			{
				enabled= value; 
				// A period and due time of -1 stop the timer; setting Enabled back to true does
				// not restart it, and only a later marker change does.
				if( !value )
					timer.Change( -1, -1 ); 
			}
		}

		Timer     timer; 
		
		/// <summary>
		/// Runs on a thread-pool thread and does nothing while the CheckTyping option is on.
		/// </summary>
		internal void OnTimerElapsed( 
			object param ) 
		{
			if( PackageServices.GetOptions(false).CheckTyping )	// don't spell check while typing 
				return; 

			if( misspelling.h() != null )
				if( !misspelling.h().j() )
				{
					misspelling.h().a(true);
				}
            PackageServices.GetMarkerRecreator().Refresh( this ); 
			PackageServices.GetSpellCheckManager().ScheduleRefresh(); 
            return; 
        }

		// -int ExecMarkerCommand(IVsTextMarker,int) 
		//  e.g., when someone clicks on the marker, but we don't
		//  need this: -OK-, implemented
		public virtual int ExecMarkerCommand(
			IVsTextMarker marker, 
			int            code ) 
		{
			return( VSConstants.S_OK ); 
		}

		public int GetMarkerCommandInfo(
			IVsTextMarker marker, 
			int                               code,
			string[] text,
			uint[]                   arr ) 
		{
			// Only the first slot of each output array is cleared, and E_NOTIMPL tells the editor
			// that no marker commands are offered.
			if( arr != null && arr.Length > 0 )
				arr[0]= 0x00; 

			if( text != null && text.Length > 0 )
				text[0]= null; 

			return( VSConstants.E_NOTIMPL ); 
		} 

		public virtual int GetTipText( 
			IVsTextMarker marker, 
			string[]              text )
        {

			return( VSConstants.S_OK ); 
		}

		#region IVsTextMarkerClient Members

		/// <summary>
		/// The released flag stops a second detach when Dispose2 triggered this invalidation.
		/// </summary>
		public virtual void MarkerInvalidated()
		{
			this.invalidated= true;
			if(this.released == false &&        // don't release if already released
				PackageServices.GetOptions(false).CheckTyping == false // and don't if we're typing
			 ) 
			{
				PackageServices.GetMarkerRecreator().Detach( this ); 
				PackageServices.GetSpellCheckManager().ScheduleRefresh(); 
			}
		}

		public virtual int OnAfterMarkerChange(
			IVsTextMarker marker ) 
		{
			if( this.enabled && PackageServices.GetOptions(false).CheckTyping == false )
			{
				// This is one-shot and is restarted on every change: three edits 100 ms apart
				// produce a single OnTimerElapsed 500 ms after the last one.
				this.timer.Change( 500, -1 ); 
			}
			return( VSConstants.S_OK ); 
		}

		public virtual void OnAfterSpanReload()
		{
			if( this.enabled && PackageServices.GetOptions(false).CheckTyping == false )
			{
				this.timer.Change( 500, -1 ); 
				return; 
			} 
		}

		public virtual void OnBeforeBufferClose()
		{
        }

		public virtual void OnBufferSave( string pszFileName )
		{
		}
		#endregion

		#region IVsTextMarkerClientEx Members

		/// <summary>
		/// Unlike MarkerInvalidated above, this records the invalidation but does not detach the
		/// issue or schedule a refresh.
		/// </summary>
		int IVsTextMarkerClientEx.MarkerInvalidated( 
			IVsTextLines pBuffer,
			IVsTextMarker pMarker )
		{
			this.invalidated= true; 
			return( VSConstants.S_OK ); 
		}

		int IVsTextMarkerClientEx.OnHoverOverMarker(
			IVsTextView pView,
			IVsTextMarker pMarker, 
			int iReason )
		{
			return( VSConstants.S_OK ); 
		}

		#endregion

		///////////////////////////////////////////////////////////////////////
		//              IDisposable implementation
		///////////////////////////////////////////////////////////////////////
		 
		public void Dispose()
		{
			if (!this.disposed) 
			{ 
				this.Dispose2( true ); 
				GC.SuppressFinalize(this); 
			}
		}

		private bool disposed;

		~MarkerClient() 
		{ 
			this.Dispose2(false); 
		}

		protected virtual void Dispose2( 
			bool disposing ) 
		{
			if( !this.disposed ) 
			{ 
				// The flag is set before any cleanup, so a second Dispose or the finalizer does
				// nothing.
				this.disposed = true;		 
				try
				{ 
					if( this.timer != null ) 
					{ 
						this.timer.Dispose(); 
						this.timer = null; 
					} 
					if( this.marker != null )
					{ 
						this.marker.UnadviseClient(); 
						if( this.invalidated == false ) 
						{ 
							// The flag is set before Invalidate, so a MarkerInvalidated that
							// reaches this client during that call skips Detach.
							this.released = true;
							this.marker.Invalidate(); 
						} 
					} 
				} 
				catch
				{ 
				}
				finally
				{ 
					this.marker= null; 
					this.timer= null; 
				} 
			} 
		}

		/// <summary>
		/// Each option is a distinct bit from 0x01 to 0x20, so the options can be OR-ed together.
		/// </summary>
		[Flags]
		enum MarkerOptions
		{
			Option1 = 0x01,
            Option2 = 0x02,
	        Option3 = 0x04,
	        Option4 = 0x08,
	        Option5 = 0x10,
	        Option6 = 0x20
        }
	}
}
