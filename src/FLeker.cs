/*
 * Builds a filtered listing from monthly log files under a root folder and prints it. On load the
 * tax-number combo is filled with the names of the root's subfolders. The list button reads each
 * month's log through a temporary copy and groups each header line with its two-space continuation
 * lines into one record. It keeps records whose header contains the selected tax number, match the
 * chosen type and fall in either the date range or contain the invoice number, then writes them to
 * the output file and shows them. The kept lines stay in szurtSorok, which the print button pages
 * through with PrintPage, so listing has to run before printing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace galrarel
{
    public partial class FLeker : Form
    {
        /// <summary>
        /// Joined to file names with plain concatenation, e.g. root + "galrarel_" + month + ".txt",
        /// so it needs a trailing separator for the files to land inside the folder.
        /// </summary>
        string mRootPath;

        public FLeker(string mrp)
        {
            InitializeComponent();
            mRootPath = mrp;           
        }
        /// <summary>
        /// Shared between the two buttons: button1_Click refills it and PrintPage reads it,
        /// starting at index mSzurtInit.
        /// </summary>
        private List<string> szurtSorok = new List<string>();

        private void FLeker_Load(object sender, EventArgs e)
        {
            // Only the last path segment of each subfolder goes into the combo, e.g. "root/x1"
            // becomes "x1".
            string[] directories = Directory.GetDirectories(mRootPath);
            // Setting Checked raises rbIdoszak_CheckedChanged, which enables the date pickers and
            // disables the invoice box.
            rbIdoszak.Checked = true;
            dtp1.Value = DateTime.Now.Date;
            mAdoszam = string.Empty;
            mSzurtInit = 0;
            foreach (var item in directories)
            {
                cbAdoszam.Items.Add(item.Substring(item.LastIndexOf(Path.DirectorySeparatorChar) + 1));
            }

            if (cbAdoszam.Items.Count > 0)
            {
                // Setting Text raises cbAdoszam_TextChanged, which copies the value into mAdoszam.
                cbAdoszam.Text = cbAdoszam.Items[0].ToString();
            }
        }
        /// <summary>
        /// The zero-padded, fixed-width stamp makes string comparison of its prefixes follow date
        /// order, which the month loop in button1_Click relies on.
        /// </summary>
        public string idobelyeg(DateTime datum)
        {
            return string.Format("{0:yyyyMMddHHmmss}", datum);
        }
        private void button1_Click(object sender, EventArgs e)

        {
            if (mAdoszam == null)
            {
                return;
            }
            var lines = new List<string>();
            sElem elem;
            string mSzuresSzamla = textSzamla.Text.ToString();
            string mOutput = mRootPath + tbOutput.Text.ToString();
            // idobelyeg returns yyyyMMddHHmmss, so the first six characters are year and month
            // (yyyyMM). A period reads the log of every month from dtp1 to dtp2, an invoice number
            // the current month's log.
            DateTime mHonap = rbIdoszak.Checked ? dtp1.Value : DateTime.Now;
            string mUtolsoHonap = idobelyeg(rbIdoszak.Checked ? dtp2.Value : DateTime.Now).Substring(0, 6);
            var mSorok = new List<string>();
            // If dtp1's month is later than dtp2's, no file is read. AddMonths clamps the day (31
            // into a 30-day month becomes 30), so each step still lands in the next calendar
            // month.
            for (; idobelyeg(mHonap).Substring(0, 6).CompareTo(mUtolsoHonap) <= 0; mHonap = mHonap.AddMonths(1))
            {
                string datestamp = idobelyeg(mHonap).Substring(0, 6);
                string mInput = mRootPath + "galrarel_" + datestamp + ".txt";
                string mInput_tmp = mRootPath + "dvanv_" + datestamp + ".tmp";
                // Removing any leftover copy first keeps File.Copy, which does not overwrite an
                // existing target, from throwing.
                File.Delete(mInput_tmp);
                if (File.Exists(mInput))
                {
                    File.Copy(mInput, mInput_tmp);
                    mSorok.AddRange(File.ReadAllLines(mInput_tmp));
                    File.Delete(mInput_tmp);
                }
            }
            // Old results are cleared even when no log lines were read, so a later print shows
            // only the page header.
            szurtSorok.Clear();
            rtbNaplo.Clear();
            if (mSorok.Count > 0)
            {
                string mTipus;
                bool mAddLine;
                var mText = mSorok.ToArray();
                int mI = 0;

                mTipus = string.Empty;
                while (mI < mText.Length)
                {
                    var item = mText[mI];
                    lines.Clear();
                    // Every field is reset on each pass, so a record never inherits the header,
                    // date or lines of the one before it.
                    elem.szoveg = lines.ToArray();
                    elem.datum = DateTime.Now;
                    elem.tipus = string.Empty;
                    elem.fosor = string.Empty;

                    mTipus = string.Empty;
                    if (item.Contains("- F -") || item.Contains("TOKEN") || item.Contains("internet") || item.Contains("- L -") || item.Contains("Internet"))
                    {
                        // The date comes from the text before the first " -": characters 0-3 are
                        // the year, 5-6 the month and 8-9 the day. Unparsable parts fall back to
                        // today's parts, and an impossible date such as month 13 falls back to
                        // DateTime.Now.
                        string txt = item.Substring(0, item.IndexOf(" -"));
                        string eves = txt.Substring(0, 4);
                        string honap = txt.Substring(5, 2);
                        string nap = txt.Substring(8, 2);
                        int ieves;
                        int ihonap;
                        int inap;
                        try
                        {
                            ieves = Convert.ToInt32(eves);
                            ihonap = Convert.ToInt32(honap);
                            inap = Convert.ToInt32(nap);
                        }
                        catch
                        {
                            ieves = DateTime.Now.Year;
                            ihonap = DateTime.Now.Month;
                            inap = DateTime.Now.Day;
                        }
                        DateTime datum;
                        try
                        {
                            datum = new DateTime(ieves, ihonap, inap);
                        }
                        catch
                        {
                            datum = DateTime.Now;
                        }
                        elem.fosor = item;
                        elem.datum = datum;
                    }
                    if (item.Contains("- F -") || item.Contains("TOKEN") || item.Contains("internet"))
                    {
                        elem.tipus = "f";
                        mTipus = "f";
                    }
                    // This test runs after the "f" test, so a line that matches both kinds of
                    // marker ends up with type "l".
                    if (item.Contains("- L -") || item.Contains("Internet"))
                    {
                        elem.tipus = "l";
                        mTipus = "l";
                    }
                    // A header line starts a record made of itself and its continuation lines. Any
                    // other line is skipped on its own.
                    if (mTipus != string.Empty)
                    {
                        lines.Add(item);
                        mI++;
                        // Continuation lines start with two spaces. The first line without them is
                        // left for the outer loop as the next record.
                        while (mI < mText.Length)
                        {
                            item = mText[mI];
                            if (!(item.StartsWith("  ")))
                            {
                                break;
                            }
                            lines.Add(item);
                            mI++;
                        }
                        elem.szoveg = lines.ToArray();
                    }
                    else
                    {
                        mI++;
                    }
                    if (mTipus != string.Empty)
                    {
                        // "Mindkettő" accepts both types. The tax number is matched as a substring
                        // of the header line only.
                        mAddLine = false;

                        if (rbFeladasok.Checked || rbMindketto.Checked)
                        {
                            if (mTipus == "f")
                            {
                                if (elem.fosor.Contains(mAdoszam))
                                {
                                    mAddLine = true;
                                }
                            }
                        }
                        if (rbLekerdezesek.Checked || rbMindketto.Checked)
                        {
                            if (mTipus == "l")
                            {
                                if (elem.fosor.Contains(mAdoszam))
                                {
                                    mAddLine = true;
                                }
                            }
                        }

                        // In invoice mode the number may appear in any line of the record, header
                        // included, and the date range is ignored.
                        if (rbSzamla.Checked)
                        {
                            if (elem.szoveg.Any(s => s.Contains(mSzuresSzamla)) && mAddLine)
                            {
                                foreach (var item1 in elem.szoveg)
                                {
                                    szurtSorok.Add(item1);
                                }

                            }
                        }
                        else
                        {
                            // Both ends are inclusive and compared as full DateTime values,
                            // including the pickers' time of day. elem.datum is at midnight unless
                            // a fallback used DateTime.Now.
                            if (elem.datum >= dtp1.Value && elem.datum <= dtp2.Value && mAddLine)
                            {
                                foreach (var item1 in elem.szoveg)
                                {
                                    szurtSorok.Add(item1);
                                }
                            }
                        }
                    }
                }
                if (szurtSorok.Count > 0)
                {
                    // Overwrites any existing output file, then shows exactly what was written.
                    File.WriteAllLines(mOutput, szurtSorok);
                    rtbNaplo.Text = System.IO.File.ReadAllText(mOutput);
                }
            }
        }
        /// <summary>
        /// mSzurtInit indexes the next line of szurtSorok to print and carries over between
        /// PrintPage calls. mOldalszam is the page number drawn in the header.
        /// </summary>
        int mSzurtInit = 0;
        int mOldalszam= 0;
        public void PrintPage(object o, PrintPageEventArgs e)
        {
            System.Drawing.RectangleF Margins = e.MarginBounds;
            RectangleF cim = new RectangleF();
            int mOldal = 150;
            // Half of the total horizontal margin. With A4 width 827 and margin width 727 it is
            // 50, so text starts at the left margin.
            float mKozep = (e.PageBounds.Size.Width - e.MarginBounds.Size.Width) / 2;
            cim.Location = new PointF(250, 50);
            System.Drawing.Graphics graph = e.Graphics;
            Font betu = new Font("Calibri", 10);
            Font cimbetu = new Font("Calibri", 25);
            Font labbetu = new Font("Calibri", 8);

            graph.DrawString(DateTime.Now.Date.ToString(), betu, Brushes.Black, mKozep, e.PageBounds.Top + 25);
            e.Graphics.DrawString("Oldalszám :" + mOldalszam.ToString(), betu, Brushes.Black, e.PageBounds.Size.Width - 180, e.PageBounds.Top + 25);
            e.Graphics.DrawString("NAV adatszolgáltatás", cimbetu, Brushes.Black, cim);
            e.Graphics.DrawString("Adószám:" + mAdoszam, betu, Brushes.Black, mKozep, 100);
            if (rbIdoszak.Checked)
            {
                e.Graphics.DrawString("Időszak: " + dtp1.Value.ToString() + " - " + dtp2.Value.ToString(), betu, Brushes.Black, 180, 100);
            }
            else
            {
                e.Graphics.DrawString("Számlaszám: " + textSzamla.Text.ToString(), betu, Brushes.Black, 180, 100);
            }
            Pen blackPen = new Pen(Color.Black);
            PointF firstPoint = new PointF(mKozep, 120);
            PointF secondPoint = new PointF(mKozep + e.MarginBounds.Width, 120);
            e.Graphics.DrawLine(blackPen, firstPoint, secondPoint);
            blackPen.Dispose();
            // Stops at the page bottom or when every line is printed, whichever comes first.
            // mSzurtInit keeps the position for the next page.
            while (mOldal < Margins.Height- 20 && mSzurtInit <= szurtSorok.Count-1)
            {
                e.Graphics.DrawString(szurtSorok[mSzurtInit], betu, Brushes.Black, mKozep, mOldal);
                mOldal += 13;
                mSzurtInit++;
            }
            e.Graphics.DrawString("Minta Fejlesztő Bt.", labbetu, Brushes.Black, e.PageBounds.Size.Width - 200, e.PageBounds.Size.Height - 60);
            betu.Dispose();
            cimbetu.Dispose();
            labbetu.Dispose();
            // HasMorePages makes the PrintDocument call PrintPage again for the remaining lines.
            if (mSzurtInit < szurtSorok.Count)
            {
                e.HasMorePages = true;
            }
            else
            {
                e.HasMorePages = false;
            }
            // Incremented after drawing, so the next page shows the following number.
            // button2_Click starts the count at 1.
            mOldalszam++;
        }
        string mAdoszam;
        string FileName;

        private void cbAdoszam_TextChanged(object sender, EventArgs e)
        {
            // Follows the combo text as typed, including values that are not among the listed
            // folders.
            mAdoszam = cbAdoszam.Text.ToString();
        }

        private void rbIdoszak_CheckedChanged(object sender, EventArgs e)
        {
            // Period mode: the date pickers drive the filter and the invoice box is unused.
            textSzamla.Enabled = false;
            dtp1.Enabled = true;
            dtp2.Enabled = true;
        }

        private void rbSzamla_CheckedChanged(object sender, EventArgs e)
        {
            // Invoice mode: button1_Click reads the current month's log and filters on textSzamla
            // instead of dates.
            textSzamla.Enabled = true;
            dtp1.Enabled = false;
            dtp2.Enabled = false;
        }
        private void MeasureStringMin(PaintEventArgs e)
        {
            string mText = "Measure String";
            Font f = new Font("Arial", 16);
            SizeF size = new SizeF();
            size = e.Graphics.MeasureString(mText, f);
            e.Graphics.DrawRectangle(new Pen(Color.Red, 1), 0, 0, size.Width, size.Height);
            e.Graphics.DrawString(mText, f, Brushes.Black, new PointF(0, 0));
        }
        private void button2_Click(object sender, EventArgs e)
        {
            FileName = rtbNaplo.Text.ToString();
            PrintDocument documento = new PrintDocument();
            documento.DocumentName = "NAV adatszolgáltatás";
            // Resetting the cursor and page number lets the same listing be printed again from its
            // first line as page 1.
            mSzurtInit = 0;
            mOldalszam = 1;
            PrintDialog ssp_print_dialog = new PrintDialog();
            if (ssp_print_dialog.ShowDialog() == DialogResult.OK)
            {
                Margins margins = new Margins(50, 50, 50, 50);
                documento.PrinterSettings = ssp_print_dialog.PrinterSettings;
                // The handler is attached only after the dialog is confirmed and detached after
                // Print returns, so each document drives PrintPage only for its own job.
                documento.PrintPage += new PrintPageEventHandler(PrintPage);
                documento.DefaultPageSettings.Margins = margins;
                // A printer that offers no A4 size prints on its own default paper. Mono
                // reports a CUPS printer's A4 as Kind Custom, so the name counts too.
                PaperSize psize = ssp_print_dialog.PrinterSettings.PaperSizes.Cast<PaperSize>().FirstOrDefault(size => size.Kind == PaperKind.A4 || size.PaperName == "A4");
                if (psize != null)
                {
                    documento.DefaultPageSettings.PaperSize = psize;
                }
                documento.Print();
                documento.PrintPage -= new PrintPageEventHandler(PrintPage);
            }
            documento.Dispose();
        }
        /// <summary>
        /// One log record: tipus is "f" or "l", fosor is the header line, datum is the date parsed
        /// from it, and szoveg holds the header followed by its continuation lines.
        /// </summary>
        struct sElem
        {
            public string tipus;
            public string fosor;
            public DateTime datum;
            public string[] szoveg;
        }
    }
}
