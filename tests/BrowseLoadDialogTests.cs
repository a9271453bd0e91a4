/*
 * Tests the chooser that lists source files before they are loaded. It shows the list it is
 * handed, edits that same list in place through Remove and Remove All, and refuses OK on an empty
 * list. The main window changes only when OK succeeds. Some tests build the dialog directly with
 * Dialog; others go through the window's Open... handler with Open, which feeds button presses to
 * the chooser one step at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Welbelix;
using Xunit;
using MainWindow = TalraLio.TalraLio;

namespace TalraLio.Tests
{
    public class BrowseLoadDialogTests
    {
        /// <summary>
        /// Sets pd and sourceFileListData before Show; the first test checks that the view then
        /// holds one row per entry.
        /// </summary>
        static BrowseLoadDialog Dialog(List<sourceFileList> list)
        {
            var dialog = new BrowseLoadDialog();
            dialog.pd = new Product();
            dialog.sourceFileListData = list;
            dialog.Show();
            return dialog;
        }

        static List<sourceFileList> List(params string[] paths)
        {
            // One entry per path, in the given order; the dialog-only tests compare paths and
            // never read the files.
            return paths.Select(Sample.Source).ToList();
        }

        static void Click(Form form, string button)
        {
            // PerformClick runs the button's Click handler, so the dialog's own handlers do the
            // work.
            Ui.Get<Button>(form, button).PerformClick();
        }

        // Open... on the window, then each step in turn in the chooser, one at a time once no
        // message box is open; the last step closes the chooser.
        static List<string> Open(MainWindow window, params Action<BrowseLoadDialog>[] steps)
        {
            // The counter is captured by the callback, so across its calls each step runs once and
            // in order.
            int step = 0;
            return Ui.Answer(() => Ui.Call(window, "openToolStripMenuItem_Click", null, EventArgs.Empty), form =>
            {
                var dialog = form as BrowseLoadDialog;
                // Other forms, a run whose steps are used up, and any moment when a message box is
                // open are passed over, so no step presses a button beneath a pending message box.
                if (dialog == null || step == steps.Length || Application.OpenForms.Cast<Form>().Any(Ui.IsMessageBox))
                {
                    return false;
                }
                Action<BrowseLoadDialog> next = steps[step++];
                // The step is queued with BeginInvoke on the dialog rather than run inside the
                // callback, so it runs after the callback has returned.
                dialog.BeginInvoke(new MethodInvoker(() => next(dialog)));
                return false;
            });
        }

        static string[] Tree(MainWindow window)
        {
            return Ui.Get<TreeView>(window, "treeViewPST").Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
        }

        [Fact]
        public void ShowsTheListHandedInAndStartsAtTheTempPath()
        {
            Ui.Run(() =>
            {
                var list = List("/mail/one.pst", "/mail/two.mbox");
                var dialog = Dialog(list);

                // Same, not Equal: the dialog keeps the caller's list instance, which the Remove
                // tests rely on to see edits in place.
                Assert.Same(list, dialog.sourceFileListData);
                Assert.Equal(2, Ui.Get<FastObjectListView>(dialog, "sourceFileListView").GetItemCount());
                Assert.Equal(Path.GetTempPath(), dialog.EDBTempPath);
                Assert.Equal(Path.GetTempPath(), Ui.Get<TextBox>(dialog, "tempPathTextBox").Text);
                Assert.True(dialog.CancelProcess);
                dialog.Close();
            });
        }

        [Fact]
        public void RemoveDropsOnlyTheSelectedEntry()
        {
            Ui.Run(() =>
            {
                var list = List("/mail/one.pst", "/mail/two.mbox", "/mail/three.pst");
                var dialog = Dialog(list);
                var view = Ui.Get<FastObjectListView>(dialog, "sourceFileListView");

                // With no row selected, Remove leaves all three entries.
                Click(dialog, "removeButton");
                Assert.Equal(3, list.Count);

                // Selecting index 2 removes only /mail/three.pst, from both the list and the
                // view's rows.
                view.SelectedIndices.Add(2);
                Click(dialog, "removeButton");
                Assert.Equal(new[] { "/mail/one.pst", "/mail/two.mbox" }, list.Select(s => s.FilePath));
                Assert.Equal(2, Ui.Rows(view).Count);
                dialog.Close();
            });
        }

        [Fact]
        public void RemoveAllEmptiesTheListInPlace()
        {
            Ui.Run(() =>
            {
                var list = List("/mail/one.pst", "/mail/two.mbox");
                var dialog = Dialog(list);
                var view = Ui.Get<FastObjectListView>(dialog, "sourceFileListView");
                view.SelectedIndices.Add(1);

                // Remove All clears the list whatever is selected and keeps the same instance.
                Click(dialog, "removeAllButton");

                Assert.Same(list, dialog.sourceFileListData);
                Assert.Empty(list);
                Assert.Empty(Ui.Rows(view));
                dialog.Close();
            });
        }

        [Fact]
        public void OkNeedsAnEntryThenHandsTheListToTheWindow()
        {
            Ui.Run(() =>
            {
                using (var sample = new Sample())
                {
                    var window = Sample.Window(sample.Store("One"), sample.Store("Two"));
                    bool stayedOpen = false;

                    // OK after Remove All leaves the chooser visible with CancelProcess still
                    // true, and shown holds one entry; the third step then cancels.
                    var shown = Open(window,
                        d => Click(d, "removeAllButton"),
                        d => Click(d, "okButton"),
                        d =>
                        {
                            stayedOpen = d.Visible && d.CancelProcess;
                            Click(d, "cancelButton");
                        });
                    Assert.Single(shown);
                    Assert.True(stayedOpen);

                    // Removing row 0, the store One, then pressing OK reloads the window with only
                    // Two.
                    Open(window,
                        d =>
                        {
                            Ui.Get<FastObjectListView>(d, "sourceFileListView").SelectedIndices.Add(0);
                            Click(d, "removeButton");
                        },
                        d => Click(d, "okButton"));

                    Assert.Equal(new[] { "Two" }, Tree(window));
                    Assert.Equal("Inbox", Ui.Get<TreeView>(window, "treeViewPST").Nodes[0].Nodes[0].Text);
                    Assert.Equal(new[] { "Two" }, window.sourceFileListData.Select(s => s.FileName));
                }
            });
        }

        [Fact]
        public void CancelOrClosingLeavesTheWindowAsItWas()
        {
            Ui.Run(() =>
            {
                using (var sample = new Sample())
                {
                    var window = Sample.Window(sample.Store("One"), sample.Store("Two"));
                    List<sourceFileList> before = window.sourceFileListData;

                    // Remove All empties the chooser's list in place, yet before still holds two
                    // entries afterwards, so the chooser was handed a list other than the window's
                    // own; cancelling or closing leaves the window's list and tree as they were.
                    Open(window, d => Click(d, "removeAllButton"), d => Click(d, "cancelButton"));
                    Open(window, d => Click(d, "removeAllButton"), d => d.Close());

                    Assert.Same(before, window.sourceFileListData);
                    Assert.Equal(2, before.Count);
                    Assert.Equal(new[] { "One", "Two" }, Tree(window));
                }
            });
        }
    }
}
