using System.Linq;
using System.Reflection;

namespace C1.Xaml.Sparkline.Util
{
	/// <summary>
	/// Wrapper class for type .NET Standard type library implementation.
	/// </summary>
	internal static class TypeExtension
	{
		/// <summary>
		/// Invokes the <paramref name="action"/> method on the current type and its base types until <paramref name="action"/> returns <c>false</c>.
		/// </summary>
		internal static void EnumerateTypeWithAllBaseType(Type current, Func<TypeInfo, bool> action)
		{
			var type = current.GetTypeInfo();
			TypeInfo currentBaseTypeInfo;
			// The current type is always passed to action, even when it is not an import type.
			while (type != null)
			{
				if (!action(type))
				{
					break;
				}
				// The walk steps to a base type only when that base type is marked IsImport; any
				// other base type, or none, ends the loop.
				currentBaseTypeInfo = type.BaseType != null && type.BaseType.GetTypeInfo().IsImport ? type.BaseType.GetTypeInfo() : null;
				type = currentBaseTypeInfo;
			}
		}

		/// <summary>
		/// Each set flag adds another condition with And. With no flags the predicate comes back
		/// unchanged. Static with Instance, or Public with NonPublic, matches no method.
		/// </summary>
		internal static System.Linq.Expressions.Expression<Func<MethodInfo, bool>> GetMethodPredicate(System.Linq.Expressions.Expression<Func<MethodInfo, bool>> predicate, BindingFlags bindingAttr)
		{
			if ((bindingAttr & BindingFlags.Static) == BindingFlags.Static)
			{
				predicate = PredicateBuilder.And(predicate, m => m.IsStatic);
			}
			if ((bindingAttr & BindingFlags.Instance) == BindingFlags.Instance)
			{
				predicate = PredicateBuilder.And(predicate, m => !m.IsStatic);
			}
			if ((bindingAttr & BindingFlags.Public) == BindingFlags.Public)
			{
				predicate = PredicateBuilder.And(predicate, m => m.IsPublic);
			}
			if ((bindingAttr & BindingFlags.NonPublic) == BindingFlags.NonPublic)
			{
				predicate = PredicateBuilder.And(predicate, m => !m.IsPublic);
			}
			return predicate;
		}

		/// <summary>
		/// Same rules as GetMethodPredicate, judged from the getter alone. When any flag is set,
		/// every property tested needs a getter, since GetMethod is null without one.
		/// </summary>
		internal static System.Linq.Expressions.Expression<Func<PropertyInfo, bool>> GetPropertyPredicate(System.Linq.Expressions.Expression<Func<PropertyInfo, bool>> predicate, BindingFlags bindingAttr)
		{
			if ((bindingAttr & BindingFlags.Static) == BindingFlags.Static)
			{
				predicate = PredicateBuilder.And(predicate, m => m.GetMethod.IsStatic);
			}
			if ((bindingAttr & BindingFlags.Instance) == BindingFlags.Instance)
			{
				predicate = PredicateBuilder.And(predicate, m => !m.GetMethod.IsStatic);
			}
			if ((bindingAttr & BindingFlags.Public) == BindingFlags.Public)
			{
				predicate = PredicateBuilder.And(predicate, m => m.GetMethod.IsPublic);
			}
			if ((bindingAttr & BindingFlags.NonPublic) == BindingFlags.NonPublic)
			{
				predicate = PredicateBuilder.And(predicate, m => !m.GetMethod.IsPublic);
			}
			return predicate;
		}

		/// <summary>
		/// Simulates the .NET <see cref="Type.GetMethod(string)" /> method.
		/// </summary>
		/// <param name="This">Original type instance.</param>
		/// <param name="name">The name of the method to get.</param>
		/// <returns>Returns the first method matching the given <paramref name="name"/> found, otherwise <c>null</c>.</returns>
		public static MethodInfo GetMethod(this Type This, string name)
		{
			MethodInfo method = null;
			EnumerateTypeWithAllBaseType(This, type =>
			{
				// Overloads are not told apart: the first method with this name in DeclaredMethods
				// order wins, and returning false ends the walk.
				foreach (var declaredMethod in type.DeclaredMethods.Where(p => p.Name == name))
				{
					method = declaredMethod;
					return false;
				}
				return true;
			});
			
			return method;
		}

		/// <summary>
		/// Simulates the .NET <see cref="Type.GetMethod(string, BindingFlags)" /> method.
		/// </summary>
		/// <param name="This">Original type instance.</param>
		/// <param name="name">The name of the method to get.</param>
		/// <param name="bindingAttr">A bitmask comprised of one or more <see cref="BindingFlags" /> that specify how the search is conducted.</param>
		/// <returns>Returns the matching method depending on the <paramref name="name"/> as well as given <paramref name="bindingAttr"/>.</returns>
		public static MethodInfo GetMethod(this Type This, string name, BindingFlags bindingAttr)
		{
			MethodInfo method = null;
			// Compiled once before the walk, so each visited type reuses the same delegate.
			var predicate = GetMethodPredicate(m=>m.Name == name, bindingAttr).Compile();
			EnumerateTypeWithAllBaseType(This, type =>
			{
				foreach (var declaredMethod in type.DeclaredMethods.Where(predicate))
				{
					method = declaredMethod;
					return false;
				}
				return true;
			});
			return method;
		}

		/// <summary>
		/// Simulates the .NET <see cref="Type.GetProperties()" /> method.
		/// </summary>
		/// <param name="This">Original type instance.</param>
		/// <returns>Returns an array of all properties implemented in this type.</returns>
		public static PropertyInfo[] GetProperties(this Type This)
		{
			var properties = new List<PropertyInfo>();
			EnumerateTypeWithAllBaseType(This, type =>
			{
				// Each visited level adds all its declared properties; nothing is merged by name,
				// so a name can appear more than once.
				properties.AddRange(type.DeclaredProperties);
				return true;
			});
			return properties.ToArray();
		}



		/// <summary>
		/// Simulates the .NET <see cref="Type.GetProperties(BindingFlags)" /> method.
		/// </summary>
		/// <param name="This">Original type instance.</param>
		/// <param name="bindingAttr">A bitmask comprised of one or more <see cref="BindingFlags" /> that specify how the search is conducted.</param>
		/// <returns>Returns all properties of the current type.</returns>
		public static PropertyInfo[] GetProperties(this Type This, BindingFlags bindingAttr)
		{
			// Starting from an always-true predicate means that with no flags every declared
			// property is kept.
			var predicate = GetPropertyPredicate(PredicateBuilder.True<PropertyInfo>(), bindingAttr).Compile();
			var properties = new List<PropertyInfo>();
			EnumerateTypeWithAllBaseType(This, type =>
			{
				properties.AddRange(type.DeclaredProperties.Where(predicate));
				return true;
			});
			return properties.ToArray();
		}

		/// <summary>
		/// Simulates the .NET <see cref="Type.GetProperty(string)" /> method.
		/// </summary>
		/// <param name="This">Original type instance.</param>
		/// <param name="name">The name of the property to get.</param>
		/// <returns>Returns the first implemented property of the current type.</returns>
		public static PropertyInfo GetProperty(this Type This, string name)
		{
			PropertyInfo prop = null;
			EnumerateTypeWithAllBaseType(This, type =>
			{
				foreach (var declaredProperty in type.DeclaredProperties.Where(p => p.Name == name))
				{
					prop = declaredProperty;
					return false;
				}
				return true;
			});
			return prop;
		}

		/// <summary>
		/// Simulates the .NET <see cref="Type.GetProperty(string, BindingFlags)" /> method.
		/// </summary>
		/// <param name="This">Original type instance.</param>
		/// <param name="name">The name of the property to get.</param>
		/// <param name="bindingAttr">A bitmask comprised of one or more <see cref="BindingFlags" /> that specify how the search is conducted.</param>
		/// <returns>Returns the first implemented property of the current type.</returns>
		public static PropertyInfo GetProperty(this Type This, string name, BindingFlags bindingAttr)
		{
			var predicate = GetPropertyPredicate(p => p.Name == name, bindingAttr).Compile();
			PropertyInfo prop = null;
			EnumerateTypeWithAllBaseType(This, type =>
			{
				foreach (var declaredProperty in type.DeclaredProperties.Where(predicate))
				{
					prop = declaredProperty;
					return false;
				}
				return true;
			});
			return prop;
		}

		/// <summary>
		/// Simulates the .NET <see cref="Type.GetInterface(string, bool)" /> method.
		/// </summary>
		/// <param name="This">Original type instance.</param>
		/// <param name="name">The name of the interface to get.</param>
		/// <param name="ignoreCase">If <c>true</c> case-insensitive search is done.</param>
		/// <returns>Returns the implemented interface by given <paramref name="name"/> found, otherwise <c>null</c>.</returns>
		public static Type GetInterface(this Type This, string name, bool ignoreCase)
		{
			Type searched = null;
			// Matching uses the interface's simple Name, not its full name, so a generic interface
			// must be named with its arity suffix, such as IEnumerable`1.
			var comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
			EnumerateTypeWithAllBaseType(This, type =>
			{
				// ImplementedInterfaces already includes inherited interfaces, so a match is
				// normally found on the current type.
				foreach (var implementedInterface in type.ImplementedInterfaces.Where(ii => string.Equals(ii.Name, name, comparison)))
				{
					searched = implementedInterface;
					return false;
				}
				return true;
			});
			return searched;
		}

		/// <summary>
		/// Simulates the .NET <see cref="Type.IsSubclassOf(Type)" /> method.
		/// </summary>
		/// <param name="This">Original type instance.</param>
		/// <param name="c">The type instance of <see cref="Type"/> to determine whether the current type derives from.</param>
		/// <returns></returns>
		public static bool IsSubclassOf(this Type This, Type c)
		{
			return This.GetTypeInfo().IsSubclassOf(c);
		}

		/// <summary>
		/// Simulates the .NET <see cref="Type.IsInstanceOfType(Object)" /> method.
		/// </summary>
		/// <param name="This">Original type instance.</param>
		/// <param name="instance">A type instance of <see cref="object"/> for which the current type is checkd.</param>
		/// <returns>Returns <c>true</c> if the current type is a base type of the type of <paramref name="instance"></paramref>, otherwise <c>false</c>.</returns>
		public static bool IsInstanceOfType(this Type This, object instance)
		{
			// A null type or a null instance gives false instead of throwing.
			if (This == null || instance == null)
			{
				return false;
			}
			// IsSubclassOf is strict, so an instance whose type is exactly This, or This being an
			// interface, gives false.
			return instance.GetType().IsSubclassOf(This);
		}
	}
}
