/*
 * Plain value record of score counters: two signed counts and an unsigned time value.
 */
using UnityEngine;

public struct GameScore
{
    public int ObjectCount;
    public int CreateCount;
    public uint time;
}
