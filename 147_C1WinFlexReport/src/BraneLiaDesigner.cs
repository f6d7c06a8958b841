/*
 * Draws the per-band overlays of a report designer canvas, lists ruler tick steps, orders report
 * sections for the band layout, and moves fields through the Windows clipboard. Copy puts the
 * selected fields into a FieldsHolder, serializes it to XML bytes and stores them under a private
 * clipboard format. Paste reads those bytes back into a new holder, shifts each field off any
 * exact overlap, renames it uniquely and adds it to the subsection of the primary selection. After
 * pasting, the designer revalidates geometry and reloads from the report before it selects the new
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using System.Drawing.Design;
using System.Xml;
using C1.Win.FlexReport.FlexDesigner;
using System.Collections;
using System.Linq;

using Brush = C1.Util.DX.Direct2D.Brush;
using DeviceContext = C1.Util.DX.Direct2D.DeviceContext;
using RenderTarget = C1.Util.DX.Direct2D.RenderTarget;
using SolidColorBrush = C1.Util.DX.Direct2D.SolidColorBrush;
using StrokeStyle = C1.Util.DX.Direct2D.StrokeStyle;
using DxSizeF = C1.Util.DX.SizeF;
using DxPointF = C1.Util.DX.Point2F;
using DxRectF = C1.Util.DX.RectF;
using Matrix3x2 = C1.Util.DX.Matrix3x2;
using DWrite = C1.Util.DX.Direct2D.DWrite;
using C1.Util.DX;
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Serialization;

namespace C1.Win.FlexReport
{
    public partial class BraneLiaDesigner
    {
        /// <summary>
        /// Uses three transforms built from baseTransform. The caption transform sits at
        /// ContentRect.Left and yOffset with no horizontal scroll offset. The body transform adds
        /// _tlOffset.X and moves below the caption, so body coordinates are multiplied by
        /// _zoomFactor by hand. The brick transform puts the zoom into M11/M22, so brick bounds can
        /// be drawn in report units.
        /// </summary>
        void DrawBandAdornments(DeviceContext dc, Matrix3x2 baseTransform, int bandIndex, float yOffset, IRenderResourcesProvider irrp)
        {
            var band = _bands[bandIndex];
            Matrix3x2 headerTransform = baseTransform;
            headerTransform.M31 = ContentRect.Left;
            headerTransform.M32 = yOffset;

            dc.SetTransform(ref headerTransform);
            band.Caption.Draw(dc, this, band, _selector.IsSectionSelected(band.Id));

            // Band bodies are veiled when the subsection or its owning section is hidden. The
            // rectangle starts at CaptionHeight in caption coordinates, so it covers only the
            // body.
            if (!band.SubSection.SubSection.Visible || !band.SubSection.Owner.Section.Visible)
            {
                _solidBrush.SetColor(Theme.InvisibleBandVeilColor);
                dc.FillRectangle(new DxRectF(0, band.CaptionHeight, ContentRect.Width, band.BodyHeight * _zoomFactor), _solidBrush);
            }

            Matrix3x2 transform = baseTransform;
            transform.M31 = ContentRect.Left + _tlOffset.X;
            transform.M32 = yOffset + band.CaptionHeight;
            dc.SetTransform(ref transform);

            float pageEdgeX = band.SubSection.Owner.Width * _zoomFactor;
            float bandHeight = band.BodyHeight * _zoomFactor;

            _solidBrush.SetColor(Theme.RightPageEdgeColor);
            dc.DrawLine(new DxPointF(pageEdgeX, 0), new DxPointF(pageEdgeX, bandHeight), _solidBrush, 1);

            // Only the last band gets a bottom edge, which closes the page outline.
            if (bandIndex == _bands.Count - 1)
                dc.DrawLine(new DxPointF(0, bandHeight), new DxPointF(pageEdgeX, bandHeight), _solidBrush, 1);

            // For the hovered band, a hovered brick takes precedence over the band-bottom line,
            // and the caption highlight is drawn first.
            if (bandIndex == _mouseHTI.BandIdx)
            {
                if (HightlightSectionUnderMouse)
                    HighlightBandCaption(dc, headerTransform, bandIndex);

                if (_mouseHTI.BrickIdx >= 0)
                {
                    if (HighlightBrickUnderMouse)
                    {
                        Matrix3x2 brickTransform = baseTransform;
                        brickTransform.M31 = ContentRect.Left + _tlOffset.X;
                        brickTransform.M32 = yOffset + band.CaptionHeight;
                        brickTransform.M11 = _zoomFactor;
                        brickTransform.M22 = _zoomFactor;
                        dc.SetTransform(ref brickTransform);

                        _solidBrush.SetColor(Theme.BrickUnderMouseFillColor);
                        dc.FillRectangle(band.Bricks[_mouseHTI.BrickIdx].Bounds, _solidBrush);
                        _solidBrush.SetColor(Theme.BrickUnderMouseBorderColor);
                        // The stroke width is divided by zoom to undo the scaling; at zoom 2 it is
                        // 0.5 in report units, which becomes 1 after the transform.
                        dc.DrawRectangle(band.Bricks[_mouseHTI.BrickIdx].Bounds, _solidBrush, 1f / _zoomFactor, null);
                    }
                }
                else
                {
                    if (HighlightBandUnderMouse)
                    {
                        float h = band.GetTotalHeight(_zoomFactor);
                        _solidBrush.SetColor(Theme.BandUnderMouseBottomColor);
                        dc.DrawLine(new DxPointF(0, h), new DxPointF(ContentWidth, h), _solidBrush, 3);
                    }
                }
            }
            else
            {
                // In Auto caption mode, a band that is not hovered still gets its caption
                // highlighted when it shares an owner section with the hovered band.
                if (_mouseHTI.BandIdx >= 0 && HightlightSectionUnderMouse && _captionsVisibility == CaptionsVisibility.Auto &&
                    _bands[_mouseHTI.BandIdx].SubSection.Owner == band.SubSection.Owner)
                {
                    HighlightBandCaption(dc, headerTransform, bandIndex);
                }
            }
        }

        /// <summary>
        /// Sets the caption transform again because the caller may have left a body or brick
        /// transform active.
        /// </summary>
        void HighlightBandCaption(DeviceContext dc, Matrix3x2 bandCaptionTransform, int bandIndex)
        {
            dc.SetTransform(ref bandCaptionTransform);
            _solidBrush.SetColor(Theme.BandCaptionUnderMouseFill);
            DxRectF r = new DxRectF(ContentRect.Width, _bands[bandIndex].CaptionHeight);
            dc.FillRectangle(r, _solidBrush);
        }

        /// <summary>
        /// The first item of each pair counts sixteenths of an inch, so 16 is one inch and 2 is 1/8
        /// inch, as the trailing comments show.
        /// </summary>
        static readonly Tuple<int, float>[] s_rulerMarksImperial =
        {
            Tuple.Create(16, 0f), //mark every inch
			Tuple.Create(8, 8f), //mark every 0.5 inch
			Tuple.Create(4, 6f), //mark every 0.25 inch
			Tuple.Create(2, 4f), //mark every 0.125 inch
            Tuple.Create(1, 2f)  //mark every 0.0625 (=1/16) inch
        };

        /// <summary>
        /// The first item counts millimetres per mark, with the same pairing as the imperial table.
        /// </summary>
        static readonly Tuple<int, float>[] s_rulerMarksMetric =
        {
            Tuple.Create(10, 0f), //mark every 10 mm
			Tuple.Create(5, 8f), //mark every 5 mm
			Tuple.Create(1, 4f), //mark every 1 mm
        };

        /// <summary>
        /// Yields sections in top-to-bottom band order. Group headers go outermost first and
        /// footers in reverse, so the nesting mirrors: with groups A and B the order is Header,
        /// PageHeader, A header, B header, Detail, B footer, A footer, PageFooter, Footer. In
        /// AcrossThenDown column layout only Detail is yielded.
        /// </summary>
        IEnumerable<Section> GetReportLayout(BraneLia report)
        {
            Section bandSection;
            bool columnLayout = (report.Layout.ColumnLayout == ColumnLayoutEnum.AcrossThenDown);
            if (!columnLayout)
            {
                bandSection = report.Sections.FindSection(SectionTypeEnum.Header);
                yield return bandSection;

                bandSection = report.Sections.FindSection(SectionTypeEnum.PageHeader);
                yield return bandSection;

                for (int i = 0; i < report.Groups.Count; i++)
                {
                    bandSection = report.Groups[i].SectionHeader;
                    yield return bandSection;
                }
            }

            bandSection = report.Sections.FindSection(SectionTypeEnum.Detail);
            yield return bandSection;

            if (columnLayout)
                yield break;

            for (int i = report.Groups.Count - 1; i >= 0; i--)
            {
                bandSection = report.Groups[i].SectionFooter;
                yield return bandSection;
            }

            bandSection = report.Sections.FindSection(SectionTypeEnum.PageFooter);
            yield return bandSection;

            bandSection = report.Sections.FindSection(SectionTypeEnum.Footer);
            yield return bandSection;
        }
    }

    #region ClipboardHandler

    /// <summary>
    /// Answers clipboard commands against the owner designer's current selection and carries out
    /// cut, copy, delete and paste.
    /// </summary>
    internal class ClipboardHandler
    {
        private BraneLiaDesigner _owner;

        internal ClipboardHandler(BraneLiaDesigner owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// The same name is used to register the format in Copy and to query it in CanPaste and
        /// Paste.
        /// </summary>
        const string _clipFormat = "cfC1FlexFields";

        /// <summary>
        /// Returns the subsection of the band that holds the primary selection, or null when that
        /// band and brick cannot be located.
        /// </summary>
        SubSection PasteTarget
        {
            get
            {
                var sel = _owner.Selector;
                var bb = sel.PrimarySelection;
                if (!bb.FindBandBrick(_owner, out int bandIdx, out int brickIdx))
                    return null;
                return _owner.Bands[bandIdx].SubSection.SubSection;
            }
        }

        public bool CanCut
        {
            get
            {
                if (_owner.Selector.SelectedItemsCount == 0)
                    return false;
                // Only the first selected item is checked for being a brick.
                if (!_owner.Selector.SelectedItems.First().IsBrick)
                    return false;
                return true;
            }
        }

        public bool CanDelete
        {
            get
            {
                if (_owner.Selector.SelectedItemsCount == 0)
                    return false;
                var subSectionsWithSelection = _owner.SelectedSubSections;
                // Deletion is refused as soon as any subsection holding the selection is the only
                // subsection of its parent section.
                foreach (var ssCritical in subSectionsWithSelection)
                {
                    if (ssCritical.ParentSection.SubSections.Count == 1)
                        return false;
                }
                return true;
            }
        }

        public bool CanPaste
        {
            get
            {
                if (PasteTarget == null)
                    return false;

                // Any exception thrown while reading the clipboard is treated as nothing to paste.
                try
                {
                    return System.Windows.Forms.Clipboard.GetDataObject().GetDataPresent(_clipFormat);
                }
                catch
                {
                    return false;
                }
            }
        }

        public bool CanCopy
        {
            get
            {
                if (_owner.SelectedFields.Count == 0)
                    return false;
                return true;
            }
        }

        public bool Cut()
        {
            if (!CanCut)
                return false;

            // Copy runs first so the fields are serialized while they are still selected and
            // present.
            Copy();
            Delete();
            return true;
        }

        public bool Copy()
        {
            // The gate is CanCut, so copying requires a selection that starts with a brick.
            if (!CanCut)
                return false;

            FieldsHolder holder = new FieldsHolder();
            holder.Fields = new List<FieldBase>();
            holder.Fields.AddRange(_owner.SelectedFields);

            byte[] result = null;
            using (MemoryStream stream = new MemoryStream())
            {
                holder.Serialize(stream);
                // ToArray still works after the writer has closed the MemoryStream.
                result = stream.ToArray();
            }

            // The payload is the raw UTF-8 XML bytes. Passing true to SetDataObject keeps the data
            // on the clipboard after the application exits.
            var data = new System.Windows.Forms.DataObject(System.Windows.Forms.DataFormats.GetFormat(_clipFormat).Name, result);
            System.Windows.Forms.Clipboard.SetDataObject(data, true);

            return true;
        }

        public bool Delete()
        {
            if (!CanDelete)
                return false;

            _owner.DeleteSelection();
            return true;
        }

        public bool Paste()
        {
            if (!CanPaste)
                return false;

            if (!(System.Windows.Forms.Clipboard.GetDataObject().GetData(_clipFormat) is Byte[] data))
                return false;

            // Walks the target's fields once. Each exact bounds match moves the pasted field by
            // 144 on both axes and updates the rectangle it compares against. For example, pasting
            // over an original at (100,100) moves the copy to (244,244), and a second copy already
            // there pushes it to (388,388) if that field comes later in the list.
            var GetUniqueOffset = new Action<FieldBase, SubSection>((f_, s_) =>
            {
                var fieldRect = f_.Bounds.ToRectangle();
                foreach (var f in s_.Fields)
                {
                    var itemRect = f.Bounds.ToRectangle();
                    if (fieldRect == itemRect)
                    {
                        f_.Left += 144;
                        f_.Top += 144;
                        fieldRect = f_.Bounds.ToRectangle();
                    }
                }
            });

            // Each paste deserializes fresh field objects, so the same clipboard data can be
            // pasted repeatedly.
            FieldsHolder holder = new FieldsHolder();
            using (MemoryStream stream = new MemoryStream(data))
            {
                holder.Deserialize(stream);
            }

            SubSection targetSs = PasteTarget;
            BraneLia report = targetSs.ParentReport;
            // The target subsection must belong to a report, because renaming needs the whole
            // report's field names.
            if (report == null)
                return false;

            List<FieldBase> pasted = new List<FieldBase>();
            foreach (FieldBase field in holder.Fields)
            {
                GetUniqueOffset(field, targetSs);
                // The name is made unique across the report before the field is added, so pasted
                // fields never collide with existing names.
                field.Name = DesignerUtil.MakeUniqueFieldName(report, field.Name, true);
                pasted.Add(targetSs.Fields.Add(field));
            }

            // Geometry is revalidated and the designer reloaded before selecting, so the new
            // fields exist in the designer's band data when SelectField runs.
            _owner.ValidateReportGeometry();
            _owner.UpdateFromReport();
            bool first = true;
            foreach (var field in pasted)
            {
                // Only the first call passes true for the two middle arguments, so the first
                // pasted field is selected differently from the rest.
                _owner.SelectField(field, first, first, true);
                first = false;
            }

            return true;
        }
    }

    /// <summary>
    /// C1Serializer extenstion to read/write list of fields.
    /// </summary>
    public class FieldsHolder : IC1Serializable
    {
        /// <summary>
        /// List of fields.
        /// </summary>
        public List<FieldBase> Fields
        {
            get;
            set;
        }

        #region Read/Write

        /// <summary>
        /// Write stream
        /// </summary>
        public void Serialize(Stream stream)
        {
            // Subreports and images are not embedded, so only field definitions go into the XML
            // under a "Root" element. Closing the writer also closes the stream, and then Copy
            // reads it with ToArray.
            var xdw = new XmlTextWriter(stream, Encoding.UTF8);

            C1Serializer serializer = new C1.Win.FlexReport.Serialization.TalleRenSerializer() { EmbedSubReports = false, EmbedImages = false };
            serializer.Serialize(xdw, this, "Root");

            xdw.Close();
        }

        /// <summary>
        /// Read stream
        /// </summary>
        public void Deserialize(Stream stream)
        {
            // Fields is reset before reading because ReadCollection fills the existing list. The
            // serializer starts at the first child of the document root.
            Fields = new List<FieldBase>();
            XDocumentWrapper xd = XDocumentWrapper.FromStream(stream);

            C1.Win.FlexReport.Serialization.TalleRenSerializer serializer = new C1.Win.FlexReport.Serialization.TalleRenSerializer();
            serializer.Deserialize(xd.Root.GetFirstChild(), this);
        }

        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            // Writes the Fields list as a collection named "Fields".
            writer.WriteCollection("Fields", Fields, false, false, false, true);
        }

        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            // When no property is present, Fields stays the empty list set up by Deserialize.
            if (!reader.ReadProp())
                return;

            // fields
            reader.ReadCollection(Fields, null);
        }
        void IC1Serializable.ReadProp(C1.Win.BeldaTor.Serialization.C1ReaderBase reader)
        {

        }
        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public FieldsHolder()
        {
        }
    }
    #endregion
}
