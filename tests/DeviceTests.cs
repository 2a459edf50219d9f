/*
 * Checks PolyUserForm end to end against the ISM_Device ClassPoly it holds in PolyModule. Each
 * test opens the form through FormDriver, either answering the wave-file dialog or cancelling it
 * with WaveFilePath preset by Connected. It then types into text boxes, invokes the form's private
 * click and port handlers by reflection, and asserts labels, colours, enabled buttons and graph
 * markers. Expected status texts come from Msg, which asks PolyModule for the text of a result
 * code, so the tests compare codes rather than fixed wording. Scan tests rely on the device's
 * background scan and on WaitFor pumping the message loop until the expected text appears.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NUnit.Framework;
using static NordeBex.Tests.FormDriver;

namespace NordeBex.Tests
{
    [TestFixture]
    public class DeviceTests
    {
        /// <summary>
        /// The picture-box buttons that are expected to be enabled together once a device is
        /// connected and disabled together when it is not.
        /// </summary>
        private static readonly string[] Buttons =
        {
            "pictureBoxButBlank", "pictureBoxButtonReset", "pictureBoxButtonGo", "pictureBoxButScanGo",
            "pictureBoxButScanStop", "pictureBoxPresetGo1", "pictureBoxPresetGo10"
        };

        private static void AssertButtons(PolyUserForm form, bool enabled)
        {
            // The button name is the assertion message, so a failure says which control had the
            // wrong state.
            foreach (string button in Buttons)
                Assert.AreEqual(enabled, Get<Control>(form, button).Enabled, button);
        }

        /// <summary>
        /// The model must appear in all three device-name labels; WriteWave makes the model "TF-"
        /// plus the range, so range 400-720 gives "TF-400-720".
        /// </summary>
        private static void AssertDeviceShown(PolyUserForm form, string model, string start, string end)
        {
            Assert.AreEqual(model, Text(form, "labelDeviceName1"));
            Assert.AreEqual(model, Text(form, "labelDeviceName2"));
            Assert.AreEqual(model, Text(form, "labelDeviceName3"));
            Assert.AreEqual(start, Text(form, "labelStartWavelength"));
            Assert.AreEqual(end, Text(form, "labelEndWavelength"));
        }

        private static bool GraphShown(PolyUserForm form)
        {
            return Get<PictureBox>(form, "pictureBoxGraphBar").Visible;
        }

        [Test]
        public void ConnectThroughDialogShowsDeviceAndEnablesButtons()
        {
            // The file goes into Application.StartupPath because the dialog lists only *.wave
            // files there; the GUID keeps the name unique, and finally removes the file even when
            // an assertion fails.
            string wave = WriteWave(Application.StartupPath, "nordebex-" + Guid.NewGuid() + ".wave", "450-650");
            try
            {
                using (PolyUserForm form = Open(dialog =>
                {
                    // The list shows bare file names, so the item is picked by name; OK then puts
                    // the full path into the dialog's Data, which the form must carry into
                    // WaveFilePath.
                    Get<ListBox>(dialog, "listBoxWaveFile").SelectedItem = Path.GetFileName(wave);
                    Get<Button>(dialog, "buttonOk").PerformClick();
                }))
                {
                    Assert.AreEqual(wave, PolyUserForm.WaveFilePath);
                    // The failure message carries the status actually shown, since WaitFor returns
                    // false only after its five-second timeout.
                    Assert.IsTrue(WaitFor(() => Text(form, "labelStatus") == Msg(form, 2)), Text(form, "labelStatus"));
                    AssertDeviceShown(form, "TF-450-650", "450", "650");
                    AssertButtons(form, true);
                }
            }
            finally
            {
                File.Delete(wave);
            }
        }

        [Test]
        public void CancelledDialogLeavesDeviceUnconnected()
        {
            // Cancelled without presetting WaveFilePath; the status is expected to settle on the
            // text of code -2, drawn in red, with every device button disabled.
            using (PolyUserForm form = Open(Cancel))
            {
                Assert.IsTrue(WaitFor(() => Text(form, "labelStatus") == Msg(form, -2)), Text(form, "labelStatus"));
                Assert.AreEqual(Color.Red, Get<Label>(form, "labelStatus").ForeColor);
                AssertButtons(form, false);
            }
        }

        /// <summary>
        /// The handler is invoked directly rather than through a click, so it runs synchronously
        /// and the status can be asserted as soon as it returns.
        /// </summary>
        private static void SetGo(PolyUserForm form, string cwl, string fwhm)
        {
            Get<TextBox>(form, "textBoxSet1").Text = cwl;
            Get<TextBox>(form, "textBoxSet2").Text = fwhm;
            Raise(form, "pictureBoxButSetGo_Click");
        }

        [Test]
        public void SetGoDrawsTheBandReadBackFromDevice()
        {
            using (PolyUserForm form = Connected())
            {
                SetGo(form, "550", "10");

                // The device reports the band edges as CWL minus and plus FWHM/2, so 550 with 10
                // gives 545 and 555; the CW label adds the FWHM in brackets.
                Assert.AreEqual(Msg(form, 3), Text(form, "labelStatus"));
                Assert.AreEqual("545", Text(form, "labelCurrentSW"));
                Assert.AreEqual("550[10nm]", Text(form, "labelCurrentCW"));
                Assert.AreEqual("555", Text(form, "labelCurrentLW"));
                Assert.IsTrue(GraphShown(form));
                // 400-720 across the 651 px bar that starts at 130: 545, 550 and 555 nm fall at
                // 424, 435 and 445, each marker 8 px wide and centred there.
                Assert.AreEqual(420, Get<PictureBox>(form, "pictureBoxGraphSW").Left);
                Assert.AreEqual(431, Get<PictureBox>(form, "pictureBoxGraphCW").Left);
                Assert.AreEqual(441, Get<PictureBox>(form, "pictureBoxGraphLW").Left);
                // 428 is 420 + 8, the right edge of the SW marker.
                Assert.AreEqual(428, Get<PictureBox>(form, "pictureBoxGraphBar").Left);
                Assert.AreEqual(15, Get<PictureBox>(form, "pictureBoxGraphBar").Width);
            }
        }

        [Test]
        public void SetGoSendsNothingForEmptyBoxAndShowsDeviceErrorOutsideRange()
        {
            using (PolyUserForm form = Connected())
            {
                // An empty box leaves the connected status (code 2) in place, which shows that no
                // command reached the device.
                SetGo(form, "550", "");
                Assert.AreEqual(Msg(form, 2), Text(form, "labelStatus"), "empty FWHM sends nothing");
                SetGo(form, "", "10");
                Assert.AreEqual(Msg(form, 2), Text(form, "labelStatus"), "empty CWL sends nothing");

                // A good set comes first so the graph is visible; 405 with FWHM 16 puts the lower
                // edge at 397, below the 400 nm range start, so the device answers -8 and the
                // graph must be hidden.
                SetGo(form, "550", "10");
                SetGo(form, "405", "16");
                Assert.AreEqual(Msg(form, -8), Text(form, "labelStatus"));
                Assert.AreEqual(Color.Red, Get<Label>(form, "labelStatus").ForeColor);
                Assert.IsFalse(GraphShown(form));
            }
        }

        /// <summary>
        /// Fills the five scan fields in the order start, end, FWHM, step and delay, then raises
        /// the Go handler.
        /// </summary>
        private static void ScanGo(PolyUserForm form, string start, string end, string fwhm, string step, string delay)
        {
            Get<TextBox>(form, "textBoxScanStart").Text = start;
            Get<TextBox>(form, "textBoxScanEnd").Text = end;
            Get<TextBox>(form, "textBoxScanFWHM").Text = fwhm;
            Get<TextBox>(form, "textBoxScanStep").Text = step;
            Get<TextBox>(form, "textBoxScanDelay").Text = delay;
            Raise(form, "pictureBoxButScanGo_Click");
        }

        [Test]
        public void ScanChecksEachField()
        {
            using (PolyUserForm form = Connected())
            {
                // The form must reject each of these before calling the device: equal start and
                // end, a start below the range or at its end, an end at its start or above it,
                // FWHM 1 and step 0.05.
                ScanGo(form, "500", "500", "10", "1", "0");
                Assert.AreEqual("Check SATART & END value.", Text(form, "labelStatus"));
                ScanGo(form, "390", "500", "10", "1", "0");
                Assert.AreEqual("Check SATART value.", Text(form, "labelStatus"));
                ScanGo(form, "720", "500", "10", "1", "0");
                Assert.AreEqual("Check SATART value.", Text(form, "labelStatus"), "start at the range end");
                ScanGo(form, "500", "400", "10", "1", "0");
                Assert.AreEqual("Check END value.", Text(form, "labelStatus"), "end at the range start");
                ScanGo(form, "500", "730", "10", "1", "0");
                Assert.AreEqual("Check END value.", Text(form, "labelStatus"));
                ScanGo(form, "500", "600", "1", "1", "0");
                Assert.AreEqual("Check FWHM value.", Text(form, "labelStatus"));
                ScanGo(form, "500", "600", "10", "0.05", "0");
                Assert.AreEqual("Check STEP value.", Text(form, "labelStatus"));
                Assert.AreEqual(Color.Red, Get<Label>(form, "labelStatus").ForeColor);

                // 402 passes the form's checks, but with FWHM 10 the lower edge is 397 nm, so the
                // device's band check fails with -8 and ScanWavelength returns before setting
                // ScanRunning.
                ScanGo(form, "402", "600", "10", "1", "0");
                Assert.AreEqual(Msg(form, -8), Text(form, "labelStatus"), "band edge outside the device range");
                Assert.IsFalse(Get<ISM_Device.ClassPoly>(form, "PolyModule").ScanRunning);
            }
        }

        [Test]
        public void ScanStepsToTheEndAndCompletes()
        {
            using (PolyUserForm form = Connected())
            {
                // With step 1 the device sets 500, 501, 502 and then 503, which as the stop value
                // ends the loop; the 0.1 s delay between steps keeps the whole scan well inside
                // WaitFor's five seconds.
                ScanGo(form, "500", "503", "10", "1", "0.1");
                // Read straight after starting, while the scan thread is still waiting between
                // steps.
                Assert.IsFalse(Get<Control>(form, "pictureBoxButScanGo").Enabled);
                Assert.IsTrue(WaitFor(() => Text(form, "labelStatus") == "Scan completed."), Text(form, "labelStatus"));

                Assert.AreEqual("503[10nm]", Text(form, "labelCurrentCW"));
                Assert.IsTrue(GraphShown(form));
                Assert.IsTrue(Get<Control>(form, "pictureBoxButScanGo").Enabled);
            }
        }

        [Test]
        public void ScanStopEndsRunningScan()
        {
            using (PolyUserForm form = Connected())
            {
                // A falling scan steps by -1, so 599 is the second position; the 0.2 s delay
                // leaves time to observe it before stopping.
                ScanGo(form, "600", "500", "10", "1", "0.2");
                Assert.IsTrue(WaitFor(() => Text(form, "labelCurrentCW") == "599[10nm]"), Text(form, "labelCurrentCW"));

                Raise(form, "pictureBoxButScanStop_Click");
                Assert.AreEqual("Scan stopped.", Text(form, "labelStatus"));
                // Checked at once after the stop handler returns, with no wait, so the handler
                // itself must end the scan before returning.
                Assert.IsFalse(Get<ISM_Device.ClassPoly>(form, "PolyModule").ScanRunning);
                Assert.IsTrue(Get<Control>(form, "pictureBoxButScanGo").Enabled);
            }
        }

        [Test]
        public void BlankHidesTheGraph()
        {
            using (PolyUserForm form = Connected())
            {
                // A band is set first so that the hidden graph shows the Blank handler's effect
                // rather than the initial state.
                SetGo(form, "550", "10");
                Raise(form, "pictureBoxButBlank_Click");
                Assert.AreEqual("Blank position ok.", Text(form, "labelStatus"));
                Assert.IsFalse(GraphShown(form));
            }
        }

        [Test]
        public void ResetWaitsForDeviceAndShowsItAgain()
        {
            using (PolyUserForm form = Connected())
            {
                // Reset is followed by immediate assertions without WaitFor, so the handler must
                // wait until the device is ready and show it again before returning; the band set
                // just before is expected to be gone.
                SetGo(form, "550", "10");
                Raise(form, "pictureBoxButtonReset_Click");

                Assert.AreEqual(Msg(form, 2), Text(form, "labelStatus"));
                Assert.IsFalse(GraphShown(form));
                AssertDeviceShown(form, "TF-400-720", "400", "720");
                AssertButtons(form, true);
            }
        }

        /// <summary>
        /// Simulates a Windows device-change notification: 0x0219 is WM_DEVICECHANGE, and the
        /// 12-byte block is a DEV_BROADCAST_HDR with size 12, device type 3 (a port) and a zero
        /// reserved field. WndProc is called by reflection with the event code in WParam, and the
        /// block is freed once it returns.
        /// </summary>
        private static void PortEvent(PolyUserForm form, int eventType)
        {
            IntPtr header = Marshal.AllocHGlobal(12);
            try
            {
                Marshal.WriteInt32(header, 0, 12);
                Marshal.WriteInt32(header, 4, 3);
                Marshal.WriteInt32(header, 8, 0);
                Message m = Message.Create(form.Handle, 0x0219, (IntPtr)eventType, header);
                object[] args = { m };
                Call(form, "WndProc", args);
            }
            finally
            {
                Marshal.FreeHGlobal(header);
            }
        }

        [Test]
        public void PortArrivalConnectsAndRemovalOfDevicePortDisconnects()
        {
            // The wave file goes in the temp folder because the test assigns WaveFilePath itself
            // instead of picking the file in the dialog.
            string wave = WriteWave(Path.GetTempPath(), "nordebex-" + Guid.NewGuid() + ".wave");
            using (PolyUserForm form = Open(Cancel))
            {
                // The form is first left unconnected, and only afterwards is WaveFilePath pointed
                // at the file, so that the arrival event is what connects.
                WaitFor(() => Text(form, "labelStatus") == Msg(form, -2));
                PolyUserForm.WaveFilePath = wave;

                // 0x8000 is DBT_DEVICEARRIVAL; the connected status is asserted without waiting.
                PortEvent(form, 0x8000);
                Assert.AreEqual(Msg(form, 2), Text(form, "labelStatus"));
                AssertButtons(form, true);
                // A band is set so that the graph is visible and the removal must hide it.
                SetGo(form, "550", "10");

                // 0x8004 is DBT_DEVICEREMOVECOMPLETE; the expected status is that of code 10,
                // which the device's Disconnect returns, and the device labels must be emptied.
                PortEvent(form, 0x8004);
                Assert.AreEqual(Msg(form, 10), Text(form, "labelStatus"));
                AssertButtons(form, false);
                AssertDeviceShown(form, "", "", "");
                Assert.IsFalse(GraphShown(form));
            }
        }
    }
}
