// Written for this build (no part declared these types): the connection's relations, their saved form and the
// Express SQL event delegate, with only the members that C1ExpressConnection, C1ExpressTable, C1ExpressServices and
// ExpressView call.
using System;
using System.Collections;
using System.ComponentModel;
using System.Xml.Serialization;
using C1.Data.SchemaObjects;
using C1.Util.Xml.Serialization;

namespace C1.Data.Express
{
	/// <summary>
	/// Represents the method that handles the BeforeGenerateSql and AfterGenerateSql events of a C1ExpressTable.
	/// </summary>
	public delegate void ExpressGenerateSqlEventHandler(object sender, ExpressGenerateSqlEventArgs e);

	/// <summary>
	/// A relation of a C1ExpressConnection: a schema relation between two of its tables.
	/// </summary>
	public class C1ExpressRelation
	{
		private C1ExpressConnection _connection;
		private string _schemaRelationName;
		private string _parentTableName;
		private string _childTableName;
		private bool _newlyAdded;

		/// <summary>
		/// Creates the relation and adds it to the connection's relations.
		/// </summary>
		internal C1ExpressRelation(C1ExpressConnection connection, string schemaRelationName, string parentTableName, string childTableName)
		{
			_connection = connection;
			_schemaRelationName = schemaRelationName;
			_parentTableName = parentTableName;
			_childTableName = childTableName;
			connection.Relations.Add(this);
		}

		/// <summary>
		/// Gets the name of the schema relation.
		/// </summary>
		public string SchemaRelationName
		{
			get { return _schemaRelationName; }
		}

		/// <summary>
		/// Gets the name of the parent table.
		/// </summary>
		public string ParentTableName
		{
			get { return _parentTableName; }
		}

		/// <summary>
		/// Gets the name of the child table.
		/// </summary>
		public string ChildTableName
		{
			get { return _childTableName; }
		}

		internal bool NewlyAdded
		{
			get { return _newlyAdded; }
			set { _newlyAdded = value; }
		}

		/// <summary>
		/// The schema relation of this name, or null when the schema holds none.
		/// </summary>
		internal Relation GetSimpleRelation()
		{
			return _connection.Schema.Relations[_schemaRelationName];
		}

		/// <summary>
		/// The view relation of the connection's data set definition that joins the parent and child tables.
		/// </summary>
		private ViewRelation FindViewRelation()
		{
			ViewRelationCollection viewRelations = _connection.Schema.DataSetDefs[0].ViewRelations;
			for (int i = 0; i < viewRelations.Count; i++)
			{
				ViewRelation vr = viewRelations[i];
				if (vr.ParentName == _parentTableName && vr.ChildName == _childTableName
					&& vr.Relation != null && vr.Relation.Name == _schemaRelationName)
					return vr;
			}
			return null;
		}

		/// <summary>
		/// Links the relation into the data set definition: adds the view relation between the parent and child
		/// tables when there is none yet.
		/// </summary>
		internal void RefreshViewRelation()
		{
			if (FindViewRelation() != null)
				return;
			Relation relation = GetSimpleRelation();
			Diagram diagram = _connection.Schema.DataSetDefs[0];
			TableView parent = diagram.TableViews[_parentTableName];
			TableView child = diagram.TableViews[_childTableName];
			if (relation == null || parent == null || child == null)
				return;
			ViewRelation vr = new ViewRelation(diagram, relation);
			vr.Parent = parent;
			vr.Child = child;
		}

		/// <summary>
		/// Takes the schema relation name again from the view relation that joins the parent and child tables.
		/// </summary>
		internal void UpdateGeneratedName()
		{
			ViewRelationCollection viewRelations = _connection.Schema.DataSetDefs[0].ViewRelations;
			for (int i = 0; i < viewRelations.Count; i++)
			{
				ViewRelation vr = viewRelations[i];
				if (vr.ParentName == _parentTableName && vr.ChildName == _childTableName && vr.Relation != null)
				{
					_schemaRelationName = vr.Relation.Name;
					return;
				}
			}
		}
	}

	/// <summary>
	/// The relations of a C1ExpressConnection.
	/// </summary>
	public class C1ExpressRelationCollection : CollectionBase
	{
		private C1ExpressConnection _connection;

		internal C1ExpressRelationCollection(C1ExpressConnection connection)
		{
			_connection = connection;
		}

		public C1ExpressRelation this[int index]
		{
			get { return (C1ExpressRelation)List[index]; }
		}

		internal void Add(C1ExpressRelation relation)
		{
			List.Add(relation);
		}

		internal void SwapItems(int index1, int index2)
		{
			object item = InnerList[index1];
			InnerList[index1] = InnerList[index2];
			InnerList[index2] = item;
		}
	}

	/// <summary>
	/// The saved form of a C1ExpressRelation.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SerializedExpressRelation
	{
		private string _relationName = "";
		private string _parentName = "";
		private string _childName = "";

		[XmlAttribute]
		public string RelationName
		{
			get { return _relationName; }
			set { _relationName = value; }
		}

		[XmlAttribute]
		public string ParentName
		{
			get { return _parentName; }
			set { _parentName = value; }
		}

		[XmlAttribute]
		public string ChildName
		{
			get { return _childName; }
			set { _childName = value; }
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SerializedExpressRelationCollection : CollectionBase
	{
		public SerializedExpressRelation this[int index]
		{
			get { return (SerializedExpressRelation)List[index]; }
		}

		public void Add(SerializedExpressRelation relation)
		{
			List.Add(relation);
		}
	}

	/// <summary>
	/// The root element of the saved relations.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SerializedExpressRelations
	{
		private SerializedExpressRelationCollection _relations = new SerializedExpressRelationCollection();

		public SerializedExpressRelations()
		{
		}

		public SerializedExpressRelations(SerializedExpressRelationCollection relations)
		{
			_relations = relations;
		}

		[CollectionElementType(typeof(SerializedExpressRelation))]
		public SerializedExpressRelationCollection Relations
		{
			get { return _relations; }
			set { _relations = value; }
		}
	}
}
