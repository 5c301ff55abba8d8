using System;
using System.IO;
using System.Text.Json;

namespace Us.Standard.UsTools
{
    /// <summary>
    /// JSON配置文件读取
    /// </summary>
    public class UsKCoreConfig
    {
        /// <summary>
        /// 读取程序目录下的JSON文件, 返回T
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="path">相对程序目录的路径, 如 /usconfig/bhpconfig.json</param>
        /// <returns></returns>
        public static T UsGetConfig<T>(string path)
        {
            var filePath = UsKMapPath.UsPathCombine(AppContext.BaseDirectory, path);
            return JsonSerializer.Deserialize<T>(File.ReadAllText(filePath));
        }
    }
}
