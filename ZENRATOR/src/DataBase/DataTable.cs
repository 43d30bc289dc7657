using System.Collections.Generic;

namespace ZENRATOR.DataBase
{
    /// <summary>
    /// Տվյալների տարբեր կանոնների պահպանման դասը 
    /// </summary>
    public class DataTable
    {
        private Dictionary<string, object> columns;
        private string tableName;
        /// <summary>
        /// Տվյալների բազայի աղյուսակի անումը
        /// </summary>
        public string TableName
        {
            get { return tableName; }
            set { tableName = value; }
        }

        /// <summary>
        /// Աղյուսակի սյանների կարգավորումները
        /// </summary>
        public Dictionary<string, object> Columns
        {
            get { return columns; }
            set { columns = value; }
        }

        public DataTable(string tableName)
        {
            this.tableName = tableName;
            columns = new Dictionary<string,object>();
        }

        /// <summary>
        /// Ավելացնում է նոր սյան
        /// </summary>
        /// <param name="columnName">Սյանը անումը</param>
        /// <param name="columnDef">SQLite-ի սյան սահմանումը</param>
        public void AddColumn(string columnName, string columnDef)
        {
            if (!columns.ContainsKey(columnName))
            {
                columns.Add(columnName, columnDef);
            }
            else
            {
                columns[columnName] = columnDef;
            }
        }
    }
}
