namespace galrarel
{
    partial class MonitorRecover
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
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.cbAdoszam = new System.Windows.Forms.ComboBox();
            this.textRecoverNumber = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.lbDatum = new System.Windows.Forms.Label();
            this.dtpStart = new System.Windows.Forms.DateTimePicker();
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.listBox1 = new galrarel.ScrollingListBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Controls.Add(this.listBox1);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.cbAdoszam);
            this.panel1.Controls.Add(this.textRecoverNumber);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.lbDatum);
            this.panel1.Controls.Add(this.dtpStart);
            this.panel1.Controls.Add(this.button2);
            this.panel1.Controls.Add(this.button1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Font = new System.Drawing.Font("Consolas", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(771, 468);
            this.panel1.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(19, 30);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 19);
            this.label1.TabIndex = 14;
            this.label1.Text = "Adószám";
            // 
            // cbAdoszam
            // 
            this.cbAdoszam.DropDownWidth = 500;
            this.cbAdoszam.FormattingEnabled = true;
            this.cbAdoszam.Items.AddRange(new object[] {
            "MIND"});
            this.cbAdoszam.Location = new System.Drawing.Point(142, 27);
            this.cbAdoszam.Name = "cbAdoszam";
            this.cbAdoszam.Size = new System.Drawing.Size(155, 27);
            this.cbAdoszam.TabIndex = 13;
            this.cbAdoszam.DropDown += new System.EventHandler(this.cbAdoszam_DropDown);
            this.cbAdoszam.DropDownClosed += new System.EventHandler(this.cbAdoszam_DropDownClosed);
            this.cbAdoszam.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.cbAdoszam_Format);
            // 
            // textRecoverNumber
            // 
            this.textRecoverNumber.Location = new System.Drawing.Point(253, 397);
            this.textRecoverNumber.Name = "textRecoverNumber";
            this.textRecoverNumber.ReadOnly = true;
            this.textRecoverNumber.Size = new System.Drawing.Size(67, 26);
            this.textRecoverNumber.TabIndex = 7;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Consolas", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label3.Location = new System.Drawing.Point(24, 403);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(210, 15);
            this.label3.TabIndex = 6;
            this.label3.Text = "Helyreállított számlák száma:";
            // 
            // lbDatum
            // 
            this.lbDatum.AutoSize = true;
            this.lbDatum.Location = new System.Drawing.Point(19, 76);
            this.lbDatum.Name = "lbDatum";
            this.lbDatum.Size = new System.Drawing.Size(108, 19);
            this.lbDatum.TabIndex = 5;
            this.lbDatum.Text = "Kezdő dátum";
            // 
            // dtpStart
            // 
            this.dtpStart.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpStart.Location = new System.Drawing.Point(142, 70);
            this.dtpStart.Name = "dtpStart";
            this.dtpStart.Size = new System.Drawing.Size(135, 26);
            this.dtpStart.TabIndex = 4;
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(511, 407);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(119, 37);
            this.button2.TabIndex = 3;
            this.button2.Text = "Mentés";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(437, 63);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(248, 32);
            this.button1.TabIndex = 1;
            this.button1.Text = "Helyreállítás indítása";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // listBox1
            // 
            this.listBox1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.listBox1.Font = new System.Drawing.Font("Consolas", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Location = new System.Drawing.Point(12, 112);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(747, 270);
            this.listBox1.TabIndex = 15;
            this.listBox1.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBox1_DrawItem);
            // 
            // MonitorRecover
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(771, 468);
            this.Controls.Add(this.panel1);
            this.Name = "MonitorRecover";
            this.Text = "GALRAREL - Napló adatok (MONITOR.XML) helyreállítása";
            this.Load += new System.EventHandler(this.MonitorRecover_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label lbDatum;
        private System.Windows.Forms.DateTimePicker dtpStart;
        private System.Windows.Forms.TextBox textRecoverNumber;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbAdoszam;
        private ScrollingListBox listBox1;
    }
}
