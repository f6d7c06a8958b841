/*
 * Acts as the Windows Forms designer for baseChart controls. At design time it draws a dashed
 * outline when the chart has no border style. It offers one cached action list from the
 * overridable CreateActionList. It also wraps component-change notifications in try blocks so they
 * fail quietly. ShowDesignerDialog shows a form through the host's IUIService when the designer's
 * component is sited, and otherwise falls back to form.ShowDialog.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.DorviRoBase
{
    public class baseChartDesigner : System.Windows.Forms.Design.ControlDesigner
    {
		DesignerActionListCollection acts;

        protected baseChartDesigner() 
        {
        }


        /// <summary>
        /// Raises Changing and then Changed with null member and values, so the whole component is
        /// reported as changed; any exception is swallowed.
        /// </summary>
        protected void TryRaiseComponentChanged()  
        {
            try 
            {
                RaiseComponentChanging(null);
                RaiseComponentChanged(null, null, null);
            } 
            catch (Exception){}
        }

		/// <summary>
		/// Returns false only when RaiseComponentChanging throws. On success, the Changing
		/// notification has already been raised, and no Changed follows here.
		/// </summary>
		internal bool CanRaiseComponentChanging()
		{
			bool ret = true;	
			try
			{
				RaiseComponentChanging(null);
			} 
			catch {ret = false;}

			return ret;
		}


		void OnPaint(Graphics graph)
		{
			Control c = this.Control;
			Rectangle r = c.ClientRectangle;
			Color clr;
			// For contrast, a background with brightness below 0.5 gets a lighter pen, and a
			// brighter one gets a darker pen.
			if(c.BackColor.GetBrightness()<0.5)
				clr = ControlPaint.Light(c.BackColor);
			else
				clr = ControlPaint.Dark(c.BackColor);
			Pen p = new Pen(clr);
			p.DashStyle = DashStyle.Dash;
			// DrawRectangle covers width+1 by height+1 pixels. Without this step, a 100x50 client
			// area would lose its right and bottom edges.
			r.Width--;r.Height--;
			graph.DrawRectangle(p,r);
			p.Dispose();
		}

		protected override void OnPaintAdornments( PaintEventArgs pe)
		{
			// The outline is drawn only when the chart paints no border of its own.
			if(((baseChart)this.Component).Style.Border.BorderStyle == BorderStyleEnum.None)
				OnPaint(pe.Graphics);
			base.OnPaintAdornments(pe);
		}

		protected virtual DesignerActionList CreateActionList()
		{
			return null;
		}

		public override DesignerActionListCollection ActionLists
		{
			get
			{
				// The collection is built once and then reused on later reads.
				if (acts == null)
				{
					acts = new DesignerActionListCollection();
					acts.Add(CreateActionList());				
				}
				return acts;
			}
		}


        static internal DialogResult ShowDesignerDialog(object designerObject, Form form)
        {
            IDesigner designer = designerObject as IDesigner;

            // IUIService is reached through the site, so the component must be sited.
            if (designer != null && designer.Component != null && designer.Component.Site != null)
            {
                IUIService uiService = (IUIService)designer.Component.Site.GetService(typeof(IUIService));
                if (uiService != null)
                    return uiService.ShowDialog(form);
            }

            return form.ShowDialog();
        }

    }
}
