/*
 * Lets the wrapper collection mute the change events its source raises while the wrapper edits
 * that source itself. SuppressSourceNotifications opens a SuppressionContext, and while one is
 * active, OnSourceCollectionChangedInternal in the other part of the class stores each source
 * notification in the innermost context instead of forwarding it. Contexts nest as a parent/child
 * chain whose root is held in _suppressionContext. Disposing the root clears that field. Stored
 * notifications are raised again only if RaiseNotificationsAsync is called, which hands them to
 * the root's callback for replay.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading;
using System.Threading.Tasks;

namespace C1.DataCollection
{

    public abstract partial class C1WrapDataCollection<S, T> : C1DataCollectionBase<T>,
                                                               ISupportSorting,
                                                               ISupportFiltering,
                                                               ISupportGrouping,
                                                               ISupportIncrementalLoading,
                                                               ISupportRefreshing,
                                                               ISupportRangeEditing<S>,
                                                               ISupportEditing<S>,
                                                               ISupportCreateNewItem<S>,
                                                               ISupportPaging
       where S : class
       where T : class
    {
        /// <summary>
        /// Root of the active context chain, or null when nothing is suppressed; only the first
        /// context opened sets it, and only disposing that root clears it.
        /// </summary>
        private SuppressionContext _suppressionContext;

        protected SuppressionContext SuppressSourceNotifications()
        {
            // A new context hangs below the innermost existing one, so with root A and child B
            // open, a third context becomes B's child.
            var context = new SuppressionContext(_suppressionContext?.GetTopMostContext(),
                () => { _suppressionContext = null; },
                async (notifications, cancellationToken) =>
                {
                    // Replays one notification at a time and waits for its deferrals before
                    // starting the next, which keeps handlers in the stored order.
                    foreach (var notification in notifications)
                    {
                        var eventArgs = NotifyCollectionChangedAsyncEventArgs.Create(notification.Item2, cancellationToken);
                        OnSourceCollectionChanged(notification.Item1, eventArgs.EventArgs);
                        await eventArgs.WaitDeferralsAsync();
                    }
                }
            );

            // Only the outermost context is stored; nested ones are reached through the Child
            // links.
            if (_suppressionContext == null)
            {
                _suppressionContext = context;
            }
            return context;
        }

        public class SuppressionContext : IDisposable
        {
            private Action _disposed;
            private readonly Func<IEnumerable<Tuple<object, NotifyCollectionChangedEventArgs>>, CancellationToken, Task> _onRaiseNotifications;
            public List<Tuple<object, NotifyCollectionChangedEventArgs>> Notifications { get; } = new List<Tuple<object, NotifyCollectionChangedEventArgs>>();

            internal SuppressionContext(SuppressionContext parent, Action disposed, Func<IEnumerable<Tuple<object, NotifyCollectionChangedEventArgs>>, CancellationToken, Task> onRaiseNotifications)
            {
                Parent = parent;
                if (Parent != null)
                {
                    Parent.Child = this;
                }
                _disposed = disposed;
                _onRaiseNotifications = onRaiseNotifications;
            }

            internal SuppressionContext Parent { get; set; }
            internal SuppressionContext Child { get; set; }

            /// <summary>
            /// A nested context only unlinks itself from its parent; only the root runs the
            /// callback that ends suppression, so suppression lasts until the outermost using block
            /// closes.
            /// </summary>
            public void Dispose()
            {
                if (Parent != null)
                {
                    Parent.Child = null;
                    Parent = null;
                }
                else
                {
                    _disposed?.Invoke();
                }
            }

            /// <summary>
            /// Walks up the Parent links so that the root's replay callback runs, whichever context
            /// this is called on.
            /// </summary>
            public async Task RaiseNotificationsAsync(IEnumerable<Tuple<object, NotifyCollectionChangedEventArgs>> notifications, CancellationToken cancellationToken)
            {
                if (Parent != null)
                {
                    await Parent.RaiseNotificationsAsync(notifications, cancellationToken);
                }
                else
                {
                    if (_onRaiseNotifications != null)
                    {
                        await _onRaiseNotifications(notifications, cancellationToken);
                    }
                }
            }

            internal SuppressionContext GetTopMostContext()
            {
                return Child?.GetTopMostContext() ?? this;
            }

            internal void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
                Notifications.Add(new Tuple<object, NotifyCollectionChangedEventArgs>(sender, e));
            }
        }
    }
}
