using C1.Win.LandeRoChecker;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Shell;
using C1.MellaTro.Properties;
using System.Threading;

namespace C1.MellaTro
{
	/// <summary>
	/// Represents background checker.
	/// </summary>
	internal class BackgroundChecker
	{
		#region ** members
		/// <summary>
		/// The lock is static, so every BackgroundChecker instance shares it; it guards the
		/// InProgress/_abort handoff between Stop and CheckCompleted.
		/// </summary>
		static object _lock = new object();
		private bool _abort = false;
		private bool _inProgress = false;
		private uint _itemsProcessed = 0;
		private uint _itemsTotal = 0;
		private uint _errorsCnt = 0;
		#endregion

		#region ** public
		/// <summary>
		/// Fires when background checker is starting spell checking.
		/// </summary>
		public EventHandler Starting;
		/// <summary>
		/// Fires when background checker is stopped spell checking.
		/// </summary>
		public EventHandler Stopped;
		/// <summary>
		/// Gets boolean value determines whether background checker
		/// is spell checking project now.
		/// </summary>
		public bool InProgress
		{
			get 
			{
				return _inProgress;
			}
		}
		/// <summary>
		/// Starts asynchronous job that checks all project items.
		/// </summary>
		/// <param name="items">Files as key and project they belong to as value.</param>
		/// <param name="forceShow">If <c>true</c> then a Task list will be shown.</param>
		public void Start(FileDictionary items, bool forceShow)
		{
			// Only one run may be active at a time; a second Start before CheckCompleted resets
			// the flag throws.
			if (InProgress)
			{
				throw new InvalidOperationException(Resources.AlreadyRunning);
			}
			// A null item set returns before Starting fires, so subscribers see no start for it.
			if (items == null)
				return;
			if (Starting != null)
			{
				Starting(this, EventArgs.Empty);
			}
			// Old tasks are cleared before the new run, so the list only ever shows results of the
			// current pass.
			Helper.TaskProvider.Tasks.Clear();
			Helper.TaskProvider.Refresh();
			if (forceShow)
			{
				Helper.TaskProvider.Show();
			}
			ProjectItemsCheckerDelegate checker = new ProjectItemsCheckerDelegate(CheckProjectItems);
			// The flag is set before BeginInvoke so a Stop issued right after Start still sees the
			// run and sets _abort.
			_inProgress = true;
			_errorsCnt = 0;
			_itemsProcessed = 0;
			_itemsTotal = (uint)items.Count;
			Helper.WriteProgressBar( false,string.Empty, _itemsProcessed, _itemsTotal );
			// Call checker delegate asynchronously.
			if ( checker != null )
				checker.BeginInvoke( items, new ProjectItemCheckCompletedDelegate(ProjectItemCheckCompleted), new AsyncCallback(CheckCompleted), forceShow);
		}
		/// <summary>
		/// Stops asynchronous job spellchecks project items.
		/// </summary>
		/// <param name="wait">If <c>true</c> current thread waits until job completed.</param>
		public void Stop(bool wait)
		{
			// The handler is added before the lock so a run finishing concurrently still signals
			// the event; if the checker is idle, wait is dropped and WaitOne is skipped.
			ManualResetEvent wh = new ManualResetEvent(false);
			if (wait)
			{
				Stopped += delegate(object sender, EventArgs e)
							 {
								 wh.Set();
							 };
			}
			lock ( _lock )
			{
				if ( InProgress )
				{
					_abort = true;
				}
				else
					wait = false;
			}
			// Blocking here while CheckCompleted needs the calling thread would deadlock, so
			// Stop(true) should not be called from a thread the completion work depends on.
			if (wait)
				wh.WaitOne();
		}
		#endregion

		#region ** private
		/// <summary>
		/// Async delegate that checks project items.
		/// </summary>
		/// <param name="items">Project items to be checked.</param>
		/// <param name="completeCallback">Complete callback.</param>
		private delegate void ProjectItemsCheckerDelegate( FileDictionary items, ProjectItemCheckCompletedDelegate completeCallback );
		/// <summary>
		/// Async delegate that checks project. 
		/// </summary>
		/// <param name="items">Project items to be checked.</param>
		/// <param name="completeCallback">Complete callback.</param>
		private void CheckProjectItems( FileDictionary items, ProjectItemCheckCompletedDelegate completeCallback )
		{
			foreach ( System.Collections.Generic.KeyValuePair<string, string> file in items )
			{
				FileTask ft = Helper.ProjectItemChecker.CheckProjectItem( file.Key, 
																		  file.Value, 
																		  new Aborter( delegate()
																					   {
																						   // The aborter reads _abort live, letting a parser
																						   // stop between units of work once Stop is requested.
																						   return _abort;
																					   } ) );
				if ( completeCallback != null )
					completeCallback( ft );
			}
		}
	
		/// <summary>
		/// Async delegate that call after checking project items. 
		/// </summary>
		/// <param name="result">Task that is results of project items chcek.</param>
		private delegate void ProjectItemCheckCompletedDelegate( FileTask result );
		/// <summary>
		/// Async callback called after checking particular project item.
		/// </summary>
		/// <param name="result">Task that is result of project item chcek.</param>
		private void ProjectItemCheckCompleted( FileTask result )
		{
			// After an abort, partial results are dropped instead of added to the task list.
			if ( _abort )
				return;
			// Total errors count.
			_errorsCnt += (uint)result.Tasks.Count;
			// Status shows processed/total/errors, e.g. 3 of 10 files with 7 errors so far.
			string status = string.Format(Resources.StatusSpellCheck, ++_itemsProcessed, _itemsTotal, _errorsCnt );
			Helper.WriteProgressBar( false, status, _itemsProcessed, _itemsTotal );
			if ( result.Tasks.Count > 0 )
			{
				// Add tasks.
				Helper.TaskProvider.Tasks.Add( result );
				// Check if editor is open.
				IVsWindowFrame windowFrame;
				if ( DocHelper.IsDocumentOpen( result.FilePath, VSConstants.LOGVIEWID_TextView, out windowFrame ) && windowFrame != null )
				{
					IVsTextLines buffer;
					IVsTextView view;
					if ( DocHelper.ViewAndBufferFromFrame( windowFrame, out view, out buffer ) == VSConstants.S_OK && view != null && buffer != null )
					{
						// Markers are created on the package's thread, under the marker lock
						// shared with rechecks, because this callback runs on the worker thread.
						Helper.GetPackage().Invoke(new SendOrPostCallback(delegate(object userData)
						{
							lock (MarkerProvider._lock)
							{
								for (int i = 0; i < result.Tasks.Count && !_abort; ++i)
								{
									Helper.MarkerProvider.CreateMarker(result.Tasks[i], view, buffer);
								}
							}
						}), null);
					}
				}
				Helper.TaskProvider.Refresh();
			}
		}
		/// <summary>
		/// Async callback complete checking project.
		/// </summary>
		/// <param name="result">Result of checking project.</param>
		private void CheckCompleted( IAsyncResult result )
		{
			Exception error = null;
			try
			{
				((ProjectItemsCheckerDelegate)((System.Runtime.Remoting.Messaging.AsyncResult)result).AsyncDelegate).EndInvoke( result );
			}
			catch ( Exception ex )
			{
				error = ex;
			}
			lock ( _lock )
			{
				// Status.
				_inProgress = false;
                // Resetting _abort inside the lock readies the checker for the next Start; doing
                // it earlier could swallow a pending Stop.
                _abort = false;
                // AsyncState carries the forceShow value passed to BeginInvoke.
                if ( (bool)result.AsyncState || Helper.TaskProvider.GetTasksCount() > 0 )
				{
					Helper.TaskProvider.Show();
				}
				Helper.WriteProgressBar( true, string.Empty, 0, 0 );
				// Notify subcribers that checking stopped.
				if (Stopped != null)
				{
					// Stopped fires inside the lock, which also releases any Stop(true) waiter.
					Stopped( this, EventArgs.Empty );
				}
				// Open new document if need.
				if ( Helper.GetOptions(false).CheckTyping )
				{
					IVsHierarchy hier;
					uint id;
					DocHelper.GetActiveDoc(out hier, out id);
					if (hier != null)
					{
						string moniker;
						if (hier.GetCanonicalName(id, out moniker) == VSConstants.S_OK)
						{
							VsShellUtilities.OpenDocument(Helper.ServiceProvider, moniker);
						}
					}
				}
				// Bind to the TaskList tool window if it is visible.
				C1ToolWindowPane.BindToTaskIfVisible( CommandSource.TaskList );
			}
			if ( error != null )
				MessageBox.Show( error.Message );
		}
		#endregion
	}
}
