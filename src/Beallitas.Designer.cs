namespace galrarel
{
    partial class Beallitas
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

        private void InitializeComponent()
        {
            this.button1 = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.button2 = new System.Windows.Forms.Button();
            this.cbHibasJelent = new System.Windows.Forms.CheckBox();
            this.textJtendoPerc = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.cbAutleker = new System.Windows.Forms.CheckBox();
            this.cbTeszt = new System.Windows.Forms.CheckBox();
            this.textProxyport = new System.Windows.Forms.TextBox();
            this.textProxy = new System.Windows.Forms.TextBox();
            this.btFolder = new System.Windows.Forms.Button();
            this.btMegsem = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.textOffline = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.textInvoiceMax = new System.Windows.Forms.TextBox();
            this.textConFreq = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textInvoicePath = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textRIDP = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(106, 458);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(84, 34);
            this.button1.TabIndex = 5;
            this.button1.Text = "OK";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.button2);
            this.panel1.Controls.Add(this.cbHibasJelent);
            this.panel1.Controls.Add(this.textJtendoPerc);
            this.panel1.Controls.Add(this.label8);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.cbAutleker);
            this.panel1.Controls.Add(this.cbTeszt);
            this.panel1.Controls.Add(this.textProxyport);
            this.panel1.Controls.Add(this.textProxy);
            this.panel1.Controls.Add(this.btFolder);
            this.panel1.Controls.Add(this.btMegsem);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.textOffline);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.textInvoiceMax);
            this.panel1.Controls.Add(this.textConFreq);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.textInvoicePath);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.textRIDP);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.button1);
            this.panel1.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Font = new System.Drawing.Font("Consolas", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(595, 529);
            this.panel1.TabIndex = 1;
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(468, 382);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 21;
            this.button2.Text = "button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Visible = false;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // cbHibasJelent
            // 
            this.cbHibasJelent.AutoSize = true;
            this.cbHibasJelent.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbHibasJelent.Location = new System.Drawing.Point(24, 417);
            this.cbHibasJelent.Name = "cbHibasJelent";
            this.cbHibasJelent.Size = new System.Drawing.Size(285, 19);
            this.cbHibasJelent.TabIndex = 8;
            this.cbHibasJelent.Text = "Hibás XML-ek felküldése a NAV-nak    ";
            this.cbHibasJelent.UseVisualStyleBackColor = true;
            // 
            // textJtendoPerc
            // 
            this.textJtendoPerc.Location = new System.Drawing.Point(23, 339);
            this.textJtendoPerc.Name = "textJtendoPerc";
            this.textJtendoPerc.Size = new System.Drawing.Size(99, 23);
            this.textJtendoPerc.TabIndex = 6;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(23, 312);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(539, 15);
            this.label8.TabIndex = 20;
            this.label8.Text = "Hány perc elteltével jelezze e-mail-ben a JTENDO mappában várakozó XML-eket?";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(23, 97);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(133, 15);
            this.label6.TabIndex = 18;
            this.label6.Text = "GALRAREL TESZT verzió";
            // 
            // cbAutleker
            // 
            this.cbAutleker.AutoSize = true;
            this.cbAutleker.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbAutleker.Location = new System.Drawing.Point(22, 382);
            this.cbAutleker.Name = "cbAutleker";
            this.cbAutleker.Size = new System.Drawing.Size(411, 19);
            this.cbAutleker.TabIndex = 7;
            this.cbAutleker.Text = "Automatikus kimenő számlák lekérdezése a NAV-tól CSV-be";
            this.cbAutleker.UseVisualStyleBackColor = true;
            // 
            // cbTeszt
            // 
            this.cbTeszt.AutoSize = true;
            this.cbTeszt.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbTeszt.Location = new System.Drawing.Point(219, 97);
            this.cbTeszt.Name = "cbTeszt";
            this.cbTeszt.Size = new System.Drawing.Size(15, 14);
            this.cbTeszt.TabIndex = 9;
            this.cbTeszt.UseVisualStyleBackColor = true;
            // 
            // textProxyport
            // 
            this.textProxyport.Location = new System.Drawing.Point(487, 231);
            this.textProxyport.Name = "textProxyport";
            this.textProxyport.Size = new System.Drawing.Size(25, 23);
            this.textProxyport.TabIndex = 14;
            this.textProxyport.Visible = false;
            // 
            // textProxy
            // 
            this.textProxy.Location = new System.Drawing.Point(487, 200);
            this.textProxy.Name = "textProxy";
            this.textProxy.Size = new System.Drawing.Size(25, 23);
            this.textProxy.TabIndex = 13;
            this.textProxy.Visible = false;
            // 
            // btFolder
            // 
            this.btFolder.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btFolder.Location = new System.Drawing.Point(518, 134);
            this.btFolder.Name = "btFolder";
            this.btFolder.Size = new System.Drawing.Size(40, 23);
            this.btFolder.TabIndex = 12;
            this.btFolder.Text = "...";
            this.btFolder.UseVisualStyleBackColor = true;
            this.btFolder.Click += new System.EventHandler(this.btFolder_Click);
            // 
            // btMegsem
            // 
            this.btMegsem.Location = new System.Drawing.Point(406, 458);
            this.btMegsem.Name = "btMegsem";
            this.btMegsem.Size = new System.Drawing.Size(84, 34);
            this.btMegsem.TabIndex = 11;
            this.btMegsem.Text = "Mégsem";
            this.btMegsem.UseVisualStyleBackColor = true;
            this.btMegsem.Click += new System.EventHandler(this.btMegsem_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.textBox1);
            this.groupBox1.Location = new System.Drawing.Point(22, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(415, 75);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            // 
            // textBox1
            // 
            this.textBox1.BackColor = System.Drawing.SystemColors.Info;
            this.textBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox1.Font = new System.Drawing.Font("Consolas", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.textBox1.Location = new System.Drawing.Point(3, 19);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(409, 53);
            this.textBox1.TabIndex = 0;
            this.textBox1.Text = "A paramétereket csak indokolt esetben,\r\na fejlesztőkkel egyeztetve állítsa át!";
            // 
            // textOffline
            // 
            this.textOffline.Location = new System.Drawing.Point(219, 170);
            this.textOffline.Name = "textOffline";
            this.textOffline.Size = new System.Drawing.Size(155, 23);
            this.textOffline.TabIndex = 2;
            this.textOffline.Validating += new System.ComponentModel.CancelEventHandler(this.textOffline_Validating);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(23, 173);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(133, 15);
            this.label5.TabIndex = 9;
            this.label5.Text = "NAV 2016 XML mappa";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(23, 270);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(136, 35);
            this.label4.TabIndex = 8;
            this.label4.Text = "Tranzakciókénti számla limit";
            // 
            // textInvoiceMax
            // 
            this.textInvoiceMax.AcceptsReturn = true;
            this.textInvoiceMax.Location = new System.Drawing.Point(219, 276);
            this.textInvoiceMax.Name = "textInvoiceMax";
            this.textInvoiceMax.Size = new System.Drawing.Size(100, 23);
            this.textInvoiceMax.TabIndex = 5;
            this.textInvoiceMax.Validating += new System.ComponentModel.CancelEventHandler(this.textInvoiceMax_Validating);
            // 
            // textConFreq
            // 
            this.textConFreq.AcceptsReturn = true;
            this.textConFreq.Location = new System.Drawing.Point(219, 241);
            this.textConFreq.Name = "textConFreq";
            this.textConFreq.Size = new System.Drawing.Size(79, 23);
            this.textConFreq.TabIndex = 4;
            this.textConFreq.Validating += new System.ComponentModel.CancelEventHandler(this.textConFreq_Validating);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(23, 231);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(195, 39);
            this.label3.TabIndex = 5;
            this.label3.Text = "Kapcsolatfelvétel gyakorisága (10-60 mp)";
            // 
            // textInvoicePath
            // 
            this.textInvoicePath.AcceptsReturn = true;
            this.textInvoicePath.Location = new System.Drawing.Point(219, 134);
            this.textInvoicePath.Name = "textInvoicePath";
            this.textInvoicePath.Size = new System.Drawing.Size(293, 23);
            this.textInvoicePath.TabIndex = 1;
            this.textInvoicePath.Validating += new System.ComponentModel.CancelEventHandler(this.textInvoicePath_Validating);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(23, 137);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(154, 15);
            this.label2.TabIndex = 3;
            this.label2.Text = "Input számlák mappája";
            // 
            // textRIDP
            // 
            this.textRIDP.AcceptsReturn = true;
            this.textRIDP.Location = new System.Drawing.Point(219, 205);
            this.textRIDP.Name = "textRIDP";
            this.textRIDP.Size = new System.Drawing.Size(66, 23);
            this.textRIDP.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Consolas", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label1.Location = new System.Drawing.Point(23, 208);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(126, 15);
            this.label1.TabIndex = 1;
            this.label1.Text = "Request ID prefix";
            // 
            // Beallitas
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(595, 529);
            this.Controls.Add(this.panel1);
            this.Name = "Beallitas";
            this.Text = "GALRAREL paraméterek";
            this.Load += new System.EventHandler(this.Beallitas_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Beallitas_KeyDown);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox textConFreq;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textInvoicePath;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textRIDP;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textInvoiceMax;
        private System.Windows.Forms.TextBox textOffline;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button btMegsem;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Button btFolder;
        private System.Windows.Forms.TextBox textProxyport;
        private System.Windows.Forms.TextBox textProxy;
        private System.Windows.Forms.CheckBox cbAutleker;
        private System.Windows.Forms.CheckBox cbTeszt;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox cbHibasJelent;
        private System.Windows.Forms.TextBox textJtendoPerc;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button button2;
    }
}
