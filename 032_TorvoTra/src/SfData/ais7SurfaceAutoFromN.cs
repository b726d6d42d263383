/*
 * Builds an influence surface from a plate check point and a load, then loads it as this surface's
 * points. Each axle that differs in weight or footprint area adds its own group of points, shaped
 * by the plate's calculation type (console or otherwise) and by whether the check is for shear
 * (BeamQ) or moment (BeamM). The finished list goes through LoadFromPoints, which in ais7SurfaceLL
 * rebuilds the source and adaptive surfaces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TallaRel;
using TorvoTra.SfData;
using TorvoTra.CheckPoint;



namespace TorvoTra.SfData
{
    public class ais7SurfaceAutoFromN : ais7SurfaceLL
    {
        
        public override void Prepare(ais7CheckPoint cp, ais7Nagruzka nagruzka)
        {
            // A check point that is not a plate leaves the surface untouched.
            if (cp is ais7CheckPoint_Plate)
            {
                ais7CheckPoint_Plate cpPlate = (ais7CheckPoint_Plate)cp;

                
                var pointsList = new List<aisVector3D>();

                double ktB =  cpPlate.Lb;
                double ktL = cpPlate.C;



                // The comparer sends every axle to one hash bucket, so Distinct compares each axle
                // with Equals against those already kept and keeps the first of each match.
                var axles = (from ax in nagruzka.Axles select ax).Distinct(new ais7NagruzkaAxleWeigthComparer());

                foreach( var axle in axles)
                {
                    // Index where this axle's points start, so the mirroring and scaling below
                    // touch only this axle's group.
                    int first = pointsList.Count;
                    // The footprint is widened by twice the cover height, as in the distributed
                    // ordinate.
                    double axleWidth = axle.Wy + 2 * cpPlate.CoverHeight;
                    double axleLength = axle.Wx + 2 * cpPlate.CoverHeight;

                    ais7Nagruzka.Sxema nS = nagruzka.LSxema();

                    double firstWheelX = nS.Wheels.Min(vec => vec.X);

                    
                    double l1 = axleWidth;

                    double l2;
                    switch (cpPlate.CalcType)
                    {
                        case ais7PlateCalcType.Console:
                            {
                                


                                // For a console, the loaded length becomes the axle width plus
                                // twice the console length C. It is then capped at the mean of
                                // that length and the first wheel's X, or at the first wheel's X
                                // itself for NClass loads.
                                l1 += 2d * ktL;
                                
                                l2 = (l1 + firstWheelX) / 2d;
                                
                                if (nagruzka.ItemType == ais7PcNType.NClass)
                                    l2 = firstWheelX;
                                if (l1 > l2) l1 = l2;

                                if (cpPlate.cpVid == ais7EnumCpTypePs.BeamQ)
                                {
                                    pointsList.Add(new aisVector3D(0, 0, 1));
                                    pointsList.Add(new aisVector3D(0, l1, 1));
                                    pointsList.Add(new aisVector3D(ktL, 0, 1));
                                    pointsList.Add(new aisVector3D(ktL, l1, 1));
                                }
                                if (cpPlate.cpVid == ais7EnumCpTypePs.BeamM)
                                {
                                    pointsList.Add(new aisVector3D(0, 0, 0));
                                    pointsList.Add(new aisVector3D(0, l1, 0));
                                    // For the moment check, Z rises linearly from 0 at the root to
                                    // ktL at the console end.
                                    pointsList.Add(new aisVector3D(ktL, 0, ktL)); 
                                    pointsList.Add(new aisVector3D(ktL, l1, ktL));
                                }
                            
                                // continue skips the Z scaling at the end of the loop, so console
                                // points keep their unscaled ordinates.
                                continue;
                            }

                            
                        default:
                            {
                                // The length is the axle width plus a third of the span Lb, at
                                // least two thirds of Lb. Example: Lb 3, axle width 0.8, first
                                // wheel X 1.5 gives 1.8, raised to 2. Since 2 exceeds 1.5 it
                                // becomes 1.5 + 0.8 + 1 = 3.3, which is above the floor of 1 +
                                // 0.75.
                                l1 += ktB / 3;
                                
                                if (l1 < 2 * ktB / 3)
                                    l1 = 2 * ktB / 3;

                                if (l1 > firstWheelX)
                                {
                                    l1 = firstWheelX + axleWidth + ktB / 3;
                                    if (l1 < (ktB / 3 + firstWheelX / 2))
                                        l1 = ktB / 3 + firstWheelX / 2;
                                }


                                if (cpPlate.cpVid == ais7EnumCpTypePs.BeamQ)
                                {
                                    double n = axleWidth;
                                    if (n < ktB / 3) n = ktB / 3;
                                    // n is the axle width but at least a third of the span. In the
                                    // example above n = 1 and l = 3.3 - 2 = 1.3.
                                    double l = l1 - 2 * n;
                                    
                                    pointsList.Add(new aisVector3D(-ktB / 2, l1 / 2, 0));
                                    pointsList.Add(new aisVector3D(-ktB / 2, l1 / 2 - l + 0.01, 0));
                                    pointsList.Add(new aisVector3D(-ktB / 2 + l - 0.01, l1 / 2, 0));

                                   


                                    pointsList.Add(new aisVector3D(-ktB / 2, l1 / 2 - l, 1));

                                    // With Lb 3 and l 1.3, the ordinates are z1 = 1.7 / 3 ≈ 0.567
                                    // and z2 = 1.3 / 3 ≈ 0.433.
                                    double z1 = (ktB - l) / ktB;
                                    double z2 = l /ktB;

                                    pointsList.Add(new aisVector3D(-ktB / 2 + l, l1 / 2, z1));
                                    pointsList.Add(new aisVector3D(ktB / 2 - l, l1 / 2, z2));

                                    pointsList.Add(new aisVector3D(ktB / 2, l1 / 2 - l, 0));

                                    pointsList.Add(new aisVector3D(ktB / 2, l1 / 2, 0));
                                    pointsList.Add(new aisVector3D(ktB / 2, l1 / 2 - l+0.01, 0));
                                    pointsList.Add(new aisVector3D(ktB / 2 - l+0.01, l1 / 2, 0));
                                    
                                    // The start index is read once, so the loop copies exactly the
                                    // ten points just added, in reverse order, with Y negated.
                                    // This mirrors the shape across Y = 0.
                                    for (int i = pointsList.Count - 1; i >= first; i--)
                                        pointsList.Add(new aisVector3D(pointsList[i].X, -pointsList[i].Y, pointsList[i].Z));

                                }
                                if (cpPlate.cpVid == ais7EnumCpTypePs.BeamM)
                                {
                                    
                                    pointsList.Add(new aisVector3D(0, 0, 0));
                                    pointsList.Add(new aisVector3D(0, l1, 0));
                                    pointsList.Add(new aisVector3D(ktB, 0, 0));
                                    pointsList.Add(new aisVector3D(ktB, l1, 0));
                                    // The moment shape is a ridge along the mid-span line X = Lb /
                                    // 2 with height Lb / 4, falling to 0 at both edges.
                                    pointsList.Add(new aisVector3D(ktB / 2, 0, ktB / 4));
                                    pointsList.Add(new aisVector3D(ktB / 2, l1, ktB / 4));
                                }
                                break;
                            }
                    }

                    double z = 1;

                    // Only non-console groups reach this point. Beam00 scales them by 0.7, and
                    // every other type by 0.5.
                    if (cpPlate.CalcType == ais7PlateCalcType.Beam00)
                        z = 0.7d;
                    else z = 0.5d;                

                    for (int i = first; i < pointsList.Count; i++)
                        pointsList[i].Z *= z;                   
                }

                // The true argument asks for normalisation. An empty axle list passes an empty
                // array.
                LoadFromPoints(pointsList.ToArray(), true);
            }
   
        }



        /// <summary>
        /// Treats two axles as equal when their weights, and the products Wx * Wy, each differ by
        /// less than 0.0001. For example, footprints of 0.6 x 0.2 and 0.4 x 0.3 of equal weight
        /// match.
        /// </summary>
        class ais7NagruzkaAxleWeigthComparer : IEqualityComparer<ais7NagruzkaAxle>
        {

            public bool Equals(ais7NagruzkaAxle ax1, ais7NagruzkaAxle ax2)
            {
                return Math.Abs(ax1.Weight - ax2.Weight) < 0.0001 && Math.Abs(ax1.Wx * ax1.Wy - ax2.Wx * ax2.Wy) < 0.0001;
            }

            public int GetHashCode(ais7NagruzkaAxle obj)
            {
                // A constant hash puts every axle in one bucket, leaving the decision to Equals.
                return 0;
            }
        }

      
        
    }
}
