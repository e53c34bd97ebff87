/*
 * Loads an INI-style .lng language file into lowercase-keyed maps, one of global texts and one per
 * form section, and applies them to Windows Forms controls by name. Init checks the [version]
 * section, reads the main section's comma-separated lists of subsections through ReadSection, and
 * then merges a sibling override file whose extension ends in '_'. InitEx chooses which file to
 * load from Globals settings, or by language id through GetAvailableLangs. LocalizeForm reloads
 * the file if its write time changed, walks the control tree applying text and geometry keys, and
 * can dump the form as an editable .lng template.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

namespace SendLaterHelper
{
	/// <summary>
	/// Holds one loaded language file. Done resets every state field, and Init fills them only
	/// after all sections have been read, so a failed load leaves m_mapGlobals null and the indexer
	/// returns the key itself.
	/// </summary>
	public class Lang
	{
		// ------------------
		// members

		private const string dbgMODULENAME = "Lang";
		/// начало строки комментариев
		private const string STR_COMMENTS = @";'";
		/// сигнатура файла в секции [version]
		private const string STR_SIGNATURE = "braveBex.LangLngFile";
		/// обязательные секции
		private const string SECTION_VERSION = "version";
		/// обязательные параметры
		private const string PARAM_SIGNATURE = "signature";
		private const string PARAM_LANG_ID = "langid";
		private const string PARAM_LANG_NAME = "lang";
		/// ссылки на секции с текстами (разделенные запятыми)
		private const string PARAM_FORMS = "forms";
		/// <summary>
		/// Key in the main section whose value is a comma-separated list of subsection suffixes;
		/// each suffix is read as [Main.suffix] into the single globals map.
		/// </summary>
		private const string PARAM_GLOBAL = "globals";
		/// спец. параметры
		private const string PARAM_DUMP_FORMS = "dumpforms";

		/// соответствия "ключ"->"текст" из секции текстов
		private Dictionary<string , string> m_mapGlobals;
		/// для текстов на формах. соответствия ключ(имени_формы)->(соответствия "ключ"->"текст" из секции формы)
		private Dictionary<string, Dictionary<string, string>> m_mapmapForms;

		/// открытый файл
		private string m_filename;

		/// прочитанные из файла параметры
		private string m_langID;
		private string m_langName;

		/// <summary>
		/// Main section name passed to Init, kept so that LocalizeForm can reload the file and
		/// DumpForm can write the header [Main.FormName].
		/// </summary>
		private string m_MainSection;

		/// last modification time
		private DateTime m_dtLMT;

		/// дампим формы (и в какие части дампить)
		private EDumpForm m_eDumpForms;

		/// для поиска комментариев
		private char[] m_arComments;


		// ------------------
		// types

		public class TLang
		{
			/// <summary>
			/// sNameExt is the bare file name with its extension, as returned by Path.GetFileName;
			/// InitEx joins it to the directory.
			/// </summary>
			public string sLangID;
			public string sLangName;
			public string sNameExt;

			public TLang(string sLangID_, string sLangName_, string sNameExt_)
			{
				sLangID = sLangID_;
				sLangName = sLangName_;
				sNameExt = sNameExt_;
			}
		}

		/// <summary>
		/// Values match the integers accepted by the dumpforms key: 1 writes texts plus sizes,
		/// bounds and type comments, 2 writes all texts, and 3 writes only non-empty texts.
		/// </summary>
		public enum EDumpForm : int
		{
			dumpNull = 0,
			dumpAll = 1,
			dumpTexts = 2,
			dumpNotEmptyTexts = 3,
		}


		// ------------------
		// properties

		public string this[string sLID, params object[] args]
		{
			// Looks up sLID, lowercased, in the globals map; with arguments the text goes through
			// sprintf1, without them only through sprintf2. A missing key throws
			// KeyNotFoundException, which is caught and reported, and the key is returned instead.
			// Example: text "Sent %d of %s" with args (3, "all") gives "Sent 3 of all".
			get
			{
				if(m_mapGlobals == null)
				{
					return sLID;	// если файл не открыт или отсутствуют глобальные константы - возвращаем исходный текст
				}

				try
				{
					string strResult = m_mapGlobals[sLID.ToLower()];
					
					// This is true only when args has at least one element, because an empty
					// params array has an upper bound of -1.
					if(args.GetUpperBound(0) >= args.GetLowerBound(0))
					{
						strResult = sprintf1(strResult, args);
					}
					else
					{
						strResult = sprintf2(strResult);
					}

					return strResult;
				}
				catch(Exception ex)
				{
					Globals.errLogger(Lang.dbgMODULENAME + ".[]", ex, sLID);
					return sLID;
				}
			}
		}

		public string Filename { get { return m_filename; } }
		public string LangID { get { return m_langID; } }
		public string LangName { get { return m_langName; } }

		// -------------------
		// member functions

		private void Done()
		{
			// Init calls this first, so an early false return never leaves half of a previous file
			// in place.
			m_mapGlobals = null;

			m_mapmapForms = null;

			m_filename = "";
			m_langID = "";
			m_langName = "";

			m_MainSection = "";

			m_dtLMT = DateTime.MinValue;

			m_eDumpForms = EDumpForm.dumpNull;

			m_arComments = STR_COMMENTS.ToCharArray();
		}

		/// <summary>
		/// The maps are built in locals and assigned to fields only after every section has loaded.
		/// The steps run in a fixed order: check the [version] signature, read the main section,
		/// merge the global subsections into one map, then read one map per form subsection.
		/// </summary>
		public bool Init(string sFilename, string sMainSection)
		{
			bool bResult = false;
			Dictionary<string, string> map=null;
			Dictionary<string, Dictionary<string, string>> mapOfForms=null;
			Dictionary<string , string> mapVersion;
			string strSignature="", strLangID="", strLang="";

			try
			{
				// инициализируемся
				Done();

				// читаем секцию версии и проверяем ее
				mapVersion = ReadSection(sFilename, SECTION_VERSION);
				// ReadSection returns null when the section is absent, or when a malformed header
				// is met before the section ends.
				if(mapVersion == null)
				{
					Globals.errLogger(dbgMODULENAME + ".Init", 0, "file \"" + sFilename + "\" has no version section");
					return false;
				}

				if(mapVersion.ContainsKey(PARAM_SIGNATURE))
					strSignature = mapVersion[PARAM_SIGNATURE];
				if(mapVersion.ContainsKey(PARAM_LANG_ID))
					strLangID = mapVersion[PARAM_LANG_ID];
				if(mapVersion.ContainsKey(PARAM_LANG_NAME))
					strLang = mapVersion[PARAM_LANG_NAME];

				// The signature must match exactly, because string.Compare is called here without
				// ignoreCase; langid and lang must be non-empty. A key that is absent leaves the
				// empty string and fails this test.
				if(0 != string.Compare(strSignature, STR_SIGNATURE) || strLangID.Length == 0 || strLang.Length == 0)
				{
					Globals.errLogger(dbgMODULENAME + ".Init", 0, sprintf1("file \"%s\" has no(or wrong) signature or lang or langid in [version] section", sFilename));
					return false;
				}

				// читаем главную смешанную секцию
				mapVersion = ReadSection(sFilename, sMainSection);
				if(mapVersion == null)
				{
					Globals.errLogger(dbgMODULENAME + ".Init", 0, sprintf1("file \"%s\" has no [%s] section", sFilename, sMainSection));
					return false;
				}

				string strGlobals = (mapVersion.ContainsKey(PARAM_GLOBAL) ? mapVersion[PARAM_GLOBAL] : "");
				// An empty globals list is reported but does not stop the load. m_mapGlobals then
				// becomes an empty map, so every indexer lookup falls back to returning its key.
				if(strGlobals.Length == 0)
				{
					// пустая секция глобальных констант - такое мож быть если имеем файлы доп текстов - для плагинов
					Globals.errLogger(dbgMODULENAME + ".Init", 0, sprintf1("file \"%s\" has no (or empty) [%s].texts", sFilename, sMainSection));
				}

				string strForms = (mapVersion.ContainsKey(PARAM_FORMS) ? mapVersion[PARAM_FORMS] : "");
				if(strForms.Length == 0)
				{
					// пустая секция форм - такое мож быть если имеем файлы доп текстов - для плагинов
					Globals.warLogger(dbgMODULENAME + ".Init", sprintf1("file \"%s\" has no (or empty) [%s].forms", sFilename, sMainSection));
				}

				// специальные параметры
				m_eDumpForms = EDumpForm.dumpNull;
				if(mapVersion.ContainsKey(PARAM_DUMP_FORMS))
				{
					string strDumpFormsMode = mapVersion[PARAM_DUMP_FORMS];
					int nDumpFormsModeValue;
					// Only 1, 2 or 3 turn dumping on. Any other value, including 0 or text that is
					// not an integer, leaves dumping off without a message.
					if(strDumpFormsMode.Length > 0 && int.TryParse(strDumpFormsMode, out nDumpFormsModeValue) && (nDumpFormsModeValue == (int)EDumpForm.dumpAll || nDumpFormsModeValue == (int)EDumpForm.dumpTexts || nDumpFormsModeValue == (int)EDumpForm.dumpNotEmptyTexts))
					{
						m_eDumpForms = (EDumpForm)nDumpFormsModeValue;

						Globals.warLogger(dbgMODULENAME + ".Init", "The forms will be dumped when they will appear");
					}
				}

				map = new Dictionary<string, string>();
				// читаем таблицу глобальных констант
				if(strGlobals.Length > 0)
				{
					// Every global subsection feeds the same map, so a key repeated in a later
					// subsection is reported by ReadSection and the first value is kept. Example:
					// globals = "main, extra" reads [Main.main] and then [Main.extra].
					string[] arGlobals = strGlobals.Split(",".ToCharArray());
					foreach(string strGlobal in arGlobals)
					{
						string strSection = strGlobal.Trim();
						// An empty item, as in "a,,b" or a trailing comma, fails the whole load.
						if(strSection.Length == 0)
						{
							Globals.errLogger(dbgMODULENAME + ".Init", 0, sprintf1("file \"%s\" has error in [%s].texts", sFilename, sMainSection));
							return false;
						}

						// The listed subsection must exist and parse without header errors,
						// otherwise the whole load fails.
						if(false == ReadSection(sFilename, sMainSection + "." + strSection, map))
						{
							Globals.errLogger(dbgMODULENAME + ".Init", 0, sprintf1("Error readig section [%s] in file \"%s\"", sMainSection + "." + strSection, sFilename));
							return false;
						}
					} // foreach(globals)
				} // if(len>0)

				mapOfForms = new Dictionary<string, Dictionary<string, string>>();
				// читаем таблицы текстов для юзерфрендли-форм
				if(strForms.Length > 0)
				{
					string[] arForms = strForms.Split(",".ToCharArray());
					foreach(string strForm in arForms)
					{
						string strSection = strForm.Trim();
						if(strSection.Length == 0)
						{
							Globals.errLogger(dbgMODULENAME + ".Init", 0, sprintf1("file \"%s\" has error in [%s].forms", sFilename, sMainSection));
							return false;
						}

						mapVersion = ReadSection(sFilename, sMainSection + "." + strSection);
						if(mapVersion == null)
						{
							Globals.errLogger(dbgMODULENAME + ".Init", 0, sprintf1("Error readig section [%s] in file //%s//", sMainSection + "." + strSection, sFilename));
							return false;
						}

						// Form maps are keyed by the lowercase suffix, which LocalizeForm matches
						// against the lowercased form Name. A repeated suffix makes Add throw, and
						// the outer catch turns that into a failed load.
						mapOfForms.Add(strSection.ToLower(), mapVersion);
					}
				} // if(len>0)

				m_mapGlobals = map;
				m_mapmapForms = mapOfForms;

				
				m_filename = sFilename;
				m_langID = strLangID;
				m_langName = strLang;

				m_MainSection = sMainSection;

				// The write time is stored so that LocalizeForm can detect later edits and reload.
				m_dtLMT = GetLMT(m_filename);


				// bResult is set before the override step, so failing to load the override file
				// does not fail this load.
				bResult = true;

				// спец. дополнение - замена/переопределение текстов из языкового файла
				Lang map3 = null;
				string strNameExt_ = Path.GetExtension(sFilename);
				// The override file is the same path with '_' added to the extension, so ru.lng
				// pairs with ru.lng_. The trailing-underscore test stops the override's own Init
				// from looking for ru.lng__.
				if(!string.IsNullOrEmpty(strNameExt_) && (strNameExt_[strNameExt_.Length - 1] != '_'))
				{
					strNameExt_ = Path.GetDirectoryName(sFilename) + "\\" + Path.GetFileNameWithoutExtension(sFilename) + strNameExt_ + "_";
					if(File.Exists(strNameExt_))
					{
						map3 = new Lang();
						if(!map3.Init(strNameExt_, sMainSection))
							map3 = null;
						// The override is used only when its langid equals the loaded one exactly,
						// because the comparison is case-sensitive.
						if(map3 != null && 0 != string.Compare(LangID, map3.LangID))
						{
							Globals.errLogger(dbgMODULENAME + ".Init", 0, "LangPlus.LangID(" + map3.LangID + ") != LangID(" + LangID + ")");
							map3 = null;
						}
					}
				}
				Dictionary<string, string> map_src;

				// Override globals replace keys of the same name. An override form is added whole
				// when it is new; otherwise its keys replace or extend the existing form map one
				// entry at a time.
				if(map3 != null)
				{
					foreach(KeyValuePair<string, string> kvp in map3.m_mapGlobals)
					{
						if(m_mapGlobals.ContainsKey(kvp.Key))
							m_mapGlobals.Remove(kvp.Key);
						m_mapGlobals.Add(kvp.Key, kvp.Value);
					}

					foreach(KeyValuePair<string, Dictionary<string, string>> kvp in map3.m_mapmapForms)
					{
						if(!m_mapmapForms.ContainsKey(kvp.Key))
						{
							m_mapmapForms.Add(kvp.Key, kvp.Value);
							continue;
						}
						map_src = m_mapmapForms[kvp.Key];
						foreach(KeyValuePair<string, string> kvp2 in kvp.Value)
						{
							if(map_src.ContainsKey(kvp2.Key))
								map_src.Remove(kvp2.Key);
							map_src.Add(kvp2.Key, kvp2.Value);
						}
					}
				}

			} // try(внешний)
			catch(Exception ex)
			{
				Globals.errLogger(dbgMODULENAME + ".Init", ex);
				// Clears any fields that were partly assigned, so the instance reads as not
				// loaded.
				Done();
			}

			return bResult;
		} // Init

		/// <summary>
		/// Uses the stored file name if there is one; otherwise it takes the first .lng in sDir
		/// whose langid equals the stored id, which defaults to "EN". If the stored file fails to
		/// load, or its langid differs ignoring case, that name is excluded and the loop runs once
		/// more through the langid search. A search that finds or loads nothing returns false.
		/// </summary>
		public bool InitEx(string sDir, string sMainSection)
		{
			// реально ф-ция ниче больше не делает - только вызывает Init + пробует открыть файл, указанный в параметрах

			try
			{
				bool bContinueFindLngFile;
				string strRegLangID;
				string strRegLngFilename;
				string sIgnoreLng = null;
				List<TLang> arAvailiableLanguages;

				bContinueFindLngFile = false;

				strRegLangID = Globals.RegLangID;
				if(string.IsNullOrEmpty(strRegLangID))
				{
					// The default id is also assigned back to Globals.RegLangID.
					strRegLangID = "EN";
					Globals.RegLangID = strRegLangID;
				}

				strRegLngFilename = Globals.RegLangFilename;

				do
				{
					bContinueFindLngFile = false;

					// если имя языкового файла не задано - временно установим его в соответствии с langid в локалфайле
					if(string.IsNullOrEmpty(strRegLngFilename))
					{
						// установим язык в соответствии с langid в локалфайле
						arAvailiableLanguages = GetAvailableLangs(sDir, sIgnoreLng);
						// The langid match is exact and case-sensitive, and the first match in the
						// list returned by GetAvailableLangs wins.
						foreach(TLang item in arAvailiableLanguages)
						{
							if(item.sLangID == strRegLangID)
							{
								strRegLngFilename = item.sNameExt;
								break;
							}
						}

						if(string.IsNullOrEmpty(strRegLngFilename))
						{
							Globals.errLogger("Lang.InitEx", 0, "Cant find lang file by langID = " + strRegLangID);
							return false;
						}

						// пробуем открыть нужный языковый файл
						if(false == Init(sDir + "\\" + strRegLngFilename, sMainSection))
						{
							// A file found by langid that then fails to load gets no further
							// fallback, and its name is not stored.
							strRegLngFilename = "";
							return false;
						}

						// прикрепляем к нему
						Globals.RegLangFilename = strRegLngFilename;
					}
					else
					{
						// пробуем открыть нужный языковый файл
						if(false == Init(sDir + "\\" + strRegLngFilename, sMainSection))
						{
							// отмечаем для повтороной попытки открыть язфайл (для найденного по langID, либо для дефолтного
							sIgnoreLng = strRegLngFilename;
							// The failed name goes into sIgnoreLng so GetAvailableLangs skips it
							// on the next pass. Clearing the name sends the next iteration down
							// the langid search.
							strRegLngFilename = "";
							bContinueFindLngFile = true;
						}

						// если непустые и открылись, то
						else if(0 != string.Compare(LangID, strRegLangID, true))
						{
							// проверяем - если различается

							// отмечаем для повтороной попытки открыть язфайл (для найденного по langID, либо для дефолтного
							sIgnoreLng = strRegLngFilename;
							strRegLngFilename = "";
							// Drops the loaded file whose langid disagrees with the stored id, so
							// a search that fails afterwards leaves nothing loaded.
							Done();

							bContinueFindLngFile = true;
						}
					}
				} while(bContinueFindLngFile);

				return true;
			}
			catch(Exception ex)
			{
				Globals.errLogger("Lang.InitEx", ex);
				return false;
			}
		} // InitEx

		static public List<TLang> GetAvailableLangs(string sDir)
		{
			return GetAvailableLangs(sDir, null/*sIgnoreNameExt*/);
		}

		/// <summary>
		/// Returns one TLang per *.lng file whose [version] section has the exact signature and a
		/// non-empty langid and lang; invalid files are reported and skipped. It returns null
		/// rather than an empty list when nothing qualifies or the directory cannot be read.
		/// </summary>
		static public List<Lang.TLang> GetAvailableLangs(string sDir, string sIgnoreNameExt)
		{
			string[] files = null;
			List<TLang> list = new List<TLang>();

			try
			{
				// найдем все имена lng-файлов
				files = Directory.GetFiles(sDir, "*.lng");
				if(files == null)
				{
					return null;
				}
				
				int n;
				string strExt,  strName;
				Dictionary<string, string> map = null;
				string strSignature, strLangID, strLang;
				for(n = 0;n < files.Length;++n)
				{
					strExt = Path.GetExtension(files[n]);
					strName = Path.GetFileName(files[n]);

					map = null;
					strSignature = strLangID = strLang = null;

					// On Windows a three-letter extension pattern such as *.lng also matches
					// longer extensions, so .lng_ override files are excluded here. The ignored
					// name is compared with the bare file name, ignoring case.
					if(0 != string.Compare(strExt, ".lng_", true) && (string.IsNullOrEmpty(sIgnoreNameExt) || 0 != string.Compare(sIgnoreNameExt, strName, true)))
					{
						/// пробуем открыть
						map = ReadSection(files[n], SECTION_VERSION);
						if(map == null)
						{
							Globals.errLogger(Lang.dbgMODULENAME + ".GetAvailableLangs", 0, "file \"" + files[n] + "\" has no version section");
							continue;
						}

						if(map.ContainsKey(PARAM_SIGNATURE))
							strSignature = map[PARAM_SIGNATURE];
						if(map.ContainsKey(PARAM_LANG_ID))
							strLangID = map[PARAM_LANG_ID];
						if(map.ContainsKey(PARAM_LANG_NAME))
							strLang = map[PARAM_LANG_NAME];
						if(string.IsNullOrEmpty(strSignature) || 0 != string.Compare(strSignature, Lang.STR_SIGNATURE) || string.IsNullOrEmpty(strLangID) || string.IsNullOrEmpty(strLang))
						{
							Globals.errLogger(Lang.dbgMODULENAME + ".GetAvailableLangs", 0, sprintf1("file \"%s\" has no(or wrong) signature or lang or langid in [version] section", files[n]));
							continue;
						}

						/// положим в список
						list.Add(new TLang(strLangID, strLang, strName));
					}
				}
			}
			catch(Exception ex)
			{
				Globals.errLogger(Lang.dbgMODULENAME + ".GetAvailableLangs", ex);
			}

			if(list.Count == 0)
				return null;

			return list;
		}


		/// returns map of (param_name)->(param_value), если секция не открылась - возвращает null
		static private Dictionary<string, string> ReadSection(string sFilename, string sFindSection)
		{
			// Null means the section was not found, or that a header error stopped the parse.
			Dictionary<string, string> map = new Dictionary<string,string>();
			if(!ReadSection(sFilename, sFindSection, map))
				return null;
			return map;
		}

		/// <summary>
		/// Scans the file from the top for a header that matches sFindSection ignoring case, and
		/// adds that section's key=value lines to map until the next header. It returns true only
		/// if the section was found. Header faults (no ']', an empty name, or a tail that is not a
		/// comment) return false even when they lie before the target or on the header that ends
		/// it. Faulty value lines are reported and skipped.
		/// </summary>
		static private bool ReadSection(string sFilename, string sFindSection, Dictionary<string, string> map)
		{
			bool bResult = false;
			StreamReader strmFile = null;
			try
			{
				bool bInSection = false;
				int nLine = 0;

				strmFile = new StreamReader(sFilename);
				while(!strmFile.EndOfStream)
				{
					string strLine = strmFile.ReadLine();

					// Lines are trimmed first, so indentation is ignored and a line whose first
					// non-blank character is ';' or an apostrophe is a comment.
					strLine = strLine.Trim();
					++nLine;

					// пустая и комментарии - пропускаем, иначе - либо секция, либо переменная. чужих - игнорируем
					if(strLine.Length == 0 || Lang.STR_COMMENTS.IndexOf(strLine[0]) != -1)
						continue;

					// секция
					if(strLine[0] == '[')
					{
						// проверка на конец дробной скобки [Section] (отделить заодно секцию и хвост)
						int nEndBrace = strLine.IndexOf(']');
						if(nEndBrace == -1)
						{
							Globals.errLogger("Lang.ReadSection", 0, string.Format("symbol \"]\" is absent, line = {0}, file = \"{1}\"", nLine, sFilename));
							return bResult;
						}

						// проверка не пустое ли имя (это вызывает подозрения)
						string strSectionName = strLine.Substring(1,nEndBrace-1).Trim();
						if(strSectionName.Length == 0)
						{
							Globals.errLogger("Lang.ReadSection", 0, string.Format("empty section name, line - {0}, file = \"{1}\"", nLine, sFilename));
							return bResult;
						}

						// отрезанный хвост трогать пока не будем, последим, чтобы он был из пробелов или комментарий - ERROR иначе
						strLine = strLine.Substring(nEndBrace+1).Trim();
						// A tail after ']' is allowed only if it starts a comment, for example
						// "[main] ; note".
						if(strLine.Length != 0 && Lang.STR_COMMENTS.IndexOf(strLine[0]) == -1)
						{
							Globals.errLogger("Lang.ReadSection", 0, string.Format("\"{0}\" is not the comment, line - {1}, file = \"{2}\"", strLine, nLine, sFilename));
							return bResult;
						}

						// если уже в искомой - выходим из цикла, иначе - проверяем на совпадение и уходим на след. итерацию
						if(bInSection)
							break;
						// A header reached while already inside the target ends the read;
						// otherwise a name match ignoring case starts collecting. Example:
						// sFindSection "Main.Globals" matches "[main.globals]".
						if(0 == string.Compare(strSectionName, sFindSection, true))
							bInSection = true;

						continue;
					} // if(секция)

					// переменные (могут быть только внутри нужной секции)
					if(!bInSection)
						continue;

					// ищем знак =
					int nEqualSign = strLine.IndexOf('=');
					// Inside the target section, a line without '=' is reported and skipped and
					// does not fail the section.
					if(nEqualSign == -1)
					{
						Globals.errLogger("Lang.ReadSection", 0, sprintf1("symbol \"=\" is absent, line = %d, file = \"%s\"", nLine, sFilename));
						continue;
					}

					// ключ вплоть до знака равенства и выше
					string strName = strLine.Substring(0,nEqualSign).Trim();
					if(strName.Length == 0)
					{
						Globals.errLogger("Lang.ReadSection", 0, sprintf1("Const's name does not exist, line - %d, file = \"%s\"", nLine, sFilename));
						continue;
					}
					// значение
					string strValue = strLine.Substring(nEqualSign+1).Trim();
					// убирем комментарии из значения переменной
					strValue = RemoveComment(strValue).Trim();
					// The value is everything after the first '=', so later '=' signs stay in it.
					// A comment tail is cut off before the emptiness check.
					if(strValue.Length == 0)	// значение - пустая строка/отсутствует
					{
						Globals.errLogger("Lang.ReadSection", 0, sprintf1("Const's value does not exist, line - %d, file = \"%s\"", nLine, sFilename));
						continue;
					}
					// проверим строку
					string strErr;
					// Values must be in double quotes, with embedded quotes doubled; unquoted
					// values are reported and skipped.
					if(!UnQuoteString(ref strValue, out strErr))
					{
						Globals.errLogger("Lang.ReadSection", 0, sprintf1("Syntactic error - \"%s\", line - %d, file = \"%s\"", strErr, nLine, sFilename));
						continue;
					}

					// теперь настало время запихивать найденные ключ и значение в мап
					strName = strName.ToLower();	//!! case insensetive - все храним в нижнем регистре
					// Keys are lowercased, so Title and TITLE collide; the first one is kept and
					// later ones are only reported.
					if(map.ContainsKey(strName))
						Globals.errLogger("Lang.ReadSection", 0, sprintf1("declaration of constant \"%s\" repeats in a line %d of \"%s\" file", strName, nLine, sFilename));
					else
						map.Add(strName, strValue);

				} // while

				// Reaching the end of the file inside the target still counts as success. Entries
				// already added stay in map even when the result is false.
				if(bInSection)
				{
					bResult = true;
				} // если таки нашли в файле искомую секцию - положим разобранные данные в полученный мап
			}
			catch(Exception ex)
			{
				Globals.errLogger("Lang.ReadSection", ex, sFilename);
			}
			finally
			{
				// Close runs on every path, including the early returns inside the loop.
				if(strmFile != null)
					strmFile.Close();
			}

			return bResult;
		} // ReadSection


		/// ------------------
		/// шаблон функций дампа формы
		public EDumpForm DumpFormMode { get { return m_eDumpForms; } set { m_eDumpForms = value; } }

		/// <summary>
		/// Writes the form as a section [Main.FormName] in UTF-8 to FormName.lng in the folder from
		/// Globals.GetAppLogPath, replacing any earlier dump. Lines are collected first so that
		/// DumpForm_WriteLines can align their '=' signs.
		/// </summary>
		private void DumpForm(ContainerControl frm, EDumpForm nDump)
		{
			if(nDump == EDumpForm.dumpNull)
				return;

			StreamWriter sw = null;
			List<string> lines = new List<string>();
			try
			{
				sw = new StreamWriter(Path.Combine(Globals.GetAppLogPath(), frm.Name + ".lng"), false, Encoding.UTF8);

				sw.WriteLine("[" + m_MainSection + "." + frm.Name + "]");

				// The leading-dot key is the form's own entry, which LocalizeForm reads back as
				// ".text".
				string strText = EncodeText(frm.Text);
				// dumpNotEmptyTexts leaves empty texts out; the other modes keep them as "".
				if(strText.Length > 0 || nDump != EDumpForm.dumpNotEmptyTexts)
					lines.Add(".Text =\"" + strText + "\"");

				if(nDump == EDumpForm.dumpAll)
					lines.Add(".ClientSize =\"Width=" + frm.ClientSize.Width + ",Height=" + frm.ClientSize.Height + "\"");

				// дампим все контролы, сортированные по TOP+LEFT, LangControl - в конце
				SortedList<string, Control> scontrol = DumpForm_SortControls(frm.Controls);
				foreach(KeyValuePair<string, Control> kvp2 in scontrol)
				{
					DumpForm_DumpControl(lines, "", kvp2.Value, nDump);
				}// foreach(SortedControls)

				// пишем пределенные константы
				DumpForm_WriteLines(sw, lines);
			}
			catch(Exception ex)
			{
				Globals.errLogger(dbgMODULENAME + ".DumpForm", ex);
			}
			finally
			{
				if(sw != null)
					sw.Close();
			}
		}

		/// сортирует коллекцию контролов по вертик. и гориз. (ложит в конец списка те, которые LangControl)
		private SortedList<string, Control> DumpForm_SortControls(Control.ControlCollection colControls)
		{
			// The key is zero-padded Top, zero-padded Left and the child index; Top 8, Left 120,
			// third child gives "00008.00120.  2". String order therefore follows vertical then
			// horizontal position, and the index keeps keys unique for overlapping controls. The
			// "Z" prefix sorts after digits, so LangControl entries come last.
			SortedList<string, Control> scontrol = new SortedList<string, Control>();

			int nControl = 0;
			string key;
			foreach(Control ctl2 in colControls)
			{
				key = ctl2.Top.ToString().PadLeft(5, '0') + "." + ctl2.Left.ToString().PadLeft(5, '0') + "." + nControl.ToString().PadLeft(3);

				if(ctl2 is LangControl)
					key = "Z" + key;	// чтоб в конце списка шли
				scontrol.Add(key, ctl2);

				++nControl;
			} // foreach(Controls in form.Controls);

			return scontrol;
		}

		/// дамп всего односложного контрола (включая Binded и его Select, а также GroupBox)
		//	если контрол наследован от LangControl - его параметры можно дампить даже при nDump==dumpTexts
		private void DumpForm_DumpControl(List<string> lines, string sPrefix, Control ctl, EDumpForm nDump)
		{
			// Builds the dotted key path: prefix "grpMain" and control "btnOk" give
			// "grpMain.btnOk", which LocalizeFormControl looks up in lowercase.
			sPrefix = sPrefix + (sPrefix.Length > 0 ? "." : "") + ctl.Name;	// сформировали constant-name для Lang

			// комментарий о типе контрола
			if(nDump == EDumpForm.dumpAll)
			{
				// The bare ';' line and the type name are comment lines, which ReadSection skips
				// when the dump is loaded.
				lines.Add(";");
				lines.Add(";" + ctl.GetType().ToString());
			}

			LangControl langControl = ctl as LangControl;
			// если этот ахтунг - выгружаем расширенные свойства (таб-тайтлы, грид-хидеры, и т.д.)
			if(langControl != null)
			{
				// A LangControl supplies its own key-to-text dictionary, and each entry is written
				// as prefix.key; its Text and its children are not dumped.
				Dictionary<string, string> dictionaryConstants = langControl.GetDictionary();
				foreach(string key in dictionaryConstants.Keys)
				{
					lines.Add(sPrefix + "." + key + "=\"" + EncodeText(dictionaryConstants[key]) + "\"");
				} // foreach
			}

			else
			{
				// Control.Text
				string strText = EncodeText(ctl.Text);
				if(strText.Length > 0 || nDump != EDumpForm.dumpNotEmptyTexts)
					lines.Add(sPrefix + "=\"" + strText + "\"");

				if(nDump == EDumpForm.dumpAll)
				{
					lines.Add(sPrefix + ".Bounds=\"Left=" + ctl.Left + ",Top=" + ctl.Top + ",Width=" + ctl.Width + ",Height=" + ctl.Height + "\"");
					// Only a true AutoSize is written, so the value on this line is always "1".
					if(ctl.AutoSize)
						lines.Add(sPrefix + ".AutoSize=\"" + (ctl.AutoSize ? "1" : "0") + "\"");
				}
			}

			// Children
			if(langControl == null)	//  ! не дампим сабконтролы наследованных от LangControl-контролов, а для GroupBox, Panel - всегда нужно
			{
				// Containers are recursed into with the extended prefix, so nested keys carry the
				// full chain of parent names.
				SortedList<string, Control> scontrol = DumpForm_SortControls(ctl.Controls);
				foreach(KeyValuePair<string, Control> kvp in scontrol)
				{
					DumpForm_DumpControl(lines, sPrefix, kvp.Value, nDump);
				}
			} // if(children)
		}

		/// alignment equal signs
		private void DumpForm_WriteLines(StreamWriter sw, List<string> lines)
		{
			// Pads the text before each line's first '=' so that every '=' lands one column past
			// the farthest one. Example: "a=1" and "abcd=2" have '=' at 1 and 4, maxPosEqual
			// becomes 5, and both names are padded to width 5. Lines without '=' are written
			// unchanged.
			if(lines.Count == 0)
				return ;

			// for(сосчитаем макс. индексов '='))
			int[] posEqualSign = new int[lines.Count];
			int maxPosEqual = 0;
			for(int n = 0;n < lines.Count;n++)
			{
				posEqualSign[n] = lines[n].IndexOf('=');
				if(maxPosEqual < posEqualSign[n])
					maxPosEqual = posEqualSign[n];
			}
			++maxPosEqual;

			// выравнивание до maxPosEqual

			for(int n = 0;n < lines.Count;n++)
			{
				string s = lines[n];
				if(posEqualSign[n] > 0 && posEqualSign[n] < maxPosEqual)
					s = s.Substring(0, posEqualSign[n]).PadRight(maxPosEqual) + s.Substring(posEqualSign[n]);
				sw.WriteLine(s);
			}
		}

		private string EncodeText(string sText)
		{
			// Backslashes are doubled first, so the escapes added next are not doubled again. CRLF
			// is replaced before a lone LF, so one CRLF becomes a single backslash-n sequence.
			// Quotes are doubled last, to match what UnQuoteString expects.
			sText = sText.Replace("\\", "\\\\");
			// заменяем CRLF и LF на \n
			sText = sText.Replace("\r\n", "\\n");
			sText = sText.Replace("\n", "\\n");
			sText = sText.Replace("\t", "\\t");
			sText = sText.Replace("\"", "\"\"");	// => после этого шага - больше не работать со строками!
			return sText;
		}

		/// <summary>
		/// Applies the form's section to the live form: its Text, its ClientSize, then each child
		/// through LocalizeFormControl, and finally a dump if a dump mode is set. The section is
		/// chosen by the lowercased form Name. A form with no section throws KeyNotFoundException,
		/// which is caught and reported, and the form is left as it was.
		/// </summary>
		public void LocalizeForm(ContainerControl oFrm)
		{
			string strSectionName = "";
			string strKey = "";

			// проверим, не обновлял ли кто файл, пока мы работаем
			DateTime dtLMT = GetLMT(m_filename);
			// For an instance never loaded, m_filename is empty and GetLMT returns MinValue, so no
			// reload is tried. If a reload fails, the maps are null and the lookup below throws
			// into the catch.
			if(dtLMT != m_dtLMT && dtLMT != DateTime.MinValue)
			{
				Globals.warLogger(dbgMODULENAME + ".LocalizeForm", sprintf1("last modification time of file '%s' was changed, reloading file...", m_filename));

				Init(m_filename, m_MainSection);
			}

			try
			{
				strSectionName = oFrm.Name;
				Dictionary<string, string> map = m_mapmapForms[strSectionName.ToLower()];

				// Form.Text
				strKey = ".text";
				string strText;
				if(map.TryGetValue(strKey, out strText))
				{
					oFrm.Text = sprintf2(strText);
				}

				// Form.ClientSize
				strKey = ".clientsize";
				if(map.TryGetValue(strKey, out strText))
				{
					// парсим его (Width=nnn, Height=mmm)
					string[] strParams = strText.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
					// A value such as ",," splits into no pairs and counts as an error.
					bool bErrorInValue = (strParams.GetLength(0) == 0);
					for(int n = 0; n <= strParams.GetUpperBound(0); ++n)
					{
						string[] strParam = strParams[n].Split(new char[] { '=' });
						if(strParam.GetLength(0) != 2)
						{
							bErrorInValue = true;
							break;
						}
						string strParamName = strParam[0].Trim().ToLower();
						string strParamValue = strParam[1].Trim();

						// пробуем их конвертировать
						int nParamValue = 0;
						if(!int.TryParse(strParamValue, out nParamValue))
						{
							bErrorInValue = true;
							break;
						}
						switch(strParamName)
						{
							case "width":
								oFrm.ClientSize = new Size(nParamValue, oFrm.ClientSize.Height);
								break;
							case "height":
								oFrm.ClientSize = new Size(oFrm.ClientSize.Width, nParamValue);
								break;
							case "dwidth":
								oFrm.ClientSize = new Size(oFrm.ClientSize.Width + nParamValue, oFrm.ClientSize.Height);
								break;
							case "dheight":
								oFrm.ClientSize = new Size(oFrm.ClientSize.Width, oFrm.ClientSize.Height + nParamValue);
								break;
							default:
								bErrorInValue = true;
								break;
						}
						if(bErrorInValue)
							break;
					}

					if(bErrorInValue)
						Globals.errLogger(dbgMODULENAME + ".LocalizeForm", "Invalid value in [" + strSectionName + "] -> " + strKey);
				} // if(ClientSize)

				// циклически идем по всем контролам формы
				foreach(Control ctl in oFrm.Controls)
				{
					// strKey is reset for each top-level control because LocalizeFormControl
					// leaves its last key in it, and the catch reports that key on failure.
					strKey = "";
					LocalizeFormControl(ctl, map, strSectionName, ref strKey);
				}


				// если было задано дампить - дампим
				if(m_eDumpForms != EDumpForm.dumpNull)
					DumpForm(oFrm, m_eDumpForms);
			}
			catch(Exception ex)
			{
				Globals.errLogger(dbgMODULENAME + ".LocalizeForm", ex, "[" + strSectionName + "] -> " + strKey);
			}
		} // LocalizeForm


		/// <summary>
		/// Applies the keys under the lowercased path parent.name to one control, then recurses
		/// into its children with that path. sKey is passed by reference and holds the last key
		/// looked up, for error reporting. A LangControl gets only its own dictionary entries
		/// translated, and its children are skipped.
		/// </summary>
		public void LocalizeFormControl(Control ctl, Dictionary<string, string> map, string sSectionName, ref string sKey)
		{
			string sKeyPrefix = (sKey.Length == 0 ? "" : sKey + ".") + ctl.Name.ToLower();

			// LangControl - локализуем по нему и по его потомкам
			LangControl ctl_ = ctl as LangControl;
			if(ctl_ != null)
			{
				Dictionary<string, string> dict = ctl_.GetDictionary();
				if(dict.Count > 0)
				{
					// The keys are copied to an array first, so dict is written while iterating
					// over a separate array rather than over dict.Keys.
					string[] arKeys = new string[dict.Count];
					int n = 0;
					foreach(string sKey_sub in dict.Keys)
					{
						arKeys[n] = sKey_sub;
						++n;
					}
					
					foreach(string sKey_sub in arKeys)
					{
						string strText_sub;
						sKey = sKeyPrefix + "." + sKey_sub.ToLower();
						if(map.TryGetValue(sKey, out strText_sub))
							dict[sKey_sub] = sprintf2(strText_sub);
					} // foreach(keys)
				} // if(dict.count>0)
				return ;
			}

			// Control.Text
			string strText;
			sKey = sKeyPrefix;
			// The bare path is the text key; prefix.text is tried only when the bare key is
			// absent.
			if(map.TryGetValue(sKey, out strText))
				ctl.Text = sprintf2(strText);
			else
			{
				// !! для совместимости с предыдущими файлами
				sKey = sKeyPrefix + ".text";
				if(map.TryGetValue(sKey, out strText))
					ctl.Text = sprintf2(strText);
			}

			// Control.Left...Top..Width...Height
			int nValue;
			// Each geometry key is optional. Plain keys set an absolute value and d-prefixed keys
			// add an offset, applied in the order left, dleft, top, dtop, width, dwidth, height,
			// dheight, so left=10 with dleft=5 gives 15. A value that is not an integer is
			// reported and that key is skipped.
			sKey = sKeyPrefix + ".left";
			if(map.TryGetValue(sKey, out strText))
			{
				if(!int.TryParse(strText, out nValue))
				{
					Globals.errLogger(dbgMODULENAME + ".LocalizeFormControl", "Invalid value in [" + sSectionName + "] -> " + sKey);
				}
				else
					ctl.Left = nValue;
			}
			sKey = sKeyPrefix + ".dleft";
			if(map.TryGetValue(sKey, out strText))
			{
				if(!int.TryParse(strText, out nValue))
				{
					Globals.errLogger(dbgMODULENAME + ".LocalizeFormControl", "Invalid value in [" + sSectionName + "] -> " + sKey);
				}
				else
					ctl.Left += nValue;
			}
			sKey = sKeyPrefix + ".top";
			if(map.TryGetValue(sKey, out strText))
			{
				if(!int.TryParse(strText, out nValue))
				{
					Globals.errLogger(dbgMODULENAME + ".LocalizeFormControl", "Invalid value in [" + sSectionName + "] -> " + sKey);
				}
				else
					ctl.Top = nValue;
			}
			sKey = sKeyPrefix + ".dtop";
			if(map.TryGetValue(sKey, out strText))
			{
				if(!int.TryParse(strText, out nValue))
				{
					Globals.errLogger(dbgMODULENAME + ".LocalizeFormControl", "Invalid value in [" + sSectionName + "] -> " + sKey);
				}
				else
					ctl.Top += nValue;
			}
			sKey = sKeyPrefix + ".width";
			if(map.TryGetValue(sKey, out strText))
			{
				if(!int.TryParse(strText, out nValue))
				{
					Globals.errLogger(dbgMODULENAME + ".LocalizeFormControl", "Invalid value in [" + sSectionName + "] -> " + sKey);
				}
				else
					ctl.Width = nValue;
			}
			sKey = sKeyPrefix + ".dwidth";
			if(map.TryGetValue(sKey, out strText))
			{
				if(!int.TryParse(strText, out nValue))
				{
					Globals.errLogger(dbgMODULENAME + ".LocalizeFormControl", "Invalid value in [" + sSectionName + "] -> " + sKey);
				}
				else
					ctl.Width += nValue;
			}
			sKey = sKeyPrefix + ".height";
			if(map.TryGetValue(sKey, out strText))
			{
				if(!int.TryParse(strText, out nValue))
				{
					Globals.errLogger(dbgMODULENAME + ".LocalizeFormControl", "Invalid value in [" + sSectionName + "] -> " + sKey);
				}
				else
					ctl.Height = nValue;
			}
			sKey = sKeyPrefix + ".dheight";
			if(map.TryGetValue(sKey, out strText))
			{
				if(!int.TryParse(strText, out nValue))
				{
					Globals.errLogger(dbgMODULENAME + ".LocalizeFormControl", "Invalid value in [" + sSectionName + "] -> " + sKey);
				}
				else
					ctl.Height += nValue;
			}


			// Control.Bounds
			sKey = sKeyPrefix + ".bounds";
			// Bounds packs the same operations into one value, applied in written order after the
			// single keys above, so its pairs win. Example: "Left=8,Top=4,Width=100,Height=23", as
			// written by DumpForm.
			if(map.TryGetValue(sKey, out strText))
			{
				// парсим его (Left=nnn, Top=mmm, Width=ppp, Height=qqq)
				string[] strParams = strText.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
				bool bErrorInValue = (strParams.GetLength(0) == 0);
				for(int n = 0; n <= strParams.GetUpperBound(0); ++n)
				{
					string[] strParam = strParams[n].Split(new char[] { '=' });
					if(strParam.GetLength(0) != 2)
					{
						bErrorInValue = true;
						break;
					}
					string strParamName = strParam[0].Trim().ToLower();
					string strParamValue = strParam[1].Trim();

					// пробуем их конвертировать
					int nParamValue = 0;
					if(!int.TryParse(strParamValue, out nParamValue))
					{
						bErrorInValue = true;
						break;
					}
					switch(strParamName)
					{
						case "left":
							ctl.Left = nParamValue;
							break;
						case "dleft":
							ctl.Left += nParamValue;
							break;
						case "top":
							ctl.Top = nParamValue;
							break;
						case "dtop":
							ctl.Top += nParamValue;
							break;
						case "width":
							ctl.Width = nParamValue;
							break;
						case "dwidth":
							ctl.Width += nParamValue;
							break;
						case "height":
							ctl.Height = nParamValue;
							break;
						case "dheight":
							ctl.Height += nParamValue;
							break;
						default:
							bErrorInValue = true;
							break;
					}
					if(bErrorInValue)
						break;
				}

				if(bErrorInValue)
					Globals.errLogger(dbgMODULENAME + ".LocalizeFormControl", "Invalid value in [" + sSectionName + "] -> " + sKey);
			}

			// Control.AutoSize
			sKey = sKeyPrefix + ".autosize";
			// Any non-zero integer turns AutoSize on, and 0 turns it off.
			if(map.TryGetValue(sKey, out strText))
			{
				if(!int.TryParse(strText, out nValue))
				{
					Globals.errLogger(dbgMODULENAME + ".LocalizeFormControl", "Invalid value in [" + sSectionName + "] -> " + sKey);
				}
				else
					ctl.AutoSize = (nValue == 0 ? false : true);
			}

			// children
			foreach(Control ctl_Child in ctl.Controls)
			{
				// sKey is reset to this control's path before each child, because the recursive
				// call leaves its last key in it.
				sKey = sKeyPrefix;
				LocalizeFormControl(ctl_Child, map, sSectionName, ref sKey);
			}
		}


		/// -----------------------
		/// misk

		/// применяется при разборе lng файла - удаляет комментарии (от кавычки до кавычки) // и возвращает оставшуюся часть строки )
		private static string RemoveComment(string sString)
		{
			// Walks quote positions and comment-character positions together, toggling an
			// inside-quotes flag whenever a quote comes before the current comment character. The
			// value is cut at the first ';' or apostrophe found outside quotes. Example: "a;b" ;
			// note keeps "a;b" followed by a space, which the caller trims, while an apostrophe
			// inside "don't" is kept.
			char[] arComments = STR_COMMENTS.ToCharArray();
			int pos, pos_quote;
			bool bInQuote = false;

			for(
				pos = sString.IndexOfAny(arComments, 0), 
				pos_quote = sString.IndexOf('"'); 
				// условие :
				pos_quote != -1;
				//инкремент
				pos_quote = sString.IndexOf('"', pos_quote + 1))
			{
				// --------
				// loop
			
				for(
					;
					//условие
					pos != -1; 
					// инкремент
					pos = sString.IndexOfAny(arComments, pos + 1))
				{// for(comment)
					if(pos_quote < pos)
					{
						bInQuote = (!bInQuote);
						break;
					}
					if(!bInQuote)	// здесь можно возвращать строку без комментариев
						return sString.Substring(0, pos);
				} // for(comment)

				// PANIC!
				if(pos == -1)
					return sString;
				
			} // for(quote)

			// нету кавычек - сразу возвращаем строку, обработанную от комментариев
			if(pos != -1)
				return sString.Substring(0, pos);

			// ни того, ни другого
			return sString;
		}

		/// переводит строку из формата '"text"' в формат 'text'
		private static bool UnQuoteString(ref string s, out string sErr)
		{
			// Strips the outer quotes, checks that every inner quote is part of a doubled pair,
			// then collapses each pair to one quote. Example: inner text a""b becomes a"b, while
			// a"b fails with sErr set. A value of just two quotes gives an empty string, which
			// ReadSection stores.
			sErr = "";

			// проверим, находится ли строка в кавычках
			if(s.Length < 2 || s[0] != '"' || s[s.Length - 1] != '"')
			{
				sErr = "The string should be in quotes";
				return false;
			}

			// вырезаем кавычки
			s = s.Substring(1, s.Length - 2);

			// ищем подозрительные одинарные кавычки
			int n = s.IndexOf('"', 0);
			if(n != -1)
			{
				do
				{
					// после первой одинарной должна находиться точно еще одна =>
					if(n + 1 >= s.Length || s[n + 1] != '"')
					{
						sErr = "quoted string has unary quotes";
						return false;
					}

					// FIND NEXT
					n = s.IndexOf('"', n + 2);
				}
				while(n != -1);

				// заменяем все двойные кавычки на одинарные
				s = s.Replace("\"\"", "\"");
			}

			return true;
		} // UnQuoteString


		#region sprintf
		/// <summary>
		/// Expands backslash escapes through sprintf2, then replaces %s with the next argument cast
		/// to string, %d with the next argument cast to int, and %% with a percent sign, taking
		/// args in order. Specifier letters are case-insensitive. An unknown specifier is reported
		/// and dropped together with its '%', and a '%' as the last character is copied as is. On
		/// any exception, such as too few arguments or the wrong type, the unexpanded original is
		/// returned.
		/// </summary>
		private static string sprintf1(string strFormat, params object[] args)
		{
			string sFormat = strFormat;
			int index = args.GetLowerBound(0);

			strFormat = sprintf2(strFormat);

			try
			{
				string strResult = "";
				int nStartPos = 0;
				int nFormatPos;
				do
				{
					nFormatPos = strFormat.IndexOf('%', nStartPos);
					if(nFormatPos == -1 || nFormatPos == strFormat.Length - 1)
						strResult += strFormat.Substring(nStartPos);
					else
					{
						strResult += strFormat.Substring(nStartPos, nFormatPos - nStartPos);

						char chFormat = strFormat[nFormatPos + 1];
						switch(Char.ToLower(chFormat))
						{
							case '%': // строковая константа
								strResult += "%";
								break;

							case 's':
								strResult += (string)args[index];
								++index;
								break;

							case 'd':
								strResult += ((int)args[index]).ToString();
								++index;
								break;

							default:
								Globals.errLogger(dbgMODULENAME + ".sprintf1", 0, "Invalid format specificator(" + chFormat + ")", sFormat);
								break;
						}
					} // else

					// Skips the '%' and its specifier letter. Example: "a%sb" with "X" appends
					// "a", then "X", resumes at index 3 and appends the tail "b", giving "aXb".
					nStartPos = nFormatPos + 2;
				}
				while(nFormatPos != -1 && nStartPos < strFormat.Length);

				sFormat = strResult;
			}
			catch(Exception ex)
			{
				Globals.errLogger(dbgMODULENAME + ".sprintf1", ex, strFormat + "\r\n" + index);
			}

			return sFormat;
		} // sprintf1


		/// <summary>
		/// Replaces two-character escapes ignoring case: backslash-backslash becomes one backslash,
		/// backslash-n becomes CR LF, backslash-t a tab, and backslash-quote a quote. Unknown
		/// escapes are reported and kept. The search resumes after the inserted text, so backslash,
		/// backslash, n yields a backslash followed by a literal n, and a lone backslash at the end
		/// stays.
		/// </summary>
		private static string sprintf2(string strFormat)
		{
			string sFormat = strFormat;

			try
			{
				int pos = sFormat.IndexOf('\\');
				while(pos != -1 && pos + 1 < sFormat.Length)
				{
					char chFormat = sFormat[pos + 1];
					string str_replace;

					switch(Char.ToLower(chFormat))
					{
						case '\\':
							str_replace = "\\";
							break;
						case 'n':
							str_replace = "\r\n";
							break;
						case 't':
							str_replace = "\t";
							break;
						case '"':
							str_replace = "\"";
							break;
						default:
							Globals.errLogger(dbgMODULENAME + ".sprintf2", 0, "Invalid format specificator '\\" + chFormat + "'", strFormat);
							str_replace = @"\" + chFormat;
							break;
					}

					sFormat = sFormat.Substring(0, pos) + str_replace + sFormat.Substring(pos + 2);

					pos = sFormat.IndexOf('\\', pos + str_replace.Length);
				}
			}
			catch(Exception ex)
			{
				Globals.errLogger(dbgMODULENAME + ".sprintf2", ex, strFormat);
			}

			return sFormat;
		} // sprintf2
		#endregion sprintf
		

		/// <summary>
		/// Returns DateTime.MinValue when FileInfo throws, for example for an empty or invalid
		/// path; LocalizeForm treats that value as unknown and skips the reload.
		/// </summary>
		private static DateTime GetLMT(string sFilename)
		{
			try
			{
				FileInfo fileinfo = new FileInfo(sFilename);
				return fileinfo.LastWriteTime;
			}
			catch
			{
				return DateTime.MinValue;
			}
		}

	} // class Lang
} // namespace SendLaterHelper
