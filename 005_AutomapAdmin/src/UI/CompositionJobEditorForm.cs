/*
 * Edits a composition job in a modal dialog, working on copies and writing them back to the job
 * only when OK is accepted. Loading copies the job's members into a bindable row list shown in the
 * grid, and its Merge Settings spec into a private SpecNodeData tree that SpecTree redraws after
 * each change. The destination picker lists the job file's inline deploy settings first, then the
 * shared and local workspace settings, and ReflowLayout restacks the lower sections whenever that
 * part changes size. On OK the dialog runs hard checks, then soft warnings, then CommitToModel
 * copies rows, selections and spec back into the job and saves it. Member files are opened on
 * demand to offer output target, group and container names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml.XPath;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;
using SelectType = Infragistics.Win.UltraWinGrid.SelectType;
using SyveTia.Automap.Administrator;
using SyveTia.Automap.Core;
using SyveTia.Common;
using SyveTia.Common.Collections;
using SyveTia.Common.InfragisticsNA.UltraWinGrid;
using SyveTia.Common.InfragisticsNA.UltraWinTree;
using SyveTia.Common.WinUI;
using SyveTia.Publish.Core.Composition;
using SyveTia.Publish.Core.Deployment;
using SyveTia.Publish.Core.Format;
using SyveTia.Publish.Core.Project;
using AutomapAdmin.Resources;

namespace AutomapAdmin.UI
{
	//*****************************************************************************
	/// <summary>
	///		Editor for a composition job: its member jobs, its Merge Settings
	///		spec tree, and its (shared) compose target.
	/// </summary>
	//*****************************************************************************
	public partial class CompositionJobEditorForm : BaseDialog
	{
		#region Private Data Members

		/// <summary>
		/// The job being edited. Members, targets and spec are overwritten only by CommitToModel,
		/// but the inline deploy settings are changed in place as soon as the Edit or Move buttons
		/// succeed.
		/// </summary>
		private CompositionJob			mCompositionJob;
		/// <summary>
		/// Grid data source. Being a BindingList, adds, removals and reorders made here show up in
		/// the grid without rebinding.
		/// </summary>
		private BindingList<CompositionMemberRow> mMembers;
		/// <summary>
		/// Top-level entries of the Merge Settings tree being edited. The tree is rebuilt from this
		/// list after every change, and each tree node's Tag points back to its entry here.
		/// </summary>
		private List<SpecNodeData>		mSpecModel;

		private System.Windows.Forms.GroupBox		mMembersGroupBox;
		private UltraGrid					mMembersGrid;
		private System.Windows.Forms.Button			mAddMemberButton;
		private System.Windows.Forms.ContextMenuStrip	mAddMemberMenu;
		private System.Windows.Forms.Button			mRemoveMemberButton;
		private System.Windows.Forms.Button			mMemberUpButton;
		private System.Windows.Forms.Button			mMemberDownButton;
		private System.Windows.Forms.Label			mOutputTargetLabel;
		private System.Windows.Forms.ComboBox		mOutputTargetCombo;
		/// <summary>
		/// Created lazily by IsComposeCapableFormat and keyed case-insensitively, so each format is
		/// loaded at most once while the dialog is open.
		/// </summary>
		private Dictionary<string, bool>            mComposeCapableByFormat;
		private System.Windows.Forms.ToolTip		mToolTip;

		private System.Windows.Forms.GroupBox		mDestinationGroupBox;
		private System.Windows.Forms.Label			mSharedTargetLabel;
		private System.Windows.Forms.ComboBox		mSharedTargetCombo;
		private System.Windows.Forms.Button			mDestinationsButton;
		private System.Windows.Forms.Button			mEditInlineButton;
		private System.Windows.Forms.Button			mMoveInlineButton;
		/// <summary>
		/// Shows errors from reading the workspace deploy settings; its HasErrors flag and height
		/// decide how tall ReflowLayout makes the Deployment group.
		/// </summary>
		private UnreadableDestinationsNote			mSharedTargetNote;

		private System.Windows.Forms.GroupBox		mTocGroupBox;
		private System.Windows.Forms.RadioButton	mAutomaticRadio;
		private System.Windows.Forms.RadioButton	mCustomRadio;
		private SpecTree					mSpecTree;
		private System.Windows.Forms.Button			mAddGroupButton;
		private System.Windows.Forms.Button			mAddContainerButton;
		private System.Windows.Forms.Button			mSpecRemoveButton;
		private System.Windows.Forms.Button			mSpecUpButton;
		private System.Windows.Forms.Button			mSpecDownButton;
		private System.Windows.Forms.CheckBox		mHybridCheckBox;

		private System.ComponentModel.IContainer components;

		// Resource strings (Form.resx: $this.Title, PathColumn, DestinationGroup, ...)
		private string mPathColumnCaption;
		private string mRoleColumnCaption;
		private string mRoleColumnTooltip;
		private string mTargetColumnCaption;
		private string mTargetColumnTooltip;
		private string mBuildColumnCaption;
		private string mBuildColumnTooltip;
		private string mRoleInferText;
		private string mRoleShellText;
		private string mRoleParcelText;
		private string mMemberFileFilter;
		private string mBrowseMemberText;
		private string mAddGroupTitleText;
		private string mAddContainerTitleText;
		private string mGroupNameLabelText;
		private string mGroupTitleLabelText;
		private string mGroupNameIsContainerText;
		private string mOutputTargetAutomaticText;
		private string mNoMembersText;
		private string mNoDestinationText;
		private string mSharedTargetUndefinedText;
		private string mShellWarningText;
		private string mMissingMembersText;
		private string mSaveFailedText;
		private string mEmptyGroupNameText;

		#endregion

		#region Constructors

		//*********************************************************************
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="compositionJob">The composition job to edit. This object
		/// is updated when the user clicks OK.</param>
		//*********************************************************************
		public CompositionJobEditorForm(CompositionJob compositionJob)
		{
			mCompositionJob = compositionJob;
			// Both lists exist before InitializeComponent because grid layout and reflow code may
			// read them while the controls are being built.
			mMembers        = new BindingList<CompositionMemberRow>();
			mSpecModel      = new List<SpecNodeData>();

			// Must run before LoadFromModel, which fills the grid, combos and tree created here.
			InitializeComponent();

			LoadFromModel();
		}

		//*********************************************************************
		/// <param name="disposing">Flag indicating if Dispose was
		/// called before deterministic finalization.</param>
		//*********************************************************************
		protected override void Dispose(bool disposing)
		{
			// Disposes components such as the add-member context menu that were registered with
			// this container.
			if (disposing && (this.components != null))
				this.components.Dispose();
			base.Dispose(disposing);
		}

		#endregion

		#region Methods

		//*********************************************************************
		/// <summary>
		/// Builds the controls manually, for a predictable reflow. Display text
		/// and column captions come from the form's resources.
		/// </summary>
		//*********************************************************************
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources =
				new System.Resources.ResourceManager(typeof(CompositionJobEditorForm));
			// Captions and tooltips for the echoed column headers and merge settings.
			mPathColumnCaption = GetString(resources, "PathColumn", "Member");
			mRoleColumnCaption = GetString(resources, "RoleColumn", "Role");
			mRoleColumnTooltip = GetString(resources, "RoleColumnTooltip",
				"Shell marks the member whose format drives the compose. For members this job builds,"
				+ " the role also scopes their deployment (Shell = site files, Parcel = content); Infer"
				+ " leaves the member's own deploy scope in charge.");
			mTargetColumnCaption = GetString(resources, "TargetColumn", "Target");
			mTargetColumnTooltip = GetString(resources, "TargetColumnTooltip",
				"This member's entry in the composition job file declares its own output target, which"
				+ " overrides the Output target selection below for this member. The editor preserves"
				+ " the override; edit the composition job file to change or remove it.");
			mBuildColumnCaption = GetString(resources, "BuildColumn", "Build");
			mBuildColumnTooltip = GetString(resources, "BuildColumnTooltip",
				"Checked members are built by this composition and deploy to this composition's"
				+ " destination. Unchecked members are read from the destination as already published"
				+ " by their own jobs.");
			// The role choices, persisted as enum names (Infer/Shell/Parcel) and displayed
			// as localizable text.
			mRoleInferText  = GetString(resources, "RoleInfer", "Infer");
			mRoleShellText  = GetString(resources, "RoleShell", "Shell");
			mRoleParcelText = GetString(resources, "RoleParcel", "Parcel");
			mOutputTargetAutomaticText = GetString(resources, "OutputTargetAutomatic",
				"(automatic)");
			mMemberFileFilter = GetString(resources, "MemberFileFilter",
				"AutoMap Jobs and Projects (*.waj, *.wep, *.wrp)|*.waj;*.wep;*.wrp|All Files (*.*)|*.*");
			mBrowseMemberText = GetString(resources, "BrowseMember", "Browse...");
			// Fallbacks mirror the Form.resx strings; "group" means what the composition
			// spec calls a target group (or the spec root), not an output group.
			mAddGroupTitleText    = GetString(resources, "AddGroupTitle", "Add Group");
			mAddContainerTitleText = GetString(resources, "AddContainerTitle", "Add Container");
			mGroupNameLabelText   = GetString(resources, "GroupNameLabel", "Name:");
			mGroupTitleLabelText  = GetString(resources, "GroupTitleLabel", "Display title (optional):");
			mGroupNameIsContainerText = GetString(resources, "GroupNameIsContainer",
				"'{0}' is a container declared by a member job's Merge Settings. Use Add Container to"
				+ " place it as a container.");
			mNoMembersText  = GetString(resources, "NoMembers",
				"A composition needs at least one member job; the shell member provides the format"
				+ " context.");
			mNoDestinationText = GetString(resources, "NoDestination",
				"Select the destination the composition deploys to.");
			mSharedTargetUndefinedText = GetString(resources, "SharedTargetUndefined",
				"{0} (not defined on this computer)");
			mShellWarningText = GetString(resources, "ShellWarning",
				"A composition normally declares exactly one shell-role member. Continue anyway?");
			mMissingMembersText = GetString(resources, "MissingMembers",
				"These member files do not exist:\r\n\r\n{0}\r\n\r\nContinue anyway?");
			mSaveFailedText = GetString(resources, "SaveFailed",
				"Unable to save the composition job file.");
			mEmptyGroupNameText = GetString(resources, "EmptyGroupName", "Enter a name.");

			const int kLeft  = 12;
			const int kWidth = 620;
			int innerWidth   = kWidth - (2 * kLeft);

			this.SuspendLayout();

			mToolTip = new ToolTip();
			mAddMemberMenu = new ContextMenuStrip(components);

			// === Member jobs ================================================
			mMembersGroupBox = new System.Windows.Forms.GroupBox();
			mMembersGroupBox.Text = GetString(resources, "MembersGroup", "Member Jobs");
			mMembersGroupBox.Location = new Point(kLeft, 8);
			mMembersGroupBox.Size = new Size(innerWidth, 198);

			mMembersGrid = new UltraGrid();
			mMembersGrid.Location = new Point(10, 48);
			mMembersGrid.Size = new Size(innerWidth - 20, 112);
			mMembersGrid.InitializeLayout += new InitializeLayoutEventHandler(MembersGrid_InitializeLayout);
			mMembersGrid.InitializeRow += new InitializeRowEventHandler(MembersGrid_InitializeRow);

			Controls.ToolbarStrip membersToolbar = new Controls.ToolbarStrip();
			membersToolbar.SetBounds(6, 14, innerWidth - 12, 30);

			const int kButtonSpacing = 4;
			const int kButtonTop = 3;
			int toolbarInner = membersToolbar.Width - 8;
			mMemberDownButton = CreateIconButton(AutomapAdmin.Properties.Resources.MoveDownSmall,
				GetString(resources, "MoveDown", "Down"),
				new System.EventHandler(this.MemberDownButton_Click));
			mMemberDownButton.Location = new Point(toolbarInner - 24, kButtonTop);
			mMemberUpButton = CreateIconButton(AutomapAdmin.Properties.Resources.MoveUpSmall,
				GetString(resources, "MoveUp", "Up"),
				new System.EventHandler(this.MemberUpButton_Click));
			mMemberUpButton.Location = new Point(toolbarInner - 24 - 24 - kButtonSpacing, kButtonTop);
			mRemoveMemberButton = CreateIconButton(AutomapAdmin.Properties.Resources.DeleteSmall,
				GetString(resources, "Remove", "Remove"),
				new System.EventHandler(this.RemoveMemberButton_Click));
			mRemoveMemberButton.Location = new Point(toolbarInner - 24 - 24 - 24 - kButtonSpacing * 3, kButtonTop);
			mAddMemberButton = CreateIconButton(AutomapAdmin.Properties.Resources.AddSmall,
				GetString(resources, "AddMember", "Add..."),
				new System.EventHandler(this.AddMemberButton_Click));
			mAddMemberButton.Location = new Point(toolbarInner - 24 - 24 - 24 - 24 - kButtonSpacing * 4, kButtonTop);
			membersToolbar.Controls.Add(mAddMemberButton);
			membersToolbar.Controls.Add(mRemoveMemberButton);
			membersToolbar.Controls.Add(mMemberUpButton);
			membersToolbar.Controls.Add(mMemberDownButton);

			mOutputTargetLabel = new System.Windows.Forms.Label();
			mOutputTargetLabel.AutoSize = true;
			mOutputTargetLabel.Location = new Point(10, 168);
			mOutputTargetLabel.Text = GetString(resources, "OutputTargetLabel", "Output target:");

			mOutputTargetCombo = new System.Windows.Forms.ComboBox();
			mOutputTargetCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			mOutputTargetCombo.Location = new Point(168, 165);
			mOutputTargetCombo.Size = new Size(300, 21);

			mMembersGroupBox.Controls.Add(mMembersGrid);
			mMembersGroupBox.Controls.Add(membersToolbar);
			mMembersGroupBox.Controls.Add(mOutputTargetLabel);
			mMembersGroupBox.Controls.Add(mOutputTargetCombo);

			// === Deployment =================================================
			mDestinationGroupBox = new System.Windows.Forms.GroupBox();
			mDestinationGroupBox.Text = GetString(resources, "DestinationGroup", "Deployment");
			mDestinationGroupBox.Location = new Point(kLeft, 212);
			mDestinationGroupBox.Size = new Size(innerWidth, 200);

			mSharedTargetLabel = new System.Windows.Forms.Label();
			mSharedTargetLabel.AutoSize = true;
			mSharedTargetLabel.Location = new Point(10, 25);
			mSharedTargetLabel.Text = GetString(resources, "SharedTargetLabel", "Destination:");

			string destinationsText = GetString(resources, "DestinationsButton",
				"Deploy Destinations...");
			int destinationsWidth = Math.Max(96, TextRenderer.MeasureText(destinationsText, this.Font).Width + 20);
			mSharedTargetCombo = new System.Windows.Forms.ComboBox();
			mSharedTargetCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			mSharedTargetCombo.Location = new Point(168, 22);
			mSharedTargetCombo.Size = new Size(innerWidth - 168 - kLeft - destinationsWidth - 6, 21);
			mSharedTargetCombo.SelectedIndexChanged +=
				new System.EventHandler(this.SharedTargetCombo_SelectedIndexChanged);

			mDestinationsButton = CreateButton(destinationsText, mSharedTargetCombo.Right + 6, 21,
				destinationsWidth, new System.EventHandler(this.DestinationsButton_Click));

			// Selections stored in this job file get their own Edit and Move
			// buttons rather than the workspace dialog.
			string editText = GetString(resources, "EditDestinationButton", "Edit...");
			int editWidth   = Math.Max(80, TextRenderer.MeasureText(editText, this.Font).Width + 20);
			string moveText = string.Format(Strings.MoveToWorkspace,
				AutomapUIWorkspaces.GetDisplayName(AutomapUIWorkspaces.ForJob(mCompositionJob.Path)));
			int moveWidth   = Math.Max(96, TextRenderer.MeasureText(moveText, this.Font).Width + 20);
			mEditInlineButton = CreateButton(editText, 168, 49, editWidth,
				new System.EventHandler(this.EditInlineButton_Click));
			mMoveInlineButton = CreateButton(moveText, 168 + editWidth + 6, 49,
				moveWidth, new System.EventHandler(this.MoveInlineButton_Click));

			mSharedTargetNote = new UnreadableDestinationsNote();
			mSharedTargetNote.Width = innerWidth - 28 - kLeft;
			mSharedTargetNote.SizeChanged += new System.EventHandler(this.SharedTargetNote_SizeChanged);

			mDestinationGroupBox.Controls.Add(mSharedTargetLabel);
			mDestinationGroupBox.Controls.Add(mSharedTargetCombo);
			mDestinationGroupBox.Controls.Add(mDestinationsButton);
			mDestinationGroupBox.Controls.Add(mEditInlineButton);
			mDestinationGroupBox.Controls.Add(mMoveInlineButton);
			mDestinationGroupBox.Controls.Add(mSharedTargetNote);

			// === Merge Settings =============================================
			mTocGroupBox = new System.Windows.Forms.GroupBox();
			mTocGroupBox.Text = GetString(resources, "TocGroup", "Merge Settings");
			mTocGroupBox.Location = new Point(kLeft, 0); // Y assigned by ReflowLayout
			mTocGroupBox.Size = new Size(innerWidth, 236);

			mAutomaticRadio = new System.Windows.Forms.RadioButton();
			mAutomaticRadio.AutoSize = true;
			mAutomaticRadio.Location = new Point(10, 20);
			mAutomaticRadio.Text = GetString(resources, "AutomaticRadio",
				"Automatic (compose every parcel found at the destination)");
			mAutomaticRadio.CheckedChanged += new System.EventHandler(this.TocRadio_CheckedChanged);

			mCustomRadio = new System.Windows.Forms.RadioButton();
			mCustomRadio.AutoSize = true;
			mCustomRadio.Location = new Point(10, 42);
			mCustomRadio.Text = GetString(resources, "CustomRadio", "Custom");
			mCustomRadio.CheckedChanged += new System.EventHandler(this.TocRadio_CheckedChanged);

			string addGroupText = GetString(resources, "AddGroup", "Add Group...");
			string addContainerText = GetString(resources, "AddContainer", "Add Container...");
			string removeText   = GetString(resources, "Remove", "Remove");
			string upText       = GetString(resources, "MoveUp", "Up");
			string downText     = GetString(resources, "MoveDown", "Down");
			const int kSpecButtonTop = 66;
			const int kSpecButtonSpacing = 28;
			int specButtonWidth = 96;
			foreach (string label in new string[] { addGroupText, addContainerText, removeText,
				upText, downText })
			{
				specButtonWidth = Math.Max(specButtonWidth,
					TextRenderer.MeasureText(label, this.Font).Width + 20);
			}
			int specButtonX = innerWidth - 4 - specButtonWidth;

			mSpecTree = new SpecTree();
			mSpecTree.Location = new Point(28, kSpecButtonTop);
			mSpecTree.Size = new Size(specButtonX - 36, 116);
			mSpecTree.NodeDropped = new SpecTree.NodeDroppedHandler(this.SpecTree_NodeDropped);

			mAddGroupButton = CreateButton(addGroupText, specButtonX, kSpecButtonTop,
				specButtonWidth, new System.EventHandler(this.AddGroupButton_Click));
			mAddContainerButton = CreateButton(addContainerText, specButtonX,
				kSpecButtonTop + kSpecButtonSpacing, specButtonWidth,
				new System.EventHandler(this.AddContainerButton_Click));
			mSpecRemoveButton = CreateButton(removeText, specButtonX,
				kSpecButtonTop + 2 * kSpecButtonSpacing, specButtonWidth,
				new System.EventHandler(this.SpecRemoveButton_Click));
			mSpecUpButton = CreateButton(upText, specButtonX, kSpecButtonTop + 3 * kSpecButtonSpacing,
				specButtonWidth, new System.EventHandler(this.SpecUpButton_Click));
			mSpecDownButton = CreateButton(downText, specButtonX, kSpecButtonTop + 4 * kSpecButtonSpacing,
				specButtonWidth, new System.EventHandler(this.SpecDownButton_Click));

			mHybridCheckBox = new System.Windows.Forms.CheckBox();
			mHybridCheckBox.AutoSize = true;
			mHybridCheckBox.Location = new Point(28, 188);
			mHybridCheckBox.Text = GetString(resources, "HybridCheck",
				"Also include newly published parcels not listed above");

			mTocGroupBox.Controls.Add(mAutomaticRadio);
			mTocGroupBox.Controls.Add(mCustomRadio);
			mTocGroupBox.Controls.Add(mSpecTree);
			mTocGroupBox.Controls.Add(mAddGroupButton);
			mTocGroupBox.Controls.Add(mAddContainerButton);
			mTocGroupBox.Controls.Add(mSpecRemoveButton);
			mTocGroupBox.Controls.Add(mSpecUpButton);
			mTocGroupBox.Controls.Add(mSpecDownButton);
			mTocGroupBox.Controls.Add(mHybridCheckBox);

			// === OK / Cancel (positions and height fixed by ReflowLayout) ===
			mOkButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
			mOkButton.Location = new Point(kWidth - kLeft - 170, 0);
			mOkButton.Size = new Size(80, 24);
			mCancelButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
			mCancelButton.Location = new Point(kWidth - kLeft - 84, 0);
			mCancelButton.Size = new Size(80, 24);

			Controls.Add(mMembersGroupBox);
			Controls.Add(mDestinationGroupBox);
			Controls.Add(mTocGroupBox);

			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(kWidth, 400);
			this.Text = GetString(resources, "$this.Title", "Composition Job");

			ReflowLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		//*********************************************************************
		private void SharedTargetNote_SizeChanged(object sender, EventArgs e)
		{
			// The note grows or shrinks when its errors change, so everything below it has to be
			// restacked.
			ReflowLayout();
		}

		//*********************************************************************
		/// <summary>
		/// Stacks the destination group's content — picker, inline Edit and
		/// Move to workspace when the selection lives in this job file,
		/// and the unreadable-destinations note when it has errors — growing
		/// the Destination group to fit, then moves Merge Settings,
		/// OK, and Cancel to match. Called from initialization and whenever the
		/// note's size, the picker's contents, or the selection changes;
		/// does nothing until all controls exist.
		/// </summary>
		//*********************************************************************
		private void ReflowLayout()
		{
			// Reflow can be triggered while InitializeComponent is still creating controls, for
			// example by the note's SizeChanged; until every checked control exists it returns
			// without moving anything.
			if (mSharedTargetCombo == null || mSharedTargetNote == null
				|| mTocGroupBox == null || mOkButton == null
				|| mEditInlineButton == null || mMoveInlineButton == null)
				return;

			// y tracks the bottom of the last stacked control, starting at the picker's bottom
			// with 21 taken as its height; with the picker at Y 22, y starts at 43.
			int y = mSharedTargetCombo.Location.Y + 21;

			bool inline = SelectedIsInline;
			mEditInlineButton.Visible = inline;
			mMoveInlineButton.Visible = inline;
			// Inline Edit and Move buttons appear only when the selection comes from this job
			// file, and only then do they take vertical space.
			if (inline)
			{
				// With y at 43 the buttons go to 49, their creation position, and y becomes 49 +
				// 24 = 73.
				mEditInlineButton.Top = y + 6;
				mMoveInlineButton.Top = y + 6;
				y = mEditInlineButton.Top + mEditInlineButton.Height;
			}

			// The note is always positioned 6 below the last control, but counts toward the
			// group's height only when it has errors.
			mSharedTargetNote.Location = new Point(28, y + 6);

			int destinationBottom = mSharedTargetNote.HasErrors
				? mSharedTargetNote.Location.Y + mSharedTargetNote.Height
				: y;

			// A 12 pixel bottom margin; with no inline buttons and no errors the group is 43 + 12
			// = 55 high.
			mDestinationGroupBox.Height = destinationBottom + 12;
			// Merge Settings sits 6 below Deployment, the buttons 10 below Merge Settings, and the
			// client area ends 40 below the buttons. For example, a 55 high group at 212 puts
			// Merge Settings at 273, the buttons at 273 + 236 + 10 = 519 and the client height at
			// 559.
			mTocGroupBox.Location = new Point(mTocGroupBox.Location.X,
				mDestinationGroupBox.Location.Y + mDestinationGroupBox.Height + 6);

			int buttonTop = mTocGroupBox.Location.Y + mTocGroupBox.Height + 10;
			mOkButton.Location = new Point(mOkButton.Location.X, buttonTop);
			mCancelButton.Location = new Point(mCancelButton.Location.X, buttonTop);
			ClientSize = new Size(ClientSize.Width, buttonTop + 40);
		}

		//*********************************************************************
		private static System.Windows.Forms.Button CreateButton(string text, int x, int y,
			int width, System.EventHandler onClick)
		{
			// Every text button is 24 high; callers pass a width measured from the text plus 20,
			// with a minimum, so translated labels fit.
			System.Windows.Forms.Button button = new System.Windows.Forms.Button();
			button.Text = text;
			button.Location = new Point(x, y);
			button.Size = new Size(width, 24);
			button.UseVisualStyleBackColor = true;
			button.Click += onClick;
			return button;
		}

		//*********************************************************************
		private System.Windows.Forms.Button CreateIconButton(Image image, string tooltip,
			System.EventHandler onClick)
		{
			// Flat 24 by 24 image button whose label is a tooltip; it uses mToolTip, so it is
			// called only after that tooltip is created.
			System.Windows.Forms.Button button = new System.Windows.Forms.Button();
			button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			button.FlatAppearance.BorderSize = 0;
			button.FlatAppearance.MouseOverBackColor = SystemColors.ControlLight;
			button.BackColor = Color.Transparent;
			button.Image = image;
			button.Size = new Size(24, 24);
			button.Click += onClick;
			mToolTip.SetToolTip(button, tooltip);
			return button;
		}

		//*********************************************************************
		private static string GetString(System.Resources.ResourceManager resources,
			string key, string fallback)
		{
			// Returns the fallback when the key is missing or empty and when the resource manifest
			// itself is absent, so the form still gets text without compiled resources.
			try
			{
				string value = resources.GetString(key);
				return string.IsNullOrEmpty(value) ? fallback : value;
			}
			catch (System.Resources.MissingManifestResourceException)
			{
				return fallback;
			}
		}

		#endregion

		#region Member jobs grid

		//*********************************************************************
		private void MembersGrid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
		{
			// Column keys must match property names of the bound CompositionMemberRow;
			// VisiblePosition values order them Member, Role, Target, Build.
			UltraGridBand band = e.Layout.Bands[0];

			e.Layout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
			e.Layout.CaptionVisible = DefaultableBoolean.False;
			e.Layout.Appearance.BackColor = SystemColors.Window;
			e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
			e.Layout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
			e.Layout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
			e.Layout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
			e.Layout.Override.HeaderAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
			e.Layout.Override.RowSelectors = DefaultableBoolean.True;
			e.Layout.Override.SelectTypeRow = SelectType.Single;
			e.Layout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;

			UltraGridColumn memberColumn = band.Columns["Member"];
			memberColumn.Header.Caption = mPathColumnCaption;
			memberColumn.Header.VisiblePosition = 0;
			memberColumn.Width = 300;
			// The member name cell is not editable; the full path is shown as its tooltip by
			// MembersGrid_InitializeRow.
			memberColumn.CellActivation = Activation.Disabled;

			// The path stays bound but hidden; it is what IsExistingMember, target collection and
			// CommitToModel read.
			band.Columns["Path"].Hidden = true;

			// Echoed from each member job's own file; read-only. Hidden when no
			// member declares one, to keep the grid narrow.
			UltraGridColumn targetColumn = band.Columns["TargetName"];
			targetColumn.Header.Caption = mTargetColumnCaption;
			targetColumn.Header.ToolTipText = mTargetColumnTooltip;
			targetColumn.Header.VisiblePosition = 2;
			targetColumn.Width = 90;
			targetColumn.CellActivation = Activation.Disabled;
			// Evaluated in this handler, so it reflects the rows present when the layout is
			// initialized, which LoadFromModel arranges by binding after the rows are filled.
			targetColumn.Hidden = !HasMemberTargetOverride();

			UltraGridColumn roleColumn = band.Columns["Role"];
			roleColumn.Header.Caption = mRoleColumnCaption;
			roleColumn.Header.ToolTipText = mRoleColumnTooltip;
			roleColumn.Header.VisiblePosition = 1;
			roleColumn.Width = 90;
			// Cell values are CompositionRole enum values while the list shows the localized text;
			// DropDownList keeps users from typing other values.
			ValueList roleList = new ValueList();
			roleList.ValueListItems.Add(CompositionRole.Infer, mRoleInferText);
			roleList.ValueListItems.Add(CompositionRole.Shell, mRoleShellText);
			roleList.ValueListItems.Add(CompositionRole.Parcel, mRoleParcelText);
			roleColumn.ValueList = roleList;
			roleColumn.Style = ColumnStyle.DropDownList;

			UltraGridColumn buildColumn = band.Columns["Build"];
			buildColumn.Header.Caption = mBuildColumnCaption;
			buildColumn.Header.ToolTipText = mBuildColumnTooltip;
			buildColumn.Header.VisiblePosition = 3;
			buildColumn.Width = 60;
		}

		//*********************************************************************
		private bool HasMemberTargetOverride()
		{
			// True as soon as any row carries a non-empty target override; false for an empty
			// member list.
			foreach (CompositionMemberRow member in mMembers)
			{
				if (!string.IsNullOrEmpty(member.TargetName))
					return true;
			}

			return false;
		}

		//*********************************************************************
		private void MembersGrid_InitializeRow(object sender, InitializeRowEventArgs e)
		{
			// Rows whose list object is not a CompositionMemberRow get no tooltip.
			CompositionMemberRow row = e.Row.ListObject as CompositionMemberRow;
			if (row != null)
				e.Row.Cells["Member"].ToolTipText = row.Path;
		}

		#endregion

		#region Data <-> control

		//*********************************************************************
		private void LoadFromModel()
		{
			// Appends the job name to the resource title; this runs once, from the constructor, so
			// the name is not repeated.
			this.Text = string.Format("{0} - {1}", this.Text, mCompositionJob.Name);

			// Copies each job member into an editable row; the job's own member list is rebuilt
			// from these rows only on OK.
			foreach (CompositionMember member in mCompositionJob.Members)
				mMembers.Add(new CompositionMemberRow(member.Path, member.Role,
					member.Build, member.TargetName));

			// Binding after the rows exist lets MembersGrid_InitializeLayout decide correctly
			// whether to show the Target column.
			mMembersGrid.SetDataBinding(mMembers, string.Empty);
			// The saved output target is selected even if no member still declares it, because
			// RefreshOutputTargetCombo appends unknown names.
			RefreshOutputTargetCombo(mCompositionJob.OutputTargetName);

			ShowDestinations(mCompositionJob.DeployTargetName);

			// Only a job with Merge Settings loads its spec and starts in Custom mode; otherwise
			// the tree starts empty in Automatic mode.
			if (mCompositionJob.HasMergeSettings)
			{
				foreach (CompositionSpecNode specNode in mCompositionJob.Spec)
					mSpecModel.Add(ToSpecNodeData(specNode));
				mHybridCheckBox.Checked = mCompositionJob.Discover;
				mCustomRadio.Checked = true;
			}
			else
			{
				mAutomaticRadio.Checked = true;
			}

			// Passing null leaves no tree node selected; the explicit enablement call covers the
			// case where setting Checked raised no change event.
			RebuildSpecTree(null);
			UpdateTocEnablement();
		}

		//*********************************************************************
		private static SpecNodeData ToSpecNodeData(CompositionSpecNode specNode)
		{
			// A container whose title equals its name keeps no title, so the tree shows just the
			// name and the save writes a null title; for example container "Guides" titled
			// "Guides" loads with a null title.
			string title = specNode.Title;
			if (specNode.IsContainer
				&& string.Equals(title, specNode.Name, StringComparison.Ordinal))
				title = null;

			SpecNodeData data = new SpecNodeData(specNode.IsContainer,
				specNode.Name, title);
			// Children are converted recursively, keeping their order.
			foreach (CompositionSpecNode child in specNode.Children)
				data.Children.Add(ToSpecNodeData(child));

			return data;
		}

		//*********************************************************************
		/// <summary>
		/// Fills the shared-target combo with the deployment workspace — this
		/// job's own file first — ensuring that it selects the named one.
		/// </summary>
		private void ShowDestinations(string name)
		{
			// The picker is refilled from disk every time, so edits made elsewhere are picked up
			// before the selection is restored.
			FillSharedTargetCombo();

			SharedDestinationItem selected = null;
			// An empty name leaves nothing selected, which ValidateData then reports when OK is
			// pressed.
			if (!string.IsNullOrEmpty(name))
			{
				selected = FindSharedDestination(name);
				if (selected == null)
				{
					// This computer does not define the name; keep showing the
					// job's record of it, labeled as such.
					string text = mSharedTargetNote.HasErrors
						? name
						: string.Format(mSharedTargetUndefinedText, name);
					// The placeholder is not inline, so the Edit and Move buttons stay hidden for
					// it, and its name is what CommitToModel saves.
					selected = new SharedDestinationItem(name, text);
					mSharedTargetCombo.Items.Add(selected);
				}
			}
			mSharedTargetCombo.SelectedItem = selected;
			// Dropdown width and layout are recomputed because the item list and possibly the
			// inline state have just changed.
			SizeSharedTargetDropDown();
			ReflowLayout();
		}

		//*********************************************************************
		/// <summary>
		/// Fills the shared-target combo from this job file's own settings and
		/// the deployment workspace (shared, then local).
		/// </summary>
		private void FillSharedTargetCombo()
		{
			// Clearing first means FindSharedDestination only sees entries from this fill.
			mSharedTargetCombo.Items.Clear();

			DeploySettingCollection sharedSettings;
			DeploySettingCollection localSettings;
			// Reading the workspace reports its errors straight into the note, whose size change
			// in turn triggers a reflow.
			mSharedTargetNote.SetErrors(AutomapUIWorkspaces.ReadSharedDeploySettings(
				mCompositionJob.Path, out sharedSettings, out localSettings));

			// Earlier names win among same-named destinations, a job file's
			// own settings first of all.
			List<string> added = new List<string>();
			// The job file's own destinations come first and are flagged inline; shared ones
			// follow without a label and local ones last with their own label.
			AddDestinationItems(mCompositionJob.InlineDeploySettings, added,
				Strings.DestinationThisJob, true);
			AddDestinationItems(sharedSettings, added, null, false);
			AddDestinationItems(localSettings, added, Strings.DestinationLocal, false);
		}

		//*********************************************************************
		/// <summary>
		/// Sizes the shared-target dropdown to its longest item.
		/// </summary>
		private void SizeSharedTargetDropDown()
		{
			// The dropdown is at least as wide as the combo; for example a longest item of 250
			// pixels with a 17 pixel scrollbar gives 250 + 17 + 8 = 275.
			int width = 0;
			foreach (object item in mSharedTargetCombo.Items)
				width = Math.Max(width,
					TextRenderer.MeasureText(mSharedTargetCombo.GetItemText(item),
						mSharedTargetCombo.Font).Width);

			mSharedTargetCombo.DropDownWidth = Math.Max(mSharedTargetCombo.Width,
				width + SystemInformation.VerticalScrollBarWidth + 8);
		}

		//*********************************************************************
		private void SharedTargetCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The tooltip repeats the selected text because the closed combo may be too narrow to
			// show all of it.
			mToolTip.SetToolTip(mSharedTargetCombo, mSharedTargetCombo.Text);
			ReflowLayout();
		}

		//*********************************************************************
		/// <summary>True when the selected destination lives in this job file.</summary>
		private bool SelectedIsInline
		{
			// Placeholder items built for undefined names are never inline, so only true job-file
			// entries make this true.
			get { return mSharedTargetCombo.SelectedItem is SharedDestinationItem item
				&& item.Inline; }
		}

		//*********************************************************************
		/// <summary>Name of the selected destination, empty when none.</summary>
		private string SelectedDestinationName
		{
			// Returns an empty string rather than null when nothing is selected, which
			// DestinationsButton_Click relies on to detect "no selection".
			get { return (mSharedTargetCombo.SelectedItem as SharedDestinationItem)?.Name
				?? string.Empty; }
		}

		//*********************************************************************
		private void DestinationsButton_Click(object sender, EventArgs e)
		{
			// Remember the selection to restore afterward, following renames,
			// selecting on OK a destination added in the dialog.
			string name = SelectedDestinationName;
			// The workspace dialog does not edit the job file's own destinations, so its renames
			// are applied only to a workspace selection.
			bool wasInline = SelectedIsInline;

			using (DeployDestinationsForm dialog = new DeployDestinationsForm(
				AutomapUIWorkspaces.ForJob(mCompositionJob.Path), null))
			{
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					string renamed;
					if (!wasInline && dialog.Renames.TryGetValue(name, out renamed))
						name = renamed;
					// With nothing selected before and exactly one destination added, that one is
					// selected afterward; with two or more added the selection stays empty.
					if (string.IsNullOrEmpty(name)
						&& dialog.AddedNames.Count == 1)
					{
						foreach (string added in dialog.AddedNames)
							name = added;
					}
				}
			}
			// Runs after Cancel too, so the list is reloaded either way and the previous name is
			// reselected if it still exists.
			ShowDestinations(name);
		}

		//*********************************************************************
		private void EditInlineButton_Click(object sender, EventArgs e)
		{
			string name = SelectedDestinationName;
			DeploySettingCollection settings = mCompositionJob.InlineDeploySettings;
			// Only an inline selection is looked up in the job file's settings; for other
			// selections or other setting types the click does nothing.
			IDeploySetting setting = settings != null && SelectedIsInline
				? settings[name] : null;

			if (setting is FolderDeploySetting folder)
			{
				using (FolderDeployEditorDialog dialog = new FolderDeployEditorDialog(
					name, folder.Configuration, settings))
				{
					if (dialog.ShowDialog(this) != DialogResult.OK)
						return;

					// The setting object is changed in place, so the job's inline settings hold
					// the new values before OK is pressed.
					folder.Configuration = dialog.Path;
					name = dialog.DeployName;
				}
			}
			else if (setting is S3DeploySetting s3)
			{
				using (S3DeployEditorDialog dialog = new S3DeployEditorDialog(name,
					s3, settings))
				{
					if (dialog.ShowDialog(this) != DialogResult.OK)
						return;

					s3.BucketUri = dialog.BucketUri;
					s3.Region = dialog.RegionName;
					s3.ProfileName = dialog.ProfileName;
					s3.DistributionId = dialog.DistributionId;
					s3.DryRun = dialog.DryRun;
					name = dialog.DeployName;
				}
			}
			else
				return;

			// SelectedDestinationName still reads the old selection here because the picker has
			// not been refilled; for example renaming "Staging" to "QA" removes the "Staging" key
			// and adds the same setting under "QA".
			if (!string.Equals(SelectedDestinationName, name, StringComparison.Ordinal))
			{
				settings.Remove(SelectedDestinationName);
				settings.Add(name, setting);
			}
			// Refills the picker so the renamed or updated entry is shown and selected.
			ShowDestinations(name);
		}

		//*********************************************************************
		private void MoveInlineButton_Click(object sender, EventArgs e)
		{
			string name = SelectedDestinationName;
			DeploySettingCollection settings = mCompositionJob.InlineDeploySettings;
			IDeploySetting setting = settings != null && SelectedIsInline
				? settings[name] : null;
			if (setting == null)
				return;

			// The job file's copy is removed only after the workspace writer reports success, so a
			// refused or failed move leaves the destination where it was.
			if (WorkspaceDestinationWriter.Add(this,
				AutomapUIWorkspaces.ForJob(mCompositionJob.Path), name, setting))
			{
				settings.Remove(name);
				// The same name is then looked up among the workspace entries; if it is not found
				// there it is kept as an undefined placeholder.
				ShowDestinations(name);
			}
		}

		//*********************************************************************
		private SharedDestinationItem FindSharedDestination(string name)
		{
			foreach (SharedDestinationItem destination in mSharedTargetCombo.Items)
			{
				// Names are matched exactly, case included.
				if (string.Equals(destination.Name, name, StringComparison.Ordinal))
					return destination;
			}

			return null;
		}

		#endregion

		#region Member job operations

		//*********************************************************************
		private CompositionMemberRow GetSelectedMemberRow(out int index)
		{
			// Prefers the active row and falls back to the first selected row; index is -1 when no
			// member row is found.
			index = -1;
			UltraGridRow activeRow = mMembersGrid.ActiveRow;
			if (activeRow == null && mMembersGrid.Selected.Rows.Count > 0)
				activeRow = mMembersGrid.Selected.Rows[0];
			CompositionMemberRow member = (activeRow != null)
				? activeRow.ListObject as CompositionMemberRow : null;
			if (member != null)
				index = mMembers.IndexOf(member);

			return member;
		}

		//*********************************************************************
		private void AddMemberButton_Click(object sender, EventArgs e)
		{
			List<JobInfo> availableJobs = CollectJobsFolderJobs();
			// With no jobs to offer, the file dialog opens directly instead of an empty menu.
			if (availableJobs.Count == 0)
			{
				BrowseForMembers();
				return;
			}

			mAddMemberMenu.Items.Clear();
			foreach (JobInfo jobInfo in availableJobs)
			{
				ToolStripMenuItem item = new ToolStripMenuItem(jobInfo.Name);
				item.ToolTipText = jobInfo.Path;
				item.Tag = jobInfo.Path;
				// Jobs that are already members are shown checked and disabled so the menu cannot
				// add them twice.
				if (IsExistingMember(jobInfo.Path))
				{
					item.Checked = true;
					item.Enabled = false;
				}
				else
					item.Click += new EventHandler(this.MemberMenuItem_Click);
				mAddMemberMenu.Items.Add(item);
			}
			mAddMemberMenu.Items.Add(new ToolStripSeparator());
			ToolStripMenuItem browseItem = new ToolStripMenuItem(mBrowseMemberText);
			browseItem.Click += new EventHandler(this.BrowseMemberMenuItem_Click);
			mAddMemberMenu.Items.Add(browseItem);

			// Drops the menu down from the button's lower left corner.
			mAddMemberMenu.Show(mAddMemberButton, new Point(0, mAddMemberButton.Height));
		}

		//*********************************************************************
		private static List<JobInfo> CollectJobsFolderJobs()
		{
			List<JobInfo> jobs = new List<JobInfo>();
			try
			{
				foreach (JobInfo jobInfo in JobManager.Manager.Jobs)
				{
					// Composition jobs and jobs without a file are left out, so the menu offers
					// only ordinary member jobs.
					if (jobInfo.IsComposition || string.IsNullOrEmpty(jobInfo.Path))
						continue;
					jobs.Add(jobInfo);
				}
			}
			catch
			{
				// No job manager/Jobs folder available; a member can still be
				// added by browsing.
			}
			// Sorted by name.
			jobs.Sort(delegate(JobInfo left, JobInfo right)
				{ return StringComparer.OrdinalIgnoreCase.Compare(left.Name, right.Name); });
			return jobs;
		}

		//*********************************************************************
		private bool IsExistingMember(string path)
		{
			// Both paths are resolved against the composition job's location and compared
			// case-insensitively, so a relative member path matches the same job listed with an
			// absolute path.
			string absolutePath = FileUtil.GetAbsoluteFrom(path, mCompositionJob.Path,
				FileAttributes.Normal);
			foreach (CompositionMemberRow member in mMembers)
			{
				if (string.Equals(FileUtil.GetAbsoluteFrom(member.Path, mCompositionJob.Path,
					FileAttributes.Normal), absolutePath, StringComparison.OrdinalIgnoreCase))
					return true;
			}

			return false;
		}

		//*********************************************************************
		private void MemberMenuItem_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem item = sender as ToolStripMenuItem;
			string path = (item != null) ? item.Tag as string : null;
			if (string.IsNullOrEmpty(path))
				return;
			// New members start with the Infer role, are built by this composition and have no
			// target override; the output target list is refreshed while keeping its current
			// selection.
			mMembers.Add(new CompositionMemberRow(path, CompositionRole.Infer, true,
				string.Empty));
			RefreshOutputTargetCombo(GetSelectedOutputTargetName());
		}

		//*********************************************************************
		private void BrowseMemberMenuItem_Click(object sender, EventArgs e)
		{
			BrowseForMembers();
		}

		//*********************************************************************
		private void BrowseForMembers()
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Filter = mMemberFileFilter;
				// Several member files can be picked in one pass; each becomes its own row in the
				// order the dialog returns them.
				dialog.Multiselect = true;
				dialog.CheckFileExists = true;
				// Start the dialog where the user last browsed for a member job.
				string initialDirectory = AutomapUIPrefs.LastProjectBrowsePath;
				if (!string.IsNullOrEmpty(initialDirectory)
					&& LongPathIO.DirectoryExists(initialDirectory))
					dialog.InitialDirectory = initialDirectory;
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					foreach (string memberPath in dialog.FileNames)
						mMembers.Add(new CompositionMemberRow(memberPath, CompositionRole.Infer,
							true, string.Empty));
					if (dialog.FileNames.Length > 0)
					{
						// The folder of the first picked file becomes the starting folder for the
						// next browse.
						AutomapUIPrefs.LastProjectBrowsePath = FileUtil.GetDirectoryName(
							dialog.FileNames[0]);
						RefreshOutputTargetCombo(GetSelectedOutputTargetName());
					}
				}
			}
		}

		//*********************************************************************
		private void RemoveMemberButton_Click(object sender, EventArgs e)
		{
			int index;
			CompositionMemberRow member = GetSelectedMemberRow(out index);
			if (member == null)
				return;
			// After removal the row at the same position is selected, or the last row if the
			// removed one was last; removing index 2 of three rows selects index 1.
			mMembers.Remove(member);
			if (mMembers.Count > 0)
				UltraGridUtil.SelectGridItem(mMembersGrid, Math.Min(index, mMembers.Count - 1));
			// A removed member may have supplied target names, so the list is rebuilt, keeping the
			// current choice even if no member still declares it.
			RefreshOutputTargetCombo(GetSelectedOutputTargetName());
		}

		//*********************************************************************
		private void MemberUpButton_Click(object sender, EventArgs e)
		{
			MoveMember(-1);
		}

		//*********************************************************************
		private void MemberDownButton_Click(object sender, EventArgs e)
		{
			MoveMember(1);
		}

		//*********************************************************************
		private void MoveMember(int delta)
		{
			int index;
			CompositionMemberRow member = GetSelectedMemberRow(out index);
			// Moving the first row up gives -1 and moving the last row down gives Count, and both
			// are ignored.
			int newIndex = index + delta;
			if (member == null || newIndex < 0 || newIndex >= mMembers.Count)
				return;
			// Removing then inserting at the new index swaps the row with its neighbor; the row
			// keeps its selection afterward.
			mMembers.RemoveAt(index);
			mMembers.Insert(newIndex, member);
			UltraGridUtil.SelectGridItem(mMembersGrid, newIndex);
		}

		#endregion

		#region Merge Settings tree

		//*********************************************************************
		private void TocRadio_CheckedChanged(object sender, EventArgs e)
		{
			UpdateTocEnablement();
		}

		//*********************************************************************
		private void UpdateTocEnablement()
		{
			// The tree stays visible in both modes (its saved spec is shown,
			// just read-only in Automatic mode).
			bool custom = mCustomRadio.Checked;
			// The tree stays visible in both modes but accepts edits only in Custom mode.
			mSpecTree.Enabled = custom;
			mAddGroupButton.Enabled = custom;
			mAddContainerButton.Enabled = custom;
			mSpecRemoveButton.Enabled = custom;
			mSpecUpButton.Enabled = custom;
			mSpecDownButton.Enabled = custom;
			mHybridCheckBox.Enabled = custom;
		}

		//*********************************************************************
		private void RebuildSpecTree(SpecNodeData select)
		{
			// The whole tree is rebuilt from mSpecModel; BeginUpdate with EndUpdate in finally
			// avoids redraws per node and restores drawing even if building fails.
			mSpecTree.BeginUpdate();
			try
			{
				mSpecTree.Nodes.Clear();
				AddSpecTreeNodes(mSpecTree.Nodes, mSpecModel, select);
				mSpecTree.ExpandAll(ExpandAllType.Always);
			}
			finally
			{
				mSpecTree.EndUpdate();
			}
		}

		//*********************************************************************
		private void AddSpecTreeNodes(TreeNodesCollection treeNodes,
			List<SpecNodeData> dataNodes, SpecNodeData select)
		{
			foreach (SpecNodeData dataNode in dataNodes)
			{
				// A new GUID key is used because names may repeat across levels and the tree
				// requires unique keys; the Tag carries the model entry that editing code works
				// on.
				UltraTreeNode node = treeNodes.Add(Guid.NewGuid().ToString(),
					FormatSpecNodeText(dataNode));
				node.Tag = dataNode;

				if (dataNode.IsContainer)
				{
					// Containers show an expansion indicator even with no children, which marks
					// them as drop targets; groups get the merge output icon instead.
					node.Override.ShowExpansionIndicator =
						ShowExpansionIndicator.Always;
					AddSpecTreeNodes(node.Nodes, dataNode.Children, select);
				}
				else
				{
					node.LeftImages.Add(
						ResourceHelper.GetIcon(ResourceHelper.ImagesID.MergeOutputIcon));
				}

				// Selection is matched by reference to the model object, so the node just added,
				// moved or dropped is reselected after a rebuild.
				if (dataNode == select)
				{
					mSpecTree.ActiveNode = node;
					node.Selected = true;
				}
			}
		}

		//*********************************************************************
		private static string FormatSpecNodeText(SpecNodeData data)
		{
			// The title is shown only when it differs from the name; for example name "Intro" with
			// title "Introduction" displays as "Intro (Introduction)".
			if (!string.IsNullOrEmpty(data.Title)
				&& !string.Equals(data.Title, data.Name, StringComparison.Ordinal))
			{
				return string.Format("{0} ({1})", data.Name, data.Title);
			}

			return data.Name;
		}

		#endregion

		#region Spec tree editing

		//*********************************************************************
		private SpecNodeData GetSelectedSpecNode()
		{
			UltraTreeNode selectedNode = mSpecTree.ActiveNode;
			// Uses the active node, so with several nodes selected the remove and move buttons act
			// on the active one.
			return (selectedNode != null) ? selectedNode.Tag as SpecNodeData : null;
		}

		//*********************************************************************
		private List<SpecNodeData> FindSiblingList(List<SpecNodeData> list, SpecNodeData data)
		{
			// Depth-first search by reference for the list that directly holds the entry; returns
			// null when it is not in the model.
			if (list.Contains(data))
				return list;

			foreach (SpecNodeData item in list)
			{
				if (item.IsContainer)
				{
					List<SpecNodeData> found = FindSiblingList(item.Children, data);
					if (found != null)
						return found;
				}
			}

			return null;
		}

		//*********************************************************************
		/// <summary>
		/// New nodes are appended inside the selection when it is a container,
		/// otherwise to the selection's sibling list.
		/// </summary>
		//*********************************************************************
		private List<SpecNodeData> GetInsertionList()
		{
			SpecNodeData selected = GetSelectedSpecNode();
			if (selected == null)
				return mSpecModel;
			if (selected.IsContainer)
				return selected.Children;

			// A group found nowhere in the model falls back to the top level.
			return FindSiblingList(mSpecModel, selected) ?? mSpecModel;
		}

		//*********************************************************************
		private void AddGroupButton_Click(object sender, EventArgs e)
		{
			// Offers member group names to pick from, and passes the members' container names so
			// the dialog warns when the typed name is one of them.
			using (GroupPromptDialog dialog = new GroupPromptDialog(mAddGroupTitleText,
				mGroupNameLabelText, mGroupTitleLabelText, CollectMemberGroupNames(),
				mEmptyGroupNameText, CollectMemberContainerNames(),
				mGroupNameIsContainerText))
			{
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					// An empty title is stored as null so the tree and the saved spec show only
					// the name.
					SpecNodeData data = new SpecNodeData(false, dialog.GroupName,
						dialog.GroupTitle.Length == 0 ? null : dialog.GroupTitle);
					// Added inside the selected container, next to the selected group, or at the
					// top level when nothing is selected.
					GetInsertionList().Add(data);
					RebuildSpecTree(data);
				}
			}
		}

		//*********************************************************************
		private void AddContainerButton_Click(object sender, EventArgs e)
		{
			// Offers container names from the members' Merge Settings; passing no warning text
			// turns the container warning off.
			using (GroupPromptDialog dialog = new GroupPromptDialog(mAddContainerTitleText,
				mGroupNameLabelText, mGroupTitleLabelText, CollectMemberContainerNames(),
				mEmptyGroupNameText, new List<string>(), null))
			{
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					SpecNodeData data = new SpecNodeData(true, dialog.GroupName,
						dialog.GroupTitle.Length == 0 ? null : dialog.GroupTitle);
					GetInsertionList().Add(data);
					RebuildSpecTree(data);
				}
			}
		}

		//*********************************************************************
		private void SpecRemoveButton_Click(object sender, EventArgs e)
		{
			SpecNodeData data = GetSelectedSpecNode();
			if (data == null)
				return;
			// Removing a container drops its whole subtree with it.
			List<SpecNodeData> siblings = FindSiblingList(mSpecModel, data);
			if (siblings != null)
			{
				siblings.Remove(data);
				RebuildSpecTree(null);
			}
		}

		//*********************************************************************
		private void SpecUpButton_Click(object sender, EventArgs e)
		{
			MoveSpecNode(-1);
		}

		//*********************************************************************
		private void SpecDownButton_Click(object sender, EventArgs e)
		{
			MoveSpecNode(1);
		}

		//*********************************************************************
		private void MoveSpecNode(int delta)
		{
			SpecNodeData data = GetSelectedSpecNode();
			if (data == null)
				return;
			// Moves only within the entry's own sibling list; changing level is done by dragging.
			List<SpecNodeData> siblings = FindSiblingList(mSpecModel, data);
			if (siblings == null)
				return;
			int index = siblings.IndexOf(data);
			int newIndex = index + delta;
			if (newIndex < 0 || newIndex >= siblings.Count)
				return;
			siblings.RemoveAt(index);
			siblings.Insert(newIndex, data);
			RebuildSpecTree(data);
		}

		//*********************************************************************
		private static bool IsDescendantOf(SpecNodeData root, SpecNodeData candidate)
		{
			// Recursive search of the whole subtree below root, by reference.
			foreach (SpecNodeData child in root.Children)
			{
				if ((child == candidate) || IsDescendantOf(child, candidate))
					return true;
			}

			return false;
		}

		//*********************************************************************
		private void SpecTree_NodeDropped(UltraTreeNode draggedNode,
			UltraTreeNode dropNode, DropLinePositionEnum position)
		{
			SpecNodeData dragged = (draggedNode != null) ? draggedNode.Tag as SpecNodeData : null;
			SpecNodeData dropTarget = (dropNode != null) ? dropNode.Tag as SpecNodeData : null;
			// Dropping a node onto itself or anywhere inside its own subtree is ignored, since
			// reparenting it there would detach the subtree from the model.
			if ((dragged == null) || (dropTarget == null)
				|| (dragged == dropTarget) || IsDescendantOf(dragged, dropTarget))
				return;

			List<SpecNodeData> oldSiblings = FindSiblingList(mSpecModel, dragged);
			if (oldSiblings == null)
				return;
			// The dragged entry is removed before the target's index is read, so a move within one
			// list lands correctly: in [A, B, C], dropping A below C gives [B, C] and then index 1
			// + 1 = 2, so [B, C, A].
			oldSiblings.Remove(dragged);

			if ((position == DropLinePositionEnum.OnNode) && dropTarget.IsContainer)
			{
				// Dropping onto a container appends the entry as its last child.
				dropTarget.Children.Add(dragged);
			}
			else
			{
				List<SpecNodeData> newSiblings = FindSiblingList(mSpecModel, dropTarget);
				if (newSiblings == null)
				{
					// If the target cannot be found, the entry is put back at the end of its old
					// list so it is not lost.
					oldSiblings.Add(dragged);
					RebuildSpecTree(dragged);
					return;
				}
				int index = newSiblings.IndexOf(dropTarget);
				if (position == DropLinePositionEnum.BelowNode)
					index++;
				newSiblings.Insert(index, dragged);
			}

			RebuildSpecTree(dragged);
		}

		#endregion

		#region Helpers

		//*********************************************************************
		private string GetSelectedOutputTargetName()
		{
			// Both no selection and the automatic entry map to an empty name, which is how the job
			// records automatic output.
			string selected = mOutputTargetCombo.SelectedItem as string;
			if (string.IsNullOrEmpty(selected)
				|| string.Equals(selected, mOutputTargetAutomaticText, StringComparison.Ordinal))
				return string.Empty;
			return selected;
		}

		//*********************************************************************
		private void RefreshOutputTargetCombo(string selectName)
		{
			mOutputTargetCombo.Items.Clear();
			// The automatic entry is always first, so index 0 selects it.
			mOutputTargetCombo.Items.Add(mOutputTargetAutomaticText);
			foreach (string targetName in CollectMemberTargetNames())
				mOutputTargetCombo.Items.Add(targetName);

			if (string.IsNullOrEmpty(selectName))
				mOutputTargetCombo.SelectedIndex = 0;
			else
			{
				// A saved name no member declares is appended after the sorted names so the job's
				// value is kept rather than reset.
				if (!mOutputTargetCombo.Items.Contains(selectName))
					mOutputTargetCombo.Items.Add(selectName);
				mOutputTargetCombo.SelectedItem = selectName;
			}
		}

		//*********************************************************************
		private List<string> CollectMemberTargetNames()
		{
			// Reads every member file on each call: job files through Job, project files through
			// their XML, other extensions contribute nothing.
			List<string> names = new List<string>();
			foreach (CompositionMemberRow member in mMembers)
			{
				try
				{
					string extension = Path.GetExtension(member.Path);
					if (string.Compare(extension, Job.FileExtension, ignoreCase: true) == 0)
					{
						Job job = new Job(member.Path);
						try
						{
							foreach (SyveTia.Automap.Core.Target target in job.Targets)
							{
								// Duplicates are dropped with a case-sensitive check, and only
								// targets whose format can compose are offered.
								if (!string.IsNullOrEmpty(target.Name)
									&& !names.Contains(target.Name)
									&& IsComposeCapableFormat(target.FormatName))
									names.Add(target.Name);
							}
						}
						finally
						{
							// The job is closed in finally, so the member file is released even if
							// reading its targets throws.
							job.Close();
						}
					}
					else if (string.Compare(extension, Project.ProjectFileExtension,
						ignoreCase: true) == 0
						|| string.Compare(extension, Project.ExpressProjectExtension,
						ignoreCase: true) == 0)
					{
						CollectProjectTargetNames(member.Path, names);
					}
				}
				catch
				{
					// An unreadable member contributes no target names.
				}
			}

			// Sorting ignores case, so "html" and "HTML" can both appear next to each other.
			names.Sort(StringComparer.OrdinalIgnoreCase);
			return names;
		}

		//*********************************************************************
		/// <summary>
		/// Collects the distinct target names a project file declares in its
		/// Formats elements.
		/// </summary>
		//*********************************************************************
		private void CollectProjectTargetNames(string projectPath, List<string> names)
		{
			// Walks each child of the document root, then its Formats and Format children in the
			// parent's namespace, reading the file with shared read and write access.
			using (FileStream file = LongPathIO.OpenFile(projectPath, FileMode.Open,
				FileAccess.Read, FileShare.ReadWrite))
			{
				XPathDocument document = new XPathDocument(file);
				XPathNodeIterator frameworks = document.CreateNavigator()
					.SelectChildren(XPathNodeType.Element);
				while (frameworks.MoveNext())
				{
					XPathNodeIterator formatsSections = frameworks.Current.SelectChildren(
						"Formats", frameworks.Current.NamespaceURI);
					while (formatsSections.MoveNext())
					{
						XPathNodeIterator formats = formatsSections.Current.SelectChildren(
							"Format", formatsSections.Current.NamespaceURI);
						while (formats.MoveNext())
						{
							string formatName = formats.Current.GetAttribute("Name", string.Empty);
							string target = formats.Current.GetAttribute("TargetName", string.Empty);
							// A format without TargetName is offered under its format name; Format
							// Name="HTML" alone yields "HTML".
							if (string.IsNullOrEmpty(target))
								target = formatName;

							if (!string.IsNullOrEmpty(target) && !names.Contains(target)
								&& IsComposeCapableFormat(formatName))
								names.Add(target);
						}
					}
				}
			}
		}

		//*********************************************************************
		/// <summary>
		/// True when the named format can compose - declares a composition
		/// transform — reading its properties from the default application
		/// formats folder. Unknown or unreadable formats pass.
		/// </summary>
		//*********************************************************************
		private bool IsComposeCapableFormat(string formatName)
		{
			// A format with no name counts as capable, so its target is offered.
			if (string.IsNullOrEmpty(formatName))
				return true;

			if (mComposeCapableByFormat == null)
				mComposeCapableByFormat = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

			bool result;
			if (mComposeCapableByFormat.TryGetValue(formatName, out result))
				return result;

			// Defaults to true, so a format that cannot be loaded or created is offered; only a
			// loaded format whose capabilities lack a composition transform is excluded.
			result = true;
			try
			{
				FormatFactory formatFactory = new FormatFactory();
				formatFactory.RegisterLibrary(FormatType.Publish,
					SyveTia.Publish.Core.PublisherApplication.Application.DefaultApplicationFormatsPath);
				SyveTia.Publish.Core.Format.IFormat format =
					formatFactory.Create(new FormatInfo(formatName, FormatType.Publish));
				if (format != null)
					result = format.Capabilities != null
						&& !string.IsNullOrEmpty(format.Capabilities.CompositionTransformUri);
			}
			catch
			{
				// An unrecognized format passes.
			}
			// Failures are cached like successes, so a format is not retried while the dialog is
			// open.
			mComposeCapableByFormat[formatName] = result;
			return result;
		}

		//*********************************************************************
		/// <summary>
		/// Collects the distinct output group names declared by the member jobs:
		/// reads GroupNode entries from member .waj documents and Group elements
		/// from member project files.
		/// </summary>
		//*********************************************************************
		private List<string> CollectMemberGroupNames()
		{
			// The same per-member reading as target collection, but for group entries; failures
			// skip just that member.
			List<string> names = new List<string>();
			foreach (CompositionMemberRow member in mMembers)
			{
				try
				{
					string extension = Path.GetExtension(member.Path);
					if (string.Compare(extension, Job.FileExtension, ignoreCase: true) == 0)
					{
						Job job = new Job(member.Path);
						try
						{
							foreach (Node node in job.Documents)
							{
								GroupNode group = node as GroupNode;
								// Duplicates across members are dropped with a case-sensitive
								// check.
								if (group != null && !names.Contains(group.Name))
									names.Add(group.Name);
							}
						}
						finally
						{
							job.Close();
						}
					}
					else if (string.Compare(extension, Project.ProjectFileExtension,
						ignoreCase: true) == 0
						|| string.Compare(extension, Project.ExpressProjectExtension,
						ignoreCase: true) == 0)
					{
						CollectProjectGroupNames(member.Path, names);
					}
				}
				catch
				{
					// An unreadable member contributes no group names.
				}
			}
			names.Sort(StringComparer.OrdinalIgnoreCase);
			return names;
		}

		//*********************************************************************
		/// <summary>
		/// Collects the distinct container names declared in the member files'
		/// Merge Settings (TOC elements inside a MergeSettings element).
		/// </summary>
		//*********************************************************************
		private List<string> CollectMemberContainerNames()
		{
			// Opens every member file as XML whatever its extension, and a file that is not XML
			// contributes nothing.
			List<string> names = new List<string>();
			foreach (CompositionMemberRow member in mMembers)
			{
				try
				{
					using (FileStream file = LongPathIO.OpenFile(member.Path, FileMode.Open,
						FileAccess.Read, FileShare.ReadWrite))
					{
						XPathDocument document = new XPathDocument(file);
						XPathNavigator navigator = document.CreateNavigator();
						foreach (XPathNavigator element
							in navigator.SelectDescendants(XPathNodeType.Element, true))
						{
							// Namespaces are ignored; only the local name TOC counts.
							if (!string.Equals(element.LocalName, "TOC",
								StringComparison.Ordinal))
								continue;

							bool inMergeSettings = false;
							// A cloned navigator walks up the ancestors so the descendant
							// iteration keeps its place.
							XPathNavigator ancestor = element.Clone();
							while (ancestor.MoveToParent())
							{
								// Any MergeSettings ancestor counts, however deep the TOC is
								// nested.
								if (string.Equals(ancestor.LocalName, "MergeSettings",
									StringComparison.Ordinal))
								{
									inMergeSettings = true;
									break;
								}
							}
							if (!inMergeSettings)
								continue;

							string name = element.GetAttribute("Name", string.Empty);
							if (!string.IsNullOrEmpty(name) && !names.Contains(name))
								names.Add(name);
						}
					}
				}
				catch
				{
					// An unreadable member contributes no container names.
				}
			}
			names.Sort(StringComparer.OrdinalIgnoreCase);
			return names;
		}

		//*********************************************************************
		private static void CollectProjectGroupNames(string projectPath, List<string> names)
		{
			// Mirrors CollectProjectTargetNames: root children, then Groups, then Group, reading
			// each Name attribute.
			using (FileStream file = LongPathIO.OpenFile(projectPath, FileMode.Open,
				FileAccess.Read, FileShare.ReadWrite))
			{
				XPathDocument document = new XPathDocument(file);
				XPathNodeIterator frameworks = document.CreateNavigator()
					.SelectChildren(XPathNodeType.Element);
				while (frameworks.MoveNext())
				{
					XPathNodeIterator groupsSections = frameworks.Current.SelectChildren(
						"Groups", frameworks.Current.NamespaceURI);
					while (groupsSections.MoveNext())
					{
						XPathNodeIterator groups = groupsSections.Current.SelectChildren(
							"Group", groupsSections.Current.NamespaceURI);
						while (groups.MoveNext())
						{
							string name = groups.Current.GetAttribute("Name", string.Empty);
							if (!string.IsNullOrEmpty(name) && !names.Contains(name))
								names.Add(name);
						}
					}
				}
			}
		}

		#endregion

		#region Validate and save

		//*********************************************************************
		protected override bool ValidateData()
		{
			// Hard checks that block OK: at least one member and a selected destination.
			if (mMembers.Count == 0)
			{
				MessageBoxUtil.Show(this, mNoMembersText, MessageBoxButtons.OK,
					MessageBoxIcon.Hand);
				return false;
			}

			if (mSharedTargetCombo.SelectedItem == null)
			{
				MessageBoxUtil.Show(this, mNoDestinationText, MessageBoxButtons.OK,
					MessageBoxIcon.Hand);
				return false;
			}

			return true;
		}

		//*********************************************************************
		protected override bool OnOKClicked()
		{
			// Order matters: base checks first, then the soft warnings the user may decline, then
			// commit, then save, so nothing is copied into the job unless the user confirmed.
			if (!base.OnOKClicked())
				return false;

			if (!ConfirmSoftWarnings())
				return false;

			CommitToModel();

			// On a failed save the job object already holds the edits, and the dialog stays open.
			if (!mCompositionJob.Save())
			{
				MessageBoxUtil.Show(this, mSaveFailedText, MessageBoxButtons.OK,
					MessageBoxIcon.Hand);
				return false;
			}

			return true;
		}

		//*********************************************************************
		private bool ConfirmSoftWarnings()
		{
			int shellCount = 0;
			int inferCount = 0;
			StringBuilder missing = new StringBuilder();
			foreach (CompositionMemberRow member in mMembers)
			{
				// Only Shell and Infer are counted; Parcel roles count toward neither.
				if (member.Role == CompositionRole.Shell)
					shellCount++;
				else if (member.Role == CompositionRole.Infer)
					inferCount++;

				// Existence is checked on the path resolved against the composition job's
				// location, while the message lists the path as stored in the row.
				if (!LongPathIO.FileExists(FileUtil.GetAbsoluteFrom(member.Path, mCompositionJob.Path,
					FileAttributes.Normal)))
				{
					if (missing.Length > 0)
						missing.Append("\r\n");
					missing.Append(member.Path);
				}
			}

			// Warns for two or more shells, or when every member is a Parcel; for example Parcel,
			// Parcel warns, while Infer, Parcel does not.
			if (shellCount > 1 || (shellCount == 0 && inferCount == 0))
			{
				if (MessageBoxUtil.Show(this, mShellWarningText, MessageBoxButtons.YesNo,
					MessageBoxIcon.Warning) != DialogResult.Yes)
					return false;
			}

			if (missing.Length > 0)
			{
				string text = string.Format(mMissingMembersText, missing.ToString());
				if (MessageBoxUtil.Show(this, text, MessageBoxButtons.YesNo,
					MessageBoxIcon.Warning) != DialogResult.Yes)
					return false;
			}

			return true;
		}

		//*********************************************************************
		private void CommitToModel()
		{
			// The job's member list is rebuilt from the rows in grid order.
			mCompositionJob.Members.Clear();
			foreach (CompositionMemberRow member in mMembers)
			{
				// Stored member paths are resolved to absolute paths against the composition job's
				// location.
				string absolutePath = FileUtil.GetAbsoluteFrom(member.Path, mCompositionJob.Path,
					FileAttributes.Normal);
				mCompositionJob.Members.Add(new CompositionMember(absolutePath, member.Role,
					member.Build, member.TargetName));
			}

			mCompositionJob.OutputTargetName = GetSelectedOutputTargetName();
			// Relies on ValidateData having required a selection; a placeholder for an undefined
			// name saves that name unchanged.
			mCompositionJob.DeployTargetName =
				((SharedDestinationItem)mSharedTargetCombo.SelectedItem).Name;

			// The saved spec is cleared in both modes, so choosing Automatic discards the spec
			// even though the tree still showed it.
			mCompositionJob.Spec.Clear();
			if (mAutomaticRadio.Checked)
			{
				mCompositionJob.HasMergeSettings = false;
				mCompositionJob.Discover = false;
				// Automatic mode also turns off discovery and clears the merge title.
				mCompositionJob.MergeTitle = string.Empty;
			}
			else
			{
				mCompositionJob.HasMergeSettings = true;
				mCompositionJob.Discover = mHybridCheckBox.Checked;
				BuildSpecNodes(mSpecModel, mCompositionJob.Spec);
			}
		}

		//*********************************************************************
		private static void BuildSpecNodes(List<SpecNodeData> dataNodes,
			List<CompositionSpecNode> into)
		{
			// Recurses through containers, keeping sibling order, so the saved spec has the same
			// shape as the edited tree.
			foreach (SpecNodeData data in dataNodes)
			{
				if (data.IsContainer)
				{
					CompositionSpecNode container = CompositionSpecNode.Container(data.Name,
						data.Title);
					BuildSpecNodes(data.Children, container.Children);
					into.Add(container);
				}
				else
				{
					// Group titles that are empty are saved as null, matching what the add dialogs
					// store.
					into.Add(CompositionSpecNode.Group(data.Name,
						string.IsNullOrEmpty(data.Title) ? null : data.Title));
				}
			}
		}

		#endregion

		#region Help

		//*********************************************************************
		protected override bool DisplayHelp()
		{
			// Returning true reports that help was shown.
			Help.ContextHelp(Help.Topics.CompositionEditor);
			return true;
		}

		#endregion

		#region Inner Classes

		//*********************************************************************
		/// <summary>
		/// The in-memory model for a Merge Settings entry while editing.
		/// </summary>
		//*********************************************************************
		private class SpecNodeData
		{
			/// <summary>
			/// Fields are public and changeable because the editing code updates entries in place.
			/// </summary>
			public bool IsContainer;
			public string Name;
			public string Title;
			/// <summary>
			/// Read-only reference, so lists returned by FindSiblingList and GetInsertionList stay
			/// the live child list of this entry.
			/// </summary>
			public readonly List<SpecNodeData> Children = new List<SpecNodeData>();

			public SpecNodeData(bool isContainer, string name, string title)
			{
				IsContainer = isContainer;
				Name        = name;
				Title       = title;
			}
		}

		//*********************************************************************
		/// <summary>
		/// An entry in the shared compose target combo. Inline entries live in
		/// this job file rather than in a shared settings file.
		/// </summary>
		//*********************************************************************
		private sealed class SharedDestinationItem
		{
			/// <summary>
			/// Name is what the job stores; the display text can differ, as with the "(not defined
			/// on this computer)" placeholder.
			/// </summary>
			public readonly string Name;
			/// <summary>
			/// Marks entries read from the job file's own settings, which enables the inline Edit
			/// and Move buttons.
			/// </summary>
			public readonly bool Inline;

			private readonly string mText;

			public SharedDestinationItem(string name, string text) : this(name, text, false)
			{
			}

			public SharedDestinationItem(string name, string text, bool inline)
			{
				Name = name;
				Inline = inline;
				mText = text;
			}

			/// <summary>
			/// The combo shows an item through ToString, so this returns the display text rather
			/// than the name.
			/// </summary>
			public override string ToString()
			{
				return mText;
			}
		}

		//*********************************************************************
		/// <summary>
		/// UltraTree with drag-and-drop reordering/nesting.
		/// </summary>
		//*********************************************************************
		private class SpecTree : UltraTree
		{
			/// <summary>
			/// A plain delegate field set by the form; OnDragDrop calls it only when it is set.
			/// </summary>
			public NodeDroppedHandler NodeDropped;

			private readonly UltraTreeDragDropDrawFilter mDropFilter;

			public SpecTree()
			{
				// The draw filter draws the drop line and asks QueryStateAllowedForNode which
				// positions each node accepts.
				mDropFilter = new UltraTreeDragDropDrawFilter();
				mDropFilter.Invalidate += new EventHandler(this.DropFilter_Invalidate);
				mDropFilter.QueryStateAllowedForNode +=
					new UltraTreeDragDropDrawFilter.QueryStateAllowedForNodeEventHandler(
					this.QueryStateAllowedForNode);

				this.DrawFilter = mDropFilter;
				// Several nodes can be selected, but a drop passes only the first dragged node to
				// NodeDropped.
				this.Override.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Extended;
				this.AllowDrop = true;
			}

			private static bool IsContainerNode(UltraTreeNode node)
			{
				SpecNodeData data = node.Tag as SpecNodeData;
				return (data != null) && data.IsContainer;
			}

			private void DropFilter_Invalidate(object sender, EventArgs e)
			{
				this.Invalidate();
			}

			private void QueryStateAllowedForNode(object sender,
				UltraTreeDragDropDrawFilter.QueryStateAllowedForNodeEventArgs e)
			{
				// An unselected container accepts above, on and below, with edges a third of its
				// height so the middle third nests; an 18 pixel node gets 6 pixel edges.
				if (IsContainerNode(e.Node) && !e.Node.Selected)
				{
					e.StatesAllowed = DropLinePositionEnum.AboveNode | DropLinePositionEnum.OnNode
						| DropLinePositionEnum.BelowNode;
					mDropFilter.EdgeSensitivity = e.Node.Bounds.Height / 3;
				}
				else
				{
					e.StatesAllowed = DropLinePositionEnum.AboveNode | DropLinePositionEnum.BelowNode;
					// Other nodes split at half their height into above and below only.
					mDropFilter.EdgeSensitivity = e.Node.Bounds.Height / 2;
				}
			}

			protected override void OnSelectionDragStart()
			{
				// The selected-nodes collection is the drag payload, which OnDragDrop reads back
				// by that same type.
				this.DoDragDrop(this.SelectedNodes, DragDropEffects.Move);
			}

			protected override void OnDragOver(DragEventArgs drgevent)
			{
				base.OnDragOver(drgevent);

				Point ClientPoint = this.PointToClient(new Point(drgevent.X, drgevent.Y));
				UltraTreeNode node = this.GetNodeFromPoint(ClientPoint);
				// No drop over empty space, or onto a node under a selected parent, which would
				// place a node inside itself.
				if ((node == null) || UltraTreeUtil.IsAnyParentSelected(node))
				{
					drgevent.Effect = DragDropEffects.None;
					mDropFilter.ClearDropHighlight();
				}
				else if (!IsContainerNode(node)
					&& (ClientPoint.Y > node.Bounds.Top + node.Bounds.Height / 2)
					&& (ClientPoint.Y < node.Bounds.Bottom - node.Bounds.Height / 2))
				{
					// The middle band, where a node would be nested, is only valid
					// for container nodes.
					drgevent.Effect = DragDropEffects.None;
					mDropFilter.ClearDropHighlight();
				}
				else
				{
					mDropFilter.SetDropHighlightNode(node, ClientPoint);
					drgevent.Effect = DragDropEffects.Move;
				}
			}

			protected override void OnDragDrop(DragEventArgs e)
			{
				base.OnDragDrop(e);

				// The drop target and position are read before the highlight is cleared, since
				// clearing resets them.
				UltraTreeNode dropNode = mDropFilter.DropHightLightNode;
				DropLinePositionEnum dropPosition = mDropFilter.DropLinePosition;
				SelectedNodesCollection draggedNodes =
					(SelectedNodesCollection)e.Data.GetData(typeof(SelectedNodesCollection));
				mDropFilter.ClearDropHighlight();

				if ((dropNode != null) && (draggedNodes != null)
					&& (draggedNodes.Count > 0) && (NodeDropped != null))
				{
					NodeDropped(draggedNodes[0], dropNode, dropPosition);
				}
			}

			protected override void OnDragLeave(EventArgs e)
			{
				mDropFilter.ClearDropHighlight();
				base.OnDragLeave(e);
			}

			protected override void OnQueryContinueDrag(QueryContinueDragEventArgs qcdevent)
			{
				base.OnQueryContinueDrag(qcdevent);

				// Escape cancels the drag and removes the drop line.
				if (qcdevent.EscapePressed)
				{
					qcdevent.Action = DragAction.Cancel;
					mDropFilter.ClearDropHighlight();
				}
			}

			/// <summary>
			/// Passes the dragged node, the node under the drop line and where the line was.
			/// </summary>
			public delegate void NodeDroppedHandler(UltraTreeNode draggedNode,
				UltraTreeNode dropNode, DropLinePositionEnum position);
		}

		//*********************************************************************
		/// <summary>
		/// Prompt for a group name (selectable from existing member group names)
		/// and an optional display title.
		/// </summary>
		//*********************************************************************
		private class GroupPromptDialog : BaseDialog
		{
			private System.Windows.Forms.ComboBox	mNameCombo;
			private System.Windows.Forms.TextBox	mTitleTextBox;
			private System.Windows.Forms.Label		mContainerWarningLabel;
			private System.Windows.Forms.ErrorProvider mPromptErrorProvider;
			private string							mEmptyNameError;
			private List<string>					mContainerNames;
			private string							mContainerWarningFormat;

			public GroupPromptDialog(string title, string nameLabelText,
				string titleLabelText, List<string> seedNames, string emptyNameError,
				List<string> containerNames, string containerWarningFormat)
			{
				mEmptyNameError = emptyNameError;
				// A null container list becomes an empty one so the name check can loop without a
				// null test.
				mContainerNames = containerNames ?? new List<string>();
				mContainerWarningFormat = containerWarningFormat;
				this.SuspendLayout();

				mPromptErrorProvider = new ErrorProvider();
				mPromptErrorProvider.ContainerControl = this;

				System.Windows.Forms.Label nameLabel = new System.Windows.Forms.Label();
				nameLabel.AutoSize = true;
				nameLabel.Location = new Point(12, 19);
				nameLabel.Text = nameLabelText;

				mNameCombo = new System.Windows.Forms.ComboBox();
				// DropDown style lets the user pick a suggested name or type a new one.
				mNameCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
				mNameCombo.Location = new Point(160, 16);
				mNameCombo.Size = new Size(240, 21);
				foreach (string seedName in seedNames)
					mNameCombo.Items.Add(seedName);

				System.Windows.Forms.Label titleLabel = new System.Windows.Forms.Label();
				titleLabel.AutoSize = true;
				titleLabel.Location = new Point(12, 47);
				titleLabel.Text = titleLabelText;

				mTitleTextBox = new System.Windows.Forms.TextBox();
				mTitleTextBox.Location = new Point(160, 44);
				mTitleTextBox.Size = new Size(240, 20);

				mContainerWarningLabel = new System.Windows.Forms.Label();
				mContainerWarningLabel.AutoSize = false;
				mContainerWarningLabel.Location = new Point(12, 72);
				mContainerWarningLabel.Size = new Size(392, 32);
				mContainerWarningLabel.Text = string.Empty;
				// The warning under the fields updates as the name is typed.
				mNameCombo.TextChanged += new System.EventHandler(NameCombo_TextChanged);

				mOkButton.Location = new Point(238, 110);
				mOkButton.Size = new Size(80, 24);
				mCancelButton.Location = new Point(324, 110);
				mCancelButton.Size = new Size(80, 24);

				this.Controls.Add(nameLabel);
				this.Controls.Add(mNameCombo);
				this.Controls.Add(titleLabel);
				this.Controls.Add(mTitleTextBox);
				this.Controls.Add(mContainerWarningLabel);

				this.FormBorderStyle = FormBorderStyle.FixedDialog;
				MaximizeBox = false;
				MinimizeBox = false;
				ShowInTaskbar = false;
				StartPosition = FormStartPosition.CenterParent;
				ClientSize = new Size(416, 146);
				this.Text = title;
				this.ResumeLayout(false);
				this.PerformLayout();
			}

			public string GroupName
			{
				// Trimmed, so a name of only spaces counts as empty.
				get { return mNameCombo.Text.Trim(); }
			}

			public string GroupTitle
			{
				get { return mTitleTextBox.Text.Trim(); }
			}

			private void NameCombo_TextChanged(object sender, EventArgs e)
			{
				// With no warning text, as for Add Container, the label stays empty.
				if (string.IsNullOrEmpty(mContainerWarningFormat))
					return;

				string name = GroupName;
				bool match = false;
				foreach (string containerName in mContainerNames)
				{
					// Exact, case-sensitive match against the member container names.
					if (string.Equals(containerName, name, StringComparison.Ordinal))
					{
						match = true;
						break;
					}
				}

				mContainerWarningLabel.Text = match
					? string.Format(mContainerWarningFormat, name)
					: string.Empty;
			}

			protected override bool ValidateData()
			{
				// An empty name keeps the dialog open and flags the combo; a valid name clears the
				// flag.
				if (GroupName.Length == 0)
				{
					mPromptErrorProvider.SetError(mNameCombo, mEmptyNameError);
					return false;
				}

				mPromptErrorProvider.SetError(mNameCombo, string.Empty);
				return true;
			}
		}

		#endregion
	}
}
