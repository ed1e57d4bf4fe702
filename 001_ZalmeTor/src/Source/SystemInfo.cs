/*
 * Collects machine details through network interfaces, WMI queries and the registry: network
 * address, OS name and version, processor, memory, graphics adapters and .NET Framework release.
 * GetOSInfo and GetHardwareInfo copy these results into a SystemData object. Six of the eight
 * getters catch any exception, report it with ErrorHandler.Handle(ex, false) and return null, so a
 * failed query leaves that field null instead of stopping the others. GetComputerName and
 * GetDotNetFrameworkVersion have no catch, so their exceptions reach the caller.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Management;
using System.Text;
using Microsoft.Win32;

namespace ZalmeTor.Source
{
    public class SystemInfo
    {
        public static string GetMacAddress()
        {
            try
            {
                // Takes the first interface that is up and is not loopback. It returns null when
                // no interface matches. PhysicalAddress.ToString yields the hex digits with no
                // separators.
                return (from nic in NetworkInterface.GetAllNetworkInterfaces()
                        where nic.OperationalStatus == OperationalStatus.Up && nic.NetworkInterfaceType != NetworkInterfaceType.Loopback
                        select nic.GetPhysicalAddress().ToString()).FirstOrDefault();
            }
            catch (Exception ex)
            {
                ErrorHandler.Handle(ex, false);
            }
            return null;
        }
        public static string GetComputerName()
        {
            return Environment.MachineName;
        }
        public static string GetDotNetFrameworkVersion()
        {
            // Reads the 32-bit registry view of HKLM. It returns null when the key or its Release
            // value is absent.
            using (RegistryKey ndpKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\"))
            {
                if (ndpKey != null && ndpKey.GetValue("Release") != null)
                {
                    int releaseKey = (int)ndpKey.GetValue("Release");
                    // The thresholds are tested from highest to lowest, so the first match wins.
                    // For example, 461310 fails 528040 and 461808 but passes 461308, giving
                    // "4.7.1". Any value below 378389 falls through to null.
                    if (releaseKey >= 528040)
                        return "4.8 or later";
                    if (releaseKey >= 461808)
                        return "4.7.2";
                    if (releaseKey >= 461308)
                        return "4.7.1";
                    if (releaseKey >= 460798)
                        return "4.7";
                    if (releaseKey >= 394802)
                        return "4.6.2";
                    if (releaseKey >= 394254)
                        return "4.6.1";
                    if (releaseKey >= 393295)
                        return "4.6";
                    if (releaseKey >= 379893)
                        return "4.5.2";
                    if (releaseKey >= 378675)
                        return "4.5.1";
                    if (releaseKey >= 378389)
                        return "4.5";
                }
            }
            return null;
        }
        /// <summary>
        /// Fills four fields in order. An exception from the .NET lookup is not caught here, so it
        /// leaves NetFramework unset and reaches the caller.
        /// </summary>
        public static void GetOSInfo(SystemData info)
        {
            info.OSName = GetOSName();
            info.ComputerName = GetComputerName();
            info.OSVersion = Environment.OSVersion.VersionString;
            info.NetFramework = GetDotNetFrameworkVersion();
        }
        public static string GetOSName()
        {
            try
            {
                // Only the first Win32_OperatingSystem instance's Caption is used.
                var procs = new ManagementObjectSearcher("SELECT Caption FROM Win32_OperatingSystem").Get().Cast<ManagementObject>().Select(x => x.GetPropertyValue("Caption")).FirstOrDefault();
                // Returns "Unknown" when the query finds no instance, but returns null when the
                // query throws.
                return procs != null ? procs.ToString() : "Unknown";
            }
            catch (Exception ex)
            {
                ErrorHandler.Handle(ex, false);
            }
            return null;
        }
        public static string GetProcessorID()
        {
            try
            {
                var processorId = "";
                var cpuInfo = new ManagementClass("win32_processor");
                var cpuInfoCollection = cpuInfo.GetInstances();

                // The break keeps only the first processor's ID. With no instances the result
                // stays the empty string. A missing processorID value ends in the catch and yields
                // null.
                foreach (ManagementObject mo in cpuInfoCollection)
                {
                    processorId = mo.Properties["processorID"].Value.ToString();
                    break;
                }
                return processorId;
            }
            catch (Exception ex)
            {
                ErrorHandler.Handle(ex, false);
            }
            return null;
        }
        public static string GetGraphicCardsInfo()
        {
            try
            {
                var graphicInfos = new StringBuilder("");
                using (var searcher = new ManagementObjectSearcher("select * from Win32_VideoController"))
                {
                    // Each adapter adds six "Label : value" lines followed by a blank line. A null
                    // property concatenates as nothing, and no adapters gives an empty string.
                    foreach (ManagementObject obj in searcher.Get())
                    {
                        graphicInfos.Append("Name : " + obj["Name"] + "\n");
                        graphicInfos.Append("ID : " + obj["DeviceID"] + "\n");
                        graphicInfos.Append("RAM : " + obj["AdapterRAM"] + "\n");
                        graphicInfos.Append("Type : " + obj["AdapterDACType"] + "\n");
                        graphicInfos.Append("Version : " + obj["DriverVersion"] + "\n");
                        graphicInfos.Append("Processor : " + obj["VideoProcessor"] + "\n\n");
                    }
                }
                return graphicInfos.ToString();
            }
            catch (Exception ex)
            {
                ErrorHandler.Handle(ex, false);
            }
            return null;
        }
        public static string GetPhysicalMemory()
        {
            try
            {
                var win32Os =
                    new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_ComputerSystem")?.Get()
                        .Cast<ManagementObject>();
                // Returns TotalPhysicalMemory, a byte count, of the first computer-system instance
                // as text, or null when there is none.
                return win32Os?.Select(x => x.GetPropertyValue("TotalPhysicalMemory"))
                    .FirstOrDefault()?.ToString();
            }
            catch (Exception ex)
            {
                ErrorHandler.Handle(ex, false);
            }
            return null;
        }
        public static string GetCpuInfo()
        {
            try
            {

                var processorInfos = new StringBuilder("");
                ManagementObjectSearcher cpuInfoObjects = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_Processor");
                // Adds three lines per processor, each group ending in a blank line, so
                // multi-socket machines list every CPU.
                foreach (ManagementObject cpuInfoObject in cpuInfoObjects.Get())
                {
                    processorInfos.Append("ID : " + cpuInfoObject["processorID"] + "\n");
                    processorInfos.Append("Name : " + cpuInfoObject["Name"] + "\n");
                    processorInfos.Append("Speed : " + cpuInfoObject["MaxClockSpeed"] + "\n\n");
                }
                return processorInfos.ToString();
            }
            catch (Exception ex)
            {
                ErrorHandler.Handle(ex, false);
            }
            return null;
        }
        /// <summary>
        /// The getters run in sequence, and each one's failure only nulls its own field.
        /// </summary>
        public static void GetHardwareInfo(SystemData info)
        {
            info.MacAddress = GetMacAddress();
            info.CpuInfo = GetCpuInfo();
            info.Memory = GetPhysicalMemory();
            info.ProcessorID = GetProcessorID();
            info.GraphicCardsInfo = GetGraphicCardsInfo();
            // The MAC address stands in only when the processor query returned null. An
            // empty-string processor ID is kept.
            if (info.ProcessorID == null) info.ProcessorID = info.MacAddress;
        }

    }
}
