/*
 * Draws a metafile into a rectangle by enumerating its records and replaying each one through a
 * callback. DrawMetafile stores the metafile in a field before enumerating, because the callback
 * plays records on it, and clears the field afterwards.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using C1.C1PrintDocument.Util;

namespace C1.C1PrintDocument.Util
{
	internal class MetafileRenderer : StyleRenderer
	{
		Metafile mf = null;
		
		public MetafileRenderer()
		{
		}

		/// <summary>
		/// Copies the record's unmanaged data into a managed buffer of dataSize bytes and plays it
		/// on the stored metafile. A negative dataSize makes Convert.ToUInt32 throw. Returning true
		/// keeps the enumeration going.
		/// </summary>
		bool PlayEventMethod(EmfPlusRecordType recordType, int flags, int dataSize, IntPtr pStr ,PlayRecordCallback callbackData)
		{
			uint u = Convert.ToUInt32(dataSize);
			int cbufferSize = checked((int)u);
			byte[] temp = new byte[cbufferSize];

			if (pStr != System.IntPtr.Zero)
			{
				Marshal.Copy(pStr,temp,0,dataSize);
			}
			mf.PlayRecord(recordType,flags,dataSize,temp);
			return true;
		}
		public void DrawMetafile(System.Drawing.Graphics graphics, System.Drawing.Imaging.Metafile metafile,
			float x, float y, float width, float height, float zoomX, float zoomY )
		{
			mf = metafile;

			graphics.EnumerateMetafile(metafile,
				new System.Drawing.RectangleF(x, y, width, height),
				new System.Drawing.Graphics.EnumerateMetafileProc(this.PlayEventMethod));

			mf = null;
		}
	}
}
