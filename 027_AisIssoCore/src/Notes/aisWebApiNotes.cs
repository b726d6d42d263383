using AisSysUtils;
using System;

namespace AisIssoCore.Notes
{
    public class aisNote
    {
        /// <summary>
        /// ГУИД примечания
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Код ИССО
        /// </summary>
        public int CIsso { get; set; }

        /// <summary>
        /// Дата создания
        /// </summary>
        public DateTime CDate { get; set; }

        /// <summary>
        /// Дата изменения
        /// </summary>
        public DateTime MDate { get; set; }

        /// <summary>
        /// Код ответственного: пользователя если личное или подразделения если глобальное
        /// </summary>
        public int Owner { get; set; }

        /// <summary>
        /// Личное/Глобальное
        /// </summary>
        public bool Public { get; set; }

        /// <summary>
        /// Тема примечания
        /// </summary>
        public string Subject { get; set; }

        /// <summary>
        /// Текст примечания
        /// </summary>
        public string NoteText { get; set; }
    }

    public class aisWebApiNotes : aisBaseApiClient
    {
        protected override string controllerName 
        { 
            get => "notes"; 
        }

        /// <summary>
        /// Примечания по объекту
        /// </summary>
        /// <param name="cIsso">Код проверяемого объекта</param>
        /// <param name="userName">Пользователь для авторизации</param>
        /// <param name="password">Пароль</param>
        public class requestNotes
        {
            public int cIsso { get; set; }
            public string userName { get; set; }
            public string userPassword { get; set; }
        }

        public aisNote[] GetNotes(int cIsso, string userName, string password) => Post<requestNotes, aisNote[]>("GetNotes",
            new requestNotes()
            {
                cIsso = cIsso,
                userName = userName,
                userPassword = password
            });

        /// <summary>
        /// Запись примечания
        /// </summary>
        /// <param name="note">Пользовательский объект примечаний</param>
        /// <param name="userName">Пользователь для авторизации</param>
        /// <param name="password">Пароль</param>
        public class saveNote
        {
            public aisNote note { get; set; }
            public string userName { get; set; }
            public string userPassword { get; set; }
        }

        /// <summary>
        /// Удаление примечания
        /// </summary>
        /// <param name="note">Пользовательский объект примечаний</param>
        /// <param name="userName">Пользователь для авторизации</param>
        /// <param name="password">Пароль</param>
        public bool DeleteNote(aisNote note, string userName, string password) => Post<saveNote, bool>("DeleteNote",
            new saveNote()
            {
                note = note,
                userName = userName,
                userPassword = password
            });

        /// <summary>
        /// Создание/редактирование примечания
        /// </summary>
        /// <param name="note">Пользовательский объект примечаний</param>
        /// <param name="userName">Пользователь для авторизации</param>
        /// <param name="password">Пароль</param>
        /// <returns>Id примечания</returns>
        public Guid SaveNote(aisNote note, string userName, string password) => Post<saveNote, Guid>("PostNote",
            new saveNote()
            {
                note = note,
                userName = userName,
                userPassword = password
            });
    }
}
