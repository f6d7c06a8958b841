/*
 * Supplies the user-visible text of the Gantt control, its dialogs and its design-time editors,
 * grouped into nested static classes whose read-only properties each return one string. There are
 * two lookup paths. The top-level properties and the Design, Errors, DesignStrings and
 * WizMoveTaskForm getters pass their own getter (from MethodBase.GetCurrentMethod) and an inline
 * English default to StringsManager.GetString. Every other nested class keeps a Hashtable of
 * key-to-default pairs, built in its static constructor, and passes "Group.Key", that default and
 * the shared UICulture to StringsManager.GetCustomString. UICulture is resolved once, on first
 * use, and then reused by each table-backed lookup.
 */
namespace C1.Win.RenvaLin.Localization {
    using System.Reflection;
    using System.Resources;
    using System.Globalization;
    /// <summary>
    /// This class is used to access localized string resources.
    /// </summary>
    public static class Strings {
        /// <summary>
        /// Backing store for the ResourceManager property; it is null until a caller assigns a
        /// manager.
        /// </summary>
        static private System.Resources.ResourceManager _rm;
        /// <summary>
        /// Cache for UICulture; null means the culture has not been resolved yet. Once filled it is
        /// never cleared in this class, so the first culture read stays in use from then on.
        /// </summary>
        static private CultureInfo _culture;

        /// <summary>
        /// ResourceManager for the Strings class.
        /// </summary>
        static public ResourceManager ResourceManager {
            // Returns whatever was last assigned, or null if nothing has been assigned.
            get { return _rm; }
            // Stores the value as given with no check, so assigning null is accepted and simply
            // clears the field.
            set { _rm = value; }
        }

        /// <summary>
        /// Culture handed to each table-backed GetCustomString call in the nested classes. Because
        /// it is read lazily, the culture captured is the CurrentUICulture of whichever thread
        /// first asks for a table-backed string, not of the thread that loads the class.
        /// </summary>
        static public CultureInfo UICulture {
            get {
                // Only the first read with an empty cache assigns. A later change to the thread's
                // CurrentUICulture is not picked up, because the cached value is returned from
                // then on; there is no setter to replace it.
                if (_culture == null) _culture = CultureInfo.CurrentUICulture;
                return _culture;
            }
        }

        /// <summary>
        /// The ^null string^ to be displayed for null cell values.
        /// </summary>
        public static string NullString {
            get {
                // GetCurrentMethod returns this getter itself (get_NullString on Strings), so the
                // property's own name and declaring type identify which string is meant. Renaming
                // or moving the property changes what StringsManager receives; "(null)" is passed
                // as the default text.
                return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "(null)");
            }
        }

        /// <summary>
        /// The '&lt;no name&gt;' text to be displayed for a task without a name.
        /// </summary>
        public static string EmptyTaskName {
            get {
                // Same getter-based lookup as NullString, with "<no name>" as the default. The
                // angle brackets are literal here; they are escaped in the summary only because
                // that is XML documentation.
                return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "<no name>");
            }
        }

        /// <summary>
        /// This class is used to access localized string resources.
        /// </summary>
        public static class Calendars {
            /// <summary>
            /// Key-to-default table for the Calendars group: each key is a property name and each
            /// value is its English default text. It is filled once by the static constructor and
            /// only read afterwards, which Hashtable supports for concurrent readers.
            /// </summary>
            static System.Collections.Hashtable _nonstaticStrings;

            /// <summary>
            /// Runs once, before the first access to any member of Calendars, so _GetString never
            /// sees an empty table. Hashtable.Add throws on a repeated key, and an exception thrown
            /// here surfaces as a TypeInitializationException that leaves the whole nested class
            /// unusable.
            /// </summary>
            static Calendars() {
                _nonstaticStrings = new System.Collections.Hashtable();

                // Each key added here must match, character for character and in case, the literal
                // that a property passes to _GetString, because the Hashtable uses the default
                // case-sensitive string comparison.
                _nonstaticStrings.Add("CalendarName", "Calendar Name:");
                _nonstaticStrings.Add("Title", "Manage Custom Calendars");
            }

            /// <summary>
            /// Builds the resource key by prefixing the group name: "Title" becomes
            /// "Calendars.Title", which keeps it apart from the identically named Title keys in
            /// Columns, NewCalendar and the other groups. A key absent from the table makes the
            /// Hashtable indexer return null, and the cast passes that null on as the default text
            /// instead of throwing.
            /// </summary>
            static private string _GetString(string key) {
                return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Calendars." + key,
                    (string)_nonstaticStrings[key], UICulture);
            }
            /// <summary>
            /// The 'Calendar Name:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string CalendarName {
                get {
                    // Resolves "Calendars.CalendarName" with "Calendar Name:" as the default text;
                    // the trailing colon is part of the stored string, so callers do not append
                    // one.
                    return _GetString("CalendarName");
                }
            }

            /// <summary>
            /// The 'Manage Custom Calendars' form title text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Title {
                get {
                    // Resolves "Calendars.Title" with default "Manage Custom Calendars". The
                    // prefix is what separates it from Columns.Title and the other Title
                    // properties.
                    return _GetString("Title");
                }
            }
        }

        /// <summary>
        /// This class is used to access localized string resources.
        /// </summary>
        public static class Columns {
            /// <summary>
            /// Key-to-default table for the Columns group, filled by the static constructor below
            /// and read only by _GetString.
            /// </summary>
            static System.Collections.Hashtable _nonstaticStrings;

            /// <summary>
            /// Runs once before Columns is first used; a duplicate key passed to Add would throw
            /// and make every Columns property fail with a TypeInitializationException.
            /// </summary>
            static Columns() {
                _nonstaticStrings = new System.Collections.Hashtable();

                _nonstaticStrings.Add("CheckVisibleColumns", "Check Visible Columns:");
                _nonstaticStrings.Add("Title", "Grid Columns");
            }

            /// <summary>
            /// Prefixes "Columns." to the key, so "Title" is looked up as "Columns.Title"; the
            /// default comes from the table and is null for a key that was never added.
            /// </summary>
            static private string _GetString(string key) {
                return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Columns." + key,
                    (string)_nonstaticStrings[key], UICulture);
            }
            /// <summary>
            /// The 'Check Visible Columns:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string CheckVisibleColumns {
                get {
                    // Resolves "Columns.CheckVisibleColumns", default "Check Visible Columns:".
                    return _GetString("CheckVisibleColumns");
                }
            }

            /// <summary>
            /// The 'Grid Columns' form title text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Title {
                get {
                    // Resolves "Columns.Title", default "Grid Columns". GanttView.GridColumns
                    // carries the same English text under the separate key
                    // "GanttView.GridColumns", so the two can be translated independently.
                    return _GetString("Title");
                }
            }
        }

        /// <summary>
        /// This class is used to access localized string resources.
        /// </summary>
        public static class Common {
            /// <summary>
            /// Key-to-default table for the Common group, which holds words and labels shared
            /// across dialogs: buttons, day and month names, link-type abbreviations and field
            /// labels.
            /// </summary>
            static System.Collections.Hashtable _nonstaticStrings;

            /// <summary>
            /// Runs once before Common is first used. With over fifty Add calls, a repeated key
            /// anywhere in the list would throw and make every Common property unusable.
            /// </summary>
            static Common() {
                _nonstaticStrings = new System.Collections.Hashtable();

                // The entries are not in strict alphabetical order; Hashtable keeps no insertion
                // order, so the order of these Add calls has no effect on lookup.
                _nonstaticStrings.Add("Ascending", "Ascending");
                _nonstaticStrings.Add("Add", "Add");
                _nonstaticStrings.Add("AllDays", "(all days)");
                _nonstaticStrings.Add("Apply", "Apply");
                _nonstaticStrings.Add("Auto", "Auto");
                _nonstaticStrings.Add("Cancel", "Cancel");
                _nonstaticStrings.Add("Close", "Close");
                _nonstaticStrings.Add("Complete", "Complete:");
                _nonstaticStrings.Add("CompleteThrough", "CompleteThrough:");
                // Day and month names are keyed with a Day_ or Month_ prefix and listed
                // alphabetically rather than in calendar order; nothing here depends on that
                // order.
                _nonstaticStrings.Add("Day_Friday", "Friday");
                _nonstaticStrings.Add("Day_Monday", "Monday");
                _nonstaticStrings.Add("Day_Saturday", "Saturday");
                _nonstaticStrings.Add("Day_Sunday", "Sunday");
                _nonstaticStrings.Add("Day_Thursday", "Thursday");
                _nonstaticStrings.Add("Day_Tuesday", "Tuesday");
                _nonstaticStrings.Add("Day_Wednesday", "Wednesday");
                _nonstaticStrings.Add("Deadline", "Deadline:");
                _nonstaticStrings.Add("Descending", "Descending");
                _nonstaticStrings.Add("Default", "Default");
                _nonstaticStrings.Add("Duration", "Duration:");
                // FF, SF and SS are link-type abbreviations stored verbatim, so the English
                // default and the key are the same two letters.
                _nonstaticStrings.Add("FF", "FF");
                _nonstaticStrings.Add("Finish", "Finish:");
                _nonstaticStrings.Add("From", "From");
                _nonstaticStrings.Add("Manual", "Manual");
                _nonstaticStrings.Add("Milestone", "Milestone:");
                _nonstaticStrings.Add("Month_April", "April");
                _nonstaticStrings.Add("Month_August", "August");
                _nonstaticStrings.Add("Month_December", "December");
                _nonstaticStrings.Add("Month_February", "February");
                _nonstaticStrings.Add("Month_January", "January");
                _nonstaticStrings.Add("Month_July", "July");
                _nonstaticStrings.Add("Month_June", "June");
                _nonstaticStrings.Add("Month_March", "March");
                _nonstaticStrings.Add("Month_May", "May");
                _nonstaticStrings.Add("Month_November", "November");
                _nonstaticStrings.Add("Month_October", "October");
                _nonstaticStrings.Add("Month_September", "September");
                _nonstaticStrings.Add("No", "No");
                _nonstaticStrings.Add("None", "None");
                // "(none)" for NoneListItem is distinct from the plain "None" entry above it; the
                // two keys can be translated differently.
                _nonstaticStrings.Add("NoneListItem", "(none)");
                _nonstaticStrings.Add("Notes", "Notes:");
                _nonstaticStrings.Add("OK", "OK");
                _nonstaticStrings.Add("PercentComplete", "% Complete:");
                _nonstaticStrings.Add("Remove", "Remove");
                // The ampersand is part of the stored text; in Windows Forms control text it marks
                // the following letter as the access key, and translations keep or move it as they
                // see fit.
                _nonstaticStrings.Add("Reset", "&Reset");
                _nonstaticStrings.Add("Save", "Save");
                _nonstaticStrings.Add("SF", "SF");
                _nonstaticStrings.Add("SS", "SS");
                _nonstaticStrings.Add("Start", "Start:");
                _nonstaticStrings.Add("Task", "Task:");
                _nonstaticStrings.Add("SummaryTask", "Summary task:");
                _nonstaticStrings.Add("To", "To");
                _nonstaticStrings.Add("Yes", "Yes");
            }

            /// <summary>
            /// Prefixes "Common." to the key, so Reset is looked up as "Common.Reset" rather than
            /// Design.Reset or FormatBar.Reset, which hold the same English text under different
            /// lookups.
            /// </summary>
            static private string _GetString(string key) {
                return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Common." + key,
                    (string)_nonstaticStrings[key], UICulture);
            }
            /// <summary>
            /// Sorting order description, Ascending.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Ascending {
                get {
                    // Resolves "Common.Ascending", default "Ascending", the word used to describe
                    // a sort order.
                    return _GetString("Ascending");
                }
            }

            /// <summary>
            /// The 'Add' button text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Add {
                get {
                    // Resolves "Common.Add", default "Add".
                    return _GetString("Add");
                }
            }

            /// <summary>
            /// The '(all days)' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string AllDays {
                get {
                    // Resolves "Common.AllDays", default "(all days)", with the parentheses stored
                    // as part of the text.
                    return _GetString("AllDays");
                }
            }

            /// <summary>
            /// The 'Apply' button text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Apply {
                get {
                    // Resolves "Common.Apply", default "Apply".
                    return _GetString("Apply");
                }
            }

            /// <summary>
            /// Schedule type description, Automatic.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Auto {
                get {
                    // Resolves "Common.Auto", default "Auto", the short form of the automatic
                    // schedule type.
                    return _GetString("Auto");
                }
            }

            /// <summary>
            /// The 'Cancel' button text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Cancel {
                get {
                    // Resolves "Common.Cancel", default "Cancel".
                    return _GetString("Cancel");
                }
            }

            /// <summary>
            /// The 'Close' button text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Close {
                get {
                    // Resolves "Common.Close", default "Close".
                    return _GetString("Close");
                }
            }

            /// <summary>
            /// The 'Complete:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Complete {
                get {
                    // Resolves "Common.Complete", default "Complete:" with its trailing colon.
                    return _GetString("Complete");
                }
            }

            /// <summary>
            /// The 'CompleteThrough:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string CompleteThrough {
                get {
                    // Resolves "Common.CompleteThrough", default "CompleteThrough:" exactly as
                    // added in the table.
                    return _GetString("CompleteThrough");
                }
            }

            /// <summary>
            /// The day name 'Friday'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Day_Friday {
                get {
                    // Resolves "Common.Day_Friday"; the literal must keep the Day_ prefix to match
                    // the table key.
                    return _GetString("Day_Friday");
                }
            }

            /// <summary>
            /// The day name 'Monday'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Day_Monday {
                get {
                    // Resolves "Common.Day_Monday", default "Monday".
                    return _GetString("Day_Monday");
                }
            }

            /// <summary>
            /// The day name 'Saturday'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Day_Saturday {
                get {
                    // Resolves "Common.Day_Saturday", default "Saturday".
                    return _GetString("Day_Saturday");
                }
            }

            /// <summary>
            /// The day name 'Sunday'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Day_Sunday {
                get {
                    // Resolves "Common.Day_Sunday", default "Sunday".
                    return _GetString("Day_Sunday");
                }
            }

            /// <summary>
            /// The day name 'Thursday'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Day_Thursday {
                get {
                    // Resolves "Common.Day_Thursday", default "Thursday".
                    return _GetString("Day_Thursday");
                }
            }

            /// <summary>
            /// The day name 'Tuesday'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Day_Tuesday {
                get {
                    // Resolves "Common.Day_Tuesday", default "Tuesday".
                    return _GetString("Day_Tuesday");
                }
            }

            /// <summary>
            /// The day name 'Wednesday'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Day_Wednesday {
                get {
                    // Resolves "Common.Day_Wednesday", default "Wednesday".
                    return _GetString("Day_Wednesday");
                }
            }

            /// <summary>
            /// The 'Deadline:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Deadline {
                get {
                    // Resolves "Common.Deadline", default "Deadline:". TaskProperty.Deadline holds
                    // "Deadline" without the colon under its own key.
                    return _GetString("Deadline");
                }
            }

            /// <summary>
            /// Sorting order description, Descending.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Descending {
                get {
                    // Resolves "Common.Descending", default "Descending".
                    return _GetString("Descending");
                }
            }

            /// <summary>
            /// Label value, Default.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Default {
                get {
                    // Resolves "Common.Default", default "Default", with no parentheses, unlike
                    // the "(Default)" entries elsewhere.
                    return _GetString("Default");
                }
            }

            /// <summary>
            /// The 'Duration:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Duration {
                get {
                    // Resolves "Common.Duration", default "Duration:".
                    return _GetString("Duration");
                }
            }

            /// <summary>
            /// Link type description, (FF).
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string FF {
                get {
                    // Resolves "Common.FF", default "FF".
                    return _GetString("FF");
                }
            }

            /// <summary>
            /// The 'Finish:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Finish {
                get {
                    // Resolves "Common.Finish", default "Finish:".
                    return _GetString("Finish");
                }
            }

            /// <summary>
            /// Item in combobox, From.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string From {
                get {
                    // Resolves "Common.From", default "From".
                    return _GetString("From");
                }
            }

            /// <summary>
            /// Schedule type description, Manual.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Manual {
                get {
                    // Resolves "Common.Manual", default "Manual".
                    return _GetString("Manual");
                }
            }

            /// <summary>
            /// The 'Milestone:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Milestone {
                get {
                    // Resolves "Common.Milestone", default "Milestone:".
                    return _GetString("Milestone");
                }
            }

            /// <summary>
            /// The month name 'April'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Month_April {
                get {
                    // Resolves "Common.Month_April"; the literal keeps the Month_ prefix to match
                    // the table key.
                    return _GetString("Month_April");
                }
            }

            /// <summary>
            /// The month name 'August'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Month_August {
                get {
                    // Resolves "Common.Month_August", default "August".
                    return _GetString("Month_August");
                }
            }

            /// <summary>
            /// The month name 'December'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Month_December {
                get {
                    // Resolves "Common.Month_December", default "December".
                    return _GetString("Month_December");
                }
            }

            /// <summary>
            /// The month name 'February'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Month_February {
                get {
                    // Resolves "Common.Month_February", default "February".
                    return _GetString("Month_February");
                }
            }

            /// <summary>
            /// The month name 'January'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Month_January {
                get {
                    // Resolves "Common.Month_January", default "January".
                    return _GetString("Month_January");
                }
            }

            /// <summary>
            /// The month name 'July'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Month_July {
                get {
                    // Resolves "Common.Month_July", default "July".
                    return _GetString("Month_July");
                }
            }

            /// <summary>
            /// The month name 'June'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Month_June {
                get {
                    // Resolves "Common.Month_June", default "June".
                    return _GetString("Month_June");
                }
            }

            /// <summary>
            /// The month name 'March'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Month_March {
                get {
                    // Resolves "Common.Month_March", default "March".
                    return _GetString("Month_March");
                }
            }

            /// <summary>
            /// The month name 'May'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Month_May {
                get {
                    // Resolves "Common.Month_May", default "May".
                    return _GetString("Month_May");
                }
            }

            /// <summary>
            /// The month name 'November'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Month_November {
                get {
                    // Resolves "Common.Month_November", default "November".
                    return _GetString("Month_November");
                }
            }

            /// <summary>
            /// The month name 'October'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Month_October {
                get {
                    // Resolves "Common.Month_October", default "October".
                    return _GetString("Month_October");
                }
            }

            /// <summary>
            /// The month name 'September'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Month_September {
                get {
                    // Resolves "Common.Month_September", default "September".
                    return _GetString("Month_September");
                }
            }

            /// <summary>
            /// The 'No' button text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string No {
                get {
                    // Resolves "Common.No", default "No".
                    return _GetString("No");
                }
            }

            /// <summary>
            /// Constraint type description, None.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string None {
                get {
                    // Resolves "Common.None", default "None"; see NoneListItem for the
                    // parenthesised variant.
                    return _GetString("None");
                }
            }

            /// <summary>
            /// Item in combobox, (none).
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string NoneListItem {
                get {
                    // Resolves "Common.NoneListItem", default "(none)".
                    return _GetString("NoneListItem");
                }
            }

            /// <summary>
            /// The 'Notes:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Notes {
                get {
                    // Resolves "Common.Notes", default "Notes:"; Task.Notes uses "Notes" without a
                    // colon under a separate key.
                    return _GetString("Notes");
                }
            }

            /// <summary>
            /// The 'OK' button text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string OK {
                get {
                    // Resolves "Common.OK", default "OK".
                    return _GetString("OK");
                }
            }

            /// <summary>
            /// The '% Complete:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string PercentComplete {
                get {
                    // Resolves "Common.PercentComplete", default "% Complete:". The percent sign
                    // is plain text here, but a caller that passes this string to String.Format as
                    // a format would still see it unchanged, since only braces are special there.
                    return _GetString("PercentComplete");
                }
            }

            /// <summary>
            /// The 'Remove' button text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Remove {
                get {
                    // Resolves "Common.Remove", default "Remove".
                    return _GetString("Remove");
                }
            }

            /// <summary>
            /// The 'Reset' button text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Reset {
                get {
                    // Resolves "Common.Reset", default "&Reset" including the access-key
                    // ampersand.
                    return _GetString("Reset");
                }
            }

            /// <summary>
            /// The 'Save' button text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Save {
                get {
                    // Resolves "Common.Save", default "Save".
                    return _GetString("Save");
                }
            }

            /// <summary>
            /// Link type description, (SF).
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string SF {
                get {
                    // Resolves "Common.SF", default "SF".
                    return _GetString("SF");
                }
            }

            /// <summary>
            /// Link type description, (SS).
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string SS {
                get {
                    // Resolves "Common.SS", default "SS".
                    return _GetString("SS");
                }
            }

            /// <summary>
            /// The 'Start:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Start {
                get {
                    // Resolves "Common.Start", default "Start:".
                    return _GetString("Start");
                }
            }

            /// <summary>
            /// Link type description, Task.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Task {
                get {
                    // Resolves "Common.Task", default "Task:". Design.Task returns "Task" through
                    // the getter-based path instead, so the two are looked up independently.
                    return _GetString("Task");
                }
            }

            /// <summary>
            /// The 'Summary task:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string SummaryTask {
                get {
                    // Resolves "Common.SummaryTask", default "Summary task:".
                    return _GetString("SummaryTask");
                }
            }

            /// <summary>
            /// Item in combobox, To.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string To {
                get {
                    // Resolves "Common.To", default "To".
                    return _GetString("To");
                }
            }

            /// <summary>
            /// The 'Yes' button text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Yes {
                get {
                    // Resolves "Common.Yes", default "Yes".
                    return _GetString("Yes");
                }
            }
        }

        /// <summary>
        /// This class is used to access localized string resources.
        /// </summary>
        public static class Design {

            /// <summary>
            /// The 'About RenvaLin' dialog title.
            /// </summary>
            public static string AboutRenvaLin {
                get {
                    // Design strings use the getter-based lookup: GetCurrentMethod identifies
                    // get_AboutRenvaLin on Design, and "About RenvaLin" is the default. None of
                    // the Design properties carry the EndUserLocalizeOptions attribute that the
                    // table-backed groups use.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "About RenvaLin");
                }
            }

            /// <summary>
            /// The '&amp;Alphabetic' button text.
            /// </summary>
            public static string Alphabetic {
                get {
                    // Default "&Alphabetic" keeps the access-key ampersand as part of the string.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "&Alphabetic");
                }
            }

            /// <summary>
            /// The '&amp;Categorized' button text.
            /// </summary>
            public static string Categorized {
                get {
                    // Default "&Categorized", with the ampersand before the C.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "&Categorized");
                }
            }

            /// <summary>
            /// The 'Collection Editor' dialog title format.
            /// </summary>
            public static string CollectionEditorFormat {
                get {
                    // A composite format with two placeholders: String.Format with "A" and "B"
                    // yields "A.B Collection Editor". A translation must keep both {0} and {1}, or
                    // formatting with two arguments drops text, and a placeholder index above 1
                    // makes String.Format throw a FormatException.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "{0}.{1} Collection Editor");
                }
            }

            /// <summary>
            /// Item description in LanguageSettings conversion dialog, (Current).
            /// </summary>
            public static string CurrentCultureName {
                get {
                    // Default "(Current)", a display name shown in place of a culture name.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "(Current)");
                }
            }

            /// <summary>
            /// Item description in LanguageSettings conversion dialog, (UI Culture).
            /// </summary>
            public static string CurrentUICultureName {
                get {
                    // Default "(UI Culture)", the parallel entry to CurrentCultureName.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "(UI Culture)");
                }
            }

            /// <summary>
            /// Value of a DayOffTimes.DayOffTimes property, (Day Off).
            /// </summary>
            public static string DayOffTimes {
                get {
                    // Default "(Day Off)", one of two display values alongside SpecificTimes
                    // below.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "(Day Off)");
                }
            }

            /// <summary>
            /// Item in drop-down list, (Default).
            /// </summary>
            public static string DefaultCheck {
                get {
                    // Default "(Default)" for a drop-down item.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "(Default)");
                }
            }

            /// <summary>
            /// Item in drop-down list, (NA).
            /// </summary>
            public static string DefaultDateTime {
                get {
                    // Default "(NA)" for a drop-down item standing for an unset date.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "(NA)");
                }
            }

            /// <summary>
            /// The '&amp;Description' button text.
            /// </summary>
            public static string Description {
                get {
                    // Default "&Description" with an access-key ampersand.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "&Description");
                }
            }

            public static string DockInParentContainer {
                get {
                    // No documentation comment, but the lookup is the same getter-based call with
                    // "Dock in Parent Container" as the default; UndockInParentContainer holds the
                    // opposite command text.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Dock in Parent Container");
                }
            }

            /// <summary>
            /// The short description for duplicating the selected item.
            /// </summary>
            public static string DuplicateItem {
                get {
                    // Default "Duplicate the selected item", a short description string.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Duplicate the selected item");
                }
            }

            /// <summary>
            /// Message text shown when duplicate item is detected.
            /// </summary>
            public static string DuplicationDetected {
                get {
                    // Composite format with one placeholder: with "task" as the argument the
                    // result is "Duplicated task is detected in the collection."
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Duplicated {0} is detected in the collection.");
                }
            }

            /// <summary>
            /// Text of exception thrown when duration can't be set to a negative value.
            /// </summary>
            public static string DurationSetNegative {
                get {
                    // Default text for a message about a negative duration; the string carries no
                    // placeholder, so it is used as is.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Duration can't be set to a negative value.");
                }
            }

            /// <summary>
            /// This is the hint belongs to bar style editor link, Edit Bar Styles.
            /// </summary>
            public static string EditBarStyles {
                get {
                    // Default "Edit Bar Styles", the hint text for the bar style editor link.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Edit Bar Styles");
                }
            }

            /// <summary>
            /// This is the hint belongs to editor link to the calendar editor, Edit Calendars.
            /// </summary>
            public static string EditCalendars {
                get {
                    // Default "Edit Calendars".
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Edit Calendars");
                }
            }

            /// <summary>
            /// This is the hint belongs to editor link to the column editor, Edit Columns.
            /// </summary>
            public static string EditColumns {
                get {
                    // Default "Edit Columns".
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Edit Columns");
                }
            }

            /// <summary>
            /// This is the hint belongs to editor link to the resource editor, Edit Resources.
            /// </summary>
            public static string EditResources {
                get {
                    // Default "Edit Resources".
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Edit Resources");
                }
            }

            /// <summary>
            /// This is the hint belongs to editor link to the task editor, Edit Tasks.
            /// </summary>
            public static string EditTasks {
                get {
                    // Default "Edit Tasks".
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Edit Tasks");
                }
            }

            /// <summary>
            /// Value of a C1.Win.MisaVia.TimeInterval.ToString method, (Empty).
            /// </summary>
            public static string EmptyTimeInterval {
                get {
                    // Default "(Empty)".
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "(Empty)");
                }
            }

            /// <summary>
            /// The string to prompt that there is no RenvaLin definition found in the reources.
            /// </summary>
            public static string GanttViewNotFound {
                get {
                    // Default "Definition of a Gantt View is not found."
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Definition of a Gantt View is not found.");
                }
            }

            /// <summary>
            /// Default name of a column, Hidden.
            /// </summary>
            public static string Hidden {
                get {
                    // Default "(Hidden)"; the parentheses are part of the stored name.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "(Hidden)");
                }
            }

            /// <summary>
            /// Item description in LanguageSettings conversion dialog, (Invariant).
            /// </summary>
            public static string InvariantCultureName {
                get {
                    // Default "(Invariant)", the third of the culture display names alongside
                    // CurrentCultureName and CurrentUICultureName.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "(Invariant)");
                }
            }

            /// <summary>
            /// The title in context menu of the column editor in design time, Load From XML File.
            /// </summary>
            public static string LoadFromXml {
                get {
                    // Default "Load From XML File"; GanttView.LoadFromXml carries the same English
                    // text under the table key "GanttView.LoadFromXml".
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Load From XML File");
                }
            }

            /// <summary>
            /// The short description for moving the selected item down.
            /// </summary>
            public static string MoveItemDown {
                get {
                    // Default "Move the selected item down".
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Move the selected item down");
                }
            }

            /// <summary>
            /// The short description for moving the selected item up.
            /// </summary>
            public static string MoveItemUp {
                get {
                    // Default "Move the selected item up".
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Move the selected item up");
                }
            }

            /// <summary>
            /// The '&amp;Reset' button text.
            /// </summary>
            public static string Reset {
                get {
                    // Default "&Reset". Although Common.Reset and FormatBar.Reset hold the same
                    // English text, this one is identified by get_Reset on Design, so each can be
                    // translated on its own.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "&Reset");
                }
            }

            /// <summary>
            /// The title in context menu of the column editor in design time, Save As XML File.
            /// </summary>
            public static string SaveAsXml {
                get {
                    // Default "Save As XML File", the counterpart of LoadFromXml.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Save As XML File");
                }
            }

            /// <summary>
            /// Value of a DayOffTimes.DayOffTimes property, (Specific).
            /// </summary>
            public static string SpecificTimes {
                get {
                    // Default "(Specific)", paired with DayOffTimes above.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "(Specific)");
                }
            }

            /// <summary>
            /// The DeferredTargetDate exceptio text.
            /// </summary>
            public static string DateOutOfRange {
                get {
                    // The default text is returned exactly as written in the literal; it contains
                    // no braces, so passing it through String.Format would leave it unchanged.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The valus is invalid, it must be a date time value between DateTime.MinValue and DateTime.MaxValue, exclusively.");
                }
            }

            /// <summary>
            /// The 'Task' is a word that appears in Task commands.
            /// </summary>
            public static string Task {
                get {
                    // Default "Task" without the colon that Common.Task carries.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Task");
                }
            }

            /// <summary>
            /// The 'Time:' label text.
            /// </summary>
            public static string Time {
                get {
                    // Default "Time:".
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Time:");
                }
            }

            /// <summary>
            /// A context menu and short description text.
            /// </summary>
            public static string UndockInParentContainer {
                get {
                    // Default "Undock in Parent Container", the opposite of DockInParentContainer.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Undock in Parent Container");
                }
            }

            /// <summary>
            /// This title is prepended to the unique number to build a unique custom column name.
            /// </summary>
            public static string UniqueCustomFieldName {
                get {
                    // Format whose placeholder takes the unique number: with 3 as the argument,
                    // String.Format produces "Column3". There is no space before {0}, so
                    // translations that want one must add it themselves.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Column{0}");
                }
            }

            /// <summary>
            /// The 'Visual Style' category title text.
            /// </summary>
            public static string VisualStyle {
                get {
                    // Default "Visual Style", a category title.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Visual Style");
                }
            }

            /// <summary>
            /// The 'Warning' message box title text.
            /// </summary>
            public static string Warning {
                get {
                    // Default "Warning", a message box title.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Warning");
                }
            }

            /// <summary>
            /// The ZoomLevel exception text.
            /// </summary>
            public static string ZoomFactorOutOfRange {
                get {
                    // The range 0 to 11 is only part of the message text; no check in this class
                    // enforces it.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The value must be between 0 and 11, inclusively. It will be adjusted at run-time.");
                }
            }
        }

        /// <summary>
        /// This class is used to access localized string resources.
        /// </summary>
        public static class Errors {

            public static string PropIsReadOnly {
                get {
                    // Errors strings all use the getter-based lookup with an English default and,
                    // like Design, carry no EndUserLocalizeOptions attribute. This one is
                    // identified by get_PropIsReadOnly on Errors.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "This property is read-only.");
                }
            }

            public static string ClipSeparatorsMustBeDistinctChars {
                get {
                    // Default "ClipSeparators must be a string with two distinct characters."; the
                    // text names the property it refers to verbatim.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "ClipSeparators must be a string with two distinct characters.");
                }
            }

            public static string EditorCannotBeSet {
                get {
                    // Default text naming the Editor property and the StartEdit event handler;
                    // both names are literal text and are not filled in from code.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The Editor property can only be set from the StartEdit event handler.");
                }
            }

            public static string InvalidAggregateEnumValue {
                get {
                    // Default "Invalid value for AggregateEnum parameter."
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid value for AggregateEnum parameter.");
                }
            }

            public static string RowColRemoved {
                get {
                    // Default "Row/Column has been removed from collection."
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Row/Column has been removed from collection.");
                }
            }

            public static string RowsColsHaveNoParent {
                get {
                    // Default "Row/Column collection does not have a parent grid."
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Row/Column collection does not have a parent grid.");
                }
            }

            public static string RowNotInGrid {
                get {
                    // Default "Row does not belong to grid."; ColNotInGrid below is the column
                    // counterpart.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Row does not belong to grid.");
                }
            }

            public static string ColNotInGrid {
                get {
                    // Default "Column does not belong to grid."
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Column does not belong to grid.");
                }
            }

            public static string CannotMoveRowCol {
                get {
                    // Default "Cannot move row/column, new index is out of range."
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot move row/column, new index is out of range.");
                }
            }

            public static string MoveRangeTooManyItems {
                get {
                    // The default names the condition index+count > list size as plain text; with
                    // index 8, count 5 and a list of 10 items that sum of 13 exceeds 10, which is
                    // the situation the message describes.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Bad arguments in MoveRange command (index+count > list size)");
                }
            }

            public static string MoveRangeIndexOutOfRange {
                get {
                    // Default text for a MoveRange call whose indexNew is out of range;
                    // MoveRangeTooManyItems covers the index-plus-count case.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Bad arguments in MoveRange command (indexNew is out of range)");
                }
            }

            public static string InvalidDataRowPos {
                get {
                    // Default "Invalid position for data row."
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid position for data row.");
                }
            }

            public static string CannotFindColFmt {
                get {
                    // Composite format with one placeholder: with "Name" as the argument the
                    // result is "Cannot find column 'Name'."; the single quotes are literal.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot find column '{0}'.");
                }
            }

            public static string ColsCountMustBePositive {
                get {
                    // Default "Number of columns must be positive."
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Number of columns must be positive.");
                }
            }

            public static string InvalidParamInSubtotalCall {
                get {
                    // Default "Invalid parameters in call to Subtotal method."
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid parameters in call to Subtotal method.");
                }
            }

            public static string InvalidCellRange {
                get {
                    // Default "CellRange is invalid."
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "CellRange is invalid.");
                }
            }

            public static string CannotInsertRowsIfBound {
                get {
                    // Default text stating that only appending is supported while bound.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot insert rows when bound (only appending is supported).");
                }
            }

            public static string ActionNotSupportedIfBound {
                get {
                    // Default "Action not supported in bound mode."
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Action not supported in bound mode.");
                }
            }

            public static string NullStyleInOwnerDraw {
                get {
                    // Default "OwnerDrawCellEventArgs has null Style."
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "OwnerDrawCellEventArgs has null Style.");
                }
            }

            public static string AutoSearchDelayMustBePositive {
                get {
                    // Default "AutoSearchDelay must be > 0."; the greater-than sign is literal
                    // text.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "AutoSearchDelay must be > 0.");
                }
            }

            public static string SourceRowNotNode {
                get {
                    // Default "Source Row is not a node."
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Source Row is not a node.");
                }
            }

            public static string CannotAddParentNode {
                get {
                    // Default "Cannot add Parent/Root nodes."
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot add Parent/Root nodes.");
                }
            }

            public static string CannotFindVisibleNode {
                get {
                    // Default "Cannot find visible node."
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot find visible node.");
                }
            }

            public static string CannotFindNewNodeLocation {
                get {
                    // Default "Cannot find location for new node."
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot find location for new node.");
                }
            }

            public static string NeedTargetNodeForMove {
                get {
                    // Default "Need target node argument for this type of move."
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Need target node argument for this type of move.");
                }
            }

            public static string InvalidTreeColumnIndex {
                get {
                    // Default "Tree.Column property is not set to a valid column index."
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Tree.Column property is not set to a valid column index.");
                }
            }

            public static string InvalidFileFormat {
                get {
                    // Default "Invalid file format."
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid file format.");
                }
            }

            public static string InvalidSelectParam {
                get {
                    // Default "Invalid parameters for Select method."
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid parameters for Select method.");
                }
            }

            public static string InvalidStyleName {
                get {
                    // Default "Invalid style name."
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid style name.");
                }
            }

            public static string CannotRemoveBuiltinStyle {
                get {
                    // Default "Cannot remove built-in styles."
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot remove built-in styles.");
                }
            }

            public static string StyleNotFound {
                get {
                    // Default "Style not found in Collection."
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Style not found in Collection.");
                }
            }

            public static string InvalidOrDuplicateStyleName {
                get {
                    // Default "Invalid or duplicate style name."
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid or duplicate style name.");
                }
            }

            public static string BadMaskPlaceHolder {
                get {
                    // Default "Mask placeHolder must be a printable character."
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Mask placeHolder must be a printable character.");
                }
            }

            public static string StyleNotDefined {
                get {
                    // Default "Style not defined."
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Style not defined.");
                }
            }

            public static string NoFlexGridInXml {
                get {
                    // Default message naming the XML node 'BrateTra' in single quotes; the node
                    // name is literal text and is not substituted.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot find 'BrateTra' node in Xml document.");
                }
            }

            public static string CannotPrint {
                get {
                    // Default "Cannot print", with no trailing period unlike most of the other
                    // Errors texts.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot print");
                }
            }
        }

        /// <summary>
        /// This class is used to access localized string resources.
        /// </summary>
        public static class FormatBar {
            /// <summary>
            /// Key-to-default table for the FormatBar group, covering the bar style dialog: group
            /// headers, bar type names, side labels and palette links.
            /// </summary>
            static System.Collections.Hashtable _nonstaticStrings;

            /// <summary>
            /// Runs once before FormatBar is first used; a duplicate key in these Add calls would
            /// throw and break every FormatBar property.
            /// </summary>
            static FormatBar() {
                _nonstaticStrings = new System.Collections.Hashtable();

                _nonstaticStrings.Add("BarShape", "Bar Shape");
                _nonstaticStrings.Add("BarText", "Bar Text");
                // A composite format, not plain text: per its property's documentation {0} is the
                // font name and {1} the size, so "Arial" and 9 give "Arial (9)".
                _nonstaticStrings.Add("BarTextFormat", "{0} ({1})");
                _nonstaticStrings.Add("BarType", "Bar Type:");
                // Bar type entries share the BarType_ prefix; the plain "BarType" key above is the
                // field label, not a bar type.
                _nonstaticStrings.Add("BarType_AutoTask", "Auto Scheduled");
                _nonstaticStrings.Add("BarType_Deadline", "Deadline");
                _nonstaticStrings.Add("BarType_DurationOnly", "Duration Only");
                _nonstaticStrings.Add("BarType_DurationOnlyMilestone", "Duration Only (Milestone)");
                _nonstaticStrings.Add("BarType_FinishOnly", "Finish Only");
                _nonstaticStrings.Add("BarType_GroupTask", "Group Task");
                _nonstaticStrings.Add("BarType_ManualTask", "Manually Scheduled");
                _nonstaticStrings.Add("BarType_Milestone", "Milestone");
                _nonstaticStrings.Add("BarType_Progress", "Progress Bar");
                _nonstaticStrings.Add("BarType_SummaryProgress", "Summary Progress Bar");
                _nonstaticStrings.Add("BarType_ProjectSummary", "Project Summary");
                _nonstaticStrings.Add("BarType_StartOnly", "Start Only");
                _nonstaticStrings.Add("BarType_SummaryTask", "Summary");
                _nonstaticStrings.Add("BarType_InactiveSummary", "Inactive Summary");
                _nonstaticStrings.Add("BarType_InactiveTask", "Inactive Task");
                _nonstaticStrings.Add("BarType_InactiveMilestone", "Inactive Milestone");
                _nonstaticStrings.Add("Bottom", "Bottom:");
                _nonstaticStrings.Add("Color", "Color:");
                _nonstaticStrings.Add("End", "End");
                _nonstaticStrings.Add("Left", "Left:");
                _nonstaticStrings.Add("Middle", "Middle");
                _nonstaticStrings.Add("More", "More...");
                _nonstaticStrings.Add("NamedColors", "Switch to Named Colors");
                _nonstaticStrings.Add("OfficePalette", "Switch to Office Palette");
                _nonstaticStrings.Add("Palette", "Palette");
                _nonstaticStrings.Add("Pattern", "Pattern:");
                _nonstaticStrings.Add("ProjectDefaultTaskName", "(Default)");
                // "&Reset" again carries an access-key ampersand; this copy is looked up as
                // "FormatBar.Reset".
                _nonstaticStrings.Add("Reset", "&Reset");
                _nonstaticStrings.Add("Right", "Right:");
                _nonstaticStrings.Add("Sample", "Sample");
                _nonstaticStrings.Add("Shape", "Shape:");
                _nonstaticStrings.Add("Start", "Start");
                _nonstaticStrings.Add("Title", "Bar Styles");
                _nonstaticStrings.Add("Top", "Top:");
                _nonstaticStrings.Add("BarHeight", "Bar height:");
                _nonstaticStrings.Add("BarHeightAdaptive", "Adaptive bar height");
                _nonstaticStrings.Add("UseCommonHeight", "Use common bar height settings");
            }

            /// <summary>
            /// Prefixes "FormatBar." to the key, so BarType_Milestone is looked up as
            /// "FormatBar.BarType_Milestone"; a key missing from the table passes null as the
            /// default text.
            /// </summary>
            static private string _GetString(string key) {
                return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "FormatBar." + key,
                    (string)_nonstaticStrings[key], UICulture);
            }
            /// <summary>
            /// Format group header text, Bar Shape.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string BarShape {
                get {
                    // Resolves "FormatBar.BarShape", default "Bar Shape".
                    return _GetString("BarShape");
                }
            }

            /// <summary>
            /// Format group header text, Bar Text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string BarText {
                get {
                    // Resolves "FormatBar.BarText", default "Bar Text".
                    return _GetString("BarText");
                }
            }

            /// <summary>
            /// Sample '{0} ({1})' text format.{0} is Font name, {1} is Font size.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string BarTextFormat {
                get {
                    // Resolves "FormatBar.BarTextFormat"; a translation must keep both {0} and
                    // {1}, since a caller formatting with two arguments gets a FormatException
                    // from String.Format for any index above 1.
                    return _GetString("BarTextFormat");
                }
            }

            /// <summary>
            /// The 'Bar type:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string BarType {
                get {
                    // Resolves "FormatBar.BarType", default "Bar Type:", the field label.
                    return _GetString("BarType");
                }
            }

            /// <summary>
            /// Bar type description, 'Auto Scheduled'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string BarType_AutoTask {
                get {
                    // Resolves "FormatBar.BarType_AutoTask", default "Auto Scheduled".
                    return _GetString("BarType_AutoTask");
                }
            }

            /// <summary>
            /// Bar type description, 'Deadline'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string BarType_Deadline {
                get {
                    // Resolves "FormatBar.BarType_Deadline", default "Deadline".
                    return _GetString("BarType_Deadline");
                }
            }

            /// <summary>
            /// Bar type description, 'Duration Only'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string BarType_DurationOnly {
                get {
                    // Resolves "FormatBar.BarType_DurationOnly", default "Duration Only".
                    return _GetString("BarType_DurationOnly");
                }
            }

            /// <summary>
            /// Bar type description, 'Duration Only (Milestone)'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string BarType_DurationOnlyMilestone {
                get {
                    // Resolves "FormatBar.BarType_DurationOnlyMilestone", default "Duration Only
                    // (Milestone)".
                    return _GetString("BarType_DurationOnlyMilestone");
                }
            }

            /// <summary>
            /// Bar type description, 'Finish Only'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string BarType_FinishOnly {
                get {
                    // Resolves "FormatBar.BarType_FinishOnly", default "Finish Only".
                    return _GetString("BarType_FinishOnly");
                }
            }

            /// <summary>
            /// Bar type description, 'Group Task'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string BarType_GroupTask {
                get {
                    // Resolves "FormatBar.BarType_GroupTask", default "Group Task".
                    return _GetString("BarType_GroupTask");
                }
            }

            /// <summary>
            /// Bar type description, 'Manually Scheduled'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string BarType_ManualTask {
                get {
                    // Resolves "FormatBar.BarType_ManualTask", default "Manually Scheduled".
                    return _GetString("BarType_ManualTask");
                }
            }

            /// <summary>
            /// Bar type description, 'Milestone'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string BarType_Milestone {
                get {
                    // Resolves "FormatBar.BarType_Milestone", default "Milestone".
                    return _GetString("BarType_Milestone");
                }
            }

            /// <summary>
            /// Bar type description, 'Progress Bar'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string BarType_Progress {
                get {
                    // Resolves "FormatBar.BarType_Progress", default "Progress Bar".
                    return _GetString("BarType_Progress");
                }
            }

            /// <summary>
            /// Bar type description, 'Summary Progress Bar'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string BarType_SummaryProgress {
                get {
                    // Resolves "FormatBar.BarType_SummaryProgress", default "Summary Progress
                    // Bar".
                    return _GetString("BarType_SummaryProgress");
                }
            }

            /// <summary>
            /// Bar type description, 'Project Summary'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string BarType_ProjectSummary {
                get {
                    // Resolves "FormatBar.BarType_ProjectSummary", default "Project Summary".
                    return _GetString("BarType_ProjectSummary");
                }
            }

            /// <summary>
            /// Bar type description, 'Start Only'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string BarType_StartOnly {
                get {
                    // Resolves "FormatBar.BarType_StartOnly", default "Start Only".
                    return _GetString("BarType_StartOnly");
                }
            }

            /// <summary>
            /// Bar type description, 'Summary'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string BarType_SummaryTask {
                get {
                    // Resolves "FormatBar.BarType_SummaryTask", whose default is the shorter
                    // "Summary".
                    return _GetString("BarType_SummaryTask");
                }
            }

            /// <summary>
            /// Bar type description, 'Inactive Summary'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string BarType_InactiveSummary {
                get {
                    // Resolves "FormatBar.BarType_InactiveSummary", default "Inactive Summary".
                    return _GetString("BarType_InactiveSummary");
                }
            }

            /// <summary>
            /// Bar type description, 'Inactive Task'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string BarType_InactiveTask {
                get {
                    // Resolves "FormatBar.BarType_InactiveTask", default "Inactive Task".
                    return _GetString("BarType_InactiveTask");
                }
            }

            /// <summary>
            /// Bar type description, 'Inactive Milestone'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string BarType_InactiveMilestone {
                get {
                    // Resolves "FormatBar.BarType_InactiveMilestone", default "Inactive
                    // Milestone".
                    return _GetString("BarType_InactiveMilestone");
                }
            }

            /// <summary>
            /// The 'Bottom:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Bottom {
                get {
                    // Resolves "FormatBar.Bottom", default "Bottom:"; Timescale.Bottom holds
                    // "Bottom" without the colon.
                    return _GetString("Bottom");
                }
            }

            /// <summary>
            /// The 'Color:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Color {
                get {
                    // Resolves "FormatBar.Color", default "Color:".
                    return _GetString("Color");
                }
            }

            /// <summary>
            /// The 'End' link text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string End {
                get {
                    // Resolves "FormatBar.End", default "End".
                    return _GetString("End");
                }
            }

            /// <summary>
            /// The 'Left:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Left {
                get {
                    // Resolves "FormatBar.Left", default "Left:".
                    return _GetString("Left");
                }
            }

            /// <summary>
            /// The 'Middle' link text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Middle {
                get {
                    // Resolves "FormatBar.Middle", default "Middle".
                    return _GetString("Middle");
                }
            }

            /// <summary>
            /// The 'More...' link text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string More {
                get {
                    // Resolves "FormatBar.More", default "More..." with three periods rather than
                    // an ellipsis character.
                    return _GetString("More");
                }
            }

            /// <summary>
            /// The 'Switch to Named Colors' link text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string NamedColors {
                get {
                    // Resolves "FormatBar.NamedColors", default "Switch to Named Colors".
                    return _GetString("NamedColors");
                }
            }

            /// <summary>
            /// The 'Switch to Office Palette' link text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string OfficePalette {
                get {
                    // Resolves "FormatBar.OfficePalette", default "Switch to Office Palette".
                    return _GetString("OfficePalette");
                }
            }

            /// <summary>
            /// The 'Palette' link text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Palette {
                get {
                    // Resolves "FormatBar.Palette", default "Palette".
                    return _GetString("Palette");
                }
            }

            /// <summary>
            /// The 'Pattern:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Pattern {
                get {
                    // Resolves "FormatBar.Pattern", default "Pattern:".
                    return _GetString("Pattern");
                }
            }

            /// <summary>
            /// Project default task name '(Default)'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ProjectDefaultTaskName {
                get {
                    // Resolves "FormatBar.ProjectDefaultTaskName", default "(Default)".
                    return _GetString("ProjectDefaultTaskName");
                }
            }

            /// <summary>
            /// The 'Reset' button text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Reset {
                get {
                    // Resolves "FormatBar.Reset", default "&Reset".
                    return _GetString("Reset");
                }
            }

            /// <summary>
            /// The 'Right:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Right {
                get {
                    // Resolves "FormatBar.Right", default "Right:".
                    return _GetString("Right");
                }
            }

            /// <summary>
            /// The 'Sample' link text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Sample {
                get {
                    // Resolves "FormatBar.Sample", default "Sample"; FieldStyle.Sample has the
                    // same text under its own key.
                    return _GetString("Sample");
                }
            }

            /// <summary>
            /// The 'Shape:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Shape {
                get {
                    // Resolves "FormatBar.Shape", default "Shape:".
                    return _GetString("Shape");
                }
            }

            /// <summary>
            /// The 'Start' link text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Start {
                get {
                    // Resolves "FormatBar.Start", default "Start".
                    return _GetString("Start");
                }
            }

            /// <summary>
            /// The 'Bar Styles' dialog title text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Title {
                get {
                    // Resolves "FormatBar.Title", default "Bar Styles".
                    return _GetString("Title");
                }
            }

            /// <summary>
            /// The 'Top:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Top {
                get {
                    // Resolves "FormatBar.Top", default "Top:".
                    return _GetString("Top");
                }
            }

            /// <summary>
            /// The 'Bar height:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string BarHeight {
                get {
                    // Resolves "FormatBar.BarHeight", default "Bar height:".
                    return _GetString("BarHeight");
                }
            }

            /// <summary>
            /// The 'Adaptive Bar Height' checkbox text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string BarHeightAdaptive {
                get {
                    // Resolves "FormatBar.BarHeightAdaptive", default "Adaptive bar height"; the
                    // summary's capitalisation differs from the stored text, and the stored text
                    // is what is returned.
                    return _GetString("BarHeightAdaptive");
                }
            }

            /// <summary>
            /// The 'Use Common Bar Height Settings' checkbox text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string UseCommonHeight {
                get {
                    // Resolves "FormatBar.UseCommonHeight", default "Use common bar height
                    // settings".
                    return _GetString("UseCommonHeight");
                }
            }
        }

        /// <summary>
        /// This class is used to access localized string resources.
        /// </summary>
        public static class FieldStyle {
            /// <summary>
            /// Key-to-default table for the FieldStyle group, seven entries for the field styles
            /// dialog.
            /// </summary>
            static System.Collections.Hashtable _nonstaticStrings;

            /// <summary>
            /// Runs once before FieldStyle is first used; the seven keys are all distinct, as
            /// Hashtable.Add requires.
            /// </summary>
            static FieldStyle() {
                _nonstaticStrings = new System.Collections.Hashtable();

                _nonstaticStrings.Add("BackColor", "Background Color:");
                _nonstaticStrings.Add("FieldStyles", "Field Styles");
                _nonstaticStrings.Add("Field", "Field:");
                _nonstaticStrings.Add("Fields", "Fields:");
                _nonstaticStrings.Add("UpdateSelTasks", "Update all selected tasks");
                _nonstaticStrings.Add("Font", "Font");
                _nonstaticStrings.Add("Sample", "Sample");
            }

            /// <summary>
            /// Prefixes "FieldStyle." to the key; for example "Font" becomes "FieldStyle.Font".
            /// </summary>
            static private string _GetString(string key) {
                return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "FieldStyle." + key,
                    (string)_nonstaticStrings[key], UICulture);
            }
            /// <summary>
            /// The 'Background Color:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string BackColor {
                get {
                    // Resolves "FieldStyle.BackColor", whose default is "Background Color:",
                    // longer than the key name.
                    return _GetString("BackColor");
                }
            }

            /// <summary>
            /// The 'Field Styles' form title text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string FieldStyles {
                get {
                    // Resolves "FieldStyle.FieldStyles", default "Field Styles", the same text as
                    // GanttView.FieldStyles under a separate key.
                    return _GetString("FieldStyles");
                }
            }

            /// <summary>
            /// The 'Field:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Field {
                get {
                    // Resolves "FieldStyle.Field", default "Field:"; Fields below is the plural
                    // label.
                    return _GetString("Field");
                }
            }

            /// <summary>
            /// The 'Update all selected tasks' checkbox text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string UpdateSelTasks {
                get {
                    // Resolves "FieldStyle.UpdateSelTasks", default "Update all selected tasks".
                    return _GetString("UpdateSelTasks");
                }
            }

            /// <summary>
            /// The 'Fields:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Fields {
                get {
                    // Resolves "FieldStyle.Fields", default "Fields:".
                    return _GetString("Fields");
                }
            }

            /// <summary>
            /// The 'Font' button text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Font {
                get {
                    // Resolves "FieldStyle.Font", default "Font".
                    return _GetString("Font");
                }
            }

            /// <summary>
            /// The 'Sample' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Sample {
                get {
                    // Resolves "FieldStyle.Sample", default "Sample".
                    return _GetString("Sample");
                }
            }
        }

        /// <summary>
        /// This class is used to access localized string resources.
        /// </summary>
        public static class GanttView {
            /// <summary>
            /// Key-to-default table for the GanttView group, the largest one: context menu
            /// commands, message texts, duration suffixes, filter and sort commands, layout options
            /// and a tooltip template.
            /// </summary>
            static System.Collections.Hashtable _nonstaticStrings;

            /// <summary>
            /// Runs once before GanttView is first used. With this many Add calls, a repeated key
            /// anywhere would throw and make every GanttView property fail with a
            /// TypeInitializationException.
            /// </summary>
            static GanttView() {
                _nonstaticStrings = new System.Collections.Hashtable();

                _nonstaticStrings.Add("AddBlankRow", "Add Blank Row");
                _nonstaticStrings.Add("AddTask", "Add Task");
                _nonstaticStrings.Add("AddSummaryTask", "Add Summary Task");
                _nonstaticStrings.Add("BadXml", "Bad RenvaLin XML.");
                _nonstaticStrings.Add("BarStyles", "Bar Styles");
                _nonstaticStrings.Add("CannotDeleteProjectSummaryTask", "You cannot delete a project summary task.");
                _nonstaticStrings.Add("CannotInsertTask", "You cannot insert tasks before a project summary task.");
                _nonstaticStrings.Add("ChangeWorkingTime", "Change Working Time");
                _nonstaticStrings.Add("CircularReference", "This task contains a circular reference");
                _nonstaticStrings.Add("Columns", "Columns");
                _nonstaticStrings.Add("Confirmation", "Confirmation");
                _nonstaticStrings.Add("ConstraintLinkError", "Possible scheduling conflict between a constraint and linked task");
                _nonstaticStrings.Add("CreateTask", "Create Task");
                // Holds both the composite placeholder {0} and "ddd", which in .NET custom date
                // formats stands for the abbreviated day name; String.Format leaves "ddd"
                // untouched, so it survives formatting as literal text.
                _nonstaticStrings.Add("DefaultDateFormat", "ddd {0}");
                _nonstaticStrings.Add("DeleteTask", "Delete Task");
                // The duration suffixes begin with a space so that they can be appended straight
                // to a number: 5 followed by " day(s)" reads "5 day(s)". A translation that drops
                // the space makes the number and word run together.
                _nonstaticStrings.Add("Duration_Days", " day(s)");
                _nonstaticStrings.Add("Duration_Hours", " hour(s)");
                _nonstaticStrings.Add("Duration_Minutes", " minute(s)");
                _nonstaticStrings.Add("Duration_Months", " month(s)");
                _nonstaticStrings.Add("Duration_Weeks", " week(s)");
                // Follows the description|pattern pair layout of file dialog Filter strings: two
                // pairs, "XML files" with *.xml and "All files" with *.*. A translation must keep
                // the vertical bars and an even number of segments.
                _nonstaticStrings.Add("FileNameFilter", "XML files|*.xml|All files|*.*");
                _nonstaticStrings.Add("Filter", "Filter");
                _nonstaticStrings.Add("GridColumns", "Grid Columns");
                _nonstaticStrings.Add("GroupBy", "Group By");
                _nonstaticStrings.Add("GroupBy_TaskMode", "Task Mode");
                _nonstaticStrings.Add("GroupBy_TaskCompleteVsTaskIncomplete", "Task Complete vs Task Incomplete");
                _nonstaticStrings.Add("GroupBy_Duration", "Duration");
                _nonstaticStrings.Add("GroupBy_Milestones", "Milestones");
                _nonstaticStrings.Add("GroupBy_Resource", "Resource");
                _nonstaticStrings.Add("GroupBy_Status", "Status");
                _nonstaticStrings.Add("GroupBy_ConstraintType", "Constraint Type");
                _nonstaticStrings.Add("GroupBy_ClearGroup", "Clear Group");
                _nonstaticStrings.Add("GroupBy_NewGroupBy", "New Group By");
                _nonstaticStrings.Add("GroupBy_MaintainHierarchy", "Maintain Hierarchy");
                _nonstaticStrings.Add("IndentTask", "Indent Task");
                _nonstaticStrings.Add("LinkConflictError", "Possible scheduling conflict with a linked task");
                _nonstaticStrings.Add("LoadFromXml", "Load From XML File");
                // MarqueeMilestoneTitle and MarqueeTaskTitle each take one argument: with "Design"
                // the task version reads "Task: Design".
                _nonstaticStrings.Add("MarqueeMilestoneTitle", "Milestone: {0}");
                _nonstaticStrings.Add("MarqueeTaskTitle", "Task: {0}");
                _nonstaticStrings.Add("MoveDown", "Move Down");
                _nonstaticStrings.Add("SplitTask", "Split Task");
                _nonstaticStrings.Add("Inactive", "Inactive");
                _nonstaticStrings.Add("MoveTaskDown", "Move Task Down");
                _nonstaticStrings.Add("MoveTaskUp", "Move Task Up");
                _nonstaticStrings.Add("MoveUp", "Move Up");
                _nonstaticStrings.Add("NewTaskName", "<New Task>");
                _nonstaticStrings.Add("NewSummaryTaskName", "<New Summary Task>");
                _nonstaticStrings.Add("ProgressLine", "Progress Line");
                _nonstaticStrings.Add("ProjectInformation", "Project Information");
                _nonstaticStrings.Add("ProjectResources", "Project Resources");
                _nonstaticStrings.Add("OutdentTask", "Outdent Task");
                _nonstaticStrings.Add("ShowProjectSummary", "Show Project Summary");
                _nonstaticStrings.Add("SaveAsXml", "Save As XML File");
                // Two placeholders for a range label: arguments "Jan" and "Mar" give "Jan - Mar".
                _nonstaticStrings.Add("ScaleLabelRangeFormat", "{0} - {1}");
                _nonstaticStrings.Add("ScrollToTask", "Scroll to Task");
                // The escaped quotes become literal double quotes around the placeholder: with
                // "Design" the result is Are you sure you want to delete the "Design" task?
                _nonstaticStrings.Add("SureToDelete", "Are you sure you want to delete the \"{0}\" task?");
                _nonstaticStrings.Add("SureToDeleteTasks", "Are you sure you want to delete {0} tasks?");
                // Contains a \n line break, so the date placed in {0} appears on a second line.
                _nonstaticStrings.Add("TaskGoesPastDeadline", "This task goes past its deadline\non {0}");
                _nonstaticStrings.Add("TaskInformation", "Task Information");
                _nonstaticStrings.Add("LinkInformation", "Link Information");
                _nonstaticStrings.Add("Timescale", "Timescale");
                _nonstaticStrings.Add("UnnamedTaskBrief", "Unnamed");
                _nonstaticStrings.Add("Zoom", "Zoom");
                _nonstaticStrings.Add("ZoomDialog", "Zoom...");
                _nonstaticStrings.Add("ZoomEntireProject", "Zoom Entire Project");
                _nonstaticStrings.Add("ZoomIn", "Zoom In");
                _nonstaticStrings.Add("ZoomOut", "Zoom Out");
                _nonstaticStrings.Add("ZoomSelectedTask", "Zoom Selected Task");
                _nonstaticStrings.Add("Print", "Print");
                _nonstaticStrings.Add("NoFilter", "No Filter");
                _nonstaticStrings.Add("CompletedTasks", "Completed Tasks");
                _nonstaticStrings.Add("DateRange", "Date Range...");
                _nonstaticStrings.Add("IncompleteTasks", "Incomplete Tasks");
                _nonstaticStrings.Add("LateTasks", "Late Tasks");
                _nonstaticStrings.Add("Milestones", "Milestones");
                _nonstaticStrings.Add("SummaryTasks", "Summary Tasks");
                _nonstaticStrings.Add("TasksWithDurationOnly", "Tasks With Duration Only");
                _nonstaticStrings.Add("UsingResource", "Using Resource...");
                _nonstaticStrings.Add("AdvancedFilter", "Advanced Filter...");
                _nonstaticStrings.Add("MoreFilters", "More Filters...");
                _nonstaticStrings.Add("ShowRelatedSummaryRows", "Show Related Summary Rows");
                _nonstaticStrings.Add("SortByName", "By Name");
                _nonstaticStrings.Add("SortByStartDate", "By Start Date");
                _nonstaticStrings.Add("SortByFinishDate", "By Finish Date");
                _nonstaticStrings.Add("SortByDuration", "By Duration");
                _nonstaticStrings.Add("RemoveSort", "Remove Sort");
                _nonstaticStrings.Add("SortBy", "Sort By...");
                _nonstaticStrings.Add("Sort", "Sort");
                _nonstaticStrings.Add("FieldStyles", "Field Styles");
                _nonstaticStrings.Add("Undo", "Undo");
                _nonstaticStrings.Add("Redo", "Redo");
                _nonstaticStrings.Add("LayoutFormShowStartFinish", "Highlight project start and finish dates");
                _nonstaticStrings.Add("LayoutFormShowToday", "Highlight today's date");
                _nonstaticStrings.Add("LayoutFormShowNonworkingTime", "Highlight non-working time");
                _nonstaticStrings.Add("LayoutFormCaption", "Layout");
                _nonstaticStrings.Add("LayoutFormShowLinks", "Show link lines");
                _nonstaticStrings.Add("SplitTaskHtml", "<table><tr><td><img src='res://SplitTask'></td></tr><tr><td> Split Task: {0}</td></tr><tr><td> Scheduled Start: {1}</td></tr></table><hr>Click to insert a split on the task.");
            }

            /// <summary>
            /// Prefixes "GanttView." to the key, so Columns is looked up as "GanttView.Columns" and
            /// does not collide with the Columns nested class or its keys.
            /// </summary>
            static private string _GetString(string key) {
                return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "GanttView." + key,
                    (string)_nonstaticStrings[key], UICulture);
            }
            /// <summary>
            /// The context menu commands to add a blank row.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string AddBlankRow {
                get {
                    // Resolves "GanttView.AddBlankRow", default "Add Blank Row".
                    return _GetString("AddBlankRow");
                }
            }

            /// <summary>
            /// The context menu commands to add a task.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string AddTask {
                get {
                    // Resolves "GanttView.AddTask", default "Add Task".
                    return _GetString("AddTask");
                }
            }

            /// <summary>
            /// The context menu commands to add a summary task.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string AddSummaryTask {
                get {
                    // Resolves "GanttView.AddSummaryTask", default "Add Summary Task".
                    return _GetString("AddSummaryTask");
                }
            }

            /// <summary>
            /// The 'Bad RenvaLin Xml' message text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string BadXml {
                get {
                    // Resolves "GanttView.BadXml", default "Bad RenvaLin XML."
                    return _GetString("BadXml");
                }
            }

            /// <summary>
            /// The name of the default RenvaLin bar style set.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string BarStyles {
                get {
                    // Resolves "GanttView.BarStyles", default "Bar Styles", the same text as
                    // FormatBar.Title under a different key.
                    return _GetString("BarStyles");
                }
            }

            /// <summary>
            /// The 'You cannot delete a project summary task' message text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string CannotDeleteProjectSummaryTask {
                get {
                    // Resolves "GanttView.CannotDeleteProjectSummaryTask", a message with no
                    // placeholders.
                    return _GetString("CannotDeleteProjectSummaryTask");
                }
            }

            /// <summary>
            /// The 'You cannot insert tasks before a project summary task' message text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string CannotInsertTask {
                get {
                    // Resolves "GanttView.CannotInsertTask", a message with no placeholders.
                    return _GetString("CannotInsertTask");
                }
            }

            /// <summary>
            /// The default 'Change Working Time' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ChangeWorkingTime {
                get {
                    // Resolves "GanttView.ChangeWorkingTime", the same English text as
                    // WorkTime.Title under a separate key.
                    return _GetString("ChangeWorkingTime");
                }
            }

            /// <summary>
            /// The circular reference warning text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string CircularReference {
                get {
                    // Resolves "GanttView.CircularReference", default "This task contains a
                    // circular reference" with no trailing period.
                    return _GetString("CircularReference");
                }
            }

            /// <summary>
            /// The default 'Columns' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Columns {
                get {
                    // Resolves "GanttView.Columns", default "Columns".
                    return _GetString("Columns");
                }
            }

            /// <summary>
            /// The 'Confirmation' message box caption text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Confirmation {
                get {
                    // Resolves "GanttView.Confirmation", default "Confirmation".
                    return _GetString("Confirmation");
                }
            }

            /// <summary>
            /// The constraint link error text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ConstraintLinkError {
                get {
                    // Resolves "GanttView.ConstraintLinkError"; LinkConflictError below is the
                    // variant without the constraint.
                    return _GetString("ConstraintLinkError");
                }
            }

            /// <summary>
            /// The context menu command to create a new task.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string CreateTask {
                get {
                    // Resolves "GanttView.CreateTask", default "Create Task".
                    return _GetString("CreateTask");
                }
            }

            /// <summary>
            /// The default 'ddd {0}' date format.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string DefaultDateFormat {
                get {
                    // Resolves "GanttView.DefaultDateFormat", default "ddd {0}", which carries
                    // both a placeholder and a date token.
                    return _GetString("DefaultDateFormat");
                }
            }

            /// <summary>
            /// The context menu command to delete a task.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string DeleteTask {
                get {
                    // Resolves "GanttView.DeleteTask", default "Delete Task".
                    return _GetString("DeleteTask");
                }
            }

            /// <summary>
            /// The duration 'day(s)' localized text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Duration_Days {
                get {
                    // Resolves "GanttView.Duration_Days", default " day(s)" with a leading space.
                    return _GetString("Duration_Days");
                }
            }

            /// <summary>
            /// The duration 'hour(s)' localized text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Duration_Hours {
                get {
                    // Resolves "GanttView.Duration_Hours", default " hour(s)" with a leading
                    // space.
                    return _GetString("Duration_Hours");
                }
            }

            /// <summary>
            /// The duration 'minute(s)' localized text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Duration_Minutes {
                get {
                    // Resolves "GanttView.Duration_Minutes", default " minute(s)" with a leading
                    // space.
                    return _GetString("Duration_Minutes");
                }
            }

            /// <summary>
            /// The duration 'month(s)' localized text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Duration_Months {
                get {
                    // Resolves "GanttView.Duration_Months", default " month(s)" with a leading
                    // space.
                    return _GetString("Duration_Months");
                }
            }

            /// <summary>
            /// The duration 'week(s)' localized text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Duration_Weeks {
                get {
                    // Resolves "GanttView.Duration_Weeks", default " week(s)" with a leading
                    // space.
                    return _GetString("Duration_Weeks");
                }
            }

            /// <summary>
            /// The default file name filter for save/load as Xml file.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string FileNameFilter {
                get {
                    // Resolves "GanttView.FileNameFilter", the description|pattern pairs for XML
                    // and all files.
                    return _GetString("FileNameFilter");
                }
            }

            /// <summary>
            /// The default 'Filter' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Filter {
                get {
                    // Resolves "GanttView.Filter", default "Filter". The Filter nested class holds
                    // the filter dialog strings under the "Filter." prefix, which is separate from
                    // this key.
                    return _GetString("Filter");
                }
            }

            /// <summary>
            /// The grid columns form title text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string GridColumns {
                get {
                    // Resolves "GanttView.GridColumns", default "Grid Columns".
                    return _GetString("GridColumns");
                }
            }

            /// <summary>
            /// The default 'Group By' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string GroupBy {
                get {
                    // Resolves "GanttView.GroupBy", default "Group By"; Group.GroupBy holds the
                    // same text under "Group.GroupBy".
                    return _GetString("GroupBy");
                }
            }

            /// <summary>
            /// The default 'Task mode' group text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string GroupBy_TaskMode {
                get {
                    // Resolves "GanttView.GroupBy_TaskMode", default "Task Mode".
                    return _GetString("GroupBy_TaskMode");
                }
            }

            /// <summary>
            /// The default 'Task Complete vs Task Incomplete' group text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string GroupBy_TaskCompleteVsTaskIncomplete {
                get {
                    // Resolves "GanttView.GroupBy_TaskCompleteVsTaskIncomplete", default "Task
                    // Complete vs Task Incomplete".
                    return _GetString("GroupBy_TaskCompleteVsTaskIncomplete");
                }
            }

            /// <summary>
            /// The default 'Duration' group text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string GroupBy_Duration {
                get {
                    // Resolves "GanttView.GroupBy_Duration", default "Duration".
                    return _GetString("GroupBy_Duration");
                }
            }

            /// <summary>
            /// The default 'Milestones' group text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string GroupBy_Milestones {
                get {
                    // Resolves "GanttView.GroupBy_Milestones", default "Milestones".
                    return _GetString("GroupBy_Milestones");
                }
            }

            /// <summary>
            /// The default 'Resource' group text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string GroupBy_Resource {
                get {
                    // Resolves "GanttView.GroupBy_Resource", default "Resource".
                    return _GetString("GroupBy_Resource");
                }
            }

            /// <summary>
            /// The default 'Status' group text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string GroupBy_Status {
                get {
                    // Resolves "GanttView.GroupBy_Status", default "Status".
                    return _GetString("GroupBy_Status");
                }
            }

            /// <summary>
            /// The default 'Constraint Type' group text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string GroupBy_ConstraintType {
                get {
                    // Resolves "GanttView.GroupBy_ConstraintType", default "Constraint Type".
                    return _GetString("GroupBy_ConstraintType");
                }
            }

            /// <summary>
            /// The default 'Clear Group' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string GroupBy_ClearGroup {
                get {
                    // Resolves "GanttView.GroupBy_ClearGroup", default "Clear Group".
                    return _GetString("GroupBy_ClearGroup");
                }
            }

            /// <summary>
            /// The default 'New Group By' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string GroupBy_NewGroupBy {
                get {
                    // Resolves "GanttView.GroupBy_NewGroupBy", default "New Group By".
                    return _GetString("GroupBy_NewGroupBy");
                }
            }

            /// <summary>
            /// The default 'Maintain Hierarchy' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string GroupBy_MaintainHierarchy {
                get {
                    // Resolves "GanttView.GroupBy_MaintainHierarchy", default "Maintain
                    // Hierarchy".
                    return _GetString("GroupBy_MaintainHierarchy");
                }
            }

            /// <summary>
            /// The context menu command to indent a task.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string IndentTask {
                get {
                    // Resolves "GanttView.IndentTask", default "Indent Task"; OutdentTask is its
                    // counterpart.
                    return _GetString("IndentTask");
                }
            }

            /// <summary>
            /// The link conflict error text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string LinkConflictError {
                get {
                    // Resolves "GanttView.LinkConflictError", default "Possible scheduling
                    // conflict with a linked task".
                    return _GetString("LinkConflictError");
                }
            }

            /// <summary>
            /// The default 'Load From XML File' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string LoadFromXml {
                get {
                    // Resolves "GanttView.LoadFromXml", default "Load From XML File".
                    return _GetString("LoadFromXml");
                }
            }

            /// <summary>
            /// The milestone marquee title text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string MarqueeMilestoneTitle {
                get {
                    // Resolves "GanttView.MarqueeMilestoneTitle", default "Milestone: {0}", which
                    // takes one argument.
                    return _GetString("MarqueeMilestoneTitle");
                }
            }

            /// <summary>
            /// The task marquee title text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string MarqueeTaskTitle {
                get {
                    // Resolves "GanttView.MarqueeTaskTitle", default "Task: {0}", which takes one
                    // argument.
                    return _GetString("MarqueeTaskTitle");
                }
            }

            /// <summary>
            /// The context menu command to move a task down.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string MoveDown {
                get {
                    // Resolves "GanttView.MoveDown", default "Move Down"; MoveTaskDown holds the
                    // longer "Move Task Down" under its own key.
                    return _GetString("MoveDown");
                }
            }

            /// <summary>
            /// The context menu command to split a task.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string SplitTask {
                get {
                    // Resolves "GanttView.SplitTask", default "Split Task".
                    return _GetString("SplitTask");
                }
            }

            /// <summary>
            /// The HTMLTooltipFormat of GanttDataCellManager for Split link.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string SplitTaskHtml {
                get {
                    // Resolves "GanttView.SplitTaskHtml", the HTML template with {0} and {1}; a
                    // caller formatting it must supply at least two arguments.
                    return _GetString("SplitTaskHtml");
                }
            }

            /// <summary>
            /// Description of inactive summary task.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Inactive {
                get {
                    // Resolves "GanttView.Inactive", default "Inactive".
                    return _GetString("Inactive");
                }
            }

            /// <summary>
            /// The context menu command to move a task down.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string MoveTaskDown {
                get {
                    // Resolves "GanttView.MoveTaskDown", default "Move Task Down".
                    return _GetString("MoveTaskDown");
                }
            }

            /// <summary>
            /// The context menu command to move a task up.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string MoveTaskUp {
                get {
                    // Resolves "GanttView.MoveTaskUp", default "Move Task Up".
                    return _GetString("MoveTaskUp");
                }
            }

            /// <summary>
            /// The context menu command to move a task up.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string MoveUp {
                get {
                    // Resolves "GanttView.MoveUp", default "Move Up".
                    return _GetString("MoveUp");
                }
            }

            /// <summary>
            /// The default new summary task name text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string NewSummaryTaskName {
                get {
                    // Resolves "GanttView.NewSummaryTaskName", default "<New Summary Task>" with
                    // literal angle brackets.
                    return _GetString("NewSummaryTaskName");
                }
            }

            /// <summary>
            /// The default new task name text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string NewTaskName {
                get {
                    // Resolves "GanttView.NewTaskName", default "<New Task>" with literal angle
                    // brackets.
                    return _GetString("NewTaskName");
                }
            }

            /// <summary>
            /// The default 'Progress Line' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ProgressLine {
                get {
                    // Resolves "GanttView.ProgressLine", default "Progress Line", the same text as
                    // ProgressLine.Title under a different key.
                    return _GetString("ProgressLine");
                }
            }

            /// <summary>
            /// The default 'Project Information' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ProjectInformation {
                get {
                    // Resolves "GanttView.ProjectInformation", the same text as Project.Title
                    // under a different key.
                    return _GetString("ProjectInformation");
                }
            }

            /// <summary>
            /// The default 'Project Resources' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ProjectResources {
                get {
                    // Resolves "GanttView.ProjectResources", default "Project Resources".
                    return _GetString("ProjectResources");
                }
            }

            /// <summary>
            /// The context menu command to outdent a task.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string OutdentTask {
                get {
                    // Resolves "GanttView.OutdentTask", default "Outdent Task".
                    return _GetString("OutdentTask");
                }
            }

            /// <summary>
            /// The default 'Show Project Summary' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ShowProjectSummary {
                get {
                    // Resolves "GanttView.ShowProjectSummary", default "Show Project Summary".
                    return _GetString("ShowProjectSummary");
                }
            }

            /// <summary>
            /// The default 'Save As XML File' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string SaveAsXml {
                get {
                    // Resolves "GanttView.SaveAsXml", default "Save As XML File".
                    return _GetString("SaveAsXml");
                }
            }

            /// <summary>
            /// The default '{0} - {1}' format for the timescale header labels.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ScaleLabelRangeFormat {
                get {
                    // Resolves "GanttView.ScaleLabelRangeFormat", default "{0} - {1}"; a
                    // translation must keep both placeholders.
                    return _GetString("ScaleLabelRangeFormat");
                }
            }

            /// <summary>
            /// The context menu command to scroll to a task.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ScrollToTask {
                get {
                    // Resolves "GanttView.ScrollToTask", default "Scroll to Task".
                    return _GetString("ScrollToTask");
                }
            }

            /// <summary>
            /// The 'Are you sure you want to delete' message text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string SureToDelete {
                get {
                    // Resolves "GanttView.SureToDelete", a one-placeholder question that quotes
                    // the task name.
                    return _GetString("SureToDelete");
                }
            }

            /// <summary>
            /// The 'Are you sure you want to delete' message text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string SureToDeleteTasks {
                get {
                    // Resolves "GanttView.SureToDeleteTasks", whose single placeholder takes a
                    // count: 3 gives "Are you sure you want to delete 3 tasks?"
                    return _GetString("SureToDeleteTasks");
                }
            }

            /// <summary>
            /// The deadline violation warning text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string TaskGoesPastDeadline {
                get {
                    // Resolves "GanttView.TaskGoesPastDeadline", a two-line message whose second
                    // line holds the date from {0}.
                    return _GetString("TaskGoesPastDeadline");
                }
            }

            /// <summary>
            /// The default 'Task Information' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string TaskInformation {
                get {
                    // Resolves "GanttView.TaskInformation", the same text as Task.Title under a
                    // different key.
                    return _GetString("TaskInformation");
                }
            }

            /// <summary>
            /// The default 'Link Information' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string LinkInformation {
                get {
                    // Resolves "GanttView.LinkInformation", the same text as Task.LinkFormTitle
                    // under a different key.
                    return _GetString("LinkInformation");
                }
            }

            /// <summary>
            /// The default 'Timescale' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Timescale {
                get {
                    // Resolves "GanttView.Timescale", default "Timescale".
                    return _GetString("Timescale");
                }
            }

            /// <summary>
            /// The 'Unnamed' text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string UnnamedTaskBrief {
                get {
                    // Resolves "GanttView.UnnamedTaskBrief", default "Unnamed";
                    // Task.UnnamedTaskName holds "<unnamed>" separately.
                    return _GetString("UnnamedTaskBrief");
                }
            }

            /// <summary>
            /// The default 'Zoom' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Zoom {
                get {
                    // Resolves "GanttView.Zoom", default "Zoom".
                    return _GetString("Zoom");
                }
            }

            /// <summary>
            /// The context menu command to show zoom dialog.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ZoomDialog {
                get {
                    // Resolves "GanttView.ZoomDialog", default "Zoom..." with three periods.
                    return _GetString("ZoomDialog");
                }
            }

            /// <summary>
            /// The context menu command to zoom the entire project.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ZoomEntireProject {
                get {
                    // Resolves "GanttView.ZoomEntireProject", default "Zoom Entire Project".
                    return _GetString("ZoomEntireProject");
                }
            }

            /// <summary>
            /// The context menu command to zoom in.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ZoomIn {
                get {
                    // Resolves "GanttView.ZoomIn", default "Zoom In".
                    return _GetString("ZoomIn");
                }
            }

            /// <summary>
            /// The context menu command to zoom out.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ZoomOut {
                get {
                    // Resolves "GanttView.ZoomOut", default "Zoom Out".
                    return _GetString("ZoomOut");
                }
            }

            /// <summary>
            /// The context menu command to zoom to a selected task.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ZoomSelectedTask {
                get {
                    // Resolves "GanttView.ZoomSelectedTask", default "Zoom Selected Task".
                    return _GetString("ZoomSelectedTask");
                }
            }

            /// <summary>
            /// The 'Print' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Print {
                get {
                    // Resolves "GanttView.Print", default "Print". The Print nested class holds
                    // the print dialog strings under the "Print." prefix, which is separate from
                    // this key.
                    return _GetString("Print");
                }
            }

            /// <summary>
            /// The default 'No Filter' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string NoFilter {
                get {
                    // Resolves "GanttView.NoFilter", default "No Filter".
                    return _GetString("NoFilter");
                }
            }

            /// <summary>
            /// The default 'Completed Tasks' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string CompletedTasks {
                get {
                    // Resolves "GanttView.CompletedTasks", default "Completed Tasks".
                    return _GetString("CompletedTasks");
                }
            }

            /// <summary>
            /// The default 'Date Range' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string DateRange {
                get {
                    // Resolves "GanttView.DateRange", default "Date Range...".
                    return _GetString("DateRange");
                }
            }

            /// <summary>
            /// The default 'Incomplete Tasks' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string IncompleteTasks {
                get {
                    // Resolves "GanttView.IncompleteTasks", default "Incomplete Tasks".
                    return _GetString("IncompleteTasks");
                }
            }

            /// <summary>
            /// The default 'Late Tasks' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string LateTasks {
                get {
                    // Resolves "GanttView.LateTasks", default "Late Tasks".
                    return _GetString("LateTasks");
                }
            }

            /// <summary>
            /// The default 'Milestones' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Milestones {
                get {
                    // Resolves "GanttView.Milestones", default "Milestones", the same text as
                    // GroupBy_Milestones under a different key.
                    return _GetString("Milestones");
                }
            }

            /// <summary>
            /// The default 'Summary Tasks' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string SummaryTasks {
                get {
                    // Resolves "GanttView.SummaryTasks", default "Summary Tasks".
                    return _GetString("SummaryTasks");
                }
            }

            /// <summary>
            /// The default 'Tasks With Duration Only' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string TasksWithDurationOnly {
                get {
                    // Resolves "GanttView.TasksWithDurationOnly", default "Tasks With Duration
                    // Only".
                    return _GetString("TasksWithDurationOnly");
                }
            }

            /// <summary>
            /// The default 'Using Resource' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string UsingResource {
                get {
                    // Resolves "GanttView.UsingResource", default "Using Resource...".
                    return _GetString("UsingResource");
                }
            }

            /// <summary>
            /// The default 'Advanced Filter...' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string AdvancedFilter {
                get {
                    // Resolves "GanttView.AdvancedFilter", default "Advanced Filter...".
                    return _GetString("AdvancedFilter");
                }
            }

            /// <summary>
            /// The default 'More Filters' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string MoreFilters {
                get {
                    // Resolves "GanttView.MoreFilters", default "More Filters...".
                    return _GetString("MoreFilters");
                }
            }

            /// <summary>
            /// The 'Show Related Summary Rows' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ShowRelatedSummaryRows {
                get {
                    // Resolves "GanttView.ShowRelatedSummaryRows", default "Show Related Summary
                    // Rows".
                    return _GetString("ShowRelatedSummaryRows");
                }
            }

            /// <summary>
            /// The 'By Name' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string SortByName {
                get {
                    // Resolves "GanttView.SortByName", default "By Name"; the "Sort By" wording
                    // lives in SortBy, so these entries hold only the criterion.
                    return _GetString("SortByName");
                }
            }

            /// <summary>
            /// The 'By Start Date' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string SortByStartDate {
                get {
                    // Resolves "GanttView.SortByStartDate", default "By Start Date".
                    return _GetString("SortByStartDate");
                }
            }

            /// <summary>
            /// The 'By Finish Date' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string SortByFinishDate {
                get {
                    // Resolves "GanttView.SortByFinishDate", default "By Finish Date".
                    return _GetString("SortByFinishDate");
                }
            }

            /// <summary>
            /// The 'By Duration' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string SortByDuration {
                get {
                    // Resolves "GanttView.SortByDuration", default "By Duration".
                    return _GetString("SortByDuration");
                }
            }

            /// <summary>
            /// The 'Remove Sort' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string RemoveSort {
                get {
                    // Resolves "GanttView.RemoveSort", default "Remove Sort".
                    return _GetString("RemoveSort");
                }
            }

            /// <summary>
            /// The 'Sort By' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string SortBy {
                get {
                    // Resolves "GanttView.SortBy", default "Sort By..." with three periods.
                    return _GetString("SortBy");
                }
            }

            /// <summary>
            /// The 'Sort' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Sort {
                get {
                    // Resolves "GanttView.Sort", default "Sort"; Sort.Title_Sort holds the same
                    // text under "Sort.Title_Sort".
                    return _GetString("Sort");
                }
            }

            /// <summary>
            /// The 'Field Styles' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string FieldStyles {
                get {
                    // Resolves "GanttView.FieldStyles", default "Field Styles".
                    return _GetString("FieldStyles");
                }
            }

            /// <summary>
            /// The 'Undo' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Undo {
                get {
                    // Resolves "GanttView.Undo", default "Undo".
                    return _GetString("Undo");
                }
            }

            /// <summary>
            /// The 'Redo' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Redo {
                get {
                    // Resolves "GanttView.Redo", default "Redo".
                    return _GetString("Redo");
                }
            }

            /// <summary>
            /// The 'ShowNonworkingTime' layout command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string LayoutFormShowNonworkingTime {
                get {
                    // Resolves "GanttView.LayoutFormShowNonworkingTime", default "Highlight
                    // non-working time".
                    return _GetString("LayoutFormShowNonworkingTime");
                }
            }

            /// <summary>
            /// The 'ShowStartFinish' layout command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string LayoutFormShowStartFinish {
                get {
                    // Resolves "GanttView.LayoutFormShowStartFinish", default "Highlight project
                    // start and finish dates".
                    return _GetString("LayoutFormShowStartFinish");
                }
            }

            /// <summary>
            /// The 'ShowToday' layout command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string LayoutFormShowToday {
                get {
                    // Resolves "GanttView.LayoutFormShowToday", default "Highlight today's date";
                    // the apostrophe needs no escaping inside a C# string.
                    return _GetString("LayoutFormShowToday");
                }
            }

            /// <summary>
            /// The 'LayoutForm' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string LayoutFormCaption {
                get {
                    // Resolves "GanttView.LayoutFormCaption", default "Layout".
                    return _GetString("LayoutFormCaption");
                }
            }

            /// <summary>
            /// The 'ShowLinks' layout command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string LayoutFormShowLinks {
                get {
                    // Resolves "GanttView.LayoutFormShowLinks", default "Show link lines".
                    return _GetString("LayoutFormShowLinks");
                }
            }
        }

        /// <summary>
        /// This class is used to access localized string resources.
        /// </summary>
        public static class NewCalendar {
            /// <summary>
            /// Key-to-default table for the NewCalendar group, the six strings of the new-calendar
            /// dialog.
            /// </summary>
            static System.Collections.Hashtable _nonstaticStrings;

            /// <summary>
            /// Runs once before NewCalendar is first used; a duplicate key here would throw during
            /// type initialization.
            /// </summary>
            static NewCalendar() {
                _nonstaticStrings = new System.Collections.Hashtable();

                _nonstaticStrings.Add("Calendar", "calendar");
                // A one-placeholder name template: with 2 as the argument it yields "Calendar 2".
                _nonstaticStrings.Add("CalendarDefaultName", "Calendar {0}");
                _nonstaticStrings.Add("CreateEmptyCalendar", "Create an empty new calendar");
                _nonstaticStrings.Add("MakeCopy", "Make a copy of");
                _nonstaticStrings.Add("Name", "Name:");
                _nonstaticStrings.Add("Title", "Create New Calendar");
            }

            /// <summary>
            /// Prefixes "NewCalendar." to the key, so "Calendar" becomes "NewCalendar.Calendar",
            /// distinct from WorkTime.Calendar and TaskProperty.Calendar.
            /// </summary>
            static private string _GetString(string key) {
                return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "NewCalendar." + key,
                    (string)_nonstaticStrings[key], UICulture);
            }
            /// <summary>
            /// The 'calendar' word.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Calendar {
                get {
                    // Resolves "NewCalendar.Calendar", default "calendar" in lower case, for use
                    // inside a sentence.
                    return _GetString("Calendar");
                }
            }

            /// <summary>
            /// The default calendar name format.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string CalendarDefaultName {
                get {
                    // Resolves "NewCalendar.CalendarDefaultName", default "Calendar {0}"; a
                    // translation must keep {0} so that the generated names stay distinct.
                    return _GetString("CalendarDefaultName");
                }
            }

            /// <summary>
            /// The 'Create an empty new calendar' radiobutton text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string CreateEmptyCalendar {
                get {
                    // Resolves "NewCalendar.CreateEmptyCalendar", default "Create an empty new
                    // calendar".
                    return _GetString("CreateEmptyCalendar");
                }
            }

            /// <summary>
            /// The 'Make a copy of' radiobutton text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string MakeCopy {
                get {
                    // Resolves "NewCalendar.MakeCopy", default "Make a copy of", which has no
                    // trailing colon or placeholder.
                    return _GetString("MakeCopy");
                }
            }

            /// <summary>
            /// The 'Name:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Name {
                get {
                    // Resolves "NewCalendar.Name", default "Name:".
                    return _GetString("Name");
                }
            }

            /// <summary>
            /// The form title text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Title {
                get {
                    // Resolves "NewCalendar.Title", default "Create New Calendar".
                    return _GetString("Title");
                }
            }
        }

        /// <summary>
        /// This class is used to access localized string resources.
        /// </summary>
        public static class ProgressLine {
            /// <summary>
            /// Key-to-default table for the ProgressLine group, nine strings for the progress line
            /// dialog.
            /// </summary>
            static System.Collections.Hashtable _nonstaticStrings;

            /// <summary>
            /// Runs once before ProgressLine is first used; each key appears once, as Hashtable.Add
            /// requires.
            /// </summary>
            static ProgressLine() {
                _nonstaticStrings = new System.Collections.Hashtable();

                _nonstaticStrings.Add("Antialiasing", "Antialiasing");
                _nonstaticStrings.Add("Display", "Display");
                _nonstaticStrings.Add("LineColor", "Line Color:");
                _nonstaticStrings.Add("LineType", "Line Type:");
                _nonstaticStrings.Add("ProgressLineStyle", "Progress Line Style");
                _nonstaticStrings.Add("ProgressPointColor", "Progress Point Color:");
                _nonstaticStrings.Add("ProgressPointShape", "Progress Point Shape:");
                _nonstaticStrings.Add("StatusDate", "Status Date:");
                _nonstaticStrings.Add("Title", "Progress Line");
            }

            /// <summary>
            /// Prefixes "ProgressLine." to the key, so Title is looked up as "ProgressLine.Title".
            /// </summary>
            static private string _GetString(string key) {
                return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "ProgressLine." + key,
                    (string)_nonstaticStrings[key], UICulture);
            }
            /// <summary>
            /// The 'Antialiasing' checkbox text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Antialiasing {
                get {
                    // Resolves "ProgressLine.Antialiasing", default "Antialiasing".
                    return _GetString("Antialiasing");
                }
            }

            /// <summary>
            /// The 'Display' checkbox text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Display {
                get {
                    // Resolves "ProgressLine.Display", default "Display".
                    return _GetString("Display");
                }
            }

            /// <summary>
            /// The 'Line Color:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string LineColor {
                get {
                    // Resolves "ProgressLine.LineColor", default "Line Color:".
                    return _GetString("LineColor");
                }
            }

            /// <summary>
            /// The 'Line Type:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string LineType {
                get {
                    // Resolves "ProgressLine.LineType", default "Line Type:".
                    return _GetString("LineType");
                }
            }

            /// <summary>
            /// The 'Progress Line Style' form title text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ProgressLineStyle {
                get {
                    // Resolves "ProgressLine.ProgressLineStyle", default "Progress Line Style".
                    return _GetString("ProgressLineStyle");
                }
            }

            /// <summary>
            /// The 'Progress Point Color:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ProgressPointColor {
                get {
                    // Resolves "ProgressLine.ProgressPointColor", default "Progress Point Color:".
                    return _GetString("ProgressPointColor");
                }
            }

            /// <summary>
            /// The 'Progress Point Shape:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ProgressPointShape {
                get {
                    // Resolves "ProgressLine.ProgressPointShape", default "Progress Point Shape:".
                    return _GetString("ProgressPointShape");
                }
            }

            /// <summary>
            /// The 'Status Date:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string StatusDate {
                get {
                    // Resolves "ProgressLine.StatusDate", default "Status Date:".
                    return _GetString("StatusDate");
                }
            }

            /// <summary>
            /// The title text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Title {
                get {
                    // Resolves "ProgressLine.Title", default "Progress Line".
                    return _GetString("Title");
                }
            }
        }

        /// <summary>
        /// This class is used to access localized string resources.
        /// </summary>
        public static class Project {
            /// <summary>
            /// Key-to-default table for the Project group: project information labels, the duration
            /// format tab and sample duration masks.
            /// </summary>
            static System.Collections.Hashtable _nonstaticStrings;

            /// <summary>
            /// Runs once before Project is first used; the mask keys are numbered 1 and 2 per unit
            /// so that they stay distinct for Hashtable.Add.
            /// </summary>
            static Project() {
                _nonstaticStrings = new System.Collections.Hashtable();

                _nonstaticStrings.Add("CalendarOptions", "Calendar Options");
                // The asterisk in "Chart Date Format*:" and "Grid Date Format*:" points to the
                // DateFormatNotes entry, which begins with the matching asterisk.
                _nonstaticStrings.Add("ChartDateFormat", "Chart Date Format*:");
                _nonstaticStrings.Add("DateFormatNotes", "*use the standard or custom date format specifiers");
                _nonstaticStrings.Add("DaysPerMonth", "Days Per Month:");
                _nonstaticStrings.Add("DefaultDaysOff", "Default Days Off");
                _nonstaticStrings.Add("DefaultWorkingTimes", "Default Working Times");
                _nonstaticStrings.Add("FinishDate", "Finish Date:");
                _nonstaticStrings.Add("FiscalYearStartsIn", "Fiscal Year Starts In:");
                _nonstaticStrings.Add("GridDateFormat", "Grid Date Format*:");
                _nonstaticStrings.Add("HoursPerDay", "Hours Per Day:");
                _nonstaticStrings.Add("HoursPerWeek", "Hours Per Week:");
                _nonstaticStrings.Add("ProjectDates", "Project Dates");
                _nonstaticStrings.Add("ProjectFinishDate", "Project Finish Date");
                _nonstaticStrings.Add("ProjectStartDate", "Project Start Date");
                _nonstaticStrings.Add("ProjectSummaryTaskName", "Project Summary Task");
                _nonstaticStrings.Add("Schedule", "Schedule");
                _nonstaticStrings.Add("ScheduleFrom", "Schedule From:");
                _nonstaticStrings.Add("StartDate", "Start Date:");
                _nonstaticStrings.Add("Title", "Project Information");
                _nonstaticStrings.Add("UseStartingYear", "Use starting year for FY numbering");
                _nonstaticStrings.Add("WeeksStartOn", "Weeks Start On:");
                _nonstaticStrings.Add("DurationMaskDefault", "(Default)");
                _nonstaticStrings.Add("DurationFormatsTab", "Duration formats");
                _nonstaticStrings.Add("LblMonths", "Months:");
                _nonstaticStrings.Add("LblWeeks", "Weeks:");
                _nonstaticStrings.Add("LblDays", "Days:");
                _nonstaticStrings.Add("LblHours", "Hours:");
                _nonstaticStrings.Add("LblMins", "Minutes:");
                // A multi-line help text: each \n starts a new line listing one format letter, and
                // the closing sentence explains that a leading underscore switches from
                // zero-leading to space-leading. Translators should keep the letters M, w, d, h, m
                // and s unchanged, since they are part of the mask syntax being described.
                _nonstaticStrings.Add("LblDurFormats", "Format strings:\n  M - months\n  w - weeks\n  d - days\n  h - hours\n  m - minutes\n  s - seconds\nBy default all values are formatted with zero leading. If format string begins with underscore (e.g. _m) value is formatted with space leading.");
                // Sample masks written in that syntax; per the help text above, "_mm:ss" asks for
                // minutes with space-leading and seconds with zero-leading. These are default
                // texts, so a translation can supply a different mask for its culture.
                _nonstaticStrings.Add("DurationMaskMins1", "_mm:ss");
                _nonstaticStrings.Add("DurationMaskMins2", "_mm min ss sec");
                _nonstaticStrings.Add("DurationMaskHours1", "_hh:mm");
                _nonstaticStrings.Add("DurationMaskHours2", "_hh hrs mm min");
                _nonstaticStrings.Add("DurationMaskDays1", "__d-hh");
                _nonstaticStrings.Add("DurationMaskDays2", "__d-hh:mm");
                _nonstaticStrings.Add("DurationMaskWeeks1", "_ww-d");
                _nonstaticStrings.Add("DurationMaskWeeks2", "_ww-d-hh");
                _nonstaticStrings.Add("DurationMaskMonths1", "_MM-_d");
                _nonstaticStrings.Add("DurationMaskMonths2", "_MM-_d-hh");
            }

            /// <summary>
            /// Prefixes "Project." to the key, so StartDate is looked up as "Project.StartDate",
            /// distinct from WorkTime.StartDate.
            /// </summary>
            static private string _GetString(string key) {
                return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Project." + key,
                    (string)_nonstaticStrings[key], UICulture);
            }
            /// <summary>
            /// The 'Calendar Options' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string CalendarOptions {
                get {
                    // Resolves "Project.CalendarOptions", default "Calendar Options".
                    return _GetString("CalendarOptions");
                }
            }

            /// <summary>
            /// The 'Chart Date Format*:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ChartDateFormat {
                get {
                    // Resolves "Project.ChartDateFormat", default "Chart Date Format*:" with the
                    // footnote asterisk.
                    return _GetString("ChartDateFormat");
                }
            }

            /// <summary>
            /// The '*use the standard or custom date format specifiers' notes text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string DateFormatNotes {
                get {
                    // Resolves "Project.DateFormatNotes", the footnote matching the asterisks on
                    // the two date format labels.
                    return _GetString("DateFormatNotes");
                }
            }

            /// <summary>
            /// The 'Days Per Month:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string DaysPerMonth {
                get {
                    // Resolves "Project.DaysPerMonth", default "Days Per Month:".
                    return _GetString("DaysPerMonth");
                }
            }

            /// <summary>
            /// The 'Default Days Off' button text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string DefaultDaysOff {
                get {
                    // Resolves "Project.DefaultDaysOff", default "Default Days Off".
                    return _GetString("DefaultDaysOff");
                }
            }

            /// <summary>
            /// The 'Default Working Times' button text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string DefaultWorkingTimes {
                get {
                    // Resolves "Project.DefaultWorkingTimes", default "Default Working Times".
                    return _GetString("DefaultWorkingTimes");
                }
            }

            /// <summary>
            /// The 'Finish Date:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string FinishDate {
                get {
                    // Resolves "Project.FinishDate", default "Finish Date:".
                    return _GetString("FinishDate");
                }
            }

            /// <summary>
            /// The 'Fiscal Year starts in:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string FiscalYearStartsIn {
                get {
                    // Resolves "Project.FiscalYearStartsIn", default "Fiscal Year Starts In:"; the
                    // summary's capitalisation differs, and the stored text is what is returned.
                    return _GetString("FiscalYearStartsIn");
                }
            }

            /// <summary>
            /// The 'Grid Date Format*:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string GridDateFormat {
                get {
                    // Resolves "Project.GridDateFormat", default "Grid Date Format*:" with the
                    // footnote asterisk.
                    return _GetString("GridDateFormat");
                }
            }

            /// <summary>
            /// The 'Hours Per Day:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string HoursPerDay {
                get {
                    // Resolves "Project.HoursPerDay", default "Hours Per Day:".
                    return _GetString("HoursPerDay");
                }
            }

            /// <summary>
            /// The 'Hours Per Week:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string HoursPerWeek {
                get {
                    // Resolves "Project.HoursPerWeek", default "Hours Per Week:".
                    return _GetString("HoursPerWeek");
                }
            }

            /// <summary>
            /// The 'Project Dates' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ProjectDates {
                get {
                    // Resolves "Project.ProjectDates", default "Project Dates".
                    return _GetString("ProjectDates");
                }
            }

            /// <summary>
            /// The RenvaLin.Project.FinishDate's UpdateTask 'Project Finish Date' text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ProjectFinishDate {
                get {
                    // Resolves "Project.ProjectFinishDate", default "Project Finish Date" without
                    // a colon, unlike the FinishDate label.
                    return _GetString("ProjectFinishDate");
                }
            }

            /// <summary>
            /// The RenvaLin.Project.StartDate's UpdateTask 'Project Start Date' text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ProjectStartDate {
                get {
                    // Resolves "Project.ProjectStartDate", default "Project Start Date" without a
                    // colon.
                    return _GetString("ProjectStartDate");
                }
            }

            /// <summary>
            /// The 'Project Summary Task' text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ProjectSummaryTaskName {
                get {
                    // Resolves "Project.ProjectSummaryTaskName", default "Project Summary Task".
                    return _GetString("ProjectSummaryTaskName");
                }
            }

            /// <summary>
            /// The 'Schedule' group text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Schedule {
                get {
                    // Resolves "Project.Schedule", default "Schedule".
                    return _GetString("Schedule");
                }
            }

            /// <summary>
            /// The 'Schedule From:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ScheduleFrom {
                get {
                    // Resolves "Project.ScheduleFrom", default "Schedule From:".
                    return _GetString("ScheduleFrom");
                }
            }

            /// <summary>
            /// The 'Start Date:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string StartDate {
                get {
                    // Resolves "Project.StartDate", default "Start Date:".
                    return _GetString("StartDate");
                }
            }

            /// <summary>
            /// The 'Project Information' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Title {
                get {
                    // Resolves "Project.Title", default "Project Information".
                    return _GetString("Title");
                }
            }

            /// <summary>
            /// The 'Use starting year for FY numbering' checkbox text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string UseStartingYear {
                get {
                    // Resolves "Project.UseStartingYear", default "Use starting year for FY
                    // numbering".
                    return _GetString("UseStartingYear");
                }
            }

            /// <summary>
            /// The 'Weeks Start On:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string WeeksStartOn {
                get {
                    // Resolves "Project.WeeksStartOn", default "Weeks Start On:".
                    return _GetString("WeeksStartOn");
                }
            }

            /// <summary>
            /// The duration format properties from here on have no summary; each one still resolves
            /// "Project." plus its own name against the table above. This one returns "(Default)"
            /// as the default text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string DurationMaskDefault {
                get {
                    // Resolves "Project.DurationMaskDefault"; the text matches other "(Default)"
                    // entries but is looked up under its own key.
                    return _GetString("DurationMaskDefault");
                }
            }

            /// <summary>
            /// Resolves "Project.DurationFormatsTab", default "Duration formats".
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string DurationFormatsTab {
                get {
                    // Returns the tab caption; the key literal must equal "DurationFormatsTab"
                    // exactly, or null is passed as the default.
                    return _GetString("DurationFormatsTab");
                }
            }

            /// <summary>
            /// Resolves "Project.LblMonths", default "Months:".
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string LblMonths {
                get {
                    // One of five unit labels, Months, Weeks, Days, Hours and Minutes, each with
                    // its own Lbl key.
                    return _GetString("LblMonths");
                }
            }

            /// <summary>
            /// Resolves "Project.LblWeeks", default "Weeks:".
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string LblWeeks {
                get {
                    return _GetString("LblWeeks");
                }
            }

            /// <summary>
            /// Resolves "Project.LblDays", default "Days:".
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string LblDays {
                get {
                    return _GetString("LblDays");
                }
            }

            /// <summary>
            /// Resolves "Project.LblHours", default "Hours:".
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string LblHours {
                get {
                    return _GetString("LblHours");
                }
            }

            /// <summary>
            /// Resolves "Project.LblMins", whose key is abbreviated while the default text reads
            /// "Minutes:".
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string LblMins {
                get {
                    return _GetString("LblMins");
                }
            }

            /// <summary>
            /// Resolves "Project.LblDurFormats", the multi-line help text describing the mask
            /// letters.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string LblDurFormats {
                get {
                    // The returned text contains embedded \n breaks and indented lines, so it
                    // needs a control that shows several lines.
                    return _GetString("LblDurFormats");
                }
            }

            /// <summary>
            /// Resolves "Project.DurationMaskMins1", default "_mm:ss".
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string DurationMaskMins1 {
                get {
                    return _GetString("DurationMaskMins1");
                }
            }

            /// <summary>
            /// Resolves "Project.DurationMaskMins2", default "_mm min ss sec", where "min" and
            /// "sec" are words placed around the mask letters.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string DurationMaskMins2 {
                get {
                    return _GetString("DurationMaskMins2");
                }
            }

            /// <summary>
            /// Resolves "Project.DurationMaskHours1", default "_hh:mm".
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string DurationMaskHours1 {
                get {
                    return _GetString("DurationMaskHours1");
                }
            }

            /// <summary>
            /// Resolves "Project.DurationMaskHours2", default "_hh hrs mm min".
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string DurationMaskHours2 {
                get {
                    return _GetString("DurationMaskHours2");
                }
            }

            /// <summary>
            /// Resolves "Project.DurationMaskDays1", default "__d-hh" with two leading underscores.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string DurationMaskDays1 {
                get {
                    return _GetString("DurationMaskDays1");
                }
            }

            /// <summary>
            /// Resolves "Project.DurationMaskDays2", default "__d-hh:mm".
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string DurationMaskDays2 {
                get {
                    return _GetString("DurationMaskDays2");
                }
            }

            /// <summary>
            /// Resolves "Project.DurationMaskWeeks1", default "_ww-d".
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string DurationMaskWeeks1 {
                get {
                    return _GetString("DurationMaskWeeks1");
                }
            }

            /// <summary>
            /// Resolves "Project.DurationMaskWeeks2", default "_ww-d-hh".
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string DurationMaskWeeks2 {
                get {
                    return _GetString("DurationMaskWeeks2");
                }
            }

            /// <summary>
            /// Resolves "Project.DurationMaskMonths1", default "_MM-_d"; upper-case M means months
            /// in the help text, while lower-case m means minutes.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string DurationMaskMonths1 {
                get {
                    return _GetString("DurationMaskMonths1");
                }
            }

            /// <summary>
            /// Resolves "Project.DurationMaskMonths2", default "_MM-_d-hh".
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string DurationMaskMonths2 {
                get {
                    return _GetString("DurationMaskMonths2");
                }
            }
        }

        /// <summary>
        /// This class is used to access localized string resources.
        /// </summary>
        public static class Recurrence {
            /// <summary>
            /// Key-to-default table for the Recurrence group, which holds the recurrence pattern
            /// dialog's labels and ordinal words.
            /// </summary>
            static System.Collections.Hashtable _nonstaticStrings;

            /// <summary>
            /// Runs once before Recurrence is first used; a repeated key in these Add calls would
            /// throw during type initialization.
            /// </summary>
            static Recurrence() {
                _nonstaticStrings = new System.Collections.Hashtable();

                _nonstaticStrings.Add("And", "and");
                _nonstaticStrings.Add("DayOfMonth", "Day of month is");
                // The note explains its field's values in plain text: 0 stands for every day and
                // negative numbers count back from month end. This class only stores the text and
                // checks nothing.
                _nonstaticStrings.Add("DayOfMonthNotes", "0 means \"every day of month\"; negative values count days from the end of month.");
                _nonstaticStrings.Add("EveryNth", "Every n-th :");
                _nonstaticStrings.Add("MonthOfYear", "Month of year is");
                _nonstaticStrings.Add("MonthOfYearNotes", "0 means \"every month of year\".");
                _nonstaticStrings.Add("Occurrence", "occurrence");
                _nonstaticStrings.Add("RecurEvery", "Recur every");
                _nonstaticStrings.Add("Title", "Recurrence Pattern");
                // Single-quotes the name placed in {0}: with "Weekly" the title reads 'Weekly'
                // Recurrence Pattern.
                _nonstaticStrings.Add("TitleFormat", "'{0}' Recurrence Pattern");
                _nonstaticStrings.Add("WeekOfMonth", "week of month on:");
                _nonstaticStrings.Add("WeekOfMonth_First", "First");
                _nonstaticStrings.Add("WeekOfMonth_Fourth", "Fourth");
                _nonstaticStrings.Add("WeekOfMonth_Last", "Last");
                _nonstaticStrings.Add("WeekOfMonth_Second", "Second");
                _nonstaticStrings.Add("WeekOfMonth_Third", "Third");
                _nonstaticStrings.Add("When", "When");
            }

            /// <summary>
            /// Prefixes "Recurrence." to the key, so And is looked up as "Recurrence.And", distinct
            /// from Filter.And.
            /// </summary>
            static private string _GetString(string key) {
                return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Recurrence." + key,
                    (string)_nonstaticStrings[key], UICulture);
            }
            /// <summary>
            /// The word 'and'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string And {
                get {
                    // Resolves "Recurrence.And", default "and" in lower case, for use inside a
                    // sentence.
                    return _GetString("And");
                }
            }

            /// <summary>
            /// The 'Day of month is' radiobutton text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string DayOfMonth {
                get {
                    // Resolves "Recurrence.DayOfMonth", default "Day of month is".
                    return _GetString("DayOfMonth");
                }
            }

            /// <summary>
            /// The Day of month is radiobutton note text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string DayOfMonthNotes {
                get {
                    // Resolves "Recurrence.DayOfMonthNotes", which describes 0 and negative
                    // values; its embedded double quotes are escaped in the table literal.
                    return _GetString("DayOfMonthNotes");
                }
            }

            /// <summary>
            /// The 'Every n-th :' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string EveryNth {
                get {
                    // Resolves "Recurrence.EveryNth", default "Every n-th :" with a space before
                    // the colon, as stored.
                    return _GetString("EveryNth");
                }
            }

            /// <summary>
            /// The 'Month of year is' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string MonthOfYear {
                get {
                    // Resolves "Recurrence.MonthOfYear", default "Month of year is".
                    return _GetString("MonthOfYear");
                }
            }

            /// <summary>
            /// The Month of year is note text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string MonthOfYearNotes {
                get {
                    // Resolves "Recurrence.MonthOfYearNotes", which explains the value 0 for
                    // months.
                    return _GetString("MonthOfYearNotes");
                }
            }

            /// <summary>
            /// The word 'occurrence'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Occurrence {
                get {
                    // Resolves "Recurrence.Occurrence", default "occurrence" in lower case.
                    return _GetString("Occurrence");
                }
            }

            /// <summary>
            /// The 'Recur every' group text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string RecurEvery {
                get {
                    // Resolves "Recurrence.RecurEvery", default "Recur every".
                    return _GetString("RecurEvery");
                }
            }

            /// <summary>
            /// The form title text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Title {
                get {
                    // Resolves "Recurrence.Title", default "Recurrence Pattern"; TitleFormat is
                    // the variant that names the item.
                    return _GetString("Title");
                }
            }

            /// <summary>
            /// The form title text format.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string TitleFormat {
                get {
                    // Resolves "Recurrence.TitleFormat", which needs one argument for {0}.
                    return _GetString("TitleFormat");
                }
            }

            /// <summary>
            /// The 'week of month on:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string WeekOfMonth {
                get {
                    // Resolves "Recurrence.WeekOfMonth", default "week of month on:" in lower
                    // case.
                    return _GetString("WeekOfMonth");
                }
            }

            /// <summary>
            /// The 'First' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string WeekOfMonth_First {
                get {
                    // Resolves "Recurrence.WeekOfMonth_First", default "First".
                    return _GetString("WeekOfMonth_First");
                }
            }

            /// <summary>
            /// The 'Fourth' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string WeekOfMonth_Fourth {
                get {
                    // Resolves "Recurrence.WeekOfMonth_Fourth", default "Fourth".
                    return _GetString("WeekOfMonth_Fourth");
                }
            }

            /// <summary>
            /// The 'Last' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string WeekOfMonth_Last {
                get {
                    // Resolves "Recurrence.WeekOfMonth_Last", default "Last".
                    return _GetString("WeekOfMonth_Last");
                }
            }

            /// <summary>
            /// The 'Second' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string WeekOfMonth_Second {
                get {
                    // Resolves "Recurrence.WeekOfMonth_Second", default "Second".
                    return _GetString("WeekOfMonth_Second");
                }
            }

            /// <summary>
            /// The 'Third' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string WeekOfMonth_Third {
                get {
                    // Resolves "Recurrence.WeekOfMonth_Third", default "Third".
                    return _GetString("WeekOfMonth_Third");
                }
            }

            /// <summary>
            /// The 'When' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string When {
                get {
                    // Resolves "Recurrence.When", default "When".
                    return _GetString("When");
                }
            }
        }

        /// <summary>
        /// This class is used to access localized string resources.
        /// </summary>
        public static class Resources {
            /// <summary>
            /// Key-to-default table for the Resources group, used by the resources dialog; this
            /// nested class is distinct from System.Resources, which the file imports.
            /// </summary>
            static System.Collections.Hashtable _nonstaticStrings;

            /// <summary>
            /// Runs once before Resources is first used; inside this nested class the simple name
            /// Resources refers to the class itself rather than the System.Resources namespace.
            /// </summary>
            static Resources() {
                _nonstaticStrings = new System.Collections.Hashtable();

                _nonstaticStrings.Add("Cost", "Cost:");
                // A one-placeholder name template: with 4 as the argument it yields "Resource 4".
                _nonstaticStrings.Add("ResourceDefaultName", "Resource {0}");
                _nonstaticStrings.Add("ResourceName", "Resource Name:");
                _nonstaticStrings.Add("ResourceType", "Resource Type:");
                _nonstaticStrings.Add("ResourceType_Cost", "Cost");
                _nonstaticStrings.Add("ResourceType_Material", "Material");
                _nonstaticStrings.Add("ResourceType_Work", "Work");
                _nonstaticStrings.Add("SelectResource", "Select a Resource:");
                _nonstaticStrings.Add("SpecifyResourceName", "Please specify the Name of the selected resource.");
                _nonstaticStrings.Add("Title", "Resources");
                _nonstaticStrings.Add("UnitOfMeasure", "Unit of Measure:");
            }

            /// <summary>
            /// Prefixes "Resources." to the key, so Cost is looked up as "Resources.Cost", distinct
            /// from Task.Cost.
            /// </summary>
            static private string _GetString(string key) {
                return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Resources." + key,
                    (string)_nonstaticStrings[key], UICulture);
            }
            /// <summary>
            /// The 'Cost:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Cost {
                get {
                    // Resolves "Resources.Cost", default "Cost:"; ResourceType_Cost holds "Cost"
                    // without the colon.
                    return _GetString("Cost");
                }
            }

            /// <summary>
            /// The default resource name format.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ResourceDefaultName {
                get {
                    // Resolves "Resources.ResourceDefaultName", default "Resource {0}", which
                    // needs one argument.
                    return _GetString("ResourceDefaultName");
                }
            }

            /// <summary>
            /// The 'Resource Name:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ResourceName {
                get {
                    // Resolves "Resources.ResourceName", default "Resource Name:".
                    return _GetString("ResourceName");
                }
            }

            /// <summary>
            /// The 'Resource Type:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ResourceType {
                get {
                    // Resolves "Resources.ResourceType", default "Resource Type:".
                    return _GetString("ResourceType");
                }
            }

            /// <summary>
            /// Resource type description, Cost.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ResourceType_Cost {
                get {
                    // Resolves "Resources.ResourceType_Cost", default "Cost".
                    return _GetString("ResourceType_Cost");
                }
            }

            /// <summary>
            /// Resource type description, Material.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ResourceType_Material {
                get {
                    // Resolves "Resources.ResourceType_Material", default "Material".
                    return _GetString("ResourceType_Material");
                }
            }

            /// <summary>
            /// Resource type description, Work.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ResourceType_Work {
                get {
                    // Resolves "Resources.ResourceType_Work", default "Work".
                    return _GetString("ResourceType_Work");
                }
            }

            /// <summary>
            /// The 'Select a Resource:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string SelectResource {
                get {
                    // Resolves "Resources.SelectResource", default "Select a Resource:".
                    return _GetString("SelectResource");
                }
            }

            /// <summary>
            /// The 'Please specify the Name of the resource' message text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string SpecifyResourceName {
                get {
                    // Resolves "Resources.SpecifyResourceName", default "Please specify the Name
                    // of the selected resource."; Task.SpecifyResourceName is a shorter variant
                    // under its own key.
                    return _GetString("SpecifyResourceName");
                }
            }

            /// <summary>
            /// The 'Resources' form title text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Title {
                get {
                    // Resolves "Resources.Title", default "Resources".
                    return _GetString("Title");
                }
            }

            /// <summary>
            /// The 'Unit of Measure:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string UnitOfMeasure {
                get {
                    // Resolves "Resources.UnitOfMeasure", default "Unit of Measure:".
                    return _GetString("UnitOfMeasure");
                }
            }
        }

        /// <summary>
        /// This class is used to access localized string resources.
        /// </summary>
        public static class Task {
            /// <summary>
            /// Key-to-default table for the Task group: the task information and link dialogs,
            /// constraint and predecessor type names, duration units and validation messages.
            /// </summary>
            static System.Collections.Hashtable _nonstaticStrings;

            /// <summary>
            /// Runs once before Task is first used. Inside this nested class the simple name Task
            /// means the class itself, not System.Threading.Tasks.Task, because that namespace is
            /// not imported here.
            /// </summary>
            static Task() {
                _nonstaticStrings = new System.Collections.Hashtable();

                _nonstaticStrings.Add("Advanced", "Advanced");
                _nonstaticStrings.Add("Amount", "Amount:");
                _nonstaticStrings.Add("AutoScheduled", "Auto scheduled");
                _nonstaticStrings.Add("ConstraintDate", "Constraint Date:");
                _nonstaticStrings.Add("ConstraintType", "Constraint Type:");
                _nonstaticStrings.Add("ConstraintType_Default", "(Default)");
                _nonstaticStrings.Add("ConstraintType_FinishNoEarlier", "Finish No Earlier Than");
                _nonstaticStrings.Add("ConstraintType_FinishNoLater", "Finish No Later Than");
                _nonstaticStrings.Add("ConstraintType_MustFinishOn", "Must Finish On");
                _nonstaticStrings.Add("ConstraintType_MustStartOn", "Must Start On");
                _nonstaticStrings.Add("ConstraintType_StartNoEarlier", "Start No Earlier Than");
                _nonstaticStrings.Add("ConstraintType_StartNoLater", "Start No Later Than");
                _nonstaticStrings.Add("Cost", "Cost:");
                // "0.00" is initial text for the cost box, stored as a string; it is not parsed
                // here, and a translation may use a culture's decimal separator.
                _nonstaticStrings.Add("CostInitialValue", "0.00");
                _nonstaticStrings.Add("DurationUnits_Days", "days");
                _nonstaticStrings.Add("DurationUnits_Hours", "hours");
                _nonstaticStrings.Add("DurationUnits_Minutes", "minutes");
                _nonstaticStrings.Add("DurationUnits_Months", "months");
                _nonstaticStrings.Add("DurationUnits_Weeks", "weeks");
                _nonstaticStrings.Add("HideTaskBar", "Hide task bar");
                // The unit "in days" is part of the label text only.
                _nonstaticStrings.Add("Lag", "Lag (in days):");
                _nonstaticStrings.Add("ManuallyScheduled", "Manually scheduled");
                _nonstaticStrings.Add("MessageTitle", "Task Info");
                _nonstaticStrings.Add("Notes", "Notes");
                // NotesNotEmpty adds an asterisk to Notes, so two keys are needed for the two tab
                // captions.
                _nonstaticStrings.Add("NotesNotEmpty", "Notes*");
                _nonstaticStrings.Add("Predecessors", "Predecessors");
                _nonstaticStrings.Add("PredecessorTaskDuplicated", "The specified Predecessor Task Name is duplicated.");
                _nonstaticStrings.Add("PredecessorTaskName", "Predecessor Task Name:");
                _nonstaticStrings.Add("PredecessorType", "Predecessor Type:");
                // Each predecessor type keeps its abbreviation in parentheses; the same
                // abbreviations appear bare in Common as FF, SF and SS.
                _nonstaticStrings.Add("PredecessorType_FF", "Finish-to-Finish (FF)");
                _nonstaticStrings.Add("PredecessorType_FS", "Finish-to-Start (FS)");
                _nonstaticStrings.Add("PredecessorType_SF", "Start-to-Finish (SF)");
                _nonstaticStrings.Add("PredecessorType_SS", "Start-to-Start (SS)");
                _nonstaticStrings.Add("ResourceName", "Resource Name:");
                _nonstaticStrings.Add("ResourceNameDuplicated", "The specified Resource Name is duplicated.");
                _nonstaticStrings.Add("Resources", "Resources");
                _nonstaticStrings.Add("ScheduleMode", "Schedule mode:");
                _nonstaticStrings.Add("SelectPredecessorTaskName", "Please select the Task Name for a Predecessor.");
                _nonstaticStrings.Add("SpecifyResourceName", "Please specify the Resource Name.");
                _nonstaticStrings.Add("StartGreaterThanFinish", "The Start date must be less than or equal to the Finish date.");
                _nonstaticStrings.Add("Styles", "Styles...");
                _nonstaticStrings.Add("TaskCalendar", "Task Calendar:");
                _nonstaticStrings.Add("TaskName", "Task Name:");
                _nonstaticStrings.Add("Title", "Task Information");
                _nonstaticStrings.Add("UndefinedName", "(Undefined)");
                _nonstaticStrings.Add("Units", "(units)");
                _nonstaticStrings.Add("UnnamedTaskName", "<unnamed>");
                // Four placeholders, with \n between the lines: arguments "A", "B", "FS" and "0"
                // give From task: A, To task: B, Link type: FS and Lag: 0 on four lines. A
                // translation must keep {0} through {3}.
                _nonstaticStrings.Add("LinkTooltip", "From task: {0}\nTo task: {1}\nLink type: {2}\nLag: {3}");
                _nonstaticStrings.Add("LinkFrom", "From:");
                _nonstaticStrings.Add("LinkTo", "To:");
                _nonstaticStrings.Add("LinkType", "Type:");
                _nonstaticStrings.Add("LinkFormTitle", "Link Information");
                // "&Delete" carries an access-key ampersand; Filter.Delete holds "Delete" without
                // one under its own key.
                _nonstaticStrings.Add("DeleteLink", "&Delete");
                _nonstaticStrings.Add("ReflectOnSummary", "Reflect on summary bar");
                _nonstaticStrings.Add("ReflectOnGroup", "Reflect on group bar");
            }

            /// <summary>
            /// Prefixes "Task." to the key, so Title is looked up as "Task.Title", distinct from
            /// the other groups' Title keys.
            /// </summary>
            static private string _GetString(string key) {
                return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Task." + key,
                    (string)_nonstaticStrings[key], UICulture);
            }
            /// <summary>
            /// Schedule mode description, 'Advanced'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Advanced {
                get {
                    // Resolves "Task.Advanced", default "Advanced".
                    return _GetString("Advanced");
                }
            }

            /// <summary>
            /// The 'Amount:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Amount {
                get {
                    // Resolves "Task.Amount", default "Amount:".
                    return _GetString("Amount");
                }
            }

            /// <summary>
            /// Schedule mode description, 'Auto scheduled'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string AutoScheduled {
                get {
                    // Resolves "Task.AutoScheduled", default "Auto scheduled".
                    return _GetString("AutoScheduled");
                }
            }

            /// <summary>
            /// The 'Constraint Date:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ConstraintDate {
                get {
                    // Resolves "Task.ConstraintDate", default "Constraint Date:";
                    // TaskProperty.ConstraintDate holds it without the colon.
                    return _GetString("ConstraintDate");
                }
            }

            /// <summary>
            /// The 'Constraint Type:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ConstraintType {
                get {
                    // Resolves "Task.ConstraintType", default "Constraint Type:".
                    return _GetString("ConstraintType");
                }
            }

            /// <summary>
            /// Constraint type description, '(Default)'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ConstraintType_Default {
                get {
                    // Resolves "Task.ConstraintType_Default", default "(Default)".
                    return _GetString("ConstraintType_Default");
                }
            }

            /// <summary>
            /// Constraint type description, 'Finish No Earlier Than'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ConstraintType_FinishNoEarlier {
                get {
                    // Resolves "Task.ConstraintType_FinishNoEarlier", default "Finish No Earlier
                    // Than".
                    return _GetString("ConstraintType_FinishNoEarlier");
                }
            }

            /// <summary>
            /// Constraint type description, 'Finish No Later Than'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ConstraintType_FinishNoLater {
                get {
                    // Resolves "Task.ConstraintType_FinishNoLater", default "Finish No Later
                    // Than".
                    return _GetString("ConstraintType_FinishNoLater");
                }
            }

            /// <summary>
            /// Constraint type description, 'Must Finish On'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ConstraintType_MustFinishOn {
                get {
                    // Resolves "Task.ConstraintType_MustFinishOn", default "Must Finish On".
                    return _GetString("ConstraintType_MustFinishOn");
                }
            }

            /// <summary>
            /// Constraint type description, 'Must Start On'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ConstraintType_MustStartOn {
                get {
                    // Resolves "Task.ConstraintType_MustStartOn", default "Must Start On".
                    return _GetString("ConstraintType_MustStartOn");
                }
            }

            /// <summary>
            /// Constraint type description, 'Start No Earlier Than'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ConstraintType_StartNoEarlier {
                get {
                    // Resolves "Task.ConstraintType_StartNoEarlier", default "Start No Earlier
                    // Than".
                    return _GetString("ConstraintType_StartNoEarlier");
                }
            }

            /// <summary>
            /// Constraint type description, 'Start No Later Than'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ConstraintType_StartNoLater {
                get {
                    // Resolves "Task.ConstraintType_StartNoLater", default "Start No Later Than".
                    return _GetString("ConstraintType_StartNoLater");
                }
            }

            /// <summary>
            /// The 'Cost:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Cost {
                get {
                    // Resolves "Task.Cost", default "Cost:".
                    return _GetString("Cost");
                }
            }

            /// <summary>
            /// The default value of the cost text box.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string CostInitialValue {
                get {
                    // Resolves "Task.CostInitialValue", default "0.00" as text.
                    return _GetString("CostInitialValue");
                }
            }

            /// <summary>
            /// RenvaLin.Task.DurationUnits description, 'days'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string DurationUnits_Days {
                get {
                    // Resolves "Task.DurationUnits_Days", default "days" in lower case;
                    // Filter.DurationUnits_Days holds "Days" capitalised.
                    return _GetString("DurationUnits_Days");
                }
            }

            /// <summary>
            /// RenvaLin.Task.DurationUnits description, 'hours'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string DurationUnits_Hours {
                get {
                    // Resolves "Task.DurationUnits_Hours", default "hours".
                    return _GetString("DurationUnits_Hours");
                }
            }

            /// <summary>
            /// RenvaLin.Task.DurationUnits description, 'minutes'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string DurationUnits_Minutes {
                get {
                    // Resolves "Task.DurationUnits_Minutes", default "minutes".
                    return _GetString("DurationUnits_Minutes");
                }
            }

            /// <summary>
            /// RenvaLin.Task.DurationUnits description, 'months'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string DurationUnits_Months {
                get {
                    // Resolves "Task.DurationUnits_Months", default "months".
                    return _GetString("DurationUnits_Months");
                }
            }

            /// <summary>
            /// RenvaLin.Task.DurationUnits description, 'weeks'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string DurationUnits_Weeks {
                get {
                    // Resolves "Task.DurationUnits_Weeks", default "weeks".
                    return _GetString("DurationUnits_Weeks");
                }
            }

            /// <summary>
            /// The 'Hide task bar' checkbox text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string HideTaskBar {
                get {
                    // Resolves "Task.HideTaskBar", default "Hide task bar".
                    return _GetString("HideTaskBar");
                }
            }

            /// <summary>
            /// The 'Lag:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Lag {
                get {
                    // Resolves "Task.Lag", default "Lag (in days):".
                    return _GetString("Lag");
                }
            }

            /// <summary>
            /// Schedule mode description, 'Manually scheduled'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ManuallyScheduled {
                get {
                    // Resolves "Task.ManuallyScheduled", default "Manually scheduled".
                    return _GetString("ManuallyScheduled");
                }
            }

            /// <summary>
            /// The message title.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string MessageTitle {
                get {
                    // Resolves "Task.MessageTitle", default "Task Info".
                    return _GetString("MessageTitle");
                }
            }

            /// <summary>
            /// The 'Notes' tab title.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Notes {
                get {
                    // Resolves "Task.Notes", default "Notes", used when the notes are empty;
                    // NotesNotEmpty is the other caption.
                    return _GetString("Notes");
                }
            }

            /// <summary>
            /// The 'Notes*' tab title when is not empty.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string NotesNotEmpty {
                get {
                    // Resolves "Task.NotesNotEmpty", default "Notes*".
                    return _GetString("NotesNotEmpty");
                }
            }

            /// <summary>
            /// The 'Predecessors' tab title.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Predecessors {
                get {
                    // Resolves "Task.Predecessors", default "Predecessors".
                    return _GetString("Predecessors");
                }
            }

            /// <summary>
            /// The 'The specified Predecessor Task Name is duplicated' error message text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string PredecessorTaskDuplicated {
                get {
                    // Resolves "Task.PredecessorTaskDuplicated", a message with no placeholders.
                    return _GetString("PredecessorTaskDuplicated");
                }
            }

            /// <summary>
            /// The 'Predecessor Task Name:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string PredecessorTaskName {
                get {
                    // Resolves "Task.PredecessorTaskName", default "Predecessor Task Name:".
                    return _GetString("PredecessorTaskName");
                }
            }

            /// <summary>
            /// The 'Predecessor Type:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string PredecessorType {
                get {
                    // Resolves "Task.PredecessorType", default "Predecessor Type:".
                    return _GetString("PredecessorType");
                }
            }

            /// <summary>
            /// Predecessor type description, 'Finish-to-Finish (FF)'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string PredecessorType_FF {
                get {
                    // Resolves "Task.PredecessorType_FF", default "Finish-to-Finish (FF)".
                    return _GetString("PredecessorType_FF");
                }
            }

            /// <summary>
            /// Predecessor type description, 'Finish-to-Start (FS)'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string PredecessorType_FS {
                get {
                    // Resolves "Task.PredecessorType_FS", default "Finish-to-Start (FS)".
                    return _GetString("PredecessorType_FS");
                }
            }

            /// <summary>
            /// Predecessor type description, 'Start-to-Finish (SF)'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string PredecessorType_SF {
                get {
                    // Resolves "Task.PredecessorType_SF", default "Start-to-Finish (SF)".
                    return _GetString("PredecessorType_SF");
                }
            }

            /// <summary>
            /// Predecessor type description, 'Start-to-Start (SS)'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string PredecessorType_SS {
                get {
                    // Resolves "Task.PredecessorType_SS", default "Start-to-Start (SS)".
                    return _GetString("PredecessorType_SS");
                }
            }

            /// <summary>
            /// The 'Resource Name:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ResourceName {
                get {
                    // Resolves "Task.ResourceName", default "Resource Name:", the same text as
                    // Resources.ResourceName under a different key.
                    return _GetString("ResourceName");
                }
            }

            /// <summary>
            /// The 'The specified Resource Name is duplicated' error message text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ResourceNameDuplicated {
                get {
                    // Resolves "Task.ResourceNameDuplicated", a message with no placeholders.
                    return _GetString("ResourceNameDuplicated");
                }
            }

            /// <summary>
            /// The 'Resources' tab title.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Resources {
                get {
                    // Resolves "Task.Resources", default "Resources".
                    return _GetString("Resources");
                }
            }

            /// <summary>
            /// The 'Schedule Mode:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ScheduleMode {
                get {
                    // Resolves "Task.ScheduleMode", default "Schedule mode:"; the summary's
                    // capitalisation differs from the stored text.
                    return _GetString("ScheduleMode");
                }
            }

            /// <summary>
            /// The 'Please select the Task Name for a Predecessor' error message text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string SelectPredecessorTaskName {
                get {
                    // Resolves "Task.SelectPredecessorTaskName", a message with no placeholders.
                    return _GetString("SelectPredecessorTaskName");
                }
            }

            /// <summary>
            /// The 'Please specify the Resource Name' error message text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string SpecifyResourceName {
                get {
                    // Resolves "Task.SpecifyResourceName", default "Please specify the Resource
                    // Name.".
                    return _GetString("SpecifyResourceName");
                }
            }

            /// <summary>
            /// The 'Start > Finish' error message text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string StartGreaterThanFinish {
                get {
                    // Resolves "Task.StartGreaterThanFinish", whose text states the rule: Start
                    // less than or equal to Finish. Equal dates are within the rule, so this
                    // message is meant only for a start strictly after the finish.
                    return _GetString("StartGreaterThanFinish");
                }
            }

            /// <summary>
            /// The 'Styles...' button text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Styles {
                get {
                    // Resolves "Task.Styles", default "Styles...".
                    return _GetString("Styles");
                }
            }

            /// <summary>
            /// The 'Task Calendar:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string TaskCalendar {
                get {
                    // Resolves "Task.TaskCalendar", default "Task Calendar:".
                    return _GetString("TaskCalendar");
                }
            }

            /// <summary>
            /// The 'Task Name:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string TaskName {
                get {
                    // Resolves "Task.TaskName", default "Task Name:".
                    return _GetString("TaskName");
                }
            }

            /// <summary>
            /// The 'Task Information' form title text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Title {
                get {
                    // Resolves "Task.Title", default "Task Information".
                    return _GetString("Title");
                }
            }

            /// <summary>
            /// The '(Undefined)' string.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string UndefinedName {
                get {
                    // Resolves "Task.UndefinedName", default "(Undefined)".
                    return _GetString("UndefinedName");
                }
            }

            /// <summary>
            /// The 'units' word.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Units {
                get {
                    // Resolves "Task.Units", default "(units)" with parentheses, although the
                    // summary shows the bare word.
                    return _GetString("Units");
                }
            }

            /// <summary>
            /// The '&lt;unnamed&gt;' string.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string UnnamedTaskName {
                get {
                    // Resolves "Task.UnnamedTaskName", default "<unnamed>" with literal angle
                    // brackets.
                    return _GetString("UnnamedTaskName");
                }
            }

            /// <summary>
            /// The link tooltip text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string LinkTooltip {
                get {
                    // Resolves "Task.LinkTooltip"; the result has four placeholders, so the caller
                    // must format it with at least four arguments or String.Format throws.
                    return _GetString("LinkTooltip");
                }
            }

            /// <summary>
            /// The 'From:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string LinkFrom {
                get {
                    // Resolves "Task.LinkFrom", default "From:"; Common.From holds "From" without
                    // the colon.
                    return _GetString("LinkFrom");
                }
            }

            /// <summary>
            /// The 'To:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string LinkTo {
                get {
                    // Resolves "Task.LinkTo", default "To:".
                    return _GetString("LinkTo");
                }
            }

            /// <summary>
            /// The 'Type:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string LinkType {
                get {
                    // Resolves "Task.LinkType", whose default is only "Type:".
                    return _GetString("LinkType");
                }
            }

            /// <summary>
            /// The 'Link Information' form title text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string LinkFormTitle {
                get {
                    // Resolves "Task.LinkFormTitle", default "Link Information".
                    return _GetString("LinkFormTitle");
                }
            }

            /// <summary>
            /// The 'Delete' button text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string DeleteLink {
                get {
                    // Resolves "Task.DeleteLink", default "&Delete".
                    return _GetString("DeleteLink");
                }
            }

            /// <summary>
            /// The 'ReflectOnSummary' text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ReflectOnSummary {
                get {
                    // Resolves "Task.ReflectOnSummary", default "Reflect on summary bar".
                    return _GetString("ReflectOnSummary");
                }
            }

            /// <summary>
            /// The 'ReflectOnGroup' text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ReflectOnGroup {
                get {
                    // Resolves "Task.ReflectOnGroup", default "Reflect on group bar".
                    return _GetString("ReflectOnGroup");
                }
            }
        }

        /// <summary>
        /// This class is used to access localized string resources.
        /// </summary>
        public static class TaskProperty {
            /// <summary>
            /// Key-to-default table for the TaskProperty group, whose entries are property names
            /// without colons, as opposed to the colon-ended labels in Task and Common.
            /// </summary>
            static System.Collections.Hashtable _nonstaticStrings;

            /// <summary>
            /// Runs once before TaskProperty is first used; the sixteen keys are distinct, as
            /// Hashtable.Add requires.
            /// </summary>
            static TaskProperty() {
                _nonstaticStrings = new System.Collections.Hashtable();

                _nonstaticStrings.Add("All", "All");
                _nonstaticStrings.Add("Calendar", "Calendar");
                _nonstaticStrings.Add("ConstraintDate", "Constraint Date");
                _nonstaticStrings.Add("ConstraintType", "Constraint Type");
                _nonstaticStrings.Add("Deadline", "Deadline");
                _nonstaticStrings.Add("Duration", "Duration");
                _nonstaticStrings.Add("DurationUnits", "Duration Units");
                _nonstaticStrings.Add("Finish", "Finish");
                _nonstaticStrings.Add("Notes", "Notes");
                _nonstaticStrings.Add("OutlineLevel", "Outline Level");
                _nonstaticStrings.Add("PercentComplete", "% Complete");
                _nonstaticStrings.Add("Predecessors", "Predecessors");
                _nonstaticStrings.Add("ResourceNames", "Resource Names");
                _nonstaticStrings.Add("Start", "Start");
                _nonstaticStrings.Add("TaskMode", "Task Mode");
                _nonstaticStrings.Add("TaskName", "Task Name");
            }

            /// <summary>
            /// Prefixes "TaskProperty." to the key, so Start is looked up as "TaskProperty.Start",
            /// distinct from Common.Start and Timescale's Instant_Start.
            /// </summary>
            static private string _GetString(string key) {
                return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "TaskProperty." + key,
                    (string)_nonstaticStrings[key], UICulture);
            }
            /// <summary>
            /// The inspected property name, All.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string All {
                get {
                    // Resolves "TaskProperty.All", default "All".
                    return _GetString("All");
                }
            }

            /// <summary>
            /// The inspected property name, Calendar.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Calendar {
                get {
                    // Resolves "TaskProperty.Calendar", default "Calendar".
                    return _GetString("Calendar");
                }
            }

            /// <summary>
            /// The inspected property name, Constraint Date.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ConstraintDate {
                get {
                    // Resolves "TaskProperty.ConstraintDate", default "Constraint Date".
                    return _GetString("ConstraintDate");
                }
            }

            /// <summary>
            /// The inspected property name, Constraint Type.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ConstraintType {
                get {
                    // Resolves "TaskProperty.ConstraintType", default "Constraint Type".
                    return _GetString("ConstraintType");
                }
            }

            /// <summary>
            /// The inspected property name, Deadline.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Deadline {
                get {
                    // Resolves "TaskProperty.Deadline", default "Deadline".
                    return _GetString("Deadline");
                }
            }

            /// <summary>
            /// The inspected property name, Duration.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Duration {
                get {
                    // Resolves "TaskProperty.Duration", default "Duration".
                    return _GetString("Duration");
                }
            }

            /// <summary>
            /// The inspected property name, Duration Units.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string DurationUnits {
                get {
                    // Resolves "TaskProperty.DurationUnits", default "Duration Units".
                    return _GetString("DurationUnits");
                }
            }

            /// <summary>
            /// The inspected property name, Finish.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Finish {
                get {
                    // Resolves "TaskProperty.Finish", default "Finish".
                    return _GetString("Finish");
                }
            }

            /// <summary>
            /// The inspected property name, Notes.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Notes {
                get {
                    // Resolves "TaskProperty.Notes", default "Notes".
                    return _GetString("Notes");
                }
            }

            /// <summary>
            /// The inspected property name, Outline Level.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string OutlineLevel {
                get {
                    // Resolves "TaskProperty.OutlineLevel", default "Outline Level".
                    return _GetString("OutlineLevel");
                }
            }

            /// <summary>
            /// The inspected property name, % Complete.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string PercentComplete {
                get {
                    // Resolves "TaskProperty.PercentComplete", default "% Complete" without the
                    // colon that Common.PercentComplete carries.
                    return _GetString("PercentComplete");
                }
            }

            /// <summary>
            /// The inspected property name, Predecessors.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Predecessors {
                get {
                    // Resolves "TaskProperty.Predecessors", default "Predecessors".
                    return _GetString("Predecessors");
                }
            }

            /// <summary>
            /// The inspected property name, Resource Names.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ResourceNames {
                get {
                    // Resolves "TaskProperty.ResourceNames", default "Resource Names".
                    return _GetString("ResourceNames");
                }
            }

            /// <summary>
            /// The inspected property name, Start.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Start {
                get {
                    // Resolves "TaskProperty.Start", default "Start".
                    return _GetString("Start");
                }
            }

            /// <summary>
            /// The inspected property name, Task Mode.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string TaskMode {
                get {
                    // Resolves "TaskProperty.TaskMode", default "Task Mode".
                    return _GetString("TaskMode");
                }
            }

            /// <summary>
            /// The inspected property name, Task Name.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string TaskName {
                get {
                    // Resolves "TaskProperty.TaskName", default "Task Name".
                    return _GetString("TaskName");
                }
            }
        }

        /// <summary>
        /// This class is used to access localized string resources.
        /// </summary>
        public static class Timescale {
            /// <summary>
            /// Key-to-default table for the Timescale group: alignment and label-instant options,
            /// tier names, unit names, colour labels and one warning.
            /// </summary>
            static System.Collections.Hashtable _nonstaticStrings;

            /// <summary>
            /// Runs once before Timescale is first used; prefixes such as Align_, Instant_ and
            /// Units_ keep otherwise equal words like Middle and Instant_Middle apart as keys.
            /// </summary>
            static Timescale() {
                _nonstaticStrings = new System.Collections.Hashtable();

                _nonstaticStrings.Add("Align_Center", "Center");
                _nonstaticStrings.Add("Align_Justify", "Justify");
                _nonstaticStrings.Add("Align_Left", "Left");
                _nonstaticStrings.Add("Align_Right", "Right");
                _nonstaticStrings.Add("Appearance", "Appearance");
                _nonstaticStrings.Add("Bottom", "Bottom");
                _nonstaticStrings.Add("BottomTier", "Bottom Tier");
                _nonstaticStrings.Add("Count", "Count:");
                _nonstaticStrings.Add("Example", "Example:");
                _nonstaticStrings.Add("Format", "Format:");
                _nonstaticStrings.Add("Instant_End", "End");
                _nonstaticStrings.Add("Instant_Middle", "Middle");
                _nonstaticStrings.Add("Instant_OverlappedRange", "Overlapped Range");
                _nonstaticStrings.Add("Instant_Range", "Range");
                _nonstaticStrings.Add("Instant_Start", "Start");
                _nonstaticStrings.Add("LabelAlign", "Label Align:");
                _nonstaticStrings.Add("LabelInstant", "Label Instant:");
                _nonstaticStrings.Add("Middle", "Middle");
                _nonstaticStrings.Add("MiddleTier", "Middle Tier");
                _nonstaticStrings.Add("MinimalCellWidth", "Minimal Cell Width:");
                _nonstaticStrings.Add("NonworkingBrushColor", "Nonworking Time Brush Color:");
                _nonstaticStrings.Add("ShowStartFinish", "Project Start/Finish Line Color:");
                _nonstaticStrings.Add("TaskMarqueeColor", "Task Marquee Color:");
                _nonstaticStrings.Add("Title", "Timescale");
                _nonstaticStrings.Add("TodayLineColor", "Today Line Color:");
                _nonstaticStrings.Add("Top", "Top");
                _nonstaticStrings.Add("TopTier", "Top Tier");
                _nonstaticStrings.Add("Units", "Units:");
                _nonstaticStrings.Add("Units_Days", "Days");
                _nonstaticStrings.Add("Units_HalfYears", "Half-Years");
                _nonstaticStrings.Add("Units_Hours", "Hours");
                _nonstaticStrings.Add("Units_Minutes", "Minutes");
                _nonstaticStrings.Add("Units_Months", "Months");
                _nonstaticStrings.Add("Units_Quarters", "Quarters");
                _nonstaticStrings.Add("Units_ThirdsOfMonths", "Thirds Of Months");
                _nonstaticStrings.Add("Units_Weeks", "Weeks");
                _nonstaticStrings.Add("Units_Years", "Years");
                // Contains a \n so the warning breaks into two lines; the text states the rule
                // that an upper tier must not have less time per tick than a tier below it.
                _nonstaticStrings.Add("UnitSizeMismatch", "Unit size mismatch: An upper tier has less time per tick\nthan one of the tiers below it.");
                _nonstaticStrings.Add("UseFiscalYear", "Use Fiscal Year");
                _nonstaticStrings.Add("VisibleTiers", "Visible Tiers");
            }

            /// <summary>
            /// Prefixes "Timescale." to the key, so Units_Days is looked up as
            /// "Timescale.Units_Days", distinct from Zoom.Units_Days, which reads "Day(s)".
            /// </summary>
            static private string _GetString(string key) {
                return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Timescale." + key,
                    (string)_nonstaticStrings[key], UICulture);
            }
            /// <summary>
            /// The 'Center' radiobutton text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Align_Center {
                get {
                    // Resolves "Timescale.Align_Center", default "Center".
                    return _GetString("Align_Center");
                }
            }

            /// <summary>
            /// The 'Justify' radiobutton text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Align_Justify {
                get {
                    // Resolves "Timescale.Align_Justify", default "Justify".
                    return _GetString("Align_Justify");
                }
            }

            /// <summary>
            /// The 'Left' radiobutton text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Align_Left {
                get {
                    // Resolves "Timescale.Align_Left", default "Left" without the colon
                    // FormatBar.Left carries.
                    return _GetString("Align_Left");
                }
            }

            /// <summary>
            /// The 'Right' radiobutton text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Align_Right {
                get {
                    // Resolves "Timescale.Align_Right", default "Right".
                    return _GetString("Align_Right");
                }
            }

            /// <summary>
            /// The 'Appearance' text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Appearance {
                get {
                    // Resolves "Timescale.Appearance", default "Appearance".
                    return _GetString("Appearance");
                }
            }

            /// <summary>
            /// The 'Bottom' radiobutton text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Bottom {
                get {
                    // Resolves "Timescale.Bottom", default "Bottom"; BottomTier is the longer tier
                    // name.
                    return _GetString("Bottom");
                }
            }

            /// <summary>
            /// The 'Bottom' tier text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string BottomTier {
                get {
                    // Resolves "Timescale.BottomTier", default "Bottom Tier".
                    return _GetString("BottomTier");
                }
            }

            /// <summary>
            /// The 'Count:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Count {
                get {
                    // Resolves "Timescale.Count", default "Count:".
                    return _GetString("Count");
                }
            }

            /// <summary>
            /// The 'Example' sample text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Example {
                get {
                    // Resolves "Timescale.Example", default "Example:".
                    return _GetString("Example");
                }
            }

            /// <summary>
            /// The 'Format:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Format {
                get {
                    // Resolves "Timescale.Format", default "Format:".
                    return _GetString("Format");
                }
            }

            /// <summary>
            /// The 'End' instant text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Instant_End {
                get {
                    // Resolves "Timescale.Instant_End", default "End".
                    return _GetString("Instant_End");
                }
            }

            /// <summary>
            /// The 'Middle' instant text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Instant_Middle {
                get {
                    // Resolves "Timescale.Instant_Middle", default "Middle".
                    return _GetString("Instant_Middle");
                }
            }

            /// <summary>
            /// The 'Overlapped Range' instant text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Instant_OverlappedRange {
                get {
                    // Resolves "Timescale.Instant_OverlappedRange", default "Overlapped Range".
                    return _GetString("Instant_OverlappedRange");
                }
            }

            /// <summary>
            /// The 'Range' instant text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Instant_Range {
                get {
                    // Resolves "Timescale.Instant_Range", default "Range".
                    return _GetString("Instant_Range");
                }
            }

            /// <summary>
            /// The 'Start' instant text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Instant_Start {
                get {
                    // Resolves "Timescale.Instant_Start", default "Start".
                    return _GetString("Instant_Start");
                }
            }

            /// <summary>
            /// The 'Label Align:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string LabelAlign {
                get {
                    // Resolves "Timescale.LabelAlign", default "Label Align:".
                    return _GetString("LabelAlign");
                }
            }

            /// <summary>
            /// The 'Label Instant:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string LabelInstant {
                get {
                    // Resolves "Timescale.LabelInstant", default "Label Instant:".
                    return _GetString("LabelInstant");
                }
            }

            /// <summary>
            /// The 'Middle' radiobutton text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Middle {
                get {
                    // Resolves "Timescale.Middle", default "Middle".
                    return _GetString("Middle");
                }
            }

            /// <summary>
            /// The 'Middle' tier text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string MiddleTier {
                get {
                    // Resolves "Timescale.MiddleTier", default "Middle Tier".
                    return _GetString("MiddleTier");
                }
            }

            /// <summary>
            /// The 'Minimal Cell Width:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string MinimalCellWidth {
                get {
                    // Resolves "Timescale.MinimalCellWidth", default "Minimal Cell Width:".
                    return _GetString("MinimalCellWidth");
                }
            }

            /// <summary>
            /// The 'Nonworking Time Brush Color:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string NonworkingBrushColor {
                get {
                    // Resolves "Timescale.NonworkingBrushColor", default "Nonworking Time Brush
                    // Color:".
                    return _GetString("NonworkingBrushColor");
                }
            }

            /// <summary>
            /// The 'Project Start/Finish Line Color:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ShowStartFinish {
                get {
                    // Resolves "Timescale.ShowStartFinish", whose default is the colour label
                    // "Project Start/Finish Line Color:" even though the key name reads like a
                    // toggle.
                    return _GetString("ShowStartFinish");
                }
            }

            /// <summary>
            /// The 'Task Marquee Color:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string TaskMarqueeColor {
                get {
                    // Resolves "Timescale.TaskMarqueeColor", default "Task Marquee Color:".
                    return _GetString("TaskMarqueeColor");
                }
            }

            /// <summary>
            /// The 'Timescale' form title text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Title {
                get {
                    // Resolves "Timescale.Title", default "Timescale".
                    return _GetString("Title");
                }
            }

            /// <summary>
            /// The 'Today Line Color:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string TodayLineColor {
                get {
                    // Resolves "Timescale.TodayLineColor", default "Today Line Color:".
                    return _GetString("TodayLineColor");
                }
            }

            /// <summary>
            /// The 'Top' text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Top {
                get {
                    // Resolves "Timescale.Top", default "Top".
                    return _GetString("Top");
                }
            }

            /// <summary>
            /// The 'Top' tier text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string TopTier {
                get {
                    // Resolves "Timescale.TopTier", default "Top Tier".
                    return _GetString("TopTier");
                }
            }

            /// <summary>
            /// The 'Units:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Units {
                get {
                    // Resolves "Timescale.Units", default "Units:".
                    return _GetString("Units");
                }
            }

            /// <summary>
            /// The 'Days' units text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Units_Days {
                get {
                    // Resolves "Timescale.Units_Days", default "Days".
                    return _GetString("Units_Days");
                }
            }

            /// <summary>
            /// The 'Half-Years' units text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Units_HalfYears {
                get {
                    // Resolves "Timescale.Units_HalfYears", default "Half-Years" with a hyphen;
                    // Zoom.Units_HalfYears reads "Half Year(s)".
                    return _GetString("Units_HalfYears");
                }
            }

            /// <summary>
            /// The 'Hours' units text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Units_Hours {
                get {
                    // Resolves "Timescale.Units_Hours", default "Hours".
                    return _GetString("Units_Hours");
                }
            }

            /// <summary>
            /// The 'Minutes' units text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Units_Minutes {
                get {
                    // Resolves "Timescale.Units_Minutes", default "Minutes".
                    return _GetString("Units_Minutes");
                }
            }

            /// <summary>
            /// The 'Months' units text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Units_Months {
                get {
                    // Resolves "Timescale.Units_Months", default "Months".
                    return _GetString("Units_Months");
                }
            }

            /// <summary>
            /// The 'Quarters' units text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Units_Quarters {
                get {
                    // Resolves "Timescale.Units_Quarters", default "Quarters".
                    return _GetString("Units_Quarters");
                }
            }

            /// <summary>
            /// The 'Thirds Of Months' units text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Units_ThirdsOfMonths {
                get {
                    // Resolves "Timescale.Units_ThirdsOfMonths", default "Thirds Of Months".
                    return _GetString("Units_ThirdsOfMonths");
                }
            }

            /// <summary>
            /// The 'Weeks' units text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Units_Weeks {
                get {
                    // Resolves "Timescale.Units_Weeks", default "Weeks".
                    return _GetString("Units_Weeks");
                }
            }

            /// <summary>
            /// The 'Years' units text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Units_Years {
                get {
                    // Resolves "Timescale.Units_Years", default "Years".
                    return _GetString("Units_Years");
                }
            }

            /// <summary>
            /// The 'Unit size mismatch' warning text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string UnitSizeMismatch {
                get {
                    // Resolves "Timescale.UnitSizeMismatch", the two-line warning.
                    return _GetString("UnitSizeMismatch");
                }
            }

            /// <summary>
            /// The 'Use Fiscal Year' checkbox text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string UseFiscalYear {
                get {
                    // Resolves "Timescale.UseFiscalYear", default "Use Fiscal Year".
                    return _GetString("UseFiscalYear");
                }
            }

            /// <summary>
            /// The 'Visible Tiers' text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string VisibleTiers {
                get {
                    // Resolves "Timescale.VisibleTiers", default "Visible Tiers".
                    return _GetString("VisibleTiers");
                }
            }
        }

        /// <summary>
        /// This class is used to access localized string resources.
        /// </summary>
        public static class WorkTime {
            /// <summary>
            /// Key-to-default table for the WorkTime group, the change working time dialog:
            /// calendars, work weeks, exceptions, intervals and recurrence range labels.
            /// </summary>
            static System.Collections.Hashtable _nonstaticStrings;

            /// <summary>
            /// Runs once before WorkTime is first used; DefaultCalendar and DefaultWorkWeek share
            /// the text "(Default)" but are separate keys, which Hashtable allows because only keys
            /// must be unique.
            /// </summary>
            static WorkTime() {
                _nonstaticStrings = new System.Collections.Hashtable();

                _nonstaticStrings.Add("AddNewCalendar", "Add New Calendar...");
                _nonstaticStrings.Add("BasedOn", "Based on:");
                _nonstaticStrings.Add("Calendar", "Calendar");
                // Two quoted placeholders: with "Standard" and "Holiday" this reads 'Standard'
                // calendar, 'Holiday' exception. CalendarWorkWeekFormat below follows the same
                // pattern for a work week.
                _nonstaticStrings.Add("CalendarExceptionFormat", "'{0}' calendar, '{1}' exception.");
                _nonstaticStrings.Add("CalendarExceptionTimes", "Calendar Exception Working Times");
                _nonstaticStrings.Add("CalendarItemName", "Calendar Item Name");
                _nonstaticStrings.Add("CalendarWeekTimes", "Calendar Week Working Times");
                _nonstaticStrings.Add("CalendarWorkWeekFormat", "'{0}' calendar, '{1}' work week.");
                _nonstaticStrings.Add("ClickDayNotes", "Click a day to see its working times:");
                _nonstaticStrings.Add("DefaultCalendar", "(Default)");
                _nonstaticStrings.Add("DefaultWorkWeek", "(Default)");
                _nonstaticStrings.Add("EndAfter", "End after:");
                _nonstaticStrings.Add("EndBy", "End by:");
                _nonstaticStrings.Add("ExceptionDefaultName", "Exception {0}");
                _nonstaticStrings.Add("Exceptions", "Exceptions");
                _nonstaticStrings.Add("FinishDate", "Finish date:");
                _nonstaticStrings.Add("ForCalendar", "For calendar:");
                _nonstaticStrings.Add("HonorDefaultExceptions", "Honor default calendar exceptions");
                // Contains a \n that breaks the message onto two lines; the rule it states is
                // start less than or equal to end, so equal times are allowed by the text.
                _nonstaticStrings.Add("IncorrectIntervalError", "Beginning of the time interval must be less than or equal\nto the interval ending time.");
                // Five fixed interval captions, numbered 1 to 5; each number is part of its key
                // and text rather than filled in from a placeholder.
                _nonstaticStrings.Add("Interval1", "Interval 1");
                _nonstaticStrings.Add("Interval2", "Interval 2");
                _nonstaticStrings.Add("Interval3", "Interval 3");
                _nonstaticStrings.Add("Interval4", "Interval 4");
                _nonstaticStrings.Add("Interval5", "Interval 5");
                _nonstaticStrings.Add("ManageCustomCalendars", "Manage Custom Calendars...");
                _nonstaticStrings.Add("Name", "Name:");
                _nonstaticStrings.Add("NonworkingTime", "Nonworking time");
                // "{0:D}" formats a DateTime with the long date pattern of the formatting culture,
                // so the date wording follows that culture rather than the text around it.
                _nonstaticStrings.Add("NonworkingTimesHeader", "{0:D} is nonworking.");
                _nonstaticStrings.Add("NonworkingWeekTimes", "Set days to nonworking time");
                _nonstaticStrings.Add("Occurrences", "occurrence(s)");
                _nonstaticStrings.Add("OverlappedIntervalsError", "Time intervals must not overlap.");
                _nonstaticStrings.Add("RangeOfRecurrence", "Range of Recurrence");
                _nonstaticStrings.Add("RecurrencePattern", "Recurrence Pattern...");
                _nonstaticStrings.Add("SelectCalendarException", "Select a calendar exception:");
                _nonstaticStrings.Add("SelectDays", "Select day(s):");
                _nonstaticStrings.Add("SelectWorkWeek", "Select a work week:");
                _nonstaticStrings.Add("SetWeekWorkingTime", "Set working time for this work week");
                _nonstaticStrings.Add("SetWorkingTimes", "Set working times:");
                _nonstaticStrings.Add("SpecificWeekTimes", "Set days to these specific working times:");
                _nonstaticStrings.Add("SpecificWorkingTimes", "Specific working times");
                _nonstaticStrings.Add("StartDate", "Start date:");
                // "{0:t} - {1:t}" formats two DateTime values with the short time pattern; under
                // the invariant culture 9:00 and 17:30 come out as "09:00 - 17:30".
                _nonstaticStrings.Add("TimeIntervalFormat", "{0:t} - {1:t}");
                _nonstaticStrings.Add("Title", "Change Working Time");
                _nonstaticStrings.Add("UseDefaultWorkingTimes", "Use default working times for these days");
                _nonstaticStrings.Add("WorkingTimesFor", "Working times for {0}:");
                _nonstaticStrings.Add("WorkingTimesHeader", "Working times for {0:D}:");
                _nonstaticStrings.Add("WorkWeekDefaultName", "Work Week {0}");
                _nonstaticStrings.Add("WorkWeeks", "Work Weeks");
            }

            /// <summary>
            /// Prefixes "WorkTime." to the key, so Name is looked up as "WorkTime.Name", distinct
            /// from NewCalendar.Name and Filter.Name.
            /// </summary>
            static private string _GetString(string key) {
                return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "WorkTime." + key,
                    (string)_nonstaticStrings[key], UICulture);
            }
            /// <summary>
            /// The 'Add New Calendar...' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string AddNewCalendar {
                get {
                    // Resolves "WorkTime.AddNewCalendar", default "Add New Calendar...".
                    return _GetString("AddNewCalendar");
                }
            }

            /// <summary>
            /// The 'Based on:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string BasedOn {
                get {
                    // Resolves "WorkTime.BasedOn", default "Based on:".
                    return _GetString("BasedOn");
                }
            }

            /// <summary>
            /// The 'calendar' word.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Calendar {
                get {
                    // Resolves "WorkTime.Calendar", default "Calendar" capitalised, though the
                    // summary shows it in lower case.
                    return _GetString("Calendar");
                }
            }

            /// <summary>
            /// The calendar exception time text format.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string CalendarExceptionFormat {
                get {
                    // Resolves "WorkTime.CalendarExceptionFormat", which needs two arguments.
                    return _GetString("CalendarExceptionFormat");
                }
            }

            /// <summary>
            /// The calendar exception frame title text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string CalendarExceptionTimes {
                get {
                    // Resolves "WorkTime.CalendarExceptionTimes", default "Calendar Exception
                    // Working Times".
                    return _GetString("CalendarExceptionTimes");
                }
            }

            /// <summary>
            /// The 'Calendar Item Name' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string CalendarItemName {
                get {
                    // Resolves "WorkTime.CalendarItemName", default "Calendar Item Name".
                    return _GetString("CalendarItemName");
                }
            }

            /// <summary>
            /// The calendar week time frame title text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string CalendarWeekTimes {
                get {
                    // Resolves "WorkTime.CalendarWeekTimes", default "Calendar Week Working
                    // Times".
                    return _GetString("CalendarWeekTimes");
                }
            }

            /// <summary>
            /// The calendar week time text format.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string CalendarWorkWeekFormat {
                get {
                    // Resolves "WorkTime.CalendarWorkWeekFormat", which needs two arguments: the
                    // calendar and the work week names.
                    return _GetString("CalendarWorkWeekFormat");
                }
            }

            /// <summary>
            /// The 'Click a day to see its working times' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ClickDayNotes {
                get {
                    // Resolves "WorkTime.ClickDayNotes", default "Click a day to see its working
                    // times:".
                    return _GetString("ClickDayNotes");
                }
            }

            /// <summary>
            /// The (Default) calendar.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string DefaultCalendar {
                get {
                    // Resolves "WorkTime.DefaultCalendar", default "(Default)".
                    return _GetString("DefaultCalendar");
                }
            }

            /// <summary>
            /// The default work week in a calendar, '(Default)'.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string DefaultWorkWeek {
                get {
                    // Resolves "WorkTime.DefaultWorkWeek", default "(Default)", looked up
                    // separately from DefaultCalendar.
                    return _GetString("DefaultWorkWeek");
                }
            }

            /// <summary>
            /// The 'End after' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string EndAfter {
                get {
                    // Resolves "WorkTime.EndAfter", default "End after:".
                    return _GetString("EndAfter");
                }
            }

            /// <summary>
            /// The 'End by' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string EndBy {
                get {
                    // Resolves "WorkTime.EndBy", default "End by:".
                    return _GetString("EndBy");
                }
            }

            /// <summary>
            /// The exception name format.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ExceptionDefaultName {
                get {
                    // Resolves "WorkTime.ExceptionDefaultName", default "Exception {0}"; with 1 it
                    // gives "Exception 1".
                    return _GetString("ExceptionDefaultName");
                }
            }

            /// <summary>
            /// The 'Exceptions' frame title text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Exceptions {
                get {
                    // Resolves "WorkTime.Exceptions", default "Exceptions".
                    return _GetString("Exceptions");
                }
            }

            /// <summary>
            /// The 'Finish date:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string FinishDate {
                get {
                    // Resolves "WorkTime.FinishDate", default "Finish date:" with a lower-case d,
                    // unlike Project.FinishDate.
                    return _GetString("FinishDate");
                }
            }

            /// <summary>
            /// The 'For calendar:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ForCalendar {
                get {
                    // Resolves "WorkTime.ForCalendar", default "For calendar:".
                    return _GetString("ForCalendar");
                }
            }

            /// <summary>
            /// The 'Honor default calendar exceptions' checkbox text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string HonorDefaultExceptions {
                get {
                    // Resolves "WorkTime.HonorDefaultExceptions", default "Honor default calendar
                    // exceptions".
                    return _GetString("HonorDefaultExceptions");
                }
            }

            /// <summary>
            /// The 'Incorrect interval' error message text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string IncorrectIntervalError {
                get {
                    // Resolves "WorkTime.IncorrectIntervalError", the two-line interval message.
                    return _GetString("IncorrectIntervalError");
                }
            }

            /// <summary>
            /// The Working Times tab page label.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Interval1 {
                get {
                    // Resolves "WorkTime.Interval1", default "Interval 1".
                    return _GetString("Interval1");
                }
            }

            /// <summary>
            /// The Working Times tab page label.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Interval2 {
                get {
                    // Resolves "WorkTime.Interval2", default "Interval 2".
                    return _GetString("Interval2");
                }
            }

            /// <summary>
            /// The Working Times tab page label.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Interval3 {
                get {
                    // Resolves "WorkTime.Interval3", default "Interval 3".
                    return _GetString("Interval3");
                }
            }

            /// <summary>
            /// The Working Times tab page label.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Interval4 {
                get {
                    // Resolves "WorkTime.Interval4", default "Interval 4".
                    return _GetString("Interval4");
                }
            }

            /// <summary>
            /// The Working Times tab page label.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Interval5 {
                get {
                    // Resolves "WorkTime.Interval5", default "Interval 5".
                    return _GetString("Interval5");
                }
            }

            /// <summary>
            /// The 'Manage Custom Calendars...' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ManageCustomCalendars {
                get {
                    // Resolves "WorkTime.ManageCustomCalendars", default "Manage Custom
                    // Calendars..."; Calendars.Title holds the same words without the periods.
                    return _GetString("ManageCustomCalendars");
                }
            }

            /// <summary>
            /// The 'Name:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Name {
                get {
                    // Resolves "WorkTime.Name", default "Name:".
                    return _GetString("Name");
                }
            }

            /// <summary>
            /// The 'Nonworking time' radiobutton text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string NonworkingTime {
                get {
                    // Resolves "WorkTime.NonworkingTime", default "Nonworking time".
                    return _GetString("NonworkingTime");
                }
            }

            /// <summary>
            /// The text of point 2 for the ChangeWorkingTimes note area.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string NonworkingTimesHeader {
                get {
                    // Resolves "WorkTime.NonworkingTimesHeader", which expects a DateTime for
                    // {0:D}.
                    return _GetString("NonworkingTimesHeader");
                }
            }

            /// <summary>
            /// The 'Nonworking Week Times' radiobutton text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string NonworkingWeekTimes {
                get {
                    // Resolves "WorkTime.NonworkingWeekTimes", default "Set days to nonworking
                    // time".
                    return _GetString("NonworkingWeekTimes");
                }
            }

            /// <summary>
            /// The 'occurrence(s)' text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Occurrences {
                get {
                    // Resolves "WorkTime.Occurrences", default "occurrence(s)" in lower case.
                    return _GetString("Occurrences");
                }
            }

            /// <summary>
            /// The 'Overlapped time intervals' error message text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string OverlappedIntervalsError {
                get {
                    // Resolves "WorkTime.OverlappedIntervalsError", default "Time intervals must
                    // not overlap."
                    return _GetString("OverlappedIntervalsError");
                }
            }

            /// <summary>
            /// The 'Range of Recurrence' frame title text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string RangeOfRecurrence {
                get {
                    // Resolves "WorkTime.RangeOfRecurrence", default "Range of Recurrence".
                    return _GetString("RangeOfRecurrence");
                }
            }

            /// <summary>
            /// The 'Recurrence Pattern...' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string RecurrencePattern {
                get {
                    // Resolves "WorkTime.RecurrencePattern", default "Recurrence Pattern...";
                    // Recurrence.Title holds the same words without the periods.
                    return _GetString("RecurrencePattern");
                }
            }

            /// <summary>
            /// The 'Select a calendar exception:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string SelectCalendarException {
                get {
                    // Resolves "WorkTime.SelectCalendarException", default "Select a calendar
                    // exception:".
                    return _GetString("SelectCalendarException");
                }
            }

            /// <summary>
            /// The 'Select days' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string SelectDays {
                get {
                    // Resolves "WorkTime.SelectDays", default "Select day(s):".
                    return _GetString("SelectDays");
                }
            }

            /// <summary>
            /// The 'Select a work week:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string SelectWorkWeek {
                get {
                    // Resolves "WorkTime.SelectWorkWeek", default "Select a work week:".
                    return _GetString("SelectWorkWeek");
                }
            }

            /// <summary>
            /// The Set working times for a week option text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string SetWeekWorkingTime {
                get {
                    // Resolves "WorkTime.SetWeekWorkingTime", default "Set working time for this
                    // work week".
                    return _GetString("SetWeekWorkingTime");
                }
            }

            /// <summary>
            /// The 'Set working times:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string SetWorkingTimes {
                get {
                    // Resolves "WorkTime.SetWorkingTimes", default "Set working times:".
                    return _GetString("SetWorkingTimes");
                }
            }

            /// <summary>
            /// The 'Specific Week Times' radiobutton text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string SpecificWeekTimes {
                get {
                    // Resolves "WorkTime.SpecificWeekTimes", default "Set days to these specific
                    // working times:".
                    return _GetString("SpecificWeekTimes");
                }
            }

            /// <summary>
            /// The 'Specific working times' radiobutton text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string SpecificWorkingTimes {
                get {
                    // Resolves "WorkTime.SpecificWorkingTimes", default "Specific working times".
                    return _GetString("SpecificWorkingTimes");
                }
            }

            /// <summary>
            /// The 'Start date:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string StartDate {
                get {
                    // Resolves "WorkTime.StartDate", default "Start date:".
                    return _GetString("StartDate");
                }
            }

            /// <summary>
            /// The Time Interval text format.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string TimeIntervalFormat {
                get {
                    // Resolves "WorkTime.TimeIntervalFormat", which expects two DateTime values
                    // for the {0:t} and {1:t} placeholders; a non-DateTime argument such as a
                    // string ignores the t format and is printed as is.
                    return _GetString("TimeIntervalFormat");
                }
            }

            /// <summary>
            /// The 'Change Working Time' form title text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Title {
                get {
                    // Resolves "WorkTime.Title", default "Change Working Time".
                    return _GetString("Title");
                }
            }

            /// <summary>
            /// The 'Use default working times for these days' option text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string UseDefaultWorkingTimes {
                get {
                    // Resolves "WorkTime.UseDefaultWorkingTimes", default "Use default working
                    // times for these days".
                    return _GetString("UseDefaultWorkingTimes");
                }
            }

            /// <summary>
            /// The work week working time form title text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string WorkingTimesFor {
                get {
                    // Resolves "WorkTime.WorkingTimesFor", default "Working times for {0}:";
                    // unlike WorkingTimesHeader, its placeholder has no format specifier, so any
                    // value is written with its default ToString.
                    return _GetString("WorkingTimesFor");
                }
            }

            /// <summary>
            /// The title of point 1 for the ChangeWorkingTimes note area.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string WorkingTimesHeader {
                get {
                    // Resolves "WorkTime.WorkingTimesHeader", which expects a DateTime for {0:D}.
                    return _GetString("WorkingTimesHeader");
                }
            }

            /// <summary>
            /// The work week name format.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string WorkWeekDefaultName {
                get {
                    // Resolves "WorkTime.WorkWeekDefaultName", default "Work Week {0}"; with 2 it
                    // gives "Work Week 2".
                    return _GetString("WorkWeekDefaultName");
                }
            }

            /// <summary>
            /// The 'Work Weeks' frame title text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string WorkWeeks {
                get {
                    // Resolves "WorkTime.WorkWeeks", default "Work Weeks".
                    return _GetString("WorkWeeks");
                }
            }
        }

        /// <summary>
        /// This class is used to access localized string resources.
        /// </summary>
        public static class Zoom {
            /// <summary>
            /// Key-to-default table for the Zoom group, the zoom dialog's options, units and
            /// validation message.
            /// </summary>
            static System.Collections.Hashtable _nonstaticStrings;

            /// <summary>
            /// Runs once before Zoom is first used; the Units_ keys here repeat Timescale's key
            /// names, which is fine because each class has its own table and prefix.
            /// </summary>
            static Zoom() {
                _nonstaticStrings = new System.Collections.Hashtable();

                // Several options carry an access-key ampersand, placed before a digit in "&1
                // week", "&2 weeks" and "&3 months" and inside the word in "1 &month".
                _nonstaticStrings.Add("Custom", "&Custom:");
                // The limits 1 day and 65 years appear only in the message text; this class does
                // not check any value.
                _nonstaticStrings.Add("CustomTimeError", "The custom zoom number is not valid. Type a duration between 1 Day and 65 Years as a positive, whole number.");
                _nonstaticStrings.Add("EntireProject", "&Entire Project");
                _nonstaticStrings.Add("OneMonth", "1 &month");
                _nonstaticStrings.Add("OneWeek", "&1 week");
                _nonstaticStrings.Add("SelectedTask", "&Selected Task");
                _nonstaticStrings.Add("ThreeMonths", "&3 months");
                _nonstaticStrings.Add("Title", "Zoom");
                _nonstaticStrings.Add("TwoWeeks", "&2 weeks");
                _nonstaticStrings.Add("Units_Days", "Day(s)");
                _nonstaticStrings.Add("Units_HalfYears", "Half Year(s)");
                _nonstaticStrings.Add("Units_Months", "Month(s)");
                _nonstaticStrings.Add("Units_Quarters", "Quarter(s)");
                _nonstaticStrings.Add("Units_ThirdsOfMonths", "Thirds of Month(s)");
                _nonstaticStrings.Add("Units_Weeks", "Week(s)");
                _nonstaticStrings.Add("Units_Years", "Year(s)");
                _nonstaticStrings.Add("ZoomTo", "Zoom to");
            }

            /// <summary>
            /// Prefixes "Zoom." to the key, so Title is looked up as "Zoom.Title", distinct from
            /// GanttView.Zoom although both default to "Zoom".
            /// </summary>
            static private string _GetString(string key) {
                return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Zoom." + key,
                    (string)_nonstaticStrings[key], UICulture);
            }
            /// <summary>
            /// The 'Custom:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Custom {
                get {
                    // Resolves "Zoom.Custom", default "&Custom:".
                    return _GetString("Custom");
                }
            }

            /// <summary>
            /// The 'The custom zoom number is not valid' message text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string CustomTimeError {
                get {
                    // Resolves "Zoom.CustomTimeError", the validation message with its stated
                    // range.
                    return _GetString("CustomTimeError");
                }
            }

            /// <summary>
            /// The 'Entire Project' radiobutton text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string EntireProject {
                get {
                    // Resolves "Zoom.EntireProject", default "&Entire Project".
                    return _GetString("EntireProject");
                }
            }

            /// <summary>
            /// The '1 month' radiobutton text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string OneMonth {
                get {
                    // Resolves "Zoom.OneMonth", default "1 &month".
                    return _GetString("OneMonth");
                }
            }

            /// <summary>
            /// The '1 week' radiobutton text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string OneWeek {
                get {
                    // Resolves "Zoom.OneWeek", default "&1 week".
                    return _GetString("OneWeek");
                }
            }

            /// <summary>
            /// The 'Selected Task' radiobutton text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string SelectedTask {
                get {
                    // Resolves "Zoom.SelectedTask", default "&Selected Task".
                    return _GetString("SelectedTask");
                }
            }

            /// <summary>
            /// The '3 months' radiobutton text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ThreeMonths {
                get {
                    // Resolves "Zoom.ThreeMonths", default "&3 months".
                    return _GetString("ThreeMonths");
                }
            }

            /// <summary>
            /// The form title text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Title {
                get {
                    // Resolves "Zoom.Title", default "Zoom".
                    return _GetString("Title");
                }
            }

            /// <summary>
            /// The '2 weeks' radiobutton text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string TwoWeeks {
                get {
                    // Resolves "Zoom.TwoWeeks", default "&2 weeks".
                    return _GetString("TwoWeeks");
                }
            }

            /// <summary>
            /// The 'Day(s)' item text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Units_Days {
                get {
                    // Resolves "Zoom.Units_Days", default "Day(s)".
                    return _GetString("Units_Days");
                }
            }

            /// <summary>
            /// The 'Half Year(s)' item text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Units_HalfYears {
                get {
                    // Resolves "Zoom.Units_HalfYears", default "Half Year(s)".
                    return _GetString("Units_HalfYears");
                }
            }

            /// <summary>
            /// The 'Month(s)' item text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Units_Months {
                get {
                    // Resolves "Zoom.Units_Months", default "Month(s)".
                    return _GetString("Units_Months");
                }
            }

            /// <summary>
            /// The 'Quarter(s)' item text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Units_Quarters {
                get {
                    // Resolves "Zoom.Units_Quarters", default "Quarter(s)".
                    return _GetString("Units_Quarters");
                }
            }

            /// <summary>
            /// The 'Thirds of Month(s)' item text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Units_ThirdsOfMonths {
                get {
                    // Resolves "Zoom.Units_ThirdsOfMonths", default "Thirds of Month(s)".
                    return _GetString("Units_ThirdsOfMonths");
                }
            }

            /// <summary>
            /// The 'Week(s)' item text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Units_Weeks {
                get {
                    // Resolves "Zoom.Units_Weeks", default "Week(s)".
                    return _GetString("Units_Weeks");
                }
            }

            /// <summary>
            /// The 'Year(s)' item text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Units_Years {
                get {
                    // Resolves "Zoom.Units_Years", default "Year(s)".
                    return _GetString("Units_Years");
                }
            }

            /// <summary>
            /// The 'Zoom to' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ZoomTo {
                get {
                    // Resolves "Zoom.ZoomTo", default "Zoom to".
                    return _GetString("ZoomTo");
                }
            }
        }

        /// <summary>
        /// This class is used to access localized string resources.
        /// </summary>
        public static class Print {
            /// <summary>
            /// Key-to-default table for the Print group: alerts, style settings, print options,
            /// exception texts and progress messages, with prefixes Alert_, Style_, Options_,
            /// Exception_ and Progress_ that group related keys.
            /// </summary>
            static System.Collections.Hashtable _nonstaticStrings;

            /// <summary>
            /// Runs once before Print is first used; a duplicate among these many Add calls would
            /// throw during type initialization.
            /// </summary>
            static Print() {
                _nonstaticStrings = new System.Collections.Hashtable();

                _nonstaticStrings.Add("Alert_LoadWinPreviewAssembly", "Couldn't load C1.Win.Preview assembly for printing.");
                _nonstaticStrings.Add("Alert_NoPrintersAreInstalled", "No printers are installed.");
                _nonstaticStrings.Add("Date", "Date:");
                _nonstaticStrings.Add("Printing", "Printing...");
                _nonstaticStrings.Add("Style_Settings", "Style Settings");
                _nonstaticStrings.Add("Style_HeaderFooter", "Header/Footer");
                _nonstaticStrings.Add("Style_Legend", "Legend");
                _nonstaticStrings.Add("Style_View", "View");
                _nonstaticStrings.Add("Style_Header", "Header");
                _nonstaticStrings.Add("Style_Footer", "Footer");
                _nonstaticStrings.Add("Style_Font", "Font...");
                _nonstaticStrings.Add("Style_LegendLabelFont", "Legend Label Font");
                _nonstaticStrings.Add("Style_PrintAllCols", "Print all columns.");
                // Several Style_ entries are sentence fragments meant to sit around a number box:
                // "Print only first" then a count then "columns.", or "Print first" then a count
                // then "columns on all pages.". Translations must work as fragments in that order.
                _nonstaticStrings.Add("Style_PrintOnlyFirst", "Print only first");
                _nonstaticStrings.Add("Style_Columns", "columns.");
                _nonstaticStrings.Add("Style_PrintFirst", "Print first");
                _nonstaticStrings.Add("Style_ColumnsOnAllPages", "columns on all pages.");
                _nonstaticStrings.Add("Style_DefaultStyleName", "Style");
                _nonstaticStrings.Add("Style_PrintColumn", "Print column");
                // "Width: " keeps a trailing space so that a following value does not run into the
                // colon; "inch." is a separate fragment.
                _nonstaticStrings.Add("Style_Width", "Width: ");
                _nonstaticStrings.Add("Style_Inch", "inch.");
                _nonstaticStrings.Add("Style_InsertPageNo", "Insert page field");
                _nonstaticStrings.Add("Style_InsertPageCount", "Insert number of page field");
                _nonstaticStrings.Add("Style_InsertDate", "Insert date printed field");
                _nonstaticStrings.Add("Style_InsertTime", "Insert time printed field");
                _nonstaticStrings.Add("Style_Scaling", "Scaling");
                _nonstaticStrings.Add("Style_AdjustTo", "Adjust to:");
                _nonstaticStrings.Add("Style_FitToPage", "Fit to page:");
                _nonstaticStrings.Add("Style_FitHorizontal", "horizontal");
                // The key is spelled Style_FitVertial, and the matching property uses the same
                // spelling, so the lookup succeeds; changing one without the other would make the
                // default text null.
                _nonstaticStrings.Add("Style_FitVertial", "vertical");
                _nonstaticStrings.Add("Style_FitFill", "fill");
                _nonstaticStrings.Add("Style_NormalSize", "normal size.");
                _nonstaticStrings.Add("Options_Print", "Print");
                _nonstaticStrings.Add("Options_PrintStyle", "Print style");
                _nonstaticStrings.Add("Options_Settings", "&Settings...");
                _nonstaticStrings.Add("Options_PrintRange", "Print &range");
                _nonstaticStrings.Add("Options_Start", "Start:");
                _nonstaticStrings.Add("Options_End", "End:");
                _nonstaticStrings.Add("Options_Preview", "&Preview...");
                _nonstaticStrings.Add("Options_PrintEntireProject", "Print entire project");
                _nonstaticStrings.Add("Options_PrintSpecificDates", "Print specific dates");
                _nonstaticStrings.Add("Options_DateRangeInvalid", "The end date you entered occurs before the start date.");
                _nonstaticStrings.Add("Options_General", "General");
                _nonstaticStrings.Add("Options_LegendEveryPages", "Legend Every Pages");
                _nonstaticStrings.Add("Options_LegendLastPage", "Legend Last Page");
                _nonstaticStrings.Add("Options_Custom", "Custom");
                _nonstaticStrings.Add("Options_LoadCustomStyle", "Load Custom Style...");
                _nonstaticStrings.Add("Options_LoadCustomStyleAlert", "Please load the custom style.");
                _nonstaticStrings.Add("Options_PageSetup", "Page Setup");
                _nonstaticStrings.Add("Exception_StyleSourceIsNullOrEmpty", "The StyleSource is null or empty, it must be specified.");
                // {1} appears twice, so the one argument in that position is written in both
                // places: with "2020-01-01" and "StartDate" the text names StartDate twice.
                // MinDate and MaxDate are literal words in the text, not placeholders.
                _nonstaticStrings.Add("Exception_StartDateEndDateInvalid", "Value of '{0}' is not valid for {1}. {1} should be between 'MinDate' and 'MaxDate', exclusively.");
                _nonstaticStrings.Add("Progress_ProcessingDocument", "Processing Document");
                _nonstaticStrings.Add("Progress_Initializing", "Initializing...");
                _nonstaticStrings.Add("Page", "Page");
                _nonstaticStrings.Add("PrintPreview", "Print Preview");
            }

            /// <summary>
            /// Prefixes "Print." to the key, so Options_Print is looked up as
            /// "Print.Options_Print".
            /// </summary>
            static private string _GetString(string key) {
                return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Print." + key,
                    (string)_nonstaticStrings[key], UICulture);
            }
            /// <summary>
            /// The 'Date:' Label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Date {
                get {
                    // Resolves "Print.Date", default "Date:".
                    return _GetString("Date");
                }
            }

            /// <summary>
            /// The 'Printing...' message text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Printing {
                get {
                    // Resolves "Print.Printing", default "Printing...".
                    return _GetString("Printing");
                }
            }

            /// <summary>
            /// The 'Style Settings' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Style_Settings {
                get {
                    // Resolves "Print.Style_Settings", default "Style Settings".
                    return _GetString("Style_Settings");
                }
            }

            /// <summary>
            /// The 'Header Footer' form title text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Style_HeaderFooter {
                get {
                    // Resolves "Print.Style_HeaderFooter", default "Header/Footer".
                    return _GetString("Style_HeaderFooter");
                }
            }

            /// <summary>
            /// The 'Legend' form title text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Style_Legend {
                get {
                    // Resolves "Print.Style_Legend", default "Legend".
                    return _GetString("Style_Legend");
                }
            }

            /// <summary>
            /// The 'View' form title text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Style_View {
                get {
                    // Resolves "Print.Style_View", default "View".
                    return _GetString("Style_View");
                }
            }

            /// <summary>
            /// The 'Header' tab text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Style_Header {
                get {
                    // Resolves "Print.Style_Header", default "Header".
                    return _GetString("Style_Header");
                }
            }

            /// <summary>
            /// The 'Footer' tab text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Style_Footer {
                get {
                    // Resolves "Print.Style_Footer", default "Footer".
                    return _GetString("Style_Footer");
                }
            }

            /// <summary>
            /// The 'Font...' button text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Style_Font {
                get {
                    // Resolves "Print.Style_Font", default "Font...".
                    return _GetString("Style_Font");
                }
            }

            /// <summary>
            /// The 'Legend Label Font...' button text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Style_LegendLabelFont {
                get {
                    // Resolves "Print.Style_LegendLabelFont", default "Legend Label Font" without
                    // the periods the summary shows.
                    return _GetString("Style_LegendLabelFont");
                }
            }

            /// <summary>
            /// The 'Print all columns' radiobutton text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Style_PrintAllCols {
                get {
                    // Resolves "Print.Style_PrintAllCols", default "Print all columns." with a
                    // period.
                    return _GetString("Style_PrintAllCols");
                }
            }

            /// <summary>
            /// The 'Print only first' radiobutton text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Style_PrintOnlyFirst {
                get {
                    // Resolves "Print.Style_PrintOnlyFirst", the fragment before the column count.
                    return _GetString("Style_PrintOnlyFirst");
                }
            }

            /// <summary>
            /// The 'columns' text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Style_Columns {
                get {
                    // Resolves "Print.Style_Columns", the fragment "columns." after the column
                    // count.
                    return _GetString("Style_Columns");
                }
            }

            /// <summary>
            /// The 'Print first' radiobutton text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Style_PrintFirst {
                get {
                    // Resolves "Print.Style_PrintFirst", the fragment before a count that ends
                    // with "columns on all pages.".
                    return _GetString("Style_PrintFirst");
                }
            }

            /// <summary>
            /// Default print style name.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Style_DefaultStyleName {
                get {
                    // Resolves "Print.Style_DefaultStyleName", default "Style".
                    return _GetString("Style_DefaultStyleName");
                }
            }

            /// <summary>
            /// The 'columns on all pages' text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Style_ColumnsOnAllPages {
                get {
                    // Resolves "Print.Style_ColumnsOnAllPages", default "columns on all pages.".
                    return _GetString("Style_ColumnsOnAllPages");
                }
            }

            /// <summary>
            /// The 'Print column' text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Style_PrintColumn {
                get {
                    // Resolves "Print.Style_PrintColumn", default "Print column".
                    return _GetString("Style_PrintColumn");
                }
            }

            /// <summary>
            /// The 'Width:' text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Style_Width {
                get {
                    // Resolves "Print.Style_Width", default "Width: " including the trailing
                    // space.
                    return _GetString("Style_Width");
                }
            }

            /// <summary>
            /// The 'Insert page field' text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Style_InsertPageNo {
                get {
                    // Resolves "Print.Style_InsertPageNo", default "Insert page field".
                    return _GetString("Style_InsertPageNo");
                }
            }

            /// <summary>
            /// The 'Insert number of page field' text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Style_InsertPageCount {
                get {
                    // Resolves "Print.Style_InsertPageCount", default "Insert number of page
                    // field".
                    return _GetString("Style_InsertPageCount");
                }
            }

            /// <summary>
            /// The 'Insert date printed field' text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Style_InsertDate {
                get {
                    // Resolves "Print.Style_InsertDate", default "Insert date printed field".
                    return _GetString("Style_InsertDate");
                }
            }

            /// <summary>
            /// The 'Insert time printed field' text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Style_InsertTime {
                get {
                    // Resolves "Print.Style_InsertTime", default "Insert time printed field".
                    return _GetString("Style_InsertTime");
                }
            }

            /// <summary>
            /// The 'inch.' text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Style_Inch {
                get {
                    // Resolves "Print.Style_Inch", default "inch.".
                    return _GetString("Style_Inch");
                }
            }

            /// <summary>
            /// The 'Print' form title text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Options_Print {
                get {
                    // Resolves "Print.Options_Print", default "Print".
                    return _GetString("Options_Print");
                }
            }

            /// <summary>
            /// The 'Print style' group text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Options_PrintStyle {
                get {
                    // Resolves "Print.Options_PrintStyle", default "Print style".
                    return _GetString("Options_PrintStyle");
                }
            }

            /// <summary>
            /// The '&amp;Settings...' button text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Options_Settings {
                get {
                    // Resolves "Print.Options_Settings", default "&Settings..." with an access-key
                    // ampersand.
                    return _GetString("Options_Settings");
                }
            }

            /// <summary>
            /// The 'Print range' group text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Options_PrintRange {
                get {
                    // Resolves "Print.Options_PrintRange", default "Print &range" with the
                    // ampersand before the r.
                    return _GetString("Options_PrintRange");
                }
            }

            /// <summary>
            /// The 'Start:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Options_Start {
                get {
                    // Resolves "Print.Options_Start", default "Start:".
                    return _GetString("Options_Start");
                }
            }

            /// <summary>
            /// The 'End:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Options_End {
                get {
                    // Resolves "Print.Options_End", default "End:".
                    return _GetString("Options_End");
                }
            }

            /// <summary>
            /// The '&amp;Preview...' button text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Options_Preview {
                get {
                    // Resolves "Print.Options_Preview", default "&Preview...".
                    return _GetString("Options_Preview");
                }
            }

            /// <summary>
            /// The 'Print entire project' radiobutton text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Options_PrintEntireProject {
                get {
                    // Resolves "Print.Options_PrintEntireProject", default "Print entire project".
                    return _GetString("Options_PrintEntireProject");
                }
            }

            /// <summary>
            /// The 'Print specific dates' radiobutton text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Options_PrintSpecificDates {
                get {
                    // Resolves "Print.Options_PrintSpecificDates", default "Print specific dates".
                    return _GetString("Options_PrintSpecificDates");
                }
            }

            /// <summary>
            /// The 'The end date you entered occurs before the start date.' message text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Options_DateRangeInvalid {
                get {
                    // Resolves "Print.Options_DateRangeInvalid", the message for an end date
                    // before the start date.
                    return _GetString("Options_DateRangeInvalid");
                }
            }

            /// <summary>
            /// The 'General' tab text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Options_General {
                get {
                    // Resolves "Print.Options_General", default "General".
                    return _GetString("Options_General");
                }
            }

            /// <summary>
            /// The 'Legend Every Pages' text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Options_LegendEveryPages {
                get {
                    // Resolves "Print.Options_LegendEveryPages", default "Legend Every Pages".
                    return _GetString("Options_LegendEveryPages");
                }
            }

            /// <summary>
            /// The 'Legend Last Page' text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Options_LegendLastPage {
                get {
                    // Resolves "Print.Options_LegendLastPage", default "Legend Last Page".
                    return _GetString("Options_LegendLastPage");
                }
            }

            /// <summary>
            /// The 'Custom' tab text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Options_Custom {
                get {
                    // Resolves "Print.Options_Custom", default "Custom".
                    return _GetString("Options_Custom");
                }
            }

            /// <summary>
            /// The 'Load Custom Style...' button text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Options_LoadCustomStyle {
                get {
                    // Resolves "Print.Options_LoadCustomStyle", default "Load Custom Style...".
                    return _GetString("Options_LoadCustomStyle");
                }
            }

            /// <summary>
            /// The 'Please load the custom style.' message text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Options_LoadCustomStyleAlert {
                get {
                    // Resolves "Print.Options_LoadCustomStyleAlert", default "Please load the
                    // custom style.".
                    return _GetString("Options_LoadCustomStyleAlert");
                }
            }

            /// <summary>
            /// The 'Page Setup' button text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Options_PageSetup {
                get {
                    // Resolves "Print.Options_PageSetup", default "Page Setup".
                    return _GetString("Options_PageSetup");
                }
            }

            /// <summary>
            /// The 'Couldn't load C1.Win.Preview assembly for printing.' alert text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Alert_LoadWinPreviewAssembly {
                get {
                    // Resolves "Print.Alert_LoadWinPreviewAssembly", whose text names the
                    // C1.Win.Preview assembly literally.
                    return _GetString("Alert_LoadWinPreviewAssembly");
                }
            }

            /// <summary>
            /// The 'No printers are installed.' message text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Alert_NoPrintersAreInstalled {
                get {
                    // Resolves "Print.Alert_NoPrintersAreInstalled", default "No printers are
                    // installed.".
                    return _GetString("Alert_NoPrintersAreInstalled");
                }
            }

            /// <summary>
            /// The 'The StyleSource is null or empty, it must be specified.' exception text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Exception_StyleSourceIsNullOrEmpty {
                get {
                    // Resolves "Print.Exception_StyleSourceIsNullOrEmpty", a message with no
                    // placeholders.
                    return _GetString("Exception_StyleSourceIsNullOrEmpty");
                }
            }

            /// <summary>
            /// The 'Value '{0}' is not valid for {1}. {1} should be between MinDate and MaxDate, exclusively.' exception text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Exception_StartDateEndDateInvalid {
                get {
                    // Resolves "Print.Exception_StartDateEndDateInvalid", which needs two
                    // arguments; {1} is used twice.
                    return _GetString("Exception_StartDateEndDateInvalid");
                }
            }

            /// <summary>
            /// The 'Progress dialog title' message text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Progress_ProcessingDocument {
                get {
                    // Resolves "Print.Progress_ProcessingDocument", default "Processing Document".
                    return _GetString("Progress_ProcessingDocument");
                }
            }

            /// <summary>
            /// The 'Progress dialog message' message text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Progress_Initializing {
                get {
                    // Resolves "Print.Progress_Initializing", default "Initializing...".
                    return _GetString("Progress_Initializing");
                }
            }

            /// <summary>
            /// The 'Page' Preview ProgressDialog Message text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Page {
                get {
                    // Resolves "Print.Page", default "Page".
                    return _GetString("Page");
                }
            }

            /// <summary>
            /// The 'Print Preview' Preview page title text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string PrintPreview {
                get {
                    // Resolves "Print.PrintPreview", default "Print Preview".
                    return _GetString("PrintPreview");
                }
            }

            /// <summary>
            /// The 'Scaling' group text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Style_Scaling {
                get {
                    // Resolves "Print.Style_Scaling", default "Scaling".
                    return _GetString("Style_Scaling");
                }
            }

            /// <summary>
            /// The 'Adjust to:' radiobutton text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Style_AdjustTo {
                get {
                    // Resolves "Print.Style_AdjustTo", default "Adjust to:".
                    return _GetString("Style_AdjustTo");
                }
            }

            /// <summary>
            /// The 'Fit to page:' radiobutton text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Style_FitToPage {
                get {
                    // Resolves "Print.Style_FitToPage", default "Fit to page:".
                    return _GetString("Style_FitToPage");
                }
            }

            /// <summary>
            /// The 'horizontal' fit option text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Style_FitHorizontal {
                get {
                    // Resolves "Print.Style_FitHorizontal", default "horizontal" in lower case.
                    return _GetString("Style_FitHorizontal");
                }
            }

            /// <summary>
            /// The 'vertical' fit option text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Style_FitVertial {
                get {
                    // The literal "Style_FitVertial" matches the table key exactly, so the default
                    // "vertical" is found.
                    return _GetString("Style_FitVertial");
                }
            }

            /// <summary>
            /// The 'fill' fit option text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Style_FitFill {
                get {
                    // Resolves "Print.Style_FitFill", default "fill".
                    return _GetString("Style_FitFill");
                }
            }

            /// <summary>
            /// The 'normal size.' text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Style_NormalSize {
                get {
                    // Resolves "Print.Style_NormalSize", default "normal size." with a trailing
                    // period.
                    return _GetString("Style_NormalSize");
                }
            }
        }

        /// <summary>
        /// This class is used to access localized string resources.
        /// </summary>
        public static class Group {
            /// <summary>
            /// Key-to-default table for the Group group: the group dialog labels, group-name
            /// prefixes and status labels.
            /// </summary>
            static System.Collections.Hashtable _nonstaticStrings;

            /// <summary>
            /// Runs once before Group is first used; a repeated key would throw during type
            /// initialization.
            /// </summary>
            static Group() {
                _nonstaticStrings = new System.Collections.Hashtable();

                _nonstaticStrings.Add("CustomField", "Custom Field");
                _nonstaticStrings.Add("MaintainHierarchy", "Maintain Hierarchy");
                _nonstaticStrings.Add("Title_Group", "Group");
                _nonstaticStrings.Add("GroupType", "Group Type");
                _nonstaticStrings.Add("FieldName", "Field Name");
                _nonstaticStrings.Add("Order", "Order");
                _nonstaticStrings.Add("GroupBy", "Group By");
                // The *GroupName entries end in ": " so that a value can be appended directly:
                // "Task Mode: " followed by "Manual" reads "Task Mode: Manual".
                _nonstaticStrings.Add("TaskModeGroupName", "Task Mode: ");
                _nonstaticStrings.Add("PercentCompleteGroupName", "% Complete: ");
                _nonstaticStrings.Add("ConstraintTypeGroupName", "Constraint Type: ");
                _nonstaticStrings.Add("NoValue", "No Value");
                _nonstaticStrings.Add("DurationGroupName", "Duration: ");
                // Day and Days begin with a space so that they follow a number: 1 + " day" and 3 +
                // " days" give "1 day" and "3 days". Which one applies is up to the caller; this
                // class only stores both.
                _nonstaticStrings.Add("Day", " day");
                _nonstaticStrings.Add("Days", " days");
                _nonstaticStrings.Add("MilestoneGroupName", "Milestone: ");
                _nonstaticStrings.Add("ResourceGroupName", "Resource: ");
                _nonstaticStrings.Add("StatusGroupName", "Status: ");
                _nonstaticStrings.Add("OnSchedule", "On Schedule");
                _nonstaticStrings.Add("Complete", "Complete");
                _nonstaticStrings.Add("Late", "Late");
                _nonstaticStrings.Add("FutureTask", "Future Task");
            }

            /// <summary>
            /// Prefixes "Group." to the key, so GroupBy is looked up as "Group.GroupBy", distinct
            /// from "GanttView.GroupBy".
            /// </summary>
            static private string _GetString(string key) {
                return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Group." + key,
                    (string)_nonstaticStrings[key], UICulture);
            }
            /// <summary>
            /// The 'Custom Field' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string CustomField {
                get {
                    // Resolves "Group.CustomField", default "Custom Field".
                    return _GetString("CustomField");
                }
            }

            /// <summary>
            /// The 'Group Type' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string GroupType {
                get {
                    // Resolves "Group.GroupType", default "Group Type".
                    return _GetString("GroupType");
                }
            }

            /// <summary>
            /// The 'Maintain Hierarchy' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string MaintainHierarchy {
                get {
                    // Resolves "Group.MaintainHierarchy", default "Maintain Hierarchy".
                    return _GetString("MaintainHierarchy");
                }
            }

            /// <summary>
            /// The 'Group' form title text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Title_Group {
                get {
                    // Resolves "Group.Title_Group", default "Group".
                    return _GetString("Title_Group");
                }
            }

            /// <summary>
            /// The 'Field Name' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string FieldName {
                get {
                    // Resolves "Group.FieldName", default "Field Name".
                    return _GetString("FieldName");
                }
            }

            /// <summary>
            /// The 'Order' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Order {
                get {
                    // Resolves "Group.Order", default "Order".
                    return _GetString("Order");
                }
            }

            /// <summary>
            /// The 'Group By' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string GroupBy {
                get {
                    // Resolves "Group.GroupBy", default "Group By".
                    return _GetString("GroupBy");
                }
            }

            /// <summary>
            /// The 'Task Mode' group name.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string TaskModeGroupName {
                get {
                    // Resolves "Group.TaskModeGroupName", default "Task Mode: " with a trailing
                    // space.
                    return _GetString("TaskModeGroupName");
                }
            }

            /// <summary>
            /// The '% Complete' group name.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string PercentCompleteGroupName {
                get {
                    // Resolves "Group.PercentCompleteGroupName", default "% Complete: " with a
                    // trailing space.
                    return _GetString("PercentCompleteGroupName");
                }
            }

            /// <summary>
            /// The 'Constraint Type' group name.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ConstraintTypeGroupName {
                get {
                    // Resolves "Group.ConstraintTypeGroupName", default "Constraint Type: " with a
                    // trailing space.
                    return _GetString("ConstraintTypeGroupName");
                }
            }

            /// <summary>
            /// The 'No Value' group label.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string NoValue {
                get {
                    // Resolves "Group.NoValue", default "No Value".
                    return _GetString("NoValue");
                }
            }

            /// <summary>
            /// The 'Duration' group name.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string DurationGroupName {
                get {
                    // Resolves "Group.DurationGroupName", default "Duration: " with a trailing
                    // space.
                    return _GetString("DurationGroupName");
                }
            }

            /// <summary>
            /// The 'Days' label.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Days {
                get {
                    // Resolves "Group.Days", default " days" with a leading space.
                    return _GetString("Days");
                }
            }

            /// <summary>
            /// The 'Day' label.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Day {
                get {
                    // Resolves "Group.Day", default " day" with a leading space.
                    return _GetString("Day");
                }
            }

            /// <summary>
            /// The 'Milestone' Group name.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string MilestoneGroupName {
                get {
                    // Resolves "Group.MilestoneGroupName", default "Milestone: " with a trailing
                    // space.
                    return _GetString("MilestoneGroupName");
                }
            }

            /// <summary>
            /// The 'Resource' group name.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ResourceGroupName {
                get {
                    // Resolves "Group.ResourceGroupName", default "Resource: " with a trailing
                    // space.
                    return _GetString("ResourceGroupName");
                }
            }

            /// <summary>
            /// The 'Status' group name.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string StatusGroupName {
                get {
                    // Resolves "Group.StatusGroupName", default "Status: " with a trailing space.
                    return _GetString("StatusGroupName");
                }
            }

            /// <summary>
            /// The 'On Schedule' group label.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string OnSchedule {
                get {
                    // Resolves "Group.OnSchedule", default "On Schedule".
                    return _GetString("OnSchedule");
                }
            }

            /// <summary>
            /// The 'Complete' group label.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Complete {
                get {
                    // Resolves "Group.Complete", default "Complete" without the colon that
                    // Common.Complete carries.
                    return _GetString("Complete");
                }
            }

            /// <summary>
            /// The 'Late' group label.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Late {
                get {
                    // Resolves "Group.Late", default "Late".
                    return _GetString("Late");
                }
            }

            /// <summary>
            /// The 'Future Task' group label.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string FutureTask {
                get {
                    // Resolves "Group.FutureTask", default "Future Task".
                    return _GetString("FutureTask");
                }
            }
        }

        /// <summary>
        /// This class is used to access localized string resources.
        /// </summary>
        public static class Filter {
            /// <summary>
            /// Key-to-default table for the Filter group: filter dialog labels, test operator
            /// names, filter field names, duration units and validation messages.
            /// </summary>
            static System.Collections.Hashtable _nonstaticStrings;

            /// <summary>
            /// Declared above the static constructor, but C# still runs the static constructor
            /// before the first access, so the table is filled before this method reads it. Keys
            /// gain the "Filter." prefix, so And becomes "Filter.And", distinct from
            /// "Recurrence.And".
            /// </summary>
            static string _GetString(string key) {
                return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Filter." + key,
                    (string)_nonstaticStrings[key], UICulture);
            }

            /// <summary>
            /// Runs once before Filter is first used; a duplicate key among these Add calls would
            /// throw during type initialization.
            /// </summary>
            static Filter() {
                _nonstaticStrings = new System.Collections.Hashtable();

                _nonstaticStrings.Add("AndBefore", "And before:");
                _nonstaticStrings.Add("AndOr", "And/Or");
                _nonstaticStrings.Add("And", "And");
                _nonstaticStrings.Add("Clear", "Clear");
                _nonstaticStrings.Add("Contains", "Contains");
                _nonstaticStrings.Add("ContainsExactly", "Contains Exactly");
                // "Filter " ends in a space so that a number can follow directly: with 2 appended
                // it reads "Filter 2".
                _nonstaticStrings.Add("DefaultFilterName", "Filter ");
                _nonstaticStrings.Add("Delete", "Delete");
                _nonstaticStrings.Add("DoesNotContain", "Does Not Contain");
                _nonstaticStrings.Add("DoesNotEqual", "Does Not Equal");
                _nonstaticStrings.Add("DurationUnits_Days", "Days");
                _nonstaticStrings.Add("DurationUnits_Hours", "Hours");
                _nonstaticStrings.Add("DurationUnits_Minutes", "Minutes");
                _nonstaticStrings.Add("DurationUnits_Months", "Months");
                _nonstaticStrings.Add("DurationUnits_Weeks", "Weeks");
                _nonstaticStrings.Add("Edit", "Edit...");
                _nonstaticStrings.Add("Equal", "Equals");
                _nonstaticStrings.Add("FieldName", "Field Name");
                _nonstaticStrings.Add("FilterBy", "Filter By");
                // One placeholder for the existing filter's name: with "Late" it asks "The filter
                // Late already exists. Do you want to overwrite it?"
                _nonstaticStrings.Add("FilterOverwrite", "The filter {0} already exists. Do you want to overwrite it?");
                _nonstaticStrings.Add("FilterField_None", "None");
                _nonstaticStrings.Add("FilterField_ConstraintDate", "Constraint Date");
                _nonstaticStrings.Add("FilterField_ConstraintType", "Constraint Type");
                _nonstaticStrings.Add("FilterField_Deadline", "Deadline");
                _nonstaticStrings.Add("FilterField_Duration", "Duration");
                _nonstaticStrings.Add("FilterField_DurationOnly", "Duration Only");
                _nonstaticStrings.Add("FilterField_DurationUnits", "Duration Units");
                _nonstaticStrings.Add("FilterField_Finish", "Finish");
                _nonstaticStrings.Add("FilterField_Milestones", "Milestones");
                _nonstaticStrings.Add("FilterField_Mode", "Mode");
                _nonstaticStrings.Add("FilterField_Name", "Name");
                _nonstaticStrings.Add("FilterField_Notes", "Notes");
                _nonstaticStrings.Add("FilterField_OutlineLevel", "Outline Level");
                _nonstaticStrings.Add("FilterField_PercentComplete", "% Complete");
                _nonstaticStrings.Add("FilterField_ResourceNames", "Resource Names");
                _nonstaticStrings.Add("FilterField_Start", "Start");
                _nonstaticStrings.Add("FilterField_Summary", "Summary");
                _nonstaticStrings.Add("Filters", "Filters:");
                _nonstaticStrings.Add("IsGreaterThan", "Is Greater Than");
                _nonstaticStrings.Add("IsGreaterThanOrEqualTo", "Is Greater Than Or Equal To");
                _nonstaticStrings.Add("IsLessThan", "Is Less Than");
                _nonstaticStrings.Add("IsLessThanOrEqualTo", "Is Less Than Or Equal To");
                _nonstaticStrings.Add("IsNotWithin", "Is Not Within");
                _nonstaticStrings.Add("IsWithin", "Is Within");
                _nonstaticStrings.Add("Msg_EmptyFilterName", "The filter name must be a non-empty string.");
                // Contains a \n, so the second sentence, which lists the three parts a valid
                // condition needs, appears on its own line.
                _nonstaticStrings.Add("Msg_InvalidCondition", "This is not a valid condition.\nA valid condition must have Field Name, Test Operator, Value(s)");
                _nonstaticStrings.Add("Msg_NoConditionExist", "At least one condition row must be defined.");
                _nonstaticStrings.Add("Name", "Name:");
                _nonstaticStrings.Add("New", "New...");
                _nonstaticStrings.Add("Or", "Or");
                _nonstaticStrings.Add("ShowTasksAfter", "Show tasks that start or finish after:");
                _nonstaticStrings.Add("ShowTasksUsing", "Show tasks using:");
                _nonstaticStrings.Add("Test", "Test");
                _nonstaticStrings.Add("Title_AdvancedFilter", "Advanced Filter");
                _nonstaticStrings.Add("Title_DateRangeFilter", "Date Range Filter");
                _nonstaticStrings.Add("Title_MoreFilters", "More Filters");
                _nonstaticStrings.Add("Title_UsingResource", "Using Resource");
                _nonstaticStrings.Add("Values", "Value(s)");
            }
            /// <summary>
            /// The 'And before:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string AndBefore {
                // Resolves "Filter.AndBefore", default "And before:".
                get {
                    return _GetString("AndBefore");
                }
            }

            /// <summary>
            /// The 'And' link operator name.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string And {
                get {
                    // Resolves "Filter.And", default "And", capitalised unlike Recurrence.And.
                    return _GetString("And");
                }
            }

            /// <summary>
            /// The 'And/Or' radiobutton text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string AndOr {
                get {
                    // Resolves "Filter.AndOr", default "And/Or".
                    return _GetString("AndOr");
                }
            }

            /// <summary>
            /// The 'Clear' button text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Clear {
                get {
                    // Resolves "Filter.Clear", default "Clear".
                    return _GetString("Clear");
                }
            }

            /// <summary>
            /// The 'Contains' test operator.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Contains {
                get {
                    // Resolves "Filter.Contains", default "Contains".
                    return _GetString("Contains");
                }
            }

            /// <summary>
            /// The 'Contains Exactly' test operator.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ContainsExactly {
                get {
                    // Resolves "Filter.ContainsExactly", default "Contains Exactly".
                    return _GetString("ContainsExactly");
                }
            }

            /// <summary>
            /// The default filter name prefix.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string DefaultFilterName {
                get {
                    // Resolves "Filter.DefaultFilterName", default "Filter " with its trailing
                    // space.
                    return _GetString("DefaultFilterName");
                }
            }

            /// <summary>
            /// The 'Delete' button text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Delete {
                get {
                    // Resolves "Filter.Delete", default "Delete".
                    return _GetString("Delete");
                }
            }

            /// <summary>
            /// The 'Does Not Contain' test operator.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string DoesNotContain {
                get {
                    // Resolves "Filter.DoesNotContain", default "Does Not Contain".
                    return _GetString("DoesNotContain");
                }
            }

            /// <summary>
            /// The 'Does Not Equal' test operator.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string DoesNotEqual {
                get {
                    // Resolves "Filter.DoesNotEqual", default "Does Not Equal".
                    return _GetString("DoesNotEqual");
                }
            }

            /// <summary>
            /// The 'Days' duration unit.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string DurationUnits_Days {
                get {
                    // Resolves "Filter.DurationUnits_Days", default "Days".
                    return _GetString("DurationUnits_Days");
                }
            }

            /// <summary>
            /// The 'Hours' duration unit.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string DurationUnits_Hours {
                get {
                    // Resolves "Filter.DurationUnits_Hours", default "Hours".
                    return _GetString("DurationUnits_Hours");
                }
            }

            /// <summary>
            /// The 'Minutes' duration unit.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string DurationUnits_Minutes {
                get {
                    // Resolves "Filter.DurationUnits_Minutes", default "Minutes".
                    return _GetString("DurationUnits_Minutes");
                }
            }

            /// <summary>
            /// The 'Months' duration unit.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string DurationUnits_Months {
                get {
                    // Resolves "Filter.DurationUnits_Months", default "Months".
                    return _GetString("DurationUnits_Months");
                }
            }

            /// <summary>
            /// The 'Weeks' duration unit.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string DurationUnits_Weeks {
                get {
                    // Resolves "Filter.DurationUnits_Weeks", default "Weeks".
                    return _GetString("DurationUnits_Weeks");
                }
            }

            /// <summary>
            /// The 'Edit...' button text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Edit {
                get {
                    // Resolves "Filter.Edit", default "Edit...".
                    return _GetString("Edit");
                }
            }

            /// <summary>
            /// The 'Equals' test operator.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Equal {
                get {
                    // Resolves "Filter.Equal", whose default is "Equals" although the key is
                    // Equal.
                    return _GetString("Equal");
                }
            }

            /// <summary>
            /// The 'Field Name' header text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string FieldName {
                get {
                    // Resolves "Filter.FieldName", default "Field Name".
                    return _GetString("FieldName");
                }
            }

            /// <summary>
            /// The 'Filter By' command text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string FilterBy {
                get {
                    // Resolves "Filter.FilterBy", default "Filter By".
                    return _GetString("FilterBy");
                }
            }

            /// <summary>
            /// The separate overwrite filter message text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string FilterOverwrite {
                get {
                    // Resolves "Filter.FilterOverwrite", which needs one argument for the filter
                    // name.
                    return _GetString("FilterOverwrite");
                }
            }

            /// <summary>
            /// The 'None' filter field.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string FilterField_None {
                get {
                    // Resolves "Filter.FilterField_None", default "None".
                    return _GetString("FilterField_None");
                }
            }

            /// <summary>
            /// The 'Constraint Date' filter field.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string FilterField_ConstraintDate {
                get {
                    // Resolves "Filter.FilterField_ConstraintDate", default "Constraint Date".
                    return _GetString("FilterField_ConstraintDate");
                }
            }

            /// <summary>
            /// The 'Constraint Type' filter field.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string FilterField_ConstraintType {
                get {
                    // Resolves "Filter.FilterField_ConstraintType", default "Constraint Type".
                    return _GetString("FilterField_ConstraintType");
                }
            }

            /// <summary>
            /// The 'Deadline' filter field.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string FilterField_Deadline {
                get {
                    // Resolves "Filter.FilterField_Deadline", default "Deadline".
                    return _GetString("FilterField_Deadline");
                }
            }

            /// <summary>
            /// The 'Duration' filter field.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string FilterField_Duration {
                get {
                    // Resolves "Filter.FilterField_Duration", default "Duration".
                    return _GetString("FilterField_Duration");
                }
            }

            /// <summary>
            /// The 'Duration Only' filter field.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string FilterField_DurationOnly {
                get {
                    // Resolves "Filter.FilterField_DurationOnly", default "Duration Only".
                    return _GetString("FilterField_DurationOnly");
                }
            }

            /// <summary>
            /// The 'Duration Units' filter field.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string FilterField_DurationUnits {
                get {
                    // Resolves "Filter.FilterField_DurationUnits", default "Duration Units".
                    return _GetString("FilterField_DurationUnits");
                }
            }

            /// <summary>
            /// The 'Finish' filter field.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string FilterField_Finish {
                get {
                    // Resolves "Filter.FilterField_Finish", default "Finish".
                    return _GetString("FilterField_Finish");
                }
            }

            /// <summary>
            /// The 'Milestones' filter field.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string FilterField_Milestones {
                get {
                    // Resolves "Filter.FilterField_Milestones", default "Milestones".
                    return _GetString("FilterField_Milestones");
                }
            }

            /// <summary>
            /// The 'Mode' filter field.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string FilterField_Mode {
                get {
                    // Resolves "Filter.FilterField_Mode", default "Mode".
                    return _GetString("FilterField_Mode");
                }
            }

            /// <summary>
            /// The 'Name' filter field.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string FilterField_Name {
                get {
                    // Resolves "Filter.FilterField_Name", default "Name".
                    return _GetString("FilterField_Name");
                }
            }

            /// <summary>
            /// The 'Notes' filter field.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string FilterField_Notes {
                get {
                    // Resolves "Filter.FilterField_Notes", default "Notes".
                    return _GetString("FilterField_Notes");
                }
            }

            /// <summary>
            /// The 'Outline Level' filter field.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string FilterField_OutlineLevel {
                get {
                    // Resolves "Filter.FilterField_OutlineLevel", default "Outline Level".
                    return _GetString("FilterField_OutlineLevel");
                }
            }

            /// <summary>
            /// The 'Percent Complete' filter field.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string FilterField_PercentComplete {
                get {
                    // Resolves "Filter.FilterField_PercentComplete", default "% Complete".
                    return _GetString("FilterField_PercentComplete");
                }
            }

            /// <summary>
            /// The 'Resource Names' filter field.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string FilterField_ResourceNames {
                get {
                    // Resolves "Filter.FilterField_ResourceNames", default "Resource Names".
                    return _GetString("FilterField_ResourceNames");
                }
            }

            /// <summary>
            /// The 'Start' filter field.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string FilterField_Start {
                get {
                    // Resolves "Filter.FilterField_Start", default "Start".
                    return _GetString("FilterField_Start");
                }
            }

            /// <summary>
            /// The 'Summary' filter field.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string FilterField_Summary {
                get {
                    // Resolves "Filter.FilterField_Summary", default "Summary".
                    return _GetString("FilterField_Summary");
                }
            }

            /// <summary>
            /// The 'Filters' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Filters {
                get {
                    // Resolves "Filter.Filters", default "Filters:".
                    return _GetString("Filters");
                }
            }

            /// <summary>
            /// The 'Is Greater Than' test operator.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string IsGreaterThan {
                get {
                    // Resolves "Filter.IsGreaterThan", default "Is Greater Than".
                    return _GetString("IsGreaterThan");
                }
            }

            /// <summary>
            /// The 'Is Greater Than Or Equal To' test operator.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string IsGreaterThanOrEqualTo {
                get {
                    // Resolves "Filter.IsGreaterThanOrEqualTo", default "Is Greater Than Or Equal
                    // To".
                    return _GetString("IsGreaterThanOrEqualTo");
                }
            }

            /// <summary>
            /// The 'Is Less Than' test operator.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string IsLessThan {
                get {
                    // Resolves "Filter.IsLessThan", default "Is Less Than".
                    return _GetString("IsLessThan");
                }
            }

            /// <summary>
            /// The 'Is Less Than Or Equal To' test operator.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string IsLessThanOrEqualTo {
                get {
                    // Resolves "Filter.IsLessThanOrEqualTo", default "Is Less Than Or Equal To".
                    return _GetString("IsLessThanOrEqualTo");
                }
            }

            /// <summary>
            /// The 'Is Not Within' test operator.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string IsNotWithin {
                get {
                    // Resolves "Filter.IsNotWithin", default "Is Not Within".
                    return _GetString("IsNotWithin");
                }
            }

            /// <summary>
            /// The 'Is Within' test operator.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string IsWithin {
                get {
                    // Resolves "Filter.IsWithin", default "Is Within".
                    return _GetString("IsWithin");
                }
            }

            /// <summary>
            /// The 'Empty Name' error message text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Msg_EmptyFilterName {
                get {
                    // Resolves "Filter.Msg_EmptyFilterName", default "The filter name must be a
                    // non-empty string.".
                    return _GetString("Msg_EmptyFilterName");
                }
            }

            /// <summary>
            /// The 'Invalid condition' error message text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Msg_InvalidCondition {
                get {
                    // Resolves "Filter.Msg_InvalidCondition", the two-line message listing the
                    // parts of a valid condition.
                    return _GetString("Msg_InvalidCondition");
                }
            }

            /// <summary>
            /// The 'No condition exists' error message text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Msg_NoConditionExist {
                get {
                    // Resolves "Filter.Msg_NoConditionExist", default "At least one condition row
                    // must be defined.".
                    return _GetString("Msg_NoConditionExist");
                }
            }

            /// <summary>
            /// The 'Name:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Name {
                get {
                    // Resolves "Filter.Name", default "Name:".
                    return _GetString("Name");
                }
            }

            /// <summary>
            /// The 'New...' button text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string New {
                get {
                    // Resolves "Filter.New", default "New...".
                    return _GetString("New");
                }
            }

            /// <summary>
            /// The 'Or' link operator name.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Or {
                get {
                    // Resolves "Filter.Or", default "Or".
                    return _GetString("Or");
                }
            }

            /// <summary>
            /// The 'Show tasks that start or finish after:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ShowTasksAfter {
                get {
                    // Resolves "Filter.ShowTasksAfter", default "Show tasks that start or finish
                    // after:"; AndBefore supplies the closing half of that date range.
                    return _GetString("ShowTasksAfter");
                }
            }

            /// <summary>
            /// The 'Show tasks using:' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ShowTasksUsing {
                get {
                    // Resolves "Filter.ShowTasksUsing", default "Show tasks using:".
                    return _GetString("ShowTasksUsing");
                }
            }

            /// <summary>
            /// The 'Test' combo box header text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Test {
                get {
                    // Resolves "Filter.Test", default "Test".
                    return _GetString("Test");
                }
            }

            /// <summary>
            /// The form title in advanced mode.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Title_AdvancedFilter {
                get {
                    // Resolves "Filter.Title_AdvancedFilter", default "Advanced Filter" without
                    // the periods GanttView.AdvancedFilter carries.
                    return _GetString("Title_AdvancedFilter");
                }
            }

            /// <summary>
            /// The form title in DateRange mode.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Title_DateRangeFilter {
                get {
                    // Resolves "Filter.Title_DateRangeFilter", default "Date Range Filter".
                    return _GetString("Title_DateRangeFilter");
                }
            }

            /// <summary>
            /// The form title in MoreFilters mode.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Title_MoreFilters {
                get {
                    // Resolves "Filter.Title_MoreFilters", default "More Filters".
                    return _GetString("Title_MoreFilters");
                }
            }

            /// <summary>
            /// The form title in UsingResource mode.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Title_UsingResource {
                get {
                    // Resolves "Filter.Title_UsingResource", default "Using Resource".
                    return _GetString("Title_UsingResource");
                }
            }

            /// <summary>
            /// The 'Values' radiobutton header text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Values {
                get {
                    // Resolves "Filter.Values", default "Value(s)".
                    return _GetString("Values");
                }
            }
        }



        /// <summary>
        /// This class is used to access localized string resources.
        /// </summary>
        public static class Sort {
            /// <summary>
            /// Key-to-default table for the Sort group, four strings for the sort dialog.
            /// </summary>
            static System.Collections.Hashtable _nonstaticStrings;

            /// <summary>
            /// As in Filter, this sits above the static constructor, which still runs first; keys
            /// gain the "Sort." prefix, so Title_Sort is looked up as "Sort.Title_Sort".
            /// </summary>
            static string _GetString(string key) {
                return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Sort." + key,
                    (string)_nonstaticStrings[key], UICulture);
            }

            /// <summary>
            /// Runs once before Sort is first used; the four keys are distinct.
            /// </summary>
            static Sort() {
                _nonstaticStrings = new System.Collections.Hashtable();

                // The key speaks of a null property descriptor while the text says "None"; the
                // text is what users see.
                _nonstaticStrings.Add("ErrorMsg_FirstPropertyDescriptorIsNull", "The first property cannot be None.");
                _nonstaticStrings.Add("GroupBox_SortBy", "Sort by");
                _nonstaticStrings.Add("ThenBy", "Then by");
                _nonstaticStrings.Add("Title_Sort", "Sort");
            }
            /// <summary>
            /// The 'Sort by' groupbox header text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string GroupBox_SortBy {
                get {
                    // Resolves "Sort.GroupBox_SortBy", default "Sort by".
                    return _GetString("GroupBox_SortBy");
                }
            }

            /// <summary>
            /// The 'Then by' label text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ThenBy {
                get {
                    // Resolves "Sort.ThenBy", default "Then by".
                    return _GetString("ThenBy");
                }
            }

            /// <summary>
            /// The 'Sort' form title text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Title_Sort {
                get {
                    // Resolves "Sort.Title_Sort", default "Sort".
                    return _GetString("Title_Sort");
                }
            }

            /// <summary>
            /// The 'The first property can't be None' error message text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ErrorMsg_FirstPropertyDescriptorIsNull {
                get {
                    // Resolves "Sort.ErrorMsg_FirstPropertyDescriptorIsNull", default "The first
                    // property cannot be None.".
                    return _GetString("ErrorMsg_FirstPropertyDescriptorIsNull");
                }
            }
        }


        /// <summary>
        /// This class is used to access localized string resources.
        /// </summary>
        public static class DesignStrings {

            public static string NotAllMappings {
                get {
                    // DesignStrings uses the getter-based lookup with an inline default and
                    // carries no EndUserLocalizeOptions attribute, like Design and Errors. This
                    // default is a full sentence telling the user to check the labels shown in
                    // red.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Not all required mappings are set. Please, review red labels and correct mistakes.");
                }
            }

            public static string None {
                get {
                    // Default "(none)", the same text as Common.NoneListItem, but identified by
                    // get_None on DesignStrings instead of a table key.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "(none)");
                }
            }

            public static string IdMapping {
                get {
                    // The label texts here combine an access-key ampersand, placed inside the word
                    // as in "I&d", with a trailing " *"; the asterisk is literal text and marks
                    // the mappings that NotAllMappings calls required.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "I&d mapping: *");
                }
            }

            public static string IndexMapping {
                get {
                    // Default "Inde&x mapping: *", with the access key on x.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Inde&x mapping: *");
                }
            }

            public static string Bound {
                get {
                    // Default "Bound mode".
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Bound mode");
                }
            }

            public static string Unbound {
                get {
                    // Default "Unbound mode".
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Unbound mode");
                }
            }

            public static string StoragePropertiesFormCaption {
                get {
                    // One placeholder: with "Tasks" the caption reads "Tasks Storage Properties".
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "{0} Storage Properties");
                }
            }

            public static string Initialized {
                get {
                    // Default "&Initialized:" with no asterisk, so this label is not marked
                    // required.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "&Initialized:");
                }
            }

            public static string Name {
                get {
                    // Default "&Name: *", marked required.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "&Name: *");
                }
            }

            public static string Start {
                get {
                    // Default "S&tart: *", with the access key on t.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "S&tart: *");
                }
            }

            public static string Finish {
                get {
                    // Default "&Finish: *".
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "&Finish: *");
                }
            }

            public static string Duration {
                get {
                    // Default "D&uration: *", with the access key on u.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "D&uration: *");
                }
            }

            public static string Summary {
                get {
                    // Default "&Summary:", not marked required.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "&Summary:");
                }
            }

            public static string OutlineParentID {
                get {
                    // Default "&Outline parent ID:", not marked required.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "&Outline parent ID:");
                }
            }

            public static string TaskID {
                get {
                    // Default "Task &ID:", not marked required.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Task &ID:");
                }
            }

            public static string NextID {
                get {
                    // Default "&Next task ID:".
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "&Next task ID:");
                }
            }

            public static string Mode {
                get {
                    // Default "&Mode: *".
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "&Mode: *");
                }
            }

            public static string CalendarID {
                get {
                    // Default "&Calendar ID:".
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "&Calendar ID:");
                }
            }

            public static string DurationUnits {
                get {
                    // Default "Duration &units: *".
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Duration &units: *");
                }
            }

            public static string PercentComplete {
                get {
                    // Default "&Percent complete: *".
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "&Percent complete: *");
                }
            }

            public static string Deadline {
                get {
                    // Default "Dead&line: *", with the access key on l.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Dead&line: *");
                }
            }

            public static string ConstraintType {
                get {
                    // Default "Constraint &type: *".
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Constraint &type: *");
                }
            }

            public static string ConstraintDate {
                get {
                    // Default "Constraint &date: *".
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Constraint &date: *");
                }
            }

            public static string HideBar {
                get {
                    // Default "&Hide bar: *".
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "&Hide bar: *");
                }
            }

            public static string Predecessors {
                get {
                    // Default "&Predecessors: *"; within one label set, two labels with the same
                    // access-key letter, such as Predecessors and Parts, would compete for that
                    // letter.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "&Predecessors: *");
                }
            }

            public static string Resources {
                get {
                    // Default "&Resources: *".
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "&Resources: *");
                }
            }

            public static string CustomFields {
                get {
                    // Default "Custom &fields: *".
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Custom &fields: *");
                }
            }

            public static string Parts {
                get {
                    // Default "&Parts: *".
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "&Parts: *");
                }
            }

            public static string Notes {
                get {
                    // Default "&Notes: *".
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "&Notes: *");
                }
            }

            public static string ResourceID {
                get {
                    // Default "Resource &ID:".
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Resource &ID:");
                }
            }

            public static string ResourceType {
                get {
                    // Default "Resource &type: *".
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Resource &type: *");
                }
            }

            public static string Cost {
                get {
                    // Default "&Cost: *".
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "&Cost: *");
                }
            }

            public static string UnitOfMeasure {
                get {
                    // Default "&Unit of measure: *".
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "&Unit of measure: *");
                }
            }

            public static string Data {
                get {
                    // Default "D&ata: *".
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "D&ata: *");
                }
            }

            public static string Key {
                get {
                    // Default "Property &key:".
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Property &key:");
                }
            }

            public static string Value {
                get {
                    // Default "Property &value:".
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Property &value:");
                }
            }
        }

        /// <summary>
        /// Strings for the dialog shown when a task is created on a nonworking day. It builds a key
        /// table like the other groups, but each property below calls the getter-based GetString
        /// directly, so what a property returns is decided by its own literal default, not by the
        /// table.
        /// </summary>
        public static class WizMoveTaskForm {
            /// <summary>
            /// Table filled by the static constructor below and read only by _GetString.
            /// </summary>
            static System.Collections.Hashtable _nonstaticStrings;

            /// <summary>
            /// Runs once before WizMoveTaskForm is first used, whether the first access is one of
            /// its properties or _GetString.
            /// </summary>
            static WizMoveTaskForm() {
                _nonstaticStrings = new System.Collections.Hashtable();

                // The texts with {0:D} expect a DateTime: the long date pattern of the formatting
                // culture is written in place of the placeholder.
                _nonstaticStrings.Add("StartDayLabel", "You create the task with start on nonworking day. ({0:D})");
                _nonstaticStrings.Add("MoveNextRadioButton", "Move the task to the next working day. ({0:D})");
                _nonstaticStrings.Add("MakeWorkingRadioButton", "Make {0:D} a working day.");
                _nonstaticStrings.Add("Title", "Conflict Resolver");
            }

            /// <summary>
            /// Prefixes "WizMoveTaskForm." to the key and passes the table default with UICulture,
            /// following the same pattern as the other groups.
            /// </summary>
            static private string _GetString(string key) {
                return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "WizMoveTaskForm." + key,
                    (string)_nonstaticStrings[key], UICulture);
            }
            /// <summary>
            /// The 'You create the task with start on nonworking day' label.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string StartDayLabel {
                get {
                    // Getter-based lookup identified by get_StartDayLabel on WizMoveTaskForm; the
                    // default carries one {0:D} placeholder, so the caller supplies a DateTime.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "You create the task with start on nonworking day. ({0:D})");
                }
            }

            /// <summary>
            /// The 'Move the task to the next working day' checkbox text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string MoveNextRadioButton {
                get {
                    // Getter-based lookup whose literal default is the text returned here; it
                    // takes one DateTime for {0:D}.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Move the task to the next working day ({0:D})");
                }
            }

            /// <summary>
            /// The 'Make day working time' checkbox text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string MakeWorkingRadioButton {
                get {
                    // Getter-based lookup; with a date the default reads "Make" followed by the
                    // long-format date and "a working day".
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Make {0:D} a working day");
                }
            }

            /// <summary>
            /// The 'Remain the task starting from' checkbox text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string RemainRadioButton {
                get {
                    // Getter-based lookup with one {0:D} placeholder; this name has no entry in
                    // the table above, so the literal here is its only English default.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Remain the task starting from {0:D}");
                }
            }

            /// <summary>
            /// The 'Save the selection and dont ask me again' checkbox text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string DontAskCheckbox {
                get {
                    // Getter-based lookup; the apostrophe in "don't" is part of the literal, and
                    // the string has no placeholder.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Save the selection and don't ask me again");
                }
            }

            /// <summary>
            /// The 'You can' label.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string YouCanLabel {
                get {
                    // Getter-based lookup with default "You can:", the lead-in label for the
                    // options.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "You can:");
                }
            }

            /// <summary>
            /// The 'Conflict Resolver' caption text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Title {
                get {
                    // Getter-based lookup identified by get_Title on WizMoveTaskForm, with default
                    // "Conflict Resolver".
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Conflict Resolver");
                }
            }
        }
    }
}
