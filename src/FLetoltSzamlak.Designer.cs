namespace galrarel
{
    partial class FLetoltSzamlak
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
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.btMegszakit = new System.Windows.Forms.Button();
            this.textTetelszam = new System.Windows.Forms.TextBox();
            this.btBexml = new System.Windows.Forms.Button();
            this.btKixml = new System.Windows.Forms.Button();
            this.btEgyedi = new System.Windows.Forms.Button();
            this.btEgySzamla = new System.Windows.Forms.Button();
            this.labelFolyamatban = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbPenznem = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.textBrutto = new System.Windows.Forms.TextBox();
            this.textAfa = new System.Windows.Forms.TextBox();
            this.textNetto = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.cbAdoszam = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btLeker = new System.Windows.Forms.Button();
            this.gbDatum = new System.Windows.Forms.GroupBox();
            this.rbBejovo = new System.Windows.Forms.RadioButton();
            this.rbKimeno = new System.Windows.Forms.RadioButton();
            this.textSzamlaig = new System.Windows.Forms.TextBox();
            this.textSzamlatol = new System.Windows.Forms.TextBox();
            this.dtp2 = new System.Windows.Forms.DateTimePicker();
            this.dtp1 = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.dgvcDatum = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvcSzamlaszam = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvcOperation = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvcVevo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvcNetto = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvcNettoHuf = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvcAfa = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvcBrutto = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvcPenznem = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mentésToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.gbDatum.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.btMegszakit);
            this.splitContainer1.Panel1.Controls.Add(this.textTetelszam);
            this.splitContainer1.Panel1.Controls.Add(this.btBexml);
            this.splitContainer1.Panel1.Controls.Add(this.btKixml);
            this.splitContainer1.Panel1.Controls.Add(this.btEgyedi);
            this.splitContainer1.Panel1.Controls.Add(this.btEgySzamla);
            this.splitContainer1.Panel1.Controls.Add(this.labelFolyamatban);
            this.splitContainer1.Panel1.Controls.Add(this.groupBox1);
            this.splitContainer1.Panel1.Controls.Add(this.cbAdoszam);
            this.splitContainer1.Panel1.Controls.Add(this.label3);
            this.splitContainer1.Panel1.Controls.Add(this.btLeker);
            this.splitContainer1.Panel1.Controls.Add(this.gbDatum);
            this.splitContainer1.Panel1.Font = new System.Drawing.Font("Consolas", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.dataGridView1);
            this.splitContainer1.Panel2.Paint += new System.Windows.Forms.PaintEventHandler(this.splitContainer1_Panel2_Paint);
            this.splitContainer1.Size = new System.Drawing.Size(1108, 563);
            this.splitContainer1.SplitterDistance = 180;
            this.splitContainer1.TabIndex = 0;
            // 
            // btMegszakit
            // 
            this.btMegszakit.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.btMegszakit.Location = new System.Drawing.Point(502, 142);
            this.btMegszakit.Name = "btMegszakit";
            this.btMegszakit.Size = new System.Drawing.Size(93, 20);
            this.btMegszakit.TabIndex = 9;
            this.btMegszakit.Text = "Megszakítás";
            this.btMegszakit.UseVisualStyleBackColor = true;
            this.btMegszakit.Visible = false;
            this.btMegszakit.Click += new System.EventHandler(this.btMegszakit_Click);
            // 
            // textTetelszam
            // 
            this.textTetelszam.BackColor = System.Drawing.SystemColors.Control;
            this.textTetelszam.ForeColor = System.Drawing.SystemColors.WindowText;
            this.textTetelszam.Location = new System.Drawing.Point(23, 139);
            this.textTetelszam.Name = "textTetelszam";
            this.textTetelszam.ReadOnly = true;
            this.textTetelszam.Size = new System.Drawing.Size(346, 23);
            this.textTetelszam.TabIndex = 8;
            this.textTetelszam.Text = "Tételszám :";
            // 
            // btBexml
            // 
            this.btBexml.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btBexml.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.btBexml.Location = new System.Drawing.Point(965, 124);
            this.btBexml.Name = "btBexml";
            this.btBexml.Size = new System.Drawing.Size(116, 38);
            this.btBexml.TabIndex = 7;
            this.btBexml.Text = "Bejövő számlák XML-be";
            this.btBexml.UseVisualStyleBackColor = true;
            this.btBexml.Click += new System.EventHandler(this.btBexml_Click);
            // 
            // btKixml
            // 
            this.btKixml.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btKixml.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.btKixml.Location = new System.Drawing.Point(965, 79);
            this.btKixml.Name = "btKixml";
            this.btKixml.Size = new System.Drawing.Size(116, 38);
            this.btKixml.TabIndex = 7;
            this.btKixml.Text = "Kimenő számlák XML-be";
            this.btKixml.UseVisualStyleBackColor = true;
            this.btKixml.Click += new System.EventHandler(this.btKixml_Click);
            // 
            // btEgyedi
            // 
            this.btEgyedi.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btEgyedi.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.btEgyedi.Location = new System.Drawing.Point(965, 19);
            this.btEgyedi.Name = "btEgyedi";
            this.btEgyedi.Size = new System.Drawing.Size(116, 43);
            this.btEgyedi.TabIndex = 7;
            this.btEgyedi.Text = "Egyedi Adószám";
            this.btEgyedi.UseVisualStyleBackColor = true;
            this.btEgyedi.Click += new System.EventHandler(this.btEgyedi_Click);
            // 
            // btEgySzamla
            // 
            this.btEgySzamla.Location = new System.Drawing.Point(453, 85);
            this.btEgySzamla.Name = "btEgySzamla";
            this.btEgySzamla.Size = new System.Drawing.Size(188, 31);
            this.btEgySzamla.TabIndex = 6;
            this.btEgySzamla.Text = "Egy számla lekérdezése";
            this.btEgySzamla.UseVisualStyleBackColor = true;
            this.btEgySzamla.Click += new System.EventHandler(this.btEgySzamla_Click);
            // 
            // labelFolyamatban
            // 
            this.labelFolyamatban.AutoSize = true;
            this.labelFolyamatban.BackColor = System.Drawing.SystemColors.Info;
            this.labelFolyamatban.Font = new System.Drawing.Font("Consolas", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.labelFolyamatban.ForeColor = System.Drawing.Color.Maroon;
            this.labelFolyamatban.Location = new System.Drawing.Point(449, 124);
            this.labelFolyamatban.Name = "labelFolyamatban";
            this.labelFolyamatban.Size = new System.Drawing.Size(189, 15);
            this.labelFolyamatban.TabIndex = 5;
            this.labelFolyamatban.Text = "Lekérdezés folyamatban ...";
            // 
            // groupBox1
            // 
            this.groupBox1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.groupBox1.Controls.Add(this.cbPenznem);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.textBrutto);
            this.groupBox1.Controls.Add(this.textAfa);
            this.groupBox1.Controls.Add(this.textNetto);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Location = new System.Drawing.Point(664, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(278, 141);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Összesítés";
            // 
            // cbPenznem
            // 
            this.cbPenznem.FormattingEnabled = true;
            this.cbPenznem.Location = new System.Drawing.Point(84, 19);
            this.cbPenznem.Name = "cbPenznem";
            this.cbPenznem.Size = new System.Drawing.Size(89, 23);
            this.cbPenznem.TabIndex = 7;
            this.cbPenznem.SelectedValueChanged += new System.EventHandler(this.cbPenznem_SelectedValueChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(15, 19);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(63, 15);
            this.label7.TabIndex = 6;
            this.label7.Text = "Pénznem:";
            // 
            // textBrutto
            // 
            this.textBrutto.Location = new System.Drawing.Point(83, 111);
            this.textBrutto.Name = "textBrutto";
            this.textBrutto.ReadOnly = true;
            this.textBrutto.Size = new System.Drawing.Size(180, 23);
            this.textBrutto.TabIndex = 5;
            this.textBrutto.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textAfa
            // 
            this.textAfa.Location = new System.Drawing.Point(83, 82);
            this.textAfa.Name = "textAfa";
            this.textAfa.ReadOnly = true;
            this.textAfa.Size = new System.Drawing.Size(180, 23);
            this.textAfa.TabIndex = 4;
            this.textAfa.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textNetto
            // 
            this.textNetto.Location = new System.Drawing.Point(83, 53);
            this.textNetto.Name = "textNetto";
            this.textNetto.ReadOnly = true;
            this.textNetto.Size = new System.Drawing.Size(180, 23);
            this.textNetto.TabIndex = 3;
            this.textNetto.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(15, 111);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(56, 15);
            this.label6.TabIndex = 2;
            this.label6.Text = "Bruttó:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(15, 82);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(35, 15);
            this.label5.TabIndex = 1;
            this.label5.Text = "ÁFA:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(15, 53);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(49, 15);
            this.label4.TabIndex = 0;
            this.label4.Text = "Nettó:";
            // 
            // cbAdoszam
            // 
            this.cbAdoszam.DropDownWidth = 370;
            this.cbAdoszam.FormattingEnabled = true;
            this.cbAdoszam.Location = new System.Drawing.Point(527, 19);
            this.cbAdoszam.Name = "cbAdoszam";
            this.cbAdoszam.Size = new System.Drawing.Size(117, 23);
            this.cbAdoszam.TabIndex = 3;
            this.cbAdoszam.DropDown += new System.EventHandler(this.cbAdoszam_DropDown);
            this.cbAdoszam.DropDownClosed += new System.EventHandler(this.cbAdoszam_DropDownClosed);
            this.cbAdoszam.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.cbAdoszam_Format);
            this.cbAdoszam.TextChanged += new System.EventHandler(this.cbAdoszam_TextChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(437, 22);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(84, 15);
            this.label3.TabIndex = 2;
            this.label3.Text = "Adószám 1-8";
            // 
            // btLeker
            // 
            this.btLeker.Location = new System.Drawing.Point(453, 48);
            this.btLeker.Name = "btLeker";
            this.btLeker.Size = new System.Drawing.Size(186, 31);
            this.btLeker.TabIndex = 1;
            this.btLeker.Text = "Intervallum lekérdezése";
            this.btLeker.UseVisualStyleBackColor = true;
            this.btLeker.Click += new System.EventHandler(this.btLeker_Click);
            // 
            // gbDatum
            // 
            this.gbDatum.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gbDatum.Controls.Add(this.rbBejovo);
            this.gbDatum.Controls.Add(this.rbKimeno);
            this.gbDatum.Controls.Add(this.textSzamlaig);
            this.gbDatum.Controls.Add(this.textSzamlatol);
            this.gbDatum.Controls.Add(this.dtp2);
            this.gbDatum.Controls.Add(this.dtp1);
            this.gbDatum.Controls.Add(this.label2);
            this.gbDatum.Controls.Add(this.label1);
            this.gbDatum.Location = new System.Drawing.Point(23, 12);
            this.gbDatum.Name = "gbDatum";
            this.gbDatum.Size = new System.Drawing.Size(405, 116);
            this.gbDatum.TabIndex = 0;
            this.gbDatum.TabStop = false;
            this.gbDatum.Text = "Szűrés";
            // 
            // rbBejovo
            // 
            this.rbBejovo.AutoSize = true;
            this.rbBejovo.Location = new System.Drawing.Point(255, 85);
            this.rbBejovo.Name = "rbBejovo";
            this.rbBejovo.Size = new System.Drawing.Size(123, 19);
            this.rbBejovo.TabIndex = 7;
            this.rbBejovo.TabStop = true;
            this.rbBejovo.Text = "Bejövő számlák";
            this.rbBejovo.UseVisualStyleBackColor = true;
            // 
            // rbKimeno
            // 
            this.rbKimeno.AutoSize = true;
            this.rbKimeno.Location = new System.Drawing.Point(108, 83);
            this.rbKimeno.Name = "rbKimeno";
            this.rbKimeno.Size = new System.Drawing.Size(123, 19);
            this.rbKimeno.TabIndex = 6;
            this.rbKimeno.TabStop = true;
            this.rbKimeno.Text = "Kimenő számlák";
            this.rbKimeno.UseVisualStyleBackColor = true;
            // 
            // textSzamlaig
            // 
            this.textSzamlaig.Location = new System.Drawing.Point(251, 53);
            this.textSzamlaig.Name = "textSzamlaig";
            this.textSzamlaig.Size = new System.Drawing.Size(127, 23);
            this.textSzamlaig.TabIndex = 5;
            // 
            // textSzamlatol
            // 
            this.textSzamlatol.Location = new System.Drawing.Point(117, 53);
            this.textSzamlatol.Name = "textSzamlatol";
            this.textSzamlatol.Size = new System.Drawing.Size(114, 23);
            this.textSzamlatol.TabIndex = 4;
            // 
            // dtp2
            // 
            this.dtp2.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtp2.Location = new System.Drawing.Point(251, 22);
            this.dtp2.Name = "dtp2";
            this.dtp2.Size = new System.Drawing.Size(114, 23);
            this.dtp2.TabIndex = 3;
            // 
            // dtp1
            // 
            this.dtp1.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtp1.Location = new System.Drawing.Point(117, 22);
            this.dtp1.Name = "dtp1";
            this.dtp1.Size = new System.Drawing.Size(114, 23);
            this.dtp1.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 59);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(91, 15);
            this.label2.TabIndex = 1;
            this.label2.Text = "Számla száma";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 28);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(91, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "Számla kelte";
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dgvcDatum,
            this.dgvcSzamlaszam,
            this.dgvcOperation,
            this.dgvcVevo,
            this.dgvcNetto,
            this.dgvcNettoHuf,
            this.dgvcAfa,
            this.dgvcBrutto,
            this.dgvcPenznem});
            this.dataGridView1.ContextMenuStrip = this.contextMenuStrip1;
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Location = new System.Drawing.Point(0, 0);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Consolas", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.dataGridView1.RowsDefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridView1.Size = new System.Drawing.Size(1108, 379);
            this.dataGridView1.TabIndex = 0;
            // 
            // dgvcDatum
            // 
            this.dgvcDatum.HeaderText = "Dátum";
            this.dgvcDatum.Name = "dgvcDatum";
            this.dgvcDatum.ReadOnly = true;
            // 
            // dgvcSzamlaszam
            // 
            this.dgvcSzamlaszam.HeaderText = "Számlaszám";
            this.dgvcSzamlaszam.Name = "dgvcSzamlaszam";
            this.dgvcSzamlaszam.ReadOnly = true;
            // 
            // dgvcOperation
            // 
            this.dgvcOperation.HeaderText = "Operation";
            this.dgvcOperation.Name = "dgvcOperation";
            this.dgvcOperation.ReadOnly = true;
            // 
            // dgvcVevo
            // 
            this.dgvcVevo.HeaderText = "Vevő";
            this.dgvcVevo.Name = "dgvcVevo";
            this.dgvcVevo.ReadOnly = true;
            // 
            // dgvcNetto
            // 
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.dgvcNetto.DefaultCellStyle = dataGridViewCellStyle4;
            this.dgvcNetto.HeaderText = "Nettó";
            this.dgvcNetto.Name = "dgvcNetto";
            this.dgvcNetto.ReadOnly = true;
            // 
            // dgvcNettoHuf
            // 
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.dgvcNettoHuf.DefaultCellStyle = dataGridViewCellStyle5;
            this.dgvcNettoHuf.HeaderText = "Nettó HUF";
            this.dgvcNettoHuf.Name = "dgvcNettoHuf";
            this.dgvcNettoHuf.ReadOnly = true;
            // 
            // dgvcAfa
            // 
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.dgvcAfa.DefaultCellStyle = dataGridViewCellStyle6;
            this.dgvcAfa.HeaderText = "ÁFA HUF";
            this.dgvcAfa.Name = "dgvcAfa";
            this.dgvcAfa.ReadOnly = true;
            // 
            // dgvcBrutto
            // 
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.dgvcBrutto.DefaultCellStyle = dataGridViewCellStyle7;
            this.dgvcBrutto.HeaderText = "Bruttó HUF";
            this.dgvcBrutto.Name = "dgvcBrutto";
            this.dgvcBrutto.ReadOnly = true;
            // 
            // dgvcPenznem
            // 
            this.dgvcPenznem.HeaderText = "Pénznem";
            this.dgvcPenznem.Name = "dgvcPenznem";
            this.dgvcPenznem.ReadOnly = true;
            this.dgvcPenznem.Visible = false;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mentésToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(114, 26);
            // 
            // mentésToolStripMenuItem
            // 
            this.mentésToolStripMenuItem.Name = "mentésToolStripMenuItem";
            this.mentésToolStripMenuItem.Size = new System.Drawing.Size(113, 22);
            this.mentésToolStripMenuItem.Text = "Mentés";
            this.mentésToolStripMenuItem.Click += new System.EventHandler(this.mentésToolStripMenuItem_Click);
            // 
            // FLetoltSzamlak
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1108, 563);
            this.Controls.Add(this.splitContainer1);
            this.Name = "FLetoltSzamlak";
            this.Text = "GALRAREL - Számlák lekérdezése a NAV-tól";
            this.Load += new System.EventHandler(this.FLetoltSzamlak_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.gbDatum.ResumeLayout(false);
            this.gbDatum.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private void Init_kicsi()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.btEgyedi = new System.Windows.Forms.Button();
            this.btEgySzamla = new System.Windows.Forms.Button();
            this.labelFolyamatban = new System.Windows.Forms.Label();
            this.btMegszakit = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbPenznem = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.textBrutto = new System.Windows.Forms.TextBox();
            this.textAfa = new System.Windows.Forms.TextBox();
            this.textNetto = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.cbAdoszam = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btLeker = new System.Windows.Forms.Button();
            this.gbDatum = new System.Windows.Forms.GroupBox();
            this.textSzamlaig = new System.Windows.Forms.TextBox();
            this.textSzamlatol = new System.Windows.Forms.TextBox();
            this.dtp2 = new System.Windows.Forms.DateTimePicker();
            this.dtp1 = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mentésToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.textTetelszam = new System.Windows.Forms.TextBox();
            this.btKixml = new System.Windows.Forms.Button();
            this.btBexml = new System.Windows.Forms.Button();
            this.rbKimeno = new System.Windows.Forms.RadioButton();
            this.rbBejovo = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.gbDatum.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.btEgyedi);
            this.splitContainer1.Panel1.Controls.Add(this.btEgySzamla);
            this.splitContainer1.Panel1.Controls.Add(this.labelFolyamatban);
            this.splitContainer1.Panel1.Controls.Add(this.btBexml);
            this.splitContainer1.Panel1.Controls.Add(this.btKixml);
            this.splitContainer1.Panel1.Controls.Add(this.btMegszakit);
            this.splitContainer1.Panel1.Controls.Add(this.groupBox1);
            this.splitContainer1.Panel1.Controls.Add(this.cbAdoszam);
            this.splitContainer1.Panel1.Controls.Add(this.label3);
            this.splitContainer1.Panel1.Controls.Add(this.btLeker);
            this.splitContainer1.Panel1.Controls.Add(this.gbDatum);
            this.splitContainer1.Panel1.Controls.Add(this.textTetelszam);
            this.splitContainer1.Panel1.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.dataGridView1);
            this.splitContainer1.Panel2.Paint += new System.Windows.Forms.PaintEventHandler(this.splitContainer1_Panel2_Paint);
            this.splitContainer1.Size = new System.Drawing.Size(849, 540);
            this.splitContainer1.SplitterDistance = 173;
            this.splitContainer1.TabIndex = 0;
            // 
            // btEgyedi
            // 
            this.btEgyedi.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btEgyedi.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.btEgyedi.Location = new System.Drawing.Point(777, 19);
            this.btEgyedi.Name = "btEgyedi";
            this.btEgyedi.Size = new System.Drawing.Size(116, 43);
            this.btEgyedi.TabIndex = 7;
            this.btEgyedi.Text = "Egyedi Adószám";
            this.btEgyedi.UseVisualStyleBackColor = true;
            this.btEgyedi.Click += new System.EventHandler(this.btEgyedi_Click);
            // 
            // btEgySzamla
            // 
            this.btEgySzamla.Location = new System.Drawing.Point(368, 86);
            this.btEgySzamla.Name = "btEgySzamla";
            this.btEgySzamla.Size = new System.Drawing.Size(161, 31);
            this.btEgySzamla.TabIndex = 6;
            this.btEgySzamla.Text = "Egy számla lekérdezése";
            this.btEgySzamla.UseVisualStyleBackColor = true;
            this.btEgySzamla.Click += new System.EventHandler(this.btEgySzamla_Click);
            // 
            // labelFolyamatban
            // 
            this.labelFolyamatban.AutoSize = true;
            this.labelFolyamatban.BackColor = System.Drawing.SystemColors.Info;
            this.labelFolyamatban.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.labelFolyamatban.ForeColor = System.Drawing.Color.Maroon;
            this.labelFolyamatban.Location = new System.Drawing.Point(365, 127);
            this.labelFolyamatban.Name = "labelFolyamatban";
            this.labelFolyamatban.Size = new System.Drawing.Size(163, 13);
            this.labelFolyamatban.TabIndex = 5;
            this.labelFolyamatban.Text = "Lekérdezés folyamatban ...";
            // 
            // btMegszakit
            // 
            this.btMegszakit.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.btMegszakit.Location = new System.Drawing.Point(402, 142);
            this.btMegszakit.Name = "btMegszakit";
            this.btMegszakit.Size = new System.Drawing.Size(93, 20);
            this.btMegszakit.TabIndex = 9;
            this.btMegszakit.Text = "Megszakítás";
            this.btMegszakit.UseVisualStyleBackColor = true;
            this.btMegszakit.Visible = false;
            this.btMegszakit.Click += new System.EventHandler(this.btMegszakit_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.groupBox1.Controls.Add(this.cbPenznem);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.textBrutto);
            this.groupBox1.Controls.Add(this.textAfa);
            this.groupBox1.Controls.Add(this.textNetto);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Location = new System.Drawing.Point(544, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(218, 141);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Összesítés";
            // 
            // cbPenznem
            // 
            this.cbPenznem.FormattingEnabled = true;
            this.cbPenznem.Location = new System.Drawing.Point(72, 15);
            this.cbPenznem.Name = "cbPenznem";
            this.cbPenznem.Size = new System.Drawing.Size(89, 21);
            this.cbPenznem.TabIndex = 7;
            this.cbPenznem.SelectedValueChanged += new System.EventHandler(this.cbPenznem_SelectedValueChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(11, 19);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(55, 13);
            this.label7.TabIndex = 6;
            this.label7.Text = "Pénznem:";
            // 
            // textBrutto
            // 
            this.textBrutto.Location = new System.Drawing.Point(60, 111);
            this.textBrutto.Name = "textBrutto";
            this.textBrutto.ReadOnly = true;
            this.textBrutto.Size = new System.Drawing.Size(140, 20);
            this.textBrutto.TabIndex = 5;
            this.textBrutto.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textAfa
            // 
            this.textAfa.Location = new System.Drawing.Point(60, 82);
            this.textAfa.Name = "textAfa";
            this.textAfa.ReadOnly = true;
            this.textAfa.Size = new System.Drawing.Size(140, 20);
            this.textAfa.TabIndex = 4;
            this.textAfa.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textNetto
            // 
            this.textNetto.Location = new System.Drawing.Point(60, 53);
            this.textNetto.Name = "textNetto";
            this.textNetto.ReadOnly = true;
            this.textNetto.Size = new System.Drawing.Size(140, 20);
            this.textNetto.TabIndex = 3;
            this.textNetto.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(11, 111);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(49, 13);
            this.label6.TabIndex = 2;
            this.label6.Text = "Bruttó:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(11, 82);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(31, 13);
            this.label5.TabIndex = 1;
            this.label5.Text = "ÁFA:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(11, 53);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(43, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Nettó:";
            // 
            // cbAdoszam
            // 
            this.cbAdoszam.DropDownWidth = 370;
            this.cbAdoszam.FormattingEnabled = true;
            this.cbAdoszam.Location = new System.Drawing.Point(448, 19);
            this.cbAdoszam.Name = "cbAdoszam";
            this.cbAdoszam.Size = new System.Drawing.Size(81, 21);
            this.cbAdoszam.TabIndex = 3;
            this.cbAdoszam.DropDown += new System.EventHandler(this.cbAdoszam_DropDown);
            this.cbAdoszam.DropDownClosed += new System.EventHandler(this.cbAdoszam_DropDownClosed);
            this.cbAdoszam.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.cbAdoszam_Format);
            this.cbAdoszam.TextChanged += new System.EventHandler(this.cbAdoszam_TextChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(358, 21);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(73, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Adószám 1-8";
            // 
            // btLeker
            // 
            this.btLeker.Location = new System.Drawing.Point(368, 48);
            this.btLeker.Name = "btLeker";
            this.btLeker.Size = new System.Drawing.Size(161, 31);
            this.btLeker.TabIndex = 1;
            this.btLeker.Text = "Intervallum lekérdezése";
            this.btLeker.UseVisualStyleBackColor = true;
            this.btLeker.Click += new System.EventHandler(this.btLeker_Click);
            // 
            // gbDatum
            // 
            this.gbDatum.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gbDatum.Controls.Add(this.textSzamlaig);
            this.gbDatum.Controls.Add(this.textSzamlatol);
            this.gbDatum.Controls.Add(this.dtp2);
            this.gbDatum.Controls.Add(this.dtp1);
            this.gbDatum.Controls.Add(this.label2);
            this.gbDatum.Controls.Add(this.label1);
            this.gbDatum.Controls.Add(this.rbBejovo);
            this.gbDatum.Controls.Add(this.rbKimeno);
            this.gbDatum.Location = new System.Drawing.Point(23, 12);
            this.gbDatum.Name = "gbDatum";
            this.gbDatum.Size = new System.Drawing.Size(320, 116);
            this.gbDatum.TabIndex = 0;
            this.gbDatum.TabStop = false;
            this.gbDatum.Text = "Szűrés";
            // 
            // textSzamlaig
            // 
            this.textSzamlaig.Location = new System.Drawing.Point(205, 60);
            this.textSzamlaig.Name = "textSzamlaig";
            this.textSzamlaig.Size = new System.Drawing.Size(93, 20);
            this.textSzamlaig.TabIndex = 5;
            // 
            // textSzamlatol
            // 
            this.textSzamlatol.Location = new System.Drawing.Point(91, 60);
            this.textSzamlatol.Name = "textSzamlatol";
            this.textSzamlatol.Size = new System.Drawing.Size(97, 20);
            this.textSzamlatol.TabIndex = 4;
            // 
            // dtp2
            // 
            this.dtp2.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtp2.Location = new System.Drawing.Point(205, 25);
            this.dtp2.Name = "dtp2";
            this.dtp2.Size = new System.Drawing.Size(93, 20);
            this.dtp2.TabIndex = 3;
            // 
            // dtp1
            // 
            this.dtp1.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtp1.Location = new System.Drawing.Point(91, 25);
            this.dtp1.Name = "dtp1";
            this.dtp1.Size = new System.Drawing.Size(97, 20);
            this.dtp1.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 63);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(79, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Számla száma";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 28);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(79, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Számla kelte";
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AutoGenerateColumns = false;
            this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.ContextMenuStrip = this.contextMenuStrip1;
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Location = new System.Drawing.Point(0, 0);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Consolas", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.dataGridView1.RowsDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView1.Size = new System.Drawing.Size(849, 363);
            this.dataGridView1.TabIndex = 0;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mentésToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(114, 26);
            // 
            // mentésToolStripMenuItem
            // 
            this.mentésToolStripMenuItem.Name = "mentésToolStripMenuItem";
            this.mentésToolStripMenuItem.Size = new System.Drawing.Size(113, 22);
            this.mentésToolStripMenuItem.Text = "Mentés";
            this.mentésToolStripMenuItem.Click += new System.EventHandler(this.mentésToolStripMenuItem_Click);
            // 
            // textTetelszam
            // 
            this.textTetelszam.Location = new System.Drawing.Point(23, 139);
            this.textTetelszam.Name = "textTetelszam";
            this.textTetelszam.ReadOnly = true;
            this.textTetelszam.Size = new System.Drawing.Size(330, 23);
            this.textTetelszam.TabIndex = 8;
            this.textTetelszam.Text = "Tételszám :";
            // 
            // btKixml
            // 
            this.btKixml.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btKixml.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.btKixml.Location = new System.Drawing.Point(777, 71);
            this.btKixml.Name = "btKixml";
            this.btKixml.Size = new System.Drawing.Size(116, 38);
            this.btKixml.TabIndex = 7;
            this.btKixml.Text = "Kimenő számlák XML-be";
            this.btKixml.UseVisualStyleBackColor = true;
            this.btKixml.Click += new System.EventHandler(this.btKixml_Click);
            // 
            // btBexml
            // 
            this.btBexml.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btBexml.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.btBexml.Location = new System.Drawing.Point(777, 124);
            this.btBexml.Name = "btBexml";
            this.btBexml.Size = new System.Drawing.Size(116, 38);
            this.btBexml.TabIndex = 7;
            this.btBexml.Text = "Bejövő számlák XML-be";
            this.btBexml.UseVisualStyleBackColor = true;
            this.btBexml.Click += new System.EventHandler(this.btBexml_Click);
            // 
            // rbKimeno
            // 
            this.rbKimeno.AutoSize = true;
            this.rbKimeno.Location = new System.Drawing.Point(50, 90);
            this.rbKimeno.Name = "rbKimeno";
            this.rbKimeno.Size = new System.Drawing.Size(123, 19);
            this.rbKimeno.TabIndex = 6;
            this.rbKimeno.TabStop = true;
            this.rbKimeno.Text = "Kimenő számlák";
            this.rbKimeno.UseVisualStyleBackColor = true;
            // 
            // rbBejovo
            // 
            this.rbBejovo.AutoSize = true;
            this.rbBejovo.Location = new System.Drawing.Point(195, 90);
            this.rbBejovo.Name = "rbBejovo";
            this.rbBejovo.Size = new System.Drawing.Size(123, 19);
            this.rbBejovo.TabIndex = 7;
            this.rbBejovo.TabStop = true;
            this.rbBejovo.Text = "Bejövő számlák";
            this.rbBejovo.UseVisualStyleBackColor = true;
            // 
            // FLetoltSzamlak
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 540);
            this.Controls.Add(this.splitContainer1);
            this.Name = "FLetoltSzamlak";
            this.Text = "GALRAREL - Számlák lekérdezése a NAV-tól";
            this.Load += new System.EventHandler(this.FLetoltSzamlak_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.gbDatum.ResumeLayout(false);
            this.gbDatum.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private void Init_nagy()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.btEgyedi = new System.Windows.Forms.Button();
            this.btEgySzamla = new System.Windows.Forms.Button();
            this.labelFolyamatban = new System.Windows.Forms.Label();
            this.btMegszakit = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbPenznem = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.textBrutto = new System.Windows.Forms.TextBox();
            this.textAfa = new System.Windows.Forms.TextBox();
            this.textNetto = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.cbAdoszam = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btLeker = new System.Windows.Forms.Button();
            this.gbDatum = new System.Windows.Forms.GroupBox();
            this.textSzamlaig = new System.Windows.Forms.TextBox();
            this.textSzamlatol = new System.Windows.Forms.TextBox();
            this.dtp2 = new System.Windows.Forms.DateTimePicker();
            this.dtp1 = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mentésToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btKixml = new System.Windows.Forms.Button();
            this.btBexml = new System.Windows.Forms.Button();
            this.textTetelszam = new System.Windows.Forms.TextBox();
            this.rbKimeno = new System.Windows.Forms.RadioButton();
            this.rbBejovo = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.gbDatum.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.btEgyedi);
            this.splitContainer1.Panel1.Controls.Add(this.btBexml);
            this.splitContainer1.Panel1.Controls.Add(this.btKixml);
            this.splitContainer1.Panel1.Controls.Add(this.btEgySzamla);
            this.splitContainer1.Panel1.Controls.Add(this.labelFolyamatban);
            this.splitContainer1.Panel1.Controls.Add(this.btMegszakit);
            this.splitContainer1.Panel1.Controls.Add(this.groupBox1);
            this.splitContainer1.Panel1.Controls.Add(this.cbAdoszam);
            this.splitContainer1.Panel1.Controls.Add(this.label3);
            this.splitContainer1.Panel1.Controls.Add(this.btLeker);
            this.splitContainer1.Panel1.Controls.Add(this.gbDatum);
            this.splitContainer1.Panel1.Controls.Add(this.textTetelszam);
            this.splitContainer1.Panel1.Font = new System.Drawing.Font("Consolas", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.dataGridView1);
            this.splitContainer1.Panel2.Paint += new System.Windows.Forms.PaintEventHandler(this.splitContainer1_Panel2_Paint);
            this.splitContainer1.Size = new System.Drawing.Size(1035, 540);
            this.splitContainer1.SplitterDistance = 173;
            this.splitContainer1.TabIndex = 0;
            // 
            // btEgyedi
            // 
            this.btEgyedi.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btEgyedi.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.btEgyedi.Location = new System.Drawing.Point(965, 19);
            this.btEgyedi.Name = "btEgyedi";
            this.btEgyedi.Size = new System.Drawing.Size(116, 43);
            this.btEgyedi.TabIndex = 7;
            this.btEgyedi.Text = "Egyedi Adószám";
            this.btEgyedi.UseVisualStyleBackColor = true;
            this.btEgyedi.Click += new System.EventHandler(this.btEgyedi_Click);
            // 
            // btEgySzamla
            // 
            this.btEgySzamla.Location = new System.Drawing.Point(453, 85);
            this.btEgySzamla.Name = "btEgySzamla";
            this.btEgySzamla.Size = new System.Drawing.Size(188, 31);
            this.btEgySzamla.TabIndex = 6;
            this.btEgySzamla.Text = "Egy számla lekérdezése";
            this.btEgySzamla.UseVisualStyleBackColor = true;
            this.btEgySzamla.Click += new System.EventHandler(this.btEgySzamla_Click);
            // 
            // labelFolyamatban
            // 
            this.labelFolyamatban.AutoSize = true;
            this.labelFolyamatban.BackColor = System.Drawing.SystemColors.Info;
            this.labelFolyamatban.Font = new System.Drawing.Font("Consolas", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.labelFolyamatban.ForeColor = System.Drawing.Color.Maroon;
            this.labelFolyamatban.Location = new System.Drawing.Point(449, 124);
            this.labelFolyamatban.Name = "labelFolyamatban";
            this.labelFolyamatban.Size = new System.Drawing.Size(189, 15);
            this.labelFolyamatban.TabIndex = 5;
            this.labelFolyamatban.Text = "Lekérdezés folyamatban ...";
            // 
            // btMegszakit
            // 
            this.btMegszakit.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.btMegszakit.Location = new System.Drawing.Point(502, 142);
            this.btMegszakit.Name = "btMegszakit";
            this.btMegszakit.Size = new System.Drawing.Size(93, 20);
            this.btMegszakit.TabIndex = 9;
            this.btMegszakit.Text = "Megszakítás";
            this.btMegszakit.UseVisualStyleBackColor = true;
            this.btMegszakit.Visible = false;
            this.btMegszakit.Click += new System.EventHandler(this.btMegszakit_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.groupBox1.Controls.Add(this.cbPenznem);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.textBrutto);
            this.groupBox1.Controls.Add(this.textAfa);
            this.groupBox1.Controls.Add(this.textNetto);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Location = new System.Drawing.Point(664, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(278, 141);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Összesítés";
            // 
            // cbPenznem
            // 
            this.cbPenznem.FormattingEnabled = true;
            this.cbPenznem.Location = new System.Drawing.Point(84, 19);
            this.cbPenznem.Name = "cbPenznem";
            this.cbPenznem.Size = new System.Drawing.Size(89, 23);
            this.cbPenznem.TabIndex = 7;
            this.cbPenznem.SelectedValueChanged += new System.EventHandler(this.cbPenznem_SelectedValueChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(15, 19);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(63, 15);
            this.label7.TabIndex = 6;
            this.label7.Text = "Pénznem:";
            // 
            // textBrutto
            // 
            this.textBrutto.Location = new System.Drawing.Point(83, 111);
            this.textBrutto.Name = "textBrutto";
            this.textBrutto.ReadOnly = true;
            this.textBrutto.Size = new System.Drawing.Size(180, 23);
            this.textBrutto.TabIndex = 5;
            this.textBrutto.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textAfa
            // 
            this.textAfa.Location = new System.Drawing.Point(83, 82);
            this.textAfa.Name = "textAfa";
            this.textAfa.ReadOnly = true;
            this.textAfa.Size = new System.Drawing.Size(180, 23);
            this.textAfa.TabIndex = 4;
            this.textAfa.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textNetto
            // 
            this.textNetto.Location = new System.Drawing.Point(83, 53);
            this.textNetto.Name = "textNetto";
            this.textNetto.ReadOnly = true;
            this.textNetto.Size = new System.Drawing.Size(180, 23);
            this.textNetto.TabIndex = 3;
            this.textNetto.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(15, 111);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(56, 15);
            this.label6.TabIndex = 2;
            this.label6.Text = "Bruttó:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(15, 82);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(35, 15);
            this.label5.TabIndex = 1;
            this.label5.Text = "ÁFA:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(15, 53);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(49, 15);
            this.label4.TabIndex = 0;
            this.label4.Text = "Nettó:";
            // 
            // cbAdoszam
            // 
            this.cbAdoszam.DropDownWidth = 370;
            this.cbAdoszam.FormattingEnabled = true;
            this.cbAdoszam.Location = new System.Drawing.Point(527, 19);
            this.cbAdoszam.Name = "cbAdoszam";
            this.cbAdoszam.Size = new System.Drawing.Size(117, 23);
            this.cbAdoszam.TabIndex = 3;
            this.cbAdoszam.DropDown += new System.EventHandler(this.cbAdoszam_DropDown);
            this.cbAdoszam.DropDownClosed += new System.EventHandler(this.cbAdoszam_DropDownClosed);
            this.cbAdoszam.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.cbAdoszam_Format);
            this.cbAdoszam.TextChanged += new System.EventHandler(this.cbAdoszam_TextChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(437, 22);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(84, 15);
            this.label3.TabIndex = 2;
            this.label3.Text = "Adószám 1-8";
            // 
            // btLeker
            // 
            this.btLeker.Location = new System.Drawing.Point(453, 48);
            this.btLeker.Name = "btLeker";
            this.btLeker.Size = new System.Drawing.Size(186, 31);
            this.btLeker.TabIndex = 1;
            this.btLeker.Text = "Intervallum lekérdezése";
            this.btLeker.UseVisualStyleBackColor = true;
            this.btLeker.Click += new System.EventHandler(this.btLeker_Click);
            // 
            // gbDatum
            // 
            this.gbDatum.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gbDatum.Controls.Add(this.textSzamlaig);
            this.gbDatum.Controls.Add(this.textSzamlatol);
            this.gbDatum.Controls.Add(this.dtp2);
            this.gbDatum.Controls.Add(this.dtp1);
            this.gbDatum.Controls.Add(this.label2);
            this.gbDatum.Controls.Add(this.label1);
            this.gbDatum.Controls.Add(this.rbBejovo);
            this.gbDatum.Controls.Add(this.rbKimeno);
            this.gbDatum.Location = new System.Drawing.Point(23, 12);
            this.gbDatum.Name = "gbDatum";
            this.gbDatum.Size = new System.Drawing.Size(405, 116);
            this.gbDatum.TabIndex = 0;
            this.gbDatum.TabStop = false;
            this.gbDatum.Text = "Szűrés";
            // 
            // textSzamlaig
            // 
            this.textSzamlaig.Location = new System.Drawing.Point(251, 53);
            this.textSzamlaig.Name = "textSzamlaig";
            this.textSzamlaig.Size = new System.Drawing.Size(127, 23);
            this.textSzamlaig.TabIndex = 5;
            // 
            // textSzamlatol
            // 
            this.textSzamlatol.Location = new System.Drawing.Point(117, 53);
            this.textSzamlatol.Name = "textSzamlatol";
            this.textSzamlatol.Size = new System.Drawing.Size(117, 23);
            this.textSzamlatol.TabIndex = 4;
            // 
            // dtp2
            // 
            this.dtp2.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtp2.Location = new System.Drawing.Point(251, 22);
            this.dtp2.Name = "dtp2";
            this.dtp2.Size = new System.Drawing.Size(114, 23);
            this.dtp2.TabIndex = 3;
            // 
            // dtp1
            // 
            this.dtp1.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtp1.Location = new System.Drawing.Point(117, 22);
            this.dtp1.Name = "dtp1";
            this.dtp1.Size = new System.Drawing.Size(114, 23);
            this.dtp1.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 59);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(91, 15);
            this.label2.TabIndex = 1;
            this.label2.Text = "Számla száma";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 28);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(91, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "Számla kelte";
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AutoGenerateColumns = false;
            this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.ContextMenuStrip = this.contextMenuStrip1;
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Location = new System.Drawing.Point(0, 0);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Consolas", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.dataGridView1.RowsDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView1.Size = new System.Drawing.Size(1035, 363);
            this.dataGridView1.TabIndex = 0;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mentésToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(114, 26);
            // 
            // mentésToolStripMenuItem
            // 
            this.mentésToolStripMenuItem.Name = "mentésToolStripMenuItem";
            this.mentésToolStripMenuItem.Size = new System.Drawing.Size(113, 22);
            this.mentésToolStripMenuItem.Text = "Mentés";
            this.mentésToolStripMenuItem.Click += new System.EventHandler(this.mentésToolStripMenuItem_Click);
            // 
            // btKixml
            // 
            this.btKixml.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btKixml.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.btKixml.Location = new System.Drawing.Point(965, 79);
            this.btKixml.Name = "btKixml";
            this.btKixml.Size = new System.Drawing.Size(116, 38);
            this.btKixml.TabIndex = 7;
            this.btKixml.Text = "Kimenő számlák XML-be";
            this.btKixml.UseVisualStyleBackColor = true;
            this.btKixml.Click += new System.EventHandler(this.btKixml_Click);
            // 
            // btBexml
            // 
            this.btBexml.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btBexml.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.btBexml.Location = new System.Drawing.Point(965, 124);
            this.btBexml.Name = "btBexml";
            this.btBexml.Size = new System.Drawing.Size(116, 38);
            this.btBexml.TabIndex = 7;
            this.btBexml.Text = "Bejövő számlák XML-be";
            this.btBexml.UseVisualStyleBackColor = true;
            this.btBexml.Click += new System.EventHandler(this.btBexml_Click);
            // 
            // textTetelszam
            // 
            this.textTetelszam.Location = new System.Drawing.Point(23, 139);
            this.textTetelszam.Name = "textTetelszam";
            this.textTetelszam.ReadOnly = true;
            this.textTetelszam.Size = new System.Drawing.Size(346, 23);
            this.textTetelszam.TabIndex = 8;
            this.textTetelszam.Text = "Tételszám :";
            // 
            // rbKimeno
            // 
            this.rbKimeno.AutoSize = true;
            this.rbKimeno.Location = new System.Drawing.Point(108, 83);
            this.rbKimeno.Name = "rbKimeno";
            this.rbKimeno.Size = new System.Drawing.Size(123, 19);
            this.rbKimeno.TabIndex = 6;
            this.rbKimeno.TabStop = true;
            this.rbKimeno.Text = "Kimenő számlák";
            this.rbKimeno.UseVisualStyleBackColor = true;
            // 
            // rbBejovo
            // 
            this.rbBejovo.AutoSize = true;
            this.rbBejovo.Location = new System.Drawing.Point(255, 85);
            this.rbBejovo.Name = "rbBejovo";
            this.rbBejovo.Size = new System.Drawing.Size(123, 19);
            this.rbBejovo.TabIndex = 7;
            this.rbBejovo.TabStop = true;
            this.rbBejovo.Text = "Bejövő számlák";
            this.rbBejovo.UseVisualStyleBackColor = true;
            // 
            // FLetoltSzamlak
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1135, 540);
            this.Controls.Add(this.splitContainer1);
            this.Name = "FLetoltSzamlak";
            this.Text = "GALRAREL - Számlák lekérdezése a NAV-tól";
            this.Load += new System.EventHandler(this.FLetoltSzamlak_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.gbDatum.ResumeLayout(false);
            this.gbDatum.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.GroupBox gbDatum;
        private System.Windows.Forms.Button btLeker;
        private System.Windows.Forms.DateTimePicker dtp2;
        private System.Windows.Forms.DateTimePicker dtp1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.ComboBox cbAdoszam;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox textBrutto;
        private System.Windows.Forms.TextBox textAfa;
        private System.Windows.Forms.TextBox textNetto;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label labelFolyamatban;
        private System.Windows.Forms.ComboBox cbPenznem;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox textSzamlaig;
        private System.Windows.Forms.TextBox textSzamlatol;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem mentésToolStripMenuItem;
        private System.Windows.Forms.Button btEgySzamla;
        private System.Windows.Forms.Button btEgyedi;
        private System.Windows.Forms.TextBox textTetelszam;
        private System.Windows.Forms.Button btMegszakit;
        private System.Windows.Forms.RadioButton rbBejovo;
        private System.Windows.Forms.RadioButton rbKimeno;
        private System.Windows.Forms.Button btBexml;
        private System.Windows.Forms.Button btKixml;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvcDatum;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvcSzamlaszam;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvcOperation;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvcVevo;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvcNetto;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvcNettoHuf;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvcAfa;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvcBrutto;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvcPenznem;
    }
}
