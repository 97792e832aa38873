/*
 * Checks two parts of the program in isolation. TSzamla reads one queue file and sorts it as
 * NORMAL, ANNUL or ERROR, filling the invoice number, dates, supplier, operation and software data
 * from elements and the leading comment. The DSNaplo monitor table is written with its schema and
 * read back, and the test checks the null rendezve value and the IDs of new rows. Each test uses
 * its own random temporary path.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Xunit;

namespace galrarel.Tests
{
    public class TSzamlaTests
    {
        /// <summary>
        /// Writes xml to dir/nev and returns the full path that the TSzamla constructor takes.
        /// </summary>
        private static string Fajl(string dir, string nev, string xml)
        {
            string path = Path.Combine(dir, nev);
            File.WriteAllText(path, xml);
            return path;
        }

        [Fact]
        public void Queue_files_are_sorted_into_normal_annul_and_error()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            // The shape offxml2online writes: default data namespace, base: tax number, the comment first.
            string szamla = Fajl(dir, "sz_1.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
                "<InvoiceData xmlns=\"http://schemas.nav.gov.hu/OSA/3.0/data\" xmlns:base=\"http://schemas.nav.gov.hu/OSA/3.0/base\">" +
                "<!--NAV2016: KONVERTÁLÁS;\nsoftwareName:Szla\n;softwareId:ABC123ZZZZZZZZZZZZ\n;softwareOperation:LOCAL_SOFTWARE\n;softwareMainVersion:2.1" +
                "\n;softwareDevName:Fejlesztő\n;softwareDevContact:x@x.example\n;softwareDevCountryCode:HU\n;softwareDevTaxNumber:\n;cegkod:07\n;operation:STORNO-->" +
                "<invoiceNumber>SZ-2024/2</invoiceNumber><invoiceIssueDate>2024-03-05</invoiceIssueDate><invoiceMain><invoice>" +
                "<invoiceReference><originalInvoiceNumber>SZ-2024/1</originalInvoiceNumber><modifyWithoutMaster>false</modifyWithoutMaster></invoiceReference>" +
                "<invoiceHead><supplierInfo><supplierTaxNumber><base:taxpayerId>12345678</base:taxpayerId><base:vatCode>2</base:vatCode></supplierTaxNumber></supplierInfo>" +
                "<invoiceDetail><invoiceDeliveryDate>2024-03-01</invoiceDeliveryDate></invoiceDetail></invoiceHead></invoice></invoiceMain></InvoiceData>");
            string annul = Fajl(dir, "an_1.xml", "<InvoiceAnnulment xmlns=\"http://schemas.nav.gov.hu/OSA/3.0/annul\"><annulmentReference>SZ-2024/1</annulmentReference>" +
                "<annulmentTimestamp>2024-03-06T10:00:00.000Z</annulmentTimestamp><annulmentCode>ERRATIC_DATA</annulmentCode></InvoiceAnnulment>");

            // The dates are turned from yyyy-MM-dd into yyyy.MM.dd, for example 2024-03-05 into
            // 2024.03.05. operation comes from the comment's STORNO, and Szamlazo keeps only the
            // taxpayerId, without the vatCode.
            TSzamla sz = new TSzamla(szamla);
            Assert.Equal(TSzamla.SendTipus.NORMAL, sz.tipus);
            Assert.Equal("SZ-2024/2", sz.szamlaszam);
            Assert.Equal("STORNO", sz.operation);
            Assert.Equal("2024.03.05", sz.kelte);
            Assert.Equal("2024.03.01", sz.telj);
            Assert.Equal("SZ-2024/1", sz.eredetiszamla);
            Assert.True(sz.eredetisend);
            Assert.Equal("12345678", sz.Szamlazo);
            // The empty softwareDevTaxNumber in the comment shows up as an empty field between HU
            // and 07.
            Assert.Equal("Szla|ABC123ZZZZZZZZZZZZ|LOCAL_SOFTWARE|2.1|HU||07", string.Join("|", sz.softName, sz.softId, sz.softOperation, sz.softVersion, sz.softDevCoutryCode, sz.softDevTaxNumber, sz.cegkod));
            // base64 holds the whole file's bytes unchanged, comment and declaration included.
            Assert.Equal(File.ReadAllBytes(szamla), Convert.FromBase64String(sz.base64));
            Assert.Empty(sz.hibalista);

            // For an annulment both the invoice number and the original invoice number come from
            // annulmentReference, kelte from the date part of annulmentTimestamp, and Szamlazo
            // stays empty.
            TSzamla an = new TSzamla(annul);
            Assert.Equal(TSzamla.SendTipus.ANNUL, an.tipus);
            Assert.Equal("ANNUL", an.operation);
            Assert.Equal("SZ-2024/1", an.szamlaszam);
            Assert.Equal("SZ-2024/1", an.eredetiszamla);
            Assert.Equal("2024.03.06", an.kelte);
            Assert.Equal("", an.Szamlazo);

            // A cut-off file, the converter's "no invoice" placeholder and a missing file never throw.
            foreach (string rossz in new[] { Fajl(dir, "cut.xml", "<InvoiceData><invoiceNumber>X"),
                                             Fajl(dir, "ph.xml", "<Invoice><invoiceNumber>ismeretlen</invoiceNumber></Invoice>"),
                                             Path.Combine(dir, "nincs.xml") })
            {
                // The cut-off file, the placeholder invoice and the missing file all give ERROR
                // with a non-empty first error entry and an empty invoice number.
                TSzamla h = new TSzamla(rossz);
                Assert.Equal(TSzamla.SendTipus.ERROR, h.tipus);
                Assert.NotEmpty(h.hibalista[0]);
                Assert.Equal("", h.szamlaszam);
            }
        }

        [Fact]
        public void Monitor_xml_written_with_schema_reads_back_with_null_rendezve_and_fresh_ids()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            DSNaplo ds = new DSNaplo();
            // Two HIBA rows are written, one with rendezve left unset and one with rendezve true.
            foreach (bool? rendezve in new bool?[] { null, true })
            {
                DataRow dr = ds.dtMonitor.NewRow();
                dr["szamla"] = "SZ-1";
                dr["kuldes"] = "HIBA";
                if (rendezve != null) dr["rendezve"] = rendezve;
                ds.dtMonitor.Rows.Add(dr);
            }
            ds.AcceptChanges();
            // WriteSchema stores the column types with the data, so the reread table gets rendezve
            // as a boolean and ID as an int.
            ds.dtMonitor.WriteXml(path, XmlWriteMode.WriteSchema);

            DSNaplo betolt = new DSNaplo();
            betolt.dtMonitor.ReadXml(path);
            // Only the unset row matches: the true row fails both rendezve=0 and rendezve is NULL.
            DataRow[] hibas = betolt.dtMonitor.Select("(status='ABORTED' or kuldes='HIBA') and (rendezve=0 or rendezve is NULL)");
            Assert.Single(hibas);
            Assert.Equal(DBNull.Value, hibas[0]["rendezve"]);
            DataRow uj = betolt.dtMonitor.NewRow();
            betolt.dtMonitor.Rows.Add(uj);
            // Three distinct IDs show that the new row's ID does not repeat either of the two IDs
            // read from the file.
            Assert.Equal(3, betolt.dtMonitor.Rows.Cast<DataRow>().Select(r => (int)r["ID"]).Distinct().Count());
        }
    }
}
