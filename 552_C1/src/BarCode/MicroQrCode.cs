using System;
using Windows.Foundation;
using Windows.UI;
using com.google.zxing.microqrcode;
using System.Text;
using System.Collections;
using zxing.microqrcode.common;
using com.google.zxing;

namespace C1.BarCode
{
	/// <summary>
	/// Represents a matrix (2D) barcode, which can store the larger amount of
	/// data in comparison with linear one dimensional barcodes.
	/// </summary>
	internal class MicroQrCode : InnerBarCodeBase
	{
		/// <summary>
		/// Gets or sets the value of the MicroQRCode version.
		/// </summary>
		public MicroQRVersion Version = MicroQRVersion.Auto;
		/// <summary>
		/// Gets or sets the value of the error correction level for the MicroQrCode.
		/// </summary>
		public MicroQRCodeErrorLevel ErrorLevel = MicroQRCodeErrorLevel.L;
		/// <summary>
		/// Gets or sets the value of the mask for the MicroQRCode.
		///  </summary>
		public MicroQRCodeMask Mask = MicroQRCodeMask.Auto;
		/// <summary>
		/// Gets or sets the encoding codepage.
		/// </summary>
		public int EncodingCodePage;

		const double MinModuleSize = 250.0;

		ByteMatrix matrix;

		#region InnerBarCodeBase overrides
		protected override void CalculateAutoModuleSize()
		{
			// The matrix is square, so the row count is also the width in modules; OnConvertCode
			// must have filled matrix first.
			double nSymbols = matrix.Array.Length;

			// Floor the size before any DPI conversion, so the minimum applies in the unconverted
			// units.
			InnerModuleSize = Math.Max(InnerModuleSize, MinModuleSize);

			if (DpiX != -1)
				ConvertModuleSize();

			// Grow the module so the symbol spans at least the clip width, e.g. a clip of 340 over
			// 17 modules gives 20.
			if (ClipSize.Width > 0)
				InnerModuleSize = Math.Max(ClipSize.Width / nSymbols, InnerModuleSize);
		}

		protected override Size OnCalculateSize()
		{
			double nSymbols = matrix.Array.Length;

			m_yModule = InnerModuleSize;
			// Scale the height by DpiY/DpiX so modules stay square on devices whose axes differ.
			if (DpiX != -1)
				m_yModule = m_yModule * DpiY / DpiX;
			// Keep each row at least one unit high.
			if (m_yModule < 1.0)
				m_yModule = 1.0;

			m_DataWidth = nSymbols * InnerModuleSize;
			// The size is truncated to whole units.
			return new Size((int)m_DataWidth, (int)(nSymbols * m_yModule));
		}

		protected override void OnConvertCode()
		{
			base.OnConvertCode();

			MicroQRCodeWriter writer = new MicroQRCodeWriter();
			String data = this.Value;

			Hashtable hints = new Hashtable();
			hints.Add(EncodeHintType.MICROQRCODE_VERSION, this.Version);
			hints.Add(EncodeHintType.ERROR_CORRECTION, this.ErrorLevel);
			// GetEncoding throws when the code page is not supported.
			hints.Add(EncodeHintType.CHARACTER_SET, Encoding.GetEncoding(this.EncodingCodePage).WebName);
			hints.Add(EncodeHintType.MASK, this.Mask);
			matrix = writer.encode(data, hints);
		}

		protected override void OnRender(IDrawingDevice dc, Color fillColor)
		{
			int nSymbols = matrix.Array.Length;
			double yPos = 0.0;
			for (int i = 0; i < nSymbols; i++)
			{
				double xPos = 0.0;
				for (int j = 0; j < nSymbols; j++)
				{
					// Only cells equal to 1 are drawn as dark squares.
					if (matrix.Array[i][j] == 1)
						DrawBar(dc, fillColor, xPos, yPos, xPos + InnerModuleSize, yPos + m_yModule);
					xPos += InnerModuleSize;
				}
				yPos += m_yModule;
			}
		}

		#endregion
	}
}
