namespace galrarel
{
    partial class Leker1Szamla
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
            this.labelAllapot = new System.Windows.Forms.Label();
            this.textFej = new System.Windows.Forms.TextBox();
            this.dgTetelek = new System.Windows.Forms.DataGridView();
            this.dgcSor = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgcMegnevezes = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgcMennyiseg = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgcEgyseg = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgcEgysegar = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgcNetto = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgcAfakulcs = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgcAfa = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgcBrutto = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panelAlso = new System.Windows.Forms.Panel();
            this.btBezar = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgTetelek)).BeginInit();
            this.panelAlso.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelAllapot
            // 
            this.labelAllapot.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelAllapot.Font = new System.Drawing.Font("Consolas", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.labelAllapot.Location = new System.Drawing.Point(0, 0);
            this.labelAllapot.Name = "labelAllapot";
            this.labelAllapot.Padding = new System.Windows.Forms.Padding(8, 6, 8, 0);
            this.labelAllapot.Size = new System.Drawing.Size(934, 28);
            this.labelAllapot.TabIndex = 0;
            // 
            // textFej
            // 
            this.textFej.BackColor = System.Drawing.SystemColors.Window;
            this.textFej.Dock = System.Windows.Forms.DockStyle.Top;
            this.textFej.Font = new System.Drawing.Font("Consolas", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.textFej.Location = new System.Drawing.Point(0, 28);
            this.textFej.Multiline = true;
            this.textFej.Name = "textFej";
            this.textFej.ReadOnly = true;
            this.textFej.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textFej.Size = new System.Drawing.Size(934, 360);
            this.textFej.TabIndex = 1;
            // 
            // dgTetelek
            // 
            this.dgTetelek.AllowUserToAddRows = false;
            this.dgTetelek.AllowUserToDeleteRows = false;
            this.dgTetelek.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgTetelek.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dgcSor,
            this.dgcMegnevezes,
            this.dgcMennyiseg,
            this.dgcEgyseg,
            this.dgcEgysegar,
            this.dgcNetto,
            this.dgcAfakulcs,
            this.dgcAfa,
            this.dgcBrutto});
            this.dgTetelek.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgTetelek.Location = new System.Drawing.Point(0, 388);
            this.dgTetelek.Name = "dgTetelek";
            this.dgTetelek.ReadOnly = true;
            this.dgTetelek.RowHeadersVisible = false;
            this.dgTetelek.Size = new System.Drawing.Size(934, 205);
            this.dgTetelek.TabIndex = 2;
            // 
            // dgcSor
            // 
            this.dgcSor.HeaderText = "Sor";
            this.dgcSor.Name = "dgcSor";
            this.dgcSor.ReadOnly = true;
            this.dgcSor.Width = 40;
            this.dgcSor.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            // 
            // dgcMegnevezes
            // 
            this.dgcMegnevezes.HeaderText = "Megnevezés";
            this.dgcMegnevezes.Name = "dgcMegnevezes";
            this.dgcMegnevezes.ReadOnly = true;
            this.dgcMegnevezes.Width = 260;
            // 
            // dgcMennyiseg
            // 
            this.dgcMennyiseg.HeaderText = "Mennyiség";
            this.dgcMennyiseg.Name = "dgcMennyiseg";
            this.dgcMennyiseg.ReadOnly = true;
            this.dgcMennyiseg.Width = 80;
            this.dgcMennyiseg.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            // 
            // dgcEgyseg
            // 
            this.dgcEgyseg.HeaderText = "Egység";
            this.dgcEgyseg.Name = "dgcEgyseg";
            this.dgcEgyseg.ReadOnly = true;
            this.dgcEgyseg.Width = 70;
            // 
            // dgcEgysegar
            // 
            this.dgcEgysegar.HeaderText = "Egységár";
            this.dgcEgysegar.Name = "dgcEgysegar";
            this.dgcEgysegar.ReadOnly = true;
            this.dgcEgysegar.Width = 90;
            this.dgcEgysegar.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            // 
            // dgcNetto
            // 
            this.dgcNetto.HeaderText = "Nettó";
            this.dgcNetto.Name = "dgcNetto";
            this.dgcNetto.ReadOnly = true;
            this.dgcNetto.Width = 100;
            this.dgcNetto.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            // 
            // dgcAfakulcs
            // 
            this.dgcAfakulcs.HeaderText = "ÁFA kulcs";
            this.dgcAfakulcs.Name = "dgcAfakulcs";
            this.dgcAfakulcs.ReadOnly = true;
            this.dgcAfakulcs.Width = 80;
            this.dgcAfakulcs.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            // 
            // dgcAfa
            // 
            this.dgcAfa.HeaderText = "ÁFA";
            this.dgcAfa.Name = "dgcAfa";
            this.dgcAfa.ReadOnly = true;
            this.dgcAfa.Width = 90;
            this.dgcAfa.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            // 
            // dgcBrutto
            // 
            this.dgcBrutto.HeaderText = "Bruttó";
            this.dgcBrutto.Name = "dgcBrutto";
            this.dgcBrutto.ReadOnly = true;
            this.dgcBrutto.Width = 100;
            this.dgcBrutto.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            // 
            // panelAlso
            // 
            this.panelAlso.Controls.Add(this.btBezar);
            this.panelAlso.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelAlso.Location = new System.Drawing.Point(0, 593);
            this.panelAlso.Name = "panelAlso";
            this.panelAlso.Size = new System.Drawing.Size(934, 48);
            this.panelAlso.TabIndex = 3;
            // 
            // btBezar
            // 
            this.btBezar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btBezar.Font = new System.Drawing.Font("Consolas", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.btBezar.Location = new System.Drawing.Point(822, 8);
            this.btBezar.Name = "btBezar";
            this.btBezar.Size = new System.Drawing.Size(100, 32);
            this.btBezar.TabIndex = 0;
            this.btBezar.Text = "Bezár";
            this.btBezar.UseVisualStyleBackColor = true;
            this.btBezar.Click += new System.EventHandler(this.btBezar_Click);
            // 
            // Leker1Szamla
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btBezar;
            this.ClientSize = new System.Drawing.Size(934, 641);
            this.Controls.Add(this.dgTetelek);
            this.Controls.Add(this.textFej);
            this.Controls.Add(this.labelAllapot);
            this.Controls.Add(this.panelAlso);
            this.Name = "Leker1Szamla";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Számla lekérdezése a NAV-tól";
            this.Load += new System.EventHandler(this.Leker1Szamla_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgTetelek)).EndInit();
            this.panelAlso.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label labelAllapot;
        private System.Windows.Forms.TextBox textFej;
        private System.Windows.Forms.DataGridView dgTetelek;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgcSor;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgcMegnevezes;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgcMennyiseg;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgcEgyseg;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgcEgysegar;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgcNetto;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgcAfakulcs;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgcAfa;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgcBrutto;
        private System.Windows.Forms.Panel panelAlso;
        private System.Windows.Forms.Button btBezar;
    }
}
