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
        /// <summary>
        /// A member's database as the plug-in's start makes it.
        /// </summary>
        private static void NewDataBase()
        {
            DataHelper.DataBase = new DataBaseManager(TempFolder.Create(), "zenrator.db");
            DataHelper.MemberId = 3;
            DataHelper.SyncDataMgr = new SyncDataManager();
            DataHelper.CreateTable();
            DataHelper.CreateDefaultData();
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
        public void ANewMachineGetsTheCatalogsAndKnowledgeThatWentUp()
        {
            PlatformConfig.Current.ServerUrl = StandIn.Start();
            NewDataBase();
            KnowledgeCatalog catalog = DataHelper.CreateUserKnowledgeCatalog();
            catalog.Name = "售后";
            DataHelper.SaveCatalog(catalog);
            Knowledge knowledge = DataHelper.CreateKnowledge(catalog.Id, "你好", "您好！");
            knowledge.QuikeFlag = 1;
            DataHelper.SaveKnowledge(knowledge);
            Assert.Equal(SyncAction.Upload, Sync());

            for (int machine = 0; machine < 2; machine++)
            {
                NewDataBase();
                Assert.Equal(SyncAction.Download, Sync());
                Assert.Equal(new[] { "默认分类", "售后" }, DataHelper.GetCatalogList().Select(c => c.Name));
                Assert.Equal(catalog.Id, DataHelper.GetCatalogList()[1].Id);
                Knowledge back = Assert.Single(DataHelper.GetKnowledgeByCatalogId(catalog.Id));
                Assert.Equal(knowledge.Id, back.Id);
                Assert.Equal("您好！", back.Content);
                Assert.Equal(knowledge.WriteTime, back.WriteTime);
                Assert.Equal("nh", DataHelper.GetQuickKnowledgeList().Single().TitlePinYinFirst);
            }
        }

        [Fact]
        public void TheFirstSyncSendsTheDefaultCatalogUpAndKeepsIt()
        {
            PlatformConfig.Current.ServerUrl = StandIn.Start();
            NewDataBase();
            Assert.Equal(SyncAction.Upload, Sync());
            Assert.Equal("默认分类", DataHelper.DefaultCatalog.Name);
        }

        [Fact]
        public void WithNoServerTheCallbackSaysTheSyncFailed()
        {
            PlatformConfig.Current.ServerUrl = string.Format("http://127.0.0.1:{0}/", StandIn.FreePort());
            NewDataBase();
            Assert.Equal(SyncAction.Failed, Sync());
        }
    }
}
