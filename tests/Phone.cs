using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using MyMissedCallReminder;
using Xunit;

// What the tests share: the phone's registry, the lines that the coredll stand-in writes, and the window.
public static class Phone
{
    public static readonly String Home = Environment.GetEnvironmentVariable("HOME");
    public static readonly String Bin = Path.GetDirectoryName(typeof(Phone).Assembly.Location);
    private const String SettingsKey = @"Software\MyMissedCallReminder";

    // The phone's counts and the given settings (name, value, name, value, ...), no others, and an empty log.
    public static void Reset(int missedCalls, int unreadSms, params object[] settings)
    {
        Registry.CurrentUser.DeleteSubKeyTree(SettingsKey, false);
        SetCounts(missedCalls, unreadSms);
        using (RegistryKey key = Registry.CurrentUser.CreateSubKey(SettingsKey))
        {
            for (int i = 0; i < settings.Length; i += 2)
            {
                key.SetValue((String)settings[i], settings[i + 1]);
            }
        }
        File.WriteAllText(Environment.GetEnvironmentVariable("COREDLL_LOG"), "");
    }

    public static void SetCounts(int missedCalls, int unreadSms)
    {
        using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"System\State\Phone"))
        {
            key.SetValue("Missed Call Count", missedCalls);
        }
        using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"System\State\Messages\sms\Unread"))
        {
            key.SetValue("Count", unreadSms);
        }
    }

    public static object Setting(String name)
    {
        using (RegistryKey key = Registry.CurrentUser.OpenSubKey(SettingsKey))
        {
            return key.GetValue(name);
        }
    }

    public static String Log()
    {
        return File.ReadAllText(Environment.GetEnvironmentVariable("COREDLL_LOG"));
    }

    // The line that asks the phone to start myplayreminder.exe from the programs' folder, that many minutes
    // from the time of the call, which lies less than a minute back.
    public static String Scheduled(int minutes)
    {
        DateTime at = DateTime.Now.AddMinutes(minutes);
        return "CeRunAppAtTime file:" + Regex.Escape(Bin) + "/myplayreminder\\.exe (" + at.AddMinutes(-1).ToString("yyyy-MM-dd HH:mm") + "|" + at.ToString("yyyy-MM-dd HH:mm") + ")";
    }

    public static MainForm Start(params String[] args)
    {
        MainForm form = new MainForm(args);
        form.Show();
        Application.DoEvents();
        return form;
    }

    public static T Get<T>(Control parent, String name) where T : Control
    {
        return (T)parent.Controls.Find(name, true).Single();
    }

    public static MenuItem Menu(Form form, String text)
    {
        MenuItem apply = form.Menu.MenuItems[0];
        return apply.Text == text ? apply : form.Menu.MenuItems[1].MenuItems.Cast<MenuItem>().Single(item => item.Text == text);
    }

    public static void WaitFor(Func<bool> condition)
    {
        DateTime end = DateTime.Now.AddSeconds(5);
        while (!condition() && DateTime.Now < end)
        {
            Application.DoEvents();
            Thread.Sleep(20);
        }
        Assert.True(condition());
    }
}
