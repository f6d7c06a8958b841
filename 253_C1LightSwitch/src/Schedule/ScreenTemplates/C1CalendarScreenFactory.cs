/*
 * Exports through MEF a screen-template factory tagged with the calendar template id. Its
 * explicitly implemented CreateScreenTemplate returns a new C1CalendarScreen on each call.
 */
using System.ComponentModel.Composition;
using Microsoft.LightSwitch.Designers.ScreenTemplates.Model;

namespace C1.LightSwitch.Schedule.ScreenTemplates
{
    [TemplateAttribute("C1.LightSwitch.Schedule:C1CalendarScreen")]
    [Export(typeof(IScreenTemplateFactory))]
    internal class C1CalendarScreenFactory : IScreenTemplateFactory
    {
        IScreenTemplate IScreenTemplateFactory.CreateScreenTemplate()
        {
            return new C1CalendarScreen();
        }
    }
}
