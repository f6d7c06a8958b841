using C1.Web.Api.DataEngine.Data;
using C1.Web.Api.DataEngine.Localization;
using SmartAssembly.Attributes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace C1.Web.Api.DataEngine.Models
{
    /// <summary>
    /// Analysis object stored in cache.
    /// </summary>
    [DoNotObfuscateType]
    internal class Analysis
    {
        private Task<Dictionary<object[], object[]>> _task;

        private CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// Result data
        /// </summary>
        private IEnumerable _result;
        /// <summary>
        /// Result is serialized through DataConverter so null and default values in rows are kept.
        /// </summary>
        [Newtonsoft.Json.JsonConverter(typeof(Serialization.DataConverter))]
        public IEnumerable Result
        {
            get
            {
                return _result;
            }
            set
            {
                _result = value;
            }
        }


        /// <summary>
        /// Token is isued when analysis job is created and associated with cache.
        /// </summary>
        public string Token { get; set; }

        private Status _status;


        /// <summary>
        /// Analysis status
        /// </summary>
        public Status Status
        {
            get
            {
                // Created lazily on first use; the constructor reads it to pass UpdateProgress
                // before the task starts.
                return _status ?? (_status = new Status());
            }
        }

        /// <summary>
        /// All layout and data fields.
        /// </summary>
        /// <value>
        /// The view.
        /// </value>
        private Dictionary<string, object> View { get; set; }

        internal string DataSourceKey { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Analysis"/> class.
        /// </summary>
        /// <param name="view">All layout and data fields.</param>
        public Analysis(string dataSourceKey, Dictionary<string, object> view)
        {
            Token = Guid.NewGuid().ToString();
            View = view;
            _cancellationTokenSource = new CancellationTokenSource();
            DataSourceKey = dataSourceKey;
            // The aggregation task starts here; the cancellation source is created first so Clear
            // can always cancel it.
            _task = FlexPivotEngineProviderManager.Current.Get(dataSourceKey).GetAggregatedData(view, _cancellationTokenSource,Status.UpdateProgress);
        }

        /// <summary>
        /// TRies to get result data.
        /// </summary>
        internal void TryToGetResult()
        {
            switch (Status.ExecutingStatus)
            {
                case ExecutingStatus.Cleared:
                    throw new Exception(Resources.OperationCancelled);
                case ExecutingStatus.Executing:
                    throw new Exception(Resources.OperationBeingExcuted);
                case ExecutingStatus.Completed:
                    return;
                default:
                    // Any other status, such as Exception after a failed or oversized result, ends
                    // in a plain exception.
                    throw new Exception();
            }
        }

        /// <summary>
        /// Cancels analysis job and removes associated cache data from server.
        /// </summary>
        public void Clear()
        {
            if (_cancellationTokenSource != null && !_cancellationTokenSource.IsCancellationRequested)
            {
                _cancellationTokenSource.Cancel();
            }
            // Removes the token even when cancellation was already requested, so a repeated Clear
            // still drops the entry.
            AnalysisCacheManager.Instance.Remove(Token);
        }

        /// <summary>
        /// Processes analysis output.
        /// </summary>
        private void ProcessResult()
        {
            // Called only after RanToCompletion, so reading Result does not block.
            Dictionary<object[], object[]> resultData = _task.Result;
            int maxCount = FlexPivotEngineProviderManager.AnalysisResultMaxCount;
            // A limit of zero or -1 means no limit; with a limit of 1000, 1001 result rows mark
            // the analysis as failed and drop the result.
            if (maxCount > 0 && resultData.Count > maxCount)
            {
                Status.Update(0, ExecutingStatus.Exception);
                _result = null;
                return;
            }
            Status.Update(100, ExecutingStatus.Completed);
            _result = GetFormattedData(resultData, View);
        }

        /// <summary>
        /// Refreshes operation status.
        /// </summary>
        internal void Refresh()
        {
            // Called on every request, so a completed task is reformatted each time its token is
            // used.
            switch (_task.Status)
            {
                case TaskStatus.RanToCompletion:
                    ProcessResult();
                    break;
                case TaskStatus.Canceled:
                    Status.Update(0, ExecutingStatus.Cleared);
                    break;
                case TaskStatus.Faulted:
                    Status.Update(0, ExecutingStatus.Exception);
                    break;
                default:
                    // Any state not yet finished, including waiting to run, reports as Executing.
                    Status.ExecutingStatus=ExecutingStatus.Executing;
                    break;
            }
        }

        private static ArrayList GetFieldItems(Dictionary<string, object> view, string key)
        {
            // A missing key or a value that is not a dictionary gives an empty list.
            object entry;
            Dictionary<string, object> fieldInfo = view.TryGetValue(key, out entry) ? entry as Dictionary<string, object> : null;
            if (fieldInfo == null)
            {
                return new ArrayList();
            }
            return fieldInfo["items"] as ArrayList;

        }

        /// <summary>
        /// Format the result data which include row data、columns data and value data.
        /// </summary>
        /// <param name="resultData">The result data.</param>
        /// <param name="view">All layout and data fields.</param>
        /// <returns>Formatted data.</returns>
        private static IList GetFormattedData(Dictionary<object[],object[]> resultData, Dictionary<string, object> view)
        {
            ArrayList rowFields = GetFieldItems(view, "rowFields");
            ArrayList columnFields = GetFieldItems(view, "columnFields");
            ArrayList valueFields = GetFieldItems(view, "valueFields");

            List<Dictionary<string,object>> formattedData = new List<Dictionary<string, object>>();

            foreach (KeyValuePair<object[],object[]> pair in resultData)
            {
                Dictionary<string,object> item = new Dictionary<string,object>();
                int index = 0;
                // Row fields take the first key values and column fields continue from the same
                // index; for two row fields and one column field, key [a,b,c] maps a and b to the
                // rows and c to the column.
                foreach (object colName in rowFields)
                {
                    item.Add(colName.ToString(), pair.Key[index++]);
                }

                foreach (object colName in columnFields)
                {
                    item.Add(colName.ToString(), pair.Key[index++]);
                }

                // Value fields index the value array from zero, separate from the key.
                index = 0;
                foreach (object colName in valueFields)
                {
                    item.Add(colName.ToString(), pair.Value[index++]);
                }
                formattedData.Add(item);
            }
            return formattedData;
        }
    }
}
