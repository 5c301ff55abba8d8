using System.IO;

namespace Us.Standard.UsTools
{
    /// <summary>
    /// 路径工具
    /// </summary>
    public class UsKMapPath
    {
        /// <summary>
        /// 目录和名字合并, 名字以/开头时也在目录下面
        /// </summary>
        /// <param name="basePath"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static string UsPathCombine(string basePath, string name)
        {
            return Path.Combine(basePath, name.TrimStart('/', '\\'));
        }
    }
}
