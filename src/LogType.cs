namespace Us.Standard.UsTools
{
    /// <summary>
    /// 日志类型
    /// </summary>
    public enum LogType
    {
        /// <summary>
        /// 调试信息
        /// </summary>
        Debug
    }
}
