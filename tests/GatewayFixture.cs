/*
 * Builds one shared environment for every test in the "gateway service" collection. It creates a
 * unique temporary root with four gateway folders copied from the test output, registry keys for
 * the two registry-based sources, and the service settings file beside the test binaries.
 * GATEWAY_SCM_DIR points the service-control layer at a folder under that root. Tests read paths
 * back through GatewayPath and the saved settings through ConfigFileText. Dispose removes the test
 * service and the registry tree after the collection's last test.
 */
using System;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace GatewaySuite.Tests
{
    /// <summary>
    /// The service's settings file and the service-manager state of one test run. Configuration is
    /// static and reads GatewayService.config from the program's folder once, so this writes it
    /// before anything touches it: FileSystem sources (with and without SpecialFolder) for the
    /// stand-in gateways A and B, and registry-resolved ConstantKey and SearchKey sources.
    /// </summary>
    public sealed class GatewayFixture : IDisposable
    {
        public const string ServiceName = "JaldeMexTestGateway";
        public const string RegistryKey = @"SOFTWARE\JaldeMexTests";
        /// <summary>
        /// Field initializers run before the constructor body, so Root already exists when the
        /// constructor builds paths from it. The GUID in "N" form keeps each run's folder apart.
        /// </summary>
        public readonly string Root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "gw-" + Guid.NewGuid().ToString("N"))).FullName;

        public GatewayFixture()
        {
            // This is set before any service-control call, and the service tests' Pid reads the
            // services subfolder below it.
            Environment.SetEnvironmentVariable("GATEWAY_SCM_DIR", Path.Combine(Root, "scm"));
            foreach (string gateway in new[] { "GatewayA", "GatewayB", "GatewayC", "GatewayD" })
            {
                string folder = Directory.CreateDirectory(Path.Combine(Root, gateway)).FullName;
                File.Copy(Path.Combine(Base, "GatewayStandIn.exe"), Path.Combine(folder, "GatewayStandIn.exe"));
                File.Copy(Path.Combine(Base, "Gateway.ini"), Path.Combine(folder, "Gateway.ini"));
            }

            Registry.LocalMachine.CreateSubKey(RegistryKey + @"\Constant").SetValue("InstallDir", Root);
            // The DisplayName carries a version suffix beyond the SearchKey source's search value.
            // InstallLocation is Root, under which the GatewayD folder was created.
            using (RegistryKey product = Registry.LocalMachine.CreateSubKey(RegistryKey + @"\Uninstall\{0001}"))
            {
                product.SetValue("DisplayName", "JaldeMex Gateway D 1.2");
                product.SetValue("InstallLocation", Root);
            }

            // This is written after the folders and keys exist. The format string holds no literal
            // braces, so any added to the XML would need doubling. The ConstantKey entry prefixes
            // {2} with the hive name and the SearchKey entry does not.
            File.WriteAllText(Path.Combine(Base, "GatewayService.config"), string.Format(@"<?xml version=""1.0"" encoding=""utf-8""?>
<Configuration>
  <ArrayOfAnyType xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"">
    <anyType xsi:type=""ServiceSettings"">
      <GatewayServiceName>{0}</GatewayServiceName>
      <EnableRecheck>false</EnableRecheck>
      <RecheckTimeSpan>5</RecheckTimeSpan>
    </anyType>
    <anyType xsi:type=""FileSystem""><Name>Gateway A</Name><Suggested>true</Suggested><Folder>{1}/GatewayA</Folder><Executable>GatewayStandIn.exe</Executable></anyType>
    <anyType xsi:type=""FileSystem""><Name>Gateway B</Name><Suggested>false</Suggested><Folder>{1}/GatewayB</Folder><Executable>GatewayStandIn.exe</Executable></anyType>
    <anyType xsi:type=""ConstantKey""><Name>Gateway C</Name><KeyName>HKEY_LOCAL_MACHINE\{2}\Constant</KeyName><KeyValue>InstallDir</KeyValue><Folder>GatewayC</Folder><Executable>GatewayStandIn.exe</Executable></anyType>
    <anyType xsi:type=""SearchKey""><Name>Gateway D</Name><KeyName>{2}\Uninstall</KeyName><KeySearchAttribute>DisplayName</KeySearchAttribute><KeySearchAttributeValue>JaldeMex Gateway D</KeySearchAttributeValue><KeyValue>InstallLocation</KeyValue><Folder>GatewayD</Folder><Executable>GatewayStandIn.exe</Executable></anyType>
    <anyType xsi:type=""FileSystem""><Name>Gateway E</Name><SpecialFolder>LocalApplicationData</SpecialFolder><Folder>JaldeMexTests/GatewayE</Folder><Executable>GatewayStandIn.exe</Executable></anyType>
  </ArrayOfAnyType>
</Configuration>", ServiceName, Root, RegistryKey));
        }

        public static string Base
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        public string GatewayPath(string gateway)
        {
            return Path.Combine(Root, gateway, "GatewayStandIn.exe");
        }

        public static string ConfigFileText
        {
            get { return File.ReadAllText(Path.Combine(Base, "GatewayService.config")); }
        }

        public void Dispose()
        {
            JaldeMex.GatewayService.ServiceControl.ServiceMonitorManaged.UninstallService(ServiceName);
            // With false, a key that is already gone does not throw.
            Registry.LocalMachine.DeleteSubKeyTree(RegistryKey, false);
        }
    }

    /// <summary>
    /// Test classes marked [Collection("gateway service")] share this one fixture instance, and
    /// xUnit does not run them in parallel with each other, which one service name and static
    /// settings require.
    /// </summary>
    [CollectionDefinition("gateway service")]
    public class GatewayServiceCollection : ICollectionFixture<GatewayFixture>
    {
    }
}
