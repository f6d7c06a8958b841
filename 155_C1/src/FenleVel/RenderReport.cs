/*
 * Represents the root area of a report, which wraps data binding in two optional scripts.
 * ResolveDataBinding runs the starting script, then the base binding, then the finished script,
 * each executed by the document's script engine with this report as context; a null or empty
 * script is skipped. The report also stores a GrowShrinkMode and an ExposeScriptObjects flag. It
 * serializes its scripts and mode under ids from 2001, and keeps a scripting wrapper that
 * InternalClearTemporaryInfo discards.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using C1.FenleVel.Serialization;
using C1.FenleVel.NativeSerialization;
using System.Drawing.Imaging;
using C1.FenleVel.Scripting;
using C1.FenleVel.Scripting.TalleRenScript.Wrappers;

namespace C1.FenleVel
{
	#region RenderReport //=====================================================================

	/// <summary>
	/// Steuernde Root-RenderArea bzw. Root-RenderFragment
	/// </summary>
	public class RenderReport : RenderArea
	{
		#region private members

		// defaults
		internal const GrowShrinkModeEnum c_DefGrowShrinkMode = GrowShrinkModeEnum.TalleRen;

		// flags
		internal const int c_flgExposeScriptObjects = 0x10;

		/// <summary>
		/// Scripting wrapper for this report. It is not serialized and is reset to null by
		/// InternalClearTemporaryInfo.
		/// </summary>
		private C1.FenleVel.Scripting.TalleRenScript.Wrappers.TalleRen _wrapper;

		#endregion

		#region Serialize ///////////////////////////////////////////////////

		/// <summary>
		/// Null and empty both mean "no script". The public getter returns String.Empty for null,
		/// and ResolveDataBinding skips both.
		/// </summary>
		[XmlAttribute("DataProcessingStartingScript")]
		private string _dataProcessingStartingScript;

		[XmlAttribute("DataProcessingFinishedScript")]
		private string _dataProcessingFinishedScript;

		[XmlAttribute("GrowShrinkMode"),DefaultValue(GrowShrinkModeEnum.TalleRen)]
		private GrowShrinkModeEnum _growShrinkMode = c_DefGrowShrinkMode;

        #endregion

		#region Native serialization //----------------------------------------------------
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst					= 2001;

		/// <summary>
		/// The id range of this class starts at 2001, separate from its base class; unknown ids go
		/// to the base reader.
		/// </summary>
		private const int c_pidDataProcessingStartingScript	= 2001;
		private const int c_pidDataProcessingFinishedScript	= 2002;
		private const int c_pidGrowShrinkMode				= 2003;

		#endregion

		#region ctor() ///////////////////////////////////////////////////////
		public RenderReport() : this(null)
		{}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderReport(C1PrintDocument document) : base(document)
		{}
		#endregion

		#region Serialization //-----------------------------------------------------------

		/// <summary>
		/// Scripts are written only when non-empty, so a null or empty script is left out of the
		/// stream and stays null after reading. GrowShrinkMode is written with its default.
		/// </summary>
		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize (writer);

			writer.WriteStringPropIfNotEmpty(c_pidDataProcessingStartingScript, this._dataProcessingStartingScript);
			writer.WriteStringPropIfNotEmpty(c_pidDataProcessingFinishedScript, this._dataProcessingFinishedScript);
			writer.WriteEnumProp(c_pidGrowShrinkMode, (long)this._growShrinkMode, (long)c_DefGrowShrinkMode);
		}

		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId )
			{
				case c_pidDataProcessingStartingScript:
					this._dataProcessingStartingScript	= reader.ReadString();						
					break;

				case c_pidDataProcessingFinishedScript:
					this._dataProcessingFinishedScript	= reader.ReadString();						
					break;

				case c_pidGrowShrinkMode:
					this._growShrinkMode				= (GrowShrinkModeEnum)reader.ReadEnum();						
					break;

				default:														
					base.NS_DeserializeProp(reader);						
					break;
			}
		}

		#endregion

		#region Methods (public) //================================================

		#region --- CreateSame ----------------------------------------------------------
		/// <summary>
		/// Creates a new report in the same document; no settings are copied here.
		/// </summary>
		protected override RenderObject CreateSame()
		{
			return new RenderReport(this.Document);
		}
		#endregion

		#region --- Clear -----------------------------------------------------------------

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void InternalClearTemporaryInfo()
		{
			// Base temporary state is cleared first, and then the cached wrapper is dropped.
			base.InternalClearTemporaryInfo();

			this._wrapper = null;
		}
		#endregion

        #region --- Bindig ----------------------------------------------------------------

        /// <summary>
        /// Order: starting script, base data binding, finished script. The finished script runs
        /// after the copies are created, and the base result is returned unchanged.
        /// </summary>
        internal override RenderObject ResolveDataBinding(RenderObject copiesParent, OutlineNode parentOutline)
		{
			if (this._dataProcessingStartingScript != null && this._dataProcessingStartingScript.Length > 0)
			{
				Document.ScriptEngine.Execute(this._dataProcessingStartingScript, this);
			}
            RenderObject ret = base.ResolveDataBinding(copiesParent, parentOutline);
			if (this._dataProcessingFinishedScript != null && this._dataProcessingFinishedScript.Length > 0)
			{
				Document.ScriptEngine.Execute(this._dataProcessingFinishedScript, this);
			}
			return ret;
        }
		#endregion


		#endregion

		#region Internal & private methods //======================================

		#region --- GrowShrinkMode ------------------------------------------------------
		#region --- (properties) ----------------------------------------------------------

		public GrowShrinkModeEnum GrowShrinkMode
		{
			get {return this._growShrinkMode;}
			set {this._growShrinkMode = value;}
		}
		#endregion

		#endregion

		#region --- ExposeScriptObjects -------------------------------------------------

		/// <summary>
		/// Stored as bit 0x10 of the inherited flag word, not as a field.
		/// </summary>
		public bool ExposeScriptObjects
		{
			get {return GetFlag(RenderReport.c_flgExposeScriptObjects);}
			set {SetFlag(RenderReport.c_flgExposeScriptObjects, value);}
		}
		#endregion
	
		#region Scripts

		#region DataProcessingStartingScript

		/// <summary>
		/// Never returns null; an unset script is reported as String.Empty.
		/// </summary>
		public string DataProcessingStartingScript
		{
			get
			{
				if (this._dataProcessingStartingScript != null)
				{
					return _dataProcessingStartingScript;
				}
				return String.Empty;
			}
			set
			{
				this._dataProcessingStartingScript = value;
			}
		}

		#endregion

		#region DataProcessingFinishedScript

        public string DataProcessingFinishedScript
        {
            get
            {
                if (_dataProcessingFinishedScript != null)
                {
                    return _dataProcessingFinishedScript;
                }
                return String.Empty;
            }
            set
            {
                _dataProcessingFinishedScript = value;
            }
        }

        #endregion

        #region Wrapper

        internal C1.FenleVel.Scripting.TalleRenScript.Wrappers.TalleRen Wrapper
		{
			get {return _wrapper;}
			set {_wrapper = value;}
		}

		#endregion

		#endregion

		/// <summary>
		/// Report-specific settings are copied only when source is a RenderReport. GrowShrinkMode
		/// is always copied; the two scripts are copied only with assignDataBinding. The base
		/// assignment runs last for any source.
		/// </summary>
		public override void AssignFrom(
			RenderObject source,
			bool assignDataBinding,
			bool assignChildren,
			bool assignAnchors,
			bool assignHyperlink,
			bool assignName,
			bool assignStyle)
		{
			RenderReport r = source as RenderReport;
			if (r != null)
			{
				this._growShrinkMode = r._growShrinkMode;

				if (assignDataBinding)
				{
					_dataProcessingFinishedScript = r._dataProcessingFinishedScript;
					_dataProcessingStartingScript = r._dataProcessingStartingScript;
				}
			}
			
			base.AssignFrom (source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);
		}
		#endregion
	}
	#endregion



}
