using System.Data;
using System.IO;
using ZENRATOR.DataBase;
using ZENRATOR.Helper;
using ZENRATOR.Model;
using Xunit;

namespace ZENRATOR.Tests
{
    public class SettingTests
    {
        [Fact]
        public void CurrentHasTheTwoDefaults()
        {
            Setting.Current = null;
            Assert.True(Setting.Current.GetBooleanValue("base", "autostart", false));
            Assert.True(Setting.Current.GetBooleanValue("base", UserSettingKeys.BASE_CLOSEISHIDDEN, false));
        }

        [Fact]
        public void TypedGettersReadStoredValuesOrTheDefault()
        {
            Setting setting = new Setting();
            setting.SetValue("g", "text", "true");
            setting.SetValue("g", "flag", true);
            setting.SetValue("g", "count", 3);
            Assert.True(setting.GetBooleanValue("g", "text", false));
            Assert.True(setting.GetBooleanValue("g", "flag", false));
            Assert.Equal(3, setting.GetIntValue("g", "count", 0));
            Assert.False(setting.GetBooleanValue("g", "missing", false));
            Assert.Equal("none", setting.GetStringValue("other", "missing", "none"));
        }

        [Fact]
        public void SavedFileIsReadBackAndAnEmptyFileKeepsCurrent()
        {
            string file = Path.Combine(TempFolder.Create(), "setting.cfg");
            Setting.Current = null;
            Setting.Current.SetValue("base", UserSettingKeys.BASE_CLOSEISHIDDEN, false);
            Setting.SaveCurrentToFile(file);

            Setting.Current = null;
            Setting.ReadFileToCurrent(file);
            Assert.False(Setting.Current.GetBooleanValue("base", UserSettingKeys.BASE_CLOSEISHIDDEN, true));

            File.WriteAllText(file, "");
            Setting before = Setting.Current;
            Setting.ReadFileToCurrent(file);
            Assert.Same(before, Setting.Current);
        }
    }

    public class DataBaseManagerTests
    {
        public class Row
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public int Count { get; set; }
        }

        [Fact]
        public void RowsAreInsertedReadUpdatedAndDeleted()
        {
            DataBaseManager db = new DataBaseManager(TempFolder.Create(), "zenrator.db");
            ZENRATOR.DataBase.DataTable table = new ZENRATOR.DataBase.DataTable("Row");
            table.AddColumn("Id", "INTEGER PRIMARY KEY AUTOINCREMENT");
            table.AddColumn("Name", "TEXT");
            table.AddColumn("Count", "INTEGER");
            db.CreateTable(table);
            db.CreateTable(table);

            ContentValue values = new ContentValue();
            values.ValueFrom(new Row { Name = "a", Count = 1 }, "Id");
            int id = db.Insert("Row", values);

            ContentValue where = new ContentValue();
            where.Add("Id", id);
            Row row = db.Query<Row>("SELECT * FROM Row WHERE Id = @Id", where)[0];
            Assert.Equal("a", row.Name);
            Assert.Equal(1, row.Count);

            ContentValue change = new ContentValue();
            change.Add("Count", 5);
            db.Update("Row", change, "Id = @Id", where);
            Assert.Equal(5, db.Query<Row>("SELECT * FROM Row WHERE Id = @Id", where)[0].Count);

            db.Delete("Row", "Id = @Id", where);
            Assert.Empty(db.Query<Row>("SELECT * FROM Row", null));
        }
    }

    public class ExcelHelperTests
    {
        [Theory]
        [InlineData("data.xls")]
        [InlineData("data.xlsx")]
        public void WrittenWorkbookIsReadBack(string name)
        {
            System.Data.DataTable table = new System.Data.DataTable("表单助手数据");
            table.Columns.Add("问题");
            table.Columns.Add("答案");
            table.Rows.Add("你好", "您好！");
            table.Rows.Add("再见", "");
            DataSet dataSet = new DataSet();
            dataSet.Tables.Add(table);
            string file = Path.Combine(TempFolder.Create(), name);

            ExcelHelper.WriteExcel(dataSet, file);
            System.Data.DataTable back = ExcelHelper.GetDataTable(file).Tables[0];

            Assert.Equal(1, ExcelHelper.GetColumnIndex(back, "答案"));
            Assert.Equal(2, back.Rows.Count);
            Assert.Equal("您好！", back.Rows[0]["答案"]);
            Assert.Equal("再见", back.Rows[1]["问题"]);
            Assert.Null(ExcelHelper.GetDataTable(Path.Combine(TempFolder.Create(), "none.xls")));
        }
    }
}
