/*
 * Sound effect playback channels 0 to 3, with CHANNEL_NONE taking the next value, 4.
 */
using UnityEngine;

public enum SE_PLAY_MODE
{
    CHANNEL_01 = 0,//音が二重にならない
    CHANNEL_02 = 1,//音が二重になっても問題ない
    CHANNEL_03 = 2,
    CHANNEL_04 = 3,
    CHANNEL_NONE
}
