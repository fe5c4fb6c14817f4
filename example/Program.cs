/*
 * Builds an instrument config with one SSL inlet and one FID detector, then makes a method for it
 * with one added oven ramp. It prints the method text and the result of Validate. It then edits a
 * clone of the method and prints the differences from the original, followed by the config text.
 * Next it hosts the instrument service at the address taken from the app settings and points a
 * client at the same binding and endpoint. Through that client it sends the method as serialized
 * bytes, reads it back, prints it, and prints the service status. The host is created before the
 * client and disposed after it.
 */
using System;
using System.Configuration;
using System.IO;
using Brimerel.GCMS.Data;
using Brimerel.GCMS.Data.PhysicalQuantity;
using Brimerel.GCMS.GC;
using Brimerel.GCMS.Hermes.Services;
using Brimerel.GCMS.Hermes.Stubs;

namespace Brimerel.GCMS.Hermes.Example
{
    /// <summary>
    /// Builds a config and a method for it, shows their texts, then sends the method to the
    /// stand-in instrument service and reads it back.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            var config = new HermesConfig();
            config.Inlet[0] = new HermesConfig.InletConfig("Front inlet") { InletType = InletType.SSL };
            config.Detector[0] = new HermesConfig.DetectorConfig("FID") { DetectorType = DetectorType.FID };

            var method = new HermesMethod(config);
            method.Oven.Ramps.Add(new TemperatureRamp(TemperatureRate.FromCelsiusPerMinute(10), Temperature.FromCelsius(250), TimeSpan.FromMinutes(5)));
            Print("Method", method.GetMethodText(config.PressureUnits));
            Console.WriteLine("Validate: " + method.Validate());

            var edited = (HermesMethod)method.Clone();
            // Ramps[1] is the ramp added above only if the new method starts with exactly one
            // ramp, the initial value at index 0.
            edited.Oven.Ramps[1].FinalValue = Temperature.FromCelsius(280);
            edited.Inlet[0].Temperature = Temperature.FromCelsius(275);
            Print("Changes", edited.GetMethodChanges(method).DifferenceStrings);
            Print("Config", config.GetConfigText());

            // A missing ServiceAddress setting gives null, and the Uri constructor throws on null.
            var address = new Uri(ConfigurationManager.AppSettings["ServiceAddress"]);
            // The host is opened first and disposed last, so it is up for every client call made
            // inside the block.
            using (new InstrumentServiceHost(address, 0))
            using (var client = new InstControlClient(0))
            {
                // The binding and the endpoint address both come from the host's own helpers,
                // using the same base address, contract and index, so client and service match.
                client.Endpoint.Binding = InstrumentServiceHost.CreateBinding();
                client.Endpoint.Address = InstrumentServiceHost.GetEndpointAddress(address, typeof(IInstControl), 0);

                using (var stream = new MemoryStream())
                {
                    // The method is written to memory as XML and sent as a byte array.
                    method.Write(stream);
                    Console.WriteLine("SendMethod: " + client.SendMethod(stream.ToArray()));
                }
                // Read gives null when the returned bytes do not deserialize into a method.
                HermesMethod sent = HermesMethod.Read(new MemoryStream(client.GetMethod()));
                Print("GetMethod", sent.GetMethodText(config.PressureUnits));

                HermesStatus status = client.GetStatus();
                Console.WriteLine("GetStatus: {0}, oven setpoint {1} °C", status.MainStatus, status.OvenTemperature.Setpoint.Celsius);
            }
        }

        /// <summary>
        /// Prints a blank line and a title line marked with ==, then each line as given.
        /// </summary>
        private static void Print(string title, System.Collections.Generic.IEnumerable<string> lines)
        {
            Console.WriteLine();
            Console.WriteLine("== " + title);
            foreach (string line in lines)
                Console.WriteLine(line);
        }
    }
}
