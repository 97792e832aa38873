namespace galrarel
{
    partial class HibaNez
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
            this.labelFejlec = new System.Windows.Forms.Label();
            this.textTartalom = new System.Windows.Forms.TextBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btBezar);
            this.panel1.Controls.Add(this.labelFejlec);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Font = new System.Drawing.Font("Consolas", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(784, 40);
            this.panel1.TabIndex = 0;
            // 
            // btBezar
            // 
            this.btBezar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btBezar.Font = new System.Drawing.Font("Consolas", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.btBezar.Location = new System.Drawing.Point(682, 6);
            this.btBezar.Name = "btBezar";
            this.btBezar.Size = new System.Drawing.Size(90, 28);
            this.btBezar.TabIndex = 1;
            this.btBezar.Text = "Bezár";
            this.btBezar.UseVisualStyleBackColor = true;
            this.btBezar.Click += new System.EventHandler(this.btBezar_Click);
            // 
            // labelFejlec
            // 
            this.labelFejlec.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.labelFejlec.Location = new System.Drawing.Point(12, 12);
            this.labelFejlec.Name = "labelFejlec";
            this.labelFejlec.Size = new System.Drawing.Size(660, 20);
            this.labelFejlec.TabIndex = 0;
            this.labelFejlec.Text = "Számlaszám:";
            // 
            // textTartalom
            // 
            this.textTartalom.BackColor = System.Drawing.SystemColors.Window;
            this.textTartalom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textTartalom.Font = new System.Drawing.Font("Consolas", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.textTartalom.Location = new System.Drawing.Point(0, 40);
            this.textTartalom.Multiline = true;
            this.textTartalom.Name = "textTartalom";
            this.textTartalom.ReadOnly = true;
            this.textTartalom.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textTartalom.Size = new System.Drawing.Size(784, 521);
            this.textTartalom.TabIndex = 2;
            this.textTartalom.WordWrap = false;
            // 
            // HibaNez
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Controls.Add(this.textTartalom);
            this.Controls.Add(this.panel1);
            this.Name = "HibaNez";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "HibaNez";
            this.Load += new System.EventHandler(this.HibaNez_Load);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btBezar;
        private System.Windows.Forms.Label labelFejlec;
        private System.Windows.Forms.TextBox textTartalom;
    }
}
