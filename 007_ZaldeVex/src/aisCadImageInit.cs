/*
 * Registers the CAD import library when the module starts and sets its default font handling so
 * that drawings render with SHX fonts from the application folder. Init calls Register, which goes
 * to Register12. Init then sets the SHX and TrueType options, the font search path, the fallback
 * font and the text code page, and reports OK.
 */
using System;
using System.Collections;

using AisModuleCore;

namespace ZaldeVex
{
    /// <summary>
    /// Этот класс инициализирует ф-ции для работы с CAD-изображениями
    /// Параметры кодировщика и способ идентификации автора
    /// </summary>
    public class aisCadImageInit : aisClientModule, IaisServerModule
    {
        
        /// <summary>
        /// Only Register12 is reached from here; Register10 runs only if it is called directly.
        /// </summary>
        public static void Register()
        {
            Register12();
        }

        public static void Register10()
        {
            ArrayList ProductConstants = new ArrayList();
            string CompanyName = "ЗАО «Первая Компания»";
            string Comments = "licensee1@mail.example";
            string Key = "<LICENSE_KEY_10>";
            CADImport.Protection.Register(CompanyName, Comments, Key, false);
        }
        public static void Register12()
        {
            ArrayList ProductConstants = new ArrayList();
            string CompanyName = "ООО Вторая Компания";
            string Comments = "licensee2@mail.example";
            string Key = "<LICENSE_KEY_12>";
            CADImport.Protection.Register(CompanyName, Comments, Key, false);
        }
        
        public override aisModuleInitResult Init()
        {
            Register();
            CADImport.CADConst.DefaultSHXParameters.UseSHXFonts = true;
            CADImport.CADConst.DefaultSHXParameters.UseTTFFonts = false;
            CADImport.CADConst.DefaultSHXParameters.UseMultyTTFFonts = false;
            // The search list is the SHX_Fonts folder under the application directory, written
            // with a trailing semicolon.
            CADImport.CADConst.DefaultSHXParameters.SHXSearchPaths = aisAppCoordinator.AppDir + "\\SHX_Fonts;";
            CADImport.CADConst.DefaultSHXParameters.SearchSHXPaths = true;
            CADImport.CADConst.DefaultSHXParameters.UseSHXFonts = true;
            // The fallback font, simplex.shx, is taken from the same folder as the search path.
            CADImport.CADConst.DefaultSHXParameters.SHXFonts.DefaultFontPath = aisAppCoordinator.AppDir + "\\SHX_Fonts\\simplex.shx";
            // Text in drawings is decoded with the machine's default ANSI code page.
            CADImport.CADImage.CodePage = System.Text.Encoding.Default.CodePage;
            return aisModuleInitResult.OK;
        }

        public Type getWCFInterface()
        {
            // Returning null means this module supplies no service contract type.
            return (null);
        }
    }
}
