using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Microsoft.Data.Sqlite;

namespace ZENRATOR.DataBase
{
    /// <summary>
    /// 会员的 SQLite 数据库。SQL 中的值都以参数传入：ContentValue 的键即参数名（@键）
    /// </summary>
    public class DataBaseManager
    {
        private string connectionString;

        static DataBaseManager()
        {
            SQLitePCL.Batteries.Init();
        }

        public DataBaseManager(string folder, string fileName)
        {
            SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
            // SQLite opens the file itself, outside the runtime's own path handling.
            builder.DataSource = string.Format("{0}\\{1}", folder, fileName).Replace('\\', System.IO.Path.DirectorySeparatorChar);
            connectionString = builder.ToString();
        }

        /// <summary>
        /// 按 DataTable 的定义建表（已存在则不建）
        /// </summary>
        public void CreateTable(DataTable table)
        {
            List<string> columns = new List<string>();
            foreach (KeyValuePair<string, object> column in table.Columns)
            {
                columns.Add(string.Format("{0} {1}", column.Key, column.Value));
            }
            Execute(string.Format("CREATE TABLE IF NOT EXISTS {0} ({1})", table.TableName, string.Join(", ", columns)), null);
        }

        /// <summary>
        /// 插入一行，返回新行的 Id
        /// </summary>
        public int Insert(string tableName, ContentValue values)
        {
            string sql = string.Format("INSERT INTO {0} ({1}) VALUES (@{2}); SELECT last_insert_rowid();",
                tableName, string.Join(", ", values.Items.Keys), string.Join(", @", values.Items.Keys));
            return Convert.ToInt32(Run(sql, values, command => command.ExecuteScalar()));
        }

        /// <summary>
        /// 更新满足 where 的行；values 以 @set_键 传入，whereValues 以 @键 传入
        /// </summary>
        public int Update(string tableName, ContentValue values, string where, ContentValue whereValues)
        {
            List<string> sets = new List<string>();
            ContentValue parameters = new ContentValue();
            foreach (KeyValuePair<string, object> item in values.Items)
            {
                sets.Add(string.Format("{0} = @set_{0}", item.Key));
                parameters.Add("set_" + item.Key, item.Value);
            }
            if (whereValues != null)
            {
                foreach (KeyValuePair<string, object> item in whereValues.Items)
                {
                    parameters.Add(item.Key, item.Value);
                }
            }
            return Execute(string.Format("UPDATE {0} SET {1} WHERE {2}", tableName, string.Join(", ", sets), where), parameters);
        }

        public int Delete(string tableName, string where, ContentValue whereValues)
        {
            return Execute(string.Format("DELETE FROM {0} WHERE {1}", tableName, where), whereValues);
        }

        public int Execute(string sql, ContentValue parameters)
        {
            return (int)Run(sql, parameters, command => command.ExecuteNonQuery());
        }

        /// <summary>
        /// 读出各行，每行是列名到值的字典
        /// </summary>
        public IList<Dictionary<string, object>> Query(string sql, ContentValue parameters)
        {
            return (IList<Dictionary<string, object>>)Run(sql, parameters, command =>
            {
                List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        Dictionary<string, object> row = new Dictionary<string, object>();
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            row[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                        }
                        rows.Add(row);
                    }
                }
                return rows;
            });
        }

        /// <summary>
        /// 读出各行，按列名填入 T 的同名属性
        /// </summary>
        public List<T> Query<T>(string sql, ContentValue parameters) where T : new()
        {
            List<T> list = new List<T>();
            foreach (Dictionary<string, object> row in Query(sql, parameters))
            {
                T item = new T();
                foreach (KeyValuePair<string, object> column in row)
                {
                    PropertyInfo info = typeof(T).GetProperty(column.Key);
                    if (info != null && info.CanWrite && column.Value != null)
                    {
                        info.SetValue(item, Convert.ChangeType(column.Value, info.PropertyType), null);
                    }
                }
                list.Add(item);
            }
            return list;
        }

        private object Run(string sql, ContentValue parameters, Func<SqliteCommand, object> work)
        {
            using (SqliteConnection connection = new SqliteConnection(connectionString))
            {
                connection.Open();
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    if (parameters != null)
                    {
                        foreach (KeyValuePair<string, object> item in parameters.Items)
                        {
                            command.Parameters.AddWithValue("@" + item.Key, item.Value ?? DBNull.Value);
                        }
                    }
                    return work(command);
                }
            }
        }
    }
}
