using Demo.Service;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Us.Core.FrameWork.UsTools;

namespace Demo.Web.Controllers
{
    /// <summary>
    /// Controller of the example plug-in.
    /// </summary>
    [Route("Demo/[action]")]
    public class DemoController : Controller, IConfigController
    {
        private readonly IGreetService _greetService;
        private readonly IConfiguration _configuration;

        /// <summary>
        /// Takes the service that the loader registered and the host's configuration.
        /// </summary>
        public DemoController(IGreetService greetService, IConfiguration configuration)
        {
            _greetService = greetService;
            _configuration = configuration;
        }

        /// <summary>
        /// The plug-in's compiled view, showing the setting Demo:Title.
        /// </summary>
        public IActionResult ConfigEdit()
        {
            return View("ConfigEdit", UsAppSettingTools.GetSetting("Demo:Title"));
        }

        /// <summary>
        /// The setting named by ?key=.
        /// </summary>
        public IActionResult ConfigGet()
        {
            return Content(UsAppSettingTools.GetSetting(Request.Query["key"]));
        }

        /// <summary>
        /// Sets ?key= to ?value= in the host's configuration and returns the setting read back.
        /// </summary>
        public IActionResult ConfigSave()
        {
            string key = Request.Query["key"];
            _configuration[key] = Request.Query["value"];
            return Content(UsAppSettingTools.GetSetting(key));
        }

        /// <summary>
        /// The service's greeting for ?name=.
        /// </summary>
        public IActionResult ConfigTest()
        {
            return Content(_greetService.Greet(Request.Query["name"]));
        }
    }
}
