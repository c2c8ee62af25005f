 
/*
 * Loads a CSV text asset from Resources into a static jagged array of rows and comma-split cells,
 * which ReadExcel then indexes by column and row; OpenExcel must run first.
 */
using UnityEngine;
 
public class ExcelRead : MonoBehaviour {
 
    public static string[][] AtOpenExcel;
 
    //方法1--打开表格文件，读取其中数据
    public static void OpenExcel(string fileName)
    {
        TextAsset data = (TextAsset)Resources.Load(fileName, typeof(TextAsset));
        // Splitting on \r alone leaves the \n of each \r\n pair at the start of the next row,
        // which is why row 0 is skipped below.
        string[] rows = data.text.Split("\r"[0]); //读取到csv中的\r 换行符
        AtOpenExcel = new string[rows.Length][];
        for (int i = 0; i < rows.Length; i++)
        {
            AtOpenExcel[i] = rows[i].Split(","[0]); //文本中数据以 "," 分割
            if (i != 0)
                AtOpenExcel[i][0] = AtOpenExcel[i][0].Replace("\n", string.Empty); //每行首数据总喜欢带个 \n  要去掉

        }
    
    }
    //方法——读取相应单元格的数据
    public static string ReadExcel(int X, int Y)
    {
        // An out-of-range row or column returns an empty string; for example, X = 5 on a row split
        // into 3 cells gives "".
        if (Y >= AtOpenExcel.Length || X >= AtOpenExcel[Y].Length)
        {
            return string.Empty;
        }
        return AtOpenExcel[Y][X ];
    }
	
	
	 
}
