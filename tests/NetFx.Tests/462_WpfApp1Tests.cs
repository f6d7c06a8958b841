using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection.Metadata;
using System.Reflection.Metadata.Ecma335;
using System.Reflection.PortableExecutable;
using System.Resources;
using System.Text.RegularExpressions;
using WpfApp1;
using Xunit;

namespace NetFx.Tests
{
    // The program's view model (its window and FlexGrids do not run on Mono): each Search fills its list anew.
    public class WpfApp1Tests
    {
        [Fact]
        public void SearchReplacesTheRecordsAndTheTimeIsAnnounced()
        {
            var vm = new ViewModel();
            vm.search1();
            vm.search1();
            Assert.Equal(100000, vm.binding_itemssource1.Count);
            Assert.Equal("100000", vm.binding_itemssource1[99999].fields10);
            Assert.Empty(vm.binding_itemssource2);

            string changed = null;
            ((INotifyPropertyChanged)vm).PropertyChanged += (s, e) => changed = e.PropertyName;
            vm.binding_time2 = "00:00:01";
            Assert.Equal("binding_time2", changed);
        }

        // the WPF programs keep App.xaml and their windows under src/, and App.xaml's StartupUri
        // ("MainWindow.xaml") resolves from the application's root. Each program's exe is read (WPF does not run here):
        // every XAML address its code holds (the StartupUri, each InitializeComponent's "/NAME;component/...") names a
        // BAML in the exe's NAME.g.resources.
        [Fact]
        public void EachProgramsXamlIsCompiledWhereItsAddressesLook()
        {
            var bin = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'));
            var root = bin;
            while (!File.Exists(Path.Combine(root.FullName, "All.slnx"))) root = root.Parent;
            var faults = new List<string>();
            foreach (var part in new[] { "279_WpfAppflexgridfocus", "369_202205FlexGridStudy", "462_WpfApp1", "531_ClearSortFlexgridNET6",
                "326_WPFAppDockingVB", "211_WpfApp2", "215_FlexGridSutdy200211004", "425_PropertyGridStudy20211011", "567_UI" })
            {
                var name = Regex.Match(File.ReadAllText(Path.Combine(root.FullName, part, part + ".csproj")), "<AssemblyName>([^<]+)<").Groups[1].Value;
                using (var pe = new PEReader(File.OpenRead(Path.Combine(root.FullName, part, "bin", bin.Parent.Name, "net48", name + ".exe"))))
                {
                    var r = pe.GetMetadataReader();
                    var bamls = new HashSet<string>();
                    foreach (var h in r.ManifestResources)
                    {
                        var m = r.GetManifestResource(h);
                        if (r.GetString(m.Name) != name + ".g.resources") continue;
                        var block = pe.GetSectionData(pe.PEHeaders.CorHeader.ResourcesDirectory.RelativeVirtualAddress + (int)m.Offset).GetReader();
                        using (var resources = new ResourceReader(new MemoryStream(block.ReadBytes(block.ReadInt32()))))
                            for (var e = resources.GetEnumerator(); e.MoveNext();) bamls.Add((string)e.Key);
                    }
                    var addresses = 0;
                    for (var h = default(UserStringHandle); !(h = r.GetNextHandle(h)).IsNil;)
                    {
                        var address = r.GetUserString(h);
                        if (!address.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase)) continue;
                        addresses++;
                        var path = Regex.Replace(address, "^/" + Regex.Escape(name) + ";component/", "", RegexOptions.IgnoreCase);
                        if (!bamls.Contains(path.Substring(0, path.Length - 5).ToLowerInvariant() + ".baml"))
                            faults.Add(name + ": " + address + " (holds " + string.Join(", ", bamls) + ")");
                    }
                    if (addresses < 2) faults.Add(name + ": not its start-up window and window addresses");
                }
            }
            Assert.True(faults.Count == 0, string.Join("\n", faults));
        }
    }
}
