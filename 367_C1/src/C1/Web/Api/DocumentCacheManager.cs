/*
 * Keeps a static map from path to cached document and starts a worker thread on first access.
 * Every 200 ms the worker saves changed documents and removes those idle too long. Callers fetch
 * documents with GetDocument, flag edits with SetChanged, and can force a write with
 * EnsureDocumentSave or drop an entry with Remove.
 */
using C1.ZenraFen;
using C1.Web.Api.Excel;
using C1.Web.Api.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace C1.Web.Api
{
    static class DocumentCacheManager
    {
        static int _cacheProcessInterval = 200;
        static readonly Thread _cacheProcessThread = new Thread(new CacheProcessTask().Run);

        static void ActiveCacheProcess()
        {
            // While the worker sleeps its state is WaitSleepJoin, not Running, so Start is
            // attempted again. Starting an already started thread throws, and the empty catch
            // absorbs that.
            if (_cacheProcessThread.ThreadState != ThreadState.Running)
            {
                try
                {
                    _cacheProcessThread.Start();
                }
                catch
                {

                }
            }
        }

        static readonly Dictionary<string, DocumentCacheBase> _documentCaches = new Dictionary<string, DocumentCacheBase>();

        /// <summary>
        /// A writable request on read-only storage throws. If the cached instance is not a T, null
        /// is returned.
        /// </summary>
        internal static T GetDocument<T>(string path, bool writable = false) where T : class
        {
            ActiveCacheProcess();
            var cache = GetDocumentCache<T>(path);
            if (writable && cache.ReadOnly)
            {
                throw new InvalidOperationException(string.Format(Resources.FileReadOnly,path));
            }
            return cache.Instance as T;
        }

        static DocumentCacheBase GetDocumentCache<T>(string path) where T : class
        {
            // A hit refreshes LastActiveTime, which restarts the 10-minute expiry.
            if (_documentCaches.Keys.Contains(path))
            {
                _documentCaches[path].LastActiveTime = DateTime.Now;
                return _documentCaches[path];
            }
            // Only C1XLBook is supported. Any other T on a cache miss throws
            // NotSupportedException.
            if (typeof(T)==typeof(C1XLBook))
            {
                ZenraFenDocumentCache cache = new ZenraFenDocumentCache(path);
               _documentCaches.Add(path, cache);

                return cache;
            }            
            throw new NotSupportedException();
        }

        internal static void EnsureDocumentSave(string path)
        {
            try
            {
                // Saves only when there are pending changes, and swallows any save error.
                if (_documentCaches.Keys.Contains(path) && _documentCaches[path].Changed)
                {
                    _documentCaches[path].Save();
                }
            }catch
            {
                
            }

        }

        internal static void SetChanged(string path)
        {
            // Unknown paths are ignored.
            if (_documentCaches.Keys.Contains(path))
            {
                _documentCaches[path].Changed = true;
            }
        }

        /// <summary>
        /// Only call the method to force the cache expired
        /// </summary>
        internal static void Remove(string path)
        {
            if (_documentCaches.Keys.Contains(path))
            {
                // Disposing saves pending changes before the document is released. The entry is
                // removed only if Dispose does not throw.
                _documentCaches[path].Dispose();
                _documentCaches.Remove(path);
            }
        }

        internal class CacheProcessTask
        {
            public void Run()
            {
                while (true)
                {
                    try
                    {
                        // Exceptions are discarded so one failing document does not end the loop.
                        Process();
                    }catch
                    {

                    }
                    Thread.Sleep(_cacheProcessInterval);
                }
            }

            void Process()
            {
                // Iterates over a copy of the keys because Remove deletes entries during the loop.
                foreach(var path in _documentCaches.Keys.ToArray())
                {
                    if(_documentCaches[path].NeedSave && !_documentCaches[path].ReadOnly)
                    {
                        _documentCaches[path].Save();
                    }

                    if(_documentCaches[path].IsExpired)
                    {
                        Remove(path);
                    }
                }
            }
        }
    }
}
