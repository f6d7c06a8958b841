/*
 * Holds one document loaded from a storage path and tracks whether it changed and when it was last
 * used and saved. Subclasses supply CreateDocument and SaveDocument. A polling manager reads
 * IsExpired and NeedSave to decide when to write the document back or drop it.
 */
using C1.Storage;
using System;
using System.IO;

namespace C1.Web.Api
{
    abstract class DocumentCacheBase : IDisposable
    {
        public DocumentCacheBase(string documentPath)
        {
            // Both properties must be set before CreateDocument runs, because the subclass
            // override reads them. That override runs before the subclass constructor body.
            DocumentPath = documentPath;
            FileStorage = StorageProviderManager.GetFileStorage(documentPath, null);

            Instance = CreateDocument();
            Changed = false;
            LastActiveTime = DateTime.Now;
            LastSaveTime = DateTime.Now;
        }

        protected abstract object CreateDocument();

        protected abstract void SaveDocument(Stream stream);

        internal string DocumentPath { get; private set; }
        internal IFileStorage FileStorage { get; private set; }
        internal object Instance { get; private set; }
        internal bool Changed { get; set; }
        internal DateTime LastActiveTime { get; set; }
        internal DateTime LastSaveTime { get; set; }

        /// <summary>
        /// A document expires after 10 minutes (600 s) without access. Automatic saves come at most
        /// once every 5 seconds while it has changes.
        /// </summary>
        const int DefaultValidDurationBySeconds = 10 * 60;
        const int DefaultSaveDurationBySeconds = 5;

        internal bool ReadOnly
        {
            get
            {
                return FileStorage.ReadOnly;
            }
        }
        internal virtual bool IsExpired
        {
            get
            {
                return DateTime.Now - LastActiveTime > new TimeSpan(0, 0, DefaultValidDurationBySeconds);
            }
        }

        internal virtual bool NeedSave
        {
            get
            {
                // Only changed documents qualify, and only once more than 5 seconds have passed
                // since the last save.
                return Changed && DateTime.Now - LastSaveTime > new TimeSpan(0, 0, DefaultSaveDurationBySeconds);
            }
        }

        internal virtual void DisposeDocument()
        {
            IDisposable idoc = Instance as IDisposable;
            if (idoc != null)
            {
                idoc.Dispose();
            }
        }

        /// <summary>
        /// On read-only storage this does nothing and Changed stays true.
        /// </summary>
        internal void Save()
        {
            if (!ReadOnly)
            {
                LastSaveTime = DateTime.Now; //Actions like poll will call time grid, which will lead the 'save' function to be invoked a lot.
                                             //It influence the preview effect, so trace the time to avoid frequent io call.
                using (MemoryStream ms = new MemoryStream())
                {
                    SaveDocument(ms);
                    // Rewinds the stream so the storage reads the saved bytes from the start.
                    ms.Position = 0;
                    FileStorage.Write(ms);
                    // Changed is cleared only after the write returns. If writing throws, the
                    // document still counts as changed.
                    Changed = false;
                }
            }
        }

        public void Dispose()
        {
            // The finally block disposes the document even if saving throws. The save exception
            // still propagates to the caller.
            try
            {
                if (Changed)
                {
                    Save();
                }
            }
            finally
            {
                DisposeDocument();
            }
        }
    }
}
