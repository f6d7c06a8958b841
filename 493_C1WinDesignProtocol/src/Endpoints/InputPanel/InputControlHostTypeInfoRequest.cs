/*
 * Carries one class name for the host type-info call, stored on the pipe under the key
 * "ClassName". The string constructor rejects null. The reader constructor fills the same property
 * through ReadProperties without that check.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel
{
    public class InputControlHostTypeInfoRequest : Request
    {
        public string ClassName { get; private set; }

        /// <summary>
        /// Leaves ClassName null; only the other constructors and ReadProperties can set it.
        /// </summary>
        public InputControlHostTypeInfoRequest()
        {
        }

        public InputControlHostTypeInfoRequest(string className)
        {
            ClassName = className ?? throw new ArgumentNullException(nameof(className));
        }

        public InputControlHostTypeInfoRequest(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            ClassName = reader.ReadString("ClassName");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write("ClassName", ClassName);
        }
    }
}
