/*
 * Drives the save dialog end to end. Each test builds a store with Sample, loads it into the main
 * window and checks tree nodes. It then opens the save dialog with a destination and an output
 * type, runs the save worker on the test's thread, and reads the output back with Aspose.Email or
 * by file names and contents. Save calls the worker method by reflection inside Ui.Answer, which
 * closes message boxes and returns their texts. Each test body runs inside Ui.Run on the one UI
 * thread, and disposing Sample closes the forms and removes the files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using Xunit;
using MainWindow = TalraLio.TalraLio;

namespace TalraLio.Tests
{
    public class SaveTests
    {
        /// <summary>
        /// Compared word for word with the text of a message box, so it must match the program's
        /// text exactly.
        /// </summary>
        const string Edition = "This edition saves only the first 30 items of each folder.";
        const string Completed = "Save Process has been Completed Successfully !!!";

        // The main window with one source whose whole tree is checked.
        static MainWindow Window(string store)
        {
            var window = Sample.Window(store);
            // Nodes[0] is the root of the first source only; other sources stay unchecked unless a
            // test checks them.
            Ui.Get<TreeView>(window, "treeViewPST").Nodes[0].Checked = true;
            return window;
        }

        // The save dialog as the window's Save... hands it over, with the destination that Browse
        // picks and the type picked in its list.
        static SaveostpstOptions Dialog(MainWindow window, string destination, string type)
        {
            // The source list and pd are shared with the window, and all fields are set before
            // Show, the order in which the window hands them over.
            var dialog = new SaveostpstOptions();
            dialog.sourceFileListData = window.sourceFileListData;
            dialog.pd = window.pd;
            dialog.SoftwareAs = "Demo";
            dialog.Show();
            Choose(dialog, destination, type);
            return dialog;
        }

        static void Choose(SaveostpstOptions dialog, string destination, string type)
        {
            // A null destination leaves both the field and the text box unset, which is what the
            // test for a missing destination relies on.
            if (destination != null)
            {
                Ui.Set(dialog, "destinationFolder", destination);
                Ui.Get<TextBox>(dialog, "txtFileDestination").Text = destination;
            }
            // The type is given as the text of one of the list's items, for example "EML" or
            // "PST".
            Ui.Get<ComboBox>(dialog, "cmbSelectType").SelectedItem = type;
        }

        // Runs the save's worker, as Save starts it, and waits for it; returns the message boxes
        // shown. It runs on the test's thread: under Mono a message box of the worker's own thread
        // can crash the test host now and then.
        static List<string> Save(SaveostpstOptions dialog)
        {
            // The worker method is called with a null sender and null event arguments.
            return Ui.Answer(() => Ui.Call(dialog, "BackgroundWorker1_DoWork", null, null));
        }

        static string[] Files(string folder)
        {
            // A missing folder yields an empty array, so assertions on folders that were never
            // written read as "no files"; the names are sorted so they can be compared with
            // ordered arrays.
            return Directory.Exists(folder) ? Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n).ToArray() : new string[0];
        }

        static FolderInfo Folder(PersonalStorage store, string path)
        {
            FolderInfo folder = store.RootFolder;
            foreach (string name in path.Split('\\'))
            {
                // Single throws if a level has no folder with that display name or has more than
                // one.
                folder = folder.EnumerateFolders().Single(f => f.DisplayName == name);
            }
            return folder;
        }

        static void Add(string store, string folder, params MapiMessage[] messages)
        {
            // The store is opened writable, and it is disposed before any window opens it.
            using (var pst = PersonalStorage.FromFile(store, true))
            {
                foreach (MapiMessage message in messages)
                {
                    Folder(pst, folder).AddMessage(message);
                }
            }
        }

        [Fact]
        public void SaveWithoutADestinationAsksForOne()
        {
            Ui.Run(() =>
            {
                using (var sample = new Sample())
                {
                    // No destination is chosen, so clicking Save should only prompt.
                    var dialog = Dialog(Window(sample.Store()), null, "EML");
                    Assert.Equal(new[] { "Please select the destination path." }, Ui.Answer(() => Ui.Get<Button>(dialog, "buttonSave").PerformClick()));
                    Assert.Equal(0, Ui.Get<Welbelix.FastObjectListView>(dialog, "listFileProgress").GetItemCount());
                    // The sample folder should hold only the source file, and no directory should
                    // be created.
                    Assert.Equal(new[] { "Mailbox.pst" }, Files(sample.Folder));
                    Assert.Empty(Directory.GetDirectories(sample.Folder));
                }
            });
        }

        [Fact]
        public void SavesCheckedFoldersAsANewStoreAndLogsEachFolder()
        {
            Ui.Run(() =>
            {
                using (var sample = new Sample())
                {
                    string destination = sample.Destination();
                    var window = Window(sample.Store());
                    // Calendar is unchecked here, so the saved store keeps a Calendar folder but
                    // no items in it.
                    Sample.Node(Ui.Get<TreeView>(window, "treeViewPST").Nodes, @"Mailbox\Calendar").Checked = false;
                    var dialog = Dialog(window, destination, "PST");
                    var status = new List<string>();
                    // Every text that the status label takes is recorded in order, so the test can
                    // check progress messages after the run.
                    Ui.Get<ToolStripStatusLabel>(dialog, "lblStatus").TextChanged += (s, e) => status.Add(((ToolStripItem)s).Text);

                    // Only the completion message box should appear during a PST save.
                    Assert.Equal(new[] { Completed }, Save(dialog));

                    using (var store = PersonalStorage.FromFile(Path.Combine(destination, "Mailbox.pst")))
                    {
                        // The saved root lists seven folders in this order, including folders that
                        // the source store never had.
                        Assert.Equal(new[] { "Deleted Items", "Calendar", "Journal", "Inbox", "Sent Items", "Contacts", "Drafts" },
                            store.RootFolder.EnumerateFolders().Select(f => f.DisplayName));
                        Assert.Equal(new[] { "Mail 1", "Mail 2" }, Folder(store, "Inbox").EnumerateMapiMessages().Select(m => m.Subject));
                        FolderInfo projects = Folder(store, @"Inbox\Projects");
                        Assert.Equal("IPF.Note", projects.ContainerClass);
                        // Mail 2 is last and the only mail with an attachment, so its fields show
                        // what the copy keeps.
                        MapiMessage copied = Folder(store, "Inbox").EnumerateMapiMessages().Last();
                        Assert.Equal(new object[] { "Alice Smith", "alice@example.com", new DateTime(2024, 5, 6, 7, 8, 9), "Body of Mail 2", 1, 2 },
                            new object[] { copied.SenderName, copied.SenderEmailAddress, copied.DeliveryTime, copied.Body, copied.Attachments.Count, copied.Recipients.Count });
                        Assert.Equal("Plan", projects.EnumerateMapiMessages().Single().Subject);
                        Assert.Equal("IPM.Contact", Folder(store, "Contacts").EnumerateMapiMessages().Single().MessageClass);
                        Assert.Equal(0, Folder(store, "Calendar").ContentCount);
                    }

                    // A row per saved folder: store name, folder path, message count, saved count.
                    Assert.Equal(new[] { "Mailbox|Inbox|2|2", @"Mailbox|Inbox\Projects|1|1", "Mailbox|Contacts|1|1" },
                        Ui.Rows(Ui.Get<Welbelix.FastObjectListView>(dialog, "listFileProgress")).Select(r => string.Join("|", r)));
                    Assert.Contains(@"Getting Messages From Folder : Inbox\Projects...", status);
                    // The counter counts messages within the folder ("2 of 2" for the Inbox), and
                    // only a prefix is matched because the text goes on after the subject.
                    Assert.Contains(status, s => s.StartsWith("Saving Message : 2 of 2. Wait ! Progress is Mail 2"));
                    Assert.Equal(Completed, status.Last());

                    // Saving again keeps the first file and writes one with the time in its name.
                    Assert.Equal(new[] { Completed }, Save(dialog));
                    // The second save goes to the same destination, where Mailbox.pst already
                    // exists.
                    string[] files = Files(destination);
                    Assert.Equal(2, files.Length);
                    Assert.Contains("Mailbox.pst", files);
                    // The new name starts with "Mailbox" followed by a digit, matching the
                    // time-stamped name.
                    Assert.Matches(@"^Mailbox\d.*\.pst$", files.Single(f => f != "Mailbox.pst"));
                }
            });
        }

        [Fact]
        public void SplitPstRollsOverToTheNextFileAtTheChosenSize()
        {
            Ui.Run(() =>
            {
                using (var sample = new Sample())
                {
                    string source = Path.Combine(sample.Folder, "Big.pst");
                    using (PersonalStorage store = PersonalStorage.Create(source, FileFormatVersion.Unicode))
                    {
                        FolderInfo projects = store.RootFolder.AddSubFolder("Inbox", "IPF.Note").AddSubFolder("Projects", "IPF.Note");
                        // 270 << 20 bytes is 270 MiB. One such message stays below the 512 MiB the
                        // test checks against, but two exceed it, so the roll-over comes after
                        // "Big 2" and "Small" goes to the second file.
                        projects.AddMessage(Sample.Mail("Big 1", attachment: new byte[270 << 20]));
                        projects.AddMessage(Sample.Mail("Big 2", attachment: new byte[270 << 20]));
                        projects.AddMessage(Sample.Mail("Small"));
                    }
                    string destination = sample.Destination();
                    var dialog = Dialog(Window(source), destination, "PST");
                    Ui.Get<CheckBox>(dialog, "chksplitpst").Checked = true;
                    // The split size is checked at its default before the save runs.
                    Assert.Equal("0.5", Ui.Get<ComboBox>(dialog, "umfilepstsize").Text);

                    Save(dialog);

                    // Split output is named after the source with _0, _1 suffixes.
                    Assert.Equal(new[] { "Big_0.pst", "Big_1.pst" }, Files(destination));
                    Assert.True(new FileInfo(Path.Combine(destination, "Big_0.pst")).Length >= 512L << 20);
                    using (var first = PersonalStorage.FromFile(Path.Combine(destination, "Big_0.pst")))
                    using (var second = PersonalStorage.FromFile(Path.Combine(destination, "Big_1.pst")))
                    {
                        Assert.Equal(new[] { "Big 1", "Big 2" }, Folder(first, @"Inbox\Projects").EnumerateMapiMessages().Select(m => m.Subject));
                        Assert.Equal("Small", Folder(second, @"Inbox\Projects").EnumerateMapiMessages().Single().Subject);
                    }
                }
            });
        }

        [Fact]
        public void SavesEachMailFolderAsAnMboxFile()
        {
            Ui.Run(() =>
            {
                using (var sample = new Sample())
                {
                    // A colon in the chosen folder, as after a drive letter, stays.
                    string destination = Path.Combine(sample.Folder, "D:out");
                    string store = sample.Store();
                    MapiMessage quoting = Sample.Mail("Mail 3");
                    // The second body line starts with "From ", which an mbox reader would take as
                    // the start of a new message.
                    quoting.SetBodyContent("Hello\r\nFrom here on, a body line\r\n", BodyContentType.PlainText);
                    Add(store, "Inbox", quoting);
                    Save(Dialog(Window(store), destination, "MBOX"));

                    string mailbox = Path.Combine(destination, "Mailbox");
                    Assert.Equal(new[] { "Inbox.mbox" }, Files(Path.Combine(mailbox, "Inbox")));
                    Assert.Equal(new[] { "Projects.mbox" }, Files(Path.Combine(mailbox, "Inbox", "Projects")));
                    // The folder's only item is a contact, so no mbox is written for it.
                    Assert.Empty(Files(Path.Combine(mailbox, "Contacts")));
                    string[] lines = File.ReadAllLines(Path.Combine(mailbox, "Inbox", "Inbox.mbox"));
                    // Each of the three Inbox messages begins with its own "From - " line, and the
                    // file opens with one.
                    Assert.Equal(3, lines.Count(l => l == "From - "));
                    Assert.Equal("From - ", lines[0]);
                    Assert.Contains("Subject: Mail 1", lines);
                    Assert.Contains("Subject: Mail 2", lines);
                    // A body line that starts with "From " is quoted, so it starts no message.
                    Assert.Contains(">From here on, a body line", lines);
                    // Exactly three lines start with "From ", so the quoted body line is not
                    // counted.
                    Assert.Equal(3, lines.Count(l => l.StartsWith("From ")));
                }
            });
        }

        [Theory]
        [InlineData("EML", ".eml")]
        [InlineData("MSG", ".msg")]
        [InlineData("HTML", ".html")]
        [InlineData("EMLX", ".emlx")]
        public void SavesEachMailItemAsAFileNamedBySubject(string type, string extension)
        {
            Ui.Run(() =>
            {
                using (var sample = new Sample())
                {
                    string destination = sample.Destination();
                    string store = sample.Store();
                    // Two items go into Projects: a second "Plan" and one whose subject holds
                    // characters that file names can't hold. Dropping ?, ", <, >, | and * turns
                    // "Why? \"Now\" <a|b*c>" into "Why Now abc".
                    Add(store, @"Inbox\Projects", Sample.Mail("Plan"), Sample.Mail("Why? \"Now\" <a|b*c>"));
                    Save(Dialog(Window(store), destination, type));

                    string mailbox = Path.Combine(destination, "Mailbox");
                    Assert.Equal(new[] { "Mail 1" + extension, "Mail 2" + extension }, Files(Path.Combine(mailbox, "Inbox")));
                    // A second item of the same subject gets its own file; characters that file
                    // names can't hold are dropped.
                    Assert.Equal(new[] { "Plan (2)" + extension, "Plan" + extension, "Why Now abc" + extension }, Files(Path.Combine(mailbox, "Inbox", "Projects")));
                    byte[] bytes = File.ReadAllBytes(Path.Combine(mailbox, "Inbox", "Mail 2" + extension));
                    // MSG bytes are read as UTF-16 and the other types as UTF-8 to search for the
                    // parts.
                    string text = type == "MSG" ? Encoding.Unicode.GetString(bytes) : Encoding.UTF8.GetString(bytes);
                    foreach (string part in new[] { "Mail 2", "alice@example.com", "bob@example.com", "Body of Mail 2", "data.bin" })
                    {
                        Assert.Contains(part, text);
                    }
                    // For MSG the test doesn't check the Contacts and Calendar folders.
                    if (type != "MSG")
                    {
                        Assert.Empty(Files(Path.Combine(mailbox, "Contacts")));
                        Assert.Empty(Files(Path.Combine(mailbox, "Calendar")));
                    }
                }
            });
        }

        [Theory]
        [InlineData("VCF", "Contacts", "John Doe.vcf", "FN:John Doe")]
        [InlineData("VCS", "Calendar", "Team meeting.vcs", "SUMMARY:Team meeting")]
        public void SavesEachContactOrCalendarItemAndSkipsTheRest(string type, string folder, string file, string line)
        {
            Ui.Run(() =>
            {
                using (var sample = new Sample())
                {
                    string destination = sample.Destination();
                    // Each type should export only the item of its own kind: the contact for VCF
                    // and the appointment for VCS.
                    Save(Dialog(Window(sample.Store()), destination, type));

                    string mailbox = Path.Combine(destination, "Mailbox");
                    Assert.Equal(new[] { file }, Files(Path.Combine(mailbox, folder)));
                    Assert.Contains(line, File.ReadAllLines(Path.Combine(mailbox, folder, file)));
                    // No mail is exported, so Inbox stays empty, and so does the folder of the
                    // other kind.
                    Assert.Empty(Files(Path.Combine(mailbox, "Inbox")));
                    Assert.Empty(Files(Path.Combine(mailbox, folder == "Contacts" ? "Calendar" : "Contacts")));
                }
            });
        }

        [Fact]
        public void TheUnlicensedEditionSavesAtMostThirtyItemsOfAFolder()
        {
            Ui.Run(() =>
            {
                using (var sample = new Sample())
                {
                    string destination = sample.Destination();
                    // 32 mails are two more than the limit that the message states.
                    var window = Window(sample.Store(inboxMails: 32));
                    bool started = false;

                    // Save... on the window; in its dialog, Browse's folder, EML, then Save.
                    var shown = Ui.Answer(() => Ui.Call(window, "saveToolStripMenuItem_Click", null, EventArgs.Empty), form =>
                    {
                        var dialog = form as SaveostpstOptions;
                        // Message boxes are not the dialog, so onForm declines them and Answer
                        // closes them and records their texts in Shown.
                        if (dialog == null)
                        {
                            return false;
                        }
                        // On the first tick that sees the dialog, the folder and the type are
                        // chosen and the click is queued with BeginInvoke, so it runs after this
                        // tick's handler returns. Returning false keeps offering the dialog on
                        // later ticks.
                        if (!started)
                        {
                            started = true;
                            Choose(dialog, destination, "EML");
                            dialog.BeginInvoke(new MethodInvoker(() => Ui.Get<Button>(dialog, "buttonSave").PerformClick()));
                            return false;
                        }
                        // The dialog stays open until the completion text has been shown.
                        if (!Ui.Shown.Contains(Completed))
                        {
                            return false;
                        }
                        // Closing the dialog ends its modal loop, so the menu handler returns;
                        // returning true stops any further handling of the dialog.
                        dialog.Close();
                        return true;
                    });

                    // The edition notice comes before the completion message.
                    Assert.Equal(new[] { Edition, Completed }, shown);
                    // Only 30 of the 32 Inbox mails are saved.
                    Assert.Equal(30, Files(Path.Combine(destination, "Mailbox", "Inbox")).Length);
                }
            });
        }

        [Fact]
        public void StopEndsTheSaveBetweenMessagesAndClosesTheDialog()
        {
            Ui.Run(() =>
            {
                using (var sample = new Sample())
                {
                    string destination = sample.Destination();
                    // Two sources, "Mailbox" and "Second", both checked, so the second is still
                    // queued when the save is stopped.
                    var window = Sample.Window(sample.Store(), sample.Store("Second"));
                    foreach (TreeNode node in Ui.Get<TreeView>(window, "treeViewPST").Nodes)
                    {
                        node.Checked = true;
                    }
                    var dialog = Dialog(window, destination, "EML");
                    var close = Ui.Get<Button>(dialog, "buttonClose");
                    // The user presses Stop once the first message is saved.
                    Ui.Get<ToolStripStatusLabel>(dialog, "lblStatus").TextChanged += (s, e) =>
                    {
                        // The click happens only while the button reads "Stop", so later status
                        // changes don't click it again once its text has changed.
                        if (((ToolStripItem)s).Text.StartsWith("Saving Message : 1 of") && close.Text == "Stop")
                        {
                            close.PerformClick();
                        }
                    };

                    // A stopped save shows no message box.
                    Assert.Empty(Save(dialog));

                    // Stopping closes and disposes the dialog.
                    Assert.True(dialog.IsDisposed);
                    // Only the message saved before the click exists; Mail 2 and the later folders
                    // are not written.
                    Assert.Equal(new[] { "Mail 1.eml" }, Files(Path.Combine(destination, "Mailbox", "Inbox")));
                    Assert.False(Directory.Exists(Path.Combine(destination, "Mailbox", "Contacts")));
                    // The source queued after it is not opened.
                    Assert.False(Directory.Exists(Path.Combine(destination, "Second")));
                }
            });
        }
    }
}
