/*
 * Keeps an ini-style file in memory as a list of text lines. fileOpen loads the file, the typed
 * Read and Write methods find or change "entry=value" lines under a "[section]" header, and
 * UpdataFile writes the list back and then clears it. fileOpen must run first, because it creates
 * the list every other method uses, and writes only change that list until UpdataFile runs. Two
 * value records sit alongside it, each holding start, end and centre points and a radius: one adds
 * G and Chk, the other No, Grp, Patern, Id and Koutei.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;		// for Marshal

namespace LaserDraw
{
	/// <summary>
	/// ファイルの入出力
	/// </summary>
    public class IniFile//.iniファイル構築クラス
    {
        /// <summary>
        /// Holds the file's lines in order. It is null until fileOpen runs, so reads and writes
        /// before that throw NullReferenceException.
        /// </summary>
        private System.Collections.Specialized.StringCollection iList;

        //----------------.iniファイル読み書き----------------
        public bool fileOpen(string filename)//ファイルを開いてバッファへ読み込み
        {
            // The list is created before the existence check, so a missing file leaves an empty
            // buffer and later writes build the file from scratch.
            iList = new System.Collections.Specialized.StringCollection();
            if (!System.IO.File.Exists(filename))
            {
                return false;
            }
            try
            {
                string work;
                // Uses the same Encoding.Default that UpdataFile writes with, so text read here is
                // written back in the same encoding.
                System.IO.StreamReader sr = new System.IO.StreamReader(filename, System.Text.Encoding.Default);
                // Peek returns -1 only at end of stream, so every line is kept, blank lines
                // included.
                while (sr.Peek() != -1)
                {
                    work = sr.ReadLine();
                    iList.Add(work);
                }
                sr.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }//ファイルを開いてバッファへ読み込み

        public bool fileClose()//バッファをクリア
        {
            try
            {
                // Returns false when fileOpen was never called, because Clear on the null list
                // throws inside the try.
                iList.Clear();
                return true;
            }
            catch
            {
                return false;
            }
        }//バッファをクリア

        /// <summary>
        /// Section and entry names are compared whole, ignoring case, with no trimming. For the
        /// lines "[Pen]" and "Width=3", readSub("pen", "WIDTH") returns "3", but "Width = 3" has
        /// the key "Width " and does not match.
        /// </summary>
        private string readSub(string section, string entry)//バッファの指定セクションの、セクション・エントリ条件に合う文字列を返す
        {
            string w = "";
            string we; string wd;
            int pu;
            int i;
            section = "[" + section + "]";//セクション文字列

            for (i = 0; i < iList.Count; i++)
            {
                w = iList[i];
                if (String.Compare(w, section, true) == 0)
                {
                    // The scan stops at the next section header. Other lines without '=' are
                    // passed over.
                    for (int j = i + 1; j < iList.Count; j++)
                    {
                        w = iList[j];
                        if (w.StartsWith("[")) break;
                        pu = w.IndexOf("=");
                        // A result of pu >= 1 skips lines with no '=' and also lines whose key is
                        // empty, such as "=5".
                        if (pu >= 1)
                        {
                            wd = w.Substring(0, pu);
                            // Only the first '=' splits the line, so "a=b=c" has the key "a" and
                            // the value "b=c".
                            we = w.Substring(pu + 1, w.Length - pu - 1);
                            if (String.Compare(wd, entry, true) == 0)
                            {
                                return we;
                            }
                        }
                    }
                    // Only the first header with this name is searched, so a later section with
                    // the same name is ignored.
                    break;
                }
            }
            return "";//条件に合うセクションが見つからなかった
        }//バッファの指定セクションの、セクション・エントリ条件に合う文字列を返す

        public bool ReadBool(string section, string entry, bool defolt)//bool値の読み込み
        {
            string w = readSub(section, entry);//拡張読み込みルーチン
            // Only the exact text "0" or "1" counts; values such as "true" or " 1" give defolt.
            if (w == "0") return false; else if (w == "1") return true; else return defolt;
        }//bool値の読み込み

        public int ReadInt(string section, string entry, int defolt)//整数値の読み込み
        {
            string w = readSub(section, entry);//拡張読み込みルーチン
            try
            {
                // An empty value looks the same as a missing entry, so both give defolt. Text such
                // as "3.5", or a number outside the Int32 range, throws and is caught.
                if (w == "") return defolt;
                else return Convert.ToInt32(w);
            }
            catch
            {
                return defolt;
            }
        }//整数値の読み込み

        public float ReadFloat(string section, string entry, float defolt)//単精度浮動小数点の読み込み
        {
            string w = readSub(section, entry);//拡張読み込みルーチン
            try
            {
                // Parsing uses the current culture, as WriteFloat's Convert.ToString does, so the
                // decimal separator follows the machine's settings.
                if (w == "") return defolt;
                else return Convert.ToSingle(w);
            }
            catch
            {
                return defolt;
            }
        }//単精度浮動小数点の読み込み

        public string ReadString(string section, string entry, string defolt)//文字列の読み込み
        {
            string w = readSub(section, entry);//拡張読み込みルーチン
            if (w == "") return defolt; else return w;
        }//文字列の読み込み

        private void writeSub(string section, string entry, string defolt)//書き込み汎用ルーチン
        {
            string w = "";
            int secpoint = -1, entpoint = -1;
            section = "[" + section + "]";
            entry = entry + "=";
            int i, j;
            for (i = 0; i < iList.Count; i++)
            {
                w = iList[i];
                // As in reading, the section matches case-insensitively.
                if (String.Compare(w, section, true) == 0)//セクションと一致したら
                {
                    secpoint = i;
                    for (j = i + 1; j < iList.Count; j++)
                    {
                        w = (string)iList[j];
                        // The entry scan ends at the first line without '=', such as a blank line
                        // or the next header. An entry placed after such a line is not matched,
                        // and a new line is inserted under the header instead.
                        if (w.IndexOf("=") < 0) { entpoint = -1; break; }//エントリなし
                        // The "=" appended above stops "Width" from matching "Width2=...", and the
                        // comparison ignores case.
                        if (w.StartsWith(entry, true, null))//エントリと一致したら
                        {
                            entpoint = j;
                            break;
                        }
                    }
                    break;
                }
            }
            if ((secpoint > -1) && (entpoint > -1))//書き込むエントリがあった時
            {
                // The whole line is rewritten, so the key takes the caller's spelling and case.
                iList[entpoint] = entry + defolt;
                return;
            }
            if ((secpoint > -1) && (entpoint == -1))//エントリがなかった時
            {
                // A new entry goes directly below the header, ahead of the section's existing
                // entries.
                iList.Insert(secpoint + 1, entry + defolt);
                return;
            }
            // entpoint is only set inside the section branch, so secpoint == -1 always comes with
            // entpoint == -1.
            if ((secpoint == -1) && (entpoint == -1))//セクションがなかった時
            {
                iList.Add(section);
                iList.Add(entry + defolt);
                return;
            }
        }//書き込み汎用ルーチン

        public void WriteBool(string section, string entry, bool defolt)//bool値の書き込み
        {
            // Writes "1" or "0", the only values ReadBool turns into true or false.
            if (defolt) writeSub(section, entry, "1"); else writeSub(section, entry, "0");//拡張書き込みルーチン
        }//bool値の書き込み

        public void WriteInt(string section, string entry, int defolt)//整数値の書き込み
        {
            string w = Convert.ToString(defolt);
            writeSub(section, entry, w);//拡張書き込みルーチン
        }//整数値の書き込み

        public void WriteFloat(string section, string entry, float defolt)//単精度浮動小数点の書き込み
        {
            string w = Convert.ToString(defolt);
            writeSub(section, entry, w);//拡張書き込みルーチン
        }//単精度浮動小数点の書き込み

        public void WriteString(string section, string entry, string defolt)//文字列の書き込み
        {
            writeSub(section, entry, defolt);//拡張書き込みルーチン
        }//文字列の書き込み

        public void UpdataFile(string filename)//バッファを実ファイルに反映
        {
            try
            {
                // Passing false overwrites the file. After a successful write the list is cleared,
                // so later reads return defaults until fileOpen runs again. On failure the list is
                // kept and a message box is shown instead of an exception.
                System.IO.StreamWriter sw = new System.IO.StreamWriter(filename, false, System.Text.Encoding.Default);
                for (int i = 0; i < iList.Count; i++)
                {
                    sw.WriteLine((string)iList[i]);
                }
                sw.Close();
                iList.Clear();
            }
            catch
            {
                MessageBox.Show(filename + "の書き込みに失敗しました！");
                return;
            }
        }//バッファを実ファイルに反映
        //---------------------------------------
    }//.iniファイル構築クラス

	/// <summary>
	/// NcRecordの概要の説明です
	/// 
	/// G：位置決め、直線補間、円弧補間
	/// Xs :開始Ｘ座標
	/// Ys :開始Ｙ座標
	/// Xe :終了Ｘ座標
	/// Ye :終了Ｙ座標
	/// Cx :円の中心Ｘ座標
	/// Cy :円の中心Ｙ座標
	/// R  :円の半径
	/// 
	/// </summary>
	public struct NcRecord
	{
		public byte G;
		public double Xs;
		public double Ys;
		public double Xe;
		public double Ye;
		public double Cx;
		public double Cy;
		public double R;
		public bool Chk;

		public NcRecord(byte g, double xs, double ys, double xe, double ye, double cx, double cy, double r)
		{
			G = g;
			Xs = xs;
			Ys = ys;
			Xe = xe;
			Ye = ye;
			Cx = cx;
			Cy = cy;
			R = r;
			Chk = false;
		}
		/// <summary>
		/// The chk argument is not read. Every number is zero and Chk is true, while the other
		/// constructor always sets Chk false.
		/// </summary>
		public NcRecord(bool chk)
		{
			G = 0;
			Xs = 0;
			Ys = 0;
			Xe = 0;
			Ye = 0;
			Cx = 0;
			Cy = 0;
			R = 0;
			Chk = true;
		}
	}
	//----------------------------------------

	public struct ListData{
		public int No;
		public int Grp;
		public byte Patern;
		public double Xs;
		public double Ys;
		public double Xe;
		public double Ye;
		public double Cx;
		public double Cy;
		public double R;
		public int Id;
		public int Koutei;

		/// <summary>
		/// Id, Koutei and Grp always start at 0; only No, Patern and the geometry come from the
		/// arguments.
		/// </summary>
		public ListData(int no, byte p, double xs, double ys, double xe, double ye, double cx, double cy, double r){
			No = no;
			Id = 0;
			Koutei = 0;
			Grp = 0;
			Patern=p;
			Xs = xs;
			Ys = ys;
			Xe = xe;
			Ye = ye;
			Cx = cx;
			Cy = cy;
			R = r;
		}
	}
}
