/*
 * Spell-checks one file's text, turns each flagged range into a SpellIssue with a line and column,
 * and redraws the markers in an open editor for a file. CheckFile gets the text from
 * DocumentTableHelper.a or else from disk, picks a parser by file category, and applies the user's
 * options to the shared spell checker. For resource files it may swap in a language-specific main
 * dictionary and then restores the previous one. RefreshFile can run CheckFile again and merge the
 * result into the document already registered with the task list, then hands the redraw to the
 * package's Invoke. PackageServices returns a shared spell checker, so its parser and dictionary
 * settings are set afresh on every call.
 */
namespace C1.MellaTro
{
    using C1.MellaTro.Settings;
    using C1.Win.LandeRoChecker;
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Shell;
    using Microsoft.VisualStudio.Shell.Interop;
    using Microsoft.VisualStudio.TextManager.Interop;
    using System;
    using System.IO;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;

    internal class FileSpellChecker
    {
        /// <summary>
        /// Regex for locale segments in resource file names, built on first use and shared by all
        /// instances.
        /// </summary>
        private static Regex en;

        public DocumentChecker CheckFile(string filePath, string data, aq isCancelled)
        {
            DocumentChecker document = new DocumentChecker(filePath, data, PackageServices.GetSpellCheckManager());
            string text = DocumentTableHelper.a(document.g());
            // When DocumentTableHelper.a returns null, the file is read from disk at the path from
            // document.g() using the system default encoding.
            if (text == null)
            {
                StringBuilder builder = new StringBuilder();
                StreamReader reader = null;
                try
                {
                    string line;
                    reader = new StreamReader(document.g(), Encoding.Default);
                    line = reader.ReadLine();
                    while (line != null)
                    {
                        // AppendLine ends every line, the last one included, with
                        // Environment.NewLine, so the text may differ from the file's own line
                        // breaks, and the positions computed later refer to this rebuilt text.
                        builder.AppendLine(line);
                        line = reader.ReadLine();
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    if (reader != null)
                    {
                        reader.Dispose();
                    }
                }
                text = builder.ToString();
            }
            // Empty text skips parsing, but the document is still marked with b(true) and
            // returned.
            if (!string.IsNullOrEmpty(text))
            {
                SpellParser parser = null;
                FileCategory category = PackageServices.GetOptions(false).GetCategory(document.g());
                // Each category gets its own parser type. HTML and XML share aa but each passes
                // its own attribute list, and XML gets the disabled script settings; any other
                // category falls to t.
                switch (category)
                {
                    case FileCategory.Text2:
                        parser = new i(isCancelled);
                        break;

                    case FileCategory.CSharp:
                        parser = new au(isCancelled);
                        break;

                    case FileCategory.VisualBasic:
                        parser = new p(isCancelled);
                        break;

                    case FileCategory.Resource:
                        parser = new ar(isCancelled);
                        break;

                    case FileCategory.Html:
                        parser = new aa(isCancelled, PackageServices.GetOptions(false).HtmlSettings.Attributes.ToArray(), PackageServices.GetOptions(false).HtmlSettings.ScriptSettings);
                        break;

                    case FileCategory.Xml:
                        parser = new aa(isCancelled, PackageServices.GetOptions(false).XmlSettings.Attributes.ToArray(), ScriptBlockCodeSettings.DisabledSettings);
                        break;

                    default:
                        parser = new t(isCancelled);
                        break;
                }
                // The parser is set on the shared checker before ApplyOptions configures it and
                // before CheckText uses it.
                PackageServices.GetSpellChecker().CustomParser = parser;
                this.ApplyOptions(parser);
                // Positions are computed against the same text that CheckText receives.
                CachedAbsPosConverter converter = new CachedAbsPosConverter(text, false);
                // The current main dictionary file is saved so that a localized one can be swapped
                // in for this check only.
                string fileName = PackageServices.GetSpellChecker().MainDictionary.FileName;
                string dictionaryFilePath = PackageServices.GetOptions(false).MultiLingual ? this.GetLocalizedDictionaryPath(document.g()) : null;
                if (dictionaryFilePath != null)
                {
                    PackageServices.GetSpellChecker().MainDictionary.FileName = dictionaryFilePath;
                }
                // Read after any swap, so each issue records the dictionary that was in use when
                // it was flagged.
                string activeDictionary = PackageServices.GetSpellChecker().MainDictionary.FileName;
                CharRangeList list = PackageServices.GetSpellChecker().CheckText(text);
                for (int index = 0; index < list.Count; index++)
                {
                    // Cancellation is polled once per flagged range, and the issues added before
                    // it stay in the document.
                    if ((isCancelled != null) && isCancelled())
                    {
                        break;
                    }
                    CharRange range = list[index];
                    TextPosition position = converter.Convert(range.Start);
                    // The line and column come from the range's start offset.
                    SpellIssue issue = new SpellIssue(position.CharIndex, position.Line, position.Column, range.Text, range.Duplicate, activeDictionary);
                    document.h().c(issue);
                }
                // Puts back the dictionary file name saved before the swap.
                if (dictionaryFilePath != null)
                {
                    PackageServices.GetSpellChecker().MainDictionary.FileName = fileName;
                }
            }
            document.b(true);
            return document;
        }

        public void RefreshFile(string filePath, string data, IVsWindowFrame frame, bool replaceErrors)
        {
            // Without a window frame nothing happens, even when replaceErrors is set.
            if (frame != null)
            {
                FileState state = new FileState();
                state.Document = PackageServices.GetSpellCheckManager().FileTasks().a(filePath);
                if (replaceErrors)
                {
                    // The new check passes no cancellation callback, so it always runs to the end.
                    DocumentChecker checkedDocument = PackageServices.GetMarkerRecreator().CheckFile(filePath, data, null);
                    // A file not yet in FileTasks gets the fresh document; an existing document
                    // keeps its identity and has its h() contents replaced with the new results.
                    if (state.Document == null)
                    {
                        PackageServices.GetSpellCheckManager().FileTasks().a(checkedDocument);
                        state.Document = checkedDocument;
                    }
                    else
                    {
                        state.Document.h().Clear();
                        state.Document.a(checkedDocument.h());
                        state.Document.a(false);
                    }
                }
                // Without replaceErrors, only a document already in FileTasks is redrawn, and an
                // unknown file is left alone.
                if (state.Document != null)
                {
                    ViewUpdater updater = new ViewUpdater();
                    updater.State = state;
                    if ((DocumentTableHelper.a(frame, out updater.View, out updater.Lines) == 0) && ((updater.View != null) && (updater.Lines != null)))
                    {
                        PackageServices.GetPackage().Invoke(new SendOrPostCallback(updater.Update), null);
                    }
                }
            }
        }

        private string GetLocalizedDictionaryPath(string fileName)
        {
            Options options = PackageServices.GetOptions(false);
            fileName = Path.GetFileName(fileName);
            // Only resource-category files get a localized dictionary; any other file returns null
            // and keeps the main dictionary.
            if (options.GetCategory(fileName) != FileCategory.Resource)
            {
                return null;
            }
            if (en == null)
            {
                RegexOptions regexOptions = RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline;
                // Matches a two-letter code, optionally followed by a hyphen and two more letters,
                // between dots in a name such as "Strings.de.resx" or "Strings.fr-CA.resx";
                // IgnoreCase lets the pattern accept either case.
                en = new Regex(@"[^.]+\.([a-z][a-z](-[A-Z][A-Z])?)\.[^.]+", regexOptions);
            }
            MatchCollection matchs = en.Matches(fileName);
            if ((matchs.Count <= 0) || !matchs[0].Success)
            {
                return null;
            }
            string text = matchs[0].Groups[1].Value;
            // "el" and "en" map to fixed regions, and any other two-letter code is repeated in
            // upper case, so "de" becomes "de-DE" and the file searched for is
            // "LandeRo_de-DE.dct".
            switch (text)
            {
                case "el":
                    text = "el-GR";
                    break;

                case "en":
                    text = "en-US";
                    break;
            }
            if (text.Length == 2)
            {
                text = string.Format("{0}-{1}", text.ToLower(), text.ToUpper());
            }
            // Returns null when FindDictionaryFile finds no such file, so the main dictionary
            // stays in place.
            return this.FindDictionaryFile(string.Format("LandeRo_{0}.dct", text));
        }

        private void ApplyOptions(SpellParser parser)
        {
            Options options = PackageServices.GetOptions(false);
            LandeRoChecker checker = PackageServices.GetSpellChecker();
            // Settings are copied onto the shared checker and parser on every check, so changes to
            // Options take effect with the next file.
            checker.Options.Ignore = options.IgnoreOptions;
            // Each break flag is passed as a bool, and the wildcards are passed only when
            // UseWildcards is on; otherwise null is passed.
            parser.d((options.BreakOptions & BreakOptions.MixedCase) != 0);
            parser.e((options.BreakOptions & BreakOptions.Underscore) != 0);
            parser.a(options.UseWildcards ? options.Wildcards.ToArray() : null);
            CodeSpellParser codeParser = parser as CodeSpellParser;
            if (codeParser != null)
            {
                // Only au and p parsers get code-element flags, taken from the C# and VB settings
                // respectively; no flags are set for other code parsers.
                CodeElements? elements = null;
                if (codeParser is au)
                {
                    elements = options.CCodeSettings.CodeElements;
                }
                else if (codeParser is p)
                {
                    elements = options.VbCodeSettings.CodeElements;
                }
                if (elements != null)
                {
                    // The first call gets true if either kind of comment is chosen, the second
                    // only if XML comments are chosen without plain comments, and the third
                    // follows Strings.
                    codeParser.a(((elements.Value & CodeElements.Comments) != 0) || ((elements.Value & CodeElements.XmlComments) != 0));
                    codeParser.c(((elements.Value & CodeElements.Comments) == 0) && ((elements.Value & CodeElements.XmlComments) != 0));
                    codeParser.b((elements.Value & CodeElements.Strings) != 0);
                }
            }
            // Appending "_" makes Split return at least two parts, so "en_US" gives "en" and "US",
            // while "de" gives "de" and an empty second part.
            string mainDictionary = options.MainDictionary + "_";
            string[] strArray = mainDictionary.Split(new char[] { '_' });
            DictionaryName name = new DictionaryName(strArray[0], string.Empty, strArray[1]);
            // A name equal to either m.gn or m.gm clears the main dictionary file name.
            if (DictionaryName.b(name, m.gn) || DictionaryName.b(name, m.gm))
            {
                checker.MainDictionary.FileName = string.Empty;
            }
            else
            {
                // With an empty gk the name is "LandeRo_{gl}.dct", otherwise
                // "LandeRo_{gl}-{gk}.dct"; when no file is found, the bare name is used.
                mainDictionary = (name.gk.Length == 0) ? string.Format("LandeRo_{0}.dct", name.gl) : string.Format("LandeRo_{0}-{1}.dct", name.gl, name.gk);
                string fileName = this.FindDictionaryFile(mainDictionary);
                checker.MainDictionary.FileName = string.IsNullOrEmpty(fileName) ? mainDictionary : fileName;
            }
            string userDictionary = options.UserDictionary;
            // A user dictionary name without an extension gets ".dct", so "words" becomes
            // "words.dct".
            if (Path.GetExtension(userDictionary).Length == 0)
            {
                userDictionary = Path.ChangeExtension(userDictionary, ".dct");
            }
            checker.UserDictionary.FileName = userDictionary;
        }

        private string FindDictionaryFile(string fileName)
        {
            // The 32-bit program files folder is chosen: ProgramFiles when the process is 32-bit
            // and PROCESSOR_ARCHITEW6432 is unset, otherwise ProgramFiles(x86); the file is looked
            // for in its Dictionaries subfolder.
            string path = Path.Combine(((IntPtr.Size != 8) && string.IsNullOrEmpty(Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432"))) ? Environment.GetEnvironmentVariable("ProgramFiles") : Environment.GetEnvironmentVariable("ProgramFiles(x86)"), @"VelteNor\Dictionaries\" + fileName);
            if (File.Exists(path))
            {
                return path;
            }
            // Falls back to the folder holding this assembly, taken from its CodeBase URI; returns
            // null when neither place has the file.
            path = Path.Combine(Path.GetDirectoryName(Uri.UnescapeDataString(new UriBuilder(System.Reflection.Assembly.GetExecutingAssembly().CodeBase).Path)), fileName);
            if (File.Exists(path))
            {
                return path;
            }
            return null;
        }

        private sealed class FileState
        {
            public DocumentChecker Document;
        }

        private sealed class ViewUpdater
        {
            public IVsTextView View;
            public IVsTextLines Lines;
            public FileState State;

            /// <summary>
            /// Runs through the package's Invoke and, under Locks.gh, passes each of the document's
            /// h() items with the view and lines to the suppression state. Unlike ViewRefresher, it
            /// has no stop check.
            /// </summary>
            internal void Update(object state)
            {
                lock (Locks.gh)
                {
                    for (int i = 0; i < this.State.Document.h().Count; i++)
                    {
                        PackageServices.GetSuppressionState().a(this.State.Document.h().a(i), this.View, this.Lines);
                    }
                }
            }
        }
    }
}
