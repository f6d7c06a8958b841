/*
 * A style property editor made only of a 16×16 state icon, with no text box, unit editor or error
 * target. Clicking the icon changes its state, and that state change reverts the value to its
 * original. The value is always exposed as text and can never be numeric.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.NormeRel.Internal
{
   [ToolboxItem(true)]
   internal partial class StateBoxStylePropertyEditor : NumericEditorBase
   {
      public StateBoxStylePropertyEditor() : base()
      {
         // This must run before InitializeStylePropertyEditorControl, because that method
         // subscribes to stylePropertyStateBox, which only exists after this call.
         InitializeComponent();
         InitializeStylePropertyEditorControl();
      }

      public override string TextPropertyValue
      {
         // The cast throws if PropertyValue holds a non-string object; null passes through as
         // null.
         get { return (string)PropertyValue; }
         set { PropertyValue = value; }
      }

      public override bool CanBeNumeric
      {
         get { return false; }
         // The setter ignores its value, so callers cannot switch this editor to numeric mode.
         set { }
      }

      protected override ValueStateHost StateBox
      {
         get { return stylePropertyStateBox; }
      }

      protected override UnitEditor NumericUnitControl
      {
         get { return null; }
      }

      protected override Control ControlToSetErrorFor
      {
         get { return null; }
      }

      private void InitializeStylePropertyEditorControl()
      {
         // Any state change on the icon, in either direction, discards the current edit through
         // RevertToOriginal.
         stylePropertyStateBox.AddStateChanged(
            new EventHandler((cs, ea) => RevertToOriginal()));
      }

      protected override void Dispose(bool disposing)
      {
         if (disposing)
         {
            if (components != null)
            {
               components.Dispose();
            }
         }
         
         base.Dispose(disposing);
      }

      private void InitializeComponent()
      {
         this.stylePropertyStateBox = new C1.Win.NormeRel.Internal.ValueStateHost();
         ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
         this.SuspendLayout();
         // stylePropertyStateBox
         this.stylePropertyStateBox.StateImageC = global::C1.Win.NormeRel.Resources.Resources.StylePropertyInherited;
         this.stylePropertyStateBox.StateImageNone = null;
         this.stylePropertyStateBox.StateImageD = global::C1.Win.NormeRel.Resources.Resources.StylePropertyOverridden;
         this.stylePropertyStateBox.StateImageB = global::C1.Win.NormeRel.Resources.Resources.StylePropertySpecified;
         this.stylePropertyStateBox.Location = new System.Drawing.Point(0, 0);
         this.stylePropertyStateBox.Name = "_inheritedStylePropertyStateBox";
         this.stylePropertyStateBox.Size = new System.Drawing.Size(16, 16);
         this.stylePropertyStateBox.State = C1.Win.NormeRel.Internal.ValidationState.Normal2;
         this.stylePropertyStateBox.TabIndex = 0;
         this.stylePropertyStateBox.TabStop = false;
         // StateBoxStylePropertyEditor
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
         this.AutoSize = true;
         this.Controls.Add(this.stylePropertyStateBox);
         this.Name = "StateBoxStylePropertyEditor";
         this.Size = new System.Drawing.Size(19, 19);
         ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
         this.ResumeLayout(false);
      }

   }
}
