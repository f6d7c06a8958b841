using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.FenleVel.DataBinding;
using C1.FenleVel.Util;
using C1.FenleVel.Localization;
using C1.FenleVel.Serialization;
using System.Xml.Serialization;
using System.Windows;
using C1.FenleVel.Scripting;
using C1.FenleVel.NativeSerialization;
using SectionTypeEnum = C1.TalleRen.SectionTypeEnum;

namespace C1.FenleVel {
	/// <summary>
	/// An abstract class that represents one main rectangular area on a page.
	/// It supports data binding and a set of visual properties such as <see cref="RenderArea.Style"/>, <see cref="RenderArea.Width"/>, <see cref="RenderArea.Height"/>.
	/// <para>
	/// RenderSection class declares the following properties:
	/// <list type="bullet">
	/// <item>
	/// <see cref="CanGrow"/>
	/// </item>
	/// <item>
	/// <see cref="CanShrink"/>
	/// </item>
	/// </list>
	/// </para>
	/// <para>
	/// Descendant classes <see cref="RenderPage"/>, <see cref="RenderBody"/>, <see cref="RenderHeader"/>, <see cref="RenderFooter"/>,
	/// <see cref="RenderGroupHeader"/> and <see cref="RenderGroupFooter"/> use the following properties:
	/// <list type="bullet">
	/// <item>
	/// <see cref="RenderObject.DataBinding"/>
	/// </item>
	/// <item>
	/// <see cref="RenderObject.Style"/>
	/// </item>
	/// </list>
	/// </para>
	/// </summary>
	[C1ClassSerialization(true)]
	public class RenderSection : RenderArea
	{
		/// <summary>
		/// Flag bits stored through GetFlag/SetFlag; they must not collide with bits used by base
		/// classes.
		/// </summary>
		internal const int c_flgCanGrow = 0x10;
		internal const int c_flgCanShrink = 0x20;
		internal const SectionTypeEnum c_DefType = SectionTypeEnum.Undefined;
		[XmlAttribute("OnFormatScript")]
		string _onFormatScript;
		[XmlAttribute("OnPrintScript")]
		string _onPrintScript;
		[XmlAttribute("Type"), DefaultValue(SectionTypeEnum.Undefined)]
		SectionTypeEnum _type = c_DefType;
		Dictionary<RenderObject, DataHandlerPosition> _states;

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderSection"/> class.
		/// </summary>
		public RenderSection(): this(null) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderSection"/> class.
		/// </summary>
		/// <param name="document">Owner document. Should be null in public scenarios.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderSection(C1PrintDocument document): base(document) { }

		#region NativeSerialization
		/// <summary>
		/// Writes base properties first, then the section's own. Empty scripts are not written, so
		/// they read back as null, which the public getters report as an empty string.
		/// </summary>
		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize(writer);
			writer.WriteEnumProp(c_pidType, (int)_type, -1);
			writer.WriteStringPropIfNotEmpty(c_pidOnFormatScript, _onFormatScript);
			writer.WriteStringPropIfNotEmpty(c_pidOnPrintScript, _onPrintScript);
		}

		/// <summary>
		/// Property ids for this class start at 2001 so they stay apart from the ids read by
		/// base.NS_DeserializeProp.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 2001;
		const int c_pidType = 2001;
		const int c_pidOnFormatScript = 2002;
		const int c_pidOnPrintScript = 2003;

		///<exclude/>
		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			// Unknown ids fall through to the base class, so ids here must not be reused by an
			// ancestor.
			switch (reader.PropId)
			{
				case c_pidType:
					_type = (SectionTypeEnum)reader.ReadEnum();
					break;
				case c_pidOnFormatScript:
					_onFormatScript = reader.ReadString();
					break;
				case c_pidOnPrintScript:
					_onPrintScript = reader.ReadString();
					break;
				default:
					base.NS_DeserializeProp(reader);
					break;
			}
		}
		#endregion NativeSerialization

		/// <summary>
		/// True only when this section and every ancestor have no visible sibling before them.
		/// Collapsed siblings are skipped, so a section after only collapsed items still counts as
		/// first.
		/// </summary>
		bool IsFirstInTree()
		{
			// Check whether this object and each of its ancestors is the first visible item in its owner.
			for (RenderObject ro = this; ro.Parent != null; ro = ro.Parent)
			{
				int i = ro.IndexInOwner - 1;
				while (i >= 0 && ro.OwnerInt[i].Visibility == VisibilityEnum.Collapse) i--;
				if (i >= 0) return false;
			}
			return true;
		}

		protected override RenderObject CreateSame()
		{
			return new RenderSection(Document);
		}

		protected override SplitBehaviorEnum GetDefaultSplitHorzBehavior()
		{
			return SplitBehaviorEnum.Never;
		}

		protected internal override void OnChildAdd(RenderObject child)
		{
			base.OnChildAdd(child);

			// Only fields may be children; adding any other object throws after the base has
			// already handled the add.
			if (!(child is RenderField))
				throw new Exception(string.Format(Strings.RenderSection.Errors.InvalidChild, child.GetType().Name));
		}

		protected override int GetDefaultFlags()
		{
			// Sections grow by default, while shrinking stays off unless CanShrink is set.
			return base.GetDefaultFlags() | c_flgCanGrow;
		}

		protected override RenderObject CreateDataBindingCopy(OutlineNode parentOutline)
		{
			// The format script runs before the copy is made, so any changes it makes to this
			// section are carried into the copy.
			if (_onFormatScript != null && _onFormatScript.Length > 0)
				Document.ScriptEngine.Execute(_onFormatScript, /*target:*/ this);

			RenderObject ro = base.CreateDataBindingCopy(parentOutline);
			{
				if (Document.ScriptingOptions.Language == ScriptLanguageEnum.TalleRen)
				{
					// With TalleRen scripting, the first copy of an untyped or group header/footer
					// section that is first in the tree gets no LayoutChangeBefore, so it does not
					// start with a layout change such as a page break.
					if (Type == SectionTypeEnum.Undefined || 
						Type == SectionTypeEnum.GroupFooter1 || Type == SectionTypeEnum.GroupFooter2 || Type == SectionTypeEnum.GroupFooter3 || Type == SectionTypeEnum.GroupFooter4 ||
						Type == SectionTypeEnum.GroupHeader1 || Type == SectionTypeEnum.GroupHeader2 || Type == SectionTypeEnum.GroupHeader3 || Type == SectionTypeEnum.GroupHeader4)
					{
						if (Copies == null || Copies.Count <= 0)
						{
							if (IsFirstInTree())
								ro.LayoutChangeBefore = null;
						}
					}
				}
			}

			// Records the data position for each copy, so the print script can later run against
			// the record that produced that copy. Add throws if the same copy is recorded twice.
			if (_onPrintScript != null && _onPrintScript.Length > 0 && DataBindingDefined)
			{
				var status = DataBinding.DataHandler.GetPosition();
				if (_states == null) _states = new Dictionary<RenderObject, DataHandlerPosition>();
				_states.Add(ro, status);
			}
			return ro;
		}

		protected override void InternalClearTemporaryInfo()
		{
			// Positions are only kept per formatting pass; the copies they key on are temporary.
			_states = null;
			base.InternalClearTemporaryInfo();
		}

		internal override C1Page IScriptContext_Page() { return Document.CurrentPage; }

		internal override RenderFragment InternalBuildFragment()
		{
			var rf = new RenderSectionFragment(this);
			BuildMainFragmentProcessChildren(rf);

			return rf;
		}
		/// <summary>
		/// Called on a copy. The scripts and saved positions live on the original section, so they
		/// are read from Original. The data handler is restored before the print script runs so
		/// that script sees the copy's record.
		/// </summary>
		internal void FragmentResolvingFinished(RenderFragment rf)
		{
			RenderSection originalSection = Original as RenderSection;
			if (originalSection != null && originalSection._onPrintScript != null && originalSection._onPrintScript.Length > 0)
			{
				DataHandlerPosition pos;
				if (originalSection._states != null && originalSection.DataBindingDefined && originalSection._states.TryGetValue(this, out pos))
					originalSection.DataBinding.DataHandler.SetPosition(pos);
				Document.ScriptEngine.Execute(originalSection._onPrintScript,/*target:*/ rf);
			}
		}
		/// <summary>
		/// With TalleRen scripting, the original section always makes copies, so the format and
		/// print scripts run for each copy.
		/// </summary>
		internal override bool ForceCopyCreation { get { return Document.ScriptingOptions.Language == ScriptLanguageEnum.TalleRen && Original == null; } }
		#region Public Properties
		/// <summary>
		/// Gets or sets a value indicating whether this section can grow in height when its contents exceeds the section's boundaries.
		/// </summary>
		public bool CanGrow { get { return GetFlag(c_flgCanGrow); } set { SetFlag(c_flgCanGrow, value); } }

		/// <summary>
		/// Gets or sets a value indicating whether this section can shrink in height when its contents is less than the section's boundaries.
		/// </summary>
		public bool CanShrink { get { return GetFlag(c_flgCanShrink); } set { SetFlag(c_flgCanShrink, value); } }

		/// <summary>
		/// Gets or sets a script, that will be called during fragment creation.
		/// </summary>
		public string OnFormatScript
		{
			get { return _onFormatScript != null ? _onFormatScript : string.Empty; }
			set { _onFormatScript = value; }
		}

		/// <summary>
		/// Gets or sets a script that will be called during document formatting.
		/// </summary>
		public string OnPrintScript
		{
			get { return _onPrintScript != null ? _onPrintScript : string.Empty; }
			set { _onPrintScript = value; }
		}
		#endregion Public Properties

		#region Internal Properties
		/// <summary>
		/// The type is kept through AssignFrom even when data binding is not assigned, but the
		/// scripts are copied only with data binding.
		/// </summary>
		internal SectionTypeEnum Type { get { return _type; } set { _type = value; } }
		#endregion Internal Properties

		/// <exclude/>
		public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
		{
			base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);
			var s = source as RenderSection;
			if (s != null)
			{
				_type = s._type;
				if (assignDataBinding)
				{
					_onFormatScript = s._onFormatScript;
					_onPrintScript = s._onPrintScript;
				}
			}
		}
	}
}
