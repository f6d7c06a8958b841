using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using C1.FenleVel;
using C1.FenleVel.Serialization;
using C1.FendaRio.Rdl2008.Export;
using C1.FendaRio.Rdl2008.Scripting;
using ExpressionEvaluatorLib;
using SmartAssembly.Attributes;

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
	// chart member: provides the data values across the hierarchy
	/// <summary>
	/// Represents a ChartMember element in the RDL schema.
	/// </summary>
	[C1ClassSerialization(true)]
	public class ChartMember :
		IOwnedCollectionItem,
		ICollectionOwner,
		IDataObject,
		Scripting.IScriptHostOwner
	{
		const DataElementOutput c_DefDataElementOutput = DataElementOutput.Auto;
		[C1ParentReference]
		ChartMembers _owner;
		[XmlElement("Group"), C1TypeSerialization(C1TypeSerializationEnum.Content)]
		Group _group;
		[XmlElement("SortExpressions"), C1TypeSerialization(C1TypeSerializationEnum.Content)]
		SortExpressions _sortExpressions;
		[XmlElement("ChartMembers"), C1TypeSerialization(C1TypeSerializationEnum.Content)]
		ChartMembers _members;
		RdlObject _label;
		CustomProperties _customProperties;
		[XmlElement("DataElementName")]
		string _dataElementName;
		[XmlElement("DataElementOutput"), DefaultValue(c_DefDataElementOutput)]
		DataElementOutput _dataElementOutput;
		Scripting.ChartMemberHostBase _host;

		/// <summary>
		/// Initializes a new <see cref="ChartMember">ChartMember</see> instance.
		/// </summary>
		public ChartMember()
		{
			_group = new Group();
			_sortExpressions = new SortExpressions(this);
			_members = new ChartMembers(this);
			_customProperties = new CustomProperties();
		}

		#region serialization

		[XmlElement("CustomProperties")]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		CustomPropertiesData SerializeCustomProperties
		{
			get { return _customProperties.GetSerializeData(); }
			set { _customProperties.SetSerializeData(value); }
		}
		[Obfuscation(Exclude = true), DoNotObfuscate]
		private bool ShouldSerializeCustomProperties() { return _customProperties.ShouldSerialize(); }
		[Obfuscation(Exclude = true), DoNotObfuscate]
		private bool ShouldSerializeGroup() { return _group.ShouldSerialize(); }

		[XmlElement("Label")]
		string SerializeLabel
		{
			get { return _label == null ? string.Empty : _label.ToString(); }
			set { _label = string.IsNullOrEmpty(value) ? null : new RdlObject(value); }
		}
		[Obfuscation(Exclude = true), DoNotObfuscate]
		private bool ShouldSerializeLabel() { return true; }

		#endregion

		#region ** script helper

		internal string GetLabel(Scripting.IScriptContext context)
		{
			var value = RdlReportScriptEngine.GetObject(this, _label, context, _host, (int)PropId.Label, null);
			return value != null ? value.ToString() : string.Empty;
		}
		#endregion

		#region **copy

		/// <summary>
		/// Copies the contents of another <see cref="ChartMember"/> object into this one.
		/// </summary>
		/// <param name="source">The <see cref="ChartMember"/> object from which to copy content.</param>
		public void AssignFrom(ChartMember source)
		{
			_group.AssignFrom(source._group);
			_sortExpressions.AssignFrom(source._sortExpressions);
			_members.AssignFrom(source._members);
			_label = source._label;
			_customProperties.AssignFrom(source._customProperties);
			_dataElementName = source._dataElementName;
			_dataElementOutput = source._dataElementOutput;
		}
		#endregion

		#region object model

		/// <summary>
		/// Collection of chart members in which this item resides, or null if this item does not reside in a collection.
		/// </summary>
		public ChartMembers Owner { get { return _owner; } }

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
		/// ChartHierarchy instance that contains this item.
		/// </summary>
		public ChartHierarchy Hierarchy
		{
			get
			{
				if (_owner != null)
					return _owner.Hierarchy;
				return null;
			}
		}
		/// <summary>
		/// Chart instance that contains this item.
		/// </summary>
		public Chart Chart
		{
			get
			{
				var hier = this.Hierarchy;
				if (hier != null)
					return hier.Owner;
				return null;
			}
		}
		/// <summary>
		/// Rules and labels for group totals and subtotals.
		/// </summary>
		public Group Group { get { return _group; } }
		/// <summary>
		/// Expressions used to sort the members within a group.
		/// </summary>
		public SortExpressions SortExpressions { get { return _sortExpressions; } }
		/// <summary>
		/// Collection of child members of this member.
		/// </summary>
		public ChartMembers Members { get { return _members; } }
		/// <summary>
		/// Collection of custom properties that can be used in the label expression.
		/// </summary>
		public CustomProperties CustomProperties { get { return _customProperties; } }
		/// <summary>
		/// Expression that defines the text to be displayed in the chart for this chart member instance.
		/// </summary>
		public RdlObject Label { get { return _label; } set { _label = value; } }
		/// <summary>
		/// Specifies the name given to the collection of data values returned by the DataSetName.
		/// </summary>
		public string DataElementName { get { return _dataElementName; } set { _dataElementName = value; } }
		/// <summary>
		/// Specifies whether this element is returned on each row of the outer group.
		/// </summary>
		public DataElementOutput DataElementOutput { get { return _dataElementOutput; } set { _dataElementOutput = value; } }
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

		#region ** IOwnedCollectionItem

		object IOwnedCollectionItem.Owner
		{
			get { return _owner; }
			set { _owner = (ChartMembers)value; }
		}
		#endregion

		#region ** IDataObject

		string IDataObject.ScopeName
		{
			get
			{
				if (_group != null)
					return _group.Name;
				return null;
			}
		}
		ScopeTypeEnum IDataObject.ScopeType
		{
			get { return ScopeTypeEnum.Group; }
		}
		#endregion

		#region ** IScriptHostOwner

		Type Scripting.IScriptHostOwner.HostType
		{
			get { return typeof(Scripting.ChartMemberHostBase); }
		}
		void Scripting.IScriptHostOwner.SetHost(Scripting.ExpressionHostBase host)
		{
			_host = (Scripting.ChartMemberHostBase)host;
		}
		IEnumerable<Scripting.IScriptHostOwner> Scripting.IScriptHostOwner.GetChildren()
		{
			var result = new List<Scripting.IScriptHostOwner>();
			result.Add(_group);
			_sortExpressions.GetScriptHostOwners(result);
			foreach (ChartMember item in _members)
				result.Add(item);
			return result;
		}
		#endregion
	}

	/// <summary>
	/// Collection of <see cref="ChartMember"></see> objects.
	/// </summary>
	[C1ClassSerialization(true)]
	public class ChartMembers : OwnedCollection
	{
		/// <summary>
		/// Initializes a new <see cref="ChartMembers">ChartMembers</see> instance.
		/// </summary>
		/// <param name="owner">The owner of this collection. Pass null if owner is unknown at this time.</param>
		public ChartMembers(ICollectionOwner owner) : base(owner)
		{ }

		/// <summary>
		/// Returns the <see cref="Type"/> of the members of this collection.
		/// </summary>
		/// <returns>The <see cref="Type"/> of the members of this collection.</returns>
		protected internal override Type GetItemType()
		{
			return typeof(ChartMember);
		}

		internal void AddScriptHostOwners(List<Scripting.IScriptHostOwner> owners)
		{
			foreach (ChartMember item in this)
				owners.Add(item);
		}

		#region object model

		/// <summary>
		/// FendaRioReport instance that contains this item.
		/// </summary>
		public FendaRioReport Report
		{
			get
			{
				if (this.Hierarchy != null)
					return this.Hierarchy.Report;
				return null;
			}
		}
		/// <summary>
		/// ChartHierarchy instance that contains this item.
		/// </summary>
		public ChartHierarchy Hierarchy
		{
			get
			{
				var hier = this.Owner as ChartHierarchy;
				if (hier != null)
					return hier;
				var member = this.Owner as ChartMember;
				if (member != null)
					return member.Hierarchy;
				return null;
			}
		}
		/// <summary>
		/// Access a member of the collection by index.
		/// </summary>
		public new ChartMember this[int index]
		{
			get { return (ChartMember)GetByIndex(index); }
			set { SetByIndex(index, value); }
		}
		#endregion
	}
}
