using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using ThresherUltimateCustomerFWU;
using Xunit;

namespace UpdaterTests
{
    public class UpdaterTests
    {
        /// <summary>
        /// Clicks Pair and expects the congratulation page with the headset paired to the dongle.
        /// </summary>
        static void PairToCongratulation(Session s)
        {
            s.Click("buttonPair");
            // Moving on to another page disposes this window, so IsDisposed marks the transition
            // and Common.NextPage tells which page was chosen.
            s.WaitFor(() => s.Form.IsDisposed, "congratulation page");
            Assert.Equal(PageIndex.FormCongratulation, Common.NextPage);
            ulong[] ids = s.PairIds();
            Assert.Equal(ids[0], ids[1]);
        }

        [Fact]
        public void Start_ShowsProductTitleAndThePlugPromptOfEachLayout()
        {
            Package package = new Package();
            package.ProductName = "Test Headset";
            // With the dongle unplugged only the headset is found, so the plug prompts and the
            // disabled Update button are checked with one device missing.
            Session.Run(package, Session.Conf(donglePlugged: 0), s =>
            {
                // The title carries the product name upper-cased: "Test Headset" must appear as
                // "TEST HEADSET".
                Assert.Equal(string.Format(ResourceStr.Title, "TEST HEADSET"), s.Form.Text);
                Assert.Equal(s.Form.Text, s["labelHeader"].Text);
                s.WaitFor(() => Common.headsetconnected, "headset found");
                Assert.False(Common.dongleconnected);
                Assert.True(s["labelplugheadset"].Visible);
                Assert.Equal(ResourceStr.ConnHeadsetbychargingcable, s["labelplugheadset"].Text);
                Assert.False(s["labelplugdongle"].Visible);
                Assert.False(s["buttonUpdate"].Enabled);
            });
            package.DonglePID = "051C";
            // The second run changes DonglePID to 051C in both the package and the control file,
            // and the test expects the dongle prompt and a notice box starting with
            // ResourceStr.closesynapse.
            Session.Run(package, Session.Conf(donglePlugged: 0, donglePid: "051C"), s =>
            {
                s.WaitFor(() => s["labelplugdongle"].Visible, "dongle prompt");
                Assert.Equal(ResourceStr.Plugdongle, s["labelplugdongle"].Text);
                s.WaitFor(() => s.Boxes.Count > 0, "close-applications notice");
                Assert.StartsWith(ResourceStr.closesynapse, s.Boxes[0]);
            });
        }

        [Fact]
        public void PluggingTheSecondDeviceChecksVersionsAndUnpluggingWhileIdleHidesThem()
        {
            // The run starts with the headset unplugged, plugs it in by rewriting the control
            // file, then unplugs it again while no update is running.
            Session.Run(new Package(), Session.Conf(headsetPlugged: 0), s =>
            {
                s.WaitFor(() => Common.dongleconnected, "dongle found");
                Assert.False(s["labelDongleVer"].Visible);
                Session.Devices(Session.Conf());
                // The Update button turning on is the sign that the version check ran after the
                // second device appeared.
                s.WaitFor(() => s["buttonUpdate"].Enabled, "version check after plugging");
                Assert.True(s["labelHeadsetCurFWver"].Visible);
                Session.Devices(Session.Conf(headsetPlugged: 0));
                s.WaitFor(() => !s["buttonUpdate"].Enabled, "Update disabled after unplugging");
                Assert.False(s["labelDongleVer"].Visible);
                Assert.False(s["labelHeadsetCurFWver"].Visible);
                Assert.False(s["labelPromptMessage"].Visible);
            });
        }

        [Fact]
        public void VersionCheck_ShowsVersionsAndOffersUpdateOnlyForANewerImage()
        {
            // Package defaults target version 5, so headset 3 and dongle 4 are both older and the
            // update is offered.
            Session.Run(new Package(), Session.Conf(headset: 3, dongle: 4), s =>
            {
                s.WaitFor(() => s["labelPromptMessage"].Visible, "version check");
                Assert.Equal(ResourceStr.updatereq, s["labelPromptMessage"].Text);
                Assert.True(s["buttonUpdate"].Enabled);
                Assert.Equal(ResourceStr.donglever + "4", s["labelDongleVer"].Text);
                Assert.Equal(ResourceStr.headsetver + "3", s["labelHeadsetCurFWver"].Text);
                Assert.Equal(ResourceStr.lastestver + "5", s["labeldongletargetver"].Text);
                Assert.Equal(ResourceStr.lastestver + "5", s["labelheadsettargetver"].Text);
            });
            // Headset 6 and dongle 5 are not older than target 5, so no update is offered and
            // pairing is not shown either.
            Session.Run(new Package(), Session.Conf(headset: 6, dongle: 5), s =>
            {
                s.WaitFor(() => s["labelPromptMessage"].Text == ResourceStr.noneedupdate, "no update needed");
                Assert.False(s["buttonUpdate"].Enabled);
                Assert.False(s["buttonPair"].Visible);
            });
        }

        [Fact]
        public void Update_WritesDongleThenHeadsetVerifiesResetsAndPairs()
        {
            // Conf gives the dongle system ID 0x2, so a headset paired to 0x9 needs pairing once
            // both images are written.
            Session.Run(new Package(), Session.Conf(pairedto: "0x9"), s =>
            {
                s.WaitFor(() => s["buttonUpdate"].Enabled, "update offered");
                s.Click("buttonUpdate");
                // Two 16384-line images are written and verified here, hence the longer 60-second
                // wait.
                s.WaitFor(() => s["buttonPair"].Visible && s["buttonPair"].Enabled, "pairing offered after the update", 60);
                Assert.Equal(5, s.Version(false));
                Assert.Equal(5, s.Version(true));
                Assert.Equal(ResourceStr.headsetver + "5", s["labelHeadsetCurFWver"].Text);
                PairToCongratulation(s);
            });
        }

        [Fact]
        public void Update_WritesADeviceFoundInBootloaderModeInOneCall()
        {
            // The headset starts in bootloader mode and the dongle is already at 5, so only the
            // headset is written; its label shows the prefix with no number.
            Session.Run(new Package(), Session.Conf(headsetMode: "bl", dongle: 5), s =>
            {
                s.WaitFor(() => s["buttonUpdate"].Enabled, "update offered");
                Assert.Equal(ResourceStr.headsetver, s["labelHeadsetCurFWver"].Text);
                s.Click("buttonUpdate");
                HashSet<int> progress = new HashSet<int>();
                // Progress is sampled on every pump until the window closes; the headset is
                // already paired to 0x2, so the window moves on to the congratulation page without
                // a Pair click.
                s.WaitFor(() =>
                {
                    // The label is only read while the window lives, since a disposed form's
                    // controls are gone.
                    if (!s.Form.IsDisposed)
                        progress.Add(int.Parse(s["labelUpdateprogress"].Text.TrimEnd('%')));
                    return s.Form.IsDisposed;
                }, "pairing after the update", 60);
                Assert.Equal(PageIndex.FormCongratulation, Common.NextPage);
                Assert.Equal(5, s.Version(true));
                // The write fills 0-50 and the verify, packet by packet, 50-100.
                Assert.Contains(progress, p => p > 50 && p < 100);
            });
        }

        [Fact]
        public void Update_ProgramsTheCXImageThenTheDongle()
        {
            Package package = new Package();
            package.UpdateCX = true;
            // Dongle 3 with CX 2 shows as "3.2"; after the update the targets 5 and 4 make it
            // "5.4".
            Session.Run(package, Session.Conf(headset: 5, dongle: 3, cx: 2), s =>
            {
                s.WaitFor(() => s["buttonUpdate"].Enabled, "update offered");
                Assert.Equal(ResourceStr.donglever + "3.2", s["labelDongleVer"].Text);
                s.Click("buttonUpdate");
                s.WaitFor(() => s["buttonPair"].Visible && s["buttonPair"].Enabled, "pairing offered after the update", 60);
                // The CX version is read from the device directly, not from the window's label.
                Assert.Equal(4, new DeviceInterface().GetCXFirmwareVer());
                Assert.Equal(5, s.Version(false));
                Assert.Equal(ResourceStr.donglever + "5.4", s["labelDongleVer"].Text);
            });
            // A current CX image still leaves older headset firmware to update.
            Session.Run(package, Session.Conf(headset: 3, dongle: 5, cx: 4), s =>
            {
                s.WaitFor(() => s["labelPromptMessage"].Visible, "version check");
                Assert.Equal(ResourceStr.updatereq, s["labelPromptMessage"].Text);
                Assert.True(s["buttonUpdate"].Enabled);
            });
        }

        [Fact]
        public void PairButton_PairsAHeadsetPairedElsewhereAndMovesToCongratulation()
        {
            // Both devices are at target 5, so no update is needed and the differing paired ID 0x9
            // leads straight to the pairing prompt.
            Session.Run(new Package(), Session.Conf(headset: 5, dongle: 5, pairedto: "0x9"), s =>
            {
                s.WaitFor(() => s["buttonPair"].Enabled, "pairing offered");
                Assert.Equal(ResourceStr.pairreq, s["labelPromptMessage"].Text);
                PairToCongratulation(s);
            });
        }

        [Fact]
        public void Cancel_ClosesTheProgram()
        {
            Session.Run(new Package(), Session.Conf(), s =>
            {
                // PerformClick runs the handler at once, so the result is checked without WaitFor.
                s.Click("buttonCancel");
                Assert.True(s.Form.IsDisposed);
                Assert.Equal(PageIndex.Close, Common.NextPage);
            });
        }

        [Fact]
        public void DraggingTheHeader_MovesTheWindowOnlyWhileTheLeftButtonIsHeld()
        {
            Session.Run(new Package(), Session.Conf(), s =>
            {
                Control header = s["labelHeader"];
                // The protected mouse handlers are invoked by reflection, raising events on the
                // header without real input.
                Action<string, MouseButtons, int, int> raise = (name, button, x, y) =>
                    typeof(Control).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic)
                                   .Invoke(header, new object[] { new MouseEventArgs(button, 0, x, y, 0) });
                Point start = s.Form.Location;
                // Pressing at (100,40) and moving to (130,45) with the left button held must shift
                // the window by (30,5).
                raise("OnMouseDown", MouseButtons.Left, 100, 40);
                raise("OnMouseMove", MouseButtons.Left, 130, 45);
                Assert.Equal(new Point(start.X + 30, start.Y + 5), s.Form.Location);
                // A move with no button held must leave the window where it is.
                raise("OnMouseMove", MouseButtons.None, 160, 70);
                Assert.Equal(new Point(start.X + 30, start.Y + 5), s.Form.Location);
            });
        }

        [Fact]
        public void DeviceLibraryFailingToStart_ShowsInitFailure()
        {
            Session.Run(new Package(), null, s =>
            {
                s.WaitFor(() => s["labelPromptMessage"].Visible, "failure prompt");
                Assert.Equal(ResourceStr.initdllfail, s["labelPromptMessage"].Text);
                Assert.Equal(Color.Red, s["labelPromptMessage"].ForeColor);
                // Exactly one box, carrying the same failure text as the red prompt.
                Assert.Equal(new[] { ResourceStr.initdllfail }, s.Boxes);
            });
        }

        /// <summary>
        /// Starts a dongle update and unplugs the dongle while it is being written.
        /// </summary>
        static void UnplugDuringWrite(Session s)
        {
            s.WaitFor(() => s["buttonUpdate"].Enabled, "update offered");
            s.Click("buttonUpdate");
            // Any progress other than "0%" shows the write has begun before the dongle is pulled.
            s.WaitFor(() => s["labelUpdateprogress"].Text != "0%", "writing");
            Session.Devices(Session.Conf(headset: 5, donglePlugged: 0));
        }

        [Fact]
        public void FailedWrite_AnsweredCancel_ShowsTheFailureAndEnablesCancel()
        {
            // Headset at 5 means only the dongle is written, so unplugging it interrupts the only
            // write.
            Session.Run(new Package(), Session.Conf(headset: 5), s =>
            {
                UnplugDuringWrite(s);
                s.WaitFor(() => s["labelPromptMessage"].Text == ResourceStr.donglefail, "failure prompt");
                // The default answer is Cancel, so one retry box is seen and then the failure
                // stays on screen.
                Assert.Equal(new[] { ResourceStr.donglefail + ResourceStr.retryprompt }, s.Boxes);
                Assert.Equal(Color.Red, s["labelPromptMessage"].ForeColor);
                Assert.True(s["buttonCancel"].Enabled);
            });
        }

        [Fact]
        public void FailedWrite_AnsweredRetry_WritesAgain()
        {
            Session.Run(new Package(), Session.Conf(headset: 5), s =>
            {
                bool replugged = false;
                s.Answer = text =>
                {
                    // Once the window has seen the dongle go, it is plugged back in, in bootloader mode;
                    // Retry waits until the window has seen it come back.
                    if (!replugged && !Common.dongleconnected)
                    {
                        Session.Devices(Session.Conf(headset: 5));
                        replugged = true;
                    }
                    return replugged && Common.dongleconnected ? DialogResult.Retry : DialogResult.None;
                };
                UnplugDuringWrite(s);
                // The dongle answers on its firmware ID again only after the new write's reset.
                Assert.Equal(5, s.Version(false));
                // A single box proves the retried write completed without failing again.
                Assert.Equal(new[] { ResourceStr.donglefail + ResourceStr.retryprompt }, s.Boxes);
            });
        }

        [Fact]
        public void Pairing_WithTheDongleGone_Fails()
        {
            Session.Run(new Package(), Session.Conf(headset: 5, dongle: 5, pairedto: "0x9"), s =>
            {
                // Every box is answered OK so the test can collect each one.
                s.Answer = text => DialogResult.OK;
                s.WaitFor(() => s["buttonPair"].Enabled, "pairing offered");
                Session.Devices(Session.Conf(headset: 5, dongle: 5, pairedto: "0x9", donglePlugged: 0));
                // The click must come after the window has noticed the dongle is gone.
                s.WaitFor(() => !Common.dongleconnected, "dongle gone");
                s.Click("buttonPair");
                s.WaitFor(() => s.Boxes.Contains("Pairing Fail!"), "pairing failure");
                // The window first asks for the base station, then reports the pairing failure,
                // and stays open instead of moving on.
                Assert.Equal(new[] { ResourceStr.checkbasestation, "Pairing Fail!" }, s.Boxes);
                Assert.False(s.Form.IsDisposed);
            });
        }
    }
}
