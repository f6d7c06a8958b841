using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.C1Themes.Shared
{
    /// <summary>
    /// Determines the effect of the move to the specified week with a single click for <see cref="C1AppointmentCalendar"/>.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal enum WeekTabStyle
    {
        /// <summary>
        /// With a single click, move to previous/next to display the appointment of the week
        /// </summary>
        Office2007,		

        /// <summary>
        /// With a single click, move to the beginning day of the specified week
        /// </summary>
        Office2016
    }
}
