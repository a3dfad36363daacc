using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace SPDbFileExtractor.Entities
{
    internal class FileContent
    {
        internal Guid FileId { get; set; }

        internal int InternalVersion { get; set; }

        internal byte[] Content { get; set; }

        #region Override methods

        public override string ToString()
        {
            return String.Format("{0} v{1}", this.FileId, this.InternalVersion);
        }

        #endregion

        /// <summary>
        /// Returns null for a null or empty table; otherwise maps every row and keeps the first.
        /// FileId goes through ToString, so a Guid or a string column both parse. A NULL Content
        /// gives a null Content.
        /// </summary>
        internal static FileContent GetSingleItemFromTable(DataTable table)
        {
            if (table == null || table.Rows.Count == 0)
                return null;

            var items = new List<FileContent>();

            foreach (DataRow dr in table.Rows)
            {
                FileContent item = new FileContent();
                item.Content = dr["Content"] as byte[];
                item.FileId = new Guid(dr["FileId"].ToString());
                item.InternalVersion = (int)dr["InternalVersion"];

                items.Add(item);
            }

            return items.First();
        }
    }
}
