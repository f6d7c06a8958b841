namespace nu.validator.htmlparser.common
{
    using nu.validator.htmlparser.impl;

    /// <summary>
    /// This interface abstracts the interface between the tokenizer/tree
    /// builder and the content sink they are tokenizing for so that a content
    /// sink may implement both the SAX2 interface and the tokenizer/tree builder
    /// interface without the tokenizer or the tree builder width having to be
    /// aware of the SAX2 interface.
    /// </summary>
    internal interface TokenHandler
    {
        /// <summary>
        /// The first method called by Tokenizer. Can be used for initizaling
        /// tokenizers.
        /// </summary>
        void startTokenization(Tokenizer self);

        /// <summary>
        /// True if the recipient of SAX events wants comment nodes. If false, the
        /// tokenizer will not construct the comment strings but will still check
        /// for comment syntax validity.
        /// </summary>
        /// <returns>True if the handler wants comments</returns>
        bool wantsComments();

        /// <summary>
        /// Signals a doctype.
        /// </summary>
        /// <param name="name">The name of the token</param>
        /// <param name="publicIdentifier">Null if not set</param>
        /// <param name="systemIdentifier">Null if not set</param>
        /// <param name="forceQuirks">
        /// True if the force-quirks flag was set in the doctype token
        /// or after bogus doctype parsing.
        /// </param>
        void doctype(string name, string publicIdentifier,
            string systemIdentifier, bool forceQuirks);

        /// <summary>Signals a start tag in the infoset.</summary>
        /// <param name="eltName">
        /// An elementName object representing the element. The prefix field will be null.
        /// </param>
        /// <param name="attributes">
        /// The attributes. Unprefixed name corresponds to qName and has a null
        /// namespace. Prefixed name maps to namespace URI correctly, but wants
        /// to have a defaulted namespace.
        /// </param>
        /// <param name="selfClosing">
        /// True if the tag ends with a slash (self-closing).
        /// </param>
        void startTag(ElementName eltName, HtmlAttributes attributes,
            bool selfClosing);

        /// <summary>Signals an end tag in the infoset.</summary>
        /// <param name="eltName">
        /// An elementName object representing the element. The prefix field will be null.
        /// </param>
        void endTag(ElementName eltName);

        /// <summary>Signals a comment in the infoset.</summary>
        /// <param name="buf"/>
        /// <param name="start"/>
        /// <param name="length"/>
        void comment(char[] buf, int start, int length);

        /// <summary>
        /// Signals character data: length characters of buf starting at start. The buffer may be
        /// reused after endTokenization.
        /// </summary>
        void characters(char[] buf, int start, int length);

        /// <summary>Signals EOF in the infoset.</summary>
        void eof();

        /// <summary>
        /// Signals in the rough in time when it is safe to release buffers that may
        /// have been passed to characters.
        /// </summary>
        void endTokenization();

        /// <summary>
        /// Signals to the recipient that we are inside foreign content. Partially
        /// mitigates a bug in Tokenizer.
        /// </summary>
        bool inForeign();
    }
}
