using System.Collections.Generic;

namespace Us.Standard.UsTools
{
    /// <summary>
    /// 插件模块配置项, usconfig/bhpconfig.json 中的一项
    /// </summary>
    public class UsBhpItem
    {
        /// <summary>
        /// 是否加载这个模块
        /// </summary>
        public bool IsEnable { get; set; }

        /// <summary>
        /// 主Web DLL的名字, 不带.dll
        /// </summary>
        public string PlugDLLMain { get; set; }

        /// <summary>
        /// 引用的DLL名字, 不带.dll
        /// </summary>
        public List<string> PlugDLLQuote { get; set; }

        /// <summary>
        /// 需要注入的DLL名字, 不带.dll
        /// </summary>
        public string PlugDLLScoped { get; set; }
    }
}
