/*
 * Defines the icon choices for a file attachment annotation and the annotation type that carries
 * an icon and a file specification. Read extends the markup read with the "Name" entry, as an icon
 * enum, and the "FS" entry, as a FileSpecification. Draw maps the icon enum onto a PdfIcon and
 * paints it into Rect under the supplied transform. Changing Icon reports an appearance change,
 * while changing File only stores the new reference.
 */
using GrapeCity.Documents.Pdf.Log;
using GrapeCity.Documents.Pdf.Util;
using GrapeCity.Documents.Pdf.Operations;
using GrapeCity.Documents.Pdf.Resources;
using GrapeCity.Documents.Pdf.Spec;
using C1.Xaml.Document;
using C1.Xaml.Document.Util;
using System.Collections.Generic;
using GrapeCity.Documents.Pdf;

namespace GrapeCity.Documents.Pdf.Annotations
{
	/// <summary>
	/// Defines how a file attachment annotation appears in PDF viewers.
	/// </summary>
	public enum FileAttachmentAnnotationIcon
	{
		/// <summary>
		/// A graph shape.
		/// </summary>
		Graph,

		/// <summary>
		/// A paperclip.
		/// </summary>
		Paperclip,

		/// <summary>
		/// A tag.
		/// </summary>
		Tag,

		/// <summary>
		/// A pushpin.
		/// </summary>
		PushPin,
	}

	internal class FileAttachmentAnnotation: MarkupAnnotation
    {
		/// <summary>
		/// Extends the markup property set with "Name" and "FS", which this type reads itself.
		/// </summary>
		private protected static readonly HashSet<string> s_KnownProps = new HashSet<string>(MarkupAnnotation.s_KnownProps)
		{ "Name", "FS" };

		FileAttachmentAnnotationIcon _icon;
		FileSpecification _file;

		internal const FileAttachmentAnnotationIcon c_DefIcon = FileAttachmentAnnotationIcon.Paperclip;
		internal const bool c_DefEmbedded = true;

		/// <summary>
		/// Initializes a new instance of the <see cref="FileAttachmentAnnotation"/> class.
		/// </summary>
		public FileAttachmentAnnotation()
		{
			// New instances start with a white annotation colour, which Draw passes to the icon.
			m_Color = System.Drawing.Color.White;
		}

		internal override HashSet<string> GetKnownProps()
		{
			return s_KnownProps;
		}

		internal override void Read(GcPdfDocument doc, IPdfDictHolder pdh)
		{
			base.Read(doc, pdh);

			// A missing or unrecognised name falls back to Paperclip.
			_icon = pdh.GetEnum("Name", c_DefIcon);
			// The FS entry is parsed into a FileSpecification by its own parser.
			_file = pdh.GetObject<FileSpecification, FileSpecification, object>(doc, "FS", FileSpecification.Parser.Instance);
		}

		internal override string GetPdfType() => "FileAttachment";

		internal override void Draw(C1Graphics graphics,
			System.Numerics.Matrix3x2 m, System.Numerics.Matrix3x2 mNoRotate)
		{
			System.Numerics.Matrix3x2 mOld = graphics.GetTransform();
			// The previous transform is saved here and restored after the icon is drawn.
			graphics.SetTransform(m);
			PdfIcon icon;
			// Paperclip and any value not listed map to the paperclip icon.
			switch (_icon)
            {
				case FileAttachmentAnnotationIcon.Graph:
					icon = PdfIcon.Graph; break;
				case FileAttachmentAnnotationIcon.Tag:
					icon = PdfIcon.Tag; break;
				case FileAttachmentAnnotationIcon.PushPin:
					icon = PdfIcon.PushPin; break;
                default:
					icon = PdfIcon.Paperclip; break;
            }
			icon.Draw(graphics, Rect, System.Drawing.Color.Black, Color, Opacity);
			graphics.SetTransform(mOld);
		}

		/// <summary>
		/// Gets or sets the way the annotation appears in PDF viewers.
		/// </summary>
		public FileAttachmentAnnotationIcon Icon
        {
			get { return _icon; }
			set
			{
				if (_icon == value)
					return;
				_icon = value;
				// Reported as an appearance change because the drawn icon depends on this value.
				OnPropertyAffectingAppearanceChanged();
			}
        }

		/// <summary>
		/// Assigning a different file only stores the reference; unlike Icon, no appearance change
		/// is reported.
		/// </summary>
		public FileSpecification File
        {
			get { return _file; }
			set
            {
                if (_file == value)
					return;
				_file = value;
            }
        }
    }
}
