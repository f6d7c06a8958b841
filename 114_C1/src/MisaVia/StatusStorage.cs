using System;
using C1.Win.MisaVia;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing;
using C1.Win.MisaVia.Localization;
using C1.MisaVia;

namespace C1.MisaVia
{
   /// <summary>
   /// The class that is a repository that stores Status objects.
   /// </summary>
   public class StatusStorage : 
            BaseStorage<Status, BaseObjectMappingCollection<Status>>
   {
      #region Ctors

      internal StatusStorage(MisaViaStorage storage) : base(storage)
      {
         this.Objects = new StatusCollection(this);
      }
      #endregion

      /// <summary>
      /// Gets the collection of statuses.
      /// </summary>
      [
      Browsable(false), 
      ParenthesizePropertyName(true),
      C1Description("Storage.Statuses", "The collection of statuses.")
      ]
      public StatusCollection Statuses
      {
         get
         {
            return (StatusCollection)this.Objects;
         }
      }
   }

   /// <summary>
   /// The Status class represents the status object (in case of Outlook free, busy,
   /// out of office, tentative).
   /// </summary>
   [Serializable]
   [DefaultProperty("Text")]
   public class Status : BaseObject
   {
      #region fields
      private C1.MisaVia.StatusTypeEnum type;
      #endregion
      #region ctors
      /// <summary>
      /// Initializes a new instance of the <see cref="Status"/> class.
      /// </summary>
      /// <param name="key">Key of status.</param>
      public Status(int key) : this()
      {
          InternalSetIndex(key);
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="Status"/> class.
      /// </summary>
      /// <param name="key">Key of status.</param>
      public Status(Guid key) : this()
      {
          InternalSetId(key);
      }

      /// <summary>
      /// Initializes a new instance of the Status class.
      /// </summary>
      public Status()
      {
          type = StatusTypeEnum.Custom;
      }

      /// <summary>
      /// Constructs a new instance of the Status class.
      /// </summary>
      /// <param name="type">Type of status.</param>
      public Status(StatusTypeEnum type) : 
         this(type, null)
      {
      }

      /// <summary>
      /// Constructs a new instance of the Status class.
      /// </summary>
      /// <param name="type">Type of status.</param>
      /// <param name="culture">Culture info.</param>
      public Status(StatusTypeEnum type, System.Globalization.CultureInfo culture)
      {
         culture = (culture != null) ? culture : CalendarInfo.Culture;
         this.type = type;

         switch (type)
         {
            case StatusTypeEnum.Busy:
               this.Color = ColorUtil.ColorFromArgb(0xFF0000FF);
               this.Text = this.MenuCaption = C1.Win.MisaVia.Localization.Strings.Statuses.Item("Busy", culture);
               this.Brush = new C1Brush(this.Color);
               this.Id = new System.Guid("{ED87F852-8590-4aab-B728-A02203730791}");
               break;
            case StatusTypeEnum.Free:
               this.Color = ColorUtil.ColorFromArgb(0xFFFFFFFF);
               this.Text = this.MenuCaption = C1.Win.MisaVia.Localization.Strings.Statuses.Item("Free", culture);
               this.Brush = new C1Brush(this.Color);
               this.Id = new System.Guid("{BDA8B713-2EB9-4f34-AE9C-5D0C7ABC22D7}");
               break;
            case StatusTypeEnum.OutOfOffice:
               this.Color = ColorUtil.ColorFromArgb(0xFF800080);
               this.Text = this.MenuCaption = C1.Win.MisaVia.Localization.Strings.Statuses.Item("OutOfOffice", culture);
               this.Brush = new C1Brush(ColorUtil.ColorFromArgb(0xFFEE82EE));
               this.Id = new System.Guid("{7A18315F-8290-4c2c-AB0C-60FB527DC3E8}");
               break;
            case StatusTypeEnum.Tentative:
               this.Color = ColorUtil.ColorFromArgb(0xFF0000FF);
               this.Text = this.MenuCaption = C1.Win.MisaVia.Localization.Strings.Statuses.Item("Tentative", culture);
               this.Brush = new C1Brush(this.Color, ColorUtil.ColorFromArgb(0xFFFFFFFF), C1BrushStyleEnum.BackwardDiagonal);
               this.Id = new System.Guid("{E6569EEF-845E-41fe-8772-C7A252D467F9}");
               break;
         }
      }

      /// <summary>
      /// Constructs a new instance of the Status class with the specified text.
      /// </summary>
      /// <param name="text">Text of status.</param>
      public Status(string text) : this(ColorUtil.ColorFromArgb(0u), text, string.Empty, new C1Brush())
      {
      }

      /// <summary>
      /// Constructs a new instance of the Status class with the specified text and menu caption.
      /// </summary>
      /// <param name="text">Text of status.</param>
      /// <param name="menuCaption">Menu caption of status.</param>
      public Status(string text, string menuCaption) : this(ColorUtil.ColorFromArgb(0u), text, menuCaption, new C1Brush())
      {
      }

      /// <summary>
      /// Constructs a new instance of the Status class with the specified color, text and menu caption.
      /// </summary>
      /// <param name="color">Color of status.</param>
      /// <param name="text">Text of status.</param>
      /// <param name="menuCaption">Menu caption of status.</param>
      public Status(Color color, string text, string menuCaption) : this(color, text, menuCaption, new C1Brush())
      {
      }

      /// <summary>
      /// Constructs a new instance of the Status class with the specified color, text, menu caption and brush.
      /// </summary>
      /// <param name="color">Color of status.</param>
      /// <param name="text">Text of status.</param>
      /// <param name="menuCaption">Menu caption of status.</param>
      /// <param name="brush">Brush of status.</param>
      public Status(Color color, string text, string menuCaption, C1Brush brush) : base(color, text, menuCaption, brush)
      {
          type = StatusTypeEnum.Custom;
      }
      #endregion
      #region serialization
      /// <summary>
      /// Protected serialization constructor 
      /// </summary>
      [System.Security.Permissions.SecurityPermission(
         System.Security.Permissions.SecurityAction.LinkDemand, 
         Flags=System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
      protected Status(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info,context)
      {
      }
      #endregion

      #region public properties
      /// <summary>
      /// Gets the type of status.
      /// </summary>
      public C1.MisaVia.StatusTypeEnum StatusType
      {
         get
         {
            return this.type;
         }
      }
      #endregion
      
      internal override bool SetColor(Color value)
      {
          if (this.Color != value)
          {
              Color = value;
              this.Brush = new C1Brush(value);
              return true;
          }
          else {
              return false;
          }
      }
   }
}
