using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Text;
using System.Xml;
using SHA3.Net;

namespace galrarel
{
    /// <summary>
    /// Checks an 8-digit tax number through the NAV queryTaxpayer operation; the work is done
    /// in the constructor. It logs in as the first company with complete credentials, with that
    /// company's interfesz and RID. It touches no window (the E and F modes have none); the
    /// proxy of the main window is used only when that window exists. HibaUzenet is "" when the
    /// authority answered, otherwise the error code or text; it is never null. Ervenyes is the
    /// taxpayerValidity, adozoNeve the name, adozoCime the head-office address on one line, and
    /// Info the further data, one line each. Nothing is thrown to the caller.
    /// </summary>
    public class TQTaxnumber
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

        public string HibaUzenet;
        public bool Ervenyes;
        public string adozoNeve;
        public string adozoCime;
        public List<string> Info;

        public TQTaxnumber(string padoszam, Company[] pcegek)
        {
            HibaUzenet = "";
            Ervenyes = false;
            adozoNeve = "";
            adozoCime = "";
            Info = new List<string>();
            try
            {
                Company ceg = null;
                foreach (Company c in pcegek)
                {
                    if (c.adoszam != "" && c.user != "" && c.password != "" && c.signkey != "" && c.interfesz != "")
                    {
                        ceg = c;
                        break;
                    }
                }
                if (ceg == null)
                {
                    HibaUzenet = "Nincs teljes NAV kapcsolódási adatú cég";
                    return;
                }
                FoSender = Form1.myform1;
                mRIDPrefix = ceg.RID;
                mtax = ceg.adoszam;
                muser = ceg.user;
                mpassword = ceg.password;
                msignkey = ceg.signkey;
                mApi = ceg.interfesz;

                XmlDocument doc = keresFej("QueryTaxpayerRequest");
                ujElem(doc.DocumentElement, "taxNumber", padoszam);
                XmlDocument valasz = kuld(doc, "queryTaxpayer");

                Ervenyes = ertek(valasz, "//*[local-name()='taxpayerValidity']") == "true";
                XmlNode adat = valasz.SelectSingleNode("//*[local-name()='taxpayerData']");
                if (adat == null)
                    return;
                adozoNeve = ertek(adat, "*[local-name()='taxpayerName']");
                string rovid = ertek(adat, "*[local-name()='taxpayerShortName']");
                if (rovid != "")
                    Info.Add("Rövid név: " + rovid);
                XmlNode reszlet = adat.SelectSingleNode("*[local-name()='taxNumberDetail']");
                if (reszlet != null)
                {
                    string teljes = ertek(reszlet, "*[local-name()='taxpayerId']");
                    string vatCode = ertek(reszlet, "*[local-name()='vatCode']");
                    string countyCode = ertek(reszlet, "*[local-name()='countyCode']");
                    if (vatCode != "" && countyCode != "")
                        teljes += "-" + vatCode + "-" + countyCode;
                    Info.Add("Adószám: " + teljes);
                }
                string forma = ertek(adat, "*[local-name()='incorporation']");
                if (forma != "")
                    Info.Add("Gazdálkodási forma: " + forma);
                foreach (XmlNode cim in adat.SelectNodes("*[local-name()='taxpayerAddressList']/*[local-name()='taxpayerAddressItem']"))
                {
                    string tipus = ertek(cim, "*[local-name()='taxpayerAddressType']");
                    string sor = cimSor(cim.SelectSingleNode("*[local-name()='taxpayerAddress']"));
                    if (tipus == "HQ" && adozoCime == "")
                        adozoCime = sor;
                    else
                        Info.Add(tipus + " cím: " + sor);
                }
                string infoDate = ertek(valasz, "//*[local-name()='infoDate']");
                if (infoDate.Length >= 10)
                    Info.Add("Adatok dátuma: " + infoDate.Substring(0, 10));
            }
            catch (Exception ex)
            {
                HibaUzenet = ex.Message != "" ? ex.Message : "HIBA";
            }
        }

        /// <summary>
        /// "1234 Város, Utca név jelleg 12. épület lépcsőház emelet ajtó" from a detailed address;
        /// a lot number stands in for a missing house number. No ';', as the callers separate
        /// fields with it.
        /// </summary>
        private static string cimSor(XmlNode cim)
        {
            if (cim == null)
                return "";
            string hazszam = ertek(cim, "*[local-name()='number']");
            if (hazszam == "")
                hazszam = ertek(cim, "*[local-name()='lotNumber']");
            else if (!hazszam.EndsWith("."))
                hazszam += ".";
            string utca = string.Join(" ", new string[] { ertek(cim, "*[local-name()='streetName']"), ertek(cim, "*[local-name()='publicPlaceCategory']"), hazszam,
                ertek(cim, "*[local-name()='building']"), ertek(cim, "*[local-name()='staircase']"), ertek(cim, "*[local-name()='floor']"), ertek(cim, "*[local-name()='door']") }).Trim();
            while (utca.Contains("  "))
                utca = utca.Replace("  ", " ");
            string sor = (ertek(cim, "*[local-name()='postalCode']") + " " + ertek(cim, "*[local-name()='city']")).Trim();
            if (utca != "")
                sor += ", " + utca;
            return sor.Replace(";", ",");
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
