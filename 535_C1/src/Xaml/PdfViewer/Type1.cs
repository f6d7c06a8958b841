using System.Collections.Generic;
using C1.Font;
using C1.Font.Shape;
#if UWP
#else
#endif

namespace C1.Xaml.PdfViewer
{
    internal class Type1 : PdfFont
    {
        private C1.Font.CFFTypeSourceParser cffTypeSourceParser;

        internal C1.Font.CFFTypeSourceParser CFFTypeSourceParser
        {
            get
            {
                if (this.cffTypeSourceParser == null)
                {
                    this.cffTypeSourceParser = CreateCCFFontSourceParser();
                }
                return cffTypeSourceParser;
            }
        }

        private Type1FontSourceParser type1FontSourceParser;
        internal Type1FontSourceParser Type1FontSourceParser
        {
            get { return type1FontSourceParser; }
        }

        private C1.Font.FontSourceParser fontSourceParser;

        protected override C1.Font.FontSourceParser FontSourceParser
        {
            get
            {
                if(this.fontSourceParser == null)
                {
                    if (this.FontDescriptor != null)
                    {
                        if (this.fontFile3 != null)
                        {
                            return CFFTypeSourceParser;
                        }
                        else if (this.fontFile != null)
                        {
                            var data = this.fontFile.GetStreamData();
                            type1FontSourceParser = new Type1FontSourceParser(data);
                            return type1FontSourceParser;
                        }
                        else
                        {
                            type1FontSourceParser = new Type1FontSourceParser(this.BaseFont, null);
                            return type1FontSourceParser;
                        }
                    }
                    else
                    {
                        type1FontSourceParser = new Type1FontSourceParser(this.BaseFont, null);
                        return type1FontSourceParser;
                    }
                }
                return this.fontSourceParser;
            }
        }

        public Type1(PdfObject fontObject, PdfParser parser) : base(fontObject, parser)
        {

        }

        public override IEnumerable<CharObject> GetCharObject(byte[] value)
        {
            if (this.cffTypeSourceParser != null)
            {
                return GetCharObjectFromCFF(value);
            }
            else
            {
                return base.GetCharObject(value);
            }
        }

        private IEnumerable<CharObjectF> GetCharObjectFromCFF(byte[] value)
        {
            foreach (var item in value)
            {
                var charId = item;
                string name;
                if (this.Encoding != null && this.Encoding.names != null)
                {
                    name = this.Encoding.GetName(charId);
                }
                else
                {
                    name = this.CFFTypeSourceParser.GetGlyphName(charId);
                }

                var charObject = new CharObjectF();
                charObject.Name = name;
                charObject.GlyphIndex = this.CFFTypeSourceParser.GetGlyphId(name);
                charObject.CharId = new CharIndex(charId);
                yield return charObject;
            }
        }
    }
}
