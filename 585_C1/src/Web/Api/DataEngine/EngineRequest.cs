/*
 * Carries a data-engine request's paging, view, keys and field name, and parses a "key/command"
 * path into Command plus either Token or DataSourceKey. SetKeyAndCommand splits the path at its
 * last '/', parses the tail as an EngineCommand and routes the head according to that command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Web.Api.DataEngine.Models;
using C1.Web.Api.DataEngine.Localization;
using Newtonsoft.Json;

namespace C1.Web.Api.DataEngine
{
    public class EngineRequest
    {
        #region CONSTANTS
        const char PATH_SEPARATOR = '/';
        #endregion

        #region public properties
        public string Token { get; set; }
        public int Skip
        {
            get
            {
                return _skip;
            }
            set
            {
                // Negative values become 0.
                _skip = Math.Max(0, value);
            }
        }
        private int _skip = 0;
        public int Top
        {
            get
            {
                return _top;
            }
            set
            {
                // Any value below -1 becomes -1, which is also the default.
                _top = Math.Max(-1, value);
            }
        }
        private int _top = -1;
        [JsonConverter(typeof(ViewConverter))]
        public Dictionary<string, object> View { get; set; }
        public object[] Keys { get; set; }
        public string FieldName { get; set; }
        #endregion

        #region internal
        internal EngineCommand Command { get; set; }

        internal string DataSourceKey { get; set; }

        internal void SetKeyAndCommand(string keyAndCmd)
        {
            string key, cmd;
            SeparatePathByLast(keyAndCmd, out key, out cmd);
            EngineCommand ecmd;
            // Parsing ignores case, so "analysis" gives Analysis; an empty tail, as from "sales/"
            // or "sales", fails and throws.
            if (EngineCommand.TryParse(cmd, true, out ecmd))
            {
                Command = ecmd;
            }
            else
            {
                throw new NotSupportedException(string.Format(Resources.CommandNotSupported, cmd));
            }
            // These three commands act on a running task, so the head is its token; e.g.
            // "abc/status" sets Token to "abc".
            if (Command == EngineCommand.Cancel || Command == EngineCommand.ResultData || Command == EngineCommand.Status)
            {
                Token = key;
            }
            else
            {
                DataSourceKey = key;
            }
        }

        /// <summary>
        /// Splits at the last '/': "a/b/c" gives "a/b" and "c"; null gives two empty strings.
        /// </summary>
        static private void SeparatePathByLast(string value, out string former, out string last)
        {
            value = value ?? string.Empty;
            var index = value.LastIndexOf(PATH_SEPARATOR);
            former = index == -1 ? value : value.Substring(0, index);
            last = (index == -1 || index == value.Length - 1) ? string.Empty : value.Substring(index + 1);
        }
        #endregion
    }
}
