/*
 * Holds the options and selected IDs for one drawing of part sections, and flattens them into a
 * single string. The constructor seeds Padding and every text option from Settings.Default, starts
 * each ID list empty and leaves the manual section curve unset. ToString writes each member as
 * Name=value, separates members with ~#~, joins list items with commas, and encodes the optional
 * curve through csMethods.serialize.
 */
using LanneTo.Properties;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanneTo.Logic.Objects
{
    internal class csDrawingData
    {
        internal int Padding { get; set; }
        internal string Type { get; set; }
        internal string SectionType { get; set; }
        internal string AddPartProjections { get; set; }
        internal string StiffenerNameFormat { get; set; }

        /// <summary>
        /// DrawingScale
        /// </summary>
        internal string Scale { get; set; }
        internal string RefLineState { get; set; }
        internal string PlanarRefPartID { get; set; }
        internal List<string> PartIDs { get; set; }
        internal List<string> StiffenerIDs { get; set; }
        internal List<string> ProfileIDs { get; set; }
        internal List<string> AdditionalPartIDs { get; set; }
        internal List<string> AdditionalStiffenerIDs { get; set; }
        internal Curve SectionManualCurve { get; set; }
        internal Vector3d SectionManualCurveWidthDirection { get; set; }

        /// <summary>
        /// The member order is fixed: Padding, Type, SectionType, AddPartProjections,
        /// StiffenerNameFormat, Scale, RefLineState, PlanarRefPartID, then the five lists and the
        /// two curve members. For example, Padding 5 and Type "A" start the result as
        /// Padding=5~#~Type=A~#~. An empty list writes nothing after its equals sign, while a null
        /// list makes string.Join throw.
        /// </summary>
        public override string ToString()
        {
            string ReturnStr = "";
           // The curve is serialized only when one is set. The same null test below writes 0 for
           // both the curve and its width direction, so a width direction set without a curve is
           // not written.
           var  crvByteArr =SectionManualCurve==null? null : csMethods.serialize(SectionManualCurve);               
                ReturnStr = "Padding=" + Padding.ToString() +"~#~Type="+ 
                Type +"~#~SectionType="+ 
                SectionType +"~#~AddPartProjections="+
                
                AddPartProjections +"~#~StiffenerNameFormat="+
                StiffenerNameFormat;
            // The width direction's X, Y and Z use the invariant culture, so their decimal
            // separator is a dot and never clashes with the commas that join them.
            return ReturnStr +"~#~Scale="+
                    Scale+ "~#~RefLineState="+
                    RefLineState + "~#~PlanarRefPartID=" +
                    PlanarRefPartID + "~#~PartIDs=" +
                    string.Join(",", PartIDs) + "~#~StiffenerIDs=" +
                    string.Join(",", StiffenerIDs) + "~#~ProfileIDs=" +
                    string.Join(",", ProfileIDs) + "~#~AdditionalPartIDs=" +
                    string.Join(",", AdditionalPartIDs) + "~#~AdditionalStiffenerIDs=" +
                    string.Join(",", AdditionalStiffenerIDs) + "~#~" +
                    "SectionManualCurve=" + (SectionManualCurve==null? "0" :string.Join(",", Enumerable.ToList(crvByteArr.Select(r => r.ToString())))) + "~#~" +
                    "SectionManualCurveWidthDirection=" + (SectionManualCurve == null ? "0": string.Join(",", new List<string>() { SectionManualCurveWidthDirection.X.ToString(System.Globalization.CultureInfo.InvariantCulture), SectionManualCurveWidthDirection.Y.ToString(System.Globalization.CultureInfo.InvariantCulture), SectionManualCurveWidthDirection.Z.ToString(System.Globalization.CultureInfo.InvariantCulture) }));
        }

        internal csDrawingData()
        {
            Padding = Settings.Default.getPartSectionsPadding;
            Type = Settings.Default.getPartSectionsType;
            SectionType = Settings.Default.getPartSectionsSectionType;
            AddPartProjections = Settings.Default.getPartSectionsAddPartProjections;
            StiffenerNameFormat = Settings.Default.getPartSectionsStiffenerNameFormat;
            Scale = Settings.Default.Scale;
            RefLineState = Settings.Default.getPartSectionsRefLine;
            PartIDs = new List<string>();
            StiffenerIDs = new List<string>();
            ProfileIDs = new List<string>();
            AdditionalPartIDs = new List<string>();
            AdditionalStiffenerIDs = new List<string>();
            SectionManualCurve = null;
            SectionManualCurveWidthDirection = Vector3d.Unset;
        }
    }
}
