/*
 * Drives MainForm the way a user would. Each test starts from Phone.Reset, sets controls or clicks
 * menu items, and then checks the labels, the stored registry settings and the coredll call log.
 * Changes that arrive through the polled registry or after the window is shown are awaited with
 * WaitFor instead of being checked right away. Every test disposes its forms, so the next test
 * starts fresh.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MyMissedCallReminder;
using Xunit;
using static Phone;

public class WindowTests
{
    [Fact]
    public void StartShowsTheCountsAndTheStoredSettingsAndSetsTheAlerts()
    {
        // The settings that are given appear in the controls. The alerts that are not stored are
        // expected to be on, because both counts are above zero.
        Reset(2, 1, "AlertInterval", 30, "AlertTone", @"\tones\ring.wav", "Tone", 0, "Vibrate", 0, "Led", 3);
        MainForm form = Start();
        Assert.Equal("2", Get<Label>(form, "labelCalls").Text);
        Assert.Equal("1", Get<Label>(form, "labelsms").Text);
        Assert.Equal(30, Get<NumericUpDown>(form, "numericUpDownMinutes").Value);
        Assert.Equal(@"\tones\ring.wav", Get<TextBox>(form, "textBoxTone").Text);
        Assert.False(Get<CheckBox>(form, "checkBoxTone").Checked);
        Assert.False(Get<CheckBox>(form, "checkBoxVibrate").Checked);
        Assert.Equal(3, Get<NumericUpDown>(form, "numericUpDownLED").Value);
        Assert.True(Get<CheckBox>(form, "checkBoxPhone").Checked && Get<CheckBox>(form, "checkBoxSMS").Checked);
        Assert.Equal(new object[] { 1, 1, 1 }, new[] { Setting("Notification"), Setting("MissedPhoneCallAlert"), Setting("UnreadMessagingAlert") });
        form.Dispose();
    }

    [Fact]
    public void AMissedCallArrivingWhileOpenIsShownAndSetsTheAlertUntilItIsGone()
    {
        Reset(0, 0);
        MainForm form = Start();
        // The counts are polled about once a second, so the label is awaited, not read at once.
        SetCounts(3, 0);
        WaitFor(() => Get<Label>(form, "labelCalls").Text == "3");
        Assert.Equal(1, Setting("MissedPhoneCallAlert"));
        SetCounts(0, 0);
        WaitFor(() => Get<Label>(form, "labelCalls").Text == "0");
        Assert.Equal(0, Setting("MissedPhoneCallAlert"));
        form.Dispose();
    }

    [Fact]
    public void ApplyStoresTheSettingsAndHidesIntoTheTray()
    {
        Reset(0, 0);
        MainForm form = Start();
        Get<NumericUpDown>(form, "numericUpDownMinutes").Value = 45;
        Get<TextBox>(form, "textBoxTone").Text = @"\tones\ring.wav";
        Get<CheckBox>(form, "checkBoxTone").Checked = false;
        Get<CheckBox>(form, "checkBoxPhone").Checked = false;
        Get<NumericUpDown>(form, "numericUpDownLED").Value = 4;
        // Apply stores every control and then hides the window. The log shows an NIM_ADD request,
        // which is the tray icon being added.
        Menu(form, "Apply").PerformClick();
        Assert.False(form.Visible);
        Assert.Contains("coredll: Shell_NotifyIcon 0 ", Log());
        form.Dispose();

        // A new form reads the settings back from the registry. Vibrate and SMS were never
        // changed, so they come back checked.
        form = Start();
        Assert.Equal(45, Get<NumericUpDown>(form, "numericUpDownMinutes").Value);
        Assert.Equal(@"\tones\ring.wav", Get<TextBox>(form, "textBoxTone").Text);
        Assert.False(Get<CheckBox>(form, "checkBoxTone").Checked || Get<CheckBox>(form, "checkBoxPhone").Checked);
        Assert.True(Get<CheckBox>(form, "checkBoxVibrate").Checked && Get<CheckBox>(form, "checkBoxSMS").Checked);
        Assert.Equal(4, Get<NumericUpDown>(form, "numericUpDownLED").Value);
        form.Dispose();
    }

    [Fact]
    public void ClearRemindersClearsBothAlertsOnlyWhenAnsweredYes()
    {
        Reset(1, 1);
        MainForm form = Start();
        Answer(form, "No");
        Assert.Equal(new object[] { 1, 1 }, new[] { Setting("MissedPhoneCallAlert"), Setting("UnreadMessagingAlert") });
        Answer(form, "Yes");
        Assert.Equal(new object[] { 0, 0 }, new[] { Setting("MissedPhoneCallAlert"), Setting("UnreadMessagingAlert") });
        form.Dispose();
    }

    private static void Answer(MainForm form, String button)
    {
        // The menu click below opens a modal question and blocks until it is answered. BeginInvoke
        // queues this lambda first, and the modal loop runs it; it then clicks the button whose
        // text contains the given answer on the last open form, which is the question.
        form.BeginInvoke(new MethodInvoker(() => Application.OpenForms.Cast<Form>().Last().Controls.OfType<Button>().Single(b => b.Text.Contains(button)).PerformClick()));
        Menu(form, "Clear reminders").PerformClick();
    }

    [Fact]
    public void StartWithAMissedCallSchedulesTheReminderUnlessOneIsScheduled()
    {
        Reset(1, 0, "AlertInterval", 20);
        Start().Dispose();
        // AlertInterval 20 plus a missed call schedules the reminder 20 minutes ahead.
        Assert.Matches(Scheduled(20), Log());

        // Notification 1 marks a reminder as already scheduled, so nothing new is scheduled.
        Reset(1, 0, "AlertInterval", 20, "Notification", 1);
        Start().Dispose();
        Assert.DoesNotContain("CeRunAppAtTime", Log());

        // A missed call whose alert is off leaves the unread SMS to schedule it.
        Reset(1, 1, "AlertInterval", 20, "PhoneCallAlert", 0);
        Start().Dispose();
        Assert.Matches(Scheduled(20), Log());
    }

    [Fact]
    public void TestVibrateTurnsTheLedOnAndOffAfterTwoSeconds()
    {
        Reset(0, 0);
        MainForm form = Start();
        Get<NumericUpDown>(form, "numericUpDownLED").Value = 4;
        // The click returns only after the LED has been on for about two seconds. The LED number 4
        // from the control shows up in both log lines, with 1 for on and then 0 for off.
        Stopwatch watch = Stopwatch.StartNew();
        Menu(form, "Test Vibrate").PerformClick();
        Assert.InRange(watch.ElapsedMilliseconds, 2000, 5000);
        Assert.Equal("coredll: NLedSetDevice 2 4 1\ncoredll: NLedSetDevice 2 4 0\n", Log());
        form.Dispose();
    }

    [Fact]
    public void MinimizeAsksTheShellToMinimizeTheWindow()
    {
        Reset(0, 0);
        MainForm form = Start();
        Menu(form, "Minimize").PerformClick();
        // The handle appears in the log in decimal, as IntPtr prints it.
        Assert.Contains("coredll: ShowWindow " + form.Handle + " 6\n", Log());
        form.Dispose();
    }

    [Fact]
    public void StartupWithWindowsWritesAndDeletesTheShortcut()
    {
        Reset(0, 0);
        MainForm form = Start();
        Menu(form, "Startup with Windows").PerformClick();
        String target = "\"" + Path.Combine(Bin, "MyMissedCallReminder.exe") + "\" startup";
        // The shortcut file holds the target's length, a '#' and then the target. That target is
        // the quoted exe path followed by the startup argument.
        Assert.Equal(target.Length + "#" + target, File.ReadAllText("MyMissedCallReminder.lnk"));
        Assert.True(Menu(form, "Startup with Windows").Checked);
        form.Dispose();

        form = Start();
        // A new form reads the checked state from the shortcut that already exists.
        Assert.True(Menu(form, "Startup with Windows").Checked);
        Menu(form, "Startup with Windows").PerformClick();
        Assert.False(Menu(form, "Startup with Windows").Checked);
        Assert.False(File.Exists("MyMissedCallReminder.lnk"));
        form.Dispose();
    }

    [Fact]
    public void StartWithAnArgumentGoesStraightToTheTray()
    {
        Reset(0, 0);
        // Any argument hides the window, but only after it has been shown, so the hiding is
        // awaited.
        MainForm form = Start("startup");
        WaitFor(() => !form.Visible);
        Assert.Contains("coredll: Shell_NotifyIcon 0 ", Log());
        form.Dispose();
    }

    [Fact]
    public void ATapOnTheTrayIconShowsTheWindow()
    {
        Reset(0, 0);
        MainForm form = Start("startup");
        WaitFor(() => !form.Visible);
        // The shell posts the icon's callback message to the window it was given, with WM_LBUTTONUP for a tap.
        Match added = Regex.Match(Log(), @"Shell_NotifyIcon 0 (\d+) \d+ \d+ (\d+)");
        // Mono's internal PostMessage is reached by reflection. Group 1 of the log line is used as
        // the window handle and group 2 as the message number; the LParam carries WM_LBUTTONUP.
        Type msg = typeof(Form).Assembly.GetType("System.Windows.Forms.Msg");
        typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUI").GetMethod("PostMessage", BindingFlags.Static | BindingFlags.NonPublic, null,
            new[] { typeof(IntPtr), msg, typeof(IntPtr), typeof(IntPtr) }, null).Invoke(null, new object[] {
            new IntPtr(long.Parse(added.Groups[1].Value)), Enum.ToObject(msg, int.Parse(added.Groups[2].Value)), IntPtr.Zero, new IntPtr(0x0202) });
        WaitFor(() => form.Visible);
        form.Dispose();
    }

    [Fact]
    public void ExitClosesTheWindowAndRemovesTheTrayIcon()
    {
        Reset(0, 0);
        MainForm form = Start();
        Menu(form, "Exit").PerformClick();
        // Exit disposes the form and sends NIM_DELETE for the tray icon.
        Assert.True(form.IsDisposed);
        Assert.Contains("coredll: Shell_NotifyIcon 2 ", Log());
    }

    [Fact]
    public void TheTonePickerPutsTheChosenFileIntoTheToneBoxAndCancelSetsCancel()
    {
        Reset(0, 0);
        // Two files are made: one inside the home folder, and one named after the home folder
        // sitting beside it in the parent folder.
        File.WriteAllText(Path.Combine(Home, "ring.wav"), "");
        File.WriteAllText(Home + ".wav", "");
        MainForm form = Start();
        Get<Button>(form, "buttonTone").PerformClick();
        MyOpenFileDialog dialog = Application.OpenForms.OfType<MyOpenFileDialog>().Single();
        Get<ComboBox>(dialog, "comboBoxType").SelectedIndex = 0;
        Get<ComboBox>(dialog, "comboBoxFolders").SelectedItem = Path.GetDirectoryName(Home);
        // The list names files relative to the chosen folder, so the subfolder's file appears as
        // home-folder-name/ring.wav.
        Assert.Contains(Path.GetFileName(Home) + ".wav", Get<ListBox>(dialog, "listBoxFiles").Items.Cast<String>());
        Get<ListBox>(dialog, "listBoxFiles").SelectedItem = Path.Combine(Path.GetFileName(Home), "ring.wav");
        // Picking a file closes the dialog and puts its full path into the tone box.
        Assert.Equal(Path.Combine(Home, "ring.wav"), Get<TextBox>(form, "textBoxTone").Text);
        Assert.True(dialog.IsDisposed);

        Get<Button>(form, "buttonTone").PerformClick();
        dialog = Application.OpenForms.OfType<MyOpenFileDialog>().Single();
        Get<Button>(dialog, "buttonCancel").PerformClick();
        Assert.True(form.Cancel && dialog.IsDisposed);
        form.Dispose();
    }
}
