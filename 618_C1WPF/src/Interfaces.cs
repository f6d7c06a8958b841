/*
 * Declares contracts that controls depend on: generic aggregation, context menus, asynchronous
 * incremental loading, character ranges, indexed ordered sets and spell checking. A small mutable
 * struct pairs an index with an offset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;

namespace C1.WPF
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal interface IAggregator<T>
    {
        T Zero();
        T Sum(T left, T right);
        int Compare(T x, T y);
    }

    public interface IC1ContextMenu
    {
        void Show(FrameworkElement placementTarget, Point offset);
        FrameworkElement PlacementTarget { get; set; }
    }

    public interface IC1SupportIncrementalLoading
    {
        bool HasMoreItems { get; }
        /// <summary>
        /// Follows the Begin/End asynchronous pattern: the IAsyncResult returned here is passed to
        /// EndLoadMoreItems, which returns a uint.
        /// </summary>
        IAsyncResult BeginLoadMoreItems(uint count, AsyncCallback callback, object state);
        uint EndLoadMoreItems(IAsyncResult ar, Dispatcher dispatcher);
    }

    public interface ICharRange
    {
        int Start { get; }
        int Length { get; }
    }

    /// <summary>
    /// Extends ICollection with indexed reads and adding or removing values given the two end
    /// values of a range.
    /// </summary>
    public interface IOrderedSet<T> : ICollection<T>, IEnumerable<T>, IEnumerable
    {
        T this[int index] { get; }
        void AddRange(T from, T to);
        bool RemoveRange(T from, T to);
    }

    public interface ISpellChecker
    {
        IEnumerable<ICharRange> CheckText(string text);
        IEnumerable<string> GetSuggestions(string word, int maxSuggestions);
        void ShowSuggestionsMenu(object editor, Point position, string word, Action<string> correctCallback);
        void CheckControlAsync(object editor);
        ICollection<string> IgnoreList { get; }
        ICollection<string> UserDictionary { get; }
        bool Enabled { get; }
        event EventHandler DictionaryChanged;
    }

    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal struct IndexOffset<T>
    {
        public int Index;
        public T Offset;
    }
}
