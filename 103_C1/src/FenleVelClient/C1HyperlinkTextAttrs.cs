/*
 * Text styling for one hyperlink state: a back color, a fore color and an underline flag, with
 * three shared default instances. The native serializer writes the three fields under fixed
 * property ids. The reader loops over properties and passes each one to a virtual per-property
 * handler. MixWith merges two instances, filling this instance's empty colors and false underline
 * from the other. Outside callers can read the fields but cannot set them; only the constructors
 * and deserialization write them. Equals and GetHashCode both use all three fields.
 */
using System;
using SmartAssembly.Attributes;
using C1.FenleVelClient.Serialization;
using System.Drawing;
using System.Reflection;

namespace C1.FenleVelClient
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [C1ClassSerialization(true)]
    internal class C1HyperlinkTextAttrs : C1HyperlinkAttrs, C1.FenleVelClient.NativeSerialization.IC1NativeSerializable
    {

        /// <summary>
        /// Shared instances returned by the static default properties: the visited instance uses
        /// magenta text and the normal one uses blue, with neither underlined and no back color.
        /// </summary>
        private static C1HyperlinkTextAttrs s_VisitedDefault = new C1HyperlinkTextAttrs(Color.Empty, Color.Magenta, false);
        private static C1HyperlinkTextAttrs s_NormalDefault = new C1HyperlinkTextAttrs(Color.Empty, Color.Blue, false);
        /// <summary>
        /// Both colors keep their Color.Empty initializers, so the hover default only adds
        /// underlining.
        /// </summary>
        private static C1HyperlinkTextAttrs s_HoverDefault = new C1HyperlinkTextAttrs(true);

    #region Public Section
        /// <summary>
        /// Leaves both colors empty and underline false, which is the state IsDefault reports as
        /// default.
        /// </summary>
        public C1HyperlinkTextAttrs()
        {
        }

        public C1HyperlinkTextAttrs(Color backColor, Color foreColor, bool underline)
        {
            _backColor = backColor;
            _foreColor = foreColor;
            _underline = underline;
        }

        public C1HyperlinkTextAttrs(bool underline)
        {
            _underline = underline;
        }

        void C1.FenleVelClient.NativeSerialization.IC1NativeSerializable.Serialize(C1.FenleVelClient.NativeSerialization.C1WriterBase writer)
        {
            NS_Serialize(writer);
        }

        void C1.FenleVelClient.NativeSerialization.IC1NativeSerializable.Deserialize(C1.FenleVelClient.NativeSerialization.C1ReaderBase reader)
        {
            NS_Deserialize(reader);
        }

        internal virtual void NS_Serialize(C1.FenleVelClient.NativeSerialization.C1WriterBase writer)
        {
            // Each call passes a default beside the value (Color.Empty, Color.Empty and false),
            // the same values the field initializers and IsDefault use.
            writer.WriteColorProp(c_pidBackColor, _backColor, Color.Empty);
            writer.WriteColorProp(c_pidForeColor, _foreColor, Color.Empty);
            writer.WriteBoolProp(c_pidUnderline, _underline, false);
        }

        internal virtual void NS_Deserialize(C1.FenleVelClient.NativeSerialization.C1ReaderBase reader)
        {
            // ReadProp advances to the next property until none remain; each property is handled
            // by the virtual NS_DeserializeProp so a derived class can add ids.
            while (reader.ReadProp())
            {
                NS_DeserializeProp(reader);
            }
        }

        internal virtual void NS_DeserializeProp(C1.FenleVelClient.NativeSerialization.C1ReaderBase reader)
        {
            // Ids other than the three listed match no case here, so this switch leaves the fields
            // unchanged for them.
            switch (reader.PropId)
            {
                case c_pidBackColor:
                    _backColor = reader.ReadColor();
                    break;
                case c_pidForeColor:
                    _foreColor = reader.ReadColor();
                    break;
                case c_pidUnderline:
                    _underline = reader.ReadBool();
                    break;
            }
        }
        #endregion	

    #region Protected section

        /// <summary>
        /// Follows the System.ComponentModel ShouldSerialize naming convention for deciding whether
        /// a property value is persisted; it is true only when a back color is set.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        protected bool ShouldSerializeBackColor()
        {
            return !Utils.IsColorEmpty(_backColor);
        }

        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        protected bool ShouldSerializeForeColor()
        {
            return !Utils.IsColorEmpty(_foreColor);
        }

        /// <summary>
        /// True only when all three fields match their initial values; setting any one color or the
        /// underline makes it false.
        /// </summary>
        protected override bool IsDefault()
        {
            return Utils.IsColorEmpty(_backColor) &&
                    Utils.IsColorEmpty(_foreColor) && !_underline;
        }

        #endregion	

        internal override C1HyperlinkAttrs MixWith(C1HyperlinkAttrs other)
        {
            // A non-text attribute set contributes nothing, so this instance is returned
            // unchanged.
            if (!(other is C1HyperlinkTextAttrs))
                return this;

            // When both colors are set and underline is true, nothing can be filled in from the
            // other, so no new object is created.
            if (!Utils.IsColorEmpty(_backColor) &&
                !Utils.IsColorEmpty(_foreColor) &&
                _underline)
                return this;

            C1HyperlinkTextAttrs other1 = (C1HyperlinkTextAttrs)other;

            // Example: this (Empty, Red, false) mixed with other (Yellow, Blue, true) gives a new
            // (Yellow, Red, true); neither input changes.
            Color mix_backColor = Utils.IsColorEmpty(_backColor) ? other1._backColor : _backColor;
            Color mix_foreColor = Utils.IsColorEmpty(_foreColor) ? other1._foreColor : _foreColor;
            // Underline can only be added by mixing, never removed, because the two flags are
            // OR-ed.
            bool mix_underline = _underline || other1.Underline;

            return new C1HyperlinkTextAttrs(mix_backColor, mix_foreColor, mix_underline);
        }

        public override bool Equals(object obj)
        {
            C1HyperlinkTextAttrs a = obj as C1HyperlinkTextAttrs;

            // Compares all three fields; a null or any other type goes to base.Equals.
            if (a != null)
                return a._backColor == _backColor && a._foreColor == _foreColor && a._underline == _underline;
            else
                return base.Equals(obj);
        }
        public override int GetHashCode()
        {
            // XOR of the three field hashes, so objects that Equals calls equal hash alike;
            // swapping back and fore colors gives the same hash.
            return _backColor.GetHashCode() ^ _foreColor.GetHashCode() ^ _underline.GetHashCode();
        }

        public Color BackColor
        {
            get { return _backColor; }
        }
        public Color ForeColor
        {
            get { return _foreColor; }
        }
        public bool Underline
        {
            get { return _underline; }
        }

        public static C1HyperlinkTextAttrs VisitedDefault
        {
            get { return s_VisitedDefault; }
        }
        public static C1HyperlinkTextAttrs NormalDefault
        {
            get { return s_NormalDefault; }
        }
        public static C1HyperlinkTextAttrs HoverDefault
        {
            get { return s_HoverDefault; }
        }

        #region Private data
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal const int c_pidFirst = 1;
        private const int c_pidBackColor = 1;
        private const int c_pidForeColor = 2;
        private const int c_pidUnderline = 3;
        /// <summary>
        /// The XmlAttribute names give the attribute names these fields take in XML serialization.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        [System.Xml.Serialization.XmlAttribute("Underline")]
        private bool _underline;
        [System.Xml.Serialization.XmlAttribute("BackColor")]
        private Color _backColor = Color.Empty;
        [System.Xml.Serialization.XmlAttribute("ForeColor")]
        private Color _foreColor = Color.Empty;
		#endregion
    }	
}
