/*
 * Checks preset storage through PolyUserForm, whose preset boxes write to an INI file on leaving
 * and are read back by a later form, and directly through ClassProfileString. Each test gets its
 * own INI path, given to the form through the static presetFilePath.
 */
using System;
using System.IO;
using System.Windows.Forms;
using NUnit.Framework;
using static NordeBex.Tests.FormDriver;

namespace NordeBex.Tests
{
    [TestFixture]
    public class PresetTests
    {
        private string ini;

        [SetUp]
        public void MakePath()
        {
            // A new GUID name per test keeps files apart; File.Delete in TearDown does not throw
            // when the file was never written.
            ini = Path.Combine(Path.GetTempPath(), "nordebex-" + Guid.NewGuid() + ".ini");
        }

        [TearDown]
        public void RemoveFile()
        {
            File.Delete(ini);
        }

        [Test]
        public void PresetIsSavedOnLeaveReloadedInNextRunAndGoSetsIt()
        {
            using (PolyUserForm form = Open(Cancel))
            {
                PolyUserForm.presetFilePath = ini;
                Get<TextBox>(form, "textBoxPresetCWL3").Text = "550";
                Raise(form, "textBoxPresetCWL3_Leave");
                Get<TextBox>(form, "textBoxPresetFWHM3").Text = "10";
                Raise(form, "textBoxPresetFWHM3_Leave");
            }

            using (PolyUserForm form = Connected())
            {
                PolyUserForm.presetFilePath = ini;
                // The second form only sees the values if the tab-3 click reloads them from the
                // file; every other slot must stay empty.
                Raise(form, "pictureBox_TabBut3_Click");
                for (int i = 1; i <= 10; i++)
                {
                    Assert.AreEqual(i == 3 ? "550" : "", Text(form, "textBoxPresetCWL" + i), "CWL " + i);
                    Assert.AreEqual(i == 3 ? "10" : "", Text(form, "textBoxPresetFWHM" + i), "FWHM " + i);
                }

                // Go for slot 3 must copy the preset into the set boxes, send it to the device and
                // switch back to the first tab page.
                Raise(form, "pictureBoxPresetGo3_Click");
                Assert.AreEqual("550", Text(form, "textBoxSet1"));
                Assert.AreEqual("10", Text(form, "textBoxSet2"));
                Assert.AreEqual("550[10nm]", Text(form, "labelCurrentCW"));
                Assert.AreEqual(Msg(form, 3), Text(form, "labelStatus"));
                Assert.IsTrue(Get<Panel>(form, "panel_TabPage1").Visible);
                Assert.IsFalse(Get<Panel>(form, "panel_TabPage3").Visible);
            }
        }

        [Test]
        public void ProfileStringKeepsOtherLinesAndReadsMissingAsEmpty()
        {
            ClassProfileString profile = new ClassProfileString();
            Assert.AreEqual("", profile.GetProfileStr("P1", "CWL", ini), "missing file");

            File.WriteAllLines(ini, new[] { "; presets", "[P1]", " CWL = 500 ", "FWHM=8", "", "[P2]", "CWL=600" });
            Assert.AreEqual("500", profile.GetProfileStr("p1", "cwl", ini));
            Assert.AreEqual("", profile.GetProfileStr("P1", "Step", ini), "missing key");
            Assert.AreEqual("", profile.GetProfileStr("P3", "CWL", ini), "missing section");

            // CWL is replaced in place; Step goes after FWHM=8, the last non-blank line of P1, so
            // ahead of the blank line; P2's CWL becomes empty; P4 is missing, so its header and
            // key are appended.
            profile.SetProfileStr("P1", "CWL", "510", ini);
            profile.SetProfileStr("P1", "Step", "1", ini);
            profile.SetProfileStr("P2", "CWL", "", ini);
            profile.SetProfileStr("P4", "FWHM", "12", ini);
            CollectionAssert.AreEqual(
                new[] { "; presets", "[P1]", "CWL=510", "FWHM=8", "Step=1", "", "[P2]", "CWL=", "[P4]", "FWHM=12" },
                File.ReadAllLines(ini));
            Assert.AreEqual("", profile.GetProfileStr("P2", "CWL", ini));
            Assert.AreEqual("12", profile.GetProfileStr("P4", "FWHM", ini));
        }
    }
}
