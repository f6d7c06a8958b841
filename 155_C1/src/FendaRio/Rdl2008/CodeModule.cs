/*
 * Defines the items and collections that hold a report's code modules and class instances.
 * CodeModule keeps a name and a reference to its owning CodeModules collection, set through the
 * explicit IOwnedCollectionItem.Owner; its TypeConverter turns a module into its name and a string
 * back into a new module. Class pairs a class name with an instance name that is simply the
 * inherited Name. CodeModules and Classes report their item type through GetItemType and expose
 * typed indexers over the base storage.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing.Design;

using C1.FenleVel;
using C1.FendaRio.Rdl2008.Scripting;
using C1.FenleVel.Serialization;

namespace C1.FendaRio.Rdl2008
{
    #region CodeModule class

    [C1ClassSerialization(true)]
    [TypeConverter(typeof(CodeModule.TypeConverter))]
    public class CodeModule : IOwnedCollectionItem
    {
        #region Constructors / Destructor

        /// <summary>
        /// Constructor
        /// </summary>
        public CodeModule()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CodeModule(string name)
            : this()
        {
            _name = name;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Copies only the name; the owner is left as it was, so the target stays in its own
        /// collection.
        /// </summary>
        public void AssignFrom(CodeModule source)
        {
            _name = source._name;
        }

        public class TypeConverter : TypeConverterBase
        {
            /// <summary>
            /// The whole string becomes the name of a fresh module that has no owner yet.
            /// </summary>
            protected override object ObjFromString(System.ComponentModel.ITypeDescriptorContext context, string str)
            {
                return new CodeModule(str);
            }

            protected override string StringFromObj(System.ComponentModel.ITypeDescriptorContext context, object o)
            {
                return ((CodeModule)o).Name;
            }
        }
        #endregion

        #region Public properties
        public CodeModules Owner
        {
            get { return _owner; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        #endregion

        #region Local/protected data
        /// <summary>
        /// Tagged as a parent reference for the serializer; the setter casts, so assigning an owner
        /// that is not CodeModules throws InvalidCastException, while null clears it.
        /// </summary>
        [C1ParentReference]
        private CodeModules _owner;
        object IOwnedCollectionItem.Owner
        {
            get { return _owner; }
            set { _owner = (CodeModules)value; }
        }

        private string _name;
        #endregion
    }
    #endregion

    #region Class collection classes

    [C1ClassSerialization(true)]
    public class CodeModules : OwnedCollection
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CodeModules(ICollectionOwner owner)
            : base(owner)
        {
        }

        protected internal override Type GetItemType()
        {
            return typeof(CodeModule);
        }

        /// <summary>
        /// Hides the base indexer to return CodeModule; the getter's cast throws if a stored item
        /// is of another type.
        /// </summary>
        public new CodeModule this[int index]
        {
            get { return (CodeModule)GetByIndex(index); }
            set { SetByIndex(index, value); }
        }
    }

    [C1ClassSerialization(true)]
    public class Class : NamedCollectionItem
    {
        #region Public methods

        /// <summary>
        /// Copies only the class name, and nothing when the source is not a Class; the instance
        /// name, held in Name, is not copied here.
        /// </summary>
        public override void AssignFrom(NamedCollectionItem source)
        {
            Class cls = source as Class;
            if (cls != null)
            {
                _className = cls._className;
            }
        }
        #endregion

        #region Public properties

        public string ClassName
        {
            get { return _className; }
            set { _className = value; }
        }

        /// <summary>
        /// Another name for the inherited Name, so renaming the instance renames the collection
        /// item.
        /// </summary>
        public string InstanceName
        {
            get { return Name; }
            set { Name = value; }
        }
        #endregion

        #region Local/protected data

        /// <summary>
        /// Tagged to be written as a ClassName element.
        /// </summary>
        [XmlElement("ClassName")]
        private string _className;

        /// <summary>
        /// Routes the InstanceName element through Name, so reading it sets the item's Name.
        /// </summary>
        [XmlElement("InstanceName")]
        private string SerializeInstanceName
        {
            get { return InstanceName; }
            set { InstanceName = value; }
        }
        #endregion
    }

    [C1ClassSerialization(true)]
    public class Classes : NamedCollection
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public Classes(ICollectionOwner owner)
            : base(owner)
        {
        }

        protected internal override Type GetItemType()
        {
            return typeof(Class);
        }

        /// <summary>
        /// Hides the base indexer to return Class; the cast throws for an item of another type.
        /// </summary>
        public new Class this[int index]
        {
            get { return (Class)GetByIndex(index); }
            set { SetByIndex(index, value); }
        }
    }
    #endregion
}
