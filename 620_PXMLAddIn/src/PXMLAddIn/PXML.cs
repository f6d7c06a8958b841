/*
 * Lets a COM caller rebuild a Word table cell by cell in a grid and get it back as XML. It also
 * turns clipboard content into base64 PNG or reduced RTF, reads files as base64 and adds files to
 * a zip archive. The grid and the archive sit in static fields, so all instances share them, and
 * each GetNewGrid or GetNewZip call replaces the previous one. Grid calls belong between
 * GetNewGrid and GetXML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

using Microsoft.Office.Interop.Word;
using C1.Win.BrateTra;

using System.IO;
using System.Windows.Forms;
using Ionic.Zip;
using System.Drawing;
using System.Drawing.Imaging;

namespace PXMLAddIn
{
    /// <summary>
    /// With ClassInterfaceType.None no class interface is generated, so COM clients reach this
    /// object only through the interfaces it implements.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class PXML : IWordTableXml
    {

        /// <summary>
        /// Shared grid read by every grid method; replaced by GetNewGrid and disposed, but not
        /// cleared, by GetXML.
        /// </summary>
        static FlexGrid.ThisGrid FG;
        /// <summary>
        /// Shared archive; stays null until GetNewZip, which is why the zip methods check it before
        /// use.
        /// </summary>
        static Ionic.Zip.ZipFile ZF;
        /// <summary>
        /// Copies the Word selection to the clipboard as a picture, reads it back and returns its
        /// PNG bytes as base64, or an empty string when the clipboard holds no image; the
        /// clipboard's previous contents are lost.
        /// </summary>
        public string GetFigure(Selection sel)
        {
            PictureBox pb = new PictureBox();

            MemoryStream ms = new MemoryStream();
            sel.CopyAsPicture();
            if (Clipboard.ContainsImage() == true)
            {
                pb.Image = Clipboard.GetImage();
                pb.Image.Save(ms, ImageFormat.Png);
                return Convert.ToBase64String(ms.ToArray());
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Fixed rows and columns are set to zero so index 0 is the first table row and column and
        /// every cell holds table content.
        /// </summary>
        public bool GetNewGrid(int rows, int cols)
        {

            FG = new FlexGrid.ThisGrid();
            FG.Clear();
            FG.Rows.Count = rows;
            FG.Cols.Count = cols;

            if(FG == null)
            {
                return false;
            }
            else
            {
                FG.Rows.Count = rows;
                FG.Rows.Fixed = 0;
                FG.Cols.Count = cols;
                FG.Cols.Fixed = 0;
                return true;
            }
        }

        /// <summary>
        /// Indexes at or past the current column count are ignored instead of throwing.
        /// </summary>
        public void SetColWidth(int index,int value)
        {
            if (index >= FG.Cols.Count) { return; }
            FG.Cols[index].Width = value;
        }
        public void SetRowHeight(int index, int value)
        {
            if (index >= FG.Rows.Count) { return; }
            FG.Rows[index].Height = value;
        }
        public void SetCellData(int r1,int c1,int r2,int c2,string value)
        {
            CellRange cr = FG.GetCellRange(r1, c1, r2, c2);
            cr.Data = value;
        }
        /// <summary>
        /// Matches the nine position names case-sensitively and applies the alignment cell by cell
        /// through ChangeCellAlign; any other string, including null, leaves the range unchanged.
        /// </summary>
        public void SetSellaRex(int r1, int c1, int r2, int c2,string align)
        {
            CellRange cr = FG.GetCellRange(r1, c1, r2, c2);

            switch (align)
            {
                case "LeftTop":
                    ChangeCellAlign(cr, TextAlignEnum.LeftTop);
                    break;
                case "LeftCenter":
                    ChangeCellAlign(cr, TextAlignEnum.LeftCenter);
                    break;
                case "LeftBottom":
                    ChangeCellAlign(cr, TextAlignEnum.LeftBottom);
                    break;
                case "CenterTop":
                    ChangeCellAlign(cr, TextAlignEnum.CenterTop);
                    break;
                case "CenterCenter":
                    ChangeCellAlign(cr, TextAlignEnum.CenterCenter);
                    break;
                case "CenterBottom":
                    ChangeCellAlign(cr, TextAlignEnum.CenterBottom);
                    break;
                case "RightTop":
                    ChangeCellAlign(cr, TextAlignEnum.RightTop);
                    break;
                case "RightCenter":
                    ChangeCellAlign(cr, TextAlignEnum.RightCenter);
                    break;
                case "RightBottom":
                    ChangeCellAlign(cr, TextAlignEnum.RightBottom);
                    break;
                default:
                    break;
            }

        }
        /// <summary>
        /// Merges only ranges spanning more than one cell: (2,3,2,3) sums to 0 and is skipped,
        /// while (2,3,2,4) sums to 1 and is merged.
        /// </summary>
        public void MergeCells(int r1, int c1, int r2, int c2)
        {
            if (r2 - r1 + c2 - c1 > 0)
            {
                FG.MergedRanges.Add(r1, c1, r2, c2);
            }
        }
        /// <summary>
        /// The grid is disposed after writing, so a new GetNewGrid is needed before any further
        /// grid call.
        /// </summary>
        public string GetXML()
        {
            string sRetVal= null;

            using (var sw = new StringWriter())
            {
                FG.WriteXml(sw);
                sRetVal = sw.GetStringBuilder().ToString();
                sw.Close();
                FG.Dispose();
            }

            return sRetVal;
        }
        /// <summary>
        /// Stores the clipboard RTF, reduced by GetRTF and aligned per sHA, as the range's data;
        /// the value is null when nothing remains after reduction.
        /// </summary>
        public void PasteData(int r1, int c1, int r2, int c2, string sHA)
        {
            string data = GetRTF(sHA);
            CellRange cr = FG.GetCellRange(r1, c1, r2, c2);
            FG.SetData(cr, data);
        }

        /// <summary>
        /// Loads clipboard RTF into a fresh MyRTB, aligns all paragraphs, strips control words,
        /// normalizes characters and wraps the result as a group ending in \par, e.g. abc becomes
        /// {abc\par}.
        /// </summary>
        public string GetRTF(string sHA)
        {
            string sRetVal = null;
            MyRTB RTB = new MyRTB();
            RTB.Rtf = Clipboard.GetText(TextDataFormat.Rtf); 
            RTB.Text.Replace("(P)", @"(\u10004 ?)");
            RTB.SelectAll();
            switch (sHA)
            {
                case "Left":
                    RTB.SelectionAlignment = HorizontalAlignment.Left;
                    break;
                case "Center":
                    RTB.SelectionAlignment = HorizontalAlignment.Center;
                    break;
                case "Right":
                    RTB.SelectionAlignment =HorizontalAlignment.Right;
                    break;
                default:
                    break;
            }

            // The !!! marker lets paragraph breaks survive the CR/LF removal inside
            // StaticStripRtfCommands so they can be restored as \par afterwards.
            string StrRTF = RTB.Rtf.Replace("\\par\r\n", "!!!");
            StrRTF = MyRTB.StaticStripRtfCommands(StrRTF);
            // Cuts at the last marker, dropping the final break and all after it; with no marker
            // LastIndexOf gives -1 and Remove throws ArgumentOutOfRangeException.
            StrRTF = StrRTF.Remove(StrRTF.LastIndexOf("!!!"));
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(StrRTF);
            sb.Replace("!!!", @"\par");
            // Control characters 0x1D and 0x1E and the en dash become hyphens, no-break space and
            // vertical tab become spaces, and curly double quotes become straight ones.
            sb.Replace("\u001D", "-");
            sb.Replace("\u001E", "-");
            sb.Replace(@"–", "-");
            sb.Replace("\u00A0", " ");
            sb.Replace("\u000B", " ");
            sb.Replace(@"“", @"""");
            sb.Replace(@"”", @"""");
            // Removes INITIAL and a run of five underscores wherever a tab precedes them, together
            // with that tab.
            sb.Replace("\tINITIAL", "");
            sb.Replace("\t_____", "");
            sb.Replace("(\u000C1 P\u000C0))", "(\u000C1\u000Cs36虃?\u000C0\u000Cs24 )");
            
            if (sb.Length > 0)
            {
                sRetVal =  "{" + sb.ToString() + @"\par}" ;
            }
                      
            return sRetVal;

        }

        /// <summary>
        /// Same reduction as GetRTF, but the RTF arrives by pasting into the control, no closing
        /// \par is added and the last GetRTF replacement is not made.
        /// </summary>
        private string GetRTFFromClipBoard(string sHA)
        {
            string sRetVal = null;
            MyRTB RTB = new MyRTB();
            RTB.Paste();
            RTB.SelectAll();
            switch (sHA)
            {
                case"Left":
                    RTB.SelectionAlignment = HorizontalAlignment.Left;
                    break;
                case "Center":
                    RTB.SelectionAlignment = HorizontalAlignment.Center;
                    break;
                case "Right":
                    RTB.SelectionAlignment = HorizontalAlignment.Right;
                    break;
                default:
                    break;
            }
            
            string StrRTF = RTB.Rtf.Replace("\\par\r\n", "!!!");
            StrRTF = MyRTB.StaticStripRtfCommands(StrRTF);
            StrRTF = StrRTF.Remove(StrRTF.LastIndexOf("!!!"));
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append( StrRTF );
            sb.Replace("!!!", @"\par");
            sb.Replace("\u001D", "-");
            sb.Replace("\u001E", "-");
            sb.Replace(@"–", "-");
            sb.Replace("\u00A0", " ");
            sb.Replace("\u000B", " ");
            sb.Replace(@"“", @"""");
            sb.Replace(@"”", @"""");
            sb.Replace("\tINITIAL", "");
            sb.Replace("\t_____", "");

            if (sb.Length > 0)
            {
                sRetVal = "{" + sb.ToString() + @"}";
            }

            return sRetVal;

        }

        /// <summary>
        /// Returns the unstripped RTF of an empty control with the requested alignment, wrapped in
        /// one more pair of braces.
        /// </summary>
        private string GetBlankRTF(string sHA)
        {
            string sRetVal = null;
            MyRTB RTB = new MyRTB();
            RTB.Text = "";
            RTB.SelectAll();
            switch (sHA)
            {
                case "Left":
                    RTB.SelectionAlignment = HorizontalAlignment.Left;
                    break;
                case "Center":
                    RTB.SelectionAlignment = HorizontalAlignment.Center;
                    break;
                case "Right":
                    RTB.SelectionAlignment = HorizontalAlignment.Right;
                    break;
                default:
                    break;
            }

            string StrRTF = RTB.Rtf;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(StrRTF);

            if (sb.Length > 0)
            {
                sRetVal = "{" + sb.ToString() + "}";
            }

            return sRetVal;

        }

        /// <summary>
        /// Reads the whole file into memory; a missing file makes the FileStream constructor throw.
        /// </summary>
        public string GetContent(string filename)
        {
            FileStream fs = new FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            byte[] bs = new byte[fs.Length];
            fs.Read(bs, 0, bs.Length);
            fs.Close();
            return Convert.ToBase64String(bs);
        }

        /// <summary>
        /// Gives each cell its own style, e.g. R2C3Style for row 2, column 3, so its alignment
        /// changes no other cell; a new style starts from the cell's current style and an existing
        /// one is reused.
        /// </summary>
        public void ChangeCellAlign(CellRange cr, TextAlignEnum newAlign)
        {
            for (int r = cr.r1; r <= cr.r2; r++)
            {
                for (int c = cr.c1; c <= cr.c2; c++)
                {
                    CellRange cellrange = FG.GetCellRange(r, c, r, c);
                    string styleName = string.Format("R{0}C{1}Style", r, c);
                    SellaRex style = null;
                    if (FG.Styles.Contains(styleName))
                        style = FG.Styles[styleName];
                    else
                        style = FG.Styles.Add(styleName, cellrange.Style);
                    style.TextAlign = newAlign;
                    cellrange.Style = style;
                }
            }
                       
        }

        /// <summary>
        /// Opens or creates the archive with UTF-8 entry names; constructor exceptions reach the
        /// caller.
        /// </summary>
        public bool GetNewZip(string fileName)
        {
            ZF = new ZipFile(fileName, Encoding.UTF8);
            if (ZF == null)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// Adds the file under folderName inside the archive and saves at once, so every call
        /// rewrites the archive file.
        /// </summary>
        public void ZipAddFile(string fileName,string folderName)
        {
            if(ZF != null)
            { 
                ZF.AddFile(fileName, folderName);
                ZF.Save();
            }
        }

        public void ZipAddDirectory(string folderName)
        {
            if (ZF != null)
            {
                ZF.AddDirectory(folderName);
                ZF.Save();
            }

        }
    }

}
