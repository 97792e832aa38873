namespace galrarel
{
    partial class Monitor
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.dtMonitorBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.dSNaplo = new galrarel.DSNaplo();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btRendezveMind = new System.Windows.Forms.Button();
            this.dtp2 = new System.Windows.Forms.DateTimePicker();
            this.dtp1 = new System.Windows.Forms.DateTimePicker();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cbAdoszam = new System.Windows.Forms.ComboBox();
            this.textSzamlaszam = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textRekordszam = new System.Windows.Forms.TextBox();
            this.btSzures = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rbStatusUres = new System.Windows.Forms.RadioButton();
            this.rbStatusProcessing = new System.Windows.Forms.RadioButton();
            this.rbStatusAborted = new System.Windows.Forms.RadioButton();
            this.rbStatusDone = new System.Windows.Forms.RadioButton();
            this.rbStatusMind = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbTipusStorno = new System.Windows.Forms.RadioButton();
            this.rbTipusMod = new System.Windows.Forms.RadioButton();
            this.rbTipusAnnul = new System.Windows.Forms.RadioButton();
            this.rbTipusNormal = new System.Windows.Forms.RadioButton();
            this.rbTipusMind = new System.Windows.Forms.RadioButton();
            this.dsNaplo1 = new galrarel.DSNaplo();
            this.szamlaDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.teljesitesDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.statusDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.datumDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.xmlfileDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.hfileDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.kuldesDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.operationDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.softnameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.rendezveDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.adoszamDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ridDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.trszamDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tetelDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.keltezes = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtMonitorBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dSNaplo)).BeginInit();
            this.panel1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dsNaplo1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AutoGenerateColumns = false;
            this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.szamlaDataGridViewTextBoxColumn,
            this.teljesitesDataGridViewTextBoxColumn,
            this.statusDataGridViewTextBoxColumn,
            this.datumDataGridViewTextBoxColumn,
            this.xmlfileDataGridViewTextBoxColumn,
            this.hfileDataGridViewTextBoxColumn,
            this.kuldesDataGridViewTextBoxColumn,
            this.operationDataGridViewTextBoxColumn,
            this.softnameDataGridViewTextBoxColumn,
            this.rendezveDataGridViewCheckBoxColumn,
            this.adoszamDataGridViewTextBoxColumn,
            this.ridDataGridViewTextBoxColumn,
            this.dgvID,
            this.trszamDataGridViewTextBoxColumn,
            this.tetelDataGridViewTextBoxColumn,
            this.keltezes});
            this.dataGridView1.DataSource = this.dtMonitorBindingSource;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.LightSteelBlue;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.Khaki;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView1.DefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.dataGridView1.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dataGridView1.Location = new System.Drawing.Point(0, 149);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.Size = new System.Drawing.Size(979, 416);
            this.dataGridView1.TabIndex = 0;
            this.dataGridView1.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellContentClick);
            this.dataGridView1.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellDoubleClick);
            this.dataGridView1.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellValueChanged);
            this.dataGridView1.ColumnHeaderMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView1_ColumnHeaderMouseDoubleClick);
            // 
            // dtMonitorBindingSource
            // 
            this.dtMonitorBindingSource.DataMember = "dtMonitor";
            this.dtMonitorBindingSource.DataSource = this.dSNaplo;
            // 
            // dSNaplo
            // 
            this.dSNaplo.DataSetName = "DSNaplo";
            this.dSNaplo.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btRendezveMind);
            this.panel1.Controls.Add(this.dtp2);
            this.panel1.Controls.Add(this.dtp1);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.cbAdoszam);
            this.panel1.Controls.Add(this.textSzamlaszam);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.textRekordszam);
            this.panel1.Controls.Add(this.btSzures);
            this.panel1.Controls.Add(this.groupBox2);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.dataGridView1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.panel1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(979, 565);
            this.panel1.TabIndex = 1;
            // 
            // btRendezveMind
            // 
            this.btRendezveMind.Location = new System.Drawing.Point(805, 79);
            this.btRendezveMind.Name = "btRendezveMind";
            this.btRendezveMind.Size = new System.Drawing.Size(120, 56);
            this.btRendezveMind.TabIndex = 13;
            this.btRendezveMind.Text = "Az összes hibás számla rendezése";
            this.btRendezveMind.UseVisualStyleBackColor = true;
            this.btRendezveMind.Visible = false;
            this.btRendezveMind.Click += new System.EventHandler(this.btRendezveMind_Click);
            // 
            // dtp2
            // 
            this.dtp2.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtp2.Location = new System.Drawing.Point(515, 118);
            this.dtp2.Name = "dtp2";
            this.dtp2.Size = new System.Drawing.Size(97, 22);
            this.dtp2.TabIndex = 12;
            // 
            // dtp1
            // 
            this.dtp1.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtp1.Location = new System.Drawing.Point(407, 118);
            this.dtp1.Name = "dtp1";
            this.dtp1.Size = new System.Drawing.Size(102, 22);
            this.dtp1.TabIndex = 11;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(259, 121);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(136, 14);
            this.label3.TabIndex = 10;
            this.label3.Text = "Számla kelte intervallum";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(506, 14);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(63, 14);
            this.label2.TabIndex = 9;
            this.label2.Text = "ADÓSZÁM";
            // 
            // cbAdoszam
            // 
            this.cbAdoszam.DropDownWidth = 335;
            this.cbAdoszam.FormattingEnabled = true;
            this.cbAdoszam.Items.AddRange(new object[] {
            "MIND"});
            this.cbAdoszam.Location = new System.Drawing.Point(509, 32);
            this.cbAdoszam.Name = "cbAdoszam";
            this.cbAdoszam.Size = new System.Drawing.Size(135, 22);
            this.cbAdoszam.TabIndex = 8;
            this.cbAdoszam.DropDown += new System.EventHandler(this.cbAdoszam_DropDown);
            this.cbAdoszam.DropDownClosed += new System.EventHandler(this.cbAdoszam_DropDownClosed);
            this.cbAdoszam.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.cbAdoszam_Format);
            // 
            // textSzamlaszam
            // 
            this.textSzamlaszam.Location = new System.Drawing.Point(509, 79);
            this.textSzamlaszam.Name = "textSzamlaszam";
            this.textSzamlaszam.Size = new System.Drawing.Size(212, 22);
            this.textSzamlaszam.TabIndex = 7;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(506, 62);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(83, 14);
            this.label1.TabIndex = 6;
            this.label1.Text = "SZÁMLASZÁM";
            // 
            // textRekordszam
            // 
            this.textRekordszam.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.textRekordszam.ForeColor = System.Drawing.SystemColors.WindowText;
            this.textRekordszam.Location = new System.Drawing.Point(12, 116);
            this.textRekordszam.Name = "textRekordszam";
            this.textRekordszam.ReadOnly = true;
            this.textRekordszam.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.textRekordszam.Size = new System.Drawing.Size(226, 22);
            this.textRekordszam.TabIndex = 5;
            this.textRekordszam.Text = "Tételszám";
            // 
            // btSzures
            // 
            this.btSzures.Location = new System.Drawing.Point(806, 23);
            this.btSzures.Name = "btSzures";
            this.btSzures.Size = new System.Drawing.Size(86, 42);
            this.btSzures.TabIndex = 3;
            this.btSzures.Text = "Szűrés";
            this.btSzures.UseVisualStyleBackColor = true;
            this.btSzures.Click += new System.EventHandler(this.btSzures_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rbStatusUres);
            this.groupBox2.Controls.Add(this.rbStatusProcessing);
            this.groupBox2.Controls.Add(this.rbStatusAborted);
            this.groupBox2.Controls.Add(this.rbStatusDone);
            this.groupBox2.Controls.Add(this.rbStatusMind);
            this.groupBox2.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.groupBox2.Location = new System.Drawing.Point(256, 14);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(231, 96);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "SZÁMLA STÁTUSZA";
            // 
            // rbStatusUres
            // 
            this.rbStatusUres.AutoSize = true;
            this.rbStatusUres.Location = new System.Drawing.Point(119, 45);
            this.rbStatusUres.Name = "rbStatusUres";
            this.rbStatusUres.Size = new System.Drawing.Size(49, 18);
            this.rbStatusUres.TabIndex = 4;
            this.rbStatusUres.TabStop = true;
            this.rbStatusUres.Text = "Üres";
            this.rbStatusUres.UseVisualStyleBackColor = true;
            // 
            // rbStatusProcessing
            // 
            this.rbStatusProcessing.AutoSize = true;
            this.rbStatusProcessing.Location = new System.Drawing.Point(119, 21);
            this.rbStatusProcessing.Name = "rbStatusProcessing";
            this.rbStatusProcessing.Size = new System.Drawing.Size(93, 18);
            this.rbStatusProcessing.TabIndex = 3;
            this.rbStatusProcessing.TabStop = true;
            this.rbStatusProcessing.Text = "Folyamatban";
            this.rbStatusProcessing.UseVisualStyleBackColor = true;
            // 
            // rbStatusAborted
            // 
            this.rbStatusAborted.AutoSize = true;
            this.rbStatusAborted.Location = new System.Drawing.Point(6, 65);
            this.rbStatusAborted.Name = "rbStatusAborted";
            this.rbStatusAborted.Size = new System.Drawing.Size(103, 18);
            this.rbStatusAborted.TabIndex = 2;
            this.rbStatusAborted.TabStop = true;
            this.rbStatusAborted.Text = "Visszautasított";
            this.rbStatusAborted.UseVisualStyleBackColor = true;
            // 
            // rbStatusDone
            // 
            this.rbStatusDone.AutoSize = true;
            this.rbStatusDone.Location = new System.Drawing.Point(6, 42);
            this.rbStatusDone.Name = "rbStatusDone";
            this.rbStatusDone.Size = new System.Drawing.Size(82, 18);
            this.rbStatusDone.TabIndex = 1;
            this.rbStatusDone.TabStop = true;
            this.rbStatusDone.Text = "Elfogadott";
            this.rbStatusDone.UseVisualStyleBackColor = true;
            // 
            // rbStatusMind
            // 
            this.rbStatusMind.AutoSize = true;
            this.rbStatusMind.Location = new System.Drawing.Point(6, 19);
            this.rbStatusMind.Name = "rbStatusMind";
            this.rbStatusMind.Size = new System.Drawing.Size(50, 18);
            this.rbStatusMind.TabIndex = 0;
            this.rbStatusMind.TabStop = true;
            this.rbStatusMind.Text = "Mind";
            this.rbStatusMind.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbTipusStorno);
            this.groupBox1.Controls.Add(this.rbTipusMod);
            this.groupBox1.Controls.Add(this.rbTipusAnnul);
            this.groupBox1.Controls.Add(this.rbTipusNormal);
            this.groupBox1.Controls.Add(this.rbTipusMind);
            this.groupBox1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.groupBox1.Location = new System.Drawing.Point(12, 14);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(226, 96);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "SZÁMLA TÍPUSA";
            // 
            // rbTipusStorno
            // 
            this.rbTipusStorno.AutoSize = true;
            this.rbTipusStorno.Location = new System.Drawing.Point(6, 65);
            this.rbTipusStorno.Name = "rbTipusStorno";
            this.rbTipusStorno.Size = new System.Drawing.Size(62, 18);
            this.rbTipusStorno.TabIndex = 4;
            this.rbTipusStorno.TabStop = true;
            this.rbTipusStorno.Text = "Stornó";
            this.rbTipusStorno.UseVisualStyleBackColor = true;
            // 
            // rbTipusMod
            // 
            this.rbTipusMod.AutoSize = true;
            this.rbTipusMod.Location = new System.Drawing.Point(89, 19);
            this.rbTipusMod.Name = "rbTipusMod";
            this.rbTipusMod.Size = new System.Drawing.Size(74, 18);
            this.rbTipusMod.TabIndex = 3;
            this.rbTipusMod.TabStop = true;
            this.rbTipusMod.Text = "Módosító";
            this.rbTipusMod.UseVisualStyleBackColor = true;
            // 
            // rbTipusAnnul
            // 
            this.rbTipusAnnul.AutoSize = true;
            this.rbTipusAnnul.Location = new System.Drawing.Point(89, 42);
            this.rbTipusAnnul.Name = "rbTipusAnnul";
            this.rbTipusAnnul.Size = new System.Drawing.Size(109, 18);
            this.rbTipusAnnul.TabIndex = 2;
            this.rbTipusAnnul.TabStop = true;
            this.rbTipusAnnul.Text = "Érvénytelenítés";
            this.rbTipusAnnul.UseVisualStyleBackColor = true;
            // 
            // rbTipusNormal
            // 
            this.rbTipusNormal.AutoSize = true;
            this.rbTipusNormal.Location = new System.Drawing.Point(6, 42);
            this.rbTipusNormal.Name = "rbTipusNormal";
            this.rbTipusNormal.Size = new System.Drawing.Size(62, 18);
            this.rbTipusNormal.TabIndex = 1;
            this.rbTipusNormal.TabStop = true;
            this.rbTipusNormal.Text = "Normál";
            this.rbTipusNormal.UseVisualStyleBackColor = true;
            // 
            // rbTipusMind
            // 
            this.rbTipusMind.AutoSize = true;
            this.rbTipusMind.Location = new System.Drawing.Point(6, 19);
            this.rbTipusMind.Name = "rbTipusMind";
            this.rbTipusMind.Size = new System.Drawing.Size(50, 18);
            this.rbTipusMind.TabIndex = 0;
            this.rbTipusMind.TabStop = true;
            this.rbTipusMind.Text = "Mind";
            this.rbTipusMind.UseVisualStyleBackColor = true;
            // 
            // dsNaplo1
            // 
            this.dsNaplo1.DataSetName = "DSNaplo";
            this.dsNaplo1.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // szamlaDataGridViewTextBoxColumn
            // 
            this.szamlaDataGridViewTextBoxColumn.DataPropertyName = "szamla";
            this.szamlaDataGridViewTextBoxColumn.HeaderText = "szamla";
            this.szamlaDataGridViewTextBoxColumn.Name = "szamlaDataGridViewTextBoxColumn";
            this.szamlaDataGridViewTextBoxColumn.ReadOnly = true;
            this.szamlaDataGridViewTextBoxColumn.Width = 66;
            // 
            // teljesitesDataGridViewTextBoxColumn
            // 
            this.teljesitesDataGridViewTextBoxColumn.DataPropertyName = "teljesites";
            this.teljesitesDataGridViewTextBoxColumn.HeaderText = "teljesites";
            this.teljesitesDataGridViewTextBoxColumn.Name = "teljesitesDataGridViewTextBoxColumn";
            this.teljesitesDataGridViewTextBoxColumn.ReadOnly = true;
            this.teljesitesDataGridViewTextBoxColumn.Width = 80;
            // 
            // statusDataGridViewTextBoxColumn
            // 
            this.statusDataGridViewTextBoxColumn.DataPropertyName = "status";
            this.statusDataGridViewTextBoxColumn.HeaderText = "status";
            this.statusDataGridViewTextBoxColumn.Name = "statusDataGridViewTextBoxColumn";
            this.statusDataGridViewTextBoxColumn.ReadOnly = true;
            this.statusDataGridViewTextBoxColumn.Width = 65;
            // 
            // datumDataGridViewTextBoxColumn
            // 
            this.datumDataGridViewTextBoxColumn.DataPropertyName = "datum";
            this.datumDataGridViewTextBoxColumn.HeaderText = "datum";
            this.datumDataGridViewTextBoxColumn.Name = "datumDataGridViewTextBoxColumn";
            this.datumDataGridViewTextBoxColumn.ReadOnly = true;
            this.datumDataGridViewTextBoxColumn.Width = 67;
            // 
            // xmlfileDataGridViewTextBoxColumn
            // 
            this.xmlfileDataGridViewTextBoxColumn.DataPropertyName = "xmlfile";
            this.xmlfileDataGridViewTextBoxColumn.HeaderText = "xmlfile";
            this.xmlfileDataGridViewTextBoxColumn.Name = "xmlfileDataGridViewTextBoxColumn";
            this.xmlfileDataGridViewTextBoxColumn.ReadOnly = true;
            this.xmlfileDataGridViewTextBoxColumn.Width = 65;
            // 
            // hfileDataGridViewTextBoxColumn
            // 
            this.hfileDataGridViewTextBoxColumn.DataPropertyName = "hfile";
            this.hfileDataGridViewTextBoxColumn.HeaderText = "hfile";
            this.hfileDataGridViewTextBoxColumn.Name = "hfileDataGridViewTextBoxColumn";
            this.hfileDataGridViewTextBoxColumn.ReadOnly = true;
            this.hfileDataGridViewTextBoxColumn.Width = 54;
            // 
            // kuldesDataGridViewTextBoxColumn
            // 
            this.kuldesDataGridViewTextBoxColumn.DataPropertyName = "kuldes";
            this.kuldesDataGridViewTextBoxColumn.HeaderText = "kuldes";
            this.kuldesDataGridViewTextBoxColumn.Name = "kuldesDataGridViewTextBoxColumn";
            this.kuldesDataGridViewTextBoxColumn.ReadOnly = true;
            this.kuldesDataGridViewTextBoxColumn.Width = 66;
            // 
            // operationDataGridViewTextBoxColumn
            // 
            this.operationDataGridViewTextBoxColumn.DataPropertyName = "operation";
            this.operationDataGridViewTextBoxColumn.HeaderText = "operation";
            this.operationDataGridViewTextBoxColumn.Name = "operationDataGridViewTextBoxColumn";
            this.operationDataGridViewTextBoxColumn.ReadOnly = true;
            this.operationDataGridViewTextBoxColumn.Width = 84;
            // 
            // softnameDataGridViewTextBoxColumn
            // 
            this.softnameDataGridViewTextBoxColumn.DataPropertyName = "softname";
            this.softnameDataGridViewTextBoxColumn.HeaderText = "softname";
            this.softnameDataGridViewTextBoxColumn.Name = "softnameDataGridViewTextBoxColumn";
            this.softnameDataGridViewTextBoxColumn.ReadOnly = true;
            this.softnameDataGridViewTextBoxColumn.Width = 83;
            // 
            // rendezveDataGridViewCheckBoxColumn
            // 
            this.rendezveDataGridViewCheckBoxColumn.DataPropertyName = "rendezve";
            this.rendezveDataGridViewCheckBoxColumn.HeaderText = "rendezve";
            this.rendezveDataGridViewCheckBoxColumn.Name = "rendezveDataGridViewCheckBoxColumn";
            this.rendezveDataGridViewCheckBoxColumn.Width = 63;
            // 
            // adoszamDataGridViewTextBoxColumn
            // 
            this.adoszamDataGridViewTextBoxColumn.DataPropertyName = "adoszam";
            this.adoszamDataGridViewTextBoxColumn.HeaderText = "adoszam";
            this.adoszamDataGridViewTextBoxColumn.Name = "adoszamDataGridViewTextBoxColumn";
            this.adoszamDataGridViewTextBoxColumn.ReadOnly = true;
            this.adoszamDataGridViewTextBoxColumn.Width = 78;
            // 
            // ridDataGridViewTextBoxColumn
            // 
            this.ridDataGridViewTextBoxColumn.DataPropertyName = "rid";
            this.ridDataGridViewTextBoxColumn.HeaderText = "rid";
            this.ridDataGridViewTextBoxColumn.Name = "ridDataGridViewTextBoxColumn";
            this.ridDataGridViewTextBoxColumn.ReadOnly = true;
            this.ridDataGridViewTextBoxColumn.Width = 45;
            // 
            // dgvID
            // 
            this.dgvID.DataPropertyName = "ID";
            this.dgvID.HeaderText = "ID";
            this.dgvID.Name = "dgvID";
            this.dgvID.ReadOnly = true;
            this.dgvID.Width = 44;
            // 
            // trszamDataGridViewTextBoxColumn
            // 
            this.trszamDataGridViewTextBoxColumn.DataPropertyName = "trszam";
            this.trszamDataGridViewTextBoxColumn.HeaderText = "trszam";
            this.trszamDataGridViewTextBoxColumn.Name = "trszamDataGridViewTextBoxColumn";
            this.trszamDataGridViewTextBoxColumn.ReadOnly = true;
            this.trszamDataGridViewTextBoxColumn.Width = 67;
            // 
            // tetelDataGridViewTextBoxColumn
            // 
            this.tetelDataGridViewTextBoxColumn.DataPropertyName = "tetel";
            this.tetelDataGridViewTextBoxColumn.HeaderText = "tetel";
            this.tetelDataGridViewTextBoxColumn.Name = "tetelDataGridViewTextBoxColumn";
            this.tetelDataGridViewTextBoxColumn.ReadOnly = true;
            this.tetelDataGridViewTextBoxColumn.Width = 58;
            // 
            // keltezes
            // 
            this.keltezes.DataPropertyName = "keltezes";
            this.keltezes.HeaderText = "keltezes";
            this.keltezes.Name = "keltezes";
            this.keltezes.ReadOnly = true;
            this.keltezes.Width = 76;
            // 
            // Monitor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(979, 565);
            this.Controls.Add(this.panel1);
            this.Name = "Monitor";
            this.Text = "GALRAREL - NAV kommunikációs napló";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Monitor_FormClosing);
            this.Load += new System.EventHandler(this.Monitor_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtMonitorBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dSNaplo)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dsNaplo1)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.BindingSource dtMonitorBindingSource;
        private DSNaplo dSNaplo;
        private DSNaplo dsNaplo1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btSzures;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton rbStatusAborted;
        private System.Windows.Forms.RadioButton rbStatusDone;
        private System.Windows.Forms.RadioButton rbStatusMind;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rbTipusStorno;
        private System.Windows.Forms.RadioButton rbTipusMod;
        private System.Windows.Forms.RadioButton rbTipusAnnul;
        private System.Windows.Forms.RadioButton rbTipusNormal;
        private System.Windows.Forms.RadioButton rbTipusMind;
        private System.Windows.Forms.RadioButton rbStatusUres;
        private System.Windows.Forms.RadioButton rbStatusProcessing;
        private System.Windows.Forms.TextBox textRekordszam;
        private System.Windows.Forms.TextBox textSzamlaszam;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DateTimePicker dtp2;
        private System.Windows.Forms.DateTimePicker dtp1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbAdoszam;
        private System.Windows.Forms.Button btRendezveMind;
        private System.Windows.Forms.DataGridViewTextBoxColumn szamlaDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn teljesitesDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn statusDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn datumDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn xmlfileDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn hfileDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn kuldesDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn operationDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn softnameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn rendezveDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn adoszamDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn ridDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvID;
        private System.Windows.Forms.DataGridViewTextBoxColumn trszamDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn tetelDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn keltezes;
    }
}
