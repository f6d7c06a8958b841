using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using C1.Zip;
using Xunit;

namespace NetFx.Tests
{
    public class ZipTests : IDisposable
    {
        readonly string _dir = Path.Combine(Path.GetTempPath(), "ziptests-" + Guid.NewGuid().ToString("N"));
        readonly string _zip;

        public ZipTests()
        {
            Directory.CreateDirectory(_dir);
            _zip = Path.Combine(_dir, "test.zip");
        }

        public void Dispose() => Directory.Delete(_dir, true);

        static MemoryStream Data(string s) => new MemoryStream(Encoding.UTF8.GetBytes(s));

        static string Read(C1ZipEntry e)
        {
            using (var r = new StreamReader(e.OpenReader()))
                return r.ReadToEnd();
        }

        string WriteFile(string name, string text)
        {
            var path = Path.Combine(_dir, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public async Task EntriesRoundTripThroughTheArchive()
        {
            var text = string.Concat(Enumerable.Repeat("compress me ", 500));
            var date = new DateTime(2021, 3, 5, 14, 37, 9);
            var zip = new C1ZipFile();
            zip.Create(_zip);
            zip.Entries.Add(Data(text), "docs/a.txt", date);
            zip.Entries.Add(WriteFile("b.txt", "from a file"));
            await zip.Entries.AddAsync(Data("async"), "c.txt");
            using (var w = new StreamWriter(zip.Entries.OpenWriter("d.txt", false)))
                w.Write("written");
            zip.Entries.Add(Data("replaced"), "C.TXT");      // same name: replaces c.txt
            zip.Entries.Remove("b.txt");
            zip.Entries["d.txt"].Comment = "note";

            var read = new C1ZipFile();
            read.Open(_zip);
            Assert.Equal(new[] { "docs/a.txt", "d.txt", "C.TXT" }, read.Entries.Select(e => e.FileName));
            var a = read.Entries["DOCS/A.TXT"];
            Assert.Equal(text, Read(a));
            Assert.True(a.CheckCRC32());
            Assert.Equal(text.Length, a.SizeUncompressed);
            Assert.True(a.SizeCompressed < a.SizeUncompressed);
            Assert.Equal(new DateTime(2021, 3, 5, 14, 37, 8), a.Date);
            Assert.Equal("replaced", Read(read.Entries["c.txt"]));
            Assert.Equal("written", Read(read.Entries["d.txt"]));
            Assert.Equal("note", read.Entries["d.txt"].Comment);
            Assert.False(read.Entries.Contains("b.txt"));

            var dest = Path.Combine(_dir, "out.txt");
            await read.Entries.ExtractAsync("d.txt", dest);
            Assert.Equal("written", File.ReadAllText(dest));
        }

        [Fact]
        public void PasswordProtectsTheEntriesWrittenWithIt()
        {
            var zip = new C1ZipFile();
            zip.Create(_zip);
            zip.Entries.Add(Data("open"), "open.txt");
            zip.Password = "secret";
            zip.Entries.Add(Data("hidden one"), "s1.txt");
            zip.Entries.Add(Data("hidden two"), "s2.txt");

            var read = new C1ZipFile();
            read.Open(_zip);
            Assert.False(read.Entries["open.txt"].IsEncrypted);
            Assert.True(read.Entries["s1.txt"].IsEncrypted);
            Assert.True(read.Entries["open.txt"].CheckPassword());
            Assert.Equal("open", Read(read.Entries["open.txt"]));

            read.Password = "secret";
            Assert.True(read.Entries["s1.txt"].CheckPassword());
            Assert.Equal("hidden two", Read(read.Entries["s2.txt"]));
            Assert.True(read.Entries["s2.txt"].CheckCRC32());

            // the check byte of a wrong password matches once in 256 times: one of two entries must refuse it
            read.Password = "wrong";
            var refused = read.Entries.Where(e => e.IsEncrypted && !e.CheckPassword()).ToList();
            Assert.NotEmpty(refused);
            Assert.Throws<ZipFileException>(() => refused[0].OpenReader());
        }

        [Fact]
        public void FoldersRoundTripAndStayInsideTheDestination()
        {
            WriteFile("src/top.txt", "top");
            WriteFile("src/sub/deep.txt", "deep");
            Directory.CreateDirectory(Path.Combine(_dir, "src", "empty"));
            var zip = new C1ZipFile();
            zip.Create(_zip);
            zip.Entries.AddFolder(Path.Combine(_dir, "src"));
            Assert.Equal(new[] { "empty/", "sub/deep.txt", "top.txt" }, zip.Entries.Select(e => e.FileName).OrderBy(n => n, StringComparer.Ordinal));

            var outDir = Path.Combine(_dir, "out");
            zip.Entries.ExtractFolder(outDir);
            Assert.Equal("deep", File.ReadAllText(Path.Combine(outDir, "sub", "deep.txt")));
            Assert.True(Directory.Exists(Path.Combine(outDir, "empty")));

            zip.Entries.Add(Data("evil"), "../evil.txt");
            Assert.Throws<IOException>(() => zip.Entries.ExtractFolder(outDir));
            Assert.False(File.Exists(Path.Combine(_dir, "evil.txt")));
        }

        // an archive after other data (a self-extractor's stub): an entry added to it is read back with the old one
        [Fact]
        public void EntryAddedToAnArchiveAfterOtherDataIsReadBack()
        {
            var zip = new C1ZipFile();
            zip.Create(_zip);
            zip.Entries.Add(Data("first"), "a.txt");
            var stubbed = Path.Combine(_dir, "stubbed.zip");
            File.WriteAllBytes(stubbed, Encoding.ASCII.GetBytes(new string('x', 100)).Concat(File.ReadAllBytes(_zip)).ToArray());

            var open = new C1ZipFile();
            open.Open(stubbed);
            open.Entries.Add(Data("second"), "b.txt");

            var read = new C1ZipFile();
            read.Open(stubbed);
            Assert.Equal(new[] { "a.txt", "b.txt" }, read.Entries.Select(e => e.FileName));
            Assert.Equal("first", Read(read.Entries["a.txt"]));
            Assert.Equal("second", Read(read.Entries["b.txt"]));
        }

        // a stored entry whose local extra field ends in zero padding shorter than a block header, as zipalign leaves it
        [Fact]
        public void EntryWithPaddingAfterItsExtraFieldIsRead()
        {
            byte[] name = Encoding.ASCII.GetBytes("a.txt"), data = Encoding.ASCII.GetBytes("aligned");
            byte[] extra = { 0x55, 0x54, 5, 0, 1, 0, 0, 0, 0, 0, 0, 0 };   // a 5-byte timestamp block, 3 bytes of padding
            uint crc = 0xFFFFFFFF;
            foreach (byte x in data)
            {
                crc ^= x;
                for (int k = 0; k < 8; k++)
                    crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
            }
            crc = ~crc;
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write(0x04034b50); w.Write((short)10); w.Write((short)0); w.Write((short)0); w.Write((short)0); w.Write((short)0x21);
            w.Write(crc); w.Write(data.Length); w.Write(data.Length); w.Write((short)name.Length); w.Write((short)extra.Length);
            w.Write(name); w.Write(extra); w.Write(data);
            int cd = (int)ms.Position;
            w.Write(0x02014b50); w.Write((short)10); w.Write((short)10); w.Write((short)0); w.Write((short)0); w.Write((short)0); w.Write((short)0x21);
            w.Write(crc); w.Write(data.Length); w.Write(data.Length); w.Write((short)name.Length); w.Write((short)0); w.Write((short)0);
            w.Write((short)0); w.Write((short)0); w.Write(0); w.Write(0);
            w.Write(name);
            int cdSize = (int)ms.Position - cd;
            w.Write(0x06054b50); w.Write((short)0); w.Write((short)0); w.Write((short)1); w.Write((short)1); w.Write(cdSize); w.Write(cd); w.Write((short)0);
            File.WriteAllBytes(_zip, ms.ToArray());

            var read = new C1ZipFile();
            read.Open(_zip);
            Assert.Equal("aligned", Read(read.Entries["a.txt"]));
            Assert.True(read.Entries["a.txt"].CheckCRC32());
        }

        [Fact]
        public void BadArgumentsAndFilesAreRefused()
        {
            var zip = new C1ZipFile();
            zip.Create(_zip);
            zip.Entries.Add(Data("x"), "x.txt");
            Assert.Throws<FileNotFoundException>(() => zip.Entries.Add(Path.Combine(_dir, "missing.txt")));
            Assert.Throws<ArgumentException>(() => zip.Entries.Add(_zip));
            Assert.Throws<ArgumentException>(() => zip.Entries.Extract("x.txt", _zip));
            Assert.Throws<IndexOutOfRangeException>(() => zip.Entries.Extract("nope.txt", Path.Combine(_dir, "n.txt")));
            Assert.Throws<ZipFileException>(() => new C1ZipFile().Open(WriteFile("plain.txt", "not a zip file")));
        }

        [Fact]
        public void FileOpenedAfterAStreamIsReadFromTheFile()
        {
            var onDisk = new C1ZipFile();
            onDisk.Create(_zip);
            onDisk.Entries.Add(Data("from the file"), "b.txt");

            var zip = new C1ZipFile(new MemoryStream(), true);
            zip.Entries.Add(Data("from the stream, a longer text"), "a.txt");
            zip.Open(_zip);
            Assert.Equal("from the file", Read(zip.Entries["b.txt"]));
        }
    }
}
