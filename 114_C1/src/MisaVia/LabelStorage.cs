using System;
using C1.Win.MisaVia;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.MisaVia.Localization;
using System.Drawing;

namespace C1.MisaVia
{
   /// <summary>
   /// The class that Manages Label objects.
   /// </summary>
   public class LabelStorage : 
            BaseStorage<Label, BaseObjectMappingCollection<Label>>
   {
      #region Ctors

      internal LabelStorage(MisaViaStorage storage) : base(storage)
      {
         this.Objects = new LabelCollection(this);
      }
      #endregion

      /// <summary>
      /// Gets the collection of labels.
      /// </summary>
      [
      Browsable(false), ParenthesizePropertyName(true),
      C1Description("Storage.Labels", "The collection of labels."),
      ]
      public LabelCollection Labels
      {
         get
         {
            return (LabelCollection)this.Objects;
         }
      }
   }

   /// <summary>
   /// The class that describes the label object.
   /// </summary>
   [Serializable]
   public class Label : BaseObject
   {
      #region ctors
      /// <summary>
      /// Initializes a new instance of the <see cref="Label"/> class.
      /// </summary>
      /// <param name="key">Key of label.</param>
      public Label(int key) : this()
      {
          InternalSetIndex(key);
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="Label"/> class.
      /// </summary>
      /// <param name="key">Key of label.</param>
      public Label(Guid key) : this()
      {
          InternalSetId(key);
      }

      /// <overload>
      /// Initializes a new instance of the Label class.
      /// </overload>
      /// <summary>
      /// Initializes a new instance of the Label class with no arguments.
      /// </summary>
      public Label()
      {
      }

      /// <summary>
      /// Initializes a new instance of the Label class with the specified name.
      /// </summary>
      /// <param name="text">Text of the label.</param>
      public Label(string text) : base(text)
      {
      }

      /// <summary>
      /// Initializes a new instance of the Label class with the specified name and menu caption.
      /// </summary>
      /// <param name="text">Text of the label.</param>
      /// <param name="menuCaption">Text of the menu caption.</param>
      public Label(string text, string menuCaption) : base(text, menuCaption)
      {
      }

      /// <summary>
      /// Initializes a new instance of the Label class with the specified color, text and menu caption.
      /// </summary>
      /// <param name="color">Color of the label.</param>
      /// <param name="text">Text of the label.</param>
      /// <param name="menuCaption">Text of the menu caption.</param>
      public Label(Color color, string text, string menuCaption) : base(color, text, menuCaption)
      {
      }

      internal Label(Guid ID, Color c , string t, string m) : base(c, t, m)
      {
          InternalSetId(ID);
      }
      internal Label(Guid ID, Color c, string t)
          : base(c, t, t)
      {
          InternalSetId(ID);
      }
      #endregion

      #region Serialization
      /// <summary>
      /// Protected serialization constructor 
      /// </summary>
      [System.Security.Permissions.SecurityPermission(
         System.Security.Permissions.SecurityAction.LinkDemand, 
         Flags=System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
      protected Label(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info,context)
      {
      }
      #endregion
  }
}
