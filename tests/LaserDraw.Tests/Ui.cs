using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using LaserDraw;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LaserDraw.Tests
{
    /// <summary>
    /// Runs Form1.form1 on one STA thread, as Program.Main does, and lets the tests call its
    /// handlers and read its controls there. Message boxes that the code opens are closed at once
    /// and their text is kept in Messages.
    /// </summary>
    static class Ui
    {
        public static readonly List<string> Messages = new List<string>();

        static Ui()
        {
            System.IO.File.Delete(IniPath);
            // A local, not a static of Ui: the UI thread may not touch Ui while this constructor runs.
            ManualResetEvent loaded = new ManualResetEvent(false);
            Thread t = new Thread(() =>
            {
                Form1 f = Form1.form1;
                // FormMein_Load is the first Load handler, so this one runs after it.
                f.Load += (s, e) => loaded.Set();
                System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 50 };
                closer.Tick += (s, e) => CloseMessageBoxes();
                closer.Start();
                Application.Run(f);
            });
            t.SetApartmentState(ApartmentState.STA);
            t.IsBackground = true;
            t.Start();
            loaded.WaitOne(TimeSpan.FromSeconds(60));
        }

        public static string IniPath
        {
            get { return System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LaserDraw.ini"); }
        }

        public static Form1 Form { get { return Form1.form1; } }

        static void CloseMessageBoxes()
        {
            foreach (Form f in new List<Form>(EnumForms()))
            {
                if (f.GetType().Name != "MessageBoxForm") continue;
                string text = (string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
                lock (Messages) Messages.Add(text);
                f.DialogResult = DialogResult.OK;
                f.Close();
            }
        }

        static IEnumerable<Form> EnumForms()
        {
            foreach (Form f in Application.OpenForms) yield return f;
        }

        /// <summary>Runs the action on the UI thread and rethrows what it throws.</summary>
        public static void Do(Action a)
        {
            Exception err = null;
            Form.Invoke((MethodInvoker)delegate { try { a(); } catch (Exception e) { err = e; } });
            if (err != null) throw new Exception("on the UI thread", err);
        }

        public static T Do<T>(Func<T> f)
        {
            T r = default(T);
            Do(() => { r = f(); });
            return r;
        }

        /// <summary>Calls a private member of Form1.form1 (a handler or a step of a job) on the UI thread.</summary>
        public static object Call(string name, params object[] args)
        {
            return Do(() =>
            {
                MethodInfo m = null;
                foreach (MethodInfo c in typeof(Form1).GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (c.Name == name && c.GetParameters().Length == args.Length) m = c;
                try { return m.Invoke(m.IsStatic ? null : Form, args); }
                catch (TargetInvocationException e) { throw e.InnerException; }
            });
        }

        /// <summary>Clicks a handler that takes (sender, EventArgs).</summary>
        public static object Click(string handler)
        {
            return Call(handler, Form, EventArgs.Empty);
        }

        public static T Get<T>(string field)
        {
            return Do(() => (T)typeof(Form1).GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(Form));
        }

        public static void Set(string field, object value)
        {
            Do(() => typeof(Form1).GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(Form, value));
        }

        public static string Text(string control)
        {
            return Do(() => Get<Control>(control).Text);
        }

        public static void SetText(string control, string text)
        {
            Do(() => { Get<Control>(control).Text = text; });
        }

        public static List<string> TakeMessages()
        {
            Do(() => Application.DoEvents());
            lock (Messages)
            {
                List<string> r = new List<string>(Messages);
                Messages.Clear();
                return r;
            }
        }
    }
}
