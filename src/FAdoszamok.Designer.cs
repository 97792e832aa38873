namespace galrarel
{
    partial class FAdoszamok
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panel1 = new System.Windows.Forms.Panel();
            this.button1 = new System.Windows.Forms.Button();
            this.btModosit = new System.Windows.Forms.Button();
            this.btUj = new System.Windows.Forms.Button();
            this.dgAdoszamok = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btTorles = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgAdoszamok)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btTorles);
            this.panel1.Controls.Add(this.button1);
            this.panel1.Controls.Add(this.btModosit);
            this.panel1.Controls.Add(this.btUj);
            this.panel1.Controls.Add(this.dgAdoszamok);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(755, 337);
            this.panel1.TabIndex = 0;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(332, 278);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(88, 35);
            this.button1.TabIndex = 3;
            this.button1.Text = "Bezár";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // btModosit
            // 
            this.btModosit.Location = new System.Drawing.Point(116, 278);
            this.btModosit.Name = "btModosit";
            this.btModosit.Size = new System.Drawing.Size(88, 35);
            this.btModosit.TabIndex = 2;
            this.btModosit.Text = "Módosítás";
            this.btModosit.UseVisualStyleBackColor = true;
            this.btModosit.Click += new System.EventHandler(this.btModosit_Click);
            // 
            // btUj
            // 
            this.btUj.Location = new System.Drawing.Point(12, 278);
            this.btUj.Name = "btUj";
            this.btUj.Size = new System.Drawing.Size(88, 35);
            this.btUj.TabIndex = 1;
            this.btUj.Text = "Új adózó";
            this.btUj.UseVisualStyleBackColor = true;
            this.btUj.Click += new System.EventHandler(this.btUj_Click);
            // 
            // dgAdoszamok
            // 
            this.dgAdoszamok.AllowUserToAddRows = false;
            this.dgAdoszamok.AllowUserToDeleteRows = false;
            this.dgAdoszamok.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgAdoszamok.BackgroundColor = System.Drawing.Color.Cornsilk;
            this.dgAdoszamok.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgAdoszamok.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2,
            this.Column3,
            this.Column4});
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.Beige;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgAdoszamok.DefaultCellStyle = dataGridViewCellStyle1;
            this.dgAdoszamok.Dock = System.Windows.Forms.DockStyle.Top;
            this.dgAdoszamok.Location = new System.Drawing.Point(0, 0);
            this.dgAdoszamok.Name = "dgAdoszamok";
            this.dgAdoszamok.ReadOnly = true;
            this.dgAdoszamok.RowHeadersVisible = false;
            this.dgAdoszamok.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgAdoszamok.Size = new System.Drawing.Size(755, 243);
            this.dgAdoszamok.TabIndex = 0;
            this.dgAdoszamok.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgAdoszamok_CellDoubleClick);
            this.dgAdoszamok.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgAdoszamok_KeyDown);
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Column1.FillWeight = 76.73073F;
            this.Column1.HeaderText = "Adószám";
            this.Column1.MinimumWidth = 50;
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column1.Width = 130;
            // 
            // Column2
            // 
            this.Column2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Column2.FillWeight = 101.5228F;
            this.Column2.HeaderText = "Csoportos adószám";
            this.Column2.MinimumWidth = 50;
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            this.Column2.Width = 130;
            // 
            // Column3
            // 
            this.Column3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Column3.FillWeight = 82.95363F;
            this.Column3.HeaderText = "Adózó neve";
            this.Column3.MinimumWidth = 100;
            this.Column3.Name = "Column3";
            this.Column3.ReadOnly = true;
            this.Column3.Width = 320;
            // 
            // Column4
            // 
            this.Column4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.Column4.FillWeight = 138.7928F;
            this.Column4.HeaderText = "Adómappa";
            this.Column4.MinimumWidth = 50;
            this.Column4.Name = "Column4";
            this.Column4.ReadOnly = true;
            this.Column4.Width = 83;
            // 
            // btTorles
            // 
            this.btTorles.Location = new System.Drawing.Point(221, 278);
            this.btTorles.Name = "btTorles";
            this.btTorles.Size = new System.Drawing.Size(92, 35);
            this.btTorles.TabIndex = 4;
            this.btTorles.Text = "Törlés";
            this.btTorles.UseVisualStyleBackColor = true;
            this.btTorles.Click += new System.EventHandler(this.btTorles_Click);
            // 
            // FAdoszamok
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(755, 337);
            this.Controls.Add(this.panel1);
            this.Name = "FAdoszamok";
            this.Text = "NAV kapcsolódási adatok";
            this.Load += new System.EventHandler(this.FAdoszamok_Load);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgAdoszamok)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        public System.Windows.Forms.DataGridView dgAdoszamok;
        private System.Windows.Forms.Button btModosit;
        private System.Windows.Forms.Button btUj;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column3;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column4;
        private System.Windows.Forms.Button btTorles;
    }
}
