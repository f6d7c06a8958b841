/*
 * Designer for C1Label that gives a new label its site name as text, stops AutoSize labels from
 * being resized by handle, and adds a baseline snap line that follows the text alignment and, for
 * AutoSize labels, the border style.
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
	internal class C1LabelDesigner : GenericControlDesigner
	{
		C1Label _label;

		public override void Initialize(IComponent c)
		{
			base.Initialize(c);
			// Rejects any component that is not a C1Label, so _label is set whenever Initialize
			// returns.
			if (!(c is C1Label))
			{
				throw new ArgumentException();
			}
			_label = (C1Label)c;
		}

		public override void InitializeNewComponent(IDictionary defaultValues)
		{
			base.InitializeNewComponent(defaultValues);
			if (_label != null)
			{
				// Runs only when the label is first dropped on the form, so existing labels keep
				// their text.
				_label.Text = _label.Name;
			}
		}

		public override SelectionRules SelectionRules
		{
			get
			{
				SelectionRules rules = base.SelectionRules;
				if (_label != null && _label.AutoSize)
				{
					// AutoSize labels can still be moved but lose all four resize edges.
					rules &= ~(SelectionRules.LeftSizeable | SelectionRules.TopSizeable | SelectionRules.RightSizeable | SelectionRules.BottomSizeable);
				}
				return rules;
			}
		}

		// label takes into account border style while setting baseline snapline
		public override IList SnapLines
		{
			get
			{
				ArrayList lines = base.SnapLines as ArrayList;
				ContentAlignment alignment = _label.TextAlign;
				int baseline = GetTextBaseline(Control, alignment, 0, 0);
				if (_label.AutoSize)
				{
					BorderStyle borderStyle = _label.BorderStyle;
					// Only AutoSize labels get the border correction.
					baseline += LabelBaselineOffset(alignment, borderStyle);
				}
				lines.Add(new SnapLine(SnapLineType.Baseline, baseline, SnapLinePriority.Medium));
				return lines;
			}
		}


		/// <summary>
		/// Returns the offset, in pixels, of the text baseline when AutoSize == true
		/// </summary>
		private int LabelBaselineOffset(ContentAlignment alignment, BorderStyle borderStyle)
		{
			// Top and middle alignments move the baseline down 1 for a FixedSingle or Fixed3D
			// border; bottom alignments move it up 1 with no border; every other combination adds
			// 0.
			if (((alignment & anyMiddleAlignment) != 0) || ((alignment & anyTopAlignment) != 0))
			{
				if (borderStyle == BorderStyle.None) return 0;
				if (borderStyle == BorderStyle.FixedSingle || borderStyle == BorderStyle.Fixed3D) return 1;
			}
			else
			{
				if (borderStyle == BorderStyle.None) return -1;
				if (borderStyle == BorderStyle.FixedSingle) return 0;
			}
			return 0;
		}
	}
}
