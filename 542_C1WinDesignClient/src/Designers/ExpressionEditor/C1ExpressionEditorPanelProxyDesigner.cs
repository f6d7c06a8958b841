/*
 * Runs the base control proxy designer setup, then fetches the C1ExpressionEditorPanelAspect from
 * the proxy and keeps it in ExpressionEditorPanelAspect.
 */
using System.ComponentModel;
using C1.Win.Design.Client.Designers.Generic;
using Microsoft.DotNet.DesignTools.Client.Proxies;

namespace C1.Win.Design.Client.Designers.ExpressionEditor
{
    internal class C1ExpressionEditorPanelProxyDesigner : C1ControlProxyDesigner
    {
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);

            if (!Proxy.TryGetAspect(out C1ExpressionEditorPanelAspect? c1ExpressionEditorPanel))
                return;

            this.ExpressionEditorPanelAspect = c1ExpressionEditorPanel;
        }

        /// <summary>
        /// Holds null until Initialize finds the aspect, since default! only silences the nullable
        /// warning.
        /// </summary>
        public C1ExpressionEditorPanelAspect ExpressionEditorPanelAspect { get; private set; } = default!;
    }
}
