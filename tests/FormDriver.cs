using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace NordeBex.Tests
{
    /// <summary>
    /// Opens the real PolyUserForm as Program.Main does and drives its private handlers and fields
    /// by reflection, pumping the message loop while the form's timers and the device work.
    /// </summary>
    static class FormDriver
    {
        private const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, AnyInstance).GetValue(target);
        }

        public static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, AnyInstance).Invoke(target, args);
        }

        /// <summary>Runs an event handler of the form as its control would.</summary>
        public static void Raise(object target, string handler, EventArgs e = null)
        {
            Call(target, handler, target, e ?? EventArgs.Empty);
        }

        public static string Text(Form form, string control)
        {
            return Get<Control>(form, control).Text;
        }

        public static string Msg(PolyUserForm form, int code)
        {
            return Get<ISM_Device.ClassPoly>(form, "PolyModule").GetStringMsg(code);
        }

        public static bool WaitFor(Func<bool> done, int timeoutMs = 5000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            return done();
        }

        /// <summary>
        /// Shows the form; onDialog answers the wave-file dialog that the form opens when shown.
        /// </summary>
        public static PolyUserForm Open(Action<PolyFileListForm> onDialog)
        {
            PolyUserForm form = new PolyUserForm();
            bool answered = false;
            Timer answer = new Timer { Interval = 50 };
            answer.Tick += delegate
            {
                PolyFileListForm dialog = Application.OpenForms.OfType<PolyFileListForm>().FirstOrDefault();
                if (dialog == null || answered) return;
                answered = true;
                answer.Stop();
                try
                {
                    onDialog(dialog);
                }
                finally
                {
                    dialog.Close();
                }
            };
            answer.Start();
            form.Show();
            WaitFor(() => answered && Application.OpenForms.OfType<PolyFileListForm>().Any() == false);
            answer.Dispose();
            return form;
        }

        public static void Cancel(PolyFileListForm dialog)
        {
            Get<Button>(dialog, "buttonCancel").PerformClick();
        }

        public static string WriteWave(string folder, string name, string range = "400-720")
        {
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, "Model=TF-" + range + "\nSerial=SN-42\nPort=COM9\nRange=" + range + "\n");
            return path;
        }

        /// <summary>
        /// The dialog is cancelled with WaveFilePath already pointing at a wave file of the test,
        /// so the form's own timer connects; returns once the status shows the connection.
        /// </summary>
        public static PolyUserForm Connected(string range = "400-720")
        {
            string wave = WriteWave(Path.GetTempPath(), "nordebex-" + Guid.NewGuid() + ".wave", range);
            PolyUserForm form = Open(dialog =>
            {
                PolyUserForm.WaveFilePath = wave;
                Cancel(dialog);
            });
            if (!WaitFor(() => Text(form, "labelStatus") == Msg(form, 2)))
                throw new InvalidOperationException("not connected: " + Text(form, "labelStatus"));
            return form;
        }
    }
}
