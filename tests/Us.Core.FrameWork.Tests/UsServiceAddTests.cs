/*
 * Exercises the plug-in loader in three ways: reading the module list from
 * usconfig/bhpconfig.json, logging a missing web DLL, and loading modules into an
 * ApplicationPartManager and a ServiceCollection. Demo.Web, Demo.Service and the test assembly act
 * as plug-ins. The loading tests check the parts added, the scoped registrations and what
 * UsServiceLocator.Instance resolves afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.AspNetCore.Mvc.ApplicationParts;
using Microsoft.Extensions.DependencyInjection;
using Us.Core.FrameWork.UsTools;
using Us.Standard.UsTools;
using Xunit;

namespace Us.Core.FrameWork.Tests
{
    // The loader keeps UsServiceLocator.Instance and loaded assemblies process-wide, so its tests stay in one class.
    public class UsServiceAddTests
    {
        /// <summary>
        /// Builds one module entry with exactly one referenced DLL name, which is enough for the
        /// loader tests.
        /// </summary>
        private static UsBhpItem Module(bool isEnable, string main, string quote, string scoped)
        {
            return new UsBhpItem
            {
                IsEnable = isEnable,
                PlugDLLMain = main,
                PlugDLLQuote = new List<string> { quote },
                PlugDLLScoped = scoped
            };
        }

        [Fact]
        public void GetConfigReadsTheModuleList()
        {
            var dir = Path.Combine(AppContext.BaseDirectory, "usconfig");
            Directory.CreateDirectory(dir);
            // Writes the file where Us_BHP_GetConfig reads it; the second entry's empty
            // PlugDLLQuote array is expected back as an empty list, not null.
            File.WriteAllText(Path.Combine(dir, "bhpconfig.json"),
                "[{\"IsEnable\":true,\"PlugDLLMain\":\"Shop.Web\",\"PlugDLLQuote\":[\"Shop.Data\",\"Shop.Api\"],\"PlugDLLScoped\":\"Shop.Service\"}," +
                "{\"IsEnable\":false,\"PlugDLLMain\":\"Blog.Web\",\"PlugDLLQuote\":[],\"PlugDLLScoped\":\"Blog.Service\"}]");

            var list = UsServiceAdd.Us_BHP_GetConfig();

            Assert.Equal(2, list.Count);
            Assert.True(list[0].IsEnable);
            Assert.Equal("Shop.Web", list[0].PlugDLLMain);
            Assert.Equal(new[] { "Shop.Data", "Shop.Api" }, list[0].PlugDLLQuote);
            Assert.Equal("Shop.Service", list[0].PlugDLLScoped);
            Assert.False(list[1].IsEnable);
            Assert.Equal("Blog.Web", list[1].PlugDLLMain);
            Assert.Empty(list[1].PlugDLLQuote);
            Assert.Equal("Blog.Service", list[1].PlugDLLScoped);
        }

        [Fact]
        public void AbsentWebDllIsLogged()
        {
            // No Absent.Web.dll exists, so instead of throwing, the call is expected to log the
            // full path it tried to uslog/uslog.txt under the base directory.
            UsServiceAdd.Us_DLL_Load_OneWeb(new ApplicationPartManager(), AppContext.BaseDirectory, "Absent.Web", true);

            var log = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "uslog", "uslog.txt"));
            Assert.Contains("Us_DLL_Load_OneWeb:无法加载:" + Path.Combine(AppContext.BaseDirectory, "Absent.Web.dll"), log);
        }

        [Fact]
        public void LoadsEnabledModulesOnly()
        {
            var partManager = new ApplicationPartManager();
            var services = new ServiceCollection();

            UsServiceAdd.Us_BHP_Load_In(partManager, services, new List<UsBhpItem>
            {
                // Disabled, though its DLL is there: listed first so that it would be taken if it counted.
                Module(false, "Demo.Service", "Demo.Web", "Demo.Service"),
                Module(true, "Demo.Web", "Demo.Service", "Demo.Service"),
                Module(true, "Absent.Web", "Absent.Service", "Absent.Service")
            });

            // Only the enabled Demo.Web module yields parts: first an AssemblyPart, then a
            // CompiledRazorAssemblyPart, both named Demo.Web. The disabled entry adds no
            // Demo.Service part, and Absent.Web adds nothing.
            Assert.Equal(new[] { "Demo.Web", "Demo.Web" }, partManager.ApplicationParts.Select(p => p.Name));
            Assert.Single(partManager.ApplicationParts.OfType<CompiledRazorAssemblyPart>());
            Assert.IsType<AssemblyPart>(partManager.ApplicationParts[0]);

            var serviceAssembly = Assembly.Load("Demo.Service");
            var greetInterface = serviceAssembly.GetType("Demo.Service.IGreetService");
            // Exactly one scoped IGreetService registration, backed by GreetService, is expected,
            // even though two enabled modules name a scoped DLL.
            var descriptor = Assert.Single(services, d => d.ServiceType == greetInterface);
            Assert.Equal(serviceAssembly.GetType("Demo.Service.GreetService"), descriptor.ImplementationType);
            Assert.Equal(ServiceLifetime.Scoped, descriptor.Lifetime);

            // UsServiceLocator.Instance should resolve from the services just loaded; Greet is
            // invoked by reflection, and "Hello, " + "Ann" + "!" gives "Hello, Ann!".
            using (var scope = UsServiceLocator.Instance.CreateScope())
            {
                var greet = scope.ServiceProvider.GetRequiredService(greetInterface);
                Assert.Equal("Hello, Ann!", greetInterface.GetMethod("Greet").Invoke(greet, new object[] { "Ann" }));
            }
        }

        [Fact]
        public void WebDllThatIsAlsoScopedRegistersTheLoadedTypes()
        {
            var partManager = new ApplicationPartManager();
            var services = new ServiceCollection();

            // Here the scoped DLL is the web DLL itself, so its controller, which implements
            // IConfigController, should be registered; the controller type is taken from the added
            // part so that both refer to the same loaded assembly.
            UsServiceAdd.Us_BHP_Load_In(partManager, services, new List<UsBhpItem> { Module(true, "Demo.Web", "Demo.Service", "Demo.Web") });

            var controller = partManager.ApplicationParts.OfType<AssemblyPart>().First().Assembly.GetType("Demo.Web.Controllers.DemoController");
            Assert.Contains(services, d => d.ServiceType == typeof(IConfigController) && d.ImplementationType == controller);
        }

        [Fact]
        public void AbstractAndGenericClassesAreNotRegistered()
        {
            var services = new ServiceCollection();

            // The test assembly serves as both the referenced and the scoped DLL while the web DLL
            // is absent; only the concrete, closed Square is expected as an IShape implementation.
            UsServiceAdd.Us_BHP_Load_In(new ApplicationPartManager(), services, new List<UsBhpItem> { Module(true, "Absent.Web", "Us.Core.FrameWork.Tests", "Us.Core.FrameWork.Tests") });

            Assert.Equal(new[] { typeof(Square) }, services.Where(d => d.ServiceType == typeof(IShape)).Select(d => d.ImplementationType));
            Assert.IsType<Square>(UsServiceLocator.Instance.CreateScope().ServiceProvider.GetRequiredService<IShape>());
        }

        [Fact]
        public void WithoutViewsAndNoPartAddedTwice()
        {
            var partManager = new ApplicationPartManager();
            var modules = new List<UsBhpItem> { Module(true, "Demo.Web", "Demo.Service", "Demo.Service") };

            // Passing false leaves out the compiled Razor part, and the second identical call must
            // not add Demo.Web again.
            UsServiceAdd.Us_BHP_Load_In(partManager, new ServiceCollection(), modules, false);
            UsServiceAdd.Us_BHP_Load_In(partManager, new ServiceCollection(), modules, false);

            var part = Assert.Single(partManager.ApplicationParts);
            Assert.IsType<AssemblyPart>(part);
            Assert.Equal("Demo.Web", part.Name);
        }
    }

    // Scoped types of the test assembly itself: only Square can be built for IShape.
    public interface IShape
    {
    }

    public abstract class ShapeBase : IShape
    {
    }

    /// <summary>
    /// Implements IShape only through ShapeBase, so its registration depends on inherited
    /// interfaces being counted.
    /// </summary>
    public class Square : ShapeBase
    {
    }

    /// <summary>
    /// Open generic, so there is no type argument to construct it with, and it is expected to be
    /// skipped.
    /// </summary>
    public class ShapeList<T> : IShape
    {
    }
}
