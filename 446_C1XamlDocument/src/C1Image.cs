/*
 * Wraps encoded image bytes held in memory streams. C1ImageHelper decodes a stream once with WIC
 * to learn its container format and the pixel size and DPI of its first frame, then keeps the
 * stream rewound for later reading. C1Image stores the bytes with a format tag and hands out
 * copies through GetData. Each class disposes the stream it holds in Dispose or in its finalizer.
 */
using System;
using System.ComponentModel;
using System.IO;
using C1.Util.DX;
using C1.Util.DX.WIC;

namespace C1.Xaml.Document
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class C1ImageHelper : IDisposable
	{
		C1ImageFormat _format;
		MemoryStream _stream;

		double _horizontalResolution, _verticalResolution;
		int _width, _height;

		C1ImageHelper(MemoryStream stream)
		{
			// Null or zero-length input is rejected, as is any container below that is not one of
			// the seven listed formats.
			if (stream == null || stream.Length <= 0)
				throw new ArgumentException();

			stream.Seek(0, SeekOrigin.Begin); //first character is not magic number 
			using (var factory = ImagingFactory2.Create())
			using (var decoder = BitmapDecoder.Create(factory, stream, DecodeOptions.CacheOnDemand))
			{
				var frameFormat = decoder.GetContainerFormat();

				if (frameFormat == ContainerFormatGuids.Bmp)
				{
					_format = C1ImageFormat.Bmp;
				}
				else if (frameFormat == ContainerFormatGuids.Png)
				{
					_format = C1ImageFormat.Png;
				}
				else if (frameFormat == ContainerFormatGuids.Ico)
				{
					_format = C1ImageFormat.Icon;
				}
				else if (frameFormat == ContainerFormatGuids.Jpeg)
				{
					_format = C1ImageFormat.Jpeg;
				}
				else if (frameFormat == ContainerFormatGuids.Tiff)
				{
					_format = C1ImageFormat.Tiff;
				}
				else if (frameFormat == ContainerFormatGuids.Gif)
				{
					_format = C1ImageFormat.Gif;
				}
				else if (frameFormat == ContainerFormatGuids.Wmp)
				{
					_format = C1ImageFormat.Wmp;
				}
				else
					throw new ArgumentException();

				// Size and resolution come from the first frame after conversion to 32-bit
				// premultiplied BGRA, so for a multi-frame TIFF or GIF only frame 0 is measured.
				using (var frameDecode = decoder.GetFrame(0))
				using (var formatConvertor = FormatConverter.Create(factory))
				{
					formatConvertor.Initialize(frameDecode, PixelFormat.Format32bppPBGRA, BitmapDitherType.None, null, 0.0, BitmapPaletteType.Custom);
					formatConvertor.GetSize(out _width, out _height);
					formatConvertor.GetResolution(out _horizontalResolution, out _verticalResolution);
				}
			}
			// The stream is kept only after decoding succeeds, and it is rewound again so a later
			// reader starts at byte 0 wherever decoding left the position.
			_stream = stream;
			_stream.Seek(0, SeekOrigin.Begin); //first character is not magic number 
		}

		~C1ImageHelper()
		{
			Dispose();
		}

		/// <summary>
		/// Disposes the stream that was passed to FromStream, so the caller must not use that
		/// stream afterwards. A second call does nothing because the field is nulled.
		/// </summary>
		public void Dispose()
		{
			if (_stream != null)
			{
				_stream.Dispose();
				_stream = null;
			}
		}
		public MemoryStream Stream { get { return _stream; } }
		public C1ImageFormat Format { get { return _format; } }

		public double HorizontalResolution { get { return _horizontalResolution; } }
		public double VerticalResolution { get { return _verticalResolution; } }
		public int Width { get { return _width; } }
		public int Height { get { return _height; } }

		public static C1ImageHelper FromStream(MemoryStream stream)
		{
			return new C1ImageHelper(stream);
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class C1Image : IDisposable
	{
		private C1ImageFormat _format;
		private MemoryStream _data;
		private float _scaleFactorX = 1;
		private float _scaleFactorY = 1;

		public C1Image(MemoryStream data, C1ImageFormat format)
		{
			// Keeps the caller's stream itself rather than a copy, so disposing this image also
			// disposes that stream.
			_data = data;
			_format = format;
		}

		public C1Image(byte[] data)
		{
			// Constructors without a format argument leave _format at the enum's default value.
			_data = new MemoryStream(data);
		}

		public C1Image(Stream stream)
		{
			_data = new MemoryStream();
			Utils.CopyStream(stream, _data);
		}

		public C1Image(byte[] data, C1ImageFormat format)
		{
			_format = format;
			_data = new MemoryStream(data);
		}

		public C1Image(Stream stream, C1ImageFormat format)
		{
			_format = format;
			_data = new MemoryStream();
			Utils.CopyStream(stream, _data);
		}

		public C1Image(C1ImageHelper image)
		{
			_format = image.Format;
			_data = new MemoryStream();
			Utils.WriteImageToStream(image, _data);
		}

		~C1Image()
		{
			Dispose();
		}

		internal float ScaleFactorX { get { return _scaleFactorX; } }
		internal float ScaleFactorY { get { return _scaleFactorY; } }

		public void Dispose()
		{
			if (_data != null)
			{
				_data.Dispose();
				_data = null;
			}
		}

		public MemoryStream GetData()
		{
			// Returns an independent stream holding the whole buffer, whatever the current
			// position of _data. The image must not have been disposed.
			return new MemoryStream(_data.ToArray());
		}

		public MemoryStream Data { get { return _data; } }

		public C1ImageFormat Format { get { return _format; } }

		/// <summary>
		/// True after Dispose as well as for a zero-length buffer.
		/// </summary>
		public bool Empty { get { return _data == null || _data.Length <= 0; } }
	}
}
