/*
 * Builds the T-SQL text that ContentDbManager runs as plain commands, with no SqlParameter
 * objects. Ids and numbers are written into the text by replacing %{name}% markers in DECLARE
 * lines. A Guid is formatted by ToString and placed inside quotes, giving a UNIQUEIDENTIFIER
 * literal. An int is placed bare, and filter text becomes N'...' or NULL. The column aliases in
 * each query are the exact names the entity classes read from the DataTable, such as List reading
 * 'ItemCount' and FileVersion reading 'ETagVersion'. Renaming an alias without changing the
 * matching reader makes that reader throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SPDbFileExtractor.Framework.Code
{
       /// <summary>
       /// Class that contains SQL statements in string format for various SQL query operations.
       /// </summary>
    public static class SqlBuilder
    {
        /// <summary>
        /// Returns a select statement to retrieve the DB version from the Versions table.
        /// </summary>
        /// <returns></returns>
        public static string GetVersionSelectCommand()
        {
            // VerifyDbVersion reads Rows[0]["Version"] from this result and accepts only text
            // starting with "14.0". If no row matches, Rows[0] throws after the connection is
            // open, and that exception is caught and reported as an unsupported database.
            return @"
                        SELECT Version
                        FROM   [Versions]
                        WHERE  VersionId = '00000000-0000-0000-0000-000000000000';
                    ";
        }

     /// <summary>
     /// Returns a select statement to validate existence of necessary tables for our queries.
     /// </summary>
     /// <returns></returns>
        public static string GetTableValidationCommand()
        {
            // The eight statements run as one batch through ExecuteNonQuery, and their rows are
            // discarded. Only errors matter: a missing table raises an error, which
            // VerifyDbVersion turns into false. TOP 1 keeps each probe to at most one row.
            return @"
                        SELECT TOP 1 * FROM  [Versions];
                        SELECT TOP 1 * FROM  [UserInfo];                        
                        SELECT TOP 1 * FROM  [Sites];
                        SELECT TOP 1 * FROM  [Webs];
                        SELECT TOP 1 * FROM  [AllLists];
                        SELECT TOP 1 * FROM  [AllDocs];
                        SELECT TOP 1 * FROM  [AllUserData];
                        SELECT TOP 1 * FROM  [AllDocStreams];
                    ";
        }

        /// <summary>
        /// Returns a select statement to retrieve all sites.
        /// </summary>
        /// <returns></returns>
        public static string BuildSelectSitesCommand()
        {
            // The LEFT OUTER JOIN keeps sites whose owner has no UserInfo row, giving a null
            // Owner. Matching on both OwnerID and the site id stops a user row from another site
            // with the same tp_ID from being attached.
            return @"
                         SELECT DISTINCT
                                s.Id AS 'SiteId',
                                s.FullUrl AS 'FullUrl',
                                s.TimeCreated AS 'Created',
                                s.PortalName AS 'PortalName',
                                s.PortalURL AS 'PortalUrl',
                                s.HostHeader AS 'HostHeader',
                                ui.tp_Login AS 'Owner'
                         FROM   Sites AS s
                                LEFT OUTER JOIN
                                UserInfo AS ui
                                ON s.OwnerID = ui.tp_ID
                                   AND ui.tp_SiteID = s.Id;
                 ";
        }

        /// <summary>
        /// Returns a select statement to retrieve all webs of the given Site Id.
        /// </summary>
        /// <param name="siteId">Site Id.</param>
        /// <returns></returns>
        public static string BuildSelectWebsCommand(Guid siteId)
        {
            // ToString gives the dashed form, so the marker line becomes, for example, DECLARE
            // @siteId AS UNIQUEIDENTIFIER = '3f2504e0-4f89-11d3-9a0c-0305e82c3301'. The left join
            // keeps webs whose author has no UserInfo row, giving a null CreatedBy.
            return @"
                             DECLARE @siteId AS UNIQUEIDENTIFIER = '%{siteId}%';
                             
                             SELECT DISTINCT
                                    w.Id AS 'WebId',
                                    w.SiteId AS 'SiteId',
                                    w.FullUrl AS 'FullUrl',
                                    w.ParentWebId AS 'ParentWebId',
                                    w.Title AS 'Title',
                                    w.TimeCreated AS 'Created',
                                    ui.tp_Login AS 'CreatedBy'
                             FROM   Webs AS w
                                    LEFT OUTER JOIN
                                    UserInfo AS ui
                                    ON w.Author = ui.tp_ID
                                       AND ui.tp_SiteID = w.SiteId
                             WHERE  w.SiteId = @siteId;
                 ".Replace("%{siteId}%", siteId.ToString());
        }

        /// <summary>
        /// Returns a select statement to retrieve all lists from the given web Id.
        /// </summary>
        /// <param name="webId">Web Id</param>
        /// <returns></returns>
        public static string BuildSelectListsCommand(Guid webId)
        {
            // The UserInfo site is found through a subquery on Webs for the list's web, and only
            // lists with tp_BaseType = 1 are returned. ItemCount uses the same ListId and
            // HasStream = 1 conditions as the items query. That query also needs matching
            // AllUserData and UserInfo rows and may apply name filters, so GetItems can return
            // fewer rows than this count.
            return @"
                             DECLARE @webId AS UNIQUEIDENTIFIER = '%{webId}%';
                             
                             SELECT DISTINCT
                                    lst.tp_ID AS 'ListId',
                                    lst.tp_WebId as 'WebId',
                                    lst.tp_Title AS 'Title',
                                    lst.tp_Description AS 'Description',
                                    tp_Created AS 'Created',
                                    ui.tp_Login AS 'CreatedBy',
                                    (SELECT COUNT(d.Id) from AllDocs d where d.ListId = lst.tp_Id and d.HasStream = 1) as 'ItemCount'
                             FROM   AllLists AS lst
                                    LEFT OUTER JOIN
                                    UserInfo AS ui
                                    ON lst.tp_Author = ui.tp_ID
                                       AND ui.tp_SiteID = (SELECT w.SiteId FROM Webs w WHERE w.Id = lst.tp_WebId)
                             WHERE  lst.tp_WebId = @webId
                                    AND lst.tp_BaseType = 1;
                 ".Replace("%{webId}%", webId.ToString());
        }

        /// <summary>
        /// Returns a select statement for retrieving all list items from the given list Id.
        /// </summary>
        /// <param name="listId">List Id.</param>
        /// <returns></returns>
        public static string BuildSelectListItemsCommand(Guid listId, string fileNameFilter, string dirFilter)
        {
            // Only the list id is substituted here; the two filter markers are still in the text
            // and are filled by the next two statements. Each filter is a contains test through
            // LIKE '%' + filter + '%'. Only quotes are escaped, so % or _ typed in a filter keep
            // their LIKE meaning. An NVARCHAR(250) variable keeps at most 250 characters of a
            // longer filter. The inner joins leave out documents with no AllUserData row or no
            // UserInfo row for the author.
            string sql = @"
                                        DECLARE @listId AS UNIQUEIDENTIFIER = '%{listId}%';
                                        DECLARE @fileNameFilter AS NVARCHAR (250) = %{fileNameFilter}%;
                                        DECLARE @dirFilter AS NVARCHAR (250) = %{dirFilter}%;
                                        
                                        SELECT DISTINCT
                                               d.Id AS 'FileId',
                                               d.WebId AS 'WebId',
                                               d.SiteId AS 'SiteId',
                                               d.DirName AS 'DirName',
                                               d.LeafName AS 'FileName',
                                               d.Size AS 'Size',
                                               d.UIVersion AS 'UIVersion',
                                               d.InternalVersion AS 'InternalVersion',
                                               d.ETagVersion AS 'ETagVersion',
                                               aud.tp_Created AS 'Created',
                                               ui.tp_Login AS 'CreatedBy'
                                        FROM   AllDocs AS d
                                               INNER JOIN
                                               AllUserData AS aud
                                               ON d.Id = aud.tp_DocId
                                               INNER JOIN
                                               UserInfo AS ui
                                               ON aud.tp_Author = ui.tp_ID
                                                  AND ui.tp_SiteID = d.SiteId
                                        WHERE  d.ListId = @listId
                                               AND d.HasStream = 1
                                               AND (@fileNameFilter IS NULL
                                                    OR d.LeafName LIKE '%' + @fileNameFilter + '%')
                                               AND (@dirFilter IS NULL
                                                    OR d.DirName LIKE '%' + @dirFilter + '%');                               
                 ".Replace("%{listId}%", listId.ToString());

            // Blank filters become SQL NULL, which disables that condition; other text becomes a
            // Unicode literal with single quotes doubled, so O'Brien becomes N'O''Brien'.
            sql = sql.Replace("%{fileNameFilter}%", string.IsNullOrWhiteSpace(fileNameFilter) ? "NULL" : "N'" + fileNameFilter.Replace("'", "''") + "'");
            sql = sql.Replace("%{dirFilter}%", string.IsNullOrWhiteSpace(dirFilter) ? "NULL" : "N'" + dirFilter.Replace("'", "''") + "'");
            return sql;
        }

        /// <summary>
        /// SQL statement to retrieve all versions of a list item by Id.
        /// </summary>
        /// <param name="itemId">List Item Id.</param>
        /// <returns></returns>
        public static string BuildSelectItemVersionsCommand(Guid itemId)
        {
            // Each version of the item is gathered into a table variable: every AllDocVersions row
            // for the id plus the AllDocs row. That set is then joined to AllUserData on both doc
            // id and UI version to get the editor and modified time. A version without a matching
            // AllUserData or UserInfo row drops out. Created here is tp_Modified, ETagVersion is
            // tp_Version, and rows come highest UIVersion first. The content query matches on
            // InternalVersion, not UIVersion or ETagVersion, so that is the number from these rows
            // that selects a version's bytes.
            return @"
                                DECLARE @itemId AS UNIQUEIDENTIFIER = '%{itemId}%';
                                
                                DECLARE @itemVersions TABLE (
                                    DocId           UNIQUEIDENTIFIER,
                                    UIVersion       INT             ,
                                    InternalVersion INT             ,
                                    Size            INT             );
                                
                                INSERT INTO @itemVersions
                                SELECT adv.Id,
                                       adv.UIVersion,
                                       adv.InternalVersion,
                                       adv.Size
                                FROM   AllDocVersions AS adv
                                WHERE  adv.Id = @itemId;
                                
                                INSERT INTO @itemVersions
                                SELECT ad.Id,
                                       ad.UIVersion,
                                       ad.InternalVersion,
                                       ad.Size
                                FROM   AllDocs AS ad
                                WHERE  ad.Id = @itemId;
                                
                                SELECT   DISTINCT
                                         aud.tp_DocId AS 'FileId',
                                         aud.tp_Version AS 'ETagVersion',
                                         aud.tp_UIVersion AS 'UIVersion',
                                         iv.InternalVersion as 'InternalVersion',
                                         ad.LeafName AS 'FileName',
                                         ad.DirName AS 'DirName',
                                         aud.tp_Modified AS 'Created',
                                         ui.tp_Login AS 'CreatedBy',
                                         iv.Size AS 'Size'
                                FROM     AllUserData AS aud
                                         INNER JOIN
                                         @itemVersions AS iv
                                         ON aud.tp_DocId = iv.DocId
                                            AND aud.tp_UIVersion = iv.UIVersion
                                         INNER JOIN
                                         AllDocs AS ad
                                         ON aud.tp_DocId = ad.Id
                                         INNER JOIN
                                         UserInfo AS ui
                                         ON aud.tp_Editor = ui.tp_ID
                                            AND ui.tp_SiteID = ad.SiteId
                                ORDER BY aud.tp_UIVersion DESC;
                 ".Replace("%{itemId}%", itemId.ToString());
        }

        /// <summary>
        /// SQL statement to retrieve content of a file for a specific version.
        /// </summary>
        /// <param name="itemId">File or list item Id.</param>
        /// <param name="internalVersion">Internal version of file.</param>
        /// <returns></returns>
        public static string BuildSelectItemContentCommand(Guid itemId, int internalVersion)
        {
            // Returns zero or more AllDocStreams rows for the id and internal version.
            // FileContent.GetSingleItemFromTable returns null for zero rows and the first row
            // otherwise.
            string sql = @"
                                  DECLARE @itemId AS UNIQUEIDENTIFIER = '%{itemId}%';
                                  DECLARE @internalVersion AS INT = %{internalVersion}%;
                                  
                                  SELECT DISTINCT
                                         st.Id AS 'FileId',
                                         st.internalVersion AS 'internalVersion',
                                         st.Content AS 'Content'
                                  FROM   AllDocStreams AS st
                                  WHERE  st.Id = @itemId
                                         AND st.internalVersion = @internalVersion;                                  
                 ".Replace("%{itemId}%", itemId.ToString());

            // The int is written unquoted as an INT literal; for example, 3 gives DECLARE
            // @internalVersion AS INT = 3;.
            return sql.Replace("%{internalVersion}%", internalVersion.ToString());
        }
    }
}
