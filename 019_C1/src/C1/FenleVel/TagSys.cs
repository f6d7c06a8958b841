using C1.FenleVel.Localization;
using C1.FenleVel.Scripting;
using System;
using System.ComponentModel;

namespace C1.FenleVel
{
	/// <summary>
	/// Base class for system tags
	/// </summary>
	public abstract class TagSys : TagBase
	{
		/// <summary>
		/// Get the name of the tag.
		/// </summary>
		/// <returns></returns>
		protected abstract string GetName();

		internal TagSys()
		{
			// This calls the overridden GetName from the base constructor, before the derived
			// constructor body runs, so GetName must return a constant and must not read derived
			// fields.
			SetNameInt(GetName());
		}

		/// <summary>
		/// Sets the name of the tag
		/// </summary>
		/// <param name="newName">New name of the tag</param>
		/// <exception cref="Exception">Always, since name of system tag can't be changed.</exception>
		protected override void SetName(string newName)
		{
			// A system tag's name is fixed by GetName, so any rename through SetName fails, and
			// the exception message includes that name.
			throw new Exception(string.Format(Strings.TagSys.Errors.NameCantBeChanged, GetName()));
		}

		/// <summary>
		/// AssignFrom method is not supported for this tag.
		/// </summary>
		/// <param name="source"></param>
		public override void AssignFrom(NamedCollectionItem source)
		{
		}

		/// <summary>
		/// Value of the field of <see cref="Document"/> represented by this object <br/>
		/// This value is static, so to append it dynamically it's better to use <see cref="TextField"/>,
		/// which is binding it to this value and changes automatically.
		/// </summary>
		/// <exception cref="DependsOnUsageInfoException">Thrown when tag has dependencies on UsageInfo fields</exception>
		/// <exception cref="DependsOnDataBindingException">Thrown when tag has dependencies on document's objects datasource fields</exception>
		/// <exception cref="DependsOnPageException">Thrown when tag has dependencies on "HasPages" property of the page</exception>
		public override object Value
		{
			get
			{
				// A tag not attached to a document yields null instead of throwing.
				C1PrintDocument document = Document;
				if (document == null)
				{
					return null;
				}
				object resStr;
				DependenciesEnum depInfo;
				// The value is resolved against the document's own script context, which has no
				// specific page or hyperlink, so tags that need those fail here and report why.
				if (GetValue(document, out resStr, out depInfo))
				{
					return resStr;
				}
				else if ((depInfo & DependenciesEnum.DependsOnUsageInfo) != 0)
				{
					throw new DependsOnUsageInfoException();
				}
				else if ((depInfo & DependenciesEnum.DependsOnDataBinding) != 0)
				{
					throw new DependsOnDataBindingException();
				}
				else if ((depInfo & DependenciesEnum.DependsOnPage) != 0)
				{
					throw new DependsOnPageException();
				}
				else
				{
					// The lookup failed without any dependency flag, so null is returned instead
					// of throwing.
					return null;
				}
			}
			set
			{
				// System tag values are computed, so assigning one always throws.
				throw new Exception(string.Format(Strings.TagSys.Errors.ValueCantBeChanged, GetName()));
			}
		}
	}

	/// <summary>
	/// Represents a System tag &quot;PageNo&quot;
	/// </summary>
	public class TagPageNo : TagPage
	{
		internal TagPageNo()
		{
		}

		/// <summary>
		/// <see cref="TagBase.GetName()"/>
		/// </summary>
		protected override string GetName()
		{
			return "PageNo";
		}

		/// <summary>
		/// <see cref="TagPage.GetPageValue"/>
		/// </summary>
		[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected override object GetPageValue(C1Page page)
		{
			return page.PageNo;
		}
	}

	/// <summary>
	/// Represents a System tag &quot;PageCount&quot;
	/// </summary>
	public class TagPageCount : TagPage
	{
		internal TagPageCount()
		{
		}

		/// <summary>
		/// <see cref="TagBase.GetName()"/>
		/// </summary>
		protected override string GetName()
		{
			return "PageCount";
		}

		/// <summary>
		/// <see cref="TagPage.GetPageValue"/>
		/// </summary>
		[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected override object GetPageValue(C1Page page)
		{
			return page.PageCount;
		}
	}

	/// <summary>
	/// Represents a System tag &quot;PageX&quot;
	/// </summary>
	public class TagPageX : TagPage
	{
		internal TagPageX()
		{
		}

		/// <summary>
		/// <see cref="TagBase.GetName()"/>
		/// </summary>
		protected override string GetName()
		{
			return "PageX";
		}

		/// <summary>
		/// <see cref="TagPage.GetPageValue"/>
		/// </summary>
		[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected override object GetPageValue(C1Page page)
		{
			// X is zero-based, so 1 is added for display; the first column shows as 1.
			return page.X + 1;
		}
	}

	/// <summary>
	/// Represents a System tag &quot;PageXCount&quot;
	/// </summary>
	public class TagPageXCount : TagPage
	{
		internal TagPageXCount()
		{
		}

		/// <summary>
		/// <see cref="TagBase.GetName()"/>
		/// </summary>
		protected override string GetName()
		{
			return "PageXCount";
		}

		/// <summary>
		/// <see cref="TagPage.GetPageValue"/>
		/// </summary>
		[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected override object GetPageValue(C1Page page)
		{
			// With MaxPageX equal to 2, the count is 3, because indices 0, 1 and 2 exist.
			return page.Owner.MaxPageX + 1;
		}
	}

	/// <summary>
	/// Represents a System tag &quot;PageY&quot;
	/// </summary>
	public class TagPageY : TagPage
	{
		internal TagPageY()
		{
		}

		/// <summary>
		/// <see cref="TagBase.GetName()"/>
		/// </summary>
		protected override string GetName()
		{
			return "PageY";
		}

		/// <summary>
		/// <see cref="TagPage.GetPageValue"/>
		/// </summary>
		[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected override object GetPageValue(C1Page page)
		{
			// Y is zero-based, so 1 is added for display; the first row shows as 1.
			return page.Y + 1;
		}
	}

	/// <summary>
	/// Represents a System tag &quot;PageYCount&quot;
	/// </summary>
	public class TagPageYCount : TagPage
	{
		internal TagPageYCount()
		{
		}

		/// <summary>
		/// <see cref="TagBase.GetName()"/>
		/// </summary>
		protected override string GetName()
		{
			return "PageYCount";
		}

		/// <summary>
		/// <see cref="TagPage.GetPageValue"/>
		/// </summary>
		[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected override object GetPageValue(C1Page page)
		{
			// With MaxPageY equal to 4, the count is 5, because indices 0 to 4 exist.
			return page.Owner.MaxPageY + 1;
		}
	}

	/// <summary>
	/// Represents a System tag for target page number corresponding to hyperlink
	/// </summary>
	public class TagHyperlinkPageNo : TagSys
	{
		internal TagHyperlinkPageNo()
		{
		}

		/// <summary>
		/// Returns &quot;HyperlinkPageNo&quot; as the tag name
		/// </summary>
		/// <returns></returns>
		protected override string GetName()
		{
			return "HyperlinkPageNo";
		}

		internal override bool GetValue(IScriptContext context, out object result, out DependenciesEnum dependenies)
		{
			C1Hyperlink link = context.Hyperlink;
			C1LinkTarget target = context.LinkTarget;
			// Outside a hyperlink, or when the link has no target, the result is null with no
			// dependency flag, so reading Value returns null instead of throwing.
			if (link == null || target == null)
			{
				result = null;
				dependenies = DependenciesEnum.None;
				return false;
			}
			else
			{
				int num = target.GetPageNo(context.Page, context.Document);
				// A page number of zero or less means the target's page is not known yet, so the
				// value is reported as page-dependent, and it can resolve once a page exists.
				if (num <= 0)
				{
					result = null;
					dependenies = DependenciesEnum.DependsOnPage;
					return false;
				}
				// The number is returned as a string, unlike the TagPage values, which return page
				// properties directly.
				result = num.ToString();
				dependenies = DependenciesEnum.None;
				return true;
			}
		}
	}

	/// <summary>
	/// Represents a System tag &quot;GeneratedDateTime&quot;
	/// </summary>
	public class TagGeneratedDateTime : TagUsageInfo
	{
		internal TagGeneratedDateTime()
		{
		}

		/// <summary>
		/// <see cref="TagBase.GetName()"/>
		/// </summary>
		protected override string GetName()
		{
			return "GeneratedDateTime";
		}

		/// <summary>
		/// <see cref="TagUsageInfo.GetSubstitutionValue"/>
		/// </summary>
		[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected override object GetSubstitutionValue(UsageInfo usageInfo)
		{
			// The substitution value is the current time, formatted with the current culture.
			return DateTime.Now.ToString();
		}

		/// <summary>
		/// <see cref="TagUsageInfo.GetUsageInfoValue"/>
		/// </summary>
		[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected override object GetUsageInfoValue(UsageInfo usageInfo)
		{
			return usageInfo.GeneratedDateTime;
		}
	}

	/// <summary>
	/// Represents a System tag &quot;PrintedDateTime&quot;
	/// </summary>
	public class TagPrintedDateTime : TagUsageInfo
	{
		internal TagPrintedDateTime()
		{
		}

		/// <summary>
		/// <see cref="TagBase.GetName()"/>
		/// </summary>
		protected override string GetName()
		{
			return "PrintedDateTime";
		}

		/// <summary>
		/// <see cref="TagUsageInfo.GetSubstitutionValue"/>
		/// </summary>
		[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected override object GetSubstitutionValue(UsageInfo usageInfo)
		{
			// The substitution value is the current time, formatted with the current culture.
			return DateTime.Now.ToString();
		}

		/// <summary>
		/// <see cref="TagUsageInfo.GetUsageInfoValue"/>
		/// </summary>
		[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected override object GetUsageInfoValue(UsageInfo usageInfo)
		{
			return usageInfo.PrintedDateTime;
		}
	}

	/// <summary>
	/// Represents a System tag &quot;LastFileName&quot;
	/// </summary>
	public class TagLastFileName : TagUsageInfo
	{
		internal TagLastFileName()
		{
		}

		/// <summary>
		/// <see cref="TagBase.GetName()"/>
		/// </summary>
		protected override string GetName()
		{
			return "LastFileName";
		}

		/// <summary>
		/// <see cref="TagUsageInfo.GetSubstitutionValue"/>
		/// </summary>
		[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected override object GetSubstitutionValue(UsageInfo usageInfo)
		{
			return usageInfo.LastFileName;
		}

		/// <summary>
		/// <see cref="TagUsageInfo.GetUsageInfoValue"/>
		/// </summary>
		[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected override object GetUsageInfoValue(UsageInfo usageInfo)
		{
			return usageInfo.LastFileName;
		}
	}

	/// <summary>
	/// Represents a System tag &quot;LastPrinterName&quot;
	/// </summary>
	public class TagLastPrinterName : TagUsageInfo
	{
		internal TagLastPrinterName()
		{
		}

		/// <summary>
		/// <see cref="TagBase.GetName()"/>
		/// </summary>
		protected override string GetName()
		{
			return "LastPrinterName";
		}

		/// <summary>
		/// <see cref="TagUsageInfo.GetSubstitutionValue"/>
		/// </summary>
		[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected override object GetSubstitutionValue(UsageInfo usageInfo)
		{
			return usageInfo.LastPrinterName;
		}

		/// <summary>
		/// <see cref="TagUsageInfo.GetUsageInfoValue"/>
		/// </summary>
		[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected override object GetUsageInfoValue(UsageInfo usageInfo)
		{
			return usageInfo.LastPrinterName;
		}
	}
}
