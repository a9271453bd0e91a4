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
        private TreeView wLkdI3EMGm;
        private Welbelix.FastObjectListView BC7dTAYBOX;
        private Welbelix.OLVColumn colFrom;
        private Welbelix.OLVColumn colTo;
        private Welbelix.OLVColumn colCc;
        private Welbelix.OLVColumn colBcc;
        private Welbelix.OLVColumn colSubject;
        private Welbelix.OLVColumn colDate;
        private Welbelix.OLVColumn colAttachment;
        private Welbelix.OLVColumn colType;
        private Panel KYbd8fatsN;
        private ProgressBar MdUduK8ok7;
        private Label pC0dSBDHT4;
        private Label LPNdPp1rg3;
        private Button JTRdf0k3Uf;
        private ListView ObFd4SasL1;
        private ImageList BpwFiCj88s;
        private ImageList yuFFHYWpcY;
        private BackgroundWorker backgroundWorker5;
        private IconListManager D7NF2PVhOQ;

        private clsFolderList cDZFbmhtBI;
        private string vWKFoT45sr;
        private PersonalStorage EZ2FjUtMTW;
        private List<MapiMessage> JmyFZl8hjv = new List<MapiMessage>();
        private List<ExMailHeaderClass> tempMessageHeaderList = new List<ExMailHeaderClass>();
        private List<Mime> TSjFpdbiwD = new List<Mime>();
        private List<clsMessageHeader> hFcFrF8N36 = new List<clsMessageHeader>();
        private List<ExMailBoxFolderTreeClass> rF6FLwJFl3 = new List<ExMailBoxFolderTreeClass>();
        private bool PeOFsAgoEw;
        private TalraLio DfAFllTayw;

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
            wLkdI3EMGm.Nodes.Clear();
            foreach (sourceFileList source in sourceFileListData)
            {
                source.FolderList = new List<clsFolderList>();
                try
                {
                    using (PersonalStorage storage = PersonalStorage.FromFile(source.FilePath))
                    {
                        TreeNode root = wLkdI3EMGm.Nodes.Add(source.FileName);
                        AddFolderNodes(storage.RootFolder, root.Nodes, source.FolderList);
                    }
                }
                catch
                {
                    // A source that is no store is an mbox file or a folder of message files. Its
                    // node shows the full path, which is what clsMboxMailReadData reads.
                    clsFolderList folder = new clsFolderList();
                    folder.TreeNode = wLkdI3EMGm.Nodes.Add(source.FilePath);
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
            if (wLkdI3EMGm.SelectedNode == null || backgroundWorker5.IsBusy)
            {
                return;
            }
            foreach (sourceFileList source in sourceFileListData)
            {
                foreach (clsFolderList folder in source.FolderList)
                {
                    if (folder.TreeNode != wLkdI3EMGm.SelectedNode)
                    {
                        continue;
                    }
                    JmyFZl8hjv = new List<MapiMessage>();
                    tempMessageHeaderList = new List<ExMailHeaderClass>();
                    TSjFpdbiwD = new List<Mime>();
                    hFcFrF8N36 = new List<clsMessageHeader>();
                    BC7dTAYBOX.ClearObjects();
                    cDZFbmhtBI = folder;
                    if (folder.folderInfo != null)
                    {
                        vWKFoT45sr = source.FilePath;
                        PeOFsAgoEw = false;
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
        private void wLkdI3EMGm_AfterSelect(object sender, TreeViewEventArgs e)
        {
            ListMessageToTreeView();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void JTRdf0k3Uf_Click(object sender, EventArgs e)
        {
            PeOFsAgoEw = true;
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
            this.wLkdI3EMGm = new TreeView();
            this.BC7dTAYBOX = new Welbelix.FastObjectListView();
            this.colFrom = new Welbelix.OLVColumn();
            this.colTo = new Welbelix.OLVColumn();
            this.colCc = new Welbelix.OLVColumn();
            this.colBcc = new Welbelix.OLVColumn();
            this.colSubject = new Welbelix.OLVColumn();
            this.colDate = new Welbelix.OLVColumn();
            this.colAttachment = new Welbelix.OLVColumn();
            this.colType = new Welbelix.OLVColumn();
            this.KYbd8fatsN = new Panel();
            this.MdUduK8ok7 = new ProgressBar();
            this.pC0dSBDHT4 = new Label();
            this.LPNdPp1rg3 = new Label();
            this.JTRdf0k3Uf = new Button();
            this.ObFd4SasL1 = new ListView();
            this.BpwFiCj88s = new ImageList(this.components);
            this.yuFFHYWpcY = new ImageList(this.components);
            this.backgroundWorker5 = new BackgroundWorker();
            ((ISupportInitialize)(this.BC7dTAYBOX)).BeginInit();
            this.menuStrip1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.KYbd8fatsN.SuspendLayout();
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
            this.splitContainer1.Panel1.Controls.Add(this.wLkdI3EMGm);
            this.splitContainer1.Panel2.Controls.Add(this.BC7dTAYBOX);
            this.splitContainer1.Size = new Size(984, 485);
            this.splitContainer1.SplitterDistance = 260;
            // 
            // wLkdI3EMGm
            // 
            this.wLkdI3EMGm.CheckBoxes = true;
            this.wLkdI3EMGm.Dock = DockStyle.Fill;
            this.wLkdI3EMGm.HideSelection = false;
            this.wLkdI3EMGm.Name = "wLkdI3EMGm";
            this.wLkdI3EMGm.AfterCheck += new TreeViewEventHandler(this.treeViewPST_AfterCheck);
            this.wLkdI3EMGm.AfterSelect += new TreeViewEventHandler(this.wLkdI3EMGm_AfterSelect);
            // 
            // BC7dTAYBOX
            // 
            this.BC7dTAYBOX.AllColumns.AddRange(new Welbelix.OLVColumn[] {
            this.colFrom, this.colTo, this.colCc, this.colBcc, this.colSubject, this.colDate, this.colAttachment, this.colType});
            this.BC7dTAYBOX.Columns.AddRange(new ColumnHeader[] {
            this.colFrom, this.colTo, this.colCc, this.colBcc, this.colSubject, this.colDate, this.colAttachment, this.colType});
            this.BC7dTAYBOX.Dock = DockStyle.Fill;
            this.BC7dTAYBOX.FullRowSelect = true;
            this.BC7dTAYBOX.GridLines = true;
            this.BC7dTAYBOX.HideSelection = false;
            this.BC7dTAYBOX.Name = "BC7dTAYBOX";
            this.BC7dTAYBOX.ShowGroups = false;
            this.BC7dTAYBOX.UseCompatibleStateImageBehavior = false;
            this.BC7dTAYBOX.View = View.Details;
            this.BC7dTAYBOX.VirtualMode = true;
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
            // KYbd8fatsN
            // 
            this.KYbd8fatsN.Controls.Add(this.pC0dSBDHT4);
            this.KYbd8fatsN.Controls.Add(this.LPNdPp1rg3);
            this.KYbd8fatsN.Controls.Add(this.MdUduK8ok7);
            this.KYbd8fatsN.Controls.Add(this.JTRdf0k3Uf);
            this.KYbd8fatsN.Dock = DockStyle.Bottom;
            this.KYbd8fatsN.Name = "KYbd8fatsN";
            this.KYbd8fatsN.Size = new Size(984, 52);
            this.pC0dSBDHT4.AutoSize = true;
            this.pC0dSBDHT4.Location = new Point(8, 4);
            this.pC0dSBDHT4.Name = "pC0dSBDHT4";
            this.LPNdPp1rg3.AutoSize = true;
            this.LPNdPp1rg3.Location = new Point(500, 4);
            this.LPNdPp1rg3.Name = "LPNdPp1rg3";
            this.MdUduK8ok7.Location = new Point(8, 30);
            this.MdUduK8ok7.Name = "MdUduK8ok7";
            this.MdUduK8ok7.Size = new Size(480, 16);
            this.MdUduK8ok7.Visible = false;
            this.JTRdf0k3Uf.Location = new Point(500, 24);
            this.JTRdf0k3Uf.Name = "JTRdf0k3Uf";
            this.JTRdf0k3Uf.Size = new Size(75, 25);
            this.JTRdf0k3Uf.Text = "Stop";
            this.JTRdf0k3Uf.UseVisualStyleBackColor = true;
            this.JTRdf0k3Uf.Click += new EventHandler(this.JTRdf0k3Uf_Click);
            // 
            // ObFd4SasL1
            // 
            this.ObFd4SasL1.Name = "ObFd4SasL1";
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
            this.Controls.Add(this.KYbd8fatsN);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "TalraLio";
            this.Text = "TalraLio";
            this.Load += new EventHandler(this.TalraLio_Load);
            ((ISupportInitialize)(this.BC7dTAYBOX)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.KYbd8fatsN.ResumeLayout(false);
            this.KYbd8fatsN.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
