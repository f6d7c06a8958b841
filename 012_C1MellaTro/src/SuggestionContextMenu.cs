using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using System;
using System.ComponentModel.Design;

namespace C1.MellaTro
{
	/// <summary>
	/// Represents a context menu that contains suggestions for particular task marker.
	/// </summary>
	abstract class BaseSuggestionContextMenu
	{
		IServiceProvider _provider;
		OleMenuCommandService _omcs;
		// Inheritors always have root command. Root command is suggestion itself.
		OleMenuCommand _rootCmd;
		// Constant values used for creation suggestions menu items.
		const string ROOT_MARKER = "root_marker";
		/// <summary>
		/// The root command's marker says whether it currently holds a suggestion ("1") or the
		/// placeholder text ("0").
		/// </summary>
		const string MARKED = "1";
		const string UNMARKED = "0";
		// Ids of common commands.
		protected readonly int _idCmdAddToDictionary;
		protected readonly int _idCmdStub;
		protected readonly int _idCmdIgnoreAll;
		/// <summary>
		/// Get task that has focus now.
		/// </summary>
		/// <returns>Active task or <c>null</c>.</returns>
		protected abstract Task GetActiveTask();
		/// <summary>
		/// Creates an new instance of the class.
		/// </summary>
		/// <param name="provider">Service provider.</param>
		/// <param name="idCmdStub">Stub command id to be initialized</param>
		/// <param name="idCmdIgnoreAll">Ignore all command id.</param>
		/// <param name="idCmdAddToDictionary">Add to Dictioonary command id.</param>
		public BaseSuggestionContextMenu( IServiceProvider provider, 
							  int idCmdStub, int idCmdIgnoreAll, int idCmdAddToDictionary  )
		{
			_provider = provider;
			_idCmdAddToDictionary = idCmdAddToDictionary;
			_idCmdStub = idCmdStub;
			_idCmdIgnoreAll = idCmdIgnoreAll;
			// Gets service.
			_omcs = _provider.GetService( typeof( IMenuCommandService ) )
					as OleMenuCommandService;
			// Create root menu item.
			if ( _omcs != null )
			{
				// The root command reuses the stub id; further suggestions use stub id + i, so the
				// ids right after the stub must stay free.
				_rootCmd = new OleMenuCommand( new EventHandler( OnSuggestionInvoke ), 
											   null, new EventHandler( OnSuggestionQuery ), 
											   new CommandID( Guids.PackageCmdSet, _idCmdStub ) );
				_rootCmd.Text = Properties.Resources.NoSuggestions;
				_rootCmd.Properties.Add( ROOT_MARKER, UNMARKED );
				// Adds it to commands.
				_omcs.AddCommand( _rootCmd );
			}
		}
		/// <summary>
		/// Gets Ole command service associated with current menu instance.
		/// </summary>
		protected OleMenuCommandService CommandService {
			get 
			{
				return _omcs;
			}
		}
		/// <summary>
		/// Gets service provider.
		/// </summary>
		protected IServiceProvider Provider
		{
			get
			{
				return _provider;
			}
		}
		/// <summary>
		/// Suggestion query handler.
		/// </summary>
		/// <param name="rootCmd">Root command that contains suggestion it self.</param>
		protected virtual void SuggestionQuery( OleMenuCommand rootCmd  )
		{
			// Clear previous suggestions.
			ClearSuggestions();
			
			Task current = GetActiveTask();
			if ( current != null )
			{
				// Check if this is duplicate.
				if ( current.Duplicate )
				{
					// For a duplicate word the root item becomes a remove command; invoking it
					// replaces the word with an empty string.
					OleMenuCommand cmd = _omcs.FindCommand( new CommandID( Guids.PackageCmdSet, _idCmdStub ) ) as OleMenuCommand;
					if ( cmd != null )
					{
						cmd.Properties[ ROOT_MARKER ] = MARKED;
						cmd.Text = Properties.Resources.RemoveWord;
					}
				}
				else
				{
					// Create root item.
					string[] suggestions = Helper.GetSuggestions( current );
										
					// Only up to the number of suggestions returned are added; with none the root
					// keeps its placeholder.
					for ( int i = 0; i < suggestions.Length; ++i )
					{
						// If first suggestion is missspelled, it should be place
						// inside root cmd element.
						if ( i == 0 )
						{
							_rootCmd.Properties[ ROOT_MARKER ] = MARKED;
							_rootCmd.Text = suggestions[ 0 ];
						}
						else
						{
							OleMenuCommand suggCmd = new OleMenuCommand( new EventHandler( OnSuggestionInvoke ),
														 new CommandID( Guids.PackageCmdSet, _idCmdStub + i ),
														 suggestions[ i ] );
							_omcs.AddCommand( suggCmd );
						}
					}
				}
			}

			// Disable ignore all and replace all if there is no suggestions available
			// or this is duplicate.

			MenuCommand ignoreCmd = _omcs.FindCommand( new CommandID( Guids.PackageCmdSet, _idCmdIgnoreAll ) );
			if ( ignoreCmd != null )
				ignoreCmd.Enabled = !MellaTro.Lic.IsTrialExpired && ( current != null && !current.Duplicate );

			MenuCommand addToDictCmd = _omcs.FindCommand( new CommandID( Guids.PackageCmdSet, _idCmdAddToDictionary ) );
			if ( addToDictCmd != null )
				addToDictCmd.Enabled = !MellaTro.Lic.IsTrialExpired && ( current != null && !current.Duplicate );
		}
		/// <summary>
		/// Clears the menu.
		/// </summary>
		protected void ClearSuggestions()
		{
			// Clears items if needed.
			if ( _omcs != null && _rootCmd != null )
			{
				if ( _rootCmd.Properties[ ROOT_MARKER ].Equals( MARKED ) )
				{
					// Set root command.
					_rootCmd.Text = Properties.Resources.NoSuggestions;
					_rootCmd.Properties[ ROOT_MARKER ] = UNMARKED;

					// Removal stops at the first missing id, matching the contiguous stub+1,
					// stub+2... ids added in SuggestionQuery.
					for ( int i = 1; i < Helper.MAX_SUGGESTIONS; ++i )
					{
						MenuCommand cmd = _omcs.FindCommand( 
											new CommandID( Guids.PackageCmdSet, _idCmdStub + i ) );
						if ( cmd == null )
							break;
						_omcs.RemoveCommand( cmd );
					}
				}
			}
		}
		/// <summary>
		/// Suggestion is selected by user; update document and task.
		/// </summary>
		/// <param name="sender">OleMenuCommand instance.</param>
		/// <param name="e">EventArgs.</param>
		private void OnSuggestionInvoke( object sender, EventArgs e )
		{
			OleMenuCommand mc = ( OleMenuCommand )sender;
			// Only suggestions.
			if ( !mc.Properties.Contains( ROOT_MARKER ) || !mc.Properties[ ROOT_MARKER ].Equals( UNMARKED ) )
			{
				Task task = GetActiveTask();
				// Update document.
				if ( task != null )
				{
					IVsWindowFrame frame;
					IVsTextView view;
					IVsTextLines buffer;
					// Saved serialised version of the task before update text.
					TaskPersister persister = new TaskPersister( task );
					string filePath = task.Parent.FilePath;
					if ( DocHelper.OpenDocument( filePath, VSConstants.LOGVIEWID_TextView, out frame, out view, out buffer ) != VSConstants.S_OK || buffer == null )
						return;
					// With typing checks off nothing rechecks the buffer, so the update and
					// refresh happen here.
					task = Helper.TaskProvider.UpdateTaskText( filePath, persister, buffer, ( task.Duplicate ) ? string.Empty : mc.Text, !Helper.GetOptions(false).CheckTyping);

					if ( task == null )
					{
						Helper.ShowMessage( Properties.Resources.TaskNotFound );
						return;
					}
					if ( !Helper.GetOptions(false).CheckTyping )
						Helper.TaskProvider.Refresh();
				}
			}
		}
		/// <summary>
		/// Suggestion query handler proxy.
		/// </summary>
		/// <param name="sender">OleMenuCommand instance.</param>
		/// <param name="e">EventArgs.</param>
		private void OnSuggestionQuery( object sender, EventArgs e )
		{
			OleMenuCommand mc = ( OleMenuCommand )sender;
			SuggestionQuery( mc );
		}
	}
	/// <summary>
	/// Provides context menu menu item for editor.
	/// </summary>
	class CodeContextMenu : BaseSuggestionContextMenu 
	{
		/// <summary>
		/// Creates an new instance of the class.
		/// </summary>
		/// <param name="provider">Service provider.</param>
		public CodeContextMenu( IServiceProvider provider ) : 
			base( provider, 291,
							289, 290 )	
		{
		}
		/// <summary>
		/// Task under caret.
		/// </summary>
		/// <returns>Task under caret or <c>null</c>.</returns>
		protected override Task GetActiveTask()
		{
			return Helper.TaskProvider.GetTaskByDocCaret();
		}
		/// <summary>
		/// Suggestion query handler.
		/// </summary>
		/// <param name="rootCmd">Root command that contains suggestion it self.</param>
		protected override void SuggestionQuery(OleMenuCommand rootCmd)
		{
			// Sets state.
			base.SuggestionQuery( rootCmd  );
			MenuCommand skipCmd = CommandService.FindCommand(
									new CommandID( Guids.PackageCmdSet, 288 ) );
			
			if ( skipCmd != null )
				skipCmd.Enabled = ! MellaTro.Lic.IsTrialExpired;
		}
	}
	/// <summary>
	/// Provides context menu menu item for task list.
	/// </summary>
	class TaskListContextMenu : BaseSuggestionContextMenu 
	{
		IVsTaskList2 _taskList;
		
		/// <summary>
		/// Creates an new instance of the class.
		/// </summary>
		/// <param name="provider">Service provider.</param>
		public TaskListContextMenu( IServiceProvider provider ) : 
			base( provider, 323,
							321, 322 )	
		{
			// Gets task list window.
			_taskList = Provider.GetService( typeof( SVsTaskList ) ) as IVsTaskList2;
		}
		/// <summary>
		/// Task selected by user.
		/// </summary>
		/// <returns>Selected task or <c>null</c>.</returns>
		protected override Task GetActiveTask()
		{
			return Helper.TaskProvider.GetSelectedTask();
		}
		/// <summary>
		/// Suggestion query handler.
		/// </summary>
		/// <param name="rootCmd">Root command that contains suggestion it self.</param>
		protected override void SuggestionQuery(OleMenuCommand rootCmd)
		{
			if ( _taskList != null )
			{
				// Clear previous state.
				ClearSuggestions();
				// Our provider cookie.
				int cookie;
				// Check state.
				bool isActive = Helper.TaskProvider.IsTaskProviderActive( _taskList, Guids.TaskProvider, out cookie );
                // This needs for multiple task selection.
                if ( cookie != 0 )
				    isActive = Helper.TaskProvider.GetSelectedTask() != null;
				rootCmd.Visible = isActive;
				
				MenuCommand cmd = CommandService.FindCommand(
									new CommandID( Guids.PackageCmdSet, 320 ) );
				if ( cmd != null )
					cmd.Visible = isActive;

				cmd = CommandService.FindCommand(
									new CommandID( Guids.PackageCmdSet, _idCmdIgnoreAll ) );
				if ( cmd != null )
					cmd.Visible = isActive;
			
				cmd = CommandService.FindCommand(
									new CommandID( Guids.PackageCmdSet, _idCmdAddToDictionary ) );
				if ( cmd != null )
					cmd.Visible = isActive;
			
				cmd = CommandService.FindCommand(
									new CommandID( Guids.PackageCmdSet, 320 ) );
				if ( cmd != null )
					cmd.Enabled = ! MellaTro.Lic.IsTrialExpired;
				// Suggestions are only built when our provider is active, avoiding work for other
				// providers' rows.
				if ( isActive )
					base.SuggestionQuery( rootCmd  );
			}
		}
	}
}
