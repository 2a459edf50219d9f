/*
 * Loads an embedded font into a process-wide private font collection and starts the Windows Forms
 * application. The static FontLibrary instance is built when the type initializes, copying each
 * font's bytes into unmanaged memory and registering them. Families then hands that collection's
 * families to callers.
 */
using NordeBex;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace NordeBex
{
    public class FontLibrary
    {
        public System.Drawing.Text.PrivateFontCollection privateFont = new System.Drawing.Text.PrivateFontCollection();

        /// <summary>
        /// The static initializer runs the constructor once, so the fonts are registered before the
        /// first Families read.
        /// </summary>
        private static FontLibrary inst = new FontLibrary();
        public static System.Drawing.FontFamily[] Families
        {
            // Mono's libgdiplus cannot measure private-collection fonts: use the installed family.
            get { return Type.GetType("Mono.Runtime") != null ? new[] { new System.Drawing.FontFamily(inst.privateFont.Families[0].Name) } : inst.privateFont.Families; }
        }
        public FontLibrary()

        {
            this.AddFontFromMemory();
        }

        private void AddFontFromMemory()

        {
            List<byte[]> fontdata = new List<byte[]>();
            fontdata.Add(Properties.Resources.OpenSans_Semibold);

            foreach (byte[] font in fontdata)

            {
                // The block is not released here, so it stays valid for as long as privateFont
                // draws from it.
                IntPtr mem = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(font.Length);
                System.Runtime.InteropServices.Marshal.Copy(font, 0, mem, font.Length);
                privateFont.AddMemoryFont(mem, font.Length);
            }
        }
    }

    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // This must run before any window is created, so it precedes Application.Run.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new PolyUserForm());
        }
    }
}
