/*
 * Common base for PDF image XObjects, exposing them through the XObject, image and content-item
 * interfaces. Subclasses supply the size, the resolution and the two bitmap methods. Both IImage
 * conversions render with black as the unmasked color and transparent as the masked color.
 * Disposal does nothing, and Disposed always reports false.
 */
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Imaging;
using GrapeCity.Documents.Pdf.ImageDecoder;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Structure;
using GrapeCity.Documents.Pdf.Writer;
using System;
using System.ComponentModel;
using System.Drawing;

namespace GrapeCity.Documents.Pdf.Graphics.Images
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	abstract class PdfImageBase : PdfIndirectSerializableObject, IXObject, IPdfImageEx, IContentItem
	{
		private protected int? m_StructParent;

		private protected AssociatedFiles m_AssociatedFiles;

		/// <summary>
		/// Created on first access, so the getter never returns null. PdfImage.Read can replace it
		/// through its callback.
		/// </summary>
		internal AssociatedFiles AssociatedFiles
		{
			get
			{
				if (m_AssociatedFiles == null)
					m_AssociatedFiles = new AssociatedFiles();
				return m_AssociatedFiles;
			}
		}

		internal int? StructParent
		{
			get => m_StructParent;
			set
			{
				// Equal values skip SetStructParent, so overrides see only real changes.
				if (m_StructParent == value)
					return;

				SetStructParent(value);
			}
		}

		private protected virtual void SetStructParent(int? value)
		{
			m_StructParent = value;
		}

		public virtual bool ImageMask => false;

		public virtual bool InlineImage => false;

		public virtual object GetCacheKey() => this;
		internal abstract GcBitmap GetRenderImage(Color currentUnmaskedColor, Color maskedColor, out bool disposeImage);

		public abstract int Width { get; }
		public abstract int Height { get; }
		public abstract float HorizontalResolution { get; }
		public abstract float VerticalResolution { get; }

		#region IImage
		void IDisposable.Dispose()
		{
		}

		bool IImage.Disposed => false;

		GcBitmap IImage.ToGcBitmap(out bool disposeAfterUse)
		{
			return GetRenderImage(Color.Black, Color.Transparent, out disposeAfterUse);
		}

		/// <summary>
		/// Clones the rendered bitmap into the caller's bmp. The rendered copy is disposed only
		/// when GetRenderImage hands over ownership, which PdfImage always does.
		/// </summary>
		void IImage.ToGcBitmap(GcBitmap bmp)
		{
			var image = GetRenderImage(Color.Black, Color.Transparent, out var dispose);
			image.Clone(bmp, false, false);

			if (dispose)
			{
				image.Dispose();
			}
		}
		#endregion

		int? IContentItem.StructParent { get => StructParent; set => StructParent = value; }

		/// <summary>
		/// Images use only StructParent; StructParents always reads null and ignores assignments.
		/// </summary>
		int? IContentItem.StructParents { get => null; set { } }

		GcBitmap IPdfImageEx.GetRenderImage(Color currentUnmaskedColor, Color maskedColor, out bool disposeImage)
		{
			return GetRenderImage(currentUnmaskedColor, maskedColor, out disposeImage);
		}

		public abstract GcBitmap GetNativeImage(Color currentUnmaskedColor, Color maskedColor);
	}
}
