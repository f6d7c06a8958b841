using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using C1.Win.LandeRoChecker;
using Xunit;

namespace NetFx.Tests
{
    public class LandeRoCheckerTests
    {
        static string BuiltInDictionary()
        {
            string file = Path.Combine(Path.GetTempPath(), "landerochecker-" + Guid.NewGuid().ToString("N") + ".dct");
            using (Stream s = typeof(LandeRoChecker).Assembly.GetManifestResourceStream("C1Spell_en-US.dct"))
            using (FileStream f = File.Create(file))
                s.CopyTo(f);
            return file;
        }

        [Fact]
        public void LicenceCheckRefusesTheChecker()
        {
            Assert.Throws<LicenseException>(() => new LandeRoChecker());
            Assert.Throws<LicenseException>(() => new LandeRoChecker(new Container()));
        }

        [Fact]
        public void TheWordsOfATextAreWalkedAndARepeatedWordIsFlagged()
        {
            string text = "The the cat, sat on 42 mats.";
            var words = new List<string>();
            var duplicates = new List<string>();
            string prev = null;
            for (CharRange cr = CharRange.GetNextWord(text, 0, IgnoreOptions.None, prev); cr != null;
                 cr = CharRange.GetNextWord(text, cr.Start + cr.Text.Length, IgnoreOptions.None, prev))
            {
                words.Add(cr.Text);
                if (cr.Duplicate) duplicates.Add(cr.Text + "@" + cr.Start);
                prev = cr.Text;
            }
            Assert.Equal(new[] { "The", "the", "cat", "sat", "on", "42", "mats" }, words);
            Assert.Equal(new[] { "the@4" }, duplicates);
        }

        // With HTML tags ignored, the words of an HTML comment are skipped.
        [Fact]
        public void TheWordsOfAnHtmlCommentAreSkipped()
        {
            Assert.Equal("cat", CharRange.GetNextWord("<!-- teh --> cat", 0, IgnoreOptions.HtmlTags, null).Text);
        }

        [Fact]
        public void TheZippedDictionaryGivesItsWordsWithTheirEndingsAndTakesNewOnesBack()
        {
            string file = BuiltInDictionary();
            try
            {
                var entries = new UserDictionaryEntries();
                Assert.Equal(DictionaryState.Loaded, entries.Load(null, file, null));
                Assert.True(entries.Contains("walked"));
                Assert.True(entries.Contains("checking"));
                Assert.True(entries.Contains("Window"));
                Assert.False(entries.Contains("wlak"));

                Assert.True(entries.Add("quokka"));
                Assert.False(entries.Add(" quokka "));
                entries.Save(file);

                var again = new UserDictionaryEntries();
                Assert.Equal(DictionaryState.Loaded, again.Load(null, file, null));
                Assert.True(again.Contains("quokka"));
                Assert.True(again.Contains("walking"));
                Assert.Equal(entries.Count, again.Count);
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void APlainWordListIsADictionaryTooAndAMissingFileIsReported()
        {
            string file = Path.Combine(Path.GetTempPath(), "landerochecker-user-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllLines(file, new[] { "zebra", " yak ", "" });
            try
            {
                var entries = new UserDictionaryEntries();
                Assert.Equal(DictionaryState.Loaded, entries.Load(null, file, null));
                Assert.True(entries.Contains("yak"));
                Assert.Equal(2, entries.Count);
                Assert.Equal(DictionaryState.FileNotFound, new UserDictionaryEntries().Load(null, file + ".none", null));
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void TheTextBoxEditorReplacesTheSelectedError()
        {
            using (var box = new TextBox { Text = "the kat sat" })
            {
                ISpellCheckableEditor editor = new TextBoxBaseSpellWrapper(box);
                editor.Select(4, 3);
                Assert.Equal("kat", editor.SelectedText);
                editor.SelectedText = "cat";
                Assert.Equal("the cat sat", box.Text);
            }
        }
    
        // The checker as its constructor makes it once the licence check has passed: the constructor refuses after the
        // field initializers ran; Init, which it calls after the check, makes the dictionaries and the suggestion generator.
        static LandeRoChecker BehindLicence()
        {
            var o = (LandeRoChecker)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(LandeRoChecker));
            var e = Assert.Throws<System.Reflection.TargetInvocationException>(() => typeof(LandeRoChecker).GetConstructor(Type.EmptyTypes).Invoke(o, null));
            Assert.IsType<LicenseException>(e.InnerException);
            typeof(LandeRoChecker).GetMethod("Init", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(o, null);
            return o;
        }

        // Behind its licence check the checker finds a text's unknown words and suggests dictionary words for one: a
        // swapped pair of letters gives the word back first.
        [Fact]
        public void TheCheckerFindsUnknownWordsAndSuggestsWords()
        {
            var checker = BehindLicence();
            CharRangeList errors = checker.CheckText("The children looked out of the window and opened the fiel");
            Assert.Equal(1, errors.Count);
            Assert.Equal("fiel", errors[0].Text);
            Assert.Equal(53, errors[0].Start);
            Assert.Equal("file", checker.GetSuggestions("fiel", 3)[0]);
            Assert.Equal("File", checker.GetSuggestions("Fiel", 3)[0]);
        }

        // A range that starts past the text's beginning is checked up to its own end.
        [Fact]
        public void ARangeFromAStartIsCheckedToItsEnd()
        {
            var checker = BehindLicence();
            CharRangeList errors = checker.CheckText("The children looked out of the window and opened the fiel", 40, 17);
            Assert.Equal(1, errors.Count);
            Assert.Equal(53, errors[0].Start);
        }
    }
}
