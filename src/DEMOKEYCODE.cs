/*
 * Each key is a distinct single bit, so several keys can be combined into one mask with bitwise
 * or.
 */
using UnityEngine;

public enum DEMOKEYCODE
{
    START  = 0x0040,
    J      = 0x0001,
    K      = 0x0020,
    UP     = 0x0002,
    DOWN   = 0x0004,
    LEFT   = 0x0008,
    RIGHT  = 0x0010,
}
