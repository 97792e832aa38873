namespace galrarel
{
    partial class FWait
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
            this.components = new System.ComponentModel.Container();
            this.labelMappa = new System.Windows.Forms.Label();
            this.labelIdo = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // labelMappa
            // 
            this.labelMappa.Font = new System.Drawing.Font("Consolas", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.labelMappa.Location = new System.Drawing.Point(12, 15);
            this.labelMappa.Name = "labelMappa";
            this.labelMappa.Size = new System.Drawing.Size(460, 40);
            this.labelMappa.TabIndex = 0;
            this.labelMappa.Text = "Várakozás a mappára:";
            // 
            // labelIdo
            // 
            this.labelIdo.Font = new System.Drawing.Font("Consolas", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.labelIdo.Location = new System.Drawing.Point(12, 60);
            this.labelIdo.Name = "labelIdo";
            this.labelIdo.Size = new System.Drawing.Size(460, 20);
            this.labelIdo.TabIndex = 1;
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // FWait
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 95);
            this.Controls.Add(this.labelIdo);
            this.Controls.Add(this.labelMappa);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FWait";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "GALRAREL - az INPUT mappa nem elérhető";
            this.Shown += new System.EventHandler(this.FWait_Shown);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Label labelMappa;
        private System.Windows.Forms.Label labelIdo;
        private System.Windows.Forms.Timer timer1;
    }
}
