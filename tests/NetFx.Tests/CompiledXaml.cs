using System.Collections;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Text;

namespace NetFx.Tests
{
    // A WPF assembly's compiled XAML page (WPF does not run here): the page, as lower-case .baml in the assembly's
    // <name>.g.resources, its length-prefixed strings read as Latin-1 characters; null where the assembly holds none.
    static class CompiledXaml
    {
        public static string Page(Assembly assembly, string page)
        {
            var stream = assembly.GetManifestResourceStream(assembly.GetName().Name + ".g.resources");
            if (stream == null) return null;
            using (var reader = new ResourceReader(stream))
                foreach (DictionaryEntry e in reader)
                    if ((string)e.Key == page)
                    {
                        var m = new MemoryStream();
                        ((Stream)e.Value).CopyTo(m);
                        return Encoding.GetEncoding("ISO-8859-1").GetString(m.ToArray());
                    }
            return null;
        }
    }
}
