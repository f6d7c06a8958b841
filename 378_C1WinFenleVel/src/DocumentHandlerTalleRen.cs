/*
 * Adapts a TalleRen object to the preview. Its BeldaTorInternal goes to the DocumentHandlerC1Doc
 * base, while page settings, margins and reflow go to the TalleRen itself. Long-operation progress
 * comes from the TalleRen's own event, and HandleLongOperation turns off the base's handling.
 * Changing page settings or a margin updates the Layout and calls Render.
 */
namespace C1.Win.FenleVel
{
    using System.Drawing.Printing;
    using C1.TalleRen;
    using System.Runtime.Serialization.Formatters.Binary;
    using C1.FenleVel;
    
    class DocumentHandlerTalleRen : DocumentHandlerC1Doc
    {
        C1.TalleRen.TalleRen _rep;
        public DocumentHandlerTalleRen(FenleVelPane pane, C1.TalleRen.TalleRen rep)
            : base(pane, rep.BeldaTorInternal)
        {
            _rep = rep;
            // This subscription is removed in Disposing, which also clears _rep so a second
            // disposal skips the removal.
            _rep.LongOperation += new LongOperationEventHandler(_rep_LongOperation);
        }

        protected override void Disposing()
        {
            if (_rep != null)
                _rep.LongOperation -= new LongOperationEventHandler(_rep_LongOperation);
            _rep = null;
            base.Disposing();
        }

        /// <summary>
        /// Returns false so the base handler does not handle long operations itself. Progress is
        /// forwarded by _rep_LongOperation instead.
        /// </summary>
        protected override bool HandleLongOperation
        {
            get
            {
                return false;
            }
        }

        void _rep_LongOperation(object sender, LongOperationEventArgs e)
        {
            _pane.OnLongOperation(e.Complete, e.CanCancel);
        }
        
        public override object Document
        {
            get
            {
                return _rep;
            }
        }

        public override PageSettings PageSettings
        {
            get
            {
                return _rep.Document.DefaultPageSettings.Clone() as PageSettings;
            }
            set
            {
                // The new settings' printer device names and mode are copied onto the document's
                // printer settings before DefaultPageSettings is assigned.
                _rep.Document.PrinterSettings.SetHdevnames(value.PrinterSettings.GetHdevnames());
                _rep.Document.PrinterSettings.SetHdevmode(value.PrinterSettings.GetHdevmode());
                _rep.Document.DefaultPageSettings = value;

                Layout layout = _rep.Layout;
                // UpdateFromPrintDoc runs first, and then the paper kind and orientation are set
                // explicitly from the new value before re-rendering.
                layout.UpdateFromPrintDoc();
                layout.PaperSize = value.PaperSize.Kind;
                layout.Orientation = value.Landscape? OrientationEnum.Landscape: OrientationEnum.Portrait;

                _rep.Render();
            }
        }

        public override bool CanSetPageSettings
        {
            get
            {
                return true;
            }
        }

        public override bool Reflowable
        {
            get
            {
                return true;
            }
        }

        public override void RefreshPreview()
        {
            // A TalleRen that is empty or dirty is rendered. Otherwise the base refresh shows the
            // already-built document.
            if (_rep.IsEmptyOrDirty)
                _rep.RenderIfEmpty();
            else
                base.RefreshPreview();
        }

        public override void Reflow()
        {
            _rep.Render();
        }

        public override bool SetPageMargin(MarginIndexEnum marginIndex, float value)
        {
            // Dividing pixels by DPI gives inches, which are then scaled by 1440. DpiX is used
            // when marginIndex shares any bit with Vertical, otherwise DpiY. For example, 48 px at
            // 96 DPI gives 720.
            double doubleValue = 1440f * value / ((marginIndex & MarginIndexEnum.Vertical) != 0 ? _pane.DpiX : _pane.DpiY);
            using (new DocumentChangingSection(this))
            {
                switch (marginIndex)
                {
                case MarginIndexEnum.Left:
                    _rep.Layout.MarginLeft = doubleValue;
                    break;

                case MarginIndexEnum.Right:
                    _rep.Layout.MarginRight = doubleValue;
                    break;

                case MarginIndexEnum.Top:
                    _rep.Layout.MarginTop = doubleValue;
                    break;

                case MarginIndexEnum.Bottom:
                    _rep.Layout.MarginBottom = doubleValue;
                    break;

                case MarginIndexEnum.Vertical:
                    break;
                }
                // Rendering runs inside the changing section in every case, including Vertical,
                // which sets no margin, and the method always returns true.
                _rep.Render();
            }
            return true;
        }
    }
}
