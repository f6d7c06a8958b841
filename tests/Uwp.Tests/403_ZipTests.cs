using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using C1.Zip;
using Xunit;

namespace Uwp.Tests
{
    // 403_Zip's UWP target, the zip library of the UWP parts (226_C1C1Zip's StorageFile and StorageFolder members are
    // joined to its C1ZipEntryCollection; they need WinRT storage and are followed through the code). The stream
    // members run here.
    public class ZipUwpTests
    {
        static MemoryStream Data(string s) => new MemoryStream(Encoding.UTF8.GetBytes(s));

        static string Read(C1ZipEntry e)
        {
            using (var r = new StreamReader(e.OpenReader()))
                return r.ReadToEnd();
        }

        [Fact]
        public async Task StreamsAddedAsyncAreReadBack()
        {
            var text = string.Concat(Enumerable.Repeat("uwp zip ", 400));
            var date = new DateTime(2020, 6, 1, 8, 30, 0);
            var archive = new MemoryStream();
            var zip = new C1ZipFile(archive, true);
            await zip.Entries.AddAsync(Data(text), "Folder/a.txt", date);
            await zip.Entries.AddAsync(Data("second"), "b.txt");

            var read = new C1ZipFile(archive);
            Assert.Equal(new[] { "Folder/a.txt", "b.txt" }, read.Entries.Select(e => e.FileName));
            Assert.Equal(text, Read(read.Entries["folder/A.TXT"]));
            Assert.Equal(date, read.Entries[0].Date);
            Assert.Equal("second", Read(read.Entries["b.txt"]));
        }

        [Fact]
        public async Task AnEntryOfTheSameNameIsReplaced()
        {
            var archive = new MemoryStream();
            var zip = new C1ZipFile(archive, true);
            await zip.Entries.AddAsync(Data("old"), "c.txt");
            await zip.Entries.AddAsync(Data("new"), "C.TXT");

            var read = new C1ZipFile(archive);
            Assert.Equal("C.TXT", Assert.Single(read.Entries).FileName);
            Assert.Equal("new", Read(read.Entries[0]));
        }
    }
}
