/*
 * Writes the storage's reference lists and appointments to a stream with BinaryFormatter and reads
 * them back in the same order. The base class fills the shared lists before SaveToStream runs and
 * merges them into the live storages after LoadFromStream returns. The stream holds a fixed
 * sequence of arrays: labels, resources, statuses, contacts, categories, optional owners, then
 * appointments. While reading, the nested binder redirects type names from the listed product
 * assemblies to the executing assembly. It also rejects any type outside a small allowed set.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Reflection;
using System.Collections.Generic;

namespace C1.MisaVia
{
   internal class BinaryStorageSerializer : StorageSerializerBase
   {
      #region ctors
      public BinaryStorageSerializer(MisaViaStorage storage) : base(storage)
      {
      }
      #endregion ctors

      #region overrides
      /// <summary>
      /// The order of the Serialize calls is the file format; LoadFromStream reads the arrays back
      /// in exactly this sequence.
      /// </summary>
      protected override void SaveToStream(Stream stream)
      {
         BinaryFormatter bf = new BinaryFormatter();
         bf.TypeFormat = System.Runtime.Serialization.Formatters.FormatterTypeStyle.TypesWhenNeeded;

         bf.Serialize(stream, Labels.ToArray());
         bf.Serialize(stream, Resources.ToArray());
         bf.Serialize(stream, Statuses.ToArray());
         bf.Serialize(stream, Contacts.ToArray());
         bf.Serialize(stream, Categories.ToArray());
         // The owners array is written only when non-empty, so a stream with no owners goes
         // straight from categories to appointments; the reader detects this by checking the type
         // of the next object.
         if (Owners.Count > 0)
         {
             bf.Serialize(stream, Owners.ToArray());
         }
         // Appointments is only an IList, so it is copied into an array by CopyTo rather than
         // ToArray.
         Appointment[] apps = new Appointment[Appointments.Count];
         Appointments.CopyTo(apps, 0);
         bf.Serialize(stream, apps);
      }

      protected override void LoadFromStream(Stream stream)
      {
          BinaryFormatter bf = new BinaryFormatter();
          // Every type named in the stream is resolved through LegacyTypeBinder, which maps old
          // assembly names and throws for types it does not allow.
          bf.Binder = new LegacyTypeBinder();
          
          Labels.AddRange(((Label[])bf.Deserialize(stream)));
          Resources.AddRange(((Resource[])bf.Deserialize(stream)));
          Statuses.AddRange(((Status[])bf.Deserialize(stream)));
          Contacts.AddRange(((Contact[])bf.Deserialize(stream)));
          Categories.AddRange(((Category[])bf.Deserialize(stream)));
          // This sixth object is either the optional owners array or, when no owners were saved,
          // the appointments array; in the first case one more object is read to get the
          // appointments.
          object obj = bf.Deserialize(stream);
          if (obj is Contact[])
          {
              Owners.AddRange(((Contact[])obj));
              obj = bf.Deserialize(stream);
          }
          ((List<Appointment>)Appointments).AddRange(((Appointment[])obj));
          foreach (Appointment app in Appointments)
          {
              // Each appointment is closed for editing after loading. An exception or occurrence
              // whose recurrence pattern cannot be found is turned into a non-recurring
              // appointment.
              app.EndEdit();
              if (app.RecurrenceState == RecurrenceStateEnum.Exception || app.RecurrenceState == RecurrenceStateEnum.Occurrence)
              {
                  if (app.GetRecurrencePattern() == null)
                      app.RecurrenceState = RecurrenceStateEnum.NotRecurring;
              }
          }
      }
      #endregion

      #region LegacyTypeBinder (private class)
      /// <summary>
      /// Resolves serialized type names for the formatter, both while remapping assembly names and
      /// while limiting which types may be created.
      /// </summary>
      private sealed class LegacyTypeBinder : System.Runtime.Serialization.SerializationBinder
      {
          public static string[] KnownAssemblyNames = new string[] {
              "C1.Win.MisaVia",
              "C1.WPF.Schedule",
              "C1.Web.UI.Controls",
              "C1.WPF.MisaVia",
              "C1.Web.MisaVia"
          };

          /// <summary>
          /// Tries the remapped name first and falls back to the name exactly as stored; if neither
          /// resolves, or the result fails IsAllowedType, a SerializationException naming the
          /// stored type is thrown.
          /// </summary>
          public override Type BindToType(string assemblyName, string typeName)
          {
              string originalAssemblyName = assemblyName;
              string originalTypeName = typeName;
              // Map types from any version of this assembly
              // and from the other product assemblies to the executing assembly
              var asmName = Assembly.GetExecutingAssembly().GetName();
              // Any assembly whose name contains this assembly's simple name, or one of
              // KnownAssemblyNames, is replaced by this assembly's full name, so data saved with
              // another version or product assembly binds here.
              if (assemblyName.Contains(asmName.Name))
              {
                  assemblyName = Assembly.GetExecutingAssembly().FullName;
              }
              else
              {
                foreach (var item in KnownAssemblyNames)
                {
                    if (assemblyName.Contains(item))
                    {
                        assemblyName = Assembly.GetExecutingAssembly().FullName;
                        break;
                    }
                }
              }
              // Any generic List name is rewritten to a List of Appointment with no assembly
              // qualifier on the argument.
              if (typeName.Contains("System.Collections.Generic.List"))
              {
                  typeName = "System.Collections.Generic.List`1[[C1.MisaVia.Appointment]]";
              }
              Type type = Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));
              if (type == null)
                  type = Type.GetType(string.Format("{0}, {1}", originalTypeName, originalAssemblyName));
              if (type == null || !IsAllowedType(type))
                  throw new System.Runtime.Serialization.SerializationException(string.Format("Type '{0}' is not allowed.", originalTypeName));
              return type;
          }

          /// <summary>
          /// Checks a type recursively: arrays by element type, closed generics by every type
          /// argument and then by their generic definition.
          /// </summary>
          private static bool IsAllowedType(Type type)
          {
              if (type.IsArray)
                  return IsAllowedType(type.GetElementType());
              if (type.IsGenericType && !type.IsGenericTypeDefinition)
              {
                  foreach (Type arg in type.GetGenericArguments())
                      if (!IsAllowedType(arg))
                          return false;
                  type = type.GetGenericTypeDefinition();
              }
              // Types from this assembly and any value type pass at once. Other types must come
              // from the assembly that defines object, must not be delegates or the delegate
              // serialization holder, and must sit directly in System or
              // System.Collections.Generic. Example: Appointment[] passes through its element, and
              // List of Appointment passes through its argument and the List`1 definition.
              if (type.Assembly == Assembly.GetExecutingAssembly() || type.IsValueType)
                  return true;
              if (type.Assembly != typeof(object).Assembly || typeof(Delegate).IsAssignableFrom(type) || type.FullName == "System.DelegateSerializationHolder")
                  return false;
              return type.Namespace == "System" || type.Namespace == "System.Collections.Generic";
          }
      } // LegacyTypeBinder
      #endregion
   }
}
