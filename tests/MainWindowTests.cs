/*
 * Tests the main window's source tree and message list against sample stores, an mbox file and a
 * folder of message files. A store folder's messages are read by backgroundWorker5, so those tests
 * pump until it is idle before reading rows. Mbox and folder sources are read straight after
 * selection. Other tests cover checkable folder nodes, the Stop button ending a read early, and a
 * source that cannot be opened.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Welbelix;
using Xunit;

namespace TalraLio.Tests
{
    public class MainWindowTests
    {
        [Fact]
        public void ShowsEachStoreAsACheckableFolderTree()
        {
            Ui.Run(() =>
            {
                using (var sample = new Sample())
                {
                    var window = Sample.Window(sample.Store());
                    TreeView tree = Ui.Get<TreeView>(window, "treeViewPST");

                    Assert.True(tree.CheckBoxes);
                    Assert.Equal(new[] { "Mailbox" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
                    TreeNode inbox = Sample.Node(tree.Nodes, @"Mailbox\Inbox");
                    // Top-level folders keep the store's order, with the subfolder Projects under
                    // Inbox.
                    Assert.Equal(new[] { "Inbox", "Contacts", "Calendar" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
                    Assert.Equal("Projects", inbox.Nodes[0].Text);
                    // Each folder node, and not the store's own node, is a folder to save.
                    Assert.Equal(new[] { "Inbox", "Projects", "Contacts", "Calendar" },
                        window.sourceFileListData[0].FolderList.Select(f => f.folderInfo.DisplayName));

                    // Checking a folder carries down to its subfolders, and so does unchecking it.
                    inbox.Checked = true;
                    Assert.True(inbox.Nodes[0].Checked);
                    inbox.Checked = false;
                    Assert.False(inbox.Nodes[0].Checked);
                }
            });
        }

        [Fact]
        public void SelectingAStoreFolderListsItsMessages()
        {
            Ui.Run(() =>
            {
                using (var sample = new Sample())
                {
                    var window = Sample.Window(sample.Store());
                    var tree = Ui.Get<TreeView>(window, "treeViewPST");
                    var list = Ui.Get<FastObjectListView>(window, "messageListView");
                    var worker = Ui.Get<BackgroundWorker>(window, "backgroundWorker5");

                    // Selecting the folder starts backgroundWorker5; Ui.Pump waits until it is no
                    // longer busy before the rows are read.
                    tree.SelectedNode = Sample.Node(tree.Nodes, @"Mailbox\Inbox");
                    Ui.Pump(() => !worker.IsBusy);

                    var rows = Ui.Rows(list);
                    Assert.Equal(2, rows.Count);
                    // Row columns are: the sender as name then address in parentheses; To, Cc and
                    // Bcc, empty here; the subject; the local date text; Yes for a message with
                    // attachments; and the message class.
                    Assert.Equal(new[] { "Alice Smith (alice@example.com)", "", "", "", "Mail 2", new DateTime(2024, 5, 6, 7, 8, 9).ToString(), "Yes", "IPM.Note" }, rows[1]);
                    Assert.Equal("No", rows[0][6]);
                    // For two messages the progress bar's Maximum is 3, and the status line ends
                    // on the last message read.
                    Assert.Equal(3, Ui.Get<ProgressBar>(window, "progressBar").Maximum);
                    Assert.StartsWith("Reading 2/2 of Message:Mail 2", Ui.Get<Label>(window, "statusLabel").Text);
                    // The headers read are also kept on the store's first folder, Inbox.
                    Assert.Equal(2, window.sourceFileListData[0].FolderList[0].MessageHeaderList.Count);

                    // Another folder replaces the list, also while a message row is selected.
                    list.SelectedIndices.Add(1);
                    // Projects holds one message, Plan, which replaces both Inbox rows.
                    tree.SelectedNode = Sample.Node(tree.Nodes, @"Mailbox\Inbox\Projects");
                    Ui.Pump(() => !worker.IsBusy);
                    Assert.Equal("Plan", Ui.Rows(list).Single()[4]);
                }
            });
        }

        [Fact]
        public void StopEndsAFolderReadEarly()
        {
            Ui.Run(() =>
            {
                using (var sample = new Sample())
                {
                    // Forty messages keep the read going long enough for Stop to land mid-read.
                    var window = Sample.Window(sample.Store(inboxMails: 40));
                    var tree = Ui.Get<TreeView>(window, "treeViewPST");
                    var list = Ui.Get<FastObjectListView>(window, "messageListView");
                    var worker = Ui.Get<BackgroundWorker>(window, "backgroundWorker5");
                    var stop = Ui.Get<Button>(window, "stopButton");

                    // The user presses Stop once the first message is listed.
                    Ui.Get<Label>(window, "statusLabel").TextChanged += (s, e) =>
                    {
                        // Presses only while exactly one row is listed and Stop is still shown;
                        // stop.Visible keeps the handler from pressing again after the read ends.
                        if (list.GetItemCount() == 1 && stop.Visible)
                        {
                            stop.PerformClick();
                        }
                    };
                    tree.SelectedNode = Sample.Node(tree.Nodes, @"Mailbox\Inbox");
                    Ui.Pump(() => !worker.IsBusy);

                    // Only the row listed before Stop remains, Stop is hidden again and the tree
                    // is usable.
                    Assert.Equal(1, list.GetItemCount());
                    Assert.False(stop.Visible);
                    Assert.True(tree.Enabled);
                }
            });
        }

        [Fact]
        public void SelectingAnMboxFileOrMessageFolderListsItsMessages()
        {
            Ui.Run(() =>
            {
                using (var sample = new Sample())
                {
                    string mbox = Path.Combine(sample.Folder, "mail.mbox");
                    // Two messages, each after a From line: the first is multipart with a text
                    // part and a part named a.bin, and the second has no Date header.
                    File.WriteAllText(mbox,
                        "From - Mon May 06 07:08:09 2024\n" +
                        "From: Alice Smith <alice@example.com>\nTo: Bob <bob@example.com>\nCc: carol@example.com\n" +
                        "Subject: First\nDate: Mon, 6 May 2024 07:08:09 +0000\nMIME-Version: 1.0\n" +
                        "Content-Type: multipart/mixed; boundary=\"b\"\n\n--b\nContent-Type: text/plain\n\nHello\n" +
                        "--b\nContent-Type: application/octet-stream; name=\"a.bin\"\n\nAQID\n--b--\n\n" +
                        "From - Tue May 07 07:08:09 2024\n" +
                        "From: Dan <dan@example.com>\nTo: Bob <bob@example.com>\nSubject: Second\n\n" +
                        "Written at 10:30 AM 5 March 2020 by Dan.\n\n");
                    string messages = Path.Combine(sample.Folder, "messages");
                    Directory.CreateDirectory(messages);
                    // notes.txt sits beside one.msg but gives no row; only the .msg file is
                    // listed.
                    File.WriteAllText(Path.Combine(messages, "one.msg"), "From: Eve <eve@example.com>\nSubject: Third\n\nHi\n");
                    File.WriteAllText(Path.Combine(messages, "notes.txt"), "Subject: not a message\n\n");

                    var window = Sample.Window(mbox, messages);
                    var tree = Ui.Get<TreeView>(window, "treeViewPST");
                    var list = Ui.Get<FastObjectListView>(window, "messageListView");
                    // Each source's top node is labelled with its full path.
                    Assert.Equal(new[] { mbox, messages }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));

                    // No worker wait here: rows are read straight after the selection.
                    tree.SelectedNode = tree.Nodes[0];
                    var rows = Ui.Rows(list);
                    Assert.Equal(2, rows.Count);
                    // Senders from an mbox read as Name <address> followed by "; ", unlike a
                    // store's Name (address).
                    Assert.Equal("Alice Smith <alice@example.com>; ", rows[0][0]);
                    Assert.Equal("Bob bob@example.com>", rows[0][1]);
                    Assert.Equal("First", rows[0][4]);
                    // The a.bin part makes the first message read Yes.
                    Assert.Equal("Yes", rows[0][6]);
                    // With no Date header, the second message's expected date matches the time
                    // written in its body.
                    Assert.Equal(new[] { "Dan <dan@example.com>; ", "Second", new DateTime(2020, 3, 5, 10, 30, 0).ToString(), "No" },
                        new[] { rows[1][0], rows[1][4], rows[1][5], rows[1][6] });
                    // Both mbox messages are kept on the source's first folder.
                    Assert.Equal(2, window.sourceFileListData[0].FolderList[0].MBOXMessageList.Count);

                    tree.SelectedNode = tree.Nodes[1];
                    rows = Ui.Rows(list);
                    Assert.Equal("Eve <eve@example.com>; ", rows.Single()[0]);
                    Assert.Equal("Third", rows.Single()[4]);
                }
            });
        }

        [Fact]
        public void ASourceThatCannotBeOpenedLeavesTheWindowWorking()
        {
            Ui.Run(() =>
            {
                using (var sample = new Sample())
                {
                    string missing = Path.Combine(sample.Folder, "missing.pst");
                    // A path that does not exist comes first, beside a working store.
                    var window = Sample.Window(missing, sample.Store());
                    var tree = Ui.Get<TreeView>(window, "treeViewPST");
                    var list = Ui.Get<FastObjectListView>(window, "messageListView");
                    var worker = Ui.Get<BackgroundWorker>(window, "backgroundWorker5");

                    // Selecting it gives one entry from Ui.Answer and leaves the list empty.
                    var shown = Ui.Answer(() => tree.SelectedNode = tree.Nodes[0]);
                    Assert.Single(shown);
                    Assert.Equal(0, list.GetItemCount());

                    // The window still reads the other store's Inbox afterwards.
                    tree.SelectedNode = Sample.Node(tree.Nodes, @"Mailbox\Inbox");
                    Ui.Pump(() => !worker.IsBusy);
                    Assert.Equal(2, list.GetItemCount());
                }
            });
        }
    }
}
