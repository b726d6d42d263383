using System;
using System.ServiceModel;
using AisDatabaseCore;
using AisModuleCore;
using AisIssoCore;
using Ais7IssoManagement.Requests;
using Newtonsoft.Json;

namespace Ais7IssoManagement.Requests
{
    public partial class ais7IssoModifyRequest
    {
        public abstract class Item
        {
            
            public virtual string HtmlRow { get { return ""; } }

            public Status ItemStatus { get; set; }

            /// <summary>
            /// Внедрение такого принципа работы вызвано переделкой формы обработки на JS, при этом часть
            /// методов в диалог все-равно передается не через JSON поэтому для корректной работы достаточно добавить
            /// метод Checked (что позволит работать, как и ранее, и добавит возможность Json сериализации)
            /// </summary>
            public bool Checked
            {
                get
                {
                    return ItemStatus == Status.Accepted;
                }
                set
                {
                    ItemStatus = value ? Status.Accepted : Status.InProgress;
                }
            }
            public int CIsso { get; set; }
            
            [JsonIgnore]
            /// <summary>
            /// Имя ИССО с переопределением для максимальной регистрации на случай если БД не была проинициализирована
            /// </summary>
            public string IssoName
            {
                get
                {
                    return (aisAppCoordinator.Instance?.GetModule<IaisDatabase>() != null)
                        ? String.Format("{0} (Код ИССО {1})", aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar<string>("select IssoDescr(" + CIsso + ")"), CIsso)
                        : String.Format("Сооружение {0}", CIsso);
                }
            }

            public Item()
            {
                this.ItemStatus = Status.InProgress;
                this.CIsso = -1;
            }

            public virtual Tuple<string, string> Sql
            {
                get
                {
                    return null;
                }
            }

            public virtual string ChangesSql(ais7IssoModifyRequest parent)
            {
                return default(string);
            }
        }
    }
}
