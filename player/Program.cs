// The host's part: registers the scenes, opens the start screen, reads one command a line from
// standard input, steps the frames and prints the screen after each command.
using System.Linq;
using System.Text;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    const float Frame = 1f / 32;
    static Vector2 touchStart;
    static bool touchMoved;

    public static void Main()
    {
        Start();
        System.Console.Write(Screen());
        string line;
        while ((line = System.Console.ReadLine()) != null && line.Trim() != "quit")
            System.Console.Write(Run(line));
    }

    public static void Start()
    {
        Engine.SceneBuilder = Scenes.Build;
        SceneManager.LoadScene(0);
        Step(2);
    }

    /// <summary>Carries out one command and gives the screen after it, or why the command changes nothing.</summary>
    public static string Run(string command)
    {
        string[] words = command.Split(' ', 2, System.StringSplitOptions.RemoveEmptyEntries | System.StringSplitOptions.TrimEntries);
        string argument = words.Length > 1 ? words[1] : "";
        switch (words.FirstOrDefault())
        {
            case "tap":
                Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == argument);
                if (button == null)
                    return "There is no button " + argument + " on the screen.\n";
                button.onClick.Invoke();
                break;
            case "press":
            case "move":
                string[] cell = argument.Split(',');
                if (cell.Length != 2 || !int.TryParse(cell[0], out int column) || !int.TryParse(cell[1], out int row))
                    return "A cell is given as COLUMN,ROW.\n";
                Vector2 point = Camera.main.WorldToScreenPoint(CellCentre(column, row));
                if (words[0] == "press")
                {
                    EasyTouch.Press(point);
                    touchStart = point;
                    touchMoved = false;
                }
                else if (EasyTouch.current == null)
                    return "No finger is down: press first.\n";
                else
                {
                    // A drag begins, as a finger's does, with a small move at the press point.
                    if (!touchMoved)
                    {
                        EasyTouch.Move(new Vector2(touchStart.x + 1, touchStart.y));
                        Step(1);
                        touchMoved = true;
                    }
                    EasyTouch.Move(point);
                }
                break;
            case "release":
                EasyTouch.Release();
                break;
            case "wait":
                if (!float.TryParse(argument, System.Globalization.CultureInfo.InvariantCulture, out float seconds) || seconds < 0)
                    return "Wait takes a number of seconds.\n";
                Step((int)System.Math.Round(seconds / Frame));
                return Screen();
            case "pause":
                Engine.Pause(true);
                Step(1);
                Engine.Pause(false);
                break;
            default:
                return "Unknown command: " + command + " (tap NAME, press C,R, move C,R, release, wait SECONDS, pause, quit)\n";
        }
        Step(2);
        return Screen();
    }

    static void Step(int frames)
    {
        for (int i = 0; i < frames; i++)
            Engine.Step(Frame);
    }

    /// <summary>World centre of a board cell: columns are 1 apart, rows 0.99 below each other.</summary>
    static Vector3 CellCentre(int column, int row)
    {
        return Scenes.BoardOrigin + new Vector3(column, -0.99f * row, 0);
    }

    /// <summary>The box at the centre of a board cell, or null.</summary>
    public static Box BoxAt(int column, int row)
    {
        return Physics2D.OverlapPoint(CellCentre(column, row))?.GetComponent<Box>();
    }

    public static string Screen()
    {
        StringBuilder screen = new StringBuilder("== " + Scenes.Names[Scenes.Current] + " ==\n");
        foreach (Text text in Object.FindObjectsOfType<Text>())
            screen.Append(text.gameObject.name + ": " + text.text
                + (text.color == Color.white ? "" : text.color == Color.red ? " (red)" : " (" + text.color + ")") + "\n");
        foreach (TextMesh text in Object.FindObjectsOfType<TextMesh>())
            screen.Append(text.gameObject.name + ": " + text.text + "\n");
        screen.Append("buttons: " + string.Join(", ", Object.FindObjectsOfType<Button>().Select(b =>
            b.gameObject.name + (b.GetComponent<Image>() is Image image ? " [" + image.sprite?.name + "]" : ""))) + "\n");
        if (Scenes.Current == 1)
            for (int row = 0; row < 7; row++)
                screen.Append("  " + string.Join(" ", Enumerable.Range(0, 6).Select(column => BoxAt(column, row)).Select(box =>
                    box == null ? ".." : box.SelectedColor.name.Split('/').Last()[0] + (box.isMultiplier ? "x" : box.Number.ToString()))) + "\n");
        screen.Append(string.Concat(Engine.Log.Select(line => "log: " + line + "\n")));
        if (Engine.Heard.Count > 0)
            screen.Append("heard: " + string.Join(", ", Engine.Heard) + "\n");
        Engine.Log.Clear();
        Engine.Heard.Clear();
        return screen.ToString();
    }
}
