using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Windows.Forms;
using C1.Win.LandeRo;
using C1.Win.LandeRo.LandeRoBase;

namespace Examples
{
    /// <summary>
    /// 120_C1 (with 119_Win): the LandeRo spell checker. The component runs its licence check first, and
    /// with no licence it refuses, at run time and on a DesignSurface; behind it, its Speller opens the main dictionary C1SP_AE.dct, walks
    /// the words of a text (args[0], or a sample) as the component does, prints each misspelling with
    /// its suggestions, and adds a word to a user dictionary.
    /// </summary>
    public static class LandeRo
    {
        public static void Run(string[] args)
        {
            try
            {
                new C1.Win.LandeRo.LandeRo().CheckString("teh text");
            }
            catch (LicenseException e)
            {
                Console.WriteLine("LandeRo refused by the licence check: " + e.Message);
            }

            // design time: the designer host creates the component (and its LandeRoDesigner)
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                try
                {
                    var spell = (C1.Win.LandeRo.LandeRo)host.CreateComponent(typeof(C1.Win.LandeRo.LandeRo));
                    Console.WriteLine("designer: " + host.GetDesigner(spell).GetType().Name);
                }
                catch (Exception e)
                {
                    while (e.InnerException != null) e = e.InnerException;
                    Console.WriteLine("design-time LandeRo refused by the licence check: " + e.GetType().Name);
                }
            }

            string user = Path.Combine(Path.GetTempPath(), "landero-example-user.txt");
            File.WriteAllText(user, "");
            var speller = new Speller
            {
                MainDictionaryPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "C1SP_AE.dct"),
                DictionaryPaths = new[] { user },
                CommonWordCache = CommonWordCacheEnum.EnglishCommonCache, // as the component sets it
            };
            Console.WriteLine("main dictionary: " + speller.OpenMainDictionary() + ", version " + speller.DictionaryVersion);

            string text = args.Length > 0 ? args[0] : "The children saw a galxy through the window, and a quokka waved at the gymnast.";
            char[] separators = { ' ', ',', '.', ':', ';', '?', '!', '"', '\n', '\r', '\t' };
            int pos = 0, tag;
            var suggestions = new StringCollection();
            while (pos >= 0 && pos < text.Length && (pos = FileNameFormatter.FindWordStart(text, pos, separators, null, out tag)) >= 0)
            {
                int end = FileNameFormatter.FindWordEnd(text, pos, separators, null, tag);
                string word = text.Substring(pos, end - pos);
                if (!speller.CheckSpelling(word, suggestions, true))
                {
                    var list = new string[suggestions.Count];
                    suggestions.CopyTo(list, 0);
                    Console.WriteLine("misspelled: " + word + " -> " + string.Join(", ", list));
                }
                pos = end;
            }

            speller.AddToUserDictionary(0, "quokka");
            Console.WriteLine("after adding to the user dictionary, quokka known: " + speller.IsKnownWord("quokka"));
            speller.CloseDictionaries();
            File.Delete(user);
        }
    }
}
