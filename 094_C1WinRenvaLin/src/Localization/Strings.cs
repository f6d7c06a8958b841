/*
 * Supplies the English text for the RenvaLin controls' labels, dialogs, messages and format
 * patterns through static read-only properties, grouped into nested static classes by dialog or
 * feature. Most groups fill a private Hashtable of short key to English text in their static
 * constructor. Each of their properties hands its short key to a private GetStringValue, which
 * adds the group prefix and calls StringsManager.GetCustomString with that text and the current UI
 * culture. The top-level properties and the Errors and Wiz groups instead pass their own executing
 * getter and an English literal to StringsManager.GetString. Nothing in this file caches a result,
 * so every property read repeats the lookup.
 */
namespace C1.Win.RenvaLin.Localization {
    using C1.Win.Localization;
    using System;
    using System.Drawing;
    using System.Reflection;
    using System.Globalization;
    
/// <summary>
/// Centralized string resources.
/// </summary>
    public static class Strings {
        
        /// <summary>
        /// Backing store for the ResourceManager property; it starts as null, and only that
        /// property's getter and setter touch it.
        /// </summary>
        private static System.Resources.ResourceManager _manager = null;
        
        /// <summary>
        /// Gets or sets the resource manager.
        /// </summary>
        public static System.Resources.ResourceManager ResourceManager {
            get {
                return _manager;
            }
            // Stores the caller's reference exactly as given, null included; the setter does no
            // validation and raises no change notification.
            set {
                _manager = value;
            }
        }
        
        /// <summary>
        /// Gets the current UI culture.
        /// </summary>
        public static CultureInfo UICulture {
            get {
                // Reads CultureInfo.CurrentUICulture on every call instead of caching it, so each
                // lookup below uses the UI culture of the calling thread at that moment; changing
                // the thread's CurrentUICulture affects the very next property read.
                return CultureInfo.CurrentUICulture;
            }
        }
        
        /// <summary>
        /// (null).
        /// </summary>
        public static string NullString {
            get {
                // Inside a property getter GetCurrentMethod yields that accessor, here
                // get_NullString, so the identity handed to StringsManager.GetString follows this
                // property's name and declaring type; renaming the property changes what is
                // passed, while the literal carries the English text '(null)'.
                return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "(null)");
            }
        }
        
        /// <summary>
        /// &lt;no name&gt;.
        /// </summary>
        public static string EmptyTaskName {
            get {
                // Same scheme as NullString, with the get_EmptyTaskName accessor and the literal
                // '<no name>'; the angle brackets are plain characters in C# and are escaped only
                // in the XML summary above.
                return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "<no name>");
            }
        }
        
        /// <summary>
        /// Groups several resources together.
        /// </summary>
        /// 	<remarks>
        /// 	This class is for simple resources.  For example, you might
        /// 	have several strings associated with a context menu, and so you
        /// 	want to group them.  This class has methods for quickly getting
        /// 	at the resources.
        /// 	</remarks>
        public static class Calendars {
            
            /// <summary>
            /// Maps each short key of the Calendars group to its English text; it is written only
            /// by the static constructor and read afterwards, and Hashtable supports many
            /// concurrent readers once writing has stopped.
            /// </summary>
            private static System.Collections.Hashtable StringsHashTable;
            
            /// <summary>
            /// Runs once, before the first access to any member of Calendars, so the table is
            /// complete before any property calls GetStringValue; a duplicate key makes
            /// Hashtable.Add throw, after which every access to Calendars fails with
            /// TypeInitializationException.
            /// </summary>
            static Calendars() {
                StringsHashTable = new System.Collections.Hashtable();
                StringsHashTable.Add("CalendarName", "Calendar Name:");
                StringsHashTable.Add("Title", "Manage Custom Calendars");
            }
            
            private static string GetStringValue(string key) {
                // Prefixes 'Calendars.' so that short keys reused in other groups, such as
                // 'Title', reach GetCustomString as distinct keys; the Hashtable indexer returns
                // null for a key absent from the table and the cast keeps it null, so a mistyped
                // key passes a null default.
                return StringsManager.GetCustomString(typeof(Strings), "Calendars." + key, ((string)(StringsHashTable[key])), Strings.UICulture);
            }
            
            /// <summary>
            /// Calendar Name:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string CalendarName {
                get {
                    // Trace: GetStringValue("CalendarName") sends 'Calendars.CalendarName', the
                    // table text 'Calendar Name:' and the current UI culture; the trailing colon
                    // belongs to the text and no code adds it.
                    return GetStringValue("CalendarName");
                }
            }
            
            /// <summary>
            /// Manage Custom Calendars.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Title {
                get {
                    // Sends 'Calendars.Title' with 'Manage Custom Calendars'; the same English
                    // appears in WorkTime.ManageCustomCalendars with a trailing ellipsis, under a
                    // separate key.
                    return GetStringValue("Title");
                }
            }
        }
        
        /// <summary>
        /// Groups several resources together.
        /// </summary>
        /// 	<remarks>
        /// 	This class is for simple resources.  For example, you might
        /// 	have several strings associated with a context menu, and so you
        /// 	want to group them.  This class has methods for quickly getting
        /// 	at the resources.
        /// 	</remarks>
        public static class Columns {
            
            /// <summary>
            /// Key-to-English table for the Columns group, written only by the static constructor
            /// below.
            /// </summary>
            private static System.Collections.Hashtable StringsHashTable;
            
            /// <summary>
            /// Fills the two entries before the first use of Columns; keys must stay unique, or
            /// Hashtable.Add throws and the whole Columns type fails to initialize.
            /// </summary>
            static Columns() {
                StringsHashTable = new System.Collections.Hashtable();
                StringsHashTable.Add("CheckVisibleColumns", "Check Visible Columns:");
                StringsHashTable.Add("Title", "Grid Columns");
            }
            
            private static string GetStringValue(string key) {
                // Prefixes 'Columns.', so 'Title' here becomes 'Columns.Title', distinct from
                // 'Calendars.Title' and every other group's title key.
                return StringsManager.GetCustomString(typeof(Strings), "Columns." + key, ((string)(StringsHashTable[key])), Strings.UICulture);
            }
            
            /// <summary>
            /// Check Visible Columns:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string CheckVisibleColumns {
                get {
                    // Sends 'Columns.CheckVisibleColumns' with 'Check Visible Columns:' as its
                    // English text.
                    return GetStringValue("CheckVisibleColumns");
                }
            }
            
            /// <summary>
            /// Grid Columns.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Title {
                get {
                    // Sends 'Columns.Title' with 'Grid Columns', the same English as
                    // GanttView.GridColumns but under its own key, so the two can be translated
                    // independently.
                    return GetStringValue("Title");
                }
            }
        }
        
        /// <summary>
        /// Groups several resources together.
        /// </summary>
        /// 	<remarks>
        /// 	This class is for simple resources.  For example, you might
        /// 	have several strings associated with a context menu, and so you
        /// 	want to group them.  This class has methods for quickly getting
        /// 	at the resources.
        /// 	</remarks>
        public static class Common {
            
            /// <summary>
            /// Largest table in the file: generic labels, button captions, day and month names and
            /// dependency-type abbreviations, each short key mapped to English text.
            /// </summary>
            private static System.Collections.Hashtable StringsHashTable;
            
            /// <summary>
            /// Populates every entry at type initialization; Hashtable compares these string keys
            /// with ordinal, case-sensitive equality, so each getter must spell its key exactly as
            /// it is added here.
            /// </summary>
            static Common() {
                StringsHashTable = new System.Collections.Hashtable();
                StringsHashTable.Add("Ascending", "Ascending");
                StringsHashTable.Add("Add", "Add");
                StringsHashTable.Add("AllDays", "(all days)");
                StringsHashTable.Add("Apply", "Apply");
                StringsHashTable.Add("Auto", "Auto");
                StringsHashTable.Add("Cancel", "Cancel");
                StringsHashTable.Add("Close", "Close");
                StringsHashTable.Add("Complete", "Complete:");
                StringsHashTable.Add("CompleteThrough", "CompleteThrough:");
                // Day and month names are fixed English literals, not read from
                // CultureInfo.DateTimeFormat, so their translation comes through the lookup, not
                // from culture data.
                StringsHashTable.Add("Day_Friday", "Friday");
                StringsHashTable.Add("Day_Monday", "Monday");
                StringsHashTable.Add("Day_Saturday", "Saturday");
                StringsHashTable.Add("Day_Sunday", "Sunday");
                StringsHashTable.Add("Day_Thursday", "Thursday");
                StringsHashTable.Add("Day_Tuesday", "Tuesday");
                StringsHashTable.Add("Day_Wednesday", "Wednesday");
                StringsHashTable.Add("Deadline", "Deadline:");
                StringsHashTable.Add("Descending", "Descending");
                StringsHashTable.Add("Default", "Default");
                StringsHashTable.Add("Duration", "Duration:");
                // 'FF', 'FS', 'SF' and 'SS' map to themselves; the spelled-out forms live in
                // Task.PredecessorType_* under other keys.
                StringsHashTable.Add("FF", "FF");
                StringsHashTable.Add("FS", "FS");
                // Composite format text: String.Format with 3 turns '+{0} days' into '+3 days';
                // the single-day wording has its own key, Lag1Day, with no placeholder.
                StringsHashTable.Add("LagInDays", "+{0} days");
                StringsHashTable.Add("Lag1Day", "+1 day");
                StringsHashTable.Add("Finish", "Finish:");
                StringsHashTable.Add("From", "From");
                StringsHashTable.Add("Manual", "Manual");
                StringsHashTable.Add("Milestone", "Milestone:");
                StringsHashTable.Add("Month_April", "April");
                StringsHashTable.Add("Month_August", "August");
                StringsHashTable.Add("Month_December", "December");
                StringsHashTable.Add("Month_February", "February");
                StringsHashTable.Add("Month_January", "January");
                StringsHashTable.Add("Month_July", "July");
                StringsHashTable.Add("Month_June", "June");
                StringsHashTable.Add("Month_March", "March");
                StringsHashTable.Add("Month_May", "May");
                StringsHashTable.Add("Month_November", "November");
                StringsHashTable.Add("Month_October", "October");
                StringsHashTable.Add("Month_September", "September");
                StringsHashTable.Add("No", "No");
                StringsHashTable.Add("None", "None");
                StringsHashTable.Add("NoneListItem", "(none)");
                StringsHashTable.Add("Notes", "Notes:");
                StringsHashTable.Add("OK", "OK");
                StringsHashTable.Add("PercentComplete", "% Complete:");
                StringsHashTable.Add("Remove", "Remove");
                // In Windows Forms controls that honor mnemonics, '&' marks the next character as
                // the access key, so '&Reset' shows as Reset with R underlined; a literal
                // ampersand would need '&&'.
                StringsHashTable.Add("Reset", "&Reset");
                StringsHashTable.Add("Save", "Save");
                StringsHashTable.Add("SF", "SF");
                StringsHashTable.Add("SS", "SS");
                StringsHashTable.Add("Start", "Start:");
                StringsHashTable.Add("Task", "Task:");
                StringsHashTable.Add("SummaryTask", "Summary task:");
                StringsHashTable.Add("To", "To");
                StringsHashTable.Add("Yes", "Yes");
                // Added last but looked up by key, so its position in the constructor has no
                // effect on any result.
                StringsHashTable.Add("Delete", "Delete");
            }
            
            private static string GetStringValue(string key) {
                // Prefixes 'Common.'; for example 'Ascending' becomes 'Common.Ascending', and an
                // entry missing from the table reaches GetCustomString with a null default.
                return StringsManager.GetCustomString(typeof(Strings), "Common." + key, ((string)(StringsHashTable[key])), Strings.UICulture);
            }
            
            /// <summary>
            /// Ascending.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Ascending {
                get {
                    // Sends 'Common.Ascending' with English 'Ascending'; Descending is its paired
                    // entry.
                    return GetStringValue("Ascending");
                }
            }
            
            /// <summary>
            /// Add.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Add {
                get {
                    // Sends 'Common.Add' with English 'Add'.
                    return GetStringValue("Add");
                }
            }
            
            /// <summary>
            /// (all days).
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string AllDays {
                get {
                    // Sends 'Common.AllDays' with '(all days)'; the parentheses and lowercase are
                    // part of the text.
                    return GetStringValue("AllDays");
                }
            }
            
            /// <summary>
            /// Apply.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Apply {
                get {
                    // Sends 'Common.Apply' with English 'Apply'.
                    return GetStringValue("Apply");
                }
            }
            
            /// <summary>
            /// Auto.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Auto {
                get {
                    // Sends 'Common.Auto' with English 'Auto'; Manual is its counterpart.
                    return GetStringValue("Auto");
                }
            }
            
            /// <summary>
            /// Cancel.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Cancel {
                get {
                    // Sends 'Common.Cancel' with English 'Cancel', which carries no mnemonic
                    // ampersand.
                    return GetStringValue("Cancel");
                }
            }
            
            /// <summary>
            /// Close.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Close {
                get {
                    // Sends 'Common.Close' with English 'Close'.
                    return GetStringValue("Close");
                }
            }
            
            /// <summary>
            /// Complete:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Complete {
                get {
                    // Sends 'Common.Complete' with 'Complete:'; Group.Complete is a separate key
                    // whose text has no colon.
                    return GetStringValue("Complete");
                }
            }
            
            /// <summary>
            /// CompleteThrough:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string CompleteThrough {
                get {
                    // Sends 'Common.CompleteThrough' with 'CompleteThrough:', written as one word
                    // in the table text.
                    return GetStringValue("CompleteThrough");
                }
            }
            
            /// <summary>
            /// Friday.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Day_Friday {
                get {
                    // Sends 'Common.Day_Friday' with 'Friday'; the seven day keys use the Day_
                    // prefix so they sort together in the table.
                    return GetStringValue("Day_Friday");
                }
            }
            
            /// <summary>
            /// Monday.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Day_Monday {
                get {
                    // Sends 'Common.Day_Monday' with 'Monday'.
                    return GetStringValue("Day_Monday");
                }
            }
            
            /// <summary>
            /// Saturday.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Day_Saturday {
                get {
                    // Sends 'Common.Day_Saturday' with 'Saturday'.
                    return GetStringValue("Day_Saturday");
                }
            }
            
            /// <summary>
            /// Sunday.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Day_Sunday {
                get {
                    // Sends 'Common.Day_Sunday' with 'Sunday'.
                    return GetStringValue("Day_Sunday");
                }
            }
            
            /// <summary>
            /// Thursday.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Day_Thursday {
                get {
                    // Sends 'Common.Day_Thursday' with 'Thursday'.
                    return GetStringValue("Day_Thursday");
                }
            }
            
            /// <summary>
            /// Tuesday.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Day_Tuesday {
                get {
                    // Sends 'Common.Day_Tuesday' with 'Tuesday'.
                    return GetStringValue("Day_Tuesday");
                }
            }
            
            /// <summary>
            /// Wednesday.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Day_Wednesday {
                get {
                    // Sends 'Common.Day_Wednesday' with 'Wednesday'.
                    return GetStringValue("Day_Wednesday");
                }
            }
            
            /// <summary>
            /// Deadline:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Deadline {
                get {
                    // Sends 'Common.Deadline' with 'Deadline:'; TaskProperty.Deadline and
                    // FormatBar.BarType_Deadline are colonless variants under their own keys.
                    return GetStringValue("Deadline");
                }
            }
            
            /// <summary>
            /// Descending.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Descending {
                get {
                    // Sends 'Common.Descending' with English 'Descending'.
                    return GetStringValue("Descending");
                }
            }
            
            /// <summary>
            /// Default.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Default {
                get {
                    // Sends 'Common.Default' with 'Default', without the parentheses used by the
                    // '(Default)' entries in other groups.
                    return GetStringValue("Default");
                }
            }
            
            /// <summary>
            /// Duration:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Duration {
                get {
                    // Sends 'Common.Duration' with 'Duration:'.
                    return GetStringValue("Duration");
                }
            }
            
            /// <summary>
            /// FF.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string FF {
                get {
                    // Sends 'Common.FF' with 'FF'; key and English text are identical.
                    return GetStringValue("FF");
                }
            }
            
            /// <summary>
            /// FS.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string FS {
                get {
                    // Sends 'Common.FS' with 'FS'.
                    return GetStringValue("FS");
                }
            }
            
            /// <summary>
            /// +{0} days.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string LagInDays {
                get {
                    // Sends 'Common.LagInDays' with '+{0} days'; a translation must keep the {0}
                    // placeholder, or String.Format drops the number, and an index above {0} makes
                    // String.Format throw FormatException when given one argument.
                    return GetStringValue("LagInDays");
                }
            }
            
            /// <summary>
            /// +1 day.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Lag1Day {
                get {
                    // Sends 'Common.Lag1Day' with '+1 day', which holds no placeholder and needs
                    // no formatting.
                    return GetStringValue("Lag1Day");
                }
            }
            
            /// <summary>
            /// Finish:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Finish {
                get {
                    // Sends 'Common.Finish' with 'Finish:'.
                    return GetStringValue("Finish");
                }
            }
            
            /// <summary>
            /// From.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string From {
                get {
                    // Sends 'Common.From' with 'From'; To is its pair.
                    return GetStringValue("From");
                }
            }
            
            /// <summary>
            /// Manual.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Manual {
                get {
                    // Sends 'Common.Manual' with 'Manual'.
                    return GetStringValue("Manual");
                }
            }
            
            /// <summary>
            /// Milestone:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Milestone {
                get {
                    // Sends 'Common.Milestone' with 'Milestone:'.
                    return GetStringValue("Milestone");
                }
            }
            
            /// <summary>
            /// April.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Month_April {
                get {
                    // Sends 'Common.Month_April' with 'April'; the twelve month keys share the
                    // Month_ prefix.
                    return GetStringValue("Month_April");
                }
            }
            
            /// <summary>
            /// August.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Month_August {
                get {
                    // Sends 'Common.Month_August' with 'August'.
                    return GetStringValue("Month_August");
                }
            }
            
            /// <summary>
            /// December.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Month_December {
                get {
                    // Sends 'Common.Month_December' with 'December'.
                    return GetStringValue("Month_December");
                }
            }
            
            /// <summary>
            /// February.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Month_February {
                get {
                    // Sends 'Common.Month_February' with 'February'.
                    return GetStringValue("Month_February");
                }
            }
            
            /// <summary>
            /// January.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Month_January {
                get {
                    // Sends 'Common.Month_January' with 'January'.
                    return GetStringValue("Month_January");
                }
            }
            
            /// <summary>
            /// July.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Month_July {
                get {
                    // Sends 'Common.Month_July' with 'July'.
                    return GetStringValue("Month_July");
                }
            }
            
            /// <summary>
            /// June.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Month_June {
                get {
                    // Sends 'Common.Month_June' with 'June'.
                    return GetStringValue("Month_June");
                }
            }
            
            /// <summary>
            /// March.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Month_March {
                get {
                    // Sends 'Common.Month_March' with 'March'.
                    return GetStringValue("Month_March");
                }
            }
            
            /// <summary>
            /// May.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Month_May {
                get {
                    // Sends 'Common.Month_May' with 'May'.
                    return GetStringValue("Month_May");
                }
            }
            
            /// <summary>
            /// November.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Month_November {
                get {
                    // Sends 'Common.Month_November' with 'November'.
                    return GetStringValue("Month_November");
                }
            }
            
            /// <summary>
            /// October.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Month_October {
                get {
                    // Sends 'Common.Month_October' with 'October'.
                    return GetStringValue("Month_October");
                }
            }
            
            /// <summary>
            /// September.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Month_September {
                get {
                    // Sends 'Common.Month_September' with 'September'.
                    return GetStringValue("Month_September");
                }
            }
            
            /// <summary>
            /// No.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string No {
                get {
                    // Sends 'Common.No' with 'No'; Yes is its pair.
                    return GetStringValue("No");
                }
            }
            
            /// <summary>
            /// None.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string None {
                get {
                    // Sends 'Common.None' with 'None'; NoneListItem is the parenthesized variant.
                    return GetStringValue("None");
                }
            }
            
            /// <summary>
            /// (none).
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string NoneListItem {
                get {
                    // Sends 'Common.NoneListItem' with '(none)', lowercase and in parentheses.
                    return GetStringValue("NoneListItem");
                }
            }
            
            /// <summary>
            /// Notes:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Notes {
                get {
                    // Sends 'Common.Notes' with 'Notes:'; Task.Notes is the colonless variant.
                    return GetStringValue("Notes");
                }
            }
            
            /// <summary>
            /// OK.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string OK {
                get {
                    // Sends 'Common.OK' with 'OK'; the key is uppercase, so 'Ok' would find
                    // nothing in the table.
                    return GetStringValue("OK");
                }
            }
            
            /// <summary>
            /// % Complete:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string PercentComplete {
                get {
                    // Sends 'Common.PercentComplete' with '% Complete:'; the percent sign is
                    // literal text here, not a format specifier.
                    return GetStringValue("PercentComplete");
                }
            }
            
            /// <summary>
            /// Remove.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Remove {
                get {
                    // Sends 'Common.Remove' with 'Remove'.
                    return GetStringValue("Remove");
                }
            }
            
            /// <summary>
            /// &Reset.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Reset {
                get {
                    // Sends 'Common.Reset' with '&Reset'; FormatBar.Reset has identical English
                    // under 'FormatBar.Reset', so each can be translated and given its access key
                    // separately.
                    return GetStringValue("Reset");
                }
            }
            
            /// <summary>
            /// Save.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Save {
                get {
                    // Sends 'Common.Save' with 'Save'.
                    return GetStringValue("Save");
                }
            }
            
            /// <summary>
            /// SF.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string SF {
                get {
                    // Sends 'Common.SF' with 'SF'.
                    return GetStringValue("SF");
                }
            }
            
            /// <summary>
            /// SS.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string SS {
                get {
                    // Sends 'Common.SS' with 'SS'.
                    return GetStringValue("SS");
                }
            }
            
            /// <summary>
            /// Start:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Start {
                get {
                    // Sends 'Common.Start' with 'Start:'; FormatBar.Start and TaskProperty.Start
                    // are colonless variants.
                    return GetStringValue("Start");
                }
            }
            
            /// <summary>
            /// Task:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Task {
                get {
                    // Sends 'Common.Task' with 'Task:'; inside Common the simple name Task means
                    // this property, so code here must write Strings.Task to reach the nested Task
                    // class.
                    return GetStringValue("Task");
                }
            }
            
            /// <summary>
            /// Summary task:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string SummaryTask {
                get {
                    // Sends 'Common.SummaryTask' with 'Summary task:', with a lowercase second
                    // word.
                    return GetStringValue("SummaryTask");
                }
            }
            
            /// <summary>
            /// To.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string To {
                get {
                    // Sends 'Common.To' with 'To'.
                    return GetStringValue("To");
                }
            }
            
            /// <summary>
            /// Yes.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Yes {
                get {
                    // Sends 'Common.Yes' with 'Yes'.
                    return GetStringValue("Yes");
                }
            }
            
            /// <summary>
            /// Delete.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Delete {
                get {
                    // Sends 'Common.Delete' with 'Delete'; Filter.Delete has the same English
                    // under its own key.
                    return GetStringValue("Delete");
                }
            }
        }
        
        /// <summary>
        /// Groups several resources together.
        /// </summary>
        /// 	<remarks>
        /// 	This class is for simple resources.  For example, you might
        /// 	have several strings associated with a context menu, and so you
        /// 	want to group them.  This class has methods for quickly getting
        /// 	at the resources.
        /// 	</remarks>
        public static class Errors {
            
            /// <summary>
            /// This property is read-only. 
            /// </summary>
            public static string PropIsReadOnly {
                get {
                    // Errors keeps no table: each getter passes its executing accessor, here
                    // get_PropIsReadOnly, with the English literal to StringsManager.GetString,
                    // with no group prefix and no culture argument; none of the Errors properties
                    // carries EndUserLocalizeOptions.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "This property is read-only.");
                }
            }
            
            /// <summary>
            /// ClipSeparators must be a string with two distinct characters. 
            /// </summary>
            public static string ClipSeparatorsMustBeDistinctChars {
                get {
                    // Passes get_ClipSeparatorsMustBeDistinctChars and its literal; the text has
                    // no placeholders, so it can serve directly as an exception message.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "ClipSeparators must be a string with two distinct characters.");
                }
            }
            
            /// <summary>
            /// The Editor property can only be set from the StartEdit event handler. 
            /// </summary>
            public static string EditorCannotBeSet {
                get {
                    // Passes get_EditorCannotBeSet with its message literal; the event and
                    // property names inside the text are plain words, not code references.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The Editor property can only be set from the StartEdit event handler.");
                }
            }
            
            /// <summary>
            /// Invalid value for AggregateEnum parameter. 
            /// </summary>
            public static string InvalidAggregateEnumValue {
                get {
                    // Passes get_InvalidAggregateEnumValue with its message literal.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Invalid value for AggregateEnum parameter.");
                }
            }
            
            /// <summary>
            /// Row/Column has been removed from collection. 
            /// </summary>
            public static string RowColRemoved {
                get {
                    // Passes get_RowColRemoved; the slash in 'Row/Column' is ordinary text.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Row/Column has been removed from collection.");
                }
            }
            
            /// <summary>
            /// Row/Column collection does not have a parent grid. 
            /// </summary>
            public static string RowsColsHaveNoParent {
                get {
                    // Passes get_RowsColsHaveNoParent with its message literal.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Row/Column collection does not have a parent grid.");
                }
            }
            
            /// <summary>
            /// Row does not belong to grid. 
            /// </summary>
            public static string RowNotInGrid {
                get {
                    // Passes get_RowNotInGrid with its message literal; ColNotInGrid below is its
                    // column counterpart.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Row does not belong to grid.");
                }
            }
            
            /// <summary>
            /// Column does not belong to grid. 
            /// </summary>
            public static string ColNotInGrid {
                get {
                    // Passes get_ColNotInGrid with its message literal.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Column does not belong to grid.");
                }
            }
            
            /// <summary>
            /// Cannot move row/column, new index is out of range. 
            /// </summary>
            public static string CannotMoveRowCol {
                get {
                    // Passes get_CannotMoveRowCol with its message literal.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot move row/column, new index is out of range.");
                }
            }
            
            /// <summary>
            /// Bad arguments in MoveRange command (index+count > list size) 
            /// </summary>
            public static string MoveRangeTooManyItems {
                get {
                    // Passes get_MoveRangeTooManyItems; the '+' and '>' inside the parentheses are
                    // literal characters, as nothing here formats this text.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Bad arguments in MoveRange command (index+count > list size)");
                }
            }
            
            /// <summary>
            /// Bad arguments in MoveRange command (indexNew is out of range) 
            /// </summary>
            public static string MoveRangeIndexOutOfRange {
                get {
                    // Passes get_MoveRangeIndexOutOfRange with its message literal.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Bad arguments in MoveRange command (indexNew is out of range)");
                }
            }
            
            /// <summary>
            /// Invalid position for data row. 
            /// </summary>
            public static string InvalidDataRowPos {
                get {
                    // Passes get_InvalidDataRowPos with its message literal.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Invalid position for data row.");
                }
            }
            
            /// <summary>
            /// Cannot find column '{0}'. 
            /// </summary>
            public static string CannotFindColFmt {
                get {
                    // Passes get_CannotFindColFmt; \' is just an apostrophe in a C# string, and
                    // the {0} placeholder means formatting it with Name gives: Cannot find column
                    // 'Name'.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot find column \'{0}\'.");
                }
            }
            
            /// <summary>
            /// Number of columns must be positive. 
            /// </summary>
            public static string ColsCountMustBePositive {
                get {
                    // Passes get_ColsCountMustBePositive with its message literal.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Number of columns must be positive.");
                }
            }
            
            /// <summary>
            /// Invalid parameters in call to Subtotal method. 
            /// </summary>
            public static string InvalidParamInSubtotalCall {
                get {
                    // Passes get_InvalidParamInSubtotalCall with its message literal.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Invalid parameters in call to Subtotal method.");
                }
            }
            
            /// <summary>
            /// CellRange is invalid. 
            /// </summary>
            public static string InvalidCellRange {
                get {
                    // Passes get_InvalidCellRange with its message literal.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "CellRange is invalid.");
                }
            }
            
            /// <summary>
            /// Cannot insert rows when bound (only appending is supported). 
            /// </summary>
            public static string CannotInsertRowsIfBound {
                get {
                    // Passes get_CannotInsertRowsIfBound; the parenthetical is part of the
                    // literal.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot insert rows when bound (only appending is supported).");
                }
            }
            
            /// <summary>
            /// Action not supported in bound mode. 
            /// </summary>
            public static string ActionNotSupportedIfBound {
                get {
                    // Passes get_ActionNotSupportedIfBound with its message literal.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Action not supported in bound mode.");
                }
            }
            
            /// <summary>
            /// OwnerDrawCellEventArgs has null Style. 
            /// </summary>
            public static string NullStyleInOwnerDraw {
                get {
                    // Passes get_NullStyleInOwnerDraw with its message literal.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "OwnerDrawCellEventArgs has null Style.");
                }
            }
            
            /// <summary>
            /// AutoSearchDelay must be &gt; 0. 
            /// </summary>
            public static string AutoSearchDelayMustBePositive {
                get {
                    // Passes get_AutoSearchDelayMustBePositive; '>' is a plain character in the C#
                    // literal and is escaped only in the XML summary.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "AutoSearchDelay must be > 0.");
                }
            }
            
            /// <summary>
            /// Source Row is not a node. 
            /// </summary>
            public static string SourceRowNotNode {
                get {
                    // Passes get_SourceRowNotNode with its message literal.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Source Row is not a node.");
                }
            }
            
            /// <summary>
            /// Cannot add Parent/Root nodes. 
            /// </summary>
            public static string CannotAddParentNode {
                get {
                    // Passes get_CannotAddParentNode with its message literal.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot add Parent/Root nodes.");
                }
            }
            
            /// <summary>
            /// Cannot find visible node. 
            /// </summary>
            public static string CannotFindVisibleNode {
                get {
                    // Passes get_CannotFindVisibleNode with its message literal.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot find visible node.");
                }
            }
            
            /// <summary>
            /// Cannot find location for new node. 
            /// </summary>
            public static string CannotFindNewNodeLocation {
                get {
                    // Passes get_CannotFindNewNodeLocation with its message literal.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot find location for new node.");
                }
            }
            
            /// <summary>
            /// Need target node argument for this type of move. 
            /// </summary>
            public static string NeedTargetNodeForMove {
                get {
                    // Passes get_NeedTargetNodeForMove with its message literal.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Need target node argument for this type of move.");
                }
            }
            
            /// <summary>
            /// Tree.Column property is not set to a valid column index. 
            /// </summary>
            public static string InvalidTreeColumnIndex {
                get {
                    // Passes get_InvalidTreeColumnIndex; 'Tree.Column' inside the text is plain
                    // wording.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Tree.Column property is not set to a valid column index.");
                }
            }
            
            /// <summary>
            /// Invalid file format. 
            /// </summary>
            public static string InvalidFileFormat {
                get {
                    // Passes get_InvalidFileFormat with its message literal.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Invalid file format.");
                }
            }
            
            /// <summary>
            /// Invalid parameters for Select method. 
            /// </summary>
            public static string InvalidSelectParam {
                get {
                    // Passes get_InvalidSelectParam with its message literal.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Invalid parameters for Select method.");
                }
            }
            
            /// <summary>
            /// Invalid style name. 
            /// </summary>
            public static string InvalidStyleName {
                get {
                    // Passes get_InvalidStyleName with its message literal.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Invalid style name.");
                }
            }
            
            /// <summary>
            /// Cannot remove built-in styles. 
            /// </summary>
            public static string CannotRemoveBuiltinStyle {
                get {
                    // Passes get_CannotRemoveBuiltinStyle with its message literal.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot remove built-in styles.");
                }
            }
            
            /// <summary>
            /// Style not found in Collection. 
            /// </summary>
            public static string StyleNotFound {
                get {
                    // Passes get_StyleNotFound with its message literal.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Style not found in Collection.");
                }
            }
            
            /// <summary>
            /// Invalid or duplicate style name. 
            /// </summary>
            public static string InvalidOrDuplicateStyleName {
                get {
                    // Passes get_InvalidOrDuplicateStyleName with its message literal.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Invalid or duplicate style name.");
                }
            }
            
            /// <summary>
            /// Mask placeHolder must be a printable character. 
            /// </summary>
            public static string BadMaskPlaceHolder {
                get {
                    // Passes get_BadMaskPlaceHolder with its message literal.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Mask placeHolder must be a printable character.");
                }
            }
            
            /// <summary>
            /// Style not defined. 
            /// </summary>
            public static string StyleNotDefined {
                get {
                    // Passes get_StyleNotDefined with its message literal.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Style not defined.");
                }
            }
            
            /// <summary>
            /// Cannot find 'BrateTra' node in Xml document. 
            /// </summary>
            public static string NoFlexGridInXml {
                get {
                    // Passes get_NoFlexGridInXml; the quoted node name 'BrateTra' in the literal
                    // is text only, with \' producing the apostrophes.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot find \'BrateTra\' node in Xml document.");
                }
            }
            
            /// <summary>
            /// Cannot print 
            /// </summary>
            public static string CannotPrint {
                get {
                    // Passes get_CannotPrint with 'Cannot print', a short literal without a
                    // trailing period.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot print");
                }
            }
        }
        
        /// <summary>
        /// Groups several resources together.
        /// </summary>
        /// 	<remarks>
        /// 	This class is for simple resources.  For example, you might
        /// 	have several strings associated with a context menu, and so you
        /// 	want to group them.  This class has methods for quickly getting
        /// 	at the resources.
        /// 	</remarks>
        public static class FormatBar {
            
            /// <summary>
            /// Key-to-English table for the bar-style dialog group, written only by the static
            /// constructor.
            /// </summary>
            private static System.Collections.Hashtable StringsHashTable;
            
            /// <summary>
            /// Fills all bar-style entries once, before first use of FormatBar; adding a key that
            /// already exists makes Hashtable.Add throw and leaves FormatBar unusable for the rest
            /// of the process.
            /// </summary>
            static FormatBar() {
                StringsHashTable = new System.Collections.Hashtable();
                StringsHashTable.Add("BarShape", "Bar Shape");
                StringsHashTable.Add("BarText", "Bar Text");
                // Two placeholders: String.Format with 'Task' and 'Gantt' yields 'Task (Gantt)',
                // so a translation may reorder {0} and {1} but must keep both.
                StringsHashTable.Add("BarTextFormat", "{0} ({1})");
                StringsHashTable.Add("BarType", "Bar Type:");
                // The BarType_ keys name the bar types shown in the dialog; their English texts
                // differ from the key suffixes, for example AutoTask maps to 'Auto Scheduled'.
                StringsHashTable.Add("BarType_AutoTask", "Auto Scheduled");
                StringsHashTable.Add("BarType_Deadline", "Deadline");
                StringsHashTable.Add("BarType_DurationOnly", "Duration Only");
                StringsHashTable.Add("BarType_InactiveDurationOnly", "Inactive Duration Only");
                StringsHashTable.Add("BarType_DurationOnlyMilestone", "Duration Only (Milestone)");
                StringsHashTable.Add("BarType_FinishOnly", "Finish Only");
                StringsHashTable.Add("BarType_GroupTask", "Group Task");
                StringsHashTable.Add("BarType_ManualTask", "Manually Scheduled");
                StringsHashTable.Add("BarType_Milestone", "Milestone");
                StringsHashTable.Add("BarType_Progress", "Progress Bar");
                StringsHashTable.Add("BarType_SummaryProgress", "Summary Progress Bar");
                StringsHashTable.Add("BarType_ProjectSummary", "Project Summary");
                StringsHashTable.Add("BarType_StartOnly", "Start Only");
                StringsHashTable.Add("BarType_SummaryTask", "Summary");
                StringsHashTable.Add("BarType_InactiveSummary", "Inactive Summary");
                StringsHashTable.Add("BarType_InactiveTask", "Inactive Task");
                StringsHashTable.Add("BarType_InactiveMilestone", "Inactive Milestone");
                StringsHashTable.Add("Bottom", "Bottom:");
                StringsHashTable.Add("Color", "Color:");
                StringsHashTable.Add("End", "End");
                StringsHashTable.Add("Left", "Left:");
                StringsHashTable.Add("Middle", "Middle");
                // The three dots are separate characters, not an ellipsis glyph.
                StringsHashTable.Add("More", "More...");
                StringsHashTable.Add("NamedColors", "Switch to Named Colors");
                StringsHashTable.Add("OfficePalette", "Switch to Office Palette");
                StringsHashTable.Add("Palette", "Palette");
                StringsHashTable.Add("Pattern", "Pattern:");
                StringsHashTable.Add("ProjectDefaultTaskName", "(Default)");
                // Same '&Reset' English as Common.Reset, stored again under this group's prefix.
                StringsHashTable.Add("Reset", "&Reset");
                StringsHashTable.Add("Right", "Right:");
                StringsHashTable.Add("Sample", "Sample");
                StringsHashTable.Add("Shape", "Shape:");
                StringsHashTable.Add("Start", "Start");
                StringsHashTable.Add("Title", "Bar Styles");
                StringsHashTable.Add("Top", "Top:");
                StringsHashTable.Add("BarHeight", "Bar height:");
                StringsHashTable.Add("BarHeightAdaptive", "Adaptive bar height");
                StringsHashTable.Add("UseCommonHeight", "Use common bar height settings");
                StringsHashTable.Add("Center", "Center:");
            }
            
            private static string GetStringValue(string key) {
                // Prefixes 'FormatBar.'; for example 'Reset' becomes 'FormatBar.Reset', a key
                // distinct from 'Common.Reset'.
                return StringsManager.GetCustomString(typeof(Strings), "FormatBar." + key, ((string)(StringsHashTable[key])), Strings.UICulture);
            }
            
            /// <summary>
            /// Bar Shape.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string BarShape {
                get {
                    // Sends 'FormatBar.BarShape' with 'Bar Shape'.
                    return GetStringValue("BarShape");
                }
            }
            
            /// <summary>
            /// Bar Text.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string BarText {
                get {
                    // Sends 'FormatBar.BarText' with 'Bar Text'.
                    return GetStringValue("BarText");
                }
            }
            
            /// <summary>
            /// {0} ({1}).
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string BarTextFormat {
                get {
                    // Sends 'FormatBar.BarTextFormat' with '{0} ({1})', a pattern needing two
                    // format arguments.
                    return GetStringValue("BarTextFormat");
                }
            }
            
            /// <summary>
            /// Bar Type:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string BarType {
                get {
                    // Sends 'FormatBar.BarType' with 'Bar Type:'.
                    return GetStringValue("BarType");
                }
            }
            
            /// <summary>
            /// Auto Scheduled.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string BarType_AutoTask {
                get {
                    // Sends 'FormatBar.BarType_AutoTask' with 'Auto Scheduled'.
                    return GetStringValue("BarType_AutoTask");
                }
            }
            
            /// <summary>
            /// Deadline.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string BarType_Deadline {
                get {
                    // Sends 'FormatBar.BarType_Deadline' with 'Deadline'.
                    return GetStringValue("BarType_Deadline");
                }
            }
            
            /// <summary>
            /// Duration Only.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string BarType_DurationOnly {
                get {
                    // Sends 'FormatBar.BarType_DurationOnly' with 'Duration Only'.
                    return GetStringValue("BarType_DurationOnly");
                }
            }
            
            /// <summary>
            /// Inactive Duration Only.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string BarType_InactiveDurationOnly {
                get {
                    // Sends 'FormatBar.BarType_InactiveDurationOnly' with 'Inactive Duration
                    // Only'.
                    return GetStringValue("BarType_InactiveDurationOnly");
                }
            }
            
            /// <summary>
            /// Duration Only (Milestone).
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string BarType_DurationOnlyMilestone {
                get {
                    // Sends 'FormatBar.BarType_DurationOnlyMilestone' with 'Duration Only
                    // (Milestone)'.
                    return GetStringValue("BarType_DurationOnlyMilestone");
                }
            }
            
            /// <summary>
            /// Finish Only.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string BarType_FinishOnly {
                get {
                    // Sends 'FormatBar.BarType_FinishOnly' with 'Finish Only'.
                    return GetStringValue("BarType_FinishOnly");
                }
            }
            
            /// <summary>
            /// Group Task.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string BarType_GroupTask {
                get {
                    // Sends 'FormatBar.BarType_GroupTask' with 'Group Task'.
                    return GetStringValue("BarType_GroupTask");
                }
            }
            
            /// <summary>
            /// Manually Scheduled.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string BarType_ManualTask {
                get {
                    // Sends 'FormatBar.BarType_ManualTask' with 'Manually Scheduled'.
                    return GetStringValue("BarType_ManualTask");
                }
            }
            
            /// <summary>
            /// Milestone.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string BarType_Milestone {
                get {
                    // Sends 'FormatBar.BarType_Milestone' with 'Milestone'.
                    return GetStringValue("BarType_Milestone");
                }
            }
            
            /// <summary>
            /// Progress Bar.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string BarType_Progress {
                get {
                    // Sends 'FormatBar.BarType_Progress' with 'Progress Bar'.
                    return GetStringValue("BarType_Progress");
                }
            }
            
            /// <summary>
            /// Summary Progress Bar.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string BarType_SummaryProgress {
                get {
                    // Sends 'FormatBar.BarType_SummaryProgress' with 'Summary Progress Bar'.
                    return GetStringValue("BarType_SummaryProgress");
                }
            }
            
            /// <summary>
            /// Project Summary.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string BarType_ProjectSummary {
                get {
                    // Sends 'FormatBar.BarType_ProjectSummary' with 'Project Summary'.
                    return GetStringValue("BarType_ProjectSummary");
                }
            }
            
            /// <summary>
            /// Start Only.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string BarType_StartOnly {
                get {
                    // Sends 'FormatBar.BarType_StartOnly' with 'Start Only'.
                    return GetStringValue("BarType_StartOnly");
                }
            }
            
            /// <summary>
            /// Summary.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string BarType_SummaryTask {
                get {
                    // Sends 'FormatBar.BarType_SummaryTask' with 'Summary', shorter than the key
                    // suffix suggests.
                    return GetStringValue("BarType_SummaryTask");
                }
            }
            
            /// <summary>
            /// Inactive Summary.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string BarType_InactiveSummary {
                get {
                    // Sends 'FormatBar.BarType_InactiveSummary' with 'Inactive Summary'.
                    return GetStringValue("BarType_InactiveSummary");
                }
            }
            
            /// <summary>
            /// Inactive Task.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string BarType_InactiveTask {
                get {
                    // Sends 'FormatBar.BarType_InactiveTask' with 'Inactive Task'.
                    return GetStringValue("BarType_InactiveTask");
                }
            }
            
            /// <summary>
            /// Inactive Milestone.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string BarType_InactiveMilestone {
                get {
                    // Sends 'FormatBar.BarType_InactiveMilestone' with 'Inactive Milestone'.
                    return GetStringValue("BarType_InactiveMilestone");
                }
            }
            
            /// <summary>
            /// Bottom:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Bottom {
                get {
                    // Sends 'FormatBar.Bottom' with 'Bottom:'; Timescale.Bottom is the colonless
                    // variant.
                    return GetStringValue("Bottom");
                }
            }
            
            /// <summary>
            /// Color:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Color {
                get {
                    // Sends 'FormatBar.Color' with 'Color:'; inside FormatBar the simple name
                    // Color means this property, not System.Drawing.Color, so code added here must
                    // qualify the type.
                    return GetStringValue("Color");
                }
            }
            
            /// <summary>
            /// End.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string End {
                get {
                    // Sends 'FormatBar.End' with 'End'.
                    return GetStringValue("End");
                }
            }
            
            /// <summary>
            /// Left:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Left {
                get {
                    // Sends 'FormatBar.Left' with 'Left:'.
                    return GetStringValue("Left");
                }
            }
            
            /// <summary>
            /// Middle.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Middle {
                get {
                    // Sends 'FormatBar.Middle' with 'Middle'.
                    return GetStringValue("Middle");
                }
            }
            
            /// <summary>
            /// More....
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string More {
                get {
                    // Sends 'FormatBar.More' with 'More...', three literal dots.
                    return GetStringValue("More");
                }
            }
            
            /// <summary>
            /// Switch to Named Colors.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string NamedColors {
                get {
                    // Sends 'FormatBar.NamedColors' with 'Switch to Named Colors'.
                    return GetStringValue("NamedColors");
                }
            }
            
            /// <summary>
            /// Switch to Office Palette.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string OfficePalette {
                get {
                    // Sends 'FormatBar.OfficePalette' with its 'Switch to ...' English text;
                    // OfficePalette and NamedColors read like the two directions of one toggle.
                    return GetStringValue("OfficePalette");
                }
            }
            
            /// <summary>
            /// Palette.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Palette {
                get {
                    // Sends 'FormatBar.Palette' with 'Palette'.
                    return GetStringValue("Palette");
                }
            }
            
            /// <summary>
            /// Pattern:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Pattern {
                get {
                    // Sends 'FormatBar.Pattern' with 'Pattern:'.
                    return GetStringValue("Pattern");
                }
            }
            
            /// <summary>
            /// (Default).
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ProjectDefaultTaskName {
                get {
                    // Sends 'FormatBar.ProjectDefaultTaskName' with '(Default)', the same English
                    // as several other '(Default)' keys but translatable on its own.
                    return GetStringValue("ProjectDefaultTaskName");
                }
            }
            
            /// <summary>
            /// &Reset.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Reset {
                get {
                    // Sends 'FormatBar.Reset' with '&Reset', whose ampersand marks the access key.
                    return GetStringValue("Reset");
                }
            }
            
            /// <summary>
            /// Right:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Right {
                get {
                    // Sends 'FormatBar.Right' with 'Right:'.
                    return GetStringValue("Right");
                }
            }
            
            /// <summary>
            /// Sample.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Sample {
                get {
                    // Sends 'FormatBar.Sample' with 'Sample'; FieldStyle.Sample is a separate key
                    // with the same text.
                    return GetStringValue("Sample");
                }
            }
            
            /// <summary>
            /// Shape:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Shape {
                get {
                    // Sends 'FormatBar.Shape' with 'Shape:'.
                    return GetStringValue("Shape");
                }
            }
            
            /// <summary>
            /// Start.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Start {
                get {
                    // Sends 'FormatBar.Start' with 'Start', without the colon that Common.Start
                    // has.
                    return GetStringValue("Start");
                }
            }
            
            /// <summary>
            /// Bar Styles.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Title {
                get {
                    // Sends 'FormatBar.Title' with 'Bar Styles'.
                    return GetStringValue("Title");
                }
            }
            
            /// <summary>
            /// Top:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Top {
                get {
                    // Sends 'FormatBar.Top' with 'Top:'.
                    return GetStringValue("Top");
                }
            }
            
            /// <summary>
            /// Bar height:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string BarHeight {
                get {
                    // Sends 'FormatBar.BarHeight' with 'Bar height:'.
                    return GetStringValue("BarHeight");
                }
            }
            
            /// <summary>
            /// Adaptive bar height.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string BarHeightAdaptive {
                get {
                    // Sends 'FormatBar.BarHeightAdaptive' with 'Adaptive bar height'.
                    return GetStringValue("BarHeightAdaptive");
                }
            }
            
            /// <summary>
            /// Use common bar height settings.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string UseCommonHeight {
                get {
                    // Sends 'FormatBar.UseCommonHeight' with 'Use common bar height settings'.
                    return GetStringValue("UseCommonHeight");
                }
            }
            
            /// <summary>
            /// Center:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Center {
                get {
                    // Sends 'FormatBar.Center' with 'Center:'; Timescale.Align_Center is a
                    // colonless variant under another key.
                    return GetStringValue("Center");
                }
            }
        }
        
        /// <summary>
        /// Groups several resources together.
        /// </summary>
        /// 	<remarks>
        /// 	This class is for simple resources.  For example, you might
        /// 	have several strings associated with a context menu, and so you
        /// 	want to group them.  This class has methods for quickly getting
        /// 	at the resources.
        /// 	</remarks>
        public static class FieldStyle {
            
            /// <summary>
            /// Key-to-English table for the field-style dialog group, written only by the static
            /// constructor.
            /// </summary>
            private static System.Collections.Hashtable StringsHashTable;
            
            /// <summary>
            /// Fills the seven entries before first use of FieldStyle; entry order here has no
            /// effect because lookups go by key.
            /// </summary>
            static FieldStyle() {
                StringsHashTable = new System.Collections.Hashtable();
                StringsHashTable.Add("BackColor", "Background Color:");
                StringsHashTable.Add("FieldStyles", "Field Styles");
                StringsHashTable.Add("Field", "Field:");
                StringsHashTable.Add("Fields", "Fields:");
                StringsHashTable.Add("UpdateSelTasks", "Update all selected tasks");
                StringsHashTable.Add("Font", "Font");
                StringsHashTable.Add("Sample", "Sample");
            }
            
            private static string GetStringValue(string key) {
                // Prefixes 'FieldStyle.'; for example 'Font' becomes 'FieldStyle.Font'.
                return StringsManager.GetCustomString(typeof(Strings), "FieldStyle." + key, ((string)(StringsHashTable[key])), Strings.UICulture);
            }
            
            /// <summary>
            /// Background Color:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string BackColor {
                get {
                    // Sends 'FieldStyle.BackColor' with 'Background Color:', longer than the key
                    // name.
                    return GetStringValue("BackColor");
                }
            }
            
            /// <summary>
            /// Field Styles.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string FieldStyles {
                get {
                    // Sends 'FieldStyle.FieldStyles' with 'Field Styles'; GanttView.FieldStyles
                    // has the same English under its own key.
                    return GetStringValue("FieldStyles");
                }
            }
            
            /// <summary>
            /// Field:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Field {
                get {
                    // Sends 'FieldStyle.Field' with 'Field:'; Fields is the plural label.
                    return GetStringValue("Field");
                }
            }
            
            /// <summary>
            /// Update all selected tasks.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string UpdateSelTasks {
                get {
                    // Sends 'FieldStyle.UpdateSelTasks' with 'Update all selected tasks'.
                    return GetStringValue("UpdateSelTasks");
                }
            }
            
            /// <summary>
            /// Fields:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Fields {
                get {
                    // Sends 'FieldStyle.Fields' with 'Fields:'.
                    return GetStringValue("Fields");
                }
            }
            
            /// <summary>
            /// Font.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Font {
                get {
                    // Sends 'FieldStyle.Font' with 'Font'; inside FieldStyle the simple name Font
                    // means this property, so code added here must qualify System.Drawing.Font.
                    return GetStringValue("Font");
                }
            }
            
            /// <summary>
            /// Sample.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Sample {
                get {
                    // Sends 'FieldStyle.Sample' with 'Sample'.
                    return GetStringValue("Sample");
                }
            }
        }
        
        /// <summary>
        /// Groups several resources together.
        /// </summary>
        /// 	<remarks>
        /// 	This class is for simple resources.  For example, you might
        /// 	have several strings associated with a context menu, and so you
        /// 	want to group them.  This class has methods for quickly getting
        /// 	at the resources.
        /// 	</remarks>
        public static class GanttView {
            
            /// <summary>
            /// Key-to-English table for the main Gantt view: menu and command captions, prompts,
            /// error texts and several format patterns.
            /// </summary>
            private static System.Collections.Hashtable StringsHashTable;
            
            /// <summary>
            /// Fills the whole GanttView table once at type initialization; a repeated key anywhere
            /// in this long list makes Hashtable.Add throw and every GanttView property fail with
            /// TypeInitializationException.
            /// </summary>
            static GanttView() {
                StringsHashTable = new System.Collections.Hashtable();
                StringsHashTable.Add("AddBlankRow", "Add Blank Row");
                StringsHashTable.Add("AddTask", "Add Task");
                StringsHashTable.Add("AddSummaryTask", "Add Summary Task");
                StringsHashTable.Add("BadXml", "Bad RenvaLin XML.");
                StringsHashTable.Add("BarStyles", "Bar Styles");
                StringsHashTable.Add("CannotDeleteProjectSummaryTask", "You cannot delete a project summary task.");
                // \' in a C# string is just an apostrophe, so the text reads You can't inactivate
                // a task that's in progress.
                StringsHashTable.Add("CannotInactivateTask", "You can\'t inactivate a task that\'s in progress.");
                StringsHashTable.Add("CannotInsertTask", "You cannot insert tasks before a project summary task.");
                StringsHashTable.Add("ChangeWorkingTime", "Change Working Time");
                StringsHashTable.Add("CircularReference", "This task contains a circular reference");
                StringsHashTable.Add("Columns", "Columns");
                StringsHashTable.Add("Confirmation", "Confirmation");
                StringsHashTable.Add("ConstraintLinkError", "Possible scheduling conflict between a constraint and linked task");
                StringsHashTable.Add("CreateTask", "Create Task");
                // Holds both 'ddd' and the composite placeholder {0}; String.Format replaces only
                // {0} and leaves 'ddd' as written.
                StringsHashTable.Add("DefaultDateFormat", "ddd {0}");
                StringsHashTable.Add("DeleteTask", "Delete Task");
                // The five Duration_ texts begin with a space so they can follow a number
                // directly, for example 5 plus ' day(s)' gives '5 day(s)'; translations must keep
                // that leading space.
                StringsHashTable.Add("Duration_Days", " day(s)");
                StringsHashTable.Add("Duration_Hours", " hour(s)");
                StringsHashTable.Add("Duration_Minutes", " minute(s)");
                StringsHashTable.Add("Duration_Months", " month(s)");
                StringsHashTable.Add("Duration_Weeks", " week(s)");
                // Pipe-separated description and pattern pairs, the layout FileDialog.Filter
                // expects: two pairs here, so the pipe count stays odd; translate only the
                // descriptions.
                StringsHashTable.Add("FileNameFilter", "XML files|*.xml|All files|*.*");
                StringsHashTable.Add("Filter", "Filter");
                StringsHashTable.Add("GridColumns", "Grid Columns");
                StringsHashTable.Add("GroupBy", "Group By");
                StringsHashTable.Add("GroupBy_TaskMode", "Task Mode");
                StringsHashTable.Add("GroupBy_TaskCompleteVsTaskIncomplete", "Task Complete vs Task Incomplete");
                StringsHashTable.Add("GroupBy_Duration", "Duration");
                StringsHashTable.Add("GroupBy_Milestones", "Milestones");
                StringsHashTable.Add("GroupBy_Resource", "Resource");
                StringsHashTable.Add("GroupBy_Status", "Status");
                StringsHashTable.Add("GroupBy_ConstraintType", "Constraint Type");
                StringsHashTable.Add("GroupBy_ClearGroup", "Clear Group");
                StringsHashTable.Add("GroupBy_NewGroupBy", "New Group By");
                StringsHashTable.Add("GroupBy_MaintainHierarchy", "Maintain Hierarchy");
                StringsHashTable.Add("IndentTask", "Indent Task");
                StringsHashTable.Add("LinkConflictError", "Possible scheduling conflict with a linked task");
                StringsHashTable.Add("LoadFromXml", "Load From XML File");
                // Single-placeholder titles: formatting MarqueeTaskTitle with 'Design' gives
                // 'Task: Design'.
                StringsHashTable.Add("MarqueeMilestoneTitle", "Milestone: {0}");
                StringsHashTable.Add("MarqueeTaskTitle", "Task: {0}");
                StringsHashTable.Add("MoveDown", "Move Down");
                StringsHashTable.Add("SplitTask", "Split Task");
                StringsHashTable.Add("Inactive", "Inactive");
                StringsHashTable.Add("MoveTaskDown", "Move Task Down");
                StringsHashTable.Add("MoveTaskUp", "Move Task Up");
                StringsHashTable.Add("MoveUp", "Move Up");
                // The angle brackets are literal characters that mark placeholder names, not
                // markup.
                StringsHashTable.Add("NewTaskName", "<New Task>");
                StringsHashTable.Add("NewSummaryTaskName", "<New Summary Task>");
                StringsHashTable.Add("ProgressLine", "Progress Line");
                StringsHashTable.Add("ProjectInformation", "Project Information");
                StringsHashTable.Add("ProjectResources", "Project Resources");
                StringsHashTable.Add("OutdentTask", "Outdent Task");
                StringsHashTable.Add("ShowProjectSummary", "Show Project Summary");
                StringsHashTable.Add("SaveAsXml", "Save As XML File");
                // Range pattern: formatting with 'Jan' and 'Mar' gives 'Jan - Mar'.
                StringsHashTable.Add("ScaleLabelRangeFormat", "{0} - {1}");
                StringsHashTable.Add("ScrollToTask", "Scroll to Task");
                // \" yields a double quote, so formatting with 'Design' gives: Are you sure you
                // want to delete the "Design" task?
                StringsHashTable.Add("SureToDelete", "Are you sure you want to delete the \"{0}\" task?");
                StringsHashTable.Add("SureToDeleteTasks", "Are you sure you want to delete {0} tasks?");
                // \n puts the {0} part on a second line, so formatted text spans two lines.
                StringsHashTable.Add("TaskGoesPastDeadline", "This task goes past its deadline\non {0}");
                StringsHashTable.Add("TaskInformation", "Task Information");
                StringsHashTable.Add("LinkInformation", "Link Information");
                StringsHashTable.Add("Timescale", "Timescale");
                StringsHashTable.Add("UnnamedTaskBrief", "Unnamed");
                StringsHashTable.Add("Zoom", "Zoom");
                StringsHashTable.Add("ZoomDialog", "Zoom...");
                StringsHashTable.Add("ZoomEntireProject", "Zoom Entire Project");
                StringsHashTable.Add("ZoomIn", "Zoom In");
                StringsHashTable.Add("ZoomOut", "Zoom Out");
                StringsHashTable.Add("ZoomSelectedTask", "Zoom Selected Task");
                StringsHashTable.Add("Print", "Print");
                StringsHashTable.Add("NoFilter", "No Filter");
                StringsHashTable.Add("CompletedTasks", "Completed Tasks");
                StringsHashTable.Add("DateRange", "Date Range...");
                StringsHashTable.Add("IncompleteTasks", "Incomplete Tasks");
                StringsHashTable.Add("LateTasks", "Late Tasks");
                StringsHashTable.Add("Milestones", "Milestones");
                StringsHashTable.Add("SummaryTasks", "Summary Tasks");
                StringsHashTable.Add("TasksWithDurationOnly", "Tasks With Duration Only");
                StringsHashTable.Add("UsingResource", "Using Resource...");
                StringsHashTable.Add("AdvancedFilter", "Advanced Filter...");
                StringsHashTable.Add("MoreFilters", "More Filters...");
                StringsHashTable.Add("ShowRelatedSummaryRows", "Show Related Summary Rows");
                StringsHashTable.Add("SortByName", "By Name");
                StringsHashTable.Add("SortByStartDate", "By Start Date");
                StringsHashTable.Add("SortByFinishDate", "By Finish Date");
                StringsHashTable.Add("SortByDuration", "By Duration");
                StringsHashTable.Add("RemoveSort", "Remove Sort");
                StringsHashTable.Add("SortBy", "Sort By...");
                StringsHashTable.Add("Sort", "Sort");
                StringsHashTable.Add("FieldStyles", "Field Styles");
                StringsHashTable.Add("Undo", "Undo");
                StringsHashTable.Add("Redo", "Redo");
                StringsHashTable.Add("LayoutFormShowStartFinish", "Highlight project start and finish dates");
                StringsHashTable.Add("LayoutFormShowToday", "Highlight today\'s date");
                StringsHashTable.Add("LayoutFormShowNonworkingTime", "Highlight non-working time");
                StringsHashTable.Add("LayoutFormCaption", "Layout");
                StringsHashTable.Add("LayoutFormShowLinks", "Show link lines");
                StringsHashTable.Add("SplitTaskHtml", "<table><tr><td><img src=\'res://SplitTask\'></td></tr><tr><td> Split Task: {0}</td></tr><tr><td> Scheduled Start: {1}</td></tr></table><hr>Click to insert a split on the task.");
            }
            
            private static string GetStringValue(string key) {
                // Prefixes 'GanttView.'; for example 'Zoom' becomes 'GanttView.Zoom'.
                return StringsManager.GetCustomString(typeof(Strings), "GanttView." + key, ((string)(StringsHashTable[key])), Strings.UICulture);
            }
            
            /// <summary>
            /// Add Blank Row.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string AddBlankRow {
                get {
                    // Sends 'GanttView.AddBlankRow' with 'Add Blank Row'.
                    return GetStringValue("AddBlankRow");
                }
            }
            
            /// <summary>
            /// Add Task.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string AddTask {
                get {
                    // Sends 'GanttView.AddTask' with 'Add Task'.
                    return GetStringValue("AddTask");
                }
            }
            
            /// <summary>
            /// Add Summary Task.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string AddSummaryTask {
                get {
                    // Sends 'GanttView.AddSummaryTask' with 'Add Summary Task'.
                    return GetStringValue("AddSummaryTask");
                }
            }
            
            /// <summary>
            /// Bad RenvaLin XML.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string BadXml {
                get {
                    // Sends 'GanttView.BadXml' with 'Bad RenvaLin XML.'; the product word in the
                    // text is a fixed literal, not filled from a placeholder.
                    return GetStringValue("BadXml");
                }
            }
            
            /// <summary>
            /// Bar Styles.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string BarStyles {
                get {
                    // Sends 'GanttView.BarStyles' with 'Bar Styles', the same English as
                    // FormatBar.Title.
                    return GetStringValue("BarStyles");
                }
            }
            
            /// <summary>
            /// You cannot delete a project summary task..
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string CannotDeleteProjectSummaryTask {
                get {
                    // Sends 'GanttView.CannotDeleteProjectSummaryTask' with its full-sentence
                    // English.
                    return GetStringValue("CannotDeleteProjectSummaryTask");
                }
            }
            
            /// <summary>
            /// You can't inactivate a task that's in progress..
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string CannotInactivateTask {
                get {
                    // Sends 'GanttView.CannotInactivateTask'; its English contains two apostrophes
                    // from the \' escapes in the table.
                    return GetStringValue("CannotInactivateTask");
                }
            }
            
            /// <summary>
            /// You cannot insert tasks before a project summary task..
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string CannotInsertTask {
                get {
                    // Sends 'GanttView.CannotInsertTask' with its full-sentence English.
                    return GetStringValue("CannotInsertTask");
                }
            }
            
            /// <summary>
            /// Change Working Time.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ChangeWorkingTime {
                get {
                    // Sends 'GanttView.ChangeWorkingTime' with 'Change Working Time', the same
                    // English as WorkTime.Title.
                    return GetStringValue("ChangeWorkingTime");
                }
            }
            
            /// <summary>
            /// This task contains a circular reference.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string CircularReference {
                get {
                    // Sends 'GanttView.CircularReference' with its English, which has no trailing
                    // period.
                    return GetStringValue("CircularReference");
                }
            }
            
            /// <summary>
            /// Columns.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Columns {
                get {
                    // Sends 'GanttView.Columns' with 'Columns'; inside GanttView the simple name
                    // Columns means this property, so code here must write Strings.Columns to
                    // reach the Columns group.
                    return GetStringValue("Columns");
                }
            }
            
            /// <summary>
            /// Confirmation.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Confirmation {
                get {
                    // Sends 'GanttView.Confirmation' with 'Confirmation'.
                    return GetStringValue("Confirmation");
                }
            }
            
            /// <summary>
            /// Possible scheduling conflict between a constraint and linked task.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ConstraintLinkError {
                get {
                    // Sends 'GanttView.ConstraintLinkError' with its English warning text.
                    return GetStringValue("ConstraintLinkError");
                }
            }
            
            /// <summary>
            /// Create Task.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string CreateTask {
                get {
                    // Sends 'GanttView.CreateTask' with 'Create Task'.
                    return GetStringValue("CreateTask");
                }
            }
            
            /// <summary>
            /// ddd {0}.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string DefaultDateFormat {
                get {
                    // Sends 'GanttView.DefaultDateFormat' with 'ddd {0}'.
                    return GetStringValue("DefaultDateFormat");
                }
            }
            
            /// <summary>
            /// Delete Task.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string DeleteTask {
                get {
                    // Sends 'GanttView.DeleteTask' with 'Delete Task'.
                    return GetStringValue("DeleteTask");
                }
            }
            
            /// <summary>
            ///  day(s).
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Duration_Days {
                get {
                    // Sends 'GanttView.Duration_Days' with ' day(s)', leading space included.
                    return GetStringValue("Duration_Days");
                }
            }
            
            /// <summary>
            ///  hour(s).
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Duration_Hours {
                get {
                    // Sends 'GanttView.Duration_Hours' with ' hour(s)', leading space included.
                    return GetStringValue("Duration_Hours");
                }
            }
            
            /// <summary>
            ///  minute(s).
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Duration_Minutes {
                get {
                    // Sends 'GanttView.Duration_Minutes' with ' minute(s)', leading space
                    // included.
                    return GetStringValue("Duration_Minutes");
                }
            }
            
            /// <summary>
            ///  month(s).
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Duration_Months {
                get {
                    // Sends 'GanttView.Duration_Months' with ' month(s)', leading space included.
                    return GetStringValue("Duration_Months");
                }
            }
            
            /// <summary>
            ///  week(s).
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Duration_Weeks {
                get {
                    // Sends 'GanttView.Duration_Weeks' with ' week(s)', leading space included.
                    return GetStringValue("Duration_Weeks");
                }
            }
            
            /// <summary>
            /// XML files|*.xml|All files|*.*.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string FileNameFilter {
                get {
                    // Sends 'GanttView.FileNameFilter' with the two-pair XML and all-files filter
                    // text.
                    return GetStringValue("FileNameFilter");
                }
            }
            
            /// <summary>
            /// Filter.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Filter {
                get {
                    // Sends 'GanttView.Filter' with 'Filter'; inside GanttView the simple name
                    // Filter means this property, not the Filter group.
                    return GetStringValue("Filter");
                }
            }
            
            /// <summary>
            /// Grid Columns.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string GridColumns {
                get {
                    // Sends 'GanttView.GridColumns' with 'Grid Columns'.
                    return GetStringValue("GridColumns");
                }
            }
            
            /// <summary>
            /// Group By.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string GroupBy {
                get {
                    // Sends 'GanttView.GroupBy' with 'Group By'; Group.GroupBy has the same
                    // English under another key.
                    return GetStringValue("GroupBy");
                }
            }
            
            /// <summary>
            /// Task Mode.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string GroupBy_TaskMode {
                get {
                    // Sends 'GanttView.GroupBy_TaskMode' with 'Task Mode'.
                    return GetStringValue("GroupBy_TaskMode");
                }
            }
            
            /// <summary>
            /// Task Complete vs Task Incomplete.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string GroupBy_TaskCompleteVsTaskIncomplete {
                get {
                    // Sends 'GanttView.GroupBy_TaskCompleteVsTaskIncomplete' with 'Task Complete
                    // vs Task Incomplete'.
                    return GetStringValue("GroupBy_TaskCompleteVsTaskIncomplete");
                }
            }
            
            /// <summary>
            /// Duration.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string GroupBy_Duration {
                get {
                    // Sends 'GanttView.GroupBy_Duration' with 'Duration'.
                    return GetStringValue("GroupBy_Duration");
                }
            }
            
            /// <summary>
            /// Milestones.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string GroupBy_Milestones {
                get {
                    // Sends 'GanttView.GroupBy_Milestones' with 'Milestones'.
                    return GetStringValue("GroupBy_Milestones");
                }
            }
            
            /// <summary>
            /// Resource.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string GroupBy_Resource {
                get {
                    // Sends 'GanttView.GroupBy_Resource' with 'Resource'.
                    return GetStringValue("GroupBy_Resource");
                }
            }
            
            /// <summary>
            /// Status.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string GroupBy_Status {
                get {
                    // Sends 'GanttView.GroupBy_Status' with 'Status'.
                    return GetStringValue("GroupBy_Status");
                }
            }
            
            /// <summary>
            /// Constraint Type.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string GroupBy_ConstraintType {
                get {
                    // Sends 'GanttView.GroupBy_ConstraintType' with 'Constraint Type'.
                    return GetStringValue("GroupBy_ConstraintType");
                }
            }
            
            /// <summary>
            /// Clear Group.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string GroupBy_ClearGroup {
                get {
                    // Sends 'GanttView.GroupBy_ClearGroup' with 'Clear Group'.
                    return GetStringValue("GroupBy_ClearGroup");
                }
            }
            
            /// <summary>
            /// New Group By.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string GroupBy_NewGroupBy {
                get {
                    // Sends 'GanttView.GroupBy_NewGroupBy' with 'New Group By'.
                    return GetStringValue("GroupBy_NewGroupBy");
                }
            }
            
            /// <summary>
            /// Maintain Hierarchy.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string GroupBy_MaintainHierarchy {
                get {
                    // Sends 'GanttView.GroupBy_MaintainHierarchy' with 'Maintain Hierarchy'.
                    return GetStringValue("GroupBy_MaintainHierarchy");
                }
            }
            
            /// <summary>
            /// Indent Task.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string IndentTask {
                get {
                    // Sends 'GanttView.IndentTask' with 'Indent Task'; OutdentTask is its
                    // opposite.
                    return GetStringValue("IndentTask");
                }
            }
            
            /// <summary>
            /// Possible scheduling conflict with a linked task.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string LinkConflictError {
                get {
                    // Sends 'GanttView.LinkConflictError' with its English warning text.
                    return GetStringValue("LinkConflictError");
                }
            }
            
            /// <summary>
            /// Load From XML File.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string LoadFromXml {
                get {
                    // Sends 'GanttView.LoadFromXml' with 'Load From XML File'; SaveAsXml is its
                    // counterpart.
                    return GetStringValue("LoadFromXml");
                }
            }
            
            /// <summary>
            /// Milestone: {0}.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string MarqueeMilestoneTitle {
                get {
                    // Sends 'GanttView.MarqueeMilestoneTitle' with 'Milestone: {0}', one format
                    // argument.
                    return GetStringValue("MarqueeMilestoneTitle");
                }
            }
            
            /// <summary>
            /// Task: {0}.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string MarqueeTaskTitle {
                get {
                    // Sends 'GanttView.MarqueeTaskTitle' with 'Task: {0}', one format argument.
                    return GetStringValue("MarqueeTaskTitle");
                }
            }
            
            /// <summary>
            /// Move Down.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string MoveDown {
                get {
                    // Sends 'GanttView.MoveDown' with 'Move Down'.
                    return GetStringValue("MoveDown");
                }
            }
            
            /// <summary>
            /// Split Task.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string SplitTask {
                get {
                    // Sends 'GanttView.SplitTask' with 'Split Task'; SplitTaskHtml below is the
                    // formatted HTML variant.
                    return GetStringValue("SplitTask");
                }
            }
            
            /// <summary>
            /// &lt;table&gt;&lt;tr&gt;&lt;td&gt;&lt;img src=&apos;res://SplitTask&apos;&gt;&lt;/td&gt;&lt;/tr&gt;&lt;tr&gt;&lt;td&gt; Split Task: {0}&lt;/td&gt;&lt;/tr&gt;&lt;tr&gt;&lt;td&gt; Scheduled Start: {1}&lt;/td&gt;&lt;/tr&gt;&lt;/table&gt;&lt;hr&gt;Click to insert a split on the task..
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string SplitTaskHtml {
                get {
                    // Sends 'GanttView.SplitTaskHtml' with the HTML table pattern whose {0} and
                    // {1} fill the split-task and scheduled-start cells.
                    return GetStringValue("SplitTaskHtml");
                }
            }
            
            /// <summary>
            /// Inactive.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Inactive {
                get {
                    // Sends 'GanttView.Inactive' with 'Inactive'.
                    return GetStringValue("Inactive");
                }
            }
            
            /// <summary>
            /// Move Task Down.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string MoveTaskDown {
                get {
                    // Sends 'GanttView.MoveTaskDown' with 'Move Task Down'.
                    return GetStringValue("MoveTaskDown");
                }
            }
            
            /// <summary>
            /// Move Task Up.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string MoveTaskUp {
                get {
                    // Sends 'GanttView.MoveTaskUp' with 'Move Task Up'.
                    return GetStringValue("MoveTaskUp");
                }
            }
            
            /// <summary>
            /// Move Up.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string MoveUp {
                get {
                    // Sends 'GanttView.MoveUp' with 'Move Up'.
                    return GetStringValue("MoveUp");
                }
            }
            
            /// <summary>
            /// &lt;New Summary Task&gt;.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string NewSummaryTaskName {
                get {
                    // Sends 'GanttView.NewSummaryTaskName' with '<New Summary Task>', angle
                    // brackets included.
                    return GetStringValue("NewSummaryTaskName");
                }
            }
            
            /// <summary>
            /// &lt;New Task&gt;.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string NewTaskName {
                get {
                    // Sends 'GanttView.NewTaskName' with '<New Task>', angle brackets included.
                    return GetStringValue("NewTaskName");
                }
            }
            
            /// <summary>
            /// Progress Line.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ProgressLine {
                get {
                    // Sends 'GanttView.ProgressLine' with 'Progress Line'; inside GanttView this
                    // property hides the ProgressLine group class.
                    return GetStringValue("ProgressLine");
                }
            }
            
            /// <summary>
            /// Project Information.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ProjectInformation {
                get {
                    // Sends 'GanttView.ProjectInformation' with 'Project Information', the same
                    // English as Project.Title.
                    return GetStringValue("ProjectInformation");
                }
            }
            
            /// <summary>
            /// Project Resources.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ProjectResources {
                get {
                    // Sends 'GanttView.ProjectResources' with 'Project Resources'.
                    return GetStringValue("ProjectResources");
                }
            }
            
            /// <summary>
            /// Outdent Task.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string OutdentTask {
                get {
                    // Sends 'GanttView.OutdentTask' with 'Outdent Task'.
                    return GetStringValue("OutdentTask");
                }
            }
            
            /// <summary>
            /// Show Project Summary.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ShowProjectSummary {
                get {
                    // Sends 'GanttView.ShowProjectSummary' with 'Show Project Summary'.
                    return GetStringValue("ShowProjectSummary");
                }
            }
            
            /// <summary>
            /// Save As XML File.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string SaveAsXml {
                get {
                    // Sends 'GanttView.SaveAsXml' with 'Save As XML File'.
                    return GetStringValue("SaveAsXml");
                }
            }
            
            /// <summary>
            /// {0} - {1}.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ScaleLabelRangeFormat {
                get {
                    // Sends 'GanttView.ScaleLabelRangeFormat' with '{0} - {1}', two format
                    // arguments.
                    return GetStringValue("ScaleLabelRangeFormat");
                }
            }
            
            /// <summary>
            /// Scroll to Task.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ScrollToTask {
                get {
                    // Sends 'GanttView.ScrollToTask' with 'Scroll to Task'.
                    return GetStringValue("ScrollToTask");
                }
            }
            
            /// <summary>
            /// Are you sure you want to delete the &quot;{0}&quot; task?.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string SureToDelete {
                get {
                    // Sends 'GanttView.SureToDelete' with the quoted single-task prompt, one
                    // format argument.
                    return GetStringValue("SureToDelete");
                }
            }
            
            /// <summary>
            /// Are you sure you want to delete {0} tasks?.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string SureToDeleteTasks {
                get {
                    // Sends 'GanttView.SureToDeleteTasks' with the multi-task prompt: formatting
                    // with 3 gives 'Are you sure you want to delete 3 tasks?'.
                    return GetStringValue("SureToDeleteTasks");
                }
            }
            
            /// <summary>
            /// This task goes past its deadline
            /// on {0}.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string TaskGoesPastDeadline {
                get {
                    // Sends 'GanttView.TaskGoesPastDeadline' with its two-line text, split by \n
                    // before 'on {0}'.
                    return GetStringValue("TaskGoesPastDeadline");
                }
            }
            
            /// <summary>
            /// Task Information.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string TaskInformation {
                get {
                    // Sends 'GanttView.TaskInformation' with 'Task Information', the same English
                    // as Task.Title.
                    return GetStringValue("TaskInformation");
                }
            }
            
            /// <summary>
            /// Link Information.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string LinkInformation {
                get {
                    // Sends 'GanttView.LinkInformation' with 'Link Information', the same English
                    // as Task.LinkFormTitle.
                    return GetStringValue("LinkInformation");
                }
            }
            
            /// <summary>
            /// Timescale.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Timescale {
                get {
                    // Sends 'GanttView.Timescale' with 'Timescale'; inside GanttView the simple
                    // name Timescale means this property, not the Timescale group.
                    return GetStringValue("Timescale");
                }
            }
            
            /// <summary>
            /// Unnamed.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string UnnamedTaskBrief {
                get {
                    // Sends 'GanttView.UnnamedTaskBrief' with 'Unnamed'; Task.UnnamedTaskName is
                    // the bracketed '<unnamed>' variant.
                    return GetStringValue("UnnamedTaskBrief");
                }
            }
            
            /// <summary>
            /// Zoom.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Zoom {
                get {
                    // Sends 'GanttView.Zoom' with 'Zoom'; inside GanttView the simple name Zoom
                    // means this property, so code here must write Strings.Zoom to reach the Zoom
                    // group.
                    return GetStringValue("Zoom");
                }
            }
            
            /// <summary>
            /// Zoom....
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ZoomDialog {
                get {
                    // Sends 'GanttView.ZoomDialog' with 'Zoom...', three literal dots.
                    return GetStringValue("ZoomDialog");
                }
            }
            
            /// <summary>
            /// Zoom Entire Project.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ZoomEntireProject {
                get {
                    // Sends 'GanttView.ZoomEntireProject' with 'Zoom Entire Project'.
                    return GetStringValue("ZoomEntireProject");
                }
            }
            
            /// <summary>
            /// Zoom In.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ZoomIn {
                get {
                    // Sends 'GanttView.ZoomIn' with 'Zoom In'.
                    return GetStringValue("ZoomIn");
                }
            }
            
            /// <summary>
            /// Zoom Out.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ZoomOut {
                get {
                    // Sends 'GanttView.ZoomOut' with 'Zoom Out'.
                    return GetStringValue("ZoomOut");
                }
            }
            
            /// <summary>
            /// Zoom Selected Task.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ZoomSelectedTask {
                get {
                    // Sends 'GanttView.ZoomSelectedTask' with 'Zoom Selected Task'.
                    return GetStringValue("ZoomSelectedTask");
                }
            }
            
            /// <summary>
            /// Print.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Print {
                get {
                    // Sends 'GanttView.Print' with 'Print'; inside GanttView this property hides
                    // the Print group class.
                    return GetStringValue("Print");
                }
            }
            
            /// <summary>
            /// No Filter.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string NoFilter {
                get {
                    // Sends 'GanttView.NoFilter' with 'No Filter'.
                    return GetStringValue("NoFilter");
                }
            }
            
            /// <summary>
            /// Completed Tasks.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string CompletedTasks {
                get {
                    // Sends 'GanttView.CompletedTasks' with 'Completed Tasks'.
                    return GetStringValue("CompletedTasks");
                }
            }
            
            /// <summary>
            /// Date Range....
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string DateRange {
                get {
                    // Sends 'GanttView.DateRange' with 'Date Range...'.
                    return GetStringValue("DateRange");
                }
            }
            
            /// <summary>
            /// Incomplete Tasks.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string IncompleteTasks {
                get {
                    // Sends 'GanttView.IncompleteTasks' with 'Incomplete Tasks'.
                    return GetStringValue("IncompleteTasks");
                }
            }
            
            /// <summary>
            /// Late Tasks.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string LateTasks {
                get {
                    // Sends 'GanttView.LateTasks' with 'Late Tasks'.
                    return GetStringValue("LateTasks");
                }
            }
            
            /// <summary>
            /// Milestones.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Milestones {
                get {
                    // Sends 'GanttView.Milestones' with 'Milestones', the same English as
                    // GroupBy_Milestones under a separate key.
                    return GetStringValue("Milestones");
                }
            }
            
            /// <summary>
            /// Summary Tasks.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string SummaryTasks {
                get {
                    // Sends 'GanttView.SummaryTasks' with 'Summary Tasks'.
                    return GetStringValue("SummaryTasks");
                }
            }
            
            /// <summary>
            /// Tasks With Duration Only.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string TasksWithDurationOnly {
                get {
                    // Sends 'GanttView.TasksWithDurationOnly' with 'Tasks With Duration Only'.
                    return GetStringValue("TasksWithDurationOnly");
                }
            }
            
            /// <summary>
            /// Using Resource....
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string UsingResource {
                get {
                    // Sends 'GanttView.UsingResource' with 'Using Resource...';
                    // Filter.Title_UsingResource is the same words without dots.
                    return GetStringValue("UsingResource");
                }
            }
            
            /// <summary>
            /// Advanced Filter....
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string AdvancedFilter {
                get {
                    // Sends 'GanttView.AdvancedFilter' with 'Advanced Filter...'.
                    return GetStringValue("AdvancedFilter");
                }
            }
            
            /// <summary>
            /// More Filters....
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string MoreFilters {
                get {
                    // Sends 'GanttView.MoreFilters' with 'More Filters...'.
                    return GetStringValue("MoreFilters");
                }
            }
            
            /// <summary>
            /// Show Related Summary Rows.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ShowRelatedSummaryRows {
                get {
                    // Sends 'GanttView.ShowRelatedSummaryRows' with 'Show Related Summary Rows'.
                    return GetStringValue("ShowRelatedSummaryRows");
                }
            }
            
            /// <summary>
            /// By Name.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string SortByName {
                get {
                    // Sends 'GanttView.SortByName' with 'By Name'; the four SortBy keys omit the
                    // word Sort in their English.
                    return GetStringValue("SortByName");
                }
            }
            
            /// <summary>
            /// By Start Date.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string SortByStartDate {
                get {
                    // Sends 'GanttView.SortByStartDate' with 'By Start Date'.
                    return GetStringValue("SortByStartDate");
                }
            }
            
            /// <summary>
            /// By Finish Date.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string SortByFinishDate {
                get {
                    // Sends 'GanttView.SortByFinishDate' with 'By Finish Date'.
                    return GetStringValue("SortByFinishDate");
                }
            }
            
            /// <summary>
            /// By Duration.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string SortByDuration {
                get {
                    // Sends 'GanttView.SortByDuration' with 'By Duration'.
                    return GetStringValue("SortByDuration");
                }
            }
            
            /// <summary>
            /// Remove Sort.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string RemoveSort {
                get {
                    // Sends 'GanttView.RemoveSort' with 'Remove Sort'.
                    return GetStringValue("RemoveSort");
                }
            }
            
            /// <summary>
            /// Sort By....
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string SortBy {
                get {
                    // Sends 'GanttView.SortBy' with 'Sort By...'.
                    return GetStringValue("SortBy");
                }
            }
            
            /// <summary>
            /// Sort.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Sort {
                get {
                    // Sends 'GanttView.Sort' with 'Sort'; inside GanttView this property hides the
                    // Sort group class.
                    return GetStringValue("Sort");
                }
            }
            
            /// <summary>
            /// Field Styles.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string FieldStyles {
                get {
                    // Sends 'GanttView.FieldStyles' with 'Field Styles'.
                    return GetStringValue("FieldStyles");
                }
            }
            
            /// <summary>
            /// Undo.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Undo {
                get {
                    // Sends 'GanttView.Undo' with 'Undo'.
                    return GetStringValue("Undo");
                }
            }
            
            /// <summary>
            /// Redo.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Redo {
                get {
                    // Sends 'GanttView.Redo' with 'Redo'.
                    return GetStringValue("Redo");
                }
            }
            
            /// <summary>
            /// Highlight non-working time.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string LayoutFormShowNonworkingTime {
                get {
                    // Sends 'GanttView.LayoutFormShowNonworkingTime' with 'Highlight non-working
                    // time'.
                    return GetStringValue("LayoutFormShowNonworkingTime");
                }
            }
            
            /// <summary>
            /// Highlight project start and finish dates.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string LayoutFormShowStartFinish {
                get {
                    // Sends 'GanttView.LayoutFormShowStartFinish' with 'Highlight project start
                    // and finish dates'.
                    return GetStringValue("LayoutFormShowStartFinish");
                }
            }
            
            /// <summary>
            /// Highlight today&apos;s date.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string LayoutFormShowToday {
                get {
                    // Sends 'GanttView.LayoutFormShowToday' with its English, whose apostrophe
                    // comes from a \' escape.
                    return GetStringValue("LayoutFormShowToday");
                }
            }
            
            /// <summary>
            /// Layout.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string LayoutFormCaption {
                get {
                    // Sends 'GanttView.LayoutFormCaption' with 'Layout'.
                    return GetStringValue("LayoutFormCaption");
                }
            }
            
            /// <summary>
            /// Show link lines.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string LayoutFormShowLinks {
                get {
                    // Sends 'GanttView.LayoutFormShowLinks' with 'Show link lines'.
                    return GetStringValue("LayoutFormShowLinks");
                }
            }
        }
        
        /// <summary>
        /// Groups several resources together.
        /// </summary>
        /// 	<remarks>
        /// 	This class is for simple resources.  For example, you might
        /// 	have several strings associated with a context menu, and so you
        /// 	want to group them.  This class has methods for quickly getting
        /// 	at the resources.
        /// 	</remarks>
        public static class NewCalendar {
            
            /// <summary>
            /// Key-to-English table for the new-calendar dialog group, written only by the static
            /// constructor.
            /// </summary>
            private static System.Collections.Hashtable StringsHashTable;
            
            /// <summary>
            /// Fills the six entries once, before first use of NewCalendar.
            /// </summary>
            static NewCalendar() {
                StringsHashTable = new System.Collections.Hashtable();
                StringsHashTable.Add("Calendar", "calendar");
                // Numbering pattern: formatting with 2 gives 'Calendar 2'.
                StringsHashTable.Add("CalendarDefaultName", "Calendar {0}");
                StringsHashTable.Add("CreateEmptyCalendar", "Create an empty new calendar");
                StringsHashTable.Add("MakeCopy", "Make a copy of");
                StringsHashTable.Add("Name", "Name:");
                StringsHashTable.Add("Title", "Create New Calendar");
            }
            
            private static string GetStringValue(string key) {
                // Prefixes 'NewCalendar.'; for example 'Name' becomes 'NewCalendar.Name', distinct
                // from 'WorkTime.Name' and 'Filter.Name'.
                return StringsManager.GetCustomString(typeof(Strings), "NewCalendar." + key, ((string)(StringsHashTable[key])), Strings.UICulture);
            }
            
            /// <summary>
            /// calendar.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Calendar {
                get {
                    // Sends 'NewCalendar.Calendar' with 'calendar', all lowercase, unlike the
                    // capitalized Calendar entries in other groups.
                    return GetStringValue("Calendar");
                }
            }
            
            /// <summary>
            /// Calendar {0}.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string CalendarDefaultName {
                get {
                    // Sends 'NewCalendar.CalendarDefaultName' with 'Calendar {0}', one format
                    // argument.
                    return GetStringValue("CalendarDefaultName");
                }
            }
            
            /// <summary>
            /// Create an empty new calendar.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string CreateEmptyCalendar {
                get {
                    // Sends 'NewCalendar.CreateEmptyCalendar' with 'Create an empty new calendar'.
                    return GetStringValue("CreateEmptyCalendar");
                }
            }
            
            /// <summary>
            /// Make a copy of.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string MakeCopy {
                get {
                    // Sends 'NewCalendar.MakeCopy' with 'Make a copy of', an unfinished phrase
                    // with no placeholder.
                    return GetStringValue("MakeCopy");
                }
            }
            
            /// <summary>
            /// Name:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Name {
                get {
                    // Sends 'NewCalendar.Name' with 'Name:'.
                    return GetStringValue("Name");
                }
            }
            
            /// <summary>
            /// Create New Calendar.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Title {
                get {
                    // Sends 'NewCalendar.Title' with 'Create New Calendar'.
                    return GetStringValue("Title");
                }
            }
        }
        
        /// <summary>
        /// Groups several resources together.
        /// </summary>
        /// 	<remarks>
        /// 	This class is for simple resources.  For example, you might
        /// 	have several strings associated with a context menu, and so you
        /// 	want to group them.  This class has methods for quickly getting
        /// 	at the resources.
        /// 	</remarks>
        public static class ProgressLine {
            
            /// <summary>
            /// Key-to-English table for the progress-line dialog group, written only by the static
            /// constructor.
            /// </summary>
            private static System.Collections.Hashtable StringsHashTable;
            
            /// <summary>
            /// Fills the nine entries once, before first use of ProgressLine.
            /// </summary>
            static ProgressLine() {
                StringsHashTable = new System.Collections.Hashtable();
                StringsHashTable.Add("Antialiasing", "Antialiasing");
                StringsHashTable.Add("Display", "Display");
                StringsHashTable.Add("LineColor", "Line Color:");
                StringsHashTable.Add("LineType", "Line Type:");
                StringsHashTable.Add("ProgressLineStyle", "Progress Line Style");
                StringsHashTable.Add("ProgressPointColor", "Progress Point Color:");
                StringsHashTable.Add("ProgressPointShape", "Progress Point Shape:");
                StringsHashTable.Add("StatusDate", "Status Date:");
                StringsHashTable.Add("Title", "Progress Line");
            }
            
            private static string GetStringValue(string key) {
                // Prefixes 'ProgressLine.'; for example 'Title' becomes 'ProgressLine.Title',
                // distinct from 'GanttView.ProgressLine' though both hold 'Progress Line'.
                return StringsManager.GetCustomString(typeof(Strings), "ProgressLine." + key, ((string)(StringsHashTable[key])), Strings.UICulture);
            }
            
            /// <summary>
            /// Antialiasing.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Antialiasing {
                get {
                    // Sends 'ProgressLine.Antialiasing' with 'Antialiasing'.
                    return GetStringValue("Antialiasing");
                }
            }
            
            /// <summary>
            /// Display.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Display {
                get {
                    // Sends 'ProgressLine.Display' with 'Display'.
                    return GetStringValue("Display");
                }
            }
            
            /// <summary>
            /// Line Color:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string LineColor {
                get {
                    // Sends 'ProgressLine.LineColor' with 'Line Color:'.
                    return GetStringValue("LineColor");
                }
            }
            
            /// <summary>
            /// Line Type:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string LineType {
                get {
                    // Sends 'ProgressLine.LineType' with 'Line Type:'.
                    return GetStringValue("LineType");
                }
            }
            
            /// <summary>
            /// Progress Line Style.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ProgressLineStyle {
                get {
                    // Sends 'ProgressLine.ProgressLineStyle' with 'Progress Line Style'.
                    return GetStringValue("ProgressLineStyle");
                }
            }
            
            /// <summary>
            /// Progress Point Color:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ProgressPointColor {
                get {
                    // Sends 'ProgressLine.ProgressPointColor' with 'Progress Point Color:'.
                    return GetStringValue("ProgressPointColor");
                }
            }
            
            /// <summary>
            /// Progress Point Shape:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ProgressPointShape {
                get {
                    // Sends 'ProgressLine.ProgressPointShape' with 'Progress Point Shape:'.
                    return GetStringValue("ProgressPointShape");
                }
            }
            
            /// <summary>
            /// Status Date:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string StatusDate {
                get {
                    // Sends 'ProgressLine.StatusDate' with 'Status Date:'.
                    return GetStringValue("StatusDate");
                }
            }
            
            /// <summary>
            /// Progress Line.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Title {
                get {
                    // Sends 'ProgressLine.Title' with 'Progress Line'.
                    return GetStringValue("Title");
                }
            }
        }
        
        /// <summary>
        /// Groups several resources together.
        /// </summary>
        /// 	<remarks>
        /// 	This class is for simple resources.  For example, you might
        /// 	have several strings associated with a context menu, and so you
        /// 	want to group them.  This class has methods for quickly getting
        /// 	at the resources.
        /// 	</remarks>
        public static class Project {
            
            /// <summary>
            /// Key-to-English table for the project-information dialog group, including the
            /// duration-mask patterns, written only by the static constructor.
            /// </summary>
            private static System.Collections.Hashtable StringsHashTable;
            
            /// <summary>
            /// Fills every Project entry once, before first use of Project; the DurationMask
            /// entries are ordinary strings here and nothing in this file parses them.
            /// </summary>
            static Project() {
                StringsHashTable = new System.Collections.Hashtable();
                StringsHashTable.Add("CalendarOptions", "Calendar Options");
                // The asterisk ties this label, and GridDateFormat, to the footnote text in
                // DateFormatNotes, which begins with the same asterisk.
                StringsHashTable.Add("ChartDateFormat", "Chart Date Format*:");
                StringsHashTable.Add("DateFormatNotes", "*use the standard or custom date format specifiers");
                StringsHashTable.Add("DaysPerMonth", "Days Per Month:");
                StringsHashTable.Add("DefaultDaysOff", "Default Days Off");
                StringsHashTable.Add("DefaultWorkingTimes", "Default Working Times");
                StringsHashTable.Add("FinishDate", "Finish Date:");
                StringsHashTable.Add("FiscalYearStartsIn", "Fiscal Year Starts In:");
                StringsHashTable.Add("GridDateFormat", "Grid Date Format*:");
                StringsHashTable.Add("HoursPerDay", "Hours Per Day:");
                StringsHashTable.Add("HoursPerWeek", "Hours Per Week:");
                StringsHashTable.Add("ProjectDates", "Project Dates");
                StringsHashTable.Add("ProjectFinishDate", "Project Finish Date");
                StringsHashTable.Add("ProjectStartDate", "Project Start Date");
                StringsHashTable.Add("ProjectSummaryTaskName", "Project Summary Task");
                StringsHashTable.Add("Schedule", "Schedule");
                StringsHashTable.Add("ScheduleFrom", "Schedule From:");
                StringsHashTable.Add("StartDate", "Start Date:");
                StringsHashTable.Add("Title", "Project Information");
                StringsHashTable.Add("UseStartingYear", "Use starting year for FY numbering");
                StringsHashTable.Add("WeeksStartOn", "Weeks Start On:");
                StringsHashTable.Add("DurationMaskDefault", "(Default)");
                StringsHashTable.Add("DurationFormatsTab", "Duration formats");
                StringsHashTable.Add("LblMonths", "Months:");
                StringsHashTable.Add("LblWeeks", "Weeks:");
                StringsHashTable.Add("LblDays", "Days:");
                StringsHashTable.Add("LblHours", "Hours:");
                StringsHashTable.Add("LblMins", "Minutes:");
                // Multi-line legend: each \n starts a new line and the two leading spaces indent
                // the specifier list; it describes M, w, d, h, m, s and the underscore prefix used
                // by the DurationMask entries below.
                StringsHashTable.Add("LblDurFormats", "Format strings:\n  M - months\n  w - weeks\n  d - days\n  h - hours\n  m - minutes\n  s - seconds\nBy default all values are formatted with zero leading. If format string begins with underscore (e.g. _m) value is formatted with space leading.");
                // Per the LblDurFormats legend, '_mm:ss' shows minutes and seconds, with the
                // leading underscore asking for space padding instead of zero padding.
                StringsHashTable.Add("DurationMaskMins1", "_mm:ss");
                StringsHashTable.Add("DurationMaskMins2", "_mm min ss sec");
                StringsHashTable.Add("DurationMaskHours1", "_hh:mm");
                StringsHashTable.Add("DurationMaskHours2", "_hh hrs mm min");
                // The double underscore and mixed separators are kept as written; the
                // LblDurFormats legend explains a single underscore only.
                StringsHashTable.Add("DurationMaskDays1", "__d-hh");
                StringsHashTable.Add("DurationMaskDays2", "__d-hh:mm");
                StringsHashTable.Add("DurationMaskWeeks1", "_ww-d");
                StringsHashTable.Add("DurationMaskWeeks2", "_ww-d-hh");
                StringsHashTable.Add("DurationMaskMonths1", "_MM-_d");
                StringsHashTable.Add("DurationMaskMonths2", "_MM-_d-hh");
            }
            
            private static string GetStringValue(string key) {
                // Prefixes 'Project.'; for example 'Title' becomes 'Project.Title'.
                return StringsManager.GetCustomString(typeof(Strings), "Project." + key, ((string)(StringsHashTable[key])), Strings.UICulture);
            }
            
            /// <summary>
            /// Calendar Options.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string CalendarOptions {
                get {
                    // Sends 'Project.CalendarOptions' with 'Calendar Options'.
                    return GetStringValue("CalendarOptions");
                }
            }
            
            /// <summary>
            /// Chart Date Format*:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ChartDateFormat {
                get {
                    // Sends 'Project.ChartDateFormat' with 'Chart Date Format*:', asterisk
                    // included.
                    return GetStringValue("ChartDateFormat");
                }
            }
            
            /// <summary>
            /// *use the standard or custom date format specifiers.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string DateFormatNotes {
                get {
                    // Sends 'Project.DateFormatNotes' with the footnote text that begins with '*'.
                    return GetStringValue("DateFormatNotes");
                }
            }
            
            /// <summary>
            /// Days Per Month:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string DaysPerMonth {
                get {
                    // Sends 'Project.DaysPerMonth' with 'Days Per Month:'.
                    return GetStringValue("DaysPerMonth");
                }
            }
            
            /// <summary>
            /// Default Days Off.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string DefaultDaysOff {
                get {
                    // Sends 'Project.DefaultDaysOff' with 'Default Days Off'.
                    return GetStringValue("DefaultDaysOff");
                }
            }
            
            /// <summary>
            /// Default Working Times.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string DefaultWorkingTimes {
                get {
                    // Sends 'Project.DefaultWorkingTimes' with 'Default Working Times'.
                    return GetStringValue("DefaultWorkingTimes");
                }
            }
            
            /// <summary>
            /// Finish Date:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string FinishDate {
                get {
                    // Sends 'Project.FinishDate' with 'Finish Date:'; WorkTime.FinishDate is
                    // 'Finish date:' with a lowercase d.
                    return GetStringValue("FinishDate");
                }
            }
            
            /// <summary>
            /// Fiscal Year Starts In:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string FiscalYearStartsIn {
                get {
                    // Sends 'Project.FiscalYearStartsIn' with 'Fiscal Year Starts In:'.
                    return GetStringValue("FiscalYearStartsIn");
                }
            }
            
            /// <summary>
            /// Grid Date Format*:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string GridDateFormat {
                get {
                    // Sends 'Project.GridDateFormat' with 'Grid Date Format*:', asterisk included.
                    return GetStringValue("GridDateFormat");
                }
            }
            
            /// <summary>
            /// Hours Per Day:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string HoursPerDay {
                get {
                    // Sends 'Project.HoursPerDay' with 'Hours Per Day:'.
                    return GetStringValue("HoursPerDay");
                }
            }
            
            /// <summary>
            /// Hours Per Week:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string HoursPerWeek {
                get {
                    // Sends 'Project.HoursPerWeek' with 'Hours Per Week:'.
                    return GetStringValue("HoursPerWeek");
                }
            }
            
            /// <summary>
            /// Project Dates.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ProjectDates {
                get {
                    // Sends 'Project.ProjectDates' with 'Project Dates'.
                    return GetStringValue("ProjectDates");
                }
            }
            
            /// <summary>
            /// Project Finish Date.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ProjectFinishDate {
                get {
                    // Sends 'Project.ProjectFinishDate' with 'Project Finish Date'.
                    return GetStringValue("ProjectFinishDate");
                }
            }
            
            /// <summary>
            /// Project Start Date.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ProjectStartDate {
                get {
                    // Sends 'Project.ProjectStartDate' with 'Project Start Date'.
                    return GetStringValue("ProjectStartDate");
                }
            }
            
            /// <summary>
            /// Project Summary Task.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ProjectSummaryTaskName {
                get {
                    // Sends 'Project.ProjectSummaryTaskName' with 'Project Summary Task'.
                    return GetStringValue("ProjectSummaryTaskName");
                }
            }
            
            /// <summary>
            /// Schedule.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Schedule {
                get {
                    // Sends 'Project.Schedule' with 'Schedule'.
                    return GetStringValue("Schedule");
                }
            }
            
            /// <summary>
            /// Schedule From:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ScheduleFrom {
                get {
                    // Sends 'Project.ScheduleFrom' with 'Schedule From:'.
                    return GetStringValue("ScheduleFrom");
                }
            }
            
            /// <summary>
            /// Start Date:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string StartDate {
                get {
                    // Sends 'Project.StartDate' with 'Start Date:'.
                    return GetStringValue("StartDate");
                }
            }
            
            /// <summary>
            /// Project Information.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Title {
                get {
                    // Sends 'Project.Title' with 'Project Information'.
                    return GetStringValue("Title");
                }
            }
            
            /// <summary>
            /// Use starting year for FY numbering.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string UseStartingYear {
                get {
                    // Sends 'Project.UseStartingYear' with 'Use starting year for FY numbering'.
                    return GetStringValue("UseStartingYear");
                }
            }
            
            /// <summary>
            /// Weeks Start On:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string WeeksStartOn {
                get {
                    // Sends 'Project.WeeksStartOn' with 'Weeks Start On:'.
                    return GetStringValue("WeeksStartOn");
                }
            }
            
            /// <summary>
            /// (Default).
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string DurationMaskDefault {
                get {
                    // Sends 'Project.DurationMaskDefault' with '(Default)', the non-pattern choice
                    // listed beside the masks.
                    return GetStringValue("DurationMaskDefault");
                }
            }
            
            /// <summary>
            /// Duration formats.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string DurationFormatsTab {
                get {
                    // Sends 'Project.DurationFormatsTab' with 'Duration formats'.
                    return GetStringValue("DurationFormatsTab");
                }
            }
            
            /// <summary>
            /// Months:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string LblMonths {
                get {
                    // Sends 'Project.LblMonths' with 'Months:'.
                    return GetStringValue("LblMonths");
                }
            }
            
            /// <summary>
            /// Weeks:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string LblWeeks {
                get {
                    // Sends 'Project.LblWeeks' with 'Weeks:'.
                    return GetStringValue("LblWeeks");
                }
            }
            
            /// <summary>
            /// Days:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string LblDays {
                get {
                    // Sends 'Project.LblDays' with 'Days:'.
                    return GetStringValue("LblDays");
                }
            }
            
            /// <summary>
            /// Hours:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string LblHours {
                get {
                    // Sends 'Project.LblHours' with 'Hours:'.
                    return GetStringValue("LblHours");
                }
            }
            
            /// <summary>
            /// Minutes:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string LblMins {
                get {
                    // Sends 'Project.LblMins' with 'Minutes:'; the key abbreviates, the text does
                    // not.
                    return GetStringValue("LblMins");
                }
            }
            
            /// <summary>
            /// Format strings:
            ///  M - months
            ///  w - weeks
            ///  d - days
            ///  h - hours
            ///  m - minutes
            ///  s - seconds
            /// By default all values are formatted with zero leading. If format string begins
            /// with underscore (e.g. _m) value is formatted with space leading..
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string LblDurFormats {
                get {
                    // Sends 'Project.LblDurFormats' with the multi-line legend; a translation must
                    // keep the specifier letters M, w, d, h, m, s unchanged, since they name the
                    // pattern codes and are not words.
                    return GetStringValue("LblDurFormats");
                }
            }
            
            /// <summary>
            /// _mm:ss.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string DurationMaskMins1 {
                get {
                    // Sends 'Project.DurationMaskMins1' with '_mm:ss'.
                    return GetStringValue("DurationMaskMins1");
                }
            }
            
            /// <summary>
            /// _mm min ss sec.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string DurationMaskMins2 {
                get {
                    // Sends 'Project.DurationMaskMins2' with '_mm min ss sec'; 'min' and 'sec' are
                    // literal words mixed with the specifiers.
                    return GetStringValue("DurationMaskMins2");
                }
            }
            
            /// <summary>
            /// _hh:mm.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string DurationMaskHours1 {
                get {
                    // Sends 'Project.DurationMaskHours1' with '_hh:mm'.
                    return GetStringValue("DurationMaskHours1");
                }
            }
            
            /// <summary>
            /// _hh hrs mm min.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string DurationMaskHours2 {
                get {
                    // Sends 'Project.DurationMaskHours2' with '_hh hrs mm min'.
                    return GetStringValue("DurationMaskHours2");
                }
            }
            
            /// <summary>
            /// __d-hh.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string DurationMaskDays1 {
                get {
                    // Sends 'Project.DurationMaskDays1' with '__d-hh'.
                    return GetStringValue("DurationMaskDays1");
                }
            }
            
            /// <summary>
            /// __d-hh:mm.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string DurationMaskDays2 {
                get {
                    // Sends 'Project.DurationMaskDays2' with '__d-hh:mm'.
                    return GetStringValue("DurationMaskDays2");
                }
            }
            
            /// <summary>
            /// _ww-d.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string DurationMaskWeeks1 {
                get {
                    // Sends 'Project.DurationMaskWeeks1' with '_ww-d'.
                    return GetStringValue("DurationMaskWeeks1");
                }
            }
            
            /// <summary>
            /// _ww-d-hh.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string DurationMaskWeeks2 {
                get {
                    // Sends 'Project.DurationMaskWeeks2' with '_ww-d-hh'.
                    return GetStringValue("DurationMaskWeeks2");
                }
            }
            
            /// <summary>
            /// _MM-_d.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string DurationMaskMonths1 {
                get {
                    // Sends 'Project.DurationMaskMonths1' with '_MM-_d'; uppercase MM is months
                    // per the legend, lowercase mm is minutes.
                    return GetStringValue("DurationMaskMonths1");
                }
            }
            
            /// <summary>
            /// _MM-_d-hh.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string DurationMaskMonths2 {
                get {
                    // Sends 'Project.DurationMaskMonths2' with '_MM-_d-hh'.
                    return GetStringValue("DurationMaskMonths2");
                }
            }
        }
        
        /// <summary>
        /// Groups several resources together.
        /// </summary>
        /// 	<remarks>
        /// 	This class is for simple resources.  For example, you might
        /// 	have several strings associated with a context menu, and so you
        /// 	want to group them.  This class has methods for quickly getting
        /// 	at the resources.
        /// 	</remarks>
        public static class Recurrence {
            
            /// <summary>
            /// Key-to-English table for the recurrence-pattern dialog group, written only by the
            /// static constructor.
            /// </summary>
            private static System.Collections.Hashtable StringsHashTable;
            
            /// <summary>
            /// Fills the Recurrence entries once, before first use of the group.
            /// </summary>
            static Recurrence() {
                StringsHashTable = new System.Collections.Hashtable();
                StringsHashTable.Add("And", "and");
                StringsHashTable.Add("DayOfMonth", "Day of month is");
                // \" yields double quotes inside the text; the note explains 0 and negative day
                // values in words only.
                StringsHashTable.Add("DayOfMonthNotes", "0 means \"every day of month\"; negative values count days from the end of month.");
                StringsHashTable.Add("EveryNth", "Every n-th :");
                StringsHashTable.Add("MonthOfYear", "Month of year is");
                StringsHashTable.Add("MonthOfYearNotes", "0 means \"every month of year\".");
                StringsHashTable.Add("Occurrence", "occurrence");
                StringsHashTable.Add("RecurEvery", "Recur every");
                StringsHashTable.Add("Title", "Recurrence Pattern");
                // \' gives apostrophes, so formatting with 'Holiday' gives: 'Holiday' Recurrence
                // Pattern.
                StringsHashTable.Add("TitleFormat", "\'{0}\' Recurrence Pattern");
                StringsHashTable.Add("WeekOfMonth", "week of month on:");
                StringsHashTable.Add("WeekOfMonth_First", "First");
                StringsHashTable.Add("WeekOfMonth_Fourth", "Fourth");
                StringsHashTable.Add("WeekOfMonth_Last", "Last");
                StringsHashTable.Add("WeekOfMonth_Second", "Second");
                StringsHashTable.Add("WeekOfMonth_Third", "Third");
                StringsHashTable.Add("When", "When");
            }
            
            private static string GetStringValue(string key) {
                // Prefixes 'Recurrence.'; for example 'And' becomes 'Recurrence.And', distinct
                // from 'Filter.And'.
                return StringsManager.GetCustomString(typeof(Strings), "Recurrence." + key, ((string)(StringsHashTable[key])), Strings.UICulture);
            }
            
            /// <summary>
            /// and.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string And {
                get {
                    // Sends 'Recurrence.And' with lowercase 'and', unlike Filter.And, which is
                    // capitalized.
                    return GetStringValue("And");
                }
            }
            
            /// <summary>
            /// Day of month is.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string DayOfMonth {
                get {
                    // Sends 'Recurrence.DayOfMonth' with 'Day of month is'.
                    return GetStringValue("DayOfMonth");
                }
            }
            
            /// <summary>
            /// 0 means &quot;every day of month&quot;; negative values count days from the end of month..
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string DayOfMonthNotes {
                get {
                    // Sends 'Recurrence.DayOfMonthNotes' with its note text on 0 and negative
                    // values.
                    return GetStringValue("DayOfMonthNotes");
                }
            }
            
            /// <summary>
            /// Every n-th :.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string EveryNth {
                get {
                    // Sends 'Recurrence.EveryNth' with 'Every n-th :', space before the colon
                    // included.
                    return GetStringValue("EveryNth");
                }
            }
            
            /// <summary>
            /// Month of year is.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string MonthOfYear {
                get {
                    // Sends 'Recurrence.MonthOfYear' with 'Month of year is'.
                    return GetStringValue("MonthOfYear");
                }
            }
            
            /// <summary>
            /// 0 means &quot;every month of year&quot;..
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string MonthOfYearNotes {
                get {
                    // Sends 'Recurrence.MonthOfYearNotes' with its note text on the value 0.
                    return GetStringValue("MonthOfYearNotes");
                }
            }
            
            /// <summary>
            /// occurrence.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Occurrence {
                get {
                    // Sends 'Recurrence.Occurrence' with lowercase 'occurrence'.
                    return GetStringValue("Occurrence");
                }
            }
            
            /// <summary>
            /// Recur every.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string RecurEvery {
                get {
                    // Sends 'Recurrence.RecurEvery' with 'Recur every'.
                    return GetStringValue("RecurEvery");
                }
            }
            
            /// <summary>
            /// Recurrence Pattern.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Title {
                get {
                    // Sends 'Recurrence.Title' with 'Recurrence Pattern'; TitleFormat is the
                    // variant with a name placeholder.
                    return GetStringValue("Title");
                }
            }
            
            /// <summary>
            /// &apos;{0}&apos; Recurrence Pattern.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string TitleFormat {
                get {
                    // Sends 'Recurrence.TitleFormat' with the quoted '{0}' title pattern, one
                    // format argument.
                    return GetStringValue("TitleFormat");
                }
            }
            
            /// <summary>
            /// week of month on:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string WeekOfMonth {
                get {
                    // Sends 'Recurrence.WeekOfMonth' with 'week of month on:'.
                    return GetStringValue("WeekOfMonth");
                }
            }
            
            /// <summary>
            /// First.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string WeekOfMonth_First {
                get {
                    // Sends 'Recurrence.WeekOfMonth_First' with 'First'.
                    return GetStringValue("WeekOfMonth_First");
                }
            }
            
            /// <summary>
            /// Fourth.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string WeekOfMonth_Fourth {
                get {
                    // Sends 'Recurrence.WeekOfMonth_Fourth' with 'Fourth'.
                    return GetStringValue("WeekOfMonth_Fourth");
                }
            }
            
            /// <summary>
            /// Last.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string WeekOfMonth_Last {
                get {
                    // Sends 'Recurrence.WeekOfMonth_Last' with 'Last'.
                    return GetStringValue("WeekOfMonth_Last");
                }
            }
            
            /// <summary>
            /// Second.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string WeekOfMonth_Second {
                get {
                    // Sends 'Recurrence.WeekOfMonth_Second' with 'Second'.
                    return GetStringValue("WeekOfMonth_Second");
                }
            }
            
            /// <summary>
            /// Third.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string WeekOfMonth_Third {
                get {
                    // Sends 'Recurrence.WeekOfMonth_Third' with 'Third'.
                    return GetStringValue("WeekOfMonth_Third");
                }
            }
            
            /// <summary>
            /// When.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string When {
                get {
                    // Sends 'Recurrence.When' with 'When'.
                    return GetStringValue("When");
                }
            }
        }
        
        /// <summary>
        /// Groups several resources together.
        /// </summary>
        /// 	<remarks>
        /// 	This class is for simple resources.  For example, you might
        /// 	have several strings associated with a context menu, and so you
        /// 	want to group them.  This class has methods for quickly getting
        /// 	at the resources.
        /// 	</remarks>
        public static class Resources {
            
            /// <summary>
            /// Key-to-English table for the resources dialog group, written only by the static
            /// constructor.
            /// </summary>
            private static System.Collections.Hashtable StringsHashTable;
            
            /// <summary>
            /// Fills the eleven entries once, before first use of Resources.
            /// </summary>
            static Resources() {
                StringsHashTable = new System.Collections.Hashtable();
                StringsHashTable.Add("Cost", "Cost:");
                // Numbering pattern: formatting with 4 gives 'Resource 4'.
                StringsHashTable.Add("ResourceDefaultName", "Resource {0}");
                StringsHashTable.Add("ResourceName", "Resource Name:");
                StringsHashTable.Add("ResourceType", "Resource Type:");
                StringsHashTable.Add("ResourceType_Cost", "Cost");
                StringsHashTable.Add("ResourceType_Material", "Material");
                StringsHashTable.Add("ResourceType_Work", "Work");
                StringsHashTable.Add("SelectResource", "Select a Resource:");
                StringsHashTable.Add("SpecifyResourceName", "Please specify the Name of the selected resource.");
                StringsHashTable.Add("Title", "Resources");
                StringsHashTable.Add("UnitOfMeasure", "Unit of Measure:");
            }
            
            private static string GetStringValue(string key) {
                // Prefixes 'Resources.'; for example 'Cost' becomes 'Resources.Cost', distinct
                // from 'Task.Cost'.
                return StringsManager.GetCustomString(typeof(Strings), "Resources." + key, ((string)(StringsHashTable[key])), Strings.UICulture);
            }
            
            /// <summary>
            /// Cost:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Cost {
                get {
                    // Sends 'Resources.Cost' with 'Cost:'; ResourceType_Cost is the colonless type
                    // name.
                    return GetStringValue("Cost");
                }
            }
            
            /// <summary>
            /// Resource {0}.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ResourceDefaultName {
                get {
                    // Sends 'Resources.ResourceDefaultName' with 'Resource {0}', one format
                    // argument.
                    return GetStringValue("ResourceDefaultName");
                }
            }
            
            /// <summary>
            /// Resource Name:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ResourceName {
                get {
                    // Sends 'Resources.ResourceName' with 'Resource Name:'.
                    return GetStringValue("ResourceName");
                }
            }
            
            /// <summary>
            /// Resource Type:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ResourceType {
                get {
                    // Sends 'Resources.ResourceType' with 'Resource Type:'.
                    return GetStringValue("ResourceType");
                }
            }
            
            /// <summary>
            /// Cost.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ResourceType_Cost {
                get {
                    // Sends 'Resources.ResourceType_Cost' with 'Cost'.
                    return GetStringValue("ResourceType_Cost");
                }
            }
            
            /// <summary>
            /// Material.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ResourceType_Material {
                get {
                    // Sends 'Resources.ResourceType_Material' with 'Material'.
                    return GetStringValue("ResourceType_Material");
                }
            }
            
            /// <summary>
            /// Work.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ResourceType_Work {
                get {
                    // Sends 'Resources.ResourceType_Work' with 'Work'.
                    return GetStringValue("ResourceType_Work");
                }
            }
            
            /// <summary>
            /// Select a Resource:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string SelectResource {
                get {
                    // Sends 'Resources.SelectResource' with 'Select a Resource:'.
                    return GetStringValue("SelectResource");
                }
            }
            
            /// <summary>
            /// Please specify the Name of the selected resource..
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string SpecifyResourceName {
                get {
                    // Sends 'Resources.SpecifyResourceName' with its prompt sentence;
                    // Task.SpecifyResourceName is a shorter prompt under another key.
                    return GetStringValue("SpecifyResourceName");
                }
            }
            
            /// <summary>
            /// Resources.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Title {
                get {
                    // Sends 'Resources.Title' with 'Resources'.
                    return GetStringValue("Title");
                }
            }
            
            /// <summary>
            /// Unit of Measure:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string UnitOfMeasure {
                get {
                    // Sends 'Resources.UnitOfMeasure' with 'Unit of Measure:'.
                    return GetStringValue("UnitOfMeasure");
                }
            }
        }
        
        /// <summary>
        /// Groups several resources together.
        /// </summary>
        /// 	<remarks>
        /// 	This class is for simple resources.  For example, you might
        /// 	have several strings associated with a context menu, and so you
        /// 	want to group them.  This class has methods for quickly getting
        /// 	at the resources.
        /// 	</remarks>
        public static class Task {
            
            /// <summary>
            /// Key-to-English table for the task-information dialog group, including link texts and
            /// validation messages, written only by the static constructor.
            /// </summary>
            private static System.Collections.Hashtable StringsHashTable;
            
            /// <summary>
            /// Fills every Task entry once, before first use of the Task group.
            /// </summary>
            static Task() {
                StringsHashTable = new System.Collections.Hashtable();
                StringsHashTable.Add("Advanced", "Advanced");
                StringsHashTable.Add("Amount", "Amount:");
                StringsHashTable.Add("AutoScheduled", "Auto scheduled");
                StringsHashTable.Add("ConstraintDate", "Constraint Date:");
                StringsHashTable.Add("ConstraintType", "Constraint Type:");
                StringsHashTable.Add("ConstraintType_Default", "(Default)");
                StringsHashTable.Add("ConstraintType_FinishNoEarlier", "Finish No Earlier Than");
                StringsHashTable.Add("ConstraintType_FinishNoLater", "Finish No Later Than");
                StringsHashTable.Add("ConstraintType_MustFinishOn", "Must Finish On");
                StringsHashTable.Add("ConstraintType_MustStartOn", "Must Start On");
                StringsHashTable.Add("ConstraintType_StartNoEarlier", "Start No Earlier Than");
                StringsHashTable.Add("ConstraintType_StartNoLater", "Start No Later Than");
                StringsHashTable.Add("Cost", "Cost:");
                // '0.00' is a fixed literal, not produced by culture-aware number formatting, so
                // its decimal separator stays a period unless a translation changes it.
                StringsHashTable.Add("CostInitialValue", "0.00");
                StringsHashTable.Add("DurationUnits_Days", "days");
                StringsHashTable.Add("DurationUnits_Hours", "hours");
                StringsHashTable.Add("DurationUnits_Minutes", "minutes");
                StringsHashTable.Add("DurationUnits_Months", "months");
                StringsHashTable.Add("DurationUnits_Weeks", "weeks");
                StringsHashTable.Add("HideTaskBar", "Hide task bar");
                StringsHashTable.Add("Lag", "Lag (in days):");
                StringsHashTable.Add("ManuallyScheduled", "Manually scheduled");
                StringsHashTable.Add("MessageTitle", "Task Info");
                StringsHashTable.Add("Notes", "Notes");
                StringsHashTable.Add("NotesNotEmpty", "Notes*");
                StringsHashTable.Add("Predecessors", "Predecessors");
                StringsHashTable.Add("PredecessorTaskDuplicated", "The specified Predecessor Task Name is duplicated.");
                StringsHashTable.Add("PredecessorTaskName", "Predecessor Task Name:");
                StringsHashTable.Add("PredecessorType", "Predecessor Type:");
                StringsHashTable.Add("PredecessorType_FF", "Finish-to-Finish (FF)");
                StringsHashTable.Add("PredecessorType_FS", "Finish-to-Start (FS)");
                StringsHashTable.Add("PredecessorType_SF", "Start-to-Finish (SF)");
                StringsHashTable.Add("PredecessorType_SS", "Start-to-Start (SS)");
                StringsHashTable.Add("ResourceName", "Resource Name:");
                StringsHashTable.Add("ResourceNameDuplicated", "The specified Resource Name is duplicated.");
                StringsHashTable.Add("Resources", "Resources");
                StringsHashTable.Add("ScheduleMode", "Schedule mode:");
                StringsHashTable.Add("SelectPredecessorTaskName", "Please select the Task Name for a Predecessor.");
                StringsHashTable.Add("SpecifyResourceName", "Please specify the Resource Name.");
                StringsHashTable.Add("StartGreaterThanFinish", "The Start date must be less than or equal to the Finish date.");
                StringsHashTable.Add("Styles", "Styles...");
                StringsHashTable.Add("TaskCalendar", "Task Calendar:");
                StringsHashTable.Add("TaskName", "Task Name:");
                StringsHashTable.Add("Title", "Task Information");
                StringsHashTable.Add("UndefinedName", "(Undefined)");
                StringsHashTable.Add("Units", "(units)");
                StringsHashTable.Add("UnnamedTaskName", "<unnamed>");
                // Four-argument tooltip with \n line breaks: formatting with 'A', 'B', 'FS' and
                // '2d' gives four lines, From task: A, To task: B, Link type: FS and Lag: 2d.
                StringsHashTable.Add("LinkTooltip", "From task: {0}\nTo task: {1}\nLink type: {2}\nLag: {3}");
                StringsHashTable.Add("LinkFrom", "From:");
                StringsHashTable.Add("LinkTo", "To:");
                StringsHashTable.Add("LinkType", "Type:");
                StringsHashTable.Add("LinkFormTitle", "Link Information");
                // '&Delete' puts the access key on D in controls that honor mnemonics.
                StringsHashTable.Add("DeleteLink", "&Delete");
                StringsHashTable.Add("ReflectOnSummary", "Reflect on summary bar");
                StringsHashTable.Add("ReflectOnGroup", "Reflect on group bar");
                // Formatting with 7 gives '(ID 7)'.
                StringsHashTable.Add("LinkID", "(ID {0})");
            }
            
            private static string GetStringValue(string key) {
                // Prefixes 'Task.'; for example 'Title' becomes 'Task.Title'.
                return StringsManager.GetCustomString(typeof(Strings), "Task." + key, ((string)(StringsHashTable[key])), Strings.UICulture);
            }
            
            /// <summary>
            /// Advanced.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Advanced {
                get {
                    // Sends 'Task.Advanced' with 'Advanced'.
                    return GetStringValue("Advanced");
                }
            }
            
            /// <summary>
            /// Amount:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Amount {
                get {
                    // Sends 'Task.Amount' with 'Amount:'.
                    return GetStringValue("Amount");
                }
            }
            
            /// <summary>
            /// Auto scheduled.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string AutoScheduled {
                get {
                    // Sends 'Task.AutoScheduled' with 'Auto scheduled'; ManuallyScheduled is its
                    // counterpart.
                    return GetStringValue("AutoScheduled");
                }
            }
            
            /// <summary>
            /// Constraint Date:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ConstraintDate {
                get {
                    // Sends 'Task.ConstraintDate' with 'Constraint Date:'.
                    return GetStringValue("ConstraintDate");
                }
            }
            
            /// <summary>
            /// Constraint Type:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ConstraintType {
                get {
                    // Sends 'Task.ConstraintType' with 'Constraint Type:'.
                    return GetStringValue("ConstraintType");
                }
            }
            
            /// <summary>
            /// (Default).
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ConstraintType_Default {
                get {
                    // Sends 'Task.ConstraintType_Default' with '(Default)'.
                    return GetStringValue("ConstraintType_Default");
                }
            }
            
            /// <summary>
            /// Finish No Earlier Than.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ConstraintType_FinishNoEarlier {
                get {
                    // Sends 'Task.ConstraintType_FinishNoEarlier' with 'Finish No Earlier Than'.
                    return GetStringValue("ConstraintType_FinishNoEarlier");
                }
            }
            
            /// <summary>
            /// Finish No Later Than.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ConstraintType_FinishNoLater {
                get {
                    // Sends 'Task.ConstraintType_FinishNoLater' with 'Finish No Later Than'.
                    return GetStringValue("ConstraintType_FinishNoLater");
                }
            }
            
            /// <summary>
            /// Must Finish On.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ConstraintType_MustFinishOn {
                get {
                    // Sends 'Task.ConstraintType_MustFinishOn' with 'Must Finish On'.
                    return GetStringValue("ConstraintType_MustFinishOn");
                }
            }
            
            /// <summary>
            /// Must Start On.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ConstraintType_MustStartOn {
                get {
                    // Sends 'Task.ConstraintType_MustStartOn' with 'Must Start On'.
                    return GetStringValue("ConstraintType_MustStartOn");
                }
            }
            
            /// <summary>
            /// Start No Earlier Than.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ConstraintType_StartNoEarlier {
                get {
                    // Sends 'Task.ConstraintType_StartNoEarlier' with 'Start No Earlier Than'.
                    return GetStringValue("ConstraintType_StartNoEarlier");
                }
            }
            
            /// <summary>
            /// Start No Later Than.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ConstraintType_StartNoLater {
                get {
                    // Sends 'Task.ConstraintType_StartNoLater' with 'Start No Later Than'.
                    return GetStringValue("ConstraintType_StartNoLater");
                }
            }
            
            /// <summary>
            /// Cost:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Cost {
                get {
                    // Sends 'Task.Cost' with 'Cost:'.
                    return GetStringValue("Cost");
                }
            }
            
            /// <summary>
            /// 0.00.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string CostInitialValue {
                get {
                    // Sends 'Task.CostInitialValue' with '0.00'.
                    return GetStringValue("CostInitialValue");
                }
            }
            
            /// <summary>
            /// days.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string DurationUnits_Days {
                get {
                    // Sends 'Task.DurationUnits_Days' with lowercase 'days';
                    // Filter.DurationUnits_Days is capitalized under its own key.
                    return GetStringValue("DurationUnits_Days");
                }
            }
            
            /// <summary>
            /// hours.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string DurationUnits_Hours {
                get {
                    // Sends 'Task.DurationUnits_Hours' with 'hours'.
                    return GetStringValue("DurationUnits_Hours");
                }
            }
            
            /// <summary>
            /// minutes.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string DurationUnits_Minutes {
                get {
                    // Sends 'Task.DurationUnits_Minutes' with 'minutes'.
                    return GetStringValue("DurationUnits_Minutes");
                }
            }
            
            /// <summary>
            /// months.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string DurationUnits_Months {
                get {
                    // Sends 'Task.DurationUnits_Months' with 'months'.
                    return GetStringValue("DurationUnits_Months");
                }
            }
            
            /// <summary>
            /// weeks.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string DurationUnits_Weeks {
                get {
                    // Sends 'Task.DurationUnits_Weeks' with 'weeks'.
                    return GetStringValue("DurationUnits_Weeks");
                }
            }
            
            /// <summary>
            /// Hide task bar.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string HideTaskBar {
                get {
                    // Sends 'Task.HideTaskBar' with 'Hide task bar'.
                    return GetStringValue("HideTaskBar");
                }
            }
            
            /// <summary>
            /// Lag (in days):.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Lag {
                get {
                    // Sends 'Task.Lag' with 'Lag (in days):'.
                    return GetStringValue("Lag");
                }
            }
            
            /// <summary>
            /// Manually scheduled.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ManuallyScheduled {
                get {
                    // Sends 'Task.ManuallyScheduled' with 'Manually scheduled'.
                    return GetStringValue("ManuallyScheduled");
                }
            }
            
            /// <summary>
            /// Task Info.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string MessageTitle {
                get {
                    // Sends 'Task.MessageTitle' with 'Task Info'.
                    return GetStringValue("MessageTitle");
                }
            }
            
            /// <summary>
            /// Notes.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Notes {
                get {
                    // Sends 'Task.Notes' with 'Notes'; NotesNotEmpty adds an asterisk.
                    return GetStringValue("Notes");
                }
            }
            
            /// <summary>
            /// Notes*.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string NotesNotEmpty {
                get {
                    // Sends 'Task.NotesNotEmpty' with 'Notes*', the same label with a trailing
                    // asterisk.
                    return GetStringValue("NotesNotEmpty");
                }
            }
            
            /// <summary>
            /// Predecessors.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Predecessors {
                get {
                    // Sends 'Task.Predecessors' with 'Predecessors'.
                    return GetStringValue("Predecessors");
                }
            }
            
            /// <summary>
            /// The specified Predecessor Task Name is duplicated..
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string PredecessorTaskDuplicated {
                get {
                    // Sends 'Task.PredecessorTaskDuplicated' with its validation sentence.
                    return GetStringValue("PredecessorTaskDuplicated");
                }
            }
            
            /// <summary>
            /// Predecessor Task Name:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string PredecessorTaskName {
                get {
                    // Sends 'Task.PredecessorTaskName' with 'Predecessor Task Name:'.
                    return GetStringValue("PredecessorTaskName");
                }
            }
            
            /// <summary>
            /// Predecessor Type:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string PredecessorType {
                get {
                    // Sends 'Task.PredecessorType' with 'Predecessor Type:'.
                    return GetStringValue("PredecessorType");
                }
            }
            
            /// <summary>
            /// Finish-to-Finish (FF).
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string PredecessorType_FF {
                get {
                    // Sends 'Task.PredecessorType_FF' with 'Finish-to-Finish (FF)', the long form
                    // of Common.FF.
                    return GetStringValue("PredecessorType_FF");
                }
            }
            
            /// <summary>
            /// Finish-to-Start (FS).
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string PredecessorType_FS {
                get {
                    // Sends 'Task.PredecessorType_FS' with 'Finish-to-Start (FS)'.
                    return GetStringValue("PredecessorType_FS");
                }
            }
            
            /// <summary>
            /// Start-to-Finish (SF).
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string PredecessorType_SF {
                get {
                    // Sends 'Task.PredecessorType_SF' with 'Start-to-Finish (SF)'.
                    return GetStringValue("PredecessorType_SF");
                }
            }
            
            /// <summary>
            /// Start-to-Start (SS).
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string PredecessorType_SS {
                get {
                    // Sends 'Task.PredecessorType_SS' with 'Start-to-Start (SS)'.
                    return GetStringValue("PredecessorType_SS");
                }
            }
            
            /// <summary>
            /// Resource Name:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ResourceName {
                get {
                    // Sends 'Task.ResourceName' with 'Resource Name:', the same English as
                    // Resources.ResourceName.
                    return GetStringValue("ResourceName");
                }
            }
            
            /// <summary>
            /// The specified Resource Name is duplicated..
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ResourceNameDuplicated {
                get {
                    // Sends 'Task.ResourceNameDuplicated' with its validation sentence.
                    return GetStringValue("ResourceNameDuplicated");
                }
            }
            
            /// <summary>
            /// Resources.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Resources {
                get {
                    // Sends 'Task.Resources' with 'Resources'; inside the Task group the simple
                    // name Resources means this property, so code there must write
                    // Strings.Resources to reach the Resources group.
                    return GetStringValue("Resources");
                }
            }
            
            /// <summary>
            /// Schedule mode:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ScheduleMode {
                get {
                    // Sends 'Task.ScheduleMode' with 'Schedule mode:'.
                    return GetStringValue("ScheduleMode");
                }
            }
            
            /// <summary>
            /// Please select the Task Name for a Predecessor..
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string SelectPredecessorTaskName {
                get {
                    // Sends 'Task.SelectPredecessorTaskName' with its prompt sentence.
                    return GetStringValue("SelectPredecessorTaskName");
                }
            }
            
            /// <summary>
            /// Please specify the Resource Name..
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string SpecifyResourceName {
                get {
                    // Sends 'Task.SpecifyResourceName' with 'Please specify the Resource Name.'.
                    return GetStringValue("SpecifyResourceName");
                }
            }
            
            /// <summary>
            /// The Start date must be less than or equal to the Finish date..
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string StartGreaterThanFinish {
                get {
                    // Sends 'Task.StartGreaterThanFinish' with its validation sentence, which
                    // states the allowed order rather than the error.
                    return GetStringValue("StartGreaterThanFinish");
                }
            }
            
            /// <summary>
            /// Styles....
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Styles {
                get {
                    // Sends 'Task.Styles' with 'Styles...'.
                    return GetStringValue("Styles");
                }
            }
            
            /// <summary>
            /// Task Calendar:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string TaskCalendar {
                get {
                    // Sends 'Task.TaskCalendar' with 'Task Calendar:'.
                    return GetStringValue("TaskCalendar");
                }
            }
            
            /// <summary>
            /// Task Name:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string TaskName {
                get {
                    // Sends 'Task.TaskName' with 'Task Name:'; TaskProperty.TaskName is the
                    // colonless variant.
                    return GetStringValue("TaskName");
                }
            }
            
            /// <summary>
            /// Task Information.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Title {
                get {
                    // Sends 'Task.Title' with 'Task Information'.
                    return GetStringValue("Title");
                }
            }
            
            /// <summary>
            /// (Undefined).
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string UndefinedName {
                get {
                    // Sends 'Task.UndefinedName' with '(Undefined)'.
                    return GetStringValue("UndefinedName");
                }
            }
            
            /// <summary>
            /// (units).
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Units {
                get {
                    // Sends 'Task.Units' with '(units)'.
                    return GetStringValue("Units");
                }
            }
            
            /// <summary>
            /// &lt;unnamed&gt;.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string UnnamedTaskName {
                get {
                    // Sends 'Task.UnnamedTaskName' with '<unnamed>', angle brackets included.
                    return GetStringValue("UnnamedTaskName");
                }
            }
            
            /// <summary>
            /// From task: {0}
            /// To task: {1}
            /// Link type: {2}
            /// Lag: {3}.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string LinkTooltip {
                get {
                    // Sends 'Task.LinkTooltip' with the four-line pattern; a translation must keep
                    // {0} through {3}, or String.Format drops or rejects arguments.
                    return GetStringValue("LinkTooltip");
                }
            }
            
            /// <summary>
            /// From:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string LinkFrom {
                get {
                    // Sends 'Task.LinkFrom' with 'From:'; Common.From has no colon.
                    return GetStringValue("LinkFrom");
                }
            }
            
            /// <summary>
            /// To:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string LinkTo {
                get {
                    // Sends 'Task.LinkTo' with 'To:'.
                    return GetStringValue("LinkTo");
                }
            }
            
            /// <summary>
            /// Type:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string LinkType {
                get {
                    // Sends 'Task.LinkType' with 'Type:'.
                    return GetStringValue("LinkType");
                }
            }
            
            /// <summary>
            /// Link Information.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string LinkFormTitle {
                get {
                    // Sends 'Task.LinkFormTitle' with 'Link Information'.
                    return GetStringValue("LinkFormTitle");
                }
            }
            
            /// <summary>
            /// &Delete.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string DeleteLink {
                get {
                    // Sends 'Task.DeleteLink' with '&Delete', access key on D.
                    return GetStringValue("DeleteLink");
                }
            }
            
            /// <summary>
            /// Reflect on summary bar.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ReflectOnSummary {
                get {
                    // Sends 'Task.ReflectOnSummary' with 'Reflect on summary bar'.
                    return GetStringValue("ReflectOnSummary");
                }
            }
            
            /// <summary>
            /// Reflect on group bar.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ReflectOnGroup {
                get {
                    // Sends 'Task.ReflectOnGroup' with 'Reflect on group bar'.
                    return GetStringValue("ReflectOnGroup");
                }
            }
            
            /// <summary>
            /// (ID {0}).
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string LinkID {
                get {
                    // Sends 'Task.LinkID' with '(ID {0})', one format argument.
                    return GetStringValue("LinkID");
                }
            }
        }
        
        /// <summary>
        /// Groups several resources together.
        /// </summary>
        /// 	<remarks>
        /// 	This class is for simple resources.  For example, you might
        /// 	have several strings associated with a context menu, and so you
        /// 	want to group them.  This class has methods for quickly getting
        /// 	at the resources.
        /// 	</remarks>
        public static class TaskProperty {
            
            /// <summary>
            /// Key-to-English table naming task properties, written only by the static constructor.
            /// </summary>
            private static System.Collections.Hashtable StringsHashTable;
            
            /// <summary>
            /// Fills the sixteen entries once, before first use of TaskProperty; none of these
            /// texts ends in a colon.
            /// </summary>
            static TaskProperty() {
                StringsHashTable = new System.Collections.Hashtable();
                StringsHashTable.Add("All", "All");
                StringsHashTable.Add("Calendar", "Calendar");
                StringsHashTable.Add("ConstraintDate", "Constraint Date");
                StringsHashTable.Add("ConstraintType", "Constraint Type");
                StringsHashTable.Add("Deadline", "Deadline");
                StringsHashTable.Add("Duration", "Duration");
                StringsHashTable.Add("DurationUnits", "Duration Units");
                StringsHashTable.Add("Finish", "Finish");
                StringsHashTable.Add("Notes", "Notes");
                StringsHashTable.Add("OutlineLevel", "Outline Level");
                StringsHashTable.Add("PercentComplete", "% Complete");
                StringsHashTable.Add("Predecessors", "Predecessors");
                StringsHashTable.Add("ResourceNames", "Resource Names");
                StringsHashTable.Add("Start", "Start");
                StringsHashTable.Add("TaskMode", "Task Mode");
                StringsHashTable.Add("TaskName", "Task Name");
            }
            
            private static string GetStringValue(string key) {
                // Prefixes 'TaskProperty.'; for example 'Start' becomes 'TaskProperty.Start'.
                return StringsManager.GetCustomString(typeof(Strings), "TaskProperty." + key, ((string)(StringsHashTable[key])), Strings.UICulture);
            }
            
            /// <summary>
            /// All.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string All {
                get {
                    // Sends 'TaskProperty.All' with 'All'.
                    return GetStringValue("All");
                }
            }
            
            /// <summary>
            /// Calendar.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Calendar {
                get {
                    // Sends 'TaskProperty.Calendar' with 'Calendar'.
                    return GetStringValue("Calendar");
                }
            }
            
            /// <summary>
            /// Constraint Date.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ConstraintDate {
                get {
                    // Sends 'TaskProperty.ConstraintDate' with 'Constraint Date'.
                    return GetStringValue("ConstraintDate");
                }
            }
            
            /// <summary>
            /// Constraint Type.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ConstraintType {
                get {
                    // Sends 'TaskProperty.ConstraintType' with 'Constraint Type'.
                    return GetStringValue("ConstraintType");
                }
            }
            
            /// <summary>
            /// Deadline.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Deadline {
                get {
                    // Sends 'TaskProperty.Deadline' with 'Deadline'.
                    return GetStringValue("Deadline");
                }
            }
            
            /// <summary>
            /// Duration.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Duration {
                get {
                    // Sends 'TaskProperty.Duration' with 'Duration'.
                    return GetStringValue("Duration");
                }
            }
            
            /// <summary>
            /// Duration Units.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string DurationUnits {
                get {
                    // Sends 'TaskProperty.DurationUnits' with 'Duration Units'.
                    return GetStringValue("DurationUnits");
                }
            }
            
            /// <summary>
            /// Finish.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Finish {
                get {
                    // Sends 'TaskProperty.Finish' with 'Finish'.
                    return GetStringValue("Finish");
                }
            }
            
            /// <summary>
            /// Notes.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Notes {
                get {
                    // Sends 'TaskProperty.Notes' with 'Notes'.
                    return GetStringValue("Notes");
                }
            }
            
            /// <summary>
            /// Outline Level.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string OutlineLevel {
                get {
                    // Sends 'TaskProperty.OutlineLevel' with 'Outline Level'.
                    return GetStringValue("OutlineLevel");
                }
            }
            
            /// <summary>
            /// % Complete.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string PercentComplete {
                get {
                    // Sends 'TaskProperty.PercentComplete' with '% Complete', without the colon of
                    // Common.PercentComplete.
                    return GetStringValue("PercentComplete");
                }
            }
            
            /// <summary>
            /// Predecessors.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Predecessors {
                get {
                    // Sends 'TaskProperty.Predecessors' with 'Predecessors'.
                    return GetStringValue("Predecessors");
                }
            }
            
            /// <summary>
            /// Resource Names.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ResourceNames {
                get {
                    // Sends 'TaskProperty.ResourceNames' with 'Resource Names'.
                    return GetStringValue("ResourceNames");
                }
            }
            
            /// <summary>
            /// Start.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Start {
                get {
                    // Sends 'TaskProperty.Start' with 'Start'.
                    return GetStringValue("Start");
                }
            }
            
            /// <summary>
            /// Task Mode.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string TaskMode {
                get {
                    // Sends 'TaskProperty.TaskMode' with 'Task Mode'.
                    return GetStringValue("TaskMode");
                }
            }
            
            /// <summary>
            /// Task Name.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string TaskName {
                get {
                    // Sends 'TaskProperty.TaskName' with 'Task Name'.
                    return GetStringValue("TaskName");
                }
            }
        }
        
        /// <summary>
        /// Groups several resources together.
        /// </summary>
        /// 	<remarks>
        /// 	This class is for simple resources.  For example, you might
        /// 	have several strings associated with a context menu, and so you
        /// 	want to group them.  This class has methods for quickly getting
        /// 	at the resources.
        /// 	</remarks>
        public static class Timescale {
            
            /// <summary>
            /// Key-to-English table for the timescale dialog group, written only by the static
            /// constructor.
            /// </summary>
            private static System.Collections.Hashtable StringsHashTable;
            
            /// <summary>
            /// Fills every Timescale entry once, before first use of the group.
            /// </summary>
            static Timescale() {
                StringsHashTable = new System.Collections.Hashtable();
                StringsHashTable.Add("Align_Center", "Center");
                StringsHashTable.Add("Align_Justify", "Justify");
                StringsHashTable.Add("Align_Left", "Left");
                StringsHashTable.Add("Align_Right", "Right");
                StringsHashTable.Add("Appearance", "Appearance");
                StringsHashTable.Add("Bottom", "Bottom");
                StringsHashTable.Add("BottomTier", "Bottom Tier");
                StringsHashTable.Add("Count", "Count:");
                StringsHashTable.Add("Example", "Example:");
                StringsHashTable.Add("Format", "Format:");
                StringsHashTable.Add("Instant_End", "End");
                StringsHashTable.Add("Instant_Middle", "Middle");
                StringsHashTable.Add("Instant_OverlappedRange", "Overlapped Range");
                StringsHashTable.Add("Instant_Range", "Range");
                StringsHashTable.Add("Instant_Start", "Start");
                StringsHashTable.Add("LabelAlign", "Label Align:");
                StringsHashTable.Add("LabelInstant", "Label Instant:");
                StringsHashTable.Add("Middle", "Middle");
                StringsHashTable.Add("MiddleTier", "Middle Tier");
                StringsHashTable.Add("MinimalCellWidth", "Minimal Cell Width:");
                StringsHashTable.Add("NonworkingBrushColor", "Nonworking Time Brush Color:");
                StringsHashTable.Add("ShowStartFinish", "Project Start/Finish Line Color:");
                StringsHashTable.Add("TaskMarqueeColor", "Task Marquee Color:");
                StringsHashTable.Add("Title", "Timescale");
                StringsHashTable.Add("TodayLineColor", "Today Line Color:");
                StringsHashTable.Add("Top", "Top");
                StringsHashTable.Add("TopTier", "Top Tier");
                StringsHashTable.Add("Units", "Units:");
                StringsHashTable.Add("Units_Days", "Days");
                StringsHashTable.Add("Units_HalfYears", "Half-Years");
                StringsHashTable.Add("Units_Hours", "Hours");
                StringsHashTable.Add("Units_Minutes", "Minutes");
                StringsHashTable.Add("Units_Months", "Months");
                StringsHashTable.Add("Units_Quarters", "Quarters");
                StringsHashTable.Add("Units_ThirdsOfMonths", "Thirds Of Months");
                StringsHashTable.Add("Units_Weeks", "Weeks");
                StringsHashTable.Add("Units_Years", "Years");
                // \n splits this message into two lines; the sentence itself explains the tier
                // rule in words only.
                StringsHashTable.Add("UnitSizeMismatch", "Unit size mismatch: An upper tier has less time per tick\nthan one of the tiers below it.");
                StringsHashTable.Add("UseFiscalYear", "Use Fiscal Year");
                StringsHashTable.Add("VisibleTiers", "Visible Tiers");
            }
            
            private static string GetStringValue(string key) {
                // Prefixes 'Timescale.'; for example 'Units_Days' becomes 'Timescale.Units_Days',
                // distinct from 'Zoom.Units_Days', whose English is 'Day(s)'.
                return StringsManager.GetCustomString(typeof(Strings), "Timescale." + key, ((string)(StringsHashTable[key])), Strings.UICulture);
            }
            
            /// <summary>
            /// Center.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Align_Center {
                get {
                    // Sends 'Timescale.Align_Center' with 'Center'.
                    return GetStringValue("Align_Center");
                }
            }
            
            /// <summary>
            /// Justify.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Align_Justify {
                get {
                    // Sends 'Timescale.Align_Justify' with 'Justify'.
                    return GetStringValue("Align_Justify");
                }
            }
            
            /// <summary>
            /// Left.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Align_Left {
                get {
                    // Sends 'Timescale.Align_Left' with 'Left'.
                    return GetStringValue("Align_Left");
                }
            }
            
            /// <summary>
            /// Right.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Align_Right {
                get {
                    // Sends 'Timescale.Align_Right' with 'Right'.
                    return GetStringValue("Align_Right");
                }
            }
            
            /// <summary>
            /// Appearance.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Appearance {
                get {
                    // Sends 'Timescale.Appearance' with 'Appearance'.
                    return GetStringValue("Appearance");
                }
            }
            
            /// <summary>
            /// Bottom.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Bottom {
                get {
                    // Sends 'Timescale.Bottom' with 'Bottom'.
                    return GetStringValue("Bottom");
                }
            }
            
            /// <summary>
            /// Bottom Tier.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string BottomTier {
                get {
                    // Sends 'Timescale.BottomTier' with 'Bottom Tier'.
                    return GetStringValue("BottomTier");
                }
            }
            
            /// <summary>
            /// Count:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Count {
                get {
                    // Sends 'Timescale.Count' with 'Count:'.
                    return GetStringValue("Count");
                }
            }
            
            /// <summary>
            /// Example:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Example {
                get {
                    // Sends 'Timescale.Example' with 'Example:'.
                    return GetStringValue("Example");
                }
            }
            
            /// <summary>
            /// Format:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Format {
                get {
                    // Sends 'Timescale.Format' with 'Format:'.
                    return GetStringValue("Format");
                }
            }
            
            /// <summary>
            /// End.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Instant_End {
                get {
                    // Sends 'Timescale.Instant_End' with 'End'.
                    return GetStringValue("Instant_End");
                }
            }
            
            /// <summary>
            /// Middle.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Instant_Middle {
                get {
                    // Sends 'Timescale.Instant_Middle' with 'Middle'; Timescale.Middle holds the
                    // same English under another key.
                    return GetStringValue("Instant_Middle");
                }
            }
            
            /// <summary>
            /// Overlapped Range.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Instant_OverlappedRange {
                get {
                    // Sends 'Timescale.Instant_OverlappedRange' with 'Overlapped Range'.
                    return GetStringValue("Instant_OverlappedRange");
                }
            }
            
            /// <summary>
            /// Range.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Instant_Range {
                get {
                    // Sends 'Timescale.Instant_Range' with 'Range'.
                    return GetStringValue("Instant_Range");
                }
            }
            
            /// <summary>
            /// Start.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Instant_Start {
                get {
                    // Sends 'Timescale.Instant_Start' with 'Start'.
                    return GetStringValue("Instant_Start");
                }
            }
            
            /// <summary>
            /// Label Align:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string LabelAlign {
                get {
                    // Sends 'Timescale.LabelAlign' with 'Label Align:'.
                    return GetStringValue("LabelAlign");
                }
            }
            
            /// <summary>
            /// Label Instant:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string LabelInstant {
                get {
                    // Sends 'Timescale.LabelInstant' with 'Label Instant:'.
                    return GetStringValue("LabelInstant");
                }
            }
            
            /// <summary>
            /// Middle.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Middle {
                get {
                    // Sends 'Timescale.Middle' with 'Middle'.
                    return GetStringValue("Middle");
                }
            }
            
            /// <summary>
            /// Middle Tier.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string MiddleTier {
                get {
                    // Sends 'Timescale.MiddleTier' with 'Middle Tier'.
                    return GetStringValue("MiddleTier");
                }
            }
            
            /// <summary>
            /// Minimal Cell Width:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string MinimalCellWidth {
                get {
                    // Sends 'Timescale.MinimalCellWidth' with 'Minimal Cell Width:'.
                    return GetStringValue("MinimalCellWidth");
                }
            }
            
            /// <summary>
            /// Nonworking Time Brush Color:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string NonworkingBrushColor {
                get {
                    // Sends 'Timescale.NonworkingBrushColor' with 'Nonworking Time Brush Color:'.
                    return GetStringValue("NonworkingBrushColor");
                }
            }
            
            /// <summary>
            /// Project Start/Finish Line Color:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ShowStartFinish {
                get {
                    // Sends 'Timescale.ShowStartFinish' with 'Project Start/Finish Line Color:', a
                    // color label despite the Show in the key.
                    return GetStringValue("ShowStartFinish");
                }
            }
            
            /// <summary>
            /// Task Marquee Color:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string TaskMarqueeColor {
                get {
                    // Sends 'Timescale.TaskMarqueeColor' with 'Task Marquee Color:'.
                    return GetStringValue("TaskMarqueeColor");
                }
            }
            
            /// <summary>
            /// Timescale.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Title {
                get {
                    // Sends 'Timescale.Title' with 'Timescale'.
                    return GetStringValue("Title");
                }
            }
            
            /// <summary>
            /// Today Line Color:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string TodayLineColor {
                get {
                    // Sends 'Timescale.TodayLineColor' with 'Today Line Color:'.
                    return GetStringValue("TodayLineColor");
                }
            }
            
            /// <summary>
            /// Top.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Top {
                get {
                    // Sends 'Timescale.Top' with 'Top'.
                    return GetStringValue("Top");
                }
            }
            
            /// <summary>
            /// Top Tier.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string TopTier {
                get {
                    // Sends 'Timescale.TopTier' with 'Top Tier'.
                    return GetStringValue("TopTier");
                }
            }
            
            /// <summary>
            /// Units:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Units {
                get {
                    // Sends 'Timescale.Units' with 'Units:'.
                    return GetStringValue("Units");
                }
            }
            
            /// <summary>
            /// Days.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Units_Days {
                get {
                    // Sends 'Timescale.Units_Days' with 'Days'.
                    return GetStringValue("Units_Days");
                }
            }
            
            /// <summary>
            /// Half-Years.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Units_HalfYears {
                get {
                    // Sends 'Timescale.Units_HalfYears' with 'Half-Years', hyphenated, unlike
                    // Zoom's 'Half Year(s)'.
                    return GetStringValue("Units_HalfYears");
                }
            }
            
            /// <summary>
            /// Hours.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Units_Hours {
                get {
                    // Sends 'Timescale.Units_Hours' with 'Hours'; Zoom has no Hours unit key.
                    return GetStringValue("Units_Hours");
                }
            }
            
            /// <summary>
            /// Minutes.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Units_Minutes {
                get {
                    // Sends 'Timescale.Units_Minutes' with 'Minutes'.
                    return GetStringValue("Units_Minutes");
                }
            }
            
            /// <summary>
            /// Months.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Units_Months {
                get {
                    // Sends 'Timescale.Units_Months' with 'Months'.
                    return GetStringValue("Units_Months");
                }
            }
            
            /// <summary>
            /// Quarters.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Units_Quarters {
                get {
                    // Sends 'Timescale.Units_Quarters' with 'Quarters'.
                    return GetStringValue("Units_Quarters");
                }
            }
            
            /// <summary>
            /// Thirds Of Months.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Units_ThirdsOfMonths {
                get {
                    // Sends 'Timescale.Units_ThirdsOfMonths' with 'Thirds Of Months'.
                    return GetStringValue("Units_ThirdsOfMonths");
                }
            }
            
            /// <summary>
            /// Weeks.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Units_Weeks {
                get {
                    // Sends 'Timescale.Units_Weeks' with 'Weeks'.
                    return GetStringValue("Units_Weeks");
                }
            }
            
            /// <summary>
            /// Years.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Units_Years {
                get {
                    // Sends 'Timescale.Units_Years' with 'Years'.
                    return GetStringValue("Units_Years");
                }
            }
            
            /// <summary>
            /// Unit size mismatch: An upper tier has less time per tick
            /// than one of the tiers below it..
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string UnitSizeMismatch {
                get {
                    // Sends 'Timescale.UnitSizeMismatch' with its two-line message.
                    return GetStringValue("UnitSizeMismatch");
                }
            }
            
            /// <summary>
            /// Use Fiscal Year.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string UseFiscalYear {
                get {
                    // Sends 'Timescale.UseFiscalYear' with 'Use Fiscal Year'.
                    return GetStringValue("UseFiscalYear");
                }
            }
            
            /// <summary>
            /// Visible Tiers.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string VisibleTiers {
                get {
                    // Sends 'Timescale.VisibleTiers' with 'Visible Tiers'.
                    return GetStringValue("VisibleTiers");
                }
            }
        }
        
        /// <summary>
        /// Groups several resources together.
        /// </summary>
        /// 	<remarks>
        /// 	This class is for simple resources.  For example, you might
        /// 	have several strings associated with a context menu, and so you
        /// 	want to group them.  This class has methods for quickly getting
        /// 	at the resources.
        /// 	</remarks>
        public static class WorkTime {
            
            /// <summary>
            /// Key-to-English table for the working-time dialog group: calendars, exceptions, work
            /// weeks, intervals and their validation messages.
            /// </summary>
            private static System.Collections.Hashtable StringsHashTable;
            
            /// <summary>
            /// Fills every WorkTime entry once, before first use of the group; several keys share
            /// English such as '(Default)' or 'Name:' yet stay separately translatable.
            /// </summary>
            static WorkTime() {
                StringsHashTable = new System.Collections.Hashtable();
                StringsHashTable.Add("AddNewCalendar", "Add New Calendar...");
                StringsHashTable.Add("BasedOn", "Based on:");
                StringsHashTable.Add("Calendar", "Calendar");
                // Two placeholders in quotes: formatting with 'Standard' and 'Holiday' gives:
                // 'Standard' calendar, 'Holiday' exception.
                StringsHashTable.Add("CalendarExceptionFormat", "\'{0}\' calendar, \'{1}\' exception.");
                StringsHashTable.Add("CalendarExceptionTimes", "Calendar Exception Working Times");
                StringsHashTable.Add("CalendarItemName", "Calendar Item Name");
                StringsHashTable.Add("CalendarWeekTimes", "Calendar Week Working Times");
                StringsHashTable.Add("CalendarWorkWeekFormat", "\'{0}\' calendar, \'{1}\' work week.");
                StringsHashTable.Add("ClickDayNotes", "Click a day to see its working times:");
                StringsHashTable.Add("DefaultCalendar", "(Default)");
                StringsHashTable.Add("DefaultWorkWeek", "(Default)");
                StringsHashTable.Add("EndAfter", "End after:");
                StringsHashTable.Add("EndBy", "End by:");
                StringsHashTable.Add("ExceptionDefaultName", "Exception {0}");
                StringsHashTable.Add("Exceptions", "Exceptions");
                StringsHashTable.Add("FinishDate", "Finish date:");
                StringsHashTable.Add("ForCalendar", "For calendar:");
                StringsHashTable.Add("HonorDefaultExceptions", "Honor default calendar exceptions");
                // \n splits this rule text over two lines.
                StringsHashTable.Add("IncorrectIntervalError", "Beginning of the time interval must be less than or equal\nto the interval ending time.");
                StringsHashTable.Add("IncorrectWorkingTimeError", "You should select at least one working day.");
                StringsHashTable.Add("Interval1", "Interval 1");
                StringsHashTable.Add("Interval2", "Interval 2");
                StringsHashTable.Add("Interval3", "Interval 3");
                StringsHashTable.Add("Interval4", "Interval 4");
                StringsHashTable.Add("Interval5", "Interval 5");
                StringsHashTable.Add("ManageCustomCalendars", "Manage Custom Calendars...");
                StringsHashTable.Add("Name", "Name:");
                StringsHashTable.Add("NonworkingTime", "Nonworking time");
                // {0:D} applies the long-date standard format of the culture that formats it, so
                // the date's wording and order follow that culture, not this text.
                StringsHashTable.Add("NonworkingTimesHeader", "{0:D} is nonworking.");
                StringsHashTable.Add("NonworkingWeekTimes", "Set days to nonworking time");
                StringsHashTable.Add("Occurrences", "occurrence(s)");
                StringsHashTable.Add("OverlappedIntervalsError", "Time intervals must not overlap.");
                StringsHashTable.Add("OverlappedWeeksError", "The work weeks conflict because their interval overlaps. Please change the date range.");
                StringsHashTable.Add("RangeOfRecurrence", "Range of Recurrence");
                StringsHashTable.Add("RecurrencePattern", "Recurrence Pattern...");
                StringsHashTable.Add("SelectCalendarException", "Select a calendar exception:");
                StringsHashTable.Add("SelectDays", "Select day(s):");
                StringsHashTable.Add("SelectWorkWeek", "Select a work week:");
                StringsHashTable.Add("SetWeekWorkingTime", "Set working time for this work week");
                StringsHashTable.Add("SetWorkingTimes", "Set working times:");
                StringsHashTable.Add("SpecificWeekTimes", "Set days to these specific working times:");
                StringsHashTable.Add("SpecificWorkingTimes", "Specific working times");
                StringsHashTable.Add("StartDate", "Start date:");
                // {0:t} and {1:t} use the short-time standard format of the formatting culture, so
                // the output follows the culture's clock style with ' - ' between the times.
                StringsHashTable.Add("TimeIntervalFormat", "{0:t} - {1:t}");
                StringsHashTable.Add("Title", "Change Working Time");
                StringsHashTable.Add("UseDefaultWorkingTimes", "Use default working times for these days");
                StringsHashTable.Add("WorkingTimesFor", "Working times for {0}:");
                StringsHashTable.Add("WorkingTimesHeader", "Working times for {0:D}:");
                StringsHashTable.Add("WorkWeekDefaultName", "Work Week {0}");
                StringsHashTable.Add("WorkWeeks", "Work Weeks");
            }
            
            private static string GetStringValue(string key) {
                // Prefixes 'WorkTime.'; for example 'Title' becomes 'WorkTime.Title'.
                return StringsManager.GetCustomString(typeof(Strings), "WorkTime." + key, ((string)(StringsHashTable[key])), Strings.UICulture);
            }
            
            /// <summary>
            /// Add New Calendar....
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string AddNewCalendar {
                get {
                    // Sends 'WorkTime.AddNewCalendar' with 'Add New Calendar...'.
                    return GetStringValue("AddNewCalendar");
                }
            }
            
            /// <summary>
            /// Based on:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string BasedOn {
                get {
                    // Sends 'WorkTime.BasedOn' with 'Based on:'.
                    return GetStringValue("BasedOn");
                }
            }
            
            /// <summary>
            /// Calendar.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Calendar {
                get {
                    // Sends 'WorkTime.Calendar' with 'Calendar'.
                    return GetStringValue("Calendar");
                }
            }
            
            /// <summary>
            /// &apos;{0}&apos; calendar, &apos;{1}&apos; exception..
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string CalendarExceptionFormat {
                get {
                    // Sends 'WorkTime.CalendarExceptionFormat' with the two-argument exception
                    // pattern.
                    return GetStringValue("CalendarExceptionFormat");
                }
            }
            
            /// <summary>
            /// Calendar Exception Working Times.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string CalendarExceptionTimes {
                get {
                    // Sends 'WorkTime.CalendarExceptionTimes' with 'Calendar Exception Working
                    // Times'.
                    return GetStringValue("CalendarExceptionTimes");
                }
            }
            
            /// <summary>
            /// Calendar Item Name.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string CalendarItemName {
                get {
                    // Sends 'WorkTime.CalendarItemName' with 'Calendar Item Name'.
                    return GetStringValue("CalendarItemName");
                }
            }
            
            /// <summary>
            /// Calendar Week Working Times.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string CalendarWeekTimes {
                get {
                    // Sends 'WorkTime.CalendarWeekTimes' with 'Calendar Week Working Times'.
                    return GetStringValue("CalendarWeekTimes");
                }
            }
            
            /// <summary>
            /// &apos;{0}&apos; calendar, &apos;{1}&apos; work week..
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string CalendarWorkWeekFormat {
                get {
                    // Sends 'WorkTime.CalendarWorkWeekFormat' with the two-argument work-week
                    // pattern, built like CalendarExceptionFormat.
                    return GetStringValue("CalendarWorkWeekFormat");
                }
            }
            
            /// <summary>
            /// Click a day to see its working times:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ClickDayNotes {
                get {
                    // Sends 'WorkTime.ClickDayNotes' with 'Click a day to see its working times:'.
                    return GetStringValue("ClickDayNotes");
                }
            }
            
            /// <summary>
            /// (Default).
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string DefaultCalendar {
                get {
                    // Sends 'WorkTime.DefaultCalendar' with '(Default)'.
                    return GetStringValue("DefaultCalendar");
                }
            }
            
            /// <summary>
            /// (Default).
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string DefaultWorkWeek {
                get {
                    // Sends 'WorkTime.DefaultWorkWeek' with '(Default)', its own key though the
                    // English matches DefaultCalendar.
                    return GetStringValue("DefaultWorkWeek");
                }
            }
            
            /// <summary>
            /// End after:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string EndAfter {
                get {
                    // Sends 'WorkTime.EndAfter' with 'End after:'.
                    return GetStringValue("EndAfter");
                }
            }
            
            /// <summary>
            /// End by:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string EndBy {
                get {
                    // Sends 'WorkTime.EndBy' with 'End by:'.
                    return GetStringValue("EndBy");
                }
            }
            
            /// <summary>
            /// Exception {0}.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ExceptionDefaultName {
                get {
                    // Sends 'WorkTime.ExceptionDefaultName' with 'Exception {0}'; formatting with
                    // 2 gives 'Exception 2'.
                    return GetStringValue("ExceptionDefaultName");
                }
            }
            
            /// <summary>
            /// Exceptions.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Exceptions {
                get {
                    // Sends 'WorkTime.Exceptions' with 'Exceptions'.
                    return GetStringValue("Exceptions");
                }
            }
            
            /// <summary>
            /// Finish date:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string FinishDate {
                get {
                    // Sends 'WorkTime.FinishDate' with 'Finish date:'.
                    return GetStringValue("FinishDate");
                }
            }
            
            /// <summary>
            /// For calendar:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ForCalendar {
                get {
                    // Sends 'WorkTime.ForCalendar' with 'For calendar:'.
                    return GetStringValue("ForCalendar");
                }
            }
            
            /// <summary>
            /// Honor default calendar exceptions.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string HonorDefaultExceptions {
                get {
                    // Sends 'WorkTime.HonorDefaultExceptions' with 'Honor default calendar
                    // exceptions'.
                    return GetStringValue("HonorDefaultExceptions");
                }
            }
            
            /// <summary>
            /// Beginning of the time interval must be less than or equal
            /// to the interval ending time..
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string IncorrectIntervalError {
                get {
                    // Sends 'WorkTime.IncorrectIntervalError' with its two-line rule message.
                    return GetStringValue("IncorrectIntervalError");
                }
            }
            
            /// <summary>
            /// You should select at least one working day..
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string IncorrectWorkingTimeError {
                get {
                    // Sends 'WorkTime.IncorrectWorkingTimeError' with 'You should select at least
                    // one working day.'.
                    return GetStringValue("IncorrectWorkingTimeError");
                }
            }
            
            /// <summary>
            /// Interval 1.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Interval1 {
                get {
                    // Sends 'WorkTime.Interval1' with 'Interval 1'; the five Interval keys each
                    // embed their digit in the text instead of using a placeholder.
                    return GetStringValue("Interval1");
                }
            }
            
            /// <summary>
            /// Interval 2.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Interval2 {
                get {
                    // Sends 'WorkTime.Interval2' with 'Interval 2'.
                    return GetStringValue("Interval2");
                }
            }
            
            /// <summary>
            /// Interval 3.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Interval3 {
                get {
                    // Sends 'WorkTime.Interval3' with 'Interval 3'.
                    return GetStringValue("Interval3");
                }
            }
            
            /// <summary>
            /// Interval 4.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Interval4 {
                get {
                    // Sends 'WorkTime.Interval4' with 'Interval 4'.
                    return GetStringValue("Interval4");
                }
            }
            
            /// <summary>
            /// Interval 5.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Interval5 {
                get {
                    // Sends 'WorkTime.Interval5' with 'Interval 5'.
                    return GetStringValue("Interval5");
                }
            }
            
            /// <summary>
            /// Manage Custom Calendars....
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ManageCustomCalendars {
                get {
                    // Sends 'WorkTime.ManageCustomCalendars' with 'Manage Custom Calendars...'.
                    return GetStringValue("ManageCustomCalendars");
                }
            }
            
            /// <summary>
            /// Name:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Name {
                get {
                    // Sends 'WorkTime.Name' with 'Name:'.
                    return GetStringValue("Name");
                }
            }
            
            /// <summary>
            /// Nonworking time.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string NonworkingTime {
                get {
                    // Sends 'WorkTime.NonworkingTime' with 'Nonworking time'.
                    return GetStringValue("NonworkingTime");
                }
            }
            
            /// <summary>
            /// {0:D} is nonworking..
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string NonworkingTimesHeader {
                get {
                    // Sends 'WorkTime.NonworkingTimesHeader' with '{0:D} is nonworking.', which
                    // needs a date-like argument for the D format.
                    return GetStringValue("NonworkingTimesHeader");
                }
            }
            
            /// <summary>
            /// Set days to nonworking time.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string NonworkingWeekTimes {
                get {
                    // Sends 'WorkTime.NonworkingWeekTimes' with 'Set days to nonworking time'.
                    return GetStringValue("NonworkingWeekTimes");
                }
            }
            
            /// <summary>
            /// occurrence(s).
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Occurrences {
                get {
                    // Sends 'WorkTime.Occurrences' with 'occurrence(s)'.
                    return GetStringValue("Occurrences");
                }
            }
            
            /// <summary>
            /// Time intervals must not overlap..
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string OverlappedIntervalsError {
                get {
                    // Sends 'WorkTime.OverlappedIntervalsError' with 'Time intervals must not
                    // overlap.'.
                    return GetStringValue("OverlappedIntervalsError");
                }
            }
            
            /// <summary>
            /// The work weeks conflict because their interval overlaps. Please change the date range..
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string OverlappedWeeksError {
                get {
                    // Sends 'WorkTime.OverlappedWeeksError' with its two-sentence message.
                    return GetStringValue("OverlappedWeeksError");
                }
            }
            
            /// <summary>
            /// Range of Recurrence.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string RangeOfRecurrence {
                get {
                    // Sends 'WorkTime.RangeOfRecurrence' with 'Range of Recurrence'.
                    return GetStringValue("RangeOfRecurrence");
                }
            }
            
            /// <summary>
            /// Recurrence Pattern....
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string RecurrencePattern {
                get {
                    // Sends 'WorkTime.RecurrencePattern' with 'Recurrence Pattern...', the same
                    // words as Recurrence.Title plus three dots.
                    return GetStringValue("RecurrencePattern");
                }
            }
            
            /// <summary>
            /// Select a calendar exception:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string SelectCalendarException {
                get {
                    // Sends 'WorkTime.SelectCalendarException' with 'Select a calendar
                    // exception:'.
                    return GetStringValue("SelectCalendarException");
                }
            }
            
            /// <summary>
            /// Select day(s):.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string SelectDays {
                get {
                    // Sends 'WorkTime.SelectDays' with 'Select day(s):'.
                    return GetStringValue("SelectDays");
                }
            }
            
            /// <summary>
            /// Select a work week:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string SelectWorkWeek {
                get {
                    // Sends 'WorkTime.SelectWorkWeek' with 'Select a work week:'.
                    return GetStringValue("SelectWorkWeek");
                }
            }
            
            /// <summary>
            /// Set working time for this work week.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string SetWeekWorkingTime {
                get {
                    // Sends 'WorkTime.SetWeekWorkingTime' with 'Set working time for this work
                    // week'.
                    return GetStringValue("SetWeekWorkingTime");
                }
            }
            
            /// <summary>
            /// Set working times:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string SetWorkingTimes {
                get {
                    // Sends 'WorkTime.SetWorkingTimes' with 'Set working times:'.
                    return GetStringValue("SetWorkingTimes");
                }
            }
            
            /// <summary>
            /// Set days to these specific working times:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string SpecificWeekTimes {
                get {
                    // Sends 'WorkTime.SpecificWeekTimes' with 'Set days to these specific working
                    // times:'.
                    return GetStringValue("SpecificWeekTimes");
                }
            }
            
            /// <summary>
            /// Specific working times.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string SpecificWorkingTimes {
                get {
                    // Sends 'WorkTime.SpecificWorkingTimes' with 'Specific working times'.
                    return GetStringValue("SpecificWorkingTimes");
                }
            }
            
            /// <summary>
            /// Start date:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string StartDate {
                get {
                    // Sends 'WorkTime.StartDate' with 'Start date:'.
                    return GetStringValue("StartDate");
                }
            }
            
            /// <summary>
            /// {0:t} - {1:t}.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string TimeIntervalFormat {
                get {
                    // Sends 'WorkTime.TimeIntervalFormat' with '{0:t} - {1:t}', two time
                    // arguments.
                    return GetStringValue("TimeIntervalFormat");
                }
            }
            
            /// <summary>
            /// Change Working Time.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Title {
                get {
                    // Sends 'WorkTime.Title' with 'Change Working Time'.
                    return GetStringValue("Title");
                }
            }
            
            /// <summary>
            /// Use default working times for these days.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string UseDefaultWorkingTimes {
                get {
                    // Sends 'WorkTime.UseDefaultWorkingTimes' with 'Use default working times for
                    // these days'.
                    return GetStringValue("UseDefaultWorkingTimes");
                }
            }
            
            /// <summary>
            /// Working times for {0}:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string WorkingTimesFor {
                get {
                    // Sends 'WorkTime.WorkingTimesFor' with 'Working times for {0}:', formatted
                    // without a format specifier, unlike WorkingTimesHeader.
                    return GetStringValue("WorkingTimesFor");
                }
            }
            
            /// <summary>
            /// Working times for {0:D}:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string WorkingTimesHeader {
                get {
                    // Sends 'WorkTime.WorkingTimesHeader' with 'Working times for {0:D}:', which
                    // renders its argument in long-date form.
                    return GetStringValue("WorkingTimesHeader");
                }
            }
            
            /// <summary>
            /// Work Week {0}.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string WorkWeekDefaultName {
                get {
                    // Sends 'WorkTime.WorkWeekDefaultName' with 'Work Week {0}'; formatting with 3
                    // gives 'Work Week 3'.
                    return GetStringValue("WorkWeekDefaultName");
                }
            }
            
            /// <summary>
            /// Work Weeks.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string WorkWeeks {
                get {
                    // Sends 'WorkTime.WorkWeeks' with 'Work Weeks'.
                    return GetStringValue("WorkWeeks");
                }
            }
        }
        
        /// <summary>
        /// Groups several resources together.
        /// </summary>
        /// 	<remarks>
        /// 	This class is for simple resources.  For example, you might
        /// 	have several strings associated with a context menu, and so you
        /// 	want to group them.  This class has methods for quickly getting
        /// 	at the resources.
        /// 	</remarks>
        public static class Zoom {
            
            /// <summary>
            /// Key-to-English table for the zoom dialog group, written only by the static
            /// constructor; most captions carry '&amp;' access keys.
            /// </summary>
            private static System.Collections.Hashtable StringsHashTable;
            
            /// <summary>
            /// Fills the Zoom entries once, before first use of the group.
            /// </summary>
            static Zoom() {
                StringsHashTable = new System.Collections.Hashtable();
                // Each '&' puts the access key on the following character, so '&Custom:' uses C
                // and '1 &month' uses m; '&&' would be needed for a visible ampersand.
                StringsHashTable.Add("Custom", "&Custom:");
                StringsHashTable.Add("CustomTimeError", "The custom zoom number is not valid. Type a duration between 1 Day and 65 Years as a positive, whole number.");
                StringsHashTable.Add("EntireProject", "&Entire Project");
                StringsHashTable.Add("OneMonth", "1 &month");
                StringsHashTable.Add("OneWeek", "&1 week");
                StringsHashTable.Add("SelectedTask", "&Selected Task");
                StringsHashTable.Add("ThreeMonths", "&3 months");
                StringsHashTable.Add("Title", "Zoom");
                StringsHashTable.Add("TwoWeeks", "&2 weeks");
                StringsHashTable.Add("Units_Days", "Day(s)");
                StringsHashTable.Add("Units_HalfYears", "Half Year(s)");
                StringsHashTable.Add("Units_Months", "Month(s)");
                StringsHashTable.Add("Units_Quarters", "Quarter(s)");
                StringsHashTable.Add("Units_ThirdsOfMonths", "Thirds of Month(s)");
                StringsHashTable.Add("Units_Weeks", "Week(s)");
                StringsHashTable.Add("Units_Years", "Year(s)");
                StringsHashTable.Add("ZoomTo", "Zoom to");
            }
            
            private static string GetStringValue(string key) {
                // Prefixes 'Zoom.'; for example 'Title' becomes 'Zoom.Title', distinct from
                // 'GanttView.Zoom' although both read 'Zoom'.
                return StringsManager.GetCustomString(typeof(Strings), "Zoom." + key, ((string)(StringsHashTable[key])), Strings.UICulture);
            }
            
            /// <summary>
            /// &Custom:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Custom {
                get {
                    // Sends 'Zoom.Custom' with '&Custom:'.
                    return GetStringValue("Custom");
                }
            }
            
            /// <summary>
            /// The custom zoom number is not valid. Type a duration between 1 Day and 65 Years as a positive, whole number..
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string CustomTimeError {
                get {
                    // Sends 'Zoom.CustomTimeError' with its validation sentence; the range in the
                    // text is wording only, and nothing here checks it.
                    return GetStringValue("CustomTimeError");
                }
            }
            
            /// <summary>
            /// &Entire Project.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string EntireProject {
                get {
                    // Sends 'Zoom.EntireProject' with '&Entire Project', access key E.
                    return GetStringValue("EntireProject");
                }
            }
            
            /// <summary>
            /// 1 &month.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string OneMonth {
                get {
                    // Sends 'Zoom.OneMonth' with '1 &month', access key m rather than the digit.
                    return GetStringValue("OneMonth");
                }
            }
            
            /// <summary>
            /// &1 week.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string OneWeek {
                get {
                    // Sends 'Zoom.OneWeek' with '&1 week', access key 1.
                    return GetStringValue("OneWeek");
                }
            }
            
            /// <summary>
            /// &Selected Task.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string SelectedTask {
                get {
                    // Sends 'Zoom.SelectedTask' with '&Selected Task', access key S.
                    return GetStringValue("SelectedTask");
                }
            }
            
            /// <summary>
            /// &3 months.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ThreeMonths {
                get {
                    // Sends 'Zoom.ThreeMonths' with '&3 months', access key 3.
                    return GetStringValue("ThreeMonths");
                }
            }
            
            /// <summary>
            /// Zoom.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Title {
                get {
                    // Sends 'Zoom.Title' with 'Zoom'.
                    return GetStringValue("Title");
                }
            }
            
            /// <summary>
            /// &2 weeks.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string TwoWeeks {
                get {
                    // Sends 'Zoom.TwoWeeks' with '&2 weeks', access key 2.
                    return GetStringValue("TwoWeeks");
                }
            }
            
            /// <summary>
            /// Day(s).
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Units_Days {
                get {
                    // Sends 'Zoom.Units_Days' with 'Day(s)'.
                    return GetStringValue("Units_Days");
                }
            }
            
            /// <summary>
            /// Half Year(s).
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Units_HalfYears {
                get {
                    // Sends 'Zoom.Units_HalfYears' with 'Half Year(s)'.
                    return GetStringValue("Units_HalfYears");
                }
            }
            
            /// <summary>
            /// Month(s).
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Units_Months {
                get {
                    // Sends 'Zoom.Units_Months' with 'Month(s)'.
                    return GetStringValue("Units_Months");
                }
            }
            
            /// <summary>
            /// Quarter(s).
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Units_Quarters {
                get {
                    // Sends 'Zoom.Units_Quarters' with 'Quarter(s)'.
                    return GetStringValue("Units_Quarters");
                }
            }
            
            /// <summary>
            /// Thirds of Month(s).
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Units_ThirdsOfMonths {
                get {
                    // Sends 'Zoom.Units_ThirdsOfMonths' with 'Thirds of Month(s)'.
                    return GetStringValue("Units_ThirdsOfMonths");
                }
            }
            
            /// <summary>
            /// Week(s).
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Units_Weeks {
                get {
                    // Sends 'Zoom.Units_Weeks' with 'Week(s)'.
                    return GetStringValue("Units_Weeks");
                }
            }
            
            /// <summary>
            /// Year(s).
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Units_Years {
                get {
                    // Sends 'Zoom.Units_Years' with 'Year(s)'.
                    return GetStringValue("Units_Years");
                }
            }
            
            /// <summary>
            /// Zoom to.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ZoomTo {
                get {
                    // Sends 'Zoom.ZoomTo' with 'Zoom to'.
                    return GetStringValue("ZoomTo");
                }
            }
        }
        
        /// <summary>
        /// Groups several resources together.
        /// </summary>
        /// 	<remarks>
        /// 	This class is for simple resources.  For example, you might
        /// 	have several strings associated with a context menu, and so you
        /// 	want to group them.  This class has methods for quickly getting
        /// 	at the resources.
        /// 	</remarks>
        public static class Print {
            
            /// <summary>
            /// Key-to-English table for printing: style settings, print options, alerts, exception
            /// messages and progress texts, written only by the static constructor.
            /// </summary>
            private static System.Collections.Hashtable StringsHashTable;
            
            /// <summary>
            /// Fills every Print entry once, before first use of the group; the Style_, Options_,
            /// Alert_, Exception_ and Progress_ prefixes are part of the short keys and must be
            /// repeated exactly in the getters.
            /// </summary>
            static Print() {
                StringsHashTable = new System.Collections.Hashtable();
                // \' is an apostrophe; the assembly name in the text is plain wording.
                StringsHashTable.Add("Alert_LoadWinPreviewAssembly", "Couldn\'t load C1.Win.Preview assembly for printing.");
                StringsHashTable.Add("Alert_NoPrintersAreInstalled", "No printers are installed.");
                StringsHashTable.Add("Date", "Date:");
                StringsHashTable.Add("Printing", "Printing...");
                StringsHashTable.Add("Style_Settings", "Style Settings");
                StringsHashTable.Add("Style_HeaderFooter", "Header/Footer");
                StringsHashTable.Add("Style_Legend", "Legend");
                StringsHashTable.Add("Style_View", "View");
                StringsHashTable.Add("Style_Header", "Header");
                StringsHashTable.Add("Style_Footer", "Footer");
                StringsHashTable.Add("Style_Font", "Font...");
                StringsHashTable.Add("Style_LegendLabelFont", "Legend Label Font");
                StringsHashTable.Add("Style_PrintAllCols", "Print all columns.");
                StringsHashTable.Add("Style_PrintOnlyFirst", "Print only first");
                StringsHashTable.Add("Style_Columns", "columns.");
                StringsHashTable.Add("Style_PrintFirst", "Print first");
                StringsHashTable.Add("Style_ColumnsOnAllPages", "columns on all pages.");
                StringsHashTable.Add("Style_DefaultStyleName", "Style");
                StringsHashTable.Add("Style_PrintColumn", "Print column");
                StringsHashTable.Add("Style_Width", "Width: ");
                StringsHashTable.Add("Style_Inch", "inch.");
                StringsHashTable.Add("Style_InsertPageNo", "Insert page field");
                StringsHashTable.Add("Style_InsertPageCount", "Insert number of page field");
                StringsHashTable.Add("Style_InsertDate", "Insert date printed field");
                StringsHashTable.Add("Style_InsertTime", "Insert time printed field");
                StringsHashTable.Add("Style_Scaling", "Scaling");
                StringsHashTable.Add("Style_AdjustTo", "Adjust to:");
                StringsHashTable.Add("Style_FitToPage", "Fit to page:");
                StringsHashTable.Add("Style_FitHorizontal", "horizontal");
                StringsHashTable.Add("Style_FitVertical", "vertical");
                StringsHashTable.Add("Style_FitFill", "fill");
                StringsHashTable.Add("Style_NormalSize", "normal size.");
                StringsHashTable.Add("Options_Print", "Print");
                StringsHashTable.Add("Options_PrintStyle", "Print style");
                StringsHashTable.Add("Options_Settings", "&Settings...");
                StringsHashTable.Add("Options_PrintRange", "Print &range");
                StringsHashTable.Add("Options_Start", "Start:");
                StringsHashTable.Add("Options_End", "End:");
                StringsHashTable.Add("Options_Preview", "&Preview...");
                StringsHashTable.Add("Options_PrintEntireProject", "Print entire project");
                StringsHashTable.Add("Options_PrintSpecificDates", "Print specific dates");
                StringsHashTable.Add("Options_DateRangeInvalid", "The end date you entered occurs before the start date.");
                StringsHashTable.Add("Options_General", "General");
                StringsHashTable.Add("Options_LegendEveryPages", "Legend Every Pages");
                StringsHashTable.Add("Options_LegendLastPage", "Legend Last Page");
                StringsHashTable.Add("Options_Custom", "Custom");
                StringsHashTable.Add("Options_LoadCustomStyle", "Load Custom Style...");
                StringsHashTable.Add("Options_LoadCustomStyleAlert", "Please load the custom style.");
                StringsHashTable.Add("Options_PageSetup", "Page Setup");
                StringsHashTable.Add("Exception_StyleSourceIsNullOrEmpty", "The StyleSource is null or empty, it must be specified.");
                // {1} appears twice, and composite formatting reuses one argument: formatting with
                // 'x' and 'StartDate' gives 'Value of 'x' is not valid for StartDate. StartDate
                // should be ...', so a translation may repeat or reorder indexes but needs no
                // third argument.
                StringsHashTable.Add("Exception_StartDateEndDateInvalid", "Value of \'{0}\' is not valid for {1}. {1} should be between \'MinDate\' and \'MaxDate\', exclusively.");
                StringsHashTable.Add("Progress_ProcessingDocument", "Processing Document");
                StringsHashTable.Add("Progress_Initializing", "Initializing...");
                StringsHashTable.Add("Page", "Page");
                StringsHashTable.Add("PrintPreview", "Print Preview");
            }
            
            private static string GetStringValue(string key) {
                // Prefixes 'Print.'; for example 'Page' becomes 'Print.Page'.
                return StringsManager.GetCustomString(typeof(Strings), "Print." + key, ((string)(StringsHashTable[key])), Strings.UICulture);
            }
            
            /// <summary>
            /// Date:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Date {
                get {
                    // Sends 'Print.Date' with 'Date:'.
                    return GetStringValue("Date");
                }
            }
            
            /// <summary>
            /// Printing....
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Printing {
                get {
                    // Sends 'Print.Printing' with 'Printing...'.
                    return GetStringValue("Printing");
                }
            }
            
            /// <summary>
            /// Style Settings.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Style_Settings {
                get {
                    // Sends 'Print.Style_Settings' with 'Style Settings'.
                    return GetStringValue("Style_Settings");
                }
            }
            
            /// <summary>
            /// Header/Footer.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Style_HeaderFooter {
                get {
                    // Sends 'Print.Style_HeaderFooter' with 'Header/Footer'.
                    return GetStringValue("Style_HeaderFooter");
                }
            }
            
            /// <summary>
            /// Legend.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Style_Legend {
                get {
                    // Sends 'Print.Style_Legend' with 'Legend'.
                    return GetStringValue("Style_Legend");
                }
            }
            
            /// <summary>
            /// View.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Style_View {
                get {
                    // Sends 'Print.Style_View' with 'View'.
                    return GetStringValue("Style_View");
                }
            }
            
            /// <summary>
            /// Header.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Style_Header {
                get {
                    // Sends 'Print.Style_Header' with 'Header'.
                    return GetStringValue("Style_Header");
                }
            }
            
            /// <summary>
            /// Footer.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Style_Footer {
                get {
                    // Sends 'Print.Style_Footer' with 'Footer'.
                    return GetStringValue("Style_Footer");
                }
            }
            
            /// <summary>
            /// Font....
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Style_Font {
                get {
                    // Sends 'Print.Style_Font' with 'Font...'.
                    return GetStringValue("Style_Font");
                }
            }
            
            /// <summary>
            /// Legend Label Font.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Style_LegendLabelFont {
                get {
                    // Sends 'Print.Style_LegendLabelFont' with 'Legend Label Font'.
                    return GetStringValue("Style_LegendLabelFont");
                }
            }
            
            /// <summary>
            /// Print all columns..
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Style_PrintAllCols {
                get {
                    // Sends 'Print.Style_PrintAllCols' with 'Print all columns.'.
                    return GetStringValue("Style_PrintAllCols");
                }
            }
            
            /// <summary>
            /// Print only first.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Style_PrintOnlyFirst {
                get {
                    // Sends 'Print.Style_PrintOnlyFirst' with 'Print only first'; with
                    // Style_Columns it forms a sentence around a number entered in between, so
                    // neither fragment has a placeholder.
                    return GetStringValue("Style_PrintOnlyFirst");
                }
            }
            
            /// <summary>
            /// columns..
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Style_Columns {
                get {
                    // Sends 'Print.Style_Columns' with 'columns.', the lowercase tail fragment of
                    // that sentence.
                    return GetStringValue("Style_Columns");
                }
            }
            
            /// <summary>
            /// Print first.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Style_PrintFirst {
                get {
                    // Sends 'Print.Style_PrintFirst' with 'Print first', whose sentence ends with
                    // Style_ColumnsOnAllPages.
                    return GetStringValue("Style_PrintFirst");
                }
            }
            
            /// <summary>
            /// Style.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Style_DefaultStyleName {
                get {
                    // Sends 'Print.Style_DefaultStyleName' with 'Style'.
                    return GetStringValue("Style_DefaultStyleName");
                }
            }
            
            /// <summary>
            /// columns on all pages..
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Style_ColumnsOnAllPages {
                get {
                    // Sends 'Print.Style_ColumnsOnAllPages' with 'columns on all pages.'.
                    return GetStringValue("Style_ColumnsOnAllPages");
                }
            }
            
            /// <summary>
            /// Print column.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Style_PrintColumn {
                get {
                    // Sends 'Print.Style_PrintColumn' with 'Print column'.
                    return GetStringValue("Style_PrintColumn");
                }
            }
            
            /// <summary>
            /// Width: .
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Style_Width {
                get {
                    // Sends 'Print.Style_Width' with 'Width: ', whose trailing space separates it
                    // from a value placed after it.
                    return GetStringValue("Style_Width");
                }
            }
            
            /// <summary>
            /// Insert page field.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Style_InsertPageNo {
                get {
                    // Sends 'Print.Style_InsertPageNo' with 'Insert page field'.
                    return GetStringValue("Style_InsertPageNo");
                }
            }
            
            /// <summary>
            /// Insert number of page field.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Style_InsertPageCount {
                get {
                    // Sends 'Print.Style_InsertPageCount' with 'Insert number of page field'.
                    return GetStringValue("Style_InsertPageCount");
                }
            }
            
            /// <summary>
            /// Insert date printed field.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Style_InsertDate {
                get {
                    // Sends 'Print.Style_InsertDate' with 'Insert date printed field'.
                    return GetStringValue("Style_InsertDate");
                }
            }
            
            /// <summary>
            /// Insert time printed field.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Style_InsertTime {
                get {
                    // Sends 'Print.Style_InsertTime' with 'Insert time printed field'.
                    return GetStringValue("Style_InsertTime");
                }
            }
            
            /// <summary>
            /// inch..
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Style_Inch {
                get {
                    // Sends 'Print.Style_Inch' with 'inch.', a lowercase unit fragment.
                    return GetStringValue("Style_Inch");
                }
            }
            
            /// <summary>
            /// Print.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Options_Print {
                get {
                    // Sends 'Print.Options_Print' with 'Print'.
                    return GetStringValue("Options_Print");
                }
            }
            
            /// <summary>
            /// Print style.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Options_PrintStyle {
                get {
                    // Sends 'Print.Options_PrintStyle' with 'Print style'.
                    return GetStringValue("Options_PrintStyle");
                }
            }
            
            /// <summary>
            /// &Settings....
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Options_Settings {
                get {
                    // Sends 'Print.Options_Settings' with '&Settings...', access key S.
                    return GetStringValue("Options_Settings");
                }
            }
            
            /// <summary>
            /// Print &range.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Options_PrintRange {
                get {
                    // Sends 'Print.Options_PrintRange' with 'Print &range', access key r.
                    return GetStringValue("Options_PrintRange");
                }
            }
            
            /// <summary>
            /// Start:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Options_Start {
                get {
                    // Sends 'Print.Options_Start' with 'Start:'.
                    return GetStringValue("Options_Start");
                }
            }
            
            /// <summary>
            /// End:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Options_End {
                get {
                    // Sends 'Print.Options_End' with 'End:'.
                    return GetStringValue("Options_End");
                }
            }
            
            /// <summary>
            /// &Preview....
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Options_Preview {
                get {
                    // Sends 'Print.Options_Preview' with '&Preview...', access key P.
                    return GetStringValue("Options_Preview");
                }
            }
            
            /// <summary>
            /// Print entire project.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Options_PrintEntireProject {
                get {
                    // Sends 'Print.Options_PrintEntireProject' with 'Print entire project'.
                    return GetStringValue("Options_PrintEntireProject");
                }
            }
            
            /// <summary>
            /// Print specific dates.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Options_PrintSpecificDates {
                get {
                    // Sends 'Print.Options_PrintSpecificDates' with 'Print specific dates'.
                    return GetStringValue("Options_PrintSpecificDates");
                }
            }
            
            /// <summary>
            /// The end date you entered occurs before the start date..
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Options_DateRangeInvalid {
                get {
                    // Sends 'Print.Options_DateRangeInvalid' with its validation sentence.
                    return GetStringValue("Options_DateRangeInvalid");
                }
            }
            
            /// <summary>
            /// General.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Options_General {
                get {
                    // Sends 'Print.Options_General' with 'General'.
                    return GetStringValue("Options_General");
                }
            }
            
            /// <summary>
            /// Legend Every Pages.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Options_LegendEveryPages {
                get {
                    // Sends 'Print.Options_LegendEveryPages' with 'Legend Every Pages'.
                    return GetStringValue("Options_LegendEveryPages");
                }
            }
            
            /// <summary>
            /// Legend Last Page.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Options_LegendLastPage {
                get {
                    // Sends 'Print.Options_LegendLastPage' with 'Legend Last Page'.
                    return GetStringValue("Options_LegendLastPage");
                }
            }
            
            /// <summary>
            /// Custom.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Options_Custom {
                get {
                    // Sends 'Print.Options_Custom' with 'Custom'.
                    return GetStringValue("Options_Custom");
                }
            }
            
            /// <summary>
            /// Load Custom Style....
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Options_LoadCustomStyle {
                get {
                    // Sends 'Print.Options_LoadCustomStyle' with 'Load Custom Style...'.
                    return GetStringValue("Options_LoadCustomStyle");
                }
            }
            
            /// <summary>
            /// Please load the custom style..
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Options_LoadCustomStyleAlert {
                get {
                    // Sends 'Print.Options_LoadCustomStyleAlert' with 'Please load the custom
                    // style.'.
                    return GetStringValue("Options_LoadCustomStyleAlert");
                }
            }
            
            /// <summary>
            /// Page Setup.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Options_PageSetup {
                get {
                    // Sends 'Print.Options_PageSetup' with 'Page Setup'.
                    return GetStringValue("Options_PageSetup");
                }
            }
            
            /// <summary>
            /// Couldn't load C1.Win.Preview assembly for printing..
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Alert_LoadWinPreviewAssembly {
                get {
                    // Sends 'Print.Alert_LoadWinPreviewAssembly' with its alert sentence.
                    return GetStringValue("Alert_LoadWinPreviewAssembly");
                }
            }
            
            /// <summary>
            /// No printers are installed..
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Alert_NoPrintersAreInstalled {
                get {
                    // Sends 'Print.Alert_NoPrintersAreInstalled' with 'No printers are
                    // installed.'.
                    return GetStringValue("Alert_NoPrintersAreInstalled");
                }
            }
            
            /// <summary>
            /// The StyleSource is null or empty, it must be specified..
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Exception_StyleSourceIsNullOrEmpty {
                get {
                    // Sends 'Print.Exception_StyleSourceIsNullOrEmpty' with its exception message,
                    // which has no placeholders.
                    return GetStringValue("Exception_StyleSourceIsNullOrEmpty");
                }
            }
            
            /// <summary>
            /// Value of &apos;{0}&apos; is not valid for {1}. {1} should be between &apos;MinDate&apos; and &apos;MaxDate&apos;, exclusively..
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Exception_StartDateEndDateInvalid {
                get {
                    // Sends 'Print.Exception_StartDateEndDateInvalid' with the two-argument
                    // pattern that repeats {1}.
                    return GetStringValue("Exception_StartDateEndDateInvalid");
                }
            }
            
            /// <summary>
            /// Processing Document.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Progress_ProcessingDocument {
                get {
                    // Sends 'Print.Progress_ProcessingDocument' with 'Processing Document'.
                    return GetStringValue("Progress_ProcessingDocument");
                }
            }
            
            /// <summary>
            /// Initializing....
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Progress_Initializing {
                get {
                    // Sends 'Print.Progress_Initializing' with 'Initializing...'.
                    return GetStringValue("Progress_Initializing");
                }
            }
            
            /// <summary>
            /// Page.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Page {
                get {
                    // Sends 'Print.Page' with 'Page'.
                    return GetStringValue("Page");
                }
            }
            
            /// <summary>
            /// Print Preview.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string PrintPreview {
                get {
                    // Sends 'Print.PrintPreview' with 'Print Preview'.
                    return GetStringValue("PrintPreview");
                }
            }
            
            /// <summary>
            /// Scaling.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Style_Scaling {
                get {
                    // Sends 'Print.Style_Scaling' with 'Scaling'.
                    return GetStringValue("Style_Scaling");
                }
            }
            
            /// <summary>
            /// Adjust to:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Style_AdjustTo {
                get {
                    // Sends 'Print.Style_AdjustTo' with 'Adjust to:'.
                    return GetStringValue("Style_AdjustTo");
                }
            }
            
            /// <summary>
            /// Fit to page:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Style_FitToPage {
                get {
                    // Sends 'Print.Style_FitToPage' with 'Fit to page:'.
                    return GetStringValue("Style_FitToPage");
                }
            }
            
            /// <summary>
            /// horizontal.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Style_FitHorizontal {
                get {
                    // Sends 'Print.Style_FitHorizontal' with 'horizontal'.
                    return GetStringValue("Style_FitHorizontal");
                }
            }
            
            /// <summary>
            /// vertical.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Style_FitVertial {
                get {
                    // Looks up the short key 'Style_FitVertical', which is the spelling added to
                    // the table, so the English default 'vertical' is found.
                    return GetStringValue("Style_FitVertical");
                }
            }
            
            /// <summary>
            /// fill.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Style_FitFill {
                get {
                    // Sends 'Print.Style_FitFill' with 'fill'.
                    return GetStringValue("Style_FitFill");
                }
            }
            
            /// <summary>
            /// normal size..
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Style_NormalSize {
                get {
                    // Sends 'Print.Style_NormalSize' with 'normal size.'.
                    return GetStringValue("Style_NormalSize");
                }
            }
        }
        
        /// <summary>
        /// Groups several resources together.
        /// </summary>
        /// 	<remarks>
        /// 	This class is for simple resources.  For example, you might
        /// 	have several strings associated with a context menu, and so you
        /// 	want to group them.  This class has methods for quickly getting
        /// 	at the resources.
        /// 	</remarks>
        public static class Group {
            
            /// <summary>
            /// Key-to-English table for the grouping dialog and group-row captions, written only by
            /// the static constructor.
            /// </summary>
            private static System.Collections.Hashtable StringsHashTable;
            
            /// <summary>
            /// Fills the Group entries once, before first use of the group.
            /// </summary>
            static Group() {
                StringsHashTable = new System.Collections.Hashtable();
                StringsHashTable.Add("CustomField", "Custom Field");
                StringsHashTable.Add("MaintainHierarchy", "Maintain Hierarchy");
                StringsHashTable.Add("Title_Group", "Group");
                StringsHashTable.Add("GroupType", "Group Type");
                StringsHashTable.Add("FieldName", "Field Name");
                StringsHashTable.Add("Order", "Order");
                StringsHashTable.Add("GroupBy", "Group By");
                // The *GroupName texts end with a colon and a space so a value can be appended
                // directly: 'Task Mode: ' plus 'Manual' gives 'Task Mode: Manual'; translations
                // must keep the trailing space.
                StringsHashTable.Add("TaskModeGroupName", "Task Mode: ");
                StringsHashTable.Add("PercentCompleteGroupName", "% Complete: ");
                StringsHashTable.Add("ConstraintTypeGroupName", "Constraint Type: ");
                StringsHashTable.Add("NoValue", "No Value");
                StringsHashTable.Add("DurationGroupName", "Duration: ");
                // ' day' and ' days' start with a space so they can follow a number: 1 plus ' day'
                // gives '1 day', 3 plus ' days' gives '3 days'.
                StringsHashTable.Add("Day", " day");
                StringsHashTable.Add("Days", " days");
                StringsHashTable.Add("MilestoneGroupName", "Milestone: ");
                StringsHashTable.Add("ResourceGroupName", "Resource: ");
                StringsHashTable.Add("StatusGroupName", "Status: ");
                StringsHashTable.Add("OnSchedule", "On Schedule");
                StringsHashTable.Add("Complete", "Complete");
                StringsHashTable.Add("Late", "Late");
                StringsHashTable.Add("FutureTask", "Future Task");
            }
            
            private static string GetStringValue(string key) {
                // Prefixes 'Group.'; for example 'GroupBy' becomes 'Group.GroupBy', distinct from
                // 'GanttView.GroupBy'.
                return StringsManager.GetCustomString(typeof(Strings), "Group." + key, ((string)(StringsHashTable[key])), Strings.UICulture);
            }
            
            /// <summary>
            /// Custom Field.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string CustomField {
                get {
                    // Sends 'Group.CustomField' with 'Custom Field'.
                    return GetStringValue("CustomField");
                }
            }
            
            /// <summary>
            /// Group Type.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string GroupType {
                get {
                    // Sends 'Group.GroupType' with 'Group Type'.
                    return GetStringValue("GroupType");
                }
            }
            
            /// <summary>
            /// Maintain Hierarchy.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string MaintainHierarchy {
                get {
                    // Sends 'Group.MaintainHierarchy' with 'Maintain Hierarchy'.
                    return GetStringValue("MaintainHierarchy");
                }
            }
            
            /// <summary>
            /// Group.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Title_Group {
                get {
                    // Sends 'Group.Title_Group' with 'Group'.
                    return GetStringValue("Title_Group");
                }
            }
            
            /// <summary>
            /// Field Name.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string FieldName {
                get {
                    // Sends 'Group.FieldName' with 'Field Name'.
                    return GetStringValue("FieldName");
                }
            }
            
            /// <summary>
            /// Order.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Order {
                get {
                    // Sends 'Group.Order' with 'Order'.
                    return GetStringValue("Order");
                }
            }
            
            /// <summary>
            /// Group By.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string GroupBy {
                get {
                    // Sends 'Group.GroupBy' with 'Group By'.
                    return GetStringValue("GroupBy");
                }
            }
            
            /// <summary>
            /// Task Mode: .
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string TaskModeGroupName {
                get {
                    // Sends 'Group.TaskModeGroupName' with 'Task Mode: ', trailing space included.
                    return GetStringValue("TaskModeGroupName");
                }
            }
            
            /// <summary>
            /// % Complete: .
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string PercentCompleteGroupName {
                get {
                    // Sends 'Group.PercentCompleteGroupName' with '% Complete: ', trailing space
                    // included.
                    return GetStringValue("PercentCompleteGroupName");
                }
            }
            
            /// <summary>
            /// Constraint Type: .
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ConstraintTypeGroupName {
                get {
                    // Sends 'Group.ConstraintTypeGroupName' with 'Constraint Type: ', trailing
                    // space included.
                    return GetStringValue("ConstraintTypeGroupName");
                }
            }
            
            /// <summary>
            /// No Value.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string NoValue {
                get {
                    // Sends 'Group.NoValue' with 'No Value'.
                    return GetStringValue("NoValue");
                }
            }
            
            /// <summary>
            /// Duration: .
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string DurationGroupName {
                get {
                    // Sends 'Group.DurationGroupName' with 'Duration: ', trailing space included.
                    return GetStringValue("DurationGroupName");
                }
            }
            
            /// <summary>
            ///  days.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Days {
                get {
                    // Sends 'Group.Days' with ' days', leading space included.
                    return GetStringValue("Days");
                }
            }
            
            /// <summary>
            ///  day.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Day {
                get {
                    // Sends 'Group.Day' with ' day', leading space included; this property appears
                    // after Days although the table adds Day first.
                    return GetStringValue("Day");
                }
            }
            
            /// <summary>
            /// Milestone: .
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string MilestoneGroupName {
                get {
                    // Sends 'Group.MilestoneGroupName' with 'Milestone: ', trailing space
                    // included.
                    return GetStringValue("MilestoneGroupName");
                }
            }
            
            /// <summary>
            /// Resource: .
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ResourceGroupName {
                get {
                    // Sends 'Group.ResourceGroupName' with 'Resource: ', trailing space included.
                    return GetStringValue("ResourceGroupName");
                }
            }
            
            /// <summary>
            /// Status: .
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string StatusGroupName {
                get {
                    // Sends 'Group.StatusGroupName' with 'Status: ', trailing space included.
                    return GetStringValue("StatusGroupName");
                }
            }
            
            /// <summary>
            /// On Schedule.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string OnSchedule {
                get {
                    // Sends 'Group.OnSchedule' with 'On Schedule'.
                    return GetStringValue("OnSchedule");
                }
            }
            
            /// <summary>
            /// Complete.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Complete {
                get {
                    // Sends 'Group.Complete' with 'Complete'.
                    return GetStringValue("Complete");
                }
            }
            
            /// <summary>
            /// Late.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Late {
                get {
                    // Sends 'Group.Late' with 'Late'.
                    return GetStringValue("Late");
                }
            }
            
            /// <summary>
            /// Future Task.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string FutureTask {
                get {
                    // Sends 'Group.FutureTask' with 'Future Task'.
                    return GetStringValue("FutureTask");
                }
            }
        }
        
        /// <summary>
        /// Groups several resources together.
        /// </summary>
        /// 	<remarks>
        /// 	This class is for simple resources.  For example, you might
        /// 	have several strings associated with a context menu, and so you
        /// 	want to group them.  This class has methods for quickly getting
        /// 	at the resources.
        /// 	</remarks>
        public static class Filter {
            
            /// <summary>
            /// Key-to-English table for the filter dialogs: operators, field names, titles and
            /// validation messages, written only by the static constructor.
            /// </summary>
            private static System.Collections.Hashtable StringsHashTable;
            
            private static string GetStringValue(string key) {
                // Declared before the static constructor, but the runtime still runs that
                // constructor before this method first executes, so the table is always filled in
                // time; prefixes 'Filter.'.
                return StringsManager.GetCustomString(typeof(Strings), "Filter." + key, ((string)(StringsHashTable[key])), Strings.UICulture);
            }
            
            /// <summary>
            /// Fills every Filter entry once, at type initialization; a repeated key here makes
            /// Hashtable.Add throw and every Filter property fail with TypeInitializationException.
            /// </summary>
            static Filter() {
                StringsHashTable = new System.Collections.Hashtable();
                StringsHashTable.Add("AndBefore", "And before:");
                StringsHashTable.Add("AndOr", "And/Or");
                StringsHashTable.Add("And", "And");
                StringsHashTable.Add("Clear", "Clear");
                StringsHashTable.Add("Contains", "Contains");
                StringsHashTable.Add("ContainsExactly", "Contains Exactly");
                // 'Filter ' ends with a space so a number can be appended: 'Filter ' plus 2 gives
                // 'Filter 2'.
                StringsHashTable.Add("DefaultFilterName", "Filter ");
                StringsHashTable.Add("Delete", "Delete");
                StringsHashTable.Add("DoesNotContain", "Does Not Contain");
                StringsHashTable.Add("DoesNotEqual", "Does Not Equal");
                StringsHashTable.Add("DurationUnits_Days", "Days");
                StringsHashTable.Add("DurationUnits_Hours", "Hours");
                StringsHashTable.Add("DurationUnits_Minutes", "Minutes");
                StringsHashTable.Add("DurationUnits_Months", "Months");
                StringsHashTable.Add("DurationUnits_Weeks", "Weeks");
                StringsHashTable.Add("Edit", "Edit...");
                StringsHashTable.Add("Equal", "Equals");
                StringsHashTable.Add("FieldName", "Field Name");
                StringsHashTable.Add("FilterBy", "Filter By");
                // One placeholder: formatting with 'Late' gives 'The filter Late already exists.
                // Do you want to overwrite it?'.
                StringsHashTable.Add("FilterOverwrite", "The filter {0} already exists. Do you want to overwrite it?");
                StringsHashTable.Add("FilterField_None", "None");
                StringsHashTable.Add("FilterField_ConstraintDate", "Constraint Date");
                StringsHashTable.Add("FilterField_ConstraintType", "Constraint Type");
                StringsHashTable.Add("FilterField_Deadline", "Deadline");
                StringsHashTable.Add("FilterField_Duration", "Duration");
                StringsHashTable.Add("FilterField_DurationOnly", "Duration Only");
                StringsHashTable.Add("FilterField_DurationUnits", "Duration Units");
                StringsHashTable.Add("FilterField_Finish", "Finish");
                StringsHashTable.Add("FilterField_Milestones", "Milestones");
                StringsHashTable.Add("FilterField_Mode", "Mode");
                StringsHashTable.Add("FilterField_Name", "Name");
                StringsHashTable.Add("FilterField_Notes", "Notes");
                StringsHashTable.Add("FilterField_OutlineLevel", "Outline Level");
                StringsHashTable.Add("FilterField_PercentComplete", "% Complete");
                StringsHashTable.Add("FilterField_ResourceNames", "Resource Names");
                StringsHashTable.Add("FilterField_Start", "Start");
                StringsHashTable.Add("FilterField_Summary", "Summary");
                StringsHashTable.Add("Filters", "Filters:");
                StringsHashTable.Add("IsGreaterThan", "Is Greater Than");
                StringsHashTable.Add("IsGreaterThanOrEqualTo", "Is Greater Than Or Equal To");
                StringsHashTable.Add("IsLessThan", "Is Less Than");
                StringsHashTable.Add("IsLessThanOrEqualTo", "Is Less Than Or Equal To");
                StringsHashTable.Add("IsNotWithin", "Is Not Within");
                StringsHashTable.Add("IsWithin", "Is Within");
                StringsHashTable.Add("Msg_EmptyFilterName", "The filter name must be a non-empty string.");
                // \n breaks the message after the first sentence.
                StringsHashTable.Add("Msg_InvalidCondition", "This is not a valid condition.\nA valid condition must have Field Name, Test Operator, Value(s)");
                StringsHashTable.Add("Msg_NoConditionExist", "At least one condition row must be defined.");
                StringsHashTable.Add("Name", "Name:");
                StringsHashTable.Add("New", "New...");
                StringsHashTable.Add("Or", "Or");
                StringsHashTable.Add("ShowTasksAfter", "Show tasks that start or finish after:");
                StringsHashTable.Add("ShowTasksUsing", "Show tasks using:");
                StringsHashTable.Add("Test", "Test");
                StringsHashTable.Add("Title_AdvancedFilter", "Advanced Filter");
                StringsHashTable.Add("Title_DateRangeFilter", "Date Range Filter");
                StringsHashTable.Add("Title_MoreFilters", "More Filters");
                StringsHashTable.Add("Title_UsingResource", "Using Resource");
                StringsHashTable.Add("Values", "Value(s)");
            }
            
            /// <summary>
            /// And before:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string AndBefore {
                get {
                    // Sends 'Filter.AndBefore' with 'And before:'.
                    return GetStringValue("AndBefore");
                }
            }
            
            /// <summary>
            /// And.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string And {
                get {
                    // Sends 'Filter.And' with 'And'.
                    return GetStringValue("And");
                }
            }
            
            /// <summary>
            /// And/Or.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string AndOr {
                get {
                    // Sends 'Filter.AndOr' with 'And/Or'.
                    return GetStringValue("AndOr");
                }
            }
            
            /// <summary>
            /// Clear.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Clear {
                get {
                    // Sends 'Filter.Clear' with 'Clear'.
                    return GetStringValue("Clear");
                }
            }
            
            /// <summary>
            /// Contains.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Contains {
                get {
                    // Sends 'Filter.Contains' with 'Contains'.
                    return GetStringValue("Contains");
                }
            }
            
            /// <summary>
            /// Contains Exactly.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ContainsExactly {
                get {
                    // Sends 'Filter.ContainsExactly' with 'Contains Exactly'.
                    return GetStringValue("ContainsExactly");
                }
            }
            
            /// <summary>
            /// Filter .
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string DefaultFilterName {
                get {
                    // Sends 'Filter.DefaultFilterName' with 'Filter ', trailing space included.
                    return GetStringValue("DefaultFilterName");
                }
            }
            
            /// <summary>
            /// Delete.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Delete {
                get {
                    // Sends 'Filter.Delete' with 'Delete'.
                    return GetStringValue("Delete");
                }
            }
            
            /// <summary>
            /// Does Not Contain.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string DoesNotContain {
                get {
                    // Sends 'Filter.DoesNotContain' with 'Does Not Contain'.
                    return GetStringValue("DoesNotContain");
                }
            }
            
            /// <summary>
            /// Does Not Equal.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string DoesNotEqual {
                get {
                    // Sends 'Filter.DoesNotEqual' with 'Does Not Equal'.
                    return GetStringValue("DoesNotEqual");
                }
            }
            
            /// <summary>
            /// Days.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string DurationUnits_Days {
                get {
                    // Sends 'Filter.DurationUnits_Days' with 'Days'.
                    return GetStringValue("DurationUnits_Days");
                }
            }
            
            /// <summary>
            /// Hours.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string DurationUnits_Hours {
                get {
                    // Sends 'Filter.DurationUnits_Hours' with 'Hours'.
                    return GetStringValue("DurationUnits_Hours");
                }
            }
            
            /// <summary>
            /// Minutes.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string DurationUnits_Minutes {
                get {
                    // Sends 'Filter.DurationUnits_Minutes' with 'Minutes'.
                    return GetStringValue("DurationUnits_Minutes");
                }
            }
            
            /// <summary>
            /// Months.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string DurationUnits_Months {
                get {
                    // Sends 'Filter.DurationUnits_Months' with 'Months'.
                    return GetStringValue("DurationUnits_Months");
                }
            }
            
            /// <summary>
            /// Weeks.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string DurationUnits_Weeks {
                get {
                    // Sends 'Filter.DurationUnits_Weeks' with 'Weeks'.
                    return GetStringValue("DurationUnits_Weeks");
                }
            }
            
            /// <summary>
            /// Edit....
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Edit {
                get {
                    // Sends 'Filter.Edit' with 'Edit...'.
                    return GetStringValue("Edit");
                }
            }
            
            /// <summary>
            /// Equals.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Equal {
                get {
                    // Sends 'Filter.Equal' with 'Equals'; the key drops the trailing s that the
                    // English has.
                    return GetStringValue("Equal");
                }
            }
            
            /// <summary>
            /// Field Name.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string FieldName {
                get {
                    // Sends 'Filter.FieldName' with 'Field Name'.
                    return GetStringValue("FieldName");
                }
            }
            
            /// <summary>
            /// Filter By.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string FilterBy {
                get {
                    // Sends 'Filter.FilterBy' with 'Filter By'.
                    return GetStringValue("FilterBy");
                }
            }
            
            /// <summary>
            /// The filter {0} already exists. Do you want to overwrite it?.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string FilterOverwrite {
                get {
                    // Sends 'Filter.FilterOverwrite' with the one-argument overwrite question.
                    return GetStringValue("FilterOverwrite");
                }
            }
            
            /// <summary>
            /// None.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string FilterField_None {
                get {
                    // Sends 'Filter.FilterField_None' with 'None'.
                    return GetStringValue("FilterField_None");
                }
            }
            
            /// <summary>
            /// Constraint Date.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string FilterField_ConstraintDate {
                get {
                    // Sends 'Filter.FilterField_ConstraintDate' with 'Constraint Date'.
                    return GetStringValue("FilterField_ConstraintDate");
                }
            }
            
            /// <summary>
            /// Constraint Type.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string FilterField_ConstraintType {
                get {
                    // Sends 'Filter.FilterField_ConstraintType' with 'Constraint Type'.
                    return GetStringValue("FilterField_ConstraintType");
                }
            }
            
            /// <summary>
            /// Deadline.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string FilterField_Deadline {
                get {
                    // Sends 'Filter.FilterField_Deadline' with 'Deadline'.
                    return GetStringValue("FilterField_Deadline");
                }
            }
            
            /// <summary>
            /// Duration.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string FilterField_Duration {
                get {
                    // Sends 'Filter.FilterField_Duration' with 'Duration'.
                    return GetStringValue("FilterField_Duration");
                }
            }
            
            /// <summary>
            /// Duration Only.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string FilterField_DurationOnly {
                get {
                    // Sends 'Filter.FilterField_DurationOnly' with 'Duration Only'.
                    return GetStringValue("FilterField_DurationOnly");
                }
            }
            
            /// <summary>
            /// Duration Units.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string FilterField_DurationUnits {
                get {
                    // Sends 'Filter.FilterField_DurationUnits' with 'Duration Units'.
                    return GetStringValue("FilterField_DurationUnits");
                }
            }
            
            /// <summary>
            /// Finish.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string FilterField_Finish {
                get {
                    // Sends 'Filter.FilterField_Finish' with 'Finish'.
                    return GetStringValue("FilterField_Finish");
                }
            }
            
            /// <summary>
            /// Milestones.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string FilterField_Milestones {
                get {
                    // Sends 'Filter.FilterField_Milestones' with 'Milestones'.
                    return GetStringValue("FilterField_Milestones");
                }
            }
            
            /// <summary>
            /// Mode.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string FilterField_Mode {
                get {
                    // Sends 'Filter.FilterField_Mode' with 'Mode'.
                    return GetStringValue("FilterField_Mode");
                }
            }
            
            /// <summary>
            /// Name.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string FilterField_Name {
                get {
                    // Sends 'Filter.FilterField_Name' with 'Name', without the colon of
                    // Filter.Name.
                    return GetStringValue("FilterField_Name");
                }
            }
            
            /// <summary>
            /// Notes.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string FilterField_Notes {
                get {
                    // Sends 'Filter.FilterField_Notes' with 'Notes'.
                    return GetStringValue("FilterField_Notes");
                }
            }
            
            /// <summary>
            /// Outline Level.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string FilterField_OutlineLevel {
                get {
                    // Sends 'Filter.FilterField_OutlineLevel' with 'Outline Level'.
                    return GetStringValue("FilterField_OutlineLevel");
                }
            }
            
            /// <summary>
            /// % Complete.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string FilterField_PercentComplete {
                get {
                    // Sends 'Filter.FilterField_PercentComplete' with '% Complete'.
                    return GetStringValue("FilterField_PercentComplete");
                }
            }
            
            /// <summary>
            /// Resource Names.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string FilterField_ResourceNames {
                get {
                    // Sends 'Filter.FilterField_ResourceNames' with 'Resource Names'.
                    return GetStringValue("FilterField_ResourceNames");
                }
            }
            
            /// <summary>
            /// Start.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string FilterField_Start {
                get {
                    // Sends 'Filter.FilterField_Start' with 'Start'.
                    return GetStringValue("FilterField_Start");
                }
            }
            
            /// <summary>
            /// Summary.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string FilterField_Summary {
                get {
                    // Sends 'Filter.FilterField_Summary' with 'Summary'.
                    return GetStringValue("FilterField_Summary");
                }
            }
            
            /// <summary>
            /// Filters:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Filters {
                get {
                    // Sends 'Filter.Filters' with 'Filters:'.
                    return GetStringValue("Filters");
                }
            }
            
            /// <summary>
            /// Is Greater Than.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string IsGreaterThan {
                get {
                    // Sends 'Filter.IsGreaterThan' with 'Is Greater Than'.
                    return GetStringValue("IsGreaterThan");
                }
            }
            
            /// <summary>
            /// Is Greater Than Or Equal To.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string IsGreaterThanOrEqualTo {
                get {
                    // Sends 'Filter.IsGreaterThanOrEqualTo' with 'Is Greater Than Or Equal To'.
                    return GetStringValue("IsGreaterThanOrEqualTo");
                }
            }
            
            /// <summary>
            /// Is Less Than.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string IsLessThan {
                get {
                    // Sends 'Filter.IsLessThan' with 'Is Less Than'.
                    return GetStringValue("IsLessThan");
                }
            }
            
            /// <summary>
            /// Is Less Than Or Equal To.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string IsLessThanOrEqualTo {
                get {
                    // Sends 'Filter.IsLessThanOrEqualTo' with 'Is Less Than Or Equal To'.
                    return GetStringValue("IsLessThanOrEqualTo");
                }
            }
            
            /// <summary>
            /// Is Not Within.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string IsNotWithin {
                get {
                    // Sends 'Filter.IsNotWithin' with 'Is Not Within'.
                    return GetStringValue("IsNotWithin");
                }
            }
            
            /// <summary>
            /// Is Within.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string IsWithin {
                get {
                    // Sends 'Filter.IsWithin' with 'Is Within'.
                    return GetStringValue("IsWithin");
                }
            }
            
            /// <summary>
            /// The filter name must be a non-empty string..
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Msg_EmptyFilterName {
                get {
                    // Sends 'Filter.Msg_EmptyFilterName' with its validation sentence.
                    return GetStringValue("Msg_EmptyFilterName");
                }
            }
            
            /// <summary>
            /// This is not a valid condition.
            /// A valid condition must have Field Name, Test Operator, Value(s).
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Msg_InvalidCondition {
                get {
                    // Sends 'Filter.Msg_InvalidCondition' with its two-line message; the listed
                    // parts are wording, and nothing here validates conditions.
                    return GetStringValue("Msg_InvalidCondition");
                }
            }
            
            /// <summary>
            /// At least one condition row must be defined..
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Msg_NoConditionExist {
                get {
                    // Sends 'Filter.Msg_NoConditionExist' with 'At least one condition row must be
                    // defined.'.
                    return GetStringValue("Msg_NoConditionExist");
                }
            }
            
            /// <summary>
            /// Name:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Name {
                get {
                    // Sends 'Filter.Name' with 'Name:'.
                    return GetStringValue("Name");
                }
            }
            
            /// <summary>
            /// New....
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string New {
                get {
                    // Sends 'Filter.New' with 'New...'.
                    return GetStringValue("New");
                }
            }
            
            /// <summary>
            /// Or.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Or {
                get {
                    // Sends 'Filter.Or' with 'Or'.
                    return GetStringValue("Or");
                }
            }
            
            /// <summary>
            /// Show tasks that start or finish after:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ShowTasksAfter {
                get {
                    // Sends 'Filter.ShowTasksAfter' with 'Show tasks that start or finish after:';
                    // AndBefore supplies the second bound's label.
                    return GetStringValue("ShowTasksAfter");
                }
            }
            
            /// <summary>
            /// Show tasks using:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ShowTasksUsing {
                get {
                    // Sends 'Filter.ShowTasksUsing' with 'Show tasks using:'.
                    return GetStringValue("ShowTasksUsing");
                }
            }
            
            /// <summary>
            /// Test.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Test {
                get {
                    // Sends 'Filter.Test' with 'Test'.
                    return GetStringValue("Test");
                }
            }
            
            /// <summary>
            /// Advanced Filter.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Title_AdvancedFilter {
                get {
                    // Sends 'Filter.Title_AdvancedFilter' with 'Advanced Filter'.
                    return GetStringValue("Title_AdvancedFilter");
                }
            }
            
            /// <summary>
            /// Date Range Filter.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Title_DateRangeFilter {
                get {
                    // Sends 'Filter.Title_DateRangeFilter' with 'Date Range Filter'.
                    return GetStringValue("Title_DateRangeFilter");
                }
            }
            
            /// <summary>
            /// More Filters.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Title_MoreFilters {
                get {
                    // Sends 'Filter.Title_MoreFilters' with 'More Filters'.
                    return GetStringValue("Title_MoreFilters");
                }
            }
            
            /// <summary>
            /// Using Resource.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Title_UsingResource {
                get {
                    // Sends 'Filter.Title_UsingResource' with 'Using Resource'.
                    return GetStringValue("Title_UsingResource");
                }
            }
            
            /// <summary>
            /// Value(s).
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Values {
                get {
                    // Sends 'Filter.Values' with 'Value(s)'.
                    return GetStringValue("Values");
                }
            }
        }
        
        /// <summary>
        /// Groups several resources together.
        /// </summary>
        /// 	<remarks>
        /// 	This class is for simple resources.  For example, you might
        /// 	have several strings associated with a context menu, and so you
        /// 	want to group them.  This class has methods for quickly getting
        /// 	at the resources.
        /// 	</remarks>
        public static class Sort {
            
            /// <summary>
            /// Key-to-English table for the sort dialog, written only by the static constructor.
            /// </summary>
            private static System.Collections.Hashtable StringsHashTable;
            
            private static string GetStringValue(string key) {
                // Prefixes 'Sort.'; the static constructor below still runs before this method
                // first executes, despite its later position in the class.
                return StringsManager.GetCustomString(typeof(Strings), "Sort." + key, ((string)(StringsHashTable[key])), Strings.UICulture);
            }
            
            /// <summary>
            /// Fills the four Sort entries once, at type initialization.
            /// </summary>
            static Sort() {
                StringsHashTable = new System.Collections.Hashtable();
                StringsHashTable.Add("ErrorMsg_FirstPropertyDescriptorIsNull", "The first property cannot be None.");
                StringsHashTable.Add("GroupBox_SortBy", "Sort by");
                StringsHashTable.Add("ThenBy", "Then by");
                StringsHashTable.Add("Title_Sort", "Sort");
            }
            
            /// <summary>
            /// Sort by.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string GroupBox_SortBy {
                get {
                    // Sends 'Sort.GroupBox_SortBy' with 'Sort by'.
                    return GetStringValue("GroupBox_SortBy");
                }
            }
            
            /// <summary>
            /// Then by.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ThenBy {
                get {
                    // Sends 'Sort.ThenBy' with 'Then by'.
                    return GetStringValue("ThenBy");
                }
            }
            
            /// <summary>
            /// Sort.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Title_Sort {
                get {
                    // Sends 'Sort.Title_Sort' with 'Sort'.
                    return GetStringValue("Title_Sort");
                }
            }
            
            /// <summary>
            /// The first property cannot be None..
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ErrorMsg_FirstPropertyDescriptorIsNull {
                get {
                    // Sends 'Sort.ErrorMsg_FirstPropertyDescriptorIsNull' with 'The first property
                    // cannot be None.'.
                    return GetStringValue("ErrorMsg_FirstPropertyDescriptorIsNull");
                }
            }
        }
        
        /// <summary>
        /// Groups several resources together.
        /// </summary>
        /// 	<remarks>
        /// 	This class is for simple resources.  For example, you might
        /// 	have several strings associated with a context menu, and so you
        /// 	want to group them.  This class has methods for quickly getting
        /// 	at the resources.
        /// 	</remarks>
        public static class WizMoveTaskForm {
            
            /// <summary>
            /// You create the task with start on nonworking day. ({0:D}).
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string StartDayLabel {
                get {
                    // Like Errors, this group passes its accessor, get_StartDayLabel, and the
                    // literal to StringsManager.GetString; {0:D} formats its argument in the
                    // formatting culture's long-date pattern.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "You create the task with start on nonworking day. ({0:D})");
                }
            }
            
            /// <summary>
            /// Move the task to the next working day ({0:D}).
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string MoveNextRadioButton {
                get {
                    // Passes get_MoveNextRadioButton with its literal, which has one long-date
                    // placeholder.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Move the task to the next working day ({0:D})");
                }
            }
            
            /// <summary>
            /// Make {0:D} a working day.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string MakeWorkingRadioButton {
                get {
                    // Passes get_MakeWorkingRadioButton; a translation may move {0:D} but must
                    // keep the :D specifier for the long-date form.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Make {0:D} a working day");
                }
            }
            
            /// <summary>
            /// Remain the task starting from {0:D}.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string RemainRadioButton {
                get {
                    // Passes get_RemainRadioButton with its one-placeholder literal.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Remain the task starting from {0:D}");
                }
            }
            
            /// <summary>
            /// Save the selection and don&apos;t ask me again.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string DontAskCheckbox {
                get {
                    // Passes get_DontAskCheckbox; the same name in the other Wiz groups belongs to
                    // a different declaring type, so each passes a distinct method identity.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Save the selection and don\'t ask me again");
                }
            }
            
            /// <summary>
            /// You can:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string YouCanLabel {
                get {
                    // Passes get_YouCanLabel with 'You can:'.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "You can:");
                }
            }
            
            /// <summary>
            /// Conflict Resolver.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Title {
                get {
                    // Passes get_Title with 'Conflict Resolver', the same English as the Title of
                    // both other Wiz groups, told apart by declaring type.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Conflict Resolver");
                }
            }
        }
        
        /// <summary>
        /// Groups several resources together.
        /// </summary>
        /// 	<remarks>
        /// 	This class is for simple resources.  For example, you might
        /// 	have several strings associated with a context menu, and so you
        /// 	want to group them.  This class has methods for quickly getting
        /// 	at the resources.
        /// 	</remarks>
        public static class WizConstraintTypeForm {
            
            /// <summary>
            /// This task has a {0} constraint. Moving the task will remove it..
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Label {
                get {
                    // Passes get_Label with its one-placeholder literal; {0} carries the
                    // constraint name with no format specifier.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "This task has a {0} constraint. Moving the task will remove it.");
                }
            }
            
            /// <summary>
            /// Cancel. Keep the constraint..
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string CancelRadioButton {
                get {
                    // Passes get_CancelRadioButton with its literal, which has no placeholder.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cancel. Keep the constraint.");
                }
            }
            
            /// <summary>
            /// Continue. Remove the {0} constraint..
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ContinueRadioButton {
                get {
                    // Passes get_ContinueRadioButton; its {0} must match the argument formatted
                    // into Label above for the two to read consistently.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Continue. Remove the {0} constraint.");
                }
            }
            
            /// <summary>
            /// Save the selection and don&apos;t ask me again.
            /// </summary>
            public static string DontAskCheckbox {
                get {
                    // Passes get_DontAskCheckbox of WizConstraintTypeForm with the shared English
                    // sentence.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Save the selection and don\'t ask me again");
                }
            }
            
            /// <summary>
            /// You can:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string YouCanLabel {
                get {
                    // Passes get_YouCanLabel with 'You can:'.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "You can:");
                }
            }
            
            /// <summary>
            /// Conflict Resolver.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Title {
                get {
                    // Passes get_Title with 'Conflict Resolver'.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Conflict Resolver");
                }
            }
        }
        
        /// <summary>
        /// Groups several resources together.
        /// </summary>
        /// 	<remarks>
        /// 	This class is for simple resources.  For example, you might
        /// 	have several strings associated with a context menu, and so you
        /// 	want to group them.  This class has methods for quickly getting
        /// 	at the resources.
        /// 	</remarks>
        public static class WizProjectLimitsForm {
            
            /// <summary>
            /// You moved task {0} to start {1:D}. This is before the project start date ({2:D})..
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string LabelStart {
                get {
                    // Passes get_LabelStart; three arguments are needed, {0} the task and {1:D},
                    // {2:D} the two dates, so formatting with only two would make String.Format
                    // throw FormatException.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "You moved task {0} to start {1:D}. This is before the project start date ({2:D}).");
                }
            }
            
            /// <summary>
            /// You moved task {0} to finish {1:D}. This is after the project finish date ({2:D})..
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string LabelFinish {
                get {
                    // Passes get_LabelFinish with the finish-side version of the same
                    // three-argument pattern.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "You moved task {0} to finish {1:D}. This is after the project finish date ({2:D}).");
                }
            }
            
            /// <summary>
            /// Cancel. Do not move the task..
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string CancelRadioButton {
                get {
                    // Passes get_CancelRadioButton with 'Cancel. Do not move the task.'.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cancel. Do not move the task.");
                }
            }
            
            /// <summary>
            /// Continue. Move the task to start before the project start date..
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ContinueRadioButtonStart {
                get {
                    // Passes get_ContinueRadioButtonStart with its literal, the start-date
                    // counterpart of ContinueRadioButtonFinish.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Continue. Move the task to start before the project start date.");
                }
            }
            
            /// <summary>
            /// Continue. Move the task to finish after the project finish date..
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string ContinueRadioButtonFinish {
                get {
                    // Passes get_ContinueRadioButtonFinish with its literal.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Continue. Move the task to finish after the project finish date.");
                }
            }
            
            /// <summary>
            /// Save the selection and don&apos;t ask me again.
            /// </summary>
            public static string DontAskCheckbox {
                get {
                    // Passes get_DontAskCheckbox of WizProjectLimitsForm with the shared English
                    // sentence.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Save the selection and don\'t ask me again");
                }
            }
            
            /// <summary>
            /// You can:.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string YouCanLabel {
                get {
                    // Passes get_YouCanLabel with 'You can:'.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "You can:");
                }
            }
            
            /// <summary>
            /// Conflict Resolver.
            /// </summary>
            [EndUserLocalizeOptions()]
            public static string Title {
                get {
                    // Passes get_Title with 'Conflict Resolver'.
                    return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Conflict Resolver");
                }
            }
        }
    }
}
