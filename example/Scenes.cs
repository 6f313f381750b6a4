// The game's scenes, built in code, since the engine's scene files are not here. Fields that the
// editor would fill are set by name, as Unity's serialisation does.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// This order sets each scene's build index, which Application.loadedLevel reports and show
    /// prints back.
    /// </summary>
    public static readonly string[] Names = { "Home", "Level", "Loading", "LeaderBoard", "Subjects" };

    /// <summary>A fresh start of the game: Home loaded and its first frame run.</summary>
    public static void Start()
    {
        // Engine state is static, so it is cleared before anything is built. Without this, a
        // second Start would keep the old objects.
        Engine.Reset();
        Application.scenes = Names;
        Application.buildScene = Build;
        // This builds a Toggle with a Text child named Label and registers it as the "Dummy"
        // resource. Register takes it out of the scene, so it gets no frames and only copies made
        // by Instantiate appear.
        GameObject cell = new GameObject("Dummy");
        cell.AddComponent<Toggle>();
        Child(cell, "Label").AddComponent<Text>();
        Resources.Register("Dummy", cell);
        Application.LoadLevel("Home");
        // This one frame runs Start on the Home objects before the first command is read.
        Engine.Frame(Commands.Step);
    }

    static void Build(string scene)
    {
        // LoadLevel calls Build for every scene, so each load makes a new ControlManager with its
        // AudioSource and click sound.
        GameObject control = new GameObject("ControlManager");
        control.AddComponent<AudioSource>();
        ControlManager controlManager = control.AddComponent<ControlManager>();
        controlManager.soundEffect = new AudioClip { name = "click" };
        controlManager.androidPackage = "com.example.kidsquiz";
        if (scene == "Home")
        {
            new GameObject("Toggle").AddComponent<Toggle>();
            new GameObject("MusicOnPlay").AddComponent<AudioSource>().clip = new AudioClip { name = "menu music" };
            new GameObject("GameCenter").AddComponent<GameCenter>();
            new GameObject("ChartboostAds").AddComponent<ChartboostAds>();
        }
        if (scene == "Subjects")
        {
            BuildQuiz();
        }
    }

    static void BuildQuiz()
    {
        GameObject subjectPanel = new GameObject("subjectPanel");
        GameObject grid = Child(subjectPanel, "Grid");
        GameObject scrollPanel = Child(grid, "scrollPanel");
        // Hiding subjectPanel hides Grid and scrollPanel with it. FindObjectOfType and
        // GameObject.Find skip them, so the quiz reaches them only through the fields set below.
        subjectPanel.SetActive(false);
        GameObject questionPanel = new GameObject("questionPanel");
        questionPanel.SetActive(false);

        QuestionManager quiz = new GameObject("QuestionManager").AddComponent<QuestionManager>();
        Set(quiz, "questionText", Child(questionPanel, "questionText").AddComponent<Text>());
        // ans1 to ans4 each carry a Button and the Text for answerNText on the same object.
        for (int i = 1; i <= 4; i++)
        {
            GameObject answer = Child(questionPanel, "ans" + i);
            Set(quiz, "ans" + i, answer.AddComponent<Button>());
            Set(quiz, "answer" + i + "Text", answer.AddComponent<Text>());
        }
        Set(quiz, "Grid", grid.AddComponent<Image>());
        Set(quiz, "subjectPanel", subjectPanel);
        Set(quiz, "questionPanel", questionPanel);
        Set(quiz, "correctPanel", Hidden("correctPanel"));
        Set(quiz, "inCorrectPanel", Hidden("inCorrectPanel"));

        MenuElements menu = new GameObject("MenuElements").AddComponent<MenuElements>();
        menu.indicator = Hidden("indicator");
        menu.scrollPanel = scrollPanel;
        menu.toggleGroup = scrollPanel.AddComponent<ToggleGroup>();
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    static GameObject Hidden(string name)
    {
        GameObject hidden = new GameObject(name);
        hidden.SetActive(false);
        return hidden;
    }

    static void Set(object target, string field, object value)
    {
        // GetField returns null for a name the type lacks, and SetValue then throws
        // NullReferenceException. Private fields are found too, as serialised fields would be.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
