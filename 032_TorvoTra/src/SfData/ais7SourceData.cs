/*
 * Base class for influence source data: by default every bound is 0, Valid is true, and
 * persistence does nothing; derived classes override these. GetSxemaList chooses which
 * loading-scheme objects apply for a given code section (snip) and load type, constructing each
 * one with this data instance and dropping the disabled ones. CreateSxema instead finds a single
 * scheme class by reflection, matching its SxemaID attribute. Length is derived from the Y bounds,
 * so it stays 0 unless a subclass overrides MaxY/MinY.
 */
using MimeBex;
using AisLog;
using TallaRel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace TorvoTra.SfData
{
    // Основа для исходных данных по влиянию

    [DataContract()]
    public abstract class ais7SourceData
    {
        // максимальный и минимальный Y

        public virtual Double MaxY => 0;
        public virtual Double MinY => 0;

        // максимальный и минимальный X

        public virtual Double MaxX => 0;
        public virtual Double MinX => 0;

        // максимальный и минимальный Z

        public virtual Double MaxZ => 0;
        public virtual Double MinZ => 0;

        // с учетом воздействия от поезда метро 

        public virtual Boolean MN => false;


        // сдвиг воздействия по оси X

        public virtual Double DeltaX(aisExtreme ex, Double wx) => 0;

        // длина импорта

        public virtual Double Length => MaxY - MinY;

        // данные загружены

        public virtual Boolean Valid => true;


        // сохранение исходных данных

        public virtual Boolean SaveToStream(aisBinaryOStream writer)
        {
            // The default writes nothing to the stream and still reports success.
            return true;
        }

        // загрузка исходных данных

        public virtual Boolean LoadFromStream(aisBinaryIStream reader)
        {
            // The default reads nothing from the stream and still reports success.
            return true;
        }

        // сохранение исходных данных в CSV-файле

        public virtual void SaveToCSV(String fileName)
        {
        }

        // загрузка исходных данных из CSV-файла

        public virtual IEnumerable<Tuple<String, aisLogItemType>> LoadFromCSV(String fileName)
        {
            // The default returns null, not an empty log, so a caller that enumerates the result
            // must check for null.
            return null;
        }

        // установка параметров загрузки

        public virtual void Prepare(CheckPoint.ais7CheckPoint cp, ais7Nagruzka nn)
        {
        }


        // получить схемы загружения для нагрузки

        internal virtual ais7PcSxema[] GetSxemaList(
                    ais7Nagruzka nagr,
                    Boolean lockInProezd,
                    ais7PcSnip snip, Int32 cIsso)
        {

            // A single snip case can add several schemes; they keep the order in which they are
            // added.
            List<ais7PcSxema> SxemaList = new List<ais7PcSxema>();

            // A snip value not listed here leaves the list empty. A load type missing from an
            // inner switch adds nothing from that switch; for example, AB under sn38 yields no
            // scheme.
            switch (snip)
            {
                // Ненагруженных и загруженных временной нагрузкой полосах движения мостов

                case ais7PcSnip.sn38:
                    {
                        switch (nagr.ItemType)
                        {
                            case ais7PcNType.Common:
                                // For sn38, Common loads get scheme 6, and Single, Track and
                                // NClass get scheme 7.
                                SxemaList.Add(new ais7PcSxema_6(this, nagr, snip, cIsso));
                                break;
                            case ais7PcNType.Single:
                            case ais7PcNType.Track:
                            case ais7PcNType.NClass:
                                SxemaList.Add(new ais7PcSxema_7(this, nagr, snip, cIsso));
                                break;
                        }
                    }
                    break;
                // Ненагруженных и загруженных временной нагрузкой тротуарах мостов
                // Ненагруженных и загруженных временной нагрузкой пешеходных мостов
                case ais7PcSnip.sn43:
                // Footway and pedestrian-bridge cases work like sn38, except that vehicle-type
                // loads get scheme 8 instead of 7.
                case ais7PcSnip.sn48:
                    {
                        switch (nagr.ItemType)
                        {
                            case ais7PcNType.Common:
                                SxemaList.Add(new ais7PcSxema_6(this, nagr, snip, cIsso));
                                break;
                            case ais7PcNType.Single:
                            case ais7PcNType.Track:
                            case ais7PcNType.NClass:
                                SxemaList.Add(new ais7PcSxema_8(this, nagr, snip, cIsso));
                                break;
                        }
                    }
                    break;
                // Ненагруженных и загруженных временной нагрузкой пролетных строений балочных мостов и путепроводов
                case ais7PcSnip.sn53:
                case ais7PcSnip.sn62:
                    {
                        switch (nagr.ItemType)
                        {
                            case ais7PcNType.Common:
                                SxemaList.Add(new ais7PcSxema_6(this, nagr, snip, cIsso));
                                break;
                            case ais7PcNType.Single:
                            case ais7PcNType.Track:
                            case ais7PcNType.NClass:
                                SxemaList.Add(new ais7PcSxema_8(this, nagr, snip, cIsso));
                                break;
                        }

                        // For sn62 with load N_30, scheme 6_1 is added on top of whatever the
                        // inner switch chose.
                        if (snip == ais7PcSnip.sn62 && nagr.IdEnum == ais7PcNItemId.N_30)
                        {
                            SxemaList.Add(new ais7PcSxema_6_1(this, nagr, snip, cIsso));
                        }

                    }
                    break;
                // Ненагруженных и загруженных временной нагрузкой элементов стальных пролетных строений 
                // Ненагруженных и загруженных временной нагрузкой элементов деревянных пролетных строений
                case ais7PcSnip.sn84:
                case ais7PcSnip.odm16:
                    {
                        switch (nagr.ItemType)
                        {
                            case ais7PcNType.Common:
                            // For steel and timber superstructures, Common and AClass get schemes
                            // 1 and 2. AB gets 5 then 4, and that order is kept in the result.
                            case ais7PcNType.AClass:

                                SxemaList.Add(new ais7PcSxema_1(this, nagr, snip, cIsso));
                                SxemaList.Add(new ais7PcSxema_2(this, nagr, snip, cIsso));

                                break;

                            case ais7PcNType.Single:
                            case ais7PcNType.Track:
                            case ais7PcNType.NClass:

                                SxemaList.Add(new ais7PcSxema_3(this, nagr, snip, cIsso));

                                break;

                            case ais7PcNType.AB:

                                SxemaList.Add(new ais7PcSxema_5(this, nagr, snip, cIsso));
                                SxemaList.Add(new ais7PcSxema_4(this, nagr, snip, cIsso));

                                break;

                        }

                        // For odm16 with load EN3, schemes 1_1 and 2_1 are appended whatever the
                        // ItemType branch added.
                        if (snip == ais7PcSnip.odm16 && nagr.IdEnum == ais7PcNItemId.EN3)
                        {
                            SxemaList.Add(new ais7PcSxema_1_1(this, nagr, snip, cIsso));
                            SxemaList.Add(new ais7PcSxema_2_1(this, nagr, snip, cIsso));
                        }

                    }
                    break;
                // Специальные требования к расчету деревянных мостов
                case ais7PcSnip.sp35:
                    {
                        // sp35 has no Track or AB branch, so those load types produce no scheme
                        // here.
                        switch (nagr.ItemType)
                        {
                            case ais7PcNType.Common:
                            case ais7PcNType.AClass:

                                SxemaList.Add(new ais7PcSxema_1(this, nagr, snip, cIsso));
                                SxemaList.Add(new ais7PcSxema_2(this, nagr, snip, cIsso));

                                break;

                            case ais7PcNType.Single:
                            case ais7PcNType.NClass:

                                SxemaList.Add(new ais7PcSxema_3(this, nagr, snip, cIsso));

                                break;
                        }
                    }
                    break;
                // Схема 10ГОСТ
                case ais7PcSnip.gost2014:
                    {
                        // For gost2014, Common and AClass get scheme 10; Single and NClass get
                        // scheme 3.
                        switch (nagr.ItemType)
                        {
                            case ais7PcNType.Common:
                            case ais7PcNType.AClass:

                                SxemaList.Add(new ais7PcSxema_10(this, nagr, snip, cIsso));

                                break;

                            case ais7PcNType.Single:
                            case ais7PcNType.NClass:

                                SxemaList.Add(new ais7PcSxema_3(this, nagr, snip, cIsso));

                                break;
                        }
                    }
                    break;
            }

            // удаляем отключенные схемы

            SxemaList.RemoveAll((ais7PcSxema i) => i.Disabled);

            // Disabled is checked only after construction, so every candidate scheme is built even
            // if it is then removed.
            return SxemaList.ToArray();
        }


        // создать схему

        public ais7PcSxema CreateSxema(aisSxemaID id, ais7Nagruzka nagr, ais7PcSnip snip, Int32 cIsso)

        {
            // Every call scans all types in the scheme assembly. The first concrete subclass whose
            // SxemaID matches id is created with (this, nagr, snip, cIsso), so the matching class
            // needs a constructor of that shape.
            foreach (Type cl in Assembly.GetAssembly(typeof(ais7PcSxema)).GetTypes())
            {
                if (cl.IsSubclassOf(typeof(ais7PcSxema)) && !cl.IsAbstract)
                {
                    try
                    {
                        SxemaID attr = (from i in cl.GetCustomAttributes(typeof(SxemaID)) select i as SxemaID).FirstOrDefault();

                        if (attr != null && attr.sxemaID == id)
                            return Activator.CreateInstance(cl, this, nagr, snip, cIsso) as ais7PcSxema;
                    }
                    catch
                    {
                        // Errors from reading the attribute or from the constructor skip that type
                        // and the search goes on.
                        continue;
                    }
                }
            }

            // Null is returned when no type matches or every matching type failed to construct.
            return null;
        }


    }
}
