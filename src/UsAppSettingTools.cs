/*
 * Keeps the service collection and configuration passed to the constructor in static fields,
 * builds one service provider from them, and lets static methods read settings afterwards. The
 * constructor must run first: until then, GetMonitor and GetSettingsModel return null or default
 * and GetSetting returns an empty string. If building the provider throws, the two provider-based
 * methods keep returning null or default, while GetSetting still works because the configuration
 * was stored before the build. A change callback re-registers itself on every configuration
 * reload.
 */
using System;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Us.Standard.UsTools;

namespace Us.Core.FrameWork.UsTools
{
    /// <summary>
    /// 扩展的AppSetting类
    /// </summary>
    public class UsAppSettingTools
    {
        private IDisposable _callbackRegistration;
        /// <summary>
        /// Built once in the constructor, so services added to the collection after that are not
        /// resolvable through it.
        /// </summary>
        private static ServiceProvider serviceProvider;
        private static IServiceCollection _services;
        private static IConfiguration _configuration;

        /// <summary>
        /// 创造实例
        /// </summary>
        /// <param name="services"></param>
        /// <param name="configuration"></param>
        public UsAppSettingTools(IServiceCollection services, IConfiguration configuration)
        {
            // Both fields are assigned before the null check, so a throw still leaves the non-null
            // argument stored.
            _services = services;
            _configuration = configuration;

            if (_services == null || _configuration == null)
            {
                throw new NullReferenceException("UsAppSettingTools Error");
            }

            try
            {
                serviceProvider = _services.BuildServiceProvider();
                //定义开始
                var reloadToken = configuration.GetReloadToken();
                // A reload token fires only once, so CallBack receives the configuration as state
                // and registers again on the fresh token.
                reloadToken.RegisterChangeCallback(CallBack, _configuration);
            }
            catch (Exception ex)
            {
                Console.WriteLine("_services.BuildServiceProvider():" + ex.ToString());
            }
        }
        
        private void CallBack(object obj)
        {
            // Drops the previous registration before taking a new one, so this field holds at most
            // one.
            _callbackRegistration?.Dispose();
            var conf = (IConfiguration)obj;

            _callbackRegistration = conf.GetReloadToken().RegisterChangeCallback(CallBack, obj);
        }
        
        /// <summary>
        /// 得到一个IOptionsMonitor的实例,其实只要支持IOptionsMonitor返回实例,IConfiguration也支持返回File修改状态的
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static IOptionsMonitor<T> GetMonitor<T>()
        {
            if (serviceProvider == null)
                return null;
                
            return serviceProvider.GetRequiredService<IOptionsMonitor<T>>();
        }
        
        /// <summary>
        /// 取得配置里的应用对象模型
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static T GetSettingsModel<T>()
        {
        
            if (serviceProvider == null)
            {
                return default;
            }
            return serviceProvider.GetRequiredService<IOptionsMonitor<T>>().CurrentValue;
        }
        
        /// <summary>
        /// 返回配置文件的一个key
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetSetting(string key)
        {
            if (_configuration == null)
                return "";
            if (string.IsNullOrEmpty(key))
                return "";
            // Colon-separated keys reach nested sections, e.g. "Logging:LogLevel:Default". Value
            // is null when the key is absent or names a section with children.
            return _configuration.GetSection(key).Value;
        }



    }
}
