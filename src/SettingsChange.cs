using System;
using System.Collections.Generic;
using Brimerel.GCMS.Data.PhysicalQuantity;
using Brimerel.GCMS.ExtensionMethods;

namespace Brimerel.GCMS
{
    /// <summary>
    /// A concrete change to some property.  It holds the property value both before and
    /// after the change, and a default message that indicates what changed.  Value is
    /// only indicated where the item holds a simple type (scalar), and not for complex
    /// types (references to objects).
    /// </summary>
	public class SettingsChange
	{
        /// <summary>
        /// Indices in Text properties (which is an array of 6 strings), holds text describing the change.
        /// </summary>
        public enum ItemIndex
        {
            /// <summary>
            /// Index to the description.
            /// </summary>
            Description = 0,
            /// <summary>
            /// Index to the change type.
            /// </summary>
            ChangeType,
            /// <summary>
            /// Index to the old row.
            /// </summary>
            OldRow,
            /// <summary>
            /// Index to the new row.
            /// </summary>
            NewRow,
            /// <summary>
            /// Index to the old value.
            /// </summary>
            OldValue,
            /// <summary>
            /// Index to the new value.
            /// </summary>
            NewValue
        }
        /// <summary>
        /// Text description of the difference, change type, and values as strings
        /// </summary>
        public string[] Text { get; private set; }
        /// <summary>
        /// Index to the description.
        /// </summary>
        protected const int Description = (int)ItemIndex.Description;
        /// <summary>
        /// Index to the change type.
        /// </summary>
        protected const int ChangeType = (int)ItemIndex.ChangeType;
        /// <summary>
        /// Index to the old row.
        /// </summary>
        protected const int OldRow = (int)ItemIndex.OldRow;
        /// <summary>
        /// Index to the new row.
        /// </summary>
        protected const int NewRow = (int)ItemIndex.NewRow;
        /// <summary>
        /// Index to the old value.
        /// </summary>
        protected const int OldValue = (int)ItemIndex.OldValue;
        /// <summary>
        /// Index to the new value.
        /// </summary>
        protected const int NewValue = (int)ItemIndex.NewValue;
        /// <summary>
        /// Text always has six slots indexed by ItemIndex; the change type starts as Edited, and
        /// rows and values stay null until a constructor or SetValues fills them.
        /// </summary>
        protected SettingsChange(string description)
        {
            Text = new string[] { description, Properties.Resources.SettingsChange_Edited, null, null, null, null };
        }
        /// <summary>
        /// For callers that already hold formatted text; rows stay null, so DifferenceStrings adds
        /// no row suffix.
        /// </summary>
        public SettingsChange(string description, string oldValue, string newValue)
            : this(description)
        {
            Text[OldValue] = oldValue;
            Text[NewValue] = newValue;
        }
        protected SettingsChange(string description, int row)
            : this(description)
        {
            // The row exists on both sides of an edit, so old and new row get the same name.
            string rowName = GetRowName(row);
            Text[OldRow] = rowName;
            Text[NewRow] = rowName;
        }
        protected SettingsChange(string description, int row, bool added)
            : this(description)
        {
            string rowName = GetRowName(row);
            // An added row has no old row and a deleted row has no new row; the missing side stays
            // null.
            if (added)
            {
                Text[ChangeType] = Properties.Resources.SettingsChange_Added;
                Text[NewRow] = rowName;
            }
            else
            {
                Text[ChangeType] = Properties.Resources.SettingsChange_Deleted;
                Text[OldRow] = rowName;
            }
        }
        /// <summary>
        /// Set the Text values, using the string format specifier in the format parameter
        /// </summary>
        protected void SetValues<T>(T oldValue, T newValue, string format)
        {
            // A null or empty format falls back to plain text; a null reference-type value throws
            // here.
            if (string.IsNullOrEmpty(format))
            {
                if (typeof(T).IsEnum)
                {
                    // Enums go through ToStringMsg rather than ToString.
                    Text[OldValue] = (oldValue as Enum).ToStringMsg();
                    Text[NewValue] = (newValue as Enum).ToStringMsg();
                }
                else
                {
                    Text[OldValue] = oldValue.ToString();
                    Text[NewValue] = newValue.ToString();
                }
            }
            else
            {
                // format is a composite format string; with "{0:0.00} min" and 1.5 this gives
                // "1.50 min" in the current culture.
                Text[OldValue] = string.Format(format, oldValue);
                Text[NewValue] = string.Format(format, newValue);
            }
        }
        /// <summary>
        /// Set the Text values, using the string format specifier in the format parameter, and
        /// with the low values (old if setting) empty, or high empty (new if clearing) based on
        /// the value of the added parameter
        /// </summary>
        protected void SetValues<T>(T value, string format, bool added)
        {
            // Unlike the two-value overload, enums get plain ToString text here.
            string s = string.IsNullOrEmpty(format) ? value.ToString() : string.Format(format, value);

            // The absent side is empty rather than null: added leaves the old value empty, deleted
            // leaves the new one empty.
            if (added)
            {
                Text[OldValue] = string.Empty;
                Text[NewValue] = s;
            }
            else
            {
                Text[OldValue] = s;
                Text[NewValue] = string.Empty;
            }
        }

        private string GetRowName(int row)
        {
            // Row 0 or below shows as the Initial text; row 3 shows as "3".
            return (row <= 0)
                ? Properties.Resources.SettingsChange_RowInitial
                : row.ToString();
        }
	}
    /// <summary>
    /// Representation of change to a field of type T.
    /// </summary>
    internal class SettingsChange<T> : SettingsChange
    {
        public SettingsChange(string description, T oldValue, T newValue, string format)
            : base(description)
        {
            SetValues(oldValue, newValue, format);
        }
        public SettingsChange(string description, T oldValue, T newValue, string format, int row)
            : base(description, row)
        {
            SetValues(oldValue, newValue, format);
        }
        public SettingsChange(string description, T value, string format, int row, bool added)
            : base(description, row, added)
        {
            // SetValues fills only the value slots; rows and change type come from the base
            // constructor.
            SetValues(value, format, added);
        }
    }

    /// <summary>
    /// A collection of SettingsChange objects.
    /// </summary>
    public class SettingsChangeCollection : System.Collections.ObjectModel.Collection<SettingsChange>
    {
		/// <summary>
		/// Tab-delimited description, old value and new value of each difference.
		/// </summary>
		public string[] DifferenceStrings
        {
            get
            {
                // Stays null if anything throws, so callers get null rather than a partial list;
                // the error is only traced.
                string[] differenceStrings = null;

                try
                {
                    List<string> differenceStringList = new List<string>();

                    foreach (SettingsChange difference in this)
                    {
                        string descriptionEntry = difference.Text[(int)SettingsChange.ItemIndex.Description];
                        // Null parts become empty so every line still has three tab-separated
                        // fields.
                        if (descriptionEntry == null) descriptionEntry = String.Empty;

                        string valueOldEntry = difference.Text[(int)SettingsChange.ItemIndex.OldValue];
                        if (valueOldEntry == null) valueOldEntry = String.Empty;
                            
                        string valueNewEntry = difference.Text[(int)SettingsChange.ItemIndex.NewValue];
                        if (valueNewEntry == null) valueNewEntry = String.Empty;

                        string rowOldEntry = difference.Text[(int)SettingsChange.ItemIndex.OldRow];
                        string rowNewEntry = difference.Text[(int)SettingsChange.ItemIndex.NewRow];

                        // The old row wins; the new row is used only when the old one is null or
                        // empty, as for added rows. With "{0} #{1}", "Ramp" in row 2 becomes "Ramp
                        // #2".
                        if (!string.IsNullOrEmpty(rowOldEntry))
                        {
                            descriptionEntry = string.Format(Properties.Resources.SettingsChange_DescriptionWithRow,
                                descriptionEntry, rowOldEntry);
                        }
                        else if (!string.IsNullOrEmpty(rowNewEntry))
                        {
                            descriptionEntry = string.Format(Properties.Resources.SettingsChange_DescriptionWithRow,
                                descriptionEntry, rowNewEntry);
                        }

                        // Change type and rows are not output as separate fields; a tab inside any
                        // part would shift the columns.
                        differenceStringList.Add(string.Format("{0}\t{1}\t{2}", descriptionEntry, valueOldEntry, valueNewEntry));
                    }

                    differenceStrings = differenceStringList.ToArray();
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.WriteLine
                        ("HermesMethodWrapper: Error in GetDifferenceStrings() - " + e.Message);
                }

                return differenceStrings;
            }
		}
        public void AddChange<T>(string description, T oldValue, T newValue)
            where T : IComparable
        {
            AddChange(description, oldValue, newValue, null);
        }

        public void AddChange<T>(string description, T oldValue, T newValue, string format)
            where T : IComparable
        {
			// Uses Equals, not CompareTo, on the raw values, so 1.5 and 1.501 minutes count as a
			// change though both display as "1.50 min". Equal values add nothing; a null oldValue
			// throws.
			if (!oldValue.Equals(newValue))
                Add(new SettingsChange<T>(description, oldValue, newValue, format));
        }

        public void AddChange<T>(string description, T oldValue, T newValue, int row)
            where T : IComparable
        {
            AddChange(description, oldValue, newValue, null, row);
        }

        public void AddChange<T>(string description, T oldValue, T newValue, string format, int row)
            where T : IComparable
        {
            if (!oldValue.Equals(newValue))
                Add(new SettingsChange<T>(description, oldValue, newValue, format, row));
        }

        /// <summary>
        /// Added or deleted rows are always recorded, since there is no other value to compare
        /// with.
        /// </summary>
        public void AddChange<T>(string description, T value, int row, bool added)
        {
            Add(new SettingsChange<T>(description, value, null, row, added));
        }

        public void AddChange<T>(string description, T value, string format, int row, bool added)
        {
            Add(new SettingsChange<T>(description, value, format, row, added));
        }

        /// <summary>
        /// Add a change to TimeSpan valued parameter, to display as minutes
        /// </summary>
        public void AddChange(string description, TimeSpan oldTime, TimeSpan newTime)
        {
            // Compared and shown as total minutes; 90 seconds becomes 1.5, shown as "1.50 min".
            AddChange(description, oldTime.TotalMinutes, newTime.TotalMinutes,
                Properties.Resources.SettingsChange_TimeFormat);
        }

        /// <summary>
        /// Add a change to Temperature valued parameter, to display as Celsius
        /// </summary>
        public void AddChange(string description, Temperature oldTemperature, Temperature newTemperature)
        {
            // Compared in Celsius after conversion, so the values shown are the values compared.
            AddChange(description, oldTemperature.Celsius, newTemperature.Celsius,
                Properties.Resources.SettingsChange_TemperatureFormat);
        }

        /// <summary>
        /// Add a change to VolumeFlow valued parameter, to display as
        /// MilPerMinute
        /// </summary>
        public void AddChange(string description, VolumeFlow oldFlow, VolumeFlow newFlow)
        {
            AddChange(description, oldFlow.MilPerMinute, newFlow.MilPerMinute,
                Properties.Resources.SettingsChange_FlowFormat);
        }

        /// <summary>
        /// Add a change to Pressure valued parameter, to display as KP
        /// </summary>
        public void AddChange(string description, Pressure oldPressure, Pressure newPressure)
        {
            AddChange(description, oldPressure.KPA, newPressure.KPA,
                Properties.Resources.SettingsChange_PressureFormat);
        }

        public void AddChange(string description, TimeSpan oldTime, TimeSpan newTime, int row)
        {
            AddChange(description, oldTime.TotalMinutes, newTime.TotalMinutes,
                Properties.Resources.SettingsChange_TimeFormat, row);
        }

        public void AddChange(string description, Temperature oldTemperature, Temperature newTemperature, int row)
        {
            AddChange(description, oldTemperature.Celsius, newTemperature.Celsius,
                Properties.Resources.SettingsChange_TemperatureFormat, row);
        }

        /// <summary>
        /// Shown per second; the rowed temperature-rate overload shows per minute instead.
        /// </summary>
        public void AddChangePerSec(string description, TemperatureRate oldRate, TemperatureRate newRate)
        {
            AddChange(description, oldRate.PerSecond.Celsius, newRate.PerSecond.Celsius,
                Properties.Resources.SettingsChange_TemperatureRatePerSecFormat);
        }

        public void AddChange(string description, VolumeFlow oldFlow, VolumeFlow newFlow, int row)
        {
            AddChange(description, oldFlow.MilPerMinute, newFlow.MilPerMinute,
                Properties.Resources.SettingsChange_FlowFormat, row);
        }

        public void AddChange(string description, Pressure oldPressure, Pressure newPressure, int row)
        {
            AddChange(description, oldPressure.KPA, newPressure.KPA,
                Properties.Resources.SettingsChange_PressureFormat, row);
        }

        public void AddChangePerMin(string description, TemperatureRate oldRate, TemperatureRate newRate, int row)
        {
            AddChange(description, oldRate.PerMinute.Celsius, newRate.PerMinute.Celsius,
                Properties.Resources.SettingsChange_TemperatureRatePerMinFormat, row);
        }

        public void AddChange(string description, VolumeFlowRate oldRate, VolumeFlowRate newRate, int row)
        {
            // Compared as the per-minute change in ml/min, shown as ml/min/min.
            AddChange(description, oldRate.PerMinute.MilPerMinute, newRate.PerMinute.MilPerMinute,
                Properties.Resources.SettingsChange_FlowRateFormat, row);
        }

        public void AddChange(string description, PressureRate oldRate, PressureRate newRate, int row)
        {
            AddChange(description, oldRate.PerMinute.KPA, newRate.PerMinute.KPA,
                Properties.Resources.SettingsChange_PressureRateFormat, row);
        }
	}
}
