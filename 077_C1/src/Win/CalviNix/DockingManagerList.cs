/*
 * Keeps one process-wide list of docking managers and, from it, builds filtered lists for a given
 * container or control. Each filtered list then fans a docking event out to its managers in list
 * order. Query methods share one event-args object across all managers, so a Cancel set by one
 * manager stops the remaining ones from being asked. An empty list lets every query pass.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
	internal sealed class DockingManagerList : List<C1DockingManager>
	{
		private static readonly object syncRoot = new object();

		/// <summary>
		/// Lazily created under the syncRoot lock; the same instance is returned afterwards.
		/// </summary>
		private static volatile DockingManagerList instance;

		private DockingManagerList()
		{
		}

		[System.Runtime.CompilerServices.SpecialName]
		public static DockingManagerList GetInstance()
		{
			object locker = syncRoot;
			lock (locker)
			{
				if (instance == null)
				{
					instance = new DockingManagerList();
				}
			}

			return instance;
		}

		/// <summary>
		/// Builds a new list of the shared list's managers whose ParentContainer is this exact
		/// container (reference comparison).
		/// </summary>
		internal static DockingManagerList GetByContainer(ContainerControl container)
		{
			DockingManagerList res = new DockingManagerList();
			foreach (C1DockingManager current in DockingManagerList.GetInstance())
			{
				if (current.ParentContainer == container)
				{
					res.Add(current);
				}
			}
			return res;
		}

		/// <summary>
		/// Collects managers of the control's form and, when that form is a FloatingHost with a
		/// non-null p(), also those of p(). A null control or one without a form gives an empty
		/// list.
		/// </summary>
		internal static DockingManagerList GetByControl(Control control)
		{
			DockingManagerList res = new DockingManagerList();
			if (control != null)
			{
				Form form = control.FindForm();
				if (form != null)
				{
					res.AddRange(DockingManagerList.GetByContainer(form));
				}
				FloatingHost host = form as FloatingHost;
				if (host != null && host.p() != null)
				{
					form = host.p();
					res.AddRange(DockingManagerList.GetByContainer(form));
				}
			}
			return res;
		}

		internal void NotifyFloatingWindowCreated(FloatingWindowCreatedEventArgs e)
		{
			foreach (C1DockingManager current in this)
			{
				current.OnFloatingWindowCreated(e);
			}
		}

		/// <summary>
		/// Floating is refused outright, without raising OnFloating, if any manager has AllowFloat
		/// false. Otherwise managers are asked in order until one cancels.
		/// </summary>
		internal bool TryFloat(FloatingEventArgs e)
		{
			foreach (C1DockingManager current in this)
			{
				if (!current.AllowFloat)
				{
					e.Cancel = true;
					return false;
				}
			}
			foreach (C1DockingManager current2 in this)
			{
				current2.OnFloating(e);
				if (e.Cancel)
				{
					return false;
				}
			}
			return true;
		}

		internal void NotifyTabPageClosed(TabPageEventArgs e)
		{
			foreach (C1DockingManager current in this)
			{
				current.OnTabPageClosed(e);
			}
		}

		internal bool RaiseTabPageClosing(TabPageCancelEventArgs e)
		{
			foreach (C1DockingManager current in this)
			{
				current.OnTabPageClosing(e);
				if (e.Cancel)
				{
					return false;
				}
			}
			return true;
		}

		internal bool QueryAllowDrop(CalviNixDock dock, C1DockingTab sourceTab, Rectangle bounds, DockStyle dockStyle, C1DockingTab targetTab, C1DockingTabPage page)
		{
			AllowDropEventArgs allowDropEventArgs = new AllowDropEventArgs(dock, sourceTab, bounds, dockStyle, targetTab, page);
			foreach (C1DockingManager current in this)
			{
				current.OnQueryAllowDrop(allowDropEventArgs);
				if (allowDropEventArgs.Cancel)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// The result can only shrink: each manager's returned Anchors is ANDed in. For example,
		/// enabled A|B with managers answering A|B then A yields A.
		/// </summary>
		internal Anchors QueryEnabledAnchors(C1DockingTab tab, C1DockingTabPage page, Point point, CalviNixDock dock, C1DockingTab targetTab, Anchors enabledAnchors)
		{
			DockingAnchorsEventArgs dockingAnchorsEventArgs = new DockingAnchorsEventArgs(tab, page, point, dock, targetTab, enabledAnchors);
			Anchors anchors = enabledAnchors;
			foreach (C1DockingManager current in this)
			{
				current.OnQueryEnabledAnchors(dockingAnchorsEventArgs);
				anchors &= dockingAnchorsEventArgs.Anchors;
			}
			// The final AND with enabledAnchors keeps the result within the anchors passed in.
			return enabledAnchors & anchors;
		}

		internal bool CanDrag(C1DockingTab tab, C1DockingTabPage page)
		{
			FloatingEventArgs floatingEventArgs = new FloatingEventArgs(tab, page);
			foreach (C1DockingManager current in this)
			{
				current.OnDragging(floatingEventArgs);
				if (floatingEventArgs.Cancel)
				{
					return false;
				}
			}
			return true;
		}
	}
}
