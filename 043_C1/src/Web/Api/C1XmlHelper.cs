using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace C1.Web.Api
{
    internal static class C1XmlHelper
    {
        // Should add [XmlInclude] to data class seriliaze, to make some sub class could be serilize
        public static void Serialize(object value, Stream stream, Type[] extraTypes = null)
        {
            if (value != null)
            {
                var serializer = new XmlSerializer(value.GetType(), extraTypes);
                serializer.Serialize(stream, value);
            }
        }

        /// <summary>
        /// The returned stream is left at its end; set Position to 0 before reading.
        /// </summary>
        public static Stream SerializeToStream(object value, Type[] extraTypes = null)
        {
            var stream = new MemoryStream();
            Serialize(value, stream, extraTypes);
            return stream;
        }

        public static void SerializeToFile(object value, string path, Type[] extraTypes = null)
        {
            using (var fs = new FileStream(path, FileMode.Create))
            {
                Serialize(value, fs, extraTypes);
            }
        }

        public static T Deserialize<T>(Stream stream)
        {
            using (var reader = XmlReader.Create(stream))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                return (T)serializer.Deserialize(reader);
            }
        }

        public static string StreamToString(Stream stream)
        {
            stream.Position = 0;
            using (var sr = new StreamReader(stream, Encoding.UTF8))
            {
                return sr.ReadToEnd();
            }
        }

        internal static IEnumerable GetData(string path)
        {
            var xDocument = XDocument.Load(path);
            return GetData(xDocument.Root);
        }

        internal static IEnumerable GetData(XElement xElement)
        {
            var expObj = new ExpandoObject();
            XmlToDynamicParse(expObj, xElement);
            // Takes the first collection found depth-first; failing that, wraps the first
            // grandchild of the root in a one-item array.
            return FindFirstCollection(expObj) ?? UseFirstChildAsCollection(expObj);
        }

        private static IEnumerable UseFirstChildAsCollection(ExpandoObject obj)
        {
            var firstChild = obj.FirstOrDefault().Value as IDictionary<string, object>;
            if (firstChild == null)
            {
                return null;
            }

            // Returns null when the root has no element children or its first child is a plain
            // value.
            var mongoObj = firstChild.FirstOrDefault().Value;
            return mongoObj != null ? new[] {mongoObj} : null;
        }

        /// <summary>
        /// Strings are enumerable too, so they are excluded to avoid treating text values as
        /// collections.
        /// </summary>
        private static IEnumerable FindFirstCollection(object obj)
        {
            if (obj is IDictionary<string, object>)
            {
                foreach (var kv in obj as IDictionary<string, object>)
                {
                    var result = FindFirstCollection(kv.Value);
                    if (result != null)
                    {
                        return result;
                    }
                }
            }
            else if (obj is IEnumerable && !(obj is string))
            {
                return obj as IEnumerable;
            }
            return null;
        }

        internal static IEnumerable GetData(Stream dataStream)
        {
            dataStream.Position = 0;
            var xDocument = XDocument.Load(dataStream);
            return GetData(xDocument.Root);
        }

        /// <summary>
        /// Turns XML into nested ExpandoObjects: attributes and leaf elements become trimmed
        /// strings, and repeated children become lists.
        /// </summary>
        public static void XmlToDynamicParse(object parent, XElement node)
        {
            if (node.HasElements)
            {
                // Children are treated as a list only when the first child's name occurs more than
                // once; the list then holds every child, whatever its name.
                if (node.Elements(node.Elements().First().Name.LocalName).Count() > 1)
                {
                    // List object.
                    //create an object instance
                    var expObj = new ExpandoObject();

                    //create a temp list for each "List<xx>" xml structure to stroe the 'list' elements
                    List<dynamic> subList = new List<dynamic>();

                    //loop through the child elements of this node
                    foreach (var element in node.Elements())
                    {
                        //recursively call this method
                        XmlToDynamicParse(subList, element);
                    }

                    //add the list to the temp expo object
                    AddProperty(expObj, node.Elements().First().Name.LocalName, subList);

                    //add this element (and all it's children) to the template object
                    AddProperty(parent, node.Name.ToString(), expObj);
                }
                else
                {
                    // Normal object.
                    //create an object instance
                    var expObj = new ExpandoObject();

                    //loop through any attributes on this node and add these to the new object 
                    foreach (var attribute in node.Attributes())
                    {
                        //add the attribute to the object 
                        AddProperty(expObj, attribute.Name.ToString(), attribute.Value.Trim());
                    }

                    //loop through the child elements of this node 
                    foreach (var element in node.Elements())
                    {
                        //recursively call this method 
                        XmlToDynamicParse(expObj, element);
                    }

                    //add this element (and all it's children) to the template object
                    AddProperty(parent, node.Name.ToString(), expObj);
                }
            }
            else
            {
                //add this element (and all it's children) to the template object
                AddProperty(parent, node.Name.ToString(), node.Value.Trim());
            }
        }

        [SmartAssembly.Attributes.DoNotObfuscate]
        private static void AddProperty(dynamic parent, string name, dynamic value)
        {
            // List parents ignore the name; dictionary parents overwrite an earlier entry of the
            // same name.
            if (parent is List<dynamic>)
            {
                (parent as List<dynamic>).Add(value);
            }
            else
            {
                (parent as IDictionary<string, dynamic>)[name] = value;
            }
        }
    }
}
