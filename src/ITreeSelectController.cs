using System.ComponentModel;
using Microsoft.AspNetCore.Mvc;

namespace Us.Core.FrameWork.UsTools
{
    /// <summary>
    ///系统治其调用的统一接口
    /// </summary>
    [Description("显示树形结构选择页面Controller")]
    public interface ITreeSelectController
    {
        /// <summary>
        /// 列表页面
        /// </summary>
        /// <returns></returns>
        IActionResult EditTreeSelect();

        /// <summary>
        /// 列表页面
        /// </summary>
        /// <returns></returns>
        IActionResult UsEditTreeSelect();

        /// <summary>
        /// 列表页面
        /// </summary>
        /// <returns></returns>
        IActionResult UsEditTreeMoveSave();
    }
}
