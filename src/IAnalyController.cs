/*
 * Contract for analysis controllers: five parameterless actions, each returning IActionResult,
 * covering a query list, its data, row details, a summary and its data. An implementing controller
 * must provide all five.
 */
using System.ComponentModel;
using Microsoft.AspNetCore.Mvc;

namespace Us.Core.FrameWork.UsTools
{
    /// <summary>
    /// 统计分析通用接口
    /// </summary>
    [Description("统计分析采用标准的接口")]
    public interface IAnalyController
    {
        /// <summary>
        /// 按查询条件导出的调用功能
        /// </summary>
        /// <returns></returns>
        IActionResult  QueryList();
        
        /// <summary>
        /// 按查询条件导出的调用功能
        /// </summary>
        /// <returns></returns>
        IActionResult USGetQueryList();
        /// <summary>
        /// 数据明细里面显示明细信息
        /// </summary>
        /// <returns></returns>
        IActionResult QueryDetails();
        
        /// <summary>
        /// 汇总分析
        /// </summary>
        /// <returns></returns>
        IActionResult AnalySum();

        IActionResult UsGetAnaly();

    }
}
