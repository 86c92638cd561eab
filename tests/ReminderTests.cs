/*
 * Runs myplayreminder as its own process or through its Main, after Phone.Reset has set the counts
 * and settings. It then checks the coredll call log and the stored alert flags.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;
using static Phone;

public class ReminderTests
{
    // As the phone's scheduler starts it: its own process.
    private static void RunReminder()
    {
        // The path is quoted so that a folder name containing spaces stays one argument to mono.
        ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(Bin, "myplayreminder.exe") + "\"");
        start.UseShellExecute = false;
        // The log is read only after the process has exited, so it is complete.
        Process.Start(start).WaitForExit();
    }

    [Fact]
    public void TheReminderWakesThePhonePlaysTheToneVibratesAndComesBack()
    {
        Reset(1, 0, "MissedPhoneCallAlert", 1, "AlertInterval", 30, "AlertTone", @"\tones\ring.wav", "Led", 3);
        RunReminder();
        String[] lines = Log().Split('\n');
        Assert.Equal(new[] { "coredll: SetSystemPowerState NULL 65536 4096", @"coredll: PlaySound \tones\ring.wav 0 131072",
            "coredll: NLedSetDevice 2 3 1", "coredll: NLedSetDevice 2 3 0" }, new ArraySegment<String>(lines, 0, 4));
        // The fifth log line schedules the next run 30 minutes ahead, taken from AlertInterval.
        Assert.Matches(Scheduled(30), lines[4]);

        // With Tone set to 0, the reminder still runs but plays no sound.
        Reset(1, 0, "MissedPhoneCallAlert", 1, "Tone", 0);
        RunReminder();
        Assert.DoesNotContain("PlaySound", Log());
    }

    [Fact]
    public void TheReminderClearsTheAlertsWhenNothingIsMissedAndThenTheNotification()
    {
        Reset(0, 0, "MissedPhoneCallAlert", 1, "UnreadMessagingAlert", 1, "Notification", 1);
        MyPlayReminder.MainForm.Main(new String[0]);
        // With both counts at zero, the first run clears both alert flags but leaves Notification
        // set. The second run then clears it, and neither run calls coredll.
        Assert.Equal(new object[] { 0, 0, 1 }, new[] { Setting("MissedPhoneCallAlert"), Setting("UnreadMessagingAlert"), Setting("Notification") });
        MyPlayReminder.MainForm.Main(new String[0]);
        Assert.Equal(0, Setting("Notification"));
        Assert.Equal("", Log());
    }
}
