using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using C1.FenleVelClient;
using C1.FenleVelClient.NativeSerialization;
using C1.FenleVelClient.Serialization;
using SmartAssembly.Attributes;

namespace C1.FenleVelClient {
    /// <summary>
    /// A block of RTF text kept as a string. Width must be fixed, it splits across pages when
    /// needed, and it is visible by default.
    /// </summary>
    [Obfuscation( Exclude = true, ApplyToMembers = false )]
    [DoNotObfuscate]
    class RenderRichText : RenderObject {
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal new const int c_pidFirst = 1001;

        /// <summary>
        /// Ids start at 1001: the RTF text is 1001 and DetectUrls is 1002.
        /// </summary>
        const int c_pidRtf = c_pidFirst;
        const int c_pidDetectUrls = c_pidFirst + 1;

        string _rtf;
        [DefaultValue( false )]
        [XmlAttribute( "DetectUrls" )]
        bool _detectUrls;

        public RenderRichText()
            : this( (C1PrintDocument)null ) {
        }

        public RenderRichText( string rtf, Style style )
            : this( (C1PrintDocument)null, rtf, style ) {
        }
        public RenderRichText( string rtf )
            :this( (C1PrintDocument)null, rtf ) {
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        public RenderRichText( C1PrintDocument document )
            : base( document ) {
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        public RenderRichText( C1PrintDocument document, string rtf, Style style )
            : this( document ) {
            // Rtf maps null to "", so a null argument still leaves the text empty rather than
            // null.
            this.Rtf = rtf;

            if ( style != null ) {
                this.Style.AssignNonInheritedFrom( style );
            }
        }
        
        [EditorBrowsable( EditorBrowsableState.Never )]
        public RenderRichText( C1PrintDocument document, string rtf ) : this( document, rtf, null ) {
        }
        //-------------------------------------------------------------
        // NativeSerialization
        internal override void NS_Serialize( C1WriterBase writer ) {
            base.NS_Serialize( writer );

            // Empty RTF is not written, so a loaded element can have null _rtf, which HasRtf and
            // Rtf treat as empty.
            writer.WriteStringPropIfNotEmpty( c_pidRtf, _rtf );
            // The final false is the default, presumably so a false value need not be stored.
            writer.WriteBoolProp( c_pidDetectUrls, _detectUrls, false );
        }

        internal override void NS_DeserializeProp( C1ReaderBase reader ) {
            switch ( reader.PropId ) {
            case c_pidRtf:
                string rtf = reader.ReadString();
                _rtf = rtf;
                break;

            case c_pidDetectUrls:
                _detectUrls = reader.ReadBool();
                break;

            default:
                base.NS_DeserializeProp( reader ) ;
                break;
            }
        }

        //-------------------------------------------------------------
        // serialization proxies
        [XmlElement( "Rtf" )]
        [C1TypeSerialization( C1TypeSerializationEnum.None )]
        string SerializeRtf {
            get {
                return _rtf;
            }
            set {
                _rtf = value;
            }
        }

        //-------------------------------------------------------------
        // RenderObject overrides
        protected override RenderObject CreateSame() {
            return new RenderRichText( this.Document );
        }

        protected override int GetDefaultFlags() {
            // Visible is added to the base defaults.
            return base.GetDefaultFlags() | (int)( RenderObjectFlagsEnum.Visible );
        }

        protected override SplitBehaviorEnum GetDefaultSplitVertBehavior() {
            return SplitBehaviorEnum.SplitIfNeeded;
        }

        protected override Unit GetDefaultWidth() {
            // By default the block is as wide as its parent, because auto width is refused below.
            return new Unit( LengthRef.Predefined.ParentWidth );
        }

        protected override void SetWidth( Unit value ) {
            // Auto width cannot be measured for rich text, so it throws before the base stores the
            // value.
            if (value.IsAuto) {
                throw new Exception("MS RichEdit control doesn't give an ability to support AutoWidth.");
            }

            base.SetWidth( value );
        }
        public override void AssignFrom(
            RenderObject source,
            bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName,
            bool assignStyle ) {
            base.AssignFrom( source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle );

            // NOTE: must have same class
            RenderRichText src = source as RenderRichText;

            if ( src != null ) {
                _rtf = src._rtf;
                _detectUrls = src._detectUrls;
            }
        }
        
        /// <summary>
        /// Loads the contents of a file into this <see cref="RenderRichText"/> element.
        /// </summary>
        /// <param name="fileName">The name of the file to load.</param>
        public void Load( string fileName ) {
            Load( fileName, System.Windows.Forms.RichTextBoxStreamType.RichText );
        }

        /// <summary>
        /// Loads the contents of a file into this <see cref="RenderRichText"/> element using the specified file type.
        /// </summary>
        /// <param name="fileName">The name of the file to load.</param>
        /// <param name="streamType">One of the <see cref="System.Windows.Forms.RichTextBoxStreamType"/> values.</param>
        public void Load(string fileName, System.Windows.Forms.RichTextBoxStreamType streamType) {
           using ( FileStream file = new FileStream( fileName, FileMode.Open, FileAccess.Read, FileShare.Read ) ) {                
               Load(file, streamType);
            }            
        }

        /// <summary>
        /// Loads the contents of a stream into this <see cref="RenderRichText"/> element.
        /// </summary>
        /// <param name="stream">The stream from which to load.</param>
        public void Load(Stream stream) {
            Load(stream, System.Windows.Forms.RichTextBoxStreamType.RichText);
        }

        /// <summary>
        /// Loads the contents of a stream into s <see cref="RenderRichText"/> element using the specified stream type.
        /// </summary>
        /// <param name="stream">The stream from which to load.</param>
        /// <param name="streamType">One of the <see cref="System.Windows.Forms.RichTextBoxStreamType"/> values.</param>
        public void Load(Stream stream, System.Windows.Forms.RichTextBoxStreamType streamType) {
            if (streamType != System.Windows.Forms.RichTextBoxStreamType.RichText) {
                using (RichTextBox rtb = new RichTextBox()) {
                    rtb.LoadFile(stream, streamType);
                    _rtf = rtb.Rtf;
                }
                return;
            }
            // The reader is not disposed, so the caller's stream stays open.
            _rtf = new StreamReader(stream).ReadToEnd();
        }

        //-------------------------------------------------------------
        // Public properties
        /// <summary>
        /// Gets a value indicating whether there is an RTF content in this <see cref="RenderRichText" />
        /// element.
        /// </summary>
        /// <returns>Boolean value indicating whether there is an RTF content in this element.</returns>
        public bool HasRtf {
            // True only for non-null, non-empty text.
            get { return ( _rtf != null && _rtf.Length > 0 ); }
        }

        /// <summary>
        /// Gets or sets the RTF content of this <see cref="RenderRichText" /> element.
        /// </summary>
        /// <returns>A string that represents the RTF content.</returns>
        public string Rtf {
            get {
                return _rtf == null ? string.Empty : _rtf;
            }
            set {
                // Null is stored as "", so after a set the getter and HasRtf agree.
                if ( value == null ) {
                    value = string.Empty;
                }

                _rtf = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether URLs in the RTF are detected.
        /// </summary>
        /// <returns>Boolean value indicating whether URLs are detected.</returns>
        public bool DetectUrls {
            get { return _detectUrls; }
            set { _detectUrls = value; }
        }
    } // end of RenderRichText.
} // end of namespace C1.FenleVelClient.
