// The host: does Unity's part for the game's scripts. It registers the scenes and prefabs, loads
// TitleScene, steps 60 frames per second of real time, turns keys into the engine's input state and
// prints a line for each scene load and each sound.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

static class Program
{
    const float Step = 1f / 60f;
    const int HoldFrames = 6, GapFrames = 6;

    static int Main()
    {
        var keys = new ConcurrentQueue<ConsoleKeyInfo>();
        bool inputEnded = false;
        var reader = new Thread(() =>
        {
            if (Console.IsInputRedirected)
            {
                int c;
                while ((c = Console.In.Read()) >= 0)
                    keys.Enqueue(new ConsoleKeyInfo((char)c, Keys.FromChar((char)c), false, false, false));
            }
            else
            {
                while (true) keys.Enqueue(Console.ReadKey(true));
            }
            inputEnded = true;
        }) { IsBackground = true };

        Scenes.Register();
        var clock = Stopwatch.StartNew();
        Engine.SceneLoaded += name => Console.WriteLine("{0,7:F2}s scene {1}", clock.Elapsed.TotalSeconds, name);
        Engine.SoundPlayed += name => Console.WriteLine("{0,7:F2}s sound {1}", clock.Elapsed.TotalSeconds, name);
        Engine.LoadScene(SCENE_LIST.SCENE_TITLE.GetSceneName());
        reader.Start();

        ConsoleKeyInfo? held = null;
        int frames = 0;
        for (long frame = 0; ; frame++)
        {
            // Each key is one press: held for a few frames, then released before the next one.
            if (frames > 0) frames--;
            else if (held != null) { Keys.Apply(held.Value, false); held = null; frames = GapFrames; }
            else if (keys.TryDequeue(out ConsoleKeyInfo key))
            {
                if (key.Key == ConsoleKey.Escape) return 0;
                Keys.Apply(key, true);
                held = key;
                frames = HoldFrames;
            }
            else if (inputEnded) return 0;

            Engine.Step(Step);
            long wait = (long)((frame + 1) * Step * 1000) - clock.ElapsedMilliseconds;
            if (wait > 0) Thread.Sleep((int)wait);
        }
    }
}
