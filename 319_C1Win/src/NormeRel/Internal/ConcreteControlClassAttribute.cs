/*
 * Names, on a control class, the concrete type that ConcreteControlClassProvider creates and
 * reports in its place.
 */
using System;

namespace C1.Win.NormeRel.Internal
{
	[AttributeUsage(AttributeTargets.Class)]
	internal sealed class ConcreteControlClassAttribute : Attribute
	{
		private readonly Type _concreteType;

		public ConcreteControlClassAttribute(Type concreteType)
		{
			_concreteType = concreteType;
		}

		public Type ConcreteType
		{
			get
			{
				return _concreteType;
			}
		}
	}
}
