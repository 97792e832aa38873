using System;
using System.Collections.Generic;
using System.Xml;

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

                XmlDocument doc = NavKeres.keresFej("QueryTaxpayerRequest", mRIDPrefix, muser, mpassword, mtax, msignkey);
                NavKeres.ujElem(doc.DocumentElement, "taxNumber", padoszam);
                XmlDocument valasz = NavKeres.kuld(doc, mApi, "queryTaxpayer", FoSender);

                Ervenyes = NavKeres.ertek(valasz, "//*[local-name()='taxpayerValidity']") == "true";
                XmlNode adat = valasz.SelectSingleNode("//*[local-name()='taxpayerData']");
                if (adat == null)
                    return;
                adozoNeve = NavKeres.ertek(adat, "*[local-name()='taxpayerName']");
                string rovid = NavKeres.ertek(adat, "*[local-name()='taxpayerShortName']");
                if (rovid != "")
                    Info.Add("Rövid név: " + rovid);
                XmlNode reszlet = adat.SelectSingleNode("*[local-name()='taxNumberDetail']");
                if (reszlet != null)
                {
                    string teljes = NavKeres.ertek(reszlet, "*[local-name()='taxpayerId']");
                    string vatCode = NavKeres.ertek(reszlet, "*[local-name()='vatCode']");
                    string countyCode = NavKeres.ertek(reszlet, "*[local-name()='countyCode']");
                    if (vatCode != "" && countyCode != "")
                        teljes += "-" + vatCode + "-" + countyCode;
                    Info.Add("Adószám: " + teljes);
                }
                string forma = NavKeres.ertek(adat, "*[local-name()='incorporation']");
                if (forma != "")
                    Info.Add("Gazdálkodási forma: " + forma);
                foreach (XmlNode cim in adat.SelectNodes("*[local-name()='taxpayerAddressList']/*[local-name()='taxpayerAddressItem']"))
                {
                    string tipus = NavKeres.ertek(cim, "*[local-name()='taxpayerAddressType']");
                    string sor = cimSor(cim.SelectSingleNode("*[local-name()='taxpayerAddress']"));
                    if (tipus == "HQ" && adozoCime == "")
                        adozoCime = sor;
                    else
                        Info.Add(tipus + " cím: " + sor);
                }
                string infoDate = NavKeres.ertek(valasz, "//*[local-name()='infoDate']");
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
            string hazszam = NavKeres.ertek(cim, "*[local-name()='number']");
            if (hazszam == "")
                hazszam = NavKeres.ertek(cim, "*[local-name()='lotNumber']");
            else if (!hazszam.EndsWith("."))
                hazszam += ".";
            string utca = string.Join(" ", new string[] { NavKeres.ertek(cim, "*[local-name()='streetName']"), NavKeres.ertek(cim, "*[local-name()='publicPlaceCategory']"), hazszam,
                NavKeres.ertek(cim, "*[local-name()='building']"), NavKeres.ertek(cim, "*[local-name()='staircase']"), NavKeres.ertek(cim, "*[local-name()='floor']"), NavKeres.ertek(cim, "*[local-name()='door']") }).Trim();
            while (utca.Contains("  "))
                utca = utca.Replace("  ", " ");
            string sor = (NavKeres.ertek(cim, "*[local-name()='postalCode']") + " " + NavKeres.ertek(cim, "*[local-name()='city']")).Trim();
            if (utca != "")
                sor += ", " + utca;
            return sor.Replace(";", ",");
        }
    }
}
