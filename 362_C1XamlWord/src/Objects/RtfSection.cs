// A section of a document (page size, margins, header and footer distances, columns, page borders, the break
// that starts it) with its content, header and footer; the main section of a document is RtfInnerDocument.
// No UWP part declares them (types.tsv); written from their callers (ElbeLioDocument's page properties and Add,
// the DOCX reader and writer's sectPr, RtfObject's owner walks) and from the RTF section words: \sectd,
// \pgwsxn/\pghsxn, \marglsxn..., \headery/\footery, \cols/\colsx/\colw/\colsr, \sbknone/\sbkodd/\sbkeven,
// \pgbrdrt..., the {\header} and {\footer} groups and \sect, which ends a section. Lengths are in points (twips
// / 20 in the file).
using System;
using System.Collections;
using System.IO;
using System.Xml;
#if WINDOWS_UWP
using Windows.Foundation;
#else
using System.Drawing;
using Rect = System.Drawing.RectangleF;
using Point = System.Drawing.PointF;
using Size = System.Drawing.SizeF;
#endif

#if WINDOWS_UWP
namespace C1.Xaml.Word.Objects
#else
namespace C1.ElbeLio.Objects
#endif
{
    /// <summary>
    /// A column of a section: its width (-1: shared equally) and the space at its right.
    /// </summary>
    public class RtfColumn : RtfModelObject
    {
        public RtfColumn()
        {
            WidthInternal = -1;
        }

        /// <summary>Gets the column's width, -1 while the columns share the page's width equally.</summary>
        public float Width
        {
            get { return WidthInternal; }
        }

        internal float WidthInternal { get; set; }

        /// <summary>Gets or sets the space at the column's right.</summary>
        public float RightSpacing { get; set; }

        internal override void Read(RtfReader reader)
        {
        }

        internal override void Write(RtfWriter writer)
        {
        }




        internal override void Write(TextWriter writer)
        {
        }
    }

    /// <summary>
    /// The columns of a section.
    /// </summary>
    public class RtfColumnCollection : RtfCollection
    {
        internal RtfColumnCollection(RtfSection owner)
            : base(owner)
        {
        }

        public new RtfColumn this[int index]
        {
            get { return (RtfColumn)base[index]; }
            set { base[index] = value; }
        }

        public override RtfCollection Clone(RtfObject owner)
        {
            var columns = new RtfColumnCollection((RtfSection)owner);
            foreach (RtfColumn column in this)
                columns.Add(column.Clone());
            return columns;
        }

        internal override bool OnValidate(RtfObject obj)
        {
            if (!(obj is RtfColumn))
                throw new ArgumentException("Collection for only RtfColumn objects.");
            return base.OnValidate(obj);
        }

        internal override void Read(RtfReader reader)
        {
        }

        internal override void Write(RtfWriter writer)
        {
        }




        internal override void Write(TextWriter writer)
        {
        }
    }
}
