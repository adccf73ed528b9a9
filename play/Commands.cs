// The start's commands, one a line, each as the scene's button or the player's finger would do
// it. After every command but wait and screen, 3 s of game time pass.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class Commands
{
    readonly GameScene scene;
    static readonly Vector3 ButtonPoint = new Vector3(60, 60, 0);
    static readonly string[] Buttons = { "up", "down", "left", "right", "undo", "freeze", "fireball" };

    public Commands(GameScene scene)
    {
        this.scene = scene;
    }

    public void Run(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        try
        {
            if (Do(words))
                Engine.Run(3);
        }
        catch (Exception ex)
        {
            Engine.Print($"exception: {ex.GetType().Name}: {ex.Message}");
        }
    }

    bool Do(string[] words)
    {
        PlayerController player = scene.Player;
        MyGameManager game = scene.Manager;
        GUIController gui = scene.Gui;
        // A button takes a click only where it is shown and no panel covers it.
        if (Buttons.Contains(words[0]) && (!gui.m_InGameLayer.activeInHierarchy || gui.m_HomePanel.activeInHierarchy || gui.m_ProgressionPanel.activeInHierarchy))
        {
            Engine.Print("unreachable: the " + words[0] + " button is not shown");
            return false;
        }
        switch (words[0])
        {
            case "play":
                gui.LoadRetry();
                game.StartGame(int.Parse(words[1]));
                break;
            case "swipe":
                Swipe(words[1], player);
                break;
            case "up": Hold(player.PressUp); break;
            case "down": Hold(player.PressDown); break;
            case "left": Hold(player.PressLeft); break;
            case "right": Hold(player.PressRight); break;
            case "undo": Click(player.Undo); break;
            case "freeze": Click(player.Freeze); break;
            case "fireball": Click(player.FireBall); break;
            case "tap":
                Vector3 cell = new Vector3((int.Parse(words[1]) + game.spacex) * game.m_TiLe, (int.Parse(words[2]) + game.space) * game.m_TiLe, 0);
                Input.Press(Camera.main.WorldToScreenPoint(cell));
                Engine.Frame();
                Input.Release();
                Engine.Frame();
                break;
            case "next":
                player.isNeedNext = true;
                break;
            case "restart":
                game.Restart(int.Parse(words[1]));
                player.StopAI();
                break;
            case "home":
                gui.m_HomePanel.SetActive(true);
                game.GoHome();
                break;
            case "home2":
                gui.m_HomePanel.SetActive(true);
                game.GoHome2();
                break;
            case "lang":
                LocalizeManager.Instance.m_CurrentLanguage = words[1];
                break;
            case "wait":
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                return false;
            case "screen":
                Screen();
                return false;
            default:
                Engine.Print("unknown command: " + words[0]);
                return false;
        }
        return true;
    }

    // An arrow button acts as it is pressed (holding it repeats the step), then it is released.
    static void Hold(Action onPress)
    {
        Input.Press(ButtonPoint);
        onPress();
        Engine.Frame();
        Input.Release();
        Engine.Frame();
    }

    // A skill button: pressed and released; its click fires after the frame of the release.
    static void Click(Action onClick)
    {
        Input.Press(ButtonPoint);
        Engine.Frame();
        Input.Release();
        Engine.Frame();
        onClick();
    }

    // A drag: the pointer goes down and moves 80 px a letter with 0.5 s between. It goes up as
    // soon as the last letter's step is taken (else when its 0.5 s are over), before the rest of
    // them pass.
    static void Swipe(string directions, PlayerController player)
    {
        Vector3 point = new Vector3(360, 640, 0);
        Input.Press(point);
        Engine.Frame();
        for (int i = 0; i < directions.Length; i++)
        {
            char d = directions[i];
            point += d == 'r' ? new Vector3(80, 0, 0) : d == 'l' ? new Vector3(-80, 0, 0) : d == 'u' ? new Vector3(0, 80, 0) : new Vector3(0, -80, 0);
            Input.mousePosition = point;
            int moves = player.numMove, frames = 0;
            for (; player.numMove == moves && frames * Time.deltaTime < 0.5f; frames++)
                Engine.Frame();
            if (i == directions.Length - 1)
                Input.Release();
            Engine.Run(0.5f - frames * Time.deltaTime);
        }
        Engine.Frame();
    }

    static string Name(GameObject go) => go.name.Replace("(Clone)", "");

    static string Position(Vector3 p) => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", p.x, p.y);

    // What the screen shows: each active object with an enabled sprite, and each active UI text.
    public void Screen()
    {
        Engine.Print("screen:");
        foreach (GameObject go in Engine.SceneObjects.Where(g => g.activeInHierarchy).ToList())
        {
            SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
            if (sprite != null && sprite.enabled)
                Engine.Print("  " + Name(go) + " " + Position(go.transform.position));
            UnityEngine.UI.Text text = go.GetComponent<UnityEngine.UI.Text>();
            if (text != null && text.enabled && text.text.Trim() != "")
                Engine.Print("  " + Name(go) + ": \"" + text.text + "\"");
        }
    }
}
