using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Security;
using System.Text;
using System.Xml;
using SHA3.Net;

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
        private const string apiNs = "http://schemas.nav.gov.hu/OSA/3.0/api";
        private const string commonNs = "http://schemas.nav.gov.hu/NTCA/1.0/common";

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
                XmlDocument doc = keresFej("QueryInvoiceDigestRequest");
                XmlElement root = doc.DocumentElement;
                ujElem(root, "page", oldal.ToString());
                ujElem(root, "invoiceDirection", Direction);
                XmlElement mandatory = ujElem(ujElem(root, "invoiceQueryParams", null), "mandatoryQueryParams", null);
                if (mTranzakcio)
                {
                    XmlElement insDate = ujElem(mandatory, "insDate", null);
                    ujElem(insDate, "dateTimeFrom", mInsDate.ToUniversalTime().AddDays(-1).ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'"));
                    ujElem(insDate, "dateTimeTo", mInsDate.ToUniversalTime().AddDays(1).ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'"));
                    XmlElement tranz = ujElem((XmlNode)mandatory.ParentNode, "transactionQueryParams", null);
                    ujElem(tranz, "transactionId", mTrid);
                    if (mIndex != "")
                        ujElem(tranz, "index", mIndex);
                }
                else
                {
                    XmlElement issueDate = ujElem(mandatory, "invoiceIssueDate", null);
                    ujElem(issueDate, "dateFrom", kezd.ToString("yyyy-MM-dd"));
                    ujElem(issueDate, "dateTo", vege.ToString("yyyy-MM-dd"));
                }

                XmlDocument valasz;
                try
                {
                    valasz = kuld(doc, "queryInvoiceDigest");
                }
                catch (Exception ex)
                {
                    hiba_uzenet = ex.Message;
                    return;
                }

                int n;
                if (int.TryParse(ertek(valasz, "//*[local-name()='invoiceDigestResult']/*[local-name()='availablePage']"), out n))
                    oldalak = n;
                foreach (XmlNode d in valasz.SelectNodes("//*[local-name()='invoiceDigestResult']/*[local-name()='invoiceDigest']"))
                {
                    string kelte = ertek(d, "*[local-name()='invoiceIssueDate']");
                    if (kelte.Length < 10)
                        continue;
                    kelte = kelte.Substring(0, 10);
                    string partner = ertek(d, Direction == "INBOUND" ? "*[local-name()='supplierName']" : "*[local-name()='customerName']");
                    string sor = kelte + ";"
                        + ertek(d, "*[local-name()='invoiceNumber']").Replace(";", ",") + ";"
                        + ertek(d, "*[local-name()='invoiceOperation']") + ";"
                        + partner.Replace(";", ",") + ";"
                        + ertek(d, "*[local-name()='invoiceNetAmount']") + ";"
                        + ertek(d, "*[local-name()='invoiceVatAmountHUF']") + ";"
                        + ertek(d, "*[local-name()='currency']") + ";"
                        + ertek(d, "*[local-name()='invoiceNetAmountHUF']");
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
                        operation = ertek(d, "*[local-name()='invoiceOperation']");
                        netto = ertek(d, "*[local-name()='invoiceNetAmount']");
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
            string szamlaszam = ertek(d, "*[local-name()='invoiceNumber']");
            string kelte = ertek(d, "*[local-name()='invoiceIssueDate']");
            string szallito = ertek(d, "*[local-name()='supplierTaxNumber']");
            string batchIndex = ertek(d, "*[local-name()='batchIndex']");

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
                XmlDocument doc = keresFej("QueryInvoiceDataRequest");
                XmlElement query = ujElem(doc.DocumentElement, "invoiceNumberQuery", null);
                ujElem(query, "invoiceNumber", szamlaszam);
                ujElem(query, "invoiceDirection", Direction);
                if (batchIndex != "")
                    ujElem(query, "batchIndex", batchIndex);
                if (Direction == "INBOUND" && szallito != "")
                    ujElem(query, "supplierTaxNumber", szallito);
                valasz = kuld(doc, "queryInvoiceData");
            }
            catch (Exception ex)
            {
                hiba_uzenet = szamlaszam + ": " + ex.Message;
                return false;
            }
            XmlNode eredmeny = valasz.SelectSingleNode("//*[local-name()='invoiceDataResult']");
            if (eredmeny == null)
                return true;
            byte[] adat = Convert.FromBase64String(ertek(eredmeny, "*[local-name()='invoiceData']"));
            if (ertek(eredmeny, "*[local-name()='compressedContentIndicator']") == "true")
            {
                using (GZipStream gz = new GZipStream(new MemoryStream(adat), CompressionMode.Decompress))
                using (MemoryStream ki = new MemoryStream())
                {
                    gz.CopyTo(ki);
                    adat = ki.ToArray();
                }
            }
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

        private static string ertek(XmlNode n, string xpath)
        {
            XmlNode x = n.SelectSingleNode(xpath);
            return x == null ? "" : x.InnerText.Trim();
        }

        /// <summary>
        /// The request root with header, user and software, as GetToken builds them. The
        /// signature is the upper-case hex SHA3-512 of requestId + UTC yyyyMMddHHmmss + sign key,
        /// taken at the same instant as the header timestamp.
        /// </summary>
        private XmlDocument keresFej(string gyoker)
        {
            string requestId = mRIDPrefix + DateTime.Now.ToFileTimeUtc().ToString();
            DateTime utcNow = DateTime.UtcNow;
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "UTF-8", null));
            XmlElement root = doc.CreateElement(gyoker, apiNs);
            root.SetAttribute("xmlns:common", commonNs);
            doc.AppendChild(root);

            XmlElement header = (XmlElement)root.AppendChild(doc.CreateElement("common", "header", commonNs));
            header.AppendChild(doc.CreateElement("common", "requestId", commonNs)).InnerText = requestId;
            header.AppendChild(doc.CreateElement("common", "timestamp", commonNs)).InnerText = utcNow.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'");
            header.AppendChild(doc.CreateElement("common", "requestVersion", commonNs)).InnerText = "3.0";
            header.AppendChild(doc.CreateElement("common", "headerVersion", commonNs)).InnerText = "1.0";

            XmlElement user = (XmlElement)root.AppendChild(doc.CreateElement("common", "user", commonNs));
            user.AppendChild(doc.CreateElement("common", "login", commonNs)).InnerText = muser;
            XmlElement pwd = (XmlElement)user.AppendChild(doc.CreateElement("common", "passwordHash", commonNs));
            pwd.SetAttribute("cryptoType", "SHA-512");
            pwd.InnerText = Form1.sha512Hex(Encoding.UTF8.GetBytes(mpassword));
            user.AppendChild(doc.CreateElement("common", "taxNumber", commonNs)).InnerText = mtax;
            XmlElement sig = (XmlElement)user.AppendChild(doc.CreateElement("common", "requestSignature", commonNs));
            sig.SetAttribute("cryptoType", "SHA3-512");
            byte[] hash = Sha3.Sha3512().ComputeHash(Encoding.UTF8.GetBytes(requestId + string.Format("{0:yyyyMMddHHmmss}", utcNow) + msignkey));
            StringBuilder sb = new StringBuilder();
            foreach (byte b in hash)
                sb.AppendFormat("{0:X2}", b);
            sig.InnerText = sb.ToString();

            XmlElement software = ujElem(root, "software", null);
            ujElem(software, "softwareId", "123456789012345678");
            ujElem(software, "softwareName", "DVK");
            ujElem(software, "softwareOperation", "LOCAL_SOFTWARE");
            ujElem(software, "softwareMainVersion", "2.1");
            ujElem(software, "softwareDevName", "Példa Fejlesztő Kft.");
            ujElem(software, "softwareDevContact", "support@fejleszto.example");
            ujElem(software, "softwareDevCountryCode", "HU");
            ujElem(software, "softwareDevTaxNumber", "12345678201");
            return doc;
        }

        private XmlElement ujElem(XmlNode szulo, string nev, string ertek)
        {
            XmlElement e = szulo.OwnerDocument.CreateElement(nev, apiNs);
            if (ertek != null)
                e.InnerText = ertek;
            szulo.AppendChild(e);
            return e;
        }

        /// <summary>
        /// Posts the request to &lt;api&gt;/invoiceService/v3/&lt;muvelet&gt; and returns the answer.
        /// Anything but HTTP 200 with funcCode OK throws, with "message(code)" from the error body
        /// when it has one.
        /// </summary>
        private XmlDocument kuld(XmlDocument doc, string muvelet)
        {
            ServicePointManager.ServerCertificateValidationCallback -= new RemoteCertificateValidationCallback(Form1.ValidateServerCertificate);
            ServicePointManager.ServerCertificateValidationCallback += new RemoteCertificateValidationCallback(Form1.ValidateServerCertificate);
            HttpWebRequest req = WebRequest.Create(new Uri(mApi + "/invoiceService/v3/" + muvelet)) as HttpWebRequest;
            if (FoSender != null && !string.IsNullOrEmpty(FoSender.RProxy))
            {
                WebProxy proxy = new WebProxy(FoSender.RProxy, FoSender.RProxyPort);
                proxy.BypassProxyOnLocal = false;
                req.Proxy = proxy;
            }
            if (req.Proxy != null)
                req.Proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
            req.Method = "POST";
            req.Accept = "application/xml";
            req.ContentType = "application/xml";
            req.ProtocolVersion = HttpVersion.Version10;
            req.Timeout = 70000;
            req.ServicePoint.Expect100Continue = false;
            byte[] body = Encoding.UTF8.GetBytes(Form1.AsString(doc));
            req.ContentLength = body.Length;

            string szoveg;
            HttpStatusCode kod;
            try
            {
                using (Stream s = req.GetRequestStream())
                {
                    s.Write(body, 0, body.Length);
                }
                using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
                using (StreamReader sr = new StreamReader(resp.GetResponseStream(), Encoding.UTF8))
                {
                    szoveg = sr.ReadToEnd();
                    kod = resp.StatusCode;
                }
            }
            catch (WebException ex)
            {
                string uzenet = ex.Message;
                if (ex.Response != null)
                {
                    try
                    {
                        using (StreamReader sr = new StreamReader(ex.Response.GetResponseStream(), Encoding.UTF8))
                        {
                            XmlDocument hibaDoc = new XmlDocument();
                            hibaDoc.LoadXml(sr.ReadToEnd());
                            uzenet = hibaSzoveg(hibaDoc, ex.Message);
                        }
                    }
                    catch
                    {
                    }
                }
                throw new Exception(uzenet);
            }
            XmlDocument valasz = new XmlDocument();
            valasz.LoadXml(szoveg);
            XmlNode funcCode = valasz.SelectSingleNode("//*[local-name()='result']/*[local-name()='funcCode']");
            if (kod != HttpStatusCode.OK || (funcCode != null && funcCode.InnerText != "OK"))
            {
                throw new Exception(hibaSzoveg(valasz, "HTTP " + ((int)kod).ToString()));
            }
            return valasz;
        }

        private static string hibaSzoveg(XmlDocument hibaDoc, string alap)
        {
            XmlNode message = hibaDoc.SelectSingleNode("//*[local-name()='message']");
            XmlNode code = hibaDoc.SelectSingleNode("//*[local-name()='validationErrorCode']") ?? hibaDoc.SelectSingleNode("//*[local-name()='errorCode']");
            if (message == null && code == null)
                return alap;
            return (message != null ? message.InnerText : "") + (code != null ? "(" + code.InnerText + ")" : "");
        }
    }
}
