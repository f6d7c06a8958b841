/*
 * Groups the layout and alignment enums used across the drawel model, such as stacking and text
 * alignment.
 */
using System.ComponentModel;

namespace C1.C1PrintDocument.DocEngine.Src
{
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class Names
	{
		/// <summary>
		/// Member names here and in StackStrategy are the text that Stacking parses with Enum.Parse
		/// and writes back with ToString, so renaming a member changes the accepted string format.
		/// </summary>
		public enum StackDirection
		{
			none = 0,
			ttb,
			btt,
			ltr,
			rtl
		}

		public enum StackStrategy
		{
			none = 0,
			block,
			inline
		}

		public enum RefDim
		{
			none = 0,
			left,
			top,
			right,
			bottom,
			width,
			height
		}

		public enum RefSource
		{
			none = 0,
			parent,
			prev,
			next,
			self,
			name,
			id,
			up,
			page,
			refParent,
			refOther,
			// the element's inner box: PageLayout.ComputeReferenceValue takes its side widths off
			Border,
			Borders,
			Whole,
			Padding
		}

		public enum PageBreak
		{
			none	= 0,
			normal	= 1,
			extended= 2
		}

		public enum VertTextAlignment
		{
			top = 0,
			center,
			bottom,
			justify
		}

		public enum HorzTextAlignment
		{
			left = 0,
			center,
			right,
			justify
		}

		public enum ImageAlignment
		{
			left = 0,
			top,
			center,
			right,
			bottom,
			stretch
		}
	}
}
