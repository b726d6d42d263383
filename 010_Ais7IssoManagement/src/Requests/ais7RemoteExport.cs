/*
 * Defines an export request stored in the ImportExport table, and a report type that describes a
 * sent export. Save inserts a new row when Id is -1 or 0; otherwise it updates only the status and
 * the optional reason. A new row starts with status InProgress. With a UserId the row references
 * the user by id; otherwise the applicant's name, phone and email are written as text. Text values
 * are put in single quotes, with inner quotes doubled.
 */
using System;
using System.Collections.Generic;
using AisDatabaseCore;
using AisSysUtils;
using System.IO;
using System.Xml.Serialization;
using AisConfig;
using AisModuleCore;
using Ais7Admin.WCF;
using Ais7PortalIntegration;
using System.Security.Cryptography;



namespace Ais7IssoManagement.Requests
{
    public class ais7RemoteExport : ais7Request
    {

        /// <summary>
        /// This property hides the base RequestStatus of type Status. Save writes this one, while
        /// base members such as Executed and RequestStatusAsStr read the base one.
        /// </summary>
        public ais7ExportStatus RequestStatus { get; set; }


        public int IssoCount { get; set; }

        public string Comments { get; set; }

        public string FileName { get; set; }

        /// <summary>
        /// This property hides the base DatePost. ToString and Save use it, but FromStream and the
        /// base mail bodies set or read the base property.
        /// </summary>
        public DateTime DatePost { get; set; }

        public override string ToString()
        {
            // Gives the number and the post date as dd.MM.yyyy, for example "№15 от 07.03.2021".
            return string.Format("№{0} от {1}", Id, DatePost.ToString("dd.MM.yyyy"));
        }

        /// <summary>
        /// сохранение заявки
        /// </summary>
        public override int Save(IaisDatabase dbObject)
        {
            if ((Id == -1) || (Id == 0))
            {
                int id;
                // новая заявка
                if (UserId != 0)
                {
                    // The placeholders are not in column order: KeyID is {7} and comes first. The
                    // "returning id" clause makes the scalar call yield the new row id. Comments
                    // must not be null here, because Replace is called on it.
                    id = dbObject.ExecSQLScalar<int>(string.Format(@"Insert into ImportExport(keyId, status, userId, comments, date_Sent, Database_ID, Document, DOCFILENAME) values({7}, {0}, {1}, '{2}', {3}, {4}, {5}, '{6}') returning id",
                        (int)ais7ExportStatus.InProgress,
                        UserId,
                        Comments.Replace("'", "''"),
                        DatePost.DateTimeToDbString(),
                        DatabaseId, aisDbDataTypeEnumerator.ValueToSQLString(Document),
                        (Path.GetFileName(DocumentFileName) ?? "").Replace("'", "''"),
                         KeyID
                        ));
                }
                else
                {

                    // This branch writes the applicant as text. Person, PersonPhone and
                    // PersonEmail must be non-null, because Replace is called on each of them.
                    id = dbObject.ExecSQLScalar<int>(string.Format(@"Insert into ImportExport(keyId, status, username, phone, email, comments, date_Sent, Database_ID, Document, DOCFILENAME) values({9}, {0}, '{1}', '{2}', '{3}', '{4}', {5}, {6}, {7}, '{8}') returning id",
                        (int)ais7ExportStatus.InProgress,
                        Person.Replace("'", "''"),
                        PersonPhone.Replace("'", "''"),
                        PersonEmail.Replace("'", "''"),
                        Comments.Replace("'", "''"),
                        DatePost.DateTimeToDbString(),
                        DatabaseId, aisDbDataTypeEnumerator.ValueToSQLString(Document),
                        (Path.GetFileName(DocumentFileName) ?? "").Replace("'", "''"),
                        KeyID
                        ));
                }
                // Storing the new id means a later Save on the same object takes the update
                // branch.
                this.Id = id;
                return id;
            }
            else
            {
                // изменения статуса для заявки
                dbObject.ExecSQL(string.Format("update ImportExport set status = {0} {2} where id = {1}",
                    (int)RequestStatus,
                    Id,
                    string.IsNullOrEmpty(RejectReason) ? "" : ", Reason = '" + RejectReason.Replace("'", "''") + "'"));
                return 0;
            }
        }
    }

    /// <summary>
    /// Plain data describing one sent export for reports. It holds the sender, the send and import
    /// times with their time zone offsets, the file size, the status, and the number of imported
    /// records per group.
    /// </summary>
    public class ais7ExportReportInfo
    {
        /// <summary>
        /// Pairs a group name with its number of imported records.
        /// </summary>
        public class countItem
        {
            public string GroupName { get; set; }
            public int Count { get; set; }

        }

        public long keyId { get; set; }
        /// <summary>
        /// по типам ИСО/Препятствий
        /// </summary>
        public int IssoCount { get; set; }
        /// <summary>
        /// дата отправки
        /// </summary>
        public DateTime DateSent { get; set; }
        /// <summary>
        /// смещение временной зоны для отправителя сообщения 
        /// </summary>
        public int TimeOffset { get; set; }
        /// <summary>
        /// дата получения
        /// </summary>
        public DateTime DateImported { get; set; }
        /// <summary>
        /// смещение временной зоны для получателя сообщения 
        /// </summary>
        public int ImportedTimeOffset { get; set; }

        /// <summary>
        /// кол-во импортированных записей
        /// </summary>
        public List<countItem> Counts { get; set; }

        public string EMail { get; set; }

        public double FileSize { get; set; }

        public string UserName { get; set; }

        public string Phone { get; set; }

        public string Comments { get; set; }

        public ais7ExportStatus Status { get; set; }
    }

}
