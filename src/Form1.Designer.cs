namespace MineVik
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            DownloadButton = new System.Windows.Forms.Button();
            ExitButton = new System.Windows.Forms.Button();
            StatusLabel1 = new System.Windows.Forms.Label();
            StatusLabel3 = new System.Windows.Forms.Label();
            StatusLabel2 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            progressBarEx1 = new ProgressBarEx();
            label5 = new System.Windows.Forms.Label();
            SuspendLayout();
            // 
            // DownloadButton
            // 
            DownloadButton.BackColor = System.Drawing.Color.Black;
            DownloadButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            DownloadButton.ForeColor = System.Drawing.Color.FromArgb(255, 233, 165, 68);
            DownloadButton.Location = new System.Drawing.Point(293, 12);
            DownloadButton.Name = "DownloadButton";
            DownloadButton.Size = new System.Drawing.Size(94, 23);
            DownloadButton.TabIndex = 0;
            DownloadButton.Text = "Download";
            DownloadButton.UseVisualStyleBackColor = false;
            DownloadButton.Click += DownloadButton_Click;
            // 
            // ExitButton
            // 
            ExitButton.BackColor = System.Drawing.Color.Black;
            ExitButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            ExitButton.ForeColor = System.Drawing.Color.FromArgb(255, 233, 165, 68);
            ExitButton.Location = new System.Drawing.Point(393, 12);
            ExitButton.Name = "ExitButton";
            ExitButton.Size = new System.Drawing.Size(94, 23);
            ExitButton.TabIndex = 7;
            ExitButton.Text = "Exit";
            ExitButton.UseVisualStyleBackColor = false;
            ExitButton.Click += ExitButton_Click;
            // 
            // StatusLabel1
            // 
            StatusLabel1.BackColor = System.Drawing.Color.Black;
            StatusLabel1.ForeColor = System.Drawing.Color.FromArgb(255, 233, 165, 68);
            StatusLabel1.Location = new System.Drawing.Point(12, 132);
            StatusLabel1.Name = "StatusLabel1";
            StatusLabel1.Size = new System.Drawing.Size(475, 23);
            StatusLabel1.TabIndex = 8;
            StatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            StatusLabel1.MouseDown += Form1_MouseDown;
            // 
            // StatusLabel3
            // 
            StatusLabel3.BackColor = System.Drawing.Color.Black;
            StatusLabel3.ForeColor = System.Drawing.Color.FromArgb(255, 233, 165, 68);
            StatusLabel3.Location = new System.Drawing.Point(250, 107);
            StatusLabel3.Name = "StatusLabel3";
            StatusLabel3.Size = new System.Drawing.Size(237, 23);
            StatusLabel3.TabIndex = 9;
            StatusLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            StatusLabel3.MouseDown += Form1_MouseDown;
            // 
            // StatusLabel2
            // 
            StatusLabel2.BackColor = System.Drawing.Color.Black;
            StatusLabel2.ForeColor = System.Drawing.Color.FromArgb(255, 233, 165, 68);
            StatusLabel2.Location = new System.Drawing.Point(12, 107);
            StatusLabel2.Name = "StatusLabel2";
            StatusLabel2.Size = new System.Drawing.Size(237, 23);
            StatusLabel2.TabIndex = 10;
            StatusLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            StatusLabel2.MouseDown += Form1_MouseDown;
            // 
            // label1
            // 
            label1.ForeColor = System.Drawing.Color.FromArgb(255, 233, 165, 68);
            label1.Location = new System.Drawing.Point(9, 5);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(225, 20);
            label1.TabIndex = 11;
            label1.Text = "This will download the whole client if needed";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            label1.MouseDown += Form1_MouseDown;
            // 
            // label2
            // 
            label2.ForeColor = System.Drawing.Color.FromArgb(255, 233, 165, 68);
            label2.Location = new System.Drawing.Point(9, 22);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(225, 20);
            label2.TabIndex = 12;
            label2.Text = "You can restart it at any time and resume";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            label2.MouseDown += Form1_MouseDown;
            // 
            // label3
            // 
            label3.ForeColor = System.Drawing.Color.FromArgb(255, 233, 165, 68);
            label3.Location = new System.Drawing.Point(9, 39);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(292, 20);
            label3.TabIndex = 13;
            label3.Text = "It may appear to freeze during the check just leave it running";
            label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            label3.MouseDown += Form1_MouseDown;
            // 
            // label4
            // 
            label4.ForeColor = System.Drawing.Color.FromArgb(255, 233, 165, 68);
            label4.Location = new System.Drawing.Point(9, 56);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(292, 20);
            label4.TabIndex = 15;
            label4.Text = "If it stops during download then you can exit and restart";
            label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            label4.MouseDown += Form1_MouseDown;
            // 
            // progressBarEx1
            // 
            progressBarEx1.BackColor = System.Drawing.Color.Transparent;
            progressBarEx1.BackgroundColor = System.Drawing.Color.Black;
            progressBarEx1.BorderColor = System.Drawing.Color.Blue;
            progressBarEx1.ForeColor = System.Drawing.Color.White;
            progressBarEx1.GradiantColor = System.Drawing.Color.Black;
            progressBarEx1.GradiantPosition = ProgressBarEx.GradiantArea.Center;
            progressBarEx1.Image = null;
            progressBarEx1.Location = new System.Drawing.Point(12, 157);
            progressBarEx1.Name = "progressBarEx1";
            progressBarEx1.ProgressColor = System.Drawing.Color.Blue;
            progressBarEx1.RoundedCorners = false;
            progressBarEx1.Size = new System.Drawing.Size(475, 23);
            progressBarEx1.Text = "progressBarEx1";
            progressBarEx1.MouseDown += Form1_MouseDown;
            // 
            // label5
            // 
            label5.ForeColor = System.Drawing.Color.FromArgb(255, 233, 165, 68);
            label5.Location = new System.Drawing.Point(9, 73);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(378, 20);
            label5.TabIndex = 17;
            label5.Text = "Place this in a new folder or your current RFOnline folder before downloading";
            label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            label5.MouseDown += Form1_MouseDown;
            // 
            // Form1
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.Black;
            ClientSize = new System.Drawing.Size(499, 192);
            Controls.Add(label5);
            Controls.Add(label4);
            Controls.Add(label3);
            Controls.Add(label2);
            Controls.Add(label1);
            Controls.Add(StatusLabel2);
            Controls.Add(StatusLabel3);
            Controls.Add(StatusLabel1);
            Controls.Add(ExitButton);
            Controls.Add(progressBarEx1);
            Controls.Add(DownloadButton);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            Name = "Form1";
            Text = "Contoso Client Downloader/Patcher";
            Load += Form1_Load;
            MouseDown += Form1_MouseDown;
            ResumeLayout(false);
        }
        #endregion
        private System.Windows.Forms.Button DownloadButton;
        private ProgressBarEx progressBarEx1;
        private System.Windows.Forms.Button ExitButton;
        private System.Windows.Forms.Label StatusLabel1;
        private System.Windows.Forms.Label StatusLabel3;
        private System.Windows.Forms.Label StatusLabel2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
    }
}
