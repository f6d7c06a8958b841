/*
 * Provides lookups over a document's form input controls: counting them, finding one by position,
 * name or focus, finding the accept button, and locating an input's page and slot in the rendered
 * output. Each source-tree query creates a small state object and hands it to
 * `engine.SourceTree.fax` with one of the static callback functions. The callback records a match
 * in that state and returns false on a hit, true otherwise. The public member then reads the
 * result from the state object. Every query returns null, -1 or false when the engine or the
 * relevant tree is absent.
 */
using System.Windows.Forms;
using C1.C1PrintDocument.DocEngine.Src;
using System.ComponentModel;

namespace C1.C1PrintDocument
{
	public class InputControls
	{
		//---------------------------------------------------
		#region Initialization

		private C1DocEngine engine = null;
		/// <summary>
		/// Created only inside the assembly, with the engine whose source and render trees all
		/// queries read.
		/// </summary>
		internal InputControls(C1DocEngine docEngine)
		{
			engine = docEngine;
		}
		#endregion
		//---------------------------------------------------
		#region Internal methods

		private class CountState
		{
			public int Total = 0;
			public DrawelInput lastInput = null;
		}
		/// <summary>
		/// Counts every `DrawelInput` it is shown and always returns true, so no element is
		/// skipped.
		/// </summary>
		private static bool CountInputs(DrawelBase b, object c)
		{
			if (b is DrawelInput)
			{
				((CountState) c).Total++;
			}
			return true;
		}

		/// <summary>
		/// `currentIndex` counts inputs seen before the target; it advances only on non-matching
		/// inputs.
		/// </summary>
		private class IndexSearchState
		{
			public int currentIndex = 0;
			public int targetIndex = 0;
			public DrawelInput foundByIndex = null;

			public IndexSearchState(int neededIndex)
			{
				targetIndex = neededIndex;
			}
		}
		/// <summary>
		/// Finds the zero-based Nth input in walk order. For a target of 2, the first two inputs
		/// raise `currentIndex` to 2, and the third input then matches. A negative or too-large
		/// target never matches, so `foundByIndex` stays null.
		/// </summary>
		private static bool FindByIndex(DrawelBase b, object c)
		{
			IndexSearchState d = (IndexSearchState) c;
			if (b is DrawelInput)
			{
				// Check index
				if (d.currentIndex == d.targetIndex)
				{
					d.foundByIndex = (DrawelInput) b;
					return false;
				}
				else
				{
					d.currentIndex++;
					return true;
				}
			}
			return true;
		}

		private class NameSearchState
		{
			public string controlName = string.Empty;
			public DrawelInput foundByName = null;

			public NameSearchState(string name)
			{
				controlName = name;
			}
		}
		/// <summary>
		/// Matches on the input's `InputInfo.Name` using string `==`, which is an ordinal,
		/// case-sensitive comparison.
		/// </summary>
		private static bool FindByName(DrawelBase b, object c)
		{
			NameSearchState d = (NameSearchState) c;
			if (b is DrawelInput && d.controlName == ((DrawelInput) b).InputInfo.Name)
			{
				d.foundByName = (DrawelInput) b;
				return false;
			}
			return true;
		}

		private class InfoSearchState
		{
			public InputInfoBase inputInfo;
			public DrawelInput foundByInfo = null;
 			
			public InfoSearchState(InputInfoBase inputInfo)
			{
				this.inputInfo = inputInfo;
			}
		}
		/// <summary>
		/// Matches the input whose `InputInfo` compares equal with `==` to the one supplied.
		/// </summary>
		private static bool FindByInfo(DrawelBase b, object c)
		{
			InfoSearchState d = (InfoSearchState) c;
			if (b is DrawelInput && d.inputInfo == ((DrawelInput) b).InputInfo)
			{
				d.foundByInfo = (DrawelInput) b;
				return false;
			}
			return true;
		}

		private class FocusSearchState
		{
			public DrawelInput focusedInput = null;
		}
		private static bool FindFocused(DrawelBase b, object c)
		{
			FocusSearchState d = (FocusSearchState) c;
			if (b is DrawelInput && ((DrawelInput) b).Focused)
			{
				d.focusedInput = (DrawelInput) b;
				return false;
			}
			return true;
		}
		
		private class AcceptButtonState
		{
			public InputInfoButton acceptButtonInfo = null;
		}
		/// <summary>
		/// Only button drawels are checked, and only when their info has `AcceptButton` set.
		/// </summary>
		private static bool FindAcceptButton(DrawelBase b, object c)
		{
			AcceptButtonState d = (AcceptButtonState) c;
			if (b is DrawelInputButton && ((DrawelInputButton) b).InputInfo.AcceptButton)
			{
				d.acceptButtonInfo = ((DrawelInputButton) b).InputInfo;
				return false;
			}
			return true;
		}
		#endregion
		//---------------------------------------------------
		#region Internal static data

		private static mw countVisitor = new mw(CountInputs);
		private static mw indexVisitor = new mw(FindByIndex);
		private static mw nameVisitor = new mw(FindByName);
		private static mw focusVisitor = new mw(FindFocused);
		private static mw infoVisitor = new mw(FindByInfo);
		#endregion
		//---------------------------------------------------
		#region Public

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool GetDrawelInputPosition(DrawelInput drawelInput, out DocEngine.Render.Page renderPage, out int pageControlsCount, out int drawelIndex)
		{
			renderPage = null;
			pageControlsCount = -1;
			drawelIndex = -1;
			if (engine.RenderTree == null)
			{
				return false;
			}
			foreach (DocEngine.Render.Page page in engine.RenderTree.Pages)
			{
				DocEngine.Render.InputDrawel[] drawels = page.FetchFormControls();
				int drawelcount = 0;
				foreach (DocEngine.Render.InputDrawel drawel in drawels)
				{
					if (drawel.DrawelInput == drawelInput)
					{
						renderPage = page;
						pageControlsCount = drawels.Length;
						drawelIndex = drawelcount;
						return true;
					}
					drawelcount++;
				}
			}
			return false;
		}

		public InputInfoButton GetAcceptButton()
		{
			if (engine == null || engine.SourceTree == null)
			{
				return null;
			}
			AcceptButtonState scanner = new AcceptButtonState();
			engine.SourceTree.fax(FindAcceptButton, scanner);
			return scanner.acceptButtonInfo;
		}

		public InputInfoBase ActiveControl
		{
			get
			{
				if (engine == null || engine.SourceTree == null)
				{
					return null;
				}

				FocusSearchState scanner = new FocusSearchState();
				engine.SourceTree.fax(focusVisitor, scanner);
				if (scanner.focusedInput != null)
				{
					return scanner.focusedInput.InputInfo;
				}
				else
				{
					return null;
				}
			}
			// Focus is moved through the forms container; if the engine, source tree or container
			// is null, the assignment is silently ignored.
			set
			{
				if (engine == null || engine.SourceTree == null || engine.FormsContainer == null)
				{
					return;
				}
				engine.FormsContainer.SetFocusTo(value);
			}
		}

		public int Count
		{
			// Returns -1, not 0, when there is no engine or source tree, so callers can tell "no
			// document" apart from "no inputs".
			get
			{
				if (engine == null || engine.SourceTree == null)
				{
					return -1;
				}
				CountState scanner = new CountState();
				engine.SourceTree.fax(countVisitor, scanner);
				return scanner.Total;
			}
		}
		
		/// <summary>
		/// Index is zero-based in source-tree walk order; an out-of-range index yields null rather
		/// than an exception.
		/// </summary>
		public InputInfoBase this[int index]
		{
			get
			{
				if (engine == null || engine.SourceTree == null)
				{
					return null;
				}
				IndexSearchState scanner = new IndexSearchState(index);
				engine.SourceTree.fax(indexVisitor, scanner);
				if (scanner.foundByIndex == null)
				{
					return null;
				}
				return scanner.foundByIndex.InputInfo;
			}
		}
		
		public InputInfoBase this[string controlName]
		{
			get
			{
				if (engine == null || engine.SourceTree == null)
				{
					return null;
				}
				NameSearchState scanner = new NameSearchState(controlName);
				engine.SourceTree.fax(nameVisitor, scanner);
				if (scanner.foundByName == null)
				{
					return null;
				}
				return scanner.foundByName.InputInfo;
			}
		}
		#endregion
	}
}
