using System;
using System.Globalization;
using System.IO;
using System.Xml;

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
                XmlDocument doc = NavKeres.keresFej("QueryInvoiceDataRequest", mRIDPrefix, muser, mpassword, mtax, msignkey);
                XmlElement query = NavKeres.ujElem(doc.DocumentElement, "invoiceNumberQuery", null);
                NavKeres.ujElem(query, "invoiceNumber", mszamlaszam);
                NavKeres.ujElem(query, "invoiceDirection", Direction);
                valasz = NavKeres.kuld(doc, mApi, "queryInvoiceData", FoSender);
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
            trid = NavKeres.ertek(eredmeny, "*[local-name()='auditData']/*[local-name()='transactionId']");
            index = NavKeres.ertek(eredmeny, "*[local-name()='auditData']/*[local-name()='index']");
            string insdate = NavKeres.ertek(eredmeny, "*[local-name()='auditData']/*[local-name()='insdate']");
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
                byte[] adat = NavKeres.szamlaAdat(eredmeny);
                XmlDocument szamla = new XmlDocument();
                using (MemoryStream ms = new MemoryStream(adat))
                {
                    szamla.Load(ms);
                }
                vevoadoszama = NavKeres.ertek(szamla, "//*[local-name()='customerTaxNumber']/*[local-name()='taxpayerId']");
                penznem = NavKeres.ertek(szamla, "//*[local-name()='currencyCode']");
                afahuf = NavKeres.ertek(szamla, "//*[local-name()='invoiceSummary']//*[local-name()='invoiceVatAmountHUF']");
                arfolyam = NavKeres.ertek(szamla, "//*[local-name()='exchangeRate']");
            }
            catch
            {
            }
        }
    }
}
