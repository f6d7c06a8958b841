using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

#if WINDOWS_UWP
namespace C1.Xaml.Excel.Tokens
#else
namespace C1.ZenraFen.Tokens
#endif
{
    /// <summary>
    /// Base for 3-D operands. Write emits only the token byte, and subclasses append their own
    /// fields.
    /// </summary>
    internal abstract class Operand3dToken : OperandToken
    { 
        public Operand3dToken(C1XLBook book)
            : base(book)
        { 
        }

        public override void Write(BinaryWriter bw)
        {
            bw.Write(this.RealIdentifier);
        }
    }

    /// <summary>
    /// Name reached through the external-sheet table: a sheet-table index, a name index stored
    /// 1-based in the file, and 2 reserved bytes.
    /// </summary>
    internal class ExternalNameToken : Operand3dToken
    {
        public ExternalNameToken(C1XLBook book)
            : base(book)
        {
            ParamClass = ParamClassType.Ref;
            SheetIndex = -1;
            NameIndex = -1;
        }

        public ExternalNameToken(C1XLBook book, int isheet, int iname)
            : this(book)
        {
            SheetIndex = isheet;
            NameIndex = iname;
        }

        public int SheetIndex { get; set; }
        public int NameIndex { get; set; }

        public XLSheet[] Sheets
        {
            get
            {
                List<XLSheet> sheets = new List<XLSheet>();
                // An out-of-range sheet-table index yields an empty array rather than an
                // exception.
                if (SheetIndex >= 0 && SheetIndex < Book._extSheets.Count)
                {
                    var sheet = Book._extSheets[SheetIndex];
                    for (int i = sheet.FirstIndex; i <= sheet.LastIndex; i++)
                    {
                        sheets.Add(Book.Sheets[i]);
                    }
                }
                return sheets.ToArray();
            }
        }

        public override int Length
        {
            get { return 7; }
        }

        public override TokenType Identifier
        {
            get { return TokenType.NameX; }
        }

        public override void Read(BinaryReader br)
        {
            base.Read(br);
            this.SheetIndex = br.ReadUInt16();
            // The name index is stored 1-based and held 0-based, so a stored 0 becomes -1.
            this.NameIndex = br.ReadUInt16() - 1;
            br.BaseStream.Position += 2; //reserved
        }

        public override void Write(BinaryWriter bw)
        {
            base.Write(bw);
            bw.Write((ushort)SheetIndex);
            bw.Write((ushort)(NameIndex + 1));
            bw.Write((UInt16)0); //reserved
        }

        public override string ToString()
        {
            // External names are looked up first. Book named ranges are used only when the index
            // lies beyond the external-name list; otherwise an empty string is returned.
            if (this.NameIndex >= 0 && this.NameIndex < Book._extNames.Count)
            {
                var extName = Book._extNames[NameIndex];
                StringBuilder sb = new StringBuilder();
                // Names whose formula is #REF! are shown by name alone.
                if (extName.Formula.Equals("#REF!"))
                {
                    sb.Append(extName.Name);
                }
                else
                {
                    if (SheetIndex != -1)
                    {
                        sb.Append(extName.Name).Append('!');
                    }
                    sb.Append(extName.Formula);
                }
                return sb.ToString();
            }
            else if (this.NameIndex >= 0 && this.NameIndex < Book.NamedRanges.Count)
            {
                var name = Book.NamedRanges[NameIndex];
                if (!name.IsEmpty)
                {
                    StringBuilder sb = new StringBuilder();
                    if (name.TabSheet >= 0 && name.TabSheet < Book.Sheets.Count)
                    {
                        sb.Append(Book.Sheets[name.TabSheet].Name).Append('!');
                    }
                    sb.Append(name.Name);
                    return sb.ToString();
                }
            }

            return string.Empty;
        }
    }

}
