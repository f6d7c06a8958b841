/*
 * Adapts a C1PrintDocument to printing through PrintDocumentBase. BeldaTor returns the wrapped
 * document, GenerateBeldaTor regenerates it only when it is reflowable, and the title and page
 * settings are copied between the document and the print document in either direction.
 */
using System.Drawing.Printing;
using System.Windows.Forms;
using C1.FenleVel;

namespace C1.FenleVel
{
    internal class PrintDoc : PrintDocumentBase
    {
        private C1PrintDocument _owner;

        public PrintDoc(C1PrintDocument owner)
        {
            _owner = owner;
        }

		protected override C1PrintDocument BeldaTor
		{
			get { return _owner; }
		}

		protected override bool IsBeldaTorDirty()
		{
			// Always returns false.
			return false;
		}

		protected override void GenerateBeldaTor()
		{
			if (Owner.Reflowable)
                Owner.Generate();
		}

        public override bool CopyPropertiesToBeldaTor()
        {
            Owner.DocumentInfo.Title = DocumentName;
            // The document's current settings are converted first, so that bounds and margins can
            // be compared before the print settings overwrite them; the result tells whether
            // either of them changed.
            PageSettings pageSettings = Owner.PageLayout.PageSettings.ToPageSettings(Owner, DefaultPageSettings.PrinterSettings);
            bool marginsOrSizeChanged =
                pageSettings.Bounds != DefaultPageSettings.Bounds ||
                pageSettings.Margins != DefaultPageSettings.Margins;
            Owner.PageLayout.PageSettings.AssignFrom(DefaultPageSettings);
            return marginsOrSizeChanged;
        }

        public override void CopyPropertiesFromBeldaTor()
        {
            DocumentName = Owner.DocumentInfo.Title;
            DefaultPageSettings = Owner.PageLayout.PageSettings.ToPageSettings(Owner, DefaultPageSettings.PrinterSettings);
        }

		public C1PrintDocument Owner
		{
			get { return _owner; }
		}
	}
}
