/*
 * Holds a schema's Connection objects in a CollectionBase list that can be searched by position,
 * by case-insensitive name or by reference. Inserts and removals made through the list are
 * reported to SchemaManager from the completion hooks. The static type encoder lets the XML
 * serializer map between connection subclasses and type names. When Dynamic is set, Add and Insert
 * refuse connections that already belong to a schema.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Xml.Schema;
using System.Xml.Serialization;
using C1.Util.Xml.Serialization;
using C1.Util.Localization;
using C1.Data;


namespace C1.Data.SchemaObjects
{
    public class ConnectionCollection : CollectionBase, C1.Util.Xml.Serialization.IMemberTypeEncoder
	{
		#region declaration
		private Schema owner_sch;
		private bool dynamic = false;


        // type conversion and converter
        private static MemberTypeEncoderHelper typeEncoder = new MemberTypeEncoderHelper(new object[,]
		{
				{typeof(C1OleDbConnection),"oledb"},
				{typeof(C1OleDbConnection),"C1.Data.SchemaObjects.C1OleDbConnection"},
				{typeof(C1OracleConnection),"oracle"},	
				{typeof(C1OracleConnection),"C1.Data.SchemaObjects.C1OracleConnection"},
				{typeof(C1MSOracleConnection), "msoracle"},
				{typeof(C1MSOracleConnection), "C1.Data.SchemaObjects.C1MSOracleConnection"},
				{typeof(C1SqlServerConnection), "sqlserver"},
				{typeof(C1SqlServerConnection), "C1.Data.SchemaObjects.C1SqlServerConnection"},
				{typeof(C1SqlServerCeConnection), "sqlserverce"},
				{typeof(C1SqlServerCeConnection), "C1.Data.SchemaObjects.C1SqlServerCeConnection"},
                {typeof(C1CustomConnection),"custom"},
                {typeof(C1CustomConnection),"C1.Data.SchemaObjects.C1CustomConnection"}
		});

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string TypeToString(object o)
        {
            return typeEncoder.TypeToString(o);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Type StringToType(string str)
        {
            return typeEncoder.StringToType(str);
        }
		#endregion

		#region constructor
		internal ConnectionCollection(Schema schema) 
		{
			owner_sch = schema;
		}
		#endregion

		#region Index/Item/this property
        public Connection this[int index]
		{
			get {return (Connection) this.List[index];}
		}
		#endregion

		#region indexOf
        public int IndexOf(string name)
		{
			for (int i=0; i<this.Count; i++) 
			{
				// The first case-insensitive match wins, so with "Main" and "MAIN" both present
				// the earlier one is returned.
				if (string.Compare(this[i].Name, name, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
					return i;
			}
			return -1;
		}

        public int IndexOf(Connection conn)
		{
			for (int i=0; i<this.Count; i++) 
			{
				// Compares by reference, not by name.
				if (this[i]==conn)
					return i;
			}
			return -1;
		}
		#endregion

		#region Contains
		public bool Contains(string name) 
		{
			return IndexOf(name)>=0;
		}
		#endregion
		
		#region indexer for byName
        public Connection this[string name]
		{
			get 
			{
				int index = IndexOf(name);
				// An unknown name returns null instead of throwing.
				if (index==-1) return null;
				return this[index];
			}
		}
		#endregion

		#region Add/Insert/Remove/CopyTo
        public void Add(Connection obj)
		{
			// In dynamic mode only connections with no Schema are accepted.
			if (dynamic)
				if (obj.Schema!=null)
					throw new InvalidOperationException(ResourceStrings.DynamicConnectionCloneMessage);
			this.List.Add(obj);
		}

        public void Insert(int index, Connection obj)
		{		
			if (dynamic)
				if (obj.Schema!=null)
					throw new InvalidOperationException(ResourceStrings.DynamicConnectionCloneMessage);
			this.List.Insert(index, obj);
		}
        
		public void Remove(Connection obj)
		{	
			this.List.Remove(obj);
		}
        public void CopyTo(Connection[] array, int index)
		{
			this.List.CopyTo(array, index);
		}
		#endregion

        /// <summary>
        /// Every insert or remove is reported to SchemaManager. Clear is not: Schema.MergeInto
        /// clears the connections it has moved to another schema, which still holds them.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            Connection sc = (Connection)value;
            SchemaManager.NotifyConnectionInserted(sc);
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            Connection sc = (Connection)value;
            SchemaManager.NotifyConnectionRemoved(sc);
        }

        internal bool Dynamic
        {
            get { return dynamic; }
            set { dynamic = value; }
        }
        
	}

}
