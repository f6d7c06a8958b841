namespace C1.TalleRen
{
    /// <summary>
    /// Specifies the type of a section.
    /// </summary>
    public enum SectionTypeEnum
    {
        /// <summary>
        /// The type of the section is not defined.
        /// </summary>
        Undefined = -1,

        /// <summary>
        /// Detail section.
        /// </summary>
        Detail = 0,

        /// <summary>
        /// Header section.
        /// </summary>
        Header = 1,

        /// <summary>
        /// Footer section.
        /// </summary>
        Footer = 2,

        /// <summary>
        /// Page header section.
        /// </summary>
        PageHeader = 3,

        /// <summary>
        /// Page footer section.
        /// </summary>
        PageFooter = 4,

        /// <summary>
        /// Group header of level 1.
        /// </summary>
        GroupHeader1 = 5,

        /// <summary>
        /// Group footer of level 1.
        /// </summary>
        GroupFooter1 = 6,

        /// <summary>
        /// Group header of level 2.
        /// </summary>
        GroupHeader2 = 7,

        /// <summary>
        /// Group footer of level 2.
        /// </summary>
        GroupFooter2 = 8,

        /// <summary>
        /// Group header of level 3.
        /// </summary>
        GroupHeader3 = 9,

        /// <summary>
        /// Group footer of level 3.
        /// </summary>
        GroupFooter3 = 10,

        /// <summary>
        /// Group header of level 4.
        /// </summary>
        GroupHeader4 = 11,

        /// <summary>
        /// Group footer of level 4.
        /// </summary>
        GroupFooter4 = 12
    }
}
