/*
 * Shows a message text in a topmost window and, when OK is pressed and a file path was given,
 * uploads that file over FTP and renames it locally. The constructor stores the text, a type code
 * and the path. The Load handler puts the text in the label and, for type 2 or type 1, restyles
 * the label or enlarges the window when the text is long. The click handler builds a remote name
 * from the file name plus the machine name and copies the file's bytes there. It then gives the
 * local file the OLV extension, unless the upload threw, in which case the form just closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace galrarel
{
    public partial class MessageForm : Form
    {
        public string szoveg1, szoveg2,filename;
        public int FTipus;


        /// <summary>
        /// tipus selects the styling in the Load handler; an empty pfilename makes OK only close
        /// the form.
        /// </summary>
        public MessageForm(object owner,string s1,int tipus, string pfilename)
        {
            InitializeComponent();
            szoveg1 = s1;
            FTipus = tipus;
            filename = "";
            filename = pfilename;
        }

        private void MessageForm_Load(object sender, EventArgs e)
        {

            label1.Text = szoveg1;
            var sx = label1.Width;
            var sy = label1.Height;
            if (FTipus == 2)
            {
                var ffont = new Font("Consolas", 14, FontStyle.Bold);
                label1.Font = ffont;
                // Each type-2 form creates its own font, and this handler releases it when the
                // form is disposed.
                Disposed += delegate { ffont.Dispose(); };
                label1.ForeColor = System.Drawing.Color.Red;
            }

            if (FTipus == 2)
                if (szoveg1.Length > 60)
                {
                    // Example: a width of 500 becomes 750.
                    double doka = Convert.ToDouble(this.Width * 1.5);
                    this.Width = Convert.ToInt32(Math.Round(doka));
                }

            if (FTipus == 1)
                if (szoveg1.Length > 300)
                {
                    // Example: 500 by 400 becomes 700 by 520.
                    double dok = Convert.ToDouble(this.Width * 1.4);
                    double dok1 = Convert.ToDouble(this.Height * 1.3);
                    this.Height = Convert.ToInt32(Math.Round(dok1));
                    this.Width = Convert.ToInt32(Math.Round(dok));
                }

        }


        private void button1_Click(object sender, EventArgs e)
        {
            if (filename != "")
            {
                // LastIndexOf returns -1 when there is no separator, so the whole string is kept.
                String targetfilename = filename.Substring(filename.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                // Drops the last four characters, meaning a dot plus a three-letter extension:
                // a.TXT on machine PC1 gives a_PC1.OLV.
                targetfilename = targetfilename.Substring(0, targetfilename.Length - 4) + "_" + Environment.MachineName + ".OLV";
                try
                {
                    System.Net.FtpWebRequest request = (System.Net.FtpWebRequest)System.Net.FtpWebRequest.Create(new Uri(Form1.beallitott_cim("ftpszerver", "ftp://203.0.113.10") + "/uzen/" + targetfilename));
                    // The password of the upload account is the galrarel.ini [param] uzenftpjelszo key.
                    request.Credentials = new System.Net.NetworkCredential("uploader@files.example", Form1.beallitott_cim("uzenftpjelszo", ""));
                    request.Method = System.Net.WebRequestMethods.Ftp.UploadFile;
                    using (var fileStream = File.OpenRead(filename))
                    using (var requestStream = request.GetRequestStream())
                    {
                        fileStream.CopyTo(requestStream);
                        requestStream.Close();
                    }
                    // The response is fetched before the rename below, so the local file is
                    // renamed only after the transfer has finished.
                    var response = (System.Net.FtpWebResponse)request.GetResponse();
                    var ss = response.StatusDescription;
                    response.Close();
                    request = null;
                }
                catch
                {
                    // No receipt went out (server unreachable, file unreadable): the form still
                    // closes, and the message is shown again at the next start.
                    this.Close();
                    return;
                }
                // Removes the last three characters in the full path, so a.TXT becomes a.OLV in
                // the same folder; a failed move is ignored.
                string targetfilename1 = filename.Substring(0, filename.Length - 3) + "OLV";
                try
                {
                    File.Move(filename, targetfilename1);
                }
                catch
                {

                }
            }
            this.Close();
        }
    }
}
