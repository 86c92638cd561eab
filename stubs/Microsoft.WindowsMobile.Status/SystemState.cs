// Stand-in for the phone's Microsoft.WindowsMobile.Status, with only what MainForm uses.
// As on the phone, each property is a registry value that the phone keeps; SystemState watches it
// once a second and raises Changed on the UI thread when it differs from the last value it saw.
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Microsoft.WindowsMobile.Status
{
    public enum SystemProperty { PhoneMissedCalls, MessagingSmsUnread }

    public delegate void ChangeEventHandler(object sender, ChangeEventArgs args);

    public class ChangeEventArgs : EventArgs
    {
        private object newValue;

        public ChangeEventArgs(object newValue)
        {
            this.newValue = newValue;
        }

        public object NewValue
        {
            get { return newValue; }
        }
    }

    public class SystemState
    {
        private String key;
        private String name;
        private int last;
        private Timer timer = new Timer();

        public event ChangeEventHandler Changed;

        public SystemState(SystemProperty property)
        {
            key = property == SystemProperty.PhoneMissedCalls ? @"System\State\Phone" : @"System\State\Messages\sms\Unread";
            name = property == SystemProperty.PhoneMissedCalls ? "Missed Call Count" : "Count";
            last = Read();
            timer.Interval = 1000;
            timer.Tick += new EventHandler(TimerTick);
            timer.Start();
        }

        private int Read()
        {
            using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(key))
            {
                return registryKey == null ? 0 : (int)registryKey.GetValue(name, 0);
            }
        }

        private void TimerTick(object sender, EventArgs e)
        {
            int value = Read();
            if (value != last)
            {
                last = value;
                if (Changed != null)
                {
                    Changed(this, new ChangeEventArgs(value));
                }
            }
        }
    }
}
