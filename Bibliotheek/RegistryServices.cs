using System;
using Microsoft.Win32;

namespace Bibliotheek
{
    // The phone's counts and the reminder's settings, all kept in the registry.
    public static class RegistryServices
    {
        private const String SettingsKey = @"Software\MyMissedCallReminder";

        public static int GetMissedCallsFromRegistry()
        {
            return (int)Read(@"System\State\Phone", "Missed Call Count", 0);
        }

        public static int GetMissedSMSsFromRegistry()
        {
            return (int)Read(@"System\State\Messages\sms\Unread", "Count", 0);
        }

        public static int GetAlertInterval() { return (int)Read(SettingsKey, "AlertInterval", 15); }
        public static void SetAlertInterval(int value) { Write("AlertInterval", value); }

        public static bool GetPhoneCallAlert() { return (int)Read(SettingsKey, "PhoneCallAlert", 1) != 0; }
        public static void SetPhoneCallAlert(bool value) { Write("PhoneCallAlert", value ? 1 : 0); }

        public static bool GetMessageAlert() { return (int)Read(SettingsKey, "MessageAlert", 1) != 0; }
        public static void SetMessageAlert(bool value) { Write("MessageAlert", value ? 1 : 0); }

        public static String GetAlertTone() { return (String)Read(SettingsKey, "AlertTone", @"\My Documents\bugshey.wav"); }
        public static void SetAlertTone(String value) { Write("AlertTone", value); }

        public static bool GetTone() { return (int)Read(SettingsKey, "Tone", 1) != 0; }
        public static void SetTone(bool value) { Write("Tone", value ? 1 : 0); }

        public static bool GetVibrate() { return (int)Read(SettingsKey, "Vibrate", 1) != 0; }
        public static void SetVibrate(bool value) { Write("Vibrate", value ? 1 : 0); }

        public static int GetLed() { return (int)Read(SettingsKey, "Led", 1); }
        public static void SetLed(int value) { Write("Led", value); }

        public static bool GetNotification() { return (int)Read(SettingsKey, "Notification", 0) != 0; }
        public static void SetNotification(bool value) { Write("Notification", value ? 1 : 0); }

        public static bool GetMissedPhoneCallAlert() { return (int)Read(SettingsKey, "MissedPhoneCallAlert", 0) != 0; }
        public static void SetMissedPhoneCallAlert(bool value) { Write("MissedPhoneCallAlert", value ? 1 : 0); }

        public static bool GetUnreadMessagingAlert() { return (int)Read(SettingsKey, "UnreadMessagingAlert", 0) != 0; }
        public static void SetUnreadMessagingAlert(bool value) { Write("UnreadMessagingAlert", value ? 1 : 0); }

        private static object Read(String key, String name, object defaultValue)
        {
            using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(key))
            {
                return registryKey == null ? defaultValue : registryKey.GetValue(name, defaultValue);
            }
        }

        private static void Write(String name, object value)
        {
            using (RegistryKey registryKey = Registry.CurrentUser.CreateSubKey(SettingsKey))
            {
                registryKey.SetValue(name, value);
            }
        }
    }
}
