/*
 * Response message returning an InputCollectionFormViewModel and two strings, FrozenInBoundMode
 * and ModifyItemsCollection. The view model travels as a typed data-pipe object, while the strings
 * go through plain Write and ReadString under their own keys.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel 
{
	public class InputCollectionEditorResponse : Response
	{
        public InputCollectionEditorResponse()
		{
		}

		/// <summary>
		/// All three arguments are required. Empty strings pass and only null throws; the checks
		/// run in parameter order, so the first null argument is the one named.
		/// </summary>
		public InputCollectionEditorResponse(InputCollectionFormViewModel inputCollectionForm, string frozenInBoundMode, string modifyItemsCollection)
		{
            InputCollectionForm = inputCollectionForm ?? throw new ArgumentNullException(nameof(inputCollectionForm));
            FrozenInBoundMode = frozenInBoundMode ?? throw new ArgumentNullException(nameof(frozenInBoundMode));
            ModifyItemsCollection = modifyItemsCollection ?? throw new ArgumentNullException(nameof(modifyItemsCollection));
		}

		public InputCollectionEditorResponse(IDataPipeReader reader)
			: base(reader)
		{
		}

        public InputCollectionFormViewModel InputCollectionForm { get; private set; }
        public string FrozenInBoundMode { get; private set; }
        public string ModifyItemsCollection { get; private set; }

        protected override void ReadProperties(IDataPipeReader reader)
		{
            // The three keys are read back in the order they are written, and the view model comes
            // back typed through ReadDataPipeObject.
            InputCollectionForm = reader.ReadDataPipeObject<InputCollectionFormViewModel>("InputCollectionForm");
            FrozenInBoundMode = reader.ReadString("FrozenInBoundMode");
            ModifyItemsCollection = reader.ReadString("ModifyItemsCollection");
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
            writer.WriteDataPipeObject("InputCollectionForm", InputCollectionForm);
            writer.Write("FrozenInBoundMode", FrozenInBoundMode);
            writer.Write("ModifyItemsCollection", ModifyItemsCollection);
		}
    }
}
