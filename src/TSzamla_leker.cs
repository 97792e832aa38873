/*
 * Runs a background loop that fetches invoice lists for each company folder found under a base
 * path and saves them as one CSV file per day. The constructor loads the company list from each
 * folder's nav.ini and starts a timer. Each tick queries a window from 61 days back to yesterday,
 * writes any new day files, and logs progress as paired .nkg/.nkd files in each company's jtett
 * folder. After a run, only companies whose outbound query reported an error stay in the list, so
 * later ticks retry just those until the date changes and the full list is loaded again.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace galrarel
{
    internal class TSzamla_leker
    {
        /// <summary>
        /// Static, so all instances share this one field, and each constructor call replaces it
        /// with a new timer.
        /// </summary>
        private static System.Timers.Timer aTimer;
        private string mRIDPrefix;
        private string RFoInterfesz;
        private string xmlPath;
        /// <summary>
        /// Time of the last list reload; a tick compares its date part with the current time to
        /// detect a new day.
        /// </summary>
        private DateTime dNapValtas;
        private bool bNapValtas;
        private Form1 myform1;
        /// <summary>
        /// Companies the next run will query: the full list after a reload, then only the ones that
        /// failed.
        /// </summary>
        private List<Company> Cegek;
        /// <summary>
        /// Filled during a run with companies whose outbound query ended in an error; copied into
        /// Cegek at the end of the run.
        /// </summary>
        private List<Company> CegekHibas;
        private DSNaplo.dtMonitorDataTable monData;

        public TSzamla_leker(object sender,string prefx, string interf,string mszamlaxml_path,DSNaplo.dtMonitorDataTable pdata)
        {
            myform1 = (Form1)sender;
            Cegek = new List<Company>();
            CegekHibas = new List<Company>();
            monData = pdata;
            mRIDPrefix = prefx;
            RFoInterfesz = interf;
            xmlPath = mszamlaxml_path;
            dNapValtas = DateTime.Now;
            bNapValtas = false;

            // The list is filled before the timer starts, so the first tick already has companies
            // to query.
            CegFeltoltes();

            aTimer = new System.Timers.Timer();
            aTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnTimedEvent);
            aTimer.AutoReset = true;
            // The first tick fires after one second; OnTimedEvent then raises the interval to half
            // an hour.
            aTimer.Interval = 1000;
            aTimer.Enabled = true;
        }

        /// <summary>
        /// Rebuilds Cegek from the subfolders of xmlPath, one Company per folder. If the folder
        /// list cannot be read, or the form has no allowed tax numbers, the list stays empty.
        /// </summary>
        private void CegFeltoltes()
        {
            string[] lcegek = { };
            bool bHiba = false;
            Cegek.Clear();
            try
            {
                // On failure lcegek stays empty and bHiba skips the whole loop.
                lcegek = System.IO.Directory.GetDirectories(xmlPath);
            }
            catch (Exception)
            {
                bHiba = true;
            }

            if (!bHiba)
            {
                // Only the count is checked here; the folders are not matched against the entries
                // of this list.
                if (myform1.EngedelyezettAdoszamok.Count > 0)
                {
                    foreach (string sPath in lcegek)
                    {
                        int i;
                        // Only folders whose last name part parses as an Int32 (for example
                        // ".../12345678", not ".../abc") and that contain nav.ini are used.
                        if ((Int32.TryParse(sPath.Substring(sPath.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1), out i)) && (System.IO.File.Exists(sPath + "/nav.ini")))
                        {
                            Company ujceg = new Company();
                            try
                            {
                                IniFile myIni = new IniFile(sPath + "/nav.ini");
                                string tax = myIni.IniReadValue("connection", "tax");
                                // Substring throws if tax has fewer than 8 characters; the catch
                                // below then skips this company.
                                tax = tax.Substring(0, 8);
                                string grouptax = myIni.IniReadValue("connection", "grouptax");
                                // With a group tax number the two values swap: tax "12345678-2-41"
                                // and grouptax "87654321-5-44" give adoszam "87654321" and
                                // csopadoszam "12345678". Without one, csopadoszam is the empty
                                // value read from the file.
                                if (grouptax != string.Empty)
                                {
                                    string clv = tax;
                                    grouptax = grouptax.Substring(0, 8);
                                    tax = grouptax;
                                    grouptax = clv;
                                }

                                string name = myIni.IniReadValue("connection", "name");
                                string email = myIni.IniReadValue("connection", "email");
                                string semail = myIni.IniReadValue("connection", "semail");
                                string megrendelo = myIni.IniReadValue("connection", "megrendelo");
                                string user = myIni.IniReadValue("connection", "user");
                                string password = myIni.IniReadValue("connection", "password");
                                // Only non-empty values are decrypted, so a missing key leaves the
                                // field empty.
                                if (password != string.Empty)
                                {
                                    password = StringCipher.Decrypt(password, "CIPHER_KEY_PLACEHOLDER");
                                }
                                string signkey = myIni.IniReadValue("connection", "signkey");
                                if (signkey != string.Empty)
                                {
                                   signkey = StringCipher.Decrypt(signkey, "CIPHER_KEY_PLACEHOLDER");
                                }
                                string exchangekey = myIni.IniReadValue("connection", "exchangekey");
                                if (exchangekey != string.Empty)
                                {
                                    exchangekey = StringCipher.Decrypt(exchangekey, "CIPHER_KEY_PLACEHOLDER");
                                }
                                string email_stop1 = myIni.IniReadValue("connection", "email_stop1");
                                string email_stop2 = myIni.IniReadValue("connection", "email_stop2");

                                string enable = myIni.IniReadValue("connection", "enable");

                                string autklxml = myIni.IniReadValue("param", "autklxml");
                                // Any value other than "1", including a missing one, leaves the
                                // flag false.
                                ujceg.AutoOutgoingXml = false;
                                if (autklxml == "1")
                                {
                                    ujceg.AutoOutgoingXml =true;
                                }
                                string autblxml = myIni.IniReadValue("param", "autblxml");
                                ujceg.AutoIncomingXml = false;
                                if (autblxml == "1")
                                {
                                    ujceg.AutoIncomingXml = true;
                                }

                                ujceg.adoszam = tax;
                                ujceg.csopadoszam = grouptax;
                                ujceg.email = email;
                                ujceg.CompanyName = name;
                                ujceg.semail = semail;
                                ujceg.user = user;
                                ujceg.password = password;
                                ujceg.exchangekey = exchangekey;
                                ujceg.signkey = signkey;
                                // The trailing slash lets later code append folder and file names
                                // directly.
                                ujceg.rootpath = sPath + "/";
                                ujceg.enable = enable;
                                // These flags are only ever set to true here; otherwise they keep
                                // the Company default.
                                if (email_stop2 == "1")
                                {
                                    ujceg.email_stop2 = true;
                                }
                                if (email_stop1 == "1")
                                {
                                    ujceg.email_stop1 = true;
                                }
                                Cegek.Add(ujceg);
                            }
                            catch (Exception)
                            {
                                // Any exception while reading this folder drops the company, and
                                // the loop moves on to the next folder.
                                bHiba = true;
                            }
                        }
                    }
                }
            }
        }


        private void OnTimedEvent(Object source, System.Timers.ElapsedEventArgs e)
        {
            // The timer stays off while a run is working, so a slow run can never overlap the next
            // tick. The first tick comes after one second, and each later one comes half an hour
            // after the previous run ends, also when the run ended with an exception.
            aTimer.Enabled = false;
            aTimer.Interval = 1800000; //1000*60*30 kb. fél óra
            // Cleared at the start of each tick so only failures from this run are retried.
            CegekHibas.Clear();

            // A change in the first 8 characters of the timestamp counts as a new day and reloads
            // every company, which undoes the trimming of Cegek by the previous run.
            if (myform1.idobelyeg(DateTime.Now).Substring(0, 8) != myform1.idobelyeg(dNapValtas).Substring(0, 8))
            {
                bNapValtas = true;
                dNapValtas = DateTime.Now;
                CegFeltoltes();
            }

            try
            {
                // patir is false, so days that already have a CSV file are not written again.
                Szamlakat_leker(DateTime.Now.AddDays(-61), DateTime.Now.AddDays(-1),false);
            }
            finally
            {
                aTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Queries each company in Cegek over [pkezd, pvege] and writes one CSV per returned day
        /// that has no file yet, or per day when patir is true. It ends by replacing Cegek with the
        /// companies that failed.
        /// </summary>
        private void Szamlakat_leker(DateTime pkezd, DateTime pvege, bool patir)
        {
            string cp;
            int napihiba = 0;
            string ido_jelzo = "";

            foreach (Company ceg in Cegek)
            {
                napihiba = 0;
                // Companies for which the form's voltma_lekercsv returns true are skipped in this
                // run.
                if (!myform1.voltma_lekercsv(ceg.adoszam))
                {
                    ido_jelzo = myform1.idobelyeg(DateTime.Now);
                    if (!System.IO.Directory.Exists(ceg.rootpath + "jtett"))
                    {
                        try
                        {
                            System.IO.Directory.CreateDirectory(ceg.rootpath + "jtett"); //naplo
                        }
                        catch
                        {
                            // A company skipped here is not added to CegekHibas, so it is not
                            // retried until the next reload.
                            continue;
                        }
                    }
                    try
                    {
                        // Each log entry is a .nkg text file plus a .nkd file with the same name;
                        // two entries with the same timestamp overwrite each other.
                        System.IO.File.WriteAllText(ceg.rootpath + "jtett/nkg_" + ceg.adoszam + "_" + ido_jelzo + ".nkg", "Számlák lekérdezése elindult...", System.Text.Encoding.UTF8);
                        System.IO.File.WriteAllText(ceg.rootpath + "jtett/nkg_" + ceg.adoszam + "_" + ido_jelzo + ".nkd", "OK");
                    }
                    catch
                    {
                        continue;
                    }

                    // The inbound query runs, but its results are not written or checked here.
                    if (ceg.AutoIncomingXml)
                    {
                        CQID blcq = new CQID((object)myform1, mRIDPrefix, ceg.adoszam, ceg.user, ceg.password, ceg.signkey, pkezd, pvege, monData, RFoInterfesz, true);
                        blcq.Direction = "INBOUND";
                        blcq.Indit();
                    }

                    // Runs when the form enables it for all companies or this company has
                    // AutoOutgoingXml; only this branch can add the company to CegekHibas.
                    if ((myform1.AutInvQuery)||(ceg.AutoOutgoingXml))
                    {

                        CQID cq = new CQID((object)myform1, mRIDPrefix, ceg.adoszam, ceg.user, ceg.password, ceg.signkey, pkezd, pvege, monData, RFoInterfesz, ceg.AutoOutgoingXml);
                        cq.Direction = "OUTBOUND";
                        cq.Indit();
                        ido_jelzo = myform1.idobelyeg(DateTime.Now);
                        // Logs the number of day lists the outbound query returned.
                        System.IO.File.WriteAllText(ceg.rootpath + "jtett/nkg_" + ceg.adoszam + "_" + ido_jelzo + ".nkg", cq.ln.Count.ToString() + " nap lekérve.", System.Text.Encoding.UTF8);
                        System.IO.File.WriteAllText(ceg.rootpath + "jtett/nkg_" + ceg.adoszam + "_" + ido_jelzo + ".nkd", "OK");

                        if (cq.ln.Count > 0)
                        {
                            //*** fájl kiirás
                            foreach (CDateList cd in cq.ln)
                            {
                                // The folder is szamla/<first four characters of
                                // datum>/<characters 4–5 of datum with dashes removed>, which
                                // nests each day under year and month folders.
                                cp = ceg.rootpath + "szamla/" + cd.datum.Substring(0, 4) + "/" + cd.datum.Replace("-", "").Substring(4, 2);
                                try
                                {
                                    System.IO.Directory.CreateDirectory(cp);
                                    string cegname = "";
                                    // Given the swap in CegFeltoltes, this is the 8-character tax
                                    // value from nav.ini whether or not a group tax number is set.
                                    if (ceg.csopadoszam==""){cegname = ceg.adoszam;}
                                    else { cegname = ceg.csopadoszam; }
                                    if (System.IO.File.Exists(cp + "/szamlak_" + cegname + "_" + cd.datum.Replace("-", "") + ".csv"))
                                    {
                                        // An existing day file is overwritten only when patir is
                                        // true; otherwise it is left as is and not counted.
                                        if (patir)
                                        {
                                            System.IO.File.WriteAllLines(cp + "/szamlak_" + cegname + "_" + cd.datum.Replace("-", "") + ".csv", cd.lista.ToArray());
                                            // Counts the day files written in this run; this
                                            // number is what the summary log reports.
                                            napihiba++;
                                        }
                                    }
                                    else
                                    {
                                        System.IO.File.WriteAllLines(cp + "/szamlak_" + cegname + "_" + cd.datum.Replace("-", "") + ".csv", cd.lista.ToArray());
                                        napihiba++;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // A day that could not be saved counts as an error below, so
                                    // the company is queried again.
                                    cq.hiba_uzenet = ex.Message;
                                }
                            }
                        }
                        ido_jelzo = myform1.idobelyeg(DateTime.Now);
                        // An error message, set by the query or by a failed file write above,
                        // takes precedence over the count and marks the company for retry.
                        if (cq.hiba_uzenet != "")
                        {
                            System.IO.File.WriteAllText(ceg.rootpath + "jtett/nkv_" + ceg.adoszam + "_" + ido_jelzo + ".nkg", "HIBA : " + cq.hiba_uzenet, System.Text.Encoding.UTF8);
                            System.IO.File.WriteAllText(ceg.rootpath + "jtett/nkv_" + ceg.adoszam + "_" + ido_jelzo + ".nkd", "OK");
                            // Set to -1 only for the error case; the value is not read after this
                            // point.
                            napihiba = -1;
                            CegekHibas.Add(ceg);
                        }
                        else if (napihiba == 0)
                        {
                            // Reached when every returned day already had a file, or no days were
                            // returned.
                            System.IO.File.WriteAllText(ceg.rootpath + "jtett/nkv_" + ceg.adoszam + "_" + ido_jelzo + ".nkg", "Az utolsó lekérdezés óta új számla nem készült. (" + ceg.adoszam + ")", System.Text.Encoding.UTF8);
                            System.IO.File.WriteAllText(ceg.rootpath + "jtett/nkv_" + ceg.adoszam + "_" + ido_jelzo + ".nkd", "OK");
                        }
                        else
                        {
                            System.IO.File.WriteAllText(ceg.rootpath + "jtett/nkv_" + ceg.adoszam + "_" + ido_jelzo + ".nkg", napihiba.ToString() + " nap számláinak lekérdezése a NAV-tól megtörtént. (" + ceg.adoszam + ")", System.Text.Encoding.UTF8);
                            System.IO.File.WriteAllText(ceg.rootpath + "jtett/nkv_" + ceg.adoszam + "_" + ido_jelzo + ".nkd", "OK");
                        }
                    }
                }
            }

            // Companies that succeeded, were skipped, or ran only the inbound query are dropped
            // here, and half an hour later only the failed ones are queried again.
            Cegek.Clear();
            foreach (Company ceg in CegekHibas)
            {
                Cegek.Add(ceg);
            }
        }
    }
}
