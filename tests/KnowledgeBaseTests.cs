using System.Linq;
using KnowledgeBase;
using KnowledgeBase.Model;
using ZENRATOR.DataBase;
using Xunit;

namespace ZENRATOR.Tests
{
    /// <summary>
    /// KnowledgeBase.DataHelper, PlatformConfig.Current and Platform.AppDataFolder are static: the tests that set them share one collection, so they never run at once.
    /// </summary>
    [Collection("Static state")]
    public class KnowledgeBaseTests
    {
        public KnowledgeBaseTests()
        {
            DataHelper.DataBase = new DataBaseManager(TempFolder.Create(), "zenrator.db");
            DataHelper.MemberId = 7;
            DataHelper.CreateTable();
            DataHelper.CreateDefaultData();
        }

        private static KnowledgeCatalog NewCatalog(string name)
        {
            KnowledgeCatalog catalog = DataHelper.CreateUserKnowledgeCatalog();
            catalog.Name = name;
            DataHelper.SaveCatalog(catalog);
            return catalog;
        }

        private static Knowledge NewKnowledge(int catId, string title, string content)
        {
            Knowledge knowledge = DataHelper.CreateKnowledge(catId, title, content);
            DataHelper.SaveKnowledge(knowledge);
            return knowledge;
        }

        [Fact]
        public void SavedCatalogGetsAnIdAndIsListed()
        {
            KnowledgeCatalog catalog = NewCatalog("售后");
            Assert.NotEqual(0, catalog.Id);
            Assert.Equal(new[] { "默认分类", "售后" }, DataHelper.GetCatalogList().Select(c => c.Name));
            // The default catalog can be neither edited nor deleted.
            Assert.Equal(new[] { 1, 0 }, DataHelper.GetCatalogList().Select(c => c.IsLocked));
            DataHelper.CreateDefaultData();
            Assert.Equal(2, DataHelper.GetCatalogList().Count);
        }

        [Fact]
        public void DeletedCatalogsEntriesStayInTheDefaultCatalog()
        {
            KnowledgeCatalog catalog = NewCatalog("售后");
            Knowledge knowledge = NewKnowledge(catalog.Id, "退货", "七天内可退");

            DataHelper.KnowledgesMoveCatalog(catalog.Id, DataHelper.DefaultCatalog.Id);
            DataHelper.DeleteCatalog(catalog.Id);

            Assert.DoesNotContain(DataHelper.GetCatalogList(), c => c.Id == catalog.Id);
            Assert.Equal(knowledge.Id, Assert.Single(DataHelper.GetKnowledgeByCatalogId(DataHelper.DefaultCatalog.Id)).Id);
        }

        [Fact]
        public void EntryGoesToTheRecycleBinAndBackThenIsDeleted()
        {
            int catId = DataHelper.DefaultCatalog.Id;
            Knowledge knowledge = NewKnowledge(catId, "你好", "您好，有什么可以帮您？");
            knowledge.QuikeFlag = 1;
            DataHelper.SaveKnowledge(knowledge);
            Assert.Single(DataHelper.GetKnowledgeByCatalogId(catId));
            Assert.Single(DataHelper.GetQuickKnowledgeList());

            DataHelper.KnowledgeToRecovery(knowledge);
            Assert.Empty(DataHelper.GetKnowledgeByCatalogId(catId));
            Assert.Empty(DataHelper.GetQuickKnowledgeList());
            Assert.Equal("你好", Assert.Single(DataHelper.GetDeleteKnowledgeList()).Title);

            DataHelper.KnowledgeToBackCatalog(knowledge);
            Assert.Single(DataHelper.GetKnowledgeByCatalogId(catId));
            Assert.Empty(DataHelper.GetDeleteKnowledgeList());

            DataHelper.DeleteKnowledge(knowledge.Id);
            Assert.Empty(DataHelper.GetKnowledgeByCatalogId(catId));
            Assert.Empty(DataHelper.GetDeleteKnowledgeList());
        }

        [Fact]
        public void SearchFindsContentAndPinYinInitialsAcrossCatalogsOrInOne()
        {
            KnowledgeCatalog other = NewCatalog("售后");
            NewKnowledge(DataHelper.DefaultCatalog.Id, "发货时间", "下单后两天内发货");
            NewKnowledge(other.Id, "退货", "七天内可退货");
            DataHelper.KnowledgeToRecovery(NewKnowledge(other.Id, "deleted", "七天内"));

            Assert.Equal(2, DataHelper.SearchKnow("天内").Count);
            Assert.Equal("退货", Assert.Single(DataHelper.SearchKnow("天内", other.Id)).Title);
            Assert.Equal("发货时间", Assert.Single(DataHelper.SearchKnow("fhsj")).Title);
            Assert.Empty(DataHelper.SearchKnow("fhsj", other.Id));
        }
    }
}
