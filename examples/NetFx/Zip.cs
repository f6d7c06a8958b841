using System;
using System.IO;
using System.Text;
using C1.Zip;

namespace Examples
{
    /// <summary>
    /// 403_Zip: creates a zip file in a temp folder with two entries, one of them encrypted with a
    /// password, opens it again and reads the entries back (with the right and a wrong password).
    /// </summary>
    public static class Zip
    {
        public static void Run(string[] args)
        {
            var dir = Path.Combine(Path.GetTempPath(), "zip-example-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                var path = Path.Combine(dir, "sample.zip");
                var zip = new C1ZipFile();
                zip.Create(path);
                zip.Entries.Add(new MemoryStream(Encoding.UTF8.GetBytes(new string('a', 1000) + " plain text")), "docs/readme.txt");
                zip.Password = "secret";
                using (var w = new StreamWriter(zip.Entries.OpenWriter("secret.txt", true)))
                    w.Write("the password protects this line");
                Console.WriteLine("created " + Path.GetFileName(path) + ", " + new FileInfo(path).Length + " bytes");

                var read = new C1ZipFile();
                read.Open(path);
                foreach (C1ZipEntry e in read.Entries)
                    Console.WriteLine("  {0}: {1} -> {2} bytes, encrypted={3}", e.FileName, e.SizeUncompressed, e.SizeCompressed, e.IsEncrypted);
                Console.WriteLine("readme.txt ends with: " + ReadText(read.Entries["docs/readme.txt"]).Substring(1000));
                read.Password = "wrong";
                Console.WriteLine("wrong password accepted: " + read.Entries["secret.txt"].CheckPassword());
                read.Password = "secret";
                var secret = read.Entries["secret.txt"];
                Console.WriteLine("secret.txt: " + ReadText(secret) + " (crc ok: " + secret.CheckCRC32() + ")");
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        static string ReadText(C1ZipEntry entry)
        {
            using (var r = new StreamReader(entry.OpenReader()))
                return r.ReadToEnd();
        }
    }
}
