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
    /// 本地有某表的数据时，它替换服务器的副本；没有时（新机器），服务器的副本写入本地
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
            SyncAction action = SyncAction.Failed;
            try
            {
                foreach (string tableName in tableNames)
                {
                    ContentValue where = new ContentValue();
                    where.Add("MemberId", memberId);
                    IList<Dictionary<string, object>> rows = dataBase.Query(string.Format("SELECT * FROM {0} WHERE MemberId = @MemberId", tableName), where);
                    string url = string.Format("{0}sync/{1}?member={2}", FlatfromConfig.Current.ServerUrl, tableName, memberId);
                    if (rows.Count > 0)
                    {
                        WebContext.CurrentContext.Send(url, "POST", "application/json;charset=utf-8", JsonHelper.SerializeObject(rows));
                        action |= SyncAction.Upload;
                        continue;
                    }
                    foreach (JObject row in (JArray)JsonHelper.DeserializeObject(WebContext.CurrentContext.Send(url, "GET", null, null)))
                    {
                        ContentValue values = new ContentValue();
                        foreach (KeyValuePair<string, JToken> column in row)
                        {
                            values.Add(column.Key, ((JValue)column.Value).Value);
                        }
                        dataBase.Insert(tableName, values);
                    }
                    action |= SyncAction.Download;
                }
                return action;
            }
            catch (Exception)
            {
                return SyncAction.Failed;
            }
        }
    }
}
