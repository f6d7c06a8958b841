/*
 * Runs simple slash-separated path lookups over XmlNode children, matching element names level by
 * level without XPath syntax. SelectNodes collects every node the full path reaches and wraps them
 * as an XmlNodeList, while SelectSingleNode follows only the first child with each name.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace C1.Xaml.Document
{
    public static class XmlExt
    {
        /// <summary>
        /// Only children named names[nameIndex] continue downward, and matches at the last level
        /// are collected in document order.
        /// </summary>
        private static void SelectNodes(XmlNode root, string[] names, int nameIndex, List<XmlNode> nodes)
        {
            if (!root.HasChildNodes)
                return;
            bool flag = (nameIndex == names.Length - 1);
            foreach (XmlNode node in root.ChildNodes)
            {
                if (node.Name == names[nameIndex])
                    if (flag)
                        nodes.Add(node);
                    else
                        SelectNodes(node, names, nameIndex + 1, nodes);
            }
        }

        /// <summary>
        /// Returns the first node with the given name, or null when none matches.
        /// </summary>
        public static XmlNode FindByName(this XmlNodeList list, string name)
        {
            foreach (XmlNode node in list)
            {
                if (node.Name == name) return node;
            }
            return null;
        }

        public static XmlNodeList SelectNodes(this XmlNode node, string path)
        {
            if (string.IsNullOrEmpty(path))
                throw new ArgumentException();
            string[] names = path.Split('/');
            List<XmlNode> nodes = new List<XmlNode>();
            SelectNodes(node, names, 0, nodes);
            return new XmlNodeListWrapper(nodes);
        }

        public static XmlNode SelectSingleNode(this XmlNode node, string path)
        {
            if (string.IsNullOrEmpty(path))
                throw new ArgumentException();
            string[] names = path.Split('/');
            XmlNode retVal = node;
            // The path is relative to the node's children and takes the first match at each level,
            // so a later sibling with the same name is never searched.
            for (int i = 0; i < names.Length; i++)
            {
                if (!retVal.HasChildNodes)
                    return null;
                retVal = retVal.ChildNodes.FindByName(names[i]);
                if (retVal == null)
                    return null;
            }
            return retVal;
        }
    }
}
