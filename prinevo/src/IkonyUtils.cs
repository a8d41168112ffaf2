/*
 * Defines pack addresses for the application's icons under one images folder, maps file extensions
 * to their icons for each instance, and loads an icon's image from the assembly's resources. The
 * static initializers build the addresses. The constructor fills the Icons table, and its setter
 * can replace it. getImage strips an address down to a bare name and uses that name as the
 * resource key.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;


namespace prinevo
{
    /// <summary>
    /// Each instance builds its own extension table, while the address fields and getImage are
    /// static and need no instance.
    /// </summary>
    public class IkonyUtils
    {
        /// <summary>
        /// All icon addresses are built from this base and point into the images folder of the
        /// prinevo assembly. getImage removes this same text to get the resource key, so changing
        /// it changes every key.
        /// </summary>
        private static String prefix = "pack://application:,,,/prinevo;component/images/";
        /// <summary>
        /// getImage drops only the prefix and the first extension, so extension_docx.gif gives the
        /// key extension_docx, keeping the docx part.
        /// </summary>
        public static String IKONA_REPOZYTORIUM_DOKUMENT = prefix + "dokument.png";
        public static String IKONA_REPOZYTORIUM_NOTATKA = prefix + "notatka.png";
        public static String IKONA_REPOZYTORIUM_FOLDER = prefix + "folder.png";
        public static String IKONA_REPOZYTORIUM_PARENT_FOLDER = prefix + "parent-folder.png";
        public static String IKONA_REPOZYTORIUM_ROZSZERZENIE_DOC = prefix + "extension_doc.gif";
        public static String IKONA_REPOZYTORIUM_ROZSZERZENIE_DOCX = prefix + "extension_docx.gif";
        public static String IKONA_REPOZYTORIUM_ROZSZERZENIE_EXE = prefix + "extension_exe.gif";
        public static String IKONA_REPOZYTORIUM_ROZSZERZENIE_GIF = prefix + "extension_gif.gif";
        public static String IKONA_REPOZYTORIUM_ROZSZERZENIE_JPG = prefix + "extension_jpg.gif";
        public static String IKONA_REPOZYTORIUM_ROZSZERZENIE_PDF = prefix + "extension_pdf.gif";
        public static String IKONA_REPOZYTORIUM_ROZSZERZENIE_PPS = prefix + "extension_pps.gif";
        public static String IKONA_REPOZYTORIUM_ROZSZERZENIE_PPT = prefix + "extension_ppt.gif";
        public static String IKONA_REPOZYTORIUM_ROZSZERZENIE_RAR = prefix + "extension_rar.gif";
        public static String IKONA_REPOZYTORIUM_ROZSZERZENIE_TIFF = prefix + "extension_tiff.gif";
        public static String IKONA_REPOZYTORIUM_ROZSZERZENIE_TXT = prefix + "extension_txt.gif";
        public static String IKONA_REPOZYTORIUM_ROZSZERZENIE_VBS = prefix + "extension_vbs.gif";
        public static String IKONA_REPOZYTORIUM_ROZSZERZENIE_VSD = prefix + "extension_vsd.gif";
        public static String IKONA_REPOZYTORIUM_ROZSZERZENIE_XLS = prefix + "extension_xls.gif";
        public static String IKONA_REPOZYTORIUM_ROZSZERZENIE_XLSX = prefix + "extension_xlsx.gif";
        public static String IKONA_REPOZYTORIUM_ROZSZERZENIE_7Z = prefix + "extension_7z.gif";
        public static String IKONA_REPOZYTORIUM_ROZSZERZENIE_XML = prefix + "extension_xml.gif";
        public static String IKONA_REPOZYTORIUM_ROZSZERZENIE_ZIP = prefix + "extension_zip.gif";
        /// <summary>
        /// Unlike the other extension icons this file is a .png, but its key is still
        /// extension_png.
        /// </summary>
        public static String IKONA_REPOZYTORIUM_ROZSZERZENIE_PNG = prefix + "extension_png.png";
        public static String IKONA_REPOZYTORIUM_LISTA_DOKUMENTOW = prefix + "documents.png";
        public static string IKONA_ZADANIE_PROJEKTOWE = prefix + "zadanie.png";
        public static string IKONA_ZADANIE_FUNKCJONALNE = prefix + "zadanie_funkcjonalne.png";
        public static string IKONA_ZADANIE_WYMAGANIA = prefix + "zadanie_wymagania.png";
        public static string IKONA_ZADANIE_GRUPUJACE = prefix + "grupujace.png";
        /// <summary>
        /// Uses the same file as ZADANIE_PRZETERMINOWANE further down, so both fields give the same
        /// address and key.
        /// </summary>
        public static string IKONA_ZADANIE_PRZETERMINOWANE = prefix + "dioda_czerwona.png";
        public static string IKONA_ZADANIE_NEUTRALNE = prefix + "dioda_szara.png";
        public static string IKONA_ZADANIE_W_TERMINIE = prefix + "dioda_zielona.png";
        public static string IKONA_ZADANIE_NOWE = prefix + "zadanie_nowe.png";
        public static string IKONA_ZADANIE_JA_REALIZUJE = prefix + "zadanie_realizuje.png";
        public static string IKONA_ZADANIE_INNY_REALIZUJE = prefix + "zadanie_realizuje_inny.png";
        public static string IKONA_ZADANIE_USPIONE = prefix + "zadanie_uspione.png";
        public static string IKONA_ZADANIE_WYKONANE = prefix + "zadanie_wykonane.png";
        public static string IKONA_ZADANIE_ZAMKNIETE = prefix + "zadanie_zamkniete.png";
        public static string IKONA_ZADANIE_ZABLOKOWANE = prefix + "zadanie_zablokowane.gif";
        public static string IKONA_ZADANIE_LINK = prefix + "link.png";
        public static string IKONA_ZADANIA_DZISIAJ_MODYFIKOWANE = prefix + "swiezy.png";
        public static string IKONA_ZADANIE_URUCHOMIENIE = prefix + "uruchomienie.png";
        public static string IKONA_ZADANIE_ZATRZYMANIE = prefix + "zatrzymanie.png";
        public static string IKONA_ZADANIA_UZYTKOWNIK_ZLECAJACY = prefix + "uzytkownik_zlecajacy.png";
        /// <summary>
        /// The six priority icons have keys "0" through "5"; for example, IKONA_PRIORYTET_3 gives
        /// the key "3".
        /// </summary>
        public static string IKONA_PRIORYTET_0 = prefix + "0.png";
        public static string IKONA_PRIORYTET_1 = prefix + "1.png";
        public static string IKONA_PRIORYTET_2 = prefix + "2.png";
        public static string IKONA_PRIORYTET_3 = prefix + "3.png";
        public static string IKONA_PRIORYTET_4 = prefix + "4.png";
        public static string IKONA_PRIORYTET_5 = prefix + "5.png";
        public static string IKONA_WYMAGANIE_ZREALIZOWANE = prefix + "wymaganie_zrealizowane.png";
        public static string IKONA_WYMAGANIE_NIE_ZREALIZOWANE = prefix + "wymaganie_nie_zrealizowane.png";
        public static string IKONA_FUNKCJONALNOSC_NIE_ZREALIZOWANA = prefix + "funkcjonalnosc_nie_zrealizowana.png";
        public static string IKONA_FUNKCJONALNOSC_ZREALIZOWANA = prefix + "funkcjonalnosc_zrealizowana.png";
        public static string IKONA_FUNKCJONALNOSC_WYMAGA_ZMIAN = prefix + "funkcjonalnosc_wymaga_zmian.png";
        public static string IKONA_FUNKCJONALNOSC_REALIZACJA_WYSZARZONA = prefix + "funkcjonalnosc_realizacja_wyszarzona.png";
        public static string IKONA_RAPORT = prefix + "raport.png";
        public static string IKONA_USTAWIENIA_KONFIGURACJA = prefix + "configuration.png";
        public static string IKONA_USTAWIENIA_SETTINGS = prefix + "settings.png";
        public static string IKONA_KONTROLKI_DRZEWO_WLASCIWOSCI_OPIS = prefix + "opis.png";
        /// <summary>
        /// Holds the same text as prefix, so addresses built from either give keys the same way.
        /// Like prefix, it must be declared above the fields that use it, because static
        /// initializers run in text order. A field read before its own initializer has run is null,
        /// so the dependent addresses would hold just the file name.
        /// </summary>
        private static String URL = "pack://application:,,,/prinevo;component/images/";
        public static String ZADANIE_PRZETERMINOWANE = URL + "dioda_czerwona.png";
        public static String ZADANIE_DIODA_ZABLOKOWANE = URL + "dioda_zablokowane.gif";
        public static String BLOKER = URL + "dioda_alarm.gif";
        public static String ZADANIE_ZABLOKOWANE = URL + "zadanie_zablokowane.png";
        public static String ZADANIE_BLOKOWANE_PRZEZ_UZYTKOWNIKA = URL + "uzytkownik_blokuje.png";
        public static String WYMAGANIE = URL + "wymaganie.png";
        public static String FUNKCJONALNOSC_DO_ZROBIENIA = URL + "funkcjonalnosc_do_zrobienia.png";
        public static String FUNKCJONALNOSC_GOTOWA = URL + "funkcjonalnosc_gotowa.png";
        public static String FUNKCJONALNOSC_WYMAGA_ZMIAN = URL + "wymaga_zmian.png";
        public static String FUNKCJONALNOSC_NIE_WYMAGA_ZMIAN = URL + "nie_wymaga_zmian.png";
        /// <summary>
        /// Points at the same file as IKONA_KONTROLKI_DRZEWO_WLASCIWOSCI_OPIS.
        /// </summary>
        public static String OPIS = URL + "opis.png";
        /// <summary>
        /// These two repeat the files of IKONA_ZADANIE_URUCHOMIENIE and IKONA_ZADANIE_ZATRZYMANIE
        /// and give the same keys.
        /// </summary>
        public static String IKONA_CZYNNOSC_DATA_START = prefix + "uruchomienie.png";
        public static String IKONA_CZYNNOSC_DATA_KONIEC = prefix + "zatrzymanie.png";
        public static String IKONY_PYTANIE_I_ODPOWIEDZI_PYTANIE = prefix + "pytanie.png";
        public static String IKONY_PYTANIE_I_ODPOWIEDZI_ODPOWIEDZ = prefix + "odpowiedz.png";
        public static String PROJEKT = prefix + "projekt.png";
        public static String MENU_ZAPISZ = prefix + "zapisz.png";
        /// <summary>
        /// These three use .jpg files, and their keys are can_analyse, analysed and
        /// can_not_analyse.
        /// </summary>
        public static String IKONA_KEYWORD_CAN_ANALYSE = prefix + "can_analyse.jpg";
        public static String IKONA_KEYWORD_ANALYSED = prefix + "analysed.jpg";
        public static String IKONA_KEYWORD_CAN_NOT_ANALYSE = prefix + "can_not_analyse.jpg";

        /// <summary>
        /// Maps an extension without its dot, such as "docx", to its icon address. Keys compare
        /// case-sensitively, so "DOCX" finds nothing, and the indexer returns null for any
        /// extension that has no entry.
        /// </summary>
        private Hashtable icons = new Hashtable();

        public IkonyUtils() {
            initialize();
        }

        /// <summary>
        /// Reads the static address fields when it runs. Hashtable.Add throws on a duplicate key,
        /// so each extension may appear only once, and the method must not run twice on the same
        /// table.
        /// </summary>
        private void initialize() {
            icons.Add("doc", IKONA_REPOZYTORIUM_ROZSZERZENIE_DOC);
            icons.Add("docx", IKONA_REPOZYTORIUM_ROZSZERZENIE_DOCX);
            icons.Add("exe", IKONA_REPOZYTORIUM_ROZSZERZENIE_EXE);
            icons.Add("gif", IKONA_REPOZYTORIUM_ROZSZERZENIE_GIF);
            icons.Add("jpg", IKONA_REPOZYTORIUM_ROZSZERZENIE_JPG);
            icons.Add("pdf", IKONA_REPOZYTORIUM_ROZSZERZENIE_PDF);
            icons.Add("pps", IKONA_REPOZYTORIUM_ROZSZERZENIE_PPS);
            icons.Add("ppt", IKONA_REPOZYTORIUM_ROZSZERZENIE_PPT);
            icons.Add("rar", IKONA_REPOZYTORIUM_ROZSZERZENIE_RAR);
            icons.Add("tiff", IKONA_REPOZYTORIUM_ROZSZERZENIE_TIFF);
            icons.Add("txt", IKONA_REPOZYTORIUM_ROZSZERZENIE_TXT);
            icons.Add("vbs", IKONA_REPOZYTORIUM_ROZSZERZENIE_VBS);
            icons.Add("vsd", IKONA_REPOZYTORIUM_ROZSZERZENIE_VSD);
            icons.Add("xls", IKONA_REPOZYTORIUM_ROZSZERZENIE_XLS);
            icons.Add("xlsx", IKONA_REPOZYTORIUM_ROZSZERZENIE_XLSX);
            icons.Add("7z", IKONA_REPOZYTORIUM_ROZSZERZENIE_7Z);
            icons.Add("xml", IKONA_REPOZYTORIUM_ROZSZERZENIE_XML);
            icons.Add("zip", IKONA_REPOZYTORIUM_ROZSZERZENIE_ZIP);
            icons.Add("png", IKONA_REPOZYTORIUM_ROZSZERZENIE_PNG);
        }
        /// <summary>
        /// The getter hands out the live table, so changes made through it are seen by every user
        /// of this instance. The setter replaces the table outright.
        /// </summary>
        public Hashtable Icons
        {
            get { return icons; }
            set { icons = value; }
        }

        /// <summary>
        /// Turns a pack address into a resource key and returns that image from the
        /// "prinevo.Resource1" resources. For example, prefix + "dokument.png" gives the key
        /// "dokument". Addresses that differ only by extension give the same key, as
        /// "zadanie_zablokowane.gif" and "zadanie_zablokowane.png" both do.
        /// </summary>
        public static Image getImage(String imageFileName) {
            // The prefix serves as a regex pattern; its colons, commas, slashes and semicolon have
            // no special meaning, so it matches literally. Only its first occurrence is removed.
            // Input without the prefix passes through unchanged, so a bare "opis.png" also gives
            // the key "opis".
            string pattern = prefix;
            Regex regex = new Regex(pattern);
            String key = regex.Replace(imageFileName, "", 1);
            // Removes the first dot followed by three word characters, so "uzytkownik_blokuje.png"
            // becomes "uzytkownik_blokuje". Every file named in this class has a three-letter
            // extension, which this pattern relies on.
            pattern = "\\.\\w{3}";
            regex = new Regex(pattern);
            key = regex.Replace(key, "", 1);

            // Loads the assembly and builds a new ResourceManager on every call, looking resources
            // up under the base name prinevo.Resource1.
            Assembly assembly = Assembly.Load("prinevo");
            ResourceManager rm = new ResourceManager("prinevo.Resource1", assembly);
            // GetObject returns null when no resource has the key, and casting null gives a null
            // Image, so an unknown address yields null rather than an exception. A resource of
            // some other type makes the cast throw.
            return (Image)rm.GetObject(key);
        }

    }
}
