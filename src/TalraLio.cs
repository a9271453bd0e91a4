/*
 * Reads mail into the viewer form from three kinds of source and shows each message as a header
 * row in messageListView. If a folder's path is an existing directory, clsMboxMailReadData parses
 * every .msg file in it with MimeKitLite. For any other path it reads the file as an mbox stream,
 * splits it into messages at lines starting with "From ", writes each message to a temp file and
 * parses that file. For a PST folder, backgroundWorker5_DoWork wraps getMailList, which reads the
 * folder through Aspose.Email. The readers may run off the UI thread, so every control update goes
 * through Invoke when InvokeRequired, and results collect in form-level lists that are then
 * assigned to the folder object.
 */
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using MimeKitLite;
using Aspose.Email.Storage.Pst;
using Aspose.Email.Mapi;
using System.Linq;
using Aspose.Email;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;

namespace TalraLio
{
    public partial class TalraLio : Form
    {
        /// <summary>
        /// Fills currfolder with parsed messages and their header rows. If TreeNode.FullPath names
        /// an existing directory, its files are read one by one; any other path is opened as a
        /// single mbox file, so a path that doesn't exist fails in File.OpenText and ends in the
        /// message box at the bottom. Messages and headers are appended to tempMboxMessageList and
        /// tempMboxMessageHeaderList. This method never clears those lists, so anything they
        /// already held stays in front of the new entries.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void clsMboxMailReadData(clsFolderList currfolder)
        {
            try
            {
                if (System.IO.Directory.Exists(currfolder.TreeNode.FullPath))
                {
                    DirectoryInfo folder = new DirectoryInfo(currfolder.TreeNode.FullPath);
                    // All files are counted, not just .msg ones, and that count sets the progress
                    // range. An empty directory skips everything, including the assignment of the
                    // lists to currfolder.
                    var filecountmbx = folder.GetFiles().Count();
                    if (filecountmbx > 0)
                    {
                        // The same UI update appears twice: through Invoke when this runs on a
                        // thread other than the control's, and directly otherwise.
                        if (statusPanel.InvokeRequired)
                        {
                            statusPanel.Invoke(new MethodInvoker(delegate
                            { 
                                // Maximum is one above the file count because progressBar.Value is
                                // set to j before j is incremented, so values stay below it. For
                                // example, 5 files give Maximum 6 and values from 0 to 4.
                                progressBar.Maximum = filecountmbx + 1;
                                statusLabel.Text = "Reading " + currfolder.TreeNode.FullPath + "...";
                            }));
                        }
                        else
                        {
                            progressBar.Maximum = filecountmbx + 1;
                            statusLabel.Text = "Reading " + currfolder.TreeNode.FullPath + "...";
                        }
                        
                        if (filecountmbx > 0)
                        {
                            
                            // j counts only files that parsed and reached the increment below. It
                            // serves as both the row number stored in the header and the progress
                            // value; skipped or failed files don't advance it.
                            var j = 0;
                            foreach (var f in folder.GetFiles())
                            {
                                var extension = f.Extension;
                                // The extension test is an exact, case-sensitive string
                                // comparison, so only names ending in lowercase ".msg" are parsed
                                // and every other file is passed over.
                                if (extension == ".msg")
                                {
                                    try
                                    {
                                        // Any exception from here on for this file lands in the
                                        // empty catch at the end of the block, and the file is
                                        // skipped without notice. A message already added to
                                        // tempMboxMessageList before the failure stays there with
                                        // no matching header.
                                        Mime message = Mime.Parse(f.FullName);
                                        tempMboxMessageList.Add(message);
                                        clsMessageHeader tempheader = new clsMessageHeader();
                                        var from = "";
                                        var cc = "";
                                        var bcc = "";
                                        var to = "";
                                        var subject = "";
                                        var date = "";
                                        // Addresses and subject are gathered across every entity
                                        // of the message, not only the main one. Addresses from
                                        // all entities are appended in order, each followed by ";
                                        // ", while subject keeps the last non-null value seen.
                                        var messageMIMEEntities = message.MimeEntities;
                                        if (messageMIMEEntities != null)
                                        {
                                            foreach (var messagECE in messageMIMEEntities)
                                            {
                                                if (messagECE.From != null)
                                                {
                                                    try
                                                    {
                                                        foreach (var addr in messagECE.From)
                                                        {
                                                            if (addr != null)
                                                            {
                                                                try
                                                                {
                                                                    // If this cast throws, the inner catch ends only the
                                                                    // current iteration, so the rest of the address list
                                                                    // is still collected. The outer try covers failures
                                                                    // while enumerating the list itself.
                                                                    var maddre = (MailboxAddress)addr;
                                                                    if (maddre != null)
                                                                    {
                                                                        from = from + maddre.MailboxString + "; ";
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
                                                // Cc, Bcc and To below follow the same pattern as
                                                // From, each into its own string.
                                                if (messagECE.Cc != null)
                                                {
                                                    try
                                                    {
                                                        foreach (var addr in messagECE.Cc)
                                                        {
                                                            if (addr != null)
                                                            {
                                                                try
                                                                {
                                                                    var maddre = (MailboxAddress)addr;
                                                                    if (maddre != null)
                                                                    {
                                                                        cc = cc + maddre.MailboxString + "; ";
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
                                                if (messagECE.Bcc != null)
                                                {
                                                    try
                                                    {
                                                        foreach (var addr in messagECE.Bcc)
                                                        {
                                                            if (addr != null)
                                                            {
                                                                try
                                                                {
                                                                    var maddre = (MailboxAddress)addr;
                                                                    if (maddre != null)
                                                                    {
                                                                        bcc = bcc + maddre.MailboxString + "; ";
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
                                                if (messagECE.To != null)
                                                {
                                                    try
                                                    {
                                                        foreach (var addr in messagECE.To)
                                                        {
                                                            if (addr != null)
                                                            {
                                                                try
                                                                {
                                                                    var maddre = (MailboxAddress)addr;
                                                                    if (maddre != null)
                                                                    {
                                                                        to = to + maddre.MailboxString + "; ";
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
                                                // A later entity with a subject overwrites the one
                                                // taken from an earlier entity.
                                                if (messagECE.Subject != null)
                                                {
                                                    subject = messagECE.Subject;
                                                }
                                            }
                                            // The date comes from the main entity only and is
                                            // formatted by DateTime.ToString under the current
                                            // culture. If MimeEntities is null, the date stays an
                                            // empty string.
                                            date = message.MainEntity.Date.ToString();
                                        }
                                        // The flag becomes "Yes" if any attachment has a
                                        // Content-Disposition file name. Attachments identified
                                        // only by a content-type name don't count here, unlike in
                                        // the mbox branch below.
                                        tempheader.szATTSTAT = "No";
                                        foreach (var attfile in message.Attachments)
                                        {
                                            if (attfile.ContentDisposition_FileName != null)
                                            {
                                                tempheader.szATTSTAT = "Yes";
                                            }
                                        }
                                        tempheader.no = j;
                                        tempheader.szDate = date;
                                        tempheader.szFrom = from;
                                        tempheader.szTO = to;
                                        tempheader.szBCC = bcc;
                                        tempheader.szCC = cc;
                                        tempheader.szSubject = subject;
                                        // The delegate captures tempheader and j. Invoke waits for
                                        // the UI thread to run it, so it sees j as it is before
                                        // the increment below.
                                        if (messageListView.InvokeRequired)
                                        {
                                            messageListView.Invoke(new MethodInvoker(delegate
                                            {
                                                progressBar.Value = j;
                                                messageListView.AddObject(tempheader);
                                            }));
                                        }
                                        else
                                        {
                                            progressBar.Value = j;
                                            messageListView.AddObject(tempheader);
                                        }
                                        tempMboxMessageHeaderList.Add(tempheader);
                                        j++;
                                        // The status text reads MainEntity.Subject; if that call
                                        // throws, the catch below swallows it after the row has
                                        // already been added and j advanced.
                                        if (statusPanel.InvokeRequired)
                                        {
                                            statusPanel.Invoke(new MethodInvoker(delegate
                                            {
                                                statusLabel.Text = "Reading " + j + "/" + filecountmbx + " of Message:" + message.MainEntity.Subject.ToString() + "\nWait...";
                                            }));
                                        }
                                        else
                                        {
                                            statusLabel.Text = "Reading " + j + "/" + filecountmbx + " of Message:" + message.MainEntity.Subject.ToString() + "\nWait...";
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                        currfolder.MBOXMessageList = tempMboxMessageList;
                        currfolder.MBOXMessageHeaderList = tempMboxMessageHeaderList;
                    }
                }
                else
                {
                    // The mbox branch has no per-message try. One message that fails to write or
                    // parse aborts the whole read, goes to the message box below, and leaves
                    // currfolder's lists unassigned, even though the lists already hold the
                    // messages read before it.
                    string fileName = currfolder.TreeNode.FullPath;
                    // The reader is disposed when this block is left, also after an error.
                    using StreamReader sr = File.OpenText(fileName);
                    string s;
                    bool firstline = true;

                    // Every call reuses the same MBOXTEMP folder under the system temp path.
                    // DeleteDirectory empties it but keeps the folder, and CreateDirectory then
                    // does nothing if the folder is already there.
                    var tempdirectory = System.IO.Path.GetTempPath() + @"MBOXTEMP\";
                    if (System.IO.Directory.Exists(tempdirectory))
                    {
                        DeleteDirectory(tempdirectory);
                    }
                    System.IO.Directory.CreateDirectory(tempdirectory);
                    // buildingmessagrString holds the lines of the message being collected. count
                    // numbers the flushed messages and supplies both the temp file name and the
                    // header's no.
                    var buildingmessagrString = new System.Text.StringBuilder();
                    int count = 0;
                    clsMessageHeader tempheader = null;
                    // Lines are read one at a time, so the whole mbox file is never held in
                    // memory, only the message currently being built.
                    while (!sr.EndOfStream)
                    {
                        s = sr.ReadLine();
                        // The line that starts a new message is a trigger to flush the one
                        // collected so far; the test also fires on the last line of the stream, so
                        // the final message gets flushed there, with that last line appended first
                        // unless it starts a new message. A body line that itself starts with
                        // "From " also splits the message at that point.
                        if (s.StartsWith("From ") || sr.EndOfStream)
                        {
                            // On the very first line, usually the opening "From ", nothing is
                            // flushed and the line goes into the buffer. A stream of just one line
                            // therefore yields no message at all.
                            if (!firstline)
                            {
                                // A separator line isn't appended here, and the continue below
                                // keeps it out of the next buffer as well. As a result, only the
                                // first message's text begins with its "From " line. At the end of
                                // the stream, the last line is appended before the flush unless it
                                // is itself a separator.
                                if (!s.StartsWith("From "))
                                {
                                    buildingmessagrString.AppendLine(s);
                                }
                                var tempstring = buildingmessagrString.ToString();
                                // The "0.####E+0" format turns the counter into scientific
                                // notation for the file name: 0 becomes "0E+0", 15 becomes
                                // "1.5E+1" and 250 becomes "2.5E+2".
                                var tempsting1 = count.ToString("0.####E+0");
                                var tempfilename = tempdirectory + tempsting1 + ".msg";
                                // WriteAllText replaces any file of the same name. The message is
                                // then parsed back from that file, not from the string.
                                System.IO.File.WriteAllText(tempfilename, tempstring);
                                var from = "";
                                var cc = "";
                                var bcc = "";
                                var to = "";
                                var subject = "";
                                var date = "";
                                Mime message = Mime.Parse(tempfilename);
                                tempMboxMessageList.Add(message);
                                tempheader = new clsMessageHeader();
                                // Address and subject collection matches the directory branch,
                                // except for the handling of To below.
                                var messageMIMEEntities = message.MimeEntities;
                                if (messageMIMEEntities != null)
                                {
                                    foreach (var messagECE in messageMIMEEntities)
                                    {
                                        if (messagECE.From != null)
                                        {
                                            try
                                            {
                                                foreach (var addr in messagECE.From)
                                                {
                                                    if (addr != null)
                                                    {
                                                        try
                                                        {
                                                            var maddre = (MailboxAddress)addr;
                                                            if (maddre != null)
                                                            {
                                                                from = from + maddre.MailboxString + "; ";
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
                                        if (messagECE.Cc != null)
                                        {
                                            try
                                            {
                                                foreach (var addr in messagECE.Cc)
                                                {
                                                    if (addr != null)
                                                    {
                                                        try
                                                        {
                                                            var maddre = (MailboxAddress)addr;
                                                            if (maddre != null)
                                                            {
                                                                cc = cc + maddre.MailboxString + "; ";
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
                                        if (messagECE.Bcc != null)
                                        {
                                            try
                                            {
                                                foreach (var addr in messagECE.Bcc)
                                                {
                                                    if (addr != null)
                                                    {
                                                        try
                                                        {
                                                            var maddre = (MailboxAddress)addr;
                                                            if (maddre != null)
                                                            {
                                                                bcc = bcc + maddre.MailboxString + "; ";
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
                                        if (messagECE.To != null)
                                        {
                                            try
                                            {
                                                foreach (var addr in messagECE.To)
                                                {
                                                    if (addr != null)
                                                    {
                                                        try
                                                        {
                                                            var maddre = (MailboxAddress)addr;
                                                            if (maddre != null)
                                                            {
                                                                // Every "<" is removed from the To address text. If
                                                                // the entity's To list has exactly one address, to
                                                                // is set to that address alone with no trailing ";
                                                                // ", which replaces anything earlier entities put
                                                                // there; otherwise each address is appended with ";
                                                                // ".
                                                                var todress = maddre.MailboxString;
                                                                todress = todress.Replace("<", "");

                                                                if (messagECE.To.Count == 1)
                                                                {
                                                                    to = todress;
                                                                }
                                                                else
                                                                {
                                                                    to = to + todress + "; ";
                                                                }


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
                                        if (messagECE.Subject != null)
                                        {
                                            subject = messagECE.Subject;
                                        }
                                    }
                                    // The date is compared, through the same ToString, with the
                                    // default DateTime value that Date holds when the header gave
                                    // none. In that case checkdate searches the raw message text,
                                    // so the default is replaced by a date found there or by the
                                    // current time.
                                    date = message.MainEntity.Date.ToString();
                                    if (date == new DateTime().ToString())
                                    {
                                        date = checkdate(tempstring).ToString();
                                    }
                                }
                                tempheader.szATTSTAT = "No";
                                // Here an attachment counts if it has either a Content-Disposition
                                // file name or a Content-Type name.
                                foreach (var attfile in message.Attachments)
                                {
                                    if (attfile.ContentDisposition_FileName != null
                                        || attfile.ContentType_Name != null)
                                    {
                                        tempheader.szATTSTAT = "Yes";
                                    }
                                }
                                // The row number is count, which matches the temp file name of the
                                // same message.
                                tempheader.no = count;
                                tempheader.szDate = date;
                                tempheader.szFrom = from;
                                tempheader.szSubject = subject;
                                tempheader.szTO = to;
                                tempheader.szBCC = bcc;
                                tempheader.szCC = cc;
                                // Unlike the directory branch, no progress value or per-message
                                // status is set here; only the row is added.
                                if (messageListView.InvokeRequired)
                                {

                                    messageListView.Invoke(new MethodInvoker(delegate
                                    {
                                        messageListView.AddObject(tempheader);
                                    })); ;
                                }
                                else
                                {
                                    messageListView.AddObject(tempheader);
                                }
                                tempMboxMessageHeaderList.Add(tempheader);

                                // Remove(0, Length) empties the builder for the next message. The
                                // continue then skips the append below, so the separator line just
                                // read is dropped.
                                buildingmessagrString.Remove(0, buildingmessagrString.Length);
                                count++;
                                continue;
                            }
                        }
                        // Ordinary lines, and the very first line of the stream, are collected
                        // here; firstline becomes false after that first append.
                        buildingmessagrString.AppendLine(s);
                        firstline = false;
                    }
                    currfolder.MBOXMessageList = tempMboxMessageList;
                    currfolder.MBOXMessageHeaderList = tempMboxMessageHeaderList;
                }
            }
            catch (Exception ee)
            {
                // Only the exception's message is shown. The form-level lists keep whatever was
                // added before the failure.
                MessageBox.Show(ee.Message);
            }
        }
        /// <summary>
        /// Searches raw message text for the first case-insensitive match of a time, a one- or
        /// two-digit day, an English month name or three-letter abbreviation, and a four-digit
        /// year, in that order. The time is either 12-hour with AM or PM, or 24-hour with a
        /// two-digit hour, with optional minutes and seconds. The match is parsed with
        /// DateTime.TryParse under the current culture. Both a missing match and a failed parse
        /// return DateTime.Now, so a caller can't tell a recovered date from the fallback.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private DateTime checkdate(string stringmessgae)
        {
            string pattern = @"(((0?[1-9]|1[012])(:[0-5]\d){0,2} (AM|PM))|(([01]\d|2[0-3])(:[0-5]\d){0,2})) \d{1,2} (January|February|March|April|May|June|July|August|September|October|November|December|Jan|Feb|Mar|Apr|May|Jun|Jul|Aug|Sep|Oct|Nov|Dec) \d{4}";

            Match m = Regex.Match(stringmessgae, pattern,
                                    RegexOptions.IgnoreCase);

            if (m.Success)
            {
                string date = m.Value;
                DateTime temp;
                if (DateTime.TryParse(date, out temp))
                    return temp;
                return DateTime.Now;
            }
            else
                return DateTime.Now;
        }
        /// <summary>
        /// Empties path recursively. Files go first, then each subdirectory is emptied by a
        /// recursive call and removed, which is why the non-recursive DirectoryInfo.Delete can
        /// succeed; the directory at path itself is kept. An exception at any level is swallowed by
        /// that level's catch and ends its remaining work, leaving the rest of the entries in
        /// place.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DeleteDirectory(string path)
        {
            try
            {
                DirectoryInfo current = new DirectoryInfo(path);

                foreach (FileInfo file in current.GetFiles())
                {
                    file.Delete();
                }

                foreach (DirectoryInfo subdirectory in current.GetDirectories())
                {
                    DeleteDirectory(subdirectory.FullName);
                    subdirectory.Delete();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Expects value to be an object array and returns the string form of its first element;
        /// null gives an empty string. Any other type throws InvalidCastException, an empty array
        /// throws IndexOutOfRangeException, and a null first element throws NullReferenceException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static string GetInfo(object value)
        {
            if (value == null)
                return "";

            return ((object[])value)[0].ToString();
        }
        /// <summary>
        /// Decodes base64 text to bytes and reads them as UTF-8. Convert.FromBase64String throws
        /// FormatException on text that isn't valid base64, and byte sequences that aren't valid
        /// UTF-8 become replacement characters.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string Base64Decode(string base64EncodedData)
        {
            byte[] data = Convert.FromBase64String(base64EncodedData);
            return System.Text.Encoding.UTF8.GetString(data); // UTF8 value in readable form 
        } 

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string GetBodyFromEML(string tempfilename)
        {
            var str = "";
            return str;
        }

        /// <summary>
        /// Runs as a BackgroundWorker DoWork handler, so on a thread-pool thread. It locks the
        /// folder tree, shows the progress bar and stop button, reads currentFolder through
        /// getMailList, then restores the UI. Blocks style makes the bar show Value during the
        /// read; afterwards it goes back to Marquee and is hidden.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void backgroundWorker5_DoWork(object sender, DoWorkEventArgs e)
        {
            if (treeViewPST.InvokeRequired)
            {
                treeViewPST.Invoke(new MethodInvoker(delegate
                {
                    treeViewPST.Enabled = false;
                    progressBar.Visible = true;
                    stopButton.Visible = true;
                    progressBar.Style = ProgressBarStyle.Blocks;
                }));
            }
            else
            {
                treeViewPST.Enabled = false;
                progressBar.Visible = true;
                stopButton.Visible = true;
                progressBar.Style = ProgressBarStyle.Blocks;
            }
            // getMailList catches its own exceptions, so the UI restore below runs even when the
            // read failed.
            getMailList(currentFolder);

            if (treeViewPST.InvokeRequired)
            {
                treeViewPST.Invoke(new MethodInvoker(delegate
                {
                    treeViewPST.Enabled = true;
                    stopButton.Visible = false;
                    progressBar.Style = ProgressBarStyle.Marquee;
                    progressBar.Visible = false;
                }));
            }
            else
            {
                treeViewPST.Enabled = true;
                stopButton.Visible = false;
                progressBar.Style = ProgressBarStyle.Marquee;
                progressBar.Visible = false;
            }
        }
        /// <summary>
        /// Reads the messages of one PST folder into header rows. The file at pstFilePath is opened
        /// fresh on each call, stored in the personalStorage field and disposed when the using
        /// block ends, so the object left in that field is already disposed when this returns.
        /// Messages and headers are appended to tempMessageList and tempMessageHeaderList, which
        /// are not cleared here, and both lists are assigned to the folder even if the folder
        /// lookup returns null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void getMailList(clsFolderList currfolderInfo)
        {
            try
            {
                using (personalStorage = PersonalStorage.FromFile(pstFilePath))
                {
                    // The folder is looked up by its EntryId in this newly opened storage. A null
                    // result skips the reading but not the list assignment below.
                    var folderInfo = personalStorage.GetFolderById(currfolderInfo.folderInfo.EntryId);
                    if (folderInfo != null)
                    {

                        // The messages are enumerated inside the using block, while the storage is
                        // still open.
                        var messages = folderInfo.EnumerateMapiMessages();
                        if (treeViewPST.InvokeRequired)
                        {
                            treeViewPST.Invoke(new MethodInvoker(delegate
                                {
                                    // Maximum is ContentCount + 1 because Value is set to j before
                                    // its increment, so values start at 0 and stay below it.
                                    progressBar.Maximum = folderInfo.ContentCount + 1;
                                    statusLabel.Text = "Reading " + folderInfo.RetrieveFullPath().ToString() + "...";
                                }));
                        }
                        else
                        {
                            progressBar.Maximum = folderInfo.ContentCount + 1;
                            statusLabel.Text = "Reading " + folderInfo.RetrieveFullPath().ToString() + "...";
                        }
                        if (folderInfo.ContentCount > 0)
                        {
                            var j = 0;
                            // The total is read once and shown in each status line; j counts only
                            // messages that got through to the increment.
                            Int32 temptotal = folderInfo.ContentCount;

                            foreach (MapiMessage message in messages)
                            {
                                
                                try
                                {
                                    // The message is added before its header is built. If anything
                                    // below throws, the empty catch skips the row, but the message
                                    // stays in tempMessageList.
                                    tempMessageList.Add(message);
                                    ExMailHeaderClass tempheader = new ExMailHeaderClass();

                                    if (message.Attachments.Count > 0)
                                        tempheader.szATTSTAT = "Yes";
                                    else
                                        tempheader.szATTSTAT = "No";
                                    tempheader.szNo = j;
                                    // DeliveryTime is formatted by DateTime.ToString under the
                                    // current culture.
                                    tempheader.szDate = message.DeliveryTime.ToString();
                                    tempheader.szFrom = message.SenderName;
                                    tempheader.szTYPE = message.MessageClass;
                                    // szFrom is the sender name, followed by the sender address in
                                    // parentheses when that address is neither null nor empty. The
                                    // equality test is false for null, so the null check after it
                                    // still filters a null address.
                                    if (!(message.SenderEmailAddress == "") && message.SenderEmailAddress != null)
                                    { tempheader.szFrom = tempheader.szFrom + " (" + message.SenderEmailAddress + ")"; }
                                    tempheader.szSubject = message.Subject;
                                    // The row and the progress value are set in one delegate.
                                    // Invoke waits for the UI thread, so the captured j is the
                                    // value before the increment.
                                    if (messageListView.InvokeRequired)
                                    {
                                        messageListView.Invoke(new MethodInvoker(delegate
                                        {
                                            progressBar.Value = j;
                                            messageListView.AddObject(tempheader);
                                        }));
                                    }
                                    else
                                    {
                                        progressBar.Value = j;
                                        messageListView.AddObject(tempheader);
                                    }
                                    tempMessageHeaderList.Add(tempheader);
                                    j++;
                                    if (treeViewPST.InvokeRequired)
                                    {
                                        treeViewPST.Invoke(new MethodInvoker(delegate
                                       {
                                           // The status text changes only for messages with a
                                           // subject; a message without one leaves the previous
                                           // text in place.
                                           if (message.Subject != null)
                                           {
                                               statusLabel.Text = "Reading " + j + "/" + temptotal + " of Message:" + message.Subject.ToString() + "\nPlease Wait ..";
                                           }
                                       }));
                                    }
                                    else
                                    {
                                        if (message.Subject != null)
                                        {
                                            statusLabel.Text = "Reading " + j + "/" + temptotal + " of Message:" + message.Subject.ToString() + "\nPlease Wait ..";
                                        }
                                    }
                                }
                                catch
                                {
                                }
                                // stopReading is checked after every message, including failed
                                // ones. Setting it ends the loop, and the messages read so far are
                                // still assigned to the folder below.
                                if (stopReading)
                                {
                                    break;
                                }
                            }
                        }

                    }
                    currfolderInfo.MessageList = tempMessageList;
                    currfolderInfo.MessageHeaderList = tempMessageHeaderList;
                }
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
            // This reset runs after both success and failure. It clears progressLabel, while
            // statusLabel keeps its last text.
            if (statusPanel.InvokeRequired)
            {
                statusPanel.Invoke(new MethodInvoker(delegate
                {
                    progressBar.Value = 0;
                    progressLabel.Text = "";
                }));
            }
            else
            {
                progressBar.Value = 0;
                progressLabel.Text = "";
            }
        }
        /// <summary>
        /// Finds the entry in mailboxFolderTreeList that belongs to mnode by comparing TreeNode
        /// references, so only that exact node instance matches and the first match wins.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        ExMailBoxFolderTreeClass getFolderInfo(TreeNode mnode)
        {
            var messageHeaderLIst = new ExMailBoxFolderTreeClass();
            // The entry whose tree node is mnode is returned; when there is none, a new, empty
            // object is returned.
            foreach (ExMailBoxFolderTreeClass msgHeaderList in mailboxFolderTreeList)
            {
                if (msgHeaderList.TreeNode == mnode)
                {
                    messageHeaderLIst = msgHeaderList;
                    break;
                }
            }
            return messageHeaderLIst;
        }

        /// <summary>
        /// Copies a node's new checked state to all of its descendants. BeginUpdate and EndUpdate
        /// hold off repainting while many nodes change. Setting Checked in code raises AfterCheck
        /// again, so this handler also runs for each descendant, nested inside the outer call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void treeViewPST_AfterCheck(object sender, TreeViewEventArgs e)
        {
            treeViewPST.BeginUpdate();
            if (e.Node.Checked)
            {
                CheckTree(e.Node, true);
            }

            else
            {
                CheckTree(e.Node, false);
            }
            treeViewPST.EndUpdate();
        }
        /// <summary>
        /// Sets choice on every node below mnode, depth first. The result is false in every case: a
        /// leaf returns false, and a node returns true only if a child's call did, which never
        /// happens, so the early return never cuts the walk short.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool CheckTree(TreeNode mnode, bool choice)
        {
            if (mnode.Nodes.Count == 0)
                return false;
            else
            {
                foreach (TreeNode tn in mnode.Nodes)
                {
                    tn.Checked = choice;
                    if (CheckTree(tn, choice))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Replaces every case-insensitive match of seacrhString in html with replaceString. The
        /// search text is a regular expression, so characters such as "." or "(" act as pattern
        /// syntax, and "$" sequences in replaceString are substitutions. An invalid pattern throws
        /// ArgumentException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string getCleanText(string html, string seacrhString, string replaceString)
        {
            html = Regex.Replace(html, seacrhString, replaceString,
                                     RegexOptions.IgnoreCase);
            return html;
        }

        /// <summary>
        /// Prepares the form once it loads: it sets the list-view subitem fonts, hides the stop
        /// button until a PST read starts, and configures both image lists. It then builds the tree
        /// menu, stores the form in mainWindow before ListMessageToTreeView runs, and enables the
        /// maximize box.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void TalraLio_Load(object sender, EventArgs e)
        {
            this.SetListViewSubItemFonts(messageListView);

            stopButton.Visible = false;
            // ColorDepth and ImageSize are set before IconListManager receives the lists, because
            // changing either on an ImageList that already holds images discards those images.
            smallImageList.ColorDepth = ColorDepth.Depth32Bit;
            largeImageList.ColorDepth = ColorDepth.Depth32Bit;
            smallImageList.ImageSize = new Size(16, 16);
            largeImageList.ImageSize = new Size(16, 16);

            //Init the Icon Manager
            iconListManager = new IconListManager(smallImageList, largeImageList);
            iconListView.SmallImageList = smallImageList;
            iconListView.LargeImageList = largeImageList;
            PopulateTreeMenu();
            mainWindow = this;
            ListMessageToTreeView();
            MaximizeBox = true;
        }
        /// <summary>
        /// Writes Buffer to strPath, creating the file or truncating an existing one through
        /// FileMode.Create. Returns true once the bytes are written and the file closed. Any
        /// exception, such as a missing folder or a null Buffer, is written to the console and
        /// gives false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool WriteToFile(string strPath, Byte[] Buffer)
        {
            try
            {
                // Create a file
                FileStream newFile = new FileStream(strPath, FileMode.Create, FileAccess.Write);

                // Write data to the file
                newFile.Write(Buffer, 0, Buffer.Length);

                // Close file
                newFile.Close();
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: {0}", ex.ToString());
            }
            return false;
        }

    }
}
