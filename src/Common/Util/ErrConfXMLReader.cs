/*
 * Loads the error message definition file through the base reader and turns any load failure into
 * a VelriVanException with message ID VC040013 and exit code 2.
 */
using Jp.Velrivan.Checker.Common.Util;
using System;


namespace Jp.Velrivan.Checker.Common.Util
{
    public class ErrConfXMLReader : ConfXMLReader
    {
        //エラーコードファイルの定義
        public ErrConfXMLReader(string fileName)
        {
            try
            {
                this.SetFile(fileName);
            }catch (Exception)
            {
                throw new VelriVanException("VC040013", "設定ファイルの読み込み中に例外が発生しました。", 2);
            }
        }
    }
}
