using System.Linq;
using System.Threading;
using KnowledgeBase;
using KnowledgeBase.Model;
using ZENRATOR.DataBase;
using ZENRATOR.Model;
using Xunit;

namespace ZENRATOR.Tests
{
    [Collection("Static state")]
    public class SyncTests
    {
        private static DataBaseManager NewDataBase()
        {
            DataHelper.DataBase = new DataBaseManager(TempFolder.Create(), "zenrator.db");
            DataHelper.MemberId = 3;
            DataHelper.SyncDataMgr = new SyncDataManager();
            DataHelper.CreateTable();
            return DataHelper.DataBase;
        }

        private static SyncAction Sync()
        {
            SyncAction action = SyncAction.Upload | SyncAction.Download;
            ManualResetEvent done = new ManualResetEvent(false);
            DataHelper.SyncData(a => { action = a; done.Set(); });
            Assert.True(done.WaitOne(30000));
            return action;
        }

        [Fact]
        public void RowsGoUpFromOneDataBaseAndDownIntoAnEmptyOne()
        {
            FlatfromConfig.Current.ServerUrl = StandIn.Start();
            NewDataBase();
            DataHelper.CreateDefaultData();
            Knowledge knowledge = DataHelper.CreateKnowledge(DataHelper.DefaultCatalog.Id, "你好", "您好！");
            knowledge.QuikeFlag = 1;
            DataHelper.SaveKnowledge(knowledge);

            Assert.Equal(SyncAction.Upload, Sync());

            NewDataBase();
            Assert.Equal(SyncAction.Download, Sync());
            Assert.Equal("默认分类", DataHelper.DefaultCatalog.Name);
            Knowledge back = Assert.Single(DataHelper.GetKnowledgeByCatalogId(DataHelper.DefaultCatalog.Id));
            Assert.Equal(knowledge.Id, back.Id);
            Assert.Equal("您好！", back.Content);
            Assert.Equal(knowledge.WriteTime, back.WriteTime);
            Assert.Equal("nh", DataHelper.GetQuikeKnowledgeList().Single().TitlePinYinFirst);
        }

        [Fact]
        public void WithNoServerTheCallbackSaysTheSyncFailed()
        {
            FlatfromConfig.Current.ServerUrl = string.Format("http://127.0.0.1:{0}/", StandIn.FreePort());
            NewDataBase();
            DataHelper.CreateDefaultData();
            Assert.Equal(SyncAction.Failed, Sync());
        }
    }
}
