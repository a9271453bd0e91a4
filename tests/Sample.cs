/*
 * Builds the test inputs: a temporary folder for each instance, PST stores written with
 * Aspose.Email that hold a small folder tree, and the main window loaded with a source list that
 * points at those stores. Store fills its folders with messages built by Mail. Window wraps each
 * path with Source, then shows the window and processes its pending messages. Node finds a tree
 * node by a backslash path. Dispose closes every open form first and only then deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using MainWindow = TalraLio.TalraLio;

namespace TalraLio.Tests
{
    // Test input made at run time: a stand-in store, and a main window loaded with sources.
    sealed class Sample : IDisposable
    {
        /// <summary>
        /// The "N" format writes the Guid as 32 hex digits without hyphens, so each instance gets
        /// its own folder name under the temp path.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "talralio-" + Guid.NewGuid().ToString("N"));

        public Sample()
        {
            Directory.CreateDirectory(Folder);
        }

        // The destination folder that Browse picks.
        public string Destination()
        {
            string path = Path.Combine(Folder, "out");
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// Sender, delivery time, two recipients (one To and one CC) and the body "Body of " plus
        /// the subject are fixed, so tests can assert these exact values after a save; messageClass
        /// lets the same builder make contact and appointment items.
        /// </summary>
        public static MapiMessage Mail(string subject, string messageClass = "IPM.Note", byte[] attachment = null)
        {
            var message = new MapiMessage();
            message.Subject = subject;
            message.MessageClass = messageClass;
            message.SenderName = "Alice Smith";
            message.SenderEmailAddress = "alice@example.com";
            message.DeliveryTime = new DateTime(2024, 5, 6, 7, 8, 9);
            message.Recipients.Add("bob@example.com", "Bob Jones", MapiRecipientType.MAPI_TO);
            message.Recipients.Add("carol@example.com", "Carol", MapiRecipientType.MAPI_CC);
            message.SetBodyContent("Body of " + subject, BodyContentType.PlainText);
            // Only a non-null attachment is added, always under the name data.bin.
            if (attachment != null)
            {
                message.Attachments.Add("data.bin", attachment);
            }
            return message;
        }

        // Inbox (2 mails, one with an attachment) > Projects (1 mail), Contacts (1 contact),
        // Calendar (1 appointment).
        public string Store(string name = "Mailbox", int inboxMails = 2)
        {
            string path = Path.Combine(Folder, name + ".pst");
            // Disposing the store at the end of the using block closes the file before its path is
            // returned and the window opens it.
            using (PersonalStorage store = PersonalStorage.Create(path, FileFormatVersion.Unicode))
            {
                FolderInfo inbox = store.RootFolder.AddSubFolder("Inbox", "IPF.Note");
                // Only mail number 2 gets the 3-byte attachment: with the default of 2 mails the
                // Inbox holds "Mail 1" and the attached "Mail 2", and with 0 it holds no mails.
                for (int i = 1; i <= inboxMails; i++)
                {
                    inbox.AddMessage(Mail("Mail " + i, attachment: i == 2 ? new byte[] { 1, 2, 3 } : null));
                }
                inbox.AddSubFolder("Projects", "IPF.Note").AddMessage(Mail("Plan"));
                store.RootFolder.AddSubFolder("Contacts", "IPF.Contact").AddMessage(Mail("John Doe", "IPM.Contact"));
                store.RootFolder.AddSubFolder("Calendar", "IPF.Appointment").AddMessage(Mail("Team meeting", "IPM.Appointment"));
            }
            return path;
        }

        public static sourceFileList Source(string path)
        {
            var source = new sourceFileList();
            source.FilePath = path;
            // The name drops the extension, so Mailbox.pst becomes "Mailbox", the name that tests
            // expect for output folders and files.
            source.FileName = Path.GetFileNameWithoutExtension(path);
            return source;
        }

        // The main window as the program starts it, handed a source list in code.
        public static MainWindow Window(params string[] paths)
        {
            var window = new MainWindow();
            window.sourceFileListData = new List<sourceFileList>();
            foreach (string path in paths)
            {
                window.sourceFileListData.Add(Source(path));
            }
            // The list is assigned before Show, and DoEvents then runs the messages queued by
            // showing the window before any test reads it.
            window.Show();
            Application.DoEvents();
            return window;
        }

        public static TreeNode Node(TreeNodeCollection nodes, string path)
        {
            TreeNode node = null;
            // At each level the last child with matching text wins; if no child matches, node
            // stays null and node.Nodes throws. For example, "Mailbox\Calendar" takes the root
            // "Mailbox" and then its child "Calendar".
            foreach (string name in path.Split('\\'))
            {
                node = null;
                foreach (TreeNode candidate in nodes)
                {
                    if (candidate.Text == name)
                    {
                        node = candidate;
                    }
                }
                nodes = node.Nodes;
            }
            return node;
        }

        public void Dispose()
        {
            // ToList takes a snapshot, because closing a form removes it from OpenForms while the
            // loop runs.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                form.Close();
            }
            // Only IOException is swallowed, so a file that is still locked leaves the folder
            // behind instead of failing the test; other exceptions still propagate.
            try
            {
                Directory.Delete(Folder, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
