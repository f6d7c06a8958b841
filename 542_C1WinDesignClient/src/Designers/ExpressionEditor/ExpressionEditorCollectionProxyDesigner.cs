/*
 * Runs the base component proxy designer setup, then fetches the ExpressionEditorCollectionAspect
 * from the proxy and keeps it in ExpressionEditorCollection.
 */
using System.ComponentModel;
using C1.Win.Design.Client.Designers.Generic;
using Microsoft.DotNet.DesignTools.Client.Proxies;

namespace C1.Win.Design.Client.Designers.ExpressionEditor
{
    internal class ExpressionEditorCollectionProxyDesigner : C1ComponentProxyDesigner
    {
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);

            if (!Proxy.TryGetAspect(out ExpressionEditorCollectionAspect? expressionEditorCollection))
                return;

            this.ExpressionEditorCollection = expressionEditorCollection;
        }

        /// <summary>
        /// Holds null until Initialize finds the aspect, since default! only silences the nullable
        /// warning.
        /// </summary>
        public ExpressionEditorCollectionAspect ExpressionEditorCollection { get; private set; } = default!;
    }
}
