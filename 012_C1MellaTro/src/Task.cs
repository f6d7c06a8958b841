/*
 * Models the problem words found in each checked file as Visual Studio task-list items.
 * FileTaskCollection maps file paths to FileTask objects, ignoring case. Each FileTask owns a
 * TaskCollection of Task items that is searched by line and column, and each Task reports its
 * cells to the task list through IVsTaskItem3 and can hold an editor marker. When a FileTask's
 * text-lines listener reports an edit, the file is rechecked through the package's Invoke. Markers
 * are then carried over to matching new tasks or released, and the list is refreshed and
 * reselected. TaskCollection's insert, remove and clear hooks keep each Task's parent and marker
 * in step with its membership, while TaskEnumerator hands the task list a flat, numbered snapshot.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using EnvDTE;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using C1.MellaTro;
using VSConstants = Microsoft.VisualStudio.VSConstants;

namespace C1.MellaTro
{
	using System.Collections;


	#region ** FileTask class

	/// <summary>
	/// Per-file holder of tasks, the project name, a text-lines listener and the marker-position
	/// flag; each of its tasks returns the TaskProvider given here from GetTaskProvider.
	/// </summary>
	internal class FileTask
	{
		#region ** fields

		private string				_file;
		private string				_fileName;
		private string				_project;
		private bool				_checked;
		private TaskCollection 		_tasks;
		private TaskProvider		_taskProvider;
		private FileTaskCollection	_parent;

		private bool				_mrkPosChanged;
		private TextLinesEventsListener _textLinesListener;
		private FileTaskTextChangedHandler _textChanged;

		/// <summary>
		/// _locker is static, so one lock is shared by every FileTask: the marker-position setter
		/// and the recheck body in DocumentTextChanged never run at the same time for any two
		/// files.
		/// </summary>
		private static object _locker = new object();

		#endregion

		#region ** ctor

		public FileTask(string file, string project, TaskProvider taskProvider)
		{
			_file			= file;
			_fileName		= System.IO.Path.GetFileName(_file);
			_project		= project;
			_taskProvider	= taskProvider;
		}

		#endregion

		#region ** object model

		public bool Checked
		{
			get { return _checked; }
			set { _checked = value; }
		}

		public string FilePath
		{
			get { return _file; }
		}

		public string FileName
		{
			get { return _fileName; }
		}

		public bool MarkersPosChanged
		{
			get { return _mrkPosChanged; }
			set
			{
				lock (_locker)
				{
					_mrkPosChanged = value;
				}
			}
		}

		/// <summary>
		/// Backed by a private delegate field and raised only from OnTextChanged.
		/// </summary>
		public event FileTaskTextChangedHandler TextChanged
		{
			add
			{
				_textChanged += value;
			}
			remove
			{
				_textChanged -= value;
			}
		}

		#endregion

		#region ** implementation

		internal FileTaskCollection Parent
		{
			get { return _parent; }
			set { _parent = value; }
		}

		public string ProjectName
		{
			get { return _project; }
		}

		internal TaskProvider TaskProvider
		{
			get { return _taskProvider; }
		}

		public TaskCollection Tasks
		{
			get
			{
				// Created lazily on first read, with this file as parent.
				if (_tasks == null)
				{
					_tasks = new TaskCollection(this);
				}

				return _tasks;
			}
			set
			{
				// Adopting a collection built elsewhere: the collection's own parent is switched
				// so later inserts get this file, and every task already in it is re-parented
				// explicitly, since existing items pass through no insert hook.
				_tasks = value;
				_tasks.SetParent(this);

				for (int i = _tasks.Count, j = 0; j < i; j++)
				{
					_tasks[j].SetParent(this);
				}
			}
		}

		/// <summary>
		/// Gets or sets TextLines Events Listener
		/// </summary>
		public TextLinesEventsListener TextLinesListener
		{
			get { return _textLinesListener; }
			set
			{
				// The old listener is unsubscribed and told to Unadvise before it is replaced, so
				// at most one listener drives DocumentTextChanged; assigning null just detaches
				// it.
				if (_textLinesListener != null)
				{
					_textLinesListener.TextChanged -= DocumentTextChanged;
					_textLinesListener.Unadvise();
				}

				_textLinesListener = value;

				if (_textLinesListener != null)
				{
					_textLinesListener.TextChanged += DocumentTextChanged;
				}
			}
		}

		/// <summary>
		/// Rechecks the whole file after an edit and rebuilds its tasks, reusing the markers of
		/// tasks that survived unchanged.
		/// </summary>
		private void DocumentTextChanged()
		{
			// Returns at once when the CheckTyping option is off, so edits leave tasks and markers
			// untouched.
			if (!Helper.GetOptions(false).CheckTyping)
			{
				return;
			}

			// The work is passed to the package's Invoke with null user data; the body runs under
			// the shared static lock.
			Helper.GetPackage().Invoke(userData =>
			{
				lock (_locker)
				{
					// The selection is remembered as a flat index over all files rather than as a
					// Task object, because the old Task instances are replaced below. Example:
					// selecting the 2nd task of a file that follows a file with 3 tasks gives
					// index 4, and index 4 is selected again after the rebuild.
					var selectedTaskOld = Helper.TaskProvider.GetSelectedTask();
					int selectedTaskIndex = Helper.TaskProvider.Tasks.GetTaskIndex(selectedTaskOld);

					IVsWindowFrame windowFrame;
					IVsUIHierarchy unusedHierarchy;
					uint unusedItemId;
					// Only a file that is open in a text view with a hierarchy is rechecked; the
					// hierarchy supplies the project name passed to the checker.
					if (Microsoft.VisualStudio.Shell.VsShellUtilities.IsDocumentOpen(Helper.ServiceProvider, this.FilePath, VSConstants.LOGVIEWID_TextView, out unusedHierarchy, out unusedItemId, out windowFrame)
						&& windowFrame != null
						&& unusedHierarchy != null)
					{
						try
						{
							// ReCheck current file
							Helper.WriteProgressBar(false, Properties.Resources.RecreatingMarkers, 0u, 0u);

							// Get view
							IVsTextView view;
							IVsTextLines buffer;
							// Returning here still runs the finally block, which resets the
							// progress bar.
							if (DocHelper.ViewAndBufferFromFrame(windowFrame, out view, out buffer) != VSConstants.S_OK
								|| view == null
								|| buffer == null)
							{
								return;
							}

							// Check
							var file = Helper.ProjectItemChecker.CheckProjectItem(this.FilePath, DocHelper.GetProjectName((IVsHierarchy)unusedHierarchy), null);

							// Remove old task markers
							var ts = new TextSpan[1];
							for (int tasksCount = this.Tasks.Count, i = 0; i < tasksCount; i++)
							{
								var t = this.Tasks[i];

								if (t.AssociatedMarker != null)
								{
									// The marker's current span is used instead of the task's
									// stored Line and Column, because the marker moves with the
									// edited text.
									t.AssociatedMarker.TextMarker.GetCurrentSpan(ts);
								}

								// Tasks are matched by exact start position and same word; a task
								// with no marker has no span of its own and is never matched.
								var newTaskIndex = file.Tasks.BinarySearchDirect(new LineCol(ts[0].iStartLine, ts[0].iStartIndex));
								if (t.AssociatedMarker == null || newTaskIndex < 0 || file.Tasks[newTaskIndex].Word != t.Word)
								{
									Helper.MarkerProvider.ReleaseTaskMarker(t);
								}
								else
								{
									var newTask = file.Tasks[newTaskIndex];
									// The marker is pointed at the new task and dropped from the
									// old one, so the old task no longer refers to a marker that
									// another task now owns.
									newTask.AssociatedMarker = t.AssociatedMarker;
									newTask.AssociatedMarker.SetTask(newTask);
									t.AssociatedMarker = null;
								}

								t.SetParent(null);
							}

							// Add new markers
							lock (MarkerProvider._lock)
							{
								// Inside MarkerProvider._lock, only new tasks that did not receive
								// a carried-over marker get a fresh one in this view and buffer.
								for (int i = 0; i < file.Tasks.Count; i++)
								{
									var t = file.Tasks[i];
									if (t.AssociatedMarker == null)
									{
										Helper.MarkerProvider.CreateMarker(file.Tasks[i], view, buffer);
									}
								}
							}

							// Assign new tasks
							this.Tasks = file.Tasks;

							// Refresh task list
							Helper.TaskProvider.Refresh();

							// Re-select task
							if (selectedTaskIndex >= 0)
							{
								// GetTaskByIndex returns null when the list has become shorter
								// than the saved index, and then nothing is selected.
								var taskToSelect = Helper.TaskProvider.Tasks.GetTaskByIndex(selectedTaskIndex);

								if (taskToSelect != null)
								{
									Helper.TaskProvider.SelectTasks(new Task[] { taskToSelect });
								}
							}

							// Fire Event
							this.OnTextChanged();
						}
						catch (Exception)
						{
						}
						finally
						{
							// Runs on every path, including the early return and any exception
							// caught above, to reset the progress bar.
							Helper.WriteProgressBar(true, string.Empty, 0u, 0u);
						}
					}
				}
			}, null);
		}

		/// <summary>
		/// Raised only after the tasks, task list and selection have been updated; handlers receive
		/// this FileTask.
		/// </summary>
		private void OnTextChanged()
		{
			if (_textChanged != null)
			{
				_textChanged(this);
			}
		}
		#endregion
	}

	#endregion

	#region ** FileTaskCollection class

	/// <summary>
	/// Keyed by FilePath using InvariantCultureIgnoreCase, so paths that differ only in letter case
	/// address the same FileTask. Key order defines the flat task numbering used by GetTaskByIndex,
	/// GetTaskIndex and TaskEnumerator.
	/// </summary>
	internal class FileTaskCollection : System.Collections.Specialized.NameObjectCollectionBase
	{
		#region ** ctor

		public FileTaskCollection()
			: base(StringComparer.InvariantCultureIgnoreCase)
		{

		}

		#endregion

		#region ** object model

		public FileTask this[string path]
		{
			get { return (FileTask)BaseGet(path); }
		}

		/// <summary>
		/// Registers the FileTask under its own path and makes this collection its parent; a null
		/// argument throws ArgumentNullException.
		/// </summary>
		public void Add(FileTask fileTask)
		{
			if (fileTask != null)
			{
				BaseAdd(fileTask.FilePath, fileTask);
				fileTask.Parent = this;
			}
			else
			{
				throw new ArgumentNullException();
			}
		}

		public void Clear()
		{
			// Keys are copied first. Each FileTask is detached from its listener, its tasks are
			// cleared (releasing their markers through TaskCollection.OnClear), and it is
			// unparented before the entries are dropped.
			string[] names = BaseGetAllKeys();

			foreach (string key in names)
			{
				FileTask fileTask = this[key];

				fileTask.TextLinesListener = null;
				fileTask.Tasks.Clear();
				fileTask.Parent = null;
			}

			BaseClear();
		}

		public string[] GetAllKeys()
		{
			return BaseGetAllKeys();
		}

		#endregion

		#region ** implementation

		/// <summary>
		/// Treats the tasks of all files as one list in key order, subtracting each file's count
		/// until the index falls inside one file. Example: with files A (3 tasks) then B (2), index
		/// 4 skips A (4-3=1) and returns B's task 1; index 5 or any negative index returns null.
		/// </summary>
		public Task GetTaskByIndex(int index)
		{
			var keys = GetAllKeys();

			for (int i = 0; i < keys.Length; i++)
			{
				var fileTask = this[keys[i]];

				int count = fileTask.Tasks.Count;

				if (index >= 0 && index < count)
				{
					return fileTask.Tasks[index];
				}

				index -= count;
			}

			return null;
		}

		/// <summary>
		/// Inverse of GetTaskByIndex: sums the task counts of the files before the task's parent
		/// file, then adds the task's position inside that file. Returns -1 for a null or
		/// parentless task, or when the parent's path is not a key.
		/// </summary>
		public int GetTaskIndex(Task task)
		{
			if (task != null && task.Parent != null)
			{
				var keys = GetAllKeys();
				var filePath = task.Parent.FilePath;
				var scannedTaskCount = 0;

				for (int i = 0; i < keys.Length; i++)
				{
					var key = keys[i];
					var fileTask = this[key];
					if (key.Equals(filePath, StringComparison.InvariantCultureIgnoreCase))
					{
						return scannedTaskCount + fileTask.Tasks.IndexOf(task);
					}
					scannedTaskCount += fileTask.Tasks.Count;
				}
			}

			return -1;
		}

		/// <summary>
		/// Unknown paths are ignored. The tasks are cleared (releasing their markers) and the
		/// listener is detached before the entry is removed and unparented.
		/// </summary>
		public void Remove(string path)
		{
			FileTask fileTask = this[path];

			if (fileTask != null)
			{
				fileTask.Tasks.Clear();
				fileTask.TextLinesListener = null;
				BaseRemove(path);
				fileTask.Parent = null;
			}
		}

		#endregion
	}


	#endregion

	#region ** Task class

	/// <summary>
	/// Class to represent individual task items
	/// </summary>
	internal class Task : IVsTaskItem, IVsTaskItem3
	{
		#region ** nested types

		[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
		internal enum TaskListColumns
		{
			/// <summary>
			/// GetColumnValue casts the task list's field index to this enum, so each value fixes
			/// which column index it answers.
			/// </summary>
			Order = 0,
			Word = 1,
			Error = 2,
			File = 3,
			Line = 4,
			Column = 5,
			Project = 6,
			Locale = 7
		}

		/// <summary>
		/// Snapshot enumerator handed to the task list. It holds its own parentless TaskCollection,
		/// so collecting tasks into it does not re-parent them.
		/// </summary>
		internal class TaskEnumerator : IVsEnumTaskItems
		{
			#region ** fields

			private int _nextIdx;
			private TaskCollection _items;

			#endregion

			#region ** ctor

			public TaskEnumerator(FileTaskCollection fileTasks,
				string filter)
			{
				// Built in parentless mode so the tasks keep their FileTask parent; the
				// UserDataFilter value yields an empty enumeration.
				_items = new TaskCollection(null, true);
				int index = 0;
				if (filter == UserDataFilter)
				{
					return;
				}

				// A null or empty filter takes every file; otherwise only the file whose key
				// equals the filter, ignoring case. Each included task gets its running position
				// through SetOrder, and GetColumnValue shows that position plus one.
				var e = fileTasks.Keys.GetEnumerator();
				while (e.MoveNext())
				{
					var fileName = (string)e.Current;

					if (string.IsNullOrEmpty(filter) || string.Equals(fileName, filter, StringComparison.InvariantCultureIgnoreCase))
					{
						var fileTask = fileTasks[fileName];
						int count = fileTask.Tasks.Count;

						for (int i = 0; i < count; i++)
						{
							var item = fileTask.Tasks[i];
							item.SetOrder(index);
							_items.Add(item);

							index++;
						}
					}
				}
			}

			/// <summary>
			/// Copies the current items into a new parentless collection; the copy's position
			/// starts at zero, not at this enumerator's position.
			/// </summary>
			private TaskEnumerator(TaskCollection tasks)
			{
				_items = new TaskCollection(null, true);

				// clone the collection
				for (int i = tasks.Count, j = 0; j < i; j++)
				{
					_items.Add(tasks[j]);
				}
			}
			#endregion

			#region ** IVsEnumTaskItems

			public int Clone(out IVsEnumTaskItems ppenum)
			{
				ppenum = new Task.TaskEnumerator(_items);

				return VSConstants.S_OK;
			}

			/// <summary>
			/// Copies up to celt items from the current position into rgelt and advances past them.
			/// Example: asking for 10 items with 3 left fetches 3 and returns S_FALSE.
			/// </summary>
			public int Next(uint celt, IVsTaskItem[] rgelt, uint[] pceltFetched)
			{
				pceltFetched[0] = 0;

				while ((pceltFetched[0] < celt) && (_nextIdx < _items.Count))
				{
					rgelt[pceltFetched[0]] = _items[_nextIdx];
					pceltFetched[0]++;

					_nextIdx++;
				}

				if (pceltFetched[0] != celt)
				{
					return VSConstants.S_FALSE;
				}
				else
				{
					return VSConstants.S_OK;
				}
			}

			public int Reset()
			{
				_nextIdx = 0;
				return VSConstants.S_OK;
			}

			/// <summary>
			/// Fetches into a throwaway array, so it advances exactly as Next does and returns the
			/// same S_OK or S_FALSE.
			/// </summary>
			public int Skip(uint celt)
			{
				IVsTaskItem[] items = new IVsTaskItem[celt];
				uint[] fetched = new uint[1];

				return this.Next(celt, items, fetched);

			}
			#endregion
		}

		#endregion

		#region ** private vars
		/// <summary>
		/// The filter value for which TaskEnumerator returns no tasks.
		/// </summary>
		private const string UserDataFilter = "D601ABAB-9F5F-4458-9EAB-0506F88DABA7";
		private const uint ValueTypeEmpty = 0;
		private const uint ValueTypeText = 1;
		private const uint ValueTypeInteger = 3;
		private const uint ValueFlagReadOnly = 64;

		private string _locale = string.Empty;
		private string _dictionaryName;
		private string _word;
		private bool _duplicate;
		/// <summary>
		/// The task's position in the last TaskEnumerator snapshot, set through SetOrder.
		/// </summary>
		private int _order;
		private int _charIndex;
		private int _line;
		private int _column;
		private BaseMarker _marker;
		private FileTask _parent;
		/// <summary>
		/// A per-task lock guarding the setters of word, position and marker.
		/// </summary>
		private object _lock = new Object();
		/// <summary>
		/// Takes the text between the last underscore and '.dct' as the locale. Example:
		/// 'main_de.dct' gives 'de', and 'a_b_c.dct' gives 'c', because the first .+ is greedy.
		/// </summary>
		private static Regex _regexLocale = new Regex(
			@".+_(.+)\.dct",
			RegexOptions.Singleline | RegexOptions.Compiled);
		#endregion

		#region ** ctor
		public Task(int charIndex, int line, int column, string word, bool duplicate, string dictionaryName)
		{
			_charIndex = charIndex;
			_column = column;
			_line = line;
			_word = word;
			_duplicate = duplicate;
			_dictionaryName = dictionaryName;
			if (_dictionaryName.Length > 0)
			{
				Match m = _regexLocale.Match(_dictionaryName);
				if (m.Success)
					_locale = m.Groups[1].Value;
			}

			// A dictionary name that does not match keeps the empty locale, which is then replaced
			// by the default culture name.
			if (_locale.Length == 0)
				_locale = DictionaryCultures.Default.Name;
		}
		#endregion

		#region ** object model
		/// <summary>
		/// Gets task order in the task list
		/// </summary>
		public int Order { get { return _order; } }

		/// <summary>
		/// Gets task problem in the document
		/// </summary>
		public string Word
		{
			get { return _word; }
			set
			{
				lock (_lock)
				{
					_word = value;
				}
			}
		}

		/// <summary>
		/// Gets whether the problem is a duplicate
		/// </summary>
		public bool Duplicate
		{
			get { return _duplicate; }
			set { _duplicate = value; }
		}

		/// <summary>
		/// Char index in document
		/// </summary>
		public int CharIndex
		{
			get { return _charIndex; }
			set
			{
				lock (_lock)
				{
					_charIndex = value;
				}
			}
		}

		/// <summary>
		/// Line in Document
		/// </summary>
		public int Line
		{
			get { return _line; }
			set
			{
				lock (_lock)
				{
					_line = value;
				}
			}
		}

		/// <summary>
		/// Column in document
		/// </summary>
		public int Column
		{
			get { return _column; }
			set
			{
				lock (_lock)
				{
					_column = value;
				}
			}
		}

		public FileTask Parent
		{
			get { return _parent; }
		}

		/// <summary>
		/// Name of dictinary associated with task
		/// </summary>
		public string DictionaryName
		{
			get { return _dictionaryName; }
		}

		public BaseMarker AssociatedMarker
		{
			get { return _marker; }
			set
			{
				lock (_lock)
				{
					_marker = value;
				}
			}
		}
		#endregion

		#region ** implementation
		/// <summary>
		/// Parent has no public setter; joining or leaving a TaskCollection that is not parentless
		/// sets or clears it.
		/// </summary>
		internal void SetParent(FileTask value)
		{
			_parent = value;
		}

		internal void SetOrder(int value)
		{
			_order = value;
		}
		#endregion

		#region ** IVsTaskItem
		/// <summary>
		/// Returns true if items users are allowed to delete
		/// </summary>
		/// <param name="pfCanDelete"></param>
		/// <returns></returns>
		int IVsTaskItem.CanDelete(out int pfCanDelete)
		{
			// Allows the user to delete the task; OnDeleteTask then removes it from its file.
			pfCanDelete = 1;
			return VSConstants.S_OK;
		}

		/// <summary>
		/// Get the task item’s category
		/// </summary>
		/// <param name="pCat"></param>
		/// <returns></returns>
		int IVsTaskItem.Category(VSTASKCATEGORY[] pCat)
		{
			return VSConstants.E_NOTIMPL;
		}

		/// <summary>
		/// Column number in source file for a source level warning or error
		/// </summary>
		/// <param name="piCol"></param>
		/// <returns></returns>
		int IVsTaskItem.Column(out int piCol)
		{
			piCol = _column;
			return VSConstants.S_OK;
		}

		/// <summary>
		/// Name of associated source file for a source level warning or error
		/// </summary>
		/// <param name="pbstrMkDocument"></param>
		/// <returns></returns>
		int IVsTaskItem.Document(out string pbstrMkDocument)
		{
			// Reports the parent file's full path, so the task must still belong to a FileTask.
			pbstrMkDocument = _parent.FilePath;
			return VSConstants.S_OK;
		}

		/// <summary>
		/// Get the item’s Checked state
		/// </summary>
		/// <param name="pfChecked"></param>
		/// <returns></returns>
		int IVsTaskItem.get_Checked(out int pfChecked)
		{
			pfChecked = 0;
			return VSConstants.E_NOTIMPL;
		}

		/// <summary>
		/// Get the item’s priority
		/// </summary>
		/// <param name="ptpPriority"></param>
		/// <returns></returns>
		int IVsTaskItem.get_Priority(VSTASKPRIORITY[] ptpPriority)
		{
			return VSConstants.E_NOTIMPL;
		}

		/// <summary>
		/// Get the task item’s descriptive text
		/// </summary>
		/// <param name="pbstrName"></param>
		/// <returns></returns>
		int IVsTaskItem.get_Text(out string pbstrName)
		{
			pbstrName = string.Empty;
			return VSConstants.E_NOTIMPL;
		}

		/// <summary>
		/// Returns True if the task item has help associated with it
		/// </summary>
		/// <param name="pfHasHelp"></param>
		/// <returns></returns>
		int IVsTaskItem.HasHelp(out int pfHasHelp)
		{
			pfHasHelp = 0;
			return VSConstants.S_OK;
		}

		/// <summary>
		/// 0-based image index in the image strip assigned to the task list control
		/// </summary>
		/// <param name="pIndex"></param>
		/// <returns></returns>
		int IVsTaskItem.ImageListIndex(out int pIndex)
		{
			pIndex = 0;
			return VSConstants.E_NOTIMPL;
		}

		/// <summary>
		/// Indicates whether the item is editable for the given VSTASKFIELD
		/// </summary>
		/// <param name="field"></param>
		/// <param name="pfReadOnly"></param>
		/// <returns></returns>
		int IVsTaskItem.IsReadOnly(VSTASKFIELD field, out int pfReadOnly)
		{
			// Every field is reported as read-only, so the task list does not edit a task in
			// place.
			pfReadOnly = 1;
			return VSConstants.S_OK;
		}

		/// <summary>
		/// Line number in source file for a source level warning or error
		/// </summary>
		/// <param name="piLine"></param>
		/// <returns></returns>
		int IVsTaskItem.Line(out int piLine)
		{
			piLine = _line;
			return VSConstants.S_OK;
		}

		/// <summary>
		/// Requests that the provider navigate to the location associated with the task item
		/// </summary>
		/// <returns></returns>
		int IVsTaskItem.NavigateTo()
		{
			// Starts at 1, which is returned unchanged when the task has no parent.
			int TaskValid = 1;
			if (_parent != null)
			{
				// The task's position is captured before the document is opened, then looked up
				// again in the current tasks for this path. The caret moves only if a task still
				// starts there with the same word; otherwise the file is just opened.
				TaskPersister persistData = new TaskPersister(this);
				string path = _parent.FilePath;

				IVsWindowFrame windowFrame;
				IVsTextView textView;
				IVsTextLines bufferReturned;
				TaskValid = DocHelper.OpenDocument(_parent.FilePath,
					VSConstants.LOGVIEWID_TextView,
					out windowFrame, out textView, out bufferReturned);
				if (TaskValid == VSConstants.S_OK
					&& textView != null)
				{
					FileTask fileTask = Helper.TaskProvider.Tasks[path];
					if (fileTask != null)
					{
						int tskIndex = fileTask.Tasks.BinarySearchDirect(persistData);
						if (tskIndex >= 0 && fileTask.Tasks[tskIndex].Word == this.Word)
						{
							// Column can be -1 (shown as an empty cell), so it is clamped to 0 for
							// the caret.
							TaskValid = textView.SetCaretPos(_line, Math.Max(_column, 0));

							C1ToolWindowPane.BindToTaskIfVisible(CommandSource.TaskList);
						}
					}
				}
			}
			return TaskValid;
		}

		/// <summary>
		/// Requests that the provider navigate to Help associated with the task item
		/// </summary>
		/// <returns></returns>
		int IVsTaskItem.NavigateToHelp()
		{
			return VSConstants.E_NOTIMPL;
		}

		/// <summary>
		/// Notifies the task provider that an item has been removed from the Task List
		/// </summary>
		/// <returns></returns>
		int IVsTaskItem.OnDeleteTask()
		{
			// Removing through the collection fires OnRemove and OnRemoveComplete, which release
			// the marker and clear the parent.
			if (_parent != null)
				_parent.Tasks.Remove(this);
			Helper.TaskProvider.RefreshTimeout();
			return VSConstants.S_OK;
		}

		/// <summary>
		/// Tells the task item whether to identify itself as visible or hidden
		/// </summary>
		/// <param name="fVisible"></param>
		/// <returns></returns>
		int IVsTaskItem.OnFilterTask(int fVisible)
		{
			return VSConstants.E_NOTIMPL;
		}

		/// <summary>
		/// Sets the item’s Checked state
		/// </summary>
		/// <param name="fChecked"></param>
		/// <returns></returns>
		int IVsTaskItem.put_Checked(int fChecked)
		{
			return VSConstants.E_NOTIMPL;
		}

		/// <summary>
		/// Sets the item’s priority.
		/// </summary>
		/// <param name="tpPriority"></param>
		/// <returns></returns>
		int IVsTaskItem.put_Priority(VSTASKPRIORITY tpPriority)
		{
			return VSConstants.E_NOTIMPL;
		}

		/// <summary>
		/// Sets the item’s descriptive text
		/// </summary>
		/// <param name="bstrName"></param>
		/// <returns></returns>
		int IVsTaskItem.put_Text(string bstrName)
		{
			return VSConstants.E_NOTIMPL;
		}

		/// <summary>
		/// 0-based subcategory index in the category’s image strip assigned to the task list control
		/// </summary>
		/// <param name="pIndex"></param>
		/// <returns></returns>
		int IVsTaskItem.SubcategoryIndex(out int pIndex)
		{
			pIndex = 0;
			return VSConstants.E_NOTIMPL;
		}

		#endregion

		#region ** IVsTaskItem3

		/// <summary>
		/// Field indexes map onto TaskListColumns. Order, line and column are stored zero-based and
		/// shown one-based, and a stored -1 line or column is shown as an empty cell. Example:
		/// _line 0 and _column 4 display as 1 and 5. Unknown fields give E_INVALIDARG.
		/// </summary>
		int IVsTaskItem3.GetColumnValue(int iField, out uint ptvtType, out uint ptvfFlags, out object pvarValue, out string pbstrAccessibilityName)
		{
			ptvfFlags = 0;
			pbstrAccessibilityName = string.Empty;
			switch ((TaskListColumns)iField)
			{
				case TaskListColumns.Order:
					ptvtType = ValueTypeInteger;
					pvarValue = _order + 1;
					break;

				case TaskListColumns.Word:
					ptvtType = ValueTypeText;
					pvarValue = _word;
					break;

				case TaskListColumns.Error:
					ptvtType = ValueTypeText;
					// Duplicate tasks are labelled 'Repeated' and all others 'Not found'.
					pvarValue = _duplicate ? "Repeated" : "Not found";
					break;

				case TaskListColumns.File:
					ptvtType = ValueTypeText;
					// Within this switch, only the File column carries the read-only flag.
					ptvfFlags = ValueFlagReadOnly;
					pvarValue = _parent.FileName;
					break;

				case TaskListColumns.Line:
					if (_line == -1)
					{
						ptvtType = ValueTypeEmpty;
						pvarValue = null;
					}
					else
					{
						ptvtType = ValueTypeInteger;
						pvarValue = _line + 1;
					}
					break;

				case TaskListColumns.Column:
					if (_column == -1)
					{
						ptvtType = ValueTypeEmpty;
						pvarValue = null;
					}
					else
					{
						ptvtType = ValueTypeInteger;
						pvarValue = _column + 1;
					}
					break;

				case TaskListColumns.Project:
					ptvtType = ValueTypeText;
					pvarValue = _parent.ProjectName;
					break;

				case TaskListColumns.Locale:
					ptvtType = ValueTypeText;
					pvarValue = _locale;
					break;

				default:
					ptvtType = ValueTypeEmpty;
					pvarValue = null;
					return VSConstants.E_INVALIDARG;
			}

			return VSConstants.S_OK;
		}

		int IVsTaskItem3.GetDefaultEditField(out int piField)
		{
			piField = -1;
			return VSConstants.E_NOTIMPL;
		}

		int IVsTaskItem3.GetEnumCount(int iField, out int pnValues)
		{
			pnValues = 0;
			return VSConstants.E_NOTIMPL;
		}

		int IVsTaskItem3.GetEnumValue(int iField, int iValue, out object pvarValue, out string pbstrAccessibilityName)
		{
			pvarValue = null;
			pbstrAccessibilityName = string.Empty;
			return VSConstants.E_NOTIMPL;
		}

		int IVsTaskItem3.GetNavigationStatusText(out string pbstrText)
		{
			pbstrText = string.Empty;
			return VSConstants.S_OK;
		}

		int IVsTaskItem3.GetSurrogateProviderGuid(out Guid pguidProvider)
		{
			pguidProvider = Guid.Empty;
			return VSConstants.E_NOTIMPL;
		}

		int IVsTaskItem3.GetTaskName(out string pbstrName)
		{
			// The task name is the problem word itself.
			pbstrName = Word;
			return VSConstants.S_OK;
		}

		int IVsTaskItem3.GetTaskProvider(out IVsTaskProvider3 ppProvider)
		{
			ppProvider = _parent.TaskProvider;
			return VSConstants.S_OK;
		}

		int IVsTaskItem3.GetTipText(int iField, out string pbstrTipText)
		{
			pbstrTipText = string.Empty;
			return VSConstants.E_NOTIMPL;
		}

		int IVsTaskItem3.IsDirty(out int pfDirty)
		{
			pfDirty = 0;
			return VSConstants.E_NOTIMPL;
		}

		int IVsTaskItem3.OnLinkClicked(int iField, int iLinkIndex)
		{
			return VSConstants.S_OK;
		}

		int IVsTaskItem3.SetColumnValue(int iField, ref object pvarValue)
		{
			return VSConstants.E_NOTIMPL;
		}
		#endregion
	}
	#endregion

	#region ** TaskCollection class

	/// <summary>
	/// Ordered list of Task items for one file, searched by binary search on line and column.
	/// </summary>
	internal class TaskCollection : System.Collections.CollectionBase
	{
		#region ** fields

		/// <summary>
		/// Both comparers hold no state and are shared by every collection.
		/// </summary>
		private static System.Collections.IComparer _lineColBelongComparer =
			new LineColBelongComparer();
		private static System.Collections.IComparer _lineColDirectComparer =
			new LineColDirectComparer();
		/// <summary>
		/// _list is this collection seen as IList, so Add and Remove go through CollectionBase's
		/// IList members and trigger the On* hooks; InnerList, which the binary searches use,
		/// bypasses them.
		/// </summary>
		private System.Collections.IList _list;

		#endregion

		#region ** nested types
		private class LineColBelongComparer : System.Collections.IComparer
		{
			#region ** IComparer

			/// <summary>
			/// Finds the task whose word covers a position: on the same line, it returns 0 when
			/// pos.Column lies in [task.Column, task.Column + word length). Example: for task 'teh'
			/// at column 5, columns 5 to 7 match, column 8 sorts the task before the position (-1),
			/// and column 4 sorts it after (1).
			/// </summary>
			int System.Collections.IComparer.Compare(object taskObj, object posObj)
			{
				Task task = (Task)taskObj;
				LineCol pos = (LineCol)posObj;
				if (task.Line < pos.Line)
				{
					return -1;
				}

				if (task.Line > pos.Line)
				{
					return 1;
				}

				if (task.Column <= pos.Column)
				{
					if (task.Column + task.Word.Length <= pos.Column)
					{
						return -1;
					}

					return 0;
				}

				return 1;
			}

			#endregion
		}

		private class LineColDirectComparer : System.Collections.IComparer
		{
			#region ** IComparer

			/// <summary>
			/// Matches a task that starts exactly at a position: it compares lines first, then
			/// returns the column difference, which is zero only for the same start column. The
			/// search passes each stored Task first and the sought LineCol second, matching the
			/// casts.
			/// </summary>
			int System.Collections.IComparer.Compare(object a, object b)
			{
				Task first = (Task)a;
				LineCol second = (LineCol)b;

				if (first.Line < second.Line)
				{
					return -1;
				}

				if (first.Line > second.Line)
				{
					return 1;
				}

				return (first.Column - second.Column);
			}

			#endregion
		}
		#endregion

		#region ** object model

		public TaskCollection(FileTask parent)
		{
			_list	= (System.Collections.IList) this;
			_parent = parent;
		}

		/// <summary>
		/// Parentless mode lets a collection hold tasks that belong to other collections, without
		/// re-parenting them or releasing their markers on Clear.
		/// </summary>
		public TaskCollection(FileTask parent, bool parentlessMode)
			: this(parent)
		{
			_parentlessMode = parentlessMode;
		}

		public Task this[int index] { get { return (Task)_list[index]; } }

		/// <summary>
		/// A null task is ignored and -1 is returned; otherwise the new index is returned, and
		/// OnInsertComplete has re-parented the task.
		/// </summary>
		public int Add(Task task)
		{
			if (task != null)
			{
				return _list.Add(task);
			}

			return -1;
		}

		#endregion

		#region ** implementation

		internal void SetParent(FileTask parent)
		{
			_parent = parent;
		}

		/// <summary>
		/// Both searches require the list to be sorted by line, then column; a negative result is
		/// the bitwise complement of the insertion point, as with ArrayList.BinarySearch.
		/// </summary>
		public int BinarySearchBelong(LineCol position)
		{
			return this.InnerList.BinarySearch(position, _lineColBelongComparer);
		}

		public int BinarySearchDirect(LineCol position)
		{
			return this.InnerList.BinarySearch(position, _lineColDirectComparer);
		}

		public int IndexOf(Task task)
		{
			if (task == null)
			{
				return -1;
			}

			return _list.IndexOf(task);
		}

		/// <summary>
		/// A task that is not in the list is ignored.
		/// </summary>
		public void Remove(Task task)
		{
			int index;
			if ((index = _list.IndexOf(task)) >= 0)
			{
				_list.RemoveAt(index);
			}
		}

		#endregion

		#region ** overrides

		private bool _parentlessMode;
		private FileTask _parent;

		/// <summary>
		/// Clear does not call OnRemove for each item, so markers are released here one by one; in
		/// parentless mode neither markers nor parents are touched.
		/// </summary>
		protected override void OnClear()
		{
			var count = this.Count;

			if (!_parentlessMode)
			{
				for (int i = 0; i < count; i++)
				{
					var task = this[i];
					Helper.MarkerProvider.ReleaseTaskMarker(task);
					task.SetParent(null);
					task = null;
				}
			}

			base.OnClear();
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);

			if (!_parentlessMode)
			{
				((Task)value).SetParent(_parent);
			}
		}

		/// <summary>
		/// Runs for every single-item removal, whatever the mode, and releases the task's marker
		/// before it leaves the list.
		/// </summary>
		protected override void OnRemove(int index, object value)
		{
			Helper.MarkerProvider.ReleaseTaskMarker((Task)value);
			base.OnRemove(index, value);
		}


		/// <summary>
		/// The parent is cleared only after the removal has completed, and only in normal mode.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);

			if (!_parentlessMode)
			{
				((Task)value).SetParent(null);
			}
		}

		#endregion
	}
	#endregion
}
