using System.Collections.Generic;
using System.Windows.Forms;

using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using MimeKitLite;

namespace TalraLio
{
    /// <summary>
    /// Names the program; its title is the caption of the dialogs' message boxes.
    /// </summary>
    public class Product
    {
        private string productTitle;

        // product title
        public string pd_title { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.productTitle; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.productTitle = value; } }
    }

    /// <summary>
    /// One loaded source: a mail store, an mbox file or a folder of message files.
    /// </summary>
    public class sourceFileList
    {
        private string filePath;
        private string fileName;
        private List<clsFolderList> folderList;

        // file path
        public string FilePath { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.filePath; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.filePath = value; } }

        // file name
        public string FileName { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.fileName; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.fileName = value; } }

        // folder list
        public List<clsFolderList> FolderList { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.folderList; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.folderList = value; } }
    }

    /// <summary>
    /// One folder of a source as shown in the tree, with the messages read from it.
    /// </summary>
    public class clsFolderList
    {
        private TreeNode treeNode;
        private FolderInfo folder;
        private List<MapiMessage> messageList;
        private List<ExMailHeaderClass> messageHeaderList;
        private List<Mime> mboxMessageList;
        private List<clsMessageHeader> mboxMessageHeaderList;

        // tree node
        public TreeNode TreeNode { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.treeNode; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.treeNode = value; } }

        // folder info
        public FolderInfo folderInfo { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.folder; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.folder = value; } }

        // message list
        public List<MapiMessage> MessageList { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.messageList; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.messageList = value; } }

        // message header list
        public List<ExMailHeaderClass> MessageHeaderList { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.messageHeaderList; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.messageHeaderList = value; } }

        // mbox message list
        public List<Mime> MBOXMessageList { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.mboxMessageList; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.mboxMessageList = value; } }

        // mbox message header list
        public List<clsMessageHeader> MBOXMessageHeaderList { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.mboxMessageHeaderList; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.mboxMessageHeaderList = value; } }
    }

    /// <summary>
    /// Header row of one message read from an mbox file or a message file.
    /// </summary>
    public class clsMessageHeader
    {
        private int number;
        private string date;
        private string from;
        private string to;
        private string cc;
        private string bcc;
        private string subject;
        private string attachmentStatus;

        // number
        public int no { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.number; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.number = value; } }

        // date
        public string szDate { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.date; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.date = value; } }

        // from
        public string szFrom { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.from; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.from = value; } }

        // to
        public string szTO { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.to; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.to = value; } }

        // cc
        public string szCC { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.cc; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.cc = value; } }

        // bcc
        public string szBCC { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.bcc; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.bcc = value; } }

        // subject
        public string szSubject { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.subject; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.subject = value; } }

        // attachment status
        public string szATTSTAT { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.attachmentStatus; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.attachmentStatus = value; } }
    }

    /// <summary>
    /// Header row of one message read from a mail store folder.
    /// </summary>
    public class ExMailHeaderClass
    {
        private int number;
        private string date;
        private string from;
        private string type;
        private string subject;
        private string attachmentStatus;

        // number
        public int szNo { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.number; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.number = value; } }

        // date
        public string szDate { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.date; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.date = value; } }

        // from
        public string szFrom { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.from; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.from = value; } }

        // message class
        public string szTYPE { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.type; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.type = value; } }

        // subject
        public string szSubject { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.subject; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.subject = value; } }

        // attachment status
        public string szATTSTAT { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.attachmentStatus; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.attachmentStatus = value; } }
    }

    // mailbox folder tree
    public class ExMailBoxFolderTreeClass
    {
        private TreeNode treeNode;

        // tree node
        public TreeNode TreeNode { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.treeNode; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.treeNode = value; } }
    }

    // mailbox details
    public class ExMailBoxDetailsClass
    {
    }

    // column name with index
    public class ExSetColumnNameWithIndex
    {
    }

    // mailbox table list
    public class ExMailBoxTableList
    {
    }

    /// <summary>
    /// Keeps the small and large image lists that the window's icons go into.
    /// </summary>
    public class IconListManager
    {
        private ImageList smallImageList;
        private ImageList largeImageList;

        // icon list manager
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IconListManager(ImageList smallImageList, ImageList largeImageList)
        {
            this.smallImageList = smallImageList;
            this.largeImageList = largeImageList;
        }
    }
}
