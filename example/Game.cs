// Plays the host's part for the game's scripts on the engine stand-in in stubs/.
// It builds the scenes the scripts load, binds their public fields, and turns typed commands
// into button clicks, keys, time and triggers.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// Length of one simulated frame, 1/32 s; as a power of two it divides evenly into seconds, so
    /// "wait 6" runs exactly 192 frames.
    /// </summary>
    const float Frame = 1f / 32;

    /// <summary>
    /// Registers the scenes, opens MainMenu, then runs one command per input line until a script
    /// quits or input ends.
    /// </summary>
    public static void Main()
    {
        Register();
        Host.Load("MainMenu");
        string line;
        while (!Host.quit && (line = Console.ReadLine()) != null)
            Run(line);
    }

    /// <summary>
    /// Scenes are added in build order, so their positions are the indexes that
    /// Application.LoadLevel(int) and loadedLevel use: MainMenu 0, BusSelection 1, LevelSelection
    /// 2, LevelSelectionScroll 3, Environment Selection 4, Level1 5. Each builder runs on every
    /// load of its scene.
    /// </summary>
    public static void Register()
    {
        Host.AddScene("MainMenu", () =>
        {
            Bind<MainMenuScriptNew>("MainMenu");
            Bind<MainMenuAnimationScript>("TitlePictures");
        });
        Host.AddScene("BusSelection", BusSelection);
        Host.AddScene("LevelSelection", () =>
        {
            ButtonClick();
            Loading();
            Ads();
            // Lock1 to Lock5 start shown; LevelLockedDialog starts hidden.
            Bind<LevelSelectionScript>("LevelSelection", "LevelLockedDialog").locks = Row("Lock", 5);
        });
        Host.AddScene("LevelSelectionScroll", () =>
        {
            ButtonClick();
            Loading();
            Bind<LevelSelectionScriptScroll>("LevelSelectionScroll");
        });
        Host.AddScene("Environment Selection", () => { });
        Host.AddScene("Level1", Level1);
    }

    static void BusSelection()
    {
        Loading();
        Ads();
        // Names in the hidden list that match a field start inactive; a name matching no field
        // changes nothing.
        var buses = Bind<HorizontalScrollSnapTest>("BusSelection", "lockedimage", "BuyDialog", "NotEnoughCashDialog", "ExitDialogue", "exitDialog");
        buses.Buses = Row("Bus", 5);
        // Only Bus1 starts shown.
        foreach (GameObject bus in buses.Buses.Skip(1))
            bus.SetActive(false);
        // Five buttons sit under panel, 400 apart: Button1 at x 0 up to Button5 at x 1600. btn
        // holds each button's Image rather than the object.
        buses.btn = Row("Button", 5, typeof(RectTransform), typeof(Image)).Select((button, i) =>
        {
            button.transform.parent = buses.panel;
            ((RectTransform)button.transform).anchoredPosition = new Vector2(400 * i, 0);
            return button.GetComponent<Image>();
        }).ToArray();
        buses.busPrices = new[] { 500, 1000, 1500, 2000 };
    }

    static void Level1()
    {
        Ads();
        Bind<GameplayScript>("Gameplay", "ControlsButtons");
        Bind<ObjectiveDialogScript>("Objective");
        var pause = Bind<PauseMenuScript>("PauseMenu", "PauseDialog");
        // With PauseMenu as parent, PauseDialog counts as active only while PauseMenu is, and is
        // removed along with it.
        pause.PauseDialog.transform.parent = pause.transform;
        Bind<FinalPositionScript>("FinalPosition", "LevelCompleteDialog");
        var bus = new GameObject("Bus", typeof(Rigidbody), typeof(Collider));
        // BusFront carries the GameController tag and sits under Bus, so its transform.parent is
        // the bus's transform.
        new GameObject("BusFront", typeof(Collider)) { tag = "GameController" }.transform.parent = bus.transform;
        var stop = new GameObject("ParkingPosition", typeof(Collider));
        stop.transform.position = new Vector3(40, 0, 25);
        new GameObject("ParkingMarker").transform.parent = stop.transform;
        // The script goes on the existing ParkingPosition object, because enter and leave send
        // trigger messages only to scripts on the named trigger object.
        var parking = Bind<ParkingPositionScript>(stop, "parkingImage");
        // An Image starts full, so the parking bar is emptied here.
        parking.parkingImage.fillAmount = 0;
        parking.Buses = new[] { bus };
        Passengers<PassengerEndPosition>("Passenger");
        Passengers<PassengerEndPositionFinalPosition>("FinalPassenger");
    }

    static void Passengers<T>(string name) where T : MonoBehaviour
    {
        // The receiving object is named after the script type, such as PassengerEndPosition, which
        // is the name the enter command uses.
        new GameObject(typeof(T).Name, typeof(T));
        // Passenger1 to Passenger3 (or FinalPassenger1 to 3) each get a Collider, which a trigger
        // message passes on, and the passengers tag.
        foreach (GameObject passenger in Row(name, 3, typeof(Collider)))
            passenger.tag = "passengers";
    }

    static void ButtonClick() => new GameObject("buttonclick", typeof(AudioSource));

    /// <summary>
    /// The loading image exists but starts disabled, which show prints as (off).
    /// </summary>
    static void Loading() => new GameObject("Loading", typeof(Image)).GetComponent<Image>().enabled = false;

    static void Ads() => new GameObject("AdsManager", typeof(GoogleMobileAdsDemoScript));

    /// <summary>
    /// Numbering starts at 1: Row("Bus", 5) makes Bus1 to Bus5, each with the given components.
    /// </summary>
    static GameObject[] Row(string name, int count, params Type[] components) =>
        Enumerable.Range(1, count).Select(i => new GameObject(name + i, components)).ToArray();

    static T Bind<T>(string name, params string[] hidden) where T : MonoBehaviour => Bind<T>(new GameObject(name), hidden);

    // Adds script T to the object and binds each of its public object fields to a new object of the field's name; the named ones hidden.
    static T Bind<T>(GameObject holder, params string[] hidden) where T : MonoBehaviour
    {
        var script = holder.AddComponent<T>();
        // GetFields lists only public fields. A Component-typed field gets an object carrying that
        // component, and the field then holds the component rather than the object.
        foreach (var field in typeof(T).GetFields().Where(f => f.FieldType == typeof(GameObject) || f.FieldType.IsSubclassOf(typeof(Component))))
        {
            bool plain = field.FieldType == typeof(GameObject);
            var bound = new GameObject(field.Name, plain ? Type.EmptyTypes : new[] { field.FieldType });
            bound.SetActive(!hidden.Contains(field.Name));
            field.SetValue(script, plain ? bound : bound.GetComponent(field.FieldType));
        }
        return script;
    }

    /// <summary>
    /// Splits on spaces: the first word picks the command and rest rejoins the others, so a scene
    /// name with a space, such as Environment Selection, still loads.
    /// </summary>
    public static void Run(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string rest = string.Join(" ", words.Skip(1));
        // Any exception, such as a missing argument, a bad number or an inactive object, is
        // printed as its message and input goes on.
        try
        {
            // A blank line gives null here and falls to the unknown case.
            switch (words.FirstOrDefault())
            {
                case "load":
                    Host.Load(rest);
                    break;
                case "click":
                    // Takes the first enabled script on an active object, in creation order, that
                    // has a public method of that name.
                    var script = Host.Scripts().FirstOrDefault(s => s.GetType().GetMethod(words[1]) != null);
                    if (script == null)
                    {
                        Console.WriteLine("no active script has " + words[1]);
                        break;
                    }
                    // Every further word is parsed as an int argument, so "click
                    // LevelButtonClicked 2" passes 2.
                    Host.Send(script, words[1], words.Skip(2).Select(word => (object)int.Parse(word)).ToArray());
                    // The frame lets Update run and carries out any scene load the click asked
                    // for, which Step applies at its end.
                    Host.Step(Frame);
                    break;
                case "key":
                    // The key counts as pressed for this one frame only.
                    Host.Step(Frame, Enum.Parse<KeyCode>(rest));
                    break;
                case "wait":
                    // Rounds to whole frames: "wait 0.5" is 16 frames and "wait 1.1" is 35.2, so
                    // 35.
                    for (int i = 0; i < Math.Round(float.Parse(rest) / Frame); i++)
                        Host.Step(Frame);
                    break;
                case "enter":
                case "leave":
                    // Sends the message to every script on the first object, passing the second
                    // object's Collider.
                    Host.Trigger(Find(words[1]), Find(words[2]), words[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit");
                    Host.Step(Frame);
                    break;
                case "move":
                    // A plain Transform makes this cast throw, which the catch reports.
                    var rect = (RectTransform)Find(words[1]).transform;
                    // Only x moves: "move panel -400" shifts panel 400 to the left.
                    rect.anchoredPosition = new Vector2(rect.anchoredPosition.x + float.Parse(words[2]), rect.anchoredPosition.y);
                    Host.Step(Frame);
                    break;
                case "show":
                    Show();
                    break;
                case "pref":
                    // An unset key prints 0.
                    Console.WriteLine(rest + " = " + PlayerPrefs.GetInt(rest));
                    break;
                default:
                    Console.WriteLine("unknown command: " + line);
                    break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
        }
    }

    /// <summary>
    /// Only active objects are found; the exception ends the current command.
    /// </summary>
    static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object named " + name);

    static void Show()
    {
        Console.WriteLine("scene " + Host.scene + ", time scale " + Time.timeScale);
        // Prints one line per active object, in creation order. Each line adds any text in quotes,
        // any image fill (marked (off) when the image is disabled) and any kinematic flag.
        foreach (GameObject shown in Host.objects.Where(o => o.activeInHierarchy))
        {
            var text = shown.GetComponent<Text>();
            var image = shown.GetComponent<Image>();
            var body = shown.GetComponent<Rigidbody>();
            Console.WriteLine("  " + shown.name + (text == null ? "" : " \"" + text.text + "\"")
                + (image == null ? "" : " fill " + image.fillAmount + (image.enabled ? "" : " (off)"))
                + (body == null ? "" : " kinematic " + body.isKinematic));
        }
    }
}
