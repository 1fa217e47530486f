using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Blocktool_Super_Deluxe;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The main window driven as a user drives it: its menu items are clicked, and a timer on the
    /// test's thread answers the modal dialogs that they open.
    /// </summary>
    class Session : IDisposable
    {
        public static readonly string Dir = Application.StartupPath;
        /// <summary>
        /// xunit's runner waits on a Task.Delay as the process exits; Mono aborts when that is the
        /// first use of its timers, so one is used first here.
        /// </summary>
        static readonly bool timers = System.Threading.Tasks.Task.Delay(1).Wait(1000);
        public readonly Main Main;
        /// <summary>Each message box shown, as "caption: text".</summary>
        public readonly List<string> Messages = new List<string>();
        /// <summary>The files that the next open dialogs are answered with.</summary>
        public readonly Queue<string> Files = new Queue<string>();
        readonly Timer timer = new Timer();

        /// <summary>
        /// Opens the window; a fresh session first removes the database and records that earlier tests left in the program's
        /// folder.
        /// </summary>
        public Session(bool fresh = true)
        {
            if (fresh)
                foreach (string f in Directory.GetFiles(Dir, "*.*").Where(f => new[] { ".db", ".dbk", ".dsc" }.Contains(Path.GetExtension(f))))
                    File.Delete(f);
            timer.Interval = 50;
            timer.Tick += Answer;
            timer.Start();
            Main = new Main();
            Main.Show();
        }

        public void Click(string name)
        {
            // Mono's Find does not look into the menus' drop-downs.
            Main.MainMenuStrip.Items.OfType<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.Find(name, false)).First().PerformClick();
        }

        public T Get<T>(string name) where T : Control
        {
            return (T)Main.Controls.Find(name, true)[0];
        }

        public void Press(string button)
        {
            Get<Button>(button).PerformClick();
        }

        public void Open(string path)
        {
            Files.Enqueue(path);
            Click("openROMToolStripMenuItem");
        }

        void Answer(object sender, EventArgs e)
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
            {
                if (f.GetType().Name == "MessageBoxForm")
                {
                    Messages.Add(f.Text + ": " + f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                    f.Close();
                }
                else if (f != Main && Files.Count > 0)
                {
                    ComboBox name = AllControls(f).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.Text == "");
                    name.Text = Files.Dequeue();
                    AllControls(f).OfType<Button>().First(b => b.Text == "Open").PerformClick();
                }
            }
        }

        static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control child in AllControls(c))
                    yield return child;
            }
        }

        /// <summary>
        /// A 1 MiB image behind a 0x200 byte header of 0xAB, with "Lunar Magic" where the editor
        /// leaves it.
        /// </summary>
        public static string WriteROM(string name, int length = 0x100200, int lmoffset = 0x7F0A0)
        {
            byte[] data = new byte[length];
            for (int i = 0; i < 0x200; i++)
                data[i] = 0xAB;
            Encoding.ASCII.GetBytes("Lunar Magic").CopyTo(data, 0x200 + lmoffset);
            string path = Path.Combine(Dir, name);
            File.WriteAllBytes(path, data);
            return path;
        }

        public void Dispose()
        {
            timer.Stop();
            Main.Close();
            Main.Dispose();
        }
    }
}
