/*
 * Builds a list of setting differences between two Hermes GC methods, for showing in a method
 * compare. The constructor runs one pass that walks the main settings, the oven, each inlet and
 * detector slot, the aux zones and carriers, and the run events, in that order. Each section hands
 * a localized label and the two values to the inherited AddChange overloads, sometimes with a row
 * index or a side flag. Ordered lists such as ramps and events are compared position by position,
 * and surplus entries are reported with a flag naming the method that has them. The GetDescription
 * overloads turn a whole ramp or event into one text value for those one-sided and mismatch rows.
 */
using System;
using System.Globalization;
using Brimerel.GCMS.Data;
using Brimerel.GCMS.ExtensionMethods;
using Brimerel.GCMS.GC;
using Brimerel.GCMS.Hermes.DeviceInfo;
using Brimerel.GCMS.Properties;

namespace Brimerel.GCMS.Hermes
{
	/// <summary>
	/// A SettingsChangeCollection for Hermes method compare
	/// </summary>
	class HermesMethodChangeCollection : SettingsChangeCollection
	{
		/// <summary>
		/// Constructor from two methods
		/// </summary>
		/// <param name="method1">The first method</param>
		/// <param name="method2">The second method</param>
		public HermesMethodChangeCollection(HermesMethod method1, HermesMethod method2)
		{
			// All comparison work happens here, so the collection is fully filled once
			// construction returns and nothing needs to be called afterwards.
			AddDifferences(method1, method2);
		}

		#region Class Selector

		/// <summary>
		/// Adds differences between two methods to the list
		/// </summary>
		/// <param name="method1">The first method</param>
		/// <param name="method2">The second method</param>
		private void AddDifferences(HermesMethod method1, HermesMethod method2)
		{
			// Main and oven settings are compared without any guard, so both methods and their
			// Oven, Aux and Events objects are expected to be non-null.
			AddMainDifferences(method1, method2);
			AddOvenDifferences(method1.Oven, method2.Oven);

			// Inlet slots are matched by index, and the index doubles as the Location passed on,
			// so slot 0 of method1 is only ever compared with slot 0 of method2.
			for (int i = 0; i < HermesConfig.NumInlets; i++)
			{
				InletMethod inlet1 = method1.Inlet[i];
				InletMethod inlet2 = method2.Inlet[i];
				// An inlet pair is compared only when both slots are filled, not None, and share
				// type and subtype; otherwise the slot adds nothing. For example, an SSL slot
				// against a PTV slot, or SSL with two different subtypes, is skipped entirely.
				if (inlet1 != null && inlet2 != null && inlet1.InletType != InletType.None && inlet1.InletType == inlet2.InletType
					&& inlet1.InletSubtype == inlet2.InletSubtype)
				{
					// Passing a matched pair lets AddInletDifferences apply one type-based cast to
					// both inlets.
					AddInletDifferences((Location) i, inlet1, inlet2);
				}
			}

			// Detector slots follow the same index-to-Location rule as inlets. Unlike inlets, only
			// DetectorType has to match here; no subtype is checked.
			for (int i = 0; i < HermesConfig.NumDetectors; i++)
			{
				DetectorMethod detector1 = method1.Detector[i];
				DetectorMethod detector2 = method2.Detector[i];
				// Both detectors sharing a type lets AddDetectorDifferences cast both sides to the
				// same subclass in its switch.
				if (detector1 != null && detector2 != null && detector1.DetectorType != DetectorType.None && detector1.DetectorType == detector2.DetectorType)
				{
					AddDetectorDifferences((Location) i, detector1, detector2);
				}
			}

			// Aux and events come last, so their rows follow all inlet and detector rows in the
			// order AddChange is called.
			AddAuxDifferences(method1.Aux, method2.Aux);
			// EventsMethod itself must be non-null here; only its inner arrays and list are
			// null-checked inside.
			AddEventsDifferences(method1.Events, method2.Events);
		}

		#endregion Class Selector

		#region Main

		/// <summary>
		/// Adds Main differences between two methods to the list
		/// </summary>
		/// <param name="method1">The first method</param>
		/// <param name="method2">The second method</param>
		private void AddMainDifferences(HermesMethod method1, HermesMethod method2)
		{
			// Both main settings use fixed labels with no formatting, since they are method-wide
			// and have no location.
			AddChange(Resources.MethodChange_UseOvenRunTime, method1.UseOvenRunTime, method2.UseOvenRunTime);
			AddChange(Resources.MethodChange_CustomDataAcqTime, method1.CustomDataAcqTime, method2.CustomDataAcqTime);
		}

		#endregion Main

		#region Oven

		/// <summary>
		/// Adds Oven differences between two methods to the list
		/// </summary>
		/// <param name="oven1">The first oven method</param>
		/// <param name="oven2">The second oven method</param>
		private void AddOvenDifferences(OvenMethod oven1, OvenMethod oven2)
		{
			// The eight scalar oven settings go first, before any ramp rows.
			AddChange(Resources.MethodChange_MaxTemperature, oven1.MaxTemperature, oven2.MaxTemperature);
			AddChange(Resources.MethodChange_PrepRunTimeout, oven1.PrepRunTimeout, oven2.PrepRunTimeout);
			AddChange(Resources.MethodChange_EquilibrationTime, oven1.EquilibrationTime, oven2.EquilibrationTime);
			AddChange(Resources.MethodChange_ReadyDelay, oven1.ReadyDelay, oven2.ReadyDelay);
			AddChange(Resources.MethodChange_OvenOn, oven1.OvenOn, oven2.OvenOn);
			AddChange(Resources.MethodChange_CryogenicsEnable, oven1.CryogenicsEnable, oven2.CryogenicsEnable);
			AddChange(Resources.MethodChange_CryogenicsThreshold, oven1.CryogenicsThreshold, oven2.CryogenicsThreshold);
			AddChange(Resources.MethodChange_CryogenicsTimeout, oven1.CryogenicsTimeout, oven2.CryogenicsTimeout);

			// Ramps are compared by position up to the shorter list. For example, 3 ramps against
			// 5 gives three pairwise comparisons, then ramps at indices 3 and 4 reported as
			// present only in the second method.
			int rampCount1 = oven1.Ramps.Count;
			int rampCount2 = oven2.Ramps.Count;
			int rampsCommonCount = Math.Min(rampCount1, rampCount2);

			for (int i = 0; i < rampsCommonCount; i++)
			{
				TemperatureRamp ramp1 = oven1.Ramps[i];
				TemperatureRamp ramp2 = oven2.Ramps[i];
				// The oven ramp rate alone goes through AddChangePerMin rather than AddChange;
				// final value and hold time use the plain overload with the zero-based ramp index.
				AddChangePerMin(Resources.MethodChange_OvenRampRate, ramp1.Rate, ramp2.Rate, i);
				AddChange(Resources.MethodChange_OvenRampFinalValue, ramp1.FinalValue, ramp2.FinalValue, i);
				AddChange(Resources.MethodChange_OvenRampHoldTime, ramp1.HoldTime, ramp2.HoldTime, i);
			}

			// Surplus ramps of the first method are summarized as one description string each,
			// flagged false; none occur when the first list is the shorter or equal one.
			for (int i = rampsCommonCount; i < rampCount1; i++)
			{
				AddChange(Resources.MethodChange_OvenRamp, GetDescription(oven1.Ramps[i]), i, false);
			}

			// Surplus ramps of the second method are flagged true; at most one of these two loops
			// runs, because rampsCommonCount equals the smaller count.
			for (int i = rampsCommonCount; i < rampCount2; i++)
			{
				AddChange(Resources.MethodChange_OvenRamp, GetDescription(oven2.Ramps[i]), i, true);
			}
		}

		#endregion Oven

		#region Inlet

		/// <summary>
		/// Adds Inlet differences between two methods to the list
		/// </summary>
		/// <param name="location">The inlet location</param>
		/// <param name="inlet1">The first inlet method</param>
		/// <param name="inlet2">The second inlet method</param>
		private void AddInletDifferences(Location location, InletMethod inlet1, InletMethod inlet2)
		{
			// Every label below embeds the location text and the inlet name through string.Format,
			// so the same setting on two inlets yields distinct labels.
			string locationName = location.ToStringMsg();
			// The name is taken from inlet1 alone, which is enough because the caller guarantees
			// both sides share type and subtype.
			string inletName = DeviceInfo.Inlet.GetName(inlet1.InletType, inlet1.InletSubtype);

			AddChange(string.Format(Resources.MethodChange_TemperatureEnable, locationName, inletName),
				inlet1.TemperatureEnable, inlet2.TemperatureEnable);
			AddChange(string.Format(Resources.MethodChange_Temperature, locationName, inletName),
				inlet1.Temperature, inlet2.Temperature);
			AddChange(string.Format(Resources.MethodChange_SurgePressure, locationName, inletName),
				inlet1.SurgePressure, inlet2.SurgePressure);
			AddChange(string.Format(Resources.MethodChange_SurgeDuration, locationName, inletName),
				inlet1.SurgeDuration, inlet2.SurgeDuration);
			// An SSL inlet with the gas sampling valve subtype compares the GSV start time and
			// duration in place of the three purge settings; every other inlet compares the purge
			// settings.
			if ((inlet1.InletType == InletType.SSL) && (inlet1.InletSubtype == InletSubtype.GasSamplingValve))
			{
				// The cast relies on the SSL type check above; inlet2 shares the type, so the same
				// cast is applied to it.
				SSLMethod sslInlet1 = (SSLMethod) inlet1;
				SSLMethod sslInlet2 = (SSLMethod) inlet2;
				AddChange(string.Format(Resources.MethodChange_GSVStartTime, locationName, inletName),
					sslInlet1.GSVStartTime, sslInlet2.GSVStartTime);
				AddChange(string.Format(Resources.MethodChange_GSVDuration, locationName, inletName),
					sslInlet1.GSVDuration, sslInlet2.GSVDuration);
			}
			else
			{
				AddChange(string.Format(Resources.MethodChange_PurgeFlow, locationName, inletName),
					inlet1.PurgeFlow, inlet2.PurgeFlow);
				AddChange(string.Format(Resources.MethodChange_ConstantSeptumPurge, locationName, inletName),
					inlet1.ConstantSeptumPurge, inlet2.ConstantSeptumPurge);
				AddChange(string.Format(Resources.MethodChange_StopPurgeTime, locationName, inletName),
					inlet1.StopPurgeTime, inlet2.StopPurgeTime);
			}
			// These carrier settings are compared for every inlet type and subtype, after the GSV
			// or purge branch.
			AddChange(string.Format(Resources.MethodChange_VacuumCompensation, locationName, inletName),
				inlet1.VacuumCompensation, inlet2.VacuumCompensation);
			AddChange(string.Format(Resources.MethodChange_GasSaverEnable, locationName, inletName),
				inlet1.GasSaverEnable, inlet2.GasSaverEnable);
			AddChange(string.Format(Resources.MethodChange_GasSaverFlow, locationName, inletName),
				inlet1.GasSaverFlow, inlet2.GasSaverFlow);
			AddChange(string.Format(Resources.MethodChange_GasSaverTime, locationName, inletName),
				inlet1.GasSaverTime, inlet2.GasSaverTime);
			AddChange(string.Format(Resources.MethodChange_CarrierMode, locationName, inletName),
				inlet1.CarrierMode, inlet2.CarrierMode);
			AddChange(string.Format(Resources.MethodChange_CarrierFlowEnable, locationName, inletName),
				inlet1.FlowEnable, inlet2.FlowEnable);
			AddChange(string.Format(Resources.MethodChange_CarrierPressureEnable, locationName, inletName),
				inlet1.PressureEnable, inlet2.PressureEnable);
			AddChange(string.Format(Resources.MethodChange_CarrierConstantFlow, locationName, inletName),
				inlet1.ConstantFlow, inlet2.ConstantFlow);
			AddChange(string.Format(Resources.MethodChange_CarrierConstantPressure, locationName, inletName),
				inlet1.ConstantPressure, inlet2.ConstantPressure);

			// Flow ramps use the same common-prefix scheme as oven ramps, with the zero-based
			// index passed as the row for pairwise rows.
			int rampCount1 = inlet1.FlowRamps.Count;
			int rampCount2 = inlet2.FlowRamps.Count;
			int rampsCommonCount = Math.Min(rampCount1, rampCount2);

			for (int i = 0; i < rampsCommonCount; i++)
			{
				VolumeFlowRamp ramp1 = inlet1.FlowRamps[i];
				VolumeFlowRamp ramp2 = inlet2.FlowRamps[i];
				AddChange(string.Format(Resources.MethodChange_CarrierFlowRampRate, locationName, inletName),
					ramp1.Rate, ramp2.Rate, i);
				AddChange(string.Format(Resources.MethodChange_CarrierFlowRampFinalValue, locationName, inletName),
					ramp1.FinalValue, ramp2.FinalValue, i);
				AddChange(string.Format(Resources.MethodChange_CarrierFlowRampHoldTime, locationName, inletName),
					ramp1.HoldTime, ramp2.HoldTime, i);
			}

			// Ramps present only in inlet1 become a single description row flagged false, one per
			// surplus ramp.
			for (int i = rampsCommonCount; i < rampCount1; i++)
			{
				AddChange(string.Format(Resources.MethodChange_CarrierFlowRamp, locationName, inletName),
					GetDescription(inlet1.FlowRamps[i]), i, false);
			}

			for (int i = rampsCommonCount; i < rampCount2; i++)
			{
				AddChange(string.Format(Resources.MethodChange_CarrierFlowRamp, locationName, inletName),
					GetDescription(inlet2.FlowRamps[i]), i, true);
			}

			// The ramp counters are reused for the pressure ramps, so the flow and pressure lists
			// are compared independently of each other's lengths.
			rampCount1 = inlet1.PressureRamps.Count;
			rampCount2 = inlet2.PressureRamps.Count;
			rampsCommonCount = Math.Min(rampCount1, rampCount2);
			for (int i = 0; i < rampsCommonCount; i++)
			{
				PressureRamp ramp1 = inlet1.PressureRamps[i];
				PressureRamp ramp2 = inlet2.PressureRamps[i];
				AddChange(string.Format(Resources.MethodChange_CarrierPressureRampRate, locationName, inletName),
					ramp1.Rate, ramp2.Rate, i);
				AddChange(string.Format(Resources.MethodChange_CarrierPressureRampFinalValue, locationName, inletName),
					ramp1.FinalValue, ramp2.FinalValue, i);
				AddChange(string.Format(Resources.MethodChange_CarrierPressureRampHoldTime, locationName, inletName),
					ramp1.HoldTime, ramp2.HoldTime, i);
			}

			for (int i = rampsCommonCount; i < rampCount1; i++)
			{
				AddChange(string.Format(Resources.MethodChange_CarrierPressureRamp, locationName, inletName),
					GetDescription(inlet1.PressureRamps[i]), i, false);
			}

			for (int i = rampsCommonCount; i < rampCount2; i++)
			{
				AddChange(string.Format(Resources.MethodChange_CarrierPressureRamp, locationName, inletName),
					GetDescription(inlet2.PressureRamps[i]), i, true);
			}

			// The helium conserving SSL subtype compares its two helium settings; every other
			// inlet, PTV included, compares the four backflush settings instead.
			if ((inlet1.InletType == InletType.SSL) && (inlet1.InletSubtype == InletSubtype.HeliumConserving))
			{
				AddChange(string.Format(Resources.MethodChange_HeliumConservationEnable, locationName, inletName),
					inlet1.HeliumConservationEnable, inlet2.HeliumConservationEnable);
				AddChange(string.Format(Resources.MethodChange_HeliumConservationDelay, locationName, inletName),
					inlet1.HeliumConservationDelay, inlet2.HeliumConservationDelay);
			}
			else
			{
				AddChange(string.Format(Resources.MethodChange_BackflushEnable, locationName, inletName),
					inlet1.BackflushEnable, inlet2.BackflushEnable);
				AddChange(string.Format(Resources.MethodChange_BackflushStartTime, locationName, inletName),
					inlet1.BackflushStartTime, inlet2.BackflushStartTime);
				AddChange(string.Format(Resources.MethodChange_BackflushUseCustomDuration, locationName, inletName),
					inlet1.BackflushUseCustomDuration, inlet2.BackflushUseCustomDuration);
				AddChange(string.Format(Resources.MethodChange_BackflushCustomDuration, locationName, inletName),
					inlet1.BackflushCustomDuration, inlet2.BackflushCustomDuration);
			}

			// Split settings exist only on the SSL and PTV subclasses, so other inlet types add no
			// rows beyond this point.
			switch (inlet1.InletType)
			{
				case InletType.SSL:
					// Both inlets are cast together; the caller guarantees inlet2 has the same
					// InletType.
					SSLMethod sslInlet1 = (SSLMethod)inlet1;
					SSLMethod sslInlet2 = (SSLMethod)inlet2;
					AddChange(string.Format(Resources.MethodChange_SplitMode, locationName, inletName),
						sslInlet1.SplitMode, sslInlet2.SplitMode);
					AddChange(string.Format(Resources.MethodChange_SplitFlowEnable, locationName, inletName),
						sslInlet1.SplitFlowEnable, sslInlet2.SplitFlowEnable);
					AddChange(string.Format(Resources.MethodChange_SplitFlow, locationName, inletName),
						sslInlet1.SplitFlow, sslInlet2.SplitFlow);
					AddChange(string.Format(Resources.MethodChange_SplitlessTime, locationName, inletName),
						sslInlet1.SplitlessTime, sslInlet2.SplitlessTime);
					break;
				case InletType.PTV:
					// The PTV-only rows after the four split rows format their labels with the
					// location only, without the inlet name.
					PTVMethod ptvInlet1 = (PTVMethod)inlet1;
					PTVMethod ptvInlet2 = (PTVMethod)inlet2;
					AddChange(string.Format(Resources.MethodChange_SplitMode, locationName, inletName),
						ptvInlet1.SplitMode, ptvInlet2.SplitMode);
					AddChange(string.Format(Resources.MethodChange_SplitFlowEnable, locationName, inletName),
						ptvInlet1.SplitFlowEnable, ptvInlet2.SplitFlowEnable);
					AddChange(string.Format(Resources.MethodChange_SplitFlow, locationName, inletName),
						ptvInlet1.SplitFlow, ptvInlet2.SplitFlow);
					AddChange(string.Format(Resources.MethodChange_SplitlessTime, locationName, inletName),
						ptvInlet1.SplitlessTime, ptvInlet2.SplitlessTime);
					AddChange(string.Format(Resources.MethodChange_PTVCryogenicsEnable, locationName),
						ptvInlet1.CryogenicsEnable, ptvInlet2.CryogenicsEnable);
					AddChange(string.Format(Resources.MethodChange_PTVCryogenicsCoolStage, locationName),
						ptvInlet1.CryogenicsCoolStage, ptvInlet2.CryogenicsCoolStage);
					AddChange(string.Format(Resources.MethodChange_PTVCryogenicsThreshold, locationName),
						ptvInlet1.CryogenicsThreshold, ptvInlet2.CryogenicsThreshold);
					AddChange(string.Format(Resources.MethodChange_PTVCryogenicsTimeout, locationName),
						ptvInlet1.CryogenicsTimeout, ptvInlet2.CryogenicsTimeout);
					AddChange(string.Format(Resources.MethodChange_PTVUseEvaporationPhase, locationName),
						ptvInlet1.UseEvaporationPhase, ptvInlet2.UseEvaporationPhase);
					AddChange(string.Format(Resources.MethodChange_PTVUseCleaningPhase, locationName),
						ptvInlet1.UseCleaningPhase, ptvInlet2.UseCleaningPhase);
					AddChange(string.Format(Resources.MethodChange_PTVUseRampedPressure, locationName),
						ptvInlet1.UseRampedPressure, ptvInlet2.UseRampedPressure);
					AddChange(string.Format(Resources.MethodChange_PTVTransferTemperatureDelay, locationName),
						ptvInlet1.TransferTemperatureDelay, ptvInlet2.TransferTemperatureDelay);
					AddChange(string.Format(Resources.MethodChange_PTVPostCycleTemperatureMode, locationName),
						ptvInlet1.PostCycleTemperatureMode, ptvInlet2.PostCycleTemperatureMode);
					AddChange(string.Format(Resources.MethodChange_PTVInjectPressure, locationName),
						ptvInlet1.InjectPressure, ptvInlet2.InjectPressure);
					AddChange(string.Format(Resources.MethodChange_PTVInjectTime, locationName),
						ptvInlet1.InjectTime, ptvInlet2.InjectTime);
					AddChange(string.Format(Resources.MethodChange_PTVInjectFlow, locationName),
						ptvInlet1.InjectFlow, ptvInlet2.InjectFlow);
					AddChange(string.Format(Resources.MethodChange_PTVInjectBackflush, locationName),
						ptvInlet1.InjectBackflush, ptvInlet2.InjectBackflush);
					AddChange(string.Format(Resources.MethodChange_PTVEvapPressure, locationName),
						ptvInlet1.EvapPressure, ptvInlet2.EvapPressure);
					// The three PTV rate settings go through AddChangePerSec rather than the plain
					// AddChange used for their neighbours.
					AddChangePerSec(string.Format(Resources.MethodChange_PTVEvapRate, locationName),
						ptvInlet1.EvapRate, ptvInlet2.EvapRate);
					AddChange(string.Format(Resources.MethodChange_PTVEvapTemperature, locationName),
						ptvInlet1.EvapTemperature, ptvInlet2.EvapTemperature);
					AddChange(string.Format(Resources.MethodChange_PTVEvapTime, locationName),
						ptvInlet1.EvapTime, ptvInlet2.EvapTime);
					AddChange(string.Format(Resources.MethodChange_PTVEvapFlow, locationName),
						ptvInlet1.EvapFlow, ptvInlet2.EvapFlow);
					AddChange(string.Format(Resources.MethodChange_PTVTransferPressure, locationName),
						ptvInlet1.TransferPressure, ptvInlet2.TransferPressure);
					AddChangePerSec(string.Format(Resources.MethodChange_PTVTransferRate, locationName),
						ptvInlet1.TransferRate, ptvInlet2.TransferRate);
					AddChange(string.Format(Resources.MethodChange_PTVTransferTemperature, locationName),
						ptvInlet1.TransferTemperature, ptvInlet2.TransferTemperature);
					AddChange(string.Format(Resources.MethodChange_PTVTransferTime, locationName),
						ptvInlet1.TransferTime, ptvInlet2.TransferTime);
					AddChangePerSec(string.Format(Resources.MethodChange_PTVCleanRate, locationName),
						ptvInlet1.CleanRate, ptvInlet2.CleanRate);
					AddChange(string.Format(Resources.MethodChange_PTVCleanTemperature, locationName),
						ptvInlet1.CleanTemperature, ptvInlet2.CleanTemperature);
					AddChange(string.Format(Resources.MethodChange_PTVCleanTime, locationName),
						ptvInlet1.CleanTime, ptvInlet2.CleanTime);
					AddChange(string.Format(Resources.MethodChange_PTVCleanFlow, locationName),
						ptvInlet1.CleanFlow, ptvInlet2.CleanFlow);
					AddChange(string.Format(Resources.MethodChange_PTVCleanBackflush, locationName),
						ptvInlet1.CleanBackflush, ptvInlet2.CleanBackflush);
					break;
			}
		}

		#endregion Inlet

		#region Detector

		/// <summary>
		/// Adds Detector differences between two methods to the list
		/// </summary>
		/// <param name="location">The detector location</param>
		/// <param name="detector1">The first detector method</param>
		/// <param name="detector2">The second detector method</param>
		private void AddDetectorDifferences(Location location, DetectorMethod detector1, DetectorMethod detector2)
		{
			// Labels reuse the same location-and-name format strings as inlets, here with the
			// detector type's text as the name.
			string locationName = location.ToStringMsg();
			string detectorName = detector1.DetectorType.ToStringMsg();

			AddChange(string.Format(Resources.MethodChange_TemperatureEnable, locationName, detectorName),
				detector1.TemperatureEnable, detector2.TemperatureEnable);
			AddChange(string.Format(Resources.MethodChange_Temperature, locationName, detectorName),
				detector1.Temperature, detector2.Temperature);

			// Gas rows are gated on detector1's UseAir, UseHydrogen and UseMakeupGas flags only;
			// detector2's flags are not read.
			if (detector1.UseAir)
			{
				AddChange(string.Format(Resources.MethodChange_AirEnable, locationName, detectorName),
					detector1.AirEnable, detector2.AirEnable);
				AddChange(string.Format(Resources.MethodChange_AirFlow, locationName, detectorName),
					detector1.AirFlow, detector2.AirFlow);
			}
			if (detector1.UseHydrogen)
			{
				AddChange(string.Format(Resources.MethodChange_HydrogenEnable, locationName, detectorName),
					detector1.HydrogenEnable, detector2.HydrogenEnable);
				AddChange(string.Format(Resources.MethodChange_HydrogenFlow, locationName, detectorName),
					detector1.HydrogenFlow, detector2.HydrogenFlow);
			}
			if (detector1.UseMakeupGas)
			{
				AddChange(string.Format(Resources.MethodChange_MakeupGasEnable, locationName, detectorName),
					detector1.MakeupGasEnable, detector2.MakeupGasEnable);
				AddChange(string.Format(Resources.MethodChange_MakeupGasFlow, locationName, detectorName),
					detector1.MakeupGasFlow, detector2.MakeupGasFlow);
			}

			// Only FID, ECD, TCD, NPD and FPD add type-specific rows; any other type goes straight
			// to the common rows at the end.
			switch (detector1.DetectorType)
			{
				case DetectorType.FID:
					FIDMethod detectorFID1 = (FIDMethod)detector1;
					FIDMethod detectorFID2 = (FIDMethod)detector2;
					AddChange(string.Format(Resources.MethodChange_FlameOn, locationName, detectorName),
						detectorFID1.FlameOn, detectorFID2.FlameOn);
					// Unit-bearing values are passed as plain numbers in a chosen unit, here
					// picoamps, with a format string as the extra argument to AddChange.
					AddChange(string.Format(Resources.MethodChange_FIDIgnitionThreshold, locationName),
						detectorFID1.IgnitionThreshold.PicoAmps, detectorFID2.IgnitionThreshold.PicoAmps, Resources.MethodChange_FIDIgnitionThresholdFormat);
					break;
				case DetectorType.ECD:
					ECDMethod detectorECD1 = (ECDMethod)detector1;
					ECDMethod detectorECD2 = (ECDMethod)detector2;
					// ECD values are read in nanoamps, volts and microseconds, each passed with
					// its own format string.
					AddChange(string.Format(Resources.MethodChange_ECDReferenceCurrent, locationName),
						detectorECD1.ReferenceCurrent.NanoAmps, detectorECD2.ReferenceCurrent.NanoAmps, Resources.MethodChange_ECDReferenceCurrentFormat);
					AddChange(string.Format(Resources.MethodChange_ECDPulseAmplitude, locationName),
						detectorECD1.PulseAmplitude.Volts, detectorECD2.PulseAmplitude.Volts, Brimerel.GCMS.Properties.Resources.SettingsChange_VoltsFormat);
					AddChange(string.Format(Resources.MethodChange_ECDPulseWidth, locationName),
						detectorECD1.PulseWidthMicroseconds, detectorECD2.PulseWidthMicroseconds, Resources.MethodChange_ECDPulseWidthFormat);
					break;
				case DetectorType.TCD:
					TCDMethod detectorTCD1 = (TCDMethod)detector1;
					TCDMethod detectorTCD2 = (TCDMethod)detector2;
					AddChange(string.Format(Resources.MethodChange_TCDFilamentPowerOn, locationName),
						detectorTCD1.FilamentPowerOn, detectorTCD2.FilamentPowerOn);
					AddChange(string.Format(Resources.MethodChange_TCDFilamentTemperature, locationName),
						detectorTCD1.FilamentTemperature, detectorTCD2.FilamentTemperature);
					AddChange(string.Format(Resources.MethodChange_TCDCarrierSource, locationName),
						detectorTCD1.CarrierSource, detectorTCD2.CarrierSource);
					AddChange(string.Format(Resources.MethodChange_TCDReferenceGasEnable, locationName),
						detectorTCD1.ReferenceGasEnable, detectorTCD2.ReferenceGasEnable);
					AddChange(string.Format(Resources.MethodChange_TCDReferenceGasFlow, locationName, detectorName),
						detectorTCD1.ReferenceGasFlow, detectorTCD2.ReferenceGasFlow);
					AddChange(string.Format(Resources.MethodChange_TCDSignalNegativePolarity, locationName),
						detectorTCD1.SignalNegativePolarity, detectorTCD2.SignalNegativePolarity);
					break;
				case DetectorType.NPD:
					NPDMethod detectorNPD1 = (NPDMethod)detector1;
					NPDMethod detectorNPD2 = (NPDMethod)detector2;
					AddChange(string.Format(Resources.MethodChange_NPDSourceCurrentEnable, locationName),
						detectorNPD1.SourceCurrentEnable, detectorNPD2.SourceCurrentEnable);
					AddChange(string.Format(Resources.MethodChange_NPDSourceCurrent, locationName),
						detectorNPD1.SourceCurrent.Amps, detectorNPD2.SourceCurrent.Amps, Resources.MethodChange_NPDSourceCurrentFormat);
					AddChange(string.Format(Resources.MethodChange_NPDSourceSaverEnable, locationName),
						detectorNPD1.SourceSaverEnable, detectorNPD2.SourceSaverEnable);
					AddChange(string.Format(Resources.MethodChange_NPDPolarizationVoltage, locationName),
						detectorNPD1.PolarizationVoltage.Volts, detectorNPD2.PolarizationVoltage.Volts, Brimerel.GCMS.Properties.Resources.SettingsChange_VoltsFormat);
					break;
				case DetectorType.FPD:
					FPDMethod detectorFPD1 = (FPDMethod)detector1;
					FPDMethod detectorFPD2 = (FPDMethod)detector2;
					AddChange(string.Format(Resources.MethodChange_FlameOn, locationName, detectorName),
						detectorFPD1.FlameOn, detectorFPD2.FlameOn);
					AddChange(string.Format(Resources.MethodChange_FPDCellTemperatureEnable, locationName),
						detectorFPD1.CellTemperatureEnable, detectorFPD2.CellTemperatureEnable);
					AddChange(string.Format(Resources.MethodChange_FPDCellTemperature, locationName),
						detectorFPD1.CellTemperature, detectorFPD2.CellTemperature);
					AddChange(string.Format(Resources.MethodChange_FPDIgnitionThreshold, locationName),
						detectorFPD1.IgnitionThreshold.NanoAmps, detectorFPD2.IgnitionThreshold.NanoAmps, Resources.MethodChange_FPDIgnitionThresholdFormat);
					AddChange(string.Format(Resources.MethodChange_FPDPhotomultiplierVoltage, locationName),
						detectorFPD1.PhotoMultiplierVoltage.Volts, detectorFPD2.PhotoMultiplierVoltage.Volts);
					break;
			}

			// The acquire-data and digital filter rows are added for every matched detector, after
			// any type-specific rows.
			AddChange(string.Format(Resources.MethodChange_AcquireData, locationName, detectorName),
				detector1.AcquireData, detector2.AcquireData);
			AddChange(string.Format(Resources.MethodChange_UseDigitalFilter, locationName, detectorName),
				detector1.UseDigitalFilter, detector2.UseDigitalFilter);
		}

		#endregion Detector

		#region Aux

		/// <summary>
		/// Adds Aux differences between two methods to the list
		/// </summary>
		/// <param name="aux1">The first aux method</param>
		/// <param name="aux2">The second aux method</param>
		private void AddAuxDifferences(AuxMethod aux1, AuxMethod aux2)
		{
			// Heater zones are compared only when both methods report the heater; if either lacks
			// it, no zone rows are added.
			if (aux1.HasAuxControlHeater && aux2.HasAuxControlHeater)
			{
				// The loop length comes from aux1, so aux2's zone array is expected to be at least
				// as long.
				for (int i = 0; i < aux1.TemperatureZone.Length; i++)
				{
					// Zone labels use a one-based number, so zone index 0 is shown as 1.
					AddChange(string.Format(Resources.MethodChange_AuxControlTemperatureEnable, i + 1),
						aux1.TemperatureZone[i].Enable, aux2.TemperatureZone[i].Enable);
					AddChange(string.Format(Resources.MethodChange_AuxControlTemperature, i + 1),
						aux1.TemperatureZone[i].Value, aux2.TemperatureZone[i].Value);
				}
			}

			if (aux1.HasValveOvenHeater && aux2.HasValveOvenHeater)
			{
				for (int i = 0; i < aux1.ValveOvenZone.Length; i++)
				{
					AddChange(string.Format(Resources.MethodChange_ValveOvenTemperatureEnable, i + 1),
						aux1.ValveOvenZone[i].Enable, aux2.ValveOvenZone[i].Enable);
					AddChange(string.Format(Resources.MethodChange_ValveOvenTemperature, i + 1),
						aux1.ValveOvenZone[i].Value, aux2.ValveOvenZone[i].Value);
				}
			}

			// Each module index picks one carrier group: j equal to 0 selects Carrier1 and any
			// other j selects Carrier2.
			for (int j = 0; j < HermesConfig.NumAuxCarrierModules; j++)
			{
				bool hasAuxCarrier1 = (j == 0) ? aux1.HasAuxCarrier1 : aux1.HasAuxCarrier2;
				bool hasAuxCarrier2 = (j == 0) ? aux2.HasAuxCarrier1 : aux2.HasAuxCarrier2;

				// A module's carriers are compared only when both methods have it.
				if (hasAuxCarrier1 && hasAuxCarrier2)
				{
					// The same j selects the matching group on both sides, so group 1 is
					// compared with group 1 and group 2 with group 2.
					AuxMethod.Carrier[] carriers1 = (j == 0) ? aux1.Carrier1 : aux1.Carrier2;
					AuxMethod.Carrier[] carriers2 = (j == 0) ? aux2.Carrier1 : aux2.Carrier2;
					// Every carrier in the module is compared; both arrays are indexed up to
					// NumAuxCarriersPerModule.
					for (int i = 0; i < HermesConfig.NumAuxCarriersPerModule; i++)
					{
						// The displayed number continues across modules. For example, with 3
						// carriers per module, j = 1 and i = 0 give 1 * 3 + 0 + 1 = 4.
						int number = (j * HermesConfig.NumAuxCarriersPerModule) + i + 1;
						AuxMethod.Carrier c1 = carriers1[i];
						AuxMethod.Carrier c2 = carriers2[i];
						AddChange(string.Format(Resources.MethodChange_AuxCarrierMode, number),
							c1.CarrierMode, c2.CarrierMode);
						AddChange(string.Format(Resources.MethodChange_AuxCarrierFlowEnable, number),
							c1.FlowEnable, c2.FlowEnable);
						AddChange(string.Format(Resources.MethodChange_AuxCarrierPressureEnable, number),
							c1.PressureEnable, c2.PressureEnable);
						AddChange(string.Format(Resources.MethodChange_AuxCarrierConstantFlow, number),
							c1.ConstantFlow, c2.ConstantFlow);
						AddChange(string.Format(Resources.MethodChange_AuxCarrierConstantPressure, number),
							c1.ConstantPressure, c2.ConstantPressure);

						// Each carrier's flow ramps then pressure ramps use the same common-prefix
						// and surplus scheme as the inlet ramps, with k as the zero-based row.
						int rampCount1 = c1.FlowRamps.Count;
						int rampCount2 = c2.FlowRamps.Count;
						int rampsCommonCount = Math.Min(rampCount1, rampCount2);

						for (int k = 0; k < rampsCommonCount; k++)
						{
							VolumeFlowRamp ramp1 = c1.FlowRamps[k];
							VolumeFlowRamp ramp2 = c2.FlowRamps[k];
							AddChange(string.Format(Resources.MethodChange_AuxCarrierFlowRampRate, number),
								ramp1.Rate, ramp2.Rate, k);
							AddChange(string.Format(Resources.MethodChange_AuxCarrierFlowRampFinalValue, number),
								ramp1.FinalValue, ramp2.FinalValue, k);
							AddChange(string.Format(Resources.MethodChange_AuxCarrierFlowRampHoldTime, number),
								ramp1.HoldTime, ramp2.HoldTime, k);
						}

						for (int k = rampsCommonCount; k < rampCount1; k++)
						{
							AddChange(string.Format(Resources.MethodChange_AuxCarrierFlowRamp, number),
								GetDescription(c1.FlowRamps[k]), k, false);
						}

						for (int k = rampsCommonCount; k < rampCount2; k++)
						{
							AddChange(string.Format(Resources.MethodChange_AuxCarrierFlowRamp, number),
								GetDescription(c2.FlowRamps[k]), k, true);
						}

						// The counters are reset for the pressure ramps so the flow ramp lengths
						// do not affect them.
						rampCount1 = c1.PressureRamps.Count;
						rampCount2 = c2.PressureRamps.Count;
						rampsCommonCount = Math.Min(rampCount1, rampCount2);
						for (int k = 0; k < rampsCommonCount; k++)
						{
							PressureRamp ramp1 = c1.PressureRamps[k];
							PressureRamp ramp2 = c2.PressureRamps[k];
							AddChange(string.Format(Resources.MethodChange_AuxCarrierPressureRampRate, number),
								ramp1.Rate, ramp2.Rate, k);
							AddChange(string.Format(Resources.MethodChange_AuxCarrierPressureRampFinalValue, number),
								ramp1.FinalValue, ramp2.FinalValue, k);
							AddChange(string.Format(Resources.MethodChange_AuxCarrierPressureRampHoldTime, number),
								ramp1.HoldTime, ramp2.HoldTime, k);
						}

						for (int k = rampsCommonCount; k < rampCount1; k++)
						{
							AddChange(string.Format(Resources.MethodChange_AuxCarrierPressureRamp, number),
								GetDescription(c1.PressureRamps[k]), k, false);
						}

						for (int k = rampsCommonCount; k < rampCount2; k++)
						{
							AddChange(string.Format(Resources.MethodChange_AuxCarrierPressureRamp, number),
								GetDescription(c2.PressureRamps[k]), k, true);
						}
					}
				}
			}
		}

		#endregion Aux

		#region Events

		/// <summary>
		/// Adds Events differences between two methods to the list
		/// </summary>
		/// <param name="events1">The first events method</param>
		/// <param name="events2">The second events method</param>
		private void AddEventsDifferences(EventsMethod events1, EventsMethod events2)
		{
			// Each default array is compared only when present on both sides, and its length is
			// taken from events1.
			if (events1.ExternalEventDefaults != null && events2.ExternalEventDefaults != null)
			{
				for (int i = 0; i < events1.ExternalEventDefaults.Length; i++)
				{
					// Default labels are numbered from one, so index 0 appears as 1.
					AddChange(string.Format(Resources.MethodChange_ExternalEventDefaults, i + 1),
						events1.ExternalEventDefaults[i], events2.ExternalEventDefaults[i]);
				}
			}

			if (events1.ValveOvenEventDefaults != null && events2.ValveOvenEventDefaults != null)
			{
				for (int i = 0; i < events1.ValveOvenEventDefaults.Length; i++)
				{
					AddChange(string.Format(Resources.MethodChange_ValveOvenEventDefaults, i + 1),
						events1.ValveOvenEventDefaults[i], events2.ValveOvenEventDefaults[i]);
				}
			}

			// Events are matched by list position, not by run time, so inserting one event early
			// shifts every later pairing.
			if (events1.Events != null && events2.Events != null)
			{
				int count1 = events1.Events.Count;
				int count2 = events2.Events.Count;
				// Event rows pass the one-based position i + 1 as the row, unlike ramp rows, which
				// pass the zero-based index.
				int commonCount = Math.Min(count1, count2);
				for (int i = 0; i < commonCount; i++)
				{
					EventsMethod.Event ev1 = events1.Events[i];
					EventsMethod.Event ev2 = events2.Events[i];
					// When the two events at a position have different runtime types, no
					// field-by-field comparison is tried; each side is written as a full
					// description, first flagged false, then true.
					if (ev1.GetType() != ev2.GetType())
					{
						AddChange(Resources.MethodChange_Event, GetDescription(ev1), i + 1, false);
						AddChange(Resources.MethodChange_Event, GetDescription(ev2), i + 1, true);
					}
					else
					{
						// Same-type events go to AddEventDifferences, whose casts depend on this
						// type check.
						AddEventDifferences(ev1, ev2, i + 1);
					}
				}

				// Surplus events are described in full and flagged by side, the same way as
				// surplus ramps.
				for (int i = commonCount; i < count1; i++)
				{
					AddChange(Resources.MethodChange_Event, GetDescription(events1.Events[i]), i + 1, false);
				}

				for (int i = commonCount; i < count2; i++)
				{
					AddChange(Resources.MethodChange_Event, GetDescription(events2.Events[i]), i + 1, true);
				}
			}
		}

		/// <summary>
		/// Adds Event differences between two methods to the list
		/// </summary>
		/// <param name="event1">The first event</param>
		/// <param name="event2">The second event</param>
		/// <param name="row">The row</param>
		private void AddEventDifferences(EventsMethod.Event event1, EventsMethod.Event event2, int row)
		{
			// The run time row is always added first, before any type-specific handling, and even
			// when a mismatch row follows.
			AddChange(Resources.MethodChange_EventTime, event1.RunTimeString, event2.RunTimeString, row);
			if (event1 is EventsMethod.DetectorEvent)
			{
				EventsMethod.DetectorEvent detEvent1 = (EventsMethod.DetectorEvent)event1;
				EventsMethod.DetectorEvent detEvent2 = (EventsMethod.DetectorEvent)event2;
				// A different location or action makes the fields incomparable, so one row shows
				// both full descriptions and the method returns early.
				if (detEvent1.Location != detEvent2.Location || detEvent1.Action != detEvent2.Action)
				{
					AddChange(Resources.MethodChange_Event, GetDescription(detEvent1), GetDescription(detEvent2), row);
					return;
				}
				// From here both events share location and action, so only detEvent1's values pick
				// the label and branch.
				string locationName = detEvent1.Location.ToStringMsg();
				switch (detEvent1.Action)
				{
					// AutoZero carries no value, so it adds nothing beyond the time row.
					case EventsMethod.DetectorEvent.ActionType.AutoZero:
						break;
					case EventsMethod.DetectorEvent.ActionType.FlameOn:
						AddChange(string.Format(Resources.MethodChange_EventDetectorFlameOn, locationName),
							detEvent1.On, detEvent2.On);
						break;
					case EventsMethod.DetectorEvent.ActionType.NPDSourceCurrent:
						// Of the detector event rows, only the NPD source current row passes row;
						// the flame and polarity rows are added without it.
						AddChange(string.Format(Resources.MethodChange_EventNPDSourceCurrent, locationName),
							detEvent1.NPDSourceCurrent.Amps, detEvent2.NPDSourceCurrent.Amps, Resources.MethodChange_NPDSourceCurrentFormat, row);
						break;
					case EventsMethod.DetectorEvent.ActionType.TCDPolarityNegative:
						AddChange(string.Format(Resources.MethodChange_EventTCDPolarityNegative, locationName),
							detEvent1.On, detEvent2.On);
						break;
				}
			}
			else if (event1 is EventsMethod.ValveOvenEvent)
			{
				EventsMethod.ValveOvenEvent valEvent1 = (EventsMethod.ValveOvenEvent)event1;
				EventsMethod.ValveOvenEvent valEvent2 = (EventsMethod.ValveOvenEvent)event2;
				// Valve events with different index or valve type are reported as one
				// whole-description row, mirroring the detector case.
				if (valEvent1.Index != valEvent2.Index || valEvent1.ValveType != valEvent2.ValveType)
				{
					AddChange(Resources.MethodChange_Event, GetDescription(valEvent1), GetDescription(valEvent2), row);
					return;
				}
				// The index is shown one-based; for equal indices of 0, both sides read 1.
				AddChange(Resources.MethodChange_EventValveOvenIndex, valEvent1.Index + 1, valEvent2.Index + 1, row);
				switch (valEvent1.ValveType)
				{
					case ValveType.Switching:
						AddChange(Resources.MethodChange_EventValveOvenSwitchingOn,
							valEvent1.On, valEvent2.On, row);
						break;
					case ValveType.Sampling:
						AddChange(Resources.MethodChange_EventValveOvenSamplingDuration,
							valEvent1.Duration, valEvent2.Duration, row);
						break;
				}
			}
			else if (event1 is EventsMethod.ExternalEvent)
			{
				EventsMethod.ExternalEvent extEvent1 = (EventsMethod.ExternalEvent)event1;
				EventsMethod.ExternalEvent extEvent2 = (EventsMethod.ExternalEvent)event2;
				// External events have no mismatch shortcut; index and on-state are always
				// compared as separate rows.
				AddChange(Resources.MethodChange_EventExternalIndex, extEvent1.Index + 1, extEvent2.Index + 1, row);
				AddChange(Resources.MethodChange_EventExternalOn, extEvent1.On, extEvent2.On, row);
			}
			else if (event1 is EventsMethod.AuxCarrierEvent)
			{
				EventsMethod.AuxCarrierEvent auxEvent1 = (EventsMethod.AuxCarrierEvent)event1;
				EventsMethod.AuxCarrierEvent auxEvent2 = (EventsMethod.AuxCarrierEvent)event2;
				// Aux carrier events need the same index and action to compare the on-state,
				// pressure or flow; otherwise both descriptions form one row.
				if (auxEvent1.Index != auxEvent2.Index || auxEvent1.Action != auxEvent2.Action)
				{
					AddChange(Resources.MethodChange_Event, GetDescription(auxEvent1), GetDescription(auxEvent2), row);
					return;
				}
				switch (auxEvent1.Action)
				{
					case EventsMethod.AuxCarrierEvent.ActionType.OnOff:
						AddChange(string.Format(Resources.MethodChange_EventAuxCarrierOn, auxEvent1.Index + 1),
							auxEvent1.On, auxEvent2.On, row);
						break;
					case EventsMethod.AuxCarrierEvent.ActionType.Pressure:
						AddChange(string.Format(Resources.MethodChange_EventAuxCarrierPressure, auxEvent1.Index + 1),
							auxEvent1.Pressure, auxEvent2.Pressure, row);
						break;
					case EventsMethod.AuxCarrierEvent.ActionType.Flow:
						AddChange(string.Format(Resources.MethodChange_EventAuxCarrierFlow, auxEvent1.Index + 1),
							auxEvent1.Flow, auxEvent2.Flow, row);
						break;
				}
			}
		}

		#endregion Events

		#region Description Helpers

		/// <summary>
		/// Returns a temperature ramp as a description string
		/// </summary>
		/// <param name="ramp">The ramp</param>
		/// <returns>A description string</returns>
		private string GetDescription(TemperatureRamp ramp)
		{
			// Each piece uses a shared format string from the general resources, with the rate
			// converted to degrees Celsius per minute and the hold time to minutes.
			string rate = string.Format(Brimerel.GCMS.Properties.Resources.SettingsChange_TemperatureRatePerMinFormat, ramp.Rate.PerMinute.Celsius);
			string finalValue = string.Format(Brimerel.GCMS.Properties.Resources.SettingsChange_TemperatureFormat, ramp.FinalValue.Celsius);
			string holdTime = string.Format(Brimerel.GCMS.Properties.Resources.SettingsChange_TimeFormat, ramp.HoldTime.TotalMinutes);
			// Pieces are joined with the current UI culture's list separator plus a space. For
			// example, a culture whose separator is "," gives "rate, final value, hold time".
			return string.Join(CultureInfo.CurrentUICulture.TextInfo.ListSeparator + " ", rate, finalValue, holdTime);
		}

		/// <summary>
		/// Returns a volume flow ramp as a description string
		/// </summary>
		/// <param name="ramp">The ramp</param>
		/// <returns>A description string</returns>
		private string GetDescription(VolumeFlowRamp ramp)
		{
			// Flow values are read in millilitres per minute and joined the same way as
			// temperature ramps.
			string rate = string.Format(Brimerel.GCMS.Properties.Resources.SettingsChange_FlowRateFormat, ramp.Rate.PerMinute.MilPerMinute);
			string finalValue = string.Format(Brimerel.GCMS.Properties.Resources.SettingsChange_FlowFormat, ramp.FinalValue.MilPerMinute);
			string holdTime = string.Format(Brimerel.GCMS.Properties.Resources.SettingsChange_TimeFormat, ramp.HoldTime.TotalMinutes);
			return string.Join(CultureInfo.CurrentUICulture.TextInfo.ListSeparator + " ", rate, finalValue, holdTime);
		}

		/// <summary>
		/// Returns a pressure ramp as a description string
		/// </summary>
		/// <param name="ramp">The ramp</param>
		/// <returns>A description string</returns>
		private string GetDescription(PressureRamp ramp)
		{
			// Pressure values are read in kPa, with the rate taken per minute.
			string rate = string.Format(Brimerel.GCMS.Properties.Resources.SettingsChange_PressureRateFormat, ramp.Rate.PerMinute.KPA);
			string finalValue = string.Format(Brimerel.GCMS.Properties.Resources.SettingsChange_PressureFormat, ramp.FinalValue.KPA);
			string holdTime = string.Format(Brimerel.GCMS.Properties.Resources.SettingsChange_TimeFormat, ramp.HoldTime.TotalMinutes);
			return string.Join(CultureInfo.CurrentUICulture.TextInfo.ListSeparator + " ", rate, finalValue, holdTime);
		}

		/// <summary>
		/// Returns an event as a description string
		/// </summary>
		/// <param name="evt">The event</param>
		/// <returns>A description string</returns>
		private string GetDescription(EventsMethod.Event evt)
		{
			// Every event description starts with its run time and the culture list separator,
			// then the type-specific text is appended.
			string description = evt.RunTimeString + CultureInfo.CurrentUICulture.TextInfo.ListSeparator + " ";
			if (evt is EventsMethod.DetectorEvent)
			{
				EventsMethod.DetectorEvent detEvent = (EventsMethod.DetectorEvent)evt;
				description += GetDescription(detEvent);
			}
			else if (evt is EventsMethod.ValveOvenEvent)
			{
				EventsMethod.ValveOvenEvent valEvent = (EventsMethod.ValveOvenEvent)evt;
				description += GetDescription(valEvent);
			}
			else if (evt is EventsMethod.ExternalEvent)
			{
				EventsMethod.ExternalEvent extEvent = (EventsMethod.ExternalEvent)evt;
				description += GetDescription(extEvent);
			}
			else if (evt is EventsMethod.AuxCarrierEvent)
			{
				EventsMethod.AuxCarrierEvent auxEvent = (EventsMethod.AuxCarrierEvent)evt;
				description += GetDescription(auxEvent);
			}
			// An event of none of the four known subtypes returns just the run time and separator.
			return description;
		}

		/// <summary>
		/// Returns a DetectorEvent as a description string
		/// </summary>
		/// <param name="detEvent">The detector event</param>
		/// <returns>A description string</returns>
		private string GetDescription(EventsMethod.DetectorEvent detEvent)
		{
			string location = detEvent.Location.ToStringMsg();
			string detector = detEvent.Detector.ToStringMsg();
			string action = detEvent.Action.ToStringMsg();
			// AutoZero and any unlisted action set value to null, which selects the three-part
			// format below.
			string value;
			switch (detEvent.Action)
			{
				case EventsMethod.DetectorEvent.ActionType.AutoZero:
					value = null;
					break;
				case EventsMethod.DetectorEvent.ActionType.FlameOn:
					value = detEvent.On.ToYesNo();
					break;
				case EventsMethod.DetectorEvent.ActionType.NPDSourceCurrent:
					value = string.Format(Resources.MethodChange_NPDSourceCurrentFormat, detEvent.NPDSourceCurrent.Amps);
					break;
				case EventsMethod.DetectorEvent.ActionType.TCDPolarityNegative:
					value = detEvent.On.ToYesNo();
					break;
				default:
					value = null;
					break;
			}
			// With a value present the result is "location detector action value"; otherwise
			// "location detector action", space-separated.
			if (!string.IsNullOrEmpty(value))
			{
				return String.Format("{0} {1} {2} {3}", location, detector, action, value);
			}
			return String.Format("{0} {1} {2}", location, detector, action);
		}

		/// <summary>
		/// Returns a ValveOvenEvent as a description string
		/// </summary>
		/// <param name="valveEvent">The valve/oven event</param>
		/// <returns>A description string</returns>
		private string GetDescription(EventsMethod.ValveOvenEvent valveEvent)
		{
			string description;
			// Switching events show the one-based index and an on/off word; sampling events show
			// the one-based index and the duration in minutes.
			switch (valveEvent.ValveType)
			{
				case ValveType.Switching:
					description = string.Format(Resources.MethodChange_EventValveOvenSwitchingEvent, valveEvent.Index + 1, valveEvent.On.ToOnOff());
					break;
				case ValveType.Sampling:
					description = string.Format(Resources.MethodChange_EventValveOvenSamplingEvent, valveEvent.Index + 1, valveEvent.Duration.TotalMinutes);
					break;
				// Any other valve type yields an empty string, so the event description is only
				// its time prefix.
				default:
					description = string.Empty;
					break;
			}
			return description;
		}

		/// <summary>
		/// Returns an ExternalEvent as a description string
		/// </summary>
		/// <param name="extEvent">The external event</param>
		/// <returns>A description string</returns>
		private string GetDescription(EventsMethod.ExternalEvent extEvent)
		{
			// The index is shown one-based, with the on-state as an on/off word.
			return string.Format(Resources.MethodChange_EventExternalEvent, extEvent.Index + 1, extEvent.On.ToOnOff());
		}

		/// <summary>
		/// Returns an AuxCarrierEvent as a description string
		/// </summary>
		/// <param name="auxEvent">The aux carrier event</param>
		/// <returns>A description string</returns>
		private string GetDescription(EventsMethod.AuxCarrierEvent auxEvent)
		{
			string description;
			// Pressure and flow are first formatted with the shared unit format strings, then
			// placed into the event template with the one-based index.
			switch (auxEvent.Action)
			{
				case EventsMethod.AuxCarrierEvent.ActionType.OnOff:
					description = string.Format(Resources.MethodChange_EventAuxCarrierOnOffEvent, auxEvent.Index + 1, auxEvent.On.ToOnOff());
					break;
				case EventsMethod.AuxCarrierEvent.ActionType.Pressure:
					string pressure = string.Format(Brimerel.GCMS.Properties.Resources.SettingsChange_PressureFormat, auxEvent.Pressure.KPA);
					description = string.Format(Resources.MethodChange_EventAuxCarrierPressureEvent, auxEvent.Index + 1, pressure);
					break;
				case EventsMethod.AuxCarrierEvent.ActionType.Flow:
					string flow = string.Format(Brimerel.GCMS.Properties.Resources.SettingsChange_FlowFormat, auxEvent.Flow.MilPerMinute);
					description = string.Format(Resources.MethodChange_EventAuxCarrierFlowEvent, auxEvent.Index + 1, flow);
					break;
				// Unlisted actions yield an empty string, like unknown valve types.
				default:
					description = string.Empty;
					break;
			}
			return description;
		}

		#endregion Description Helpers
	}
}
