/*
 * Turns rows of a DataTable into ListItem objects. Each object holds one stored file's file, web
 * and site Guids, its directory and name, its size, three version counters and its creation
 * details. GetCollectionFromTable is the only code that fills them. It reads each column by name,
 * so the table must carry every column used there. ToString joins the directory and the name with
 * a slash to form a path.
 */
using System.Data;
using System;
using System.Collections.Generic;

namespace SPDbFileExtractor.Entities
{
    class ListItem
    {
        private Guid _fileId;
        private Guid _webId;
        private Guid _siteId;
        private string _dirName;
        private string _fileName;
        private int _size;
        private int _uiVersion;
        private int _internalVersion;
        private int _eTagVersion;
        private DateTime _created;
        private string _createdBy;

        internal Guid FileId
        {
            get { return _fileId; }
            set { _fileId = value; }
        }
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
        internal string DirName
        {
            get { return _dirName; }
            set { _dirName = value; }
        }
        internal string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }
        internal int Size
        {
            get { return _size; }
            set { _size = value; }
        }
        internal int UIVersion
        {
            get { return _uiVersion; }
            set { _uiVersion = value; }
        }
        internal int InternalVersion
        {
            get { return _internalVersion; }
            set { _internalVersion = value; }
        }
        internal int ETagVersion
        {
            get { return _eTagVersion; }
            set { _eTagVersion = value; }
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

        /// <summary>
        /// Plain concatenation: DirName "docs/lib" and FileName "a.txt" give "docs/lib/a.txt". A
        /// null part formats as empty, which leaves a bare leading or trailing slash.
        /// </summary>
        public override string ToString()
        {
            return String.Format("{0}/{1}", this.DirName, this.FileName);
        }

        /// <summary>
        /// Returns a new list in table row order. A null or row-less table gives an empty list,
        /// never null, so callers can iterate it without a check.
        /// </summary>
        internal static List<ListItem> GetCollectionFromTable(DataTable table)
        {
            if (table == null || table.Rows.Count == 0)
                return new List<ListItem>();

            List<ListItem> result = new List<ListItem>();


            foreach (DataRow row in table.Rows)
            {
                // Int and DateTime columns are unboxed directly, so DBNull or a value boxed as
                // another type, such as a long, throws InvalidCastException. String columns use
                // 'as', which turns DBNull into null. Guid columns go through ToString and the
                // Guid parser, so they accept a uniqueidentifier or its text form. Text that isn't
                // a Guid throws FormatException.
                ListItem _item = new ListItem()
                {
                    Created = (DateTime)row["Created"],
                    CreatedBy = row["CreatedBy"] as string,
                    DirName = row["DirName"] as string,
                    ETagVersion = (int)row["ETagVersion"],
                    FileId = new Guid(row["FileId"].ToString()),
                    FileName = row["FileName"] as string,
                    InternalVersion = (int)row["InternalVersion"],
                    
                    SiteId = new Guid(row["SiteId"].ToString()),
                    Size = (int)row["Size"],
                    UIVersion = (int)row["UIVersion"],
                    WebId = new Guid(row["WebId"].ToString()),
                };
                result.Add(_item);
            }

            return result;
        }
    }
}
