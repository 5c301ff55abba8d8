namespace Us.Standard.UsTools
{
    /// <summary>
    /// 接口返回结果
    /// </summary>
    public class APIResult
    {
    }
}
