using System.ComponentModel;
using Microsoft.AspNetCore.Mvc;

namespace Us.Core.FrameWork.UsTools
{
    /// <summary>
    /// 系统配置文件通用接口
    /// </summary>
    [Description("调用系统高级配置保存数据库页面实现这个接口")]
    public interface IConfigController
    {
       /// <summary>
       /// 编辑界面
       /// </summary>
       /// <returns></returns>
        IActionResult ConfigEdit();

        /// <summary>
        /// 获取界面
        /// </summary>
        /// <returns></returns>
        IActionResult ConfigGet();
        /// <summary>
        /// 保存界面
        /// </summary>
        /// <returns></returns>
        IActionResult ConfigSave();
        /// <summary>
        /// 测试配置
        /// </summary>
        /// <returns></returns>
        IActionResult ConfigTest();
    }
}
