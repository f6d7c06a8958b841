/*
 * Carries five values for a text update: text, property name, a cancel flag, an instance object
 * and a designer object. The five-argument constructor validates the four reference values, and
 * ReadProperties mirrors WriteProperties entry for entry.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace C1.Win.Design.Protocol.Endpoints.Common
{
    public class UpdateComponentTextRequest : Request
    {
        public string Text { get; private set; }

        public string PropertyName { get; private set; }

        public bool Cancel { get; private set; }

        public object Instance { get; private set; }

        public object Designer { get; private set; }

        public UpdateComponentTextRequest()
        {
        }

        public UpdateComponentTextRequest(string text, string propertyName, bool cancel, object instance, object designer)
        {
            Text = text?? throw new ArgumentNullException(nameof(text));
            PropertyName = propertyName?? throw new ArgumentNullException(nameof(propertyName));
            // Cancel has no null case. False is its default and is what a reader produces when the
            // entry is absent.
            Cancel = cancel;
            Instance = instance?? throw new ArgumentNullException(nameof(instance));
            Designer = designer?? throw new ArgumentNullException(nameof(designer));
        }

        public UpdateComponentTextRequest(IDataPipeReader reader)
            : base (reader)
        { }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Text = reader.ReadString(nameof(Text));
            PropertyName = reader.ReadString(nameof(PropertyName));
            // Read in the same order and under the same keys that WriteProperties writes them.
            // Cancel false reads back as false because the writer left it out.
            Cancel = reader.ReadBooleanOrFalse(nameof(Cancel));
            Instance = reader.ReadObject(nameof(Instance));
            Designer = reader.ReadObject(nameof(Designer));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write(nameof(Text), Text);
            writer.Write(nameof(PropertyName), PropertyName);
            // Written only when true, so a request with Cancel false carries no Cancel entry on
            // the pipe.
            writer.WriteIfNotFalse(nameof(Cancel), Cancel);
            writer.WriteObject(nameof(Instance), Instance);
            writer.WriteObject(nameof(Designer), Designer);
        }

    }
}
