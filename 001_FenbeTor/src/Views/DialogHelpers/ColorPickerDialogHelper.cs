/*
 * Shows the native Windows colour dialog modally over a WPF window, starting from the current
 * Color and writing the picked colour back to it. ShowModal fills the native structure and the
 * custom-colour block, makes the blocking call, and always frees the native memory afterwards.
 * Result tells whether the user confirmed.
 */
using System;
using System.Windows;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Interop;

namespace FenbeTor.Views.DialogHelpers
{
    public class ColorPickerDialogHelper : ModalityHelper
    {
        public Color Color
        { get; set; }
        public bool Result { get; private set; }

        /// <summary>
        /// Fields follow the order and types of the native structure, because it is passed by
        /// reference to the native call as one block of memory.
        /// </summary>
        private struct CHOOSECOLOR
        {
            public Int32 lStructSize;
            public IntPtr hwndOwner;
            public IntPtr hInstance;
            public Int32 rgbResult;
            public IntPtr lpCustColors;
            public Int32 Flags;
            public IntPtr lCustData;
            public IntPtr lpfnHook;
            public IntPtr lpTemplateName;
        }
      
       [DllImport("comdlg32.dll")]
       static extern int ChooseColorA ( ref CHOOSECOLOR pChoosecolor );


        public void ShowModal ( Window owner )
       {
            IntPtr hWnd = new WindowInteropHelper(owner).Handle;
            CHOOSECOLOR cc = new CHOOSECOLOR();

            try
            {
                cc.lStructSize = Marshal.SizeOf(cc);
                cc.hwndOwner = hWnd;
                // The native colour value holds red in its low byte.
                cc.rgbResult = ColorTranslator.ToWin32(Color);
                cc.Flags = 0x00000100 | 0x00000001; //  CC_ANYCOLOR | CC_RGBINIT;
                // Native memory for the dialog's 16 custom-colour slots of 4 bytes each; it must
                // stay valid during the call and is released in the finally block.
                cc.lpCustColors = Marshal.AllocCoTaskMem(4 * 16);
                byte[] custColors = new byte[64];
                // The first slot is the current color, stored in R, G, B, A byte order.
                custColors[0] = Color.R;
                custColors[1] = Color.G;
                custColors[2] = Color.B;
                custColors[3] = Color.A;
                // Slots 2 to 16 become 0xFF, 0xFF, 0xFF, 0x00, which is white: for i = 7, i % 4 is
                // 3, so that byte is zero.
                for (int i = 4; i < 64; i++)
                {
                    custColors[i] = (i % 4) == 3 ? (byte)0x00 : (byte)0xFF;
                }
                Marshal.Copy(custColors, 0, cc.lpCustColors, 64);
                // Nonzero means the user confirmed; on cancel Result is false and Color keeps its
                // old value.
                this.Result = ChooseColorA(ref cc) != 0;
                if (this.Result)
                {
                    this.Color = ColorTranslator.FromWin32 ( cc.rgbResult );
                }
            }
            finally
            {
                // This runs even if the call throws; if the allocation never happened, the pointer
                // is still zero.
                Marshal.FreeCoTaskMem(cc.lpCustColors);
            }
        }
    }
}
