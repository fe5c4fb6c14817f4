using System;
using System.Runtime.Serialization;
using Brimerel.GCMS.Data.PhysicalQuantity;
using Brimerel.GCMS.GC;

namespace Brimerel.GCMS.Hermes
{
    /// <summary>
    /// Contains all values present in a ColumnDescriptor. 
    /// </summary>
	[DataContract]
 	public class ColumnInfo
	{
        /// <summary>
        /// The location of this column on the GC.
        /// </summary>
        [DataMember]
        public ColumnLocation ColumnLocation;
        /// <summary>
        /// Length of the (main) analytical column.
        /// </summary>
        [DataMember]
        public Length ColumnLength;
        /// <summary>
        /// Diameter of the (main) analytical column.
        /// </summary>
        [DataMember]
        public Length ColumnID;
        /// <summary>
        /// Thickness of the analytical Column coating
        /// </summary>
        [DataMember]
        public Length FilmThickness;

        /// <summary>
        /// User description of the analytical column.
        /// </summary>
        [DataMember]
        public string ColumnDescription;
        /// <summary>
        /// PreColumn used.
        /// </summary>
        [DataMember]
        public bool UsePreColumn;
        /// <summary>
        /// Length of the PreColumn.
        /// </summary>
        [DataMember]
        public Length PreColumnLength;
        /// <summary>
        /// Diameter of the PreColumn
        /// </summary>
        [DataMember]
        public Length PreColumnID;

        /// <summary>
        /// Is the PostColumn used.
        /// </summary>
        [DataMember]
        public bool UsePostColumn;
        /// <summary>
        /// Length of the PostColumn.
        /// </summary>
        [DataMember]
        public Length PostColumnLength;
        /// <summary>
        /// Diameter of the PostColumn.
        /// </summary>
        [DataMember]
        public Length PostColumnID;
        /// <summary>
        /// Measured diameter of the (main) analytical column.
        /// </summary>
        [DataMember]
        public Length MeasuredColumnID;
	};
}
