/*
 * Represents one report field and does two kinds of work with it: drawing it straight to GDI+ in
 * the designer, and turning it into layout render objects while the report is generated. Designer
 * drawing goes RenderDesigner → GetDrawParams → DrawField, which picks shape, barcode, picture or
 * text and draws the border last. At generation time, UpdateExpression and Calculate work out the
 * value. GetHeightCG asks Render in measure mode for the grow/shrink height,
 * HandlePageBreakBefore/After insert page breaks, and Render sends the content to the subreport,
 * shape, barcode, image or multi-page text paths. Every property setter ends in OnPropertyChanged,
 * and _isDirty makes Value and LinkValue recalculate lazily.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text.RegularExpressions;
using System.Xml;
using C1.TalleRen.Design;
using C1.TalleRen.Util;
using C1.TalleRen.Util.ScriptEngine;
using C1.FenleVel;
using C1.FenleVel.Localization;
using C1.FenleVel.Util;
using Rect = C1.Win.Interop.Rect;
using Debug = System.Diagnostics.Debug;
using SmartAssembly.Attributes;

namespace C1.TalleRen
{
    /// <summary>
    /// Represents a field in the report, that can be populated with values during the report generation.
    /// </summary>
    /// <remarks><type>Field</type> object is used to hold information about text values, pictures,
    /// calculated values, barcodes, shapes and subreports. Fields are placed in report sections (Detail, GroupHeader, GroupFooter, Header,
    /// Footer, PageHeader, PageFooter).
    /// <para>Instances of the <type>Field</type> objects are contained in the <see cref="TalleRen.Fields"/> collection.</para>
    /// </remarks>
    [Guid("52719D76-860D-4e33-B879-1E875FEA97DF")] // VS2005 requires static GUID
    [DefaultProperty("Text")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class Field : C1.TalleRen.Util.IFontOwner, ICloneable, ILengthCacheProvider, C1.FenleVel.BarCode.IBarcodeExRendererOwner, C1.BarCode.INotify
    {
        /// <summary>
        /// Percentage of the font's normal line spacing. It is both the constructor default and the
        /// LineSpacing DefaultValue attribute, so changing it also changes which value the designer
        /// treats as default and leaves out of serialization.
        /// </summary>
        internal const double c_DefLineSpacing = 100;   // line spacing default value

        /// <summary>Field rendering parameters.</summary>
        internal struct FieldDrawParams : IDisposable
        {
            /// <summary>
            /// Border width in device pixels. It is zero when the border style is Transparent and
            /// at least 1 otherwise, because GetDrawParams clamps it.
            /// </summary>
            public int LineWidth;
            /// <summary>
            /// The rectangle handed to GetDrawParams, unchanged. The border and the background fill
            /// are drawn on it.
            /// </summary>
            public Rectangle BorderRect;
            /// <summary>
            /// Set only when the border is visible: the border rectangle grown by half the line
            /// width on each side plus one pixel, and never thinner than the line. GetFieldImage
            /// uses it as the metafile frame.
            /// </summary>
            public Rectangle FullRect;
            /// <summary>
            /// The area for text, picture or barcode: the border rectangle shrunk by half the line
            /// width and then by the four margins in pixels. It can end up with zero or negative
            /// size, and the drawing helpers skip it when it does.
            /// </summary>
            public Rectangle ContentRect;
            /// <summary>
            /// Null when no border is drawn. The pen is created in GetDrawParams and belongs to
            /// this struct. Copies passed by value to the drawing helpers share the same pen, so
            /// only the copy held by the using statement should dispose it.
            /// </summary>
            public Pen BorderPen;
            /// <summary>
            /// Explicit implementation, so disposal happens through the using statements in
            /// RenderDesigner and GetFieldImage. Clearing the reference affects only the copy being
            /// disposed.
            /// </summary>
            void IDisposable.Dispose()
            {
                if (BorderPen != null)
                {
                    BorderPen.Dispose();
                    BorderPen = null;
                }
            }
        }

        // NOTE: these must be in the Wingdings font
        private const string CHKSTR_CHECKED = "\xF0FE";
        private const string CHKSTR_CROSSED = "\xF0FD";
        private const string CHKSTR_UNCHECKED = "\xF0A8";
        private const string CHKSTR_RADIOON = "\xF0A4";
        private const string CHKSTR_RADIOOFF = "\xF0A1";
        /// <summary>
        /// One barcode renderer per thread, created lazily and shared by every field on that
        /// thread. GetBarCodeRenderer overwrites its text, colour, type and angle on each call, so
        /// a returned instance is valid only until the next call on the same thread.
        /// </summary>
        [ThreadStatic]
        internal static C1.FenleVel.BarCode.BarCodeRenderer s_BarCodeRenderer;
        /// <summary>
        /// Matches the word count followed by an opening parenthesis, an asterisk and a closing
        /// parenthesis, with optional spaces between them and in any letter case.
        /// </summary>
        internal static Regex _rxCount = new Regex("count *\\( *\\* *\\)", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
        internal string _name;
        internal SectionTypeEnum _section;
        internal string _text;
        internal bool _calculated;
        internal string _format;
        internal CheckBoxEnum _checkBox;
        internal BarCodeEnum _barCode;
        internal bool _rtf;
        /// <summary>
        /// Design-time position and size in twips. _left and _top are relative to the owning
        /// section; _width and _height are kept non-negative by their setters.
        /// </summary>
        internal double _left, _top, _width, _height;
        /// <summary>
        /// Drawing order among the report's fields. SetZOrder moves it just past the current
        /// minimum or maximum, and the ZOrder setter re-sorts the report's field list.
        /// </summary>
        internal int _zOrder;
        internal FieldAlignEnum _align;
        internal BorderStyleEnum _borderStyle;
        /// <summary>
        /// Border or line width in twips, kept non-negative by the LineWidth setter. When
        /// rendering, GetLineWidthTw raises it to at least one pixel.
        /// </summary>
        internal double _lineWidth;
        /// <summary>
        /// Created lazily by the BarcodeOptions getter, and only once a barcode type is set. Its
        /// Notify points back at this field so option changes mark the report dirty.
        /// </summary>
        private C1.FenleVel.BarcodeOptions _barcodeOptions;
        internal Color _backColor;
        internal Color _foreColor;
        internal Color _borderColor;
        /// <summary>
        /// Picture source. Once Picture has been assigned this is never null, even if the picture
        /// itself is empty. When its FieldName is set, Calculate reloads the image from a script
        /// expression.
        /// </summary>
        internal PictureHolder _pic;
        internal PictureAlignEnum _picAlign;
        internal PictureScaleEnum _picScale;
        /// <summary>
        /// Inner padding in twips. The setters reject negative values. The values feed both the
        /// pixel content rectangle in GetDrawParams and the twip margins in GetMargins.
        /// </summary>
        internal double _marginLeft, _marginTop, _marginRight, _marginBottom;
        internal bool _visible;
        internal bool _hideDuplicates;
        internal RunningSumEnum _runningSum;
        internal ForcePageBreakEnum _forcePageBreak;
        internal bool _wordWrap;
        /// <summary>
        /// Line spacing as a percentage of the font's normal spacing, where 100 is normal.
        /// </summary>
        internal double _lineSpacing;
        internal bool _canGrow;
        internal bool _canShrink;
        internal bool _keepTogether;
        /// <summary>
        /// Read next to KeepTogether in HandlePageBreakBefore. In Render it is the only flag,
        /// besides RTF export and rotation, that makes text render as one piece instead of being
        /// split across pages.
        /// </summary>
        internal bool _mustKeepTogether;
        internal string _linkTarget;
        internal string _linkValue;
        internal AnchorEnum _anchor;
        internal FontHolder _font;
        /// <summary>
        /// When set, Render hands the whole field to RenderAsSubreport, and the designer shows a
        /// labelled placeholder instead of content.
        /// </summary>
        internal TalleRen _subreport;
        internal float _textAngle;
        internal ShapeBase _shape;
        /// <summary>
        /// Null means the field inherits the direction from the owner report; see
        /// ActualRightToLeft.
        /// </summary>
        internal bool? _rightToLeft;
        /// <summary>
        /// The result of the last Calculate: the evaluated expression, the raw text, or a running
        /// sum. Render formats it into the displayed string.
        /// </summary>
        internal object _value;
        /// <summary>
        /// Owning report, or null for a field made with the public constructor. Many methods
        /// dereference it without a check and so need a field that belongs to a report.
        /// </summary>
        internal TalleRen _ownerReport;
        /// <summary>
        /// Position in the report's field list. The constructor starts it at -1, and this class has
        /// no setter for it.
        /// </summary>
        internal int _index;
        /// <summary>
        /// The previous value, used for running sums and for hiding duplicates. UpdateExpression
        /// resets it to null, and Calculate treats null as zero for a running sum.
        /// </summary>
        internal object _lastValue;
        /// <summary>
        /// Calculated height. The Height setter also copies the design height here, so RenderHeight
        /// matches Height until layout changes it.
        /// </summary>
        internal double _heightCG;      // to use after calculation
        /// <summary>
        /// Height produced by the last subreport render. GetHeightCG returns it instead of
        /// measuring whenever it is positive.
        /// </summary>
        internal double _heightSR;      // heights for GrowShrink cycle only!
        internal double _topCG;         // to use after calculation
        /// <summary>
        /// Set by UpdateExpression for calculated text and by the LinkTarget setter; cleared by
        /// Calculate. The Value and LinkValue getters and Render call Calculate only while it is
        /// set.
        /// </summary>
        internal bool _isDirty;         // current value needs to be calculated
        /// <summary>
        /// The script text that is actually evaluated: the trimmed field text without a leading
        /// equals sign, with count-of-asterisk rewritten. For a field that is not calculated it
        /// equals the raw text.
        /// </summary>
        internal string _expr;          // compiled expression
        internal object _tag;
        /// <summary>
        /// Designer lock flag. Its setter does not call OnPropertyChanged, so toggling it never
        /// marks the report modified.
        /// </summary>
        internal bool _locked;
        /// <summary>
        /// Cache exposed through ILengthCacheProvider. Cleanup drops it.
        /// </summary>
        private LengthCache _lengthCache;

        #region Constructors

        /// <summary>Constructs an empty field.</summary>
        public Field() : this(null)
        {
        }
        
        /// <summary>
        /// Sets the defaults that the DefaultValue attributes on the properties declare. The font
        /// is not created here; the Font getter builds it lazily from the owner report's font.
        /// </summary>
        internal Field(TalleRen r)
        {
            _ownerReport    = r;

            _index          = -1;
            _foreColor      = Color.Black;
            _backColor      = Color.Transparent;
            _borderColor    = Color.Black;
            _lineSpacing    = c_DefLineSpacing;

            _align          = FieldAlignEnum.General;
            _section        = SectionTypeEnum.Undefined;
            _anchor         = AnchorEnum.Top;
            _textAngle      = 0f;
            _visible        = true;
            _wordWrap       = true;
        }

        #endregion

        #region Designer support

        /// <summary>
        /// Designer serialization hook: RightToLeft is written only when it has been set
        /// explicitly, so a field that inherits its direction from the report stays inheriting
        /// after a save and reload.
        /// </summary>
        [Obfuscation(Exclude = true), DoNotObfuscate]
        private bool ShouldSerializeRightToLeft()
        {
            return _rightToLeft.HasValue;
        }

        /// <summary>
        /// Designer reset hook. It puts RightToLeft back to null, the inherit-from-report state,
        /// rather than to false.
        /// </summary>
        [Obfuscation(Exclude = true), DoNotObfuscate]
        private void ResetRightToLeft()
        {
            _rightToLeft = null;
        }

        #endregion

        #region Protected methods

        /// <summary>Renders field in the design mode.</summary>
        /// <param name="g">GDI+ Graphics object.</param>
        /// <param name="rc">Field rectangle.</param>
        /// <param name="str">Field text.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RenderDesigner(Graphics g, Rectangle rc, string str)
        {
            // Draw parameters are in device pixels for rc. The report's compatibility option
            // decides between GDI+ dash styles and custom dash patterns. The using block disposes
            // the border pen after drawing.
            using (FieldDrawParams dp = GetDrawParams(g, rc, _ownerReport.CompatibilityOptions.UseStandardPenStyles))
            {
                // Get image to draw
                Image img = _pic != null && _pic.Image != null ? _pic.Image : null;

                // Subreport?
                if (_subreport != null)
                {
                    // Subreport placeholder: a translucent (alpha 90) control-dark fill, a centred
                    // label with the subreport's name, and the border. The early return means
                    // checkbox, picture and text settings are ignored for subreport fields.
                    using (SolidBrush brush = new SolidBrush(Color.FromArgb(90, SystemColors.ControlDark)))
                        g.FillRectangle(brush, dp.BorderRect);
                    str = "Subreport: [" + _subreport.ReportName + "]";
                    using (StringFormat sf = new StringFormat())
                    {
                        sf.Alignment = StringAlignment.Center;
                        sf.LineAlignment = StringAlignment.Center;
                        // The explicit cast turns the FontHolder into a GDI+ Font for DrawString.
                        g.DrawString(str, (Font)Font, SystemBrushes.ControlText, dp.BorderRect, sf);
                    }
                    DrawBorder(g, dp);
                    return;
                }

                // CheckBox?
                if (_checkBox != CheckBoxEnum.NoCheckBox)
                {
                    // With no data at design time, the checked form of each style is shown.
                    // NoCheckBox was excluded above, so one of the three cases always applies.
                    // These glyphs only look right because CheckFont keeps the font set to
                    // WingDings.
                    switch (_checkBox)
                    {
                        case CheckBoxEnum.CheckBox:
                            str = CHKSTR_CHECKED;
                            break;
                        case CheckBoxEnum.CrossBox:
                            str = CHKSTR_CROSSED;
                            break;
                        case CheckBoxEnum.RadioButton:
                            str = CHKSTR_RADIOON;
                            break;
                    }
                }

                // Derived classes may replace the text or supply an image here, with designTime
                // set to true. If an image results, the text is cleared, so DrawField draws the
                // picture even when a barcode type is set, because it only draws a barcode when
                // the string is non-null.
                GetRenderContent(ref str, ref img, true);
                if (img != null)
                    str = null;
                
                DrawField(g, str, img, dp);
            }
        }

        #endregion

        #region Overridables

        /// <summary>Gets rendering content.</summary>
        /// <param name="value">Field text. It can be modified or replaced by the overridden method in the derived class to draw another text.</param>
        /// <param name="img">Image replacement. It can be assigned or replaced by the overridden method in the derived class to draw another image.</param>
        /// <param name="designTime">Specifies if the report is rendered at the design time.</param>
        protected virtual void GetRenderContent(ref string value, ref Image img, bool designTime)
        {
        }
        #endregion

        #region Custom Serialization

        /// <summary>Loads child class properties from the serialization stream.</summary>
        /// <param name="properties"><type>XmlNodeList</type> to be read from.</param>
        protected internal virtual void Load(XmlNodeList properties)
        {
        }

        /// <summary>Saves child class properties to the serialization stream.</summary>
        /// <param name="properties"><type>XmlWriter</type> to be saved into.</param>
        protected internal virtual void Save(XmlWriter properties)
        {
        }

        #endregion

        #region ICloneable implementation

        /// <summary>Clones base <type>Field</type> object.</summary>
        /// <returns>A <type>Field</type> object, which is the exact copy of the base object.</returns>
        public virtual object Clone()
        {
            // MemberwiseClone copies every field by reference, including the owner report, picture
            // holder, subreport and cached value. Assigning through the Font setter makes the
            // setter build a new FontHolder owned by the clone.
            Field f = (Field)MemberwiseClone();
            // clone/bind objects
            if (Font != null) f.Font = (FontHolder)Font._font;
            // Cloning the shape and assigning it through the Shape setter makes the clone the
            // owner of the new shape, instead of sharing the original's shape object.
            if (Shape != null) f.Shape = Shape.Clone();
            // The barcode options are deep-copied and their Notify is redirected, so later edits
            // on the clone call the clone's ChangeValue and mark the clone's report dirty rather
            // than the original's.
            if (_barcodeOptions != null)
            {
                f._barcodeOptions = (C1.FenleVel.BarcodeOptions)_barcodeOptions.Clone();
                f._barcodeOptions.Notify = f;
            }
            return f;
        }

        #endregion

        #region Object Model
        /// <summary>Gets field name as a string.</summary>
        /// <returns>A <see cref="System.String"/> that represents the current <see cref="System.Object"/>.</returns>
        public override string ToString()
        {
            // Formats as Field [name]. A null Name gives empty brackets.
            return string.Format("Field [{0}]", Name);
        }

        /// <summary>Notifies the field that its font has changed.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void OnFontChanged()
        {
            // CheckFont with false only forces WingDings back on checkbox fields, so a checkbox
            // cannot lose its glyph font through a font edit.
            CheckFont(false);
            OnPropertyChanged();
        }

        /// <summary>Marks the owner report as modified.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnPropertyChanged()
        {
            // The base implementation only sets the owner report's IsDirty flag, and does nothing
            // when there is no owner. Every property setter in this class ends up here.
            if (_ownerReport != null)
                _ownerReport.IsDirty = true;
        }

        /// <summary>Moves the field in front of or behind all other fields of the report.</summary>
        /// <param name="front">True to bring the field to front, false to send it to back.</param>
        public void SetZOrder(bool front)
        {
            // Without an owner there are no siblings to compare against, so the Z-order is left
            // unchanged.
            if (_ownerReport == null)
                return;

            // Finds the minimum and maximum Z-order of all other fields, starting from this
            // field's own value. Example: siblings at 0..5 and this field at 2 gives 6 for front
            // and -1 for back.
            int minZOrder, maxZOrder;
            minZOrder = maxZOrder = _zOrder;
            foreach (Field f in _ownerReport.Fields)
            {
                if (!f.Equals(this))
                {
                    minZOrder = Math.Min(f._zOrder, minZOrder);
                    maxZOrder = Math.Max(f._zOrder, maxZOrder);
                }
            }
            _zOrder = front ? maxZOrder + 1 : minZOrder - 1;
            // Re-sorts the report's field list so the new Z-order takes effect in drawing order.
            _ownerReport.SortFields(true);
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// Draws nothing when GetDrawParams made no pen, that is, for a transparent border, a zero
        /// line width or an empty border colour.
        /// </summary>
        private void DrawBorder(Graphics g, FieldDrawParams dp)
        {
            if (dp.BorderPen == null)
                return;

            // Half the pen width, used to stretch degenerate rectangles into lines. Example:
            // LineWidth 4 gives d 2, so a zero-width rectangle becomes a vertical line from Y-2 to
            // Bottom+4.
            int d = dp.LineWidth / 2;
            if (dp.BorderRect.Width <= 0)
            {
                // A rectangle with both width and height at or below zero matches neither branch
                // and draws nothing.
                if (dp.BorderRect.Height > 0)
                    g.DrawLine(dp.BorderPen, dp.BorderRect.X, dp.BorderRect.Y - d, dp.BorderRect.X, dp.BorderRect.Bottom + d * 2);
            }
            else if (dp.BorderRect.Height <= 0)
                g.DrawLine(dp.BorderPen, dp.BorderRect.X - d, dp.BorderRect.Y, dp.BorderRect.Right + d * 2, dp.BorderRect.Y);
            else
                g.DrawRectangle(dp.BorderPen, dp.BorderRect);
        }

        /// <summary>
        /// The report's compatibility option picks between the current barcode engine
        /// (DrawBarcodeEx) and the old renderer (DrawBarcodeCompatible).
        /// </summary>
        private void DrawBarCode(Graphics g, Rectangle rc, string text)
        {
            if (!_ownerReport.CompatibilityOptions.UseCompatibleBarcode)
                DrawBarcodeEx(g, rc, text);
            else
                this.DrawBarcodeCompatible(g, rc, text);
        }

        /// <summary>
        /// Converts the nine-position PictureAlign into separate horizontal and vertical barcode
        /// alignments. Scaling-style values fall to Near/Near, although the PictureAlign setter
        /// already stores them as LeftTop.
        /// </summary>
        private static void PictureAlignToBarcodeAlign(PictureAlignEnum pictureAlign, out C1.FenleVel.BarCode.BarcodeAlign horzAlign, out C1.FenleVel.BarCode.BarcodeAlign vertAlign)
        {
            switch (pictureAlign)
            {
                case PictureAlignEnum.LeftTop:
                    horzAlign = C1.FenleVel.BarCode.BarcodeAlign.Near;
                    vertAlign = C1.FenleVel.BarCode.BarcodeAlign.Near;
                    break;
                case PictureAlignEnum.CenterTop:
                    horzAlign = C1.FenleVel.BarCode.BarcodeAlign.Center;
                    vertAlign = C1.FenleVel.BarCode.BarcodeAlign.Near;
                    break;
                case PictureAlignEnum.RightTop:
                    horzAlign = C1.FenleVel.BarCode.BarcodeAlign.Far;
                    vertAlign = C1.FenleVel.BarCode.BarcodeAlign.Near;
                    break;
                case PictureAlignEnum.LeftMiddle:
                    horzAlign = C1.FenleVel.BarCode.BarcodeAlign.Near;
                    vertAlign = C1.FenleVel.BarCode.BarcodeAlign.Center;
                    break;
                case PictureAlignEnum.CenterMiddle:
                    horzAlign = C1.FenleVel.BarCode.BarcodeAlign.Center;
                    vertAlign = C1.FenleVel.BarCode.BarcodeAlign.Center;
                    break;
                case PictureAlignEnum.RightMiddle:
                    horzAlign = C1.FenleVel.BarCode.BarcodeAlign.Far;
                    vertAlign = C1.FenleVel.BarCode.BarcodeAlign.Center;
                    break;
                case PictureAlignEnum.LeftBottom:
                    horzAlign = C1.FenleVel.BarCode.BarcodeAlign.Near;
                    vertAlign = C1.FenleVel.BarCode.BarcodeAlign.Far;
                    break;
                case PictureAlignEnum.CenterBottom:
                    horzAlign = C1.FenleVel.BarCode.BarcodeAlign.Center;
                    vertAlign = C1.FenleVel.BarCode.BarcodeAlign.Far;
                    break;
                case PictureAlignEnum.RightBottom:
                    horzAlign = C1.FenleVel.BarCode.BarcodeAlign.Far;
                    vertAlign = C1.FenleVel.BarCode.BarcodeAlign.Far;
                    break;
                default:
                    horzAlign = C1.FenleVel.BarCode.BarcodeAlign.Near;
                    vertAlign = C1.FenleVel.BarCode.BarcodeAlign.Near;
                    break;
            }
        }

        /// <summary>
        /// Creates a renderer for each call, with this field as its owner. The renderer reads
        /// options, font, fore colour, text and code type through the IBarcodeExRendererOwner
        /// members at the end of the class.
        /// </summary>
        private void DrawBarcodeEx(Graphics g, Rectangle rc, string text)
        {
            C1.FenleVel.BarCode.BarcodeExRenderer barcodeExRenderer = new C1.FenleVel.BarCode.BarcodeExRenderer(this, g);
            C1.FenleVel.BarCode.BarcodeAlign horzAlign, vertAlign;
            PictureAlignToBarcodeAlign(this.PictureAlign, out horzAlign, out vertAlign);
            barcodeExRenderer.Draw((Rect)rc, text, horzAlign, vertAlign);
        }

        /// <summary>
        /// rc is in twips here. Each side is converted to pixels at the graphics resolution and
        /// rounded up. Example: 1440 twips at 96 DPI gives 96 pixels. An image that would be 0
        /// pixels wide or high gives null.
        /// </summary>
        private Image GetBarCodeExImage(string str, Rectangle rc, Graphics graphics)
        {
            Rect outer = new Rect(0.0, 0.0,
                Math.Ceiling(Utils.ConvertUnits((double)rc.Width, UnitTypeEnum.Twip, UnitTypeEnum.Pixel, 0f, graphics.DpiX)),
                Math.Ceiling(Utils.ConvertUnits((double)rc.Height, UnitTypeEnum.Twip, UnitTypeEnum.Pixel, 0f, graphics.DpiY)));
            if ((int)outer.Width == 0 || (int)outer.Height == 0)
                return null;
            Bitmap bitmap = new Bitmap((int)outer.Width, (int)outer.Height);
            // Giving the bitmap the same DPI as the source graphics keeps its physical size equal
            // to the field's size in twips.
            bitmap.SetResolution(graphics.DpiX, graphics.DpiY);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                C1.FenleVel.BarCode.BarcodeAlign horzAlign;
                C1.FenleVel.BarCode.BarcodeAlign vertAlign;
                // The background is filled first with the field's back colour, or white when that
                // colour is empty, so the exported barcode image has an opaque background.
                using (SolidBrush solidBrush = new SolidBrush(this.GetValidBackColor()))
                    g.FillRectangle(solidBrush, 0, 0, (int)outer.Width, (int)outer.Height);
                C1.FenleVel.BarCode.BarcodeExRenderer barcodeExRenderer = new C1.FenleVel.BarCode.BarcodeExRenderer(this, g);
                PictureAlignToBarcodeAlign(this.PictureAlign, out horzAlign, out vertAlign);
                barcodeExRenderer.Draw(outer, str, horzAlign, vertAlign);
            }
            return bitmap;
        }

        /// <summary>
        /// Converts the stored colour and falls back to white whenever the colour utility reports
        /// it as empty.
        /// </summary>
        private Color GetValidBackColor()
        {
            Color color = Utils.FromWpfColor(BackColor);
            if (!Utils.IsColorEmpty(color))
                return color;
            return Utils.FromWpfColor(Utils.WhiteColor);
        }

        /// <summary>
        /// Image path for the old barcode engine, used by exporters that do not render through
        /// images. The pixel rectangle is rounded rather than rounded up, and a zero or negative
        /// size gives null.
        /// </summary>
        private Image GetBarCodeImage(string str, Rectangle rc, Graphics graphics, EmfType emfType)
        {
            C1.FenleVel.BarCode.BarCodeRenderer renderer = GetBarCodeRenderer(str);
            ImageAlign align = TalleRenUtils.PicturePropsToImageAlign(_picAlign, _picScale);
            Rectangle rcPixels = Utils.Round(Utils.ConvertUnits((RectangleD)new Rectangle(0, 0, rc.Width, rc.Height), UnitTypeEnum.Twip, UnitTypeEnum.Pixel, 0f, 0f, graphics.DpiX, graphics.DpiY));
            if (rcPixels.Width <= 0 || rcPixels.Height <= 0)
                return null;
            Bitmap bitmap = new Bitmap(rcPixels.Width, rcPixels.Height);
            bitmap.SetResolution(graphics.DpiX, graphics.DpiY);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                using (SolidBrush brush = new SolidBrush(GetValidBackColor()))
                    g.FillRectangle(brush, 0, 0, rcPixels.Width, rcPixels.Height);
                // The rectangle in pixels is passed both as the drawing bounds and as the clip.
                // The report's EMF type and its stretch option control how the old renderer draws.
                BarCodeUtils.Draw(g, renderer, align, rcPixels, rcPixels, _ownerReport.EmfType, _ownerReport.CompatibilityOptions.StretchBarCodesAsImages);
            }
            return bitmap;
        }

        // Supported by old engine only for compatibility purposes
        private void DrawBarcodeCompatible(Graphics g, Rectangle rc, string text)
        {
            // The old engine supports only some barcode types. For any other type a localized
            // error message is drawn inside the field instead of bars.
            if (!BarCodeUtils.IsBarcodeSupportedByOldEngine(this.BarCode))
            {
                C1.FenleVel.BarCode.BarcodeExRenderer.DrawErrorMessage(g, (Rect)rc, string.Format(C1.FenleVel.Localization.Strings.BarCodeStrings.BarCodeNotSupported, (object) this.BarCode));
            }
            else
            {
                // Uses the shared per-thread renderer, so it must be drawn before anything else on
                // this thread calls GetBarCodeRenderer.
                C1.FenleVel.BarCode.BarCodeRenderer barCodeRenderer = this.GetBarCodeRenderer(text);
                ImageAlign align = TalleRenUtils.PicturePropsToImageAlign(_picAlign, _picScale);
                C1.FenleVel.BarCodeUtils.Draw(g, barCodeRenderer, align, rc, rc, _ownerReport.EmfType, _ownerReport.CompatibilityOptions.StretchBarCodesAsImages);
            }
        }

        /// <summary>
        /// Fills a temporary Style with the alignment and scaling derived from PictureAlign and
        /// PictureScale, reads the resulting ImageAlign back, and draws the image with rc as both
        /// the target and the clip area.
        /// </summary>
        private void DrawFieldImage(Graphics g, Rectangle rc, Image img)
        {
            Style style = new Style();
            TalleRenUtils.PicturePropsToImageAlign(_picAlign, _picScale,
                style, 12, 13, 14, 15, 16, 17, 18);
            ImageAlign ia = style.GetImageAlign(null);
            C1.FenleVel.GraphicsUtils.DrawImage(g, img, (RectangleF)rc, (RectangleF)rc, (IImageAlign)ia, null, false);
        }

        /// <summary>
        /// The renderer is created once per thread, with its caption turned off. Every later call
        /// only changes the properties below.
        /// </summary>
        private C1.FenleVel.BarCode.BarCodeRenderer GetBarCodeRenderer(string text)
        {
            if (s_BarCodeRenderer == null)
            {
                s_BarCodeRenderer = new C1.FenleVel.BarCode.BarCodeRenderer();
                s_BarCodeRenderer.ShowText = false;
            }
            s_BarCodeRenderer.Text = text;
            // A fore colour detected as black is replaced by RGB(1,1,1); any other colour is
            // converted unchanged.
            if (Utils.IsColorBlack(this.ForeColor))
                s_BarCodeRenderer.ForeColor = Color.FromArgb(1, 1, 1);
            else
                s_BarCodeRenderer.ForeColor = Utils.FromWpfColor(this.ForeColor);
            s_BarCodeRenderer.CodeType = BarCodeUtils.BarCodeEnumToCodeTypeEnum(this.BarCode);
            s_BarCodeRenderer.Angle = this.TextAngle;
            return s_BarCodeRenderer;
        }

        /// <summary>
        /// While the HDC is held the Graphics object must not be used, and the finally block
        /// releases it even if the rich-text drawing throws.
        /// </summary>
        private void DrawFieldTextRtf(Graphics g, Rectangle rc, string str)
        {
            IntPtr hdc = g.GetHdc();
            try
            {
                using (C1RichText c1RichText = this.CreateRichText(str))
                {
                    c1RichText.Transparent = true;
                    c1RichText.DetectUrls = true;
                    // Draws in pixel units from character 0 with length -1, the same range
                    // convention that RenderText and MeasureText use for "to the end".
                    c1RichText.Draw(hdc, hdc, rc, UnitTypeEnum.Pixel, 0, -1);
                }
            }
            finally
            {
                g.ReleaseHdc(hdc);
            }
        }

        /// <summary>
        /// Text that already starts with the RTF header is returned unchanged. Plain text is
        /// wrapped into RTF carrying the field's font, colour and paragraph alignment.
        /// </summary>
        private string GetRtf(string str)
        {
            if (str.StartsWith("{\\rtf1"))
                return str;
            using (C1RichText c1RichText = CreateRichText(str))
                return c1RichText.GetRtf();
        }

        /// <summary>
        /// Two paths. Real RTF is loaded as is, so its own formatting wins. Anything else is
        /// converted and then formatted with the field's font, colour and alignment. The caller
        /// owns the returned object and disposes it.
        /// </summary>
        private C1RichText CreateRichText(string str)
        {
            C1RichText c1RichText = new C1RichText();
            if (str.StartsWith("{\\rtf1"))
            {
                c1RichText.SetRtf(str);
            }
            else
            {
                // CheckRtf may rewrite str in place, by ref, using the field's font and text
                // colour, before it is loaded.
                C1RichText.CheckRtf(new Style()
                {
                    Font = ((Font) this.Font),
                    TextColor = this.ForeColor
                }, ref str);
                c1RichText.SetRtf(str);
                // Selects all the text so that the font, colour and alignment calls below apply to
                // the whole content.
                c1RichText.SetSelection(0, -1);
                c1RichText.SetFont((Font) this.Font);
                c1RichText.SetForeColor(Utils.FromWpfColor(this.ForeColor));
                // Only the horizontal part of Align matters for paragraphs. General and all Left
                // values fall through to left alignment.
                switch (this.Align)
                {
                    case FieldAlignEnum.CenterTop:
                    case FieldAlignEnum.CenterBottom:
                    case FieldAlignEnum.CenterMiddle:
                        c1RichText.SetParagraphAlignment(C1RichText.ParagraphAlignment.Center);
                        break;
                    case FieldAlignEnum.RightTop:
                    case FieldAlignEnum.RightBottom:
                    case FieldAlignEnum.RightMiddle:
                        c1RichText.SetParagraphAlignment(C1RichText.ParagraphAlignment.Right);
                        break;
                    case FieldAlignEnum.JustTop:
                    case FieldAlignEnum.JustBottom:
                    case FieldAlignEnum.JustMiddle:
                        c1RichText.SetParagraphAlignment(C1RichText.ParagraphAlignment.Justify);
                        break;
                    default:
                        c1RichText.SetParagraphAlignment(C1RichText.ParagraphAlignment.Left);
                        break;
                }
                // Reading the RTF back and reloading it turns the formatting applied to the
                // selection into the document's own content.
                string rtf = c1RichText.GetRtf();
                c1RichText.SetRtf(rtf);
            }
            return c1RichText;
        }

        /// <summary>
        /// Draws plain text at design time. The text engine matches the document's GDI+ setting,
        /// text is measured in pixels within rc, and it is then drawn either through GDI+ or
        /// through a GDI device context wrapped around the same Graphics.
        /// </summary>
        private void DrawFieldTextPlain(Graphics g, Rectangle rc, string str)
        {
            using (C1.FenleVel.Util.C1TextBase c1Text = this.CreateC1Text(this._ownerReport._layout._doc))
            {
                Style style = new Style();
                style.Font = ((Font) _font);
                style.TextColor = _foreColor;
                style.LineSpacing = (float) _lineSpacing;
                style.WordWrap = _wordWrap;
                style.RightToLeft = this.ActualRightToLeft;
                c1Text.Style = style;
                c1Text.Context = null;
                AlignHorzEnum horzAlign;
                AlignVertEnum vertAlign;
                float textAngle;
                bool verticalText;
                C1.FenleVel.Util.C1TextBase.LinesDirectionEnum linesDirection;
                // Derives the horizontal and vertical alignment, the vertical-text flag, the
                // effective rotation and the line direction from Align, TextAngle and the string
                // itself. RenderText and CreateC1TextForMeasure use the same call, so designer
                // output, measurement and rendering lay text out alike.
                TalleRenUtils.GetTextProps(_align, _textAngle, str, out horzAlign, out vertAlign, out verticalText, out textAngle, out linesDirection);
                c1Text.VerticalText = verticalText;
                c1Text.LinesDirection = linesDirection;
                c1Text.Style.TextAngle = textAngle;
                c1Text.HorzAlign = horzAlign;
                c1Text.VertAlign = vertAlign;
                c1Text.IsNewParagraph = true;
                c1Text.TextIndent = 0.0;
                c1Text.ForceJustifyOfLastLine = false;
                c1Text.AddText((C1PrintDocument) null, str, style, (string) null, true);
                c1Text.Measure(g, g.DpiX, UnitTypeEnum.Pixel, UnitTypeEnum.Pixel, (double) rc.Width, (double) rc.Height, false, false);
                if (this._ownerReport._layout._doc.UseGdiPlusTextRendering)
                {
                    c1Text.Draw(g, (float) rc.X, (float) rc.Y, (RectangleF) rc, false);
                }
                else
                {
                    using (GraphicsUtils.GdiDc gdiDc = new GraphicsUtils.GdiDc(g, true))
                        c1Text.Draw(gdiDc, (float) rc.X, (float) rc.Y, (RectangleF) rc, false);
                }
            }
        }

        /// <summary>
        /// Picks the GDI+ text engine when the document asks for GDI+ text rendering, and the GDI
        /// one otherwise.
        /// </summary>
        private C1.FenleVel.Util.C1TextBase CreateC1Text(C1.FenleVel.C1PrintDocument doc)
        {
            return !doc.UseGdiPlusTextRendering ? (C1.FenleVel.Util.C1TextBase) new C1Text() : (C1.FenleVel.Util.C1TextBase) new C1GdiPlusText();
        }

        /// <summary>
        /// Builds a text object for measuring only, with the same font, wrap, spacing, direction
        /// and alignment used to render. It holds only the text from startIndex on, so measuring
        /// can resume after the characters already placed on earlier pages. The caller disposes it.
        /// </summary>
        private C1.FenleVel.Util.C1TextBase CreateC1TextForMeasure(C1.FenleVel.C1PrintDocument doc, string str, int startIndex)
        {
            C1.FenleVel.Util.C1TextBase c1Text = CreateC1Text(doc);
            c1Text.Context = null;
            c1Text.Style = Style.CreateInlineStyle(TalleRenUtils.s_StyleOwner);
            c1Text.Style.Font = _font.Font;
            c1Text.Style.WordWrap = _wordWrap;
            c1Text.Style.LineSpacing = (float)_lineSpacing;
            c1Text.Style.RightToLeft = ActualRightToLeft;
            AlignHorzEnum horzAlign;
            AlignVertEnum vertAlign;
            float textAngle;
            bool verticalText;
            C1.FenleVel.Util.C1TextBase.LinesDirectionEnum linesDirection;
            TalleRenUtils.GetTextProps(_align, _textAngle, str, out horzAlign, out vertAlign, out verticalText, out textAngle, out linesDirection);
            c1Text.Style.TextAngle = textAngle;
            c1Text.LinesDirection = linesDirection;
            c1Text.HorzAlign = horzAlign;
            c1Text.VertAlign = vertAlign;
            c1Text.VerticalText = verticalText;
            c1Text.IsNewParagraph = false;
            c1Text.TextIndent = 0.0;
            c1Text.ForceJustifyOfLastLine = false;
            c1Text.AddText(doc, str.Substring(startIndex), c1Text.Style, false);
            return c1Text;
        }

        /// <summary>
        /// Keeps the font in step with the checkbox glyphs, comparing names case-insensitively. A
        /// checkbox field is forced to WingDings. When a checkbox is removed (wasCheck true) and
        /// the font is still WingDings, the name reverts to the report font's. Example: CheckBox to
        /// NoCheckBox on a WingDings field restores the report font name.
        /// </summary>
        internal void CheckFont(bool wasCheck)
        {
            CultureInfo i = CultureInfo.InvariantCulture;
            bool isWin = string.Compare(Font.Name, "WingDings", true, i) == 0;
            if (_checkBox != CheckBoxEnum.NoCheckBox)
            {
                if (!isWin) Font.Name = "WingDings";
            }
            else if (wasCheck && isWin)
            {
                string fontName = _ownerReport.Font.Name;
                if (string.Compare(Font.Name, fontName, true, i) != 0)
                    Font.Name = fontName;
            }
        }

        /// <summary>
        /// Null or empty text, or a content area with no width or height, draws nothing.
        /// </summary>
        private void DrawFieldText(Graphics g, Rectangle rc, string str)
        {
            if (str == null || str.Length <= 0 || rc.Width <= 0 || rc.Height <= 0)
                return;

            if (_rtf)
                this.DrawFieldTextRtf(g, rc, str);
            else
                this.DrawFieldTextPlain(g, rc, str);
        }

        /// <summary>
        /// A field drawn as a shape gets only the shape, and only when there is a border pen;
        /// background, content and border are skipped. Otherwise the background comes first, then
        /// the content, then the border on top.
        /// </summary>
        private void DrawField(Graphics g, string str, Image img, FieldDrawParams dp)
        {
            if (this.IsRenderAsShape())
            {
                if (dp.BorderPen != null)
                    this._shape.DrawDesign(g, dp.BorderRect, dp.BorderPen, Utils.FromWpfColor(this._backColor));
            }
            else
            {
                // Background color
                if (!Utils.IsColorEmpty(this._backColor))
                {
                    using (SolidBrush brush = new SolidBrush(Utils.FromWpfColor(this._backColor)))
                        g.FillRectangle(brush, dp.BorderRect);
                }

                // Contents
                if (str != null || img != null)
                {
                    if (dp.ContentRect.Width > 0 && dp.ContentRect.Height > 0)
                    {
                        // Precedence is barcode, then picture, then text. A barcode needs a
                        // string, so RenderDesigner clearing the string when an image exists lets
                        // the picture win.
                        if (this.BarCode != BarCodeEnum.None && str != null)
                            DrawBarCode(g, dp.ContentRect, str);
                        else if (img != null)
                            DrawFieldImage(g, dp.ContentRect, img);
                        else
                            DrawFieldText(g, dp.ContentRect, str);
                    }
                }

                // Border
                DrawBorder(g, dp);
            }
        }

        /// <summary>
        /// Computes the pixel rectangles and the border pen for drawing on g. The caller must
        /// dispose the result, because the returned struct owns the pen.
        /// </summary>
        internal FieldDrawParams GetDrawParams(Graphics g, Rectangle rc, bool useStandardPenStyles)
        {
            FieldDrawParams dp = new FieldDrawParams();

            // calculate and prepare everything
            dp.BorderRect = rc;
            if (this.BorderStyle == BorderStyleEnum.Transparent)
            {
                dp.LineWidth = 0;
            }
            else
            {
                // Converts twips to pixels at the vertical DPI and truncates, then clamps to at
                // least 1. Example: 15 twips at 96 DPI gives 1 pixel, and a LineWidth of 0 with a
                // visible style still draws a 1-pixel border.
                dp.LineWidth = (int)(_lineWidth * g.DpiY / 1440d);
                dp.LineWidth = Math.Max(1, dp.LineWidth);
                dp.FullRect = rc;
                // Integer division: a 3-pixel line grows the rectangle by 1 on each side. The
                // clamps below stop a line from being thinner than the pen in either direction.
                dp.FullRect.Inflate(dp.LineWidth / 2, dp.LineWidth / 2);
                dp.FullRect.Width++; // fix for left fields in the printing
                dp.FullRect.Height++;
                if (dp.FullRect.Width < dp.LineWidth)
                    dp.FullRect.Width = dp.LineWidth;
                if (dp.FullRect.Height < dp.LineWidth)
                    dp.FullRect.Height = dp.LineWidth;
            }
            // Shrinks by half the line width (nothing for a transparent border). The twip margins
            // are then converted with horizontal DPI for left and right and vertical DPI for top
            // and bottom.
            dp.ContentRect = rc; dp.ContentRect.Inflate(-dp.LineWidth / 2, -dp.LineWidth / 2);

            int l = Utils.Round(Utils.ConvertUnits(_marginLeft, UnitTypeEnum.Twip, UnitTypeEnum.Pixel, 0f, g.DpiX));
            int r = Utils.Round(Utils.ConvertUnits(_marginRight, UnitTypeEnum.Twip, UnitTypeEnum.Pixel, 0f, g.DpiX));
            int t = Utils.Round(Utils.ConvertUnits(_marginTop, UnitTypeEnum.Twip, UnitTypeEnum.Pixel, 0f, g.DpiY));
            int b = Utils.Round(Utils.ConvertUnits(_marginBottom, UnitTypeEnum.Twip, UnitTypeEnum.Pixel, 0f, g.DpiY));
            // Margins larger than the field can make the width or height negative. DrawField and
            // DrawFieldText check for that before drawing content.
            dp.ContentRect = new Rectangle(
                dp.ContentRect.Left + l,
                dp.ContentRect.Top + t,
                dp.ContentRect.Width - (l + r),
                dp.ContentRect.Height - (t + b));
            // A pen is made only for a positive line width and a non-empty border colour.
            // Otherwise BorderPen stays null and DrawBorder does nothing.
            if (dp.LineWidth > 0 && !Utils.IsColorEmpty(_borderColor))
            {
                dp.BorderPen = new Pen(Utils.FromWpfColor(_borderColor), dp.LineWidth);
                // With standard styles the built-in GDI+ dash styles are used. Otherwise custom
                // patterns are used, whose lengths GDI+ scales by the pen width. Solid and any
                // other style keep the solid default pen.
                switch (_borderStyle)
                {
                    case BorderStyleEnum.Dash:
                        if (useStandardPenStyles)
                            dp.BorderPen.DashStyle = DashStyle.Dash;
                        else
                            dp.BorderPen.DashPattern = new float[] { 8, 8 };
                        break;
                    case BorderStyleEnum.Dot:
                        if (useStandardPenStyles)
                            dp.BorderPen.DashStyle = DashStyle.Dot;
                        else
                            dp.BorderPen.DashPattern = new float[] { 1, 6 };
                        break;
                    case BorderStyleEnum.DashDot:
                        if (useStandardPenStyles)
                            dp.BorderPen.DashStyle = DashStyle.DashDot;
                        else
                            dp.BorderPen.DashPattern = new float[] { 8, 8, 1, 8 };
                        break;
                    case BorderStyleEnum.DashDotDot:
                        if (useStandardPenStyles)
                            dp.BorderPen.DashStyle = DashStyle.DashDotDot;
                        else
                            dp.BorderPen.DashPattern = new float[] { 8, 8, 1, 8, 1, 8 };
                        break;
                    default:
                        break;
                }
            }

            return dp;
        }

        /// <summary>
        /// Renders the field into a new metafile sized to FullRect, using a screen device context
        /// as the reference. The rectangle is moved to the origin first so drawing starts at 0,0.
        /// The caller owns the returned metafile.
        /// </summary>
        internal Image GetFieldImage(Rectangle rc, string text, Image image)
        {
            using (GraphicsHolder gh = GraphicsHolder.FromScreen())
            {
                rc = new Rectangle(0, 0, rc.Width, rc.Height);

                using (FieldDrawParams dp = GetDrawParams(gh.Graphics, rc, _ownerReport.CompatibilityOptions.UseStandardPenStyles))
                {
                    IntPtr hDC = gh.Graphics.GetHdc();
                    Metafile metafile = new Metafile(hDC, dp.FullRect, MetafileFrameUnit.Pixel, _ownerReport.EmfType);
                    using (Graphics g = Graphics.FromImage(metafile))
                        DrawField(g, text, image, dp);
                    gh.Graphics.ReleaseHdc(hDC);
                    return metafile;
                }
            }
        }

        #endregion

        #region Properties

        #region not visible in design and serialize mode

        /// <summary>Gets the value indicating whether the subreport is not empty (has some data to show).</summary>
        /// <value>True, if subreport has data to show. Otherwise, false.</value>
        [Browsable(false)]
        public bool SubreportHasData
        {
            // Applies the subreport's link filter, opens the data source and checks for any row,
            // then restores the original filter. UpdateSubreportFilter also forces Calculated to
            // true on this field and recalculates its value.
            get
            {
                if (_subreport == null)
                    return false;
                string filterCache = _subreport.DataSource.Filter;
                UpdateSubreportFilter();
                // optimize: checking for empty data set only
                DataSource ds = _subreport.DataSource;
                ds.OpenStart();
                ds.OpenFinish();
                ds.SortAndFilter(false);
                // A data source positioned at both BOF and EOF after sorting and filtering has no
                // rows.
                bool empty = ds.BOF() && ds.EOF();
                // code added for fix #28843, Subreport reporting engine bug
                if (!empty)
                {
                    // Even when it is not at BOF/EOF, the set is also treated as empty if moving
                    // to the next row leaves the bookmark where the first row was.
                    ds.MoveFirst();
                    int curPos = ds.GetBookmark();
                    ds.MoveNext();
                    int nextPos = ds.GetBookmark();
                    if (curPos == nextPos)
                        empty = true;
                }
                ds.Close();
                // The filter saved before UpdateSubreportFilter is put back, so this check leaves
                // the subreport's filter as it was.
                ds.Filter = filterCache;
                return !empty;
            }
        }

        /// <summary>Specifies the the type of the shape to render.</summary>
        /// <value>One of the <see cref="ShapeType"/> values. Default value is ShapeType.None.</value>
        [DefaultValue(ShapeType.None)]
        [C1Category("Appearance")]
        [RefreshProperties(RefreshProperties.All)]
        public ShapeType ShapeType
        {
            // Reports None when there is no shape object at all.
            get 
            {
                if (_shape != null)
                    return this._shape.ShapeType;
                return ShapeType.None;
            }
            // Any change of type builds a new shape through the factory, dropping the previous
            // shape's settings. Setting the type it already has keeps the existing shape.
            set 
            {
                if (_shape == null || _shape.ShapeType != value)
                {
                    _shape = ShapeBase.CreateShape(value, this);
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>Gets or sets the shape object associated with the current field</summary>
        [C1Category("Appearance")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public ShapeBase Shape 
        {
            get
            {
                return _shape;
            }
            // Reference comparison. A new shape is bound to this field as its owner. Setting null
            // removes the shape, after which ShapeType reports None.
            set
            {
                if (_shape != value)
                {
                    _shape = value;
                    if (_shape != null)
                        _shape.Owner = this;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>Returns the name of a field.</summary>
        /// <value>Sring value that identifies the field. Default value is null (Nothing in Visual Basic).</value>
        [C1Category("Design")]
        [ParenthesizePropertyName(true)]
        [MergableProperty(false)]
        [DefaultValue(null)]
        public string Name 
        {
            get
            {
                return _name;
            }
            set
            {
                // As with the other simple setters, assigning the current value neither stores nor
                // notifies, so the report's IsDirty flag is left as it was.
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>Determines whether a field is visible or hidden.</summary>
        /// <value>Boolean value: true if the field is visible when the report is being rendered, and false if it's not. Default value is true.</value>
        /// <remarks>If a field has <see cref="Visible"/> property to be set to false, it will be hidden in the preview. </remarks>
        [C1Category("Design")]
        [DefaultValue(true)]
        public bool Visible 
        {
            get
            {
                return _visible;
            }
            set
            {
                if (_visible != value)
                {
                    _visible = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>Gets or sets an arbitrary object value that can be used to store custom information about this object.</summary>
        /// <value>The arbitrary object value. Default value is null.</value>
        [C1Category("Design")]
        [TypeConverter(typeof(StringConverter))]
        [DefaultValue(null)]
        public object Tag
        {
            get { return _tag; }
            // Reference comparison on object. Two equal boxed values are still a change and mark
            // the report dirty.
            set { if (_tag != value) { _tag = value; OnPropertyChanged(); } }
        }

        /// <summary>Gets index of the field in the collection of all report fields.</summary>
        /// <value>Numeric (integer) value that represents index of the field in the <see cref="TalleRen.Fields"/></value>
        /// <remarks>Read-only. Run-time only.</remarks>
        [Browsable(false)]
        public int Index
        {
            // Read-only. It starts at -1 from the constructor, and this class has no setter for
            // it.
            get
            {
                return _index;
            }
        }

        /// <summary>Against which section field is bound.</summary>
        /// <value>One of the <see cref="SectionTypeEnum"/> values.</value>
        [Browsable(false)]
        public SectionTypeEnum Section
        {
            get
            {
                return _section;
            }
            set
            {
                if (_section != value)
                {
                    _section = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>Gets a reference to the report containing the given field.</summary>
        /// <value>A <see cref="TalleRen"/> object that contains the field's surrounding report.</value>
        [Obsolete("This property is obsolete. Use the ParentReport property instead.", false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public TalleRen Report
        {
            get { return _ownerReport; }
        }

        /// <summary>Gets a reference to the report containing the given field.</summary>
        /// <value>A <see cref="TalleRen"/> object that contains the field's surrounding report.</value>
        /// <remarks>Read-only. Run-time only.
        /// <para>Use the <see cref="ParentReport"/> property to return a report object for the report containing a field.</para></remarks>
        [C1Category("Design")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public TalleRen ParentReport
        {
            get { return _ownerReport; }
        }

        /// <summary>Gets a reference to the report section containing the given field.</summary>
        /// <value>A <see cref="Section"/> object that contains the field's surrounding section.</value>
        /// <remarks>Read-only. Run-time only.
        /// <para>Use the <see cref="ParentSection"/> property to return a section object for the section that contains a field.</para></remarks>
        [C1Category("Design")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Section ParentSection
        {
            // Looks the section up in the owner report by the field's section type, so it needs an
            // owner report.
            get
            {
                return _ownerReport.Sections[_section];
            }
        }

        #endregion

        #region description in design and code

        /// <summary>Gets or sets the text of the field.</summary>
        /// <value>Field text or script expression if <see cref="Calculated"/> is true. Default value is null (Nothing in Visual Basic).</value>
        [C1Category("Data")]
        [DefaultValue(null)]
        [Editor(typeof(TextFieldEditor), typeof(UITypeEditor))]
        public string Text
        {
            get
            {
                return _text;
            }
            // UpdateExpression runs before the change notification, so _expr, _lastValue and
            // _isDirty already match the new text when listeners react.
            set
            {
                if (_text == value)
                    return;
                _text = value;
                UpdateExpression();
                OnPropertyChanged();
            }
        }

        /// <summary>Gets or sets whether the field text is a script expression to be evaluated.</summary>
        /// <value>True if the text is evaluated as an expression. Default value is false.</value>
        [C1Category("Data")]
        [DefaultValue(false)]
        public bool Calculated
        {
            get
            {
                return _calculated;
            }
            // Turning evaluation on or off changes how the same text is read, so the expression is
            // rebuilt in the same way as in the Text setter.
            set
            {
                if (_calculated != value)
                {
                    _calculated = value;
                    UpdateExpression();
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>Gets or sets the field value.</summary>
        /// <value>The calculated field value. Setting the value replaces the field text.</value>
        [Browsable(false)]
        public object Value
        {
            // Calculates lazily: the evaluation runs only when the field is dirty, so repeated
            // reads reuse the result.
            get
            {
                if (_isDirty)
                    Calculate();
                return _value;
            }
            // Stores the value's string form as the field text, which goes through
            // UpdateExpression. A calculated field therefore treats the assigned value as an
            // expression. The notification is raised even when the text did not change.
            set
            {
                Text = value.ToString();
                OnPropertyChanged();
            }
        }

        /// <summary>Gets or sets whether the field is hidden when its value is the same as the previous one.</summary>
        /// <value>True to hide duplicate values. Default value is false.</value>
        [C1Category("Data")]
        [DefaultValue(false)]
        public bool HideDuplicates
        {
            get
            {
                return _hideDuplicates;
            }
            set
            {
                if (_hideDuplicates != value)
                {
                    _hideDuplicates = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>Returns the field's format string.</summary>
        /// <value>Field's format string. Default value is null (Nothing in Visual Basic).</value>
        /// <remarks>The format string is applied to the value of calculated fields when the field is rendered.</remarks>
    	[C1Category("Appearance")]
	    [DefaultValue(null)]
	    [TypeConverter(typeof(FormatConverter))]
        public string Format
        {
            // Applied by Render to calculated fields only, through the script engine's Format.
            // Plain text fields ignore it.
            get
            {
                return _format;
            }
            set
            {
                if (_format != value)
                {
                    _format = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>Returns the text Align of the field.</summary>
        /// <value>One of the <see cref="FieldAlignEnum"/> values. Default value is FieldAlignEnum.General.</value>
    	[C1Category("Appearance")]
	    [DefaultValue(FieldAlignEnum.General)]
        [Editor(typeof(TextAlignEditor), typeof(UITypeEditor))]
        public FieldAlignEnum Align 
        {
            // Combines horizontal and vertical placement. CreateRichText uses only the horizontal
            // part, while the plain-text paths pass the whole value to GetTextProps.
            get
            {
                return _align;
            }
            set
            {
                if (_align != value)
                {
                    _align = value;
                    OnPropertyChanged();
                }
            }
        }


        /// <summary>Returns and sets whether to break long field's lines by the word boundaries.</summary>
        /// <value>True if text is wrapped into the field's outer borders. Default value is True.</value>
        [C1Category("Appearance")]
        [DefaultValue(true)]
        public bool WordWrap
        {
            // Passed to the text styles used for design drawing, measurement and rendering.
            get
            {
                return _wordWrap;
            }
            set
            {
                if (_wordWrap != value)
                {
                    _wordWrap = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>Returns and sets field text direction.</summary>
        /// <value>One of the <see cref="TextDirectionEnum"/> values. Default value is <see cref="TextDirectionEnum.Normal"/>.</value>
        [C1Category("Appearance")]
        [DefaultValue(TextDirectionEnum.Normal)]
        [Obsolete("Use TextAngle instead.")]
        public TextDirectionEnum TextDirection
        {
            // Exact float comparisons: only 90 reads as Up and only 270 as Down. Any other angle,
            // such as 45, reads as Normal.
            get
            {
                if (this._textAngle == 90.0f) return TextDirectionEnum.Up;
                return this._textAngle == 270.0f ? TextDirectionEnum.Down : TextDirectionEnum.Normal;
            }
            set
            {
                // Writes through TextAngle, so the usual change check and notification apply.
                // Normal and any unknown value reset the angle to 0.
                switch (value)
                {
                    case TextDirectionEnum.Up:
                        this.TextAngle = 90.0f;
                        break;
                    case TextDirectionEnum.Down:
                        this.TextAngle = 270.0f;
                        break;
                    default:
                        this.TextAngle = 0.0f;
                        break;
                }
            }
        }

        /// <summary>Gets or sets the angle of the field text.</summary>
        /// <value>Text angle value. Default value is 0 (zero).</value>
        [C1Category("Appearance")]
        [DefaultValue(0f)]
        public float TextAngle
        {
            get
            {
                return _textAngle;
            }
            // Any angle other than 0 makes Render output the text in one piece instead of
            // splitting it across pages.
            set
            {
                if (_textAngle != value)
                {
                    _textAngle = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>Gets or sets the percent of the font height to normal line spacing.</summary>
        /// <value>Percent to the font height of the font's normal line spacing. Default value is 100.</value>
        [C1Category("Appearance")]
        [DefaultValue(c_DefLineSpacing)]
        public double LineSpacing
        {
            get
            {
                return _lineSpacing;
            }
            // No range check is done. The value goes to every text style as a float percentage.
            set
            {
                if (_lineSpacing != value)
                {
                    _lineSpacing = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>Returns and sets the left offset between the field and its surrounding lines.</summary>
        /// <value>Left margin value (in twips). Default value is 0 (zero).</value>
        /// <remarks>Negative values are not allowed.</remarks>
        [C1Category("Layout")]
        [DefaultValue(0.0)]
        [TypeConverter(typeof(PageUnitConverter))]
        public double MarginLeft
        {
            get
            {
                return _marginLeft;
            }
            // The negative check comes before the equality check, so a negative value always
            // throws, even if it matches the stored one.
            set
            {
                if (value < 0)
                    throw new ArgumentException(C1.FenleVel.Localization.Strings.TalleRenStrings.MarginsCannotBeNegative);

                if (_marginLeft != value)
                {
                    _marginLeft = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>Returns and sets the top offset between the field and its surrounding lines.</summary>
        /// <value>Top margin value. Default value is 0 (zero).</value>
        /// <remarks>Negative values are not allowed.</remarks>
        [C1Category("Layout")]
        [DefaultValue(0.0)]
        [TypeConverter(typeof(PageUnitConverter))]
        public double MarginTop
        {
            get
            {
                return _marginTop;
            }
            set
            {
                // Same rule as MarginLeft: negative values always throw with the localized
                // message.
                if (value < 0)
                    throw new ArgumentException(C1.FenleVel.Localization.Strings.TalleRenStrings.MarginsCannotBeNegative);

                if (_marginTop != value)
                {
                    _marginTop = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>Returns and sets the right offset between the field and its surrounding lines.</summary>
        /// <value>Right margin value. Default value is 0 (zero).</value>
        /// <remarks>Negative values are not allowed.</remarks>
        [C1Category("Layout")]
        [DefaultValue(0.0)]
        [TypeConverter(typeof(PageUnitConverter))]
        public double MarginRight
        {
            get
            {
                return _marginRight;
            }
            set
            {
                // Same rule as MarginLeft: negative values always throw with the localized
                // message.
                if (value < 0)
                    throw new ArgumentException(C1.FenleVel.Localization.Strings.TalleRenStrings.MarginsCannotBeNegative);

                if (_marginRight != value)
                {
                    _marginRight = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>Returns and sets the bottom offset between the field and its surrounding lines.</summary>
        /// <value>Bottom margin value. Default value is 0 (zero).</value>
        /// <remarks>Negative values are not allowed.</remarks>
        [C1Category("Layout")]
        [DefaultValue(0.0)]
        [TypeConverter(typeof(PageUnitConverter))]
        public double MarginBottom
        {
            get
            {
                return _marginBottom;
            }
            set
            {
                // Same rule as MarginLeft: negative values always throw with the localized
                // message.
                if (value < 0)
                    throw new ArgumentException(C1.FenleVel.Localization.Strings.TalleRenStrings.MarginsCannotBeNegative);

                if (_marginBottom != value)
                {
                    _marginBottom = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>Returns and sets the type of the border to use when rendering the field.</summary>
        /// <value>Border type. Default value is BorderStyleEnum.Transparent.</value>
    	[C1Category("Border")]
	    [DefaultValue(BorderStyleEnum.Transparent)]
        public BorderStyleEnum BorderStyle 
        {
            get
            {
                return _borderStyle;
            }
            // Transparent turns off the border in both designer drawing and rendering, and also
            // stops the field from rendering as a shape (see IsRenderAsShape).
            set
            {
                if (_borderStyle != value)
                {
                    _borderStyle = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>Returns and sets the width of a line or border of the field.</summary>
        /// <value>The width of the <see cref="C1.TalleRen.Field"/> border, in twips. Default value is 0 (zero).</value>
        /// <remarks>Does not affect the size of the <see cref="Field"/>. Negative values are replaced with zero.</remarks>
    	[C1Category("Border")]
	    [C1Description("TalleRen.Field.LineWidth", "The width of the field's border or line, in twips.")]
	    [DefaultValue(0.0)]
        [TypeConverter(typeof(PageUnitConverter))]
        public double LineWidth
        {
            get
            {
                return _lineWidth;
            }
            // The equality check comes before the clamp. Assigning a negative width while the
            // stored width is not zero stores 0 and notifies.
            set
            {
                if (_lineWidth == value)
                    return;
                if (value < 0)
                    value = 0;
                _lineWidth = value;
                OnPropertyChanged();
            }
        }        

        /// <summary>Returns and sets the color of field border.</summary>
        /// <value>Color of the field border. Default value is Color.Black.</value>
        [C1Category("Border")]
        [DefaultValue(typeof(Color), "Black")]
	    public Color BorderColor
        {
            get
            {
                return _borderColor;
            }
            set
            {
                // Used for both the border pen and the shape line colour. An empty colour gives no
                // designer pen.
                if (_borderColor != value)
                {
                    _borderColor = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>Determines slant of the border or line.</summary>
        /// <value>One of the LineSlantEnum members. Default value is NoLine.</value>
        [C1Category("Border")]
        [DefaultValue(LineSlantEnum.NoLine)]
        [Obsolete("Use ShapeType, Shape properties instead")]
        public LineSlantEnum LineSlant
        {
            // Reports NoLine for any field whose shape is not a LineShape, including fields with
            // no shape at all.
            get
            {
                LineShape shape = _shape as LineShape;
                if (shape == null)
                    return LineSlantEnum.NoLine;
                return shape.LineSlant;
            }
            // A missing shape, or one of another type, is replaced by a new LineShape, so setting
            // a slant turns a rectangle-shaped field into a line. The shape is assigned directly,
            // not through the Shape setter.
            set
            {
                LineShape shape = _shape as LineShape;
                if (shape == null || shape.LineSlant != value)
                {
                    if (shape == null)
                    {
                        shape = new LineShape(this);
                        this._shape = shape;
                    }
                    shape.LineSlant = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>Returns field's back color.</summary>
        /// <value>System.Drawing.Color value. Default value is Color.Transparent.</value>
    	[C1Category("Appearance")]
        [DefaultValue(typeof(Color), "Transparent")]
        public Color BackColor
        {
            get
            {
                return _backColor;
            }
            set
            {
                // An empty back colour means no fill in the designer and is drawn as white in
                // exported barcode images (GetValidBackColor).
                if (_backColor != value)
                {
                    _backColor = value;
                    OnPropertyChanged();
                }
            }
        }


        /// <summary>Returns and sets the color of the text in given field.</summary>
        /// <value>Field's ForeColor value. Default value is Color.Black.</value>
        [C1Category("Appearance")]
        [DefaultValue(typeof(Color), "Black")]
        public Color ForeColor
        {
            get
            {
                return _foreColor;
            }
            set
            {
                // Barcodes, plain text and rich text all take their colour from here. The old
                // barcode renderer receives black as RGB(1,1,1).
                if (_foreColor != value)
                {
                    _foreColor = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>Returns and sets picture of the field.</summary>
        /// <value>An object the field's picture is created from. Default value is null (Nothing in Visual Basic).</value>
        /// <remarks>Field can display a picture instead of the text value.</remarks>
        [C1Category("Image")]
        [DefaultValue(null)]
        [Editor(typeof(PictureHolderEditor), typeof(UITypeEditor))]
        public Object Picture
        {
            get
            {
                return _pic;
            }
            // Wraps whatever is assigned, null included, in a new holder and always notifies.
            // After any assignment the getter returns a holder, never null.
            set
            {
                _pic = new PictureHolder(value);
                OnPropertyChanged();
            }
        }

        /// <summary>Determines where a picture is placed in the field, if Picture layout is used.</summary>
        /// <value>One of the <see cref="PictureAlignEnum"/> values. Default value is PictureAlignEnum.LeftTop.</value>
        [C1Category("Image")]
        [DefaultValue(PictureAlignEnum.LeftTop)]
        [Editor(typeof(PictureAlignEditor), typeof(UITypeEditor))]
        public PictureAlignEnum PictureAlign
        {
            get
            {
                return _picAlign;
            }
            // The scaling-style values (Stretch, Zoom, Tile, Clip) are stored as a PictureScale
            // change plus LeftTop alignment. Example: setting Zoom gives PictureScale Scale and
            // PictureAlign LeftTop. The PictureScale assignment raises its own notification before
            // this one.
            set
            {
                if (_picAlign != value)
                {
                    switch (value)
                    {
                        case PictureAlignEnum.Stretch:
                            this.PictureScale = PictureScaleEnum.Stretch;
                            _picAlign = PictureAlignEnum.LeftTop;
                            break;
                        case PictureAlignEnum.Zoom:
                            this.PictureScale = PictureScaleEnum.Scale;
                            _picAlign = PictureAlignEnum.LeftTop;
                            break;
                        case PictureAlignEnum.Tile:
                            this.PictureScale = PictureScaleEnum.Tile;
                            _picAlign = PictureAlignEnum.LeftTop;
                            break;
                        case PictureAlignEnum.Clip:
                            this.PictureScale = PictureScaleEnum.Clip;
                            _picAlign = PictureAlignEnum.LeftTop;
                            break;
                        default:
                            _picAlign = value;
                            break;
                    }
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>Determines sizing of the image, if Picture property is set.</summary>
        /// <value>One of the <see cref="PictureScaleEnum"/> values. Default value is PictureScaleEnum.Clip.</value>
        /// <remarks>PictureScaleEnum.Hide means that the picture image will not
        /// be rendered. However, the field size will still be calculated as if there was a picture (if CanGrow is
        /// true, for example).
        /// Other member values will influence scaling of the picture image, if one is specified.</remarks>
        [C1Category("Image")]
        [DefaultValue(PictureScaleEnum.Clip)]
        public PictureScaleEnum PictureScale
        {
            get
            {
                return _picScale;
            }
            // Hide keeps the field's size but leaves the image or barcode text unset in the render
            // objects.
            set
            {
                if (_picScale != value)
                {
                    _picScale = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>Specifies if the calculated field value is Boolean and should be displayed as a CheckBox.</summary>
        /// <value>One of the <see cref="CheckBoxEnum"/> values. Default value is CheckBoxEnum.NoCheckBox.</value>
        /// <remarks>The field value is converted to a number; non-zero values are shown as checked.</remarks>
    	[C1Category("Special")]
	    [DefaultValue(CheckBoxEnum.NoCheckBox)]
        public CheckBoxEnum CheckBox
        {
            get
            {
                return _checkBox;
            }
            // The old state is recorded before the assignment, so CheckFont can tell that a
            // checkbox was removed and restore the report font.
            set
            {
                if (_checkBox != value)
                {
                    bool wasCheck = _checkBox != CheckBoxEnum.NoCheckBox;
                    _checkBox = value;
                    CheckFont(wasCheck);
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>Determines if a field should display a running sum.</summary>
        /// <value>One of the <see cref="RunningSumEnum"/> values. Default value is RunningSumEnum.NoRunningSum.</value>
        [C1Category("Data")]
        [DefaultValue(RunningSumEnum.NoRunningSum)]
        public RunningSumEnum RunningSum
        {
            get
            {
                return _runningSum;
            }
            set
            {
                // Any value other than NoRunningSum makes Calculate add the previous value to the
                // new one.
                if (_runningSum != value)
                {
                    _runningSum = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>Forces creation of the new report page after the current field is processed.</summary>
        /// <value>Page break type. One of the <see cref="ForcePageBreakEnum"/> values. Default value id ForcePageBreakEnum.None.</value>
        /// <remarks>Page break can occur before or after a field or both before and after a field.</remarks>
    	[C1Category("Layout")]
	    [DefaultValue(ForcePageBreakEnum.None)]
        public ForcePageBreakEnum ForcePageBreak
        {
            get
            {
                return _forcePageBreak;
            }
            set
            {
                // Treated as bit flags: HandlePageBreakBefore checks the Before bit and
                // HandlePageBreakAfter the After bit, and each passes the whole value to the
                // layout.
                if (_forcePageBreak != value)
                {
                    _forcePageBreak = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>Returns and sets left offset of the field.</summary>
        /// <value>Left offset of the field in twips. Default value is 0 (zero).</value>
        [C1Category("Layout")]
        [DefaultValue(0.0)]
        [TypeConverter(typeof(PageUnitConverter))]
        public double Left
        {
            get
            {
                return _left;
            }
            set
            {   
                // Position in twips relative to the section. Render adds the section origin x to
                // it.
                if (_left != value)
                {
                    _left = value;
                    OnPropertyChanged();
                }        
            }
        }

        /// <summary>Returns and sets top offset of the field.</summary>
        /// <value>Top offset of the field in twips. Default value is 0 (zero).</value>
        [C1Category("Layout")]
        [DefaultValue(0.0)]
        [TypeConverter(typeof(PageUnitConverter))]
        public double Top
        {
            get
            {
                return _top;
            }
            set
            {   
                // Design top in twips. Layout uses the calculated _topCG instead, but
                // HandlePageBreakBefore still uses this value for the section remainder.
                if (_top != value)
                {
                    _top = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>Returns and sets the width of the field.</summary>
        /// <value>Field's width in twips. Default value is 0 (zero).</value>
        /// <remarks>Negative values are replaced with zero.</remarks>
        [C1Category("Layout")]
        [DefaultValue(0.0)]
        [TypeConverter(typeof(PageUnitConverter))]
        public double Width
        {
            get
            {
                return _width;
            }
            set
            {   
                // The equality check comes before the clamp, so a negative value stores 0 and
                // notifies.
                if (_width == value)
                    return;
                _width = Math.Max(0, value);
                OnPropertyChanged();
            }
        }

        /// <summary>Returns and sets the height of the field.</summary>
        /// <value>Field's height in twips. Default value is 0 (zero).</value>
        /// <remarks>Negative values are replaced with zero.</remarks>
        [C1Category("Layout")]
        [DefaultValue(0.0)]
        [TypeConverter(typeof(PageUnitConverter))]
        public double Height
        {
            get
            {
                return _height;
            }
            set
            {   
                // Besides the clamp, the calculated height is reset to the new design height so
                // RenderHeight agrees until layout recalculates it.
                if (_height == value)
                    return;
                _height = Math.Max(0, value);
                _heightCG = _height;
                OnPropertyChanged();
            }
        }

        /// <summary>Returns and sets whether field's size will increase if the field content grows.</summary>
        /// <value>True if size CanGrow. Default value is false.</value>
    	[C1Category("Layout")]
	    [DefaultValue(false)]
        public bool CanGrow
        {
            get
            {
                return _canGrow;
            }
            set
            {
                // Checked in GetHeightCG, RenderAsSubreport and RenderMultiPageTextInternal to let
                // the measured height exceed the design height.
                if (_canGrow != value)
                {
                    _canGrow = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>Returns and sets whether field's size will decrease if the field content shrinks.</summary>
        /// <value>True if size CanShrink.</value>
        [C1Category("Layout")]
        [DefaultValue(false)]
        public bool CanShrink
        {
            get
            {
                return _canShrink;
            }
            set
            {
                // Lets GetHeightCG return a smaller measured height, or 0 for an invisible field
                // or a hidden duplicate.
                if (_canShrink != value)
                {
                    _canShrink = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>Returns and sets whether to avoid page breaks within the field's text.</summary>
        /// <value>True if size KeepTogether.</value>
        [C1Category("Layout")]
        [DefaultValue(false)]
        public bool KeepTogether
        {
            get
            {
                return _keepTogether;
            }
            set
            {
                // Only HandlePageBreakBefore reads this, to move the whole field to the next page.
                // Render decides whether to split text from _mustKeepTogether alone.
                if (_keepTogether != value)
                {
                    _keepTogether = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>Determines how the field's position should change when the field's section grows or shrinks.</summary>
        /// <value>One of the <see cref="AnchorEnum"/> values. Default value is AnchorEnum.Top.</value>
        [C1Category("Layout")]
	    [DefaultValue(AnchorEnum.Top)]
        public AnchorEnum Anchor 
        {
            get
            {
                return _anchor;
            }
            set
            {
                // Stored and reported only; none of the code here reads it when placing the field.
                if (_anchor != value)
                {
                    _anchor = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>Field's font object.</summary>
        /// <value>A <see cref="FontHolder"/> object. Defaults to the font of the report.</value>
        [C1Category("Appearance")]
        public FontHolder Font 
        {
            // Built lazily from the report font and then owned by this field. With no owner report
            // and nothing assigned, the getter returns null.
            get
            {
                if (_font == null && _ownerReport != null)
                    _font = new FontHolder(this, _ownerReport.Font._font);
                return _font;
            }
            set
            {
                // Copies the given holder's font into a new holder owned by this field, so two
                // fields never share one holder. Null resets to the report font. CheckFont is not
                // called here.
                if (value != null)
                    _font = new FontHolder(this, value._font);
                else if (_ownerReport != null)
                    _font = new FontHolder(this, _ownerReport.Font._font);
                OnPropertyChanged();
            }
        }

        /// <summary>Determines the Z-order of the Field, which determines the order they are drawn in the report.</summary>
        /// <value>Integer value that represents field's z-order. Default value is 0 (zero).</value>
        [DefaultValue(0)]
        [Browsable(false)]
        public int ZOrder
        {
            get
            {
                return _zOrder;
            }
            // Notifies first and then re-sorts the owner report's field list so drawing order
            // follows the new value.
            set
            {
                if (_zOrder != value)
                {
                    _zOrder = value;
                    OnPropertyChanged();
                    if (_ownerReport != null)
                        _ownerReport.SortFields(false);
                }
            }
        }

        #endregion

        #region description in code

        /// <summary>Returns the top offset of the field as calculated during rendering.</summary>
        /// <value>Top offset of the field in twips. Default value is 0 (zero).</value>
        [DefaultValue(0.0)]
        [Browsable(false)]
        public double RenderTop
        {
            // Top offset worked out during layout, as opposed to the design-time Top.
            get
            {
                return this._topCG;
            }
        }

        /// <summary>Returns the height of the field.</summary>
        /// <value>Field's height in twips. Default value is 0 (zero).</value>
        [DefaultValue(0.0)]
        [Browsable(false)]
        public double RenderHeight
        {
            // Calculated height, which the Height setter resets to the design height.
            get
            {
                return this._heightCG;
            }
        }

        /// <summary>Returns and sets the bounds of the item as a RectangleF object.</summary>
        /// <value>RectangleF object (with the aggregated <see cref="Left"/>, <see cref="Top"/>, <see cref="Width"/> and <see cref="Height"/> values. 
        ///   All values are in twips. The default values are 0, 0, 0, 0.</value>
        [C1Category("Layout")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [ComVisible(false)]
        public RectangleF Bounds 
        {
            get
            {
                return new RectangleF((float)Left, (float)Top, (float)Width, (float)Height);
            }
            // Goes through the four property setters, so each can notify and Width and Height
            // clamp negatives to zero. The getter's float casts can lose precision for very large
            // twip values.
            set
            {
                Left = value.X;
                Top = value.Y;
                Width = value.Width;
                Height = value.Height;
            }
        }

        /// <summary>Returns and sets the size of the item as a SizeF object.</summary>
        /// <value>Size of the item as a SizeF object. Width and Height values are in twips.</value>
        [C1Category("Layout")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SizeF Size 
        {
            get
            {
                return new SizeF((float)Width, (float)Height);
            }
            // Goes through the Width and Height setters, so negative values become zero.
            set
            {
                Width = value.Width;
                Height = value.Height;
            }
        }

        /// <summary>Returns and sets the location of the item as a PointF object.</summary>
        /// <value>Location of the item as a PointF object. Left and Top values are in twips.</value>
        [C1Category("Layout")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PointF Location 
        {
            get
            {
                return new PointF((float)Left, (float)Top);
            }
            // Goes through the Left and Top setters, each of which notifies only on change.
            set
            {
                Left = value.X;
                Top = value.Y;
            }
        }

        #endregion

        #region Bi-di support

        /// <summary>Gets or sets a value indicating whether control's elements are aligned to support 
        /// locales using right-to-left fonts.</summary>
        /// <value>True (right-to-left), False (left-to-right) or null, in which case the value is taken from the report. Default value is null.</value>
        [C1Category("Appearance")]
        [TypeConverter(typeof(RightToLeftConverter))]
        public bool? RightToLeft
        {
            get
            {
                return this._rightToLeft;
            }
            set
            {
                // A null state and an explicit false count as different: for null to false, both
                // defaults are false but HasValue differs, so the assignment is stored and
                // notifies.
                bool? oldValue = this._rightToLeft;
                bool? newValue = value;
                if (oldValue.GetValueOrDefault() == newValue.GetValueOrDefault() && oldValue.HasValue == newValue.HasValue)
                    return;
                this._rightToLeft = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>Returns the actual text direction of the Report field.</summary>
        /// <value>True if actual field's RightToLeft value is right to left; otherwise false.</value>
        [Browsable(false)]
        public bool ActualRightToLeft
        {
            // Fallback order: the field's own value, then the owner report's resolved direction,
            // then the static default when the field has no owner.
            get
            {
                if (this._rightToLeft.HasValue)
                    return this._rightToLeft.Value;
                if (this._ownerReport != null)
                    return this._ownerReport.ActualRightToLeft;
                else
                    return TalleRen.DefaultRightToLeft;
            }
        }
        #endregion

        /// <summary>Gets or sets an URL to navigate when user clicks on the field.</summary>
        /// <value>Target URL. Default value is an empty string.</value>
        /// <remarks>
        /// The value is evaluated as a script expression; if the result is a string, it is used as the link.
        /// </remarks>
        [C1Category("Special")]
        [DefaultValue("")]
        public string LinkTarget
        {
            get { return _linkTarget; }
            // Marks the field dirty so the next LinkValue, Value or Render call evaluates the new
            // target.
            set
            {
                if (_linkTarget != value)
                {
                    _linkTarget = value;
                    _isDirty = true;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>Gets subreport associated with this field.</summary>
        /// <value>A <see cref="TalleRen"/> value that represents the nested report.</value>
        [C1Category("Special")]
        [DefaultValue(null)]
        [TypeConverter(typeof(SubreportFieldConverter))]
        public TalleRen Subreport
        {
            get { return _subreport; }
            set
            {
                // Only replaces the reference. Filtering, layout and rendering of the nested
                // report happen in RenderAsSubreport.
                if (_subreport != value)
                {
                    _subreport = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>Gets the evaluated value of the <see cref="LinkTarget"/> property.</summary>
        [Browsable(false)]
        public string LinkValue
        {
            // Calculates lazily, like Value. The link value is whatever Calculate derived from
            // LinkTarget.
            get
            {
                if (_isDirty)
                    Calculate();
                return _linkValue;
            }
        }

        /// <summary>Supported for backward compatibility. Use the <see cref="BackColor"/> property instead.</summary>
        [Obsolete("This property is obsolete. Set the BackColor property to Color.Transparent instead.", false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DefaultValue(BackStyleEnum.Transparent)]
        public BackStyleEnum BackStyle
        {
            // Any non-transparent colour, including white, reads as Opaque.
            get
            {
                if (!Utils.IsColorTransparent(BackColor))
                    return BackStyleEnum.Opaque;
                return BackStyleEnum.Transparent;
            }
            set
            {
                // Opaque only replaces a transparent colour with white and keeps an existing
                // colour. Any other enum value does nothing.
                switch (value)
                {
                    case BackStyleEnum.Transparent:
                        BackColor = Utils.TransparentColor;
                        break;
                    case BackStyleEnum.Opaque:
                        if (Utils.IsColorTransparent(BackColor))
                            BackColor = Utils.WhiteColor;
                        break;
                }
            }
        }

        /// <summary>Indicates that this field is locked, and cannot be edited in the Designer.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DefaultValue(false)]
        public bool Locked
        {
            // Plain storage with no change notification.
            get { return _locked; }
            set { _locked = value; }
        }

        /// <summary>Gets or sets the type of the barcode to display in the field.</summary>
        /// <remarks>If the property is not BarCodeEnum.None, the <see cref="RTF"/> property is ignored, and the Text content is rendered
        /// as a barcode in the current field.</remarks>
        /// <value>One of the <see cref="C1.TalleRen.BarCodeEnum"/> values. Default value is BarCodeEnum.None.</value>
    	[C1Category("Special")]
	    [DefaultValue(BarCodeEnum.None)]
        [RefreshProperties(RefreshProperties.All)]
	    [TypeConverter(typeof(SortedEnumConverter))]
        public BarCodeEnum BarCode 
        {
            get
            {
                return _barCode;
            }
            set
            {
                // Any value other than None makes both DrawField and Render treat non-null text as
                // barcode data, ahead of pictures and plain text.
                if (_barCode != value)
                {
                    _barCode = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>Gets BarcodeOptions object which allows to define additional options for barcode rendering.</summary>
        /// <value>A <see cref="C1.FenleVel.BarcodeOptions"/> object which allows to define additional options for barcode rendering.</value>
        [C1Category("Special")]
        [C1Description("Field.BarcodeOptions", "Gets BarcodeOptions object which allows to define additional options for barcode rendering.")]
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public C1.FenleVel.BarcodeOptions BarcodeOptions
        {
            // Created only on first access while a barcode type is set, so with BarCode None and
            // no earlier access this returns null. Notify is set to this field so option edits
            // reach ChangeValue.
            get
            {
                if (this._barcodeOptions == null && this.BarCode != BarCodeEnum.None)
                {
                    this._barcodeOptions = new C1.FenleVel.BarcodeOptions();
                    this._barcodeOptions.Notify = this;
                }
                return this._barcodeOptions;
            }
        }

        /// <summary>
        /// Designer serialization hook: the options are written only when they exist and report
        /// something worth saving.
        /// </summary>
        [Obfuscation(Exclude = true), DoNotObfuscate]
        private bool ShouldSerializeBarcodeOptions()
        {
            return this._barcodeOptions != null && this._barcodeOptions.ShouldSerialize();
        }

        /// <summary>
        /// Designer reset hook: it resets the existing options object instead of replacing it, so
        /// its Notify link stays.
        /// </summary>
        [Obfuscation(Exclude = true), DoNotObfuscate]
        private void ResetBarcodeOptions()
        {
            if (this._barcodeOptions != null)
                this._barcodeOptions.Reset();
        }

        /// <summary>Determines whether the field text is treated as RTF.</summary>
        /// <value>Boolean value. Default value is false.</value>
        /// <remarks>If <see cref="RTF"/> is true, the <see cref="Text"/> is rendered as rich text.</remarks>
        [C1Category("Special")]
        [DefaultValue(false)]
        public bool RTF
        {
            get
            {
                return this._rtf;
            }
            set
            {
                // Ignored when a barcode type is set, because barcode drawing comes first in both
                // the designer and the render paths.
                if (this._rtf != value)
                {
                    this._rtf = value;
                    OnPropertyChanged();
                }
            }
        }

        #endregion

        #region IFontOwner implementation

        #region private

        /// <summary>Report Field has is some custom Font.</summary>
        /// <returns>True if the report field has some specified font. False if the report font is not specified or contains the default one.</returns>
        /// <remarks>Run-time only.</remarks>
        internal bool HasCustomFont
        {
            // Compares the string forms of the field's font and the report's font. A font that was
            // never created counts as not custom.
            get
            {
                return _font != null && _font.ToString() != _ownerReport.Font.ToString();
            }
        }

        #endregion

        #endregion

        #region internal features

        /// <summary>Purge all the cached performance structures used by this field.</summary>
        internal void Cleanup()
        {
            // Dropping the cache reference is all that is needed here; the cache is rebuilt
            // through the interface property when it is next used.
            _lengthCache = null;
        }

        /// <summary>Calculate field value according to script expressions and running sums.</summary>
        internal void Calculate()
        {            
            // The flag is cleared before evaluating, so if the script reads this field's Value
            // during evaluation, the getter returns the previous value instead of calling
            // Calculate again.
            _isDirty = false;

            // process dynamic link
            if (!string.IsNullOrEmpty(_linkTarget))
            {
                // The raw target is the default link. It is replaced only when the script
                // evaluates to a string, so other result types leave the literal text.
                _linkValue = _linkTarget;
                object o = _ownerReport._script.Evaluate(_linkTarget);
                if (o is string)
                    _linkValue = (string)o;
            }

            // process dynamic image
            if (_pic != null && !string.IsNullOrEmpty(_pic.FieldName))
            {
                // A picture bound to a field name is reloaded from the script result on each
                // calculation.
                object o = _ownerReport._script.Evaluate(_pic.FieldName);
                _pic.Load(o);
            }

            // Only calculated, non-empty text with an owner report is evaluated, using the
            // prepared _expr. Otherwise the value is the raw text, which may be null.
            _value = _calculated && _text != null && _text.Length > 0 && _ownerReport != null ? _ownerReport._script.Evaluate(_expr) : _text;
            // Adds the previous value, with null treated as 0, using current-culture conversion.
            // Example: value "12.5" and previous 30 give 42.5. If either side cannot be converted,
            // the error is swallowed and _value keeps the evaluated result.
            if (_runningSum != RunningSumEnum.NoRunningSum)
            {
                try
                {
                    CultureInfo culture = CultureInfo.CurrentCulture;
                    if (_lastValue == null)
                        _lastValue = 0.0;
                    _value = Convert.ToDouble(_value, culture) + Convert.ToDouble(_lastValue, culture);
                }
                catch
                {
                }
            }

            _isDirty = false;
        }

        /// <summary>Rebuilds the script expression from the field text.</summary>
        internal void UpdateExpression()
        {
            // Any change to text or the Calculated flag restarts running sums and duplicate
            // checks.
            _lastValue = null;
            // Non-calculated or empty text is used as it is. _isDirty is left unchanged in this
            // case.
            if (!_calculated || _text == null || _text.Length == 0)
            {
                _expr = _text;
                _value = _text;
                return;
            }

            // Example: text " = Sum(x) " becomes "Sum(x)" once the leading equals sign and the
            // spaces are removed.
            _expr = _text.Trim();
            if (_expr.Length > 0 && _expr[0] == '=')
                _expr = _expr.Substring(1).Trim();
            // Rewrites count followed by spaces, an opening parenthesis, spaces and an asterisk
            // into count(1, case-insensitively. Example: "Count( * )" becomes "count(1 )". The
            // cheap IndexOf checks skip the regex for most expressions.
            if (_expr.IndexOf('*') > -1 && _expr.ToLower().IndexOf("count") > -1)
                _expr = Regex.Replace(_expr, "count\\s*\\(\\s*\\*", "count(1", RegexOptions.IgnoreCase);
            // Only calculated text sets the dirty flag, so the next Value read or Render evaluates
            // the new expression.
            _isDirty = true;
        }

        /// <summary>Gets the vertical gap between this field and the nearest field above it in the same section.</summary>
        internal double GetGrowShrinkSpacing(bool useCG)
        {
            // Returns the smallest vertical gap between this field and the fields in the same
            // section that end at or above its top. It returns 0 when the field has no owner or no
            // such field exists.
            if (_ownerReport == null)
                return 0;

            bool found = false;
            double spacing = 0;
            bool checkOverlap = _ownerReport.GrowShrinkMode == GrowShrinkModeEnum.TalleRen;
            for (int i = 0; i < _ownerReport._fields.Count; i++)
            {
                Field f = (Field)_ownerReport._fields[i];
                // A field counts only if its design bottom (top plus height) is not below this
                // field's design top.
                if (f._section != _section || f == this || f._top + f._height > _top)
                    continue;
                if (_ownerReport.CompatibilityOptions.IgnoreInvisibleFieldsInGrowShrinkSections && !f.Visible)
                    continue;
                // In the TalleRen grow/shrink mode only fields that overlap this one horizontally
                // count. Fields that merely touch at an edge are skipped.
                if (checkOverlap && (f._left + f._width <= _left || f._left >= _left + _width))
                    continue;

                // An invisible field counts as zero height in the calculated gap. Example: this
                // top 1000, field A at 200 height 300 gives 500, field B at 600 height 300 gives
                // 100, so 100 is returned.
                double fieldHeight = f._visible ? f._heightCG : 0;
                double gap = useCG ? _topCG - (f._topCG + fieldHeight) : _top - (f._top + f._height);
                if (!found || gap < spacing)
                {
                    spacing = gap;
                    found = true;
                }
            }
            return spacing;
        }

        /// <summary>Gets the height of the field after grow/shrink calculation.</summary>
        internal double GetHeightCG()
        {
            // Rules in order: a fixed-size field keeps its design height, an invisible shrinkable
            // field becomes 0, a hidden duplicate becomes 0 or its design height, and a rendered
            // subreport height wins. Only then is the content measured.
            if (!_canGrow && !_canShrink)
                return _height;
            if (!_visible && _canShrink)
                return 0;
            if (_hideDuplicates && _lastValue != null && _value != null && _lastValue.ToString() == _value.ToString())
                return _canShrink ? 0 : _height;
            if (_heightSR > 0)
                return _heightSR;

            // Render in measure mode returns Measure's result without drawing. Example: CanGrow
            // only, design 500, measured 800 gives 800, while measured 300 gives 500.
            double measured = Render(null, 0, 0, true);
            if (_canShrink && measured < _height)
                return measured;
            if (_canGrow && measured > _height)
                return measured;
            return _height;
        }

        /// <summary>Starts a new page before the field if needed.</summary>
        internal bool HandlePageBreakBefore(double y)
        {
            // Decides whether a page break goes before the field and, if so, starts the new page.
            // It returns true when a new page was started.
            if (_ownerReport == null)
                return false;

            Layout layout = _ownerReport.GetLayout();
            // The pending break inherited from the layout is used with the 512 bit removed.
            // HandlePageBreakAfter adds that same bit when it forces a break.
            int pageBreak = layout._pendingPageBreak & ~512;
            if ((_forcePageBreak & ForcePageBreakEnum.Before) != 0)
                pageBreak |= (int)_forcePageBreak;

            if (pageBreak == 0)
            {
                // Pictures, barcodes and checkboxes are never split, so they behave as
                // keep-together fields here whatever KeepTogether says.
                bool keepTogether = _mustKeepTogether || _keepTogether;
                if (_pic != null && _pic.Image != null)
                    keepTogether = true;
                if (this.BarCode != BarCodeEnum.None)
                    keepTogether = true;
                if (_checkBox != CheckBoxEnum.NoCheckBox)
                    keepTogether = true;

                // The page-top check stops a break for a field that already starts at the top of
                // the page, which would otherwise break again on every new page.
                if (keepTogether && y + _topCG > layout._pageTop)
                {
                    double pageBottom = layout._currY + layout.GetSpaceLeft();
                    if (y + _topCG + _heightCG > pageBottom)
                    {
                        // The space the field gives up on this page is added to the section's
                        // remainder, and bit 1 requests the new page.
                        _ownerReport.Sections[_section]._remainder += pageBottom - y - Top;
                        pageBreak |= 1;
                    }
                }
            }

            if (pageBreak == 0)
                return false;
            layout.NewPage(pageBreak);
            return true;
        }

        /// <summary>Starts a new page after the field if requested.</summary>
        internal void HandlePageBreakAfter()
        {
            // Only the After bit is checked. The whole flag value, plus the 512 bit, goes to
            // NewPage so HandlePageBreakBefore will not act on this break again.
            if (_ownerReport == null)
                return;

            Layout layout = _ownerReport.GetLayout();
            if ((_forcePageBreak & ForcePageBreakEnum.After) != 0)
                layout.NewPage((int)_forcePageBreak | 512);
        }

        /// <summary>
        /// A field renders as a shape only when its border is visible, a shape type is set, and,
        /// for lines, a slant is chosen. A LineShape with NoLine falls back to normal content
        /// rendering.
        /// </summary>
        internal bool IsRenderAsShape()
        {
            if (BorderStyle == BorderStyleEnum.Transparent)
                return false;
            if (this.ShapeType == ShapeType.None)
                return false;
            LineShape line = _shape as LineShape;
            if (line != null && line.LineSlant == LineSlantEnum.NoLine)
                return false;
            return true;
        }

        #endregion

        #region Rendering

        /// <summary>
        /// Margins in twips for render-time layout. A visible border adds half the effective line
        /// width on every side. Example: zero margins and a 30-twip border give 15 on each side.
        /// </summary>
        private void GetMargins(Layout layout, out double left, out double top, out double right, out double bottom)
        {
            left = _marginLeft;
            top = _marginTop;
            right = _marginRight;
            bottom = _marginBottom;
            if (_borderStyle != BorderStyleEnum.Transparent)
            {
                double lineWidth = GetLineWidthTw(layout);
                left += lineWidth / 2;
                top += lineWidth / 2;
                right += lineWidth / 2;
                bottom += lineWidth / 2;
            }
        }

        /// <summary>
        /// At least one pixel at the document's creation DPI. Example: at 96 DPI one pixel is 15
        /// twips, so a LineWidth of 0 becomes 15.
        /// </summary>
        private double GetLineWidthTw(Layout layout)
        {
            return Math.Max(_lineWidth, Utils.ConvertUnits(1d, UnitTypeEnum.Pixel, UnitTypeEnum.Twip, layout._doc.CreationDpi, 0f));
        }

        /// <summary>
        /// Returns the content's natural size in twips, margins included, for GetHeightCG to
        /// compare with the design height. Shapes measure as 0, so a shrinkable shape field shrinks
        /// to zero height.
        /// </summary>
        private double Measure(Layout layout, string str, Image image, BarCodeEnum barCode, ShapeBase shape)
        {
            if (shape != null)
                return 0;

            double left, top, right, bottom;
            GetMargins(layout, out left, out top, out right, out bottom);

            if (barCode != BarCodeEnum.None && str != null)
            {
                if (!_ownerReport.CompatibilityOptions.UseCompatibleBarcode)
                {
                    try
                    {
                        // The new barcode engine gives a size in pixels of the report's creation
                        // graphics. Example: 96 pixels at 96 DPI gives 1440 twips plus the top and
                        // bottom margins. Any exception falls back to the design height.
                        Graphics g = ParentReport.CreationGraphics;
                        C1.FenleVel.BarCode.BarcodeExRenderer renderer = new C1.FenleVel.BarCode.BarcodeExRenderer(this, g);
                        C1.Win.Interop.Size size = renderer.GetSize(str);
                        return size.Height * 1440d / g.DpiY + top + bottom;
                    }
                    catch
                    {
                        return _height;
                    }
                }

                SizeF barCodeSize;
                // The old renderer's measured height is converted as if it were at 300 DPI: 300
                // units give 1440 twips. A failed measurement gives 0.
                if (GetBarCodeRenderer(str).Measure(out barCodeSize))
                    return barCodeSize.Height * 1440d / 300d + top + bottom;
                return 0;
            }

            if (image != null)
            {
                Metafile metafile = image as Metafile;
                // A metafile's own size in twips is returned without adding margins. A raster
                // image uses its vertical DPI: 200 pixels at 96 DPI give 3000 twips plus margins.
                // A zero resolution gives 0.
                if (metafile != null)
                    return GraphicsUtils.GetMetafileSize(metafile, UnitTypeEnum.Twip, 0f, 0f).Height;
                if (image.VerticalResolution > 0f)
                    return image.Height * 1440d / image.VerticalResolution + top + bottom;
                return 0;
            }

            if (string.IsNullOrEmpty(str))
                return 0;

            // Rich text is measured with the field width minus horizontal margins and no height
            // limit, which is what the -1 height means here.
            if (_rtf)
            {
                C1RichText.MeasureInfo info;
                using (C1RichText richText = CreateRichText(str))
                    info = richText.Measure(layout._doc.CreationGraphics, new RectangleD(0, 0, _width - left - right, -1), UnitTypeEnum.Twip, 0, -1);
                return info.BoundsRect.Height + top + bottom;
            }

            using (C1.FenleVel.Util.C1TextBase c1Text = CreateC1TextForMeasure(layout._doc, str, 0))
            {
                // With the Vertical line direction, the width is fixed and the fitted height
                // returned. Otherwise, as with rotated text, the height is fixed and the fitted
                // width is returned, and GetHeightCG still compares that figure with the design
                // height.
                if (c1Text.LinesDirection == C1.FenleVel.Util.C1TextBase.LinesDirectionEnum.Vertical)
                {
                    c1Text.Measure(layout._doc, _width - left - right, 0, false, true);
                    return c1Text.FittedHeight + top + bottom;
                }
                c1Text.Measure(layout._doc, 0, _height - top - bottom, true, false);
                return c1Text.FittedWidth + left + right;
            }
        }

        /// <summary>
        /// Renders the nested report inside the current layout at the field's position and then
        /// restores the layout state. In measure mode it returns the design height without
        /// rendering; the real height comes back later through _heightSR.
        /// </summary>
        private double RenderAsSubreport(double x, double y, bool measure)
        {
            if (measure)
                return _height;

            // The filter is saved before the link filter is added and restored at the end, so each
            // master row starts from the subreport's own filter.
            string filterCache = _subreport.DataSource.Filter;
            UpdateSubreportFilter();
            _subreport._ownerReport = _ownerReport;
            _subreport._ownerRightToLeft = ActualRightToLeft;

            // save the layout state
            Layout layout = _subreport.GetLayout();
            // Layout values that the nested render changes. All are restored below so the parent
            // report continues where it left off.
            int startPage = layout._currPage;
            int startCol = layout._currCol;
            double marginLeft = layout._marginLeft;
            // Only the top-level report records its left margin, so nested subreports restore to
            // the outermost report's margin.
            if (!_ownerReport.IsSubreport())
                _ownerReport._leftMarginBeforeSubreport = marginLeft;
            double width = layout._width;
            double currY = layout._currY;
            int columns = layout._columns;
            ColumnLayoutEnum columnLayout = layout._columnLayout;
            SectionTypeEnum currSection = layout._currSection;
            SectionTypeEnum nextSection = layout._nextSection;
            bool inHeaderFooter = layout._currSection == SectionTypeEnum.Header || layout._currSection == SectionTypeEnum.Footer
                || layout._currSection == SectionTypeEnum.PageHeader || layout._currSection == SectionTypeEnum.PageFooter;

            // In single-column layouts and in header/footer sections, the nested report takes its
            // own width and column count and starts at the field's left edge. The margin is
            // recorded per subreport, first entry wins. In a multi-column parent the layout is
            // only forced to Down.
            if (layout.Columns == 1 || inHeaderFooter)
            {
                layout.Width = _subreport.Layout._width;
                layout._marginLeft = x + _left;
                if (layout._marginsLeft == null)
                    layout._marginsLeft = new Dictionary<TalleRen, double>();
                if (!layout._marginsLeft.ContainsKey(_subreport))
                    layout._marginsLeft.Add(_subreport, layout._marginLeft);
                layout.Columns = _subreport.Layout.Columns;
                if (_subreport.Layout.Columns > 1)
                    layout.ColumnLayout = ColumnLayoutEnum.Across;
            }
            else
            {
                layout._columnLayout = ColumnLayoutEnum.Down;
            }

            layout._currY = y + _topCG;
            layout._currX = x + _left;
            // Without CanGrow the field's design bottom limits the nested report. Render then
            // cancels the subreport when an inner field would cross that line.
            layout._bottomSR = _canGrow ? 0 : layout._currY + _height;
            _subreport.RenderReport();

            // Rendering that ends on a different page, or in a different column of a multi-column
            // layout, counts as not the same page. Then no border is drawn and the page-break
            // bottom is raised instead.
            bool samePage = layout._currPage == startPage;
            // In multi-column layouts, ending in another column also counts as not the same page,
            // so no border is drawn.
            if (columns > 1 && layout._currCol != startCol)
                samePage = false;

            _heightSR = _height;
            if (_canGrow || _canShrink)
            {
                // A negative result means the nested report ended higher on a later page, so whole
                // page bodies are added. Example: start 9000, end 2000, body 10000 gives -7000 +
                // 10000 = 3000.
                double renderedHeight = layout._currY - (y + _topCG);
                if (renderedHeight < 0)
                {
                    double pageBodyHeight = layout._pageHeight - layout._marginTop - layout._marginBottom;
                    while (renderedHeight < 0)
                        renderedHeight += pageBodyHeight;
                }
                if (_canGrow && renderedHeight > _height)
                    _heightSR = renderedHeight;
                if (_canShrink && renderedHeight < _height)
                    _heightSR = renderedHeight;
            }

            // border around the subreport
            if (samePage && _borderStyle != BorderStyleEnum.Transparent)
            {
                double lineWidth = GetLineWidthTw(layout);
                RectangleD bounds = new RectangleD(x + _left, y + _topCG, _width, _heightSR);
                bounds.Inflate(lineWidth / 2, lineWidth / 2);
                RenderEmpty renderEmpty = new RenderEmpty(layout._doc);
                renderEmpty.SplitHorzBehavior = SplitBehaviorEnum.Never;
                renderEmpty.SplitVertBehavior = SplitBehaviorEnum.Never;
                RenderEmptyFragment fragment = (RenderEmptyFragment)renderEmpty.InternalBuildFragment();
                Layout.PaddingBorderProps paddingBorder;
                FillPaddingBorder(lineWidth, fragment, out paddingBorder);
                paddingBorder.BorderWidthTw = lineWidth;
                layout._styleCache.SetStyle((RenderObject)renderEmpty, this, paddingBorder);
                layout.RenderDirect(this, renderEmpty, fragment, bounds);
            }

            // A grown or shrunk subreport changes the section, so the section is recalculated with
            // the new height.
            if (_canGrow || _canShrink)
            {
                if (_heightSR != _height)
                    _ownerReport.Sections[_section].Calculate(true);
            }
            if (!samePage)
                layout._pageBrkBottom = Math.Max(layout._currY, layout._pageBrkBottom);

            // restore the layout state
            layout._width = width;
            if (!_ownerReport.IsSubreport())
                marginLeft = _ownerReport._leftMarginBeforeSubreport;
            layout._marginLeft = marginLeft;
            layout._currX = marginLeft + (layout._currCol - 1) * width;
            layout._currSection = currSection;
            layout._nextSection = nextSection;
            layout._bottomSR = 0;
            if (layout._columns != columns)
            {
                layout._columns = columns;
                layout._columnLayout = columnLayout;
                layout._currCol = 1;
                layout._currX = marginLeft;
                layout._currY = currY;
            }
            if (layout._columnLayout != columnLayout)
                layout._columnLayout = columnLayout;

            // Restores the subreport filter, passes a cancel of the owner report on to the
            // subreport, and removes the margin entry registered for this subreport.
            _subreport.DataSource.Filter = filterCache;
            if (_ownerReport.Cancel)
                _subreport.Cancel = true;
            if (layout._marginsLeft != null)
                layout._marginsLeft.Remove(_subreport);
            // Always the design height. The actual rendered height stays in _heightSR for
            // GetHeightCG.
            return _height;
        }

        /// <summary>
        /// Forces Calculated to true, a lasting change to this field, so its text is evaluated as
        /// the subreport filter. The result is added to the subreport's existing filter with And.
        /// Example: "Region = 'W'" and "CustID = 5" give "Region = 'W' And CustID = 5".
        /// </summary>
        private void UpdateSubreportFilter()
        {
            _calculated = true;
            UpdateExpression();
            Calculate();

            string filter = _value as string;
            if (filter != null && filter.Length > 0)
            {
                // When the master data source is at EOF, a filter that matches no rows is used so
                // the subreport shows nothing.
                if (_ownerReport._dataSource.EOF())
                    filter = "0 = 1";
                DataSource ds = _subreport.DataSource;
                string currentFilter = ds.Filter;
                if (currentFilter != null && currentFilter.Length > 0)
                    ds.Filter = string.Format("{0} And {1}", currentFilter, filter);
                else
                    ds.Filter = filter;
            }
        }

        /// <summary>
        /// Exporters that do not render through images get real RTF reduced to its plain text,
        /// which is then split and rendered as plain text.
        /// </summary>
        private double RenderMultiPageText(RectangleD bounds, string str, ExportFilter export)
        {
            bool rtf = _rtf;
            if (export != null && !export.UsesImages() && _rtf && str.StartsWith("{\\rtf1"))
            {
                using (C1RichText richText = new C1RichText())
                {
                    richText.SetFont((Font)Font);
                    richText.SetRtf(str);
                    str = richText.GetText();
                    rtf = false;
                }
            }
            return RenderMultiPageTextInternal(bounds, str, rtf, export);
        }

        /// <summary>
        /// Measures how much text from startIndex fits into maxWidth by maxHeight, or into
        /// unlimited height when autoHeight is set. The results include the offsets. Rich text
        /// always reports a maximum line height of 1.
        /// </summary>
        private void MeasureText(Layout layout, bool rtf, string str, int startIndex, double maxWidth, double maxHeight, bool autoHeight,
            double leftOffset, double topOffset, double rightOffset, double bottomOffset,
            out double fittedHeight, out int fittedCharCount, out double maxLineHeight)
        {
            if (rtf)
            {
                using (C1RichText richText = new C1RichText())
                {
                    richText.SetFont((Font)Font);
                    richText.SetRtf(str);
                    double width = maxWidth - leftOffset - rightOffset;
                    if (autoHeight)
                    {
                        C1RichText.MeasureInfo info = richText.Measure(layout._doc.CreationGraphics, new RectangleD(0, 0, width, -1), UnitTypeEnum.Twip, startIndex, -1);
                        fittedHeight = info.BoundsRect.Height + topOffset + bottomOffset;
                        fittedCharCount = info.FittedCharsCount;
                        maxLineHeight = 1;
                        return;
                    }

                    double height = Math.Max(0, maxHeight - topOffset - bottomOffset);
                    fittedHeight = topOffset + bottomOffset;
                    fittedCharCount = 0;
                    maxLineHeight = 1;
                    // Rich text has no direct fitted-height call here, so the height limit is
                    // reduced 30 twips at a time. The loop stops once the measured height fits or
                    // overshoots by less than 15 twips. Example: limit 1000 and measured 1040 is
                    // an overshoot of 40, so 970 is tried next.
                    for (; height >= 0; height -= 30)
                    {
                        C1RichText.MeasureInfo info = richText.Measure(layout._doc.CreationGraphics, new RectangleD(0, 0, width, height), UnitTypeEnum.Twip, startIndex, -1);
                        fittedHeight = info.BoundsRect.Height + topOffset + bottomOffset;
                        fittedCharCount = info.FittedCharsCount;
                        maxLineHeight = 1;
                        if (height >= info.BoundsRect.Height || info.BoundsRect.Height - height < 15)
                            return;
                    }
                }
            }
            else
            {
                using (C1.FenleVel.Util.C1TextBase c1Text = CreateC1TextForMeasure(layout._doc, str, startIndex))
                {
                    // Plain text is measured in one call on a text object that holds only the
                    // characters from startIndex on.
                    c1Text.Measure(layout._doc, maxWidth - leftOffset - rightOffset, maxHeight - topOffset - bottomOffset, false, autoHeight);
                    fittedHeight = c1Text.FittedHeight + topOffset + bottomOffset;
                    fittedCharCount = c1Text.FittedCharCount;
                    maxLineHeight = c1Text.GetMaxLineHeight();
                }
            }
        }

        /// <summary>
        /// Renders text that may cross page bottoms, one page at a time, starting each page at the
        /// next character not yet placed. It returns the bottom of the last rendered part.
        /// </summary>
        private double RenderMultiPageTextInternal(RectangleD bounds, string str, bool rtf, ExportFilter export)
        {
            Layout layout = _ownerReport.GetLayout();
            double pageBottom = layout._currY + layout.GetSpaceLeft();
            // Page header and footer sections, and anything rendered while a page header or footer
            // is being drawn, are never split: the page bottom is set to infinity.
            if (_section == SectionTypeEnum.PageHeader || _section == SectionTypeEnum.PageFooter)
                pageBottom = double.MaxValue;
            if (layout._isRenderingPageHdrFtr)
                pageBottom = double.MaxValue;

            double marginLeft, marginTop, marginRight, marginBottom;
            GetMargins(layout, out marginLeft, out marginTop, out marginRight, out marginBottom);
            int firstChar = 0;
            bool firstPage = true;
            Section section = _ownerReport.Sections[_section];
            double lineWidth = GetLineWidthTw(layout);

            while (true)
            {
                // The rest fits. It is measured with unlimited height and grown by one line width
                // when CanGrow needs more room, then drawn in one piece.
                if (bounds.Bottom <= pageBottom)
                {
                    // the rest of the text fits on the current page
                    double fittedHeight = 0;
                    int fittedCharCount;
                    double maxLineHeight;
                    MeasureText(layout, rtf, str, firstChar, bounds.Width, 0, true, marginLeft, marginTop, marginRight, marginBottom, out fittedHeight, out fittedCharCount, out maxLineHeight);
                    if (_canGrow && fittedHeight > bounds.Height)
                        bounds.Height = fittedHeight + lineWidth;

                    // On continuation pages the section's background area is drawn first. Its
                    // height is the section remainder, capped by the space left and stretched to
                    // reach the text bottom.
                    if (!firstPage)
                    {
                        double sectionX, sectionY;
                        layout.GetSectionPosition(section, out sectionX, out sectionY);
                        sectionY = layout._currY;
                        RectangleD sectionRect = section.GetRectangle(layout, sectionX, sectionY);
                        double spaceLeft = layout.GetSpaceLeft();
                        if (section._remainder > spaceLeft)
                            sectionRect.Height = spaceLeft;
                        else
                            sectionRect.Height = section._remainder;
                        if (sectionRect.Bottom < bounds.Bottom)
                            sectionRect.Height = bounds.Bottom - bounds.Y;
                        RenderArea area;
                        RenderFragment areaFragment;
                        section.RenderRenderArea(layout, sectionRect, null, out area, out areaFragment);
                    }

                    layout._pageBrkBottom = Math.Max(bounds.Bottom, layout._pageBrkBottom);
                    RenderText(export, layout, bounds, str, rtf, lineWidth, firstChar, -1);
                    return bounds.Bottom;
                }

                // render the part of the text that fits on the current page
                RectangleD partBounds = bounds;
                // A negative height means the field starts below the page bottom. On the first
                // page a 1-unit height is still measured. On later pages the loop stops to avoid
                // endless breaking.
                partBounds.Height = pageBottom - bounds.Y;
                double availableHeight = partBounds.Height;
                if (partBounds.Height < 0)
                {
                    if (!firstPage)
                        return bounds.Bottom;
                    partBounds.Height = 1;
                }

                double partHeight;
                int partCharCount;
                double partMaxLineHeight;
                // Counts how many characters fit in the part of the field left on this page. The
                // part's height becomes the fitted height plus one line width for the border.
                MeasureText(layout, rtf, str, firstChar, partBounds.Width, partBounds.Height, false, marginLeft, marginTop, marginRight, marginBottom, out partHeight, out partCharCount, out partMaxLineHeight);
                partBounds.Height = partHeight + lineWidth;

                if (partCharCount > 0)
                {
                    if (!firstPage)
                    {
                        double sectionX, sectionY;
                        layout.GetSectionPosition(section, out sectionX, out sectionY);
                        sectionY = layout._currY;
                        RectangleD sectionRect = section.GetRectangle(layout, sectionX, sectionY);
                        double spaceLeft = layout.GetSpaceLeft();
                        // The section remainder is used up page by page: the space drawn here is
                        // subtracted, unlike the final branch, which leaves the remainder alone.
                        if (section._remainder > spaceLeft)
                        {
                            sectionRect.Height = spaceLeft;
                            section._remainder -= spaceLeft;
                        }
                        else
                        {
                            sectionRect.Height = section._remainder;
                            section._remainder = 0;
                        }
                        if (sectionRect.Bottom < partBounds.Bottom)
                            sectionRect.Height = partBounds.Bottom - partBounds.Y;
                        RenderArea area;
                        RenderFragment areaFragment;
                        section.RenderRenderArea(layout, sectionRect, null, out area, out areaFragment);
                    }

                    RenderText(export, layout, partBounds, str, rtf, lineWidth, firstChar, partCharCount);
                    // Moves past the characters drawn and shrinks the remaining height. Example: a
                    // 1200-high field with 480 drawn continues with 720.
                    firstChar += partCharCount;
                    bounds.Height -= partHeight;
                }

                layout._pageBrkBottom = Math.Max(partBounds.Bottom, layout._pageBrkBottom);
                firstPage = false;
                int column = layout._currCol;
                // After the break, the text continues at the new page's top, pushed down by any
                // overhang when the field started below the old page bottom, and moves to the new
                // column's X if the column changed.
                layout.NewPage();
                pageBottom = layout._currY + layout.GetSpaceLeft();
                bounds.Y = availableHeight < 0 ? layout._currY - availableHeight : layout._currY;
                if (column != layout._currCol)
                    bounds.X = layout._currX;
            }
        }

        /// <summary>
        /// Turns the field margins into padding and, for a visible border, equal borders of the
        /// given width on all four sides. Both are also stored in the style properties applied by
        /// the style cache.
        /// </summary>
        private void FillPaddingBorder(double borderWidthTw, RenderFragment rf, out Layout.PaddingBorderProps paddingBorder)
        {
            paddingBorder = default(Layout.PaddingBorderProps);
            paddingBorder.PaddingLeft = _marginLeft;
            paddingBorder.PaddingTop = _marginTop;
            paddingBorder.PaddingRight = _marginRight;
            paddingBorder.PaddingBottom = _marginBottom;
            paddingBorder.BorderColor = _borderColor;
            paddingBorder.BorderStyle = _borderStyle;
            paddingBorder.BorderWidthTw = borderWidthTw;
            if (_borderStyle != BorderStyleEnum.Transparent)
                rf.Borders = new OffsetsD(borderWidthTw);
            rf.Padding = new OffsetsD(_marginLeft, _marginTop, _marginRight, _marginBottom);
        }

        /// <summary>
        /// Every render helper marks the current column as non-empty unless a page header or footer
        /// is being drawn. Exporters are told about the field with empty text, and only image-based
        /// exporters go on to receive the shape render object.
        /// </summary>
        private void RenderShape(ExportFilter export, Layout layout, RectangleD bounds, double lineWidthTw)
        {
            if (!layout._isRenderingPageHdrFtr)
                layout._curColumnEmpty = false;

            if (export != null)
            {
                export.RenderField(this, Utils.Round(bounds), string.Empty);
                if (!export.UsesImages())
                    return;
            }

            // The shape object builds its own render object for the bounds and line width. The
            // fragment then gets the margins as padding, and line and back colours come from the
            // field.
            RenderShapeBase renderShape = _shape.Render(layout, bounds, lineWidthTw);
            RenderShapeFragment fragment = (RenderShapeFragment)renderShape.InternalBuildFragment();
            fragment.Padding = new OffsetsD(_marginLeft, _marginTop, _marginRight, _marginBottom);
            Layout.ShapeStyleProps props = default(Layout.ShapeStyleProps);
            props.LineColor = _borderColor;
            props.LineStyle = _borderStyle;
            props.LineWidthTw = lineWidthTw;
            props.BackColor = _backColor;
            layout._styleCache.SetStyle((RenderObject)renderShape, this, props);
            layout.RenderDirect(this, renderShape, fragment, bounds);
        }

        /// <summary>
        /// Exporters that do not use images receive a bitmap of the barcode along with its text.
        /// Everything else gets a barcode render object that copies the field's options, type, link
        /// and style.
        /// </summary>
        private void RenderBarCodeEx(ExportFilter export, Layout layout, RectangleD bounds, string text, double lineWidthTw)
        {
            if (!layout._isRenderingPageHdrFtr)
                layout._curColumnEmpty = false;

            if (export != null && !export.UsesImages())
            {
                Image image = GetBarCodeExImage(text, Utils.Round(bounds), layout.ParentReport.CreationGraphics);
                export.RenderField(this, Utils.Round(bounds), text, image);
                return;
            }

            C1.FenleVel.RenderBarCodeEx renderBarCode = new C1.FenleVel.RenderBarCodeEx(layout._doc);
            if (_barcodeOptions != null)
                renderBarCode.Options.AssignFrom(_barcodeOptions);
            renderBarCode.SplitVertBehavior = SplitBehaviorEnum.Never;
            // Hide leaves the barcode text unset, so the space is kept but no bars are drawn.
            if (_picScale != PictureScaleEnum.Hide)
                renderBarCode.Text = text;
            renderBarCode.BarCodeType = this.BarCode;
            if (!string.IsNullOrEmpty(_linkValue))
                renderBarCode.Hyperlink = new C1Hyperlink(new C1LinkTargetFile(_linkValue));

            RenderBarCodeExFragment fragment = (RenderBarCodeExFragment)renderBarCode.InternalBuildFragment();
            Layout.BarCodeStyleProps props = default(Layout.BarCodeStyleProps);
            FillPaddingBorder(lineWidthTw, fragment, out props.PaddingBorder);
            props.ForeColor = _foreColor;
            props.BackColor = _backColor;
            props.PictureAlign = _picAlign;
            // The new barcode engine always gets Clip scaling. The old engine path passes the
            // field's own PictureScale.
            props.PictureScale = PictureScaleEnum.Clip;
            props.RotationAngle = _textAngle;
            props.Font = _font.Font;
            layout._styleCache.SetStyle((RenderObject)renderBarCode, this, props);
            layout.RenderDirect(this, renderBarCode, fragment, bounds);
        }

        /// <summary>
        /// Old-engine counterpart of RenderBarCodeEx. For non-image exporters the bitmap is made
        /// from a screen graphics context, and no options are copied to the render object.
        /// </summary>
        private void RenderBarCode(ExportFilter export, Layout layout, RectangleD bounds, string text, double lineWidthTw)
        {
            if (!layout._isRenderingPageHdrFtr)
                layout._curColumnEmpty = false;

            if (export != null && !export.UsesImages())
            {
                using (GraphicsHolder gh = GraphicsHolder.FromScreen())
                {
                    Image image = GetBarCodeImage(text, Utils.Round(bounds), gh.Graphics, layout._ownerReport.EmfType);
                    export.RenderField(this, Utils.Round(bounds), text, image);
                }
                return;
            }

            C1.FenleVel.RenderBarCode renderBarCode = new C1.FenleVel.RenderBarCode(layout._doc);
            renderBarCode.SplitVertBehavior = SplitBehaviorEnum.Never;
            if (_picScale != PictureScaleEnum.Hide)
                renderBarCode.Text = text;
            renderBarCode.BarCodeType = this.BarCode;
            if (!string.IsNullOrEmpty(_linkValue))
                renderBarCode.Hyperlink = new C1Hyperlink(new C1LinkTargetFile(_linkValue));

            RenderBarCodeFragment fragment = (RenderBarCodeFragment)renderBarCode.InternalBuildFragment();
            Layout.BarCodeStyleProps props = default(Layout.BarCodeStyleProps);
            FillPaddingBorder(lineWidthTw, fragment, out props.PaddingBorder);
            props.ForeColor = _foreColor;
            props.BackColor = _backColor;
            props.PictureAlign = _picAlign;
            props.PictureScale = _picScale;
            props.RotationAngle = _textAngle;
            props.Font = _font.Font;
            layout._styleCache.SetStyle((RenderObject)renderBarCode, this, props);
            layout.RenderDirect(this, renderBarCode, fragment, bounds);
        }

        /// <summary>
        /// Exporters are notified first, whatever their type. Only image-based exporters and plain
        /// rendering get the image render object. Hide keeps the field's space but leaves the image
        /// unset.
        /// </summary>
        private void RenderImage(ExportFilter export, Layout layout, RectangleD bounds, Image img, double lineWidthTw)
        {
            if (!layout._isRenderingPageHdrFtr)
                layout._curColumnEmpty = false;

            if (export != null)
            {
                export.RenderField(this, Utils.Round(bounds), string.Empty, img);
                if (!export.UsesImages())
                    return;
            }

            C1.FenleVel.RenderImage renderImage = new C1.FenleVel.RenderImage(layout._doc);
            renderImage.SplitVertBehavior = SplitBehaviorEnum.Never;
            renderImage.SplitHorzBehavior = SplitBehaviorEnum.Never;
            if (_picScale != PictureScaleEnum.Hide)
                renderImage.Image = img;
            if (!string.IsNullOrEmpty(_linkValue))
                renderImage.Hyperlink = new C1Hyperlink(new C1LinkTargetFile(_linkValue));

            RenderImageFragment fragment = (RenderImageFragment)renderImage.InternalBuildFragment();
            Layout.ImageStyleProps props = default(Layout.ImageStyleProps);
            FillPaddingBorder(lineWidthTw, fragment, out props.PaddingBorder);
            props.BackColor = _backColor;
            props.PictureAlign = _picAlign;
            props.PictureScale = _picScale;
            layout._styleCache.SetStyle((RenderObject)renderImage, this, props);
            layout.RenderDirect(this, renderImage, fragment, bounds);
        }

        /// <summary>
        /// Renders firstCharIndex onward for length characters, where -1 means the rest of the
        /// text. For exporters, a length that runs past the end is cut back. Example: "abcdef" from
        /// 2 with length 3 gives "cde", with -1 gives "cdef".
        /// </summary>
        private void RenderText(ExportFilter export, Layout layout, RectangleD bounds, string str, bool rtf, double lineWidthTw, int firstCharIndex, int length)
        {
            if (!layout._isRenderingPageHdrFtr)
                layout._curColumnEmpty = false;

            if (export != null)
            {
                if (firstCharIndex > -1)
                {
                    string part;
                    if (length >= 0 && firstCharIndex + length <= str.Length)
                        part = str.Substring(firstCharIndex, length);
                    else
                        part = str.Substring(firstCharIndex);
                    export.RenderField(this, Utils.Round(bounds), part);
                }
                if (!export.UsesImages())
                    return;
            }

            RenderObject renderObject;
            RenderFragment fragment;
            if (rtf)
            {
                // Plain text is first wrapped into RTF with the field's font, colour and alignment
                // by GetRtf. The fragment is limited to the requested character range.
                RenderRichText richText = new RenderRichText(layout._doc);
                richText.DetectUrls = true;
                richText.Rtf = GetRtf(str);
                renderObject = richText;
                fragment = renderObject.InternalBuildFragment();
                RenderRichTextFragment richFragment = (RenderRichTextFragment)fragment;
                richFragment.FirstCharIndex = firstCharIndex;
                richFragment.Length = length;
                Layout.RtfStyleProps props = default(Layout.RtfStyleProps);
                FillPaddingBorder(lineWidthTw, fragment, out props.PaddingBorder);
                props.BackColor = _backColor;
                layout._styleCache.SetStyle(renderObject, this, props);
            }
            else
            {
                bool verticalText;
                Layout.TextStyleProps props = default(Layout.TextStyleProps);
                C1.FenleVel.Util.C1TextBase.LinesDirectionEnum linesDirection;
                // Alignment and rotation come from the same GetTextProps used for measuring.
                // Vertical text gets the vertical render object type, and the line direction is
                // resolved from the rotation and the bounds.
                TalleRenUtils.GetTextProps(_align, _textAngle, str, out props.HorzAlign, out props.VertAlign, out verticalText, out props.RotationAngle, out linesDirection);
                C1.FenleVel.RenderText renderText;
                if (verticalText)
                    renderText = new RenderVerticalText(layout._doc);
                else
                    renderText = new C1.FenleVel.RenderText(layout._doc);
                renderText.Text = str;
                renderObject = renderText;
                fragment = renderObject.InternalBuildFragment();
                RenderTextFragment textFragment = (RenderTextFragment)fragment;
                textFragment.FirstCharIndex = firstCharIndex;
                textFragment.Length = length;
                textFragment.IsLinesVertical = TextUtils.ResolveLinesDirection(props.RotationAngle, verticalText, false, bounds.Width, false, bounds.Height);
                FillPaddingBorder(lineWidthTw, fragment, out props.PaddingBorder);
                props.BackColor = _backColor;
                props.WordWrap = _wordWrap;
                props.Font = _font.Font;
                props.TextColor = _foreColor;
                props.LineSpacing = _lineSpacing;
                props.RightToLeft = ActualRightToLeft;
                layout._styleCache.SetStyle(renderObject, this, props);
            }

            // The layout has already cut the text into page-sized parts, so the render object
            // itself must not split again.
            renderObject.SplitVertBehavior = SplitBehaviorEnum.Never;
            renderObject.SplitHorzBehavior = SplitBehaviorEnum.Never;
            if (!string.IsNullOrEmpty(_linkValue))
            {
                // When the report does not colour hyperlinks, all three link states copy the
                // object's own back colour, text colour and underline, so links look like ordinary
                // text.
                if (!ParentReport.ColorizeHyperlinks)
                {
                    C1HyperlinkTextAttrs attrs = new C1HyperlinkTextAttrs(renderObject.Style.GetBackColor(null), renderObject.Style.GetTextColor(null), renderObject.Style.GetFontUnderline(null));
                    renderObject.Style.VisitedHyperlinkAttrs = attrs;
                    renderObject.Style.HoverHyperlinkAttrs = attrs;
                    renderObject.Style.HyperlinkAttrs = attrs;
                }
                renderObject.Hyperlink = new C1Hyperlink(new C1LinkTargetFile(_linkValue));
            }
            layout.RenderDirect(this, renderObject, fragment, bounds);
        }

        /// <summary>
        /// Normal rendering entry point; the measure flag is false.
        /// </summary>
        internal void Render(Layout layout, double x, double y)
        {
            Render(layout, x, y, false);
        }

        /// <summary>
        /// Measures or renders the field at section origin x,y in twips, placed by its calculated
        /// top and height. It returns the height it used, 0 for a hidden duplicate, or the measured
        /// size in measure mode.
        /// </summary>
        internal double Render(Layout layout, double x, double y, bool measure)
        {
            if (_subreport != null)
                return RenderAsSubreport(x, y, measure);

            ExportFilter export = _ownerReport.GetExportFilter();
            if (layout == null)
                layout = _ownerReport.GetLayout();

            RectangleD bounds = new RectangleD(x + _left, y + _topCG, _width, _heightCG);
            layout.ToPixels(bounds.X, bounds.Y, bounds.Width, bounds.Height);

            // Inside a fixed-height subreport, a field that would cross the subreport's bottom
            // cancels the rest of the subreport render. Page header and footer fields are exempt.
            if (layout._bottomSR > 0 && _section != SectionTypeEnum.PageHeader && _section != SectionTypeEnum.PageFooter && y + _topCG + _heightCG > layout._bottomSR)
            {
                _ownerReport._cancelSR = true;
                return bounds.Height;
            }
            // Actual rendering outside page headers and footers raises the lowest point reached on
            // the page.
            if (!measure && _section != SectionTypeEnum.PageHeader && _section != SectionTypeEnum.PageFooter)
                layout._pageBrkBottom = Math.Max(y + _topCG + _heightCG, layout._pageBrkBottom);

            if (_isDirty)
                Calculate();

            // get the content
            Image img = null;
            string text = null;
            // A loaded picture takes precedence: text is produced only when there is no image, so
            // hiding duplicates applies only to text fields.
            if (_pic != null && _pic.Image != null)
                img = _pic.Image;
            if (img == null)
            {
                if (_hideDuplicates && _value != null && _lastValue != null && _value.ToString() == _lastValue.ToString())
                    return 0;
                // Calculated values go through the script engine's formatter with Format. Plain
                // values use ToString, and null stays null.
                text = _calculated
                    ? C1.TalleRen.Util.ScriptEngine.ScriptEngine.Format(_value, _format)
                    : _value != null ? _value.ToString() : null;
            }

            if (_checkBox != CheckBoxEnum.NoCheckBox)
            {
                try
                {
                    // The value is converted with the current culture; any non-zero value is
                    // checked. Example: "0" gives the unchecked glyph and "1" or "-1" the checked
                    // one. A value that cannot be converted keeps the normal text.
                    bool isChecked = Convert.ToDouble(_value, CultureInfo.CurrentCulture) != 0;
                    switch (_checkBox)
                    {
                        case CheckBoxEnum.CheckBox:
                            text = isChecked ? CHKSTR_CHECKED : CHKSTR_UNCHECKED;
                            break;
                        case CheckBoxEnum.CrossBox:
                            text = isChecked ? CHKSTR_CROSSED : CHKSTR_UNCHECKED;
                            break;
                        case CheckBoxEnum.RadioButton:
                            text = isChecked ? CHKSTR_RADIOON : CHKSTR_RADIOOFF;
                            break;
                    }
                }
                catch
                {
                }
            }

            // Same hook as the designer, with designTime false, so derived classes can change the
            // content before it is measured or rendered.
            GetRenderContent(ref text, ref img, false);
            if (measure)
                return Measure(layout, text, img, this.BarCode, _shape);

            // page count is resolved after the whole report is rendered
            if (text != null && text.IndexOf("#\bPages\b#") > -1)
            {
                if (export != null)
                    export.RenderField(this, Utils.Round(bounds), text);
                FieldOverlay overlay = new FieldOverlay(this, text, layout._currPage, x, y);
                layout._fieldOverlays.Add(overlay);
                return bounds.Height;
            }

            double lineWidth = GetLineWidthTw(layout);
            if (IsRenderAsShape())
            {
                RenderShape(export, layout, bounds, lineWidth);
                return bounds.Height;
            }

            // A visible border grows the bounds by half the line width and one unit on each side,
            // never below the line width, matching what GetDrawParams does in the designer.
            if (_borderStyle != BorderStyleEnum.Transparent)
            {
                bounds.Inflate(lineWidth / 2, lineWidth / 2);
                bounds.Width++;
                bounds.Height++;
                if (bounds.Width < lineWidth)
                    bounds.Width = lineWidth;
                if (bounds.Height < lineWidth)
                    bounds.Height = lineWidth;
            }

            // Barcode data takes precedence over pictures and plain text, and the report's
            // compatibility option picks the engine.
            if (this.BarCode != BarCodeEnum.None && text != null)
            {
                if (!_ownerReport.CompatibilityOptions.UseCompatibleBarcode)
                    RenderBarCodeEx(export, layout, bounds, text, lineWidth);
                else
                    RenderBarCode(export, layout, bounds, text, lineWidth);
                return bounds.Height;
            }

            if (img != null)
            {
                RenderImage(export, layout, bounds, img, lineWidth);
                return bounds.Height;
            }

            if (text == null)
                text = string.Empty;

            // Text stays in one piece when the field must be kept together, when raw RTF goes to
            // the RTF exporter, or when it is rotated. The section remainder is then cleared
            // because nothing carries over to the next page.
            bool keepTogether = _mustKeepTogether;
            if (RTF && export is RtfFilter && text.StartsWith("{\\rtf1"))
                keepTogether = true;
            if (_textAngle != 0f)
                keepTogether = true;

            if (keepTogether)
            {
                RenderText(export, layout, bounds, text, RTF, lineWidth, 0, -1);
                _ownerReport.Sections[_section]._remainder = 0;
                return bounds.Height;
            }
            // Everything else may be split across pages.
            return RenderMultiPageText(bounds, text, export);
        }

        #endregion

        #region Interface implementations

        /// <summary>
        /// Storage for the cache that the interface exposes. Cleanup clears it.
        /// </summary>
        LengthCache ILengthCacheProvider.LengthCache
        {
            get { return _lengthCache; }
            set { _lengthCache = value; }
        }

        /// <summary>
        /// Goes through the public getter, so the renderer's access can create the options lazily
        /// when a barcode type is set.
        /// </summary>
        C1.FenleVel.BarcodeOptions C1.FenleVel.BarCode.IBarcodeExRendererOwner.Options
        {
            get { return BarcodeOptions; }
        }

        /// <summary>
        /// Hands the barcode renderer a GDI+ Font converted from the field's FontHolder.
        /// </summary>
        Font C1.FenleVel.BarCode.IBarcodeExRendererOwner.Font
        {
            get { return (Font)Font; }
        }

        /// <summary>
        /// Converts the stored fore colour with the same conversion used for designer drawing.
        /// </summary>
        Color C1.FenleVel.BarCode.IBarcodeExRendererOwner.ForeColor
        {
            get { return Utils.FromWpfColor(ForeColor); }
        }

        /// <summary>
        /// Returns the raw field text, not the calculated value.
        /// </summary>
        string C1.FenleVel.BarCode.IBarcodeExRendererOwner.Text
        {
            get { return Text; }
        }

        C1.BarCode.CodeType C1.FenleVel.BarCode.IBarcodeExRendererOwner.CodeStyle
        {
            // Looks up the barcode library's code type for the field's BarCode value in the shared
            // mapping table.
            get { return C1.FenleVel.Util.BarCodeExUtils.MappingCodeTypeToBarCodeEnum[this.BarCode]; }
        }

        /// <summary>listens to C1BarCode events.</summary>
        /// <param name="sender">Notifier.</param>
        void C1.BarCode.INotify.ChangeValue(object sender)
        {
            // Raised by the barcode options whose Notify is this field, so option edits mark the
            // owner report modified like any other property change.
            OnPropertyChanged();
        }

        #endregion
    }
}
