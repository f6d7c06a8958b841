/*
 * Serves as the shared base for requests whose only payload is a view model object, written and
 * read under the key "ViewModel". Derived requests such as DestroyPrevItemsRequest and
 * GetIsCanceledStateRequest add only constructors and inherit this field and its serialization.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Input
{
    public abstract class ViewModelRequest : Request
    {
        protected ViewModelRequest()
        {
        }

        protected ViewModelRequest(object viewModel)
        {
            ViewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
        }

        protected ViewModelRequest(IDataPipeReader reader)
            : base(reader)
        {
        }
        public object ViewModel { get; private set; }
        protected override void ReadProperties(IDataPipeReader reader)
        {
            ViewModel = reader.ReadObject("ViewModel");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("ViewModel", ViewModel);
        }
    }
}
