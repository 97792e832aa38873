/*
 * A registration window that collects company data and offers four ways out: install a
 * time-limited demo, request a registration number, register with a typed code, or start an
 * uninstall. Regisztral_Load reads prior state from reg.ini in the user's roaming application-data
 * folder and from dnreg.ini in the common application-data folder, then enables or locks controls
 * accordingly. The demo and request handlers write both files, push the entered values back into
 * the calling Form1 instance, and report by SMTP mail; the request path also uploads over FTP.
 * Closing is vetoed on request while dnreg.ini has no usable REGISTRY default value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.Mail;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace galrarel
{
	/// <summary>
	/// Summary description for Regisztral.
	/// </summary>
	public class Regisztral : Form
	{
		private string cpProductId;
		private string cpRegKod;
		public string RFoAdoszam;
		public string RTermekID;
		public string RFoCegnev;
		public string RFoEmail;
		public string RFoVerzio;
		public string mszamlaxml_path;
		/// <summary>
		/// Folder under the common application-data path that holds dnreg.ini. It is set only in
		/// Regisztral_Load, so it is null until the form has loaded; every later read or write of
		/// dnreg.ini depends on it.
		/// </summary>
		public string regPath;
		/// <summary>
		/// Days of demo left, used as an offset: each handler sets its date to today + (RDemoNap -
		/// 30), so the expiry 30 days later lands RDemoNap days from today. For example, RDemoNap =
		/// 12 puts the date 18 days back and the expiry 12 days ahead.
		/// </summary>
		public double RDemoNap;
		public bool RLicensz;
		/// <summary>
		/// Per-user roaming application-data folder plus "/galrarel". reg.ini sits in its ini
		/// subfolder, which also receives the text files to attach. The tmp subfolder holds the
		/// file for the FTP upload; neither subfolder is created here.
		/// </summary>
		private string mpath;
		public Form1 FoSender;
		/// <summary>
		/// Shown as the install date in files and mails. Load first sets it to network time, then
		/// overrides it with the dnreg.ini "map" day count when that value parses.
		/// </summary>
		private DateTime TelepitesIdeje;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panel1;

		private System.Windows.Forms.Button btMegse;
		private System.Windows.Forms.Button btRegisztral;
		private System.Windows.Forms.TextBox textRegKod;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btDemo;
		private System.Windows.Forms.Button btRegKer;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox textNev;
		private System.Windows.Forms.TextBox textEmail;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox textAdoszam;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label3;
		private DSNaplo dsNaplo1;
		private System.Windows.Forms.TextBox textUzenet;
		private System.Windows.Forms.TextBox ProductId;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox textBoxSemail;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox textBoxMegrendelo;
		private System.Windows.Forms.TextBox textRegOkaEgyeb;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.ComboBox cbRegOka;
		private System.Windows.Forms.Button btUninstall;

		/// <summary>
		/// Stores the arguments only; the controls are filled in Regisztral_Load.
		/// InitializeComponent runs first so that the designer-created controls exist before
		/// anything can reach them.
		/// </summary>
		public Regisztral(object sender, string TermekId, string Adoszam, double demonap, bool licensz, string pcegnev, string pemail, string pverzio, string pxmlp )
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			RFoAdoszam = Adoszam;
			RTermekID  = TermekId;
			RDemoNap   = demonap;
			RLicensz   = licensz;
			RFoCegnev  = pcegnev;
			RFoEmail   = pemail;
			RFoVerzio  = pverzio;
		    mszamlaxml_path = pxmlp;
			// The hard cast throws InvalidCastException when the opener is not a Form1. A null
			// sender leaves FoSender null, and Load then fails on FoSender.FocimInfo.
			FoSender = (Form1)sender;
		}


		/// <summary>
		/// Returns the named property of the first instance of the WMI class whose value converts
		/// to a string. An instance whose property is null or missing throws inside the try, is
		/// skipped, and the loop moves on. The result is an empty string when no instance yields a
		/// value.
		/// </summary>
		private string identifier(string wmiClass, string wmiProperty)
		{
			string result = "";
			System.Management.ManagementClass mc = new System.Management.ManagementClass(wmiClass);
			System.Management.ManagementObjectCollection moc = mc.GetInstances();
			foreach (System.Management.ManagementObject mo in moc)
			{
				if (result == "")
				{
					try
					{
						result = mo[wmiProperty].ToString();
						break;
					}
					catch
					{
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Computes the SHA-1 digest of data. BitConverter renders it as dash-separated byte pairs
		/// such as "0A-FF-...", and the dashes are stripped, giving 40 uppercase hex digits.
		/// </summary>
		public static string sha256(byte[] data)
		{
			using (SHA1CryptoServiceProvider sha = new SHA1CryptoServiceProvider())
			{
				sha.ComputeHash(data);
				return BitConverter.ToString(sha.Hash).Replace("-", "").ToUpper();
			}
		}

		private void Regisztral_Load(object sender, EventArgs e)
		{
			ProductId.Text = RTermekID;
			// ApplicationData is the roaming per-user folder, despite the variable's name.
			string localAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			mpath = localAppData + "/galrarel";
			this.Text = "GALRAREL " + RFoVerzio + " regisztráció - " + FoSender.FocimInfo;
			// Network time is the fallback install date, used when dnreg.ini holds no parsable
			// "map" value.
			TelepitesIdeje = GetNetworkTime();
			
			regPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/galrarel";
			// Creates the folder if it is absent and does nothing if it exists. dnreg.ini is later
			// written inside it.
			Directory.CreateDirectory(regPath);
			IniFile diniFile = new IniFile(mpath + "/ini/reg.ini");
            bool ismeretlen = true;
            // Restores the saved reason. An empty value selects the first item. A value matching
            // an item selects that item; there is no break, so the last match would win. Any other
            // text selects the last item and puts the text into the free-text box.
            string regok = diniFile.IniReadValue("alap", "regoka");
            if (regok == string.Empty)
            {
                cbRegOka.SelectedIndex = 0;
                ismeretlen = false;
            }
            else
            {
                for (int i = 0; i < cbRegOka.Items.Count; i++)
                {
                    if (cbRegOka.Items[i].ToString() == regok)
                    {
                        cbRegOka.SelectedIndex = i;
                        ismeretlen = false;
                    }
                }
                if (ismeretlen)
                {
                    // Setting SelectedIndex raises cbRegOka_SelectedIndexChanged, which sets the
                    // free-text box's visibility from the item text. The Visible = true two lines
                    // down therefore has to come after this call to stick.
                    cbRegOka.SelectedIndex = cbRegOka.Items.Count - 1;
                    textRegOkaEgyeb.Text = regok;
                    textRegOkaEgyeb.Visible = true;
                }
            }
			
			IniFile RiniFile = new IniFile(regPath + "/dnreg.ini");
			// "map" is a whole number of days counted from the 1900 base date in the code; for
			// example, map = 10 gives ten days after it. Text that is not an Int32 leaves the
			// network time in place.
			string rmap = RiniFile.IniReadValue("REGISTRY", "map");
			if (rmap != string.Empty)
			{
				int irmap = 0;
				if (Int32.TryParse(Convert.ToString(rmap), out irmap))
				{
					TelepitesIdeje = (new DateTime(1900, 1, 1)).AddDays(irmap);
				}
			}

			// Without an Adoszam value there is nothing to build the expected code from, so
			// registration is disabled.
			if (RFoAdoszam == string.Empty)
			{
				btRegisztral.Enabled = false;
			}
			
			// The demo is offered only to an unlicensed installation with no Adoszam yet.
			if (RFoAdoszam != string.Empty || RLicensz == true)
			{
				btDemo.Enabled = false;
			}
			
			// A licensed installation only shows its stored code. Every input and the demo,
			// request, register and Mégse buttons are disabled, leaving Uninstall and the window's
			// close box.
			if (RLicensz == true)
			{
                // This local shadows the cpRegKod field, which stays unset.
                string cpRegKod = RiniFile.IniReadValue("REGISTRY", "ID");
				if (cpRegKod != string.Empty)
				{
					textRegKod.Text = cpRegKod;
				}
                cbRegOka.Enabled = false;
                textRegOkaEgyeb.Enabled = false;
                textNev.Enabled = false;
                textBoxMegrendelo.Enabled = false;
                textEmail.Enabled = false;
                textBoxSemail.Enabled = false;
                textAdoszam.Enabled = false;
                btRegKer.Enabled = false;
                btRegisztral.Enabled = false;
                btMegse.Enabled = false;
                textRegKod.Enabled = false;
                textUzenet.Enabled = false;
			}
			
			textAdoszam.Text = RFoAdoszam;
			textNev.Text     = RFoCegnev;
			textEmail.Text   = RFoEmail;
			// Prefers the support address already held by Form1; otherwise it takes whatever
			// Form1.setdvemail returns for the empty value.
			if (FoSender.RFoSemail != "")
				textBoxSemail.Text = FoSender.RFoSemail;
			else
				textBoxSemail.Text = Form1.setdvemail(FoSender.RFoSemail);
			textBoxMegrendelo.Text = FoSender.RFoMegrendelo;
			// Focusing the Adoszam box first means its Validating handler runs as soon as the user
			// moves to another control.
			textAdoszam.Focus();
		}

		private void button2_Click(object sender, System.EventArgs e)
		{
			// Closing still goes through Regisztral_FormClosing, which may veto it.
			this.Close();
		}

		private void btDemo_Click(object sender, EventArgs e)
		{
			DateTime regDate;
			string email, cegnev;
			DateTime drDate;
			// The demo start is taken from network time, which falls back to the local clock when
			// the query fails.
			drDate = GetNetworkTime();
			email    = textEmail.Text.Trim();
			cegnev   = textNev.Text.Trim();
			// The attachment path uses RFoAdoszam, which textAdoszam_Validating updates, plus the
			// machine name and Form1.idobelyeg of the network time. The ini folder must already
			// exist, because neither File.Delete nor File.WriteAllLines creates folders.
			string cpRegKot = mpath + "/ini/" + RFoAdoszam + "_" + Environment.MachineName + "_" + FoSender.idobelyeg(drDate) + ".txt";
			// Both values are trimmed, so input made only of spaces is rejected here even though
			// textNev_Validating lets it through.
			if (email == string.Empty || cegnev == string.Empty)
			{
				MessageBox.Show("Töltse ki az adatokat!", "HIBA", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			else
			{
				textUzenet.Text = "Egy kis türelmet kérek !!";
				// Pumps pending messages so that the wait text is painted before the blocking
				// file, network and mail calls.
				Application.DoEvents();
				// Removes any earlier file of the same name. The write below would overwrite it
				// anyway.
				File.Delete(cpRegKot);
				var lines = new List<string>();
				lines.Add("Termékazonosító: " + RTermekID);
				lines.Add("Cég adószám    : " + textAdoszam.Text);
				lines.Add("Cégnév         : " + textNev.Text);
				lines.Add("Kapcsolattartó e-mail címe: " + textEmail.Text);
				lines.Add("Support e-mail címe: " + textBoxSemail.Text);
				lines.Add("Gép azonosítója: " + Environment.MachineName);
				lines.Add("GALRAREL Verzió   : " + Assembly.GetExecutingAssembly().GetName().Version);
				lines.Add("Telepítés ideje: " + TelepitesIdeje.ToString("yyyy.MM.dd"));
				File.WriteAllLines(cpRegKot, lines,Encoding.UTF8);

				emailek_atirasa(email);
                // Example: with RDemoNap = 30 the date is today, DemoValidTo is today + 30, and
                // demonap comes out as 30. With RDemoNap = 5 the date is 25 days back, and demonap
                // is 5.
                regDate = drDate.Date.AddDays(RDemoNap - 30);
                // Only unlicensed installations get a new expiry and title text. A negative day
                // count gets the expired title.
                if (!RLicensz) { 
                    FoSender.DemoValidTo = regDate.AddDays(30);
                    FoSender.demonap = (FoSender.DemoValidTo.Date - drDate.Date).TotalDays;
                    if (FoSender.demonap >= 0)
                    {
                        FoSender.FocimInfo = " DEMO verzió - még " + FoSender.demonap.ToString() + " napig használható";
                    }
                    else
                    {
                        FoSender.FocimInfo = " LEJÁRT A 30 NAPOS DEMO";
                    }
                }
				// reg.ini keeps the date, company, both addresses, orderer and reason.
				// Regisztral_Load and button1_Click read or write the same "alap" section.
				IniFile diniFile0 = new IniFile(mpath + "/ini/reg.ini");
				diniFile0.IniWriteValue("alap", "datum", regDate.ToString("yyyy.MM.dd"));
				diniFile0.IniWriteValue("alap", "cegnev", cegnev);
				diniFile0.IniWriteValue("alap", "email", email);
				diniFile0.IniWriteValue("alap", "semail", textBoxSemail.Text);
				diniFile0.IniWriteValue("alap", "megrendelo", textBoxMegrendelo.Text);
				// For "Egyéb" the free-text box supplies the stored reason; any other item stores
				// its own text.
				if (cbRegOka.Text == "Egyéb")
				{
					diniFile0.IniWriteValue("alap", "regoka", textRegOkaEgyeb.Text);
				}
				else
				{
					diniFile0.IniWriteValue("alap", "regoka", cbRegOka.Text);
				}
                // Encrypts a pipe-joined record: a literal tag, the Adoszam text, the date in the
                // current culture's default DateTime format, the company and the e-mail. The
                // trailing empty literals add nothing. Writing it to REGISTRY default is what
                // stops Regisztral_FormClosing from treating registration as unfinished.
                string regKey = CipherUtility.Encrypt<System.Security.Cryptography.AesManaged>("adoszam" + "|" + textAdoszam.Text + "|" + regDate + "|" + cegnev + "|" + email + "" + "" + "" + "", "ENCRYPTION_PASSWORD", "salt");
                IniFile RiniFile = new IniFile(regPath + "/dnreg.ini");
				RiniFile.IniWriteValue("REGISTRY", "default", regKey);
				FoSender.RFoAdoszam = textAdoszam.Text;
				FoSender.RFoCegnev = cegnev;
				FoSender.RFoEmail = email;
				FoSender.RFoSemail = textBoxSemail.Text;
				FoSender.RFoMegrendelo = textBoxMegrendelo.Text;

                // This compares the computed date against the local clock, not network time. The
                // flag is only ever set to true here and is never cleared.
                if (regDate.AddDays(30) >= DateTime.Now)
                {
                    FoSender.engedelyezve = true;
                    FoSender.nincsengedely_oka = "";
                }
                    //email elküldése
                    var uzenetl = new List<string>();
                    uzenetl.Add("Tisztelt Jalratix és Sollarix Szoftver Kft!");
                    uzenetl.Add("");
                    uzenetl.Add("   A GALRAREL DEMO verzióját telepítettem a következő paraméterekkel:");
                    uzenetl.Add("");
                    uzenetl.Add("Termékazonosító: " + RTermekID);
                    uzenetl.Add("Cég adószám    : " + textAdoszam.Text);
                    uzenetl.Add("Cégnév         : " + textNev.Text);
                    uzenetl.Add("Kapcsolattartó e-mail címe: " + textEmail.Text);
                    uzenetl.Add("Support e-mail címe: " + textBoxSemail.Text);
                    uzenetl.Add("Gép azonosítója: " + Environment.MachineName);
                    uzenetl.Add("GALRAREL Verzió   : " + Assembly.GetExecutingAssembly().GetName().Version + (FoSender.RFoInterfesz == FoSender.DElasApi ? " (ÉLES)" : " (TESZT)"));
                    uzenetl.Add("Telepítés ideje: " + TelepitesIdeje.ToString("yyyy.MM.dd"));
                    uzenetl.Add("WINDOWS felhasználó: " + Environment.UserName);
                    // The text file written above goes out as the attachment. When sending fails,
                    // the user is told to mail the data by hand, and the demo setup still
                    // completes.
                    if (!dvemailkuld("GALRAREL DEMO telepítés a " + textNev.Text + " cégnél", uzenetl, cpRegKot))
                    {
                        string m2u = "Kérem, hogy a regisztrációhoz küldje el a cég adószámát, nevét, kapcsolattartó e-mail címét és a termékazonosítót a info@vendor.example e-mail címre!";
                        string c2u2 = "GALRAREL DEMO";
                        MessageBox.Show(m2u, c2u2, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
				textUzenet.Text = "";
				// The day count shown is the one stored on Form1 by the unlicensed branch above.
				MessageBox.Show("A GALRAREL DEMO verziójának telepítése sikeresen befejeződött, melyet " + FoSender.demonap.ToString() + " napig használhat.", "GALRAREL DEMO verzió telepítve", MessageBoxButtons.OK, MessageBoxIcon.Information);
				Close();
			}
		}

		/// <summary>
		/// Asks, and on Yes writes the given e-mail and the support e-mail into the nav.ini of
		/// every company read, each in its own folder (rootpath).
		/// </summary>
		private void emailek_atirasa(string pEmail)
		{
			// With no companies loaded nothing is asked. The default answer is No. rootpath is
			// joined to "nav.ini" without a separator, so it must already end with one. Companies
			// whose nav.ini does not exist are skipped rather than created.
			if (FoSender.RCegek.Count > 0)
			{
				if (MessageBox.Show("Módosítsam az összes korábban felvett adószámhoz a korábban rögzített email címeket az itt megadottakra?", "galrarel", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
				{
					foreach (Company RCeg in FoSender.RCegek)
					{
						string pf = RCeg.rootpath + "nav.ini";
						if (File.Exists(pf))
						{
							IniFile dnavFile = new IniFile(pf);
							dnavFile.IniWriteValue("connection", "email", pEmail);
							dnavFile.IniWriteValue("connection", "semail", textBoxSemail.Text);
						}
					}
				}
			}
		}

		private void btRegKer_Click(object sender, EventArgs e)
		{
			DateTime pregDate;
			List<string> lines = new List<string>();
			string email, ceg;
			string pEmail = textEmail.Text.Trim();
			string pCegnev = textNev.Text.Trim();
			// The confirmation comes before any work, so answering No changes nothing.
			if( MessageBox.Show("Valóban regisztrációs számot igényel?" , "GALRAREL regisztráció", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No ) {
				return;
			}
			DateTime drDate;
			drDate = GetNetworkTime();
			// Built like the demo file name. Here the file is written but is not attached to the
			// request mail, which passes an empty attachment path.
			string cpRegKot = mpath + "/ini/" + RFoAdoszam + "_" + Environment.MachineName + "_" + FoSender.idobelyeg(drDate) + ".txt";
			email = textEmail.Text.Trim();
			ceg = textNev.Text.Trim();
			if (email == string.Empty || ceg == string.Empty)
			{
				MessageBox.Show("Töltse ki az adatokat!", "HIBA", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			else
			{
				textUzenet.Text = "Egy kis türelmet kérek !!";
				Application.DoEvents();
				File.Delete(cpRegKot);
				lines.Add("Cég adószáma: " + textAdoszam.Text);
				lines.Add("Cég neve    : " + textNev.Text);
				lines.Add("Kapcsolattartó e-mail címe: " + textEmail.Text);
				lines.Add("Termékazonosító: " + RTermekID);
				lines.Add("Telepítés ideje: " + TelepitesIdeje.ToString("yyyy.MM.dd"));
				lines.Add("Gép azonosítója: " + Environment.MachineName);
				File.WriteAllLines(cpRegKot, lines, Encoding.UTF8);
				// The typed e-mails go into the nav.ini files only once they are checked.
				emailek_atirasa(pEmail);
					// Unlike the demo path, this date comes from the local clock rather than
					// network time. The arithmetic is the same: RDemoNap = 12 puts pDate 18 days
					// back and the expiry 12 days ahead.
					pregDate = DateTime.Now.Date.AddDays(RDemoNap - 30);
					if (!RLicensz) {
						FoSender.DemoValidTo = pregDate.AddDays(30);
						FoSender.demonap = (FoSender.DemoValidTo.Date - DateTime.Now.Date).TotalDays;
						if (FoSender.demonap >= 0)
						{
							FoSender.FocimInfo = " DEMO verzió - még " + FoSender.demonap.ToString() + " napig használható";
						}
						else
						{
							FoSender.FocimInfo = " LEJÁRT A DEMO 30 NAPJA";
						}
					}
					// Holds the chosen reason so that it can also go into the request mail.
					string oka = "";
					IniFile diniFile0 = new IniFile(mpath + "/ini/reg.ini");
					diniFile0.IniWriteValue("alap", "datum", pregDate.ToString("yyyy.MM.dd"));
					diniFile0.IniWriteValue("alap", "cegnev", pCegnev);
					diniFile0.IniWriteValue("alap", "email", pEmail);
					diniFile0.IniWriteValue("alap", "semail", textBoxSemail.Text);
					diniFile0.IniWriteValue("alap", "megrendelo", textBoxMegrendelo.Text);
					if (cbRegOka.Text == "Egyéb")
					{
						diniFile0.IniWriteValue("alap", "regoka", textRegOkaEgyeb.Text);
						oka = textRegOkaEgyeb.Text;
					}
					else
					{
						diniFile0.IniWriteValue("alap", "regoka", cbRegOka.Text);
						oka = cbRegOka.Text;
					}
					FoSender.RFoAdoszam = textAdoszam.Text;
					FoSender.RFoCegnev = pCegnev;
					FoSender.RFoEmail = pEmail;
					FoSender.RFoSemail = textBoxSemail.Text;
					FoSender.RFoMegrendelo = textBoxMegrendelo.Text;
                // As in the demo path, access is only ever switched on here, never off.
                if (pregDate.AddDays(30) >= DateTime.Now)
                {
                    FoSender.engedelyezve = true;
                    FoSender.nincsengedely_oka = "";
                }
                // Same record shape and destination as in btDemo_Click, so a request also
                // satisfies the closing check.
                string regKey = CipherUtility.Encrypt<System.Security.Cryptography.AesManaged>("adoszam" + "|" + textAdoszam.Text + "|" + pregDate + "|" + pCegnev + "|" + pEmail + "" + "" + "" + "", "ENCRYPTION_PASSWORD", "salt");
                IniFile RiniFile = new IniFile(regPath + "/dnreg.ini");
					RiniFile.IniWriteValue("REGISTRY", "default", regKey);
                    //email elküldése
                List<string> uzenetl = new List<string>();
                uzenetl.Add("Tisztelt Jalratix és Sollarix Szoftver Kft!");
                    uzenetl.Add("");
                    uzenetl.Add("A GALRAREL használatához szeretnék igényelni egy regisztrációs számot a következő adatokkal:");
                    uzenetl.Add("");
                    uzenetl.Add("Termékazonosító : " + RTermekID);
                    uzenetl.Add("Cég adószám     : " + textAdoszam.Text);
                    uzenetl.Add("Cégnév          : " + textNev.Text);
                    uzenetl.Add("Kapcsolattartó e-mail címe: " + textEmail.Text);
                    uzenetl.Add("Support e-mail címe: " + textBoxSemail.Text);
                    uzenetl.Add("Gép azonosítója : " + Environment.MachineName);
                    uzenetl.Add("GALRAREL Verzió    : " + Assembly.GetExecutingAssembly().GetName().Version + (FoSender.RFoInterfesz == FoSender.DElasApi ? " (ÉLES)" : " (TESZT)"));
                    uzenetl.Add("Telepítés ideje : " + TelepitesIdeje.ToString("yyyy.MM.dd"));
                    uzenetl.Add("WINDOWS felhasználó: " + Environment.UserName);
                    uzenetl.Add("Regisztráció oka: " + oka);
                    string m2u;
                    string c2u2;
                    // The failure text mentions port 26 because dvemailkuld sends on that port.
                    if (!dvemailkuld("Regisztrációs kérelem a " + textNev.Text + " cégtől", uzenetl, "")) {
                        m2u = "NEM SIKERÜLT ELKÜLDENI A LEVELET A GALRAREL REGISZTRÁCIÓHOZ A 26-OS PORTON!\nKÉREM, EGYEZTESSEN A RENDSZERGAZDÁVAL A \n26-OS PORT ENGEDÉLYEZTETÉSÉVEL KAPCSOLATBAN!\n\nKérem, hogy a regisztrációhoz küldje el a cég adószámát, \nnevét, kapcsolattartó e-mail címét és a termékazonosítót a \ninfo@vendor.example e-mail címre!";
                        c2u2 = "Regisztráció";
                    } else {
						m2u = "Regisztrációs kérelmét elküldtük, a regisztráció hamarosan automatikusan megtörténik.";
						c2u2 = "GALRAREL regisztrációs szám igénylése";
					}
                    // Example: machine "PC01", Adoszam "12345678901" and RFoVerzio "2.1.5" give
                    // "PC01_12345678901_215".
                    string fn = System.Environment.MachineName + "_" + textAdoszam.Text.Trim() + "_" + RFoVerzio.Replace(".", "");
                    try
                    {
                        // The FTP address comes from Form1.beallitott_cim, called with a setting
                        // name and a fallback value.
                        var ftpClient = new dvftp(Form1.beallitott_cim("ftpszerver", "ftp://203.0.113.10"), "FTP_USER", "FTP_PASSWORD");
                        File.WriteAllLines(mpath + "/tmp/" + fn, uzenetl.ToArray());
                        // Deletes any existing ".reg" file with the same base name, then uploads
                        // the new file under the bare name.
                        ftpClient.delete("regker/" + fn + ".reg");
                        ftpClient.upload("regker/" + fn, mpath + "/tmp/" + fn);
                    }
                    catch
                    {

                    }
                    textUzenet.Text = "";
					MessageBox.Show(m2u, c2u2, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				// Reached only after the confirmation was accepted and both fields were filled;
				// the earlier returns leave the form open.
				Close();
		}

		private void btRegisztral_Click(object sender, System.EventArgs e)
		{
			string regcode = string.Empty;
			regcode = textRegKod.Text.Replace("\r\n","");
            // The expected code is the encryption of RTermekID, RFoAdoszam and RFoVerzio joined by
            // pipes. A typed code matches only if Encrypt gives the same text for the same input.
            // Line breaks are removed from the multiline box and both sides are trimmed before
            // comparing.
            string ID = CipherUtility.Encrypt<AesManaged>(RTermekID + "|" +
                                               RFoAdoszam + "|" +
                                               RFoVerzio, "ENCRYPTION_PASSWORD", "salt");
			if (regcode.Trim() == ID.Trim())
			{
				IniFile RiniFile = new IniFile(regPath + "/dnreg.ini");
				// Only REGISTRY ID is written here. Regisztral_FormClosing reads REGISTRY default,
				// which only the demo and request paths write.
				RiniFile.IniWriteValue("REGISTRY", "ID", ID);
				MessageBox.Show("A GALRAREL regisztrálása megtörtént!\nSikeres használatot kíván a Jalratix és Sollarix Szoftver Kft.!", "Regisztrálás", MessageBoxButtons.OK, MessageBoxIcon.Information);
				FoSender.engedelyezve = true;
				FoSender.licensz = true;

				FoSender.FocimInfo = "";
                FoSender.gbKapcsolat_set("Kapcsolat: " + FoSender.RFoInterfesz);
                FoSender.nincsengedely_oka = "";
                    //email elküldése
					var uzenetl = new List<string>();
					uzenetl.Add("Tisztelt Jalratix és Sollarix Szoftver Kft!");
					uzenetl.Add("");
					uzenetl.Add("   A regisztrációt elvégeztem a következő adatokkal:");
					uzenetl.Add("");
					uzenetl.Add("Termékazonosító: " + RTermekID);
					uzenetl.Add("Cég adószám    : " + textAdoszam.Text);
					uzenetl.Add("Cégnév         : " + textNev.Text);
					uzenetl.Add("Kapcsolattartó e-mail címe: " + textEmail.Text);
                    uzenetl.Add("Support e-mail címe: " + textBoxSemail.Text);
                    uzenetl.Add("Gép azonosítója: " + Environment.MachineName);
					uzenetl.Add("GALRAREL Verzió   : " + Assembly.GetExecutingAssembly().GetName().Version);
					uzenetl.Add("Telepítés ideje: " + TelepitesIdeje.ToString("yyyy.MM.dd"));
					uzenetl.Add("WINDOWS felhasználó: " + Environment.UserName);
                    // The mail result is ignored; the form closes whether or not sending worked.
                    dvemailkuld("GALRAREL regisztráció történt a " + textNev.Text + " cégnél", uzenetl, "");
                Close();
			}
			else
			{
				MessageBox.Show("A regisztrációs kód nem megfelelő!", "Regisztrálás", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		private void textAdoszam_Validating( object sender, CancelEventArgs e )
		{
			long inum;
			bool isnum = long.TryParse(textAdoszam.Text, out inum);
			// Validation is skipped while Mégse has focus, so the box does not block leaving
			// through that button.
			if (!btMegse.Focused)
			{
				// Requires exactly 11 characters that long.TryParse accepts. "12345678123" passes
				// and "12345678-12" fails. The default parse style also allows surrounding spaces
				// and a leading sign, so "+1234567890" passes as well.
				if (!isnum || textAdoszam.Text.Length != 11)
				{
					MessageBox.Show("Az adószámnak 11 hosszúnak kell lennie és csak számokat tartalmazhat!!", "HIBA", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					e.Cancel = true;
					return;
				}
				e.Cancel = false;
				// A valid entry updates RFoAdoszam, which the attachment file names and the
				// expected registration code use.
				RFoAdoszam = textAdoszam.Text;
			}
		}

		/// <summary>
		/// Joins the lines with "\n" and appends a fixed closing. The message is sent to a fixed
		/// registration address over SMTP on port 26 without SSL, with an optional attachment. It
		/// returns true once Send completes. Any exception, including a missing attachment file, is
		/// shown under the caption "DEMO" and gives false.
		/// </summary>
		private bool dvemailkuld(string targy, List<string> puzenet, string pmelleklet)
		{
			string cmail = "";
			foreach (string s in puzenet)
			{
				cmail += s + "\n";
			}
            cmail += "\n";
            cmail += "Üdvözlettel:\n";
            cmail += "A GALRAREL rendszer";
            MailMessage msg = null;
            SmtpClient smtp = null;
            try
            {
                msg = new MailMessage();
                smtp = new SmtpClient("mail.vendor.example");
				Attachment data = null;
				// A non-empty path must name an existing file, or the Attachment constructor
				// throws into the catch below.
				if (pmelleklet != "")
				{
                    data = new Attachment(pmelleklet);
                }
				msg.From = new MailAddress("registration@vendor.example");
                msg.To.Add("registration@vendor.example");
                msg.Subject = targy;
                msg.Body = cmail;
                if (pmelleklet != "") {
					msg.Attachments.Add(data);
				}
                smtp.Port = 26;
                // The account's password is the galrarel.ini [param] regsmtpjelszo key.
                smtp.Credentials = new System.Net.NetworkCredential("registration@vendor.example", Form1.beallitott_cim("regsmtpjelszo", ""));

                smtp.EnableSsl = false;
				smtp.Send(msg);
                return true;
			}
			catch (Exception ex)
			{
                MessageBox.Show("Az email elküldése sikertelen! " + ex.Message, "DEMO", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
			}
            finally
            {
                // The message lets go of the attached file and the client of its connection.
                if (msg != null)
                {
                    msg.Dispose();
                }
                if (smtp != null)
                {
                    smtp.Dispose();
                }
            }
		}

		private void textNev_Validating( object sender, CancelEventArgs e )
		{
			// Only an empty name is refused; spaces alone pass here.
			if (textNev.Text == string.Empty)
			{
				MessageBox.Show("Kérem, töltse ki a cég/vállalkozó nevét!", "GALRAREL", MessageBoxButtons.OK, MessageBoxIcon.Error);
				e.Cancel = true;
			}
		}

		private void textEmail_Validating( object sender, CancelEventArgs e )
		{
			// The three checks are independent, so one entry can raise several boxes. An empty box
			// shows both the empty and the missing-@ messages. "a@b" passes all three, while
			// ";a@b" fails only the last.
			if (textEmail.Text == string.Empty)
			{
				MessageBox.Show("Kérem töltse ki az e-mail címet!", "GALRAREL", MessageBoxButtons.OK, MessageBoxIcon.Error);
				e.Cancel = true;
			}
			if (!textEmail.Text.Contains('@'))
			{
				MessageBox.Show("Az e-mail cím formátuma nem megfelelő!", "GALRAREL", MessageBoxButtons.OK, MessageBoxIcon.Error);
				e.Cancel = true;
			}
			if (textEmail.Text.Length > 1)
			{
				if (textEmail.Text.Substring(0, 1) == ";")
				{
					MessageBox.Show("Az e-mail cím nem kezdődhet ;-el!", "GALRAREL", MessageBoxButtons.OK, MessageBoxIcon.Error);
					e.Cancel = true;
				}
			}
		}
        private void btUninstall_Click(object sender, EventArgs e)
        {
            // The uninstaller is looked for in the application's startup folder.
            if (!File.Exists(Application.StartupPath + "/Uninstall.exe")) {
                MessageBox.Show("Nem létezik " + Application.StartupPath + "/Uninstall.exe", "GALRAREL", MessageBoxButtons.OK, MessageBoxIcon.Error);
            } else {
                if (MessageBox.Show("Biztosan uninstalláni akarja a GALRAREL-ot?", "GALRAREL", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    // Sets the two static flags on Form1 and closes; this form does nothing else
                    // with them. Closing still passes through Regisztral_FormClosing.
                    Form1.Kilep = true;
                    Form1.LUninstall = true;
                    this.Close();
                }
            }
        }

        private void Regisztral_Enter(object sender, EventArgs e)
        {
            textAdoszam.Focus();
        }

        /// <summary>
        /// Sends a 48-byte SNTP request over UDP to the first address resolved for the public NTP
        /// pool, with a 3-second receive timeout. It reads the server's transmit timestamp from
        /// bytes 40–47 and returns it in local time. Any exception makes it use the local clock
        /// instead, including a DNS failure, an empty address list, a timeout, or a first address
        /// that is not IPv4 for the InterNetwork socket.
        /// </summary>
        public static DateTime GetNetworkTime()
        {
            const int PORT_TO_USE = 123;
            ulong serverSecondsBSince1900 = 0;
            byte[] ntpData = new byte[48];
            DateTime timeFrom1900 = new DateTime(1900, 1, 1);

            serverSecondsBSince1900 = 0;
            // Set the first byte's bits to 00,011,011 for li = 0, vn = 3, and mode = 3. The rest will be left set to zero.
            ntpData[0] = 0x1b;

            try
            {
                var addresses = Dns.GetHostEntry("pool.ntp.org").AddressList;
                IPEndPoint ipEndPoint = new IPEndPoint(addresses[0], PORT_TO_USE);
                Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                s.ReceiveTimeout = 3000;
                s.Connect(ipEndPoint);
                s.Send(ntpData);
                s.Receive(ntpData);
                s.Close();
                // Bytes 40–43 are big-endian whole seconds and bytes 44–47 are the big-endian
                // binary fraction of a second.
                ulong intPart = (ulong)ntpData[40] << 24 | (ulong)ntpData[41] << 16 | (ulong)ntpData[42] << 8 | (ulong)ntpData[43];
                ulong fractPart = (ulong)ntpData[44] << 24 | (ulong)ntpData[45] << 16 | (ulong)ntpData[46] << 8 | (ulong)ntpData[47];
                // Despite the variable's name, this holds milliseconds: seconds × 1000 plus
                // fraction × 1000 / 2^32. A fraction of 0x80000000 adds 500 ms. Neither product
                // can overflow a ulong.
                serverSecondsBSince1900 = (intPart * 1000) + ((fractPart * 1000) / 0x100000000L);
            }
            catch
            {
                serverSecondsBSince1900 = 0;
            }
            if (serverSecondsBSince1900 != 0)
            {
                timeFrom1900 = timeFrom1900.AddMilliseconds((long)serverSecondsBSince1900);
            }
            else
            {
                timeFrom1900 = DateTime.Now;
            }
            // The 1900 base has Kind Unspecified, which ToLocalTime treats as UTC and converts.
            // The DateTime.Now fallback is already local and comes back unchanged.
            return timeFrom1900.ToLocalTime();
        }

        /// <summary>
        /// Saves only the support address and the reason to reg.ini and to Form1. The designer
        /// creates this button hidden.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            IniFile diniFile0 = new IniFile(mpath + "/ini/reg.ini");
            diniFile0.IniWriteValue("alap", "semail", textBoxSemail.Text);
            if (cbRegOka.Text == "Egyéb")
            {
                diniFile0.IniWriteValue("alap", "regoka", textRegOkaEgyeb.Text);
            }
            else
            {
                diniFile0.IniWriteValue("alap", "regoka", cbRegOka.Text);
            }
            FoSender.RFoSemail = textBoxSemail.Text;
        }

        private void cbRegOka_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The free-text box is shown only for the "Egyéb" item, matching the item whose text
            // the save paths replace with the box's contents.
            if (cbRegOka.Text == "Egyéb")
            {
                textRegOkaEgyeb.Visible = true;
            }
            else
            {
                textRegOkaEgyeb.Visible = false;
            }
        }

        private void textBoxSemail_Validating(object sender, CancelEventArgs e)
        {
            // Mirrors textEmail_Validating: the checks are independent, and an empty box raises
            // two messages.
            if (textBoxSemail.Text == string.Empty)
            {
                MessageBox.Show("Kérem töltse ki a support e-mail címet!", "GALRAREL", MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
            }
            if (!textBoxSemail.Text.Contains('@'))
            {
                MessageBox.Show("A support e-mail cím formátuma nem megfelelő!", "GALRAREL", MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
            }
            if (textBoxSemail.Text.Length > 1)
            {
                if (textBoxSemail.Text.Substring(0, 1) == ";")
                {
                    MessageBox.Show("A support e-mail cím nem kezdődhet ;-el!", "GALRAREL", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    e.Cancel = true;
                }
            }
        }

        private void Regisztral_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close, including the one after a successful demo or request. By then
            // REGISTRY default holds the encrypted key, so there is no prompt. A value of "1" or
            // an empty string counts as unfinished. Answering Yes cancels the close; No lets it
            // proceed.
            IniFile RiniFile = new IniFile(regPath + "/dnreg.ini");
            string regKey = RiniFile.IniReadValue("REGISTRY", "default");
            if (regKey == "1" || regKey == "")
            {
                DialogResult dialogresult = MessageBox.Show("A regisztráció nincs befejezve, ezért a GALRAREL nem használható a " +
                    System.Environment.UserName + " felhasználóval! \n" +
                    "Folytatja a regisztrációs adatok megadását?",
                    "GALRAREL", MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                if (dialogresult == DialogResult.Yes)
                {
                    //kihagyjuk a zárási műveleteket, mintha nem is léptünk volna ki!
                    e.Cancel = true;
                }
            }
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components is only disposed when disposing is true and it was created.
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

        #region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.panel1 = new System.Windows.Forms.Panel();
            this.btUninstall = new System.Windows.Forms.Button();
            this.textUzenet = new System.Windows.Forms.TextBox();
            this.btDemo = new System.Windows.Forms.Button();
            this.btRegKer = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.ProductId = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textRegKod = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.textRegOkaEgyeb = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.cbRegOka = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.textBoxMegrendelo = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.textBoxSemail = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textNev = new System.Windows.Forms.TextBox();
            this.textEmail = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.textAdoszam = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.btRegisztral = new System.Windows.Forms.Button();
            this.btMegse = new System.Windows.Forms.Button();
            this.dsNaplo1 = new galrarel.DSNaplo();
            this.panel1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dsNaplo1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btUninstall);
            this.panel1.Controls.Add(this.textUzenet);
            this.panel1.Controls.Add(this.btDemo);
            this.panel1.Controls.Add(this.btRegKer);
            this.panel1.Controls.Add(this.groupBox2);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.btRegisztral);
            this.panel1.Controls.Add(this.btMegse);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(709, 433);
            this.panel1.TabIndex = 0;
            // 
            // btUninstall
            // 
            this.btUninstall.Location = new System.Drawing.Point(588, 362);
            this.btUninstall.Name = "btUninstall";
            this.btUninstall.Size = new System.Drawing.Size(95, 34);
            this.btUninstall.TabIndex = 19;
            this.btUninstall.Text = "Uninstall";
            this.btUninstall.UseVisualStyleBackColor = true;
            this.btUninstall.Click += new System.EventHandler(this.btUninstall_Click);
            // 
            // textUzenet
            // 
            this.textUzenet.BackColor = System.Drawing.SystemColors.Control;
            this.textUzenet.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.textUzenet.Font = new System.Drawing.Font("Consolas", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.textUzenet.ForeColor = System.Drawing.SystemColors.WindowText;
            this.textUzenet.Location = new System.Drawing.Point(0, 407);
            this.textUzenet.Name = "textUzenet";
            this.textUzenet.ReadOnly = true;
            this.textUzenet.Size = new System.Drawing.Size(709, 26);
            this.textUzenet.TabIndex = 18;
            this.textUzenet.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // btDemo
            // 
            this.btDemo.Location = new System.Drawing.Point(22, 360);
            this.btDemo.Name = "btDemo";
            this.btDemo.Size = new System.Drawing.Size(107, 38);
            this.btDemo.TabIndex = 8;
            this.btDemo.TabStop = false;
            this.btDemo.Text = "30 napos Demo telepítése";
            this.btDemo.UseVisualStyleBackColor = true;
            this.btDemo.Click += new System.EventHandler(this.btDemo_Click);
            // 
            // btRegKer
            // 
            this.btRegKer.Location = new System.Drawing.Point(168, 360);
            this.btRegKer.Name = "btRegKer";
            this.btRegKer.Size = new System.Drawing.Size(127, 38);
            this.btRegKer.TabIndex = 9;
            this.btRegKer.TabStop = false;
            this.btRegKer.Text = "Regisztrációs szám igénylése";
            this.btRegKer.UseVisualStyleBackColor = true;
            this.btRegKer.Click += new System.EventHandler(this.btRegKer_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.ProductId);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.textRegKod);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Location = new System.Drawing.Point(22, 205);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(661, 149);
            this.groupBox2.TabIndex = 17;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Regisztráció igénylése";
            // 
            // ProductId
            // 
            this.ProductId.Location = new System.Drawing.Point(170, 30);
            this.ProductId.Name = "ProductId";
            this.ProductId.ReadOnly = true;
            this.ProductId.Size = new System.Drawing.Size(332, 22);
            this.ProductId.TabIndex = 12;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 55);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(140, 14);
            this.label1.TabIndex = 0;
            this.label1.Text = "Regisztrációs szám:";
            // 
            // textRegKod
            // 
            this.textRegKod.Location = new System.Drawing.Point(19, 72);
            this.textRegKod.Multiline = true;
            this.textRegKod.Name = "textRegKod";
            this.textRegKod.Size = new System.Drawing.Size(616, 62);
            this.textRegKod.TabIndex = 7;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(16, 30);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(112, 14);
            this.label2.TabIndex = 4;
            this.label2.Text = "Termékazonosító";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.textRegOkaEgyeb);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.cbRegOka);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.textBoxMegrendelo);
            this.groupBox1.Controls.Add(this.button1);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.textBoxSemail);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.textNev);
            this.groupBox1.Controls.Add(this.textEmail);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.textAdoszam);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Location = new System.Drawing.Point(22, 15);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(661, 184);
            this.groupBox1.TabIndex = 16;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Kötelező adatok";
            // 
            // textRegOkaEgyeb
            // 
            this.textRegOkaEgyeb.Location = new System.Drawing.Point(406, 12);
            this.textRegOkaEgyeb.Name = "textRegOkaEgyeb";
            this.textRegOkaEgyeb.Size = new System.Drawing.Size(249, 22);
            this.textRegOkaEgyeb.TabIndex = 22;
            this.textRegOkaEgyeb.Visible = false;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(13, 18);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(119, 14);
            this.label9.TabIndex = 21;
            this.label9.Text = "Regisztráció oka";
            // 
            // cbRegOka
            // 
            this.cbRegOka.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.cbRegOka.FormattingEnabled = true;
            this.cbRegOka.Items.AddRange(new object[] {
            "Új regisztráció",
            "GALRAREL áthelyezése másik gépre",
            "Operációs rendszer újra telepítése",
            "Új hardver",
            "Adatsérülés",
            "Egyéb",
            "Verzió váltás"});
            this.cbRegOka.Location = new System.Drawing.Point(170, 12);
            this.cbRegOka.Name = "cbRegOka";
            this.cbRegOka.Size = new System.Drawing.Size(230, 21);
            this.cbRegOka.TabIndex = 1;
            this.cbRegOka.SelectedIndexChanged += new System.EventHandler(this.cbRegOka_SelectedIndexChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(14, 99);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(112, 14);
            this.label8.TabIndex = 19;
            this.label8.Text = "Megrendelő neve";
            // 
            // textBoxMegrendelo
            // 
            this.textBoxMegrendelo.Location = new System.Drawing.Point(170, 96);
            this.textBoxMegrendelo.Name = "textBoxMegrendelo";
            this.textBoxMegrendelo.Size = new System.Drawing.Size(265, 22);
            this.textBoxMegrendelo.TabIndex = 4;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(524, 148);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(80, 28);
            this.button1.TabIndex = 17;
            this.button1.Text = "Mentés";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(13, 155);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(133, 14);
            this.label7.TabIndex = 16;
            this.label7.Text = "Support e-mail cím";
            // 
            // textBoxSemail
            // 
            this.textBoxSemail.Location = new System.Drawing.Point(170, 152);
            this.textBoxSemail.Name = "textBoxSemail";
            this.textBoxSemail.Size = new System.Drawing.Size(264, 22);
            this.textBoxSemail.TabIndex = 6;
            this.textBoxSemail.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxSemail_Validating);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(14, 137);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(84, 14);
            this.label3.TabIndex = 14;
            this.label3.Text = "e-mail címe";
            // 
            // textNev
            // 
            this.textNev.Location = new System.Drawing.Point(170, 68);
            this.textNev.Name = "textNev";
            this.textNev.Size = new System.Drawing.Size(332, 22);
            this.textNev.TabIndex = 3;
            this.textNev.Validating += new System.ComponentModel.CancelEventHandler(this.textNev_Validating);
            // 
            // textEmail
            // 
            this.textEmail.Location = new System.Drawing.Point(170, 124);
            this.textEmail.Name = "textEmail";
            this.textEmail.Size = new System.Drawing.Size(265, 22);
            this.textEmail.TabIndex = 5;
            this.textEmail.Validating += new System.ComponentModel.CancelEventHandler(this.textEmail_Validating);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(13, 43);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(91, 14);
            this.label6.TabIndex = 10;
            this.label6.Text = "Cég adószáma";
            // 
            // textAdoszam
            // 
            this.textAdoszam.Location = new System.Drawing.Point(170, 40);
            this.textAdoszam.Name = "textAdoszam";
            this.textAdoszam.Size = new System.Drawing.Size(180, 22);
            this.textAdoszam.TabIndex = 2;
            this.textAdoszam.Validating += new System.ComponentModel.CancelEventHandler(this.textAdoszam_Validating);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(13, 121);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(105, 14);
            this.label4.TabIndex = 13;
            this.label4.Text = "Kapcsolattartó";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(13, 71);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(63, 14);
            this.label5.TabIndex = 12;
            this.label5.Text = "Cég neve";
            // 
            // btRegisztral
            // 
            this.btRegisztral.Location = new System.Drawing.Point(335, 360);
            this.btRegisztral.Name = "btRegisztral";
            this.btRegisztral.Size = new System.Drawing.Size(107, 38);
            this.btRegisztral.TabIndex = 10;
            this.btRegisztral.TabStop = false;
            this.btRegisztral.Text = "Regisztráció";
            this.btRegisztral.UseVisualStyleBackColor = true;
            this.btRegisztral.Click += new System.EventHandler(this.btRegisztral_Click);
            // 
            // btMegse
            // 
            this.btMegse.Location = new System.Drawing.Point(480, 360);
            this.btMegse.Name = "btMegse";
            this.btMegse.Size = new System.Drawing.Size(69, 38);
            this.btMegse.TabIndex = 11;
            this.btMegse.TabStop = false;
            this.btMegse.Text = "Mégse";
            this.btMegse.UseVisualStyleBackColor = true;
            this.btMegse.Click += new System.EventHandler(this.button2_Click);
            // 
            // dsNaplo1
            // 
            this.dsNaplo1.DataSetName = "DSNaplo";
            this.dsNaplo1.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // Regisztral
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(709, 433);
            this.Controls.Add(this.panel1);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.MaximizeBox = false;
            this.Name = "Regisztral";
            this.Text = "GALRAREL regisztráció";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Regisztral_FormClosing);
            this.Load += new System.EventHandler(this.Regisztral_Load);
            this.Enter += new System.EventHandler(this.Regisztral_Enter);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dsNaplo1)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
