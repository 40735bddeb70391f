/*
 * Builds a list of weight and centre-of-gravity entries for a set of Rhino objects that belong to
 * an assembly. Objects carrying a PartID take their weight and CG values straight from the steeler
 * database. Stiffener and profile objects get a computed weight: a stored reference curve is
 * trimmed, its length is multiplied by a cross-section area derived from the profile type string,
 * and the result is scaled by the material density. The shared density table is loaded at the
 * start of getWeightInfo, so the two private weight methods depend on that call order. Objects
 * whose database rows are missing are left selected in the document and reported in a message box.
 */
using Microsoft.SqlServer.Server;
using LanneTo.DataAccessLayer;
using LanneTo.Logic.Objects;
using LanneTo.Properties;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using static LanneTo.LanneToPlugIn;

namespace LanneTo.Logic.Handlers
{
    /// <summary>
    /// Every member is static, and the only state is the density table. getWeightInfo drives the
    /// weight flow, while the section-drawing helpers can also be called from outside the class.
    /// </summary>
    class csSteelerPartHandler
    {
        /// <summary>
        /// Maps material name to density and is read by both the stiffener and the profile weight
        /// passes. setDensities replaces it on each getWeightInfo call, so those passes see an
        /// empty table or the last loaded one if they run without that call first.
        /// </summary>
        static Dictionary<string, double> materialDensities { get; set; } = new Dictionary<string, double>();

        /// <summary>
        /// Gets the weight information of the objs. Part weights are taken from the steeler database,
        /// stiffener and profile weights are calculated from their cross sections.
        /// </summary>
        internal static List<csWeightInfo> getWeightInfo(List<RhinoObject> objs, csAssembly assembly)
        {
            // Runs first because getStiffenerWeights and getProfileWeights index this table
            // directly by material name.
            setDensities();

            RhinoDoc doc = RhinoDoc.ActiveDoc;
            // Only objects with a PartID user string are weighed from the database here. The full
            // objs list is still handed to the stiffener and profile passes, which filter it by
            // their own PartType test.
            RhinoObject[] steelerParts = objs.Where(r => r.Attributes.GetUserString("PartID") != null).ToArray();
            List<csWeightInfo> partInfo = new List<csWeightInfo>();
            // Project name, company name and block name together scope the lookup below, so a
            // PartID only matches inside this combination.
            string projName = Settings.Default.projectName;
            string blockName = assembly.BlockName;
            string companyName = repoCompany.getCompanyName();
            // One context serves all part lookups and is disposed before the stiffener and profile
            // passes open their own contexts.
            using (steelerEntities vsdb = new steelerEntities())
            {
                foreach (RhinoObject part in steelerParts)
                {
                    string partid = part.Attributes.GetUserString("PartID");
                    string partName = part.Attributes.GetUserString("NSCustomPartName");
                    string material = part.Attributes.GetUserString("Material");

                    csLogger.log("Getting weight info of part {" + partid + "}");

                    // Takes the first row that matches all four conditions. If several rows share
                    // them, the query has no ordering, so which row is returned is not fixed.
                    var partData = vsdb.PartList.Where(r =>
                                        r.ProjectList.ProjectName == projName &
                                        r.ProjectList.SteelerCompany.Name == companyName &
                                        r.BlockNo == blockName &
                                        r.PartID == partid)
                                        .FirstOrDefault();

                    // A part with no row is logged and left out of the result, and the loop
                    // carries on with the next part.
                    if (partData == null)
                    {
                        csLogger.log("PART " + partid + " DOESN'T BELONG TO PROJECT " + projName + " OR DELETED FROM THE DATABASE!");
                        continue;
                    }

                    // Weight and the three CG values are nullable columns read through .Value. A
                    // null in any of them throws InvalidOperationException, and nothing in this
                    // method catches it.
                    double weight = (double)partData.Weight.Value;
                    double LCGM = (double)partData.lcgM.Value;
                    double TCGM = (double)partData.tcgM.Value;
                    double VCGM = (double)partData.vcgM.Value;
                    Point3d C = part.Geometry.GetBoundingBox(true).Center;
                    string[] intArr = partid.Split("-".ToArray());
                    string part_num;
                    if (intArr.Count() == 1) part_num = "1"; else part_num = intArr[1];

                    // The custom part name is used as the label when it is present; otherwise the
                    // PartID is used. Database parts get lengthM -1, while stiffeners and profiles
                    // get their trimmed curve length in metres.
                    partInfo.Add(new csWeightInfo()
                    {
                        partName = string.IsNullOrWhiteSpace(partName) ? partid : partName, weightKg = weight, material = material, LCGM = LCGM, TCGM = TCGM, VCGM = VCGM, lengthM = -1
                    });
                }
            }

            // Both passes append to and return the same list. The result therefore runs database
            // parts first, then stiffeners, then profiles.
            partInfo = getStiffenerWeights(partInfo, objs);
            partInfo = getProfileWeights(partInfo, objs);
            csLogger.log("Weights calculated.");
            return partInfo;
        }

        /// <summary>
        /// Weighs each object whose PartType is Profile. It loads the object's profile row, trims
        /// the stored curve between its start and end points, and turns that length times the
        /// section area into a weight. Any exception for one object is logged, and that object is
        /// skipped. Objects whose rows no longer exist are collected and selected after the loop.
        /// </summary>
        private static List<csWeightInfo> getProfileWeights(List<csWeightInfo> partInfos, List<RhinoObject> objs)
        {
            csLogger.log("Calculating weights of profiles..");
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            RhinoObject[] profiles = objs.Where(r => r.Attributes.GetUserString("PartType") == "Profile").ToArray();
            List<RhinoObject> deletedProfs = new List<RhinoObject>();
            using(steelerEntities vsdb = new steelerEntities())
                foreach(RhinoObject prof in profiles)
                {
                    try
                    {
                        string profileId = prof.Attributes.GetUserString("NSProfileID");
                        string nsProfileNumber = prof.Attributes.GetUserString("NSProfileNumber");
                        // Convert.ToInt32 returns 0 for a null string and throws FormatException
                        // on non-numeric text. A throw lands in the catch at the end of the loop
                        // body.
                        int recId = Convert.ToInt32(profileId);
                        Profile data = vsdb.Profile.Where(r => r.ID == recId).FirstOrDefault();
                        // A missing row marks the object for selection after the loop instead of
                        // weighing it.
                        if (data == null)
                        {
                            deletedProfs.Add(prof);
                            continue;
                        }
                        Curve curve = csMethods.DeserializeFromBytes(data.CurveData) as Curve;
                        // Stored start and end points override the curve's own ends when they are
                        // present, so the weighed length can be shorter than the stored curve.
                        Point3d startPt = data.StartPointData == null ? curve.PointAtStart : (Point3d)csMethods.DeserializeFromBytes(data.StartPointData);
                        Point3d endPt = data.EndPointData == null ? curve.PointAtEnd : (Point3d)csMethods.DeserializeFromBytes(data.EndPointData);

                        Curve refCurve = GetProfileCurveInterval(curve, startPt, endPt);

                        string material = data.nsMaterial.Name;
                        double length = refCurve.GetLength();
                        string profileType = data.ProfileTypes.Name;
                        string partName = nsProfileNumber + "_" + profileType;

                        // An unknown type prefix or unparsable dimensions throw from here into the
                        // catch below.
                        double crossSecArea = getCrossSectionArea(profileType);
                        double volume = refCurve.GetLength() * crossSecArea;
                        // Densities are looked up by material name; a name missing from the table
                        // throws, the catch below logs it and the profile gets no entry.
                        // Lengths are in mm and areas in mm², so with a density in kg/m³ the two
                        // 1/1000 factors turn mm³ into m³, e.g. 7850 × (1000 mm × 1000 mm²) × 1e-6
                        // = 7.85 kg.
                        double weightKg = materialDensities[material] * volume * (1.0 / 1000.0) * (1.0 / 1000.0);
                        // The centroid comes from the object's Brep geometry, not from the trimmed
                        // reference curve.
                        Point3d pt = AreaMassProperties.Compute(prof.Geometry as Brep).Centroid;
                        // Each CG field holds a centroid coordinate times the weight. For example,
                        // 7.85 kg centred at X = 2000 gives LCGM 15700, so summing these over
                        // items and dividing by the total weight gives a combined centroid.
                        // Profiles always get extension 0.
                        partInfos.Add(new csWeightInfo()
                        {
                            partName = partName, weightKg = weightKg, material = material, LCGM = pt.X * weightKg, TCGM = pt.Y * weightKg, VCGM = pt.Z * weightKg, lengthM = refCurve.GetLength() / 1000.0, extension = 0, startCut = data.StartCut, endCut = data.EndCut
                        });
                        
                    }
                    catch(Exception ex)
                    {
                        csLogger.log("Failed to calculate weight of profile {" + prof.Id + "}: " + ex.Message);
                    }
                }
            // Clears the selection so that only objects whose rows are missing stay selected when
            // the message below appears.
            doc.Objects.UnselectAll();
            foreach(RhinoObject obj in deletedProfs)
            {
                doc.Objects.Select(obj.Id, true, true);
            }
            if (deletedProfs.Count != 0) csLogger.msgBox("Selected profile(s) deleted from database!");
            return partInfos;
        }

        /// <summary>
        /// Returns the piece of curve lying between the points closest to startPt and endPt. The
        /// curve is split at both parameters, and the piece nearest the point at the parameter
        /// midpoint is kept. Example: a domain of 0 to 10 with startPar 2 and endPar 8 splits into
        /// 0-2, 2-8 and 8-10. refPar 5 lies on the 2-8 piece at distance 0, so that piece wins.
        /// </summary>
        private static Curve GetProfileCurveInterval(Curve curve, Point3d startPt, Point3d endPt)
        {
            curve.ClosestPoint(startPt, out double startPar);
            curve.ClosestPoint(endPt, out double  endPar);

            Curve[] split = curve.Split(new double[] { startPar, endPar });
            // Start plus half the signed difference always lies between the two parameters, so the
            // midpoint works for either parameter order.
            double refPar = startPar + (endPar - startPar) / 2.0;
            Point3d refPt = curve.PointAt(refPar);
            List<(Curve,double)> dist = new List<(Curve, double)>();
            foreach (Curve c in split)
            {
                c.ClosestPoint(refPt, out double t);
                dist.Add((c, c.PointAt(t).DistanceTo(refPt)));
            }

            // If Split gives no usable pieces, an exception is raised in this method and the
            // caller's catch logs it.
            return dist.OrderBy(r => r.Item2).First().Item1;
        }

        /// <summary>
        /// Weighs each object whose PartType is Stiffener, using the same
        /// length-times-area-times-density scheme as profiles. Stiffeners differ in three ways.
        /// Their curve is trimmed by coordinates along a world axis, their material comes from the
        /// linked part row, and the stored extension and cut types are copied into the entry.
        /// </summary>
        private static List<csWeightInfo> getStiffenerWeights(List<csWeightInfo> partInfos, List<RhinoObject> objs)
        {
            csLogger.log("Calculating weights of stiffeners..");
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            RhinoObject[] stiffeners = objs.Where(r => r.Attributes.GetUserString("PartType") == "Stiffener").ToArray();
            List<RhinoObject> deletedStiffeners = new List<RhinoObject>();
            using (steelerEntities vsdb = new steelerEntities())
                foreach(RhinoObject stiff in stiffeners)
                {
                    try
                    {
                        string stiffenerId = stiff.Attributes.GetUserString("StiffenerID");
                        // When the attribute is missing, the ID is read from the geometry's own
                        // user strings.
                        if (stiffenerId == null) stiffenerId = stiff.Geometry.GetUserString("StiffenerID");
                        
                        string nsStiffenerNumber = stiff.Attributes.GetUserString("NSStiffenerNumber");
                        // Without a stiffener number, the ID is used as the name prefix.
                        if (string.IsNullOrWhiteSpace(nsStiffenerNumber)) nsStiffenerNumber = stiffenerId;
                        int recId = Convert.ToInt32(stiffenerId);
                        SeparateStiffenerTable data = vsdb.SeparateStiffenerTable.Where(r => r.ID == recId).FirstOrDefault();
                        if (data == null)
                        {
                            deletedStiffeners.Add(stiff);
                            continue;
                        }
                        Curve curve = csMethods.DeserializeFromBytes(data.refCurve) as Curve;
                        // The V2 positions take precedence. When both the V2 value and the other
                        // column are null, the cast throws, and the stiffener is logged and
                        // skipped.
                        double startPos = data.StartPosV2 == null ? (double)data.StartPos : (double)data.StartPosV2;
                        double endPos = data.EndPosV2 == null ? (double)data.EndPos : (double)data.EndPosV2;
                        Curve refCurve = getCrvInterval(curve, startPos, endPos, data.RefCrvAxis);
                        // The material comes through the linked part row, not from the stiffener
                        // row. An unknown material name makes the density lookup below throw into
                        // the catch.
                        string material = data.PartList.nsMaterial.Name;
                        double length = refCurve.GetLength();
                        string profileType = data.ProfileType;
                        string partName = nsStiffenerNumber + "_" + profileType;
                        
                        double crossSecArea = getCrossSectionArea(profileType);
                        double volume = refCurve.GetLength() * crossSecArea;
                        double weightKg = materialDensities[material] * volume * (1.0 / 1000.0) * (1.0 / 1000.0);
                        Point3d pt = AreaMassProperties.Compute(stiff.Geometry as Brep).Centroid;
                        // When the stored extension is null, 0 is used.
                        partInfos.Add(new csWeightInfo()
                        {
                            partName = partName, weightKg = weightKg, material = material, LCGM = pt.X * weightKg, TCGM = pt.Y * weightKg, VCGM = pt.Z * weightKg, lengthM = refCurve.GetLength() / 1000.0,
                            extension = data.Extension == null ? 0 : (double)data.Extension, startCut = data.StartCutType, endCut = data.EndCutType
                        });
                    }
                    catch(Exception ex)
                    {
                        csLogger.log("Failed to calculate weight of stiffener {" + stiff.Id + "}: " + ex.Message);
                    }
                }
            // Clears the selection, then selects the stiffeners whose rows are gone so the message
            // can refer to them.
            doc.Objects.UnselectAll();
            foreach (RhinoObject obj in deletedStiffeners)
            {
                doc.Objects.Select(obj.Id, true, true);
            }
            if (deletedStiffeners.Count != 0) csLogger.msgBox("Selected stiffener(s) deleted from the database!");
            return partInfos;
        }

        /// <summary>
        /// Trims sweepCurve to the span between two coordinates on one world axis. Planes normal to
        /// refCrvAxis are placed at startPos and endPos, and the curve is cut where it meets them.
        /// The returned piece is the one whose mid-length point falls inside the range.
        /// </summary>
        internal static Curve getCrvInterval(Curve sweepCurve, double startPos, double endPos, string refCrvAxis)
        {
            // Intersection tolerance for both plane cuts.
            double tol = 0.1;
            Plane p1 = new Plane();
            Plane p2 = new Plane();
            switch (refCrvAxis)
            {
                case "X":
                    // Three points sharing X = startPos span the plane normal to X at that
                    // coordinate. The Y and Z cases follow the same pattern.
                    p1 = new Plane(new Point3d(startPos, 0, 0), new Point3d(startPos, 10, 0), new Point3d(startPos, 0, 10));
                    p2 = new Plane(new Point3d(endPos, 0, 0), new Point3d(endPos, 10, 0), new Point3d(endPos, 0, 10));
                    break;
                case "Y":
                    p1 = new Plane(new Point3d(0, startPos, 0), new Point3d(10, startPos, 0), new Point3d(0, startPos, 10));
                    p2 = new Plane(new Point3d(0, endPos, 0), new Point3d(10, endPos, 0), new Point3d(0, endPos, 10));
                    break;
                case "Z":
                    p1 = new Plane(new Point3d(0, 0, startPos), new Point3d(10, 0, startPos), new Point3d(0, 10, startPos));
                    p2 = new Plane(new Point3d(0, 0, endPos), new Point3d(10, 0, endPos), new Point3d(0, 10, endPos));
                    break;
            }
            CurveIntersections curveIntersections = Intersection.CurvePlane(sweepCurve, p1, tol);
            CurveIntersections curveIntersections2 = Intersection.CurvePlane(sweepCurve, p2, tol);
            double par1 = 0;
            double par2 = 0;

            // Only the first intersection is used. When a plane misses the curve, the curve end
            // nearer that plane's origin is used instead, so a range running past the curve is
            // clamped to that end.
            if (curveIntersections != null) sweepCurve.ClosestPoint(curveIntersections[0].PointA, out par1);
            else
            {
                if (sweepCurve.PointAtStart.DistanceTo(p1.Origin) < sweepCurve.PointAtEnd.DistanceTo(p1.Origin))
                    sweepCurve.ClosestPoint(sweepCurve.PointAtStart, out par1);
                else sweepCurve.ClosestPoint(sweepCurve.PointAtEnd, out par1);
            }

            if (curveIntersections2 != null) sweepCurve.ClosestPoint(curveIntersections2[0].PointA, out par2);
            else
            {
                if (sweepCurve.PointAtStart.DistanceTo(p2.Origin) < sweepCurve.PointAtEnd.DistanceTo(p2.Origin))
                    sweepCurve.ClosestPoint(sweepCurve.PointAtStart, out par2);
                else sweepCurve.ClosestPoint(sweepCurve.PointAtEnd, out par2);
            }

            Curve[] split = sweepCurve.Split(new double[] { par1, par2 });

            // Example: a line along X from 0 to 1000 with startPos 200 and endPos 700 splits into
            // 0-200, 200-700 and 700-1000. Their midpoints sit at X 100, 450 and 850. Only 450
            // lies in the range, so the middle piece is returned.
            foreach(Curve curve in split)
            {
                double refCrvAxisPos = 0;
                switch (refCrvAxis)
                {
                    case "X":
                        refCrvAxisPos = curve.PointAtNormalizedLength(0.5).X;
                        break;
                    case "Y":
                        refCrvAxisPos = curve.PointAtNormalizedLength(0.5).Y;
                        break;
                    case "Z":
                        refCrvAxisPos = curve.PointAtNormalizedLength(0.5).Z;
                        break;
                }

                // The inclusive test needs startPos to be no greater than endPos. With the two
                // reversed, no piece passes and split[0] is returned.
                if(startPos <= refCrvAxisPos && refCrvAxisPos <= endPos)
                {
                    return curve;
                }
            }

            return split[0];
        }

        /// <summary>
        /// Returns the section area for a type string of the form PREFIX-DIMS, where the prefix
        /// picks the shape and DIMS is a list of numbers separated by x. Drawn shapes have their
        /// area measured from a closed planar curve or Brep, while the round families use formulas.
        /// An unknown prefix shows a message box and then throws, and the weight passes catch and
        /// log that.
        /// </summary>
        private static double getCrossSectionArea(string profileType)
        {
            // A string without a dash throws here. With more than one dash, only the text between
            // the first and second dash is used as dimensions.
            string sectionType = profileType.Split("-".ToArray())[0];
            string sectionDims = profileType.Split("-".ToArray())[1];
            
            Curve outerC = null;
            Curve innerC = null;
            switch(sectionType)
            {
                case "FB":
                    // FB10x15
                    outerC = drawFlatBar(sectionDims);
                    // For 10x15 the rectangle is 10 by 15, so the area is 150.
                    return AreaMassProperties.Compute(outerC,0.1).Area;
                
                case "TB":
                    // TB45x4+40x7
                    outerC = DrawTBar(sectionDims);
                    return AreaMassProperties.Compute(outerC, 0.1).Area;
                
                case "AB":
                    string[] param = sectionDims.Split(new char[] { 'x' });
                    double tf = Convert.ToDouble(param[2]);
                    double w1 = Convert.ToDouble(param[0]);
                    double w2 = Convert.ToDouble(param[1]);
                    double h1 = Convert.ToDouble(param[2]);
                    outerC = createAB(tf, w1, w2, h1);
                    return AreaMassProperties.Compute(outerC, 0.1).Area;
                
                case "HP":
                    // 160x8
                    outerC = drawHPBar(sectionDims);
                    return AreaMassProperties.Compute(outerC, 0.1).Area;
                
                case "RND":
                    // 82.5x7.1
                    double d1 = double.Parse(sectionDims.Split(new char[] { 'x' })[0], CultureInfo.InvariantCulture);
                    double t1 = double.Parse(sectionDims.Split(new char[] { 'x' })[1], CultureInfo.InvariantCulture);
                    double d2 = d1 - 2 * t1;
                    double pipeAreaOut = Math.PI * (d1 / 2.0) * (d1 / 2.0);
                    double pipeAreaIn = Math.PI * (d2 / 2.0) * (d2 / 2.0);
                    return pipeAreaOut - pipeAreaIn;

                // Same ring area, halved; 82.5x7.1 gives about 840.9.
                case "HRND":
                    double d1_ = double.Parse(sectionDims.Split(new char[] { 'x' })[0], CultureInfo.InvariantCulture);
                    double t1_ = double.Parse(sectionDims.Split(new char[] { 'x' })[1], CultureInfo.InvariantCulture);
                    double d2_ = d1_ - 2 * t1_;
                    double pipeAreaOut_ = Math.PI * (d1_ / 2.0) * (d1_ / 2.0);
                    double pipeAreaIn_ = Math.PI * (d2_ / 2.0) * (d2_ / 2.0);
                    return (pipeAreaOut_ - pipeAreaIn_) / 2.0;

                // Only the first dimension is read. For example, 20 gives π × 100 ≈ 314.2.
                case "FRND":
                    double d = double.Parse(sectionDims.Split(new char[] { 'x' })[0], CultureInfo.InvariantCulture);
                    double pipeArea = Math.PI * (d / 2.0) * (d / 2.0);

                    return pipeArea;

                // The dimensions are width x height x wall. The outer and inner loops are
                // rectangles with corners rounded at radius 1, each built from four lines and four
                // arcs drawn through their 45° points. For 100x50x5 the rounding removes the same
                // amount from both loops, so the area stays 5000 − 3600 = 1400.
                case "BP":
                    string[] vals = sectionDims.Split(new char[] { 'x' });
                    double W = double.Parse(vals[0], CultureInfo.InvariantCulture);
                    double H = double.Parse(vals[1], CultureInfo.InvariantCulture);
                    double t = double.Parse(vals[2], CultureInfo.InvariantCulture);
                    double W2 = W - 2.0 * t;
                    double H2 = H - 2.0 * t;
                    double r = 1.0;

                    Curve c1 = new Line(new Point3d(-W / 2.0 + r, -H / 2.0, 0), new Point3d(W / 2.0 - r, -H / 2.0, 0)).ToNurbsCurve();
                    Curve c2 = new Line(new Point3d(W / 2.0, -H / 2.0 + r, 0), new Point3d(W / 2.0, H / 2.0 - r, 0)).ToNurbsCurve();
                    Curve c3 = new Line(new Point3d(W / 2.0 - r, H / 2.0, 0), new Point3d(-W / 2.0 + r, H / 2.0, 0)).ToNurbsCurve();
                    Curve c4 = new Line(new Point3d(-W / 2.0, H / 2.0 - r, 0), new Point3d(-W / 2.0, -H / 2.0 + r, 0)).ToNurbsCurve();

                    Curve c5 = new Arc(new Point3d(W / 2.0 - r, -H / 2.0, 0), new Point3d(W / 2.0 - r, -H / 2.0 + r, 0) + new Point3d(r / Math.Sqrt(2), -r / Math.Sqrt(2), 0), new Point3d(W / 2.0, -H / 2.0 + r, 0)).ToNurbsCurve();
                    Curve c6 = new Arc(new Point3d(W / 2.0, H / 2.0 - r, 0), new Point3d(W / 2.0 - r, H / 2.0 - r, 0) + new Point3d(r / Math.Sqrt(2), r / Math.Sqrt(2), 0), new Point3d(W / 2.0 - r, H / 2.0, 0)).ToNurbsCurve();
                    Curve c7 = new Arc(new Point3d(-W / 2.0 + r, H / 2.0, 0), new Point3d(-W / 2.0 + r, H / 2.0 - r, 0) + new Point3d(-r / Math.Sqrt(2), r / Math.Sqrt(2), 0), new Point3d(-W / 2.0, H / 2.0 - r, 0)).ToNurbsCurve();
                    Curve c8 = new Arc(new Point3d(-W / 2.0, -H / 2.0 + r, 0), new Point3d(-W / 2.0 + r, -H / 2.0 + r, 0) + new Point3d(-r / Math.Sqrt(2), -r / Math.Sqrt(2), 0), new Point3d(-W / 2.0 + r, -H / 2.0, 0)).ToNurbsCurve();
                    Curve cOut = Curve.JoinCurves(new Curve[] { c1, c2, c3, c4, c5, c6, c7, c8 }, 0.1)[0];

                    Curve c11 = new Line(new Point3d(-W2 / 2.0 + r, -H2 / 2.0, 0), new Point3d(W2 / 2.0 - r, -H2 / 2.0, 0)).ToNurbsCurve();
                    Curve c12 = new Line(new Point3d(W2 / 2.0, -H2 / 2.0 + r, 0), new Point3d(W2 / 2.0, H2 / 2.0 - r, 0)).ToNurbsCurve();
                    Curve c13 = new Line(new Point3d(W2 / 2.0 - r, H2 / 2.0, 0), new Point3d(-W2 / 2.0 + r, H2 / 2.0, 0)).ToNurbsCurve();
                    Curve c14 = new Line(new Point3d(-W2 / 2.0, H2 / 2.0 - r, 0), new Point3d(-W2 / 2.0, -H2 / 2.0 + r, 0)).ToNurbsCurve();

                    Curve c15 = new Arc(new Point3d(W2 / 2.0 - r, -H2 / 2.0, 0), new Point3d(W2 / 2.0 - r, -H2 / 2.0 + r, 0) + new Point3d(r / Math.Sqrt(2), -r / Math.Sqrt(2), 0), new Point3d(W2 / 2.0, -H2 / 2.0 + r, 0)).ToNurbsCurve();
                    Curve c16 = new Arc(new Point3d(W2 / 2.0, H2 / 2.0 - r, 0), new Point3d(W2 / 2.0 - r, H2 / 2.0 - r, 0) + new Point3d(r / Math.Sqrt(2), r / Math.Sqrt(2), 0), new Point3d(W2 / 2.0 - r, H2 / 2.0, 0)).ToNurbsCurve();
                    Curve c17 = new Arc(new Point3d(-W2 / 2.0 + r, H2 / 2.0, 0), new Point3d(-W2 / 2.0 + r, H2 / 2.0 - r, 0) + new Point3d(-r / Math.Sqrt(2), r / Math.Sqrt(2), 0), new Point3d(-W2 / 2.0, H2 / 2.0 - r, 0)).ToNurbsCurve();
                    Curve c18 = new Arc(new Point3d(-W2 / 2.0, -H2 / 2.0 + r, 0), new Point3d(-W2 / 2.0 + r, -H2 / 2.0 + r, 0) + new Point3d(-r / Math.Sqrt(2), -r / Math.Sqrt(2), 0), new Point3d(-W2 / 2.0 + r, -H2 / 2.0, 0)).ToNurbsCurve();
                    Curve cIn = Curve.JoinCurves(new Curve[] { c11, c12, c13, c14, c15, c16, c17, c18 }, 0.1)[0];

                    // Building the planar Brep from both loops at once makes the inner loop a hole
                    // in the outer one.
                    Brep b = Brep.CreatePlanarBreps(new Curve[] { cOut, cIn }, 0.1)[0];
                    return AreaMassProperties.Compute(b,true,false,false,false).Area;

                default:
                    csLogger.msgBox("Area calculation method is not integrated for " + profileType + "!");
                    throw new Exception();
            }
        }

        /// <summary>
        /// Draws a closed outline from dimensions given as width x thickness plus two shape values,
        /// C and R. When C is left at -1, both C and R come from the profile type row, so a caller
        /// passing C must also pass R. The outline combines straight edges, an arc of a circle of
        /// radius R, a sloping line and a fillet. The width and thickness are parsed with the
        /// current culture.
        /// </summary>
        internal static Curve drawHPBar(string profileDims, double C = -1, double R = -1)
        {
            double bf2 = double.Parse(profileDims.Split("x".ToCharArray())[0]);
            double tf2 = double.Parse(profileDims.Split("x".ToCharArray())[1]);

            double C_ = C;
            double R_ = R;

            if(C == -1)
            {
                // The name is rebuilt from the parsed numbers, so text such as 160.0x8 is looked
                // up as HP-160x8. A missing row shows a message box and returns null.
                ProfileTypes data = repoSteelerProfileType.GetRecordByName($"HP-{bf2}x{tf2}");
                if (data == null)
                {
                    csLogger.msgBox($"Failed to find the profile type '{$"HP-{bf2}x{tf2}"}' in the database!");
                    return null;
                }
                C_ = (double)data.hpC;
                R_ = (double)data.hpR;
            }
            

            Curve bottom = new Line(new Point3d(-bf2 / 2.0, 0, 0), new Point3d(bf2 / 2.0, 0, 0)).ToNurbsCurve();
            Curve left = new Line(new Point3d(-bf2 / 2.0, 0, 0), new Point3d(-bf2 / 2.0, tf2, 0)).ToNurbsCurve();
            Curve topLeft = new Line(new Point3d(-bf2 / 2.0, tf2, 0), new Point3d(C_ - R_, tf2, 0)).ToNurbsCurve();
            Circle c = new Circle(Plane.WorldXY, new Point3d(C_ - R_, tf2 - R_, 0), R_);
            // Starts as a vertical line of length 2C dropping from (C, thickness). It is then
            // rotated −60° about the circle centre to form the sloping edge.
            Curve topr = new Line(new Point3d(C_, tf2, 0), new Point3d(C_, tf2 - 2 * C_, 0)).ToNurbsCurve();
            topr.Transform(Transform.Rotation(-Math.PI / 3.0, Vector3d.ZAxis, c.Center));
            Curve right = new Line(new Point3d(bf2 / 2.0, 0, 0), new Point3d(bf2 / 2.0, tf2, 0)).ToNurbsCurve();

            double par1;
            right.ClosestPoint(new Point3d(bf2 / 2.0, 0, 0), out par1);
            double par2;
            topr.ClosestPoint(topr.PointAtStart, out par2);

            // Fillet of radius R between the right edge and the sloping line. The parameters at
            // the right edge's bottom end and the line's start pick which sides the fillet keeps.
            Arc arc = Curve.CreateFillet(right, topr, R_, par1, par2);

            Curve circ = c.ToNurbsCurve();
            double par3;
            circ.ClosestPoint(topLeft.PointAtEnd, out par3);
            double _par;
            topr.ClosestPoint(c.Center, out _par);

            double par4;
            circ.ClosestPoint(topr.PointAt(_par), out par4);

            // The circle is cut where the top edge ends and where the sloping line passes nearest
            // the centre. The shorter of the two arcs is kept as the rounded top.
            Curve[] splt = circ.Split(new double[] { par3, par4 });
            Curve circRes = splt[0];
            if (splt[0].GetLength() > splt[1].GetLength())
            {
                circRes = splt[1];
            }
            double t;
            circRes.ClosestPoint(arc.EndPoint, out t);

            // Straight pieces bridge the gaps: one from the kept arc to the fillet's end, and one
            // from the fillet's start down to the bottom-right corner.
            Curve topRR = new Line(circRes.PointAt(t), arc.EndPoint).ToNurbsCurve();
            Curve bottmR = new Line(arc.StartPoint, new Point3d(bf2 / 2.0, 0, 0)).ToNurbsCurve();

            Curve curve = Curve.JoinCurves(new Curve[] { bottom, bottmR, arc.ToNurbsCurve(), topRR, circRes, topLeft, left }, 0.1)[0];
            // If the pieces did not join into a closed loop, null is returned. The caller's area
            // call then fails and is logged, so the item has no entry.
            if(!curve.IsClosed)
            {
                csLogger.msgBox("Failed to generate cross section of '" + $"HP-{bf2}x{tf2}" + "', Please check the parameters of this profile type from Library Manager!");
                return null;
            }

            return curve;
        }

        /// <summary>
        /// Draws an L-shaped outline. A leg bf1 wide rises to a total height tf, and a top part tf2
        /// thick runs from the leg's left edge to x = bf2 − bf1/2. A fillet of radius R sits in the
        /// inner corner.
        /// </summary>
        internal static Curve createAB(double bf1, double tf, double bf2, double tf2)
        {
            double R = 2.5;

            // The fillet radius steps up with tf: below 25 it stays 2.5, tf 35 gives 5, and tf of
            // 100 or more gives 12.
            if (25 <= tf && tf < 30) R = 3.5;
            else if (30 <= tf && tf < 40) R = 5;
            else if (40 <= tf && tf < 50) R = 6;
            else if (50 <= tf && tf < 60) R = 7;
            else if (60 <= tf && tf < 65) R = 8;
            else if (65 <= tf && tf < 80) R = 9;
            else if (80 <= tf && tf < 100) R = 10;
            else if (100 <= tf) R = 12;

            // From here tf is the leg height below the top part, for example 100 − 8 = 92. The top
            // edge at tf + tf2 is still the original height.
            tf -= tf2;

            Point3d[] pts = new Point3d[7];
            pts[0] = new Point3d(bf1 / 2.0, tf - R, 0);
            pts[1] = new Point3d(bf1 / 2.0, 0, 0);
            pts[2] = new Point3d(-bf1 / 2.0, 0, 0);
            pts[3] = new Point3d(-bf1 / 2.0, tf + tf2, 0);
            pts[4] = new Point3d(bf2 - bf1 / 2.0, tf + tf2, 0);
            pts[5] = new Point3d(bf2 - bf1 / 2.0, tf, 0);
            pts[6] = new Point3d(bf1 / 2.0 + R, tf, 0);

            Curve c1 = new Polyline(pts).ToNurbsCurve();
            // This three-point arc is centred at (bf1/2 + R, tf − R). It runs from the top of the
            // leg's right side to the underside of the top part, which closes the polyline's open
            // gap.
            Curve c2 = new Arc(new Point3d(bf1 / 2.0, tf - R, 0), new Point3d(bf1 / 2.0 + R, tf - R, 0) + new Point3d(-R / Math.Sqrt(2), R / Math.Sqrt(2), 0), new Point3d(bf1 / 2.0 + R, tf, 0)).ToNurbsCurve();
            Curve joined = Curve.JoinCurves(new Curve[] { c1, c2 }, 0.1)[0];
            return joined;
        }

        /// <summary>
        /// Parses dimensions of the form leg+top, each given as width x thickness, and draws a
        /// symmetric outline with a fillet of radius R at both inner corners. Example: 10x100+60x8
        /// gives R 12, the leg sides rise to y 80, the fillets end at x ±17, y 92, and the top part
        /// spans x −30 to 30, y 92 to 100.
        /// </summary>
        public static Curve DrawTBar(string profileDims)
        {
            string vert = profileDims.Split("+".ToCharArray())[0];
            string hor= profileDims.Split("+".ToCharArray())[1];

            double bf1 = double.Parse(vert.Split("x".ToCharArray())[0]);
            double tf1 = double.Parse(vert.Split("x".ToCharArray())[1]);
            double bf2 = double.Parse(hor.Split("x".ToCharArray())[0]);
            double tf2 = double.Parse(hor.Split("x".ToCharArray())[1]);
            double R = 2.5;

            // Same radius steps as createAB, keyed on the leg's thickness value.
            if (25 <= tf1 && tf1 < 30) R = 3.5;
            else if (30 <= tf1 && tf1 < 40) R = 5;
            else if (40 <= tf1 && tf1 < 50) R = 6;
            else if (50 <= tf1 && tf1 < 60) R = 7;
            else if (60 <= tf1 && tf1 < 65) R = 8;
            else if (65 <= tf1 && tf1 < 80) R = 9;
            else if (80 <= tf1 && tf1 < 100) R = 10;
            else if (100 <= tf1) R = 12;

            // tf1 becomes the leg height under the top part, so the total height stays at the
            // original tf1.
            tf1 -= tf2;

            Point3d[] pts = new Point3d[4];
            pts[0] = new Point3d(-bf1/2.0, 0+tf1 - R, 0);
            pts[1] = new Point3d(-bf1 / 2.0, 0, 0);
            pts[2] = new Point3d(bf1 / 2.0, 0, 0);
            pts[3] = new Point3d(bf1 / 2.0, 0+tf1 - R, 0);
            Point3d[] pts2 = new Point3d[6];
            pts2[0] = new Point3d(-bf1 / 2.0 - R, 0+tf1, 0);
            pts2[1] = new Point3d(-bf2 / 2.0, 0+tf1, 0);
            pts2[2] = new Point3d(-bf2 / 2.0, 0+tf1 + tf2, 0);
            pts2[3] = new Point3d(bf2 / 2.0, 0 + tf1 + tf2, 0);
            pts2[4] = new Point3d(bf2 / 2.0, 0+tf1, 0);
            pts2[5] = new Point3d(bf1 / 2.0 + R, 0+tf1, 0);

            Curve c1 = new Polyline(pts).ToNurbsCurve();
            Curve c2 = new Polyline(pts2).ToNurbsCurve();
            Curve c3 = new Arc(new Point3d(-bf1 / 2.0, 0+tf1 - R, 0), new Point3d(-bf1/2.0 - R, 0+tf1 - R, 0) + new Point3d(R / Math.Sqrt(2), R / Math.Sqrt(2), 0), new Point3d(-bf1 / 2.0 - R, 0+tf1, 0)).ToNurbsCurve();
            Curve c4 = new Arc(new Point3d(bf1 / 2.0, 0+tf1 - R, 0), new Point3d(bf1 / 2.0 + R, 0+tf1 - R, 0) + new Point3d(-R / Math.Sqrt(2), R / Math.Sqrt(2), 0), new Point3d(bf1 / 2.0 + R, 0+tf1, 0)).ToNurbsCurve();

            // The joined curve is returned without a closure check, unlike in drawHPBar.
            Curve joined = Curve.JoinCurves(new Curve[] { c1, c2, c3, c4}, 0.1)[0];
            return joined;
        }

        /// <summary>
        /// Draws a closed rectangle bf wide and tf high, sitting on y = 0 and centred on x = 0. The
        /// fifth point repeats the first to close the loop. Parsing uses the current culture.
        /// </summary>
        public static Curve drawFlatBar(string profileDims)
        {
            double bf = double.Parse(profileDims.Split("x".ToCharArray())[0]);
            double tf = double.Parse(profileDims.Split("x".ToCharArray())[1]);

            Point3d[] pts = new Point3d[5];
            pts[0] = new Point3d(-bf / 2.0, 0, 0);
            pts[1] = new Point3d(bf / 2.0, 0, 0);
            pts[2] = new Point3d(bf / 2.0, tf, 0);
            pts[3] = new Point3d(-bf / 2.0, tf, 0);
            pts[4] = new Point3d(-bf / 2.0, 0, 0);
            Polyline poli = new Polyline(pts);

            return poli.ToNurbsCurve();
        }

        /// <summary>
        /// Rebuilds the table from every material record on each call. When two records share a
        /// name, the first one's density is kept.
        /// </summary>
        private static void setDensities()
        {
            materialDensities = new Dictionary<string, double>();
            List<nsMaterial> materials = repoSteelerMaterial.getAll();
            foreach (nsMaterial mat in materials)
                if (!materialDensities.ContainsKey(mat.Name)) materialDensities.Add(mat.Name, mat.Density);
        }
    }
}
