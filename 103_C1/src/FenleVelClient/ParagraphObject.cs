using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using C1.FenleVelClient.NativeSerialization;
using C1.FenleVelClient.Serialization;
using C1.FenleVelClient.Scripting;
using SmartAssembly.Attributes;

namespace C1.FenleVelClient {
    /// <summary>
    /// This is the base for one run inside a paragraph. It holds a hyperlink, an inline style and
    /// user data, and knows its owning collection.
    /// </summary>
    [Obfuscation( Exclude = true, ApplyToMembers = false )]
    [DoNotObfuscate]
    [C1ClassSerialization( true )]
    abstract class ParagraphObject : IStyleOwner, ICloneable, IOwnedCollectionItem, IDocumentLocation, IC1NativeSerializable {
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal const int c_pidFirst = 1;

        /// <summary>
        /// These ids are 1 to 4, and subclasses start theirs at c_pidFirst + 1000. The id at
        /// c_pidFirst + 3 is not written or read here.
        /// </summary>
        const int c_pidHyperlink = c_pidFirst;
        const int c_pidStyle = c_pidFirst + 1;
        const int c_pidUserData = c_pidFirst + 2;
        const int c_pidCalculatedValues = c_pidFirst + 3;

        // PLEASE DON'T FORGET TO UPDATE GetFonts if you add something new

        [C1ParentReference]
        ParagraphObjectCollection _owner;

        [XmlElement( "Hyperlink" )]
        C1Hyperlink _hyperlink;
        //    This is the style of this paragraph object. 
        //    It is a non-inheritable inline style, since each device will have a different symbolic font size,
        //    and therefore will render this paragraph's width or height differently.
        //    The parenthood of this style does not matter. An inline style can be created and 
        //    assigned to this._style, provided its parent property is not set.
        [C1ReferenceDest]
        [C1TypeSerialization( C1TypeSerializationEnum.None )]
        [XmlElement( "Style" )]
        Style _style;

        [C1TypeSerialization( C1TypeSerializationEnum.Default )]
        [C1CheckSerializable]
        [XmlElement( "UserData" )]
        [C1IgnoreDeserializeError]        
        object _userData;

        //---------------------------------------------------------
        // Methods for subclasses to implement
        // This method returns the length of this paragraph object in characters.
        protected abstract int GetLength();

        protected abstract ParagraphObject CreateSame();
        //---------------------------------------------------------

        /// <summary>
        /// Creates an instance of the <see cref="ParagraphObject" /> class.
        /// </summary>
        public ParagraphObject() {
        }
        //-------------------------------------------------------------
        // NativeSerialization
        internal virtual void NS_Serialize( C1WriterBase writer ) {
            // Null or empty members are not written, so after a round trip they stay null rather
            // than becoming empty objects.
            writer.WriteObjectPropIfNotNull( c_pidHyperlink, _hyperlink, false, false );
            writer.WriteStylePropIfNotEmpty( c_pidStyle, _style );
            writer.WriteObjectPropIfNotNull( c_pidUserData, _userData, false, false );
        }

        internal virtual void NS_Deserialize( C1ReaderBase reader ) {
            // always set the owner of the deserialized paragraph
            _owner = (ParagraphObjectCollection)reader.Serializer.ParentObject;

            // Each property is handed to the virtual reader, so subclasses pick out their own ids
            // and pass the rest back here.
            while ( reader.ReadProp() ) {
                NS_DeserializeProp( reader );
            }
        }

        internal virtual void NS_DeserializeProp( C1ReaderBase reader ) {
            switch ( reader.PropId ) {
            case c_pidHyperlink:
                _hyperlink = (C1Hyperlink)reader.ReadObject( _hyperlink, null, typeof( C1Hyperlink ) );
                break;
            
            case c_pidStyle:
                _style = reader.ReadStyle( _style );
                break;

            // User data is read with no existing instance and no expected type, so it takes
            // whatever type was stored.
            case c_pidUserData:
                _userData = reader.ReadObject( null, null, null );
                break;
            }
        }

        //---------------------------------------------------------
        // used to serialize this._style as the paragraph's Style
        [Obfuscation( Exclude = true )]
        [DoNotObfuscate]
        protected bool ShouldSerializeStyle() {
            // This is false both when no style was ever created and when the created style holds
            // nothing to write.
            return ( _style != null ) && _style.ShouldSerialize();
        }

        //---------------------------------------------------------
        /// <internalonly/>
        internal virtual void GetFonts( C1PrintDocument.UniqueFonts fonts ) {
            // The style is checked for null directly, because reading Style would create an empty
            // inline style.
            if ( _style != null ) {
                fonts.AddStyle( _style );
            }
        }

        //---------------------------------------------------------
        // internal properties
        /// <internalonly/>
        internal ParagraphObjectCollection OwnerInt {
            get {
                return _owner;
            }
            set {
                _owner = value;
            }
        }

        //---------------------------------------------------------
        // public properties
        /// <summary>
        ///	Gets or sets the <see cref="C1Hyperlink"/> object associated with this paragraph object.
        /// </summary>
        public C1Hyperlink Hyperlink {
            get { return _hyperlink; }
            set { _hyperlink = value; }
        }

        /// <summary>
        /// Gets the style of this paragraph object.
        /// </summary>
        public Style Style {
            get {
                if ( _style == null ) {
                    // The inline style is made on first access, so reading Style always creates
                    // and keeps one.
                    _style = Style.CreateInlineStyle( this );
                }

                return _style;
            }
        }

        /// <summary>
        /// Gets the paragraph object collection that owns this paragraph object.
        /// </summary>
        public ParagraphObjectCollection Owner {
            get { return _owner; }
        }

        /// <summary>
        /// Gets the paragraph that owns this paragraph object.
        /// </summary>
        public RenderParagraph RenderParagraph {
            // This is null while the object is not in a collection or the collection has no
            // paragraph owner.
            get { return (_owner == null) ? null : _owner.RenderParagraph; }
        }

        /// <summary>
        /// Gets the owner <see cref="C1PrintDocument"/>.
        /// </summary>
        public C1PrintDocument Document {
            get { return (this.RenderParagraph == null) ? null : this.RenderParagraph.Document; }
        }

        /// <summary>
        /// Only the hyperlink and the style are copied here. Owner and user data are not, so a
        /// clone starts out detached and without user data.
        /// </summary>
        public virtual void AssignFrom( ParagraphObject source ) {
            // 1. Hyperlink
            if ( source.Hyperlink != null ) {
                // The hyperlink is cloned rather than shared, so editing the copy's link leaves
                // the source unchanged.
                _hyperlink = source.Hyperlink.Clone();
            } else {
                _hyperlink = null;
            }

            // 2. Style
            if ( source._style != null ) {
                this.Style.AssignNonInheritedFrom( source.Style );
            } else {
                _style = null;
            }

            // DO NOT assign other properties.
        }

        /// <summary>
        /// Returns a copy of the paragraph object instance.
        /// </summary>
        /// <returns>A copy of the paragraph object instance.</returns>
        public ParagraphObject Clone() {
            // CreateSame gives the right subclass, and the virtual AssignFrom then copies the
            // members that subclass adds.
            ParagraphObject obj = this.CreateSame();
            obj.AssignFrom( this );
            return obj;
        }

        /// <summary>
        /// Gets the index of this <see cref="ParagraphObject"/>
        /// instance in the parent <see cref="ParagraphObjectCollection"/> collection.
        /// </summary>
        /// <returns>Integer value that represents the index.</returns>
        public int IndexInOwner {
            get {
                // Returns -1 when the object has no owner.
                return ( _owner == null ) ? -1 : _owner.IndexOf( this );
            }
        }

        /// <summary>
        /// Gets the offset in characters from the beginning of the owner paragraph
        /// to the beginning of this paragraph object.
        /// </summary>
        /// <returns>Offset of this instance from the beginning of the parent text, in characters.</returns>
        public int PositionInText {
            // Returns -1 with no owner, 0 for the first object, and otherwise the sum of the
            // lengths before this one. For example, after "ab" and an image it is 3.
            get {
                if ( Owner == null ) {
                    return -1;
                }

                int pos = 0;

                // If this object is not found in Owner, the loop runs to the end and returns the
                // length of the whole paragraph.
                foreach ( ParagraphObject paragraphObject in Owner ) {
                    if ( paragraphObject == this ) {
                        break;
                    }

                    pos += paragraphObject.TextLength;
                }

                return pos;
            }
        }

        /// <summary>
        /// Gets the length of this paragraph object in characters.
        /// </summary>
        /// <returns>Integer value that represents the length of this <see cref="ParagraphObject" /> object.</returns>
        public int TextLength {
            get {
                return GetLength();
            }
        }

        /// <summary>
        /// Gets or sets user-defined data associated with this paragraph object.
        /// </summary>
        /// <returns>An object that contains user-defined data associated with this paragraph object.</returns>
        public object UserData {
            get {
                return _userData;
            }
            set {
                _userData = value;
            }
        }

        //---------------------------------------------------------
        // IStyleOwner
        object IStyleOwner.GetProp( int propKey, IScriptContext context ) {
            // All three style lookups return null, so this object supplies no values of its own
            // and the ambient parent decides.
            return null;
        }

        object IStyleOwner.GetAmbientPropValue( int propKey, IScriptContext context ) {
            return null;
        }

        object IStyleOwner.GetNonAmbientPropValue( int propKey, IScriptContext context ) {
            return null;
        }

        IStyleOwner IStyleOwner.AmbientParent {
            // For ambient style values, the paragraph that owns this object acts as the parent.
            get { return (this.RenderParagraph == null) ? null : this.RenderParagraph; }
        }

        Style IStyleOwner.Style {
            get { return this.Style; }
        }

        Dictionary IStyleOwner.Dictionary {
            // This dereferences RenderParagraph without a null check, so it needs an attached
            // object.
            get { return ((IStyleOwner)this.RenderParagraph).Dictionary; }
        }

        //---------------------------------------------------------
        // ICloneable & IOwnedCollectionItem
        object ICloneable.Clone() {
            return Clone();
        }

        object IOwnedCollectionItem.Owner {
            get {
                return _owner;
            }
            set {
                // The cast throws if the collection passes an owner of any other type.
                _owner = (ParagraphObjectCollection)value;
            }
        }

        //---------------------------------------------------------
        // IC1NativeSerializable
        void IC1NativeSerializable.Serialize( C1WriterBase writer ) {
            this.NS_Serialize( writer );
        }

        void IC1NativeSerializable.Deserialize( C1ReaderBase reader ) {
            this.NS_Deserialize( reader );
        }
    } // end of ParagraphObject.
} // end of namespace C1.FenleVelClient.
