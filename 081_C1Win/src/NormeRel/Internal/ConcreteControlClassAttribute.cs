/*
 * Class-only attribute that stores a Type given at construction and returns it unchanged through
 * ConcreteType.
 */
using System;

namespace C1.Win.NormeRel.Internal
{
    [AttributeUsage(AttributeTargets.Class)]
    internal sealed class ConcreteControlClassAttribute : Attribute
    {
        private readonly Type _concreteType;

        public Type ConcreteType
        {
            get
            {
                return _concreteType;
            }
        }

        public ConcreteControlClassAttribute(Type concreteType)
        {
            _concreteType = concreteType;
        }
    }
}
