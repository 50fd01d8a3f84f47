/// <summary>
/// Converts byte grids: ToJagg copies a rectangular byte[,] into a jagged byte[][] row by row, and
/// ToString turns each jagged row into one string of its numbers joined by the given separator. The
/// column count for every row is taken from row 0, and an empty outer array gives an empty result.
/// </summary>
public class CByteConverter
{

    //string変換
    public static string[] ToString(byte[][] arrayData, string split)
    {
        string[] stringData = new string[arrayData.GetLength(0)];
        //読み込む
        for (int y = 0; y < arrayData.GetLength(0); y++)
        {
            string[] yokos = new string[arrayData[0].GetLength(0)];
            for (int x = 0; x < arrayData[0].GetLength(0); x++)
            {
                yokos[x] = arrayData[y][x].ToString();
            }
            stringData[y] = string.Join(split,yokos);
        }
        return stringData;
    }

    //arrayをjaggに変換
    public static byte[][] ToJagg(byte[,] arrayData)
    {
        byte[][] byteData = new byte[arrayData.GetLength(0)][];

        for (int y = 0; y < arrayData.GetLength(0); y++)
        {
            byteData[y] = new byte[arrayData.GetLength(1)];
            for (int x = 0; x < arrayData.GetLength(1); x++)
            {
                byteData[y][x] = arrayData[y , x];
            }
        }

        return byteData;
    }

}
