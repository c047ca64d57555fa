/*
 * Loads the system configuration file through ConfXMLReader.SetFile and turns any load failure
 * into VC040013, passing 2 as the third argument.
 */
using Jp.Velrivan.Checker.Common.Util;
using System;

 
namespace Jp.Velrivan.Checker.Common.Util
{
    public class SysConfXMLReader : ConfXMLReader
    {
        //設定ファイルの定義
        public SysConfXMLReader(string fileName)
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
