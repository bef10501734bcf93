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
Console.WriteLine("commands: screen | tap PATH | type PATH TEXT | wait SECONDS | quit");

string line;
while (!Host.quitRequested && (line = Console.ReadLine()) != null) {
    var words = line.Trim().Split(' ', 2);
    var arg = words.Length > 1 ? words[1] : "";
    switch (words[0]) {
        case "screen":
            foreach (var text in Object.FindObjectsOfType<TMP_Text>().Where(t => t.text != ""))
                Console.WriteLine(Path(text) + ": " + text.text);
            foreach (var input in Object.FindObjectsOfType<TMP_InputField>())
                Console.WriteLine(Path(input) + " [input]: " + input.text);
            foreach (var button in Object.FindObjectsOfType<Button>())
                Console.WriteLine(Path(button) + " [button]");
            break;
        case "tap":
            if (GameObject.Find(arg) is GameObject target && Host.Tap(target)) Host.Run(0.1f);
            else Console.WriteLine("nothing to tap at " + arg);
            break;
        case "type":
            var pathAndText = arg.Split(' ', 2);
            var field = GameObject.Find(pathAndText[0])?.GetComponent<TMP_InputField>();
            if (field) field.text = pathAndText.Length > 1 ? pathAndText[1] : "";
            else Console.WriteLine("no text field at " + pathAndText[0]);
            Host.Run(0.1f);
            break;
        case "wait":
            Host.Run(float.Parse(arg, CultureInfo.InvariantCulture));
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

static string Path(Component c) {
    var path = c.name;
    for (var t = c.transform.parent; t; t = t.parent) path = t.name + "/" + path;
    return path;
}
