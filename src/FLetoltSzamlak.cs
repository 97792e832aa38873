/*
 * Lets the user pick a company folder, query its invoices for a date range and direction through
 * CQID, and show them in a grid with totals per currency. FLetoltSzamlak_Load fills the company
 * list from numbered subfolders of mRootPath. Each query or export handler then reads that
 * folder's ini file, swaps in the group number when one is set, decrypts the credentials and runs
 * CQID.Indit on a pool thread. btLeker_Click keeps the returned day lists in LekerLista and turns
 * their lines into DataDownInvoice rows; the currency box re-totals those lists and the Mentés
 * menu writes them to daily CSV files. Form1.stop_CQID is the static cancel flag shared between
 * the Megszakítás button and the running CQID.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Threading.Tasks;

namespace galrarel
{
    public partial class FLetoltSzamlak : Form
    {

        /// <summary>
        /// One grid row, with every amount already formatted as text. SetGridStyle binds the grid
        /// columns to these property names as strings, so renaming a property leaves its column
        /// empty.
        /// </summary>
        public class DataDownInvoice
        {
            public string datum { get; set; }
            public string szamlaszam { get; set; }
            public string operation { get; set; }
            public string vevo { get; set; }
            public string netto { get; set; }
            public string nettoHUF { get; set; }
            public string afa { get; set; }
            public string brutto { get; set; }
            public string penznem { get; set; }
        }

        /// <summary>
        /// The owning main form. The constructor casts the sender to Form1, so a sender of another
        /// type throws InvalidCastException there. The API addresses, the isBRARENIA flag and the
        /// idobelyeg timestamp are read from it.
        /// </summary>
        public Form1 FoSender = null;

        public string mRootPath;
        public string mAdoszam;
        /// <summary>
        /// Set by each query handler to the number sent to CQID: the group number when grouptax is
        /// set, else the company's own first 8 characters. mCsopTax then holds the company's own 8
        /// characters, and it stays empty when no group number is set.
        /// </summary>
        public string mtax;
        public string mCsopTax;
        public string muser;
        public string mpassword;
        public string msignkey;
        public string mRIDPrefix;

        /// <summary>
        /// A private copy of the table given to the constructor; every CQID run receives this copy.
        /// </summary>
        private DSNaplo.dtMonitorDataTable mData;
        /// <summary>
        /// Created in FLetoltSzamlak_Load and reused by every query, which clears and refills this
        /// same instance before binding it again.
        /// </summary>
        private List<DataDownInvoice> listSzamlaAdatok;
        /// <summary>
        /// Static, so one value is shared by all instances of the form; btBexml_Click stores the
        /// from-number box in it before an inbound export.
        /// </summary>
        public static string mmszamlatol;
        /// <summary>
        /// The raw day lists of the last query that returned any. The currency box and the Mentés
        /// handler both work from these semicolon lines, not from the grid rows.
        /// </summary>
        List<CDateList> LekerLista = new List<CDateList>();
        /// <summary>
        /// Direction, tax number and group number of the last query that returned lists. Mentés
        /// uses these rather than the current controls, so changing the company or the direction
        /// after a query does not change where its lists are saved.
        /// </summary>
        string mLekerIrany = "OUTBOUND";
        string mLekerTax;
        string mLekerCsopTax;

        /// <summary>
        /// Copies pData into a new table, and any exception from the copy is swallowed. The cancel
        /// flag is cleared here, so a stop left set by an earlier run does not end this form's
        /// first query at once.
        /// </summary>
        public FLetoltSzamlak(object sender, string mrp, string pRID, DSNaplo.dtMonitorDataTable pData)

        {
            FoSender = (Form1)sender;
            mRootPath = mrp;
            mRIDPrefix = pRID;
            Form1.stop_CQID = false;
            mData = new DSNaplo.dtMonitorDataTable();
            try
            {
                pData.CopyToDataTable(mData, LoadOption.OverwriteChanges);
            }
            catch
            {
            }

            int w = Screen.PrimaryScreen.Bounds.Width;
            int h = Screen.PrimaryScreen.Bounds.Height;

            InitializeComponent();
        }

        private void splitContainer1_Panel2_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Runs an interval query for the chosen company, the dtp1–dtp2 date range and the
        /// direction chosen by the radio buttons, then fills the grid and the totals. The handler
        /// is async void: the UI thread goes back to the message loop while CQID.Indit runs, and
        /// the rest of the method continues on the UI thread afterwards.
        /// </summary>
        private async void btLeker_Click(object sender, EventArgs e)
        {
            mAdoszam = cbAdoszam.Text;

            char dsep = Convert.ToChar(System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            double oNetto = 0;
            double oAfa = 0;
            double oBrutto = 0;
            labelFolyamatban.Text = "Lekérdezés folyamatban ...";
            labelFolyamatban.Visible = true;
            mezok_urit();
            // DoEvents lets the label and the cleared boxes paint before the ini reads and
            // decryption run on the UI thread.
            Application.DoEvents();
            string adoszam;
            IniFile cegIni;

            // The "Egyedi" entry lives in a folder of that name and its settings file is nav.in,
            // not nav.ini. Any other text is used as the folder name, normally the 8 characters
            // written by FLetoltSzamlak_Load.
            if (mAdoszam == "Egyedi")
            {
                cegIni = new IniFile(mRootPath + "/" + mAdoszam + "/nav.in");
            }
            else
            {
                cegIni = new IniFile(mRootPath + "/" + mAdoszam + "/nav.ini");
            }

            adoszam = cegIni.IniReadValue("connection", "tax");
            // An empty tax value ends the query before the cancel button appears. The value needs
            // at least 8 characters, since Substring(0, 8) below throws on a shorter one.
            if (adoszam == String.Empty)
            {
                labelFolyamatban.Visible = false;
                MessageBox.Show("Nem találom a " + mAdoszam + " adószám kapcsolódási adatát!", "GALRAREL", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The cancel button is visible only while CQID runs; every exit after the run hides it
            // again.
            btMegszakit.Visible = true;

            mtax = adoszam.Substring(0, 8);
            mCsopTax = cegIni.IniReadValue("connection", "grouptax");

            // With a group number the two values swap. Example: tax "12345678-1-11" and grouptax
            // "87654321-2-22" give mtax "87654321" and mCsopTax "12345678".
            if (mCsopTax != String.Empty)
            {
                string s = mtax;
                mCsopTax = mCsopTax.Substring(0, 8);
                mtax = mCsopTax;
                mCsopTax = s;
            }

            muser = cegIni.IniReadValue("connection", "user");
            mpassword = cegIni.IniReadValue("connection", "password");
            msignkey = cegIni.IniReadValue("connection", "signkey");

            // The password and the signing key are stored encrypted in the ini; empty values are
            // passed on unchanged.
            if (mpassword != String.Empty)
            {
                mpassword = StringCipher.Decrypt(mpassword, "CIPHER_KEY_PLACEHOLDER");
            }

            if (msignkey != String.Empty)
            {
                msignkey = StringCipher.Decrypt(msignkey, "CIPHER_KEY_PLACEHOLDER");
            }

            string api;
            // The Egyedi entry uses the main form's DElasApi address; company folders use
            // RFoInterfesz.
            if (mAdoszam == "Egyedi")
            {
                api = FoSender.DElasApi;
            }
            else
            {
                api = FoSender.RFoInterfesz;
            }

            // The last argument is false here, while the two XML export handlers pass true.
            CQID leker = new CQID(FoSender, mRIDPrefix, mtax, muser, mpassword, msignkey, dtp1.Value, dtp2.Value, mData, api, false);
            leker.Direction = (rbKimeno.Checked ? "OUTBOUND" : "INBOUND");

            await Task.Run(() => { leker.Indit(); });

            // The previous query's rows go whatever came back, so a cancelled, failed or empty
            // query leaves none on screen. The same listSzamlaAdatok instance is bound again below.
            // Setting DataSource to null first makes the grid drop the old binding and read the
            // refilled list.
            dataGridView1.DataSource = null;
            listSzamlaAdatok.Clear();

            // On cancel the old day lists and currencies are dropped too, so neither the currency
            // box nor Mentés can act on an earlier result. The flag is cleared for the next run.
            if (Form1.stop_CQID == true)
            {
                labelFolyamatban.Visible = false;
                btMegszakit.Visible = false;
                Form1.stop_CQID = false;

                LekerLista.Clear();
                cbPenznem.Items.Clear();
                return;
            }
            string defPenznem;

            // Becomes the currency of the first line read, even when the number filter hides that
            // line. It decides how the totals are summed and which currency code they are shown
            // with.
            defPenznem = "";
            LekerLista.Clear();
            cbPenznem.Items.Clear();

            // A query with no day lists shows the not-found message. Day lists whose lines are all
            // filtered out instead give zero totals and a count of 0.
            if (leker.ln.Count > 0)
            {
                dataGridView1.SuspendLayout();
                // Mentés saves the lists under the company and the direction they were queried in.
                mLekerIrany = leker.Direction;
                mLekerTax = mtax;
                mLekerCsopTax = mCsopTax;

                // minden lekérdezett napi listát betesz a LekerLista tömbbe
                foreach (CDateList lj in leker.ln)
                {
                    // Day lists are stored whole, including the lines the filter or the parser
                    // rejects, so later currency changes and Mentés see every line.
                    LekerLista.Add(lj);
                    // a lekérdezett napi listák minden sorának feldolgozása
                    foreach (string lstr in lj.lista)
                    {
                        double dvalue = 0;
                        double dvalueAfa = 0;
                        double dvalueAfaHUF = 0;
                        double dvalueHUF = 0;
                        // Each line is semicolon separated: field 1 invoice number, 2 operation, 3
                        // partner, 4 net in the invoice currency, 5 VAT, 6 currency code, 7 net in
                        // HUF. Fields 1 and 6 are read outside the try below; only the amount
                        // fields 4, 5 and 7 are guarded.
                        string[] strArray = lstr.Split(';');
                        bool errflag = false;
                        string tenznemjel;
                        // The filter reads the from/to boxes at this moment, so editing them later
                        // only affects the next query or currency change.
                        bool szuresflag = szamlaszures(strArray[1].Trim());

                        tenznemjel = strArray[6];
                        if (defPenznem == "")
                        {
                            defPenznem = tenznemjel;
                        }
                        // Each distinct currency is offered once in cbPenznem, in the order first
                        // seen.
                        if (!cbPenznem.Items.Contains(tenznemjel))
                        {
                            cbPenznem.Items.Add(tenznemjel);
                        }

                        // Olyan lekérdezés lehet, hogy a számlákban nincs meg a számlaszám, akkor nem keletkezik hiba, mert lehet, hogy csak
                        // összesítő eredményeket kérdeztek le
                        // ezért külön több karakter vizsgálata kellett volna az üres mezők miatt
                        try
                        {
                            string s1 = strArray[4].Replace('.', dsep);
                            string s2 = strArray[5].Replace('.', dsep);
                            string s3 = strArray[7].Replace('.', dsep);

                            // An empty amount field counts as 0. Any amount that fails to parse
                            // flags the whole line, so it is neither shown nor totalled.
                            dvalue = ((s1 == "") ? 0 : Convert.ToDouble(s1));
                            dvalueAfa = ((s2 == "") ? 0 : Convert.ToDouble(s2));
                            dvalueAfaHUF = ((s3 == "") ? 0 : Convert.ToDouble(s3));

                        }
                        catch
                        {
                            errflag = true;
                        }

                        if (!errflag && szuresflag)
                        {
                            // Gross in HUF is the HUF net plus the VAT, which is already in HUF.
                            dvalueHUF = dvalueAfaHUF + dvalueAfa;
                            // With HUF as the first currency every line is totalled in HUF,
                            // whatever its own currency. Otherwise only lines in that first
                            // currency count, and their HUF VAT is converted with the line's own
                            // rate net / net HUF. Example: net 100 EUR, net HUF 40000, VAT 10800
                            // gives VAT 10800 × 100 / 40000 = 27 and gross 127 EUR. A zero HUF net
                            // gives zero VAT.
                            if (defPenznem == "HUF")
                            {
                                oNetto += dvalueAfaHUF;
                                oAfa += dvalueAfa;
                                oBrutto += dvalueHUF;
                            }
                            else if (tenznemjel == defPenznem)   // amilyen a legelső szám rekord devizanemje
                            {
                                oNetto += dvalue;
                                oAfa += dvalueAfa * ((dvalueAfaHUF == 0) ? 0 : (dvalue / dvalueAfaHUF));
                                oBrutto += (dvalue + (dvalueAfa * ((dvalueAfaHUF == 0) ? 0 : (dvalue / dvalueAfaHUF))));
                            }
                            // A row is added for every parsed line that passes the filter, in any
                            // currency, so the grid can list more currencies than the totals
                            // include.
                            DataDownInvoice c = new DataDownInvoice();
                            c.datum = lj.datum;
                            c.szamlaszam = strArray[1];
                            c.operation = strArray[2];
                            c.vevo = strArray[3];
                            c.penznem = strArray[6];
                            // Only the net column is in the invoice currency and carries its code;
                            // the other three amounts are in HUF.
                            c.netto = String.Format("{0:N2}", dvalue) + " " + tenznemjel;
                            c.nettoHUF = String.Format("{0:N2}", dvalueAfaHUF);
                            c.afa = String.Format("{0:N2}", dvalueAfa);
                            c.brutto = String.Format("{0:N2}", dvalueHUF);
                            listSzamlaAdatok.Add(c);
                        }
                    }
                }
                dataGridView1.DataSource = listSzamlaAdatok;
                // SetGridStyle runs again after binding so the partner column header follows the
                // direction chosen for this query.
                SetGridStyle();
                dataGridView1.ResumeLayout();

                textNetto.Text = string.Format("{0:N2} " + defPenznem, oNetto);
                textAfa.Text = string.Format("{0:N2} " + defPenznem, oAfa);
                textBrutto.Text = string.Format("{0:N2} " + defPenznem, oBrutto);

                textTetelszam.BackColor = SystemColors.Control;
                textTetelszam.Font = new Font("Consolas", 10F, FontStyle.Regular);
                // The count equals the rows added above, since the grid allows no new-row line.
                textTetelszam.Text = "Tételszám : " + dataGridView1.Rows.Count.ToString();
            }
            else
            {
                textTetelszam.BackColor = SystemColors.ActiveCaption;
                textTetelszam.Font = new Font("Consolas", 10F, FontStyle.Bold);
                textTetelszam.Text = "A lekérdezés nem talált ilyen számlát!";
            }

            // HUF is preferred whenever any line has it. Items.Clear left the index at -1, so
            // setting it raises SelectedValueChanged, which recomputes the totals in the selected
            // currency and overwrites the ones written above.
            if (cbPenznem.Items.IndexOf("HUF") >= 0)
            {
                cbPenznem.SelectedIndex = cbPenznem.Items.IndexOf("HUF");
            }
            else
            {
                cbPenznem.SelectedIndex = cbPenznem.Items.IndexOf(defPenznem);
            }
            labelFolyamatban.Visible = false;
            btMegszakit.Visible = false;
            Application.DoEvents();

            return;
        }

        // számküldés sikeres lekérdezése esetén az egyes mezők ürítése
        private void mezok_urit()
        {
            // Clears the three totals and the item count; the grid and the currency list are left
            // as they are.
            textAfa.Text = "";
            textNetto.Text = "";
            textBrutto.Text = "";
            textTetelszam.Text = "";
        }

        /// <summary>
        /// Sets the defaults, then lists the companies: only subfolders of mRootPath whose name
        /// parses as an Int32 and that hold a nav.ini are offered. The export buttons stay hidden
        /// until cbAdoszam_TextChanged reads the chosen company's ini.
        /// </summary>
        private void FLetoltSzamlak_Load(object sender, EventArgs e)
        {
            dtp1.Value = DateTime.Now.Date;
            dtp2.Value = DateTime.Now.Date;

            mAdoszam = String.Empty;
            btEgyedi.Visible = false;
            rbKimeno.Checked = true;
            btKixml.Visible = false;
            btBexml.Visible = false;
            labelFolyamatban.Visible = false;
            // The list must exist before any query, because btLeker_Click clears and refills it.
            listSzamlaAdatok = new List<DataDownInvoice>();
            SetGridStyle();

            try
            {
                // A folder whose tax value is shorter than 8 characters is skipped. Any other
                // exception ends the scan; items already added stay in the list.
                string[] tdmap = Directory.GetDirectories(mRootPath);
                foreach (string tmap in tdmap)
                {
                    int num;
                    bool isInt = Int32.TryParse(tmap.Substring(tmap.LastIndexOf(Path.DirectorySeparatorChar) + 1), out num);
                    string tkod = String.Empty;
                    string cegleir = "";
                    string adoszMe = "";

                    if (isInt && File.Exists(tmap + "/nav.ini"))
                    {
                        IniFile cegIni = new IniFile(tmap + "/nav.ini");
                        tkod = cegIni.IniReadValue("connection", "tax");
                        if (tkod.Length < 8)
                        {
                            continue;
                        }
                        tkod = tkod.Substring(0, 8);
                        cegleir = cegIni.IniReadValue("connection", "name");
                        adoszMe = cegIni.IniReadValue("connection", "grouptax");

                        // An item reads "<8 digits> <name>" or, with a group number, "<8 digits>
                        // <name> (<8 digits>) "; only its first 8 characters are later used as the
                        // folder name.
                        if (adoszMe == "")
                        {
                            cbAdoszam.Items.Add(tkod + " " + cegleir);
                        }
                        else
                        {
                            adoszMe = adoszMe.Substring(0, 8);
                            cbAdoszam.Items.Add(tkod + " " + cegleir + " (" + adoszMe + ") ");
                        }
                    }
                }

                // Egyedi is offered when the main form's isBRARENIA flag is set or when mRootPath
                // + "egyedi.txt" exists, joined with no separator in between.
                if (FoSender.isBRARENIA || File.Exists(mRootPath + "egyedi.txt"))
                {
                    cbAdoszam.Items.Add("Egyedi");
                }
            }
            catch (Exception ex)
            {
                string hiba = ex.Message;
            }

            // Writing the first item's first 8 characters to Text selects that company and raises
            // TextChanged, which shows or hides the export buttons. "Egyedi" is shorter than 8
            // characters and is written whole.
            if (cbAdoszam.Items.Count > 0)
            {
                if (cbAdoszam.Items[0].ToString().Length >= 8)
                {
                    cbAdoszam.Text = cbAdoszam.Items[0].ToString().Substring(0, 8);
                }
                else
                {
                    cbAdoszam.Text = cbAdoszam.Items[0].ToString();
                }
            }
        }

        /// <summary>
        /// Addresses the nine columns by index 0–8, so the designer's column order must match the
        /// DataDownInvoice properties listed here. It runs on load and after each query.
        /// </summary>
        private void SetGridStyle()
        {
            dataGridView1.Columns[0].DataPropertyName = "datum";
            dataGridView1.Columns[1].DataPropertyName = "szamlaszam";
            dataGridView1.Columns[2].DataPropertyName = "operation";
            dataGridView1.Columns[3].DataPropertyName = "vevo";
            dataGridView1.Columns[4].DataPropertyName = "netto";
            dataGridView1.Columns[5].DataPropertyName = "nettoHUF";
            dataGridView1.Columns[6].DataPropertyName = "afa";
            dataGridView1.Columns[7].DataPropertyName = "brutto";
            dataGridView1.Columns[8].DataPropertyName = "penznem";

            dataGridView1.Columns[0].Name = "dgvcDatum";
            dataGridView1.Columns[1].Name = "dgvcSzamlaszam";
            dataGridView1.Columns[2].Name = "dgvcOperation";
            dataGridView1.Columns[3].Name = "dgvcVevo";
            dataGridView1.Columns[4].Name = "dgvcNetto";
            dataGridView1.Columns[5].Name = "dgvcNettoHuf";
            dataGridView1.Columns[6].Name = "dgvcAfa";
            dataGridView1.Columns[7].Name = "dgvcBrutto";
            dataGridView1.Columns[8].Name = "dgvcPenznem";

            dataGridView1.Columns[0].Width = 90;
            dataGridView1.Columns[1].Width = 120;
            dataGridView1.Columns[2].Width = 70;
            dataGridView1.Columns[3].Width = 90;
            dataGridView1.Columns[4].Width = 150;
            dataGridView1.Columns[5].Width = 150;
            dataGridView1.Columns[6].Width = 150;
            dataGridView1.Columns[7].Width = 150;
            dataGridView1.Columns[8].Width = 10;

            dataGridView1.Columns[0].HeaderText = "Dátum";
            dataGridView1.Columns[1].HeaderText = "Számlaszám";
            dataGridView1.Columns[2].HeaderText = "Operation";
            dataGridView1.Columns[3].HeaderText = "Vevő";
            dataGridView1.Columns[4].HeaderText = "Netto";
            dataGridView1.Columns[5].HeaderText = "Netto HUF";
            dataGridView1.Columns[6].HeaderText = "AFA HUF";
            dataGridView1.Columns[7].HeaderText = "BRUTTO HUF";
            dataGridView1.Columns[8].HeaderText = "PÉNZNEM";

            // The currency code is kept in the bound data but not shown; the net column already
            // ends with it.
            dataGridView1.Columns[8].Visible = false;

            // Mono draws no cell text whose line does not fit the row, and the rows' 11.25 pt font
            // is higher than the default row, so the row height follows the font.
            dataGridView1.RowTemplate.Height = dataGridView1.RowsDefaultCellStyle.Font.Height + 6;

            // kimenő számlát néznek
            if (rbKimeno.Checked)
            {
                // The partner column is titled Vevő for outbound and Szállító for inbound,
                // following the radio button at the moment of the call.
                dataGridView1.Columns["dgvcVevo"].HeaderText = "Vevő";
            }
            else
            {   // bejövő
                dataGridView1.Columns["dgvcVevo"].HeaderText = "Szállító";
            }

        }

        /// <summary>
        /// The invoice-number filter of the "Számla száma" from/to boxes. The grid and the totals
        /// both use it, so the totals add up the rows that the grid shows.
        /// </summary>
        private bool szamlaszures(string aktszamla)
        {
            bool szuresflag = true;

            // számla tól - ig szűrés
            if (textSzamlatol.Text != String.Empty)
            {
                // A bound that contains digits is compared on the digits alone. Example: from
                // "A-100" and invoice "A-99" give 99 < 100, so the invoice is hidden. A bound
                // without digits is compared as text, ignoring case.
                long tolnum = getnum_instr(textSzamlatol.Text);
                if (tolnum == -1)
                {
                    if (String.Compare(aktszamla, textSzamlatol.Text.Trim(), true) < 0)
                        szuresflag = (false);
                }
                else
                {
                    // An invoice number without digits gives -1 and so always falls below a
                    // numeric from-bound.
                    long aktnum = getnum_instr(aktszamla);
                    if (aktnum < tolnum)
                        szuresflag = (false);
                }

            }

            // számláig szűrés
            if (textSzamlaig.Text != String.Empty)
            {
                // The to-bound works the same way with the comparison reversed; an invoice equal
                // to either bound passes.
                long ignum = getnum_instr(textSzamlaig.Text);
                if (ignum == -1)
                {
                    if (String.Compare(aktszamla, textSzamlaig.Text.Trim(), true) > 0)
                        szuresflag = (false);
                }
                else
                {
                    long aktnum = getnum_instr(aktszamla);
                    if (aktnum > ignum)
                        szuresflag = (false);
                }

            }
            return szuresflag;
        }

        /// <summary>
        /// Recomputes the three totals in the chosen currency from LekerLista, with the same filter
        /// and parsing as btLeker_Click. HUF totals every line in HUF; another currency totals only
        /// its own lines and converts their HUF VAT by the line's net / net HUF rate. The grid rows
        /// are not changed.
        /// </summary>
        private void cbPenznem_SelectedValueChanged(object sender, EventArgs e)
        {
            char dsep = Convert.ToChar(System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            double oNetto = 0;
            double oAfa = 0;
            double oBrutto = 0;
            string vPenznem;

            int itemIndex = cbPenznem.SelectedIndex;
            vPenznem = cbPenznem.Items[itemIndex].ToString();

            // With no stored lists the three boxes are left as they are.
            if (LekerLista.Count > 0)
            {
                foreach (CDateList lj in LekerLista)
                {
                    // a lekérdezett napi listák minden sorának feldolgozása
                    foreach (string lstr in lj.lista)
                    {
                        double dvalue = 0;
                        double dvalueAfa = 0;
                        double dvalueAfaHUF = 0;
                        double dvalueHUF = 0;
                        string[] strArray = lstr.Split(';');
                        bool errflag = false;
                        string tenznemjel;
                        bool szuresflag = szamlaszures(strArray[1].Trim());
                        tenznemjel = strArray[6];

                        // Olyan lekérdezés lehet, hogy a számlákban nincs meg a pénznem, akkor nem keletkezik hiba, mert lehet, hogy csak
                        // összesítő eredményeket kérdeztek le
                        // ezért külön több karakter vizsgálata kellett volna az üres mezők miatt
                        try
                        {
                            string s1 = strArray[4].Replace('.', dsep);
                            string s2 = strArray[5].Replace('.', dsep);
                            string s3 = strArray[7].Replace('.', dsep);

                            // An empty amount counts as 0, as in the grid.
                            dvalue = ((s1 == "") ? 0 : Convert.ToDouble(s1));
                            dvalueAfa = ((s2 == "") ? 0 : Convert.ToDouble(s2));
                            dvalueAfaHUF = ((s3 == "") ? 0 : Convert.ToDouble(s3));

                        }
                        catch
                        {
                            errflag = true;
                        }

                        if (!errflag && szuresflag)
                        {

                            if (vPenznem == "HUF")
                            {
                                dvalueHUF = dvalueAfaHUF + dvalueAfa;
                                oNetto += dvalueAfaHUF;
                                oAfa += dvalueAfa;
                                oBrutto += dvalueHUF;
                            }
                            else if (tenznemjel == vPenznem)
                            {
                                dvalueHUF = dvalueAfaHUF + dvalueAfa;
                                oNetto += dvalue;
                                oAfa += dvalueAfa * ((dvalueAfaHUF == 0) ? 0 : (dvalue / dvalueAfaHUF));
                                oBrutto += (dvalue + (dvalueAfa * ((dvalueAfaHUF == 0) ? 0 : (dvalue / dvalueAfaHUF))));
                            }
                        }
                    }
                }
                textNetto.Text = string.Format("{0:N2} " + vPenznem, oNetto);
                textAfa.Text = string.Format("{0:N2} " + vPenznem, oAfa);
                textBrutto.Text = string.Format("{0:N2} " + vPenznem, oBrutto);

            }

        }


        /// <summary>
        /// Writes each stored day list to its own CSV file, one received line per file line. The
        /// list dated today is skipped, and nothing is saved when Form1.monitorxmlok is false.
        /// </summary>
        private void mentésToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Form1.monitorxmlok == false)
            {
                MessageBox.Show("Mentés nem lehetséges, mert a MONITOR.XML beolvasása hibás volt!", "GALRAREL", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            string dosszie;
            int num = 0;

            if (LekerLista.Count > 0)
            {
                num = num + 1;
                foreach (CDateList lj in LekerLista)
                {
                    string sr1 = lj.datum;
                    DateTime adate = DateTime.Now;
                    adate = adate.Date;
                    // The date text must be in yyyy-MM-dd form, both for this comparison and for
                    // the year and month folder parts below.
                    if (sr1 != adate.ToString("yyyy-MM-dd"))
                    {
                        // The folder uses the company's own prefix when a group number is set, and
                        // the file name always uses mLekerTax. Example: datum "2024-03-15" gives the
                        // folders 2024/03 and the file szamlak_<mLekerTax>_20240315.csv.
                        if (mLekerCsopTax == "")
                        {
                            dosszie = mRootPath + mLekerTax + "/" + ((mLekerIrany == "INBOUND") ? "szamlab" : "szamla") + "/"
                          + lj.datum.Substring(0, 4) + "/" + lj.datum.Replace("-", "").Substring(4, 2);
                        }
                        else
                        {
                            dosszie = mRootPath + mLekerCsopTax + "/" + ((mLekerIrany == "INBOUND") ? "szamlab" : "szamla") + "/"
                          + lj.datum.Substring(0, 4) + "/" + lj.datum.Replace("-", "").Substring(4, 2);
                        }

                        // CreateDirectory also builds any missing parent folders and does nothing
                        // when the folder already exists.
                        Directory.CreateDirectory(dosszie);
                        string fullFilename = dosszie + "/szamlak_" + mLekerTax + "_" + lj.datum.Replace("-", "") + ".csv";
                        // An existing file for the same day is renamed with the main form's
                        // timestamp before the new one is written, so the earlier save is kept
                        // under another name.
                        if (File.Exists(fullFilename))
                        {
                            File.Move(fullFilename, dosszie + "/szamlak_" + mLekerTax + "_" + lj.datum.Replace("-", "") + "_" + FoSender.idobelyeg(DateTime.Now) + ".cs");
                        }
                        File.WriteAllLines(fullFilename, lj.lista.ToArray());
                    }
                }

                // The message appears whenever any list is stored, even when every list was dated
                // today and nothing was written.
                MessageBox.Show("A lekérdezett számlák sikeresen mentve lettek napi bontásban!", "GALRAREL", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            return;
        }

        /// <summary>
        /// Keeps only the digits of the text and reads them as one number: "INV-2024/015" gives
        /// 2024015. Text with no digit gives -1. More digits than Int64 can hold make
        /// Convert.ToInt64 throw OverflowException.
        /// </summary>
        public static Int64 getnum_instr(string szoveg)
        {
            string result;
            string numsor = "0123456789";
            Int64 b = -1;
            result = "";
            for (int i = 0; i < szoveg.Length; i++)
            {
                if (numsor.Contains(szoveg.Substring(i, 1)))
                {
                    result = result + szoveg.Substring(i, 1);
                }
            }
            if (result != "")
            {
                b = Convert.ToInt64(result);
            }

            return b;
        }

        /// <summary>
        /// Looks up one invoice, whose number is taken from the from-number box, in a separate
        /// Leker1Szamla window. The window is shown modeless, so this handler returns at once and
        /// hides the busy label.
        /// </summary>
        private void btEgySzamla_Click(object sender, EventArgs e)
        {
            mAdoszam = cbAdoszam.Text;

            string adoszam;
            string vbejovoKimeno;
            string mszamlaszam = textSzamlatol.Text.Trim();
            char dsep = Convert.ToChar(System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            mezok_urit();

            // An empty box is flashed yellow nine times, with i running from 8 down to 0 and a
            // counting loop between colour changes, and nothing is queried.
            if (textSzamlatol.Text == String.Empty)
            {
                textSzamlatol.Focus();
                Color mcolor = textSzamlatol.BackColor;
                for (int i = 8; i >= 0; i--)
                {
                    textSzamlatol.BackColor = Color.Yellow;
                    Application.DoEvents();
                    for (int j = 0; j < 5000000; j++) { }
                    textSzamlatol.BackColor = mcolor;
                    Application.DoEvents();
                }

                return;
            }

            labelFolyamatban.Text = "Lekérdezés folyamatban ...";
            labelFolyamatban.Visible = true;
            Application.DoEvents();

            IniFile cegIni;
            string api;

            if (mAdoszam == "Egyedi")
            {
                cegIni = new IniFile(mRootPath + "/" + mAdoszam + "/nav.in");
                api = FoSender.DElasApi;
            }
            else
            {
                cegIni = new IniFile(mRootPath + "/" + mAdoszam + "/nav.ini");
                api = FoSender.RFoInterfesz;
            }

            adoszam = cegIni.IniReadValue("connection", "tax");
            if (adoszam == String.Empty)
            {
                labelFolyamatban.Visible = false;
                MessageBox.Show("Nem találom a " + mAdoszam + " adószám kapcsolódási adatát!", "GALRAREL", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            mtax = adoszam.Substring(0, 8);
            // The same swap as in btLeker_Click: with a group number set, mtax becomes the group
            // number.
            mCsopTax = cegIni.IniReadValue("connection", "grouptax");

            if (mCsopTax != String.Empty)
            {
                string s = mtax;
                mCsopTax = mCsopTax.Substring(0, 8);
                mtax = mCsopTax;
                mCsopTax = s;
            }
            string ms_CegNev = cegIni.IniReadValue("connection", "name");
            muser = cegIni.IniReadValue("connection", "user");
            mpassword = cegIni.IniReadValue("connection", "password");
            msignkey = cegIni.IniReadValue("connection", "signkey");

            if (mpassword != String.Empty)
            {
                mpassword = StringCipher.Decrypt(mpassword, "CIPHER_KEY_PLACEHOLDER");
            }

            if (msignkey != String.Empty)
            {
                msignkey = StringCipher.Decrypt(msignkey, "CIPHER_KEY_PLACEHOLDER");
            }

            if (rbKimeno.Checked)
            {
                vbejovoKimeno = "OUTBOUND";
            }
            else
            {
                vbejovoKimeno = "INBOUND";
            }

            // The window receives the swapped tax number, the decrypted credentials, the company
            // name from the ini and the direction from the radio buttons.
            Leker1Szamla fleadek = new Leker1Szamla(FoSender, mRIDPrefix, mtax, muser, mpassword, msignkey, mszamlaszam, ms_CegNev, api, vbejovoKimeno);
            fleadek.Show();

            labelFolyamatban.Visible = false;
        }

        /// <summary>
        /// The closed combo shows only the first 8 characters of an item. DropDown turns formatting
        /// off so the open list shows names and group numbers, and DropDownClosed turns it back on.
        /// </summary>
        private void cbAdoszam_Format(object sender, ListControlConvertEventArgs e)
        {
            if (e.ListItem.ToString().Length >= 8)
            {
                e.Value = e.Value.ToString().Substring(0, 8);
            }
        }

        private void cbAdoszam_DropDown(object sender, EventArgs e)
        {
            cbAdoszam.FormattingEnabled = false;
        }

        private void cbAdoszam_DropDownClosed(object sender, EventArgs e)
        {
            cbAdoszam.FormattingEnabled = true;
        }

        private void dataGridView1_ColumnSortModeChanged(object sender, DataGridViewColumnEventArgs e)
        {
        }

        private void btMegszakit_Click(object sender, EventArgs e)
        {
            // Only sets the shared flag that the running CQID polls. The constructor and the
            // query and export handlers clear it again when their run ends.
            Form1.stop_CQID = true;
            // The label text changes at once; the label is hidden when the awaited run returns.
            labelFolyamatban.Text = "Megszakítás folyamatban ...";
        }

        /// <summary>
        /// Exports the outbound invoices of the date range as XML through CQID, ignoring the
        /// direction radio buttons. It reads, swaps and decrypts the settings as btLeker_Click
        /// does, but reports only through xmlDarab and hiba_uzenet and leaves the grid untouched.
        /// </summary>
        private async void btKixml_Click(object sender, EventArgs e)
        {
            mAdoszam = cbAdoszam.Text;
            char dsep = Convert.ToChar(System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            labelFolyamatban.Text = "Lekérdezés folyamatban ...";
            labelFolyamatban.Visible = true;
            Application.DoEvents();
            string adoszam;
            IniFile cegIni;

            if (mAdoszam == "Egyedi")
            {
                cegIni = new IniFile(mRootPath + "/" + mAdoszam + "/nav.in");
            }
            else
            {
                cegIni = new IniFile(mRootPath + "/" + mAdoszam + "/nav.ini");
            }

            adoszam = cegIni.IniReadValue("connection", "tax");
            if (adoszam == String.Empty)
            {
                labelFolyamatban.Visible = false;
                MessageBox.Show("Nem találom a " + mAdoszam + " adószám kapcsolódási adatát!", "GALRAREL", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            btMegszakit.Visible = true;

            mtax = adoszam.Substring(0, 8);
            mCsopTax = cegIni.IniReadValue("connection", "grouptax");

            if (mCsopTax != String.Empty)
            {
                string s = mtax;
                mCsopTax = mCsopTax.Substring(0, 8);
                mtax = mCsopTax;
                mCsopTax = s;
            }

            muser = cegIni.IniReadValue("connection", "user");
            mpassword = cegIni.IniReadValue("connection", "password");
            msignkey = cegIni.IniReadValue("connection", "signkey");

            if (mpassword != String.Empty)
            {
                mpassword = StringCipher.Decrypt(mpassword, "CIPHER_KEY_PLACEHOLDER");
            }

            if (msignkey != String.Empty)
            {
                msignkey = StringCipher.Decrypt(msignkey, "CIPHER_KEY_PLACEHOLDER");
            }

            string api;
            if (mAdoszam == "Egyedi")
            {
                api = FoSender.DElasApi;
            }
            else
            {
                api = FoSender.RFoInterfesz;
            }

            CQID leker = new CQID(FoSender, mRIDPrefix, mtax, muser, mpassword, msignkey, dtp1.Value, dtp2.Value, mData, api, true);
            leker.Direction = "OUTBOUND";
            leker.xmlAtnevez = true;
            // Runs on a pool thread like the interval query, so Megszakítás can stop it through
            // Form1.stop_CQID.
            await Task.Run(() => { leker.Indit(); });
            labelFolyamatban.Visible = false;
            btMegszakit.Visible = false;
            // A cancelled export clears the shared flag, as btLeker_Click does, so later queries
            // and the automatic lists run again; it reports nothing and is not dated in [param].
            if (Form1.stop_CQID == true)
            {
                Form1.stop_CQID = false;
                return;
            }

            // A non-empty hiba_uzenet is shown as an error; otherwise xmlDarab is reported as the
            // number of XML files saved.
            if (leker.hiba_uzenet != "")
            {
                MessageBox.Show("A számla lekérdezés során hiba lépett fel.\nHiba: " + leker.hiba_uzenet + "\nPróbálja meg később!", "GALRAREL", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                MessageBox.Show(leker.xmlDarab.ToString() + " db XML lekérdezése és mentése sikeresen befejezödött.", "GALRAREL", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            // Unless cancelled, the export date is written to [param] whether or not hiba_uzenet
            // was set.
            cegIni.IniWriteValue("param", "lastklxml", DateTime.Now.ToString("yyyy.MM.dd"));
            Application.DoEvents();
            return;
        }

        /// <summary>
        /// Same as btKixml_Click for inbound invoices; it also copies the from-number box to the
        /// static mmszamlatol before the run. Unless cancelled, the date is written to lastblxml
        /// whether or not an error was reported.
        /// </summary>
        private async void btBexml_Click(object sender, EventArgs e)
        {
            mAdoszam = cbAdoszam.Text;
            char dsep = Convert.ToChar(System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            mmszamlatol = textSzamlatol.Text;

            labelFolyamatban.Text = "Lekérdezés folyamatban ...";
            labelFolyamatban.Visible = true;
            Application.DoEvents();
            string adoszam;
            IniFile cegIni;

            if (mAdoszam == "Egyedi")
            {
                cegIni = new IniFile(mRootPath + "/" + mAdoszam + "/nav.in");
            }
            else
            {
                cegIni = new IniFile(mRootPath + "/" + mAdoszam + "/nav.ini");
            }

            adoszam = cegIni.IniReadValue("connection", "tax");
            if (adoszam == String.Empty)
            {
                labelFolyamatban.Visible = false;
                MessageBox.Show("Nem találom a " + mAdoszam + " adószám kapcsolódási adatát!", "GALRAREL", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            btMegszakit.Visible = true;

            mtax = adoszam.Substring(0, 8);
            mCsopTax = cegIni.IniReadValue("connection", "grouptax");

            if (mCsopTax != String.Empty)
            {
                string s = mtax;
                mCsopTax = mCsopTax.Substring(0, 8);
                mtax = mCsopTax;
                mCsopTax = s;
            }

            muser = cegIni.IniReadValue("connection", "user");
            mpassword = cegIni.IniReadValue("connection", "password");
            msignkey = cegIni.IniReadValue("connection", "signkey");

            if (mpassword != String.Empty)
            {
                mpassword = StringCipher.Decrypt(mpassword, "CIPHER_KEY_PLACEHOLDER");
            }

            if (msignkey != String.Empty)
            {
                msignkey = StringCipher.Decrypt(msignkey, "CIPHER_KEY_PLACEHOLDER");
            }

            string api;
            if (mAdoszam == "Egyedi")
            {
                api = FoSender.DElasApi;
            }
            else
            {
                api = FoSender.RFoInterfesz;
            }

            CQID leker = new CQID(FoSender, mRIDPrefix, mtax, muser, mpassword, msignkey, dtp1.Value, dtp2.Value, mData, api, true);
            leker.Direction = "INBOUND";
            leker.xmlAtnevez = true;
            await Task.Run(() => { leker.Indit(); });
            labelFolyamatban.Visible = false;
            btMegszakit.Visible = false;
            // A cancelled export clears the shared flag, as btLeker_Click does, so later queries
            // and the automatic lists run again; it reports nothing and is not dated in [param].
            if (Form1.stop_CQID == true)
            {
                Form1.stop_CQID = false;
                return;
            }
            if (leker.hiba_uzenet != "")
            {
                MessageBox.Show("A számla lekérdezés során hiba lépett fel.\nHiba: " + leker.hiba_uzenet + "\nPróbálja meg később!", "GALRAREL", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                MessageBox.Show(leker.xmlDarab.ToString() + " db XML lekérdezése és mentése sikeresen befejezödött.", "GALRAREL", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            cegIni.IniWriteValue("param", "lastblxml", DateTime.Now.ToString("yyyy.MM.dd"));
            Application.DoEvents();
            return;
        }

        /// <summary>
        /// Runs on every keystroke or selection and reads that folder's settings: "Egyedi" shows
        /// btEgyedi and reads nav.in, any other text reads nav.ini. The path is joined with no
        /// separator after mRootPath.
        /// </summary>
        private void cbAdoszam_TextChanged(object sender, EventArgs e)
        {
            IniFile cegIni;
            if (cbAdoszam.Text == "Egyedi")
            {
                btEgyedi.Visible = true;
                cegIni = new IniFile(mRootPath + cbAdoszam.Text + "/nav.in");
            }
            else
            {
                btEgyedi.Visible = false;
                cegIni = new IniFile(mRootPath + cbAdoszam.Text + "/nav.ini");
            }

            // kimenő számlák xml rekordban történő mentése
            string kixmlmegtarto = cegIni.IniReadValue("param", "autklxml");
            // Each export button is shown only when its autklxml or autblxml value is exactly "1";
            // any other value hides it.
            btKixml.Visible = false;
            if (kixmlmegtarto == "1")
            {
                btKixml.Visible = true;
            }

            string bexmlmegtarto = cegIni.IniReadValue("param", "autblxml");
            btBexml.Visible = false;
            if (bexmlmegtarto == "1")
            {
                btBexml.Visible = true;
            }
        }

        private void btEgyedi_Click(object sender, EventArgs e)
        {
            // Opens the Fadoszam dialog for the Egyedi entry modally; this handler waits until it
            // closes.
            Fadoszam fa = new Fadoszam("Egyedi");
            fa.ShowDialog();
        }

    }
}
