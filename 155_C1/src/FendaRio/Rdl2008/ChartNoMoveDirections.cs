using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;
using C1.FenleVel.Serialization;
using C1.FendaRio.Rdl2008.Scripting;
using SmartAssembly.Attributes;

namespace C1.FendaRio.Rdl2008
{
  /// <summary>
  /// This class represents the
  /// Rdl2008.Chart/NoMoveDirections element.
  /// </summary>
  [C1ClassSerialization(true)]
  public class ChartNoMoveDirections : IScriptHostOwner
  {
    #region default values
    /// <summary>
    /// All eight directions default to False, so a new instance writes no child elements.
    /// ShouldSerialize stays false until some direction changes.
    /// </summary>
    private static readonly RdlBool c_DefUp = RdlBool.False;
    private static readonly RdlBool c_DefLeft = RdlBool.False;
    private static readonly RdlBool c_DefRight = RdlBool.False;
    private static readonly RdlBool c_DefDown = RdlBool.False;
    private static readonly RdlBool c_DefUpLeft = RdlBool.False;
    private static readonly RdlBool c_DefUpRight = RdlBool.False;
    private static readonly RdlBool c_DefDownLeft = RdlBool.False;
    private static readonly RdlBool c_DefDownRight = RdlBool.False;
    #endregion

    // Script
    ChartNoMoveDirectionsHostBase _host; // initialized by report script hosts

    /// <summary>
    /// Each field starts as its shared default instance. The ShouldSerialize methods compare
    /// against that instance, so a direction is written only after a different value has been
    /// assigned.
    /// </summary>
    [XmlElement("Up")]
    RdlBool _up = c_DefUp;

    [XmlElement("Left")]
    RdlBool _left = c_DefLeft;

    [XmlElement("Right")]
    RdlBool _right = c_DefRight;

    [XmlElement("Down")]
    RdlBool _down = c_DefDown;

    [XmlElement("UpLeft")]
    RdlBool _upLeft = c_DefUpLeft;

    [XmlElement("UpRight")]
    RdlBool _upRight = c_DefUpRight;

    [XmlElement("DownLeft")]
    RdlBool _downLeft = c_DefDownLeft;

    [XmlElement("DownRight")]
    RdlBool _downRight = c_DefDownRight;

    /// <summary>
    /// Creates an instance of ChartNoMoveDirections.
    /// </summary>
    public ChartNoMoveDirections()
    {
    }

    /// <summary>
    /// Each method is looked up by name against its element name. Renaming one makes that direction
    /// always written.
    /// </summary>
    [Obfuscation(Exclude = true), DoNotObfuscate]
    private bool ShouldSerializeUp() { return _up != c_DefUp; }
    [Obfuscation(Exclude = true), DoNotObfuscate]
    private bool ShouldSerializeLeft() { return _left != c_DefLeft; }
    [Obfuscation(Exclude = true), DoNotObfuscate]
    private bool ShouldSerializeRight() { return _right != c_DefRight; }
    [Obfuscation(Exclude = true), DoNotObfuscate]
    private bool ShouldSerializeDown() { return _down != c_DefDown; }
    [Obfuscation(Exclude = true), DoNotObfuscate]
    private bool ShouldSerializeUpLeft() { return _upLeft != c_DefUpLeft; }
    [Obfuscation(Exclude = true), DoNotObfuscate]
    private bool ShouldSerializeUpRight() { return _upRight != c_DefUpRight; }
    [Obfuscation(Exclude = true), DoNotObfuscate]
    private bool ShouldSerializeDownLeft() { return _downLeft != c_DefDownLeft; }
    [Obfuscation(Exclude = true), DoNotObfuscate]
    private bool ShouldSerializeDownRight() { return _downRight != c_DefDownRight; }

    /// <summary>
    /// The parent writes NoMoveDirections only when at least one of the eight directions differs
    /// from its default. A new direction field must be added both here and in AssignFrom.
    /// </summary>
    internal bool ShouldSerialize()
    {
      return ShouldSerializeUp() || ShouldSerializeLeft() ||
        ShouldSerializeRight() || ShouldSerializeDown() ||
        ShouldSerializeUpLeft() || ShouldSerializeUpRight() ||
        ShouldSerializeDownLeft() || ShouldSerializeDownRight();
    }

    /// <summary>
    /// Indices 0 to 7 name the eight direction expressions on the host, in the order Up, Left,
    /// Right, Down, UpLeft, UpRight, DownLeft, DownRight. Each getter must keep its own index, or
    /// it would read another direction's result.
    /// </summary>
    internal bool GetUp(IScriptContext context)
    {
      return RdlReportScriptEngine.GetBool(this, _up, context, _host, 0, c_DefUp);
    }

    internal bool GetLeft(IScriptContext context)
    {
      return RdlReportScriptEngine.GetBool(this, _left, context, _host, 1, c_DefLeft);
    }

    internal bool GetRight(IScriptContext context)
    {
      return RdlReportScriptEngine.GetBool(this, _right, context, _host, 2, c_DefRight);
    }

    internal bool GetDown(IScriptContext context)
    {
      return RdlReportScriptEngine.GetBool(this, _down, context, _host, 3, c_DefDown);
    }

    internal bool GetUpLeft(IScriptContext context)
    {
      return RdlReportScriptEngine.GetBool(this, _upLeft, context, _host, 4, c_DefUpLeft);
    }

    internal bool GetUpRight(IScriptContext context)
    {
      return RdlReportScriptEngine.GetBool(this, _upRight, context, _host, 5, c_DefUpRight);
    }

    internal bool GetDownLeft(IScriptContext context)
    {
      return RdlReportScriptEngine.GetBool(this, _downLeft, context, _host, 6, c_DefDownLeft);
    }

    internal bool GetDownRight(IScriptContext context)
    {
      // Index 7 is the last slot. A ninth direction would take index 8 and need a matching
      // expression on the host.
      return RdlReportScriptEngine.GetBool(this, _downRight, context, _host, 7, c_DefDownRight);
    }

    /// <summary>
    /// Assigns all properties from source to this object.
    /// </summary>
    /// <remarks>
    /// This method does a deep copy of all the properties of this class and its 
    /// child objects, and does NOT copy the owner relationships between the source object and 
    /// its child objects to this object or its children.
    /// </remarks>
    /// <param name="source">
    /// Source object whose properties are assigned to this object.
    /// </param>
    public void AssignFrom(ChartNoMoveDirections source)
    {
      // Only RdlBool references are copied. No child objects exist to fill in place.
      _up = source._up;
      _left = source._left;
      _right = source._right;
      _down = source._down;
      _upLeft = source._upLeft;
      _upRight = source._upRight;
      _downLeft = source._downLeft;
      _downRight = source._downRight;
    }

    //------------------------------------------------------------
    #region ** public properties

    /// <summary>
    /// Gets or sets the value by the
    /// Rdl2008.Chart/NoMoveDirections/Up element.
    /// </summary>
    public RdlBool Up
    {
      get { return _up; }
      // Null maps back to the False default, so assigning null removes the Up element on save. The
      // other direction setters follow the same rule.
      set { _up = value == null ? c_DefUp : value; }
    }

    /// <summary>
    /// Gets or sets the value by the
    /// Rdl2008.Chart/NoMoveDirections/Left element.
    /// </summary>
    public RdlBool Left
    {
      get { return _left; }
      set { _left = value == null ? c_DefLeft : value; }
    }

    /// <summary>
    /// Gets or sets the value by the
    /// Rdl2008.Chart/NoMoveDirections/Right element.
    /// </summary>
    public RdlBool Right
    {
      get { return _right; }
      set { _right = value == null ? c_DefRight : value; }
    }

    /// <summary>
    /// Gets or sets the value by the
    /// Rdl2008.Chart/NoMoveDirections/Down element.
    /// </summary>
    public RdlBool Down
    {
      get { return _down; }
      set { _down = value == null ? c_DefDown : value; }
    }

    /// <summary>
    /// Gets or sets the value by the
    /// Rdl2008.Chart/NoMoveDirections/UpLeft element.
    /// </summary>
    public RdlBool UpLeft
    {
      get { return _upLeft; }
      set { _upLeft = value == null ? c_DefUpLeft : value; }
    }

    /// <summary>
    /// Gets or sets the value by the
    /// Rdl2008.Chart/NoMoveDirections/UpRight element.
    /// </summary>
    public RdlBool UpRight
    {
      get { return _upRight; }
      set { _upRight = value == null ? c_DefUpRight : value; }
    }

    /// <summary>
    /// Gets or sets the value by the
    /// Rdl2008.Chart/NoMoveDirections/DownLeft element.
    /// </summary>
    public RdlBool DownLeft
    {
      get { return _downLeft; }
      set { _downLeft = value == null ? c_DefDownLeft : value; }
    }

    /// <summary>
    /// Gets or sets the value by the
    /// Rdl2008.Chart/NoMoveDirections/DownRight element.
    /// </summary>
    public RdlBool DownRight
    {
      get { return _downRight; }
      set { _downRight = value == null ? c_DefDownRight : value; }
    }
    #endregion

    //------------------------------------------------------------
    #region ** IScriptHostOwner
    Type IScriptHostOwner.HostType { get { return typeof(ChartNoMoveDirectionsHostBase); } }

    void IScriptHostOwner.SetHost(ExpressionHostBase host)
    {
      // This class has no child owners, so only its own host is set here.
      _host = (ChartNoMoveDirectionsHostBase)host;
    }

    /// <summary>
    /// Returns null instead of an empty list, so whatever walks the children must treat null as
    /// having no children.
    /// </summary>
    IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren() { return null; }
    #endregion
  }
}
