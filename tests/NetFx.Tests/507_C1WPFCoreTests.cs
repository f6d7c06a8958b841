using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Reflection.Metadata;
using System.Reflection.Metadata.Ecma335;
using System.Reflection.PortableExecutable;
using System.Text.RegularExpressions;
using System.Windows;
using System.Xml.Linq;
using C1.WPF.Core;
using Xunit;

namespace NetFx.Tests
{
    // C1.WPF.Core on Mono: Mono has WindowsBase but no PresentationCore or PresentationFramework, so creating any
    // control fails with FileNotFoundException (PresentationFramework). These tests reach what runs without them.
    public class C1WPFCoreTests
    {
        [Fact]
        public void LicenceCheckThatTheControlsCallRefusesWithoutALicence()
        {
            // C1Button, C1ItemsControl, C1ScrollViewer... call LicenseHelper.Validate(type, this) in their
            // constructors; here it is called as they call it, without the nag dialog (a WPF window).
            var helper = typeof(PointArrayTypeConverter).Assembly.GetType("C1.Util.Licensing.LicenseHelper");
            var validate = helper.GetMethod("Validate", BindingFlags.Static | BindingFlags.NonPublic, null,
                new[] { typeof(Type), typeof(object), typeof(bool) }, null);
            var e = Assert.Throws<TargetInvocationException>(() => validate.Invoke(null, new object[] { typeof(PointArrayTypeConverter), new object(), false }));
            Assert.IsType<LicenseException>(e.InnerException);
        }

        [Fact]
        public void PointArrayConverterReadsXamlPointListsAndSkipsBadPairs()
        {
            var converter = new PointArrayTypeConverter();
            Assert.True(converter.CanConvertFrom(typeof(string)));
            Assert.Equal(new[] { new Point(1, 2), new Point(3.5, -4) }, (Point[])converter.ConvertFrom(null, null, "1,2 x,1 3.5,-4"));
            Assert.Empty((Point[])converter.ConvertFrom(null, null, null));
            Assert.Throws<NotSupportedException>(() => converter.ConvertFrom(null, null, 5));
        }

        // C1Button.AccentStyle falls back to the style keyed {ComponentResourceKey C1Button,
        // AccentStyle} in pack://application:,,,/C1.WPF.Core;component/themes/C1Button.xaml, that is the compiled page
        // themes/c1button.baml in C1.WPF.Core.g.resources (WPF does not run here: the built resources are read, their
        // length-prefixed strings as Latin-1 characters).
        [Fact]
        public void AccentStyleIsCompiledWhereTheButtonLoadsIt()
        {
            string baml = CompiledXaml.Page(typeof(PointArrayTypeConverter).Assembly, "themes/c1button.baml");
            Assert.True(baml != null, "themes/c1button.baml is not in C1.WPF.Core.g.resources");
            Assert.Contains("\u000BAccentStyle", baml);
            Assert.Contains("\u000Elocal:C1Button", baml);   // the key's TypeInTargetAssembly
        }
    }

    // every class of the built C1.WPF assemblies that keys its default style by its own type has a
    // style in its assembly's Themes/generic.xaml whose template names each part its code (or its bases' code) looks
    // up. So does the style a class takes from its nearest keyed base when it looks up parts of its
    // own (the toolbar's tab control, its help and collapse buttons), and names looked up from a list count (the
    // toolbar button's images). WPF does not run here: the classes and their parts are read from the built assemblies'
    // metadata and IL, the styles from the XAML that each assembly compiles.
    public class WpfDefaultStylesTests
    {
        [Fact]
        public void EveryControlsDefaultTemplateHasThePartsItsCodeLooksUp()
        {
            var bin = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'));
            var root = bin;
            while (!File.Exists(Path.Combine(root.FullName, "All.slnx"))) root = root.Parent;
            var config = bin.Parent.Name;
            var scan = new StyleScan();
            var xaml = new Dictionary<string, XDocument>();
            foreach (Match p in Regex.Matches(File.ReadAllText(Path.Combine(root.FullName, "All.slnx")), "Path=\"([^\"]+\\.csproj)\""))
            {
                var csproj = Path.Combine(root.FullName, p.Groups[1].Value);
                var name = Regex.Match(File.ReadAllText(csproj), "<AssemblyName>(C1\\.WPF\\.[^<]+)<").Groups[1].Value;
                if (name == "" || !File.ReadAllText(csproj).Contains("<UseWPF>true")) continue;
                var dir = Path.GetDirectoryName(csproj);
                var dll = Path.Combine(dir, "bin", config, "net48", name + ".dll");
                if (!File.Exists(dll)) continue;
                scan.Read(dll);
                var generic = Path.Combine(dir, "Themes", "generic.xaml");
                if (File.Exists(generic)) xaml[name] = XDocument.Load(generic);
            }
            Assert.True(scan.Classes.Values.Select(c => c.Asm).Distinct().Count() >= 20, "the C1.WPF assemblies are not built");

            // resources by key: component resource keys by their id, types by name; styles by their target type
            var keyed = new Dictionary<string, XElement>();
            var styles = new Dictionary<string, XElement>();
            foreach (var doc in xaml)
                foreach (var e in doc.Value.Descendants())
                {
                    var key = Key(e, (string)e.Attribute(X + "Key"));
                    if (key != null) keyed[key] = e;
                    if (e.Name.LocalName == "Style" && (key == null || key.StartsWith("type:")))
                        {
                        var target = (string)e.Attribute("TargetType");
                        styles[doc.Key + "|" + (key ?? Key(e, target.StartsWith("{") ? target : "{x:Type " + target + "}"))] = e;
                    }
                }
            var faults = new List<string>();
            // a class that keys no style of its own but looks up parts of its own takes the style of the nearest base
            // that keys one: that style's template must hold its parts too
            foreach (var c in scan.Classes.Values.Where(c => !c.Abstract && (c.OwnKey || c.Parts.Count > 0)))
            {
                var k = c;
                while (k != null && !k.OwnKey) k = k.Base != null && scan.Classes.TryGetValue(k.Base, out k) ? k : null;
                if (k == null) continue;
                XElement style;
                if (!styles.TryGetValue(k.Asm + "|type:" + k.Name, out style)) { faults.Add(c.Name + ": no style"); continue; }
                var template = Template(style, keyed, styles, k.Asm);
                var names = new HashSet<string>(template == null ? Enumerable.Empty<string>() : template.Descendants()
                    .SelectMany(e => new[] { (string)e.Attribute(X + "Name"), (string)e.Attribute("Name"), (string)e.Attribute(X + "Key") }).Where(n => n != null));
                for (var b = c; b != null; b = b.Base != null && scan.Classes.TryGetValue(b.Base, out b) ? b : null)
                    foreach (var part in b.Parts)
                        if (!names.Contains(part.Key)) faults.Add(c.Name + ": no part " + part.Key);
            }
            Assert.True(faults.Count == 0, string.Join("\n", faults.Distinct()));
        }

        static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        // "{x:Type p:T}" as "type:" and T's full name (p mapped by its clr-namespace); a component resource key by its id
        static string Key(XElement e, string key)
        {
            if (key == null) return null;
            var id = Regex.Match(key, @"ComponentResourceKey.*ResourceId=(\w+)");
            if (id.Success) return "id:" + id.Groups[1].Value;
            var type = Regex.Match(key, @"^\{x:Type (\w+):(\w+)\}$");
            if (!type.Success) return key;
            var ns = Regex.Match(e.GetNamespaceOfPrefix(type.Groups[1].Value).NamespaceName, @"clr-namespace:([\w.]+)").Groups[1].Value;
            return "type:" + ns + "." + type.Groups[2].Value;
        }

        // the control template a style sets (inline, by a resource key, or through the style it is based on)
        static XElement Template(XElement style, Dictionary<string, XElement> keyed, Dictionary<string, XElement> styles, string asm)
        {
            var setter = style.Elements().FirstOrDefault(s => s.Name.LocalName == "Setter" && (string)s.Attribute("Property") == "Template");
            if (setter != null)
            {
                var inline = setter.Descendants().FirstOrDefault(e => e.Name.LocalName == "ControlTemplate");
                if (inline != null) return inline;
                XElement t;
                return keyed.TryGetValue(Key(setter, Regex.Match((string)setter.Attribute("Value"), @"^\{(?:Static|Dynamic)Resource (.*)\}$").Groups[1].Value), out t) ? t : null;
            }
            var basedOn = (string)style.Attribute("BasedOn");
            XElement b;
            return basedOn != null && styles.TryGetValue(asm + "|" + Key(style, Regex.Match(basedOn, @"^\{StaticResource (.*)\}$").Groups[1].Value), out b) ? Template(b, keyed, styles, asm) : null;
        }
    }

    // Reads a built assembly's metadata and IL (no type is loaded): its classes, their bases, whether a class keys its
    // default style by its own type (DefaultStyleKey = typeof(T), or DefaultStyleKeyProperty.OverrideMetadata(typeof(T),
    // new FrameworkPropertyMetadata(typeof(T)))), and the template parts its code looks up (GetTemplateChild("name"),
    // cast or typed; [TemplatePart(Name, Type)]).
    sealed class StyleScan
    {
        public class Cls { public string Name, Base, Asm; public bool Abstract, OwnKey, Public; public List<KeyValuePair<string, string>> Parts = new List<KeyValuePair<string, string>>(); }
        public readonly Dictionary<string, Cls> Classes = new Dictionary<string, Cls>();
        public readonly List<Cls> All = new List<Cls>();
        static readonly Dictionary<short, OpCode> Ops = typeof(OpCodes).GetFields().Select(f => (OpCode)f.GetValue(null)).ToDictionary(o => o.Value);

        public void Read(string path)
        {
            using (var pe = new PEReader(File.OpenRead(path)))
            {
                var r = pe.GetMetadataReader();
                var asm = r.GetString(r.GetAssemblyDefinition().Name);
                foreach (var h in r.TypeDefinitions)
                {
                    var t = r.GetTypeDefinition(h);
                    var c = new Cls { Name = TypeName(r, h), Base = t.BaseType.IsNil ? null : TypeName(r, t.BaseType), Asm = asm, Abstract = (t.Attributes & TypeAttributes.Abstract) != 0, Public = (t.Attributes & TypeAttributes.VisibilityMask) == TypeAttributes.Public || (t.Attributes & TypeAttributes.VisibilityMask) == TypeAttributes.NestedPublic };
                    foreach (var ah in t.GetCustomAttributes())
                    {
                        var a = r.GetCustomAttribute(ah);
                        var ctor = a.Constructor.Kind == HandleKind.MemberReference ? r.GetMemberReference((MemberReferenceHandle)a.Constructor).Parent : r.GetMethodDefinition((MethodDefinitionHandle)a.Constructor).GetDeclaringType();
                        if (!TypeName(r, ctor).EndsWith("TemplatePartAttribute")) continue;
                        var v = a.DecodeValue(new AttrTypes());
                        var args = v.NamedArguments.ToDictionary(n => n.Name, n => n.Value as string);
                        string name, type;
                        if (!args.TryGetValue("Name", out name) && v.FixedArguments.Length > 0) name = v.FixedArguments[0].Value as string;
                        if (!args.TryGetValue("Type", out type) && v.FixedArguments.Length > 1) type = v.FixedArguments[1].Value as string;
                        if (name != null) Add(c, name, type == null ? "System.Windows.FrameworkElement" : type.Split(',')[0]);
                    }
                    foreach (var mh in t.GetMethods())
                    {
                        var m = r.GetMethodDefinition(mh);
                        if (m.RelativeVirtualAddress != 0) ReadIL(r, pe.GetMethodBody(m.RelativeVirtualAddress).GetILBytes(), c);
                    }
                    Classes[c.Name] = c; All.Add(c);
                }
            }
        }

        static void Add(Cls c, string name, string type)
        {
            var i = c.Parts.FindIndex(p => p.Key == name);
            if (i < 0) c.Parts.Add(new KeyValuePair<string, string>(name, type));
            else if (c.Parts[i].Value == "System.Windows.DependencyObject") c.Parts[i] = new KeyValuePair<string, string>(name, type);
        }

        void ReadIL(MetadataReader r, byte[] il, Cls c)
        {
            string str = null, token = null; bool keyProperty = false;
            var pending = new List<string>(); var listed = new List<string>();   // names stored in a string array, looked up in a loop
            for (int i = 0; i < il.Length;)
            {
                short v = il[i] == 0xFE ? (short)(0xFE00 | il[i + 1]) : il[i];
                var op = Ops[v]; i += op.Size;
                int operand = op.OperandType == OperandType.InlineNone ? 0 : i + 4 <= il.Length ? BitConverter.ToInt32(il, i) : 0;
                i += Size(op.OperandType, il, i);
                foreach (var part in pending)
                {   // what GetTemplateChild("name") returns is cast to
                    Add(c, part, op == OpCodes.Castclass || op == OpCodes.Isinst || op == OpCodes.Unbox_Any ? TypeName(r, MetadataTokens.EntityHandle(operand)) : "System.Windows.DependencyObject");
                }
                pending.Clear();
                if (op == OpCodes.Stelem_Ref && str != null) { listed.Add(str); str = null; }
                else if (op == OpCodes.Ldstr) str = r.GetUserString(MetadataTokens.UserStringHandle(operand & 0xFFFFFF));
                else if (op == OpCodes.Ldtoken) token = TypeName(r, MetadataTokens.EntityHandle(operand));
                else if (op == OpCodes.Ldsfld) keyProperty |= MemberName(r, MetadataTokens.EntityHandle(operand)) == "DefaultStyleKeyProperty";
                else if (op == OpCodes.Call || op == OpCodes.Callvirt || op == OpCodes.Newobj)
                {
                    var h = MetadataTokens.EntityHandle(operand);
                    var name = MemberName(r, h);
                    if (name == "set_DefaultStyleKey" || name == "OverrideMetadata" && keyProperty) { c.OwnKey |= token == c.Name; keyProperty = false; }
                    else if (name == "GetTemplateChild" && (str != null || listed.Count > 0))
                    {
                        var arg = h.Kind == HandleKind.MethodSpecification ? GenericArg(r, (MethodSpecificationHandle)h) : null;
                        foreach (var part in str != null ? new[] { str } : listed.ToArray())
                            if (arg != null) Add(c, part, arg); else pending.Add(part);
                    }
                    if (name != "GetTypeFromHandle") str = null;
                }
            }
        }

        static int Size(OperandType t, byte[] il, int i)
        {
            switch (t)
            {
                case OperandType.InlineNone: return 0;
                case OperandType.ShortInlineBrTarget: case OperandType.ShortInlineI: case OperandType.ShortInlineVar: return 1;
                case OperandType.InlineVar: return 2;
                case OperandType.InlineI8: case OperandType.InlineR: return 8;
                case OperandType.InlineSwitch: return 4 + 4 * BitConverter.ToInt32(il, i);
                default: return 4;
            }
        }

        static string MemberName(MetadataReader r, EntityHandle h)
        {
            switch (h.Kind)
            {
                case HandleKind.MethodDefinition: return r.GetString(r.GetMethodDefinition((MethodDefinitionHandle)h).Name);
                case HandleKind.MemberReference: return r.GetString(r.GetMemberReference((MemberReferenceHandle)h).Name);
                case HandleKind.FieldDefinition: return r.GetString(r.GetFieldDefinition((FieldDefinitionHandle)h).Name);
                case HandleKind.MethodSpecification: return MemberName(r, r.GetMethodSpecification((MethodSpecificationHandle)h).Method);
                default: return null;
            }
        }

        static string GenericArg(MetadataReader r, MethodSpecificationHandle h)
        {
            var b = r.GetBlobReader(r.GetMethodSpecification(h).Signature);
            b.ReadByte(); b.ReadCompressedInteger();
            return TypeSig(r, ref b);
        }

        static string TypeSig(MetadataReader r, ref BlobReader b)
        {
            var k = b.ReadByte();
            if (k == 0x12 || k == 0x11) return TypeName(r, b.ReadTypeHandle());
            if (k == 0x15) { b.ReadByte(); return TypeName(r, b.ReadTypeHandle()); }
            return null;
        }

        public static string TypeName(MetadataReader r, EntityHandle h)
        {
            switch (h.Kind)
            {
                case HandleKind.TypeDefinition:
                    var d = r.GetTypeDefinition((TypeDefinitionHandle)h);
                    var outer = d.GetDeclaringType();
                    return (outer.IsNil ? Ns(r.GetString(d.Namespace)) : TypeName(r, outer) + "+") + r.GetString(d.Name);
                case HandleKind.TypeReference:
                    var t = r.GetTypeReference((TypeReferenceHandle)h);
                    return (t.ResolutionScope.Kind == HandleKind.TypeReference ? TypeName(r, (EntityHandle)t.ResolutionScope) + "+" : Ns(r.GetString(t.Namespace))) + r.GetString(t.Name);
                case HandleKind.TypeSpecification:
                    var b = r.GetBlobReader(r.GetTypeSpecification((TypeSpecificationHandle)h).Signature);
                    return TypeSig(r, ref b);
                default: return null;
            }
        }

        static string Ns(string ns) => ns.Length == 0 ? "" : ns + ".";

        class AttrTypes : ICustomAttributeTypeProvider<string>
        {
            public string GetPrimitiveType(PrimitiveTypeCode t) => t.ToString();
            public string GetSystemType() => "System.Type";
            public string GetSZArrayType(string e) => e + "[]";
            public string GetTypeFromDefinition(MetadataReader r, TypeDefinitionHandle h, byte k) => TypeName(r, h);
            public string GetTypeFromReference(MetadataReader r, TypeReferenceHandle h, byte k) => TypeName(r, h);
            public string GetTypeFromSerializedName(string n) => n;
            public PrimitiveTypeCode GetUnderlyingEnumType(string t) => PrimitiveTypeCode.Int32;
            public bool IsSystemType(string t) => t == "System.Type";
        }
    }
}
