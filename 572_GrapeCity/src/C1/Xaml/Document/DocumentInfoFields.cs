using System;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Specifies document information fields.
    /// </summary>
    [Flags]
    public enum DocumentInfoFields
    {
        /// <summary>The field is not specified.</summary>
        None = 0,
        /// <summary>Document title.</summary>
        Title = 0x0001,
        /// <summary>Document author.</summary>
        Author = 0x0002,
        /// <summary>Document operator.</summary>
        Operator = 0x0004,
        /// <summary>Document manager.</summary>
        Manager = 0x0008,
        /// <summary>Company that is using this software.</summary>
        Company = 0x0010,
        /// <summary>Document subject.</summary>
        Subject = 0x0020,
        /// <summary>Document comments.</summary>
        Comment = 0x0040,
        /// <summary>Document creation time.</summary>
        CreationTime = 0x0080,
        /// <summary>Document revision time.</summary>
        RevisionTime = 0x0100,
        /// <summary>Name of application that have created document.</summary>
        Creator = 0x0200,
        /// <summary>Document keywords.</summary>
        Keywords = 0x0400,
        /// <summary>Name of application that have created final document file.</summary>
        Producer = 0x0800,
        /// <summary>All defined fields.</summary>
        All = 0x0FFF
    }
}
