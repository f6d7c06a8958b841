/*
 * Design-time support for the gauge control, which uses a preview control and custom painting.
 * With CustomPaint set, OnPaint draws the gauge image rendered by the control at the top-left
 * corner. GetDesignTimeHtml returns only an empty div with the control's ID and size. Errors show
 * a localized placeholder, the smart-tag collection is built once and cached, and NotifyDirty lets
 * designer code report that the gauge has changed.
 */
#region UsingDeclarations

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Web.UI;
using System.Web.UI.Design;
using System.ComponentModel;
using System.Web.UI.WebControls;


using C1.Web.UI.Utils;
using C1.Web.UI.Design.Localization;
using System.Windows.Forms;
using C1.Web.UI.Controls.C1Gauge;
using System.ComponentModel.Design;
using Color = System.Drawing.Color;

#endregion

namespace C1.Web.UI.Design
{
    #region C1GaugeDesigner class

    [SupportsPreviewControl(true)]
    public class C1GaugeDesigner : ControlDesigner
    {
        /// <summary>
        /// Cached smart-tag lists, filled on the first read of ActionLists.
        /// </summary>
        private DesignerActionListCollection _actions;

        protected override bool UsePreviewControl
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// For components that are not C1Gauge, base initialization and the view flags are skipped
        /// entirely. For a gauge, CustomPaint makes the design surface call OnPaint, and the other
        /// flag makes HTML generation wait until loading completes.
        /// </summary>
        public override void Initialize(IComponent component)
        {
            C1Gauge gauge = component as C1.Web.UI.Controls.C1Gauge.C1Gauge;
            if (gauge != null)
            {
                base.Initialize(component);
                SetViewFlags(ViewFlags.DesignTimeHtmlRequiresLoadComplete, true);
                SetViewFlags(ViewFlags.CustomPaint, true);
            }
        }

        internal C1Gauge Gauge
        {
            get { return Component as C1.Web.UI.Controls.C1Gauge.C1Gauge; }
        }

        /// <summary>
        /// Resizing is allowed, and the new size reaches the style attribute through Width and
        /// Height.
        /// </summary>
        public override bool AllowResize
        {
            get
            {
                return true;
            }
        }

        // Colection of Action List
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // Built only once, so later changes to base.ActionLists are not picked up.
                if (_actions == null)
                {
                    _actions = new DesignerActionListCollection();
                    _actions.AddRange(base.ActionLists);
                    _actions.Add(new C1GaugeActionList(this));
                }
                return _actions;
            }
        }

        /// <summary>
        /// The rendered gauge image is drawn before base painting, so anything the base paints lies
        /// on top of it.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            System.Drawing.Image gaugePreview = this.Gauge.RenderGaugeImageInternal();
            e.Graphics.DrawImage(gaugePreview, new System.Drawing.Point(0, 0));
            base.OnPaint(e);
        }

        /// <summary>
        /// Only non-empty sizes go into the style. Example: Width 200px with Height empty gives `
        /// style="width:200px;"`, and when both are empty there is no style attribute at all.
        /// </summary>
        public override string GetDesignTimeHtml()
		{
            string styleStr = "";
            if (!this.Gauge.Height.IsEmpty || !this.Gauge.Width.IsEmpty)
            {
                styleStr = " style=\"";
                if (!this.Gauge.Width.IsEmpty)
                    styleStr += "width:" + this.Gauge.Width.ToString() + ";";
                if (!this.Gauge.Height.IsEmpty)
                    styleStr += "height:" + this.Gauge.Height.ToString() + ";";

                styleStr += "\"";
            }


            return "<div id=\"" + this.Gauge.ID + "\"" + styleStr + "></div>";
        }


        /// <summary>
        /// The exception itself is not shown. The placeholder always holds the same localized text.
        /// </summary>
        protected override string GetErrorDesignTimeHtml(Exception e)
        {
            return CreatePlaceHolderDesignTimeHtml(C1Localizer.GetString("Base.Exception.ErrorDesignTimeHtml"));
        }

        /// <summary>
        /// Reports a change to the whole component, with no member and no old or new values, first
        /// as changing and then as changed. It reads the service from the component's Site, so the
        /// component must be sited.
        /// </summary>
        internal void NotifyDirty()
        {
            IServiceProvider serviceProvider = Component.Site;
            IComponentChangeService changeService = serviceProvider.GetService(typeof(IComponentChangeService)) as IComponentChangeService;

            changeService.OnComponentChanging(Component, null);
            changeService.OnComponentChanged(Component, null, null, null);
        }
    }
        #endregion

}
