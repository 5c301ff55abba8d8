/*
 * Builds a web host that sets up static setting access, loads the plug-in modules listed in
 * bhpconfig.json into MVC, then serves their controllers.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Us.Core.FrameWork.UsTools;

var builder = WebApplication.CreateBuilder(args);
new UsAppSettingTools(builder.Services, builder.Configuration);
var mvc = builder.Services.AddControllersWithViews();
UsServiceAdd.Us_BHP_Load_In(mvc.PartManager, builder.Services, UsServiceAdd.Us_BHP_GetConfig());
var app = builder.Build();
app.MapControllers();
app.Run();
