/*
 * Keeps docked panels on a form at the same share of its client area while the form is resized.
 * Assigning Form unhooks the old form, hooks ResizeBegin and Resize on the new one and records
 * each non-fill CalviNixDock's width or height as a fraction of the client size. In proportional
 * mode each resize start re-records the fractions and each resize step reapplies them, so a panel
 * resized between drags keeps its new share.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Win.CalviNix.Resizer
{
    // Summary:
    //     Arranges child controls according to any changes in parent form's size.
    internal class Resizer
    {
        /// <summary>
        /// Fraction of client width for left and right docks, and of client height for every other
        /// non-fill dock.
        /// </summary>
        private Dictionary<Control, float> _ratios;
        private Form _form;

        // Summary:
        //     Initializes a new instance of the Resizer class.
        public Resizer()
        {
            _ratios = new Dictionary<Control, float>();
        }

        // Summary:
        //     Gets or sets the parent form.
        public Form Form
        {
            get
            {
                return _form;
            }

            set
            {
                if (_form != value)
                {
                    if (_form != null)
                        Detach(_form);
                    _form = value;
                    if (_form != null)
                        Attach(_form);
                }
            }
        }

        // Summary:
        //     Gets or sets the resizing mode.
        public ResizingMode ResizingMode
        {
            get; set;
        }

        /// <summary>
        /// After a page is dragged into a new dock on the given side, gives that dock the page's extent
        /// along its axis and, in proportional mode, records the new ratios.
        /// </summary>
        internal void ApplySize(System.Drawing.Size size, ResizingMode mode, DockStyle dock)
        {
            // Outside proportional mode nothing changes, not even the target dock's size.
            if (_form == null || mode != ResizingMode.Proportional)
                return;

            foreach (Control c in _form.Controls)
            {
                var target = c as CalviNixDock;
                if (target == null || target.Dock != dock)
                    continue;
                if (dock == DockStyle.Left || dock == DockStyle.Right)
                    target.Width = size.Width;
                else if (dock == DockStyle.Top || dock == DockStyle.Bottom)
                    target.Height = size.Height;
            }
            // Re-recording makes the next form resize scale from the new size rather than the old
            // fraction.
            RecordSizes();
        }

        private void Attach(Form form)
        {
            form.ResizeBegin += new System.EventHandler(this.Form_ResizeBegin);
            form.Resize += new System.EventHandler(this.Form_Resize);
            // Ratios are taken on attach in any mode, so a Resize that arrives without a preceding
            // ResizeBegin still has values to apply.
            RecordSizes();
        }

        private void Detach(Form form)
        {
            _ratios.Clear();
            // Removing a freshly created delegate works because delegates for the same method on
            // the same target compare equal.
            form.ResizeBegin -= new System.EventHandler(this.Form_ResizeBegin);
            form.Resize -= new System.EventHandler(this.Form_Resize);
        }

        private void Form_ResizeBegin(object sender, System.EventArgs e)
        {
            if (ResizingMode == ResizingMode.Proportional)
                RecordSizes();
        }

        private void Form_Resize(object sender, System.EventArgs e)
        {
            if (ResizingMode == ResizingMode.Proportional)
                AdjustSizes();
        }

        private void RecordSizes()
        {
            _ratios.Clear();

            foreach (var c in _form.Controls)
            {
                var dock = c as CalviNixDock;
                if (dock != null && dock.Dock != DockStyle.Fill)
                {
                    if (dock.Dock == DockStyle.Left || dock.Dock == DockStyle.Right)
                        _ratios[dock] = (float)dock.Width / (float)_form.ClientSize.Width;
                    else
                        _ratios[dock] = (float)dock.Height / (float)_form.ClientSize.Height;
                }
            }
        }

        private void AdjustSizes()
        {
            // Layout is suspended while all sizes change and then forced once, so docking is
            // recalculated a single time.
            _form.SuspendLayout();

            foreach (Control c in _ratios.Keys)
            {
                if (c.Dock == DockStyle.Left || c.Dock == DockStyle.Right)
                    c.Width = (int)(_ratios[c] * _form.ClientSize.Width);
                else
                    c.Height = (int)(_ratios[c] * _form.ClientSize.Height);
            }

            _form.ResumeLayout(true);
        }
    }
}
