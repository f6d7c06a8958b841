#pragma warning disable 1591

using System;
using System.Windows;
using C1.FenleVel;
using C1.TalleRen;
using C1.FenleVel.Localization;

namespace C1.FendaRio.Rdl2008.Scripting
{
	//********************************************************************
	// ReportContextBase
	//
	// Abstract base class for Page, RR and RRGP class.
	internal abstract class ReportContextBase : ScriptContextBase
	{
		private FendaRioReport _owner;

		abstract public void SaveState();
		abstract public void RestoreState();
		abstract public bool GetReportItemValue(ReportItem ri, out object v);
		abstract public C1.FenleVel.OutlineNode SetCurrentDocumentMapLabel(string caption);
		abstract public void RestoreCurrentDocumentMapLabel();

		//********************************************************************
		// ctor.
		protected ReportContextBase(FendaRioReport owner)
		{
			_owner = owner;
		}

		override protected DataSetsBase CreateDataSets()
		{
			return new DataSetsBase(this.Report);
		}

		// RR and RRGP scope contexts have access to DataSources
		override protected DataSourcesBase CreateDataSources()
		{
			return new DataSourcesBase(this.Report);
		}

		/// <summary>
		/// A data set name is tried first. After that, the first holder with that scope name and
		/// exactly one visible node is used, in data set order. The comparison ignores case.
		/// </summary>
		protected DataNode GetGlobalScopeDataNode(string scope)
		{
			// First we attempt to find DataSetRuntime with scope name.
			// That representes DataChart on SessionScope.
			DataSetRuntimeBase dataSetRuntime = this.Report.DataRuntime.DataSets.FindByName(scope);
			if (dataSetRuntime != null)
			{
				return dataSetRuntime;
			}

			// Brute force scenario.
			// Search overall DataSetRuntime nodes to find DataHolder with the scope name specified
			// and the first DataNode of that holder (nodes should be homogenus list, but to follow
			// TalleRen design we use [0] node)
			for (int i = 0; i < this.Report.DataRuntime.DataSets.Count; i++)
			{
				dataSetRuntime = this.Report.DataRuntime.DataSets[i];
				for (int j = 0; j < dataSetRuntime.Holders.Count; j++)
				{
					if (dataSetRuntime.Holders[j].Nodes.Count == 1 && 
						dataSetRuntime.Holders[j].Nodes[0].Visible &&
						String.Compare(dataSetRuntime.Holders[j].ScopeName, scope, true) == 0)
					{
						return dataSetRuntime.Holders[j].Nodes[0];
					}
				}
			}

			// Guarantee that return value is null;
			return null;
		}

		//********************************************************************
		// CalculateCountRows
		#region CalculateCountRows

		private void GetCountRows(DataNode dataNode, ref int count)
		{
			// The count is accumulated by reference so the whole recursive tree adds into one
			// total.
			count += dataNode.Records.Count;
			if (dataNode.RecursiveChildren != null)
			{
				foreach (DataNode child in dataNode.RecursiveChildren)
				{
					GetCountRows(child, ref count);
				}
			}
		}

		protected int GetCountRows(DataNode dataNode)
		{
			int result = 0;
			GetCountRows(dataNode, ref result);
			return result;
		}

		#endregion

		//********************************************************************
		// Report property
		//
		// needed to override because we need to have a typed instance property.
		override public FendaRioReport Report
		{
			get
			{
				return _owner;
			}
		}
	}
}
#pragma warning restore 1591
