/*
 * Client proxies that call per-instrument services over local named pipes, with one proxy class
 * per service contract. Each class builds its endpoint address by appending an instrument ID or
 * name suffix to a fixed prefix, and shares one static binding across all its instances. Every
 * call forwards to the channel and catches any exception; value-returning calls then return a
 * fallback such as false, null, None or Unknown. Callers therefore see failures only through
 * return values. Explicit disposal closes the channel, and aborts it if closing throws.
 */
using System;
using System.ServiceModel;
using Brimerel.GCMS.GC;
using Brimerel.GCMS.Data.PhysicalQuantity;

namespace Brimerel.GCMS.Hermes.Services
{
	public class AutosamplerControlClient : ClientBase<IAutosamplerControl>, IAutosamplerControl, IDisposable
	{
		private const string EndpointURI_Prefix = "net.pipe://localhost/Brimerel.GCMS.Hermes.Services/IAutosamplerControl";
		/// <summary>
		/// Static, so every proxy of this class shares it.
		/// </summary>
		private static NetNamedPipeBinding Binding = new NetNamedPipeBinding();

		/// <summary>
		/// The ID is appended in decimal, so ID 2 targets the prefix followed by 2; the host must
		/// listen on the same numbered address.
		/// </summary>
		public AutosamplerControlClient(uint instID)
			: base(Binding, new EndpointAddress(EndpointURI_Prefix + instID.ToString()))
		{
		}

		/// <summary>
		/// On a failed call the out parameter must still be assigned, so response becomes null and
		/// the result false. A successful call returns the service's own flag and response.
		/// </summary>
		public bool SendAutosamplerCommand(byte[] command, out byte[] response)
		{
			try
			{
				return this.Channel.SendAutosamplerCommand(command, out response);
			}
			catch (Exception ex)
			{
				response = null;
			}
			return false;
		}


		#region IDisposable Members

		/// <summary>
		/// Close can throw when the channel is faulted or the service is unreachable; Abort then
		/// tears the channel down so the Close failure does not escape Dispose.
		/// </summary>
		void IDisposable.Dispose()
		{
			try
			{
				this.Close();
			}
			catch
			{
				this.Abort();
			}
		}

		#endregion
	}

	public class DiagnosticMessageClient : DuplexClientBase<IDiagnosticMessage>, IDiagnosticMessage, IDisposable
	{
		private const string EndpointURI_Prefix = "net.pipe://localhost/Brimerel.GCMS.Hermes.Services/IDiagnosticMessage";
		private static readonly NetNamedPipeBinding Binding = new NetNamedPipeBinding();

		/// <summary>
		/// The callback context receives the messages the service pushes back over this duplex
		/// channel. The suffix is appended as a string, unlike the numeric IDs the other clients
		/// use.
		/// </summary>
		public DiagnosticMessageClient(InstanceContext callback, string nameSuffix)
			: base(callback, Binding, new EndpointAddress(EndpointURI_Prefix + nameSuffix))
		{
		}

		/// <summary>
		/// Starts as false, so an exception during the call reports a failed subscription.
		/// </summary>
		public bool Subscribe()
		{
			bool results = false;
			try
			{
				results = Channel.Subscribe();
			}
			catch (Exception ex)
			{
			}
			return results;
		}

		/// <summary>
		/// Failures are swallowed, so the caller cannot tell whether the unsubscribe reached the
		/// service.
		/// </summary>
		public void Unsubscribe()
		{
			try
			{
				Channel.Unsubscribe();
			}
			catch (Exception ex)
			{
			}
		}

		#region IDisposable Members

		void IDisposable.Dispose()
		{
			try
			{
				Close();
			}
			catch
			{
				Abort();
			}
		}

		#endregion
	}

	public class InstControlClient : ClientBase<IInstControl>, IInstControl, IDisposable
	{
		private const string EndpointURI_Prefix = "net.pipe://localhost/Brimerel.GCMS.Hermes.Services/IInstControl";
		private static readonly NetNamedPipeBinding Binding;

		static InstControlClient()
		{
			//  this needs to be higher than the default of 8192 
			Binding = new NetNamedPipeBinding();
			// The binding is built once in the static constructor, so this quota applies to every
			// instance of this client.
			Binding.ReaderQuotas.MaxStringContentLength = 32768;
		}

		/// <summary>
		/// Uses the same decimal-ID endpoint rule as AutosamplerControlClient.
		/// </summary>
		public InstControlClient(uint instID)
			: base(Binding, new EndpointAddress(EndpointURI_Prefix + instID.ToString()))
		{
		}

		public bool SendGCCommand(GCCommand command)
		{
			try
			{
				return Channel.SendGCCommand(command);
			}
			catch (Exception ex)
			{
			}
			return false;
		}

		public bool SendInletCommand(InletCommand command, InletLocation location)
		{
			try
			{
				return Channel.SendInletCommand(command, location);
			}
			catch (Exception ex)
			{
			}
			return false;
		}

		public bool SendDetectorCommand(DetectorCommand command, Location location)
		{
			try
			{
				return Channel.SendDetectorCommand(command, location);
			}
			catch (Exception ex)
			{
			}
			return false;
		}

		/// <summary>
		/// Returns the method as raw bytes, or null if the call failed.
		/// </summary>
		public byte[] GetMethod()
		{
			try
			{
				return Channel.GetMethod();
			}
			catch (Exception ex)
			{
			}
			return null;
		}

		public bool SendMethod(byte[] method)
		{
			try
			{
				return Channel.SendMethod(method);
			}
			catch (Exception ex)
			{
			}
			return false;
		}

		public HermesStatus GetStatus()
		{
			try
			{
				return Channel.GetStatus();
			}
			catch (Exception ex)
			{
			}
			return null;
		}

		public Diagnostics GetDiagnostics()
		{
			try
			{
				return Channel.GetDiagnostics();
			}
			catch (Exception ex)
			{
			}
			return null;
		}

		/// <summary>
		/// Entries arrive as their concrete RunLogEntry subclasses, which the base type's KnownType
		/// list allows.
		/// </summary>
		public RunLogEntry[] GetRunLog()
		{
			try
			{
				return Channel.GetRunLog();
			}
			catch (Exception ex)
			{
			}
			return null;
		}

		public LeakCheckParams GetLeakCheckParams(InletLocation location)
		{
			try
			{
				return Channel.GetLeakCheckParams(location);
			}
			catch (Exception ex)
			{
			}
			return null;
		}

		public bool SendLeakCheckParams(InletLocation location, LeakCheckParams info)
		{
			try
			{
				return Channel.SendLeakCheckParams(location, info);
			}
			catch (Exception ex)
			{
			}
			return false;
		}

		public LeakCheckRunStatus GetLeakCheckRunStatus(InletLocation location)
		{
			try
			{
				return Channel.GetLeakCheckRunStatus(location);
			}
			catch (Exception ex)
			{
			}
			return null;
		}

		public ColumnInfo GetColumnInfo(InletLocation location)
		{
			try
			{
				return Channel.GetColumnInfo(location);
			}
			catch (Exception ex)
			{
			}
			return null;
		}

		public bool SendColumnInfo(InletLocation location, ColumnInfo info)
		{
			try
			{
				return Channel.SendColumnInfo(location, info);
			}
			catch (Exception ex)
			{
			}
			return false;
		}

		public bool SendMeasuredFlow(InletLocation location, VolumeFlow flow)
		{
			try
			{
				return Channel.SendMeasuredFlow(location, flow);
			}
			catch (Exception ex)
			{
			}
			return false;
		}

		public ColumnEvalStatus GetColumnEvalStatus(InletLocation location)
		{
			try
			{
				return Channel.GetColumnEvalStatus(location);
			}
			catch (Exception ex)
			{
			}

			// Fallback on failure; callers cannot tell it apart from a genuine Unknown status
			// returned by the service.
			return ColumnEvalStatus.Unknown;
		}

		public bool StartCooldown(MaintenanceCool maintenance)
		{
			try
			{
				return Channel.StartCooldown(maintenance);
			}
			catch (Exception ex)
			{
			}
			return false;
		}

		public bool StopCooldown()
		{
			try
			{
				return Channel.StopCooldown();
			}
			catch (Exception ex)
			{
			}
			return false;
		}

		public MaintenanceCool GetMaintenanceCoolInfo()
		{
			try
			{
				return Channel.GetMaintenanceCoolInfo();
			}
			catch (Exception ex)
			{
			}
			// Fallback on failure; callers cannot tell it apart from a real None reported by the
			// service.
			return MaintenanceCool.None;
		}
		public MaintenanceEntry[] GetMaintenanceRecord()
		{
			try
			{
				return Channel.GetMaintenanceRecord();
			}
			catch (Exception ex)
			{
			}
			return null;
		}

		public bool SetMaintenanceItem(MaintenanceItem item)
		{
			try
			{
				return Channel.SetMaintenanceItem(item);
			}
			catch (Exception ex)
			{
			}
			return false;
		}

		public bool AppendCustomMaintenanceItem(string text)
		{
			try
			{
				return Channel.AppendCustomMaintenanceItem(text);
			}
			catch (Exception ex)
			{
			}
			return false;
		}

		public bool DeleteMaintenanceItem(MaintenanceItem item)
		{
			try
			{
				return Channel.DeleteMaintenanceItem(item);
			}
			catch (Exception ex)
			{
			}
			return false;
		}

		/// <summary>
		/// The index is passed through unchanged; any range check is left to the service.
		/// </summary>
		public bool DeleteCustomMaintenanceItem(int index)
		{
			try
			{
				return Channel.DeleteCustomMaintenanceItem(index);
			}
			catch (Exception ex)
			{
			}
			return false;
		}

		public bool ClearMaintenanceRecord()
		{
			try
			{
				return Channel.ClearMaintenanceRecord();
			}
			catch (Exception ex)
			{
			}
			return false;
		}


		#region IDisposable Members

		void IDisposable.Dispose()
		{
			try
			{
				Close();
			}
			catch
			{
				Abort();
			}
		}

		#endregion
	}
}
