/*
 * Queries one invoice from NAV and displays it. The constructor only stores the request data; the
 * Load handler runs lekerdez on a pool thread, then shows an error, a not-found message or,
 * through megjelenit, the invoice header in the text box and its lines in the grid. lekerdez and
 * megjelenit share hibaUzenet, the invoiceDataResult node and the decoded invoice; the await
 * guarantees lekerdez has finished before any of them is read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;

namespace galrarel
{
    /// <summary>
    /// One invoice queried from NAV (queryInvoiceData by number and direction) and shown: number,
    /// dates, supplier, customer, currency, totals, lines and the audit data of its submission,
    /// or "not found". CQInvoiceData keeps only a few fields of the invoice, so this form sends
    /// its own request through NavKeres.
    /// </summary>
    public partial class Leker1Szamla : Form
    {
        /// <summary>
        /// FoSender is only handed to NavKeres.kuld. The string fields below are copied from the
        /// constructor and used unchanged: the first five by NavKeres.keresFej, mszamlaszam and
        /// mDirection in the query, mApi by kuld, and mcegnev only in the caption.
        /// </summary>
        Form1 FoSender;
        string mRIDPrefix;
        string mtax;
        string muser;
        string mpassword;
        string msignkey;
        string mszamlaszam;
        string mcegnev;
        string mApi;
        string mDirection;

        // Filled by lekerdez on a pool thread, shown by the Load handler afterwards.
        string hibaUzenet = "";
        /// <summary>
        /// The invoiceDataResult node of the response; it stays null when the answer has none,
        /// which the Load handler reports as not found.
        /// </summary>
        XmlNode eredmeny = null;
        XmlDocument szamla = null;

        public Leker1Szamla(Form1 sender, string pRID, string ptax, string puser, string ppassword, string psignkey, string pszamlaszam, string pcegnev, string papi, string pDirection)
        {
            FoSender = sender;
            mRIDPrefix = pRID;
            mtax = ptax;
            muser = puser;
            mpassword = ppassword;
            msignkey = psignkey;
            mszamlaszam = pszamlaszam;
            mcegnev = pcegnev;
            mApi = papi;
            mDirection = pDirection;
            InitializeComponent();
            // Any direction other than INBOUND is captioned as outbound.
            Text = "Számla lekérdezése a NAV-tól - " + mcegnev + " (" + mtax + ") - " + (mDirection == "INBOUND" ? "bejövő" : "kimenő") + " számla: " + mszamlaszam;
        }

        private async void Leker1Szamla_Load(object sender, EventArgs e)
        {
            labelAllapot.Text = "Lekérdezés folyamatban ...";
            // The await resumes on the UI thread, so the controls below are set from the thread
            // that owns them, and the fields written by lekerdez are read only after it has
            // finished.
            await Task.Run(() => lekerdez());
            // The user can close the form while the query runs; then nothing is shown.
            if (IsDisposed)
            {
                return;
            }
            // The error is checked before eredmeny: when decoding fails after the result node was
            // found, eredmeny is set but szamla is unusable, and megjelenit must not run.
            if (hibaUzenet != "")
            {
                labelAllapot.Text = "A lekérdezés nem sikerült: " + hibaUzenet;
                labelAllapot.ForeColor = System.Drawing.Color.Red;
                return;
            }
            if (eredmeny == null)
            {
                labelAllapot.Text = "A(z) " + mszamlaszam + " számla nem található a NAV-nál!";
                labelAllapot.ForeColor = System.Drawing.Color.Red;
                return;
            }
            labelAllapot.Text = "";
            megjelenit();
        }

        /// <summary>
        /// Sends the request and decodes the invoice (base64, gzipped when
        /// compressedContentIndicator is true). Never throws: a failure goes into hibaUzenet.
        /// </summary>
        private void lekerdez()
        {
            try
            {
                // The request header comes from NavKeres.keresFej; the query element with the
                // invoice number and direction is added under its root element.
                XmlDocument doc = NavKeres.keresFej("QueryInvoiceDataRequest", mRIDPrefix, muser, mpassword, mtax, msignkey);
                XmlElement query = NavKeres.ujElem(doc.DocumentElement, "invoiceNumberQuery", null);
                NavKeres.ujElem(query, "invoiceNumber", mszamlaszam);
                NavKeres.ujElem(query, "invoiceDirection", mDirection);
                XmlDocument valasz = NavKeres.kuld(doc, mApi, "queryInvoiceData", FoSender);
                // local-name() matches the element whatever namespace prefix the response uses; a
                // missing node returns without an error, leaving hibaUzenet empty.
                eredmeny = valasz.SelectSingleNode("//*[local-name()='invoiceDataResult']");
                if (eredmeny == null)
                {
                    return;
                }
                // NavKeres.szamlaAdat gives the invoice's XML as bytes, which XmlDocument.Load
                // reads from the stream with its own encoding detection.
                byte[] adat = NavKeres.szamlaAdat(eredmeny);
                szamla = new XmlDocument();
                using (MemoryStream ms = new MemoryStream(adat))
                {
                    szamla.Load(ms);
                }
            }
            catch (Exception ex)
            {
                hibaUzenet = ex.Message;
            }
        }

        private void megjelenit()
        {
            List<string> s = new List<string>();
            s.Add("Számlaszám:        " + NavKeres.ertek(szamla, "/*/*[local-name()='invoiceNumber']"));
            string eredeti = NavKeres.ertek(szamla, "//*[local-name()='invoiceReference']/*[local-name()='originalInvoiceNumber']");
            if (eredeti != "")
            {
                s.Add("Eredeti számla:    " + eredeti + " (módosító sorszám: " + NavKeres.ertek(szamla, "//*[local-name()='invoiceReference']/*[local-name()='modificationIndex']") + ")");
            }
            s.Add("Számla kelte:      " + NavKeres.ertek(szamla, "/*/*[local-name()='invoiceIssueDate']"));
            string teljesites = NavKeres.ertek(szamla, "//*[local-name()='invoiceDeliveryDate']");
            if (teljesites == "")
            {
                teljesites = NavKeres.ertek(szamla, "//*[local-name()='invoiceDeliveryPeriodStart']") + " - " + NavKeres.ertek(szamla, "//*[local-name()='invoiceDeliveryPeriodEnd']");
            }
            s.Add("Teljesítés:        " + teljesites);
            s.Add("Fizetési határidő: " + NavKeres.ertek(szamla, "//*[local-name()='paymentDate']") + "   Fizetési mód: " + NavKeres.ertek(szamla, "//*[local-name()='paymentMethod']"));
            s.Add("");
            XmlNode elado = szamla.SelectSingleNode("//*[local-name()='supplierInfo']");
            s.Add("Eladó:             " + NavKeres.ertek(elado, "*[local-name()='supplierName']"));
            // The null checks keep SelectSingleNode from being called on a missing supplierInfo;
            // adoszam and cim then return an empty string.
            s.Add("  adószáma:        " + adoszam(elado == null ? null : elado.SelectSingleNode("*[local-name()='supplierTaxNumber']")));
            s.Add("  címe:            " + cim(elado == null ? null : elado.SelectSingleNode("*[local-name()='supplierAddress']")));
            XmlNode vevo = szamla.SelectSingleNode("//*[local-name()='customerInfo']");
            s.Add("Vevő:              " + NavKeres.ertek(vevo, "*[local-name()='customerName']"));
            // The customer's tax number is looked up at any depth below customerInfo, unlike the
            // supplier's direct child, and the community VAT number stands in when this gives an
            // empty string.
            string vevoAdoszam = adoszam(vevo == null ? null : vevo.SelectSingleNode(".//*[local-name()='customerTaxNumber']"));
            if (vevoAdoszam == "")
            {
                vevoAdoszam = NavKeres.ertek(vevo, ".//*[local-name()='communityVatNumber']");
            }
            s.Add("  adószáma:        " + vevoAdoszam);
            s.Add("  címe:            " + cim(vevo == null ? null : vevo.SelectSingleNode("*[local-name()='customerAddress']")));
            s.Add("");
            // Each total is the first matching element at any depth below invoiceSummary; currency
            // and rate are the first in the whole invoice.
            XmlNode osszesito = szamla.SelectSingleNode("//*[local-name()='invoiceSummary']");
            s.Add("Pénznem:           " + NavKeres.ertek(szamla, "//*[local-name()='currencyCode']") + "   Árfolyam: " + NavKeres.ertek(szamla, "//*[local-name()='exchangeRate']"));
            s.Add("Nettó összesen:    " + NavKeres.ertek(osszesito, ".//*[local-name()='invoiceNetAmount']") + "   HUF: " + NavKeres.ertek(osszesito, ".//*[local-name()='invoiceNetAmountHUF']"));
            s.Add("ÁFA összesen:      " + NavKeres.ertek(osszesito, ".//*[local-name()='invoiceVatAmount']") + "   HUF: " + NavKeres.ertek(osszesito, ".//*[local-name()='invoiceVatAmountHUF']"));
            s.Add("Bruttó összesen:   " + NavKeres.ertek(osszesito, ".//*[local-name()='invoiceGrossAmount']") + "   HUF: " + NavKeres.ertek(osszesito, ".//*[local-name()='invoiceGrossAmountHUF']"));
            s.Add("");
            // The submission details come from the response's auditData under eredmeny, not from
            // the invoice itself.
            s.Add("Beküldés ideje:    " + bekuldes(NavKeres.ertek(eredmeny, ".//*[local-name()='auditData']/*[local-name()='insdate']")));
            s.Add("Beküldő:           " + NavKeres.ertek(eredmeny, ".//*[local-name()='auditData']/*[local-name()='insCusUser']") + "   Forrás: " + NavKeres.ertek(eredmeny, ".//*[local-name()='auditData']/*[local-name()='source']"));
            s.Add("Tranzakció:        " + NavKeres.ertek(eredmeny, ".//*[local-name()='auditData']/*[local-name()='transactionId']") + "   index: " + NavKeres.ertek(eredmeny, ".//*[local-name()='auditData']/*[local-name()='index']"));
            textFej.Text = string.Join(Environment.NewLine, s.ToArray());

            foreach (XmlNode sor in szamla.SelectNodes("//*[local-name()='invoiceLines']/*[local-name()='line']"))
            {
                string egyseg = NavKeres.ertek(sor, "*[local-name()='unitOfMeasure']");
                if (egyseg == "OWN")
                {
                    egyseg = NavKeres.ertek(sor, "*[local-name()='unitOfMeasureOwn']");
                }
                string afakulcs = NavKeres.ertek(sor, ".//*[local-name()='vatPercentage']");
                if (afakulcs != "")
                {
                    decimal k;
                    // The parsed value is multiplied by 100: 0.27 shows as 27%, 0.275 as 27.5%;
                    // text that does not parse is shown unchanged.
                    if (decimal.TryParse(afakulcs, NumberStyles.Number, CultureInfo.InvariantCulture, out k))
                    {
                        afakulcs = (k * 100).ToString("0.##", CultureInfo.InvariantCulture) + "%";
                    }
                }
                else
                {
                    // Without a percentage, the rate column shows the name of the first element
                    // inside lineVatRate, or stays empty when there is none.
                    XmlNode kulcs = sor.SelectSingleNode(".//*[local-name()='lineVatRate']/*");
                    afakulcs = kulcs == null ? "" : kulcs.LocalName;
                }
                string brutto = NavKeres.ertek(sor, ".//*[local-name()='lineGrossAmountNormal']");
                if (brutto == "")
                {
                    brutto = NavKeres.ertek(sor, ".//*[local-name()='lineGrossAmountSimplified']");
                }
                // The nine values must follow the grid's column order: line, description,
                // quantity, unit, unit price, net, VAT rate, VAT, gross.
                dgTetelek.Rows.Add(new object[] {
                    NavKeres.ertek(sor, "*[local-name()='lineNumber']"),
                    NavKeres.ertek(sor, "*[local-name()='lineDescription']"),
                    NavKeres.ertek(sor, "*[local-name()='quantity']"),
                    egyseg,
                    NavKeres.ertek(sor, "*[local-name()='unitPrice']"),
                    NavKeres.ertek(sor, ".//*[local-name()='lineNetAmount']"),
                    afakulcs,
                    NavKeres.ertek(sor, ".//*[local-name()='lineVatAmount']"),
                    brutto });
            }
        }

        /// <summary>
        /// insdate (UTC) in local time, yyyy.MM.dd HH:mm:ss; unparsable text is shown as it is.
        /// </summary>
        private static string bekuldes(string insdate)
        {
            DateTime ido;
            // AssumeUniversal with AdjustToUniversal yields a UTC DateTime even when the text has
            // no zone, so ToLocalTime converts it; an offset in the text is taken into account.
            if (DateTime.TryParse(insdate, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out ido))
            {
                return ido.ToLocalTime().ToString("yyyy.MM.dd HH:mm:ss");
            }
            return insdate;
        }

        /// <summary>
        /// taxpayerId-vatCode-countyCode, the parts present.
        /// </summary>
        private static string adoszam(XmlNode n)
        {
            if (n == null)
            {
                return "";
            }
            string a = NavKeres.ertek(n, "*[local-name()='taxpayerId']");
            string vat = NavKeres.ertek(n, "*[local-name()='vatCode']");
            string megye = NavKeres.ertek(n, "*[local-name()='countyCode']");
            // For example taxpayerId 12345678, vatCode 2 and countyCode 41 give 12345678-2-41;
            // with only the taxpayerId the result is 12345678.
            return a + (vat != "" ? "-" + vat : "") + (megye != "" ? "-" + megye : "");
        }

        /// <summary>
        /// The simple or detailed address as one line: its parts in schema order.
        /// </summary>
        private static string cim(XmlNode n)
        {
            if (n == null)
            {
                return "";
            }
            List<string> reszek = new List<string>();
            // Every leaf element below the address, in document order, contributes its trimmed
            // text, so both address forms come out without naming their fields; empty leaves are
            // skipped.
            foreach (XmlNode x in n.SelectNodes(".//*[not(*)]"))
            {
                if (x.InnerText.Trim() != "")
                {
                    reszek.Add(x.InnerText.Trim());
                }
            }
            return string.Join(" ", reszek.ToArray());
        }

        private void btBezar_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
