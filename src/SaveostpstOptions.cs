/*
 * Exports the folders ticked in a tree from one or more PST or OST files into a chosen folder. The
 * output is a new PST (optionally split by size), one file per item in MSG, VCF, VCS, EML, EMLX or
 * HTML, or one MBOX file per mail folder. The caller fills sourceFileListData, whose entries carry
 * a path, a store name and a folder list tied to tree nodes, and sets SoftwareAs and pd before
 * showing the form. Browse sets destinationFolder, the type combo sets saveAsOption, and Save
 * starts a BackgroundWorker whose DoWork reads those fields, opens each source as a
 * PersonalStorage and writes the output, sending control updates back through Invoke when it runs
 * off the UI thread. For PST output, PstObj and targetFolder are shared by createTblSchema, the
 * two folder-path builders and the save loop, so the store must be open before the path builders
 * run. The Close button doubles as Stop by setting stopSaving, which the worker checks after each
 * message, folder and source file.
 */
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using MimeKitLite;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace TalraLio
{
    /// <summary>
    /// The form holds all state shared between the UI thread and the background save: the chosen
    /// destination and format, the open source and output stores, the current log row and the stop
    /// flag. The public properties are inputs the caller fills before the dialog is shown. Several
    /// of them, such as SourceOSTPath, FolderList and DestinationStoreName, are overwritten by the
    /// worker for each source file it processes.
    /// </summary>
    public class SaveostpstOptions : Form
    {
        /// <summary>
        /// Designer container released in Dispose. InitializeComponent never assigns it, so it
        /// keeps its null initial value and the check in Dispose skips it.
        /// </summary>
        private IContainer components = null;
        private TextBox txtFileDestination;
        private Button btnBrowse;
        private Label lblleft;
        private Label lblSaveAs;
        /// <summary>
        /// Virtual-mode list that shows one savingLogProgress row per processed folder. The columns
        /// bind by AspectName to mailbox_name, folder_path, loaded_message_count and
        /// saved_message_count, so renaming those members breaks the display without a compile
        /// error. Rows are added only through addLogToList and refreshed with RefreshObject as the
        /// count changes.
        /// </summary>
        private Welbelix.FastObjectListView listFileProgress;
        private Welbelix.OLVColumn colMailboxName;
        private Welbelix.OLVColumn colFolderPath;
        private Welbelix.OLVColumn colSavedCount;
        private Button buttonSave;
        private Button buttonClose;
        private StatusStrip statusStrip1;
        private Label lblLogs;
        private ToolStripStatusLabel lblStatus;
        /// <summary>
        /// Progress for the current folder only. The worker sets its Maximum to the folder's item
        /// count plus one and its Value to the running item number. It is reset to zero before each
        /// source file and again at the end of the run.
        /// </summary>
        private ProgressBar progbarSaveAt;
        private Label lblProgress;
        private Welbelix.OLVColumn colLoadedCount;
        private ComboBox cmbSelectType;
        private Label lblVersion;
        private CheckBox chksplitpst;
        private GroupBox groupChksplitpst;
        /// <summary>
        /// Split size in gigabytes, chosen from fixed strings such as "0.5" or "25". The worker
        /// parses the selected text with the invariant culture at the start of each source file.
        /// </summary>
        private ComboBox umfilepstsize;
        private Label lblSplitSize;
        private Label lblSizeUnit;

        /// <summary>
        /// Empty until Browse returns OK with a path. Save refuses to start while it is empty, and
        /// every output path is built under it.
        /// </summary>
        private string destinationFolder = "";
        /// <summary>
        /// Folder inside PstObj that receives messages in the PST export. Only
        /// getOrCreateSubFolderPath assigns it. It has to be reassigned whenever PstObj is replaced
        /// by a new split part, or messages would go to a folder of the disposed store.
        /// </summary>
        private FolderInfo targetFolder;
        /// <summary>
        /// Output store for the PST export. createTblSchema opens or creates it, and closePSTObject
        /// disposes it at each split and at the end of each source file.
        /// </summary>
        private PersonalStorage PstObj;
        /// <summary>
        /// Source store for the file being processed. It is opened in a using block inside DoWork,
        /// so it is only valid during that file's pass.
        /// </summary>
        private PersonalStorage SourcePst;
        private List<ExMailHeaderClass> MailHeaderList = new List<ExMailHeaderClass>();
        private string[] specialCharacters = new string[] { "\\", "/", ":", "*", "?", "\"", "<", ">", "|", "-", "#", "»", "‘", "’" };
        /// <summary>
        /// Current export mode. The worker compares it literally with the strings set in
        /// comboBoxFileType_SelectedIndexChanged, so both places must use the same spelling and
        /// case. The initial value matches the PST option that Load selects.
        /// </summary>
        private string saveAsOption = "Export only selected folder in PST";
        /// <summary>
        /// Split threshold in bytes, computed as gigabytes times 1024 three times. For example, 0.5
        /// gives 536870912 and 2 gives 2147483648.
        /// </summary>
        private float textSizeValue = 0;
        /// <summary>
        /// Copy of the Split PST checkbox, taken at the start of each source file. getPSTPath uses
        /// it to decide whether to add a numeric suffix.
        /// </summary>
        private bool textsplitvalue = false;
        /// <summary>
        /// Suffix of the next split part. getPSTPath increments it after each use and nothing
        /// resets it, so the numbering continues across source files and across runs on the same
        /// form instance.
        /// </summary>
        private int splitFile = 0;
        private string textFileSize = string.Empty;
        private string foldername = string.Empty;
        private string DestinationPstFile = string.Empty;
        private string DisplayName = string.Empty;
        private string SmtpAddress = string.Empty;
        private string menumaxmsg = string.Empty;

        /// <summary>
        /// Set on the UI thread by the Close button while it reads "Stop", and reset on Load. The
        /// worker polls it after each message, after each folder and after each source file.
        /// </summary>
        private bool stopSaving = false;

        List<ExMailBoxDetailsClass> MailBoxes;

        List<ExSetColumnNameWithIndex> SetColumnList;

        List<savingLogProgress> lstLogs;

        /// <summary>
        /// Log row of the folder being saved. Each branch of DoWork replaces it per folder, and
        /// addLogToList and the progress helpers read it.
        /// </summary>
        savingLogProgress svlog = null;

        /// <summary>
        /// Writer for the .mbox file of the current folder in the MBOX export. It is opened per
        /// mail folder and closed once that folder's messages have been appended.
        /// </summary>
        StreamWriter SourceStreamWriter = null;

        /// <summary>
        /// Path of the PST part currently being written. The split check reads its length on disk
        /// before each message.
        /// </summary>
        string convertedmsgPath = "";

        private TreeView treeViewValue;

        public TreeView treeView
        {
            get { return treeViewValue; }
            set { treeViewValue = value; }
        }

        private string softwareAs;

        /// <summary>
        /// Edition text appended to the version label on Load. Any value other than "Pro Pack"
        /// limits every export branch to 30 items per folder.
        /// </summary>
        public string SoftwareAs
        {
            get { return softwareAs; }
            set { softwareAs = value; }
        }

        private string destinationStoreName;

        /// <summary>
        /// Overwritten with each source file's FileName. It names the output PST, becomes the new
        /// store's display name, names the subfolder for per-item exports, and fills the Mailbox
        /// Name column.
        /// </summary>
        public string DestinationStoreName
        {
            get { return destinationStoreName; }
            set { destinationStoreName = value; }
        }

        private string sourceOSTPath;

        /// <summary>
        /// Overwritten with each source file's path. A path that does not exist makes the worker
        /// skip that entry without a log row.
        /// </summary>
        public string SourceOSTPath
        {
            get { return sourceOSTPath; }
            set { sourceOSTPath = value; }
        }

        private List<clsFolderList> folderList;

        /// <summary>
        /// Overwritten with each source file's folder list. Each entry's TreeNode.Checked decides
        /// whether it is exported, and its folderInfo.EntryId locates the folder in the reopened
        /// source.
        /// </summary>
        public List<clsFolderList> FolderList
        {
            get { return folderList; }
            set { folderList = value; }
        }

        private List<sourceFileList> sourceFiles;

        /// <summary>
        /// List of source files to export. It must be set before Save is pressed, because the
        /// worker iterates it directly.
        /// </summary>
        public List<sourceFileList> sourceFileListData
        {
            get { return sourceFiles; }
            set { sourceFiles = value; }
        }

        private Product product;

        /// <summary>
        /// Its pd_title is used as the caption of every message box this form shows.
        /// </summary>
        public Product pd
        {
            get { return product; }
            set { product = value; }
        }

        private List<string> specialCharacterList;

        public List<string> LstSpecialCharaters
        {
            get { return specialCharacterList; }
            set { specialCharacterList = value; }
        }

        private string tempPathValue;

        public string tempPath
        {
            get { return tempPathValue; }
            set { tempPathValue = value; }
        }

        private List<ExMailBoxDetailsClass> allMailBoxDetails;

        public List<ExMailBoxDetailsClass> AllMailBoxDetails
        {
            get { return allMailBoxDetails; }
            set { allMailBoxDetails = value; }
        }

        private List<ExMailBoxFolderTreeClass> allMailboxFolderTreeList;

        public List<ExMailBoxFolderTreeClass> AllMailboxFolderTreeList
        {
            get { return allMailboxFolderTreeList; }
            set { allMailboxFolderTreeList = value; }
        }

        private List<ExMailBoxTableList> allTableList;

        public List<ExMailBoxTableList> AllTableList
        {
            get { return allTableList; }
            set { allTableList = value; }
        }

        private object exVeddbSession;

        public object ExVeddbSession
        {
            get { return exVeddbSession; }
            set { exVeddbSession = value; }
        }

        private Hashtable hashListOfTables;

        public Hashtable HashListOfTables
        {
            get { return hashListOfTables; }
            set { hashListOfTables = value; }
        }

        private TalraLio mailBoxRecovery;

        public TalraLio MailBoxRecovery
        {
            get { return mailBoxRecovery; }
            set { mailBoxRecovery = value; }
        }

        private bool isPublicDatabase;

        public bool ispubdb
        {
            get { return isPublicDatabase; }
            set { isPublicDatabase = value; }
        }

        public SaveostpstOptions()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The item texts of cmbSelectType must stay identical to the strings
        /// tested in comboBoxFileType_SelectedIndexChanged. umfilepstsize offers sizes in gigabytes
        /// as text, which the worker parses with the invariant culture.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SaveostpstOptions));
            this.txtFileDestination = new TextBox();
            this.lblleft = new Label();
            this.lblSaveAs = new Label();
            this.listFileProgress = new Welbelix.FastObjectListView();
            this.colMailboxName = new Welbelix.OLVColumn();
            this.colFolderPath = new Welbelix.OLVColumn();
            this.colLoadedCount = new Welbelix.OLVColumn();
            this.colSavedCount = new Welbelix.OLVColumn();
            this.statusStrip1 = new StatusStrip();
            this.lblStatus = new ToolStripStatusLabel();
            this.buttonClose = new Button();
            this.buttonSave = new Button();
            this.btnBrowse = new Button();
            this.lblLogs = new Label();
            this.progbarSaveAt = new ProgressBar();
            this.lblProgress = new Label();
            this.cmbSelectType = new ComboBox();
            this.lblVersion = new Label();
            this.chksplitpst = new CheckBox();
            this.groupChksplitpst = new GroupBox();
            this.umfilepstsize = new ComboBox();
            this.lblSplitSize = new Label();
            this.lblSizeUnit = new Label();
            ((ISupportInitialize)(this.listFileProgress)).BeginInit();
            this.statusStrip1.SuspendLayout();
            this.groupChksplitpst.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtFileDestination
            // 
            this.txtFileDestination.Enabled = false;
            this.txtFileDestination.Location = new Point(12, 40);
            this.txtFileDestination.Multiline = true;
            this.txtFileDestination.Name = "txtFileDestination";
            this.txtFileDestination.Size = new Size(458, 27);
            this.txtFileDestination.TabIndex = 1;
            // 
            // lblleft
            // 
            this.lblleft.AutoSize = true;
            this.lblleft.BackColor = Color.Transparent;
            this.lblleft.Font = new Font("Verdana", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblleft.Location = new Point(12, 15);
            this.lblleft.Name = "lblleft";
            this.lblleft.Size = new Size(160, 14);
            this.lblleft.TabIndex = 3;
            this.lblleft.Text = "Select Destination Path:";
            // 
            // lblSaveAs
            // 
            this.lblSaveAs.AutoSize = true;
            this.lblSaveAs.BackColor = Color.Transparent;
            this.lblSaveAs.Font = new Font("Verdana", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblSaveAs.Location = new Point(12, 71);
            this.lblSaveAs.Name = "lblSaveAs";
            this.lblSaveAs.Size = new Size(91, 14);
            this.lblSaveAs.TabIndex = 4;
            this.lblSaveAs.Text = "Save As Type";
            this.lblSaveAs.Click += new EventHandler(this.lblSaveAs_Click);
            // 
            // listFileProgress
            // 
            this.listFileProgress.AllColumns.Add(this.colMailboxName);
            this.listFileProgress.AllColumns.Add(this.colFolderPath);
            this.listFileProgress.AllColumns.Add(this.colLoadedCount);
            this.listFileProgress.AllColumns.Add(this.colSavedCount);
            this.listFileProgress.AllowColumnReorder = true;
            this.listFileProgress.AllowDrop = true;
            this.listFileProgress.BorderStyle = BorderStyle.FixedSingle;
            this.listFileProgress.CellEditUseWholeCell = false;
            this.listFileProgress.Columns.AddRange(new ColumnHeader[] {
            this.colMailboxName,
            this.colFolderPath,
            this.colLoadedCount,
            this.colSavedCount});
            this.listFileProgress.Cursor = Cursors.Default;
            this.listFileProgress.FullRowSelect = true;
            this.listFileProgress.GridLines = true;
            this.listFileProgress.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.listFileProgress.HeaderUsesThemes = true;
            this.listFileProgress.HeaderWordWrap = true;
            this.listFileProgress.HideSelection = false;
            this.listFileProgress.IncludeColumnHeadersInCopy = true;
            this.listFileProgress.Location = new Point(12, 176);
            this.listFileProgress.Name = "listFileProgress";
            this.listFileProgress.SelectColumnsOnRightClickBehaviour = Welbelix.ObjectListView.ColumnSelectBehaviour.Submenu;
            this.listFileProgress.ShowGroups = false;
            this.listFileProgress.ShowImagesOnSubItems = true;
            this.listFileProgress.Size = new Size(548, 204);
            this.listFileProgress.TabIndex = 6;
            this.listFileProgress.UseCompatibleStateImageBehavior = false;
            this.listFileProgress.UseExplorerTheme = true;
            this.listFileProgress.UseFiltering = true;
            this.listFileProgress.View = View.Details;
            this.listFileProgress.VirtualMode = true;
            // 
            // colMailboxName
            // 
            this.colMailboxName.AspectName = "mailbox_name";
            this.colMailboxName.Text = "Mailbox Name";
            this.colMailboxName.Width = 123;
            // 
            // colFolderPath
            // 
            this.colFolderPath.AspectName = "folder_path";
            this.colFolderPath.FillsFreeSpace = true;
            this.colFolderPath.Text = "Folder Path";
            this.colFolderPath.Width = 181;
            // 
            // colLoadedCount
            // 
            this.colLoadedCount.AspectName = "loaded_message_count";
            this.colLoadedCount.Text = "Message Count";
            this.colLoadedCount.Width = 150;
            // 
            // colSavedCount
            // 
            this.colSavedCount.AspectName = "saved_message_count";
            this.colSavedCount.Text = "Saved Messages";
            this.colSavedCount.Width = 100;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new ToolStripItem[] {
            this.lblStatus});
            this.statusStrip1.Location = new Point(0, 487);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new Size(570, 22);
            this.statusStrip1.TabIndex = 12;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // lblStatus
            // 
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new Size(72, 17);
            this.lblStatus.Text = "Ready";
            // 
            // buttonClose
            // 
            this.buttonClose.ImageAlign = ContentAlignment.MiddleLeft;
            this.buttonClose.Location = new Point(344, 443);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new Size(85, 37);
            this.buttonClose.TabIndex = 11;
            this.buttonClose.Text = "Close";
            this.buttonClose.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new EventHandler(this.buttonClose_Click);
            // 
            // buttonSave
            // 
            this.buttonSave.Image = global::TalraLio.Properties.Resources.SaveIcon;
            this.buttonSave.ImageAlign = ContentAlignment.MiddleLeft;
            this.buttonSave.Location = new Point(216, 443);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new Size(122, 37);
            this.buttonSave.TabIndex = 10;
            this.buttonSave.Text = "Save";
            this.buttonSave.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new EventHandler(this.buttonSave_Click);
            // 
            // btnBrowse
            // 
            this.btnBrowse.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnBrowse.Location = new Point(476, 40);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new Size(84, 25);
            this.btnBrowse.TabIndex = 2;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            // 
            // lblLogs
            // 
            this.lblLogs.AutoSize = true;
            this.lblLogs.BackColor = Color.Transparent;
            this.lblLogs.Font = new Font("Verdana", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblLogs.Location = new Point(12, 161);
            this.lblLogs.Name = "lblLogs";
            this.lblLogs.Size = new Size(37, 14);
            this.lblLogs.TabIndex = 13;
            this.lblLogs.Text = "Logs";
            // 
            // progbarSaveAt
            // 
            this.progbarSaveAt.Location = new Point(12, 411);
            this.progbarSaveAt.Name = "progbarSaveAt";
            this.progbarSaveAt.Size = new Size(548, 16);
            this.progbarSaveAt.TabIndex = 16;
            // 
            // lblProgress
            // 
            this.lblProgress.AutoSize = true;
            this.lblProgress.BackColor = Color.Transparent;
            this.lblProgress.Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblProgress.Location = new Point(12, 394);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new Size(160, 13);
            this.lblProgress.TabIndex = 19;
            this.lblProgress.Text = "Saving Progress";
            // 
            // cmbSelectType
            // 
            this.cmbSelectType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbSelectType.FormattingEnabled = true;
            this.cmbSelectType.Items.AddRange(new object[] {
            "PST",
            "MBOX",
            "EML",
            "MSG",
            "HTML",
            "VCS",
            "EMLX",
            "VCF"});
            this.cmbSelectType.Location = new Point(12, 91);
            this.cmbSelectType.Name = "cmbSelectType";
            this.cmbSelectType.Size = new Size(548, 21);
            this.cmbSelectType.TabIndex = 22;
            this.cmbSelectType.SelectedIndexChanged += new EventHandler(this.comboBoxFileType_SelectedIndexChanged);
            // 
            // lblVersion
            // 
            this.lblVersion.AutoSize = true;
            this.lblVersion.BackColor = Color.Transparent;
            this.lblVersion.Font = new Font("Segoe UI", 10.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblVersion.ForeColor = Color.Teal;
            this.lblVersion.Location = new Point(12, 455);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new Size(97, 17);
            this.lblVersion.TabIndex = 29;
            this.lblVersion.Text = "[Version :";
            // 
            // chksplitpst
            // 
            this.chksplitpst.AutoSize = true;
            this.chksplitpst.Location = new Point(3, -1);
            this.chksplitpst.Name = "chksplitpst";
            this.chksplitpst.Size = new Size(70, 17);
            this.chksplitpst.TabIndex = 24;
            this.chksplitpst.Text = "Split PST";
            this.chksplitpst.UseVisualStyleBackColor = true;
            this.chksplitpst.CheckedChanged += new EventHandler(this.chksplitpst_CheckedChanged);
            // 
            // groupChksplitpst
            // 
            this.groupChksplitpst.BackColor = Color.Transparent;
            this.groupChksplitpst.Controls.Add(this.umfilepstsize);
            this.groupChksplitpst.Controls.Add(this.lblSplitSize);
            this.groupChksplitpst.Controls.Add(this.chksplitpst);
            this.groupChksplitpst.Controls.Add(this.lblSizeUnit);
            this.groupChksplitpst.Location = new Point(12, 120);
            this.groupChksplitpst.Name = "groupChksplitpst";
            this.groupChksplitpst.Size = new Size(548, 38);
            this.groupChksplitpst.TabIndex = 30;
            this.groupChksplitpst.TabStop = false;
            // 
            // umfilepstsize
            // 
            this.umfilepstsize.DropDownStyle = ComboBoxStyle.DropDownList;
            this.umfilepstsize.FormattingEnabled = true;
            this.umfilepstsize.Items.AddRange(new object[] {
            "0.5",
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10",
            "12",
            "15",
            "20",
            "25"});
            this.umfilepstsize.Location = new Point(220, 11);
            this.umfilepstsize.Name = "umfilepstsize";
            this.umfilepstsize.Size = new Size(60, 21);
            this.umfilepstsize.TabIndex = 28;
            // 
            // lblSplitSize
            // 
            this.lblSplitSize.AutoSize = true;
            this.lblSplitSize.Location = new Point(142, 15);
            this.lblSplitSize.Name = "lblSplitSize";
            this.lblSplitSize.Size = new Size(76, 13);
            this.lblSplitSize.TabIndex = 27;
            this.lblSplitSize.Text = "Split PST Size:";
            // 
            // lblSizeUnit
            // 
            this.lblSizeUnit.AutoSize = true;
            this.lblSizeUnit.Location = new Point(288, 15);
            this.lblSizeUnit.Name = "lblSizeUnit";
            this.lblSizeUnit.Size = new Size(22, 13);
            this.lblSizeUnit.TabIndex = 26;
            this.lblSizeUnit.Text = "GB";
            // 
            // SaveostpstOptions
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = ((Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new Size(570, 509);
            this.Controls.Add(this.groupChksplitpst);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.cmbSelectType);
            this.Controls.Add(this.lblProgress);
            this.Controls.Add(this.progbarSaveAt);
            this.Controls.Add(this.lblLogs);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.listFileProgress);
            this.Controls.Add(this.lblSaveAs);
            this.Controls.Add(this.lblleft);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.txtFileDestination);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SaveostpstOptions";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Save Options";
            this.Load += new EventHandler(this.SaveostpstOptions_Load);
            ((ISupportInitialize)(this.listFileProgress)).EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.groupChksplitpst.ResumeLayout(false);
            this.groupChksplitpst.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Prepares the dialog each time it loads. It clears any earlier stop request, selects PST
        /// as the format and the first split size, and completes the version label.
        /// </summary>
        private void SaveostpstOptions_Load(object sender, EventArgs e)
        {
            stopSaving = false;

            // The split group starts disabled, but setting SelectedIndex just below changes it
            // from -1 to the PST entry. That raises SelectedIndexChanged, whose handler enables
            // the group again because PST is selected.
            groupChksplitpst.Enabled = false;

            // Add Value in Combo Box
            int index = cmbSelectType.FindString("PST");
            // FindString returns the first item starting with "PST", which is index 0 in the
            // designer list. Assigning it fires the handler that sets saveAsOption.
            cmbSelectType.SelectedIndex = index;

            // For example, with SoftwareAs "Pro Pack" the designer text "[Version :" becomes
            // "[Version : Pro Pack]".
            lblVersion.Text = lblVersion.Text + " " + SoftwareAs + "]";
            umfilepstsize.SelectedIndex = 0;
        }

        /// <summary>
        /// The worker sets the button text to "Stop" while saving and back to "Close" at the end,
        /// so one button both stops a run and closes the dialog.
        /// </summary>
        private void buttonClose_Click(object sender, EventArgs e)
        {

            if (buttonClose.Text == "Stop")
            {
                // The form is not closed here. The worker sees the flag at its next check,
                // finishes its cleanup and then closes the form itself through Invoke.
                stopSaving = true;
                return;
            }
            this.Close();
        }

        /// <summary>
        /// Opens or creates the output PST at dbPath as a Unicode store and keeps it in PstObj for
        /// the folder builders and the save loop. A non-empty DBName also becomes the store's
        /// display name and triggers creation of the standard folders.
        /// </summary>
        private void createTblSchema(string dbPath, string DBName)
        {
            if (!File.Exists(dbPath))
            {
                // A new file is created when none exists. When getPSTPath has already chosen a
                // free name this is the usual path.
                PstObj = PersonalStorage.Create(dbPath, FileFormatVersion.Unicode);

            }
            else
            {
                try
                {
                    // Opens an existing file for writing. Any failure to read it is treated as a
                    // damaged file: it is deleted and replaced by an empty store.
                    PstObj = PersonalStorage.FromFile(dbPath, true);
                }
                catch
                {
                    File.Delete(dbPath);
                    PstObj = PersonalStorage.Create(dbPath, FileFormatVersion.Unicode);
                }
            }

            // All seven predefined folders are created inside one try. If one call throws, for
            // example because that folder already exists in a reopened file, the remaining calls
            // are skipped and the error is ignored.
            if (DBName != "")
            {
                PstObj.Store.ChangeDisplayName(DBName);
                try
                {
                    PstObj.CreatePredefinedFolder("Deleted Items", StandardIpmFolder.DeletedItems);
                    PstObj.CreatePredefinedFolder("Calendar", StandardIpmFolder.Appointment);
                    PstObj.CreatePredefinedFolder("Journal", StandardIpmFolder.Journal);
                    PstObj.CreatePredefinedFolder("Inbox", StandardIpmFolder.InBox);
                    PstObj.CreatePredefinedFolder("Sent Items", StandardIpmFolder.SentItems);
                    PstObj.CreatePredefinedFolder("Contacts", StandardIpmFolder.Contacts);
                    PstObj.CreatePredefinedFolder("Drafts", StandardIpmFolder.DraftsFolder);
                }
                catch { }
            }
        }

        /// <summary>
        /// Disposes the output store so its file is flushed and released before a new split part is
        /// created, and after each source file's PST pass. Errors from Dispose are ignored.
        /// </summary>
        private void closePSTObject()
        {
            try
            {
                PstObj.Dispose();
            }
            catch 
            { 
            
            }
        }

        /// <summary>
        /// Counts checked leaf nodes through the whole tree. A node with children contributes only
        /// what its descendants contribute, whatever its own check state. For example, a parent
        /// with two children of which one is checked adds 1. A null collection yields 0.
        /// </summary>
        private int GetCheckedFolderCount(TreeNodeCollection nodes)
        {
            int count = 0;
            if (nodes != null)
            {
                foreach (TreeNode node in nodes)
                {
                    // A node counts only when it has no children and is checked. Unchecked leaves
                    // add nothing.
                    if (node.Nodes.Count == 0 && node.Checked)
                        count++;
                    else if (node.Nodes.Count > 0)
                        count += GetCheckedFolderCount(node.Nodes);
                }
            }

            return count;
        }

        /// <summary>
        /// Walks the backslash-separated path from the root of PstObj, taking each segment in turn.
        /// An existing child with that display name is reused and a missing one is added with a
        /// default folder type. The last folder reached is stored in targetFolder, which makes this
        /// the call that decides where AddMessage writes.
        /// </summary>
        private string getOrCreateSubFolderPath(string subfolderPath)
        {
            try
            {
                // Each segment is looked up under the folder reached so far. A segment that throws
                // is skipped by the inner catch, and the walk continues from the same folder.
                string[] subFolderList = subfolderPath.Split('\\');
                FolderInfo tempFolder = PstObj.RootFolder;
                foreach (string foldername in subFolderList)
                {
                    if (PstObj != null)
                    {
                        try
                        {
                            var subfol = tempFolder.EnumerateFolders();

                            bool isfound = false;

                            // The scan does not stop at the first match. If several children share
                            // the display name, the last one enumerated becomes the current
                            // folder.
                            foreach (var item in subfol)
                            {
                                if (item.DisplayName == foldername)
                                {
                                    isfound = true;
                                    tempFolder = item;
                                }
                            }
                            
                            // Folders created here have no explicit container class. DoWork calls
                            // getOrCreateMailFolderPath first so that missing folders already
                            // exist with a typed class when this walk finds them.
                            if (isfound == false)
                            {
                                tempFolder = tempFolder.AddSubFolder(foldername);
                            }
                        }
                        catch { }
                    }
                }
                // targetFolder is assigned only when the whole walk finishes. If the outer try
                // fails before this point, targetFolder keeps the folder from the previous call.
                targetFolder = tempFolder;
            }
            catch { }
            // Returns the full path of the folder that targetFolder now points to. The save loop
            // ignores the returned value and uses the field.
            return targetFolder.RetrieveFullPath();
        }

        /// <summary>
        /// Recreates the source folder chain in PstObj, giving each missing folder a container
        /// class so the destination folder keeps the source folder's item type. It leaves
        /// targetFolder untouched, which is why DoWork follows it with getOrCreateSubFolderPath.
        /// </summary>
        private string getOrCreateMailFolderPath(string subfolderPath,string msgcontainerclass)
        {
            string[] subFolderList = subfolderPath.Split('\\');

            // The class is reduced to one of five canonical values by case-insensitive substring
            // tests. For example, "IPF.Note.Custom" becomes "IPF.Note" and "IPM.Contact" becomes
            // "IPF.Contact". A class matching none of the tests is kept unchanged.
            if (msgcontainerclass == "IPF.Note" || msgcontainerclass.ToLower().Contains("ipf.note") || msgcontainerclass.ToLower().Contains("ipm.note"))
            {
                msgcontainerclass = "IPF.Note";
            }
            else if (msgcontainerclass == "IPF.Contact" || msgcontainerclass == "ipf.contact" || msgcontainerclass.ToLower().Contains("ipf.contact") || msgcontainerclass.ToLower().Contains("ipm.contact"))
            {
                msgcontainerclass = "IPF.Contact";

            }
            else if (msgcontainerclass == "IPF.Task" || msgcontainerclass == "ipf.task" || msgcontainerclass.ToLower().Contains("ipf.task"))
            {
                msgcontainerclass = "IPF.Task";

            }
            else if (msgcontainerclass == "IPF.Appointment" || msgcontainerclass == "IPF.Appointment" || msgcontainerclass.ToLower().Contains("ipm.appointment"))
            {
                msgcontainerclass = "IPF.Appointment";

            }
            else if (msgcontainerclass == "IPF.Journal" || msgcontainerclass == "ipf.journal" || msgcontainerclass.ToLower().Contains("ipf.journal"))
            {
                msgcontainerclass = "IPF.Journal";

            } 


            // The walk starts at the root, using the same segment-by-segment lookup as
            // getOrCreateSubFolderPath, so both calls resolve the same chain of folders.
            FolderInfo tempFolder = PstObj.RootFolder;

            foreach (string foldername in subFolderList)
            {
        
                    if (PstObj != null)
                    {
                        try
                        {
                           var subfol= tempFolder.EnumerateFolders();
                            bool isfound = false;

                            // As in the other walk, the last child with a matching display name
                            // wins, and existing folders keep whatever class they already have.
                            foreach (var item in subfol)
                            {
                                if (item.DisplayName == foldername)
                                {
                                    isfound = true;
                                    tempFolder = item;

                                }
                            }

                            // Only missing segments get a class. msgcontainerclass is one variable
                            // shared by every segment, so a class chosen for one segment also
                            // applies to all later missing segments on the path. For example,
                            // under a new "Sent Items" the subfolders are created as IPF.Note, and
                            // with a source class of IPF.Appointment a missing parent is created
                            // as IPF.Appointment too.
                            if (isfound == false)
                            {
                                // "Sent Items" always gets IPF.Note. The name-based table below is
                                // used only when the source folder reported an empty class, and
                                // any unknown name falls back to IPF.Note.
                                if (foldername == "Sent Items")
                                {
                                    msgcontainerclass = "IPF.Note";
                                }
                                else if (msgcontainerclass == "")
                                {
                                    if (foldername == "Inbox")
                                    {
                                        msgcontainerclass = "IPF.Note";
                                    }
                                    else if (foldername == "Calendar")
                                    {
                                        msgcontainerclass = "IPF.Appointment";
                                    }
                                    else if (foldername == "Deleted Items")
                                    {
                                        msgcontainerclass = "IPF.Note";
                                    }
                                    else if (foldername == "Journal")
                                    {
                                        msgcontainerclass = "IPF.Journal";
                                    }
                                    else if (foldername == "Tasks")
                                    {
                                        msgcontainerclass = "IPF.Task";
                                    }
                                    else if (foldername == "Contacts")
                                    {
                                        msgcontainerclass = "IPF.Contact";
                                    }
                                    else
                                    {
                                        msgcontainerclass = "IPF.Note";
                                    }
                                }

                                // Add Sub Folders

                                tempFolder = tempFolder.AddSubFolder(foldername, msgcontainerclass);
                            }
                        }
                        catch 
                        { 
                        
                        
                        }
                    }
                
            }

            // The return value is the root folder's path, not the leaf's. Callers depend only on
            // the folders this method creates.
            return PstObj.RootFolder.RetrieveFullPath();
        }

        /// <summary>
        /// To create an Eml file 
        /// </summary>
        /// <param name="destFileName"></param>
        /// <param name="receivedon"></param>
        /// <param name="msgbody"></param>
        /// <param name="type"></param>
        /// <param name="attachmentFiles"></param>
        /// <param name="From"></param>
        /// <param name="ToAddress"></param>
        /// <param name="ccAddress"></param>
        /// <param name="bccAddress"></param>
        /// <param name="senton"></param>
        /// <param name="subject"></param>
        /// <returns></returns>
        private string createEmlFile(string destFileName, string receivedon, string msgbody, string type, string attachmentFiles,
            string From, string ToAddress, string ccAddress, string bccAddress, string senton, string subject)
        {
            // Builds a MIME message with MimeKitLite from plain strings and writes it to
            // destFileName, which is returned whether or not the write succeeded. Every address
            // field uses the same format: entries are separated by ";" and each entry is either a
            // bare value or two comma-separated parts, where "SMTP:" is removed from the second
            // part. Each field is parsed in its own try, so one malformed field leaves the others
            // intact.
            string attachFileName = "";
            try
            {
                MimeKitLite.Mime mime = new MimeKitLite.Mime();
                MimeKitLite.MimeEntity mEntity = mime.MainEntity;

                mEntity.To = new AddressList();

                ////To
                ToAddress.Trim();
                if (ToAddress != "")
                {
                    try
                    {
                        string[] toArry = Regex.Split(ToAddress, @";");

                        foreach (string toval in toArry)
                        {
                            if (toval != "")
                            {
                                string[] toMailDetail = Regex.Split(toval, @",");
                                int totalToCount = 0;
                                string toAdd = "";
                                string toName = "";


                                totalToCount = toMailDetail.Length;
                                if (totalToCount == 1)
                                {
                                    mEntity.To.Add(new MimeKitLite.MailboxAddress(toval));
                                }
                                else if (totalToCount > 1)
                                {
                                    toAdd = toMailDetail[0];
                                    toName = toMailDetail[1];
                                    toName = toName.Replace("SMTP:", "");

                                    if (toAdd == toName)
                                    {
                                        mEntity.To.Add(new MimeKitLite.MailboxAddress(toAdd));
                                    }
                                    else
                                    {
                                        mEntity.To.Add(new MimeKitLite.MailboxAddress(toAdd, toName));
                                    }


                                }
                            }
                        }
                    }
                    catch { }

                }

                ////From
                if (From != "")
                {
                    try
                    {
                        mEntity.From = new AddressList();
                        From.Trim();
                        string[] fromArry = Regex.Split(From, @";");

                        foreach (string frmval in fromArry)
                        {
                            if (frmval != "")
                            {
                                string[] frmMailDetail = Regex.Split(frmval, @",");
                                int totalFrmCount = 0;
                                string fromAdd = "";
                                string fromName = "";


                                totalFrmCount = frmMailDetail.Length;
                                if (totalFrmCount == 1)
                                {
                                    mEntity.From.Add(new MimeKitLite.MailboxAddress(frmval));
                                }
                                else
                                {
                                    fromAdd = "";
                                    fromName = "";
                                    if (totalFrmCount > 1)
                                    {
                                        fromAdd = frmMailDetail[0];
                                        fromName = frmMailDetail[1];
                                        fromName = fromName.Replace("SMTP:", "");
                                    }

                                    if (fromAdd == fromName)
                                    {
                                        mEntity.From.Add(new MimeKitLite.MailboxAddress(fromAdd));
                                    }
                                    else
                                    {
                                        mEntity.From.Add(new MimeKitLite.MailboxAddress(fromAdd, fromName));
                                    }


                                }
                            }
                        }
                    }
                    catch { }

                }

                ////CC
                if (ccAddress != "")
                {
                    try
                    {
                        mEntity.Cc = new AddressList();
                        ccAddress.Trim();
                        string[] ccArry = Regex.Split(ccAddress, @";");

                        foreach (string ccval in ccArry)
                        {
                            if (ccval != "")
                            {
                                string[] ccMailDetail = Regex.Split(ccval, @",");
                                int totalccCount = 0;
                                string ccAdd = "";
                                string ccName = "";


                                totalccCount = ccMailDetail.Length;
                                if (totalccCount == 1)
                                {
                                    mEntity.Cc.Add(new MimeKitLite.MailboxAddress(ccval));
                                }
                                else
                                {
                                    ccAdd = "";
                                    ccName = "";
                                    if (totalccCount > 1)
                                    {
                                        ccAdd = ccMailDetail[0];
                                        ccName = ccMailDetail[1];
                                        ccName = ccName.Replace("SMTP:", "");
                                    }

                                    if (ccAdd == ccName)
                                    {
                                        mEntity.Cc.Add(new MimeKitLite.MailboxAddress(ccAdd));
                                    }
                                    else
                                    {
                                        mEntity.Cc.Add(new MimeKitLite.MailboxAddress(ccAdd, ccName));
                                    }


                                }
                            }
                        }
                    }
                    catch { }

                }

                ////BCC
                if (bccAddress != "")
                {
                    try
                    {
                        mEntity.Bcc = new AddressList();
                        bccAddress.Trim();
                        string[] bccArry = Regex.Split(bccAddress, @";");

                        foreach (string bccval in bccArry)
                        {
                            if (bccval != "")
                            {
                                string[] bccMailDetail = Regex.Split(bccval, @",");
                                int totalBccCount = 0;
                                string bccAdd = "";
                                string bccName = "";


                                totalBccCount = bccMailDetail.Length;
                                if (totalBccCount == 1)
                                {
                                    mEntity.Bcc.Add(new MimeKitLite.MailboxAddress(bccval));
                                }
                                else
                                {
                                    bccAdd = "";
                                    bccName = "";
                                    if (totalBccCount > 1)
                                    {
                                        bccAdd = bccMailDetail[0];
                                        bccName = bccMailDetail[1];
                                        bccName = bccName.Replace("SMTP:", "");
                                    }

                                    if (bccAdd == bccName)
                                    {
                                        mEntity.Bcc.Add(new MimeKitLite.MailboxAddress(bccAdd));
                                    }
                                    else
                                    {
                                        mEntity.Bcc.Add(new MimeKitLite.MailboxAddress(bccAdd, bccName));
                                    }
                                }
                            }
                        }
                    }
                    catch { }

                }

                // Date
                if (senton != null && senton!="")
                {
                    // DateTime.Parse uses the current culture. A value it cannot read leaves the
                    // Date header unset instead of failing the message.
                    try
                    {
                        mEntity.Date = DateTime.Parse(senton);
                    }
                    catch { }
                }

                //subject
                if (subject != null)
                {
                    mEntity.Subject = subject;
                }

                ////Adding Attachments
                try
                {
                    // The main entity is multipart/mixed, and children are added in order:
                    // attachments first, then the body part. That puts the body last in the MIME
                    // tree.
                    mEntity.ContentType = MediaType_enum.Multipart_mixed;


                    if (attachmentFiles != "")
                    {
                        // Attachment paths are separated by "|". Each one is read from disk with
                        // DataFromFile and sent as base64 application/octet-stream under its file
                        // name. Because all attachments share one try, a missing file stops the
                        // remaining attachments but not the body.
                        string[] allAttachments = Regex.Split(attachmentFiles, @"\|");
                        foreach (string eachFile in allAttachments)
                        {
                            if (eachFile != "")
                            {
                                attachFileName = Path.GetFileName(eachFile);
                                MimeKitLite.MimeEntity mepdf = mEntity.ChildEntities.Add();
                                mepdf.ContentType = MimeKitLite.MediaType_enum.Application_octet_stream;
                                mepdf.ContentDisposition = ContentDisposition_enum.Attachment;
                                mepdf.ContentTransferEncoding = MimeKitLite.ContentTransferEncoding_enum.Base64;
                                mepdf.ContentDisposition_FileName = attachFileName;
                                mepdf.DataFromFile(eachFile);
                            }

                        }
                    }
                }
                catch 
                { 
                
                }

                ////Body
                try
                {
                    // The body part is added even when type is neither "Mime" nor "Html". In that
                    // case it stays an empty child part.
                    MimeEntity msgEntity = mEntity.ChildEntities.Add();
                    if (type == "Mime")
                    {

                        msgEntity.ContentType = MimeKitLite.MediaType_enum.Text_plain;
                        msgEntity.ContentTransferEncoding = MimeKitLite.ContentTransferEncoding_enum.QuotedPrintable;
                        msgEntity.ContentDisposition = MimeKitLite.ContentDisposition_enum.Inline;
                        msgEntity.DataText = msgbody;

                    }
                    else if (type == "Html")
                    {
                        msgEntity.ContentType = MimeKitLite.MediaType_enum.Text_html;
                        msgEntity.ContentTransferEncoding = MimeKitLite.ContentTransferEncoding_enum.QuotedPrintable;
                        msgEntity.ContentDisposition = MimeKitLite.ContentDisposition_enum.Inline;
                        msgEntity.DataText = msgbody;
                    }
                }
                catch
                {
                }

                // The file is written last, so the parts built so far are saved even if some
                // earlier steps failed. A failure here leaves no file, but the path is still
                // returned.
                mime.ToFile(destFileName);
            }
            catch 
            { 
            
            
            
            }
            return destFileName;
        }

        private string delspaceEmailID(string emailval)
        {
            emailval = emailval.Replace("<", "");
            emailval = emailval.Replace(">", "");
            return emailval;
        }

        /// <summary>
        /// Copies sender, Cc, Bcc, To and subject from every MIME entity of the parsed message onto
        /// msgItem. Entities are visited in order: the last entity with a From sets the sender and
        /// the last entity with a subject sets Subject, while recipients from all entities
        /// accumulate. The delivery and submit times come from the main entity only.
        /// </summary>
        private void addCommonProperty(Mime EmlFileParser, MapiMessage msgItem)
        {
            MimeKitLite.MimeEntity[] mimeEntityCol = EmlFileParser.MimeEntities;
            if (mimeEntityCol != null)
            {
                int mimeCount = mimeEntityCol.Count();
                // Each header kind has its own try, and each address has a nested try. A failing
                // address is skipped without losing the rest of the list.
                for (int i = 0; i < mimeCount; i++)
                {
                    if (mimeEntityCol[i].From != null)
                    {
                        try
                        {
                            MimeKitLite.AddressList fromCol = mimeEntityCol[i].From;

                            for (int p = 0; p < fromCol.Count; p++)
                            {
                                if (fromCol[p] != null)
                                {
                                    try
                                    {
                                        // The cast throws for any address entry that is not a
                                        // MailboxAddress, so such entries are dropped by the
                                        // surrounding catch.
                                        MimeKitLite.MailboxAddress fromEmailId = (MimeKitLite.MailboxAddress)fromCol[p];

                                        if (fromEmailId != null)
                                        {
                                            msgItem.SenderName = delspaceEmailID(fromEmailId.DisplayName);
                                            msgItem.SenderEmailAddress = delspaceEmailID(fromEmailId.EmailAddress);
                                            msgItem.SenderSmtpAddress = delspaceEmailID(fromEmailId.EmailAddress);
                                            msgItem.SentRepresentingName = delspaceEmailID(fromEmailId.DisplayName);
                                            msgItem.SentRepresentingEmailAddress = delspaceEmailID(fromEmailId.EmailAddress);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {

                        }
                    }

                    if (mimeEntityCol[i].Cc != null)
                    {
                        try
                        {
                            MimeKitLite.AddressList ccCol = mimeEntityCol[i].Cc;

                            for (int p = 0; p < ccCol.Count; p++)
                            {
                                if (ccCol[p] != null)
                                {
                                    try
                                    {
                                        MimeKitLite.MailboxAddress cc = (MimeKitLite.MailboxAddress)ccCol[p];

                                        if (cc != null)
                                        {
                                            // Cc and Bcc addresses and names, and To names, pass
                                            // through delspaceEmailID before being added. The To
                                            // address itself is added as the parser returned it.
                                            msgItem.Recipients.Add(delspaceEmailID(cc.EmailAddress), delspaceEmailID(cc.DisplayName), MapiRecipientType.MAPI_CC);

                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    
                    }

                    if (mimeEntityCol[i].Bcc != null)
                    {
                        try
                        {
                            MimeKitLite.AddressList bccCol = mimeEntityCol[i].Bcc;

                            for (int p = 0; p < bccCol.Count; p++)
                            {
                                if (bccCol[p] != null)
                                {
                                    try
                                    {
                                        MimeKitLite.MailboxAddress bcc = (MimeKitLite.MailboxAddress)bccCol[p];

                                        if (bcc != null)
                                        {
                                            msgItem.Recipients.Add(delspaceEmailID(bcc.EmailAddress), delspaceEmailID(bcc.DisplayName), MapiRecipientType.MAPI_BCC);

                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {

                        }
                    }

                    if (mimeEntityCol[i].To != null)
                    {
                        try
                        {
                            MimeKitLite.AddressList toCol = mimeEntityCol[i].To;

                            for (int p = 0; p < toCol.Count; p++)
                            {
                                if (toCol[p] != null)
                                {
                                    try
                                    {
                                        MimeKitLite.MailboxAddress to = (MimeKitLite.MailboxAddress)toCol[p];

                                        if (to != null)
                                        {
                                            msgItem.Recipients.Add(to.EmailAddress, delspaceEmailID(to.DisplayName), MapiRecipientType.MAPI_TO);

                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {

                        }
                    }

                    if (mimeEntityCol[i].Subject != null)
                    {
                        msgItem.Subject = mimeEntityCol[i].Subject;
                    }
                }


                // The same main-entity Date fills both fields. This runs only when the entity
                // array is not null.
                msgItem.DeliveryTime = EmlFileParser.MainEntity.Date;
                msgItem.ClientSubmitTime = EmlFileParser.MainEntity.Date;
            }
        }

        /// <summary>
        /// StreamReader decodes the bytes as UTF-8 unless a byte order mark names another encoding.
        /// The result is used as body text by the two MIME converters.
        /// </summary>
        private static string GetStringFromByteArray_StreamReader(byte[] buffer)
        {

            using (MemoryStream stream = new MemoryStream(buffer))
            using (StreamReader reader = new StreamReader(stream))
                return reader.ReadToEnd();
        }

        /// <summary>
        /// Parses MIME text, turns it into a MapiMessage marked as read, and appends it to
        /// targetFolder in the output PST. Nothing happens while targetFolder is null, so
        /// getOrCreateSubFolderPath must have run first. The message is added even when the parser
        /// produced no entities, in which case it is empty.
        /// </summary>
        private void ConvertandCreateOST(string xmlMimeString)
        {
            if (targetFolder != null)
            {
                // A parse failure here is not caught inside this method and propagates to the
                // caller.
                MimeKitLite.Mime EmlFileParser = MimeKitLite.Mime.Parse(xmlMimeString);
                MimeKitLite.MimeEntity[] mimeEntityCol = EmlFileParser.MimeEntities;
                Aspose.Email.Mapi.MapiMessage msgItem = new Aspose.Email.Mapi.MapiMessage();

                if (mimeEntityCol != null)
                {
                    try
                    {
                        addCommonProperty(EmlFileParser, msgItem);
                        // The read flag is set in the same try as the header copy, so a header
                        // failure also skips the flag.
                        msgItem.SetMessageFlags(MapiMessageFlags.MSGFLAG_READ);
                    }
                    catch { }

                    //Adding Body Data
                    int attachFile = EmlFileParser.Attachments.Length;
                    for (int j = 0; j < attachFile; j++)
                    {
                        // Only parts with a file name become attachments. The decoded Data is
                        // tried first, and DataEncoded is the fallback when adding it throws.
                        if (EmlFileParser.Attachments[j].ContentDisposition_FileName != null)
                        {
                            try
                            {
                                msgItem.Attachments.Add(EmlFileParser.Attachments[j].ContentDisposition_FileName, EmlFileParser.Attachments[j].Data);
                            }
                            catch
                            {
                                try
                                {
                                    msgItem.Attachments.Add(EmlFileParser.Attachments[j].ContentDisposition_FileName, EmlFileParser.Attachments[j].DataEncoded);
                                }
                                catch { }
                            }
                        }
                    }
                    try
                    {
                        // Body priority: an HTML body, then a text body, then the raw data of the
                        // MIME entities.
                        if (EmlFileParser.BodyHtml != null)
                        {
                            msgItem.SetBodyContent(EmlFileParser.BodyHtml, BodyContentType.Html);
                        }
                        else if (EmlFileParser.BodyText != null)
                        {
                            // Text that contains "<html" is stored with the Rtf content type. Any
                            // other text is stored as plain text.
                            if (EmlFileParser.BodyText.Contains("<html"))
                            {
                                msgItem.SetBodyContent(EmlFileParser.BodyText, Aspose.Email.Mapi.BodyContentType.Rtf);
                            }
                            else
                            {
                                msgItem.SetBodyContent(EmlFileParser.BodyText, Aspose.Email.Mapi.BodyContentType.PlainText);
                            }

                        }
                        else
                        {
                            int mimeCount = EmlFileParser.MimeEntities.Length;
                            if (mimeCount > 0)
                            {
                                // Every entity with data overwrites the body, so the last such
                                // entity in the array is the one kept.
                                for (int i = 0; i < mimeCount; i++)
                                {
                                    MimeEntity mimeInfo = EmlFileParser.MimeEntities[i];
                                    if (mimeInfo.Data != null)
                                    {
                                        byte[] arryByte = mimeInfo.Data;
                                        msgItem.SetBodyContent(GetStringFromByteArray_StreamReader(arryByte), BodyContentType.Rtf);
                                    }
                                }
                            }
                        }
                    }
                    catch { }
                }

                // AddMessage writes into whichever store currently owns targetFolder, which after
                // a split is the newest part.
                targetFolder.AddMessage(msgItem);
            }
        }

        /// <summary>
        /// Same conversion as ConvertandCreateOST, but the MapiMessage is saved to filePath instead
        /// of being added to a store. Any failure, including a parse error, is swallowed, so the
        /// caller cannot tell whether a file was written.
        /// </summary>
        private void ConvertEmailFromVariable(string data, string filePath, string viewtype)
        {
            try
            {
                MimeKitLite.Mime EmlFileParser = MimeKitLite.Mime.Parse(data);
                MimeKitLite.MimeEntity[] mimeEntityCol = EmlFileParser.MimeEntities;
                Aspose.Email.Mapi.MapiMessage msgItem = new Aspose.Email.Mapi.MapiMessage();
                if (mimeEntityCol != null)
                {
                    try
                    {
                        addCommonProperty(EmlFileParser, msgItem);
                        msgItem.SetMessageFlags(MapiMessageFlags.MSGFLAG_READ);
                    }
                    catch { }

                    //Adding Body Data
                    int attachFile = EmlFileParser.Attachments.Length;
                    for (int j = 0; j < attachFile; j++)
                    {
                        if (EmlFileParser.Attachments[j].ContentDisposition_FileName != null)
                        {
                            try
                            {
                                msgItem.Attachments.Add(EmlFileParser.Attachments[j].ContentDisposition_FileName, EmlFileParser.Attachments[j].Data);
                            }
                            catch
                            {
                                try
                                {
                                    msgItem.Attachments.Add(EmlFileParser.Attachments[j].ContentDisposition_FileName, EmlFileParser.Attachments[j].DataEncoded);
                                }
                                catch { }
                            }
                        }
                    }
                    try
                    {
                        if (EmlFileParser.BodyHtml != null)
                        {
                            msgItem.SetBodyContent(EmlFileParser.BodyHtml, Aspose.Email.Mapi.BodyContentType.Html);
                        }
                        else if (EmlFileParser.BodyText != null)
                        {
                            if (EmlFileParser.BodyText.Contains("<html"))
                            {
                                msgItem.SetBodyContent(EmlFileParser.BodyText, Aspose.Email.Mapi.BodyContentType.Rtf);
                            }
                            else
                            {
                                msgItem.SetBodyContent(EmlFileParser.BodyText, Aspose.Email.Mapi.BodyContentType.PlainText);
                            }

                        }
                        else
                        {
                            int mimeCount = EmlFileParser.MimeEntities.Length;
                            if (mimeCount > 0)
                            {
                                for (int i = 0; i < mimeCount; i++)
                                {
                                    MimeEntity mimeInfo = EmlFileParser.MimeEntities[i];
                                    if (mimeInfo.Data != null)
                                    {
                                        byte[] arryByte = mimeInfo.Data;
                                        msgItem.SetBodyContent(GetStringFromByteArray_StreamReader(arryByte), BodyContentType.Rtf);
                                    }
                                }
                            }
                        }
                    }
                    catch { }
                }

                // Only the EMLX mode passes explicit save options. The MSG mode and every other
                // value call the plain Save(filePath) overload.
                if (viewtype == "Export folder in MSG")
                {
                    msgItem.Save(filePath);
                }
                else if (viewtype == "Export folder in EMLX")
                {
                    msgItem.Save(filePath, Aspose.Email.SaveOptions.CreateSaveOptions(Aspose.Email.MailMessageSaveType.EmlxFormat));
                }
                else 
                {
                    msgItem.Save(filePath);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Creates every missing directory along a backslash-separated path, one prefix at a time.
        /// For example, "D:\Out\A" checks "D:\", then "D:\Out\", then "D:\Out\A\".
        /// </summary>
        private void createDirectoryPath(string path)
        {
            string[] folderNames = path.Split('\\');
            string currentPath = "";
            for (int i = 0; i < folderNames.Length; i++)
            {
                // The trailing backslash makes the first prefix a drive root such as "D:\", which
                // already exists and is skipped.
                currentPath = currentPath + folderNames[i] + @"\";
                if (!Directory.Exists(currentPath))
                {
                    Directory.CreateDirectory(currentPath);
                }
            }
        }

        /// <summary>
        /// Picks the file for the next output PST under SelectedFolderPath. In split mode each call
        /// consumes one number: with store "Mail" and splitFile 0 it returns "...\Mail_0.pst" and
        /// leaves splitFile at 1, so the next part is "Mail_1.pst".
        /// </summary>
        public string getPSTPath(string SelectedFolderPath)
        {
            string pstPath = "";
            if (textsplitvalue)
            {
                pstPath = SelectedFolderPath + @"\" + DestinationStoreName + "_" + splitFile.ToString() + ".pst";
                splitFile++;
            }
            else
            {
                pstPath = SelectedFolderPath + @"\" + DestinationStoreName + ".pst";
            }

            // When the chosen name is taken, the current time is appended instead, with "/", "\",
            // ":" and spaces removed from its text. This name has no split number, and the
            // timestamp format depends on the current culture.
            if (File.Exists(pstPath))
            {
                string timestamp = DateTime.Now.ToString();
                timestamp = timestamp.Replace("/", "");
                timestamp = timestamp.Replace(@"\", "");
                timestamp = timestamp.Replace(":", "");
                timestamp = timestamp.Replace(" ", "");
                pstPath = SelectedFolderPath + @"\" + DestinationStoreName + timestamp + ".pst";
            }
            return pstPath;
        }

        /// <summary>
        /// Lets the user pick the output directory. Only an OK result with a non-empty path
        /// replaces destinationFolder, so cancelling keeps the earlier choice.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            DialogResult res;
            FolderBrowserDialog selectfolder = new FolderBrowserDialog();
            res = selectfolder.ShowDialog();

            // The text box is disabled, so this dialog is the only way destinationFolder and its
            // display change.
            if (res == DialogResult.OK)
            {
                destinationFolder = selectfolder.SelectedPath;

                if (destinationFolder != "")
                {
                    txtFileDestination.Text = destinationFolder;
                }
            }    
        }

        /// <summary>
        /// Returns two lower-case hex digits per byte, for example {0x0A, 0xFF} gives "0aff". A
        /// null array gives null and an empty array gives an empty string.
        /// </summary>
        internal static string ConvertByteToHEXString(byte[] MsgProp)
        {
            if (MsgProp == null)
                return null;

            StringBuilder sb = new StringBuilder(MsgProp.Length * 2);
            for (int i = 0; i < MsgProp.Length; i++)
            {
                byte b = MsgProp[i];
                sb.AppendFormat("{0:x2}", b);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Reads the first eight bytes as a 64-bit integer in the machine's byte order and labels
        /// it. On a little-endian machine, the bytes 01 00 00 00 00 00 00 00 give "Int64 Value :
        /// 1". Fewer than eight bytes make BitConverter throw, and the catch returns an empty
        /// string.
        /// </summary>
        internal static string ConvertByteToInt64String(byte[] MsgProp)
        {
            if (MsgProp == null)
                return null;

            try
            {
                return "Int64 Value : " + System.BitConverter.ToInt64(MsgProp, 0).ToString();
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Decodes the bytes as UTF-16 little-endian. A null array gives null.
        /// </summary>
        internal static string ConvertByteToUnicodeString(byte[] MsgProp)
        {
            if (MsgProp == null)
                return null;

            return System.Text.Encoding.Unicode.GetString(MsgProp);
        }

        /// <summary>
        /// Decodes the bytes as UTF-8. A null array gives null, and any decoding exception gives an
        /// empty string.
        /// </summary>
        internal static string ConvertByteToUTF8String(byte[] MsgProp)
        {
            try
            {
                if (MsgProp == null)
                    return null;

                return System.Text.Encoding.UTF8.GetString(MsgProp);

            }
            catch
            {
                return "";
            }
        }
        
        /// <summary>
        /// Reports whether item contains any of strs, testing them in array order. On a hit,
        /// matchedValue receives the first string found. For example, "a:b?" with a list containing
        /// ":" before "?" yields ":". matchedValue is left untouched when nothing matches.
        /// </summary>
        private static bool containsAny(string item, string[] strs, ref string matchedValue)
        {
            for (int i = 0; i < strs.Length; i++)
            {
                string c = strs[i];
                if (item.Contains(c))
                {
                    matchedValue = c;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Starts a save run on a background thread after checking that a destination has been
        /// chosen. Everything else, including disabling the Save button, happens inside the worker.
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            if (destinationFolder == "")
            {
                MessageBox.Show("Please select the destination path.", pd.pd_title);
                return;
            }

            // The text check lets the handler act only while the button reads "Save".
            if (buttonSave.Text == "Save")
            {
                // The notice only informs the user. The 30-item cap is enforced separately in each
                // export loop by the same SoftwareAs comparison.
                if (SoftwareAs != "Pro Pack")
                {
                    MessageBox.Show("This edition saves only the first 30 items of each folder.", pd.pd_title);
                }

                // A new worker is created for each run and has no completion handler, so
                // BackgroundWorker1_DoWork resets the controls and reports the result itself.
                BackgroundWorker worker = new BackgroundWorker();
                worker.DoWork += new DoWorkEventHandler(BackgroundWorker1_DoWork);
                worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Adds the current folder's row to the list and scrolls to it. It touches controls, so the
        /// worker calls it only inside Invoke. Nothing is added while svlog is null.
        /// </summary>
        private void addLogToList()
        {
            if (svlog != null)
            {
                listFileProgress.AddObject(svlog);
                listFileProgress.RefreshObject(svlog);
                // The new row is the last one, at index count minus one.
                listFileProgress.EnsureVisible(listFileProgress.GetItemCount() - 1);
            }
        }

        /// <summary>
        /// Shows the running item number, total and subject in the status bar, for example "Saving
        /// Message : 3 of 10. Wait ! Progress is Hello...". It then repaints the log row so the
        /// saved count updates. A message without a subject leaves the status text unchanged.
        /// </summary>
        private void showSavedMessage(MapiMessage message, int i, int counter1)
        {
            if (message.Subject != null)
            {
                lblStatus.Text = "Saving Message : " + i + " of " + counter1 + ". Wait ! Progress is " + message.Subject.ToString() + "...";
            }
            if (svlog != null)
            {
                listFileProgress.RefreshObject(svlog);
            }
        }

        /// <summary>
        /// Marshals a progress update onto the UI thread through lblleft, since any control created
        /// on that thread can invoke. The progress bar value is set only on the invoked path.
        /// Because Maximum is the item count plus one and i never exceeds the count, the assignment
        /// stays in range.
        /// </summary>
        private void updateSavingProgress(MapiMessage message, int i, int counter1)
        {
            if (lblleft.InvokeRequired)
            {
                lblleft.Invoke(new MethodInvoker(delegate
                {
                    progbarSaveAt.Value = i;
                    showSavedMessage(message, i, counter1);
                }));
            }
            else
            {
                showSavedMessage(message, i, counter1);
            }
        }

        /// <summary>
        /// This is a case-insensitive substring test on the message or container class. Task,
        /// contact, activity and appointment classes are treated as non-mail, and everything else,
        /// including an empty class, counts as mail. A container class (IPF.*) is read as the
        /// class of its items (IPM.*).
        /// </summary>
        private static bool isMailClass(string messageClass)
        {
            // "IPF." is rewritten to "IPM." so folder classes and item classes are tested the same
            // way. For example, "IPF.Appointment" becomes "ipm.appointment" and tests false, while
            // "IPM.Note" tests true. A null class throws, and the callers' try blocks skip that
            // item or folder.
            messageClass = messageClass.ToLower().Replace("ipf.", "ipm.");
            return !messageClass.ToLower().Contains("ipm.task")
                && !messageClass.ToLower().Contains("ipm.contact")
                && !messageClass.ToLower().Contains("ipm.activity")
                && !messageClass.ToLower().Contains("ipm.appointment")
                && !messageClass.ToLower().Contains("ipm.activity");
        }

        /// <summary>
        /// The hash and every character that Windows forbids in file names (\ / : * ? " &lt; &gt; |)
        /// are removed. Two items whose cleaned subjects are equal still map to the same name;
        /// getUniqueFilePath keeps them apart.
        /// </summary>
        private static string getValidFileName(string name)
        {
            // For example, "Re: Q#1?" becomes "Re Q1". A null subject throws and the calling loop
            // skips that item, while an empty subject yields an empty name that getUniqueFilePath
            // still turns into a file such as ".eml".
            return new string(name.Where(c => "\\/#:*?\"<>|".IndexOf(c) < 0).ToArray());
        }

        /// <summary>
        /// This returns destinationPath\name plus extension, or, where that file exists already, the
        /// first free name of the form "name (2)", so an item never overwrites an earlier one.
        /// </summary>
        private static string getUniqueFilePath(string destinationPath, string name, string extension)
        {
            // For example, with "Report.eml" and "Report (2).eml" already present, the loop
            // returns "Report (3).eml". An empty name gives "\.msg" first and then "\ (2).msg".
            string filePath = destinationPath + @"\" + name + extension;
            for (int n = 2; File.Exists(filePath); n++)
            {
                filePath = destinationPath + @"\" + name + " (" + n + ")" + extension;
            }
            return filePath;
        }

        /// <summary>
        /// Runs the whole export on the worker thread. For each source file that exists it opens
        /// the store, branches on saveAsOption, and for every checked folder entry locates the
        /// folder by EntryId, adds a log row and writes its items. Control access goes through
        /// Invoke when required, and stopSaving ends the loops early. The final block re-enables
        /// the controls, then either closes the form after a stop or shows a completion message.
        /// </summary>
        private void BackgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            // The split size defaults to 1 GB until the combo text is parsed for the first source
            // file. If parsing throws, the catch keeps the previous value.
            float textFileSize1 = 1f;
            long fileLength = 0;

            // The type combo and Browse are disabled for the whole run, since they are the only
            // controls that change saveAsOption and destinationFolder, which the worker reads
            // throughout.
            if (progbarSaveAt.InvokeRequired)
            {
                progbarSaveAt.Invoke(new MethodInvoker(delegate
                {
                    try
                    {
                        cmbSelectType.Enabled = false;
                        btnBrowse.Enabled = false;
                    }
                    catch
                    {
                    }
                }));
            }
            else
            {
                try
                {
                    cmbSelectType.Enabled = false;
                    btnBrowse.Enabled = false;
                }
                catch
                {
                }
            }

            // Files are processed one after another. Output names come from each entry's FileName,
            // so two entries with the same name share a target that getPSTPath or
            // getUniqueFilePath keeps apart.
            foreach (sourceFileList eachFile in sourceFileListData)
            {
                // These properties are reassigned per file so that getPSTPath and the log rows see
                // the current source's values.
                SourceOSTPath = eachFile.FilePath;
                this.FolderList = eachFile.FolderList;
                DestinationStoreName = eachFile.FileName;

                // A path that does not exist is skipped without a log row or message.
                if (File.Exists(SourceOSTPath) == true)
                {
                    if (progbarSaveAt.InvokeRequired)
                    {
                        progbarSaveAt.Invoke(new MethodInvoker(delegate
                        {
                            try
                            {
                                progbarSaveAt.Value = 0;
                                // The invariant culture makes "0.5" parse as one half even where
                                // the local decimal separator is a comma. The split settings are
                                // read here, inside the UI-thread block, once per source file.
                                textFileSize1 = float.Parse(umfilepstsize.Text, CultureInfo.InvariantCulture);
                                textsplitvalue = chksplitpst.Checked;
                                buttonClose.Text = "Stop";
                                buttonSave.Enabled = false;
                            }
                            catch { }
                        }));
                    }
                    else
                    {
                        try
                        {
                            progbarSaveAt.Value = 0;
                            textFileSize1 = float.Parse(umfilepstsize.Text, CultureInfo.InvariantCulture);
                            textsplitvalue = chksplitpst.Checked;
                            buttonClose.Text = "Stop";
                            buttonSave.Enabled = false;
                        }
                        catch { }
                    }

                    lstLogs = new List<savingLogProgress>();
                    try
                    {
                        // The using block disposes the source store after this file's branch,
                        // including when an exception leaves the block.
                        using (SourcePst = PersonalStorage.FromFile(SourceOSTPath))
                        {
                            if (saveAsOption == "Export only selected folder in PST")
                            {
                                // PST mode writes one output store per source file, or a numbered
                                // series of parts when splitting is on.
                                convertedmsgPath = getPSTPath(destinationFolder);

                                createTblSchema(convertedmsgPath, DestinationStoreName);

                                foreach (clsFolderList item in this.FolderList)
                                {
                                    // Only checked entries are exported. Each one is handled on
                                    // its own, and the folder chain recreated for it supplies any
                                    // parent folders.
                                    if (item.TreeNode.Checked)
                                    {
                                        try
                                        {
                                            // The entry's EntryId, taken from the tree's folder
                                            // data, is resolved again against the store opened
                                            // here, so the folder belongs to the current
                                            // SourcePst.
                                            FolderInfo folderinfo = SourcePst.GetFolderById(item.folderInfo.EntryId);

                                            // Order matters: the first call creates missing
                                            // folders with the source container class, and the
                                            // second finds that same chain and points targetFolder
                                            // at its last folder. Reversing them would create
                                            // untyped folders.
                                            getOrCreateMailFolderPath(folderinfo.RetrieveFullPath().ToString(), folderinfo.ContainerClass);

                                            getOrCreateSubFolderPath(folderinfo.RetrieveFullPath().ToString());

                                            // The row's loaded count is the folder's ContentCount,
                                            // and its saved count starts at zero and follows the
                                            // loop counter.
                                            svlog = new savingLogProgress();
                                            svlog.mailbox_name = DestinationStoreName;
                                            svlog.folder_path = folderinfo.RetrieveFullPath().ToString();
                                            svlog.loaded_message_count = folderinfo.ContentCount;
                                            svlog.saved_message_count = 0;

                                            try
                                            {
                                                if (progbarSaveAt.InvokeRequired)
                                                {
                                                    progbarSaveAt.Invoke(new MethodInvoker(delegate
                                                    {
                                                        lblStatus.Text = "Getting Messages From Folder : ";
                                                        lblStatus.Text = "Getting Messages From Folder : " + folderinfo.RetrieveFullPath().ToString() + "...";
                                                        addLogToList();
                                                    }));
                                                }
                                                else
                                                {
                                                    addLogToList();
                                                    lblStatus.Text = "Getting Messages From Folder : ";
                                                    lblStatus.Text = "Getting Messages From Folder : " + folderinfo.RetrieveFullPath().ToString() + "...";
                                                }

                                                // Messages are read through a hand-driven enumerator
                                                // below, so that it can be disposed in a finally
                                                // block even after a break.
                                                IEnumerable<MapiMessage> mssageInfos = folderinfo.EnumerateMapiMessages();

                                                if (progbarSaveAt.InvokeRequired)
                                                {
                                                    progbarSaveAt.Invoke(new MethodInvoker(delegate
                                                    {
                                                        // The bar runs from 0 to count plus one. For a
                                                        // folder of 10 items the maximum is 11 and the value
                                                        // reaches at most 10.
                                                        progbarSaveAt.Maximum = folderinfo.ContentCount + 1;
                                                        lblStatus.Text = "Getting Messages From Folder : ";
                                                        lblStatus.Text = "Getting Messages From Folder : " + folderinfo.RetrieveFullPath().ToString() + "...";
                                                    }));
                                                }
                                                else
                                                {
                                                    progbarSaveAt.Maximum = folderinfo.ContentCount + 1;
                                                    lblStatus.Text = "Getting Messages From Folder : ";
                                                    lblStatus.Text = "Getting Messages From Folder : " + folderinfo.RetrieveFullPath().ToString() + "...";
                                                }

                                                // An empty folder is created in the output and
                                                // logged, but nothing more is done for it.
                                                if (folderinfo.ContentCount > 0)
                                                {
                                                    int i = 0;
                                                    int counter1 = folderinfo.ContentCount;
                                                    IEnumerator<MapiMessage> mssgInfoEnumer = mssageInfos.GetEnumerator();
                                                    try
                                                    {
                                                        while (mssgInfoEnumer.MoveNext())
                                                        {
                                                            MapiMessage message = mssgInfoEnumer.Current;

                                                            // Before each message, when splitting is on with a
                                                            // non-zero size, the current part's file size is
                                                            // compared with the threshold. Once it is reached,
                                                            // the store is closed and a fresh numbered part is
                                                            // created with the same folder chain, so later
                                                            // messages go there.
                                                            if (textsplitvalue == true && textFileSize1 != 0f)
                                                            {
                                                                // For example, a selection of "2" gives 2147483648
                                                                // bytes, and the next part starts once the file on
                                                                // disk has reached that size.
                                                                textSizeValue = textFileSize1 * 1024f * 1024f * 1024f;
                                                                if (textSizeValue > 0f)
                                                                {
                                                                    FileInfo existFile = new FileInfo(convertedmsgPath);
                                                                    fileLength = existFile.Length;
                                                                    // FileInfo reads the size from disk, so the check
                                                                    // sees what the store has written to its file so
                                                                    // far.
                                                                    if (fileLength >= textSizeValue)
                                                                    {
                                                                        // Close pst handle
                                                                        closePSTObject();

                                                                        // The new part gets the next split number, and the
                                                                        // folder chain is rebuilt in it so targetFolder
                                                                        // points into the new store before the message is
                                                                        // added.
                                                                        convertedmsgPath = getPSTPath(destinationFolder);
                                                                        createTblSchema(convertedmsgPath, DestinationStoreName);
                                                                        getOrCreateMailFolderPath(folderinfo.RetrieveFullPath().ToString(), folderinfo.ContainerClass);
                                                                        getOrCreateSubFolderPath(folderinfo.RetrieveFullPath().ToString());
                                                                    }
                                                                }
                                                            }

                                                            // The counter is increased before the cap test, so
                                                            // with the cap the loop adds messages 1 to 30 and
                                                            // leaves when it reaches the 31st. The row's count
                                                            // follows the counter whether or not the add below
                                                            // succeeds.
                                                            i++;

                                                            svlog.saved_message_count = i;

                                                            if (SoftwareAs != "Pro Pack" && i > 30)
                                                            {
                                                                break;
                                                            }

                                                            try
                                                            {
                                                                // A message that fails to add is skipped silently,
                                                                // and the loop moves on to the next one.
                                                                targetFolder.AddMessage(message);

                                                                if (lblleft.InvokeRequired)
                                                                {
                                                                    lblleft.Invoke(new MethodInvoker(delegate
                                                                    {
                                                                        progbarSaveAt.Value = i;
                                                                        if (message.Subject != null)
                                                                        {
                                                                            lblStatus.Text = "Saving Message : " + i + " of " + counter1 + ". Wait ! Progress is " + message.Subject.ToString() + "...";
                                                                            if (svlog != null)
                                                                            {
                                                                                listFileProgress.RefreshObject(svlog);
                                                                            }
                                                                        }
                                                                    }));
                                                                }
                                                                else if (message.Subject != null)
                                                                {
                                                                    lblStatus.Text = "Saving Message : " + i + " of " + counter1 + ". Wait ! Progress is " + message.Subject.ToString() + "...";
                                                                    if (svlog != null)
                                                                    {
                                                                        listFileProgress.RefreshObject(svlog);
                                                                    }
                                                                }
                                                            }
                                                            catch { }

                                                            // The stop check comes after each message. Whatever
                                                            // was already written stays in the output.
                                                            if (stopSaving == true)
                                                            {
                                                                break;
                                                            }
                                                        }
                                                    }
                                                    finally
                                                    {
                                                        // Disposing the enumerator releases the source
                                                        // iteration on every exit path: normal end, cap,
                                                        // stop or exception.
                                                        if (mssgInfoEnumer != null)
                                                        {
                                                            mssgInfoEnumer.Dispose();
                                                        }
                                                    }
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }

                                    // A stop also skips the remaining checked folders of this
                                    // file.
                                    if (stopSaving == true)
                                    {
                                        break;
                                    }
                                }
                            }
                            else if (saveAsOption == "Export folder in MSG" || saveAsOption == "Export only Selected Folder in VCF" || saveAsOption == "Export only Selected Folder in VCS")
                            {
                                foreach (clsFolderList item in this.FolderList)
                                {
                                    if (item.TreeNode.Checked)
                                    {
                                        try
                                        {
                                            FolderInfo folderinfo = SourcePst.GetFolderById(item.folderInfo.EntryId);

                                            // Items go under destination\store name\folder path,
                                            // with the folder path passed through getFolderPath so
                                            // slashes, apostrophes and dot-only segments do not
                                            // change the directory layout.
                                            var destinationPath = destinationFolder + @"\" + DestinationStoreName + @"\" + getFolderPath(folderinfo.RetrieveFullPath().ToString());

                                            System.IO.Directory.CreateDirectory(destinationPath);

                                            svlog = new savingLogProgress();
                                            svlog.mailbox_name = DestinationStoreName;
                                            svlog.folder_path = folderinfo.RetrieveFullPath().ToString();
                                            svlog.loaded_message_count = folderinfo.ContentCount;
                                            svlog.saved_message_count = 0;

                                            try
                                            {
                                                if (progbarSaveAt.InvokeRequired)
                                                {
                                                    progbarSaveAt.Invoke(new MethodInvoker(delegate
                                                    {
                                                        lblStatus.Text = "Getting Messages From Folder : ";
                                                        lblStatus.Text = "Getting Messages From Folder : " + folderinfo.RetrieveFullPath().ToString() + "...";
                                                    }));
                                                }
                                                else
                                                {
                                                    lblStatus.Text = "Getting Messages From Folder : ";
                                                    lblStatus.Text = "Getting Messages From Folder : " + folderinfo.RetrieveFullPath().ToString() + "...";
                                                }

                                                // GetContents loads the folder's item list up front.
                                                // Its Count sets the progress maximum and the total
                                                // shown in the status text.
                                                MessageInfoCollection messageInfoCollection = folderinfo.GetContents();

                                                if (progbarSaveAt.InvokeRequired)
                                                {
                                                    progbarSaveAt.Invoke(new MethodInvoker(delegate
                                                    {
                                                        // In these per-item branches the row is added
                                                        // together with the progress maximum, after the
                                                        // contents have been listed.
                                                        progbarSaveAt.Maximum = messageInfoCollection.Count + 1;
                                                        lblStatus.Text = "Getting Messages From Folder : ";
                                                        lblStatus.Text = "Getting Messages From Folder : " + folderinfo.RetrieveFullPath().ToString() + "...";
                                                        addLogToList();
                                                    }));
                                                }
                                                else
                                                {
                                                    progbarSaveAt.Maximum = messageInfoCollection.Count + 1;
                                                    lblStatus.Text = "Getting Messages From Folder : ";
                                                    lblStatus.Text = "Getting Messages From Folder : " + folderinfo.RetrieveFullPath().ToString() + "...";
                                                    addLogToList();
                                                }

                                                if (messageInfoCollection.Count > 0)
                                                {
                                                    int i = 0;
                                                    int counter1 = messageInfoCollection.Count;

                                                    foreach (MessageInfo msginfo in messageInfoCollection)
                                                    {
                                                        i = i + 1;

                                                        // Here the cap is tested before the row count is
                                                        // updated, so the count shown stops at 30.
                                                        if (SoftwareAs != "Pro Pack" && i > 30)
                                                        {
                                                            break;
                                                        }

                                                        svlog.saved_message_count = i;

                                                        try
                                                        {
                                                            // Each item is fully loaded from the source store.
                                                            // Any failure from here to the save, including a
                                                            // null subject, skips the item and its progress
                                                            // update.
                                                            MapiMessage msg = SourcePst.ExtractMessage(msginfo);

                                                            // Remove Invalid Chars
                                                            string destfilename = getValidFileName(msg.Subject);

                                                            if (saveAsOption == "Export only Selected Folder in VCF")
                                                            {
                                                                try
                                                                {
                                                                    // Items that do not convert to a contact make the
                                                                    // cast throw. The catch writes nothing for them, but
                                                                    // progress is still reported below.
                                                                    MapiContact contactMsg = (MapiContact)msg.ToMapiMessageItem();
                                                                    contactMsg.Save(getUniqueFilePath(destinationPath, destfilename, ".vcf"), ContactSaveFormat.VCard);
                                                                }
                                                                catch
                                                                {

                                                                }
                                                            }
                                                            else if (saveAsOption == "Export only Selected Folder in VCS")
                                                            {
                                                                try
                                                                {
                                                                    MapiCalendar eventMsg = (MapiCalendar)msg.ToMapiMessageItem();
                                                                    // Calendar items are written in the iCalendar
                                                                    // format, under the .vcs extension. Items that are
                                                                    // not calendar entries fail the cast and are
                                                                    // skipped.
                                                                    eventMsg.Save(getUniqueFilePath(destinationPath, destfilename, ".vcs"), Aspose.Email.Calendar.AppointmentSaveFormat.Ics);
                                                                }
                                                                catch
                                                                {

                                                                }
                                                            }
                                                            else
                                                            {
                                                                try
                                                                {
                                                                    // The plain Save overload writes the message in MSG
                                                                    // format, which matches the .msg extension.
                                                                    msg.Save(getUniqueFilePath(destinationPath, destfilename, ".msg"));
                                                                }
                                                                catch
                                                                {

                                                                }
                                                            }

                                                            // Progress advances for every item reached, whether
                                                            // or not a file was written for it.
                                                            updateSavingProgress(msg, i, counter1);
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        if (stopSaving == true)
                                                        {
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }

                                    if (stopSaving == true)
                                    {
                                        break;
                                    }
                                }
                            }
                            else if (saveAsOption == "Export folder in EML")
                            {
                                foreach (clsFolderList item in this.FolderList)
                                {
                                    if (item.TreeNode.Checked)
                                    {
                                        try
                                        {
                                            FolderInfo folderinfo = SourcePst.GetFolderById(item.folderInfo.EntryId);

                                            var destinationPath = destinationFolder + @"\" + DestinationStoreName + @"\" + getFolderPath(folderinfo.RetrieveFullPath().ToString());

                                            svlog = new savingLogProgress();
                                            svlog.mailbox_name = DestinationStoreName;
                                            svlog.folder_path = folderinfo.RetrieveFullPath().ToString();
                                            svlog.loaded_message_count = folderinfo.ContentCount;
                                            svlog.saved_message_count = 0;

                                            System.IO.Directory.CreateDirectory(destinationPath);

                                            try
                                            {
                                                if (progbarSaveAt.InvokeRequired)
                                                {
                                                    progbarSaveAt.Invoke(new MethodInvoker(delegate
                                                    {
                                                        lblStatus.Text = "Getting Messages From Folder : ";
                                                        lblStatus.Text = "Getting Messages From Folder : " + folderinfo.RetrieveFullPath().ToString() + "...";
                                                    }));
                                                }
                                                else
                                                {
                                                    lblStatus.Text = "Getting Messages From Folder : ";
                                                    lblStatus.Text = "Getting Messages From Folder : " + folderinfo.RetrieveFullPath().ToString() + "...";
                                                }

                                                MessageInfoCollection messageInfos = folderinfo.GetContents();

                                                if (progbarSaveAt.InvokeRequired)
                                                {
                                                    progbarSaveAt.Invoke(new MethodInvoker(delegate
                                                    {
                                                        progbarSaveAt.Maximum = messageInfos.Count + 1;
                                                        lblStatus.Text = "Getting Messages From Folder : ";
                                                        lblStatus.Text = "Getting Messages From Folder : " + folderinfo.RetrieveFullPath().ToString() + "...";
                                                        addLogToList();
                                                    }));
                                                }
                                                else
                                                {
                                                    progbarSaveAt.Maximum = messageInfos.Count + 1;
                                                    lblStatus.Text = "Getting Messages From Folder : ";
                                                    lblStatus.Text = "Getting Messages From Folder : " + folderinfo.RetrieveFullPath().ToString() + "...";
                                                    addLogToList();
                                                }

                                                if (messageInfos.Count > 0)
                                                {
                                                    int i = 0;
                                                    int counter1 = messageInfos.Count;
                                                    foreach (MessageInfo msginfo in messageInfos)
                                                    {
                                                        i = i + 1;

                                                        if (SoftwareAs != "Pro Pack" && i > 30)
                                                        {
                                                            break;
                                                        }

                                                        svlog.saved_message_count = i;

                                                        try
                                                        {
                                                            MapiMessage msg = SourcePst.ExtractMessage(msginfo);

                                                            // The item's own message class decides whether it is
                                                            // saved, independent of the folder's class.
                                                            if (isMailClass(msg.MessageClass))
                                                            {
                                                                // Remove Invalid Chars
                                                                string destfilename = getValidFileName(msg.Subject);

                                                                // DefaultEml writes a standard RFC 822 message, and
                                                                // getUniqueFilePath keeps items with equal subjects
                                                                // from overwriting each other.
                                                                msg.Save(getUniqueFilePath(destinationPath, destfilename, ".eml"), Aspose.Email.SaveOptions.DefaultEml);
                                                            }

                                                            updateSavingProgress(msg, i, counter1);
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        if (stopSaving == true)
                                                        {
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }

                                    if (stopSaving == true)
                                    {
                                        break;
                                    }
                                }
                            }
                            else if (saveAsOption == "Export folder in MBOX")
                            {
                                foreach (clsFolderList item in this.FolderList)
                                {
                                    if (item.TreeNode.Checked)
                                    {
                                        try
                                        {
                                            FolderInfo folderinfo = SourcePst.GetFolderById(item.folderInfo.EntryId);

                                            var destinationPath = destinationFolder + @"\" + DestinationStoreName + @"\" + getFolderPath(folderinfo.RetrieveFullPath().ToString());
                                            // Colons are removed after the chosen folder only, so a drive letter keeps its colon.
                                            destinationPath = destinationFolder + destinationPath.Substring(destinationFolder.Length).Replace(":", "");

                                            svlog = new savingLogProgress();
                                            svlog.mailbox_name = DestinationStoreName;
                                            svlog.folder_path = folderinfo.RetrieveFullPath().ToString();
                                            svlog.loaded_message_count = folderinfo.ContentCount;
                                            svlog.saved_message_count = 0;

                                            System.IO.Directory.CreateDirectory(destinationPath);

                                            // The folder's container class is tested here, and
                                            // each item's class is tested again inside the loop.
                                            if (isMailClass(folderinfo.ContainerClass))
                                            {
                                                // The file is named after the folder's display name,
                                                // cleaned like an item subject. For example, "Inbox"
                                                // gives "Inbox.mbox".
                                                string mboxName = getValidFileName(folderinfo.DisplayName);
                                                string mboxPath = destinationPath + @"\" + mboxName + ".mbox";
                                                // The writer creates the file, or overwrites an
                                                // existing one of the same name. It stays open
                                                // across the folder's loop and is closed after the
                                                // try.
                                                SourceStreamWriter = new StreamWriter(mboxPath);

                                                try
                                                {
                                                    if (progbarSaveAt.InvokeRequired)
                                                    {
                                                        progbarSaveAt.Invoke(new MethodInvoker(delegate
                                                        {
                                                            lblStatus.Text = "Getting Messages From Folder : ";
                                                            lblStatus.Text = "Getting Messages From Folder : " + folderinfo.RetrieveFullPath().ToString() + "...";
                                                            addLogToList();
                                                        }));
                                                    }
                                                    else
                                                    {
                                                        lblStatus.Text = "Getting Messages From Folder : ";
                                                        lblStatus.Text = "Getting Messages From Folder : " + folderinfo.RetrieveFullPath().ToString() + "...";
                                                        addLogToList();
                                                    }

                                                    MessageInfoCollection messageInfoCollection = folderinfo.GetContents();

                                                    if (progbarSaveAt.InvokeRequired)
                                                    {
                                                        progbarSaveAt.Invoke(new MethodInvoker(delegate
                                                        {
                                                            progbarSaveAt.Maximum = messageInfoCollection.Count + 1;
                                                            lblStatus.Text = "Getting Messages From Folder : ";
                                                            lblStatus.Text = "Getting Messages From Folder : " + folderinfo.RetrieveFullPath().ToString() + "...";
                                                        }));
                                                    }
                                                    else
                                                    {
                                                        progbarSaveAt.Maximum = messageInfoCollection.Count + 1;
                                                        lblStatus.Text = "Getting Messages From Folder : ";
                                                        lblStatus.Text = "Getting Messages From Folder : " + folderinfo.RetrieveFullPath().ToString() + "...";
                                                    }

                                                    if (messageInfoCollection.Count > 0)
                                                    {
                                                        int i = 0;
                                                        int counter1 = messageInfoCollection.Count;
                                                        foreach (MessageInfo msginfo in messageInfoCollection)
                                                        {
                                                            i = i + 1;

                                                            if (SoftwareAs != "Pro Pack" && i > 30)
                                                            {
                                                                break;
                                                            }

                                                            svlog.saved_message_count = i;

                                                            try
                                                            {
                                                                MapiMessage msg = SourcePst.ExtractMessage(msginfo);

                                                                // Only mail-class items are appended. Other items
                                                                // still advance the progress.
                                                                if (isMailClass(msg.MessageClass))
                                                                {
                                                                    string destfilename = getValidFileName(msg.Subject);
                                                                    // Each message is first saved as a temporary EML
                                                                    // file beside the .mbox file, then read back,
                                                                    // appended and deleted.
                                                                    string filemsgpath = destinationPath + @"\" + destfilename + ".eml";

                                                                    // The EML text is produced by saving to disk, so
                                                                    // this temporary file is the source of the mbox
                                                                    // entry.
                                                                    msg.Save(filemsgpath, Aspose.Email.SaveOptions.DefaultEml);

                                                                    try
                                                                    {
                                                                        if (System.IO.File.Exists(filemsgpath))
                                                                        {
                                                                            // Each copied message is preceded by a "From - "
                                                                            // separator line and followed by a newline, which is
                                                                            // how the mbox format marks where one message ends
                                                                            // and the next begins. A line of the message that
                                                                            // starts with "From " is written as ">From ", so
                                                                            // that it is not read as such a separator.
                                                                            StreamReader ssr = new StreamReader(filemsgpath);
                                                                            string converttxt = Regex.Replace(ssr.ReadToEnd(), "^From ", ">From ", RegexOptions.Multiline);
                                                                            ssr.Close();

                                                                            SourceStreamWriter.Write("From - ");
                                                                            SourceStreamWriter.Write("\n");
                                                                            SourceStreamWriter.Write(converttxt);
                                                                            SourceStreamWriter.Write("\n");

                                                                            // The temporary file is removed only after its text
                                                                            // has been written to the mbox stream.
                                                                            File.Delete(filemsgpath);
                                                                        }
                                                                    }
                                                                    catch { }
                                                                }

                                                                updateSavingProgress(msg, i, counter1);
                                                            }
                                                            catch
                                                            {
                                                            }

                                                            if (stopSaving == true)
                                                            {
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }
                                                catch
                                                {
                                                }

                                                // Closing flushes everything appended for this
                                                // folder. It runs after the inner try, so a failure
                                                // while listing or writing items still closes the
                                                // file.
                                                SourceStreamWriter.Close();
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }

                                    if (stopSaving == true)
                                    {
                                        break;
                                    }
                                }
                            }
                            else if (saveAsOption == "Export folder in EMLX")
                            {
                                foreach (clsFolderList item in this.FolderList)
                                {
                                    if (item.TreeNode.Checked)
                                    {
                                        try
                                        {
                                            FolderInfo folderinfo = SourcePst.GetFolderById(item.folderInfo.EntryId);

                                            var destinationPath = destinationFolder + @"\" + DestinationStoreName + @"\" + getFolderPath(folderinfo.RetrieveFullPath().ToString());

                                            System.IO.Directory.CreateDirectory(destinationPath);

                                            svlog = new savingLogProgress();
                                            svlog.mailbox_name = DestinationStoreName;
                                            svlog.folder_path = folderinfo.RetrieveFullPath().ToString();
                                            svlog.loaded_message_count = folderinfo.ContentCount;
                                            svlog.saved_message_count = 0;

                                            try
                                            {
                                                if (progbarSaveAt.InvokeRequired)
                                                {
                                                    progbarSaveAt.Invoke(new MethodInvoker(delegate
                                                    {
                                                        lblStatus.Text = "Getting Messages From Folder : ";
                                                        lblStatus.Text = "Getting Messages From Folder : " + folderinfo.RetrieveFullPath().ToString() + "...";
                                                        addLogToList();
                                                    }));
                                                }
                                                else
                                                {
                                                    lblStatus.Text = "Getting Messages From Folder : ";
                                                    lblStatus.Text = "Getting Messages From Folder : " + folderinfo.RetrieveFullPath().ToString() + "...";
                                                    addLogToList();
                                                }

                                                MessageInfoCollection messageInfoCollection = folderinfo.GetContents();

                                                if (progbarSaveAt.InvokeRequired)
                                                {
                                                    progbarSaveAt.Invoke(new MethodInvoker(delegate
                                                    {
                                                        progbarSaveAt.Maximum = messageInfoCollection.Count + 1;
                                                        lblStatus.Text = "Getting Messages From Folder : ";
                                                        lblStatus.Text = "Getting Messages From Folder : " + folderinfo.RetrieveFullPath().ToString() + "...";
                                                    }));
                                                }
                                                else
                                                {
                                                    progbarSaveAt.Maximum = messageInfoCollection.Count + 1;
                                                    lblStatus.Text = "Getting Messages From Folder : ";
                                                    lblStatus.Text = "Getting Messages From Folder : " + folderinfo.RetrieveFullPath().ToString() + "...";
                                                }

                                                if (messageInfoCollection.Count > 0)
                                                {
                                                    int i = 0;
                                                    int counter1 = messageInfoCollection.Count;
                                                    foreach (MessageInfo msginfo in messageInfoCollection)
                                                    {
                                                        i = i + 1;

                                                        if (SoftwareAs != "Pro Pack" && i > 30)
                                                        {
                                                            break;
                                                        }

                                                        svlog.saved_message_count = i;

                                                        try
                                                        {
                                                            MapiMessage msg = SourcePst.ExtractMessage(msginfo);

                                                            if (isMailClass(msg.MessageClass))
                                                            {
                                                                string destfilename = getValidFileName(msg.Subject);

                                                                // As in EML mode, items with equal cleaned subjects
                                                                // are kept apart by getUniqueFilePath.
                                                                msg.Save(getUniqueFilePath(destinationPath, destfilename, ".emlx"), Aspose.Email.SaveOptions.CreateSaveOptions(Aspose.Email.MailMessageSaveType.EmlxFormat));
                                                            }

                                                            updateSavingProgress(msg, i, counter1);
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        if (stopSaving == true)
                                                        {
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }

                                    if (stopSaving == true)
                                    {
                                        break;
                                    }
                                }
                            }
                            else if (saveAsOption == "Html")
                            {
                                foreach (clsFolderList item in this.FolderList)
                                {
                                    if (item.TreeNode.Checked)
                                    {
                                        try
                                        {
                                            FolderInfo folderinfo = SourcePst.GetFolderById(item.folderInfo.EntryId);

                                            var destinationPath = destinationFolder + @"\" + DestinationStoreName + @"\" + getFolderPath(folderinfo.RetrieveFullPath().ToString());

                                            System.IO.Directory.CreateDirectory(destinationPath);

                                            svlog = new savingLogProgress();
                                            svlog.mailbox_name = DestinationStoreName;
                                            svlog.folder_path = folderinfo.RetrieveFullPath().ToString();
                                            svlog.loaded_message_count = folderinfo.ContentCount;
                                            svlog.saved_message_count = 0;

                                            try
                                            {
                                                if (progbarSaveAt.InvokeRequired)
                                                {
                                                    progbarSaveAt.Invoke(new MethodInvoker(delegate
                                                    {
                                                        lblStatus.Text = "Getting Messages From Folder : ";
                                                        lblStatus.Text = "Getting Messages From Folder : " + folderinfo.RetrieveFullPath().ToString() + "...";
                                                        addLogToList();
                                                    }));
                                                }
                                                else
                                                {
                                                    lblStatus.Text = "Getting Messages From Folder : ";
                                                    lblStatus.Text = "Getting Messages From Folder : " + folderinfo.RetrieveFullPath().ToString() + "...";
                                                    addLogToList();
                                                }

                                                MessageInfoCollection messageInfoCollection = folderinfo.GetContents();

                                                if (progbarSaveAt.InvokeRequired)
                                                {
                                                    progbarSaveAt.Invoke(new MethodInvoker(delegate
                                                    {
                                                        progbarSaveAt.Maximum = messageInfoCollection.Count + 1;
                                                        lblStatus.Text = "Getting Messages From Folder : ";
                                                        lblStatus.Text = "Getting Messages From Folder : " + folderinfo.RetrieveFullPath().ToString() + "...";
                                                    }));
                                                }
                                                else
                                                {
                                                    progbarSaveAt.Maximum = messageInfoCollection.Count + 1;
                                                    lblStatus.Text = "Getting Messages From Folder : ";
                                                    lblStatus.Text = "Getting Messages From Folder : " + folderinfo.RetrieveFullPath().ToString() + "...";
                                                }

                                                if (messageInfoCollection.Count > 0)
                                                {
                                                    int i = 0;
                                                    int counter1 = messageInfoCollection.Count;
                                                    foreach (MessageInfo msginfo in messageInfoCollection)
                                                    {
                                                        i = i + 1;

                                                        if (SoftwareAs != "Pro Pack" && i > 30)
                                                        {
                                                            break;
                                                        }

                                                        svlog.saved_message_count = i;

                                                        try
                                                        {
                                                            MapiMessage msg = SourcePst.ExtractMessage(msginfo);

                                                            if (isMailClass(msg.MessageClass))
                                                            {
                                                                string destfilename = getValidFileName(msg.Subject);

                                                                // DefaultHtml renders the message as an HTML
                                                                // document. Non-mail items are skipped but counted.
                                                                msg.Save(getUniqueFilePath(destinationPath, destfilename, ".html"), Aspose.Email.SaveOptions.DefaultHtml);
                                                            }

                                                            updateSavingProgress(msg, i, counter1);
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        if (stopSaving == true)
                                                        {
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }

                                    if (stopSaving == true)
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        // Once all checked folders of this source are written, the output store is
                        // released so the file is complete and no longer locked.
                        if (saveAsOption == "Export only selected folder in PST")
                        {
                            closePSTObject();
                        }
                    }
                    catch
                    {
                        
                    }
                }

                // A stop request also ends the run before the next source file.
                if (stopSaving == true)
                {
                    break;
                }
            }

            // The controls are restored and the completion text is set after every run, including
            // one ended by a stop.
            if (progbarSaveAt.InvokeRequired)
            {
                progbarSaveAt.Invoke(new MethodInvoker(delegate
                {
                    progbarSaveAt.Value = 0;
                    buttonClose.Text = "Close";
                    cmbSelectType.Enabled = true;
                    btnBrowse.Enabled = true;
                    lblStatus.Text = "Save Process has been Completed Successfully !!!";
                    buttonSave.Enabled = true;
                }));
            }
            else
            {
                this.progbarSaveAt.Value = 0;
                this.buttonClose.Text = "Close";
                cmbSelectType.Enabled = true;
                btnBrowse.Enabled = true;
                lblStatus.Text = "Save Process has been Completed Successfully !!!";
                buttonSave.Enabled = true;
            }

            // After a stop the form closes without a message box. Close must run on the UI thread,
            // hence the Invoke path when the worker calls it.
            if (stopSaving == true)
            {
                if (progbarSaveAt.InvokeRequired)
                {
                    progbarSaveAt.Invoke(new MethodInvoker(delegate
                    {
                        Close();
                    }));
                    return;
                }

                this.Close();
                return;
            }

            // Without a stop, the end of the run is announced with pd.pd_title as the caption.
            MessageBox.Show("Save Process has been Completed Successfully !!!", pd.pd_title);
        }

        /// <summary>
        /// Writes the byte array to _FileName, creating or truncating the file. It returns true on
        /// success. Any exception, such as a null array or an unwritable path, is written to the
        /// console and returns false.
        /// </summary>
        public bool ByteArrayToFile(string _FileName, byte[] _ByteArray)
        {
            try
            {
                // Open file for writing
                System.IO.FileStream _FileStream =
                   new System.IO.FileStream(_FileName, System.IO.FileMode.Create,
                   System.IO.FileAccess.Write);
                // Writes a block of bytes to this stream using data from
                // a byte array.
                _FileStream.Write(_ByteArray, 0, _ByteArray.Length);

                // close file stream
                _FileStream.Close();

                return true;
            }
            catch (Exception _Exception)
            {
                // Error
                Console.WriteLine("Exception caught in process: {0}",
                                   _Exception.ToString());
            }

            // error occured, return false
            return false;
        }

        /// <summary>
        /// Turns a folder path into a relative directory path. Forward slashes and apostrophes are
        /// removed, backslashes stay as separators, and each segment made only of dots and spaces
        /// becomes underscores of the same length.
        /// </summary>
        private string getFolderPath(string foldername)
        {
            //Remove Special Character From Folder Name
            string modifiedDIspName = foldername.Replace("/", "");
            // For example, "A/B's" becomes "ABs", which keeps a slash in a folder name from adding
            // a directory level.
            modifiedDIspName = modifiedDIspName.Replace("'", string.Empty);

            // A folder name made only of dots and spaces would act as a relative path step
            string[] segments = modifiedDIspName.Split('\\');
            for (int i = 0; i < segments.Length; i++)
            {
                // Empty segments, such as the one before a leading backslash, are left as they
                // are. For example, "\..\Inbox" becomes "\__\Inbox".
                if (segments[i].Length > 0 && segments[i].Trim('.', ' ').Length == 0)
                {
                    segments[i] = new string('_', segments[i].Length);
                }
            }
            return string.Join(@"\", segments);
        }

        /// <summary>
        /// Maps the combo text to the mode string that the worker compares, and enables the split
        /// options only for PST.
        /// </summary>
        private void comboBoxFileType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A cleared selection leaves the current mode unchanged.
            if (cmbSelectType.SelectedIndex == -1)
            {
                return;
            }

            if (cmbSelectType.Text == "PST")
            {
                saveAsOption = "Export only selected folder in PST";
            }
            else if (cmbSelectType.Text == "MBOX")
            {
                saveAsOption = "Export folder in MBOX";
            }
            else if (cmbSelectType.Text == "MSG")
            {
                saveAsOption = "Export folder in MSG";
            }
            else if (cmbSelectType.Text == "HTML")
            {
                saveAsOption = "Html";
            }
            else if (cmbSelectType.Text == "EML")
            {
                saveAsOption = "Export folder in EML";
            }
            else if (cmbSelectType.Text == "VCS")
            {
                saveAsOption = "Export only Selected Folder in VCS";
            }
            else if (cmbSelectType.Text == "EMLX")
            {
                saveAsOption = "Export folder in EMLX";
            }
            else if (cmbSelectType.Text == "VCF")
            {
                saveAsOption = "Export only Selected Folder in VCF";
            }
            else
            {
                saveAsOption = "Export only selected folder in PST";
            }

            // Splitting applies only to PST output, so the group is disabled for every per-item
            // format.
            if (saveAsOption == "Export only selected folder in PST")
            {
                groupChksplitpst.Enabled = true;
            }
            else
            {
                groupChksplitpst.Enabled = false;
            }
        }

        private void lblSaveAs_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Enables the size list together with the checkbox. The worker reads both the checkbox and
        /// the size text at the start of each source file, regardless of whether the list is
        /// enabled.
        /// </summary>
        private void chksplitpst_CheckedChanged(object sender, EventArgs e)
        {
            if (chksplitpst.Checked)
            {
                umfilepstsize.Enabled = true;
            }
            else
            {
                umfilepstsize.Enabled = false;
            }
        }
    }
}
