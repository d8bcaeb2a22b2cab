// The start: builds the game's scenes in code, as the engine would load them, and plays the host's
// part (frames, held keys, typing, clicks and the screen) from commands on standard input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Example
{
    public static void Main()
    {
        // Build indexes follow this order, MainMenu 0, Level01 1 and EndMenu 2, so any LoadScene
        // by number depends on it; Boot builds MainMenu at once but starts none of its scripts.
        Engine.Boot(("MainMenu", MainMenu), ("Level01", Level01), ("EndMenu", EndMenu));
        // One frame runs each new script's Start before the first screen is printed.
        Frames(1);
        Console.WriteLine(Screen());
        // Reading stops when Application.Quit has set Engine.quit or when standard input ends.
        for (string line; !Engine.quit && (line = Console.ReadLine()) != null;)
        {
            string said = Command(line.Trim());
            if (said != null) Console.WriteLine(said);
            Console.WriteLine(Screen());
        }
    }

    // Runs one command; says why when it cannot, and then changes nothing.
    public static string Command(string line)
    {
        // At most three parts, so text after the field name keeps its spaces: "type InputFieldName
        // Ann Lee" gives words[2] = "Ann Lee".
        var words = line.Split(' ', 3);
        string target = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "type":
                // Only fields on live objects, those active up their whole parent chain, can be
                // typed into; with two fields of one name the first created wins.
                var field = Visible<TMP_InputField>().FirstOrDefault(f => f.gameObject.name == target);
                if (field == null) return "No input field " + target + " on the screen";
                // The whole text is replaced, and "type X" with nothing after it empties the
                // field; onEndEdit is then called directly, as if the player had finished editing.
                field.text = words.Length > 2 ? words[2] : "";
                field.onEndEdit();
                break;
            case "click":
                // Buttons are matched by their handler's method name, which Button also gives the
                // object, so "click CallLogin" finds the button wired to CallLogin.
                var button = Visible<Button>().FirstOrDefault(b => b.onClick.Method.Name == target);
                if (button == null) return "No button " + target + " on the screen";
                button.onClick();
                break;
            // A missing, non-numeric or negative count falls through to the help text. "hold
            // w+space 50" holds w and space for 50 frames, one second at 0.02 s each; "none"
            // releases every key, and a count of 0 only changes the held keys.
            case "hold" when words.Length > 2 && int.TryParse(words[2], out int frames) && frames >= 0:
                Engine.Hold(target == "none" ? new string[0] : target.Split('+'));
                Frames(frames);
                // Returning here skips the release below, so the keys stay held until the next
                // hold, type or click.
                return null;
            default:
                return "Commands: type FIELD TEXT, click BUTTON, hold KEYS FRAMES";
        }
        // Type and click release all keys, then run one frame so that the handler's effects, such
        // as a requested scene load, take place before the screen is printed.
        Engine.Hold();
        Frames(1);
        return null;
    }

    // A scene loaded by the last frame is shown once its objects have started.
    static void Frames(int count)
    {
        // Only the last frame's result is kept: a load in an earlier frame is followed by the
        // remaining frames, which already start the new objects. A count of 0 runs no frame.
        bool loaded = false;
        for (int i = 0; i < count && !Engine.quit; i++) loaded = Engine.Step();
        if (loaded) Engine.Step();
    }

    /// <summary>
    /// Components of type T on live objects, in creation order; objects without one give null and
    /// are dropped.
    /// </summary>
    static IEnumerable<T> Visible<T>() => Engine.Live().Select(g => g.GetComponent<T>()).Where(c => c != null);

    public static string Screen()
    {
        // The header names the active scene; each live object then adds a line for its text, its
        // input field or, when tagged Player, its position.
        var lines = new List<string> { "== " + SceneManager.GetActiveScene().name };
        foreach (var g in Engine.Live())
        {
            if (g.GetComponent<TMP_Text>() is TMP_Text t) lines.Add(g.name + ": " + t.text);
            // A field whose Image colour equals Color.red is marked [red].
            if (g.GetComponent<TMP_InputField>() is TMP_InputField f) lines.Add(g.name + ": " + f.text + (f.image.color == Color.red ? " [red]" : ""));
            if (g.CompareTag("Player")) lines.Add("Player: " + g.transform.position);
        }
        // Lists the handler names, which are exactly the words click accepts.
        lines.Add("Buttons: " + string.Join(", ", Visible<Button>().Select(b => b.onClick.Method.Name)));
        return string.Join("\n", lines);
    }

    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var g = new GameObject(name);
        // A null parent leaves the object at the root; an inactive object hides all its children
        // too, since liveness checks every parent.
        g.transform.SetParent(parent?.transform);
        g.SetActive(active);
        return g;
    }

    static TextMeshProUGUI Text(string name, GameObject parent, string text = "")
    {
        var t = Obj(name, parent).AddComponent<TextMeshProUGUI>();
        t.text = text;
        return t;
    }

    static GameObject Panel(string name, string title, bool active = false)
    {
        // Panels start inactive unless asked, so nothing on them shows until a script activates
        // the panel.
        var panel = Obj(name, null, active);
        Text("Title", panel, title);
        return panel;
    }

    static void Button(GameObject panel, Action onClick) => Obj(onClick.Method.Name, panel).AddComponent<Button>().onClick = onClick;

    static TMP_InputField Field(string name, GameObject panel, Action onEndEdit)
    {
        var f = Obj(name, panel).AddComponent<TMP_InputField>();
        // Each field gets its own Image on the same object, whose colour Screen reads.
        f.image = f.gameObject.AddComponent<Image>();
        f.onEndEdit = onEndEdit;
        return f;
    }

    // The highscore panel's rows, filled from a row prefab of three texts kept off the screen.
    static PlayfabManager Playfab(GameObject highscores)
    {
        var playfab = Obj("PlayfabManager").AddComponent<PlayfabManager>();
        // The row prefab sits under an inactive root, so it is never live itself; copies keep its
        // own active flag and show under Rows once the highscore panel is active.
        playfab.rowPrefab = Obj("Row", Obj("Prefabs", null, false));
        // Each row gets one child text per column, in the order Place, Name, Time.
        foreach (var column in new[] { "Place", "Name", "Time" }) Text(column, playfab.rowPrefab);
        playfab.rowsParent = Obj("Rows", highscores).transform;
        return playfab;
    }

    static Collider Box(string name, Vector3 position, Vector3 size, bool isTrigger = false)
    {
        // The collider is an axis-aligned box of the given size centred on position.
        var box = Obj(name).AddComponent<Collider>();
        box.transform.position = position;
        box.size = size;
        box.isTrigger = isTrigger;
        return box;
    }

    static void MainMenu()
    {
        // All five panels are built inactive and the player input is reached only through the
        // fields and buttons wired to the menu script.
        var menu = Obj("MainMenuScript").AddComponent<MainMenuScript>();
        var signUp = menu.StartSignUpMenuUI = Panel("SignUpMenu", "Sign up");
        menu.InputFieldName = Field("InputFieldName", signUp, menu.ReadStringInputName);
        menu.InputFieldMail = Field("InputFieldMail", signUp, menu.ReadStringInputMail);
        menu.InputFieldPass = Field("InputFieldPass", signUp, menu.ReadStringInputPass);
        menu.ErrSignupText = Text("ErrSignupText", signUp);
        Button(signUp, menu.CallRegister);
        Button(signUp, menu.StartSignUpToLogin);
        var login = menu.StartLoginMenuUI = Panel("LoginMenu", "Log in");
        menu.InputLoginFieldMail = Field("InputLoginFieldMail", login, menu.ReadStringLoginInputMail);
        menu.InputLoginFieldPass = Field("InputLoginFieldPass", login, menu.ReadStringLoginInputPass);
        menu.ErrLoginText = Text("ErrLoginText", login);
        Button(login, menu.CallLogin);
        Button(login, menu.StartLoginToSignUp);
        var main = menu.MainMenuUI = Panel("MainMenu", "Main menu");
        Button(main, menu.Startovanje);
        Button(main, menu.MenuToControls);
        Button(main, menu.MenuToHighscore);
        Button(main, menu.Izlazenje);
        menu.ControlsMenuUI = Panel("ControlsMenu", "w/up forward, s/down back, a/d/left/right turn, space up, r restart, escape menu");
        Button(menu.ControlsMenuUI, menu.ControlsToMenu);
        menu.HighscoreMenuUI = Panel("HighscoreMenu", "Highscores");
        Button(menu.HighscoreMenuUI, menu.HighscoreToMenu);
        Playfab(menu.HighscoreMenuUI);
    }

    // A straight floor along z with its edges to fall from, the obstacle behind the start.
    static void Level01()
    {
        // Centred at z 70 and 160 long, the floor spans z -10 to 150 and x -20 to 20 with its top
        // at y 0, so the unit-cube player at y 0.5 starts resting on it.
        Box("Floor", new(0, -0.5f, 70), new(40, 1, 160));
        var player = Box("Player", new(0, 0.5f, 0), new(1, 1, 1)).gameObject;
        player.tag = "Player";
        var rb = player.AddComponent<Rigidbody>();
        // With drag 1 the engine divides velocity by 1 + 1 × 0.02 = 1.02 each frame; angularDrag
        // 20 divides the spin by 1.4.
        rb.drag = 1;
        rb.angularDrag = 20;
        var movement = player.AddComponent<PlayerMovement>();
        movement.rb = rb;
        movement.forwardspeed = 1500;
        movement.backspeed = 1000;
        movement.rotationspeed = 50;
        movement.jumpspeed = 100;
        movement.heightlimit = 3;
        movement.downspeed = 1;
        player.AddComponent<PlayerCollision>().movement = movement;
        // Spans z -5.5 to -4.5 and y 0 to 2, just behind the start at z 0, and is tagged Moveoff.
        Box("Obstacle", new(0, 1, -5), new(4, 2, 1)).gameObject.tag = "Moveoff";
        // Trigger boxes do not push the player back; entering and leaving one sends OnTriggerEnter
        // and OnTriggerExit to the scripts on both objects.
        var booster = Box("BoostPad", new(0, 0.5f, 15), new(4, 1, 4), true).gameObject.AddComponent<BoosterUp>();
        booster.movement = movement;
        booster.boosterspeed = 100;
        Box("Checkpoint1", new(0, 5, 30), new(6, 10, 1), true).gameObject.AddComponent<CheckpointMechanism>();
        Box("Checkpoint2", new(0, 5, 50), new(6, 10, 1), true).gameObject.AddComponent<CheckpointMechanism>();
        // As wide as the floor and 10 high, so a run along the floor to z 70 passes through it.
        Box("Finish", new(0, 5, 70), new(40, 10, 1), true).gameObject.AddComponent<FinishMechanism>();
        Obj("Camera").AddComponent<camerafollow>().player = player.transform;
        var camera2 = Obj("Camera2").AddComponent<Camerafollow2>();
        camera2.player = player.transform;
        // Ten units above and ten behind the player.
        camera2.offset = new(0, 10, -10);
        var checkpoints = Text("Checkpoints", null);
        checkpoints.gameObject.AddComponent<Checkpoints>().checkpointNum = checkpoints;
        var middle = Text("MiddleText", null);
        middle.gameObject.AddComponent<middleText>().texty = middle;
        Obj("GameManager").AddComponent<GameManager>().completeLevelUI = Panel("CompleteLevel", "Level complete");
        var sounds = Obj("SoundManager").AddComponent<SoundManager>();
        // Every public instance field declared by SoundManager itself is filled with an
        // AudioSource on a child object named after that field.
        foreach (var source in typeof(SoundManager).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)) source.SetValue(sounds, Obj(source.Name, sounds.gameObject).AddComponent<AudioSource>());
        Obj("Timer").AddComponent<TimerScript>();
    }

    // EndMenuScript starts before BestTimeScript, so a new record is saved before it is shown.
    static void EndMenu()
    {
        var end = Obj("EndMenuScript").AddComponent<EndMenuScript>();
        // The end panel is the only one active at the start, with the times and its four buttons.
        var main = end.MainMenuUI = Panel("EndMenu", "Level complete", true);
        var endTime = Text("EndTime", main);
        endTime.gameObject.AddComponent<EndTimeScript>().EndTime = endTime;
        var bestTime = Text("BestTime", main);
        bestTime.gameObject.AddComponent<BestTimeScript>().BestTime = bestTime;
        end.HighscoreMenuUI = Panel("HighscoreMenu", "Highscores");
        Button(end.HighscoreMenuUI, end.HighscoreToMenu);
        var playfab = Playfab(end.HighscoreMenuUI);
        Button(main, end.Startovanje);
        Button(main, end.MenuToHighscore);
        // This button calls the highscore component's reload directly, not a method of the end
        // menu script.
        Button(main, playfab.ReloadOnlineStats);
        Button(main, end.Izlazenje);
    }
}
