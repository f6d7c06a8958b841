using System;

namespace C1.Util.Licensing
{
    internal class PlatformIndependantTextAboutForm : AboutFormBase
    {
        /// <summary>
        /// Returns text of license type depending on kind of tags passed: Trial, Licensed, etc.
        /// </summary>
        /// <param name="tags">License tags.</param>
        /// <param name="expirationDate">Expiration date, if any.</param>
        /// <returns>License string.</returns>
        protected override string LoadLicense(string tags, DateTime? expirationDate)
        {
            // Tags are tested as single letters with Contains, so a tag string may carry several
            // flags at once. "E" only sets the starting text; a "T", "I" or "D" tag replaces it,
            // and "T" wins over "I" and "D".
            string licenseType = tags.Contains("E") ? "End-User" : string.Empty;
            if (tags.Contains("T"))
            {
                if (expirationDate != null)
                {
                    // The date part is formatted with the short date pattern of the current
                    // culture.
                    licenseType = "Trial expires on " + ((DateTime)expirationDate).Date.ToString("d");
                }
                else
                {
                    licenseType = "Trial";
                }
            }
            else if ((tags.Contains("I")))
            {
                licenseType = "Internal use only: End-User";
            }
            else if (tags.Contains("D"))
            {
                licenseType = "Internal use only: Developer";
            }

            // The runtime suffix is added after whichever license type was chosen, so with no
            // other tag the result reads "Licensed to: , Runtime".
            string redistLic = tags.Contains("R") ? ", Runtime" : string.Empty;
            string retStr = "Licensed to: " + licenseType + redistLic;

            return retStr;
        }
    }
}
