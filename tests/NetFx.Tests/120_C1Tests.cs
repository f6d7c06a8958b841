using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using C1.Win.LandeRo;
using C1.Win.LandeRo.LandeRoBase;
using Xunit;

namespace NetFx.Tests
{
    public class LandeRoTests
    {
        static readonly string Dictionary = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "C1SP_AE.dct");

        static Speller OpenSpeller(params string[] userDictionaries)
        {
            var speller = new Speller { MainDictionaryPath = Dictionary, DictionaryPaths = userDictionaries };
            Assert.Equal(ErrorTypeEnum.NoErrors, speller.OpenMainDictionary());
            return speller;
        }

        [Fact]
        public void LicenceCheckRefusesTheComponent()
        {
            Assert.Throws<LicenseException>(() => new LandeRo());
        }

        [Fact]
        public void SpellerFindsWordsOfTheMainDictionaryAndSuggestsForAMisspelling()
        {
            var speller = OpenSpeller();
            try
            {
                Assert.Equal(2, speller.DictionaryVersion);
                Assert.True(speller.CheckSpelling("galaxy", null, false));
                Assert.True(speller.CheckSpelling("Abandon", null, false));
                Assert.True(speller.CheckSpelling("gymnast", null, false));
                var suggestions = new StringCollection();
                Assert.False(speller.CheckSpelling("galxy", suggestions, true));
                Assert.Contains("galaxy", suggestions.Cast<string>());
                Assert.False(speller.CheckSpelling("Dinosuar", suggestions, true));
                Assert.Contains("Dinosaur", suggestions.Cast<string>());

                Assert.True(speller.CheckSpelling("children", null, false));
                Assert.False(speller.CheckSpelling("multithreaded", null, false));
                speller.CommonWordCache = CommonWordCacheEnum.EnglishCommonCache;
                Assert.True(speller.CheckSpelling("multithreaded", null, false));
            }
            finally { speller.CloseDictionaries(); }
        }

        [Fact]
        public void TheMadeDictionaryReadsWordsWithAndWithoutCapitalsAndTehEndsWithSuggestions()
        {
            var speller = OpenSpeller();
            var suggestions = new StringCollection();
            bool known = true;
            var check = new Thread(() => known = speller.CheckSpelling("teh", suggestions, true)) { IsBackground = true };
            try
            {
                foreach (string word in new[] { "Boston", "bubbling", "rabbi", "xylophone", "yield", "window" })
                    Assert.True(speller.CheckSpelling(word, null, false), word);
                check.Start();
                bool ended = check.Join(TimeSpan.FromSeconds(30));
                if (!ended) check.Abort();
                Assert.True(ended, "checking 'teh' never ended");
                Assert.False(known);
                Assert.Contains("the", suggestions.Cast<string>());
            }
            finally { speller.CloseDictionaries(); }
        }

        [Fact]
        public void IgnoreOptionsAcceptNumbersCapitalsAndMixedCase()
        {
            var speller = OpenSpeller();
            try
            {
                Assert.True(speller.CheckSpelling("12345", null, false));
                Assert.False(speller.CheckSpelling("abc123", null, false));
                Assert.False(speller.CheckSpelling("XQZW", null, false));
                Assert.False(speller.CheckSpelling("QwXrTy", null, false));
                speller.IgnoreNumeric = speller.IgnoreAllCaps = speller.IgnoreMixedCase = true;
                Assert.True(speller.CheckSpelling("abc123", null, false));
                Assert.True(speller.CheckSpelling("XQZW", null, false));
                Assert.True(speller.CheckSpelling("QwXrTy", null, false));
            }
            finally { speller.CloseDictionaries(); }
        }

        [Fact]
        public void AWordAddedToTheUserDictionaryIsKnownAndKeptInItsFile()
        {
            string user = Path.Combine(Path.GetTempPath(), "landero-user-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(user, "");
            try
            {
                var speller = OpenSpeller(user);
                Assert.False(speller.IsKnownWord("quokka"));
                Assert.True(speller.AddToUserDictionary(0, "quokka"));
                Assert.True(speller.IsKnownWord("quokka"));
                speller.CloseDictionaries();

                Assert.Contains("quokka", File.ReadAllText(user));
                speller = OpenSpeller(user);
                Assert.True(speller.IsKnownWord("Quokka"));
                speller.CloseDictionaries();
            }
            finally { File.Delete(user); }
        }

        [Fact]
        public void AMissingOrWrongMainDictionaryIsReported()
        {
            var speller = new Speller { MainDictionaryPath = Path.Combine(Path.GetTempPath(), "no-such-dictionary.dct") };
            Assert.Equal(ErrorTypeEnum.CanNotOpenMainDict, speller.OpenMainDictionary());
            speller = new Speller { MainDictionaryPath = "no-such-dictionary.dct" };
            Assert.Equal(ErrorTypeEnum.CanNotFindMainDict, speller.OpenMainDictionary());

            string old = Path.Combine(Path.GetTempPath(), "landero-v1-" + Guid.NewGuid().ToString("N") + ".dct");
            byte[] bytes = File.ReadAllBytes(Dictionary);
            bytes[128] = 1;
            File.WriteAllBytes(old, bytes);
            try
            {
                speller = new Speller { MainDictionaryPath = old };
                Assert.Equal(ErrorTypeEnum.WrongDictVersion, speller.OpenMainDictionary());
                speller.CloseDictionaries();
            }
            finally { File.Delete(old); }
        }

        [Fact]
        public void TextHelpersWalkTheWordsAndReplaceOnlyWholeWordsSkippingTags()
        {
            char[] separators = { ' ', ',', '.', '<', '>' };
            string text = "  cat, dog.";
            int tag;
            int start = FileNameFormatter.FindWordStart(text, 0, separators, null, out tag);
            Assert.Equal(2, start);
            Assert.Equal(5, FileNameFormatter.FindWordEnd(text, start, separators, null, tag));

            Assert.Equal("dog and cats, dog", FileNameFormatter.ReplaceWords(separators, "cat and cats, Cat", 0, "cat", "dog", null, false, false, false));
            Assert.Equal("<b>cat</b> x", FileNameFormatter.ReplaceWordsSkipHtml(separators, "<b>cat</b> b", 0, "b", "x", null, false, false, false));
            Assert.Equal("Hello", FileNameFormatter.MatchCase("hello", "World"));
            Assert.Equal("HELLO", FileNameFormatter.MatchCase("hello", "WORLD"));
        }

        // A right-click on the first letter of a word gives the word under it.
        [Fact]
        public void TheWordAtItsFirstLetterIsFound()
        {
            int first, length;
            Assert.Equal("dog", FileNameFormatter.GetWordAt("cat dog", 4, new[] { ' ' }, out first, out length));
            Assert.Equal(4, first);
        }

        // The dialog settings come back from the text their converter wrote.
        [Fact]
        public void DialogSettingsSurviveTheirOwnText()
        {
            var converter = TypeDescriptor.GetConverter(typeof(DialogProperty));
            var settings = new DialogProperty { Title = "Check", Location = new System.Drawing.Point(10, 20) };
            var back = (DialogProperty)converter.ConvertFromString(converter.ConvertToString(settings));
            Assert.Equal(new System.Drawing.Point(10, 20), back.Location);
            Assert.Equal(settings.Font.Size, back.Font.Size);
            Assert.Equal("Check", back.Title);
        }
    }
}
