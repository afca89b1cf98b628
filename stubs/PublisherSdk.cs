// Stand-in for the publisher's ad, analytics and cloud-data SDK (not the SDK itself): there is no ad
// server or cloud here. Ads and events are written to standard output; the cloud's books are read
// from the books folder beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public class GBNHZshow
{
    public static readonly GBNHZshow Instance = new GBNHZshow();

    public void Show(string placement)
    {
        Console.WriteLine("Ad: " + placement);
    }
}

public class LANRIDORFlurry
{
    public static readonly LANRIDORFlurry Instance = new LANRIDORFlurry();

    public void pSetEventStr(string eventName)
    {
        Console.WriteLine("Event: " + eventName);
    }

    public void pSetEventKeyVal(string eventName, string value)
    {
        Console.WriteLine("Event: " + eventName + " = " + value);
    }
}

/// <summary>Calls each listener once, on the frame after it was added, with false: no ad server here.</summary>
public class GBNHZinit : MonoBehaviour
{
    private static readonly List<(Action<bool> listener, int frame)> listeners = new List<(Action<bool>, int)>();

    public static void AddOnLoadListener(Action<bool> listener)
    {
        listeners.Add((listener, Time.frameCount));
    }

    public static void RemoveOnLoadListener(Action<bool> listener)
    {
        listeners.RemoveAll(l => l.listener == listener);
    }

    private void Update()
    {
        listeners.RemoveAll(l => l.frame < Time.frameCount - 1);
        foreach (var l in listeners.ToArray())
        {
            if (l.frame == Time.frameCount - 1)
            {
                l.listener(false);
            }
        }
    }
}

/// <summary>
/// Calls each listener once, on the frame after it was added, with (bookId, false) for each book in
/// the books folder: no cloud here, the data comes from the file.
/// </summary>
public class GBNCloud : MonoBehaviour
{
    private static readonly List<(Action<string, bool> listener, int frame)> listeners = new List<(Action<string, bool>, int)>();

    private static string BooksFolder => Path.Combine(AppContext.BaseDirectory, "books");

    public static void AddOnLoadListener(Action<string, bool> listener)
    {
        listeners.Add((listener, Time.frameCount));
    }

    public static void RemoveOnLoadListener(Action<string, bool> listener)
    {
        listeners.RemoveAll(l => l.listener == listener);
    }

    private void Update()
    {
        listeners.RemoveAll(l => l.frame < Time.frameCount - 1);
        foreach (var l in listeners.ToArray())
        {
            if (l.frame == Time.frameCount - 1 && Directory.Exists(BooksFolder))
            {
                foreach (var book in Directory.GetFiles(BooksFolder, "*.json"))
                {
                    l.listener(Path.GetFileNameWithoutExtension(book), false);
                }
            }
        }
    }

    /// <summary>Reads one sheet of a book into rows; null when the book or the sheet is missing.</summary>
    public static T[] ReadSheet<T>(string bookId, string sheet)
    {
        var path = Path.Combine(BooksFolder, bookId + ".json");
        if (!File.Exists(path))
        {
            return null;
        }
        using (var book = JsonDocument.Parse(File.ReadAllText(path)))
        {
            return book.RootElement.TryGetProperty(sheet, out var rows)
                ? rows.Deserialize<T[]>(new JsonSerializerOptions { IncludeFields = true })
                : null;
        }
    }
}
