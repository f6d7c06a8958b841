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
	// chart area
	/// <summary>
	/// Represents a ChartArea element in the RDL schema.
	/// </summary>
	[C1ClassSerialization(true)]
	public class ChartArea : 
		NamedCollectionItem,
		IStyleOwner,
		ICollectionOwner,
		Scripting.IScriptHostOwner
	{
		static readonly RdlBool c_DefHidden = new RdlBool(false);
		static readonly RdlEnum<ChartAlignOrientation> c_DefAlignOrientation = new RdlEnum<ChartAlignOrientation>(ChartAlignOrientation.None);
		static readonly RdlBool c_DefEquallySizedAxesFont = new RdlBool(false);

		[XmlElement("Hidden")]
		RdlBool _hidden = c_DefHidden;
		[XmlElement("ChartCategoryAxes"), C1TypeSerialization(C1TypeSerializationEnum.Content)]
		ChartAxes _categoryAxes;
		[XmlElement("ChartValueAxes"), C1TypeSerialization(C1TypeSerializationEnum.Content)]
		ChartAxes _valueAxes;
		[XmlElement("ChartThreeDProperties"), C1TypeSerialization(C1TypeSerializationEnum.Content)]
		ChartThreeDProperties _threeDProperties;
		[XmlElement("Style"), C1TypeSerialization(C1TypeSerializationEnum.Content)]
		Style _style;
		[XmlElement("AlignOrientation"), TypeConverter(typeof(RdlEnum<ChartAlignOrientation>.TypeConverter))]
		RdlEnum<ChartAlignOrientation> _alignOrientation = c_DefAlignOrientation;
		[XmlElement("ChartAlignType"), C1TypeSerialization(C1TypeSerializationEnum.Content)]
		ChartAlignType _alignType;
		[XmlElement("AlignWithChartArea")]
		string _alignWithChartArea;
		[XmlElement("ChartElementPosition"), C1TypeSerialization(C1TypeSerializationEnum.Content)]
		ChartElementPosition _customPosition;
		[XmlElement("ChartInnerPlotPosition"), C1TypeSerialization(C1TypeSerializationEnum.Content)]
		ChartElementPosition _innerPlotPosition;
		[XmlElement("EquallySizedAxesFont")]
		RdlBool _equallySizedAxesFont = c_DefEquallySizedAxesFont;
		Scripting.ChartAreaHostBase _host;

		/// <summary>
		/// Initializes a new <see cref="ChartArea">ChartArea</see> instance.
		/// </summary>
		public ChartArea()
		{
			_categoryAxes = new ChartAxes(this);
			_valueAxes = new ChartAxes(this);
			_threeDProperties = new ChartThreeDProperties();
			_style = new Style(this);
			_alignType = new ChartAlignType();
		}

		#region object model

		/// <summary>
		/// Specifies whether the area is hidden, or its visibility is based on the value of an expression.
		/// </summary>
		public RdlBool Hidden
		{
			get { return _hidden; }
			set { _hidden = value == null ? c_DefHidden : value; }
		}

		/// <summary>
		/// List of category axes.
		/// </summary>
		public ChartAxes CategoryAxes { get { return _categoryAxes; } }

		/// <summary>
		/// Lists of value axes.
		/// </summary>
		public ChartAxes ValueAxes { get { return _valueAxes; } }

		/// <summary>
		/// Data concerning 3D properties of a chart area.
		/// </summary>
		public ChartThreeDProperties ThreeDProperties { get { return _threeDProperties; } }

		/// <summary>
		/// The style of the chart area.
		/// </summary>
		public Style Style { get { return _style; } }

		/// <summary>
		/// How to align the chart area relative to other areas in the chart.
		/// </summary>
		public RdlEnum<ChartAlignOrientation> AlignOrientation { get { return _alignOrientation; } }

		/// <summary>
		/// <see cref="ChartAlignType">Specifies</see> how to align axes in this area.
		/// </summary>
		public ChartAlignType AlignType { get { return _alignType; } }

		/// <summary>
		/// Specifies which other chart area we are aligning with.
		/// </summary>
		public string AlignWithChartArea { get { return _alignWithChartArea; } set { _alignWithChartArea = value; } }

		/// <summary>
		/// Specifies the position and size of the chart area within the overall chart drawing area.
		/// </summary>
		public ChartElementPosition CustomPosition { get { return _customPosition; } set { _customPosition = value; } }

		/// <summary>
		/// Specifies the position and size of the chart area's inner plot rectangle relative to the chart area rectangle.
		/// </summary>
		public ChartElementPosition InnerPlotPosition { get { return _innerPlotPosition; } set { _innerPlotPosition = value; } }

		/// <summary>
		/// Specifies if the fonts for category or value axis should be equally sized.
		/// </summary>
		public RdlBool EquallySizedAxesFont { get { return _equallySizedAxesFont; } set { _equallySizedAxesFont = value; } }
		#endregion

		#region ** serialization

		[Obfuscation(Exclude = true), DoNotObfuscate]
		private bool ShouldSerializeHidden() { return _hidden != c_DefHidden; }
		[Obfuscation(Exclude = true), DoNotObfuscate]
		private bool ShouldSerializeChartCategoryAxes() { return _categoryAxes.ShouldSerialize(); }
		[Obfuscation(Exclude = true), DoNotObfuscate]
		private bool ShouldSerializeChartValueAxes() { return _valueAxes.ShouldSerialize(); }
		[Obfuscation(Exclude = true), DoNotObfuscate]
		private bool ShouldSerializeChartThreeDProperties() { return _threeDProperties.ShouldSerialize(); }
		[Obfuscation(Exclude = true), DoNotObfuscate]
		private bool ShouldSerializeStyle() { return _style.ShouldSerialize(); }
		[Obfuscation(Exclude = true), DoNotObfuscate]
		private bool ShouldSerializeAlignOrientation() { return _alignOrientation != c_DefAlignOrientation; }
		[Obfuscation(Exclude = true), DoNotObfuscate]
		private bool ShouldSerializeChartAlignType() { return _alignType.ShouldSerialize(); }
		[Obfuscation(Exclude = true), DoNotObfuscate]
		private bool ShouldSerializeChartElementPosition() { return _customPosition != null; }
		[Obfuscation(Exclude = true), DoNotObfuscate]
		private bool ShouldSerializeChartInnerPlotPosition() { return _innerPlotPosition != null; }
		[Obfuscation(Exclude = true), DoNotObfuscate]
		private bool ShouldSerializeEquallySizedAxesFont() { return _equallySizedAxesFont != c_DefEquallySizedAxesFont; }

		#endregion

		#region ** script helper

		internal bool GetHidden(Scripting.IScriptContext context)
		{
			return RdlReportScriptEngine.GetBool(this, _hidden, context, _host, (int)PropId.Hidden, c_DefHidden);
		}
		internal ChartAlignOrientation GetAlignOrientation(Scripting.IScriptContext context)
		{
			return RdlReportScriptEngine.GetEnum<ChartAlignOrientation>(this, _alignOrientation, context, _host, (int)PropId.AlignOrientation, c_DefAlignOrientation);
		}
		internal bool GetEquallySizedAxesFont(Scripting.IScriptContext context)
		{
			return RdlReportScriptEngine.GetBool(this, _equallySizedAxesFont, context, _host, (int)PropId.EquallySizedAxesFont, c_DefEquallySizedAxesFont);
		}

		#endregion

		#region ** copy

		/// <summary>
		/// Copies the contents of another <see cref="ChartArea"/> object into this one.
		/// </summary>
		/// <param name="source">The <see cref="ChartArea"/> object from which to copy content.</param>
		public override void AssignFrom(NamedCollectionItem source)
		{
			ChartArea sarea = source as ChartArea;
			if (sarea != null)
			{
				_hidden = sarea._hidden;
				_categoryAxes.AssignFrom(sarea._categoryAxes);
				_valueAxes.AssignFrom(sarea._valueAxes);
				_threeDProperties.AssignFrom(sarea._threeDProperties);
				_style.AssignFrom(sarea._style);
				_alignOrientation = sarea._alignOrientation;
				_alignType.AssignFrom(sarea._alignType);
				_alignWithChartArea = sarea._alignWithChartArea;
				ChartElementPosition.Assign(sarea._customPosition, ref _customPosition);
				ChartElementPosition.Assign(sarea._innerPlotPosition, ref _innerPlotPosition);
				_equallySizedAxesFont = sarea._equallySizedAxesFont;
			}
		}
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

		#region ** IScriptHostOwner

		Type Scripting.IScriptHostOwner.HostType
		{
			get { return typeof(Scripting.ChartAreaHostBase); }
		}
		void Scripting.IScriptHostOwner.SetHost(Scripting.ExpressionHostBase host)
		{
			_host = (Scripting.ChartAreaHostBase)host;
		}
		IEnumerable<Scripting.IScriptHostOwner> Scripting.IScriptHostOwner.GetChildren()
		{
			int count = 5 + _categoryAxes.Count + _valueAxes.Count;
			var result = new Scripting.IScriptHostOwner[count];
			int index = 0;
			result[index++] = _threeDProperties;
			result[index++] = _style;
			result[index++] = _alignType;
			result[index++] = _customPosition; // may be null
			result[index++] = _innerPlotPosition; // may be null
			for (int i = 0; i < _categoryAxes.Count; i++)
				result[index++] = _categoryAxes[i];
			for (int i = 0; i < _valueAxes.Count; i++)
				result[index++] = _valueAxes[i];
			return result;
		}

		#endregion

		#region IStyleOwner implementation
		RdlColor IStyleOwner.DefBorderColor
		{
			get { return RdlColor.Predefined.Black; }
		}

		RdlColor IStyleOwner.DefColor
		{
			get { return RdlColor.Predefined.Black; }
		}

		RdlColor IStyleOwner.DefBackgroundColor
		{
			get { return RdlColor.Predefined.Empty; }
		}

		RdlColor IStyleOwner.DefBackgroundGradientEndColor
		{
			get { return RdlColor.Predefined.Empty; }
		}
		#endregion
	}
	#region ** ChartAreas (collection)

	/// <summary>
	/// Collection of <see cref="ChartArea"></see> objects.
	/// </summary>
	[C1ClassSerialization(true)]
	public class ChartAreas : NamedCollection
	{
		/// <summary>
		/// Initializes a new <see cref="ChartAreas">ChartAreas</see> instance.
		/// </summary>
		/// <param name="owner">The owner of this collection. Pass null if owner is unknown at this time.</param>
		public ChartAreas(ICollectionOwner owner) : base(owner)
		{ }

		internal bool ShouldSerialize()
		{
			return this.Count > 0;
		}
		internal void AddScriptHostOwners(List<Scripting.IScriptHostOwner> owners)
		{
			foreach (ChartArea item in this)
				owners.Add(item);
		}

		/// <summary>
		/// Returns the <see cref="Type"/> of the members of this collection.
		/// </summary>
		/// <returns>The <see cref="Type"/> of the members of this collection.</returns>
		protected internal override Type GetItemType()
		{
			return typeof(ChartArea);
		}
		/// <summary>
		/// Access a member of the collection by index.
		/// </summary>
		public new ChartArea this[int index]
		{
			get { return (ChartArea)GetByIndex(index); }
			set { SetByIndex(index, value); }
		}
		/// <summary>
		/// Finds a member of the collection by name.
		/// </summary>
		/// <param name="name">The name of the member to find.</param>
		/// <returns>The member of the collection that has the given name, or null if no member has that name.</returns>
		public new ChartArea this[string name]
		{
			get { return (ChartArea)FindByName(name); }
		}
	}
	#endregion
}
