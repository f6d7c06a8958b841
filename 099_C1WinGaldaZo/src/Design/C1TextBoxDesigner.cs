/*
 * Designer for C1TextBox, also used as the base of the combo box designer. It shows Text as
 * read-only in the grid unless TextDetached is set, and it reruns initialization whenever
 * TextDetached changes. It limits single-line AutoSize boxes to horizontal resizing, sets the
 * drop-down gap of new controls to zero, and adds a baseline snap line that allows for margins and
 * border.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;

namespace C1.Win.GaldaZo.Design
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType()]
	public class C1TextBoxDesigner : GenericControlDesigner
	{
		public override void Initialize(IComponent c)
		{
			base.Initialize(c);
			IComponentChangeService ccs = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			if (ccs != null)
			{
				// If the host offers no change service, nothing is subscribed, and changing
				// TextDetached then does not rerun initialization.
				ccs.ComponentChanged += new ComponentChangedEventHandler(ccs_ComponentChanged);
			}
		}

		void ccs_ComponentChanged(object sender, ComponentChangedEventArgs e)
		{
			Component component = null;
			try
			{
				// If the cast fails, component stays null, and the check below can then never
				// match.
				component = (Component)this.Component;
			}
			catch { }
			if (e.Component == component && e.Member != null && e.Member.Name == "TextDetached")
			{
				// Only a change to this component's TextDetached member reruns initialization;
				// every other change is ignored.
				InitializeExistingComponent(null);
			}
		}

		public override SelectionRules SelectionRules
		{
			get
			{
				C1TextBox textBox = Control as C1TextBox;
				// Multiline boxes, boxes without AutoSize and controls that are not a C1TextBox
				// keep the base rules.
				if (textBox != null && !textBox.Multiline && textBox.AutoSize)
				{
					// Allow horizontal sizing for textbox in singleline mode
					return base.SelectionRules & ~(SelectionRules.TopSizeable | SelectionRules.BottomSizeable);
				}
				else
				{
					return base.SelectionRules;
				}
			}
		}

		/// <summary>
		/// Initializes newly added C1TextBox - disables DropDown area.
		/// </summary>
		public override void InitializeNewComponent(IDictionary defaultValues)
		{
			base.InitializeNewComponent(defaultValues);
			
			// Disable DropDown area for the new TextBox object.
			C1DropDownControl dropArea = Control as C1DropDownControl;
			if (dropArea != null)
			{
				dropArea.GapHeight = 0;
			}
		}

		#region ** hiding the Text property at design time

		protected override void PostFilterProperties(IDictionary properties)
		{
			// hide the Text property at design time when TextDetached == false
			C1TextBox tb = Control as C1TextBox;
			// Skipped while the control reports Initialization; the descriptor is replaced only if
			// it is not already read-only, so filtering again does not wrap it a second time.
			if (tb != null && !tb.Initialization && !tb.TextDetached)
			{
				PropertyDescriptor tp = properties["Text"] as PropertyDescriptor;
				if (tp != null && !tp.Attributes.Contains(ReadOnlyAttribute.Yes))
				{
					tp = TypeDescriptor.CreateProperty(typeof(C1TextBox), tp, ReadOnlyAttribute.Yes);
					properties["Text"] = tp;
				}
			}
			base.PostFilterProperties(properties);
		}

		#endregion

		// textbox takes into account border style while setting baseline snapline
		public override IList SnapLines
		{
			get
			{

				#region C1SButton
				// Get SnapLines for C1SButton instead of C1TextBoxBase inherited
				C1TextBox textbox = Control as C1TextBox;
				if (null == textbox)
				{
					return base.SnapLines;
				}
				#endregion


				ArrayList lines = base.SnapLines as ArrayList;
				// TopLeft makes GetTextBaseline add Margins.Top: for example an ascent of 12 gives
				// 13, a top margin of 2 gives 15, and a FixedSingle border adds 2 for 17.
				int baseline = GetTextBaseline(textbox, ContentAlignment.TopLeft, textbox.Margins.Top, textbox.Margins.Bottom);

				BorderStyle borderStyle = textbox.BorderStyle;
				if (borderStyle == BorderStyle.FixedSingle)
				{
					baseline += 2;
				}
				else if (borderStyle == BorderStyle.Fixed3D)
				{
					baseline += 3;
				}

				lines.Add(new SnapLine(SnapLineType.Baseline, baseline, SnapLinePriority.Medium));

				return lines;
			}
		}
	}
}
