namespace Com.VelraNix
{
    /// <summary>
    /// 判断结果
    /// </summary>
    public class ResultVm
    {
        /// <summary>
        /// 是否成功
        /// </summary>
        public bool IsSuccess { get; set; }
        /// <summary>
        /// 消息
        /// </summary>
        public string Message { get; set; }
    }
}
