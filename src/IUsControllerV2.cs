using System.ComponentModel;
using Microsoft.AspNetCore.Mvc;
using Us.Standard.UsTools;

namespace Us.Core.FrameWork.UsTools
{
    /// <summary>
    /// 系统WEB页面统一采用的标准模板
    /// </summary>
    [Description("系统Web页面需要实现的接口")]
    public interface IUsControllerV2
    {
        /// <summary>
        /// 列表功能调用的
        /// </summary>
        /// <returns></returns>
        IActionResult USGetList();
        
        
        /// <summary>
        /// 选择功能调用的
        /// </summary>
        /// <returns></returns>
        IActionResult UsGetSelect();
        
         /// <summary>
        /// 编辑功能调用增加功能
        /// </summary>
        /// <returns></returns>
        IActionResult UsGetEntity();

        /// <summary>
        /// 增加功能调用的
        /// </summary>
        /// <returns></returns>
        IActionResult UsAdd();

        /// <summary>
        /// 更新功能调用增加功能
        /// </summary>
        /// <returns></returns>
        IActionResult UsUpdate();

        /// <summary>
        /// 更新功能调用删除功能
        /// </summary>
        /// <returns></returns>
        IActionResult UsDelete();

        /// <summary>
        /// 返回主界面
        /// </summary>
        /// <returns></returns>
        IActionResult Index();

        /// <summary>
        /// 列表界面
        /// </summary>
        /// <returns></returns>
        IActionResult List();

        /// <summary>
        /// 编辑界面
        /// </summary>
        /// <returns></returns>
        IActionResult Edit();
    }
}
