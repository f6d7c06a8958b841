/*
 * Defines the serialized report parameter, its typed collection and a modal dialog for entering
 * parameter values. DoEditParameters shows the dialog only when running interactively and when the
 * resolved parameters include editable ones. EditParameters builds a label and an editor for every
 * non-hidden parameter in the data runtime's order, lays them out and loads their values. OK
 * checks every editor before copying any value back, so one invalid entry keeps the dialog open
 * and nothing is written.
 */
using System;
using System.Drawing;
using System.Resources;
using C1.FenleVel;
using C1.FenleVel.Forms;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using C1.FenleVel.Localization;
using System.Xml.Serialization;

using C1.FendaRio.Rdl2008.Scripting;
using C1.FenleVel.Serialization;
using C1.Win.Localization;
using Strings = C1.FenleVel.Localization.Strings; // the engine's texts (C1.Win.Localization has Strings too)

namespace C1.FendaRio.Rdl2008
{
	/// <summary>
	/// DefaultValue and ValidValues are created in the constructor and serialized as content; they
	/// are never replaced, and AssignFrom fills them through their own AssignFrom.
	/// </summary>
	[C1ClassSerialization(true)]
	public class ReportParameter : NamedCollectionItem, IScriptHostOwner
	{
		[XmlElement("DataType")]
		private DataType _dataType;
		[XmlElement("Nullable")]
		private bool _nullable;
		[XmlElement("DefaultValue"), C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private DefaultValue _defaultValue;
		[XmlElement("AllowBlank")]
		private bool _allowBlank;
		[XmlElement("Prompt")]
		private RdlString _prompt;
		[XmlElement("Hidden")]
		private bool _hidden;
		[XmlElement("ValidValues"), C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private ValidValues _validValues;
		[XmlElement("MultiValue")]
		private bool _multiValue;
		[XmlElement("UsedInQuery")]
		private TriState _usedInQuery;

		/// <summary>
		/// Set through IScriptHostOwner.SetHost; GetPrompt passes it to the script engine.
		/// </summary>
		private ReportParameterHostBase _host; //Not an RDL property: for script evaluation only

		public ReportParameter()
		{
			_defaultValue = new DefaultValue();
			_validValues = new ValidValues();
		}

		/// <summary>
		/// Evaluates Prompt, which may hold an expression, through the script engine with this
		/// item's host, and hands defaultValue on to the engine.
		/// </summary>
		internal string GetPrompt(IScriptContext context, string defaultValue)
		{
			return RdlReportScriptEngine.GetString(this, _prompt, context, _host, 0, defaultValue);
		}

		public override void AssignFrom(NamedCollectionItem source)
		{
			// A source of any other type is ignored; Prompt is shared by reference while the two
			// sub-objects are copied into this item's own instances.
			ReportParameter item = source as ReportParameter;
			if (item != null)
			{
				_dataType = item._dataType;
				_nullable = item._nullable;
				_defaultValue.AssignFrom(item._defaultValue);
				_allowBlank = item._allowBlank;
				_prompt = item._prompt;
				_hidden = item._hidden;
				_validValues.AssignFrom(item._validValues);
				_multiValue = item._multiValue;
				_usedInQuery = item._usedInQuery;
			}
		}

		/// <summary>
		/// Valid only once the item sits in a ReportParameters collection that is owned by a
		/// report.
		/// </summary>
		public FendaRioReport Report
		{
			get
			{
				return Owner.Owner;
			}
		}
		public ReportParameters Owner
		{
			get
			{
				return (ReportParameters)base.Owner;
			}
		}
		
		public DataType DataType
		{
			get
			{
				return _dataType;
			}
			set
			{
				_dataType = value;
			}
		}
		public bool Nullable
		{
			get
			{
				return _nullable;
			}
			set
			{
				_nullable = value;
			}
		}
		public DefaultValue DefaultValue
		{
			get
			{
				return _defaultValue;
			}
		}
		public bool AllowBlank
		{
			get
			{
				return _allowBlank;
			}
			set
			{
				_allowBlank = value;
			}
		}
		public RdlString Prompt
		{
			get
			{
				return _prompt;
			}
			set
			{
				_prompt = value;
			}
		}
		public bool Hidden
		{
			get
			{
				return _hidden;
			}
			set
			{
				_hidden = value;
			}
		}
		public ValidValues ValidValues
		{
			get
			{
				return _validValues;
			}
		}
		public bool MultiValue
		{
			get
			{
				return _multiValue;
			}
			set
			{
				_multiValue = value;
			}
		}
		public TriState UsedInQuery
		{
			get
			{
				return _usedInQuery;
			}
			set
			{
				_usedInQuery = value;
			}
		}

		Type IScriptHostOwner.HostType
		{
			get
			{
				return typeof (ReportParameterHostBase);
			}
		}
		void IScriptHostOwner.SetHost(ExpressionHostBase host)
		{
			_host = (ReportParameterHostBase)host;
		}
		/// <summary>
		/// Valid values come first and default values after them; both kinds are script host owners
		/// themselves.
		/// </summary>
		IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
		{
			List<IScriptHostOwner> items = new List<IScriptHostOwner>();
			foreach (ParameterValue vv in _validValues.ParameterValues)
			{
				items.Add(vv);
			}
			foreach (Value v in _defaultValue.Values)
			{
				items.Add(v);
			}
			return items;
		}
	}

	[C1ClassSerialization(true)]
	public class ReportParameters : NamedCollection
	{
		public ReportParameters(ICollectionOwner owner)
			: base(owner)
		{
		}

		internal protected override Type GetItemType()
		{
			return typeof(ReportParameter);
		}

		public ReportParameter FindByName(string name)
		{
			return (ReportParameter)base.FindByName(name);
		}

		public FendaRioReport Owner
		{
			get
			{
				return (FendaRioReport)base.Owner;
			}
		}

		public ReportParameter this[int index]
		{
			get
			{
				return (ReportParameter)GetByIndex(index);
			}
			set
			{
				SetByIndex(index, value);
			}
		}
	}

	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType, Win.Localization.EndUserLocalizeOptions]
	internal class ReportParametersForm : BaseForm
	{
		/// <summary>
		/// Pairs a parameter with its editor and label; LabelToWide marks a prompt that wraps
		/// taller than its editor and so gets its own row.
		/// </summary>
		class ControlLink
		{
			public ReportParameterResolvedInfo ReportParameterRI;
			public bool LabelToWide;
			public ReportParameterControl Control;
			public Label Label;

			public ControlLink(ReportParameterResolvedInfo rpri, ReportParameterControl control)
			{
				ReportParameterRI = rpri;
				Control = control;
			}
			public ResolvedParameter ResolvedParameter
			{
				get
				{
					return ReportParameterRI.ResolvedParameter;
				}
			}
		}

		private const int c_MaxHeight = 450;
		/// <summary>
		/// Pixel margins used by BuildForm when placing labels and editors.
		/// </summary>
		private const int c_LeftOffset = 8;
		private const int c_RightOffset = 26;
		private const int c_TopOffset = 8;
		private const int c_BottomOffset = 8;
		private const int c_LabelHorzOffset = 4;
		private const int c_LabelVertOffset = 2;

		private FendaRioReport _report;
		private List<ControlLink> _controls = new List<ControlLink>();

		private IContainer components;
		private Panel pnlControls;
		private Button btnOk;
		private Button btnCancel;

		public ReportParametersForm()
		{
			InitializeComponent();
			StringsManager.LocalizeControl(typeof (Strings), this, typeof(ReportParametersForm));
		}

		/// <summary>
		/// Multi-value parameters get a check list when valid values are defined and a free
		/// multi-value editor otherwise; single values get a combo when valid values are defined,
		/// and otherwise an editor chosen by data type, with any other type throwing.
		/// </summary>
		private ReportParameterControl CreateReportParameterControl(ResolvedParameter rp)
		{
			if (rp.ParameterDef.MultiValue)
			{
				if (rp.ParameterDef.ValidValues.Defined)
				{
					return new CheckListReportParameterControl();
				}
				else
				{
					return new MultiValueReportParameterControl();
				}
			}
			else
			{
				if (rp.ParameterDef.ValidValues.Defined)
				{
					return new ComboReportParameterControl();
				}
				switch (rp.ParameterDef.DataType)
				{
					case DataType.String:
						return new TextReportParameterControl();

					case DataType.DateTime:
						return new DateTimeReportParameterControl();

					case DataType.Integer:
						return new IntegerReportParameterControl();

					case DataType.Float:
						return new FloatReportParameterControl();

					case DataType.Boolean:
						return new BooleanReportParameterControl();

					default:
						throw new ShouldNeverBeHereException();
				}
			}
		}

		/// <summary>
		/// First pass creates editors and measures prompts wrapped at a third of the panel width,
		/// collecting the widest prompt that fits beside its editor; second pass places the rows.
		/// For a 596-pixel panel, a 150×15 prompt beside a 20-pixel editor gives a 170-pixel label
		/// at x=8 and an editor at x=182 that is 388 wide.
		/// </summary>
		private void BuildForm()
		{
			int labelWidth = pnlControls.Width / 3;
			// int.MinValue is read only for side-by-side rows, and each of those has already
			// raised it.
			int maxLabelWidth = int.MinValue;

			// Create controls and measure
			using (Graphics gfx = pnlControls.CreateGraphics())
			{
				for (int i = 0; i < _report.DataRuntime.ReportParametersRI.Count; i++)
				{
					ReportParameterResolvedInfo rpri = _report.DataRuntime.ReportParametersRI[i];
					if (rpri.Parameter.Hidden) continue;
					ReportParameterControl rpc = CreateReportParameterControl(rpri.ResolvedParameter);

					ControlLink link = new ControlLink(rpri, rpc);
					_controls.Add(link);

					SizeF textSize = gfx.MeasureString(rpri.ResolvedParameter.UserPrompt, pnlControls.Font, labelWidth, StringFormat.GenericTypographic);
					if (textSize.Height > rpc.Height)
					{
						link.LabelToWide = true;
					}
					else
					{
						maxLabelWidth = Math.Max(maxLabelWidth, (int) textSize.Width);
					}
				}
			}

			int top = c_TopOffset;
			foreach (ControlLink link in _controls)
			{
				link.Label = new Label();
				link.Label.Text = link.ResolvedParameter.UserPrompt;
				link.Label.UseCompatibleTextRendering = true;
				link.Label.AutoSize = false;
				link.Label.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
				if (link.LabelToWide)
				{
					// A wide prompt spans the panel 20 pixels high, and its editor sits 2 pixels
					// below it.
					link.Label.SetBounds(c_LeftOffset,			top,						 pnlControls.Width - c_LeftOffset - c_RightOffset, 20);
					link.Control.SetBounds(c_LeftOffset,		link.Label.Bottom + c_LabelVertOffset,	 pnlControls.Width - c_LeftOffset - c_RightOffset, link.Control.Height);
				}
				else
				{
					link.Label.SetBounds(c_LeftOffset,			top,									maxLabelWidth + 20, link.Control.Height);
					link.Control.SetBounds(link.Label.Right + c_LabelHorzOffset, top,	 pnlControls.Width - c_RightOffset - (link.Label.Right + c_LabelHorzOffset), link.Control.Height);
				}

				link.Label.Parent = pnlControls;
				link.Control.Parent = pnlControls;
				
				// The next row starts at this editor's bottom, with no gap between rows.
				top = link.Control.Bottom;

				// Load the data
				link.Control.SetParameter(link.ReportParameterRI);
				// Values are loaded after the editor is parented and placed.
				link.Control.CopyValueToControl();
			}
		}

		/// <summary>
		/// Refreshes the editor of one parameter; hidden parameters have no editor, so nothing
		/// happens for them.
		/// </summary>
		internal void UpdateControl(ReportParameterResolvedInfo rpri)
		{
			foreach (ControlLink link in _controls)
			{
				if (link.ReportParameterRI == rpri)
				{
					link.Control.UpdateControl();
					break;
				}
			}
		}

		/// <summary>
		/// BuildForm appends to _controls and to the panel, so each form instance is meant for one
		/// call.
		/// </summary>
		public bool EditParameters(FendaRioReport report)
		{
			_report = report;
			BuildForm();
			return ShowDialog() == DialogResult.OK;
		}

		/// <summary>
		/// With no user interaction possible or nothing editable, returns true without a dialog,
		/// exactly as if OK was pressed.
		/// </summary>
		public static bool DoEditParameters(FendaRioReport report)
		{
			if (!C1PrintDocument.IsUserInteractive)
			{
				return true;
			}
			if (!report.ResolvedParameters.ContainsEditableParameters())
			{
				return true;
			}
			using (ReportParametersForm rpf = new ReportParametersForm())
			{
				return rpf.EditParameters(report);
			}
		}

		/// <summary>
		/// On the first invalid editor, shows its message, focuses it and returns with the dialog
		/// still open; values are copied only once every editor passes.
		/// </summary>
		private void btnOk_Click(object sender, EventArgs e)
		{
			foreach (ControlLink link in _controls)
			{
				string errorMessage = link.Control.CheckValue();
				if (errorMessage != null)
				{
					MessageBox.Show(errorMessage, Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
					ActiveControl = link.Control.GetUserControl();
					return;
				}
			}
			foreach (ControlLink link in _controls)
			{
				link.Control.CopyValueFromControl();
			}
			DialogResult = DialogResult.OK;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The panel scrolls when rows overflow; Cancel closes through its DialogResult, while OK
		/// has none, so only btnOk_Click can accept.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlControls = new Panel();
			this.btnOk = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			// 
			// pnlControls
			// 
			this.pnlControls.AutoScroll = true;
			this.pnlControls.Location = new Point(0, 12);
			this.pnlControls.Name = "pnlControls";
			this.pnlControls.Size = new Size(596, 324);
			this.pnlControls.TabIndex = 0;
			// 
			// btnOk
			// 
			this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnOk.Location = new Point(428, 342);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new Size(75, 23);
			this.btnOk.TabIndex = 1;
			this.btnOk.Text = "&OK";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(509, 342);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// ReportParametersForm
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(596, 373);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.pnlControls);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ReportParametersForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Report parameters";
			this.ResumeLayout(false);
		}
	}
}
