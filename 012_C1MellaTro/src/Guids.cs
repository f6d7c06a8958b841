/*
 * Holds GUID strings as compile-time constants and parses two of them into Guid values once, when
 * the class is first used.
 */
using System;

namespace C1.MellaTro
{
    static class Guids
    {
        public const string PackagePkgString = "1deb34ef-cd05-484e-80e4-c66b42919c87";
        public const string PackageCmdSetString = "1fb28e11-98bd-46f3-a66d-e3880577eaa1";
        public const string ToolWindowPersistanceString = "4cdce460-924f-48a9-80b8-e62703f258c3";
        public const string TaskListString = "68CE2436-234C-440d-96D6-A7DFD9F7D743";
        public const string MarkerProviderString = "A4149E8F-F2C4-4497-92F8-A6A0295D28D0";
        public const string WaveyMarkerString = "E65E5A22-390C-40db-A65C-5A6A2CA2472E";
        public const string NoItemsFilter = "D601ABAB-9F5F-4458-9EAB-0506F88DABA7";
        
        /// <summary>
        /// A malformed string in the matching constant would make the type initializer throw on the
        /// first read of these Guid fields.
        /// </summary>
        public static readonly Guid PackageCmdSet = new Guid(PackageCmdSetString);
        public static readonly Guid TaskProvider = new Guid(TaskListString);
    }
}
