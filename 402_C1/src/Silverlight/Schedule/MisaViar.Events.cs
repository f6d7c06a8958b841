/*
 * Declares the control's events for style changes, appointment editing and lifecycle, reminders,
 * and changes of its Start and End values, each with hand-written add and remove accessors. Each
 * event keeps its handlers in its own delegate field. Each accessor updates that field without a
 * lock: it takes a snapshot, builds a combined or reduced delegate, and publishes it with
 * Interlocked.CompareExchange, retrying until no other thread changed the field in between. Each
 * On method raises one event by invoking that field's delegate with the control as sender, and
 * skips the call when the field is null.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using C1.Util.Localization;
using System.Threading;
using System.Windows.Markup;

namespace C1.Silverlight.Schedule
{
	#region Events
	partial class MisaViar
	{
		#region StyleChanged event
		/// <summary>
		/// Occurs when the <see cref="MisaViar"/> style has been changed.
		/// </summary>
		[C1Category("UI")]
		[C1Description("MisaViar.StyleChanged", "Fired after the control style has been changed.")]
		public event EventHandler<RoutedEventArgs> StyleChanged
		{
			// Subscribes with a compare-and-swap retry loop instead of a lock. Example: with ae
			// null, adding h1 takes the snapshot null, and Combine gives h1. CompareExchange
			// stores h1 and returns null, which equals the snapshot, so the loop ends after one
			// pass. Adding h2 later takes the snapshot h1 and publishes the two-entry list [h1,
			// h2].
			add
			{
				// This direct read is only the first guess. Each retry takes its snapshot from the
				// value CompareExchange returned, so the field is not read again here.
				EventHandler<RoutedEventArgs> handler = this.ae;
				EventHandler<RoutedEventArgs> newHandler;
				do
				{
					newHandler = handler;
					// Delegates are immutable, so Combine returns a new delegate and leaves the
					// snapshot untouched, and a failed swap can be retried without undoing
					// anything. Combining with a null value returns the snapshot itself, so
					// subscribing null changes nothing.
					EventHandler<RoutedEventArgs> value2 = (EventHandler<RoutedEventArgs>)System.Delegate.Combine(newHandler, value);
					// Stores value2 only if ae still holds the snapshot, and returns whatever ae
					// held at that moment. Suppose two threads both start from null, one adding h1
					// and the other h2. The thread that loses gets h1 back, loops, and rebuilds
					// from h1. The field ends as [h1, h2], so neither subscription overwrites the
					// other.
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<RoutedEventArgs>>(ref this.ae, value2, newHandler);
				}
				while (handler != newHandler);
			}
			// Unsubscribes with the same retry loop as add, but publishes the result of
			// Delegate.Remove instead of Combine.
			remove
			{
				EventHandler<RoutedEventArgs> handler = this.ae;
				EventHandler<RoutedEventArgs> newHandler;
				do
				{
					newHandler = handler;
					// Remove takes out only the last occurrence of value, so removing h1 from [h1,
					// h2, h1] leaves [h1, h2]. Removing a handler that is not subscribed returns
					// the snapshot unchanged, and the loop writes the same value back. Removing
					// the only remaining handler returns null, which OnStyleChanged treats as no
					// subscribers.
					EventHandler<RoutedEventArgs> value2 = (EventHandler<RoutedEventArgs>)System.Delegate.Remove(newHandler, value);
					// A failed swap means another subscription or removal happened meanwhile. The
					// retry removes value from that newer list, so the other thread's change is
					// kept.
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<RoutedEventArgs>>(ref this.ae, value2, newHandler);
				}
				while (handler != newHandler);
			}
		}

		/// <summary>
		/// Raises the <see cref="StyleChanged"/> event.
		/// </summary>
		protected virtual void OnStyleChanged()
		{
			// update view type
			UpdateViewType();
			// UpdateViewType above runs on every call, with or without subscribers, and it has
			// returned before any handler runs. An override that does not call this base method
			// skips both UpdateViewType and the handlers. A fresh RoutedEventArgs is created for
			// each call, so two style changes never share an arguments object.
			RoutedEventArgs e = new RoutedEventArgs();
			// Null means no handler is subscribed, either because none was added or because all
			// were removed.
			if (this.ae != null)
			{
				// Handlers run synchronously on the calling thread, in the order they were
				// subscribed. If one throws, the remaining handlers are skipped and the exception
				// reaches whoever called OnStyleChanged.
				this.ae(this, e);
			}
		}
		#endregion

		#region BeforeAppointmentResize event
		/// <summary>
		/// Fired before Appointment is resized.
		/// </summary>
		[C1Description("MisaViar.BeforeAppointmentResize", "Fired before Appointment is resized by end-user.")]
		[C1Category("Appointment")]
		public event EventHandler<AppointmentActionEventArgs> BeforeAppointmentResize
		{
			// Uses the same lock-free subscription as StyleChanged, but on af. Subscribing the
			// same handler twice stores it twice, for example [h1, h1], so it runs twice per raise
			// until it has been removed twice.
			add
			{
				EventHandler<AppointmentActionEventArgs> handler = this.af;
				EventHandler<AppointmentActionEventArgs> newHandler;
				do
				{
					newHandler = handler;
					// Combine appends value after the handlers already present, which makes the
					// invocation order the order of subscription.
					EventHandler<AppointmentActionEventArgs> value2 = (EventHandler<AppointmentActionEventArgs>)System.Delegate.Combine(newHandler, value);
					// The loop ends only when the returned value equals the snapshot, which means
					// the value2 built in this pass is the one that was stored.
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<AppointmentActionEventArgs>>(ref this.af, value2, newHandler);
				}
				while (handler != newHandler);
			}
			// Removal mirrors add. A handler subscribed twice needs two removals before
			// OnBeforeAppointmentResize stops calling it.
			remove
			{
				EventHandler<AppointmentActionEventArgs> handler = this.af;
				EventHandler<AppointmentActionEventArgs> newHandler;
				do
				{
					newHandler = handler;
					EventHandler<AppointmentActionEventArgs> value2 = (EventHandler<AppointmentActionEventArgs>)System.Delegate.Remove(newHandler, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<AppointmentActionEventArgs>>(ref this.af, value2, newHandler);
				}
				while (handler != newHandler);
			}
		}

		/// <summary>
		/// Raises the <see cref="BeforeAppointmentResize"/> event.
		/// </summary>
		/// <param name="e">An <see cref="AppointmentActionEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnBeforeAppointmentResize(AppointmentActionEventArgs e)
		{
			// This method is protected internal, so other code in the same assembly can raise the
			// event directly. A derived class that overrides it without calling the base method
			// keeps af's handlers from running.
			if (this.af != null)
			{
				// Every handler receives the same e. EventHandler<T> requires an EventArgs-derived
				// class, so anything a handler sets on e is visible to later handlers and to the
				// caller after this call returns.
				this.af(this, e);
			}
		}
		#endregion

		#region BeforeAppointmentDrop event
		/// <summary>
		/// Fired before Appointment is dropped.
		/// </summary>
		[C1Description("MisaViar.BeforeAppointmentDrop", "Fired before Appointment is dropped.")]
		[C1Category("Appointment")]
		public event EventHandler<AppointmentActionEventArgs> BeforeAppointmentDrop
		{
			// Subscribes into ag with the same retry loop. Subscribers of different events never
			// make each other retry, because each event swaps only its own field.
			add
			{
				EventHandler<AppointmentActionEventArgs> handler = this.ag;
				EventHandler<AppointmentActionEventArgs> newHandler;
				do
				{
					newHandler = handler;
					EventHandler<AppointmentActionEventArgs> value2 = (EventHandler<AppointmentActionEventArgs>)System.Delegate.Combine(newHandler, value);
					// If ag changed after the snapshot was taken, CompareExchange leaves ag as it
					// is and returns the newer list, which becomes the next snapshot.
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<AppointmentActionEventArgs>>(ref this.ag, value2, newHandler);
				}
				while (handler != newHandler);
			}
			// Unsubscribing from ag follows the remove pattern. Removing null returns the
			// snapshot, so it changes nothing.
			remove
			{
				EventHandler<AppointmentActionEventArgs> handler = this.ag;
				EventHandler<AppointmentActionEventArgs> newHandler;
				do
				{
					newHandler = handler;
					EventHandler<AppointmentActionEventArgs> value2 = (EventHandler<AppointmentActionEventArgs>)System.Delegate.Remove(newHandler, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<AppointmentActionEventArgs>>(ref this.ag, value2, newHandler);
				}
				while (handler != newHandler);
			}
		}

		/// <summary>
		/// Raises the <see cref="BeforeAppointmentDrop"/> event.
		/// </summary>
		/// <param name="e">An <see cref="AppointmentActionEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnBeforeAppointmentDrop(AppointmentActionEventArgs e)
		{
			// Like the resize raiser, this method is protected internal. Both use
			// AppointmentActionEventArgs, but they keep separate handler lists in af and ag.
			if (this.ag != null)
			{
				// Handlers finish before control returns to the caller, so the caller can inspect
				// e afterwards to see what the handlers set.
				this.ag(this, e);
			}
		}

		#endregion

		#region BeforeAppointmentSave event
		/// <summary>
		/// Fired before Appointment is saved by end-user.
		/// </summary>
		[C1Category("Appointment")]
		[C1Description("MisaViar.BeforeAppointmentSave", "Fired before Appointment is saved by end-user.")]
		public event EventHandler<AppointmentActionEventArgs> BeforeAppointmentSave
		{
			// Subscribes into ah. Suppose ah holds [h1] while one thread adds h2 and another
			// removes h1. Whichever swap lands second fails, retries from the other thread's
			// result, and the field ends as [h2] in either order.
			add
			{
				EventHandler<AppointmentActionEventArgs> handler = this.ah;
				EventHandler<AppointmentActionEventArgs> newHandler;
				do
				{
					newHandler = handler;
					EventHandler<AppointmentActionEventArgs> value2 = (EventHandler<AppointmentActionEventArgs>)System.Delegate.Combine(newHandler, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<AppointmentActionEventArgs>>(ref this.ah, value2, newHandler);
				}
				while (handler != newHandler);
			}
			// Uses the remove side of the same pattern on ah. If the last handler is removed, ah
			// becomes null and OnBeforeAppointmentSave invokes nothing.
			remove
			{
				EventHandler<AppointmentActionEventArgs> handler = this.ah;
				EventHandler<AppointmentActionEventArgs> newHandler;
				do
				{
					newHandler = handler;
					EventHandler<AppointmentActionEventArgs> value2 = (EventHandler<AppointmentActionEventArgs>)System.Delegate.Remove(newHandler, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<AppointmentActionEventArgs>>(ref this.ah, value2, newHandler);
				}
				while (handler != newHandler);
			}
		}

		/// <summary>
		/// Raises the <see cref="BeforeAppointmentSave"/> event.
		/// </summary>
		/// <param name="e">An <see cref="AppointmentActionEventArgs"/> that contains the event data.</param>
		protected virtual void OnBeforeAppointmentSave(AppointmentActionEventArgs e)
		{
			// This raiser is protected, not protected internal, so only this class and classes
			// derived from it can raise the event.
			if (this.ah != null)
			{
				// An exception from one handler propagates out of this method, and the handlers
				// after it in ah are not called.
				this.ah(this, e);
			}
		}
		#endregion

		#region EditingAppointmentInDialog event
		/// <summary>
		/// Occurs before the <b>Edit appointment</b> dialog will appear on a screen.
		/// </summary>
		[C1Category("Appointment")]
		[C1Description("MisaViar.UserEditingAppointment", "Occurs before the Edit Appointment dialog will appear on a screen for editing of an existent appointment.")]
		public event EventHandler<AppointmentActionEventArgs> UserEditingAppointment
		{
			// Handlers are kept in ai, apart from UserAddingAppointment's ak. The description
			// attributes tie this event to an existing appointment and that one to a new
			// appointment.
			add
			{
				EventHandler<AppointmentActionEventArgs> handler = this.ai;
				EventHandler<AppointmentActionEventArgs> newHandler;
				do
				{
					newHandler = handler;
					EventHandler<AppointmentActionEventArgs> value2 = (EventHandler<AppointmentActionEventArgs>)System.Delegate.Combine(newHandler, value);
					// Publishes the combined list only if ai is unchanged since the snapshot;
					// otherwise the loop runs again from the value CompareExchange returned.
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<AppointmentActionEventArgs>>(ref this.ai, value2, newHandler);
				}
				while (handler != newHandler);
			}
			remove
			{
				// Takes the starting snapshot for removal. Like add, a retry reuses the value
				// returned by CompareExchange rather than reading ai again.
				EventHandler<AppointmentActionEventArgs> handler = this.ai;
				EventHandler<AppointmentActionEventArgs> newHandler;
				do
				{
					newHandler = handler;
					EventHandler<AppointmentActionEventArgs> value2 = (EventHandler<AppointmentActionEventArgs>)System.Delegate.Remove(newHandler, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<AppointmentActionEventArgs>>(ref this.ai, value2, newHandler);
				}
				while (handler != newHandler);
			}
		}

		/// <summary>
		/// Raises the <see cref="UserEditingAppointment"/> event.
		/// </summary>
		/// <param name="e">An <see cref="AppointmentActionEventArgs"/> that contains the event data.</param>
		protected virtual void OnUserEditingAppointment(AppointmentActionEventArgs e)
		{
			// With no subscribers in ai, the call does nothing and e is left as the caller created
			// it.
			if (this.ai != null)
			{
				// The sender passed to handlers is always this control, whichever code called the
				// raiser.
				this.ai(this, e);
			}
		}
		#endregion

		#region UserClosingAppointment
		/// <summary>
		/// Occurs when user closes the <b>Edit appointment</b> dialog without saving.
		/// </summary>
		[C1Category("Appointment")]
		[C1Description("MisaViar.UserClosingAppointment", "Occurs when user closes Edit Appointment dialog without saving.")]
		public event EventHandler<AppointmentActionEventArgs> UserClosingAppointment
		{
			// Subscribes into aj with the same retry loop. Because the field is only ever replaced
			// by a newly built delegate, an invocation already in progress keeps running the list
			// it started with.
			add
			{
				EventHandler<AppointmentActionEventArgs> handler = this.aj;
				EventHandler<AppointmentActionEventArgs> newHandler;
				do
				{
					newHandler = handler;
					EventHandler<AppointmentActionEventArgs> value2 = (EventHandler<AppointmentActionEventArgs>)System.Delegate.Combine(newHandler, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<AppointmentActionEventArgs>>(ref this.aj, value2, newHandler);
				}
				while (handler != newHandler);
			}
			remove
			{
				EventHandler<AppointmentActionEventArgs> handler = this.aj;
				EventHandler<AppointmentActionEventArgs> newHandler;
				do
				{
					newHandler = handler;
					// If value is absent from the snapshot, Remove returns the snapshot itself, so
					// the swap succeeds with the list unchanged.
					EventHandler<AppointmentActionEventArgs> value2 = (EventHandler<AppointmentActionEventArgs>)System.Delegate.Remove(newHandler, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<AppointmentActionEventArgs>>(ref this.aj, value2, newHandler);
				}
				while (handler != newHandler);
			}
		}

		/// <summary>
		/// Raises the <see cref="UserClosingAppointment"/> event.
		/// </summary>
		/// <param name="e">An <see cref="AppointmentActionEventArgs"/> that contains the event data.</param>
		protected virtual void OnUserClosingAppointment(AppointmentActionEventArgs e)
		{
			// Skips invocation when aj is null, so raising without subscribers has no effect.
			if (this.aj != null)
			{
				this.aj(this, e);
			}
		}
		#endregion

		#region UserAddingAppointment
		/// <summary>
		/// Occurs before the <b>Edit appointment</b> dialog will appear on a screen.
		/// </summary>
		[C1Description("MisaViar.UserAddingAppointment", "Occurs before the Edit Appointment dialog appears on a screen for adding a new appointment.")]
		[C1Category("Appointment")]
		public event EventHandler<AddingAppointmentEventArgs> UserAddingAppointment
		{
			// Only this event and its raiser use AddingAppointmentEventArgs. The accessors
			// otherwise match the others, with the delegate type used consistently in Combine,
			// Remove and the generic CompareExchange.
			add
			{
				EventHandler<AddingAppointmentEventArgs> handler = this.ak;
				EventHandler<AddingAppointmentEventArgs> newHandler;
				do
				{
					newHandler = handler;
					// The cast is needed because Delegate.Combine returns the base Delegate type.
					// Combining delegates of the same EventHandler type always yields that type,
					// so the cast holds.
					EventHandler<AddingAppointmentEventArgs> value2 = (EventHandler<AddingAppointmentEventArgs>)System.Delegate.Combine(newHandler, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<AddingAppointmentEventArgs>>(ref this.ak, value2, newHandler);
				}
				while (handler != newHandler);
			}
			remove
			{
				EventHandler<AddingAppointmentEventArgs> handler = this.ak;
				EventHandler<AddingAppointmentEventArgs> newHandler;
				do
				{
					newHandler = handler;
					EventHandler<AddingAppointmentEventArgs> value2 = (EventHandler<AddingAppointmentEventArgs>)System.Delegate.Remove(newHandler, value);
					// Any concurrent change to ak forces a retry, so a removal never discards a
					// subscription made by another thread.
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<AddingAppointmentEventArgs>>(ref this.ak, value2, newHandler);
				}
				while (handler != newHandler);
			}
		}

		/// <summary>
		/// Raises the <see cref="UserAddingAppointment"/> event.
		/// </summary>
		/// <param name="e">An <see cref="AddingAppointmentEventArgs"/> that contains the event data.</param>
		protected virtual void OnUserAddingAppointment(AddingAppointmentEventArgs e)
		{
			// Invokes ak's handlers in subscription order with the given
			// AddingAppointmentEventArgs.
			if (this.ak != null)
			{
				// Every subscriber sees the same e, so when several handlers set the same member,
				// the last one to run decides the value the caller reads back.
				this.ak(this, e);
			}
		}
		#endregion

		#region UserDeletingAppointment
		/// <summary>
		/// Occurs before the user deletes an appointment.
		/// </summary>
		[C1Category("Appointment")]
		[C1Description("MisaViar.UserDeletingAppointment", "Occurs before the deleting an appointment by user.")]
		public event EventHandler<AppointmentActionEventArgs> UserDeletingAppointment
		{
			// Subscribes into al. A handler subscribed here stays referenced by al until it is
			// removed, and with it any object the handler belongs to.
			add
			{
				EventHandler<AppointmentActionEventArgs> handler = this.al;
				EventHandler<AppointmentActionEventArgs> newHandler;
				do
				{
					newHandler = handler;
					EventHandler<AppointmentActionEventArgs> value2 = (EventHandler<AppointmentActionEventArgs>)System.Delegate.Combine(newHandler, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<AppointmentActionEventArgs>>(ref this.al, value2, newHandler);
				}
				while (handler != newHandler);
			}
			remove
			{
				EventHandler<AppointmentActionEventArgs> handler = this.al;
				EventHandler<AppointmentActionEventArgs> newHandler;
				do
				{
					newHandler = handler;
					// Removing from an empty list, where the snapshot is null, returns null, so
					// unsubscribing before any subscription leaves al null.
					EventHandler<AppointmentActionEventArgs> value2 = (EventHandler<AppointmentActionEventArgs>)System.Delegate.Remove(newHandler, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<AppointmentActionEventArgs>>(ref this.al, value2, newHandler);
				}
				while (handler != newHandler);
			}
		}

		/// <summary>
		/// Raises the <see cref="UserDeletingAppointment"/> event.
		/// </summary>
		/// <param name="e">An <see cref="AppointmentActionEventArgs"/> that contains the event data.</param>
		protected virtual void OnUserDeletingAppointment(AppointmentActionEventArgs e)
		{
			// A derived class that overrides this without calling the base method keeps al's
			// handlers from being notified.
			if (this.al != null)
			{
				this.al(this, e);
			}
		}
		#endregion

		#region AppointmentAdded event
		/// <summary>
		/// Occurs when appointment is added.
		/// </summary>
		[C1Category("Appointment")]
		[C1Description("MisaViar.AppointmentAdded", "Occurs when appointment is added.")]
		public event EventHandler<AppointmentActionEventArgs> AppointmentAdded
		{
			// Subscribes into am with the compare-and-swap retry loop shared by every event in
			// this class.
			add
			{
				EventHandler<AppointmentActionEventArgs> handler = this.am;
				EventHandler<AppointmentActionEventArgs> newHandler;
				do
				{
					newHandler = handler;
					EventHandler<AppointmentActionEventArgs> value2 = (EventHandler<AppointmentActionEventArgs>)System.Delegate.Combine(newHandler, value);
					// The returned value, not the field, is compared against the snapshot. That
					// comparison is what detects a concurrent change made between reading am and
					// swapping.
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<AppointmentActionEventArgs>>(ref this.am, value2, newHandler);
				}
				while (handler != newHandler);
			}
			remove
			{
				EventHandler<AppointmentActionEventArgs> handler = this.am;
				EventHandler<AppointmentActionEventArgs> newHandler;
				do
				{
					newHandler = handler;
					EventHandler<AppointmentActionEventArgs> value2 = (EventHandler<AppointmentActionEventArgs>)System.Delegate.Remove(newHandler, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<AppointmentActionEventArgs>>(ref this.am, value2, newHandler);
				}
				while (handler != newHandler);
			}
		}

		/// <summary>
		/// Raises the <see cref="AppointmentAdded"/> event.
		/// </summary>
		/// <param name="e">An <see cref="AppointmentActionEventArgs"/> that contains the event data.</param>
		protected virtual void OnAppointmentAdded(AppointmentActionEventArgs e)
		{
			// Raises AppointmentAdded synchronously. Any exception from a handler stops the
			// remaining handlers and reaches the caller.
			if (this.am != null)
			{
				this.am(this, e);
			}
		}
		#endregion

		#region AppointmentDeleted event
		/// <summary>
		/// Occurs when appointment is deleted.
		/// </summary>
		[C1Category("Appointment")]
		[C1Description("MisaViar.AppointmentDeleted", "Occurs when appointment is deleted.")]
		public event EventHandler<AppointmentActionEventArgs> AppointmentDeleted
		{
			// Subscribes into an. The subscription rules are the same as for the other appointment
			// events: duplicates are kept, null is ignored, and order is preserved.
			add
			{
				EventHandler<AppointmentActionEventArgs> handler = this.an;
				EventHandler<AppointmentActionEventArgs> newHandler;
				do
				{
					newHandler = handler;
					EventHandler<AppointmentActionEventArgs> value2 = (EventHandler<AppointmentActionEventArgs>)System.Delegate.Combine(newHandler, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<AppointmentActionEventArgs>>(ref this.an, value2, newHandler);
				}
				while (handler != newHandler);
			}
			remove
			{
				EventHandler<AppointmentActionEventArgs> handler = this.an;
				EventHandler<AppointmentActionEventArgs> newHandler;
				do
				{
					newHandler = handler;
					// Remove matches a handler by target and method, so a new delegate made from
					// the same instance method still unsubscribes an earlier one.
					EventHandler<AppointmentActionEventArgs> value2 = (EventHandler<AppointmentActionEventArgs>)System.Delegate.Remove(newHandler, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<AppointmentActionEventArgs>>(ref this.an, value2, newHandler);
				}
				while (handler != newHandler);
			}
		}

		/// <summary>
		/// Raises the <see cref="AppointmentDeleted"/> event.
		/// </summary>
		/// <param name="e">An <see cref="AppointmentActionEventArgs"/> that contains the event data.</param>
		protected virtual void OnAppointmentDeleted(AppointmentActionEventArgs e)
		{
			// Skips invocation when an is null, so deleting with no subscribers has no effect
			// here.
			if (this.an != null)
			{
				this.an(this, e);
            }
		}
		#endregion

		#region AppointmentChanged event
		/// <summary>
		/// Occurs when appointment is changed.
		/// </summary>
		[C1Category("Appointment")]
		[C1Description("MisaViar.AppointmentChanged", "Occurs when appointment is changed.")]
		public event EventHandler<AppointmentActionEventArgs> AppointmentChanged
		{
			// Subscribes into ao using the same lock-free loop.
			add
			{
				EventHandler<AppointmentActionEventArgs> handler = this.ao;
				EventHandler<AppointmentActionEventArgs> newHandler;
				do
				{
					newHandler = handler;
					EventHandler<AppointmentActionEventArgs> value2 = (EventHandler<AppointmentActionEventArgs>)System.Delegate.Combine(newHandler, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<AppointmentActionEventArgs>>(ref this.ao, value2, newHandler);
				}
				while (handler != newHandler);
			}
			remove
			{
				EventHandler<AppointmentActionEventArgs> handler = this.ao;
				EventHandler<AppointmentActionEventArgs> newHandler;
				do
				{
					newHandler = handler;
					EventHandler<AppointmentActionEventArgs> value2 = (EventHandler<AppointmentActionEventArgs>)System.Delegate.Remove(newHandler, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<AppointmentActionEventArgs>>(ref this.ao, value2, newHandler);
				}
				while (handler != newHandler);
			}
		}

		/// <summary>
		/// Raises the <see cref="AppointmentChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="AppointmentActionEventArgs"/> that contains the event data.</param>
		protected virtual void OnAppointmentChanged(AppointmentActionEventArgs e)
		{
			// Every ao handler receives the same e, in subscription order.
			if (this.ao != null)
			{
				this.ao(this, e);
			}
		}
		#endregion

		#region AppointmentRecurrenceStateChanged event
		/// <summary>
		/// Occurs when Appointment.RecurrenceState is changed.
		/// </summary>
		[C1Description("MisaViar.AppointmentRecurrenceStateChanged", "Occurs when Appointment.RecurrenceState is changed.")]
		[C1Category("Appointment")]
		public event EventHandler<AppointmentActionEventArgs> AppointmentRecurrenceStateChanged
		{
			// Subscribes into ap. Like every event here it has its own field, so subscribing to
			// AppointmentChanged does not also deliver this event.
			add
			{
				EventHandler<AppointmentActionEventArgs> handler = this.ap;
				EventHandler<AppointmentActionEventArgs> newHandler;
				do
				{
					newHandler = handler;
					EventHandler<AppointmentActionEventArgs> value2 = (EventHandler<AppointmentActionEventArgs>)System.Delegate.Combine(newHandler, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<AppointmentActionEventArgs>>(ref this.ap, value2, newHandler);
				}
				while (handler != newHandler);
			}
			remove
			{
				EventHandler<AppointmentActionEventArgs> handler = this.ap;
				EventHandler<AppointmentActionEventArgs> newHandler;
				do
				{
					newHandler = handler;
					EventHandler<AppointmentActionEventArgs> value2 = (EventHandler<AppointmentActionEventArgs>)System.Delegate.Remove(newHandler, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<AppointmentActionEventArgs>>(ref this.ap, value2, newHandler);
				}
				while (handler != newHandler);
			}
		}

		/// <summary>
		/// Raises the <see cref="AppointmentRecurrenceStateChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="AppointmentActionEventArgs"/> that contains the event data.</param>
		protected virtual void OnAppointmentRecurrenceStateChanged(AppointmentActionEventArgs e)
		{
			// Calls ap's handlers only when at least one is subscribed.
			if (this.ap != null)
			{
				this.ap(this, e);
			}
		}
		#endregion

		#region AppointmentCustomAction event
		/// <summary>
		/// Fired when a custom action of an Appointment executes.
		/// </summary>
		[C1Description("MisaViar.AppointmentCustomAction", "Fired when a custom action of an Appointment executes.")]
		[C1Category("Appointment")]
		public event EventHandler<AppointmentActionEventArgs> AppointmentCustomAction
		{
			// Subscribes into aq with the same retry loop.
			add
			{
				EventHandler<AppointmentActionEventArgs> handler = this.aq;
				EventHandler<AppointmentActionEventArgs> newHandler;
				do
				{
					newHandler = handler;
					EventHandler<AppointmentActionEventArgs> value2 = (EventHandler<AppointmentActionEventArgs>)System.Delegate.Combine(newHandler, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<AppointmentActionEventArgs>>(ref this.aq, value2, newHandler);
				}
				while (handler != newHandler);
			}
			remove
			{
				EventHandler<AppointmentActionEventArgs> handler = this.aq;
				EventHandler<AppointmentActionEventArgs> newHandler;
				do
				{
					newHandler = handler;
					EventHandler<AppointmentActionEventArgs> value2 = (EventHandler<AppointmentActionEventArgs>)System.Delegate.Remove(newHandler, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<AppointmentActionEventArgs>>(ref this.aq, value2, newHandler);
				}
				while (handler != newHandler);
			}
		}

		/// <summary>
		/// Raises the <see cref="AppointmentCustomAction"/> event.
		/// </summary>
		/// <param name="e">An <see cref="AppointmentActionEventArgs"/> that contains the event data.</param>
		protected virtual void OnAppointmentCustomAction(AppointmentActionEventArgs e)
		{
			// Handlers run on the calling thread before this method returns.
			if (this.aq != null)
			{
				this.aq(this, e);
			}
		}
		#endregion

		#region ReminderFire event
		/// <summary>
		/// Fired before the Reminder is executed.
		/// </summary>
		[C1Category("Reminder")]
		[C1Description("MisaViar.ReminderFire", "Fired before the Reminder is executed.")]
		public event EventHandler<ReminderActionEventArgs> ReminderFire
		{
			// The reminder events use ReminderActionEventArgs and keep their handlers in ar, at,
			// au, av and aw. This one subscribes into ar.
			add
			{
				EventHandler<ReminderActionEventArgs> handler = this.ar;
				EventHandler<ReminderActionEventArgs> newHandler;
				do
				{
					newHandler = handler;
					EventHandler<ReminderActionEventArgs> value2 = (EventHandler<ReminderActionEventArgs>)System.Delegate.Combine(newHandler, value);
					// Retries until ar is swapped from the exact snapshot this pass started with.
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<ReminderActionEventArgs>>(ref this.ar, value2, newHandler);
				}
				while (handler != newHandler);
			}
			remove
			{
				EventHandler<ReminderActionEventArgs> handler = this.ar;
				EventHandler<ReminderActionEventArgs> newHandler;
				do
				{
					newHandler = handler;
					EventHandler<ReminderActionEventArgs> value2 = (EventHandler<ReminderActionEventArgs>)System.Delegate.Remove(newHandler, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<ReminderActionEventArgs>>(ref this.ar, value2, newHandler);
				}
				while (handler != newHandler);
			}
		}

		/// <summary>
		/// Raises the <see cref="ReminderFire"/> event.
		/// </summary>
		/// <param name="e">An <see cref="ReminderActionEventArgs"/> that contains the event data.</param>
		protected virtual void OnReminderFire(ReminderActionEventArgs e)
		{
			// Calls ar's handlers only when at least one is subscribed.
			if (this.ar != null)
			{
				// A handler that throws stops the rest of ar's handlers from running.
				this.ar(this, e);
			}
		}
		#endregion

		#region ReminderAdded event
		/// <summary>
		/// Fired after Reminder is added.
		/// </summary>
		[C1Category("Reminder")]
		[C1Description("MisaViar.ReminderAdded", "Fired after Reminder is added.")]
		public event EventHandler<ReminderActionEventArgs> ReminderAdded
		{
			// Subscribes into at using the same compare-and-swap loop.
			add
			{
				EventHandler<ReminderActionEventArgs> handler = this.at;
				EventHandler<ReminderActionEventArgs> newHandler;
				do
				{
					newHandler = handler;
					EventHandler<ReminderActionEventArgs> value2 = (EventHandler<ReminderActionEventArgs>)System.Delegate.Combine(newHandler, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<ReminderActionEventArgs>>(ref this.at, value2, newHandler);
				}
				while (handler != newHandler);
			}
			remove
			{
				EventHandler<ReminderActionEventArgs> handler = this.at;
				EventHandler<ReminderActionEventArgs> newHandler;
				do
				{
					newHandler = handler;
					EventHandler<ReminderActionEventArgs> value2 = (EventHandler<ReminderActionEventArgs>)System.Delegate.Remove(newHandler, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<ReminderActionEventArgs>>(ref this.at, value2, newHandler);
				}
				while (handler != newHandler);
			}
		}

		/// <summary>
		/// Raises the <see cref="ReminderAdded"/> event.
		/// </summary>
		/// <param name="e">An <see cref="ReminderActionEventArgs"/> that contains the event data.</param>
		protected virtual void OnReminderAdded(ReminderActionEventArgs e)
		{
			// Skips invocation when at is null.
			if (this.at != null)
			{
				this.at(this, e);
			}
		}
		#endregion

		#region ReminderChanged event
		/// <summary>
		/// Fired after Reminder is changed.
		/// </summary>
		[C1Description("MisaViar.ReminderChanged", "Fired after Reminder is changed.")]
        [C1Category("Reminder")]
		public event EventHandler<ReminderActionEventArgs> ReminderChanged
		{
			// Subscribes into au using the same loop.
			add
			{
				EventHandler<ReminderActionEventArgs> handler = this.au;
				EventHandler<ReminderActionEventArgs> newHandler;
				do
				{
					newHandler = handler;
					EventHandler<ReminderActionEventArgs> value2 = (EventHandler<ReminderActionEventArgs>)System.Delegate.Combine(newHandler, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<ReminderActionEventArgs>>(ref this.au, value2, newHandler);
				}
				while (handler != newHandler);
			}
			remove
			{
				EventHandler<ReminderActionEventArgs> handler = this.au;
				EventHandler<ReminderActionEventArgs> newHandler;
				do
				{
					newHandler = handler;
					EventHandler<ReminderActionEventArgs> value2 = (EventHandler<ReminderActionEventArgs>)System.Delegate.Remove(newHandler, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<ReminderActionEventArgs>>(ref this.au, value2, newHandler);
				}
				while (handler != newHandler);
			}
		}

		/// <summary>
		/// Raises the <see cref="ReminderChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="ReminderActionEventArgs"/> that contains the event data.</param>
		protected virtual void OnReminderChanged(ReminderActionEventArgs e)
		{
			// Raises ReminderChanged synchronously, with this control as sender.
			if (this.au != null)
			{
				this.au(this, e);
			}
		}
		#endregion

		#region ReminderSnooze event
		/// <summary>
		/// Fired when Reminder is snoozed.
		/// </summary>
		[C1Description("MisaViar.ReminderSnooze", "Fired when Reminder is snoozed.")]
		[C1Category("Reminder")]
		public event EventHandler<ReminderActionEventArgs> ReminderSnooze
		{
			// Subscribes into av.
			add
			{
				EventHandler<ReminderActionEventArgs> handler = this.av;
				EventHandler<ReminderActionEventArgs> newHandler;
				do
				{
					newHandler = handler;
					EventHandler<ReminderActionEventArgs> value2 = (EventHandler<ReminderActionEventArgs>)System.Delegate.Combine(newHandler, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<ReminderActionEventArgs>>(ref this.av, value2, newHandler);
				}
				while (handler != newHandler);
			}
			remove
			{
				EventHandler<ReminderActionEventArgs> handler = this.av;
				EventHandler<ReminderActionEventArgs> newHandler;
				do
				{
					newHandler = handler;
					EventHandler<ReminderActionEventArgs> value2 = (EventHandler<ReminderActionEventArgs>)System.Delegate.Remove(newHandler, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<ReminderActionEventArgs>>(ref this.av, value2, newHandler);
				}
				while (handler != newHandler);
			}
		}

		/// <summary>
		/// Raises the <see cref="ReminderSnooze"/> event.
		/// </summary>
		/// <param name="e">An <see cref="ReminderActionEventArgs"/> that contains the event data.</param>
		protected virtual void OnReminderSnooze(ReminderActionEventArgs e)
		{
			// Skips invocation when av is null.
			if (this.av != null)
			{
				this.av(this, e);
			}
		}
		#endregion

		#region ReminderRemoved event
		/// <summary>
		/// Fired when Reminder is removed.
		/// </summary>
		[C1Description("MisaViar.ReminderRemoved", "Fired when Reminder is removed.")]
		[C1Category("Reminder")]
		public event EventHandler<ReminderActionEventArgs> ReminderRemoved
		{
			// Subscribes into aw.
			add
			{
				EventHandler<ReminderActionEventArgs> handler = this.aw;
				EventHandler<ReminderActionEventArgs> newHandler;
				do
				{
					newHandler = handler;
					EventHandler<ReminderActionEventArgs> value2 = (EventHandler<ReminderActionEventArgs>)System.Delegate.Combine(newHandler, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<ReminderActionEventArgs>>(ref this.aw, value2, newHandler);
				}
				while (handler != newHandler);
			}
			remove
			{
				EventHandler<ReminderActionEventArgs> handler = this.aw;
				EventHandler<ReminderActionEventArgs> newHandler;
				do
				{
					newHandler = handler;
					EventHandler<ReminderActionEventArgs> value2 = (EventHandler<ReminderActionEventArgs>)System.Delegate.Remove(newHandler, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<ReminderActionEventArgs>>(ref this.aw, value2, newHandler);
				}
				while (handler != newHandler);
			}
		}

		/// <summary>
		/// Raises the <see cref="ReminderRemoved"/> event.
		/// </summary>
		/// <param name="e">An <see cref="ReminderActionEventArgs"/> that contains the event data.</param>
		protected virtual void OnReminderRemoved(ReminderActionEventArgs e)
		{
			// Calls aw's handlers in order when any are subscribed.
			if (this.aw != null)
			{
				this.aw(this, e);
			}
		}
		#endregion

		#region StartChanged event
		/// <summary>
		/// Occurs when the Start property value has been changed.
		/// </summary>
		[C1Category("Selection")]
		[C1Description("MisaViar.StartChanged", "Occurs when the Start property value has been changed.")]
		public event EventHandler<DateTimePropertyChangeEventArgs> StartChanged
		{
			// The two Selection events use DateTimePropertyChangeEventArgs. StartChanged keeps its
			// handlers in ax and EndChanged in ay, so each is subscribed to separately.
			add
			{
				EventHandler<DateTimePropertyChangeEventArgs> handler = this.ax;
				EventHandler<DateTimePropertyChangeEventArgs> newHandler;
				do
				{
					newHandler = handler;
					EventHandler<DateTimePropertyChangeEventArgs> value2 = (EventHandler<DateTimePropertyChangeEventArgs>)System.Delegate.Combine(newHandler, value);
					// Publishes the combined list only if ax is unchanged since the snapshot;
					// otherwise the loop retries from the newer list.
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<DateTimePropertyChangeEventArgs>>(ref this.ax, value2, newHandler);
				}
				while (handler != newHandler);
			}
			remove
			{
				EventHandler<DateTimePropertyChangeEventArgs> handler = this.ax;
				EventHandler<DateTimePropertyChangeEventArgs> newHandler;
				do
				{
					newHandler = handler;
					EventHandler<DateTimePropertyChangeEventArgs> value2 = (EventHandler<DateTimePropertyChangeEventArgs>)System.Delegate.Remove(newHandler, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<DateTimePropertyChangeEventArgs>>(ref this.ax, value2, newHandler);
				}
				while (handler != newHandler);
			}
		}

		/// <summary>
		/// Raises the <see cref="StartChanged" /> event.
		/// </summary>
		/// <param name="e">A <see cref="DateTimePropertyChangeEventArgs" /> that contains the event data.</param>
		protected virtual void OnStartChanged(DateTimePropertyChangeEventArgs e)
		{
			// Skips invocation when ax is null. The caller's arguments reach every handler
			// unchanged unless one of them modifies e.
			if (this.ax != null)
			{
				this.ax(this, e);
			}
		}
		#endregion

		#region EndChanged event
		/// <summary>
		/// Occurs when the End property value has been changed.
		/// </summary>
		[C1Description("MisaViar.EndChanged", "Occurs when the End property value has been changed.")]
		[C1Category("Selection")]
		public event EventHandler<DateTimePropertyChangeEventArgs> EndChanged
		{
			// Subscribes into ay with the same lock-free retry loop as StartChanged.
			add
			{
				EventHandler<DateTimePropertyChangeEventArgs> handler = this.ay;
				EventHandler<DateTimePropertyChangeEventArgs> newHandler;
				do
				{
					newHandler = handler;
					EventHandler<DateTimePropertyChangeEventArgs> value2 = (EventHandler<DateTimePropertyChangeEventArgs>)System.Delegate.Combine(newHandler, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<DateTimePropertyChangeEventArgs>>(ref this.ay, value2, newHandler);
				}
				while (handler != newHandler);
			}
			remove
			{
				EventHandler<DateTimePropertyChangeEventArgs> handler = this.ay;
				EventHandler<DateTimePropertyChangeEventArgs> newHandler;
				do
				{
					newHandler = handler;
					EventHandler<DateTimePropertyChangeEventArgs> value2 = (EventHandler<DateTimePropertyChangeEventArgs>)System.Delegate.Remove(newHandler, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<DateTimePropertyChangeEventArgs>>(ref this.ay, value2, newHandler);
				}
				while (handler != newHandler);
			}
		}

		/// <summary>
		/// Raises the <see cref="EndChanged" /> event.
		/// </summary>
		/// <param name="e">A <see cref="DateTimePropertyChangeEventArgs" /> that contains the event data.</param>
		protected virtual void OnEndChanged(DateTimePropertyChangeEventArgs e)
		{
			// Calls ay's handlers in subscription order when any are subscribed. An exception from
			// one of them stops the rest and reaches the caller.
			if (this.ay != null)
			{
				this.ay(this, e);
			}
		}
		#endregion
	}
	#endregion
}
