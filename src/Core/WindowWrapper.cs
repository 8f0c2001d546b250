/*
 * Wraps a raw window handle as an IWin32Window, so it can serve as an owner.
 */
using System;
using System.Windows.Forms;

namespace NoMansSaveEditor.Core
{
    public class WindowWrapper : IWin32Window
    {
        public WindowWrapper(IntPtr handle)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; }
    }
}
