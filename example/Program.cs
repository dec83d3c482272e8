// The host's part: starts scene N (default 0), reads typed commands, runs frames and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Host.Start(Scenes.Build, args.Length > 0 ? int.Parse(args[0]) : 0);
        string line;
        while (!Host.Quitting && (line = Console.ReadLine()) != null)
        {
            Console.Write(Do(line));
        }
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>Carries out one typed command and returns what it prints.</summary>
    public static string Do(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w.FirstOrDefault())
        {
            case null:
                break;
            case "axis":
                Input.SetAxis(w[1], Number(w[2]));
                break;
            case "press":
            case "release":
                Input.SetButton(w[1], w[0] == "press");
                break;
            case "mouse":
                Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]), 0);
                break;
            case "click":
                // A UI button whose OnClick calls the GameManager's method.
                typeof(GameManager).GetMethod(w[1]).Invoke(UnityEngine.Object.FindObjectsOfType<GameManager>().First(), null);
                break;
            case "run":
                for (int i = int.Parse(w[1]); i > 0 && !Host.Quitting; i--)
                {
                    Host.Frame();
                }
                return Screen();
            default:
                return $"unknown command: {line}\n";
        }
        return Host.Quitting ? "quit\n" : "";
    }

    /// <summary>Enabled texts, and each active object with its position, parent and renderer values.</summary>
    public static string Screen()
    {
        var s = new StringBuilder(string.Format(CultureInfo.InvariantCulture, "frame {0}, time {1:F2}\n", Host.FrameCount, Time.time));
        foreach (var go in Host.Objects.Where(o => o.activeInHierarchy))
        {
            s.Append($"{go.name} {go.transform.position}");
            if (go.transform.parent)
            {
                s.Append($" in {go.transform.parent.gameObject.name}");
            }
            if (go.GetComponent<TMP_Text>() is { enabled: true } text)
            {
                s.Append($" text \"{text.text}\"");
            }
            foreach (var kv in go.GetComponent<Animator>()?.Bools ?? Enumerable.Empty<KeyValuePair<string, bool>>())
            {
                s.Append($" {kv.Key}={kv.Value}");
            }
            if (go.GetComponent<Renderer>() is Renderer r)
            {
                s.Append($" {r.sharedMaterial.name}{(r.sharedMaterial.enableInstancing ? " instanced" : "")}");
                foreach (var kv in r.sharedMaterial.Values.Concat(r.Block ?? Enumerable.Empty<KeyValuePair<string, object>>()))
                {
                    s.Append($" {kv.Key}={kv.Value}");
                }
            }
            s.AppendLine();
        }
        if (Graphics.LastBlit != null)
        {
            s.AppendLine("blit: " + Graphics.LastBlit);
        }
        return s.ToString();
    }
}
