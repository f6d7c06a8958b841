/*
 * Describes one parameter of an expression function: its dotted full name, the short name shown to
 * users, the types it accepts and a localized description. The second constructor does the same
 * setup as the first but wraps a single type in an array.
 */
using System;

namespace C1.ExpressionEditor.Engine
{
    public class Argument
    {
        private string _fullName;
        private string _name;
        private Type[] _types;
        private string _description;

        /// <summary>
        /// The short name is the text after the last dot, so "A.B.c" gives "c", and a name with no
        /// dot is used whole. The description key swaps dots for slashes, giving "Arguments/A/B/c".
        /// </summary>
        public Argument(string name, Type[] availableTypes)
        {
            _fullName = name;
            int index = _fullName.LastIndexOf('.');
            _name = index < 0 ? _fullName : _fullName.Substring(index + 1);
            _types = availableTypes;
            _description = Localization.RuntimeStrings.Description.GetArgument(_fullName.Replace('.', '/'));
            IsShowDescription = true;
        }

        public Argument(string name, Type availableType)
        {
            _fullName = name;
            int index = _fullName.LastIndexOf('.');
            _name = index < 0 ? _fullName : _fullName.Substring(index + 1);
            _types = new Type[] { availableType };
            _description = Localization.RuntimeStrings.Description.GetArgument(_fullName.Replace('.', '/'));
            IsShowDescription = true;
        }

        public string Name => _name;

        public string Description
        {
            get
            {
                return _description;

            }
            set
            {
                _description = value;
            }
        }

        public bool IsShowDescription
        {
            get;
            set;
        }

        public Type[] Types => _types;
    }
}
