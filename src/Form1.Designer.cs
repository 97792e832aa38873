namespace galrarel
{
    partial class Form1
    {
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // Under Mono a tray icon disposed while still shown keeps the process from
                // ending (the finalizer thread waits on the X server), so it is hidden first.
                notifyIcon1.Visible = false;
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
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.újAdózóToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.beállításokToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lekérdezésToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.táblázatosFormátumToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.miHibasSzamlak = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiLekerSzamlak = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmAdatokHelyreallitasa = new System.Windows.Forms.ToolStripMenuItem();
            this.miQtp = new System.Windows.Forms.ToolStripMenuItem();
            this.miRegisztral = new System.Windows.Forms.ToolStripMenuItem();
            this.miRegKodGeneral = new System.Windows.Forms.ToolStripMenuItem();
            this.galraRelFrissítéseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SendAdatMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.gbKapcsolat = new System.Windows.Forms.GroupBox();
            this.lbAdoszamok = new System.Windows.Forms.ListBox();
            this.gbFelad = new System.Windows.Forms.GroupBox();
            this.lbFeladasok = new galrarel.ScrollingListBox();
            this.gbStatusz = new System.Windows.Forms.GroupBox();
            this.lbStatusok = new System.Windows.Forms.ListBox();
            this.textAlsoSor = new System.Windows.Forms.TextBox();
            this.dsNaplo1 = new galrarel.DSNaplo();
            this.bindingSource1 = new System.Windows.Forms.BindingSource(this.components);
            this.contextMenuStrip1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.gbKapcsolat.SuspendLayout();
            this.gbFelad.SuspendLayout();
            this.gbStatusz.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dsNaplo1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).BeginInit();
            this.SuspendLayout();
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenu = this.contextMenu1;
            this.notifyIcon1.Icon = galrarel.Properties.Resources.galrarel;
            this.notifyIcon1.Text = "GALRAREL";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseDoubleClick);
            // 
            // contextMenu1
            // 
            this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem2,
            this.menuItem1});
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 0;
            this.menuItem2.Text = "Megnyitás";
            this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 1;
            this.menuItem1.Text = "Kilépés";
            this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.újAdózóToolStripMenuItem,
            this.beállításokToolStripMenuItem,
            this.lekérdezésToolStripMenuItem,
            this.táblázatosFormátumToolStripMenuItem,
            this.miHibasSzamlak,
            this.tsmiLekerSzamlak,
            this.tsmAdatokHelyreallitasa,
            this.miQtp,
            this.miRegisztral,
            this.miRegKodGeneral,
            this.galraRelFrissítéseToolStripMenuItem,
            this.SendAdatMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(221, 268);
            // 
            // újAdózóToolStripMenuItem
            // 
            this.újAdózóToolStripMenuItem.Name = "újAdózóToolStripMenuItem";
            this.újAdózóToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.újAdózóToolStripMenuItem.Text = "Új adózó";
            this.újAdózóToolStripMenuItem.Click += new System.EventHandler(this.újAdózóToolStripMenuItem_Click);
            // 
            // beállításokToolStripMenuItem
            // 
            this.beállításokToolStripMenuItem.Name = "beállításokToolStripMenuItem";
            this.beállításokToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.beállításokToolStripMenuItem.Text = "Beállítások";
            this.beállításokToolStripMenuItem.Click += new System.EventHandler(this.beállításokToolStripMenuItem_Click);
            // 
            // lekérdezésToolStripMenuItem
            // 
            this.lekérdezésToolStripMenuItem.Name = "lekérdezésToolStripMenuItem";
            this.lekérdezésToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.lekérdezésToolStripMenuItem.Text = "Lekérdezés";
            this.lekérdezésToolStripMenuItem.Click += new System.EventHandler(this.lekérdezésToolStripMenuItem_Click);
            // 
            // táblázatosFormátumToolStripMenuItem
            // 
            this.táblázatosFormátumToolStripMenuItem.Name = "táblázatosFormátumToolStripMenuItem";
            this.táblázatosFormátumToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.táblázatosFormátumToolStripMenuItem.Text = "Táblázatos formátum";
            this.táblázatosFormátumToolStripMenuItem.Click += new System.EventHandler(this.táblázatosFormátumToolStripMenuItem_Click);
            // 
            // miHibasSzamlak
            // 
            this.miHibasSzamlak.Name = "miHibasSzamlak";
            this.miHibasSzamlak.Size = new System.Drawing.Size(220, 22);
            this.miHibasSzamlak.Text = "Hibás számlák";
            this.miHibasSzamlak.Click += new System.EventHandler(this.miHibasSzamlak_Click);
            // 
            // tsmiLekerSzamlak
            // 
            this.tsmiLekerSzamlak.Name = "tsmiLekerSzamlak";
            this.tsmiLekerSzamlak.Size = new System.Drawing.Size(220, 22);
            this.tsmiLekerSzamlak.Text = "Számlák lekérdezése";
            this.tsmiLekerSzamlak.Click += new System.EventHandler(this.tsmiLekerSzamlak_Click);
            // 
            // tsmAdatokHelyreallitasa
            // 
            this.tsmAdatokHelyreallitasa.Name = "tsmAdatokHelyreallitasa";
            this.tsmAdatokHelyreallitasa.Size = new System.Drawing.Size(220, 22);
            this.tsmAdatokHelyreallitasa.Text = "Adatok helyreállítása";
            this.tsmAdatokHelyreallitasa.Click += new System.EventHandler(this.tsmAdatokHelyreallitasa_Click);
            // 
            // miQtp
            // 
            this.miQtp.Name = "miQtp";
            this.miQtp.Size = new System.Drawing.Size(220, 22);
            this.miQtp.Text = "Adószám ellenőrzés";
            this.miQtp.Visible = false;
            this.miQtp.Click += new System.EventHandler(this.adószámEllenőrzésToolStripMenuItem_Click);
            // 
            // miRegisztral
            // 
            this.miRegisztral.Name = "miRegisztral";
            this.miRegisztral.Size = new System.Drawing.Size(220, 22);
            this.miRegisztral.Text = "Regisztráció";
            this.miRegisztral.Click += new System.EventHandler(this.miRegisztral_Click);
            // 
            // miRegKodGeneral
            // 
            this.miRegKodGeneral.Name = "miRegKodGeneral";
            this.miRegKodGeneral.Size = new System.Drawing.Size(220, 22);
            this.miRegKodGeneral.Text = "Regisztrációs kód generálás";
            this.miRegKodGeneral.Visible = false;
            // 
            // galraRelFrissítéseToolStripMenuItem
            // 
            this.galraRelFrissítéseToolStripMenuItem.Name = "galraRelFrissítéseToolStripMenuItem";
            this.galraRelFrissítéseToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.galraRelFrissítéseToolStripMenuItem.Text = "GALRAREL frissítése";
            this.galraRelFrissítéseToolStripMenuItem.Visible = false;
            this.galraRelFrissítéseToolStripMenuItem.Click += new System.EventHandler(this.galraRelFrissítéseToolStripMenuItem_Click);
            // 
            // SendAdatMenuItem
            // 
            this.SendAdatMenuItem.Name = "SendAdatMenuItem";
            this.SendAdatMenuItem.Size = new System.Drawing.Size(220, 22);
            this.SendAdatMenuItem.Text = "Adat küldés";
            this.SendAdatMenuItem.Visible = false;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.gbKapcsolat, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.gbFelad, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.gbStatusz, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.textAlsoSor, 0, 3);
            this.tableLayoutPanel1.ContextMenuStrip = this.contextMenuStrip1;
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 22F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 48F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(840, 516);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // gbKapcsolat
            // 
            this.gbKapcsolat.Controls.Add(this.lbAdoszamok);
            this.gbKapcsolat.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbKapcsolat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.gbKapcsolat.Location = new System.Drawing.Point(3, 3);
            this.gbKapcsolat.Name = "gbKapcsolat";
            this.gbKapcsolat.Size = new System.Drawing.Size(834, 100);
            this.gbKapcsolat.TabIndex = 0;
            this.gbKapcsolat.TabStop = false;
            this.gbKapcsolat.Text = "Kapcsolat";
            // 
            // lbAdoszamok
            // 
            this.lbAdoszamok.ContextMenuStrip = this.contextMenuStrip1;
            this.lbAdoszamok.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbAdoszamok.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lbAdoszamok.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbAdoszamok.FormattingEnabled = true;
            this.lbAdoszamok.ItemHeight = 14;
            this.lbAdoszamok.Location = new System.Drawing.Point(3, 16);
            this.lbAdoszamok.Name = "lbAdoszamok";
            this.lbAdoszamok.Size = new System.Drawing.Size(828, 81);
            this.lbAdoszamok.TabIndex = 0;
            this.lbAdoszamok.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbAdoszamok_DrawItem);
            // 
            // gbFelad
            // 
            this.gbFelad.Controls.Add(this.lbFeladasok);
            this.gbFelad.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbFelad.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.gbFelad.Location = new System.Drawing.Point(3, 109);
            this.gbFelad.Name = "gbFelad";
            this.gbFelad.Size = new System.Drawing.Size(834, 224);
            this.gbFelad.TabIndex = 1;
            this.gbFelad.TabStop = false;
            this.gbFelad.Text = "Számla feladások";
            // 
            // lbFeladasok
            // 
            this.lbFeladasok.ContextMenuStrip = this.contextMenuStrip1;
            this.lbFeladasok.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbFeladasok.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lbFeladasok.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbFeladasok.FormattingEnabled = true;
            this.lbFeladasok.HorizontalScrollbar = true;
            this.lbFeladasok.ItemHeight = 14;
            this.lbFeladasok.Location = new System.Drawing.Point(3, 16);
            this.lbFeladasok.Name = "lbFeladasok";
            this.lbFeladasok.Size = new System.Drawing.Size(828, 205);
            this.lbFeladasok.TabIndex = 0;
            this.lbFeladasok.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbFeladasok_DrawItem);
            this.lbFeladasok.Enter += new System.EventHandler(this.lbFeladasok_Enter);
            // 
            // gbStatusz
            // 
            this.gbStatusz.Controls.Add(this.lbStatusok);
            this.gbStatusz.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbStatusz.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.gbStatusz.Location = new System.Drawing.Point(3, 339);
            this.gbStatusz.Name = "gbStatusz";
            this.gbStatusz.Size = new System.Drawing.Size(834, 148);
            this.gbStatusz.TabIndex = 2;
            this.gbStatusz.TabStop = false;
            this.gbStatusz.Text = "Státusz lekérdezések";
            // 
            // lbStatusok
            // 
            this.lbStatusok.ContextMenuStrip = this.contextMenuStrip1;
            this.lbStatusok.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbStatusok.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbStatusok.FormattingEnabled = true;
            this.lbStatusok.HorizontalScrollbar = true;
            this.lbStatusok.ItemHeight = 14;
            this.lbStatusok.Location = new System.Drawing.Point(3, 16);
            this.lbStatusok.Name = "lbStatusok";
            this.lbStatusok.Size = new System.Drawing.Size(828, 129);
            this.lbStatusok.TabIndex = 0;
            // 
            // textAlsoSor
            // 
            this.textAlsoSor.BackColor = System.Drawing.SystemColors.Control;
            this.textAlsoSor.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textAlsoSor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textAlsoSor.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.textAlsoSor.Location = new System.Drawing.Point(3, 493);
            this.textAlsoSor.Name = "textAlsoSor";
            this.textAlsoSor.ReadOnly = true;
            this.textAlsoSor.Size = new System.Drawing.Size(834, 20);
            this.textAlsoSor.TabIndex = 3;
            this.textAlsoSor.TabStop = false;
            this.textAlsoSor.Text = "Példa Szoftver Kft. - www.support.example - galrarel@support.example ";
            // 
            // dsNaplo1
            // 
            this.dsNaplo1.DataSetName = "DSNaplo";
            // 
            // bindingSource1
            // 
            this.bindingSource1.DataMember = "dtMonitor";
            this.bindingSource1.DataSource = this.dsNaplo1;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(840, 516);
            this.ContextMenuStrip = this.contextMenuStrip1;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Icon = galrarel.Properties.Resources.galrarel;
            this.Name = "Form1";
            this.Text = "GALRAREL - NAV Online Számla kapcsolat";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form1_FormClosed);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.SizeChanged += new System.EventHandler(this.Form1_SizeChanged);
            this.contextMenuStrip1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.gbKapcsolat.ResumeLayout(false);
            this.gbFelad.ResumeLayout(false);
            this.gbStatusz.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dsNaplo1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
