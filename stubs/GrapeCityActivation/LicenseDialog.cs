// Stand-in for the maker's licence-activation library (GrapeCity.Common.Activation), which no registry serves.
// The licence dialog and the beta licence dialog that the design client's about box (067_C1's GcAboutBox.cs) opens.
// They only show the product and the licence data they are given: there is no key entry and no activation, and they
// check and grant nothing.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GrapeCity.Common.Activation
{
    /// <summary>Shows a product's name, version, activation state and days left, with an OK button.</summary>
    public class LicenseDialog<T> : Form where T : Product, new()
    {
        private readonly FlowLayoutPanel _lines = new FlowLayoutPanel
        {
            Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoSize = true, Padding = new Padding(12)
        };

        public LicenseDialog(T product, ILicenseData<T> license, Action aboutAction)
            : this(null, product)
        {
            AddLine("Activation state: " + license.State);
            if (license.GetLeftDays() > 0)
                AddLine("Days left: " + license.GetLeftDays());
            if (aboutAction != null)
                AddButton("About", (s, e) => aboutAction());
            AddButton("OK", null);
        }

        /// <summary>The frame both dialogs share: the title, the product's name and version.</summary>
        protected LicenseDialog(string productName, T product)
        {
            Text = "License information";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Controls.Add(_lines);
            AddLine(productName);
            if (product != null)
                AddLine(product.Name + " " + product.Version);
        }

        protected void AddLine(string text)
        {
            if (!string.IsNullOrEmpty(text))
                _lines.Controls.Add(new Label { Text = text, AutoSize = true });
        }

        protected void AddButton(string text, EventHandler click)
        {
            var button = new Button { Text = text, AutoSize = true };
            if (click == null)
            {
                button.DialogResult = DialogResult.OK;
                AcceptButton = button;
            }
            else
                button.Click += click;
            _lines.Controls.Add(button);
        }
    }

    /// <summary>The beta's licence dialog: the product and the days left of the beta (expired at none).</summary>
    public class C1BetaLicenseDialog<T> : LicenseDialog<T> where T : Product, new()
    {
        public C1BetaLicenseDialog(T product, ILicenseData<T> license, int daysLeft, string productName)
            : base(productName, product)
        {
            AddLine(daysLeft > 0 ? "Beta: " + daysLeft + " days left" : "Beta expired");
            AddButton("OK", null);
        }
    }
}
