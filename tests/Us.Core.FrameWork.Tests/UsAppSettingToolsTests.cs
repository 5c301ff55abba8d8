/*
 * Checks that UsAppSettingTools, once constructed from a service collection and configuration,
 * serves plain keys, bound option classes and an options monitor through static getters, and that
 * bound options follow configuration reloads.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Us.Core.FrameWork.UsTools;
using Xunit;

namespace Us.Core.FrameWork.Tests
{
    // UsAppSettingTools keeps static state, so every test of it stays in this class.
    public class UsAppSettingToolsTests
    {
        public class ShopOptions
        {
            public string Name { get; set; }
        }

        [Fact]
        public void ReadsSettingsAndFollowsReloads()
        {
            var configuration = new ConfigurationBuilder()
                .AddInMemoryCollection(new Dictionary<string, string>
                {
                    ["A:B"] = "nested",
                    ["Shop:Name"] = "first"
                })
                .Build();
            var services = new ServiceCollection();
            // Binds ShopOptions to the Shop section before the tools receive the service
            // collection; GetSettingsModel and GetMonitor are expected to read this binding.
            services.Configure<ShopOptions>(configuration.GetSection("Shop"));

            new UsAppSettingTools(services, configuration);

            Assert.Equal("nested", UsAppSettingTools.GetSetting("A:B"));
            Assert.Equal("first", UsAppSettingTools.GetSettingsModel<ShopOptions>().Name);
            Assert.Equal("first", UsAppSettingTools.GetMonitor<ShopOptions>().CurrentValue.Name);
            foreach (var name in new[] { "second", "third" })
            {
                // Setting a value and calling Reload fires the configuration's change token, so
                // each pass from "first" to "second" to "third" expects the new name and not one
                // cached at the first read.
                configuration["Shop:Name"] = name;
                configuration.Reload();
                Assert.Equal(name, UsAppSettingTools.GetSettingsModel<ShopOptions>().Name);
            }
        }

        [Fact]
        public void NullArgumentThrowsAndEmptyKeyGivesEmpty()
        {
            var configuration = new ConfigurationBuilder().Build();
            // A null service collection is expected to surface as a NullReferenceException rather
            // than an ArgumentNullException.
            Assert.Throws<NullReferenceException>(() => new UsAppSettingTools(null, configuration));
            Assert.Equal("", UsAppSettingTools.GetSetting(""));
        }
    }
}
