/*
 * A designer dialog for editing the theme of a C1Calendar. A tree of calendar parts decides which
 * tab pages are shown. InitCurrentTheme and RefreshPages fill each page's pickers from the current
 * theme. Each picker's change handler checks CheckTheme, writes the new value into the theme and
 * calls RefreshControl, which tells the designer's change service and repaints the calendar. The
 * base form's _theme and _calendar.Theme are assigned together whenever the theme is switched,
 * removed or reset. Only themes whose VisualStyle is System are treated as custom, which means
 * they can be listed, saved, removed and edited.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using System.ComponentModel.Design;
using SmartAssembly.Attributes;
using C1.Win.MisaVia.Localization;
using C1.Util.Design;
using System.ComponentModel;
using C1.MisaVia;
using System.Drawing.Design;
using C1.Framework;
using System.Collections.Generic;
using System.Globalization;
using System.ComponentModel.Design.Serialization;
using System.Linq;
using C1.Win.Localization;
using C1.Win.MisaVia.UI;
using DesignStrings = C1.Win.MisaVia.Localization.DesignStrings;

namespace C1.Win.MisaVia.Design.Forms
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal class CalendarThemeForm : BaseThemeForm
	{
		#region Variables

		/// <summary>
		/// The calendar being edited. It stays null when the parameterless constructor is used.
		/// Every handler that reaches _calendar.Theme depends on the calendar constructor having
		/// set it.
		/// </summary>
		private C1Calendar _calendar;
		/// <summary>
		/// The day style shown on the Day tab, set by InitDayPage. The day handlers write into this
		/// object, and ApplyDay copies it into the theme style that has the same Name.
		/// </summary>
		private C1.Framework.Style _sDay;
		#endregion

        #region Designer generated code

        private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Disposes the designer container only on an explicit dispose, then lets the base form
		/// release its own resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the five extra tab pages and adds them to the _settings tab control inherited
		/// from the base form. InitPages later clears that control and re-adds only the pages that
		/// belong to the selected tree node.
		/// </summary>
		private void InitializeComponent()
		{
            this.label1 = new System.Windows.Forms.Label();
            this._pCommon = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this._cmbTooltips = new System.Windows.Forms.ComboBox();
            this._chkRoundedTooltips = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this._cpCommonTextColor = new C1.Util.Design.ColorPicker();
            this._tpCommonPadding = new ThicknessPicker();
            this.label37 = new System.Windows.Forms.Label();
            this._tpCommonBorder = new ThicknessPicker();
            this._fpCommon = new C1.Util.Design.FontPicker();
            this._labCommonBorder = new System.Windows.Forms.Label();
            this._cpCommonBorderColor = new C1.Util.Design.ColorPicker();
            this.label40 = new System.Windows.Forms.Label();
            this.label43 = new System.Windows.Forms.Label();
            this.label41 = new System.Windows.Forms.Label();
            this._pButtons = new System.Windows.Forms.TabPage();
            this.label13 = new System.Windows.Forms.Label();
            this._ipPrev = new C1.Util.Design.ImagePicker();
            this._ipNext = new C1.Util.Design.ImagePicker();
            this._txtPrev = new System.Windows.Forms.TextBox();
            this._txtNext = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this._tpButton = new ThicknessPicker();
            this._fpButton = new C1.Util.Design.FontPicker();
            this._cpButtonText = new C1.Util.Design.ColorPicker();
            this.label15 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this._pHeader = new System.Windows.Forms.TabPage();
            this._cmbMonthFormat = new C1.Win.MisaVia.Design.FormatStringPicker();
            this.label20 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this._fpHeader = new C1.Util.Design.FontPicker();
            this._pDayHeader = new System.Windows.Forms.TabPage();
            this._cmbDayFormat = new System.Windows.Forms.ComboBox();
            this.label19 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this._fpDayHeader = new C1.Util.Design.FontPicker();
            this._pDay = new System.Windows.Forms.TabPage();
            this.label3 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label33 = new System.Windows.Forms.Label();
            this._tpDayBorder = new ThicknessPicker();
            this._cpDayBorderColor = new C1.Util.Design.ColorPicker();
            this.label45 = new System.Windows.Forms.Label();
            this.label48 = new System.Windows.Forms.Label();
            this._fpDayFont = new C1.Util.Design.FontPicker();
            this._cpDayBackground = new C1.Util.Design.ColorPicker();
            this._cpDayTextColor = new C1.Util.Design.ColorPicker();
            this.label2 = new System.Windows.Forms.Label();
            this._tpDayPadding = new ThicknessPicker();
            this._settings.SuspendLayout();
            this._pStyle.SuspendLayout();
            this._pBackground.SuspendLayout();
            this.panel1.SuspendLayout();
            this._panelPreview.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.panelCaption.SuspendLayout();
            this.panelContent.SuspendLayout();
            this._pCommon.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this._pButtons.SuspendLayout();
            this._pHeader.SuspendLayout();
            this._pDayHeader.SuspendLayout();
            this._pDay.SuspendLayout();
            this.SuspendLayout();
            // 
            // _settings
            // 
            this._settings.Controls.Add(this._pCommon);
            this._settings.Controls.Add(this._pButtons);
            this._settings.Controls.Add(this._pHeader);
            this._settings.Controls.Add(this._pDayHeader);
            this._settings.Controls.Add(this._pDay);
            this._settings.Margin = new System.Windows.Forms.Padding(4);
            this._settings.Size = new System.Drawing.Size(352, 304);
            this._settings.Controls.SetChildIndex(this._pBackground, 0);
            this._settings.Controls.SetChildIndex(this._pStyle, 0);
            this._settings.Controls.SetChildIndex(this._pDay, 0);
            this._settings.Controls.SetChildIndex(this._pDayHeader, 0);
            this._settings.Controls.SetChildIndex(this._pHeader, 0);
            this._settings.Controls.SetChildIndex(this._pButtons, 0);
            this._settings.Controls.SetChildIndex(this._pCommon, 0);
            // 
            // _tree
            // 
            this._tree.LineColor = System.Drawing.Color.Black;
            this._tree.Size = new System.Drawing.Size(137, 200);
            // 
            // _pStyle
            // 
            this._pStyle.Size = new System.Drawing.Size(344, 278);
            // 
            // _pBackground
            // 
            this._pBackground.Size = new System.Drawing.Size(344, 281);
            // 
            // _lblPadding
            // 
            this._lblPadding.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            // 
            // _lblAlignment
            // 
            this._lblAlignment.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            // 
            // _lblBorder
            // 
            this._lblBorder.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            // 
            // _lblBorderColor
            // 
            this._lblBorderColor.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            // 
            // _lblTextColor
            // 
            this._lblTextColor.Location = new System.Drawing.Point(10, 21);
            this._lblTextColor.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            // 
            // _ip
            // 
            this._ip.Size = new System.Drawing.Size(178, 22);
            // 
            // _cpColor2
            // 
            this._cpColor2.Size = new System.Drawing.Size(178, 22);
            // 
            // _cpBackColor
            // 
            this._cpBackColor.Size = new System.Drawing.Size(178, 22);
            // 
            // _panelPreview
            // 
            this._panelPreview.Size = new System.Drawing.Size(137, 100);
            // 
            // _stylePreview
            // 
            this._stylePreview.Size = new System.Drawing.Size(135, 98);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Size = new System.Drawing.Size(493, 304);
            this.splitContainer1.SplitterDistance = 137;
            this.splitContainer1.SplitterWidth = 4;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Size = new System.Drawing.Size(137, 304);
            this.splitContainer2.SplitterDistance = 200;
            this.splitContainer2.SplitterWidth = 4;
            // 
            // panelCaption
            // 
            this.panelCaption.Size = new System.Drawing.Size(508, 18);
            // 
            // panelContent
            // 
            this.panelContent.Size = new System.Drawing.Size(508, 357);
            // 
            // linkResetToDefault
            // 
            this.linkResetToDefault.Location = new System.Drawing.Point(2, 338);
            this.linkResetToDefault.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            // 
            // labFormCaption
            // 
            this.labFormCaption.Size = new System.Drawing.Size(490, 14);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(75, 17);
            this.label1.TabIndex = 5;
            this.label1.Text = "Text color:";
            // 
            // _pCommon
            // 
            this._pCommon.Controls.Add(this.groupBox1);
            this._pCommon.Controls.Add(this._cpCommonTextColor);
            this._pCommon.Controls.Add(this._tpCommonPadding);
            this._pCommon.Controls.Add(this.label37);
            this._pCommon.Controls.Add(this._tpCommonBorder);
            this._pCommon.Controls.Add(this._fpCommon);
            this._pCommon.Controls.Add(this._labCommonBorder);
            this._pCommon.Controls.Add(this._cpCommonBorderColor);
            this._pCommon.Controls.Add(this.label40);
            this._pCommon.Controls.Add(this.label43);
            this._pCommon.Controls.Add(this.label41);
            this._pCommon.Location = new System.Drawing.Point(4, 22);
            this._pCommon.Margin = new System.Windows.Forms.Padding(2);
            this._pCommon.Name = "_pCommon";
            this._pCommon.Padding = new System.Windows.Forms.Padding(2);
            this._pCommon.Size = new System.Drawing.Size(344, 278);
            this._pCommon.TabIndex = 4;
            this._pCommon.Text = "Common";
            this._pCommon.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this._cmbTooltips);
            this.groupBox1.Controls.Add(this._chkRoundedTooltips);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Location = new System.Drawing.Point(11, 178);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox1.Size = new System.Drawing.Size(329, 88);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Tooltip appearance";
            // 
            // _cmbTooltips
            // 
            this._cmbTooltips.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cmbTooltips.FormattingEnabled = true;
            this._cmbTooltips.Location = new System.Drawing.Point(143, 25);
            this._cmbTooltips.Margin = new System.Windows.Forms.Padding(2);
            this._cmbTooltips.Name = "_cmbTooltips";
            this._cmbTooltips.Size = new System.Drawing.Size(178, 21);
            this._cmbTooltips.TabIndex = 12;
            this._cmbTooltips.SelectedIndexChanged += new System.EventHandler(this._cmbTooltips_SelectedIndexChanged);
            // 
            // _chkRoundedTooltips
            // 
            this._chkRoundedTooltips.AutoSize = true;
            this._chkRoundedTooltips.Location = new System.Drawing.Point(143, 60);
            this._chkRoundedTooltips.Margin = new System.Windows.Forms.Padding(2);
            this._chkRoundedTooltips.Name = "_chkRoundedTooltips";
            this._chkRoundedTooltips.Size = new System.Drawing.Size(108, 17);
            this._chkRoundedTooltips.TabIndex = 13;
            this._chkRoundedTooltips.Text = "&Rounded corners";
            this._chkRoundedTooltips.UseVisualStyleBackColor = true;
            this._chkRoundedTooltips.CheckedChanged += new System.EventHandler(this._chkRoundedTooltips_CheckedChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(3, 28);
            this.label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(110, 13);
            this.label4.TabIndex = 11;
            this.label4.Text = "Background &gradient:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // _cpCommonTextColor
            // 
            this._cpCommonTextColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this._cpCommonTextColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cpCommonTextColor.FormattingEnabled = true;
            this._cpCommonTextColor.ItemHeight = 20;
            this._cpCommonTextColor.Location = new System.Drawing.Point(154, 18);
            this._cpCommonTextColor.Name = "_cpCommonTextColor";
            this._cpCommonTextColor.Size = new System.Drawing.Size(178, 26);
            this._cpCommonTextColor.TabIndex = 1;
            this._cpCommonTextColor.ValueChanged += new System.EventHandler(this._cpCommonTextColor_ValueChanged);
            // 
            // _tpCommonPadding
            // 
            this._tpCommonPadding.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this._tpCommonPadding.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._tpCommonPadding.FormattingEnabled = true;
            this._tpCommonPadding.ItemHeight = 20;
            this._tpCommonPadding.Location = new System.Drawing.Point(154, 82);
            this._tpCommonPadding.Name = "_tpCommonPadding";
            this._tpCommonPadding.Size = new System.Drawing.Size(178, 26);
            this._tpCommonPadding.TabIndex = 5;
            this._tpCommonPadding.ValueChanged += new System.EventHandler(this._tpCommonPadding_ValueChanged);
            // 
            // label37
            // 
            this.label37.AutoSize = true;
            this.label37.Location = new System.Drawing.Point(10, 117);
            this.label37.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label37.Name = "label37";
            this.label37.Size = new System.Drawing.Size(43, 13);
            this.label37.TabIndex = 6;
            this.label37.Text = "&Border:";
            // 
            // _tpCommonBorder
            // 
            this._tpCommonBorder.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this._tpCommonBorder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._tpCommonBorder.FormattingEnabled = true;
            this._tpCommonBorder.ItemHeight = 20;
            this._tpCommonBorder.Location = new System.Drawing.Point(154, 114);
            this._tpCommonBorder.Margin = new System.Windows.Forms.Padding(2);
            this._tpCommonBorder.Name = "_tpCommonBorder";
            this._tpCommonBorder.Size = new System.Drawing.Size(178, 26);
            this._tpCommonBorder.TabIndex = 7;
            this._tpCommonBorder.ValueChanged += new System.EventHandler(this._tpCommonBorder_ValueChanged);
            // 
            // _fpCommon
            // 
            this._fpCommon.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this._fpCommon.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._fpCommon.FormattingEnabled = true;
            this._fpCommon.ItemHeight = 20;
            this._fpCommon.Location = new System.Drawing.Point(154, 50);
            this._fpCommon.Name = "_fpCommon";
            this._fpCommon.Size = new System.Drawing.Size(178, 26);
            this._fpCommon.TabIndex = 3;
            this._fpCommon.ValueChanged += new System.EventHandler(this._fpCommon_ValueChanged);
            // 
            // _labCommonBorder
            // 
            this._labCommonBorder.AutoSize = true;
            this._labCommonBorder.Location = new System.Drawing.Point(10, 149);
            this._labCommonBorder.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._labCommonBorder.Name = "_labCommonBorder";
            this._labCommonBorder.Size = new System.Drawing.Size(69, 13);
            this._labCommonBorder.TabIndex = 8;
            this._labCommonBorder.Text = "B&order color:";
            // 
            // _cpCommonBorderColor
            // 
            this._cpCommonBorderColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this._cpCommonBorderColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cpCommonBorderColor.FormattingEnabled = true;
            this._cpCommonBorderColor.ItemHeight = 20;
            this._cpCommonBorderColor.Location = new System.Drawing.Point(154, 146);
            this._cpCommonBorderColor.Margin = new System.Windows.Forms.Padding(2);
            this._cpCommonBorderColor.Name = "_cpCommonBorderColor";
            this._cpCommonBorderColor.Size = new System.Drawing.Size(178, 26);
            this._cpCommonBorderColor.TabIndex = 9;
            this._cpCommonBorderColor.ValueChanged += new System.EventHandler(this._cpCommonBorderColor_ValueChanged);
            // 
            // label40
            // 
            this.label40.AutoSize = true;
            this.label40.Location = new System.Drawing.Point(10, 53);
            this.label40.Name = "label40";
            this.label40.Size = new System.Drawing.Size(33, 13);
            this.label40.TabIndex = 2;
            this.label40.Text = "&Font:";
            // 
            // label43
            // 
            this.label43.AutoSize = true;
            this.label43.Location = new System.Drawing.Point(10, 85);
            this.label43.Name = "label43";
            this.label43.Size = new System.Drawing.Size(49, 13);
            this.label43.TabIndex = 4;
            this.label43.Text = "&Padding:";
            // 
            // label41
            // 
            this.label41.AutoSize = true;
            this.label41.Location = new System.Drawing.Point(10, 21);
            this.label41.Name = "label41";
            this.label41.Size = new System.Drawing.Size(59, 13);
            this.label41.TabIndex = 0;
            this.label41.Text = "&Text color:";
            // 
            // _pButtons
            // 
            this._pButtons.Controls.Add(this.label13);
            this._pButtons.Controls.Add(this._ipPrev);
            this._pButtons.Controls.Add(this._ipNext);
            this._pButtons.Controls.Add(this._txtPrev);
            this._pButtons.Controls.Add(this._txtNext);
            this._pButtons.Controls.Add(this.label11);
            this._pButtons.Controls.Add(this.label12);
            this._pButtons.Controls.Add(this.label14);
            this._pButtons.Controls.Add(this._tpButton);
            this._pButtons.Controls.Add(this._fpButton);
            this._pButtons.Controls.Add(this._cpButtonText);
            this._pButtons.Controls.Add(this.label15);
            this._pButtons.Controls.Add(this.label16);
            this._pButtons.Controls.Add(this.label18);
            this._pButtons.Location = new System.Drawing.Point(4, 22);
            this._pButtons.Margin = new System.Windows.Forms.Padding(2);
            this._pButtons.Name = "_pButtons";
            this._pButtons.Size = new System.Drawing.Size(344, 281);
            this._pButtons.TabIndex = 5;
            this._pButtons.Text = "Navigation Buttons";
            this._pButtons.UseVisualStyleBackColor = true;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(10, 180);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(83, 13);
            this.label13.TabIndex = 10;
            this.label13.Text = "P&revious image:";
            // 
            // _ipPrev
            // 
            this._ipPrev.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this._ipPrev.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._ipPrev.FormattingEnabled = true;
            this._ipPrev.Location = new System.Drawing.Point(154, 178);
            this._ipPrev.Name = "_ipPrev";
            this._ipPrev.Size = new System.Drawing.Size(178, 22);
            this._ipPrev.TabIndex = 11;
            this._ipPrev.ValueChanged += new System.EventHandler(this._ipPrev_ValueChanged);
            this._ipPrev.KeyDown += new System.Windows.Forms.KeyEventHandler(this._ipPrev_KeyDown);
            // 
            // _ipNext
            // 
            this._ipNext.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this._ipNext.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._ipNext.FormattingEnabled = true;
            this._ipNext.Location = new System.Drawing.Point(154, 210);
            this._ipNext.Name = "_ipNext";
            this._ipNext.Size = new System.Drawing.Size(178, 22);
            this._ipNext.TabIndex = 13;
            this._ipNext.ValueChanged += new System.EventHandler(this._ipNext_ValueChanged);
            this._ipNext.KeyDown += new System.Windows.Forms.KeyEventHandler(this._ipNext_KeyDown);
            // 
            // _txtPrev
            // 
            this._txtPrev.Font = new Font("Webdings", 7.8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(2)));
            this._txtPrev.Location = new System.Drawing.Point(154, 114);
            this._txtPrev.MaxLength = 1;
            this._txtPrev.Name = "_txtPrev";
            this._txtPrev.Size = new System.Drawing.Size(75, 18);
            this._txtPrev.TabIndex = 7;
            this._txtPrev.WordWrap = false;
            this._txtPrev.TextChanged += new System.EventHandler(this._txtPrev_TextChanged);
            // 
            // _txtNext
            // 
            this._txtNext.Font = new Font("Webdings", 7.8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(2)));
            this._txtNext.Location = new System.Drawing.Point(154, 146);
            this._txtNext.MaxLength = 1;
            this._txtNext.Name = "_txtNext";
            this._txtNext.Size = new System.Drawing.Size(75, 18);
            this._txtNext.TabIndex = 9;
            this._txtNext.WordWrap = false;
            this._txtNext.TextChanged += new System.EventHandler(this._txtNext_TextChanged);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(10, 115);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(88, 13);
            this.label11.TabIndex = 6;
            this.label11.Text = "Previou&s symbol:";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(10, 147);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(70, 13);
            this.label12.TabIndex = 8;
            this.label12.Text = "&Next symbol:";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(10, 212);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(65, 13);
            this.label14.TabIndex = 12;
            this.label14.Text = "Ne&xt image:";
            // 
            // _tpButton
            // 
            this._tpButton.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this._tpButton.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._tpButton.ItemHeight = 20;
            this._tpButton.Location = new System.Drawing.Point(154, 82);
            this._tpButton.Name = "_tpButton";
            this._tpButton.Size = new System.Drawing.Size(178, 26);
            this._tpButton.TabIndex = 5;
            this._tpButton.ValueChanged += new System.EventHandler(this._tpButton_ValueChanged);
            // 
            // _fpButton
            // 
            this._fpButton.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this._fpButton.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._fpButton.FormattingEnabled = true;
            this._fpButton.ItemHeight = 20;
            this._fpButton.Location = new System.Drawing.Point(154, 50);
            this._fpButton.Name = "_fpButton";
            this._fpButton.Size = new System.Drawing.Size(178, 26);
            this._fpButton.TabIndex = 3;
            this._fpButton.ValueChanged += new System.EventHandler(this._fpButton_ValueChanged);
            // 
            // _cpButtonText
            // 
            this._cpButtonText.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this._cpButtonText.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cpButtonText.FormattingEnabled = true;
            this._cpButtonText.ItemHeight = 20;
            this._cpButtonText.Location = new System.Drawing.Point(154, 18);
            this._cpButtonText.Name = "_cpButtonText";
            this._cpButtonText.Size = new System.Drawing.Size(178, 26);
            this._cpButtonText.TabIndex = 1;
            this._cpButtonText.ValueChanged += new System.EventHandler(this._cpButtonText_ValueChanged);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(10, 84);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(49, 13);
            this.label15.TabIndex = 4;
            this.label15.Text = "&Padding:";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(10, 52);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(33, 13);
            this.label16.TabIndex = 2;
            this.label16.Text = "&Font:";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(10, 21);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(59, 13);
            this.label18.TabIndex = 0;
            this.label18.Text = "&Text color:";
            // 
            // _pHeader
            // 
            this._pHeader.Controls.Add(this._cmbMonthFormat);
            this._pHeader.Controls.Add(this.label20);
            this._pHeader.Controls.Add(this.label8);
            this._pHeader.Controls.Add(this._fpHeader);
            this._pHeader.Location = new System.Drawing.Point(4, 22);
            this._pHeader.Margin = new System.Windows.Forms.Padding(2);
            this._pHeader.Name = "_pHeader";
            this._pHeader.Size = new System.Drawing.Size(344, 281);
            this._pHeader.TabIndex = 7;
            this._pHeader.Text = "Month Header";
            this._pHeader.UseVisualStyleBackColor = true;
            // 
            // _cmbMonthFormat
            // 
            this._cmbMonthFormat.Culture = new System.Globalization.CultureInfo("en-US");
            this._cmbMonthFormat.DefaultValue = "";
            this._cmbMonthFormat.DropDownWidth = 200;
            this._cmbMonthFormat.FormattingEnabled = true;
            this._cmbMonthFormat.ItemHeight = 13;
            this._cmbMonthFormat.Location = new System.Drawing.Point(154, 50);
            this._cmbMonthFormat.Name = "_cmbMonthFormat";
            this._cmbMonthFormat.NeedValidation = false;
            this._cmbMonthFormat.Size = new System.Drawing.Size(178, 21);
            this._cmbMonthFormat.TabIndex = 3;
            this._cmbMonthFormat.SelectedIndexChanged += new System.EventHandler(this._cmbMonthFormat_SelectedIndexChanged);
            this._cmbMonthFormat.TextChanged += new System.EventHandler(this._cmbMonthFormat_TextChanged);
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(10, 53);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(45, 13);
            this.label20.TabIndex = 2;
            this.label20.Text = "For&mat:";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(10, 21);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(33, 13);
            this.label8.TabIndex = 0;
            this.label8.Text = "&Font:";
            // 
            // _fpHeader
            // 
            this._fpHeader.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this._fpHeader.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._fpHeader.FormattingEnabled = true;
            this._fpHeader.IntegralHeight = false;
            this._fpHeader.ItemHeight = 20;
            this._fpHeader.Location = new System.Drawing.Point(154, 18);
            this._fpHeader.Name = "_fpHeader";
            this._fpHeader.Size = new System.Drawing.Size(178, 26);
            this._fpHeader.TabIndex = 1;
            this._fpHeader.ValueChanged += new System.EventHandler(this._fpHeader_ValueChanged);
            // 
            // _pDayHeader
            // 
            this._pDayHeader.Controls.Add(this._cmbDayFormat);
            this._pDayHeader.Controls.Add(this.label19);
            this._pDayHeader.Controls.Add(this.label21);
            this._pDayHeader.Controls.Add(this._fpDayHeader);
            this._pDayHeader.Location = new System.Drawing.Point(4, 22);
            this._pDayHeader.Margin = new System.Windows.Forms.Padding(2);
            this._pDayHeader.Name = "_pDayHeader";
            this._pDayHeader.Size = new System.Drawing.Size(344, 281);
            this._pDayHeader.TabIndex = 8;
            this._pDayHeader.Text = "Day Header";
            this._pDayHeader.UseVisualStyleBackColor = true;
            // 
            // _cmbDayFormat
            // 
            this._cmbDayFormat.DropDownWidth = 200;
            this._cmbDayFormat.FormattingEnabled = true;
            this._cmbDayFormat.IntegralHeight = false;
            this._cmbDayFormat.ItemHeight = 13;
            this._cmbDayFormat.Location = new System.Drawing.Point(154, 50);
            this._cmbDayFormat.Name = "_cmbDayFormat";
            this._cmbDayFormat.Size = new System.Drawing.Size(178, 21);
            this._cmbDayFormat.TabIndex = 3;
            this._cmbDayFormat.SelectedIndexChanged += new System.EventHandler(this._cmbDayFormat_SelectedIndexChanged);
            this._cmbDayFormat.TextChanged += new System.EventHandler(this._cmbDayFormat_TextChanged);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(10, 53);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(45, 13);
            this.label19.TabIndex = 2;
            this.label19.Text = "For&mat:";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(10, 21);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(33, 13);
            this.label21.TabIndex = 0;
            this.label21.Text = "&Font:";
            // 
            // _fpDayHeader
            // 
            this._fpDayHeader.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this._fpDayHeader.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._fpDayHeader.FormattingEnabled = true;
            this._fpDayHeader.ItemHeight = 20;
            this._fpDayHeader.Location = new System.Drawing.Point(154, 18);
            this._fpDayHeader.Name = "_fpDayHeader";
            this._fpDayHeader.Size = new System.Drawing.Size(178, 26);
            this._fpDayHeader.TabIndex = 1;
            this._fpDayHeader.ValueChanged += new System.EventHandler(this._fpDayHeader_ValueChanged);
            // 
            // _pDay
            // 
            this._pDay.Controls.Add(this.label3);
            this._pDay.Controls.Add(this.label6);
            this._pDay.Controls.Add(this.label33);
            this._pDay.Controls.Add(this._tpDayBorder);
            this._pDay.Controls.Add(this._cpDayBorderColor);
            this._pDay.Controls.Add(this.label45);
            this._pDay.Controls.Add(this.label48);
            this._pDay.Controls.Add(this._fpDayFont);
            this._pDay.Controls.Add(this._cpDayBackground);
            this._pDay.Controls.Add(this._cpDayTextColor);
            this._pDay.Controls.Add(this.label2);
            this._pDay.Controls.Add(this._tpDayPadding);
            this._pDay.Location = new System.Drawing.Point(4, 22);
            this._pDay.Margin = new System.Windows.Forms.Padding(2);
            this._pDay.Name = "_pDay";
            this._pDay.Size = new System.Drawing.Size(344, 281);
            this._pDay.TabIndex = 9;
            this._pDay.Text = "Day";
            this._pDay.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 52);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(93, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Background &color:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(10, 116);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(43, 13);
            this.label6.TabIndex = 6;
            this.label6.Text = "&Border:";
            // 
            // label33
            // 
            this.label33.AutoSize = true;
            this.label33.Location = new System.Drawing.Point(10, 148);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(69, 13);
            this.label33.TabIndex = 8;
            this.label33.Text = "B&order color:";
            // 
            // _tpDayBorder
            // 
            this._tpDayBorder.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this._tpDayBorder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._tpDayBorder.FormattingEnabled = true;
            this._tpDayBorder.ItemHeight = 20;
            this._tpDayBorder.Location = new System.Drawing.Point(154, 114);
            this._tpDayBorder.Name = "_tpDayBorder";
            this._tpDayBorder.Size = new System.Drawing.Size(178, 26);
            this._tpDayBorder.TabIndex = 7;
            this._tpDayBorder.ValueChanged += new System.EventHandler(this._tpDayBorder_ValueChanged);
            // 
            // _cpDayBorderColor
            // 
            this._cpDayBorderColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this._cpDayBorderColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cpDayBorderColor.FormattingEnabled = true;
            this._cpDayBorderColor.ItemHeight = 20;
            this._cpDayBorderColor.Location = new System.Drawing.Point(154, 146);
            this._cpDayBorderColor.Name = "_cpDayBorderColor";
            this._cpDayBorderColor.Size = new System.Drawing.Size(178, 26);
            this._cpDayBorderColor.TabIndex = 9;
            this._cpDayBorderColor.ValueChanged += new System.EventHandler(this._cpDayBorderColor_ValueChanged);
            // 
            // label45
            // 
            this.label45.AutoSize = true;
            this.label45.Location = new System.Drawing.Point(10, 84);
            this.label45.Name = "label45";
            this.label45.Size = new System.Drawing.Size(33, 13);
            this.label45.TabIndex = 4;
            this.label45.Text = "&Font:";
            // 
            // label48
            // 
            this.label48.AutoSize = true;
            this.label48.Location = new System.Drawing.Point(10, 21);
            this.label48.Name = "label48";
            this.label48.Size = new System.Drawing.Size(59, 13);
            this.label48.TabIndex = 0;
            this.label48.Text = "&Text color:";
            // 
            // _fpDayFont
            // 
            this._fpDayFont.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this._fpDayFont.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._fpDayFont.FormattingEnabled = true;
            this._fpDayFont.ItemHeight = 20;
            this._fpDayFont.Location = new System.Drawing.Point(154, 82);
            this._fpDayFont.Name = "_fpDayFont";
            this._fpDayFont.Size = new System.Drawing.Size(178, 26);
            this._fpDayFont.TabIndex = 5;
            this._fpDayFont.ValueChanged += new System.EventHandler(this._fpDayFont_ValueChanged);
            // 
            // _cpDayBackground
            // 
            this._cpDayBackground.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this._cpDayBackground.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cpDayBackground.FormattingEnabled = true;
            this._cpDayBackground.ItemHeight = 20;
            this._cpDayBackground.Location = new System.Drawing.Point(154, 50);
            this._cpDayBackground.Name = "_cpDayBackground";
            this._cpDayBackground.Size = new System.Drawing.Size(178, 26);
            this._cpDayBackground.TabIndex = 3;
            this._cpDayBackground.ValueChanged += new System.EventHandler(this._cpDayBackground_ValueChanged);
            // 
            // _cpDayTextColor
            // 
            this._cpDayTextColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this._cpDayTextColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cpDayTextColor.FormattingEnabled = true;
            this._cpDayTextColor.ItemHeight = 20;
            this._cpDayTextColor.Location = new System.Drawing.Point(154, 18);
            this._cpDayTextColor.Name = "_cpDayTextColor";
            this._cpDayTextColor.Size = new System.Drawing.Size(178, 26);
            this._cpDayTextColor.TabIndex = 1;
            this._cpDayTextColor.ValueChanged += new System.EventHandler(this._cpDayTextColor_ValueChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 180);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(49, 13);
            this.label2.TabIndex = 10;
            this.label2.Text = "&Padding:";
            // 
            // _tpDayPadding
            // 
            this._tpDayPadding.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this._tpDayPadding.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._tpDayPadding.ItemHeight = 20;
            this._tpDayPadding.Location = new System.Drawing.Point(154, 178);
            this._tpDayPadding.Name = "_tpDayPadding";
            this._tpDayPadding.Size = new System.Drawing.Size(178, 26);
            this._tpDayPadding.TabIndex = 11;
            this._tpDayPadding.ValueChanged += new System.EventHandler(this._tpDayPadding_ValueChanged_1);
            // 
            // CalendarThemeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(508, 375);
            this.Name = "CalendarThemeForm";
            this._settings.ResumeLayout(false);
            this._pStyle.ResumeLayout(false);
            this._pStyle.PerformLayout();
            this._pBackground.ResumeLayout(false);
            this._pBackground.PerformLayout();
            this.panel1.ResumeLayout(false);
            this._panelPreview.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.panelCaption.ResumeLayout(false);
            this.panelContent.ResumeLayout(false);
            this.panelContent.PerformLayout();
            this._pCommon.ResumeLayout(false);
            this._pCommon.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this._pButtons.ResumeLayout(false);
            this._pButtons.PerformLayout();
            this._pHeader.ResumeLayout(false);
            this._pHeader.PerformLayout();
            this._pDayHeader.ResumeLayout(false);
            this._pDayHeader.PerformLayout();
            this._pDay.ResumeLayout(false);
            this._pDay.PerformLayout();
            this.ResumeLayout(false);
		}
		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="CalendarThemeForm"/> class.
		/// </summary>
		internal CalendarThemeForm()
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();
            // Localizes the control texts from DesignStrings after the controls exist. The call
            // has to follow InitializeComponent.
            StringsManager.LocalizeControl(typeof(DesignStrings), this, this.GetType());
        }

		/// <summary>
		/// Captures the calendar both as the typed _calendar and as the base _component, which the
		/// change-service calls use.
		/// </summary>
		internal CalendarThemeForm(C1Calendar calendar)
		{
			_calendar = calendar;
			_component = calendar;
            // A theme with an empty name is replaced by the System theme before _theme is
            // captured. Without this, InitThemes could not find it by name in the theme list.
            if (string.IsNullOrEmpty(calendar.Theme.Name))
            {
                calendar.Theme = UI.CalendarTheme.System;
            }
            _theme = calendar.Theme;
			// InitializeComponent runs after _theme is set, so the theme is already known when the
			// controls are built.
			this.InitializeComponent();
            StringsManager.LocalizeControl(typeof(DesignStrings), this, this.GetType());

            // Month formats are shown using the calendar's culture. An item that does not match
            // any format falls back to the text typed in.
            _cmbMonthFormat.Culture = C1.MisaVia.CalendarInfo.Culture;
            _cmbMonthFormat.DefaultValue = "MMMM yyy";
            _cmbMonthFormat.AddRange(new string[] { "MMMM yyy", "MMM yyy", "yyy MMM", "yyy MMMM" });

            // Each day-format item is a format string followed by a sample in parentheses. Only
            // the part before "(" is stored in the theme, so "ddd  (Mon)" is stored as "ddd".
            _cmbDayFormat.Items.AddRange(new object[] { "d      (M)", "dd    (Mo)", "ddd  (Mon)" });
            // Fills the tooltip list by casting the integers 0 to 6 to BackgroundGradient, giving
            // seven entries in enum-value order.
            for (int i = 0; i < 7; i++)
            {
                _cmbTooltips.Items.Add((C1.Win.SuperTooltip.BackgroundGradient)i);
            }
        }
		#endregion

		#region Overrides

		/// <summary>
		/// Lists the built-in theme for every VisualStyle except System first, then every
		/// registered theme whose VisualStyle is System, meaning the custom themes. If the current
		/// theme's name is not found in the list, it falls back to the theme named "System".
		/// </summary>
		protected override void InitThemes()
		{
			_cmbTheme.Items.Clear();
			foreach (VisualStyle style in Enum.GetValues(typeof(VisualStyle)))
			{
				if (style == VisualStyle.System)
					continue;
				UI.CalendarTheme theme = UI.CalendarTheme.GetTheme(style);
				_cmbTheme.Items.Add(theme.Name);
			}
            foreach (UI.CalendarTheme item in UI.CalendarTheme.Themes.ToList())
            {
                if (item.VisualStyle == VisualStyle.System)
                {
                    _cmbTheme.Items.Add(item.Name);
                }
            }
            if (_cmbTheme.FindStringExact(_theme.Name) == -1)
				_theme = UI.CalendarTheme.GetTheme("System");

			base.InitThemes();
		}

		/// <summary>
		/// When clone is true, the calendar gets a copy of the current theme. Otherwise a new
		/// CalendarTheme is built from the named theme's XmlDefinition. The VisualStyle change is
		/// then reported to the change service before the base class runs.
		/// </summary>
		protected override void ChangeTheme(string name, bool clone)
		{
			
			if (clone)
			{
				_theme = _calendar.Theme = Theme.Clone();
			}
			else
			{
				_theme = _calendar.Theme = new UI.CalendarTheme(UI.CalendarTheme.GetTheme(name).XmlDefinition);
			}

            if (_floatieService != null)
            {
                PropertyDescriptor pd = TypeDescriptor.GetProperties(_calendar)["VisualStyle"];
                _floatieService.ComponentChangeService.OnComponentChanged(_calendar, pd, null, null);
            }

            base.ChangeTheme(name, clone);
        }

		/// <summary>
		/// Only custom themes are removed from the registry, and the calendar then falls back to
		/// the System theme. For built-in themes the method does nothing.
		/// </summary>
		protected override void RemoveTheme()
		{
			if (_theme.VisualStyle == VisualStyle.System)
			{
				UI.CalendarTheme.Themes.Remove(_theme);
				_theme = _calendar.Theme = UI.CalendarTheme.System;
			}
		}

		/// <summary>
		/// Stops if the change service refuses the change. Otherwise it clears every registered
		/// theme, resets the calendar to System, and rebuilds both the theme list and the controls.
		/// The _initTheme flag set here is cleared at the end of InitCurrentTheme.
		/// </summary>
		protected override void ResetValuesToDefault()
		{
            if (_floatieService != null)
            {
                if (!_floatieService.OnComponentChanging(_component))
                    return;
            }
            _initTheme = true;
			UI.CalendarTheme.Themes.Clear();
			_cmbTheme.Items.Clear();
			_theme = _calendar.Theme = UI.CalendarTheme.System;
			this.InitThemes();
			this.InitCurrentTheme();
            if (_floatieService != null)
            {
                PropertyDescriptor pd = TypeDescriptor.GetProperties(_calendar)["VisualStyle"];
                _floatieService.ComponentChangeService.OnComponentChanged(_calendar, pd, null, null);
            }
        }

		/// <summary>
		/// Writes only the custom themes to the file. Built-in themes are never saved.
		/// </summary>
		protected override void SaveThemes(string fileName)
		{
			List<UI.CalendarTheme> themes = new List<UI.CalendarTheme>();
			foreach (UI.CalendarTheme item in UI.CalendarTheme.Themes.ToList())
			{
				if (item.VisualStyle == VisualStyle.System)
				{
					themes.Add(item);
				}
			}
			C1.Framework.Theme.SaveThemes(themes.ToArray(), fileName);
		}

		/// <summary>
		/// Returns true as soon as one registered theme has the System visual style.
		/// </summary>
		protected override bool IsCustomThemePresent()
		{
			foreach (UI.CalendarTheme item in UI.CalendarTheme.Themes.ToList())
			{
				if (item.VisualStyle == VisualStyle.System)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// If nothing was imported, it shows a warning, clears _inDropDown and skips the base
		/// reload. Otherwise it reports the count and lets the base form continue; with 3 themes
		/// imported, the StylesLoaded message is formatted with 3.
		/// </summary>
		protected override void LoadThemes(string fileName)
		{
			int imported = C1.Win.MisaVia.UI.CalendarTheme.LoadThemes(fileName);
			if (imported == 0)
			{
				MessageBox.Show(DesignStrings.VisualStyle.NoStylesImported, _component.GetType().ToString(),
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				_inDropDown = false;
				return;
			}
			MessageBox.Show(string.Format(DesignStrings.VisualStyle.StylesLoaded, imported), _component.GetType().ToString(), 
				MessageBoxButtons.OK);
			base.LoadThemes(fileName);
		}

		/// <summary>
		/// Copies every theme value into its picker. _initTheme stays true for the whole method and
		/// is cleared only on its last line.
		/// </summary>
		protected override void InitCurrentTheme()
		{
			_initTheme = true;

			_fpCommon.Value = Theme.BaseFont;
			_cpCommonTextColor.Value = Theme.Common.ForeColor;
			_tpCommonPadding.Value = Theme.Common.Padding;
            _cmbTooltips.SelectedItem = (C1.Win.SuperTooltip.BackgroundGradient)Theme.ToolTipBackgroundGradient;
            _chkRoundedTooltips.Checked = Theme.ToolTipRoundedCorners;

            _fpHeader.Value = Theme.Header.Font;
			// Picks the first month item whose resolved format equals the stored one. If none
			// matches, SelectedIndex stays -1 and the raw format is put into the text box instead.
			foreach (string format in _cmbMonthFormat.Items)
			{
				if (_cmbMonthFormat.GetFormat(format) == Theme.Header.Format)
				{
					_cmbMonthFormat.SelectedIndex = _cmbMonthFormat.FindStringExact(format);
					break;
				}
			}
			if (_cmbMonthFormat.SelectedIndex == -1)
				_cmbMonthFormat.Text = Theme.Header.Format;

			_txtNext.Text = Theme.SymbolNext.ToString();
			_txtPrev.Text = Theme.SymbolPrevious.ToString();
			_ipNext.Value = Theme.ImageNext;
			_ipPrev.Value = Theme.ImagePrevious;

			_tpButton.Value = Theme.Button.Padding;
			_fpButton.Value = Theme.Button.Font;
			_cpButtonText.Value = Theme.Button.ForeColor;
			this.CheckButtonFont();

			// The border values are read from _calendar.Theme, which the assignments elsewhere
			// keep equal to Theme.
			_tpCommonBorder.Value = _calendar.Theme.Common.Border;
			_cpCommonBorderColor.Value = _calendar.Theme.Common.BorderColor;

			_fpDayHeader.Value = Theme.DayHeader.Font;
			// Compares the part of each item before "(", so "dd    (Mo)" matches a stored format
			// of "dd".
			foreach (string format in _cmbDayFormat.Items)
			{
				if (format.Substring(0, format.IndexOf("(")).Trim() == Theme.DayHeader.Format)
				{
					_cmbDayFormat.SelectedIndex = _cmbDayFormat.FindStringExact(format);
					break;
				}
			}
			if (_cmbDayFormat.SelectedIndex == -1)
				_cmbDayFormat.Text = Theme.DayHeader.Format;

			// Editing controls are enabled only for custom themes. Built-in themes are shown
			// read-only.
			if (_theme.VisualStyle == VisualStyle.System)
				EnableControls(true);
			else
				EnableControls(false);
			RefreshPages();
			_initTheme = false;
		}

		// create a tree of elements
		protected override void InitTree()
		{
			// Adds child nodes under the existing "Common" node. The node keys given here ("Nav",
			// "Today" and so on) are the strings that InitPages and RefreshPages switch on.
			TreeNode rootNode = _tree.Nodes["Common"];
			TreeNodeCollection nodes = rootNode.Nodes;
			nodes.Add("Nav", DesignStrings.VisualStyle.NavigationButtons);
			nodes.Add("MonthHeader", DesignStrings.VisualStyle.MonthHeader);
			nodes.Add("DayHeader", DesignStrings.VisualStyle.DayHeader);
			nodes.Add("Days", DesignStrings.VisualStyle.Days);
			nodes["Days"].Nodes.Add("Day", DesignStrings.VisualStyle.OrdinaryDay);
			nodes["Days"].Nodes.Add("Weekend", C1.Win.MisaVia.Localization.Strings.RecurrenceFormStrings.Weekend);
			nodes["Days"].Nodes.Add("Today", DesignStrings.VisualStyle.Today);
			nodes["Days"].Nodes.Add("SelectedDay", DesignStrings.VisualStyle.SelectedDay);
			nodes["Days"].Nodes.Add("BoldDay", DesignStrings.VisualStyle.BoldDay);
			nodes["Days"].Nodes.Add("SelectedBoldDay", DesignStrings.VisualStyle.SelectedBoldDay);
			nodes["Days"].Nodes.Add("TrailDay", DesignStrings.VisualStyle.TrailDay);

			base.InitTree();
		}


		// init panel
		protected override void InitPages()
		{
			// "Days" only groups the day nodes. Selecting it returns early, so the previously
			// shown pages stay in place.
			if (_tree.SelectedNode == null || _tree.SelectedNode.Name == "Days")
				return;
			_settings.SuspendLayout();
			_settings.TabPages.Clear();

			// Every day-kind node shows only the Day page. RefreshPages then loads the matching
			// day style into that page.
			switch (_tree.SelectedNode.Name)
			{
				case "Common":
					_settings.TabPages.Add(_pCommon);
					_settings.TabPages.Add(_pBackground);
					break;
				case "Nav":
					_settings.TabPages.Add(_pButtons);
					_settings.TabPages.Add(_pBackground);
					break;
                case "MonthHeader":
                    _settings.TabPages.Add(_pHeader);
                    _settings.TabPages.Add(_pStyle);
					_settings.TabPages.Add(_pBackground);
					break;
				case "DayHeader":
					_settings.TabPages.Add(_pDayHeader);
                    _settings.TabPages.Add(_pStyle);
                    _settings.TabPages.Add(_pBackground);
                    break;
				case "Day":
					_settings.TabPages.Add(_pDay);
					break;
				case "Today":
					_settings.TabPages.Add(_pDay);
					break;
				case "Weekend":
					_settings.TabPages.Add(_pDay);
					break;
				case "SelectedDay":
					_settings.TabPages.Add(_pDay);
					break;
				case "BoldDay":
					_settings.TabPages.Add(_pDay);
					break;
				case "SelectedBoldDay":
					_settings.TabPages.Add(_pDay);
					break;
				case "TrailDay":
					_settings.TabPages.Add(_pDay);
					break;
			}
			RefreshPages();
			_settings.ResumeLayout();
		}

		/// <summary>
		/// Loads the selected node's style into the preview and into the visible pages. The preview
		/// is set before each page is initialized.
		/// </summary>
		protected void RefreshPages()
		{
			if (_tree.SelectedNode == null)
				return;
			_settings.SuspendLayout();
			string nodeName = _tree.SelectedNode.Name;
			switch (nodeName)
			{
				// For the "Days" group node, this reloads whichever styles the last pages were
				// editing. It keys on style names such as "DayToday" rather than node names such
				// as "Today". When more than one branch applies, the last one decides the preview.
				case "Days":
					if (_style != null)
					{
						switch (_style.Name)
						{
							case "Header":
								_stylePreview.Value = Theme.Header;
								InitStylePage(Theme.Header, DesignStrings.VisualStyle.Appearance);
								break;
							case "DayHeader":
								_stylePreview.Value = Theme.DayHeader;
								InitStylePage(Theme.DayHeader, DesignStrings.VisualStyle.Appearance);
								break;
						}
					}
					if (_sBackGround != null)
					{
						switch (_sBackGround.Name)
						{
							case "Common":
								_stylePreview.Value = Theme.Common;
								InitBackgroundPage(Theme.Common);
								break;
							case "Button":
								_stylePreview.Value = Theme.Button;
								InitBackgroundPage(Theme.Button);
								break;
							case "Header":
								_stylePreview.Value = Theme.Header;
								InitBackgroundPage(Theme.Header);
								break;
							case "DayHeader":
								_stylePreview.Value = Theme.DayHeader;
								InitBackgroundPage(Theme.DayHeader);
								break;
						}
					}
					if (_sDay != null)
					{
						switch (_sDay.Name)
						{
							case "Day":
								_stylePreview.Value = Theme.Day;
								InitDayPage(Theme.Day, DesignStrings.VisualStyle.OrdinaryDay);
								break;
							case "DayToday":
								_stylePreview.Value = Theme.DayToday;
								InitDayPage(Theme.DayToday, DesignStrings.VisualStyle.Today);
								break;
							case "DayWeekend":
								_stylePreview.Value = Theme.DayWeekend;
								InitDayPage(Theme.DayWeekend, C1.Win.MisaVia.Localization.Strings.RecurrenceFormStrings.Weekend);
								break;
							case "DaySelected":
								_stylePreview.Value = Theme.DaySelected;
								InitDayPage(Theme.DaySelected, DesignStrings.VisualStyle.SelectedDay);
								break;
							case "DayBold":
								_stylePreview.Value = Theme.DayBold;
								InitDayPage(Theme.DayBold, DesignStrings.VisualStyle.BoldDay);
								break;
							case "DaySelectedBold":
								_stylePreview.Value = Theme.DaySelectedBold;
								InitDayPage(Theme.DaySelectedBold, DesignStrings.VisualStyle.SelectedBoldDay);
								break;
							case "DayTrail":
								_stylePreview.Value = Theme.DayTrail;
								InitDayPage(Theme.DayTrail, DesignStrings.VisualStyle.TrailDay);
								break;
						}
					}
					break;
				case "Common":
					_stylePreview.Value = Theme.Common;
					InitBackgroundPage(Theme.Common);
					break;
				case "Nav":
					_stylePreview.Value = Theme.Button;
					InitBackgroundPage(Theme.Button);
					break;
				case "MonthHeader":
					_stylePreview.Value = Theme.Header;
					InitStylePage(Theme.Header, DesignStrings.VisualStyle.Appearance);
					InitBackgroundPage(Theme.Header);
					break;
				case "DayHeader":
					_stylePreview.Value = Theme.DayHeader;
					InitStylePage(Theme.DayHeader, DesignStrings.VisualStyle.Appearance);
					InitBackgroundPage(Theme.DayHeader);
					break;
				case "Day":
					_stylePreview.Value = Theme.Day;
					InitDayPage(Theme.Day, DesignStrings.VisualStyle.OrdinaryDay);
					break;
				case "Today":
					_stylePreview.Value = Theme.DayToday;
					InitDayPage(Theme.DayToday, DesignStrings.VisualStyle.Today);
					break;
				case "Weekend":
					_stylePreview.Value = Theme.DayWeekend;
					InitDayPage(Theme.DayWeekend, C1.Win.MisaVia.Localization.Strings.RecurrenceFormStrings.Weekend);
					break;
				case "SelectedDay":
					_stylePreview.Value = Theme.DaySelected;
					InitDayPage(Theme.DaySelected, DesignStrings.VisualStyle.SelectedDay);
					break;
				case "BoldDay":
					_stylePreview.Value = Theme.DayBold;
					InitDayPage(Theme.DayBold, DesignStrings.VisualStyle.BoldDay);
					break;
				case "SelectedBoldDay":
					_stylePreview.Value = Theme.DaySelectedBold;
					InitDayPage(Theme.DaySelectedBold, DesignStrings.VisualStyle.SelectedBoldDay);
					break;
				case "TrailDay":
					_stylePreview.Value = Theme.DayTrail;
					InitDayPage(Theme.DayTrail, DesignStrings.VisualStyle.TrailDay);
					break;
			}
			_settings.ResumeLayout();
		}

		// applying properties
		protected override void ApplyBackground()
		{
			// Copies the edited background into the theme style that has the same name as
			// _sBackGround, then updates the calendar.
			if (CheckTheme())
			{
				C1.Framework.Style s = Theme[_sBackGround.Name];
				CopyStyleBackground(_sBackGround, s);
				RefreshControl();
			}
		}

		protected override void ApplyStyle()
		{
			base.ApplyStyle();
			RefreshControl();
		}
		#endregion

		#region Own functions
		/// <summary>
		/// The base _theme cast to CalendarTheme, used by every handler here.
		/// </summary>
		private UI.CalendarTheme Theme
		{
			get
			{
				return (UI.CalendarTheme)_theme;
			}
		}

		/// <summary>
		/// Reports a change of the theme's XmlDefinition property, so the designer knows the
		/// component was modified, then repaints the calendar.
		/// </summary>
		private void RefreshControl()
		{
			if (_calendar != null)
			{
                if (_floatieService != null)
                {
                    // notify the component change service that the component has been modified.
                    PropertyDescriptor pd = TypeDescriptor.GetProperties(_calendar.Theme)["XmlDefinition"];
                    _floatieService.ComponentChangeService.OnComponentChanged(_calendar.Theme, pd, null, null);
                }
                _calendar.Refresh();
			}
		}

		/// <summary>
		/// Chooses the font for the navigation symbol boxes in this order: Button, then Header,
		/// then Common. If all three are null, the boxes keep their current font.
		/// </summary>
		private void CheckButtonFont()
		{
			Font f = Theme.Button.Font;
			if (f == null)
				f = Theme.Header.Font;
			if (f == null)
				f = Theme.Common.Font;
			if (f != null)
				_txtNext.Font = _txtPrev.Font = f;
		}
		#endregion

		/// <summary>
		/// Sets the Day tab caption and the current _sDay, then fills the six day pickers from that
		/// style.
		/// </summary>
		private void InitDayPage(C1.Framework.Style s, string text)
		{
			_pDay.Text = text;
			_sDay = s;
			this._cpDayTextColor.Value = _sDay.ForeColor;
			this._cpDayBackground.Value = _sDay.BackColor;
			this._fpDayFont.Value = _sDay.Font;
			this._tpDayBorder.Value = _sDay.Border;
			this._cpDayBorderColor.Value = _sDay.BorderColor;
			this._tpDayPadding.Value = _sDay.Padding;
		}



		private void _cmbTooltips_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (CheckTheme())
			{
				Theme.ToolTipBackgroundGradient = (C1.Win.SuperTooltip.BackgroundGradient)_cmbTooltips.SelectedItem;
				RefreshControl();
			}
		}

		private void _chkRoundedTooltips_CheckedChanged(object sender, EventArgs e)
		{
			if (CheckTheme())
			{
				Theme.ToolTipRoundedCorners = _chkRoundedTooltips.Checked;
				RefreshControl();
			}
		}

		/// <summary>
		/// Applies one padding value to every style in the theme. It then reloads all controls,
		/// because each element's own padding has changed.
		/// </summary>
		private void _tpCommonPadding_ValueChanged(object sender, EventArgs e)
		{
            if (CheckTheme())
            {
                foreach (C1.Framework.Style style in Theme)
                {
                    style.Padding = _tpCommonPadding.Value;
                }
                RefreshControl();
                InitCurrentTheme();
            }

        }

		/// <summary>
		/// Sets the text color of every style in the theme, then reloads the controls so each page
		/// shows the new value.
		/// </summary>
		private void _cpCommonTextColor_ValueChanged(object sender, EventArgs e)
		{
			if (CheckTheme())
			{
				foreach (C1.Framework.Style style in Theme)
				{
					style.ForeColor = _cpCommonTextColor.Value;
				}
				RefreshControl();
				InitCurrentTheme();
			}
		}

		/// <summary>
		/// Changes the theme's base font. The symbol boxes' font is re-checked because the Button
		/// and Header fonts may follow it.
		/// </summary>
		private void _fpCommon_ValueChanged(object sender, EventArgs e)
		{
			if (CheckTheme())
			{
				Theme.BaseFont = _fpCommon.Value;
				CheckButtonFont();
				RefreshControl();
				InitCurrentTheme();
			}
		}

		private void _tpCommonBorder_ValueChanged(object sender, EventArgs e)
		{
			if (CheckTheme())
			{
				_calendar.Theme.Common.Border = _tpCommonBorder.Value;
				RefreshControl();
			}
		}

		private void _cpCommonBorderColor_ValueChanged(object sender, EventArgs e)
		{
			if (CheckTheme())
			{
				_calendar.Theme.Common.BorderColor = _cpCommonBorderColor.Value;
				RefreshControl();
			}
		}

		private void _fpHeader_ValueChanged(object sender, EventArgs e)
		{
			if (CheckTheme())
			{
				Theme.Header.Font = _fpHeader.Value;
				CheckButtonFont();
				RefreshControl();
			}
		}

		private void _cmbMonthFormat_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (CheckTheme())
			{
				Theme.Header.Format = _cmbMonthFormat.GetSelectedFormat();
				RefreshControl();
			}
		}

		/// <summary>
		/// Updates the theme only when the resolved format differs from the stored one. After the
		/// refresh, the caret is moved to the end of the text.
		/// </summary>
		private void _cmbMonthFormat_TextChanged(object sender, EventArgs e)
		{
			if (CheckTheme())
			{
				if (Theme.Header.Format != _cmbMonthFormat.GetFormat(_cmbMonthFormat.Text))
				{
					Theme.Header.Format = _cmbMonthFormat.GetFormat(_cmbMonthFormat.Text);
					RefreshControl();
					_cmbMonthFormat.Select(_cmbMonthFormat.Text.Length, 0);
				}
			}
		}

		/// <summary>
		/// Empty text is ignored, so clearing the box keeps the previous symbol. The box's
		/// MaxLength is 1, so the first character is the whole entry.
		/// </summary>
		private void _txtPrev_TextChanged(object sender, EventArgs e)
		{
			if (CheckTheme())
			{
				if (_txtPrev.Text.Length > 0)
				{
					Theme.SymbolPrevious = _txtPrev.Text[0];
					RefreshControl();
				}
			}
		}

		private void _ipPrev_ValueChanged(object sender, EventArgs e)
		{
			if (CheckTheme())
			{
				Theme.ImagePrevious = _ipPrev.Value;
				RefreshControl();
			}
		}

		/// <summary>
		/// Pressing Delete on the image picker clears its image.
		/// </summary>
		private void _ipPrev_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
			{
				_ipPrev.Value = null;
			}
		}

		private void _txtNext_TextChanged(object sender, EventArgs e)
		{
			if (CheckTheme())
			{
				if (_txtNext.Text.Length > 0)
				{
					Theme.SymbolNext = _txtNext.Text[0];
					RefreshControl();
				}
			}
		}

		private void _ipNext_ValueChanged(object sender, EventArgs e)
		{
			if (CheckTheme())
			{
				Theme.ImageNext = _ipNext.Value;
				RefreshControl();
			}
		}

		private void _ipNext_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
			{
				_ipNext.Value = null;
			}
		}

		private void _cpButtonText_ValueChanged(object sender, EventArgs e)
		{
			if (CheckTheme())
			{
				Theme.Button.ForeColor = _cpButtonText.Value;
				RefreshControl();
			}
		}

		private void _fpButton_ValueChanged(object sender, EventArgs e)
		{
			if (CheckTheme())
			{
				Theme.Button.Font = _fpButton.Value;
				CheckButtonFont();
				RefreshControl();
			}
		}

		private void _tpButton_ValueChanged(object sender, EventArgs e)
		{
			if (CheckTheme())
			{
				Theme.Button.Padding = _tpButton.Value;
				RefreshControl();
			}
		}

		private void _fpDayHeader_ValueChanged(object sender, EventArgs e)
		{
			if (CheckTheme())
			{
				Theme.DayHeader.Font = _fpDayHeader.Value;
				RefreshControl();
			}
		}

		/// <summary>
		/// Removes the sample from the item before storing it, so "dd    (Mo)" becomes "dd".
		/// </summary>
		private void _cmbDayFormat_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (CheckTheme())
			{
				string f = _cmbDayFormat.SelectedItem.ToString();
				f = f.Substring(0, f.IndexOf("(")).Trim();
				Theme.DayHeader.Format = f;
				RefreshControl();
			}
		}

		/// <summary>
		/// Text typed by the user is stored as it is. Empty text is replaced with "d" and the
		/// method returns; setting Text raises TextChanged again, and that second call stores "d".
		/// </summary>
		private void _cmbDayFormat_TextChanged(object sender, EventArgs e)
		{
			if (CheckTheme())
			{
				if (Theme.DayHeader.Format != _cmbDayFormat.Text)
				{
					if (string.IsNullOrEmpty(_cmbDayFormat.Text))
					{
						_cmbDayFormat.Text = "d";
						return;
					}
					Theme.DayHeader.Format = _cmbDayFormat.Text;
					RefreshControl();
					_cmbDayFormat.Select(_cmbDayFormat.Text.Length, 0);
				}
			}
		}

		/// <summary>
		/// Looks up the theme style with the same Name as _sDay, copies the day properties into it
		/// and updates the calendar.
		/// </summary>
		private void ApplyDay()
		{
			C1.Framework.Style s = _theme[_sDay.Name];
			CopyDay(_sDay, s);
			RefreshControl();
		}

		/// <summary>
		/// Copies exactly six properties: border color, back color, fore color, padding, border and
		/// font.
		/// </summary>
		protected static void CopyDay(C1.Framework.Style sourceStyle, C1.Framework.Style destStyle)
		{
			// copy all style properties from source to the destination
			destStyle.BorderColor = sourceStyle.BorderColor;
			destStyle.BackColor = sourceStyle.BackColor;
			destStyle.ForeColor = sourceStyle.ForeColor;
			destStyle.Padding = sourceStyle.Padding;
			destStyle.Border = sourceStyle.Border;
			destStyle.Font = sourceStyle.Font;
		}

		/// <summary>
		/// All six day handlers follow the same pattern. Each writes one property into _sDay, then
		/// calls ApplyDay.
		/// </summary>
		private void _cpDayTextColor_ValueChanged(object sender, EventArgs e)
		{
			if (CheckTheme())
			{
				this._sDay.ForeColor = _cpDayTextColor.Value;
				ApplyDay();
			}
		}

		private void _cpDayBackground_ValueChanged(object sender, EventArgs e)
		{
			if (CheckTheme())
			{
				this._sDay.BackColor = _cpDayBackground.Value;
				ApplyDay();
			}
		}

		private void _fpDayFont_ValueChanged(object sender, EventArgs e)
		{
			if (CheckTheme())
			{
				this._sDay.Font = _fpDayFont.Value;
				ApplyDay();
			}
		}

		private void _tpDayBorder_ValueChanged(object sender, EventArgs e)
		{
			if (CheckTheme())
			{
				this._sDay.Border = _tpDayBorder.Value;
				ApplyDay();
			}
		}

		private void _cpDayBorderColor_ValueChanged(object sender, EventArgs e)
		{
			if (CheckTheme())
			{
				this._sDay.BorderColor = _cpDayBorderColor.Value;
				ApplyDay();
			}
		}

		private void _tpDayPadding_ValueChanged_1(object sender, EventArgs e)
		{
			if (CheckTheme())
			{
				this._sDay.Padding = _tpDayPadding.Value;
				ApplyDay();
			}
		}			
        /// <summary>
        /// The controls created by InitializeComponent. The shared controls, such as _settings,
        /// _tree and _pBackground, belong to the base form.
        /// </summary>
        private GroupBox groupBox1;
        private Label label1;
        private TabPage _pCommon;
        private C1.Util.Design.ColorPicker _cpCommonTextColor;
        private ThicknessPicker _tpCommonPadding;
        private C1.Util.Design.FontPicker _fpCommon;
        private Label label40;
        private Label label43;
        private Label label41;
        private TabPage _pButtons;
        private TabPage _pHeader;
        private TabPage _pDayHeader;
        private TabPage _pDay;
        private ThicknessPicker _tpButton;
        private C1.Util.Design.FontPicker _fpButton;
        private C1.Util.Design.ColorPicker _cpButtonText;
        private Label label15;
        private Label label16;
        private Label label18;
        private Label label13;
        private C1.Util.Design.ImagePicker _ipPrev;
        private C1.Util.Design.ImagePicker _ipNext;
        private TextBox _txtPrev;
        private TextBox _txtNext;
        private Label label11;
        private Label label12;
        private Label label14;
        private FormatStringPicker _cmbMonthFormat;
        private Label label20;
        private Label label8;
        private C1.Util.Design.FontPicker _fpHeader;
        private ComboBox _cmbDayFormat;
        private Label label19;
        private Label label21;
        private C1.Util.Design.FontPicker _fpDayHeader;
        private Label label2;
        private ThicknessPicker _tpDayPadding;
        private Label label3;
        private Label label6;
        private Label label33;
        private ThicknessPicker _tpDayBorder;
        private C1.Util.Design.ColorPicker _cpDayBorderColor;
        private Label label45;
        private Label label48;
        private C1.Util.Design.FontPicker _fpDayFont;
        private C1.Util.Design.ColorPicker _cpDayBackground;
        private C1.Util.Design.ColorPicker _cpDayTextColor;
        private ComboBox _cmbTooltips;
        private CheckBox _chkRoundedTooltips;
        private Label label4;
        private Label label37;
        private ThicknessPicker _tpCommonBorder;
        private Label _labCommonBorder;
        private C1.Util.Design.ColorPicker _cpCommonBorderColor;
    }
}
