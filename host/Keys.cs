// The host's key map: J = Button0 (A), K = Button1 (B), Enter = Button7 (Start), W/A/S/D and the
// arrows = the left stick (up is LSY -1), F1-F12, the arrows and the letters also as KeyCodes.
using System;
using UnityEngine;

/// <summary>
/// Each letter key reaches the game two ways: the switch sets a pad button or stick axis, and the
/// if-chain below also sets the matching KeyCode, so J sets both Button0 and KeyCode.J.
/// </summary>
public static class Keys
{
    /// <summary>
    /// Turns a raw character from redirected input into a ConsoleKey, either case mapping to the
    /// same letter; any other character gives 0, which Apply ignores.
    /// </summary>
    public static ConsoleKey FromChar(char c)
    {
        if (c == '\n' || c == '\r') return ConsoleKey.Enter;
        if (c == 27) return ConsoleKey.Escape;
        char u = char.ToUpperInvariant(c);
        // Letters map by offset from 'A', so 'k' becomes 'K' and then ConsoleKey.A + 10, which is
        // ConsoleKey.K.
        return u >= 'A' && u <= 'Z' ? ConsoleKey.A + (u - 'A') : 0;
    }

    public static void Apply(ConsoleKeyInfo key, bool down)
    {
        // A release writes 0 to the axis instead of restoring an earlier value.
        float v = down ? 1f : 0f;
        switch (key.Key)
        {
            case ConsoleKey.J: Input.SetButton("Button0", down); break;
            case ConsoleKey.K: Input.SetButton("Button1", down); break;
            case ConsoleKey.Enter: Input.SetButton("Button7", down); break;
            case ConsoleKey.W: case ConsoleKey.UpArrow: Input.SetAxis("LSY", -v); break;
            case ConsoleKey.S: case ConsoleKey.DownArrow: Input.SetAxis("LSY", v); break;
            case ConsoleKey.A: case ConsoleKey.LeftArrow: Input.SetAxis("LSX", -v); break;
            case ConsoleKey.D: case ConsoleKey.RightArrow: Input.SetAxis("LSX", v); break;
        }
        // Function keys map by offset, so F5 is KeyCode.F1 + 4.
        if (key.Key >= ConsoleKey.F1 && key.Key <= ConsoleKey.F12) Input.SetKey(KeyCode.F1 + (key.Key - ConsoleKey.F1), down);
        else if (key.Key >= ConsoleKey.A && key.Key <= ConsoleKey.Z) Input.SetKey(KeyCode.A + (key.Key - ConsoleKey.A), down);
        else if (key.Key == ConsoleKey.UpArrow) Input.SetKey(KeyCode.UpArrow, down);
        else if (key.Key == ConsoleKey.DownArrow) Input.SetKey(KeyCode.DownArrow, down);
        else if (key.Key == ConsoleKey.LeftArrow) Input.SetKey(KeyCode.LeftArrow, down);
        else if (key.Key == ConsoleKey.RightArrow) Input.SetKey(KeyCode.RightArrow, down);
        else if (key.Key == ConsoleKey.Enter) Input.SetKey(KeyCode.Return, down);
    }
}
