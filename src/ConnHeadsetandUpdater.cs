/*
 * Runs a borderless update window that finds a headset and its dongle, reads their firmware
 * versions, writes new images to whichever device is behind, and then pairs the two. Device
 * arrivals and removals reach HandleDeviceListenerEvent through WndProc and set the shared
 * Common.headsetconnected and Common.dongleconnected flags. The work runs as a chain of
 * BackgroundWorkers, and each completion handler starts the next one: an optional CX image step,
 * then ProcessFW builds FW.bin, ProgramFW writes it, and VerifyFW reads it back and resets the
 * device. The curstate field and the Common need-update flags carry the plan between steps, so a
 * reconnect after a reset reruns the version check, and that check leads to pairing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Resources;

namespace ThresherUltimateCustomerFWU
{
    public partial class ConnHeadsetandUpdater : Form
    {
        #region parameter definition
        /// <summary>
        /// Listener key for the headset running normal firmware. HandleDeviceListenerEvent compares
        /// each event's VidPid with it. A connect for this key while curstate is HeasetRESET and no
        /// dongle update is pending restarts the version check.
        /// </summary>
        Common.VidPid headsetVidPid;
        /// <summary>
        /// Listener key for the headset in bootloader mode. Events for it only set or clear
        /// Common.headsetconnected and never start a check.
        /// </summary>
        Common.VidPid headsetblVidPid;
        /// <summary>
        /// Listener key for the dongle running normal firmware. When UpdateCX is set, its arrival
        /// counts as connected only if the CX device can also be found.
        /// </summary>
        Common.VidPid dongleVidPid;
        /// <summary>
        /// Assigned in Load only when UpdateCX is true. Every read of it in this class sits behind
        /// a check of that flag.
        /// </summary>
        Common.VidPid dongleCXVidPid;
        /// <summary>
        /// Listener key for the dongle in bootloader mode. Like the headset bootloader key, it only
        /// changes the connected flag.
        /// </summary>
        Common.VidPid dongleblVidPid;
        /// <summary>
        /// Position of the last mouse press, in the coordinates of the control that was pressed.
        /// Point.Empty means no press has been recorded yet. MouseMove moves the window by the
        /// pointer's offset from this point.
        /// </summary>
        Point lastPoint = Point.Empty;
        /// <summary>
        /// Step the update flow is in. It is written by worker threads and progress handlers, and
        /// read by the device events and GetDevVer. Need-update flags are only decided while it is
        /// STATE_NULL. The RESET states tell the reconnect handlers that a recheck is due.
        /// </summary>
        eState curstate;
        /// <summary>
        /// Device wrapper shared by every worker. A successful open leaves its handle in
        /// avheadsethandle or avdonglehandle. That handle can outlive a worker: ProgramFW opens it
        /// and VerifyFW uses and closes it.
        /// </summary>
        DeviceInterface device = new DeviceInterface();
        /// <summary>
        /// Reports arrivals and removals for the keys added in Load. It receives window messages
        /// through WndProc and is started with this form's handle.
        /// </summary>
        DeviceListener deviceListener = new DeviceListener();
        /// <summary>
        /// Outcome of UpdateCXFW. The ProgramCXFW thread writes it, and the CX completion handler
        /// reads it after the polling worker has seen that thread end.
        /// </summary>
        bool result;
        /// <summary>
        /// Status returned by ProgramWithFWData. The RomUpdate thread writes it, and ProgramFW
        /// compares it with Status_SUCCESS once the thread has ended. It starts as a non-success
        /// value.
        /// </summary>
        Status updateresult = Status.Status_AARD_COMMUNICATION_ERROR;
        #endregion

        #region overall flow function
        /// <summary>
        /// constructor
        /// </summary>
        public ConnHeadsetandUpdater()
        {
            // Device setup waits until Load, because the listener is started with the form's
            // window handle.
            InitializeComponent();
            
        }

        /// <summary>
        /// Form load event processing function
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ConnHeadsetandUpdater_Load(object sender, EventArgs e)
        {
            // The CX key is set only when a CX update is configured. Its VID is fixed, and one of
            // two fixed PIDs is picked by a tag in the upper-cased product name.
            if (Common.updateInfo.UpdateCX == true)
            {
                if ((Common.updateInfo.ProductName.ToUpper()).Contains("PS4"))
                {
                    dongleCXVidPid = new Common.VidPid("1532", "1002");
                }
                else
                {
                    dongleCXVidPid = new Common.VidPid("1532", "0A11");
                }
            }
            // Button and label texts come from ResourceStr and replace the designer's defaults.
            // The window title and the header both put the upper-cased product name into the title
            // format.
            buttonPair.Text = ResourceStr.pair;
            buttonCancel.Text = ResourceStr.Cancel;
            buttonUpdate.Text = ResourceStr.update;
            this.Text = string.Format(ResourceStr.Title, Common.updateInfo.ProductName.ToUpper());
            labelHeader.Text = string.Format(ResourceStr.Title, Common.updateInfo.ProductName.ToUpper());
            labelplugdongle.Text = ResourceStr.Plugdongle;
            // Green marks the step the user should do now, and gray marks a step already done or
            // not yet due. The headset prompt starts green.
            labelHeader.ForeColor = Common.greendarktheme;
            labelplugheadset.Text = ResourceStr.ConnHeadsetbychargingcable;
            labelplugheadset1.Text = ResourceStr.chargingcableprompt;
            labelplugheadset.ForeColor = Common.greendarktheme;
            labelplugheadset1.ForeColor = Common.greendarktheme;
            // The four listener keys are built from VID and PID strings in Common.updateInfo. The
            // CX key set above is the only key with fixed values.
            headsetVidPid = new Common.VidPid(Common.updateInfo.HeadsetVID, Common.updateInfo.HeadsetPID,
                                              false);
            headsetblVidPid = new Common.VidPid(Common.updateInfo.HeadsetBLVID,
                                                       Common.updateInfo.HeadsetBLPID,
                                                       false);
            dongleVidPid = new Common.VidPid(Common.updateInfo.DongleVID,
                                              Common.updateInfo.DonglePID, false);
            dongleblVidPid = new Common.VidPid(Common.updateInfo.DongleBLVID, Common.updateInfo.DongleBLPID, false);
            // Registers the keys that HandleDeviceListenerEvent matches. The CX key is added only
            // under the same UpdateCX condition that assigned it.
            deviceListener.AddDevice(headsetVidPid);
            deviceListener.AddDevice(headsetblVidPid);
            deviceListener.AddDevice(dongleVidPid);
            deviceListener.AddDevice(dongleblVidPid);
            if (Common.updateInfo.UpdateCX == true)
            {
                deviceListener.AddDevice(dongleCXVidPid);
            }

            // Listening is tied to this form's window handle, which exists by Load. The event
            // handler is attached right after, and WndProc feeds every message to
            // deviceListener.Process.
            deviceListener.Start(this.Handle);
            deviceListener.RaiseDeviceEvent += new EventHandler<DeviceListenerEvent>(HandleDeviceListenerEvent);
            // Loads the device library off the UI thread. Its completion handler does the first
            // presence probe and may start the version check.
            if (!backgroundWorkerInitDLL.IsBusy)
                backgroundWorkerInitDLL.RunWorkerAsync();
            // For one specific dongle PID, the prompt and progress controls move 40 pixels down.
            // For example, the prompt label goes from Y 364 to 404 and the progress bar from 428
            // to 468. RefreshUI stacks both the dongle and headset prompts for that PID.
            int addtional = 40;
            if (Common.updateInfo.DonglePID == "051C")
            {
                labelPromptMessage.Location = new Point(labelPromptMessage.Location.X, labelPromptMessage.Location.Y + addtional);
                labelUpdateInfor.Location = new Point(labelUpdateInfor.Location.X, labelUpdateInfor.Location.Y + addtional);
                labelUpdateprogress.Location = new Point(labelUpdateprogress.Location.X, labelUpdateprogress.Location.Y + addtional);
                progressBarupdate.Location = new Point(progressBarupdate.Location.X, progressBarupdate.Location.Y + addtional);
            }
            // Update stays disabled and shows its disabled image until a version check finds a
            // device behind its target. Cancel is the only active button at start.
            buttonCancel.Enabled = true;
            buttonUpdate.Enabled = false;
            buttonUpdate.BackgroundImage = Properties.Resources.button_update_disabled;
        }
        private void ConnHeadsetandUpdater_Shown(object sender, EventArgs e)
        {
            // For the same dongle PID, a notice made of two resource strings separated by a blank
            // line appears once the window is on screen.
            if (Common.updateInfo.DonglePID == "051C")
            {
                MessageBox.Show(ResourceStr.closesynapse + "\r\n\r\n" + ResourceStr.closeallapp, this.Text, MessageBoxButtons.OK,MessageBoxIcon.Information);
            }
        }
        #endregion

        #region button click event
        /// <summary>
        /// Cancel button click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Stores PageIndex.Close in Common.NextPage before closing, so code reading that value
            // after this form closes sees a cancel.
            Common.NextPage = PageIndex.Close;
            this.Close();
        }

        /// <summary>
        /// Cancel button mouse entered event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonCancel_MouseEnter(object sender, EventArgs e)
        {
            // Hover and leave handlers only swap background images. They do not check whether the
            // button is enabled.
            this.buttonCancel.BackgroundImage = Properties.Resources.button_cancel_hover;
        }

        /// <summary>
        /// Cancel button mouse leaved event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonCancel_MouseLeave(object sender, EventArgs e)
        {
            this.buttonCancel.BackgroundImage = Properties.Resources.button_cancel_normal;
        }

        /// <summary>
        /// Update button mouse entered event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonUpdate_MouseEnter(object sender, EventArgs e)
        {
            this.buttonUpdate.BackgroundImage = Properties.Resources.button_update_hover;
        }

        /// <summary>
        /// Update button mouse leaved event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonUpdate_MouseLeave(object sender, EventArgs e)
        {
            this.buttonUpdate.BackgroundImage = Properties.Resources.button_update_normal;
        }
        #endregion

        #region WNDPROC
        /// <summary>
        /// Override the WndProc method
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            // Every message goes to the listener first and then to normal form handling, so no
            // message is withheld from the form.
            deviceListener.Process(ref m);
            base.WndProc(ref m);
        }
        #endregion

        #region device listener event
        /// <summary>
        /// reset UI to device connecting state
        /// </summary>
        private void RefreshUI()
        {
            // Picks one of three stages from the two connected flags: no dongle, dongle without
            // headset, or both. Only the special dongle PID changes the background image and shows
            // the dongle prompt. For other PIDs every stage hides the dongle prompt and keeps the
            // headset prompt green.
            if (Common.dongleconnected == false)
            {
                if (Common.updateInfo.DonglePID == "051C")
                {
                    this.BackgroundImage = Properties.Resources.conndongle;
                    labelplugdongle.ForeColor = Common.greendarktheme;
                    labelplugdongle.Visible = true;
                    labelplugheadset.Visible = true;
                    labelplugheadset.Location = new Point(labelplugheadset.Location.X, labelplugdongle.Location.Y + 150);
                    labelplugheadset1.Location = new Point(labelplugheadset1.Location.X, labelplugdongle.Location.Y + 150 + labelplugheadset.Height + 5);
                    labelplugheadset1.Visible = true;
                    // No dongle yet, so the dongle step is green and both headset lines are gray.
                    labelplugheadset.ForeColor = Common.lightgray;
                    labelplugheadset1.ForeColor = Common.lightgray;
                }
                else
                {
                    labelplugdongle.Visible = false;
                    labelplugheadset.ForeColor = Common.greendarktheme;
                }
            }
            else if (Common.dongleconnected == true && Common.headsetconnected == false)
            {
                if (Common.updateInfo.DonglePID == "051C")
                {
                    // Dongle present, so its prompt turns gray and both headset lines turn green.
                    this.BackgroundImage = Properties.Resources.connheadset;
                    labelplugdongle.ForeColor = Common.lightgray;
                    labelplugdongle.Visible = true;
                    labelplugheadset.Visible = true;
                    labelplugheadset.Location = new Point(labelplugheadset.Location.X, labelplugdongle.Location.Y + 150);
                    labelplugheadset1.Location = new Point(labelplugheadset1.Location.X, labelplugdongle.Location.Y + 150 + labelplugheadset.Height + 5);
                    labelplugheadset1.Visible = true;
                    labelplugheadset.ForeColor = Common.greendarktheme;
                    labelplugheadset1.ForeColor = Common.greendarktheme;
                }
                else
                {
                    labelplugdongle.Visible = false;
                    labelplugheadset.ForeColor = Common.greendarktheme;
                }
            }
            else
            {
                if (Common.updateInfo.DonglePID == "051C")
                {
                    // Both devices present, so every prompt is gray and the background shows the
                    // update image.
                    this.BackgroundImage = Properties.Resources.updatenari;
                    labelplugdongle.ForeColor = Common.lightgray;
                    labelplugdongle.Visible = true;
                    labelplugheadset.Visible = true;
                    labelplugheadset.Location = new Point(labelplugheadset.Location.X, labelplugdongle.Location.Y + 150);
                    labelplugheadset1.Location = new Point(labelplugheadset1.Location.X, labelplugdongle.Location.Y + 150 + labelplugheadset.Height + 5);
                    labelplugheadset1.Visible = true;
                    labelplugheadset.ForeColor = Common.lightgray;
                    labelplugheadset1.ForeColor = Common.lightgray;
                }
                else
                {
                    labelplugdongle.Visible = false;
                    labelplugheadset.ForeColor = Common.greendarktheme;
                }
            }
        }

        /// <summary>
        /// Received event from device listener 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleDeviceListenerEvent(object sender, DeviceListenerEvent e)
        {
            // Headset firmware arrival sets the flag and can resume the flow after a headset
            // reset.
            if (headsetVidPid == e.GetVidPid())
            {
                if (!e.IsConnected())
                {
                    Common.headsetconnected = false;
                }
                else
                {
                    Common.headsetconnected = true;
                    // VerifyFW sets HeasetRESET before resetting the headset, so this arrival is
                    // the reconnect after a headset update. It reruns the check only when no
                    // dongle update is pending; otherwise the dongle branches restart it.
                    if (curstate == eState.HeasetRESET && Common.dongleneedupdate == false)
                    {
                        if (!backgroundWorkerCheckVer.IsBusy)
                        {
                            backgroundWorkerCheckVer.RunWorkerAsync();
                        }
                    }
                }
            }
            else if (headsetblVidPid == e.GetVidPid())
            {
                // A bootloader arrival only marks the headset present. No check runs while it is
                // in that mode.
                if (!e.IsConnected())
                {
                    Common.headsetconnected = false;
                }
                else
                {
                    Common.headsetconnected = true;
                }
            }
            else if (dongleVidPid == e.GetVidPid())
            {
                if (!e.IsConnected())
                {
                    Common.dongleconnected = false;
                }
                else
                {
                    // With a CX update configured, a dongle arrival counts only if the CX device
                    // is also present. The CX VID and PID hex strings are parsed to unsigned
                    // integers for that lookup. If the CX device is absent, dongleconnected is
                    // left as it was.
                    if (Common.updateInfo.UpdateCX == false ||
                        (Common.updateInfo.UpdateCX == true &&
                         device.IsExist(Convert.ToUInt32(dongleCXVidPid.GetVID(), 16), Convert.ToUInt32(dongleCXVidPid.GetPID(), 16))))
                    {
                        // Waits one second before marking the dongle connected and deciding
                        // whether to recheck.
                        Thread.Sleep(1000);
                        Common.dongleconnected = true;
                        // Rechecks in two cases. One is after a dongle reset with no headset
                        // update pending. The other is the dongle returning after a headset reset,
                        // when both devices were marked for update.
                        if ((curstate == eState.DongleRESET && Common.headsetneedupdate == false) ||
                            (curstate == eState.HeasetRESET && Common.dongleneedupdate == true && Common.headsetneedupdate==true))
                        {
                            // The power prompt turns gray. For PIDs other than the special one,
                            // the background becomes the per-product power-on image picked by the
                            // product-name tag.
                            labelpoweron.ForeColor = Common.lightgray;
                            if (Common.updateInfo.DonglePID != "051C")
                            {
                                if ((Common.updateInfo.ProductName.ToUpper()).Contains("PS4"))
                                {
                                    this.BackgroundImage = Properties.Resources.poweronps4;
                                }
                                else
                                {
                                    this.BackgroundImage = Properties.Resources.poweronxbox;
                                }
                            }
                            if (!backgroundWorkerCheckVer.IsBusy)
                            {
                                backgroundWorkerCheckVer.RunWorkerAsync();
                            }
                        }
                    }
                }
            }
            else if (dongleblVidPid == e.GetVidPid())
            {
                if (!e.IsConnected())
                {
                    // Dongle bootloader removal clears the connected flag just as the firmware
                    // key's removal does.
                    Common.dongleconnected = false;
                }
                else
                {
                    Common.dongleconnected = true;
                }
            }
            else if (Common.updateInfo.UpdateCX == true && dongleCXVidPid == e.GetVidPid())
            {
                if (!e.IsConnected())
                {
                    Common.dongleconnected = false;
                }
                else
                {
                    // Mirrors the dongle branch. A CX arrival counts only when the main dongle
                    // device is already present, so the connection completes on whichever of the
                    // two arrives last.
                    if(device.IsExist(Convert.ToUInt32(dongleVidPid.GetVID(),16),Convert.ToUInt32(dongleVidPid.GetPID(),16)))
                    {
                        Thread.Sleep(1000);
                        Common.dongleconnected = true;
                    
                        if ((curstate == eState.DongleRESET && Common.headsetneedupdate == false) ||
                            (curstate == eState.HeasetRESET && Common.dongleneedupdate == true && Common.headsetneedupdate == true))
                        {
                            labelpoweron.ForeColor = Common.lightgray;
                            // Unlike the main dongle branch, this branch sets the per-product
                            // power-on image without checking the dongle PID.
                            if ((Common.updateInfo.ProductName.ToUpper()).Contains("PS4"))
                            {
                                this.BackgroundImage = Properties.Resources.poweronps4;
                            }
                            else
                            {
                                this.BackgroundImage = Properties.Resources.poweronxbox;
                            }
                            if (!backgroundWorkerCheckVer.IsBusy)
                            {
                                backgroundWorkerCheckVer.RunWorkerAsync();
                            }
                        }
                    }
                }
            }
            // While no update is running, the special-PID layout is refreshed on every device
            // event.
            if (curstate == eState.STATE_NULL)
            {
                if (Common.updateInfo.DonglePID == "051C")
                {
                    RefreshUI();
                }
            }
            if (curstate == eState.STATE_NULL)
            {
                // Both devices present with no update running starts a version check after a
                // one-second pause. IsBusy stops repeated events from starting a second check
                // while one runs.
                if (Common.dongleconnected == true && Common.headsetconnected == true)
                {
                    Thread.Sleep(1000);
                    if (!backgroundWorkerCheckVer.IsBusy)
                    {
                        backgroundWorkerCheckVer.RunWorkerAsync();
                    }
                }
                else if(curstate == eState.STATE_NULL)
                {
                    // Either device missing hides the version labels and prompt and disables
                    // Update, so stale versions are not shown while a device is gone.
                    if (Common.headsetconnected == false || Common.dongleconnected == false)
                    {
                        this.buttonUpdate.Enabled = false;
                        this.buttonUpdate.BackgroundImage = Properties.Resources.button_update_disabled;
                        labelDongleVer.Visible = false;
                        labelHeadsetCurFWver.Visible = false;
                        labelheadsettargetver.Visible = false;
                        labelPromptMessage.Visible = false;
                        labeldongletargetver.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Open headset or dongle device, retrying up to three times
        /// </summary>
        /// <param name="headset">true for headset, false for dongle</param>
        /// <param name="devdetect">0 - firmware device, 1 - bootloader device, 2 - either of them</param>
        /// <returns>true if the device was opened</returns>
        private bool opendev(bool headset, int devdetect)
        {
            // Returns true as soon as one open succeeds. Modes 0 and 2 wait 100 ms before each of
            // the three rounds, and mode 1 waits 1000 ms, so a full failure takes about 0.3 s or 3
            // s. Any other devdetect value runs three empty rounds without waiting and returns
            // false.
            bool opened = false;
            int retry = 3;
            ulong devid = 0;
            ulong bldevid = 0;
            // Callers read the opened handle from device.avheadsethandle or device.avdonglehandle
            // afterwards, since this method only returns whether an open worked.
            if (headset)
            {
                devid = Common.headsetdevid;
                bldevid = Common.headsetbldevid;
            }
            else
            {
                devid = Common.dongledevid;
                bldevid = Common.donglebldevid;
            }
            while (retry > 0)
            {
                if (devdetect == 0)
                {
                    Thread.Sleep(100);
                    // A positive return from OpenAVDEV means opened. Zero or a negative value
                    // counts as a failed round.
                    if (device.OpenAVDEV(devid, headset) > 0)
                    {
                        opened = true;
                        break;
                    }
                }
                else if (devdetect == 1)
                {
                    Thread.Sleep(1000);
                    if (device.OpenAVDEV(bldevid, headset) > 0)
                    {
                        opened = true;
                        break;
                    }
                }
                else if (devdetect == 2)
                {
                    // Mode 2 tries the firmware id and then the bootloader id in the same round,
                    // so a device in either mode is found within one round.
                    Thread.Sleep(100);
                    if (device.OpenAVDEV(devid, headset) > 0)
                    {
                        opened = true;
                        break;
                    }
                    if (device.OpenAVDEV(bldevid, headset) > 0)
                    {
                        opened = true;
                        break;
                    }
                }
                retry--;
            }
            return opened;
        }
        #endregion

        #region worker thread
        #region thread worker initDLL 
        /// <summary>
        /// Worker event: initialize AvAudioTools device  
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorkerInitDLL_DoWork(object sender, DoWorkEventArgs e)
        {
            // Result 1 or 0 tells the completion handler whether the device library loaded.
            if (device.initAVDLL() == true)
            {
                e.Result = 1;
            }
            else
            {
                e.Result = 0;
            }
        }

        /// <summary>
        /// Worker event : initialize AvAudioTools device complete   
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorkerInitDLL_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (Convert.ToInt32(e.Result) == 1)
            {
                // Each device is opened only to learn whether it is present in either mode, and
                // its handle is closed at once. The dongle is probed before the headset.
                Common.dongleconnected = opendev(false, 2);
                if (Common.dongleconnected == true)
                {
                    device.CloseHandle(device.avdonglehandle);
                }
                Common.headsetconnected = opendev(true, 2);
                if (Common.headsetconnected == true)
                {
                    // A headset already present turns both headset prompt lines gray to show that
                    // step is done.
                    labelplugheadset.ForeColor = Common.lightgray;
                    labelplugheadset1.ForeColor = Common.lightgray;
                    device.CloseHandle(device.avheadsethandle);
                }
                // The prompts are laid out from the two probe results before any check starts.
                RefreshUI();
                // The version check starts only when both devices answered. Otherwise a later
                // device event starts it.
                if (Common.dongleconnected && Common.headsetconnected && !backgroundWorkerCheckVer.IsBusy)
                {
                    backgroundWorkerCheckVer.RunWorkerAsync();
                }
            }
            else
            {
                // A failed load is shown both in a message box and as red text on the form. No
                // check starts, so Update stays disabled.
                MessageBox.Show(ResourceStr.initdllfail);
                labelPromptMessage.Text = ResourceStr.initdllfail;
                labelPromptMessage.ForeColor = Color.Red;
                labelPromptMessage.Visible = true;
            }
        }
        #endregion
        #region thread worker check version
        /// <summary>
        /// Read the firmware version of headset or dongle and compare it with the target version
        /// </summary>
        /// <param name="headset">true for headset, false for dongle</param>
        /// <returns>false if the version could not be read</returns>
        private bool GetDevVer(bool headset)
        {
            // The id given to OpenAVDEV is the VID and PID strings joined and read as hex; VID
            // "1111" and PID "2222" give 0x11112222. Opening is tried up to 10 times, one second
            // apart.
            int handle = 0;
            ulong devid = 0;
            if (headset)
            {
                devid = Convert.ToUInt64((Common.updateInfo.HeadsetVID + Common.updateInfo.HeadsetPID), 16);
            }
            else
            {
                devid = Convert.ToUInt64((Common.updateInfo.DongleVID + Common.updateInfo.DonglePID), 16);
            }
            int opencount = 0;
            do
            {
                if (opencount > 0)
                {
                    Thread.Sleep(1000);
                }
                handle = device.OpenAVDEV(devid, headset);
                opencount++;
            } while (handle == 0 && opencount < 10);
            // If no handle ever opened, the read is skipped and the actual version is set to 0 and
            // marked as different. The method still returns true, so the completion handler shows
            // the bare version label.
            if (handle > 0)
            {
                ushort version = 0;
                int readcount = 0;
                // Up to five reads, one second apart, while the version reads back as 0xff.
                do
                {
                    if (readcount > 0)
                    {
                        Thread.Sleep(1000);
                    }
                    version = device.GetFirmwareVer(handle);
                    readcount++;
                } while (version == 0xff && readcount < 5);
                // A version still 0xff after five reads is the only case that returns false, and
                // it fails the whole check.
                if (version == 0xff)
                {
                    return false;
                }
                if (headset)
                {
                    Common.updateInfo.ActHeadsetVer = version;
                    // A version counts as behind only when the target is strictly greater. Target
                    // 5 with actual 3 needs an update; actual 5 or 7 does not.
                    if (Common.updateInfo.TargetFWVer > version)
                    {
                        // Need-update flags change only while no update has started, so the
                        // recheck after a reset keeps the original plan. The VerSame flags are
                        // refreshed on every check.
                        if (curstate == eState.STATE_NULL)
                        {
                            Common.headsetneedupdate = true;
                        }
                        Common.updateInfo.HeadsetVerSame = false;
                    }
                    else
                    {
                        Common.updateInfo.HeadsetVerSame = true;
                        if (curstate == eState.STATE_NULL)
                        {
                            Common.headsetneedupdate = false;
                        }
                    }
                }
                else
                {
                    Common.updateInfo.ActDongleVer = version;
                    if (Common.updateInfo.TargetFWVer > version)
                    {
                        if (curstate == eState.STATE_NULL)
                        {
                            Common.dongleneedupdate = true;
                        }
                        Common.updateInfo.DongleVerSame = false;
                    }
                    else
                    {
                        // The dongle still counts as needing work when its own version is current
                        // but a configured CX image is behind. DongleCXVerSame was set by the CX
                        // read at the start of the check.
                        if (curstate == eState.STATE_NULL)
                        {
                            if (Common.updateInfo.UpdateCX == false ||
                                (Common.updateInfo.UpdateCX == true && Common.updateInfo.DongleCXVerSame == true))
                            {
                                Common.dongleneedupdate = false;
                            }
                            else
                            {
                                Common.dongleneedupdate = true;
                            }
                        }
                        Common.updateInfo.DongleVerSame = true;
                    }
                }
                // The handle opened for the read is closed before success is returned.
                device.CloseHandle(handle);
                return true;
            }
            if (headset)
            {
                Common.updateInfo.ActHeadsetVer = 0;
                Common.updateInfo.HeadsetVerSame = false;
            }
            else
            {
                Common.updateInfo.ActDongleVer = 0;
                Common.updateInfo.DongleVerSame = false;
            }
            return true;
        }

        /// <summary>
        /// Worker event: check firmware version 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorkerCheckVer_DoWork(object sender, DoWorkEventArgs e)
        {
            // With CX configured, the CX version is read up to five times without any delay,
            // stopping at the first non-zero value. If all five reads return 0, DongleCXVerSame
            // keeps its earlier value.
            int i = 0;
            if (Common.updateInfo.UpdateCX == true)
            {
                for (i = 0; i < 5; i++)
                {
                    Common.updateInfo.ActCXVer = device.GetCXFirmwareVer();//Dongle CX firmware check
                    if (Common.updateInfo.ActCXVer != 0)
                    {
                        if (Common.updateInfo.CXTargetFWVer > Common.updateInfo.ActCXVer)
                        {
                            Common.updateInfo.DongleCXVerSame = false;
                        }
                        else
                        {
                            Common.updateInfo.DongleCXVerSame = true;
                        }
                        break;
                    }
                }

            }
            // The dongle is read before the headset. The && operator skips the headset read when
            // the dongle read fails.
            if (GetDevVer(false) == true && GetDevVer(true) == true)
                e.Result = 1;
            else
                e.Result = 0;
        }
        /// <summary>
        /// Worker event : check version complete  
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorkerCheckVer_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Shows current and target versions. Then it does one of three things: offers Update
            // when any version is behind, starts or offers pairing after a reset, or compares
            // pairing ids on the first check.
            if (Convert.ToInt32(e.Result) == 1)
            {
                labeldongletargetver.Visible = true;
                labelDongleVer.Visible = true;
                labelHeadsetCurFWver.Visible = true;
                labelheadsettargetver.Visible = true;
                this.labelHeadsetCurFWver.ForeColor = Common.lightgray;
                this.labelDongleVer.ForeColor = Common.lightgray;
                if (Common.updateInfo.ActDongleVer != 0)
                {
                    if (Common.updateInfo.UpdateCX == false)
                    {
                        labelDongleVer.Text = ResourceStr.donglever + Common.updateInfo.ActDongleVer.ToString();
                    }
                    else
                    {
                        // With CX the dongle version shows as main.CX; dongle 12 with CX 3 reads
                        // "12.3". The dongle target uses the same two-part form.
                        labelDongleVer.Text = ResourceStr.donglever + Common.updateInfo.ActDongleVer.ToString() + "." + Common.updateInfo.ActCXVer.ToString();
                    }
                }
                else
                {
                    // A version of 0, which means the device never opened in GetDevVer, shows only
                    // the label text with no number.
                    labelDongleVer.Text = ResourceStr.donglever;
                }
                if (Common.updateInfo.ActHeadsetVer != 0)
                {
                    this.labelHeadsetCurFWver.Text = ResourceStr.headsetver + Common.updateInfo.ActHeadsetVer.ToString();
                }
                else
                {
                    labelHeadsetCurFWver.Text = ResourceStr.headsetver;
                }
                this.labelheadsettargetver.Text = ResourceStr.lastestver + Common.updateInfo.TargetFWVer.ToString();
                if (Common.updateInfo.UpdateCX == false)
                {
                    this.labeldongletargetver.Text = ResourceStr.lastestver + Common.updateInfo.TargetFWVer.ToString();
                }
                else
                {
                    this.labeldongletargetver.Text = ResourceStr.lastestver + Common.updateInfo.TargetFWVer.ToString() + "."
                        + Common.updateInfo.CXTargetFWVer.ToString();
                }
                // A green target means the device has not reached it; gray means it already has.
                if (Common.updateInfo.HeadsetVerSame == false)//need updated
                    labelheadsettargetver.ForeColor = Common.greendarktheme;
                else
                    labelheadsettargetver.ForeColor = Common.lightgray;
                if (Common.updateInfo.UpdateCX == false)
                {
                    if (Common.updateInfo.DongleVerSame == false)//need updated
                        labeldongletargetver.ForeColor = Common.greendarktheme;
                    else
                        labeldongletargetver.ForeColor = Common.lightgray;
                }
                else
                {
                    // With CX configured, the dongle target's color follows only the CX
                    // comparison.
                    if (Common.updateInfo.DongleCXVerSame == false)//need updated
                        labeldongletargetver.ForeColor = Common.greendarktheme;
                    else
                        labeldongletargetver.ForeColor = Common.lightgray;
                }
                // Headset and dongle firmware must both match. With UpdateCX, the CX version must
                // match as well.
                if ((Common.updateInfo.HeadsetVerSame == true && Common.updateInfo.UpdateCX == false && Common.updateInfo.DongleVerSame == true) ||
                    (Common.updateInfo.UpdateCX == true && Common.updateInfo.DongleCXVerSame == true &&
                     Common.updateInfo.HeadsetVerSame == true && Common.updateInfo.DongleVerSame == true))//no need update
                {
                    this.buttonUpdate.Enabled = false;
                    // A RESET state means this check is the recheck after an update, so the next
                    // step is pairing.
                    if (curstate == eState.DongleRESET || curstate == eState.HeasetRESET)
                    {
                        // If the dongle was updated and its PID is not the special one, pairing
                        // waits for the user to press Pair. Otherwise the progress controls are
                        // shown and pairing starts at once.
                        if (Common.dongleneedupdate == true && Common.updateInfo.DonglePID != "051C")
                        {
                            labelPromptMessage.Text = ResourceStr.pairreq;
                            // Update and Pair share one position in the designer, so Update is
                            // hidden before Pair is shown in its place.
                            buttonUpdate.Visible = false;
                            buttonUpdate.BackgroundImage = Properties.Resources.button_update_disabled;
                            buttonPair.Enabled = true;
                            buttonPair.BackgroundImage = Properties.Resources.button_update_normal;
                            buttonPair.Visible = true;
                            this.Refresh();
                        }
                        else
                        {
                            labelPromptMessage.Visible = true;
                            labelUpdateInfor.Visible = true;
                            labelUpdateprogress.Visible = true;
                            progressBarupdate.Visible = true;
                            if (!backgroundWorkerpair.IsBusy)
                            {
                                backgroundWorkerpair.RunWorkerAsync();
                            }
                        }
                    }
                    else
                    {
                        // First check with nothing to update. The dongle's own id, read with
                        // GetSystemDevID, is compared with the id the headset holds from
                        // GetSystemPaireArbDevID. A mismatch offers Pair.
                        labelPromptMessage.Visible = true;
                        labelPromptMessage.ForeColor = Common.greendarktheme;
                        labelPromptMessage.Text = ResourceStr.noneedupdate;
                        int handle = 0;
                        ulong baseid = 0;
                        ulong headsetid = 0;
                        ulong devid;
                        devid = Convert.ToUInt64((Common.updateInfo.DongleVID + Common.updateInfo.DonglePID), 16);
                        
                        handle = device.OpenAVDEV(devid, false);
                        if (handle > 0)
                        {
                            device.GetSystemDevID(handle, ref  baseid);
                            device.CloseHandle(handle);
                        }
                        else
                        {
                            // If either device fails to open here, a message is shown and the
                            // handler ends, leaving the no-update prompt on screen.
                            MessageBox.Show(ResourceStr.checkbasestation);
                            return;
                        }
                        handle = 0;
                        devid = Convert.ToUInt64((Common.updateInfo.HeadsetVID + Common.updateInfo.HeadsetPID), 16);
                        
                        handle = device.OpenAVDEV(devid, true);
                        if (handle > 0)
                        {
                            device.GetSystemPaireArbDevID(handle, ref headsetid);
                            device.CloseHandle(handle);
                        }
                        else
                        {
                            MessageBox.Show(ResourceStr.checkheadset);
                            return;
                        }
                        if (headsetid != baseid)
                        {
                            labelPromptMessage.Text = ResourceStr.pairreq;
                            buttonUpdate.Visible = false;
                            buttonUpdate.BackgroundImage = Properties.Resources.button_update_disabled;
                            buttonPair.Enabled = true;
                            buttonPair.BackgroundImage = Properties.Resources.button_update_normal;
                            buttonPair.Visible = true;
                            this.Refresh();
                        }
                    }
                }
                else
                {
                    // At least one version is behind, so Update becomes active and the update
                    // prompt shows in green.
                    this.buttonUpdate.Enabled = true;
                    this.buttonUpdate.BackgroundImage = Properties.Resources.button_update_normal;
                    labelPromptMessage.Text = ResourceStr.updatereq;
                    labelPromptMessage.Visible = true;
                    labelPromptMessage.ForeColor = Common.greendarktheme;
                    this.Refresh();
                }
            }
            else
            {
                // On failure, Retry reruns the check from this handler. Cancel leaves the failure
                // in red and keeps Cancel enabled.
                if (MessageBox.Show(ResourceStr.checkverfail, "Update Failed",
                  MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning,
                  MessageBoxDefaultButton.Button1) == DialogResult.Retry)
                {
                    backgroundWorkerCheckVer.RunWorkerAsync();
                }
                else
                {
                    labelPromptMessage.Text = ResourceStr.checkverfail;
                    labelPromptMessage.ForeColor = Color.Red;
                    buttonCancel.Enabled = true;
                }
            }
        }
        #endregion

        #region thread worker process firmware (convert SFW to BIN file)
        /// <summary>
        /// Worker event: process firmware  
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorkerProcessFW_DoWork(object sender, DoWorkEventArgs e)
        {
            // Rebuilds FW.bin in the application folder on each run; FileMode.Create truncates any
            // earlier image. ProgramFW and VerifyFW then read this file.
            FileStream fs = new FileStream(AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "FW.bin", FileMode.Create);
            BinaryWriter bw = new BinaryWriter(fs);
            ResourceSet resset = new ResourceSet(Common.resfile);
            int Fw_LINE_NUM=0;
                // The argument picks both the line-count key and the line-name prefix in the
                // resource set. It is copied to Result so the completion handler knows which
                // device to program.
                if (e.Argument.ToString() == "Headset")
                {
                    Fw_LINE_NUM = Convert.ToInt32(resset.GetObject("HeadsetFWLineNum"));
                    e.Result = "Headset";
                }
                else if (e.Argument.ToString() == "Dongle")
                {
                    Fw_LINE_NUM = Convert.ToInt32(resset.GetObject("DongleFWLineNum"));
                    e.Result = "Dongle";
                }
            string line = "";
            byte number =0;

            for (int i = 0; i < Fw_LINE_NUM;i++)
            {
                if (e.Argument.ToString() == "Headset")
                {
                    line = resset.GetObject("HeadsetFWLine" + i).ToString();
                }
                else if (e.Argument.ToString() == "Dongle")
                {
                    line = resset.GetObject("DongleFWLine" + i).ToString();
                }
                // Only the first two characters of each resource line are used, read as one hex
                // byte; a line starting "3F" writes 0x3F, which is 63. Each line adds exactly one
                // byte to FW.bin.
                line = line.Substring(0, 2);
                number= (byte)Convert.ToInt16(line, 16);
                bw.Write(number);
            }
            
            bw.Close();
            fs.Close();
            resset.Close();
        }

        /// <summary>
        /// Worker event: process firmware complete  
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorkerProcessFW_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
                // Any result other than "Headset" programs the dongle. The IsBusy guard skips the
                // start if programming is already running.
                if (e.Result.ToString() == "Headset")
                {
                    if (!backgroundWorkerProramFW.IsBusy)
                    {
                        backgroundWorkerProramFW.RunWorkerAsync("Headset");
                    }

                }
                else
                {
                    if (!backgroundWorkerProramFW.IsBusy)
                    {
                        backgroundWorkerProramFW.RunWorkerAsync("Dongle");
                    } 
                }
        }
        #endregion

        #region thread worker verify firmware
        /// <summary>
        /// Worker event: verify firmware
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorkerVerifyFW_DoWork(object sender, DoWorkEventArgs e)
        {
            // Result starts as "<target> 1" and becomes "<target> 0" on any failure. The
            // completion handler splits it at the space.
            e.Result = e.Argument + " 1";
            try{
                int handle = 0;
                ushort ramaddr = 0;
                ushort internaladdr = 0;
                if (e.Argument.ToString() == "Headset")
                {
                    // Uses the handle ProgramFW left open through opendev, together with the
                    // device's RAM and internal memory addresses from Common.
                    handle = device.avheadsethandle;
                    ramaddr = Common.HEADSETRAMADDR;
                    internaladdr = Common.HEADSETInternalMEMADDR;
                    // The first report carries progress 0, so the UI and curstate switch to the
                    // verify state before any packet is read.
                    backgroundWorkerVerifyFW.ReportProgress(0, eState.HeadsetVERIFY);
                }
                else if (e.Argument.ToString() == "Dongle")
                {
                    handle = device.avdonglehandle;
                    ramaddr = Common.DONGLERAMADDR;
                    internaladdr = Common.DONGLEInteralMEMADDR;
                    backgroundWorkerVerifyFW.ReportProgress(0, eState.DongleVERIFY);
                }
                long startaddr = 0;
                long endaddr = 100;
                byte percent = 0;
                FileStream fs = new FileStream(AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "FW.bin", FileMode.Open);
                BinaryReader br = new BinaryReader(fs);
                fs.Position = 0;
                byte[] result = new byte[Common.PACKLEN];
                byte[] redbytes = new byte[Common.PACKLEN];
                startaddr = 0;
                endaddr = fs.Length;
                // interval is one over the file length minus one, so the percent is a byte
                // offset's share of the file. For a 1001-byte file, interval is 0.001, and packet
                // 10 of 16 bytes gives 160 × 0.001 × 100 = 16%.
                float interval = 1.0f / (endaddr - 1 - startaddr);
                Status ret = Status.Status_FAILURE;
                byte retrycount = 5;
                bool findsamearr = false;
                // The packet count comes from Common.filelen, which either write path sets from
                // the FW.bin it wrote.
                int packet_number = (int)Common.filelen / Common.PACKLEN;
                if (Common.filelen % Common.PACKLEN > 0)
                    packet_number++;
                for (int i = 0; i < packet_number; i++)
                {
                    // Each packet of the file is compared with device memory read at the same
                    // offset, i × PACKLEN.
                    redbytes = br.ReadBytes(Common.PACKLEN);
                    ret = Status.Status_FAILURE;
                    retrycount = 5;
                    // Up to five reads per packet. A packet passes only when the read status is
                    // success and every byte matches the file.
                    while ((ret < Status.Status_SUCCESS || findsamearr == false) && retrycount > 0)
                    {
                        Array.Clear(result, 0, Common.PACKLEN);
                        ret = device.ReadSerialMEM(handle, ramaddr, internaladdr, (uint)(i * Common.PACKLEN), Common.PACKLEN, result);
                        if (ret == Status.Status_SUCCESS)
                        { // compare returned bytes:
                            findsamearr = true;
                            // The comparison covers only redbytes.Length bytes, so a short last
                            // packet is checked against its real bytes only.
                            for (int j = 0; j < redbytes.Length; j++)
                            {
                                if (redbytes[j] != result[j])
                                {
                                    findsamearr = false;
                                    break;
                                }
                            }
                        }
                        retrycount--;
                    }
                    
                    // A packet that still fails after five tries makes the device reset and its
                    // handle close, and the whole verify fails.
                    if (ret < Status.Status_SUCCESS || findsamearr==false)
                    {
                        fs.Close();
                        br.Close();
                        if (e.Argument.ToString() == "Headset")
                        {
                            device.ResetDevice(device.avheadsethandle);
                            device.CloseHandle(device.avheadsethandle);
                        }
                        else
                        {
                            device.ResetDevice(device.avdonglehandle);
                            device.CloseHandle(device.avdonglehandle);
                        }
                        e.Result = e.Argument + " 0";
                        return;
                    }
                    // The byte cast keeps the value between 0 and 100 for offsets inside the file.
                    // The final 100% is reported separately after the loop.
                    percent = ((byte)((((i * Common.PACKLEN) - startaddr) * interval) * 100));
                    if (e.Argument.ToString() == "Headset")
                    {
                        backgroundWorkerVerifyFW.ReportProgress(percent, eState.HeadsetVERIFY);
                    }
                    else if (e.Argument.ToString() == "Dongle")
                    {
                        backgroundWorkerVerifyFW.ReportProgress(percent, eState.DongleVERIFY);
                    }
                }
                fs.Close();
                br.Close();
                percent = 100;
                if (e.Argument.ToString() == "Headset")
                {
                    backgroundWorkerVerifyFW.ReportProgress(percent, eState.HeadsetVERIFY);
                }
                else if (e.Argument.ToString() == "Dongle")
                {
                    backgroundWorkerVerifyFW.ReportProgress(percent, eState.DongleVERIFY);
                }
                // After a one-second pause, curstate moves to the matching RESET state before the
                // device is reset. The reconnect handlers can then tell this arrival apart from a
                // fresh plug-in.
                Thread.Sleep(1000);
                if (e.Argument.ToString() == "Headset")
                {
                    curstate = eState.HeasetRESET;
                }
                else
                {
                    curstate = eState.DongleRESET;
                }
                // Resetting makes the device reconnect in its new firmware. Closing the handle
                // here ends the open that ProgramFW made.
                if (e.Argument.ToString() == "Headset")
                {
                    device.ResetDevice(device.avheadsethandle);
                    device.CloseHandle(device.avheadsethandle);
                }
                else
                {
                    device.ResetDevice(device.avdonglehandle);
                    device.CloseHandle(device.avdonglehandle);
                }
            }
            catch (Exception ex)
            {
                // Any exception shows its message and fails the verify.
                MessageBox.Show(ex.Message);
                e.Result = e.Argument + " 0";
            }
        }

        /// <summary>
        /// Worker event: thread progress reports 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorkerVerifyFW_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Scales the verify's 0–100 into the overall bar, based on which steps are in this
            // run. A dongle verify fills 25–50 with the headset pending and CX current, 40–60 with
            // CX behind, and 50–100 or 70–100 when the dongle is the only main image. A headset
            // verify fills 75–100, 70–100 or 80–100 after a dongle update, and 50–100 alone. For
            // example, a dongle verify at 40% with the headset pending and CX current shows 25 +
            // 40 / 4 = 35%.
            int progressvalue = 0;
            // A report without a state leaves progressvalue at 0, so the bar drops back to zero.
            if (e.UserState != null)
            {
                curstate = (eState)e.UserState;
                labelUpdateInfor.Text = ResourceStr.updatefw;
                if (curstate == eState.DongleVERIFY)
                {
                    if (Common.headsetneedupdate == true)
                    {
                        if (Common.updateInfo.DongleCXVerSame)
                        {
                            progressvalue = 25 + e.ProgressPercentage / 4;
                        }
                        else
                        {
                            progressvalue = 40 + (int)(e.ProgressPercentage * 0.2);
                        }
                    }
                    else
                    {
                        if (Common.updateInfo.DongleCXVerSame)
                        {
                            progressvalue = 50 + e.ProgressPercentage / 2;
                        }
                        else
                        {
                            progressvalue = 70 + (int)(e.ProgressPercentage * 0.3);
                        }
                    }
                }
                else
                {
                    if (Common.dongleneedupdate == true)
                    {
                        if (Common.updateInfo.DongleCXVerSame)
                        {
                            progressvalue = 75 + e.ProgressPercentage / 4;
                        }
                        else if (Common.updateInfo.DongleVerSame)
                        {
                            progressvalue = 70 + (int)(e.ProgressPercentage * 0.3);
                        }
                        else
                        {
                            progressvalue = 80 + (int)(e.ProgressPercentage * 0.2);
                        }
                    }
                    else
                        progressvalue = 50 + e.ProgressPercentage / 2;
                }
            }
            labelUpdateprogress.Text = progressvalue + "%";
            progressBarupdate.Value = progressvalue;
            // DoEvents lets the label and bar repaint while reports keep arriving.
            Application.DoEvents();
        }

        /// <summary>
        /// Worker event: thread verify completed  
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorkerVerifyFW_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Result has the form "<target> <0 or 1>". The first part names the device and the
            // second gives the outcome.
            string[] results = e.Result.ToString().Split(' ');
            if (Convert.ToInt32(results[1]) == 1)
            {
                if (results[0] == "Headset")
                {
                    // Headset verified while a dongle update is still pending. The progress is
                    // hidden and, for non-special PIDs, the power-on prompt replaces the headset
                    // prompts.
                    if (Common.dongleneedupdate == true)
                    {
                        if (Common.updateInfo.DonglePID != "051C")
                        {
                            labelplugheadset.Visible = false;
                            labelplugheadset1.Visible = false;
                            labelpoweron.Visible = true;
                            labelpoweron.Text = ResourceStr.poweronbasestation;
                        }
                        progressBarupdate.Visible = false;
                        labelUpdateInfor.Visible = false;
                        labelUpdateprogress.Visible = false;
                        // If the dongle is already connected, Pair replaces Update and the version
                        // check reruns after one second.
                        if (Common.dongleconnected)
                        {
                            buttonUpdate.Visible = false;
                            labelpoweron.ForeColor = Common.lightgray;
                            if (Common.updateInfo.DonglePID != "051C")
                            {
                                if ((Common.updateInfo.ProductName.ToUpper()).Contains("PS4"))
                                {
                                    this.BackgroundImage = Properties.Resources.poweronps4;
                                }
                                else
                                {
                                    this.BackgroundImage = Properties.Resources.poweronxbox;
                                }
                            }
                            buttonPair.Visible = true;
                            Thread.Sleep(1000);
                            if (!backgroundWorkerCheckVer.IsBusy)
                            {
                                backgroundWorkerCheckVer.RunWorkerAsync();
                            }
                        }
                        else
                        {
                            // If the dongle is not connected yet, Pair is shown disabled. The
                            // dongle's later arrival, with curstate HeasetRESET and both
                            // need-update flags set, starts the check that decides about pairing.
                            buttonUpdate.Visible = false;
                            if (Common.updateInfo.DonglePID != "051C")
                            {
                                labelpoweron.ForeColor = Common.greendarktheme;
                                this.BackgroundImage = Properties.Resources.poweroff;
                            }
                            buttonPair.Enabled = false;
                            buttonPair.Visible = true;
                            buttonPair.BackgroundImage = Properties.Resources.button_update_disabled;
                            progressBarupdate.Visible = false;
                            labelUpdateInfor.Visible = false;
                            labelUpdateprogress.Visible = false;
                        }
                    }
                    else
                    {
                        progressBarupdate.Visible = false;
                        labelUpdateInfor.Visible = false;
                        labelUpdateprogress.Visible = false;
                    }
                }
                else
                {
                    // Dongle verified with the headset already current. The power-on prompt and a
                    // disabled Pair are shown, and the flow waits for the dongle to reconnect in
                    // the DongleRESET state.
                    if (results[0] == "Dongle" && Common.updateInfo.HeadsetVerSame == true)
                    {
                        if (Common.updateInfo.DonglePID != "051C")
                        {
                            labelplugheadset.Visible = false;
                            labelplugheadset1.Visible = false;
                            labelpoweron.Visible = true;
                            labelpoweron.Text = ResourceStr.poweronbasestation;
                            this.BackgroundImage = Properties.Resources.poweroff;
                        }
                        progressBarupdate.Visible = false;
                        labelUpdateInfor.Visible = false;
                        labelUpdateprogress.Visible = false;
                        buttonUpdate.Visible = false;
                        labelpoweron.ForeColor = Common.greendarktheme;
                        buttonPair.Enabled = false;
                        buttonPair.Visible = true;
                        buttonPair.BackgroundImage = Properties.Resources.button_update_disabled;
                    }
                    else
                    {
                        // Dongle verified with the headset behind, so the headset image is built
                        // next and the chain continues.
                        if (!backgroundWorkerProcessFW.IsBusy)
                        {
                            backgroundWorkerProcessFW.RunWorkerAsync("Headset");
                        }
                    }
                }
            }
            else
            {
                // A failure returns the flow to STATE_NULL, so a later reconnect is not treated as
                // coming after an update.
                curstate = eState.STATE_NULL;
                string str = "";
                if (results[0] == "Headset")
                    str = ResourceStr.headsetupdatefail + ResourceStr.retryprompt;
                else
                    str = ResourceStr.donglefail + ResourceStr.retryprompt;
                if (MessageBox.Show(str, "Update Failed",
                    MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button1) == DialogResult.Retry)
                {
                    progressBarupdate.Value = 0;
                    labelUpdateprogress.Text = "0%";
                    Application.DoEvents();
                    if (results[0] == "Headset")
                    {
                        // Retry restarts from building the image, but only while the device is
                        // connected and still behind. If the device is gone, the connection
                        // prompts are refreshed instead.
                        if (Common.headsetconnected == true && !backgroundWorkerProcessFW.IsBusy &&
                            Common.updateInfo.HeadsetVerSame == false)
                        {
                            buttonUpdate.Enabled = false;
                            buttonUpdate.BackgroundImage = Properties.Resources.button_update_disabled;
                            Thread.Sleep(1000);
                            backgroundWorkerProcessFW.RunWorkerAsync("Headset");
                        }
                        else if (Common.headsetconnected == false)
                        {
                            RefreshUI();
                        }
                    }
                    else
                    {
                        if (Common.dongleconnected == true && !backgroundWorkerProcessFW.IsBusy &&
                            Common.updateInfo.DongleVerSame == false)
                        {
                            buttonUpdate.Enabled = false;
                            buttonUpdate.BackgroundImage = Properties.Resources.button_update_disabled;
                            Thread.Sleep(1000);
                            backgroundWorkerProcessFW.RunWorkerAsync("Dongle");
                        }
                        else if (Common.dongleconnected == false)
                        {
                            RefreshUI();
                        }
                    }
                }
                else
                {
                    // Cancelling the retry leaves a red failure message. It re-enables Cancel,
                    // which was locked when the update started.
                    if (results[0] == "Headset")
                    {
                        labelPromptMessage.Text = ResourceStr.headsetupdatefail;
                    }
                    else
                    {
                        labelPromptMessage.Text = ResourceStr.donglefail;
                    }
                    labelPromptMessage.ForeColor = Color.Red;
                    buttonCancel.BackgroundImage = Properties.Resources.button_cancel_normal;
                    buttonCancel.Visible = true;
                    buttonCancel.Enabled = true;
                }
            }
        }
        #endregion

        #region thread worker update firmware
        /// <summary>
        /// Runs on its own thread, started by ProgramFW with the device handle as its argument. It
        /// loads all of FW.bin into memory in reads of up to 4096 bytes; a 10000-byte file arrives
        /// as 4096, 4096 and 1808.
        /// </summary>
        private void RomUpdate(object obj)
        {
            FileStream fs = new FileStream(AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "FW.bin", FileMode.Open);
            BinaryReader br = new BinaryReader(fs);
            fs.Position = 0;
            byte[] temp = new byte[br.BaseStream.Length];
            int j=4096;
            int lentemp = 0;
            while (br.BaseStream.Position != br.BaseStream.Length)
            {
                byte[] tbyte = br.ReadBytes(j);
                Array.Copy(tbyte, 0, temp, lentemp, tbyte.Length);
                lentemp += tbyte.Length;
            }
            // obj is the handle passed to Thread.Start by the programming worker.
            // The whole image is passed in one call. The Status it returns is kept in updateresult
            // for the polling worker.
            updateresult = this.device.ProgramWithFWData((int)obj, PartType.part_24C256B, (uint)temp.Length, temp);
            // Records the image length that the verify worker uses to size its packet loop.
            Common.filelen = temp.Length;
            fs.Close();
            br.Close();
        }

        /// <summary>
        /// Worker event: update firmware  
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorkerProramFW_DoWork(object sender, DoWorkEventArgs e)
        {
            // There are two write paths. If the device answers in firmware mode, it is told to
            // enter flash mode and then written packet by packet. If only the bootloader answers,
            // RomUpdate programs the whole image in one call.
            bool fwsectionupdate=false;
            e.Result = e.Argument + " 1";

            #region the part trying to enter into flash mode

            if (e.Argument.ToString() == "Headset")
            {
                curstate = eState.HeadsetEnterBL;
                // Firmware mode found: FlashModeEnter is sent and the handle closed. The device is
                // opened again below in either mode before writing.
                if (opendev(true, 0) == true)
                {
                    device.FlashModeEnter(device.avheadsethandle);
                    device.CloseHandle(device.avheadsethandle);
                    fwsectionupdate = false;
                }
                else if (opendev(true, 1) == true)
                {
                    // Only the bootloader answered, so the bar is set to 0 in the UPDATE state
                    // before programming starts.
                    backgroundWorkerProramFW.ReportProgress(0, eState.HeadsetUPDATE);
                    fwsectionupdate = true;
                }
                else
                {
                    // Neither mode opened, so a message is shown and the worker ends with a failed
                    // result.
                    MessageBox.Show(ResourceStr.checkheadset);
                    e.Result = e.Argument + " 0";
                    return;
                }
            }
            else if (e.Argument.ToString() == "Dongle")
            {
                curstate = eState.DongleEnterBL;
                if (opendev(false, 0) == true)
                {
                    device.FlashModeEnter(device.avdonglehandle);
                    device.CloseHandle(device.avdonglehandle);
                    fwsectionupdate = false;
                }
                else if (opendev(false, 1) == true)
                {
                    backgroundWorkerProramFW.ReportProgress(0, eState.DongleUPDATE);
                    fwsectionupdate = true;
                }
                else
                {
                    MessageBox.Show(ResourceStr.checkbasestation);
                    e.Result = e.Argument + " 0";
                    return;
                }
            }
            #endregion
            if (fwsectionupdate == true)
            {
                int handle = 0;
                if (e.Argument.ToString() == "Headset")
                {
                    // The handle for RomUpdate is read from the device fields after this open.
                    opendev(true, 2);
                    handle = device.avheadsethandle;
                }
                else
                {
                    opendev(false, 2);

                    handle = device.avdonglehandle;
                }
                // Programming runs on a separate thread while this worker polls GetUpdateProgress
                // every 100 ms and reports it. updateresult is read only after the thread has
                // ended.
                Thread t = new Thread(RomUpdate);
                t.Start(handle);
                int percent = 0;
                while (t.IsAlive)
                {
                    Thread.Sleep(100);
                    percent = device.GetUpdateProgress();
                    if (e.Argument.ToString() == "Headset")
                    {
                        backgroundWorkerProramFW.ReportProgress(percent, eState.HeadsetUPDATE);
                    }
                    else if (e.Argument.ToString() == "Dongle")
                    {
                        backgroundWorkerProramFW.ReportProgress(percent, eState.DongleUPDATE);
                    }
                }
                // On success the bar reports 100% and Result stays "<target> 1". The handle stays
                // open for VerifyFW.
                if (updateresult==Status.Status_SUCCESS)
                {

                    percent = 100;
                    if (e.Argument.ToString() == "Headset")
                    {
                        backgroundWorkerProramFW.ReportProgress(percent, eState.HeadsetUPDATE);
                    }
                    else if (e.Argument.ToString() == "Dongle")
                    {

                        backgroundWorkerProramFW.ReportProgress(percent, eState.DongleUPDATE);
                    }

                }
                else
                {
                      // On failure the device is reset and its handle closed, and the worker
                      // reports "<target> 0".
                      if (e.Argument.ToString() == "Headset")
                      {
                          device.ResetDevice(device.avheadsethandle);
                          device.CloseHandle(device.avheadsethandle);
                      }
                      else if (e.Argument.ToString() == "Dongle")
                      {
                          device.ResetDevice(device.avdonglehandle);
                          device.CloseHandle(device.avdonglehandle);
                      }
                      e.Result = e.Argument + " 0";
                  return;
                }
            }
            else
            {
                if (e.Argument.ToString() == "Headset")
                {
                    opendev(true, 2);
                }
                else
                    opendev(false, 2);
                // Serial path order: the first 256 bytes on the device are zeroed, then the rest
                // of the image is written, and the first 256 bytes are written last. The device's
                // header therefore holds zeros until everything after it has been written.
                long startaddr = 0;
                long endaddr = 100;
                FileStream fs = new FileStream(AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "FW.bin", FileMode.Open);
                BinaryReader br = new BinaryReader(fs);
                fs.Position = 0;
                byte[] result = new byte[Common.PACKLEN];
                startaddr = 0;
                endaddr = fs.Length;
                byte percent = 0;
                float interval = 1.0f / (endaddr - 1 - startaddr); 
                Status ret = Status.Status_FAILURE;
                uint i;
                int retrycount = 5;
                // Common.filelen is set here (and in RomUpdate) and read again by the verify
                // worker to size its packet loop.
                Common.filelen = br.BaseStream.Length;
                // The packet count rounds up. With 16-byte packets, 1000 bytes give 62 full
                // packets plus one of 8, so 63 in total.
                int packet_number = (int)Common.filelen / Common.PACKLEN;
                if (Common.filelen % Common.PACKLEN > 0)
                    packet_number++;
                byte[]blanksect=new byte[Common.PACKLEN];
                Array.Clear(blanksect,0,Common.PACKLEN);
                int checkrange = 256;
                // checkpacknum counts the packets in the zeroed range: 256 / 16 = 16.
                int checkpacknum = checkrange / Common.PACKLEN;
                for (i = 0; i < checkpacknum; i++)
                {
                    ret = Status.Status_FAILURE;
                    retrycount = 5;
                    // Each packet write is tried up to five times. Any status below Status_SUCCESS
                    // counts as a failed try.
                    while (ret < Status.Status_SUCCESS&&(retrycount>0))
                    {
                        if (e.Argument.ToString() == "Headset")
                        {
                            ret = device.WriteSerialMEM(device.avheadsethandle, Common.HEADSETRAMADDR, Common.HEADSETInternalMEMADDR, (uint)(i * Common.PACKLEN), Common.PACKLEN, blanksect);
                        }
                        else if (e.Argument.ToString() == "Dongle")
                        {
                            ret = device.WriteSerialMEM(device.avdonglehandle, Common.DONGLERAMADDR, Common.DONGLEInteralMEMADDR, (uint)(i * Common.PACKLEN), Common.PACKLEN, blanksect);
                        }
                        retrycount--;
                    }
                    // A packet that still fails resets the device, closes its handle and fails the
                    // worker. All three write loops use this same exit.
                    if (ret < Status.Status_SUCCESS)
                    {
                        fs.Close();
                        br.Close();
                        if (e.Argument.ToString() == "Headset")
                        {
                            device.ResetDevice(device.avheadsethandle);
                            device.CloseHandle(device.avheadsethandle);
                        }
                        else if (e.Argument.ToString() == "Dongle")
                        {
                            device.ResetDevice(device.avdonglehandle);
                            device.CloseHandle(device.avdonglehandle);
                        }
                        e.Result = e.Argument + " 0";
                        return;
                    }
                }
                //file header blank
                fs.Position = checkrange;
                // Body packets start at index checkpacknum, which matches the stream position of
                // 256 set just before.
                for (i = (uint)checkpacknum; i < packet_number; i++)
                {
                    result = br.ReadBytes(Common.PACKLEN);
                    ret = Status.Status_FAILURE;
                    retrycount = 5;
                    while (ret < Status.Status_SUCCESS && (retrycount > 0))
                    {
                        if (e.Argument.ToString() == "Headset")
                        {
                            ret = device.WriteSerialMEM(device.avheadsethandle, Common.HEADSETRAMADDR, Common.HEADSETInternalMEMADDR, (uint)(i * Common.PACKLEN), Common.PACKLEN, result);
                        }
                        else if (e.Argument.ToString() == "Dongle")
                        {
                            ret = device.WriteSerialMEM(device.avdonglehandle, Common.DONGLERAMADDR,Common.DONGLEInteralMEMADDR, (uint)(i * Common.PACKLEN), Common.PACKLEN, result);
                        }
                        retrycount--;
                    }
                    if (ret < Status.Status_SUCCESS)
                    {
                        fs.Close();
                        br.Close();
                        if (e.Argument.ToString() == "Headset")
                        {
                            device.ResetDevice(device.avheadsethandle);
                            device.CloseHandle(device.avheadsethandle);
                        }
                        else if (e.Argument.ToString() == "Dongle")
                        {
                            device.ResetDevice(device.avdonglehandle);
                            device.CloseHandle(device.avdonglehandle);
                        }
                        e.Result = e.Argument + " 0";
                        return;
                    }
                    // Body percent counts from the end of the header. For a 4097-byte file,
                    // interval is 1/4096, and packet 128 gives (2048 − 256) / 4096 × 100 = 43%.
                    percent = ((byte)((((i * Common.PACKLEN) - checkrange - startaddr) * interval) * 100));
                    if (e.Argument.ToString() == "Headset")
                    {
                        backgroundWorkerProramFW.ReportProgress(percent, eState.HeadsetUPDATE);
                    }
                    else if (e.Argument.ToString() == "Dongle")
                    {
                        backgroundWorkerProramFW.ReportProgress(percent, eState.DongleUPDATE);
                    }
                }
                // Rewinds the file so the real header can be written over the zeros.
                fs.Position = 0;
                for (i = 0; i < checkpacknum; i++)
                {
                    result = br.ReadBytes(Common.PACKLEN);
                    ret = Status.Status_FAILURE;
                    retrycount = 5;
                    while (ret < Status.Status_SUCCESS && (retrycount > 0))
                    {
                        if (e.Argument.ToString() == "Headset")
                        {
                            ret = device.WriteSerialMEM(device.avheadsethandle, Common.HEADSETRAMADDR, Common.HEADSETInternalMEMADDR, (uint)(i * Common.PACKLEN), Common.PACKLEN, result);
                        }
                        else if (e.Argument.ToString() == "Dongle")
                        {
                            ret = device.WriteSerialMEM(device.avdonglehandle, Common.DONGLERAMADDR, Common.DONGLEInteralMEMADDR, (uint)(i * Common.PACKLEN), Common.PACKLEN, result);
                        }
                        retrycount--;
                    }
                    if (ret < Status.Status_SUCCESS)
                    {
                        fs.Close();
                        br.Close();
                        if (e.Argument.ToString() == "Headset")
                        {
                            device.ResetDevice(device.avheadsethandle);
                            device.CloseHandle(device.avheadsethandle);
                        }
                        else if (e.Argument.ToString() == "Dongle")
                        {
                            device.ResetDevice(device.avdonglehandle);
                            device.CloseHandle(device.avdonglehandle);
                        }
                        e.Result = e.Argument + " 0";
                        return;
                    }
                    // Header percent continues after the body. For the same 4097-byte file, header
                    // packet 0 gives (4097 − 256) / 4096 × 100 = 93%.
                    percent = ((byte)(((Common.filelen - checkrange + i * Common.PACKLEN) * interval) * 100));
                    if (e.Argument.ToString() == "Headset")
                    {
                        backgroundWorkerProramFW.ReportProgress(percent, eState.HeadsetUPDATE);
                    }
                    else if (e.Argument.ToString() == "Dongle")
                    {
                        backgroundWorkerProramFW.ReportProgress(percent, eState.DongleUPDATE);
                    }
                }
                // Only the file is closed here. The device handle stays open for the verify worker
                // that runs next.
                fs.Close();
                br.Close();
                percent = 100;
                if (e.Argument.ToString() == "Headset")
                {
                    backgroundWorkerProramFW.ReportProgress(percent, eState.HeadsetUPDATE);
                }
                else if (e.Argument.ToString() == "Dongle")
                {

                    backgroundWorkerProramFW.ReportProgress(percent, eState.DongleUPDATE);
                }
            }
        }

        /// <summary>
        /// Worker event: thread progress reports 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorkerProramFW_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Scales programming progress into the overall bar. A dongle write fills 0–25 with the
            // headset pending and CX current, 20–40 with CX behind, 0–50 alone, and 40–70 after a
            // CX update. A headset write fills 50–75, 40–70 or 60–80 after a dongle update, and
            // 0–50 alone. Each range ends where the matching verify range in
            // backgroundWorkerVerifyFW_ProgressChanged begins.
            int progressvalue = 0;
            if (e.UserState != null)
            {
                labelUpdateInfor.Text = ResourceStr.updatefw;
                // The reported state also updates curstate, moving it from the EnterBL state set
                // in DoWork to the UPDATE state.
                curstate = (eState)e.UserState;
                if (curstate == eState.DongleUPDATE)
                {
                    if (Common.headsetneedupdate == true)
                    {
                        if (Common.updateInfo.DongleCXVerSame)
                        {
                            progressvalue = e.ProgressPercentage / 4;
                        }
                        else
                        {
                            progressvalue = 20 + (int)(e.ProgressPercentage * 0.2);
                        }
                    }
                    else
                    {
                        if (Common.updateInfo.DongleCXVerSame)
                        {
                            progressvalue = e.ProgressPercentage / 2;
                        }
                        else
                        {
                            progressvalue = 40 + (int)(e.ProgressPercentage * 0.3);
                        }
                    }
                }
                else
                {
                    if (Common.dongleneedupdate == true)
                    {
                        if (Common.updateInfo.DongleCXVerSame)
                        {
                            progressvalue = 50 + e.ProgressPercentage / 4;
                        }
                        else if (Common.updateInfo.DongleVerSame)
                        {
                            progressvalue = 40 + (int)(e.ProgressPercentage * 0.3);
                        }
                        else
                        {
                            progressvalue = 60 + (int)(e.ProgressPercentage * 0.2);
                        }
                    }
                    else
                        progressvalue = e.ProgressPercentage / 2;
                }
                labelUpdateprogress.Text = progressvalue + "%";
                progressBarupdate.Value = progressvalue;
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Worker event: thread programming complete  
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorkerProramFW_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Success starts the read-back verify for the same device. Failure returns to
            // STATE_NULL and offers Retry.
            string[] results = e.Result.ToString().Split(' ');
            if (Convert.ToInt32(results[1]) == 1)
            {
                if (results[0] == "Headset")
                {
                    if (!backgroundWorkerVerifyFW.IsBusy)
                    {
                        backgroundWorkerVerifyFW.RunWorkerAsync("Headset");
                    }
                }
                else
                {
                    if (!backgroundWorkerVerifyFW.IsBusy)
                    {
                        backgroundWorkerVerifyFW.RunWorkerAsync("Dongle");
                    }
                }
            }
            else
            {
                curstate = eState.STATE_NULL;
                string str = "";
                if (results[0] == "Headset")
                    str = ResourceStr.headsetupdatefail + ResourceStr.retryprompt;
                else
                    str = ResourceStr.donglefail + ResourceStr.retryprompt;
                if (MessageBox.Show(str, "Update Failed",
                    MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button1) == DialogResult.Retry)
                {
                    if (results[0] == "Headset")
                    {
                        progressBarupdate.Value = 0;
                        labelUpdateprogress.Text = "0%";
                        Application.DoEvents();
                        // Retry rebuilds and reprograms while the device is still connected. If it
                        // is gone, the connection prompts are refreshed instead.
                        if (Common.headsetconnected == true && !backgroundWorkerProcessFW.IsBusy)
                        {
                            buttonUpdate.Enabled = false;
                            buttonUpdate.BackgroundImage = Properties.Resources.button_update_disabled;
                            Thread.Sleep(1000);
                            backgroundWorkerProcessFW.RunWorkerAsync("Headset");
                        }
                        else if (Common.headsetconnected == false)
                        {
                            RefreshUI();
                        }
                    }
                    else
                    {
                        progressBarupdate.Value = 0;
                        labelUpdateprogress.Text = "0%";
                        Application.DoEvents();

                        if (Common.dongleconnected == true && !backgroundWorkerProcessFW.IsBusy)
                        {
                            buttonUpdate.Enabled = false;
                            buttonUpdate.BackgroundImage = Properties.Resources.button_update_disabled;
                            Thread.Sleep(1000);
                            backgroundWorkerProcessFW.RunWorkerAsync("Dongle");
                        }
                        else if (Common.dongleconnected == false)
                        {
                            RefreshUI();
                        }
                    }
                }
                else
                {
                    // Cancelling leaves a red failure message and re-enables Cancel.
                    if (results[0] == "Headset")
                    {
                        labelPromptMessage.Text = ResourceStr.headsetupdatefail;
                    }
                    else
                    {
                        labelPromptMessage.Text = ResourceStr.donglefail;
                    }
                    labelPromptMessage.ForeColor = Color.Red;
                    buttonCancel.BackgroundImage = Properties.Resources.button_cancel_normal;
                    buttonCancel.Visible = true;
                    buttonCancel.Enabled = true;
                }
            }
        }
        #endregion


        #region thread worker sync for headset and dongle using BLE
        /// <summary>
        ///  worker event: Sync for headset and dongle using BLE
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorkerpair_DoWork(object sender, DoWorkEventArgs e)
        {
            // Pairs the dongle and headset, repeating the whole sequence up to Common.PAIR_RETRY
            // times. Each round readies the dongle and sends its pair command, then readies and
            // powers the headset and sends its pair command. It then polls both devices up to ten
            // times, one second apart, until both report MAC state 1. A failed round cancels
            // pairing on both devices before the next round. Progress moves from 5 to 45 in steps
            // of 5 and ends at 100.
            bool pairsuccessful = false;
            byte dongmac = 0;
            byte headsetmac = 0;
            int count = 0;
            Status ret = Status.Status_FAILURE;
            do
            {
                count++;
                #region dongle BL
                // Up to four state reads on the dongle. In state 6 it waits 2 s. In state 2 it
                // cancels the held pairing and waits 0.5 s. Any other successful state ends the
                // loop.
                if (opendev(false, 0) == true)
                {
                    backgroundWorkerpair.ReportProgress(5);
                    int k = 0;
                    do
                    {
                        k++;
                        ret = device.GetDevMacState(device.avdonglehandle, false, ref dongmac);
                        if (ret == Status.Status_SUCCESS)
                        {
                            if (dongmac == 6)
                            {/*6-Peering mode */
                                Thread.Sleep(2000);
                            }
                            else if (dongmac == 2)
                            {/*2-held connected mode, when not latest BLK/BL/FW, dongle will block in this mode */
                                device.CancelPair(device.avdonglehandle);
                                Thread.Sleep(500);
                            }
                            else
                                break;
                        }
                    }while(k < 4 && (ret!= Status.Status_SUCCESS || dongmac==0xff ||dongmac==6 || dongmac==2));
                    int j = 0;
                    do
                    {
                        Thread.Sleep(50);
                        j++;
                        // The pair command is tried up to three times, 50 ms apart. The handle is
                        // closed whatever the outcome.
                        ret = device.SendDevPairCmd(device.avdonglehandle);
                    } while (j < 3 && ret != Status.Status_SUCCESS);
                    device.CloseHandle(device.avdonglehandle);
                    if (ret != Status.Status_SUCCESS)
                    {
                        // continue in a do-while jumps to the count < PAIR_RETRY test, so a failed
                        // dongle command uses up a round without touching the headset.
                        continue;
                    }
                    else
                    {
                        backgroundWorkerpair.ReportProgress(10);
                    }
                }
                else
                {
                    // If the dongle cannot open, the worker ends with a message and no Result. The
                    // completion handler reads a missing Result as 0, because Convert.ToInt32 of
                    // null is 0.
                    MessageBox.Show(ResourceStr.checkbasestation);
                    return;
                }
                #endregion

                #region headset BL
                if (opendev(true, 0) == true)
                {
                    backgroundWorkerpair.ReportProgress(15);
                    int k = 0;
                    // The headset gets a power command and a one-second wait before its state is
                    // read. States 0 and 4 repeat the power command and wait again.
                    device.SendPowerCMD(device.avheadsethandle, true);
                    Thread.Sleep(1000);
                    do
                    {
                        k++;
                        ret = device.GetDevMacState(device.avheadsethandle, true, ref headsetmac);
                        if (ret == Status.Status_SUCCESS)
                        {
                            if (headsetmac == 0||headsetmac==4)
                            {//0-not connected, 4-paired mode
                                ret = device.SendPowerCMD(device.avheadsethandle, true);
                                if (ret != Status.Status_SUCCESS)
                                {
                                    device.CloseHandle(device.avheadsethandle);
                                    // The handle is opened again for the reads and pair commands
                                    // that follow. This continue jumps to the k < 4 check, so it
                                    // also uses up one of the four reads.
                                    opendev(true, 0);
                                    continue;
                                }
                                Thread.Sleep(1000);
                            }
                            else if (headsetmac == 2)
                            {/*2-held connected mode, when not latest BLK/BL/FW, headset will block in this mode */
                                device.CancelPair(device.avheadsethandle);
                                Thread.Sleep(500);
                            }
                            else
                                break;
                        }
                    } while (k<4 &&(ret!= Status.Status_SUCCESS || headsetmac==0xff || headsetmac==6 || headsetmac==2));
                    
                    int j = 0;
                    do
                    {
                        Thread.Sleep(50);
                        j++;
                        // A failed headset pair command does not end the round, unlike a failed
                        // dongle command. Progress moves to 20 and the state polling still runs.
                        ret = device.SendDevPairCmd(device.avheadsethandle);
                    } while (j < 3 && ret != Status.Status_SUCCESS);
                    device.CloseHandle(device.avheadsethandle);
                    backgroundWorkerpair.ReportProgress(20);
                }
                else
                {
                    MessageBox.Show(ResourceStr.checkheadset);
                    return;
                }
                #endregion
                // Each poll opens the dongle, then the headset, and reads each one's MAC state. A
                // failed read or a device that cannot open skips the rest of that poll but still
                // uses one of the ten.
                int counter = 0;
                do
                {
                    Thread.Sleep(1000);
                    counter++;
                    #region dongle check pair state
                    if (opendev(false, 0) == true)
                    {
                        backgroundWorkerpair.ReportProgress(25);
                        Status retdong = device.GetDevMacState(device.avdonglehandle, false, ref dongmac);
                        device.CloseHandle(device.avdonglehandle);
                        if (retdong != Status.Status_SUCCESS)
                        {
                            continue;
                        }
                        else
                        {
                            backgroundWorkerpair.ReportProgress(30);
                        }
                    }
                    else
                    {
                        MessageBox.Show(ResourceStr.checkbasestation);
                        continue;
                    }
                    #endregion

                    #region headset check pair state
                    if (opendev(true, 0) == true)
                    {
                        backgroundWorkerpair.ReportProgress(35);
                        Status retheadset = device.GetDevMacState(device.avheadsethandle, true, ref headsetmac);
                        if (retheadset != Status.Status_SUCCESS)
                        {
                            device.CloseHandle(device.avheadsethandle);
                            continue;
                        }
                        else
                        {
                            backgroundWorkerpair.ReportProgress(40);
                        }
                        device.CloseHandle(device.avheadsethandle);
                        if (retheadset != Status.Status_SUCCESS)
                        {
                            continue;
                        }
                        else
                        {
                            backgroundWorkerpair.ReportProgress(45);
                        }
                    }
                    else
                    {
                        MessageBox.Show(ResourceStr.checkheadset);
                        continue;
                    }
                    #endregion
                    //Byte[0]:Stub 
                    //Byte[1] : (Pairing mode)0x00 - No, 0x01 - Yes    //Byte[2] : (Packet loss)0-100
                    //Byte[3] : MAC Connection state. Read to determine if the device is connected. 0 - not connected, 1 - connected.
                    //Byte[4] : Reserved
                    if ((headsetmac == 1) && (dongmac == 1))
                    {
                        // Pairing counts as done only when both devices report state 1 in the same
                        // poll.
                        pairsuccessful = true;
                        break;
                    }
                }while (counter < 10);

                if (pairsuccessful == true)
                {
                    break;
                }
                else
                {
                    // After a failed round, pairing is cancelled on both devices, each followed by
                    // a 200 ms wait, before the next round starts.
                    if (opendev(true, 0) == true)
                    {
                        device.CancelPair(device.avheadsethandle);
                        Thread.Sleep(200);
                        device.CloseHandle(device.avheadsethandle);
                   
                    }
                    if (opendev(false, 0) == true)
                    {
                        device.CancelPair(device.avdonglehandle);
                        Thread.Sleep(200);
                        device.CloseHandle(device.avdonglehandle);
                    }
                }
            } while (count<Common.PAIR_RETRY);
            // After the loop, whether it succeeded or not, the headset gets the power command with
            // false and a one-second wait before its handle is closed.
            if (opendev(true, 0) == true)
            {
                device.SendPowerCMD(device.avheadsethandle, false);
                Thread.Sleep(1000);
                device.CloseHandle(device.avheadsethandle);
            }
            backgroundWorkerpair.ReportProgress(100);
            if (pairsuccessful == true)
            {
                e.Result = 1;
            }
            else
            {
                e.Result = 0;
            }
        }

        /// <summary>
        /// Worker event: thread progress reports
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorkerpair_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Pairing progress is shown directly, without the scaling used for the update steps.
            labelUpdateInfor.Visible = true;
            labelUpdateInfor.Text = ResourceStr.pairing;
            labelUpdateprogress.Text = e.ProgressPercentage + "%";
            progressBarupdate.Value = e.ProgressPercentage;
            Application.DoEvents();
        }

        /// <summary>
        /// Worker event: thread sync completed 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorkerpair_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // On success, Common.NextPage is set to the congratulation page and the form closes.
            // On failure, including a worker that ended early, only a message is shown and the
            // form stays as it is.
            if (Convert.ToInt32(e.Result) == 1)
            {
                Common.NextPage = PageIndex.FormCongratulation;
                Common.IsExiting = false;
                this.Close();
            }
            else
            {
                MessageBox.Show("Pairing Fail!");
            }
        }
        #endregion

        #region thread worker update CX firmware
        /// <summary>
        /// Worker event: firmware processing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorkerProcessCXFW_DoWork(object sender, DoWorkEventArgs e)
        {
            // Rebuilds CXFW.sfs from numbered byte-array sectors in the resource set. Sectors are
            // added until the running total reaches CXFileSize; a size of 8192 with 4096-byte
            // sectors writes CXFWSector0 and CXFWSector1.
            FileStream fs = new FileStream(AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "CXFW.sfs", FileMode.Create);
            BinaryWriter bw = new BinaryWriter(fs);
            ResourceSet resset = new ResourceSet(Common.resfile);
            long filelen = 0;
            filelen = Convert.ToInt64(resset.GetObject("CXFileSize"));
            long datalen = 0;
            int tcount = 0;
            byte[] tempbyte;
            while (datalen < filelen)
            {
                tempbyte = (byte[])resset.GetObject("CXFWSector" + (tcount++));
                datalen += tempbyte.Length;
                bw.Write(tempbyte);
            }
            bw.Close();
            fs.Close();
            resset.Close();
        }

        /// <summary>
        /// Worker event: Firmware processing is complete
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorkerProcessCXFW_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Once the image file is written, the CX update starts.
            if (!backgroundWorkerUpdateCXFW.IsBusy)
            {
                backgroundWorkerUpdateCXFW.RunWorkerAsync();
            }
        }

        /// <summary>
        /// CX firmware upgrade function
        /// </summary>
        public void ProgramCXFW()
        {
            // Blocks until UpdateCXFW returns, then leaves the outcome in the result field for the
            // completion handler.
            result = device.UpdateCXFW(AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "CXFW.sfs");
        }

        /// <summary>
        /// Worker event: start update CX firmware
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorkerUpdateCXFW_DoWork(object sender, DoWorkEventArgs e)
        {
            // The update runs on its own thread so this worker stays free to poll and report
            // progress.
            Thread t = new Thread(ProgramCXFW);
            t.Start();
            // Polls CX progress every 10 ms until the programming thread has finished.
            while (t.IsAlive)
            {
                Thread.Sleep(10);
                int percent = device.GetCXFWupdateProgress();
                backgroundWorkerUpdateCXFW.ReportProgress(percent);
            }
        }

        /// <summary>
        /// Worker event: progress changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorkerUpdateCXFW_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // The CX step runs first in an update, so its share of the bar depends on what
            // follows. It fills 0–100 when both main versions match, 0–40 when one is behind, and
            // 0–20 when both are; 50% with both behind shows 10%.
            int progressvalue = 0;
            if (e.ProgressPercentage == 0)
            {
                // A zero report sets the step text.
                labelUpdateInfor.Text = ResourceStr.updatefw;
            }
            if (Common.updateInfo.HeadsetVerSame && Common.updateInfo.DongleVerSame)
            {
                progressvalue = e.ProgressPercentage;
            }
            else if ((Common.updateInfo.DongleVerSame && !Common.updateInfo.HeadsetVerSame) ||
                (!Common.updateInfo.DongleVerSame && Common.updateInfo.HeadsetVerSame))
            {
                progressvalue = (int)(e.ProgressPercentage * 0.4);
            }
            else
            {
                progressvalue = (int)(e.ProgressPercentage * 0.2);
            }
            labelUpdateprogress.Text = progressvalue + "%";
            progressBarupdate.Value = progressvalue;

        }

         
        /// <summary>
        /// Worker event: thread completed 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorkerUpdateCXFW_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // After a CX success the chain goes on to the dongle image if it is behind. Otherwise,
            // if the headset is behind, the dongle is reset and the headset image is built.
            // Otherwise the power-on prompt and a disabled Pair appear and the dongle is reset.
            if (result == true)
            {
                if (!Common.updateInfo.DongleVerSame)
                {
                    if (!backgroundWorkerProcessFW.IsBusy)
                    {
                        backgroundWorkerProcessFW.RunWorkerAsync("Dongle");
                    }
                }
                else if (!Common.updateInfo.HeadsetVerSame)
                {
                    // curstate is DongleRESET while the dongle is reset. The headset programming
                    // that follows moves it on through its own states.
                    curstate = eState.DongleRESET;
                    // dongleconnected takes the result of opening the dongle in either mode, just
                    // before the reset.
                    Common.dongleconnected = opendev(false, 2);

                    device.ResetDevice(device.avdonglehandle);
                    device.CloseHandle(device.avdonglehandle);

                    if (!backgroundWorkerProcessFW.IsBusy)
                    {
                        backgroundWorkerProcessFW.RunWorkerAsync("Headset");
                    }
                }
                else //no need update
                {
                    // With nothing else to update, the flow waits in DongleRESET for the dongle to
                    // reconnect. That reconnect starts the check that leads to pairing.
                    curstate = eState.DongleRESET;
                    labelplugheadset.Visible = false;
                    labelplugheadset1.Visible = false;
                    labelpoweron.Visible = true;
                    labelpoweron.Text = ResourceStr.poweronbasestation;
                    progressBarupdate.Visible = false;
                    labelUpdateInfor.Visible = false;
                    labelUpdateprogress.Visible = false;
                    buttonUpdate.Visible = false;
                    labelpoweron.ForeColor = Common.greendarktheme;
                    this.BackgroundImage = Properties.Resources.poweroff;
                    buttonPair.Enabled = false;
                    buttonPair.Visible = true;
                    buttonPair.BackgroundImage = Properties.Resources.button_update_disabled;
                    progressBarupdate.Visible = false;
                    labelUpdateInfor.Visible = false;
                    labelUpdateprogress.Visible = false;

                    Common.dongleconnected = opendev(false, 2);
                    device.ResetDevice(device.avdonglehandle);
                    device.CloseHandle(device.avdonglehandle);
                }
            }
            else
            {
                // Retry rebuilds the CX image file and runs the CX update again. Cancel leaves a
                // red dongle failure message and re-enables Cancel.
                if (MessageBox.Show(ResourceStr.donglefail + ResourceStr.retryprompt, "Update Failed",
                    MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button1) == DialogResult.Retry)
                {
                    {
                        if (!backgroundWorkerProcessCXFW.IsBusy)
                        {
                            backgroundWorkerProcessCXFW.RunWorkerAsync();
                        }
                    }
                }
                else
                {
                    labelPromptMessage.Text = ResourceStr.donglefail;
                    labelPromptMessage.ForeColor = Color.Red;
                    buttonCancel.BackgroundImage = Properties.Resources.button_cancel_normal;
                    buttonCancel.Visible = true;
                    buttonCancel.Enabled = true;
                }
            }
        }
        #endregion
        #endregion

        #region button

        /// <summary>
        /// Update button click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonUpdate_Click(object sender, EventArgs e)
        {
            // Locks Cancel and Update and shows the progress controls. It then starts the first
            // pending step in the order CX image, dongle image, headset image, and each completion
            // handler starts the next one.
            buttonCancel.Enabled = false;
            buttonCancel.BackgroundImage = Properties.Resources.button_cancel_disabled;
            labelPromptMessage.Text = ResourceStr.Nounplug;
            labelPromptMessage.ForeColor = Common.greendarktheme;
            labelUpdateInfor.Visible = true;
            labelUpdateInfor.Text = "";
            labelUpdateprogress.Visible = true;
            progressBarupdate.Visible = true;
            buttonUpdate.Enabled = false;
            buttonUpdate.BackgroundImage = Properties.Resources.button_update_disabled;
            this.Refresh();
            // CX goes first only when it is configured and behind. A behind dongle image is
            // handled in the CX completion handler instead of here.
            if (Common.updateInfo.UpdateCX == true && Common.updateInfo.DongleCXVerSame == false)
            {
                if (!backgroundWorkerProcessCXFW.IsBusy)
                {
                    backgroundWorkerProcessCXFW.RunWorkerAsync();
                }
            }
            else if (Common.updateInfo.DongleVerSame == false)
            {
                if (!backgroundWorkerProcessFW.IsBusy)
                {
                    backgroundWorkerProcessFW.RunWorkerAsync("Dongle");
                }
            }
            else if (Common.updateInfo.HeadsetVerSame == false)
            {
                backgroundWorkerProcessFW.RunWorkerAsync("Headset");
            }
        }

        /// <summary>
        /// Sync button click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonPair_Click(object sender, EventArgs e)
        {
            // Locks Cancel and Pair and shows the progress controls before starting the pair
            // worker. Update keeps its disabled state but shows its pressed image.
            buttonCancel.Enabled = false;
            buttonCancel.BackgroundImage = Properties.Resources.button_cancel_disabled;
            buttonPair.Enabled = false;
            buttonPair.BackgroundImage = Properties.Resources.button_update_disabled;
            labelPromptMessage.Text = ResourceStr.Nounplug;
            labelPromptMessage.ForeColor = Common.greendarktheme;
            labelUpdateInfor.Visible = true;
            labelUpdateInfor.Text = "";
            labelUpdateprogress.Visible = true;
            progressBarupdate.Visible = true;
            buttonUpdate.Enabled = false;
            buttonUpdate.BackgroundImage = Properties.Resources.button_update_click;

            this.Refresh();
            if (!backgroundWorkerpair.IsBusy)
                backgroundWorkerpair.RunWorkerAsync();
        }

        /// <summary>
        /// Sync button mouse entered event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonPair_MouseEnter(object sender, EventArgs e)
        {
            this.buttonPair.BackgroundImage = Properties.Resources.button_update_hover;
        }

        /// <summary>
        /// Sync button mouse leaved event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonPair_MouseLeave(object sender, EventArgs e)
        {
            this.buttonPair.BackgroundImage = Properties.Resources.button_update_normal;
        }
        #endregion

        #region UI Change
        /// <summary>
        /// Window mouse down
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ConnHeadsetandUpdater_MouseDown(object sender, MouseEventArgs e)
        {
            // Saves the press position so MouseMove can drag the borderless window. Every label
            // and button shares this handler, so the position is in the coordinates of whichever
            // control was pressed.
            try
            {
                if (lastPoint.IsEmpty)
                {
                    lastPoint = new Point(e.X, e.Y);
                }
                else
                {
                    lastPoint.X = e.X;
                    lastPoint.Y = e.Y;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Window mouse move
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ConnHeadsetandUpdater_MouseMove(object sender, MouseEventArgs e)
        {
            // lastPoint is not updated while dragging. The window moves with the pointer, so e.X
            // and e.Y stay near the press point. Pressing at (100, 50) and moving to (110, 48)
            // shifts the window 10 pixels right and 2 up.
            if (e.Button == MouseButtons.Left)
            {
                this.Left += e.X - lastPoint.X;
                this.Top += e.Y - lastPoint.Y;
            }
        }
        #endregion
       
    }
}
