using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Xml;

namespace galrarel
{
    /// <summary>
    /// One queue file from jtendo: a v3 InvoiceData or an InvoiceAnnulment, as Read_jtendo and
    /// Szamlakat_bekuld send it. The software data, cegkod and operation come from the
    /// "key:value;" comment that the conversion writes (offxml2online); the rest from the
    /// elements.
    /// </summary>
    public class TSzamla
    {
        /// <summary>
        /// NORMAL is an invoice sent as it is, GZIP one too big for that (sent compressed), ANNUL
        /// an annulment, ERROR a file that cannot be sent (its reason in hibalista[0]). SEND is
        /// never produced here.
        /// </summary>
        public enum SendTipus { NORMAL, SEND, GZIP, ANNUL, ERROR }

        // NAV accepts requests up to 10 MiB; an invoice whose Base64 text is larger goes compressed.
        private const long MaxMeret = 10485760;

        public string fajlnev;
        public string szamlaszam;
        public string operation;
        public SendTipus tipus;
        public string base64;
        public long meret;
        public List<string> hibalista;
        public string eredetiszamla;
        public bool eredetisend;
        public string Szamlazo;
        public string telj;
        public string kelte;
        public string cegkod;
        public string softName;
        public string softId;
        public string softVersion;
        public string softOperation;
        public string softDevName;
        public string softDevContact;
        public string softDevCoutryCode;
        public string softDevTaxNumber;
        public DateTime FajlDatuma;
        public string tranzakcioSzam;
        public string tranzakcioIndex;

        /// <summary>
        /// Reads the file and never throws: a file that cannot be read or parsed, whose root is
        /// neither InvoiceData nor InvoiceAnnulment, or that has no number becomes ERROR with the
        /// reason in hibalista[0]. Dates are yyyy.MM.dd (telj falls back to the issue date);
        /// every string is "" when missing, never null.
        /// </summary>
        public TSzamla(string fajlnev)
        {
            this.fajlnev = fajlnev;
            szamlaszam = "";
            operation = "";
            tipus = SendTipus.ERROR;
            base64 = "";
            meret = 0;
            hibalista = new List<string>();
            eredetiszamla = "";
            eredetisend = false;
            Szamlazo = "";
            telj = "";
            kelte = "";
            cegkod = "";
            softName = "";
            softId = "";
            softVersion = "";
            softOperation = "";
            softDevName = "";
            softDevContact = "";
            softDevCoutryCode = "";
            softDevTaxNumber = "";
            tranzakcioSzam = "";
            tranzakcioIndex = "";

            try
            {
                FajlDatuma = File.GetLastWriteTime(fajlnev);
                byte[] tartalom = File.ReadAllBytes(fajlnev);
                XmlDocument xdoc = new XmlDocument();
                using (MemoryStream ms = new MemoryStream(tartalom))
                {
                    xdoc.Load(ms);
                }

                string gyoker = xdoc.DocumentElement.LocalName;
                if (gyoker != "InvoiceData" && gyoker != "InvoiceAnnulment")
                {
                    hibalista.Add("Nem NAV 3.0 számla XML (gyökérelem: " + gyoker + ")");
                    return;
                }

                // The comment segments look like "\nsoftwareName:X\n"; the key is what stands
                // before the first ':', the value what follows it, both trimmed.
                foreach (XmlComment comment in xdoc.SelectNodes("//comment()"))
                {
                    foreach (string szelet in comment.Value.Split(';'))
                    {
                        int kettospont = szelet.IndexOf(':');
                        if (kettospont < 0)
                        {
                            continue;
                        }
                        string kulcs = szelet.Substring(0, kettospont).Trim();
                        string ertek = szelet.Substring(kettospont + 1).Trim();
                        switch (kulcs)
                        {
                            case "softwareName": softName = ertek; break;
                            case "softwareId": softId = ertek; break;
                            case "softwareOperation": softOperation = ertek; break;
                            case "softwareMainVersion": softVersion = ertek; break;
                            case "softwareDevName": softDevName = ertek; break;
                            case "softwareDevContact": softDevContact = ertek; break;
                            case "softwareDevCountryCode": softDevCoutryCode = ertek; break;
                            case "softwareDevTaxNumber": softDevTaxNumber = ertek; break;
                            case "cegkod": cegkod = ertek; break;
                            case "operation": operation = ertek; break;
                        }
                    }
                }

                kelte = Datum(Elso(xdoc, "invoiceIssueDate", "modificationIssueDate", "annulmentTimestamp"));
                telj = Datum(Elso(xdoc, "invoiceDeliveryDate", "invoiceDeliveryPeriodEnd", "invoiceIssueDate", "modificationIssueDate", "annulmentTimestamp"));

                if (gyoker == "InvoiceAnnulment")
                {
                    // The annulment carries the number of the invoice it annuls; that invoice has
                    // to be accepted before the annulment can go.
                    szamlaszam = Elso(xdoc, "annulmentReference");
                    eredetiszamla = szamlaszam;
                    operation = "ANNUL";
                }
                else
                {
                    szamlaszam = Elso(xdoc, "invoiceNumber");
                    XmlNode hivatkozas = xdoc.SelectSingleNode("//*[local-name()='invoiceReference']");
                    if (hivatkozas != null)
                    {
                        eredetiszamla = Elso(hivatkozas, "originalInvoiceNumber");
                        string mestere_nelkul = Elso(hivatkozas, "modifyWithoutMaster");
                        eredetisend = mestere_nelkul != "true" && mestere_nelkul != "1";
                    }
                    if (operation == "")
                    {
                        operation = hivatkozas != null ? "MODIFY" : "CREATE";
                    }
                    XmlNode szallito = xdoc.SelectSingleNode("//*[local-name()='supplierTaxNumber']/*[local-name()='taxpayerId']");
                    if (szallito != null)
                    {
                        Szamlazo = szallito.InnerText.Trim();
                        if (Szamlazo.Length > 8)
                        {
                            Szamlazo = Szamlazo.Substring(0, 8);
                        }
                    }
                }

                if (szamlaszam == "")
                {
                    hibalista.Add("Az XML-ben nincs számlaszám");
                    return;
                }

                base64 = Convert.ToBase64String(tartalom);
                tipus = gyoker == "InvoiceAnnulment" ? SendTipus.ANNUL : SendTipus.NORMAL;
                if (tipus == SendTipus.NORMAL && base64.Length > MaxMeret)
                {
                    using (MemoryStream tomoritett = new MemoryStream())
                    {
                        using (GZipStream gz = new GZipStream(tomoritett, CompressionMode.Compress))
                        {
                            gz.Write(tartalom, 0, tartalom.Length);
                        }
                        base64 = Convert.ToBase64String(tomoritett.ToArray());
                    }
                    tipus = SendTipus.GZIP;
                }
                meret = base64.Length;
            }
            catch (Exception e)
            {
                tipus = SendTipus.ERROR;
                base64 = "";
                meret = 0;
                hibalista.Insert(0, "Az XML nem olvasható: " + e.Message);
            }
        }

        /// <summary>
        /// Trimmed text of the first element, searched anywhere below hol, whose local name is
        /// the first of nevek that is present; "" when none is.
        /// </summary>
        private static string Elso(XmlNode hol, params string[] nevek)
        {
            foreach (string nev in nevek)
            {
                XmlNode xnode = hol.SelectSingleNode(".//*[local-name()='" + nev + "']");
                if (xnode != null)
                {
                    return xnode.InnerText.Trim();
                }
            }
            return "";
        }

        /// <summary>
        /// "2024-03-05" or "2024-03-05T10:00:00Z" becomes "2024.03.05"; "" stays "".
        /// </summary>
        private static string Datum(string ertek)
        {
            if (ertek.Length > 10)
            {
                ertek = ertek.Substring(0, 10);
            }
            return ertek.Replace("-", ".");
        }
    }
}
