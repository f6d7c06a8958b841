using System;
using C1.Win.MisaVia;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.MisaVia.Localization;

namespace C1.MisaVia
{
   /// <summary>
   /// The class that is storage for Contact objects.
   /// </summary>
   public class ContactStorage : 
            BaseStorage<Contact, BaseObjectMappingCollection<Contact>>
   {
      #region Ctors

      internal ContactStorage(MisaViaStorage storage) : base(storage)
      {
         this.Objects = new ContactCollection(this);
      }
      #endregion
      /// <summary>
      /// Gets the collection of contacts.
      /// </summary>
      [
      Browsable(false), ParenthesizePropertyName(true),
      C1Description("Storage.Contacts", "The collection of contacts."),
      ]
      public ContactCollection Contacts
      {
         get
         {
            return (ContactCollection)this.Objects;
         }
      }

   }

   /// <summary>
   /// The class that describes a contact.
   /// </summary>
   [Serializable]
   [DefaultProperty("Text")]
   public class Contact : BaseObject
   {
      #region ctors
      /// <summary>
      /// Initializes a new instance of the <see cref="Contact"/> class.
      /// </summary>
      /// <param name="key">Key of contact.</param>
      public Contact(int key) : this()
      {
          InternalSetIndex(key);
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="Contact"/> class.
      /// </summary>
      /// <param name="key">Key of contact.</param>
      public Contact(Guid key) : this()
      {
          InternalSetId(key);
      }

      /// <summary>
      /// Initializes a new instance of the Contact class.
      /// </summary>
      public Contact()
      {
      }
      #endregion

      #region serialization
      /// <summary>
      /// Protected serialization constructor.
      /// </summary>
      [System.Security.Permissions.SecurityPermission(
         System.Security.Permissions.SecurityAction.LinkDemand, 
         Flags=System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
      protected Contact(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info,context)
      {
      }
      #endregion      
   }
}
