/*
 * Runs the game's social and ad layer. OnGUI calls GameApiAndroid on every GUI event. On Android
 * that method handles banners, interstitials, Google Play score submission and the native Escape
 * dialog, then returns true so nothing else is drawn. On other platforms it returns false, and
 * OnGUI draws a paged highscore window fetched from a web script, a gift shop and a friend picker
 * for sending gifts. The windows share the Global static fields (language index, score, coins,
 * social ids, the star_send flag) and are selected by menu_show, which the show_time countdown
 * resets to 0. Start must run first, because it creates the banners and the Java plugin object
 * that later calls use; ConnectSubmitScore registers the Google Play listeners and OnDestroy
 * removes three of them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System;
using UnionAssets.FLE;

public class Highscore : MonoBehaviour
{

    /// <summary>
    /// Assigned only in Start's Android branch, so it stays null on other platforms.
    /// </summary>
    public static Highscore instance;
    /// <summary>
    /// banner1 is a standard banner created at the upper right and shown in the "defaut" scene;
    /// banner2 is a smart banner at the bottom, shown in every scene except "defaut" and
    /// "start_menu".
    /// </summary>
    GoogleMobileAdBanner banner1, banner2;


    /// <summary>
    /// The current player's own photo, downloaded once by GameStateGUI; drawing waits until it is
    /// non-null.
    /// </summary>
    Texture2D oneloaded;
    public GameObject avatar;
    Texture defaulttexture;
    public GameObject namePlayerAndroid;
    public GameObject[] avatar_leader;
    bool one, ConnectGooglePlay;
    //Link
    public string secretKey = "YOUR_SECRET_KEY";
    public string PostScoreUrl = "http://highscores.example/engine/gamephp/postscore.php";
    public string GetHighscoreUrl = "http://highscores.example/engine/gamephp/gethighscore.php";

    /// <summary>
    /// Leaderboard used by SubmitScore, by both LoadTopScores paths and by
    /// ActionScoreRequestReceived.
    /// </summary>
    private const string LEADERBOARD_ID = "YOUR_LEADERBOARD_ID";
    private const string MY_BANNERS_AD_UNIT_ID = "YOUR_BANNER_AD_UNIT_ID";
    private const string MY_INTERSTISIALS_AD_UNIT_ID = "YOUR_INTERSTITIAL_AD_UNIT_ID";


    /// <summary>
    /// Title of the highscore window; GetScore and PostScore overwrite it with loading, waiting or
    /// error text.
    /// </summary>
    string WindowTitel = string.Empty;
    /// <summary>
    /// Title of the shop window: the coin balance when it opens, or the shortfall after a purchase
    /// fails.
    /// </summary>
    string str_windows;
    public GUISkin Skin;
    Rect windowRect;
    /// <summary>
    /// Width of the highscore window; DoMyWindow also uses it to place the Back and close buttons.
    /// </summary>
    public float windowWidth = 380;
    /// <summary>
    /// Update resets this to 350 on every frame; the windows use it to place their bottom buttons
    /// and as their label height.
    /// </summary>
    float windowHeight = 340;
    public int maxNameLength = 10; // Maximum name length
    /// <summary>
    /// Seconds-like countdown for the open window. OnGUI subtracts deltaTime*0.1 on each call, so
    /// at one call per frame the value 10 would last about 100 seconds. OnGUI normally runs more
    /// than once per frame, so the window closes sooner.
    /// </summary>
    public float show_time = 1f;

    /// <summary>
    /// names, foto_url, score_user, monet_user and vkid_user are parallel arrays with one slot per
    /// highscore row, filled by GetScore; only the first num_score rows are valid.
    /// </summary>
    string[] names = new string[100];
    string[] foto_url = new string[100];
    string[] score_user = new string[100];
    string[] monet_user = new string[100];
    string[] vkid_user = new string[100];
    /// <summary>
    /// Avatar texture per highscore row, filled asynchronously by LoadTexture at the row's index.
    /// </summary>
    Texture2D[] loadeds = new Texture2D[100];
    /// <summary>
    /// start_score is the first row on the current page and moves in steps of 5; num_score is the
    /// number of complete rows parsed.
    /// </summary>
    int start_score, num_score;
    /// <summary>
    /// Indexed by the row's monet_user value; only indices 2 and 4 get their own icon, and every
    /// other value uses element 0.
    /// </summary>
    public Texture2D[] hero_icon;

    /// <summary>
    /// Sprite sheet holding a 4x4 grid of loading-animation frames.
    /// </summary>
    public Texture2D Loading;
    /// <summary>
    /// Accumulated seconds; its floor picks the animation frame.
    /// </summary>
    float loading_fps;
    /// <summary>
    /// Sixteen UV rectangles in row order over the 4x4 grid. Texture coordinates start at the
    /// bottom-left, so entries 0-7 cover the lower two rows and entries 8-15 the upper two.
    /// </summary>
    Rect
        [] pos_loading_icon = new Rect[] {
    new Rect (0f, 0f, 0.25f, 0.25f),
    new Rect (0.25f, 0f, 0.25f, 0.25f),
    new Rect (0.5f, 0f, 0.25f, 0.25f),
    new Rect (0.75f, 0f, 0.25f, 0.25f),
    new Rect (0f, 0.25f, 0.25f, 0.25f),
    new Rect (0.25f, 0.25f, 0.25f, 0.25f),
    new Rect (0.5f, 0.25f, 0.25f, 0.25f),
    new Rect (0.75f, 0.25f, 0.25f, 0.25f),
    new Rect (0f, 0.5f, 0.25f, 0.25f),
    new Rect (0.25f, 0.5f, 0.25f, 0.25f),
    new Rect (0.5f, 0.5f, 0.25f, 0.25f),
    new Rect (0.75f, 0.5f, 0.25f, 0.25f),
    new Rect (0f, 0.75f, 0.25f, 0.25f),
    new Rect (0.25f, 0.75f, 0.25f, 0.25f),
    new Rect (0.5f, 0.75f, 0.25f, 0.25f),
    new Rect (0.75f, 0.75f, 0.25f, 0.25f)};

    //Menu show
    public int menu_show;

    //подарки
    int[] podarok_cost = new int[8];
    /// <summary>
    /// Image URLs for the gifts; DoMyShop loads only the first 8 into podarok_texture.
    /// </summary>
    string[] podarok = new string[]
     {
        "http://gifts.example/gift1.jpg",
        "http://gifts.example/gift2.jpg",
        "http://gifts.example/gift3.jpg",
        "http://gifts.example/gift4.jpg",
        "http://gifts.example/gift5.jpg",
        "http://gifts.example/gift6.jpg",
        "http://gifts.example/gift7.jpg",
        "http://gifts.example/gift8.jpg",
        "http://gifts.example/gift9.jpg"
     };

    /// <summary>
    /// Wall attachment ids, indexed by podarok_select and passed to PostToWallUid when a gift is
    /// sent.
    /// </summary>
    string[] podarok_post_wall = new string[]
     {
        "photo-00000000_000000001",
        "photo-00000000_000000002",
        "photo-00000000_000000003",
        "photo-00000000_000000004",
        "photo-00000000_000000005",
        "photo-00000000_000000006",
        "photo-00000000_000000007",
        "photo-00000000_000000008",
        "photo-00000000_000000009"
     };

    /// <summary>
    /// Index (0-7) of the gift chosen in the shop; the friend picker posts this gift.
    /// </summary>
    int podarok_select;

    /// <summary>
    /// Set once the shop has started its texture downloads, so they are not restarted on each GUI
    /// call.
    /// </summary>
    bool podarok_init;
    /// <summary>
    /// Has room for 20 textures, but only indices 0-7 are filled and read.
    /// </summary>
    Texture2D[] podarok_texture = new Texture2D[20];

    //выбираем друзей для подарков
    int frends_start = 0;
    /// <summary>
    /// False while the current friend page still needs its photos requested; paging resets it.
    /// </summary>
    bool frends_init = false;
    /// <summary>
    /// One texture per cell of the 3x5 friend grid.
    /// </summary>
    Texture2D[] frends_texture = new Texture2D[15];
    /// <summary>
    /// Ensures SocialManager.GetFriendsInfo is requested at most once for the life of this
    /// component.
    /// </summary>
    bool frends_init_global = false;


    /// <summary>
    /// Also keeps the Google Play listeners from being registered twice.
    /// </summary>
    bool connect_yes; //Автоматически подключать к игровым сервисам только 1 раз
    bool init_google_play;


    /// <summary>
    /// Reset when Escape is released and by pressedNegative, so holding Escape opens only one
    /// dialog.
    /// </summary>
    bool quit_one_send; //отправлять событие ESP только 1 раз

    /// <summary>
    /// Seconds accumulated since the last banner refresh; reset at 35.
    /// </summary>
    float Time_AD; //разница во времени для обновления

    //стаиля
    GUIStyle style, style2;

    /// <summary>
    /// Set by OnInterstisialsLoaded and cleared by OnInterstisialsOpen; it decides whether to show
    /// an ad or load one.
    /// </summary>
    bool IsInterstisialsAdReady = false;
    /// <summary>
    /// Holds the connected player's name, or a disconnect notice.
    /// </summary>
    string playerLabel;

    /// <summary>
    /// displayTime and displayCollection are the filters OnPlayerConnected uses to load one top
    /// score; displayCollection keeps its default enum value.
    /// </summary>
    GPBoardTimeSpan displayTime = GPBoardTimeSpan.ALL_TIME;
    GPCollectionType displayCollection;

    /// <summary>
    /// Raised by pressedPositive, pressedNegative and pressedNeutral with the tag string they
    /// receive.
    /// </summary>
    public static event Action<string> pressedPositiveEvent;
    public static event Action<string> pressedNegativeEvent;
    public static event Action<string> pressedNeutralEvent;

    /// <summary>
    /// Java plugin instance. It is created only in Start on an Android device and outside the
    /// Editor; the dialog and toast methods skip it in the Editor.
    /// </summary>
    static AndroidJavaObject jo = null;
    static AndroidJavaClass jc = null;

    /// <summary>
    /// Builds two white, word-wrapped, top-left label styles: 16 pt bold italic and 12 pt italic.
    /// </summary>
    void InitStyles()
    {
        style = new GUIStyle();
        style.normal.textColor = Color.white;
        style.fontSize = 16;
        style.fontStyle = FontStyle.BoldAndItalic;
        style.alignment = TextAnchor.UpperLeft;
        style.wordWrap = true;
        style2 = new GUIStyle();
        style2.normal.textColor = Color.white;
        style2.fontSize = 12;
        style2.fontStyle = FontStyle.Italic;
        style2.alignment = TextAnchor.UpperLeft;
        style2.wordWrap = true;
    }

    /// <summary>
    /// Shorthand for the SocialManager singleton used by GameStateGUI.
    /// </summary>
    SocialManager SM
    {
        get { return SocialManager.Instance; }
    }


    /// <summary>
    /// Off Android, Start fixes a default window rectangle and fetches the highscores right away.
    /// On Android, it sets up ads and the native plugin instead.
    /// </summary>
    void Start()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            windowRect = new Rect(120f, 40f, 300, 300);
            StartCoroutine("GetScore");
            menu_show = 0;
        }
        else
        {
            // The leader avatar stays hidden until ActionScoreRequestReceived has a loaded
            // leaderboard to show.
            avatar_leader[0].SetActive(false);

            //Инициируем 
            AndroidAdMobController.instance.Init(MY_BANNERS_AD_UNIT_ID);
            AndroidAdMobController.instance.SetInterstisialsUnitID(MY_INTERSTISIALS_AD_UNIT_ID);

            AndroidAdMobController.instance.addEventListener("on_interstitial_ad_loaded", OnInterstisialsLoaded);
            AndroidAdMobController.instance.addEventListener("on_interstitial_ad_opened", OnInterstisialsOpen);
            AndroidAdMobController.instance.addEventListener("on_ad_purchase_request", OnInAppRequest);

            // Both banners are created here and hidden at once; from then on GameApiAndroid shows
            // whichever one suits the loaded scene.
            CreateBannerUpperRight();

            SmartBottom();

            B1Hide();
            B2Hide();
            // instance is assigned only here, on Android.
            instance = this;

            //Настройка Java для вызова Android Plugin
            if (gameObject != null && gameObject.name != null && !Application.isEditor)
            {

                // AndroidJavaClass needs an Android runtime, so this is skipped in the Editor. The
                // plugin receives this GameObject's name, and the three public pressed* methods
                // take the Tag string that the dialog calls send.
                jc = new AndroidJavaClass("com.werplay.androidutilities.CallActivity");
                jo = jc.CallStatic<AndroidJavaObject>("getInstance");
                jo.Call("setObjectName", gameObject.name);
            }
        }
    }

    /// <summary>
    /// Draws the player's name and score from the localized template. A name longer than 20
    /// characters keeps its first 17 characters plus "...", which is exactly 20. The label is drawn
    /// twice: first in the new style's default colour, then in white one pixel left and down, which
    /// gives the text a shadow edge.
    /// </summary>
    void show_name_num_score(int px, int py, string name)
    {
        GUIStyle fontstyle = new GUIStyle();
        fontstyle.fontStyle = FontStyle.Bold;
        if (name.Length > 20)
        {
            name = name.Remove(17) + "...";
        }
        string str_name = string.Format(Global.str_name_score[Global.Select_Language], name, Global.num_score);
        GUI.Label(new Rect(px, py, Screen.width, 40), str_name, fontstyle);
        fontstyle.normal.textColor = Color.white;
        GUI.Label(new Rect(px - 1, py + 1, Screen.width, 40), str_name, fontstyle);
    }



    /// <summary>
    /// Waits 2 seconds before quitting; pressedPositive starts it from level 0.
    /// </summary>
    IEnumerator QuitGame()
    {
        yield return new WaitForSeconds(2f);
        Application.Quit();
    }

    /// <summary>
    /// Removes the three listeners that ConnectSubmitScore adds, but only while the
    /// GooglePlayConnection singleton still exists.
    /// </summary>
    void OnDestroy()
    {
        if (!SA_Singleton<GooglePlayConnection>.IsDestroyed)
        {
            //Отключаем слушателей
            SA_Singleton<GooglePlayConnection>.instance.removeEventListener("player_connected", OnPlayerConnected);
            SA_Singleton<GooglePlayConnection>.instance.removeEventListener("player_disconnected", OnPlayerDisconnected);
            SA_Singleton<GooglePlayManager>.instance.removeEventListener("score_submited", OnScoreSubmited);
        }
    }

    //отрисовка для андройд

    bool GameApiAndroid()
    {
        // Per-frame Android logic. The banner, avatar and interstitial steps before the platform
        // check run on every platform, while the score submission and Escape handling after it run
        // only on Android. The return value tells OnGUI whether to skip the desktop GUI.
        Global.social_game = 2;

        //----------------------------------------RErefresh Banner
        Time_AD += Time.deltaTime;
        // Every 35 accumulated seconds, the banner belonging to the current scene gets a refresh.
        if (Time_AD > 35f)
        {
            Time_AD = 0f;
            if (Application.loadedLevelName == "defaut")
            {
                B1Refresh();
            }
            else
            {
                B2Refresh();
            }
        }

        // Scene rules: "defaut" shows banner1, "start_menu" shows no banner and the avatar, and
        // every other scene shows banner2 and hides the avatar.
        if (Application.loadedLevelName == "defaut")
        {
            B1Show();
            B2Hide();
            if (avatar.activeSelf)
            {
                avatar.SetActive(false);
            }
        }
        else
        {
            if (Application.loadedLevelName != "start_menu")
            {
                B2Show();
                B1Hide();
                if (avatar.activeSelf)
                {
                    avatar.SetActive(false);
                }
            }
            else if (Application.loadedLevelName == "start_menu")
            {
                B1Hide();
                B2Hide();
                if (!avatar.activeSelf)
                {
                    avatar.SetActive(true);
                }
            }
        }

        // load_reklama works as a two-step switch. On any level other than 0 it first preloads an
        // interstitial and sets the switch to 1. Then, on a level above 1 that differs from
        // level_active, it shows or starts the ad, records the level, sets the switch back to 0
        // and submits the score. Example: on entering level 3 from level 2, both blocks fire in
        // the same call. On the next call only the first block runs again (3 now equals
        // level_active), so the switch rests at 1 until the level changes. Level 1 only preloads.
        if (Application.loadedLevel != 0 && load_reklama == 0)
        {
            if (!IsInterstisialsAdReady)
            {
                LoadInterstitialAd();
            }

            load_reklama = 1;
            Debug.Log("LoadReklama");
        }

        if (Application.loadedLevel > 1 && load_reklama == 1 && Application.loadedLevel != level_active)
        {
            if (IsInterstisialsAdReady)
            {
                ShowInterstitialAd();
            }
            else
            {
                StartInterstitialAd();
            }
            level_active = Application.loadedLevel;
            load_reklama = 0;
            ConnectSubmitScore();
            Debug.Log("Connect");
        }





        if (Application.platform != RuntimePlatform.Android)
        {
            return false;
        }

        // star_send stays set until a connected frame submits the score, so a score earned while
        // offline is sent once the connection is up.
        if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
        {
            if (Global.star_send == true)
            {
                SubmitScore(Global.num_score);
                Global.star_send = false;
            }
        }

        // The first Escape press opens the native dialog: positive quits, negative returns,
        // neutral opens the leaderboard. The answers come back through pressedPositive,
        // pressedNegative and pressedNeutral.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!quit_one_send)
            {

                dialogBoxWithThreeButtons(Global.str_alert[Global.Select_Language], Global.str_you_sure[Global.Select_Language], Global.str_quit[Global.Select_Language], Global.str_return[Global.Select_Language], Global.str_lider[Global.Select_Language], string.Empty, "Tag 002");
                quit_one_send = true;
            }

            if (Application.loadedLevel != 0 && !IsInterstisialsAdReady)
            {
                LoadInterstitialAd();
            }
        }
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            quit_one_send = false;
        }
        return true;
    }

    /// <summary>
    /// Any type above 1 becomes 8, which selects the second set of eight frames; types 0 and 1
    /// offset the index by 0 or 1. For example, loading_fps 13.4 gives frame 13 % 8 = 5, so type 0
    /// draws rectangle 5 and type 2 draws rectangle 13. loading_fps grows on each call, so the
    /// animation runs faster as more icons are drawn.
    /// </summary>
    void DrawLoadingIcon(int px, int py, int type = 0)
    {
        if (type > 1)
        {
            type = 8;
        }
        loading_fps += 1 * Time.deltaTime;
        int current = (int)Mathf.Floor(loading_fps);
        GUI.DrawTextureWithTexCoords(new Rect(px, py, 32f, 32f), Loading, pos_loading_icon[(current % 8) + type]);
    }

    /// <summary>
    /// Stores the downloaded texture at the row index; DoMyWindow shows a loading icon until the
    /// slot is non-null.
    /// </summary>
    IEnumerator LoadTexture(string url, int id_texture)
    {
        WWW www = new WWW(url);
        yield return www;
        loadeds[id_texture] = www.texture;
    }

    IEnumerator LoadTexturePodarok(string url, int id_texture)
    {
        WWW www = new WWW(url);
        yield return www;
        podarok_texture[id_texture] = www.texture;
    }

    IEnumerator LoadTextureFrends(string url, int id_texture)
    {
        WWW www = new WWW(url);
        yield return www;
        frends_texture[id_texture] = www.texture;
    }

    IEnumerator LoadTextureOne(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        oneloaded = www.texture;
    }

    /// <summary>
    /// Recomputes the window rectangle each frame, centred horizontally 40 px from the top. For
    /// example, at a screen width of 1280 and windowWidth 380, x = 640 - 190 = 450. When menu_show
    /// is 0 the rectangle is left as it was.
    /// </summary>
    void Update()
    {
        switch (menu_show)
        {
            case 1:
                windowRect = new Rect(Screen.width / 2 - windowWidth / 2, 40f, windowWidth, 350);
                break;
            case 2:
                windowRect = new Rect(Screen.width / 2 - 300, 40f, 600, 350);
                break;
            case 3:
                windowRect = new Rect(Screen.width / 2 - 300, 40f, 600, 350);
                break;
        }
        windowHeight = 350;
    }

    #region Highscores
    // remember to use StartCoroutine when calling this function!
    IEnumerator GetScore()
    {
        // The response is read in groups of five lines: photo URL, name, score, the hero icon
        // index and the profile id. A row counts only after its fifth line. The field counter i
        // advances on blank lines too, so a blank line in the middle of a record shifts the later
        // fields. A trailing newline produces one empty last element, which only moves i to 1.
        WindowTitel = "Loading";
        WWWForm form = new WWWForm();

        // Asks for as many records as the arrays hold (100).
        form.AddField("limit", foto_url.Length);
        WWW www = new WWW(GetHighscoreUrl, form);
        yield return www;
        string[] contents = www.text.Split("\n"[0]);
        // clear the array incase there is anything in it
        num_score = 0;
        int i = 0;
        // Clears all rows and destroys the old avatar textures before parsing, so rows from an
        // earlier fetch do not remain.
        for (int j = 0; j < foto_url.Length; j++)
        {
            foto_url[j] = null;
            names[j] = null;
            vkid_user[j] = null;
            score_user[j] = null;
            monet_user[j] = null;
            Destroy(loadeds[j]);
        }
        foreach (string w in contents)
        {
            if (w.Trim() != string.Empty)
            {
                if (i == 0)
                {
                    foto_url[num_score] = w;
                    StartCoroutine(LoadTexture(foto_url[num_score], num_score));
                }
                else if (i == 1)
                {
                    names[num_score] = w;
                }
                else if (i == 2)
                {
                    score_user[num_score] = w;
                }
                else if (i == 3)
                {
                    monet_user[num_score] = w;
                }
                else if (i == 4)
                {
                    vkid_user[num_score] = w;
                    i = -1;
                    num_score++;
                }
            }
            i++;
        }
        // Only an empty response counts as an error; any other text leads to the normal localized
        // title.
        if (www.text == string.Empty)
        {
            print("There was an error getting the high score: " + www.error);
            WindowTitel = "There was an error getting the high score";
        }
        else
        {
            WindowTitel = Global.str_windows;
        }
    }

    /// <summary>
    /// Sends the score form signed with a hash: the lowercase hex MD5 of id, photo, score, coins,
    /// visits and secretKey, concatenated as strings. The name is not included. For example, id
    /// "5", photo "p", score 10, coins 2 and visits 3 give "5p1023" followed by the key. A reply of
    /// exactly "done" triggers a fresh GetScore.
    /// </summary>
    IEnumerator PostScore(string _vk_name, string _vk_id, string _vk_photo, int _score, int _monet, int _visits)
    {
        //This connects to a server side php script that will add the name and score.
        // Supply it with a string representing the players name and the players score.
        string hash = Md5Sum(_vk_id + _vk_photo + _score + _monet + _visits + secretKey).ToLower();

        WWWForm form = new WWWForm();
        form.AddField("vk_id", _vk_id);
        form.AddField("vk_name", _vk_name);
        form.AddField("vk_photo", _vk_photo);
        form.AddField("monet", _monet);
        form.AddField("visits", _visits);
        form.AddField("score", _score);
        form.AddField("hash", hash);

        WWW www = new WWW(PostScoreUrl, form);
        WindowTitel = "Wait";

        yield return www;
        if (www.text == "done")
        {
            StartCoroutine("GetScore");
        }
        else
        {
            print("There was an error posting the high score: " + www.error);
            WindowTitel = "There was an error posting the high score";
        }
    }
    #endregion

    void OnGUI()
    {
        // On Android GameApiAndroid returns true and nothing else is drawn; elsewhere the code
        // continues to the desktop GUI.
        if (GameApiAndroid())
        {
            return;
        }

        GameStateGUI(); // получем данные от друзей соц. сетей


        // GameStateGUI has just copied the social id into Global.vk_id. The score is therefore
        // posted only once the social data has loaded, and score_refresh marks the leaderboard as
        // stale.
        if (Global.star_send && !string.IsNullOrEmpty(Global.vk_id))
        {
            Global.star_send = false;
            Global.score_refresh = true;
            StartCoroutine(PostScore(Global.vk_name, Global.vk_id, Global.vk_photo, Global.num_score, Global.icon_game, Global.visits));

        }
        // Toggles the leaderboard window. It refetches only when opening from the closed state
        // with a stale list; pressing it while the shop is open switches straight to the
        // leaderboard.
        if (GUI.Button(new Rect(5, Screen.height - 25, 100, 20), Global.str_lider[Global.Select_Language]))
        {
            if (menu_show == 0 && Global.score_refresh)
            {
                StartCoroutine("GetScore");
                Global.score_refresh = false;
            }
            if (menu_show == 1)
            {
                menu_show = 0;
            }
            else
            {
                show_time = 10f;
                menu_show = 1;
                start_score = 0;
            }

        }
        if (GUI.Button(new Rect(5, Screen.height - 50, 100, 20), Global.str_shop))
        {
            if (menu_show == 2)
            {
                menu_show = 0;
            }
            else
            {
                show_time = 20f;
                menu_show = 2;
                str_windows = string.Format(Global.str_shop_money, Global.num_monet);
            }
        }

        // When the countdown runs out, every window closes.
        if (show_time < 0f)
        {
            menu_show = 0;
        }

        if (menu_show == 0)
        {
            return;
        }

        show_time -= 1 * Time.deltaTime * 0.1f;

        GUI.skin = Skin;
        // Only one window is open at a time, so all three share window id 0.
        switch (menu_show)
        {
            case 1:
                windowRect = GUI.Window(0, windowRect, DoMyWindow, WindowTitel);
                break;
            case 2:
                windowRect = GUI.Window(0, windowRect, DoMyShop, str_windows);
                break;
            case 3:
                windowRect = GUI.Window(0, windowRect, DoMyFrendsPriz, Global.str_shop_frends_priz);
                break;
        }
    }

    /// <summary>
    /// Inclusive rectangle test against the current event's mouse position. Inside a GUI.Window
    /// callback that position is relative to the window, like the rectangles the callers pass in.
    /// Example: px 45 and sx 48 accept x from 45 to 93.
    /// </summary>
    bool test_mouse_zona(int px, int py, int sx, int sy)
    {
        //тестируем зону клика
        Event e = Event.current;

        if (e.mousePosition.x >= px)
        {
            if (e.mousePosition.y >= py)
            {
                if (e.mousePosition.x <= px + sx)
                {
                    if (e.mousePosition.y <= py + sy)
                    {

                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// level_active is the last level for which GameApiAndroid showed an interstitial; load_reklama
    /// is its two-step switch.
    /// </summary>
    int level_active;
    int load_reklama;


    /// <summary>
    /// Friend picker: a 3x5 grid for the page starting at frends_start. Clicking an avatar posts
    /// the selected gift to that friend's wall, and clicking a name opens the friend's profile
    /// page.
    /// </summary>
    void DoMyFrendsPriz(int windowID)
    {
        if (GUI.Button(new Rect(560, 4, 23, 16), "X"))
        {
            menu_show = 0;
            return;
        }
        Event current = Event.current;
        // frends_init becomes true only when at least one photo URL exists. While the friend list
        // has not arrived yet, each call retries the requests.
        if (!frends_init)
        {
            for (int texture_id = 0; texture_id < frends_texture.Length; texture_id++)
            {
                if (frends_texture[texture_id])
                {
                    Destroy(frends_texture[texture_id]);
                }
                if (!string.IsNullOrEmpty(Global.frends_foto[texture_id + frends_start]))
                {
                    StartCoroutine(LoadTextureFrends(Global.frends_foto[texture_id + frends_start], texture_id));
                    frends_init = true;
                }
            }
        }
        int m = 0;
        for (int j = 0; j < 3; j++)
        {
            for (int k = 0; k < 5; k++)
            {
                if (frends_texture[m])
                {
                    if (test_mouse_zona(45 + (k * 115), 30 + (j * 90), 48, 48))
                    {
                        if ((current.button == 0) && current.type == EventType.MouseDown)
                        {
                            SocialManager.PostToWallUid(Global.frends_id[m + frends_start], podarok_post_wall[podarok_select], Global.str_send4);
                        }
                        // A hovered avatar is drawn 4 px smaller and 3 px further in, which gives
                        // a pressed look.
                        GUI.DrawTexture(new Rect(48 + (k * 115), 30 + (j * 90), 44, 44), frends_texture[m]);
                    }
                    else
                    {
                        GUI.DrawTexture(new Rect(45 + (k * 115), 30 + (j * 90), 48, 48), frends_texture[m]);
                    }
                }
                else if (!string.IsNullOrEmpty(Global.frends_foto[m + frends_start]))
                {
                    DrawLoadingIcon(60 + (k * 115), 40 + (j * 90), 0);
                }

                if (test_mouse_zona(15 + (k * 115), 80 + (j * 90), 110, 40))
                {
                    if ((current.button == 0) && current.type == EventType.MouseDown)
                    {
                        // Ids and names pass through EscapeJsString, so quotes or backslashes in
                        // them stay inside the JavaScript string literals.
                        string js = "window.open('https://vk.com/id{0}','{1}')";
                        string js2 = string.Format(js, EscapeJsString(Global.frends_id[m + frends_start]), EscapeJsString(Global.frends_name[m + frends_start]));
                        Application.ExternalEval(js2);
                    }
                    GUI.Label(new Rect(15 + (k * 115), 80 + (j * 90), 110, windowHeight), Global.frends_name[m + frends_start]);
                }
                else
                {
                    GUI.Label(new Rect(15 + (k * 115), 80 + (j * 90), 110, windowHeight), Global.frends_name[m + frends_start]);
                }
                m++;
            }
        }

        //Кнопка далее
        if ((frends_start + 15) < Global.frends_num)
        {
            if (GUI.Button(new Rect(20, windowHeight - 40, 70, 30), Global.str_next))
            {
                frends_start += 15;
                frends_init = false;
            }
        }

        //Кнопка назад
        if (GUI.Button(new Rect(510, windowHeight - 40, 70, 30), Global.str_back))
        {
            if (frends_start > 0)
            {
                frends_start -= 15;
                frends_init = false;
            }
            else
            {
                menu_show = 2;
            }
        }
        //Кнопка - Подарить самому себе
        if (GUI.Button(new Rect(200, windowHeight - 40, 200, 30), Global.str_shop_sebepodarok))
        {
            // Posts the selected gift to the player's own wall.
            SocialManager.PostToWallUid(Global.vk_id, podarok_post_wall[podarok_select], Global.str_send4);
        }
    }

    void DoMyWindow(int windowID)
    {
        GUI.skin = Skin;
        Event current = Event.current;
        // counter is the 1-based rank shown beside each row. Rows with a null name are skipped
        // without advancing j, so the visible rows stay packed together.
        int counter = 1 + start_score;
        int j = 0;
        for (int i = start_score; i < start_score + 5; i++)
        {
            if ((names[i] != null) && (i < foto_url.Length))
            {
                GUI.Label(new Rect(12, 30 + (j * 55), 20, windowHeight), counter.ToString());
                GUI.Label(new Rect(85, 30 + (j * 55), 110, windowHeight), names[i]);
                int hero = Convert.ToInt32(monet_user[i]);
                // The monet_user text is parsed into the hero icon index. Only 2 or 4, and only if
                // below hero_icon.Length, get their own icon; for example "3" falls back to icon
                // 0.
                if (hero < hero_icon.Length && ((hero == 4) | (hero == 2)))
                {
                    GUI.DrawTexture(new Rect(210, 30 + (j * 55), 48, 48), hero_icon[hero]);
                }
                else
                {
                    GUI.DrawTexture(new Rect(210, 30 + (j * 55), 48, 48), hero_icon[0]);
                }
                GUI.Label(new Rect(270, 30 + (j * 55), 80, windowHeight), score_user[i]);

                if (loadeds[i])
                {
                    if (test_mouse_zona(35, 30 + (j * 55), 48, 48))
                    {

                        if ((current.button == 0) && current.type == EventType.MouseDown)
                        {
                            string js = "window.open('https://vk.com/id{0}','{1}')";
                            string js2 = string.Format(js, EscapeJsString(vkid_user[i]), EscapeJsString(names[i]));
                            Application.ExternalEval(js2);
                        }
                        GUI.DrawTexture(new Rect(32, 32 + (j * 55), 44, 44), loadeds[i]);

                    }
                    else
                    {
                        GUI.DrawTexture(new Rect(35, 30 + (j * 55), 48, 48), loadeds[i]);
                    }
                }
                else
                {
                    DrawLoadingIcon(40, 40 + (j * 55), 0);
                }
                counter++;
                j++;
            }
        }
        // Pages move by 5 rows. With num_score 12, the pages start at 0, 5 and 10; at 10, the test
        // 15 < 12 fails, so Next is hidden.
        if ((start_score + 5) < num_score)
        {
            if (GUI.Button(new Rect(20, windowHeight - 40, 70, 30), Global.str_next))
            {
                start_score += 5;
            }
        }

        if (start_score > 0)
        {
            if (GUI.Button(new Rect(windowWidth - 90, windowHeight - 40, 70, 30), Global.str_back))
            {
                start_score -= 5;
            }
        }

        if (GUI.Button(new Rect(windowWidth - 36, 4, 23, 16), "X"))
        {
            menu_show = 0;
        }
    }

    /// <summary>
    /// //магазин для подарков
    /// </summary>
    /// <param name="windowID"></param>
    void DoMyShop(int windowID)
    {
        // Gift shop: a 2x4 grid of the first 8 gifts, each with a buy button labelled with its
        // cost. A purchase that the player can afford opens the friend picker; one that is not
        // affordable updates the window title.
        GUI.skin = Skin;

        // Requests only textures that are still missing. The flag is set before the downloads
        // finish, and each tile shows a loading icon until its texture arrives.
        if (!podarok_init)
        {
            for (int i = 0; i < 8; i++)
            {
                if (podarok_texture[i] == null)
                {
                    StartCoroutine(LoadTexturePodarok(podarok[i], i));
                }
            }
            podarok_init = true;
        }
        if (GUI.Button(new Rect(560, 4, 23, 16), "X"))
        {
            menu_show = 0;
        }
        int m = 0;
        for (int j = 0; j < 2; j++)
        {
            for (int k = 0; k < 4; k++)
            {
                if (podarok_texture[m])
                {
                    GUI.DrawTexture(new Rect(30 + (k * 135), 30 + (j * 150), 128, 128), podarok_texture[m]);
                    string str = string.Format(Global.str_bay, podarok_cost[m]);
                    if (GUI.Button(new Rect(30 + (k * 135), 30 + (j * 150) + 110, 100, 30), str))
                    {

                        // On success, the code switches to the friend picker, requests the friend
                        // list on the first purchase only, and remembers which gift to send. On
                        // failure, the title shows the balance minus the cost; for example, 3
                        // coins against a cost of 5 shows -2.
                        if (Global.num_monet >= podarok_cost[m])
                        {
                            menu_show = 3;//для выбора человека
                            if (!frends_init_global)
                            {
                                SocialManager.GetFriendsInfo();
                                frends_init_global = true;

                            }

                            podarok_select = m; // необходимый ли нам подарок

                        }
                        else
                        {
                            str_windows = string.Format(Global.str_shop_moneyno, Global.num_monet - (podarok_cost[m]));
                        }
                    }
                }
                else
                {
                    DrawLoadingIcon(35 + (k * 135) + (128 / 2), 30 + (j * 135) + (128 / 2), 0);
                }
                m++;
            }
        }
    }


    private static string EscapeJsString(string value)
    {
        if (value == null)
        {
            return string.Empty;
        }
        StringBuilder sb = new StringBuilder(value.Length);
        foreach (char c in value)
        {
            if (char.IsLetterOrDigit(c) || c == ' ' || c == '_' || c == '-' || c == '.')
            {
                sb.Append(c);
            }
            else
            {
                sb.Append("\\u").Append(((int)c).ToString("x4"));
            }
        }
        return sb.ToString();
    }

    //Используем Md5
    public string Md5Sum(string input)
    {
        // Первый этап: понять hash сумму
        MD5 md5 = System.Security.Cryptography.MD5.Create();
        // ASCII encoding turns every non-ASCII character into '?', so such characters in the id or
        // photo URL change the hash input.
        byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
        byte[] hash = md5.ComputeHash(inputBytes);
        // Второй этап: Сделать её в нужном нам количестве
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            // Each of the 16 hash bytes becomes two uppercase hex digits, giving 32 characters;
            // PostScore lowercases them.
            sb.Append(hash[i].ToString("X2"));
        }
        return sb.ToString();
    }

    //отрисовка для VK
    void GameStateGUI()
    {
        // Nothing is drawn until the social manager has loaded. After that, the first call for the
        // user starts the photo download, and later calls draw the name, score and photo once the
        // photo exists, at a scene-dependent position. Id, name and photo are copied into Global
        // on every call so that PostScore can use them.
        if (!SM.IsLoaded)
        {
            return;
        }

        Global.social_game = 1;



        if (SM.SocialData.ContainsKey(SM.UserId))
        {
            SocialData socialData = SM.SocialData[SM.UserId];
            if (!one)
            {
                StartCoroutine(LoadTextureOne(socialData.Photo));
                one = true;
            }
            else if (oneloaded)
            {
                if (Application.loadedLevelName == "scena_violetta")
                {
                    show_name_num_score(160, 12, socialData.FormatName);
                    GUI.DrawTexture(new Rect(100f, 5f, 48f, 48f), oneloaded);
                }
                else
                {
                    show_name_num_score(10, Screen.height - 135, socialData.FormatName);
                    GUI.DrawTexture(new Rect(10f, Screen.height - 190, 48f, 48f), oneloaded);
                }
            }

            Global.vk_id = socialData.ViewerId;
            Global.vk_name = socialData.FormatName;
            Global.vk_photo = socialData.Photo;
        }

        if (GUI.Button(new Rect(5, Screen.height - 75, 100, 20), Global.str_priglasit))
        {
            SocialManager.InviteFriends();
        }

        if (GUI.Button(new Rect(5, Screen.height - 100, 100, 20), Global.str_nawall))
        {
            SocialManager.PostToWall(Global.str_send3);
        }

    }

    #region GooglePlay

    /// <summary>
    /// Shows the requested product id and reports a successful resolution back to the ad
    /// controller.
    /// </summary>
    void OnInAppRequest(CEvent e)
    {
        string sku = (string)e.data;

        AN_PoupsProxy.showMessage("In App Request", "In App Request for product Id: " + sku + " received");
        AndroidAdMobController.instance.RecordInAppResolution(GADInAppResolution.RESOLUTION_SUCCESS);
    }


    private void StartInterstitialAd()
    {
        AndroidAdMobController.instance.StartInterstitialAd();
    }

    private void LoadInterstitialAd()
    {
        AndroidAdMobController.instance.LoadInterstitialAd();
    }

    private void ShowInterstitialAd()
    {
        AndroidAdMobController.instance.ShowInterstitialAd();
    }

    /// <summary>
    /// Each Create* method below stores its new banner in banner1 and replaces the reference it
    /// held before; B1Destroy releases a banner through the controller.
    /// </summary>
    private void CreateBannerCustomPos()
    {
        banner1 = AndroidAdMobController.instance.CreateAdBanner(300, 100, GADBannerSize.BANNER);
    }

    //Cоздаём баннер
    private void CreateBannerUpperRight()
    {
        banner1 = AndroidAdMobController.instance.CreateAdBanner(TextAnchor.UpperRight, GADBannerSize.BANNER);
    }
    private void CreateBannerUpperCenter()
    {
        banner1 = AndroidAdMobController.instance.CreateAdBanner(TextAnchor.UpperCenter, GADBannerSize.BANNER);
    }
    private void CreateBannerBottomLeft()
    {
        banner1 = AndroidAdMobController.instance.CreateAdBanner(TextAnchor.LowerLeft, GADBannerSize.BANNER);
    }
    private void CreateBannerBottomCenter()
    {
        banner1 = AndroidAdMobController.instance.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.BANNER);
    }
    private void CreateBannerBottomRight()
    {
        banner1 = AndroidAdMobController.instance.CreateAdBanner(TextAnchor.LowerRight, GADBannerSize.BANNER);
    }
    private void B1Hide()
    {
        if (banner1 != null)
        {
            banner1.Hide();
        }
    }
    private void B1Show()
    {
        if (banner1 != null)
        {
            banner1.Show();
        }
    }
    private void B1Refresh()
    {
        if (banner1 != null)
        {
            banner1.Refresh();
        }
    }
    /// <summary>
    /// Clearing the reference makes the later B1 calls do nothing.
    /// </summary>
    private void B1Destroy()
    {
        if (banner1 != null)
        {
            AndroidAdMobController.instance.DestroyBanner(banner1.id);
            banner1 = null;
        }
    }

    /// <summary>
    /// SmartTOP and SmartBottom put a full-width smart banner into banner2.
    /// </summary>
    private void SmartTOP()
    {
        banner2 = AndroidAdMobController.instance.CreateAdBanner(TextAnchor.UpperCenter, GADBannerSize.SMART_BANNER);
    }

    private void SmartBottom()
    {
        banner2 = AndroidAdMobController.instance.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);
    }

    private void B2Hide()
    {
        if (banner2 != null)
        {
            banner2.Hide();
        }
    }
    private void B2Show()
    {
        if (banner2 != null)
        {
            banner2.Show();
        }
    }
    private void B2Refresh()
    {
        if (banner2 != null)
        {
            banner2.Refresh();
        }
    }

    /// <summary>
    /// Requires banner2 to be non-null, unlike the other B2 methods.
    /// </summary>
    private void B2Destroy()
    {
        AndroidAdMobController.instance.DestroyBanner(banner2.id);
        banner2 = null;
    }
    //Меняем позицию
    private void ChangePosToMiddle()
    {
        banner1.SetBannerPosition(TextAnchor.MiddleCenter);
    }

    /// <summary>
    /// Does nothing while the player is not connected; nothing is queued here.
    /// </summary>
    private void SubmitScore(int score)
    {
        if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
        {
            SA_Singleton<GooglePlayManager>.instance.SubmitScoreById(LEADERBOARD_ID, score);
        }
    }

    //Слушатели
    private void OnPlayerDisconnected()
    {
        SA_StatusBar.text = "Player Disconnected";
        playerLabel = "Player Disconnected";
    }

    /// <summary>
    /// Loads one top score with the displayTime and displayCollection filters.
    /// </summary>
    private void OnPlayerConnected()
    {
        SA_StatusBar.text = "Player Connected";
        playerLabel = SA_Singleton<GooglePlayManager>.instance.player.name;
        SA_Singleton<GooglePlayManager>.instance.LoadTopScores(LEADERBOARD_ID, displayTime, displayCollection, 1);
    }

    private void OnConnectionResult(CEvent e)
    {
        GooglePlayConnectionResult result = e.data as GooglePlayConnectionResult;
        SA_StatusBar.text = "Connection Resul:  " + result.code.ToString();
        Debug.Log(result.code.ToString());
    }

    /// <summary>
    /// After a submission, reloads the global and the friends top 10 for all time.
    /// </summary>
    private void OnScoreSubmited(CEvent e)
    {
        GooglePlayResult result = e.data as GooglePlayResult;
        SA_StatusBar.text = "Score Submit Resul:  " + result.message;
        SA_Singleton<GooglePlayManager>.instance.LoadTopScores(LEADERBOARD_ID, GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL, 10);
        SA_Singleton<GooglePlayManager>.instance.LoadTopScores(LEADERBOARD_ID, GPBoardTimeSpan.ALL_TIME, GPCollectionType.FRIENDS, 10);
    }

    GPLeaderBoard loadedLeaderBoard;
    /// <summary>
    /// Reads the cached leaderboard and fills leader avatar 0 with the first all-time global entry
    /// whose player record is known, then stops. The player's icon becomes a sprite with a centred
    /// pivot at 200 pixels per unit. The obj argument is not read.
    /// </summary>
    private void ActionScoreRequestReceived(GooglePlayResult obj)
    {
        loadedLeaderBoard = SA_Singleton<GooglePlayManager>.instance.GetLeaderBoard(LEADERBOARD_ID);



        if (loadedLeaderBoard == null)
        {
            return;
        }
        else
        {
            Debug.Log("HERNA");
            avatar_leader[0].SetActive(true);
        }
        List<GPScore> scores = loadedLeaderBoard.GetScoresList(GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL);
        foreach (GPScore s in scores)
        {
            GooglePlayerTemplate p = SA_Singleton<GooglePlayManager>.instance.GetPlayerById(s.playerId);
            if (p == null)
            {
                continue;
            }
            avatar_leader[0].transform.FindChild("txtscore").GetComponent<CCText>().Text = s.score.ToString();
            avatar_leader[0].transform.FindChild("txtname").GetComponent<CCText>().Text = p.name;
            if (p.hasIconImage)
            {
                Texture2D tx = p.icon;
                Rect rec = new Rect(0, 0, tx.width, tx.height);
                avatar_leader[0].GetComponent<SpriteRenderer>().sprite = Sprite.Create(tx, rec, new Vector2(0.5f, 0.5f), 200);
            }
            break;
        }
    }

    /// <summary>
    /// The first call while disconnected enables the games API, connects and subscribes the
    /// handlers. connect_yes prevents a repeat even after a later disconnect. Every call then
    /// attempts a submission, which takes effect only if the connection is already up.
    /// </summary>
    public void ConnectSubmitScore()
    {
        if ((GooglePlayConnection.state != GPConnectionState.STATE_CONNECTED) && !connect_yes)
        {
            AndroidNativeSettings.Instance.EnableGamesAPI = true;
            SA_Singleton<GooglePlayConnection>.instance.connect();
            SA_Singleton<GooglePlayConnection>.instance.addEventListener("player_connected", OnPlayerConnected);
            SA_Singleton<GooglePlayConnection>.instance.addEventListener("player_disconnected", OnPlayerDisconnected);
            SA_Singleton<GooglePlayManager>.instance.addEventListener("score_submited", OnScoreSubmited);
            SA_Singleton<GooglePlayManager>.instance.ActionScoreRequestReceived += ActionScoreRequestReceived;


            // If the connection is already established at this point, the connected handler is run
            // directly.
            if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
            {
                OnPlayerConnected();
            }
            connect_yes = true;
        }
        SubmitScore(Global.num_score);
    }

    void OnInterstisialsLoaded()
    {
        // Mark the ad as ready so it can be shown later
        IsInterstisialsAdReady = true;
    }

    void OnInterstisialsOpen()
    {
        // Mark as the ad as not ready so it will be loaded and shown again later
        IsInterstisialsAdReady = false;
    }




    /// <summary>
    /// Forwards to the Java plugin and passes the Tag through, which identifies the dialog when an
    /// answer arrives. In the Editor, where jo is never created, nothing happens.
    /// </summary>
    public void dialogBoxWithThreeButtons(string title, string message, string positiveButtonText, string negativeButtonText, string neutralButtonText, string iconName, string Tag)
    {
        if (!Application.isEditor)
        {
            jo.Call("dialogBoxWithThreeButtons", title, message, positiveButtonText, negativeButtonText, neutralButtonText, iconName, Tag);
        }
    }

    public void dialogBoxWithTwoButtons(string title, string message, string positiveButtonText, string negativeButtonText, string iconName, string Tag)
    {
        if (!Application.isEditor)
        {
            jo.Call("dialogBoxWithTwoButtons", title, message, positiveButtonText, negativeButtonText, iconName, Tag);
        }
    }

    public void dialogBoxWithOneButton(string title, string message, string positiveButtonText, string iconName, string Tag)
    {
        if (!Application.isEditor)
        {
            jo.Call("dialogBoxWithOneButton", title, message, positiveButtonText, iconName, Tag);
        }
    }

    public void toastLong(string message)
    {
        if (!Application.isEditor)
        {
            jo.Call("toastLong", message);
        }
    }

    public void toastShort(string message)
    {
        if (!Application.isEditor)
        {
            jo.Call("toastShort", message);
        }
    }
    /// <summary>
    /// At level 0, confirming quits after 2 seconds. At any other level, a ready interstitial is
    /// shown first and then level 0 is loaded.
    /// </summary>
    public void pressedPositive(string Tag)
    {
        if (pressedPositiveEvent != null)
        {
            pressedPositiveEvent(Tag);
        }
        if (Application.loadedLevel == 0)
        {
            StartCoroutine("QuitGame");
        }
        else
        {
            if (IsInterstisialsAdReady)
            {
                ShowInterstitialAd();
            }
            Application.LoadLevel(0);
        }
    }

    /// <summary>
    /// Allows Escape to open the dialog again.
    /// </summary>
    public void pressedNegative(string Tag)
    {
        if (pressedNegativeEvent != null)
        {
            pressedNegativeEvent(Tag);
        }
        quit_one_send = false;
    }

    /// <summary>
    /// Connects and submits if needed, but opens the leaderboard UI only if the connection is
    /// already up at this call. A first press that has to start the connection opens nothing.
    /// </summary>
    public void showLeaderBoard()
    {
        ConnectSubmitScore();
        if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
        {
            SA_Singleton<GooglePlayManager>.instance.showLeaderBoardsUI();
        }
    }

    /// <summary>
    /// The neutral button of the Escape dialog carries the leaderboard label, so answering with it
    /// opens the leaderboard.
    /// </summary>
    public void pressedNeutral(string Tag)
    {
        if (pressedNeutralEvent != null)
        {
            pressedNeutralEvent(Tag);
        }
        showLeaderBoard();
    }
    #endregion
}
