// Written from its callers (C1Theme): merges XAML resource dictionaries, given as XML documents, into one. A later
// resource replaces an earlier one with the same key (x:Key, or the TargetType/DataType of an implicit one). The
// merged resources are written so that each comes after those it names with {StaticResource}, ordered with
// Primitives.GraphNode; a cycle among them, a document that is no ResourceDictionary and a resource without a key are
// reported in Errors.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using C1.WPF.Theming.Primitives;

namespace C1.WPF.Theming
{
	///<summary>Merges XAML resource dictionaries.</summary>
	public class MergeSession
	{
		internal static readonly XNamespace PresentationNs = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
		internal static readonly XNamespace XamlNs = "http://schemas.microsoft.com/winfx/2006/xaml";
		private const string MergedDictionariesName = "ResourceDictionary.MergedDictionaries";
		private static readonly Regex StaticResourceRef = new Regex(@"\{StaticResource\s+(?:ResourceKey\s*=\s*)?([^\s},]+)");

		private readonly List<string> _order = new List<string>();
		private readonly Dictionary<string, XElement> _resources = new Dictionary<string, XElement>();
		private readonly List<XElement> _mergedDictionaries = new List<XElement>();
		private readonly List<string> _errors = new List<string>();

		///<summary>Gets the errors met while merging.</summary>
		public List<string> Errors
		{
			get { return _errors; }
		}

		///<summary>Adds the resources of a resource dictionary; they replace those added before under the same key.</summary>
		///<param name="doc">The XAML of the resource dictionary.</param>
		///<param name="sourceName">The name of the document, used in the errors.</param>
		///<param name="assemblyName">The assembly of the document: a clr-namespace that names no assembly is taken from it;
		/// none when empty.</param>
		public void Add(XDocument doc, string sourceName, string assemblyName)
		{
			var root = doc.Root;
			if (root == null || root.Name != PresentationNs + "ResourceDictionary")
			{
				_errors.Add(string.Format("{0}: the document is not a ResourceDictionary", sourceName));
				return;
			}

			// the namespaces the root declares go with each resource; a clr-namespace gets the document's assembly
			var renames = new Dictionary<XNamespace, XNamespace>();
			var declarations = new List<XAttribute>();
			foreach (var a in root.Attributes().Where(a => a.IsNamespaceDeclaration))
			{
				var value = a.Value;
				if (value.StartsWith("clr-namespace:", StringComparison.Ordinal) && !value.Contains(";assembly=") && !string.IsNullOrEmpty(assemblyName))
				{
					value += ";assembly=" + assemblyName;
					renames[a.Value] = value;
				}
				declarations.Add(new XAttribute(a.Name, value));
			}

			foreach (var child in root.Elements())
			{
				if (child.Name.LocalName == MergedDictionariesName)
				{
					foreach (var dict in child.Elements())
						_mergedDictionaries.Add(Copy(dict, declarations, renames));
					continue;
				}
				// the key of the copy, so a type is named with its assembly
				var copy = Copy(child, declarations, renames);
				var key = KeyOf(copy);
				if (key == null)
				{
					_errors.Add(string.Format("{0}: a {1} has no key", sourceName, child.Name.LocalName));
					continue;
				}
				if (!_resources.ContainsKey(key))
					_order.Add(key);
				_resources[key] = copy;
			}
		}

		///<summary>Gets the merged resource dictionary.</summary>
		public XDocument MergedDocument
		{
			get
			{
				var root = new XElement(PresentationNs + "ResourceDictionary",
					new XAttribute("xmlns", PresentationNs.NamespaceName),
					new XAttribute(XNamespace.Xmlns + "x", XamlNs.NamespaceName));
				if (_mergedDictionaries.Count > 0)
					root.Add(new XElement(PresentationNs + MergedDictionariesName, _mergedDictionaries.Select(e => new XElement(e))));
				foreach (var key in OrderedKeys())
					root.Add(new XElement(_resources[key]));
				return new XDocument(root);
			}
		}

		// the keys in the order they were first added, each after the keyed resources it refers to
		private IEnumerable<string> OrderedKeys()
		{
			var nodes = _order.ToDictionary(k => k, k => new GraphNode<string>(k));
			foreach (var key in _order)
			{
				var refs = StaticResourceRef.Matches(_resources[key].ToString()).Cast<Match>().Select(m => "x:" + m.Groups[1].Value)
					.Concat(_resources[key].Descendants(PresentationNs + "StaticResource").Select(e => "x:" + (string)e.Attribute("ResourceKey")));
				foreach (var r in refs.Distinct())
				{
					GraphNode<string> target;
					if (r != key && nodes.TryGetValue(r, out target))
						nodes[key].Neighbors.Add(target);
				}
			}
			try
			{
				foreach (var node in nodes.Values)
					node.Paint();
			}
			catch (Exception)
			{
				_errors.Add("The resources refer to each other in a cycle; they are written in the order they were added");
				return _order;
			}
			var queue = new Queue<GraphNode<string>>();
			foreach (var key in _order)
				if (!queue.Contains(nodes[key]))
					nodes[key].AddInOrder(queue);
			return queue.Select(n => n.Value);
		}

		private static XElement Copy(XElement source, List<XAttribute> declarations, Dictionary<XNamespace, XNamespace> renames)
		{
			var copy = new XElement(source);
			foreach (var e in copy.DescendantsAndSelf())
			{
				XNamespace to;
				if (renames.TryGetValue(e.Name.Namespace, out to))
					e.Name = to + e.Name.LocalName;
				foreach (var a in e.Attributes().Where(a => !a.IsNamespaceDeclaration && renames.ContainsKey(a.Name.Namespace)).ToList())
				{
					a.Remove();
					e.Add(new XAttribute(renames[a.Name.Namespace] + a.Name.LocalName, a.Value));
				}
			}
			foreach (var d in declarations)
				if (copy.Attribute(d.Name) == null)
					copy.Add(new XAttribute(d));
			return copy;
		}

		// x:Key, else an implicit style's or template's TargetType, else a data template's DataType
		private static string KeyOf(XElement e)
		{
			var key = (string)e.Attribute(XamlNs + "Key");
			if (key != null)
				return "x:" + key;
			var type = (string)e.Attribute("TargetType") ?? (string)e.Attribute("DataType");
			if (type == null)
				return null;
			var m = Regex.Match(type, @"^\{x:Type\s+(?:TypeName\s*=\s*)?([^\s}]+)\s*\}$");
			if (m.Success)
				type = m.Groups[1].Value;
			var colon = type.IndexOf(':');
			var ns = colon < 0 ? e.GetDefaultNamespace() : e.GetNamespaceOfPrefix(type.Substring(0, colon));
			return "type:" + (ns == null ? "" : ns.NamespaceName) + "|" + type.Substring(colon + 1);
		}
	}

	///<summary>The merge session of the themes.</summary>
	public class ThemingSession : MergeSession
	{
	}
}
