using System;
using System.ComponentModel;
using System.IO;
using C1.MellaTro;
using C1.Win.LandeRoChecker;

namespace Examples
{
    /// <summary>
    /// 012_C1MellaTro (with 011's older pieces): the Visual Studio extension that spell-checks source files with the
    /// spell checker of 122_C1. Its licence wrapper finds no licence (the trial counts as expired) and the extension's
    /// checker is refused by the checker's own licence check. Behind it, a C# document (args[0], or a sample) is read
    /// as ProjectItemChecker reads an item: the options give its category, the C# parser hands on the words of its
    /// comments and strings, words matching a wildcard are skipped, and each word the built-in dictionary does not know
    /// (in its own or lower case) is placed at its line and column as a task of the task list would be.
    /// </summary>
    public static class SpellExtension
    {
        public static void Run(string[] args)
        {
            var lic = new LicenseWrapper();
            Console.WriteLine("trial expired: " + lic.IsTrialExpired + ", days left: " + lic.TrialDaysLeft);
            try
            {
                new VSSpellChecker();
            }
            catch (LicenseException e)
            {
                Console.WriteLine("the extension's spell checker refused by the licence check: " + e.Message);
            }

            string file = "Program.cs";
            string content = args.Length > 0 ? File.ReadAllText(args[0]) :
                "class Program\n{\n    // Prints a gretting to the consle.\n    static void Main() { System.Console.WriteLine(\"Helo from MyLib.dll\"); }\n}\n";
            Options options = Options.Default;
            FileCategory category = options.GetCategory(file);
            Console.WriteLine(file + " is checked as " + category);

            var parser = new CsCodeParser(null) { CheckComments = true, CheckStrings = true, Wildcards = new[] { "*.dll" } };
            var dictionary = new UserDictionaryEntries();
            string dct = Path.Combine(Path.GetTempPath(), "spellextension-example.dct");
            using (Stream s = typeof(LandeRoChecker).Assembly.GetManifestResourceStream("C1Spell_en-US.dct"))
            using (FileStream f = File.Create(dct))
                s.CopyTo(f);
            dictionary.Load(null, dct, null);
            File.Delete(dct);

            var positions = new CachedAbsPosConverter(content, false);
            for (CharRange cr = parser.GetNextWord(content, 0, options.IgnoreOptions, null); cr != null;
                 cr = parser.GetNextWord(content, cr.Start + cr.Text.Length, options.IgnoreOptions, cr.Text))
            {
                string word = parser.FilterWord(cr.Text);
                if (word == null)
                    Console.WriteLine("skipped by a wildcard: " + cr.Text);
                else if (!dictionary.Contains(word) && !dictionary.Contains(word.ToLowerInvariant()))
                {
                    LineColPosition at = positions.Convert(cr.Start);
                    Console.WriteLine("task: " + file + "(" + (at.Line + 1) + "," + (at.Column + 1) + "): " + word);
                }
            }
        }
    }
}
