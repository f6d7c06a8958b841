namespace nu.validator.htmlparser.impl
{
    /// <summary>
    /// An CDATA-only subset of SAX2 Attributes that allows preservation of the
    /// internal encoding of attribute values. Note that total attribute count
    /// is an int rather than a char even though SAX2 uses chars for getting the
    /// attribute count.
    /// </summary>
    internal interface Attributes
    {
        /// <returns>Attribute count</returns>
        /// <seealso cref="System.Xml.SAX2.Attributes.length()"/>
        int getLength();

        /// <summary>Returns attribute namespace at index.</summary>
        /// <param name="index"/>
        /// <seealso cref="System.Xml.SAX2.Attributes.getURI(int)"/>
        string getURI(int index);

        /// <summary>Returns attribute local name at index.</summary>
        /// <param name="index"/>
        /// <seealso cref="System.Xml.SAX2.Attributes.getLocalName(int)"/>
        string getLocalName(int index);

        /// <summary>Returns attribute qName at index.</summary>
        /// <param name="index"/>
        /// <seealso cref="System.Xml.SAX2.Attributes.getQName(int)"/>
        string getQName(int index);

        /// <summary>Returns attribute type at index.</summary>
        /// <param name="index"/>
        /// <seealso cref="System.Xml.SAX2.Attributes.getType(int)"/>
        string getType(int index);

        /// <summary>
        /// Returns semi-precious (cf. gold!) attribute value at index.
        /// @throws UnsupportedOperationException
        /// if called on an nu.validator.htmlparser.impl.AttributesImpl that was initialized
        /// using setAttributesNoCopy or CloneableAttributesImpl
        /// </summary>
        /// <param name="index"/>
        /// <returns></returns>
        /// <seealso cref="System.Xml.SAX2.Attributes.getValue(int)"/>
        string getValue(int index);

        /// <param name="uri"/>
        /// <param name="localName"/>
        /// <returns></returns>
        /// <seealso cref="System.Xml.SAX2.Attributes.getIndex(String,String)"/>
        int getIndex(string uri, string localName);

        /// <param name="qName"/>
        /// <returns></returns>
        /// <seealso cref="System.Xml.SAX2.Attributes.getIndex(String)"/>
        int getIndex(string qName);

        /// <param name="uri"/>
        /// <param name="localName"/>
        /// <returns></returns>
        /// <seealso cref="System.Xml.SAX2.Attributes.getType(String,String)"/>
        string getType(string uri, string localName);

        /// <param name="qName"/>
        /// <returns></returns>
        /// <seealso cref="System.Xml.SAX2.Attributes.getType(String)"/>
        string getType(string qName);

        /// <summary>
        /// @throws UnsupportedOperationException
        /// if called on an nu.validator.htmlparser.impl.AttributesImpl that was initialized
        /// using setAttributesNoCopy or CloneableAttributesImpl
        /// </summary>
        /// <param name="uri"/>
        /// <param name="localName"/>
        /// <returns></returns>
        /// <seealso cref="System.Xml.SAX2.Attributes.getValue(String,String)"/>
        string getValue(string uri, string localName);

        /// <summary>
        /// @throws UnsupportedOperationException
        /// if called on an nu.validator.htmlparser.impl.AttributesImpl that was initialized
        /// using setAttributesNoCopy or CloneableAttributesImpl
        /// </summary>
        /// <param name="qName"/>
        /// <returns></returns>
        /// <seealso cref="System.Xml.SAX2.Attributes.getValue(String)"/>
        string getValue(string qName);
    }
}
