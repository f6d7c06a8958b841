/*
 * Extends the view-model request with a selected task and an array of items, and each element is
 * written and read as an untyped object.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;

namespace C1.Win.Design.Protocol.Endpoints.GanttView
{
	public class RemoveTaskRequest : ViewModelRequest
	{
		public object SelectedTask { get; private set; }

		public object[] Items { get; private set; }

		public RemoveTaskRequest()
		{
		}

		/// <summary>
		/// The view model, the task and the array must all be non-null, but the elements inside the
		/// array are not checked.
		/// </summary>
		public RemoveTaskRequest(object viewModel, object selectedTask, object[] items) : base(viewModel)
		{
			this.SelectedTask = selectedTask ?? throw new ArgumentNullException(nameof(selectedTask));
			this.Items = items ?? throw new ArgumentNullException(nameof(items));
		}

		public RemoveTaskRequest(IDataPipeReader reader) : base(reader)
		{
		}

		protected override void ReadProperties(IDataPipeReader reader)
		{
			// Calling the base method first keeps ViewModel in the message; without it, only the
			// two added properties would be sent.
			base.ReadProperties(reader);

			SelectedTask = reader.ReadObject(nameof(SelectedTask));
			Items = reader.ReadArray(nameof(Items), r => r.ReadObject());
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
			base.WriteProperties(writer);

			writer.WriteObject(nameof(SelectedTask), SelectedTask);
			writer.WriteArray(nameof(Items), Items, (w, v) => w.WriteObject(v));
		}
	}
}
