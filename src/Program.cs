using System;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace ThresherUltimateCustomerFWU
{
    static class Program
    {
        /// <summary>
        /// The firmware package, beside the executable.
        /// </summary>
        public const string PackageName = "firmware.resources";

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            LoadPackage(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, PackageName));
            while (true)
            {
                Form page;
                if (Common.NextPage == PageIndex.ConnHeadsetandUpdater)
                    page = new ConnHeadsetandUpdater();
                else if (Common.NextPage == PageIndex.FormCongratulation)
                    page = new FormCongratulation();
                else
                    return;
                // A page that closes without choosing the next one ends the program.
                Common.NextPage = PageIndex.Close;
                // A modal loop ends when its page closes, even when the page closes from inside
                // Application.DoEvents, where Mono's Application.Run would miss it.
                page.ShowDialog();
                page.Dispose();
            }
        }

        /// <summary>
        /// Sets Common.resfile, fills Common.updateInfo from the package's entries of the same
        /// names, and sets the four device IDs from it.
        /// </summary>
        public static void LoadPackage(string resfile)
        {
            Common.resfile = resfile;
            UpdateInfo info = new UpdateInfo();
            using (ResourceSet resset = new ResourceSet(resfile))
            {
                foreach (FieldInfo field in typeof(UpdateInfo).GetFields())
                {
                    object value = resset.GetObject(field.Name);
                    if (value != null)
                        field.SetValue(info, Convert.ChangeType(value, field.FieldType));
                }
            }
            // Without a CX image there is no CX version to differ.
            info.DongleCXVerSame = !info.UpdateCX;
            Common.updateInfo = info;
            Common.headsetdevid = Convert.ToUInt64(info.HeadsetVID + info.HeadsetPID, 16);
            Common.headsetbldevid = Convert.ToUInt64(info.HeadsetBLVID + info.HeadsetBLPID, 16);
            Common.dongledevid = Convert.ToUInt64(info.DongleVID + info.DonglePID, 16);
            Common.donglebldevid = Convert.ToUInt64(info.DongleBLVID + info.DongleBLPID, 16);
        }
    }
}
