using System.IO;
using System.Reflection;
using Bibliotheek;

namespace MyPlayReminder
{
	public static class MainForm
	{
		public static void Main(string[] args)
		{
			if(Bibliotheek.RegistryServices.GetMissedPhoneCallAlert() || 
			   Bibliotheek.RegistryServices.GetUnreadMessagingAlert())
			{
				// Either count above zero triggers the reminder; the check runs only when at least
				// one alert is switched on.
				if (Bibliotheek.RegistryServices.GetMissedCallsFromRegistry() > 0 || 
				    Bibliotheek.RegistryServices.GetMissedSMSsFromRegistry() > 0)
				{
					// Notification alert is selected in the registry and a Missed Call or Missed SMS
					// is present, so invoke the reminder
					Bibliotheek.ReminderServices.WakeUp();
					Bibliotheek.ReminderServices.PlayReminder();
					ResetNotification();
				}
				else
				{
					// No Missed Calls or Missed SMSs are present,
					// so switch off the notification alerts
					Bibliotheek.RegistryServices.SetMissedPhoneCallAlert(false);
					// Both alerts go off together, so later runs take the outer else branch and
					// remove the notification.
					Bibliotheek.RegistryServices.SetUnreadMessagingAlert(false);
				}
			}
			else
			{
				// No notification alert is selected in the registry, so remove the notification
				Bibliotheek.RegistryServices.SetNotification(false);
			}
		}

		public static void ResetNotification()
		{
			string dirString = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
			// Re-arms the next run with this executable's own path, so the reminder repeats at the
			// configured interval until nothing is missed.
			Bibliotheek.ReminderServices.SetNotification(Path.Combine(dirString, "myplayreminder.exe"), Bibliotheek.RegistryServices.GetAlertInterval());
		}
	}
}
