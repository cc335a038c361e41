/*
 * Holds static state for the game, which lasts across scene loads until the application ends. The
 * per-language arrays are indexed by Select_Language, and the format strings are filled with
 * string.Format. load_info reads saved progress from PlayerPrefs into myLevel, num_monet and
 * sh_shop_upg, then resets the per-level snowman fields to their starting values. Until load_info
 * runs, every myLevel entry, num_monet and each upgrade level hold zero.
 */
using UnityEngine;

/// <summary>
/// Game state shared by every scene: scores, coins, levels, settings and the texts of the labels.
/// Arrays of texts are indexed by Select_Language: 0 ru, 1 en, 2 de.
/// </summary>
public static class Global
{
	/// <summary>
	/// Saved progress of one level of the snowman game, as sg_victory writes it.
	/// </summary>
	public struct Level
	{
		/// <summary>
		/// Read with PlayerPrefs.GetInt, which gives 0 for a key never saved, so a level with no
		/// saved record has 0 in all three fields.
		/// </summary>
		public int active;
		public int numStar;
		public int numScore;
	}

	//settings
	public static int Select_Language = 1;
	public static bool sound_onoff = true;
	public static bool music_onoff = true;

	//scores and coins
	public static int num_score;
	public static int num_monet;
	public static bool star_send;
	public static bool score_refresh;

	//memory table and pony game
	public static int violetta_livel;
	public static int num_bunny;
	public static int max_bunny = 10;

	//levels
	public static int sh_max_level = 10;
	/// <summary>
	/// Static initializers run in textual order, so sh_max_level is already 10 here and the array
	/// has 10 entries. Changing sh_max_level later does not resize myLevel, and load_info loops
	/// over myLevel.Length rather than sh_max_level.
	/// </summary>
	public static Level[] myLevel = new Level[sh_max_level];
	public static int sh_id_level;

	//snowman level state
	public static GameObject Player;
	public static float sh_sneg = 1f;
	/// <summary>
	/// Together with sh_time_num_sec this starts the level clock at 3 minutes 0 seconds, the same
	/// values load_info resets it to.
	/// </summary>
	public static int sh_time_num_minut = 3;
	public static int sh_time_num_sec = 0;
	public static int sh_num_star;
	public static int sh_num_podarok;
	/// <summary>
	/// One flag per present. load_info sets all six back to false.
	/// </summary>
	public static bool[] sh_podarok = new bool[6];
	/// <summary>
	/// Five upgrade levels, saved under the keys "sh_shop_upg0" to "sh_shop_upg4" and read back by
	/// load_info.
	/// </summary>
	public static int[] sh_shop_upg = new int[5];
	public static int sh_cost = 10;
	public static float sh_damage = 25f;
	public static GameObject sh_enemey;
	public static bool block_animate;
	public static int pause_fire;
	public static float global_z_coorodint = -100f;
	public static float healt_dom = 100f;
	public static float bob_healt = 100f;

	//weapons and zombies
	public static int bob_weapon;
	public static int weapon_num_ammo;
	public static float damage_pistol = 25f;
	public static float damage_gun = 40f;
	public static float damage_drobov = 30f;
	public static float damage_zombie_attack = 10f;
	public static float zombi_healt;
	public static GameObject zombi_attak;
	public static GameObject menu_zombi_attak;

	//android buttons: 0 up, 1 left, 2 right, 3 down, 4 fire
	public static bool[] androd_control = new bool[5];
	public static GameObject[] androd_control_object = new GameObject[5];

	//social network
	public static int social_game;
	public static string vk_id;
	public static string vk_name;
	public static string vk_photo;
	public static int icon_game;
	public static int visits;
	// Room for 20 pages of 15 friends, as Highscore pages them.
	public static string[] frends_id = new string[300];
	/// <summary>
	/// Same length as frends_id and frends_foto, so an index valid for one of the three arrays is
	/// valid for all of them.
	/// </summary>
	public static string[] frends_name = new string[300];
	public static string[] frends_foto = new string[300];
	public static int frends_num;

	//texts of the web build
	public static string str_next = "Далее";
	public static string str_back = "Назад";
	/// <summary>
	/// The {0} placeholder needs one argument to string.Format, as do str_shop_money and
	/// str_shop_moneyno below.
	/// </summary>
	public static string str_bay = "Купить за {0}";
	public static string str_shop = "Подарки";
	public static string str_shop_money = "Подарки. У вас монет: {0}";
	public static string str_shop_moneyno = "Не хватает монет: {0}";
	public static string str_shop_frends_priz = "Кому подарить?";
	public static string str_shop_sebepodarok = "Подарить себе";
	public static string str_windows = "Лучшие игроки";
	public static string str_priglasit = "Пригласить";
	public static string str_nawall = "На стену";
	// str_send1 takes the score; str_send2 is evaluated by the page.
	public static string str_send1 = "Я прошёл все уровни и набрал {0} очков! Сможешь больше?";
	public static string str_send2 = "window.open('http://games.example')";
	public static string str_send3 = "Я играю в снеговика против зомби. Присоединяйся!";
	public static string str_send4 = "Дарю тебе подарок!";

	//texts by language
	public static string[] str_language_selection = { "Выбор языка", "Choose a language", "Sprache wählen" };
	public static string[] str_control = { "Стрелки или WASD - бег и прыжок, пробел или мышь - бросок", "Arrows or WASD to run and jump, Space or mouse to throw", "Pfeiltasten oder WASD zum Laufen und Springen, Leertaste oder Maus zum Werfen" };
	public static string[] str_control_androind = { "Кнопки на экране - бег, прыжок и бросок", "Buttons on the screen run, jump and throw", "Die Tasten am Bildschirm laufen, springen und werfen" };
	public static string[] start_game_no = { "Начать игру", "Start game", "Spiel starten" };
	public static string[] sg_select_level = { "Выберите уровень", "Select a level", "Wähle ein Level" };
	public static string[] sg_main = { "Главное меню", "Main menu", "Hauptmenü" };
	public static string[] sg_default = { "Вы проиграли", "You lost", "Verloren" };
	public static string[] sg_povtor = { "Повторить", "Try again", "Nochmal" };
	public static string[] sg_next = { "Далее", "Next", "Weiter" };
	public static string[] sg_victory = { "Победа!", "Victory!", "Gewonnen!" };
	public static string[] sg_exit = { "Закрыть", "Close", "Schließen" };
	public static string[] str_sg_shop = { "Магазин", "Shop", "Laden" };
	/// <summary>
	/// Takes one argument for {0}.
	/// </summary>
	public static string[] str_cost = { "Цена: {0}", "Cost: {0}", "Preis: {0}" };
	public static string[] str_max = { "Максимальный уровень", "Maximum level", "Höchste Stufe" };
	public static string[] str_no_monet = { "Не хватает монет", "Not enough coins", "Nicht genug Münzen" };
	public static string[] sg_txt_up1 = { "Снежки бьют сильнее", "Snowballs hit harder", "Schneebälle treffen härter" };
	public static string[] sg_txt_up2 = { "Снеговик теряет меньше снега", "The snowman loses less snow", "Der Schneemann verliert weniger Schnee" };
	public static string[] sg_txt_up3 = { "Бег быстрее", "Run faster", "Schneller laufen" };
	public static string[] sg_txt_up4 = { "Прыжок выше", "Jump higher", "Höher springen" };
	public static string[] sg_txt_up5 = { "Можно нести больше подарков", "Carry more presents", "Mehr Geschenke tragen" };
	public static string[] sh_menu = { "Меню", "Menu", "Menü" };
	public static string[] exit_game_txt = { "Выйти", "Exit", "Beenden" };
	public static string[] zanovo_game_txt = { "Заново", "Restart", "Neustart" };
	public static string[] back_game_txt = { "Продолжить", "Resume", "Weiter" };
	public static string[] music_game_txt_on = { "Музыка: вкл", "Music: on", "Musik: an" };
	public static string[] music_game_txt_off = { "Музыка: выкл", "Music: off", "Musik: aus" };
	public static string[] sound_game_txt_on = { "Звук: вкл", "Sound: on", "Ton: an" };
	public static string[] sound_game_txt_off = { "Звук: выкл", "Sound: off", "Ton: aus" };
	public static string[] dialog_txt = { "Вы уверены?", "Are you sure?", "Bist du sicher?" };
	public static string[] dialog_yes = { "Да", "Yes", "Ja" };
	public static string[] dialog_no = { "Нет", "No", "Nein" };
	public static string[] sh_tablo0 = { "Стрелки или WASD - бег, вверх - прыжок", "Arrows or WASD to run, up to jump", "Pfeiltasten oder WASD zum Laufen, hoch zum Springen" };
	public static string[] sh_tablo1 = { "Пробел или мышь - бросить снежок", "Space or mouse throws a snowball", "Leertaste oder Maus wirft einen Schneeball" };
	public static string[] sh_tablo2 = { "Каждый снежок стоит немного снега", "Every snowball costs a little snow", "Jeder Schneeball kostet etwas Schnee" };
	public static string[] sh_tablo3 = { "Снежинки пополняют снег", "Snowflakes bring snow back", "Schneeflocken bringen Schnee zurück" };
	public static string[] sh_tablo4 = { "Часы добавляют минуту", "A watch adds a minute", "Eine Uhr gibt eine Minute dazu" };
	public static string[] sh_tablo5 = { "В ящиках монеты и бонусы", "Boxes hide coins and bonuses", "In Kisten stecken Münzen und Boni" };
	public static string[] sh_tablo6 = { "Бомба побеждает зомби с одного броска", "A bomb beats a zombie in one throw", "Eine Bombe besiegt einen Zombie mit einem Wurf" };
	public static string[] sh_tablo7 = { "Зомби отнимают снег и монеты", "Zombies take your snow and coins", "Zombies nehmen dir Schnee und Münzen" };
	public static string[] sh_tablo8 = { "Собери все шесть подарков", "Collect all six presents", "Sammle alle sechs Geschenke" };
	public static string[] sh_tablo9 = { "Отнеси подарки к ёлке", "Take the presents to the tree", "Bring die Geschenke zum Baum" };
	public static string[] sh_tablo10 = { "Монеты тратятся в магазине", "Spend your coins in the shop", "Gib deine Münzen im Laden aus" };
	public static string[] str_lider = { "Лидеры", "Leaders", "Bestenliste" };
	/// <summary>
	/// Takes two arguments, the name for {0} and the score for {1}. Passing string.Format only one
	/// argument throws FormatException.
	/// </summary>
	public static string[] str_name_score = { "{0}: {1} очков", "{0}: {1} points", "{0}: {1} Punkte" };
	public static string[] str_alert = { "Внимание", "Attention", "Achtung" };
	public static string[] str_you_sure = { "Вы уверены, что хотите выйти?", "Are you sure you want to quit?", "Willst du wirklich beenden?" };
	public static string[] str_quit = { "Выйти", "Quit", "Beenden" };
	public static string[] str_return = { "Вернуться", "Return", "Zurück" };

	/// <summary>
	/// Reads back the progress that sg_victory saves and resets what a level starts from.
	/// </summary>
	public static void load_info()
	{
		// Builds each key from a prefix and the level index. For example, i = 3 reads "actLevel3",
		// "starLevel3" and "scoreLevel3". The loop covers the whole array, so with 10 levels the
		// keys end at index 9.
		for (int i = 0; i < myLevel.Length; i++)
		{
			myLevel[i].active = PlayerPrefs.GetInt("actLevel" + i);
			myLevel[i].numStar = PlayerPrefs.GetInt("starLevel" + i);
			myLevel[i].numScore = PlayerPrefs.GetInt("scoreLevel" + i);
		}
		// The coin total is restored from the single key "monet". A missing key gives 0.
		num_monet = PlayerPrefs.GetInt("monet");
		// Bounded by the array's length, which is 5, so the keys read are sh_shop_upg0 to
		// sh_shop_upg4.
		for (int i = 0; i < sh_shop_upg.Length; i++)
		{
			sh_shop_upg[i] = PlayerPrefs.GetInt("sh_shop_upg" + i);
		}
		// These resets repeat the field initializers for the snowman level state. Only the fields
		// written here are reset: sh_cost, sh_damage, healt_dom, bob_healt and the weapon and
		// zombie fields keep whatever values they held.
		sh_sneg = 1f;
		sh_time_num_minut = 3;
		sh_time_num_sec = 0;
		sh_num_star = 0;
		sh_num_podarok = 0;
		// Clears every present flag, however many are collected, so the count in sh_num_podarok
		// and the flags both start empty.
		for (int i = 0; i < sh_podarok.Length; i++)
		{
			sh_podarok[i] = false;
		}
		// Only the running score is zeroed. The per-level scores just loaded into myLevel stay as
		// they are.
		num_score = 0;
	}
}
