/*
 * Holds the name, type and descriptor of one item property, fixed in the constructor and exposed
 * only through read-only getters.
 */
using System;

namespace C1.Xaml.InputPanel
{
    internal class ItemPropertyInfo
    {
        /// <summary>
        /// No argument is checked, so a null name, type or descriptor is stored and returned as
        /// given.
        /// </summary>
        public ItemPropertyInfo(string name, Type type, object descriptor)
        {
            this._name = name;
            this._type = type;
            this._descriptor = descriptor;
        }

        public object Descriptor
        {
            get
            {
                return this._descriptor;
            }
        }

        public string Name
        {
            get
            {
                return this._name;
            }
        }

        public Type PropertyType
        {
            get
            {
                return this._type;
            }
        }

        private object _descriptor;

        private string _name;

        private Type _type;
    }
}
