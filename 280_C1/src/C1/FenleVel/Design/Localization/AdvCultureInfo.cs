using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Globalization;

namespace C1.FenleVel.Design.Localization
{
    /// <summary>
    /// Advanced Culture Info
    /// </summary>
    class AdvCultureInfo
    {
        /// <summary>
        /// Culture Info Object
        /// </summary>
        public CultureInfo CultureInfo;
        /// <summary>
        /// Modified strings count
        /// </summary>
        public int ModifiedStringCount;
        /// <summary>
        /// Not empty strings count
        /// </summary>
        public int TranslatedStringCount;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="cultureInfo">CultureInfo</param>
        /// <param name="modifiedStringCount">ModifiedStringCount</param>
        /// <param name="translatedStringCount">TranslatedStringCount</param>
        public AdvCultureInfo(CultureInfo cultureInfo, int modifiedStringCount, int translatedStringCount)
        {
            // Holds the culture with its modified and translated string counts for display in
            // lists.
            CultureInfo = cultureInfo;
            ModifiedStringCount = modifiedStringCount;
            TranslatedStringCount = translatedStringCount;
        }

        /// <summary>
        /// Is used for DisplayMember
        /// </summary>
        /// <returns>string CultureInfo.DisplayName</returns>
        public override string ToString()
        {
            // List controls show this text, so a null CultureInfo throws here.
            return CultureInfo.DisplayName;
        }
    }

    /// <summary>
    /// List of advanced culture info
    /// </summary>
    class AdvCultureInfoList : List<AdvCultureInfo>
    {

        /// <summary>
        /// Find AdvCultureInfo for required culture info
        /// </summary>
        /// <param name="cultureInfo">Required culture info</param>
        /// <returns>AdvCultureInfo for required culture info</returns>
        public AdvCultureInfo FindByCultureInfo(CultureInfo cultureInfo)
        {
            // -1 from the lookup means the culture is not in the list, and then null is returned.
            int index = IndexByCultureInfo(cultureInfo);
            if (index != -1)
            {
                return this[index];
            }
            return null;
        }

        /// <summary>
        /// Find index of AdvCultureInfo for required culture info
        /// </summary>
        /// <param name="cultureInfo">Required culture info</param>
        /// <returns>Index of AdvCultureInfo for required culture info</returns>
        public int IndexByCultureInfo(CultureInfo cultureInfo)
        {
            for (int i = 0; i < Count; i++)
            {
                // Compares by reference, not by culture name, so an equal culture from a different
                // CultureInfo instance is not found.
                if (this[i].CultureInfo == cultureInfo)
                {
                    return i;
                }
            }

            return -1;
        }
    }
}
