// Written for this build from its caller PdfImage.IsDibMask: an image taken from a device-independent bitmap,
// which may be a mask. No part holds it.
using System.Drawing;

namespace C1.TorveRex
{
	internal class PdfImageDIB : PdfImage
	{
		bool _isMask;

		internal PdfImageDIB(Image image, bool isMask)
			: base(image)
		{
			_isMask = isMask;
		}

		internal bool IsMask
		{
			get { return _isMask; }
		}
	}
}
