/*
 * Builds the product details text: numbered tokens are laid out as a fixed header followed by rows
 * of three tab-separated columns, and a free-text body is appended. While laying out, it records
 * the widest first-column and second-column tokens as Shift_JIS byte counts. Those widths are read
 * through GetTabStop1 and GetTabStop2 and reflect the most recent CreateProductDetails call, since
 * each call resets them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Jp.Velrivan.Checker.Common.Util
{
    /// <summary>
    /// 詳細文を作成するクラス
    /// </summary>
    public class CreateDetailsArea
    {
        // タブストップ1位置
        private int tabStop1 = 0;

        // タブストップ2位置
        private int tabStop2 = 0;


        /// <summary>
        /// タブストップ1の位置を返す。
        /// </summary>
        /// <returns>タブストップ1の位置</returns>
        public int GetTabStop1()
        {
            return this.tabStop1;
        }

        /// <summary>
        /// タブストップ2の位置を返す。
        /// </summary>
        /// <returns>タブストップ2の位置</returns>
        public int GetTabStop2()
        {
            return this.tabStop2;
        }

        /// <summary>
        /// 詳細欄（製品情報）に表示する文字列を作成する。
        /// </summary>
        /// <param name="mapData">詳細データ</param>
        /// <param name="strData">詳細文</param>
        /// <returns>詳細欄に表示する文字列</returns>
        public string CreateProductDetails(Dictionary<string, string> mapData, string strData)
        {
            StringBuilder description = new StringBuilder();

            // Tokens 1 to 6 form a fixed header; from the seventh on, tabCounter2 cycles 7, 8, 9
            // so that every later group of three becomes one row of three columns.
            int tabCounter2 = 7;
            // Counts only non-empty tokens, so header positions follow the nonblank values, not
            // the raw keys.
            int count = 1;

            // (1)MapをSortedMapに変換する。
            SortedDictionary<int, string> tokenMap = new SortedDictionary<int, string>();

            // Widths restart from zero on every call so values from an earlier product do not
            // carry over.
            this.tabStop1 = 0;
            this.tabStop2 = 0;

            foreach(KeyValuePair<string, string> data in mapData)
            {
                // Keys must be decimal integers or int.Parse throws; "1" and "01" map to the same
                // number and the later one enumerated wins. Numeric sorting puts 10 after 9.
                tokenMap[int.Parse(data.Key)] = data.Value;
            }

            // (2)ソート済みDictionaryをIterator でループ
            foreach (KeyValuePair<int, string> token in tokenMap)
            {
                // 空文字列は扱わない
                if (!String.IsNullOrEmpty(token.Value))
                {
                    // Header: token 1 has no prefix, token 2 follows a full-width space, token 3
                    // starts a new line, token 4 starts after a blank line, and tokens 5 and 6
                    // follow it after tabs.
                    if (count == 1) {
                        description.Append("");
                    } else if (count == 2) {
                        description.Append("　");
                    } else if (count == 3) {
                        description.Append(Environment.NewLine);
                    } else if (count == 4) {
                        // Token 4 opens the first tab-aligned line, so its width counts toward the
                        // first column.
                        this.SetProductDetailsTabStop1(token.Value);
                        description.Append(Environment.NewLine);
                        description.Append(Environment.NewLine);
                    } else if (count == 5) {
                        this.SetProductDetailsTabStop2(token.Value);
                        description.Append("\t");
                    } else if (count == 6) {
                        description.Append("\t");
                    } else if (tabCounter2 == 7) {
                        // The trailing space matches the leading space appended before the value,
                        // so a first-column value "ab" counts as 3 bytes.
                        this.SetProductDetailsTabStop1(token.Value + " ");
                        description.Append(Environment.NewLine);
                        description.Append(" ");
                        tabCounter2 = 8;
                    } else if (tabCounter2 == 8) {
                        this.SetProductDetailsTabStop2(token.Value + " ");
                        description.Append("\t ");
                        tabCounter2 = 9;
                    } else if (tabCounter2 == 9)  {
                        description.Append("\t ");
                        tabCounter2 = 7;
                    }
                    description.Append(token.Value);
                    count++;
                }
            }
            // Two newlines separate the token block from the body, whose literal backslash-n
            // sequences become real line breaks; a null strData throws on the Replace.
            description.Append(Environment.NewLine);
            description.Append(Environment.NewLine);

            // 詳細文
            description.Append(strData.Replace("\\n", Environment.NewLine));

            return description.ToString();
    }

        /// <summary>
        /// 製品情報欄にて、一番長い文字列の長さを、
        /// SJISにエンコードしたときのバイト数に変換し、セットする。
        /// </summary>
        /// <param name="text">製品情報の文字列</param>
        private void SetProductDetailsTabStop1(string text)
        {
            // Shift_JIS counts ASCII characters as one byte and full-width Japanese characters as
            // two, so "製品" measures 4; only a larger width replaces the stored one.
            int byteCount = Encoding.GetEncoding("Shift_JIS").GetByteCount(text);

            this.tabStop1 = byteCount > this.tabStop1 ? byteCount : this.tabStop1;
        }

        /// <summary>
        /// 製品情報欄にて、2番目に長い文字列の長さを、
        /// SJISにエンコードしたときのバイト数に変換し、セットする。
        /// </summary>
        /// <param name="text">製品情報の2番目に長い文字列</param>
        private void SetProductDetailsTabStop2(string text)
        {
            int byteCount = Encoding.GetEncoding("Shift_JIS").GetByteCount(text);

            this.tabStop2 = byteCount > this.tabStop2 ? byteCount : this.tabStop2;
        }
    }
}
