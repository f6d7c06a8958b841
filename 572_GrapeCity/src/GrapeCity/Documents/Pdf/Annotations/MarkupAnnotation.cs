using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Graphics;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Numerics;
using static GrapeCity.Documents.Pdf.Annotations.Appearance;
using C1.Xaml.Document.Util;
using C1.Xaml.Document;
using GrapeCity.Documents.Pdf.Util;
using GrapeCity.Documents.Pdf.Parser;

namespace GrapeCity.Documents.Pdf.Annotations
{
    /// <summary>
    /// Base for markup annotations: author, rich text, creation date, subject, reply reference and
    /// the attached popup.
    /// </summary>
    internal abstract partial class MarkupAnnotation : AnnotationBase
    {
        private String _userName;
        private String _richText;
        private PdfDateTime? _creationDate;
        private String _subject;

        private MarkupAnnotation _referenceAnnotation;
        private AnnotationReferenceType _referenceType;
        private PopupAnnotation _popup;

        public MarkupAnnotation()
        {
            // The default author is the USERNAME environment variable, which can be null; Read
            // overwrites it with the file's "T" value, even when that value is missing.
            _userName = Environment.GetEnvironmentVariable("USERNAME");
        }

        private protected static readonly HashSet<String> s_KnownProps = new HashSet<String>(AnnotationBase.s_KnownProps)
        {
            "T", "Popup", "RC", "CreationDate", "Subj", "IRT", "RT"
        };

        internal override HashSet<String> GetKnownProps()
        {
            return s_KnownProps;
        }

        internal override void Read(GcPdfDocument doc, IPdfDictHolder pdh)
        {
            base.Read(doc, pdh);
            _userName = pdh.GetString("T");
            _richText = pdh.GetString("RC");
            _creationDate = pdh.GetDateTime("CreationDate");
            _referenceAnnotation = pdh.GetObject<MarkupAnnotation, AnnotationBase, IPdfDictHolder>(doc, "IRT", AnnotationBase.Parser.Instance);
            // Any "RT" name other than "Group" is treated as Reply. When "RT" is absent the field
            // keeps its previous value, which starts as the enum default.
            if (pdh.TryGetName("RT", out var rt, true))
            {
                if (rt == "Group")
                {
                    _referenceType = AnnotationReferenceType.Group;
                }
                else
                {
                    _referenceType = AnnotationReferenceType.Reply;
                }
                //RT Default:R, Group/Reply.
            }

            _subject = pdh.GetString("Subj");
            // Assigned through the property, not the field, so the popup's Parent link is set.
            Popup = pdh.GetObject<PopupAnnotation, AnnotationBase, IPdfDictHolder>(doc, "Popup", AnnotationBase.Parser.Instance);//optional
        }

        /// <summary>
        /// Gets or sets the userName.
        /// </summary>
        public String UserName
        {
            get { return _userName; }
            set
            {
                if (_userName == value)
                {
                    return;
                }
                _userName = value;
            }
        }

        /// <summary>
        /// The amount of opacity to be used in drawing of this annotation.
        /// </summary>
        public new Single Opacity//optional
        {
            get { return base.Opacity; }
            set { base.Opacity = value; }
        }

        /// <summary>
        /// Gets or sets the rich text (xhtml).
        /// </summary>
        public String RichText
        {
            get { return _richText; }
            set
            {
                if (_richText == value)
                {
                    return;
                }
                _richText = value;
            }
        }

        /// <summary>
        /// Gets or sets the creationDate.
        /// </summary>
        public PdfDateTime? CreationDate
        {
            get { return _creationDate; }
            set
            {
                if (_creationDate == value)
                {
                    return;
                }
                _creationDate = value;
            }
        }

        /// <summary>
        /// Gets or sets the subject.
        /// </summary>
        public String Subject
        {
            get { return _subject; }
            set
            {
                if (_subject == value)
                {
                    return;
                }
                _subject = value;
            }
        }


        /// <summary>
        /// Gets or sets the referenceAnnotation.
        /// </summary>
        public MarkupAnnotation ReferenceAnnotation
        {
            get { return _referenceAnnotation; }
            set
            {
                if (_referenceAnnotation == value)
                {
                    return;
                }
                _referenceAnnotation = value;
            }
        }

        /// <summary>
        /// Reference type used by this annotation.
        /// </summary>
        public AnnotationReferenceType ReferenceType
        {
            get { return _referenceType; }
            set
            {
                if (_referenceType == value)
                {
                    return;
                }
                _referenceType = value;
            }
        }

        /// <summary>
        /// Gets or sets the Popup property.
        /// Represents the associated popup. May be null.
        /// </summary>
        public PopupAnnotation Popup
        {
            // Keeps the two-way link consistent: the old popup loses its Parent and the new one
            // gets this annotation. Assigning the same popup again does nothing.
            get
            {
                return _popup;
            }
            set
            {
                if (_popup == value)
                {
                    return;
                }

                if (_popup != null)
                {
                    _popup.Parent = null;
                }
                _popup = value;
                if (_popup != null)
                {
                    _popup.Parent = this;
                }
            }
        }

        /// <summary>
        /// An array of up to four numbers, in the range 0.0 to 1.0, representing a colour used for the title bar of the annotation's popup window.
        /// </summary>
        public new Color Color
        {
            get { return base.Color; }
            set { base.Color = value; }
        }
    }
}
