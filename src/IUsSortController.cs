using System.ComponentModel;
using Microsoft.AspNetCore.Mvc;
using Us.Core.FrameWork.Utils;
using Us.Standard.UsTools;

namespace Us.Core.FrameWork.UsTools
{
   /// <summary>
   /// 排序功能
   /// </summary>
    [Description("排序功能")]
    public interface IUskSortController
    {
        /// <summary>
        /// 列表界面
        /// </summary>
        /// <returns></returns>
        IActionResult UsKEditSort();
        /// <summary>
        /// sort功能
        /// </summary>
        /// <returns></returns>
        IActionResult UsKEditSortSave();

    }

    /// <summary>
    /// 显示顺序排序增加的功能
    /// </summary>
    [Description("显示顺序排序增加的功能")]
    public interface IUskSortService<T>
    {
        /// <summary>
        /// EditSortGet
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        APIResult UsKEditSort(UsKSortPara entity);
        /// <summary>
        /// EditSortSave
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        APIResult UsKEditSortSave(UsKSortPara entity);
    }
}
