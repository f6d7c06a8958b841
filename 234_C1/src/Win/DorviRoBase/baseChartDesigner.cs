using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.ComponentModel.Design;

using C1.Win.DorviRoBase;

namespace C1.Win.DorviRoBase
{
    /// <summary>
    /// Defines the default designer associated with baseChart.
    /// </summary>
    public class baseChartDesigner : ControlDesigner
    {
        #region ** fields
        private DesignerActionListCollection _actions;
        #endregion

        // *** constructor
        /// <summary>
        /// Constructor for the baseChartDesigner type.
        /// </summary>
        protected baseChartDesigner()
        {
		}
		#region ** methods

        // *** public/protected methods

        /// <summary>
        /// Notifies the designer host that the component is changing and has changed.
        /// </summary>
        /// <remarks>Exceptions raised by the notification are ignored.</remarks>
        protected void TryRaiseComponentChanged()
        {
            //There can not be only re paint. The component must signal to its container that it has changed.
            try
            {
                // Changing must precede changed so the host records an undo unit and marks the
                // designer as modified; a repaint alone would not persist the change.
                RaiseComponentChanging(null);
                RaiseComponentChanged(null, null, null);
            }
            catch (Exception)
            {
					
            }
        }

        // *** internal methods

        internal bool CanRaiseComponentChanging()
        {
            // Probes whether the host allows the component to change; a host that refuses (for
            // example, a read-only or locked document) throws from RaiseComponentChanging, which
            // yields false.
            bool bAccess = true;
            try
            {
                RaiseComponentChanging(null);
            }
            catch
            {
                bAccess = false;
            }
            return bAccess;
        }

        private void DrawBorder(Graphics g)
        {
            Control ctrl = this.Control;
            Rectangle r = ctrl.ClientRectangle;
            Color color;

            // Picks a lighter dash on dark backgrounds and a darker dash on light ones, so the
            // border stays visible on any BackColor.
            if(ctrl.BackColor.GetBrightness() < 0.5)
                color = System.Windows.Forms.ControlPaint.Light(ctrl.BackColor);
            else
                color = System.Windows.Forms.ControlPaint.Dark(ctrl.BackColor);
				
            Pen pn = new Pen(color);
            pn.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            // DrawRectangle covers Width+1 by Height+1 pixels, so shrinking by one keeps the right
            // and bottom edges inside the client area.
            r.Width  -= 1;
            r.Height -= 1;
            g.DrawRectangle (pn, r);
            pn.Dispose();
        }

        #endregion

        #region ** overrides

        /// <summary>
        /// Draws a dashed border at design time when the chart has no border.
        /// </summary>
        /// <param name="pe">A <see cref="PaintEventArgs"/> that provides data for the event.</param>
        protected override void OnPaintAdornments(PaintEventArgs pe)
        {
            // The dashed outline is only a design-time aid so a borderless chart can still be
            // located on the form; it is never drawn at runtime.
            if(((baseChart)Component).Style.Border.BorderStyle == BorderStyleEnum.None)
            {
                this.DrawBorder(pe.Graphics);
            }
            base.OnPaintAdornments (pe);
        }

        /// <summary>
        /// Creates a new <see cref="DesignerActionList"/> instance at design time for a <see cref="Control"/>.
        /// </summary>
        /// <returns>The <see cref="DesignerActionList"/> for the control.</returns>
        protected virtual DesignerActionList CreateActionList()
        {
            return null;
        }

        /// <summary>
        /// Gets the collection of <see cref="DesignerActionList"/> objects for the associated component.
        /// </summary>
        /// <value>A <see cref="DesignerActionListCollection"/> that contains the designer action lists.</value>
        public override DesignerActionListCollection ActionLists 
        {
            get 
            {
                // Built once and cached; CreateActionList returns null in this class, so derived
                // designers override it to supply their actions.
                if(_actions==null)
                {
                    _actions = new DesignerActionListCollection();
                    _actions.Add(CreateActionList());
                }
                return _actions;
            }
        }

        #endregion
        #region static functions

        /// <summary>
        /// Routes the dialog through the host's IUIService when the designer is sited, so it gets
        /// the proper owner window; otherwise falls back to a plain modal ShowDialog.
        /// </summary>
        internal static DialogResult ShowDesignerDialog(object obj, Form dlg)
        {
            IDesigner designer = obj as IDesigner;

            if (designer != null && designer.Component != null && designer.Component.Site != null)
            {
                IUIService svc = (IUIService)designer.Component.Site.GetService(typeof(IUIService));
                if (svc != null)
                    return svc.ShowDialog(dlg);
            }

            return dlg.ShowDialog();
        }
        #endregion
    }
}
