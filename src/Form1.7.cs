/*
 * Holds part of the main form's logic: XML schema validation that collects messages into the
 * form's error list, a network time lookup, public and local IP discovery, owner-drawn list boxes
 * that paint error lines red, a daily TCP heartbeat per tax number, and notification e-mails
 * throttled by files in a DVEMAIL folder. OnTimedEvent is the hub. It disables the timer and
 * probes the run-file handle. It updates the tray icon and licence banners through Invoke on the
 * form's thread, runs do_upload behind the pstatusz flag, answers tax-number query files, and
 * re-enables the timer in a finally block. mukodest_jelez keeps per-tax-number send times in
 * MukodJelezIdo and falls back to dvemailkuld when the connection fails, and dvemailkuld uses
 * idobelyeg stamps in file names that jeleztuk_korabban later checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Net.Sockets;
using System.Net;
using System.Management;
using System.Data;
using System.Net.Mail;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Drawing;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Timers;
using System.Threading;
using Microsoft.Win32;
using System.Runtime.InteropServices;


namespace galrarel
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Validates the XML file at xmlpath against the schema file semaxsd registered under
        /// namespace sema. Every warning or error goes through ValidationCallBack into
        /// myform1.MHibaLista, and errors also raise the shared hibakSzama counter, which is not
        /// reset here, so a caller that wants a per-file count must zero it first.
        /// </summary>
        public static void validxml(string sema, string semaxsd, string xmlpath)
        {

            XmlSchemaSet myschema = new XmlSchemaSet();

            // XmlSchemaSet.Add takes the target namespace first; a null namespace makes it use the
            // targetNamespace declared in the schema file itself.
            myschema.Add(sema, semaxsd);
            XmlSchema mySchema = null;

            // The loop leaves mySchema as the last schema the set enumerates; with one schema file
            // added, that is the one just loaded.
            foreach (XmlSchema schema in myschema.Schemas())
            {
                mySchema = schema;
            }
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.ValidationType = ValidationType.Schema;
            settings.Schemas.Add(mySchema);
            // Besides the given schema, inline schemas and schemaLocation hints inside the
            // document are honoured, and identity constraints such as key, keyref and unique are
            // checked.
            settings.ValidationFlags |= XmlSchemaValidationFlags.ProcessInlineSchema;
            settings.ValidationFlags |= XmlSchemaValidationFlags.ProcessSchemaLocation;
            settings.ValidationFlags |= XmlSchemaValidationFlags.ProcessIdentityConstraints;


            // With a handler attached, validation problems are reported to ValidationCallBack
            // instead of being thrown, so reading continues past the first error and every error
            // is collected.
            settings.ValidationEventHandler += new ValidationEventHandler(ValidationCallBack);
            try
            {
                // Reading to the end is what drives validation; nothing is stored. An exception,
                // such as a missing or malformed file, ends the read and is absorbed here, so it
                // adds nothing to MHibaLista or hibakSzama.
                using (XmlReader xml = XmlReader.Create(xmlpath, settings))
                {
                    while (xml.Read()) ;
                }
            }
            catch (Exception e)
            {
            }
        }


        /// <summary>
        /// Warnings, for example an element whose namespace has no matching schema, are logged with
        /// a fixed prefix but not counted; only errors increment hibakSzama.
        /// </summary>
        private static void ValidationCallBack(object sender, ValidationEventArgs args)
        {
            if (args.Severity == XmlSeverityType.Warning)
            {

                myform1.MHibaLista.Add("\tWarning: Matching schema not found.  No validation occurred." + args.Message);

            }
            else
            {
                myform1.MHibaLista.Add("\tValidation error: " + args.Message);
                hibakSzama++;
            }
        }

        /// <summary>
        /// Asks an NTP server for the current time over UDP and returns it as local time. On any
        /// failure, such as DNS resolution, the receive timeout or a reply whose timestamp is zero,
        /// it returns the machine's own clock instead.
        /// </summary>
        public static DateTime GetNetworkTime()
        {
            const string ntpServer = "pool.ntp.org";

            ulong milliseconds = 0;

            var networkDateTime = (new DateTime(1900, 1, 1));

            var ntpData = new byte[48]; // RFC 2030
            ntpData[0] = 0x1B;          //LeapIndicator = 0 (no warning), VersionNum = 3 (IPv4 only), Mode = 3 (Client Mode)

            try
            {
                // Only the first resolved address is tried. The socket is IPv4, so a non-IPv4
                // first address makes Connect throw and the method falls back to the local clock.
                var addresses = Dns.GetHostEntry(ntpServer).AddressList; //The UDP port number assigned to NTP is 123
                var ipEndPoint = new IPEndPoint(addresses[0], 123);

                //NTP uses UDP

                using (var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
                {
                    // Receive waits at most 3 seconds; a timeout throws SocketException and ends
                    // in the catch below.
                    socket.ReceiveTimeout = 3000;
                    socket.Connect(ipEndPoint);

                    socket.Send(ntpData);
                    socket.Receive(ntpData);
                    socket.Close();

                    // Bytes 40 to 47 of the reply hold the transmit timestamp in big-endian order:
                    // 32 bits of whole seconds since the 1900 epoch, then 32 bits of binary
                    // fraction.
                    ulong intPart = (ulong)ntpData[40] << 24 | ((ulong)ntpData[41] << 16 | ((ulong)ntpData[42] << 8 | (ulong)ntpData[43]));
                    ulong fractPart = (ulong)ntpData[44] << 24 | ((ulong)ntpData[45] << 16 | ((ulong)ntpData[46] << 8 | (ulong)ntpData[47]));

                    // Whole seconds become milliseconds and the fraction is scaled by 1000 / 2^32.
                    // A fractPart of 0x80000000 adds 500 ms, and an intPart of 3,900,000,000 gives
                    // 3,900,000,000,000 ms added to the 1900 base.
                    milliseconds = intPart * 1000L + fractPart * 1000L / 0x100000000L;
                }
            }
            catch
            {
                milliseconds = (ulong)0;
            }

            // Zero is the failure marker set by the catch, so a reply whose timestamp fields are
            // all zero also takes the local-clock path.
            if (milliseconds != 0)
            {
                //**UTC** time
                networkDateTime = networkDateTime.AddMilliseconds((long)milliseconds);
            }
            else
            {
                networkDateTime = DateTime.Now;
            }

            // The 1900 base has unspecified kind, so ToLocalTime treats the NTP result as UTC and
            // converts it; DateTime.Now is already local and passes through unchanged.
            return networkDateTime.ToLocalTime();

        }

        /// <summary>
        /// Tries three plain-HTTP services in turn and returns the first response body as the
        /// public IPv4 address. Only WebException moves on to the next service, and if all three
        /// fail a Hungarian hint to check the internet connection is returned in place of an
        /// address.
        /// </summary>
        public string PublicIPAddress()
        {
            using (WebClient client = new WebClient())
            {
                try
                {
                    return client.DownloadString("http://ipv4bot.whatismyipaddress.com");
                }
                catch (WebException
    )
                {
                    // Ignore and use other server
                }

                try
                {
                    string PicIP = client.DownloadString("http://wtfismyip.com/text");

                    // Only this service's reply has its last character dropped; the other two
                    // replies are returned exactly as received.
                    PicIP = PicIP.Substring(0, PicIP.Length - 1);
                    return PicIP;
                }
                catch (WebException)
                {
                    // Ignore and use other server
                }
                try
                {
                    return client.DownloadString("http://ip.telize.com/");
                }
                catch (WebException
    )
                {
                    // Ignore and use other server
                }

                // Callers receive this user-facing message in the address's place, so the result
                // is not always an IP address.
                return "Ellenőrizd az internet kapcsolatot!";

            }

        }

        /// <summary>
        /// Opens the query window non-modally on the invoice XML folder; the main form stays
        /// usable.
        /// </summary>
        private void lekérdezésToolStripMenuItem_Click(object sender, EventArgs e)
        {
            new FLeker(mszamlaxml_path).Show();
        }

        private void táblázatosFormátumToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The third argument is false here and true in miHibasSzamlak_Click, which is the only
            // difference between the two Monitor views opened from the menu.
            new Monitor(dsNaplo1.dtMonitor, mszamlaxml_path, false).Show();
        }

        private void tsmiLekerSzamlak_Click(object sender, EventArgs e)
        {
            // Passes the form itself, the RID prefix and the shared dtMonitor table, so the
            // download window works on the same monitor rows as the rest of the form.
            new FLetoltSzamlak(this, mszamlaxml_path, mRIDPrefix, dsNaplo1.dtMonitor).Show();
        }

        private void tsmAdatokHelyreallitasa_Click(object sender, EventArgs e)
        {
            // Opens the recovery window non-modally with the form and the invoice XML folder.
            new MonitorRecover(this, mszamlaxml_path).Show();
        }

        private void miRegisztral_Click(object sender, EventArgs e)
        {
            // Shown modally, so the main form waits until registration closes; the window receives
            // the current licence flag, demo day count and company data.
            new Regisztral(this, RTermekID, RFoAdoszam, demonap, licensz, RFoCegnev, RFoEmail, RFoVerzio, mszamlaxml_path).ShowDialog();
        }

        /// <summary>
        /// Owner-draw handler: an item whose text contains HIBA is drawn in red and others in the
        /// system text colour. The index checks cover the call with Index -1 that an empty list
        /// receives, when only the background and focus rectangle are drawn.
        /// </summary>
        private void lbFeladasok_DrawItem(object sender, DrawItemEventArgs e)
        {

            Color c = SystemColors.ControlText;


            if (lbFeladasok.Items.Count > 0 && e.Index >= 0)
          {
                if (lbFeladasok.Items[e.Index].ToString().Contains("HIBA"))
                { c = Color.Red; }
            }

            e.DrawBackground();
            Graphics g = e.Graphics;
            if (lbFeladasok.Items.Count > 0 && e.Index >= 0)
            {

                using (SolidBrush ecset = new SolidBrush(c))
                {
                    // Text is drawn at the item's top-left corner without clipping or ellipsis;
                    // long lines depend on the horizontal extent set in lbFeladasok_Enter to be
                    // scrolled into view.
                    g.DrawString(lbFeladasok.Items[e.Index].ToString(), e.Font, ecset, new PointF(e.Bounds.X, e.Bounds.Y));
                }

            }
            e.DrawFocusRectangle();
        }

        private void miHibasSzamlak_Click(object sender, EventArgs e)
        {
            if (dsNaplo1 != null && dsNaplo1.dtMonitor!=null)
            {
                Monitor f_monitor = new Monitor(dsNaplo1.dtMonitor,mszamlaxml_path,true);
                f_monitor.Show();
            }
            else 
            {
                MessageBox.Show("Az adatok még nem töltődtek be!", "GALRAREL", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same drawing rule as lbFeladasok_DrawItem, except that items containing NEM
        /// ENGEDÉLYEZETT are also shown in red.
        /// </summary>
        private void lbAdoszamok_DrawItem(object sender, DrawItemEventArgs e)
        {
            Color c = SystemColors.ControlText;


            if (lbAdoszamok.Items.Count > 0 && e.Index >= 0)
            {
                if (lbAdoszamok.Items[e.Index].ToString().Contains("HIBA") || lbAdoszamok.Items[e.Index].ToString().Contains("NEM ENGEDÉLYEZETT"))
                { c = Color.Red; }
            }

            e.DrawBackground();
            Graphics g = e.Graphics;
            if (lbAdoszamok.Items.Count > 0 && e.Index >= 0)
            {

                using (SolidBrush ecset = new SolidBrush(c))
                {
                    g.DrawString(lbAdoszamok.Items[e.Index].ToString(), e.Font, ecset, new PointF(e.Bounds.X, e.Bounds.Y));
                }

            }
            e.DrawFocusRectangle();
        }

        public static string GetLocalIPAddress()
        {
            string XipAddress = "";
            var host = Dns.GetHostEntry(Dns.GetHostName());
            foreach (var ip in host.AddressList)
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    XipAddress = ip.ToString();

                    if (XipAddress.StartsWith("192.168"))
                    {
                        break;
                    };
                }
            }
            return XipAddress;

        }
                /// <summary>
                /// Sends at most one heartbeat per tax number per 24 hours to a TCP service on port
                /// 1024. The message is a UTF-8 record with tax number, machine name, company,
                /// version, e-mail lists, mode, last-five date, local IP and the last two XML names
                /// from nav.ini. MukodJelezIdo holds the last successful send per tax number.
                /// </summary>
                private void mukodest_jelez(string ptax, string pcegnev, string pemail,string pmegrendelo,string pinterfesz,string psemail)
                {
                    DateTime t1;

                    string localip = GetLocalIPAddress();
                    string XsupportEmail = "";
                    
                    
                    
                    if (pmegrendelo == "") { pmegrendelo = "ismeretlen"; }

                    // The mode field is ÉLES when the interface equals DElasApi and TESZT
                    // otherwise; without a licence these become DEMO and DEMOT respectively.
                    if (pinterfesz == myform1.DElasApi)
                    {
                        XsupportEmail = "ÉLES";
                        
                    }
                    else
                    { XsupportEmail = "TESZT";
                   
                    
                    }
                    if (licensz == false)
                    {
                        if (XsupportEmail == "TESZT") { XsupportEmail = "DEMOT"; } else { XsupportEmail = "DEMO"; }
                        
                    }
                    
                    // A tax number seen for the first time is stored as 24 hours old and t1 is set
                    // to 25 hours ago, so the first call always sends. If that send fails, the
                    // stored time is already past 24 hours at the next call, so it retries. The
                    // failure branches need more than 25 hours, so a first failure mails nothing
                    // until an hour later.
                    if (!(MukodJelezIdo.Keys.Contains(ptax)))
                    {
                        MukodJelezIdo.Add(ptax, DateTime.Now.AddHours(-24));
                        t1 = DateTime.Now.AddHours(-25);
                    }
                    else
                    {
                        t1 = MukodJelezIdo[ptax];
                    }

                    if ((DateTime.Now - t1).TotalHours > 24)
                    {
                        // The result of utolso5_bekerese is kept in the shared Utolso5Datuma field
                        // and sent as one field of the record.
                        Utolso5Datuma = utolso5_bekerese(ptax);
                        TcpClient c = null;
                        try
                        {


                            var ini = new IniFile(mrootpath + "nav.ini");


                            String lastklxml = ini.IniReadValue("param", "lastklxml");
                            String lastblxml = ini.IniReadValue("param", "lastblxml");

                            // Empty ini values become a dash, so these two positions never carry
                            // an empty field.
                            if (lastklxml == "") { lastklxml = "-"; }
                            if (lastblxml == "") { lastblxml = "-"; }

                            c = new TcpClient();
                            c.SendTimeout = 5000;
                            c.ReceiveTimeout = 5000;


                            // The host comes from beallitott_cim for the key tcpszerver; the port
                            // is fixed at 1024, which the failure e-mails below also name.
                            c.Connect(beallitott_cim("tcpszerver", "203.0.113.5"), 1024);


                            NetworkStream n = c.GetStream();

                            // Fields are separated by carriage returns with nothing after the last
                            // one. Semicolons in both e-mail lists become commas; the other fields
                            // are sent as they are.
                            byte[] buf = System.Text.Encoding.UTF8.GetBytes("GALRAREL\r" + ptax + "\r" + Environment.MachineName + "\r"
                                + pcegnev + "\r"
                                + "V" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version + "\r"
                                + pemail.Replace(";", ",") + "\r"
                                + psemail.Replace(";", ",") + "\r"
                                + XsupportEmail + "\r"
                                + Utolso5Datuma + "\r"
                                + localip + "\r"
                                + lastklxml + "\r"
                                + lastblxml);

                            n.Write(buf, 0, buf.Length);
                            n.Flush();

                            n.Close();
                            c.Close();
                            // The time is stored only after the write and close succeed. An
                            // exception anywhere above leaves the previous value, so the next call
                            // retries.
                            MukodJelezIdo[ptax] = DateTime.Now;

                            // A successful send is logged as DVSREG with the tax number.
                            dvnaploba_ir("DVSREG - " + ptax, false);
                        }
                        catch (SocketException socketex)
                        {
                            // szabad stays true unless the socket message, matched on its
                            // Hungarian text, says the remote side aborted, the host was
                            // unreachable or the connection was refused; those three cases never
                            // send an e-mail.
                            Boolean szabad = true;


                            if (socketex.Message.Contains("kapcsolatot az állomás szoftvere megszakította") || socketex.Message.Contains("Szoftvercsatorna-művelet végrehajtására történt kísérlet egy nem elérhető állomáson")
                                || socketex.Message.Contains("a célszámítógép már visszautasította a kapcsolatot"))
                            {
                                szabad = false;
                            }


                            // An e-mail is sent only when the last success is more than 25 hours
                            // old, the error code is not 10060, and szabad is true. dvemailkuld's
                            // 7200-minute frequency for the PING identifier then limits it to one
                            // per 5 days.
                            if ((DateTime.Now - MukodJelezIdo[ptax]).TotalHours > 25 && socketex.ErrorCode != 10060 && szabad)
                            {
                                List<string> u = new List<string>();
                                u.Add("Sikertelen kommunikáció az 1024-es porton (GALRAREL működés bejegyzése az S:-re) !");
                                u.Add("Hibakód: " + socketex.Message);
                                u.Add("Kérem, ellenőrizze az UVNC-és gépen a dvEmail TCP SZERVER program futását vagy egyeztessen a cég rendszergazdájával és tegye elérhetővé a portot!");
                                dvemailkuld("galrarel@support.example", "", "PING", "Sikertelen kommunikáció az 1024-es porton a(z) " + myform1.RFoCegnev + " cégnél", u, null, 7200, RFoCegnev, mtax, mEmail, "","",mCsopTax);

                            }

                        }
                        catch (Exception ex)
                        {
                            // Any other exception type uses only the 25-hour condition, with no
                            // error-code or message filter.
                            if ((DateTime.Now - MukodJelezIdo[ptax]).TotalHours > 25)
                            {
                                List<string> u = new List<string>();
                                u.Add("Sikertelen kommunikáció az 1024-es porton (GALRAREL működés bejegyzése az S:-re) !");
                                u.Add("Hibakód: " + ex.Message);
                                u.Add("Kérem, ellenőrizze az UVNC-és gépen a dvEmail TCP SZERVER program futását vagy egyeztessen a cég rendszergazdájával és tegye elérhetővé a portot!");
                                dvemailkuld("galrarel@support.example", "", "PING", "Sikertelen kommunikáció az 1024-es porton a(z) " + myform1.RFoCegnev + " cégnél", u, null, 7200, RFoCegnev, mtax, mEmail, "", "",mCsopTax);

                            }
                        }
                        finally
                        {
                            // Closing the client also closes its stream, on the error paths too.
                            if (c != null) c.Close();
                        }
                    }

                }
                /// <summary>
                /// Formats a date as year, month, day, hour, minute and second with zero padding
                /// and a 24-hour clock, giving 14 digits for four-digit years; OnTimedEvent keeps
                /// the first six digits as yyyyMM for the monthly log name.
                /// </summary>
                public string idobelyeg(DateTime datum)
                {
                    string str = String.Format("{0:yyyyMMddHHmmss}", datum);
                    
                    return str;
                }

        private void hibaJelentese(List<String> szoveg)
        {
            foreach (DataRow drn in dsNaplo1.dtMonitor.Select("(status='ABORTED' or kuldes='HIBA') and (rendezve=0 or rendezve is NULL)"))
            {
               
            }
        }

        /// <summary>
        /// Timer handler that runs the form's periodic work in a fixed order. It handles the
        /// run-file check, the deletion log, the tray icon and the monitor filter, then the early
        /// exit for modes other than TELJES. After that come the version check, the licence and
        /// permission banners, the pending monitor save, the upload, the tax-number queries, and
        /// finally any requested close.
        /// </summary>
        private void OnTimedEvent(Object sender, EventArgs e)
        {
            // The timer is turned off for the whole handler so a slow run, such as NTP, upload or
            // tax lookups, cannot start again on top of itself. It is turned back on however the
            // handler ends, also after an exception.
            aTimer.Enabled = false;
            try
            {

            // lefagyas records that the held run-file stream failed the read probe.
            Boolean lefagyas = false;
            try
            {
                byte[] ba = new byte[2];
                // This is a read probe on the held galrarel.run stream. If the read throws, the
                // stream is treated as broken and the file is recreated.
                fsRun.Read(ba, 0, 2);
            }
            catch
            {
                lefagyas = true;
            }
            if (lefagyas)
            {
                try
                {   
                    // The old handle is closed first so File.Create can reopen the same path. If
                    // Create fails, fsRun stays the closed stream, so the next tick's probe fails
                    // again and the recreate is retried.
                    fsRun.Close(); 
                }
                catch
                {
                }

                try
                {
                    // File.Create truncates any existing galrarel.run and keeps a fresh handle
                    // open.
                    fsRun = File.Create(mszamlaxml_path + "galrarel.run");
                }
                catch
                {
                }

            }

            // Extra tracing to the second log happens only while log2.txt exists in the invoice
            // folder, so creating or deleting that file switches it on or off.
            if (File.Exists(mszamlaxml_path + "log2.txt"))
            {
                dvnaploba2_ir("TIMER elindult", false);
            }

            // When del_old_vege is set, each name in LDelete_oldfiles is written to the log once,
            // then the list and flag are cleared so later ticks do not repeat them.
            if (del_old_vege)
            {

                foreach (string st in LDelete_oldfiles)
                {
                    dvnaploba_ir(st + " törölve", false);
                }
                LDelete_oldfiles.Clear();
                del_old_vege = false;

            }

            try
            { 
             // The same filter as hibaJelentese marks unsettled aborted or failed uploads. Any
             // such row switches the tray icon to the error icon. The icon is set on the window's
             // thread: Mono repaints the tray icon there and throws on a bitmap replaced meanwhile.
             if (dsNaplo1.dtMonitor.Select("(status='ABORTED' or kuldes='HIBA') and (rendezve=0 or rendezve is NULL)").Count() > 0)
                {
                    myform1.Invoke((MethodInvoker)delegate { myform1.notifyIcon1.Icon = galrarel.Properties.Resources.dvnavp2; });
                    // The reminder time is moved forward only when more than 60 minutes have
                    // passed since the last one.
                    if ((DateTime.Now - navhibaErtesito).TotalMinutes > 60)
                    {
                        navhibaErtesito = DateTime.Now;
                    }
                }
              else
                    myform1.Invoke((MethodInvoker)delegate { myform1.notifyIcon1.Icon = galrarel.Properties.Resources.galrarel; });
            }
            catch { }


            // Clearing the binding filter makes every monitor row visible again on each tick.
            bindingSource1.Filter = "";




            // In any mode other than TELJES, the tick only re-reads this month's
            // galrarel_yyyyMM.txt log and returns. The version, licence, upload and tax-number
            // steps below are skipped, and the outer finally still re-enables the timer after this
            // return.
            if (RFoUzemmod != "TELJES")
                {
                
                
                aTimer.Enabled = false;

                string yyyymm = idobelyeg(DateTime.Now).Substring(0, 6);
                ml2_name = mszamlaxml_path + "galrarel_" + yyyymm + ".txt";
                if (File.Exists(ml2_name))
                {
                    naplobol_olvas(ml2_name);
                }
                aTimer.Enabled = true;
                return;


            }



            // The new-version check runs on every full-mode tick, before the licence checks.
            vaneujabbverzio();
            if (File.Exists(mszamlaxml_path + "log2.txt"))
            {
                dvnaploba2_ir("VAN-E új verzió ellenörzése megtörtént!", false);
            }



            // Without a licence, the remaining demo days are recomputed each tick. The delegate
            // runs on the form's thread via Invoke, and that thread waits for the NTP query inside
            // GetNetworkTime, which falls back to the local clock when NTP is unreachable.
            if (myform1.licensz == false)
            {
               

                MethodInvoker mi3 = delegate
                {

                        // Whole-day difference of dates: if DemoValidTo falls on the 10th and
                        // today is the 7th, the result is 3. On or after DemoValidTo the result is
                        // zero or negative, and the else branch withdraws permission.
                        myform1.demonap = (myform1.DemoValidTo.Date - Form1.GetNetworkTime().Date).TotalDays;
                        if (myform1.demonap > 0)
                        {
                            myform1.FocimInfo = " DEMO verzió - még " + myform1.demonap.ToString() + " napig használható";
                        }
                        else
                        {
                            myform1.FocimInfo = " LEJÁRT A 30 NAPOS DEMO";
                            myform1.engedelyezve = false;
                            myform1.nincsengedely_oka = "lejárt a 30 napos DEMO";

                        }
                    myform1.textAlsoSor.Text = "Példa Szoftver Kft. - www.support.example - galrarel@support.example " + myform1.FocimInfo;

                };
                myform1.Invoke(mi3);
            }

            // While permission is off, the connection group box shows the reason in red bold
            // Consolas. Once EddigFuthat has passed, it also asks the user to update (licensed) or
            // register (unlicensed).
            if (myform1.engedelyezve == false)
            {
                MethodInvoker mi3 = delegate
                {
                    myform1.gbKapcsolat.Text = "Kapcsolat nem engedélyezett!";
                    if (myform1.nincsengedely_oka != "")
                    {
                        myform1.gbKapcsolat.Text = myform1.gbKapcsolat.Text + " " + myform1.nincsengedely_oka;
                    }
                    if (DateTime.Now.Date > EddigFuthat && licensz == true)
                    { myform1.gbKapcsolat.Text += " - Frissítse le a GALRAREL-ot!"; }
                    if (DateTime.Now.Date > EddigFuthat && licensz == false)
                    { myform1.gbKapcsolat.Text += " - Regisztrálja a GALRAREL-ot!"; }



                    myform1.gbKapcsolat.ForeColor = Color.Red;
                    myform1.gbKapcsolat.Font = new System.Drawing.Font("Consolas", 13, FontStyle.Bold);
                        


                };
                myform1.Invoke(mi3);

            }

            // A pending monitor save runs before the upload. The flag is cleared only after
            // monitor_mentese returns, so if it throws the flag stays set and a later tick tries
            // again.
            if (monitor_mentes_kell == true)
            {
                monitor_mentese(false);
                monitor_mentes_kell = false;
            }


            // pstatusz guards do_upload against overlapping runs: it is 1 only while an upload
            // runs and is reset in finally even if the upload throws.
            if (pstatusz == 0)
            {
                pstatusz = 1;
                try
                {
                    do_upload();
                }
                finally
                {
                    pstatusz = 0;
                }
            }

            //***ellenörzítt adószámok leválogatása      
            string[] files = new string[0];
            try
            {
                // If the ell folder is missing or unreadable, files stays empty and the loop is
                // skipped.
                files = Directory.GetFiles(mszamlaxml_path + "ell", "dvnava_*.txt");
            }
            catch { }
            // Each dvnava_*.txt request is answered with a TQTaxnumber lookup. The request is
            // deleted and the answer written under the same name minus its last character, so
            // dvnava_12345678.txt becomes dvnava_12345678.tx, which the *.txt pattern no longer
            // picks up.
            foreach (string f in files)
            {


                // This takes at most 8 characters of the name after the last underscore as the tax
                // number, for example dvnava_12345678.txt gives 12345678 and dvnava_1234.txt 1234.
                String eladoadoszam = Path.GetFileNameWithoutExtension(f.Substring(f.LastIndexOf("_") + 1));
                if (eladoadoszam.Length > 8) eladoadoszam = eladoadoszam.Substring(0, 8);
                TQTaxnumber ttt = new TQTaxnumber(eladoadoszam, RCegek.ToArray());
                string line = "";
                List<String> linek = new List<string>();
                // The lookup decides the answer: an error message gives a cannot-be-checked line
                // with the code, a valid number gives name and address plus each Info line, and
                // anything else gives NEM ÉRVÉNYES.
                if (ttt.HibaUzenet != string.Empty)
                { line = eladoadoszam + "; Az adószám nem ellenőrizhető (Hibakód:" + ttt.HibaUzenet + ")"; linek.Add(line); }
                else if (ttt.Ervenyes == true)
                {
                    line = eladoadoszam + "; " + ttt.adozoNeve + ";" + ttt.adozoCime;
                    linek.Add(line);

                    foreach (String info in ttt.Info)
                    {
                        linek.Add(info);
                    }

                }
                else
                { line = eladoadoszam + "; NEM ÉRVÉNYES"; linek.Add(line); }



                //ell fájl-ból kiszedi.
                try
                {
                    // Delete and write each swallow their own failure; if the delete fails, the
                    // request file stays and is looked up again on the next tick.
                    File.Delete(f);
                }
                catch { }
                //és a törlés után helyett rakja a válasz.
                try
                {

                    // Encoding.UTF8 writes a byte-order mark at the start of the answer file.
                    File.WriteAllLines(f.Substring(0, f.Length - 1), linek.ToArray(), System.Text.Encoding.UTF8);
                }
                catch { }

                dvnaploba_ir("Adószám lekérdezés " + f + " fájl miatt.", false);
            }


            // MostIndult is cleared only when a tick gets this far; an early return in non-TELJES
            // mode or an exception leaves it set.
            MostIndult = false;
            }
            finally
            {
                aTimer.Enabled = true;
            }

            // A close request in Kilep is handled after the timer is re-enabled, by invoking Close
            // on the form's thread. The flag is cleared first so a later tick does not close
            // again.
            if (Kilep == true)
            {
                Kilep = false;

                MethodInvoker mii5 = delegate
                {
                    Close();

                };
                myform1.Invoke(mii5);
            }
        }



        /// <summary>
        /// Reports whether a notification with this identifier was written within the last pfreq
        /// minutes, judged by the write times of identifier*.txt files in DVEMAIL under mrootpath,
        /// or under mpath when mrootpath is missing. A pfreq of zero or less never counts as sent,
        /// and any file-system error returns false.
        /// </summary>
        private bool jeleztuk_korabban(String azonosito, int pfreq)
        {

            String exehelye = "";
            bool volt = false;

            try
            {
                if (Directory.Exists(mrootpath))
                    exehelye = mrootpath;
                else
                    exehelye = mpath + "/";

                Directory.CreateDirectory(exehelye + "DVEMAIL");

                //Volt-e már kuldes
                foreach (string f in Directory.GetFiles(exehelye + "DVEMAIL", azonosito + "*.txt"))
                {
                    FileInfo fi = new FileInfo(f);
                    if (pfreq > 0)
                    {
                        if ((DateTime.Now - fi.LastWriteTime).TotalMinutes < pfreq)
                            volt = true;
                    }
                }
            }
            catch { }
            return volt;
        }
        /// <summary>
        /// Builds and sends a notification mail. It returns true when the mail is sent or when a
        /// noemail file in mpath turns mail off, and false when throttled or when sending fails.
        /// The message lines are first saved as DVEMAIL/&lt;identifier&gt;&lt;timestamp&gt;.txt,
        /// which jeleztuk_korabban checks, so the throttle also counts attempts whose send failed.
        /// </summary>
        public bool dvemailkuld(String pcimzett, String psupport, string azonosito, string targy, List<string> puzenet, string[] pmelleklet, int pfreq, String pceg, String padoszam, String pkapemail, string pszamlprg, string pcegkod, string pcsadosz)
        {
            Boolean vagyzero = true;
            string uzenet = "";
            String szamlainfo = "";
            if (File.Exists(mpath + "/noemail") == true)
            { return true; }

            if (pfreq > 0)
            {
                if (jeleztuk_korabban(azonosito, pfreq) == true) { return false; }

            }
            try
            {
                if (Directory.Exists(mrootpath))
                    Directory.CreateDirectory(mrootpath + "DVEMAIL");
                // When mrootpath does not exist, no folder is created and this write throws, so
                // the fallback below writes the copy under mpath instead.
                File.WriteAllLines(mrootpath + "DVEMAIL/" + azonosito + Form1.myform1.idobelyeg(DateTime.Now) + ".txt", puzenet);
            }
            catch { vagyzero = false; }

            if (!vagyzero)
            {
                try
                {
                    Directory.CreateDirectory(mpath + "/DVEMAIL");
                    File.WriteAllLines(mpath + "/DVEMAIL/" + azonosito + Form1.myform1.idobelyeg(DateTime.Now) + ".txt", puzenet);
                }
                catch { }
            }

            szamlainfo = pszamlprg;

            // Mail to either support mailbox gets a fixed salutation; any other recipient is
            // greeted with the company name.
            if (pcimzett == "galrarel2@support.example" || pcimzett == "galrarel@support.example")
            {
                uzenet = "Tisztelt Példa Szoftver Kft !" + "\n" + "\n";
            }
            else { uzenet = "Tisztelt " + pceg + "!" + "\n" + "\n"; }
            uzenet = uzenet + ("Cég adószám    : " + padoszam + "\n");
            if (pcsadosz != "")
            {
                uzenet = uzenet + ("Cég csoport-tag adószáma : " + pcsadosz + "\n");
            }
            uzenet = uzenet + ("Cégnév         : " + pceg + "\n");
            uzenet = uzenet + ("Kapcsolattartó e-mail címe: " + pkapemail + "\n");
            // psupport takes precedence over mSupportEmail; when both are empty the support line
            // is left out.
            if (psupport != "") uzenet = uzenet + ("Support e-mail címe       : " + psupport + "\n");
            else if (mSupportEmail != "") uzenet = uzenet + ("Support e-mail címe       : " + mSupportEmail + "\n");


            uzenet = uzenet + "Gép azonosítója: " + Environment.MachineName + " Op.rendszer: " + getOSInfo() + "\n";


            // The version line is tagged ÉLES when RFoInterfesz equals DElasApi and TESZT
            // otherwise.
            uzenet = uzenet + "GALRAREL Verzió   : " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version + ((RFoInterfesz == Form1.myform1.DElasApi) ? " (ÉLES)" : " (TESZT)") + "\n";
            if (szamlainfo != "")
            {
                uzenet = uzenet + ("Számlázó program : " + szamlainfo + "\n");
            }
            if (pcegkod != "")
            {
                uzenet = uzenet + ("Cégkód         : " + pcegkod + "\n");
            }

            uzenet = uzenet + "Telepítés ideje: "+TelepitesIdeje.ToString("yyyy.MM.dd")+"\n";

            uzenet = uzenet + "WINDOWS felhasználó: " + Environment.UserName + "\n";

            uzenet = uzenet + "\n";
            foreach (string s in puzenet)

                uzenet = uzenet + s + "\n";
            uzenet = uzenet + "\n";


            // The attachment hint is added only for a non-empty array; null and empty arrays both
            // skip it.
            if (pmelleklet != null)
            {
                if (pmelleklet.Length > 0)
                {
                    uzenet = uzenet + "Kérem, ellenőrizze a mellékletet!" + "\n";
                    uzenet = uzenet + "\n";
                }
            }

            uzenet = uzenet + "Üdvözlettel:" + "\n";
            uzenet = uzenet + "A GALRAREL rendszer";


            Attachment data = null;

            List<Attachment> x_data = new List<Attachment>();


            try
            {
                MailMessage msg = new MailMessage();


                SmtpClient smtpc = null;


                // Sending uses SSL on port 26 with the password that beallitott_cim returns for
                // smtpjelszo.
                smtpc = new SmtpClient("mail.support.example");

                if (pmelleklet != null)
                {
                    foreach (string docfile in pmelleklet)
                    {
                        data = new Attachment(docfile);
                        msg.Attachments.Add(data);
                        x_data.Add(data);
                    }
                }



                msg.From = new MailAddress("galrarel@support.example");

                bool voltkoz = false;
                char cc = ';';
                // Recipients are split on semicolons, or on commas when the list has commas but no
                // semicolons. With both present only semicolons split, so A;B,C yields A and B,C.
                if ((!pcimzett.Contains(";")) && (pcimzett.Contains(",")))
                {
                    cc = ',';
                }

                foreach (String ccc in pcimzett.Split(cc).ToArray())
                {
                    // voltkoz records that a support mailbox is already among the recipients. It
                    // is set even when email_szurve drops that recipient because of a known
                    // timeout or closed-connection text.
                    if (ccc == "galrarel@support.example" || ccc == "galrarel2@support.example" || ccc.Contains("galrarel_")) { voltkoz = true; }


                    if (ccc != "" && email_szurve(ccc, uzenet) == false)
                    { msg.To.Add(ccc); }

                }
                
                cc = ';';
                // psupport gets the same splitting rule; a null psupport throws here and the
                // method returns false from the catch.
                if ((!psupport.Contains(";")) && (psupport.Contains(",")))
                {
                    cc = ',';
                }


                foreach (String ccc in psupport.Split(cc).ToArray())
                {

                    if (ccc == "galrarel@support.example" || ccc == "galrarel2@support.example" || ccc.Contains("galrarel_")) { voltkoz = true; }
                    if (ccc != "" && email_szurve(ccc, uzenet) == false)
                    { msg.To.Add(ccc); }

                }




                // The blind copy to the second support mailbox goes out only in live mode, for
                // identifiers other than UZENET, and only when no support address was already
                // listed.
                if (voltkoz == false && azonosito != "UZENET" && RFoInterfesz==DElasApi)
                { msg.Bcc.Add("galrarel2@support.example"); }

                msg.Subject = targy;

                msg.Body = uzenet;

                smtpc.Port = 26;
                smtpc.Credentials = new System.Net.NetworkCredential("galrarel@support.example", beallitott_cim("smtpjelszo", ""));
                smtpc.EnableSsl = true;

                smtpc.Send(msg);
                // Attachments are disposed on both the success and failure paths so the attached
                // files are not left open.
                if (x_data.Count > 0)
                {
                    foreach (Attachment x_d in x_data)
                    {
                        x_d.Dispose();
                    }
                }



                return true;
            }
            catch (System.Exception ex)
            {
                if (x_data.Count>0)
                {
                    foreach (Attachment x_d in x_data)
                    {
                        x_d.Dispose();
                    }
                }



                return false;
            }




        }

        /// <summary>
        /// Returns true, meaning the recipient is skipped, only for the support mailboxes and only
        /// when the text contains 503, 504, or a timeout or closed-connection message in Hungarian,
        /// German or English. Every other recipient always gets the mail.
        /// </summary>
        public bool email_szurve(String pemail,String pszoveg)
        {
            Boolean szures = false;

            if (pemail == "galrarel@support.example" || pemail == "galrarel2@support.example" || pemail.Contains("galrarel_"))
            {
                if (pszoveg.Contains("(504)") || pszoveg.Contains("Bezárták az alapul szolgáló kapcsolatot") ||
                    pszoveg.Contains("(503)") || pszoveg.Contains("Időtúllépés történt a művelet végrehajtása során") || 
                     pszoveg.Contains("Die zugrunde liegende Verbindung wurde geschlossen") || pszoveg.Contains("The operation has timed out") ||
                     pszoveg.Contains("The underlying connection was closed")
                    )
                {
                    szures = true;
                }
            }
            return szures;
        }
        /// <summary>
        /// Builds a semicolon-terminated list of product tags from fixed param.dbf locations.
        /// DVCASSA appears twice when both of its locations exist, and an empty string means none
        /// was found.
        /// </summary>
        private string dvrendszer()
        {
            string str = "";
            if (File.Exists("f:/psz/torzs/param.dbf") || File.Exists("c:/psz/torzs/param.dbf"))
            {
                str = str + "PSZ;";

            }
            if (File.Exists("f:/belker/torzs/param.dbf"))
            {
                str = str + "DVBOOK;";

            }
            if (File.Exists("f:/belker/kker/torzs/param.dbf"))
            {
                str = str + "DVCASSA;";

            }
            if (File.Exists("u:/belker/kker/torzs/param.dbf"))
            {
                str = str + "DVCASSA;";

            }

            return str;
        }

        /// <summary>
        /// Only in live mode, deletes monitor rows whose datum is before the fixed cutoff and
        /// commits with AcceptChanges, so they do not linger as pending deletions. A datum that
        /// cannot be converted throws inside the try, and that row is kept.
        /// </summary>
        private void monitor_delregi()
        {
            DateTime XOSszdatum = new DateTime(2018, 7, 1);

            if (myform1.RFoInterfesz == DElasApi)
            {
                foreach (DataRow dr in myform1.dsNaplo1.dtMonitor.Rows)
                {
                    try
                    {
                        if (Convert.ToDateTime(dr["datum"]) < XOSszdatum)
                        {
                            dr.Delete();
                        }
                    }
                    catch { }
                }
                myform1.dsNaplo1.AcceptChanges();
            }
        }
        /// <summary>
        /// On focus, tints the list and sets HorizontalExtent to the pixel width of the item with
        /// the most characters, so the horizontal scrollbar can reach the end of long lines.
        /// </summary>
        private void lbFeladasok_Enter(object sender, EventArgs e)
        {

            lbFeladasok.BackColor = Color.Beige;

            string longest_value = "";
            foreach (String s in lbFeladasok.Items)
            {
                if (s.Length > longest_value.Length)
                    longest_value = s;
            }
            lbFeladasok.HorizontalExtent = TextRenderer.MeasureText(longest_value, lbFeladasok.Font).Width;
        }


        /// <summary>
        /// Reads Release from the 32-bit registry view under the v4 Client and Full keys, and
        /// returns true when either value is at least 378389.
        /// </summary>
        static bool isdotnet45()
        {
            bool retvan = false;
            using (RegistryKey rkUninstallPath1
            = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Client\"))
            {

                Int32 inst1 = Convert.ToInt32(rkUninstallPath1.GetValue("Release"));
                if (inst1 >= 378389)
                {
                    retvan = true;
                }
            }



            using (RegistryKey rkUninstallPath2
= RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\"))
            {

                Int32 inst2 = Convert.ToInt32(rkUninstallPath2.GetValue("Release"));
                if (inst2 >= 378389)
                {
                    retvan = true;
                }
            }


            return retvan;
        }

        /// <summary>
        /// Opens the tax-payer query window non-modally with the form, the invoice XML folder and
        /// the RID prefix.
        /// </summary>
        private void adószámEllenőrzésToolStripMenuItem_Click(object sender, EventArgs e)
        {
            QTaxPayer qtax = new QTaxPayer(myform1,mszamlaxml_path,mRIDPrefix);
            qtax.Show();
        }
    }
}
