/*
 * Checks how a gateway folder's Gateway.ini is parsed into a GatewayConfiguration and rewritten
 * after drivers, interfaces or routing change. Each test writes a variant of the sample file into
 * its own temporary folder through Load, edits the returned object, saves it with SetConfiguration
 * and inspects the raw text section by section through Lines. RemoveSection builds variants that
 * lack a section, so the parser must find a driver elsewhere or tolerate its absence. The rewrite
 * is expected to comment lines out with ";" rather than delete them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JaldeMex.GatewayService;
using JaldeMex.GatewayService.ServiceControl;
using JaldeMex.GatewayService.ServiceControl.GatewayConfigFile;
using Xunit;

namespace GatewaySuite.Tests
{
    /// <summary>Reading a gateway folder's Gateway.ini and writing it back, on copies of the sample file.</summary>
    public class GatewayIniTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets a fresh folder, and Dispose
        /// deletes it.
        /// </summary>
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ini-" + Guid.NewGuid().ToString("N"))).FullName;

        private static readonly string Sample = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Gateway.ini"));

        private string Ini
        {
            get { return File.ReadAllText(Path.Combine(folder, "Gateway.ini")); }
        }

        /// <summary>
        /// This overwrites any earlier Gateway.ini in the folder, so a test can reload different
        /// content midway.
        /// </summary>
        private GatewayConfiguration Load(string content)
        {
            File.WriteAllText(Path.Combine(folder, "Gateway.ini"), content);
            return GatewayConfigurationServices.GetConfiguration(folder);
        }

        /// <summary>
        /// The section must exist, or IndexOf gives -1 and Remove throws. Removal runs through the
        /// newline before the next header, so that header stays at a line start. For
        /// "[A]\nx\n[B]\ny" and section A, start is 0 and end is 5, so Remove(0, 6) leaves
        /// "[B]\ny". The last section is cut to the end of the text.
        /// </summary>
        private static string RemoveSection(string content, string section)
        {
            int start = content.IndexOf("[" + section + "]");
            int end = content.IndexOf("\n[", start + 1);
            return content.Remove(start, (end < 0 ? content.Length : end + 1) - start);
        }

        /// <summary>
        /// The carriage returns are trimmed so CRLF files compare line by line. The result holds
        /// the lines after the header up to the next line starting with "[", comments included, and
        /// is empty when the section is missing.
        /// </summary>
        private static string[] Lines(string content, string section)
        {
            return content.Split('\n').Select(l => l.TrimEnd('\r'))
                       .SkipWhile(l => l != "[" + section + "]").Skip(1).TakeWhile(l => !l.StartsWith("[")).ToArray();
        }

        /// <summary>
        /// GetDeviceDriverByID returns null for an absent driver, as the SharedMemory check shows,
        /// so the id must exist. The whole configuration is written, not only the flag.
        /// </summary>
        private void Set(GatewayConfiguration configuration, string driverId, bool enabled)
        {
            configuration.GetDeviceDriverByID(driverId).Enabled = enabled;
            GatewayConfigurationServices.SetConfiguration(folder, configuration);
        }

        [Fact]
        public void Read_GivesDriversInterfacesRouterAndVersion()
        {
            var configuration = Load(Sample);

            Assert.Equal(new Version(1, 2, 0, 0), configuration.Version);
            var usb = configuration.GetDeviceDriverByID("LMC078_USB");
            Assert.True(usb.Exists && usb.Enabled);
            Assert.Equal(new[] { "USB Serial Port", "Serial Port, USB Multi-function Cable" }, usb.CheckWithPortNames);
            var bluetooth = configuration.GetDeviceDriverByID("M2xx_Bluetooth");
            Assert.True(bluetooth.Exists && !bluetooth.Enabled);
            Assert.Equal("88", bluetooth.ComPort);
            Assert.Null(configuration.GetDeviceDriverByID("SharedMemory"));
            Assert.Equal(new[] { "127.0.0.2:True", "127.0.0.3:False" }, configuration.EthernetInterfaces.Select(e => e.IpAddress + ":" + e.Enabled));
            Assert.Equal(3, configuration.ComponentRouter.NumberOfSubnets);
            Assert.Equal(1, configuration.ComponentRouter.EnableParallelRouting);
            // Reading alone leaves the file byte-for-byte unchanged.
            Assert.Equal(Sample, Ini);
        }

        [Fact]
        public void Usb_ThroughTheUsbSection_TogglesItsSubSectionOnly()
        {
            var configuration = Load(Sample);

            Set(configuration, "LMC078_USB", false);
            Assert.Equal(new[] { ";# LMC078 USB", ";0.Name=IM01", ";0.ID=LMC078_USB", ";0.Driver=libdrvusb_tvda.so.1" }, Lines(Ini, "CmpBlkDrvBulkUsb").Take(4));
            // The same device's Com entry stays active, because only the USB section is toggled
            // when it exists.
            Assert.Contains("Com.0.Name=XX8USB", Ini);
            Assert.False(GatewayConfigurationServices.GetConfiguration(folder).GetDeviceDriverByID("LMC078_USB").Enabled);

            Set(configuration, "LMC078_USB", true);
            Assert.Equal(new[] { ";# LMC078 USB", "0.Name=IM01", "0.ID=LMC078_USB", "0.Driver=libdrvusb_tvda.so.1" }, Lines(Ini, "CmpBlkDrvBulkUsb").Take(4));
        }

        [Fact]
        public void Usb_ThroughTheComSection_TogglesComRouterAndPortNames()
        {
            // Without the USB section, the driver is found through the Com section instead. The
            // edited port name shows that in-memory changes reach SysCom on save.
            var configuration = Load(RemoveSection(Sample, "CmpBlkDrvBulkUsb"));
            configuration.GetDeviceDriverByID("LMC078_USB").CheckWithPortNames[0] = "USB Serial Port (COM9)";

            Set(configuration, "LMC078_USB", false);
            Assert.Equal(new[] { ";# XX8USB", ";Com.0.Name=XX8USB", ";Com.0.Port=5", ";Com.0.EnableAutoAddressing=1" }, Lines(Ini, "CmpBlkDrvCom").Take(4));
            Assert.Contains(";0.Subnet.2.Interface=XX8USB", Lines(Ini, "CmpRouter"));
            // Disabling the interface lowers the router's subnet count from 3 to 2, and
            // re-enabling restores 3.
            Assert.Contains("0.NumSubnets=2", Lines(Ini, "CmpRouter"));
            Assert.Contains(";Com.CheckWithPortName.0=USB Serial Port (COM9)", Lines(Ini, "SysCom"));
            Assert.Contains(";Com.CheckWithPortName.0=Serial Port, USB Multi-function Cable", Lines(Ini, "SysCom"));
            var reread = GatewayConfigurationServices.GetConfiguration(folder).GetDeviceDriverByID("LMC078_USB");
            Assert.True(reread.Exists && !reread.Enabled);

            Set(configuration, "LMC078_USB", true);
            Assert.Contains("Com.0.Name=XX8USB", Lines(Ini, "CmpBlkDrvCom"));
            Assert.Contains("0.NumSubnets=3", Lines(Ini, "CmpRouter"));
            Assert.Contains("Com.CheckWithPortName.0=USB Serial Port (COM9)", Lines(Ini, "SysCom"));
        }

        [Fact]
        public void Bluetooth_EnabledWithItsComPort_JoinsComAndRouter()
        {
            var configuration = Load(Sample);
            var bluetooth = configuration.GetDeviceDriverByID("M2xx_Bluetooth");
            bluetooth.ComPort = "7";

            Set(configuration, "M2xx_Bluetooth", true);

            // Skip(4) passes over the four XX8USB lines, so the new Com.1 entry follows them.
            Assert.Equal(new[] { ";# Bluetooth", "Com.1.Name=COM<1>", "Com.1.Port=7" }, Lines(Ini, "CmpBlkDrvCom").Skip(4).Take(3));
            Assert.Contains("0.Subnet.3.Interface=COM<1>", Lines(Ini, "CmpRouter"));
            Assert.Contains("0.NumSubnets=4", Lines(Ini, "CmpRouter"));
            var reread = GatewayConfigurationServices.GetConfiguration(folder).GetDeviceDriverByID("M2xx_Bluetooth");
            Assert.True(reread.Enabled);
            Assert.Equal("7", reread.ComPort);
        }

        [Fact]
        public void UnknownGateway_IsTakenForSharedMemory_WhichToggles()
        {
            // With neither Com nor USB sections, the parser reports a SharedMemory driver, which
            // the full sample lacks.
            string content = RemoveSection(RemoveSection(Sample, "CmpBlkDrvCom"), "CmpBlkDrvBulkUsb");
            var configuration = Load(content);
            Assert.True(configuration.GetDeviceDriverByID("SharedMemory").Enabled);

            Set(configuration, "SharedMemory", false);

            // Only the BaseName line is commented out; Size stays active.
            Assert.Equal(new[] { ";0.BaseName=BlkDrvShm", "0.Size=65536" }, Lines(Ini, "CmpBlkDrvShm").Take(2));
            Assert.Contains(";0.Subnet.1.Interface=BlkDrvShm", Lines(Ini, "CmpRouter"));
            // The asserts show two Subnet.1 lines, and only the one naming BlkDrvShm is commented
            // out.
            Assert.Contains("0.Subnet.1.Interface=XX8USB", Lines(Ini, "CmpRouter"));
            Assert.False(GatewayConfigurationServices.GetConfiguration(folder).GetDeviceDriverByID("SharedMemory").Enabled);
        }

        [Fact]
        public void ScannedAddressesAndParallelRouting_AreWrittenBack()
        {
            var configuration = Load(Sample);
            configuration.EthernetInterfaces = new List<EthernetInterface> { new EthernetInterface("127.0.0.2", false), new EthernetInterface("127.0.0.3", true) };
            configuration.ComponentRouter.EnableParallelRouting = 2;

            GatewayConfigurationServices.SetConfiguration(folder, configuration);

            string[] udp = Lines(Ini, "CmpBlkDrvUdp");
            Assert.Contains(";itf.1.ipaddress=127.0.0.2", udp);
            Assert.Contains("itf.1.ipaddress=127.0.0.3", udp);
            Assert.Contains("MaxInterfaces=2", udp);
            // Comment lines already in the section survive the rewrite.
            Assert.Contains(";Maximum number of adapters to open", udp);
            Assert.Contains("0.EnableParallelRouting=2", Lines(Ini, "CmpRouter"));
            Assert.Contains("; Sample gateway driver configuration (stand-in gateway)", Ini);

            configuration.EthernetInterfaces.ForEach(e => e.Enabled = false);
            GatewayConfigurationServices.SetConfiguration(folder, configuration);
            // When every interface is disabled, the MaxInterfaces line itself is commented out,
            // carrying 1.
            Assert.Contains(";MaxInterfaces=1", Lines(Ini, "CmpBlkDrvUdp"));

            // a shorter list disables the adapters after it
            configuration = Load(Sample.Replace(";itf.2.ipaddress", "itf.2.ipaddress"));
            configuration.EthernetInterfaces = new List<EthernetInterface> { new EthernetInterface("127.0.0.2", true) };
            GatewayConfigurationServices.SetConfiguration(folder, configuration);
            Assert.Contains("itf.1.ipaddress=127.0.0.2", Lines(Ini, "CmpBlkDrvUdp"));
            Assert.Contains(";itf.2.ipaddress=127.0.0.3", Lines(Ini, "CmpBlkDrvUdp"));
            // A list shorter than the file's entries comments out the surplus line but leaves
            // MaxInterfaces at 2.
            Assert.Contains("MaxInterfaces=2", Lines(Ini, "CmpBlkDrvUdp"));
        }

        [Fact]
        public void IniFile_ReadsLongValuesWholeAndNoSectionNamesFromAFileWithout()
        {
            string value = new string('x', 300);
            string file = Path.Combine(folder, "Gateway.ini");
            File.WriteAllText(file, "[Gateway]\r\nName=" + value + "\r\n");
            // A value of 300 characters comes back whole.
            Assert.Equal(value, new IniFile(file).ReadValue("Gateway", "Name"));
            Assert.Equal(new[] { "Gateway" }, new IniFile(file).GetSectionNames());

            File.WriteAllText(file, "; no sections\r\n");
            Assert.Empty(new IniFile(file).GetSectionNames());
        }

        [Fact]
        public void MissingFileOrSections_AreToleratedOnReadAndWrite()
        {
            // With no Gateway.ini yet written, GetConfiguration returns null.
            Assert.Null(GatewayConfigurationServices.GetConfiguration(folder));

            var configuration = Load(RemoveSection(RemoveSection(Sample, "CmpBlkDrvUdp"), "CmpRouter"));
            Assert.Empty(configuration.EthernetInterfaces);
            Assert.Null(configuration.ComponentRouter);

            configuration.EthernetInterfaces.Add(new EthernetInterface("10.0.0.1", true));
            Set(configuration, "LMC078_USB", false);
            // Saving does not recreate removed sections, even with a newly added interface.
            Assert.DoesNotContain("[CmpBlkDrvUdp]", Ini);
            Assert.DoesNotContain("[CmpRouter]", Ini);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }
    }
}
