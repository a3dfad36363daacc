/*
 * Holds one row of the lists query, used to show the lists of a web with their titles, authors and
 * file counts. GetCollectionFromTable maps each DataTable row to one instance in row order. A null
 * or empty table gives an empty list rather than null. ToString returns Title, so a list whose
 * title is null shows as null in any control that displays it through ToString.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace SPDbFileExtractor.Framework.Entities
{
    public class List
    {
        private Guid _id;
        private Guid _webId;
        private string _title;
        private string _description;
        private DateTime _created;
        private string _createdBy;
        private int _itemCount;

        public Guid ListId
        {
            get { return _id; }
            set { _id = value; }
        }

        public Guid WebId
        {
            get { return _webId; }
            set { _webId = value; }
        }

        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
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

        public int ItemCount
        {
            get { return _itemCount; }
            set { _itemCount = value; }
        }

        public override string ToString()
        {
            return Title;
        }

        /// <summary>
        /// Creates a collection of items populated from database data.
        /// </summary>
        /// <param name="table">Database values.</param>
        /// <returns>Collection of Lists.</returns>
        public static List<List> GetCollectionFromTable(DataTable table)
        {
            if (table == null || table.Rows.Count == 0)
                return new List<List>();

            List<List> items = new List<List>();
            foreach (DataRow r in table.Rows)
            {
                List newItem = new List();
                // Created and ItemCount are unboxed with direct casts, so DBNull there throws
                // InvalidCastException. CreatedBy and Description use as, so DBNull becomes null;
                // a list whose author has no UserInfo row gets a null CreatedBy.
                newItem.Created = (DateTime)r["Created"];
                newItem.CreatedBy = r["CreatedBy"] as string;
                newItem.Description = r["Description"] as string;
                // Both ids are parsed from the value's text, so the column may hold a Guid or its
                // string form; text that is not a Guid throws FormatException.
                newItem.ListId = new Guid(r["ListId"].ToString());
                newItem.Title = r["Title"] as string;
                newItem.WebId = new Guid(r["WebId"].ToString());
                // ItemCount comes from a COUNT subquery, which yields int and never null, so this
                // cast holds for rows from that query.
                newItem.ItemCount = (int)r["ItemCount"];

                items.Add(newItem);
            }

            return items;
        }
    }
}
