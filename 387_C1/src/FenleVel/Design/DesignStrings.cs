/*
 * Supplies localized text for design-time components. Each read-only property calls
 * StringsManager.GetString with its own getter's MethodBase and the English text, and returns the
 * result. The nested classes group strings by the component they serve, and TalleRen nests one
 * level further for an image editor and a converter. No state is kept, so every read performs a
 * fresh lookup. Several strings are composite-format templates whose placeholders a caller must
 * fill with matching arguments.
 */
namespace C1.FenleVel.Design
{
using System.ComponentModel;

/// <summary>
/// Hidden from IntelliSense, but still public so designer code in other assemblies can reach it.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
    public static class DesignStrings
    {
        public static class C1PrintDocument
        {
            // Properties
            public static string ViewersForDocumentCaption
            {
                get
                {
                    // Inside a getter, GetCurrentMethod returns the accessor itself, here
                    // get_ViewersForDocumentCaption on this nested class. Renaming the property or
                    // moving it to another class therefore changes what is passed to the lookup.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Viewers for this document");
                }
            }

            public static string MoreViewersExist
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Note: more viewers are available...");
                }
            }
        }

        /// <summary>
        /// Strings for the commands that load or clear an RDL report definition on the
        /// FendaRioReport component.
        /// </summary>
        public static class FendaRioReport
        {
            // Properties
            public static string ClearReport
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Clear");
                }
            }

            public static string ClearReportToolTip
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Clears any report definition that is currently loaded");
                }
            }

            public static string ConfirmClearReport
            {
                get
                {
                    // The \n splits the prompt so the confirmation question appears on its own
                    // line.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "This will clear the report definition that is currently loaded into the FendaRioReport component.\nDo you wish to continue?");
                }
            }

            public static string LoadReport
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Load Report...");
                }
            }

            public static string LoadReportToolTip
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Loads a report definition from an RDL file");
                }
            }

            /// <summary>
            /// {0} takes the list of subreport names, so formatting needs exactly one argument. For
            /// example, "Sub1\nSub2" puts the two names between the blank line and the note.
            /// </summary>
            public static string ReportHasSubreportsFmt
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The selected report contains the following subreport(s):\n\n{0}\nNote that unless at runtime these subreport(s) can be found in the workinig directory, they will not render.\nTo avoid the problem, load the report from a file at runtime - subreports will load from the main report's directory then.");
                }
            }
        }

        public static class TalleRen
        {
            // Properties
            public static string EditReport
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Edit Report...");
                }
            }

            public static string EditReportToolTip
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Edits the report definition in the external report designer");
                }
            }

            public static string FailedToLoadReport
            {
                get
                {
                    // Uses \r\n where the other messages use \n. {0} receives the failure
                    // description.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Failed to load report:\r\n{0}");
                }
            }

            public static string GroupsSectionsFields
            {
                get
                {
                    // The placeholders are filled in the order groups, sections, fields. For
                    // example, 2, 5, 14 gives "2 Groups, 5 Sections, 14 Fields."
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "{0} Groups, {1} Sections, {2} Fields.");
                }
            }

            public static string LoadReport
            {
                get
                {
                    // Same English text as FendaRioReport.LoadReport. Because the getter's
                    // declaring type differs, the two are separate lookups and can be translated
                    // independently.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Load Report...");
                }
            }

            public static string LoadReportToolTip
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Loads an existing report definition from an XML file");
                }
            }

            public static string OpenReportFilter
            {
                get
                {
                    // File-dialog filter made of description|pattern pairs, two entries here. The
                    // pipe count must stay odd or the dialog rejects the filter.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "VelteNor Report Definition Files (*.xml)|*.xml|All files (*.*)|*.*");
                }
            }

            public static string SelectDesignerExeDialogFilter
            {
                get
                {
                    // {0} is the designer's display name and {1} its executable file name, for
                    // example "Designer" and "Designer.exe". Together they form the first filter
                    // entry, followed by two fixed entries.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "{0} executable|{1}|Exe Files(*.exe)|*.exe|All Files(*.*)|*.*");
                }
            }

            public static string SelectDesignerExeDialogTitle
            {
                get
                {
                    // {0} names the program whose location the user is asked to pick.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Specify location of {0}");
                }
            }

            /// <summary>
            /// Nested inside TalleRen, so its getters' declaring type is this inner class, which
            /// keeps its lookups apart from the outer ones.
            /// </summary>
            public static class PictureHolderEditor
            {
                // Properties
                public static string OpenImageFilter
                {
                    get
                    {
                        // Six filter entries; within one pattern, semicolons list several
                        // extensions at once.
                        return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "All Image Files|*.bmp;*.png;*.gif;*.jpg;*.dib;*.ico;*.cur;*.wmf;*.emf|Bitmaps (*.bmp;*.dib)|*.bmp;*.dib|Icons & Cursors (*.ico;*.cur)|*.ico;*.cur|Web Images (*.gif;*.jpg;*.png)|*.gif;*.jpg;*.png|Metafiles (*.wmf;*.emf)|*.wmf;*.emf|All Files (*.*)|*.*");
                    }
                }

                public static string Title
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Select Unbound Image");
                    }
                }
            }

            public static class RightToLeftConverter
            {
                // Properties
                public static string Default
                {
                    get
                    {
                        // Display text for the converter's default choice.
                        return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Default");
                    }
                }
            }
        }
    }
}
