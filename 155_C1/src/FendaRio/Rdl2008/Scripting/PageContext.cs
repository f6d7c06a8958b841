#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Windows;
using C1.FenleVel;
using C1.TalleRen;
using C1.FenleVel.Localization;
using FendaRioReportStrings = C1.FenleVel.Localization.Strings.FendaRioReportStrings;

namespace C1.FendaRio.Rdl2008.Scripting
{
	//********************************************************************
	// PageContext
	//
	// Page level script context for Page header and Page footer section.
	// It also used as base page script context for RR2008
	internal class PageContext : ReportContextBase
	{
		/// <summary>
		/// Set by SetPage before each page header is rendered; GetPageNumber, GetTotalPages and the
		/// item-level aggregates read it, so they must not run before the first SetPage.
		/// </summary>
		private C1Page	_page;

		//********************************************************************
		// ctor.
		protected PageContext(FendaRioReport owner)
			: base(owner)
		{
		}

		//********************************************************************
		// GetScope
		//
		// Get scope data node given scope name.
		private DataNode GetScope(string scope)
		{
			// Returns null when neither a data set nor a single visible holder node matches the
			// name; callers then return null instead of throwing.
			DataNode result = GetGlobalScopeDataNode(scope);
			if (result == null)
			{
				Report.AddWarning(this, FendaRioReportStrings.RdlReportScriptEngine.Errors.GlobalDataScopeNotFound, scope);
			}
			return result;
		}

		//********************************************************************
		// ReportItems
		//
		// Page context has its own ReportItemsInt overriding base ReportItems.
		// That ReportItemsInt is responsible for this[string name] and the second enumeration of report items.
		// It enumerates through Page.PageHeader.ReportItems, Page.PageFooter.ReportItems and
		// create RIList instance only for ReportItem derivatives marked with IValueReportItem interface.
		// That allowes us to calculate references like ReportItems!myTextBox.Value
		private ReportItemsInt ReportItems
		{
			get
			{
				// The cast holds because CreateReportItems below always builds a ReportItemsInt,
				// and Init stores it as the base ReportItems.
				return (ReportItemsInt)base.ReportItems;
			}
		}

		/// <summary>
		/// Callback for EnumerateChildren; the target collection travels in callbackData so one
		/// method serves every nesting level.
		/// </summary>
		private void AddReportItem(ReportItem ri, object callbackData)
		{
			ReportItemsInt items = (ReportItemsInt)callbackData;
			items.AddReportItem(ri);
		}

		/// <summary>
		/// Each top-level item is added before its descendants, so the list order is parent first,
		/// then its children.
		/// </summary>
		private void AddReportItems(ReportItemsInt items, ReportItems reportItems)
		{
			foreach (ReportItem ri in reportItems)
			{
				items.AddReportItem(ri);
				ri.EnumerateChildren(new EnumerateReportItemDelegate(AddReportItem), items);
			}
		}

		/// <summary>
		/// Header items come before footer items. When names repeat, the name lookup returns the
		/// first match, so a header item wins over a footer item.
		/// </summary>
		protected override ReportItemsBase CreateReportItems()
		{
			ReportItemsInt items = new ReportItemsInt(this);
			AddReportItems(items, this.Report.Page.PageHeader.ReportItems);
			AddReportItems(items, this.Report.Page.PageFooter.ReportItems);
			return items;
		}

		//********************************************************************
		// SetPage
		//
		// It is part of reporting logic that page header and footer sections are rendered to the
		// page directly using DOM. That allows us to set actual page context in the Page.
		// In every page (we got it when page header rendering is started) we Reset calculated values in ReportItemsInt to get
		// script engine ready for per page calculation. Immediatelly after the reset we run FirstPass to calculate session
		// and report level values that can also be referenced in the page header and footer.
		public void SetPage(C1Page page)
		{
			// The page is stored first, because the Calculate call below can evaluate PageNumber
			// or page-level aggregates that read it.
			_page = page;
			
			// Ready for per page calculation.
			this.ReportItems.Reset();
			// Caluclate session and report level ReportItems (we want them to be available for page header/footer script).
			this.ReportItems.Calculate();
		}

		/// <summary>
		/// Page context keeps no state between evaluations, so saving and restoring do nothing.
		/// </summary>
		public override void SaveState()
		{
		}

		public override void RestoreState()
		{
		}

		/// <summary>
		/// Reports true only when the item is known to this page context and its value has already
		/// been calculated on the current page. Otherwise v stays null and the caller must evaluate
		/// the item itself.
		/// </summary>
		public override bool GetReportItemValue(ReportItem ri, out object v)
		{
			v = null;
			foreach (ReportItemLinkBase item in this.ReportItems.Items)
			{
				if (item.Item == ri)
				{
					if (item.ValueCalculated)
					{
						v = item.Value;
						return true;
					}
					// The item was found but is not yet calculated; stop, since each item is
					// listed once.
					return false;
				}
			}
			return false;
		}

		//********************************************************************
		// CalculateAggregate & CalculateCountRows
		//
		// Implementation of page level aggregate funcions. Note that where scope is unspecified (or empty)
		// scope of report item that directly contains this specific aggregate function call is used for
		// Pagecontext/RR scope.
		#region Aggregates & CalculateCountRows

		//********************************************************************
		// DataAggregateContextInt
		//
		// In this class we calculate aggregate value on ReportItem level. We do this by enumerating all
		// instances of specific report items where aggregate function call is encountered.
		// This class is based on AggregateContextBase, just ReportItems property is overriden to return
		// value reference to the current output item instance value

		//********************************************************************
		// CalculateAggregate/CalculateCountRows
		//
		// Note that string scope is passed and interpreted on top of this class hierarchy causing the PageContext/RR or Session
		// count calculation. Look at GrouppingContext.CalculateCountRows for comparative logic.
		public override object CalculateDataAggregate(DataAggregateHostBase aggregate, string scope, AggregateRecursive recursive)
		{
			// With no scope, the values rendered on the current page are aggregated. With a named
			// scope, the global data node's records are aggregated.
			AggregateContextBase ctx;
			if (string.IsNullOrEmpty(scope))
			{
				ctx = new DataAggregateContextInt(this, aggregate);
			}
			else
			{
				DataNode node = GetScope(scope);
				if (node == null)
				{
					return null;
				}
				// A recursive aggregate walks the node and its recursive children; a plain one
				// uses only the node's own records.
				if (recursive == AggregateRecursive.Simple)
				{
					ctx = new DataAggregateContext(this, aggregate, node.DataSet, node.Records);
				}
				else
				{
					ctx = new RecursiveDataAggregateContext(this, aggregate, node.DataSet, node);
				}
			}
			return ctx.CalculateAggregate();
		}

		/// <summary>
		/// CountRows needs an explicit scope here, because page-level items have no row set to
		/// count.
		/// </summary>
		public override object CalculateCountRows(string scope, AggregateRecursive recursive)
		{
			if (string.IsNullOrEmpty(scope))
			{
				Report.AddWarning(this, FendaRioReportStrings.RdlReportScriptEngine.Errors.CountRowsCanNotBeUsed);
				return null;
			}
			DataNode node = GetScope(scope);
			if (node == null)
			{
				return null;
			}
			if (recursive == AggregateRecursive.Simple)
			{
				// Only the node's own records are counted; GetCountRows also adds the recursive
				// children, e.g. 3 own records plus children holding 2 and 4 give 9.
				return node.Records.Count;
			}
			return GetCountRows(node);
		}

		public override object CalculateFirst(ExpressionAggregateHostBase aggregate, string scope)
		{
			AggregateContextBase ctx;
			if (string.IsNullOrEmpty(scope))
			{
				ctx = new FirstContextInt(this, aggregate);
			}
			else
			{
				DataNode node = GetScope(scope);
				if (node == null)
				{
					return null;
				}
				// An empty scope has no first record, so null is returned instead of passing index
				// 0.
				if (node.Records.Count <= 0)
				{
					return null;
				}
				ctx = new FirstLastAggregateContext(this, aggregate, node.DataSet, node.Records, 0);
			}
			return ctx.CalculateAggregate();
		}

		public override object CalculateLast(ExpressionAggregateHostBase aggregate, string scope)
		{
			AggregateContextBase ctx;
			if (string.IsNullOrEmpty(scope))
			{
				ctx = new LastContextInt(this, aggregate);
			}
			else
			{
				DataNode node = GetScope(scope);
				if (node == null)
				{
					return null;
				}
				if (node.Records.Count <= 0)
				{
					return null;
				}
				// The index is the last record; the check above keeps it at 0 or more.
				ctx = new FirstLastAggregateContext(this, aggregate, node.DataSet, node.Records, node.Records.Count - 1);
			}
			return ctx.CalculateAggregate();
		}

		/// <summary>
		/// Evaluates an aggregate whose expression references one report item by collecting that
		/// item's values from the fragments rendered on the current page. The expression is run
		/// twice: first to learn the referenced name, then once per collected value.
		/// </summary>
		private abstract class ReportItemContextBase : AggregateContextBase
		{
			private class ReportItemsInt : ReportItemsBase
			{
				/// <summary>
				/// Placeholder item returned during the discovery pass; its value 0 only lets the
				/// expression finish evaluating without real data.
				/// </summary>
				private static ReportItemInt s_Item = new ReportItemInt();
				private class ReportItemInt : ReportItemBase
				{
                    public override object Value
                    {
                        get
                        {
                            return 0;
                        }
                    }
				}
				public List<string> ReferencedItems = new List<string>();

				public override ReportItemBase this[string name]
				{
					get
					{
						// we will place this name onto the referenced items list and always return s_Item
						ReferencedItems.Add(name);
						return s_Item;
					}
				}
			}

			/// <summary>
			/// Lookup used during the real pass. The aggregated name resolves to the current
			/// collected value, and any other name falls back to the page-level items.
			/// </summary>
			private class ReportItemsInt2 : ReportItemsBase
			{
                private class ReportItemInt2 : ReportItemBase
                {
                    private ReportItemsInt2 _owner;

                    public ReportItemInt2(ReportItemsInt2 owner)
                    {
                        _owner = owner;
                    }

                    public override object Value
                    {
                        get
                        {
                            return _owner._owner.GetAggregatedReportItemValue();
                        }
                    }
                }

                private ReportItemContextBase _owner;
                private ReportItemInt2 _item;

                public ReportItemsInt2(ReportItemContextBase owner)
                {
                    _owner = owner;
                    _item = new ReportItemInt2(this);
                }

                public override ReportItemBase this[string name]
                {
                    get
                    {
                        // Names compare case-insensitively, matching the page item lookup.
                        if (String.Compare(_owner._aggregatedReportItemName, name, true) == 0)
                        {
                            return _item;
                        }
						return _owner.Owner.ReportItems[name];
                    }
                }
			}

			private ReportItemsBase				_reportItems;
			protected string					_aggregatedReportItemName;
			protected int						_aggregatedReportItemValueIndex;
			protected List<object>				_aggregatedReportItemValues;


			public ReportItemContextBase(PageContext owner, ExpressionAggregateHostBase aggregate)
				: base(owner, aggregate)
			{
			}

			/// <summary>
			/// Depth-first walk over the fragment tree. Every fragment whose source item has the
			/// aggregated name adds its value, so values appear in render order.
			/// </summary>
			private void FindReportItem(RenderFragmentCollection fragments, string name)
			{
				foreach (RenderFragment fragment in fragments)
				{
					RenderObjectUserData ud = fragment.RenderObject.UserData as RenderObjectUserData;
					if (ud != null)
					{
						if (String.Compare(ud.Source.Name, _aggregatedReportItemName, true) == 0)
						{
							_aggregatedReportItemValues.Add(ud.Value);
						}
					}
					if (fragment.HasChildren)
					{
						FindReportItem(fragment.Children, name);
					}
				}
			}

			// Defaults to the properties on the ReportContext.
			public PageContext Owner
			{
				get
				{
					return (PageContext)base.Owner;
				}
			}

			public override FieldsBase Fields
			{
				get
				{
					// Page-level aggregates have no data row, so field access is refused.
					throw new PropertyInaccessible("Fields");
				}
			}

			public override ReportItemsBase ReportItems
			{
				get
				{
					return _reportItems;
				}
			}

			protected object GetAggregatedReportItemValue()
			{
				// Null is returned outside the collected range, including when no item was
				// referenced or none was rendered on the page.
				if (_aggregatedReportItemValues == null || _aggregatedReportItemValueIndex < 0 || _aggregatedReportItemValueIndex >= _aggregatedReportItemValues.Count)
				{
					return null;
				}
				return _aggregatedReportItemValues[_aggregatedReportItemValueIndex];
			}

			protected override object InternalCalculateAggregate()
			{
				ReportItemsInt items = new ReportItemsInt();
				_reportItems = items;

				// The discovery pass. Its result is discarded, and it only fills ReferencedItems.
				Aggregate.GetExpressionValue();
				if (items.ReferencedItems.Count > 1)
				{
					// WARN: Aggregate in page header/footer references more than one ReportItem
					Report.AddWarning(this, FendaRioReportStrings.RdlReportScriptEngine.Errors.AggregateInPageHeaderFooterReferencesMoreThanOneItem);
					return null;
				}
				if (items.ReferencedItems.Count == 1)
				{
					_aggregatedReportItemName = items.ReferencedItems[0];
					_aggregatedReportItemValues = new List<object>();
					// A page with no fragments leaves the list empty, so sums see no values and
					// First/Last yield null.
					if (this.Owner.Page.HasFragments)
					{
						FindReportItem(this.Owner.Page.Fragments, _aggregatedReportItemName);
					}
				}
				else
				{
					_aggregatedReportItemName = null;
					_aggregatedReportItemValues = null;
				}

				// The lookup is switched before the real pass, so the same expression now reads
				// the collected values.
				ReportItemsInt2 items2 = new ReportItemsInt2(this);
				_reportItems = items2;
				return InternalCalculateAggregateInt();
			}

			protected abstract object InternalCalculateAggregateInt();
		}

		private class DataAggregateContextInt : ReportItemContextBase
		{
			public DataAggregateContextInt(PageContext owner, ExpressionAggregateHostBase aggregate)
				: base(owner, aggregate)
			{
			}

			protected override object InternalCalculateAggregateInt()
			{
				DataAggregateHostBase dataAggregate = (DataAggregateHostBase)Aggregate;
				DataAggregateFunction function = dataAggregate.GetAggregateFunction();

				function.Reset();
				_aggregatedReportItemValueIndex = 0;
				// Each iteration moves the index, so the expression reads one collected value per
				// call; e.g. values 2, 5 and 7 feed a sum 14.
				while (_aggregatedReportItemValues != null && _aggregatedReportItemValueIndex < _aggregatedReportItemValues.Count)
				{
					function.Iterate(dataAggregate.GetExpressionValue());
					++_aggregatedReportItemValueIndex;
				}
				return function.Finish();
			}
		}

		private class FirstContextInt : ReportItemContextBase
		{
			public FirstContextInt(PageContext owner, ExpressionAggregateHostBase aggregate)
				: base(owner, aggregate)
			{
			}

			protected override object InternalCalculateAggregateInt()
			{
				_aggregatedReportItemValueIndex = 0;
				return Aggregate.GetExpressionValue();
			}
		}

		private class LastContextInt : ReportItemContextBase
		{
			public LastContextInt(PageContext owner, ExpressionAggregateHostBase aggregate)
				: base(owner, aggregate)
			{
			}

			protected override object InternalCalculateAggregateInt()
			{
				// On an empty list the index becomes -1, which GetAggregatedReportItemValue maps
				// to null.
				if (_aggregatedReportItemValues == null)
				{
					return null;
				}
				_aggregatedReportItemValueIndex = _aggregatedReportItemValues.Count - 1;
				return Aggregate.GetExpressionValue();
			}
		}
		#endregion

		//********************************************************************
		// CalculatePrevious
		//
		// Previous()/Previous([string],[string])
		public override object CalculatePrevious(PreviousHostBase aggregate, string previousScope)
		{
			// Previous has no meaning without a row sequence, so it is rejected with a warning.
			Report.AddWarning(this, FendaRioReportStrings.RdlReportScriptEngine.Errors.PreviousCanNotBeUsed);
			return null;
		}

		//********************************************************************
		// CalculateRunningValue
		//
		// RunningValue/[RunningValue([string],[string],[string])
		public override object CalculateRunningValue(RunningValueHostBase aggregate, string function, string scope)
		{
			Report.AddWarning(this, FendaRioReportStrings.RdlReportScriptEngine.Errors.RunningValueCanNotBeUsed);
			return null;
		}

		//********************************************************************
		// GetPageNumber/GetTotalPages
		//
		// PageNumber is valid while page header page footer rendering.
		public override int GetPageNumber()
		{
			// Valid only after SetPage has supplied the page.
			return _page.PageNo;
		}

		public override int GetTotalPages()
		{
			return _page.PageCount;
		}

		//********************************************************************
		// SetCurrentDocumentMapLabel/RestoreCurrentDocumentMapLabel
		//
		// SetCurrentDocumentMapLabel/RestoreCurrentDocumentMapLabel is overriden to do nothing for Page level.
		// That means all rectangle based document map labels will be hidden (because page header page footer
		// based rectangle has no IPreviewRenderEventsListener implementation.
		public override C1.FenleVel.OutlineNode SetCurrentDocumentMapLabel(string caption)
		{
			// Returning null means no outline node is created for header or footer content.
			return null;
		}

		public override void RestoreCurrentDocumentMapLabel()
		{
		}

		public C1Page Page
		{
			get
			{
				return _page;
			}
		}

		//********************************************************************
		// ReportItemsInt
		//
		// Page context has its own ReportItemsInt overriding base ReportItems.
		// That ReportItemsInt is responsible for this[string name] and the second enumeration of report items.
		// It enumerates through Page.PageHeader.ReportItems, Page.PageFooter.ReportItems and
		// create RIList instance only for ReportItem derivatives marked with IValueReportItem interface.
		// That allowes us to calculate references like ReportItems!myTextBox.Value
		private class ReportItemsInt : ReportItemsBase
		{
			/// <summary>
			/// Shared result for unknown names, so a lookup never returns null.
			/// </summary>
			private static readonly ReportItemLink	s_NullReportItem = new ReportItemLink(null);

			private PageContext					_owner;
			private List<ReportItemLinkBase>	_data = new List<ReportItemLinkBase>();

			internal ReportItemsInt(PageContext owner)
			{
				_owner = owner;
			}

			internal void AddReportItem(ReportItem ri)
			{
				// Only items implementing IValueReportItem carry a value; all others are skipped
				// silently.
				IValueReportItem rii = ri as IValueReportItem;
				if (rii != null)
				{
					ReportItemLink item = new ReportItemLink(rii);
					item.ReportContext = _owner;
					_data.Add(item);
				}
			}

			internal void Reset()
			{
				foreach (ReportItemLink ri in _data)
				{
					ri.ResetValue();
				}
			}

			internal void Calculate()
			{
				foreach (ReportItemLink ri in _data)
				{
					ri.Calculate();
				}
			}

			internal List<ReportItemLinkBase> Items
			{
				get
				{
					return _data;
				}
			}

			public override ReportItemBase this[string name]
			{
				get
				{
					foreach (ReportItemLinkBase ri in _data)
					{
						if (String.Compare(ri.Name, name, true) == 0)
						{
							return ri;
						}
					}
					return s_NullReportItem;
				}
			}
		}

		/// <summary>
		/// Init must run after construction, because it calls virtual Create methods that need the
		/// fully built context.
		/// </summary>
		public static PageContext Create(FendaRioReport owner)
		{
			PageContext result = new PageContext(owner);
			result.Init();
			return result;
		}
	}
}
#pragma warning restore 1591
