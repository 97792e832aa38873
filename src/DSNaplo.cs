using System;
using System.Data;

namespace galrarel
{
    /// <summary>
    /// The log data set. dtMonitor holds one row per sent, faulty or converted invoice and is
    /// stored in monitor.xml (WriteXml with the schema, read back with ReadXml). Every column of
    /// dtMonitor is a string except ID (Int32, numbered automatically) and rendezve (Boolean,
    /// null until the user ticks it). dtNaplo is only constructed; none of its columns is used.
    /// </summary>
    public partial class DSNaplo : DataSet
    {
        private dtMonitorDataTable tabledtMonitor;

        public DSNaplo()
        {
            DataSetName = "DSNaplo";
            tabledtMonitor = new dtMonitorDataTable();
            Tables.Add(tabledtMonitor);
        }

        public dtMonitorDataTable dtMonitor
        {
            get
            {
                return tabledtMonitor;
            }
        }

        public class dtNaploDataTable : DataTable
        {
            public dtNaploDataTable()
            {
                TableName = "dtNaplo";
            }
        }

        /// <summary>
        /// A typed table, so CopyToDataTable can copy it. Column names are the ones monitor.xml
        /// and every Select filter use; ID is filled by the table, never by the code.
        /// </summary>
        public class dtMonitorDataTable : TypedTableBase<dtMonitorRow>
        {
            public dtMonitorDataTable()
            {
                TableName = "dtMonitor";
                DataColumn columnID = new DataColumn("ID", typeof(int));
                columnID.AutoIncrement = true;
                columnID.AllowDBNull = false;
                Columns.Add(columnID);
                foreach (string nev in new string[] { "adoszam", "datum", "softname", "softid", "cegkod", "rid", "kuldes", "trszam",
                                                      "szamla", "operation", "teljesites", "keltezes", "tetel", "xmlfile", "hfile", "status", "uzenet" })
                {
                    Columns.Add(new DataColumn(nev, typeof(string)));
                }
                Columns.Add(new DataColumn("rendezve", typeof(bool)));
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new dtMonitorRow(builder);
            }

            protected override Type GetRowType()
            {
                return typeof(dtMonitorRow);
            }
        }

        public class dtMonitorRow : DataRow
        {
            internal dtMonitorRow(DataRowBuilder rb) : base(rb)
            {
            }
        }
    }
}
