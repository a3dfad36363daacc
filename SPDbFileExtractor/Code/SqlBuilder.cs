/*
 * Produces the T-SQL text for each content database read. Ids are inserted by a plain string
 * Replace of %{name}% markers inside DECLARE lines, and Guid.ToString gives the 36-character
 * hyphenated form that SQL Server converts to UNIQUEIDENTIFIER, so each result is a complete batch
 * needing no parameters. The file name filter is the exception: its marker becomes either a
 * reference to @fileNameFilterValue, which the caller binds, or the literal NULL. Column aliases
 * are the names that reading code looks up, as VerifyDbVersion does with Version and FileContent
 * does with FileId, InternalVersion and Content, so renaming one here needs the same change there.
 */
using System;

namespace SPDbFileExtractor.Code
{
    internal static class SqlBuilder
    {
        /// <summary>
        /// The text has no marker and takes no input; VerifyDbVersion reads the Version column of
        /// the first row returned.
        /// </summary>
        internal static string GetVersionSelectCommand()
        {
            return
                @"
                        SELECT Version
                        FROM   [Versions]
                        WHERE  VersionId = '00000000-0000-0000-0000-000000000000';
                    ";
        }

        internal static string BuildSelectSitesCommand()
        {
            // The LEFT OUTER JOIN keeps a site whose owner has no UserInfo row, with Owner NULL.
            // The join matches on both user ID and site, so an owner ID is looked up only among
            // that site's own users.
            return
                 @"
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

        internal static string BuildSelectWebsCommand(Guid siteId)
        {
            // The Author join is a LEFT OUTER JOIN, so a web with no matching user still returns,
            // with CreatedBy NULL; users are matched within the web's own site.
            string webs =
                 @"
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
                 ";

            // Example: a siteId of 3f2504e0-4f89-11d3-9a0c-0305e82c3301 lands between the quotes
            // of the DECLARE, giving a literal that SQL Server converts to UNIQUEIDENTIFIER.
            return webs.Replace("%{siteId}%", siteId.ToString());
        }

        internal static string BuildSelectListsCommand(Guid webId)
        {
            // ItemCount counts the list's documents with HasStream = 1, the same condition the
            // items query uses. That query also drops documents lacking a matching AllUserData or
            // UserInfo row, so the two counts can differ. The creator is matched in the site found
            // by a subquery on Webs for the list's web, and only lists with tp_BaseType 1 are
            // returned.
            string lists =
                         @"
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
                 ";

            return lists.Replace("%{webId}%", webId.ToString());
        }

        internal static string BuildSelectListItemsCommand(Guid listId, string fileNameFilter)
        {
            // The two INNER JOINs drop any document lacking an AllUserData row or an author in
            // UserInfo for its site. LIKE does a substring match: a filter of report matches
            // q1report.docx, and a % or _ in the filter acts as a wildcard. The NVARCHAR(250)
            // declaration cuts a longer filter to 250 characters. When @fileNameFilter is NULL the
            // first test is true, so every such document passes.
            string items =
                    @"
                                        DECLARE @listId AS UNIQUEIDENTIFIER = '%{listId}%';
                                        DECLARE @fileNameFilter AS NVARCHAR (250) = %{fileNameFilter}%;
                                        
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
                                                    OR d.LeafName LIKE '%' + @fileNameFilter + '%');                               
                 ";

            items = items.Replace("%{listId}%", listId.ToString());

            // A blank or whitespace-only filter becomes NULL, meaning no filter. Any other filter
            // is referenced as @fileNameFilterValue and compared untrimmed, so " a" searches for a
            // space followed by a. Only the parameter name enters the text, never the filter
            // value.
            return items.Replace("%{fileNameFilter}%", (fileNameFilter != null && fileNameFilter.Trim().Length != 0) ? "@fileNameFilterValue" : "NULL");
        }

        internal static string BuildSelectItemVersionsCommand(Guid itemId)
        {
            // Gathers each UIVersion, InternalVersion and Size the item has, first from
            // AllDocVersions and then the current one from AllDocs. Joining AllUserData on both
            // DocId and UIVersion pairs each metadata row with that version's InternalVersion and
            // Size. Example: UIVersions 1 and 2 in AllDocVersions plus 3 in AllDocs give rows
            // ordered 3, 2, 1. Created comes from tp_Modified and CreatedBy from tp_Editor, and a
            // version whose editor has no UserInfo row in the site is dropped by the INNER JOIN.
            string itemHistory =
                                @"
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
                 ";

            return itemHistory.Replace("%{itemId}%", itemId.ToString());
        }

        internal static string BuildSelectItemContentCommand(Guid itemId, int internalVersion)
        {
            // internalVersion is spliced in as a decimal integer, so 3 gives DECLARE
            // @internalVersion AS INT = 3. Any row found carries the stream bytes in Content,
            // which FileContent reads as a byte array.
            string itemContent =
                                  @"
                                  DECLARE @itemId AS UNIQUEIDENTIFIER = '%{itemId}%';
                                  DECLARE @internalVersion AS INT = %{internalVersion}%;
                                  
                                  SELECT DISTINCT
                                         st.Id AS 'FileId',
                                         st.InternalVersion AS 'InternalVersion',
                                         st.Content AS 'Content'
                                  FROM   AllDocStreams AS st
                                  WHERE  st.Id = @itemId
                                         AND st.InternalVersion = @internalVersion;                                  
                 ";

            itemContent = itemContent.Replace("%{itemId}%", itemId.ToString());

            return itemContent.Replace("%{internalVersion}%", internalVersion.ToString());
        }
    }
}
