using static GrapeCity.Documents.Pdf.Annotations.Appearance;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Graphics;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Numerics;
using C1.Xaml.Document.Util;
using C1.Xaml.Document;
using GrapeCity.Documents.Pdf.Util;

namespace GrapeCity.Documents.Pdf.Annotations
{
    /// <summary>
    /// Popup annotation that shows a markup annotation's content; Parent is set by
    /// MarkupAnnotation.Popup and not read from the file here.
    /// </summary>
    internal class PopupAnnotation : AnnotationBase
    {
        internal const bool c_DefOpen = false;
        private MarkupAnnotation _parent;
        private Boolean _open = false;

		private protected static readonly HashSet<string> s_KnownProps = new HashSet<string>(AnnotationBase.s_KnownProps)
		{
			"Parent", "Open"
		};

		internal override HashSet<string> GetKnownProps()
		{
			return s_KnownProps;
		}

		internal override void Read(GcPdfDocument doc, IPdfDictHolder pdh)
        {
            base.Read(doc, pdh);

            // When "Open" is missing the popup starts closed.
            _open = pdh.GetBool("Open", c_DefOpen);
        }

        internal override String GetPdfType()
        {
            return "Popup";
        }

        /// <summary>
        /// Gets or sets the Parent markup annotation.
        /// Parent is set when this popup is assigned to its parent Popup property.
        /// </summary>
        public MarkupAnnotation Parent
        {
            get { return _parent; }
            internal set
            {
                _parent = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this popup
        /// displays the content of the annotation it is part of.
        /// </summary>
        public Boolean Open
        {
            get
            {
                return _open;
            }
            set
            {
                if (_open == value)
                {
                    return;
                }

                _open = value;
            }
        }

        /// <summary>
        /// Gets or sets the background color of the popup.
        /// </summary>
		public new Color Color
        {
            get { return base.Color; }
            set
            {
                base.Color = value;
            }
        }
    }
}
