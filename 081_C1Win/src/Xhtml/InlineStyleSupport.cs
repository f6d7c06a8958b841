using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace C1.Win.Xhtml
{
    // provides support to decompose/modify/compose 'style' attribute into name value pairs
    internal class InlineStyleSupport
    {
        /// <summary>
        /// Keys are always stored lower-cased, so lookups are case-insensitive; values keep their
        /// original case.
        /// </summary>
        private Hashtable _attributes;

        /// <summary>
        /// Create instance of decomposed 'style' attribute.
        /// </summary>
        /// <param name="value">Value of the 'style' attribute.</param>
        public InlineStyleSupport(string value)
        {
            _attributes = new Hashtable();
            if (string.IsNullOrEmpty(value))
                return;
            // An empty piece, such as the one after a trailing ';', is skipped by
            // SetAttribute(string). For example "color:red;" yields the single pair color=red.
            string[] styles = value.Split(new char[] { ';' });
            foreach (string e in styles)
                SetAttribute(e);
        }

        /// <summary>
        /// Returns attributes collection.
        /// </summary>
        public ICollection Attributes
        {
            get { return _attributes.Keys; }
        } 

        /// <summary>
        /// Searches the set of one-value attributes of the current InlineStyleSupport object for the specified name.
        /// </summary>
        /// <param name="name">The name of the attribute to get</param>
        /// <returns>If the name is found, returns the attribute. Otherwise returns null</returns>
        public string GetAttribute(string name)
        {
            // Returns null both for a missing name and for a non-string value; name must not be
            // null.
            return (string)_attributes[name.ToLowerInvariant()];
        }
        
        /// <summary>
        /// Searches the set of one-value attributes of the current InlineStyleSupport object for the specified name and set its value.
        /// </summary>
        /// <param name="name">The name of the attribute to set</param>
        /// <param name="value">The value to set.</param>
        public void SetAttribute(string name, string value)
        {
            // Add it to the dictionary. This will take care of 
            // the case where it already exists.
            if (string.IsNullOrEmpty(value))
            {
                // An empty or null value deletes the entry instead of storing a blank declaration.
                RemoveAttribute(name.ToLowerInvariant());
            }
            else
                _attributes[name.ToLowerInvariant()] = value;
        }

        // utility function - sets attribute value by attribute string with two values
        public void SetAttribute(string attribute)
        {
            if (string.IsNullOrEmpty(attribute))
                return;
            string[] temp = attribute.Split(new char[] { ':' }, 2);
            if (temp.Length != 2) 
                return;
            string name = temp[0].ToLowerInvariant().Trim();
            string value = temp[1].Trim();

            // A declaration with a blank name, such as ":red", is dropped; unlike
            // SetAttribute(name, value), an empty value here is still stored.
            if (string.IsNullOrEmpty(name))
            {
                RemoveAttribute(name);
                return;
            }
            _attributes[name] = value;
        }
        
        /// <summary>
        /// Searches the set of one-value attributes of the current InlineStyleSupport object to determining whether an attribute with the specified name exists.
        /// </summary>
        /// <param name="name">The name of the attribute to find.</param>
        /// <returns>true if the attribute exists</returns>
        public bool HasAttribute(string name)
        {
            return _attributes.ContainsKey(name.ToLowerInvariant());
        }
        
        /// <summary>
        /// Removes an attribute with the specified name.
        /// </summary>
        /// <param name="name">The name of the attribute to remove from the InlineStyleSupport.</param>
        public void RemoveAttribute(string name)
        {
            if (HasAttribute(name))
                _attributes.Remove(name.ToLowerInvariant());
        }

        /// <summary>
        /// Returns string representation of this object.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Hashtable order is not insertion order, so the output may list declarations
            // differently from the input string.
            foreach (DictionaryEntry de in _attributes)
                if(!string.IsNullOrEmpty((string)de.Value))
                    sb.Append((string)de.Key + ":" + ((string)de.Value) + ";");
            return sb.ToString();
        }
    }
}
