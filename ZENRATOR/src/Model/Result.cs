namespace ZENRATOR.Model
{
    /// <summary>
    /// 操作结果
    /// </summary>
    public class Result
    {
        public bool Succeed { get; set; }

        public string Message { get; set; }

        public object Data { get; set; }
    }
}
