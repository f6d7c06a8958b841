using System;
using System.Xml.Serialization;
using System.ComponentModel;
using SmartAssembly.Attributes;
using C1.FenleVelClient.Serialization;

namespace C1.FenleVelClient
{
  [C1ClassSerialization(true)]
  [DoNotObfuscateType]
  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
  internal abstract class TagBase : NamedCollectionItem
  {
    #region Abstract
    /// <summary>
    /// Tag value; system tags return null and refuse assignment.
    /// </summary>
    public abstract object Value { get; set; }
    #endregion

    /// <summary>
    /// Constructor
    /// </summary>
    internal TagBase()
    {
    }

    [Browsable(false)]
    public C1PrintDocument Document
    {
      // Null when the tag is not in a collection or the collection's owner is not a print
      // document.
      get { return Owner != null ? Owner.Owner as C1PrintDocument : null; }
    }
  }

  /// <summary>
  /// System (predefined, not serializable) tag base clas.
  /// </summary>
  [DoNotObfuscateType]
  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
  internal abstract class TagSys : TagBase
  {
    #region Abstract members
    /// <summary>
    /// Must return a constant: it is called from the base constructor, before the derived
    /// constructor runs, so it cannot depend on derived instance fields.
    /// </summary>
    protected abstract string GetName();
    #endregion

    /// <summary>
    /// Constructor
    /// </summary>
    internal TagSys()
      : base()
    {
      // The name is set through the internal setter because the overridden SetName always throws
      // for system tags.
      SetNameInt(GetName());
    }

    /// <summary>
    /// Always throws exception, because system tag name cannot be changed
    /// </summary>
    protected override void SetName(string newName)
    {
      throw new Exception(string.Format("Name of system tag [{0}] cannot be changed.", GetName()));
    }

    /// <summary>
    /// Left empty on purpose: system tags have no name or value that could be copied.
    /// </summary>
    public override void AssignFrom(NamedCollectionItem source)
    {
    }

    /// <summary>
    /// Always returns null; setting the value throws an exception.
    /// </summary>
    public override object Value
    {
      get { return null; }
      set { throw new Exception(string.Format("Value of system tag [{0}] cannot be changed.", GetName())); }
    }
  }

  /// <summary>
  /// Base class for system page related tags: PageNo, PageCount, PageX, PageXCount,
  /// PageY, PageYCount.
  /// </summary>
  [DoNotObfuscateType]
  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
  internal abstract class TagPage : TagSys
  {
    /// <summary>
    /// Constructor
    /// </summary>
    internal TagPage()
      : base()
    {
    }
  }

  /// <summary>
  /// Class represents "PageNo" tag.
  /// </summary>
  [DoNotObfuscateType]
  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
  internal class TagPageNo : TagPage
  {
    /// <summary>
    /// Constructor
    /// </summary>
    internal TagPageNo()
      : base()
    {
    }

    protected override string GetName()
    {
      // These name strings identify the tags, so renaming one changes which name the document
      // looks up.
      return "PageNo";
    }
  }

  /// <summary>
  /// Class represents "PageCount" tag.
  /// </summary>
  [DoNotObfuscateType]
  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
  internal class TagPageCount : TagPage
  {
    /// <summary>
    /// Constructor
    /// </summary>
    internal TagPageCount()
      : base()
    {
    }

    protected override string GetName()
    {
      return "PageCount";
    }
  }

  /// <summary>
  /// Class represents "PageX" tag.
  /// </summary>
  [DoNotObfuscateType]
  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
  internal class TagPageX : TagPage
  {
    /// <summary>
    /// Constructor
    /// </summary>
    internal TagPageX()
      : base()
    {
    }

    protected override string GetName()
    {
      return "PageX";
    }
  }

  /// <summary>
  /// Class represents "PageXCount" tag.
  /// </summary>
  [DoNotObfuscateType]
  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
  internal class TagPageXCount : TagPage
  {
    /// <summary>
    /// Constructor
    /// </summary>
    internal TagPageXCount()
      : base()
    {
    }

    protected override string GetName()
    {
      return "PageXCount";
    }
  }

  /// <summary>
  /// Class represents "PageY" tag.
  /// </summary>
  [DoNotObfuscateType]
  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
  internal class TagPageY : TagPage
  {
    /// <summary>
    /// Constructor
    /// </summary>
    internal TagPageY()
      : base()
    {
    }

    protected override string GetName()
    {
      return "PageY";
    }
  }

  /// <summary>
  /// Class represents "PageYCount" tag.
  /// </summary>
  [DoNotObfuscateType]
  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
  internal class TagPageYCount : TagPage
  {
    /// <summary>
    /// Constructor
    /// </summary>
    internal TagPageYCount()
      : base()
    {
    }

    protected override string GetName()
    {
      return "PageYCount";
    }
  }

  /// <summary>
  /// Class represents "HyperlinkPageNo" tag.
  /// </summary>
  [DoNotObfuscateType]
  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
  internal class TagHyperlinkPageNo : TagSys
  {
    /// <summary>
    /// Constructor
    /// </summary>
    internal TagHyperlinkPageNo()
      : base()
    {
    }

    protected override string GetName()
    {
      return "HyperlinkPageNo";
    }
  }

  /// <summary>
  /// Base class for system tags with predefined values.
  /// </summary>
  [DoNotObfuscateType]
  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
  internal abstract class TagUsageInfo : TagSys
  {
    /// <summary>
    /// Constructor
    /// </summary>
    internal TagUsageInfo()
      : base()
    {
    }
  }

  /// <summary>
  /// Class represents "GeneratedDateTime" tag.
  /// </summary>
  [DoNotObfuscateType]
  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
  internal class TagGeneratedDateTime : TagUsageInfo
  {
    /// <summary>
    /// Constructor
    /// </summary>
    internal TagGeneratedDateTime()
      : base()
    {
    }

    /// <summary>
    /// Returns "GeneratedDateTime"
    /// </summary>
    protected override string GetName()
    {
      return "GeneratedDateTime";
    }
  }

  /// <summary>
  /// Class represents "PrintedDateTime" tag.
  /// </summary>
  [DoNotObfuscateType]
  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
  internal class TagPrintedDateTime : TagUsageInfo
  {
    /// <summary>
    /// Constructor
    /// </summary>
    internal TagPrintedDateTime()
      : base()
    {
    }

    /// <summary>
    /// Returns "PrintedDateTime".
    /// </summary>
    protected override string GetName()
    {
      return "PrintedDateTime";
    }
  }

  /// <summary>
  /// Class represents "LastFileName"  tag.
  /// </summary>
  [DoNotObfuscateType]
  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
  internal class TagLastFileName : TagUsageInfo
  {
    /// <summary>
    /// Constructor
    /// </summary>
    internal TagLastFileName()
      : base()
    {
    }

    /// <summary>
    /// Returns "LastFileName"
    /// </summary>
    protected override string GetName()
    {
      return "LastFileName";
    }
  }

  /// <summary>
  /// Class represents "LastPrinterName" tag.
  /// </summary>
  [DoNotObfuscateType]
  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
  internal class TagLastPrinterName : TagUsageInfo
  {
    /// <summary>
    /// Constructor
    /// </summary>
    internal TagLastPrinterName()
      : base()
    {
    }

    /// <summary>
    /// Returns "LastPrinterName"
    /// </summary>
    protected override string GetName()
    {
      return "LastPrinterName";
    }
  }
}
