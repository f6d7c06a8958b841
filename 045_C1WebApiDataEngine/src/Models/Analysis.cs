/*
 * Runs one pivot aggregation in the background and exposes its progress and formatted result to
 * callers that poll it. The constructor gives the analysis a fresh GUID token and requests the
 * provider's aggregation task with a cancellation source and the status progress callback. Refresh
 * maps the task's state onto Status and, once the task has finished, checks the result size and
 * flattens it into name-to-value rows. TryToGetResult then throws unless that refresh reached
 * Completed. Clear cancels the task and removes the analysis from the shared cache, so later
 * lookups by its token fail.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using C1.Web.Api.DataEngine.Data;
using C1.Web.Api.DataEngine.Localization;
using C1.Web.Api.DataEngine.Serialization;
using C1.Web.Api.DataEngine.Utils;
using Newtonsoft.Json;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Web.Api.DataEngine.Models
{
    [DoNotObfuscateType]
    internal class Analysis
    {
        /// <summary>
        /// Requested in the constructor; each entry maps the group keys (row fields, then column
        /// fields) to the aggregated values in value-field order.
        /// </summary>
        private Task<Dictionary<object[], object[]>> _task;
        private CancellationTokenSource _cancellationTokenSource;
        private IEnumerable _result;
        private Status _status;

        /// <summary>
        /// Serialized through DataConverter; it stays null until a refresh sees the task completed
        /// within the size limit.
        /// </summary>
        [JsonConverter(typeof(DataConverter))]
        public IEnumerable Result
        {
            get { return this._result; }
            set { this._result = value; }
        }

        public string Token { get; set; }
        public Status Status
        {
            // Created on first access, which already happens in the constructor when the progress
            // callback is bound, so Status is never null afterwards.
            get { return this._status ?? (this._status = new Status()); }
        }

        private Dictionary<string,object>  View { get; set; }
        internal string DataSourceKey { get; private set; }
        /// <summary>
        /// Set when the task faulted or the result was over the size limit; TryToGetResult rethrows
        /// it.
        /// </summary>
        internal Exception Exception { get; set; }

        public Analysis(string dataSourceKey, Dictionary<string,object> view)
        {
            this.Token = Guid.NewGuid().ToString();
            this.View = view;
            this._cancellationTokenSource = new CancellationTokenSource();
            this.DataSourceKey = dataSourceKey;

            // The aggregation is requested before the cache stores this analysis;
            // Status.UpdateProgress is passed as the provider's progress callback.
            this._task = FlexPivotEngineProviderManager.Current.Get(dataSourceKey).GetAggregatedData(view, _cancellationTokenSource, this.Status.UpdateProgress);
        }

        /// <summary>
        /// Throws for every state but Completed, so Refresh must run first to turn the task state
        /// into a status; the controller does this before dispatching each command.
        /// </summary>
        internal void TryToGetResult()
        {
            switch (this.Status.ExecutingStatus)
            {
                case ExecutingStatus.Cleared:
                    {
                        throw new Exception(Resources.OperationCancelled);
                    }
                case ExecutingStatus.Executing:
                    {
                        throw new Exception(Resources.OperationBeingExcuted);
                    }
                case ExecutingStatus.Completed:
                    {
                        return;
                    }
                default:
                    {
                        // Covers the Exception state and any other: rethrows the stored failure,
                        // or a bare exception if none was recorded.
                        throw this.Exception ?? new Exception();
                    }
            }
        }

        public void Clear()
        {
            // A second Clear skips the cancel but still removes the token from the cache.
            if (this._cancellationTokenSource != null && !_cancellationTokenSource.IsCancellationRequested)
            {
                _cancellationTokenSource.Cancel();
            }
            
            AnalysisCacheManager.Instance.Remove(this.Token);
        }

        private void ProcessResult()
        {
            // Only reached when the task ran to completion, so reading Result does not block.
            var data = this._task.Result;
            var maxCount = FlexPivotEngineProviderManager.AnalysisResultMaxCount;
            // A limit of zero or less turns the check off; with a limit of 1000 and 1500 grouped
            // entries the analysis is marked failed and its result dropped.
            if (maxCount > 0 && data.Count > maxCount)
            {
                this.Status.Update(0, ExecutingStatus.Exception);
                this._result = null;
                this.Exception = new Exception(string.Format(Resources.AggregatedResultOutOfRange, maxCount, "AnalysisResultMaxCount"));
            }
            else
            {
                this.Status.Update(100, ExecutingStatus.Completed);
                this._result = GetFormattedData(data, this.View);
            }
        }

        /// <summary>
        /// After completion every call reruns ProcessResult and rebuilds the formatted rows.
        /// </summary>
        internal void Refresh()
        {
            switch (this._task.Status)
            {
                case TaskStatus.RanToCompletion:
                    {
                        this.ProcessResult();
                        break;
                    }
                case TaskStatus.Canceled:
                    {
                        this.Status.Update(0, ExecutingStatus.Cleared);
                        break;
                    }
                case TaskStatus.Faulted:
                    {
                        this.Status.Update(0, ExecutingStatus.Exception);
                        // Unwraps to the innermost exception, so the stored error is the
                        // provider's own failure rather than the task's wrapper.
                        this.Exception = ErrorHelper.GetInnerException(_task.Exception);
                        break;
                    }
                default: // TaskStatus.Running, TaskStatus.Created, TaskStatus.WaitingForActivation, TaskStatus.WaitingToRun
                    {
                        this.Status.ExecutingStatus = ExecutingStatus.Executing;
                        break;
                    }
            }
        }

        /// <summary>
        /// Uses the field definition directly when it is already a dictionary; otherwise builds one
        /// from an enumerable whose items each expose Name and Value properties, read by
        /// reflection.
        /// </summary>
        private static IDictionary<string, object> GetFieldProperties(object field)
        {
            var result = field as IDictionary<string, object>;

            if(result==null)
            {
                result = new Dictionary<string, object>();
                var enumerator = (field as IEnumerable).GetEnumerator();
                while (enumerator.MoveNext())
                {
                    var item = enumerator.Current;
                    var classType = item.GetType();
                    var name = (string)classType.GetProperty("Name").GetValue(item);
                    var value = classType.GetProperty("Value").GetValue(item);

                    result.Add(name, GetFieldPropertyValue(value));
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the value's Value property when it has one; otherwise enumerates it, invokes
        /// each element's ToObject(Type) method and returns the results as an array.
        /// </summary>
        private static object GetFieldPropertyValue(object value)
        {
            var valueFiled = value.GetType().GetProperty("Value");
            
            if (valueFiled == null)
            {
                var result = new ArrayList();

                Type[] paramTypes = new Type[] { typeof(System.Type) };
                Type[] methodParams = new Type[] { typeof(object) };
                var enumerator = (value as IEnumerable).GetEnumerator();

                while (enumerator.MoveNext())
                {
                    var item = enumerator.Current;
                    var method = item.GetType().GetMethod("ToObject", paramTypes);
                    // The Type array doubles as the argument list, so the single argument passed
                    // is typeof(object).
                    object[] parameters = methodParams;
                    var valueItem = method.Invoke(item, parameters);
                    result.Add(valueItem);
                }

                return result.ToArray();
            }

            return valueFiled.GetValue(value);            
        }

        /// <summary>
        /// Returns the names under the field's items entry; a view without the key, or with a
        /// non-enumerable items value, gives an empty list.
        /// </summary>
        private static ArrayList GetFieldItems(Dictionary<string, object> view, string key)
        {
            object field;
            if (!view.TryGetValue(key, out field))
                return new ArrayList();
            var fieldProper = GetFieldProperties(field);
            var items = fieldProper["items"];
            var result = new ArrayList();
            var strs = items as IEnumerable;
            if (strs != null)
            {
                foreach (var str in strs)
                {
                    result.Add(str);
                }
            }

            if (result.Count == 0)
            {
                return new ArrayList();
            }

            return result;
        }

        /// <summary>
        /// Row-field names, then column-field names, take the key elements in order, and
        /// value-field names take the value elements from index 0. For example, rowFields [Gender],
        /// valueFields [Stats] and the entry [Male]→[57.14] give {Gender: Male, Stats: 57.14}.
        /// </summary>
        private static IList GetFormattedData(Dictionary<object[], object[]> resultData, Dictionary<string, object> view)
        {
            var rowFields = GetFieldItems(view, "rowFields");
            var columnFields = GetFieldItems(view, "columnFields");
            var valueFields = GetFieldItems(view, "valueFields");

            var results = new List<Dictionary<string, object>>();
            foreach (var row in resultData)
            {
                var result = new Dictionary<string, object>();
                int fieldno = 0;
                foreach (var name in rowFields)
                {
                    result.Add(name.ToString(), row.Key[fieldno++]);
                }

                foreach (var name in columnFields)
                {
                    result.Add(name.ToString(), row.Key[fieldno++]);
                }

                // Values are indexed apart from keys, so the counter restarts at zero.
                fieldno = 0;
                foreach (var name in valueFields)
                {
                    result.Add(name.ToString(), row.Value[fieldno++]);
                }
                results.Add(result);
            }
            
            return results;
        }
    }
}
