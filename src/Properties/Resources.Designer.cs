namespace NordeBex.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("NordeBex.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        private static global::System.Drawing.Bitmap GetBitmap(string name)
        {
            object obj = ResourceManager.GetObject(name, resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }

        internal static global::System.Drawing.Bitmap Blank { get { return GetBitmap("Blank"); } }

        internal static global::System.Drawing.Bitmap Blank_on { get { return GetBitmap("Blank_on"); } }

        internal static global::System.Drawing.Bitmap BlankButton { get { return GetBitmap("BlankButton"); } }

        internal static global::System.Drawing.Bitmap button_blank { get { return GetBitmap("button_blank"); } }

        internal static global::System.Drawing.Bitmap button_blank_on { get { return GetBitmap("button_blank_on"); } }

        internal static global::System.Drawing.Bitmap button_reset { get { return GetBitmap("button_reset"); } }

        internal static global::System.Drawing.Bitmap button_reset_on { get { return GetBitmap("button_reset_on"); } }

        internal static global::System.Drawing.Bitmap button_stop { get { return GetBitmap("button_stop"); } }

        internal static global::System.Drawing.Bitmap button_stop_on { get { return GetBitmap("button_stop_on"); } }

        internal static global::System.Drawing.Bitmap Go { get { return GetBitmap("Go"); } }

        internal static global::System.Drawing.Bitmap Go_on { get { return GetBitmap("Go_on"); } }

        internal static global::System.Drawing.Bitmap Input1_Button1_Off { get { return GetBitmap("Input1_Button1_Off"); } }

        internal static global::System.Drawing.Bitmap Input1_Button1_On { get { return GetBitmap("Input1_Button1_On"); } }

        internal static global::System.Drawing.Bitmap Input1_Button2_Off { get { return GetBitmap("Input1_Button2_Off"); } }

        internal static global::System.Drawing.Bitmap Input1_Button2_On { get { return GetBitmap("Input1_Button2_On"); } }

        internal static global::System.Drawing.Bitmap Input1_Button3_Off { get { return GetBitmap("Input1_Button3_Off"); } }

        internal static global::System.Drawing.Bitmap Input1_Button3_On { get { return GetBitmap("Input1_Button3_On"); } }

        internal static global::System.Drawing.Bitmap Input1_Button4_Off { get { return GetBitmap("Input1_Button4_Off"); } }

        internal static global::System.Drawing.Bitmap Input1_Button4_On { get { return GetBitmap("Input1_Button4_On"); } }

        internal static global::System.Drawing.Bitmap Input1_Edit1_On1 { get { return GetBitmap("Input1_Edit1_On1"); } }

        internal static global::System.Drawing.Bitmap Input1_Edit1_On2 { get { return GetBitmap("Input1_Edit1_On2"); } }

        internal static global::System.Drawing.Bitmap Input1_Edit2_On1 { get { return GetBitmap("Input1_Edit2_On1"); } }

        internal static global::System.Drawing.Bitmap Input1_Edit2_On2 { get { return GetBitmap("Input1_Edit2_On2"); } }

        internal static global::System.Drawing.Bitmap Input2_Button3_Off { get { return GetBitmap("Input2_Button3_Off"); } }

        internal static global::System.Drawing.Bitmap Input2_Button3_On { get { return GetBitmap("Input2_Button3_On"); } }

        internal static global::System.Drawing.Bitmap Input2_Button4_Off { get { return GetBitmap("Input2_Button4_Off"); } }

        internal static global::System.Drawing.Bitmap Input2_Button4_On { get { return GetBitmap("Input2_Button4_On"); } }

        internal static byte[] OpenSans_Semibold
        {
            get
            {
                object obj = ResourceManager.GetObject("OpenSans_Semibold", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Output_Edit3_Empty { get { return GetBitmap("Output_Edit3_Empty"); } }

        internal static global::System.Drawing.Bitmap Output_Edit4_Empty { get { return GetBitmap("Output_Edit4_Empty"); } }

        internal static global::System.Drawing.Bitmap Output_Edit45_Empty { get { return GetBitmap("Output_Edit45_Empty"); } }

        internal static global::System.Drawing.Bitmap Output_Edit5_Empty { get { return GetBitmap("Output_Edit5_Empty"); } }

        internal static global::System.Drawing.Bitmap Output_PosCWL { get { return GetBitmap("Output_PosCWL"); } }

        internal static global::System.Drawing.Bitmap Output_PosLW { get { return GetBitmap("Output_PosLW"); } }

        internal static global::System.Drawing.Bitmap Output_PosSW { get { return GetBitmap("Output_PosSW"); } }

        internal static global::System.Drawing.Bitmap Output_RangeBar { get { return GetBitmap("Output_RangeBar"); } }

        internal static global::System.Drawing.Bitmap Poly_Help { get { return GetBitmap("Poly Help"); } }

        internal static global::System.Drawing.Bitmap Tab_Button1_Off { get { return GetBitmap("Tab_Button1_Off"); } }

        internal static global::System.Drawing.Bitmap Tab_Button1_On { get { return GetBitmap("Tab_Button1_On"); } }

        internal static global::System.Drawing.Bitmap Tab_Button2_Off { get { return GetBitmap("Tab_Button2_Off"); } }

        internal static global::System.Drawing.Bitmap Tab_Button2_On { get { return GetBitmap("Tab_Button2_On"); } }

        internal static global::System.Drawing.Bitmap Tab_Button3_Off { get { return GetBitmap("Tab_Button3_Off"); } }

        internal static global::System.Drawing.Bitmap Tab_Button3_On { get { return GetBitmap("Tab_Button3_On"); } }

        internal static global::System.Drawing.Bitmap tab_preset_off { get { return GetBitmap("tab_preset_off"); } }

        internal static global::System.Drawing.Bitmap tab_preset_on { get { return GetBitmap("tab_preset_on"); } }

        internal static global::System.Drawing.Bitmap Title { get { return GetBitmap("Title"); } }
    }
}
