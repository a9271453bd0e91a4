using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TalraLio.Tests
{
    // Drives the program's forms as a user would, on the test's thread: message boxes and other
    // modal forms are answered by a WinForms timer, which ticks inside their modal loops.
    static class Ui
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        // Runs every test body on one UI thread, as the program runs on its main thread.
        public static void Run(Action body)
        {
            Exception error = null;
            var done = new ManualResetEventSlim();
            work.Add(() =>
            {
                try
                {
                    body();
                }
                catch (Exception e)
                {
                    error = e;
                }
                done.Set();
            });
            done.Wait();
            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        static readonly Thread uiThread = UiThread();

        static Thread UiThread()
        {
            var thread = new Thread(() =>
            {
                foreach (Action action in work.GetConsumingEnumerable())
                {
                    action();
                }
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return thread;
        }

        public static T Get<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, Any).GetValue(owner);
        }

        public static void Set(object owner, string name, object value)
        {
            owner.GetType().GetField(name, Any).SetValue(owner, value);
        }

        public static object Call(object owner, string name, params object[] args)
        {
            return owner.GetType().GetMethod(name, Any).Invoke(owner, args);
        }

        public static bool IsMessageBox(Form form)
        {
            return form.GetType().Name == "MessageBoxForm";
        }

        public static string MessageText(Form form)
        {
            return (string)form.GetType().GetField("msgbox_text", Any).GetValue(form);
        }

        // The texts of the message boxes closed by the running Answer, in order.
        public static List<string> Shown = new List<string>();

        // Runs action, then pumps until the condition holds, while a timer hands every open form
        // to onForm, which returns true once it has dealt with that form. Message boxes (of any
        // thread) are closed and their texts returned, unless onForm deals with them first.
        public static List<string> Answer(Action action, Func<Form, bool> onForm = null, Func<bool> until = null)
        {
            var texts = Shown = new List<string>();
            var done = new HashSet<Form>();
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            var watch = Stopwatch.StartNew();
            timer.Tick += (s, e) =>
            {
                if (watch.Elapsed.TotalSeconds > 60)
                {
                    // A form that never closes fails the test instead of hanging it.
                    texts.Add("timed out");
                    Application.OpenForms.Cast<Form>().ToList().ForEach(form => form.Close());
                }
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (done.Contains(form) || !form.Visible)
                    {
                        continue;
                    }
                    if (onForm != null && onForm(form))
                    {
                        done.Add(form);
                    }
                    else if (IsMessageBox(form))
                    {
                        done.Add(form);
                        texts.Add(MessageText(form));
                        if (form.InvokeRequired)
                        {
                            form.BeginInvoke(new MethodInvoker(form.Close));
                        }
                        else
                        {
                            form.Close();
                        }
                    }
                }
            };
            timer.Start();
            try
            {
                action();
                if (until != null)
                {
                    Pump(until);
                }
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            return texts;
        }

        // Pumps the message loop until the condition holds.
        public static void Pump(Func<bool> until, int seconds = 120)
        {
            var watch = Stopwatch.StartNew();
            while (!until())
            {
                Assert.True(watch.Elapsed.TotalSeconds < seconds, "timed out");
                Application.DoEvents();
                Thread.Sleep(5);
            }
            Application.DoEvents();
        }

        // The texts of a list view's rows, column by column, as the view shows them.
        public static List<string[]> Rows(ListView view)
        {
            var rows = new List<string[]>();
            for (int i = 0; i < view.VirtualListSize; i++)
            {
                rows.Add(view.Items[i].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(x => x.Text).ToArray());
            }
            return rows;
        }
    }
}
