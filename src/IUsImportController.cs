using System.ComponentModel;
using Microsoft.AspNetCore.Mvc;
using Us.Standard.UsTools;

namespace Us.Core.FrameWork.UsTools
{
    /// <summary>
    /// 导入导出采用标准的接口
    /// </summary>
    [Description("导入导出采用标准的接口")]
    public interface IUsImportController
    {
        /// <summary>
        /// 导入界面
        /// </summary>
        /// <returns></returns>
        IActionResult EditImport();
        /// <summary>
        /// 导入测试的List
        /// </summary>
        /// <returns></returns>
        IActionResult UsImportGetList();
        /// <summary>
        /// 导入一条
        /// </summary>
        /// <returns></returns>
        IActionResult UsImportOne();
        /// <summary>
        /// 导入完成
        /// </summary>
        /// <returns></returns>
        IActionResult UsImportFinish();
        /// <summary>
        /// 导出
        /// </summary>
        /// <returns></returns>
        IActionResult UsExportFile();
    }
}
