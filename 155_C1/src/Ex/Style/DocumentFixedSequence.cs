// In no part (the document's side, area Z; written here for the RDL report's caller): C1PrintDocument's pages as a
// WPF FixedDocumentSequence, which 155's FendaRioReport and TalleRen hand out. The pages are written by 519's XPS
// writer (XpsC1Doc) into a temporary XPS package that stays open while its sequence is in use (WPF reads the pages
// from it as they are shown); the package of an earlier call is closed and removed. Compiled only with -p:TryCore=1.
using System;
using System.IO;
using System.Windows.Documents;
using System.Windows.Xps.Packaging;

namespace C1.FenleVel
{
    public partial class C1PrintDocument
    {
        private XpsDocument _fixedSequencePackage;
        private string _fixedSequenceFile;

        /// <summary>The document's pages as a fixed document sequence (generated first when needed).</summary>
        public FixedDocumentSequence FixedDocumentSequence
        {
            get
            {
                CloseFixedSequencePackage();
                string fileName = Path.Combine(Path.GetTempPath(), "C1Doc" + Guid.NewGuid().ToString("N") + ".xps");
                using (Export.Xps.XpsC1Doc xps = new Export.Xps.XpsC1Doc(this, fileName))
                    xps.Commit();
                _fixedSequenceFile = fileName;
                _fixedSequencePackage = new XpsDocument(fileName, FileAccess.Read);
                return _fixedSequencePackage.GetFixedDocumentSequence();
            }
        }

        private void CloseFixedSequencePackage()
        {
            if (_fixedSequencePackage != null)
            {
                _fixedSequencePackage.Close();
                _fixedSequencePackage = null;
            }
            if (_fixedSequenceFile != null)
            {
                try { File.Delete(_fixedSequenceFile); }
                catch (IOException) { }
                _fixedSequenceFile = null;
            }
        }
    }
}
