/*
 * Holds the extracted text of each page, keyed by page number, with a flag per page that
 * FindIndexes.Fix sets when it replaces that text. ToString concatenates all page texts in
 * dictionary enumeration order, and GetPageNumberByIndex maps a character offset in that
 * concatenation back to its page.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace C1.WPF.ReportViewer
{
    internal class PageTexts
    {
        public Dictionary<int, PageText> Texts
        {
            get;
            set;
        }

        public PageTexts()
        {
            this.Texts = new Dictionary<int, PageText>();
        }

        public void Add(int pageNumber, PageText text)
        {
            // An existing entry for the same page is overwritten rather than causing an exception.
            this.Texts[pageNumber] = text;
        }

        public override string ToString()            {
            StringBuilder result = new StringBuilder();

            foreach (KeyValuePair<int, PageText> pair in this.Texts)
            {
                result.Append(pair.Value);
            }
            return result.ToString();
        }

        /// <summary>
        /// Adds up text lengths until the offset falls inside one page. Example: page 1 of length
        /// 10, then page 2 of length 5, offset 12: 12 is not below 10, but it is below 15, so page
        /// 2 is returned. An offset past the end gives 0. Each page's Text must be non-null,
        /// because its Length is read.
        /// </summary>
        public int GetPageNumberByIndex(int index)
        {
            int count = 0;
            foreach (KeyValuePair<int, PageText> pair in this.Texts)
            {
                count += pair.Value.Text.Length;
                if (index < count)
                {
                    return pair.Key;
                }
            }
            return 0;
        }
    }

    internal class PageText
    {
        string _text;

        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                this._text = value;
            }
        }

        public PageText(string text)
        {
            this.Text = text;
            this.IsFixed = false;
        }

        public override string ToString()
        {
            return this.Text;
        }

        public bool IsFixed
        {
            get;
            set;
        }
    }

}
