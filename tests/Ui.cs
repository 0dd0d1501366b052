using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Test set-up shared by every test: a scratch registry and the answering of modal forms.</summary>
    public abstract class Ui
    {
        public static readonly string Scratch = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "rms-tests-" + Guid.NewGuid().ToString("N"));
        public const string Rms = @"SOFTWARE\Microsoft\Retail Management System";

        static Ui()
        {
            System.IO.Directory.CreateDirectory(Scratch);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Scratch);
        }

        /// <summary>The message of each message box and the title of each other form shown during the last Run.</summary>
        public List<string> Shown = new List<string>();

        protected Ui()
        {
            Registry.LocalMachine.CreateSubKey("SOFTWARE\\Microsoft").DeleteSubKeyTree("Retail Management System", false);
        }

        public static RegistryKey Key(string sub) => Registry.LocalMachine.CreateSubKey(Rms + "\\" + sub);

        /// <summary>Runs act; each modal form that opens meanwhile is handed to the next step
        /// (message boxes are recorded in Shown); a form with no step left is cancelled.</summary>
        public void Run(Action act, params Action<Form>[] steps)
        {
            Shown.Clear();
            var handled = new HashSet<Form>();
            int next = 0;
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!f.Modal || !f.Visible || !f.Enabled || handled.Contains(f))
                        continue;
                    handled.Add(f);
                    var text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    Shown.Add(text != null ? (string)text.GetValue(f) : f.Text);
                    Action<Form> step = next < steps.Length ? steps[next++] : (x => x.DialogResult = DialogResult.Cancel);
                    f.BeginInvoke(step, f);
                }
            };
            timer.Start();
            try { act(); }
            finally { timer.Stop(); timer.Dispose(); }
        }

        public static void Ok(Form f) => f.DialogResult = DialogResult.OK;
        public static void Yes(Form f) => f.DialogResult = DialogResult.Yes;
        public static void No(Form f) => f.DialogResult = DialogResult.No;

        public static T Get<T>(object o, string name) where T : class
        {
            for (var t = o.GetType(); ; t = t.BaseType)
            {
                var f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (f != null)
                    return (T)f.GetValue(o);
            }
        }

        public static void Click(object form, string button) => Get<Button>(form, button).PerformClick();
    }
}
