/*
 * Pads an integer with leading zeros to a minimum digit count; e.g. ToIntDegit(7, 3) gives "007".
 */
using UnityEngine;

public class CString {
    public static string ToIntDegit(int num,int degit)
    {
        return string.Format("{0:D" + degit.ToString() + "}", num);
    }
}
