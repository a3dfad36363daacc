/*
 * Maps rows of a DataTable into Web objects. Each one holds its own Guid, the Guid of its site, an
 * optional parent web Guid, its URL, its title and its creation details. GetCollectionFromTable
 * builds one object per row. ToString shows the title when there is one.
 */
using System;
using System.Data;
using System.Collections.Generic;
namespace SPDbFileExtractor.Entities
{
    class Web
    {
        private Guid _webId;
        private Guid _siteId;
        private string _fullUrl;
        /// <summary>
        /// Null when the row's ParentWebId column held DBNull, otherwise the parsed parent Guid.
        /// </summary>
        private Guid? _parentWebId;
        private string _title;
        private DateTime _created;
        private string _createdBy;

        internal Guid WebId
        {
            get { return _webId; }
            set { _webId = value; }
        }
        internal Guid SiteId
        {
            get { return _siteId; }
            set { _siteId = value; }
        }
        internal string FullUrl
        {
            get { return _fullUrl; }
            set { _fullUrl = value; }
        }
        internal Guid? ParentWebId
        {
            get { return _parentWebId; }
            set { _parentWebId = value; }
        }
        internal string Title
        {
            get { return _title; }
            set { _title = value; }
        }
        internal DateTime Created
        {
            get { return _created; }
            set { _created = value; }
        }
        internal string CreatedBy
        {
            get { return _createdBy; }
            set { _createdBy = value; }
        }

        public override string ToString()
        {
            // Returns the trimmed Title, or the WebId text when Title is null or only whitespace.
            // For example, "  Team  " gives "Team", while "   " gives the Guid.
            return (this.Title == null || this.Title.Trim().Length == 0) ? this.WebId.ToString() : this.Title.Trim();
        }

        /// <summary>
        /// Returns an empty list for null or row-less input, otherwise one Web per row in table
        /// order. Created is unboxed and throws on DBNull, while string columns map DBNull to null.
        /// SiteId and WebId must parse as Guids.
        /// </summary>
        internal static List<Web> GetCollectionFromTable(DataTable table)
        {
            if (table == null || table.Rows.Count == 0)
                return new List<Web>();

            List<Web> result = new List<Web>();

            foreach (DataRow row in table.Rows)
            {
                Web _item = new Web()
                {
                    Created = (DateTime)row["Created"],
                    CreatedBy = row["CreatedBy"] as string,
                    FullUrl = row["FullUrl"] as string,
                    ParentWebId = (row["ParentWebId"] == DBNull.Value) ? null : new Guid((row["ParentWebId"]).ToString()) as Guid?,
                    SiteId = new Guid(row["SiteId"].ToString()),
                    Title = row["Title"] as string,
                    WebId = new Guid(row["WebId"].ToString()),
                };
                result.Add(_item);
            }
            return result;
        }
    }
}
