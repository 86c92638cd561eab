using System;
using System.Runtime.InteropServices;

namespace Bibliotheek
{
    // The programs' way to the phone: the shell, the scheduler, the power state and the sound.
    public static class ReminderServices
    {
        private const int POWER_STATE_ON = 0x00010000;
        private const int POWER_FORCE = 0x00001000;
        private const int SND_FILENAME = 0x00020000;

        [DllImport("coredll.dll")]
        public static extern IntPtr LoadIcon(IntPtr hInstance, String lpIconName);

        [DllImport("coredll.dll")]
        public static extern IntPtr GetModuleHandle(String lpModuleName);

        [DllImport("coredll.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("coredll.dll")]
        private static extern bool CeRunAppAtTime(String pwszAppName, ref SYSTEMTIME lpTime);

        [DllImport("coredll.dll")]
        private static extern int SetSystemPowerState(String psState, int StateFlags, int Options);

        [DllImport("coredll.dll")]
        private static extern bool PlaySound(String pszSound, IntPtr hmod, int fdwSound);

        private struct SYSTEMTIME
        {
            public short wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds;
        }

        // Asks the phone to start application that many minutes from now.
        public static void SetNotification(String application, int minutes)
        {
            DateTime time = DateTime.Now.AddMinutes(minutes);
            SYSTEMTIME systemTime = new SYSTEMTIME();
            systemTime.wYear = (short)time.Year;
            systemTime.wMonth = (short)time.Month;
            systemTime.wDayOfWeek = (short)time.DayOfWeek;
            systemTime.wDay = (short)time.Day;
            systemTime.wHour = (short)time.Hour;
            systemTime.wMinute = (short)time.Minute;
            systemTime.wSecond = (short)time.Second;
            CeRunAppAtTime(application, ref systemTime);
        }

        public static void WakeUp()
        {
            SetSystemPowerState(null, POWER_STATE_ON, POWER_FORCE);
        }

        public static void PlayReminder()
        {
            if (RegistryServices.GetTone())
            {
                PlaySound(RegistryServices.GetAlertTone(), IntPtr.Zero, SND_FILENAME);
            }
            if (RegistryServices.GetVibrate())
            {
                new LED(RegistryServices.GetLed()).VibrateGivenPeriod(2000);
            }
        }
    }
}
