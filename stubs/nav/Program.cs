// Stand-in for the Hungarian tax authority's (NAV) Online Invoice API v3.0.
// It was written for this project, for local runs and tests. It is NOT the authority's service
// and knows nothing of it beyond the request and answer shapes the program itself uses.
// It listens on http://127.0.0.1:<port>/invoiceService/v3/<operation>, takes its technical users
// and taxpayer registry from a plain data file, and keeps what it receives in memory and, when
// given a keep file, also in that file (rewritten after each change, read again at start; a
// decided state stays decided; tokens are not kept).
//   dotnet build stubs/nav/navstub.csproj
//   mono stubs/nav/bin/Debug/net48/navstub.exe <port> stubs/nav/navstub.txt [keep file]
// Operations: tokenExchange, manageInvoice, manageAnnulment, queryTransactionStatus,
// queryInvoiceCheck, queryInvoiceData, queryInvoiceDigest, queryTaxpayer.
// Answers use the authority's prefix layout: common namespace as default, api namespace as
// "ns2", base namespace as "base".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace navstub
{
    public class Program
    {
        const string API = "http://schemas.nav.gov.hu/OSA/3.0/api";
        const string COMMON = "http://schemas.nav.gov.hu/NTCA/1.0/common";
        const string BASE = "http://schemas.nav.gov.hu/OSA/3.0/base";

        class User { public string Login, Password, SignKey, ExchangeKey, TaxNumber; }
        class Taxpayer { public string[] F; }
        class Token { public string Text, Login, TaxNumber; public DateTime ValidTo; }

        // One item of a manageInvoice/manageAnnulment request. The invoice fields are filled when
        // the item is decided; a DONE invoice item is a "held" invoice until it is annulled.
        class Item
        {
            public Transaction Tr;
            public int Index;
            public string Operation, Data, Status = "RECEIVED";
            public List<string> Messages = new List<string>();
            public string Number = "", Supplier = "", SupplierName = "", Customer = "", CustomerName = "",
                IssueDate = "", DeliveryDate = "", Category = "", Currency = "", NetAmount = "", NetAmountHUF = "",
                VatAmount = "", VatAmountHUF = "", OriginalNumber = "";
            public bool Annulled;
        }

        class Transaction
        {
            public string Id, TaxNumber, Login;
            public bool Annulment, Compressed, Decided;
            public DateTime InsDate;
            public List<Item> Items = new List<Item>();
        }

        class NavError : Exception
        {
            public int Status; public string Code;
            public NavError(int status, string code, string message) : base(message) { Status = status; Code = code; }
        }

        readonly List<User> users = new List<User>();
        readonly Dictionary<string, Taxpayer> registry = new Dictionary<string, Taxpayer>();
        readonly List<Token> tokens = new List<Token>();
        readonly List<Transaction> transactions = new List<Transaction>();
        readonly Random rnd = new Random();
        readonly string keepFile;
        int pageSize = 100;

        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: navstub.exe <port> <data file> [keep file]");
                return 2;
            }
            new Program(args[1], args.Length > 2 ? args[2] : null).Run(int.Parse(args[0]));
            return 0;
        }

        // Data file lines (';'-separated, '#' starts a comment):
        //   user;<login>;<password>;<sign key>;<exchange key>;<8-digit tax number>
        //   taxpayer;<tax number>;<name>;<short name>;<vat code>;<county code>;<postal code>;<city>;<street name>;<public place category>;<number>
        //   pagesize;<digests per page>
        Program(string dataFile, string keep)
        {
            keepFile = keep;
            foreach (string line in File.ReadAllLines(dataFile, Encoding.UTF8))
            {
                if (line.Trim() == "" || line.TrimStart().StartsWith("#")) continue;
                string[] f = line.Split(';').Select(s => s.Trim()).ToArray();
                if (f[0] == "user" && f.Length >= 6)
                    users.Add(new User { Login = f[1], Password = f[2], SignKey = f[3], ExchangeKey = f[4], TaxNumber = f[5] });
                else if (f[0] == "taxpayer" && f.Length >= 11)
                    registry[f[1]] = new Taxpayer { F = f };
                else if (f[0] == "pagesize")
                    pageSize = int.Parse(f[1]);
            }
            if (keepFile == null || !File.Exists(keepFile)) return;
            XmlDocument doc = new XmlDocument();
            doc.Load(keepFile);
            foreach (XmlElement te in doc.DocumentElement.ChildNodes)
            {
                Transaction t = Get(te, new Transaction { InsDate = new DateTime(long.Parse(te.GetAttribute("InsDate")), DateTimeKind.Utc) });
                transactions.Add(t);
                foreach (XmlElement ie in te.ChildNodes)
                {
                    Item i = Get(ie, new Item { Tr = t });
                    i.Messages.AddRange(ie.ChildNodes.Cast<XmlNode>().Select(m => m.InnerText));
                    t.Items.Add(i);
                }
            }
        }

        // Keep file: every transaction with its items and their messages, rewritten after each change.
        void Save()
        {
            if (keepFile == null) return;
            XmlDocument doc = new XmlDocument();
            XmlElement all = (XmlElement)doc.AppendChild(doc.CreateElement("navstub"));
            foreach (Transaction t in transactions)
            {
                XmlElement te = Put(all, "transaction", t);
                te.SetAttribute("InsDate", t.InsDate.Ticks.ToString());
                foreach (Item i in t.Items)
                {
                    XmlElement ie = Put(te, "item", i);
                    foreach (string m in i.Messages) ie.AppendChild(doc.CreateElement("message")).InnerText = m;
                }
            }
            using (XmlWriter w = XmlWriter.Create(keepFile, new XmlWriterSettings { Indent = true })) doc.Save(w);
        }

        // The object's string, int and bool fields as attributes of a new element, and back.
        static XmlElement Put(XmlElement parent, string name, object o)
        {
            XmlElement e = (XmlElement)parent.AppendChild(parent.OwnerDocument.CreateElement(name));
            foreach (FieldInfo f in Plain(o)) e.SetAttribute(f.Name, Convert.ToString(f.GetValue(o), CultureInfo.InvariantCulture));
            return e;
        }

        static T Get<T>(XmlElement e, T o)
        {
            foreach (FieldInfo f in Plain(o)) f.SetValue(o, Convert.ChangeType(e.GetAttribute(f.Name), f.FieldType, CultureInfo.InvariantCulture));
            return o;
        }

        static IEnumerable<FieldInfo> Plain(object o)
        {
            return o.GetType().GetFields().Where(f => f.FieldType.IsPrimitive || f.FieldType == typeof(string));
        }

        void Run(int port)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("navstub: listening on http://127.0.0.1:" + port + "/ (" + users.Count + " users, " + registry.Count + " taxpayers)");
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                try { Handle(ctx); }
                catch (Exception ex) { Console.WriteLine("navstub: " + ex.Message); }
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath;
            string op = path.StartsWith("/invoiceService/v3/") ? path.Substring("/invoiceService/v3/".Length) : "";
            string body;
            using (StreamReader r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
            string requestId = "", software = "", answer;
            int status = 200;
            try
            {
                string[] ops = { "tokenExchange", "manageInvoice", "manageAnnulment", "queryTransactionStatus",
                    "queryInvoiceCheck", "queryInvoiceData", "queryInvoiceDigest", "queryTaxpayer" };
                if (!ops.Contains(op) || ctx.Request.HttpMethod != "POST")
                    throw new NavError(404, "INVALID_REQUEST", "Ismeretlen művelet: " + path);
                XmlDocument req = new XmlDocument();
                try { req.LoadXml(body); }
                catch (XmlException ex) { throw new NavError(400, "INVALID_REQUEST", "A kérés nem jól formált XML: " + ex.Message); }
                XmlElement root = req.DocumentElement;
                requestId = Text(root, "requestId");
                software = Software(root);
                if (root.LocalName != char.ToUpper(op[0]) + op.Substring(1) + "Request" || root.NamespaceURI != API)
                    throw new NavError(400, "INVALID_REQUEST", "A kérés gyökéreleme nem " + char.ToUpper(op[0]) + op.Substring(1) + "Request");
                string content;
                switch (op)
                {
                    case "tokenExchange": content = TokenExchange(root); break;
                    case "manageInvoice": content = Manage(root, false); break;
                    case "manageAnnulment": content = Manage(root, true); break;
                    case "queryTransactionStatus": content = TransactionStatus(root); break;
                    case "queryInvoiceCheck": content = InvoiceCheck(root); break;
                    case "queryInvoiceData": content = InvoiceData(root); break;
                    case "queryInvoiceDigest": content = InvoiceDigest(root); break;
                    default: content = QueryTaxpayer(root); break;
                }
                answer = Envelope(char.ToUpper(op[0]) + op.Substring(1) + "Response", requestId,
                    "<result><funcCode>OK</funcCode></result>" + software + content);
                Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + op + " " + Text(root, "login") + " OK");
            }
            catch (Exception ex)
            {
                NavError e = ex as NavError ?? new NavError(500, "OPERATION_FAILED", ex.Message);
                status = e.Status;
                answer = Envelope("GeneralErrorResponse", requestId,
                    "<result><funcCode>ERROR</funcCode><errorCode>" + X(e.Code) + "</errorCode><message>" + X(e.Message) + "</message></result>" + software +
                    "<ns2:technicalValidationMessages><validationResultCode>ERROR</validationResultCode><validationErrorCode>" + X(e.Code) +
                    "</validationErrorCode><message>" + X(e.Message) + "</message></ns2:technicalValidationMessages>");
                Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + op + " " + status + " " + e.Code + ": " + e.Message);
            }
            byte[] bytes = new UTF8Encoding(false).GetBytes(answer);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "application/xml;charset=UTF-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.OutputStream.Close();
        }

        string Envelope(string name, string requestId, string content)
        {
            return "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" +
                "<ns2:" + name + " xmlns=\"" + COMMON + "\" xmlns:ns2=\"" + API + "\" xmlns:base=\"" + BASE + "\">" +
                "<header><requestId>" + X(requestId) + "</requestId><timestamp>" + Iso(DateTime.UtcNow) +
                "</timestamp><requestVersion>3.0</requestVersion><headerVersion>1.0</headerVersion></header>" +
                content + "</ns2:" + name + ">";
        }

        // The request's software block, echoed in the answer.
        static string Software(XmlElement root)
        {
            XmlElement sw = root["software", API];
            if (sw == null) return "";
            StringBuilder sb = new StringBuilder("<ns2:software>");
            foreach (XmlElement e in sw.ChildNodes.OfType<XmlElement>())
                sb.Append("<ns2:" + e.LocalName + ">" + X(e.InnerText) + "</ns2:" + e.LocalName + ">");
            return sb.Append("</ns2:software>").ToString();
        }

        // Checks login, password hash, tax number and request signature; signTail is appended
        // to the signed text (the invoice hashes of manageInvoice/manageAnnulment).
        User CheckUser(XmlElement root, string signTail)
        {
            XmlElement u = root["user", COMMON];
            User user = users.FirstOrDefault(x => x.Login == Text(u, "login"));
            if (user == null || !Text(u, "passwordHash").Equals(Hex(SHA512.Create().ComputeHash(Encoding.UTF8.GetBytes(user.Password))), StringComparison.OrdinalIgnoreCase))
                throw new NavError(401, "INVALID_SECURITY_USER", "Helytelen authentikációs adatok: ismeretlen felhasználó vagy hibás jelszó");
            if (Text(u, "taxNumber") != user.TaxNumber)
                throw new NavError(401, "INVALID_USER_RELATION", "A technikai felhasználó nem a(z) " + Text(u, "taxNumber") + " adószámhoz tartozik");
            DateTime ts;
            if (!DateTime.TryParse(Text(root, "timestamp"), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out ts))
                throw new NavError(400, "INVALID_REQUEST", "Hibás időbélyeg a fejlécben");
            string sig = Sha3Hex(Text(root, "requestId") + ts.ToString("yyyyMMddHHmmss") + user.SignKey + signTail);
            if (!Text(u, "requestSignature").Equals(sig, StringComparison.OrdinalIgnoreCase))
                throw new NavError(400, "INVALID_REQUEST_SIGNATURE", "Hibás kérés aláírás");
            return user;
        }

        string TokenExchange(XmlElement root)
        {
            User user = CheckUser(root, "");
            DateTime from = DateTime.UtcNow;
            tokens.RemoveAll(t => t.ValidTo < from);
            Token token = new Token { Text = Guid.NewGuid().ToString().ToUpper() + RandomId(4), Login = user.Login, TaxNumber = user.TaxNumber, ValidTo = from.AddMinutes(5) };
            tokens.Add(token);
            byte[] enc;
            using (Aes aes = Aes.Create())
            {
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.PKCS7;
                aes.Key = Encoding.UTF8.GetBytes(user.ExchangeKey);
                byte[] plain = Encoding.UTF8.GetBytes(token.Text);
                enc = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
            }
            return "<ns2:encodedExchangeToken>" + Convert.ToBase64String(enc) + "</ns2:encodedExchangeToken>" +
                "<ns2:tokenValidityFrom>" + Iso(from) + "</ns2:tokenValidityFrom><ns2:tokenValidityTo>" + Iso(token.ValidTo) + "</ns2:tokenValidityTo>";
        }

        string Manage(XmlElement root, bool annul)
        {
            string opName = annul ? "annulmentOperation" : "invoiceOperation";
            XmlElement list = root[annul ? "annulmentOperations" : "invoiceOperations", API];
            if (list == null)
                throw new NavError(400, "INVALID_REQUEST", "Hiányzó " + opName + "s elem");
            Transaction tr = new Transaction { Annulment = annul, Compressed = !annul && Text(list, "compressedContent") == "true" };
            foreach (XmlElement o in list.ChildNodes.OfType<XmlElement>().Where(e => e.LocalName == opName))
            {
                int index;
                if (!int.TryParse(Text(o, "index"), out index) || o[opName, API] == null || o[annul ? "invoiceAnnulment" : "invoiceData", API] == null)
                    throw new NavError(400, "INVALID_REQUEST", "Hiányos " + opName + " elem");
                tr.Items.Add(new Item { Tr = tr, Index = index, Operation = o[opName, API].InnerText, Data = o[annul ? "invoiceAnnulment" : "invoiceData", API].InnerText });
            }
            tr.Items.Sort((a, b) => a.Index.CompareTo(b.Index));
            // Only an empty list and repeated indexes are refused here. The authority also refuses
            // a request with more than 100 operations, and this stub accepts any count.
            if (tr.Items.Count == 0 || tr.Items.Select(i => i.Index).Distinct().Count() != tr.Items.Count)
                throw new NavError(400, "INVALID_REQUEST", "A műveletek listája üres vagy ismétlődő indexet tartalmaz");
            User user = CheckUser(root, string.Concat(tr.Items.Select(i => Sha3Hex(i.Operation + i.Data))));
            string tokenText = Text(root, "exchangeToken");
            Token token = tokens.FirstOrDefault(t => t.Text == tokenText && t.Login == user.Login && t.TaxNumber == user.TaxNumber && t.ValidTo >= DateTime.UtcNow);
            if (token == null)
                throw new NavError(400, "INVALID_EXCHANGE_TOKEN", "Érvénytelen, lejárt vagy már felhasznált adatszolgáltatási token");
            tokens.Remove(token);
            do tr.Id = RandomId(16); while (transactions.Any(t => t.Id == tr.Id));
            tr.TaxNumber = user.TaxNumber;
            tr.Login = user.Login;
            tr.InsDate = DateTime.UtcNow;
            transactions.Add(tr);
            Save();
            return "<ns2:transactionId>" + tr.Id + "</ns2:transactionId>";
        }

        string TransactionStatus(XmlElement root)
        {
            User user = CheckUser(root, "");
            Transaction tr = transactions.FirstOrDefault(t => t.Id == Text(root, "transactionId") && t.TaxNumber == user.TaxNumber);
            if (tr == null) return "";
            // In this stub, items stay RECEIVED until the first status query and are decided here,
            // all at once. The authority processes a transaction on its own after receipt, so a
            // query there can find items not yet decided, or already decided before anyone asks.
            if (!tr.Decided)
            {
                Decide(tr);
                Save();
            }
            bool original = Text(root, "returnOriginalRequest") == "true";
            StringBuilder sb = new StringBuilder("<ns2:processingResults>");
            foreach (Item i in tr.Items)
                sb.Append("<ns2:processingResult><ns2:index>" + i.Index + "</ns2:index><ns2:invoiceStatus>" + i.Status + "</ns2:invoiceStatus>" +
                    string.Concat(i.Messages) + "<ns2:compressedContentIndicator>" + (tr.Compressed ? "true" : "false") + "</ns2:compressedContentIndicator>" +
                    (original ? "<ns2:originalRequest>" + X(i.Data) + "</ns2:originalRequest>" : "") + "</ns2:processingResult>");
            return sb.Append("<ns2:originalRequestVersion>3.0</ns2:originalRequestVersion></ns2:processingResults>").ToString();
        }

        // Decides every item of a transaction, in index order, on its first status query.
        void Decide(Transaction tr)
        {
            tr.Decided = true;
            foreach (Item i in tr.Items)
            {
                XmlDocument doc = new XmlDocument();
                string rootName = tr.Annulment ? "InvoiceAnnulment" : "InvoiceData";
                try
                {
                    byte[] raw = Convert.FromBase64String(i.Data);
                    if (tr.Compressed)
                        using (GZipStream gz = new GZipStream(new MemoryStream(raw), CompressionMode.Decompress))
                        using (MemoryStream ms = new MemoryStream())
                        {
                            gz.CopyTo(ms);
                            raw = ms.ToArray();
                        }
                    doc.Load(new MemoryStream(raw));
                }
                catch (Exception ex)
                {
                    Abort(i, Technical("SCHEMA_VIOLATION", "Az adat nem dekódolható vagy nem jól formált XML: " + ex.Message));
                    continue;
                }
                // Only the root element is checked. The authority validates the whole document
                // against its schema and reports any violation, but here any well-formed
                // InvoiceData passes this point.
                XmlElement r = doc.DocumentElement;
                if (r.LocalName != rootName)
                {
                    Abort(i, Technical("SCHEMA_VIOLATION", "Az adat gyökéreleme " + r.LocalName + ", nem " + rootName));
                    continue;
                }
                if (tr.Annulment)
                {
                    string reference = Text(r, "annulmentReference");
                    Item held = Held(tr.TaxNumber, reference);
                    if (held == null)
                    {
                        Abort(i, Business("ERROR", "INVALID_ANNULMENT_REFERENCE", "Az érvénytelenített számla nincs befogadva: " + reference, "annulmentReference", reference));
                        continue;
                    }
                    // The annulment takes effect at once: the referenced invoice stops being held,
                    // and so is no longer found by invoice check, data or digest queries. At the
                    // authority, a technical annulment must still be approved by the taxpayer on
                    // its web interface before it takes effect.
                    held.Annulled = true;
                    i.Number = reference;
                    i.Messages.Add(Business("INFO", "INVOICE_ANNULLED", "A(z) " + reference + " számla technikai érvénytelenítése megtörtént", "annulmentReference", reference));
                    i.Status = "DONE";
                    continue;
                }
                i.Number = Path1(r, "invoiceNumber");
                i.IssueDate = Path1(r, "invoiceIssueDate");
                i.Supplier = Path1(r, "invoiceMain", "invoice", "invoiceHead", "supplierInfo", "supplierTaxNumber", "taxpayerId");
                i.SupplierName = Path1(r, "invoiceMain", "invoice", "invoiceHead", "supplierInfo", "supplierName");
                i.Customer = Path1(r, "invoiceMain", "invoice", "invoiceHead", "customerInfo", "customerVatData", "customerTaxNumber", "taxpayerId");
                i.CustomerName = Path1(r, "invoiceMain", "invoice", "invoiceHead", "customerInfo", "customerName");
                i.Category = Path1(r, "invoiceMain", "invoice", "invoiceHead", "invoiceDetail", "invoiceCategory");
                i.DeliveryDate = Path1(r, "invoiceMain", "invoice", "invoiceHead", "invoiceDetail", "invoiceDeliveryDate");
                i.Currency = Path1(r, "invoiceMain", "invoice", "invoiceHead", "invoiceDetail", "currencyCode");
                i.OriginalNumber = Path1(r, "invoiceMain", "invoice", "invoiceReference", "originalInvoiceNumber");
                XmlNode summary = r.SelectSingleNode("*[local-name()='invoiceMain']/*[local-name()='invoice']/*[local-name()='invoiceSummary']");
                i.NetAmount = Text(summary, "invoiceNetAmount");
                i.NetAmountHUF = Text(summary, "invoiceNetAmountHUF");
                i.VatAmount = Text(summary, "invoiceVatAmount");
                i.VatAmountHUF = Text(summary, "invoiceVatAmountHUF");
                // The business checks here are only the invoice number, the supplier matching the
                // sender, uniqueness of the number and, for MODIFY and STORNO, a warning on an
                // unheld original. The authority runs many more checks, for example on amounts and
                // VAT, so an invoice that is DONE here can still be refused there.
                if (i.Number == "")
                    Abort(i, Business("ERROR", "MISSING_INVOICE_NUMBER", "Hiányzó számlaszám", "invoiceNumber", ""));
                else if (i.Supplier != tr.TaxNumber)
                    Abort(i, Business("ERROR", "INVALID_SUPPLIER_TAX_NUMBER", "Az eladó adószáma (" + i.Supplier + ") nem a beküldő adószáma (" + tr.TaxNumber + ")", "supplierTaxNumber", i.Supplier));
                else if (Held(tr.TaxNumber, i.Number) != null)
                    Abort(i, Business("ERROR", "INVOICE_NUMBER_NOT_UNIQUE", "A(z) " + i.Number + " számlaszám már befogadott számlához tartozik", "invoiceNumber", i.Number));
                else
                {
                    if ((i.Operation == "MODIFY" || i.Operation == "STORNO") && Held(tr.TaxNumber, i.OriginalNumber) == null)
                        i.Messages.Add(Business("WARN", "INVALID_INVOICE_REFERENCE", "Az eredeti számla (" + i.OriginalNumber + ") nincs befogadva", "originalInvoiceNumber", i.OriginalNumber));
                    i.Status = "DONE";
                }
            }
        }

        static void Abort(Item i, string message)
        {
            i.Messages.Add(message);
            i.Status = "ABORTED";
        }

        static string Technical(string code, string message)
        {
            return "<ns2:technicalValidationMessages><validationResultCode>ERROR</validationResultCode><validationErrorCode>" + code +
                "</validationErrorCode><message>" + X(message) + "</message></ns2:technicalValidationMessages>";
        }

        static string Business(string result, string code, string message, string tag, string value)
        {
            return "<ns2:businessValidationMessages><ns2:validationResultCode>" + result + "</ns2:validationResultCode><ns2:validationErrorCode>" + code +
                "</ns2:validationErrorCode><ns2:message>" + X(message) + "</ns2:message><ns2:pointer><ns2:tag>" + tag + "</ns2:tag><ns2:value>" + X(value) +
                "</ns2:value></ns2:pointer></ns2:businessValidationMessages>";
        }

        // Held invoices: DONE, not annulled invoice items.
        IEnumerable<Item> HeldInvoices()
        {
            return transactions.Where(t => !t.Annulment).SelectMany(t => t.Items).Where(i => i.Status == "DONE" && !i.Annulled);
        }

        Item Held(string supplier, string number)
        {
            return HeldInvoices().FirstOrDefault(i => i.Supplier == supplier && i.Number == number);
        }

        // The held invoice named by invoiceNumberQuery: OUTBOUND means the requester is the
        // supplier, INBOUND the customer (and the supplier, when given, must match).
        Item FindQueried(XmlElement root, string taxNumber)
        {
            XmlNode q = root["invoiceNumberQuery", API];
            string number = Text(q, "invoiceNumber"), direction = Text(q, "invoiceDirection"), supplier = Text(q, "supplierTaxNumber");
            if (number == "" || (direction != "OUTBOUND" && direction != "INBOUND"))
                throw new NavError(400, "INVALID_REQUEST", "Hiányzó számlaszám vagy hibás invoiceDirection");
            return HeldInvoices().FirstOrDefault(i => i.Number == number && (direction == "OUTBOUND" ? i.Supplier == taxNumber
                : i.Customer == taxNumber && (supplier == "" || i.Supplier == supplier)));
        }

        string InvoiceCheck(XmlElement root)
        {
            User user = CheckUser(root, "");
            return "<ns2:invoiceCheckResult>" + (FindQueried(root, user.TaxNumber) != null ? "true" : "false") + "</ns2:invoiceCheckResult>";
        }

        string InvoiceData(XmlElement root)
        {
            User user = CheckUser(root, "");
            Item i = FindQueried(root, user.TaxNumber);
            if (i == null) return "";
            return "<ns2:invoiceDataResult><ns2:invoiceData>" + X(i.Data) + "</ns2:invoiceData><ns2:auditData><ns2:insdate>" + Iso(i.Tr.InsDate) +
                "</ns2:insdate><ns2:insCusUser>" + X(i.Tr.Login) + "</ns2:insCusUser><ns2:source>MGM</ns2:source><ns2:transactionId>" + i.Tr.Id +
                "</ns2:transactionId><ns2:index>" + i.Index + "</ns2:index><ns2:originalRequestVersion>3.0</ns2:originalRequestVersion></ns2:auditData>" +
                "<ns2:compressedContentIndicator>" + (i.Tr.Compressed ? "true" : "false") + "</ns2:compressedContentIndicator></ns2:invoiceDataResult>";
        }

        string InvoiceDigest(XmlElement root)
        {
            User user = CheckUser(root, "");
            string direction = Text(root, "invoiceDirection");
            int page;
            if (!int.TryParse(Text(root, "page"), out page) || page < 1 || (direction != "OUTBOUND" && direction != "INBOUND"))
                throw new NavError(400, "INVALID_REQUEST", "Hibás page vagy invoiceDirection");
            IEnumerable<Item> found = HeldInvoices().Where(i => (direction == "OUTBOUND" ? i.Supplier : i.Customer) == user.TaxNumber);
            XmlNode mandatory = root.SelectSingleNode("*[local-name()='invoiceQueryParams']/*[local-name()='mandatoryQueryParams']");
            XmlNode trq = root.SelectSingleNode("*[local-name()='invoiceQueryParams']/*[local-name()='transactionQueryParams']");
            if (trq != null)
            {
                string trId = Text(trq, "transactionId"), index = Text(trq, "index");
                found = found.Where(i => i.Tr.Id == trId && (index == "" || i.Index.ToString() == index));
            }
            else if (mandatory != null && mandatory.SelectSingleNode("*[local-name()='invoiceIssueDate']") != null)
            {
                string from = Text(mandatory, "dateFrom"), to = Text(mandatory, "dateTo");
                found = found.Where(i => string.CompareOrdinal(i.IssueDate, from) >= 0 && string.CompareOrdinal(i.IssueDate, to) <= 0);
            }
            else if (mandatory != null && mandatory.SelectSingleNode("*[local-name()='insDate']") != null)
            {
                DateTime from = Utc(Text(mandatory, "dateTimeFrom")), to = Utc(Text(mandatory, "dateTimeTo"));
                found = found.Where(i => i.Tr.InsDate >= from && i.Tr.InsDate <= to);
            }
            else
                throw new NavError(400, "INVALID_REQUEST", "Hiányzó mandatoryQueryParams (invoiceIssueDate vagy insDate)");
            List<Item> all = found.OrderBy(i => i.Tr.InsDate).ThenBy(i => i.Index).ToList();
            StringBuilder sb = new StringBuilder("<ns2:invoiceDigestResult><ns2:currentPage>" + page + "</ns2:currentPage><ns2:availablePage>" +
                (all.Count + pageSize - 1) / pageSize + "</ns2:availablePage>");
            foreach (Item i in all.Skip((page - 1) * pageSize).Take(pageSize))
            {
                sb.Append("<ns2:invoiceDigest>");
                sb.Append(E("invoiceNumber", i.Number) + E("invoiceOperation", i.Operation) + E("invoiceCategory", i.Category == "" ? "NORMAL" : i.Category) +
                    E("invoiceIssueDate", i.IssueDate) + E("supplierTaxNumber", i.Supplier) + E("supplierName", i.SupplierName) +
                    E("customerTaxNumber", i.Customer) + E("customerName", i.CustomerName) + E("invoiceDeliveryDate", i.DeliveryDate) +
                    E("currency", i.Currency) + E("invoiceNetAmount", i.NetAmount) + E("invoiceNetAmountHUF", i.NetAmountHUF) +
                    E("invoiceVatAmount", i.VatAmount) + E("invoiceVatAmountHUF", i.VatAmountHUF) + E("transactionId", i.Tr.Id) +
                    E("index", i.Index.ToString()) + E("originalInvoiceNumber", i.OriginalNumber) + E("insDate", Iso(i.Tr.InsDate)));
                sb.Append("</ns2:invoiceDigest>");
            }
            return sb.Append("</ns2:invoiceDigestResult>").ToString();
        }

        string QueryTaxpayer(XmlElement root)
        {
            CheckUser(root, "");
            XmlElement asked = root["taxNumber", API];
            string number = asked == null ? "" : asked.InnerText.Trim();
            if (!Regex.IsMatch(number, "^[0-9]{8}$"))
                throw new NavError(400, "INVALID_REQUEST", "A lekérdezett adószám nem 8 számjegyű: " + number);
            Taxpayer tp;
            string answer = "<ns2:infoDate>" + Iso(DateTime.UtcNow.Date) + "</ns2:infoDate><ns2:taxpayerValidity>" + (registry.TryGetValue(number, out tp) ? "true" : "false") + "</ns2:taxpayerValidity>";
            if (tp == null) return answer;
            string[] f = tp.F;
            // The registry line supplies one HQ address and the name fields. The incorporation is
            // always ORGANIZATION and infoDate is today. The authority returns the registered
            // form, all address types and the date of its data, so the further lines TQTaxnumber
            // builds from those elements differ here.
            return answer + "<ns2:taxpayerData>" + E("taxpayerName", f[2]) + E("taxpayerShortName", f[3]) +
                "<ns2:taxNumberDetail><base:taxpayerId>" + f[1] + "</base:taxpayerId><base:vatCode>" + X(f[4]) + "</base:vatCode><base:countyCode>" + X(f[5]) +
                "</base:countyCode></ns2:taxNumberDetail><ns2:incorporation>ORGANIZATION</ns2:incorporation><ns2:taxpayerAddressList><ns2:taxpayerAddressItem>" +
                "<ns2:taxpayerAddressType>HQ</ns2:taxpayerAddressType><ns2:taxpayerAddress><base:countryCode>HU</base:countryCode><base:postalCode>" + X(f[6]) +
                "</base:postalCode><base:city>" + X(f[7]) + "</base:city><base:streetName>" + X(f[8]) + "</base:streetName><base:publicPlaceCategory>" + X(f[9]) +
                "</base:publicPlaceCategory><base:number>" + X(f[10]) + "</base:number></ns2:taxpayerAddress></ns2:taxpayerAddressItem></ns2:taxpayerAddressList></ns2:taxpayerData>";
        }

        // Text of the first descendant with this local name ("" when there is none).
        static string Text(XmlNode parent, string localName)
        {
            XmlNode n = parent == null ? null : parent.SelectSingleNode(".//*[local-name()='" + localName + "']");
            return n == null ? "" : n.InnerText.Trim();
        }

        // Text of the element at this child path (local names), "" when it is missing.
        static string Path1(XmlNode parent, params string[] names)
        {
            XmlNode n = parent.SelectSingleNode(string.Join("/", names.Select(s => "*[local-name()='" + s + "']")));
            return n == null ? "" : n.InnerText.Trim();
        }

        // An optional api element: left out when the value is empty.
        static string E(string name, string value)
        {
            return value == "" ? "" : "<ns2:" + name + ">" + X(value) + "</ns2:" + name + ">";
        }

        static string X(string s) { return SecurityElement.Escape(s ?? ""); }

        static string Iso(DateTime utc) { return utc.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'", CultureInfo.InvariantCulture); }

        static DateTime Utc(string s)
        {
            DateTime d;
            if (!DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out d))
                throw new NavError(400, "INVALID_REQUEST", "Hibás dátum: " + s);
            return d;
        }

        static string Hex(byte[] b) { return string.Concat(b.Select(x => x.ToString("X2"))); }

        static string Sha3Hex(string s) { return Hex(SHA3.Net.Sha3.Sha3512().ComputeHash(Encoding.UTF8.GetBytes(s))); }

        string RandomId(int length)
        {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            return new string(Enumerable.Range(0, length).Select(_ => chars[rnd.Next(chars.Length)]).ToArray());
        }
    }
}
