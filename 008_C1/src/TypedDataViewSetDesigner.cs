/*
 * Gives a typed view set its design-time behavior: setup runs once on initialization, properties
 * named by the code generator are hidden from browsing, and property statements for the set can be
 * appended to a caller's code collection.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.CodeDom;
using C1.C1DataExtender;
using C1.C1DataExtender.Design;

/// <summary>
/// Designer for typed data view sets.
/// </summary>
internal class TypedDataViewSetDesigner : C1ViewSetDesignerBase
{
    public override void Initialize(IComponent component)
    {
        base.Initialize(component);
        C1TypedDataViewSet vs = component as C1TypedDataViewSet;
        // Skipped when the component is not a typed view set or its setup already ran, so the
        // setup happens once.
        if (vs != null && !vs.InitializeComponentPerformed)
            vs.InitializeComponentDesignTime();
    }

    protected override void PostFilterProperties(IDictionary properties)
    {
        base.PostFilterProperties(properties);
        if (properties == null)
            return;

        IList<string> names = CodeDomGenerator.GetHiddenPropertyNames(this.ViewSet);
        PropertyDescriptor pd;
        foreach (string name in names)
        {
            pd = properties[name] as PropertyDescriptor;
            // Names missing from the dictionary are skipped; present ones are replaced with the
            // descriptor returned after applying BrowsableAttribute.No.
            if (pd != null)
                properties[name] = BrowsableAttributeApplier.ApplyAttribute(pd, BrowsableAttribute.No);
        }
    }

    internal void AppendStatements(CodeStatementCollection coll)
    {
        // A null collection gets no property statements added.
        if (coll == null) 
            return;

        // Other view set kinds get no statements.
        C1TypedDataViewSet vs = this.ViewSet as C1TypedDataViewSet;
        if (vs == null)
            return;

        ViewSetCodeWriter prop = new ViewSetCodeWriter(vs);
        prop.AddPropertyStatements(coll);
    }
}
