// GameScene: the screen's scripts and the objects they look up or reach through serialized fields.
using UnityEngine;

public static class GameScene
{
    public static void Prefabs()
    {
    }

    public static void Build()
    {
    }
}
