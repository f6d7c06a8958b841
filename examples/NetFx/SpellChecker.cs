using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Windows.Forms;
using C1.Win.LandeRoChecker;

namespace Examples
{
    /// <summary>
    /// 122_C1 (with 121_C1Win): the spell checker LandeRoChecker. The component runs its licence check
    /// first, and with no licence it refuses, at run time and on a DesignSurface; behind it, its built-in
    /// zipped en-US dictionary is read with its word endings, the words of a text (args[0], or a sample)
    /// are walked as the checker walks them, the unknown and repeated ones are printed, a word is added
    /// to a user dictionary, and the text box editor corrects one.
    /// </summary>
    public static class SpellChecker
    {
        public static void Run(string[] args)
        {
            try
            {
                new C1.Win.LandeRoChecker.LandeRoChecker();
            }
            catch (LicenseException e)
            {
                Console.WriteLine("LandeRoChecker refused by the licence check: " + e.Message);
            }
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                try
                {
                    host.CreateComponent(typeof(C1.Win.LandeRoChecker.LandeRoChecker));
                }
                catch (Exception e)
                {
                    while (e.InnerException != null) e = e.InnerException;
                    Console.WriteLine("design-time LandeRoChecker refused by the licence check: " + e.GetType().Name);
                }
            }

            // the built-in dictionary, a zip of ".words" lists (a stem and its endings a line)
            string file = Path.Combine(Path.GetTempPath(), "spellchecker-example.dct");
            using (Stream s = typeof(C1.Win.LandeRoChecker.LandeRoChecker).Assembly.GetManifestResourceStream("C1Spell_en-US.dct"))
            using (FileStream f = File.Create(file))
                s.CopyTo(f);
            var dictionary = new UserDictionaryEntries();
            Console.WriteLine("dictionary: " + dictionary.Load(null, file, null) + ", " + dictionary.Count + " words");

            string text = args.Length > 0 ? args[0] : "The the children walked home and cheked the the window.";
            string prev = null;
            for (CharRange cr = CharRange.GetNextWord(text, 0, IgnoreOptions.None, prev); cr != null;
                 cr = CharRange.GetNextWord(text, cr.Start + cr.Text.Length, IgnoreOptions.None, prev))
            {
                if (cr.Duplicate)
                    Console.WriteLine("repeated word at " + cr.Start + ": " + cr.Text);
                else if (!dictionary.Contains(cr.Text))
                    Console.WriteLine("not in the dictionary at " + cr.Start + ": " + cr.Text);
                prev = cr.Text;
            }

            File.Delete(file);

            // the user dictionary holds what the user adds, a word a line; the built-in one stays as it is
            string userFile = Path.Combine(Path.GetTempPath(), "spellchecker-example-user.txt");
            var user = new UserDictionaryEntries();
            user.Add("cheked");
            user.Save(userFile);
            var reloaded = new UserDictionaryEntries();
            reloaded.Load(null, userFile, null);
            Console.WriteLine("after adding it and saving the user dictionary, cheked known: " + reloaded.Contains("cheked"));
            File.Delete(userFile);

            using (var box = new TextBox { Text = text })
            {
                ISpellCheckableEditor editor = new TextBoxBaseSpellWrapper(box);
                // the example's misspelling, where the text holds it
                int at = text.IndexOf("cheked", StringComparison.Ordinal);
                if (at >= 0)
                {
                    editor.Select(at, "cheked".Length);
                    editor.SelectedText = "checked";
                }
                Console.WriteLine("text box corrected: " + box.Text);
            }
        }
    }
}
