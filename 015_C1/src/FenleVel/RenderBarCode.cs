using System;
using System.Xml.Serialization;
using System.ComponentModel;
using C1.FenleVel.Localization;
using C1.FenleVel.Scripting;
using C1.TalleRen;
using C1.Win.C1BarCode;

namespace C1.FenleVel
{
    /// <summary>
    /// RenderBarCode object is used to reder 1D Bar Code field.
    /// BarCode object uses Text field to encode the barcode.
    /// </summary>
    public class RenderBarCode : RenderObject
    {
        /// <summary>
        /// Bit used with GetFlag/SetFlag for ShowText.
        /// </summary>
        internal const int c_flgShowText = 0x10;
        /// <summary>
        /// Slot index of the calculated text in the calculated values.
        /// </summary>
        internal const int c_flgCVText = 0;
        internal const BarCodeEnum c_DefBarCodeType = BarCodeEnum.Code39;
        internal const BarDirectionEnum c_DefBarDirection = BarDirectionEnum.Normal;

        [XmlAttribute("Text")]
        string _text;
        [XmlAttribute("Direction"), DefaultValue(BarDirectionEnum.Normal)]
        BarDirectionEnum _barDirection;
        [XmlAttribute("BarCodeType"), DefaultValue(BarCodeEnum.Code39)]
        BarCodeEnum _barCodeType = c_DefBarCodeType;

        /// <summary>
        /// Constructs the BarCode object render.
        /// </summary>
        public RenderBarCode()
            : this((C1PrintDocument)null)
        {
        }

        /// <summary>
        /// Constructs the BarCode object render and initilize it's CodeType
        /// </summary>
        /// <param name="codeType"> CodeType that should be used for rendering </param>
        public RenderBarCode(BarCodeEnum codeType)
            : this(null, codeType)
        {
        }

        /// <summary>
        /// Constructs the BarCode object render and associates it with the specified document.
        /// </summary>
        /// <param name="document">Owner of the render.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderBarCode(C1PrintDocument document) : base(document)
        {
        }
        
        /// <summary>
        /// Constructs the BarCode object render, associates it with the specified document 
        /// and initilize it's CodeType.
        /// </summary>
        /// <param name="document">Owner of the render.</param>
        /// <param name="codeType">CodeType that should be used for rendering.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderBarCode(C1PrintDocument document, BarCodeEnum codeType) : this(document)
        {
            BarCodeType = codeType;
        }
        
        /// <summary>
        /// Persists the calculated text under the CVText attribute; the serializer writes it only
        /// when ShouldSerializeCVText reports a stored value.
        /// </summary>
        [XmlAttribute("CVText")]
        string CVText
        {
            get
            {
                return (string)GetCalculatedValue(RenderBarCode.c_flgCVText);
            }
            set 
            {
                SetCalculatedValue(RenderBarCode.c_flgCVText, value);
            }
        }

        /// <summary>
        /// Excluded from renaming so the serializer can still find this method by its name pattern
        /// for CVText.
        /// </summary>
        [ System.Reflection.Obfuscation(Exclude=true) ]
        private bool ShouldSerializeCVText()
        {
            return HasCalculatedValue(RenderBarCode.c_flgCVText);
        }
        protected override void InternalResolveCalculatedValues()
        {
            // Skip evaluation when a calculated text is already stored, so a value resolved
            // earlier or read back through CVText is kept and the script is not run again.
            if (HasCalculatedValue(RenderBarCode.c_flgCVText))
                return;
            string res;
            DependenciesEnum dependencies;
            bool success;

            // Expressions are evaluated in the context of Original when this object is a copy, so
            // data references resolve against the source object; otherwise against this object.
            bool hasExpressions;
            success = Document.ScriptEngine.Format(Text, (Original != null) ? Original : this, false, out res, out dependencies, out hasExpressions);
            // On a failed evaluation nothing is stored, so no calculated text exists and the next
            // resolve tries again.
            if (!success)
                return;
            // The data-dependency flag is stored with the result, taken only from the
            // DependsOnData bit of the reported dependencies.
            SetCalculatedValue(RenderBarCode.c_flgCVText, res, (dependencies & DependenciesEnum.DependsOnData) != 0);
        }

        internal override RenderFragment InternalBuildFragment()
        {
            RenderFragment frag = new RenderBarCodeFragment(this);
            BuildMainFragmentProcessChildren(frag);
            return frag;
        }

        public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
        {
            // Barcode fields are copied only when the source is also a RenderBarCode; for any
            // other source only the base members are assigned.
            RenderBarCode src = source as RenderBarCode;
            if (src != null)
            {
                _barCodeType = src._barCodeType;
                _text = src._text;
                _barDirection = src._barDirection;
            }
            base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);
        }

        /// <summary>
        /// Gets or sets the Bar Code type.
        /// By default the Bar Code type is CODE_39
        /// </summary>
        public BarCodeEnum BarCodeType
        {
            get { return _barCodeType; }
            set
            {
                // None is rejected here, but the field initializer and AssignFrom write the field
                // directly and bypass this check.
                if (value == BarCodeEnum.None)
                    throw new Exception(Strings.RenderObject.Errors.InvalidBarCodeNone);
                _barCodeType = value;
            }
        }

   
        /// <summary>
        /// Gets or sets whether the underlying text should be rendered.
        /// </summary>
        public bool ShowText
        {
            get { return GetFlag(c_flgShowText); }
            set { SetFlag(c_flgShowText, value); }
        }
        
        /// <summary>
        /// Gets or sets the text that should be encoded as BarCode.
        /// </summary>
        public string Text
        {
            // A null text is reported as an empty string, so Format and callers never receive
            // null.
            get { return (_text != null) ? _text : string.Empty; }
            set { _text = value; }
        }

        /// <summary>
        /// Gets or sets the BarCode render orientation.
        /// </summary>
        public BarDirectionEnum BarDirection
        {
            get { return _barDirection; }
            set { _barDirection = value; }
        }
    }
}
