using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using MimeKitLite;

namespace TalraLio
{
    public partial class TalraLio
    {
        private IContainer components = null;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem openToolStripMenuItem;
        private ToolStripMenuItem saveToolStripMenuItem;
        private SplitContainer splitContainer1;
        private TreeView treeViewPST;
        private Welbelix.FastObjectListView messageListView;
        private Welbelix.OLVColumn colFrom;
        private Welbelix.OLVColumn colTo;
        private Welbelix.OLVColumn colCc;
        private Welbelix.OLVColumn colBcc;
        private Welbelix.OLVColumn colSubject;
        private Welbelix.OLVColumn colDate;
        private Welbelix.OLVColumn colAttachment;
        private Welbelix.OLVColumn colType;
        private Panel statusPanel;
        private ProgressBar progressBar;
        private Label statusLabel;
        private Label progressLabel;
        private Button stopButton;
        private ListView iconListView;
        private ImageList smallImageList;
        private ImageList largeImageList;
        private BackgroundWorker backgroundWorker5;
        private IconListManager iconListManager;

        private clsFolderList currentFolder;
        private string pstFilePath;
        private PersonalStorage personalStorage;
        private List<MapiMessage> tempMessageList = new List<MapiMessage>();
        private List<ExMailHeaderClass> tempMessageHeaderList = new List<ExMailHeaderClass>();
        private List<Mime> tempMboxMessageList = new List<Mime>();
        private List<clsMessageHeader> tempMboxMessageHeaderList = new List<clsMessageHeader>();
        private List<ExMailBoxFolderTreeClass> mailboxFolderTreeList = new List<ExMailBoxFolderTreeClass>();
        private bool stopReading;
        private TalraLio mainWindow;

        private List<sourceFileList> sourceFiles = new List<sourceFileList>();

        // loaded sources
        public List<sourceFileList> sourceFileListData { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.sourceFiles; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.sourceFiles = value; } }

        private Product product = new Product();

        // product
        public Product pd { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.product; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.product = value; } }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public TalraLio()
        {
            InitializeComponent();
            pd.pd_title = Text;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void PopulateTreeMenu()
        {
            treeViewPST.Nodes.Clear();
            foreach (sourceFileList source in sourceFileListData)
            {
                source.FolderList = new List<clsFolderList>();
                try
                {
                    using (PersonalStorage storage = PersonalStorage.FromFile(source.FilePath))
                    {
                        TreeNode root = treeViewPST.Nodes.Add(source.FileName);
                        AddFolderNodes(storage.RootFolder, root.Nodes, source.FolderList);
                    }
                }
                catch
                {
                    // A source that is no store is an mbox file or a folder of message files. Its
                    // node shows the full path, which is what clsMboxMailReadData reads.
                    clsFolderList folder = new clsFolderList();
                    folder.TreeNode = treeViewPST.Nodes.Add(source.FilePath);
                    source.FolderList.Add(folder);
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddFolderNodes(FolderInfo parent, TreeNodeCollection nodes, List<clsFolderList> folderList)
        {
            foreach (FolderInfo folderInfo in parent.EnumerateFolders())
            {
                clsFolderList folder = new clsFolderList();
                folder.TreeNode = nodes.Add(folderInfo.DisplayName);
                folder.folderInfo = folderInfo;
                folderList.Add(folder);
                AddFolderNodes(folderInfo, folder.TreeNode.Nodes, folderList);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ListMessageToTreeView()
        {
            if (treeViewPST.SelectedNode == null || backgroundWorker5.IsBusy)
            {
                return;
            }
            foreach (sourceFileList source in sourceFileListData)
            {
                foreach (clsFolderList folder in source.FolderList)
                {
                    if (folder.TreeNode != treeViewPST.SelectedNode)
                    {
                        continue;
                    }
                    tempMessageList = new List<MapiMessage>();
                    tempMessageHeaderList = new List<ExMailHeaderClass>();
                    tempMboxMessageList = new List<Mime>();
                    tempMboxMessageHeaderList = new List<clsMessageHeader>();
                    messageListView.ClearObjects();
                    currentFolder = folder;
                    if (folder.folderInfo != null)
                    {
                        pstFilePath = source.FilePath;
                        stopReading = false;
                        backgroundWorker5.RunWorkerAsync();
                    }
                    else
                    {
                        clsMboxMailReadData(folder);
                    }
                    return;
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SetListViewSubItemFonts(ListView listView)
        {
            listView.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void treeViewPST_AfterSelect(object sender, TreeViewEventArgs e)
        {
            ListMessageToTreeView();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void stopButton_Click(object sender, EventArgs e)
        {
            stopReading = true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The chooser gets a copy of the list, so a cancelled chooser changes nothing.
            using (BrowseLoadDialog browseLoadDialog = new BrowseLoadDialog())
            {
                browseLoadDialog.pd = pd;
                browseLoadDialog.sourceFileListData = new List<sourceFileList>(sourceFileListData);
                browseLoadDialog.ShowDialog(this);
                if (!browseLoadDialog.CancelProcess)
                {
                    sourceFileListData = browseLoadDialog.sourceFileListData;
                    PopulateTreeMenu();
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (SaveostpstOptions saveOptions = new SaveostpstOptions())
            {
                saveOptions.sourceFileListData = sourceFileListData;
                saveOptions.pd = pd;
                // The program has no licence code, so it runs as the unlicensed edition.
                saveOptions.SoftwareAs = "Demo";
                saveOptions.ShowDialog(this);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.components = new Container();
            this.menuStrip1 = new MenuStrip();
            this.openToolStripMenuItem = new ToolStripMenuItem();
            this.saveToolStripMenuItem = new ToolStripMenuItem();
            this.splitContainer1 = new SplitContainer();
            this.treeViewPST = new TreeView();
            this.messageListView = new Welbelix.FastObjectListView();
            this.colFrom = new Welbelix.OLVColumn();
            this.colTo = new Welbelix.OLVColumn();
            this.colCc = new Welbelix.OLVColumn();
            this.colBcc = new Welbelix.OLVColumn();
            this.colSubject = new Welbelix.OLVColumn();
            this.colDate = new Welbelix.OLVColumn();
            this.colAttachment = new Welbelix.OLVColumn();
            this.colType = new Welbelix.OLVColumn();
            this.statusPanel = new Panel();
            this.progressBar = new ProgressBar();
            this.statusLabel = new Label();
            this.progressLabel = new Label();
            this.stopButton = new Button();
            this.iconListView = new ListView();
            this.smallImageList = new ImageList(this.components);
            this.largeImageList = new ImageList(this.components);
            this.backgroundWorker5 = new BackgroundWorker();
            ((ISupportInitialize)(this.messageListView)).BeginInit();
            this.menuStrip1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.statusPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new ToolStripItem[] {
            this.openToolStripMenuItem,
            this.saveToolStripMenuItem});
            this.menuStrip1.Name = "menuStrip1";
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Text = "Open...";
            this.openToolStripMenuItem.Click += new EventHandler(this.openToolStripMenuItem_Click);
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Text = "Save...";
            this.saveToolStripMenuItem.Click += new EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.treeViewPST);
            this.splitContainer1.Panel2.Controls.Add(this.messageListView);
            this.splitContainer1.Size = new Size(984, 485);
            this.splitContainer1.SplitterDistance = 260;
            // 
            // treeViewPST
            // 
            this.treeViewPST.CheckBoxes = true;
            this.treeViewPST.Dock = DockStyle.Fill;
            this.treeViewPST.HideSelection = false;
            this.treeViewPST.Name = "treeViewPST";
            this.treeViewPST.AfterCheck += new TreeViewEventHandler(this.treeViewPST_AfterCheck);
            this.treeViewPST.AfterSelect += new TreeViewEventHandler(this.treeViewPST_AfterSelect);
            // 
            // messageListView
            // 
            this.messageListView.AllColumns.AddRange(new Welbelix.OLVColumn[] {
            this.colFrom, this.colTo, this.colCc, this.colBcc, this.colSubject, this.colDate, this.colAttachment, this.colType});
            this.messageListView.Columns.AddRange(new ColumnHeader[] {
            this.colFrom, this.colTo, this.colCc, this.colBcc, this.colSubject, this.colDate, this.colAttachment, this.colType});
            this.messageListView.Dock = DockStyle.Fill;
            this.messageListView.FullRowSelect = true;
            this.messageListView.GridLines = true;
            this.messageListView.HideSelection = false;
            this.messageListView.Name = "messageListView";
            this.messageListView.ShowGroups = false;
            this.messageListView.UseCompatibleStateImageBehavior = false;
            this.messageListView.View = View.Details;
            this.messageListView.VirtualMode = true;
            this.colFrom.AspectName = "szFrom";
            this.colFrom.Text = "From";
            this.colFrom.Width = 160;
            this.colTo.AspectName = "szTO";
            this.colTo.Text = "To";
            this.colTo.Width = 120;
            this.colCc.AspectName = "szCC";
            this.colCc.Text = "Cc";
            this.colCc.Width = 80;
            this.colBcc.AspectName = "szBCC";
            this.colBcc.Text = "Bcc";
            this.colBcc.Width = 80;
            this.colSubject.AspectName = "szSubject";
            this.colSubject.Text = "Subject";
            this.colSubject.Width = 180;
            this.colDate.AspectName = "szDate";
            this.colDate.Text = "Date";
            this.colDate.Width = 130;
            this.colAttachment.AspectName = "szATTSTAT";
            this.colAttachment.Text = "Attachment";
            this.colAttachment.Width = 70;
            this.colType.AspectName = "szTYPE";
            this.colType.Text = "Type";
            this.colType.Width = 80;
            // 
            // statusPanel
            // 
            this.statusPanel.Controls.Add(this.statusLabel);
            this.statusPanel.Controls.Add(this.progressLabel);
            this.statusPanel.Controls.Add(this.progressBar);
            this.statusPanel.Controls.Add(this.stopButton);
            this.statusPanel.Dock = DockStyle.Bottom;
            this.statusPanel.Name = "statusPanel";
            this.statusPanel.Size = new Size(984, 52);
            this.statusLabel.AutoSize = true;
            this.statusLabel.Location = new Point(8, 4);
            this.statusLabel.Name = "statusLabel";
            this.progressLabel.AutoSize = true;
            this.progressLabel.Location = new Point(500, 4);
            this.progressLabel.Name = "progressLabel";
            this.progressBar.Location = new Point(8, 30);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new Size(480, 16);
            this.progressBar.Visible = false;
            this.stopButton.Location = new Point(500, 24);
            this.stopButton.Name = "stopButton";
            this.stopButton.Size = new Size(75, 25);
            this.stopButton.Text = "Stop";
            this.stopButton.UseVisualStyleBackColor = true;
            this.stopButton.Click += new EventHandler(this.stopButton_Click);
            // 
            // iconListView
            // 
            this.iconListView.Name = "iconListView";
            // 
            // backgroundWorker5
            // 
            this.backgroundWorker5.DoWork += new DoWorkEventHandler(this.backgroundWorker5_DoWork);
            // 
            // TalraLio
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(984, 561);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.statusPanel);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "TalraLio";
            this.Text = "TalraLio";
            this.Load += new EventHandler(this.TalraLio_Load);
            ((ISupportInitialize)(this.messageListView)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.statusPanel.ResumeLayout(false);
            this.statusPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
