/*
 * Lets the user pick a SQL Server connection in a dialog, accepts it only when it names a database
 * and passes the content database version check, and publishes the outcome through two static
 * properties that the rest of the program reads. ConnectionString changes only on full success, so
 * a rejected or cancelled choice leaves the earlier string in place while ConnectionValid turns
 * false.
 */
using Microsoft.Data.ConnectionUI;
using System;

namespace SPDbFileExtractor.Code
{
    internal static class ConnectionManager
    {
        #region Properties

        private static string connectionString;
        /// <summary>
        /// Read by Utils.SaveRequestedFile when it fetches file content; it stays null until
        /// SetupConnection first succeeds.
        /// </summary>
        internal static string ConnectionString
        {
            get { return ConnectionManager.connectionString; }
            set { ConnectionManager.connectionString = value; }
        }

        private static bool connectionValid;
        internal static bool ConnectionValid
        {
            get { return ConnectionManager.connectionValid; }
            set { ConnectionManager.connectionValid = value; }
        }

        #endregion

        internal static void SetupConnection()
        {
            try
            {
                using (DataConnectionDialog dcd = new DataConnectionDialog())
                {
                    dcd.DataSources.Add(DataSource.SqlDataSource);

                    if (DataConnectionDialog.Show(dcd) == System.Windows.Forms.DialogResult.OK)
                    {
                        // Contains is an ordinal, case-sensitive check, so a string holding only a
                        // lowercase "initial catalog" is rejected just like one that names no
                        // database.
                        if(dcd.ConnectionString == null || !dcd.ConnectionString.Contains("Initial Catalog"))
                        {
                            ConnectionValid = false;
                            Utils.ShowError("You must select database before continuing.");
                        }
                        else
                        {
                            // An unreachable server or a refused login throws, and the catch below
                            // shows its error.
                            bool validDbVersion = ContentDbManager.VerifyDbVersion(dcd.ConnectionString);
                            if (!validDbVersion)
                            {
                                ConnectionValid = false;
                                Utils.ShowError("Invalid version of content database.");
                            }
                            else
                            {
                                ConnectionValid = true;
                                ConnectionString = dcd.ConnectionString;
                            }
                        }
                    }
                    else
                    {
                        ConnectionValid = false;
                    }
                }
            }
            catch (Exception e)
            {
                // An exception leaves both properties as they were, including a ConnectionValid of
                // true from an earlier success.
                Utils.ShowError(e);
            }
        }
    }
}
