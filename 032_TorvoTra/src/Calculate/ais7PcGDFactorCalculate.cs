/*
 * Selects, for an element identified by c_isso and a number, a formula that turns a span measure
 * taken from an ais7Lambda into a pair of coefficients (cValue, dValue), which callers then
 * evaluate. getM picks the formula from classification codes read from a database row for the
 * element. getG picks one from the design code (ais7PcSnip) and load type (ais7PcNType) alone.
 * Each selection returns either a GDFormula holding a fixed GDValue, or one carrying a numeric
 * formula id that getValue evaluates on demand; GDFormula_g adds its own rules, and the two
 * subclasses at the end replace parts of the selection and pass the rest to the base.
 */
using AisIssoEnum;
using AisLog;
using AisModuleCore;
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.Serialization;

namespace TorvoTra.Calculate
{
    /// <summary>
    /// Holds no fields of its own; every call builds fresh formula objects, and getM queries the
    /// database on each call, so selections are not cached.
    /// </summary>
    public class ais7PcGDFactorCalculate : aisClientModule, IaisServerModule
    {
        /// <summary>
        /// Coefficient pair in which NaN in either component marks the value as absent, which is
        /// what the parameterless constructor produces. The single-value constructor sets both
        /// components equal, e.g. GDValue(1.1) gives (1.1, 1.1).
        /// </summary>
        [DataContract]
		public class GDValue
		{
			[System.Runtime.Serialization.DataMember]
			public double cValue { get; set; }
			[System.Runtime.Serialization.DataMember]
			public double dValue { get; set; }
			/// <summary>
			/// NaN never compares equal to anything, so the check has to use Double.IsNaN rather
			/// than ==.
			/// </summary>
			public bool IsNull
			{
				get { return Double.IsNaN(this.cValue) || Double.IsNaN(this.dValue); }
			}
			public GDValue()
			{
				this.cValue = Double.NaN;
				this.dValue = Double.NaN;
			}
			public GDValue(double c)
			{
				this.cValue = c;
				this.dValue = c;
			}
			public GDValue(double c, double d)
			{
				this.cValue = c;
				this.dValue = d;
			}
			/// <summary>
			/// Copies both components; a null source throws NullReferenceException.
			/// </summary>
			public GDValue(GDValue source)
			{
				this.cValue = source.cValue;
				this.dValue = source.dValue;
			}
		}

        /// <summary>
        /// A coefficient rule: if fixedValue is set it is returned as is, otherwise the short fId
        /// picks one of the numbered expressions in getValue. The serialized members are protected
        /// so subclasses such as GDFormula_g can read Snip, NType, MN and fId.
        /// </summary>
        [DataContract]
		public class GDFormula
		{
			/// <summary>
			/// Set to -1 by the fixed-value constructor; ids with no case in getValue evaluate to
			/// 1.
			/// </summary>
			[System.Runtime.Serialization.DataMember]
			protected short fId { get; set; }
			[System.Runtime.Serialization.DataMember]
			protected GDValue fixedValue { get; set; }
			[System.Runtime.Serialization.DataMember]
			protected ais7PcSnip Snip { get; set; }
			[System.Runtime.Serialization.DataMember]
			protected ais7PcNType NType { get; set; }
			[System.Runtime.Serialization.DataMember]
			protected bool MN { get; set; }

			/// <summary>
			/// Piecewise linear in L and continuous at both breakpoints: L=1 gives 1.3, L=3 gives
			/// 1.1+0.05·2=1.2, L=5 gives 1.1, and values outside the range are held at the nearer
			/// end.
			/// </summary>
			protected double interpolate4mn( double L )
			{
				if( L <= 1 )
					return 1.3;
				if( L >= 5 )
					return 1.1;
				return 1.1 + 0.05 * (5 - L);
			}

			public GDFormula( ais7PcNType nType, ais7PcSnip snip, bool mn, short fid )
			{
				this.NType = nType;
				this.MN = mn;
				this.Snip = snip;
				this.fId = fid;
				this.fixedValue = null;
			}

			/// <summary>
			/// Fixed-value form: fId becomes -1 and getValue returns gdValue at once, so lambda is
			/// ignored.
			/// </summary>
			public GDFormula( ais7PcNType nType, ais7PcSnip snip, bool mn, GDValue gdValue )
			{
				this.NType = nType;
				this.MN = mn;
				this.Snip = snip;
				this.fId = -1;
				this.fixedValue = gdValue;
			}

			/// <summary>
			/// Virtual so GDFormula_g can substitute its own rules; the base passes its stored fId
			/// to getValue.
			/// </summary>
			public virtual GDValue GetValue( ais7Lambda lambda )
			{
				return getValue( fId, lambda );
			}

			/// <summary>
			/// The fId parameter hides the property of the same name, so code in the assembly can
			/// evaluate any numbered expression while still going through this object's fixedValue
			/// check.
			/// </summary>
			internal GDValue getValue( int fId, ais7Lambda lambda )
			{
				// Returns the stored instance itself, not a copy, so a caller that changes its
				// components changes what later calls return.
				if( fixedValue != null )
					return fixedValue;

				double L = lambda.L;
				// Ids without a case (0, 11, -1 or any other) leave this at 1, which the final
				// clamp keeps at 1.
				double result = 1;
				switch( fId )
				{
					case 1:
						// Example: L=12.5 gives 1+15/50=1.3; the value falls toward 1 as L grows
						// and never drops below it.
						result = 1 + 15.0 / (37.5 + L);
						break;
					case 2:
						result = 1 + 50.0 / (70.0 + L);
						break;
					case 3:
						// Linear expressions like this go below 1 for large L, e.g. L=90 gives
						// 1-45/135≈0.667, which the final Math.Max raises to 1.0.
						result = 1 + (45.0 - L) / 135.0;
						break;
					case 4:
						result = 1 + (70.0 - L) / 250.0;
						break;
					case 5:
						result = 1;
						break;
					case 6:
						// Same breakpoints as interpolate4mn, written inline so the result still
						// passes through the final clamp.
						if( L <= 1 )
							result = 1.3;
						else if( L >= 5 )
							result = 1.1;
						else
							result = 1.1 + 0.05 * (5 - L);
						break;
					case 7:
						result = 1.1;
						break;
					case 8:
						result = 1 + (81.0 - L) / 115.0;
						break;
					case 9:
						result = 1 + (81.0 - L) / 135.0;
						break;
					case 10:
						result = 1 + 50.0 / (75.0 + L);
						break;
					case 12:
						// Clamped into [1.1, 1.2]: L=20 gives 1.05, raised to 1.1; L=0 gives 1.25,
						// cut to 1.2; L=10 gives 1.15, left unchanged.
						result = Math.Min( 1.2, Math.Max( 1.1, 1.1 + 0.01 * (15.0 - L) ) );
						break;
					case 13:
						// Only an upper cap here: L=0 gives 1.45, cut to 1.4; L=60 gives 0.85,
						// which the final clamp lifts to 1.
						result = Math.Min( 1.4, 1 + 0.01 * (45.0 - L) );
						break;
					case 14:
						result = Math.Min( 1.3, 1 + 0.0075 * (45.0 - L) );
						break;
					case 15:
						result = Math.Min( 1.15, 1 + 0.003 * (70.0 - L) );
						break;
					case 16:
						result = Math.Min( 1.25, 1 + 0.005 * (70.0 - L) );
						break;
					case 17:
						result = Math.Min( 1.2, 1 + 0.004 * (70.0 - L) );
						break;
					case 18:
						result = Math.Min( 1.1, 1 + 0.002 * (70.0 - L) );
						break;
					case 19:
						// Returns directly and skips the Math.Max clamp; interpolate4mn never
						// returns less than 1.1, so the outcome is the same.
						return new GDValue( interpolate4mn( L ) );
				}

				// Both components receive the same value; every case that breaks out of the switch
				// ends here and is floored at 1.0.
				return new GDValue( Math.Max( 1.0, result ) );
			}
		}

        /// <summary>
        /// Variant built by getG for sn84 and odm16. It chooses between L and L2, returns fixed
        /// pairs when MN is set, and otherwise interpolates by fId, with dValue held at 1.2 for
        /// fIds 2 and 3.
        /// </summary>
        [DataContract]
		public class GDFormula_g : GDFormula
		{
			/// <summary>
			/// Set only by the five-argument constructor; otherwise it keeps the default 0.
			/// </summary>
			[System.Runtime.Serialization.DataMember]
			protected double Ak_p { get; set; }

			/// <summary>
			/// L below Double.Epsilon, i.e. zero or negative, gives 1.5; L=10 gives
			/// 1.2+0.01·20=1.4; L at or above 30 gives 1.2. Near zero the linear part approaches
			/// 1.5, so the pieces join up.
			/// </summary>
			private double Interpolate( double L )
			{
				if( L < Double.Epsilon )
					return 1.5;
				if( L >= 30 )
					return 1.2;
				return 1.2 + 0.01 * (30 - L);
			}

			/// <summary>
			/// Parameter order differs from the base constructor (fid before mn), and the arguments
			/// are handed to the base in its own order.
			/// </summary>
			public GDFormula_g( ais7PcNType nType, ais7PcSnip snip, short fid, bool mn )
				: base( nType, snip, mn, fid )
			{
				this.MN = mn;
			}

			public GDFormula_g( ais7PcNType nType, ais7PcSnip snip, short fid, bool mn, double Ak_p )
				: base( nType, snip, mn, fid )
			{
				this.MN = mn;
				this.Ak_p = Ak_p;
			}

			public override GDValue GetValue( ais7Lambda lambda )
			{
				// For sn84 and odm16 the rule is evaluated on lambda.L2, and for every other snip
				// on lambda.L.
				double L = (Snip == ais7PcSnip.sn84 || Snip == ais7PcSnip.odm16) ? lambda.L2 : lambda.L;

				// When MN is set the result depends only on Snip and NType, and the interpolation
				// below is never reached; any snip not listed gives (1, 1).
				if( MN )
				{
					switch( Snip )
					{
						case ais7PcSnip.sn84:
						case ais7PcSnip.odm16:
							switch( NType )
							{
								case ais7PcNType.AClass:
									return new GDValue( 1.5, 1.2 );
								case ais7PcNType.NClass:
									return new GDValue( 1 );
								default:
									return new GDValue( 1.5 );
							}
						case ais7PcSnip.sp35:
							switch( NType )
							{
								case ais7PcNType.AClass:
									return new GDValue( 1.5, 1.15 );
								case ais7PcNType.NClass:
									return new GDValue( 1.1 );
								default:
									return new GDValue( 1.5 );
							}
						case ais7PcSnip.sn62:
							if( NType == ais7PcNType.NClass )
								return new GDValue( 1.1 );
							return new GDValue( 1.4 );
						default:
							return new GDValue( 1 );
					}
				}

				// Reached only with MN false. fId 1 puts the interpolated value in both
				// components, while 2 and 3 keep dValue at 1.2; any other id gives (1, 1).
				switch( fId )
				{
					case 1:
						return new GDValue( !MN ? Interpolate( L ) : 1.5 );
					case 2:
						return new GDValue( !MN ? Interpolate( L ) : (Math.Abs( Ak_p - 11 ) < Double.Epsilon ? 1.5 : 1.2), 1.2 );
					case 3:
						return new GDValue( Interpolate( L ), 1.2 );
					default:
						return new GDValue( 1 );
				}
			}
		}

        /// <summary>
        /// Chooses the formula from the element's own record. typNk KT_10 reads the i_ps row
        /// matching c_isso and n_ps = n, and KT_30 reads the i_opora row matching c_isso and n. Any
        /// other typNk, a missing row, or a combination with no matching rule falls through to fId
        /// 5, a constant 1. Virtual so ais7PcGDFactorCalculate_plate_14 can intercept some snip
        /// values first.
        /// </summary>
        public virtual GDFormula getM( int c_isso, ais7EnumS_TYPNK typNk, short n, ais7PcNType nType, ais7PcSnip snip, bool mn )
		{
            // Resolved from the application coordinator on every call; the database module has to
            // be registered before getM runs.
            AisDatabaseCore.IaisDatabase db = aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>();

			if(typNk == ais7EnumS_TYPNK.KT_10)
			{
				// Only the first returned row is used.
				System.Data.DataRow rowDir = db.ExecSQLReader( String.Format( "select * from i_ps where c_isso = {0} and n_ps={1}", c_isso, n ) ).Select().FirstOrDefault();
				if(rowDir == null)
					return new GDFormula( nType, snip, mn, (short)5 );

				// Null columns read as 0. The (short) cast unboxes the stored value, so the column
				// must hold a 16-bit integer or an InvalidCastException is thrown.
				short profTypeMN = rowDir["c_mpsbm"] != DBNull.Value ? (short)rowDir["c_mpsbm"] : (short)0;
				short profTypeM_P = rowDir["c_sistps"] != DBNull.Value ? (short)rowDir["c_sistps"] : (short)0;
				short profTypeSt = rowDir["c_typps"] != DBNull.Value ? (short)rowDir["c_typps"] : (short)0;

				switch( nType )
				{
					case ais7PcNType.Common:
					case ais7PcNType.AClass:
						// For sp35 and gost2014, three profile groups get fixed pairs. Any other
						// profile reuses the sn84 rules below by rewriting snip, and the returned
						// formula then carries sn84 as its snip.
						if(snip == ais7PcSnip.sp35 || snip == ais7PcSnip.gost2014)
						{
							switch(profTypeMN)
							{
								case (short)ais7EnumS_KLPROF.KT_H130:
								case (short)ais7EnumS_KLPROF.KT_H180:
									return new GDFormula( nType, snip, mn, new GDValue( 1.4, 1 ) ); // 1.4 + 0.0 · L
								case (short)ais7EnumS_KLPROF.KT_H040:
								case (short)ais7EnumS_KLPROF.KT_H050:
									return new GDFormula( nType, snip, mn, new GDValue( 1.3, 1 ) ); // 1.3 + 0.0 · L;
								case (short)ais7EnumS_KLPROF.KT_H190:
								case (short)ais7EnumS_KLPROF.KT_H200:
									return new GDFormula( nType, snip, mn, new GDValue( 1, 1 ) ); // 1 + 0.0 · L;
							}
							snip = ais7PcSnip.sn84;
						}
						// The rules branch on profile (c_mpsbm), then on c_sistps, then on c_typps
						// and snip. Many branches return only for Common, so AClass drops to the
						// final break and gets fId 5.
						switch(profTypeMN)
						{
							case (short)ais7EnumS_KLPROF.KT_H130:
							case (short)ais7EnumS_KLPROF.KT_H180:
								// With c_sistps KT_140 or KT_150 the snip decides between fId 10
								// and fId 2; any other value gives fId 1 for every snip. Example:
								// sn43 with Common gives 1+50/(75+L), so L=25 gives 1.5.
								if((new short[] { (short) ais7EnumS_KLINASSEL.KT_140, (short) ais7EnumS_KLINASSEL.KT_150 }).Contains( profTypeM_P ))
								{
									switch( snip )
									{
										case ais7PcSnip.sn53:
										case ais7PcSnip.sn48:
										case ais7PcSnip.sn43:
										case ais7PcSnip.sn38:
											if(nType == ais7PcNType.Common)
												return new GDFormula( nType, snip, mn, (short) 10 ); // 1 + 50 / (75 + L)
											break;
										case ais7PcSnip.sn84:
										case ais7PcSnip.sn62:
										case ais7PcSnip.odm16:
											if( nType == ais7PcNType.Common )
												return new GDFormula( nType, snip, mn, (short) 2 ); // 1 + 50 / (70 + L)
											return new GDFormula( nType, snip, mn, (short) 2 ); // 1 + 50 / (70 + L)
									}
								}
								else
									return new GDFormula( nType, snip, mn, (short) 1 ); // 1 + 15 / (37.5 + L)
								break;
							case (short)ais7EnumS_KLPROF.KT_H190:
							case (short)ais7EnumS_KLPROF.KT_H200:
								return new GDFormula( nType, snip, mn, (short)5 ); // 1 + 0.0 · L;
							// Three checks run in turn and the first matching return wins. The
							// first applies when c_sistps is outside the five-code KT_80 … KT_120
							// list; the second when it is inside and c_typps is in the second
							// list; the third when it is inside and c_typps is KT_140. A case that
							// matches none breaks out to fId 5.
							case (short)ais7EnumS_KLPROF.KT_H040:
							case (short)ais7EnumS_KLPROF.KT_H050:
								if(!(new short[] { (short)ais7EnumS_KLINASSEL.KT_80, (short) ais7EnumS_KLINASSEL.KT_90, (short)ais7EnumS_KLINASSEL.KT_100, (short)ais7EnumS_KLINASSEL.KT_110, (short)ais7EnumS_KLINASSEL.KT_120 }).Contains( profTypeM_P ))
								{
									switch(snip)
									{
										case ais7PcSnip.sn38:
											if( nType == ais7PcNType.Common )
												return new GDFormula( nType, snip, mn, (short)12 ); // 1.1 + 0.01 * (15-L);
											break;
										case ais7PcSnip.sn43:
											if(nType == ais7PcNType.Common)
												return new GDFormula( nType, snip, mn, (short)13 ); // 1 + 0.01 * (45-L);
											break;
										case ais7PcSnip.sn48:
										case ais7PcSnip.sn53:
										case ais7PcSnip.sn62:
											if( nType == ais7PcNType.Common )
												return new GDFormula( nType, snip, mn, (short)14 ); // 1 + 0.0075 * (45-L);
											break;
										case ais7PcSnip.sn84:
										case ais7PcSnip.odm16:
											return new GDFormula( nType, snip, mn, (short) 3 ); // (45-L)/135 + 1 
									}
								}

								if( (new short[] { (short) ais7EnumS_KLINASSEL.KT_80, (short) ais7EnumS_KLINASSEL.KT_90, (short) ais7EnumS_KLINASSEL.KT_100, (short) ais7EnumS_KLINASSEL.KT_110, (short) ais7EnumS_KLINASSEL.KT_120 }).Contains( profTypeM_P ) &&
									(new short[] { (short) ais7EnumS_KLMAT.KT_070, (short) ais7EnumS_KLMAT.KT_150, (short) ais7EnumS_KLMAT.KT_160, (short) ais7EnumS_KLMAT.KT_170 }).Contains( profTypeSt ) )
								{
									switch(snip)
									{
										case ais7PcSnip.sn38:
											if(nType == ais7PcNType.Common)
											return new GDFormula( nType, snip, mn, (short)15 ); // 1 + 0.003 * (70-L);
											break;
										case ais7PcSnip.sn43:
										if( nType == ais7PcNType.Common )
												return new GDFormula( nType, snip, mn, (short) 16 ); // 1 + 0.005 * (70-L);
											break;
										case ais7PcSnip.sn48:
										case ais7PcSnip.sn53:
										case ais7PcSnip.sn62:
										if(nType == ais7PcNType.Common)
												return new GDFormula( nType, snip, mn, (short)17 ); // 1 + 0.004 * (70-L);
											break;
										case ais7PcSnip.sn84:
										case ais7PcSnip.odm16:
											return new GDFormula( nType, snip, mn, (short) 4 ); // (70-L)/250 + 1 
									}
								}

								if( (new short[] { (short) ais7EnumS_KLINASSEL.KT_80, (short) ais7EnumS_KLINASSEL.KT_90, (short) ais7EnumS_KLINASSEL.KT_100, (short) ais7EnumS_KLINASSEL.KT_110, (short) ais7EnumS_KLINASSEL.KT_120 }).Contains( profTypeM_P ) &&
									(short) ais7EnumS_KLMAT.KT_140 == profTypeSt )
								{
									switch(snip)
									{
										case ais7PcSnip.sn38:
											if(nType == ais7PcNType.Common)
												return new GDFormula( nType, snip, mn, (short) 18 ); // 1 + 0.002 * (70-L);
											break;
										case ais7PcSnip.sn43:
										case ais7PcSnip.sn48:
										case ais7PcSnip.sn53:
										case ais7PcSnip.sn62:
										case ais7PcSnip.sn84:
										case ais7PcSnip.odm16:
											return new GDFormula( nType, snip, mn, (short) 5 ); // 1 + 0.0 · L;
									}
								}
								break;
							// Four more profile codes use only the KT_140 rule; sn38 gives fId 18,
							// and the other listed snips give fId 5.
							case (short)ais7EnumS_KLPROF.KT_H020:
							case (short)ais7EnumS_KLPROF.KT_H030:
							case (short)ais7EnumS_KLPROF.KT_H220:
							case (short)ais7EnumS_KLPROF.KT_H270:
								if( (new short[] { (short) ais7EnumS_KLINASSEL.KT_80, (short) ais7EnumS_KLINASSEL.KT_90, (short) ais7EnumS_KLINASSEL.KT_100, (short) ais7EnumS_KLINASSEL.KT_110, (short) ais7EnumS_KLINASSEL.KT_120 }).Contains( profTypeM_P ) &&
									(short) ais7EnumS_KLMAT.KT_140 == profTypeSt )
								{
									switch( snip )
									{
										case ais7PcSnip.sn38:
											if( nType == ais7PcNType.Common )
												return new GDFormula( nType, snip, mn, (short) 18 ); // 1 + 0.002 * (70-L);
											break;
										case ais7PcSnip.sn43:
										case ais7PcSnip.sn48:
										case ais7PcSnip.sn53:
										case ais7PcSnip.sn62:
										case ais7PcSnip.sn84:
										case ais7PcSnip.odm16:
											if( nType == ais7PcNType.Common )
												return new GDFormula( nType, snip, mn, (short)5 ); // 1 + 0.0 · L;
											return new GDFormula( nType, snip, mn, (short)5 ); // 1 + 0.0 · L;
									}
								}
								break;
						}

						break;
					// Single and NClass ignore the database fields and depend only on snip; snip
					// values not listed fall to fId 5.
					case ais7PcNType.Single:
					case ais7PcNType.NClass:
						switch( snip )
						{
							case ais7PcSnip.sn84:
							case ais7PcSnip.odm16:
								return new GDFormula( nType, snip, mn, (short)6 ); // L <= 1 ? 1.3 : L >= 5 ? 1.1 : 1.1 + 0.05 * (5-L);
							case ais7PcSnip.sp35:
								return new GDFormula( nType, snip, mn, (short)5 ); //1 + 0.0 · L;
						}

						break;
					case ais7PcNType.Track:
						switch( snip )
						{
							case ais7PcSnip.sn38:
							case ais7PcSnip.sn43:
							case ais7PcSnip.sn48:
							case ais7PcSnip.sn53:
							case ais7PcSnip.sn62:
								return new GDFormula( nType, snip, mn, (short)5 ); //1 + 0.0 · L;
							case ais7PcSnip.sn84:
							case ais7PcSnip.odm16:
								return new GDFormula( nType, snip, mn, (short)7 ); // 1.1 + 0.0 · L;
						}

						break;
					// The AB type has rules only for odm16 and sn84, and the profile picks fId 9,
					// 8 or 7. For KT_H040/KT_H050 the snip switch runs only when c_sistps is one
					// of KT_10 … KT_50.
					case ais7PcNType.AB:
						switch( profTypeMN )
						{
							case (short)ais7EnumS_KLPROF.KT_H040:
							case (short)ais7EnumS_KLPROF.KT_H050:
								if((new short[] { (short)ais7EnumS_KLINASSEL.KT_10, (short)ais7EnumS_KLINASSEL.KT_20, (short)ais7EnumS_KLINASSEL.KT_30, (short)ais7EnumS_KLINASSEL.KT_40, (short)ais7EnumS_KLINASSEL.KT_50 }).Contains( profTypeM_P ))
								switch(snip)
								{
									case ais7PcSnip.odm16:
									case ais7PcSnip.sn84:
										return new GDFormula( nType, snip, mn, (short)9); // 1 + (81.0 - L)/135
								}
							break;
							case (short)ais7EnumS_KLPROF.KT_H130:
							case (short)ais7EnumS_KLPROF.KT_H180:
								switch(snip)
								{
									case ais7PcSnip.odm16:
									case ais7PcSnip.sn84:
										return new GDFormula( nType, snip, mn, (short) 8 );	// 1 + (81.0 - L)/115
								}
								break;
							case (short)ais7EnumS_KLPROF.KT_H190:
							case (short)ais7EnumS_KLPROF.KT_H200:
								switch(snip)
								{
									case ais7PcSnip.odm16:
									case ais7PcSnip.sn84:
										return new GDFormula( nType, snip, mn, (short) 7 ); // 1.1 + 0.0 · L;
								}
								break;
						}
						break;
				}
			}
			else if(typNk == ais7EnumS_TYPNK.KT_30)
			{
				// Only the first returned row is used, and a missing row gives fId 5.
				System.Data.DataRow rowOp = db.ExecSQLReader( String.Format( "select * from i_opora where c_isso = {0} and n={1}", c_isso, n ) ).Select().FirstOrDefault();
				if(rowOp == null)
					return new GDFormula( nType, snip, mn, (short)5 );

				short mat = rowOp["c_matop"] != DBNull.Value ? (short)rowOp["c_matop"] : (short)0;
				short type = rowOp["c_typop"] != DBNull.Value ? (short)rowOp["c_typop"] : (short)0;
				short cnst = rowOp["c_constop"] != DBNull.Value ? (short)rowOp["c_constop"] : (short)0;
				// Any listed construction, material or type code sends the element straight to fId
				// 5 before nType is checked.
				if( (new short[] { (short) ais7EnumS_KLCONSTOP.KT_10, (short) ais7EnumS_KLCONSTOP.KT_100, (short) ais7EnumS_KLCONSTOP.KT_110, (short) ais7EnumS_KLCONSTOP.KT_080 }).ToList().Contains( cnst ) ||
					 (new short[] { (short) ais7EnumS_KLMAT.KT_020, (short) ais7EnumS_KLMAT.KT_030, (short) ais7EnumS_KLMAT.KT_060, (short) ais7EnumS_KLMAT.KT_150, (short) ais7EnumS_KLMAT.KT_190, (short) ais7EnumS_KLMAT.KT_220, (short) ais7EnumS_KLMAT.KT_270 }).ToList().Contains( mat ) ||
					(new short[] { (short)ais7EnumS_KLTOP.KT_050 }).ToList().Contains( type ) )
					return new GDFormula( nType, snip, mn, (short)5 );


				switch( nType )
				{
					case ais7PcNType.Common:
					case ais7PcNType.AClass:
						// gost2014 tests raw numeric codes rather than enum members. Besides the
						// constant-1 group, material 130 with type 20, 30 or 40 gives the fixed
						// pair (1.4, 1), and everything else gives (1.3, 1).
						if(snip == ais7PcSnip.gost2014)
						{
							if((new int[] { 10, 50}.Contains((int)type) || new int[] { 10, 80, 100, 110 }.Contains((int)cnst)) ||
								new int[] { 20, 30, 60, 150, 190, 220, 270 }.Contains((int)mat) )
							{
								return new GDFormula( nType, snip, mn, (short)5 ); // 1 + 0.0 · L;
							}

							if(mat == 130)
							{
								if( new int[] { 20, 30 }.Contains((int)type) || new int[] { 40 }.Contains((int)type) )
									return new GDFormula( nType, snip, mn, new GDValue( 1.4, 1 ) ); // 1.4 + 0.0 · L
							}
							return new GDFormula( nType, snip, mn, new GDValue( 1.3, 1 ) ); // 1.3 + 0.0 · L
						}

						// Material 130 with type 40 picks fId 1 or 2 by snip; with any other type
						// it always takes fId 1. Other materials map sn38 to 5, sn43 to 13 and the
						// rest to 14, e.g. sn48 with L=5 gives min(1.3, 1+0.0075·40)=1.3.
						switch(mat)
						{
							case 130:
								if(type == 40)
								{
									switch( snip )
									{
										case ais7PcSnip.sn38:
										case ais7PcSnip.sn43:
										case ais7PcSnip.sn48:
										case ais7PcSnip.sn53:
											return new GDFormula( nType, snip, mn, (short)1 ); // 1 + 15 / (37.5 + L)
										case ais7PcSnip.sn62:
										case ais7PcSnip.sn84:
										case ais7PcSnip.sp35:
										case ais7PcSnip.odm16:
											return new GDFormula( nType, snip, mn, (short)2 ); // 1 + 50 / (70 + L)
									}
								}
								else
									return new GDFormula( nType, snip, mn, (short)1 ); // 1 + 15 / (37.5 + L)
								break;
							default:
								switch( snip )
								{
									case ais7PcSnip.sn38: return new GDFormula( nType, snip, mn, (short)5 );                        // 1 + 0.0 · L;
									case ais7PcSnip.sn43: return new GDFormula( nType, snip, mn, (short)13 );                    // 1 + 0.01 * (45-L);
									case ais7PcSnip.sn48:
									case ais7PcSnip.sn53:
									case ais7PcSnip.sn62:
									case ais7PcSnip.sn84:
									case ais7PcSnip.sp35:
									case ais7PcSnip.odm16: return new GDFormula( nType, snip, mn, (short)14 ); // 1 + 0.0075 * (45-L);
								}
								break;
						}
						break;
					case ais7PcNType.Single:
					case ais7PcNType.NClass:
						switch( snip )
						{
							case ais7PcSnip.sn84:
							case ais7PcSnip.odm16:
								return new GDFormula( nType, snip, mn, (short)6 ); // L <= 1 ? 1.3 : L >= 5 ? 1.1 : 1.1 + 0.05 * (5-L);
							case ais7PcSnip.sp35:
								return new GDFormula( nType, snip, mn, (short)5 ); //1 + 0.0 · L;
						}
						break;
					case ais7PcNType.Track:
						switch( snip )
						{
							case ais7PcSnip.sn38:
							case ais7PcSnip.sn43:
							case ais7PcSnip.sn48:
							case ais7PcSnip.sn53:
							case ais7PcSnip.sn62:
								return new GDFormula( nType, snip, mn,  (short)5 ); //1 + 0.0 · L;
							case ais7PcSnip.sn84:
							case ais7PcSnip.odm16:
								return new GDFormula( nType, snip, mn, (short)7 ); // 1.1 + 0.0 · L;
							case ais7PcSnip.sp35:
								return new GDFormula( nType, snip, mn, (short)5 ); //1 + 0.0 · L;
						}
						break;
				}
            }

			// Shared fallback for every path that leaves the switches without returning: fId 5
			// evaluates to (1, 1) for any lambda.
			return new GDFormula( nType, snip, mn, (short)5 );
		}

        /// <summary>
        /// Convenience overload passing 0 for Ak_P. It calls the virtual overload, so subclass
        /// overrides of that overload apply here too.
        /// </summary>
        public GDFormula getG( ais7EnumS_TYPNK typNk, ais7PcNType nType, ais7PcSnip snip, bool mn )
		{
			return getG( typNk, nType, snip, mn, 0 );
		}
		/// <summary>
		/// Picks the formula from snip and nType alone, without the database. sn84 and odm16 with
		/// Common or AClass are the only combinations that yield GDFormula_g; all others return
		/// fixed pairs, and unlisted combinations get (1.0, 1.0).
		/// </summary>
		public virtual GDFormula getG( ais7EnumS_TYPNK typNk, ais7PcNType nType, ais7PcSnip snip, bool mn, double Ak_P )
		{
			switch( snip )
			{
				case ais7PcSnip.gost2014:
					switch( nType )
					{
						case ais7PcNType.Common:
						case ais7PcNType.AClass:
							return new GDFormula( nType, snip, mn, new GDValue( 1.5, 1.25 ) );
						case ais7PcNType.NClass:
							return new GDFormula( nType, snip, mn, new GDValue( 1.1 ) );
						default: break;
					}
					break;
				case ais7PcSnip.sn84:
				case ais7PcSnip.odm16:
					switch( nType )
					{
						case ais7PcNType.Common:
							return new GDFormula_g( nType, snip, 1, mn );
						case ais7PcNType.Single:
						case ais7PcNType.Track:
						case ais7PcNType.NClass:
							{
								return new GDFormula( nType, snip, mn, new GDValue( 1.0 ) );
							}
						case ais7PcNType.AB:
							{
								return new GDFormula( nType, snip, mn, new GDValue( 1.2 ) );
							}
						// KT_10 and KT_20 pass Ak_P through and use fId 2; KT_30 uses fId 3
						// without it. Other typNk values break out to the (1.0, 1.0) fallback.
						case ais7PcNType.AClass:
							{
								switch( typNk )
								{
									case ais7EnumS_TYPNK.KT_10:
									case ais7EnumS_TYPNK.KT_20:
										return new GDFormula_g( nType, snip, 2, mn, Ak_P );
									case ais7EnumS_TYPNK.KT_30:
										return new GDFormula_g( nType, snip, 3, mn );
								}
								break;
							}
					}
					break;
				case ais7PcSnip.sn62:
					switch( nType )
					{
						case ais7PcNType.Common:
							return new GDFormula( nType, snip, mn, new GDValue( 1.4 ) );
						case ais7PcNType.Single:
						case ais7PcNType.Track:
						case ais7PcNType.NClass:
							{
								return new GDFormula( nType, snip, mn, new GDValue( 1.1 ) );
							}
						default: break;
					}
					break;
				case ais7PcSnip.sn38:
				case ais7PcSnip.sn43:
				case ais7PcSnip.sn48:
				case ais7PcSnip.sn53:
					switch( nType )
					{
						case ais7PcNType.Common:
						case ais7PcNType.Single:
						case ais7PcNType.Track:
						case ais7PcNType.NClass:
							return new GDFormula( nType, snip, mn, new GDValue( 1.0 ) );
						default: break;
					}
					break;
				case ais7PcSnip.sp35:
					switch( nType )
					{
						case ais7PcNType.Common:
						case ais7PcNType.AClass:
							return new GDFormula( nType, snip, mn, new GDValue( 1.5, 1.15 ) );
						case ais7PcNType.Single:
						case ais7PcNType.NClass:
							{
								return new GDFormula( nType, snip, mn, new GDValue( 1.1 ) );
							}
						default:
							break;
					}
					break;
			}

			return new GDFormula( nType, snip, mn, new GDValue( 1.0 ) );
		}
	
		public Type getWCFInterface()
		{
			return null;
		}

		public override aisStartOrder StartOrder()
		{
			return aisStartOrder.Normal;
		}
    }

    /// <summary>
    /// Variant that handles sp35 without touching the database and leaves every other snip,
    /// including sn84 and odm16, to the base getM.
    /// </summary>
    public class ais7PcGDFactorCalculate_plate_14 : Calculate.ais7PcGDFactorCalculate
	{
        public override GDFormula getM( int c_isso, ais7EnumS_TYPNK typNk, short n, ais7PcNType nType, ais7PcSnip snip, bool mn )
		{
			switch( snip )
			{
				case ais7PcSnip.sn84:
				case ais7PcSnip.odm16:
					return base.getM(c_isso, typNk, n, nType, snip, mn );
				// Fixed values replace the profile-based sp35 rules of the base: AClass gets (1.4,
				// 1), Common (1.4, 1.4), and NClass or any other nType (1, 1).
				case ais7PcSnip.sp35:
					switch(nType)
					{
						case ais7PcNType.AClass:
							return new GDFormula( nType, snip, mn, new GDValue( 1.4, 1 ) ); // 1.4 + 0.0 · L
						case ais7PcNType.Common:
							return new GDFormula( nType, snip, mn, new GDValue( 1.4 ) ); // 1.4 + 0.0 · L
						case ais7PcNType.NClass:
							return new GDFormula( nType, snip, mn, new GDValue( 1 ) ); // 1 + 0.0 · L;
					}
					return new GDFormula( nType, snip, mn, new GDValue( 1 ) ); // 1 + 0.0 · L;
			}

            return base.getM(c_isso, typNk, n, nType, snip, mn );
		}
	}

    /// <summary>
    /// Inherits the sp35 handling of getM from ais7PcGDFactorCalculate_plate_14 and replaces getG
    /// with a fixed-value table.
    /// </summary>
    public class ais7PcGDFactorCalculate_plate_12 : ais7PcGDFactorCalculate_plate_14
	{
		/// <summary>
		/// Returns only fixed pairs, so no GDFormula_g is built and the result does not depend on
		/// lambda. AClass under sn84 or odm16 gets (1.5, 1.2) and under sp35 (1.5, 1.15), and any
		/// combination not listed gets (1, 1). The four-argument getG calls this overload, so it
		/// follows these rules too.
		/// </summary>
		public override GDFormula getG( ais7EnumS_TYPNK typNk, ais7PcNType nType, ais7PcSnip snip, bool mn, double Ak_P )
		{
			switch( nType )
			{
				case ais7PcNType.Common:
					if(new ais7PcSnip[] { ais7PcSnip.sn84, ais7PcSnip.sp35, ais7PcSnip.odm16 }.Contains( snip ))
						return new GDFormula( nType, snip, mn, new GDValue( 1.5 ) );
					break;
				case ais7PcNType.NClass:
					if(snip == ais7PcSnip.odm16)
						return new GDFormula( nType, snip, mn, new GDValue( 1 ) );
					break;
				case ais7PcNType.AClass:
					switch( snip )
					{
						case ais7PcSnip.sn84:
						case ais7PcSnip.odm16:
							return new GDFormula( nType, snip, mn, new GDValue( 1.5, 1.2 ) );
						case ais7PcSnip.sp35:
							return new GDFormula( nType, snip, mn, new GDValue( 1.5, 1.15 ) );
					}

					break;
			}

			return new GDFormula( nType, snip, mn, new GDValue( 1 ) );
		}

	}
}
