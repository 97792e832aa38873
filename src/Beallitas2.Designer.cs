namespace galrarel
{
    partial class Beallitas2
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
            this.panel1 = new System.Windows.Forms.Panel();
            this.btMegse = new System.Windows.Forms.Button();
            this.btOk = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbBejovo = new System.Windows.Forms.CheckBox();
            this.cbKimeno = new System.Windows.Forms.CheckBox();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btMegse);
            this.panel1.Controls.Add(this.btOk);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Font = new System.Drawing.Font("Consolas", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(456, 242);
            this.panel1.TabIndex = 0;
            // 
            // btMegse
            // 
            this.btMegse.Location = new System.Drawing.Point(297, 182);
            this.btMegse.Name = "btMegse";
            this.btMegse.Size = new System.Drawing.Size(97, 34);
            this.btMegse.TabIndex = 2;
            this.btMegse.Text = "Mégsem";
            this.btMegse.UseVisualStyleBackColor = true;
            this.btMegse.Click += new System.EventHandler(this.btMegse_Click);
            // 
            // btOk
            // 
            this.btOk.Location = new System.Drawing.Point(67, 182);
            this.btOk.Name = "btOk";
            this.btOk.Size = new System.Drawing.Size(92, 32);
            this.btOk.TabIndex = 1;
            this.btOk.Text = "OK";
            this.btOk.UseVisualStyleBackColor = true;
            this.btOk.Click += new System.EventHandler(this.btOk_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbBejovo);
            this.groupBox1.Controls.Add(this.cbKimeno);
            this.groupBox1.Location = new System.Drawing.Point(39, 43);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(374, 121);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Automatikus indítás";
            // 
            // cbBejovo
            // 
            this.cbBejovo.AutoSize = true;
            this.cbBejovo.Location = new System.Drawing.Point(26, 78);
            this.cbBejovo.Name = "cbBejovo";
            this.cbBejovo.Size = new System.Drawing.Size(327, 19);
            this.cbBejovo.TabIndex = 1;
            this.cbBejovo.Text = "Bejövő számlák lekérdezése a NAV-tól XML-be";
            this.cbBejovo.UseVisualStyleBackColor = true;
            // 
            // cbKimeno
            // 
            this.cbKimeno.AutoSize = true;
            this.cbKimeno.Location = new System.Drawing.Point(26, 35);
            this.cbKimeno.Name = "cbKimeno";
            this.cbKimeno.Size = new System.Drawing.Size(327, 19);
            this.cbKimeno.TabIndex = 0;
            this.cbKimeno.Text = "Kimenő számlák lekérdezése a NAV-tól XML-be";
            this.cbKimeno.UseVisualStyleBackColor = true;
            // 
            // Beallitas2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(456, 242);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "Beallitas2";
            this.Text = "GALRAREL paraméterek";
            this.Load += new System.EventHandler(this.Beallitas2_Load);
            this.panel1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox cbBejovo;
        private System.Windows.Forms.CheckBox cbKimeno;
        private System.Windows.Forms.Button btMegse;
        private System.Windows.Forms.Button btOk;
    }
}
