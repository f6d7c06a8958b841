/*
 * Shows a value with text running in a given direction, on one line with character trimming, and
 * passes clicks on it to its parent. The constructor changes the style it receives, including its
 * Hot and Disabled sub-styles when present, so every element sharing that style shows the same
 * settings.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing.Text;

using C1.Win.MisaVia;
using C1.Framework;
using C1.Util;


namespace C1.Win.MisaVia.UI
{	
	internal class VerticalValueElement : ValueElement
	{
		public VerticalValueElement(Style s, object value, TextDirection direction)
			: base(s, value)
		{
			s.WordWrap = false;
			s.Trimming = StringTrimming.Character;
			s.TextDirection = direction;
			if (s.Hot != null)
			{
				s.Hot.TextDirection = direction;
				s.Hot.WordWrap = false;
				s.Hot.Trimming = StringTrimming.Character;
			}
			if (s.Disabled != null)
			{
				s.Disabled.TextDirection = direction;
				s.Disabled.WordWrap = false;
				s.Disabled.Trimming = StringTrimming.Character;
			}
		}

		// pass clicks through
		public override void OnClick(EventArgs e)
		{
			// With no parent, the click is dropped.
			if (Parent != null)
				Parent.OnClick(e);
		}
	}
}
