/*
 * Converts XHTML fragments between a preview form and a publish form, in which configured custom
 * elements live in the CM namespace under CMPrefix, and builds DTD fragments for those elements.
 * Load reads element and attribute definitions from a configuration XML, extends the block and
 * inline name lists, and prepares a shared scratch XmlDocument that the text conversions need.
 * Text passes through FormatNamespace, then anchor or link preprocessing, then FormatAllChildren,
 * which asks FormatXmlNode, element by element, whether to keep, replace or delete it. Style and
 * link elements are rewritten so linked stylesheets are inlined with prefixed selectors on publish
 * and restored on preview. RegisterElement and RemoveMarkedElements add and drop definitions met
 * while a document is edited.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

internal class CustomizationSettings
{
    #region Внутренние классы и перечисления

    /// <summary>
    /// Block and Container both count as block-level in the name lists and CSS display rules; only
    /// Container gets %Block; content in the DTD.
    /// </summary>
    internal enum CustomizationScope
    {
        Block = 0,
        Inline = 1,
        Container = 2
    }

    /// <summary>
    /// Publish moves custom elements into the CM namespace and inlines linked stylesheets; Preview
    /// undoes both.
    /// </summary>
    internal enum ConversionMode
    {
        Preview = 0,
        Publish = 1
    }

    /// <summary>
    /// Attributes maps an attribute name to a List&lt;string&gt; of allowed values, and an empty
    /// list becomes CDATA in the DTD; IsNew marks definitions added by RegisterElement so
    /// RemoveMarkedElements can drop them.
    /// </summary>
    internal class CustomElementDef
    {
        public string Name;
        public CustomizationScope Kind;
        public Hashtable Attributes;
        public bool IsNew;

        public CustomElementDef(string name, CustomizationScope block)
        {
            Name = name;
            Kind = block;
            Attributes = new Hashtable();
        }
    }
    #endregion

    #region Конструкторы

    /// <summary>
    /// The block and inline name lists stay null until Load runs, so RegisterElement and
    /// RemoveMarkedElements need Load first.
    /// </summary>
    public CustomizationSettings()
    {
        m_AllowDefinitions = false;
        m_AllowAttributes = false;
        m_ElementReferences = new Hashtable();
        ElementsList = new List<CustomElementDef>();
        m_AttributesList = new List<string>();
        m_PreservedAttributes = new List<string>();
        // These two names are handed to DocumentElements.SetAllowableAttributes each time
        // FormatXmlNode rebuilds a custom element; FormatXmlNode reads OriginalName back in
        // Preview.
        m_PreservedAttributes.Add(AttributeKeys.ElementNames.OriginalPrefix);
        m_PreservedAttributes.Add(AttributeKeys.ElementNames.OriginalName);
        m_XmlDocFormatting = null;
        AddDefaultElements();
    }
    #endregion

    #region Операции

    /// <summary>
    /// Настраивает пространство на основе переданного XML
    /// </summary>
    public void Load(string xmlConfig)
    {
        // Custom names are appended below to whatever lists these properties return.
        BlockNames = DocumentElements.BlockElementNames;
        InlineNames = DocumentElements.InlineElementNames;
        ContainerNames = DocumentElements.ContainerElementNames;
        // загружаем настройки
        LoadFromXml(xmlConfig);
        // The scratch document has a single html root declaring the CM prefix; FormatTextString
        // replaces its inner XML on every call and FormatAnyPrefix adds more xmlns attributes to
        // it.
        m_XmlDocFormatting = new XmlDocument();
        m_XmlDocFormatting.XmlResolver = null;
        m_XmlDocFormatting.PreserveWhitespace = true;
        XmlNamespaceManager men = new XmlNamespaceManager(m_XmlDocFormatting.NameTable);
        men.AddNamespace(AttributeKeys.NamespaceNames.CMPrefix, AttributeKeys.NamespaceNames.CMNamespace);
        XmlElement root = m_XmlDocFormatting.CreateElement(AttributeKeys.ElementNames.Html);
        XmlAttribute nsAttr = m_XmlDocFormatting.CreateAttribute("xmlns:" + AttributeKeys.NamespaceNames.CMPrefix, AttributeKeys.NamespaceNames.XmlnsNamespace);
        root.Attributes.Append(nsAttr);
        m_XmlDocFormatting.AppendChild(root);
        // создаем новые имена тегов
        foreach (CustomElementDef el in m_ElementReferences.Values)
        {
            switch (el.Kind)
            {
                case CustomizationScope.Block:
                case CustomizationScope.Container:
                    BlockNames.Add(el.Name);
                    break;
                case CustomizationScope.Inline:
                    InlineNames.Add(el.Name);
                    break;
            }
        }
        BlockNames.Sort();
        InlineNames.Sort();
    }

    /// <summary>
    /// Очищает список элементов которые были добавлены в процессе редактирования документа
    /// </summary>
    public void RemoveMarkedElements()
    {
        // Matches are collected first and removed in a second pass, because removing from
        // ElementsList while enumerating it would throw.
        List<CustomElementDef> deleted = new List<CustomElementDef>();
        foreach (CustomElementDef el in ElementsList)
        {
            if (el.IsNew) deleted.Add(el);
        }
        foreach (CustomElementDef el in deleted)
        {
            ElementsList.Remove(el);
            string name = el.Name;
            m_ElementReferences.Remove(name);
            // Inline definitions leave InlineNames and Block or Container ones leave BlockNames,
            // matching where Load and RegisterElement put them.
            if (el.Kind == CustomizationScope.Inline && InlineNames.Contains(name))
                InlineNames.Remove(name);
            else if (BlockNames.Contains(name))
                BlockNames.Remove(name);
        }
    }

    /// <summary>
    /// Создает данные для нового элемента.
    /// Одновременно добавляет этот элемент в коллекцию доступных.
    /// </summary>
    public CustomizationScope RegisterElement(CustomizationScope origBlock, XmlNode doc)
    {
        // The node's qualified Name is the key, so a prefixed and an unprefixed tag with the same
        // local name register separately.
        string name = doc.Name;
        CustomElementDef el;
        CustomizationScope block;

        // The scope comes from the surrounding context: inside a Container the new element is
        // Block, inside Block or Inline it is Inline; for example origBlock Block gives Inline.
        if (origBlock == CustomizationScope.Container)
        {
            block = CustomizationScope.Block;
        }
        else
        {
            block = CustomizationScope.Inline;
        }
        // Only the first sighting creates a definition; it is flagged IsNew and its name is
        // inserted into the matching list, which is re-sorted to keep the order Load set up.
        if (!m_ElementReferences.ContainsKey(name))
        {
            el = new CustomElementDef(name, block);
            el.IsNew = true;
            m_ElementReferences[name] = el;
            ElementsList.Add(el);
            if (block == CustomizationScope.Inline)
            {
                if (!InlineNames.Contains(name))
                {
                    InlineNames.Add(name);
                    InlineNames.Sort();
                }
            }
            else if (!BlockNames.Contains(name))
            {
                BlockNames.Add(name);
                BlockNames.Sort();
            }
        }
        else
        {
            el = m_ElementReferences[name] as CustomElementDef;
        }
        // Every attribute on the node gets a fresh empty value list, replacing any values loaded
        // for an existing definition, so GetAttributesByTag writes it as CDATA.
        foreach (XmlAttribute attr in doc.Attributes)
        {
            el.Attributes[attr.Name] = new List<string>();
        }
        return block;
    }

    public void ConvertNode(XmlNode doc)
    {
        ConvertNodeTree(doc, true);
    }

    public void ConvertNodeTree(XmlNode doc, bool removeHead)
    {
        bool newElements = false;
        // PreprocessHeadersForDoc works on the whole owner document, not only the doc subtree, so
        // every named anchor in it is renamed first.
        if (removeHead)
        {
            PreprocessHeadersForDoc(doc);
        }
        // The root goes through FormatXmlNode on its own because FormatAllChildren only formats
        // the children of the node it gets; a null result clears the root's content instead of
        // removing the node.
        XmlNode newDoc = FormatXmlNode(doc, ConversionMode.Publish, ref newElements);
        if (newDoc == null)
        {
            DomHelper.RemoveNodeChildren(doc, true);
            return;
        }
        if (newDoc != doc)
        {
            DomHelper.ReplaceNode(doc, newDoc, false);
        }
        // Children are formatted under newDoc, the node that is now in the tree.
        FormatAllChildren(newDoc, ConversionMode.Publish, ref newElements);
    }

    public string ConvertForPublish(string text)
    {
        bool newElements = false;
        // The new-elements flag is not needed for publishing and is discarded.
        return FormatTextString(text, ConversionMode.Publish, ref newElements);
    }

    public string ConvertForPreview(string text, ref bool newElements)
    {
        // Formatting only ever sets newElements to true and never clears it, so a caller passing
        // false learns whether this call met such elements.
        return FormatTextString(text, ConversionMode.Preview, ref newElements);
    }

    public bool HasElements()
    {
        // AddDefaultElements registers two link elements on construction and on every load, and
        // neither is ever marked IsNew, so this count never falls below two afterwards.
        return m_ElementReferences != null && m_ElementReferences.Count > 0;
    }

    public bool HasExtraAttributes()
    {
        return m_AttributesList != null && m_AttributesList.Count > 0;
    }

    /// <summary>
    /// These properties rebuild their DTD text from the current definitions on each read; see
    /// GetDtdDefinition, GetElementsDtdEntity and GetAttributesDtdEntity for the formats.
    /// </summary>
    public string BlockEntityDeclaration
    {
        get
        {
            return GetDtdDefinition(CustomizationScope.Block);
        }
    }

    public string InlineEntityDeclaration
    {
        get
        {
            return GetDtdDefinition(CustomizationScope.Inline);
        }
    }

    public string ContainerEntityDeclaration
    {
        get
        {
            return GetDtdDefinition(CustomizationScope.Container);
        }
    }

    public string ElementDeclarations
    {
        get
        {
            return GetElementsDtdEntity();
        }
    }

    public string AttributeEntityDeclaration
    {
        get
        {
            return GetAttributesDtdEntity();
        }
    }

    /// <summary>
    /// Returns the current list object; LoadFromXml assigns a new list, so a reference kept from
    /// before a load no longer reflects the definitions.
    /// </summary>
    public List<CustomElementDef> ElementInfos
    {
        get
        {
            return ElementsList;
        }
    }

    public List<string> ExtraAttributeNames
    {
        get
        {
            return m_AttributesList;
        }
    }

    /// <summary>
    /// Supplies the image, CSS and output directories for stylesheet loading and image paths; the
    /// default instance has no handlers, so its directory getters return the executable's folder.
    /// </summary>
    internal ProcessingOptions Hooks
    {
        get
        {
            return m_LinkSettings;
        }
        set
        {
            m_LinkSettings = value;
        }
    }

    #endregion

    #region Строковые константы и числа
    /// <summary>
    /// Captures the prefix value from a namespace processing instruction that FormatNamespace has
    /// already cut out of the text.
    /// </summary>
    private const string RegPatternNamespace = @"<?xml:namespace\s*[^>]*prefix\s*=\s*(?<prefix>\w+)[^>]*>";
    /// <summary>
    /// Matches the start of any prefixed tag and captures its prefix, for example 'o' from
    /// '&lt;o:p&gt;'.
    /// </summary>
    private const string RegPatternArbitraryNamespace = @"<(?<prefix>\w*):[^>]*>";
    /// <summary>
    /// Matches 'name: value' pairs in an inline style whose value is made of word characters, '|'
    /// and '.'; 'width:120.5pt' gives name 'width' and value '120.5pt'.
    /// </summary>
    private const string RegPatternIeCssRule = @"\s*(?<name>\w+):\s*(?<value>[\w|.]+)";
    /// <summary>
    /// XPath union finding both link element kinds under the CM prefix anywhere in a document;
    /// PrepareDocumentForOutput binds the prefix's URI before running it.
    /// </summary>
    private static string M_QUERY = string.Format("//{0}:{1} | //{0}:{2}", AttributeKeys.NamespaceNames.CMPrefix,
        AttributeKeys.ElementNames.LinkTarget, AttributeKeys.ElementNames.LinkId);

    #endregion

    #region Локальные переменные
    // есть ли определения тегов в настройках
    private bool m_AllowDefinitions;
    // есть ли определения атрибутов в настройках
    private bool m_AllowAttributes;
    // список атрибутов, переносимых на новые элементы
    private List<string> m_PreservedAttributes;
    // список исходных определений и определения тех что добавились в процессе редактирования
    private List<CustomElementDef> ElementsList;
    // список загруженных определений
    private Hashtable m_ElementReferences;
    // список определяемых атрибутов
    private List<string> m_AttributesList;
    // используется для форматирования документов
    private XmlDocument m_XmlDocFormatting;
    // имена блочных, встроенных и контейнерных тегов
    private List<string> BlockNames;
    private List<string> InlineNames;
    private List<string> ContainerNames;
    #endregion

    #region Поля-члены
    // настройки оболочки для поиска файлов по относительным путям
    private ProcessingOptions m_LinkSettings = new ProcessingOptions();
    #endregion

    #region Приватные вспомогательные функции

    // добавляет определения элементов, которые есть всегда
    private void AddDefaultElements()
    {
        if (m_ElementReferences == null)
        {
            m_ElementReferences = new Hashtable();
        }
        // Both link elements are Inline with no attributes and IsNew false, so
        // RemoveMarkedElements never drops them.
        string name = AttributeKeys.ElementNames.LinkTarget;
        CustomElementDef el = new CustomElementDef(name, CustomizationScope.Inline);
        m_ElementReferences[name] = el;
        ElementsList.Add(el);
        name = AttributeKeys.ElementNames.LinkId;
        el = new CustomElementDef(name, CustomizationScope.Inline);
        m_ElementReferences[name] = el;
        ElementsList.Add(el);
    }

    // подготовка тегов xhtml:a с атрибутом name к преобразованию
    private void PreprocessHeadersForDoc(XmlNode doc)
    {
        if (doc == null) return;
        // Works on the owning document even when handed a single node.
        XmlDocument xmlDoc = doc is XmlDocument ? doc as XmlDocument : doc.OwnerDocument;
        if (xmlDoc != null)
        {
            XmlNamespaceManager men = new XmlNamespaceManager(xmlDoc.NameTable);
            // In XPath 1.0 an unprefixed name matches only elements in no namespace, so the query
            // names both 'xhtml:a' for XHTML anchors and 'a' for plain ones.
            men.AddNamespace(string.Empty, AttributeKeys.NamespaceNames.W3CXhtmlNamespace);
            men.AddNamespace("xhtml", AttributeKeys.NamespaceNames.W3CXhtmlNamespace);
            string nameTag;
            foreach (XmlNode node in xmlDoc.SelectNodes("//xhtml:a[@name] | //a[@name]", men))
            {
                // An anchor that also has href becomes LinkId, a bare named anchor becomes
                // LinkTarget, and the renamed element then declares the CM namespace as its
                // default.
                nameTag = node.Attributes["href"] != null ? AttributeKeys.ElementNames.LinkId : AttributeKeys.ElementNames.LinkTarget;
                XmlElement newNode = DomHelper.ChangeNodeName(node, nameTag, true, true) as XmlElement;
                newNode.SetAttribute("xmlns", AttributeKeys.NamespaceNames.CMNamespace);
            }
        }
    }

    // заменяет элементы ссылок обратно на теги a
    private void PrepareDocumentForOutput(XmlDocument doc)
    {
        // The CM prefix is first bound to the document element's own namespace, which finds link
        // elements when the document itself uses that namespace.
        string docNamespace = doc.DocumentElement.NamespaceURI;
        XmlNamespaceManager men = new XmlNamespaceManager(doc.NameTable);
        men.AddNamespace(AttributeKeys.NamespaceNames.CMPrefix, docNamespace);
        XmlNodeList nodeList = doc.SelectNodes(M_QUERY, men);
        foreach (XmlNode node in nodeList)
        {
            ChangeElementName(node);
        }
        // если их не нашли попытаемся найти их в собственном пространстве имен
        if(nodeList.Count == 0 && 
            string.Compare(docNamespace, AttributeKeys.NamespaceNames.CMNamespace) != 0)
        {
            men.AddNamespace(AttributeKeys.NamespaceNames.CMPrefix, AttributeKeys.NamespaceNames.CMNamespace);
            nodeList = doc.SelectNodes(M_QUERY, men);
            foreach (XmlNode node in nodeList)
            {
                ChangeElementName(node);
            }
        }
    }

    /// <summary>
    /// Меняет имя node на a
    /// </summary>
    private XmlNode ChangeElementName(XmlNode node)
    {
        XmlDocument doc = node.OwnerDocument;
        // The 'a' element is created in the document element's namespace, so it joins the
        // surrounding markup instead of the CM namespace.
        XmlNode newNode = doc.CreateNode(node.NodeType, "a", doc.DocumentElement.NamespaceURI);
        // синхронизация атрибутов
        foreach (XmlAttribute attr in node.Attributes)
        {
            // Namespace declarations are not copied, so the CM namespace is not carried onto the
            // anchor.
            if (!attr.Name.StartsWith("xmlns"))
            {
                XmlAttribute newAttr = node.OwnerDocument.CreateAttribute(attr.Name);
                newAttr.Value = attr.Value;
                newNode.Attributes.Append(newAttr);
            }
        }
        DomHelper.ReplaceNode(node, newNode, true);
        return newNode;
    }

    //-------------------------------------------------------------------------
    // инициализация списков тегов и атрибутов
    private void LoadFromXml(string xmlString)
    {
        // очищаем
        m_ElementReferences = new Hashtable();
        ElementsList = new List<CustomElementDef>();
        m_AttributesList = new List<string>();
        AddDefaultElements();
        if (!string.IsNullOrEmpty(xmlString))
        {
            XmlDocument xmlDoc = new XmlDocument {XmlResolver = null};
            // LoadXml throws on malformed text and nothing here catches it, so Load stops before
            // the scratch document is rebuilt.
            xmlDoc.LoadXml(xmlString);

            // FirstChild must itself be the Root element, so a leading XML declaration or comment
            // fails this check; the early return also skips the flag updates below.
            XmlNode root = xmlDoc.FirstChild;
            if (root.Name != AttributeKeys.ElementNames.Root) return;
            foreach (XmlNode node in root.ChildNodes)
            {
                // Children of Root other than the two known groups are ignored.
                if (node.Name == AttributeKeys.ElementNames.Elements)
                {
                    LoadCMElements(node);
                }
                else if (node.Name == AttributeKeys.ElementNames.Attributes)
                {
                    LoadAttributes(node);
                }
            }
        }
        // флаги наличия определений
        m_AllowDefinitions = (m_ElementReferences.Count > 0);
        m_AllowAttributes = (m_AttributesList.Count > 0);
    }

    /// <summary>
    /// Groups other than Inline, Block and Container are ignored; each group's children are loaded
    /// with that group's scope.
    /// </summary>
    private void LoadCMElements(XmlNode eles)
    {
        foreach (XmlNode node in eles.ChildNodes)
        {
            if (node.Name == AttributeKeys.ElementNames.Inline)
            {
                LoadCMElements(node, CustomizationScope.Inline);
            }
            else if (node.Name == AttributeKeys.ElementNames.Block)
            {
                LoadCMElements(node, CustomizationScope.Block);
            }
            else if(node.Name == AttributeKeys.ElementNames.Container)
            {
                LoadCMElements(node, CustomizationScope.Container);
            }
        }
    }
    private void LoadAttributes(XmlNode atts)
    {
        foreach (XmlNode node in atts.ChildNodes)
        {
            // Entries without a Name, or with an empty one, are skipped; a repeated name is kept
            // twice and so appears twice in the DTD entity.
            if (node.Name == AttributeKeys.ElementNames.Attribute)
            {
                string name = ((XmlElement)node).GetAttribute(AttributeKeys.ElementNames.Name);
                if (!string.IsNullOrEmpty(name))
                {
                    m_AttributesList.Add(name);
                }
            }
        }
    }
    //-------------------------------------------------------------------------
    // закладывает в m_ElementReferences параметры объявленных тегов
    private void LoadCMElements(XmlNode eles, CustomizationScope block)
    {
        foreach (XmlNode node in eles.ChildNodes)
        {
            // Non-elements, other tag names and Element entries without a Name are skipped
            // individually.
            XmlElement elem = node as XmlElement;
            if (elem == null) continue;
            if (elem.Name != AttributeKeys.ElementNames.Element) continue;
            if (!elem.HasAttribute(AttributeKeys.ElementNames.Name)) continue;
            string name = elem.GetAttribute(AttributeKeys.ElementNames.Name);
            CustomElementDef el = new CustomElementDef(name, block);
            foreach (XmlNode childCMAttributes in node.ChildNodes)
            {
                XmlElement eleCMAttributes = childCMAttributes as XmlElement;
                if (eleCMAttributes == null) continue;
                if (eleCMAttributes.Name != AttributeKeys.ElementNames.ElementAttribute) continue;
                if (!eleCMAttributes.HasAttribute(AttributeKeys.ElementNames.Name)) continue;
                string attrName = eleCMAttributes.GetAttribute(AttributeKeys.ElementNames.Name);
                // Each ElementAttribute collects the inner text of its AttributeValue children;
                // having none gives an empty list, which GetAttributesByTag writes as CDATA.
                List<string> values = new List<string>();
                foreach (XmlNode childCMAttribute in childCMAttributes.ChildNodes)
                {
                    if (childCMAttribute.Name == AttributeKeys.ElementNames.AttributeValue)
                    {
                        values.Add(childCMAttribute.InnerText);
                    }
                }
                el.Attributes[attrName] = values;
            }
            // A repeated name replaces the earlier definition in the table while ElementsList
            // keeps both entries.
            m_ElementReferences[name] = el;
            ElementsList.Add(el);
        }
    }

    //-------------------------------------------------------------------------
    private string FormatTextString(string text, ConversionMode fm, ref bool newElements)
    {
        try
        {
            // The text is parsed as the content of the scratch html root after namespace cleanup;
            // a parse error, or a scratch document still null because Load never ran, both end in
            // an empty result.
            m_XmlDocFormatting.FirstChild.InnerXml = FormatNamespace(text);
        }
        catch (Exception)
        {
            return "";
        }
        // Preview first turns link elements back into anchors and Publish first turns named
        // anchors into link elements; only then are elements reformatted.
        if (fm == ConversionMode.Preview)
        {
            PrepareDocumentForOutput(m_XmlDocFormatting);
        }
        else if (fm == ConversionMode.Publish)
        {
            PreprocessHeadersForDoc(m_XmlDocFormatting);
        }
        // FirstChild is the html root made in Load, so only its descendants reach FormatXmlNode,
        // never the root itself.
        FormatAllChildren(m_XmlDocFormatting.FirstChild, fm,
            ref newElements);
        return m_XmlDocFormatting.FirstChild.InnerXml;
    }

    private void FormatAllChildren(XmlNode Node, ConversionMode formattype, ref bool NewElements)
    {
        // Replacements and deletions are only recorded inside the loop and applied afterwards, so
        // ChildNodes is not changed while it is being enumerated.
        Hashtable formatnodes = new Hashtable();
        List<XmlNode> deletenodes = new List<XmlNode>();
        // форматируем все дочерние элементы
        foreach (XmlNode node in Node.ChildNodes)
        {
            XmlNode newNode = FormatXmlNode(node, formattype, ref NewElements);
            if (newNode == null)
            {
                deletenodes.Add(node);
            }
            else if (newNode != node)
            {
                formatnodes[node] = newNode;
            }
            // Recursion descends into the original child, before it is swapped for its replacement
            // below.
            FormatAllChildren(node, formattype, ref NewElements);
        }
        // заменяем измененные элементы на новые
        if (formatnodes.Count > 0)
        {
            foreach (DictionaryEntry o in formatnodes)
                DomHelper.ReplaceNode(o.Key as XmlNode, o.Value as XmlNode, true);
        }
        // удаляем неподдерживаемые элементы
        foreach (XmlNode node in deletenodes)
            DomHelper.RemoveNode(node);
    }

    //-------------------------------------------------------------------------
    private XmlNode FormatXmlNode(XmlNode Node, ConversionMode formattype, ref bool NewElements)
    {
        // Returns the same node to keep it, another element to replace it, or null to delete it;
        // non-element nodes such as text are always kept.
        XmlElement el = Node as XmlElement;
        if (el == null) return Node;

        XmlElement newNode = el;
        // In Preview an element carrying OriginalName is identified by that stored name instead of
        // its current local name.
        bool hasSavedPrefix = formattype == ConversionMode.Preview && el.HasAttribute(AttributeKeys.ElementNames.OriginalName);
        string nameNode = hasSavedPrefix ? el.GetAttribute(AttributeKeys.ElementNames.OriginalName) : el.LocalName;
        // html and head are changed in place and kept; style and link may be swapped or dropped.
        if (nameNode == "html")
        {
            FormatHtml(el, formattype);
        }
        else if (nameNode == "head")
        {
            FormatHead(el, formattype);
        }
        else if (nameNode == "style")
        {
            newNode = FormatStyle(el, formattype);
        }
        else if (nameNode == "link")
        {
            newNode = FormatLink(el, formattype);
        } 
        else if (!string.IsNullOrEmpty(el.Prefix) && el.Prefix != AttributeKeys.NamespaceNames.CMPrefix)
        {
            // выполняем обработку только тех узлов для которых есть необходимость
            if ((el.Prefix == AttributeKeys.NamespaceNames.CMicrosoftPrefix))
            {
                // Shapes become img elements; anything else under this prefix, or a shape without
                // a usable image, comes back null and is deleted.
                newNode = FormattingMicrosoftServices(el);
                NewElements = true;
            }
            else if ((el.Prefix == AttributeKeys.NamespaceNames.CWordprefix))
            {
				// Elements with this prefix stay in place but lose their children.
				DomHelper.RemoveNodeChildren(Node, false);
				NewElements = true;
            }
        }
        else if (m_ElementReferences[nameNode] as CustomElementDef != null)
        {
            if (formattype == ConversionMode.Publish)
            {
                // Publish rebuilds a defined element as CMPrefix:name in the CM namespace, and
                // Preview rebuilds it as a plain name with no namespace.
                newNode = el.OwnerDocument.CreateElement(AttributeKeys.NamespaceNames.CMPrefix + ":" + nameNode, AttributeKeys.NamespaceNames.CMNamespace);
            }
            else
            {
                newNode = el.OwnerDocument.CreateElement(nameNode, "");
            }
            // The new element starts empty; the old element, the new one and m_PreservedAttributes
            // go to SetAllowableAttributes for the attribute transfer.
            DocumentElements.SetAllowableAttributes(el, newNode, m_PreservedAttributes);
            // In Preview a stored original name raises the caller's new-elements flag.
            if (hasSavedPrefix)
            {
                NewElements = true;
            }
        }
        return newNode;
    }

    private void FormatHtml(XmlElement el, ConversionMode formattype)
    {
        // добавляем или удаляем объявление пространства префиксов
        if (formattype == ConversionMode.Publish)
        {
            XmlAttribute nsAttr = el.OwnerDocument.CreateAttribute("xmlns:" + AttributeKeys.NamespaceNames.CMPrefix,
                AttributeKeys.NamespaceNames.XmlnsNamespace);
            nsAttr.Value = AttributeKeys.NamespaceNames.CMNamespace;
            el.Attributes.Append(nsAttr);
        }
        else
        {
            el.RemoveAttribute(AttributeKeys.NamespaceNames.CMPrefix);
        }
    }

    private void FormatHead(XmlElement el, ConversionMode formattype)
    {
        // Publish appends a marked default style element with one rule per definition: Inline
        // gives display:inline, Block and Container give display:block; an Inline 'note' yields
        // 'P\:note {display:inline}', with P standing for CMPrefix and the backslash escaping the
        // colon in the CSS selector.
        if (formattype == ConversionMode.Publish)
        {
            XmlElement newnode = el.OwnerDocument.CreateElement("style", el.NamespaceURI);
            newnode.SetAttribute(AttributeKeys.ElementNames.StyleMarker, AttributeKeys.ElementNames.CDefaultStyle);
            newnode.SetAttribute("type", "text/css");
            StringBuilder newstyle = new StringBuilder();
            foreach (CustomElementDef el1 in m_ElementReferences.Values)
            {
                newstyle.Append(string.Format("{0}\\:{1} {{display:{2}}}\n",
                    AttributeKeys.NamespaceNames.CMPrefix, el1.Name, el1.Kind == CustomizationScope.Inline ? "inline" : "block"));
            }
            newnode.InnerText = newstyle.ToString();
            el.AppendChild(newnode);
        }
    }

    private XmlElement FormatStyle(XmlElement el, ConversionMode formattype)
    {
        // стиль по умолчанию создается при форматировании head,
        // стиль из подключенного файла при выводе снова становится тегом link
        string value = el.GetAttribute(AttributeKeys.ElementNames.StyleMarker);
        // The generated default style is kept in Publish but deleted in Preview, so a preview
        // holds no generated rules.
        if (value == AttributeKeys.ElementNames.CDefaultStyle)
        {
            return formattype == ConversionMode.Publish ? el : null;
        }
        if (value == AttributeKeys.ElementNames.CLinkStyle)
        {
            // A style that FormatLink made from a linked file turns back into a link element in
            // Preview, using the saved href and type and any id; in Publish it stays inline.
            if (formattype == ConversionMode.Preview)
            {
                el.InnerXml = "";
                XmlElement newnode = el.OwnerDocument.CreateElement("link", el.NamespaceURI);
                newnode.SetAttribute("rel", "stylesheet");
                newnode.SetAttribute("href", el.GetAttribute(AttributeKeys.ElementNames.SavedHref));
                newnode.SetAttribute("type", el.GetAttribute(AttributeKeys.ElementNames.SavedType));
                if (el.HasAttribute("id"))
                {
                    newnode.SetAttribute("id", el.GetAttribute("id"));
                }
                return newnode;
            }
            else
            {
                return el;
            }
        }
        else // форматирование стиля объявленного в теге style
        {
            // Any other style keeps its element but has its selectors rewritten for the mode.
            el.InnerText = PrefixStyleRules(el.InnerText, formattype);
            return el;
        }
    }

    private XmlElement FormatLink(XmlElement el, ConversionMode formattype)
    {
        // Only Publish touches links, and only stylesheet links; rel is compared
        // case-insensitively.
        if (formattype != ConversionMode.Publish) return el;
        // заменяем только объявление стилей
        string strrel = el.GetAttribute("rel");
        if (string.IsNullOrEmpty(strrel) || strrel.ToLowerInvariant() != "stylesheet")
            return el;

        el.InnerXml = ""; // очищаем

        // создаем новый элемент со стилем
        string refpath = el.GetAttribute("href");
        // The file is read relative to the image directory from Hooks; a missing file gives an
        // empty style body.
        string separatedstyle = LoadStylesheet(refpath);
        XmlElement newnode = el.OwnerDocument.CreateElement("style", el.NamespaceURI);
        // The marker and the saved href and type let FormatStyle rebuild the link in Preview.
        newnode.SetAttribute(AttributeKeys.ElementNames.StyleMarker, AttributeKeys.ElementNames.CLinkStyle);
        newnode.SetAttribute(AttributeKeys.ElementNames.SavedHref, el.GetAttribute("href"));
        newnode.SetAttribute(AttributeKeys.ElementNames.SavedType, el.GetAttribute("type"));
        if (el.HasAttribute("id"))
        {
            newnode.SetAttribute("id", el.GetAttribute("id"));
        }
        // форматирование стиля
        newnode.InnerText = PrefixStyleRules(separatedstyle, formattype);
        return newnode;
    }

    private XmlElement FormattingMicrosoftServices(XmlElement node)
    {
        // Returns null, deleting the node, for anything but a shape, for a shape without an
        // imagedata src, and for a .wmz image.
        if (node.LocalName != "shape") return null;
        // поиск источника
        string src = null;
        // Only the first imagedata child is used; its src is replaced by the path GetResizedPath
        // returns whenever that is not null.
        foreach (object childObj in node)
        {
            XmlElement child = childObj as XmlElement;
            if (child != null && child.LocalName == "imagedata")
            {
                src = child.GetAttribute("src");
                string rsrc = DocumentElements.GetResizedPath(src, m_LinkSettings.GetCssDirectory(), m_LinkSettings.GetOutputDirectory(),
                    m_LinkSettings.GetImageDirectory());
                if (rsrc != null)
                {
                    src = rsrc;
                }
                if (Path.GetExtension(src) == ".wmz")
                {
                    return null;
                }
                break;
            }
        }
        if (string.IsNullOrEmpty(src)) return null;
        string alt = null;
        string width = null;
        string height = null;
        // поиск ширины и высоты
        string stylearr = node.GetAttribute("style");
        // Sizes come from the shape's style attribute; 'width:120pt;height:80pt' hands '120pt' and
        // '80pt' to GetNumberValue.
        if (!string.IsNullOrEmpty(stylearr))
        {
            string pattern = RegPatternIeCssRule;
            Regex rx = new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            for (Match mt = rx.Match(stylearr); mt.Success; mt = mt.NextMatch())
            {
                if (!mt.Groups["name"].Success || !mt.Groups["value"].Success) continue;
                string nstr = mt.Groups["name"].Value.Trim().ToLowerInvariant();
                string vstr = mt.Groups["value"].Value.Trim();
                if (nstr == "alt")
                {
                    alt = vstr;
                }
                else if(nstr == "width")
                {
                    width = DocumentElements.GetNumberValue(vstr);
                }
                else if (nstr == "height")
                {
                    height = DocumentElements.GetNumberValue(vstr);
                }
            }
        }
        // создание тега img
        XmlElement img = m_XmlDocFormatting.CreateElement("img");
        img.SetAttribute("src", src);
        if (!string.IsNullOrEmpty(width))
        {
            img.SetAttribute("width", width);
        }
        if (!string.IsNullOrEmpty(height))
        {
            img.SetAttribute("height", height);
        }
        if (!string.IsNullOrEmpty(alt))
        {
            img.SetAttribute("alt", alt);
        }
        return img;
    }

    /// <summary>
    /// Загружает содержимое файла css относительно каталога изображений оболочки
    /// </summary>
    internal string LoadStylesheet(string path)
    {
        // Relative paths resolve against the image directory, not the CSS directory.
        return LoadStylesheetFromPath(path, m_LinkSettings.GetImageDirectory());
    }

    /// <summary>
    /// Загружает содержимое файла css выполняя рекурсивную загрузку других файлов указанных в @import 
    /// </summary>
    /// <param name="path">Путь к файлу относительно dir</param>
    /// <param name="dir">Каталог, относительно которого ищется файл</param>
    internal string LoadStylesheetFromPath(string path, string dir)
    {
        // The path is resolved against dir; a file that does not exist yields an empty string
        // rather than an error.
        string CSSPath = DocumentElements.ResolveFullFilePath(dir, true, path);
        if (File.Exists(CSSPath) == false) return "";

        // The file is read twice: first one line with the system default encoding to look for an
        // @charset rule, then in full with the encoding it names.
        string buf = null;
        Encoding enc = Encoding.Default;
        using (StreamReader streamReader = new StreamReader(CSSPath,
               enc))
        {
            buf = streamReader.ReadLine();
        }
        if (buf != null && buf.StartsWith("@charset"))
        {
            string charset = DocumentElements.GetCSSCharset(buf ?? "");
            // An unknown charset name makes GetEncoding throw, and the default encoding is used
            // instead.
            try
            {
                enc = string.IsNullOrEmpty(charset) ? Encoding.Default : Encoding.GetEncoding(charset);
            }
            catch
            {
                enc = Encoding.Default;
            }
        }

        StringBuilder style = new StringBuilder();
        using (StreamReader streamReader = new StreamReader(CSSPath,
               enc))
        {
            // Each @import line is replaced by the imported file's content, resolved recursively
            // against this file's folder; @charset lines are dropped; every other line is kept
            // untrimmed with a newline added.
            while (streamReader.EndOfStream == false)
            {
                buf = streamReader.ReadLine();
                string line = buf.Trim().ToLowerInvariant();

                // The test runs on a trimmed, lowercased copy, so an indented or uppercase @import
                // also counts, and that copy is what GetRelativeStylePath receives.
                if (line.StartsWith("@import"))
                {
                    try
                    {
                        // Any exception while resolving or reading an import drops just that
                        // import, and reading the rest of the file continues.
                        string separateCSSdir = DocumentElements.GetRelativeStylePath(line);
                        style.Append(LoadStylesheetFromPath(separateCSSdir, Path.GetDirectoryName
                            (CSSPath)));
                    }
                    catch { }
                }
                else if (!line.StartsWith("@charset"))
                {
                    style.Append(buf + "\n");
                }
            }
        }
        return style.ToString();
    }
    //---------------------------------------------------------------------------
    // подставляет содержимое файлов из директив @import и убирает @charset
    internal string ConvertStylesheetText(string style)
    {
        // Unlike LoadStylesheetFromPath, this works on text already in memory, resolves imports
        // against the image directory and trims every kept line.
        string[] cssLines = style.Split('\n');
        StringBuilder outputCSS = new StringBuilder();
        foreach (string cssline in cssLines)
        {
            string line = cssline.Trim().ToLowerInvariant();
            if (line.StartsWith("@import"))
            {
                try
                {
                    string StyleSepPath = DocumentElements.GetRelativeStylePath(line);
                    outputCSS.Append(LoadStylesheetFromPath(StyleSepPath, m_LinkSettings.GetImageDirectory()));
                }
                catch { }
            }
            else if (!line.StartsWith("@charset"))
            {
                outputCSS.Append(cssline.Trim() + "\n");
            }
        }
        return outputCSS.ToString();
    }

    //-------------------------------------------------------------------------
    // добавляет или убирает префикс у объявленных элементов в селекторах css
    internal string PrefixStyleRules(string style, ConversionMode fm)
    {
        // The text is cut at each '}' and each piece split at its first '{' into selector and
        // body; pieces without '{' are dropped, so 'p{a:b} note{c:d}' plus a trailing newline
        // yields 'p{a:b}' and ' note{c:d}', each selector passed through FormatTagsInCSS, and the
        // newline is lost.
        string[] lines = style.Split(new char[] { '}' });
        StringBuilder ret = new StringBuilder();
        foreach (string line in lines)
        {
            string[] sepstyle = line.Split(new char[] { '{' }, 2);

            if (sepstyle.Length != 2) continue;

            string header = FormatTagsInCSS(sepstyle[0], fm);
            ret.Append(header);
            ret.Append("{" + sepstyle[1] + "}");
        }
        return ret.ToString();
    }

    /// <summary>
    /// Each defined name is searched for in the selector and swapped only where it stands alone, so
    /// names inside longer names stay intact.
    /// </summary>
    private string FormatTagsInCSS(string selector, ConversionMode fm)
    {
        string workstring = selector;
        // выполняем поиск полных вхождений каждого элемента
        foreach (string commonName in m_ElementReferences.Keys)
        {
            // шаблоны поиска и замены
            string strempl = fm == ConversionMode.Preview ? AttributeKeys.NamespaceNames.CMPrefix + "\\:" + commonName : commonName;
            string strTags = fm == ConversionMode.Preview ? commonName : AttributeKeys.NamespaceNames.CMPrefix + "\\:" + commonName;
            int lentags = strTags.Length;
            int lenempl = strempl.Length;
            bool found = true;
            int offset = 0;
            while (found)
            {
                offset = workstring.IndexOf(strempl, offset);
                found = offset >= 0;
                if (found)
                {
                    int maxlen = workstring.Length;
                    int before = offset - 1;
                    int after = offset + lenempl;
                    // заменяем только если вхождение не является частью другого имени
                    if (before < 0 || IsIndependentChar(workstring[before]))
                    {
                        if (after >= maxlen || IsIndependentChar(workstring[after]))
                        {
                            workstring = workstring.Substring(0, before + 1) + strTags +
                                workstring.Substring(after);
                            // Searching resumes after the inserted text, so the name inside it is
                            // not matched again.
                            offset = before + 1 + lentags;
                            continue;
                        }
                    }
                    offset = after;
                }
            }
        }
        return workstring;
    }
    /// <summary>
    /// Проверяет, может ли символ отделять имя элемента в селекторе.
    /// </summary>
    /// <param name="chr">Сравниваемый символ</param>
    /// <returns>true - символ не входит в имя, предполагается замена. </returns>
    private bool IsIndependentChar(char chr)
    {
        // Letters, digits, '_', '.' and '-' bind to a name, so '.note' and 'note.x' are not
        // rewritten while 'note:hover' and 'div>note' are.
        return !char.IsLetterOrDigit(chr) && (chr != '_') && (chr != '.') && (chr != '-');
    }

    private string FormatNamespace(string text)
    {
        // Each namespace declaration is cut from the text after its prefix, if any, is declared on
        // the scratch root; the search restarts from the beginning each time and ends when none is
        // left.
        Regex re = new Regex(RegPatternNamespace, RegexOptions.IgnoreCase | RegexOptions.Singleline);

        for (int namespaceIndex = text.IndexOf("<?xml:namespace");
             namespaceIndex >= 0; namespaceIndex = text.IndexOf("<?xml:namespace"))
        {
            int closerIndex = text.IndexOf('>', namespaceIndex);
            // Without a closing '>' the loop stops and the declaration stays in the text.
            if (closerIndex <= 0) break;
            string nsString = text.Substring(namespaceIndex, closerIndex - namespaceIndex + 1);
            Match mt = re.Match(nsString);
            if (mt.Success)
            {
                Group gr = mt.Groups["prefix"];
                if (gr != null)
                {
                    if (!string.IsNullOrEmpty(gr.Value))
                        FormatAnyPrefix(gr.Value);
                }
            }
            text = text.Substring(0, namespaceIndex) + text.Substring(closerIndex + 1);
        }
        // Prefixes used in tags are declared as well, so the text can be parsed as namespaced XML
        // inside the root.
        FormatAllArbitraryNamespace(text);
        return text;
    }
    // для каждого префикса вида "<word:" добавляет в DocumentElement
    // определение пространства имен с этим префиксом.
    private void FormatAllArbitraryNamespace(string text)
    {
        Regex re = new Regex(RegPatternArbitraryNamespace, RegexOptions.IgnoreCase | RegexOptions.Singleline);
        for (Match match = re.Match(text); match.Success; match = match.NextMatch())
        {
            Group nsGroup = match.Groups["prefix"];
            if (nsGroup.Success)
            {
                FormatAnyPrefix(nsGroup.Value);
            }
        }
    }

    // добавляем определение неизвестного пространства имен
    private void FormatAnyPrefix(string prefix)
    {
        // A prefix already declared on the root is not added again, so repeated conversions leave
        // one attribute per prefix.
        string attrName = "xmlns:" + prefix;
        XmlElement root = m_XmlDocFormatting.DocumentElement;
        if (root != null && !root.HasAttribute(attrName))
        {
            XmlAttribute nsAttr = m_XmlDocFormatting.CreateAttribute(attrName, AttributeKeys.NamespaceNames.XmlnsNamespace);
            root.Attributes.Append(nsAttr);
        }
    }

    /// <summary>
    /// Builds a parameter entity listing the base XHTML element and every definition of exactly
    /// this scope; Block with a definition 'note' gives &lt;!ENTITY % customblock "p|note"&gt;, and
    /// custominline also lists the two link elements from AddDefaultElements.
    /// </summary>
    private string GetDtdDefinition(CustomizationScope CMBlock)
    {
        StringBuilder s = new StringBuilder();
        string baseName;
        switch (CMBlock)
        {
            case CustomizationScope.Container:
                baseName = "div";
                break;
            case CustomizationScope.Block:
                baseName = "p";
                break;
            default:
                baseName = "span";
                break;
        }
        s.Append(baseName);
        foreach (CustomElementDef el in m_ElementReferences.Values)
        {
            if (el.Kind == CMBlock)
            {
                s.Append("|" + el.Name);
            }
        }
        string entityName;
        switch (CMBlock)
        {
            case CustomizationScope.Container:
                entityName = "customcontainer";
                break;
            case CustomizationScope.Block:
                entityName = "customblock";
                break;
            default:
                entityName = "custominline";
                break;
        }
        s.Insert(0, "<!ENTITY % " + entityName + " \"");
        s.Append("\">");
        return s.ToString();
    }
    /// <summary>
    /// Emits an ELEMENT and ATTLIST pair per definition in Hashtable order, which is not fixed:
    /// Container content is %Block;, Block and Inline content is %Inline;, and attributes are
    /// %attrs; plus those from GetAttributesByTag.
    /// </summary>
    private string GetElementsDtdEntity()
    {
        StringBuilder s = new StringBuilder();
        foreach (CustomElementDef el1 in m_ElementReferences.Values)
        {
            s.Append(string.Format("<!ELEMENT {0} {1}>\n<!ATTLIST {0} \n %attrs; \n {2}\n>\n",
                el1.Name, el1.Kind == CustomizationScope.Container ? "%Block;" : "%Inline;", GetAttributesByTag(el1)));
        }
        return s.ToString();
    }

    // возвращает определение дополнительных атрибутов в DTD формате
    private string GetAttributesDtdEntity()
    {
        // Each extra attribute becomes 'name CDATA #IMPLIED' inside the customattrs entity; with
        // none loaded the entity is empty.
        StringBuilder s = new StringBuilder();
        foreach (string el1 in m_AttributesList)
        {
            s.Append(string.Format("\n{0} CDATA #IMPLIED\n", el1));
        }
        s.Insert(0, "<!ENTITY % customattrs \"");
        s.Append("\">");
        return s.ToString();
    }

    /// <summary>
    /// An attribute 'level' with values 1 and 2 gives 'level (1|2) #IMPLIED', and an attribute with
    /// no values gives 'level CDATA #IMPLIED'.
    /// </summary>
    private string GetAttributesByTag(CustomElementDef elem)
    {
        StringBuilder s = new StringBuilder();
        // формирование определения атрибутов
        foreach (string key in elem.Attributes.Keys)
        {
            s.Append(key + " ");
            List<string> vals = (List<string>)elem.Attributes[key];
            if (vals.Count == 0)
            {
                s.Append("CDATA");
            }
            else
            {
                s.Append("(");
                for (int i = 0; i < vals.Count; i++)
                {
                    s.Append(vals[i]);
                    if (i < vals.Count - 1)
                    {
                        s.Append("|");
                    }
                }
                s.Append(")");
            }
            s.Append(" #IMPLIED\n");
        }
        return s.ToString();
    }
    #endregion
}
