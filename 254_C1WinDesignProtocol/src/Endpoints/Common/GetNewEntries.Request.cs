/*
 * Carries an array of file names. WriteProperties writes each element with the writer's string
 * Write, and ReadProperties rebuilds the array with ReadString per element, so the two element
 * callbacks stay matched as strings.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace C1.Win.Design.Protocol.Endpoints.Common
{
    public class GetNewEntriesRequest : Request
    {
        public string[] FileNames { get; private set; }

        public GetNewEntriesRequest()
        {
        }

        public GetNewEntriesRequest(string[] fileNames)
        {
            // Null arrays are refused, but null elements inside the array are not checked.
            FileNames = fileNames?? throw new ArgumentNullException(nameof(fileNames));
        }

        public GetNewEntriesRequest(IDataPipeReader reader)
            : base (reader)
        { }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            FileNames = reader.ReadArray(nameof(FileNames), r => r.ReadString());
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteArray(nameof(FileNames), FileNames, (w, v) => w.Write(v));
        }

    }
}
