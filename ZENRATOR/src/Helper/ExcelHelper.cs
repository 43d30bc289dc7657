using System;
using System.Data;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace ZENRATOR.Helper
{
    /// <summary>
    /// Excel 读写（NPOI）：每个工作表对应一个 DataTable，首行是列名
    /// </summary>
    public class ExcelHelper
    {
        /// <summary>
        /// 读出文件的各工作表，读不了时返回 null
        /// </summary>
        public static DataSet GetDataTable(string fileName)
        {
            try
            {
                IWorkbook workbook;
                using (FileStream stream = File.OpenRead(fileName))
                {
                    workbook = WorkbookFactory.Create(stream);
                }
                DataSet dataSet = new DataSet();
                for (int s = 0; s < workbook.NumberOfSheets; s++)
                {
                    ISheet sheet = workbook.GetSheetAt(s);
                    DataTable table = new DataTable(sheet.SheetName);
                    IRow header = sheet.GetRow(sheet.FirstRowNum);
                    if (header != null)
                    {
                        foreach (ICell cell in header)
                        {
                            table.Columns.Add(cell.ToString(), typeof(string));
                        }
                        for (int r = sheet.FirstRowNum + 1; r <= sheet.LastRowNum; r++)
                        {
                            IRow row = sheet.GetRow(r);
                            if (row == null)
                            {
                                continue;
                            }
                            DataRow dataRow = table.NewRow();
                            for (int c = 0; c < table.Columns.Count; c++)
                            {
                                ICell cell = row.GetCell(header.FirstCellNum + c);
                                dataRow[c] = cell == null ? "" : cell.ToString();
                            }
                            table.Rows.Add(dataRow);
                        }
                    }
                    dataSet.Tables.Add(table);
                }
                return dataSet;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static int GetColumnIndex(DataTable table, string name)
        {
            return table.Columns.IndexOf(name);
        }

        /// <summary>
        /// 每个 DataTable 写成一个工作表；文件名以 .xlsx 结尾时写 xlsx，否则写 xls
        /// </summary>
        public static void WriteExcel(DataSet dataSet, string fileName)
        {
            IWorkbook workbook = fileName.EndsWith(".xlsx", StringComparison.OrdinalIgnoreCase)
                ? (IWorkbook)new XSSFWorkbook() : new HSSFWorkbook();
            foreach (DataTable table in dataSet.Tables)
            {
                ISheet sheet = workbook.CreateSheet(table.TableName);
                IRow header = sheet.CreateRow(0);
                for (int c = 0; c < table.Columns.Count; c++)
                {
                    header.CreateCell(c).SetCellValue(table.Columns[c].ColumnName);
                }
                for (int r = 0; r < table.Rows.Count; r++)
                {
                    IRow row = sheet.CreateRow(r + 1);
                    for (int c = 0; c < table.Columns.Count; c++)
                    {
                        row.CreateCell(c).SetCellValue(Convert.ToString(table.Rows[r][c]));
                    }
                }
            }
            using (FileStream stream = File.Create(fileName))
            {
                workbook.Write(stream);
            }
        }
    }
}
