/*
 * Checks how the service's settings are loaded, resolved and written back, using the settings file
 * that the shared "gateway service" fixture sets up. One test checks that each gateway source kind
 * resolves to the expected path and installed state, or to an uninstalled path under
 * LocalApplicationData. Another checks that GenericSerializer.SaveAs writes to a bare file name in
 * the current directory and leaves the previous file intact when serializing throws. The last
 * checks that assigning a setting rewrites the file at once; the old value is put back afterwards,
 * because the settings are shared state for the whole collection.
 */
using System;
using System.IO;
using System.Linq;
using JaldeMex.GatewayService;
using Xunit;

namespace GatewaySuite.Tests
{
    [Collection("gateway service")]
    public class ConfigurationTests
    {
        private readonly GatewayFixture fixture;

        public ConfigurationTests(GatewayFixture fixture)
        {
            this.fixture = fixture;
        }

        private GatewaySource Source(string name)
        {
            // First throws if no source has that name, so a source that was not loaded fails the
            // test here.
            return GatewayCollection.Gateways.First(g => g.Name == name);
        }

        [Fact]
        public void LoadingTheSettingsFile_FillsSettingsAndResolvesEachSourceKind()
        {
            Assert.Equal(GatewayFixture.ServiceName, Configuration.ServiceSettings.GatewayServiceName);

            Assert.Equal(fixture.GatewayPath("GatewayA"), Source("Gateway A").Path);
            Assert.True(Source("Gateway A").Installed);
            Assert.True(Source("Gateway A").Suggested);
            Assert.Equal(fixture.GatewayPath("GatewayC"), Source("Gateway C").Path);
            Assert.True(Source("Gateway C").Installed);
            Assert.Equal(fixture.GatewayPath("GatewayD"), Source("Gateway D").Path);
            Assert.True(Source("Gateway D").Installed);

            string specialFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // Gateway E resolves to a path under the user's LocalApplicationData but is reported
            // as not installed.
            Assert.Equal(Path.Combine(specialFolder, "JaldeMexTests/GatewayE", "GatewayStandIn.exe"), Source("Gateway E").Path);
            Assert.False(Source("Gateway E").Installed);
        }

        [Fact]
        public void SaveAs_TakesAPlainFileNameAndKeepsTheOldFileWhenSerializingFails()
        {
            string folder = Directory.CreateDirectory(Path.Combine(fixture.Root, "saved")).FullName;
            string before = Environment.CurrentDirectory;
            // SaveAs is given a plain file name, so the file lands in the current directory. The
            // directory is process-wide, which is why it is restored in the finally block.
            Environment.CurrentDirectory = folder;
            try
            {
                GenericSerializer.SaveAs(new ServiceSettings { GatewayServiceName = "Saved" }, "saved.config");
                Assert.Contains("<GatewayServiceName>Saved</GatewayServiceName>", File.ReadAllText(Path.Combine(folder, "saved.config")));

                // A Dictionary is expected to fail to serialize. The reread that follows shows the
                // earlier "Saved" file is still intact.
                Assert.ThrowsAny<Exception>(() => GenericSerializer.SaveAs(new System.Collections.Generic.Dictionary<string, string>(), "saved.config"));
                Assert.Contains("<GatewayServiceName>Saved</GatewayServiceName>", File.ReadAllText(Path.Combine(folder, "saved.config")));
            }
            finally
            {
                Environment.CurrentDirectory = before;
            }
        }

        [Fact]
        public void ChangingASetting_RewritesTheFile()
        {
            int before = Configuration.ServiceSettings.RecheckTimeSpan;
            try
            {
                // The assignment alone rewrites the file; the test calls no save method.
                Configuration.ServiceSettings.RecheckTimeSpan = 42;

                string text = GatewayFixture.ConfigFileText;
                Assert.Contains("<RecheckTimeSpan>42</RecheckTimeSpan>", text);
                // The rewrite keeps the gateway sources as well as the changed setting.
                Assert.Contains("<Name>Gateway D</Name>", text);
            }
            finally
            {
                // Restoring the value rewrites the file again, so other tests in the collection
                // see the original settings.
                Configuration.ServiceSettings.RecheckTimeSpan = before;
            }
        }
    }
}
