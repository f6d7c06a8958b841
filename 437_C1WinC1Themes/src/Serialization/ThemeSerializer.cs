// Written for this build from its callers (C1Theme.Save/Load, C1Theme.Template, ThemeItem.CreateTypedInstance):
// the serializer of a theme. The theme is the root element (named "C1Theme", with the theme's Name and the
// Version that wrote it as attributes); its items are elements named after their classes, which the default
// type table registers by class name. References are paths of items within the theme. The template is the
// tree of the properties that C1ThemeController reads when it applies a theme to the standard controls.
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

namespace C1.Win.C1Themes.Serialization
{
	/// <summary>
	/// Reads and writes themes.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ThemeSerializer : Serializer
	{
		const string a_Version = "Version";

		static TypeInfoTable s_DefaultTypeInfoTable;

		C1Theme m_Theme;
		C1ThemeVersion m_Version;

		/// <summary>
		/// Gets the table of the theme's types: every class of this library that can be serialized, under
		/// its class name.
		/// </summary>
		public static TypeInfoTable DefaultTypeInfoTable
		{
			get
			{
				if (s_DefaultTypeInfoTable == null)
				{
					TypeInfoTable table = new TypeInfoTable();
					foreach (Type t in typeof(ThemeSerializer).Assembly.GetTypes())
					{
						if (!t.IsAbstract && !t.ContainsGenericParameters && typeof(ISerializable).IsAssignableFrom(t)
							&& t.GetConstructor(Type.EmptyTypes) != null)
						{
							table.Register(t, t.Name, null);
						}
					}
					s_DefaultTypeInfoTable = table;
				}
				return s_DefaultTypeInfoTable;
			}
		}

		/// <inheritdoc/>
		public override TypeInfoTable TypeInfoTable
		{
			get { return DefaultTypeInfoTable; }
		}

		/// <summary>
		/// Reads the theme in the stream into the specified theme, replacing its contents.
		/// </summary>
		public void Read(C1Theme theme, Stream stream)
		{
			m_Theme = theme;
			Read((ISerializable)theme, stream);
		}

		/// <summary>
		/// Writes the theme into the stream as the root element of the specified name.
		/// </summary>
		public void Write(string rootName, C1Theme theme, Stream stream, C1ThemeVersion version)
		{
			m_Theme = theme;
			m_Version = version;
			Write(rootName, (ISerializable)theme, stream);
		}

		/// <inheritdoc/>
		protected override void ReadRoot(ISerializable obj, XmlReader reader)
		{
			string version = reader.GetAttribute(a_Version);
			if (m_Theme != null)
			{
				m_Theme.OriginalThemeVersion = C1ThemeVersion.Parse(version, false, C1Theme.v_current);
			}
		}

		/// <inheritdoc/>
		protected override void WriteRootAttributes(ISerializable obj, XmlWriter writer)
		{
			if (m_Version != null)
			{
				writer.WriteAttributeString(a_Version, m_Version.ToString());
			}
		}

		/// <inheritdoc/>
		protected override void WriteBody(ISerializable obj)
		{
			ThemeItem ti = obj as ThemeItem;
			if (ti != null)
			{
				ti.PreWriteHidden(this);
			}
			base.WriteBody(obj);
		}

		/// <inheritdoc/>
		protected override object GetReferenceValue(string refPath)
		{
			return m_Theme == null ? null : m_Theme.Children.GetItemByPath(refPath);
		}

		/// <inheritdoc/>
		protected override string GetReferencePath(object refValue)
		{
			ThemeItem ti = refValue as ThemeItem;
			return ti == null ? null : ti.FullName;
		}

		// the properties C1ThemeController reads, under "WinForms": path and kind
		// (C: color, F: font, I: image, L: image layout, B: bool, N: int)
		static readonly string[] s_WinFormsProps =
		{
			@"Containers\BackColor:C", @"Containers\ForeColor:C", @"Containers\Font:F",
			@"Containers\BackgroundImage:I", @"Containers\BackgroundImageLayout:L",
			@"Editors\BackColor:C", @"Editors\ForeColor:C", @"Editors\Font:F",
			@"Buttons\Button\*", @"Buttons\RadioButton\*", @"Buttons\CheckBox\*",
			@"Labels\BackColor:C", @"Labels\ForeColor:C", @"Labels\Font:F",
			@"Labels\LinkLabel\ActiveLinkColor:C", @"Labels\LinkLabel\DisabledLinkColor:C",
			@"Labels\LinkLabel\LinkColor:C", @"Labels\LinkLabel\VisitedLinkColor:C",
			@"ListView\BackColor:C", @"ListView\ForeColor:C", @"ListView\Font:F",
			@"ListView\BackgroundImage:I", @"ListView\BackgroundImageTiled:B",
			@"TreeView\BackColor:C", @"TreeView\ForeColor:C", @"TreeView\Font:F", @"TreeView\LineColor:C",
			@"Misc\TrackBarBackColor:C", @"Misc\SplitterBackColor:C",
			@"PropertyGrid\BackColor:C", @"PropertyGrid\CategoryForeColor:C", @"PropertyGrid\LineColor:C",
			@"PropertyGrid\View\BackColor:C", @"PropertyGrid\View\ForeColor:C",
			@"PropertyGrid\Commands\BackColor:C", @"PropertyGrid\Commands\ForeColor:C",
			@"PropertyGrid\Commands\ActiveLinkColor:C", @"PropertyGrid\Commands\DisabledLinkColor:C",
			@"PropertyGrid\Commands\LinkColor:C", @"PropertyGrid\Help\BackColor:C", @"PropertyGrid\Help\ForeColor:C",
			@"ToolStrip\BackColor:C", @"ToolStrip\BackgroundImage:I", @"ToolStrip\BackgroundImageLayout:L",
		};

		// the properties of each kind of button
		static readonly string[] s_ButtonProps =
		{
			"UseVisualStyleBackColor:B", "BackColor:C", "ForeColor:C", "Font:F", "BackgroundImage:I",
			"BackgroundImageLayout:L", @"FlatAppearance\BorderColor:C", @"FlatAppearance\BorderSize:N",
			@"FlatAppearance\CheckedBackColor:C", @"FlatAppearance\MouseDownBackColor:C", @"FlatAppearance\MouseOverBackColor:C",
		};

		/// <summary>
		/// Creates the template of a new theme: the tree of the properties the theme controller applies,
		/// all of them empty.
		/// </summary>
		public static C1Theme CreateTemplate()
		{
			C1Theme theme = new C1Theme();
			ThemeItem winForms = new ThemeItem("WinForms");
			theme.Children.AddInt(winForms);
			foreach (string spec in s_WinFormsProps)
			{
				if (spec.EndsWith("*"))
				{
					foreach (string buttonSpec in s_ButtonProps)
					{
						AddProp(winForms, spec.Substring(0, spec.Length - 1) + buttonSpec);
					}
				}
				else
				{
					AddProp(winForms, spec);
				}
			}
			return theme;
		}

		// adds the property a "path:kind" string describes, with the groups on its path
		static void AddProp(ThemeItem root, string spec)
		{
			int n = spec.LastIndexOf(':');
			string[] names = spec.Substring(0, n).Split('\\');
			ThemeItem parent = root;
			for (int i = 0; i < names.Length - 1; i++)
			{
				ThemeItem group = parent.Children[names[i]];
				if (group == null)
				{
					group = new ThemeItem(names[i]);
					parent.Children.AddInt(group);
				}
				parent = group;
			}
			ThemePropBase prop;
			switch (spec[n + 1])
			{
				case 'C': prop = new ColorProp(); break;
				case 'F': prop = new FontProp(); break;
				case 'I': prop = new ImageProp(); break;
				case 'L': prop = new EnumProp<ImageLayout>(); break;
				case 'B': prop = new BoolProp(); break;
				default: prop = new IntProp(); break;
			}
			prop.Name = names[names.Length - 1];
			parent.Children.AddInt(prop);
		}
	}
}
