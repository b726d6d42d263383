/*
 * Configures the photo-enabled base part by naming the photo table i_los_foto and the columns it
 * uses for the root key, child key, image, title and date.
 */
namespace AisClientModuleIssoView
{
    public class aisIssoPartObject_I_LOS : aisIssoPartObjectWithPhotos
    {
        protected override string fotoTableName
        {
            get { return "i_los_foto"; }
        }


        protected override string rootKeyColumnName
        {
            get { return "n"; }
        }


        protected override string fotoColumnName
        {
            get { return "foto"; }
        }


        protected override string titrColumnName
        {
            get { return "title"; }
        }


        protected override string childKeyColumnName
        {
            get { return "n_foto"; }
        }


        protected override string dateColumnName
        {
            get { return "date"; }
        }

        public aisIssoPartObject_I_LOS(aisIssoViewForm form)
            : base(form)
        {
        }
    }
}
