// Drives the real Form1 the way a user does: shows it as Program.Main builds it, pumps its
// messages while waiting, and answers the modal dialogs it opens (message boxes, file dialogs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TeldaVik.Tests
{
    static class Ui
    {
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        public static Form1 Start(string path = "")
        {
            var form = new Form1(path);
            form.Show();
            Pump(100);
            return form;
        }

        public static T Get<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, All);
                if (f != null) return (T)f.GetValue(o);
                PropertyInfo p = t.GetProperty(name, All);
                if (p != null) return (T)p.GetValue(o);
            }
            throw new MissingMemberException(o.GetType().Name, name);
        }

        public static void Set(object o, string name, object value)
        {
            o.GetType().GetField(name, All).SetValue(o, value);
        }

        public static object Call(object o, string name, params object[] args)
        {
            MethodInfo m = o.GetType().GetMethods(All).First(x => x.Name == name && x.GetParameters().Length == args.Length);
            return m.Invoke(o, args);
        }

        /// <summary>Value of one of Form1's private enum devType members, e.g. "devA341".</summary>
        public static object Dev(string name)
        {
            return Enum.Parse(typeof(Form1).GetNestedType("devType", All), name);
        }

        public static void Pump(int ms)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static void WaitUntil(Func<bool> done, int ms = 30000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!done())
            {
                Assert.True(DateTime.Now < end, "timed out waiting");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>Waits until Form1's load thread has finished.</summary>
        public static void WaitLoaded(Form1 form)
        {
            Pump(50);
            WaitUntil(() => !Get<Thread>(form, "loadThread").IsAlive, 60000);
            // the current-settings table and the green bar come after the thread, on this one
            WaitUntil(() => !Get<PictureBox>(form, "gifBox").Visible);
            Pump(50);
        }

        /// <summary>
        /// Runs act while answering every dialog that opens: a message box is closed and its text
        /// recorded; other forms go to handle (which closes them), or are closed.
        /// </summary>
        public static List<string> Dialogs(Action act, Action<Form> handle = null)
        {
            var seen = new List<string>();
            var done = new HashSet<Form>();
            var existing = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (existing.Contains(f) || done.Contains(f) || !f.Visible || f is Form1) continue;
                    done.Add(f);
                    if (f.GetType().Name == "MessageBoxForm")
                    {
                        seen.Add((string)f.GetType().GetField("msgbox_text", All).GetValue(f));
                        f.Close();
                    }
                    else if (handle != null)
                    {
                        // later, so that a message box the handler opens meets this timer again
                        f.BeginInvoke(new Action(() => handle(f)));
                    }
                    else
                    {
                        f.Close();
                    }
                }
            };
            timer.Start();
            try
            {
                act();
                Pump(150);
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            return seen;
        }

        /// <summary>Answers a file dialog with path, or a message box, by closing it.</summary>
        public static Action<Form> FileAnswer(string path)
        {
            return f =>
            {
                object owner = f.GetType().GetField("owner", All)?.GetValue(f);
                if (owner is FileDialog)
                {
                    // first to the file's folder: Mono's dialog opens in the folder its config last
                    // saved, and refuses every name while that folder no longer exists
                    Call(Get<object>(owner, "mwfFileView"), "ChangeDirectory", null, System.IO.Path.GetDirectoryName(path));
                    Get<ComboBox>(owner, "fileNameComboBox").Text = path;
                    Descendants(f).OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open").PerformClick();
                }
                else
                {
                    f.Close();
                }
            };
        }

        /// <summary>Drops the file on a form through its drop handler, as the user's drag does.</summary>
        public static void Drop(Form f, string handler, string path)
        {
            var data = new DataObject(DataFormats.FileDrop, new[] { path });
            Call(f, handler, f, new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
        }

        public static IEnumerable<Control> Descendants(Control c)
        {
            foreach (Control k in c.Controls)
            {
                yield return k;
                foreach (Control d in Descendants(k)) yield return d;
            }
        }

        /// <summary>A string or byte[] of the program's Properties.Resources.</summary>
        public static dynamic Res(string name)
        {
            return new System.Resources.ResourceManager("TeldaVik.Properties.Resources", typeof(Form1).Assembly).GetObject(name);
        }

        public static ToolStripMenuItem Menu(Form1 form, string name)
        {
            return Get<ToolStripMenuItem>(form, name);
        }
    }
}

namespace TeldaVik.Tests
{
    static class Setup
    {
        /// <summary>Picks device, analog output, meter and pulses per unit as a user does.</summary>
        public static void Choose(Form1 form, int device, int analog, string meter, int ipf = 1)
        {
            Ui.Get<ComboBox>(form, "dropdownDevSelect").SelectedIndex = device;
            Ui.Get<ComboBox>(form, "anSelect").SelectedIndex = analog;
            ComboBox fm = Ui.Get<ComboBox>(form, "fmSelect");
            fm.SelectedIndex = fm.Items.IndexOf(meter);
            Ui.Get<ComboBox>(form, "colorSelect").SelectedIndex = 1;
            Ui.Get<NumericUpDown>(form, "ipfUPDN1").Value = ipf;
        }

        /// <summary>Fills point table grid ("linGrid" or "linGrid2") with (flow, frequency) rows after the zero row.</summary>
        public static void Points(Form1 form, string grid, params double[] flowFreq)
        {
            DataGridView g = Ui.Get<DataGridView>(form, grid);
            for (int i = 0; i < flowFreq.Length / 2; i++)
            {
                g.Rows[i + 1].Cells[1].Value = flowFreq[2 * i].ToString(System.Globalization.CultureInfo.InvariantCulture);
                g.Rows[i + 1].Cells[2].Value = flowFreq[2 * i + 1].ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        /// <summary>What applySettings computes for the selected device, without writing to it (the special export's path).</summary>
        public static Dictionary<string, string> Computed(Form1 form, bool encB = false)
        {
            List<Form1.simReg> list = Ui.Get<List<Form1.simReg>>(form, "exportList");
            list.Clear();
            Ui.Dialogs(() => Ui.Call(form, "applySettings", true, encB));
            return list.ToDictionary(r => r.regDesc, r => r.value);
        }
    }
}
