/*
 * Lets the user edit the parent relation of one child data view, shown as a dialog. SetChildView
 * must be called before the form is used, because every handler dereferences ChildView(). It
 * records the current relation object and a copy of its values, then UpdateControls fills the
 * combo boxes from the live model. Each handler writes the user's choice straight into the live
 * relation or view set, then calls UpdateControls again to redisplay. The updating flag keeps
 * those refills from re-entering the handlers. If the dialog closes with any result other than OK,
 * Form_Closed puts the view set back using the saved relation and copy.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using Microsoft.Win32;
using System.ComponentModel.Design;
using System.ComponentModel;
using C1.C1DataExtender;

internal class ParentViewSelectionForm : Form
{


    /// <summary>
    /// Shown as the first parent-view item; choosing it removes the child view's parent relation.
    /// </summary>
    private const string NoneText = "<none>";
    /// <summary>
    /// When a combo box holds this text on validation, its text is cleared before being stored.
    /// </summary>
    private const string AutoDetectText = "<auto detect>";

    private C1DataView childView;
    /// <summary>
    /// originalRelation is the live object at SetChildView time; the handlers change it in place,
    /// so originalRelationCopy keeps its four values for rollback. A null copy means the view had
    /// no parent relation.
    /// </summary>
    private C1ViewRelation originalRelationCopy, originalRelation;
    /// <summary>
    /// True while UpdateControls refills lists; setting SelectedItem there raises
    /// SelectedIndexChanged, which the handlers then ignore.
    /// </summary>
    private bool updating;

    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.ComboBox parentViewsComboBox;
    private System.Windows.Forms.Label selectParentViewLabel;
    private System.Windows.Forms.ComboBox baseRelationComboBox;
    private Label baseRelationLabel;
    private ComboBox parentAliasComboBox;
    private ComboBox childAliasComboBox;
    private Label parentAliasLabel;
    private Label childAliasLabel;
    private Button okButton;
    private Button cancelButton;
    private GroupBox detailsGroupBox;


    public ParentViewSelectionForm()
    {
        InitializeComponent();
        // Closing is where unaccepted edits are rolled back.
        Closed += new EventHandler(Form_Closed);
    }

    public C1DataView ChildView()
    {
        return childView;
    }

    /// <summary>
    /// Does nothing for the same view, so the rollback snapshot is taken only once per view. view
    /// must not be null.
    /// </summary>
    public void SetChildView(C1DataView view)
    {
        if (childView != view)
        {
            childView = view;
            originalRelation = childView.ParentRelation;
            if (childView.ParentRelation != null)
			{
                originalRelationCopy = new C1ViewRelation();
			}
			else
			{
				originalRelationCopy = null;
			}

            if (originalRelationCopy != null)
            {
                CopyRelation(childView.ParentRelation, originalRelationCopy);
            }
            UpdateControls();
        }
    }

    private bool IsUpdating()
    {
        return updating;
    }

    /// <summary>
    /// Rebuilds every list and text from the child view's current relation, so it can follow any
    /// handler's change.
    /// </summary>
    private void UpdateControls()
    {
        updating = true;
        try
        {
            C1DataView parentView = GetParentView();

            List<C1DataView> relatedViews = C1DataViewSet.GetRelatedViews(ChildView());

            parentViewsComboBox.Items.Clear();
            parentViewsComboBox.Items.Add(NoneText);
            foreach (C1DataView view in relatedViews)
			{
                parentViewsComboBox.Items.Add(view.ViewName);
			}
            // Appended when the current parent is missing from the related views, so SelectedItem
            // can still select it.
            if (parentView != null && (!(parentViewsComboBox.Items.Contains(parentView.ViewName))))
            {
                parentViewsComboBox.Items.Add(parentView.ViewName);
            }
            if (parentView != null)
			{
                parentViewsComboBox.SelectedItem = parentView.ViewName;
			}
			else
			{
				parentViewsComboBox.SelectedItem = NoneText;
			}

            baseRelationComboBox.Items.Clear();
			{
                if (parentView != null)
                {
                    List<DataRelation> relations = GetCandidateRelations();
                    baseRelationComboBox.Items.Add("<auto detect>");
                    foreach (DataRelation relation in relations)
					{
                        baseRelationComboBox.Items.Add(relation.RelationName);
					}
                    // When ShouldSerialize is false, the name was not set explicitly. The computed
                    // name is then shown after "<auto detected> ", so it is told apart from a
                    // chosen one.
                    if (ChildView().ParentRelation.ShouldSerializeDataSetRelationName())
					{
                        baseRelationComboBox.Text = ChildView().ParentRelation.DataSetRelationName;
					}
					else
					{
                        baseRelationComboBox.Text = "<auto detected> " + ChildView().ParentRelation.DataSetRelationName;
					}
                }
                // The alias lists are filled even without a parent view; the parent list is then
                // only "<auto detect>".
                FillAliasComboBox(parentAliasComboBox, true);
                if (ChildView().ParentRelation != null)
				{
                    if (ChildView().ParentRelation.ShouldSerializeParentTableAlias())
					{
                        parentAliasComboBox.Text = ChildView().ParentRelation.ParentTableAlias;
					}
					else
					{
                        parentAliasComboBox.Text = "<auto detected> " + ChildView().ParentRelation.ParentTableAlias;
					}
				}
				FillAliasComboBox(childAliasComboBox, false);
                if (ChildView().ParentRelation != null)
				{
                    if (ChildView().ParentRelation.ShouldSerializeChildTableAlias())
					{
                        childAliasComboBox.Text = ChildView().ParentRelation.ChildTableAlias;
					}
					else
					{
                        childAliasComboBox.Text = "<auto detected> " + ChildView().ParentRelation.ChildTableAlias;
					}
				}
			}
        }
        finally
        {
            updating = false;
        }
    }

    private C1DataView GetParentView()
    {
        if (ChildView() != null && ChildView().ParentRelation != null)
        {
            return ChildView().ParentRelation.ParentView;
        }
        return null;
    }
	
    /// <summary>
    /// Copies parent view, relation name and both aliases; ChildView is not copied. A null argument
    /// makes this a no-op.
    /// </summary>
    private static void CopyRelation(C1ViewRelation source, C1ViewRelation target)
    {
        if (source == null || target == null)
        {
            return;
        }
        target.ParentView = source.ParentView;
        target.DataSetRelationName = source.DataSetRelationName;
        target.ParentTableAlias = source.ParentTableAlias;
        target.ChildTableAlias = source.ChildTableAlias;
    }

    /// <summary>
    /// For a real view name, this reuses the existing relation or creates one for the child view
    /// and adds it to the view set. It then points the relation at the named view and refreshes.
    /// </summary>
    private void ParentViewsComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (IsUpdating())
        {
            return;
        }
        string viewName = (string)(parentViewsComboBox.SelectedItem);
        if (viewName == null)
        {
            return;
        }
        if (viewName == "<none>")
        {
            if (ChildView().ParentRelation != null)
            {
                ChildView().ViewSet.Relations.Remove(ChildView().ParentRelation);
            }
        }
        else
        {
            C1ViewRelation relation = ChildView().ParentRelation;
            if (relation == null)
            {
                relation = new C1ViewRelation();
                relation.ChildView = ChildView();
                ChildView().ViewSet.Relations.Add(relation);
            }
            relation.ParentView = ChildView().ViewSet.Views[viewName];
        }
        UpdateControls();
    }

    /// <summary>
    /// A DataSet relation qualifies when one end's table is a base table of the child view and the
    /// other end's is a base table of the parent view, in either direction. Example: for a relation
    /// from table P to table C, with C in the child view and P in the parent view, the second
    /// clause is true.
    /// </summary>
    private List<DataRelation> GetCandidateRelations()
    {
        List<DataRelation> result = new List<DataRelation>();
        DataSet dataSet = ChildView().ViewSet.DataSet;
        C1DataView parentView = GetParentView();
        if (dataSet == null || parentView == null)
        {
            return result;
        }
        foreach (DataRelation relation in dataSet.Relations)
        {
            if (
				this.ChildView().BaseTables.GetTableIndexes(relation.ParentTable).Length > 0 
				&& parentView.BaseTables.GetTableIndexes(relation.ChildTable).Length > 0 
				||
				this.ChildView().BaseTables.GetTableIndexes(relation.ChildTable).Length > 0 
				&& parentView.BaseTables.GetTableIndexes(relation.ParentTable).Length > 0
			)
            {
                result.Add(relation);
            }
        }
        return result;
    }

    /// <summary>
    /// Clears the "&lt;auto detected&gt; …" display text on entry. Otherwise Validated would store
    /// that prefixed string as an explicit name.
    /// </summary>
    private void BaseRelationComboBox_Enter(object sender, EventArgs e)
    {
        if (ChildView().ParentRelation != null && !ChildView().ParentRelation.ShouldSerializeDataSetRelationName())
        {
            baseRelationComboBox.Text = "";
        }
    }

    /// <summary>
    /// Picking "&lt;auto detect&gt;" empties the text, so validation then stores an empty name.
    /// </summary>
    private void BaseRelationComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (IsUpdating())
        {
            return;
        }
        string selected = (string)(baseRelationComboBox.SelectedItem);
        if (selected != null)
        {
            if (selected == "<auto detect>")
            {
                baseRelationComboBox.Text = "";
            }
        }
    }

    /// <summary>
    /// Passes the typed or picked text through StringHelper.b into the relation, then refreshes.
    /// The relation's resulting name is shown, prefixed if it is not serialized.
    /// </summary>
    private void BaseRelationComboBox_Validated(object sender, EventArgs e)
    {
        if (ChildView().ParentRelation != null)
        {
            if (baseRelationComboBox.Text == "<auto detect>")
			{
                baseRelationComboBox.Text = "";
			}
            ChildView().ParentRelation.DataSetRelationName = StringHelper.b(baseRelationComboBox.Text);
        }
        UpdateControls();
    }

    /// <summary>
    /// Returns one alias per base table, by index, of the parent or child view; an empty list if
    /// that view is null.
    /// </summary>
    private List<string> GetTableAliases(bool forParent)
    {
        List<string> result = new List<string>();
        C1DataView view = null;
        if (forParent)
		{
			view = GetParentView();
		}
		else
		{
			view = ChildView();
		}

        if ((view == null))
        {
            return result;
        }

        for (int index = 0; index < view.BaseTables.Count; index++)
        {
            result.Add(view.BaseTables.GetTableAlias(index));
        }
        return result;
    }

    private void FillAliasComboBox(ComboBox comboBox, bool forParent)
    {
        comboBox.Items.Clear();
        comboBox.Items.Add("<auto detect>");
        List<string> aliases = GetTableAliases(forParent);
        foreach (string alias in aliases)
        {
            comboBox.Items.Add(alias);
        }
    }

    /// <summary>
    /// Ignores events raised while UpdateControls refills the list.
    /// </summary>
    private void AliasComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (IsUpdating())
        {
            return;
        }
        ComboBox comboBox = (ComboBox)(sender);
        StringHelper.b((string)(comboBox.SelectedItem));
    }

    /// <summary>
    /// Works like the base relation handler, for the parent table alias.
    /// </summary>
    private void ParentAliasComboBox_Validated(object sender, EventArgs e)
    {
        if (ChildView().ParentRelation != null)
        {
            if (parentAliasComboBox.Text == "<auto detect>")
			{
                parentAliasComboBox.Text = "";
			}
            ChildView().ParentRelation.ParentTableAlias = StringHelper.b(parentAliasComboBox.Text);
        }
        UpdateControls();
    }

    /// <summary>
    /// Works like the base relation handler, for the child table alias.
    /// </summary>
    private void ChildAliasComboBox_Validated(object sender, EventArgs e)
    {
        if (ChildView().ParentRelation != null)
        {
            if (childAliasComboBox.Text == "<auto detect>")
			{
                childAliasComboBox.Text = "";
			}
            ChildView().ParentRelation.ChildTableAlias = StringHelper.b(childAliasComboBox.Text);
        }
        UpdateControls();
    }

    /// <summary>
    /// Clears auto-detected display text, as for the base relation box.
    /// </summary>
    private void ParentAliasComboBox_Enter(object sender, EventArgs e)
    {
        if (ChildView().ParentRelation != null && !ChildView().ParentRelation.ShouldSerializeParentTableAlias())
        {
            parentAliasComboBox.Text = "";
        }
    }

    private void ChildAliasComboBox_Enter(object sender, EventArgs e)
    {
        if (ChildView().ParentRelation != null && !ChildView().ParentRelation.ShouldSerializeChildTableAlias())
        {
            childAliasComboBox.Text = "";
        }
    }

    /// <summary>
    /// Edits were applied live, so OK keeps them and any other result undoes them. With no original
    /// relation, any relation made since is removed. Otherwise, a different current relation is
    /// removed, and the original is re-added if it is missing, with ChildView set first. Its four
    /// values are then restored from the copy.
    /// </summary>
    private void Form_Closed(object sender, EventArgs e)
    {
        if (DialogResult != System.Windows.Forms.DialogResult.OK && !((ChildView() == null)))
        {
            if (((originalRelationCopy == null)))
            {
                if ((!((ChildView().ParentRelation == null))))
                {
                    ChildView().ViewSet.Relations.Remove(ChildView().ParentRelation);
                    return;
                }
            }
            else
            {
                C1ViewRelation relation = ChildView().ParentRelation;
                if (relation != null && relation != originalRelation)
                {
                    ChildView().ViewSet.Relations.Remove(relation);
                }
                if (!ChildView().ViewSet.Relations.Contains(originalRelation))
                {
                    originalRelation.ChildView = ChildView();
                    ChildView().ViewSet.Relations.Add(originalRelation);
                }
                CopyRelation(originalRelationCopy, originalRelation);
            }
        }
    }

    private void Form_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
    {
        // Cancelling the event suppresses the default behaviour of the title-bar help button.
        e.Cancel = true;
    }

	/// <summary>
	/// Disposes designer-held components along with the form.
	/// </summary>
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

    /// <summary>
    /// Builds the layout and wires the handlers. The OK and Cancel buttons set DialogResult and
    /// serve as AcceptButton and CancelButton, so Enter and Escape close with the result
    /// Form_Closed checks.
    /// </summary>
    private void InitializeComponent()
    {
        parentViewsComboBox = new System.Windows.Forms.ComboBox();
        selectParentViewLabel = new System.Windows.Forms.Label();
        baseRelationComboBox = new System.Windows.Forms.ComboBox();
        baseRelationLabel = new System.Windows.Forms.Label();
        parentAliasComboBox = new System.Windows.Forms.ComboBox();
        childAliasComboBox = new System.Windows.Forms.ComboBox();
        parentAliasLabel = new System.Windows.Forms.Label();
        childAliasLabel = new System.Windows.Forms.Label();
        okButton = new System.Windows.Forms.Button();
        cancelButton = new System.Windows.Forms.Button();
        detailsGroupBox = new System.Windows.Forms.GroupBox();
        detailsGroupBox.SuspendLayout();
        SuspendLayout();
        //
        //parentViewsComboBox
        //
        parentViewsComboBox.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
        parentViewsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        parentViewsComboBox.FormattingEnabled = true;
        parentViewsComboBox.Location = new System.Drawing.Point(12, 32);
        parentViewsComboBox.Name = "parentViewsComboBox";
        parentViewsComboBox.Size = new System.Drawing.Size(303, 21);
        parentViewsComboBox.TabIndex = 0;
        parentViewsComboBox.SelectedIndexChanged += new System.EventHandler(ParentViewsComboBox_SelectedIndexChanged);
        //
        //selectParentViewLabel
        //
        selectParentViewLabel.AutoSize = true;
        selectParentViewLabel.Location = new System.Drawing.Point(12, 12);
        selectParentViewLabel.Name = "label1";
        selectParentViewLabel.Size = new System.Drawing.Size(100, 13);
        selectParentViewLabel.TabIndex = 1;
        selectParentViewLabel.Text = "Select parent view:";
        //
        //baseRelationComboBox
        //
        baseRelationComboBox.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
        baseRelationComboBox.FormattingEnabled = true;
        baseRelationComboBox.Location = new System.Drawing.Point(15, 39);
        baseRelationComboBox.Name = "baseRelComboBox";
        baseRelationComboBox.Size = new System.Drawing.Size(273, 21);
        baseRelationComboBox.TabIndex = 2;
        baseRelationComboBox.Validated += new System.EventHandler(BaseRelationComboBox_Validated);
        baseRelationComboBox.Enter += new System.EventHandler(BaseRelationComboBox_Enter);
        baseRelationComboBox.SelectedIndexChanged += new System.EventHandler(BaseRelationComboBox_SelectedIndexChanged);
        //
        //baseRelationLabel
        //
        baseRelationLabel.AutoSize = true;
        baseRelationLabel.Location = new System.Drawing.Point(15, 19);
        baseRelationLabel.Name = "label2";
        baseRelationLabel.Size = new System.Drawing.Size(99, 13);
        baseRelationLabel.TabIndex = 3;
        baseRelationLabel.Text = "Base DataRelation:";
        //
        //parentAliasComboBox
        //
        parentAliasComboBox.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
        parentAliasComboBox.FormattingEnabled = true;
        parentAliasComboBox.Location = new System.Drawing.Point(15, 89);
        parentAliasComboBox.Name = "parentTbAliasComboBox";
        parentAliasComboBox.Size = new System.Drawing.Size(273, 21);
        parentAliasComboBox.TabIndex = 4;
        parentAliasComboBox.Validated += new System.EventHandler(ParentAliasComboBox_Validated);
        parentAliasComboBox.Enter += new System.EventHandler(ParentAliasComboBox_Enter);
        parentAliasComboBox.SelectedIndexChanged += new System.EventHandler(AliasComboBox_SelectedIndexChanged);
        //
        //childAliasComboBox
        //
        childAliasComboBox.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
        childAliasComboBox.FormattingEnabled = true;
        childAliasComboBox.Location = new System.Drawing.Point(15, 139);
        childAliasComboBox.Name = "childTbAliasComboBox";
        childAliasComboBox.Size = new System.Drawing.Size(273, 21);
        childAliasComboBox.TabIndex = 5;
        childAliasComboBox.Validated += new System.EventHandler(ChildAliasComboBox_Validated);
        childAliasComboBox.Enter += new System.EventHandler(ChildAliasComboBox_Enter);
        //
        //parentAliasLabel
        //
        parentAliasLabel.AutoSize = true;
        parentAliasLabel.Location = new System.Drawing.Point(15, 69);
        parentAliasLabel.Name = "label3";
        parentAliasLabel.Size = new System.Drawing.Size(119, 13);
        parentAliasLabel.TabIndex = 6;
        parentAliasLabel.Text = "Parent DataTable alias:";
        //
        //childAliasLabel
        //
        childAliasLabel.AutoSize = true;
        childAliasLabel.Location = new System.Drawing.Point(15, 119);
        childAliasLabel.Name = "label4";
        childAliasLabel.Size = new System.Drawing.Size(110, 13);
        childAliasLabel.TabIndex = 7;
        childAliasLabel.Text = "Child DataTable alias:";
        //
        //okButton
        //
        okButton.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
        okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
        okButton.Location = new System.Drawing.Point(156, 268);
        okButton.Name = "okButton";
        okButton.Size = new System.Drawing.Size(75, 23);
        okButton.TabIndex = 8;
        okButton.Text = "OK";
        //
        //cancelButton
        //
        cancelButton.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
        cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        cancelButton.Location = new System.Drawing.Point(241, 268);
        cancelButton.Name = "cancelButton";
        cancelButton.Size = new System.Drawing.Size(75, 23);
        cancelButton.TabIndex = 9;
        cancelButton.Text = "Cancel";
        //
        //detailsGroupBox
        //
        detailsGroupBox.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
        detailsGroupBox.Controls.Add(baseRelationLabel);
        detailsGroupBox.Controls.Add(baseRelationComboBox);
        detailsGroupBox.Controls.Add(parentAliasComboBox);
        detailsGroupBox.Controls.Add(childAliasLabel);
        detailsGroupBox.Controls.Add(childAliasComboBox);
        detailsGroupBox.Controls.Add(parentAliasLabel);
        detailsGroupBox.Location = new System.Drawing.Point(12, 78);
        detailsGroupBox.Name = "detailsGroupBox";
        detailsGroupBox.Size = new System.Drawing.Size(303, 184);
        detailsGroupBox.TabIndex = 1;
        detailsGroupBox.TabStop = false;
        detailsGroupBox.Text = "Parent relation details";
        //
        //ParentViewSelectionForm
        //
        AcceptButton = okButton;
        CancelButton = cancelButton;
        ClientSize = new System.Drawing.Size(328, 301);
        Controls.Add(detailsGroupBox);
        Controls.Add(cancelButton);
        Controls.Add(okButton);
        Controls.Add(selectParentViewLabel);
        Controls.Add(parentViewsComboBox);
        Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        HelpButton = true;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "SelectParentViewForm";
        ShowIcon = false;
        ShowInTaskbar = false;
        SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
        StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        Text = "Set Parent View";
        HelpButtonClicked += new System.ComponentModel.CancelEventHandler(Form_HelpButtonClicked);
        detailsGroupBox.ResumeLayout(false);
        detailsGroupBox.PerformLayout();
        ResumeLayout(false);
        PerformLayout();

    }


}
