/*
 * Two reporting helpers. ReflectedDataView adapts, through reflection, any object whose
 * GetDataView method returns a view exposing SetRowFilter(string), SetSort(string) and Refresh()
 * to IC1DataView. ZipTextWriter lets callers write text through GetWriter into a
 * deflate-compressed memory buffer. Its Finish method then inflates that buffer, applies the
 * registered string replacements line by line, and writes the result in the chosen encoding to a
 * file or a supplied stream.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Text;
using System.IO;
using C1.C1Zip;

namespace C1.Win.TalleRen {
    internal class ReflectedDataView : IC1DataView {
        private object dataView;
        private MethodInfo setRowFilterMethod;
        private MethodInfo setSortMethod;
        private MethodInfo refreshMethod;
        /// <summary>
        /// Returns null rather than a wrapper when source has no GetDataView method, when that
        /// method returns null, or when the view lacks any of the three methods, so callers can
        /// fall back; a null source throws.
        /// </summary>
        public static ReflectedDataView Create(object source)
        {
            MethodInfo getDataView = source.GetType().GetMethod("GetDataView");
            if (getDataView == null)
            {
                return null;
            }
            object view = getDataView.Invoke(source, null);
            if (view == null)
            {
                return null;
            }
            ReflectedDataView result = new ReflectedDataView(view);
            if ((result.setRowFilterMethod == null) || (result.setSortMethod == null) || (result.refreshMethod == null))
            {
                return null;
            }
            return result;
        }
        
        /// <summary>
        /// Each method is looked up by its exact signature, and a missing one leaves its field
        /// null, which Create checks.
        /// </summary>
        private ReflectedDataView(object view){
            this.dataView = view;
            this.setRowFilterMethod = dataView.GetType().GetMethod("SetRowFilter",new System.Type[] { typeof(string) });
            this.setSortMethod = dataView.GetType().GetMethod("SetSort",new System.Type[] { typeof(string) });
            this.refreshMethod = dataView.GetType().GetMethod("Refresh",new System.Type[] { });
            }

        string IC1DataView.RowFilter {
            set {
                // Refresh is required as well, because each setter reapplies the view right after
                // the change.
                if ((setRowFilterMethod == null) || (this.refreshMethod == null))
                {
                    return;
                }
                MethodInfo method = setRowFilterMethod;
                object target = dataView;
                object[] args = new object[1];
                args[0] = value;
                method.Invoke(target, args);
                this.refreshMethod.Invoke(dataView, null);
                }
            }
        
        string IC1DataView.Sort {
            set {
                if ((this.setSortMethod == null) || (this.refreshMethod == null))
                {
                    return;
                }
                MethodInfo method = this.setSortMethod;
                object target = dataView;
                object[] args = new object[1];
                args[0] = value;
                method.Invoke(target, args);
                this.refreshMethod.Invoke(dataView, null);
            }
            }

        void IC1DataView.Refresh() {
            if (this.refreshMethod != null) {
                this.refreshMethod.Invoke(dataView, null);
                }
            }
        }

    /// <summary>
    /// Replacements are applied only in Finish, so keys can be registered after the text containing
    /// them has been written.
    /// </summary>
    internal class ZipTextWriter {
        private string fileName;
        private Stream output;
        private ZipDeflateStream zipStream;
        private StreamWriter writer;
        private MemoryStream buffer;
        private Hashtable replacements;
        private Encoding encoding;

        internal ZipTextWriter(string fileName) {
            this.fileName = fileName;
            this.Initialize();
            }

        internal ZipTextWriter(Stream stream) {
            output = stream;
            this.Initialize();
            }

        private void Initialize() {
            this.buffer = new MemoryStream();
            zipStream = new ZipDeflateStream(this.buffer);
            zipStream.a(false);
            this.writer = new StreamWriter(zipStream);
            // This encoding applies only to the final output; the compressed buffer is written
            // with StreamWriter's default UTF-8.
            this.encoding = Encoding.Default;
            }

        internal string FileName {
            get {
                return fileName;
                }
            }

        internal Encoding Encoding {
            get {
                return this.encoding;
                }
            set {
                this.encoding = value;
                }
            }

        internal StreamWriter GetWriter() {
            return this.writer;
            }

        /// <summary>
        /// Call this once, after all writing. It sets writer to null, so GetWriter returns null
        /// afterwards, and a second call fails at writer.Flush.
        /// </summary>
        internal void Finish() {
            this.writer.Flush();
            this.zipStream.Flush();
            buffer.Position = 0;
            this.writer = null;
            if (fileName != null) {
                // A named file is created or overwritten here and closed at the end, whereas a
                // supplied stream is only flushed and left open.
                output = new FileStream(fileName, FileMode.Create);
                }
            ZipInflateStream inflater = new ZipInflateStream(this.buffer);
            StreamReader reader = new StreamReader(inflater);
            StreamWriter target = new StreamWriter(this.output, this.encoding);
            string line;
            line = reader.ReadLine();
            while (line != null) {
                if (this.replacements != null) {
                    // Keys are applied in Hashtable order, which is unspecified, so if one
                    // replacement value contains another key the result can vary.
                    foreach (string key in this.replacements.Keys) {
                        line = line.Replace(key, (string)this.replacements[key]);
                        }
                    }
                // WriteLine ends every line, including the last, with the writer's newline,
                // whatever line breaks the original text used.
                target.WriteLine(line);
                line = reader.ReadLine();
                }
            target.Flush();
            this.buffer.Close();
            if (fileName != null) {
                this.output.Close();
                }
            }

        internal void AddReplacement(string key, string value) {
            if (this.replacements == null) {
                this.replacements = new Hashtable();
                }
            // Hashtable.Add throws when the key is already registered.
            this.replacements.Add(key, value);
            }

        internal void AddReplacements(IDictionary values) {
            if ((values != null) && (values.Count > 0)) {
                foreach (string key in values.Keys) {
                    this.AddReplacement(key, (string)values[key]);
                    }
                }
            // This finishes the output, so it must be the last call on the writer.
            this.Finish();
            }
        }
    }
