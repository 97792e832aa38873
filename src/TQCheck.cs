using System;
using System.Xml;

namespace galrarel
{
    /// <summary>
    /// Asks the NAV queryInvoiceCheck operation whether an outbound invoice of the given number
    /// is held by the authority, i.e. it was accepted. Used before a MODIFY, STORNO or ANNUL is
    /// sent: its original must have been accepted first. befogadva is false on any failure, so
    /// the caller postpones the invoice. indit never throws.
    /// </summary>
    public class TQCheck
    {
        private Form1 FoSender;
        private string mRIDPrefix;
        private string mtax;
        private string muser;
        private string mpassword;
        private string msignkey;
        private string mszamlaszam;
        private string mApi;

        public bool befogadva;

        public TQCheck(object sender, string pRID, string ptax, string puser, string ppassword, string psignkey, string pszamlaszam, string papi)
        {
            FoSender = sender as Form1;
            mRIDPrefix = pRID;
            mtax = ptax;
            muser = puser;
            mpassword = ppassword;
            msignkey = psignkey;
            mszamlaszam = pszamlaszam;
            mApi = papi;
            befogadva = false;
        }

        public void indit()
        {
            befogadva = false;
            try
            {
                XmlDocument doc = NavKeres.keresFej("QueryInvoiceCheckRequest", mRIDPrefix, muser, mpassword, mtax, msignkey);
                XmlElement query = NavKeres.ujElem(doc.DocumentElement, "invoiceNumberQuery", null);
                NavKeres.ujElem(query, "invoiceNumber", mszamlaszam);
                NavKeres.ujElem(query, "invoiceDirection", "OUTBOUND");

                XmlDocument valasz = NavKeres.kuld(doc, mApi, "queryInvoiceCheck", FoSender);
                XmlNode eredmeny = valasz.SelectSingleNode("//*[local-name()='invoiceCheckResult']");
                befogadva = eredmeny != null && eredmeny.InnerText.Trim() == "true";
            }
            catch
            {
                befogadva = false;
            }
        }
    }
}
