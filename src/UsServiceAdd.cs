/*
 * Loads the plug-in modules listed in a JSON file into the running MVC application and registers
 * their services. Us_BHP_GetConfig reads the module list. Us_BHP_Load_In takes that list with the
 * ApplicationPartManager and the service collection. It sorts each enabled module's DLL names into
 * web, referenced and scoped groups, skips names that are already application parts, and then
 * loads the groups in that order from the application base directory. Web DLLs become controller
 * parts and, optionally, Razor view parts. Referenced DLLs only enter the default load context. In
 * scoped DLLs, each concrete class is mapped to its interfaces. Finally, a provider is built
 * into UsServiceLocator.Instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Microsoft.AspNetCore.Mvc.ApplicationParts;
using Microsoft.Extensions.DependencyInjection;
using Us.Standard.UsTools;

namespace Us.Core.FrameWork.UsTools
{
    /// <summary>
    /// 服务增加工具类
    /// </summary>
    public class UsServiceAdd
    {
        /// <summary>
        /// Location of the JSON module list read by Us_BHP_GetConfig.
        /// </summary>
        public static string bhpconfigpath = "/usconfig/bhpconfig.json";
        /// <summary>
        /// Appended to each bare module name before any file check or load.
        /// </summary>
        public static string dllext = ".dll";

        /// <summary>
        /// 得到bhp配置信息
        /// </summary>
        /// <returns></returns>
        public static List<UsBhpItem> Us_BHP_GetConfig()
        {
            return UsKCoreConfig.UsGetConfig<List<UsBhpItem>>(bhpconfigpath);
        }

        /// <summary>
        /// 加载插入实现
        /// </summary>
        public static void Us_BHP_Load_In(
            ApplicationPartManager _partManager
            , IServiceCollection services
            , List<UsBhpItem> bhpItem
            , bool isLoadView = true)
        {
            //初始化
            var basePath = AppContext.BaseDirectory;
            var dir = new DirectoryInfo(basePath);

            //是否有外部Web 组件
            var listPartManager = Us_DLL_GetExistList(_partManager);
            //需要加载的MVCweb
            List<string> MVCweblist = new List<string>();
            //需要加载的普通DLL
            List<string> DLLlist = new List<string>();
            //需要注入的DLL
            List<string> DLLlistScoped = new List<string>();


            int i = 0;
            string WebName = "";
            List<string> quoteNames;
            UsBhpItem TmpBhp;


            //加载主界面
            for (i = 0; i < bhpItem.Count; i++)
            {
                TmpBhp = bhpItem[i];
                // Disabled entries are skipped in both passes, so none of their DLLs or services
                // are loaded.
                if (TmpBhp.IsEnable == false)
                {
                    continue;
                }

                WebName = TmpBhp.PlugDLLMain;
                // listPartManager acts as the set of names already taken. A name already used as
                // one module's main DLL is not queued again as another module's reference, and the
                // reverse also holds.
                if (listPartManager.Contains(WebName) == false)
                {
                    listPartManager.Add(WebName);
                    MVCweblist.Add(WebName);
                }

                quoteNames = TmpBhp.PlugDLLQuote;
                for (int j = 0; j < quoteNames.Count; j++)
                {
                    WebName = quoteNames[j];
                    if (listPartManager.Contains(WebName) == false)
                    {
                        listPartManager.Add(WebName);
                        DLLlist.Add(WebName);
                    }
                }
            }

            //需要加载注入的dLL
            for (i = 0; i < bhpItem.Count; i++)
            {
                TmpBhp = bhpItem[i];
                if (TmpBhp.IsEnable == false)
                {
                    continue;
                }

                WebName = TmpBhp.PlugDLLScoped;
                // Only names that already exist as parts, or that were queued as main or
                // referenced DLLs above, qualify for scoped registration.
                if (listPartManager.Contains(WebName))
                {
                    DLLlistScoped.Add(WebName);
                }
            }


            //装载主界面
            for (i = 0; i < MVCweblist.Count; i++)
            {
                WebName = MVCweblist[i];
                // A missing file is skipped here without logging, and the remaining modules still
                // load.
                if (Us_DLL_Load_File_Check(basePath, WebName) == false)
                {
                    continue;
                }

                //先加载主控制器
                Us_DLL_Load_OneWeb(_partManager, basePath, WebName, isLoadView);
            }

            //再装载引用的DLL
            for (i = 0; i < DLLlist.Count; i++)
            {
                WebName = DLLlist[i];
                if (Us_DLL_Load_File_Check(basePath, WebName) == false)
                {
                    continue;
                }

                Us_DLL_Load_OneDLL(_partManager, basePath, WebName);
            }

            //装载需要注入的DLL
            for (i = 0; i < DLLlistScoped.Count; i++)
            {
                WebName = DLLlistScoped[i];
                if (Us_DLL_Load_File_Check(basePath, WebName) == false)
                {
                    continue;
                }

                // Runs after the web and referenced loads because registration resolves the
                // assembly by name, not by path.
                Us_DLL_Load_Scoped(services, WebName);
            }

            //再生成当前对象
            UsServiceLocator.Instance = services.BuildServiceProvider();
        }

        /// <summary>
        /// 得到已经加载的DLL
        /// </summary>
        /// <returns></returns>
        public static List<string> Us_DLL_GetExistList(ApplicationPartManager _partManager)
        {
            // Names of the parts already known to MVC, such as the host's own assembly, are used
            // to avoid adding a second part for the same name.
            var listPartManager = _partManager.ApplicationParts.ToList();
            List<string> names = new List<string>();
            foreach (var app in listPartManager)
            {
                names.Add(app.Name);
            }
            return names;
        }

        /// <summary>
        /// 判断DLL文件是否存在
        /// </summary>
        /// <param name="sBasePath"></param>
        /// <param name="sWebName"></param>
        /// <returns></returns>
        public static bool Us_DLL_Load_File_Check(string sBasePath, string sWebName)
        {
            if (string.IsNullOrEmpty(sWebName))
            {
                return false;
            }

            //这里是当前处理的文件名
            sWebName = sWebName + dllext;
            // For example, "Shop.Web" is checked as "Shop.Web.dll" under the base directory.
            var filePath = UsKMapPath.UsPathCombine(sBasePath, sWebName);
            return File.Exists(filePath);
        }

        /// <summary>
        /// 加载一个Web的DLL
        /// </summary>
        /// <param name="_partManager"></param>
        /// <param name="sBasePath"></param>
        /// <param name="sWebName"></param>
        public static void Us_DLL_Load_OneWeb(ApplicationPartManager _partManager, string sBasePath, string sWebName,
            bool isLoadView)
        {
            if (string.IsNullOrEmpty(sWebName))
            {
                return;
            }

            //这里是当前处理的文件名
            sWebName = sWebName + dllext;
            var filePath = UsKMapPath.UsPathCombine(sBasePath, sWebName);

            if (File.Exists(filePath))
            {
                try
                {
                    //加载当前的对象
                    var assembly = AssemblyLoadContext.Default.LoadFromAssemblyPath(filePath);

                    //添加到Mvc里去
                    var part = new AssemblyPart(assembly);
                    // The AssemblyPart lets MVC discover controllers in the assembly.
                    _partManager.ApplicationParts.Add(part);

                    // With isLoadView false, only the controllers are exposed, and the assembly's
                    // compiled views stay unused.
                    if (isLoadView)
                    {
                        //添加编译后的Razor 部分
                        var razorPart = new CompiledRazorAssemblyPart(assembly);
                        _partManager.ApplicationParts.Add(razorPart);
                    }

                    UsKFileLogTools.AddLog(
                        MethodBase.GetCurrentMethod().Name + ":" + "成功加载:" + sWebName, LogType.Debug);
                }
                catch (Exception e)
                {
                    // Load errors are logged and not rethrown, so one bad module does not stop the
                    // others.
                    UsKFileLogTools.AddLog(MethodBase.GetCurrentMethod().Name, e);
                }
            }
            else
            {
                UsKFileLogTools.AddLog(MethodBase.GetCurrentMethod().Name + ":" + "无法加载:" + filePath, LogType.Debug);
            }
        }

        /// <summary>
        /// 加载一个非Web的DLL内容
        /// </summary>
        /// <param name="_partManager"></param>
        /// <param name="sBasePath"></param>
        /// <param name="sWebName"></param>
        public static void Us_DLL_Load_OneDLL(
            ApplicationPartManager _partManager, string sBasePath, string sWebName)
        {
            if (string.IsNullOrEmpty(sWebName))
            {
                return;
            }

            //这里是当前处理的文件名
            sWebName = sWebName + dllext;

            var filePath = UsKMapPath.UsPathCombine(sBasePath, sWebName);
            if (File.Exists(filePath))
            {
                //加载当前的对象
                try
                {
                    // No application part is added. Loading only places the assembly in the
                    // default context, where later loads by name can find it.
                    AssemblyLoadContext.Default.LoadFromAssemblyPath(filePath);
                }
                catch (Exception e)
                {
                    UsKFileLogTools.AddLog(MethodBase.GetCurrentMethod().Name, e);
                }
            }
        }

        /// <summary>
        /// 加载一个Web的DLL
        /// </summary>
        /// <param name="services"></param>
        /// <param name="sDLL"></param>
        public static void Us_DLL_Load_Scoped(IServiceCollection
            services, string sDLL)
        {
            if (string.IsNullOrEmpty(sDLL) == false)
            {
                var mapping = Us_DLL_Load_Scoped_GetClassName(sDLL);
                foreach (var kv in mapping)
                {
                    foreach (var inter in kv.Value)
                    {
                        // For example, class OrderService : IOrderService registers IOrderService
                        // to OrderService with scoped lifetime. A type that implements no
                        // interfaces registers nothing.
                        services.AddScoped(inter, kv.Key);
                    }
                }
            }
        }

        /// <summary>
        /// 找到一个DLL的类名
        /// </summary>
        /// <param name="assemblyName"></param>
        /// <returns></returns>
        public static
            Dictionary<Type, Type[]> Us_DLL_Load_Scoped_GetClassName(string assemblyName)
        {
            if (string.IsNullOrEmpty(assemblyName) == false)
            {
                try
                {
                    // Resolves by assembly name, not by file path, unlike the other load methods.
                    var assembly = Assembly.Load(assemblyName); //获取程序集       如果是web容器的需要加载Assembly.Load("WebName")
                    var types = assembly.GetTypes().ToList(); //获取类型
                    //得到接口实现过滤出非接口
                    var mapping = new Dictionary<Type, Type[]>();
                    // Interfaces, abstract classes and open generic classes are filtered out, as
                    // they cannot be built; each remaining type in the assembly gets an entry,
                    // even one with an empty interface array.
                    var classTypes = from type in types
                        where !type.IsInterface && !type.IsAbstract && !type.IsGenericTypeDefinition
                        select type;
                    foreach (var type in classTypes)
                    {
                        var interAll = type.GetInterfaces();
                        mapping.Add(type, interAll);
                    }

                    return mapping;
                }
                catch (Exception e)
                {
                    // Any failure, including a type that cannot be loaded during GetTypes, ends in
                    // the empty dictionary below, so the assembly registers no services.
                    UsKFileLogTools.AddLog(MethodBase.GetCurrentMethod().Name, e);
                }
            }

            return new Dictionary<Type, Type[]>();
        }
    }

    /// <summary>
    /// 服务定位
    /// </summary>
    public static class UsServiceLocator
    {
        /// <summary>
        /// 服务提供者
        /// </summary>
        public static IServiceProvider Instance { get; set; }
    }
}
