using System;
using System.ComponentModel;
using C1.Win.C1List.Localization;
using C1.Win.C1List.Styles;

namespace C1.Win.C1List
{
	// The list's side of its printing, written from the print builder's calls (C1PrintTrueDBGridNew and
	// PrintInfo; the list's files hold none of them): the owner-draw events of the printed page header,
	// footer and cells, and the unnamed styles that PrintInfo keeps for the page header and footer.
	public partial class C1List
	{
		private static readonly object EVENT_OwnerDrawPageHeader = new object();
		private static readonly object EVENT_OwnerDrawPageFooter = new object();
		private static readonly object EVENT_OwnerDrawCellPrint = new object();

		/// <summary>
		/// Fires when the page header is printed and PrintInfo.OwnerDrawPageHeader is true.
		/// </summary>
		[C1Description("C1List.OwnerDrawPageHeader", "Fires when the page header is printed and PrintInfo.OwnerDrawPageHeader is true.")]
		public event OwnerDrawPageEventHandler OwnerDrawPageHeader
		{
			add { Events.AddHandler(EVENT_OwnerDrawPageHeader, value); }
			remove { Events.RemoveHandler(EVENT_OwnerDrawPageHeader, value); }
		}

		/// <summary>
		/// Fires when the page footer is printed and PrintInfo.OwnerDrawPageFooter is true.
		/// </summary>
		[C1Description("C1List.OwnerDrawPageFooter", "Fires when the page footer is printed and PrintInfo.OwnerDrawPageFooter is true.")]
		public event OwnerDrawPageEventHandler OwnerDrawPageFooter
		{
			add { Events.AddHandler(EVENT_OwnerDrawPageFooter, value); }
			remove { Events.RemoveHandler(EVENT_OwnerDrawPageFooter, value); }
		}

		/// <summary>
		/// Fires when a cell of an owner-drawn column is printed.
		/// </summary>
		[C1Description("C1List.OwnerDrawCellPrint", "Fires when a cell of an owner-drawn column is printed.")]
		public event OwnerDrawCellEventHandler OwnerDrawCellPrint
		{
			add { Events.AddHandler(EVENT_OwnerDrawCellPrint, value); }
			remove { Events.RemoveHandler(EVENT_OwnerDrawCellPrint, value); }
		}

		/// <summary>Raises the OwnerDrawPageHeader event.</summary>
		protected virtual void OnOwnerDrawPageHeader(OwnerDrawPageEventArgs e)
		{
			OwnerDrawPageEventHandler eh = (OwnerDrawPageEventHandler)Events[EVENT_OwnerDrawPageHeader];
			if (eh != null)
				eh(this, e);
		}

		/// <summary>Raises the OwnerDrawPageFooter event.</summary>
		protected virtual void OnOwnerDrawPageFooter(OwnerDrawPageEventArgs e)
		{
			OwnerDrawPageEventHandler eh = (OwnerDrawPageEventHandler)Events[EVENT_OwnerDrawPageFooter];
			if (eh != null)
				eh(this, e);
		}

		/// <summary>Raises the OwnerDrawCellPrint event.</summary>
		protected virtual void OnOwnerDrawCellPrint(OwnerDrawCellEventArgs e)
		{
			OwnerDrawCellEventHandler eh = (OwnerDrawCellEventHandler)Events[EVENT_OwnerDrawCellPrint];
			if (eh != null)
				eh(this, e);
		}

		internal void NotifyOwnerDrawPageHeader(OwnerDrawPageEventArgs e)
		{
			OnOwnerDrawPageHeader(e);
		}

		internal void NotifyOwnerDrawPageFooter(OwnerDrawPageEventArgs e)
		{
			OnOwnerDrawPageFooter(e);
		}

		internal void NotifyOwnerDrawCellPrint(OwnerDrawCellEventArgs e)
		{
			OnOwnerDrawCellPrint(e);
		}

		/// <summary>
		/// A new style of the list's style context, named as given (null: an unnamed style), with no parent.
		/// </summary>
		internal BaseStyle AddStyle(string name)
		{
			return _styleContext.AddStyle(name);
		}
	}
}
