using SPDbFileExtractor.Framework.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;

namespace SPDbFileExtractor.Framework.Code
{
    /// <summary>
    /// Runs the SqlBuilder queries and maps the results to entities; each call opens its own
    /// connection and disposes it before mapping.
    /// </summary>
    public class ContentDbManager
    {
        /// <summary>
        /// Ensures that provided database is correct version of SharePoint content database.
        /// </summary>
        /// <param name="connectionString">Connection string to database.</param>
        /// <returns>True if verification completes without error; otherwise false. A connection
        /// that fails to open throws its own error.</returns>
        public static bool VerifyDbVersion(string connectionString)
        {
            // Whitespace-only strings are also rejected, though the exception type names a null
            // argument.
            if (string.IsNullOrWhiteSpace(connectionString))
                throw new ArgumentNullException("connectionString");

            string selectCommand = SqlBuilder.GetVersionSelectCommand();
            string validationCommand = SqlBuilder.GetTableValidationCommand();
            DataTable dataTable = new DataTable();
            bool opened = false;
            try
            {
                using (SqlConnection connection = new SqlConnection(connectionString))
                {
                    // The table check runs first so that a database without the expected tables
                    // fails here rather than at the version lookup.
                    connection.Open();
                    opened = true;

                    // Attempt to execute command against the expected tables
                    using (SqlCommand validationSqlCommand = new SqlCommand(validationCommand, connection)) { validationSqlCommand.ExecuteNonQuery(); }

                    // Attempt to verify DB version
                    using (SqlDataAdapter selectAdapter = new SqlDataAdapter(selectCommand, connection)) { selectAdapter.Fill(dataTable); }
                }

                // Throws if the Versions query returns no row; the catch below turns that into a
                // false result.
                string version = dataTable.Rows[0]["Version"] as string;
                // Only versions starting with "14.0" are accepted; for example "14.0.4762.1000"
                // passes and "15.0.4420.1017" fails.
                if (string.IsNullOrWhiteSpace(version) || !version.StartsWith("14.0"))
                {
                    ConnectionManager.ConnectionValid = false;
                    return false;
                }
                else
                {
                    ConnectionManager.ConnectionValid = true;
                    return true;
                }
            }
            catch when (opened)
            {
                // A failure once connected, such as a missing table, is reported as an
                // unsupported database; a login error or unreachable server is not caught.
                ConnectionManager.ConnectionValid = false;
                return false;
            }
        }


        /// <summary>
        /// Returns collection of sites for current connectionstring.
        /// </summary>
        /// <param name="connectionString">Connection string of content db.</param>
        /// <returns>Collection of Sites.</returns>
        public static List<Site> GetSites(string connectionString)
        {
            if (string.IsNullOrWhiteSpace(connectionString))
                throw new ArgumentNullException("connectionString");

            // The query returns every site in the database with no filter.
            string CommandString = SqlBuilder.BuildSelectSitesCommand();
            DataTable dt = new DataTable();

            using (SqlConnection con = new SqlConnection(connectionString))
            {
                con.Open();
                using (SqlDataAdapter adapter = new SqlDataAdapter(CommandString, con)) { adapter.Fill(dt); }

            }

            // An empty result gives an empty list, not null.
            return Site.GetCollectionFromTable(dt);
        }

        /// <summary>
        /// Returns collection of webs for provided connection string and site id.
        /// </summary>
        /// <param name="connectionString">Connection string to db.</param>
        /// <param name="siteId">ID of site to retrieve webs for.</param>
        /// <returns>Collection of Webs.</returns>
        public static List<Web> GetWebs(string connectionString, Guid siteId)
        {
            if (string.IsNullOrWhiteSpace(connectionString))
                throw new ArgumentNullException("connectionString");

            string CommandString = SqlBuilder.BuildSelectWebsCommand(siteId);
            DataTable dt = new DataTable();

            using (SqlConnection con = new SqlConnection(connectionString))
            {
                con.Open();
                using (SqlDataAdapter adapter = new SqlDataAdapter(CommandString, con)) { adapter.Fill(dt); }
            }

            return Web.GetCollectionFromTable(dt);
        }

        /// <summary>
        /// Returns collection of lists inside provided web.
        /// </summary>
        /// <param name="connectionString">Connection string to database.</param>
        /// <param name="webId">ID of web to retrieve lists of.</param>
        /// <returns>Collections of Lists.</returns>
        public static List<List> GetLists(string connectionString, Guid webId)
        {
            if (string.IsNullOrWhiteSpace(connectionString))
                throw new ArgumentNullException("connectionString");

            // The query returns only lists whose base type is 1.
            string CommandString = SqlBuilder.BuildSelectListsCommand(webId);
            DataTable dt = new DataTable();

            using (SqlConnection con = new SqlConnection(connectionString))
            {
                con.Open();
                using (SqlDataAdapter adapter = new SqlDataAdapter(CommandString, con)) { adapter.Fill(dt); }
            }

            return List.GetCollectionFromTable(dt);
        }

        /// <summary>
        /// Returns collection lists items from provided list Id.
        /// </summary>
        /// <param name="connectionString">Connection string to database.</param>
        /// <param name="listId">ID of list to retrieve items of.</param>
        /// <returns>Collection of List Items.</returns>
        public static List<ListItem> GetItems(string connectionString, Guid listId, string fileNameFilter, string dirFilter)
        {
            if (string.IsNullOrWhiteSpace(connectionString))
                throw new ArgumentNullException("connectionString");

            // Only rows that have a stream are returned, so folders and items without content are
            // left out.
            string CommandString = SqlBuilder.BuildSelectListItemsCommand(listId, fileNameFilter, dirFilter);
            DataTable dt = new DataTable();

            using (SqlConnection con = new SqlConnection(connectionString))
            {
                con.Open();
                using (SqlDataAdapter adapter = new SqlDataAdapter(CommandString, con)) { adapter.Fill(dt); }
            }

            return ListItem.GetCollectionFromTable(dt);
        }

        /// <summary>
        /// Returns a collection of all versions for provided file Id.
        /// </summary>
        /// <param name="connectionString">Connection strong to database to retrieve version data from.</param>
        /// <param name="itemId">ID of file in database to retrieve versions of.</param>
        /// <returns>Collection of FileVersion.</returns>
        public static List<FileVersion> GetItemVersions(string connectionString, Guid itemId)
        {
            if (string.IsNullOrWhiteSpace(connectionString))
                throw new ArgumentNullException("connectionString");

            // Versions come back newest first, ordered by UI version.
            string CommandString = SqlBuilder.BuildSelectItemVersionsCommand(itemId);
            DataTable dt = new DataTable();

            using (SqlConnection con = new SqlConnection(connectionString))
            {
                con.Open();
                using (SqlDataAdapter adapter = new SqlDataAdapter(CommandString, con)) { adapter.Fill(dt); }
            }

            return FileVersion.GetCollectionFromTable(dt);
        }

        /// <summary>
        /// Returns a file content for specific version.
        /// </summary>
        /// <param name="connectionString">Connection string to database to retrieve file data from.</param>
        /// <param name="itemId">ID of file in database.</param>
        /// <param name="version">Verson of file content to retrieve.</param>
        /// <returns>FileContent</returns>
        public static FileContent GetItemContent(string connectionString, Guid itemId, int version)
        {
            if (string.IsNullOrWhiteSpace(connectionString))
                throw new ArgumentNullException("connectionString");

            string CommandString = SqlBuilder.BuildSelectItemContentCommand(itemId, version);
            DataTable dt = new DataTable();

            using (SqlConnection con = new SqlConnection(connectionString))
            {
                con.Open();
                using (SqlDataAdapter adapter = new SqlDataAdapter(CommandString, con)) { adapter.Fill(dt); }
            }

            // Returns null when no stream row matches the id and version.
            return FileContent.GetSingleItemFromTable(dt);
        }
    }
}
