/*
 * Turns a posted grid description into a downloadable export file. Post looks up a writer
 * formatter for the requested file type among the configuration's formatters and returns content
 * built from the grid, that formatter, the type and the file name. The chunk actions let a client
 * upload rows over several requests. ExportChunk is called repeatedly with the token it returns,
 * keeping the rows in a static dictionary shared by all requests. ExportAllPages is then called
 * once with that token: it puts the stored rows in front of the final grid's rows, drops the token
 * and exports through Post.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using C1.Web.Wijmo.ExportService.Formatters;
using C1.Web.Wijmo.ExportService.Grid.Models;
using C1Grid = C1.Web.Wijmo.ExportService.Grid.Models.Grid;
using System.Net.Http.Formatting;
using System.Web.Http;
using System.Web.Http.Controllers;
using C1.Web.Wijmo.ExportService.Models;
using C1.Web.Wijmo.ExportService.ParameterBindings;

#endregion

namespace C1.Web.Wijmo.ExportService.Grid.Controllers
{
    public class GridController : ApiController
    {
        #region Export

        public HttpResponseMessage Post([ExportSourceBinding]ExportSource value)
        {
            // Formatter lookup depends on both the requested file type and the C1Grid model type,
            // so only formatters registered in Configuration can produce output.
            var formatter = FormatterHelper.FindWriter(value.ExportFileType, typeof(C1Grid), Configuration.Formatters);
            if (formatter == null)
            {
                // An unsupported type ends the request with 406 Not Acceptable, and the reason
                // phrase names the requested type.
                throw new HttpResponseException(new HttpResponseMessage(HttpStatusCode.NotAcceptable)
                {
                    ReasonPhrase =
                        string.Format("Cannot find the formatter. Please add related formatter to Configuration for {0}.",
                            value.ExportFileType)
                });
            }

            var response = new HttpResponseMessage
            {
                Content = new ExportObjectContent<C1Grid>(value.Grid, formatter, value.ExportFileType, value.FileName)
            };

            return response;
        }

        #endregion

        #region Export Chunk

        /// <summary>
        /// Rows uploaded so far, keyed by token; every access locks on the dictionary itself
        /// because concurrent requests share it, and an entry stays until ExportAllPages removes
        /// it.
        /// </summary>
        private static readonly Dictionary<string, List<Row>> Cache = new Dictionary<string, List<Row>>();

        [HttpPost]
        public HttpResponseMessage ExportChunk([ExportSourceChunkBindingEx] ExportSourceChunk chunk)
        {
            // The first chunk normally has no token, so a new GUID starts a fresh list; the client
            // must send that token with every later chunk of the same export.
            var token = chunk.Token ?? Guid.NewGuid().ToString();
            lock (Cache)
            {
                if (!Cache.ContainsKey(token))
                {
                    Cache.Add(token, chunk.Rows);
                }
                else
                {
                    // Later chunks are appended in arrival order, so the client must post them in
                    // row order.
                    Cache[token].AddRange(chunk.Rows);
                }
            }
            var response = new HttpResponseMessage
            {
                Content = new ObjectContent<string>(token, GlobalConfiguration.Configuration.Formatters.JsonFormatter)
            };
            return response;
        }

        [HttpPost]
        public HttpResponseMessage ExportAllPages(string token, [ExportSourceBinding] ExportSource value)
        {
            lock (Cache)
            {
                try
                {
                    // Inserting at index 0 places all cached rows before the rows sent with this
                    // request; an unknown token makes the indexer throw KeyNotFoundException.
                    value.Grid.Body.Rows.InsertRange(0, Cache[token]);
                }
                finally
                {
                    // Removal runs whether or not the merge succeeded, so each token can be used
                    // for only one export.
                    Cache.Remove(token);
                }
            }
            // Runs after the merge, so it sees the full row set before Post builds the output.
            ExportSourceRunner.Run(value);
            HttpResponseMessage response = Post(value);
            return response;
        }
        #endregion

        #region Helper

        /// <summary>
        /// Placed on an action parameter so Web API binds an ExportSource through ExportBinding
        /// instead of its default binding.
        /// </summary>
        internal class ExportSourceBindingAttribute : ParameterBindingAttribute
        {
            public override HttpParameterBinding GetBinding(HttpParameterDescriptor parameter)
            {
                return new ExportBinding<ExportSource>(parameter);
            }
        }

        internal class ExportSourceChunkBindingExAttribute : ParameterBindingAttribute
        {
            public override HttpParameterBinding GetBinding(HttpParameterDescriptor parameter)
            {
                return new ExportBinding<ExportSourceChunk>(parameter);
            }
        }

        #endregion
    }
}
