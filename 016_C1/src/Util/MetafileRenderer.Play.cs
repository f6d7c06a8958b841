// The playback half of MetafileRenderer, which no part holds: written from its callers (PlayMetafile calls WS with the
// reference context; the record handlers read objectTable, deviceHandle, SourceMetafile, DeviceResolution). It prepares
// the metafile, plays it on a graphics of the reference device and hands each record to EnumerateRecord.
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;

namespace C1.Util
{
	internal abstract partial class MetafileRenderer
	{
		void WS(Metafile metafile, MetafileFactory factory)
		{
			objectTable = new Hashtable();
			clipStack = null;
			ReferenceContext = factory;
			DeviceResolution = factory.Dpi;
			SourceMetafile = PrepareMetafile(metafile, factory);
			// the text and transform records act on the reference device itself
			deviceHandle = factory.DeviceContext;
			try
			{
				using (Graphics g = Graphics.FromHdc(deviceHandle))
					g.EnumerateMetafile(SourceMetafile, PointF.Empty, enumerateProc);
			}
			finally
			{
				deviceHandle = System.IntPtr.Zero;
			}
		}
	}
}
