/*
 * Adds an About verb to a component's designer verbs, and that verb shows the about box of a
 * C1DataSource component.
 */
using System;
using System.ComponentModel.Design;
using C1.Win.Data.Entities;
using C1.Win.Data.Entities.Localization;

internal class DataSourceDesigner : System.ComponentModel.Design.ComponentDesigner
{
    private DesignerVerb _showAboutDesignerVerb;

    public override DesignerVerbCollection Verbs
    {
        get
        {
            DesignerVerbCollection verbs = base.Verbs;
            // The verb is created once and reused, and the IndexOf check keeps it from being added
            // a second time to the same collection.
            if (_showAboutDesignerVerb == null)
                _showAboutDesignerVerb =
                    new DesignerVerb(String.Format(DesignStrings.About, Component.GetType().Name),
                                     ShowAboutBox);
            if (verbs.IndexOf(_showAboutDesignerVerb) == -1)
                verbs.Add(_showAboutDesignerVerb);

            return verbs;
        }
    }

    void ShowAboutBox(object sender, EventArgs e)
    {
        // Components of any other type get no action.
        C1DataSource c1ds = Component as C1DataSource;
        if (c1ds != null)
            c1ds.ShowAboutBox();
    }
}
