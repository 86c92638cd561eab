/*
 * Shows the program's icon in the phone's tray and turns a tap on it into a Click event. The
 * constructor creates a hidden native window whose handle is given to the shell, so the window
 * exists before Add or Remove is called. Add and Remove each send one Shell_NotifyIcon request
 * with the same window and icon id, which lets Remove find the icon that Add placed. The shell
 * then posts the tray callback message to that window, and its WndProc raises Click on a
 * left-button release.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MyMissedCallReminder
{
    // The program's icon in the phone's tray: the shell reports a tap on it to a hidden window.
    public class NotifyIcon
    {
        private const int NIM_ADD = 0;
        private const int NIM_DELETE = 2;
        private const int NIF_MESSAGE = 1;
        private const int NIF_ICON = 2;
        private const int WM_LBUTTONUP = 0x0202;
        /// <summary>
        /// A private message number in the WM_USER range, so the shell's tray callbacks cannot be
        /// mistaken for ordinary window messages.
        /// </summary>
        private const int WM_NOTIFY_TRAY = 0x0400 + 2001;
        /// <summary>
        /// The shell identifies an icon by window handle plus this id, so Add and Remove must use
        /// the same value.
        /// </summary>
        private const int ID_TRAY = 5000;

        private WindowSink windowSink;

        public event EventHandler Click;

        public NotifyIcon()
        {
            windowSink = new WindowSink(this);
        }

        public void Add(IntPtr hIcon)
        {
            TrayMessage(NIM_ADD, hIcon);
        }

        public void Remove()
        {
            TrayMessage(NIM_DELETE, IntPtr.Zero);
        }

        private void TrayMessage(int message, IntPtr hIcon)
        {
            // A new struct is built for every request. cbSize tells the shell which layout it is
            // reading, and uCallbackMessage and hIcon count only because their NIF flags are set.
            // szTip stays null and NIF_TIP is not set, so the icon has no tooltip.
            NOTIFYICONDATA data = new NOTIFYICONDATA();
            data.cbSize = Marshal.SizeOf(typeof(NOTIFYICONDATA));
            data.hWnd = windowSink.Handle;
            data.uID = ID_TRAY;
            data.uFlags = NIF_MESSAGE | NIF_ICON;
            data.uCallbackMessage = WM_NOTIFY_TRAY;
            data.hIcon = hIcon;
            Shell_NotifyIcon(message, ref data);
        }

        private struct NOTIFYICONDATA
        {
            public int cbSize;
            public IntPtr hWnd;
            public int uID;
            public int uFlags;
            public int uCallbackMessage;
            public IntPtr hIcon;
            /// <summary>
            /// The field order must match the native struct. The tip is marshalled as a fixed
            /// inline buffer of 64 characters, not as a pointer.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public String szTip;
        }

        [DllImport("coredll.dll")]
        private static extern bool Shell_NotifyIcon(int dwMessage, ref NOTIFYICONDATA pnid);

        private class WindowSink : NativeWindow
        {
            private NotifyIcon notifyIcon;

            public WindowSink(NotifyIcon notifyIcon)
            {
                this.notifyIcon = notifyIcon;
                CreateParams createParams = new CreateParams();
                createParams.Caption = "NotifyIcon";
                CreateHandle(createParams);
            }

            protected override void WndProc(ref Message m)
            {
                // For tray callbacks, LParam carries the mouse message that happened on the icon,
                // so only a left-button release counts as a tap.
                if (m.Msg == WM_NOTIFY_TRAY && (int)m.LParam == WM_LBUTTONUP && notifyIcon.Click != null)
                {
                    notifyIcon.Click(notifyIcon, EventArgs.Empty);
                }
                // Every message, tray or not, still goes to the default handling so the native
                // window keeps working.
                base.WndProc(ref m);
            }
        }
    }
}
