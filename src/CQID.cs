using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace galrarel
{
    /// <summary>
    /// Invoice list through the NAV queryInvoiceDigest operation, either for an issue-date range
    /// or for one item of a transaction. ln gets one CDateList per issue day that has invoices
    /// (datum "yyyy-MM-dd"); each line is ';'-separated: [0] issue date, [1] invoice number,
    /// [2] operation, [3] partner name (customer for OUTBOUND, supplier for INBOUND), [4] net
    /// amount, [5] VAT in HUF, [6] currency, [7] net in HUF. With the xml flag every listed
    /// invoice is also fetched through queryInvoiceData and saved in the company folder.
    /// Internal because CDateList is. Indit never throws; hiba_uzenet is "" when every request
    /// was answered.
    /// </summary>
    internal class CQID
    {
        private Form1 FoSender;
        private string mRIDPrefix;
        private string mtax;
        private string muser;
        private string mpassword;
        private string msignkey;
        private string mApi;
        private bool mXml;
        private bool mTranzakcio;
        private DateTime mKezd;
        private DateTime mVege;
        private DateTime mInsDate;
        private string mTrid;
        private string mIndex;

        public string Direction;
        public bool xmlAtnevez;
        public List<CDateList> ln;
        public string hiba_uzenet;
        public int xmlDarab;
        public string operation;
        public string netto;
        public string szamlakelte;

        /// <summary>
        /// Invoices issued from pkezd to pvege (days, time of day ignored). pdata is not read.
        /// </summary>
        public CQID(object sender, string pRID, string ptax, string puser, string ppassword, string psignkey, DateTime pkezd, DateTime pvege, DSNaplo.dtMonitorDataTable pdata, string papi, bool pxml)
        {
            alap(sender, pRID, ptax, puser, ppassword, psignkey, papi, pxml);
            mTranzakcio = false;
            mKezd = pkezd.Date;
            mVege = pvege.Date;
        }

        /// <summary>
        /// The one invoice sent as item pindex of transaction ptrid, submitted at pinsdate. After
        /// Indit, operation, netto and szamlakelte ("yyyy-MM-dd") hold its data.
        /// </summary>
        public CQID(object sender, string pRID, string ptax, string puser, string ppassword, string psignkey, DateTime pinsdate, string ptrid, string pindex, string papi, bool pxml)
        {
            alap(sender, pRID, ptax, puser, ppassword, psignkey, papi, pxml);
            mTranzakcio = true;
            mInsDate = pinsdate;
            mTrid = ptrid;
            mIndex = pindex;
        }

        private void alap(object sender, string pRID, string ptax, string puser, string ppassword, string psignkey, string papi, bool pxml)
        {
            FoSender = sender as Form1;
            mRIDPrefix = pRID;
            mtax = ptax;
            muser = puser;
            mpassword = ppassword;
            msignkey = psignkey;
            mApi = papi;
            mXml = pxml;
            Direction = "OUTBOUND";
            xmlAtnevez = false;
            ln = new List<CDateList>();
            hiba_uzenet = "";
            xmlDarab = 0;
            operation = "";
            netto = "";
            szamlakelte = "";
        }

        /// <summary>
        /// A date range goes in slices of at most 35 days (the longest issue-date interval NAV
        /// accepts), each slice page by page. A slice's days enter ln only when all its pages
        /// came back, so an error never leaves a half-listed day for the caller to save. Stops
        /// between requests when Form1.stop_CQID is set.
        /// </summary>
        public void Indit()
        {
            ln = new List<CDateList>();
            hiba_uzenet = "";
            xmlDarab = 0;
            try
            {
                if (mTranzakcio)
                {
                    szelet(DateTime.MinValue, DateTime.MinValue);
                    return;
                }
                DateTime kezd = mKezd;
                while (kezd <= mVege && hiba_uzenet == "")
                {
                    DateTime vege = kezd.AddDays(34);
                    if (vege > mVege)
                        vege = mVege;
                    szelet(kezd, vege);
                    kezd = vege.AddDays(1);
                }
            }
            catch (Exception ex)
            {
                hiba_uzenet = ex.Message;
            }
        }

        private bool megszakitva()
        {
            if (Form1.stop_CQID)
            {
                hiba_uzenet = "A lekérdezés megszakítva.";
                return true;
            }
            return false;
        }

        private void szelet(DateTime kezd, DateTime vege)
        {
            SortedDictionary<string, CDateList> napok = new SortedDictionary<string, CDateList>(StringComparer.Ordinal);
            List<XmlNode> digestek = new List<XmlNode>();
            int oldal = 1;
            int oldalak = 1;
            while (oldal <= oldalak)
            {
                if (megszakitva())
                    return;
                XmlDocument doc = NavKeres.keresFej("QueryInvoiceDigestRequest", mRIDPrefix, muser, mpassword, mtax, msignkey);
                XmlElement root = doc.DocumentElement;
                NavKeres.ujElem(root, "page", oldal.ToString());
                NavKeres.ujElem(root, "invoiceDirection", Direction);
                XmlElement mandatory = NavKeres.ujElem(NavKeres.ujElem(root, "invoiceQueryParams", null), "mandatoryQueryParams", null);
                if (mTranzakcio)
                {
                    XmlElement insDate = NavKeres.ujElem(mandatory, "insDate", null);
                    NavKeres.ujElem(insDate, "dateTimeFrom", mInsDate.ToUniversalTime().AddDays(-1).ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'"));
                    NavKeres.ujElem(insDate, "dateTimeTo", mInsDate.ToUniversalTime().AddDays(1).ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'"));
                    XmlElement tranz = NavKeres.ujElem((XmlNode)mandatory.ParentNode, "transactionQueryParams", null);
                    NavKeres.ujElem(tranz, "transactionId", mTrid);
                    if (mIndex != "")
                        NavKeres.ujElem(tranz, "index", mIndex);
                }
                else
                {
                    XmlElement issueDate = NavKeres.ujElem(mandatory, "invoiceIssueDate", null);
                    NavKeres.ujElem(issueDate, "dateFrom", kezd.ToString("yyyy-MM-dd"));
                    NavKeres.ujElem(issueDate, "dateTo", vege.ToString("yyyy-MM-dd"));
                }

                XmlDocument valasz;
                try
                {
                    valasz = NavKeres.kuld(doc, mApi, "queryInvoiceDigest", FoSender);
                }
                catch (Exception ex)
                {
                    hiba_uzenet = ex.Message;
                    return;
                }

                int n;
                if (int.TryParse(NavKeres.ertek(valasz, "//*[local-name()='invoiceDigestResult']/*[local-name()='availablePage']"), out n))
                    oldalak = n;
                foreach (XmlNode d in valasz.SelectNodes("//*[local-name()='invoiceDigestResult']/*[local-name()='invoiceDigest']"))
                {
                    string kelte = NavKeres.ertek(d, "*[local-name()='invoiceIssueDate']");
                    if (kelte.Length < 10)
                        continue;
                    kelte = kelte.Substring(0, 10);
                    string partner = NavKeres.ertek(d, Direction == "INBOUND" ? "*[local-name()='supplierName']" : "*[local-name()='customerName']");
                    string sor = kelte + ";"
                        + NavKeres.ertek(d, "*[local-name()='invoiceNumber']").Replace(";", ",") + ";"
                        + NavKeres.ertek(d, "*[local-name()='invoiceOperation']") + ";"
                        + partner.Replace(";", ",") + ";"
                        + NavKeres.ertek(d, "*[local-name()='invoiceNetAmount']") + ";"
                        + NavKeres.ertek(d, "*[local-name()='invoiceVatAmountHUF']") + ";"
                        + NavKeres.ertek(d, "*[local-name()='currency']") + ";"
                        + NavKeres.ertek(d, "*[local-name()='invoiceNetAmountHUF']");
                    if (!napok.ContainsKey(kelte))
                    {
                        CDateList nap = new CDateList();
                        nap.datum = kelte;
                        napok.Add(kelte, nap);
                    }
                    napok[kelte].lista.Add(sor);
                    digestek.Add(d);
                    if (operation == "" && szamlakelte == "")
                    {
                        operation = NavKeres.ertek(d, "*[local-name()='invoiceOperation']");
                        netto = NavKeres.ertek(d, "*[local-name()='invoiceNetAmount']");
                        szamlakelte = kelte;
                    }
                }
                oldal++;
            }
            ln.AddRange(napok.Values);

            if (mXml)
            {
                foreach (XmlNode d in digestek)
                {
                    if (megszakitva())
                        return;
                    if (!xmlMentes(d))
                        return;
                }
            }
        }

        /// <summary>
        /// Saves one listed invoice as &lt;company folder&gt;klxml/yyyy/MM/&lt;number&gt;.xml
        /// (OUTBOUND) or blxml/yyyy/MM/&lt;supplier tax number&gt;_&lt;number&gt;.xml (INBOUND), by its
        /// issue date. An existing file is kept and not fetched again, unless xmlAtnevez is set:
        /// then it is renamed aside with a _yyyyMMddHHmmss suffix. Returns false after a failed
        /// request (hiba_uzenet set).
        /// </summary>
        private bool xmlMentes(XmlNode d)
        {
            string szamlaszam = NavKeres.ertek(d, "*[local-name()='invoiceNumber']");
            string kelte = NavKeres.ertek(d, "*[local-name()='invoiceIssueDate']");
            string szallito = NavKeres.ertek(d, "*[local-name()='supplierTaxNumber']");
            string batchIndex = NavKeres.ertek(d, "*[local-name()='batchIndex']");

            string fajlnev = szamlaszam;
            foreach (char c in "\\/:*?\"<>|")
                fajlnev = fajlnev.Replace(c, '_');
            if (Direction == "INBOUND")
                fajlnev = szallito + "_" + fajlnev;
            string mappa = cegMappa() + (Direction == "INBOUND" ? "blxml/" : "klxml/") + kelte.Substring(0, 4) + "/" + kelte.Substring(5, 2) + "/";
            string fajl = mappa + fajlnev + ".xml";
            if (File.Exists(fajl) && !xmlAtnevez)
                return true;

            XmlDocument valasz;
            try
            {
                XmlDocument doc = NavKeres.keresFej("QueryInvoiceDataRequest", mRIDPrefix, muser, mpassword, mtax, msignkey);
                XmlElement query = NavKeres.ujElem(doc.DocumentElement, "invoiceNumberQuery", null);
                NavKeres.ujElem(query, "invoiceNumber", szamlaszam);
                NavKeres.ujElem(query, "invoiceDirection", Direction);
                if (batchIndex != "")
                    NavKeres.ujElem(query, "batchIndex", batchIndex);
                if (Direction == "INBOUND" && szallito != "")
                    NavKeres.ujElem(query, "supplierTaxNumber", szallito);
                valasz = NavKeres.kuld(doc, mApi, "queryInvoiceData", FoSender);
            }
            catch (Exception ex)
            {
                hiba_uzenet = szamlaszam + ": " + ex.Message;
                return false;
            }
            XmlNode eredmeny = valasz.SelectSingleNode("//*[local-name()='invoiceDataResult']");
            if (eredmeny == null)
                return true;
            byte[] adat = NavKeres.szamlaAdat(eredmeny);
            Directory.CreateDirectory(mappa);
            if (File.Exists(fajl))
                File.Move(fajl, mappa + fajlnev + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xml");
            File.WriteAllBytes(fajl, adat);
            xmlDarab++;
            return true;
        }

        /// <summary>
        /// The folder of the company whose tax number is queried (ends in '/'); without such a
        /// company, &lt;invoice root&gt;&lt;tax number&gt;/.
        /// </summary>
        private string cegMappa()
        {
            if (FoSender != null)
            {
                foreach (Company c in FoSender.RCegek.ToArray())
                {
                    if (c.adoszam == mtax && c.rootpath != "")
                        return c.rootpath;
                }
            }
            return Form1.mszamlaxml_path + mtax + "/";
        }
    }
}
