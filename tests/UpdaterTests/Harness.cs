using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using ThresherUltimateCustomerFWU;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UpdaterTests
{
    /// <summary>
    /// Runs the updater window on a UI thread of its own against the stand-in devices, set up as
    /// Program.Main does, and answers its message boxes.
    /// </summary>
    class Session : IDisposable
    {
        static readonly string control = Path.Combine(Path.GetTempPath(), "updater-tests-" + Process.GetCurrentProcess().Id + ".conf");

        public ConnHeadsetandUpdater Form;
        /// <summary>
        /// Texts of the message boxes answered so far.
        /// </summary>
        public List<string> Boxes = new List<string>();
        /// <summary>
        /// Answer to a message box by its text; None leaves it open for now.
        /// </summary>
        public Func<string, DialogResult> Answer = text => DialogResult.Cancel;
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        HashSet<Form> answered = new HashSet<Form>();

        /// <summary>
        /// Mono's WindowsFormsSynchronizationContext marshals to the thread that first made one,
        /// so every window of the run lives on this one thread.
        /// </summary>
        static BlockingCollection<Action> uiwork = new BlockingCollection<Action>();

        /// <summary>
        /// The UI thread gets a stack to spare: each progress report that waits in the queue while
        /// a ProgressChanged handler calls Application.DoEvents nests one handler deeper (about
        /// 6.5 KB under Mono), up to one level a packet written and verified, and Mono gives a new
        /// thread only 2 MB here.
        /// </summary>
        static Session()
        {
            Environment.SetEnvironmentVariable("AVSTUB_DEVICES", control);
            Thread ui = new Thread(() =>
            {
                foreach (Action action in uiwork.GetConsumingEnumerable())
                    action();
            }, 32 * 1024 * 1024);
            ui.IsBackground = true;
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
        }

        /// <summary>
        /// The stand-in's control file, written whole at once; null removes it.
        /// </summary>
        public static void Devices(string text)
        {
            if (text == null)
            {
                File.Delete(control);
                return;
            }
            File.WriteAllText(control + ".new", text);
            if (File.Exists(control))
                File.Replace(control + ".new", control, null);
            else
                File.Move(control + ".new", control);
        }

        /// <summary>
        /// Control file text for the two devices with the package's default IDs.
        /// </summary>
        public static string Conf(int headset = 3, int dongle = 3, int headsetPlugged = 1, int donglePlugged = 1,
                                  string headsetMode = "fw", string pairedto = "0x2", int cx = 0, string donglePid = "0A03")
        {
            return "headset.fwid = 1532:0A01\nheadset.blid = 1532:0A02\nheadset.plugged = " + headsetPlugged +
                   "\nheadset.mode = " + headsetMode + "\nheadset.version = " + headset + "\nheadset.pairedto = " + pairedto +
                   "\ndongle.fwid = 1532:" + donglePid + "\ndongle.blid = 1532:0A04\ndongle.plugged = " + donglePlugged +
                   "\ndongle.mode = fw\ndongle.version = " + dongle + "\ndongle.sysid = 0x2\ncx.id = 1532:0A11\ncx.present = " +
                   (cx > 0 ? 1 : 0) + "\ncx.version = " + cx + "\n";
        }

        /// <summary>
        /// Writes the package and the control file, then runs body with the window shown.
        /// </summary>
        public static void Run(Package package, string devices, Action<Session> body)
        {
            Exception error = null;
            ManualResetEvent done = new ManualResetEvent(false);
            uiwork.Add(() =>
            {
                try
                {
                    string resfile = Path.Combine(Path.GetTempPath(), "updater-tests-" + Process.GetCurrentProcess().Id + ".resources");
                    package.ImageSize = 16384;
                    package.Write(resfile);
                    Devices(devices);
                    Thread.Sleep(200);
                    Program.LoadPackage(resfile);
                    Common.dongleconnected = Common.headsetconnected = false;
                    Common.dongleneedupdate = Common.headsetneedupdate = false;
                    Common.filelen = 0;
                    Common.NextPage = PageIndex.ConnHeadsetandUpdater;
                    using (Session session = new Session())
                    {
                        body(session);
                    }
                }
                catch (Exception e)
                {
                    error = e;
                }
                done.Set();
            });
            done.WaitOne();
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        Session()
        {
            timer.Interval = 100;
            timer.Tick += AnswerBoxes;
            timer.Start();
            Form = new ConnHeadsetandUpdater();
            Form.Show();
        }

        void AnswerBoxes(object sender, EventArgs e)
        {
            foreach (Form box in Application.OpenForms.Cast<Form>().ToList())
            {
                FieldInfo text = box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                if (text == null || answered.Contains(box))
                    continue;
                DialogResult result = Answer((string)text.GetValue(box));
                if (result == DialogResult.None)
                    continue;
                answered.Add(box);
                Boxes.Add((string)text.GetValue(box));
                box.BeginInvoke(new Action(() => box.DialogResult = result));
            }
        }

        public Control this[string name]
        {
            get { return Form.Controls[name]; }
        }

        public void Click(string name)
        {
            ((Button)this[name]).PerformClick();
        }

        /// <summary>
        /// Pumps the window's messages until done holds.
        /// </summary>
        public void WaitFor(Func<bool> done, string what, int seconds = 40)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                if (watch.Elapsed.TotalSeconds > seconds)
                    throw new TimeoutException("waited for " + what + "; prompt: " + this["labelPromptMessage"].Text +
                                               "; boxes: " + string.Join(" | ", Boxes));
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// The firmware version a device reports, read as the window reads it.
        /// </summary>
        public int Version(bool headset)
        {
            DeviceInterface device = new DeviceInterface();
            int handle = 0;
            WaitFor(() => (handle = device.OpenAVDEV(headset ? Common.headsetdevid : Common.dongledevid, headset)) > 0, "device back");
            return device.GetFirmwareVer(handle);
        }

        /// <summary>
        /// The system ID of the dongle, and the ID of the dongle the headset is paired with.
        /// </summary>
        public ulong[] PairIds()
        {
            DeviceInterface device = new DeviceInterface();
            ulong dongle = 0, headset = 0;
            device.GetSystemDevID(device.OpenAVDEV(Common.dongledevid, false), ref dongle);
            device.GetSystemPaireArbDevID(device.OpenAVDEV(Common.headsetdevid, true), ref headset);
            return new[] { dongle, headset };
        }

        /// <summary>
        /// Lets the window's workers finish, so that none outlives its test.
        /// </summary>
        public void Dispose()
        {
            foreach (FieldInfo field in typeof(ConnHeadsetandUpdater).GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                                                                      .Where(f => f.FieldType == typeof(BackgroundWorker)))
            {
                BackgroundWorker worker = (BackgroundWorker)field.GetValue(Form);
                WaitFor(() => !worker.IsBusy, "workers to end", 60);
            }
            timer.Dispose();
            if (!Form.IsDisposed)
                Form.Dispose();
        }
    }
}
