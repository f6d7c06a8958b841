namespace C1.Win.C1List
{
  internal class NumberFormatOptions
  {
    /// <summary>
    /// Display names for the number formats, kept in the same order as FormatEnum, so an entry at
    /// index i names the member whose value is i. Adding, removing or reordering an entry without
    /// changing the enum the same way shifts every name after it.
    /// </summary>
    internal static string[] formatList = new string[] {
			"Standard",
			"General Number",
			"Currency",
			"Fixed",
			"Percent",
			"Scientific",
			"Yes/No",
			"True/False",
			"On/Off",
			"General Date",
			"Long Date",
			"Medium Date",
			"Short Date",
			"Long Time",
			"Medium Time",
			"Short Time",
			"0%",
			"0.00%",
			"Edit Mask",
			"FormatText Event"};
    public NumberFormatOptions()
    {

    }


    /// <summary>
    /// enum identifying the possible values of the <see cref="ColumnBase.NumberFormat"/> property.
    /// </summary>
    public enum FormatEnum
    {
      /// <summary>
      /// No format.
      /// </summary>
      Standard,
      /// <summary>
      /// A General Number format.
      /// </summary>
      GeneralNumber,
      /// <summary>
      /// Currency.  Set DisplayFormat with '$#,##0_);[Red]($#,##0)' to add color to negative fields
      /// </summary>
      Currency,
      /// <summary>
      /// Fixed.  Set the Precision property to the number of decimal places.
      /// </summary>
      Fixed,
      /// <summary>
      /// Percent.  Use the Precision property to specify the number of decimal places.
      /// </summary>
      Percent,
      /// <summary>
      /// Scientific format.  Use the Precision property to specify the number of decimal places.
      /// </summary>
      Scientific,
      /// <summary>
      /// Yes/No. Displays True field if nonzero, otherwise False
      /// </summary>
      Yes_No,
      /// <summary>
      /// True/False.  Displays True for nonzero fields  
      /// </summary>
      True_False,
      /// <summary>
      /// On/Off.  Displays On for nonzero fields
      /// </summary>
      On_Off,
      /// <summary>
      /// General Date
      /// </summary>
      GeneralDate,
      /// <summary>
      /// Long Date Format - dddd, mmmm dd, yyyy
      /// </summary>
      LongDate,
      /// <summary>
      /// Medium Date Format - dd-mmm-yy
      /// </summary>
      MediumDate,
      /// <summary>
      /// Short Date Format - mm/dd/yy
      /// </summary>
      ShortDate,
      /// <summary>
      /// Long Time Format - hh:mm:ss AM/PM
      /// </summary>
      LongTime,
      /// <summary>
      /// Medium Time (24 hour) Format
      /// </summary>
      MediumTime,
      /// <summary>
      /// Short time (24 hour) format
      /// </summary>
      ShortTime,
      /// <summary>
      /// Percent format: #
      /// </summary>
      ZeroPercent,
      /// <summary>
      /// Percent format: #.##
      /// </summary>
      ZerozeroPercent,
      /// <summary>
      /// Edit mask format: "[(000)-'XXX'-AAAA];(000)000-0000"
      /// </summary>
      EditMask,
      /// <summary>
      /// Causes FormatText event to be called
      /// </summary>
      FormatTextEvent
    }
  }
  /// <summary>
  /// 	<para>Stores user input for <see cref="C1List.C1DisplayColumn"/>
  ///  dragging and dropping.</para>
  /// </summary>
  /// <remarks>
  /// 	<para>This object stores information about the target (destination) area
  /// 		for a drag and drop operation taking place within the <see cref="C1List.C1List"/>
  ///  control.  After the end of the operation the properties are cleared.</para>
  /// </remarks>
  internal class _DestinationProps
  {
		    /// <summary>
		    /// A value of -1 in any field means no drop target is recorded, both at construction
		    /// and after Reset.
		    /// </summary>
		    int m_splitIdx = -1;
		    int m_row = -1;
		    int m_col = -1;
    
		    internal _DestinationProps() 
		    {
		    }
    
		    /// <summary>
		    /// Records split, row and column together, so the three fields always describe one drop
		    /// position.
		    /// </summary>
		    internal void Set(int split, int row, int col)
		    {
		      m_splitIdx = split;
		      m_row = row;
		      m_col = col;
		    }
		    /// <summary>
		    /// Clears the target once a drag and drop operation ends, so a later drop never sees a
		    /// stale position.
		    /// </summary>
		    internal void Reset()
		    {
		      m_splitIdx = -1;
		      m_row = -1;
		      m_col = -1;
		    }
    
		    internal int Split
		    {
		      get
		      {
			return m_splitIdx;
		      }
		      set
		      {
			m_splitIdx = value;
		      }
		    }
		    internal int Row
		    {
		      get
		      {
			return m_row;
		      }
		      set
		      {
			m_row = value;
		      }
		    }
		    internal int Col
		    {
		      get
		      {
			return m_col;
		      }
		      set
		      {
			m_col = value;
		      }
		    }
  }
}
