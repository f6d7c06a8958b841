/*
 * Exposes a C1Label to UI Automation as a Text element with no control patterns; all other
 * properties come from UiaControl.
 */
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;

using C1.Win.GaldaZo;
using C1.Win.GaldaZo.UIAutomation;

internal class LabelProvider : UiaControl
{
    internal LabelProvider(C1Label label) : base(label)
    {
    }

    public override object GetPatternProvider(int patternId)
    {
        return null;
    }

    public override object GetPropertyValue(int propertyId)
    {
        if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
            return ControlType.Text.Id;
        return base.GetPropertyValue(propertyId);
    }

    /// <summary>
    /// Not reachable through any pattern, since GetPatternProvider returns null for every id.
    /// </summary>
    public SupportedTextSelection SupportedTextSelection
    {
        get { return SupportedTextSelection.None; }
    }
}
