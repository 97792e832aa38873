/*
 * Runs a local stub invoice-service process and drives galrarel's query classes against it.
 * NavStubFixture finds stubs/nav by climbing up from the test assembly and builds the stub if its
 * exe is missing. It copies the stub's data file into a fresh temp root with the page size forced
 * to 2, picks a free loopback port, starts the process and submits four invoices through
 * tokenExchange, manageInvoice and queryTransactionStatus. xUnit shares one fixture instance
 * across QueryTests, so every test sees the same accepted invoices, port and temp root. The
 * internal CQID class is created through reflection, and its results are read as public fields by
 * name.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using galrarel;
using Xunit;

namespace galrarel.Tests
{
    /// <summary>
    /// The NAV stand-in (stubs/nav) as a process on 127.0.0.1, with its own data file at two
    /// digests a page, and four invoices of its first user accepted: INV/1 and INV/2 issued
    /// 2024-03-01, INV/3 2024-03-05 and INV/4 2024-04-20. It keeps what it receives in Root + "nav.xml".
    /// </summary>
    public class NavStubFixture : IDisposable
    {
        /// <summary>
        /// Login through Tax come from fields 1 to 5 of the first "user;" line of navstub.txt; Api
        /// is the loopback base URL; Root is the per-fixture temp folder and ends in a slash so
        /// file names can be appended directly.
        /// </summary>
        public string Api, Login, Password, SignKey, ExchangeKey, Tax, Root;
        /// <summary>
        /// The last "taxpayer;" line split on ';'; the tests read fields 1 to 3 and 6 to 8 of it.
        /// </summary>
        public string[] Taxpayer;
        /// <summary>
        /// The running stub process; Start replaces it and Dispose kills it.
        /// </summary>
        Process proc;
        string nav;
        int port;

        public NavStubFixture()
        {
            string dir = Path.GetDirectoryName(typeof(NavStubFixture).Assembly.Location);
            // TrimEnd('/') matters because GetDirectoryName of a path with a trailing slash
            // returns that same folder, which would loop forever.
            while (!Directory.Exists(Path.Combine(dir, "stubs/nav")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            nav = Path.Combine(dir, "stubs/nav/");
            // Builds only when the net48 exe is absent; the constructor waits for the build to
            // finish before reading data files.
            if (!File.Exists(nav + "bin/Debug/net48/navstub.exe"))
                Process.Start(new ProcessStartInfo("dotnet", "build \"" + nav + "navstub.csproj\" -nologo -v q") { UseShellExecute = false }).WaitForExit();
            string[] data = File.ReadAllLines(nav + "navstub.txt");
            string[] u = data.First(l => l.StartsWith("user;")).Split(';');
            Login = u[1]; Password = u[2]; SignKey = u[3]; ExchangeKey = u[4]; Tax = u[5];
            Taxpayer = data.Last(l => l.StartsWith("taxpayer;")).Split(';');
            // A GUID-named folder, so separate fixture instances never share a data file or keep
            // file.
            Root = Path.Combine(Path.GetTempPath(), "querytests_" + Guid.NewGuid().ToString("N")) + "/";
            Directory.CreateDirectory(Root);
            // Any pagesize line is dropped and "pagesize;2" is appended, so a query over the four
            // invoices has to follow several pages; the source navstub.txt is left as it is.
            File.WriteAllLines(Root + "nav.txt", data.Where(l => !l.StartsWith("pagesize")).Concat(new[] { "pagesize;2" }));

            // Port 0 lets the OS choose a free loopback port; the listener is stopped at once so
            // the stub can bind that port itself.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            Api = "http://127.0.0.1:" + port;
            Start();
            // Send asserts DONE for each invoice, so a failed upload makes the constructor throw,
            // and every test in the class fails with it.
            Send("INV/1", "2024-03-01");
            Send("INV/2", "2024-03-01");
            Send("INV/3", "2024-03-05");
            Send("INV/4", "2024-04-20");
        }

        /// <summary>Starts the stand-in (again) on the same port and keep file.</summary>
        public void Start()
        {
            // On a restart the old process is killed and awaited first, so the new one can bind
            // the same port.
            if (proc != null)
            {
                proc.Kill();
                proc.WaitForExit();
            }
            // Arguments are port, data file and keep file; the keep file lets a restarted stub
            // still answer for invoices sent earlier.
            proc = Process.Start(new ProcessStartInfo("mono", "\"" + nav + "bin/Debug/net48/navstub.exe\" " + port + " \"" + Root + "nav.txt\" \"" + Root + "nav.xml\"")
            { UseShellExecute = false, RedirectStandardOutput = true });
            // Output is redirected and drained asynchronously with a no-op handler, so the stub
            // never stalls on a full output pipe.
            proc.OutputDataReceived += (s, e) => { };
            proc.BeginOutputReadLine();
            // Polls up to 100 times, 100 ms apart (about 10 s), until a TCP connect succeeds; if
            // it never does, the loop ends quietly and the later requests fail instead.
            for (int i = 0; i < 100; i++)
            {
                try { new TcpClient("127.0.0.1", port).Close(); break; }
                catch { System.Threading.Thread.Sleep(100); }
            }
        }

        string Post(string op, string body)
        {
            // POSTs the body as UTF-8 to /invoiceService/v3/<op> and returns the response text; a
            // non-success HTTP status makes WebClient throw WebException.
            return new WebClient { Encoding = Encoding.UTF8 }.UploadString(Api + "/invoiceService/v3/" + op, body);
        }

        static string Sha3(string s)
        {
            // SHA3-512 of the UTF-8 text, as 128 uppercase hex characters.
            return string.Concat(SHA3.Net.Sha3.Sha3512().ComputeHash(Encoding.UTF8.GetBytes(s)).Select(b => b.ToString("X2")));
        }

        string Request(string root, string tail, string content)
        {
            // One UTC instant feeds both the timestamp element and the signature, so the two
            // always agree.
            DateTime t = DateTime.UtcNow;
            string rid = "T" + DateTime.Now.ToFileTimeUtc();
            // passwordHash is the SHA-512 of the password, as uppercase hex.
            string pw = string.Concat(SHA512.Create().ComputeHash(Encoding.UTF8.GetBytes(Password)).Select(b => b.ToString("X2")));
            // The signature is SHA3-512 of requestId + timestamp as yyyyMMddHHmmss + sign key +
            // tail. For example, at 10:15:30.123 UTC on 1 March 2024 the element reads
            // 2024-03-01T10:15:30.123Z and the signed part is 20240301101530.
            return "<" + root + " xmlns=\"http://schemas.nav.gov.hu/OSA/3.0/api\" xmlns:c=\"http://schemas.nav.gov.hu/NTCA/1.0/common\"><c:header><c:requestId>" + rid +
                "</c:requestId><c:timestamp>" + t.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'") + "</c:timestamp></c:header><c:user><c:login>" + Login +
                "</c:login><c:passwordHash>" + pw + "</c:passwordHash><c:taxNumber>" + Tax + "</c:taxNumber><c:requestSignature>" +
                Sha3(rid + t.ToString("yyyyMMddHHmmss") + SignKey + tail) + "</c:requestSignature></c:user>" + content + "</" + root + ">";
        }

        static string Node(string xml, string name)
        {
            XmlDocument d = new XmlDocument();
            d.LoadXml(xml);
            // Matches the first element with that local name anywhere in the document, regardless
            // of namespace; if there is none, SelectSingleNode returns null and InnerText throws
            // NullReferenceException.
            return d.SelectSingleNode("//*[local-name()='" + name + "']").InnerText;
        }

        /// <summary>tokenExchange, manageInvoice and the first status query, which decides it.</summary>
        public void Send(string number, string issueDate)
        {
            // The exchange token arrives base64-encoded and AES-ECB encrypted; it is decrypted
            // with the UTF-8 bytes of the exchange key, which Aes accepts only at 16, 24 or 32
            // bytes, using the default PKCS7 padding.
            byte[] enc = Convert.FromBase64String(Node(Post("tokenExchange", Request("TokenExchangeRequest", "", "")), "encodedExchangeToken"));
            Aes aes = Aes.Create();
            aes.Mode = CipherMode.ECB;
            aes.Key = Encoding.UTF8.GetBytes(ExchangeKey);
            string token = Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(enc, 0, enc.Length));
            // A minimal invoice: customer 11223344, whose name contains a semicolon, and EUR
            // 100.00 at rate 400, giving 40000.00 HUF net and 10800.00 HUF VAT; the tests compare
            // against these values.
            string inv = "<InvoiceData xmlns=\"http://schemas.nav.gov.hu/OSA/3.0/data\" xmlns:base=\"http://schemas.nav.gov.hu/OSA/3.0/base\"><invoiceNumber>" + number +
                "</invoiceNumber><invoiceIssueDate>" + issueDate + "</invoiceIssueDate><invoiceMain><invoice><invoiceHead><supplierInfo><supplierTaxNumber><base:taxpayerId>" + Tax +
                "</base:taxpayerId></supplierTaxNumber></supplierInfo><customerInfo><customerVatData><customerTaxNumber><base:taxpayerId>11223344</base:taxpayerId></customerTaxNumber>" +
                "</customerVatData><customerName>Vevő; Kft.</customerName></customerInfo><invoiceDetail><currencyCode>EUR</currencyCode><exchangeRate>400</exchangeRate></invoiceDetail>" +
                "</invoiceHead><invoiceSummary><summaryNormal><invoiceNetAmount>100.00</invoiceNetAmount><invoiceNetAmountHUF>40000.00</invoiceNetAmountHUF>" +
                "<invoiceVatAmountHUF>10800.00</invoiceVatAmountHUF></summaryNormal></invoiceSummary></invoice></invoiceMain></InvoiceData>";
            string b64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(inv));
            // For this single CREATE operation, the signature tail is SHA3 of "CREATE" followed by
            // the base64 invoice data.
            string trid = Node(Post("manageInvoice", Request("ManageInvoiceRequest", Sha3("CREATE" + b64), "<exchangeToken>" + token +
                "</exchangeToken><invoiceOperations><compressedContent>false</compressedContent><invoiceOperation><index>1</index><invoiceOperation>CREATE</invoiceOperation><invoiceData>" +
                b64 + "</invoiceData></invoiceOperation></invoiceOperations>")), "transactionId");
            // The first status query must already report DONE; there is no polling.
            Assert.Equal("DONE", Node(Post("queryTransactionStatus", Request("QueryTransactionStatusRequest", "", "<transactionId>" + trid + "</transactionId>")), "invoiceStatus"));
        }

        public void Dispose()
        {
            // Cleanup errors are swallowed, so an already dead process or a busy folder does not
            // fail the run.
            try { proc.Kill(); } catch { }
            try { Directory.Delete(Root, true); } catch { }
        }
    }

    public class QueryTests : IClassFixture<NavStubFixture>
    {
        readonly NavStubFixture nav;

        public QueryTests(NavStubFixture f)
        {
            nav = f;
        }

        Company Ceg()
        {
            // The complete company: the fixture's tax number, credentials and endpoint. A bare new
            // Company() serves as the unusable one.
            return new Company { adoszam = nav.Tax, user = nav.Login, password = nav.Password, signkey = nav.SignKey, interfesz = nav.Api, RID = "AE" };
        }

        // CQID and CDateList are internal: reached through reflection.
        object Cqid(string password, DateTime from, DateTime to, bool xml)
        {
            Type t = typeof(Company).Assembly.GetType("galrarel.CQID");
            // Arguments go positionally to CQID's date-range constructor; without binding flags,
            // CreateInstance only finds public constructors.
            return Activator.CreateInstance(t, null, "RID", nav.Tax, nav.Login, password, nav.SignKey, from, to, null, nav.Api, xml);
        }

        static object F(object o, string name)
        {
            // GetField without binding flags finds only public fields, so a wrong or non-public
            // name gives null and then NullReferenceException.
            return o.GetType().GetField(name).GetValue(o);
        }

        static void Indit(object q)
        {
            q.GetType().GetMethod("Indit").Invoke(q, null);
        }

        [Fact]
        public void TQTaxnumber_UsesFirstCompleteCompany_ValidAndUnknownNumbers()
        {
            // The first company has no credentials, so a valid result shows that the lookup moved
            // on to the second company.
            TQTaxnumber ok = new TQTaxnumber(nav.Taxpayer[1], new[] { new Company(), Ceg() });
            Assert.Equal("", ok.HibaUzenet);
            Assert.True(ok.Ervenyes);
            Assert.Equal(nav.Taxpayer[2], ok.adozoNeve);
            // The address must begin with fields 6, 7 and 8 of the taxpayer line, with a space
            // after 6 and a comma after 7.
            Assert.StartsWith(nav.Taxpayer[6] + " " + nav.Taxpayer[7] + ", " + nav.Taxpayer[8], ok.adozoCime);
            Assert.Contains(ok.Info, l => l.Contains(nav.Taxpayer[3]));

            // An unknown number is not an error: the message stays empty while Ervenyes is false.
            TQTaxnumber unknown = new TQTaxnumber("99999999", new[] { Ceg() });
            Assert.Equal("", unknown.HibaUzenet);
            Assert.False(unknown.Ervenyes);
        }

        [Fact]
        public void TQTaxnumber_WithoutUsableCompanyOrServer_ReportsErrorAndDoesNotThrow()
        {
            // A company with only a tax number must produce a message, not an exception.
            Assert.NotEqual("", new TQTaxnumber("11223344", new[] { new Company { adoszam = nav.Tax } }).HibaUzenet);
            Company off = Ceg();
            // Port 1 on loopback stands for an unreachable server.
            off.interfesz = "http://127.0.0.1:1";
            TQTaxnumber q = new TQTaxnumber("11223344", new[] { off });
            Assert.NotEqual("", q.HibaUzenet);
            Assert.False(q.Ervenyes);
        }

        [Fact]
        public void TQCheck_TrueOnlyForAcceptedInvoice()
        {
            // INV/3 was accepted by the fixture, INV/9 was never sent, and a wrong password gets
            // the request rejected; only the first should set befogadva.
            TQCheck held = new TQCheck(null, "RID", nav.Tax, nav.Login, nav.Password, nav.SignKey, "INV/3", nav.Api);
            held.indit();
            Assert.True(held.befogadva);
            TQCheck missing = new TQCheck(null, "RID", nav.Tax, nav.Login, nav.Password, nav.SignKey, "INV/9", nav.Api);
            missing.indit();
            Assert.False(missing.befogadva);
            TQCheck badLogin = new TQCheck(null, "RID", nav.Tax, nav.Login, "wrong", nav.SignKey, "INV/3", nav.Api);
            badLogin.indit();
            Assert.False(badLogin.befogadva);
        }

        [Fact]
        public void CQInvoiceData_FoundNotFoundAndFailed_ThenCQIDByTransaction()
        {
            CQInvoiceData q = new CQInvoiceData(null, "RID", nav.Tax, nav.Login, nav.Password, nav.SignKey, "INV/3", nav.Api);
            q.indit(false);
            Assert.True(q.befogadva);
            Assert.Equal("", q.hibaUzenet);
            // index is the invoice's position within its manageInvoice request; it is 1 because
            // Send posts exactly one operation.
            Assert.Equal("1", q.index);
            // For example "2024.03.05 14:07": dotted date, a space, then hours and minutes.
            Assert.Matches(@"^\d{4}\.\d\d\.\d\d \d\d:\d\d$", q.feladasDatuma);
            Assert.Equal("EUR", q.penznem);
            Assert.Equal("11223344", q.vevoadoszama);

            // MonitorRecover's second step: the item of that transaction gives operation and issue date.
            Type t = typeof(Company).Assembly.GetType("galrarel.CQID");
            // CQID's second constructor takes the submission timestamp, transaction id and index
            // in place of a date range.
            object byTr = Activator.CreateInstance(t, null, "RID", nav.Tax, nav.Login, nav.Password, nav.SignKey, q.feladasTimeStamp, q.trid, q.index, nav.Api, false);
            Indit(byTr);
            Assert.Equal("CREATE", F(byTr, "operation"));
            Assert.Equal("2024-03-05", F(byTr, "szamlakelte"));

            CQInvoiceData none = new CQInvoiceData(null, "RID", nav.Tax, nav.Login, nav.Password, nav.SignKey, "INV/9", nav.Api);
            none.indit(false);
            Assert.False(none.befogadva);
            // Not found is not an error: hibaUzenet stays empty.
            Assert.Equal("", none.hibaUzenet);

            CQInvoiceData bad = new CQInvoiceData(null, "RID", nav.Tax, nav.Login, "wrong", nav.SignKey, "INV/3", nav.Api);
            bad.indit(false);
            Assert.False(bad.befogadva);
            // When the server rejects the request, the error text names the invoice that was asked
            // for.
            Assert.Contains("INV/3", bad.hibaUzenet);
        }

        [Fact]
        public void CQInvoiceData_FindsInvoiceSentBeforeTheStandInStartedAgain()
        {
            // Restarts the shared stub on the same port; INV/2 can then be found only from the
            // keep file.
            nav.Start();
            CQInvoiceData q = new CQInvoiceData(null, "RID", nav.Tax, nav.Login, nav.Password, nav.SignKey, "INV/2", nav.Api);
            q.indit(false);
            Assert.True(q.befogadva);
            Assert.Equal("11223344", q.vevoadoszama);
        }

        [Fact]
        public void CQID_GroupsByIssueDay_AcrossPagesAndSlices()
        {
            // 2024-02-01..2024-05-31 needs several 35-day slices; the stand-in pages by two.
            object q = Cqid(nav.Password, new DateTime(2024, 2, 1, 15, 0, 0), new DateTime(2024, 5, 31), false);
            Indit(q);
            // Four invoices share three issue days, so three day groups come back, in ascending
            // date order.
            Assert.Equal("", F(q, "hiba_uzenet"));
            IList ln = (IList)F(q, "ln");
            Assert.Equal(new[] { "2024-03-01", "2024-03-05", "2024-04-20" }, ln.Cast<object>().Select(d => (string)F(d, "datum")));
            // Each lista entry is a ';'-separated line whose field 1 is the invoice number.
            var first = ((System.Collections.Generic.List<string>)F(ln[0], "lista")).Select(l => l.Split(';')).ToList();
            // Order within a day is not asserted, so the numbers are sorted before comparing.
            Assert.Equal(new[] { "INV/1", "INV/2" }, first.Select(f => f[1]).OrderBy(s => s));
            // Fields from 2 on are operation, customer name, net amount, HUF VAT, currency and HUF
            // net; the name's semicolon comes back as a comma, so splitting on ';' keeps the field
            // count.
            Assert.Equal(new[] { "CREATE", "Vevő, Kft.", "100.00", "10800.00", "EUR", "40000.00" }, first[0].Skip(2).ToArray());

            object bad = Cqid("wrong", new DateTime(2024, 2, 1), new DateTime(2024, 5, 31), false);
            Indit(bad);
            // The server's error code reaches hiba_uzenet, and no day group is kept.
            Assert.Contains("INVALID_SECURITY_USER", (string)F(bad, "hiba_uzenet"));
            Assert.Empty((IList)F(bad, "ln"));
        }

        [Fact]
        public void CQID_Xml_SavesOnce_RenamesAsideWhenAsked_StopsOnFlag()
        {
            // mszamlaxml_path is static, process-wide state; the finally block restores it.
            string saved = Form1.mszamlaxml_path;
            Form1.mszamlaxml_path = nav.Root;
            try
            {
                object q = Cqid(nav.Password, new DateTime(2024, 3, 1), new DateTime(2024, 3, 31), true);
                Indit(q);
                // March holds INV/1, INV/2 and INV/3, so the first run writes three XML files.
                Assert.Equal(3, F(q, "xmlDarab"));
                // Files are stored under root/tax/klxml/year/month/, and '/' in an invoice number
                // becomes '_' in the file name.
                string dir = nav.Root + nav.Tax + "/klxml/2024/03/";
                Assert.Contains("<invoiceNumber>INV/1</invoiceNumber>", File.ReadAllText(dir + "INV_1.xml"));
                Indit(q);
                // A second run writes nothing, because the files already exist.
                Assert.Equal(0, F(q, "xmlDarab"));
                // With xmlAtnevez set, existing files are moved aside and rewritten: 3 new files
                // plus 3 moved ones make 6.
                q.GetType().GetField("xmlAtnevez").SetValue(q, true);
                Indit(q);
                Assert.Equal(3, F(q, "xmlDarab"));
                Assert.Equal(6, Directory.GetFiles(dir).Length);

                // The static stop flag makes Indit give up with a message and no groups; the
                // finally block clears it again for later tests.
                Form1.stop_CQID = true;
                Indit(q);
                Assert.NotEqual("", F(q, "hiba_uzenet"));
                Assert.Empty((IList)F(q, "ln"));
            }
            finally
            {
                Form1.stop_CQID = false;
                Form1.mszamlaxml_path = saved;
            }
        }
    }
}
