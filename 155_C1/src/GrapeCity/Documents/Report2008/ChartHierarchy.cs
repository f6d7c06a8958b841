using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using C1.FenleVel;
using C1.FenleVel.Serialization;
using C1.FendaRio.Rdl2008.Export;
using C1.FendaRio.Rdl2008.Scripting;
using ExpressionEvaluatorLib;

#if WPF
using Regex = C1.Util.Text.C1Regex;
#else
using System.Text.RegularExpressions;
#endif
#if GRAPECITY
namespace GrapeCity.Documents.Report2008
#else
namespace C1.FendaRio.Rdl2008
#endif
{
	/// <summary>
	/// Represents a ChartHierarchy element in the RDL schema.
	/// </summary>
	[C1ClassSerialization(true)]
	public class ChartHierarchy : ICollectionOwner
	{
		[C1ParentReference]
		Chart _owner;
		[XmlElement("ChartMembers"), C1TypeSerialization(C1TypeSerializationEnum.Content)]
		ChartMembers _members;

		internal ChartHierarchy(Chart owner)
		{
			_owner = owner;
			_members = new ChartMembers(this);
		}

		#region serialization
		internal bool ShouldSerialize()
		{
			return _members.Count > 0;
		}
		#endregion

		#region ** script helper
		internal void AddScriptHostOwners(List<Scripting.IScriptHostOwner> owners)
		{
			_members.AddScriptHostOwners(owners);
		}
		#endregion


		#region ** rdlmapping

		internal void EnumerateChildren(EnumerateReportItemDelegate method, object callbackData)
		{
		}

		internal void RemoveChildrenReportItemsFromReport(FendaRioReport report)
		{
		}

		internal void AddChildrenReportItemsToReport(FendaRioReport report)
		{
		}

		#endregion

		#region **copy

		/// <summary>
		/// Copies the contents of another <see cref="ChartHierarchy"/> object into this one.
		/// </summary>
		/// <param name="source">The <see cref="ChartHierarchy"/> object from which to copy content.</param>
		public void AssignFrom(ChartHierarchy source)
		{
			_members.AssignFrom(source._members);
		}
		#endregion

		#region object model

		/// <summary>
		/// Chart instance that contains this item.
		/// </summary>
		public Chart Owner { get { return _owner; } }
		/// <summary>
		/// FendaRioReport instance that contains this item.
		/// </summary>
		public FendaRioReport Report
		{
			get
			{
				if (_owner != null)
					return _owner.Report;
				return null;
			}
		}
		/// <summary>
		/// Members describe the data values for the data point on the chart.
		/// </summary>
		public ChartMembers Members { get { return _members; } }
		#endregion

		#region ** ICollectionOwner

		void ICollectionOwner.OnClear(object sender)
		{
		}
		void ICollectionOwner.OnClearComplete(object sender)
		{
		}
		void ICollectionOwner.OnInsert(object sender, int index, object item)
		{
		}
		void ICollectionOwner.OnInsertComplete(object sender, int index, object item)
		{
		}
		void ICollectionOwner.OnRemove(object sender, int index, object item)
		{
		}
		void ICollectionOwner.OnRemoveComplete(object sender, int index, object item)
		{
		}
		void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue)
		{
		}
		void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue)
		{
		}
		#endregion
	}
}
