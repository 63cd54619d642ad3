namespace FirstCorrect_GUI
{
    partial class Form
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form));
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.listBox = new System.Windows.Forms.ListBox();
            this.button_connect = new System.Windows.Forms.Button();
            this.button_process = new System.Windows.Forms.Button();
            this.button_generate = new System.Windows.Forms.Button();
            this.button_upload = new System.Windows.Forms.Button();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.textBox_IP = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.textBox_F = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBox_exposure = new System.Windows.Forms.TextBox();
            this.button_snapshot = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.textBox_Z = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label_time = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.button_stop = new System.Windows.Forms.Button();
            this.button_chinese = new System.Windows.Forms.Button();
            this.button_english = new System.Windows.Forms.Button();
            this.button_download_file = new System.Windows.Forms.Button();
            this.button_reset = new System.Windows.Forms.Button();
            this.button_upload_file = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox
            // 
            this.pictureBox.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.pictureBox, "pictureBox");
            this.pictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.TabStop = false;
            // 
            // listBox
            // 
            resources.ApplyResources(this.listBox, "listBox");
            this.listBox.FormattingEnabled = true;
            this.listBox.Name = "listBox";
            // 
            // button_connect
            // 
            resources.ApplyResources(this.button_connect, "button_connect");
            this.button_connect.Name = "button_connect";
            this.button_connect.UseVisualStyleBackColor = true;
            this.button_connect.Click += new System.EventHandler(this.button_Click);
            // 
            // button_process
            // 
            resources.ApplyResources(this.button_process, "button_process");
            this.button_process.Name = "button_process";
            this.button_process.UseVisualStyleBackColor = true;
            this.button_process.Click += new System.EventHandler(this.button_Click);
            // 
            // button_generate
            // 
            resources.ApplyResources(this.button_generate, "button_generate");
            this.button_generate.Name = "button_generate";
            this.button_generate.UseVisualStyleBackColor = true;
            this.button_generate.Click += new System.EventHandler(this.button_Click);
            // 
            // button_upload
            // 
            resources.ApplyResources(this.button_upload, "button_upload");
            this.button_upload.Name = "button_upload";
            this.button_upload.UseVisualStyleBackColor = true;
            this.button_upload.Click += new System.EventHandler(this.button_Click);
            // 
            // timer
            // 
            this.timer.Enabled = true;
            this.timer.Interval = 1000;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // textBox_IP
            // 
            resources.ApplyResources(this.textBox_IP, "textBox_IP");
            this.textBox_IP.Name = "textBox_IP";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Name = "label2";
            // 
            // textBox_F
            // 
            resources.ApplyResources(this.textBox_F, "textBox_F");
            this.textBox_F.Name = "textBox_F";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Name = "label3";
            // 
            // textBox_exposure
            // 
            resources.ApplyResources(this.textBox_exposure, "textBox_exposure");
            this.textBox_exposure.Name = "textBox_exposure";
            // 
            // button_snapshot
            // 
            resources.ApplyResources(this.button_snapshot, "button_snapshot");
            this.button_snapshot.Name = "button_snapshot";
            this.button_snapshot.UseVisualStyleBackColor = true;
            this.button_snapshot.Click += new System.EventHandler(this.button_Click);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Name = "label4";
            // 
            // textBox_Z
            // 
            resources.ApplyResources(this.textBox_Z, "textBox_Z");
            this.textBox_Z.Name = "textBox_Z";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.ForeColor = System.Drawing.Color.Gray;
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.ForeColor = System.Drawing.Color.Gray;
            this.label6.Name = "label6";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.BackColor = System.Drawing.Color.Transparent;
            this.label7.ForeColor = System.Drawing.Color.Gray;
            this.label7.Name = "label7";
            // 
            // label_time
            // 
            resources.ApplyResources(this.label_time, "label_time");
            this.label_time.BackColor = System.Drawing.Color.Transparent;
            this.label_time.Name = "label_time";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.BackColor = System.Drawing.Color.Transparent;
            this.label9.ForeColor = System.Drawing.Color.Red;
            this.label9.Name = "label9";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.BackColor = System.Drawing.Color.Transparent;
            this.label10.ForeColor = System.Drawing.Color.Red;
            this.label10.Name = "label10";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.BackColor = System.Drawing.Color.Transparent;
            this.label11.ForeColor = System.Drawing.Color.Red;
            this.label11.Name = "label11";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.BackColor = System.Drawing.Color.Transparent;
            this.label8.ForeColor = System.Drawing.Color.Red;
            this.label8.Name = "label8";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.BackColor = System.Drawing.Color.Transparent;
            this.label14.ForeColor = System.Drawing.Color.Red;
            this.label14.Name = "label14";
            // 
            // button_stop
            // 
            this.button_stop.BackColor = System.Drawing.Color.MistyRose;
            resources.ApplyResources(this.button_stop, "button_stop");
            this.button_stop.Name = "button_stop";
            this.button_stop.UseVisualStyleBackColor = false;
            this.button_stop.Click += new System.EventHandler(this.button_stop_Click);
            // 
            // button_chinese
            // 
            resources.ApplyResources(this.button_chinese, "button_chinese");
            this.button_chinese.Name = "button_chinese";
            this.button_chinese.UseVisualStyleBackColor = true;
            this.button_chinese.Click += new System.EventHandler(this.button_chinese_Click);
            // 
            // button_english
            // 
            resources.ApplyResources(this.button_english, "button_english");
            this.button_english.Name = "button_english";
            this.button_english.UseVisualStyleBackColor = true;
            this.button_english.Click += new System.EventHandler(this.button_english_Click);
            // 
            // button_download_file
            // 
            resources.ApplyResources(this.button_download_file, "button_download_file");
            this.button_download_file.Name = "button_download_file";
            this.button_download_file.UseVisualStyleBackColor = true;
            this.button_download_file.Click += new System.EventHandler(this.button_Click);
            // 
            // button_reset
            // 
            this.button_reset.BackColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.button_reset, "button_reset");
            this.button_reset.Name = "button_reset";
            this.button_reset.UseVisualStyleBackColor = false;
            this.button_reset.Click += new System.EventHandler(this.button_Click);
            // 
            // button_upload_file
            // 
            this.button_upload_file.BackColor = System.Drawing.Color.Aqua;
            resources.ApplyResources(this.button_upload_file, "button_upload_file");
            this.button_upload_file.Name = "button_upload_file";
            this.button_upload_file.UseVisualStyleBackColor = false;
            this.button_upload_file.Click += new System.EventHandler(this.button_Click);
            // 
            // Form
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.button_upload_file);
            this.Controls.Add(this.button_reset);
            this.Controls.Add(this.button_download_file);
            this.Controls.Add(this.button_english);
            this.Controls.Add(this.button_chinese);
            this.Controls.Add(this.button_stop);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label_time);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.textBox_Z);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.textBox_exposure);
            this.Controls.Add(this.button_snapshot);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBox_F);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox_IP);
            this.Controls.Add(this.button_upload);
            this.Controls.Add(this.button_generate);
            this.Controls.Add(this.button_process);
            this.Controls.Add(this.button_connect);
            this.Controls.Add(this.listBox);
            this.Controls.Add(this.pictureBox);
            this.Name = "Form";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBox;
        private System.Windows.Forms.ListBox listBox;
        private System.Windows.Forms.Button button_connect;
        private System.Windows.Forms.Button button_process;
        private System.Windows.Forms.Button button_generate;
        private System.Windows.Forms.Button button_upload;
        private System.Windows.Forms.Timer timer;
        private System.Windows.Forms.TextBox textBox_IP;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBox_F;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBox_exposure;
        private System.Windows.Forms.Button button_snapshot;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBox_Z;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label_time;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Button button_stop;
        private System.Windows.Forms.Button button_chinese;
        private System.Windows.Forms.Button button_english;
        private System.Windows.Forms.Button button_download_file;
        private System.Windows.Forms.Button button_reset;
        private System.Windows.Forms.Button button_upload_file;
    }
}
