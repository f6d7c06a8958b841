/*
 * Models marked-content tags: each tag reports its tag name through an abstract method. Tags with
 * properties keep them in one property dictionary that is created on first use. Typed get/set
 * helpers turn optional values into dictionary entries and back, and remove the entry when a value
 * is cleared. That is how the custom, MCID and artifact tags expose plain C# properties backed by
 * the same dictionary.
 */
using System.Collections.Generic;
using System.Drawing;
using GrapeCity.Documents.Pdf.Writer;
using GrapeCity.Documents.Pdf.Spec;

namespace GrapeCity.Documents.Pdf.MarkedContent
{
    /// <summary>
    /// By default a tag reports no properties; the property base overrides this.
    /// </summary>
    internal abstract class TagBase
    {
        private protected abstract string GetTagName();

        public virtual bool HasProperties => false;
    }

    internal abstract class TagPropsBase : TagBase
    {
        IPdfDictHolder _properties;
        
        /// <summary>
        /// Returns defValue both when no dictionary exists and when it is empty, so reading a
        /// property never allocates the dictionary.
        /// </summary>
        private protected string GetName(string key, string defValue)
        {
            if (!HasProperties)
                return defValue;
            return _properties.GetName(key, defValue);
        }
        
        /// <summary>
        /// A null or empty value deletes the key rather than storing an empty entry. Because
        /// setters go through Properties, even a removal creates the dictionary if it is absent.
        /// </summary>
        private protected void SetName(string key, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                Properties.Value.Remove(key);
                return;
            }

            Properties.Value[key] = value;
        }
        
        private protected int? GetInt(string key, int? defValue)
        {
            if (!HasProperties)
                return defValue;
            return _properties.GetInt(key, defValue);
        }
        
        private protected void SetInt(string key, int? value)
        {
            if (!value.HasValue)
            {
                Properties.Value.Remove(key);
                return;
            }

            Properties.Value[key] = value.Value;
        }

        private protected RectangleF? GetRect(string key, RectangleF? defValue)
        {
            if (!HasProperties)
                return defValue;
            return _properties.GetRect(key, defValue);
        }

        /// <summary>
        /// The rectangle is stored as a PdfArray built from it; null removes the entry.
        /// </summary>
        private protected void SetRect(string key, RectangleF? value)
        {
            if (!value.HasValue)
            {
                Properties.Value.Remove(key);
                return;
            }

            Properties.Value[key] = new PdfArray(value.Value);
        }

        /// <summary>
        /// An allocated but empty dictionary still counts as having no properties, so clearing
        /// every value makes the tag property-less again.
        /// </summary>
        public override bool HasProperties => _properties != null && _properties.Value.Count > 0;
        /// <summary>
        /// The first read allocates an empty PdfDict. The internal setter lets an existing
        /// dictionary holder be attached as is.
        /// </summary>
        public IPdfDictHolder Properties
        {
            get
            {
                if (_properties == null) 
                    _properties = new PdfDict();
                return _properties;
            }
            internal set => _properties = value;
        }
    }

    internal class TagCustom : TagPropsBase
    {
        string _name;

        private protected override string GetTagName()
        {
            return _name;
        }
        
        public string Name
        {
            get => _name;
            set => _name = value;
        }
    }
    
    /// <summary>
    /// ContentType serves as the tag name, while the MCID is an entry in the property dictionary,
    /// so setting MCID to null removes that entry.
    /// </summary>
    internal class TagMcid : TagPropsBase
    {
        string _contentType;

        public TagMcid()
        {

        }

        public TagMcid(string contentType, int mcid)
        {
            _contentType = contentType;
            MCID = mcid;
        }

        private protected override string GetTagName()
        { 
            return _contentType; 
        }

        public string ContentType
        {
            get => _contentType;
            set => _contentType = value;
        }

        public int? MCID
        {
            get => GetInt("MCID", null);
            set => SetInt("MCID", value);
        }
    }
    
    /// <summary>
    /// The tag name is always "Artifact". Type, Subtype and BBox are dictionary entries, and the
    /// nested classes hold the string constants offered for them.
    /// </summary>
    internal class TagArtifact : TagPropsBase
    {
        private protected override string GetTagName()
        {
            return "Artifact";
        }

        public static class Subtypes
        {
            public const string Header = "Header";
            public const string Footer = "Footer";
            public const string Watermark = "Watermark";
        }

        public static class Types
        {
            public const string TypePagination = "Pagination";
            public const string TypeLayout = "Layout";
            public const string TypePage = "Page";
            public const string TypeBackground = "Background";
        }
        
        /// <summary>
        /// Returns an empty string when the entry is absent; assigning null or an empty string
        /// removes it.
        /// </summary>
        public string Type
        {
            get => GetName("Type", string.Empty);
            set => SetName("Type", value);
        }

        public string Subtype
        {
            get => GetName("Subtype", string.Empty);
            set => SetName("Subtype", value);
        }

        
        public RectangleF? BBox
        {
            get => GetRect("BBox", null);
            set => SetRect("BBox", value);
        }
    }
}
