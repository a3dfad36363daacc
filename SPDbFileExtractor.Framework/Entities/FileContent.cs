/*
 * Holds one row of the content query: file id, internal version and raw bytes.
 * GetSingleItemFromTable returns null for a null or empty table. Otherwise it converts every row
 * and returns the first, so the other rows are discarded. Utils.SaveRequestedFile treats a null
 * result or null Content as nothing to save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace SPDbFileExtractor.Framework.Entities
{
    public class FileContent
    {
        private Guid _fileId;
        private int _version;
        private byte[] _content;

        public Guid FileId
        {
            get { return _fileId; }
            set { _fileId = value; }
        }

        public int InternalVersion
        {
            get { return _version; }
            set { _version = value; }
        }

        public byte[] Content
        {
            get { return _content; }
            set { _content = value; }
        }

        public override string ToString()
        {
            return string.Format("{0} v{1}", FileId, InternalVersion);
        }

        /// <summary>
        /// Creates a single instance from database value.
        /// </summary>
        /// <param name="table">Database table row containing single result.</param>
        /// <returns>FileContent</returns>
        public static FileContent GetSingleItemFromTable(DataTable table)
        {
            if (table == null || table.Rows.Count == 0)
                return null;

            List<FileContent> items = new List<FileContent>();
            foreach (DataRow r in table.Rows)
            {
                FileContent newItem = new FileContent();
                // A null Content column, such as externally stored content, gives a null Content.
                newItem.Content = r["Content"] as byte[];
                newItem.FileId = new Guid(r["FileId"].ToString());
                // The unboxing cast needs a non-null int in the column; DBNull or another numeric
                // type throws InvalidCastException.
                newItem.InternalVersion = (int)r["InternalVersion"];
                
                items.Add(newItem);
            }

            return items.First();
        }
    }
}
