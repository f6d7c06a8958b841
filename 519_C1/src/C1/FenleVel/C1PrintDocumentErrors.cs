using System;
using System.Collections;

namespace C1.FenleVel
{
   /// <summary>
   /// Describes a warning that could be raised when generating the document.
   /// </summary>
   public class Warning
   {
      private GenerateErrorEnum code;
      private string description;
      private object source;

      private Warning() { }

      /// <summary>
      /// Initializes a new instance of the <see cref="Warning"/> class.
      /// </summary>
      /// <param name="code">The code of the warning.</param>
      /// <param name="description">The text of the warning.</param>
      /// <param name="source">The source object related to this warning.</param>
      public Warning(GenerateErrorEnum code, string description, object source)
         : this()
      {
         this.code = code;
         this.description = description;
         this.source = source;
      }

      /// <summary>
      /// Gets the code of the warning.
      /// </summary>
      public GenerateErrorEnum Code
      {
         get { return code; }
      }

      /// <summary>
      /// Gets the text of the warning.
      /// </summary>
      public string Description
      {
         // Never returns null, and gives an empty string when no text was supplied.
         get { return description == null ? string.Empty : description; }
      }

      /// <summary>
      /// Gets the source object related to this warning.
      /// </summary>
      public object Source
      {
         get { return source; }
      }
   }

   /// <summary>
   /// Represents a collection of <see cref="Warning"/> objects.
   /// </summary>
   public class WarningCollection : CollectionBase
   {
      /// <summary>
      /// Add a warning to the collection.
      /// </summary>
      /// <param name="item">The warning to be added.</param>
      public int Add(Warning item)
      {
         // Returns the index of the new item in the collection.
         return InnerList.Add(item);
      }

      /// <summary>
      /// Gets a warning at specified index.
      /// </summary>
      /// <param name="index">Index to retrieve an warning from.</param>
      /// <returns>Returns the warning object at the specified index in the collection.</returns>
      public Warning this[int index]
      {
         get { return (Warning)InnerList[index]; }
      }
   }



}
