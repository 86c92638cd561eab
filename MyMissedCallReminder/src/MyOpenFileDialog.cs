using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

namespace MyMissedCallReminder
{
	public class MyOpenFileDialog : System.Windows.Forms.Form
	{
	    private MainForm parent;

        private System.Windows.Forms.ListBox listBoxFiles;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.ComboBox comboBoxFolders;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboBoxType;
        private System.Windows.Forms.Panel panel1;
        
        
	    public MyOpenFileDialog(MainForm parent)
		{
			InitializeComponent();
	        this.parent = parent;
	        
	        List<String> directories = getDirectories();

            foreach(String dir in directories)
            {
    	        comboBoxFolders.Items.Add(dir);
            }
            
            comboBoxType.Items.Add(new ComboBoxItem("wav files (*.wav)", ".wav"));
            comboBoxType.Items.Add(new ComboBoxItem("mp3 files (*.mp3)", ".mp3"));
            comboBoxType.Items.Add(new ComboBoxItem("wma files (*.wma)", ".wma"));
        }
	    
        private List<String> getDirectories()
        {
            DirectoryInfo di = new DirectoryInfo("\\");
            List<String> dirs = new List<String>();
            
            foreach(DirectoryInfo d in di.GetDirectories())
            {
                dirs.Add(d.FullName);
            }

            return dirs;
        }

        
        void ButtonCancelClick(object sender, EventArgs e)
		{
		    parent.Cancel = true;
		    this.Close();
		}
        
        void ComboBoxTypeSelectedIndexChanged(object sender, EventArgs e)
        {
            if(comboBoxFolders.SelectedItem != null)
            {
                RefreshListbox();
            }
        }
        void ListBoxFilesClick(object sender, EventArgs e)
        {
            String filename = Path.Combine((String)comboBoxFolders.SelectedItem, (String)listBoxFiles.SelectedItem);
            parent.SetToneTextBox(filename);
		    this.Close();
        }

        void MyOpenFileDialogFormClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
		    parent.Show();
		}
        void ComboBoxFoldersSelectedIndexChanged(object sender, EventArgs e)
        {
            if(comboBoxType.SelectedItem != null)
            {
                RefreshListbox();
            }
        }

        void RefreshListbox()
        {
            String extension = ((ComboBoxItem) comboBoxType.SelectedItem).Getvalue();
            
            listBoxFiles.Items.Clear();

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                DirectoryInfo  di = new DirectoryInfo((String)comboBoxFolders.SelectedItem);
                
                foreach(FileInfo fi in di.GetFiles())
                {
                    if(fi.Extension.Equals(extension, StringComparison.OrdinalIgnoreCase))
                    {
                        listBoxFiles.Items.Add(fi.Name);
                    }
                }

                foreach(DirectoryInfo dir in di.GetDirectories())
                {

                    FileInfo[] files = dir.GetFiles();

                    foreach(FileInfo fi in files)
                    {
                        if(fi.Extension.Equals(extension, StringComparison.OrdinalIgnoreCase))
                        {
                            listBoxFiles.Items.Add(Path.Combine(dir.Name, fi.Name));
                        }                                
                    }
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
               
		
        private System.ComponentModel.IContainer components = null;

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
		#region Windows Forms Designer generated code
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.comboBoxType = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.comboBoxFolders = new System.Windows.Forms.ComboBox();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.listBoxFiles = new System.Windows.Forms.ListBox();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.comboBoxType);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.comboBoxFolders);
			this.panel1.Controls.Add(this.buttonCancel);
			this.panel1.Location = new System.Drawing.Point(1, 2);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(236, 74);
			this.panel1.TabIndex = 2;
			// 
			// comboBoxType
			// 
			this.comboBoxType.Location = new System.Drawing.Point(56, 45);
			this.comboBoxType.Name = "comboBoxType";
			this.comboBoxType.Size = new System.Drawing.Size(177, 21);
			this.comboBoxType.TabIndex = 4;
			this.comboBoxType.SelectedIndexChanged += new System.EventHandler(this.ComboBoxTypeSelectedIndexChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(11, 45);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(39, 21);
			this.label2.TabIndex = 5;
			this.label2.Text = "Type:";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(11, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(39, 21);
			this.label1.TabIndex = 6;
			this.label1.Text = "Folder:";
			// 
			// comboBoxFolders
			// 
			this.comboBoxFolders.Location = new System.Drawing.Point(57, 12);
			this.comboBoxFolders.Name = "comboBoxFolders";
			this.comboBoxFolders.Size = new System.Drawing.Size(121, 21);
			this.comboBoxFolders.TabIndex = 1;
			this.comboBoxFolders.SelectedIndexChanged += new System.EventHandler(this.ComboBoxFoldersSelectedIndexChanged);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(184, 10);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(49, 23);
			this.buttonCancel.TabIndex = 0;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.ButtonCancelClick);
			// 
			// listBoxFiles
			// 
			this.listBoxFiles.Location = new System.Drawing.Point(1, 79);
			this.listBoxFiles.Name = "listBoxFiles";
			this.listBoxFiles.Size = new System.Drawing.Size(236, 212);
			this.listBoxFiles.TabIndex = 1;
			this.listBoxFiles.SelectedValueChanged += new System.EventHandler(this.ListBoxFilesClick);
			// 
			// MyOpenFileDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(238, 295);
			this.Controls.Add(this.listBoxFiles);
			this.Controls.Add(this.panel1);
			this.Name = "MyOpenFileDialog";
			this.Text = "MyOpenFileDialog";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MyOpenFileDialogFormClosing);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
    
    #region ComboBoxItem
    public class ComboBoxItem
    {
        private string display;
        private object data;

        public ComboBoxItem(string display, object data)
        {
            this.display = display;
            this.data = data;    
        }
        
        public String Getvalue()
        {
            return data.ToString();
        }
        
        public override string ToString()
        {
            return display;
        }
    }
    #endregion
}
