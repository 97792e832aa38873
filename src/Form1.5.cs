/*
 * Polls the NAV invoice service for the processing status of transactions that the dtMonitor table
 * still shows as unfinished, and records each answer. The static GetSzamla_statuszok copies the
 * pending rows into a snapshot table, then for each new transaction id fills the shared
 * RequestDocument with a fresh request id, timestamp, credentials, signature and transaction id,
 * and POSTs it. Each processingResult in the reply is matched to a monitor row by tax number,
 * transaction id and item index; its status is stored, error text files and e-mails are produced
 * for DONE and ABORTED results, and statuses are written to the operation log per transaction.
 * Issue dates of newly completed invoices are gathered on the way and, after the loop, trigger a
 * fresh invoice-list download for each such day. Two menu handlers at the end open the tax-payer
 * and settings windows.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Net;
using SHA3.Net;
using System.Security.Cryptography;
using System.Text;
using System.Linq;
using System.Net.Security;
using System.Xml.Schema;
using System.Runtime.InteropServices;
using System.Management;
using System.Data;
using Microsoft.Win32;

namespace galrarel
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Queries the status of all pending transactions for the current company context. pCeg is
        /// only read for its e-mail switches and addresses. Static fields such as mtax, mCsopTax,
        /// mEmail, fp_mihiba, Kilep and RequestDocument, and the ProcessingNum and LastStatusz
        /// fields of myform1, are read and changed here, so their values after a call reflect the
        /// last transaction processed.
        /// </summary>
        public async static void GetSzamla_statuszok(Company pCeg)
        {
            // Endpoint is the configured interface base address plus the fixed transaction-status
            // path, so RFoInterfesz must not end with a slash.
            string mUrl = myform1.RFoInterfesz + "/invoiceService/v3/queryTransactionStatus";

            // tbl is a working copy of the pending rows, so the loop enumerates a separate table
            // while dtMonitor rows are selected and changed inside it.
            System.Data.DataTable tbl;
            // tcsv collects distinct issue-date strings (keltezes) of invoices that just reached
            // DONE; each one later triggers a re-download of that day's invoice list.
            List<string> tcsv = new List<string>();

            // Created with the dtMonitor schema so the trszam, xmlfile and datum columns exist
            // when rows are copied into it.
            tbl = new DSNaplo.dtMonitorDataTable();

            System.Windows.Forms.MethodInvoker LMeth;

            // The cutoff leaves out entries made in the last 15 seconds, giving the service time
            // to register a just-sent transaction.
            DateTime ddatum = DateTime.Now.AddSeconds(-15);
            // Seconds are dropped by the format, so the cutoff is truncated to the minute; at
            // 10:30:10 the cutoff is 10:29:55, which is written as 10:29.
            string sdatum = string.Format("{0:yyyy.MM.dd HH:mm}", ddatum);

            // Only rows with a transaction id and a non-final status (null, empty, RECEIVED,
            // PROCESSING or SAVED) are picked, so rows already marked DONE, DONE_WARN, DONE_INFO
            // or ABORTED are never queried again.
            System.Data.DataRow[] rsf = myform1.dsNaplo1.dtMonitor.Select("trszam<>'' and datum<'" + sdatum + "' and (status is null OR status='' OR status='RECEIVED' OR status='PROCESSING' OR status='SAVED')");
            // Only the transaction id, XML file name and date are copied; everything else about a
            // result is read back from dtMonitor when its reply arrives.
            foreach (System.Data.DataRow r in rsf)
            {
                DataRow nr = tbl.NewRow();
                nr["trszam"] = r["trszam"];
                nr["xmlfile"] = r["xmlfile"];
                nr["datum"] = r["datum"];
                tbl.Rows.Add(nr);
            }

            if (myform1.RUzemmod == "A")
            {
                //Automatikus üzemmódban kilépés, ha nincs lekérdezendő tranzakció, vagy 10 percnél tovább fut.
                if (tbl.Rows.Count == 0 || (DateTime.Now - myform1.InditasIdeje).TotalMinutes > 10)
                {
                    // Kilep is checked at the top of every iteration, so once it is set no
                    // transaction is queried in this call.
                    Kilep = true;
                }
            }

            // ensz is a progress marker raised from "00" through "11" at fixed points; the outer
            // catch puts it into the log text, so an error message shows which stage failed.
            string ensz = "0";
            // mTrszam holds the transaction id whose reply was last received; rows with the same
            // id right after it are skipped, so a transaction with several invoices is queried
            // once when its rows are adjacent.
            string mTrszam = string.Empty;
            // resp holds the raw reply body of the current request.
            string resp = string.Empty;
            // sFeltoltottStatuszok gathers "invoice(status);" entries for the current transaction;
            // being non-empty is the signal that fTranzakciok must be written to the log before
            // moving on.
            string sFeltoltottStatuszok = string.Empty;

            //A müveletnapló bejegyzések elkülönítése számlánként, mert ha egy NAV tranzakcióhoz több XML is tarozik, akkor
            //számlánként külön válaszol a NAV.
            List<string> fTranzakciok = new List<string>();
            // postbody is reused for every notification e-mail and is cleared before each one is
            // built.
            List<string> postbody = new List<string>();

            foreach (System.Data.DataRow row in tbl.Rows)
            {
                if (Kilep)
                {
                    break;
                }

                // Example: rows T1, T1, T2 give one query for T1 and one for T2, provided the
                // first T1 reply was non-empty and set mTrszam.
                if (row["TRSZAM"].ToString() != mTrszam)
                {
                    // Logs to the on-screen journal that this transaction's query starts; the flag
                    // passed is false, unlike the error entry in the outer catch.
                    dvnaploba_ir(row["TRSZAM"].ToString() + " tranzakció státusz lekérdezése.", false);

                    try
                    {
                        // Lets the window process pending messages between network calls, which
                        // can take up to the request timeout each.
                        System.Windows.Forms.Application.DoEvents();

                        ensz = "00";

                        // Statuses collected for the previous transaction are written to the log
                        // as one "L" entry before the lists are reset for the next; the last
                        // transaction's entry is written after the loop.
                        if (sFeltoltottStatuszok != String.Empty)
                        {
                            naploba_ir("L", mTrszam, fTranzakciok.ToArray());
                        }

                        sFeltoltottStatuszok = String.Empty;
                        fTranzakciok.Clear();

                        DateTime utcdate = DateTime.UtcNow;
                        // The request timestamp is UTC with milliseconds and a literal Z suffix.
                        string timestamp = utcdate.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'");
                        // The same UTC instant in compact yyyyMMddHHmmss form, used only inside
                        // the request signature.
                        string sdate = string.Format("{0:yyyyMMddHHmmss}", utcdate);
                        // request_id comes from the current time in file-time ticks, so two
                        // requests made within the same tick would share an id.
                        request_id = DateTime.Now.ToFileTimeUtc().ToString();

                        // The password goes out as the hex output of sha512Hex over its UTF-8
                        // bytes, never as plain text.
                        byte[] inputBytes = System.Text.Encoding.UTF8.GetBytes(mpassword);
                        // RequestDocument is one shared XML template; its nodes are overwritten in
                        // place for each request, so its content always reflects the latest
                        // request only.
                        RequestDocument.SelectSingleNode("//*[local-name()='requestId']").InnerText = mRIDPrefix + request_id;
                        RequestDocument.SelectSingleNode("//*[local-name()='timestamp']").InnerText = timestamp;
                        RequestDocument.SelectSingleNode("//*[local-name()='login']").InnerText = muser;
                        RequestDocument.SelectSingleNode("//*[local-name()='passwordHash']").InnerText = sha512Hex(inputBytes);
                        RequestDocument.SelectSingleNode("//*[local-name()='taxNumber']").InnerText = mtax;

                        // The signature input is prefix plus request id, then the compact
                        // timestamp, then the signing key, with no separators.
                        byte[] inb = System.Text.Encoding.UTF8.GetBytes(mRIDPrefix + request_id + sdate + msignkey);
                        // SHA3-512 yields 64 bytes, which the loop below turns into 128 uppercase
                        // hex characters, two per byte.
                        var hash = SHA3.Net.Sha3.Sha3512().ComputeHash(inb);
                        StringBuilder sb = new StringBuilder();
                        foreach (byte b in hash)
                            sb.AppendFormat("{0:X2}", b);
                        string fhash = sb.ToString();

                        RequestDocument.SelectSingleNode("//*[local-name()='requestSignature']").InnerText = fhash;
                        // Only the transaction id changes between requests of one call; all other
                        // fields are refreshed as well so the timestamp and signature stay
                        // current.
                        RequestDocument.SelectSingleNode("//*[local-name()='transactionId']").InnerText = row["TRSZAM"].ToString();

                        System.Net.ServicePointManager.ServerCertificateValidationCallback += new RemoteCertificateValidationCallback(ValidateServerCertificate);

                        HttpWebRequest httpWebRequest = WebRequest.Create(new Uri(mUrl)) as HttpWebRequest;

                        // A proxy is set only when a proxy host is configured; otherwise the
                        // request keeps its default proxy.
                        if (myform1.RProxy != "")
                        {
                            WebProxy myproxy = new WebProxy(myform1.RProxy, myform1.RProxyPort);
                            myproxy.BypassProxyOnLocal = false;
                            httpWebRequest.Proxy = myproxy;
                        }
                        // The logged-on user's network credentials are handed to whichever proxy
                        // the request ends up using.
                        httpWebRequest.Proxy.Credentials = System.Net.CredentialCache.DefaultNetworkCredentials;

                        httpWebRequest.Method = "POST";
                        httpWebRequest.Accept = "application/xml";
                        httpWebRequest.ContentType = "application/xml";
                        // HTTP/1.0 with a 70-second timeout; with Expect100Continue off the body
                        // is sent at once instead of waiting for a 100 Continue reply.
                        httpWebRequest.ProtocolVersion = HttpVersion.Version10;
                        httpWebRequest.Timeout = 70000;
                        httpWebRequest.ServicePoint.Expect100Continue = false;
                        bool req_ok = true;
                        // The body is the serialized request template encoded as UTF-8.
                        byte[] xbytes = System.Text.Encoding.UTF8.GetBytes(Form1.AsString(Form1.RequestDocument));
                        // ContentLength must be the byte count, not the character count; a
                        // two-byte UTF-8 character such as "á" counts as 2.
                        httpWebRequest.ContentLength = xbytes.Length;
                        try
                        {
                            using (System.IO.Stream s = httpWebRequest.GetRequestStream())
                            {
                                s.Write(xbytes, 0, xbytes.Length);
                                s.Close();
                            }
                        }
                        catch (System.Exception ex)
                        {
                            // A failed send skips the reply step for this row, and mTrszam stays
                            // unchanged, so a later row with the same id is tried again.
                            req_ok = false;
                            // The timer interval is raised to 300000 ms, five minutes, which
                            // delays the next timed run after a connection failure.
                            aTimer.Interval = 300000;
                            string[] mhiba = { "MEGSZAKADT  A KAPCSOLAT A NAV-val!!", ex.Message };
                            // Logged as an "F" entry with a fixed heading and the exception
                            // message.
                            Form1.naploba_ir("F", "HIBA", mhiba);
                        }

                        if (req_ok == true)
                        {
                            resp = String.Empty;
                            bool respOk = false;
                            // From here on ensz shows that the request was sent and the reply
                            // stage began.
                            ensz = "1";

                            // HttpWebRequest throws a WebException for error statuses such as 500
                            // or 504, so those end in the outer catch rather than in the respOk
                            // check below.
                            using (HttpWebResponse response = httpWebRequest.GetResponse() as HttpWebResponse)
                            {
                                StreamReader respReader = new StreamReader(response.GetResponseStream());
                                resp = respReader.ReadToEnd();
                                // Only 200 OK counts as a usable reply; any other non-error status
                                // leads to the failure note in the status list.
                                if (response.StatusCode == HttpStatusCode.OK)
                                {
                                    respOk = true;
                                }

                                response.Close();
                                respReader.Close();
                            }

                            if (resp != String.Empty)
                            {
                                XmlDocument rxml = new XmlDocument();
                                // Parsing here makes a malformed reply throw before anything is
                                // stored, sending control to the outer catch.
                                rxml.LoadXml(resp);
                                // The raw reply is saved only while the marker file log2.txt
                                // exists, as qisres_ plus the transaction id plus .xml under the
                                // response folder.
                                if (System.IO.File.Exists(mszamlaxml_path + "log2.txt"))
                                {
                                    System.IO.File.WriteAllText(mrootpath + "/response/qisres_" + row["TRSZAM"].ToString() + ".xml", resp);
                                }

                                // Set only after a non-empty reply, so the following rows of this
                                // transaction are skipped even if the reply was not OK.
                                mTrszam = row["TRSZAM"].ToString();

                                if (respOk == true)
                                {
                                    XmlDocument qisr = new XmlDocument();
                                    qisr.LoadXml(resp);
                                    // One processingResult per invoice of the transaction; each
                                    // carries an index that matches the TETEL column of the
                                    // monitor rows.
                                    XmlNodeList nl = qisr.SelectNodes("//*[local-name()='processingResult']");

                                    ensz = "2";
                                    for (int i = 0; i < nl.Count; i++)
                                    {
                                        // A result without an index element throws here, which
                                        // ends processing of the whole reply through the outer
                                        // catch.
                                        string tindex = nl[i]["index", "http://schemas.nav.gov.hu/OSA/3.0/api"].InnerText;
                                        ensz = "3";
                                        string szamla = string.Empty;
                                        string status = string.Empty;
                                        string qfile = "";
                                        string xdate = "";
                                        string xsoft = "";
                                        string xcegkod = "";
                                        int hev = 0;
                                        int ho = 0;
                                        int nap = 0;
                                        DateTime keltdatum = DateTime.Now;
                                        string skeltdatum = "";
                                        bool stornos = false;
                                        string iStatusz = String.Empty;

                                        try
                                        {
                                            // A missing invoiceStatus element throws on InnerText;
                                            // the catch leaves the status empty, and that empty
                                            // value is stored like any other.
                                            iStatusz = nl[i]["invoiceStatus", "http://schemas.nav.gov.hu/OSA/3.0/api"].InnerText;
                                        }
                                        catch (System.Exception ex)
                                        {
                                            iStatusz = String.Empty;
                                        }

                                        //Számlaszámok meghatározása és mentése a dtMonitor -ba
                                        if (mCsopTax == "")
                                        {
                                            // Without a group tax number the company's own tax
                                            // number identifies the rows; with one, rows are
                                            // stored under mCsopTax and matched on it.
                                            rsf = myform1.dsNaplo1.dtMonitor.Select("ADOSZAM='" + mtax + "' and TRSZAM='" + mTrszam + "' and TETEL='" + tindex + "'");
                                        }
                                        else
                                        {
                                            rsf = myform1.dsNaplo1.dtMonitor.Select("ADOSZAM='" + mCsopTax + "' and TRSZAM='" + mTrszam + "' and TETEL='" + tindex + "'");
                                        }

                                        // Only the first matching row supplies invoice number,
                                        // stored status, XML file, date, software, company code
                                        // and issue date; if no row matches, this result is
                                        // ignored entirely.
                                        if (rsf.Count() > 0)
                                        {
                                            szamla = rsf[0]["szamla"].ToString();
                                            status = rsf[0]["status"].ToString();
                                            qfile = rsf[0]["xmlfile"].ToString();
                                            xdate = rsf[0]["datum"].ToString();
                                            xsoft = rsf[0]["softname"].ToString() + " - " + rsf[0]["softid"].ToString();
                                            xcegkod = rsf[0]["cegkod"].ToString();
                                            skeltdatum = rsf[0]["keltezes"].ToString();
                                            // An ANNUL operation marks the result as an annulment,
                                            // which changes how the DONE_INFO e-mail is worded.
                                            if (rsf[0]["operation"].ToString() == "ANNUL")
                                            {
                                                stornos = true;
                                            }
                                            try
                                            {
                                                // keltezes is read by fixed positions: characters
                                                // 0–3 as year, 5–6 as month, 8–9 as day. A value
                                                // that is too short or not numeric throws, the empty
                                                // catch swallows it, and the date is not collected.
                                                hev = Convert.ToInt32(skeltdatum.Substring(0, 4));
                                                ho = Convert.ToInt32(skeltdatum.Substring(5, 2));
                                                nap = Convert.ToInt32(skeltdatum.Substring(8, 2));
                                                keltdatum = new DateTime(hev, ho, nap);
                                                // Only issue dates before now count, so an invoice
                                                // dated today or later adds nothing.
                                                if (DateTime.Now > keltdatum)
                                                {
                                                    // The date is queued when it lies within the last 68
                                                    // days, the service now reports DONE, and the stored
                                                    // status was not yet DONE or DONE_WARN. Example: an
                                                    // invoice issued 60 days ago qualifies; one issued
                                                    // 80 days ago does not.
                                                    if (keltdatum > DateTime.Now.AddDays(-68) && iStatusz == "DONE" && status != "DONE" && status != "DONE_WARN")
                                                    {
                                                        // Each date string is queued once, however many
                                                        // invoices share it.
                                                        if (!(tcsv.Contains(skeltdatum)))
                                                        {
                                                            tcsv.Add(skeltdatum);
                                                        }
                                                    }
                                                }
                                            }
                                            catch
                                            {
                                            }

                                            // When no invoice number is stored, the XML file name
                                            // stands in for it in logs, file texts and e-mails.
                                            if (szamla == "")
                                            {
                                                szamla = qfile;
                                            }
                                        }

                                        // Re-checked because the block below depends on the fields
                                        // read above; results without a monitor row are not
                                        // stored, logged or mailed.
                                        if (rsf.Count() > 0)
                                        {
                                            // xdate is read by fixed positions, assuming the
                                            // yyyy.MM.dd prefix used for the datum filter above.
                                            // The original XML is looked up under
                                            // jtett/year/month/day.
                                            string ev = xdate.Substring(0, 4);
                                            string honap = xdate.Substring(5, 2);
                                            string nap2 = xdate.Substring(8, 2);

                                            // Folder that the original invoice XML is expected in,
                                            // attached to e-mails when the file exists there.
                                            string koltseg = mrootpath + "jtett/" + ev + "/" + honap + "/" + nap2 + "/";

                                            // ProcessingNum counts consecutive results that stay
                                            // in PROCESSING or stay in SAVED. Example: PROCESSING,
                                            // PROCESSING, SAVED, DONE gives 0, 1, 1, 0. A change
                                            // between PROCESSING and SAVED neither increments nor
                                            // resets it.
                                            if (myform1.LastStatusz == "PROCESSING" && iStatusz == "PROCESSING")
                                            {
                                                myform1.ProcessingNum++;
                                            }

                                            if (myform1.LastStatusz == "SAVED" && iStatusz == "SAVED")
                                            {
                                                myform1.ProcessingNum++;
                                            }

                                            if (iStatusz != "PROCESSING" && iStatusz != "SAVED")
                                            {
                                                myform1.ProcessingNum = 0;
                                            }

                                            // LastStatusz carries over between results and between
                                            // calls, so the counter continues across transactions.
                                            myform1.LastStatusz = iStatusz;

                                            bool eza_hiba = false;

                                            // Only ABORTED and DONE results get the message
                                            // handling; every other status is just written back to
                                            // the monitor rows.
                                            if (iStatusz == "ABORTED" || iStatusz == "DONE")
                                            {
                                                // Messages are looked up among the direct children
                                                // of this processingResult only, so messages of
                                                // other invoices are never mixed in.
                                                XmlNodeList bmsg = nl[i].SelectNodes("*[local-name()='businessValidationMessages']");
                                                XmlNodeList bvmsg = nl[i].SelectNodes("*[local-name()='technicalValidationMessages']");
                                                // vhibakods collects each distinct error code once;
                                                // a business code is followed by its message line,
                                                // while a technical code is added alone.
                                                List<string> vhibakods = new List<string>();

                                                //Elkészítjük a hiba állományt
                                                if (bmsg.Count + bvmsg.Count > 0)
                                                {
                                                    System.IO.Directory.CreateDirectory(mrootpath + "hiba");
                                                    // File name is qis, the transaction id, an
                                                    // underscore, the item index, an underscore and the
                                                    // first eight characters of idobelyeg for now, so a
                                                    // second write on the same run overwrites the first.
                                                    string hfile = "qis" + mTrszam + "_" + tindex + "_" + myform1.idobelyeg(DateTime.Now).Substring(0, 8) + ".txt";
                                                    string feldolgozaserrors = mrootpath + "/hiba/" + hfile;
                                                    // Written in code page 852; fp_mihiba is a shared
                                                    // field so the outer catch can close it if a later
                                                    // step throws.
                                                    fp_mihiba = new StreamWriter(feldolgozaserrors, false, Encoding.GetEncoding(852));
                                                    fp_mihiba.WriteLine("Számla státusz hiba");
                                                    fp_mihiba.WriteLine("Dátum:" + DateTime.Now.ToString());
                                                    fp_mihiba.WriteLine("Adószám:" + mtax);
                                                    fp_mihiba.WriteLine("Tranzakció ID:" + mTrszam);
                                                    fp_mihiba.WriteLine("Számlaszám   :" + szamla);
                                                    fp_mihiba.WriteLine("HIBA:");
                                                    ensz = "4";

                                                    string emessage = string.Empty;
                                                    string message1 = string.Empty;
                                                    string message2 = string.Empty;

                                                    //Annullált számlák összegyűjtése
                                                    List<string> anullaltok = new List<string>();

                                                    //Üzleti hibák
                                                    bmsg = nl[i].SelectNodes("*[local-name()='businessValidationMessages']");
                                                    // Affected invoices are collected only for an
                                                    // annulment with more than one business message;
                                                    // with exactly one, the e-mail falls back to naming
                                                    // the single invoice.
                                                    if (stornos == true && bmsg != null)
                                                    {
                                                        if (bmsg.Count > 1)
                                                        {
                                                            foreach (XmlNode txml in bmsg)
                                                            {
                                                                // An INFO message without a pointer names no
                                                                // invoice and is passed over.
                                                                if (txml["validationResultCode", "http://schemas.nav.gov.hu/OSA/3.0/api"] != null && txml["validationResultCode", "http://schemas.nav.gov.hu/OSA/3.0/api"].InnerText == "INFO" && txml["pointer", "http://schemas.nav.gov.hu/OSA/3.0/api"] != null && txml["pointer", "http://schemas.nav.gov.hu/OSA/3.0/api"]["value", "http://schemas.nav.gov.hu/OSA/3.0/api"] != null)
                                                                {
                                                                    anullaltok.Add(txml["pointer", "http://schemas.nav.gov.hu/OSA/3.0/api"]["value", "http://schemas.nav.gov.hu/OSA/3.0/api"].InnerText);
                                                                }
                                                            }
                                                        }
                                                    }

                                                    if (bmsg.Count > 0)
                                                    {
                                                        string stitle = "Tartalmi hibák:";

                                                        // If every business message is INFO, DONE becomes
                                                        // DONE_INFO. Otherwise DONE becomes DONE_WARN.
                                                        // ABORTED is never changed.
                                                        bool csakinf = true;

                                                        foreach (XmlNode tmsg in bmsg)
                                                        {
                                                            if (tmsg["validationResultCode", "http://schemas.nav.gov.hu/OSA/3.0/api"] != null)
                                                            {
                                                                if (tmsg["validationResultCode", "http://schemas.nav.gov.hu/OSA/3.0/api"].InnerText != "INFO")
                                                                {
                                                                    csakinf = false;
                                                                }
                                                            }
                                                        }

                                                        // Messages without a validationResultCode do not
                                                        // affect this choice. An ABORTED result keeps its
                                                        // status whichever heading is used.
                                                        if (csakinf == true)
                                                        {
                                                            stitle = "Tájékoztatások:";
                                                            if (iStatusz == "DONE")
                                                            {
                                                                iStatusz = "DONE_INFO";
                                                            }
                                                        }
                                                        else
                                                        {
                                                            if (iStatusz == "DONE")
                                                            {
                                                                iStatusz = "DONE_WARN";
                                                            }
                                                        }
                                                        // The heading is written once, before any business
                                                        // message.
                                                        fp_mihiba.WriteLine(stitle);
                                                    }
                                                    foreach (XmlNode tmsg in bmsg)
                                                    {
                                                        foreach (System.Xml.XmlNode node in tmsg.ChildNodes)
                                                        {
                                                            string mtitle = string.Empty;
                                                            // Business message children are matched by their
                                                            // prefixed names as they appear in the reply, ns2
                                                            // here, while technical messages below are matched
                                                            // by unprefixed names.
                                                            if (node.Name == "ns2:validationErrorCode")
                                                            {
                                                                mtitle = node.InnerText;
                                                                // A code seen again is not added twice, and the
                                                                // message kept for it is the one from its first
                                                                // occurrence.
                                                                if (!vhibakods.Contains(mtitle))
                                                                {
                                                                    vhibakods.Add(mtitle);
                                                                    vhibakods.Add(" - " + tmsg["message", "http://schemas.nav.gov.hu/OSA/3.0/api"].InnerText);
                                                                }
                                                            }
                                                            //Amúgy az üzleti validatsiós hiba összerakása string-gé:
                                                            if (node.Name == "ns2:message")
                                                            {
                                                                // All message texts are joined with no separator;
                                                                // the result later fills the uzenet column, cut to
                                                                // 300 characters.
                                                                message2 += node.InnerText;
                                                            }
                                                            // Pointer children are written one per line as
                                                            // name=value under a heading that depends on whether
                                                            // the result is informational.
                                                            if (node.Name == "ns2:pointer")
                                                            {
                                                                if (iStatusz == "DONE_INFO")
                                                                {
                                                                    fp_mihiba.WriteLine("Információ tárgya:");
                                                                }
                                                                else
                                                                {
                                                                    fp_mihiba.WriteLine("Hiba helye:");
                                                                }
                                                                foreach (System.Xml.XmlNode snode in node.ChildNodes)
                                                                {
                                                                    message1 = snode.Name + "=" + snode.InnerText;
                                                                    fp_mihiba.WriteLine(message1);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                message1 = node.Name + "=" + node.InnerText;
                                                                // Other nodes are written in 75-character slices.
                                                                // For a 160-character line: 0–74 and 75–149 are
                                                                // written, then Substring(150, 75) throws, and the
                                                                // catch writes the last 10 characters.
                                                                for (int i2 = 0; i2 < message1.Length; i2 += 75)
                                                                {
                                                                    try
                                                                    {
                                                                        fp_mihiba.WriteLine(message1.Substring(i2, 75));
                                                                    }
                                                                    catch (System.ArgumentOutOfRangeException ex)
                                                                    {
                                                                        fp_mihiba.WriteLine(message1.Substring(i2));
                                                                    }
                                                                }
                                                            }
                                                            ensz = "5";
                                                        }
                                                    }

                                                    // Technical messages are re-selected from the same
                                                    // processingResult; every child node, code and
                                                    // message included, is written to the file.
                                                    bvmsg = nl[i].SelectNodes("*[local-name()='technicalValidationMessages']");
                                                    if (bvmsg.Count > 0)
                                                    {
                                                        fp_mihiba.WriteLine("XML-séma hibák:");
                                                    }

                                                    foreach (System.Xml.XmlNode tmsg in bvmsg)
                                                    {
                                                        foreach (System.Xml.XmlNode node in tmsg.ChildNodes)
                                                        {
                                                            string mtitle = string.Empty;
                                                            if (node.Name == "validationErrorCode")
                                                            {
                                                                mtitle = node.InnerText;
                                                                if (!vhibakods.Contains(mtitle))
                                                                {
                                                                    vhibakods.Add(mtitle);
                                                                }
                                                            }
                                                            if (node.Name == "message")
                                                            {
                                                                message2 += node.InnerText;
                                                            }
                                                            message1 = node.Name + "=" + node.InnerText;
                                                            // Same 75-character slicing as for business
                                                            // messages, with the catch writing the shorter final
                                                            // piece.
                                                            for (int i2 = 0; i2 < message1.Length; i2 += 75)
                                                            {
                                                                try
                                                                {
                                                                    fp_mihiba.WriteLine(message1.Substring(i2, 75));
                                                                }
                                                                catch (System.ArgumentOutOfRangeException ex)
                                                                {
                                                                    fp_mihiba.WriteLine(message1.Substring(i2));
                                                                }
                                                            }
                                                            ensz = "6";
                                                        }
                                                    }
                                                    // The file must be closed before it is attached to
                                                    // an e-mail below.
                                                    fp_mihiba.Close();
                                                    fp_mihiba.Dispose();

                                                    ensz = "7";
                                                    emessage = message2;

                                                    ensz = "8";

                                                    // Mails go out only when the stored status differs,
                                                    // so a result that stays DONE_WARN on a later query
                                                    // does not mail again.
                                                    if (iStatusz == "DONE_WARN" && status != "DONE_WARN")
                                                    {
                                                        // Attachments are the error file and, when it exists
                                                        // in the dated folder, the original invoice XML.
                                                        List<string> attch = new List<string>();
                                                        attch.Add(feldolgozaserrors);
                                                        if (File.Exists(koltseg + qfile))
                                                        {
                                                            attch.Add(koltseg + qfile);
                                                        }
                                                        postbody.Clear();
                                                        postbody.Add("A " + szamla + " számla DONE_WARN státuszt kapott tartalmi hibával!");
                                                        postbody.Add("");
                                                        postbody.Add("Hibatípusok:");

                                                        foreach (string str in vhibakods)
                                                        {
                                                            postbody.Add(str);
                                                        }
                                                        postbody.Add("");
                                                        string esubject = "";
                                                        // When a company code is stored, the subject names
                                                        // the invoice as cegkod/invoice; otherwise by
                                                        // invoice only.
                                                        if (xcegkod == "")
                                                        {
                                                            esubject = szamla;
                                                        }
                                                        else
                                                        {
                                                            esubject = xcegkod + "/" + szamla;
                                                        }
                                                        // email_stop2 suppresses only this DONE_WARN mail;
                                                        // ABORTED and DONE_INFO mails below are sent
                                                        // regardless of it.
                                                        if (pCeg.email_stop2 == false)
                                                        {
                                                            myform1.dvemailkuld(mEmail, mSupportEmail, "DONEW", "DONE_WARN státuszú számla (" + esubject + ") a " + mTaxName + " cégnél", postbody, attch.ToArray(), 0, mTaxName, mtax, mEmail, xsoft, xcegkod, mCsopTax);
                                                        }
                                                    }
                                                    // ABORTED results always get a mail on their first
                                                    // change to ABORTED, carrying the error codes and
                                                    // attachments.
                                                    if (iStatusz == "ABORTED" && status != "ABORTED")
                                                    {
                                                        List<string> attch = new List<string>();
                                                        attch.Add(feldolgozaserrors);
                                                        if (File.Exists(koltseg + qfile))
                                                        {
                                                            attch.Add(koltseg + qfile);
                                                        }
                                                        postbody.Clear();
                                                        postbody.Add("A " + szamla + " számla ABORTED státuszt kapott!");
                                                        postbody.Add("");
                                                        postbody.Add("Hibatípusok:");
                                                        foreach (string str in vhibakods)
                                                        {
                                                            postbody.Add(str);
                                                        }
                                                        postbody.Add("");
                                                        string esubject = "";
                                                        if (xcegkod == "")
                                                        {
                                                            esubject = szamla;
                                                        }
                                                        else
                                                        {
                                                            esubject = xcegkod + "/" + szamla;
                                                        }
                                                        if (eza_hiba == true)
                                                        {
                                                            myform1.dvemailkuld(mEmail, mSupportEmail, "DVSNO", "ABORTED státuszú számla a " + mTaxName + " cégnél", postbody, attch.ToArray(), 0, mTaxName, mtax, mEmail, xsoft, xcegkod, mCsopTax);
                                                        }
                                                        else
                                                        {
                                                            myform1.dvemailkuld(mEmail, mSupportEmail, "ABORTED", "ABORTED státuszú számla (" + esubject + ") a " + mTaxName + " cégnél", postbody, attch.ToArray(), 0, mTaxName, mtax, mEmail, xsoft, xcegkod, mCsopTax);
                                                        }

                                                    }
                                                    // DONE_INFO mails are sent once per change to that
                                                    // status, worded as an annulment notice when the
                                                    // monitor row's operation was ANNUL.
                                                    if (iStatusz == "DONE_INFO" && status != "DONE_INFO")
                                                    {
                                                        List<string> attch = new List<string>();
                                                        attch.Add(feldolgozaserrors);
                                                        if (File.Exists(koltseg + qfile))
                                                        {
                                                            attch.Add(koltseg + qfile);
                                                        }
                                                        postbody.Clear();
                                                        if (stornos == true)
                                                        {
                                                            // With collected pointer values each affected
                                                            // invoice is listed on its own indented line;
                                                            // otherwise only this invoice is named.
                                                            if (anullaltok.Count > 0)
                                                            {
                                                                postbody.Add("Az ANNULLÁLÁS a következő számlákat érintette:");
                                                                postbody.Add("");
                                                                foreach (string atok in anullaltok)
                                                                {
                                                                    postbody.Add("  " + atok);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                postbody.Add("A " + szamla + " számla ANNULLÁLVA lett!");
                                                            }
                                                            postbody.Add("");
                                                            // The transaction id is included because the
                                                            // annulment has to be confirmed on the NAV site by
                                                            // that id.
                                                            postbody.Add("Tranzakció szám : " + mTrszam);
                                                            postbody.Add("");
                                                            postbody.Add("A számla technikai érvénytelenítésének elfogadása érdekében jelentkezzen be a NAV honlapján : https://onlineszamla.nav.gov.hu/login");
                                                            postbody.Add("A 'Nyilatkozatok' menüpont 'Adatszolgáltatás érvénytelenítése' részében lehetséges a technikai érvénytelenítés jóváhagyása és elutasítása.");
                                                            postbody.Add("A fenti tranzakció szám alapján lehet beazonosítani az érvénytelenítendő tranzakciót.");

                                                            myform1.dvemailkuld(mEmail, mSupportEmail, "ANNUL", "Számla annullálás történt a " + mTaxName + " cégnél", postbody, attch.ToArray(), 0, mTaxName, mtax, mEmail, xsoft, xcegkod, mCsopTax);
                                                        }
                                                        else
                                                        {
                                                            postbody.Add("A " + szamla + " számla DONE_INFO státuszt kapott!");
                                                            myform1.dvemailkuld(mEmail, mSupportEmail, "DONEI", "DONE_INFO státuszú számla a " + mTaxName + " cégnél", postbody, attch.ToArray(), 0, mTaxName, mtax, mEmail, xsoft, xcegkod, mCsopTax);
                                                        }
                                                    }

                                                    // Rows are matched by transaction id and item index
                                                    // only, without the tax-number filter used in the
                                                    // lookup, and every match is updated.
                                                    rsf = myform1.dsNaplo1.dtMonitor.Select("TRSZAM='" + mTrszam + "' and TETEL='" + tindex + "'");
                                                    foreach (System.Data.DataRow rr in rsf)
                                                    {
                                                        rr["status"] = iStatusz;
                                                        // hfile links each row to its error file; uzenet
                                                        // keeps at most the first 300 characters of the
                                                        // joined message text.
                                                        rr["hfile"] = hfile;
                                                        if (emessage.Length > 300)
                                                        {
                                                            rr["uzenet"] = emessage.Substring(0, 300);
                                                        }
                                                        else
                                                        {
                                                            rr["uzenet"] = emessage;
                                                        }

                                                        // Accepting changes leaves the rows in Unchanged
                                                        // state, so these edits are not seen as pending
                                                        // changes.
                                                        rr.AcceptChanges();
                                                    }

                                                    myform1.dsNaplo1.AcceptChanges();
                                                }
                                                else
                                                {
                                                    // DONE or ABORTED without any message: only the
                                                    // status is written, with no error file or mail.
                                                    rsf = myform1.dsNaplo1.dtMonitor.Select("TRSZAM='" + mTrszam + "' and TETEL='" + tindex + "'");
                                                    foreach (System.Data.DataRow rr in rsf)
                                                    {
                                                        rr["status"] = iStatusz;
                                                        rr.AcceptChanges();
                                                    }
                                                    myform1.dsNaplo1.AcceptChanges();
                                                }
                                            }
                                            else
                                            {
                                                // Statuses other than DONE and ABORTED are stored as
                                                // reported, including PROCESSING, SAVED or an empty
                                                // value.
                                                rsf = myform1.dsNaplo1.dtMonitor.Select("TRSZAM='" + mTrszam + "' and TETEL='" + tindex + "'");
                                                foreach (System.Data.DataRow rr in rsf)
                                                {
                                                    rr["status"] = iStatusz;
                                                    rr.AcceptChanges();
                                                }
                                                myform1.dsNaplo1.AcceptChanges();
                                            }
                                            ensz = "9";

                                            // The invoice and its final status, after any
                                            // DONE_INFO or DONE_WARN conversion, go into both the
                                            // text and the list used for the log entry.
                                            sFeltoltottStatuszok = sFeltoltottStatuszok + szamla + "(" + iStatusz + ");";
                                            fTranzakciok.Add(szamla + "(" + iStatusz + ")");

                                            ensz = "10";
                                            // Both are called once per matched result, after its
                                            // status is stored.
                                            monitor_mentese(false);
                                            ensz = "11";
                                            monitor_archivalas();
                                        }
                                    }
                                }
                                else
                                {
                                    // A non-OK reply leaves the monitor rows untouched, so the
                                    // transaction is picked again on a later run.
                                    System.IO.Directory.CreateDirectory(mrootpath + "hiba");
                                    LMeth = delegate { myform1.lbStatusok.Items.Add(DateTime.Now.ToString() + " A " + mTrszam + " tranzakció szám státusz lekérdezése sikertelen."); };
                                    // Invoke runs the list update on the thread that owns the
                                    // form's controls.
                                    myform1.Invoke(LMeth);
                                }
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // An error file left open by a failed write is closed.
                        if (fp_mihiba != null)
                        {
                            fp_mihiba.Close();
                        }
                        // Errors whose message contains "(504)", a gateway timeout, are not logged
                        // at all.
                        if (!ex.Message.Contains("(504)"))
                        {
                            // Other errors go to the journal, with ensz showing the stage, only
                            // when one of the company's addresses contains the domain tested here.
                            if (pCeg.email.Contains("@vendor.example") || pCeg.semail.Contains("@vendor.example"))
                            {
                                dvnaploba_ir("számla státusz lekérdezés hiba: " + ensz + " / " + ex.Message, true);
                            }
                        }
                    }
                }
            }

            // Re-download runs after all transactions, once per queued issue date.
            if (tcsv.Count > 0)
            {
                foreach (string sdate in tcsv)
                {
                    // The date string is split by the same fixed positions as above; with its dots
                    // removed it forms the yyyyMMdd part of the file name, under
                    // szamla/year/month.
                    string ev = sdate.Substring(0, 4);
                    string honap = sdate.Substring(5, 2);
                    string nap = sdate.Substring(8, 2);
                    string koltseg = mrootpath + "szamla/" + ev + "/" + honap + "/";
                    string file_name = koltseg + "szamlak_" + mtax + "_" + sdate.Replace(".", "");
                    // A second name with an idobelyeg suffix is used to move the existing list
                    // aside before it is downloaded again.
                    string file_name_this = koltseg + "szamlak_" + mtax + "_" + sdate.Replace(".", "") + "_" + myform1.idobelyeg(DateTime.Now);
                    string mfile = file_name + ".csv";
                    int i_ev = 0;
                    int i_honap = 0;
                    int i_nap = 0;
                    // If parsing fails the day defaults to yesterday, and the empty catch keeps
                    // the loop going.
                    DateTime id_date = DateTime.Now.AddDays(-1);
                    try
                    {
                        i_ev = Convert.ToInt32(ev);
                        i_honap = Convert.ToInt32(honap);
                        i_nap = Convert.ToInt32(nap);
                        id_date = new DateTime(i_ev, i_honap, i_nap);
                    }
                    catch { }

                    // Only days whose list file already exists are downloaded again; a missing
                    // file means nothing is fetched for that day.
                    if (File.Exists(mfile))
                    {
                        try
                        {
                            File.Move(mfile, file_name_this + ".cs");
                            // Requests the invoice list for exactly that day, start and end being
                            // the same date; any failure of the move or the download is swallowed.
                            myform1.Szamlakat_leker(id_date, id_date, false);
                        }
                        catch { }
                    }
                }
            }

            // Writes the log entry for the last transaction, which the in-loop flush never
            // reaches, and records when the last entry was made.
            if (sFeltoltottStatuszok != string.Empty)
            {
                naploba_ir("L", mTrszam, fTranzakciok.ToArray());

                myform1.DUtolsoBejegyzes = DateTime.Now;
            }
        }
        /// <summary>
        /// Opens the tax-payer window non-modally, passing the XML path and the main tax number,
        /// name and e-mail.
        /// </summary>
        private void újAdózóToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FAdoszamok fadoszamok = new FAdoszamok(mszamlaxml_path, RFoAdoszam, RFoCegnev, RFoEmail);

            fadoszamok.Show();
        }

        /// <summary>
        /// Opens the settings window non-modally with this form and the working path, so changes
        /// can be applied to the running form.
        /// </summary>
        private void beállításokToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Beallitas fBeallitas = new Beallitas(myform1, mpath);
            fBeallitas.Show();
        }
    }
}
