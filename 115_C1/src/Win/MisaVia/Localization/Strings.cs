/*
 * Supplies the texts the MisaVia control shows, as static nested classes grouped by area, and
 * pairs each text with an English default. A text is reached by one of two paths. A property
 * getter hands StringsManager its own MethodBase plus a literal default. The Item method of a
 * group that has a Hashtable builds a dotted name from the group prefix and a key, takes the
 * default from that table and passes a culture the caller chooses. Each table is filled once in
 * its class's static constructor and only read afterwards, and the two paths hold separate copies
 * of each default, so editing one literal leaves the other path unchanged.
 */
namespace C1.Win.MisaVia.Localization
{
    // Strings class - holds localized values for string literals used in source code.
    [global::SmartAssembly.Attributes.DoNotObfuscateType]
    public static class Strings
    {
        /// <summary>
        /// Backing field for ResourceManager. It starts as null and holds whatever was last
        /// assigned. Because it is static, one assignment is seen by every caller in the AppDomain,
        /// not per thread or per control.
        /// </summary>
        static System.Resources.ResourceManager s_ResourceManager;
        // ResourceManager to get localized strings from
        public static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                return s_ResourceManager;
            }
            // The setter accepts null or any manager without checks and replaces the previous one
            // outright. There is no locking, but a reference assignment is atomic, so a reader on
            // another thread sees either the old or the new manager, never a mix.
            set
            {
                s_ResourceManager = value;
            }
        }

        /// <summary>
        /// Pass-through to CultureInfo.CurrentUICulture, evaluated on each call rather than cached.
        /// It therefore follows later changes to the calling thread's UI culture, and two threads
        /// with different UI cultures get different values. There is no setter; to change the
        /// result, set the thread's CurrentUICulture.
        /// </summary>
        public static System.Globalization.CultureInfo UICulture
        {
            get
            {
                return System.Globalization.CultureInfo.CurrentUICulture;
            }
        }

        /// <summary>
        /// Groups the texts of the control itself. The nested classes inside it spell out the full
        /// type name when they pass the owner type, because a bare "Strings" in this scope would
        /// resolve to the nested MisaVia.Strings class.
        /// </summary>
        public static class MisaVia
        {
            #region ** Exceptions
            /// <summary>
            /// Error-message texts. Each message can be read through its property, which passes the
            /// getter itself to StringsManager, or by key through Item, which passes a dotted name
            /// and an explicit culture. The table and the properties are maintained separately.
            /// </summary>
            public static class Exceptions
            {
                /// <summary>
                /// Maps each key to the English default that Item passes on. A Hashtable created
                /// without a comparer matches string keys by ordinal, case-sensitive equality. So
                /// "ValueLessThan1" finds "The value is less than 1.", while "valuelessthan1" finds
                /// nothing and yields a null default.
                /// </summary>
                static System.Collections.Hashtable _strings;

                /// <summary>
                /// The runtime runs this static constructor once, before the first access to any
                /// static member of Exceptions, including getters that never touch the table.
                /// Hashtable.Add throws ArgumentException on a repeated key. Thrown here, it
                /// becomes a TypeInitializationException and every later use of Exceptions fails
                /// for the life of the AppDomain, so each key may be added only once.
                /// </summary>
                static Exceptions()
                {
                    _strings = new System.Collections.Hashtable();
                    // Composite format text: String.Format with the argument "ics" yields "Format
                    // ics is not supported". A translation may move {0} anywhere in the sentence
                    // but must not introduce {1}, because String.Format throws FormatException for
                    // an index with no matching argument.
                    _strings.Add("FormatNotSupported", "Format {0} is not supported");
                    _strings.Add("ValueLessThan1", "The value is less than 1.");
                    _strings.Add("InvalidVCALInformation", "It is not valid VCALENDAR information");
                    _strings.Add("NotAllInforImported", "Not all information was imported due to not valid data.");
                    _strings.Add("StartEndValidationFailed", "The End value should be greater than Start value.");
                    _strings.Add("XmlImportError", "Cannot find MisaVia node.");
                    _strings.Add("MethodNotSupported", "This method is not supported on this operating system");
                }

                /// <summary>
                /// Resolves a text by key for an explicit culture instead of the thread's UI
                /// culture. The lookup name is "MisaVia.Exceptions." plus the key. For example,
                /// key "ValueLessThan1" becomes "MisaVia.Exceptions.ValueLessThan1".
                /// </summary>
                public static string Item(string key, System.Globalization.CultureInfo culture)
                {
                    // Evaluation order matters for a null key. The string concatenation succeeds,
                    // but the Hashtable indexer then throws ArgumentNullException before
                    // StringsManager is reached. A non-null key absent from the table raises no
                    // error here; it only turns the default argument into null, and what happens
                    // next is up to StringsManager.
                    return global::C1.Win.Localization.StringsManager.GetString(typeof(global::C1.Win.MisaVia.Localization.Strings), "MisaVia.Exceptions." + key, (string)_strings[key], culture);
                }

                /// <summary>The required MappingName for the {0} is not specified.</summary>
                public static string MappingRequired
                {
                    get
                    {
                        // GetCurrentMethod, called inside the getter, returns get_MappingRequired
                        // declared on Exceptions. Renaming the property or moving it to another
                        // class therefore changes the method StringsManager receives, even when
                        // the text stays the same. This text has no key in the table above, so
                        // Item cannot reach it; only this getter can.
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The required MappingName for the {0} is not specified.");
                    }
                }

                /// <summary>The value is less than 1.</summary>
                public static string ValueLessThan1
                {
                    get
                    {
                        // This literal and the table entry for ValueLessThan1 are two copies of
                        // the same English text. A wording change must be made in both places for
                        // the property and Item("ValueLessThan1", culture) to pass the same
                        // default.
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The value is less than 1.");
                    }
                }

                /// <summary>Format {0} is not supported</summary>
                [C1.Win.Localization.EndUserLocalizeOptions]
                public static string FormatNotSupported
                {
                    get
                    {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Format {0} is not supported");
                    }
                }

                /// <summary>It is not valid VCALENDAR information</summary>
                [C1.Win.Localization.EndUserLocalizeOptions]
                public static string InvalidVCALInformation
                {
                    get
                    {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "It is not valid VCALENDAR information");
                    }
                }

                /// <summary>Not all information was imported due to not valid data.</summary>
                [C1.Win.Localization.EndUserLocalizeOptions]
                public static string NotAllInforImported
                {
                    get
                    {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Not all information was imported due to not valid data.");
                    }
                }

                /// <summary>The End value should be greater than Start value.</summary>
                [C1.Win.Localization.EndUserLocalizeOptions]
                public static string StartEndValidationFailed
                {
                    get
                    {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The End value should be greater than Start value.");
                    }
                }

                /// <summary>Cannot find MisaVia node.</summary>
                [C1.Win.Localization.EndUserLocalizeOptions]
                public static string XmlImportError
                {
                    get
                    {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot find MisaVia node.");
                    }
                }

                /// <summary>This method is not supported on this operating system</summary>
                [C1.Win.Localization.EndUserLocalizeOptions]
                public static string MethodNotSupported
                {
                    get
                    {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "This method is not supported on this operating system");
                    }
                }

            }
            #endregion

            #region ** Strings
            /// <summary>
            /// Phrase parts for describing a recurrence in words: ordinal words, day kinds, the
            /// Occurs templates that take them, and the effective clauses added after a template.
            /// The short words are lower case because they sit mid-sentence, as in "Occurs the
            /// first Friday of every 1 month".
            /// </summary>
            public static class Strings
            {
                /// <summary>
                /// Key-to-default table for Item. Keys follow the property names ("First",
                /// "EveryNMonth") and values follow the getter literals. So Item("First", culture)
                /// passes the default "first", not the key.
                /// </summary>
                static System.Collections.Hashtable _strings;

                /// <summary>
                /// Filled once, before the first use of any static member of this class. A repeated
                /// key would make Add throw inside the type initializer and leave the whole class
                /// unusable.
                /// </summary>
                static Strings()
                {
                    _strings = new System.Collections.Hashtable();
                    // Ordinals are whole words here and are meant for the first slot of the
                    // NWeekday templates. "last" is the fifth choice, used in place of a number.
                    _strings.Add("First", "first");
                    _strings.Add("Second", "second");
                    _strings.Add("Third", "third");
                    _strings.Add("Fourth", "fourth");
                    _strings.Add("Last", "last");
                    // Day, Weekday and Weekend fill the day-kind slot of the NWeekday templates.
                    // With "last" and "weekend" as the two arguments, MonthlyOnTheNWeekday reads
                    // "Occurs the last weekend of every 1 month".
                    _strings.Add("Day", "day");
                    _strings.Add("Weekday", "week day");
                    _strings.Add("Weekend", "weekend");
                    _strings.Add("Daily", "Occurs every day");
                    // EveryNDay takes the interval as {0}: 3 gives "Occurs every 3 days". The
                    // plural is fixed in the text; the one-day case has its own text under Daily,
                    // which takes no argument at all.
                    _strings.Add("EveryNDay", "Occurs every {0} days");
                    _strings.Add("OnWorkingDays", "Occurs every week day");
                    // Monthly has the interval 1 written into the text and takes only the day of
                    // the month as {0}. With 24 it gives "Occurs day 24 of every 1 month".
                    _strings.Add("Monthly", "Occurs day {0} of every 1 month");
                    // EveryNMonth adds the interval as {0} and moves the day to {1}, so the
                    // arguments run opposite to reading order. String.Format(text, 2, 24) gives
                    // "Occurs day 24 of every 2 months"; passing (24, 2) would read "day 2 of
                    // every 24 months".
                    _strings.Add("EveryNMonth", "Occurs day {1} of every {0} months");
                    // Two slots, ordinal then day: ("first", "Friday") gives "Occurs the first
                    // Friday of every 1 month". As in Monthly, the interval of one is part of the
                    // text.
                    _strings.Add("MonthlyOnTheNWeekday", "Occurs the {0} {1} of every 1 month");
                    // Same sentence with the interval inserted as {0}, which shifts the ordinal to
                    // {1} and the day to {2}. So (2, "first", "Friday") gives "Occurs the first
                    // Friday of every 2 months".
                    _strings.Add("EveryNMonthOnTheNWeekday", "Occurs the {1} {2} of every {0} months");
                    // Weekly takes the day text as {0}, for example "Monday" giving "Occurs every
                    // Monday". EveryNWeek puts the interval first and the day second, so (2,
                    // "Monday") gives "Occurs every 2 weeks on Monday".
                    _strings.Add("Weekly", "Occurs every {0}");
                    _strings.Add("EveryNWeek", "Occurs every {0} weeks on {1}");
                    // IncorrectPattern is a lower-case phrase, unlike the sentence-style
                    // "Incorrect pattern." kept under the same key name in RecurrenceFormStrings;
                    // the differing prefixes keep them as separate entries.
                    _strings.Add("IncorrectPattern", "incorrect recurrence pattern");
                    // Yearly uses its slots out of order: {1} is the month and {0} the day. So
                    // (31, "December") gives "Occurs every December 31". A translation can swap
                    // the order by swapping the indexes, with no change to the arguments callers
                    // pass.
                    _strings.Add("Yearly", "Occurs every {1} {0}");
                    // YearlyNth takes ordinal, day and month in order: (2, "Friday", "December")
                    // gives "Occurs the 2 Friday of December".
                    _strings.Add("YearlyNth", "Occurs the {0} {1} of {2}");
                    // The effective clauses begin with a space and end with a period. Appended
                    // right after an Occurs template, they complete one sentence: "Occurs every
                    // Monday" followed by Since filled with a start date, "8:00" and "8:20" reads
                    // "Occurs every Monday effective <date> from 8:00 to 8:20."
                    _strings.Add("Since", " effective {0} from {1} to {2}.");
                    // SinceNTimes adds the occurrence count as {3}, so 5 ends the clause with ", 5
                    // times.". SinceUntil instead puts an end date in {1} and moves the two times
                    // to {2} and {3}, so its arguments are not interchangeable with those of
                    // Since.
                    _strings.Add("SinceNTimes", " effective {0} from {1} to {2}, {3} times.");
                    _strings.Add("SinceUntil", " effective {0} until {1} from {2} to {3}.");
                }

                /// <summary>
                /// Resolves a text by the lookup name "MisaVia.Strings." plus the key. An
                /// unknown key passes a null default, as in Exceptions.Item.
                /// </summary>
                public static string Item(string key, System.Globalization.CultureInfo culture)
                {
                    // culture goes to StringsManager unchanged; this method does not substitute
                    // UICulture for it. For the Occurs and effective keys, the returned text is
                    // still a template with its {n} placeholders, which the caller fills with
                    // String.Format.
                    return global::C1.Win.Localization.StringsManager.GetString(typeof(global::C1.Win.MisaVia.Localization.Strings), "MisaVia.Strings." + key, (string)_strings[key], culture);
                }

                /// <summary>last</summary>
                [C1.Win.Localization.EndUserLocalizeOptions]
                public static string Last
                {
                    get
                    {
                        // Each getter in this class passes itself through GetCurrentMethod. Here
                        // that is get_Last on MisaVia.Strings, which is a different method from
                        // the RecurrenceFormStrings.Last getter, whose own default is "Last".
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "last");
                    }
                }

                /// <summary>first</summary>
                [C1.Win.Localization.EndUserLocalizeOptions]
                public static string First
                {
                    get
                    {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "first");
                    }
                }

                /// <summary>second</summary>
                [C1.Win.Localization.EndUserLocalizeOptions]
                public static string Second
                {
                    get
                    {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "second");
                    }
                }

                /// <summary>third</summary>
                [C1.Win.Localization.EndUserLocalizeOptions]
                public static string Third
                {
                    get
                    {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "third");
                    }
                }

                /// <summary>fourth</summary>
                [C1.Win.Localization.EndUserLocalizeOptions]
                public static string Fourth
                {
                    get
                    {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "fourth");
                    }
                }

                /// <summary>day</summary>
                [C1.Win.Localization.EndUserLocalizeOptions]
                public static string Day
                {
                    get
                    {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "day");
                    }
                }

                /// <summary>week day</summary>
                [C1.Win.Localization.EndUserLocalizeOptions]
                public static string Weekday
                {
                    get
                    {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "week day");
                    }
                }

                /// <summary>weekend</summary>
                [C1.Win.Localization.EndUserLocalizeOptions]
                public static string Weekend
                {
                    get
                    {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "weekend");
                    }
                }

                /// <summary>Occurs every day</summary>
                [C1.Win.Localization.EndUserLocalizeOptions]
                public static string Daily
                {
                    get
                    {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Occurs every day");
                    }
                }

                /// <summary>Occurs every {0} days</summary>
                [C1.Win.Localization.EndUserLocalizeOptions(Description = "template for phrases such as \"Occurs every 3 days\"")]
                public static string EveryNDay
                {
                    get
                    {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Occurs every {0} days");
                    }
                }

                /// <summary>Occurs every week day</summary>
                [C1.Win.Localization.EndUserLocalizeOptions]
                public static string OnWorkingDays
                {
                    get
                    {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Occurs every week day");
                    }
                }

                /// <summary>Occurs day {0} of every 1 month</summary>
                [C1.Win.Localization.EndUserLocalizeOptions(Description = "template for phrases such as \"Occurs day 24 of ever 1 month\"")]
                public static string Monthly
                {
                    get
                    {
                        // The literal 1 in this default is fixed text, not a slot; only {0} is
                        // filled, with the day of the month.
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Occurs day {0} of every 1 month");
                    }
                }

                /// <summary>Occurs day {1} of every {0} months</summary>
                [C1.Win.Localization.EndUserLocalizeOptions(Description = "template for phrases such as \"Occurs day 24 of every 2 months\"")]
                public static string EveryNMonth
                {
                    get
                    {
                        // Keep {0} for the interval and {1} for the day when translating; callers
                        // pass them in that order regardless of where they appear in the sentence.
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Occurs day {1} of every {0} months");
                    }
                }

                /// <summary>Occurs the {0} {1} of every 1 month</summary>
                [C1.Win.Localization.EndUserLocalizeOptions(Description = "template for phrases such as \"Occurs the first Friday of every 1 month\"")]
                public static string MonthlyOnTheNWeekday
                {
                    get
                    {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Occurs the {0} {1} of every 1 month");
                    }
                }

                /// <summary>Occurs the {1} {2} of every {0} months</summary>
                [C1.Win.Localization.EndUserLocalizeOptions(Description = "template for phrases such as \"Occurs the first Friday of every 2 months\"")]
                public static string EveryNMonthOnTheNWeekday
                {
                    get
                    {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Occurs the {1} {2} of every {0} months");
                    }
                }

                /// <summary>Occurs every {0}</summary>
                [C1.Win.Localization.EndUserLocalizeOptions(Description = "template for phrases such as \"Occurs every Monday\"")]
                public static string Weekly
                {
                    get
                    {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Occurs every {0}");
                    }
                }

                /// <summary>Occurs every {0} weeks on {1}</summary>
                [C1.Win.Localization.EndUserLocalizeOptions(Description = "template for phrases such as \"Occurs every 2 weeks on Monday\"")]
                public static string EveryNWeek
                {
                    get
                    {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Occurs every {0} weeks on {1}");
                    }
                }

                /// <summary>incorrect reccurrence pattern</summary>
                [C1.Win.Localization.EndUserLocalizeOptions]
                public static string IncorrectPattern
                {
                    get
                    {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "incorrect reccurrence pattern");
                    }
                }

                /// <summary>Occurs every {1} {0}</summary>
                [C1.Win.Localization.EndUserLocalizeOptions(Description = "template for phrases such as \"Occurs every December 31\"")]
                public static string Yearly
                {
                    get
                    {
                        // As in the table, {1} comes first in the text; a translation that reads
                        // day before month can write "{0} {1}" without any change to the
                        // arguments.
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Occurs every {1} {0}");
                    }
                }

                /// <summary>Occurs the {0} {1} of {2}</summary>
                [C1.Win.Localization.EndUserLocalizeOptions(Description = "template for phrases such as \"Occurs the 2 Friday of December\"")]
                public static string YearlyNth
                {
                    get
                    {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Occurs the {0} {1} of {2}");
                    }
                }

                /// <summary> effective {0} from {1} to {2}.</summary>
                [C1.Win.Localization.EndUserLocalizeOptions(Description = "template for phrases such as \" effective 4.12.2007 from 8:00 to 8:20.\"")]
                public static string Since
                {
                    get
                    {
                        // The leading space is part of the default. A translation that drops it
                        // would join this clause to the preceding template with no gap when the
                        // two are concatenated.
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), " effective {0} from {1} to {2}.");
                    }
                }

                /// <summary> effective {0} from {1} to {2}, {3} times.</summary>
                [C1.Win.Localization.EndUserLocalizeOptions(Description = "template for phrases such as \" effective 4.12.2007 from 8:00 to 8:20, 5 times.\"")]
                public static string SinceNTimes
                {
                    get
                    {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), " effective {0} from {1} to {2}, {3} times.");
                    }
                }

                /// <summary> effective {0} until {1} from {2} to {3}.</summary>
                [C1.Win.Localization.EndUserLocalizeOptions(Description = "template for phrases such as \" effective 4.12.2007 until 10.12.2007 from 8:00 to 8:20.\"")]
                public static string SinceUntil
                {
                    get
                    {
                        return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), " effective {0} until {1} from {2} to {3}.");
                    }
                }

            }
            #endregion
        }

        #region ** About
        /// <summary>
        /// A one-text group with no table and no Item method, so AboutFmt is reachable only through
        /// its getter. It also has no EndUserLocalizeOptions attribute.
        /// </summary>
        public static class About
        {
            /// <summary>
            /// Composite format with one slot: String.Format(AboutFmt, "MisaVia") gives "About
            /// MisaVia".
            /// </summary>
            public static string AboutFmt
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "About {0}");
                }
            }

        }
        #endregion

        #region ** DesignActions
        /// <summary>
        /// Three design-time action texts with no table, no Item method and no
        /// EndUserLocalizeOptions attribute. Each one resolves only through its getter's
        /// MethodBase.
        /// </summary>
        public static class DesignActions
        {
            public static string ResetAppearance
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Reset Appearance");
                }
            }

            public static string ResetProperties
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Reset properties to default");
                }
            }

            /// <summary>
            /// The property name EnableUI and its text differ. What StringsManager receives is the
            /// getter get_EnableUI, so renaming the property changes that even though the text
            /// stays "Enable Smart Designer".
            /// </summary>
            public static string EnableUI
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Enable Smart Designer");
                }
            }

        }
        #endregion

        #region ** Reminder
        /// <summary>
        /// Texts for the reminder list. Overdue amounts come in pairs: the One forms have 1 written
        /// in and take no argument, while the N forms take the count as {0}. With a count of 3,
        /// NDaysOverdue gives "3 days overdue".
        /// </summary>
        public static class Reminder
        {
            /// <summary>
            /// Key-to-default table read by Item under the prefix "Reminder.". Unlike the groups
            /// nested in MisaVia, this prefix has no "MisaVia." in front of it.
            /// </summary>
            static System.Collections.Hashtable _strings;

            /// <summary>
            /// Runs once, before the first use of any static member of Reminder. Duplicate keys
            /// would throw here and disable the class.
            /// </summary>
            static Reminder()
            {
                _strings = new System.Collections.Hashtable();
                // The escaped quotes put literal quote marks around the slot. With "5x" as {0},
                // the message reads: The snooze time "5x" is invalid. Please enter a valid snooze
                // time.
                _strings.Add("InvalidTime", "The snooze time \"{0}\" is invalid. Please enter a valid snooze time.");
                // RemindersNumber takes the count, 4 giving "4 Reminders". OneReminder covers a
                // count of one and takes no argument.
                _strings.Add("RemindersNumber", "{0} Reminders");
                _strings.Add("OneReminder", "1 Reminder");
                _strings.Add("SelectedRemindersNumber", "Selected reminders - {0}");
                _strings.Add("Now", "Now");
                // The three One…Overdue texts have the number built in. The matching N…Overdue
                // texts below take the number as {0}, so 2 hours gives "2 hours overdue".
                _strings.Add("OneDayOverdue", "1 day overdue");
                _strings.Add("OneHourOverdue", "1 hour overdue");
                _strings.Add("OneMinuteOverdue", "1 minute overdue");
                _strings.Add("NDaysOverdue", "{0} days overdue");
                _strings.Add("NHoursOverdue", "{0} hours overdue");
                _strings.Add("NMinutesOverdue", "{0} minutes overdue");
            }

            /// <summary>
            /// "Strings" here resolves to the outer Localization.Strings, because no nested class
            /// of that name is in scope. The owner type is therefore the same one the MisaVia
            /// classes name in full.
            /// </summary>
            public static string Item(string key, System.Globalization.CultureInfo culture)
            {
                // Example: key "NMinutesOverdue" builds the name "Reminder.NMinutesOverdue" with
                // the default "{0} minutes overdue". A null key makes the Hashtable indexer throw
                // ArgumentNullException before the call.
                return global::C1.Win.Localization.StringsManager.GetString(typeof(Strings), "Reminder." + key, (string)_strings[key], culture);
            }

            /// <summary>The snooze time "{0}" is invalid. Please enter a valid snooze time.</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string InvalidTime
            {
                get
                {
                    // The backslash-quote escapes place real quote characters in the text,
                    // matching the table entry for InvalidTime.
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The snooze time \"{0}\" is invalid. Please enter a valid snooze time.");
                }
            }

            /// <summary>{0} Reminders</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string RemindersNumber
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "{0} Reminders");
                }
            }

            /// <summary>1 Reminder</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string OneReminder
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "1 Reminder");
                }
            }

            /// <summary>Selected reminders - {0}</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string SelectedRemindersNumber
            {
                get
                {
                    // One slot for the number of selected items: 2 gives "Selected reminders - 2".
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Selected reminders - {0}");
                }
            }

            /// <summary>Now</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Now
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Now");
                }
            }

            /// <summary>1 day overdue</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string OneDayOverdue
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "1 day overdue");
                }
            }

            /// <summary>1 hour overdue</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string OneHourOverdue
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "1 hour overdue");
                }
            }

            /// <summary>1 minute overdue</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string OneMinuteOverdue
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "1 minute overdue");
                }
            }

            /// <summary>{0} days overdue</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string NDaysOverdue
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "{0} days overdue");
                }
            }

            /// <summary>{0} hours overdue</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string NHoursOverdue
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "{0} hours overdue");
                }
            }

            /// <summary>{0} minutes overdue</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string NMinutesOverdue
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "{0} minutes overdue");
                }
            }

        }
        #endregion

        #region ** RecurrenceFormStrings
        /// <summary>
        /// Texts for the recurrence dialog. Some keys, such as Day, Last and IncorrectPattern,
        /// share names with MisaVia.Strings but differ in case or wording. The prefix
        /// "RecurrenceFormStrings." keeps their entries apart.
        /// </summary>
        public static class RecurrenceFormStrings
        {
            /// <summary>
            /// Key-to-default table for the recurrence dialog. Its values are capitalized words and
            /// full sentences ending in periods, where the same-named MisaVia.Strings keys hold
            /// lower-case fragments.
            /// </summary>
            static System.Collections.Hashtable _strings;

            /// <summary>
            /// Filled once before any static member of RecurrenceFormStrings is used. Each key must
            /// be unique or the type initializer fails.
            /// </summary>
            static RecurrenceFormStrings()
            {
                _strings = new System.Collections.Hashtable();
                _strings.Add("Day", "Day");
                _strings.Add("IncorrectDuration", "The duration is incorrect.");
                _strings.Add("IncorrectEnd", "The end time is incorrect.");
                _strings.Add("IncorrectPattern", "Incorrect pattern.");
                _strings.Add("IncorrectStart", "The start time is incorrect.");
                _strings.Add("Last", "Last");
                _strings.Add("RemoveExceptionsConfirmation", "Any exceptions associated with this recurring appointment will be lost. Is this OK?");
                // ShortMonthWarning takes the chosen day of the month: 31 gives "Some months have
                // fewer than 31 days. For these days, the occurrence will fall on the last day of
                // the month."
                _strings.Add("ShortMonthWarning", "Some months have fewer than {0} days. For these days, the occurrence will fall on the last day of the month.");
                _strings.Add("Weekday", "Weekday");
                _strings.Add("Weekend", "Weekend");
            }

            public static string Item(string key, System.Globalization.CultureInfo culture)
            {
                // Example: Item("Last", culture) looks up "RecurrenceFormStrings.Last" with the
                // default "Last", while MisaVia.Strings.Item("Last", culture) looks up
                // "MisaVia.Strings.Last" with "last".
                return global::C1.Win.Localization.StringsManager.GetString(typeof(Strings), "RecurrenceFormStrings." + key, (string)_strings[key], culture);
            }

            /// <summary>Day</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Day
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Day");
                }
            }

            /// <summary>The duration is incorrect.</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string IncorrectDuration
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The duration is incorrect.");
                }
            }

            /// <summary>The end time is incorrect.</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string IncorrectEnd
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The end time is incorrect.");
                }
            }

            /// <summary>Incorrect pattern.</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string IncorrectPattern
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Incorrect pattern.");
                }
            }

            /// <summary>The start time is incorrect.</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string IncorrectStart
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The start time is incorrect.");
                }
            }

            /// <summary>Last</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Last
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Last");
                }
            }

            /// <summary>Any exceptions associated with this recurring appointment will be lost. Is this OK?</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string RemoveExceptionsConfirmation
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Any exceptions associated with this recurring appointment will be lost. Is this OK?");
                }
            }

            /// <summary>Some months have fewer than {0} days. For these days, the occurrence will fall on the last day of the month.</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ShortMonthWarning
            {
                get
                {
                    // Same slot as the table entry: the day number goes in {0}. A translation must
                    // keep {0} and add no further index.
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Some months have fewer than {0} days. For these days, the occurrence will fall on the last day of the month.");
                }
            }

            /// <summary>Weekday</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Weekday
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Weekday");
                }
            }

            /// <summary>Weekend</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Weekend
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Weekend");
                }
            }

        }
        #endregion

        #region ** MiscStrings
        /// <summary>
        /// Texts for view names, data import and export, and the prompts about one occurrence of a
        /// recurring appointment. The view keys end in View, but TimeLineView's text is just "Time
        /// Line".
        /// </summary>
        public static class MiscStrings
        {
            /// <summary>
            /// Key-to-default table for Item under the prefix "MiscStrings.". Its keys repeat the
            /// property names exactly.
            /// </summary>
            static System.Collections.Hashtable _strings;

            /// <summary>
            /// Filled once before any static member of MiscStrings is used. A repeated key would
            /// throw from Add and leave the class unusable.
            /// </summary>
            static MiscStrings()
            {
                _strings = new System.Collections.Hashtable();
                _strings.Add("DayView", "Day View");
                _strings.Add("MonthView", "Month View");
                _strings.Add("WeekView", "Week View");
                _strings.Add("WorkWeekView", "Work Week View");
                _strings.Add("TimeLineView", "Time Line");
                _strings.Add("Export", "Export Data to File");
                _strings.Add("Import", "Import Data");
                _strings.Add("ImportError", "Unable to import data. File is in incorrect format or damaged.");
                // OpenSeries and RemoveSeries wrap their slot in quotes. With Lunch as {0}, the
                // text begins: "Lunch" is a recurring appointment. Do you want to open only this
                // occurrence or the series?
                _strings.Add("OpenSeries", "\"{0}\" is a recurring appointment. Do you want to open only this occurrence or the series?");
                _strings.Add("RemoveSeries", "\"{0}\" is a recurring appointment. Do you want to remove only this occurrence or the series?");
                // The \n escapes split this default into four lines when it is displayed, and {0}
                // takes the name of the item that could not be initialized.
                _strings.Add("PrintdocInitializationFailed", "Could not initialize {0}.\nThis assembly is required for printing support.\nPlease make sure that dll is available and properly installed.\nOr set MisaVia.PrintInfo.IsPrintingEnabled to false to disable embedded printing support.");
                _strings.Add("MoreAppointments", "Click for more appointments.");
            }

            /// <summary>
            /// Example: Item("ImportError", culture) looks up "MiscStrings.ImportError" with the
            /// default "Unable to import data. File is in incorrect format or damaged."
            /// </summary>
            public static string Item(string key, System.Globalization.CultureInfo culture)
            {
                return global::C1.Win.Localization.StringsManager.GetString(typeof(Strings), "MiscStrings." + key, (string)_strings[key], culture);
            }

            /// <summary>Day View</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string DayView
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Day View");
                }
            }

            /// <summary>Click for more appointments.</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string MoreAppointments
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Click for more appointments.");
                }
            }

            /// <summary>Month View</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string MonthView
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Month View");
                }
            }

            /// <summary>Time Line</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string TimeLineView
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Time Line");
                }
            }

            /// <summary>Week View</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string WeekView
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Week View");
                }
            }

            /// <summary>Work Week View</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string WorkWeekView
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Work Week View");
                }
            }

            /// <summary>Export Data to File</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Export
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Export Data to File");
                }
            }

            /// <summary>Import Data</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Import
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Import Data");
                }
            }

            /// <summary>Unable to import data. File is in incorrect format or damaged.</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ImportError
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Unable to import data. File is in incorrect format or damaged.");
                }
            }

            /// <summary>Could not initialize {0}.
            ///Please make sure that dll is available and properly installed.</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string PrintdocInitializationFailed
            {
                get
                {
                    // The \n escape makes this default two lines; {0} is filled by the caller as
                    // in the table's text.
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Could not initialize {0}.\nPlease make sure that dll is available and properly installed.");
                }
            }

            /// <summary>"{0}" is a recurring appointment. Do you want to open only this occurrence or the series?</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string OpenSeries
            {
                get
                {
                    // The slot sits between escaped quote characters, so the caller passes the
                    // bare name and the quotes come from the text.
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "\"{0}\" is a recurring appointment. Do you want to open only this occurrence or the series?");
                }
            }

            /// <summary>"{0}" is a recurring appointment. Do you want to remove only this occurrence or the series?</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string RemoveSeries
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "\"{0}\" is a recurring appointment. Do you want to remove only this occurrence or the series?");
                }
            }

        }
        #endregion

        #region ** TimeSpanStrings
        /// <summary>
        /// Time-unit words in three shapes. There are bare singulars (Day), bare plurals described
        /// as the form that follows a number (as in "7 days"), and counted phrases. In the counted
        /// phrases, the One forms have 1 built in and the N forms take the count, so NWeeks with 3
        /// gives "3 weeks".
        /// </summary>
        public static class TimeSpanStrings
        {
            /// <summary>
            /// Key-to-default table under the prefix "TimeSpanStrings.". It has sixteen entries,
            /// one per property.
            /// </summary>
            static System.Collections.Hashtable _strings;

            /// <summary>
            /// Filled once before any static member of TimeSpanStrings is used. A duplicated key
            /// makes the type initializer throw.
            /// </summary>
            static TimeSpanStrings()
            {
                _strings = new System.Collections.Hashtable();
                // Keys differ from texts only by case here ("Day" gives "day"). Singular and
                // plural are separate keys, so Hour and Hours must each be asked for by name.
                _strings.Add("Day", "day");
                _strings.Add("Days", "days");
                _strings.Add("Hour", "hour");
                _strings.Add("Hours", "hours");
                _strings.Add("Minute", "minute");
                _strings.Add("Minutes", "minutes");
                _strings.Add("NWeeks", "{0} weeks");
                _strings.Add("OneWeek", "1 week");
                _strings.Add("Week", "week");
                _strings.Add("Weeks", "weeks");
                _strings.Add("OneDay", "1 day");
                _strings.Add("OneHour", "1 hour");
                _strings.Add("OneMinute", "1 minute");
                _strings.Add("NDays", "{0} days");
                _strings.Add("NHours", "{0} hours");
                _strings.Add("NMinutes", "{0} minutes");
            }

            /// <summary>
            /// Example: Item("NHours", culture) looks up "TimeSpanStrings.NHours" with the default
            /// "{0} hours". The result still needs String.Format with the count, and 5 gives "5
            /// hours".
            /// </summary>
            public static string Item(string key, System.Globalization.CultureInfo culture)
            {
                return global::C1.Win.Localization.StringsManager.GetString(typeof(Strings), "TimeSpanStrings." + key, (string)_strings[key], culture);
            }

            /// <summary>day</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Day
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "day");
                }
            }

            /// <summary>days</summary>
            [C1.Win.Localization.EndUserLocalizeOptions(Description = "in the same form as in phrase \"7 days\"")]
            public static string Days
            {
                get
                {
                    // A bare plural word with no number. Per its Description, a translation should
                    // give the form used after a count, as in "7 days".
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "days");
                }
            }

            /// <summary>hour</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Hour
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "hour");
                }
            }

            /// <summary>hours</summary>
            [C1.Win.Localization.EndUserLocalizeOptions(Description = "in the same form as in phrase \"5 hours\"")]
            public static string Hours
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "hours");
                }
            }

            /// <summary>minute</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Minute
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "minute");
                }
            }

            /// <summary>minutes</summary>
            [C1.Win.Localization.EndUserLocalizeOptions(Description = "in the same form as in phrase \"6 minutes\"")]
            public static string Minutes
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "minutes");
                }
            }

            /// <summary>{0} weeks</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string NWeeks
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "{0} weeks");
                }
            }

            /// <summary>1 week</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string OneWeek
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "1 week");
                }
            }

            /// <summary>week</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Week
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "week");
                }
            }

            /// <summary>weeks</summary>
            [C1.Win.Localization.EndUserLocalizeOptions(Description = "in the same form as in phrase \"4 weeks\"")]
            public static string Weeks
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "weeks");
                }
            }

            /// <summary>1 day</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string OneDay
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "1 day");
                }
            }

            /// <summary>1 hour</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string OneHour
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "1 hour");
                }
            }

            /// <summary>1 minute</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string OneMinute
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "1 minute");
                }
            }

            /// <summary>{0} days</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string NDays
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "{0} days");
                }
            }

            /// <summary>{0} hours</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string NHours
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "{0} hours");
                }
            }

            /// <summary>{0} minutes</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string NMinutes
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "{0} minutes");
                }
            }

        }
        #endregion

        #region ** AppointmentFormStrings
        /// <summary>
        /// Texts for the appointment editing form. Each has both a property and a table entry under
        /// the prefix "AppointmentFormStrings.".
        /// </summary>
        public static class AppointmentFormStrings
        {
            static System.Collections.Hashtable _strings;

            /// <summary>
            /// Filled once before first use of any static member. Duplicate keys here would disable
            /// the whole AppointmentFormStrings class.
            /// </summary>
            static AppointmentFormStrings()
            {
                _strings = new System.Collections.Hashtable();
                _strings.Add("Appointment", "Appointment");
                _strings.Add("Event", "Event");
                // The message for an end date before the start date.
                // Exceptions.StartEndValidationFailed holds a different wording under another
                // prefix, and the two are independent entries.
                _strings.Add("InvalidTimeError", "The end date you entered occurs before the start date.");
                _strings.Add("SaveAppointment", "Save Appointment");
                _strings.Add("Sound", "Sound");
                // SoundFiles is lower case, unlike the other values in this table, and is returned
                // as written.
                _strings.Add("SoundFiles", "sound files");
                _strings.Add("Untitled", "Untitled");
            }

            /// <summary>
            /// Example: Item("Untitled", culture) looks up "AppointmentFormStrings.Untitled" with
            /// the default "Untitled".
            /// </summary>
            public static string Item(string key, System.Globalization.CultureInfo culture)
            {
                return global::C1.Win.Localization.StringsManager.GetString(typeof(Strings), "AppointmentFormStrings." + key, (string)_strings[key], culture);
            }

            /// <summary>Appointment</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Appointment
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Appointment");
                }
            }

            /// <summary>Event</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Event
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Event");
                }
            }

            /// <summary>The end date you entered occurs before the start date.</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string InvalidTimeError
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The end date you entered occurs before the start date.");
                }
            }

            /// <summary>Save Appointment</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string SaveAppointment
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Save Appointment");
                }
            }

            /// <summary>Sound</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Sound
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Sound");
                }
            }

            /// <summary>sound files</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string SoundFiles
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "sound files");
                }
            }

            /// <summary>Untitled</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Untitled
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Untitled");
                }
            }

        }
        #endregion

        #region ** NavigationElements
        /// <summary>
        /// Two texts for moving between appointments. The keys Next and Previous are shorter than
        /// the texts "Next Appointment" and "Previous Appointment".
        /// </summary>
        public static class NavigationElements
        {
            static System.Collections.Hashtable _strings;

            /// <summary>
            /// Only two entries; both are added once before first use of the class.
            /// </summary>
            static NavigationElements()
            {
                _strings = new System.Collections.Hashtable();
                _strings.Add("Next", "Next Appointment");
                _strings.Add("Previous", "Previous Appointment");
            }

            /// <summary>
            /// Example: Item("Previous", culture) looks up "NavigationElements.Previous" with the
            /// default "Previous Appointment". Item("Previous Appointment", culture) finds no key
            /// and yields a null default.
            /// </summary>
            public static string Item(string key, System.Globalization.CultureInfo culture)
            {
                return global::C1.Win.Localization.StringsManager.GetString(typeof(Strings), "NavigationElements." + key, (string)_strings[key], culture);
            }

            /// <summary>Next Appointment</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Next
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Next Appointment");
                }
            }

            /// <summary>Previous Appointment</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Previous
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Previous Appointment");
                }
            }

        }
        #endregion

        #region ** PrintingStrings
        /// <summary>
        /// Print-dialog and print-style texts. Besides Item, this class has TryFindValue, which
        /// translates an English text already in hand by finding the key it belongs to.
        /// </summary>
        public static class PrintingStrings
        {
            /// <summary>
            /// Eighteen entries whose values are all different from one another. TryFindValue
            /// relies on that to map one text to exactly one key.
            /// </summary>
            static System.Collections.Hashtable _strings;

            /// <summary>
            /// Filled once before first use. Both Item and TryFindValue read this table and never
            /// change it.
            /// </summary>
            static PrintingStrings()
            {
                _strings = new System.Collections.Hashtable();
                _strings.Add("StartNewPage", "Start a new page each");
                _strings.Add("Day", "Day");
                _strings.Add("Week", "Week");
                _strings.Add("Month", "Month");
                _strings.Add("IncludeTasks", "Include Tasks");
                _strings.Add("IncludeBlankNotes", "Include Notes (blank)");
                _strings.Add("IncludeLinedNotes", "Include Notes (lined)");
                _strings.Add("WorkDaysOnly", "Only Print Workdays");
                // The colons are part of the values. So TryFindValue("Start Time", culture),
                // without the colon, matches nothing and returns "Start Time" unchanged.
                _strings.Add("StartTime", "Start Time:");
                _strings.Add("EndTime", "End Time:");
                _strings.Add("UnknownStyle", "Unknown Style");
                _strings.Add("DailyStyle", "Daily Style");
                _strings.Add("WeeklyStyle", "Weekly Style");
                _strings.Add("MonthlyStyle", "Monthly Style");
                _strings.Add("DetailsStyle", "Details Style");
                _strings.Add("MemoStyle", "Memo Style");
                _strings.Add("Printing", "Printing...");
                _strings.Add("PrintPreview", "Print Preview");
            }

            /// <summary>
            /// Example: Item("MemoStyle", culture) looks up "PrintingStrings.MemoStyle" with the
            /// default "Memo Style".
            /// </summary>
            public static string Item(string key, System.Globalization.CultureInfo culture)
            {
                return global::C1.Win.Localization.StringsManager.GetString(typeof(Strings), "PrintingStrings." + key, (string)_strings[key], culture);
            }


            /// <summary>
            /// Tries to find translation for passed value (if it's not, will be used invariant strings).
            /// </summary>
            /// <param name="value">Source value (in invariant culture).</param>
            /// <param name="culture">Target culture.</param>
            public static string TryFindValue(string value, System.Globalization.CultureInfo culture)
            {
                // Scans every key and compares each stored English value with value. "Daily Style"
                // matches key DailyStyle, while "daily style" matches nothing. Because the values
                // are distinct, at most one key can match. A duplicate value would make the result
                // depend on Hashtable enumeration order, which is unspecified.
                foreach (string s in _strings.Keys)
                {
                    // _strings[s] is the stored string, so Equals here is string equality: ordinal
                    // and case-sensitive. value may be null; Equals(null) is false for every
                    // entry, so a null value falls through to the final return.
                    if (_strings[s].Equals(value))
                    {
                        // This is the same call Item(s, culture) would make, so a match yields
                        // exactly what Item gives for that key. For example, "Memo Style" becomes
                        // a lookup of "PrintingStrings.MemoStyle".
                        return global::C1.Win.Localization.StringsManager.GetString(typeof(Strings), "PrintingStrings." + s, (string)_strings[s], culture);
                    }
                }
                // No entry holds this text, so the input comes back as it was, untranslated. The
                // scan costs one comparison per entry, eighteen at most.
                return value;
            }

            /// <summary>Start a new page each</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string StartNewPage
            {
                get
                {
                    // The getter's default matches the StartNewPage value that TryFindValue
                    // compares against. Changing one without the other makes the getter's text no
                    // longer map back to its key.
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Start a new page each");
                }
            }

            /// <summary>Day</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Day
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Day");
                }
            }

            /// <summary>Week</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Week
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Week");
                }
            }

            /// <summary>Month</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Month
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Month");
                }
            }

            /// <summary>Include Tasks</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string IncludeTasks
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Include Tasks");
                }
            }

            /// <summary>Include Notes (blank)</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string IncludeBlankNotes
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Include Notes (blank)");
                }
            }

            /// <summary>Include Notes (lined)</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string IncludeLinedNotes
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Include Notes (lined)");
                }
            }

            /// <summary>Only Print Workdays</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string WorkDaysOnly
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Only Print Workdays");
                }
            }

            /// <summary>Start Time:</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string StartTime
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Start Time:");
                }
            }

            /// <summary>End Time:</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string EndTime
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "End Time:");
                }
            }

            /// <summary>Unknown Style</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string UnknownStyle
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Unknown Style");
                }
            }

            /// <summary>Daily Style</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string DailyStyle
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Daily Style");
                }
            }

            /// <summary>Weekly Style</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string WeeklyStyle
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Weekly Style");
                }
            }

            /// <summary>Monthly Style</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string MonthlyStyle
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Monthly Style");
                }
            }

            /// <summary>Details Style</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string DetailsStyle
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Details Style");
                }
            }

            /// <summary>Memo Style</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string MemoStyle
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Memo Style");
                }
            }

            /// <summary>Printing...</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Printing
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Printing...");
                }
            }

            /// <summary>Print Preview</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string PrintPreview
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Print Preview");
                }
            }

        }
        #endregion

        #region ** PrintStyleTagStrings
        /// <summary>
        /// Field captions for printed appointment details, with the same Item and TryFindValue pair
        /// as PrintingStrings.
        /// </summary>
        public static class PrintStyleTagStrings
        {
            /// <summary>
            /// Eleven entries with distinct values. Ten end in a colon and None is lower case, and
            /// TryFindValue matches against exactly these spellings.
            /// </summary>
            static System.Collections.Hashtable _strings;

            /// <summary>
            /// Filled once before first use; the table is only read afterwards by Item and
            /// TryFindValue.
            /// </summary>
            static PrintStyleTagStrings()
            {
                _strings = new System.Collections.Hashtable();
                _strings.Add("Subject", "Subject:");
                _strings.Add("Location", "Location:");
                _strings.Add("Start", "Start:");
                _strings.Add("End", "End:");
                _strings.Add("ShowTimeAs", "Show Time As:");
                _strings.Add("Recurrence", "Recurrence:");
                // None is the only value without a colon, and it is lower case.
                // TryFindValue("none", culture) maps it to key None, while "None" finds nothing
                // and is returned unchanged.
                _strings.Add("None", "none");
                _strings.Add("Categories", "Categories:");
                _strings.Add("Resources", "Resources:");
                _strings.Add("Contacts", "Contacts:");
                _strings.Add("Importance", "Importance:");
            }

            /// <summary>
            /// Example: Item("ShowTimeAs", culture) looks up "PrintStyleTagStrings.ShowTimeAs" with
            /// the default "Show Time As:".
            /// </summary>
            public static string Item(string key, System.Globalization.CultureInfo culture)
            {
                return global::C1.Win.Localization.StringsManager.GetString(typeof(Strings), "PrintStyleTagStrings." + key, (string)_strings[key], culture);
            }

            /// <summary>
            /// Tries to find translation for passed value (if it's not, will be used invariant strings).
            /// </summary>
            /// <param name="value">Source value(in invariant culture).</param>
            /// <param name="culture">Target culture.</param>
            public static string TryFindValue(string value, System.Globalization.CultureInfo culture)
            {
                // Linear scan over the eleven keys. The first key whose stored value equals value
                // ordinally selects the lookup, and because the values differ, at most one can
                // match.
                foreach (string s in _strings.Keys)
                {
                    if (_strings[s].Equals(value))
                    {
                        // A match is resolved with the matched key's prefixed name and its stored
                        // default, just as Item(s, culture) would be.
                        return global::C1.Win.Localization.StringsManager.GetString(typeof(Strings), "PrintStyleTagStrings." + s, (string)_strings[s], culture);
                    }
                }
                // An unmatched or null value is returned as it was passed, so callers always get a
                // string back except when value itself is null.
                return value;
            }

            /// <summary>Subject:</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Subject
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Subject:");
                }
            }

            /// <summary>Location:</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Location
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Location:");
                }
            }

            /// <summary>Start:</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Start
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Start:");
                }
            }

            /// <summary>End:</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string End
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "End:");
                }
            }

            /// <summary>Show Time As:</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ShowTimeAs
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Show Time As:");
                }
            }

            /// <summary>Recurrence:</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Recurrence
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Recurrence:");
                }
            }

            /// <summary>none</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string None
            {
                get
                {
                    // The lower-case default mirrors the table entry, which is what
                    // TryFindValue("none", …) compares against.
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "none");
                }
            }

            /// <summary>Categories:</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Categories
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Categories:");
                }
            }

            /// <summary>Resources:</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Resources
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Resources:");
                }
            }

            /// <summary>Contacts:</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Contacts
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Contacts:");
                }
            }

            /// <summary>Importance:</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Importance
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Importance:");
                }
            }

        }
        #endregion

        #region ** ContextMenu
        /// <summary>
        /// Context-menu item texts. Many end in "...", and TimeScale is the only one with a slot.
        /// </summary>
        public static class ContextMenu
        {
            /// <summary>
            /// Twenty-two entries under the prefix "ContextMenu.". Each key matches a property name
            /// in this class.
            /// </summary>
            static System.Collections.Hashtable _strings;

            /// <summary>
            /// Filled once before any static member of ContextMenu is used; a repeated key would
            /// make the type initializer throw.
            /// </summary>
            static ContextMenu()
            {
                _strings = new System.Collections.Hashtable();
                _strings.Add("BackgroundColor", "Background Color...");
                _strings.Add("Categories", "Categories...");
                _strings.Add("Contacts", "Contacts...");
                _strings.Add("Export", "Export...");
                _strings.Add("GoToDate", "Go to Date...");
                _strings.Add("GoToThisDate", "Go to this date");
                _strings.Add("Import", "Import...");
                _strings.Add("Label", "Label");
                _strings.Add("NewAppointment", "New Appointment");
                _strings.Add("NewEvent", "New All Day Event");
                _strings.Add("NewRecurringAppointment", "New Recurring Appointment");
                _strings.Add("NewRecurringEvent", "New Recurring Event");
                _strings.Add("Open", "Open");
                _strings.Add("Remove", "Remove");
                _strings.Add("Resources", "Resources...");
                _strings.Add("SaveAs", "Save As...");
                _strings.Add("ShowTimeAs", "Show time as");
                // TimeScale takes a number of minutes: 15 gives "15 Minutes". A translation must
                // keep {0} as the only index.
                _strings.Add("TimeScale", "{0} Minutes");
                _strings.Add("Today", "Today");
                _strings.Add("Next7Days", "Next 7 Days");
                _strings.Add("Print", "Print...");
                _strings.Add("PrintPreview", "Print Preview...");
            }

            /// <summary>
            /// Example: Item("NewEvent", culture) looks up "ContextMenu.NewEvent" with the default
            /// "New All Day Event", so the key and the text differ.
            /// </summary>
            public static string Item(string key, System.Globalization.CultureInfo culture)
            {
                return global::C1.Win.Localization.StringsManager.GetString(typeof(Strings), "ContextMenu." + key, (string)_strings[key], culture);
            }

            /// <summary>Background Color...</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string BackgroundColor
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Background Color...");
                }
            }

            /// <summary>Categories...</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Categories
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Categories...");
                }
            }

            /// <summary>Contacts...</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Contacts
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Contacts...");
                }
            }

            /// <summary>Export...</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Export
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Export...");
                }
            }

            /// <summary>Go to Date...</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string GoToDate
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Go to Date...");
                }
            }

            /// <summary>Go to this date</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string GoToThisDate
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Go to this date");
                }
            }

            /// <summary>Import...</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Import
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Import...");
                }
            }

            /// <summary>Label</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Label
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Label");
                }
            }

            /// <summary>New Appointment</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string NewAppointment
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "New Appointment");
                }
            }

            /// <summary>New All Day Event</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string NewEvent
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "New All Day Event");
                }
            }

            /// <summary>New Recurring Appointment</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string NewRecurringAppointment
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "New Recurring Appointment");
                }
            }

            /// <summary>New Recurring Event</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string NewRecurringEvent
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "New Recurring Event");
                }
            }

            /// <summary>Open</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Open
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Open");
                }
            }

            /// <summary>Remove</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Remove
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Remove");
                }
            }

            /// <summary>Resources...</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Resources
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Resources...");
                }
            }

            /// <summary>Save As...</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string SaveAs
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Save As...");
                }
            }

            /// <summary>Show time as</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string ShowTimeAs
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Show time as");
                }
            }

            /// <summary>{0} Minutes</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string TimeScale
            {
                get
                {
                    // One slot, the same as the table's TimeScale entry. 30 gives "30 Minutes".
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "{0} Minutes");
                }
            }

            /// <summary>Today</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Today
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Today");
                }
            }

            /// <summary>Next 7 Days</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Next7Days
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Next 7 Days");
                }
            }

            /// <summary>Print...</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Print
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Print...");
                }
            }

            /// <summary>Print Preview...</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string PrintPreview
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Print Preview...");
                }
            }

        }
        #endregion

        #region ** DesignStrings
        /// <summary>
        /// Design-time texts with no table or Item method. Many contain '&amp;', which WinForms
        /// label and menu text treats as marking the next letter as the access key
        /// (Label.UseMnemonic is true by default). The '&amp;' is not drawn, so "Sub&amp;ject:"
        /// shows "Subject:" with j underlined. A literal ampersand would need "&amp;&amp;".
        /// </summary>
        public static class DesignStrings
        {
            /// <summary>C&amp;olor Mapping: *</summary>
            public static string ColorMapping
            {
                get
                {
                    // "C&olor Mapping: *" shows as "Color Mapping: *" with o as the access key.
                    // Moving the '&' in a translation changes which key focuses the field.
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "C&olor Mapping: *");
                }
            }

            /// <summary>&amp;Caption Mapping: *</summary>
            public static string CaptionMapping
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "&Caption Mapping: *");
                }
            }

            /// <summary>&amp;Text Mapping:</summary>
            public static string TextMapping
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "&Text Mapping:");
                }
            }

            /// <summary>Sub&amp;ject:</summary>
            public static string Subject
            {
                get
                {
                    // The access key of "Sub&ject:" is j, not the first letter of the word.
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Sub&ject:");
                }
            }

            /// <summary>&amp;Owner Id: *</summary>
            public static string OwnerId
            {
                get
                {
                    // "&Owner Id: *" uses O as its access key, and OwnerIndex below uses w via
                    // "O&wner".
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "&Owner Id: *");
                }
            }

            /// <summary>O&amp;wner Index: *</summary>
            public static string OwnerIndex
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "O&wner Index: *");
                }
            }

            /// <summary>S&amp;tart:</summary>
            public static string Start
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "S&tart:");
                }
            }

            /// <summary>&amp;Location:</summary>
            public static string Location
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "&Location:");
                }
            }

            /// <summary>&amp;End:</summary>
            public static string End
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "&End:");
                }
            }

            /// <summary>&amp;Body:</summary>
            public static string Body
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "&Body:");
                }
            }

            /// <summary>&amp;Properties: *</summary>
            public static string Properties
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "&Properties: *");
                }
            }

            /// <summary>I&amp;d mapping: *</summary>
            public static string IdMapping
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "I&d mapping: *");
                }
            }

            /// <summary>Inde&amp;x mapping: *</summary>
            public static string IndexMapping
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Inde&x mapping: *");
                }
            }

            /// <summary>
            /// "(none)" in parentheses. This is a separate entry from Labels.None ("None") and
            /// PrintStyleTagStrings.None ("none").
            /// </summary>
            public static string None
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "(none)");
                }
            }

            /// <summary>Bound mode</summary>
            public static string Bound
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Bound mode");
                }
            }

            /// <summary>Unbound mode</summary>
            public static string Unbound
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Unbound mode");
                }
            }

            /// <summary>(Customize...)</summary>
            public static string Customize
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "(Customize...)");
                }
            }

            /// <summary> List Instances</summary>
            public static string ListInstances
            {
                get
                {
                    // The leading space is part of the text and is returned as is.
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), " List Instances");
                }
            }

            /// <summary>{0} Storage Properties</summary>
            public static string StorageProperties
            {
                get
                {
                    // One slot for a name: with "Appointment" it gives "Appointment Storage
                    // Properties".
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "{0} Storage Properties");
                }
            }

            /// <summary>Calendar Dimensions should be a number from 1 to 12.</summary>
            public static string InvalidCalendarDimensions
            {
                get
                {
                    // The range 1 to 12 appears only in this text; nothing in this getter checks a
                    // value against it.
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Calendar Dimensions should be a number from 1 to 12.");
                }
            }

            /// <summary>Calendar Dimensions</summary>
            public static string CalendarDimensions
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Calendar Dimensions");
                }
            }

            /// <summary>Show Navigation Buttons</summary>
            public static string ShowNavigationButtons
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Show Navigation Buttons");
                }
            }

            /// <summary>Show Week Numbers</summary>
            public static string ShowWeekNumbers
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Show Week Numbers");
                }
            }

            /// <summary>Previous Month</summary>
            public static string PreviousMonth
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Previous Month");
                }
            }

            /// <summary>Next Month</summary>
            public static string NextMonth
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Next Month");
                }
            }

            /// <summary>Day Header Format</summary>
            public static string DayHeaderFormat
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Day Header Format");
                }
            }

            /// <summary>Month Header Format</summary>
            public static string MonthHeaderFormat
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Month Header Format");
                }
            }

            /// <summary>First Date</summary>
            public static string FirstDate
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "First Date");
                }
            }

            /// <summary>Week Start</summary>
            public static string WeekStart
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Week Start");
                }
            }

            /// <summary>Visual Style</summary>
            public static string VisualStyle
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Visual Style");
                }
            }

            /// <summary>Base Font</summary>
            public static string BaseFont
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Base Font");
                }
            }

            /// <summary>Choose {0} Data Source</summary>
            public static string ChooseDataSource
            {
                get
                {
                    // With "Appointment" as {0}, this gives "Choose Appointment Data Source".
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Choose {0} Data Source");
                }
            }

            /// <summary>Set {0} Mappings...</summary>
            public static string SetMappings
            {
                get
                {
                    // With "Appointment" as {0}, this gives "Set Appointment Mappings...".
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Set {0} Mappings...");
                }
            }

            /// <summary>Default View</summary>
            public static string DefaultView
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Default View");
                }
            }

            /// <summary>Week View Style</summary>
            public static string WeekViewStyle
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Week View Style");
                }
            }

            /// <summary>Time Line Style</summary>
            public static string TimeLineStyle
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Time Line Style");
                }
            }

            /// <summary>Display Work Time Only</summary>
            public static string DisplayWorkTimeOnly
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Display Work Time Only");
                }
            }

            /// <summary>Display All-Day Area</summary>
            public static string DisplayAllDayArea
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Display All-Day Area");
                }
            }

            /// <summary>Show Title</summary>
            public static string ShowTitle
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Show Title");
                }
            }

            /// <summary>Title Text</summary>
            public static string TitleText
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Title Text");
                }
            }

            /// <summary>Time Interval</summary>
            public static string TimeInterval
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Time Interval");
                }
            }

            /// <summary>Edit Options</summary>
            public static string EditOptions
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Edit Options");
                }
            }

            /// <summary>Show Reminder Form</summary>
            public static string ShowReminderForm
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Show Reminder Form");
                }
            }

            /// <summary>Show Context Menu</summary>
            public static string ShowContextMenu
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Show Context Menu");
                }
            }

            /// <summary>Show Appointment ToolTip</summary>
            public static string ShowAppointmentToolTip
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Show Appointment ToolTip");
                }
            }

            /// <summary>Not all required mappings are set. Please, review red labels and correct mistakes.</summary>
            public static string NotAllMappings
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Not all required mappings are set. Please, review red labels and correct mistakes.");
                }
            }

            /// <summary>{0} is not valid for {1}.</summary>
            public static string NotValidValue
            {
                get
                {
                    // Two slots, value then target: ("13", "Calendar Dimensions") gives "13 is not
                    // valid for Calendar Dimensions.".
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "{0} is not valid for {1}.");
                }
            }

            /// <summary>Holidays</summary>
            public static string Holidays
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Holidays");
                }
            }

            /// <summary>Exception from weekends</summary>
            public static string WeekendExceptions
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Exception from weekends");
                }
            }

            /// <summary>Please, correct mistakes.</summary>
            public static string Warning
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Please, correct mistakes.");
                }
            }

            /// <summary>Enable Column Reordering</summary>
            public static string EnableColumnReordering
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Enable Column Reordering");
                }
            }

            /// <summary>Enable Column Filtering</summary>
            public static string EnableColumnFiltering
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Enable Column Filtering");
                }
            }

        }
        #endregion

        #region ** Categories
        /// <summary>
        /// Category names. There are twenty table entries, and most values equal their keys.
        /// </summary>
        public static class Categories
        {
            /// <summary>
            /// Key-to-default table under the prefix "Categories.". Keys are matched ordinally, so
            /// their spelling must be passed exactly.
            /// </summary>
            static System.Collections.Hashtable _strings;

            /// <summary>
            /// Filled once before first use. Duplicate keys would throw and disable the class.
            /// </summary>
            static Categories()
            {
                _strings = new System.Collections.Hashtable();
                _strings.Add("Business", "Business");
                _strings.Add("Competition", "Competition");
                _strings.Add("Favorites", "Favorites");
                _strings.Add("Gifts", "Gifts");
                // Goals maps to "Goals/Objectives", and the slash is ordinary text.
                _strings.Add("Goals", "Goals/Objectives");
                _strings.Add("Holiday", "Holiday");
                _strings.Add("HolidayCards", "Holiday Cards");
                _strings.Add("HotContacts", "Hot Contacts");
                _strings.Add("Ideas", "Ideas");
                _strings.Add("International", "International");
                _strings.Add("KeyCustomer", "Key Customer");
                // The key is spelled Miscellanneous, as the property is, while the value is
                // "Miscellaneous". Item must receive the key's spelling; "Miscellaneous" finds no
                // entry and yields a null default.
                _strings.Add("Miscellanneous", "Miscellaneous");
                _strings.Add("Personal", "Personal");
                _strings.Add("PhoneCalls", "Phone Calls");
                _strings.Add("Status", "Status");
                _strings.Add("Strategies", "Strategies");
                _strings.Add("Suppliers", "Suppliers");
                _strings.Add("Time", "Time");
                _strings.Add("VIP", "VIP");
                _strings.Add("Waiting", "Waiting");
            }

            public static string Item(string key, System.Globalization.CultureInfo culture)
            {
                // Example: Item("Business", culture) looks up "Categories.Business", while
                // Labels.Item("Business", culture) looks up "Labels.Business". The same key gives
                // two independent entries.
                return global::C1.Win.Localization.StringsManager.GetString(typeof(Strings), "Categories." + key, (string)_strings[key], culture);
            }

            /// <summary>Business</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Business
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Business");
                }
            }

            /// <summary>Competition</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Competition
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Competition");
                }
            }

            /// <summary>Favorites</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Favorites
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Favorites");
                }
            }

            /// <summary>Gifts</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Gifts
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Gifts");
                }
            }

            /// <summary>Goals/Objectives</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Goals
            {
                get
                {
                    // The getter default carries the slash as well; it is a separate copy of the
                    // table value.
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Goals/Objectives");
                }
            }

            /// <summary>Holiday</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Holiday
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Holiday");
                }
            }

            /// <summary>Holiday Cards</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string HolidayCards
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Holiday Cards");
                }
            }

            /// <summary>Hot Contacts</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string HotContacts
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Hot Contacts");
                }
            }

            /// <summary>Ideas</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Ideas
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Ideas");
                }
            }

            /// <summary>International</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string International
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "International");
                }
            }

            /// <summary>Key Customer</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string KeyCustomer
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Key Customer");
                }
            }

            /// <summary>Miscellaneous</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Miscellanneous
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Miscellaneous");
                }
            }

            /// <summary>Personal</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Personal
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Personal");
                }
            }

            /// <summary>Phone Calls</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string PhoneCalls
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Phone Calls");
                }
            }

            /// <summary>Status</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Status
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Status");
                }
            }

            /// <summary>Strategies</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Strategies
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Strategies");
                }
            }

            /// <summary>Suppliers</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Suppliers
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Suppliers");
                }
            }

            /// <summary>Time &amp; Expenses</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Time
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Time & Expenses");
                }
            }

            /// <summary>VIP</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string VIP
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "VIP");
                }
            }

            /// <summary>Waiting</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Waiting
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Waiting");
                }
            }

        }
        #endregion

        #region ** Labels
        /// <summary>
        /// Label names for appointments, twelve table entries, each with a matching property.
        /// </summary>
        public static class Labels
        {
            /// <summary>
            /// Key-to-default table under the prefix "Labels.".
            /// </summary>
            static System.Collections.Hashtable _strings;

            /// <summary>
            /// Filled once before first use of any static member of Labels; a repeated key would
            /// throw.
            /// </summary>
            static Labels()
            {
                _strings = new System.Collections.Hashtable();
                _strings.Add("Anniversary", "Anniversary");
                _strings.Add("Birthday", "Birthday");
                _strings.Add("Business", "Business");
                _strings.Add("Deadline", "Deadline");
                _strings.Add("Important", "Important");
                _strings.Add("MustAttend", "Must Attend");
                _strings.Add("NeedsPreparation", "Needs Preparation");
                // Labels.None is "None", distinct from DesignStrings.None "(none)" and
                // PrintStyleTagStrings.None "none".
                _strings.Add("None", "None");
                _strings.Add("Personal", "Personal");
                _strings.Add("PhoneCall", "Phone Call");
                _strings.Add("TravelRequired", "Travel Required");
                _strings.Add("Vacation", "Vacation");
            }

            public static string Item(string key, System.Globalization.CultureInfo culture)
            {
                // Example: Item("MustAttend", culture) looks up "Labels.MustAttend" with the
                // default "Must Attend".
                return global::C1.Win.Localization.StringsManager.GetString(typeof(Strings), "Labels." + key, (string)_strings[key], culture);
            }

            /// <summary>Anniversary</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Anniversary
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Anniversary");
                }
            }

            /// <summary>Birthday</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Birthday
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Birthday");
                }
            }

            /// <summary>Business</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Business
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Business");
                }
            }

            /// <summary>Deadline</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Deadline
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Deadline");
                }
            }

            /// <summary>Important</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Important
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Important");
                }
            }

            /// <summary>Must Attend</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string MustAttend
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Must Attend");
                }
            }

            /// <summary>Needs Preparation</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string NeedsPreparation
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Needs Preparation");
                }
            }

            /// <summary>None</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string None
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "None");
                }
            }

            /// <summary>Personal</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Personal
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Personal");
                }
            }

            /// <summary>Phone Call</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string PhoneCall
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Phone Call");
                }
            }

            /// <summary>Travel Required</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string TravelRequired
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Travel Required");
                }
            }

            /// <summary>Vacation</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Vacation
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Vacation");
                }
            }

        }
        #endregion

        #region ** Statuses
        /// <summary>
        /// Free/busy status names, five table entries under the prefix "Statuses.".
        /// </summary>
        public static class Statuses
        {
            static System.Collections.Hashtable _strings;

            /// <summary>
            /// Filled once before first use; each of the five keys must stay unique.
            /// </summary>
            static Statuses()
            {
                _strings = new System.Collections.Hashtable();
                _strings.Add("Busy", "Busy");
                _strings.Add("Free", "Free");
                // The key OutOfOffice has no spaces; the value "Out of Office" does.
                _strings.Add("OutOfOffice", "Out of Office");
                _strings.Add("Tentative", "Tentative");
                _strings.Add("WorkingElsewhere", "Working Elsewhere");
            }

            public static string Item(string key, System.Globalization.CultureInfo culture)
            {
                // Example: Item("OutOfOffice", culture) looks up "Statuses.OutOfOffice" with the
                // default "Out of Office".
                return global::C1.Win.Localization.StringsManager.GetString(typeof(Strings), "Statuses." + key, (string)_strings[key], culture);
            }

            /// <summary>Busy</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Busy
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Busy");
                }
            }

            /// <summary>Free</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Free
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Free");
                }
            }

            /// <summary>Out of Office</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string OutOfOffice
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Out of Office");
                }
            }

            /// <summary>Tentative</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string Tentative
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Tentative");
                }
            }

            /// <summary>WorkingElsewhere</summary>
            [C1.Win.Localization.EndUserLocalizeOptions]
            public static string WorkingElsewhere
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "WorkingElsewhere");
                }
            }

        }
        #endregion

        #region ** Floaties
        /// <summary>
        /// Design-time hint texts with no table, no Item method and no EndUserLocalizeOptions
        /// attribute. Each text is reached only through its getter.
        /// </summary>
        public static class Floaties
        {
            /// <summary>Choose default view</summary>
            public static string DefaultView
            {
                get
                {
                    // Same property name as DesignStrings.DefaultView but a different text; each
                    // getter is its own method, so the two resolve separately.
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Choose default view");
                }
            }

            /// <summary>Change MisaVia settings</summary>
            public static string MisaViaSettings
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Change MisaVia settings");
                }
            }

            /// <summary>Set appearance options</summary>
            public static string AppearanceOptions
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Set appearance options");
                }
            }

            /// <summary>Set calendar parameters</summary>
            public static string CalendarParameters
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Set calendar parameters");
                }
            }

            /// <summary>Set DataStorage properties</summary>
            public static string StorageProperties
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Set DataStorage properties");
                }
            }

            /// <summary>Set calendar dimensions and the parent MisaVia control</summary>
            public static string CalendarProperties
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Set calendar dimensions and the parent MisaVia control");
                }
            }

        }
        #endregion

        #region ** VisualStyle
        /// <summary>
        /// Texts for the visual-style editor, with no table or Item method. Each one resolves only
        /// through its getter.
        /// </summary>
        public static class VisualStyle
        {
            /// <summary>Please, enter not empty unique name.</summary>
            public static string VisualStyleName
            {
                get
                {
                    // A validation message with no slot; the rule it states is not enforced by
                    // this getter.
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Please, enter not empty unique name.");
                }
            }

            /// <summary>There is no custom Visual Style to save.</summary>
            public static string NoCustomStyles
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "There is no custom Visual Style to save.");
                }
            }

            /// <summary>Save all custom Visual Style definitions to file</summary>
            public static string SaveToFile
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Save all custom Visual Style definitions to file");
                }
            }

            /// <summary>Import Visual Styles</summary>
            public static string Import
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Import Visual Styles");
                }
            }

            /// <summary>Common</summary>
            public static string Common
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Common");
                }
            }

            /// <summary>Navigation Buttons</summary>
            public static string NavigationButtons
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Navigation Buttons");
                }
            }

            /// <summary>Month Header</summary>
            public static string MonthHeader
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Month Header");
                }
            }

            /// <summary>Day Header</summary>
            public static string DayHeader
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Day Header");
                }
            }

            /// <summary>Day View</summary>
            public static string DayView
            {
                get
                {
                    // Same English text as MiscStrings.DayView, but a separate getter on another
                    // class with its own default copy.
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Day View");
                }
            }

            /// <summary>Time Line View</summary>
            public static string TimeLineView
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Time Line View");
                }
            }

            /// <summary>Days</summary>
            public static string Days
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Days");
                }
            }

            /// <summary>Ordinary Day</summary>
            public static string OrdinaryDay
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Ordinary Day");
                }
            }

            /// <summary>Today</summary>
            public static string Today
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Today");
                }
            }

            /// <summary>Selected Day</summary>
            public static string SelectedDay
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Selected Day");
                }
            }

            /// <summary>Bold Day</summary>
            public static string BoldDay
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Bold Day");
                }
            }

            /// <summary>Selected Bold Day</summary>
            public static string SelectedBoldDay
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Selected Bold Day");
                }
            }

            /// <summary>Trail Day</summary>
            public static string TrailDay
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Trail Day");
                }
            }

            /// <summary>No suitable Visual Style found.</summary>
            public static string NoStylesImported
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "No suitable Visual Style found.");
                }
            }

            /// <summary>{0} Visual Style(s) loaded.</summary>
            public static string StylesLoaded
            {
                get
                {
                    // One slot for the count; "(s)" covers singular and plural in one text, so 1
                    // gives "1 Visual Style(s) loaded." and 3 gives "3 Visual Style(s) loaded.".
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "{0} Visual Style(s) loaded.");
                }
            }

            /// <summary>Appearance</summary>
            public static string Appearance
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Appearance");
                }
            }

            /// <summary>Title</summary>
            public static string Title
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Title");
                }
            }

            /// <summary>Palette</summary>
            public static string Palette
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Palette");
                }
            }

            /// <summary>Current Date</summary>
            public static string CurrentDate
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Current Date");
                }
            }

            /// <summary>Time Ruler</summary>
            public static string TimeRuler
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Time Ruler");
                }
            }

            /// <summary>Current Time</summary>
            public static string CurrentTime
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Current Time");
                }
            }

            /// <summary>All-Day Area</summary>
            public static string AllDay
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "All-Day Area");
                }
            }

            /// <summary>Selected Day Header</summary>
            public static string SelectedDayHeader
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Selected Day Header");
                }
            }

            /// <summary>Grid Header</summary>
            public static string GridHeader
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Grid Header");
                }
            }

            /// <summary>Week Day Header</summary>
            public static string WeekDayHeader
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Week Day Header");
                }
            }

            /// <summary>Selected Week Day Header</summary>
            public static string SelectedWeekDayHeader
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Selected Week Day Header");
                }
            }

            /// <summary>Week Tab</summary>
            public static string WeekTab
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Week Tab");
                }
            }

            /// <summary>Navigation Panel</summary>
            public static string NavPanel
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Navigation Panel");
                }
            }

            /// <summary>Month Day Header</summary>
            public static string MonthDayHeader
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Month Day Header");
                }
            }

            /// <summary>Selected Month Day Header</summary>
            public static string SelectedMonthDayHeader
            {
                get
                {
                    return global::C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Selected Month Day Header");
                }
            }

        }
        #endregion


    }
}
