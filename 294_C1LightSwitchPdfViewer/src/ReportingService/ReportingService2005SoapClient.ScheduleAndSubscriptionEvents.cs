/*
 * Provides the completion events for this client's schedule, subscription, query-preparation and
 * extension-settings operations, and the two helpers that maintain their handler lists. Each
 * event's add and remove accessors pass a delegate reference and the incoming handler to
 * AddCompletedHandler or RemoveCompletedHandler. Those helpers are static and generic over the
 * event-args type, so one pair serves every event here whatever its args type. Both use a
 * compare-and-swap retry loop, so subscribers on different threads can attach or detach
 * concurrently without a lock and without losing each other's changes.
 */
namespace C1.LightSwitch.PdfViewer.ReportingService
{
    using System.Collections.Generic;
    using System.ServiceModel;
    using System;

    public partial class ReportingService2005SoapClient : System.ServiceModel.ClientBase<ReportingService2005Soap>, ReportingService2005Soap {
        /// <summary>
        /// Operations with no result to report, such as deletes, pauses, resumes and property
        /// setters, use plain AsyncCompletedEventArgs, while operations that return data use a
        /// dedicated args type.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteReportHistorySnapshotCompleted {
            add { AddCompletedHandler(ref fr, value); }
            remove { RemoveCompletedHandler(ref fr, value); }
        }

        /// <summary>
        /// Routing through the generic helper lets this event keep its typed
        /// FindItemsCompletedEventArgs with no cast at the subscriber.
        /// </summary>
        public event System.EventHandler<FindItemsCompletedEventArgs> FindItemsCompleted {
            add { AddCompletedHandler(ref fs, value); }
            remove { RemoveCompletedHandler(ref fs, value); }
        }

        public event System.EventHandler<CreateScheduleCompletedEventArgs> CreateScheduleCompleted {
            add { AddCompletedHandler(ref ft, value); }
            remove { RemoveCompletedHandler(ref ft, value); }
        }

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteScheduleCompleted {
            add { AddCompletedHandler(ref fu, value); }
            remove { RemoveCompletedHandler(ref fu, value); }
        }

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetSchedulePropertiesCompleted {
            add { AddCompletedHandler(ref fv, value); }
            remove { RemoveCompletedHandler(ref fv, value); }
        }

        public event System.EventHandler<GetSchedulePropertiesCompletedEventArgs> GetSchedulePropertiesCompleted {
            add { AddCompletedHandler(ref fw, value); }
            remove { RemoveCompletedHandler(ref fw, value); }
        }

        public event System.EventHandler<ListScheduledReportsCompletedEventArgs> ListScheduledReportsCompleted {
            add { AddCompletedHandler(ref fx, value); }
            remove { RemoveCompletedHandler(ref fx, value); }
        }

        public event System.EventHandler<ListSchedulesCompletedEventArgs> ListSchedulesCompleted {
            add { AddCompletedHandler(ref fy, value); }
            remove { RemoveCompletedHandler(ref fy, value); }
        }

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> PauseScheduleCompleted {
            add { AddCompletedHandler(ref fz, value); }
            remove { RemoveCompletedHandler(ref fz, value); }
        }

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ResumeScheduleCompleted {
            add { AddCompletedHandler(ref ga, value); }
            remove { RemoveCompletedHandler(ref ga, value); }
        }

        public event System.EventHandler<CreateSubscriptionCompletedEventArgs> CreateSubscriptionCompleted {
            add { AddCompletedHandler(ref gb, value); }
            remove { RemoveCompletedHandler(ref gb, value); }
        }

        public event System.EventHandler<CreateDataDrivenSubscriptionCompletedEventArgs> CreateDataDrivenSubscriptionCompleted {
            add { AddCompletedHandler(ref gc, value); }
            remove { RemoveCompletedHandler(ref gc, value); }
        }

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetSubscriptionPropertiesCompleted {
            add { AddCompletedHandler(ref gd, value); }
            remove { RemoveCompletedHandler(ref gd, value); }
        }

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetDataDrivenSubscriptionPropertiesCompleted {
            add { AddCompletedHandler(ref ge, value); }
            remove { RemoveCompletedHandler(ref ge, value); }
        }

        public event System.EventHandler<GetSubscriptionPropertiesCompletedEventArgs> GetSubscriptionPropertiesCompleted {
            add { AddCompletedHandler(ref gf, value); }
            remove { RemoveCompletedHandler(ref gf, value); }
        }

        public event System.EventHandler<GetDataDrivenSubscriptionPropertiesCompletedEventArgs> GetDataDrivenSubscriptionPropertiesCompleted {
            add { AddCompletedHandler(ref gg, value); }
            remove { RemoveCompletedHandler(ref gg, value); }
        }

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteSubscriptionCompleted {
            add { AddCompletedHandler(ref gh, value); }
            remove { RemoveCompletedHandler(ref gh, value); }
        }

        /// <summary>
        /// Like the events above, this one only adds and removes handlers; raising it and filling
        /// the args is not done in these accessors.
        /// </summary>
        public event System.EventHandler<PrepareQueryCompletedEventArgs> PrepareQueryCompleted {
            add { AddCompletedHandler(ref gi, value); }
            remove { RemoveCompletedHandler(ref gi, value); }
        }

        public event System.EventHandler<GetExtensionSettingsCompletedEventArgs> GetExtensionSettingsCompleted {
            add { AddCompletedHandler(ref gj, value); }
            remove { RemoveCompletedHandler(ref gj, value); }
        }

        public event System.EventHandler<ValidateExtensionSettingsCompletedEventArgs> ValidateExtensionSettingsCompleted {
            add { AddCompletedHandler(ref gk, value); }
            remove { RemoveCompletedHandler(ref gk, value); }
        }

        public event System.EventHandler<ListSubscriptionsCompletedEventArgs> ListSubscriptionsCompleted {
            add { AddCompletedHandler(ref gl, value); }
            remove { RemoveCompletedHandler(ref gl, value); }
        }

        /// <summary>
        /// This is the last event in the group, and it goes through the same helper pair as every
        /// event above.
        /// </summary>
        public event System.EventHandler<ListSubscriptionsUsingDataSourceCompletedEventArgs> ListSubscriptionsUsingDataSourceCompleted {
            add { AddCompletedHandler(ref gm, value); }
            remove { RemoveCompletedHandler(ref gm, value); }
        }

        /// <summary>
        /// Builds a new combined delegate rather than changing the existing one, then publishes it
        /// only if no other thread changed the list in between. For example, if threads adding A
        /// and B both read an empty list, one CompareExchange succeeds with A, the other fails and
        /// retries, combining B onto A, so the list ends with both.
        /// </summary>
        private static void AddCompletedHandler<TArgs>(ref System.EventHandler<TArgs> handlers, System.EventHandler<TArgs> value) where TArgs : System.EventArgs {
            System.EventHandler<TArgs> current = handlers;
            System.EventHandler<TArgs> previous;
            do {
                previous = current;
                // Delegate.Combine returns a new invocation list and leaves previous untouched, so
                // a failed exchange discards nothing anyone else can see; combining onto a null
                // list yields value itself.
                System.EventHandler<TArgs> combined = (System.EventHandler<TArgs>)System.Delegate.Combine(previous, value);
                // CompareExchange writes combined only when the stored reference still equals
                // previous, and it returns what was stored; if that differs, the loop retries
                // using the newer list as its base.
                current = System.Threading.Interlocked.CompareExchange(ref handlers, combined, previous);
            } while (!object.ReferenceEquals(current, previous));
        }

        /// <summary>
        /// Mirrors AddCompletedHandler but builds the reduced list with Delegate.Remove, retrying
        /// whenever another thread has swapped the list since it was read.
        /// </summary>
        private static void RemoveCompletedHandler<TArgs>(ref System.EventHandler<TArgs> handlers, System.EventHandler<TArgs> value) where TArgs : System.EventArgs {
            System.EventHandler<TArgs> current = handlers;
            System.EventHandler<TArgs> previous;
            do {
                previous = current;
                // Delegate.Remove drops the last occurrence of value; if value is absent the same
                // list comes back, and removing the only handler yields null. For example,
                // removing A from the list A, B, A leaves A, B.
                System.EventHandler<TArgs> remaining = (System.EventHandler<TArgs>)System.Delegate.Remove(previous, value);
                // A mismatch here means a concurrent add or remove won the race, so the removal is
                // recomputed against that newer list rather than overwriting it.
                current = System.Threading.Interlocked.CompareExchange(ref handlers, remaining, previous);
            } while (!object.ReferenceEquals(current, previous));
        }
    }
}
