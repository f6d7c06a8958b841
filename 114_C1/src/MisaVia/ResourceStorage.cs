using System;
using C1.Win.MisaVia;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.MisaVia.Localization;

namespace C1.MisaVia
{
   /// <summary>
   /// The class that handles Resource objects.
   /// </summary>
   public class ResourceStorage : 
            BaseStorage<Resource, BaseObjectMappingCollection<Resource>>
   {
      #region Ctors

      internal ResourceStorage(MisaViaStorage storage) : base(storage)
      {
         this.Objects = new ResourceCollection(this);
      }
      #endregion

      /// <summary>
      /// Gets the collection of resources.
      /// </summary>
      [
      Browsable(false), ParenthesizePropertyName(true),
      C1Description("Storage.Resources", "The collection of resources."),
      ]
      public ResourceCollection Resources
      {
         get
         {
            return (ResourceCollection)this.Objects;
         }
      }
   }

   /// <summary>
   /// The class that describes a resource.
   /// </summary>
   [System.Serializable]
   public class Resource : BaseObject
   {
      #region ctors
      /// <summary>
      /// Initializes a new instance of the <see cref="Resource"/> class.
      /// </summary>
      /// <param name="key">Key of resource.</param>
      public Resource(int key) : this()
      {
          InternalSetIndex(key);
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="Resource"/> class.
      /// </summary>
      /// <param name="key">Key of resource.</param>
      public Resource(Guid key) : this()
      {
          InternalSetId(key);
      }

      /// <summary>
      /// Initializes a new instance of the Resource class.
      /// </summary>
      public Resource()
      {
      }
      #endregion

      #region serialization
      /// <summary>
      /// Protected serialization constructor 
      /// </summary>
      [System.Security.Permissions.SecurityPermission(
         System.Security.Permissions.SecurityAction.LinkDemand, 
         Flags=System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
      protected Resource(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info,context)
      {
      }
      #endregion
   }
}
