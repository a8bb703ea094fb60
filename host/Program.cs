// Хост-пример: делает работу движка — строит сцену игры и играет её по командам со стандартного ввода
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// Set when Application.quitting fires, so the loop stops after the command that quit. That
// command's output is still written.
bool quit = false;
Application.quitting += () => quit = true;
GameScene.Build();
// One frame is played before the first command is read.
PlayerLoop.Frame();
Console.WriteLine("Scene " + GameScene.Name + ". Commands: move X Y Z, press KEY, click NAME, hover NAME, drop NAME, slide NAME VALUE, frames N, show, quit");
string line;
// The loop ends at end of input, on a line that is "quit" after trimming, or once quitting has
// fired.
while (!quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    Console.Write(Commands.Run(line));
}

// Команды игрока; каждая играет один кадр, frames N — N кадров
public static class Commands
{
    public static string Run(string line)
    {
        // RemoveEmptyEntries ignores repeated spaces. The name is every word after the command
        // joined by single spaces, so "click  В   меню" looks for "В меню".
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return "";
        }
        string name = string.Join(" ", words.Skip(1));
        int frames = 1;
        try
        {
            switch (words[0])
            {
                case "move":
                    // A missing coordinate or an unparsable number throws. The catch then reports
                    // it and no frame is played.
                    GameObject.FindWithTag("Player").transform.position = new Vector3(float.Parse(words[1]), float.Parse(words[2]), float.Parse(words[3]));
                    break;
                case "press":
                    // Enum.Parse is case-sensitive here, so "press E" works and "press e" fails.
                    Input.Press(Enum.Parse<KeyCode>(name));
                    break;
                case "click":
                    // Only active buttons under an active Canvas are searched, in hierarchy order.
                    // The first button whose name matches, or whose child Text shows the name, is
                    // clicked.
                    Button button = Canvas<Button>().FirstOrDefault(b => b.name == name || b.GetComponentsInChildren<Text>().Any(t => t.text == name));
                    if (button == null)
                    {
                        return $"no button {name}\n";
                    }
                    button.onClick.Invoke();
                    break;
                case "hover":
                case "drop":
                    Lucinventar inventar = Object.FindObjectOfType<Lucinventar>();
                    // The first inventory entry with that Title is used, so two items sharing a
                    // Title resolve to the earlier one.
                    Aiton item = inventar.All_Items.FirstOrDefault(a => a.Title == name);
                    if (item == null)
                    {
                        return $"no item {name} in the inventory\n";
                    }
                    if (words[0] == "hover")
                    {
                        item.SetItemData();
                        break;
                    }
                    // RemoveItem acts on RemoverItem, so RemoverItem must be set first.
                    inventar.RemoverItem = item;
                    inventar.RemoveItem();
                    break;
                case "slide":
                    Slider slider = Canvas<Slider>().FirstOrDefault(s => s.name == words[1]);
                    if (slider == null)
                    {
                        return $"no slider {words[1]}\n";
                    }
                    slider.value = float.Parse(words[2]);
                    break;
                case "frames":
                    // "frames 10" plays ten frames. Zero or a negative count plays none.
                    frames = int.Parse(words[1]);
                    break;
                case "show":
                    break;
                default:
                    return $"unknown command {words[0]}\n";
            }
        }
        catch (Exception e)
        {
            // On any error only the message is returned and no frame is played.
            return $"{words[0]}: {e.Message}\n";
        }
        for (int i = 0; i < frames; i++)
        {
            PlayerLoop.Frame();
        }
        // The frames run before Show, so the listing reflects the state after this command.
        return words[0] == "show" ? Show() : "";
    }

    // Активные объекты под Canvas, включая его самого
    static T[] Canvas<T>() => GameObject.Find("Canvas")?.transform.GetComponentsInChildren<T>() ?? new T[0];

    static string Show()
    {
        StringBuilder text = new StringBuilder($"scene: {SceneManager.GetActiveScene().name}\n");
        GameObject player = GameObject.FindWithTag("Player");
        if (player == null)
        {
            return text.ToString();
        }
        text.AppendLine($"player: {player.transform.position}");
        // Skip(1) drops Canvas itself, which GetComponentsInChildren lists first. Each line shows
        // the label's text, else the slider value to two decimals, else the item's title and
        // quantity.
        foreach (Transform shown in Canvas<Transform>().Skip(1))
        {
            Text label = shown.GetComponent<Text>();
            Slider slider = shown.GetComponent<Slider>();
            Aiton item = shown.GetComponent<Aiton>();
            text.AppendLine("  " + shown.name + (label != null ? ": " + label.text : slider != null ? $": {slider.value:F2}" : item != null ? $": {item.Title} {item.Quantity} шт" : ""));
        }
        text.AppendLine("inventory list: " + string.Join(", ", Object.FindObjectOfType<Lucinventar>().All_Items.Select(a => a.Title)));
        string[] looks = { "Anita", "AnitaLait", "AnitaDark", "Goblin_osn", "Goblin_otvet" };
        text.AppendLine("npc: " + string.Join(", ", looks.Where(n => GameObject.Find(n) != null)));
        Patrul1 enemy = Object.FindObjectOfType<Patrul1>();
        Animator animator = enemy.GetComponent<Animator>();
        string[] flags = { "isPatroling", "isChaseg", "isAttacks" };
        text.AppendLine($"enemy: {enemy.transform.position} {string.Join(" ", flags.Where(animator.GetBool))}");
        // Playing sounds are listed and then all of them are stopped. Each show therefore lists
        // only the sounds started since the previous show.
        text.AppendLine("sounds: " + string.Join(", ", GameScene.Sounds.Where(s => s.isPlaying).Select(s => s.name)));
        GameScene.Sounds.ForEach(s => s.Stop());
        PostProcessProfile profile = Object.FindObjectOfType<PostProcessVolume>().profile;
        profile.TryGetSettings(out ColorGrading grading);
        profile.TryGetSettings(out AutoExposure exposure);
        text.AppendLine($"contrast: {grading.contrast.value:F2}, keyValue: {exposure.keyValue.value:F2}");
        return text.ToString();
    }
}
