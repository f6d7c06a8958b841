using System;
using System.Globalization;
using System.Xml;
using System.ComponentModel.Design;
using C1.Util.Xml.Serialization;
using System.ComponentModel;

namespace C1.Data.SchemaObjects
{
	/// <summary>
	/// A collection of connections
	/// </summary>
	public class ConnectionCollection : System.Collections.CollectionBase, C1.Util.Xml.Serialization.IMemberTypeEncoder
	{
		
        private Schema _Schema;
        private bool _IsDynamic;

        /// <summary>
        /// Type/text conversion goes through the shared static table built in the static
        /// constructor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string TypeToString(object o)
        {
            return _je.TypeToString(o);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Type StringToType(string str)
        {
            return _je.StringToType(str);
        }

        static MemberTypeEncoderHelper _je;

        /// <summary>
        /// Built once per process and shared by every collection. Each connection type is paired
        /// with a short key ("oledb") and with its full type-name text, and
        /// TypeToString/StringToType resolve through this table.
        /// </summary>
        static ConnectionCollection()
        {
            object[,] s = new object[,]{
                
                {typeof(C1OleDbConnection), "oledb"},
                {typeof(C1OleDbConnection), "C1.Data.SchemaObjects.C1OleDbConnection"},
                {typeof(C1OracleConnection), "oracle"},
                {typeof(C1OracleConnection), "C1.Data.SchemaObjects.C1OracleConnection"},
                {typeof(C1MSOracleConnection), "msoracle"},
                {typeof(C1MSOracleConnection), "C1.Data.SchemaObjects.C1MSOracleConnection"},
                {typeof(C1SqlServerConnection), "sqlserver"},
                {typeof(C1SqlServerConnection), "C1.Data.SchemaObjects.C1SqlServerConnection"},
                {typeof(C1SqlServerCeConnection), "sqlserverce"},
                {typeof(C1SqlServerCeConnection), "C1.Data.SchemaObjects.C1SqlServerCeConnection"},
                {typeof(C1CustomConnection), "custom"},
                {typeof(C1CustomConnection), "C1.Data.SchemaObjects.C1CustomConnection"},
            };
            _je = new MemberTypeEncoderHelper(s);
        }       

        
        /// <summary>
        /// Constructor, only to be called internally by the schema object.
        /// </summary>
        internal ConnectionCollection( Schema schema )
		{
            _Schema = schema;
        }

        /// <summary>
        /// Returns the connection at the specified index.
        /// </summary>
        /// <returns>A connection at the specified index.</returns>
        public Connection this[int index]
		{
			get { return (Connection) List[index];}
		}
        /// <summary>
        /// Return index of a connection with a name in the collection, ignoring case.
        /// </summary>
        public int IndexOf( string name )
		{
			// Compares case-insensitively under the invariant culture, so "Main" and "MAIN" match.
			// With duplicate names the lowest index wins. Returns -1 when nothing matches.
			for ( int i = 0; i<this.Count; i++)
				if ( String.Compare(this[i].Name, name, true, CultureInfo.InvariantCulture) == 0)
					return i;
			return -1;
		}
        /// <summary>
        /// Returns the index of a connection in the collection.
        /// </summary>
        public int IndexOf( Connection conn )
        {
            // Compares references, so a distinct instance with the same name is not found. The
            // object casts keep any == overload from applying.
            for ( int i = 0; i<this.Count; i++)
                if ( (object)this[i] == (object)conn )
                    return i;
            return -1;
        }

        /// <summary>
        /// Test if a connection exists in the collection
        /// </summary>
        public bool Contains( String name )
        {
            return IndexOf(name) >= 0 ;
        }

        /// <summary>
        /// Returns a connection with the specified name.
        /// </summary>
        public Connection this[string name]
		{
			get 
			{
				int i = IndexOf(name);

				// An unknown name gives null rather than an exception.
				if (i == - 1)
                    return null;
				return this[i];  
			}
		}


        /// <summary>
        /// Adds a new connection to the collection.
        /// </summary>
        public void Add(Connection obj)
		{
            // A dynamic collection rejects a connection that already belongs to a schema. A null
            // argument throws here when dynamic; otherwise CollectionBase validation rejects it.
            if ( _IsDynamic && obj.Schema != null ) 
                throw new InvalidOperationException(Messages.DynamicConnectionCreationError);
			List.Add(obj);
		}
        /// <summary>
        /// Inserts a connection at the specified index.
        /// </summary>
        public void Insert(int index, Connection obj)
		{
            if ( _IsDynamic && obj.Schema != null ) 
                throw new InvalidOperationException(Messages.DynamicConnectionCreationError);
			List.Insert(index, obj);
		}
        /// <summary>
        /// Removes the specified connection from the collection.
        /// </summary>
        public void Remove(Connection obj)
		{
			List.Remove(obj);
		}
        /// <summary>
        /// Copies the entire Collection to a one-dimensional Array, starting at the specified index of the target array.
        /// </summary>
        public void CopyTo(Connection[] array, int index)
		{
			List.CopyTo(array, index);
		}

        /// <summary>
        /// Registers the inserted connection with the schema manager.
        /// </summary>
        /// <param name="index">The index at which to insert value.</param>
        /// <param name="value">The new value of the element at index.</param>
        protected override void OnInsertComplete(int index, object value)
        {
            // Runs after every successful Add or Insert, so each connection in the list is
            // registered with SchemaManager.
            Connection conn = (Connection) value;
            SchemaManager.NotifyConnectionInserted( conn );
        }
        /// <summary>
        /// Unregisters the removed connection from the schema manager.
        /// </summary>
        /// <param name="index">The index at which to remove value.</param>
        /// <param name="value">The value of the element to remove from index.</param>
        protected override void OnRemoveComplete(int index, object value)
        {
            // Reached by Remove and RemoveAt. Clear goes through OnClear/OnClearComplete, which
            // are not overridden here.
            Connection conn = (Connection) value;
            SchemaManager.NotifyConnectionRemoved( conn );
        }

        /// <summary>
        /// Item assignment raises OnSet rather than insert or remove, so registrations are
        /// unchanged. Only the order change is reported to SchemaManager.
        /// </summary>
        internal void SwapItems(int first, int second)
        {
            object o = List[first];
            List[first] = List[second];
            List[second] = o;
            SchemaManager.NotifyDirty( _Schema );
        }


        internal bool Dynamic
        {
            get { return _IsDynamic; }
            set { _IsDynamic = value; }
        }


    }
}
