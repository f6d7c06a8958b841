/*
 * Defines eight endpoints under the "Sizer/" name prefix, each with a request and response, for
 * changing a grid's columns, rows, sizes and selection over a design-time data pipe. Each endpoint
 * class names its route, builds its request or response from an IDataPipeReader, and hands out a
 * Sender struct that wraps an IRequestSender. A caller gets a Sender from GetSender and calls
 * SendRequest with the grid instance and arguments. The Sender then builds the matching request
 * and sends it under the endpoint's Name. Requests write their fields by name in WriteProperties
 * and read them back under the same names in ReadProperties, and every response declares no fields
 * of its own.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol;

namespace C1.Win.Design.Protocol.Endpoints.Sizer
{
    #region InsertCol
    /// <summary>
    /// Inserts column into a grid.
    /// </summary>
    [ExportEndpoint]
    [Shared]
    public class InsertColEndpoint : Endpoint<InsertColRequest, InsertColResponse>
    {
        /// <summary>
        /// Sender passes this string as the route for each request, so the receiving side has to
        /// map the same text to this endpoint; changing it alters the contract between both ends.
        /// </summary>
        public override string Name => "Sizer/InsertCol";

        /// <summary>
        /// Rebuilds an incoming request through the reader constructor, the counterpart of the
        /// argument constructor that Sender uses for outgoing requests.
        /// </summary>
        protected override InsertColRequest CreateRequest(IDataPipeReader reader) => new InsertColRequest(reader);

        /// <summary>
        /// InsertColResponse reads no fields of its own, so this only wraps the reader in the
        /// response type.
        /// </summary>
        protected override InsertColResponse CreateResponse(IDataPipeReader reader) => new InsertColResponse(reader);

        /// <summary>
        /// Returns a new struct on each call holding just two references, so creating one per use
        /// costs little.
        /// </summary>
        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        /// <summary>
        /// Value type with two readonly references; default(Sender) skips the constructor and
        /// leaves both null, so SendRequest on it throws NullReferenceException. Create instances
        /// through GetSender or the constructor.
        /// </summary>
        public struct Sender
        {
            private readonly InsertColEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(InsertColEndpoint endpoint, IRequestSender requestSender)
            {
                // The null checks run here so that a missing endpoint or sender fails when the
                // Sender is built rather than later inside SendRequest.
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// The request constructor rejects a null instance with ArgumentNullException before
            /// anything is sent; otherwise this returns whatever response the request sender yields
            /// for this endpoint's Name.
            /// </summary>
            public InsertColResponse SendRequest(object instance, int param) =>
                _requestSender.SendRequest<InsertColRequest, InsertColResponse>(_endpoint.Name, new InsertColRequest(instance, param));
        }
    }

    /// <summary>
    /// Carries the target object and an integer Param for the InsertCol route; Param is passed
    /// through exactly as given, with no range check in this class.
    /// </summary>
    public class InsertColRequest : Request
    {
        /// <summary>
        /// Leaves Instance null and Param 0, since the null check in the other constructor does not
        /// apply on this path.
        /// </summary>
        public InsertColRequest()
        {
        }

        public InsertColRequest(
            object instance, int param)
        {
            // Instance is required, but Param may be any int, including 0 or a negative value,
            // because nothing here checks it.
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
            Param = param;
        }

        /// <summary>
        /// CreateRequest uses this decoding path; the values come from whatever the sending side's
        /// WriteProperties put on the pipe.
        /// </summary>
        public InsertColRequest(IDataPipeReader reader)
            : base(reader)
        {
        }

        /// <summary>
        /// The setters are private, so after construction only ReadProperties changes these values.
        /// </summary>
        public object Instance { get; private set; }

        public int Param { get; private set; }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Keys come from nameof, so renaming a property changes its key on the pipe, and both
            // ends must be rebuilt together.
            Instance = reader.ReadObject(nameof(Instance));
            // The default 0 here matches the 0 given to WriteIfNotDefault, so a Param of 0 that is
            // left off the pipe still reads back as 0; for example, Param 2 is written and read
            // back as 2, and Param 0 is skipped and read back as 0.
            Param = reader.ReadInt32OrDefault(nameof(Param), 0);
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Instance), Instance);
            // Param is skipped when it equals 0; changing this default without the one in
            // ReadProperties would make a skipped value read back as something else.
            writer.WriteIfNotDefault(nameof(Param), Param, 0);
        }
    }

    /// <summary>
    /// Declares no fields of its own, so the reply carries nothing beyond what the Response base
    /// handles.
    /// </summary>
    public class InsertColResponse : Response
    {
        /// <summary>
        /// The constructor is private, so outside code gets instances only from Empty or the reader
        /// constructor.
        /// </summary>
        private InsertColResponse()
        {
        }

        public InsertColResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        /// <summary>
        /// A single shared instance, created once when the class is first used, that can be
        /// returned instead of allocating a new empty response.
        /// </summary>
        public static InsertColResponse Empty { get; } = new InsertColResponse();

        /// <summary>
        /// Empty because the response has no fields; a new field must be read here under the same
        /// name that WriteProperties writes it.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        /// <summary>
        /// Writes nothing; keep this in step with ReadProperties if fields are ever added.
        /// </summary>
        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }
    }
    #endregion
    #region InsertRow
    /// <summary>
    /// Inserts rows into a grid.
    /// </summary>
    [ExportEndpoint]
    [Shared]
    public class InsertRowEndpoint :
        Endpoint<InsertRowRequest, InsertRowResponse>
    {
        /// <summary>
        /// Route key for the InsertRow messages; it must differ from every other endpoint's Name so
        /// that requests reach this endpoint.
        /// </summary>
        public override string Name => "Sizer/InsertRow";

        protected override InsertRowRequest CreateRequest(IDataPipeReader reader) => new InsertRowRequest(reader);

        protected override InsertRowResponse CreateResponse(IDataPipeReader reader) => new InsertRowResponse(reader);

        /// <summary>
        /// Works the same as InsertColEndpoint.GetSender, but returns this endpoint's own Sender
        /// type.
        /// </summary>
        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        public struct Sender
        {
            private readonly InsertRowEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(InsertRowEndpoint endpoint, IRequestSender requestSender)
            {
                // A Sender built with a null argument throws here, so a Sender made through this
                // constructor always holds both references.
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// Same call shape as the column insert, but sent under "Sizer/InsertRow" with an
            /// InsertRowRequest.
            /// </summary>
            public InsertRowResponse SendRequest(object instance, int param) =>
                _requestSender.SendRequest<InsertRowRequest, InsertRowResponse>(_endpoint.Name, new InsertRowRequest(instance, param));
        }
    }

    /// <summary>
    /// Has the same layout as InsertColRequest, with an object Instance and an int Param, but is a
    /// separate type, so the two cannot be swapped in SendRequest's generic arguments.
    /// </summary>
    public class InsertRowRequest : Request
    {
        public InsertRowRequest()
        {
        }

        public InsertRowRequest(
            object instance, int param)
        {
            // A null instance fails here before any pipe traffic; Param is stored unchecked.
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
            Param = param;
        }

        public InsertRowRequest(IDataPipeReader reader)
            : base(reader)
        {
        }

        public object Instance { get; private set; }

        public int Param { get; private set; }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Instance = reader.ReadObject(nameof(Instance));
            // A Param that was omitted because it was 0 reads back as 0, keeping the round trip
            // exact for every int value.
            Param = reader.ReadInt32OrDefault(nameof(Param), 0);
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Instance), Instance);
            writer.WriteIfNotDefault(nameof(Param), Param, 0);
        }
    }

    /// <summary>
    /// Empty reply for InsertRow; like the other responses, it reads and writes nothing.
    /// </summary>
    public class InsertRowResponse : Response
    {
        private InsertRowResponse()
        {
        }

        public InsertRowResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        /// <summary>
        /// Reused empty reply, built once when the class is first used.
        /// </summary>
        public static InsertRowResponse Empty { get; } = new InsertRowResponse();

        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }
    }
    #endregion
    #region RemoveCol
    /// <summary>
    /// Removes column from a grid.
    /// </summary>
    [ExportEndpoint]
    [Shared]
    public class RemoveColEndpoint :
        Endpoint<RemoveColRequest, RemoveColResponse>
    {
        /// <summary>
        /// Route key for the RemoveCol messages; Sender and the receiving side must agree on this
        /// exact text.
        /// </summary>
        public override string Name => "Sizer/RemoveCol";

        protected override RemoveColRequest CreateRequest(IDataPipeReader reader) => new RemoveColRequest(reader);

        protected override RemoveColResponse CreateResponse(IDataPipeReader reader) => new RemoveColResponse(reader);

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        public struct Sender
        {
            private readonly RemoveColEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(RemoveColEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// The null instance check happens inside the RemoveColRequest constructor, so a bad
            /// argument throws before the request sender is called.
            /// </summary>
            public RemoveColResponse SendRequest(object instance, int param) =>
                _requestSender.SendRequest<RemoveColRequest, RemoveColResponse>(_endpoint.Name, new RemoveColRequest(instance, param));
        }
    }

    /// <summary>
    /// Holds the same two fields as the insert requests; only the endpoint name tells the receiver
    /// which action to run.
    /// </summary>
    public class RemoveColRequest : Request
    {
        public RemoveColRequest()
        {
        }

        public RemoveColRequest(
            object instance, int param)
        {
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
            Param = param;
        }

        public RemoveColRequest(IDataPipeReader reader)
            : base(reader)
        {
        }

        public object Instance { get; private set; }

        public int Param { get; private set; }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Instance = reader.ReadObject(nameof(Instance));
            // Reads Instance first and then Param, by name, with 0 as the fallback for an omitted
            // Param.
            Param = reader.ReadInt32OrDefault(nameof(Param), 0);
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Instance), Instance);
            // Skips Param when it is 0, which ReadProperties treats as the same value.
            writer.WriteIfNotDefault(nameof(Param), Param, 0);
        }
    }

    public class RemoveColResponse : Response
    {
        private RemoveColResponse()
        {
        }

        public RemoveColResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        /// <summary>
        /// Shared empty reply for RemoveCol, created once when the class is first used.
        /// </summary>
        public static RemoveColResponse Empty { get; } = new RemoveColResponse();

        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }
    }
    #endregion
    #region RemoveRow
    /// <summary>
    /// Removes rows from a grid.
    /// </summary>
    [ExportEndpoint]
    [Shared]
    public class RemoveRowEndpoint :
        Endpoint<RemoveRowRequest, RemoveRowResponse>
    {
        /// <summary>
        /// Route key for the RemoveRow messages; it must stay identical on both ends of the pipe.
        /// </summary>
        public override string Name => "Sizer/RemoveRow";

        protected override RemoveRowRequest CreateRequest(IDataPipeReader reader) => new RemoveRowRequest(reader);

        protected override RemoveRowResponse CreateResponse(IDataPipeReader reader) => new RemoveRowResponse(reader);

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        public struct Sender
        {
            private readonly RemoveRowEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(RemoveRowEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// Returns the response the request sender yields for "Sizer/RemoveRow"; the response
            /// holds no data of its own.
            /// </summary>
            public RemoveRowResponse SendRequest(object instance, int param) =>
                _requestSender.SendRequest<RemoveRowRequest, RemoveRowResponse>(_endpoint.Name, new RemoveRowRequest(instance, param));
        }
    }

    /// <summary>
    /// Request for the RemoveRow route, with an object Instance and an int Param that is not
    /// validated here.
    /// </summary>
    public class RemoveRowRequest : Request
    {
        public RemoveRowRequest()
        {
        }

        public RemoveRowRequest(
            object instance, int param)
        {
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
            Param = param;
        }

        public RemoveRowRequest(IDataPipeReader reader)
            : base(reader)
        {
        }

        public object Instance { get; private set; }

        public int Param { get; private set; }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Instance = reader.ReadObject(nameof(Instance));
            // Param falls back to 0 when absent, matching the default used in WriteProperties.
            Param = reader.ReadInt32OrDefault(nameof(Param), 0);
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Instance), Instance);
            writer.WriteIfNotDefault(nameof(Param), Param, 0);
        }
    }

    public class RemoveRowResponse : Response
    {
        private RemoveRowResponse()
        {
        }

        public RemoveRowResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        /// <summary>
        /// Single reusable empty RemoveRow reply.
        /// </summary>
        public static RemoveRowResponse Empty { get; } = new RemoveRowResponse();

        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }
    }
    #endregion
    #region SetColSizes
    /// <summary>
    /// Sets sizes of all columns in a grid.
    /// </summary>
    [ExportEndpoint]
    [Shared]
    public class SetColSizesEndpoint :
        Endpoint<SetColSizesRequest, SetColSizesResponse>
    {
        /// <summary>
        /// Route key for the SetColSizes messages, the first route here whose payload is an int
        /// array rather than a single int.
        /// </summary>
        public override string Name => "Sizer/SetColSizes";

        protected override SetColSizesRequest CreateRequest(IDataPipeReader reader) => new SetColSizesRequest(reader);

        protected override SetColSizesResponse CreateResponse(IDataPipeReader reader) => new SetColSizesResponse(reader);

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        public struct Sender
        {
            private readonly SetColSizesEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(SetColSizesEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// Both instance and param must be non-null, or the request constructor throws
            /// ArgumentNullException before sending.
            /// </summary>
            public SetColSizesResponse SendRequest(object instance, int[] param) =>
                _requestSender.SendRequest<SetColSizesRequest, SetColSizesResponse>(_endpoint.Name, new SetColSizesRequest(instance, param));
        }
    }

    /// <summary>
    /// Carries the target object and an int array named Param; its length and values are passed
    /// through without checks.
    /// </summary>
    public class SetColSizesRequest : Request
    {
        public SetColSizesRequest()
        {
        }

        public SetColSizesRequest(
            object instance,          
            int[] param)
        {
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
            // A null array is rejected, but an empty array is accepted and sent as a zero-length
            // array.
            Param = param ?? throw new ArgumentNullException(nameof(param));
        }

        public SetColSizesRequest(IDataPipeReader reader)
            : base(reader)
        {
        }

        public object Instance { get; private set; }

        /// <summary>
        /// Holds the array reference it was given rather than a copy, so changing that array before
        /// sending changes what gets written.
        /// </summary>
        public int[] Param { get; private set; }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Instance = reader.ReadObject(nameof(Instance));
            // Each element is read as an int with a null name, which mirrors the unnamed w.Write
            // calls in WriteProperties; for example, {20, 35, 40} comes back as an int[3] holding
            // the same values.
            Param = reader.ReadArray<int>(nameof(Param), r => r.ReadInt32(null));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Instance), Instance);
            // Writes the array under the "Param" key, with each element passed to w.Write as an
            // int; the element reader in ReadProperties must stay ReadInt32 to match.
            writer.WriteArray(nameof(Param), Param, (w, v) => { w.Write(v); });
        }
    }

    public class SetColSizesResponse : Response
    {
        private SetColSizesResponse()
        {
        }

        public SetColSizesResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        /// <summary>
        /// Shared empty SetColSizes reply, created once when the class is first used.
        /// </summary>
        public static SetColSizesResponse Empty { get; } = new SetColSizesResponse();

        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }
    }
    #endregion
    #region SetRowSizes
    /// <summary>
    /// Sets sizes of all rows in a grid.
    /// </summary>
    [ExportEndpoint]
    [Shared]
    public class SetRowSizesEndpoint :
        Endpoint<SetRowSizesRequest, SetRowSizesResponse>
    {
        /// <summary>
        /// Route key for the SetRowSizes messages; apart from this name and the type names, the
        /// shape matches SetColSizes.
        /// </summary>
        public override string Name => "Sizer/SetRowSizes";

        protected override SetRowSizesRequest CreateRequest(IDataPipeReader reader) => new SetRowSizesRequest(reader);

        protected override SetRowSizesResponse CreateResponse(IDataPipeReader reader) => new SetRowSizesResponse(reader);

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        public struct Sender
        {
            private readonly SetRowSizesEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(SetRowSizesEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// Sends an int array with the instance; both must be non-null for the request to be
            /// built.
            /// </summary>
            public SetRowSizesResponse SendRequest(object instance, int[] param) =>
                _requestSender.SendRequest<SetRowSizesRequest, SetRowSizesResponse>(_endpoint.Name, new SetRowSizesRequest(instance, param));
        }
    }

    public class SetRowSizesRequest : Request
    {
        public SetRowSizesRequest()
        {
        }

        public SetRowSizesRequest(
            object instance,          
            int[] param)
        {
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
            // Like the column version, this allows an empty array and rejects null.
            Param = param ?? throw new ArgumentNullException(nameof(param));
        }

        public SetRowSizesRequest(IDataPipeReader reader)
            : base(reader)
        {
        }

        public object Instance { get; private set; }

        public int[] Param { get; private set; }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Instance = reader.ReadObject(nameof(Instance));
            // Rebuilds the array element by element using the same unnamed int reader that
            // SetColSizesRequest uses.
            Param = reader.ReadArray<int>(nameof(Param), r => r.ReadInt32(null));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Instance), Instance);
            // Element writer paired with ReadInt32 in ReadProperties; changing the element type on
            // one side alone breaks the round trip.
            writer.WriteArray(nameof(Param), Param, (w, v) => { w.Write(v); });
        }
    }

    public class SetRowSizesResponse : Response
    {
        private SetRowSizesResponse()
        {
        }

        public SetRowSizesResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        /// <summary>
        /// Reusable empty SetRowSizes reply.
        /// </summary>
        public static SetRowSizesResponse Empty { get; } = new SetRowSizesResponse();

        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }
    }
    #endregion
    #region SetSelectedObjects
    /// <summary>
    /// Sets the selected rows or columns of a grid.
    /// </summary>
    [ExportEndpoint]
    [Shared]
    public class SetSelectedObjectsEndpoint :
        Endpoint<SetSelectedObjectsRequest, SetSelectedObjectsResponse>
    {
        /// <summary>
        /// Route key for the SetSelectedObjects messages, the only route here that sends a flag
        /// together with an array.
        /// </summary>
        public override string Name => "Sizer/SetSelectedObjects";

        protected override SetSelectedObjectsRequest CreateRequest(IDataPipeReader reader) => new SetSelectedObjectsRequest(reader);

        protected override SetSelectedObjectsResponse CreateResponse(IDataPipeReader reader) => new SetSelectedObjectsResponse(reader);

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        public struct Sender
        {
            private readonly SetSelectedObjectsEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(SetSelectedObjectsEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// Packs the instance, the isRows flag and the index array into one request, and throws
            /// before sending if the instance or the array is null.
            /// </summary>
            public SetSelectedObjectsResponse SendRequest(object instance, bool isRows, int[] selectedIndexes) =>
                _requestSender.SendRequest<SetSelectedObjectsRequest, SetSelectedObjectsResponse>(_endpoint.Name, new SetSelectedObjectsRequest(instance, isRows, selectedIndexes));
        }
    }

    /// <summary>
    /// Combines a flag that picks rows or columns with the list of selected indexes; the indexes
    /// are not range-checked here.
    /// </summary>
    public class SetSelectedObjectsRequest : Request
    {
        public SetSelectedObjectsRequest()
        {
        }

        public SetSelectedObjectsRequest(
            object instance,          
            bool isRows,          
            int[] selectedIndexes)
        {
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
            // IsRows is stored as given; false is its default and is also what an unread field
            // falls back to.
            IsRows = isRows;
            // A null array is rejected, while an empty array is allowed through and written as a
            // zero-length array.
            SelectedIndexes = selectedIndexes ?? throw new ArgumentNullException(nameof(selectedIndexes));
        }

        public SetSelectedObjectsRequest(IDataPipeReader reader)
            : base(reader)
        {
        }

        public object Instance { get; private set; }

        /// <summary>
        /// Set to true for rows; false is written as nothing and read back as false.
        /// </summary>
        public bool IsRows { get; private set; }

        public int[] SelectedIndexes { get; private set; }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Instance = reader.ReadObject(nameof(Instance));
            // Falls back to false when the key is missing, which pairs with WriteIfNotFalse
            // skipping false values; for example, isRows true is written and read back as true,
            // and false is skipped and read back as false.
            IsRows = reader.ReadBooleanOrFalse(nameof(IsRows));
            // The indexes are read as unnamed ints in the same order they were written, so {1, 3}
            // comes back as {1, 3}.
            SelectedIndexes = reader.ReadArray<int>(nameof(SelectedIndexes), r => r.ReadInt32(null));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Instance), Instance);
            // Writes IsRows only when it is true, which keeps the pipe smaller in the common false
            // case without changing the decoded value.
            writer.WriteIfNotFalse(nameof(IsRows), IsRows);
            // Each index is written as a bare int, matching r.ReadInt32(null) in ReadProperties.
            writer.WriteArray(nameof(SelectedIndexes), SelectedIndexes, (w, v) => { w.Write(v); });
        }
    }

    public class SetSelectedObjectsResponse : Response
    {
        private SetSelectedObjectsResponse()
        {
        }

        public SetSelectedObjectsResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        /// <summary>
        /// Shared empty SetSelectedObjects reply.
        /// </summary>
        public static SetSelectedObjectsResponse Empty { get; } = new SetSelectedObjectsResponse();

        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }
    }
    #endregion
    #region UpdateGrid
    /// <summary>
    /// Updates the grid.
    /// </summary>
    [ExportEndpoint]
    [Shared]
    public class UpdateGridEndpoint :
        Endpoint<UpdateGridRequest, UpdateGridResponse>
    {
        /// <summary>
        /// Route key for the UpdateGrid messages, which carry only the instance and no other
        /// arguments.
        /// </summary>
        public override string Name => "Sizer/UpdateGrid";

        protected override UpdateGridRequest CreateRequest(IDataPipeReader reader) => new UpdateGridRequest(reader);

        protected override UpdateGridResponse CreateResponse(IDataPipeReader reader) => new UpdateGridResponse(reader);

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        public struct Sender
        {
            private readonly UpdateGridEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(UpdateGridEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// Builds a request holding only the instance, which must be non-null; there is no
            /// extra parameter to validate.
            /// </summary>
            public UpdateGridResponse SendRequest(object instance) =>
                _requestSender.SendRequest<UpdateGridRequest, UpdateGridResponse>(_endpoint.Name, new UpdateGridRequest(instance));
        }
    }

    /// <summary>
    /// The simplest request in this group, with a single Instance field.
    /// </summary>
    public class UpdateGridRequest : Request
    {
        public UpdateGridRequest()
        {
        }

        public UpdateGridRequest(
            object instance)
        {
            // Rejects a null instance so that a request built this way always names a target.
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
        }

        public UpdateGridRequest(IDataPipeReader reader)
            : base(reader)
        {
        }

        public object Instance { get; private set; }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Reads Instance under its nameof key, the only field this request has.
            Instance = reader.ReadObject(nameof(Instance));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            // Writes only Instance, keyed by nameof, which pairs with ReadProperties.
            writer.WriteObject(nameof(Instance), Instance);
        }
    }

    public class UpdateGridResponse : Response
    {
        private UpdateGridResponse()
        {
        }

        public UpdateGridResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        /// <summary>
        /// Single shared empty reply for UpdateGrid, created once when the class is first used.
        /// </summary>
        public static UpdateGridResponse Empty { get; } = new UpdateGridResponse();

        /// <summary>
        /// Nothing to read, because UpdateGridResponse declares no fields.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }
    }
    #endregion
}
