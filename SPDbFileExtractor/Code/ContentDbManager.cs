/*
 * Runs the read queries against a content database. Each method rejects a blank connection string,
 * gets its SQL text from SqlBuilder, opens a new SqlConnection, fills a DataTable and disposes the
 * connection before reading the table; all but VerifyDbVersion then hand the table to an entity
 * mapper. The Guid arguments let a caller walk down the hierarchy from sites to webs, lists,
 * items, item versions and one version's content, each call taking an id from the level above.
 * Only GetItems binds an SQL parameter, because SqlBuilder splices the other ids into the text.
 * VerifyDbVersion is the only method that catches errors.
 */
using SPDbFileExtractor.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using FileVersion = SPDbFileExtractor.Framework.Entities.FileVersion;

namespace SPDbFileExtractor.Code
{
    internal class ContentDbManager
    {
        /// <summary>
        /// True only when the fixed Versions row exists and its Version starts with "14.0":
        /// "14.0.1" passes, "15.0.1" fails. A blank or whitespace string throws before connecting.
        /// A connection that fails to open, such as an unreachable server, throws its own error;
        /// every later failure returns false.
        /// </summary>
        internal static bool VerifyDbVersion(string connectionString)
        {
            if (connectionString == null || connectionString.Trim().Length == 0)
                throw new ArgumentNullException("connectionString");

            string selectQuery = SqlBuilder.GetVersionSelectCommand();

            DataTable versionDataTable = new DataTable();
            // Set to true right after Open returns, and the catch filter reads it, so nothing
            // thrown before that point is caught.
            bool opened = false;

            try
            {
                using (SqlConnection sqlConn = new SqlConnection(connectionString))
                {
                    sqlConn.Open();
                    opened = true;

                    using (SqlDataAdapter sda = new SqlDataAdapter(selectQuery, sqlConn))
                    {
                        sda.Fill(versionDataTable);
                    }
                }

                // An empty result makes Rows[0] throw, which the filtered catch turns into false;
                // a DBNull Version becomes null through the as cast.
                string version = versionDataTable.Rows[0]["Version"] as string;

                if (version == null || version.Trim().Length == 0 || !version.StartsWith("14.0"))
                    return false;

                return true;
            }
            catch when (opened)
            {
                return false;
            }
        }

        /// <summary>
        /// Takes no filter: every site row in the database comes back, with duplicates removed by
        /// the DISTINCT in the query.
        /// </summary>
        internal static List<Site> GetSites(string connectionString)
        {
            if (connectionString == null || connectionString.Trim().Length == 0)
                throw new ArgumentNullException("connectionString");

            string selectQuery = SqlBuilder.BuildSelectSitesCommand();

            DataTable sitesDataTable = new DataTable();
            using (SqlConnection sqlConn = new SqlConnection(connectionString))
            {
                sqlConn.Open();

                using (SqlDataAdapter sda = new SqlDataAdapter(selectQuery, sqlConn))
                {
                    sda.Fill(sitesDataTable);
                }
            }

            return Site.GetCollectionFromTable(sitesDataTable);
        }

        /// <summary>
        /// An unknown siteId makes the query return no rows rather than fail.
        /// </summary>
        internal static List<Web> GetWebs(string connectionString, Guid siteId)
        {
            if (connectionString == null || connectionString.Trim().Length == 0)
                throw new ArgumentNullException("connectionString");

            string selectQuery = SqlBuilder.BuildSelectWebsCommand(siteId);

            DataTable webDataTable = new DataTable();
            using (SqlConnection sqlConn = new SqlConnection(connectionString))
            {
                sqlConn.Open();

                using (SqlDataAdapter sda = new SqlDataAdapter(selectQuery, sqlConn))
                {
                    sda.Fill(webDataTable);
                }
            }

            return Web.GetCollectionFromTable(webDataTable);
        }

        internal static List<Framework.Entities.List> GetLists (string connectionString, Guid webId)
        {
            if (connectionString == null || connectionString.Trim().Length == 0)
                throw new ArgumentNullException("connectionString");

            string selectQuery = SqlBuilder.BuildSelectListsCommand(webId);

            DataTable listsDataTable = new DataTable();
            using(SqlConnection sqlConn = new SqlConnection(connectionString))
            {
                sqlConn.Open();

                using(SqlDataAdapter sda = new SqlDataAdapter(selectQuery, sqlConn))
                {
                    sda.Fill(listsDataTable);
                }
            }

            return Framework.Entities.List.GetCollectionFromTable(listsDataTable);
        }

        internal static List<ListItem> GetItems(string connectionString, Guid listId, string fileNameFilter)
        {
            if (connectionString == null || connectionString.Trim().Length == 0)
                throw new ArgumentNullException("connectionString");

            // The builder decides whether the SQL refers to @fileNameFilterValue or holds a
            // literal NULL, and the parameter is bound below in both cases.
            string selectQuery = SqlBuilder.BuildSelectListItemsCommand(listId, fileNameFilter);

            DataTable listItemsDataTable = new DataTable();
            using (SqlConnection sqlConn = new SqlConnection(connectionString))
            {
                sqlConn.Open();

                using (SqlDataAdapter sda = new SqlDataAdapter(selectQuery, sqlConn))
                {
                    // The parameter is added even when the SQL does not use it. For a filter of "
                    // " the SQL holds NULL, so the whitespace value is sent but ignored and the
                    // list's items come back unfiltered by name. A null filter is sent as DBNull.
                    sda.SelectCommand.Parameters.AddWithValue("@fileNameFilterValue", (object)fileNameFilter ?? DBNull.Value);
                    sda.Fill(listItemsDataTable);
                }
            }

            return ListItem.GetCollectionFromTable(listItemsDataTable);
        }

        /// <summary>
        /// Rows come back newest UIVersion first, as ordered by the SQL.
        /// </summary>
        internal static List<FileVersion> GetItemVersions(string connectionString, Guid itemId)
        {
            if (connectionString == null || connectionString.Trim().Length == 0)
                throw new ArgumentNullException("connectionString");

            string selectQuery = SqlBuilder.BuildSelectItemVersionsCommand(itemId);

            DataTable itemVersionsDataTable = new DataTable();
            using (SqlConnection sqlConn = new SqlConnection(connectionString))
            {
                sqlConn.Open();

                using (SqlDataAdapter sda = new SqlDataAdapter(selectQuery, sqlConn))
                {
                    sda.Fill(itemVersionsDataTable);
                }
            }

            return FileVersion.GetCollectionFromTable(itemVersionsDataTable);
        }

        /// <summary>
        /// version is matched against InternalVersion in AllDocStreams, so callers must pass an
        /// InternalVersion value, not a UIVersion.
        /// </summary>
        internal static FileContent GetItemContent(string connectionString, Guid itemId, int version)
        {
            if (connectionString == null || connectionString.Trim().Length == 0)
                throw new ArgumentNullException("connectionString");

            string selectQuery = SqlBuilder.BuildSelectItemContentCommand(itemId, version);

            DataTable itemContentTable = new DataTable();
            using (SqlConnection sqlConn = new SqlConnection(connectionString))
            {
                sqlConn.Open();

                using (SqlDataAdapter sda = new SqlDataAdapter(selectQuery, sqlConn))
                {
                    sda.Fill(itemContentTable);
                }
            }

            // When no stream matches, the table is empty and GetSingleItemFromTable returns null.
            return FileContent.GetSingleItemFromTable(itemContentTable);
        }
    }
}
