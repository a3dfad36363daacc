/*
 * Holds the process-wide connection string and a validity flag, and SetupConnection fills them
 * from the data connection dialog, which is restricted to SQL Server. A choice is accepted only if
 * its connection string names a database and ContentDbManager.VerifyDbVersion passes it; only then
 * is ConnectionString replaced. On cancel or rejection only the flag is cleared, so the earlier
 * string stays. An exception from the dialog or verification, such as a server that cannot be
 * reached, is shown in an error box and leaves the flag unchanged.
 */
using Microsoft.Data.ConnectionUI;
using System;
using System.Linq;
using System.Windows.Forms;

namespace SPDbFileExtractor.Framework.Code
{
    public static class ConnectionManager
    {
        private static string _connectionString;
        private static bool _connectionValid;

        public static string ConnectionString
        {
            get { return _connectionString; }
            set { _connectionString = value; }
        }

        public static bool ConnectionValid
        {
            get { return _connectionValid; }
            set { _connectionValid = value; }
        }

        public static void SetupConnection()
        {
            try
            {
                using (DataConnectionDialog dcd = new DataConnectionDialog())
                {
                    dcd.DataSources.Add(DataSource.SqlDataSource);
                    if (DataConnectionDialog.Show(dcd) == DialogResult.OK)
                    {
                        // Case-sensitive substring test on the connection string, so a database
                        // chosen under any other key spelling is rejected here before any query
                        // runs.
                        if (dcd.ConnectionString == null || !dcd.ConnectionString.Contains("Initial Catalog"))
                        {
                            ConnectionValid = false;
                            Utils.ShowWinFormError("You must select a content database before continuing.");
                            return;
                        }
                        bool dbValid = ContentDbManager.VerifyDbVersion(dcd.ConnectionString);
                        if (!dbValid)
                        {
                            ConnectionValid = false;
                            Utils.ShowWinFormError("Selected DB is not content DB or is incorrect version.");
                            return;
                        }
                        else
                        {
                            ConnectionValid = true;
                            // The string is stored only after verification, so ConnectionString
                            // changes only when the flag ends up true.
                            ConnectionString = dcd.ConnectionString;
                        }
                    }
                    else
                    {
                        ConnectionValid = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Utils.ShowWinFormError(ex);
            }
        }
    }
}
