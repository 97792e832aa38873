/*
 * Builds and posts the XML requests of the invoice service. keresFej creates a document whose root
 * holds the common header, the user block with password hash and request signature, and the
 * software block. Callers append their own elements with ujElem, then kuld posts the document to
 * the named operation and returns the parsed answer, or throws with the service's error text.
 * ertek and szamlaAdat read answers: ertek returns trimmed node text, and szamlaAdat turns an
 * invoiceDataResult into raw invoice bytes.
 */
using System;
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
    /// The request code the NAV queries share (CQID, CQInvoiceData, TQCheck, TQTaxnumber,
    /// Leker1Szamla): the request root with its header, user and software, the elements of the
    /// api namespace, the posting and the error text of a failed answer.
    /// </summary>
    internal static class NavKeres
    {
        /// <summary>
        /// This is the default namespace of the root and of every element ujElem creates; the
        /// header and user elements use commonNs with the prefix common instead.
        /// </summary>
        private const string apiNs = "http://schemas.nav.gov.hu/OSA/3.0/api";
        private const string commonNs = "http://schemas.nav.gov.hu/NTCA/1.0/common";

        /// <summary>
        /// The request root with header, user and software, as GetToken builds them. The
        /// signature is the upper-case hex SHA3-512 of requestId + UTC yyyyMMddHHmmss + sign key,
        /// taken at the same instant as the header timestamp.
        /// </summary>
        public static XmlDocument keresFej(string gyoker, string pRIDPrefix, string puser, string ppassword, string ptax, string psignkey)
        {
            // The id is the caller's prefix followed by the UTC file time, a count of 100-ns
            // ticks, written as decimal digits.
            string requestId = pRIDPrefix + DateTime.Now.ToFileTimeUtc().ToString();
            // One clock reading feeds both the header timestamp and the signature; reading the
            // clock twice could put them in different seconds, and the signature would no longer
            // match the header.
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
            user.AppendChild(doc.CreateElement("common", "login", commonNs)).InnerText = puser;
            XmlElement pwd = (XmlElement)user.AppendChild(doc.CreateElement("common", "passwordHash", commonNs));
            pwd.SetAttribute("cryptoType", "SHA-512");
            pwd.InnerText = Form1.sha512Hex(Encoding.UTF8.GetBytes(ppassword));
            user.AppendChild(doc.CreateElement("common", "taxNumber", commonNs)).InnerText = ptax;
            XmlElement sig = (XmlElement)user.AppendChild(doc.CreateElement("common", "requestSignature", commonNs));
            sig.SetAttribute("cryptoType", "SHA3-512");
            // The signature input is requestId, then utcNow to the second without separators, then
            // the sign key, hashed as UTF-8; the header's milliseconds do not enter it.
            byte[] hash = Sha3.Sha3512().ComputeHash(Encoding.UTF8.GetBytes(requestId + string.Format("{0:yyyyMMddHHmmss}", utcNow) + psignkey));
            StringBuilder sb = new StringBuilder();
            // Each byte becomes two upper-case hex digits, e.g. 0x0A gives "0A", so the 64-byte
            // hash gives 128 characters.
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

        /// <summary>
        /// Creates an element in the api namespace, gives it text only when ertek is not null (null
        /// leaves it empty to take children) and appends it as szulo's last child. szulo must be a
        /// node inside a document, not the XmlDocument itself, whose OwnerDocument is null.
        /// </summary>
        public static XmlElement ujElem(XmlNode szulo, string nev, string ertek)
        {
            XmlElement e = szulo.OwnerDocument.CreateElement(nev, apiNs);
            if (ertek != null)
                e.InnerText = ertek;
            szulo.AppendChild(e);
            return e;
        }

        /// <summary>
        /// Posts the request to &lt;papi&gt;/invoiceService/v3/&lt;muvelet&gt; and returns the answer,
        /// through the proxy of pproxy when that window exists and has one, over HTTP/1.0 without
        /// Expect: 100-continue as GetSzamla_statuszok sends. Anything but HTTP 200 with funcCode OK
        /// throws, with "message(code)" from the error body when it has one.
        /// </summary>
        public static XmlDocument kuld(XmlDocument doc, string papi, string muvelet, Form1 pproxy)
        {
            // Removing before adding keeps one copy of the static handler registered however many
            // times kuld runs; without the removal each call would add another.
            ServicePointManager.ServerCertificateValidationCallback -= new RemoteCertificateValidationCallback(Form1.ValidateServerCertificate);
            ServicePointManager.ServerCertificateValidationCallback += new RemoteCertificateValidationCallback(Form1.ValidateServerCertificate);
            // E.g. muvelet "queryTaxpayer" posts to papi followed by
            // /invoiceService/v3/queryTaxpayer, so papi is expected without a trailing slash.
            HttpWebRequest req = WebRequest.Create(new Uri(papi + "/invoiceService/v3/" + muvelet)) as HttpWebRequest;
            if (pproxy != null && !string.IsNullOrEmpty(pproxy.RProxy))
            {
                WebProxy proxy = new WebProxy(pproxy.RProxy, pproxy.RProxyPort);
                proxy.BypassProxyOnLocal = false;
                req.Proxy = proxy;
            }
            // Without a proxy from the window the request keeps its default proxy, if any, and
            // that one also gets the logged-on user's credentials.
            if (req.Proxy != null)
                req.Proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
            req.Method = "POST";
            req.Accept = "application/xml";
            req.ContentType = "application/xml";
            req.Timeout = 70000;
            req.ProtocolVersion = HttpVersion.Version10;
            req.ServicePoint.Expect100Continue = false;
            byte[] body = Encoding.UTF8.GetBytes(Form1.AsString(doc));
            // ContentLength must be the UTF-8 byte count taken from body, which exceeds the
            // character count for accented text.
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
                // HttpWebRequest throws WebException for error statuses as well as network
                // failures; when a response exists its body is parsed for message and code, and if
                // it is not XML the exception's own message is kept.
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
            // A missing funcCode counts as OK. A 2xx status other than 200, e.g. 202, still
            // throws, with "HTTP 202" unless the body has a message or code.
            if (kod != HttpStatusCode.OK || (funcCode != null && funcCode.InnerText != "OK"))
            {
                throw new Exception(hibaSzoveg(valasz, "HTTP " + ((int)kod).ToString()));
            }
            return valasz;
        }

        /// <summary>
        /// Takes the first message element anywhere and prefers validationErrorCode over errorCode.
        /// E.g. message "Hibás" with errorCode "X" gives "Hibás(X)", a code alone gives "(X)", and
        /// neither gives alap.
        /// </summary>
        private static string hibaSzoveg(XmlDocument hibaDoc, string alap)
        {
            XmlNode message = hibaDoc.SelectSingleNode("//*[local-name()='message']");
            XmlNode code = hibaDoc.SelectSingleNode("//*[local-name()='validationErrorCode']") ?? hibaDoc.SelectSingleNode("//*[local-name()='errorCode']");
            if (message == null && code == null)
                return alap;
            return (message != null ? message.InnerText : "") + (code != null ? "(" + code.InnerText + ")" : "");
        }

        /// <summary>
        /// The trimmed text of the node that xpath selects under n; "" when either is missing.
        /// </summary>
        public static string ertek(XmlNode n, string xpath)
        {
            if (n == null)
            {
                return "";
            }
            XmlNode x = n.SelectSingleNode(xpath);
            return x == null ? "" : x.InnerText.Trim();
        }

        /// <summary>
        /// The invoice of an invoiceDataResult: base64, gzipped when compressedContentIndicator is true.
        /// </summary>
        public static byte[] szamlaAdat(XmlNode eredmeny)
        {
            // An absent invoiceData yields "" and so an empty array; text that is not base64
            // throws FormatException.
            byte[] adat = Convert.FromBase64String(ertek(eredmeny, "*[local-name()='invoiceData']"));
            // The flag must read exactly "true" after trimming; any other value, "True" included,
            // leaves the bytes as decoded.
            if (ertek(eredmeny, "*[local-name()='compressedContentIndicator']") == "true")
            {
                using (GZipStream gz = new GZipStream(new MemoryStream(adat), CompressionMode.Decompress))
                using (MemoryStream ki = new MemoryStream())
                {
                    gz.CopyTo(ki);
                    adat = ki.ToArray();
                }
            }
            return adat;
        }
    }
}
