/*
 * Writes schedule data to a stream as a fixed sequence of BinaryFormatter payloads: labels,
 * resources, statuses, contacts, categories, owners only when there are any, and then
 * appointments. Import reads the payloads back in that same order and tells the optional owners
 * apart by the type of the sixth payload. A nested binder sends names from the listed assemblies
 * to the executing assembly and rejects any type outside its allowed set. After import, each
 * appointment has its edit ended, and an exception or occurrence whose pattern is missing becomes
 * non-recurring.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Policy;

namespace C1.MisaVia
{
	internal class BinaryExchanger : MisaViaExchanger
	{
		public BinaryExchanger(MisaViaStorage storage)
			: base(storage)
		{
		}

		private sealed class DeserializationBinder : SerializationBinder
		{
			/// <summary>
			/// Assembly names that are matched by substring and redirected to the executing
			/// assembly.
			/// </summary>
			public static string[] SupportedAssemblies = new string[]
			{
				"C1.Win.MisaVia",
				"C1.WPF.Schedule",
				"C1.Web.UI.Controls",
				"C1.WPF.MisaVia",
				"C1.Web.MisaVia"
			};

			/// <summary>
			/// Resolves a type from the names recorded in the stream. For example, "C1.WPF.MisaVia,
			/// Version=..." contains a listed name, so the type is looked up in the executing
			/// assembly instead.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName)
			{
				System.Reflection.AssemblyName name = System.Reflection.Assembly.GetExecutingAssembly().GetName();
				if (assemblyName.Contains(name.Name))
				{
					assemblyName = System.Reflection.Assembly.GetExecutingAssembly().FullName;
				}
				else
				{
					// Map types of the supported assemblies to the executing assembly
					foreach (string source in SupportedAssemblies)
					{
						if (assemblyName.Contains(source))
						{
							assemblyName = System.Reflection.Assembly.GetExecutingAssembly().FullName;
							break;
						}
					}
				}

				// Any name containing the generic List is rebound as a list of Appointment,
				// whatever element type the stream recorded.
				if (typeName.Contains("System.Collections.Generic.List"))
				{
					typeName = "System.Collections.Generic.List`1[[C1.MisaVia.Appointment]]";
				}

				Type type = Type.GetType(String.Format("{0}, {1}", typeName, assemblyName));
				// An unresolvable or disallowed type throws, which stops the Deserialize call that
				// needed it.
				if (type == null || !IsAllowedType(type))
				{
					throw new SerializationException(String.Format("Type '{0}' is not expected in schedule data.", typeName));
				}
				return type;
			}

			// Accepts schedule types, value types, strings, and arrays, lists or nullables of them.
			private static bool IsAllowedType(Type type)
			{
				// An array passes only if its element type passes. For example, Label[] passes
				// because Label is defined here.
				if (type.IsArray)
				{
					return IsAllowedType(type.GetElementType());
				}
				System.Reflection.Assembly own = System.Reflection.Assembly.GetExecutingAssembly();
				if (type.IsGenericType)
				{
					Type definition = type.GetGenericTypeDefinition();
					// A generic type passes only if its definition is List<>, Nullable<> or one of
					// this assembly's own, and each of its type arguments also passes.
					if (definition != typeof(System.Collections.Generic.List<>) && definition != typeof(Nullable<>) && definition.Assembly != own)
					{
						return false;
					}
					foreach (Type argument in type.GetGenericArguments())
					{
						if (!IsAllowedType(argument))
						{
							return false;
						}
					}
					return true;
				}
				return type.Assembly == own || type.IsValueType || type == typeof(string);
			}
		}

		protected override void ExportInternal(Stream stream)
		{
			BinaryFormatter formatter = new BinaryFormatter();
			formatter.TypeFormat = FormatterTypeStyle.TypesWhenNeeded;

			formatter.Serialize(stream, _labels.ToArray());
			formatter.Serialize(stream, _resources.ToArray());
			formatter.Serialize(stream, _statuses.ToArray());
			formatter.Serialize(stream, _contacts.ToArray());
			formatter.Serialize(stream, _categories.ToArray());

			// The owners payload is written only when there are owners, so a reader must not
			// expect it.
			if (_owners.Count > 0)
				formatter.Serialize(stream, _owners.ToArray());
			
			Appointment[] arr = new Appointment[_appointments.Count];
			_appointments.CopyTo(arr, 0);
			formatter.Serialize(stream, arr);
		}

		protected override void ImportInternal(Stream stream)
		{
			BinaryFormatter formatter = new BinaryFormatter();
			// The binder is attached only on import, where it checks types coming from the stream.
			formatter.Binder = new DeserializationBinder();

			_labels.AddRange((Label[])formatter.Deserialize(stream));
			_resources.AddRange((Resource[])formatter.Deserialize(stream));
			_statuses.AddRange((Status[])formatter.Deserialize(stream));
			_contacts.AddRange((Contact[])formatter.Deserialize(stream));
			_categories.AddRange((Category[])formatter.Deserialize(stream));
			// The sixth payload holds either the owners or, when none were written, the
			// appointments.
			object output = formatter.Deserialize(stream);
			if (output is Contact[])
			{
				_owners.AddRange((Contact[])output);
				output = formatter.Deserialize(stream);
			}
			_appointments.AddRange((Appointment[])output);


			//provide appointment validation
			foreach (Appointment a in _appointments)
			{
				a.EndEdit();
				//if appointment is in 'Exception' or 'Occurrence' state and has no master, then become non-recurring
				if (a.RecurrenceState == RecurrenceStateEnum.Exception ||
					a.RecurrenceState == RecurrenceStateEnum.Occurrence)
				{
					// An exception or occurrence with no pattern to refer to is demoted to a plain
					// appointment.
					if (a.GetRecurrencePattern() == null)
						a.RecurrenceState = RecurrenceStateEnum.NotRecurring;
				}
			}
		}
	}
}
