/*
 * Exposes spelling issues to the Visual Studio task list. The constructor registers the provider
 * with the task list. The task list then pulls issues through EnumTaskItems and the column
 * callbacks. Refreshes are asked for directly or through a one-shot timer. Next and previous
 * navigation walks the per-file task map in key order and wraps around. Corrections and ignores
 * edit the text buffer and update the issue lists while holding Locks.SyncRoot. UnregisterProvider
 * releases the cookie and the timer, then nulls serviceProvider, so later calls that need the task
 * list cannot be made.
 */
using C1.Win.LandeRoChecker;
using EnvDTE;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace C1.MellaTro
{
	internal class SpellTaskProvider : IVsTaskProvider3, IVsTaskProvider
	{
		/// <summary>
		/// Delay in milliseconds before a scheduled refresh; ScheduleRefresh passes the same 700 as
		/// a literal.
		/// </summary>
		public const int RefreshDelay = 700;

		private IServiceProvider serviceProvider;

		/// <summary>
		/// Cookie returned by RegisterTaskProvider; zero means not registered, and both unregister
		/// paths check and clear it so unregistration happens once.
		/// </summary>
		private uint providerCookie;

		private FileTaskMap fileTasks;

		private string filter = string.Empty;

		/// <summary>
		/// Created in the constructor without a due time, so it never fires until ScheduleRefresh
		/// arms it.
		/// </summary>
		private Timer refreshTimer;

		/// <summary>
		/// Set by SelectTasks; when non-null it wins over the task list's selection as the starting
		/// point for next/previous navigation.
		/// </summary>
		private SpellIssue currentTask;

		/// <summary>
		/// Reads the spell check manager's map rather than this provider's own, and leaves out
		/// files whose issue list is empty.
		/// </summary>
		public List<string> FilesWithTasks()
		{
			List<string> list = new List<string>(PackageServices.GetSpellCheckManager().FileTasks().Count);
			IEnumerator enumerator = PackageServices.GetSpellCheckManager().FileTasks().Keys.GetEnumerator();
			while (enumerator.MoveNext())
			{
				string current = (string)enumerator.Current;
				if (PackageServices.GetSpellCheckManager().FileTasks().GetDocument(current).Tasks().Count > 0)
				{
					list.Add(current);
				}
			}
			return list;
		}

		public string Filter()
		{
			return this.filter;
		}

		public void SetFilter(string value)
		{
			// The comparison ignores case, so changing only the case of the filter neither stores
			// the new value nor triggers a refresh.
			if (!string.Equals(this.filter, value, StringComparison.InvariantCultureIgnoreCase))
			{
				this.filter = value;
				this.RefreshTasks2();
			}
		}

		/// <summary>
		/// The map is created lazily on first access and then reused.
		/// </summary>
		public FileTaskMap FileTasks()
		{
			if (this.fileTasks == null)
			{
				this.fileTasks = new FileTaskMap();
			}
			return this.fileTasks;
		}

		public void Refresh()
		{
			IVsTaskList2 vsTaskList = this.GetTaskList();

			this.ShowTaskListWindow();
		}

		/// <summary>
		/// currentTask keeps the first passed task only when SelectItems returns nonzero and at
		/// least one task was given; in every other case it is cleared.
		/// </summary>
		public void SelectTasks(params SpellIssue[] tasks)
		{
			IVsTaskList2 vsTaskList = this.GetTaskList();
			if (vsTaskList.SelectItems(tasks.Length, tasks, 0u, 4u) != 0 && tasks.Length != 0)
			{
				this.currentTask = tasks[0];
				return;
			}
			this.currentTask = null;
		}

		/// <summary>
		/// Returns null when nothing is selected or either query fails; otherwise the array is
		/// sized from the selection count and filled by the enumerator.
		/// </summary>
		public SpellIssue[] GetSelectedTasks()
		{
			SpellIssue[] array = null;
			IVsTaskList2 vsTaskList = this.GetTaskList();
			if (vsTaskList.GetSelectionCount(out int num) == 0 && num > 0 && vsTaskList.EnumSelectedItems(out IVsEnumTaskItems enumTaskItems) == 0)
			{
				array = new SpellIssue[num];
				uint[] array2 = new uint[1];
				enumTaskItems.Next((uint)num, array, array2);
			}
			return array;
		}

		public SpellIssue GetFirstSelectedTask()
		{
			SpellIssue[] array = this.GetSelectedTasks();
			if (array != null && array.Length != 0)
			{
				return array[0];
			}
			return null;
		}

		/// <summary>
		/// Example with keys A (2 issues), B (current issue at index 1 of 2), C (none), D (3): A is
		/// remembered as the wrap target, B has no later issue, C is skipped, and D returns D[0].
		/// Returns null if the issue is missing from its own document's list.
		/// </summary>
		public SpellIssue GetNextTask()
		{
			SpellIssue task = this.currentTask ?? this.GetFirstSelectedTask();
			if (task == null)
			{
				return null;
			}
			string text = null;
			string text2 = null;
			bool flag = false;
			int num = -1;
			IEnumerator enumerator = this.FileTasks().Keys.GetEnumerator();
			while (enumerator.MoveNext())
			{
				string current = (string)enumerator.Current;
				DocumentChecker checker = this.FileTasks().GetDocument(current);
				if (string.Equals(current, task.Document().FileName(), StringComparison.InvariantCultureIgnoreCase))
				{
					flag = true;
					num = checker.Tasks().IndexOf(task);
					if (num == -1)
					{
						return null;
					}
					if (num < checker.Tasks().Count - 1)
					{
						return checker.Tasks().GetAt(++num);
					}
				}
				else if (!flag)
				{
					// Remembers the first file before the current one that has issues, used when
					// nothing later exists.
					if (text == null && checker.Tasks().Count > 0)
					{
						text = current;
					}
				}
				else if (text2 == null && checker.Tasks().Count > 0)
				{
					text2 = current;
					break;
				}
			}
			if (text2 != null)
			{
				return PackageServices.GetSpellCheckManager().FileTasks().GetDocument(text2).Tasks()
					.GetAt(0);
			}
			if (text != null)
			{
				return PackageServices.GetSpellCheckManager().FileTasks().GetDocument(text).Tasks()
					.GetAt(0);
			}
			// No other file has issues, so navigation wraps to the first issue of the same
			// document.
			return task.Document().Tasks()
				.GetAt(0);
		}

		/// <summary>
		/// Mirror of GetNextTask: moves to index - 1 within the current document, otherwise to the
		/// last issue of the nearest earlier file with issues. Failing that, it wraps to the last
		/// issue of the last later file, and finally to the same document's last issue.
		/// </summary>
		public SpellIssue GetPreviousTask()
		{
			SpellIssue task = this.currentTask ?? this.GetFirstSelectedTask();
			if (task == null)
			{
				return null;
			}
			string text = null;
			string text2 = null;
			bool flag = false;
			int num = -1;
			IEnumerator enumerator = this.FileTasks().Keys.GetEnumerator();
			while (enumerator.MoveNext())
			{
				string current = (string)enumerator.Current;
				DocumentChecker checker = this.FileTasks().GetDocument(current);
				if (string.Equals(current, task.Document().FileName(), StringComparison.InvariantCultureIgnoreCase))
				{
					flag = true;
					num = checker.Tasks().IndexOf(task);
					if (num == -1)
					{
						return null;
					}
					if (num > 0)
					{
						return checker.Tasks().GetAt(--num);
					}
				}
				else if (!flag)
				{
					// Overwritten on each match, so it ends as the file closest before the current
					// one.
					if (checker.Tasks().Count > 0)
					{
						text = current;
					}
				}
				else if (checker.Tasks().Count > 0)
				{
					text2 = current;
				}
			}
			if (text != null)
			{
				int index = PackageServices.GetSpellCheckManager().FileTasks().GetDocument(text).Tasks().Count - 1;
				return PackageServices.GetSpellCheckManager().FileTasks().GetDocument(text).Tasks()
					.GetAt(index);
			}
			if (text2 != null)
			{
				int index2 = PackageServices.GetSpellCheckManager().FileTasks().GetDocument(text2).Tasks().Count - 1;
				return PackageServices.GetSpellCheckManager().FileTasks().GetDocument(text2).Tasks()
					.GetAt(index2);
			}
			return task.Document().Tasks()
				.GetAt(task.Document().Tasks().Count - 1);
		}

		/// <summary>
		/// Makes the task list re-enumerate this provider, which calls EnumTaskItems with the
		/// current filter.
		/// </summary>
		public void RefreshTasks2()
		{
			(this.serviceProvider.GetService(typeof(SVsTaskList)) as IVsTaskList).RefreshTasks(this.providerCookie);
		}

		/// <summary>
		/// Each call restarts a single 700 ms countdown with no period. A burst of calls therefore
		/// produces one refresh, 700 ms after the last call, on a thread pool thread.
		/// </summary>
		public void ScheduleRefresh()
		{
			this.refreshTimer.Change(700, -1);
		}

		/// <summary>
		/// Resolves the active document's canonical name, looks it up in the manager's map and
		/// returns the issue under the caret. Returns null when there is no active item, no
		/// checker, an invalid caret or no issue at that spot.
		/// </summary>
		public SpellIssue GetCurrentTask()
		{
			DocumentTableHelper.GetActiveItem(out IVsHierarchy ppHier, out uint pitemid);
			SpellIssue task = null;
			if (ppHier != null)
			{
				ppHier.GetCanonicalName(pitemid, out string filename);
				DocumentChecker checker = PackageServices.GetSpellCheckManager().FileTasks().GetDocument(filename);
				if (checker != null)
				{
					TaskLocation location = DocumentTableHelper.GetCaretLocation();
					if (location.IsValid())
					{
						int num = checker.Tasks().FindIndexAt(location);
						if (num >= 0)
						{
							task = checker.Tasks().GetAt(num);
						}
					}
				}
			}
			return task;
		}

		public int GetTaskCount()
		{
			int num = 0;
			// Enumerates the map itself and treats each item as a file key.
			IEnumerator enumerator = this.FileTasks().GetEnumerator();
			while (enumerator.MoveNext())
			{
				string current = (string)enumerator.Current;
				num += this.FileTasks().GetDocument(current).Tasks()
					.Count;
			}
			return num;
		}

		/// <summary>
		/// Adds the word to the ignore list, then removes every non-duplicate issue in every file
		/// whose word matches ignoring case. Issues flagged as duplicates stay.
		/// </summary>
		public void IgnoreTask(SpellIssue task)
		{
			lock (Locks.SyncRoot)
			{
				if (task != null)
				{
					PackageServices.GetSpellChecker().IgnoreList.Add(task.Word());
					string value = task.Word().ToLower();
					IEnumerator enumerator = PackageServices.GetSpellCheckManager().FileTasks().Keys.GetEnumerator();
					while (enumerator.MoveNext())
					{
						DocumentChecker checker = PackageServices.GetSpellCheckManager().FileTasks().GetDocument((string)enumerator.Current);
						for (int i = 0; i < checker.Tasks().Count; i++)
						{
							SpellIssue other = checker.Tasks().GetAt(i);
							if (!other.IsDuplicate() && string.Equals(other.Word().ToLower(), value))
							{
								checker.Tasks().Remove(other);
								// Removal shifts later items down, so the index steps back to
								// examine the item that moved into slot i.
								i--;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Clears the issues and unregisters only while a cookie is held. The finally block nulls
		/// the fields even if a step throws, so no method that uses serviceProvider or refreshTimer
		/// may be called afterwards.
		/// </summary>
		public void UnregisterProvider()
		{
			try
			{
				if (this.providerCookie != 0)
				{
					this.FileTasks().RemoveAll();
					if (this.serviceProvider.GetService(typeof(SVsTaskList)) is IVsTaskList vsTaskList)
					{
						vsTaskList.UnregisterTaskProvider(this.providerCookie);
					}
				}
				if (this.refreshTimer != null)
				{
					this.refreshTimer.Change(-1, -1);
					this.refreshTimer.Dispose();
				}
			}
			finally
			{
				this.refreshTimer = null;
				this.serviceProvider = null;
				this.providerCookie = 0u;
			}
		}

		/// <summary>
		/// Applies the change only if the issue found at the token's location still has exactly the
		/// token's text (case-sensitive). This keeps a stale location from replacing unrelated
		/// text. Returns the issue handled, or null.
		/// </summary>
		public SpellIssue ApplyCorrection(string fileName, SourceToken token, IVsTextLines textLines, string replacement, bool removeTask)
		{
			lock (Locks.SyncRoot)
			{
				DocumentChecker checker = PackageServices.GetSpellCheckManager().FileTasks().GetDocument(fileName);
				if (checker != null)
				{
					int num = checker.Tasks().FindIndex((TaskLocation)token);
					if (num >= 0)
					{
						SpellIssue task = checker.Tasks().GetAt(num);
						if (task.Word() == token.Text)
						{
							if (task.Marker() != null)
							{
								task.Marker().SetActive(false);
							}
							PackageServices.GetSpellCheckManager().ReplaceTaskText(task, textLines, replacement, removeTask);
							return task;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// A null or empty replacement deletes the word together with adjacent whitespace on its
		/// line. Otherwise exactly the word's length is replaced at its start.
		/// </summary>
		public void ReplaceTaskText(SpellIssue task, IVsTextLines textLines, string replacement, bool removeTask)
		{
			lock (Locks.SyncRoot)
			{
				bool flag = string.IsNullOrEmpty(replacement);
				if (textLines != null)
				{
					DocumentChecker checker = task.Document();
					if (checker != null)
					{
						// If the following issue has the same word ignoring case and a real
						// replacement is written, that issue stops being flagged as a duplicate
						// and stands on its own.
						int num = checker.Tasks().IndexOf(task) + 1;
						if (num < checker.Tasks().Count)
						{
							SpellIssue next = checker.Tasks().GetAt(num);
							if (!flag && string.Compare(next.Word(), task.Word(), true) == 0)
							{
								next.SetDuplicate(false);
							}
						}
					}
					TextSpan textSpan = default(TextSpan);
					// A text marker tracks its span through edits, so its current span is used and
					// no other issue needs shifting.
					if (task.Marker() != null)
					{
						task.Marker().SetActive(false);
						TextSpan[] array = new TextSpan[1];
						task.Marker().TextMarker().GetCurrentSpan(array);
						textSpan = array[0];
					}
					else
					{
						// Without a marker, the span comes from the stored line and column. Later
						// markerless issues are shifted by the length change, e.g. "occured" (7)
						// to "occurred" (8) gives +1.
						textSpan.iStartLine = task.Line();
						textSpan.iStartIndex = task.Column();
						textSpan.iEndLine = task.Line();
						textSpan.iEndIndex = task.Column() + task.Word().Length;
						this.ShiftTaskPositions(task, (replacement ?? string.Empty).Length - task.Word().Length);
					}
					if (flag)
					{
						textLines.GetLengthOfLine(textSpan.iStartLine, out int length);
						textLines.GetLineText(textSpan.iStartLine, 0, textSpan.iStartLine, length, out string lineText);
						CharRange charRange = CharRange.ExpandOverWhitespace(lineText, new CharRange(task.Word(), textSpan.iStartIndex, false));
						textLines.CreateEditPoint(textSpan.iStartLine, charRange.Start, out object pVsTextPoint);
						EditPoint editPoint = (EditPoint)pVsTextPoint;
						// The extension is compared lowercased, so ".CSS" also takes this branch
						// with its own flag value.
						if (Path.GetExtension(task.Document().FilePath()).ToLower() == ".css")
						{
							editPoint.ReplaceText(charRange.Length, replacement, 1);
						}
						else
						{
							editPoint.ReplaceText(charRange.Length, replacement, 8);
						}
					}
					else
					{
						textLines.CreateEditPoint(textSpan.iStartLine, textSpan.iStartIndex, out object pVsTextPoint2);
						EditPoint editPoint2 = (EditPoint)pVsTextPoint2;
						if (Path.GetExtension(task.Document().FilePath()).ToLower() == ".css")
						{
							editPoint2.ReplaceText(task.Word().Length, replacement, 1);
						}
						else
						{
							editPoint2.ReplaceText(task.Word().Length, replacement, 8);
						}
					}
					// The issue is dropped from its document only when asked and when the document
					// checker exists.
					if (checker != null & removeTask)
					{
						checker.Tasks().Remove(task);
					}
				}
			}
		}

		/// <summary>
		/// True only when GetActiveProvider succeeds and the active provider implements
		/// IVsTaskProvider3 with the given GUID; hresult reports the GetActiveProvider result.
		/// </summary>
		internal bool IsActiveProvider(IVsTaskList2 taskList, Guid providerGuid, out int hresult)
		{
			bool result = false;
			int num = taskList.GetActiveProvider(out IVsTaskProvider ppProvider);
			hresult = num;
			if (num == 0)
			{
				if (ppProvider is IVsTaskProvider3 vsTaskProvider)
				{
					num = vsTaskProvider.GetProviderGuid(out Guid pguidProvider);
					result = pguidProvider.Equals(providerGuid);
				}
			}
			return result;
		}

		/// <summary>
		/// Switches the task list to this provider if it is not already active, so selection calls
		/// act on spelling issues.
		/// </summary>
		internal IVsTaskList2 GetTaskList()
		{
			IVsTaskList2 vsTaskList = this.serviceProvider.GetService(typeof(SVsTaskList)) as IVsTaskList2;
			if (!this.IsActiveProvider(vsTaskList, ComponentIds.ServiceGuid, out int _))
			{
				Guid rguidProvider = ComponentIds.ServiceGuid;
				vsTaskList.SetActiveProvider(ref rguidProvider);
			}
			return vsTaskList;
		}

		private void ShowTaskListWindow()
		{
			IVsUIShell vsUIShell = this.serviceProvider.GetService(typeof(SVsUIShell)) as IVsUIShell;
			object pvaIn = null;
			Guid guid = VSConstants.GUID_VSStandardCommandSet97;
			int num = vsUIShell.PostExecCommand(ref guid, 236u, 0u, ref pvaIn);
		}

		/// <summary>
		/// Registration happens immediately and writes the cookie straight into the field.
		/// </summary>
		public SpellTaskProvider(IServiceProvider provider)
		{
			this.serviceProvider = provider;
			(provider.GetService(typeof(SVsTaskList)) as IVsTaskList).RegisterTaskProvider(this, out this.providerCookie);
			this.refreshTimer = new Timer(new TimerCallback(this.OnRefreshTimer));
		}

		private void OnRefreshTimer(object state)
		{
			this.RefreshTasks2();
		}

		/// <summary>
		/// Adjusts only markerless issues lying after the edited one by offset. Column changes
		/// apply only on the same line, since a length change does not move columns on other lines.
		/// </summary>
		private void ShiftTaskPositions(SpellIssue task, int delta)
		{
			if (task.Document() != null)
			{
				DocumentChecker checker = this.FileTasks().GetDocument(task.Document().FileName());
				for (int i = 0; i < checker.Tasks().Count; i++)
				{
					SpellIssue other = checker.Tasks().GetAt(i);
					if (other.Marker() == null && other != task && other.Offset() > task.Offset())
					{
						if (other.Line() == task.Line())
						{
							other.SetColumn(other.Column() + delta);
						}
						other.SetOffset(other.Offset() + delta);
					}
				}
			}
		}

		int IVsTaskProvider.EnumTaskItems(out IVsEnumTaskItems ppeti)
		{
			// A fresh enumerator is built on every call, over this provider's map and the current
			// filter.
			ppeti = new SpellIssue.SpellTaskEnumerator(this.FileTasks(), this.filter);
			return 0;
		}

		/// <summary>
		/// This and the other unsupported callbacks return a failing HRESULT with default outputs.
		/// </summary>
		int IVsTaskProvider.ImageList(out IntPtr phImageList)
		{
			phImageList = IntPtr.Zero;
			return -2147467263;
		}

		/// <summary>
		/// Clears the cookie after unregistering so UnregisterProvider will not unregister a second
		/// time.
		/// </summary>
		int IVsTaskProvider.OnTaskListFinalRelease(IVsTaskList pTaskList)
		{
			int result = 0;
			if (this.providerCookie != 0 && pTaskList != null)
			{
				result = pTaskList.UnregisterTaskProvider(this.providerCookie);
				this.providerCookie = 0u;
			}
			return result;
		}

		int IVsTaskProvider.ReRegistrationKey(out string pbstrKey)
		{
			pbstrKey = string.Empty;
			return -2147467263;
		}

		int IVsTaskProvider.SubcategoryList(uint cbstr, string[] rgbstr, out uint pcActual)
		{
			pcActual = 0u;
			int num = -2147467263;
			return num;
		}

		/// <summary>
		/// The index is cast to the column enum, and its name fills the canonical name, heading and
		/// localized name. Per-column overrides follow, such as the Order column: empty heading,
		/// fixed in place, default sort priority 0. An index matching no case returns a failing
		/// HRESULT.
		/// </summary>
		int IVsTaskProvider3.GetColumn(int iColumnIndex, VSTASKCOLUMN[] pColumnInfo)
		{
			SpellIssue.TaskListColumns taskListColumns = (SpellIssue.TaskListColumns)iColumnIndex;
			string defcol = taskListColumns.ToString();
			pColumnInfo[0].iField = iColumnIndex;
			pColumnInfo[0].bstrCanonicalName = defcol;
			pColumnInfo[0].bstrHeading = defcol;
			pColumnInfo[0].bstrLocalizedName = defcol;
			pColumnInfo[0].bstrTip = string.Empty;
			pColumnInfo[0].cxMinWidth = 0;
			pColumnInfo[0].fAllowHide = 1;
			pColumnInfo[0].fAllowUserSort = 1;
			pColumnInfo[0].fDescendingSort = 0;
			pColumnInfo[0].fDynamicSize = 0;
			pColumnInfo[0].fFitContent = 0;
			pColumnInfo[0].fMoveable = 1;
			pColumnInfo[0].fShowSortArrow = 1;
			pColumnInfo[0].fSizeable = 1;
			pColumnInfo[0].fVisibleByDefault = 1;
			pColumnInfo[0].iDefaultSortPriority = -1;
			pColumnInfo[0].iImage = -1;
			switch ((SpellIssue.TaskListColumns)iColumnIndex)
			{
			case SpellIssue.TaskListColumns.Order:
				pColumnInfo[0].bstrHeading = string.Empty;
				pColumnInfo[0].bstrTip = "Default Order";
				pColumnInfo[0].fFitContent = 1;
				pColumnInfo[0].fMoveable = 0;
				pColumnInfo[0].cxDefaultWidth = 25;
				pColumnInfo[0].iDefaultSortPriority = 0;
				pColumnInfo[0].cxMinWidth = 18;
				break;
			case SpellIssue.TaskListColumns.Word:
				pColumnInfo[0].cxDefaultWidth = 100;
				break;
			case SpellIssue.TaskListColumns.Error:
				pColumnInfo[0].cxDefaultWidth = 80;
				break;
			case SpellIssue.TaskListColumns.File:
				pColumnInfo[0].cxDefaultWidth = 120;
				break;
			case SpellIssue.TaskListColumns.Line:
				pColumnInfo[0].cxDefaultWidth = 55;
				break;
			case SpellIssue.TaskListColumns.Column:
				pColumnInfo[0].cxDefaultWidth = 55;
				break;
			case SpellIssue.TaskListColumns.Project:
				pColumnInfo[0].cxDefaultWidth = 200;
				pColumnInfo[0].fDynamicSize = 1;
				break;
			case SpellIssue.TaskListColumns.Locale:
				pColumnInfo[0].cxDefaultWidth = 55;
				break;
			default:
				return -2147467263;
			}
			return 0;
		}

		int IVsTaskProvider3.GetColumnCount(out int pcCount)
		{
			// The column count is the number of values defined in the column enum.
			pcCount = Enum.GetValues(typeof(SpellIssue.TaskListColumns)).Length;
			return 0;
		}

		int IVsTaskProvider3.GetProviderFlags(out uint pProviderDetails)
		{
			pProviderDetails = 3u;
			return 0;
		}

		int IVsTaskProvider3.GetProviderGuid(out Guid pguidProvider)
		{
			pguidProvider = ComponentIds.ServiceGuid;
			return 0;
		}

		int IVsTaskProvider3.GetProviderName(out string pbstrTTLProvidername)
		{
			pbstrTTLProvidername = "VelteNor IntelliSpell";
			return 0;
		}

		int IVsTaskProvider3.GetProviderToolbar(out Guid guidCmdSet, out uint dwMenuId)
		{
			guidCmdSet = ComponentIds.PackageGuid;
			dwMenuId = 8192u;
			return 0;
		}

		int IVsTaskProvider3.GetSurrogateProviderGuid(out Guid pguidProvider)
		{
			pguidProvider = Guid.Empty;
			return -2147467263;
		}

		int IVsTaskProvider3.OnBeginTaskEdit(IVsTaskItem ppTaskItem)
		{
			ppTaskItem = null;
			return -2147467263;
		}

		int IVsTaskProvider3.OnEndTaskEdit(IVsTaskItem pTaskItem, int bCommitEdit, out int pbCommitSucceeded)
		{
			pbCommitSucceeded = 0;
			return -2147467263;
		}
	}
}
