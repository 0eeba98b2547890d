// The example: does the engine's part of starting the game. It loads SampleScene, then reads one
// command a line from standard input, runs one frame for each and prints what shows.
using System;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Each character matches a colour in SampleScene.Symbols, and Show prints the grid with them.
    /// A cell with no sprite prints a space, not a dot.
    /// </summary>
    public const string Legend = "Grid, top row first, x from 0 at the left, y from 0 at the bottom: @ player, R Rush enemy, "
        + "C Charge enemy, L L enemy, + graveyard, E enemy mark, o movable, x attackable, ! incoming, . plain";

    public static void Main()
    {
        var quit = false;
        // The loop checks the flag before each read. A command whose frame raises quitting
        // therefore still prints its screen, and then the run ends, as it also does at the end of
        // input.
        Application.quitting += () => quit = true;
        Console.WriteLine(Legend);
        Console.Write(Load());
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Console.Write(Step(line));
        }
    }

    public static string Load()
    {
        // The builder must be registered before the frame runs, because LoadScene only records the
        // name.
        Engine.AddScene("SampleScene", SampleScene.Build);
        SceneManager.LoadScene("SampleScene");
        // This frame clears the scene, runs SampleScene.Build and sends Awake. Start for the new
        // behaviours runs on the next frame, which is the first Step.
        Engine.Frame();
        return Show();
    }

    /// <summary>
    /// One command, one frame: click NAME, click X Y, type NAME TEXT, or nothing.
    /// </summary>
    public static string Step(string line)
    {
        // The split gives at most three words, so the text of a type command keeps its inner
        // spaces: "type InvestAmount 4 2" gives the name InvestAmount and the text "4 2".
        var words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        Action input = null;
        var said = "";
        // A click followed by two whole numbers picks a grid cell. "click 3 x" fails the parse and
        // has three words, so it falls to the unknown branch.
        if (words.Length == 3 && words[0] == "click" && int.TryParse(words[1], out var x) && int.TryParse(words[2], out var y))
        {
            var onGame = SampleScene.Screens.First(s => s.name == "Game").Shows();
            // Tiles are looked up only while the Game screen shows, that is, while its camera is
            // active.
            var tile = onGame ? GridManager.Instance.GetTileAt(new Vector2(x, y)) : null;
            if (tile == null)
            {
                said = "No tile shows at " + x + " " + y + ".\n";
            }
            else
            {
                // The press is only queued. It is delivered inside the next frame, after Start and
                // before Update.
                input = () => tile.gameObject.SendMessage("OnMouseDown");
            }
        }
        else if (words.Length == 2 && words[0] == "click")
        {
            var button = SampleScene.Reach<Button>(words[1]);
            if (button == null)
            {
                said = "No button " + words[1] + " shows.\n";
            }
            else
            {
                // Bound to this button now, but run only inside the frame.
                input = button.onClick.Invoke;
            }
        }
        else if (words.Length == 3 && words[0] == "type")
        {
            var field = SampleScene.Reach<TMP_InputField>(words[1]);
            if (field == null)
            {
                said = "No field " + words[1] + " shows.\n";
            }
            else
            {
                input = () => field.text = words[2];
            }
        }
        else if (words.Length > 0)
        {
            // A blank line has no words, so it prints no message and still runs a frame.
            said = "Unknown command: " + line + "\n";
        }
        // Every line, valid or not, advances exactly one frame.
        Engine.Frame(input);
        return said + Show();
    }

    private static string Show()
    {
        var text = new StringBuilder();
        // Panels are skipped, so with Invest open the heading still reads Game. If no camera
        // screen shows, First throws.
        var screen = SampleScene.Screens.First(s => s.panel == null && s.Shows());
        text.AppendLine("== " + screen.name);
        if (screen.name == "Game")
        {
            // Positions are rounded to cells, so x values of 1.6 and 2.4 both land in cell 2. In
            // each cell the sprite with the smallest z gives the colour. Prefabs are not in the
            // scene, so they never appear.
            var sprites = UnityEngine.Object.FindObjectsOfType<SpriteRenderer>()
                .GroupBy(s => ((int) Math.Round(s.transform.position.x), (int) Math.Round(s.transform.position.y)))
                .ToDictionary(g => g.Key, g => g.OrderBy(s => s.transform.position.z).First().color);
            for (var y = GridManager.Instance.gridHeight - 1; y >= 0; y--)
            {
                for (var x = 0; x < GridManager.Instance.gridWidth; x++)
                {
                    text.Append(sprites.TryGetValue((x, y), out var color) ? SampleScene.Symbols[color] : ' ');
                }
                text.AppendLine();
            }
        }
        // Items of every shown screen and open panel are listed. Distinct prints a shared label,
        // such as Money on Game and Shop, once.
        foreach (var item in SampleScene.Screens.Where(s => s.Shows()).SelectMany(s => s.items).Distinct())
        {
            var shown = item switch
            {
                TMP_Text label => label.text,
                TMP_InputField field => field.text,
                RawImage image => image.texture == null ? "" : image.texture.name,
                _ => null
            };
            if (shown != null)
            {
                text.AppendLine(item.name + ": " + shown);
            }
        }
        return text.ToString();
    }
}
