/*
 * Each image view gets a preset that fixes where its pictures live and how the module looks, and
 * the preset then builds the SQL that loads that view's rows. getPreset maps the view to a preset:
 * a base preset for photos and drawings, a rating subclass for assessment photos, and null for
 * anything else. The base query reads the columns of the passed table for one c_isso. The rating
 * subclass replaces it with a fixed column list filtered by assessment date, and it is read-only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Ais7Admin;
using Ais7Sequrity;
using Ais7Utils;
using AisSysUtils;
using DevExpress.Utils;
using AisModuleCore;
using AisModuleCoreUI;
using System.IO;

namespace Ais7ClientModuleFoto
{
	internal class modulePresetRating : modulePreset
	{
		/// <summary>
		/// Only the preset date from mp and cIsso shape this query; tableInfo is ignored.
		/// </summary>
		public override string GetQuery(AisDatabaseCore.dbObjects.aisDbTable tableInfo, aisModuleParams mp, int cIsso)
		{
			// If the PresetDate parameter is missing or not a DateTime, DateTime.MinValue is used,
			// so a query is still built and filters on that date.
			DateTime dt = mp[aisModuleParamKey.PresetDate] != null && mp[aisModuleParamKey.PresetDate].Value is DateTime ?
				(DateTime)mp[aisModuleParamKey.PresetDate].Value : DateTime.MinValue;
			// n and ord are both row numbers ordered by PHOTODATE, so three photos get 1, 2, 3 in
			// date order; state is always false and preview always null.
			string sql = string.Format(@"select c_isso, row_number() over(order by PHOTODATE) as n, 
                                        comment, 
										i_rating_foto.PHOTO, false as state, i_rating_foto.PHOTODATE, 
										row_number() over(order by PHOTODATE) as ord, null as preview

                                    from i_rating_foto where c_isso =  {0} and d_rating = {1}", cIsso, dt.DateTimeToDbString());

			return sql;
		}

		public override bool ReadOnly => true;
	}

	internal class modulePreset
	{
	    public string FilesFilter { get; internal set; } = AisImageCore.aisDetectImageType.ImageFilter;

		public static int MaxFotoSize => 300;
        
		public static int MaxSxemaSize => 1024;
        
		public ais7FotoView View { get; set; }

		public string SourceTable { get; internal set; }

		public string DataColumn { get; internal set; }

		public string DateColumn { get; internal set; }

		public string TitrColumn { get; internal set; }

		public string PreviewColumn { get; internal set; }

		public int MaxFileSize { get; internal set; }

		public delegate MemoryStream getPreviewDlg(MemoryStream source, int Width);

		public System.Drawing.Icon ModuleIcon { get; internal set; }

		public string ModuleName { get; internal set; }

		public bool ArchiveButtonVisible { get; internal set; }

		public virtual string GetQuery(AisDatabaseCore.dbObjects.aisDbTable tableInfo, aisModuleParams mp, int cIsso)
		{
			// Column names come from tableInfo, not SourceTable. For columns C_ISSO, FOTO, TITR
			// with DataColumn FOTO and cIsso 5, this gives "select C_ISSO, TITR from I_FOTO where
			// c_isso = 5".
			List<string> allColumns = tableInfo.Columns.ConvertAll((AisDatabaseCore.aisDbObject i) => i.Name);

			// Кроме преобразуемой колонки
			allColumns.RemoveAll((string i) => i == DataColumn);

			string sql = string.Format("select {0} from {1} where c_isso = {2}", string.Join(", ", allColumns.ToArray()), SourceTable, cIsso);

			return sql;
		}

		public virtual bool ReadOnly => false;

		/// <summary>
		/// Returns null for any view other than the three listed, so callers must check the result.
		/// </summary>
		internal static modulePreset getPreset(ais7FotoView pt)
		{
			switch (pt)
			{
				case ais7FotoView.Foto:
					return new modulePreset
					{
						SourceTable = "I_FOTO",
						TitrColumn = "TITR",
						DataColumn = "FOTO",
						DateColumn = "FOTO_DATE",
						PreviewColumn = "PREVIEW",
						MaxFileSize = MaxFotoSize,
						ModuleIcon = Properties.Resources.foto,
						ModuleName = "Фотографии сооружения",
						ArchiveButtonVisible = false,
						View = pt
					};

				case ais7FotoView.Sxema:
					return new modulePreset
					{
						SourceTable = "I_SXEMA",
						TitrColumn = "TITR",
						DataColumn = "SXEMA",
						DateColumn = "SXEMA_DATE",
						PreviewColumn = "PREVIEW",
						MaxFileSize = MaxSxemaSize,
                        FilesFilter = AisImageCore.aisDetectImageType.SxemaFilter,
						ModuleIcon = Properties.Resources.sxema,
						ModuleName = "Чертежи сооружения",
						ArchiveButtonVisible = false,
						View = pt
					};

				case ais7FotoView.FotoRating:
					// PreviewColumn is not set here, so it stays null for rating photos.
					return new modulePresetRating
					{
						SourceTable = "i_rating_foto",
						TitrColumn = "comment",
						DataColumn = "PHOTO",
						DateColumn = "PHOTODATE",
						MaxFileSize = MaxFotoSize,
						ModuleIcon = Properties.Resources.foto,
						ModuleName = "Фотографии модуля \"Оценка ситуации\"",
						ArchiveButtonVisible = false,
						View = pt
					};

				default:
					return null;
			}
		}
	}
}
