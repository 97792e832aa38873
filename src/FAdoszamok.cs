/*
 * Lists taxpayer connection settings kept one per numbered subfolder of a base folder, each with a
 * nav.ini holding a [connection] section, and lets the user add, edit or delete them. kitolt scans
 * the folders into the grid and restores a selected row. Each action that opens the Fadoszam
 * editor then clears the grid and calls kitolt again, so the grid shows what the dialog left on
 * disk. Deleting moves the folder into an "archive" folder beside it, then reports the deletion
 * over a TCP connection and by email through dvemailkuld.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace galrarel
{
    public partial class FAdoszamok : Form
    {
        /// <summary>
        /// Set to the instance itself in the constructor.
        /// </summary>
        public FAdoszamok myFAdoszamok;
        /// <summary>
        /// Base folder whose numbered subfolders kitolt lists and beside which btTorles_Click
        /// creates the archive folder.
        /// </summary>
        string mpath;
        /// <summary>
        /// These three constructor values are used only by btUj_Click, to prefill the editor when
        /// the grid has no rows.
        /// </summary>
        string adoszam;
        string cegnev;
        string email;
        public FAdoszamok(string ppath,string padoszam,string pcegnev,string pemail)
        {
            InitializeComponent();
            myFAdoszamok = this;
            mpath = ppath;
            adoszam = padoszam;
            cegnev = pcegnev;
            email = pemail;
        }
        /// <summary>
        /// Appends one row per qualifying folder, then makes row mindex current, or the last row if
        /// mindex is past the end; with 3 rows and mindex 5, row 2 becomes current. It never clears
        /// rows itself, so callers clear first to avoid duplicates.
        /// </summary>
        private void kitolt(int mindex)
        {
            try
            {
                string adoszam, csopadoszam, cegnev;
                foreach (string dir in Directory.GetDirectories(mpath))
                {
                    int d;
                    // Only folders whose name parses as an int, such as "3" but not "archive", and
                    // that contain nav.ini are listed; this keeps archived folders out of the
                    // grid.
                    if (int.TryParse(dir.Substring(dir.LastIndexOf(Path.DirectorySeparatorChar) + 1),out d) && File.Exists(dir + "/nav.ini"))
                    {
                        IniFile ini = new IniFile(dir + "/nav.ini");
                        adoszam=ini.IniReadValue("connection", "tax");
                        csopadoszam = ini.IniReadValue("connection", "grouptax");
                        cegnev = ini.IniReadValue("connection", "name");
                        string user = ini.IniReadValue("connection", "user");
                        string pass = ini.IniReadValue("connection", "password");
                        string signkey = ini.IniReadValue("connection", "signkey");
                        string exchangekey = ini.IniReadValue("connection", "exchangekey");
                        // Folders whose nav.ini has an empty tax value get no row. Column 3 stores
                        // the full folder path, which the edit and delete handlers read back.
                        if (adoszam != string.Empty)
                        {
                            dgAdoszamok.Rows.Add(new object[] { adoszam, csopadoszam, cegnev,dir });
                        }
                    }
                }
                // With no rows this goes to the else branch and asks for row -1, which throws; the
                // empty catch then leaves the grid empty with no current cell. Any I/O exception
                // during the scan likewise stops it silently, keeping the rows added so far.
                if (mindex <= dgAdoszamok.Rows.Count - 1)
                {
                    dgAdoszamok.CurrentCell = dgAdoszamok[0, mindex];
                }
                else
                {
                    dgAdoszamok.CurrentCell = dgAdoszamok[0, dgAdoszamok.Rows.Count - 1];
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// First fill selects row 0.
        /// </summary>
        private void FAdoszamok_Load(object sender, EventArgs e)
        {
            kitolt(0);
        }

        /// <summary>
        /// Opens the editor on the selected folder. After it closes, the grid is rebuilt from disk
        /// and the same position is reselected.
        /// </summary>
        private void btModosit_Click(object sender, EventArgs e)
        {
            if (dgAdoszamok.CurrentRow == null)
            {
                return;
            }
            // Cells[3] holds the folder path; it is passed with a trailing slash.
            Fadoszam f = new Fadoszam(dgAdoszamok.CurrentRow.Cells[3].Value.ToString()+"/");
            f.ShowDialog(this);
            // The index is taken before Rows.Clear, because after clearing there is no current
            // row.
            int index = dgAdoszamok.CurrentRow.Index;
            dgAdoszamok.Rows.Clear();
            kitolt(index);
        }

        /// <summary>
        /// With rows present, the editor opens blank; with none, it is prefilled with the tax
        /// number, company name and email given to this form's constructor.
        /// </summary>
        private void btUj_Click(object sender, EventArgs e)
        {
            Fadoszam f;
            if (dgAdoszamok.Rows.Count>0)
            {
                f = new Fadoszam(string.Empty);
            }
            else
            {
                f = new Fadoszam(adoszam, cegnev, email);
            }
            f.ShowDialog(this);
            // Stays 0 when the grid is empty, because CurrentRow would then be null.
            int index = 0;
            if (dgAdoszamok.Rows.Count > 0)
            {
                index = dgAdoszamok.CurrentRow.Index;
            }
            dgAdoszamok.Rows.Clear();
            kitolt(index);
        }

        /// <summary>
        /// Same flow as the Módosítás button.
        /// </summary>
        private void dgAdoszamok_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (dgAdoszamok.CurrentRow == null)
            {
                return;
            }
            Fadoszam f = new Fadoszam(dgAdoszamok.CurrentRow.Cells[3].Value.ToString()+"/");
            f.ShowDialog(this);
            int index = dgAdoszamok.CurrentRow.Index;
            dgAdoszamok.Rows.Clear();
            kitolt(index);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            Close();
        }
        /// <summary>
        /// Escape on the grid closes the form, like the Bezár button.
        /// </summary>
        private void dgAdoszamok_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }
        /// <summary>
        /// Joins the lines with a newline after each, appends a blank line and a fixed signature,
        /// and sends one message to a fixed address over SMTP without SSL. It returns true when
        /// sent. On any exception it shows a message box and returns false. An empty pmelleklet
        /// means no attachment; otherwise it is a file path.
        /// </summary>
        private bool dvemailkuld(string targy, List<string> puzenet, string pmelleklet)
    {

        string uzenet = "";
        foreach (string s in puzenet)
        {
            uzenet = uzenet + s + "\n";
        }
        uzenet = uzenet + "\n";
        uzenet = uzenet + "Üdvözlettel:\n";
        uzenet = uzenet + "A GALRAREL rendszer";

        MailMessage mymail = null;
        System.Net.Mail.SmtpClient smtp = null;
        try
        {
            mymail = new MailMessage();
            smtp = new SmtpClient("mail.company.example");
            Attachment attachment = null;
            if (pmelleklet != "")
            {
                // Creating the attachment from a missing file throws, and that is handled by the
                // catch below.
                attachment = new Attachment(pmelleklet);
            }
            mymail.From = new MailAddress("reports@company.example");
            mymail.To.Add("reports@company.example");
            mymail.Subject = targy;
            mymail.Body = uzenet;
            if (pmelleklet != "")
            {
                mymail.Attachments.Add(attachment);
            }
            smtp.Port = 26;
            // The account's password is the galrarel.ini [param] cegsmtpjelszo key.
            smtp.Credentials = new System.Net.NetworkCredential("reports@company.example", Form1.beallitott_cim("cegsmtpjelszo", ""));
            smtp.EnableSsl = false;
            smtp.Send(mymail);
            return true;
        }

        catch (System.Exception ex)
        {
            MessageBox.Show("Az email elküldése sikertelen! " + ex.Message, "DEMO",
                                                  MessageBoxButtons.OK, MessageBoxIcon.Information);
            return false;
        }
        finally
        {
            // The message and the client let go of the connection, sent or not.
            if (mymail != null)
            {
                mymail.Dispose();
            }
            if (smtp != null)
            {
                smtp.Dispose();
            }
        }
    }

        /// <summary>
        /// Only runs after a Yes answer. The folder's nav.ini is read into a Company first, the
        /// folder is archived and its row removed, and then the deletion is reported by TCP and
        /// email.
        /// </summary>
        private void btTorles_Click(object sender, EventArgs e)
        {
            if (dgAdoszamok.CurrentRow == null)
            {
                return;
            }
            string adoszam = dgAdoszamok.CurrentRow.Cells[0].Value.ToString();
            if (MessageBox.Show("Biztosan törölni akarja a " + adoszam + " adószámot ?" + Environment.NewLine + "Törlés után a számlák feladása nem lehetséges!", "GALRAREL",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Hand) == DialogResult.Yes)
            {
                string dir = dgAdoszamok.CurrentRow.Cells[3].Value.ToString();
                // Settings are read before Directory.Move, since afterwards nav.ini is no longer
                // under dir.
                Company mceg = new Company();
                IniFile ini = new IniFile(dir + "/nav.ini");
                mceg.adoszam = ini.IniReadValue("connection", "tax");
                mceg.csopadoszam = ini.IniReadValue("connection", "grouptax");
                mceg.CompanyName = ini.IniReadValue("connection", "name");
                mceg.semail = ini.IniReadValue("connection", "semail");
                mceg.email = ini.IniReadValue("connection", "email");
                mceg.user = ini.IniReadValue("connection", "user");
                mceg.password = ini.IniReadValue("connection", "password");
                mceg.signkey = ini.IniReadValue("connection", "signkey");
                mceg.exchangekey = ini.IniReadValue("connection", "exchangekey");

                // The folder's own name, e.g. "3", reused as its name inside the archive.
                string mapa = dir.Substring(dir.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                // The archive folder sits beside the numbered taxpayer folders, e.g. <base>/3
                // moves to <base>/archive/3.
                string consp = dir.Substring(0, dir.LastIndexOf(Path.DirectorySeparatorChar) + 1) + "archive";
                if (!Directory.Exists(consp))
                {
                    Directory.CreateDirectory(consp);
                }
                // Directory.Move fails if the target exists, so an earlier archive of the same
                // folder is first renamed with a suffix in the "_yyyyMMdd_HHmmss" format, built
                // from the current time.
                if (Directory.Exists(consp + "/" + mapa))
                {
                    Directory.Move(consp + "/" + mapa, consp + "/" + mapa + DateTime.Now.ToString("_yyyyMMdd_HHmmss"));
                }
                Directory.Move(dir, consp + "/" + mapa);
                int index = dgAdoszamok.CurrentRow.Index;
                // The row is removed directly rather than by rebuilding the grid with kitolt.
                dgAdoszamok.Rows.RemoveAt(index);

                // Substring(0, 8) needs a tax number of at least 8 characters; a shorter one
                // throws here, outside any try, after the folder has already been moved.
                string code = Form1.utolso5_bekerese(mceg.adoszam.Substring(0, 8));
                TcpClient client = null;
                try
                {
                    // Connects to the address from the setting, or the default address given, on
                    // port 1024. Any failure is swallowed so that the email step still runs.
                    client = new TcpClient(Form1.beallitott_cim("tcpszerver", "203.0.113.5"), 1024);
                    client.SendTimeout = 5;
                    NetworkStream ns = client.GetStream();
                    // Fields are separated by "\r" in this fixed order: marker, tax number,
                    // machine name, company name, "V"+version, contact and support emails with ";"
                    // turned into ",", "DELETE", code and local IP.
                    Byte[] data = System.Text.Encoding.UTF8.GetBytes("GALRAREL\r" +
                                mceg.adoszam + "\r" +
                                System.Environment.MachineName + "\r" +
                                mceg.CompanyName + "\r" + "V" +
                                System.Reflection.Assembly.GetExecutingAssembly().GetName().Version + "\r" +
                                mceg.email.Replace(";", ",") + "\r" +
                                mceg.semail.Replace(";", ",") + "\r" + "DELETE\r" + code + "\r" + Form1.GetLocalIPAddress());
                    ns.Write(data, 0, data.Length);
                    ns.Flush();
                    ns.Close();
                    client.Close();
                }
                catch
                {
                    // A write that fails after the connection opened still closes the socket.
                    if (client != null)
                    {
                        client.Close();
                    }
                }
                // Stays the default DateTime unless the "map" key holds an integer, which is taken
                // as a day count added to the fixed 1900 start date.
                DateTime regidatum = new DateTime();
                IniFile iniFileReg = new IniFile(Form1.regPath + "/dnreg.ini");
                string henyi = iniFileReg.IniReadValue("REGISTRY", "map");
                if (henyi != string.Empty)
                {
                    int datum = 0;
                    if (int.TryParse(Convert.ToString(henyi), out datum))
                    {
                        regidatum = new DateTime(1900, 1, 1).AddDays(datum);
                    }
                }


                List<string> uzenet = new List<string>();
                uzenet.Add("Tisztelt Példa Programház!");
                uzenet.Add("");
                // Uses the local adoszam read from cell 0, not the constructor's field.
                uzenet.Add("   A GALRAREL-ban törölt adószám: " + adoszam);
                uzenet.Add("");
                uzenet.Add("Termékazonosító: " + Environment.MachineName);
                uzenet.Add("Cég adószám    : " + mceg.adoszam);
                uzenet.Add("Cégnév         : " + mceg.CompanyName);
                uzenet.Add("Kapcsolattartó e-mail címe: " + mceg.email);
                uzenet.Add("Support e-mail címe: " + mceg.semail);
                uzenet.Add("Gép azonosítója: " + Environment.MachineName);
                uzenet.Add("GALRAREL Verzió   : " + Assembly.GetExecutingAssembly().GetName().Version);
                uzenet.Add("Telepítés ideje: " + regidatum.ToString("yyyy.MM.dd"));
                uzenet.Add("WINDOWS felhasználó: " + Environment.UserName);
                // The result is not checked; a failed send only shows the message box.
                dvemailkuld("GALRAREL adószám törlés a " + mceg.CompanyName + " cégnél", uzenet, "");
            }
        }
    }
}
