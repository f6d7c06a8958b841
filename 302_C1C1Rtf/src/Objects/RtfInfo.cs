/*
 * Holds the document's summary metadata (title, author, operator, subject, keywords, company,
 * manager, comment, version, and creation and revision times), fills it from an RTF \info group or
 * from XML, and writes it back out. Init supplies the defaults at construction and again after
 * Reset. The string getters turn null into "" and the keywords getter turns null into an empty
 * array, so both writers can test Length directly. The RTF reader sends each text element to the
 * field named by the control word that came just before it. The two writers emit only non-empty
 * values, except the two timestamps, which are always written.
 */
using System;
using System.Text;
using System.Xml;
using C1.C1Rtf.Objects;
using System.ComponentModel;


namespace C1.C1Rtf.Objects
{
    /// <summary>This class allow to set and retrieve document informations.</summary>
    internal class RtfInfo : RtfObject, IC1RtfInfo
    {
        /// <summary>
        /// Any of these strings may be null after a setter call; the getters, not the fields,
        /// guarantee non-null results.
        /// </summary>
        private string _title;
        private string _author;
        private string _operator;
        /// <summary>
        /// Both times start with the same local DateTime.Now value taken in Init.
        /// </summary>
        private DateTime _create;
        private DateTime _revision;
        private string _subject;
        /// <summary>
        /// Filled by splitting the \keywords text, so it can hold empty or untrimmed entries; Write
        /// trims them and skips blank ones.
        /// </summary>
        private string[] _keywords;
        private string _company;
        private string _manager;
        private string _comment;
        /// <summary>
        /// A value of 0 means "not set" to the RTF writer, which then omits \version.
        /// </summary>
        private int _version;

        /// <summary>
        /// Init runs here so a fresh object already has a title, author, operator and times before
        /// any Read.
        /// </summary>
        internal RtfInfo(RtfInnerDocument owner)
            : base(owner)
        {
            Init();
        }

        /// <summary>
        /// Assigns only the title, author, operator and the two times; subject, keywords, company,
        /// manager, comment and version are not touched here.
        /// </summary>
        private void Init()
        {
            _title = "Unknown";
            _author = _operator = "C1Rtf";
            // DateTime.Now is evaluated once in the chained assignment, so creation and revision
            // times are identical to the tick.
            _create = _revision = DateTime.Now;
        }

        #region Public
        /// <summary>Gets or sets the title of an document information.</summary>
        [DefaultValue("Unknown")]
        [Description("The title of the RTF document.")]
        [Browsable(true)]
        public string Title
        {
            get
            {
                // Mapping null to "" lets Write call Title.Length without a null check; setting
                // Title to null therefore suppresses the \title group.
                if (_title != null)
                {
                    return _title;
                }
                return "";
            }
            set
            {
                _title = value;
            }
        }

        /// <summary>Gets or sets the author name of an document information.</summary>
        [Browsable(true)]
        [Description("The author name of the RTF document.")]
        [DefaultValue("C1Rtf")]
        public string Author
        {
            get
            {
                if (_author != null)
                {
                    return _author;
                }
                return "";
            }
            set
            {
                _author = value;
            }
        }

        /// <summary>Gets or sets the operator name of an document information.</summary>
        [DefaultValue("C1Rtf")]
        [Description("The operator name of the RTF document.")]
        [Browsable(true)]
        public string Operator
        {
            get
            {
                if (_operator != null)
                {
                    return _operator;
                }
                return "";
            }
            set
            {
                _operator = value;
            }
        }

        /// <summary>Gets or sets the date-time of the RTF document creation.</summary>
        [Description("The creation time of the RTF document.")]
        [Browsable(true)]
        public DateTime CreationTime
        {
            get
            {
                return _create;
            }
            set
            {
                _create = value;
            }
        }

        /// <summary>Gets or sets date-time of the last modified RTF document.</summary>
        [Browsable(true)]
        [Description("The modified time of the RTF document.")]
        public DateTime RevisionTime
        {
            get
            {
                return _revision;
            }
            set
            {
                _revision = value;
            }
        }

        /// <summary>Gets or sets the subject of the document information.</summary>
        [DefaultValue("")]
        [Browsable(true)]
        [Description("The subject of the RTF document.")]
        public string Subject
        {
            get
            {
                if (_subject != null)
                {
                    return _subject;
                }
                return "";
            }
            set
            {
                _subject = value;
            }
        }

        /// <summary> Gets or sets the keywords array of the document information.</summary>
        [Browsable(true)]
        [Description("The keywords array for the RTF document.")]
        [TypeConverter(typeof(ArrayConverter))]
        public string[] Keywords
        {
            get
            {
                if (_keywords != null)
                {
                    return _keywords;
                }
                // A new zero-length array is returned on each call while the field is null, so
                // Write sees Length 0 and skips \keywords.
                return new string[0];
            }
            set
            {
                _keywords = value;
            }
        }

        /// <summary>Gets or sets the company name of the document information.</summary>
        [DefaultValue("")]
        [Browsable(true)]
        [Description("The company name for the RTF document.")]
        public string Company
        {
            get
            {
                if (_company != null)
                {
                    return _company;
                }
                return "";
            }
            set
            {
                _company = value;
            }
        }

        /// <summary>Gets or sets the manager name of the document information.</summary>
        [DefaultValue("")]
        [Browsable(true)]
        [Description("The manager name of the author.")]
        public string Manager
        {
            get
            {
                if (_manager != null)
                {
                    return _manager;
                }
                return "";
            }
            set
            {
                _manager = value;
            }
        }

        /// <summary>Gets or sets the comment for the document information.</summary>
        [Description("The comment for the RTF document.")]
        [DefaultValue("")]
        [Browsable(true)]
        public string Comment
        {
            get
            {
                if (_comment != null)
                {
                    return _comment;
                }
                return "";
            }
            set
            {
                _comment = value;
            }
        }

        /// <summary>Gets or sets the version of the document information.</summary>
        [DefaultValue(0)]
        [Browsable(true)]
        [Description("The version number for the RTF document.")]
        public int Version
        {
            get
            {
                return _version;
            }
            set
            {
                _version = value;
            }
        }
        #endregion

        internal override void Read(RtfReader reader)
        {
            // Remembers the most recent control word other than creatim and revtim. Later text
            // elements are assigned by this name until another control word replaces it. If a
            // title reaches the reader as two text elements, the second overwrites the first.
            string name = "";
            // The starting depth marks the \info group. Reading stops once a closed group leaves
            // the reader shallower than this.
            int depth = reader.Depth;
            while (reader.Read())
            {
                switch (reader.ElementType)
                {
                    case RtfElementType.NameAttribure:
                        RtfNameElement nameElem = (RtfNameElement)reader.Element;
                        switch (nameElem.Name)
                        {
                            // The timestamp's sub-words (year, month and so on) are handed to
                            // RtfDateTime, which reads them from the same reader before control
                            // returns here.
                            case "creatim":
                                RtfDateTime create = new RtfDateTime();
                                create.Read(reader);
                                _create = create.DateTime;
                                break;
                            case "revtim":
                                RtfDateTime rev = new RtfDateTime();
                                rev.Read(reader);
                                _revision = rev.DateTime;
                                break;
                            default:
                                // Unrecognised names are still remembered, so text that follows
                                // them finds no case below and is discarded instead of going to
                                // the previous field.
                                name = nameElem.Name;
                                break;
                        }
                        break;
                    case RtfElementType.TextAttribute:
                        RtfTextElement text = (RtfTextElement)reader.Element;
                        switch (name)
                        {
                            case "title":
                                _title = text.Text;
                                break;
                            case "author":
                                _author = text.Text;
                                break;
                            case "operator":
                                _operator = text.Text;
                                break;
                            case "subject":
                                _subject = text.Text;
                                break;
                            case "keywords":
                                // keywords max contains 294 characters.
                                _keywords = text.Text.Split(new char[] { ',', ';' });
                                break;
                            case "company":
                                _company = text.Text;
                                break;
                            case "manager":
                                _manager = text.Text;
                                break;
                            case "doccomm":
                                _comment = text.Text;
                                break;
                        }
                        break;
                    case RtfElementType.NumberAttribure:
                        RtfNumberElement number = (RtfNumberElement)reader.Element;
                        // Only \version is taken from numeric words; any other number is ignored
                        // rather than passed to RtfFormat.
                        switch (reader.Name)
                        {
                            case "version":
                                _version = number.Number;
                                break;
                        }
                        break;
                    case RtfElementType.OrdinaryGroup:
                        RtfGroupElement group = (RtfGroupElement)reader.Element;
                        {
                            // The closing brace of the \info group ends the read. Any other group
                            // event must not be shallower than the start, which RtfTest checks.
                            if (depth > reader.Depth && group.Clossed) { return; }
                            else
                            {
                                C1RtfDocument.RtfTest(depth <= reader.Depth);
                            }
                        }
                        break;
                    // Specific groups, line breaks and semicolons carry nothing for the metadata.
                    // Element types with no case are skipped silently.
                    case RtfElementType.SpecificGroup:
                        break;
                    case RtfElementType.NewLine:
                        break;
                    case RtfElementType.Semicolon:
                        break;
                }
            }
        }
        /// <summary>
        /// Writes {\info ...} with one sub-group per non-empty field. Because Title defaults to
        /// "Unknown" and Author and Operator to "C1Rtf", those three appear unless they are
        /// cleared.
        /// </summary>
        internal override void Write(RtfWriter writer)
        {
            writer.WriteStartGroup(); // Begin info group
            writer.WriteName("info");
            if (Title.Length > 0)
            {
                writer.WriteStartGroup(); // Begin title
                writer.WriteName("title");
                writer.WriteText(Title);
                writer.WriteEndGroup(); // End title
            }
            if (Author.Length > 0)
            {
                writer.WriteStartGroup(); // Begin author
                writer.WriteName("author");
                writer.WriteText(Author);
                writer.WriteEndGroup(); // End author
            }
            if (Operator.Length > 0)
            {
                writer.WriteStartGroup(); // Begin operator
                writer.WriteName("operator");
                writer.WriteText(Operator);
                writer.WriteEndGroup(); // End operator
            }
            // The two timestamp groups are written unconditionally, with RtfDateTime producing
            // their contents.
            writer.WriteStartGroup(); // Begin creatim
            writer.WriteName("creatim");

            RtfDateTime dt = new RtfDateTime(CreationTime);
            dt.Write(writer);

            writer.WriteEndGroup(); // End creatim
            writer.WriteStartGroup(); // Begin revtim
            writer.WriteName("revtim");

            dt = new RtfDateTime(RevisionTime);
            dt.Write(writer);

            writer.WriteEndGroup(); // End revtim
            if (Subject.Length > 0)
            {
                writer.WriteStartGroup(); // Begin subject
                writer.WriteName("subject");
                writer.WriteText(Subject);
                writer.WriteEndGroup(); // End subject
            }
            if (Keywords.Length > 0)
            {
                writer.WriteStartGroup(); // Begin keywords
                writer.WriteName("keywords");

                // Joins the keywords with ','. Each entry is trimmed and blank or null entries are
                // left out, so { " x ", "y" } becomes "x,y".
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < Keywords.Length; i++)
                {
                    string str = Keywords[i];
                    if (str != null && str.Trim().Length != 0)
                    {
                        if (i > 0)
                        {
                            sb.Append(',');
                        }
                        sb.Append(str.Trim());
                    }
                }
                writer.WriteText(sb.ToString());
                writer.WriteEndGroup(); // End keywords
            }
            // Zero is treated as unset, so a document cannot record version 0 explicitly.
            if (Version != 0)
            {
                writer.WriteStartGroup(); // Begin version
                writer.WriteNumber("version", Version);
                writer.WriteEndGroup(); // End version
            }
            if (Company.Length > 0)
            {
                writer.WriteStartGroup(); // Begin company
                writer.WriteName("company");
                writer.WriteText(Company);
                writer.WriteEndGroup(); // End company
            }
            if (Manager.Length > 0)
            {
                writer.WriteStartGroup(); // Begin manager
                writer.WriteName("manager");
                writer.WriteText(Manager);
                writer.WriteEndGroup(); // End manager
            }
            if (Comment.Length > 0)
            {
                writer.WriteStartGroup(); // Begin doccomm
                writer.WriteName("doccomm");
                writer.WriteText(Comment);
                writer.WriteEndGroup(); // End doccomm
            }
            writer.WriteEndGroup(); // End info group
        }

        #region Xml document information
        /// <summary>
        /// Reads until the reader is exhausted, with no depth limit. Elements are matched on
        /// reader.Name, and only Title, Author, Created, LastSaved and Company are recognised.
        /// ReadString takes the element's text content.
        /// </summary>
        internal override void Read(XmlReader reader)
        {
            string name;
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        name = reader.Name;
                        switch (name)
                        {
                            case "Title":
                                _title = reader.ReadString();
                                break;
                            case "Author":
                                _author = reader.ReadString();
                                break;
                            case "Created":
                                RtfDateTime create = new RtfDateTime();
                                create.Read(reader);
                                _create = create.DateTime;
                                break;
                            case "LastSaved":
                                RtfDateTime rev = new RtfDateTime();
                                rev.Read(reader);
                                _revision = rev.DateTime;
                                break;
                            case "Company":
                                _company = reader.ReadString();
                                break;
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Writes an Office DocumentProperties element. The getters never return null, so the
        /// Length tests alone decide which optional elements appear. Created and LastSaved are
        /// always present.
        /// </summary>
        internal override void Write(XmlWriter writer)
        {
            string wordNS = "urn:schemas-microsoft-com:office:office";
            writer.WriteStartElement("o", "DocumentProperties", wordNS);

            if (Title != null && Title.Length > 0)
            {
                writer.WriteStartElement("o", "Title", wordNS);
                writer.WriteString(Title);
                writer.WriteEndElement();
            }
            if (Author != null && Author.Length > 0)
            {
                // The same author value is written both as Author and as LastAuthor, because only
                // one author name is kept.
                writer.WriteStartElement("o", "Author", wordNS);
                writer.WriteString(Author);
                writer.WriteEndElement();
                writer.WriteStartElement("o", "LastAuthor", wordNS);
                writer.WriteString(Author);
                writer.WriteEndElement();
            }
            writer.WriteStartElement("o", "Created", wordNS);

            RtfDateTime dt = new RtfDateTime(CreationTime);
            dt.Write(writer);

            writer.WriteEndElement();
            writer.WriteStartElement("o", "LastSaved", wordNS);
            dt = new RtfDateTime(RevisionTime);
            dt.Write(writer);

            writer.WriteEndElement();
            if (Company != null && Company.Length > 0)
            {
                writer.WriteStartElement("o", "Company", wordNS);
                writer.WriteString(Company);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }
        #endregion
        /// <summary>
        /// After the base state is cleared, Init restores the default title, author and operator
        /// and takes a new DateTime.Now for both times.
        /// </summary>
        internal override void Reset()
        {
            base.Reset();
            Init();
        }
    }
}
