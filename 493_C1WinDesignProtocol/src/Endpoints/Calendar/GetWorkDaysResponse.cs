/*
 * Holds a work-days answer as two arrays, the item objects and an integer array named
 * CheckedIndices, and moves both across the data pipe as named arrays.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;

namespace C1.Win.Design.Protocol.Endpoints.Calendar
{
    public class GetWorkDaysResponse : Response
    {
        public object[] Items { get; private set; }
        public int[] CheckedIndices { get; private set; }

        public GetWorkDaysResponse()
        {
        }

        /// <summary>
        /// Both arrays are required; an empty array is accepted, while a null one throws.
        /// </summary>
        public GetWorkDaysResponse(object[] items, int[] checkedIndices)
        {
            Items = items ?? throw new ArgumentNullException(nameof(items));
            CheckedIndices = checkedIndices ?? throw new ArgumentNullException(nameof(checkedIndices));
        }

        public GetWorkDaysResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // The elements of an array carry no name of their own, hence the null name for each
            // element read. For example, Items of three entries and CheckedIndices {0, 2} travel
            // as a three-element and a two-element array.
            Items = reader.ReadArray(nameof(Items), r => r.ReadObject((string)null));
            CheckedIndices = reader.ReadArray(nameof(CheckedIndices), r => r.ReadInt32(null));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteArray(nameof(Items), Items, (w, v) => w.WriteObject(v));
            writer.WriteArray(nameof(CheckedIndices), CheckedIndices, (w, v) => w.Write(v));
        }
    }
}
