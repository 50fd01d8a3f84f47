/*
 * Loads a comma-separated text asset of byte values from Resources into a byte[,] and records its
 * row and column counts. The path is rebuilt as the parent folder name, then CSV/, then the file
 * name without extension, so Stages/1-1.csv becomes Stages/CSV/1-1.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// CSV読み込みクラス
/// </summary>
public class CTextLoad
{
    public int m_height;
    public int m_width;

    //ロードして配列に送る処理をしてます。
    public byte[,] LoadCSV(string filePath)
    {
        filePath = Path.GetFileName(Path.GetDirectoryName(filePath)) + "/CSV/" + Path.GetFileNameWithoutExtension(filePath);

        //２次元配列の戻り値の型を宣言します。
        byte[,] csvArray;

        //ファイルをロードしてます。
        TextAsset csvFie = Resources.Load(filePath) as TextAsset;
        // Splitting on both '\r' and '\n' with empty entries removed handles CRLF and LF line
        // endings alike and skips blank lines.
        string csvText = csvFie.text;

        //「'\r','\n'」分割する時のオプション
        StringSplitOptions op = StringSplitOptions.RemoveEmptyEntries;

        //分割文字列を指定し、パースします（改行で分割）
        string[] lines = csvText.Split(new char[2] { '\r', '\n' }, op);

        //','で分割したい
        char[] splits = new char[1] { ',' };

        //縦調査：ファイルのサイズに応じた２次元配列に変更します。
        m_height = lines.Length;

        //横調査：’,’で分割して調べます。
        m_width = lines[0].Split(splits, op).Length;

        //戻り値の型に当てはめます。
        csvArray = new byte[m_height,m_width];
        

        //読み込んでるだけ。
        for (int i = 0; i < m_height; i++)
        {
            //Splits
            for (int j = 0; j < m_width; j++)
            {
                // Empty entries are dropped, so doubled commas are skipped. The width comes from
                // row 0 alone, each row is split again for every column, and byte.Parse throws on
                // any value that is not a whole number from 0 to 255.
                String[] values = lines[i].Split(splits, op);
                csvArray[i,j] = byte.Parse(values[j]);
            }
        }

        return csvArray;
    }
}
