/*
 * Translates between PredefinedStylesEnum values and their display strings, lists the selectable
 * names, and applies the matching auto-format scheme to an input control. A name taken from
 * GetAvailableStylesNames can be turned back into an enum value by GetEnumForStyleName and passed
 * to ApplyStyle. ApplyStyle builds a scheme object from C1WebInputDesignerAutoFormatSchemes and
 * calls its Apply on the control. Every member is static and the class keeps no state.
 */
using System;
using System.Collections;

namespace C1.Web.GaldaZo.Design
{
    internal class AutoFormatStylesWorker
    {
        /// <summary>
        /// Each enum member has one name, and these strings must match the cases in
        /// GetEnumForStyleName character for character, or a round trip falls back to Default. An
        /// enum value outside the eight listed members, such as one cast from an integer, throws
        /// instead of returning a name.
        /// </summary>
        public static string GetStyleNameForEnum(PredefinedStylesEnum aPredefinedStylesEnum)
        {
            switch(aPredefinedStylesEnum) 
            {
                case PredefinedStylesEnum.Default:
                    return "Default";
                case PredefinedStylesEnum.WindowsXPSilver:
                    return "Windows XP Silver";
                case PredefinedStylesEnum.WindowsXPOlive:
                    return "Windows XP Olive";
                case PredefinedStylesEnum.WindowsXPBlue:
                    return "Windows XP Blue";
                case PredefinedStylesEnum.Windows2000:
                    return "Windows 2000";
                case PredefinedStylesEnum.Office2003Silver:
                    return "Office 2003 Silver";
                case PredefinedStylesEnum.Office2003Olive:
                    return "Office 2003 Olive";
                case PredefinedStylesEnum.Office2003Blue:
                    return "Office 2003 Blue";
                default:
                    throw new Exception("GetStyleName error");
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive. An unknown name, a name with different case or
        /// spacing, and null all reach the default branch and come back as Default rather than
        /// failing, so "default" yields Default.
        /// </summary>
        public static PredefinedStylesEnum GetEnumForStyleName(string aStyleName)
        {
            switch(aStyleName) 
            {
                case "Default":
                    return PredefinedStylesEnum.Default;
                case "Windows XP Silver":
                    return PredefinedStylesEnum.WindowsXPSilver;
                case "Windows XP Olive":
                    return PredefinedStylesEnum.WindowsXPOlive;
                case "Windows XP Blue":
                    return PredefinedStylesEnum.WindowsXPBlue;
                case "Windows 2000":
                    return PredefinedStylesEnum.Windows2000;
                case "Office 2003 Silver":
                    return PredefinedStylesEnum.Office2003Silver;
                case "Office 2003 Olive":
                    return PredefinedStylesEnum.Office2003Olive;
                case "Office 2003 Blue":
                    return PredefinedStylesEnum.Office2003Blue;
                default:
                    return PredefinedStylesEnum.Default;
            }
        }

        /// <summary>
        /// Builds a new list on each call with eight entries: Default first, then the three
        /// WindowsXP variants, Windows2000, and the three Office2003 variants. Positions in this
        /// list do not follow the order of cases in GetStyleNameForEnum.
        /// </summary>
        internal static ArrayList GetAvailableStylesNames() 
        {
            ArrayList aRes = new ArrayList();

            aRes.Add(GetStyleNameForEnum(PredefinedStylesEnum.Default));
            
            aRes.Add(GetStyleNameForEnum(PredefinedStylesEnum.WindowsXPBlue));
            aRes.Add(GetStyleNameForEnum(PredefinedStylesEnum.WindowsXPSilver));
            aRes.Add(GetStyleNameForEnum(PredefinedStylesEnum.WindowsXPOlive));
            aRes.Add(GetStyleNameForEnum(PredefinedStylesEnum.Windows2000));

            aRes.Add(GetStyleNameForEnum(PredefinedStylesEnum.Office2003Blue));
            aRes.Add(GetStyleNameForEnum(PredefinedStylesEnum.Office2003Silver));
            aRes.Add(GetStyleNameForEnum(PredefinedStylesEnum.Office2003Olive));

            return aRes;
        }

        /// <summary>
        /// Default has no scheme of its own. It builds the same WindowsXPBlue scheme as the
        /// WindowsXPBlue case, so both choices format the control identically.
        /// </summary>
        internal static void ApplyStyle(C1.Web.GaldaZo.Common.C1WebInputBase c1WebInputBase, PredefinedStylesEnum aPredefinedStylesEnum) 
        {
            C1WebInputDesignerAutoFormat aAutoFormatRem = null;

            switch(aPredefinedStylesEnum) 
            {
                case PredefinedStylesEnum.Default:
                    aAutoFormatRem = C1WebInputDesignerAutoFormatSchemes.WindowsXPBlue();
                    break;
                case PredefinedStylesEnum.WindowsXPSilver:
                    aAutoFormatRem = C1WebInputDesignerAutoFormatSchemes.WindowsXPSilver();
                    break;
                case PredefinedStylesEnum.WindowsXPOlive:
                    aAutoFormatRem = C1WebInputDesignerAutoFormatSchemes.WindowsXPOlive();
                    break;
                case PredefinedStylesEnum.WindowsXPBlue:
                    aAutoFormatRem = C1WebInputDesignerAutoFormatSchemes.WindowsXPBlue();
                    break;
                case PredefinedStylesEnum.Windows2000:
                    aAutoFormatRem = C1WebInputDesignerAutoFormatSchemes.Windows2000();
                    break;
                case PredefinedStylesEnum.Office2003Silver:
                    aAutoFormatRem = C1WebInputDesignerAutoFormatSchemes.Office2003Silver();
                    break;
                case PredefinedStylesEnum.Office2003Olive:
                    aAutoFormatRem = C1WebInputDesignerAutoFormatSchemes.Office2003Olive();
                    break;
                case PredefinedStylesEnum.Office2003Blue:
                    aAutoFormatRem = C1WebInputDesignerAutoFormatSchemes.Office2003Blue();
                    break;
                // Reached only for values outside the eight members. Throwing here means the call
                // below is never made with aAutoFormatRem still null.
                default:
                    throw new Exception("ERROR while get Pure style(2)!");
            }
    
            aAutoFormatRem.Apply(c1WebInputBase);
        }
    }
}
