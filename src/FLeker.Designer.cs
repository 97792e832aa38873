namespace galrarel
{
    partial class FLeker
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
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rtbNaplo = new System.Windows.Forms.RichTextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.rbMindketto = new System.Windows.Forms.RadioButton();
            this.rbLekerdezesek = new System.Windows.Forms.RadioButton();
            this.rbFeladasok = new System.Windows.Forms.RadioButton();
            this.rbIdoszak = new System.Windows.Forms.RadioButton();
            this.rbSzamla = new System.Windows.Forms.RadioButton();
            this.tbOutput = new System.Windows.Forms.TextBox();
            this.textSzamla = new System.Windows.Forms.TextBox();
            this.dtp2 = new System.Windows.Forms.DateTimePicker();
            this.dtp1 = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.cbAdoszam = new System.Windows.Forms.ComboBox();
            this.button2 = new System.Windows.Forms.Button();
            this.bLeker = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.printDialog1 = new System.Windows.Forms.PrintDialog();
            this.panel1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.groupBox2);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Font = new System.Drawing.Font("Consolas", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(832, 543);
            this.panel1.TabIndex = 0;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rtbNaplo);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.groupBox2.Font = new System.Drawing.Font("Consolas", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.groupBox2.Location = new System.Drawing.Point(0, 206);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(20);
            this.groupBox2.Size = new System.Drawing.Size(832, 337);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Lista";
            // 
            // rtbNaplo
            // 
            this.rtbNaplo.BackColor = System.Drawing.Color.NavajoWhite;
            this.rtbNaplo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtbNaplo.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.rtbNaplo.ForeColor = System.Drawing.SystemColors.WindowText;
            this.rtbNaplo.Location = new System.Drawing.Point(20, 36);
            this.rtbNaplo.Name = "rtbNaplo";
            this.rtbNaplo.ReadOnly = true;
            this.rtbNaplo.Size = new System.Drawing.Size(792, 281);
            this.rtbNaplo.TabIndex = 0;
            this.rtbNaplo.Text = "";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.panel2);
            this.groupBox1.Controls.Add(this.rbIdoszak);
            this.groupBox1.Controls.Add(this.rbSzamla);
            this.groupBox1.Controls.Add(this.tbOutput);
            this.groupBox1.Controls.Add(this.textSzamla);
            this.groupBox1.Controls.Add(this.dtp2);
            this.groupBox1.Controls.Add(this.dtp1);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.cbAdoszam);
            this.groupBox1.Controls.Add(this.button2);
            this.groupBox1.Controls.Add(this.bLeker);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox1.Font = new System.Drawing.Font("Consolas", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(832, 193);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Szűrés";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.rbMindketto);
            this.panel2.Controls.Add(this.rbLekerdezesek);
            this.panel2.Controls.Add(this.rbFeladasok);
            this.panel2.Location = new System.Drawing.Point(343, 74);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(163, 88);
            this.panel2.TabIndex = 15;
            // 
            // rbMindketto
            // 
            this.rbMindketto.AutoSize = true;
            this.rbMindketto.Checked = true;
            this.rbMindketto.Location = new System.Drawing.Point(23, 58);
            this.rbMindketto.Name = "rbMindketto";
            this.rbMindketto.Size = new System.Drawing.Size(88, 19);
            this.rbMindketto.TabIndex = 2;
            this.rbMindketto.TabStop = true;
            this.rbMindketto.Text = "Mindkettő";
            this.rbMindketto.UseVisualStyleBackColor = true;
            // 
            // rbLekerdezesek
            // 
            this.rbLekerdezesek.AutoSize = true;
            this.rbLekerdezesek.Location = new System.Drawing.Point(23, 33);
            this.rbLekerdezesek.Name = "rbLekerdezesek";
            this.rbLekerdezesek.Size = new System.Drawing.Size(109, 19);
            this.rbLekerdezesek.TabIndex = 1;
            this.rbLekerdezesek.TabStop = true;
            this.rbLekerdezesek.Text = "Lekérdezések";
            this.rbLekerdezesek.UseVisualStyleBackColor = true;
            // 
            // rbFeladasok
            // 
            this.rbFeladasok.AutoSize = true;
            this.rbFeladasok.Location = new System.Drawing.Point(23, 10);
            this.rbFeladasok.Name = "rbFeladasok";
            this.rbFeladasok.Size = new System.Drawing.Size(88, 19);
            this.rbFeladasok.TabIndex = 0;
            this.rbFeladasok.TabStop = true;
            this.rbFeladasok.Text = "Feladások";
            this.rbFeladasok.UseVisualStyleBackColor = true;
            // 
            // rbIdoszak
            // 
            this.rbIdoszak.AutoSize = true;
            this.rbIdoszak.Location = new System.Drawing.Point(11, 71);
            this.rbIdoszak.Name = "rbIdoszak";
            this.rbIdoszak.Size = new System.Drawing.Size(74, 19);
            this.rbIdoszak.TabIndex = 14;
            this.rbIdoszak.TabStop = true;
            this.rbIdoszak.Text = "Időszak";
            this.rbIdoszak.UseVisualStyleBackColor = true;
            this.rbIdoszak.CheckedChanged += new System.EventHandler(this.rbIdoszak_CheckedChanged);
            // 
            // rbSzamla
            // 
            this.rbSzamla.AutoSize = true;
            this.rbSzamla.Location = new System.Drawing.Point(12, 140);
            this.rbSzamla.Name = "rbSzamla";
            this.rbSzamla.Size = new System.Drawing.Size(95, 19);
            this.rbSzamla.TabIndex = 13;
            this.rbSzamla.TabStop = true;
            this.rbSzamla.Text = "Számlaszám";
            this.rbSzamla.UseVisualStyleBackColor = true;
            this.rbSzamla.CheckedChanged += new System.EventHandler(this.rbSzamla_CheckedChanged);
            // 
            // tbOutput
            // 
            this.tbOutput.Location = new System.Drawing.Point(455, 31);
            this.tbOutput.Name = "tbOutput";
            this.tbOutput.Size = new System.Drawing.Size(261, 23);
            this.tbOutput.TabIndex = 12;
            this.tbOutput.Text = "lista.txt";
            // 
            // textSzamla
            // 
            this.textSzamla.Location = new System.Drawing.Point(115, 139);
            this.textSzamla.Name = "textSzamla";
            this.textSzamla.Size = new System.Drawing.Size(156, 23);
            this.textSzamla.TabIndex = 10;
            // 
            // dtp2
            // 
            this.dtp2.Location = new System.Drawing.Point(115, 98);
            this.dtp2.Name = "dtp2";
            this.dtp2.Size = new System.Drawing.Size(189, 23);
            this.dtp2.TabIndex = 9;
            // 
            // dtp1
            // 
            this.dtp1.Location = new System.Drawing.Point(115, 68);
            this.dtp1.Name = "dtp1";
            this.dtp1.Size = new System.Drawing.Size(191, 23);
            this.dtp1.TabIndex = 8;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(333, 34);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(84, 15);
            this.label2.TabIndex = 5;
            this.label2.Text = "Output file";
            // 
            // cbAdoszam
            // 
            this.cbAdoszam.FormattingEnabled = true;
            this.cbAdoszam.Location = new System.Drawing.Point(115, 31);
            this.cbAdoszam.Name = "cbAdoszam";
            this.cbAdoszam.Size = new System.Drawing.Size(167, 23);
            this.cbAdoszam.TabIndex = 4;
            this.cbAdoszam.TextChanged += new System.EventHandler(this.cbAdoszam_TextChanged);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(586, 132);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(96, 30);
            this.button2.TabIndex = 3;
            this.button2.Text = "Nyomtat";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // bLeker
            // 
            this.bLeker.Location = new System.Drawing.Point(586, 78);
            this.bLeker.Name = "bLeker";
            this.bLeker.Size = new System.Drawing.Size(96, 30);
            this.bLeker.TabIndex = 2;
            this.bLeker.Text = "Lista";
            this.bLeker.UseVisualStyleBackColor = true;
            this.bLeker.Click += new System.EventHandler(this.button1_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 34);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "Adószám";
            // 
            // printDialog1
            // 
            this.printDialog1.UseEXDialog = true;
            // 
            // FLeker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(832, 543);
            this.Controls.Add(this.panel1);
            this.Name = "FLeker";
            this.Text = "Lekérdezés";
            this.Load += new System.EventHandler(this.FLeker_Load);
            this.panel1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox cbAdoszam;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button bLeker;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RichTextBox rtbNaplo;
        private System.Windows.Forms.TextBox tbOutput;
        private System.Windows.Forms.TextBox textSzamla;
        private System.Windows.Forms.RadioButton rbSzamla;
        private System.Windows.Forms.RadioButton rbIdoszak;
        private System.Windows.Forms.DateTimePicker dtp2;
        private System.Windows.Forms.DateTimePicker dtp1;
        private System.Windows.Forms.PrintDialog printDialog1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.RadioButton rbMindketto;
        private System.Windows.Forms.RadioButton rbLekerdezesek;
        private System.Windows.Forms.RadioButton rbFeladasok;
    }
}
