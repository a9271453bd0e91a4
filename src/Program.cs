/*
 * Starts a Windows Forms application by showing a TalraLio form, and defines a plain holder for a
 * name, a path and two long counters. Each of the holder's four properties only reads or writes
 * its own private field.
 */
using System.Management;
using System.Windows.Forms;

using Microsoft.Win32;

namespace TalraLio
{
    // program start
    public static class Program
    {
        /// <summary>
        /// Windows Forms needs the main thread in a single-threaded apartment, so this attribute
        /// must stay on Main.
        /// </summary>
        [System.STAThread]
        static void Main()
        {
            // This must come before any control is created, so it has to run before the form is
            // constructed on the next line.
            Application.EnableVisualStyles();
            // Run blocks until this form closes, and then Main returns.
            Application.Run(new TalraLio());
        }
    }

    public class savingLogProgress
    {
        private string mailboxName;
        private string folderPath;
        /// <summary>
        /// Neither setter checks its value, so nothing stops this count from going negative or from
        /// exceeding the loaded count.
        /// </summary>
        private long loadedMessageCount;
        private long savedMessageCount;

        // mailbox name
        public string mailbox_name { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.mailboxName; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.mailboxName = value; } }

        // folder path
        public string folder_path { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.folderPath; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.folderPath = value; } }

        // loaded message count
        public long loaded_message_count { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.loadedMessageCount; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.loadedMessageCount = value; } }

        // saved message count
        public long saved_message_count { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return this.savedMessageCount; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { this.savedMessageCount = value; } }
    }
}
