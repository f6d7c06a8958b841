using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace C1.Win.C1DynamicHelp.Providers
{
    /// <summary>
    /// IHelpProvider interface.
    /// </summary>
    public interface IHelpProvider
    {
        /// <summary>
        /// Returns the collection of help topics.
        /// </summary>
        /// <returns>C1HelpTopicList object.</returns>
        HelpTopicList GetTopics();
        /// <summary>
        /// Returns a map of context IDs.
        /// </summary>
        /// <returns>Dictionary object with the map.</returns>
        Dictionary<int, HelpTopic> GetCtxtIdMap();
        /// <summary>
        /// Returns a map of the URL links.
        /// </summary>
        /// <returns>Dictionary object with the map.</returns>
        Dictionary<string, HelpTopic> GetUrlMap();
        /// <summary>
        /// Returns the corrected absolute URL for a topic.
        /// </summary>
        /// <param name="url">URL to create the full URL.</param>
        /// <returns>The corrected absolute URL for a topic.</returns>
        string GetFullUrl(string url);
        /// <summary>
        /// Shows external help viewer.
        /// </summary>
        /// <param name="tab">Specifies the tab to show: Contents, Index or Find.</param>
        void ShowExternalHelp(HelpTab tab);
        /// <summary>
        /// Shows external help viewer.
        /// </summary>
        /// <param name="tab">Specifies the tab to show: Contents, Index or Find.</param>
        void ShowExternalHelp(HelpTab tab, object parameter);
        /// <summary>
        /// Returns the string created by combining the help location and URL.
        /// </summary>
        /// <param name="url">URL to create the full URL.</param>
        /// <returns>The string created by combining the help location and URL.</returns>
        string CorrectUrl(string url);
        /// <summary>
        /// Sets the location of the help source.
        /// </summary>
        string Source
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Native help index COM interface.
    /// </summary>
    [
    ComImport,
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
    Guid("88CC31DE-27AB-11D0-9DF9-00A0C922E6EC")
    ]
    interface INativeHelpIndex
    {
        /// <summary>
        /// In a ComImport interface, the declaration order defines the vtable slots. Each overload
        /// takes its own slot, so reordering, inserting or removing a method calls the wrong native
        /// entry.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        IStorage OpenStream([MarshalAs(UnmanagedType.BStr)] string path, int mode, int flags);
        [return: MarshalAs(UnmanagedType.Interface)]
        IStorage OpenStream(IByteStream moniker, int mode, int flags);
        int HasEntry([MarshalAs(UnmanagedType.BStr)] string path);
        int HasEntry(IByteStream moniker);
        [return: MarshalAs(UnmanagedType.Interface)]
        IStorage CreateStream([MarshalAs(UnmanagedType.BStr)] string path, IntPtr data, [MarshalAs(UnmanagedType.U4)] int size, IntPtr extra, [MarshalAs(UnmanagedType.U4)] int flags);
        [return: MarshalAs(UnmanagedType.Interface)]
        IStorage CreateStream(IByteStream moniker, IStorage stream, int size, IntPtr extra, int flags);
        int SetTimes([MarshalAs(UnmanagedType.BStr)] string path, System.Runtime.InteropServices.ComTypes.FILETIME created, System.Runtime.InteropServices.ComTypes.FILETIME accessed, System.Runtime.InteropServices.ComTypes.FILETIME modified);
        /// <summary>
        /// A managed delegate handed to native code must be kept referenced by the caller while it
        /// is registered, or the garbage collector may collect it.
        /// </summary>
        int Register(ElementEventCallback callback);
        int Unregister(ElementEventCallback callback);
        int SetFlags([MarshalAs(UnmanagedType.BStr)] string path, int flags);
    }

    /// <summary>
    /// Enumerator of storage statistics.
    /// </summary>
    [ComImport, Guid("0000000D-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IEnumStatStorage
    {
        /// <summary>
        /// Only one STATSTG out value is declared, so count should be 1. fetched reports how many
        /// entries were actually returned, 0 at the end of the enumeration.
        /// </summary>
        int Next(int count, out System.Runtime.InteropServices.ComTypes.STATSTG statStg, out int fetched);
        int Skip(int count);
        int Reset();
        /// <summary>
        /// Like the other members here, these must stay in this order to match the native slots.
        /// </summary>
        int Clone(out IEnumStatStorage enumerator);
    }

}
