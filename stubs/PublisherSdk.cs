// Stand-in for the publisher's ad, analytics and cloud-data SDK (not the SDK itself): there is no ad
// server or cloud here. Ads and events are written to standard output; the cloud's books are read
// from the books folder beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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

/// <summary>Listeners that are each called once, on the frame after they were added.</summary>
internal class NextFrameListeners<T> where T : Delegate
{
    private readonly List<(T listener, int frame)> listeners = new List<(T, int)>();

    public void Add(T listener)
    {
        listeners.Add((listener, Time.frameCount));
    }

    public void Remove(T listener)
    {
        listeners.RemoveAll(l => l.listener.Equals(listener));
    }

    /// <summary>The listeners to call on this frame.</summary>
    public T[] Due()
    {
        listeners.RemoveAll(l => l.frame < Time.frameCount - 1);
        return listeners.Where(l => l.frame == Time.frameCount - 1).Select(l => l.listener).ToArray();
    }
}

/// <summary>Calls each listener once, on the frame after it was added, with false: no ad server here.</summary>
public class GBNHZinit : MonoBehaviour
{
    private static readonly NextFrameListeners<Action<bool>> listeners = new NextFrameListeners<Action<bool>>();

    public static void AddOnLoadListener(Action<bool> listener)
    {
        listeners.Add(listener);
    }

    public static void RemoveOnLoadListener(Action<bool> listener)
    {
        listeners.Remove(listener);
    }

    private void Update()
    {
        foreach (var listener in listeners.Due())
        {
            listener(false);
        }
    }
}

/// <summary>
/// Calls each listener once, on the frame after it was added, with (bookId, false) for each book in
/// the books folder: no cloud here, the data comes from the file.
/// </summary>
public class GBNCloud : MonoBehaviour
{
    private static readonly NextFrameListeners<Action<string, bool>> listeners = new NextFrameListeners<Action<string, bool>>();

    private static string BooksFolder => Path.Combine(AppContext.BaseDirectory, "books");

    public static void AddOnLoadListener(Action<string, bool> listener)
    {
        listeners.Add(listener);
    }

    public static void RemoveOnLoadListener(Action<string, bool> listener)
    {
        listeners.Remove(listener);
    }

    private void Update()
    {
        foreach (var listener in listeners.Due())
        {
            if (Directory.Exists(BooksFolder))
            {
                foreach (var book in Directory.GetFiles(BooksFolder, "*.json"))
                {
                    listener(Path.GetFileNameWithoutExtension(book), false);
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
