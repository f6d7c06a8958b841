using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection.Emit;
using System.Reflection.Metadata;
using System.Reflection.Metadata.Ecma335;
using System.Reflection.PortableExecutable;
using C1.Silverlight;
using Xunit;

namespace NetFx.Tests
{
    // C1.Silverlight: the character converter that reads a char property from XAML text.
    public class C1SilverlightTests
    {
        [Fact]
        public void CharConverterKeepsTheFirstCharacterAndWritesItBack()
        {
            var conv = new CharConverter();
            Assert.True(conv.CanConvertFrom(typeof(string)));
            var c = conv.ConvertFrom(null, CultureInfo.InvariantCulture, "xyz");
            Assert.Equal('x', c);
            Assert.Equal("x", conv.ConvertTo(null, CultureInfo.InvariantCulture, c, typeof(string)));
        }

        [Fact]
        public void CharConverterGivesNullForEmptyTextAndNonStringTargets()
        {
            var conv = new CharConverter();
            Assert.Null(conv.ConvertFrom(null, CultureInfo.InvariantCulture, ""));
            Assert.Null(conv.ConvertTo(null, CultureInfo.InvariantCulture, 'x', typeof(int)));
        }
    }

    // The Silverlight controls' default styles, built as WPF: WPF finds a control's style in its assembly's compiled
    // Themes/generic.xaml (themes/generic.baml in <assembly>.g.resources) when the assembly's ThemeInfo says so. Mono
    // has no WPF, so the assemblies are read as metadata: each control whose constructor sets DefaultStyleKey to its
    // own type has its type and each part that its code and its base classes' code look up (GetTemplateChild with a
    // literal name) in the compiled theme.
    public class C1SilverlightDefaultStyleTests
    {
        [Fact]
        public void EveryControlHasADefaultStyleWithItsParts()
        {
            foreach (var name in new[] { "C1.Silverlight.Olap", "C1.Silverlight.Tile", "C1.Silverlight.Imaging", "C1.Silverlight.Maps" })
            {
                var baml = Baml(name);
                var controls = Controls(name).ToList();
                Assert.NotEmpty(controls);
                foreach (var control in controls)
                {
                    Assert.True(baml.Contains((char)control.Key.Length + control.Key), control.Key + ": no style");
                    foreach (var part in control.Value)
                        Assert.True(baml.Contains((char)part.Length + part), control.Key + ": no part " + part);
                }
            }
        }

        static string Dll(string name) => Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, name + ".dll");

        // The compiled theme, its length-prefixed strings read as Latin-1 characters; and the ThemeInfo it needs.
        static string Baml(string name)
        {
            using (var pe = new PEReader(File.OpenRead(Dll(name))))
            {
                var md = pe.GetMetadataReader();
                Assert.Contains(md.GetAssemblyDefinition().GetCustomAttributes(), a => Name(md, md.GetCustomAttribute(a).Constructor, true) == "ThemeInfoAttribute");
            }
            return CompiledXaml.Page(System.Reflection.Assembly.Load(name), "themes/generic.baml") ?? "";
        }

        // A member's name (or, for a type's, its declaring type's) from a call's or attribute's token.
        static string Name(MetadataReader md, EntityHandle h, bool type = false)
        {
            if (h.Kind == HandleKind.MethodSpecification) return Name(md, md.GetMethodSpecification((MethodSpecificationHandle)h).Method, type);
            if (h.Kind == HandleKind.MethodDefinition)
            {
                var m = md.GetMethodDefinition((MethodDefinitionHandle)h);
                return md.GetString(type ? md.GetTypeDefinition(m.GetDeclaringType()).Name : m.Name);
            }
            if (h.Kind != HandleKind.MemberReference) return null;
            var r = md.GetMemberReference((MemberReferenceHandle)h);
            return !type ? md.GetString(r.Name) : r.Parent.Kind == HandleKind.TypeReference ? md.GetString(md.GetTypeReference((TypeReferenceHandle)r.Parent).Name) : null;
        }

        static readonly Dictionary<short, OpCode> OpCodesByValue = typeof(OpCodes).GetFields()
            .Select(f => (OpCode)f.GetValue(null)).ToDictionary(o => o.Value);

        // A method's instructions: each opcode with its 4-byte token (0 when it has none).
        static IEnumerable<KeyValuePair<OpCode, int>> Instructions(byte[] il)
        {
            for (int i = 0; i < il.Length;)
            {
                var op = OpCodesByValue[il[i] == 0xFE ? unchecked((short)(0xFE00 | il[i + 1])) : il[i]];
                i += op.Size;
                var t = op.OperandType;
                int size = t == OperandType.InlineNone ? 0 : t == OperandType.InlineVar ? 2
                    : t == OperandType.ShortInlineBrTarget || t == OperandType.ShortInlineI || t == OperandType.ShortInlineVar ? 1
                    : t == OperandType.InlineI8 || t == OperandType.InlineR ? 8
                    : t == OperandType.InlineSwitch ? 4 + 4 * System.BitConverter.ToInt32(il, i) : 4;
                yield return new KeyValuePair<OpCode, int>(op, size == 4 ? System.BitConverter.ToInt32(il, i) : 0);
                i += size;
            }
        }

        // The assembly's controls that set DefaultStyleKey to their own type, by full name, with the names their code
        // and their base classes' code (followed into the assemblies beside this one) pass to GetTemplateChild.
        static IEnumerable<KeyValuePair<string, List<string>>> Controls(string name)
        {
            using (var pe = new PEReader(File.OpenRead(Dll(name))))
            {
                var md = pe.GetMetadataReader();
                foreach (var h in md.TypeDefinitions)
                {
                    var type = md.GetTypeDefinition(h);
                    if (!type.GetMethods().Select(m => md.GetMethodDefinition(m)).Any(m => md.GetString(m.Name) == ".ctor" && m.RelativeVirtualAddress != 0
                        && Instructions(pe.GetMethodBody(m.RelativeVirtualAddress).GetILBytes()).ToList() is var il
                        && il.Any(i => i.Key == OpCodes.Ldtoken && MetadataTokens.EntityHandle(i.Value) == (EntityHandle)h)
                        && il.Any(i => (i.Key == OpCodes.Call || i.Key == OpCodes.Callvirt) && Name(md, MetadataTokens.EntityHandle(i.Value)) == "set_DefaultStyleKey")))
                        continue;
                    yield return new KeyValuePair<string, List<string>>(md.GetString(type.Namespace) + "." + md.GetString(type.Name), Parts(name, md.GetString(type.Namespace), md.GetString(type.Name)).ToList());
                }
            }
        }

        static IEnumerable<string> Parts(string assembly, string ns, string typeName)
        {
            while (File.Exists(Dll(assembly)))
                using (var pe = new PEReader(File.OpenRead(Dll(assembly))))
                {
                    var md = pe.GetMetadataReader();
                    var type = md.TypeDefinitions.Select(t => md.GetTypeDefinition(t)).FirstOrDefault(t => md.GetString(t.Name) == typeName && md.GetString(t.Namespace) == ns);
                    if (type.Name.IsNil) yield break;
                    foreach (var m in type.GetMethods().Select(m => md.GetMethodDefinition(m)).Where(m => m.RelativeVirtualAddress != 0))
                    {
                        string part = null;
                        foreach (var i in Instructions(pe.GetMethodBody(m.RelativeVirtualAddress).GetILBytes()))
                            if (i.Key == OpCodes.Ldstr) part = md.GetUserString(MetadataTokens.UserStringHandle(i.Value & 0xFFFFFF));
                            else if (i.Key == OpCodes.Call || i.Key == OpCodes.Callvirt)
                            {
                                if (part != null && Name(md, MetadataTokens.EntityHandle(i.Value)) == "GetTemplateChild") yield return part;
                                part = null;
                            }
                    }
                    if (type.BaseType.Kind == HandleKind.TypeDefinition)
                    {
                        var b = md.GetTypeDefinition((TypeDefinitionHandle)type.BaseType);
                        ns = md.GetString(b.Namespace); typeName = md.GetString(b.Name);
                    }
                    else if (type.BaseType.Kind == HandleKind.TypeReference)
                    {
                        var b = md.GetTypeReference((TypeReferenceHandle)type.BaseType);
                        ns = md.GetString(b.Namespace); typeName = md.GetString(b.Name);
                        assembly = md.GetString(md.GetAssemblyReference((AssemblyReferenceHandle)b.ResolutionScope).Name);
                    }
                    else yield break;
                }
        }
    }
}
