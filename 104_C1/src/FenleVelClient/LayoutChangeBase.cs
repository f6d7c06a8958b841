/*
 * Defines layout-change objects that can be cloned and written to or read from a native stream of
 * numbered properties. The base class gives empty hooks, and each subclass overrides only the ones
 * its state needs. Clone builds a fresh instance of the runtime type, then copies state into it
 * through AssignFrom. Reading loops over the stream's properties and hands each one to
 * NS_DeserializeProp, which subclasses switch on by property id before falling back to the base.
 * The new-page and no-break changes hold a document reference and a page layout, and pass the
 * document on to the layout whenever either one is set.
 */
using System;
using C1.FenleVelClient.NativeSerialization;
using C1.FenleVelClient.Serialization;
using ComponentModel=System.ComponentModel;
using SmartAssembly.Attributes;
using System.Xml.Serialization;
using System.Reflection;

namespace C1.FenleVelClient
{
    [DoNotObfuscate]
    [C1ClassSerialization(allowProtectedPropertySetter: true)]
    abstract class LayoutChangeBase : ICloneable, IC1NativeSerializable
    {
        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
        internal const int c_pidFirst = 1;

        internal virtual void NS_Serialize(C1WriterBase writer)
        {
        }

        internal virtual void NS_Deserialize(C1ReaderBase reader)
        {
            // ReadProp moves to the next property and returns false when none are left. Any id
            // that no override claims ends up in the empty base NS_DeserializeProp.
            while (reader.ReadProp())
                NS_DeserializeProp(reader);
        }

        internal virtual void NS_DeserializeProp(C1ReaderBase reader)
        {
        }

        internal virtual void SetDocument(C1PrintDocument doc)
        {
        }

        internal virtual void GetFonts(C1PrintDocument.UniqueFonts fonts)
        {
        }

        #region ICloneable interface

        public virtual void AssignFrom(LayoutChangeBase source)
        {
        }

        public LayoutChangeBase Clone()
        {
            // Every subclass needs a parameterless constructor, public or not, or this lookup
            // finds nothing to invoke.
            LayoutChangeBase lcb = (LayoutChangeBase)GetType().GetConstructor(
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, Utils.EmptyTypeArray, null).Invoke(null);
            // The overrides of AssignFrom copy layout data but not the document reference, so a
            // clone has no document until SetDocument is called on it.
            lcb.AssignFrom(this);
            return lcb;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion

        #region IC1NativeSerializable interface

        void IC1NativeSerializable.Serialize(C1WriterBase writer)
        {
            NS_Serialize(writer);
        }

        void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
        {
            NS_Deserialize(reader);
        }

        #endregion IC1NativeSerializable interface
    }

    [DoNotObfuscate]
    class LayoutChangeNewPage : LayoutChangeBase
    {
        [XmlAttribute("Document")]
        [C1Reference]
        C1PrintDocument _doc;

        [XmlElement("PageLayout")]
        PageLayout _pageLayout;

        internal const PageDirectionEnum c_DefDirection = PageDirectionEnum.Default;
        [XmlAttribute("Direction")]
        [ComponentModel.DefaultValue(PageDirectionEnum.Default)]
        PageDirectionEnum _direction = c_DefDirection;

        internal const bool c_DefNested = false;
        [XmlAttribute("Nested")]
        [ComponentModel.DefaultValue(c_DefNested)]
        Boolean _nested = c_DefNested;

        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
        internal new const int c_pidFirst = LayoutChangeBase.c_pidFirst + 1000;
        const int c_pidDoc = c_pidFirst;
        const int c_pidPageLayout = c_pidFirst + 1;
        const int c_pidDirection = c_pidFirst + 2;
        const int c_pidNested = c_pidFirst + 3;

        public LayoutChangeNewPage() : base() { }
        public LayoutChangeNewPage(PageLayout pageLayout)
        {
            _pageLayout = pageLayout;
        }

        #region NativeSerialization

        internal override void NS_Serialize(C1WriterBase writer)
        {
            base.NS_Serialize(writer);
            // The document goes out as a reference rather than a nested object, and it is read
            // back through ReadRef.
            writer.WriteRefProp(c_pidDoc, _doc);
            writer.WriteObjectPropIfNotNull(c_pidPageLayout, _pageLayout, false, false);
            // Each default passed here is the same constant the field starts with, so a property
            // missing on read leaves the field at that value.
            writer.WriteEnumProp(c_pidDirection, (int)_direction, (int)c_DefDirection);
            writer.WriteBoolProp(c_pidNested, _nested, c_DefNested);
        }

        internal override void NS_Deserialize(C1ReaderBase reader)
        {
            // Unlike LayoutChangeNoBreak, this adds no step after reading, so the document is not
            // passed to the page layout that was read.
            base.NS_Deserialize(reader);
        }

        internal override void NS_DeserializeProp(C1ReaderBase reader)
        {
            switch (reader.PropId)
            {
                case c_pidDoc:
                    // The document is delivered through a callback rather than returned, so _doc
                    // is set inside the lambda.
                    reader.ReadRef((object obj) => { _doc = (C1PrintDocument)obj; });
                    break;
                case c_pidPageLayout:
                    _pageLayout = (PageLayout)reader.ReadObject(_pageLayout, null, typeof(PageLayout));
                    break;
                case c_pidDirection:
                    _direction = (PageDirectionEnum)reader.ReadEnum();
                    break;
                case c_pidNested:
                    _nested = reader.ReadBool();
                    break;
                default:
                    base.NS_DeserializeProp(reader);
                    break;
            }
        }

        #endregion NativeSerialization

        internal override void SetDocument(C1PrintDocument doc)
        {
            // Keeps this change and its page layout pointing at the same document. With no layout,
            // only the field changes.
            _doc = doc;
            if (_pageLayout != null)
                _pageLayout.SetDocument(doc);
        }

        internal override void GetFonts(C1PrintDocument.UniqueFonts fonts)
        {
            // Fonts are registered only when a page layout exists. A change without one adds
            // nothing.
            if (_pageLayout != null)
                fonts.AddPageLayout(_pageLayout);
        }

        #region ICloneable interface

        public override void AssignFrom(LayoutChangeBase source)
        {
            // A source of another LayoutChangeBase type copies nothing here, and this object keeps
            // its own values.
            LayoutChangeNewPage np = source as LayoutChangeNewPage;
            if (np != null)
            {
                _direction = np._direction;
                _nested = np._nested;
                // The layout is cloned instead of shared, so editing the copy's layout does not
                // touch the source's.
                _pageLayout = np._pageLayout == null ? null : np._pageLayout.Clone();
            }
            base.AssignFrom(source);
        }

        #endregion

        public PageLayout PageLayout
        {
            get { return _pageLayout; }
            set
            {
                // Passes whatever _doc holds now, which is null if SetDocument has not been called
                // yet.
                _pageLayout = value;
                if (_pageLayout != null)
                    _pageLayout.SetDocument(_doc);
            }
        }

        public PageDirectionEnum Direction
        {
            get { return _direction; }
            set { _direction = value; }
        }

        public Boolean Nested
        {
            get { return _nested; }
            set { _nested = value; }
        }
    }

    /// <summary>
    /// A marker with no state of its own. Every hook is the base no-op, and Clone gives a new empty
    /// instance.
    /// </summary>
    [DoNotObfuscate]
    class LayoutChangeNewColumn : LayoutChangeBase
    {
        public LayoutChangeNewColumn() : base() { }
    }

    /// <summary>
    /// Also a marker with no state. Only its type carries meaning.
    /// </summary>
    [DoNotObfuscate]
    class LayoutChangeNewLine : LayoutChangeBase
    {
        public LayoutChangeNewLine() : base() { }
    }

    [DoNotObfuscate]
    class LayoutChangeNoBreak : LayoutChangeBase
    {
        [C1Reference]
        [XmlAttribute("Document")]
        C1PrintDocument _doc;

        [XmlElement("PageLayout")]
        PageLayout _pageLayout;

        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
        internal new const int c_pidFirst = LayoutChangeBase.c_pidFirst + 1000;
        const int c_pidDoc = c_pidFirst;
        const int c_pidPageLayout = c_pidFirst + 1;

        public LayoutChangeNoBreak() : base() { }
        public LayoutChangeNoBreak(PageLayout pageLayout)
        {
            _pageLayout = pageLayout;
        }

        #region NativeSerialization

        internal override void NS_Serialize(C1WriterBase writer)
        {
            base.NS_Serialize(writer);
            writer.WriteRefProp(c_pidDoc, _doc);
            writer.WriteObjectPropIfNotNull(c_pidPageLayout, _pageLayout, false, false);
        }

        internal override void NS_Deserialize(C1ReaderBase reader)
        {
            base.NS_Deserialize(reader);
            // Runs after the property loop, so both the document and the layout are read whatever
            // order they came in before the document is passed to the layout.
            SetDocument(_doc);
        }

        internal override void NS_DeserializeProp(C1ReaderBase reader)
        {
            switch (reader.PropId)
            {
                case c_pidDoc:
                    reader.ReadRef((object obj) => { _doc = (C1PrintDocument)obj; });
                    break;
                case c_pidPageLayout:
                    _pageLayout = (PageLayout)reader.ReadObject(_pageLayout, null, typeof(PageLayout));
                    break;
                default:
                    base.NS_DeserializeProp(reader);
                    break;
            }
        }

        #endregion NativeSerialization

        internal override void SetDocument(C1PrintDocument doc)
        {
            _doc = doc;
            if (_pageLayout != null)
                _pageLayout.SetDocument(doc);
        }

        internal override void GetFonts(C1PrintDocument.UniqueFonts fonts)
        {
            if (_pageLayout != null)
                fonts.AddPageLayout(_pageLayout);
        }

        #region ICloneable interface

        public override void AssignFrom(LayoutChangeBase source)
        {
            LayoutChangeNoBreak nb = source as LayoutChangeNoBreak;
            if (nb != null)
            {
                // Only the layout is copied. The document reference stays as it was on this
                // object.
                _pageLayout = nb._pageLayout == null ? null : nb._pageLayout.Clone();
            }
            base.AssignFrom(source);
        }

        #endregion

        public PageLayout PageLayout
        {
            get { return _pageLayout; }
            set
            {
                _pageLayout = value;
                // Like the new-page setter, this ties the assigned layout to the current document,
                // and it skips null layouts.
                if (_pageLayout != null)
                    _pageLayout.SetDocument(_doc);
            }
        }
    }
}
