using System;
using System.Runtime.Serialization;
using Brimerel.GCMS.GC;
using Temperature = Brimerel.GCMS.Data.PhysicalQuantity.Temperature;
using Pressure = Brimerel.GCMS.Data.PhysicalQuantity.Pressure;
using Voltage = Brimerel.GCMS.Data.PhysicalQuantity.Voltage;

namespace Brimerel.GCMS.Hermes
{
	/// <summary>
	/// DataContractSerializer does not run the constructor when it deserializes, so on the
	/// receiving side each array has whatever length was sent, and a member missing from the
	/// message stays null. Members take their field names on the wire because no Name is given, so
	/// renaming a field breaks the contract with the other side.
	/// </summary>
	[DataContract]
	public class Diagnostics
	{
		///<summary>Initialise arrays for the max number of instruments that can be connected.</summary>
		public Diagnostics()
		{
			// These lengths set the slot count: 2 inlet slots and 4 detector slots, indexed by
			// slot number. Code that walks the slots depends on them, and changing one changes the
			// shape of what is sent. Enum elements hold their zero value until filled.
			InletType = new InletType[HermesConfig.NumInlets];
			InletSubtype = new InletSubtype[HermesConfig.NumInlets];
			DetectorType = new DetectorType[HermesConfig.NumDetectors];
			// Version and serial strings start null, not white space, until something fills them.
			InletVersion = new string[HermesConfig.NumInlets];
			DetectorVersion = new string[HermesConfig.NumDetectors];
			InletSerialNum = new string[HermesConfig.NumInlets];
			DetectorSerialNum = new string[HermesConfig.NumDetectors];
			// A MAC address is 6 bytes and an IPv4 address 4 bytes, so these lengths only fit IPv4
			// settings.
			MACAddress = new byte[6];
			IPAddress = new byte[4];
			IPSubnetMask = new byte[4];
			GatewayIPAddress = new byte[4];
			InletManifoldTemperature = new Temperature[4];
			DetectorManifoldTemperature = new Temperature[HermesConfig.NumDetectors];
		}

		///<summary>The type of installed Inlet. </summary>
		///<value>Array index is slot number.</value>
		[DataMember]
		public InletType[] InletType;

		///<summary>The subtype of the installed Inlet (valid for SSL-A only). </summary>
		///<value>Array index is slot number.</value>
		[DataMember]
		public InletSubtype[] InletSubtype;

		///<summary>The type of installed Detector.</summary>
		///<value>Array index is slot number.</value>
		[DataMember]
		public DetectorType[] DetectorType;

		///<summary>Is auxiliary pressure control module installed. </summary>
		[DataMember]
		public bool HasAuxControl;

		///<summary>Is Valve Oven module installed. </summary>
		[DataMember]
		public bool HasValveOven;

		///<summary>Is Auxiliary Carrier 1 installed. </summary>
		[DataMember]
		public bool HasAuxCarrier1;

		///<summary>Is Auxiliary Carrier 2 installed. </summary>
		[DataMember]
		public bool HasAuxCarrier2;

		///<summary>Main Unit version string. </summary>
		[DataMember]
		public string MainUnitVersion;

		///<summary>Main Unit bootloader version string. </summary>
		[DataMember]
		public string BootloaderVersion;

		///<summary>Main Unit HMI version string. </summary>
		[DataMember]
		public string HMIVersion;

		///<summary>Main Unit oven version string. </summary>
		[DataMember]
		public string OvenVersion;

		///<summary>Installed Inlet version strings. </summary>
		///<value>Array index is slot number.</value>
		[DataMember]
		public string[] InletVersion;

		///<summary>Installed Detector version strings. </summary>
		///<value>Array index is slot number.</value>
		[DataMember]
		public string[] DetectorVersion;

		///<summary>Auxiliary Pressure Control version string. </summary>
		[DataMember]
		public string AuxControlVersion;

		///<summary>Valve Oven version string. </summary>
		[DataMember]
		public string ValveOvenVersion;

		///<summary>Auxiliary Carrier 1 version string. </summary>
		[DataMember]
		public string AuxCarrier1Version;

		///<summary>Auxiliary Carrier 2 version string. </summary>
		[DataMember]
		public string AuxCarrier2Version;

		///<summary>Total runs of the Main Unit. </summary>
		[DataMember]
		public int TotalRuns;

		///<summary>System manufacture date. </summary>
		[DataMember]
		public System.DateTime ManufactureDate;

		///<summary>Main Unit serial number string. </summary>
		[DataMember]
		public string MainUnitSerialNum;

		///<summary>Electronics serial number string. </summary>
		[DataMember]
		public string ElectronicsSerialNum;

		///<summary>HMI serial number string. </summary>
		[DataMember]
		public string HMISerialNum;

		///<summary>Serial number strings of installed Inlets.</summary>
		///<value>Array index is slot number. May be white space if module not installed or no serial number.</value>
		[DataMember]
		public string[] InletSerialNum;

		///<summary>Serial number strings of installed Detectors. </summary>
		///<value>Array index is slot number. May be white space if module not installed or no serial number.</value>
		[DataMember]
		public string[] DetectorSerialNum;

		///<summary>Auxiliary Pressure Control serial number string. </summary>
		[DataMember]
		public string AuxControlSerialNum;

		///<summary>Valve Oven serial number string. </summary>
		[DataMember]
		public string ValveOvenSerialNum;

		///<summary>Auxiliary Carrier 1 serial number string. </summary>
		[DataMember]
		public string AuxCarrier1SerialNum;

		///<summary>Auxiliary Carrier 2 serial number string. </summary>
		[DataMember]
		public string AuxCarrier2SerialNum;

		///<summary>Main Unit Ethernet MAC address. </summary>
		[DataMember]
		public byte[] MACAddress;

		///<summary>Main Unit IP address. </summary>
		[DataMember]
		public byte[] IPAddress;

		///<summary>Main Unit IP sub-net mask. </summary>
		[DataMember]
		public byte[] IPSubnetMask;

		///<summary>Main Unit IP gateway address. </summary>
		[DataMember]
		public byte[] GatewayIPAddress;

		///<summary>Main Unit TCP port number for the Data socket.</summary>
		[DataMember]
		public int DataSystemTCPPort;

		///<summary>Main Unit TCP port number for the Text Link socket.</summary>
		[DataMember]
		public int TelnetTCPPort;

		///<summary>Main Unit TCP port number for the In-Situ Programming socket.</summary>
		[DataMember]
		public int BootloaderTCPPort;

		///<summary>Main Unit 24V power supply design voltage in Volts. </summary>
		[DataMember]
		public Voltage MainVoltageDesign;

		///<summary>Main Unit 24V power supply actual voltage in Volts. </summary>
		[DataMember]
		public Voltage MainVoltageActual;

		///<summary>Main Unit barometric pressure sensor reading. </summary>
		[DataMember]
		public Pressure AmbientPressure;

		///<summary>State of the Main Unit door sensor. False = closed. </summary>
		[DataMember]
		public bool OvenDoorOpen;

		///<summary>Main Unit oven power level as a proportion 0.0 to 1.0. </summary>
		[DataMember]
		public double OvenPowerLevel;

		///<summary>Main Unit exhaust cooling fan proportional flow 0.0 to 1.0.</summary>
		[DataMember]
		public double ExhaustOpenLevel;

		///<summary>Main Unit Electronics board temperature sensor reading. Nominal value is 60.0C. </summary>
		[DataMember]
		public Temperature ElectronicsTemperature;

		///<summary>Installed Inlets manifold temperature sensor readings.</summary>
		///<value>Invalid sensor readings return negative values. Array index is slot number.</value>
		[DataMember]
		public Temperature[] InletManifoldTemperature;
		///<summary>Installed Detectors manifold temperature sensor readings. </summary>
		///<value>Invalid sensor readings return negative values. Array index is slot number.</value>
		[DataMember]
		public Temperature[] DetectorManifoldTemperature;

		///<summary>Bit field of Main Unit alarm codes. </summary>
		[DataMember]
		public AlarmCode AlarmCode;
	}
}
