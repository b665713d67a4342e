using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;

/// <summary>
/// The host's part: loads a scene, turns each typed command into the input of one or more frames,
/// and draws the screen as text.
/// </summary>
public class Session
{
    /// <summary>
    /// An input field: each typed character goes through its validator, as TMP_InputField does.
    /// </summary>
    public class InputField
    {
        public TMP_InputValidator mValidator;
        public string mText = "";
        public int mCaret;

        public void Type(string characters)
        {
            foreach (char ch in characters)
            {
                string text = mText;
                int caret = mCaret;
                // The loop works on copies, so a rejected character (Validate gives 0) leaves text
                // and caret unchanged. Typing 4a2 in the digit field gives 42 with the caret at 2.
                if (mValidator.Validate(ref text, ref caret, ch) == 0) continue;
                mText = text;
                mCaret = caret;
            }
        }
    }

    public readonly Dictionary<string, InputField> mFields = new Dictionary<string, InputField>
    {
        ["digit"] = new InputField { mValidator = new TMP_DigitValidator() },
        ["phone"] = new InputField { mValidator = new TMP_PhoneNumberValidator() },
    };

    public Session(string scene)
    {
        Scenes.Register();
        Input.pointerObject = null;
        Input.pointerOverUI = false;
        Host.quitCalled = false;
        Host.clipsPlayed.Clear();
        Host.Load(scene);
    }

    public bool Quit => Host.quitCalled;

    /// <summary>
    /// Runs one command: click X Y [ui], hover X Y, press OBJECT METHOD [ARG], key NAME,
    /// type digit|phone CHARS, wait SECONDS.
    /// </summary>
    public void Run(string command)
    {
        // Runs of spaces are ignored. An empty command has no words[0] and throws.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Only clips played by this command are listed, and the tests compare the list exactly.
        Host.clipsPlayed.Clear();
        switch (words[0])
        {
            case "click":
            case "hover":
                // An index outside the grid throws.
                GridCell cell = (Grid() ?? throw new InvalidOperationException("no board in this scene")).grid[int.Parse(words[1]), int.Parse(words[2])];
                Input.pointerObject = cell.gameObject;
                Input.mousePosition = Camera.main.WorldToScreenPoint(cell.transform.position);
                // This stays set until the next click or hover, so later frames also count as over
                // the interface.
                Input.pointerOverUI = words.Length > 3 && words[3] == "ui";
                // Button 0 is the left button. Hover only moves the pointer, with no button down.
                if (words[0] == "click") Input.mouseButtonsDown.Add(0);
                Host.Frame();
                break;
            case "press":
                Press(words[1], words[2], words.Skip(3).ToArray());
                Host.Frame();
                break;
            case "key":
                Input.keysDown.Add(words[1]);
                Host.Frame();
                break;
            case "type":
                // Typing runs no frame; only the field's validator acts.
                mFields[words[1]].Type(words.Length > 2 ? words[2] : "");
                break;
            case "wait":
                // Invariant culture, so 0.1 parses the same under any system locale.
                Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            default:
                throw new ArgumentException("unknown command: " + words[0]);
        }
    }

    /// <summary>
    /// A UI button: calls the method on the first of the object's components that has it.
    /// </summary>
    static void Press(string name, string method, string[] args)
    {
        GameObject target = GameObject.Find(name) ?? throw new ArgumentException("no object named " + name);
        foreach (Component component in target.GetComponents<Component>())
        {
            // This takes the first public method, inherited ones included, with that name and as
            // many parameters as arguments. Arguments are converted to the parameter types, so
            // "press Player SetAttack 2" passes the int 2.
            var info = component.GetType().GetMethods().FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
            if (info == null) continue;
            info.Invoke(component, info.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
            return;
        }
        throw new ArgumentException(target.name + " has no button " + method);
    }

    /// <summary>
    /// Null in scenes without a board, such as the menus.
    /// </summary>
    static GridMaker Grid() => GameObject.Find("GridManager")?.GetComponent<GridMaker>();

    /// <summary>
    /// Exact comparison: a colour not exactly red, green or white is printed as its components.
    /// </summary>
    static string ColourName(Color c) =>
        c.Equals(Color.red) ? "red" : c.Equals(Color.green) ? "green" : c.Equals(Color.white) ? "white" : "rgb " + new Vector3(c.r, c.g, c.b) + " alpha " + Number(c.a);

    static string Number(float f) => f.ToString("0.00", CultureInfo.InvariantCulture);

    public string Screen()
    {
        var screen = new StringBuilder("scene " + Host.sceneName + "\n");
        GridMaker grid = Grid();
        if (grid != null)
        {
            GameManager game = GameManager.mInstance;
            Player player = GameObject.Find("Player").GetComponent<Player>();
            Enemy enemy = GameObject.Find("Enemy").GetComponent<Enemy>();
            Vector2Int at = game.GetPlayerLocation();
            Vector2Int enemyAt = enemy.GetComponent<EnemyMovement>().mLocation;
            // All flags that are set are joined with +. Two modes print as move+attack, and none
            // prints as an empty word.
            string[] modes = { game.mPlayerMoving ? "move" : null, game.mPlayerAttacking ? "attack" : null, game.mPlayerPlacingLight ? "light" : null };
            string[] kinds = { player.mRangedAttack ? "ranged" : null, player.mElementalAttack ? "elemental" : null, player.mMeleeAttack ? "melee" : null };
            screen.Append("turn " + (game.mTurnManager.GetTurnNumber() == 0 ? "player" : "enemy") + "\n");
            screen.Append("mode " + string.Join("+", modes.Where(m => m != null)) + ", attack " + string.Join("+", kinds.Where(k => k != null)) + "\n");
            screen.Append("player " + at + " health " + player.mHealth + "/" + player.mMaxHealth + " actions " + player.GetRemainingActions() + "/" + player.GetMaxActions() + "\n");
            screen.Append("enemy " + enemyAt + " health " + enemy.mHealth + " melee damage " + enemy.mEnemyMeleeDamage + "\n");
            screen.Append("bars health " + Number(GameObject.Find("HealthBar").transform.localScale.x) + " actions " + Number(GameObject.Find("ActionBar").transform.localScale.x) + "\n");
            screen.Append("camera " + Camera.main.transform.position + " cursor " + GameObject.Find("Cursor").transform.position + "\n");
            GridCell hovered = Input.pointerObject?.GetComponent<GridCell>();
            if (hovered != null)
            {
                SpriteRenderer renderer = hovered.GetComponent<SpriteRenderer>();
                screen.Append("hovered " + hovered.mLocation + " sprite " + renderer.sprite?.name + " " + ColourName(renderer.color) + "\n");
            }
        }
        // Objects spawned at run time carry the (Clone) suffix, which is dropped from the printed
        // name.
        foreach (GameObject spawned in Host.sceneObjects.Where(o => o.name.EndsWith("(Clone)")))
        {
            screen.Append(spawned.name.Replace("(Clone)", "") + " " + spawned.transform.position);
            TextMeshPro text = spawned.GetComponent<TextMeshPro>();
            if (text != null) screen.Append(" \"" + text.text + "\" scale " + Number(spawned.transform.localScale.x) + " alpha " + Number(text.color.a));
            screen.Append("\n");
        }
        if (Host.clipsPlayed.Count > 0) screen.Append("clips " + string.Join(" ", Host.clipsPlayed) + "\n");
        foreach (var field in mFields.Where(f => f.Value.mText != ""))
        {
            screen.Append(field.Key + " field \"" + field.Value.mText + "\" caret " + field.Value.mCaret + "\n");
        }
        if (grid != null) screen.Append(Board(grid));
        return screen.ToString();
    }

    /// <summary>
    /// The board, top row first: P player, E enemy block, L light, # other unwalkable cell, . floor.
    /// </summary>
    static string Board(GridMaker grid)
    {
        Vector2Int player = GameManager.mInstance.GetPlayerLocation();
        // Lights are matched to cells by rounding their world position, which with spacing 1 is
        // the cell index.
        var lights = GameObject.FindGameObjectsWithTag("Light").Select(l => ((int)Math.Round(l.transform.position.x), (int)Math.Round(l.transform.position.y))).ToHashSet();
        var board = new StringBuilder();
        // The top row comes first, so the text reads like the screen with y going up.
        for (int y = grid.gridSize.y - 1; y >= 0; y--)
        {
            for (int x = 0; x < grid.gridSize.x; x++)
            {
                GridCell cell = grid.grid[x, y];
                // When several apply, the priority is player, enemy block, light, wall, floor.
                board.Append(player.x == x && player.y == y ? 'P' : cell.mEnemy != null ? 'E' : lights.Contains((x, y)) ? 'L' : !cell.mWalkable ? '#' : '.');
            }
            board.Append("\n");
        }
        return board.ToString();
    }
}
