using System;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Carries the page number and the section for page-related report events.
    /// </summary>
    public class ReportEventArgs : EventArgs
    {
        /// <summary>
        /// Page for which the event was fired.
        /// </summary>
        public readonly int Page;

        /// <summary>
        /// <see cref="SectionTypeEnum"/> the script heading was defined in, or 
        /// <see cref="SectionTypeEnum.Undefined"/> if the script heading is not defined in any section.
        /// </summary>
        public readonly SectionTypeEnum Section;

        internal ReportEventArgs(int page, SectionTypeEnum section)
        {
            Page = page;
            Section = section;
        }

        /// <summary>
        /// Used when no section applies. Section becomes SectionTypeEnum.Undefined.
        /// </summary>
        internal ReportEventArgs(int page)
        {
            Page = page;
            Section = SectionTypeEnum.Undefined;
        }
    }

    /// <summary>
    /// Represents arguments for events that can be handled when a script error occurs in the report definition.
    /// </summary>
    public class ReportErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Page for which the event was fired.
        /// </summary>
        public readonly int Page;

        /// <summary>
        /// Exception that was generated with the error.
        /// </summary>
        public readonly Exception Exception;

        /// <summary>
        /// Set this member to <b>true</b> if the error has been handled and the report generation 
        /// should continue. Otherwise, the report generation will stop.
        /// </summary>
        public bool Handled;

        /// <summary>
        /// Handled starts as the opposite of fatal. A non-fatal error continues by default, and a
        /// fatal error stops generation unless a handler sets Handled to true.
        /// </summary>
        internal ReportErrorEventArgs(int page, Exception e, bool fatal)
        {
            Page = page;
            Exception = e;
            Handled = !fatal;
        }
    }
}
