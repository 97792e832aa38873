/*
 * Shows invoice submission log rows in a grid, lets the user narrow them down, and lets the user
 * tick rows as settled (rendezve). The constructor copies the caller's table into a private
 * working table, which is bound to the grid through myBs. The filter button rebuilds that working
 * table from the caller's rows plus the monthly monitor XML files in the chosen date span. It then
 * applies a row filter built from the radio buttons, invoice number and tax number.
 * Double-clicking a file name cell looks for that file in per-tax-number folders under mpath and
 * opens it in HibaNez, and ticks travel back to the caller's table through rendezve_atadasa.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Linq;
using System.Threading;

namespace galrarel
{
    public partial class Monitor : Form
    {
        /// <summary>
        /// Base folder; each tax number has its own subfolder under it, holding hiba, regi, jtett,
        /// nav2016 or hibas subfolders that are searched on double-click.
        /// </summary>
        string mpath;
        public Monitor myMonitor;
        public BindingSource myBs;
        /// <summary>
        /// Working copy shown in the grid. Filtering and the merged monthly files change only this
        /// table, never the caller's.
        /// </summary>
        DSNaplo.dtMonitorDataTable dtMon;
        DataTable dtfMon;
        /// <summary>
        /// The caller's table. It gets back only rendezve values, matched by ID.
        /// </summary>
        DSNaplo.dtMonitorDataTable FMonitor;

        /// <summary>
        /// True when the form opens as the list of faulty invoices. That mode sets a fixed error
        /// filter on load, keeps the rendezve column editable and shows the settle-all button.
        /// </summary>
        bool InitHibak;

        public Monitor(DSNaplo.dtMonitorDataTable pData,string ppath,bool pInitHibak)
        {
            InitializeComponent();
            myMonitor = this;
            dtMon = new DSNaplo.dtMonitorDataTable();
            dtfMon = new DataTable();

            mpath = ppath;

            FMonitor = pData;
            try
            {
                // OverwriteChanges loads the caller's rows as unchanged originals into the
                // separate working table, so later edits here never touch pData directly.
                pData.CopyToDataTable(dtMon, LoadOption.OverwriteChanges);
                myBs = new BindingSource();
                myBs.DataSource = dtMon;

            }
            catch(Exception ee)
            {
                string errs = ee.Message;
            }

            InitHibak = pInitHibak;

            // Outside error mode the rendezve checkbox column (index 9 in the designer order) is
            // locked.
            if (pInitHibak == false)
            {
                dataGridView1.Columns[9].ReadOnly = true;
                btRendezveMind.Visible = false;
            }
            else
            {
                btRendezveMind.Visible = true;
            }

            dataGridView1.DataSource = myBs;
            // Widths are set for columns 0 to 13 only. The last two columns, tetel and keltezes,
            // keep the widths from the designer.
            dataGridView1.Columns[0].Width = 80;
            dataGridView1.Columns[1].Width = 80;
            dataGridView1.Columns[2].Width = 80;
            dataGridView1.Columns[3].Width = 80;
            dataGridView1.Columns[4].Width = 100;
            dataGridView1.Columns[5].Width = 110;
            dataGridView1.Columns[6].Width = 50;
            dataGridView1.Columns[7].Width = 80;
            dataGridView1.Columns[8].Width = 50;
            dataGridView1.Columns[9].Width = 40;
            dataGridView1.Columns[10].Width = 80;
            dataGridView1.Columns[11].Width = 50;
            dataGridView1.Columns[12].Width = 110;
            dataGridView1.Columns[13].Width = 40;


        }




        /// <summary>
        /// The column index decides which file is opened: 5 is hfile, the error file, and 4 is
        /// xmlfile, the invoice XML. The tax number always comes from column 10 and the invoice
        /// number from column 0.
        /// </summary>
        private void dataGridView1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            string s2 = sender.ToString();

            string fn;
            string adoszam = "";
            string f = "";
            string szla = "";

            string y="", m="", d="", y2="", m2="", d2="", xmltype = "", orastatus="";

            if (e.RowIndex > -1)
            {
                if (dataGridView1.CurrentCell.ColumnIndex == 5)
                {
                    //HFILE
                    adoszam = dataGridView1.CurrentRow.Cells[10].Value.ToString();
                    szla = dataGridView1.CurrentRow.Cells[0].Value.ToString();
                    f = dataGridView1.CurrentCell.Value.ToString();
                    // The error file is looked for in the hiba folder first and then in regi. The
                    // message box appears only if both lookups fail.
                    fn = mpath + "/" + adoszam + "/hiba/";

                    if (File.Exists(fn + f))
                    {
                        HibaNez X1 = new HibaNez(fn + f, "NAV által jelzett hiba","Számlaszám: " + szla , "");
                        X1.Show();
                    }
                    else
                    {
                        fn = mpath + "/" + adoszam + "/regi/";
                        if (File.Exists(fn + f))
                        {
                            HibaNez X2 = new HibaNez(fn + f, "NAV által jelzett hiba", "Számlaszám: " + szla , "");
                            X2.Show();
                        }
                        else
                        {
                            string Warn = "A fájl nem található!";
                            string warncap = "HIBA";
                            MessageBoxButtons but = MessageBoxButtons.OK;
                            System.Windows.Forms.MessageBox.Show(Warn, warncap, but);
                        }
                    }
                }
                if (e.RowIndex > -1 && dataGridView1.CurrentCell.ColumnIndex == 4)
                {
                    //Xfile
                    adoszam = dataGridView1.CurrentRow.Cells[10].Value.ToString();
                    szla = dataGridView1.CurrentRow.Cells[0].Value.ToString();
                    // y is the teljesites value and y2 the datum value. Cells 7 and 6 are the
                    // operation and kuldes columns, stored here as orastatus and xmltype.
                    y = dataGridView1.CurrentRow.Cells[1].Value.ToString();
                    y2 = dataGridView1.CurrentRow.Cells[3].Value.ToString();
                    orastatus = dataGridView1.CurrentRow.Cells[7].Value.ToString();
                    xmltype = dataGridView1.CurrentRow.Cells[6].Value.ToString();
                    string ev = y.Substring(0, 4);

                    // teljesites comes in two layouts. In the dotted "yyyy.MM.dd." layout month
                    // and day start at positions 5 and 8. In the 8-character "yyyyMMdd" layout
                    // they start at 4 and 6. Both give a year of y.Substring(0, 4).
                    if (y.Length > 8)
                    {
                        //  2016.10.10.
                        //  0123456789
                        m = y.Substring(5, 2);
                        d = y.Substring(8, 2);
                    }
                    else
                    {
                        m = y.Substring(4, 2);
                        d = y.Substring(6, 2);

                    }
                    // datum is always read as the dotted layout, so it must be at least 10
                    // characters or Substring throws.
                    m2 = y2.Substring(5, 2);
                    d2 = y2.Substring(8, 2);
                    y2 = y2.Substring(0, 4);
                        
                    


                    f = dataGridView1.CurrentCell.Value.ToString();

                    // For a TRANS operation the folder is dated by datum, under nav2016. For any
                    // other operation it is dated by teljesites, under jtett.
                    if (orastatus == "TRANS")
                    {
                        //2017.01.12.
                        //0123456789
                        fn = mpath + "/" + adoszam + "/nav2016/" + y2 + "/" + m2 + "/" + d2 + "/";
                       
                    }
                    else
                    {
                        fn = mpath + "/" + adoszam + "/jtett/" + ev + "/" + m + "/" + d + "/";
                    }


                    // The HIBA override applies only to non-TRANS rows. It replaces the dated
                    // folder with the flat hibas folder.
                    if (xmltype == "HIBA" && orastatus != "TRANS")
                    {
                        fn = mpath + "/" + adoszam + "/hibas/";
                    }


                    // The fallback always tries jtett dated by datum, whichever folder was tried
                    // first.
                    if (File.Exists(fn + f))
                    {
                        HibaNez X1 = new HibaNez(fn + f, "Számla XML formátumban", "Számlaszám: " + szla , "");
                        X1.Show();

                    }
                    else
                    {
                        //ha esetleg tramsnál jelenik még meg az xml file
                        fn = mpath + "/" + adoszam + "/jtett/" + y2 + "/" + m2 + "/" + d2 + "/";
                        if (File.Exists(fn + f))
                        {
                            HibaNez X2 = new HibaNez(fn + f, "Számla XML formátumban", "Számlaszám: " + szla , "");
                            X2.Show();
                        }
                        else
                        {

                            string Warn = "A fájl nem található!";
                            string warncap = "HIBA";
                            MessageBoxButtons but = MessageBoxButtons.OK;
                            System.Windows.Forms.MessageBox.Show(Warn, warncap, but, MessageBoxIcon.Information);

                        }
                    }
                }


            }

        }

        private void Monitor_Load(object sender, EventArgs e)
        {
            rbTipusMind.Checked = true;
            // In error mode the grid starts with unsettled rows that are ABORTED, DONE1 or have
            // kuldes HIBA. This filter also matches DONE1, which the filter button's
            // Visszautasított choice does not.
            if (InitHibak == true)
            {
                this.Text = "GALRAREL - Hibás számlák";
                rbStatusAborted.Checked = true;
                myBs.Filter = "(status='ABORTED' or kuldes='HIBA' or status='DONE1') and (rendezve=0 or rendezve is NULL)";
                dataGridView1.DataSource = myBs;


                // An empty error list closes the form right after the message, since there is
                // nothing to settle.
                if (dataGridView1.Rows.Count == 0)
                {
                    string Warn = "Nincs hibás számla!";
                    string warncap = "HIBA";
                    MessageBoxButtons but = MessageBoxButtons.OK;
                     System.Windows.Forms.MessageBox.Show(Warn, warncap, but);

                    btRendezveMind.Enabled = false;
                    this.Close();

                }
            }
            else
            {
                myBs.Filter = "";
                rbStatusMind.Checked = true;
            }
            textRekordszam.Text = "Tételek száma: " + dataGridView1.Rows.Count.ToString();

            try
            {
                // A failure while listing folders or reading an ini file ends the scan. Entries
                // added up to that point stay in the list.
                string[] subdirs = Directory.GetDirectories(mpath);
                foreach (string subdir in subdirs)
                {
                    int num;
                    // Only subfolders with a purely numeric name are scanned. A folder whose tax
                    // value is shorter than 8 characters is skipped, and the scan goes on.
                    bool isNum = Int32.TryParse(subdir.Substring(subdir.LastIndexOf(Path.DirectorySeparatorChar) + 1), out num);
                    string adoszam = string.Empty, nev = "";
                    if (isNum)
                    {
                        if (File.Exists(subdir + "/nav.ini"))
                        {
                            IniFile ini = new IniFile(subdir + "/nav.ini");
                            adoszam = ini.IniReadValue("connection", "tax");
                            if (adoszam.Length < 8)
                            {
                                continue;
                            }
                            adoszam = adoszam.Substring(0, 8);
                            nev = ini.IniReadValue("connection", "name");
                            cbAdoszam.Items.Add(adoszam + " " + nev);
                        }
                    }
                }
            }
            catch (Exception e1)
            {
                string Errs = e1.Message;
            }
            // The designer puts "MIND" into the list first, so Items[0] is always "MIND". The form
            // therefore opens with no tax number filter.
            if (cbAdoszam.Items.Count > 0)
            {
                cbAdoszam.Text = cbAdoszam.Items[0].ToString();
            }
            // The default span is the 14 days ending on dtp2's starting value, which is today's
            // date for a new DateTimePicker.
            dtp1.Value = dtp2.Value.AddDays(-14);


        }

        private void btSzures_Click(object sender, EventArgs e)
        {
            // The date range only chooses which monthly files are read. It adds no condition to
            // the row filter itself.
            DateTime start = dtp1.Value;
            DateTime stop = dtp2.Value;

            int days = Convert.ToInt32((stop - start).TotalDays);

            // Resets to the rows passed in before the monthly files are merged on top, so each
            // click starts from the same base. The ticks go back to those rows first.
            rendezve_atadasa();
            dtMon.Clear();
            FMonitor.CopyToDataTable(dtMon, LoadOption.OverwriteChanges);

            DateTime i;

            string idobelyeg1 = "";
            string fn;
            string kezdoHonap = idobelyeg(start).Substring(0, 6);
            // The loop walks back one month at a time from the month after stop, as long as the
            // yyyyMM prefix is not earlier than start's. Since yyyyMM is fixed width, a plain
            // string compare orders months. For example, start in March and stop in May read June,
            // May, April and March.
            for  (i = stop.AddMonths(1); 
                       idobelyeg(i).Substring(0, 6).CompareTo(kezdoHonap) >= 0; 
                       i = i.AddMonths(-1))
            {
                idobelyeg1 = idobelyeg(i).Substring(0, 6);
                fn = "monitor_" + idobelyeg1 + ".xml";

                if (File.Exists(Form1.mszamlaxml_path + fn) == true)
                {
                    try
                    {
                        // ReadXml merges each existing monthly file into dtMon on top of the
                        // caller's rows. A file that fails to read is skipped without a message.
                        dtMon.ReadXml(Form1.mszamlaxml_path + fn);
                    }
                    catch
                    {
                        ;
                    }
                }
            }
            
            string workfilter = string.Empty;
            // The type buttons share one group, so at most one of them sets the first term. Mind
            // leaves it empty.
            if (rbTipusAnnul.Checked)
            {
                workfilter = "operation='ANNUL'";
            }
            if (rbTipusNormal.Checked)
            {
                workfilter = "operation='CREATE'";
            }
            if (rbTipusMod.Checked)
            {
                workfilter = "operation='MODIFY'";
            }
            if (rbTipusStorno.Checked)
            {
                workfilter = "operation='STORNO'";
            }

            if (rbStatusDone.Checked)
            {
                if (workfilter == string.Empty)
                {
                    // LIKE '%DONE%' also matches longer status values that contain DONE, such as
                    // DONE1.
                    workfilter = "status LIKE '%DONE%'";
                }
                else
                {
                    workfilter = workfilter + " and status LIKE '%DONE%'";
                }
            }
            if (rbStatusAborted.Checked)
            {
                if (workfilter == string.Empty)
                {
                    // Rows already ticked as settled are left out of the rejected list.
                    workfilter = "(status='ABORTED' or kuldes='HIBA')  and (rendezve=0 or rendezve is NULL)";
                }
                else
                {
                    workfilter = workfilter + " and (status='ABORTED' or kuldes='HIBA')  and (rendezve=0 or rendezve is NULL)";
                }
            }
            if (rbStatusProcessing.Checked)
            {
                if (workfilter == string.Empty)
                {
                    workfilter = "status='PROCESSING'";
                }
                else
                {
                    workfilter = workfilter + " and status='PROCESSING'";
                }
            }
            if (rbStatusUres.Checked)
            {
                if (workfilter == string.Empty)
                {
                    workfilter = "status is null";
                }
                else
                {
                    workfilter = workfilter + " and status is null";
                }
            }
            // Quotes are doubled so that the typed text stays inside the string literal. For
            // example, A'1 becomes szamla LIKE '%A''1%'. Combined with Normál and Folyamatban this
            // yields operation='CREATE' and status='PROCESSING' and szamla LIKE '%A''1%'.
            if (textSzamlaszam.Text != string.Empty)
            {
                if (workfilter == string.Empty)
                {
                    workfilter = "szamla LIKE '%" + textSzamlaszam.Text.Trim().Replace("'", "''") + "%'";
                }
                else
                {
                    workfilter = workfilter + " and szamla like '%" + textSzamlaszam.Text.Trim().Replace("'", "''") + "%'";
                }
            }
            // MIND, or an empty box, means all tax numbers. Any other text must equal the adoszam
            // column exactly.
            if (cbAdoszam.Text != string.Empty && cbAdoszam.Text != "MIND")
            {
                if (workfilter == string.Empty)
                {
                    workfilter = "adoszam='" + cbAdoszam.Text.Trim().Replace("'", "''") + "'";
                }
                else
                {
                    workfilter = workfilter + " and adoszam='" + cbAdoszam.Text.Trim().Replace("'", "''") + "'";
                }

            }
            myBs.Filter = workfilter;
            dataGridView1.DataSource = myBs;
            textRekordszam.Text = "Tételek száma: " + dataGridView1.Rows.Count.ToString();

        }
      

        private void Monitor_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Pushes ticks made in this form back to the caller's table before the form goes away.
            rendezve_atadasa();
        }

        /// <summary>
        /// Copies each changed rendezve value back to the caller's table by ID and asks the Form1
        /// timer to save monitor.xml. AcceptChanges then marks the caller's rows as unchanged, so
        /// their RowState no longer shows these edits.
        /// </summary>
        private void rendezve_atadasa()
        {
            foreach (DataRow rw in dtMon.Rows)
            {
                foreach (DataRow rw2 in FMonitor.Rows)
                {
                    // Both values are compared as strings, so DBNull ("") and false ("False")
                    // count as different. A null that becomes false is therefore copied back and
                    // raises the save flag.
                    if ((rw["ID"].ToString() == rw2["ID"].ToString()) && (rw2["rendezve"].ToString() != rw["rendezve"].ToString()))
                    {
                        rw2["rendezve"] = rw["rendezve"];
                        Form1.monitor_mentes_kell = true;
                    }
                }
            }

            FMonitor.AcceptChanges();
        }

        private void dataGridView1_ColumnHeaderMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {

            if (InitHibak == false)
            {

                if (e.ColumnIndex == 9)
                {


                    if (dataGridView1.Columns[9].ReadOnly == true)
                    {
                        dataGridView1.Columns[9].ReadOnly = true;
                    }
                    else
                    {
                        dataGridView1.Columns[9].ReadOnly = true;
                    }

                }
            }
        }

      

        /// <summary>
        /// EndEdit pushes the grid value into the underlying row at once and marks that data needs
        /// saving.
        /// </summary>
        private void dataGridView1_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            (dataGridView1.DataSource as BindingSource).EndEdit();
            Form1.monitor_mentes_kell = true;
        }



        private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 9 && !dataGridView1.Columns[9].ReadOnly)
            {
                // A tick can drop the row from the filtered view. Mono's grid then keeps its current
                // cell on the dropped row and throws on the next click, so the cell is left before
                // the tick is written to the row.
                object ertek = dataGridView1.CurrentCell.EditedFormattedValue;
                DataRowView sor = (DataRowView)dataGridView1.CurrentRow.DataBoundItem;
                dataGridView1.CancelEdit();
                dataGridView1.CurrentCell = null;
                sor["rendezve"] = ertek;
                Form1.monitor_mentes_kell = true;
                return;
            }
            // Other columns get any pending edit committed straight away, rather than waiting for
            // the cell to be left.
            dataGridView1.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        private void cbAdoszam_Format(object sender, ListControlConvertEventArgs e)
        {
            // The closed box shows only the first 8 characters of an entry, the tax number without
            // the name. "MIND" is shorter than 8 characters and is shown as it is.
            if (e.ListItem.ToString().Length >= 8)
            {
                e.Value = e.Value.ToString().Substring(0, 8);
            }

        }

        private void cbAdoszam_DropDown(object sender, EventArgs e)
        {
            // Formatting is off while the list is open, so the full "tax number name" entries are
            // visible. Closing the list turns it back on.
            cbAdoszam.FormattingEnabled = false;
        }

        private void cbAdoszam_DropDownClosed(object sender, EventArgs e)
        {
            cbAdoszam.FormattingEnabled = true;
        }

        /// <summary>
        /// Returns a 14-digit yyyyMMddHHmmss stamp. The callers keep only its first six characters,
        /// year and month, to name and compare monthly files.
        /// </summary>
        public string idobelyeg(DateTime datum)
        {
            return string.Format("{0:yyyyMMddHHmmss}", datum);
        }

        private void btRendezveMind_Click(object sender, EventArgs e)
        {
            if (InitHibak == true)
            {
               System.Windows.Forms.MessageBox.Show("Csak akkor indítsa a számlák rendezését, ha már a számlázó programban minden számla megkapta a NAV-tól visszakapott statust!", "GALRAREL", MessageBoxButtons.OK, MessageBoxIcon.Information);
                if (System.Windows.Forms.MessageBox.Show("Tegyem rendezetté az összes hibás számlát ? ", "GALRAREL", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                {
                    btRendezveMind.Enabled = false;
                    this.dataGridView1.SuspendLayout();
                    // IDs of every row in the filtered grid are gathered before any row changes,
                    // because setting rendezve drops rows from the filtered view that is being
                    // enumerated. The ID values must be boxed ints for the casts to succeed.
                    List<int> HibaSzamlak = new List<int>();

                    foreach (DataGridViewRow row in dataGridView1.Rows)
                    {
                        HibaSzamlak.Add((int)row.Cells["dgvID"].Value);
                    }

                    foreach (DataRow rw in dtMon.Rows)
                    {
                        if (HibaSzamlak.Contains((int)rw["ID"]))
                        {
                            // This changes only the working table. The ticks reach the caller's
                            // table when rendezve_atadasa runs, on the next filter or on closing.
                            rw["rendezve"] = true;
                        }
                    }
                    this.dataGridView1.ResumeLayout();
                    Form1.monitor_mentes_kell = true;
                    btRendezveMind.Enabled = true;
                    
                }
            }
        }
    }



}
