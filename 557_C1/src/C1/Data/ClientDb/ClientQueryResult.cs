/*
 * Wraps another query result, passing through its query, state, items, counts and errors, and
 * raises its events again as its own. The events reach the wrapper through a WeakResultForwarder
 * that holds only a weak reference to it, so the inner result's event lists do not keep the
 * wrapper alive. Disposing the wrapper cancels the inner result if it is still pending.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using C1.LiveLinq;
using C1.Data;
using C1.Data.ClientDb.Metadata;

namespace C1.Data.ClientDb
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ClientQueryResult<T> : IDisposable, IClientQueryResult<T>, IQueryResult<T>
	{
		IClientQueryResult<T> inner;
		bool disposed;
		WeakResultForwarder forwarder;

		public ClientQuery<T> Query
		{
			get { return inner.Query; }
		}

		public QueryResultState State
		{
			get { return inner.State; }
		}

		public bool IsFinished
		{
			get { return State != QueryResultState.Pending; }
		}

		public bool IsFailed
		{
			get { return State == QueryResultState.Failed; }
		}

		public bool IsSuccess
		{
			get { return State == QueryResultState.Success; }
		}

		public bool IsCanceled
		{
			get { return State == QueryResultState.Canceled; }
		}

		public ReadOnlyCollection<T> Items
		{
			get { return inner.Items; }
		}

		public int TotalItemCount
		{
			get { return inner.TotalItemCount; }
		}

		public bool IsValid
		{
			get { return inner.IsValid; }
		}

		public Exception Error
		{
			get { return inner.Error; }
		}

		public IEnumerable<ValidationResult> ValidationErrors
		{
			get { return inner.ValidationErrors; }
		}

		private protected event Action FinishedHandlers = delegate { };

		/// <summary>
		/// A handler added after the result has finished is called at once and not stored, so late
		/// subscribers still see completion.
		/// </summary>
		public event Action Finished
		{
			add
			{
				if (IsFinished)
					value();
				else
				{
					FinishedHandlers += value;
				}
			}
			remove
			{
				FinishedHandlers -= value;
			}
		}

		/// <summary>
		/// Acts only while the result is pending. The disposed flag stops a second call from
		/// reaching inner.Cancel.
		/// </summary>
		public void Cancel()
		{
			if (!disposed && !IsFinished)
			{
				disposed = true;
				inner.Cancel();
			}
		}

		public event NotifyCollectionChangedEventHandler ItemsChanged = delegate { };
		public event Action TotalItemCountChanged = delegate { };
		public event Action Invalidated = delegate { };

		public ClientQueryResult(IClientQueryResult<T> result)
		{
			inner = result;
			// We keep a weak reference to the parent to not create recyclable references.
			forwarder = new WeakResultForwarder(this);
		}

		public void Dispose()
		{
			Cancel();
		}

		// Helper class, it will do all event-handling-forwarding to the parent.
		private class WeakResultForwarder
		{
			WeakReference parent;
			IClientQueryResult<T> inner;

			/// <summary>
			/// Subscribes to all four inner events. The strong references run from inner to this
			/// forwarder, not to the wrapper.
			/// </summary>
			public WeakResultForwarder(ClientQueryResult<T> p)
			{
				parent = new WeakReference(p);
				var i = inner = p.inner;

				i.Finished += Finished;
				i.Invalidated += Invalidated;
				i.ItemsChanged += ItemsChanged;
				i.TotalItemCountChanged += TotalItemCountChanged;
			}

			/// <summary>
			/// If the wrapper has been collected, the next forwarded event unsubscribes this
			/// forwarder from inner and does nothing more. Otherwise the action runs on the live
			/// wrapper.
			/// </summary>
			void WithParent(Action<ClientQueryResult<T>> a)
			{
				if (!parent.IsAlive)
				{
					// Detach. We must detach to break the reference from "inner" to this class.
					inner.Finished -= Finished;
					inner.Invalidated -= Invalidated;
					inner.ItemsChanged -= ItemsChanged;
					inner.TotalItemCountChanged -= TotalItemCountChanged;
					return;
				}

				var parentReference = ((ClientQueryResult<T>)parent.Target);
				a(parentReference);
			}

			void Finished()
			{
				WithParent(qr => qr.FinishedHandlers());
			}

			void Invalidated()
			{
				WithParent(qr => qr.Invalidated());
			}

			/// <summary>
			/// The wrapper is passed as the sender in place of inner's sender.
			/// </summary>
			void ItemsChanged(object _, NotifyCollectionChangedEventArgs e)
			{
				WithParent(qr => qr.ItemsChanged(qr, e));
			}

			void TotalItemCountChanged()
			{
				WithParent(qr => qr.TotalItemCountChanged());
			}
		}
	}
}
