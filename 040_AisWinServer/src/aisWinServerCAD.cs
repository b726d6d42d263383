/*
 * Exposes preview regeneration as a WCF service and plugs it into the server's module lifecycle.
 * Start reads the port from configuration and opens the service host, and Terminate closes it.
 * Both operations read image bytes from the database, pass them through
 * ais7ImageBase.PackToPreview, and write the result into a preview column using the same audit-
 * and trigger-skipping settings. UpdateMainPreview fills only a missing preview for the single
 * numbered entry in i_foto and i_sxema. UpdatePreview rebuilds every preview in a table and column
 * named by the caller.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using AisDatabaseCore;
using IAis7Connect;
using System.ServiceModel;
using AisModuleCore;
using System.Data;
using AisLog;
using AisConfig;
using ZaldeVex;

namespace AisWinServer
{
    public class aisWinServerCAD : IaisServerModule, IaisWinServerCAD
    {
        aisServiceHosting<aisWinServerCAD, IaisWinServerCAD> host = null;

        /// <summary>
        /// Accepts one identifier or one dotted pair: "dbo.i_foto" matches, while "a.b.c" or
        /// "i_foto;x" do not.
        /// </summary>
        private static readonly Regex sqlIdentifier = new Regex(@"^[A-Za-z_][A-Za-z0-9_]*(\.[A-Za-z_][A-Za-z0-9_]*)?$");

        private static bool IsSqlIdentifier(string name)
        {
            return !String.IsNullOrEmpty(name) && sqlIdentifier.IsMatch(name);
        }

        public void UpdateMainPreview(int cIsso)
        {
            aisDbSettings dbFlags = new aisDbSettings()
            {
                KeyID = -1,     //--  при обновлении параметров обходим аудит
                SkipTriggers = 1  //--  и триггеры
            };

            IaisDatabaseAtServer serverDatabase = aisAppCoordinator.Instance.GetModule<IaisDatabaseAtServer>();
            // Each name is both the table suffix and the image column, so i_foto must have a
            // column named foto.
            string[] tables = { "foto", "sxema" };
            foreach (string t in tables)
            {
                // coalesce falls back to ord when n is null, and the value found is used again to
                // pick the row to update.
                object obj_n = serverDatabase.ExecSQLScalar(dbFlags,
                    String.Format("select coalesce(n, ord) from i_{0} where c_isso = {1}", t, cIsso));
                if ((obj_n == DBNull.Value) || (obj_n == null))
                {
                    //--  фотография не загружена --   или записана без порядкового номера (не должно быть такого)
                    continue;
                }
                // The preview-is-null filter leaves existing previews alone, so repeat calls write
                // nothing once a preview exists.
                string sqlText = String.Format("select {0} from i_{1} where c_isso = {2} and coalesce(n, ord) = {3} and preview is null",
                        t, t, cIsso, obj_n);
                object obj_foto = serverDatabase.ExecSQLScalar(dbFlags, sqlText);
                if ((obj_foto == DBNull.Value) || (obj_foto == null))
                {
                    //--  превью фотографии уже есть --  или фотографии не загружены вовсе
                    continue;
                };

                // The cast requires a binary column and throws otherwise, and this method has no
                // catch.
                byte[] imgpreview = ais7ImageBase.PackToPreview((byte[])obj_foto, 304);
                // The packed bytes become a SQL literal in the statement text, and the where
                // clause repeats the coalesce so the same row is updated.
                sqlText = String.Format("update i_{0} set preview = {1} where c_isso={2} and coalesce(n,ord)={3} ",
                    t, aisDbDataTypeEnumerator.ValueToSQLString(imgpreview), cIsso, obj_n);
                serverDatabase.ExecSQL(dbFlags, sqlText);
            }
        }
        public void UpdatePreview(int cIsso, string fotoImage, string fotoTable)
        {
            aisDbSettings dbFlags = new aisDbSettings()
            {
                KeyID = -1,     //--  при обновлении параметров обходим аудит
                SkipTriggers = 1  //--  и триггеры
            };

            IaisDatabaseAtServer serverDatabase = aisAppCoordinator.Instance.GetModule<IaisDatabaseAtServer>();
            try
            {
                // Both names are formatted straight into SQL, so a name that fails the identifier
                // check ends the call with no query.
                if (!IsSqlIdentifier(fotoImage) || !IsSqlIdentifier(fotoTable))
                    return;
                // Reads go through IaisDatabase without dbFlags, while writes go through
                // IaisDatabaseAtServer with them.
                DataTable tn = aisAppCoordinator.Instance.GetModule<IaisDatabase>()
                                    .ExecSQLReader(String.Format("select n, {0} from {1} where c_isso = {2}", fotoImage, fotoTable, cIsso));
                // Rows with a null image are skipped, and every other row is rebuilt even if it
                // already has a preview.
                foreach (DataRow r in tn.Rows)
                    if (r[fotoImage] != DBNull.Value)
                    {
                        byte[] imgpreview = ais7ImageBase.PackToPreview((byte[])r[fotoImage], 304);
                        // Rows are matched by n alone, so the table needs n and preview columns.
                        string sqlText = String.Format("update {0} set preview = {1} where c_isso={2} and n={3} ",
                        fotoTable, aisDbDataTypeEnumerator.ValueToSQLString(imgpreview), cIsso, r["n"]);
                        serverDatabase.ExecSQL(dbFlags, sqlText);
                    }
            }  catch (System.Exception ex)
            {
                // Any failure is logged and swallowed, and updates already run for earlier rows
                // remain.
                aisLogger.Write(ex);
            }
        }

        #region IaisServerModule Members

        /// <summary>
        /// Returning null means no extra interface is reported; Start hosts the service itself.
        /// </summary>
        Type IaisServerModule.getWCFInterface()
        {
            return null;
        }

        #endregion

        #region IAisModule Members

        aisModuleInitResult IaisModule.Init()
        {
            aisAppCoordinator.Instance.AddMouleType(typeof(aisWinImageConverter)); // превью фотографий (ais7ImageBase.PackToPreview)
            return aisModuleInitResult.Success;
        }

        void IaisModule.UpdateParams(aisModuleParams mParams)
        {
        }

        bool IaisModule.Start(aisModuleParams mParams)
        {
            // A port value that is not an integer makes Convert throw instead of Start returning
            // false.
            int port = Convert.ToInt32(aisConfig.keyValue("port"));
            host = new aisServiceHosting<aisWinServerCAD, IaisWinServerCAD>(false);
            return host.StartService(port, aisBinding.GetBinding(false));
        }

        void IaisModule.Terminate()
        {
            // host is set only in Start, so calling Terminate first dereferences null.
            host.StopService();
        }

        void IaisModule.SendMessage(int MessageId, object MessageData)
        {
        }

        /// <summary>
        /// Both Equals overloads always return true, so any comparison through the module interface
        /// matches.
        /// </summary>
        bool IaisModule.Equals(object obj)
        {
            return true;
        }

        bool IaisModule.StoreItInCollection()
        {
            return true;
        }

        bool IaisModule.Equals(aisModuleParams mParams)
        {
            return true;
        }

        aisStartOrder IaisModule.StartOrder()
        {
            return aisStartOrder.serverLast;
        }
        #endregion IAisModule Members
    }
}
