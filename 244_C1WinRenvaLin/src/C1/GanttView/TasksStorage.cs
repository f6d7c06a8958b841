using System;
using System.Collections.Generic;
using C1.MisaVia;
using C1.Win.RenvaLin;
using C1.Win.MisaVia;

namespace C1.GanttView
{
    /// <summary>
    /// Provides a storage for tasks.
    /// </summary>
    public class TasksStorage : BaseStorage<Task, TasksMappingCollection>, IMappingCollection
    {
        Project _project;

        /// <summary>
        /// Constructor creates <see cref="TasksStorage"/> object providing a storage for tasks.
        /// </summary>
        protected internal TasksStorage(C1.MisaVia.StorageComponent storage, RenvaLin control) : base(storage) 
		{
			// The tasks belong to the control's project. This storage only points Objects at that
			// list.
			_project = control.Project;
			Objects = _project.Tasks;
        }

        #region IMappingCollection
        Dictionary<MappingInfo, string> IMappingCollection.Captions
        {
            get
            {
                return Mappings.Captions;
            }
        }

        string IMappingCollection.Caption
        {
            get
            {
                // A fixed caption that names this mapping collection.
                return "Task";
            }
        }
        #endregion

        #region BaseStorage

		/// <summary>
		/// Overridden. Raises the DataSourceChanged event.
		/// </summary>
		/// <param name="e">Associated EventArgs.</param>
		protected override void OnDataSourceChanged(EventArgs e)
		{
			base.OnDataSourceChanged(e);
			// Begin/EndUpdate group the rebinding so the view refreshes once instead of for each
			// task. If ResetBindings throws, EndUpdate is not reached.
			_project.View.BeginUpdate();
			_project.Tasks.ResetBindings();
			_project.View.EndUpdate();
		}

		/// <summary>
		/// Overridden. Raises the DataMemberChanged event.
		/// </summary>
		/// <param name="e">Associated EventArgs.</param>
		protected override void OnDataMemberChanged(EventArgs e)
		{
			base.OnDataMemberChanged(e);
			// Here the reset runs without the update bracket.
			_project.Tasks.ResetBindings();
		}
		#endregion

	}
}
