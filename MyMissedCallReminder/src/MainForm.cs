using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using Microsoft.WindowsMobile.Status;
using System.Reflection;
using System.ComponentModel;

using Bibliotheek;

namespace MyMissedCallReminder
{
    public class MainForm : Form
    {
        private const int SW_MINIMIZE = 6;

        private SystemState phoneMissedCalls = new SystemState(SystemProperty.PhoneMissedCalls);
        private SystemState messagingSmsUnread = new SystemState(SystemProperty.MessagingSmsUnread);

        private String missedcallreminderpath       = String.Empty;
        private Boolean startup                     = false;
        
        private NotifyIcon notifyIcon;
        private String       filename =       String.Empty;
        private Boolean       cancel;
        private MyOpenFileDialog myopenfiledialog;
        
		private System.Windows.Forms.CheckBox checkBoxPhone;
		private System.Windows.Forms.CheckBox checkBoxSMS;
		private System.Windows.Forms.NumericUpDown numericUpDownLED;
		private System.Windows.Forms.CheckBox checkBoxVibrate;
		private System.Windows.Forms.CheckBox checkBoxTone;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.TextBox textBoxTone;
		private System.Windows.Forms.Button buttonTone;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.NumericUpDown numericUpDownMinutes;
		private System.Windows.Forms.Label labeltimer;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label labelCalls;
		private System.Windows.Forms.Label labelsms;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.MainMenu mainmenu;
        private System.ComponentModel.IContainer components = null;
		private MenuItem applyMenuItem;
		private MenuItem menuMenuItem;
        private MenuItem exitMenuItem;
        private MenuItem minimizeMenuItem;
        private MenuItem testMenuItem;
        private MenuItem clearMenuItem;
        private MenuItem autostartMenuItem;
        
		public static void Main(String[] args)
        {
            Application.Run(new MainForm(args));
        }
        
        public MainForm(String[] args)
		{
			InitializeComponent();
			notifyIcon = new NotifyIcon();
		    notifyIcon.Click += new EventHandler(notifyIcon_Click);
		    startup = false;		    
		    if (args.Length > 0) 
		    {
		        startup = true;
		    }
		}
		
        public String Filename
        {
            get { return filename; }
            set { filename = value; }
        }
        
        public Boolean  Cancel
        {
            get {return cancel;}
            set { cancel = value;}
        }
        
        void MainFormLoad(object sender, EventArgs e)
		{		    
		    phoneMissedCalls.Changed += new ChangeEventHandler(phoneMissedCalls_Changed);
		    messagingSmsUnread.Changed += new ChangeEventHandler(messagingSmsUnread_Changed);
		    
		    missedcallreminderpath  = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);

		    int    missedCalls         = RegistryServices.GetMissedCallsFromRegistry();
		    labelCalls.Text            = missedCalls.ToString();
                    
		    int    missedSMSs          = RegistryServices.GetMissedSMSsFromRegistry();
		    labelsms.Text              = missedSMSs.ToString();
		    
		    numericUpDownMinutes.Value = Convert.ToDecimal(RegistryServices.GetAlertInterval());
		    checkBoxPhone.Checked      = RegistryServices.GetPhoneCallAlert();            
		    checkBoxSMS.Checked        = RegistryServices.GetMessageAlert();		    
            textBoxTone.Text           = RegistryServices.GetAlertTone();
            checkBoxTone.Checked       = RegistryServices.GetTone();      
		    checkBoxVibrate.Checked    = RegistryServices.GetVibrate();      
		    numericUpDownLED.Value     = Convert.ToDecimal(RegistryServices.GetLed());
		    
		    if (missedCalls > 0)
		    {
			    if(!(RegistryServices.GetNotification()) && RegistryServices.GetPhoneCallAlert())
			    {
			        ReminderServices.SetNotification(Path.Combine(missedcallreminderpath, "myplayreminder.exe"), RegistryServices.GetAlertInterval());                         
			        RegistryServices.SetNotification(true);
			    }
			    
			    RegistryServices.SetMissedPhoneCallAlert(true);			            
		    }

		    if(missedSMSs > 0)
		    {
                if (!(RegistryServices.GetNotification()) && RegistryServices.GetMessageAlert())
                {
                    ReminderServices.SetNotification(Path.Combine(missedcallreminderpath, "myplayreminder.exe"), RegistryServices.GetAlertInterval());
                    RegistryServices.SetNotification(true);
                }			    

                RegistryServices.SetUnreadMessagingAlert(true);			            
		    }
		    
		    autostartMenuItem.Checked = ShortcutServices.AutoStartUpShortcutExists();

		    if(startup)
		    {
		        this.BeginInvoke(new MethodInvoker(this.HideForMinimize));
		    }

		}
        
		void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
            notifyIcon.Remove();          
		}
        
        void phoneMissedCalls_Changed(object sender, ChangeEventArgs args)
        {
            int missedCalls = (int) args.NewValue;

            labelCalls.Text = missedCalls.ToString();
            
            if (missedCalls > 0)
            {
                // alert?
                if (!RegistryServices.GetNotification() && RegistryServices.GetPhoneCallAlert())
                {
                    ReminderServices.SetNotification(Path.Combine(missedcallreminderpath, "myplayreminder.exe"), RegistryServices.GetAlertInterval());
                    RegistryServices.SetNotification(true);
                }
                
                RegistryServices.SetMissedPhoneCallAlert(true);
            }
            else
            {
                RegistryServices.SetMissedPhoneCallAlert(false);
            }
        }
        
        void messagingSmsUnread_Changed(object sender, ChangeEventArgs args)
        {
            int missedSMSs = (int) args.NewValue;

            labelsms.Text = missedSMSs.ToString();
            
            if (missedSMSs > 0)
            {
                // alert?
                if (!RegistryServices.GetNotification() && RegistryServices.GetMessageAlert())
                {
                    ReminderServices.SetNotification(Path.Combine(missedcallreminderpath, "myplayreminder.exe"), RegistryServices.GetAlertInterval());
                    RegistryServices.SetNotification(true);
                }
                
                RegistryServices.SetUnreadMessagingAlert(true);
            }
            else
            {
                RegistryServices.SetUnreadMessagingAlert(false);
            }
        }

        void ButtonToneClick(object sender, EventArgs e)
		{
            myopenfiledialog = new MyOpenFileDialog(this);
            myopenfiledialog.Show();
		}

        public void HideForMinimize()
        {
            IntPtr hIcon = ReminderServices.LoadIcon(ReminderServices.GetModuleHandle(null), "#32512");
            notifyIcon.Add(hIcon);
            this.Hide();
        }
        void notifyIcon_Click(object sender, EventArgs e)
		{
		    this.Show();
		}
		
		void ApplyMenuItemClick(object sender, EventArgs e)
		{	    
			int  alertInterval = Convert.ToInt32(numericUpDownMinutes.Value);			
			RegistryServices.SetAlertInterval(alertInterval);
			RegistryServices.SetTone(checkBoxTone.Checked);
			RegistryServices.SetVibrate(checkBoxVibrate.Checked);
			RegistryServices.SetLed(Convert.ToInt32(numericUpDownLED.Value));
	        RegistryServices.SetAlertTone(textBoxTone.Text);
			RegistryServices.SetPhoneCallAlert(checkBoxPhone.Checked);
			RegistryServices.SetMessageAlert(checkBoxSMS.Checked);
		    HideForMinimize();
		}
		
		void MinimizeMenuItemClick(object sender, EventArgs e)
		{
            ReminderServices.ShowWindow(this.Handle, SW_MINIMIZE);      
		}
		
		
		void TestMenuItemClick(object sender, EventArgs e)
		{
            LED led = new LED(Convert.ToInt32(numericUpDownLED.Value));
		    led.VibrateGivenPeriod(2000);
		}
		
		void ClearMenuItemClick(object sender, EventArgs e)
		{
		    if (MessageBox.Show("Are you sure?",
                        			 "Clear reminders",
                        			 MessageBoxButtons.YesNo,
                        			 MessageBoxIcon.Question,
                        			 MessageBoxDefaultButton.Button1) == DialogResult.Yes)
		    {
                RegistryServices.SetMissedPhoneCallAlert(false);
                RegistryServices.SetUnreadMessagingAlert(false);
            }
		}
		
		void ExitMenuItemClick(object sender, EventArgs e)
		{
		    Close();
		}
		
		void AutostartMenuItemClick(object sender, EventArgs e)
		{
		    if(autostartMenuItem.Checked)
		    {
		        autostartMenuItem.Checked = false;
		        ShortcutServices.DeleteAutostartShortcut();
		    }
		    else
		    {
		        autostartMenuItem.Checked = true;
		        ShortcutServices.CreateAutostartShortcut();
		    }
		}
		
        public void SetToneTextBox(String text)
        {
            textBoxTone.Text = text;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
			this.mainmenu = new System.Windows.Forms.MainMenu();
			this.applyMenuItem = new System.Windows.Forms.MenuItem();
			this.menuMenuItem = new System.Windows.Forms.MenuItem();
			this.exitMenuItem = new System.Windows.Forms.MenuItem();
			this.minimizeMenuItem = new System.Windows.Forms.MenuItem();
			this.testMenuItem = new System.Windows.Forms.MenuItem();
			this.clearMenuItem = new System.Windows.Forms.MenuItem();
			this.autostartMenuItem = new System.Windows.Forms.MenuItem();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.labelsms = new System.Windows.Forms.Label();
			this.labelCalls = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.labeltimer = new System.Windows.Forms.Label();
			this.numericUpDownMinutes = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.buttonTone = new System.Windows.Forms.Button();
			this.textBoxTone = new System.Windows.Forms.TextBox();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.checkBoxTone = new System.Windows.Forms.CheckBox();
			this.checkBoxVibrate = new System.Windows.Forms.CheckBox();
			this.numericUpDownLED = new System.Windows.Forms.NumericUpDown();
			this.checkBoxSMS = new System.Windows.Forms.CheckBox();
			this.checkBoxPhone = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// mainmenu
			// 
			this.mainmenu.MenuItems.Add(this.applyMenuItem);
			this.mainmenu.MenuItems.Add(this.menuMenuItem);
			// 
			// applyMenuItem
			// 
			this.applyMenuItem.Text = "Apply";
			this.applyMenuItem.Click += new System.EventHandler(this.ApplyMenuItemClick);
			// 
			// menuMenuItem
			// 
			this.menuMenuItem.MenuItems.Add(this.exitMenuItem);
			this.menuMenuItem.MenuItems.Add(this.minimizeMenuItem);
			this.menuMenuItem.MenuItems.Add(this.testMenuItem);
			this.menuMenuItem.MenuItems.Add(this.clearMenuItem);
			this.menuMenuItem.MenuItems.Add(this.autostartMenuItem);
			this.menuMenuItem.Text = "Menu";
			// 
			// exitMenuItem
			// 
			this.exitMenuItem.Text = "Exit";
			this.exitMenuItem.Click += new System.EventHandler(this.ExitMenuItemClick);
			// 
			// minimizeMenuItem
			// 
			this.minimizeMenuItem.Text = "Minimize";
			this.minimizeMenuItem.Click += new System.EventHandler(this.MinimizeMenuItemClick);
			// 
			// testMenuItem
			// 
			this.testMenuItem.Text = "Test Vibrate";
			this.testMenuItem.Click += new System.EventHandler(this.TestMenuItemClick);
			// 
			// clearMenuItem
			// 
			this.clearMenuItem.Text = "Clear reminders";
			this.clearMenuItem.Click += new System.EventHandler(this.ClearMenuItemClick);
			// 
			// autostartMenuItem
			// 
			this.autostartMenuItem.Text = "Startup with Windows";
			this.autostartMenuItem.Click += new System.EventHandler(this.AutostartMenuItemClick);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(24, 21);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(75, 23);
			this.label1.TabIndex = 22;
			this.label1.Text = "Missed SMS";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(24, 55);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(75, 23);
			this.label2.TabIndex = 21;
			this.label2.Text = "Missed Calls";
			// 
			// labelsms
			// 
			this.labelsms.Location = new System.Drawing.Point(117, 21);
			this.labelsms.Name = "labelsms";
			this.labelsms.Size = new System.Drawing.Size(45, 23);
			this.labelsms.TabIndex = 20;
			// 
			// labelCalls
			// 
			this.labelCalls.Location = new System.Drawing.Point(117, 55);
			this.labelCalls.Name = "labelCalls";
			this.labelCalls.Size = new System.Drawing.Size(45, 23);
			this.labelCalls.TabIndex = 19;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(24, 86);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(117, 20);
			this.label3.TabIndex = 18;
			this.label3.Text = "Reminder in minutes";
			// 
			// labeltimer
			// 
			this.labeltimer.Location = new System.Drawing.Point(131, 99);
			this.labeltimer.Name = "labeltimer";
			this.labeltimer.Size = new System.Drawing.Size(75, 23);
			this.labeltimer.TabIndex = 17;
			// 
			// numericUpDownMinutes
			// 
			this.numericUpDownMinutes.Location = new System.Drawing.Point(166, 86);
			this.numericUpDownMinutes.Maximum = new decimal(new int[] {
			120,
			0,
			0,
			0});
			this.numericUpDownMinutes.Name = "numericUpDownMinutes";
			this.numericUpDownMinutes.Size = new System.Drawing.Size(60, 20);
			this.numericUpDownMinutes.TabIndex = 9;
			this.numericUpDownMinutes.Value = new decimal(new int[] {
			15,
			0,
			0,
			0});
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(25, 150);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(116, 23);
			this.label4.TabIndex = 16;
			this.label4.Text = "Reminder tone";
			// 
			// buttonTone
			// 
			this.buttonTone.Location = new System.Drawing.Point(200, 150);
			this.buttonTone.Name = "buttonTone";
			this.buttonTone.Size = new System.Drawing.Size(26, 23);
			this.buttonTone.TabIndex = 11;
			this.buttonTone.Text = "...";
			this.buttonTone.Click += new System.EventHandler(this.ButtonToneClick);
			// 
			// textBoxTone
			// 
			this.textBoxTone.Location = new System.Drawing.Point(25, 176);
			this.textBoxTone.Name = "textBoxTone";
			this.textBoxTone.Size = new System.Drawing.Size(202, 20);
			this.textBoxTone.TabIndex = 12;
			this.textBoxTone.Text = "\\My Documents\\bugshey.wav";
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.FileName = "openFileDialog1";
			// 
			// checkBoxTone
			// 
			this.checkBoxTone.Checked = true;
			this.checkBoxTone.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxTone.Location = new System.Drawing.Point(25, 119);
			this.checkBoxTone.Name = "checkBoxTone";
			this.checkBoxTone.Size = new System.Drawing.Size(61, 24);
			this.checkBoxTone.TabIndex = 13;
			this.checkBoxTone.Text = "Tone";
			// 
			// checkBoxVibrate
			// 
			this.checkBoxVibrate.Checked = true;
			this.checkBoxVibrate.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxVibrate.Location = new System.Drawing.Point(25, 212);
			this.checkBoxVibrate.Name = "checkBoxVibrate";
			this.checkBoxVibrate.Size = new System.Drawing.Size(61, 24);
			this.checkBoxVibrate.TabIndex = 14;
			this.checkBoxVibrate.Text = "Vibrate";
			// 
			// numericUpDownLED
			// 
			this.numericUpDownLED.Location = new System.Drawing.Point(166, 216);
			this.numericUpDownLED.Maximum = new decimal(new int[] {
			10,
			0,
			0,
			0});
			this.numericUpDownLED.Name = "numericUpDownLED";
			this.numericUpDownLED.Size = new System.Drawing.Size(60, 20);
			this.numericUpDownLED.TabIndex = 15;
			this.numericUpDownLED.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			// 
			// checkBoxSMS
			// 
			this.checkBoxSMS.Checked = true;
			this.checkBoxSMS.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxSMS.Location = new System.Drawing.Point(177, 16);
			this.checkBoxSMS.Name = "checkBoxSMS";
			this.checkBoxSMS.Size = new System.Drawing.Size(29, 24);
			this.checkBoxSMS.TabIndex = 23;
			// 
			// checkBoxPhone
			// 
			this.checkBoxPhone.Checked = true;
			this.checkBoxPhone.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxPhone.Location = new System.Drawing.Point(177, 50);
			this.checkBoxPhone.Name = "checkBoxPhone";
			this.checkBoxPhone.Size = new System.Drawing.Size(29, 24);
			this.checkBoxPhone.TabIndex = 24;
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(238, 375);
			this.Controls.Add(this.checkBoxPhone);
			this.Controls.Add(this.checkBoxSMS);
			this.Controls.Add(this.numericUpDownLED);
			this.Controls.Add(this.checkBoxVibrate);
			this.Controls.Add(this.checkBoxTone);
			this.Controls.Add(this.textBoxTone);
			this.Controls.Add(this.buttonTone);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.numericUpDownMinutes);
			this.Controls.Add(this.labeltimer);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.labelCalls);
			this.Controls.Add(this.labelsms);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Menu = this.mainmenu;
			this.Name = "MainForm";
			this.Text = "MissedCallReminder";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
			this.Load += new System.EventHandler(this.MainFormLoad);
			this.ResumeLayout(false);
		}
	}
}
