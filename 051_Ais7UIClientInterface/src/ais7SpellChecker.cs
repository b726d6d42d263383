/*
 * Checks spelling by sending words to an online speller web service and rewrites the editor's
 * context menu with the service's suggestions. The base checker passes each word through
 * OnBeforeCheckWord, which stores it in thisWord, and then calls GetIgnoreListCore. That method
 * asks the service about each unseen word and puts correct words in the ignore list, so only
 * misspellings stay marked. A static cache shares ignored words between all instances. When a menu
 * opens, CalcError has already recorded the word under the cursor, and CheckInContainer swaps
 * stale suggestions for fresh ones whose handlers either ignore the word or replace it in the
 * edited text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AisLog;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.Utils.Serializing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraSpellChecker;
using DevExpress.XtraSpellChecker.Forms;
using DevExpress.XtraSpellChecker.Native;
using DevExpress.XtraSpellChecker.Strategies;
using System.Xml.Linq;
using System.Xml;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;

namespace Ais7UI.ClientInterface
{
	/// <summary>
	/// Контрол для проверки орфографии. Наследуется от лучшего контрола для подобного типа. Однако есть несколько отличий.
	/// Первое - Все что связано с языком возможно пустое, так как мы используем сервис яндекс, который умеет все делать очень лихо.
	/// Второе - Необходимо прокидывать это чудо во всю совместимость, чтоб она была у всех наш продуктов.
	/// </summary>
	public class ais7SpellChecker : DevExpress.XtraSpellChecker.SpellChecker, ISpellChecker
	{
		/// <summary>
		/// Words the service reported as wrong; a word found here is not sent to the service again.
		/// GetIgnoreListCore locks on this list itself.
		/// </summary>
		protected List<string> misList = new List<string>();
		protected System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("ru-RU");
		/// <summary>
		/// Per-instance list of words treated as correct; GetIgnoreListCore returns this same
		/// object to the base checker on every call.
		/// </summary>
		protected IgnoreList ignoreList = new IgnoreList();
		/// <summary>
		/// State of the last service request: a successful request after a network failure moves it
		/// to deleteIgnoreList, and any other success moves it to notWebError.
		/// </summary>
		protected yandexError yE = yandexError.notWebError;
		private bool lastCheckFailed;

		protected enum yandexError
		{
			webError = 1,  // При проверки произозошла ошибка связанная с доступом в сеть Интернет, прокси и тд
			notWebError = 2, // Ошибок нет, проверка выполнялась стандартно
			deleteIgnoreList = 3 // Ошибки при проверке были, но это касается с проблемой в кэше яндекса
		}

		public ais7SpellChecker()
			: base()
		{

		}

		[
		Category("SpellChecker"),
		XtraSerializableProperty(XtraSerializationVisibility.Content),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public CheckAsYouTypeOptions CheckAsYouTypeOptions
		{
			get { return base.CheckAsYouTypeOptions; }
		}

		[
		Browsable(false), 
		XtraSerializableProperty(XtraSerializationVisibility.Content), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public SpellingFormsManager FormsManager
		{
			get { return new SpellingFormsManager(this); }
		}

		public override UserLookAndFeel LookAndFeel
		{
			get
			{
				return base.LookAndFeel;
			}
		}

		public override OptionsSpelling OptionsSpelling
		{
			get
			{
				return base.OptionsSpelling;
			}
		}

		[Browsable(false), Category("SpellChecker")]
		public Dictionary<string, string> ChangeAllList { get; set; }

		/// <summary>
		/// Set by OnBeforeCheckWord so that GetIgnoreListCore, which takes no word parameter, knows
		/// which word to judge.
		/// </summary>
		protected string thisWord { get; set; }
		/// <summary>
		/// Word under the cursor as recorded by CalcError, or empty when there is no error there.
		/// The menu handlers insert suggestions for this word, ignore it or replace it.
		/// </summary>
		protected string wrongWordPoint { get; set; }
		/// <summary>
		/// Suggestions inserted into the menu on the last popup, kept so the next popup can find
		/// and remove them.
		/// </summary>
		protected SuggestionCollection sugCol { get; set; }
		/// <summary>
		/// Control last seen as checked; the click handler falls back to it when EditControl is
		/// null.
		/// </summary>
		protected Control eventControl { get; set; }

		protected override bool IsCheckAsYouTypeAndDialogMode
		{
			get
			{
				return base.IsCheckAsYouTypeAndDialogMode;
			}
		}

		protected override bool IsCheckAsYouTypeMode
		{
			get
			{
				return base.IsCheckAsYouTypeMode;
			}
		}

		protected override CheckAsYouTypeManager Manager
		{
			get
			{
				return base.Manager;
			}
		}

		protected override SpellCheckerMenuManager MenuManager
		{
			get
			{
				return base.MenuManager;
			}
		}

		protected override ContainerSearchStrategyBase ParentStrategy
		{
			get
			{
				return base.ParentStrategy;
			}
			set
			{
				base.ParentStrategy = value;
			}
		}

		protected WeakKeyDictionary<object, bool> ShowSpellCheckMenus
		{
			get { return new WeakKeyDictionary<object, bool>(); }
		}

		protected WeakKeyDictionary<object, OptionsSpelling> SpellCheckerOptions
		{
			get { return new WeakKeyDictionary<object, OptionsSpelling>(); }
		}

		[Category("SpellChecker")]
		protected override int SuggestionCount
		{
			get
			{
				return base.SuggestionCount;
			}
		}

		/// <summary>
		/// Проверка не является ли служба отключенной
		/// </summary>
		public bool SpellCheckBool
		{
			get
			{
				try
				{
					bool b;
					// A value that does not parse as a boolean yields false and switches the
					// service off; only an exception while reading the configuration yields true.
					bool.TryParse(AisConfig.aisConfig.keyValue("SpellChecker"), out b);
					return b;
				}
				catch
				{
					return true;
				}
			}
		}

		/// <summary>
		/// Функция перехватывает возвращение ошибок при просмотре текста
		/// </summary>
		/// <param name="p">Точка в контроле, где была обнаружена ошибка</param>
		/// <returns>Тип ошибок</returns>
		public override SpellCheckErrorBase CalcError(Point p)
		{
			// The base result is computed up to three times for the same point, and its WrongWord
			// is stored for the menu handlers.
			if (base.CalcError(p) != null)
				wrongWordPoint = base.CalcError(p).WrongWord;
			else
				wrongWordPoint = "";
			return base.CalcError(p);
		}

		/// <summary>
		/// Функция создает словарь, основанный на списке игнорирования вордовской проверки.
		/// </summary>
		/// <returns></returns>
		protected override IIgnoreList GetIgnoreListCore()
		{
			// Remembers the control being checked for the click handler, which uses it when
			// EditControl is null.
			if (CheckedControl != null)
				eventControl = CheckedControl;
			string temp = null;
			lock (misList)
			{
				// A word already known to be wrong skips every branch, so it stays out of the
				// ignore list and remains marked, and no new request is made.
				int thisWordIndex = misList.FindIndex(t => t == thisWord);
				if (thisWordIndex == -1)
				{
					// Words in the shared cache skip the service; the else branch below copies
					// them into this instance's list.
					if (!ais7SpellCheckerCache.InIgnoreList(thisWord))
					{
						bool ignore = ignoreList.Contains(thisWord);
						if (!ignore)
						{
							// A null result means the service found no error, the check is
							// switched off, or the request failed; the word is ignored unless the
							// request failed. With the service disabled, every word ends up ignored.
							temp = CheckTextTwo(thisWord);
							if (temp == null && !lastCheckFailed)
							{
								lock (ignoreList)
								{
									ignoreList.Add(thisWord);
								}
							}
							else if (temp != null)
								misList.Add(temp);
						}
						else
						{
							// A word already in this instance's list is shared through the cache
							// so other instances skip the request for it.
							ais7SpellCheckerCache.AddIgnoreWord(thisWord);
						}
					}
					else
					{
						bool ignore = ignoreList.Contains(thisWord);
						if (!ignore)
						{
							ignoreList.Add(thisWord);
						}
					}
				}
			}

			return ignoreList; // если надо показать диалог
		}

		/// <summary>
		/// Функция расшивающая контейнер. Так как не всегда почикму-то подтягивается контейнерный селлчекер
		/// </summary>
		/// <param name="e"></param>
		public void CheckInContainer(PopupMenuShowingEventArgs e)
		{
			// The ignore item sits right after the suggestions, so only the first SuggestionCount
			// + 1 items are searched, and either caption matches.
			for (int i = 0; i < SuggestionCount + 1; i++)
			{
				if (e.Menu.Items[i].Caption == "Пропустить вс&е" || e.Menu.Items[i].Caption == "Пропустить")
				{
					e.Menu.Items[i].Caption = "Пропустить";
					// The ignore action now also runs ais7SpellChecker_Click, which adds the word
					// to ignoreList and drops it from misList.
					e.Menu.Items[i].Click += new System.EventHandler(ais7SpellChecker_Click);
					break;
				}
			}
			for (int i = 0; i < e.Menu.Items.Count; i++)
			{
				if (e.Menu.Items[i].Caption == "Проверить орфографию")
				{
					// The only added effect is a notice when the service is switched off in the
					// configuration.
					e.Menu.Items[i].Click += new System.EventHandler(this.ais7SpellChecker_SpellCheckClick);
					break;
				}
			}
			if ((wrongWordPoint != "") && (wrongWordPoint != null))
			{
				// Suggestions from the previous popup are removed before new ones are added. The
				// first old suggestion is found by caption, and sugCol.Count items are removed at
				// that index because they were inserted together; three old suggestions found at
				// index 0 remove items 0, 1 and 2.
				if (sugCol != null)
				{
					if (sugCol.Count != 0)
					{
						SuggestionCollection col = GetSuggestions(wrongWordPoint);
						if (col.Count != 0)
						{
							if (e.Menu.Items[0].GetType() == typeof(DXMenuItem))
								e.Menu.Items.RemoveAt(0);
						}
						for (int i = 0; i < e.Menu.Items.Count; i++)
						{
							if (sugCol[0].Suggestion == e.Menu.Items[i].Caption)
							{
								for (int j = 0; j < sugCol.Count; j++)
									e.Menu.Items.RemoveAt(i);
								break;
							}
						}
					}
					else
					{
						SuggestionCollection col = GetSuggestions(wrongWordPoint);
						if (col.Count != 0)
							e.Menu.Items.RemoveAt(0);
					}
				}
				// This is another request to the service for the same word; its result is kept in
				// sugCol for the next popup.
				sugCol = GetSuggestions(wrongWordPoint);
				if (sugCol.Count != 0)
				{
					// The placeholder shown when there are no suggestions is looked for only among
					// the first three items.
					for (int i = 0; i < 3; i++)
					{
						if (e.Menu.Items[i].Caption == "(нет вариантов)")
						{
							e.Menu.Items.RemoveAt(i);
							break;
						}
					}
					// Each suggestion is inserted at its own index from the top, so the service's
					// first suggestion becomes the first menu item, and a click on it replaces the
					// word.
					for (int i = 0; i < sugCol.Count; i++)
					{
						e.Menu.Items.Insert(i, new DXMenuItem(sugCol[i].Suggestion));
						e.Menu.Items[i].Click += new System.EventHandler(ais7SpellChecker_Click);
					}
				}
			}
			else
			{
				if (sugCol != null)
				{
					// With no wrong word under the cursor, plain menu items that still show the
					// last suggestions are removed from the positions those occupied, walking
					// backwards so that removals do not shift the indices still to visit.
					for (int i = Math.Min(sugCol.Count, e.Menu.Items.Count) - 1; i >= 0; i--)
					{
						if (e.Menu.Items[i].GetType() == typeof(DXMenuItem) && e.Menu.Items[i].Caption == sugCol[i].Suggestion)
							e.Menu.Items.RemoveAt(i);
					}
				}
			}	
		}

		/// <summary>
		/// Данная функция отрабатывает перед контекстным меню и на ее основе формируется меню.
		/// </summary>
		/// <param name="e"></param>
		protected override void RaisePopupMenuShowing(PopupMenuShowingEventArgs e)
		{
			// When the checked control lacks focus, plain items at the top are removed instead of
			// adding suggestions; with no checked control, the container path is always used.
			if (CheckedControl != null)
			{
				if (CheckedControl.ContainsFocus)
					CheckInContainer(e);
				else
				{
					if (e.Menu.Items[0].GetType() == typeof(DXMenuItem))
					{
						for (int i = Math.Min(SuggestionCount, e.Menu.Items.Count) - 1; i >= 0; i--)
						{
							if (e.Menu.Items[i].GetType() == typeof(DXMenuItem))
								e.Menu.Items.RemoveAt(i);
						}
					}
				}
			}
			else
				CheckInContainer(e);
			// The base call runs after the menu is rewritten, so the event is raised with the
			// edited menu.
			base.RaisePopupMenuShowing(e);
		}

		private void ais7SpellChecker_SpellCheckClick(object sender, EventArgs e)
		{
			if (!SpellCheckBool)
				MessageBox.Show("Служба проверки орфографии отключена", "Служба отключена", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		public override void Check(Control editControl)
		{
			// Stored before the base check so that the click handlers have a target control.
			EditControl = editControl;
			base.Check(editControl);
		}

		private void ais7SpellChecker_Click(object sender, EventArgs e)
		{
			// Picks the control whose text will change. EditControl is kept when it is set, is
			// taken from eventControl when only that is set, and is replaced by
			// ParentContainer when both are null.
			if (EditControl != null)
			{
				if (eventControl != null)
					eventControl = EditControl;
				else
					eventControl = EditControl;
			}
			else
			{
				if (eventControl != null)
					EditControl = eventControl;
				else
					EditControl = ParentContainer;
			}
			// The caption tells the two actions apart: the ignore item adds the word to ignoreList
			// and drops it from misList. Any other caption is a suggestion, and Regex.Replace
			// substitutes it for every whole-word occurrence of the word in the control's text.
			if ((sender as DXMenuItem).Caption == "Пропустить")
			{
				lock (ignoreList)
				{
					ignoreList.Add(wrongWordPoint);
				}
				misList.RemoveAll(t => t == wrongWordPoint);
			}
			else
				EditControl.Text = Regex.Replace(EditControl.Text, @"(?<!\w)" + Regex.Escape(wrongWordPoint) + @"(?!\w)", m => (sender as DXMenuItem).Caption);
		}

		/// <summary>
		/// Функция проверки слова. Возвращает слово с ошибкой. Если его нет, то NULL
		/// </summary>
		/// <param name="text">Слово, которое нужно проверить</param>
		/// <returns>Слово с ошибкой или NULL, если ошибки нет</returns>
		public string CheckTextTwo(string text)
		{
			string miss = null;
			lastCheckFailed = false;
			// Spaces become plus signs to form the query string; the positions the service reports
			// are then read against this encoded text.
			text = text.Replace(' ', '+');
			if (SpellCheckBool)
			{
				try
				{
					// Every call makes a synchronous web request and waits for the XML reply.
					System.Xml.Linq.XDocument doc = LoadSpellerResponse("http://speller.yandex.net/services/spellservice/checkText?text=" + text);
					if (yE == yandexError.webError)
						yE = yandexError.deleteIgnoreList;
					else
						yE = yandexError.notWebError;
					System.Xml.XmlDocument xmldocTwo = ToXmlDocument(doc);
					// Each error element carries pos and len, so pos 4 with len 3 takes characters
					// 4 to 6. The loop keeps only the last error, so a text with several wrong
					// words returns one of them.
					foreach (XmlNode errorNode in xmldocTwo.SelectNodes("//error"))
					{
						XmlElement xmlelementError = (XmlElement)errorNode;
						miss = text.Substring(Convert.ToInt32(xmlelementError.GetAttribute("pos")), Convert.ToInt32(xmlelementError.GetAttribute("len")));
					}
					return miss;
				}
				catch (Exception ex)
				{
					// A failure whose message names the speller host marks a network error. Any
					// failure is logged and flagged in lastCheckFailed, so GetIgnoreListCore
					// leaves the word out of the ignore list and checks it again later.
					lastCheckFailed = true;
					if (ex.Message.Contains("speller.yandex.net"))
						yE = yandexError.webError;
					AisLog.aisLogger.Write("При выполнении запроса к YandexSpeller произошла ошибка " + ex.Message, aisLogItemType.ERROR, aisLogVerbosity.LOW);
					return null;
				}
			}
			else
				return null;
		}

		/// <summary>
		/// Функция загрузки вариантов замены слова с ошибкой
		/// </summary>
		/// <param name="word">Слово с ошибкой</param>
		/// <returns>Коллекция замен</returns>
		public override SuggestionCollection GetSuggestions(string word)
		{
			SuggestionCollection col = new SuggestionCollection();
			if (SpellCheckBool)
			{
				try
				{
					System.Xml.Linq.XDocument doc = LoadSpellerResponse("http://speller.yandex.net/services/spellservice/checkText?text=" + word);
					if (yE == yandexError.webError)
						yE = yandexError.deleteIgnoreList;
					else
						yE = yandexError.notWebError;
					System.Xml.XmlDocument xmldocTwo = ToXmlDocument(doc);
					// Each s element holds a suggestion; its text is also split on tabs and empty
					// pieces are dropped, and every suggestion gets the same rank of 1.
					foreach (XmlNode errorNode in xmldocTwo.SelectNodes("//s"))
					{
						XmlElement xmlelementError = (XmlElement)errorNode;
						string[] strTemp = xmlelementError.InnerText.Split('\t');
						foreach (string stringTemp in strTemp)
						{
							if (stringTemp != "")
								col.Add(new SuggestionBase(stringTemp, 1));
						}
					}
					return col;
				}
				catch (Exception ex)
				{
					if (ex.Message.Contains("speller.yandex.net"))
						yE = yandexError.webError;
					AisLog.aisLogger.Write("При выполнении запроса к YandexSpeller произошла ошибка " + ex.Message, aisLogItemType.ERROR, aisLogVerbosity.LOW);
					// On failure the collection is still returned, empty or partly filled, so
					// callers never get null.
					return col;
				}
			}
			else
				return col;
		}

		private static XDocument LoadSpellerResponse(string url)
		{
			XmlReaderSettings settings = new XmlReaderSettings();
			// With DTDs prohibited, a response that contains one throws, and the callers catch and
			// log the exception.
			settings.DtdProcessing = DtdProcessing.Prohibit;
			using (XmlReader reader = XmlReader.Create(url, settings))
			{
				return XDocument.Load(reader);
			}
		}

		private static XmlDocument ToXmlDocument(XDocument xDocument)
		{
			// The parsed document is converted so that callers can query it with XPath through
			// SelectNodes.
			XmlDocument xmlDocument = new XmlDocument();
			using (XmlReader xmlReader = xDocument.CreateReader())
			{
				xmlDocument.Load(xmlReader);
			}
			return xmlDocument;
		}

		protected override IIgnoreList CreateDefaultIgnoreList()
		{
			return base.CreateDefaultIgnoreList();
		}

		protected override IIgnoreList CreateIgnoreList()
		{
			// Records the current EditControl and hands the base class a new empty list; the list
			// consulted during checks is ignoreList, returned by GetIgnoreListCore.
			eventControl = EditControl;
			return new DevExpress.XtraSpellChecker.IgnoreList();
		}

		protected override IIgnoreList GetIgnoreListCore(object control)
		{
			// The control argument is not used, so every control shares this instance's
			// ignoreList.
			return GetIgnoreListCore();
		}

		protected override void OnBeforeCheckWord(BeforeCheckWordEventArgs e)
		{
			// Saves the word for GetIgnoreListCore, which has no parameter for it.
			thisWord = e.Word;
			base.OnBeforeCheckWord(e);
		}

		protected override void DoBeforeCheck()
		{
			base.DoBeforeCheck();
		}
	}

	/// <summary>
	/// Клас добавляет кэширование для всей библиотеки. Чтоб слова не проверялись по много раз
	/// </summary>
	public abstract class ais7SpellCheckerCache
	{
		/// <summary>
		/// Static, so it lives for the whole process and is shared by every checker; it has no lock
		/// of its own, and Contains scans it linearly.
		/// </summary>
		static List<string> cacheIgnoreList = new List<string>();

		public static void AddIgnoreWord(string word)
		{
			// Words are appended without a duplicate check.
			cacheIgnoreList.Add(word);
		}

		/// <summary>
		/// Проверка того, что слова нет в списке игнорирования. Уменьшает количество обращений к серверу который тормозит
		/// </summary>
		/// <param name="word"></param>
		/// <returns></returns>
		public static bool InIgnoreList(string word)
		{
			if (cacheIgnoreList.Contains(word))
				return true;
			else
				return false;
		}
	}
}
