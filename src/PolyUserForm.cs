/*
 * Drives a wavelength device over a serial port from a Windows Forms window. It connects once a
 * wave file has been chosen, then sets single wavelengths, runs scans, and keeps ten presets in an
 * ini file beside the executable. Load and Shown set things up, and a one-shot timer calls
 * ConnectPoly for the first connect. WndProc connects again when a serial port arrives and
 * disconnects when the connected port disappears. Every device call goes through the shared
 * PolyModule, and status codes are shown by PolyStatusDisp. After a wavelength is set, the current
 * values are read back into string fields and drawn as markers on a pixel bar scaled to the
 * device's range.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace NordeBex
{
    public partial class PolyUserForm : Form
    {
        /// <summary>
        /// Fonts built from the first family of FontLibrary in the constructor and shared by many
        /// controls. The sizes are 11, 12 and 24 points, and 14 for the title.
        /// </summary>
        private Font font12;
        private Font font24;
        private Font font11;
        private Font fontTitle;

        /// <summary>
        /// Device info filled by GetInforData in ConnectPoly. The reset handler reuses these values
        /// unchanged to refill the labels, so they always hold what the last successful connect
        /// read. sWaveRange is later split on '-' into the start and end wavelength text.
        /// </summary>
        private string sModelName = "";
        private string sSerialNum = "";
        private string sWaveRange = "";

        /// <summary>
        /// Input mode of the two set boxes: true means CWL and FWHM, false means SW and LW. It
        /// decides which current values the mode buttons copy in, and whether textBoxSet2 accepts a
        /// decimal point.
        /// </summary>
        private bool bset_CWL_FWHM = true;
        /// <summary>
        /// Becomes true after the first wavelength has been set and read back, and nothing here
        /// sets it back to false. Until then, switching the input mode leaves the set boxes as they
        /// are.
        /// </summary>
        private bool bSetWaveOk = false;

        /// <summary>
        /// Current wavelength values as text, filled by GetCurrentWavelength after each successful
        /// set. They are shown in labels and parsed again to place the markers.
        /// </summary>
        private string curFWHM = "", curCWL = "", curSW = "", curLW = "";

        private Color colorBack = Color.FromArgb(255, 0, 0);

        /// <summary>
        /// The one device object used by every handler; its UI event is hooked in Load.
        /// </summary>
        private ISM_Device.ClassPoly PolyModule = new ISM_Device.ClassPoly();
        /// <summary>
        /// Reads and writes the preset ini file named by presetFilePath.
        /// </summary>
        private ClassProfileString cRegStr = new ClassProfileString();

        /// <summary>
        /// Load sets presetFilePath to preset.ini in the startup folder, and Shown sets
        /// WaveFilePath from the file dialog. ConnectPoly refuses to connect while WaveFilePath is
        /// empty.
        /// </summary>
        public static string presetFilePath = "";
        public static string WaveFilePath = "";

        /// <summary>
        /// COM port name captured after a successful connect. The device-removal branch of WndProc
        /// compares it with the ports still present.
        /// </summary>
        private string ConnectComportName = "";


        
        /// <summary>
        /// Applies the fonts and blanks every label and text box, so nothing shows until a device
        /// is connected or the presets are loaded.
        /// </summary>
        public PolyUserForm()
        {
            InitializeComponent();

            font12 = new Font(FontLibrary.Families[0], 12, FontStyle.Bold);
            font24 = new Font(FontLibrary.Families[0], 24, FontStyle.Bold);
            font11 = new Font(FontLibrary.Families[0], 11, FontStyle.Bold);
            fontTitle = new Font(FontLibrary.Families[0], 14, FontStyle.Bold);

            labelTitle.Text = "FWS Auto V2.4";
            labelTitle.Font = fontTitle;

            labelDeviceName1.Text = "";
            labelDeviceName2.Text = "";
            labelDeviceName3.Text = "";
            labelStartWavelength.Text = "";
            labelEndWavelength.Text = "";

            labelDeviceName1.Font = font12;
            labelDeviceName2.Font = font12;
            labelDeviceName3.Font = font12;
            labelStartWavelength.Font = font12;
            labelEndWavelength.Font = font12;
            labelStatus.Font = font12;

            textBoxSet1.Text = "";
            textBoxSet2.Text = "";
            textBoxSet1.Font = font24;
            textBoxSet2.Font = font24;

            textBoxScanStart.Text = "";
            textBoxScanEnd.Text = "";
            textBoxScanFWHM.Text = "";
            textBoxScanStep.Text = "";
            textBoxScanDelay.Text = "";
            textBoxScanStart.Font = font24;
            textBoxScanEnd.Font = font24;
            textBoxScanFWHM.Font = font24;
            textBoxScanStep.Font = font24;
            textBoxScanDelay.Font = font24;

            textBoxPresetCWL1.Text = "";
            textBoxPresetCWL2.Text = "";
            textBoxPresetCWL3.Text = "";
            textBoxPresetCWL4.Text = "";
            textBoxPresetCWL5.Text = "";
            textBoxPresetCWL6.Text = "";
            textBoxPresetCWL7.Text = "";
            textBoxPresetCWL8.Text = "";
            textBoxPresetCWL9.Text = "";
            textBoxPresetCWL10.Text = "";
            textBoxPresetCWL1.Font = font12;
            textBoxPresetCWL2.Font = font12;
            textBoxPresetCWL3.Font = font12;
            textBoxPresetCWL4.Font = font12;
            textBoxPresetCWL5.Font = font12;
            textBoxPresetCWL6.Font = font12;
            textBoxPresetCWL7.Font = font12;
            textBoxPresetCWL8.Font = font12;
            textBoxPresetCWL9.Font = font12;
            textBoxPresetCWL10.Font = font12;

            textBoxPresetFWHM1.Text = "";
            textBoxPresetFWHM2.Text = "";
            textBoxPresetFWHM3.Text = "";
            textBoxPresetFWHM4.Text = "";
            textBoxPresetFWHM5.Text = "";
            textBoxPresetFWHM6.Text = "";
            textBoxPresetFWHM7.Text = "";
            textBoxPresetFWHM8.Text = "";
            textBoxPresetFWHM9.Text = "";
            textBoxPresetFWHM10.Text = "";
            textBoxPresetFWHM1.Font = font12;
            textBoxPresetFWHM2.Font = font12;
            textBoxPresetFWHM3.Font = font12;
            textBoxPresetFWHM4.Font = font12;
            textBoxPresetFWHM5.Font = font12;
            textBoxPresetFWHM6.Font = font12;
            textBoxPresetFWHM7.Font = font12;
            textBoxPresetFWHM8.Font = font12;
            textBoxPresetFWHM9.Font = font12;
            textBoxPresetFWHM10.Font = font12;

            labelCurrentCW.Text = "";
            labelCurrentSW.Text = "";
            labelCurrentLW.Text = "";
            labelCurrentCW.Font = font11;
            labelCurrentSW.Font = font11;
            labelCurrentLW.Font = font11;

        }

        private void PolyUserForm_Load(object sender, EventArgs e)
        {
            this.Size = new Size(910, 624);

            // The preset file lives beside the executable. WaveFilePath is cleared so no connect
            // can proceed until Shown's dialog supplies a file.
            presetFilePath = Application.StartupPath + "\\preset.ini";
            WaveFilePath = "";

            // Buttons stay disabled and the status reads searching until ConnectPoly finds the
            // device ready.
            GuiButtonEn(false);
            PolyStatusDisp((int)Polymsg.MSG_DEVICE_SEARCHING);

            
            // Puts the opacity thumb flush against the right end of its track when the form loads.
            pictureBoxOpacyti.Left = pictureBoxOpacytiBase.Right - pictureBoxOpacyti.Width;
            // Status events from PolyModule go to UpdateGraphView, which moves onto the UI thread
            // itself.
            PolyModule.EventPolyUiUpdate += UpdateGraphView;

        }

        private void PolyStatusDisp(int st)
        {
            // Positive codes are shown in white, and zero or negative codes in red. The text comes
            // from PolyModule's message lookup for the same code.
            if (st > 0) labelStatus.ForeColor = Color.White;
            else labelStatus.ForeColor = Color.Red;

            labelStatus.Text = PolyModule.GetStringMsg(st);
        }

        //device plugin 확인 세부 메세지
        //WM_DEVICECHANGE = 0x0219
        //DBT_DEVICEARRIVAL = 0x8000
        protected override void WndProc(ref Message m)
        {
            const int WM_DEVICECHANGE = 0x0219;
            const int DBT_DEVICEARRIVAL = 0x8000;
            // Sent in wParam after a device has been removed, pairing with the arrival code above.
            const int DBT_DEVICEREMOVECOMPLETE = 0x8004;

            if (m.Msg == WM_DEVICECHANGE)
            {
                if (m.WParam.ToInt32() == DBT_DEVICEARRIVAL)
                {

                    // lParam points to a DEV_BROADCAST_HDR. Offset 4 skips the 32-bit dbch_size
                    // field and reads dbch_devicetype, which the check below compares with 3.
                    int devtype = Marshal.ReadInt32(m.LParam, 4);
                    if (devtype == 3) //serial port event
                    {
                        // Connects only when the module reports no active device, so another port
                        // arriving does not disturb a working connection. The searching status
                        // shows first, then ConnectPoly's result replaces it.
                        if (PolyModule.GetDeviceEnabled() == false)
                        {
                            PolyStatusDisp((int)Polymsg.MSG_DEVICE_SEARCHING);
                            PolyStatusDisp(ConnectPoly());
                        }
                    }
                }

                if (m.WParam.ToInt32() == DBT_DEVICEREMOVECOMPLETE)
                {
                    int devtype = Marshal.ReadInt32(m.LParam, 4);
                    if (devtype == 3) //serial port event
                    {
                        // Rather than read a port name from lParam, this checks whether the
                        // connected port is still listed. Removal of any other port changes
                        // nothing.
                        string[] comPortNames = SerialPort.GetPortNames();
                        if (comPortNames.Contains(ConnectComportName) == false)
                        {
                            // Disconnects, then disables the buttons (which also clears the device
                            // labels) and hides the markers.
                            PolyStatusDisp(PolyModule.Disconnect());
                            GuiButtonEn(false);
                            CurrentGraphVisible(false);
                        }
                    }
                }
                
            }

            // Every message, including handled device changes, still goes on to the base window
            // procedure.
            base.WndProc(ref m);
        }

        /// <summary>
        /// Enables or disables every device-action picture button together. Disabling also clears
        /// the model and range labels, which ConnectPoly and the reset handler fill again before
        /// re-enabling.
        /// </summary>
        private void GuiButtonEn(bool en)
        {
            pictureBoxButBlank.Enabled = en;
            pictureBoxButtonReset.Enabled = en;
            pictureBoxButtonGo.Enabled = en;
            pictureBoxButScanGo.Enabled = en;
            pictureBoxButScanStop.Enabled = en;
            pictureBoxPresetGo1.Enabled = en;
            pictureBoxPresetGo2.Enabled = en;
            pictureBoxPresetGo3.Enabled = en;
            pictureBoxPresetGo4.Enabled = en;
            pictureBoxPresetGo5.Enabled = en;
            pictureBoxPresetGo6.Enabled = en;
            pictureBoxPresetGo7.Enabled = en;
            pictureBoxPresetGo8.Enabled = en;
            pictureBoxPresetGo9.Enabled = en;
            pictureBoxPresetGo10.Enabled = en;

            if (en == false)
            {
                labelDeviceName1.Text = "";
                labelStartWavelength.Text = "";
                labelEndWavelength.Text = "";
                labelDeviceName2.Text = "";
                labelDeviceName3.Text = "";
            }

        }

        /// <summary>
        /// Runs after the form first appears. A modal list dialog picks the wave file, and only OK
        /// stores its Data; cancelling leaves WaveFilePath empty, so the first connect reports
        /// file-not-found. The timer then makes the first connect attempt 500 ms later.
        /// </summary>
        private void PolyUserForm_Shown(object sender, EventArgs e)
        {
            PolyFileListForm frmPolyFile = new PolyFileListForm();
            if (frmPolyFile.ShowDialog() == DialogResult.OK)
            {
                WaveFilePath = frmPolyFile.Data;
            }

            timer1.Interval = 500;
            timer1.Start();

            pictureBox_TabBut1.Focus();
        }

        /// <summary>
        /// Waits MS milliseconds by spinning and pumping messages with DoEvents rather than
        /// sleeping. The window keeps painting, and other event handlers, including button clicks,
        /// can run during the wait. The loop ends once the current time passes the deadline; for
        /// example, MS 100 returns just after 100 ms.
        /// </summary>
        private void Delay_ms(int MS)
        {
            DateTime dateTimeNow = DateTime.Now;
            TimeSpan timeSpan = new TimeSpan(0, 0, 0, 0, MS);
            DateTime dateTimeAdd = dateTimeNow.Add(timeSpan);
            while (dateTimeAdd >= dateTimeNow)
            {
                System.Windows.Forms.Application.DoEvents();
                dateTimeNow = DateTime.Now;
            }
            return;
        }

        /// <summary>
        /// Connects, reads device info, fills the labels and the graph scale, then polls status
        /// every 100 ms, up to 300 times (about 30 seconds), until the device reports ready.
        /// Returns MSG_CONNCTION_OK when ready. Otherwise it returns the last code seen: the
        /// connect code, the last status after a timeout, or MSG_NO_ERROR when only the info read
        /// failed.
        /// </summary>
        private int ConnectPoly()
        {
            if (WaveFilePath == "") return (int)Polymsg.ERR_DEVICE_FILE_NOT_FOUND;

            int stat = PolyModule.PolyConnect(WaveFilePath);
            if (stat == (int)Polymsg.MSG_NO_ERROR)
            {
                if (PolyModule.GetInforData(ref sModelName, ref sSerialNum, ref sWaveRange) == (int)Polymsg.MSG_NO_ERROR)
                {
                    setModelNametext(sModelName);

                    // The range text is split on '-'; for example, "400-700" gives 400 and 700.
                    // InitCurGraphBar parses these label texts, so both labels must be set before
                    // it runs.
                    labelStartWavelength.Text = sWaveRange.Split('-')[0];
                    labelEndWavelength.Text = sWaveRange.Split('-')[1];
                    InitCurGraphBar();

                    // Kept for the removal check in WndProc.
                    ConnectComportName = PolyModule.GetComPortNumber();

                    for (int i=0; i<300; i++)
                    {
                        stat = PolyModule.GetDeviceStatus();
                        if (stat == (int)Polymsg.MSG_DEVICE_READY)
                        {
                            GuiButtonEn(true);
                            return (int)Polymsg.MSG_CONNCTION_OK;
                        }

                        // Each not-ready status is shown while waiting, and Delay_ms keeps the
                        // window responsive between polls.
                        PolyStatusDisp(stat);
                        Delay_ms(100);
                    }
                }
            }

            return stat;
        }


        private void timer1_Tick(object sender, EventArgs e)
        {
            // Disposing the timer stops it, so this tick connects only once. Later connects come
            // from WndProc when a port arrives.
            timer1.Dispose();
            PolyStatusDisp(ConnectPoly());

        }

        private void setModelNametext(string model)
        {
            labelDeviceName1.Text = model;
            labelDeviceName2.Text = model;
            labelDeviceName3.Text = model;
        }

        /// <summary>
        /// This MouseDown/MouseUp pair and all the ones below only swap each picture button between
        /// its pressed and released image. The actions themselves run in the Click handlers.
        /// </summary>
        private void pictureBoxButBlank_MouseDown(object sender, MouseEventArgs e)
        {
            pictureBoxButBlank.Image = Properties.Resources.button_blank_on;
        }

        private void pictureBoxButBlank_MouseUp(object sender, MouseEventArgs e)
        {
            pictureBoxButBlank.Image = Properties.Resources.button_blank;
        }

        private void pictureBoxButtonGo_MouseDown(object sender, MouseEventArgs e)
        {
            pictureBoxButtonGo.Image = Properties.Resources.Input1_Button4_On;
        }

        private void pictureBoxButtonGo_MouseUp(object sender, MouseEventArgs e)
        {
            pictureBoxButtonGo.Image = Properties.Resources.Input1_Button4_Off;
        }

        private void pictureBoxButtonReset_MouseDown(object sender, MouseEventArgs e)
        {
            pictureBoxButtonReset.Image = Properties.Resources.button_reset_on;
        }

        private void pictureBoxButtonReset_MouseUp(object sender, MouseEventArgs e)
        {
            pictureBoxButtonReset.Image = Properties.Resources.button_reset;
        }

        private void pictureBoxButScanStop_MouseDown(object sender, MouseEventArgs e)
        {
            pictureBoxButScanStop.Image = Properties.Resources.button_stop_on;
        }

        private void pictureBoxButScanStop_MouseUp(object sender, MouseEventArgs e)
        {
            pictureBoxButScanStop.Image = Properties.Resources.button_stop;
        }

        private void pictureBoxButScanGo_MouseUp(object sender, MouseEventArgs e)
        {
            pictureBoxButScanGo.Image = Properties.Resources.Input2_Button4_Off;
        }

        private void pictureBoxButScanGo_MouseDown(object sender, MouseEventArgs e)
        {
            pictureBoxButScanGo.Image = Properties.Resources.Input2_Button4_On;
        }

        private void pictureBoxPresetGo1_MouseUp(object sender, MouseEventArgs e)
        {
            pictureBoxPresetGo1.Image = Properties.Resources.Go;
        }

        private void pictureBoxPresetGo1_MouseDown(object sender, MouseEventArgs e)
        {
            pictureBoxPresetGo1.Image = Properties.Resources.Go_on;
        }

        private void pictureBoxPresetGo2_MouseUp(object sender, MouseEventArgs e)
        {
            pictureBoxPresetGo2.Image = Properties.Resources.Go;
        }

        private void pictureBoxPresetGo2_MouseDown(object sender, MouseEventArgs e)
        {
            pictureBoxPresetGo2.Image = Properties.Resources.Go_on;
        }

        private void pictureBoxPresetGo3_MouseUp(object sender, MouseEventArgs e)
        {
            pictureBoxPresetGo3.Image = Properties.Resources.Go;
        }

        private void pictureBoxPresetGo3_MouseDown(object sender, MouseEventArgs e)
        {
            pictureBoxPresetGo3.Image = Properties.Resources.Go_on;
        }

        private void pictureBoxPresetGo4_MouseUp(object sender, MouseEventArgs e)
        {
            pictureBoxPresetGo4.Image = Properties.Resources.Go;
        }

        private void pictureBoxPresetGo4_MouseDown(object sender, MouseEventArgs e)
        {
            pictureBoxPresetGo4.Image = Properties.Resources.Go_on;
        }

        private void pictureBoxPresetGo5_MouseUp(object sender, MouseEventArgs e)
        {
            pictureBoxPresetGo5.Image = Properties.Resources.Go;
        }

        private void pictureBoxPresetGo5_MouseDown(object sender, MouseEventArgs e)
        {
            pictureBoxPresetGo5.Image = Properties.Resources.Go_on;
        }

        private void pictureBoxPresetGo6_MouseUp(object sender, MouseEventArgs e)
        {
            pictureBoxPresetGo6.Image = Properties.Resources.Go;
        }

        private void pictureBoxPresetGo6_MouseDown(object sender, MouseEventArgs e)
        {
            pictureBoxPresetGo6.Image = Properties.Resources.Go_on;
        }

        private void pictureBoxPresetGo7_MouseUp(object sender, MouseEventArgs e)
        {
            pictureBoxPresetGo7.Image = Properties.Resources.Go;
        }

        private void pictureBoxPresetGo7_MouseDown(object sender, MouseEventArgs e)
        {
            pictureBoxPresetGo7.Image = Properties.Resources.Go_on;
        }

        private void pictureBoxPresetGo8_MouseUp(object sender, MouseEventArgs e)
        {
            pictureBoxPresetGo8.Image = Properties.Resources.Go;
        }

        private void pictureBoxPresetGo8_MouseDown(object sender, MouseEventArgs e)
        {
            pictureBoxPresetGo8.Image = Properties.Resources.Go_on;
        }

        private void pictureBoxPresetGo9_MouseUp(object sender, MouseEventArgs e)
        {
            pictureBoxPresetGo9.Image = Properties.Resources.Go;
        }

        private void pictureBoxPresetGo9_MouseDown(object sender, MouseEventArgs e)
        {
            pictureBoxPresetGo9.Image = Properties.Resources.Go_on;
        }

        private void pictureBoxPresetGo10_MouseUp(object sender, MouseEventArgs e)
        {
            pictureBoxPresetGo10.Image = Properties.Resources.Go;
        }

        private void pictureBoxPresetGo10_MouseDown(object sender, MouseEventArgs e)
        {
            pictureBoxPresetGo10.Image = Properties.Resources.Go_on;
        }

        /// <summary>
        /// Switches the set boxes to CWL/FWHM input: swaps the field images and sets the mode flag.
        /// Once a wavelength has been set, it also fills the boxes with the current CWL and FWHM.
        /// </summary>
        private void pictureBoxButCWL_Click(object sender, EventArgs e)
        {
            pictureBox_CWL_SW.Image = Properties.Resources.Input1_Edit1_On1;
            pictureBox_FWHM_LW.Image = Properties.Resources.Input1_Edit2_On1;

            bset_CWL_FWHM = true;

            if (bSetWaveOk == true)
            {
                textBoxSet1.Text = curCWL;
                textBoxSet2.Text = curFWHM;
            }
            
        }

        /// <summary>
        /// Switches the set boxes to SW/LW input in the same way, filling them with the current SW
        /// and LW once a wavelength has been set.
        /// </summary>
        private void pictureBoxButSWLW_Click(object sender, EventArgs e)
        {
            pictureBox_CWL_SW.Image = Properties.Resources.Input1_Edit1_On2;
            pictureBox_FWHM_LW.Image = Properties.Resources.Input1_Edit2_On2;

            bset_CWL_FWHM = false;

            if (bSetWaveOk == true)
            {
                textBoxSet1.Text = curSW;
                textBoxSet2.Text = curLW;
            }
        }

        private void pictureBox_TabBut1_Click(object sender, EventArgs e)
        {
            // The four tab buttons pass indexes 0 to 3 to TabViewControl.
            TabViewControl(0);
        }

        private void pictureBox_TabBut2_Click(object sender, EventArgs e)
        {
            TabViewControl(1);
        }

        private void pictureBox_TabBut3_Click(object sender, EventArgs e)
        {
            TabViewControl(2);
        }

        private void pictureBox_TabBut4_Click(object sender, EventArgs e)
        {
            TabViewControl(3);
        }

        /// <summary>
        /// Hides all pages and resets all tab images, then shows one page and its tab's On image.
        /// Pages 2 to 4 are moved onto page 1's location, so every page occupies the same spot. The
        /// current-wave panel shows only with tabs 0 and 1. Opening the preset tab reloads the
        /// presets from the ini file every time. An index outside 0 to 3 leaves every page hidden.
        /// </summary>
        private void TabViewControl(int index)
        {
            panel_TabPage1.Visible = false;
            panel_TabPage2.Visible = false;
            panel_TabPage3.Visible = false;
            panel_TabPage4.Visible = false;
            panelCurrentWave.Visible = false;

            pictureBox_TabBut1.Image = Properties.Resources.Tab_Button1_Off;
            pictureBox_TabBut2.Image = Properties.Resources.Tab_Button2_Off;
            pictureBox_TabBut3.Image = Properties.Resources.tab_preset_off;
            pictureBox_TabBut4.Image = Properties.Resources.Tab_Button3_Off;

            pictureBox_TabBut1.Focus();

            switch (index)
            {
                case 0:
                    pictureBox_TabBut1.Image = Properties.Resources.Tab_Button1_On;
                    panel_TabPage1.Visible = true;
                    panelCurrentWave.Visible = true;
                    break;
                case 1:
                    pictureBox_TabBut2.Image = Properties.Resources.Tab_Button2_On;
                    panel_TabPage2.Visible = true;
                    panelCurrentWave.Visible = true;
                    panel_TabPage2.Location = panel_TabPage1.Location;
                    break;
                case 2: //preset
                    GetPresetList();
                    pictureBox_TabBut3.Image = Properties.Resources.tab_preset_on;
                    panel_TabPage3.Visible = true;
                    panel_TabPage3.Location = panel_TabPage1.Location;
                    break;
                case 3:
                    pictureBox_TabBut4.Image = Properties.Resources.Tab_Button3_On;
                    panel_TabPage4.Visible = true;
                    panel_TabPage4.Location = panel_TabPage1.Location;
                    break;
            }
        }

        /// <summary>
        /// Key filter for decimal fields. Digits and backspace (char 8) pass, and other characters
        /// are dropped. A '.' passes only when the box already has text and no '.' yet: with "12" a
        /// '.' is accepted, while with "" or "1.5" it is dropped.
        /// </summary>
        private void keyPressPoint(object sender, KeyPressEventArgs e)
        {
            Char inputchar = e.KeyChar;

            if ((inputchar < '0' || inputchar > '9') && inputchar != 8 && inputchar != '.')
            {
                e.Handled = true;
            }

            if (inputchar == '.')
            {
                if (String.IsNullOrEmpty(((TextBox)sender).Text) || ((TextBox)sender).Text.Contains('.'))
                    e.Handled = true;
            }
        }

        /// <summary>
        /// Integer filter. It uses the same digit and backspace rule, but '.' is always dropped.
        /// </summary>
        private void keyPressNotPoint(object sender, KeyPressEventArgs e)
        {
            Char inputchar = e.KeyChar;

            if ((inputchar < '0' || inputchar > '9') && inputchar != 8 && inputchar != '.')
            {
                e.Handled = true;
            }

            if (inputchar == '.')
            {
                e.Handled = true;
            }
        }



        /// <summary>
        /// In CWL/FWHM mode this box holds FWHM and takes integers only. In SW/LW mode it holds a
        /// wavelength and may take a decimal point.
        /// </summary>
        private void textBoxSet2_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (bset_CWL_FWHM == true) keyPressNotPoint(sender, e);
            else keyPressPoint(sender, e);
        }

        private void textBoxSet1_KeyPress(object sender, KeyPressEventArgs e)
        {
            keyPressPoint(sender, e);
        }

        private void textBoxScanStart_KeyPress(object sender, KeyPressEventArgs e)
        {
            keyPressPoint(sender, e);
        }

        private void textBoxScanEnd_KeyPress(object sender, KeyPressEventArgs e)
        {
            keyPressPoint(sender, e);
        }

        /// <summary>
        /// The scan FWHM box, like the preset FWHM boxes further down, uses the integer filter; the
        /// scan handler parses it with Convert.ToInt16.
        /// </summary>
        private void textBoxScanFWHM_KeyPress(object sender, KeyPressEventArgs e)
        {
            keyPressNotPoint(sender, e);
        }

        private void textBoxScanStep_KeyPress(object sender, KeyPressEventArgs e)
        {
            keyPressPoint(sender, e);
        }

        private void textBoxScanDelay_KeyPress(object sender, KeyPressEventArgs e)
        {
            keyPressPoint(sender, e);
        }

        private void textBoxPresetCWL1_KeyPress(object sender, KeyPressEventArgs e)
        {
            keyPressPoint(sender, e);
        }

        private void textBoxPresetCWL2_KeyPress(object sender, KeyPressEventArgs e)
        {
            keyPressPoint(sender, e);
        }

        private void textBoxPresetCWL3_KeyPress(object sender, KeyPressEventArgs e)
        {
            keyPressPoint(sender, e);
        }

        private void textBoxPresetCWL4_KeyPress(object sender, KeyPressEventArgs e)
        {
            keyPressPoint(sender, e);
        }

        private void textBoxPresetCWL5_KeyPress(object sender, KeyPressEventArgs e)
        {
            keyPressPoint(sender, e);
        }

        private void textBoxPresetCWL6_KeyPress(object sender, KeyPressEventArgs e)
        {
            keyPressPoint(sender, e);
        }

        private void textBoxPresetCWL7_KeyPress(object sender, KeyPressEventArgs e)
        {
            keyPressPoint(sender, e);
        }

        private void textBoxPresetCWL8_KeyPress(object sender, KeyPressEventArgs e)
        {
            keyPressPoint(sender, e);
        }

        private void textBoxPresetCWL9_KeyPress(object sender, KeyPressEventArgs e)
        {
            keyPressPoint(sender, e);
        }

        private void textBoxPresetCWL10_KeyPress(object sender, KeyPressEventArgs e)
        {
            keyPressPoint(sender, e);
        }

        /// <summary>
        /// Preset FWHM boxes accept digits only, matching the integer FWHM used elsewhere.
        /// </summary>
        private void textBoxPresetFWHM1_KeyPress(object sender, KeyPressEventArgs e)
        {
            keyPressNotPoint(sender, e);
        }

        private void textBoxPresetFWHM2_KeyPress(object sender, KeyPressEventArgs e)
        {
            keyPressNotPoint(sender, e);
        }

        private void textBoxPresetFWHM3_KeyPress(object sender, KeyPressEventArgs e)
        {
            keyPressNotPoint(sender, e);
        }

        private void textBoxPresetFWHM4_KeyPress(object sender, KeyPressEventArgs e)
        {
            keyPressNotPoint(sender, e);
        }

        private void textBoxPresetFWHM5_KeyPress(object sender, KeyPressEventArgs e)
        {
            keyPressNotPoint(sender, e);
        }

        private void textBoxPresetFWHM6_KeyPress(object sender, KeyPressEventArgs e)
        {
            keyPressNotPoint(sender, e);
        }

        private void textBoxPresetFWHM7_KeyPress(object sender, KeyPressEventArgs e)
        {
            keyPressNotPoint(sender, e);
        }

        private void textBoxPresetFWHM8_KeyPress(object sender, KeyPressEventArgs e)
        {
            keyPressNotPoint(sender, e);
        }

        private void textBoxPresetFWHM9_KeyPress(object sender, KeyPressEventArgs e)
        {
            keyPressNotPoint(sender, e);
        }

        private void textBoxPresetFWHM10_KeyPress(object sender, KeyPressEventArgs e)
        {
            keyPressNotPoint(sender, e);
        }

        /// <summary>
        /// Called by PolyModule with a status code. Invoke runs the body on the form's thread and
        /// makes the caller wait until it finishes, so this works whichever thread raises the
        /// event. On MSG_SET_WAVE_OK it reads back and redraws just as SetWave does; on
        /// ERR_NOT_FOUND_WAVE it hides the markers. Every code is then shown as the status.
        /// </summary>
        private void UpdateGraphView(int m)
        {
            this.Invoke((MethodInvoker)(delegate ()
            {
                if (m == (int)Polymsg.MSG_SET_WAVE_OK)
                {
                    CurrentGraphVisible(true);
                    PolyModule.GetCurrentWavelength(ref curSW, ref curCWL, ref curLW, ref curFWHM);
                    SetCurGraphBarDisp();
                    bSetWaveOk = true;
                }
                else if (m == (int)Polymsg.ERR_NOT_FOUND_WAVE)
                {
                    CurrentGraphVisible(false);
                }

                PolyStatusDisp(m);
            }));

            

        }

        /// <summary>
        /// Shows or hides the three markers, the bar and both value panels together.
        /// </summary>
        private void CurrentGraphVisible(bool val)
        {
            pictureBoxGraphSW.Visible = val;
            pictureBoxGraphCW.Visible = val;
            pictureBoxGraphLW.Visible = val;
            pictureBoxGraphBar.Visible = val;
            panelCurrentCW.Visible = val;
            panelCurrentSWLW.Visible = val;
        }

        /// <summary>
        /// Pixel geometry of the graph panel plus the device's wavelength range. InitCurGraphBar
        /// fills it on each connect, and calcBarPos reads it.
        /// </summary>
        struct currentWave
        {
            public int barWidth;
            public int barLeftPos;
            public int barRightPos;
            public double minWave;
            public double maxWave;
            public double width;
        }

        currentWave curGraphBar;

        /// <summary>
        /// Must run after the range labels are filled, since it parses their text with the
        /// invariant culture. It is called from ConnectPoly but not from the reset handler.
        /// </summary>
        private void InitCurGraphBar()
        {
            curGraphBar.barWidth = panelCurrentGraph.Width;
            curGraphBar.barLeftPos = panelCurrentGraph.Left;
            curGraphBar.barRightPos = panelCurrentGraph.Right;
            curGraphBar.minWave = Convert.ToDouble(labelStartWavelength.Text, System.Globalization.CultureInfo.InvariantCulture);
            curGraphBar.maxWave = Convert.ToDouble(labelEndWavelength.Text, System.Globalization.CultureInfo.InvariantCulture); 
            curGraphBar.width = curGraphBar.maxWave - curGraphBar.minWave;
        }

        /// <summary>
        /// Maps a wavelength to an x pixel. It takes the value's position in the range as a
        /// percentage, multiplies by the bar width, truncates to int, integer-divides by 100 and
        /// adds the bar's left. Example: range 400 to 700, bar width 600 at left 10, value 550: pos
        /// is 50, w is 30000/100 = 300, result 310. Values outside the range land outside the bar.
        /// </summary>
        private int calcBarPos(double val)
        {
            double pos = ((val - curGraphBar.minWave) / curGraphBar.width) * 100;
            int w = (int)(curGraphBar.barWidth * pos) / 100;
            return curGraphBar.barLeftPos + w;
        }

        /// <summary>
        /// Parses the current values and writes the labels, with FWHM in brackets after CWL; for
        /// example, "550[10]" plus "nm". It then centres each marker on its pixel position from
        /// calcBarPos. The two CW panels are centred using the widths of the picture boxes they
        /// hold.
        /// </summary>
        private void SetCurGraphBarDisp()
        {
            double iCwl = Convert.ToDouble(curCWL);
            double iSw = Convert.ToDouble(curSW);
            double iLw = Convert.ToDouble(curLW);

            labelCurrentSW.Text = curSW;
            labelCurrentCW.Text = string.Format("{0}[{1}nm]", curCWL, curFWHM);
            labelCurrentLW.Text = curLW;

            int iCwlPos = calcBarPos(iCwl);
            panelCurrentCW.Left = iCwlPos - (pictureBoxCurrentCWL.Width / 2);
            panelCurrentSWLW.Left = iCwlPos - (pictureBoxCurrentSWLW.Width / 2);
            pictureBoxGraphCW.Left = iCwlPos - (pictureBoxGraphCW.Width / 2);

            int iSwPos = calcBarPos(iSw);
            pictureBoxGraphSW.Left = iSwPos - (pictureBoxGraphSW.Width / 2);

            int iLwPos = calcBarPos(iLw);
            pictureBoxGraphLW.Left = iLwPos - (pictureBoxGraphLW.Width / 2);

            // The bar starts at the SW marker's right edge and reaches 2 pixels past the LW
            // marker's left edge. If LW sits left of SW, the computed width shrinks below 2.
            pictureBoxGraphBar.Left = pictureBoxGraphSW.Left + pictureBoxGraphSW.Width;
            pictureBoxGraphBar.Width = 2 + (pictureBoxGraphLW.Left - pictureBoxGraphBar.Left);

        }


        /// <summary>
        /// Sends a wavelength pair only when both strings are non-empty. On success it reads back
        /// the current values from the module, redraws and sets bSetWaveOk. On failure it hides the
        /// markers and shows the module's code. Empty input shows ERR_NOT_FOUND_WAVE without
        /// calling the device.
        /// </summary>
        private void SetWave(string cwsw, string fwhmlw)
        {
            if (cwsw != "" && fwhmlw != "")
            {
                int ret = PolyModule.SetWavelength(cwsw, fwhmlw);
                if (ret == (int)Polymsg.MSG_NO_ERROR)
                {
                    CurrentGraphVisible(true);
                    PolyModule.GetCurrentWavelength(ref curSW, ref curCWL, ref curLW, ref curFWHM);
                    SetCurGraphBarDisp();
                    bSetWaveOk = true;

                    PolyStatusDisp((int)Polymsg.MSG_SET_WAVE_OK);
                }
                else
                {
                    CurrentGraphVisible(false);
                    PolyStatusDisp(ret);
                }
            }
            else
            {
                PolyStatusDisp((int)Polymsg.ERR_NOT_FOUND_WAVE);
            }
        }

        /// <summary>
        /// Drag state for the opacity thumb: whether a left-button drag is active, and the x of the
        /// press inside the thumb.
        /// </summary>
        private bool clickOpacyti = false;
        private Point pointOpacyti = new Point();

        private void pictureBoxOpacyti_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && clickOpacyti == false)
            {
                clickOpacyti = true;
                pointOpacyti.X = e.X;
            }
        }

        /// <summary>
        /// Moves the thumb by the pointer's offset from the press point. Its left edge is clamped
        /// so the thumb stays within the track minus a quarter-thumb margin at each end. The
        /// thumb's right edge is then mapped to a percentage, using the track width integer-divided
        /// by 100, and Opacity is set to 1.2 times that percentage over 100.
        /// </summary>
        private void pictureBoxOpacyti_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && clickOpacyti == true)
            {
                int minLeft, maxRight, iVal;

                minLeft = pictureBoxOpacytiBase.Left + (pictureBoxOpacyti.Width / 4);
                maxRight = pictureBoxOpacytiBase.Right - (pictureBoxOpacyti.Width / 4);

                iVal = pictureBoxOpacyti.Left + (e.X - pointOpacyti.X);
                if (minLeft > iVal)
                    pictureBoxOpacyti.Left = minLeft;
                else if (maxRight < (iVal + pictureBoxOpacyti.Width))
                    pictureBoxOpacyti.Left = maxRight - pictureBoxOpacyti.Width;
                else pictureBoxOpacyti.Left = iVal;

                // Example: track at left 100 and width 200, thumb width 40, so minLeft is 110 and
                // maxRight is 290. A thumb at left 130 gives (170 - 110) * 2 = 120, which is
                // clamped to 100, so Opacity is set to 1.2.
                double dPer = ((pictureBoxOpacyti.Left + pictureBoxOpacyti.Width) - minLeft) * (pictureBoxOpacytiBase.Width / 100);
                if (dPer > 100) dPer = 100;
                else if (dPer < 0) dPer = 0;

                this.Opacity = 1.2 * (dPer / 100);

            }
        }


        /// <summary>
        /// Releasing the button ends the drag; the opacity keeps its last value.
        /// </summary>
        private void pictureBoxOpacyti_MouseUp(object sender, MouseEventArgs e)
        {
            clickOpacyti = false;
            pointOpacyti.X = 0;
            pointOpacyti.Y = 0;
        }


        /// <summary>
        /// Shared by the picture title bar and the title label, so the window can be dragged from
        /// either control.
        /// </summary>
        private bool clickTitlebar = false;
        private Point pointTitlebar = new Point();

        private void pictureBoxTitlebar_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && clickTitlebar == false)
            {
                clickTitlebar = true;
                pointTitlebar.X = e.X;
                pointTitlebar.Y = e.Y;
            }
        }

        private void pictureBoxTitlebar_MouseUp(object sender, MouseEventArgs e)
        {
            clickTitlebar = false;
            pointTitlebar.X = 0;
            pointTitlebar.Y = 0;
        }

        private void pictureBoxTitlebar_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && clickTitlebar == true)
            {
                // Mouse coordinates are relative to the control, which moves with the form. The
                // difference from the press point is therefore the pointer's movement since the
                // last step, and the window follows the pointer.
                this.Left += e.X - pointTitlebar.X;
                this.Top += e.Y - pointTitlebar.Y;
            }
        }

        private void labelTitle_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && clickTitlebar == false)
            {
                clickTitlebar = true;
                pointTitlebar.X = e.X;
                pointTitlebar.Y = e.Y;
            }
        }

        private void labelTitle_MouseUp(object sender, MouseEventArgs e)
        {
            clickTitlebar = false;
            pointTitlebar.X = 0;
            pointTitlebar.Y = 0;
        }

        private void labelTitle_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && clickTitlebar == true)
            {
                this.Left += e.X - pointTitlebar.X;
                this.Top += e.Y - pointTitlebar.Y;
            }
        }
        /// <summary>
        /// Loads ten presets from sections P1 to P10, keys CWL and FWHM, into the matching boxes.
        /// Any exception is swallowed, which leaves the failing box and every later one unchanged.
        /// </summary>
        private void GetPresetList()
        {
            try
            {
                textBoxPresetCWL1.Text = cRegStr.GetProfileStr("P1", "CWL", presetFilePath);
                textBoxPresetCWL2.Text = cRegStr.GetProfileStr("P2", "CWL", presetFilePath);
                textBoxPresetCWL3.Text = cRegStr.GetProfileStr("P3", "CWL", presetFilePath);
                textBoxPresetCWL4.Text = cRegStr.GetProfileStr("P4", "CWL", presetFilePath);
                textBoxPresetCWL5.Text = cRegStr.GetProfileStr("P5", "CWL", presetFilePath);
                textBoxPresetCWL6.Text = cRegStr.GetProfileStr("P6", "CWL", presetFilePath);
                textBoxPresetCWL7.Text = cRegStr.GetProfileStr("P7", "CWL", presetFilePath);
                textBoxPresetCWL8.Text = cRegStr.GetProfileStr("P8", "CWL", presetFilePath);
                textBoxPresetCWL9.Text = cRegStr.GetProfileStr("P9", "CWL", presetFilePath);
                textBoxPresetCWL10.Text = cRegStr.GetProfileStr("P10", "CWL", presetFilePath);

                textBoxPresetFWHM1.Text = cRegStr.GetProfileStr("P1", "FWHM", presetFilePath);
                textBoxPresetFWHM2.Text = cRegStr.GetProfileStr("P2", "FWHM", presetFilePath);
                textBoxPresetFWHM3.Text = cRegStr.GetProfileStr("P3", "FWHM", presetFilePath);
                textBoxPresetFWHM4.Text = cRegStr.GetProfileStr("P4", "FWHM", presetFilePath);
                textBoxPresetFWHM5.Text = cRegStr.GetProfileStr("P5", "FWHM", presetFilePath);
                textBoxPresetFWHM6.Text = cRegStr.GetProfileStr("P6", "FWHM", presetFilePath);
                textBoxPresetFWHM7.Text = cRegStr.GetProfileStr("P7", "FWHM", presetFilePath);
                textBoxPresetFWHM8.Text = cRegStr.GetProfileStr("P8", "FWHM", presetFilePath);
                textBoxPresetFWHM9.Text = cRegStr.GetProfileStr("P9", "FWHM", presetFilePath);
                textBoxPresetFWHM10.Text = cRegStr.GetProfileStr("P10", "FWHM", presetFilePath);
            }
            catch { }

        }



        /// <summary>
        /// Each preset box writes its text back to its own section and key when it loses focus.
        /// Edits are saved one field at a time, including empty text.
        /// </summary>
        private void textBoxPresetCWL1_Leave(object sender, EventArgs e)
        {
            cRegStr.SetProfileStr("P1", "CWL", textBoxPresetCWL1.Text, presetFilePath);
        }

        private void textBoxPresetCWL2_Leave(object sender, EventArgs e)
        {
            cRegStr.SetProfileStr("P2", "CWL", textBoxPresetCWL2.Text, presetFilePath);
        }

        private void textBoxPresetCWL3_Leave(object sender, EventArgs e)
        {
            cRegStr.SetProfileStr("P3", "CWL", textBoxPresetCWL3.Text, presetFilePath);
        }

        private void textBoxPresetCWL4_Leave(object sender, EventArgs e)
        {
            cRegStr.SetProfileStr("P4", "CWL", textBoxPresetCWL4.Text, presetFilePath);
        }

        private void textBoxPresetCWL5_Leave(object sender, EventArgs e)
        {
            cRegStr.SetProfileStr("P5", "CWL", textBoxPresetCWL5.Text, presetFilePath);
        }

        private void textBoxPresetCWL6_Leave(object sender, EventArgs e)
        {
            cRegStr.SetProfileStr("P6", "CWL", textBoxPresetCWL6.Text, presetFilePath);
        }

        private void textBoxPresetCWL7_Leave(object sender, EventArgs e)
        {
            cRegStr.SetProfileStr("P7", "CWL", textBoxPresetCWL7.Text, presetFilePath);
        }

        private void textBoxPresetCWL8_Leave(object sender, EventArgs e)
        {
            cRegStr.SetProfileStr("P8", "CWL", textBoxPresetCWL8.Text, presetFilePath);
        }

        private void textBoxPresetCWL9_Leave(object sender, EventArgs e)
        {
            cRegStr.SetProfileStr("P9", "CWL", textBoxPresetCWL9.Text, presetFilePath);
        }

        private void textBoxPresetCWL10_Leave(object sender, EventArgs e)
        {
            cRegStr.SetProfileStr("P10", "CWL", textBoxPresetCWL10.Text, presetFilePath);
        }

        private void textBoxPresetFWHM1_Leave(object sender, EventArgs e)
        {
            cRegStr.SetProfileStr("P1", "FWHM", textBoxPresetFWHM1.Text, presetFilePath);
        }

        private void textBoxPresetFWHM2_Leave(object sender, EventArgs e)
        {
            cRegStr.SetProfileStr("P2", "FWHM", textBoxPresetFWHM2.Text, presetFilePath);
        }

        private void textBoxPresetFWHM3_Leave(object sender, EventArgs e)
        {
            cRegStr.SetProfileStr("P3", "FWHM", textBoxPresetFWHM3.Text, presetFilePath);
        }

        private void textBoxPresetFWHM4_Leave(object sender, EventArgs e)
        {
            cRegStr.SetProfileStr("P4", "FWHM", textBoxPresetFWHM4.Text, presetFilePath);
        }

        private void textBoxPresetFWHM5_Leave(object sender, EventArgs e)
        {
            cRegStr.SetProfileStr("P5", "FWHM", textBoxPresetFWHM5.Text, presetFilePath);
        }

        private void textBoxPresetFWHM6_Leave(object sender, EventArgs e)
        {
            cRegStr.SetProfileStr("P6", "FWHM", textBoxPresetFWHM6.Text, presetFilePath);
        }

        private void textBoxPresetFWHM7_Leave(object sender, EventArgs e)
        {
            cRegStr.SetProfileStr("P7", "FWHM", textBoxPresetFWHM7.Text, presetFilePath);
        }

        private void textBoxPresetFWHM8_Leave(object sender, EventArgs e)
        {
            cRegStr.SetProfileStr("P8", "FWHM", textBoxPresetFWHM8.Text, presetFilePath);
        }

        private void textBoxPresetFWHM9_Leave(object sender, EventArgs e)
        {
            cRegStr.SetProfileStr("P9", "FWHM", textBoxPresetFWHM9.Text, presetFilePath);
        }

        private void textBoxPresetFWHM10_Leave(object sender, EventArgs e)
        {
            cRegStr.SetProfileStr("P10", "FWHM", textBoxPresetFWHM10.Text, presetFilePath);
        }

        /// <summary>
        /// Copies the preset into the set boxes, applies it through SetWave, then shows the first
        /// tab so the result is visible. The values go into textBoxSet1 and textBoxSet2 whatever
        /// the CWL/FWHM mode is.
        /// </summary>
        private void PresetGo(string cwl, string fwhm)
        {
            textBoxSet1.Text = cwl;
            textBoxSet2.Text = fwhm;
            SetWave(cwl, fwhm);
            TabViewControl(0);
            pictureBox_TabBut1.Focus();
        }

        private void pictureBoxPresetGo1_Click(object sender, EventArgs e)
        {
            PresetGo(textBoxPresetCWL1.Text, textBoxPresetFWHM1.Text);
        }

        private void pictureBoxPresetGo2_Click(object sender, EventArgs e)
        {
            PresetGo(textBoxPresetCWL2.Text, textBoxPresetFWHM2.Text);
        }

        private void pictureBoxPresetGo3_Click(object sender, EventArgs e)
        {
            PresetGo(textBoxPresetCWL3.Text, textBoxPresetFWHM3.Text);
        }

        private void pictureBoxPresetGo4_Click(object sender, EventArgs e)
        {
            PresetGo(textBoxPresetCWL4.Text, textBoxPresetFWHM4.Text);
        }

        private void pictureBoxPresetGo5_Click(object sender, EventArgs e)
        {
            PresetGo(textBoxPresetCWL5.Text, textBoxPresetFWHM5.Text);
        }

        private void pictureBoxPresetGo6_Click(object sender, EventArgs e)
        {
            PresetGo(textBoxPresetCWL6.Text, textBoxPresetFWHM6.Text);
        }

        private void pictureBoxPresetGo7_Click(object sender, EventArgs e)
        {
            PresetGo(textBoxPresetCWL7.Text, textBoxPresetFWHM7.Text);
        }

        private void pictureBoxPresetGo8_Click(object sender, EventArgs e)
        {
            PresetGo(textBoxPresetCWL8.Text, textBoxPresetFWHM8.Text);
        }

        private void pictureBoxPresetGo9_Click(object sender, EventArgs e)
        {
            PresetGo(textBoxPresetCWL9.Text, textBoxPresetFWHM9.Text);
        }

        private void pictureBoxPresetGo10_Click(object sender, EventArgs e)
        {
            PresetGo(textBoxPresetCWL10.Text, textBoxPresetFWHM10.Text);
        }

        /// <summary>
        /// Sends only when both set boxes have text. If either is empty, nothing happens and no
        /// status is shown.
        /// </summary>
        private void pictureBoxButSetGo_Click(object sender, EventArgs e)
        {
            if (textBoxSet1.Text != "" && textBoxSet2.Text != "")
            {
                SetWave(textBoxSet1.Text, textBoxSet2.Text);
            }
        }

        private void pictureBoxButExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void pictureBoxMinimun_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }


        /// <summary>
        /// Disables the buttons, hides the markers and resets the device, then polls status every
        /// 300 ms, up to 100 times (about 30 seconds). When the device is ready, it refills the
        /// labels from the info cached at connect and re-enables the buttons. After a timeout, the
        /// buttons stay disabled and the last status stays shown.
        /// </summary>
        private void pictureBoxButtonReset_Click(object sender, EventArgs e)
        {
            GuiButtonEn(false);
            CurrentGraphVisible(false);

            PolyStatusDisp(PolyModule.DeviceReset());
            for (int i = 0; i < 100; i++)
            {
                int stat = PolyModule.GetDeviceStatus();
                if (stat == (int)Polymsg.MSG_DEVICE_READY)
                {
                    setModelNametext(sModelName);

                    labelStartWavelength.Text = sWaveRange.Split('-')[0];
                    labelEndWavelength.Text = sWaveRange.Split('-')[1];

                    GuiButtonEn(true);
                    PolyStatusDisp((int)Polymsg.MSG_CONNCTION_OK);
                    return;
                }
                PolyStatusDisp(stat);
                Delay_ms(300);
            }
        }

        /// <summary>
        /// Stops timerScan first so its tick cannot report completion, clears bScanWaveEnable, then
        /// checks every 100 ms, up to 100 times, for ScanRunning to turn false. The stop button
        /// stays disabled during the wait and after a timeout. Does nothing when no scan is
        /// running.
        /// </summary>
        private void pictureBoxButScanStop_Click(object sender, EventArgs e)
        {
            if (PolyModule.ScanRunning == true)
            {
                timerScan.Stop();
                pictureBoxButScanStop.Enabled = false;
                PolyModule.bScanWaveEnable = false;

                for (int i = 0; i < 100; i++)
                {
                    Delay_ms(100);
                    if (PolyModule.ScanRunning == false)
                    {
                        pictureBoxButScanStop.Enabled = true;
                        pictureBoxButScanGo.Enabled = true;

                        labelStatus.Text = "Scan stopped.";
                        labelStatus.ForeColor = Color.Red;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// On success it hides the markers and sets the status text without changing its colour. A
        /// failure shows no message.
        /// </summary>
        private void pictureBoxButBlank_Click(object sender, EventArgs e)
        {
            if (PolyModule.GoBlankPosition() == (int)Polymsg.MSG_NO_ERROR)
            {
                CurrentGraphVisible(false);
                labelStatus.Text = "Blank position ok.";
            }
        }

        /// <summary>
        /// Starts a scan only when none is running and all five boxes have text. The checks run in
        /// order, and the first failure sets a red message. Start must differ from end, start must
        /// lie in [range start, range end), end in (range start, range end], FWHM from 2 to 16,
        /// step at least 0.1, and delay not negative. With range 400 to 700, a start of 700 or an
        /// end of 400 is rejected, while a start greater than the end passes.
        /// </summary>
        private void pictureBoxButScanGo_Click(object sender, EventArgs e)
        {
            if (PolyModule.ScanRunning == false &&
                textBoxScanStart.Text != "" && textBoxScanEnd.Text != "" &&
                textBoxScanFWHM.Text != "" && textBoxScanStep.Text != "" && textBoxScanDelay.Text != "")
            {
                double startWave = Convert.ToDouble(textBoxScanStart.Text, System.Globalization.CultureInfo.InvariantCulture);
                double stopWave = Convert.ToDouble(textBoxScanEnd.Text, System.Globalization.CultureInfo.InvariantCulture);
                // FWHM is parsed as a 16-bit integer; its box accepts digits only.
                int fwhm = Convert.ToInt16(textBoxScanFWHM.Text, System.Globalization.CultureInfo.InvariantCulture);
                double waveStep = Convert.ToDouble(textBoxScanStep.Text, System.Globalization.CultureInfo.InvariantCulture);
                double stepDelay = Convert.ToDouble(textBoxScanDelay.Text, System.Globalization.CultureInfo.InvariantCulture);

                if(startWave == stopWave)
                {
                    labelStatus.Text = "Check SATART & END value.";
                    labelStatus.ForeColor = Color.Red;
                }
                else if(startWave < Convert.ToDouble(labelStartWavelength.Text, System.Globalization.CultureInfo.InvariantCulture) ||
                   startWave >= Convert.ToDouble(labelEndWavelength.Text, System.Globalization.CultureInfo.InvariantCulture))
                {
                    labelStatus.Text = "Check SATART value.";
                    labelStatus.ForeColor = Color.Red;
                }
                else if (stopWave <= Convert.ToDouble(labelStartWavelength.Text, System.Globalization.CultureInfo.InvariantCulture) ||
                   stopWave > Convert.ToDouble(labelEndWavelength.Text, System.Globalization.CultureInfo.InvariantCulture))
                {
                    labelStatus.Text = "Check END value.";
                    labelStatus.ForeColor = Color.Red;
                }
                else if(fwhm < 2 || fwhm > 16)
                {
                    labelStatus.Text = "Check FWHM value.";
                    labelStatus.ForeColor = Color.Red;
                }
                else if(waveStep < 0.1)
                {
                    labelStatus.Text = "Check STEP value.";
                    labelStatus.ForeColor = Color.Red;
                }
                else if(stepDelay < 0)
                {
                    labelStatus.Text = "Check Delay value.";
                    labelStatus.ForeColor = Color.Red;
                }
                else
                {
                    // After a successful start, timerScan polls for the end of the scan and Go
                    // stays disabled until then. A failure code is shown as the status.
                    int ret = PolyModule.ScanWavelength(startWave, stopWave, fwhm, waveStep, stepDelay);
                    if (ret == (int)Polymsg.MSG_NO_ERROR)
                    {
                        timerScan.Start();
                        pictureBoxButScanGo.Enabled = false;
                    }
                    else PolyStatusDisp(ret);
                }

            }
        }

        /// <summary>
        /// Polls the module on each tick. When the scan is no longer running, it stops itself,
        /// re-enables Go and reports completion in green.
        /// </summary>
        private void timerScan_Tick(object sender, EventArgs e)
        {
            if (PolyModule.ScanRunning == false)
            {
                timerScan.Stop();
                pictureBoxButScanGo.Enabled = true;

                labelStatus.Text = "Scan completed.";
                labelStatus.ForeColor = Color.Green;
            }
        }
    }
}
