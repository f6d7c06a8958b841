using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Threading;

namespace C1.WPF.SpellChecker
{
    /// <summary>
    /// Provides the base for <see cref="ISpellDictionary"/> interface.
    /// </summary>
    public abstract class SpellDictionaryBase : ISpellDictionary
    {
        // ** ctor

        internal SpellDictionaryBase(LandeRoChecker spell)
        {
            m_spell = spell;
            m_enabled = true;
          }

        // ** properties

        /// <summary>
        /// Gets or sets a value that determines whether a spelling dictionary is enabled.
        /// </summary>
        public virtual bool Enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }
        /// <summary>
        /// Gets the current state of this spelling dictionary.
        /// </summary>
        /// <remarks>
        /// Until a dictionary is loaded using the <see cref="Load(Stream)"/> 
        /// method, this property returns <see cref="DictionaryState.Empty"/>.
        /// </remarks>
        public DictionaryState State
        {
            get { return m_state; }
            set { m_state = value; }
        }
        /// <summary>
        /// Determines whether the dictionary is loaded and enabled.
        /// </summary>
        /// <returns>True if the dictionary is loaded and enabled.</returns>
        public bool EnsureLoaded()
        {
            // Callers treat a false result as "word not found", so disabling a dictionary hides
            // its words without unloading them.
            return State == DictionaryState.Loaded && Enabled;
        }
        /// <summary>
        /// Determines whether the specified word is in the dictionary.
        /// </summary>
        /// <param name="word">The word to verify.</param>
        /// <returns>True if the word is in the dictionary.</returns>
        public abstract bool Contains(string word);

        /// <summary>
        /// Loads a spelling dictionary from a stream.
        /// </summary>
        /// <param name="stream">The stream containing the dictionary.</param>
        /// <returns>True if the dictionary was loaded successfully.</returns>
        public abstract bool Load(Stream stream);
        /// <summary>
        /// Loads a spelling dictionary from a file.
        /// </summary>
        /// <param name="fileName">The name or path of the file containing the dictionary.</param>
        /// <returns>True if the file was loaded successfully.</returns>
        public abstract bool Load(string fileName);

        /// <summary>
        /// Loads a spelling dictionary from a given URI.
        /// The load operation is performed asynchronously.
        /// </summary>
        /// <param name="uri">The URI containing the dictionary.</param>
        /// <remarks>
        /// To monitor the progress of the method, you should handle the <see cref="LoadProgressChanged"/> event.
        /// To be notified when the load operation is complete, you should handle the <see cref="LoadCompleted"/> event.
        /// </remarks>
        public void LoadAsync(string uri)
        {
            // A relative string is resolved to an absolute address before downloading.
            LoadAsync(uri.GetAbsoluteUri());
        }
        /// <summary>
        /// Loads a spelling dictionary from a given URI.
        /// The load operation is performed asynchronously.
        /// </summary>
        /// <param name="uri">The URI containing the dictionary.</param>
        /// <remarks>
        /// To monitor the progress of the method, you should handle the <see cref="LoadProgressChanged"/> event.
        /// To be notified when the load operation is complete, you should handle the <see cref="LoadCompleted"/> event.
        /// </remarks>
        public void LoadAsync(Uri uri)
        {
            // Each call starts its own independent download; overlapping calls can finish in any
            // order, and the last one to complete sets the loaded list.
            WebClient wc = new WebClient();
            wc.OpenReadCompleted += new OpenReadCompletedEventHandler(wc_OpenReadCompleted);
            wc.DownloadProgressChanged += new DownloadProgressChangedEventHandler(wc_DownloadProgressChanged);
            wc.OpenReadAsync(uri);
        }
        void wc_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            OnLoadProgressChanged(e);
        }
        void wc_OpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            // On a download error or cancellation the current list is left untouched, but
            // LoadCompleted still fires so listeners can read e.Error.
            if (e.Error == null)
            {
                // Load's result is not passed on; listeners check State to learn whether the
                // archive was valid.
                Load(e.Result);
            }
            //
            OnLoadCompleted(e);
        }

        // ** events

        /// <summary>
        /// Occurs periodically during a call to the <see cref="LoadAsync(string)"/> method.
        /// </summary>
        public event DownloadProgressChangedEventHandler LoadProgressChanged;
        /// <summary>
        /// Raises the <see cref="LoadProgressChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="DownloadProgressChangedEventArgs"/> that contains the event data.</param>
        protected void OnLoadProgressChanged(DownloadProgressChangedEventArgs e)
        {
            // Progress events are raised on whatever context the WebClient reports on, usually the
            // one that started the call.
            if (LoadProgressChanged != null) LoadProgressChanged(this, e);
        }
        /// <summary>
        /// Occurs when the all of the data requested by a call to the <see cref="LoadAsync(string)"/> method has been received.
        /// </summary>
        public event OpenReadCompletedEventHandler LoadCompleted;
        /// <summary>
        /// Raises the <see cref="LoadCompleted"/> event.
        /// </summary>
        /// <param name="e">A <see cref="OpenReadCompletedEventArgs"/> that contains the event data.</param>
        protected void OnLoadCompleted(OpenReadCompletedEventArgs e)
        {
            if (LoadCompleted != null) LoadCompleted(this, e);
        }

        // ** implementation

        // object model
        protected DictionaryState m_state;
        protected bool m_enabled;

        protected LandeRoChecker m_spell;
    }
}
