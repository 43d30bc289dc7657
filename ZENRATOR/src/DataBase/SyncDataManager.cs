using System;
using System.Collections.Generic;
using System.Threading;
using ALRITRA.Common.Serialization;
using Newtonsoft.Json.Linq;
using ZENRATOR.Ajax;
using ZENRATOR.Model;

namespace ZENRATOR.DataBase
{
    /// <summary>
    /// 数据同步管理器：与同步服务器（App 设置的 ServerUrl）同步会员的表。
    /// 本地的明细表（tableNames 的最后一张，如知识）有数据，或服务器什么都没有（首次同步）时，本地各表替换服务器的副本；
    /// 否则（新机器）服务器各表的副本替换本地的行
    /// </summary>
    public class SyncDataManager
    {
        /// <summary>
        /// 在工作线程上同步，完成后（无论成败）调用 callback
        /// </summary>
        public void SyncData(DataBaseManager dataBase, int memberId, string[] tableNames, Action<SyncAction> callback)
        {
            Thread thread = new Thread(() => callback(Sync(dataBase, memberId, tableNames)));
            thread.IsBackground = true;
            thread.Start();
        }

        private SyncAction Sync(DataBaseManager dataBase, int memberId, string[] tableNames)
        {
            try
            {
                ContentValue where = new ContentValue();
                where.Add("MemberId", memberId);
                if (Rows(dataBase, tableNames[tableNames.Length - 1], where).Count == 0)
                {
                    JArray[] copies = Array.ConvertAll(tableNames, tableName => (JArray)JsonHelper.DeserializeObject(
                        WebContext.CurrentContext.Send(Url(tableName, memberId), "GET", null, null)));
                    if (Array.Exists(copies, copy => copy.Count > 0))
                    {
                        for (int i = 0; i < tableNames.Length; i++)
                        {
                            dataBase.Delete(tableNames[i], "MemberId = @MemberId", where);
                            foreach (JObject row in copies[i])
                            {
                                ContentValue values = new ContentValue();
                                foreach (KeyValuePair<string, JToken> column in row)
                                {
                                    values.Add(column.Key, ((JValue)column.Value).Value);
                                }
                                dataBase.Insert(tableNames[i], values);
                            }
                        }
                        return SyncAction.Download;
                    }
                }
                foreach (string tableName in tableNames)
                {
                    WebContext.CurrentContext.Send(Url(tableName, memberId), "POST", "application/json;charset=utf-8", JsonHelper.SerializeObject(Rows(dataBase, tableName, where)));
                }
                return SyncAction.Upload;
            }
            catch (Exception)
            {
                return SyncAction.Failed;
            }
        }

        private static IList<Dictionary<string, object>> Rows(DataBaseManager dataBase, string tableName, ContentValue where)
        {
            return dataBase.Query(string.Format("SELECT * FROM {0} WHERE MemberId = @MemberId", tableName), where);
        }

        private static string Url(string tableName, int memberId)
        {
            return string.Format("{0}sync/{1}?member={2}", PlatformConfig.Current.ServerUrl, tableName, memberId);
        }
    }
}
