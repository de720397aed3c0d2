// The start. It plays the part of the Unity host that the stand-in leaves out: it builds scene 0
// (title menu) and scene 1 (play) as their scene files would hold them, turns typed commands into
// the clicks, keys and axes of the frames, and prints the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Game
{
    /// <summary>
    /// Set only by the Application.quitting handler hooked in the constructor; once true, Frames
    /// runs no more frames, Screen prints only the quit line and Main stops reading.
    /// </summary>
    public bool quit;

    // The panels and class models that the scripts show and hide.
    readonly List<GameObject> toggled = new List<GameObject>();

    /// <summary>
    /// Non-null exactly while the title scene is built (BuildTitle sets it, BuildPlay clears it),
    /// and Command uses that to pick the Title or Play command table.
    /// </summary>
    DataManager title;
    PlayerController player;
    /// <summary>
    /// Kept here because BuildTitle gives these two dropdowns to no script field, so Title sets and
    /// reads them directly.
    /// </summary>
    Dropdown colorDropdown;
    Dropdown shapeDropdown;

    /// <summary>
    /// Reads commands until the game quits or input ends; each line is echoed before its result so
    /// a piped transcript reads like a session.
    /// </summary>
    public static void Main()
    {
        Game game = new Game();
        Console.WriteLine(game.Screen());
        string line;
        while (!game.quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Console.WriteLine(game.Command(line));
        }
    }

    // A new start of the player: nothing loaded, then scene 0.
    public Game()
    {
        // The invariant culture makes float text use a dot, both where Screen formats positions,
        // scales and volume and where the volume command parses.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Clears the static engine state and GameManager.gmInstance left by any earlier Game, so a
        // second instance starts like a fresh player; the order of the build list makes index 0
        // the title and 1 play.
        PlayerLoop.Reset();
        GameManager.gmInstance = null;
        SceneManager.scenesInBuild.Clear();
        SceneManager.scenesInBuild.Add(BuildTitle);
        SceneManager.scenesInBuild.Add(BuildPlay);
        Application.quitting += () => quit = true;
        // RunFrame starts with the pending scene load, so this frame builds the title scene and
        // runs Awake and Start before the first screen is printed.
        SceneManager.LoadScene(0);
        PlayerLoop.RunFrame();
    }

    void BuildTitle()
    {
        // Clearing toggled and player keeps Screen and Play from touching the other scene's
        // objects.
        toggled.Clear();
        player = null;
        Make("GameManager").AddComponent<GameManager>().myContainer = new SaveContainer();
        title = Make<DataManager>("DataManager");
        title.profileButtons = new Button[3];
        // Each slot button gets a child Text named "Slot{i} Label", which Screen prints; the
        // profile command finds the button by the same "Slot{i}" name.
        for (int i = 0; i < 3; i++)
        {
            title.profileButtons[i] = Make<Button>("Slot" + i);
            Make<Text>("Slot" + i + " Label", title.profileButtons[i].transform);
        }
        title.playButton = Make<Button>("Play");
        title.deleteButton = Make<Button>("Delete");
        // The Exit button has no script field; Click finds it by name and calls ExitGame itself.
        Make<Button>("Exit");
        title.nameField = Make<InputField>("Name");
        title.ClassDropdown = Make<Dropdown>("Class");
        colorDropdown = Make<Dropdown>("Color");
        shapeDropdown = Make<Dropdown>("Shape");
        title.ConstText = Label("Con", null, "0");
        title.StrText = Label("Str", null, "0");
        title.DexText = Label("Dex", null, "0");
        title.DeleteConfirmationPanel = Make("Delete Confirmation");
        // Yes and No sit under the confirmation panel, so while it is inactive GameObject.Find
        // skips them and Click refuses them.
        Make<Button>("Yes", title.DeleteConfirmationPanel.transform);
        Make<Button>("No", title.DeleteConfirmationPanel.transform);
        title.CharacterModels = new[] { Make("Warrior"), Make("Rogue"), Make("Wizard") };
        toggled.Add(title.DeleteConfirmationPanel);
        toggled.AddRange(title.CharacterModels);
    }

    void BuildPlay()
    {
        toggled.Clear();
        title = null;
        Make("Terrain").AddComponent<NavMeshSurface>();
        // The camera stands at (0, 10, -10), above and behind the player at the origin.
        Make("Main Camera", null, 0, 10, -10).tag = "MainCamera";

        Transform hud = Make("HUD").transform;
        GameObject playerObject = Make("Player");
        playerObject.tag = "Player";
        player = playerObject.AddComponent<PlayerController>();
        // Resume, Title and Exit are children of the pause menu, so they can be found and clicked
        // only while the menu is active.
        player.menuPanel = Make("Pause Menu", hud);
        Make<Button>("Resume", player.menuPanel.transform);
        Make<Button>("Title", player.menuPanel.transform);
        Make<Button>("Exit", player.menuPanel.transform);
        toggled.Add(player.menuPanel);
        Serialize(player, "attackSound", playerObject.AddComponent<AudioSource>());
        // With the default radius of 0.5, the player touches any collider whose centre lies within
        // 0.5 plus that collider's radius.
        playerObject.AddComponent<SphereCollider>();
        HealthParts(playerObject.AddComponent<Health>(), "Player", hud);
        XPManager xpManager = playerObject.AddComponent<XPManager>();
        Serialize(xpManager, "XPBar", Make("XP Bar", hud));
        Serialize(xpManager, "currentXPIndicator", Label("XP", hud).gameObject);
        Serialize(xpManager, "maxXPIndicator", Label("Max XP", hud).gameObject);
        Serialize(xpManager, "currentLevelIndicator", Label("Level", hud).gameObject);

        // With the player at the origin, the first enemy starts 10 units ahead on z and the second
        // 40.
        Enemy("Enemy 1", 10);
        Enemy("Enemy 2", 40);

        // The class models are prefab assets, not scene objects: the inactive holder keeps them
        // out of the frames.
        Transform prefabs = Make("Prefabs").transform;
        prefabs.gameObject.SetActive(false);
        // Objects later parented to the spawner are listed as shown by Screen, because its check
        // looks for a Spawner on the parent.
        Spawner spawner = Make<Spawner>("Spawner", playerObject.transform);
        spawner.CharacterModels = new[] { Make("Warrior", prefabs), Make("Rogue", prefabs), Make("Wizard", prefabs) };
        spawner.ClassText = Label("Class", hud);
        spawner.characterName = Label("Character Name", hud);
        spawner.ConstText = Label("Con", hud);
        spawner.StrText = Label("Str", hud);
        spawner.DexText = Label("Dex", hud);
    }

    static void Enemy(string name, float z)
    {
        GameObject enemy = Make(name, null, 0, 0, z);
        enemy.tag = "Enemy";
        enemy.AddComponent<EnemyController>();
        // The canvas sits 2 units above the enemy in local terms, so it follows the enemy; with
        // the enemy at (0, 0, 10) it is at (0, 2, 10).
        GameObject canvas = Make(name + " Canvas", enemy.transform, 0, 2, 0);
        canvas.AddComponent<HealthCanvasRotation>();
        HealthParts(enemy.AddComponent<Health>(), name, canvas.transform);
        enemy.AddComponent<NavMeshAgent>();
        enemy.AddComponent<SphereCollider>();
    }

    /// <summary>
    /// The bar's name ends in "Bar", which is what makes Screen print its x scale.
    /// </summary>
    static void HealthParts(Health health, string name, Transform canvas)
    {
        Serialize(health, "healthBar", Make(name + " Health Bar", canvas));
        Serialize(health, "currentHealthIndicator", Label(name + " Health", canvas).gameObject);
        Serialize(health, "maxHealthIndicator", Label(name + " Max Health", canvas).gameObject);
    }

    /// <summary>
    /// localPosition is set after SetParent, so x, y and z are relative to the parent rather than
    /// kept in world space, as SetParent alone would keep them.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent);
        gameObject.transform.localPosition = new Vector3(x, y, z);
        return gameObject;
    }

    static T Make<T>(string name, Transform parent = null) where T : Component, new()
    {
        return Make(name, parent).AddComponent<T>();
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Make<Text>(name, parent);
        label.text = text;
        return label;
    }

    // Sets a private [SerializeField] as the engine's serializer does from the scene file.
    static void Serialize(object target, string field, object value)
    {
        // GetField sees only fields declared on the target's own type, so a private field of a
        // base class or a misspelt name gives null and a NullReferenceException here.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    // One typed line: what the player does with the mouse or keys, then the screen.
    public string Command(string line)
    {
        // Splits at the first space only: "name Sir Ann" gives verb "name" and argument "Sir Ann";
        // an empty line gives verb "" and an unknown-command reply.
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        string said;
        try
        {
            said = title != null ? Title(words[0], arg) : Play(words[0], arg);
        }
        catch (Exception e)
        {
            // Unity's console logs an exception thrown by a click and the game goes on.
            said = e.GetType().Name + ": " + e.Message;
        }
        // A null reply, as from Frames and Hold, prints only the screen.
        return (said == null ? "" : said + "\n") + Screen();
    }

    string Title(string verb, string arg)
    {
        switch (verb)
        {
            case "profile":
                // Parsed once for the button name and again in the handler; "profile 4" finds no
                // Slot4, so it is refused and the handler never runs.
                return Click("Slot" + int.Parse(arg), () => title.SelectProfile(int.Parse(arg)));
            case "name":
                if (!title.nameField.interactable)
                {
                    return "The name field is locked.";
                }
                // The field's text is set before ChangeName so that the field and the handler's
                // argument agree.
                title.nameField.text = arg;
                title.ChangeName(arg);
                break;
            case "class":
                title.ClassDropdown.value = int.Parse(arg);
                // The stored value is passed back rather than the parsed number, so the handler
                // gets whatever the dropdown kept.
                title.ChangeClass(title.ClassDropdown.value);
                break;
            case "color":
                colorDropdown.value = int.Parse(arg);
                title.ChangeColor(colorDropdown.value);
                break;
            case "shape":
                shapeDropdown.value = int.Parse(arg);
                title.ChangeShape(shapeDropdown.value);
                break;
            case "con":
            case "str":
            case "dex":
                // Only "+" or "-" may follow a stat, giving a change of 1 or -1.
                if (arg != "+" && arg != "-")
                {
                    return "Unknown command: " + verb + " " + arg;
                }
                int change = arg == "+" ? 1 : -1;
                if (verb == "con")
                {
                    title.ChangeConst(change);
                }
                else if (verb == "str")
                {
                    title.ChangeStr(change);
                }
                else
                {
                    title.ChangeDex(change);
                }
                break;
            case "volume":
                // Parsed in the invariant culture, so "volume 0.5" means one half.
                title.ChangeVolume(float.Parse(arg, CultureInfo.InvariantCulture));
                break;
            case "delete":
                return Click("Delete", title.DeleteConfirmation);
            case "yes":
                return Click("Yes", title.YesDelete);
            case "no":
                return Click("No", title.NoDelete);
            case "play":
                return Click("Play", title.PlayGame);
            case "exit":
                return Click("Exit", title.ExitGame);
            default:
                return "Unknown command: " + verb;
        }
        // Every setting change is followed by one frame, so the scripts' Update sees it before the
        // screen is drawn.
        return Frames(1);
    }

    string Play(string verb, string arg)
    {
        switch (verb)
        {
            case "w":
                // The argument counts frames: "w 30" holds Vertical at 1 for 30 frames, half a
                // second at 60 frames a second and a time scale of 1; a missing count throws and
                // is reported by Command.
                return Hold("Vertical", 1, arg);
            case "s":
                return Hold("Vertical", -1, arg);
            case "a":
                return Hold("Horizontal", -1, arg);
            case "d":
                return Hold("Horizontal", 1, arg);
            case "fire":
                return Hold("Fire1", 1, arg);
            case "wait":
                return Frames(int.Parse(arg));
            case "esc":
                // The key is down only for the next frame; RunFrame clears keysDown at its end.
                Input.keysDown.Add(KeyCode.Escape);
                return Frames(1);
            case "resume":
                return Click("Resume", player.ResumeGame);
            case "title":
                return Click("Title", player.ReturnToTitle);
            case "exit":
                return Click("Exit", player.ExitGame);
            default:
                return "Unknown command: " + verb;
        }
    }

    // A button that is hidden or not interactable takes no click.
    string Click(string name, Action onClick)
    {
        // Find gives the first active object of that name in creation order, so a hidden button or
        // a missing name yields null.
        Button button = GameObject.Find(name)?.GetComponent<Button>();
        if (button == null || !button.interactable)
        {
            return name + " can't be clicked now.";
        }
        // The handler runs between frames, and the frame after it carries out whatever it asked
        // for, such as a scene load.
        onClick();
        return Frames(1);
    }

    string Hold(string axis, float value, string frames)
    {
        int count = int.Parse(frames);
        Input.axes[axis] = value;
        Frames(count);
        // Removing the axis makes it read 0 again; if the game quits partway, fewer frames run.
        Input.axes.Remove(axis);
        return null;
    }

    string Frames(int count)
    {
        // Stops as soon as a frame quits the game, for example through ExitGame.
        for (int i = 0; i < count && !quit; i++)
        {
            PlayerLoop.RunFrame();
        }
        return null;
    }

    public string Screen()
    {
        if (quit)
        {
            return "The game has quit.";
        }
        StringBuilder screen = new StringBuilder(title != null ? "-- Title menu --\n" : "-- Play --\n");
        List<string> shown = new List<string>();
        List<string> clickable = new List<string>();
        // Only active objects come back, in creation order, so hidden panels, their children and
        // the inactive prefab holder are left out, and the lines keep the build order.
        foreach (Transform transform in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            GameObject shownObject = transform.gameObject;
            string name = shownObject.name;
            if (shownObject.GetComponent<Health>() is Health health)
            {
                screen.AppendLine($"{name} at {transform.position} facing {transform.forward} health {health.currentHealth}/{health.maxHealth}");
            }
            if (shownObject.GetComponent<Text>() is Text text)
            {
                screen.AppendLine($"{name}: {text.text}");
            }
            if (shownObject.GetComponent<InputField>() is InputField field)
            {
                screen.AppendLine($"{name} field: \"{field.text}\"" + (field.interactable ? "" : " (locked)"));
            }
            if (shownObject.GetComponent<Dropdown>() is Dropdown dropdown)
            {
                screen.AppendLine($"{name}: {dropdown.value}");
            }
            // Any object whose name ends in "Bar" is taken as a bar and its x scale is printed to
            // two places, such as 1.00 for full size.
            if (name.EndsWith("Bar"))
            {
                screen.AppendLine($"{name}: {transform.localScale.x:0.00}");
            }
            if (shownObject.GetComponent<Button>() is Button button && button.interactable)
            {
                clickable.Add(name);
            }
            // Shown lists the toggled panels and models that are active, plus the children of the
            // spawner.
            if (toggled.Contains(shownObject) || transform.parent?.GetComponent<Spawner>() != null)
            {
                shown.Add(name);
            }
        }
        screen.AppendLine("Shown: " + string.Join(", ", shown));
        screen.AppendLine("Clickable: " + string.Join(", ", clickable));
        screen.Append("Volume: " + AudioListener.volume);
        return screen.ToString();
    }
}
