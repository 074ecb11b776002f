using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The game's scene, built in code as the engine would load it: the managers, the two button
/// prefabs and the panels with their buttons bound to MainGui. Do runs one typed command and
/// returns the screen.
/// </summary>
public class Scene
{
    GameObject Canvas;
    public GameObjects Objects;
    public MainGui Gui;
    List<Button> numbered = new List<Button>();

    public static Scene Build(string prefsPath = null)
    {
        EngineHost.Reset(prefsPath);
        Scene scene = new Scene();
        scene.Create();
        EngineHost.Frame();
        return scene;
    }

    void Create()
    {
        GameObject managers = new GameObject("Managers");
        managers.SetActive(false);
        GameObjects o = Objects = managers.AddComponent<GameObjects>();
        managers.AddComponent<Transitions>();
        MusicManager music = managers.AddComponent<MusicManager>();
        music.audioSource = managers.AddComponent<AudioSource>();
        music.audioClips = Named<AudioClip>("click", "key", "correct", "wrong", "level complete", "reward");
        managers.AddComponent<GameData>();
        managers.AddComponent<InputKeyboardHandler>().inputSprites = Named<Sprite>("normal", "revealed", "correct", "key", "key hidden", "wrong");
        MainGui gui = Gui = managers.AddComponent<MainGui>();
        managers.AddComponent<Strings>();
        managers.AddComponent<Social>();
        managers.AddComponent<Advertisements>();
        managers.AddComponent<Native>();
        managers.AddComponent<InAppPurchase>();
        managers.AddComponent<VideoHelper>();
        Label("FPS", null).AddComponent<HUDFPS>();
        Progress progress = new GameObject("Progress").AddComponent<Progress>();
        progress.emptyTex = new Texture2D { name = "empty" };
        progress.fullTex = new Texture2D { name = "full" };

        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        o.IpBtn = Prefab("IpBtn", prefabs, "normal");
        o.keyBtn = Prefab("keyBtn", prefabs, "key");
        o.AudioOn = new Sprite { name = "sound on" };
        o.AudioOff = new Sprite { name = "sound off" };
        Canvas = new GameObject("Canvas");

        GameObject p = o.MainPanel = Panel("MainPanel");
        GameObject coins = Label("CoinText", p);
        gui.LevelInfo = Label("LevelInfo", p);
        gui.ProgressBar = new GameObject("ProgressBar");
        gui.ProgressBar.transform.parent = p.transform;
        GameObject audioIcon = Image("AudioIcon", null);
        Button("AudioButton", p, () => gui.AudioListener(audioIcon));
        audioIcon.transform.parent = p.transform.FindChild("AudioButton");
        Button("Play", p, gui.PlayButtonListener);
        Button("Settings", p, gui.SettingButtonListener);
        Button("BuyCoins", p, gui.BuyCoinsListener);
        Button("FreeCoins", p, gui.ListenerFreeCoins);
        Button("FreeHints", p, gui.FreeHintsListener);
        Button("MoreGames", p, gui.MoreGamesListener);
        Button("MoreGamesPack1", p, gui.MoreGamesPack1Listener);
        Button("MoreGamesPack2", p, gui.MoreGamesPack2Listener);
        Button("MoreGamesPack3", p, gui.MoreGamesPack3Listener);
        Button("MoreGamesPack4", p, gui.MoreGamesPack4Listener);
        Button("MoreGamesPack5", p, gui.MoreGamesPack5Listener);

        p = o.GamePanel = Panel("GamePanel");
        o.LevelIndex_txt = Label("LevelIndex_txt", p);
        o.ProgressBar_img = Image("ProgressBar_img", p);
        o.CoinText = new[] { coins, Label("CoinText", p) };
        o.Poster_img = Button("Poster_img", p, () => gui.ScaleUpPoster(0));
        o.Poster_img.AddComponent<Image>();
        o.inputBox = Empty("inputBox", p);
        o.KeyBoard_panel = Empty("KeyBoard_panel", p);
        o.lstGo_PuzzleSolvers = new[] { Button("Reveal", p, gui.ListenerRevealBtn), Button("Remove", p, gui.ListenerRemoveBtn), Button("Solve", p, gui.ListenerSolveBtn) };
        Button("Back", p, gui.ListenerBackBtn);
        Button("Skip", p, gui.SkipQuizListener);

        p = o.solvedInfo_panel = gui.SolvedInfo = Panel("solvedInfo_panel");
        o.SolvedInfoPostr_img = Image("SolvedInfoPostr_img", p);
        o.SolvedReward_txt = Label("SolvedReward_txt", p);
        o.BlastConfetti = Empty("BlastConfetti", p);
        o.BlastConfetti.AddComponent<ParticleSystem>();
        o.SolvedPuzzleNextCenter = Button("SolvedPuzzleNextCenter", p, gui.ListenerNextBtn_SolvedInfo);
        o.SolvedPuzzlNextBtn = Button("SolvedPuzzlNextBtn", p, () => gui.NextQuizListener(o.SolvedPuzzlNextBtn));
        o.SolvedPuzzleRateUsbtn = Button("SolvedPuzzleRateUsbtn", p, gui.RateUsListener);
        o.SolvedPuzzMoreGamesBtn = Button("SolvedPuzzMoreGamesBtn", p, gui.MoreGamesListener);

        p = o.SettingPanel = Panel("SettingPanel");
        o.Vibration_txt = Button("Vibration_txt", p, gui.VibrateListener);
        o.Vibration_txt.AddComponent<Text>();
        Button("Tutorial", p, gui.TutorialListener);
        Button("Credit", p, gui.CreditListener);
        Button("Disclaimer", p, gui.ListenerDiskableBtn);
        Button("Mail", p, gui.ListenerDropAMail);
        Button("Reset", p, gui.ResetListener);
        Button("Close", p, gui.CloseButtonListener);

        p = o.TutorialPanel = Panel("TutorialPanel");
        p.AddComponent<Animation>();
        Button("Next", p, gui.TutorialNextButtonListener);
        o.TutorialPrevBtn = Button("TutorialPrevBtn", p, gui.TutorialPreviousButtonListener);

        p = o.IAPPanel = Panel("IAPPanel");
        o.MessageText = Label("MessageText", p);
        for (int i = 1; i <= 4; i++)
        {
            int pack = i;
            Button("Pack" + pack, p, () => gui.ListenerCoinsPack(pack));
        }
        Button("Video", p, () => gui.ListenerWatchVideoBtn(0));
        Button("Close", p, gui.CloseButtonListener);

        p = o.FreeCoinsPanel = Panel("FreeCoinsPanel");
        o.FreeHintsLikeUsFacebook = Button("FreeHintsLikeUsFacebook", p, gui.ListenerFbLikeBtn);
        o.FreeHintsLikeUsFacebookUsed = Label("FreeHintsLikeUsFacebookUsed", p, "Used");
        o.FreeHintsFollowUsGPlus = Button("FreeHintsFollowUsGPlus", p, gui.ListeneFollowGplus);
        o.FreeHintsFollowUsGPlusUsed = Label("FreeHintsFollowUsGPlusUsed", p, "Used");
        o.FreeHintsRateUs = Button("FreeHintsRateUs", p, gui.ListeneRateUs);
        o.FreeHintsRateUsUsed = Label("FreeHintsRateUsUsed", p, "Used");
        Button("Video", p, () => gui.ListenerWatchVideoBtn(0));
        Button("Close", p, gui.CloseButtonListener);

        p = o.InterstitialPanel = Panel("InterstitialPanel");
        Button("Download", p, gui.ListenerDownloadGameBtn);
        Button("Back", p, gui.ListenerInstallAppBackClicked);

        p = o.RatePanel = Panel("RatePanel");
        Label("TextContent", p);
        Button("Rate", p, gui.RateUsListener);
        Button("Close", p, gui.CloseButtonListener);

        p = o.ImageScalePanel = Panel("ImageScalePanel");
        p.AddComponent<Image>();
        p.AddComponent<Animation>();
        Image("Poster", p);
        Button("Close", p, gui.ScaleDownPoster);

        p = o.DiskableTxt = Panel("DiskableTxt");
        o.DiskableTxtHeading = Label("DiskableTxtHeading", p);
        o.DiskableTxtMsg = Label("DiskableTxtMsg", p);
        Button("Close", p, gui.CloseButtonListener);

        p = o.GameDownloadPanel = Panel("GameDownloadPanel");
        o.GameDownloadMsg = Label("GameDownloadMsg", p);
        Button("Close", p, gui.CloseButtonListener);

        p = o.ConfirmPanel = Panel("ConfirmPanel");
        o.ConfirmDiaHeader_txt = Label("ConfirmDiaHeader_txt", p);
        o.ConfirmDiaMsg_txt = Label("ConfirmDiaMsg_txt", p);
        Button("Yes", p, gui.ListenerYesConfirmedBtn);
        Button("No", p, gui.CloseButtonListener);

        p = o.MessagePanel = Panel("MessagePanel");
        o.MsgUserHeading_txt = Label("MsgUserHeading_txt", p);
        o.MsgUserInfo_txt = gui.Message = Label("MsgUserInfo_txt", p);
        Button("Ok", p, gui.CloseButtonListener);

        foreach (Transform panel in Canvas.transform.Cast<Transform>().Skip(1)) panel.gameObject.SetActive(false);
        managers.SetActive(true);
    }

    static T[] Named<T>(params string[] names) where T : Object, new()
    {
        return names.Select(n => new T { name = n }).ToArray();
    }

    static GameObject Empty(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        return go;
    }

    GameObject Panel(string name) { return Empty(name, Canvas); }

    static GameObject Label(string name, GameObject parent, string text = "")
    {
        GameObject go = Empty(name, parent);
        go.AddComponent<Text>().text = text;
        return go;
    }

    static GameObject Image(string name, GameObject parent)
    {
        GameObject go = Empty(name, parent);
        go.AddComponent<Image>();
        return go;
    }

    static GameObject Button(string name, GameObject parent, UnityAction onClick)
    {
        GameObject go = Empty(name, parent);
        go.AddComponent<Button>().onClick.AddListener(onClick);
        return go;
    }

    static GameObject Prefab(string name, GameObject parent, string sprite)
    {
        GameObject go = Button(name, parent, () => { });
        go.AddComponent<Image>().sprite = new Sprite { name = sprite };
        go.AddComponent<Animation>();
        Label("Text", go);
        return go;
    }

    /// <summary>
    /// Runs one typed command: tap X (a number on the last screen, a name or a shown text), back,
    /// wait S, pause. Then game time goes on, S seconds or a tenth of a second, and it returns what
    /// it says followed by the screen.
    /// </summary>
    public string Do(string command)
    {
        string[] words = command.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        string said = "";
        float seconds = 0.1f;
        switch (words[0])
        {
            case "tap":
                Button button = Find(arg);
                if (button == null) said = "no button " + arg + "\n";
                else if (!EngineHost.Tap(button)) said = arg + " does not answer\n";
                break;
            case "back":
                EngineHost.Back();
                break;
            case "wait":
                seconds = float.Parse(arg, CultureInfo.InvariantCulture);
                break;
            case "pause":
                EngineHost.Pause();
                break;
            default:
                said = "commands: tap X, back, wait S, pause, quit\n";
                break;
        }
        EngineHost.Wait(seconds);
        return said + Screen();
    }

    // By number first; else the last button on screen (the topmost panel) with that name or text,
    // one that answers before one that does not.
    Button Find(string x)
    {
        if (int.TryParse(x, out int n)) return n >= 1 && n <= numbered.Count ? numbered[n - 1] : null;
        List<Button> shown = Buttons(Canvas).Where(b => b.gameObject.activeInHierarchy && (b.name == x || Shown(b.gameObject) == x)).ToList();
        return shown.LastOrDefault(EngineHost.CanTap) ?? shown.LastOrDefault();
    }

    static IEnumerable<Button> Buttons(GameObject go)
    {
        return new[] { go.GetComponent<Button>() }.Where(b => b != null).Concat(go.transform.Cast<Transform>().SelectMany(c => Buttons(c.gameObject)));
    }

    static string Shown(GameObject go)
    {
        Text text = go.GetComponentInChildren<Text>();
        return text == null ? null : text.text;
    }

    /// <summary>
    /// The open panels and their active objects, with texts and sprite names; the buttons that
    /// answer a tap are numbered. A button's children are shown on its own line.
    /// </summary>
    public string Screen()
    {
        numbered = new List<Button>();
        StringBuilder screen = new StringBuilder();
        foreach (Transform panel in Canvas.transform.Cast<Transform>().Where(c => c.gameObject.activeSelf))
        {
            screen.Append("[" + panel.name + "]" + Sprite(panel.gameObject) + "\n");
            foreach (Transform child in panel) Show(child.gameObject, 1, screen);
        }
        return screen.ToString();
    }

    void Show(GameObject go, int depth, StringBuilder screen)
    {
        if (!go.activeSelf) return;
        Button button = go.GetComponent<Button>();
        string number = "";
        if (EngineHost.CanTap(button))
        {
            numbered.Add(button);
            number = numbered.Count + ") ";
        }
        string text = button != null ? Shown(go) : go.GetComponent<Text>()?.text;
        screen.Append(new string(' ', depth * 2) + number + go.name + (string.IsNullOrEmpty(text) ? "" : " \"" + text.Replace("\n", "\\n") + "\"") + Sprite(go) + "\n");
        if (button == null) foreach (Transform child in go.transform) Show(child.gameObject, depth + 1, screen);
    }

    static string Sprite(GameObject go)
    {
        Image image = go.GetComponent<Image>() ?? (go.GetComponent<Button>() != null ? go.GetComponentInChildren<Image>() : null);
        return image != null && image.enabled && image.sprite != null ? " [" + image.sprite.name + "]" : "";
    }
}
