/*
 * Drives the game from standard input, one command per line, until input ends or
 * Host.quitRequested is true. Commands address objects by hierarchy path: Path builds the path,
 * Find matches it as a suffix of whole names, and PathAndIndex splits off an optional count N.
 * Each command that changes the game is followed by Host.Run(0.1f).
 */
using System;
using System.Globalization;
using System.Linq;
using _GetOverIt.Content._Programmers.Scripts.Character;
using Assets._GetOverIt.Content._Programmers.Scripts.Character;
using Assets.game;
using GetOverIt.Trap;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// Starts the game's bootstrap and runs its frames; commands on standard input drive it.
new GameObject("Bootstrap").AddComponent<Bootstrap>();
// On every scene load, the menu scene gets a MenuControl and any other scene gets a GameControl.
SceneManager.sceneLoaded += (scene, mode) => {
    Console.WriteLine("scene " + scene.name);
    if (scene.name == "Scene-Menu_Lightmap") new GameObject("MenuControl").AddComponent<MenuControl>();
    else new GameObject("GameControl").AddComponent<GameControl>();
    if (scene.name.StartsWith("PvpLevel")) {
        new GameObject("StartPoint").AddComponent<StartPoint>();
        new GameObject("FinishPoint").AddComponent<FinishPoint>().transform.position = new Vector3(100, 0, 0);
        new GameObject("Camera", typeof(Camera), typeof(CameraFollow));
        new GameObject("Trap", typeof(Animator), typeof(TrapAnimated));
    }
};
Host.Run(0.5f);
Console.WriteLine("commands: screen | tap PATH [N] | type PATH TEXT | wait SECONDS | background | level ACTION [ID] [KIND] | move PATH [N] X | quit");

string line;
while (!Host.quitRequested && (line = Console.ReadLine()) != null) {
    // Splits at the first space only, so "type Canvas/Name hello there" gives the command type and
    // the argument "Canvas/Name hello there".
    var words = line.Trim().Split(' ', 2);
    var arg = words.Length > 1 ? words[1] : "";
    switch (words[0]) {
        case "screen":
            // Lists active objects only: non-empty TMP texts, then every TMP input field, then
            // every Button.
            foreach (var text in Object.FindObjectsOfType<TMP_Text>().Where(t => t.text != ""))
                Console.WriteLine(Path(text) + ": " + text.text);
            foreach (var input in Object.FindObjectsOfType<TMP_InputField>())
                Console.WriteLine(Path(input) + " [input]: " + input.text);
            foreach (var button in Object.FindObjectsOfType<Button>())
                Console.WriteLine(Path(button) + " [button]");
            break;
        case "tap":
            var (tapPath, tapIndex) = PathAndIndex(arg);
            if (Find(tapPath, tapIndex) is GameObject target && Host.Tap(target)) Host.Run(0.1f);
            else Console.WriteLine("nothing to tap at " + arg);
            break;
        case "type":
            var pathAndText = arg.Split(' ', 2);
            // GameObject.Find takes the path whole, with no N and no suffix matching; all text
            // after the path, spaces included, becomes the field's text.
            var field = GameObject.Find(pathAndText[0])?.GetComponent<TMP_InputField>();
            if (field) field.text = pathAndText.Length > 1 ? pathAndText[1] : "";
            else Console.WriteLine("no text field at " + pathAndText[0]);
            Host.Run(0.1f);
            break;
        case "wait":
            Host.Run(float.Parse(arg, CultureInfo.InvariantCulture));
            break;
        case "background":
            Host.Pause(true);
            Host.Step();
            Host.Pause(false);
            Host.Run(0.1f);
            break;
        case "level":
            var game = Object.FindObjectOfType<GameControl>();
            // Appending " 0 Wooden" fills in missing words. "level die" gives die, 0, Wooden, but
            // "level chest 3" gives the kind "0", which is the enum member with value 0. Both id
            // and kind are parsed before the GameControl check, so bad values throw even when
            // there is no level.
            var levelArgs = (arg + " 0 Wooden").Split(' ');
            var id = int.Parse(levelArgs[1]);
            var kind = Enum.Parse<Chest.Kind>(levelArgs[2], true);
            if (!game) Console.WriteLine("no level");
            else if (levelArgs[0] == "coins") game.AddCoins(id, Vector3.zero);
            else if (levelArgs[0] == "chest") game.EnterChest(id, kind);
            else if (levelArgs[0] == "leave-chest") game.LeaveChest(id, kind);
            else if (levelArgs[0] == "hint") game.EnterQuery(id);
            else if (levelArgs[0] == "leave-hint") game.LeaveQuery(id);
            else if (levelArgs[0] == "die") game.Kill();
            else if (levelArgs[0] == "door") game.OpenDoor();
            else if (levelArgs[0] == "land") game.SetGrounded(true);
            else Console.WriteLine("unknown level action: " + levelArgs[0]);
            Host.Run(0.1f);
            break;
        case "move":
            var lastWord = arg.LastIndexOf(' ');
            // For example, "move Player 2 4.5" sets the second match of Player to x 4.5 and keeps
            // its y and z.
            var (movePath, moveIndex) = PathAndIndex(arg[..Math.Max(lastWord, 0)]);
            if (Find(movePath, moveIndex) is GameObject moved) {
                var position = moved.transform.position;
                moved.transform.position = new Vector3(float.Parse(arg[(lastWord + 1)..], CultureInfo.InvariantCulture), position.y, position.z);
                Host.Run(0.1f);
            } else Console.WriteLine("nothing to move at " + arg);
            break;
        case "quit":
            Host.Quit();
            break;
        default:
            Console.WriteLine("unknown command: " + line);
            break;
    }
}
Host.Quit();

// A path may end in a number N: the N-th object on that path, in the order screen lists them.
static (string, int) PathAndIndex(string arg) {
    // N is taken only from a last word that parses as an int after the first character, so
    // "Menu/Play 3" gives (Menu/Play, 3) and "Level 1a" gives (Level 1a, 1).
    var last = arg.LastIndexOf(' ');
    return last > 0 && int.TryParse(arg[(last + 1)..], out var n) ? (arg[..last], n) : (arg, 1);
}

// Slashes around the path are trimmed and one slash is put before both sides, so "Play" matches
// Canvas/Menu/Play but not Canvas/Menu/Replay; an N of 0 or less gives null.
static GameObject Find(string path, int n) =>
    Object.FindObjectsOfType<GameObject>().Where(o => ("/" + Path(o.transform)).EndsWith("/" + path.Trim('/'))).ElementAtOrDefault(n - 1);

// Builds the names from root to object, such as Canvas/Menu/Play, without the scene name.
static string Path(Component c) {
    var path = c.name;
    for (var t = c.transform.parent; t; t = t.parent) path = t.name + "/" + path;
    return path;
}
