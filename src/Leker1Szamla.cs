using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Security;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using SHA3.Net;

namespace galrarel
{
    /// <summary>
    /// One invoice queried from NAV (queryInvoiceData by number and direction) and shown: number,
    /// dates, supplier, customer, currency, totals, lines and the audit data of its submission,
    /// or "not found". CQInvoiceData keeps only a few fields of the invoice, so this form builds
    /// its own request, the way GetToken does.
    /// </summary>
    public partial class Leker1Szamla : Form
    {
        private const string apiNs = "http://schemas.nav.gov.hu/OSA/3.0/api";
        private const string commonNs = "http://schemas.nav.gov.hu/NTCA/1.0/common";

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
            Text = "Számla lekérdezése a NAV-tól - " + mcegnev + " (" + mtax + ") - " + (mDirection == "INBOUND" ? "bejövő" : "kimenő") + " számla: " + mszamlaszam;
        }

        private async void Leker1Szamla_Load(object sender, EventArgs e)
        {
            labelAllapot.Text = "Lekérdezés folyamatban ...";
            await Task.Run(() => lekerdez());
            if (IsDisposed)
            {
                return;
            }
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
                XmlDocument doc = keresFej("QueryInvoiceDataRequest");
                XmlElement query = ujElem(doc.DocumentElement, "invoiceNumberQuery", null);
                ujElem(query, "invoiceNumber", mszamlaszam);
                ujElem(query, "invoiceDirection", mDirection);
                XmlDocument valasz = kuld(doc, "queryInvoiceData");
                eredmeny = valasz.SelectSingleNode("//*[local-name()='invoiceDataResult']");
                if (eredmeny == null)
                {
                    return;
                }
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
            s.Add("Számlaszám:        " + ertek(szamla, "/*/*[local-name()='invoiceNumber']"));
            string eredeti = ertek(szamla, "//*[local-name()='invoiceReference']/*[local-name()='originalInvoiceNumber']");
            if (eredeti != "")
            {
                s.Add("Eredeti számla:    " + eredeti + " (módosító sorszám: " + ertek(szamla, "//*[local-name()='invoiceReference']/*[local-name()='modificationIndex']") + ")");
            }
            s.Add("Számla kelte:      " + ertek(szamla, "/*/*[local-name()='invoiceIssueDate']"));
            string teljesites = ertek(szamla, "//*[local-name()='invoiceDeliveryDate']");
            if (teljesites == "")
            {
                teljesites = ertek(szamla, "//*[local-name()='invoiceDeliveryPeriodStart']") + " - " + ertek(szamla, "//*[local-name()='invoiceDeliveryPeriodEnd']");
            }
            s.Add("Teljesítés:        " + teljesites);
            s.Add("Fizetési határidő: " + ertek(szamla, "//*[local-name()='paymentDate']") + "   Fizetési mód: " + ertek(szamla, "//*[local-name()='paymentMethod']"));
            s.Add("");
            XmlNode elado = szamla.SelectSingleNode("//*[local-name()='supplierInfo']");
            s.Add("Eladó:             " + ertek(elado, "*[local-name()='supplierName']"));
            s.Add("  adószáma:        " + adoszam(elado == null ? null : elado.SelectSingleNode("*[local-name()='supplierTaxNumber']")));
            s.Add("  címe:            " + cim(elado == null ? null : elado.SelectSingleNode("*[local-name()='supplierAddress']")));
            XmlNode vevo = szamla.SelectSingleNode("//*[local-name()='customerInfo']");
            s.Add("Vevő:              " + ertek(vevo, "*[local-name()='customerName']"));
            string vevoAdoszam = adoszam(vevo == null ? null : vevo.SelectSingleNode(".//*[local-name()='customerTaxNumber']"));
            if (vevoAdoszam == "")
            {
                vevoAdoszam = ertek(vevo, ".//*[local-name()='communityVatNumber']");
            }
            s.Add("  adószáma:        " + vevoAdoszam);
            s.Add("  címe:            " + cim(vevo == null ? null : vevo.SelectSingleNode("*[local-name()='customerAddress']")));
            s.Add("");
            XmlNode osszesito = szamla.SelectSingleNode("//*[local-name()='invoiceSummary']");
            s.Add("Pénznem:           " + ertek(szamla, "//*[local-name()='currencyCode']") + "   Árfolyam: " + ertek(szamla, "//*[local-name()='exchangeRate']"));
            s.Add("Nettó összesen:    " + ertek(osszesito, ".//*[local-name()='invoiceNetAmount']") + "   HUF: " + ertek(osszesito, ".//*[local-name()='invoiceNetAmountHUF']"));
            s.Add("ÁFA összesen:      " + ertek(osszesito, ".//*[local-name()='invoiceVatAmount']") + "   HUF: " + ertek(osszesito, ".//*[local-name()='invoiceVatAmountHUF']"));
            s.Add("Bruttó összesen:   " + ertek(osszesito, ".//*[local-name()='invoiceGrossAmount']") + "   HUF: " + ertek(osszesito, ".//*[local-name()='invoiceGrossAmountHUF']"));
            s.Add("");
            s.Add("Beküldés ideje:    " + bekuldes(ertek(eredmeny, ".//*[local-name()='auditData']/*[local-name()='insdate']")));
            s.Add("Beküldő:           " + ertek(eredmeny, ".//*[local-name()='auditData']/*[local-name()='insCusUser']") + "   Forrás: " + ertek(eredmeny, ".//*[local-name()='auditData']/*[local-name()='source']"));
            s.Add("Tranzakció:        " + ertek(eredmeny, ".//*[local-name()='auditData']/*[local-name()='transactionId']") + "   index: " + ertek(eredmeny, ".//*[local-name()='auditData']/*[local-name()='index']"));
            textFej.Text = string.Join(Environment.NewLine, s.ToArray());

            foreach (XmlNode sor in szamla.SelectNodes("//*[local-name()='invoiceLines']/*[local-name()='line']"))
            {
                string egyseg = ertek(sor, "*[local-name()='unitOfMeasure']");
                if (egyseg == "OWN")
                {
                    egyseg = ertek(sor, "*[local-name()='unitOfMeasureOwn']");
                }
                string afakulcs = ertek(sor, ".//*[local-name()='vatPercentage']");
                if (afakulcs != "")
                {
                    decimal k;
                    if (decimal.TryParse(afakulcs, NumberStyles.Number, CultureInfo.InvariantCulture, out k))
                    {
                        afakulcs = (k * 100).ToString("0.##", CultureInfo.InvariantCulture) + "%";
                    }
                }
                else
                {
                    XmlNode kulcs = sor.SelectSingleNode(".//*[local-name()='lineVatRate']/*");
                    afakulcs = kulcs == null ? "" : kulcs.LocalName;
                }
                string brutto = ertek(sor, ".//*[local-name()='lineGrossAmountNormal']");
                if (brutto == "")
                {
                    brutto = ertek(sor, ".//*[local-name()='lineGrossAmountSimplified']");
                }
                dgTetelek.Rows.Add(new object[] {
                    ertek(sor, "*[local-name()='lineNumber']"),
                    ertek(sor, "*[local-name()='lineDescription']"),
                    ertek(sor, "*[local-name()='quantity']"),
                    egyseg,
                    ertek(sor, "*[local-name()='unitPrice']"),
                    ertek(sor, ".//*[local-name()='lineNetAmount']"),
                    afakulcs,
                    ertek(sor, ".//*[local-name()='lineVatAmount']"),
                    brutto });
            }
        }

        /// <summary>
        /// insdate (UTC) in local time, yyyy.MM.dd HH:mm:ss; unparsable text is shown as it is.
        /// </summary>
        private static string bekuldes(string insdate)
        {
            DateTime ido;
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
            string a = ertek(n, "*[local-name()='taxpayerId']");
            string vat = ertek(n, "*[local-name()='vatCode']");
            string megye = ertek(n, "*[local-name()='countyCode']");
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
            foreach (XmlNode x in n.SelectNodes(".//*[not(*)]"))
            {
                if (x.InnerText.Trim() != "")
                {
                    reszek.Add(x.InnerText.Trim());
                }
            }
            return string.Join(" ", reszek.ToArray());
        }

        private static string ertek(XmlNode n, string xpath)
        {
            if (n == null)
            {
                return "";
            }
            XmlNode x = n.SelectSingleNode(xpath);
            return x == null ? "" : x.InnerText.Trim();
        }

        /// <summary>
        /// The request root with header, user and software, as GetToken builds them. The
        /// signature is the upper-case hex SHA3-512 of requestId + UTC yyyyMMddHHmmss + sign key.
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
        /// Posts the request to &lt;api&gt;/invoiceService/v3/&lt;muvelet&gt;. Anything but HTTP 200
        /// with funcCode OK throws, with "message(code)" from the error body when it has one.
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
            req.Timeout = 70000;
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

        private void btBezar_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
