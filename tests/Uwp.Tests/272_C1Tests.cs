using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using C1.Xaml.SpellChecker;
using Xunit;

// The checker itself (LandeRoChecker) makes WinRT colours for its options and can't be made on Linux: the tests
// reach the two halves of its CheckText, the word set read from the zipped dictionary and the word parser.
public class SpellCheckerTests
{
    // A dictionary as the checker reads it: a zip whose *.words entries hold one stem a line, with its endings.
    static Stream Dictionary(params string[] lines)
    {
        var stream = new MemoryStream();
        using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
        using (var writer = new StreamWriter(zip.CreateEntry("test.words").Open(), new UTF8Encoding(false)))
        {
            foreach (var line in lines)
                writer.WriteLine(line);
        }
        stream.Position = 0;
        return stream;
    }

    // The main dictionary is read from its zip (through 403_Zip's C1ZipFile): stems take their listed endings; a
    // word listed capitalized is wrong in lower case, one listed in lower case is right capitalized.
    [Fact]
    public void DictionaryReadsItsZippedWordLists()
    {
        var entries = new DictionaryEntries(100);
        Assert.Equal(DictionaryState.Loaded, entries.Load(null, null, Dictionary("the", "walk ed ing", "Bill")));
        Assert.True(entries.Contains("walked"));
        Assert.True(entries.Contains("walking"));
        Assert.False(entries.Contains("walks"));
        Assert.True(entries.Contains("The"));
        Assert.True(entries.Contains("Bill"));
        Assert.False(entries.Contains("bill"));
    }

    // The parser hands CheckText the words of a text with their places; HTML tags and URLs are skipped when asked.
    [Fact]
    public void ParserFindsTheWordsOfAText()
    {
        const string text = "see <b>this</b> at http://x.org/a now";
        var words = new List<string>();
        int start = 0;
        CharRange range;
        string prev = null;
        while ((range = CharRange.GetNextWord(text, start, IgnoreOptions.HtmlTags | IgnoreOptions.Urls, prev)) != null)
        {
            words.Add(range.Text + "@" + range.Start);
            start = range.End;
            prev = range.Text;
        }
        Assert.Equal(new[] { "see@0", "this@7", "at@16", "http://x.org/a@19", "now@34" }, words);
    }
}
