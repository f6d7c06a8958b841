/*
 * Maps the date-time tag onto an InputDateTime control. On top of the inherited date handling it
 * adds time-of-day limits, a time format and a step, and each one reads or writes the matching
 * property on TObject.
 */
using System;
using C1.Web.Mvc.Localization;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Declares the <see cref="InputDateTime"/> TagHelper.
    /// </summary>
    [HtmlTargetElement("galdazo-date-time")]
    public partial class InputDateTimeTagHelper : InputDateBaseTagHelper<InputDateTime>
    {
        /// <inheritdoc cref="GaldaZoDateTimeBuilder.TimeFormat(string)"/>
        public string TimeFormat
        {
            get { return TObject.TimeFormat; }
            set { TObject.TimeFormat = value; }
        }

        /// <inheritdoc cref="GaldaZoDateTimeBuilder.TimeMax(DateTime)"/>
        public DateTime TimeMax
        {
            get { return TObject.TimeMax; }
            set { TObject.TimeMax = value; }
        }

        /// <inheritdoc cref="GaldaZoDateTimeBuilder.TimeMin(DateTime)"/>
        public DateTime TimeMin
        {
            get { return TObject.TimeMin; }
            set { TObject.TimeMin = value; }
        }

        /// <inheritdoc cref="GaldaZoDateTimeBuilder.TimeStep(int)"/>
        public int TimeStep
        {
            // TimeStep is an int, so only whole steps can be given here.
            get { return TObject.TimeStep; }
            set { TObject.TimeStep = value; }
        }
    }
}
