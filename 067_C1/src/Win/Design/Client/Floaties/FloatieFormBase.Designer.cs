using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Design.Client.Floaties
{
    public abstract partial class FloatieFormBase
    {
        protected Label LabelFormCaption { get; private set; }

        protected Panel PanelCaption { get; private set; }

        protected Panel PanelContent { get; private set; }

        protected LinkLabel LinkResetToDefault { get; private set; }

        protected ToolTip ToolTip { get; private set; }

        protected IContainer Components { get; private set; }

        private void InitializeComponent()
        {
            Components = new Container();
            PanelCaption = new Panel();
            LabelFormCaption = new Label();
            var closeButton = new CloseButton();
            PanelContent = new Panel();
            LinkResetToDefault = new LinkLabel();
            ToolTip = new ToolTip(Components);
            PanelCaption.SuspendLayout();
            PanelContent.SuspendLayout();
            SuspendLayout();
            // 
            // panelCaption
            // 
            PanelCaption.BackColor = SystemColors.ActiveCaption;
            PanelCaption.Controls.Add(LabelFormCaption);
            PanelCaption.Controls.Add(closeButton);
            PanelCaption.Dock = DockStyle.Top;
            PanelCaption.ForeColor = SystemColors.ActiveCaptionText;
            PanelCaption.Location = new Point(0, 0);
            PanelCaption.Name = "panelCaption";
            PanelCaption.Padding = new Padding(2);
            PanelCaption.Size = new Size(279, 19);
            PanelCaption.TabIndex = 0;
            PanelCaption.MouseDown += Mover_MouseDown;
            PanelCaption.MouseMove += Mmover_MouseMove;
            PanelCaption.MouseUp += Mover_MouseUp;
            // 
            // labFormCaption
            // 
            LabelFormCaption.Dock = DockStyle.Fill;
            LabelFormCaption.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            LabelFormCaption.ForeColor = SystemColors.ActiveCaptionText;
            LabelFormCaption.Location = new Point(2, 2);
            LabelFormCaption.Name = "labFormCaption";
            LabelFormCaption.Size = new Size(261, 15);
            LabelFormCaption.TabIndex = 2;
            LabelFormCaption.Text = "FormCaption";
            LabelFormCaption.TextAlign = ContentAlignment.MiddleLeft;
            LabelFormCaption.MouseDown += Mover_MouseDown;
            LabelFormCaption.MouseMove += Mmover_MouseMove;
            LabelFormCaption.MouseUp += Mover_MouseUp;
            // 
            // btnClose
            // 
            closeButton.Dock = DockStyle.Right;
            closeButton.FlatAppearance.BorderSize = 0;
            closeButton.FlatStyle = FlatStyle.Flat;
            closeButton.Location = new Point(263, 2);
            closeButton.Name = "btnClose";
            closeButton.Size = LogicalToDeviceUnits(new Size(14, 15));
            closeButton.TabIndex = 0;
            closeButton.TabStop = false;
            closeButton.UseVisualStyleBackColor = false;
            closeButton.Click += CloseButton_Click;
            // 
            // panelContent
            // 
            PanelContent.Controls.Add(LinkResetToDefault);
            PanelContent.Dock = DockStyle.Fill;
            PanelContent.Location = new Point(0, 19);
            PanelContent.Name = "panelContent";
            PanelContent.Size = new Size(279, 239);
            PanelContent.TabIndex = 1;
            // 
            // linkResetToDefault
            // 
            LinkResetToDefault.AutoSize = true;
            LinkResetToDefault.Location = new Point(3, 222);
            LinkResetToDefault.Name = "linkResetToDefault";
            LinkResetToDefault.Size = new Size(137, 13);
            LinkResetToDefault.TabIndex = 2;
            LinkResetToDefault.TabStop = true;
            LinkResetToDefault.Text = DesignStrings.Floaties.LinkResetToDefaultText;
            ToolTip.SetToolTip(LinkResetToDefault, DesignStrings.Floaties.LinkResetToDefaultToolTip);
            LinkResetToDefault.LinkClicked += LinkResetToDefault_LinkClicked;
            // 
            // BaseFloatieForm
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(279, 258);
            Controls.Add(PanelContent);
            Controls.Add(PanelCaption);
            Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.None;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "BaseFloatieForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            PanelCaption.ResumeLayout(false);
            PanelContent.ResumeLayout(false);
            PanelContent.PerformLayout();
            ResumeLayout(false);
        }
    }
}
