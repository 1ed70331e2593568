using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DradaTec.Tests
{
    /// <summary>
    /// Runs commands through the host stand-in's plumbing and answers the modal dialogs they open
    /// (../shared/testing.md): each answer waits for its kind of dialog, in order.
    /// </summary>
    public static class TestSupport
    {
        public static readonly string Repo = FindRepo();
        public static readonly List<string> Messages = new List<string>();
        private static readonly Queue<Func<Form, bool>> answers = new Queue<Func<Form, bool>>();
        private static Timer timer;

        static TestSupport()
        {
            // The add-in must be the one the tests reference, so the host finds it loaded.
            typeof(directory).Assembly.GetName();
        }

        private static string FindRepo()
        {
            string dir = Path.GetDirectoryName(typeof(TestSupport).Assembly.Location);
            while (!Directory.Exists(Path.Combine(dir, "stubs"))) dir = Path.GetDirectoryName(dir);
            return dir;
        }

        /// <summary>A fresh empty folder under the system's temp folder.</summary>
        public static string NewFolder(string name)
        {
            string dir = Path.Combine(Path.GetTempPath(), "dradatec-tests", name + "-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static Document OpenSample() { return RevitStandIn.Model.Open(Path.Combine(Repo, "stubs", "sample", "model.txt")); }

        /// <summary>The built solver stand-in, to be copied under a solver program's name.</summary>
        public static readonly string SolverExe = Path.Combine(Repo, "stubs", "Solver", "bin", "Debug", "net48", "Solver.exe");

        /// <summary>Waits up to 20 s for a file to hold a text (a program started without waiting writes it).</summary>
        public static string WaitFor(string path, string text)
        {
            for (int i = 0; i < 200; i++)
            {
                if (File.Exists(path) && File.ReadAllText(path).Contains(text)) return File.ReadAllText(path);
                System.Threading.Thread.Sleep(100);
            }
            return File.Exists(path) ? File.ReadAllText(path) : "";
        }

        /// <summary>Runs a command as a ribbon button does, with the answers queued before.</summary>
        public static Result Run(Document document, string className)
        {
            string message;
            StartAnswering();
            try { return RevitHost.Program.Run(document, "DradaTec." + className, out message); }
            finally { StopAnswering(); }
        }

        public static void AnswerFolder(string path)
        {
            answers.Enqueue(form =>
            {
                FolderBrowserDialog dialog = Owner(form) as FolderBrowserDialog;
                if (dialog == null) return false;
                dialog.SelectedPath = path;
                form.DialogResult = DialogResult.OK;
                return true;
            });
        }

        public static void AnswerFile(string path)
        {
            answers.Enqueue(form =>
            {
                FileDialog dialog = Owner(form) as FileDialog;
                if (dialog == null) return false;
                Control box = (Control)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
                box.Text = path;
                form.AcceptButton.PerformClick();
                return true;
            });
        }

        /// <summary>Cancels the next folder or file dialog.</summary>
        public static void AnswerCancel()
        {
            answers.Enqueue(form =>
            {
                if (!(Owner(form) is CommonDialog)) return false;
                form.DialogResult = DialogResult.Cancel;
                return true;
            });
        }

        /// <summary>Closes the next message box (its text goes to Messages), or any other window by its close.</summary>
        public static void AnswerMessage()
        {
            answers.Enqueue(form =>
            {
                if (form.GetType().Name != "MessageBoxForm") return false;
                Messages.Add(MessageText(form));
                form.AcceptButton.PerformClick();
                return true;
            });
        }

        /// <summary>Closes the next window of the given type once it is shown.</summary>
        public static void AnswerWindow<T>(Action<T> look = null) where T : Form
        {
            answers.Enqueue(form =>
            {
                T window = form as T;
                if (window == null || !window.Visible) return false;
                if (look != null) look(window);
                window.Close();
                return true;
            });
        }

        public static void StartAnswering()
        {
            if (timer != null) return;
            timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                if (answers.Count == 0) return;
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    if (answers.Peek()(form)) { answers.Dequeue(); return; }
            };
            timer.Start();
        }

        public static void StopAnswering()
        {
            if (timer != null) timer.Dispose();
            timer = null;
            Assert.True(answers.Count == 0, answers.Count + " dialog answers were not used");
        }

        private static object Owner(Form form)
        {
            FieldInfo owner = form.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance);
            return owner == null ? null : owner.GetValue(form);
        }

        private static string MessageText(Form form)
        {
            FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            return text == null ? form.Text : (string)text.GetValue(form);
        }
    }
}
