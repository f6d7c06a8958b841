// Written from its callers (in no part): a storage of appointments that the schedule's export command can
// take as its parameter, to export only that storage's appointments (MisaViar.Export).
using System.Collections.Generic;

namespace C1.MisaVia
{
    /// <summary>A storage whose appointments can be exported on their own.</summary>
    public interface IAppointmentStorage
    {
        /// <summary>Gets the storage's appointments.</summary>
        AppointmentCollection Appointments { get; }
    }
}
