// Written from its caller (443's MetafileFilter writes each page's recorded metafile through it): the bytes of an
// enhanced metafile, read through GDI's GetEnhMetaFileBits from a copy's handle (taking the handle spends the copy, so
// the caller's metafile stays usable; as 104's GraphicsUtils.WriteMetafileToMemory, internal to C1.Win.C1List.4).
using System;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace C1.Win.BeldaTor
{
	internal static partial class Utils
	{
		[DllImport("gdi32.dll")]
		private static extern uint GetEnhMetaFileBits(IntPtr hemf, uint size, [Out] byte[] buffer);

		[DllImport("gdi32.dll")]
		private static extern bool DeleteEnhMetaFile(IntPtr hemf);

		/// <summary>The bytes of an EMF (or EMF+) metafile; null for another kind or when GDI gives none.</summary>
		/// <exception cref="NotSupportedException">GDI's metafile functions are missing (Mono's libgdiplus has none).</exception>
		public static byte[] GetMetafileData(Metafile metafile)
		{
			if (metafile == null)
				throw new ArgumentNullException(nameof(metafile));
			using (var copy = (Metafile)metafile.Clone())
			{
				if (!copy.GetMetafileHeader().IsEmfOrEmfPlus())
					return null;
				IntPtr hemf = copy.GetHenhmetafile();
				try
				{
					uint size = GetEnhMetaFileBits(hemf, 0, null);
					if (size == 0)
						return null;
					var data = new byte[size];
					GetEnhMetaFileBits(hemf, size, data);
					DeleteEnhMetaFile(hemf);
					return data;
				}
				catch (EntryPointNotFoundException e)
				{
					throw new NotSupportedException("The metafile's bytes are read through GDI's GetEnhMetaFileBits, which this platform lacks.", e);
				}
				catch (DllNotFoundException e)
				{
					throw new NotSupportedException("The metafile's bytes are read through GDI's GetEnhMetaFileBits, which this platform lacks.", e);
				}
			}
		}
	}
}
