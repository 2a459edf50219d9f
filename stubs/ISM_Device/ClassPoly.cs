// Stand-in for the tunable filter device and its driver library ISM_Device, neither of which can
// be had here. It simulates one device in memory: the wave file is read in a plain text form of
// its own (Model=, Serial=, Port=, Range=start-end lines), and every answer is computed from that
// file and the simulated device state. Result codes follow the list in src/Polymsg.cs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;

namespace ISM_Device
{
    public class ClassPoly
    {
        private const int MSG_NO_ERROR = 0;
        private const int MSG_DEVICE_INIT = 4;
        private const int MSG_DEVICE_BUSY = 5;
        private const int MSG_DEVICE_READY = 6;
        private const int MSG_DEVICE_CLOSE_PORT = 10;
        private const int ERR_DEVICE_FILE_NOT_FOUND = -2;
        private const int ERR_DEVICE_FILE_ERROR = -3;
        private const int ERR_DEVICE_NOT_READY = -4;
        private const int ERR_DEVICE_ERROR_WAVE_RANGE = -8;
        private const int ERR_DEVICE_NOTCONNECTED = -9;
        private const int ERR_SET_WAVE_ERROR = -22;

        private static readonly Dictionary<int, string> messages = new Dictionary<int, string>
        {
            { 0, "Command done." },
            { 1, "Searching for the device..." },
            { 2, "Device connected." },
            { 3, "Wavelength set." },
            { 4, "Device initialising." },
            { 5, "Device busy." },
            { 6, "Device ready." },
            { 10, "Device disconnected." },
            { -1, "No device found." },
            { -2, "Wave file not found." },
            { -3, "Wave file error." },
            { -4, "Device not ready." },
            { -5, "Device error." },
            { -6, "The device model does not match the wave file." },
            { -7, "The device serial number does not match the wave file." },
            { -8, "Wavelength out of the device range." },
            { -9, "Device not connected." },
            { -11, "Port connection error." },
            { -12, "Port connection lost." },
            { -13, "Port timeout." },
            { -14, "Port communication error." },
            { -21, "No wavelength given." },
            { -22, "Wavelength setting failed." },
        };

        public event Action<int> EventPolyUiUpdate;

        public volatile bool bScanWaveEnable = false;

        private volatile bool scanRunning = false;
        public bool ScanRunning { get { return scanRunning; } }

        private volatile bool connected = false;
        private string model = "", serial = "", port = "", waveRange = "";
        private double rangeStart, rangeEnd;
        private DateTime readyTime;

        private readonly object bandLock = new object();
        private double bandCwl, bandFwhm;

        public int PolyConnect(string waveFilePath)
        {
            if (!File.Exists(waveFilePath)) return ERR_DEVICE_FILE_NOT_FOUND;

            Dictionary<string, string> keys = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string line in File.ReadAllLines(waveFilePath))
            {
                int eq = line.IndexOf('=');
                if (eq > 0) keys[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }

            string[] range = keys.ContainsKey("Range") ? keys["Range"].Split('-') : new string[0];
            double start, end;
            if (!keys.ContainsKey("Model") || !keys.ContainsKey("Serial") || !keys.ContainsKey("Port") ||
                range.Length != 2 || !ParseNumber(range[0], out start) || !ParseNumber(range[1], out end) || start >= end)
                return ERR_DEVICE_FILE_ERROR;

            model = keys["Model"];
            serial = keys["Serial"];
            port = keys["Port"];
            waveRange = keys["Range"];
            rangeStart = start;
            rangeEnd = end;
            ClearBand();
            readyTime = DateTime.Now.AddSeconds(1);
            connected = true;
            return MSG_NO_ERROR;
        }

        public int GetInforData(ref string modelName, ref string serialNum, ref string range)
        {
            if (!connected) return ERR_DEVICE_NOTCONNECTED;
            modelName = model;
            serialNum = serial;
            range = waveRange;
            return MSG_NO_ERROR;
        }

        public string GetComPortNumber()
        {
            return port;
        }

        public int GetDeviceStatus()
        {
            if (!connected) return ERR_DEVICE_NOTCONNECTED;
            return DateTime.Now < readyTime ? MSG_DEVICE_BUSY : MSG_DEVICE_READY;
        }

        public bool GetDeviceEnabled()
        {
            return connected;
        }

        public int Disconnect()
        {
            bScanWaveEnable = false;
            connected = false;
            return MSG_DEVICE_CLOSE_PORT;
        }

        public string GetStringMsg(int code)
        {
            string text;
            return messages.TryGetValue(code, out text) ? text : "Unknown code " + code + ".";
        }

        public int DeviceReset()
        {
            if (!connected) return ERR_DEVICE_NOTCONNECTED;
            ClearBand();
            readyTime = DateTime.Now.AddSeconds(1);
            return MSG_DEVICE_INIT;
        }

        public int GoBlankPosition()
        {
            int stat = ReadyCheck();
            if (stat == MSG_NO_ERROR) ClearBand();
            return stat;
        }

        public int SetWavelength(string cwl, string fwhm)
        {
            double dCwl, dFwhm;
            int stat = ReadyCheck();
            if (stat != MSG_NO_ERROR) return stat;
            if (!ParseNumber(cwl, out dCwl) || !ParseNumber(fwhm, out dFwhm)) return ERR_SET_WAVE_ERROR;

            stat = CheckBand(dCwl, dFwhm);
            if (stat == MSG_NO_ERROR) SetBand(dCwl, dFwhm);
            return stat;
        }

        public int GetCurrentWavelength(ref string sw, ref string cwl, ref string lw, ref string fwhm)
        {
            lock (bandLock)
            {
                sw = FormatNumber(bandCwl - bandFwhm / 2);
                cwl = FormatNumber(bandCwl);
                lw = FormatNumber(bandCwl + bandFwhm / 2);
                fwhm = FormatNumber(bandFwhm);
            }
            return MSG_NO_ERROR;
        }

        public int ScanWavelength(double start, double stop, int fwhm, double step, double delay)
        {
            int stat = ReadyCheck();
            if (stat == MSG_NO_ERROR) stat = CheckBand(start, fwhm);
            if (stat == MSG_NO_ERROR) stat = CheckBand(stop, fwhm);
            if (stat != MSG_NO_ERROR) return stat;

            bScanWaveEnable = true;
            scanRunning = true;
            Thread scan = new Thread(() => RunScan(start, stop, fwhm, step, delay));
            scan.IsBackground = true;
            scan.Start();
            return MSG_NO_ERROR;
        }

        private void RunScan(double start, double stop, double fwhm, double step, double delay)
        {
            int dir = stop > start ? 1 : -1;
            for (int i = 0; bScanWaveEnable && connected; i++)
            {
                double cwl = start + dir * i * step;
                bool last = dir * (cwl - stop) >= 0;
                SetBand(last ? stop : cwl, fwhm);

                Action<int> handler = EventPolyUiUpdate;
                if (handler != null) handler(3);
                if (last) break;

                DateTime until = DateTime.Now.AddSeconds(delay);
                while (bScanWaveEnable && DateTime.Now < until) Thread.Sleep(10);
            }
            scanRunning = false;
        }

        private int ReadyCheck()
        {
            if (!connected) return ERR_DEVICE_NOTCONNECTED;
            if (DateTime.Now < readyTime) return ERR_DEVICE_NOT_READY;
            return MSG_NO_ERROR;
        }

        private int CheckBand(double cwl, double fwhm)
        {
            if (fwhm < 2 || fwhm > 16) return ERR_SET_WAVE_ERROR;
            if (cwl - fwhm / 2 < rangeStart || cwl + fwhm / 2 > rangeEnd) return ERR_DEVICE_ERROR_WAVE_RANGE;
            return MSG_NO_ERROR;
        }

        private void SetBand(double cwl, double fwhm)
        {
            lock (bandLock)
            {
                bandCwl = cwl;
                bandFwhm = fwhm;
            }
        }

        private void ClearBand()
        {
            SetBand(0, 0);
        }

        private static bool ParseNumber(string text, out double value)
        {
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        private static string FormatNumber(double value)
        {
            return Math.Round(value, 3).ToString(CultureInfo.InvariantCulture);
        }
    }
}
