/*
 * Builds and posts one invoice-management or annulment request to a remote tax service, picks
 * which invoices from the given array go into it, and records the outcome. A first pass over the
 * invoices filters them by send type and defers modifications and annulments whose original is not
 * yet accepted. The same pass reports invoices that carry validation errors and builds the
 * selected list together with a concatenated SHA3-512 digest string. The XML body is then
 * completed, given a fresh request id, timestamp and a signature computed from that digest string,
 * and sent only once an exchange token has been obtained and decrypted. Each sent invoice gets a
 * row in the shared monitor table, the monitor is saved and archived, and processed files move
 * from jtendo into a dated jtett folder. Collected error reports are then emailed, and invoices
 * held back for errors have their files moved into hibas.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace galrarel
{
    public partial class Form1
    {
        #region Számlák küldése

        /// <summary>
        /// Builds one manage request from JSzamlak, sends it and logs each included invoice in the
        /// monitor table. Only invoices whose tipus equals PTipus are taken, and the loop
        /// stops early once the transaction limit or the size cap is reached, so not every element
        /// of JSzamlak is processed in one call.
        /// </summary>
        private static void Szamlakat_bekuld(Company myCeg, TSzamla[] JSzamlak, TSzamla.SendTipus PTipus)
        {
            // The endpoint depends on PTipus. Only ANNUL switches to the annulment service, so
            // NORMAL and GZIP share the manageInvoice path.
            string URL = myform1.RFoInterfesz + "/invoiceService/v3/manageInvoice";
            // Szamlak holds the invoices that will actually be sent, in order. SLista holds their
            // numbers in the same order for logging.
            List<TSzamla> Szamlak = new List<TSzamla>();
            List<string> SLista = new List<string>();
            if (PTipus == TSzamla.SendTipus.ANNUL)
            {
                URL = myform1.RFoInterfesz + "/invoiceService/v3/manageAnnulment";
            }
            // mszsum adds up the meret of every invoice that passed the checks and is compared
            // with the size cap further down.
            long mszsum = 0;
            // hiba_table collects the text of every error report for the final email. It gets its
            // heading only when the first report is added.
            List<string> hiba_table = new List<string>();
            bool error_send = false;
            // request_id is a shared field. Its value is the current time as Windows file time
            // (100-nanosecond ticks since 1601 UTC), and it is replaced again right before
            // signing.
            request_id = Convert.ToInt64(DateTime.Now.ToFileTimeUtc()).ToString();
            sttoken token = new sttoken();

            // These three strings come from one UTC instant. xsdtime goes into the header
            // timestamp, pctime (seconds precision, no separators) goes into the signature, and
            // localtimestamp is shown in monitor rows. They are recomputed before sending so that
            // the header and the signature agree.
            DateTime timeStamp = DateTime.UtcNow;
            string xsdtime = timeStamp.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'");
            string pctime = string.Format("{0:yyyyMMddHHmmss}", timeStamp);
            string localtimestamp = string.Format("{0:yyyy.MM.dd HH:mm}", timeStamp.ToLocalTime());

            request_id = Convert.ToInt64(DateTime.Now.ToFileTimeUtc()).ToString();
            XmlDocument doc = new XmlDocument();
            XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            doc.AppendChild(xmldecl);
            // The root name, and later the operations, wrapper and data element names, all switch
            // on PTipus, so one request carries either only annulments or only invoice operations.
            XmlNode NAVReq;
            if (PTipus == TSzamla.SendTipus.ANNUL)
            {
                NAVReq = doc.CreateElement("ManageAnnulmentRequest");
            }
            else
            {
                NAVReq = doc.CreateElement("ManageInvoiceRequest");
            }
            // The default namespace and the "common" prefix are declared as plain attributes on
            // the root. The header and user children are created in the common namespace, so they
            // print with that prefix.
            XmlAttribute foattr = doc.CreateAttribute("xmlns");
            foattr.Value = "http://schemas.nav.gov.hu/OSA/3.0/api";
            NAVReq.Attributes.Append(foattr);
            XmlAttribute headattr = doc.CreateAttribute("xmlns:common");
            headattr.Value = "http://schemas.nav.gov.hu/NTCA/1.0/common";
            NAVReq.Attributes.Append(headattr);

            doc.AppendChild(NAVReq);
            // header, user, software, exchangeToken and the operations element are appended to the
            // root in this order, and the document serialises them in append order.
            XmlNode header = doc.CreateElement("common", "header", "http://schemas.nav.gov.hu/NTCA/1.0/common");
            NAVReq.AppendChild(header);

            // requestId and timestamp get provisional values here. Both nodes are kept in
            // variables so their text can be overwritten just before the signature is computed.
            XmlNode headRequestId = doc.CreateElement("common", "requestId", "http://schemas.nav.gov.hu/NTCA/1.0/common");
            headRequestId.InnerText = mRIDPrefix + request_id;
            header.AppendChild(headRequestId);

            XmlNode headTimestamp = doc.CreateElement("common", "timestamp", "http://schemas.nav.gov.hu/NTCA/1.0/common");
            headTimestamp.InnerText = xsdtime;
            header.AppendChild(headTimestamp);

            XmlNode headReqVersion = doc.CreateElement("common", "requestVersion", "http://schemas.nav.gov.hu/NTCA/1.0/common");
            headReqVersion.InnerText = "3.0";
            header.AppendChild(headReqVersion);

            XmlNode headHeadVersion = doc.CreateElement("common", "headerVersion", "http://schemas.nav.gov.hu/NTCA/1.0/common");
            headHeadVersion.InnerText = "1.0";
            header.AppendChild(headHeadVersion);

            XmlNode user = doc.CreateElement("common", "user", "http://schemas.nav.gov.hu/NTCA/1.0/common");
            NAVReq.AppendChild(user);

            XmlNode login = doc.CreateElement("common", "login", "http://schemas.nav.gov.hu/NTCA/1.0/common");
            login.InnerText = myCeg.user;
            user.AppendChild(login);

            // The password is turned into UTF-8 bytes and hashed by sha512Hex. Only that hash,
            // tagged SHA-512, is placed in the request.
            byte[] pwd = Encoding.UTF8.GetBytes(myCeg.password);
            XmlNode paswd = doc.CreateElement("common", "passwordHash", "http://schemas.nav.gov.hu/NTCA/1.0/common");
            paswd.InnerText = sha512Hex(pwd);
            XmlAttribute cryptoInv = doc.CreateAttribute("cryptoType");
            cryptoInv.Value = "SHA-512";
            paswd.Attributes.Append(cryptoInv);
            user.AppendChild(paswd);

            XmlNode taxn = doc.CreateElement("common", "taxNumber", "http://schemas.nav.gov.hu/NTCA/1.0/common");
            taxn.InnerText = myCeg.adoszam;
            user.AppendChild(taxn);

            // sum_invoice counts the invoices added to Szamlak and drives the per-request limit.
            // SHA3_HashSumData is the concatenation of per-invoice hex digests, 128 characters per
            // invoice.
            int sum_invoice = 0;
            string SHA3_HashSumData = string.Empty;
            List<string> hibasXmlek = new List<string>();
            // main_softid is cleared here, before the software block is built from shared fields
            // after the loop.
            main_softid = string.Empty;
            // Progress messages go to dvnaploba2_ir only when a log2.txt file exists in
            // mszamlaxml_path, so that file acts as a switch for the extra logging.
            if (File.Exists(mszamlaxml_path + "log2.txt"))
            {
                dvnaploba2_ir("ManageInvoice számlák hash értékének kiszámítása... ", false);
            }
            // The loop can stop early on Kilep, on the size cap or on the count limit. Later
            // invoices in JSzamlak are then left out of this request.
            foreach (TSzamla JSzamla in JSzamlak)
            {
                string xmlname = JSzamla.fajlnev;
                // tk decides whether the invoice is sent. tethib marks a deferral because the
                // original is not yet accepted, which also suppresses the error report for this
                // pass.
                bool tk = true;
                bool tethib = false;

                // Kilep ends the method at once. Nothing is sent, and errors collected so far are
                // neither mailed nor moved.
                if (Kilep)
                {
                    return;
                }
                // Invoices of another type go in their own request.
                if (JSzamla.tipus != PTipus)
                {
                    continue;
                }

                // ellenőrzés
                if (JSzamla.tipus == PTipus)
                {
                    // Módosító és érvénytelenítő esetén nem mehet ha az eredeti számlaszám nem lett elfogadva!
                    if (JSzamla.tipus == TSzamla.SendTipus.NORMAL || JSzamla.tipus == TSzamla.SendTipus.GZIP)
                    {
                        // Only NORMAL or GZIP invoices with eredetisend set, operation STORNO or
                        // MODIFY and a non-empty eredetiszamla are checked. TQCheck is run for the
                        // original invoice, and its befogadva flag gates sending.
                        if (JSzamla.eredetisend)
                        {
                            if (JSzamla.operation == "STORNO" || JSzamla.operation == "MODIFY")
                            {
                                if (JSzamla.eredetiszamla != string.Empty)
                                {
                                    TQCheck t = new TQCheck(myform1, mRIDPrefix, myCeg.adoszam, myCeg.user, myCeg.password, myCeg.signkey,
                                                            JSzamla.eredetiszamla, myform1.RFoInterfesz);
                                    t.indit();
                                    if (!t.befogadva)
                                    {
                                        tk = false;
                                        tethib = true;
                                        // feladasraVaroModifySzamlak outlives this call. A waiting
                                        // modification is therefore logged only the first time it
                                        // is seen, even if this method runs many times before its
                                        // original is accepted.
                                        if (!feladasraVaroModifySzamlak.Contains(JSzamla.szamlaszam))
                                        {
                                            naploba_ir("F", "KÉSŐBB", new string[] { JSzamla.szamlaszam + "/" + JSzamla.operation +
                                                    " számla eredeti számlája", "(" + JSzamla.eredetiszamla + ") még nem kapott DONE státuszt!" });
                                            feladasraVaroModifySzamlak.Add(JSzamla.szamlaszam);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // An annulment is held back the same way while its original is not accepted.
                    // It is logged on every pass, because no list is kept for it.
                    if (JSzamla.tipus == TSzamla.SendTipus.ANNUL && JSzamla.eredetiszamla != string.Empty)
                    {
                        TQCheck t = new TQCheck(myform1, mRIDPrefix, myCeg.adoszam, myCeg.user, myCeg.password, myCeg.signkey,
                                                JSzamla.eredetiszamla, myform1.RFoInterfesz);
                        t.indit();
                        if (!t.befogadva)
                        {
                            tethib = true;
                            tk = false;
                            string eee = string.Empty;
                            eee = ("A NAV még nem fogadta be az eredetit!");
                            naploba_ir("F", "KÉSŐBB", new string[] { JSzamla.szamlaszam + " érvénytelenítése elhalasztva.", eee });
                        }
                    }
                    try
                    {
                        // An invoice whose Szamlazo is set but not found in EngedelyezettAdoszamok
                        // gets an error in its hibalista and still goes out when RHibasJelent is
                        // set. Any exception in this check is ignored, and the invoice continues
                        // unchanged.
                        if (JSzamla.Szamlazo != string.Empty && !myform1.EngedelyezettAdoszamok.Contains(JSzamla.Szamlazo))
                        {
                            JSzamla.hibalista.Add(xmlname + "/" + JSzamla.szamlaszam + " - A szállító adószáma nincs regisztrálva a GALRAREL-ban (" + JSzamla.Szamlazo + ") - " + myform1.EngedelyezettAdoszamok.Count.ToString() + " engedélyezett van.");
                            if (!RHibasJelent) tk = false;
                        }
                    }
                    catch
                    {
                    }
                }

                // Invoices with errors are reported unless they were deferred above. With
                // RHibasJelent true they are reported and still sent; otherwise they are reported,
                // kept out and listed for moving to hibas.
                if (!tethib && JSzamla.hibalista.Count > 0)
                {
                    // The heading depends on RHibasJelent and is added once, followed by a blank
                    // line, before the first report.
                    if (hiba_table.Count == 0)
                    {
                        if (RHibasJelent)
                        {
                            hiba_table.Add("A következő hibás számlák kerültek feladásra:");
                        }
                        else
                        {
                            hiba_table.Add("A következő számlák nem kerültek feladásra:");
                        }
                        hiba_table.Add("");
                    }
                    List<string> hibalist = new List<string>();
                    hibalist.Add("Számla beküldési hiba");
                    hibalist.Add("Dátum:" + DateTime.Now.ToString());
                    hibalist.Add("Adószám:" + mtax);
                    hibalist.Add("XML file:" + xmlname);
                    hibalist.Add("Számlaszám: " + JSzamla.szamlaszam);
                    hibalist.Add("HIBALISTA: ");
                    foreach (string hiba in JSzamla.hibalista)
                    {
                        hibalist.Add(hiba);
                    }
                    foreach (string hiba in hibalist)
                    {
                        hiba_table.Add(hiba);
                    }

                    Directory.CreateDirectory(mrootpath + "hiba");
                    // The report name is "hx_", then the XML file name without its directory, then
                    // the first eight characters of idobelyeg for now, then ".txt". For a.xml it
                    // begins "hx_a.xml". The file is written in code page 852.
                    string hiba_file = "hx_" + xmlname.Substring(xmlname.LastIndexOf(Path.DirectorySeparatorChar) + 1) + myform1.idobelyeg(DateTime.Now).Substring(0, 8) + ".txt";
                    File.WriteAllLines(mrootpath + "/hiba/" + hiba_file, hibalist.ToArray(), Encoding.GetEncoding(852));

                    // monitor adatfeltöltés
                    DataRow monitorrow = myform1.dsNaplo1.dtMonitor.NewRow();
                    // Error rows always use mtax rather than mCsopTax and leave operation and
                    // tetel empty. Missing fulfilment or issue dates fall back to today's date.
                    monitorrow["adoszam"] = mtax;
                    monitorrow["datum"] = DateTime.Now.ToString("yyyy.MM.dd HH:mm");
                    monitorrow["softname"] = JSzamla.softName;
                    monitorrow["softid"] = JSzamla.softId;
                    monitorrow["cegkod"] = JSzamla.cegkod;
                    monitorrow["kuldes"] = "HIBA";
                    monitorrow["szamla"] = JSzamla.szamlaszam;
                    monitorrow["operation"] = "";
                    if (JSzamla.telj == string.Empty)
                    {
                        monitorrow["teljesites"] = DateTime.Now.ToString("yyyy.MM.dd");
                    }
                    else
                    {
                        monitorrow["teljesites"] = JSzamla.telj;
                    }

                    if (JSzamla.kelte == string.Empty)
                    {
                        monitorrow["keltezes"] = DateTime.Now.ToString("yyyy.MM.dd");
                    }
                    else
                    {
                        monitorrow["keltezes"] = JSzamla.kelte;
                    }
                    monitorrow["tetel"] = "";
                    monitorrow["xmlfile"] = xmlname.Substring(xmlname.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                    monitorrow["hfile"] = hiba_file;
                    myform1.dsNaplo1.dtMonitor.Rows.Add(monitorrow);

                    // The second log line is replaced when RHibasJelent is set, so the log shows
                    // whether the invoice still goes out.
                    string[] naplofos = { xmlname.Substring(xmlname.LastIndexOf(Path.DirectorySeparatorChar) + 1) + " hibás!", "A számla nem kerül feladásra!" };
                    if (!RHibasJelent)
                    {
                        hibasXmlek.Add(xmlname);
                    }
                    else
                    {
                        naplofos[1] = "A számla ennek ellenére feladásra kerül!";
                    }
                    naploba_ir("F", "HIBA", naplofos);
                    if (!RHibasJelent) tk = false;
                    // The monitor is saved and archived right after each error row, separately
                    // from the save after sending.
                    monitor_mentese(false);
                    monitor_archivalas();
                }

                // The size is added before the cap is tested. The invoice that pushes the total
                // over the cap is therefore left out itself, and the loop then stops.
                if (tk)
                {
                    mszsum = mszsum + JSzamla.meret;
                    // The cap is 10485760 bytes (10 MiB) and applies only to non-GZIP requests;
                    // for GZIP only the count limit stops the loop. Example: sizes of 6 MiB and
                    // then 5 MiB give 11 MiB on the second invoice, so only the first is sent.
                    if (PTipus != TSzamla.SendTipus.GZIP && mszsum > 10485760)
                    {
                        error_send = true;
                    }
                    if (!error_send)
                    {
                        Szamlak.Add(JSzamla);
                        SLista.Add(JSzamla.szamlaszam);
                        sum_invoice = sum_invoice + 1;
                        // Each invoice contributes SHA3-512 of its operation text followed by its
                        // base64 data, as 128 uppercase hex characters, in Szamlak order. That
                        // order matches the index values written into the body later.
                        string iy = JSzamla.operation + JSzamla.base64;
                        byte[] input1 = SHA3.Net.Sha3.Sha3512().ComputeHash(Encoding.UTF8.GetBytes(iy));
                        StringBuilder sbu = new StringBuilder();
                        foreach (byte b in input1)
                        {
                            sbu.AppendFormat("{0:X2}", b);
                        }
                        string ja = sbu.ToString();
                        SHA3_HashSumData = SHA3_HashSumData + ja;
                    }
                }

                // The loop stops once sum_invoice + 2 exceeds mTranzakcioMaxInvoice, so a request
                // carries at most mTranzakcioMaxInvoice - 1 invoices. With a limit of 100 it stops
                // after the 99th. Invoices skipped for their type never reach this test.
                if (sum_invoice + 2 > mTranzakcioMaxInvoice || error_send)
                {
                    break;
                }
            }

            // The first element of JSzamlak is passed whatever its type. The software fields read
            // next (main_softid, softname, softop and the rest) are shared fields.
            szoftver_beazonositasa(JSzamlak[0]);

            // requestSignature starts empty. It is filled in only after the body is complete and
            // the request id and timestamp have been refreshed.
            XmlNode reqSig = doc.CreateElement("common", "requestSignature", "http://schemas.nav.gov.hu/NTCA/1.0/common");
            reqSig.InnerText = "";
            XmlAttribute sha3512 = doc.CreateAttribute("cryptoType");
            sha3512.Value = "SHA3-512";
            reqSig.Attributes.Append(sha3512);
            user.AppendChild(reqSig);

            // software
            XmlNode software = doc.CreateElement("software");
            NAVReq.AppendChild(software);

            XmlNode softwareId = doc.CreateElement("softwareId");
            softwareId.InnerText = main_softid;
            software.AppendChild(softwareId);

            XmlNode softwareName = doc.CreateElement("softwareName");
            softwareName.InnerText = softname;
            software.AppendChild(softwareName);

            XmlNode softwareOperation = doc.CreateElement("softwareOperation");
            softwareOperation.InnerText = softop;
            software.AppendChild(softwareOperation);

            XmlNode softwareMainVersion = doc.CreateElement("softwareMainVersion");
            softwareMainVersion.InnerText = softmver;
            software.AppendChild(softwareMainVersion);

            XmlNode softwareDevName = doc.CreateElement("softwareDevName");
            softwareDevName.InnerText = softdname;
            software.AppendChild(softwareDevName);

            XmlNode softwareDevContact = doc.CreateElement("softwareDevContact");
            softwareDevContact.InnerText = softdcont;
            software.AppendChild(softwareDevContact);
            // The country code and developer tax number elements are written only when their field
            // is not empty.
            if (softdcc != "")
            {
                XmlNode softwareDevCountryCode = doc.CreateElement("softwareDevCountryCode");
                softwareDevCountryCode.InnerText = softdcc;
                software.AppendChild(softwareDevCountryCode);
            }

            if (softdtax != "")
            {
                XmlNode softwareDevTaxNumber = doc.CreateElement("softwareDevTaxNumber");
                softwareDevTaxNumber.InnerText = softdtax;
                software.AppendChild(softwareDevTaxNumber);
            }
            string exchangeKey = myCeg.exchangekey;
            string InTokenEx = "";
            // exchangeToken is appended empty at its place in the element order and filled in
            // after the token call.
            XmlNode exchToken = doc.CreateElement("exchangeToken");
            exchToken.InnerText = InTokenEx;
            NAVReq.AppendChild(exchToken);

            XmlNode navops;
            if (PTipus == TSzamla.SendTipus.ANNUL)
            {
                navops = doc.CreateElement("annulmentOperations");
            }
            else
            {
                navops = doc.CreateElement("invoiceOperations");
            }
            NAVReq.AppendChild(navops);

            // Annulment requests have no compressedContent element. For the other types it states
            // "true" only for GZIP.
            if (PTipus != TSzamla.SendTipus.ANNUL)
            {
                XmlNode invcompressed = doc.CreateElement("compressedContent");
                if (PTipus == TSzamla.SendTipus.GZIP)
                {
                    invcompressed.InnerText = ("true");
                }
                else
                {
                    invcompressed.InnerText = ("false");
                }
                navops.AppendChild(invcompressed);
            }
            if (File.Exists(mszamlaxml_path + "log2.txt"))
            {
                dvnaploba2_ir("ManageInvoice számla data rögzítése előtt ", false);
            }
            // index starts at 1 and follows Szamlak order. The same numbering is later written
            // into the monitor tetel column when a response is processed.
            int index = 1;
            foreach (TSzamla JSzamla in Szamlak)
            {
                // The wrapper element and the operation-name element inside it share the same tag
                // name.
                XmlNode @base;
                if (PTipus == TSzamla.SendTipus.ANNUL)
                {
                    @base = doc.CreateElement("annulmentOperation");
                }
                else
                {
                    @base = doc.CreateElement("invoiceOperation");
                }
                navops.AppendChild(@base);

                XmlNode indx = doc.CreateElement("index");
                indx.InnerText = index.ToString();
                @base.AppendChild(indx);

                XmlNode opp;
                if (PTipus == TSzamla.SendTipus.ANNUL)
                {
                    opp = doc.CreateElement("annulmentOperation");
                }
                else
                {
                    opp = doc.CreateElement("invoiceOperation");
                }
                opp.InnerText = JSzamla.operation;
                @base.AppendChild(opp);

                XmlNode data;
                if (PTipus == TSzamla.SendTipus.ANNUL)
                {
                    data = doc.CreateElement("invoiceAnnulment");
                }
                else
                {
                    data = doc.CreateElement("invoiceData");
                }
                // The base64 text is inserted unchanged. It is the same string that was hashed
                // into SHA3_HashSumData, so altering it here would make the signature no longer
                // match.
                data.InnerText = JSzamla.base64;
                @base.AppendChild(data);
                index = index + 1;
            }
            if (File.Exists(mszamlaxml_path + "log2.txt"))
            {
                dvnaploba2_ir("ManageInvoice számla data rögzítése után ", false);
            }

            bool t2 = false;
            // When no invoice was selected, no request is sent and no monitor row is written. Only
            // the error email and the file moves below still run.
            if (Szamlak.Count > 0)
            {
                bool upload = false;

                // Time and id are taken afresh just before signing, so the header timestamp, the
                // requestId and the signed pctime all come from the same moment.
                timeStamp = DateTime.UtcNow;
                xsdtime = timeStamp.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'");
                pctime = string.Format("{0:yyyyMMddHHmmss}", timeStamp);
                localtimestamp = string.Format("{0:yyyy.MM.dd HH:mm}", timeStamp.ToLocalTime());
                request_id = Convert.ToInt64(DateTime.Now.ToFileTimeUtc()).ToString();
                headRequestId.InnerText = mRIDPrefix + request_id;
                headTimestamp.InnerText = xsdtime;

                byte[] s;
                // The signed text is requestId, pctime, the company's sign key and the
                // concatenated invoice digests, joined without separators. It is hashed with
                // SHA3-512 and written as uppercase hex.
                s = Encoding.UTF8.GetBytes(mRIDPrefix + request_id + pctime + myCeg.signkey + SHA3_HashSumData);

                byte[] input = SHA3.Net.Sha3.Sha3512().ComputeHash(s);
                StringBuilder sb = new StringBuilder();
                foreach (byte b in input)
                {
                    sb.AppendFormat("{0:X2}", b);
                }
                string res = sb.ToString();
                reqSig.InnerText = res;

                if (File.Exists(mszamlaxml_path + "log2.txt"))
                {
                    dvnaploba2_ir("TOKEN kérés előtt ... ", false);
                }

                // The token is fetched after signing. When tokenexch comes back null or empty,
                // nothing is sent and the selected files stay in jtendo.
                token = GetToken(myCeg, false);

                if (token.tokenexch != null && token.tokenexch != string.Empty)
                {
                    exchangeKey = myCeg.exchangekey;
                    InTokenEx = "";
                    try
                    {
                        // tokenexch is base64-decoded and passed through EncryptAES with the
                        // exchange key's UTF-8 bytes, and the result is read as UTF-8 text. A
                        // failure is logged, and the request then goes out with an empty
                        // exchangeToken.
                        byte[] indata = Convert.FromBase64String(token.tokenexch);
                        byte[] keydata = Encoding.UTF8.GetBytes(exchangeKey);
                        byte[] outdata = EncryptAES(indata, keydata, false);
                        InTokenEx = Encoding.UTF8.GetString(outdata);
                    }
                    catch (Exception ex)
                    {
                        dvnaploba_ir("ExchangeToken kiszámítási hiba:" + ex.Message, false);
                    }

                    exchToken.InnerText = InTokenEx;

                    try
                    {
                        // A copy of the request is written to xml/ManageINvoice.xml under mpath,
                        // replacing the previous copy. A failed save is ignored.
                        doc.Save(myform1.mpath + "/xml/ManageINvoice.xml");
                    }
                    catch
                    {
                    }
                    string xmlResp = string.Empty;

                    try
                    {
                        // The handler is added to a process-wide callback on every call, so it
                        // takes part in validation for every later HTTPS request of the process.
                        ServicePointManager.ServerCertificateValidationCallback += ValidateServerCertificate;
                        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(URL));
                        // A proxy is set only when RProxy is not empty; otherwise the default
                        // proxy stays. The next line gives whichever proxy is active the default
                        // network credentials.
                        if (myform1.RProxy != "")
                        {
                            WebProxy myProxy = new WebProxy(myform1.RProxy, myform1.RProxyPort);
                            myProxy.BypassProxyOnLocal = false;
                            request.Proxy = myProxy;
                        }
                        request.Proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
                        request.Method = "POST";
                        request.Accept = "application/xml";
                        request.ContentType = "application/xml";
                        // The timeout is 300000 ms, which is five minutes.
                        request.Timeout = 300000;
                        request.ProtocolVersion = HttpVersion.Version11;
                        if (File.Exists(mszamlaxml_path + "log2.txt"))
                        {
                            dvnaploba2_ir("Internet kapcsolódás ...", false);
                        }
                        // The body is serialised once, and its byte count is set as ContentLength
                        // before the request stream is opened.
                        byte[] byteData = Encoding.UTF8.GetBytes(AsString(doc));
                        request.ContentLength = byteData.Length;
                        using (Stream requestStream = request.GetRequestStream())
                        {
                            requestStream.Write(byteData, 0, byteData.Length);
                            requestStream.Close();
                        }
                        // t2 becomes true once the body has been written, before the response is
                        // read. The catch blocks use it to tell a failure after upload, where the
                        // service may already hold the invoices, from a failure before upload.
                        sum_invoice = Szamlak.Count;
                        dvnaploba_ir(sum_invoice.ToString() + " számla sikeresen elküldve ...", false);
                        t2 = true;
                        using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
                        {
                            StreamReader sr = new StreamReader(response.GetResponseStream());
                            xmlResp = sr.ReadToEnd();
                            // HttpWebRequest throws WebException for error status codes, so a
                            // response read here is normally a success or redirect status. Only
                            // status 200 sets upload.
                            if (response.StatusCode == HttpStatusCode.OK)
                            {
                                upload = true;
                            }
                            response.Close();
                            sr.Close();
                        }
                    }
                    catch (WebException exw)
                    {
                        // The error body is parsed for message and validationErrorCode. If there
                        // is no response, the body is not XML, or either node is missing, the
                        // exception's own message is used instead.
                        string exmsg = "";
                        try
                        {
                            string exresp = new StreamReader(exw.Response.GetResponseStream()).ReadToEnd();
                            XmlDocument ir = new XmlDocument();
                            ir.LoadXml(exresp);
                            exmsg = ir.SelectSingleNode("//*[local-name()='message']").InnerText + "(" + ir.SelectSingleNode("//*[local-name()='validationErrorCode']").InnerText + ")";
                        }
                        catch
                        {
                            exmsg = exw.Message;
                        }
                        dvnaploba_ir("HIBA:" + exmsg, false);
                        string[] naplofos = { exmsg };
                        naploba_ir("F", "HIBA", naplofos);
                        // Each invoice is looked up by number with CQInvoiceData in the OUTBOUND
                        // direction, using the shared mtax, muser, mpassword and msignkey rather
                        // than myCeg. Accepted invoices with a transaction id and index get an OK
                        // row and have their file moved. The others get a row only when hibaUzenet
                        // is set.
                        if (t2)
                        {
                            foreach (TSzamla JSzamla in Szamlak)
                            {
                                CQInvoiceData Q = new CQInvoiceData(myform1, mRIDPrefix, mtax, muser, mpassword, msignkey, JSzamla.szamlaszam, myform1.RFoInterfesz)
                                {
                                    Direction = "OUTBOUND"
                                };
                                Q.indit(false);
                                // tranzakcioSzam and tranzakcioIndex are written back onto the
                                // invoice object, which is also referenced from JSzamlak.
                                if (Q.befogadva && Q.trid != "" && Q.index != "")
                                {
                                    JSzamla.tranzakcioSzam = Q.trid;
                                    JSzamla.tranzakcioIndex = Q.index;

                                    DataRow monitorrow = myform1.dsNaplo1.dtMonitor.NewRow();

                                    // The adoszam column uses mCsopTax when it is set and mtax
                                    // otherwise, the same rule as in every row written after
                                    // sending.
                                    if (mCsopTax == "")
                                    {
                                        monitorrow["adoszam"] = mtax;
                                    }
                                    else
                                    {
                                        monitorrow["adoszam"] = mCsopTax;
                                    }
                                    monitorrow["datum"] = localtimestamp;
                                    monitorrow["softname"] = JSzamla.softName;
                                    monitorrow["softid"] = JSzamla.softId;
                                    monitorrow["cegkod"] = JSzamla.cegkod;
                                    // No response was read on this path, so rid is the request id
                                    // generated in this call. The processed-response branch
                                    // instead uses the requestId returned by the service.
                                    monitorrow["rid"] = (mRIDPrefix + request_id.ToString());
                                    monitorrow["kuldes"] = "OK";
                                    monitorrow["trszam"] = Q.trid;
                                    monitorrow["szamla"] = JSzamla.szamlaszam;
                                    monitorrow["operation"] = JSzamla.operation;
                                    monitorrow["teljesites"] = JSzamla.telj;
                                    monitorrow["keltezes"] = JSzamla.kelte;
                                    monitorrow["tetel"] = Q.index;
                                    monitorrow["xmlfile"] = JSzamla.fajlnev.Substring(JSzamla.fajlnev.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                                    myform1.dsNaplo1.dtMonitor.Rows.Add(monitorrow);
                                    string xmlname = JSzamla.fajlnev.Substring(JSzamla.fajlnev.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                                    DateTime datum = DateTime.Now;
                                    string datumev = datum.ToString("yyyy.MM.dd");
                                    string ev = datumev.Substring(0, 4);
                                    string honap = datumev.Substring(5, 2);
                                    string nap = datumev.Substring(8, 2);
                                    // Archive path is jtett/yyyy/MM/dd. An existing file of the
                                    // same name is first renamed with a timestamp suffix so that
                                    // it is not overwritten.
                                    string oldxml = mrootpath + "jtett/" + ev + "/" + honap + "/" + nap + "/";
                                    // Any failure in creating the folder or moving the file is
                                    // ignored, so the file then stays in jtendo.
                                    try
                                    {
                                        Directory.CreateDirectory(oldxml);
                                        if (File.Exists(oldxml + xmlname))
                                        {
                                            // The existing file keeps its name minus the last four
                                            // characters, then "_" and idobelyeg for now, then
                                            // ".xml". For example, a.xml becomes a_ followed by
                                            // that timestamp and .xml.
                                            File.Move(oldxml + xmlname, oldxml + xmlname.Substring(0, xmlname.Length - 4) + "_" + myform1.idobelyeg(DateTime.Now) + ".xml");
                                        }
                                        File.Move(mrootpath + "jtendo/" + xmlname, oldxml + xmlname);
                                    }
                                    catch
                                    {
                                    }
                                }
                                else
                                {
                                    // Rows written here have kuldes OK but leave trszam and tetel
                                    // empty.
                                    if (Q.hibaUzenet != "")
                                    {
                                        DataRow monitorrow = myform1.dsNaplo1.dtMonitor.NewRow();
                                        if (mCsopTax == "")
                                        {
                                            monitorrow["adoszam"] = mtax;
                                        }
                                        else
                                        {
                                            monitorrow["adoszam"] = mCsopTax;
                                        }
                                        monitorrow["datum"] = localtimestamp;
                                        monitorrow["softname"] = JSzamla.softName;
                                        monitorrow["softid"] = JSzamla.softId;
                                        monitorrow["cegkod"] = JSzamla.cegkod;
                                        monitorrow["rid"] = mRIDPrefix + request_id.ToString();
                                        monitorrow["kuldes"] = "OK";
                                        monitorrow["trszam"] = "";
                                        monitorrow["szamla"] = JSzamla.szamlaszam;
                                        monitorrow["operation"] = JSzamla.operation;
                                        monitorrow["teljesites"] = JSzamla.telj;
                                        monitorrow["keltezes"] = JSzamla.kelte;
                                        monitorrow["tetel"] = "";
                                        monitorrow["xmlfile"] = JSzamla.fajlnev.Substring(JSzamla.fajlnev.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                                        myform1.dsNaplo1.dtMonitor.Rows.Add(monitorrow);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        dvnaploba_ir("HIBA:" + ex.Message, false);
                        string[] naplofos = { ex.Message };
                        naploba_ir("F", "HIBA", naplofos);
                        // This is the same recovery as for WebException. Because the body had
                        // already gone out, each invoice is looked up and recorded in the same
                        // way.
                        if (t2)
                        {
                            foreach (TSzamla JSzamla in Szamlak)
                            {
                                CQInvoiceData Q = new CQInvoiceData(myform1, mRIDPrefix, mtax, muser, mpassword, msignkey, JSzamla.szamlaszam, myform1.RFoInterfesz)
                                {
                                    Direction = ("OUTBOUND")
                                };
                                Q.indit(false);
                                if (Q.befogadva && Q.trid != "" && Q.index != "")
                                {
                                    JSzamla.tranzakcioSzam = Q.trid;
                                    JSzamla.tranzakcioIndex = Q.index;

                                    DataRow monitorrow = myform1.dsNaplo1.dtMonitor.NewRow();
                                    if (mCsopTax == "")
                                    {
                                        monitorrow["adoszam"] = mtax;
                                    }
                                    else
                                    {
                                        monitorrow["adoszam"] = mCsopTax;
                                    }
                                    monitorrow["datum"] = localtimestamp;
                                    monitorrow["softname"] = JSzamla.softName;
                                    monitorrow["softid"] = JSzamla.softId;
                                    monitorrow["cegkod"] = JSzamla.cegkod;
                                    monitorrow["rid"] = mRIDPrefix + request_id.ToString();
                                    monitorrow["kuldes"] = "OK";
                                    monitorrow["trszam"] = Q.trid;
                                    monitorrow["szamla"] = JSzamla.szamlaszam;
                                    monitorrow["operation"] = JSzamla.operation;
                                    monitorrow["teljesites"] = JSzamla.telj;
                                    monitorrow["keltezes"] = JSzamla.kelte;
                                    monitorrow["tetel"] = Q.index;
                                    monitorrow["xmlfile"] = JSzamla.fajlnev.Substring(JSzamla.fajlnev.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                                    myform1.dsNaplo1.dtMonitor.Rows.Add(monitorrow);
                                    string xmlname = JSzamla.fajlnev.Substring(JSzamla.fajlnev.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                                    DateTime datum = DateTime.Now;
                                    string datumev = datum.ToString("yyyy.MM.dd");
                                    string ev = datumev.Substring(0, 4);
                                    string honap = datumev.Substring(5, 2);
                                    string nap = datumev.Substring(8, 2);
                                    string oldxml = mrootpath + "jtett/" + ev + "/" + honap + "/" + nap + "/";
                                    try
                                    {
                                        Directory.CreateDirectory(oldxml);
                                        if (File.Exists(oldxml + xmlname))
                                        {
                                            File.Move(oldxml + xmlname, oldxml + xmlname.Substring(0, xmlname.Length - 4) + "_" + myform1.idobelyeg(DateTime.Now) + ".xml");
                                        }
                                        File.Move(mrootpath + "jtendo/" + xmlname, oldxml + xmlname);
                                    }
                                    catch
                                    {
                                    }
                                }
                                else
                                {
                                    if (Q.hibaUzenet != "")
                                    {
                                        DataRow monitorrow = myform1.dsNaplo1.dtMonitor.NewRow();
                                        if (mCsopTax == "")
                                        {
                                            monitorrow["adoszam"] = mtax;
                                        }
                                        else
                                        {
                                            monitorrow["adoszam"] = mCsopTax;
                                        }
                                        monitorrow["datum"] = localtimestamp;
                                        monitorrow["softname"] = JSzamla.softName;
                                        monitorrow["softid"] = JSzamla.softId;
                                        monitorrow["cegkod"] = JSzamla.cegkod;
                                        monitorrow["rid"] = mRIDPrefix + request_id.ToString();
                                        monitorrow["kuldes"] = "OK";
                                        monitorrow["trszam"] = "";
                                        monitorrow["szamla"] = JSzamla.szamlaszam;
                                        monitorrow["operation"] = JSzamla.operation;
                                        monitorrow["teljesites"] = JSzamla.telj;
                                        monitorrow["keltezes"] = JSzamla.kelte;
                                        monitorrow["tetel"] = "";
                                        monitorrow["xmlfile"] = JSzamla.fajlnev.Substring(JSzamla.fajlnev.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                                        myform1.dsNaplo1.dtMonitor.Rows.Add(monitorrow);
                                    }
                                }
                            }
                        }
                    }

                    // xmlResp is set only when GetResponse returned normally. After any caught
                    // exception it stays empty, and this whole block, including its monitor save
                    // and file moves, is skipped.
                    if (xmlResp != string.Empty)
                    {
                        XmlDocument doc2 = new XmlDocument();
                        doc2.LoadXml(xmlResp);
                        if (upload)
                        {
                            dvnaploba_ir("A NAV befogadta a számla feladásokat.", false);
                            // transactionId and requestId are found by local name, ignoring
                            // namespaces. A missing node here is not caught inside this method.
                            string trans = doc2.SelectSingleNode("//*[local-name()='transactionId']").InnerText;
                            string rid = doc2.SelectSingleNode("//*[local-name()='requestId']").InnerText;
                            naploba_ir("F", trans, SLista.ToArray());
                            // The list boxes are scrolled on the UI thread through Invoke.
                            // TopIndex is the item count minus the visible rows plus one, and at
                            // least 0: 50 items with 20 visible gives 31. lbFeladasok is scrolled
                            // only when SliderDate is in the past.
                            MethodInvoker mis = () =>
                            {
                                if (myform1.SliderDate < DateTime.Now)
                                {
                                    int visibleItems1 = myform1.lbFeladasok.ClientSize.Height / myform1.lbFeladasok.ItemHeight;
                                    myform1.lbFeladasok.TopIndex = Math.Max(myform1.lbFeladasok.Items.Count - visibleItems1 + 1, 0);
                                }
                                int visibleItems = myform1.lbStatusok.ClientSize.Height / myform1.lbStatusok.ItemHeight;
                                myform1.lbStatusok.TopIndex = Math.Max(myform1.lbStatusok.Items.Count - visibleItems + 1, 0);
                            };
                            myform1.Invoke(mis);
                            // tetel restarts at 1 and follows Szamlak order, so each row's number
                            // matches the index element sent for that invoice.
                            index = 1;
                            foreach (TSzamla JSzamla in Szamlak)
                            {
                                DataRow monitorrow = myform1.dsNaplo1.dtMonitor.NewRow();
                                if (mCsopTax == "")
                                {
                                    monitorrow["adoszam"] = mtax;
                                }
                                else
                                {
                                    monitorrow["adoszam"] = mCsopTax;
                                }
                                monitorrow["datum"] = localtimestamp;
                                monitorrow["softname"] = JSzamla.softName;
                                monitorrow["softid"] = JSzamla.softId;
                                monitorrow["cegkod"] = JSzamla.cegkod;
                                monitorrow["rid"] = rid;
                                monitorrow["kuldes"] = "OK";
                                monitorrow["trszam"] = trans;
                                monitorrow["szamla"] = JSzamla.szamlaszam;
                                monitorrow["operation"] = JSzamla.operation;
                                monitorrow["teljesites"] = JSzamla.telj;
                                monitorrow["keltezes"] = JSzamla.kelte;
                                monitorrow["tetel"] = index.ToString().Trim();
                                monitorrow["xmlfile"] = JSzamla.fajlnev.Substring(JSzamla.fajlnev.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                                myform1.dsNaplo1.dtMonitor.Rows.Add(monitorrow);
                                index = index + 1;
                            }
                        }
                        else
                        {
                            // A response that was read but is not 200 is logged, adds a line to
                            // lbFeladasok and produces a report named "mi", then the requestId,
                            // "_", the first eight characters of idobelyeg, and ".txt".
                            dvnaploba_ir("A NAV nem fogadta be a számla feladásokat.", false);
                            Directory.CreateDirectory(mrootpath + "hiba");
                            MethodInvoker mis = () =>
                            {
                                myform1.lbFeladasok.Items.Add("A számla beküldése sikertelen!\n");
                            };
                            myform1.Invoke(mis);
                            string listasum = string.Join(",", SLista.ToArray());
                            string rid = doc2.SelectSingleNode("//*[local-name()='requestId']").InnerText;
                            string hibafn = "mi" + rid + "_" + myform1.idobelyeg(DateTime.Now).Substring(0, 8) + ".txt";
                            // fp_mihiba is a shared writer opened in append mode, so failures that
                            // get the same file name add to one file. Each child of every result
                            // element is written as name=text.
                            fp_mihiba = new StreamWriter(mrootpath + "/hiba/" + hibafn, true);
                            fp_mihiba.WriteLine("Számla beküldési hiba (ManageInvoice)");
                            fp_mihiba.WriteLine("Dátum:" + DateTime.Now.ToString());
                            fp_mihiba.WriteLine("Adószám:" + mtax);
                            fp_mihiba.WriteLine("Request ID:" + rid);
                            fp_mihiba.WriteLine("Érintett számlák:" + listasum);
                            fp_mihiba.WriteLine("HIBA:");
                            foreach (XmlNode node in doc2.GetElementsByTagName("result"))
                            {
                                foreach (XmlNode hibaChild in node.ChildNodes)
                                {
                                    fp_mihiba.WriteLine(hibaChild.Name + "=" + hibaChild.InnerText);
                                }
                            }
                            fp_mihiba.Close();
                            index = 1;
                            // Every sent invoice gets a HIBA row whose hfile points at that
                            // report.
                            foreach (TSzamla JSzamla in Szamlak)
                            {
                                DataRow monitorrow = myform1.dsNaplo1.dtMonitor.NewRow();
                                if (mCsopTax == "")
                                {
                                    monitorrow["adoszam"] = mtax;
                                }
                                else
                                {
                                    monitorrow["adoszam"] = mCsopTax;
                                }
                                monitorrow["datum"] = localtimestamp;
                                monitorrow["softname"] = JSzamla.softName;
                                monitorrow["softid"] = JSzamla.softId;
                                monitorrow["cegkod"] = JSzamla.cegkod;
                                monitorrow["rid"] = rid;
                                monitorrow["kuldes"] = "HIBA";
                                monitorrow["hfile"] = hibafn;
                                monitorrow["szamla"] = JSzamla.szamlaszam;
                                monitorrow["operation"] = JSzamla.operation;
                                monitorrow["teljesites"] = JSzamla.telj;
                                monitorrow["keltezes"] = JSzamla.kelte;
                                monitorrow["tetel"] = index.ToString().Trim();
                                monitorrow["xmlfile"] = JSzamla.fajlnev.Substring(JSzamla.fajlnev.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                                myform1.dsNaplo1.dtMonitor.Rows.Add(monitorrow);
                                index = index + 1;
                            }
                        }
                        // AcceptChanges commits all pending rows of dsNaplo1 before the monitor is
                        // saved and archived.
                        myform1.dsNaplo1.AcceptChanges();
                        monitor_mentese(false);
                        monitor_archivalas();
                        // Files move from jtendo to jtett/yyyy/MM/dd, using the local date,
                        // whether upload was true or not. An existing file of the same name is
                        // renamed first.
                        foreach (TSzamla JSzamla in Szamlak)
                        {
                            string xmlname = JSzamla.fajlnev.Substring(JSzamla.fajlnev.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                            DateTime datum = DateTime.Now;
                            string datumev = datum.ToString("yyyy.MM.dd");
                            string ev = datumev.Substring(0, 4);
                            string honap = datumev.Substring(5, 2);
                            string nap = datumev.Substring(8, 2);
                            string oldxml = mrootpath + "jtett/" + ev + "/" + honap + "/" + nap + "/";
                            try
                            {
                                Directory.CreateDirectory(oldxml);
                                if (File.Exists(oldxml + xmlname))
                                {
                                    File.Move(oldxml + xmlname, oldxml + xmlname.Substring(0, xmlname.Length - 4) + "_" + myform1.idobelyeg(DateTime.Now) + ".xml");
                                }
                                File.Move(mrootpath + "jtendo/" + xmlname, oldxml + xmlname);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            // One email goes out if any error report was added, with the subject chosen by
            // RHibasJelent. hibasXmlek is passed with its original paths, before those files are
            // moved below.
            if (hiba_table.Count > 0)
            {
                if (RHibasJelent)
                {
                    myform1.dvemailkuld(mEmail, mSupportEmail, "JTENDOH", "Elküldött hibás NAV 2018 XML fájl a " + mTaxName + " cégnél", hiba_table, hibasXmlek.ToArray(), 0, mTaxName, mtax, mEmail, (softname + " - " + softid), cegkod, mCsopTax);
                }
                else
                {
                    myform1.dvemailkuld(mEmail, mSupportEmail, "JTENDOH", "El nem küldött NAV 2018 XML fájl a " + mTaxName + " cégnél", hiba_table, hibasXmlek.ToArray(), 0, mTaxName, mtax, mEmail, (softname + " - " + softid), cegkod, mCsopTax);
                }
            }
            // Held-back files go to hibas under mrootpath, and an existing file of the same name
            // is renamed with a timestamp first. The move is skipped when the source file no
            // longer exists, and other failures are ignored.
            if (hibasXmlek.Count > 0)
            {
                foreach (string hibaxml in hibasXmlek)
                {
                    string hname = hibaxml.Substring(hibaxml.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                    string oldxml = mrootpath + "hibas/";
                    try
                    {
                        Directory.CreateDirectory(oldxml);
                        if (File.Exists(oldxml + hname))
                        {
                            File.Move(oldxml + hname, oldxml + hname.Substring(0, hname.Length - 4) + "_" + myform1.idobelyeg(DateTime.Now) + ".xml");
                        }
                        if (File.Exists(hibaxml)) File.Move(hibaxml, oldxml + hname);
                    }
                    catch
                    {
                    }
                }
            }
        }

        #endregion
    }
}
