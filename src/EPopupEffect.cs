/*
 * Selector enums for popup back images, cameras, characters and motions; the first three end with
 * a MAX member equal to the count of entries before it.
 */
using UnityEngine;

public enum EPopupBackImage
{
    IMAGE01,
    IMAGE02,
    IMAGEMAX,
}

public enum EPopupCamera
{
    CAMERA01,
    CAMERA02,
    CAMERA03,
    CAMERAMAX,
}

public enum EPopupChara
{
    BLACK,
    WHITE,
    CHARAMAX,
}

public enum EPopupMotion
{
    NONE,
    HOLDARM,
    RAISEHAND,
    WALK
}
