/*
 * Runs the base control proxy designer setup, then fetches the C1ExpressionEditorAspect from the
 * proxy and keeps it in ExpressionEditorAspect.
 */
using System.ComponentModel;
using C1.Win.Design.Client.Designers.Generic;
using Microsoft.DotNet.DesignTools.Client.Proxies;

namespace C1.Win.Design.Client.Designers.ExpressionEditor
{
    internal class C1ExpressionEditorProxyDesigner : C1ControlProxyDesigner
    {
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);

            // If the proxy lacks this aspect, the property keeps its null default.
            if (!Proxy.TryGetAspect(out C1ExpressionEditorAspect? c1ExpressionEditor))
                return;

            this.ExpressionEditorAspect = c1ExpressionEditor;
        }

        public C1ExpressionEditorAspect ExpressionEditorAspect { get; private set; } = default!;
    }
}
