// In no part: the render object of a barcode drawn by the newer engine (RenderBarCodeEx) and its fragment, which 018's
// report field builds when its report does not ask for the older engine (CompatibilityOptions.UseCompatibleBarcode):
// a text (with expressions), a symbology of the report's BarCodeEnum and the barcode options. The fragment is the
// owner its barcode renderer reads (019's BarcodeExRenderer: options, the style's font and text colour, the text, the
// symbology as C1.BarCode's CodeType by 484's map) and sizes and draws the barcode through it, aligned by the style's
// image alignment. Modelled on 015's RenderBarCode and 017's RenderBarCodeFragment.
using System.Drawing;
using C1.BarCode;
using C1.FenleVel.BarCode;
using C1.FenleVel.Scripting;
using C1.FenleVel.Util;
using C1.TalleRen;

namespace C1.FenleVel
{
    /// <summary>A barcode drawn by the newer bar code engine.</summary>
    public class RenderBarCodeEx : RenderObject
    {
        /// <summary>Slot of the calculated text in the calculated values.</summary>
        internal const int c_flgCVText = 0;

        string _text;
        BarCodeEnum _barCodeType = BarCodeEnum.Code39;
        BarcodeOptions _options = new BarcodeOptions();

        public RenderBarCodeEx()
            : this((C1PrintDocument)null)
        {
        }

        public RenderBarCodeEx(C1PrintDocument document)
            : base(document)
        {
        }

        /// <summary>The text to encode; expressions in it are resolved when the document is generated.</summary>
        public string Text
        {
            get { return _text ?? string.Empty; }
            set { _text = value; }
        }

        public BarCodeEnum BarCodeType
        {
            get { return _barCodeType; }
            set { _barCodeType = value; }
        }

        /// <summary>The options of the symbol (size, caption, direction, per symbology).</summary>
        public BarcodeOptions Options
        {
            get { return _options; }
        }

        /// <summary>The text with its expressions resolved, else the text.</summary>
        internal string ResolvedText
        {
            get
            {
                object value;
                return GetCalculatedValue(c_flgCVText, out value) ? (string)value : Text;
            }
        }

        protected override void InternalResolveCalculatedValues()
        {
            if (HasCalculatedValue(c_flgCVText) || Document == null || Document.ScriptEngine == null)
                return;
            string res;
            DependenciesEnum dependencies;
            bool hasExpressions;
            if (Document.ScriptEngine.Format(Text, (Original != null) ? Original : this, false, out res, out dependencies, out hasExpressions))
                SetCalculatedValue(c_flgCVText, res, (dependencies & DependenciesEnum.DependsOnData) != 0);
        }

        internal override RenderFragment InternalBuildFragment()
        {
            RenderFragment frag = new RenderBarCodeExFragment(this);
            BuildMainFragmentProcessChildren(frag);
            return frag;
        }

        public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
        {
            RenderBarCodeEx src = source as RenderBarCodeEx;
            if (src != null)
            {
                _text = src._text;
                _barCodeType = src._barCodeType;
                _options.AssignFrom(src._options);
            }
            base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);
        }
    }

    /// <summary>The fragment of a <see cref="RenderBarCodeEx"/>: the barcode measured and drawn by the newer engine.</summary>
    public class RenderBarCodeExFragment : RenderFragment, IBarCodeExFragment, IBarcodeExRendererOwner
    {
        internal RenderBarCodeExFragment(RenderObject ro)
            : base(ro)
        {
        }

        public new RenderBarCodeEx RenderObject
        {
            get { return (RenderBarCodeEx)base.RenderObject; }
        }

        #region IBarcodeExRendererOwner
        BarcodeOptions IBarcodeExRendererOwner.Options { get { return RenderObject.Options; } }
        Font IBarcodeExRendererOwner.Font { get { return RenderObject.Style.Font; } }
        Color IBarcodeExRendererOwner.ForeColor { get { return RenderObject.Style.TextColor; } }
        string IBarcodeExRendererOwner.Text { get { return RenderObject.ResolvedText; } }
        CodeType IBarcodeExRendererOwner.CodeStyle { get { return BarCodeExUtils.MappingCodeTypeToBarCodeEnum[RenderObject.BarCodeType]; } }
        #endregion

        /// <summary>The renderer over the document's measuring graphics.</summary>
        BarcodeExRenderer IBarCodeExFragment.BuildBarCode()
        {
            return new BarcodeExRenderer(this, Document.CreationGraphics);
        }

        /// <summary>The barcode's size in the document's resolved unit; empty when it cannot be measured.</summary>
        bool GetBarCodeSize(out double width, out double height)
        {
            width = height = 0;
            Graphics g = Document.CreationGraphics;
            C1.Win.Interop.Size size;
            try
            {
                size = ((IBarCodeExFragment)this).BuildBarCode().GetSize(RenderObject.ResolvedText);
            }
            catch (BarCodeException)
            {
                return false;
            }
            width = Document.ToRU(size.Width, UnitTypeEnum.Pixel, g.DpiX);
            height = Document.ToRU(size.Height, UnitTypeEnum.Pixel, g.DpiY);
            return true;
        }

        protected internal override void GetContentAutoWidth(double height, ref double width)
        {
            double h;
            GetBarCodeSize(out width, out h);
        }

        protected internal override void GetContentAutoHeight(double width, ref double height)
        {
            double w;
            GetBarCodeSize(out w, out height);
        }

        protected internal override void GetContentAutoSize(ref double width, ref double height)
        {
            GetBarCodeSize(out width, out height);
        }

        protected override DrawingFlagsEnum GetDrawingFlags(bool renderInputControls)
        {
            return DrawingFlagsEnum.BeginHyperlink;
        }

        protected override void InternalDraw(Graphics graphics, Rectangle boundsRect, Rectangle drawingBoundsRect, bool renderInputControls, bool renderChildren, bool writeMetafileComments)
        {
            IImageAlign align = RenderObject.Style.ImageAlign;
            BarcodeAlign horz = align.AlignHorz == ImageAlignHorzEnum.Center ? BarcodeAlign.Center : align.AlignHorz == ImageAlignHorzEnum.Right ? BarcodeAlign.Far : BarcodeAlign.Near;
            BarcodeAlign vert = align.AlignVert == ImageAlignVertEnum.Center ? BarcodeAlign.Center : align.AlignVert == ImageAlignVertEnum.Bottom ? BarcodeAlign.Far : BarcodeAlign.Near;
            Rectangle r = drawingBoundsRect;
            new BarcodeExRenderer(this, graphics).Draw(new C1.Win.Interop.Rect(r.X, r.Y, r.Width, r.Height), RenderObject.ResolvedText, horz, vert);
        }
    }
}
