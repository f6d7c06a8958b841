/*
 * Declares eight event-argument classes for stages of page layout: page setup and start,
 * generation, page finishing and finished, and column starting, started and finishing. None of
 * them carries data or adds members to EventArgs, so a handler learns only which stage fired, from
 * the argument's type.
 */
using System;

namespace C1.C1PrintDocument
{
    public class NewPageSetupEventArgs : EventArgs
    {
        public NewPageSetupEventArgs()
        {
        }
    }

    public class NewPageStartedEventArgs : EventArgs
    {
        public NewPageStartedEventArgs()
        {
        }
    }

    public class GenerateEventArgs : EventArgs
    {
        public GenerateEventArgs()
        {
        }
    }

    public class PageFinishingEventArgs : EventArgs
    {
        public PageFinishingEventArgs()
        {
        }
    }

    public class PageFinishedEventArgs : EventArgs
    {
        public PageFinishedEventArgs()
        {
        }
    }

    public class ColumnStartingEventArgs : EventArgs
    {
        public ColumnStartingEventArgs()
        {
        }
    }

    public class ColumnStartedEventArgs : EventArgs
    {
        public ColumnStartedEventArgs()
        {
        }
    }

    public class ColumnFinishingEventArgs : EventArgs
    {
        public ColumnFinishingEventArgs()
        {
        }
    }
}
