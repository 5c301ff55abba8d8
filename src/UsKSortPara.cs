namespace Us.Core.FrameWork.Utils
{
    /// <summary>
    /// 排序参数
    /// </summary>
    public class UsKSortPara
    {
    }
}
