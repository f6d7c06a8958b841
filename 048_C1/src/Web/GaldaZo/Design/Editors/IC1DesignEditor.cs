/*
 * Contract for a design-time editor: it is given the component to inspect, then responds to apply,
 * cancel, exit and tab switches.
 */
namespace C1.Web.GaldaZo.Design.Editors
{
    internal interface IC1DesignEditor
    {
        void setInspectedComponent(object aComponent);
        void doActionApply();
        void doActionCancel();
        void doActionExit();
        void doCurrentTabSelected();
        void doOtherTabSelected();
    }
}
