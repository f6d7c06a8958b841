/*
 * Keeps a list of images and stores each item whose index reaches the threshold as a
 * zip-compressed EMF stream. Reading an item through the indexer decompresses it back to an Image.
 * Additions, changes and clears are reported to an optional PrintDoc listener.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Collections;
using System.IO;
using C1.C1Zip;
using Metafile.Util;

namespace C1.Win.TalleRen
{
	class RenderTarget:ArrayList
	{
		/// <summary>
		/// By default the first 200 items stay uncompressed.
		/// </summary>
		const int DefaultThreshold=200;
		DeviceContext deviceContext;
		int threshold;
		PrintDoc listener;
		internal RenderTarget(int threshold)
		{
			deviceContext=new DeviceContext();
			this.threshold=threshold;
		}

		internal RenderTarget():this(DefaultThreshold)
		{
		}
		
		internal PrintDoc Listener
		{
			get
			{
				return listener;
			}
			set
			{
				listener=value;
			}
		}

		internal int Threshold
		{
			get
			{
				return threshold;
			}
			set
			{
				threshold=value;
			}
		}

		internal void ConfigureConverter(bool converter)
		{
			// Only images compressed after this call use the new device context.
			deviceContext=new DeviceContext(converter);
		}

		public override void Clear()
		{
			// An empty list sends no Reset notifications.
			if (Count==0)return;

			if (listener!=null)listener.OnListChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.Reset,0,0));
			
			base.Clear ();

			if (listener!=null)listener.OnListChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.Reset,-1,-1));
		}
			
		public override int Add(object value)
		{
			int idx=-1;
			// The decision uses the index the new item will get; with threshold 200, the item
			// landing at index 200 is compressed and must be an Image.
			if (IsCompressed(Count))
			{
				idx=base.Add(Compress((Image)value));
			}
			else
			{
				idx=base.Add(value);
			}

			if (listener!=null)listener.OnListChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemAdded,idx,-1));

			return idx;
		}

		public override object this[int index]
		{
			get
			{
				object obj = base[index];
				if (obj is Stream) 
				{
					// Each read of a compressed entry builds a new Image.
					obj = Decompress((Stream)obj);
				}
				return obj;
			}
			set	
			{
				// Same index rule as Add, so a compressed slot stays compressed.
				if (IsCompressed(index))
				{
					value=Compress((Image)value);
				}
				base[index] = value;
				if (listener!=null)listener.OnListChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemChanged,index,-1));
			}
		}

		bool IsCompressed(int index)
		{
			return index>=threshold;
		}

		Stream Compress(Image image)
		{
			Rectangle c1Rectangle=new Rectangle(0,0,image.Width,image.Height);
			using(MemoryStream ms1=new MemoryStream())
			{
				// The image is drawn in pixel units into an EMF recorded into ms1, then zipped
				// into ms2.
				using (System.Drawing.Imaging.Metafile metafile = deviceContext.GetHenhmetafile(ms1, image.Size, MetafileFrameUnit.Pixel, EmfType.EmfOnly))
				{
					// draw image directly with Graphics...
					using (Graphics g2 = Graphics.FromImage(metafile))
					{
						g2.PageUnit=GraphicsUnit.Pixel;
						g2.DrawImage(image,c1Rectangle);
					}
				}
				ms1.Flush();
				// and store in stream
				MemoryStream ms2=new MemoryStream();
				C1.Zip.C1ZStreamWriter c1ZStream1=new C1.Zip.C1ZStreamWriter(ms2);
				// GetBuffer can include unused capacity, so only Length bytes are written.
				c1ZStream1.Write(ms1.GetBuffer(),0,(int)ms1.Length);
				c1ZStream1.Flush();
				return ms2;
			}
		}

		Image Decompress(Stream stream)
		{
			// Compress leaves the stream at its end, so it is rewound before reading.
			stream.Position=0;
			C1.Zip.C1ZStreamReader c1ZStream1=new C1.Zip.C1ZStreamReader(stream);
			return Image.FromStream(c1ZStream1);
		}
	}
}
