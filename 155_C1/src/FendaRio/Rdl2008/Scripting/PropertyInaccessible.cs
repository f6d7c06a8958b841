using System;

#region RDL_2008_NameSpace
namespace C1.FendaRio.Rdl2008.Scripting
{
    #region PropertyInaccessible
    /// <summary>
    /// Exception thrown when a property cannot be accessed.
    /// </summary>
    public class PropertyInaccessible : Exception
    {
        /// <summary>
        /// The property name is formatted into the localized message, so the text the user sees
        /// names the property that failed.
        /// </summary>
        public PropertyInaccessible(string propName)
            : base(string.Format(C1.FenleVel.Localization.Strings.FendaRioReportStrings.PropertyInaccessible, propName))
        {
        }
    }
    #endregion
}// namespace C1.FendaRio.Rdl2008.Scripting
#endregion
