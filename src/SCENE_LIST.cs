/*
 * Numbers the game's scenes from 0 to 4 in a fixed order, title first and tutorial last.
 */
using UnityEngine;

public enum SCENE_LIST
{
    SCENE_TITLE = 0,
    SCENE_GAME =1,
    SCENE_RESULT =2 ,
    SCENE_STAGESELECT =3,
    SCENE_TUTORIAL =4,
}
