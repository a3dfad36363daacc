/*
 * Maps rows of a DataTable into Site objects, each holding a site Guid, its URLs, host header,
 * owner and creation time. GetCollectionFromTable builds one Site per row, reading columns by
 * name. ToString identifies a site by its Guid alone.
 */
using System;
using System.Data;
using System.Collections.Generic;

namespace SPDbFileExtractor.Entities
{
    class Site
    {
        private Guid _siteId;
        private string _fullUrl;
        private DateTime _created;
        private string _portalName;
        private string _portalUrl;
        private string _hostHeader;
        private string _owner;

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
        internal DateTime Created
        {
            get { return _created; }
            set { _created = value; }
        }
        internal string PortalName
        {
            get { return _portalName; }
            set { _portalName = value; }
        }
        internal string PortalUrl
        {
            get { return _portalUrl; }
            set { _portalUrl = value; }
        }
        internal string HostHeader
        {
            get { return _hostHeader; }
            set { _hostHeader = value; }
        }
        internal string Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }
        
        /// <summary>
        /// Formats only SiteId, in the Guid's default hyphenated 32-digit form. None of the URL or
        /// name fields appear in the result.
        /// </summary>
        public override string ToString()
        {
            return String.Format("{0}", this.SiteId);
        }

        /// <summary>
        /// Yields an empty list for a null or row-less table, otherwise one Site per row in table
        /// order. Created must hold a non-null DateTime, or the unboxing cast throws. String
        /// columns become null when they hold DBNull. SiteId is parsed from its text, so a value
        /// that is not a Guid throws FormatException. A column missing from the table makes the row
        /// indexer throw.
        /// </summary>
        internal static List<Site> GetCollectionFromTable(DataTable table)
        {
            if(table == null || table.Rows.Count == 0)
                return new List<Site>();

            List<Site> result = new List<Site>();

            foreach (DataRow row in table.Rows)
            {
                Site _item = new Site()
                {
                    Created = (DateTime)row["Created"],
                    FullUrl = row["FullUrl"] as string,
                    HostHeader = row["HostHeader"] as string,
                    Owner = row["Owner"] as string,
                    PortalName = row["PortalName"] as string,
                    PortalUrl = row["PortalUrl"] as string,
                    SiteId = new Guid(row["SiteId"].ToString()),
                };
                result.Add(_item);
            }

            return result;
        }
    }
}
