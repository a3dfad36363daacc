/*
 * Holds one row of the item-versions query, and GetCollectionFromTable maps a whole DataTable to a
 * list in row order. For that query the order is highest UIVersion first. A null or empty table
 * gives an empty list, not null, so callers can iterate without a check. ToString shows the file
 * name and ETag version, so FileName "report.docx" with ETagVersion 3 shows "report.docx v3".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace SPDbFileExtractor.Framework.Entities
{
    public class FileVersion
    {
        private Guid _fileId;
        private int _etagVersion;
        private int _uiVersion;
        private int _internalVersion;
        private string _fileName;
        private string _dirName;
        private DateTime _created;
        private string _createdBy;
        private int _size;


        public Guid FileId
        {
            get { return _fileId; }
            set { _fileId = value; }
        }

        public int ETagVersion
        {
            get { return _etagVersion; }
            set { _etagVersion = value; }
        }

        public int UIVersion
        {
            get { return _uiVersion; }
            set { _uiVersion = value; }
        }

        public int InternalVersion
        {
            get { return _internalVersion; }
            set { _internalVersion = value; }
        }

        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        public string DirName
        {
            get { return _dirName; }
            set { _dirName = value; }
        }

        public DateTime Created
        {
            get { return _created; }
            set { _created = value; }
        }

        public string CreatedBy
        {
            get { return _createdBy; }
            set { _createdBy = value; }
        }

        public int Size
        {
            get { return _size; }
            set { _size = value; }
        }

        public override string ToString()
        {
            return string.Format("{0} v{1}", FileName, ETagVersion);
        }

        /// <summary>
        /// Creates a collection of items populated from database data.
        /// </summary>
        /// <param name="table">Database values.</param>
        /// <returns>Collection of FileVersion.</returns>
        public static List<FileVersion> GetCollectionFromTable(DataTable table)
        {
            if (table == null || table.Rows.Count == 0)
                return new List<FileVersion>();

            List<FileVersion> items = new List<FileVersion>();
            foreach (DataRow r in table.Rows)
            {
                FileVersion newItem = new FileVersion();
                // Value columns are unboxed with direct casts, so a DBNull in Created or any int
                // column throws InvalidCastException and stops the whole conversion. The string
                // columns use as, so DBNull becomes null.
                newItem.Created = (DateTime)r["Created"];
                newItem.CreatedBy = r["CreatedBy"] as string;
                newItem.DirName = r["DirName"] as string;
                newItem.ETagVersion = (int)r["ETagVersion"];
                // The Guid is parsed from the value's text, which works whether the column holds a
                // Guid or its string form.
                newItem.FileId = new Guid(r["FileId"].ToString());
                newItem.FileName = r["FileName"] as string;
                newItem.InternalVersion = (int)r["InternalVersion"];
                // Size must come back as an int; a bigint or null value makes this cast throw.
                newItem.Size = (int)r["Size"];
                newItem.UIVersion = (int)r["UIVersion"];

                items.Add(newItem);
            }

            return items;
        }
    }
}
