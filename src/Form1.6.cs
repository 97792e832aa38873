/*
 * Converts invoice XML files in the 2013 szamla schema into InvoiceData documents of the NAV OSA
 * 3.0 data schema, writing one output file per invoice into the jtendo folder under mrootpath.
 * offxml2online takes the *.xml files of the RRegiXmlPath folder oldest first. A path held in
 * zaroltXml is only tested and re-archived. Any other file is checked through validxml and
 * nav2016_check, and the messages they leave in elemList decide whether it is passed on unchanged,
 * reported, converted, or both reported and converted. Conversion copies header, parties, lines,
 * product fees and totals into a new tree, taking many extra values from XML comments in tag form
 * such as <orszagkod>HU</orszagkod>. Problems become text files in hiba, HIBA rows in
 * myform1.dsNaplo1.dtMonitor and lines of one report emailed at the end, after which each input
 * file still in place is archived into a dated folder or flagged in zaroltXml, a set that this
 * code changes only through myform1.Invoke.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Xml;
using System.Reflection;
using System.Management;
using System.Windows.Forms;
using System.Data;
using System.CodeDom.Compiler;
using System.Threading;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Net.Http;
using System.Linq;

namespace galrarel
{
    public partial class Form1 : Form
    {

        /// <summary>
        /// Runs one full pass over the input folder and returns nothing. Its results are files in
        /// jtendo and hiba, rows in dtMonitor, log calls and at most one summary email. A failure
        /// inside one invoice's conversion is caught and recorded for that invoice only. A failure
        /// while reading the embedded resource, or inside the conversion catch itself, propagates
        /// to the caller. State carries over between calls through zaroltXml and the
        /// software-identity fields filled from comments, so one call can change how the next call
        /// treats a file.
        /// </summary>
        private static void offxml2online()
        {
            //elemenként beolvasás

            XmlDocument adoc, conversdoc;

            //hibanaplófájl
            string hibalogfile = "konvhiba_" + string.Format("{0:yyyyMMddHHmmss}",DateTime.Now);
            string mmretsz = mrootpath + "hiba/" + hibalogfile + ".txt";
            // elemList holds the schema and check messages of the file being processed. It is
            // cleared at the start of each file, and whether it is empty decides if that file is
            // converted, reported, or both.
            List<string> elemList;
            // hibasfilelist grows across all files of the call and becomes the attachment list of
            // the final email. It holds the paths of input files that produced schema or
            // conversion errors, each at most once, plus the path of the summary report file.
            List<string> hibasfilelist = new List<string>();

            elemList = new List<string>();
            char cDecsep = Convert.ToChar(System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            // Progress text for each phase goes through dvnaploba_ir. The same call marks the
            // schema check, the start of conversion and the start of XML building further on.
            dvnaploba_ir("nav2016 konvertálás séma beolvasás ..", false);

            // conversdoc is filled from an XML resource embedded in the executing assembly. The
            // lookup uses the exact, case-sensitive manifest name given on the next line.
            conversdoc = new XmlDocument();
            // GetManifestResourceStream returns null when no resource has that name, and the
            // StreamReader constructor then throws ArgumentNullException. That exception leaves
            // the method before any input file is listed, moved or logged.
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("galrarel.nav2016.xml"))
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    string recsvfile = reader.ReadToEnd();
                    // The whole resource is read into one string and parsed with LoadXml.
                    // Malformed content throws XmlException here and, like a missing resource,
                    // aborts the entire call rather than a single file.
                    conversdoc.LoadXml(recsvfile);
                    //megyünk tovább
                    reader.Close();
                }
            }
            

            //létrehozunk egy tömböt, amiben a régi StorniReason,ModifyReason,TaxExemption kódokat a képernyőn megjelenített szövegekhez fordítjuk (lásd https://github.com/nav-gov-hu/Online-Invoice/blob/master/src/common/base.xsd)
            Dictionary<string, string> DicReasons = new Dictionary<string, string>();

            // DicReasons turns a case code taken from an adoment_hiv comment into the text written
            // into the reason element next to the case element. The branches below look a code up
            // with the indexer only after finding it in one of the two code lists, and every
            // member of those lists is a key here, so those lookups always find a value.
            // Dictionary.Add throws ArgumentException on a duplicate key, so adding an existing
            // code a second time would stop every call at this point.
            DicReasons.Add("AAM", "Alanyi adómentes");
            DicReasons.Add("TAM", "tárgyi adómentes ill. a tevékenység közérdekű vagy speciális jellegére tekintettel adómentes");
            DicReasons.Add("KBAET", "adómentes Közösségen belüli termékértékesítés, új közlekedési eszköz nélkül ");
            DicReasons.Add("KBAUK", "adómentes Közösségen belüli új közlekedési eszköz értékesítés");
            DicReasons.Add("EAM", "adómentes termékértékesítés a Közösség területén kívülre(termékexport harmadik országba)");
            DicReasons.Add("NAM", "egyéb nemzetközi ügyletekhez kapcsolódó jogcímen megállapított adómentesség");

            // These codes are also listed in DicReasonsAfaTvHatalyonKivul below and end up inside
            // vatOutOfScope instead of vatExemption.
            DicReasons.Add("ATK", "Áfa tárgyi hatályán kívül / Outside the scope of VAT");
            DicReasons.Add("EUFAD37", "Áfa tv. 37. §-a alapján másik tagállamban teljesített, fordítottan adózó ügylet");
            DicReasons.Add("EUFADE", "Másik tagállamban teljesített, nem az Áfa tv. 37. §-a alá tartozó, fordítotttan adózó ügylet");
            DicReasons.Add("EUE", "Másik tagállamban teljesített, nem fordítottan adózó ügylet");
            DicReasons.Add("HO", "Harmadik országban teljesített ügylet");

            //3.0-ban már lehet REFUNDABLE_VAT,NOREFUNDABLE_VAT és tranzakció szintig leérve kötelező -> kódolt
            DicReasons.Add("REFUNDABLE_VAT", "az áfa felszámítása a 11.vagy 14. § alapján történt és az áfát a számla címzettjének meg kell térítenie");
            DicReasons.Add("NOREFUNDABLE_VAT", "az áfa felszámítása a 11.vagy 14. § alapján történt és az áfát a számla címzettjének nem kell megtérítenie");
            
            //3.0-ban hiányzott, tranzakció szintig leérve kötelező itt is
            DicReasons.Add("AMUNKNOWN", "3.0 előtti számlára hivatkozó, illetve előzmény nélküli módosító és sztornó számlák esetén használható, ha nem megállapítható az érték");
            DicReasons.Add("THKUNKNOWN", "3.0 előtti számlára hivatkozó, illetve előzmény nélküli módosító és sztornó számlák esetén használható, ha nem megállapítható az érték");
            DicReasons.Add("AFAEUNKNOWN", "3.0 előtti számlára hivatkozó, illetve előzmény nélküli módosító és sztornó számlák esetén használható, ha nem megállapítható az érték");

            // Membership in this list selects the vatExemption branch when a line or rate group
            // has no usable VAT percentage. The code then becomes the case element and its
            // DicReasons text becomes the reason element. Example: an adoment_hiv of TAM with an
            // adokulcs of 0 gives case TAM and the TAM text.
            List<string> DicReasons13bekezdes = new List<string>();
            DicReasons13bekezdes.Add("AAM");
            DicReasons13bekezdes.Add("TAM");
            DicReasons13bekezdes.Add("KBAET");
            DicReasons13bekezdes.Add("KBAUK");
            DicReasons13bekezdes.Add("EAM");
            DicReasons13bekezdes.Add("NAM");
            DicReasons13bekezdes.Add("AMUNKNOWN"); //ezzel a kóddal is tartozik a 13 bekezdéshez

            // Membership here selects vatOutOfScope. This list is tested only after the exemption
            // list did not match, and no code appears in both lists, so the order of the two tests
            // does not change the result.
            List<string> DicReasonsAfaTvHatalyonKivul = new List<string>();
            DicReasonsAfaTvHatalyonKivul.Add("ATK");
            DicReasonsAfaTvHatalyonKivul.Add("EUFAD37");
            DicReasonsAfaTvHatalyonKivul.Add("EUFADE");
            DicReasonsAfaTvHatalyonKivul.Add("EUE");
            DicReasonsAfaTvHatalyonKivul.Add("HO");
            DicReasonsAfaTvHatalyonKivul.Add("THKUNKNOWN");

            List<string> DicReasonsThisCanBetVatContentToo = new List<string>();
            DicReasonsThisCanBetVatContentToo.Add("REFUNDABLE_VAT");
            DicReasonsThisCanBetVatContentToo.Add("NOREFUNDABLE_VAT");
            DicReasonsThisCanBetVatContentToo.Add("AFAEUNKNOWN");

            dvnaploba_ir("nav2016 konvertálás indul ..", false);

            // javalista is the body of the single report for the whole call. Blocks are appended
            // per failing file and per failing invoice, and the list is written to a file and
            // emailed at the end only when it is not empty.
            List<string> javalista = new List<string>();
            // aktXmlLista2016 stays empty when the folder listing fails. Both the conversion loop
            // and the final archive loop then do nothing, while the monitor save, monitor archive
            // and email steps still run.
            List<string> aktXmlLista2016 = new List<string>();
            try
            {
                // Full paths of the *.xml files directly inside mrootpath plus RRegiXmlPath are
                // ordered by last write time, oldest first, so invoices are converted and logged
                // in the order their files were last written. The listing is taken once, so a file
                // that arrives during the call waits for the next call.
                aktXmlLista2016 = new DirectoryInfo(mrootpath + myform1.RRegiXmlPath).GetFiles("*.xml")
                .OrderBy(f => f.LastWriteTime)
                .Select(x => x.FullName).ToList();
            }
            catch
            {

            }            
            // Each file follows one of three paths. A file flagged in zaroltXml is only
            // re-archived. A file marked NAV2018XML is moved to jtendo unchanged. Every other file
            // is checked, possibly reported, and converted.
            foreach (string xmlfile in aktXmlLista2016)
            {//minden XML-re
                // zaroltXml holds paths flagged earlier because they could not be moved, and such
                // a file is never converted in this call. Its movability is tested by renaming it
                // into the hiba folder. When that works, it is renamed back and archived.
                if (zaroltXml.Contains(xmlfile))
                {
                    // yymmddhhind is taken once so that the test rename and the rename back use
                    // the same target name.
                    string yymmddhhind = myform1.idobelyeg(DateTime.Now);
                    try
                    {
                        // File.Move throws if the file is still held open or the target name
                        // already exists. That sends control to the catch that skips the file
                        // while leaving its flag in zaroltXml.
                        File.Move(xmlfile, mrootpath + "hiba/zarolt_" + yymmddhhind + ".xml");
                        // The source path being gone confirms that the rename succeeded, so
                        // nothing holds the file any more.
                        if (!File.Exists(xmlfile))
                        {
                            // Every change to zaroltXml goes through myform1.Invoke, so it runs on
                            // the form's thread and the caller waits until it is done. Reads such
                            // as Contains are made directly on the calling thread.
                            myform1.Invoke((MethodInvoker)(() => { zaroltXml.Remove(xmlfile); })); //visszatesszük
                            // Moving it back restores the original path that the archive step
                            // below expects. If this move throws, the outer catch skips the file,
                            // which then stays under its zarolt_ name in hiba.
                            File.Move(mrootpath + "hiba/zarolt_" + yymmddhhind + ".xml", xmlfile); //visszatesszük
                                                                                                          //archiválás
                            DateTime aktdat = DateTime.Now;
                            // Only the date part is kept, so all files archived on one day share
                            // one yyyy/MM/dd folder.
                            aktdat = aktdat.Date;
                            // Fixed positions of the yyyyMMdd text split it into four-digit year,
                            // two-digit month and two-digit day, the three folder levels of the
                            // archive path.
                            string yymmdd = aktdat.ToString("yyyyMMdd");
                            string datev = yymmdd.Substring(0, 4);
                            string datem = yymmdd.Substring(4, 2);
                            string dated = yymmdd.Substring(6, 2);
                            // Example: a date of 2024-03-07 gives .../<RRegiXmlPath>/2024/03/07/.
                            string ujmappa = mrootpath + myform1.RRegiXmlPath + "/" + datev + "/" + datem + "/" + dated + "/";
                            // fajlnev keeps only the text after the last
                            // Path.DirectorySeparatorChar, which is the bare file name for paths
                            // returned by DirectoryInfo.GetFiles.
                            string fajlnev = xmlfile.Substring(xmlfile.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                            try
                            {
                                // An archived file of the same name is renamed first, with the
                                // idobelyeg stamp before .xml, so the incoming copy never
                                // overwrites it. Example: a.xml already in the day folder becomes
                                // a_ followed by the stamp and .xml.
                                if (File.Exists(ujmappa + fajlnev))
                                {
                                    // The last four characters are dropped on the assumption that
                                    // the name ends in .xml, the extension the listing filtered
                                    // on.
                                    File.Move(ujmappa + fajlnev, ujmappa + fajlnev.Substring(0, fajlnev.Length - 4) + "_" + myform1.idobelyeg(DateTime.Now) + ".xml"); //a régit elnevezzük, hogy ne legyen felülírás
                                }
                                // If the source no longer exists, nothing is archived and
                                // zaroltXml keeps its current state for this path.
                                if (File.Exists(xmlfile))
                                {
                                    //ha van archive könyvtár és a fájl még mindig fent van, akkor csak archiváljuk és nem küldjük fel
                                    if (!Directory.Exists(ujmappa))
                                    {
                                        // CreateDirectory builds every missing level of the dated
                                        // path in one call and does nothing for levels that
                                        // already exist.
                                        Directory.CreateDirectory(ujmappa);
                                    }
                                    // File.Move into the day folder is the archive step. It throws
                                    // when the target exists or the source cannot be moved, which
                                    // leads to the catch below.
                                    File.Move(xmlfile, ujmappa + fajlnev); //archiválás
                                    // The flag in zaroltXml mirrors whether the source path still
                                    // exists after the move: a path still present is flagged, and
                                    // a path that is gone has any flag cleared.
                                    if (File.Exists(xmlfile))
                                    {
                                        if (!zaroltXml.Contains(xmlfile))
                                        {
                                            myform1.Invoke((MethodInvoker)(() => { zaroltXml.Add(xmlfile); })); //megjelöljük hogy hibás
                                        }
                                    }
                                    else
                                    {
                                        if (zaroltXml.Contains(xmlfile))
                                        {
                                            myform1.Invoke((MethodInvoker)(() => { zaroltXml.Remove(xmlfile); }));
                                        }
                                    }
                                }
                            }
                            catch (Exception ax)
                            {
                                // The log entry names the file, the archive phase and the
                                // exception text. The file is then flagged so that later calls try
                                // it again through the locked-file branch.
                                string[] parameters = { xmlfile, " archiválási hiba ", ax.Message };
                                naploba_ir("F", "NAV2016", parameters);
                                if (!zaroltXml.Contains(xmlfile))
                                {
                                    myform1.Invoke((MethodInvoker)(() => { zaroltXml.Add(xmlfile); })); //megjelöljük hogy hibás
                                }
                            }
                        }
                    }
                    catch
                    {
                        // A failing test rename skips the file for this call. Its flag stays in
                        // zaroltXml, so the next call repeats the test.
                        continue; //már el van nevezve egy másik 
                    }
                    // Locked files end here whether or not archiving worked. They never reach
                    // validation or conversion in the same call.
                    continue; //ez a fájl zárolva van
                }
                // aktelem is the 1-based index of the next invoice to be saved from this file. It
                // names the output files and fills the tetel column of monitor rows.
                int aktelem = 1;
                // hibakSzama is reset for every file, and its value goes into the schema-error log
                // text below.
                hibakSzama = 0;
                // onlydir becomes the bare file name without its extension. Example: a path ending
                // in \szla01.xml gives szla01, which prefixes the error files and the jtendo
                // output names.
                string onlydir = xmlfile.Substring(xmlfile.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                onlydir = onlydir.Substring(0, onlydir.Length - 4);
                string[] parameters2 = new string[2];
                // Both lists are cleared per file so that messages from the previous file do not
                // leak into this file's verdict.
                elemList.Clear();
                // MHibaLista is emptied before validxml runs, so everything it holds afterwards
                // belongs to this file.
                myform1.MHibaLista.Clear();

                dvnaploba_ir("nav2016 konvertálás séma ellenőrzés", false);
                //Először sémaellenőrzés
                validxml("http://schemas.nav.gov.hu/2013/szamla", myform1.mpath + "/tmp/szamla.xsd", xmlfile);

                // The schema messages are copied in order, so they lead the list ahead of anything
                // nav2016_check adds.
                foreach (string smahiba in myform1.MHibaLista)
                {
                    elemList.Add(smahiba);
                }
                // nav2016_check receives elemList itself, so it works on the same list. The
                // NAV2018XML and ROOTXMLNS markers tested next are read from this list after both
                // calls.
                nav2016_check(xmlfile, elemList);

                // A NAV2018XML marker means the file is not converted. It is handed on unchanged
                // instead.
                if (elemList.Contains("NAV2018XML"))
                {
                    //átmoszuk a jtendo mappába
                    try
                    {
                        // The file goes unchanged to mrootpath/jtendo under its own name.
                        // File.Move throws if a file of that name is already there.
                        File.Move(xmlfile, mrootpath + "/jtendo/" + onlydir + ".xml");
                        //monitor frissítés
                        parameters2 = new string[] { onlydir + " - A -" };
                        // The monitor log entry carries the base name followed by a marker that
                        // distinguishes this pass-through from a converted file.
                        naploba_ir("F", "NAV2016", parameters2);
                        continue; //kihagyjuk a feldolgozásból
                    }
                    catch
                    {
                        // When the move fails, the file stays in the input folder, is not
                        // converted, and is archived by the final loop.
                        continue; //már el van nevezve egy másik 
                    }
                }
                // ROOTXMLNS flags a root element lacking its namespace description. By itself it
                // does not stop conversion.
                if (elemList.Contains("ROOTXMLNS"))
                {
                    // When the missing root namespace is the only problem, the list is cleared so
                    // the file is treated as error-free. A separate notice email is sent instead.
                    if (elemList.Count() == 1)
                    { //csak ez a hiba
                        elemList.Clear();
                        //hibajelzi ilyen sémahibára, hogy elírá lett a SchemaLocation, de azért feldolgozta
                        List<string> letoltEmaillista = new List<string>();
                        // The notice lines name the file, say that conversion still goes ahead,
                        // and show the expected root element with its namespace and
                        // schemaLocation.
                        letoltEmaillista.Add("A " + xmlfile + "-ben hiányos a ROOT TAG (szamlak) séma leírása, ezért az xml séma-ellenőrzése így a GALRAREL-val nem lehetséges!");
                        letoltEmaillista.Add("Ez a hiányosság nem akadályozza, hogy a számla felkerüljön a NAV-hoz, viszont javasoljuk, hogy");
                        letoltEmaillista.Add("pótolja a hiányos sémaleírást a számla XML-jében!");
                        letoltEmaillista.Add("A számlázó program által készített XML-ben a ROOT elem helyesen: ");
                        letoltEmaillista.Add("<szamlak xmlns=\"http://schemas.nav.gov.hu/2013/szamla\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:schemaLocation=\"http://schemas.nav.gov.hu/2013/szamla szamla.xsd\">");
                        letoltEmaillista.Add("");
                        letoltEmaillista.Add("Kérjük, hogy javítsa a számlázó programban a ROOT elemet!");
                        // dvemailkuld gets the sender and support addresses, a ROOTXMLNS key, a
                        // subject naming mTaxName and the notice lines. The file then continues to
                        // conversion with an empty elemList.
                        myform1.dvemailkuld(mEmail, mSupportEmail, "ROOTXMLNS", "Hibás NAV 2016 XML fájl a " + mTaxName + " cégnél", letoltEmaillista, null, 1440, mTaxName, mtax, mEmail, "", "", mCsopTax);
                    }
                    else
                    {
                        // When other messages exist, only the marker is dropped, because it alone
                        // would not block conversion. The remaining messages still make elemList
                        // non-empty.
                        elemList.Remove("ROOTXMLNS"); //eltávolítjuk, mert nem tilt
                        // Inserting at index 0 three times in reverse order leaves the lines
                        // reading top to bottom: the missing-description notice, the heading, then
                        // the correct root element, followed by the original messages.
                        elemList.Insert(0, "<szamlak xmlns=\"http://schemas.nav.gov.hu/2013/szamla\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:schemaLocation=\"http://schemas.nav.gov.hu/2013/szamla szamla.xsd\">");
                        elemList.Insert(0, "A ROOT elem helyesen:");
                        elemList.Insert(0,"Hiányos a ROOT TAG (szamlak) séma leírása. Az xml séma-ellenőrzése nem lehetséges!");
                    }
                }
                //monitor frissítés
                parameters2 = new string[] { onlydir };
                // This log entry with just the base name is made for every file that reaches this
                // point, with or without errors.
                naploba_ir("F", "NAV2016", parameters2);

                // A non-empty elemList means the file has messages. A text file is written, a HIBA
                // row goes into dtMonitor, and the messages join javalista. The file may still be
                // converted below if RHibasJelent is set.
                if (elemList.Count > 0)
                {
                    //felírjuk a hibafájlt
                    try
                    {
                        // CreateDirectory does nothing if hiba exists. The empty catch keeps a
                        // folder problem from stopping here, leaving WriteAllLines below to fail
                        // and skip the file.
                        Directory.CreateDirectory(mrootpath + "hiba");
                    }
                    catch { }
                    // The error file name is trh, the base name, an underscore and the first eight
                    // characters of the idobelyeg stamp. Whenever those characters repeat for the
                    // same input name, the same file name is built again.
                    string hibafajlnev = "trh" + onlydir + "_" + myform1.idobelyeg(DateTime.Now).Substring(0, 8) + ".txt"; //ez lesz a mail csatolmány neve
                    string hibafajl = mrootpath + "/hiba/" + hibafajlnev;
                    try
                    {
                        // The lines are written in code page 852 and replace any earlier content
                        // of a file with the same name.
                        File.WriteAllLines(hibafajl, elemList.ToArray(), Encoding.GetEncoding(852));
                    }
                    catch
                    {
                        // If the error file cannot be written, the file is skipped entirely: it
                        // gets no monitor row, is not attached or converted, and is archived by
                        // the final loop.
                        continue; //nem tud a hiba listára írni
                    }
                    // The input path itself, not the trh file, is listed as an attachment of the
                    // final email.
                    hibasfilelist.Add(xmlfile);

                    //monitor frissítése
                    DataRow dr5;
                    // The HIBA row records the schema failure of the whole file in the monitor
                    // table, separately from any per-invoice conversion rows added later.
                    dr5 = myform1.dsNaplo1.dtMonitor.NewRow();

                    dr5["adoszam"] = mtax;
                    // Dates in the row use dotted yyyy.MM.dd forms. keltezes and teljesites both
                    // get today's date because no invoice has been read from the file yet.
                    dr5["datum"] = DateTime.Now.ToString("yyyy.MM.dd HH:mm");
                    dr5["softname"] = "";
                    dr5["kuldes"] = "HIBA";
                    dr5["operation"] = "TRANS";
                    dr5["teljesites"] = DateTime.Now.ToString("yyyy.MM.dd");
                    dr5["keltezes"] = DateTime.Now.ToString("yyyy.MM.dd");
                    // tetel receives aktelem, which is still 1 here because no invoice of this
                    // file has been converted yet.
                    dr5["tetel"] = aktelem.ToString().Trim();
                    dr5["xmlfile"] = onlydir + ".xml";
                    // hfile links the row to the trh text file written above, so the row and its
                    // message file can be matched.
                    dr5["hfile"] = hibafajlnev; //hibalogfájl
                    // Rows added here stay pending until AcceptChanges at the end of this file's
                    // iteration.
                    myform1.dsNaplo1.dtMonitor.Rows.Add(dr5);
                    // The log text gives the path, the error count and a default verdict of not
                    // sending.
                    parameters2 = new string[] { xmlfile, hibakSzama.ToString() + " hiba keletkezett", "nem kerül feladásra" };
                    // With RHibasJelent set, the verdict text changes to sending despite the
                    // errors, matching the conversion condition below.
                    if (RHibasJelent)
                    {
                        parameters2[2] = "a hiba ellenére feladásra kerül"; //grafikon
                    }
                    naploba_ir("F", "SÉMA HIBA", parameters2);
                    // The report header with company name, tax number and machine name is added
                    // only while javalista is empty, so it appears once at the top however many
                    // files fail.
                    if (javalista.Count == 0)
                    {
                        javalista.Add("NAV 2016 XML fájlok konvertálásakor keletkezett hibák");
                        javalista.Add("");
                        javalista.Add("Cégnév: " + myform1.RFoCegnev);
                        javalista.Add("Adószám: " + myform1.RFoAdoszam);
                        javalista.Add("Gép azonosítója: " + System.Environment.MachineName);
                        javalista.Add("");
                    }

                    // Each failing file gets its own block: a title line with the full path, a
                    // schema-error heading, then every message of elemList in order, closed by an
                    // empty line.
                    javalista.Add(xmlfile + " fájllal kapcsolatos hibák:");
                    javalista.Add("");
                    javalista.Add("***   SÉMA hibák   ***");
                    javalista.Add("");
                    foreach (string hiba in elemList)
                    {
                        javalista.Add(hiba);
                    }
                    javalista.Add("");
                }

                // The condition is true when elemList is empty or RHibasJelent is set. With
                // RHibasJelent false, a file with messages is reported but produces no output.
                if ((RHibasJelent && elemList.Count > 0) || elemList.Count == 0)
                {
                    //Nem volt sémahiba vagy ennek ellenére tovább küldünk XML-t
                    adoc = new XmlDocument();
                    // With XmlResolver set to null, Load does not fetch external DTDs or entities
                    // referenced by the file, so loading depends only on the file itself.
                    adoc.XmlResolver = null;
                    try
                    {
                        // A file that fails to load is skipped with no conversion error recorded
                        // here. It is still archived by the final loop.
                        adoc.Load(xmlfile);
                    }
                    catch
                    {
                        continue;
                    }
                    dvnaploba_ir("nav2016 XML előállítás", false);

                    // GetElementsByTagName matches the element's qualified name at any depth, in
                    // document order. szamla elements under a default namespace are found, while
                    // ones written with a prefix such as x:szamla are not.
                    XmlNodeList szamlak = adoc.GetElementsByTagName("szamla");
                    // With at least one szamla, each becomes its own output file. With none, a
                    // single placeholder document is written instead.
                    if(szamlak.Count > 0)
                    {
                        // Each invoice is converted inside its own try, so one bad invoice does
                        // not stop the others in the same file.
                        foreach (XmlNode invoice in szamlak)
                        {
                            // sorszam is filled before anything else so that the error log entry
                            // can name the invoice. It stays empty if the failure happens before
                            // szlasorszam is read.
                            string sorszam = string.Empty; //a számla sorszáma és az állomány neve
                            // operationtype ends up only in the header comment of the output, next
                            // to the software values.
                            string operationtype = string.Empty; //a számla státusza.
                            string szlatipus = string.Empty;
                            // These two flags become smallBusinessIndicator and
                            // periodicalSettlement, written as the words true or false.
                            bool smallBusInd = false;
                            bool periodicalInd = false;

                            // Everything from here to the save is inside one try. Any exception,
                            // including a NullReferenceException from a missing required child,
                            // abandons only this invoice: nothing is saved for it, and the catch
                            // records it.
                            try
                            {
                                // The string indexer returns the first child element with that
                                // exact name, or null. A missing fejlec makes the next line throw
                                // NullReferenceException, which the catch records as this
                                // invoice's conversion error.
                                XmlNode szamlafej = invoice["fejlec"];

                                if (szamlafej["szlasorszam"] != null)
                                {
                                    sorszam = szamlafej["szlasorszam"].InnerText;
                                }
                                else
                                {
                                    // Throwing with a message makes the missing number appear as a
                                    // readable conversion error in the tre file, the log and
                                    // javalista.
                                    throw new Exception("szlasorszám nincs megadva");
                                }

                                if (szamlafej["szlatipus"] != null)
                                {
                                    szlatipus = szamlafej["szlatipus"].InnerText;
                                }
                                else
                                {
                                    // A missing szlatipus is also fatal for the invoice, because
                                    // both the operation and the line layout depend on it.
                                    throw new Exception("szlatípus nincs megadva");
                                }



                                // Types 1, 2 and 5 map to CREATE, types 3 and 6 to MODIFY, types 4
                                // and 7 to STORNO, and any other text to CREATE. Example: 7 gives
                                // STORNO here, while the category switch further on makes it
                                // AGGREGATE.
                                switch(szlatipus)
                                {
                                    case "1": operationtype = "CREATE"; break;
                                    case "2": operationtype = "CREATE"; break;
                                    case "3": operationtype = "MODIFY"; break;
                                    case "4": operationtype = "STORNO"; break;
                                    case "5": operationtype = "CREATE"; break;
                                    case "6": operationtype = "MODIFY"; break;
                                    case "7": operationtype = "STORNO"; break;
                                    default:
                                        {
                                            operationtype = "CREATE"; break;
                                        }
                                }

                                // Each invoice gets a fresh document, so nothing from the previous
                                // invoice's output remains in it.
                                XmlDocument xdisrvdoc = new XmlDocument();
                                XmlDeclaration xdeclarationisrv = xdisrvdoc.CreateXmlDeclaration("1.0", "UTF-8", null);
                                xdisrvdoc.AppendChild(xdeclarationisrv);
                                // The root is created without a namespace URI. Its namespace
                                // declarations are added as attributes below, before the root is
                                // appended to the document.
                                XmlNode root = xdisrvdoc.CreateElement("InvoiceData");


                                // The xs prefix is bound to the XML Schema instance namespace,
                                // which the schemaLocation attribute below uses.
                                XmlAttribute node2 = (XmlAttribute)xdisrvdoc.CreateAttribute("xmlns:xs");
                                node2.Value = "http://www.w3.org/2001/XMLSchema-instance";
                                root.Attributes.Append(node2);


                                // The default namespace declared here is the OSA 3.0 data
                                // namespace. Base-prefixed elements created later name the OSA 3.0
                                // base URI explicitly.
                                node2 = (XmlAttribute)xdisrvdoc.CreateAttribute("xmlns");
                                node2.Value = "http://schemas.nav.gov.hu/OSA/3.0/data";
                                root.Attributes.Append(node2);

                                node2 = (XmlAttribute)xdisrvdoc.CreateAttribute("xmlns:base");
                                node2.Value = "http://schemas.nav.gov.hu/OSA/3.0/base";
                                root.Attributes.Append(node2);

                                // The three-argument CreateAttribute gives the attribute the xs
                                // prefix and the XML Schema instance namespace, matching the
                                // declaration above. Its value pairs the data namespace with
                                // invoiceData.xsd.
                                node2 = (XmlAttribute)xdisrvdoc.CreateAttribute("xs", "schemaLocation", "http://www.w3.org/2001/XMLSchema-instance");
                                node2.Value = "http://schemas.nav.gov.hu/OSA/3.0/data invoiceData.xsd";
                                root.Attributes.Append(node2);

                                xdisrvdoc.AppendChild(root);


                                // These are the defaults for the clause flags read from zaradekok.
                                // With no zaradekok element, the output gets no reverse-charge
                                // handling, no cashAccountingIndicator and no
                                // selfBillingIndicator, and mergedItemIndicator is false.
                                bool aggregateinv = false;
                                bool overridetravel = false;
                                bool overridereverse = false;
                                string hasutility = "";
                                // aggregatesig is text, not a bool, because it is copied verbatim
                                // into mergedItemIndicator unless an osszevont comment replaces
                                // it.
                                string aggregatesig = "false";
                                // Aggregates collects upper-cased DEPOSIT and REFUND comments,
                                // which become productFeeSummary after the lines.
                                List<string> Aggregates = new List<string>();

                                if (invoice["zaradekok"] != null)
                                {
                                    XmlNode zaradekoksla = invoice["zaradekok"];
                                    // ford_ado set to TRUE in any letter case, ignoring
                                    // surrounding spaces, sets overridereverse. After that, no
                                    // vatPercentage is written for normal lines or rate groups,
                                    // and the case-code branches are used even when a rate is
                                    // given.
                                    if (zaradekoksla["ford_ado"] != null)
                                    {
                                        if (zaradekoksla["ford_ado"].InnerText.Trim().ToUpper() == "TRUE")
                                        {
                                            overridereverse = true;
                                        }
                                    }
                                    // penzforgelsz TRUE in any case, ignoring spaces, later adds
                                    // cashAccountingIndicator.
                                    if (zaradekoksla["penzforgelsz"] != null)
                                    {
                                        if (zaradekoksla["penzforgelsz"].InnerText.Trim().ToUpper() == "TRUE")
                                        {
                                            overridetravel = true;
                                        }
                                    }
                                    // onszamla TRUE in any case, ignoring spaces, later adds
                                    // selfBillingIndicator.
                                    if (zaradekoksla["onszamla"] != null)
                                    {
                                        if (zaradekoksla["onszamla"].InnerText.Trim().ToUpper() == "TRUE")
                                        {
                                            aggregateinv = true;
                                        }
                                    }
                                    //comments
                                    XmlNodeList zommnt = zaradekoksla.SelectNodes("./comment()");
                                    foreach (XmlComment comment in zommnt)
                                    {
                                        string commchk = comment.Value.ToString().Trim();
                                        // A comment starting with DEPOSIT or REFUND in any case is
                                        // stored upper-cased. The summary loops can then compare
                                        // the first field exactly, and the measuring unit is
                                        // already in upper case.
                                        if (commchk.Trim().ToUpper().StartsWith("DEPOSIT") || commchk.Trim().ToUpper().StartsWith("REFUND"))
                                        {
                                            Aggregates.Add(commchk.Trim().ToUpper());
                                        }
                                        // The osszevont test uses the trimmed original text, so
                                        // the tag must be written in lower case at the very start.
                                        // The text between the tags, such as true, becomes
                                        // mergedItemIndicator.
                                        if (commchk.StartsWith("<osszevont>"))
                                        {
                                            commchk = commchk.Replace("<osszevont>", "").Replace("</osszevont>", "").Trim();
                                            aggregatesig = commchk;
                                        }
                                    }
                                }

                                //PaymentData
                                string OriginalCurr = "HUF";
                                string bankaccnr = string.Empty;
                                string PaymentMethod = string.Empty;
                                string PaymentDate = string.Empty;
                                // nem_kotelezo is optional. Without it, the currency stays HUF and
                                // no payment method, payment date or bank account is written.
                                if (invoice["nem_kotelezo"] != null)
                                {
                                    XmlNode nemkotszla = invoice["nem_kotelezo"];

                                    if (nemkotszla["penznem"] != null)
                                    {
                                        OriginalCurr = nemkotszla["penznem"].InnerText.Trim();
                                    }
                                    if (nemkotszla["fiz_mod"] != null)
                                    {
                                        // An empty fiz_mod leaves PaymentMethod empty, so no
                                        // paymentMethod element is written.
                                        if (nemkotszla["fiz_mod"].InnerText.Trim() != String.Empty)
                                        {
                                            PaymentMethod = nemkotszla["fiz_mod"].InnerText.Trim();
                                            // The match is exact and case-sensitive: only the
                                            // spellings listed map to TRANSFER, CASH, CARD or
                                            // VOUCHER, and any other non-empty text becomes OTHER.
                                            // Example: ATUTALAS gives TRANSFER, while ÁTUTALÁS
                                            // gives OTHER.
                                            switch (PaymentMethod)
                                            {
                                                //magyar
                                                case "ATUTALAS": { PaymentMethod = "TRANSFER"; break; }
                                                case "Átutalás": { PaymentMethod = "TRANSFER"; break; }
                                                case "átutalás": { PaymentMethod = "TRANSFER"; break; }
                                                case "Készpénz": { PaymentMethod = "CASH"; break; }
                                                case "készpénz": { PaymentMethod = "CASH"; break; }
                                                case "keszpenz": { PaymentMethod = "CASH"; break; }
                                                case "KP": { PaymentMethod = "CASH"; break; }
                                                case "BANKKARTYA": { PaymentMethod = "CARD"; break; }
                                                case "Bankkártya": { PaymentMethod = "CARD"; break; }
                                                case "UTALVANY": { PaymentMethod = "VOUCHER"; break; }
                                                case "Utalvány": { PaymentMethod = "VOUCHER"; break; }
                                                default: { PaymentMethod = "OTHER"; break; }
                                            }
                                        }
                                    }
                                    if (nemkotszla["fiz_hatarido"] != null)
                                    {
                                        // The payment due date is copied as trimmed text without
                                        // any date parsing.
                                        PaymentDate = nemkotszla["fiz_hatarido"].InnerText.Trim();
                                    }
                                    if (nemkotszla["kibocsato_bankszla"] != null)
                                    {
                                        // The bank account is copied as trimmed text. An empty
                                        // value later means no supplierBankAccountNumber.
                                        bankaccnr = nemkotszla["kibocsato_bankszla"].InnerText.Trim();
                                    }
                                }



                                //igazából csak a softwareId-re van szükség, de gondolkodás nélkül megcsináljuk a másik kettőt is a sorrend miatt
                                string main_gazd = string.Empty;

                                // This scan covers every comment of the whole input document, not
                                // just the current invoice. Every invoice of a file therefore gets
                                // the same software values, and the last matching segment wins.
                                // Nothing here resets these fields, so a file without such
                                // comments reuses the values from the file before it.
                                XmlNodeList commList = adoc.SelectNodes(".//comment()");
                                foreach (XmlComment nodeComm in commList)
                                {
                                    // A comment is split on semicolons, and each segment is
                                    // expected to look like key:value.
                                    string[] fejarr = nodeComm.Value.Split(';');
                                    foreach (string fejelem in fejarr)
                                    {
                                        // Keys are found with Contains, so a key may appear
                                        // anywhere in its segment. The listed keys do not contain
                                        // one another, so each segment feeds at most one field.
                                        if (fejelem.Contains("softwareId"))
                                        {
                                            // The value is everything after the first colon of the
                                            // segment, trimmed, then upper-cased.
                                            main_softid = fejelem.Substring(fejelem.IndexOf(':') + 1).Trim();
                                            main_softid = main_softid.ToUpper();
                                            // Example: ABC123 is padded with twelve Z characters
                                            // to a length of 18, a 20-character id keeps its first
                                            // 18 characters, and an empty value stays empty.
                                            if ((main_softid.Length > 0) && (main_softid.Length < 18))
                                            {
                                                main_softid = main_softid.PadRight(18, 'Z'); //a NAV felhívta a figyelmünket, hogy mindig 18 hosszúságúnak kell lennie, ha rövidebb jobbról kiegészíteni Z-vel
                                            }
                                            if (main_softid.Length > 18)
                                            {
                                                main_softid = main_softid.Substring(0, 18);
                                            }
                                        }
                                        // The other keys are read the same way into softname,
                                        // softop, softmver, softdname, softdcont, softdcc,
                                        // softdtax and cegkod, but without upper-casing. A key
                                        // that never appears keeps whatever its field already
                                        // held.
                                        if (fejelem.Contains("softwareName"))
                                        {
                                            softname = fejelem.Substring(fejelem.IndexOf(':') + 1).Trim();
                                        }
                                        if (fejelem.Contains("softwareOperation"))
                                        {
                                            softop = fejelem.Substring(fejelem.IndexOf(':') + 1).Trim();
                                        }
                                        if (fejelem.Contains("softwareMainVersion"))
                                        {
                                            softmver = fejelem.Substring(fejelem.IndexOf(':') + 1).Trim();
                                        }
                                        if (fejelem.Contains("softwareDevName"))
                                        {
                                            softdname = fejelem.Substring(fejelem.IndexOf(':') + 1).Trim();
                                        }
                                        if (fejelem.Contains("softwareDevContact"))
                                        {
                                            softdcont = fejelem.Substring(fejelem.IndexOf(':') + 1).Trim();
                                        }
                                        if (fejelem.Contains("softwareDevCountryCode"))
                                        {
                                            softdcc = fejelem.Substring(fejelem.IndexOf(':') + 1).Trim();
                                        }
                                        if (fejelem.Contains("softwareDevTaxnumber"))
                                        {
                                            softdtax = fejelem.Substring(fejelem.IndexOf(':') + 1).Trim();
                                        }
                                        if (fejelem.Contains("cegkod"))
                                        {
                                            cegkod = fejelem.Substring(fejelem.IndexOf(':') + 1).Trim();
                                        }
                                    }
                                }

                                // The output's first child is a comment listing these software
                                // values and the operation derived from szlatipus. Each key:value
                                // pair is separated by a newline and a semicolon.
                                XmlComment gazdcomm = xdisrvdoc.CreateComment("NAV2016: KONVERTÁLÁS;\nsoftwareName:" + softname + "\n;softwareId:" + main_softid + "\n;softwareOperation:" + softop + "\n;softwareMainVersion:" + softmver + "\n;softwareDevName:" + softdname + "\n;softwareDevContact:" + softdcont + "\n;softwareDevCountryCode:" + softdcc + "\n;softwareDevTaxNumber:" + softdtax + "\n;cegkod:" + cegkod + "\n;operation:" + operationtype);
                                root.AppendChild(gazdcomm);

                                // headSzamlafej is the same fejlec element read at the start of
                                // the try, which is known to be present by now.
                                XmlNode headSzamlafej = invoice["fejlec"];

                                XmlNode invoiceNumber = xdisrvdoc.CreateElement("invoiceNumber");
                                if (headSzamlafej["szlasorszam"] != null)
                                {
                                    // The invoice number is the trimmed szlasorszam text.
                                    invoiceNumber.InnerText = headSzamlafej["szlasorszam"].InnerText.Trim();
                                }
                                else
                                {
                                    invoiceNumber.InnerText = "ismeretlen";
                                }
                                root.AppendChild(invoiceNumber);

                                // invoiceIssueDate is the trimmed szladatum text, copied without
                                // parsing, and is left out when szladatum is missing.
                                if (headSzamlafej["szladatum"] != null)
                                {
                                    XmlNode invoiceIssueDate = xdisrvdoc.CreateElement("invoiceIssueDate");
                                    invoiceIssueDate.InnerText = headSzamlafej["szladatum"].InnerText.Trim();
                                    root.AppendChild(invoiceIssueDate);
                                }
                                // completenessIndicator is written as false for every converted
                                // invoice.
                                XmlNode compInddtSig = xdisrvdoc.CreateElement("completenessIndicator");
                                compInddtSig.InnerText = "false";
                                root.AppendChild(compInddtSig);

                                // The nesting is InvoiceData, then invoiceMain, then invoice.
                                // Reference, head, lines, product fee summary and summary are
                                // appended to invoice in that order.
                                XmlNode invoiceMain = xdisrvdoc.CreateElement("invoiceMain");
                                root.AppendChild(invoiceMain);

                                XmlNode invoiceNd = xdisrvdoc.CreateElement("invoice");
                                invoiceMain.AppendChild(invoiceNd);

                                //módosító és sztornó számlák hivatkozása
                                if (invoice.SelectSingleNode("*[local-name()='modosito_szla']") != null)
                                {
                                    string modszla_index = string.Empty;
                                    string orszla_sorsz = string.Empty;
                                    string orszla_nelk = string.Empty;
                                    // hasutility is reset when a modosito_szla exists. It becomes
                                    // TRUE only from a kozmu comment there and is checked later
                                    // for utilitySettlementIndicator.
                                    hasutility = string.Empty;

                                    XmlNode modszla = invoice.SelectSingleNode("*[local-name()='modosito_szla']");
                                    if (modszla != null)
                                    {
                                        if (modszla["eredeti_sorszam"] != null)
                                        {
                                            orszla_sorsz = modszla["eredeti_sorszam"].InnerText;
                                        }
                                        // The index, the without-original flag and the utility
                                        // flag come only from comments directly under
                                        // modosito_szla.
                                        XmlNodeList ilcomment = modszla.SelectNodes("./comment()");
                                        foreach (XmlComment ncomm in ilcomment)
                                        {
                                            string commchk = ncomm.Value;
                                            // Each tag is found by Contains and stripped by
                                            // Replace, so the value is whatever text remains.
                                            // Example: <modszla_index>2</modszla_index> gives 2.
                                            if (commchk.Contains("modszla_index"))
                                            {
                                                commchk = commchk.Replace("<modszla_index>", "");
                                                commchk = commchk.Replace("</modszla_index>", "");
                                                commchk = commchk.Trim();
                                                modszla_index = commchk;
                                            }
                                            if (commchk.Contains("eredeti_nelk"))
                                            {
                                                commchk = commchk.Replace("<eredeti_nelk>", "");
                                                commchk = commchk.Replace("</eredeti_nelk>", "");
                                                commchk = commchk.Trim();
                                                orszla_nelk = commchk;
                                            }
                                            if (commchk.Contains("kozmu"))
                                            {
                                                commchk = commchk.Replace("<kozmu>", "");
                                                commchk = commchk.Replace("</kozmu>", "");
                                                commchk = commchk.Trim();
                                                hasutility = commchk;
                                            }
                                        }
                                        // invoiceReference is written only when the original
                                        // number, the eredeti_nelk flag and the modification index
                                        // are all non-empty. Otherwise a modifying invoice goes
                                        // out without a reference.
                                        if ((modszla_index != string.Empty) && (orszla_nelk != string.Empty) && (orszla_sorsz != string.Empty))
                                        {
                                            XmlNode invoiceRefer = xdisrvdoc.CreateElement("invoiceReference");
                                            invoiceNd.AppendChild(invoiceRefer);

                                            XmlNode origInvNo = xdisrvdoc.CreateElement("originalInvoiceNumber");
                                            origInvNo.InnerText = orszla_sorsz;
                                            invoiceRefer.AppendChild(origInvNo);

                                            XmlNode modNoMaster = xdisrvdoc.CreateElement("modifyWithoutMaster");
                                            // modifyWithoutMaster gets the flag lower-cased, so
                                            // TRUE becomes true.
                                            modNoMaster.InnerText = orszla_nelk.ToLower();
                                            invoiceRefer.AppendChild(modNoMaster);

                                            XmlNode mdIndex = xdisrvdoc.CreateElement("modificationIndex");
                                            mdIndex.InnerText = modszla_index;
                                            invoiceRefer.AppendChild(mdIndex);

                                        }
                                    }
                                }

                                XmlNode invoiceHeadd = xdisrvdoc.CreateElement("invoiceHead");
                                invoiceNd.AppendChild(invoiceHeadd);

                                //Szamlakibocsato -> szamla xml-től kapjuk
                                XmlNode szamlakibocsato = invoice["szamlakibocsato"];

                                XmlNode supdiForm = xdisrvdoc.CreateElement("supplierInfo");
                                invoiceHeadd.AppendChild(supdiForm);

                                // grpmembertaxno and orszkodki start as empty and HU. Only
                                // comments on szamlakibocsato can change them for the supplier.
                                string grpmembertaxno = "";
                                String orszkodki = "HU";

                                XmlNodeList ssupdilist = szamlakibocsato.SelectNodes("./comment()");
                                foreach (XmlComment comment in ssupdilist)
                                {
                                    string commchk = comment.InnerText.Trim();

                                    if (commchk.StartsWith("<orszagkod>"))
                                    {
                                        // <orszagkod> is eleven characters long, so Substring(11,
                                        // 2) takes the two characters right after it. Example:
                                        // <orszagkod>AT</orszagkod> gives AT. A matching comment
                                        // shorter than thirteen characters throws and fails the
                                        // invoice.
                                        orszkodki = commchk.Substring(11, 2);
                                    }

                                    if (commchk.StartsWith("<csoptag_adoszam>"))
                                    {
                                        commchk = commchk.Replace("<csoptag_adoszam>", "").Replace("</csoptag_adoszam>", "").Trim();
                                        // The tags, the HU prefix and every hyphen are stripped.
                                        // Example: HU12345678-1-23 gives 12345678123, which the
                                        // code below splits into 12345678, 1 and 23.
                                        grpmembertaxno = commchk.Replace("HU", "").Replace("-", "");
                                    }

                                }

                                XmlNode suptxNumber = xdisrvdoc.CreateElement("supplierTaxNumber");
                                supdiForm.AppendChild(suptxNumber);

                                // 00000000 is the supplier tax number when adoszam is missing,
                                // giving a taxpayerId of eight zeros and no vatCode.
                                string suppTax = "00000000";
                                if (szamlakibocsato["adoszam"] != null)
                                {
                                    suppTax = szamlakibocsato["adoszam"].InnerText.Trim();
                                    // HU and hyphens are removed so that the digits can be cut at
                                    // fixed positions. Example: 12345678-1-23 becomes 12345678123.
                                    suppTax = suppTax.Replace("HU", "").Replace("-", "");
                                }

                                //tárgyon NAV teszt azonosítója
                                if (File.Exists(mszamlaxml_path + "11141644209.txt"))
                                {
                                    suppTax = "11141644209";
                                }

                                XmlNode firstTaxId = xdisrvdoc.CreateElement("base", "taxpayerId", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                // Substring(0, 8) needs at least eight characters. A shorter
                                // adoszam throws and fails the invoice, while a missing one falls
                                // back to eight zeros.
                                firstTaxId.InnerText = suppTax.Substring(0, 8);
                                suptxNumber.AppendChild(firstTaxId);

                                // vatCode is the ninth character and is written when at least nine
                                // characters exist.
                                if (suppTax.Length >= 9)
                                {
                                    XmlNode vatCode = xdisrvdoc.CreateElement("base", "vatCode", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                    vatCode.InnerText = suppTax.Substring(8, 1);
                                    suptxNumber.AppendChild(vatCode);
                                }

                                // countyCode needs exactly eleven characters, so a number with
                                // extra characters gets only taxpayerId and vatCode.
                                if (suppTax.Length == 11)
                                {

                                    XmlNode countyCode = xdisrvdoc.CreateElement("base", "countyCode", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                    countyCode.InnerText = suppTax.Substring(9, 2);
                                    suptxNumber.AppendChild(countyCode);

                                }

                                // A supplier group member number adds groupMemberTaxNumber to
                                // supplierInfo. Each of its three parts is written only when the
                                // number is long enough for it.
                                if (grpmembertaxno != string.Empty)
                                {
                                    XmlNode groupTax = xdisrvdoc.CreateElement("groupMemberTaxNumber");
                                    supdiForm.AppendChild(groupTax);

                                    if (grpmembertaxno.Length >= 8)
                                    {
                                        XmlNode firstGroup = xdisrvdoc.CreateElement("base", "taxpayerId", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                        firstGroup.InnerText = grpmembertaxno.Substring(0, 8);
                                        groupTax.AppendChild(firstGroup);
                                    }

                                    if (grpmembertaxno.Length >= 9)
                                    {
                                        XmlNode vatGroup = xdisrvdoc.CreateElement("base", "vatCode", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                        vatGroup.InnerText = grpmembertaxno.Replace("-", "").Substring(8, 1);
                                        groupTax.AppendChild(vatGroup);
                                    }

                                    if (grpmembertaxno.Length >= 11)
                                    {
                                        XmlNode countyGroup = xdisrvdoc.CreateElement("base", "countyCode", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                        countyGroup.InnerText = grpmembertaxno.Replace("-", "").Substring(9, 2);
                                        groupTax.AppendChild(countyGroup);
                                    }
                                }

                                // smallBusInd and periodicalInd start false for every invoice.
                                if (szamlakibocsato["kisadozo"] != null)
                                {
                                    // kisadozo must read TRUE in any case, with no surrounding
                                    // spaces, to set smallBusInd.
                                    if (szamlakibocsato["kisadozo"].InnerText.ToUpper() == "TRUE")
                                    {
                                        smallBusInd = true;
                                    }
                                }

                                // supplierName falls back to ismeretlen so that the element is
                                // never missing.
                                XmlNode supdiName = xdisrvdoc.CreateElement("supplierName");
                                if (szamlakibocsato["nev"] != null)
                                {
                                    supdiName.InnerText = szamlakibocsato["nev"].InnerText;
                                }
                                else
                                {
                                    supdiName.InnerText = "ismeretlen"; 
                                }
                                supdiForm.AppendChild(supdiName);

                                // cim is found by local name. If szamlakibocsato has none,
                                // supdiAdres is null and the indexer below throws, failing the
                                // invoice.
                                XmlNode supdiAdres = szamlakibocsato.SelectSingleNode("*[local-name()='cim']");

                                XmlNode custUserAddr = xdisrvdoc.CreateElement("supplierAddress");

                                supdiForm.AppendChild(custUserAddr);

                                // A missing or blank kozterulet_jellege selects the simple address
                                // form. Any value selects the detailed form, where that value
                                // becomes publicPlaceCategory.
                                if ((supdiAdres["kozterulet_jellege"] == null) || (supdiAdres["kozterulet_jellege"].InnerText.Trim() == String.Empty))
                                {
                                    XmlNode simpleAdress = xdisrvdoc.CreateElement("base", "simpleAddress", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                    custUserAddr.AppendChild(simpleAdress);

                                    XmlNode countryCode = xdisrvdoc.CreateElement("base", "countryCode", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                    // countryCode is the supplier's orszagkod comment, or HU when
                                    // there is none.
                                    countryCode.InnerText = orszkodki;
                                    simpleAdress.AppendChild(countryCode);

                                    XmlNode postalCode = xdisrvdoc.CreateElement("base", "postalCode", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                    if (supdiAdres["iranyitoszam"] != null)
                                    {
                                        // Every H and hyphen is removed from the postal code.
                                        // Example: H-1234 gives 1234.
                                        postalCode.InnerText = supdiAdres["iranyitoszam"].InnerText.Trim().Replace("H", "").Replace("-", "");
                                    }
                                    else
                                    {
                                        // In the simple form, postal code and city fall back to
                                        // 0000 and ismeretlen, so the required parts are always
                                        // present.
                                        postalCode.InnerText = "0000";
                                    }
                                    simpleAdress.AppendChild(postalCode);

                                    XmlNode city = xdisrvdoc.CreateElement("base", "city", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                    if (supdiAdres["telepules"] != null)
                                    {
                                        city.InnerText = supdiAdres["telepules"].InnerText.Trim();
                                    }
                                    else
                                    {
                                        city.InnerText = "ismeretlen";
                                    }
                                    simpleAdress.AppendChild(city);

                                    // The street parts are joined with single spaces in a fixed
                                    // order: street name, house number, building, staircase, floor
                                    // and door. Example: street Fő, house number 1 and floor 2
                                    // give Fő 1 2. A missing street name leaves a leading space.
                                    string simpleAdd = "";
                                    if (supdiAdres["kozterulet_neve"] != null)
                                    {
                                        simpleAdd = simpleAdd + supdiAdres["kozterulet_neve"].InnerText.Trim();
                                    }

                                    if (supdiAdres["hazszam"] != null)
                                    {
                                        simpleAdd = simpleAdd + " " + supdiAdres["hazszam"].InnerText.Trim();
                                    }

                                    if (supdiAdres["epulet"] != null)
                                    {
                                        simpleAdd = simpleAdd + " " + supdiAdres["epulet"].InnerText.Trim();
                                    }

                                    if (supdiAdres["lepcsohaz"] != null)
                                    {
                                        simpleAdd = simpleAdd + " " + supdiAdres["lepcsohaz"].InnerText.Trim();
                                    }

                                    if (supdiAdres["szint"] != null)
                                    {
                                        simpleAdd = simpleAdd + " " + supdiAdres["szint"].InnerText.Trim();
                                    }

                                    if (supdiAdres["ajto"] != null)
                                    {
                                        simpleAdd = simpleAdd + " " + supdiAdres["ajto"].InnerText.Trim();
                                    }

                                    // If no street part exists at all, the detail becomes
                                    // ismeretlen instead of empty text.
                                    if (simpleAdd == "")
                                    {
                                        simpleAdd = "ismeretlen";
                                    }

                                    XmlNode add = xdisrvdoc.CreateElement("base", "additionalAddressDetail", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                    add.InnerText = simpleAdd;
                                    simpleAdress.AppendChild(add);
                                }
                                else
                                {
                                    // The detailed form writes each source part into its own base
                                    // element, in the order the schema expects.
                                    XmlNode detailedAdress = xdisrvdoc.CreateElement("base", "detailedAddress", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                    custUserAddr.AppendChild(detailedAdress);

                                    XmlNode countryCode = xdisrvdoc.CreateElement("base", "countryCode", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                    countryCode.InnerText = orszkodki;
                                    detailedAdress.AppendChild(countryCode);

                                    // Unlike the simple form, a missing postal code or city is
                                    // simply left out here, with no placeholder.
                                    if (supdiAdres["iranyitoszam"] != null)
                                    {
                                        XmlNode postalCode = xdisrvdoc.CreateElement("base", "postalCode", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                        postalCode.InnerText = supdiAdres["iranyitoszam"].InnerText.Trim().Replace("H", "").Replace("-", "");
                                        detailedAdress.AppendChild(postalCode);
                                    }

                                    if (supdiAdres["telepules"] != null)
                                    {
                                        XmlNode city = xdisrvdoc.CreateElement("base", "city", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                        city.InnerText = supdiAdres["telepules"].InnerText.Trim();
                                        detailedAdress.AppendChild(city);
                                    }

                                    if (supdiAdres["kozterulet_neve"] != null)
                                    {
                                        XmlNode street = xdisrvdoc.CreateElement("base", "streetName", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                        street.InnerText = supdiAdres["kozterulet_neve"].InnerText.Trim();
                                        detailedAdress.AppendChild(street);
                                    }

                                    if (supdiAdres["kozterulet_jellege"] != null)
                                    {
                                        XmlNode publicplace = xdisrvdoc.CreateElement("base", "publicPlaceCategory", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                        publicplace.InnerText = supdiAdres["kozterulet_jellege"].InnerText.Trim();
                                        detailedAdress.AppendChild(publicplace);
                                    }

                                    // Each optional part is written only when the element exists
                                    // and its raw text is not empty. Text made only of spaces
                                    // passes this test and is written as an empty element after
                                    // Trim.
                                    if (supdiAdres["hazszam"] != null && supdiAdres["hazszam"].InnerText != String.Empty)
                                    {
                                        XmlNode number = xdisrvdoc.CreateElement("base", "number", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                        number.InnerText = supdiAdres["hazszam"].InnerText.Trim();
                                        detailedAdress.AppendChild(number);
                                    }

                                    if (supdiAdres["epulet"] != null && supdiAdres["epulet"].InnerText != String.Empty)
                                    {
                                        XmlNode building = xdisrvdoc.CreateElement("base", "building", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                        building.InnerText = supdiAdres["epulet"].InnerText.Trim();
                                        detailedAdress.AppendChild(building);
                                    }

                                    if (supdiAdres["lepcsohaz"] != null && supdiAdres["lepcsohaz"].InnerText != String.Empty)
                                    {
                                        XmlNode staircase = xdisrvdoc.CreateElement("base", "staircase", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                        staircase.InnerText = supdiAdres["lepcsohaz"].InnerText.Trim();
                                        detailedAdress.AppendChild(staircase);
                                    }

                                    if (supdiAdres["szint"] != null && supdiAdres["szint"].InnerText != String.Empty)
                                    {
                                        XmlNode floor = xdisrvdoc.CreateElement("base", "floor", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                        floor.InnerText = supdiAdres["szint"].InnerText.Trim();
                                        detailedAdress.AppendChild(floor);
                                    }

                                    if (supdiAdres["ajto"] != null && supdiAdres["ajto"].InnerText != String.Empty)
                                    {
                                        XmlNode doornr = xdisrvdoc.CreateElement("base", "door", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                        doornr.InnerText = supdiAdres["ajto"].InnerText.Trim();
                                        detailedAdress.AppendChild(doornr);
                                    }
                                }
                                //ez optional
                                if (bankaccnr != "")
                                {
                                    XmlNode bankAccountNumber = xdisrvdoc.CreateElement("supplierBankAccountNumber");
                                    bankAccountNumber.InnerText = bankaccnr;
                                    supdiForm.AppendChild(bankAccountNumber);
                                }

                                //xml-ben a vevő child tag-je
                                XmlNode cusdi = invoice["vevo"];

                                //InvoiceData->CustomerInfo
                                XmlNode custUserInfoForm = xdisrvdoc.CreateElement("customerInfo");
                                invoiceHeadd.AppendChild(custUserInfoForm);

                                // grpmembertaxno is cleared so that the supplier's group number
                                // cannot carry over to the customer.
                                grpmembertaxno = string.Empty;
                                string customercountry = string.Empty;

                                // customercountry starts empty rather than HU, so a customer
                                // without an orszagkod comment gets an empty countryCode.
                                bool privpers = false;
                                string customerVatStatus = "";
                                string nemkozadoszam = "";
                                string kozadoszam = "";

                                // kozadoszam is kept only when non-empty. It is used only when the
                                // customer has no domestic adoszam.
                                if (cusdi["kozadoszam"] != null)
                                {
                                    if (cusdi["kozadoszam"].InnerText != "")
                                    {
                                        kozadoszam = cusdi["kozadoszam"].InnerText;
                                    }
                                }

                                //comments
                                XmlNodeList custCommList = cusdi.SelectNodes("./comment()");
                                foreach (XmlComment comment in custCommList)
                                {
                                    string commchk = comment.InnerText.Trim();

                                    if (commchk.StartsWith("<orszagkod>"))
                                    {
                                        // Same fixed offset as for the supplier: the two
                                        // characters after the eleven-character <orszagkod> tag.
                                        customercountry = commchk.Substring(11, 2);
                                    }

                                    if (commchk.StartsWith("<csoptag_adoszam>"))
                                    {
                                        commchk = commchk.Replace("<csoptag_adoszam>", "").Replace("</csoptag_adoszam>", "").Trim();
                                        grpmembertaxno = commchk.Replace("HU", "").Replace("-", "");
                                    }
                                    // magan must be TRUE in any case after trimming to mark a
                                    // private person.
                                    if (commchk.StartsWith("<magan>"))
                                    {
                                        commchk = commchk.Replace("<magan>", "").Replace("</magan>", "").Trim();
                                        privpers = (commchk.ToUpper() == "TRUE");
                                    }
                                    // nemkozadoszam holds a tax id from outside the community and
                                    // becomes thirdStateTaxId as a last resort.
                                    if (commchk.StartsWith("<nemkozadoszam>"))
                                    {
                                        commchk = commchk.Replace("<nemkozadoszam>", "").Replace("</nemkozadoszam>", "").Trim();
                                        nemkozadoszam = commchk;
                                    }
                                }

                                // A magan value of TRUE wins over any tax number. Otherwise a
                                // non-blank adoszam gives DOMESTIC, and everything else gives
                                // OTHER. Example: a customer with only kozadoszam is OTHER and
                                // gets a communityVatNumber below.
                                if (privpers)
                                {
                                    customerVatStatus = "PRIVATE_PERSON";
                                }
                                else
                                {
                                    //van adószám
                                    if (cusdi["adoszam"] != null)
                                    {
                                        if (cusdi["adoszam"].InnerText.Trim() != String.Empty)
                                        {
                                            customerVatStatus = "DOMESTIC";
                                        }
                                        else
                                        {
                                            customerVatStatus = "OTHER";
                                        }
                                    }
                                    else
                                    {
                                        customerVatStatus = "OTHER";
                                    }
                                }

                                XmlNode custVATform = xdisrvdoc.CreateElement("customerVatStatus");
                                custVATform.InnerText = customerVatStatus;
                                custUserInfoForm.AppendChild(custVATform);

                                // A private person gets only customerVatStatus. Tax data, name and
                                // address are left out even when present in the source.
                                if (customerVatStatus != "PRIVATE_PERSON")
                                {
                                    XmlNode ovatData = xdisrvdoc.CreateElement("customerVatData");
                                    custUserInfoForm.AppendChild(ovatData);

                                    XmlNode comSubAdTyp, subAdr;

                                    if (cusdi["adoszam"] != null && cusdi["adoszam"].InnerText.Trim() != String.Empty) {
                                        XmlNode cTaxDet = xdisrvdoc.CreateElement("customerTaxNumber");
                                        ovatData.AppendChild(cTaxDet);

                                        string custTax = "";
                                        // The customer number is normalised like the supplier's:
                                        // HU and hyphens are removed, then the text is split into
                                        // 8, 1 and 2 characters.
                                        custTax = cusdi["adoszam"].InnerText.Trim().Replace("HU", "").Replace("-", "");

                                        // Unlike the supplier number, a customer number shorter
                                        // than eight characters is not cut. It simply yields no
                                        // taxpayerId.
                                        if (custTax.Length >= 8)
                                        {
                                            XmlNode firstTax = xdisrvdoc.CreateElement("base", "taxpayerId", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                            firstTax.InnerText = custTax.Substring(0, 8);
                                            cTaxDet.AppendChild(firstTax);
                                        }

                                        if (custTax.Length >= 9)
                                        {
                                            XmlNode vatCode = xdisrvdoc.CreateElement("base", "vatCode", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                            vatCode.InnerText = custTax.Substring(8, 1);
                                            cTaxDet.AppendChild(vatCode);
                                        }

                                        // As for the supplier, countyCode needs exactly eleven
                                        // characters.
                                        if (custTax.Length == 11)
                                        {
                                            XmlNode countyCode = xdisrvdoc.CreateElement("base", "countyCode", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                            countyCode.InnerText = custTax.Substring(9, 2);
                                            cTaxDet.AppendChild(countyCode);
                                        }

                                        // The customer's group member number goes inside
                                        // customerTaxNumber, whereas the supplier's was placed
                                        // directly in supplierInfo.
                                        if (grpmembertaxno != string.Empty)
                                        {
                                            XmlNode groupTax = xdisrvdoc.CreateElement("groupMemberTaxNumber");
                                            cTaxDet.AppendChild(groupTax);

                                            if (grpmembertaxno.Length >= 8)
                                            {
                                                XmlNode firstGroup = xdisrvdoc.CreateElement("base", "taxpayerId", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                                firstGroup.InnerText = grpmembertaxno.Substring(0, 8);
                                                groupTax.AppendChild(firstGroup);
                                            }

                                            if (grpmembertaxno.Length >= 9)
                                            {
                                                XmlNode vatGroup = xdisrvdoc.CreateElement("base", "vatCode", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                                vatGroup.InnerText = grpmembertaxno.Replace("-", "").Substring(8, 1);
                                                groupTax.AppendChild(vatGroup);
                                            }

                                            if (grpmembertaxno.Length >= 11)
                                            {
                                                XmlNode countyGroup = xdisrvdoc.CreateElement("base", "countyCode", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                                countyGroup.InnerText = grpmembertaxno.Replace("-", "").Substring(9, 2);
                                                groupTax.AppendChild(countyGroup);
                                            }
                                        }

                                    }
                                    else
                                    {
                                        // Without a domestic number, kozadoszam is preferred, and
                                        // nemkozadoszam is used only when kozadoszam is empty, so
                                        // at most one of the two is written. With neither,
                                        // customerVatData stays empty.
                                        if (kozadoszam != "")
                                        {
                                            XmlNode eu = xdisrvdoc.CreateElement("communityVatNumber");
                                            eu.InnerText = kozadoszam;
                                            ovatData.AppendChild(eu);
                                        }
                                        else
                                        {
                                            if (nemkozadoszam != "")
                                            {
                                                XmlNode non = xdisrvdoc.CreateElement("thirdStateTaxId");
                                                non.InnerText = nemkozadoszam;
                                                ovatData.AppendChild(non);
                                            }
                                        }
                                    }

                                    // customerName is written only when nev exists, and it is
                                    // trimmed.
                                    if (cusdi["nev"] != null)
                                    {
                                        XmlNode cusName = xdisrvdoc.CreateElement("customerName");
                                        cusName.InnerText = cusdi["nev"].InnerText.Trim();
                                        custUserInfoForm.AppendChild(cusName);
                                    }

                                    // Without a cim element no customerAddress is written. With
                                    // one, the choice between simple and detailed form follows the
                                    // same kozterulet_jellege rule as for the supplier.
                                    comSubAdTyp = cusdi.SelectSingleNode("*[local-name()='cim']");

                                    if (comSubAdTyp != null)
                                    {
                                        XmlNode custAddr = xdisrvdoc.CreateElement("customerAddress");
                                        custUserInfoForm.AppendChild(custAddr);

                                        //ha simple_address_type csak akkor
                                        if (comSubAdTyp["kozterulet_jellege"] == null || comSubAdTyp["kozterulet_jellege"].InnerText.Trim() == string.Empty)
                                        {
                                            subAdr = xdisrvdoc.CreateElement("base", "simpleAddress", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                            custAddr.AppendChild(subAdr);

                                            XmlNode countryCode = xdisrvdoc.CreateElement("base", "countryCode", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                            // countryCode uses the customer's own orszagkod
                                            // comment and may be empty.
                                            countryCode.InnerText = customercountry;
                                            subAdr.AppendChild(countryCode);

                                            XmlNode postalCode = xdisrvdoc.CreateElement("base", "postalCode", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                            // Unlike the supplier branch, iranyitoszam and
                                            // telepules have no null check or fallback here, so a
                                            // customer cim without them fails the invoice.
                                            postalCode.InnerText = comSubAdTyp["iranyitoszam"].InnerText.Trim().Replace("H", "").Replace("-", "");
                                            subAdr.AppendChild(postalCode);

                                            XmlNode city = xdisrvdoc.CreateElement("base", "city", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                            city.InnerText = comSubAdTyp["telepules"].InnerText.Trim();
                                            subAdr.AppendChild(city);

                                            // The additional detail joins the present parts with
                                            // spaces. Unlike the supplier's, it has no ismeretlen
                                            // fallback, so it can be written empty.
                                            string simpleAdd = "";
                                            if (comSubAdTyp["kozterulet_neve"] != null)
                                            {
                                                simpleAdd = simpleAdd + comSubAdTyp["kozterulet_neve"].InnerText.Trim();
                                            }

                                            if (comSubAdTyp["hazszam"] != null)
                                            {
                                                simpleAdd = simpleAdd + " " + comSubAdTyp["hazszam"].InnerText.Trim();
                                            }

                                            if (comSubAdTyp["epulet"] != null)
                                            {
                                                simpleAdd = simpleAdd + " " + comSubAdTyp["epulet"].InnerText.Trim();
                                            }

                                            if (comSubAdTyp["lepcsohaz"] != null)
                                            {
                                                simpleAdd = simpleAdd + " " + comSubAdTyp["lepcsohaz"].InnerText.Trim();
                                            }

                                            if (comSubAdTyp["szint"] != null)
                                            {
                                                simpleAdd = simpleAdd + " " + comSubAdTyp["szint"].InnerText.Trim();
                                            }

                                            if (comSubAdTyp["ajto"] != null)
                                            {
                                                simpleAdd = simpleAdd + " " + comSubAdTyp["ajto"].InnerText.Trim();
                                            }

                                            XmlNode add = xdisrvdoc.CreateElement("base", "additionalAddressDetail", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                            add.InnerText = simpleAdd;
                                            subAdr.AppendChild(add);

                                        }
                                        else
                                        {
                                            subAdr = xdisrvdoc.CreateElement("base", "detailedAddress", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                            custAddr.AppendChild(subAdr);

                                            XmlNode countryCode = xdisrvdoc.CreateElement("base", "countryCode", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                            countryCode.InnerText = customercountry;
                                            subAdr.AppendChild(countryCode);

                                            XmlNode postalCode = xdisrvdoc.CreateElement("base", "postalCode", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                            postalCode.InnerText = comSubAdTyp["iranyitoszam"].InnerText.Trim().Replace("H", "").Replace("-", "");
                                            subAdr.AppendChild(postalCode);

                                            XmlNode city = xdisrvdoc.CreateElement("base", "city", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                            city.InnerText = comSubAdTyp["telepules"].InnerText.Trim();
                                            subAdr.AppendChild(city);

                                            //itt a választható rész is megkívánja a kozterulet_jellege elemet
                                            XmlNode street = xdisrvdoc.CreateElement("base", "streetName", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                            // kozterulet_neve is read without a null check, so a
                                            // detailed customer address must contain it.
                                            street.InnerText = comSubAdTyp["kozterulet_neve"].InnerText.Trim();
                                            subAdr.AppendChild(street);
                                            XmlNode publicplace = xdisrvdoc.CreateElement("base", "publicPlaceCategory", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                            publicplace.InnerText = comSubAdTyp["kozterulet_jellege"].InnerText.Trim();
                                            subAdr.AppendChild(publicplace);

                                            if (comSubAdTyp["hazszam"] != null && comSubAdTyp["hazszam"].InnerText != String.Empty)
                                            {
                                                XmlNode number = xdisrvdoc.CreateElement("base", "number", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                                number.InnerText = comSubAdTyp["hazszam"].InnerText.Trim();
                                                subAdr.AppendChild(number);
                                            }

                                            if (comSubAdTyp["epulet"] != null && comSubAdTyp["epulet"].InnerText != String.Empty)
                                            {
                                                XmlNode building = xdisrvdoc.CreateElement("base", "building", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                                building.InnerText = comSubAdTyp["epulet"].InnerText.Trim();
                                                subAdr.AppendChild(building);
                                            }

                                            if (comSubAdTyp["lepcsohaz"] != null && comSubAdTyp["lepcsohaz"].InnerText != String.Empty)
                                            {
                                                XmlNode staircase = xdisrvdoc.CreateElement("base", "staircase", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                                staircase.InnerText = comSubAdTyp["lepcsohaz"].InnerText.Trim();
                                                subAdr.AppendChild(staircase);
                                            }

                                            if (comSubAdTyp["szint"] != null && comSubAdTyp["szint"].InnerText != String.Empty)
                                            {
                                                XmlNode floor = xdisrvdoc.CreateElement("base", "floor", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                                floor.InnerText = comSubAdTyp["szint"].InnerText.Trim();
                                                subAdr.AppendChild(floor);
                                            }

                                            if (comSubAdTyp["ajto"] != null && comSubAdTyp["ajto"].InnerText != String.Empty)
                                            {
                                                XmlNode doornr = xdisrvdoc.CreateElement("base", "door", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                                doornr.InnerText = comSubAdTyp["ajto"].InnerText.Trim();
                                                subAdr.AppendChild(doornr);
                                            }
                                        }
                                    }
                                }

                                //fiscalRepresentative
                                if (invoice["kepviselo"] != null)
                                {
                                    XmlNode repr = invoice["kepviselo"];

                                    // grpmembertaxno is cleared again so that neither the
                                    // supplier's nor the customer's value reaches the
                                    // representative.
                                    grpmembertaxno = string.Empty;
                                    string cuscnt = string.Empty;

                                    //comments
                                    XmlNodeList cusrpComm = repr.SelectNodes("./comment()");
                                    foreach (XmlComment comment in cusrpComm)
                                    {
                                        string commchk = comment.InnerText.Trim();
                                        if (commchk.StartsWith("<orszagkod>"))
                                        {
                                            cuscnt = commchk.Substring(11, 2);
                                        }

                                        if (commchk.StartsWith("<csoptag_adoszam>"))
                                        {
                                            commchk = commchk.Replace("<csoptag_adoszam>", "").Replace("</csoptag_adoszam>", "").Trim();
                                            grpmembertaxno = commchk.Replace("HU", "").Replace("-", "");
                                        }
                                    }

                                    XmlNode cusRepInfo = xdisrvdoc.CreateElement("fiscalRepresentativeInfo");
                                    invoiceHeadd.AppendChild(cusRepInfo);

                                    XmlNode cusRprTax = xdisrvdoc.CreateElement("fiscalRepresentativeTaxNumber");
                                    cusRepInfo.AppendChild(cusRprTax);

                                    // Unlike for the supplier and customer, the representative's
                                    // number is cut without length checks. It needs adoszam and at
                                    // least eleven characters after HU and hyphens are removed, or
                                    // the invoice fails.
                                    string cusrepsTax = repr["adoszam"].InnerText.Replace("HU", "").Replace("-", "");

                                    XmlNode firstTax = xdisrvdoc.CreateElement("base", "taxpayerId", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                    firstTax.InnerText = cusrepsTax.Substring(0, 8);
                                    cusRprTax.AppendChild(firstTax);

                                    XmlNode vatCode = xdisrvdoc.CreateElement("base", "vatCode", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                    vatCode.InnerText = cusrepsTax.Substring(8, 1);
                                    cusRprTax.AppendChild(vatCode);

                                    XmlNode countyCode = xdisrvdoc.CreateElement("base", "countyCode", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                    countyCode.InnerText = cusrepsTax.Substring(9, 2);
                                    cusRprTax.AppendChild(countyCode);

                                    // A representative's group member number is cut the same way
                                    // and likewise needs at least eleven characters.
                                    if (grpmembertaxno != string.Empty)
                                    {
                                        XmlNode groupTax = xdisrvdoc.CreateElement("groupMemberTaxNumber");
                                        cusRepInfo.AppendChild(groupTax);

                                        XmlNode firstGroup = xdisrvdoc.CreateElement("base", "taxpayerId", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                        firstGroup.InnerText = grpmembertaxno.Substring(0, 8);
                                        groupTax.AppendChild(firstGroup);

                                        XmlNode vatGroup = xdisrvdoc.CreateElement("base", "vatCode", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                        vatGroup.InnerText = grpmembertaxno.Replace("-", "").Substring(8, 1);
                                        groupTax.AppendChild(vatGroup);

                                        XmlNode countyGroup = xdisrvdoc.CreateElement("base", "countyCode", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                        countyGroup.InnerText = grpmembertaxno.Replace("-", "").Substring(9, 2);
                                        groupTax.AppendChild(countyGroup);

                                    }

                                    XmlNode cusrprName = xdisrvdoc.CreateElement("fiscalRepresentativeName");
                                    // nev is required for a representative. A missing nev throws
                                    // and fails the invoice.
                                    cusrprName.InnerText = repr["nev"].InnerText.Trim();
                                    cusRepInfo.AppendChild(cusrprName);

                                    XmlNode cusrprAdd = xdisrvdoc.CreateElement("fiscalRepresentativeAddress");
                                    cusRepInfo.AppendChild(cusrprAdd);

                                    // The representative must have a cim, because the
                                    // kozterulet_jellege test below reads it without a null check.
                                    XmlNode cusrepInfo = repr.SelectSingleNode("*[local-name()='cim']");

                                    XmlNode adressrep;
                                    if (cusrepInfo["kozterulet_jellege"] == null || cusrepInfo["kozterulet_jellege"].InnerText.Trim() == string.Empty)
                                    {
                                        adressrep = xdisrvdoc.CreateElement("base", "simpleAddress", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                        cusrprAdd.AppendChild(adressrep);

                                        XmlNode countryCode = xdisrvdoc.CreateElement("base", "countryCode", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                        // cuscnt is empty unless kepviselo carries an orszagkod
                                        // comment.
                                        countryCode.InnerText = cuscnt;
                                        adressrep.AppendChild(countryCode);

                                        XmlNode postalCode = xdisrvdoc.CreateElement("base", "postalCode", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                        // iranyitoszam and telepules are read without null checks
                                        // here, so both must exist under the representative's cim.
                                        postalCode.InnerText = cusrepInfo["iranyitoszam"].InnerText.Trim().Replace("H", "").Replace("-", "");
                                        adressrep.AppendChild(postalCode);

                                        XmlNode city = xdisrvdoc.CreateElement("base", "city", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                        city.InnerText = cusrepInfo["telepules"].InnerText.Trim();
                                        adressrep.AppendChild(city);

                                        // The simple form joins the street parts with spaces, as
                                        // for the customer, and has no fallback text.
                                        string simpleAdd = "";
                                        if (cusrepInfo["kozterulet_neve"] != null)
                                        {
                                            simpleAdd = simpleAdd + cusrepInfo["kozterulet_neve"].InnerText.Trim();
                                        }

                                        if (cusrepInfo["hazszam"] != null)
                                        {
                                            simpleAdd = simpleAdd + " " + cusrepInfo["hazszam"].InnerText.Trim();
                                        }

                                        if (cusrepInfo["epulet"] != null)
                                        {
                                            simpleAdd = simpleAdd + " " + cusrepInfo["epulet"].InnerText.Trim();
                                        }

                                        if (cusrepInfo["lepcsohaz"] != null)
                                        {
                                            simpleAdd = simpleAdd + " " + cusrepInfo["lepcsohaz"].InnerText.Trim();
                                        }

                                        if (cusrepInfo["szint"] != null)
                                        {
                                            simpleAdd = simpleAdd + " " + cusrepInfo["szint"].InnerText.Trim();
                                        }

                                        if (cusrepInfo["ajto"] != null)
                                        {
                                            simpleAdd = simpleAdd + " " + cusrepInfo["ajto"].InnerText.Trim();
                                        }

                                        XmlNode add = xdisrvdoc.CreateElement("base", "additionalAddressDetail", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                        add.InnerText = simpleAdd;
                                        adressrep.AppendChild(add);
                                    }
                                    else
                                    {
                                        adressrep = xdisrvdoc.CreateElement("base", "detailedAddress", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                        cusrprAdd.AppendChild(adressrep);

                                        XmlNode countryCode = xdisrvdoc.CreateElement("base", "countryCode", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                        countryCode.InnerText = cuscnt;
                                        adressrep.AppendChild(countryCode);

                                        XmlNode postalCode = xdisrvdoc.CreateElement("base", "postalCode", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                        postalCode.InnerText = cusrepInfo["iranyitoszam"].InnerText.Trim().Replace("H", "").Replace("-", "");
                                        adressrep.AppendChild(postalCode);

                                        XmlNode city = xdisrvdoc.CreateElement("base", "city", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                        city.InnerText = cusrepInfo["telepules"].InnerText.Trim();
                                        adressrep.AppendChild(city);

                                        XmlNode street = xdisrvdoc.CreateElement("base", "streetName", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                        // In the detailed form kozterulet_neve is required as
                                        // well. kozterulet_jellege is known to be non-blank
                                        // because this branch was chosen.
                                        street.InnerText = cusrepInfo["kozterulet_neve"].InnerText.Trim();
                                        adressrep.AppendChild(street);

                                        XmlNode publicplace = xdisrvdoc.CreateElement("base", "publicPlaceCategory", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                        publicplace.InnerText = cusrepInfo["kozterulet_jellege"].InnerText.Trim();
                                        adressrep.AppendChild(publicplace);

                                        if (cusrepInfo["hazszam"] != null && cusrepInfo["hazszam"].InnerText != String.Empty)
                                        {
                                            XmlNode number = xdisrvdoc.CreateElement("base", "number", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                            number.InnerText = cusrepInfo["hazszam"].InnerText.Trim();
                                            adressrep.AppendChild(number);
                                        }

                                        if (cusrepInfo["epulet"] != null && cusrepInfo["epulet"].InnerText != String.Empty)
                                        {
                                            XmlNode building = xdisrvdoc.CreateElement("base", "building", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                            building.InnerText = cusrepInfo["epulet"].InnerText.Trim();
                                            adressrep.AppendChild(building);
                                        }

                                        if (cusrepInfo["lepcsohaz"] != null && cusrepInfo["lepcsohaz"].InnerText != String.Empty)
                                        {
                                            XmlNode staircase = xdisrvdoc.CreateElement("base", "staircase", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                            staircase.InnerText = cusrepInfo["lepcsohaz"].InnerText.Trim();
                                            adressrep.AppendChild(staircase);
                                        }

                                        if (cusrepInfo["szint"] != null && cusrepInfo["szint"].InnerText != String.Empty)
                                        {
                                            XmlNode floor = xdisrvdoc.CreateElement("base", "floor", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                            floor.InnerText = cusrepInfo["szint"].InnerText.Trim();
                                            adressrep.AppendChild(floor);
                                        }

                                        if (cusrepInfo["ajto"] != null && cusrepInfo["ajto"].InnerText != String.Empty)
                                        {
                                            XmlNode doornr = xdisrvdoc.CreateElement("base", "door", "http://schemas.nav.gov.hu/OSA/3.0/base");
                                            doornr.InnerText = cusrepInfo["ajto"].InnerText.Trim();
                                            adressrep.AppendChild(doornr);
                                        }
                                    }
                                }

                                //fejléc commentjei: árfolyam, számlaforma, időszakos elszámolás
                                string grosstonet = "";
                                // invoiceCategory holds the szlaforma text, despite its name, and
                                // ends up in invoiceAppearance. It stays UNKNOWN when no such
                                // comment exists.
                                string invoiceCategory = "UNKNOWN";
                                
                                XmlNodeList invoiceList = headSzamlafej.SelectNodes("./comment()");
                                foreach (XmlComment comment in invoiceList)
                                {
                                    string commchk = comment.InnerText.Trim();
                                    // Header comments are matched with StartsWith on trimmed text,
                                    // so each tag must open its comment.
                                    if (commchk.StartsWith("<arfolyam>"))
                                    {
                                        commchk = commchk.Replace("<arfolyam>", "");
                                        commchk = commchk.Replace("</arfolyam>", "");
                                        grosstonet = commchk.Trim();
                                    }
                                    if (commchk.StartsWith("<szlaforma>"))
                                    {
                                        commchk = commchk.Replace("<szlaforma>", "");
                                        commchk = commchk.Replace("</szlaforma>", "");
                                        invoiceCategory = commchk.Trim();
                                    }
                                    // idoszakos_elszam must read TRUE in any case to set
                                    // periodicalInd.
                                    if (commchk.StartsWith("<idoszakos_elszam>"))
                                    {
                                        commchk = commchk.Replace("<idoszakos_elszam>", "");
                                        commchk = commchk.Replace("</idoszakos_elszam>", "");
                                        if (commchk.Trim().ToUpper() == "TRUE")
                                        {
                                            periodicalInd = true;
                                        }
                                    }
                                }

                                // converscurrtonum multiplies every ...HUF amount of this invoice:
                                // unit prices, line amounts, rate-group amounts and totals.
                                double converscurrtonum = 1; //konvertálási árfolyam

                                try
                                {
                                    converscurrtonum = Convert.ToDouble(grosstonet.Replace('.', cDecsep));
                                }
                                catch
                                {
                                    converscurrtonum = 1;
                                }

                                //InvoiceHead->InvoiceDetail
                                XmlNode invoiceDetailForm = xdisrvdoc.CreateElement("invoiceDetail");
                                invoiceHeadd.AppendChild(invoiceDetailForm);

                                string istatus = string.Empty;
                                if (headSzamlafej["szlatipus"] != null)
                                {
                                    // Type 2 gives SIMPLIFIED, types 5 and 7 give AGGREGATE, and
                                    // everything else gives NORMAL. Example: type 5 is AGGREGATE
                                    // here while operationtype above was CREATE.
                                    switch (headSzamlafej["szlatipus"].InnerText)
                                    {
                                        case "2":
                                            {
                                                istatus = "SIMPLIFIED";
                                                break;
                                            }
                                        case "5":
                                            {
                                                istatus = "AGGREGATE";
                                                break;
                                            }
                                        case "7":
                                            {
                                                istatus = "AGGREGATE";
                                                break;
                                            }
                                        default: //minden más
                                            {
                                                istatus = "NORMAL";
                                                break;
                                            }
                                    }
                                }
                                else
                                {
                                    istatus = "NORMAL";
                                }

                                XmlNode invcatform = xdisrvdoc.CreateElement("invoiceCategory");
                                invcatform.InnerText = istatus;
                                invoiceDetailForm.AppendChild(invcatform);


                                // invoiceDeliveryDate is the trimmed teljdatum text, written only
                                // when teljdatum exists.
                                if (headSzamlafej["teljdatum"] != null)
                                {
                                    XmlNode invdelform = xdisrvdoc.CreateElement("invoiceDeliveryDate");
                                    invdelform.InnerText = headSzamlafej["teljdatum"].InnerText.Trim();
                                    invoiceDetailForm.AppendChild(invdelform);
                                }

                                XmlNode sumperform = xdisrvdoc.CreateElement("periodicalSettlement");
                                sumperform.InnerText = periodicalInd ? "true" : "false";
                                invoiceDetailForm.AppendChild(sumperform);

                                XmlNode sbusnFrom = xdisrvdoc.CreateElement("smallBusinessIndicator");
                                sbusnFrom.InnerText = smallBusInd ? "true" : "false";
                                invoiceDetailForm.AppendChild(sbusnFrom);

                                // currencyCode is the penznem value from nem_kotelezo, or HUF.
                                XmlNode invoiceCurrency = xdisrvdoc.CreateElement("currencyCode");
                                invoiceCurrency.InnerText = OriginalCurr;
                                invoiceDetailForm.AppendChild(invoiceCurrency);

                                XmlNode custexchangeRate = xdisrvdoc.CreateElement("exchangeRate");
                                // For HUF invoices exchangeRate is 1. Otherwise it is the arfolyam
                                // text as written, which is empty when no such comment exists.
                                if (OriginalCurr != "HUF")
                                {
                                    custexchangeRate.InnerText = grosstonet;
                                }
                                else
                                {
                                    custexchangeRate.InnerText = "1";
                                }
                                invoiceDetailForm.AppendChild(custexchangeRate);

                                // utilitySettlementIndicator appears only for a modifying invoice
                                // whose modosito_szla had a kozmu comment reading TRUE in any
                                // case.
                                if (hasutility.ToUpper() == "TRUE")
                                {
                                    XmlNode utliform = xdisrvdoc.CreateElement("utilitySettlementIndicator");
                                    utliform.InnerText = "true";
                                    invoiceDetailForm.AppendChild(utliform);
                                }

                                // onszamla TRUE in zaradekok becomes selfBillingIndicator, written
                                // only when true.
                                if (aggregateinv)
                                {
                                    XmlNode programformatt = xdisrvdoc.CreateElement("selfBillingIndicator");
                                    programformatt.InnerText = "true";
                                    invoiceDetailForm.AppendChild(programformatt);
                                }

                                // paymentMethod and paymentDate are added only when nem_kotelezo
                                // supplied them, and they keep this order.
                                if (PaymentMethod != string.Empty)
                                {
                                    XmlNode cpaymeth = xdisrvdoc.CreateElement("paymentMethod");
                                    cpaymeth.InnerText = PaymentMethod;
                                    invoiceDetailForm.AppendChild(cpaymeth);
                                }

                                if (PaymentDate != string.Empty)
                                {                                    
                                    XmlNode cpaytdate = xdisrvdoc.CreateElement("paymentDate");
                                    cpaytdate.InnerText = PaymentDate;
                                    invoiceDetailForm.AppendChild(cpaytdate);
                                }
                                
                                // penzforgelsz TRUE becomes cashAccountingIndicator, written only
                                // when true.
                                if (overridetravel)
                                {
                                    XmlNode cpacform = xdisrvdoc.CreateElement("cashAccountingIndicator");
                                    cpacform.InnerText = "true";
                                    invoiceDetailForm.AppendChild(cpacform);
                                }

                                // invoiceAppearance is the szlaforma comment text, or UNKNOWN when
                                // there was none.
                                XmlNode appearenceform = xdisrvdoc.CreateElement("invoiceAppearance");
                                appearenceform.InnerText = invoiceCategory;
                                invoiceDetailForm.AppendChild(appearenceform);

                                // SelectNodes returns an empty list rather than null when nothing
                                // matches, so invoiceLines with its mergedItemIndicator is written
                                // even for an invoice without item elements.
                                XmlNodeList itemList = invoice.SelectNodes("*[local-name()='termek_szolgaltatas_tetelek']");
                                if (itemList != null)
                                {
                                    XmlNode ivlnf = xdisrvdoc.CreateElement("invoiceLines");
                                    invoiceNd.AppendChild(ivlnf);

                                    // mergedItemIndicator comes from the osszevont comment in
                                    // zaradekok and is false by default.
                                    XmlNode mergeind = xdisrvdoc.CreateElement("mergedItemIndicator");
                                    mergeind.InnerText = aggregatesig;
                                    ivlnf.AppendChild(mergeind);

                                    // Each termek_szolgaltatas_tetelek element becomes one line,
                                    // in source order. Its own comments carry the extra per-line
                                    // values.
                                    foreach (XmlNode item in itemList)
                                    {

                                        XmlNode line1 = xdisrvdoc.CreateElement("line");
                                        ivlnf.AppendChild(line1);

                                        // The per-line values start empty or false for every item,
                                        // so a comment on one line never sets a value of the next.
                                        string ltsorszam = string.Empty;
                                        string xmasorsz = string.Empty;
                                        string xmatype = string.Empty;
                                        string xmklaz = string.Empty;
                                        string xmclearSign = string.Empty;
                                        bool producttax = false;
                                        string xmrku = "";
                                        string xmrkem = "";
                                        string xmszvo = "";
                                        string xmszan = "";
                                        string taxex = "";

                                        List<string> xmtermkt = new List<string>(); //annyiszor ahány tkod:

                                        XmlNodeList commItem = item.SelectNodes("./comment()");

                                        // Tags are detected with Contains, and each test runs on
                                        // the text left by the previous tests. Every test strips
                                        // only its own tags, so one comment feeds one value, and a
                                        // tag that never appears leaves its variable at the empty
                                        // default.
                                        foreach (XmlComment comment in commItem)
                                        {
                                            string commchk = comment.InnerText.Trim();
                                            // tetelsorszam becomes lineNumber.
                                            if (commchk.Contains("<tetelsorszam>"))
                                            {
                                                commchk = commchk.Replace("<tetelsorszam>", "");
                                                commchk = commchk.Replace("</tetelsorszam>", "");
                                                ltsorszam = commchk.Trim();
                                            }
                                            // teteljelzo becomes lineNatureIndicator.
                                            if (commchk.Contains("<teteljelzo>"))
                                            {
                                                commchk = commchk.Replace("<teteljelzo>", "");
                                                commchk = commchk.Replace("</teteljelzo>", "");
                                                xmclearSign = commchk.Trim();
                                            }
                                            // etetelsorszam is the referenced line of a modified
                                            // invoice.
                                            if (commchk.Contains("<etetelsorszam>"))
                                            {
                                                commchk = commchk.Replace("<etetelsorszam>", "");
                                                commchk = commchk.Replace("</etetelsorszam>", "");
                                                xmasorsz = commchk.Trim();
                                            }
                                            // teteljell is the line operation.
                                            if (commchk.Contains("<teteljell>"))
                                            {
                                                commchk = commchk.Replace("<teteljell>", "");
                                                commchk = commchk.Replace("</teteljell>", "");
                                                xmatype = commchk.Trim();
                                            }
                                            // tkodtip is the product code category.
                                            if (commchk.Contains("<tkodtip>"))
                                            {
                                                commchk = commchk.Replace("<tkodtip>", "");
                                                commchk = commchk.Replace("</tkodtip>", "");
                                                xmklaz = commchk.Trim();

                                            }
                                            // termekdij_kot reading TRUE in any case marks the
                                            // line as obligated for a product fee. Without it,
                                            // none of the product fee data of the line is written.
                                            if (commchk.Contains("<termekdij_kot>"))
                                            {
                                                commchk = commchk.Replace("<termekdij_kot>", "");
                                                commchk = commchk.Replace("</termekdij_kot>", "");
                                                if (commchk.Trim().ToUpper() == "TRUE")
                                                {
                                                    producttax = true;
                                                }
                                            }
                                            // atvall_oka and atvall_ossz feed the takeover clause
                                            // of the product fee.
                                            if (commchk.Contains("<atvall_oka>"))
                                            {
                                                commchk = commchk.Replace("<atvall_oka>", "");
                                                commchk = commchk.Replace("</atvall_oka>", "");
                                                xmrku = commchk.Trim();
                                            }
                                            if (commchk.Contains("<atvall_ossz>"))
                                            {
                                                commchk = commchk.Replace("<atvall_ossz>", "");
                                                commchk = commchk.Replace("</atvall_ossz>", "");
                                                xmrkem = commchk.Trim();
                                            }
                                            // termekaram and termeksuly feed the customer
                                            // declaration of the product fee.
                                            if (commchk.Contains("<termekaram>"))
                                            {
                                                commchk = commchk.Replace("<termekaram>", "");
                                                commchk = commchk.Replace("</termekaram>", "");
                                                xmszvo = commchk.Trim();
                                            }
                                            if (commchk.Contains("<termeksuly>"))
                                            {
                                                commchk = commchk.Replace("<termeksuly>", "");
                                                commchk = commchk.Replace("</termeksuly>", "");
                                                xmszan = commchk.Trim();
                                            }


                                            if (commchk.Contains("<tetafahatkiv>"))
                                            {
                                                commchk = commchk.Replace("<tetafahatkiv>", "");
                                                commchk = commchk.Replace("</tetafahatkiv>", "");
                                            }
                                            // adoment_hiv gives the case code used when the line
                                            // has no usable VAT rate. It may also take the
                                            // code;rate form.
                                            if (commchk.Contains("<adoment_hiv>"))
                                            {
                                                commchk = commchk.Replace("<adoment_hiv>", "");
                                                commchk = commchk.Replace("</adoment_hiv>", "");
                                                taxex = commchk.Trim();
                                            }

                                            // A comment starting with KT or CSK in any case is
                                            // kept as written for lineProductFeeContent. It is
                                            // used only if it has six semicolon-separated fields.
                                            if (commchk.ToUpper().StartsWith("KT") || commchk.ToUpper().StartsWith("CSK"))
                                            {
                                                xmtermkt.Add(commchk);
                                            }
                                        }
                                        // lineNumber is written even when tetelsorszam was
                                        // missing, in which case it is empty.
                                        XmlNode invlinenr = xdisrvdoc.CreateElement("lineNumber");
                                        invlinenr.InnerText = ltsorszam;
                                        line1.AppendChild(invlinenr);

                                        // A line reference is added only with an etetelsorszam
                                        // value. lineOperation then takes the teteljell text,
                                        // which may be empty.
                                        if (xmasorsz != "")
                                        {
                                            XmlNode invlmod = xdisrvdoc.CreateElement("lineModificationReference");
                                            line1.AppendChild(invlmod);

                                            XmlNode mdrfsorszn = xdisrvdoc.CreateElement("lineNumberReference");
                                            mdrfsorszn.InnerText = xmasorsz;
                                            invlmod.AppendChild(mdrfsorszn);

                                            XmlNode invlinmodattr = xdisrvdoc.CreateElement("lineOperation");
                                            invlinmodattr.InnerText = xmatype;
                                            invlmod.AppendChild(invlinmodattr);
                                        }

                                        //line1->advanceData
                                        if (item["eloleg"] != null)
                                        {
                                            // Only the exact texts 1 and 2, without trimming, mark
                                            // an advance line.
                                            if (item["eloleg"].InnerText == "1" || item["eloleg"].InnerText == "2")
                                            {
                                                XmlNode invldata = xdisrvdoc.CreateElement("advanceData");
                                                line1.AppendChild(invldata);

                                                XmlNode advindform = xdisrvdoc.CreateElement("advanceIndicator");
                                                advindform.InnerText = "true";
                                                invldata.AppendChild(advindform);
                                            }
                                            else
                                            {
                                                //végszámla, nem jelöljük
                                            }
                                        }

                                        //productCodes
                                        if (item["besorszam"] != null && xmklaz != "" && item["besorszam"].InnerText.Trim() != String.Empty)
                                        {
                                            XmlNode product = xdisrvdoc.CreateElement("productCodes");
                                            line1.AppendChild(product);

                                            XmlNode pdcodeform = xdisrvdoc.CreateElement("productCode");
                                            product.AppendChild(pdcodeform);

                                            XmlNode pdcodeCatform = xdisrvdoc.CreateElement("productCodeCategory");
                                            pdcodeCatform.InnerText = xmklaz;
                                            pdcodeform.AppendChild(pdcodeCatform);

                                            // OWN codes go into productCodeOwnValue, and every
                                            // other category goes into productCodeValue, both
                                            // taken from besorszam.
                                            if (xmklaz == "OWN")
                                            {
                                                XmlNode pdcodeCatValform = xdisrvdoc.CreateElement("productCodeOwnValue");
                                                pdcodeCatValform.InnerText = item["besorszam"].InnerText.Trim();
                                                pdcodeform.AppendChild(pdcodeCatValform);
                                            }
                                            else
                                            {
                                                XmlNode pdcodeCatValform = xdisrvdoc.CreateElement("productCodeValue");
                                                pdcodeCatValform.InnerText = item["besorszam"].InnerText.Trim();
                                                pdcodeform.AppendChild(pdcodeCatValform);
                                            }
                                        }

                                        // lineExpressionIndicator is true only when termeknev,
                                        // menny, mertekegys and nettoegysar all exist, regardless
                                        // of their content.
                                        XmlNode lexpIndicator = xdisrvdoc.CreateElement("lineExpressionIndicator");
                                        if (item["termeknev"] != null && item["menny"] != null
                                            && item["mertekegys"] != null && item["nettoegysar"] != null)
                                        {
                                            lexpIndicator.InnerText = "true";
                                        }
                                        else
                                        {
                                            lexpIndicator.InnerText = "false";
                                        }
                                        line1.AppendChild(lexpIndicator);

                                        // lineNatureIndicator is written only when a teteljelzo
                                        // comment was found.
                                        if (xmclearSign != string.Empty)
                                        {
                                            XmlNode lindnature = xdisrvdoc.CreateElement("lineNatureIndicator");
                                            lindnature.InnerText = xmclearSign;
                                            line1.AppendChild(lindnature);
                                        }

                                        if (item["termeknev"] != null)
                                        {
                                            XmlNode ldescform = xdisrvdoc.CreateElement("lineDescription");
                                            // lineDescription keeps termeknev as written, without
                                            // trimming.
                                            ldescform.InnerText = item["termeknev"].InnerText;
                                            line1.AppendChild(ldescform);
                                        }

                                        if (item["menny"] != null)
                                        {
                                            XmlNode quaantform = xdisrvdoc.CreateElement("quantity");
                                            // quantity keeps the menny text as written, without
                                            // number conversion.
                                            quaantform.InnerText = item["menny"].InnerText;
                                            line1.AppendChild(quaantform);
                                        }

                                        //measure unit
                                        if (item["mertekegys"] != null)
                                        {
                                            // usunits lists the unit codes that are accepted as
                                            // they are. Any other unit becomes OWN, with the text
                                            // placed in unitOfMeasureOwn.
                                            string[] usunits = "PIECE,KILOGRAM,TON,KWH,DAY,HOUR,MINUTE,MONTH,LITER,KILOMETER,CUBIC_METER,METER,LINEAR_METER,CARTON,PACK".Split(',');

                                            // The unit is trimmed and upper-cased first. The
                                            // switch compares its lower-case form with Hungarian
                                            // and short spellings. Example: Db becomes DB, whose
                                            // lower form db maps to PIECE.
                                            string unusunit = item["mertekegys"].InnerText.Trim().ToUpper();
                                            switch (unusunit.ToLower())
                                            {
                                                case "csomag": unusunit = "PACK"; break;
                                                case "karton": unusunit = "CARTON"; break;
                                                case "nap": unusunit = "DAY"; break;
                                                case "hónap": unusunit = "MONTH"; break;
                                                case "óra": unusunit = "HOUR"; break;
                                                case "darab":
                                                case "db": unusunit = "PIECE"; break;
                                                case "kg":
                                                case "kilogramm": unusunit = "KILOGRAM"; break;
                                                case "km":
                                                case "kilométer":
                                                case "kilóméter": unusunit = "KILOMETER"; break;
                                                case "tonna":
                                                case "ton":
                                                case "t":
                                                case "to": unusunit = "TON"; break;
                                                case "meter":
                                                case "méter":
                                                case "m": unusunit = "METER"; break;
                                                case "liter":
                                                case "l": unusunit = "LITER"; break;
                                                case "m3":
                                                case "köbméter": unusunit = "CUBIC_METER"; break;
                                                case "fm": unusunit = "LINEAR_METER"; break;                                                
                                            }

                                            // isown starts true and is cleared when the final text
                                            // equals an entry of usunits, so a unit already
                                            // spelled like KWH or MINUTE passes through unchanged.
                                            bool isown = true; //ha nem a listában szereplő egység, akkor OWN és kötelező a unitOfMeasureOwn kitöltése

                                            foreach (string unitd in usunits)
                                            {
                                                if (unitd == unusunit)
                                                {
                                                    isown = false;
                                                }
                                            }

                                            if (isown == false)
                                            {
                                                XmlNode unitmeasure = xdisrvdoc.CreateElement("unitOfMeasure");
                                                unitmeasure.InnerText = unusunit;
                                                line1.AppendChild(unitmeasure);
                                            }
                                            else
                                            {
                                                // Example: doboz has no mapping, so it becomes DOBOZ
                                                // and is written as unitOfMeasure OWN with
                                                // unitOfMeasureOwn DOBOZ.
                                                XmlNode unitmeasure = xdisrvdoc.CreateElement("unitOfMeasure");
                                                unitmeasure.InnerText = "OWN";
                                                line1.AppendChild(unitmeasure);

                                                XmlNode unitmeasureown = xdisrvdoc.CreateElement("unitOfMeasureOwn");
                                                unitmeasureown.InnerText = unusunit;
                                                line1.AppendChild(unitmeasureown);
                                            }
                                        }

                                        if (item["nettoegysar"] != null)
                                        {
                                            XmlNode unitprice = xdisrvdoc.CreateElement("unitPrice");
                                            // unitPrice keeps the source text, and unitPriceHUF is
                                            // computed from it.
                                            unitprice.InnerText = item["nettoegysar"].InnerText;
                                            line1.AppendChild(unitprice);

                                            double tizez = 1;
                                            try
                                            {
                                                tizez = Convert.ToDouble(item["nettoegysar"].InnerText.Replace('.', cDecsep));
                                            }
                                            catch
                                            {
                                              
                                            }

                                            // The price is multiplied by the invoice rate and
                                            // rounded to two decimals. Example: 10.5 at a rate of
                                            // 385.5 gives 4047.75.
                                            tizez = tizez * converscurrtonum;
                                            tizez = Math.Round(tizez, 2);

                                            XmlNode unitprhuf = xdisrvdoc.CreateElement("unitPriceHUF");
                                            // double.ToString uses the current culture, so its
                                            // decimal separator is swapped back to a dot for the
                                            // XML. Example: 4047,75 in a comma culture is written
                                            // 4047.75.
                                            unitprhuf.InnerText = tizez.ToString().Replace(cDecsep, '.');
                                            line1.AppendChild(unitprhuf);
                                        }

                                        //line discount
                                        if (item["arengedm"] != null)
                                        {
                                            double engedmenyszazalek = 0;
                                            double engedmenyertek = 0;
                                            double.TryParse(item["menny"]?.InnerText, out engedmenyszazalek);
                                            double.TryParse(item["arengedm"].InnerText, out engedmenyertek);

                                            XmlNode lineDiscount = xdisrvdoc.CreateElement("lineDiscountData");
                                            line1.AppendChild(lineDiscount);

                                            XmlNode discountDescription = xdisrvdoc.CreateElement("discountDescription");
                                            discountDescription.InnerText = "Engedmény";
                                            lineDiscount.AppendChild(discountDescription);

                                            XmlNode discountValue = xdisrvdoc.CreateElement("discountValue");
                                            discountValue.InnerText = item["arengedm"].InnerText;
                                            lineDiscount.AppendChild(discountValue);
                                        }


                                        // szlatipus 2, the SIMPLIFIED category, takes the
                                        // simplified amount layout. Every other type uses
                                        // lineAmountsNormal.
                                        if (szlatipus != "2") //nincs egyszerűsített számla
                                        {
                                            //lineAmountsNormal
                                            XmlNode lAmountsNormal = xdisrvdoc.CreateElement("lineAmountsNormal");
                                            line1.AppendChild(lAmountsNormal);

                                            XmlNode lineNetAmountData = xdisrvdoc.CreateElement("lineNetAmountData");
                                            lAmountsNormal.AppendChild(lineNetAmountData);

                                            XmlNode winvform = xdisrvdoc.CreateElement("lineNetAmount");
                                            // nettoar is read without a null check, so a normal
                                            // line must have it.
                                            winvform.InnerText = item["nettoar"].InnerText;
                                            lineNetAmountData.AppendChild(winvform);

                                            double netamtlinehuf = 1;
                                            try
                                            {
                                                netamtlinehuf = Convert.ToDouble(item["nettoar"].InnerText.Replace('.', cDecsep));
                                            }
                                            catch
                                            {
                                                
                                            }
                                            // Example: a nettoar of 100 gives 100 at a rate of 1
                                            // and 38550 at a rate of 385.5.
                                            netamtlinehuf = netamtlinehuf * converscurrtonum;
                                            netamtlinehuf = Math.Round(netamtlinehuf, 2);

                                            XmlNode netamtlineHUF = xdisrvdoc.CreateElement("lineNetAmountHUF");
                                            netamtlineHUF.InnerText = netamtlinehuf.ToString().Replace(cDecsep, '.');
                                            lineNetAmountData.AppendChild(netamtlineHUF);

                                            XmlNode lvatRate = xdisrvdoc.CreateElement("lineVatRate");
                                            lAmountsNormal.AppendChild(lvatRate);

                                            // xmliner is the adokulcs value as a number, or 0 when
                                            // it is missing or does not parse. A value of 0 sends
                                            // the line to the case-code branches.
                                            double xmliner = 0;
                                            string chker = "";
                                            if (item["adokulcs"] != null)
                                            {
                                                chker = item["adokulcs"].InnerText;
                                                try
                                                {
                                                    xmliner = Convert.ToDouble(chker.Replace('.', cDecsep));
                                                }
                                                catch
                                                {
                                                   
                                                }
                                            }

                                            string chker2 = "";
                                            if (item["adoertek"] != null)
                                            {
                                                chker2 = item["adoertek"].InnerText;
                                                try
                                                {
                                                    double prd1 = Convert.ToDouble(chker2.Replace('.', cDecsep));
                                                }
                                                catch
                                                {
                                                  
                                                }
                                            }

                                            // Any non-zero rate writes vatPercentage, unless
                                            // ford_ado made overridereverse true.
                                            if ((!overridereverse) && (xmliner != 0))
                                            {
                                                double prd1 = Convert.ToDouble(item["adokulcs"].InnerText.Replace('.', cDecsep));
                                                // The percentage becomes a fraction. Example: an
                                                // adokulcs of 27 gives 0.27, and 5 gives 0.05.
                                                prd1 = prd1 / 100;
                                                XmlNode vatpercent = xdisrvdoc.CreateElement("vatPercentage");
                                                vatpercent.InnerText = prd1.ToString().Replace(cDecsep, '.');
                                                lvatRate.AppendChild(vatpercent);
                                            }
                                            else
                                            {
                                                // The case code is tried in a fixed order: exemption
                                                // list, then vatExemption; out-of-scope list, then
                                                // vatOutOfScope; FORDADO, then
                                                // vatDomesticReverseCharge; TRAVEL_AGENCY,
                                                // SECOND_HAND, ARTWORK or ANTIQUES, then
                                                // marginSchemeIndicator with that code; text
                                                // containing a semicolon, then vatAmountMismatch;
                                                // NOAFA, then noVatCharge. Only the first match
                                                // writes anything.
                                                if (DicReasons13bekezdes.Contains(taxex))
                                                {
                                                    //13 bekezdés
                                                    XmlNode reason13 = xdisrvdoc.CreateElement("vatExemption");
                                                    lvatRate.AppendChild(reason13);

                                                    XmlNode reasonCode = xdisrvdoc.CreateElement("case");
                                                    reasonCode.InnerText = taxex;
                                                    reason13.AppendChild(reasonCode);

                                                    XmlNode reasonText = xdisrvdoc.CreateElement("reason");
                                                    reasonText.InnerText = DicReasons[taxex];
                                                    reason13.AppendChild(reasonText);
                                                }
                                                else
                                                {
                                                    if (DicReasonsAfaTvHatalyonKivul.Contains(taxex))
                                                    {
                                                        //Áfa tv. hatályán kívül
                                                        XmlNode reason13 = xdisrvdoc.CreateElement("vatOutOfScope");
                                                        lvatRate.AppendChild(reason13);

                                                        XmlNode reasonCode = xdisrvdoc.CreateElement("case");
                                                        reasonCode.InnerText = taxex;
                                                        reason13.AppendChild(reasonCode);

                                                        XmlNode reasonText = xdisrvdoc.CreateElement("reason");
                                                        reasonText.InnerText = DicReasons[taxex];
                                                        reason13.AppendChild(reasonText);

                                                    }
                                                    else
                                                    {
                                                        //FORDADO
                                                        if (taxex == "FORDADO")
                                                        {
                                                            XmlNode reverseCharge = xdisrvdoc.CreateElement("vatDomesticReverseCharge");
                                                            reverseCharge.InnerText = "true";
                                                            lvatRate.AppendChild(reverseCharge);
                                                        }
                                                        else
                                                        {
                                                            if (taxex == "TRAVEL_AGENCY")
                                                            {
                                                                XmlNode travelCharge = xdisrvdoc.CreateElement("marginSchemeIndicator");
                                                                travelCharge.InnerText = taxex;
                                                                lvatRate.AppendChild(travelCharge);
                                                            }
                                                            else
                                                            {
                                                                if (taxex == "SECOND_HAND")
                                                                {
                                                                    XmlNode travelCharge = xdisrvdoc.CreateElement("marginSchemeIndicator");
                                                                    travelCharge.InnerText = taxex;
                                                                    lvatRate.AppendChild(travelCharge);
                                                                }
                                                                else
                                                                {
                                                                    if (taxex == "ARTWORK")
                                                                    {
                                                                        XmlNode travelCharge = xdisrvdoc.CreateElement("marginSchemeIndicator");
                                                                        travelCharge.InnerText = taxex;
                                                                        lvatRate.AppendChild(travelCharge);
                                                                    }
                                                                    else
                                                                    {
                                                                        if (taxex == "ANTIQUES")
                                                                        {
                                                                            XmlNode travelCharge = xdisrvdoc.CreateElement("marginSchemeIndicator");
                                                                            travelCharge.InnerText = taxex;
                                                                            lvatRate.AppendChild(travelCharge);
                                                                        }
                                                                        else
                                                                        {
                                                                            //"OK;KULCS" formában
                                                                            if (taxex.Contains(";"))
                                                                            {
                                                                                // Example: an adoment_hiv of REFUNDABLE_VAT;0.27
                                                                                // writes case REFUNDABLE_VAT and vatRate 0.27. Only
                                                                                // the first two fields are used.
                                                                                string[] taxdata = taxex.Split(';');

                                                                                XmlNode travelCharge = xdisrvdoc.CreateElement("vatAmountMismatch");
                                                                                lvatRate.AppendChild(travelCharge);

                                                                                XmlNode marginreason = xdisrvdoc.CreateElement("case");
                                                                                marginreason.InnerText = taxdata[0];
                                                                                travelCharge.AppendChild(marginreason);

                                                                                XmlNode marginrate = xdisrvdoc.CreateElement("vatRate");
                                                                                marginrate.InnerText = taxdata[1];
                                                                                travelCharge.AppendChild(marginrate);
                                                                            }
                                                                            else
                                                                            {
                                                                                // NOAFA is the last code tested. Any other code,
                                                                                // including an empty one, leaves lineVatRate without
                                                                                // content.
                                                                                if(taxex == "NOAFA")
                                                                                {
                                                                                    XmlNode noVatCharge = xdisrvdoc.CreateElement("noVatCharge");
                                                                                    noVatCharge.InnerText = "true";
                                                                                    lvatRate.AppendChild(noVatCharge);
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            //xml-ben a tételnek van adóértéke?
                                            if (item["adoertek"] != null)
                                            {
                                                // lineVatData is added only when the line has
                                                // adoertek. The amount text is copied, and its HUF
                                                // value is computed.
                                                XmlNode winvatform = xdisrvdoc.CreateElement("lineVatData");
                                                lAmountsNormal.AppendChild(winvatform);

                                                XmlNode winvamtform = xdisrvdoc.CreateElement("lineVatAmount");
                                                winvamtform.InnerText = item["adoertek"].InnerText;
                                                winvatform.AppendChild(winvamtform);

                                                double huftz = 1;
                                                try
                                                {
                                                    huftz = Convert.ToDouble(item["adoertek"].InnerText.Replace('.', cDecsep));
                                                }
                                                catch
                                                {
                                                  
                                                }
                                                // Example: an adoertek of 27 at a rate of 385.5
                                                // gives 10408.5.
                                                huftz = huftz * converscurrtonum;
                                                huftz = Math.Round(huftz, 2);

                                                XmlNode winvamthufform = xdisrvdoc.CreateElement("lineVatAmountHUF");
                                                winvamthufform.InnerText = huftz.ToString().Replace(cDecsep, '.');
                                                winvatform.AppendChild(winvamthufform);

                                            }

                                            //ha van bruttoar elem
                                            if (item["bruttoar"] != null && item["bruttoar"].InnerText.Trim() != String.Empty)
                                            {
                                                // Gross data is added only for a non-blank bruttoar
                                                // and is the last part of lineAmountsNormal.
                                                XmlNode linegross = xdisrvdoc.CreateElement("lineGrossAmountData");
                                                lAmountsNormal.AppendChild(linegross);

                                                XmlNode winvgrform = xdisrvdoc.CreateElement("lineGrossAmountNormal");
                                                winvgrform.InnerText = item["bruttoar"].InnerText;
                                                linegross.AppendChild(winvgrform);

                                                double spoiled = 1;

                                                try
                                                {
                                                    spoiled = Convert.ToDouble(item["bruttoar"].InnerText.Replace('.', cDecsep));
                                                }
                                                catch
                                                {
                                                    
                                                }
                                                // The gross HUF value uses the same
                                                // multiply-and-round rule as the net and VAT
                                                // amounts.
                                                spoiled = spoiled * converscurrtonum;
                                                spoiled = Math.Round(spoiled, 2);

                                                XmlNode lnormhuf = xdisrvdoc.CreateElement("lineGrossAmountNormalHUF");
                                                lnormhuf.InnerText = spoiled.ToString().Replace(cDecsep, '.');
                                                linegross.AppendChild(lnormhuf);
                                            }
                                        }
                                        else
                                        {
                                            //lineAmountsSimplified
                                            XmlNode lineamountssimpl = xdisrvdoc.CreateElement("lineAmountsSimplified");
                                            // The simplified layout carries a VAT content and one
                                            // gross amount instead of net, VAT and gross amounts.
                                            line1.AppendChild(lineamountssimpl);

                                            XmlNode lineativrate = xdisrvdoc.CreateElement("lineVatRate");
                                            lineamountssimpl.AppendChild(lineativrate);

                                            double xmliner = 0;
                                            string chker = "";
                                            // xmliner here comes from szazalekertek, not adokulcs.
                                            if (item["szazalekertek"] != null)
                                            {
                                                chker = item["szazalekertek"].InnerText;
                                                try
                                                {
                                                    xmliner = Convert.ToDouble(chker.Replace('.', cDecsep));
                                                }
                                                catch
                                                {

                                                }
                                            }

                                            // Unlike for normal lines, overridereverse is not
                                            // consulted: any non-zero szazalekertek writes
                                            // vatContent. Example: 21.26 gives 0.2126.
                                            if (xmliner != 0)
                                            {
                                                double sipr1 = Convert.ToDouble(item["szazalekertek"].InnerText.Replace('.', cDecsep));
                                                sipr1 = sipr1 / 100;
                                                XmlNode vatpercent = xdisrvdoc.CreateElement("vatContent");
                                                vatpercent.InnerText = sipr1.ToString().Replace(cDecsep, '.');
                                                lineativrate.AppendChild(vatpercent);
                                            }
                                            else
                                            {
                                                // The fallback chain is the same as for normal lines
                                                // and writes into this lineVatRate.
                                                if (DicReasons13bekezdes.Contains(taxex))
                                                {
                                                    //13 bekezdés
                                                    XmlNode reason13 = xdisrvdoc.CreateElement("vatExemption");
                                                    lineativrate.AppendChild(reason13);

                                                    XmlNode reasonCode = xdisrvdoc.CreateElement("case");
                                                    reasonCode.InnerText = taxex;
                                                    reason13.AppendChild(reasonCode);

                                                    XmlNode reasonText = xdisrvdoc.CreateElement("reason");
                                                    reasonText.InnerText = DicReasons[taxex];
                                                    reason13.AppendChild(reasonText);
                                                }
                                                else
                                                {
                                                    if (DicReasonsAfaTvHatalyonKivul.Contains(taxex))
                                                    {
                                                        //Áfa tv. hatályán kívül
                                                        XmlNode reason13 = xdisrvdoc.CreateElement("vatOutOfScope");
                                                        lineativrate.AppendChild(reason13);

                                                        XmlNode reasonCode = xdisrvdoc.CreateElement("case");
                                                        reasonCode.InnerText = taxex;
                                                        reason13.AppendChild(reasonCode);

                                                        XmlNode reasonText = xdisrvdoc.CreateElement("reason");
                                                        reasonText.InnerText = DicReasons[taxex];
                                                        reason13.AppendChild(reasonText);

                                                    }
                                                    else
                                                    {
                                                        //FORDADO
                                                        if (taxex == "FORDADO")
                                                        {
                                                            XmlNode reverseCharge = xdisrvdoc.CreateElement("vatDomesticReverseCharge");
                                                            reverseCharge.InnerText = "true";
                                                            lineativrate.AppendChild(reverseCharge);
                                                        }
                                                        else
                                                        {
                                                            if (taxex == "TRAVEL_AGENCY")
                                                            {
                                                                XmlNode travelCharge = xdisrvdoc.CreateElement("marginSchemeIndicator");
                                                                travelCharge.InnerText = taxex;
                                                                lineativrate.AppendChild(travelCharge);
                                                            }
                                                            else
                                                            {
                                                                if (taxex == "SECOND_HAND")
                                                                {
                                                                    XmlNode travelCharge = xdisrvdoc.CreateElement("marginSchemeIndicator");
                                                                    travelCharge.InnerText = taxex;
                                                                    lineativrate.AppendChild(travelCharge);
                                                                }
                                                                else
                                                                {
                                                                    if (taxex == "ARTWORK")
                                                                    {
                                                                        XmlNode travelCharge = xdisrvdoc.CreateElement("marginSchemeIndicator");
                                                                        travelCharge.InnerText = taxex;
                                                                        lineativrate.AppendChild(travelCharge);
                                                                    }
                                                                    else
                                                                    {
                                                                        if (taxex == "ANTIQUES")
                                                                        {
                                                                            XmlNode travelCharge = xdisrvdoc.CreateElement("marginSchemeIndicator");
                                                                            travelCharge.InnerText = taxex;
                                                                            lineativrate.AppendChild(travelCharge);
                                                                        }
                                                                        else
                                                                        {
                                                                            //"OK;KULCS" formában
                                                                            if (taxex.Contains(";"))
                                                                            {
                                                                                string[] taxdata = taxex.Split(';');

                                                                                XmlNode travelCharge = xdisrvdoc.CreateElement("vatAmountMismatch");
                                                                                lineativrate.AppendChild(travelCharge);

                                                                                XmlNode marginreason = xdisrvdoc.CreateElement("case");
                                                                                marginreason.InnerText = taxdata[0];
                                                                                travelCharge.AppendChild(marginreason);

                                                                                XmlNode marginrate = xdisrvdoc.CreateElement("vatRate");
                                                                                marginrate.InnerText = taxdata[1];
                                                                                travelCharge.AppendChild(marginrate);
                                                                            }
                                                                            else
                                                                            {
                                                                                if (taxex == "NOAFA")
                                                                                {
                                                                                    XmlNode noVatCharge = xdisrvdoc.CreateElement("noVatCharge");
                                                                                    noVatCharge.InnerText = "true";
                                                                                    lineativrate.AppendChild(noVatCharge);
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            XmlNode lineGrform = xdisrvdoc.CreateElement("lineGrossAmountSimplified");
                                            // bruttoar is required on a simplified line. Without
                                            // it the invoice fails.
                                            lineGrform.InnerText = item["bruttoar"].InnerText;
                                            lineamountssimpl.AppendChild(lineGrform);

                                            double temp = 1;

                                            try
                                            {
                                                temp = Convert.ToDouble(item["bruttoar"].InnerText.Replace('.', cDecsep));
                                            }
                                            catch
                                            {
                                               
                                            }
                                            // Example: a bruttoar of 127 at a rate of 385.5 gives
                                            // 48958.5.
                                            temp = temp * converscurrtonum;
                                            temp = Math.Round(temp, 2);

                                            XmlNode ltheuf = xdisrvdoc.CreateElement("lineGrossAmountSimplifiedHUF");
                                            ltheuf.InnerText = temp.ToString().Replace(cDecsep, '.');
                                            lineamountssimpl.AppendChild(ltheuf);
                                        }

                                        // Types 5 and 7 are the ones mapped to AGGREGATE above.
                                        // Only their lines may carry aggregateInvoiceLineData,
                                        // filled from gyujto_szla_csoport.
                                        if (szlatipus == "5" || szlatipus == "7") //csak gyűjtőszámlákra
                                        {
                                            if (item["gyujto_szla_csoport"] != null)
                                            {
                                                XmlNode linAgBs = xdisrvdoc.CreateElement("aggregateInvoiceLineData");
                                                line1.AppendChild(linAgBs);

                                                XmlNode liagnnif = xdisrvdoc.CreateElement("lineDeliveryDate");
                                                liagnnif.InnerText = item["gyujto_szla_csoport"].InnerText;
                                                linAgBs.AppendChild(liagnnif);
                                            }
                                        }

                                        if (producttax)
                                        {
                                            // obligatedForProductFee is followed by the optional
                                            // clauses and by one content block per KT or CSK
                                            // comment.
                                            XmlNode ltaxindicator = xdisrvdoc.CreateElement("obligatedForProductFee");
                                            ltaxindicator.InnerText = "true";
                                            line1.AppendChild(ltaxindicator);

                                            // The takeover clause needs atvall_oka. takeoverAmount
                                            // is the atvall_ossz text, which may be empty.
                                            if (xmrku != string.Empty)
                                            {
                                                XmlNode lstaktrans = xdisrvdoc.CreateElement("productFeeClause");
                                                line1.AppendChild(lstaktrans);

                                                XmlNode astsub = xdisrvdoc.CreateElement("productFeeTakeoverData");
                                                lstaktrans.AppendChild(astsub);

                                                XmlNode tkInd = xdisrvdoc.CreateElement("takeoverReason");
                                                tkInd.InnerText = xmrku;
                                                astsub.AppendChild(tkInd);

                                                XmlNode ltagtkovTax = xdisrvdoc.CreateElement("takeoverAmount");
                                                ltagtkovTax.InnerText = xmrkem;
                                                astsub.AppendChild(ltagtkovTax);
                                            }

                                            // A customer declaration needs termekaram, and
                                            // productFeeWeight is the termeksuly text. When both
                                            // clauses apply, two separate productFeeClause
                                            // elements are added.
                                            if (xmszvo != string.Empty)
                                            {
                                                XmlNode structdecltrm = xdisrvdoc.CreateElement("productFeeClause");
                                                line1.AppendChild(structdecltrm);

                                                XmlNode ltax = xdisrvdoc.CreateElement("customerDeclaration");
                                                structdecltrm.AppendChild(ltax);

                                                XmlNode line1_taxform = xdisrvdoc.CreateElement("productStream");
                                                line1_taxform.InnerText = xmszvo;
                                                ltax.AppendChild(line1_taxform);

                                                XmlNode noncashworth = xdisrvdoc.CreateElement("productFeeWeight");
                                                noncashworth.InnerText = xmszan;
                                                ltax.AppendChild(noncashworth);


                                            }

                                            // Each collected KT or CSK comment becomes one
                                            // lineProductFeeContent, in comment order.
                                            foreach (string termekdijarr in xmtermkt)
                                            {
                                                string[] termkt = termekdijarr.Split(';');
                                                // Only comments with exactly six fields are used,
                                                // and others are skipped without a message. Example:
                                                // KT;1234;2;KG;57;114 gives category KT, value 1234,
                                                // quantity 2, unit KG, rate 57 and amount 114.
                                                if (termkt.Length == 6)
                                                {
                                                    XmlNode line1_taxterms = xdisrvdoc.CreateElement("lineProductFeeContent");
                                                    line1.AppendChild(line1_taxterms);

                                                    XmlNode line1_taxform = xdisrvdoc.CreateElement("productFeeCode");
                                                    line1_taxterms.AppendChild(line1_taxform);

                                                    XmlNode xmltcatcod = xdisrvdoc.CreateElement("productCodeCategory");
                                                    xmltcatcod.InnerText = termkt[0];
                                                    line1_taxform.AppendChild(xmltcatcod);

                                                    XmlNode xmltcatval = xdisrvdoc.CreateElement("productCodeValue");
                                                    xmltcatval.InnerText = termkt[1];
                                                    line1_taxform.AppendChild(xmltcatval);

                                                    XmlNode line1_form1wqt57 = xdisrvdoc.CreateElement("productFeeQuantity");
                                                    line1_form1wqt57.InnerText = termkt[2];
                                                    line1_taxterms.AppendChild(line1_form1wqt57);

                                                    XmlNode line1_form1wqt = xdisrvdoc.CreateElement("productFeeMeasuringUnit");
                                                    // The measuring unit field is upper-cased. The other
                                                    // fields are copied as written.
                                                    line1_form1wqt.InnerText = termkt[3].ToUpper();
                                                    line1_taxterms.AppendChild(line1_form1wqt);

                                                    XmlNode rtaxpform = xdisrvdoc.CreateElement("productFeeRate");
                                                    rtaxpform.InnerText = termkt[4];
                                                    line1_taxterms.AppendChild(rtaxpform);

                                                    XmlNode line1_form1wqt2 = xdisrvdoc.CreateElement("productFeeAmount");
                                                    line1_form1wqt2.InnerText = termkt[5];
                                                    line1_taxterms.AppendChild(line1_form1wqt2);
                                                }
                                            }

                                        }
                                    }
                                }

                                //termékdíj összesítő
                                if (Aggregates.Count > 0)
                                {
                                    // productFeeSummary is created whenever Aggregates has any
                                    // entry, even if no entry has the seven fields needed to fill
                                    // it.
                                    XmlNode StermOpre = xdisrvdoc.CreateElement("productFeeSummary");
                                    invoiceNd.AppendChild(StermOpre);

                                    // WBotH sums the parsed amounts of one group, and ezLevan
                                    // counts that group's entries.
                                    double WBotH = 0;
                                    int ezLevan = 0;
                                    foreach (string visszatros in Aggregates)
                                    {
                                        string[] termkt = visszatros.Split(';');
                                        // Entries are split on semicolons and used only when they
                                        // have exactly seven fields with REFUND first. An entry
                                        // whose first field carries extra spaces is skipped.
                                        // Example: REFUND;KT;1234;2;KG;57;114 gives category KT,
                                        // value 1234, quantity 2, unit KG, rate 57 and amount 114.
                                        if ((termkt.Length == 7) && (termkt[0] == "REFUND"))
                                        {
                                            ezLevan++;

                                            // productFeeOperation is written once, before the
                                            // first REFUND data block, so all refunds share one
                                            // operation element.
                                            if (ezLevan == 1)
                                            {
                                                XmlNode invoiceinvoicesStermform = xdisrvdoc.CreateElement("productFeeOperation");
                                                invoiceinvoicesStermform.InnerText = termkt[0];
                                                StermOpre.AppendChild(invoiceinvoicesStermform);
                                            }

                                            XmlNode StermSumry = xdisrvdoc.CreateElement("productFeeData");
                                            StermOpre.AppendChild(StermSumry);

                                            XmlNode StermTaxCat = xdisrvdoc.CreateElement("productFeeCode");
                                            StermSumry.AppendChild(StermTaxCat);

                                            XmlNode StermprTaxcat = xdisrvdoc.CreateElement("productCodeCategory");
                                            StermprTaxcat.InnerText = termkt[1];
                                            StermTaxCat.AppendChild(StermprTaxcat);

                                            XmlNode StermprTaxval = xdisrvdoc.CreateElement("productCodeValue");
                                            StermprTaxval.InnerText = termkt[2];
                                            StermTaxCat.AppendChild(StermprTaxval);

                                            XmlNode StermTaxQt = xdisrvdoc.CreateElement("productFeeQuantity");
                                            StermTaxQt.InnerText = termkt[3];
                                            StermSumry.AppendChild(StermTaxQt);

                                            XmlNode StermTaxQty = xdisrvdoc.CreateElement("productFeeMeasuringUnit");
                                            StermTaxQty.InnerText = termkt[4].ToUpper();
                                            StermSumry.AppendChild(StermTaxQty);

                                            XmlNode StermTaxRate = xdisrvdoc.CreateElement("productFeeRate");
                                            StermTaxRate.InnerText = termkt[5];
                                            StermSumry.AppendChild(StermTaxRate);

                                            double huf = 0;
                                            try
                                            {
                                                // An amount that does not parse still appears as
                                                // text but adds 0 to the sum.
                                                huf = Convert.ToDouble(termkt[6].Replace('.', cDecsep));
                                            }
                                            catch
                                            {

                                            }
                                            WBotH = WBotH + huf;
                                            XmlNode StermTaxVat = xdisrvdoc.CreateElement("productFeeAmount");
                                            StermTaxVat.InnerText = termkt[6];
                                            StermSumry.AppendChild(StermTaxVat);
                                        }
                                    }
                                    // productChargeSum closes the REFUND group with the total of
                                    // the parsed amounts. Example: amounts 100 and 50.5 give
                                    // 150.5.
                                    if (ezLevan > 0)
                                    {
                                        XmlNode wtinvwtform = xdisrvdoc.CreateElement("productChargeSum");
                                        wtinvwtform.InnerText = WBotH.ToString().Replace(cDecsep, '.');
                                        StermOpre.AppendChild(wtinvwtform);
                                    }

                                    // The sum is reset, and the same layout is repeated for
                                    // DEPOSIT entries, so refunds come before deposits inside
                                    // productFeeSummary whatever the comment order.
                                    WBotH = 0;
                                    int ezLejon = 0;
                                    foreach (string visszatros in Aggregates)
                                    {
                                        string[] termkt = visszatros.Split(';');
                                        if ((termkt.Length == 7) && (termkt[0] == "DEPOSIT"))
                                        {
                                            ezLejon++;

                                            if (ezLejon == 1)
                                            {
                                                XmlNode invoiceinvoicesStermform = xdisrvdoc.CreateElement("productFeeOperation");
                                                invoiceinvoicesStermform.InnerText = termkt[0];
                                                StermOpre.AppendChild(invoiceinvoicesStermform);
                                            }

                                            XmlNode StermSumry = xdisrvdoc.CreateElement("productFeeData");
                                            StermOpre.AppendChild(StermSumry);

                                            XmlNode StermTaxCat = xdisrvdoc.CreateElement("productFeeCode");
                                            StermSumry.AppendChild(StermTaxCat);

                                            XmlNode StermprTaxcat = xdisrvdoc.CreateElement("productCodeCategory");
                                            StermprTaxcat.InnerText = termkt[1];
                                            StermTaxCat.AppendChild(StermprTaxcat);

                                            XmlNode StermprTaxval = xdisrvdoc.CreateElement("productCodeValue");
                                            StermprTaxval.InnerText = termkt[2];
                                            StermTaxCat.AppendChild(StermprTaxval);

                                            XmlNode StermTaxQt = xdisrvdoc.CreateElement("productFeeQuantity");
                                            StermTaxQt.InnerText = termkt[3];
                                            StermSumry.AppendChild(StermTaxQt);

                                            XmlNode StermTaxQty = xdisrvdoc.CreateElement("productFeeMeasuringUnit");
                                            StermTaxQty.InnerText = termkt[4].ToUpper();
                                            StermSumry.AppendChild(StermTaxQty);

                                            XmlNode StermTaxRate = xdisrvdoc.CreateElement("productFeeRate");
                                            StermTaxRate.InnerText = termkt[5];
                                            StermSumry.AppendChild(StermTaxRate);

                                            double huf = 0;
                                            try
                                            {
                                                huf = Convert.ToDouble(termkt[6].Replace('.', cDecsep));
                                            }
                                            catch
                                            {

                                            }
                                            WBotH = WBotH + huf;
                                            XmlNode StermTaxVat = xdisrvdoc.CreateElement("productFeeAmount");
                                            StermTaxVat.InnerText = termkt[6];
                                            StermSumry.AppendChild(StermTaxVat);
                                        }
                                    }
                                    if (ezLejon > 0)
                                    {
                                        XmlNode wtinvwtform = xdisrvdoc.CreateElement("productChargeSum");
                                        wtinvwtform.InnerText = WBotH.ToString().Replace(cDecsep, '.');
                                        StermOpre.AppendChild(wtinvwtform);
                                    }

                                }

                                {
                                    // osszesites is required. summary and vegosszeg are read
                                    // without null checks, and both layouts use vegosszeg, so a
                                    // missing one fails the invoice.
                                    XmlNode summary = invoice["osszesites"];

                                    XmlNode osum = summary["vegosszeg"];

                                    // invoiceSummary follows invoiceLines and any
                                    // productFeeSummary inside the invoice element.
                                    XmlNode initiativeform = xdisrvdoc.CreateElement("invoiceSummary");
                                    invoiceNd.AppendChild(initiativeform);
                                    
                                    // The summary layout follows the same szlatipus 2 split as the
                                    // lines.
                                    if (szlatipus != "2")
                                    {                                        
                                        XmlNode paycharge = xdisrvdoc.CreateElement("summaryNormal");
                                        initiativeform.AppendChild(paycharge);

                                        double dsll;

                                        // Each afarovat, found by local name, becomes one
                                        // summaryByVatRate.
                                        XmlNodeList wvatlist = summary.SelectNodes("*[local-name()='afarovat']");

                                        foreach (XmlNode wv in wvatlist)
                                        {    
                                            // taxex is read again for each rate group from that
                                            // afarovat's adoment_hiv comment. Values from the
                                            // lines are not reused.
                                            string taxex = "";
                                            XmlNodeList ecomms = wv.SelectNodes("./comment()");
                                            foreach (XmlComment comment in ecomms)
                                            {
                                                string commchk = comment.Value;
                                                if (commchk.Contains("<tetafahatkiv>"))
                                                {
                                                    commchk = commchk.Replace("<tetafahatkiv>", "");
                                                    commchk = commchk.Replace("</tetafahatkiv>", "");
                                                }
                                                if (commchk.Contains("<adoment_hiv>"))
                                                {
                                                    commchk = commchk.Replace("<adoment_hiv>", "");
                                                    commchk = commchk.Replace("</adoment_hiv>", "");
                                                    taxex = commchk.Trim();
                                                }
                                            }


                                            XmlNode rate = xdisrvdoc.CreateElement("summaryByVatRate");
                                            paycharge.AppendChild(rate);

                                            XmlNode srate = xdisrvdoc.CreateElement("vatRate");
                                            rate.AppendChild(srate);

                                            double inliner1 = 0;
                                            string chkerbss = "";
                                            if (wv["adokulcs"] != null)
                                            {
                                                chkerbss = wv["adokulcs"].InnerText;
                                                try
                                                {
                                                    inliner1 = Convert.ToDouble(chkerbss.Replace('.', cDecsep));
                                                }
                                                catch
                                                {

                                                }
                                            }

                                            // The rule is the same as for lines: ford_ado
                                            // suppresses vatPercentage, and a zero or missing
                                            // adokulcs uses the case codes.
                                            if ((!overridereverse) && (inliner1 != 0))
                                            {
                                                double prerate = inliner1;
                                                // Example: an adokulcs of 18 gives 0.18.
                                                prerate = prerate / 100;
                                                XmlNode srpcent = xdisrvdoc.CreateElement("vatPercentage");
                                                srpcent.InnerText = prerate.ToString().Replace(cDecsep, '.');
                                                srate.AppendChild(srpcent);
                                            }
                                            else
                                            {
                                                // The fallback chain matches the one used for lines,
                                                // writing into this rate group's vatRate.
                                                if (DicReasons13bekezdes.Contains(taxex))
                                                {
                                                    //13 bekezdés
                                                    XmlNode reason13 = xdisrvdoc.CreateElement("vatExemption");
                                                    srate.AppendChild(reason13);

                                                    XmlNode reasonCode = xdisrvdoc.CreateElement("case");
                                                    reasonCode.InnerText = taxex;
                                                    reason13.AppendChild(reasonCode);

                                                    XmlNode reasonText = xdisrvdoc.CreateElement("reason");
                                                    reasonText.InnerText = DicReasons[taxex];
                                                    reason13.AppendChild(reasonText);
                                                }
                                                else
                                                {
                                                    if (DicReasonsAfaTvHatalyonKivul.Contains(taxex))
                                                    {
                                                        //Áfa tv. hatályán kívül
                                                        XmlNode reason13 = xdisrvdoc.CreateElement("vatOutOfScope");
                                                        srate.AppendChild(reason13);

                                                        XmlNode reasonCode = xdisrvdoc.CreateElement("case");
                                                        reasonCode.InnerText = taxex;
                                                        reason13.AppendChild(reasonCode);

                                                        XmlNode reasonText = xdisrvdoc.CreateElement("reason");
                                                        reasonText.InnerText = DicReasons[taxex];
                                                        reason13.AppendChild(reasonText);

                                                    }
                                                    else
                                                    {
                                                        //FORDADO
                                                        if (taxex == "FORDADO")
                                                        {
                                                            XmlNode reverseCharge = xdisrvdoc.CreateElement("vatDomesticReverseCharge");
                                                            reverseCharge.InnerText = "true";
                                                            srate.AppendChild(reverseCharge);
                                                        }
                                                        else
                                                        {
                                                            if (taxex == "TRAVEL_AGENCY")
                                                            {
                                                                XmlNode travelCharge = xdisrvdoc.CreateElement("marginSchemeIndicator");
                                                                travelCharge.InnerText = taxex;
                                                                srate.AppendChild(travelCharge);
                                                            }
                                                            else
                                                            {
                                                                if (taxex == "SECOND_HAND")
                                                                {
                                                                    XmlNode travelCharge = xdisrvdoc.CreateElement("marginSchemeIndicator");
                                                                    travelCharge.InnerText = taxex;
                                                                    srate.AppendChild(travelCharge);
                                                                }
                                                                else
                                                                {
                                                                    if (taxex == "ARTWORK")
                                                                    {
                                                                        XmlNode travelCharge = xdisrvdoc.CreateElement("marginSchemeIndicator");
                                                                        travelCharge.InnerText = taxex;
                                                                        srate.AppendChild(travelCharge);
                                                                    }
                                                                    else
                                                                    {
                                                                        if (taxex == "ANTIQUES")
                                                                        {
                                                                            XmlNode travelCharge = xdisrvdoc.CreateElement("marginSchemeIndicator");
                                                                            travelCharge.InnerText = taxex;
                                                                            srate.AppendChild(travelCharge);
                                                                        }
                                                                        else
                                                                        {
                                                                            //"OK;KULCS" formában
                                                                            if (taxex.Contains(";"))
                                                                            {
                                                                                string[] taxdata = taxex.Split(';');

                                                                                XmlNode travelCharge = xdisrvdoc.CreateElement("vatAmountMismatch");
                                                                                srate.AppendChild(travelCharge);

                                                                                XmlNode marginreason = xdisrvdoc.CreateElement("case");
                                                                                marginreason.InnerText = taxdata[0];
                                                                                travelCharge.AppendChild(marginreason);

                                                                                XmlNode marginrate = xdisrvdoc.CreateElement("vatRate");
                                                                                marginrate.InnerText = taxdata[1];
                                                                                travelCharge.AppendChild(marginrate);
                                                                            }
                                                                            else
                                                                            {
                                                                                if (taxex == "NOAFA")
                                                                                {
                                                                                    XmlNode noVatCharge = xdisrvdoc.CreateElement("noVatCharge");
                                                                                    noVatCharge.InnerText = "true";
                                                                                    srate.AppendChild(noVatCharge);
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            //net
                                            XmlNode inets = xdisrvdoc.CreateElement("vatRateNetData");
                                            rate.AppendChild(inets);
                                            XmlNode netAmount = xdisrvdoc.CreateElement("vatRateNetAmount");
                                            // nettoar, adoertek and bruttoar of each afarovat are
                                            // read without null checks, so every rate group needs
                                            // all three.
                                            netAmount.InnerText = wv["nettoar"].InnerText;
                                            inets.AppendChild(netAmount);

                                            double dll = 1;
                                            try
                                            {
                                                dll = Convert.ToDouble(wv["nettoar"].InnerText.Replace('.', cDecsep));
                                            }
                                            catch
                                            {

                                            }
                                            dll = dll * converscurrtonum;
                                            // Example: a nettoar of 1000 at a rate of 385.5 gives
                                            // 385500.
                                            dll = Math.Round(dll, 2);

                                            XmlNode isToHuf = xdisrvdoc.CreateElement("vatRateNetAmountHUF");
                                            isToHuf.InnerText = dll.ToString().Replace(cDecsep, '.');
                                            inets.AppendChild(isToHuf);


                                            //vat
                                            XmlNode ivAmtz = xdisrvdoc.CreateElement("vatRateVatData");
                                            rate.AppendChild(ivAmtz);

                                            XmlNode ivAmt = xdisrvdoc.CreateElement("vatRateVatAmount");
                                            ivAmt.InnerText = wv["adoertek"].InnerText;
                                            ivAmtz.AppendChild(ivAmt);

                                            dsll = 1;
                                            try
                                            {
                                                dsll = Convert.ToDouble(wv["adoertek"].InnerText.Replace('.', cDecsep));
                                            }
                                            catch
                                            {

                                            }
                                            dsll = dsll * converscurrtonum;
                                            // The VAT and gross amounts of the rate group use the
                                            // same multiply-and-round rule, reusing dsll.
                                            dsll = Math.Round(dsll, 2);

                                            XmlNode ivAmtHUF = xdisrvdoc.CreateElement("vatRateVatAmountHUF");
                                            ivAmtHUF.InnerText = dsll.ToString().Replace(cDecsep, '.');
                                            ivAmtz.AppendChild(ivAmtHUF);


                                            //gross
                                            XmlNode otls = xdisrvdoc.CreateElement("vatRateGrossData");
                                            rate.AppendChild(otls);

                                            XmlNode ivGr = xdisrvdoc.CreateElement("vatRateGrossAmount");
                                            ivGr.InnerText = wv["bruttoar"].InnerText;
                                            otls.AppendChild(ivGr);

                                            dsll = 1;
                                            try
                                            {
                                                dsll = Convert.ToDouble(wv["bruttoar"].InnerText.Replace('.', cDecsep));
                                            }
                                            catch
                                            {

                                            }
                                            dsll = dsll * converscurrtonum;
                                            dsll = Math.Round(dsll, 2);

                                            XmlNode winvgrhufgr = xdisrvdoc.CreateElement("vatRateGrossAmountHUF");
                                            winvgrhufgr.InnerText = dsll.ToString().Replace(cDecsep, '.');
                                            otls.AppendChild(winvgrhufgr);
                                        }


                                        // The invoice totals come from vegosszeg. nettoarossz and
                                        // afaertekossz each give an amount and a HUF amount, and a
                                        // missing element writes 0 as the amount text.
                                        XmlNode xsiz = xdisrvdoc.CreateElement("invoiceNetAmount");
                                        if (osum["nettoarossz"] != null)
                                        {
                                            xsiz.InnerText = osum["nettoarossz"].InnerText;
                                        }
                                        else
                                        {
                                            xsiz.InnerText = "0";
                                        }
                                        paycharge.AppendChild(xsiz);

                                        // When nettoarossz is missing, the NullReferenceException
                                        // from reading it is absorbed by the same catch as a parse
                                        // error, and the HUF element then gets 0 from the null
                                        // check below.
                                        dsll = 1;
                                        try
                                        {
                                            dsll = Convert.ToDouble(osum["nettoarossz"].InnerText.Replace('.', cDecsep));
                                        }
                                        catch
                                        {

                                        }
                                        dsll = dsll * converscurrtonum;
                                        dsll = Math.Round(dsll, 2);

                                        XmlNode huf2 = xdisrvdoc.CreateElement("invoiceNetAmountHUF");
                                        if (osum["nettoarossz"] != null)
                                        {
                                            huf2.InnerText = dsll.ToString().Replace(cDecsep, '.');
                                        }
                                        else
                                        {
                                            huf2.InnerText = "0";
                                        }
                                        paycharge.AppendChild(huf2);

                                        XmlNode xoiv = xdisrvdoc.CreateElement("invoiceVatAmount");
                                        if (osum["afaertekossz"] != null)
                                        {
                                            xoiv.InnerText = osum["afaertekossz"].InnerText;
                                        }
                                        else
                                        {
                                            xoiv.InnerText = "0";
                                        }
                                        paycharge.AppendChild(xoiv);

                                        dsll = 1;
                                        try
                                        {
                                            dsll = Convert.ToDouble(osum["afaertekossz"].InnerText.Replace('.', cDecsep));
                                        }
                                        catch
                                        {

                                        }
                                        dsll = dsll * converscurrtonum;
                                        dsll = Math.Round(dsll, 2);

                                        XmlNode huf3 = xdisrvdoc.CreateElement("invoiceVatAmountHUF");
                                        huf3.InnerText = dsll.ToString().Replace(cDecsep, '.');
                                        paycharge.AppendChild(huf3);
                                    }
                                    else
                                    {
                                        


                                        // For simplified invoices each afarovat becomes one
                                        // summarySimplified, with no net or VAT totals for the
                                        // invoice.
                                        XmlNodeList wvatlist = summary.SelectNodes("*[local-name()='afarovat']");

                                        foreach (XmlNode wv in wvatlist)
                                        {
                                            //egyszerűsített számla: áfakulcsonként summarySimplified
                                            XmlNode comgroup = xdisrvdoc.CreateElement("summarySimplified");
                                            // summarySimplified is appended directly to
                                            // invoiceSummary, one per afarovat, rather than inside
                                            // a summaryNormal wrapper.
                                            initiativeform.AppendChild(comgroup);

                                            string taxex = "";
                                            XmlNodeList ecomms = wv.SelectNodes("./comment()");
                                            foreach (XmlComment comment in ecomms)
                                            {
                                                string commchk = comment.Value;
                                                if (commchk.Contains("<tetafahatkiv>"))
                                                {
                                                    commchk = commchk.Replace("<tetafahatkiv>", "");
                                                    commchk = commchk.Replace("</tetafahatkiv>", "");
                                                }
                                                if (commchk.Contains("<adoment_hiv>"))
                                                {
                                                    commchk = commchk.Replace("<adoment_hiv>", "");
                                                    commchk = commchk.Replace("</adoment_hiv>", "");
                                                    taxex = commchk.Trim();
                                                }
                                            }

                                            XmlNode rwform = xdisrvdoc.CreateElement("vatRate");
                                            comgroup.AppendChild(rwform);

                                            double psorp = 0;
                                            string chkerbss = "";
                                            if (wv["szazalekertek"] != null)
                                            {
                                                chkerbss = wv["szazalekertek"].InnerText;
                                                try
                                                {
                                                    psorp = Convert.ToDouble(chkerbss.Replace('.', cDecsep));
                                                }
                                                catch
                                                {

                                                }
                                            }

                                            // Example: a szazalekertek of 15.25 gives vatContent
                                            // 0.1525. As for simplified lines, ford_ado has no
                                            // effect here.
                                            if (psorp != 0)
                                            {
                                                double prerate = psorp;
                                                prerate = prerate / 100;
                                                XmlNode percentageforsasc = xdisrvdoc.CreateElement("vatContent");
                                                percentageforsasc.InnerText = prerate.ToString().Replace(cDecsep, '.');
                                                rwform.AppendChild(percentageforsasc);
                                            }
                                            else
                                            {
                                                if (DicReasons13bekezdes.Contains(taxex))
                                                {
                                                    //13 bekezdés
                                                    XmlNode reason13 = xdisrvdoc.CreateElement("vatExemption");
                                                    rwform.AppendChild(reason13);

                                                    XmlNode reasonCode = xdisrvdoc.CreateElement("case");
                                                    reasonCode.InnerText = taxex;
                                                    reason13.AppendChild(reasonCode);

                                                    XmlNode reasonText = xdisrvdoc.CreateElement("reason");
                                                    reasonText.InnerText = DicReasons[taxex];
                                                    reason13.AppendChild(reasonText);
                                                }
                                                else
                                                {
                                                    if (DicReasonsAfaTvHatalyonKivul.Contains(taxex))
                                                    {
                                                        //Áfa tv. hatályán kívül
                                                        XmlNode reason13 = xdisrvdoc.CreateElement("vatOutOfScope");
                                                        rwform.AppendChild(reason13);

                                                        XmlNode reasonCode = xdisrvdoc.CreateElement("case");
                                                        reasonCode.InnerText = taxex;
                                                        reason13.AppendChild(reasonCode);

                                                        XmlNode reasonText = xdisrvdoc.CreateElement("reason");
                                                        reasonText.InnerText = DicReasons[taxex];
                                                        reason13.AppendChild(reasonText);

                                                    }
                                                    else
                                                    {
                                                        //FORDADO
                                                        if (taxex == "FORDADO")
                                                        {
                                                            XmlNode reverseCharge = xdisrvdoc.CreateElement("vatDomesticReverseCharge");
                                                            reverseCharge.InnerText = "true";
                                                            rwform.AppendChild(reverseCharge);
                                                        }
                                                        else
                                                        {
                                                            if (taxex == "TRAVEL_AGENCY")
                                                            {
                                                                XmlNode travelCharge = xdisrvdoc.CreateElement("marginSchemeIndicator");
                                                                travelCharge.InnerText = taxex;
                                                                rwform.AppendChild(travelCharge);
                                                            }
                                                            else
                                                            {
                                                                if (taxex == "SECOND_HAND")
                                                                {
                                                                    XmlNode travelCharge = xdisrvdoc.CreateElement("marginSchemeIndicator");
                                                                    travelCharge.InnerText = taxex;
                                                                    rwform.AppendChild(travelCharge);
                                                                }
                                                                else
                                                                {
                                                                    if (taxex == "ARTWORK")
                                                                    {
                                                                        XmlNode travelCharge = xdisrvdoc.CreateElement("marginSchemeIndicator");
                                                                        travelCharge.InnerText = taxex;
                                                                        rwform.AppendChild(travelCharge);
                                                                    }
                                                                    else
                                                                    {
                                                                        if (taxex == "ANTIQUES")
                                                                        {
                                                                            XmlNode travelCharge = xdisrvdoc.CreateElement("marginSchemeIndicator");
                                                                            travelCharge.InnerText = taxex;
                                                                            rwform.AppendChild(travelCharge);
                                                                        }
                                                                        else
                                                                        {
                                                                            //"OK;KULCS" formában
                                                                            if (taxex.Contains(";"))
                                                                            {
                                                                                string[] taxdata = taxex.Split(';');

                                                                                XmlNode travelCharge = xdisrvdoc.CreateElement("vatAmountMismatch");
                                                                                rwform.AppendChild(travelCharge);

                                                                                XmlNode marginreason = xdisrvdoc.CreateElement("case");
                                                                                marginreason.InnerText = taxdata[0];
                                                                                travelCharge.AppendChild(marginreason);

                                                                                XmlNode marginrate = xdisrvdoc.CreateElement("vatRate");
                                                                                marginrate.InnerText = taxdata[1];
                                                                                travelCharge.AppendChild(marginrate);
                                                                            }
                                                                            else
                                                                            {
                                                                                if (taxex == "NOAFA")
                                                                                {
                                                                                    XmlNode noVatCharge = xdisrvdoc.CreateElement("noVatCharge");
                                                                                    noVatCharge.InnerText = "true";
                                                                                    rwform.AppendChild(noVatCharge);
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }


                                            XmlNode grosnamassim = xdisrvdoc.CreateElement("vatContentGrossAmount");

                                            if (wv["bruttoar"].InnerText != null)
                                            {
                                                grosnamassim.InnerText = wv["bruttoar"].InnerText;
                                            }
                                            else
                                            {
                                                grosnamassim.InnerText = "0";
                                            }
                                            comgroup.AppendChild(grosnamassim);

                                            double dsll = 1;
                                            try
                                            {
                                                dsll = Convert.ToDouble(wv["bruttoar"].InnerText.Replace('.', cDecsep));
                                            }
                                            catch
                                            {

                                            }
                                            // Example: a bruttoar of 1270 at a rate of 1 gives
                                            // 1270.
                                            dsll = dsll * converscurrtonum;
                                            dsll = Math.Round(dsll, 2);

                                            XmlNode grosamtcostamt = xdisrvdoc.CreateElement("vatContentGrossAmountHUF");
                                            if (wv["bruttoar"] != null)
                                            {
                                                grosamtcostamt.InnerText = dsll.ToString().Replace(cDecsep, '.');
                                            }
                                            else
                                            {
                                                grosamtcostamt.InnerText = "0";
                                            }
                                            comgroup.AppendChild(grosamtcostamt);
                                        }
                                    }
                                    // summaryGrossData is optional. It appears only when vegosszeg
                                    // has bruttoarossz, for normal and simplified invoices alike.
                                    if (osum["bruttoarossz"] != null)
                                    {
                                        XmlNode smarigrpo = xdisrvdoc.CreateElement("summaryGrossData");
                                        initiativeform.AppendChild(smarigrpo);

                                        XmlNode righgrosptbell = xdisrvdoc.CreateElement("invoiceGrossAmount");
                                        righgrosptbell.InnerText = osum["bruttoarossz"].InnerText;
                                        smarigrpo.AppendChild(righgrosptbell);

                                        double grossdsll = 1;
                                        try
                                        {
                                            grossdsll = Convert.ToDouble(osum["bruttoarossz"].InnerText.Replace('.', cDecsep));
                                        }
                                        catch
                                        {

                                        }
                                        // Example: a bruttoarossz of 1270 at a rate of 385.5 gives
                                        // 489585.
                                        grossdsll = grossdsll * converscurrtonum;
                                        grossdsll = Math.Round(grossdsll, 2);

                                        XmlNode IGAHUF = xdisrvdoc.CreateElement("invoiceGrossAmountHUF");
                                        IGAHUF.InnerText = grossdsll.ToString().Replace(cDecsep, '.');
                                        smarigrpo.AppendChild(IGAHUF);
                                    }
                                    try
                                    {
                                        // The name is the input name plus the invoice's index.
                                        // Example: "abc.xml" with two invoices gives abc_1.xml and
                                        // abc_2.xml. A save failure is this invoice's conversion
                                        // error.
                                        xdisrvdoc.Save(mrootpath + "/jtendo/" + onlydir + "_" + aktelem.ToString() + ".xml"); //iktatott nevével
                                    }
                                    catch
                                    {
                                        // Rethrowing hands the save failure to the invoice-level
                                        // catch, which records it like any other conversion error.
                                        throw;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // This catch has no protection of its own. If creating the folder
                                // or appending the file throws, the exception leaves the method
                                // and ends the whole call.
                                Directory.CreateDirectory(mrootpath + "hiba");
                                // A conversion error file is named by day, like the schema error
                                // file but with the "tre" prefix. Each failed invoice of the file
                                // is added to it.
                                string konvhibanev = "tre" + onlydir + "_" + myform1.idobelyeg(DateTime.Now).Substring(0, 8) + ".txt";
                                string konvhibafajl = mrootpath + "/hiba/" + konvhibanev;
                                // Each entry holds the input name and the exception message. The
                                // embedded newline plus the line ending that AppendAllLines adds
                                // leave an empty line between the two.
                                string[] konvhibasorok = { onlydir + ".xml\n", ex.Message };
                                // AppendAllLines creates the file on first use and writes in code
                                // page 852, like the trh file.
                                File.AppendAllLines(konvhibafajl, konvhibasorok, Encoding.GetEncoding(852));
                                // Each failing input file is attached once.
                                if (!hibasfilelist.Contains(xmlfile))
                                {
                                    hibasfilelist.Add(xmlfile);
                                }

                                //monitor frissítése
                                DataRow dr6 = myform1.dsNaplo1.dtMonitor.NewRow();
                                dr6["adoszam"] = mtax;
                                dr6["datum"] = DateTime.Now.ToString("yyyy.MM.dd HH:mm");
                                dr6["softname"] = "";
                                dr6["kuldes"] = "HIBA";
                                dr6["operation"] = "TRANS";
                                dr6["teljesites"] = DateTime.Now.ToString("yyyy.MM.dd");
                                dr6["tetel"] = aktelem.ToString().Trim();
                                dr6["xmlfile"] = onlydir + ".xml";
                                dr6["hfile"] = konvhibanev;
                                myform1.dsNaplo1.dtMonitor.Rows.Add(dr6);

                                // The log entry names the invoice by sorszam, which is empty when
                                // the failure came before szlasorszam was read.
                                string[] hibaparameters = { sorszam, "Hibaüzenet:" + ex.Message };
                                naploba_ir("F", "HIBA", hibaparameters);
                                // The report header is added here too if this is the first entry
                                // of the call, so a conversion failure alone still produces a
                                // complete report.
                                if (javalista.Count == 0)
                                {
                                    javalista.Add("NAV 2016 XML fájlok konvertálásakor keletkezett hibák");
                                    javalista.Add("");
                                    javalista.Add("Cégnév: " + myform1.RFoCegnev);
                                    javalista.Add("Adószám: " + myform1.RFoAdoszam);
                                    javalista.Add("Gép azonosítója: " + System.Environment.MachineName);
                                    javalista.Add("");
                                }
                                // Conversion errors get their own heading in the report, followed
                                // by the exception message.
                                javalista.Add("***  2016-osról 2018-as formátumra történő konvertálási hibák   ***");
                                javalista.Add("");
                                javalista.Add(ex.Message);
                                // continue skips aktelem++, so the next invoice of the same file
                                // reuses this index. Example: with three invoices where the second
                                // fails, the outputs are onlydir_1.xml and onlydir_2.xml, the
                                // second holding the third invoice.
                                continue;
                            }
                            // aktelem advances only after a successful save, so output numbers
                            // stay consecutive across converted invoices.
                            aktelem++;
                        }
                    } else {
                        //nincs számla az állományban
                        XmlDocument xdisrvdoc = new XmlDocument();
                        // A file without any szamla element still produces one output: a fixed
                        // Invoice document with placeholder supplier data, NORMAL category, HUF,
                        // PAPER appearance and zero totals.
                        XmlDeclaration xdeclarationisrv = xdisrvdoc.CreateXmlDeclaration("1.0", "UTF-8", null);
                        xdisrvdoc.AppendChild(xdeclarationisrv);
                        // The placeholder uses an Invoice root with invoiceExchange, a different
                        // layout from the InvoiceData documents built above.
                        XmlNode root = xdisrvdoc.CreateElement("Invoice");

                        XmlAttribute node2 = (XmlAttribute)xdisrvdoc.CreateAttribute("xmlns:xs");
                        node2.Value = "http://www.w3.org/2001/XMLSchema-instance";
                        root.Attributes.Append(node2);

                        node2 = (XmlAttribute)xdisrvdoc.CreateAttribute("xmlns");
                        node2.Value = "http://schemas.nav.gov.hu/OSA/3.0/data";
                        root.Attributes.Append(node2);

                        node2 = (XmlAttribute)xdisrvdoc.CreateAttribute("xs", "schemaLocation", "http://www.w3.org/2001/XMLSchema-instance");
                        node2.Value = "http://schemas.nav.gov.hu/OSA/3.0/data invoiceData.xsd";
                        root.Attributes.Append(node2);

                        xdisrvdoc.AppendChild(root);

                        XmlNode minvoiceExch = xdisrvdoc.CreateElement("invoiceExchange");
                        root.AppendChild(minvoiceExch);

                        XmlNode ihfiscalin = xdisrvdoc.CreateElement("invoiceHead");
                        minvoiceExch.AppendChild(ihfiscalin);
                        

                        XmlNode supdiForm = xdisrvdoc.CreateElement("supplierInfo");
                        ihfiscalin.AppendChild(supdiForm);

                        XmlNode suptxNumber = xdisrvdoc.CreateElement("supplierTaxNumber");
                        supdiForm.AppendChild(suptxNumber);

                        XmlNode firstTaxId = xdisrvdoc.CreateElement("taxpayerId");
                        firstTaxId.InnerText = "00000000";
                        suptxNumber.AppendChild(firstTaxId);

                        XmlNode supdiName = xdisrvdoc.CreateElement("supplierName");
                        supdiName.InnerText = "ismeretlen";
                        supdiForm.AppendChild(supdiName);

                        XmlNode custUserAddr = xdisrvdoc.CreateElement("supplierAddress");
                        supdiForm.AppendChild(custUserAddr);

                        XmlNode simpleAdress = xdisrvdoc.CreateElement("simpleAddress");
                        custUserAddr.AppendChild(simpleAdress);

                        XmlNode countryCode = xdisrvdoc.CreateElement("countryCode");
                        countryCode.InnerText = "HU";
                        simpleAdress.AppendChild(countryCode);

                        XmlNode postalCode = xdisrvdoc.CreateElement("postalCode");
                        postalCode.InnerText = "0000";
                        simpleAdress.AppendChild(postalCode);

                        XmlNode city = xdisrvdoc.CreateElement("city");
                        city.InnerText = "ismeretlen";
                        simpleAdress.AppendChild(city);

                        XmlNode add = xdisrvdoc.CreateElement("base", "additionalAddressDetail", "http://schemas.nav.gov.hu/OSA/3.0/base");
                        add.InnerText = "ismeretlen";
                        simpleAdress.AppendChild(add);

                        XmlNode inddtf = xdisrvdoc.CreateElement("invoiceData");
                        ihfiscalin.AppendChild(inddtf);

                        XmlNode invoiceNumber = xdisrvdoc.CreateElement("invoiceNumber");
                        invoiceNumber.InnerText = "ismeretlen";
                        inddtf.AppendChild(invoiceNumber);

                        XmlNode invcatform = xdisrvdoc.CreateElement("invoiceCategory");
                        invcatform.InnerText = "NORMAL";
                        inddtf.AppendChild(invcatform);

                        XmlNode invoiceCurrency = xdisrvdoc.CreateElement("currencyCode");
                        invoiceCurrency.InnerText = "HUF";
                        inddtf.AppendChild(invoiceCurrency);

                        XmlNode appearenceform = xdisrvdoc.CreateElement("invoiceAppearance");
                        appearenceform.InnerText = "PAPER";
                        inddtf.AppendChild(appearenceform);                        

                        XmlNode initiativeform = xdisrvdoc.CreateElement("invoiceSummary");
                        minvoiceExch.AppendChild(initiativeform);

                        XmlNode paycharge = xdisrvdoc.CreateElement("summaryNormal");
                        initiativeform.AppendChild(paycharge);

                        XmlNode xsiz = xdisrvdoc.CreateElement("invoiceNetAmount");
                        xsiz.InnerText = "0";
                        paycharge.AppendChild(xsiz);

                        XmlNode xoiv = xdisrvdoc.CreateElement("invoiceVatAmount");
                        xoiv.InnerText = "0";
                        paycharge.AppendChild(xoiv);
                        
                        XmlNode huf3 = xdisrvdoc.CreateElement("invoiceVatAmountHUF");
                        huf3.InnerText = "0";
                        paycharge.AppendChild(huf3);

                        try
                        {
                            // aktelem is still 1 here, so the placeholder is saved as
                            // onlydir_1.xml in jtendo. A failed save is ignored and leaves no
                            // record.
                            xdisrvdoc.Save(mrootpath + "/jtendo/" + onlydir + "_" + aktelem.ToString() + ".xml"); //iktatott nevével
                        }
                        catch
                        {

                        }

                        
                    }
                }

                // AcceptChanges marks the rows added during this file as unchanged. It runs once
                // for each file that reaches the end of the loop body, so files that left through
                // continue skip it.
                myform1.dsNaplo1.AcceptChanges();
            }

            // monitor_mentese and monitor_archivalas run once per call after the file loop,
            // whatever happened to the files.
            monitor_mentese(false);

            monitor_archivalas(); //archiválás

            // A non-empty javalista means at least one file had schema messages or at least one
            // invoice failed. The whole report is then saved and mailed once.
            if (javalista.Count > 0)
            {
                //csoportos üzenet, hogy itt rossz volt.
                try
                {
                    Directory.CreateDirectory(mrootpath + "hiba");
                    string konvfn = "";
                    // The summary file is named after the first listed, oldest input file,
                    // followed by the idobelyeg stamp. The nsh_ name covers an empty list.
                    if (aktXmlLista2016.Count()>0)
                    {
                        string onlydir = aktXmlLista2016[0].Substring(aktXmlLista2016[0].LastIndexOf(Path.DirectorySeparatorChar) + 1);
                        onlydir = onlydir.Substring(0, onlydir.Length - 4);

                        konvfn = onlydir + "_" + myform1.idobelyeg(DateTime.Now) + ".txt";
                    }
                    else
                    {
                        konvfn = "nsh_" + myform1.idobelyeg(DateTime.Now) + ".txt";
                    }
                    string konvhifajl = mrootpath + "/hiba/" + konvfn;
                    // The summary path joins the attachment list, so the email carries it next to
                    // the failing input files.
                    hibasfilelist.Add(konvhifajl);


                    // Encoding.UTF8 writes a byte order mark, unlike the code page 852 used for
                    // the per-file trh and tre files.
                    File.WriteAllLines(konvhifajl, javalista.ToArray(), Encoding.UTF8); //UTF-8 kódolás szükséges
                }
                catch
                {

                }

                List<string> letoltEmaillista = new List<string>();

                // The email text follows RHibasJelent: either the files were sent despite their
                // errors, or they must be corrected and submitted again.
                if(RHibasJelent) {
                    letoltEmaillista.Add("Az XML-ek a hiba ellenére is feladásra kerültek a NAV számára!");
                } else {
                    letoltEmaillista.Add("Séma-hibás az XML, ellenőrizze a mellékletet! Kérem javítsa az XML fájlt és adja fel újra a GALRAREL-nak.");
                }

                // The attachments are the paths in hibasfilelist. The call comes before the
                // archive loop, while the failing input files are still at the listed paths.
                myform1.dvemailkuld(mEmail, mSupportEmail, "nav2016s", "Hibás NAV 2016 XML fájl a " + mTaxName + " cégnél", letoltEmaillista, hibasfilelist.ToArray(), 0, mTaxName, mtax, mEmail, "", "", mCsopTax);
            }



            //a feldolgozott XML-ek archiválása
            foreach (string xmlfile in aktXmlLista2016)
            {
                DateTime aktdat = DateTime.Now;
                // The dated folder is recomputed for each file, so a call that runs past midnight
                // archives later files under the next day.
                aktdat = aktdat.Date;
                string yymmdd = aktdat.ToString("yyyyMMdd");
                string datev = yymmdd.Substring(0, 4);
                string datem = yymmdd.Substring(4, 2);
                string dated = yymmdd.Substring(6, 2);
                string ujmappa = mrootpath + myform1.RRegiXmlPath + "/" + datev + "/" + datem + "/" + dated + "/";
                string fajlnev = xmlfile.Substring(xmlfile.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                try
                {
                    // An earlier archive copy of the same name is renamed with a stamp first, so
                    // the new copy never overwrites it.
                    if (File.Exists(ujmappa + fajlnev))
                    {
                        File.Move(ujmappa + fajlnev, ujmappa + fajlnev.Substring(0, fajlnev.Length - 4) + "_" + myform1.idobelyeg(DateTime.Now) + ".xml"); //a régit elnevezzük, hogy ne legyen felülírás
                    }
                    if (File.Exists(xmlfile))
                    {
                        //ha van archive könyvtár és a fájl még mindig fent van, akkor csak archiváljuk és nem küldjük fel
                        if (!Directory.Exists(ujmappa))
                        {
                            Directory.CreateDirectory(ujmappa);
                        }
                        // Moving the input out of the folder keeps it from being listed by the
                        // next call. A file that cannot be moved is caught below instead.
                        File.Move(xmlfile, ujmappa + fajlnev); //archiválás
                        if (File.Exists(xmlfile))
                        {
                            if (!zaroltXml.Contains(xmlfile))
                            {
                                myform1.Invoke((MethodInvoker)(() => { zaroltXml.Add(xmlfile); })); //megjelöljük hogy hibás
                            }
                        }
                        else
                        {
                            if (zaroltXml.Contains(xmlfile))
                            {
                                myform1.Invoke((MethodInvoker)(() => { zaroltXml.Remove(xmlfile); }));
                            }
                        }
                    }
                }
                catch (Exception ax)
                {
                    // A file that cannot be archived is logged and flagged. On a later call, while
                    // it stays in zaroltXml, it takes the locked-file branch at the top and is not
                    // converted again.
                    string[] parameters = { xmlfile, " archiválási hiba ", ax.Message };
                    naploba_ir("F", "NAV2016", parameters);
                    if (!zaroltXml.Contains(xmlfile))
                    {
                        myform1.Invoke((MethodInvoker)(() => { zaroltXml.Add(xmlfile); })); //megjelöljük hogy hibás
                    }
                }
            }
        }
    }
}
