using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.MellaTro;
using C1.Win.LandeRoChecker;
using Xunit;

namespace NetFx.Tests
{
    public class MellaTroTests
    {
        // the words a parser hands the spell checker, asked for as LandeRoChecker.CheckText asks for them
        static List<string> Words(BaseCustomParser parser, string text)
        {
            var words = new List<string>();
            for (CharRange cr = parser.GetNextWord(text, 0, IgnoreOptions.Default, null); cr != null;
                 cr = parser.GetNextWord(text, cr.Start + cr.Text.Length, IgnoreOptions.Default, cr.Text))
                words.Add(cr.Text + "@" + cr.Start);
            return words;
        }

        [Fact]
        public void LicenceRefusesTheExtensionsSpellChecker()
        {
            var lic = new LicenseWrapper();
            Assert.True(lic.IsTrialExpired);
            Assert.False(lic.ShowNag);
            Assert.Throws<LicenseException>(() => new VSSpellChecker());
        }

        [Fact]
        public void CSharpParserHandsOnlyCommentsAndStringsToTheChecker()
        {
            string code = "int speling = 1; // a misspeled coment\nstring s = \"helo wrld\";";
            var parser = new CsCodeParser(null) { CheckComments = true, CheckStrings = true };
            var words = Words(parser, code);
            Assert.Contains("misspeled@22", words);
            Assert.Contains("coment@32", words);
            Assert.Contains("helo@51", words);
            Assert.Contains("wrld@56", words);
            Assert.DoesNotContain(words, w => w.StartsWith("speling") || w.StartsWith("int"));

            var stringsOnly = new CsCodeParser(null) { CheckComments = false, CheckStrings = true };
            Assert.Equal(new[] { "helo@51", "wrld@56" }, Words(stringsOnly, code));
        }

        [Fact]
        public void AMisspeltWordIsPlacedAtItsLineAndColumn()
        {
            string text = "first line\r\nsecond\nthe wrod";
            var positions = new CachedAbsPosConverter(text, false);
            LineColPosition at = positions.Convert(text.IndexOf("wrod"));
            Assert.Equal(2, at.Line);
            Assert.Equal(4, at.Column);
            Assert.Equal(1, positions.Convert(text.IndexOf("second")).Line);
            Assert.Equal(-1, positions.Convert(text.Length).Line);
        }

        [Fact]
        public void AnAborterStopsTheParser()
        {
            var parser = new CsCodeParser(() => true) { CheckComments = true };
            Assert.Empty(Words(parser, "// some words"));
        }

        [Fact]
        public void WordsMatchingAWildcardAreNotChecked()
        {
            var parser = new PlainTextParser(null) { Wildcards = new[] { "*.dll", "x??" } };
            Assert.Null(parser.FilterWord("System.dll"));
            Assert.Null(parser.FilterWord("xyz"));
            Assert.Equal("xylophone", parser.FilterWord("xylophone"));
            var e = Assert.Throws<C1.MellaTro.Wildcards.WildcardFormatException>(() => C1.MellaTro.Wildcards.Validator.Validate("abc", "a(b"));
            Assert.Contains("Right bracket is not found", e.Message);
        }

        [Fact]
        public void OptionsSurviveTheirPersistedForm()
        {
            var options = new Options(null);
            options.MaxSuggestions = 7;
            options.IgnoreOptions = IgnoreOptions.UpperCase | IgnoreOptions.Numbers;
            options.UserDictionary = "mine.dct";
            var copy = (Options)((ICloneable)options).Clone();
            Assert.True(Options.Equals(options, copy, false));
            Assert.Equal(7, copy.MaxSuggestions);
            Assert.Equal(FileCategory.CsCode, copy.GetCategory("Program.cs"));
            Assert.False(Options.Equals(Options.Default, copy, true));
        }
    }
}
