/*
 * Two ArrayList-based collections hold CalviNixLink items for a bar host: CommandLinkList tracks
 * links on a bar and navigates them cyclically, and CalviNixLinks is the host's main link
 * collection. Every CalviNixLinks mutation re-parents links through ParentLinks and, unless a
 * BeginUpdate/EndUpdate block is open, clears each link's LayoutDirty flag and refreshes the host.
 * CalviNixLinks can also snapshot its contents, merge links from other registered collections
 * keyed by window handle, and later restore the snapshot. Three comparers order links by recent
 * rank, index and sort order.
 */
using System;
using System.ComponentModel;
using System.Collections;
using C1.Win.CalviNix.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
	
	/// <summary>
	/// Each link it accepts gets OwnerBar set to the owning host, and Clear unsets it; anything
	/// that is not a CalviNixLink is rejected by AsCalviNixLink with a CalviNixException.
	/// </summary>
	[ListBindable(false)]
	internal class CommandLinkList : ArrayList
	{
		private IBarHost owner = null;
		internal CommandLinkList(IBarHost bar) :base()
		{
			owner = bar;
		}
		internal IBarHost Owner
		{
			get{return owner;}
		}
		private CalviNixLink AsCalviNixLink(object o)
		{
			CalviNixLink cl = o as CalviNixLink;
			if (cl == null)
			{
				throw new CalviNixException(UiStrings.CommandLinkContainerError);
			}
			return cl;

		}
		private CalviNixLink[] AsCalviNixLinkCol(ICollection c)
		{
			CalviNixLink[] cls = new CalviNixLink[c.Count];
			int n = 0;
			// A non-link element fails here with an InvalidCastException from the foreach cast,
			// before anything is added.
			foreach(CalviNixLink cl in c)
			{
				cls[n++] = cl;
			}
			return cls;
		}
		/// <summary>
		/// Detaches every link from the owner before emptying; ClearRaw empties without touching
		/// OwnerBar.
		/// </summary>
		public override void Clear()
		{
			for (int i = 0; i < this.Count; i++)
			{
				CalviNixLink cl =this[i];
				cl.OwnerBar = null;
			}
			base.Clear ();
		}
		public void ClearRaw()
		{
			base.Clear ();
		}
		public override int Add(object o)
		{
			CalviNixLink cl = AsCalviNixLink(o);
			int index = base.Add(cl);
			cl.OwnerBar = this.owner;
			return index;
		}
		public override void AddRange(ICollection c)
		{
			CalviNixLink[] cls = AsCalviNixLinkCol(c);
			base.AddRange(cls);
			for (int i = 0; i < cls.Length ; i++)
			{
				CalviNixLink cl = cls[i];
				cl.OwnerBar = this.owner;
			}
		}
		public override void Insert(int index, object o)
		{
			CalviNixLink cl = AsCalviNixLink(o);
			base.Insert(index, cl);
			cl.OwnerBar = this.owner;
		}
		/// <summary>
		/// The setter dereferences value, so a null assignment throws NullReferenceException.
		/// </summary>
		public CalviNixLink this[int index]
		{
			get{return base[index] as CalviNixLink;}
			set
			{
				value.OwnerBar = this.owner;
				base[index] = value;
			}
		}
		/// <summary>
		/// Wraps around: the last link's successor is the first; a link not in the list yields the
		/// first one, and an empty list yields null.
		/// </summary>
		private CalviNixLink NextLink(CalviNixLink cl)
		{
			int n = this.IndexOf(cl);
			if (n < 0)
			{
				if ( this.Count > 0)
				{
					return  this[0];
				}
				else
				{
					return null;
				}
			}
			if ( n + 1 < this.Count)
			{
				return  this[n + 1];
			}
			return  this[0];
		}
		/// <summary>
		/// Skips separators; the loop also stops on returning to the starting link, so a list
		/// holding only separators plus cl returns cl rather than looping forever.
		/// </summary>
		public CalviNixLink GetNextVisibleLink(CalviNixLink cl)
		{
			CalviNixLink clNext = cl;
			do
			{
				clNext = NextLink(clNext);
			}
			while (clNext != null && clNext != cl && clNext.IsSeparator);

			return clNext;
		}
		/// <summary>
		/// Unlike NextLink, stepping past the end does not wrap but has BarDesignerUtil append a
		/// new link to the owner's CommandLinks, and that newly appended last link is returned.
		/// </summary>
		private CalviNixLink NextLinkWithCircle(CalviNixLink cl)
		{
			int n = this.IndexOf(cl);
			if (n < 0)
			{
				if ( this.Count > 0)
				{
					return  this[0];
				}
				else
				{
					return null;
				}
			}
			if ( n + 1 < this.Count)
			{
				return  this[n + 1];
			}
			CalviNixLink clNext = null;

			BarDesignerUtil.InsertLink(owner, clNext, true, null, null, null, UiStrings.AppendItemText, null);
			return Owner.CommandLinks[Owner.CommandLinks.Count - 1];
		}
		public CalviNixLink GetNextNonServiceLink(CalviNixLink cl)
		{
			CalviNixLink clNext = cl;
			do
			{
				clNext = NextLinkWithCircle(clNext);
			}
			while (clNext != null && clNext != cl && clNext.IsServiceLink);

			return clNext;
		}
		/// <summary>
		/// Backward counterpart of NextLink: index 0 wraps to the last link, and a link not in the
		/// list also yields the last one.
		/// </summary>
		private CalviNixLink LastLink(CalviNixLink cl)
		{
			int n = this.IndexOf(cl);
			if (n < 0)
			{
				if ( this.Count > 0)
				{
					return  this[this.Count - 1];
				}
				else
				{
					return null;
				}
			}
			if (n > 0)
			{
				return this[n - 1];
			}
			return this[this.Count - 1];
		}
		public CalviNixLink GetPreviousVisibleLink(CalviNixLink cl)
		{
			CalviNixLink clNext = cl;
			do
			{
				clNext = LastLink(clNext);
			}
			while (clNext != null && clNext != cl && clNext.IsSeparator);

			return clNext;
		}
		/// <summary>
		/// Walks backward with plain wrap-around, so unlike the forward version it never appends a
		/// link.
		/// </summary>
		public CalviNixLink GetPreviousNonServiceLink(CalviNixLink cl)
		{
			CalviNixLink clNext = cl;
			do
			{
				clNext = LastLink(clNext);
			}
			while (clNext != null && clNext != cl && clNext.IsServiceLink);
			return clNext;
		}
		public CalviNixLink FirstVisibleLink()
		{
			foreach (CalviNixLink cl in this)
			{
				if (!cl.IsSeparator)
				{
					return cl;
				}
			}
			return null;
		}
		public CalviNixLink LastVisibleLink()
		{
			for (int i = this.Count - 1; i >= 0 ; i--)
			{
				if (!this[i].IsSeparator)
				{
					return this[i];
				}
			}
			return null;
		}
		/// <summary>
		/// Compares by reference and position, so the same links in another order do not match.
		/// </summary>
		internal bool MatchesLinks(ArrayList links)
		{
			if (Count != links.Count)
			{
				return false;
			}
			for (int i = 0; i < links.Count; i++)
			{
				if (links[i] != this[i])
				{
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// Attaches each link's control; ResetLinks below detaches them again.
		/// </summary>
		internal void RecalculateLinks()
		{
			for (int i = 0; i < Count; i++)
			{
				this[i].AttachControl();
			}
		}
		internal void ResetLinks()
		{
			for (int i = 0; i < Count; i++)
			{
				this[i].DetachControl();
			}
		}
	}

	/// <summary>
	/// CalviNixLink collection.
	/// </summary>
	[Editor(typeof(CalviNixLinksEditor),typeof(UITypeEditor)), ListBindableAttribute(false)]
	public class CalviNixLinks : ArrayList
	{
		private IBarHost host = null;
		/// <summary>
		/// Nesting depth of BeginUpdate calls; refreshes are deferred while it is above zero.
		/// </summary>
		internal int updateDepth = 0;
		/// <summary>
		/// Merge sources keyed by the value from GetHostHandle; created lazily by
		/// RegisterMergeSource.
		/// </summary>
		private Hashtable MergedTables = null;
		/// <summary>
		/// Set once a snapshot is taken or sources are merged, and cleared by RestoreSnapshot;
		/// while set, further TakeSnapshot calls keep the first snapshot.
		/// </summary>
		private bool IsBaseStateChanged = false;
		private ArrayList BaseState = null;
		private LinkSortOrderComparer sorter = new LinkSortOrderComparer();

		internal CalviNixLinks(IBarHost bar) : base()
		{
			host = bar;
		}

		internal IBarHost Host
		{
			get{return host;}
		}

		private CalviNixLink AsCalviNixLink(object o)
		{
			CalviNixLink cl = o as CalviNixLink;
			if (cl == null)
			{
				throw new CalviNixException(UiStrings.CommandLinkContainerError);
			}
			return cl;
		}

		/// <summary>
		/// Besides converting, each link is removed from its previous parent collection and
		/// parented to this one before the caller inserts the array.
		/// </summary>
		private CalviNixLink[] AsCalviNixLinkCol(ICollection c)
		{
			CalviNixLink[] cls = new CalviNixLink[c.Count];
			int n = 0;
			foreach(CalviNixLink cl in c)
			{
				cls[n++] = cl;
			}
			foreach(CalviNixLink cl in cls)
			{
				this.AddCommandInMenu(cl);
			}
			
			return cls;
		}

		/// <summary>
		/// If the link already sits in this collection, Remove runs RemoveAt on it here, so its old
		/// slot disappears before the caller inserts it again.
		/// </summary>
		private CalviNixLink AddCommandInMenu(object o)
		{
			CalviNixLink cl = AsCalviNixLink(o);
			if (cl.ParentLinks != null)
				cl.ParentLinks.Remove(cl);
			cl.ParentLinks = this;
			return cl;
		}

		/// <summary>
		/// Resets layout state, bounds and control placement; ParentLinks is cleared only when it
		/// still points at this collection.
		/// </summary>
		private void _CalviNixLink_Cleanup(CalviNixLink cl)
		{
			cl.LayoutDirty = false;

			if (cl.ParentLinks != null && cl.ParentLinks == this)
			{
				cl.ParentLinks = null;
			}
			cl.SetBounds(Rectangle.Empty);
			cl.PositionControl(Rectangle.Empty);

			cl.DetachControl();
		}

		/// <summary>
		/// Runs only outside update blocks, so a sequence of edits between BeginUpdate and
		/// EndUpdate causes a single refresh at the end.
		/// </summary>
		private void ValidateDesingerHolder()
		{
			if (host !=null && updateDepth == 0)
			{
				SetAllVisibility(false);
				host.Refresh();
			}
		}

		public override void Clear()
		{
			BeginUpdate();
			host.Show();
			host.VisibleLinks.Clear();
			for (int i = 0; i < Count; i++)
			{
				this[i].ParentLinks = null;
				// A cloned menu link's submenu is cleared recursively only when its first link is
				// also cloned.
				if (this[i].IsCloned && this[i].Command is CalviNixMenu)
				{
					CalviNixLinks menuLinks = ((CalviNixMenu)this[i].Command).CommandLinks;
					if (menuLinks.Count > 0 && menuLinks[0].IsCloned)
					{
						menuLinks.Clear();
					}
				}
			}
			base.Clear ();
			EndUpdate();
		}

		/// <summary>
		/// Removes all Links from Collection
		/// </summary>
		public void ClearAll()
		{
			// Unlike Clear, this also sets each link's Command to null and does not descend into
			// submenus.
			BeginUpdate();
			host.Show();
			host.VisibleLinks.Clear();
			for (int i = 0; i < Count; i++)
			{
				this[i].ParentLinks = null;
				this[i].Command = null;
			}
			
			base.Clear ();
			EndUpdate();
		}

		public override int Add(object o)
		{
			CalviNixLink cl = AddCommandInMenu(o);
			int index = base.Add(cl);
			ValidateDesingerHolder();
			return index;
		}

		public override void AddRange(ICollection c)
		{
			CalviNixLink[] cls = AsCalviNixLinkCol(c);
			base.AddRange(cls);
			ValidateDesingerHolder();
		}

		/// <summary>
		/// Adds command links range
		/// </summary>
		/// <param name="links"></param>
		public void AddRange(CalviNixLink[] links)
		{
			CalviNixLink[] cls = AsCalviNixLinkCol(links);
			base.AddRange(cls);
			ValidateDesingerHolder();
		}

		public override void Insert(int index, object o)
		{
			CalviNixLink cl = AddCommandInMenu(o);
			base.Insert(index, cl);
			ValidateDesingerHolder();
		}

		public override void InsertRange(int index, ICollection c)
		{
			CalviNixLink[] cls = AsCalviNixLinkCol(c);
			base.InsertRange(index, cls);
			ValidateDesingerHolder();
		}

		/// <summary>
		/// Slots below Count are cleaned up and overwritten through the indexer; items past the end
		/// are appended, so SetRange(3, five links) on a four-item list replaces slot 3 and appends
		/// four.
		/// </summary>
		public override void SetRange(int index, ICollection c)
		{
			CalviNixLink[] cls = AsCalviNixLinkCol(c);
			for (int i = 0; i < cls.Length; i ++)
			{
				if (index < Count)
				{
					_CalviNixLink_Cleanup(this[index]);
					this[index] = cls[i];
				}
				else
				{
					Add(cls[i]);
				}
				index++;
			}
			ValidateDesingerHolder();
		}

		/// <summary>
		/// IndexOf returns -1 for a missing link, which RemoveAt ignores, so removing an absent
		/// item does nothing.
		/// </summary>
		public override void Remove(object o)
		{
			RemoveAt (IndexOf(o));
		}

		public override void RemoveAt(int index)
		{
			if (index >= 0 && index < Count)
			{
				CalviNixLink cl = this[index];
				_CalviNixLink_Cleanup(cl);
				
				base.RemoveAt(index);
				ValidateDesingerHolder();
			}
		}
		public override void RemoveRange(int index, int count)
		{
			// The update block makes removing a range cost one refresh instead of one per link.
			BeginUpdate();
			for (int i = index; i < index + count; i++)
			{
				CalviNixLink cl = this[i];
				_CalviNixLink_Cleanup(cl);
			}
			base.RemoveRange(index, count);
			EndUpdate();
		}


		/// <summary>
		/// Moves the command to the new position.
		/// </summary>
		/// <param name="cl">The command which needs to be moved.</param>
		/// <param name="newindex">Zero-based index where the command need to be moved.</param>
		public void MoveTo(CalviNixLink cl, int newindex)
		{
			// A newindex of -1 means the last position; any other out-of-range value or a link not
			// in the list throws.
			int oldindex = this.IndexOf(cl);
			if (newindex == -1)
			{
				newindex = this.Count - 1;
			}
			if (oldindex == -1 || newindex < 0 || newindex >= this.Count)
			{
				throw new ArgumentOutOfRangeException();
			}
			if (oldindex == newindex)
			{
				return;
			}
			BeginUpdate();
			// Moves by adjacent swaps: from index 1 to 3, Reverse swaps positions 1–2 then 2–3,
			// leaving the link at 3 and shifting the two between up by one.
			if (newindex > oldindex)
			{
				for (int i = oldindex; i < newindex; i++)
				{
					// move down command until it will be in the new position
					this.Reverse(i, 2);
				}
			}
			else
			{
				for (int i = oldindex - 1; i >= newindex; i--)
				{
					// move up command until it will be in the new position
					this.Reverse(i, 2);
				}
			}
			EndUpdate();
		}

		/// <summary>
		/// newindex is an insertion point counted before removal: in [A,B,C,D], MoveLink(A,3)
		/// becomes MoveTo(A,2), giving [B,C,A,D], with A landing just before D.
		/// </summary>
		internal void MoveLink(CalviNixLink cl, int newindex)
		{
			int oldindex = this.IndexOf(cl);
			if (oldindex < newindex)
				newindex--;
			MoveTo(cl, newindex);
		}

		/// <summary>
		/// Implements indexer for Collection of CommandLinks
		/// </summary>
		public CalviNixLink this[int idx]
		{
			get{ return(base[idx] as CalviNixLink); }
			set
			{
				// A null value goes through AddCommandInMenu, whose AsCalviNixLink throws
				// CalviNixException.
				if (value == null || base[idx] != value)
				{
					// A link taken out of an earlier slot of this list moves the later slots down
					// by one, idx with them.
					int oldIndex = IndexOf(value);
					AddCommandInMenu (value);
					// Example: in [A,B,C], setting this[2] = A removes A first, leaving [B,C], so
					// the write lands on index 1 and C is replaced.
					if (oldIndex >= 0 && oldIndex < idx)
						idx--;
				}
				
				base[idx]= value;
				
				ValidateDesingerHolder();
			}
		}

		/// <summary>
		/// BeginUpdate has the same meaning as SuspendLayout for Controls object.
		/// </summary>
		/// <remarks>If user calls BeginUpdate he needs to call EndUpdate directly.</remarks>
		/// <example>
		/// <code>
		/// BeginUpdate();
		/// // do not forget to call EndUpdate();
		/// EndUpdate();
		/// </code>
		/// </example>
		public void BeginUpdate()
		{
			// Calls nest; each must be matched by EndUpdate, which resumes the host control's
			// layout once per call.
			updateDepth++;
			if (host.Control!=null)
			{
				host.Control.SuspendLayout();
			}
		}

		/// <summary>
		/// EndUpdate calls same way as ResumeLayout for Control.
		/// </summary>
		/// <remarks>User needs to call EndUpdate after call BeginUpdate.</remarks>
		public void EndUpdate()
		{
			updateDepth--;
			if (host.Control!=null)
			{
				host.Control.ResumeLayout();
			}

			// Only the outermost EndUpdate triggers the deferred refresh.
			if (updateDepth == 0)
			{
				ValidateDesingerHolder();
			}
		}

		/// <summary>
		/// Sorts the links by sort order if any link has a positive sort order.
		/// </summary>
		internal void SortByOrder()
		{
			// Sorting happens only when at least one link has a positive SortOrder; otherwise the
			// current order stays.
			bool need = false;
			for (int i = 0; i < Count; i++)
			{
				need = this[i].SortOrder > 0;
				if (need) break;
			}
			//if matched then sorting collection
			if (need)
			{
				Sort(sorter);
				host.BarAddIn.FireRelativeSortOrderChanged();
			}
		}

		internal void SetAllVisibility(bool val)
		{
			for (int i = 0; i < Count; i++)
			{
				this[i].LayoutDirty = val;
			}
		}

		/// <summary>
		/// Checks whether some links are not marked.
		/// </summary>
		/// <returns></returns>
		internal bool HasHiddenLinks()
		{
			// Returns true when any link has LayoutDirty false, which is the state
			// ValidateDesingerHolder leaves all links in.
			foreach(CalviNixLink cl in this)
				if (!cl.LayoutDirty)
					return true;

			return false;
		}

		/// <summary>
		/// Reset links Times Used
		/// </summary>
		public void ResetLinksUsage()
		{
			for (int i = 0; i < Count; i++)
			{
				this[i].ResetRecentState();
			}
			ValidateDesingerHolder();
		}

		/// <summary>
		/// Ranks each link relative to the range of sort keys in the collection.
		/// </summary>
		internal void UpdateUsageScores()
		{
			if (Count == 0)
				return;
			int minGroup = this[0].GetSortKey();
			int maxGroup = minGroup;
			for (int i = 1; i < Count; i++)
			{
				CalviNixLink cl = this[i];
				if (minGroup > cl.GetSortKey())
					minGroup = cl.GetSortKey();
				if (maxGroup < cl.GetSortKey())
					maxGroup = cl.GetSortKey();
			}

			// Ranks scale each key into 0–100: with keys from 2 to 6, a link keyed 4 gets
			// (4−2)*100/4 = 50; integer division truncates.
			int groupsCount = maxGroup - minGroup;
			for (int i = 0; i < Count; i++)
			{
				CalviNixLink cl = this[i];
				// AlwaysRecent links, and every link when all keys are equal, get the top rank of
				// 100.
				if (cl.AlwaysRecent || groupsCount == 0)
				{
					cl.SetRecentRank(100, i);
				}
				else
				{
					int grp = cl.GetSortKey() - minGroup;
					cl.SetRecentRank((grp * 100) / groupsCount, i);
				}
			}
		}

		/// <summary>
		/// Puts back each link's DetachedCommand where one exists, then repeats for the links of
		/// any submenu command.
		/// </summary>
		internal void RestoreCommands()
		{
			for (int i = 0; i < Count; i++)
			{
				CalviNixLink cl = this[i];
				if (cl.Command != cl.DetachedCommand && cl.DetachedCommand != null)
				{
					cl.Command = cl.DetachedCommand;
				}
				if (cl.Command is CalviNixMenu)
				{
					((CalviNixMenu)cl.Command).CommandLinks.RestoreCommands();
				}
			}
		}

		/// <summary>
		/// Uses the host control's handle, else the menu form's; returns 0 when neither exists or
		/// reading the handle throws.
		/// </summary>
		internal int GetHostHandle()
		{
			if (host == null)
				return 0;
			int val = 0;
			try
			{
				if (host.Control != null)
				{
					val = host.Control.Handle.ToInt32();
				}
				else if (host.MenuForm != null)
				{
					val = host.MenuForm.Handle.ToInt32();
				}
			}
			catch
			{}
			return val;
		}
		/// <summary>
		/// Only the first call after a restore captures contents; later calls are ignored until
		/// RestoreSnapshot clears the flag.
		/// </summary>
		internal void TakeSnapshot()
		{
			if (IsBaseStateChanged)
				return;
			IsBaseStateChanged = true;
			if (BaseState == null)
				BaseState = new ArrayList();
			else
				BaseState.Clear();
			BaseState.AddRange(this);
		}
		/// <summary>
		/// With removeMerged the merge registrations are dropped even when there is no snapshot to
		/// restore.
		/// </summary>
		internal void RestoreSnapshot(bool removeMerged)
		{
			if (removeMerged && MergedTables != null)
			{
				MergedTables.Clear();
			}
			if (!IsBaseStateChanged || BaseState == null)
				return;
			this.Clear();
			// Clear already empties VisibleLinks through the host; ClearRaw here empties it again
			// without touching OwnerBar.
			this.host.VisibleLinks.ClearRaw();
			this.AddRange((ICollection)BaseState);
			IsBaseStateChanged = false;
		}
		/// <summary>
		/// A source whose handle value is already registered is not added; the collection never
		/// registers itself.
		/// </summary>
		internal bool RegisterMergeSource(CalviNixLinks commandLinkSource)
		{
			if (MergedTables == null)
				MergedTables = new Hashtable();
			if (commandLinkSource != this)
			{
				int hash = commandLinkSource.GetHostHandle();
				if (!MergedTables.ContainsKey(hash))
				{
					MergedTables.Add(hash, commandLinkSource);
					return true;
				}
			}
			// For an existing or self source, true means there are registrations and no merge or
			// snapshot is pending.
			return (!IsBaseStateChanged && MergedTables.Count > 0);
		}
		internal void UnregisterMergeSource(CalviNixLinks commandLinkSource)
		{
			if (commandLinkSource != this && MergedTables != null)
			{
				int hash = commandLinkSource.GetHostHandle();
				if (MergedTables.ContainsKey(hash))
					MergedTables.Remove(hash);
			}
		}
		/// <summary>
		/// Expects RegisterMergeSource to have created MergedTables beforehand.
		/// </summary>
		internal void MergeRegisteredSources()
		{
			if (MergedTables.Count > 0)
			{
				this.BeginUpdate();
				foreach (DictionaryEntry de in MergedTables)
				{
					// Each registered source is merged into this collection inside one update
					// block.
					CalviNixHolder.MergeCommandLinks(this, this, (CalviNixLinks)de.Value, false);
				}
				this.EndUpdate();
				IsBaseStateChanged = true;
			}
			else
			{
				IsBaseStateChanged = false;
			}
		}
	}

	/// <summary>
	/// Orders ascending by RecentRank, then Index, then SortOrder; values are compared by
	/// subtraction.
	/// </summary>
	internal class LinkGroupComparer : IComparer
	{
		int IComparer.Compare(object x, object y)
		{
			CalviNixLink first = (CalviNixLink)x;
			CalviNixLink second = (CalviNixLink)y;
			if (first.RecentRank == second.RecentRank)
			{
				if (first.Index == second.Index)
				{
					return first.SortOrder - second.SortOrder;
				}
				return first.Index - second.Index;
			}
			return first.RecentRank - second.RecentRank;
		}
	}

	/// <summary>
	/// Orders ascending by Index, falling back to SortOrder when indexes are equal.
	/// </summary>
	internal class LinkIndexComparer : IComparer
	{
		int IComparer.Compare(object x, object y)
		{
			CalviNixLink first = (CalviNixLink)x;
			CalviNixLink second = (CalviNixLink)y;
			if (first.Index == second.Index)
			{
				return first.SortOrder - second.SortOrder;
			}
			return first.Index - second.Index;
		}
	}

	/// <summary>
	/// Used by SortByOrder; orders ascending by SortOrder alone.
	/// </summary>
	internal class LinkSortOrderComparer : IComparer
	{
		int IComparer.Compare(object x, object y)
		{
			CalviNixLink first = (CalviNixLink)x;
			CalviNixLink second = (CalviNixLink)y;
			return first.SortOrder - second.SortOrder;
		}
	}
}
