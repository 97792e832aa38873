using System;
using System.Globalization;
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
    /// One invoice through the NAV queryInvoiceData operation. befogadva is true when the
    /// authority holds the invoice (it was accepted); trid, index and the submission time come
    /// from its audit data, penznem, afahuf, arfolyam and vevoadoszama from the invoice itself.
    /// hibaUzenet is "" whenever the authority answered, found or not; otherwise it holds the tax
    /// number, the invoice number and the reason. indit never throws.
    /// </summary>
    public class CQInvoiceData
    {
        private const string apiNs = "http://schemas.nav.gov.hu/OSA/3.0/api";
        private const string commonNs = "http://schemas.nav.gov.hu/NTCA/1.0/common";

        private Form1 FoSender;
        private string mRIDPrefix;
        private string mtax;
        private string muser;
        private string mpassword;
        private string msignkey;
        private string mszamlaszam;
        private string mApi;

        public string Direction;
        public bool befogadva;
        public string trid;
        public string index;
        public string hibaUzenet;
        public DateTime feladasTimeStamp;
        public string feladasDatuma;
        public string vevoadoszama;
        public string penznem;
        public string afahuf;
        public string arfolyam;

        public CQInvoiceData(object sender, string pRID, string ptax, string puser, string ppassword, string psignkey, string pszamlaszam, string papi)
        {
            FoSender = sender as Form1;
            mRIDPrefix = pRID;
            mtax = ptax;
            muser = puser;
            mpassword = ppassword;
            msignkey = psignkey;
            mszamlaszam = pszamlaszam;
            mApi = papi;
            Direction = "OUTBOUND";
            alaphelyzet();
        }

        private void alaphelyzet()
        {
            befogadva = false;
            trid = "";
            index = "";
            hibaUzenet = "";
            feladasTimeStamp = DateTime.MinValue;
            feladasDatuma = "";
            vevoadoszama = "";
            penznem = "";
            afahuf = "";
            arfolyam = "";
        }

        /// <summary>
        /// Every caller passes false and reads only the fields; the flag changes nothing.
        /// </summary>
        public void indit(bool pMent)
        {
            alaphelyzet();
            XmlDocument valasz;
            try
            {
                XmlDocument doc = keresFej("QueryInvoiceDataRequest");
                XmlElement query = ujElem(doc.DocumentElement, "invoiceNumberQuery", null);
                ujElem(query, "invoiceNumber", mszamlaszam);
                ujElem(query, "invoiceDirection", Direction);
                valasz = kuld(doc, "queryInvoiceData");
            }
            catch (Exception ex)
            {
                hibaUzenet = mtax + " " + mszamlaszam + " HIBA: " + ex.Message;
                return;
            }

            // No invoiceDataResult: the authority does not hold the invoice. That is an answer,
            // not an error.
            XmlNode eredmeny = valasz.SelectSingleNode("//*[local-name()='invoiceDataResult']");
            if (eredmeny == null)
                return;
            befogadva = true;
            trid = ertek(eredmeny, "*[local-name()='auditData']/*[local-name()='transactionId']");
            index = ertek(eredmeny, "*[local-name()='auditData']/*[local-name()='index']");
            string insdate = ertek(eredmeny, "*[local-name()='auditData']/*[local-name()='insdate']");
            DateTime ido;
            if (DateTime.TryParse(insdate, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out ido))
            {
                feladasTimeStamp = ido;
                feladasDatuma = ido.ToLocalTime().ToString("yyyy.MM.dd HH:mm");
            }

            // The invoice itself: base64, gzipped when compressedContentIndicator is true. A
            // damaged invoice leaves these four fields empty; the audit data above stands.
            try
            {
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
                XmlDocument szamla = new XmlDocument();
                using (MemoryStream ms = new MemoryStream(adat))
                {
                    szamla.Load(ms);
                }
                vevoadoszama = ertek(szamla, "//*[local-name()='customerTaxNumber']/*[local-name()='taxpayerId']");
                penznem = ertek(szamla, "//*[local-name()='currencyCode']");
                afahuf = ertek(szamla, "//*[local-name()='invoiceSummary']//*[local-name()='invoiceVatAmountHUF']");
                arfolyam = ertek(szamla, "//*[local-name()='exchangeRate']");
            }
            catch
            {
            }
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
