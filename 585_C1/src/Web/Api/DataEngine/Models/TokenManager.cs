/*
 * Tracks background query tasks by a GUID token so a client can start work, poll its status, fetch
 * its result or cancel it. Register stores the task, its cancellation source and the request view
 * under a new key, and UpdateStatus maps the task's state onto the stored Token. GetResultData
 * turns a finished result into rows of field-name/value dictionaries shaped by the view and then
 * forgets the token; Cancel signals the source and forgets it too. All state lives in three static
 * dictionaries that share one key, and every public method reads or writes them only under a
 * single lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using C1.Web.Api.DataEngine.Localization;

namespace C1.Web.Api.DataEngine.Models
{
    internal class TokenManager
    {
        public static bool HasToken(string token)
        {
            lock (_lock) return _tasks.ContainsKey(token);
        }

        public static Task GetTask(string token)
        {
            // HasToken takes the same lock again; a C# lock is reentrant on one thread, so this
            // cannot deadlock. Unknown or cleared tokens give null.
            lock (_lock) return HasToken(token) ? _tasks[token] : null;
        }

        /// <summary>
        /// The returned Token is the stored instance, with its status already mapped from the task,
        /// so a task that finished before registration reports Completed at once.
        /// </summary>
        public static Token Register(Task<Dictionary<object[], object[]>> task, CancellationTokenSource cancelSource, Dictionary<string, object> view)
        {
            // A random GUID makes collisions negligible; Dictionary.Add would throw on a duplicate
            // key.
            var key = Guid.NewGuid().ToString();

            lock (_lock)
            {
                _sources.Add(key, cancelSource);
                _tasks.Add(key, task);

                Token token = new Token() { Key = key, View = view };
                _tokens.Add(key, token);
                return UpdateStatus(key);
            }
        }

        public static Token UpdateStatus(string token)
        {
            // This lock covers the whole if/else below; the token needs entries in both _tokens
            // and _tasks.
            lock (_lock)
            if (_tokens.ContainsKey(token) && _tasks.ContainsKey(token))
            {
                var data = _tokens[token];
                var task = _tasks[token];
                // Created, waiting and running task states all fall to the default branch and read
                // as Executing.
                switch (task.Status)
                {
                    case TaskStatus.RanToCompletion:
                        data.Status = ExecutingStatus.Completed;
                        break;
                    case TaskStatus.Canceled:
                        data.Status = ExecutingStatus.Cancelled;
                        break;
                    case TaskStatus.Faulted:
                        data.Status = ExecutingStatus.Exception;
                        data.Error = EngineProcessor.GetInnerExceptionInfor(task.Exception);
                        break;
                    default:
                        data.Status = ExecutingStatus.Executing;
                        break;
                }
                return data;
            }
            else
            {
                // An unknown or already cleared token gives a fresh Token that is never stored, so
                // callers never receive null.
                return new Token() { Key = token, Status = ExecutingStatus.Exception, Error = EngineProcessor.GetNotFindKey(token) };
            }
        }

        /// <summary>
        /// Runs the callback on the stored Token while holding the lock, so its changes cannot
        /// interleave with other calls; only a _tokens entry is required.
        /// </summary>
        public static Token UpdateStatus(string token, Action<Token> updateToken)
        {
            lock (_lock)
            if (_tokens.ContainsKey(token))
            {
                var data = _tokens[token];
                updateToken(data);
                // The same instance is returned even if the callback removed the token from the
                // tables.
                return data;
            }
            else
            {
                return new Token() { Key = token, Status = ExecutingStatus.Exception, Error = EngineProcessor.GetNotFindKey(token) };
            }

        }

        public static object GetResultData(string token)
        {
            lock (_lock)
            {
            var status = UpdateStatus(token);
            string error = null;
            object data = null;
            switch (status.Status)
            {
                // Errors use fixed resource messages; the detailed status.Error is not copied into
                // the reply.
                case ExecutingStatus.Cancelled:
                    error = Resources.OperationCancelled;
                    break;
                case ExecutingStatus.Executing:
                    error = Resources.OperationBeingExcuted;
                    break;
                case ExecutingStatus.Exception:
                    error = Resources.ErrorOccured;
                    break;
                case ExecutingStatus.Completed:
                    // Completed means RanToCompletion, so Result does not block. Clearing right
                    // away means a second fetch for this token finds nothing and reports
                    // ErrorOccured.
                    data = GetFormattedData(_tasks[token].Result, status.View);
                    Clear(token);
                    break;
            }
            return new ExecuteData() { Error = error, Data = data };
            }
        }

        /// <summary>
        /// The callback marks any stored token that has not failed as Cancelled, signals its
        /// cancellation source and clears it, so the return below happens then; only tokens
        /// already in Exception status go on to signal the cancellation source below.
        /// </summary>
        public static Token Cancel(string token)
        {
            lock (_lock)
            {
            var result = UpdateStatus(token, t =>
            {
                if (t.Status != ExecutingStatus.Exception) { t.ResetStatus(); t.Status = ExecutingStatus.Cancelled; if (_sources.ContainsKey(token) && _sources[token] != null) _sources[token].Cancel(); Clear(token); }
            });
            if (result.Status != default(ExecutingStatus))
            {
                return result;
            }
            // From here on, a token that still has a source is cancelled and re-read from its
            // task; one without a source is reported as not found.
            if (_sources.ContainsKey(token))
            {
                try
                {
                    _sources[token].Cancel();

                    // Re-reading returns the stored token with freshly mapped status, so a faulted
                    // task stays Exception.
                    result = UpdateStatus(token);
                }
                catch (Exception e)
                {
                    // Any exception from Cancel or the re-read becomes an Exception-status result
                    // instead of escaping.
                    result.Error = EngineProcessor.GetInnerExceptionInfor(e);
                    result.Status = ExecutingStatus.Exception;
                }
            }
            else
            {
                result.Error = EngineProcessor.GetNotFindKey(token);
                result.Status = ExecutingStatus.Exception;
            }
            // Whatever the outcome, the token is forgotten before returning, so later calls for it
            // report not found.
            Clear(token);
            return result;
            }
        }

        /// <summary>
        /// Disposes before removing (a task only once it has completed); tolerates a token that is
        /// only partly registered or already gone.
        /// </summary>
        private static void Clear(string token)
        {
            // This method takes no lock itself; every caller already holds _lock.
            if (_sources.ContainsKey(token))
            {
                if (_sources[token] != null)
                {
                    _sources[token].Dispose();
                }
                _sources.Remove(token);
            }
            if (_tasks.ContainsKey(token))
            {
                // Task.Dispose throws for a task not yet in a final state, so an unfinished task
                // is only dropped from the table.
                if (_tasks[token] != null && _tasks[token].IsCompleted)
                {
                    _tasks[token].Dispose();
                }
                _tasks.Remove(token);
            }
            _tokens.Remove(token);
        }

        /// <summary>
        /// Builds one dictionary per result entry. Example: rowFields items [Country], columnFields
        /// [Color], valueFields [Sales], entry ["US","Red"] → [100] gives {Country:"US",
        /// Color:"Red", Sales:100}.
        /// </summary>
        static private IList GetFormattedData(Dictionary<object[], object[]> resultData, Dictionary<string, object> view)
        {
            var list = new List<Dictionary<string, object>>();

            var rowItems = GetFieldItems(view, "rowFields");
            var colItems = GetFieldItems(view, "columnFields");
            var valItems = GetFieldItems(view, "valueFields");

            foreach (var item in resultData)
            {
                var dict = new Dictionary<string, object>();
                var index = 0;

                // Each result key holds the row values first and the column values after them, so
                // index carries on between the two loops; a field name used twice across rows,
                // columns or values makes Add throw.
                foreach (var r in rowItems) dict.Add(r.ToString(), item.Key[index++]);
                foreach (var c in colItems) dict.Add(c.ToString(), item.Key[index++]);

                index = 0;
                foreach (var v in valItems) dict.Add(v.ToString(), item.Value[index++]);

                list.Add(dict);
            }
            return list;
        }

        /// <summary>
        /// A missing or non-dictionary entry gives an empty list.
        /// </summary>
        static private ArrayList GetFieldItems(Dictionary<string, object> view, string key)
        {
            object entry;
            var field = view.TryGetValue(key, out entry) ? entry as Dictionary<string, object> : null;
            if (field == null) return new ArrayList();
            // A field entry without "items" throws KeyNotFoundException; an "items" value that is
            // not an ArrayList comes back as null.
            return field["items"] as ArrayList;
        }

        static private void FillValue(Dictionary<string, object> val, ArrayList colItems, ArrayList valItems, object[] keys, object[] values, int start)
        {
            var key = GetStringKey(colItems, keys, start);
            for (var i = 0; i < valItems.Count; i++)
            {
                val.Add(key + GetValueKey(valItems[i].ToString()), values[i]);
            }
        }

        const string VALUE_KEY_PATTERN = "{0}:0;";
        static private string GetValueKey(string valueKey)
        {
            return string.Format(VALUE_KEY_PATTERN, valueKey);
        }

        static private string GetStringKey(ArrayList items, object[] key, int keyStartIndex)
        {
            var result = "";
            for (var i = 0; i < items.Count; i++)
            {
                if (key[keyStartIndex + i] != null)
                {
                    result += string.Format("{0}:{1};", items[i], key[keyStartIndex + i]);
                }
            }
            return result;
        }

        /// <summary>
        /// _tasks, _tokens and _sources share the GUID key: Register adds to all three and Clear
        /// removes from all three. Keys compare case-sensitively.
        /// </summary>
        static Dictionary<string, Task<Dictionary<object[], object[]>>> _tasks = new Dictionary<string, Task<Dictionary<object[], object[]>>>();
        static Dictionary<string, Token> _tokens = new Dictionary<string, Token>();
        /// <summary>
        /// A source may be null; Cancel and Clear check for that before using it.
        /// </summary>
        static Dictionary<string, CancellationTokenSource> _sources = new Dictionary<string, CancellationTokenSource>();
        static readonly object _lock = new object();
    }
}
