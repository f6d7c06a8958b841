/*
 * Spell-check tasks are tied to editor text markers here. MarkerProvider creates a line marker
 * over each task's word and keeps the task's position and word in step as the marker's text is
 * edited. It drops the task when the text becomes empty or turns into a correctly spelled word,
 * and releases markers per task, per file, per project or all at once. All marker work is
 * serialized on the static _lock. Nested calls that take the lock again do not block, because C#
 * locks are reentrant.
 */
using System;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace C1.MellaTro
{
	class LineCol
	{
		public readonly int Line;
		public readonly int Column;

		public LineCol(int line, int column)
		{
			Line = line;
			Column = column;
		}

		/// <summary>
		/// False when either coordinate is negative, which includes the (-1, -1) that GetCaretPos
		/// returns.
		/// </summary>
		public bool IsValid
		{
			get { return Column >= 0 && Line >= 0;  }
		}
	}

	/// <summary>
	/// Copies the task's line, column and word when constructed; later edits to the task are not
	/// reflected.
	/// </summary>
	class TaskPersister : LineCol
	{
		public readonly string Word;

		public TaskPersister(Task task) : base(task.Line, task.Column)
		{
			Word = task.Word;
		}
	}

	[Guid("A4149E8F-F2C4-4497-92F8-A6A0295D28D0")]
	class MarkerProvider : IVsTextMarkerTypeProvider
	{
		/// <summary>
		/// Predicate given a task and a comparison value; true means that task's marker is
		/// released.
		/// </summary>
		private delegate bool Action(Task task, string value);
		internal static object _lock = new object();
		public const int CHANGED_TIMEOUT = 500;

		public MarkerProvider()
		{
		}

		/// <summary>
		/// The end position is CharIndex plus the word length, converted to line and column by the
		/// view; "teh" at CharIndex 120 ends at character 123. The marker is attached to the task
		/// only when all three checks succeed.
		/// </summary>
		public void CreateMarker(Task task, IVsTextView view, IVsTextLines buffer)
		{
			lock (_lock)
			{
				IVsTextLineMarker[] markerArr = new IVsTextLineMarker[1];
				BaseMarker wm = new WaveyMarker(task);
				int iEndLine, iEndCol;
				if (view.GetLineAndColumn(task.CharIndex + task.Word.Length, out iEndLine, out iEndCol) == VSConstants.S_OK &&
					buffer.CreateLineMarker(6, task.Line, task.Column, iEndLine, iEndCol, wm, markerArr) == VSConstants.S_OK &&
					markerArr[0] != null)
				{
					task.AssociatedMarker = wm;
					task.AssociatedMarker.TextMarker = markerArr[0];
				}
			}
		}

		/// <summary>
		/// Rereads the text under the marker's current span. Empty text, or a changed word the
		/// spell checker accepts (e.g. "teh" edited to "the"), removes the task. Otherwise the task
		/// takes the span's position and text, so "tehh" simply becomes the task's new word.
		/// </summary>
		public void MarkerChanged(BaseMarker bmarker)
		{
			lock (_lock)
			{
				IVsTextLineMarker iMarker = bmarker.TextMarker;
				if (iMarker == null)
					return;

				TextSpan[] span = new TextSpan[1];
				iMarker.GetCurrentSpan(span);
				TextSpan nspan = span[0];

				IVsTextLines buffer;
				iMarker.GetLineBuffer(out buffer);

				string word;
				buffer.GetLineText(nspan.iStartLine, nspan.iStartIndex, nspan.iEndLine, nspan.iEndIndex, out word);
				if (string.IsNullOrEmpty(word) || (word != bmarker.Task.Word && Helper.SpellChecker.CheckWord(word)))
				{
					if (bmarker.Task.Parent != null)
						bmarker.Task.Parent.Tasks.Remove(bmarker.Task);
				}
				else
				{
					int nCharIndex;
					buffer.GetPositionOfLineIndex(nspan.iStartLine, nspan.iStartIndex, out nCharIndex);

					bmarker.Task.CharIndex = nCharIndex;
					bmarker.Task.Column = nspan.iStartIndex;
					bmarker.Task.Line = nspan.iStartLine;
					bmarker.Task.Word = word;
				}
			}
		}

		/// <summary>
		/// Only removes the task from its file; the marker itself is not disposed here.
		/// </summary>
		public void MarkerInvalidated(BaseMarker marker)
		{
			lock (_lock)
			{
				FileTask file = marker.Task.Parent;
				if (file != null)
					file.Tasks.Remove(marker.Task);
			}
		}

		public void Stop(bool wait)
		{
			System.Threading.ManualResetEvent mre = new System.Threading.ManualResetEvent(false);
			mre.Set();
			mre.WaitOne();
		}

		public void ReleaseTaskMarker(Task task)
		{
			lock (MarkerProvider._lock)
			{
				if (task.AssociatedMarker == null)
					return;
				try
				{
					task.AssociatedMarker.Dispose();
				}
				finally
				{
					// Cleared in finally, so the reference is dropped even when Dispose throws;
					// the null check makes repeated calls harmless.
					task.AssociatedMarker = null;
				}
			}
		}

		public void ReleaseAllMarkers()
		{
			ReleaseMarkersBy((task, s) => true, string.Empty);
		}
		
		public void ReleaseFileMarkers(string fileName)
		{
			lock (_lock)
			{
				// Files with no tasks entry are skipped.
				FileTask file = Helper.TaskProvider.Tasks[fileName];
				if (file != null)
				{
					var it = file.Tasks;
					for (int i = 0; i < it.Count; i++)
						Helper.MarkerProvider.ReleaseTaskMarker(it[i]);
				}
			}
		}

		public void ReleaseProjectMarkers(string projectName)
		{
			// Project names are compared with ==, an ordinal, case-sensitive match.
			ReleaseMarkersBy((task, pname) => task.Parent.ProjectName == pname, projectName);
		}

		private void ReleaseMarkersBy(Action action, string value)
		{
			lock (_lock)
			{
				var fileEnum = Helper.TaskProvider.Tasks.Keys.GetEnumerator();
				while (fileEnum.MoveNext())
				{
					var taskFile = Helper.TaskProvider.Tasks[(string)fileEnum.Current];
					// The count is read once, which is safe because releasing a marker does not
					// remove the task from the list.
					int l = taskFile.Tasks.Count;
					for (int i = 0; i < l; i++)
					{
						var task = taskFile.Tasks[i];
						if (action(task, value))
							ReleaseTaskMarker(task);
					}
				}
			}
		}

		/// <summary>
		/// No package-defined marker type is supplied; E_NOTIMPL is returned for every GUID.
		/// </summary>
		int IVsTextMarkerTypeProvider.GetTextMarkerType(ref Guid pguidMarker, out IVsPackageDefinedTextMarkerType ppMarkerType)
		{
			ppMarkerType = null;
			return VSConstants.E_NOTIMPL;
		}
	}

	[Guid("E65E5A22-390C-40db-A65C-5A6A2CA2472E")]
	class WaveyMarker : BaseMarker
	{
		public WaveyMarker(Task task): base(task)
		{ }
	}
}
