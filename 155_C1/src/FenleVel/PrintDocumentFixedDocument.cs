// In no part: C1PrintDocument.FixedDocumentSequence, which 155's TalleRen and FendaRioReport hand on (and 155's
// WPF viewer shows): the document's pages as WPF fixed pages, made by 519's XPS export (XpsC1Doc) into a temporary
// package that stays open while the sequence is read. Written from those callers
// (over PresentationFramework, which PrintCore.props references for it).
using System;
using System.IO;
using System.Windows.Documents;
using System.Windows.Xps.Packaging;

namespace C1.FenleVel
{
    public partial class C1PrintDocument
    {
        // typed as its interface: a field of a ReachFramework type would stop the document's loading where WPF is absent
        private IDisposable _fixedDocumentPackage;
        private string _fixedDocumentFile;

        /// <summary>The document's pages as a WPF fixed document sequence (the document is generated first where
        /// it has no pages); each call exports the pages as they are then.</summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public FixedDocumentSequence FixedDocumentSequence
        {
            get
            {
                if (IsGenerating)
                    throw new InvalidOperationException("The document is generating.");
                if (Pages.Count == 0)
                    Generate();
                ReleaseFixedDocumentPackage();
                string fileName = Path.Combine(Path.GetTempPath(), "C1PrintDocument_" + Guid.NewGuid().ToString("N") + ".xps");
                using (Export.Xps.XpsC1Doc xps = new Export.Xps.XpsC1Doc(this, fileName))
                    xps.Commit();
                _fixedDocumentFile = fileName;
                XpsDocument package = new XpsDocument(fileName, FileAccess.Read);
                _fixedDocumentPackage = package;
                return package.GetFixedDocumentSequence();
            }
        }

        /// <summary>Closes and deletes the package the last sequence was read from.</summary>
        private void ReleaseFixedDocumentPackage()
        {
            if (_fixedDocumentPackage != null)
            {
                _fixedDocumentPackage.Dispose();
                _fixedDocumentPackage = null;
            }
            if (_fixedDocumentFile != null)
            {
                try
                {
                    File.Delete(_fixedDocumentFile);
                }
                catch (IOException)
                {
                }
                _fixedDocumentFile = null;
            }
        }
    }
}
