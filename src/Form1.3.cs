/*
 * Helpers for the form's invoice-reporting side: they create the dBASE log table through OLE DB,
 * normalise the software identity taken from an invoice into shared static fields, run AES
 * transforms, compute a table-driven CRC-32, read embedded resources, and request an exchange
 * token over HTTPS with a signed XML request. Read_jtendo ties several pieces together: it loads
 * each pending XML file as a TSzamla, checks its log rows in dsNaplo1.dtMonitor, queries status
 * with CQInvoiceData, moves files into dated folders and passes queued invoices to
 * Szamlakat_bekuld. Problems are reported through naploba_ir and, for connection or file errors,
 * by mail through dvemailkuld. getCRC reads crc32_table, so InitCrcTable has to run before it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using System.Xml;
using SHA3.Net;

namespace galrarel
{
	public partial class Form1 : Form
	{
		/// <summary>
		/// Creates the dBASE IV log table only when mnpath + dbfname + ".dbf" does not exist yet.
		/// The OLE DB Data Source is the folder, so dbfname serves as both table and file name.
		/// Column widths are fixed here, so values written later must fit them. A failure closes
		/// the connection and is logged, not thrown.
		/// </summary>
		private static void naplodbf_create(string mnpath, string dbfname)
		{
			if (!File.Exists(mnpath + dbfname + ".dbf"))
			{
				// The connection is kept in the shared static naplodbf_con, and the provider name
				// is built by appending the ROleDB setting to "Microsoft.".
				naplodbf_con = new OleDbConnection("Provider=Microsoft." + Form1.myform1.ROleDB + ";Data Source=" + mnpath + ";Extended Properties=dBASE IV;User ID=Admin;Password=;");
				OleDbCommand cmd_lib = new OleDbCommand("create table " + dbfname + " (SZAMLA varchar(20),TELJ varchar(10),STATUS varchar(10),DATUM varchar(20),ADOSZAM varchar(8),SOFTNAME varchar(20),RID varchar(30),KULDES varchar(4),TRSZAM varchar(30),OPERATION varchar(10),TETEL varchar(3),XMLFILE varchar(35),HFILE varchar(35),UZENET1 varchar(60),UZENET2 varchar(60),UZENET3 varchar(60),UZENET4 varchar(60),UZENET5 varchar(60))", naplodbf_con);
				try
				{
					naplodbf_con.Open();
					cmd_lib.ExecuteNonQuery();
					naplodbf_con.Close();
				}
				catch (Exception ex)
				{
					// Closing an OleDbConnection that never opened does not throw, so this path
					// covers failures in Open as well as in ExecuteNonQuery.
					naplodbf_con.Close();
					string[] p = new string[2] { dbfname + " létrehozási hiba.", ex.Message };
					naploba_ir("F", "HIBA", p);
				}
			}
		}

		/// <summary>
		/// Copies the software identity of one invoice into the shared static soft* fields,
		/// replacing empty or invalid values with defaults so that later requests always have
		/// something to send.
		/// </summary>
		private static void szoftver_beazonositasa(TSzamla pszamla)
		{
			// main_softid briefly holds the raw id; it is overwritten with the cleaned value
			// below.
			main_softid = pszamla.softId;
			string softid = "";
			string p = main_softid;
			for (int j = 0; j < p.Length; j++)
			{
				char c = p[j];
				if (char.IsLetterOrDigit(c) || c == '-')
				{
					softid += c;
				}
			}
			// Only letters, digits and hyphens survive, then the id is padded with hyphens and cut
			// to exactly 18 characters. For example "AB_12 3" becomes "AB123" plus 13 hyphens, and
			// a 25-character id keeps only its first 18.
			softid += new string('-', 18);
			softid = softid.Substring(0, 18);
			main_softid = softid;
			softname = pszamla.softName;
			if (softname == "")
			{
				softname = "szoftver neve";
			}
			// Names longer than 50 characters are cut to 50.
			if (softname.Length > 50)
			{
				softname = softname.Substring(0, 50);
			}
			softop = pszamla.softOperation;
			string text = softop;
			// Any operation other than the two accepted values, including an empty one, falls back
			// to LOCAL_SOFTWARE.
			if (text != "LOCAL_SOFTWARE" && text != "ONLINE_SERVICE")
			{
				softop = "LOCAL_SOFTWARE";
			}
			softmver = pszamla.softVersion;
			if (softmver == "")
			{
				softmver = "1.2";
			}
			softdname = pszamla.softDevName;
			if (softdname == "")
			{
				softdname = "szoftver készítő";
			}
			softdcont = pszamla.softDevContact;
			if (softdcont == "")
			{
				softdcont = "szoftver készítő kapcsolata";
			}
			softdcc = pszamla.softDevCoutryCode;
			// A country code must be empty or exactly two characters; any other length is cleared
			// rather than shortened.
			if (softdcc.Length > 0 && softdcc.Length != 2)
			{
				softdcc = "";
			}
			// The developer tax number is taken as is, with no check.
			softdtax = pszamla.softDevTaxNumber;
		}

		/// <summary>
		/// Runs AES in ECB mode with PKCS7 padding, encrypting or decrypting depending on
		/// doEncryption. The zero IV has no effect in ECB. Any exception, such as a key of an
		/// invalid length or a ciphertext with bad padding, makes it return null, so callers must
		/// check for null. Encrypting 20 bytes gives 32, and encrypting exactly 16 bytes also gives
		/// 32, because padding always adds at least one byte.
		/// </summary>
		public static byte[] EncryptAES(byte[] message, byte[] key, bool doEncryption)
		{
			try
			{
				System.Security.Cryptography.Aes aes = new AesManaged();
				aes.BlockSize = 128;
				aes.KeySize = 128;
				aes.Key = key;
				aes.IV = new byte[16];
				aes.Mode = CipherMode.ECB;
				aes.Padding = PaddingMode.PKCS7;
				ICryptoTransform cTransform;
				if (doEncryption)
				{
					cTransform = aes.CreateEncryptor();
				}
				else
				{
					cTransform = aes.CreateDecryptor();
				}
				return cTransform.TransformFinalBlock(message, 0, message.Length);
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Decrypts with the given key in ECB mode and returns the plaintext read as text by
		/// StreamReader. The first IV-length bytes (16 for AES) are consumed from the buffer before
		/// decryption starts. ECB ignores the IV, so those bytes are skipped rather than decrypted.
		/// Padding is the provider's default, PKCS7.
		/// </summary>
		public static string DecryptString(byte[] encryptedString, byte[] encryptionKey)
		{
			using (System.Security.Cryptography.AesCryptoServiceProvider aesCryptoServiceProvider = new AesCryptoServiceProvider())
			{
				aesCryptoServiceProvider.Key = encryptionKey;
				aesCryptoServiceProvider.Mode = CipherMode.ECB;
				using (MemoryStream memoryStream = new MemoryStream(encryptedString))
				{
					byte[] array = new byte[aesCryptoServiceProvider.IV.Length];
					memoryStream.Read(array, 0, aesCryptoServiceProvider.IV.Length);
					using (ICryptoTransform transform = aesCryptoServiceProvider.CreateDecryptor(aesCryptoServiceProvider.Key, array))
					using (CryptoStream stream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Read))
					using (StreamReader streamReader = new StreamReader(stream))
					{
						return streamReader.ReadToEnd();
					}
				}
			}
		}

		/// <summary>
		/// Fills the 256-entry crc32_table for a reflected CRC-32. Each index is bit-reflected and
		/// shifted into the top byte, then run through eight shift-and-XOR steps with ulPolynomial,
		/// and the 32-bit result is reflected again.
		/// </summary>
		private static void InitCrcTable()
		{
			for (uint num = 0u; num <= 255; num++)
			{
				crc32_table[num] = Reflect(num, 8) << 24;
				for (uint num2 = 0u; num2 < 8; num2++)
				{
					// This takes the top bit before the shift; when it is set, the polynomial is
					// XORed in after the left shift.
					long num3 = crc32_table[num] & 0x80000000u;
					if (num3 != 0)
					{
						num3 = ulPolynomial;
					}
					else
					{
						num3 = 0L;
					}
					crc32_table[num] = (crc32_table[num] << 1) ^ (uint)num3;
				}
				crc32_table[num] = Reflect(crc32_table[num], 32);
			}
		}

		/// <summary>
		/// Returns the low ch bits of re in reversed order and drops the higher bits. Reflect(1, 8)
		/// gives 0x80. Reflect(6, 3) traces as binary 110: bit 0 is clear, bit 1 sets value 2 and
		/// bit 2 sets value 1, giving 011, which is 3.
		/// </summary>
		private static uint Reflect(uint re, byte ch)
		{
			uint num = 0u;
			for (int i = 1; i < ch + 1; i++)
			{
				ulong num2 = re & 1;
				int num3 = ch - i;
				if (num2 != 0L)
				{
					num |= (uint)(1 << num3);
				}
				re >>= 1;
			}
			return num;
		}

		/// <summary>
		/// Computes the CRC over the first bufsize bytes of buffer. The running value starts as all
		/// ones, each byte does one table lookup indexed by the low byte of the running value XOR
		/// the data byte, and the result is inverted at the end. A bufsize of 0 returns 0, and a
		/// bufsize larger than the buffer throws an index exception.
		/// </summary>
		private static uint getCRC(byte[] buffer, int bufsize)
		{
			uint num = uint.MaxValue;
			int num2 = bufsize;
			for (uint num3 = 0u; num3 < num2; num3++)
			{
				num = (num >> 8) ^ crc32_table[(num & 0xFF) ^ buffer[num3]];
			}
			return num ^ 0xFFFFFFFFu;
		}

		/// <summary>
		/// Reads the manifest resource named by the assembly name, a dot and resourceName, and
		/// returns it as text. For a missing resource GetManifestResourceStream returns null, and
		/// the StreamReader constructor then throws.
		/// </summary>
		internal static string GetFromResources(string resourceName)
		{
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			using (Stream stream = executingAssembly.GetManifestResourceStream(executingAssembly.GetName().Name + "." + resourceName))
			using (StreamReader streamReader = new StreamReader(stream))
			{
				return streamReader.ReadToEnd();
			}
		}

		/// <summary>
		/// Accepts a server certificate only when the chain and name checks reported no SSL policy
		/// error.
		/// </summary>
		public static bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
		{
			return sslPolicyErrors == SslPolicyErrors.None;
		}

		/// <summary>
		/// Builds a token exchange request, posts it to RFoInterfesz +
		/// "/invoiceService/v3/tokenExchange", and returns an sttoken holding the encoded token and
		/// its validity window. When the send or the response fails, hibauzenet is set instead. The
		/// teszt flag only silences logging and mails; it does not change the request.
		/// </summary>
		public static sttoken GetToken(Company myCeg, bool teszt)
		{
			string d2 = DateTime.Now.ToFileTimeUtc().ToString();
			// Delegate.Combine appends to the process-wide callback, which applies to every HTTPS
			// request in the application, not just this one.
			ServicePointManager.ServerCertificateValidationCallback = (RemoteCertificateValidationCallback)Delegate.Combine(ServicePointManager.ServerCertificateValidationCallback, new RemoteCertificateValidationCallback(ValidateServerCertificate));
			Uri requestUri = new Uri(myform1.RFoInterfesz + "/invoiceService/v3/tokenExchange");
			sttoken result = default(sttoken);
			string text = string.Empty;
			string text2 = string.Empty;
			// The request id is TN followed by the current file time, which counts 100-nanosecond
			// ticks. The same id is reused in the signature input below.
			string s = "TN" + d2;
			byte[] bytes = Encoding.UTF8.GetBytes(myCeg.password);
			DateTime utcNow = DateTime.UtcNow;
			// One UTC instant is formatted twice: with milliseconds and a Z suffix for the header
			// timestamp, and as 14 digits for the signature. Both must come from the same DateTime
			// value.
			string text3 = utcNow.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'");
			string text4 = string.Format("{0:yyyyMMddHHmmss}", utcNow);
			// The signature input is the request id, the 14-digit time and the signing key,
			// concatenated and encoded as UTF-8.
			byte[] bytes2 = Encoding.UTF8.GetBytes(s + text4 + myCeg.signkey);
			XmlDocument xmlDocument = new XmlDocument();
			XmlDeclaration newChild = xmlDocument.CreateXmlDeclaration("1.0", "UTF-8", null);
			xmlDocument.AppendChild(newChild);
			XmlNode xmlNode = xmlDocument.CreateElement("TokenExchangeRequest");
			XmlAttribute xmlAttribute = xmlDocument.CreateAttribute("xmlns");
			xmlAttribute.Value = "http://schemas.nav.gov.hu/OSA/3.0/api";
			XmlAttribute xmlAttribute2 = xmlDocument.CreateAttribute("xmlns:common");
			xmlAttribute2.Value = "http://schemas.nav.gov.hu/NTCA/1.0/common";
			xmlNode.Attributes.Append(xmlAttribute);
			xmlNode.Attributes.Append(xmlAttribute2);
			xmlDocument.AppendChild(xmlNode);
			XmlNode xmlNode2 = xmlDocument.CreateElement("common", "header", "http://schemas.nav.gov.hu/NTCA/1.0/common");
			xmlNode.AppendChild(xmlNode2);
			XmlNode xmlNode3 = xmlDocument.CreateElement("common", "requestId", "http://schemas.nav.gov.hu/NTCA/1.0/common");
			xmlNode3.InnerText = s;
			xmlNode2.AppendChild(xmlNode3);
			XmlNode xmlNode4 = xmlDocument.CreateElement("common", "timestamp", "http://schemas.nav.gov.hu/NTCA/1.0/common");
			xmlNode4.InnerText = text3;
			xmlNode2.AppendChild(xmlNode4);
			XmlNode xmlNode5 = xmlDocument.CreateElement("common", "requestVersion", "http://schemas.nav.gov.hu/NTCA/1.0/common");
			xmlNode5.InnerText = "3.0";
			xmlNode2.AppendChild(xmlNode5);
			XmlNode xmlNode6 = xmlDocument.CreateElement("common", "headerVersion", "http://schemas.nav.gov.hu/NTCA/1.0/common");
			xmlNode6.InnerText = "1.0";
			xmlNode2.AppendChild(xmlNode6);
			XmlNode xmlNode7 = xmlDocument.CreateElement("common", "user", "http://schemas.nav.gov.hu/NTCA/1.0/common");
			xmlNode.AppendChild(xmlNode7);
			XmlNode xmlNode8 = xmlDocument.CreateElement("common", "login", "http://schemas.nav.gov.hu/NTCA/1.0/common");
			xmlNode8.InnerText = myCeg.user;
			xmlNode7.AppendChild(xmlNode8);
			XmlNode xmlNode9 = xmlDocument.CreateElement("common", "passwordHash", "http://schemas.nav.gov.hu/NTCA/1.0/common");
			// passwordHash is the SHA-512 of the UTF-8 password, produced by sha512Hex.
			xmlNode9.InnerText = sha512Hex(bytes);
			XmlAttribute xmlAttribute3 = xmlDocument.CreateAttribute("cryptoType");
			xmlAttribute3.Value = "SHA-512";
			xmlNode9.Attributes.Append(xmlAttribute3);
			xmlNode7.AppendChild(xmlNode9);
			XmlNode xmlNode10 = xmlDocument.CreateElement("common", "taxNumber", "http://schemas.nav.gov.hu/NTCA/1.0/common");
			xmlNode10.InnerText = myCeg.adoszam;
			xmlNode7.AppendChild(xmlNode10);
			XmlNode xmlNode11 = xmlDocument.CreateElement("common", "requestSignature", "http://schemas.nav.gov.hu/NTCA/1.0/common");
			// The SHA3-512 digest is written as uppercase hex with two characters per byte, 128
			// characters in all. The variable s is reused to hold it.
			byte[] value = Sha3.Sha3512().ComputeHash(bytes2);
			StringBuilder stringBuilder = new StringBuilder();
			byte[] array = value;
			foreach (byte value2 in array)
			{
				stringBuilder.AppendFormat("{0:X2}", value2);
			}
			s = stringBuilder.ToString();
			xmlNode11.InnerText = s;
			XmlAttribute xmlAttribute4 = xmlDocument.CreateAttribute("cryptoType");
			xmlAttribute4.Value = "SHA3-512";
			xmlNode11.Attributes.Append(xmlAttribute4);
			xmlNode7.AppendChild(xmlNode11);
			// The software block is filled with fixed literal values, not with the soft* fields
			// set by szoftver_beazonositasa.
			XmlNode xmlNode12 = xmlDocument.CreateElement("software");
			xmlNode.AppendChild(xmlNode12);
			XmlNode xmlNode13 = xmlDocument.CreateElement("softwareId");
			xmlNode13.InnerText = "123456789012345678";
			xmlNode12.AppendChild(xmlNode13);
			XmlNode xmlNode14 = xmlDocument.CreateElement("softwareName");
			xmlNode14.InnerText = "DVK";
			xmlNode12.AppendChild(xmlNode14);
			XmlNode xmlNode15 = xmlDocument.CreateElement("softwareOperation");
			xmlNode15.InnerText = "LOCAL_SOFTWARE";
			xmlNode12.AppendChild(xmlNode15);
			XmlNode xmlNode16 = xmlDocument.CreateElement("softwareMainVersion");
			xmlNode16.InnerText = "2.1";
			xmlNode12.AppendChild(xmlNode16);
			XmlNode xmlNode17 = xmlDocument.CreateElement("softwareDevName");
			xmlNode17.InnerText = "Példa Fejlesztő Kft.";
			xmlNode12.AppendChild(xmlNode17);
			XmlNode xmlNode18 = xmlDocument.CreateElement("softwareDevContact");
			xmlNode18.InnerText = "support@fejleszto.example";
			xmlNode12.AppendChild(xmlNode18);
			XmlNode xmlNode19 = xmlDocument.CreateElement("softwareDevCountryCode");
			xmlNode19.InnerText = "HU";
			xmlNode12.AppendChild(xmlNode19);
			XmlNode xmlNode20 = xmlDocument.CreateElement("softwareDevTaxNumber");
			xmlNode20.InnerText = "12345678201";
			xmlNode12.AppendChild(xmlNode20);
			HttpWebRequest httpWebRequest = WebRequest.Create(requestUri) as HttpWebRequest;
			// With no proxy configured, the request keeps its default proxy, and the credentials
			// below are set on that one.
			if (myform1.RProxy != "")
			{
				WebProxy proxy = new WebProxy(myform1.RProxy, myform1.RProxyPort)
				{
					BypassProxyOnLocal = false
				};
				httpWebRequest.Proxy = proxy;
			}
			httpWebRequest.Proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
			httpWebRequest.Method = "POST";
			httpWebRequest.Accept = "application/xml";
			httpWebRequest.ContentType = "application/xml";
			// A timeout of 300000 ms is five minutes.
			httpWebRequest.Timeout = 300000;
			httpWebRequest.ProtocolVersion = HttpVersion.Version11;
			bool flag2 = true;
			try
			{
				// AsString serializes the document. ContentLength is set from the UTF-8 byte count
				// before the request stream is opened.
				byte[] bytes3 = Encoding.UTF8.GetBytes(AsString(xmlDocument));
				httpWebRequest.ContentLength = bytes3.Length;
				using (Stream stream = httpWebRequest.GetRequestStream())
				{
					stream.Write(bytes3, 0, bytes3.Length);
					stream.Close();
				}
			}
			catch (Exception ex)
			{
				string[] p = new string[2] { "Nincs internet kapcsolat !", ex.Message };
				naploba_ir("F", "HIBA", p);
				flag2 = false;
				result.hibauzenet = ex.Message;
				// After a send failure the shared aTimer interval is set to 300000 ms, and the
				// method returns a token with only hibauzenet filled.
				aTimer.Interval = 300000.0;
			}
			if (flag2)
			{
				// flag3 records a 200 status. flag4 stays true only if a response body was read
				// without an exception.
				bool flag3 = false;
				bool flag4 = true;
				string xml = string.Empty;
				try
				{
					if (httpWebRequest.GetResponse() is HttpWebResponse httpWebResponse)
					{
						using (StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream()))
						{
							xml = streamReader.ReadToEnd();
							if (httpWebResponse.StatusCode == HttpStatusCode.OK)
							{
								flag3 = true;
							}
							httpWebResponse.Close();
							streamReader.Close();
						}
					}
				}
				catch (WebException ex2)
				{
					// Closed-connection and 504 errors are treated as transient: they produce no
					// log entry and no mail, and hibauzenet is left unset.
					if (!ex2.Message.Contains("The underlying connection was closed") && !ex2.Message.Contains("(504)"))
					{
						// The log entry and the mail are skipped in test mode, or when
						// jeleztuk_korabban reports that CONNHIBA was already signalled within the
						// 1440 window passed to it.
						if (!myform1.jeleztuk_korabban("CONNHIBA", 1440) && !teszt)
						{
							string text5 = "";
							HttpWebResponse httpWebResponse2 = (HttpWebResponse)ex2.Response;
							try
							{
								string xml2 = new StreamReader(httpWebResponse2.GetResponseStream()).ReadToEnd();
								XmlDocument xmlDocument2 = new XmlDocument();
								xmlDocument2.LoadXml(xml2);
								// The error body is parsed for message and validationErrorCode,
								// giving "message(code)". If the body is missing or lacks either
								// node, the raw exception message is used instead.
								text5 = xmlDocument2.SelectSingleNode("//*[local-name()='message']").InnerText + "(" + xmlDocument2.SelectSingleNode("//*[local-name()='validationErrorCode']").InnerText + ")";
							}
							catch
							{
								text5 = ex2.Message;
							}
							string[] p2 = new string[1] { text5 };
							naploba_ir("F", "HIBA", p2);
							List<string> list = new List<string>();
							list.Add("Hibás kapcsolódási adatok!");
							list.Add("Kérem, ellenőrizze a NAV kapcsolódási adatokban az adatok helyességét!");
							list.Add("Hibaüzenet: " + text5);
							myform1.dvemailkuld(mEmail, mSupportEmail, "CONNHIBA", "Kapcsolódási hiba a " + mTaxName + " cégnél", list, null, 1440, mTaxName, mtax, mEmail, "", "", mCsopTax);
						}
						result.hibauzenet = ex2.Message;
					}
					flag4 = false;
				}
				catch (Exception ex3)
				{
					if (!teszt)
					{
						string[] p3 = new string[2] { "A kapcsolódáskor hiba történt:", ex3.Message };
						naploba_ir("F", "HIBA", p3);
					}
					flag4 = false;
					result.hibauzenet = ex3.Message;
				}
				if (flag4)
				{
					XmlDocument xmlDocument3 = new XmlDocument();
					xmlDocument3.LoadXml(xml);
					if (flag3)
					{
						result.tokenexch = xmlDocument3.SelectSingleNode("//*[local-name()='encodedExchangeToken']").InnerText;
						text = xmlDocument3.SelectSingleNode("//*[local-name()='tokenValidityFrom']").InnerText;
						// The validity times are parsed with Convert.ToDateTime under the current
						// culture.
						result.kezdete = Convert.ToDateTime(text);
						text2 = xmlDocument3.SelectSingleNode("//*[local-name()='tokenValidityTo']").InnerText;
						result.vege = Convert.ToDateTime(text2);
						if (!teszt)
						{
							string[] p4 = new string[3]
							{
								result.kezdete.ToString(),
								" - ",
								result.vege.ToString()
							};
							naploba_ir("F", "TOKEN", p4);
						}
					}
					else if (!teszt)
					{
						string[] p5 = new string[2] { mtax, " adószámú cégnek nem sikerült a Token kérés" };
						naploba_ir("F", "TOKEN HIBA", p5);
						try
						{
							dvnaploba_ir(myCeg.adoszam + " cég hibás TOKEN kérés", true);
							// On a non-OK response the raw body is saved as response.xml in the
							// working directory, overwriting any earlier copy, and each child of
							// every result element is logged as name=value. Failures in this block
							// are ignored.
							File.WriteAllText("response.xml", xml);
							foreach (object item in xmlDocument3.GetElementsByTagName("result"))
							{
								foreach (XmlNode childNode in ((XmlNode)item).ChildNodes)
								{
									dvnaploba_ir(" - " + childNode.Name + "=" + childNode.InnerText, false);
								}
							}
						}
						catch
						{
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Handles jtendo/*.xml for one company and returns early when the folder cannot be listed
		/// or Kilep is set. A file whose log row is sent but has no transaction number is queried
		/// first. If it is accepted, the number and index are stored and the file goes to jtett. If
		/// the query gave no error message, the file is queued again; with an error message it
		/// waits for a later pass. Files typed ERROR go to hibas.
		/// </summary>
		private static void Read_jtendo(Company myCeg)
		{
			// list collects the invoices to send, and list2 collects those whose file was read as
			// the ERROR type.
			List<TSzamla> list = new List<TSzamla>();
			List<TSzamla> list2 = new List<TSzamla>();
			string[] array = new string[0];
			try
			{
				array = Directory.GetFiles(mrootpath + "jtendo", "*.xml");
			}
			catch
			{
				return;
			}
			// flag decides whether the current file is queued. num counts error files reported in
			// this pass, and num2 counts status queries.
			bool flag = false;
			int num = 0;
			int num2 = 0;
			for (int i = 0; i < array.Count(); i++)
			{
				if (Kilep)
				{
					return;
				}
				TSzamla tSzamla = new TSzamla(array[i]);
				// Single quotes are doubled so the values can sit inside DataTable.Select string
				// literals, and a null invoice number or tax number becomes empty.
				string szuroSzamla = (tSzamla.szamlaszam ?? "").Replace("'", "''");
				string szuroAdoszam = (myCeg.adoszam ?? "").Replace("'", "''");
				// An invoice logged as sent but not yet in a final status (also one with a
				// transaction number whose status is not polled yet) has its file moved to today's
				// jtett folder and is not queued again.
				if (myform1.dsNaplo1.dtMonitor.Select("szamla='" + szuroSzamla + "' and adoszam='" + szuroAdoszam + "' and kuldes='OK' and (status<>'ABORTED' and status<>'DONE' and status<>'DONE_WARN' or status is null and trszam<>'')").Count() > 0)
				{
					string text = tSzamla.fajlnev.Substring(tSzamla.fajlnev.LastIndexOf(Path.DirectorySeparatorChar) + 1);
					// The date is cut up by position, so yyyy.MM.dd yields jtett/yyyy/MM/dd/.
					string text2 = DateTime.Now.ToString("yyyy.MM.dd");
					string text3 = text2.Substring(0, 4);
					string text4 = text2.Substring(5, 2);
					string text5 = text2.Substring(8, 2);
					string text6 = mrootpath + "jtett/" + text3 + "/" + text4 + "/" + text5 + "/";
					try
					{
						Directory.CreateDirectory(text6);
						// An existing file of the same name is first renamed with an idobelyeg
						// suffix, so that a.xml becomes a_<stamp>.xml and the move does not
						// collide.
						if (File.Exists(text6 + text))
						{
							File.Move(text6 + text, text6 + text.Substring(0, text.Length - 4) + "_" + myform1.idobelyeg(DateTime.Now) + ".xml");
						}
						// The source path is rebuilt from mrootpath and jtendo rather than taken
						// from fajlnev. Move errors are ignored, so the file stays in place and is
						// seen again on the next pass.
						File.Move(mrootpath + "jtendo/" + text, text6 + text);
					}
					catch
					{
					}
					continue;
				}
				flag = true;
				// A row logged as sent with an empty trszam has no recorded transaction number, so
				// the invoice is looked up on the server as OUTBOUND.
				DataRow[] array2 = myform1.dsNaplo1.dtMonitor.Select("szamla='" + szuroSzamla + "' and adoszam='" + szuroAdoszam + "' and kuldes='OK' and trszam=''");
				if (array2.Count() > 0)
				{
					num2++;
					flag = false;
					CQInvoiceData cQInvoiceData = new CQInvoiceData(myform1, mRIDPrefix, myCeg.adoszam, myCeg.user, myCeg.password, myCeg.signkey, tSzamla.szamlaszam, myform1.RFoInterfesz);
					cQInvoiceData.Direction = "OUTBOUND";
					cQInvoiceData.indit(false);
					// All three must hold: the invoice was accepted, and both the transaction id
					// and the index are non-empty. Only the in-memory log row is updated here.
					if (cQInvoiceData.befogadva && cQInvoiceData.trid != "" && cQInvoiceData.index != "")
					{
						array2[0]["trszam"] = cQInvoiceData.trid;
						array2[0]["tetel"] = cQInvoiceData.index;
						string text7 = tSzamla.fajlnev.Substring(tSzamla.fajlnev.LastIndexOf(Path.DirectorySeparatorChar) + 1);
						string text8 = DateTime.Now.ToString("yyyy.MM.dd");
						string text9 = text8.Substring(0, 4);
						string text10 = text8.Substring(5, 2);
						string text11 = text8.Substring(8, 2);
						string text12 = mrootpath + "jtett/" + text9 + "/" + text10 + "/" + text11 + "/";
						try
						{
							Directory.CreateDirectory(text12);
							if (File.Exists(text12 + text7))
							{
								File.Move(text12 + text7, text12 + text7.Substring(0, text7.Length - 4) + "_" + myform1.idobelyeg(DateTime.Now) + ".xml");
							}
							File.Move(mrootpath + "jtendo/" + text7, text12 + text7);
						}
						catch
						{
						}
					}
					else if (cQInvoiceData.hibaUzenet == "")
					{
						flag = true;
					}
				}
				if (!flag)
				{
					continue;
				}
				if (tSzamla.tipus == TSzamla.SendTipus.ERROR)
				{
					list2.Add(tSzamla);
				}
				else
				{
					list.Add(tSzamla);
				}
			}
			// Invoices are grouped by softName + softVersion and each group is ordered by
			// FajlDatuma. The whole group is passed once per type it contains, in the order
			// NORMAL, ANNUL, GZIP; Szamlakat_bekuld takes only the invoices of that type.
			using (IEnumerator<IGrouping<string, string>> enumerator = (from p in list
				group p.softId by (p.softName + p.softVersion)).GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					IGrouping<string, string> q = enumerator.Current;
					IEnumerable<TSzamla> enumerable = from p in list
						where p.softName + p.softVersion == q.Key
						orderby p.FajlDatuma
						select p;
					// enumerable is a deferred query, so each ToList or ToArray call evaluates it
					// again over list.
					if (enumerable.ToList().Exists((TSzamla x) => x.tipus == TSzamla.SendTipus.NORMAL))
					{
						Szamlakat_bekuld(myCeg, enumerable.ToArray(), TSzamla.SendTipus.NORMAL);
					}
					if (enumerable.ToList().Exists((TSzamla x) => x.tipus == TSzamla.SendTipus.ANNUL))
					{
						Szamlakat_bekuld(myCeg, enumerable.ToArray(), TSzamla.SendTipus.ANNUL);
					}
					if (enumerable.ToList().Exists((TSzamla x) => x.tipus == TSzamla.SendTipus.GZIP))
					{
						Szamlakat_bekuld(myCeg, enumerable.ToArray(), TSzamla.SendTipus.GZIP);
					}
				}
			}
			// list3 becomes the body of the mail listing unusable files; it starts with a heading
			// and a blank line.
			List<string> list3 = new List<string>();
			list3.Add("Hibás, fel nem adott számlák:");
			list3.Add("");
			using (IEnumerator<TSzamla> enumerator2 = list2.GetEnumerator())
			{
				while (enumerator2.MoveNext())
				{
					TSzamla myHibasSzamla = enumerator2.Current;
					string text13 = myHibasSzamla.fajlnev.Substring(myHibasSzamla.fajlnev.LastIndexOf(Path.DirectorySeparatorChar) + 1);
					string text14 = mrootpath + "hibas/";
					string text15 = myHibasSzamla.fajlnev + " NEM OLVASHATÓ!";
					if (myHibasSzamla.hibalista.Count > 0)
					{
						text15 = myHibasSzamla.fajlnev + " -> " + myHibasSzamla.hibalista[0].ToString();
					}
					try
					{
						Directory.CreateDirectory(text14);
						// A file already present in hibas under the same name is renamed with a
						// timestamp suffix first, so the move does not collide.
						if (File.Exists(text14 + text13))
						{
							File.Move(text14 + text13, text14 + text13.Substring(0, text13.Length - 4) + "_" + myform1.idobelyeg(DateTime.Now) + ".xml");
						}
						if (File.Exists(myHibasSzamla.fajlnev))
						{
							File.Move(myHibasSzamla.fajlnev, text14 + text13);
						}
						// If the file is still in place after the move attempt, it is added to
						// zaroltXml and reported only once. A file already in zaroltXml is not
						// reported again on later passes. Changes to zaroltXml go through
						// myform1.Invoke so they run on the UI thread.
						if (File.Exists(myHibasSzamla.fajlnev))
						{
							if (!zaroltXml.Contains(myHibasSzamla.fajlnev))
							{
								myform1.Invoke((MethodInvoker)delegate
								{
									zaroltXml.Add(myHibasSzamla.fajlnev);
								});
								num++;
								list3.Add("- " + text15);
								string[] p3 = new string[3] { "A " + myHibasSzamla.fajlnev + " XML hibás!", text15, "Áthelyezve a HIBAS mappába!" };
								naploba_ir("F", "HIBA", p3);
							}
						}
						else
						{
							// A file that was moved counts as reported, and any earlier zaroltXml
							// entry for it is removed.
							num++;
							if (zaroltXml.Contains(myHibasSzamla.fajlnev))
							{
								myform1.Invoke((MethodInvoker)delegate
								{
									zaroltXml.Remove(myHibasSzamla.fajlnev);
								});
							}
							list3.Add("- " + text15);
							string[] p4 = new string[3] { "A " + myHibasSzamla.fajlnev + " XML hibás!", text15, "Áthelyezve a HIBAS mappába!" };
							naploba_ir("F", "HIBA", p4);
						}
					}
					catch
					{
						// A failed move or rename is handled like a file left in place.
						if (!zaroltXml.Contains(myHibasSzamla.fajlnev))
						{
							myform1.Invoke((MethodInvoker)delegate
							{
								zaroltXml.Add(myHibasSzamla.fajlnev);
							});
							num++;
							list3.Add("- " + text15);
							string[] p5 = new string[3] { "A " + myHibasSzamla.fajlnev + " XML hibás!", text15, "Áthelyezve a HIBAS mappába!" };
							naploba_ir("F", "HIBA", p5);
						}
					}
				}
			}
			// The mail is sent only when at least one file was reported in this pass. It uses the
			// main company settings RFoCegnev, RFoAdoszam and RFoEmail, not those of myCeg.
			if (list2.Count > 0 && num > 0)
			{
				list3.Add("");
				list3.Add("Áthelyezve a HIBAS mappába!");
				myform1.dvemailkuld(mEmail, mSupportEmail, "HIBAS2", "Hibás NAV 2018 számla a " + myform1.RFoCegnev + " cégnél", list3, null, 0, myform1.RFoCegnev, myform1.RFoAdoszam, myform1.RFoEmail, "", "", mCsopTax);
			}
		}
	}
}
