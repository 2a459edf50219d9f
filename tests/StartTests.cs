/*
 * NUnit tests that drive the borderless main window and its wave-file picker by calling their
 * event handlers through the FormDriver helpers, then checking control state. Open takes a
 * callback that deals with the file dialog the main window shows at start, and most tests pass
 * Cancel to it. The key-filter test and the minimise check build the form with new instead, so no
 * start dialog appears. The file-list test writes real files next to the program and deletes them
 * afterwards.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NUnit.Framework;
using static NordeBex.Tests.FormDriver;

namespace NordeBex.Tests
{
    [TestFixture]
    public class StartTests
    {
        [Test]
        public void StartOpensBorderlessWindowWithEmbeddedFontAndAsksForWaveFile()
        {
            // The status label is read inside the callback because only there is the prompt on
            // screen; after Cancel it may show something else.
            string statusWhileAsking = null;
            using (PolyUserForm form = Open(dialog =>
            {
                // The form variable is not yet assigned while Open is running, so the newest open
                // PolyUserForm is taken from Application.OpenForms.
                statusWhileAsking = Text(Application.OpenForms.OfType<PolyUserForm>().Last(), "labelStatus");
                Cancel(dialog);
            }))
            {
                Assert.AreEqual(FormBorderStyle.None, form.FormBorderStyle);
                Assert.AreEqual(new Size(910, 624), form.Size);
                Assert.AreNotEqual("", Text(form, "labelTitle"));
                Assert.AreEqual("Open Sans", Get<Label>(form, "labelTitle").Font.FontFamily.Name);
                Assert.AreEqual("Open Sans", Get<TextBox>(form, "textBoxSet1").Font.FontFamily.Name);
                // The expected text is message 1 as Msg returns it for this form.
                Assert.AreEqual(Msg(form, 1), statusWhileAsking);
            }
        }

        [Test]
        public void WaveFileDialogListsWaveFilesOfProgramFolderAndOkGivesFullPath()
        {
            string folder = Application.StartupPath;
            // A fresh GUID tag keeps these files from clashing with wave files already in the
            // folder or left by another run.
            string tag = "nordebex-" + Guid.NewGuid();
            // The .txt file is made the same way as the waves, so leaving it out shows the list
            // filters by extension.
            string[] made = { WriteWave(folder, tag + "-a.wave"), WriteWave(folder, tag + "-b.wave"), WriteWave(folder, tag + ".txt") };
            try
            {
                using (PolyFileListForm dialog = new PolyFileListForm())
                {
                    ListBox list = Get<ListBox>(dialog, "listBoxWaveFile");
                    string[] listed = list.Items.Cast<string>().ToArray();
                    // The comparison ignores order and takes every .wave file in the folder, so
                    // files that were already there must be listed too.
                    CollectionAssert.AreEquivalent(Directory.GetFiles(folder, "*.wave").Select(Path.GetFileName), listed);
                    CollectionAssert.Contains(listed, tag + "-b.wave");
                    CollectionAssert.DoesNotContain(listed, tag + ".txt");

                    Raise(dialog, "buttonOk_Click");
                    // With no selection, OK leaves DialogResult at None, which keeps the dialog
                    // open, and Data stays empty.
                    Assert.AreEqual(DialogResult.None, dialog.DialogResult, "OK with nothing selected");
                    Assert.AreEqual("", dialog.Data);

                    list.SelectedItem = tag + "-b.wave";
                    Raise(dialog, "buttonOk_Click");
                    Assert.AreEqual(DialogResult.OK, dialog.DialogResult);
                    // made[1] is the path WriteWave returned, so Data must be the folder joined
                    // with the selected name, not the bare name.
                    Assert.AreEqual(made[1], dialog.Data);
                }
            }
            finally
            {
                // The files are deleted even when an assertion fails, so they cannot show up in a
                // later listing.
                foreach (string file in made) File.Delete(file);
            }
        }

        [Test]
        public void EachTabButtonShowsItsPage()
        {
            using (PolyUserForm form = Open(Cancel))
            {
                string[] pages = { "panel_TabPage1", "panel_TabPage2", "panel_TabPage3", "panel_TabPage4" };
                for (int tab = 0; tab < 4; tab++)
                {
                    // Handler names are built from the index, e.g. tab 0 gives
                    // pictureBox_TabBut1_Click.
                    Raise(form, "pictureBox_TabBut" + (tab + 1) + "_Click");
                    for (int page = 0; page < 4; page++)
                        Assert.AreEqual(page == tab, Get<Panel>(form, pages[page]).Visible, "tab " + (tab + 1) + ", " + pages[page]);
                    // Every page is shown at page 1's position.
                    Assert.AreEqual(Get<Panel>(form, "panel_TabPage1").Location, Get<Panel>(form, pages[tab]).Location);
                    // The wave graph panel stays visible on tabs 1 and 2 only.
                    Assert.AreEqual(tab < 2, Get<Panel>(form, "panelCurrentWave").Visible, "graph on tab " + (tab + 1));
                }
            }
        }

        /// <summary>
        /// Passes a throwaway TextBox holding text as the sender, then returns true when the filter
        /// accepted the key, i.e. left Handled false.
        /// </summary>
        private static bool Typed(PolyUserForm form, string filter, string text, char key)
        {
            KeyPressEventArgs e = new KeyPressEventArgs(key);
            Call(form, filter, new TextBox { Text = text }, e);
            return !e.Handled;
        }

        [Test]
        public void NumberBoxesTakeDigitsBackspaceAndOnePointNotFirst()
        {
            using (PolyUserForm form = new PolyUserForm())
            {
                Assert.IsTrue(Typed(form, "keyPressPoint", "", '7'));
                Assert.IsTrue(Typed(form, "keyPressPoint", "55", '\b'));
                Assert.IsTrue(Typed(form, "keyPressPoint", "55", '.'));
                Assert.IsFalse(Typed(form, "keyPressPoint", "", '.'), "leading point");
                Assert.IsFalse(Typed(form, "keyPressPoint", "5.5", '.'), "second point");
                Assert.IsFalse(Typed(form, "keyPressPoint", "55", 'a'));
                Assert.IsFalse(Typed(form, "keyPressPoint", "55", '-'));

                Assert.IsTrue(Typed(form, "keyPressNotPoint", "1", '6'));
                Assert.IsTrue(Typed(form, "keyPressNotPoint", "16", '\b'));
                Assert.IsFalse(Typed(form, "keyPressNotPoint", "16", '.'), "FWHM point");
                Assert.IsFalse(Typed(form, "keyPressNotPoint", "16", 'x'));
            }
        }

        /// <summary>
        /// A single left click at x, y relative to the control that raises the event.
        /// </summary>
        private static MouseEventArgs Left(int x, int y)
        {
            return new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
        }

        [Test]
        public void WindowFollowsTitleDragOpacityKnobAndMinimiseAndExit()
        {
            using (PolyUserForm form = Open(Cancel))
            {
                Point start = form.Location;
                Raise(form, "pictureBoxTitlebar_MouseDown", Left(100, 10));
                Raise(form, "pictureBoxTitlebar_MouseMove", Left(130, 25));
                Raise(form, "pictureBoxTitlebar_MouseUp", Left(130, 25));
                Raise(form, "labelTitle_MouseDown", Left(5, 5));
                Raise(form, "labelTitle_MouseMove", Left(15, 0));
                Raise(form, "labelTitle_MouseUp", Left(15, 0));
                // Each drag moves the window by the pointer's offset from where it was pressed:
                // title bar (100,10) to (130,25) gives +30,+15, and label (5,5) to (15,0) gives
                // +10,−5, which makes +40,+10 in total.
                Assert.AreEqual(new Point(start.X + 40, start.Y + 10), form.Location);

                // The knob starts at the right end (675); dragged 50 px left it sits at 625, and
                // Opacity = 1.2 * (625 + 29 - 591) / 100.
                PictureBox knob = Get<PictureBox>(form, "pictureBoxOpacyti");
                Raise(form, "pictureBoxOpacyti_MouseDown", Left(10, 10));
                // The pointer ends 50 px left of the press point at x 10, which gives the 625
                // above.
                Raise(form, "pictureBoxOpacyti_MouseMove", Left(-40, 10));
                Assert.AreEqual(625, knob.Left);
                Assert.AreEqual(0.756, form.Opacity, 0.001);
                Raise(form, "pictureBoxOpacyti_MouseMove", Left(-300, 10));
                // A 310 px drag would pass the base, so the knob is clamped at 591 and Opacity
                // becomes 1.2 * (591 + 29 - 591) / 100 = 0.348.
                Assert.AreEqual(591, knob.Left, "stops at the base's left end");
                Assert.AreEqual(0.348, form.Opacity, 0.001);
                Raise(form, "pictureBoxOpacyti_MouseUp", Left(-300, 10));

                Raise(form, "pictureBoxButExit_Click");
                // Exit may either close or hide the window, so both outcomes pass.
                Assert.IsTrue(form.IsDisposed || !form.Visible);
            }

            // Xvfb runs no window manager to carry out a minimise, so the state is read from a
            // form not yet on the display.
            using (PolyUserForm form = new PolyUserForm())
            {
                Raise(form, "pictureBoxMinimun_Click");
                Assert.AreEqual(FormWindowState.Minimized, form.WindowState);
            }
        }
    }
}
