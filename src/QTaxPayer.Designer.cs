namespace galrarel
{
    partial class QTaxPayer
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
            this.btBezar = new System.Windows.Forms.Button();
            this.btLeker = new System.Windows.Forms.Button();
            this.textAdoszam = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbCeg = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textEredmeny = new System.Windows.Forms.TextBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btBezar);
            this.panel1.Controls.Add(this.btLeker);
            this.panel1.Controls.Add(this.textAdoszam);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.cbCeg);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Font = new System.Drawing.Font("Consolas", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(584, 96);
            this.panel1.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(150, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "Lekérdező cég:";
            // 
            // cbCeg
            // 
            this.cbCeg.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCeg.Location = new System.Drawing.Point(170, 14);
            this.cbCeg.Name = "cbCeg";
            this.cbCeg.Size = new System.Drawing.Size(400, 23);
            this.cbCeg.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(12, 57);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(150, 20);
            this.label2.TabIndex = 2;
            this.label2.Text = "Adószám:";
            // 
            // textAdoszam
            // 
            this.textAdoszam.Location = new System.Drawing.Point(170, 54);
            this.textAdoszam.MaxLength = 13;
            this.textAdoszam.Name = "textAdoszam";
            this.textAdoszam.Size = new System.Drawing.Size(140, 23);
            this.textAdoszam.TabIndex = 3;
            // 
            // btLeker
            // 
            this.btLeker.Location = new System.Drawing.Point(330, 50);
            this.btLeker.Name = "btLeker";
            this.btLeker.Size = new System.Drawing.Size(120, 30);
            this.btLeker.TabIndex = 4;
            this.btLeker.Text = "Lekérdezés";
            this.btLeker.UseVisualStyleBackColor = true;
            this.btLeker.Click += new System.EventHandler(this.btLeker_Click);
            // 
            // btBezar
            // 
            this.btBezar.Location = new System.Drawing.Point(470, 50);
            this.btBezar.Name = "btBezar";
            this.btBezar.Size = new System.Drawing.Size(100, 30);
            this.btBezar.TabIndex = 5;
            this.btBezar.Text = "Bezár";
            this.btBezar.UseVisualStyleBackColor = true;
            this.btBezar.Click += new System.EventHandler(this.btBezar_Click);
            // 
            // textEredmeny
            // 
            this.textEredmeny.BackColor = System.Drawing.SystemColors.Window;
            this.textEredmeny.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textEredmeny.Font = new System.Drawing.Font("Consolas", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.textEredmeny.Location = new System.Drawing.Point(0, 96);
            this.textEredmeny.Multiline = true;
            this.textEredmeny.Name = "textEredmeny";
            this.textEredmeny.ReadOnly = true;
            this.textEredmeny.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textEredmeny.Size = new System.Drawing.Size(584, 225);
            this.textEredmeny.TabIndex = 1;
            // 
            // QTaxPayer
            // 
            this.AcceptButton = this.btLeker;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btBezar;
            this.ClientSize = new System.Drawing.Size(584, 321);
            this.Controls.Add(this.textEredmeny);
            this.Controls.Add(this.panel1);
            this.Name = "QTaxPayer";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "GALRAREL - Adószám ellenőrzés (NAV)";
            this.Load += new System.EventHandler(this.QTaxPayer_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbCeg;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textAdoszam;
        private System.Windows.Forms.Button btLeker;
        private System.Windows.Forms.Button btBezar;
        private System.Windows.Forms.TextBox textEredmeny;
    }
}
