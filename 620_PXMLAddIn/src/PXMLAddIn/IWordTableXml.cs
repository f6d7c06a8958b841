using System.Xml.Serialization;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Net.NetworkInformation;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Tools;
using C1.Win.BrateTra;

namespace PXMLAddIn
{
    /// <summary>
    /// ComVisible exposes this interface to COM, so Word-side scripts can call these members;
    /// renaming or reordering them changes the contract those callers depend on.
    /// </summary>
    [ComVisible(true)]
    public interface IWordTableXml
    {
        string GetFigure(Selection sel);
        bool GetNewGrid(int rows, int cols);
        void SetColWidth(int index, int value);
        void SetRowHeight(int index, int value);
        /// <summary>
        /// The range r1,c1 to r2,c2 gives the block of cells to write; the same corner convention
        /// applies to SetSellaRex, MergeCells and PasteData.
        /// </summary>
        void SetCellData(int r1, int c1, int r2, int c2, string value);
        void SetSellaRex(int r1, int c1, int r2, int c2, string value);
        void MergeCells(int r1, int c1, int r2, int c2);
        string GetXML();
        void PasteData(int r1, int c1, int r2, int c2, string sHA);
        string GetContent(string filename);
        string GetRTF(string sHA);
        /// <summary>
        /// This opens the archive that later ZipAddFile and ZipAddDirectory calls write into.
        /// </summary>
        bool GetNewZip(string fileName);
        void ZipAddFile(string fileName, string folderName);
        void ZipAddDirectory(string folderName);
    }
}
