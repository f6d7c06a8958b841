/*
 * Bundles an HttpWebRequest with a byte buffer and an image-format string.
 */
using System.Net;

namespace C1.WPF.RichTextBox.Documents
{
    internal class AsyncObject
    {
        public HttpWebRequest WebRequest { get; set; }
        public byte[] Data { get; set; }
        public string ImageFormat { get; set; }
    }
}
