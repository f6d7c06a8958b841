/*
 * Supplies this pack's design-time UI text as static string properties, grouped into nested
 * classes: action labels, general editor messages and file-dialog filters, the hyperlink form, and
 * the multiline string editor. Every getter hands StringsManager.GetString its own accessor,
 * obtained through MethodBase.GetCurrentMethod, together with the English text written inline, so
 * no property needs a separate key constant. DesignStrings also holds two shared static slots: a
 * ResourceManager that outside code assigns, and a UI culture that is computed on first read and
 * then cached. The category and description attributes in this namespace pass
 * typeof(DesignStrings) to their base classes.
 */
namespace C1.Win.C1Win7Pack.Localization
{
    /// <summary>
    /// Hides the class from IntelliSense member lists. The attribute does not restrict access, so
    /// any assembly can still call the class.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static class DesignStrings
    {
        /// <summary>
        /// Starts out null and changes only through the ResourceManager setter; nothing in this
        /// class loads it or checks it.
        /// </summary>
        private static System.Resources.ResourceManager _rm;
        /// <summary>
        /// Cache for UICulture; null means the culture has not been worked out yet.
        /// </summary>
        private static System.Globalization.CultureInfo _ci;

        /// <summary>
        /// Plain read/write access with no null check. Because the field is static, a set replaces
        /// the manager for every caller at once.
        /// </summary>
        public static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                return _rm;
            }
            set
            {
                _rm = value;
            }
        }

        /// <summary>
        /// Worked out from CurrentUICulture on the first get and cached after that, so a later
        /// change to the thread's UI culture is not picked up. The property has no setter, and
        /// nothing in the class clears the cache.
        /// </summary>
        public static System.Globalization.CultureInfo UICulture
        {
            get
            {
                if (_ci == null)
                {
                    _ci = System.Globalization.CultureInfo.CurrentUICulture;
                    // Only Japanese, Korean, Chinese and English cultures are kept; every other
                    // culture falls back to the invariant culture.
                    if (!_ci.Name.StartsWith("ja") && !_ci.Name.StartsWith("ko") && !_ci.Name.StartsWith("zh") && !_ci.Name.StartsWith("en"))
                    {
                        // For example, "de-DE" ends up here, while "ja-JP", "zh-Hant" and "en-GB"
                        // are kept as they are.
                        _ci = System.Globalization.CultureInfo.InvariantCulture;
                    }
                }

                return _ci;
            }
        }

        /// <summary>
        /// Every property below has the same shape. Renaming one changes the MethodBase handed to
        /// GetString (its Name becomes get_ plus the new name), even if the English text stays the
        /// same.
        /// </summary>
        public static class Action
        {
            public static string WindowAppID
            {
                get
                {
                    // GetCurrentMethod runs inside the getter, so it returns the accessor
                    // get_WindowAppID declared on DesignStrings.Action, not the property itself.
                    // The second argument is the English text for this entry.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Window AppID");
                }
            }

            public static string Tooltip
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Tooltip");
                }
            }

            public static string ClipControl
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Clip Control");
                }
            }

            public static string ImageList
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Image List");
                }
            }

            public static string EditThumbnailButtons
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Edit Thumbnail Buttons");
                }
            }

            public static string KnownCategory
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Known Category");
                }
            }

            public static string EditJumpItems
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Edit Jump Items");
                }
            }

            public static string EditJumpTasks
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Edit Jump Tasks");
                }
            }

            public static string AboutC1TaskbarButton
            {
                get
                {
                    // The component name is part of the literal text, so a translation carries it
                    // too.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "About C1TaskbarButton");
                }
            }

            public static string ShowDialog
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Show Dialog");
                }
            }

            public static string WindowTitle
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Window Title");
                }
            }

            public static string MainIcon
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Main Icon");
                }
            }

            public static string MainInstruction
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Main Instruction");
                }
            }

            public static string Content
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Content");
                }
            }

            public static string EditCustomButtons
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Edit Custom Buttons");
                }
            }

            public static string UseCommandLinks
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Use Command Links");
                }
            }

            public static string CommonButtons
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Common Buttons");
                }
            }

            public static string EditRadioButtons
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Edit Radio Buttons");
                }
            }

            public static string CheckBoxText
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "CheckBox Text");
                }
            }

            public static string FooterIcon
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Footer Icon");
                }
            }

            public static string FooterText
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Footer Text");
                }
            }

            public static string AboutC1TaskDialog
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "About C1TaskDialog");
                }
            }
        }

        /// <summary>
        /// General editor captions, collection-editor messages and file-dialog filter strings.
        /// </summary>
        public static class Misc
        {
            public static string Categorized
            {
                get
                {
                    // In Windows Forms text, '&' marks the following letter as the keyboard
                    // mnemonic, so "&Categorized" shows as Categorized with the C underlined. A
                    // translation needs its own '&' if it should keep a mnemonic.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "&Categorized");
                }
            }

            public static string Alphabetic
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "&Alphabetic");
                }
            }

            public static string Reset
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "&Reset");
                }
            }

            public static string Description
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "&Description");
                }
            }

            public static string MoveItemUp
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Move the selected item up");
                }
            }

            public static string MoveItemDown
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Move the selected item down");
                }
            }

            public static string DuplicateItem
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Duplicate the selected item");
                }
            }

            public static string DuplicatedNameIsDetected
            {
                get
                {
                    // A complete sentence with no placeholders, so a caller can show it as is,
                    // without formatting.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Duplicated Name is detected in the collection.");
                }
            }

            public static string Warning
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Warning");
                }
            }

            public static string CollectionEditorTitle
            {
                get
                {
                    // This is a composite format string, so callers must pass two arguments to
                    // string.Format. For example, ("Form1", "Items") gives "Form1.Items Collection
                    // Editor". A translation must keep both {0} and {1}.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "{0}.{1} Collection Editor");
                }
            }

            public static string SeparatorItem
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "<separator>");
                }
            }

            public static string ProgramPattern
            {
                get
                {
                    // FileDialog filter syntax: description and pattern pairs separated by '|'.
                    // Here there are two pairs, Programs with four extensions and All files. An
                    // odd number of segments makes the FileDialog.Filter setter throw.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Programs|*.exe;*.com;*.lnk;*.pif|All files|*.*");
                }
            }

            public static string IconPattern
            {
                get
                {
                    // Same filter syntax, but the first pair uses the extension list itself as its
                    // description, so the dialog shows the extensions as that entry's name.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "*.exe;*.dll;*.ico;*.icl|*.exe;*.dll;*.ico;*.icl|All files (*.*)|*.*");
                }
            }

            public static string ChooseWorkingDirectory
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Choose a working directory of the application on startup.");
                }
            }

            public static string RequiredVistaOrNewer
            {
                get
                {
                    // The operating-system requirement is written into the message text itself, so
                    // a translation must keep it.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Unable to show a task dialog in this operating system (required Windows Vista or newer).");
                }
            }
        }

        /// <summary>
        /// Captions for a hyperlink insertion form: two field labels, two button captions and an
        /// "Insert Hyperlink" caption.
        /// </summary>
        public static class HyperlinkForm
        {
            public static string TextToDisplay
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Text to display :");
                }
            }

            public static string URL
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "URL (executable string) :");
                }
            }

            public static string Cancel
            {
                get
                {
                    // This Cancel and the one in MultilineStringEditorUI are separate accessors on
                    // different declaring types. GetString therefore receives different MethodBase
                    // objects, and the two texts ("Cancel" and "Cancel (Esc)") stay independent.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cancel");
                }
            }

            public static string OK
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "OK");
                }
            }

            public static string InsertHyperlink
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Insert Hyperlink");
                }
            }
        }

        /// <summary>
        /// Captions that name their keyboard shortcut in parentheses. The text only describes the
        /// shortcut, so changing it does not change which key is bound.
        /// </summary>
        public static class MultilineStringEditorUI
        {
            public static string Apply
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Apply (Ctrl+Enter)");
                }
            }

            public static string Cancel
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cancel (Esc)");
                }
            }

            public static string InsertHyperlink
            {
                get
                {
                    // Shares its property name with HyperlinkForm.InsertHyperlink but adds the
                    // Ctrl+K hint. It stays a separate entry because its declaring type differs.
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Insert Hyperlink (Ctrl+K)");
                }
            }
        }
    }
}
