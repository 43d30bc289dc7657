using System;
using System.Collections.Generic;
using ALRITRA.Common.Unit;
using KnowledgeBase.Model;
using ZENRATOR;
using ZENRATOR.DataBase;
using ZENRATOR.Interface;
using ZENRATOR.Model;

namespace KnowledgeBase
{
    /// <summary>
    /// 知识库的数据层，读写当前会员的数据库（插件在平台启动完成时交给它）
    /// </summary>
    public class DataHelper
    {
        private const string TABLE_CATALOG = "KnowledgeCatalog";
        private const string TABLE_KNOWLEDGE = "Knowledge";
        private const string DEFAULT_CATALOG_KEY = "Default";

        /// <summary>
        /// 当前会员的数据库
        /// </summary>
        public static DataBaseManager DataBase { get; set; }

        /// <summary>
        /// 当前会员的 Id，没有会员时为 0
        /// </summary>
        public static int MemberId { get; set; }

        /// <summary>
        /// 平台的同步管理器
        /// </summary>
        public static SyncDataManager SyncDataMgr { get; set; }

        #region 表

        public static void CreateTable()
        {
            DataTable catalog = new DataTable(TABLE_CATALOG);
            catalog.AddColumn("Id", "INTEGER PRIMARY KEY AUTOINCREMENT");
            catalog.AddColumn("Name", "TEXT");
            catalog.AddColumn("IsLocked", "INTEGER");
            catalog.AddColumn("CatalogType", "INTEGER");
            catalog.AddColumn("Key", "TEXT");
            catalog.AddColumn("MemberId", "INTEGER");
            DataBase.CreateTable(catalog);

            DataTable knowledge = new DataTable(TABLE_KNOWLEDGE);
            knowledge.AddColumn("Id", "INTEGER PRIMARY KEY AUTOINCREMENT");
            knowledge.AddColumn("CatId", "INTEGER");
            knowledge.AddColumn("Title", "TEXT");
            knowledge.AddColumn("Content", "TEXT");
            knowledge.AddColumn("QuikeFlag", "INTEGER");
            knowledge.AddColumn("TitlePinYin", "TEXT");
            knowledge.AddColumn("TitlePinYinFirst", "TEXT");
            knowledge.AddColumn("WriteTime", "TEXT");
            knowledge.AddColumn("MemberId", "INTEGER");
            knowledge.AddColumn("IsDelete", "INTEGER");
            knowledge.AddColumn("DataType", "INTEGER");
            DataBase.CreateTable(knowledge);
        }

        #endregion

        #region 分类

        /// <summary>
        /// 默认分类，还没有时为 null
        /// </summary>
        public static KnowledgeCatalog DefaultCatalog
        {
            get
            {
                ContentValue where = MemberWhere();
                where.Add("Key", DEFAULT_CATALOG_KEY);
                List<KnowledgeCatalog> list = DataBase.Query<KnowledgeCatalog>(
                    "SELECT * FROM KnowledgeCatalog WHERE MemberId = @MemberId AND Key = @Key", where);
                return list.Count == 0 ? null : list[0];
            }
        }

        /// <summary>
        /// 没有默认分类时创建它
        /// </summary>
        public static void CreateDefaultData()
        {
            if (DefaultCatalog != null)
            {
                return;
            }
            KnowledgeCatalog catalog = CreateUserKnowledgeCatalog();
            catalog.Name = "默认分类";
            catalog.Key = DEFAULT_CATALOG_KEY;
            catalog.IsLocked = 1;
            SaveCatalog(catalog);
        }

        public static List<KnowledgeCatalog> GetCatalogList()
        {
            return DataBase.Query<KnowledgeCatalog>("SELECT * FROM KnowledgeCatalog WHERE MemberId = @MemberId ORDER BY Id", MemberWhere());
        }

        /// <summary>
        /// 新的会员分类（未保存）
        /// </summary>
        public static KnowledgeCatalog CreateUserKnowledgeCatalog()
        {
            KnowledgeCatalog catalog = new KnowledgeCatalog();
            catalog.CatalogType = (int)KnowledgeCatalog.CatalogTypes.UserCatalog;
            catalog.MemberId = MemberId;
            return catalog;
        }

        /// <summary>
        /// 新分类插入并设置 Id，已有的分类更新
        /// </summary>
        public static void SaveCatalog(KnowledgeCatalog catalog)
        {
            catalog.Id = Save(TABLE_CATALOG, catalog, catalog.Id);
        }

        public static void DeleteCatalog(int id)
        {
            DataBase.Delete(TABLE_CATALOG, "Id = @Id", IdWhere(id));
        }

        /// <summary>
        /// 把一个分类的知识移到另一个分类
        /// </summary>
        public static void KnowledgesMoveCatalog(int fromId, int toId)
        {
            ContentValue values = new ContentValue();
            values.Add("CatId", toId);
            ContentValue where = new ContentValue();
            where.Add("FromId", fromId);
            DataBase.Update(TABLE_KNOWLEDGE, values, "CatId = @FromId", where);
        }

        #endregion

        #region 知识

        /// <summary>
        /// 新的知识（未保存），带标题的拼音和写入时间
        /// </summary>
        public static Knowledge CreateKnowledge(int catId, string title, string content)
        {
            Knowledge knowledge = new Knowledge();
            knowledge.CatId = catId;
            knowledge.Title = title;
            knowledge.Content = content;
            knowledge.TitlePinYin = ChineseToPinYin.ToPinYin(title).Replace(" ", "");
            knowledge.TitlePinYinFirst = ChineseToPinYin.ToPinYinFirst(title);
            knowledge.WriteTime = DateTime.Now;
            knowledge.MemberId = MemberId;
            return knowledge;
        }

        /// <summary>
        /// 新知识插入并设置 Id，已有的知识更新
        /// </summary>
        public static void SaveKnowledge(Knowledge knowledge)
        {
            knowledge.Id = Save(TABLE_KNOWLEDGE, knowledge, knowledge.Id);
        }

        /// <summary>
        /// 彻底删除
        /// </summary>
        public static void DeleteKnowledge(int id)
        {
            DataBase.Delete(TABLE_KNOWLEDGE, "Id = @Id", IdWhere(id));
        }

        public static List<Knowledge> GetKnowledgeByCatalogId(int catId)
        {
            ContentValue where = new ContentValue();
            where.Add("CatId", catId);
            return DataBase.Query<Knowledge>("SELECT * FROM Knowledge WHERE CatId = @CatId AND IsDelete = 0 ORDER BY Id", where);
        }

        public static List<Knowledge> GetQuickKnowledgeList()
        {
            return DataBase.Query<Knowledge>("SELECT * FROM Knowledge WHERE MemberId = @MemberId AND QuikeFlag = 1 AND IsDelete = 0 ORDER BY Id", MemberWhere());
        }

        /// <summary>
        /// 回收站中的知识
        /// </summary>
        public static List<Knowledge> GetDeleteKnowledgeList()
        {
            return DataBase.Query<Knowledge>("SELECT * FROM Knowledge WHERE MemberId = @MemberId AND IsDelete = 1 ORDER BY Id", MemberWhere());
        }

        /// <summary>
        /// 移到回收站
        /// </summary>
        public static void KnowledgeToRecovery(Knowledge knowledge)
        {
            knowledge.IsDelete = 1;
            SaveKnowledge(knowledge);
        }

        /// <summary>
        /// 从回收站还原到原来的分类
        /// </summary>
        public static void KnowledgeToBackCatalog(Knowledge knowledge)
        {
            knowledge.IsDelete = 0;
            SaveKnowledge(knowledge);
        }

        /// <summary>
        /// 在回收站以外查找：关键字匹配标题、内容、标题拼音或拼音首字母
        /// </summary>
        public static List<Knowledge> SearchKnow(string keyword)
        {
            return Search(keyword, "", MemberWhere());
        }

        /// <summary>
        /// 在一个分类中查找
        /// </summary>
        public static List<Knowledge> SearchKnow(string keyword, int catId)
        {
            ContentValue where = MemberWhere();
            where.Add("CatId", catId);
            return Search(keyword, " AND CatId = @CatId", where);
        }

        #endregion

        #region 发送到聊天窗口

        public static void ClientSendChatMessage(string text)
        {
            IClientHelper client = CurrentClientHelper();
            if (client != null && client.IsEnableSendChatMessage)
            {
                client.SendChatMessage(text);
            }
        }

        public static void ClientPasteMessage(string text)
        {
            IClientHelper client = CurrentClientHelper();
            if (client != null && client.IsEnablePasteChatMessage)
            {
                client.PasteChatMessage(text);
            }
        }

        #endregion

        #region 同步

        /// <summary>
        /// 同步当前会员的分类和知识，完成后在工作线程上调用 callback
        /// </summary>
        public static void SyncData(Action<SyncAction> callback)
        {
            SyncDataMgr.SyncData(DataBase, MemberId, new string[] { TABLE_CATALOG, TABLE_KNOWLEDGE }, callback);
        }

        #endregion

        private static IClientHelper CurrentClientHelper()
        {
            return ExtendContainer.Current == null ? null : ExtendContainer.Current.CurrentClientHelper;
        }

        private static List<Knowledge> Search(string keyword, string condition, ContentValue where)
        {
            where.Add("Keyword", "%" + keyword + "%");
            return DataBase.Query<Knowledge>("SELECT * FROM Knowledge WHERE MemberId = @MemberId AND IsDelete = 0" + condition
                + " AND (Title LIKE @Keyword OR Content LIKE @Keyword OR TitlePinYin LIKE @Keyword OR TitlePinYinFirst LIKE @Keyword) ORDER BY Id", where);
        }

        private static int Save(string tableName, object item, int id)
        {
            ContentValue values = new ContentValue();
            values.ValueFrom(item, "Id");
            if (id == 0)
            {
                return DataBase.Insert(tableName, values);
            }
            DataBase.Update(tableName, values, "Id = @Id", IdWhere(id));
            return id;
        }

        private static ContentValue MemberWhere()
        {
            ContentValue where = new ContentValue();
            where.Add("MemberId", MemberId);
            return where;
        }

        private static ContentValue IdWhere(int id)
        {
            ContentValue where = new ContentValue();
            where.Add("Id", id);
            return where;
        }
    }
}
