using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Bibliotheek
{
    // One of the phone's notification LEDs; on most phones one of them is the vibrator.
    public class LED
    {
        private const int NLED_SETTING_INFO_ID = 2;

        private int led;

        public LED(int led)
        {
            this.led = led;
        }

        public void VibrateGivenPeriod(int milliseconds)
        {
            SetLed(1);
            Thread.Sleep(milliseconds);
            SetLed(0);
        }

        private void SetLed(int offOnBlink)
        {
            NLED_SETTINGS_INFO settings = new NLED_SETTINGS_INFO();
            settings.LedNum = led;
            settings.OffOnBlink = offOnBlink;
            NLedSetDevice(NLED_SETTING_INFO_ID, ref settings);
        }

        private struct NLED_SETTINGS_INFO
        {
            public int LedNum, OffOnBlink, TotalCycleTime, OnTime, OffTime, MetaCycleOn, MetaCycleOff;
        }

        [DllImport("coredll.dll")]
        private static extern bool NLedSetDevice(int nDeviceId, ref NLED_SETTINGS_INFO pInput);
    }
}
