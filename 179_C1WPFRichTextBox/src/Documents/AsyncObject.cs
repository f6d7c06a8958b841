/*
 * Holds the web request, received bytes and image format string of one asynchronous download.
 */
using System.Net;

namespace C1.WPF.RichTextBox.Documents
{
    internal class AsyncObject
    {
        public HttpWebRequest WebRequest
        {
            get;
            set;
        }
        public byte[] Data
        {
            get;
            set;
        }
        public string ImageFormat
        {
            get;
            set;
        }
    }
}
