/*
 * Draws a metafile on a Graphics, either with DrawImage or by enumerating its records through a
 * callback. Without hyperlinks, DrawMetafile just draws or replays the metafile. With hyperlinks,
 * it clones the metafile and runs a native enumeration over the clone's handle that stores the
 * handle-table pointer in hWnd. It then resets the per-draw state, enumerates the metafile through
 * HyperlinksPlayerMetafileFormat, restores patched memory and clears state. The instance fields
 * carry state between DrawMetafile and the callbacks, so one instance cannot draw two metafiles at
 * once.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using C1.C1PrintDocument.Util;
using C1.Win32;
using System.ComponentModel;

namespace C1.C1PrintDocument
{

	/// <summary>
	/// Helper class for painting Metafile on a Graphics
	/// </summary>
	[EditorBrowsable( EditorBrowsableState.Never )]
	public partial class EmfHyperlinksPainter
	{

		public EmfHyperlinksPainter() {
		}

		/// <summary>
		/// Stores a pointer together with the old and new values written through it.
		/// </summary>
		private class MemoryPatch
		{
			/// <summary>
			/// ResetSyncHandles writes OldValue back through TargetPointer, then passes NewValue to
			/// NativeMethods.igi.
			/// </summary>
			unsafe public IntPtr* TargetPointer;
			public IntPtr OldValue;
			public IntPtr NewValue;

			unsafe public MemoryPatch( IntPtr* pHandle, IntPtr oldValue, IntPtr newValue ) {
				this.TargetPointer = pHandle;
				this.OldValue = oldValue;
				this.NewValue = newValue;
			}
		}

		/// <summary>
		/// Set only while SmartEmfEnumeratedMetafile runs, so the replay callback has a metafile to
		/// call PlayRecord on.
		/// </summary>
		Metafile seeMetafile = null;
		IEnumerable hyperlinks = null;

		/// <summary>
		/// These are reset by DrawMetafile before each hyperlink enumeration.
		/// </summary>
		HyperlinkMode buttonBeginHotspotFlag = default( HyperlinkMode );
		int tagIndex = 0;
		C1EmfHyperlink tagHyperlink = null;
		/// <summary>
		/// Holds the pHandleTable pointer captured by CustomEmfEnumeratedRoutine, not a window
		/// handle.
		/// </summary>
		IntPtr hWnd = IntPtr.Zero;
		ArrayList syncEvents = null;

		/// <summary>
		/// Only records the handle-table pointer and returns 0; it draws nothing.
		/// </summary>
		private int CustomEmfEnumeratedRoutine( IntPtr hdc, IntPtr pHandleTable, IntPtr pEmfRecord, int iMapMode, IntPtr pRect ) {
			hWnd = pHandleTable;
			return 0;
		}

		byte[] GetBytesFromIntPtr( IntPtr data, int dataSize ) {
			byte[] dataBytes = new byte[dataSize];
			if( dataSize != 0 )
				Marshal.Copy( data, dataBytes, 0, dataSize );
			return dataBytes;
		}

		/// <summary>
		/// Each patched pointer gets its old value back before igi receives the new one. The list
		/// is then dropped, so a second call does nothing.
		/// </summary>
		private void ResetSyncHandles() {
			if( syncEvents != null ) {
				for( int i = 0; i < syncEvents.Count; i++ ) {
					MemoryPatch curKeyValue = ( MemoryPatch )syncEvents[i];
					{
						unsafe {
							// Reset old values
							*curKeyValue.TargetPointer = curKeyValue.OldValue;
						}
					}
					NativeMethods.igi( curKeyValue.NewValue );
				}

				syncEvents.Clear();
				syncEvents = null;
			}
		}

		/// <summary>
		/// Not emf+-playing routine - calls metafile playrecord method
		/// </summary>
		bool SmartPlayerMetafileFormatNonEmfPlus( EmfPlusRecordType type, int unknown, int cbData, IntPtr Data, PlayRecordCallback callback ) {
			// PlayRecord takes a managed array, so the record is copied first; returning true lets
			// enumeration continue.
			byte[] dataBytes = GetBytesFromIntPtr( Data, cbData );
			seeMetafile.PlayRecord( type, unknown, cbData, dataBytes );
			return true;
		}

		/// <summary>
		/// smartly enumerates a metafile
		/// </summary>
		private void SmartEmfEnumeratedMetafile( Graphics graphics, System.Drawing.Rectangle rect, Metafile metafile, Graphics.EnumerateMetafileProc callback ) {
			seeMetafile = metafile;
			// Plain EMF is enumerated straight into rect, while other metafile types are scaled by
			// hand.
			if( metafile.GetMetafileHeader().Type == MetafileType.Emf ) {
				graphics.EnumerateMetafile( metafile, rect, callback );
			}
			else {
				// Resolutions are compared as integers, so fractional DPI values that differ only
				// after the point count as equal.
				bool sourceScreenEquals = ( ( int )metafile.HorizontalResolution == ( int )GraphicsUtil.RealDpiX &&
					( int )metafile.VerticalResolution == ( int )GraphicsUtil.RealDpiY );
				bool targetScreenEquals = ( ( int )graphics.DpiX == ( int )GraphicsUtil.ScreenDpiX &&
					( int )graphics.DpiY == ( int )GraphicsUtil.ScreenDpiY );

				// Size of metafile without scaling, if 1px=.01mm
				SizeF scaledMetafileSize = new SizeF( metafile.PhysicalDimension.Width / 100f, metafile.PhysicalDimension.Height / 100f );

				// Size of metafile in graphics coords
				scaledMetafileSize = ImageUtils.ConvertValueFromOneGraphicsUnitsToOther( GraphicsUnit.Millimeter, graphics.PageUnit, scaledMetafileSize, graphics );

				// Scale factor without selfscaling
				float scaleFactorX = rect.Width / scaledMetafileSize.Width;
				// PhysicalDimension is in hundredths of a millimetre: 21000 wide is 210mm, and if
				// that converts to 210 page units, a rect 420 wide gives a scale of 2.
				float scaleFactorY = rect.Height / scaledMetafileSize.Height;

				// unscaled rect begins in point (0,0)
				RectangleF unScaledMetafileMarqueeRect = new RectangleF( PointF.Empty, scaledMetafileSize );

				// changing scale factor
				if( sourceScreenEquals && targetScreenEquals ) {
					// The factor and the marquee are adjusted by the same ratio, so their product
					// stays rect's size. With screen DPI 96 and real DPI 120 the scale is
					// multiplied by 0.8 and the marquee width divided by 0.8.
					scaleFactorX *= GraphicsUtil.ScreenDpiX / GraphicsUtil.RealDpiX;
					scaleFactorY *= GraphicsUtil.ScreenDpiY / GraphicsUtil.RealDpiY;
					unScaledMetafileMarqueeRect.Width /= GraphicsUtil.ScreenDpiX / GraphicsUtil.RealDpiX;
					unScaledMetafileMarqueeRect.Height /= GraphicsUtil.ScreenDpiY / GraphicsUtil.RealDpiY;
				}
				else if( sourceScreenEquals ) {
					scaleFactorX *= GraphicsUtil.ScreenDpiX / GraphicsUtil.RealDpiX;
					scaleFactorY *= GraphicsUtil.ScreenDpiY / GraphicsUtil.RealDpiY;
					unScaledMetafileMarqueeRect.Width /= GraphicsUtil.ScreenDpiX / GraphicsUtil.RealDpiX;
					unScaledMetafileMarqueeRect.Height /= GraphicsUtil.ScreenDpiY / GraphicsUtil.RealDpiY;
				}

				System.Drawing.Drawing2D.GraphicsState gs;
				// Restoring in finally returns the caller's transform and clip even if enumeration
				// throws.
				gs = graphics.Save();
				try {
					// moving to position and scaling
					graphics.Transform = new Matrix( scaleFactorX, 0, 0, scaleFactorY, rect.Left, rect.Top );
					graphics.EnumerateMetafile( metafile, unScaledMetafileMarqueeRect, callback );
				}
				finally {
					graphics.Restore( gs );
				}
			}
			seeMetafile = null;
		}
		public void DrawMetafile( Graphics graphics, Rectangle rect, System.Drawing.Imaging.Metafile metafile, System.Collections.IEnumerable hyperlinks, bool useEnumerateMetafile ) {
			if( hyperlinks == null ) {
				if( useEnumerateMetafile ) {
					SmartEmfEnumeratedMetafile( graphics, rect, metafile, new Graphics.EnumerateMetafileProc( this.SmartPlayerMetafileFormatNonEmfPlus ) );
				}
				else {
					graphics.DrawImage( metafile, rect );
				}
				return;
			}

			// clone our metafile
			Metafile intMetaFile = ( Metafile )metafile.Clone();

			// reset handle
			hWnd = IntPtr.Zero;

			// get new rect for enumerating
			pl dirtyRect = default( pl );
			dirtyRect.gmj( rect );

			// get metafile handle
			IntPtr hmf = intMetaFile.GetHenhmetafile();

			// returns the device context
			IntPtr hDc = graphics.GetHdc();

			// Enumerates the clone's handle on the device context within rect converted to
			// dirtyRect; its only effect here is to fill hWnd.
			NativeMethods.iet( hDc, hmf, new BD( this.CustomEmfEnumeratedRoutine ), IntPtr.Zero, ref dirtyRect );

			// GDI+ forbids other calls on the Graphics while its HDC is held, so it is released
			// before enumeration through the Graphics.
			graphics.ReleaseHdc( hDc );

			// get new metafile
			intMetaFile = new Metafile( hmf, true );

			// set values to sync hyperlinks to initial state
			this.hyperlinks = hyperlinks;

			// Hyperlink matching restarts from the first tag on every draw.
			this.tagIndex = 0;
			this.tagHyperlink = null;
			this.buttonBeginHotspotFlag = default( HyperlinkMode );

			// enumerate
			SmartEmfEnumeratedMetafile( graphics, rect, metafile, new Graphics.EnumerateMetafileProc( this.HyperlinksPlayerMetafileFormat ) );

			// Memory patched during enumeration is restored before returning.
			ResetSyncHandles();

			// set vales to sync hyperlinks to initial state
			this.tagHyperlink = null;
			// The caller's collection is not kept between draws.
			this.hyperlinks = null;

			// destroy and dispose clone
			intMetaFile.Dispose();
			intMetaFile = null;

		}
	}
}
