/*
 * Reads hardware identifiers through WMI queries: the baseboard, processor and BIOS serial numbers
 * and a bus device ID. Each method runs one query, takes one property from every returned
 * instance, sorts the values and returns the first, so the result does not depend on the order WMI
 * lists instances in. Any exception while querying or reading is caught and becomes an empty
 * string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;

namespace CalteNix.Addax.Security
{
    /// <summary>
    /// Represents machine parameters.
    /// </summary>
    public class MachineParameters
    {
        /// <summary>
        /// Gets motherboard serial number.
        /// </summary>
        /// <returns>Motherboard serial number.</returns>
        public string GetMotherBoardName()
        {
            try
            {
                var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_BaseBoard");
                var collection = searcher.Get();
                var ret = new List<string>();
                foreach (var obj in collection)
                {
                    // If an instance has no SerialNumber value, ToString throws, and the catch
                    // block turns the whole call into an empty string.
                    ret.Add(obj["SerialNumber"].ToString());
                }
                // Sorting uses the default string comparer. For example, values "B" and "A" are
                // sorted to "A", "B", so "A" is returned.
                ret.Sort();
                // If the query returns no instances, the list is empty and FirstOrDefault returns
                // null rather than an empty string.
                return ret.FirstOrDefault();
            }
            catch (Exception)
            {
                // Swallowing every exception means callers cannot tell a failed query from a
                // missing value.
                return "";
            }
        }        

        /// <summary>
        /// Gets processor serial number.
        /// </summary>
        /// <returns>Processor serial number.</returns>
        public string GetProcessorNumber()
        {
            try
            {
                var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_Processor");
                var collection = searcher.Get();
                var ret = new List<string>();
                foreach (var obj in collection)
                {
                    ret.Add(obj["SerialNumber"].ToString());
                }
                ret.Sort();
                return ret.FirstOrDefault();
            }
            catch (Exception)
            {

                return "";
            }
            
        }

        /// <summary>
        /// Gets BUS device id.
        /// </summary>
        /// <returns>BUS device id.</returns>
        public string GetBusId()
        {
            try
            {

                var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_Bus");
                var collection = searcher.Get();
                var ret = new List<string>();
                foreach (var obj in collection)
                {
                    // The bus query reads DeviceID instead of SerialNumber but follows the same
                    // collect, sort and first-value steps.
                    ret.Add(obj["DeviceID"].ToString());
                }
                ret.Sort();           
                return ret.FirstOrDefault();
            }
            catch (Exception)
            {

                return "";
            }
        }

        /// <summary>
        /// Gets Bios serial number.
        /// </summary>
        /// <returns>Bios serial number.</returns>
        public string GetBiosSerial()
        {
            try
            {
                var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_BIOS");
                var collection = searcher.Get();
                var ret = new List<string>();
                foreach (var obj in collection)
                {
                    ret.Add(obj["SerialNumber"].ToString());
                }
                ret.Sort();
                return ret.FirstOrDefault();
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
