/*
 * Drives the game one typed command at a time. Start registers the scene builders, asks for the
 * title and steps frames so that request takes effect. Run maps each command, by the active
 * scene's name, either to a button handler on an object kept in Scenes or to a mouse click on a
 * board tile. It then steps a fixed number of frames and renders the active scene as text. Start
 * must run before Run, or no scene is active.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: does the engine's part for the scripts. It registers the scenes, loads the title and
/// plays the commands read from standard input, one a line, printing the screen after each.
/// </summary>
public static class Program
{
    /// <summary>Half a second: long enough for every effect of a command to be over.</summary>
    const int FramesPerCommand = 30;

    /// <summary>
    /// Each command is echoed after "&gt; " so the transcript pairs every input with the screen it
    /// produced; the loop stops when ReadLine returns null at the end of input.
    /// </summary>
    public static void Main()
    {
        Console.Write(Start());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Console.Write(Run(line));
        }
    }

    public static string Start()
    {
        Scenes.Register();
        SceneManager.LoadScene("TitleScene");
        // LoadScene only records the name: the builder runs at the end of a frame and the new
        // scripts' Start in the next, so frames must pass before the screen is read.
        Frames();
        return Screen(false);
    }

    public static string Run(string command)
    {
        // Counted before the command so that markers still live from earlier commands are ignored;
        // for example, one marker before and two after flags a new refusal.
        var markers = Markers();
        // Empty entries are dropped, so "2  1" still gives two tokens; each list pattern needs the
        // exact token count, and a command valid only in another scene falls to default.
        switch (SceneManager.GetActiveScene().name, command.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            case ("TitleScene", ["2"]): Scenes.Title.OnClick2(); break;
            case ("TitleScene", ["3"]): Scenes.Title.OnClick3(); break;
            case ("TitleScene", ["4"]): Scenes.Title.OnClick4(); break;
            case ("GameScene", ["mp"]): Scenes.Botton.OnClick(); break;
            // The when clause limits slot to 0, 1 or 2, so int.Parse cannot throw.
            case ("GameScene", ["rock", var slot]) when slot is "0" or "1" or "2":
                Scenes.Rocks.nowrock = int.Parse(slot);
                Scenes.Rocks.OnClick();
                break;
            case ("GameScene", [var x, var y]) when int.TryParse(x, out var tileX) && int.TryParse(y, out var tileY):
                Engine.Click(new Vector3(tileX, tileY, 0));
                break;
            case ("ClearScene", ["back"]): Scenes.Clear.OnClick(); break;
            // Returns before any frame runs, so an unknown command leaves the game unchanged.
            default: return $"unknown command: {command}\n";
        }
        Frames();
        return Screen(Markers() > markers);
    }

    static void Frames()
    {
        for (int i = 0; i < FramesPerCommand; i++)
            Engine.Frame();
    }

    static int Markers() => Engine.Live().Count(g => g.name == "cantMove(Clone)");

    static string Screen(bool cantMove)
    {
        var scene = SceneManager.GetActiveScene().name;
        var screen = new StringBuilder($"[{scene}]\n");
        if (scene == "TitleScene")
            screen.Append("players? 2, 3 or 4\n");
        if (scene == "ClearScene")
            screen.Append($"winner: {Scenes.Winner.sprite?.name}\n");
        if (scene != "GameScene")
            return screen.ToString();

        var live = Engine.Live();
        // Rows run from y 4 down to 0 so the top of the board prints first; a piece prints as its
        // index plus one and wins over a rock on the same tile.
        for (int y = 4; y >= 0; y--)
        {
            screen.Append("  ");
            for (int x = 0; x < 5; x++)
            {
                var tile = new Vector3(x, y, 0);
                var piece = Array.FindIndex(Scenes.Pieces, p => p.activeSelf && p.transform.position == tile);
                var rock = live.Any(g => g.name == "Rock(Clone)" && g.transform.position == tile);
                screen.Append(piece >= 0 ? (char)('1' + piece) : rock ? 'R' : '.');
            }
            screen.Append('\n');
        }
        screen.Append($"phase: {Scenes.Turns.sprite.name}  next: {Scenes.Players.sprite.name}\n");
        for (int i = 0; i < TurnController.MaxPlayer; i++)
            screen.Append($"{i + 1}P  HP {Scenes.HP[i].sprite?.name}  energy {Scenes.MP[i].sprite?.name}\n");
        if (cantMove)
            screen.Append("can't move\n");
        return screen.ToString();
    }
}
