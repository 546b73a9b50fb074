/*
 * Checks a license ID against a name string. chkID first rejects one listed ID through
 * deleteIdChk. It then turns each character code of the name into five digits and sums those
 * digits column by column. From the five sums it rebuilds the expected ID using the letter tables
 * in noToStr3P and noToStr3P2. The check passes only when the rebuilt text equals the given ID
 * exactly.
 */
using System;
using System.Windows.Forms;

namespace LaserDraw
{
    class ClassID
    {
        /// <summary>
        /// Maps the last two decimal digits of no to letters, ones digit first and then tens, each
        /// through its own table; hundreds and above are dropped. For 23, the ones digit 3 gives L
        /// and the tens digit 2 gives F, so the result is LF. A single-digit number yields one
        /// letter.
        /// </summary>
        private static string noToStr3P(int no)
        {
            string wNoStr=Convert.ToString(no);
            string wKeta1="";
            string wKeta2="";
            wKeta1=wNoStr.Substring(wNoStr.Length-1);
            if(wNoStr.Length>1)wKeta2=wNoStr.Substring(wNoStr.Length-2,1);

            if(wKeta2=="9")wKeta2="T";
            else if(wKeta2=="8")wKeta2="R";
            else if(wKeta2=="7")wKeta2="P";
            else if(wKeta2=="6")wKeta2="M";
            else if(wKeta2=="5")wKeta2="K";
            else if(wKeta2=="4")wKeta2="B";
            else if(wKeta2=="3")wKeta2="D";
            else if(wKeta2=="2")wKeta2="F";
            else if(wKeta2=="1")wKeta2="H";
            else if(wKeta2=="0")wKeta2="X";
      
            if(wKeta1=="9")wKeta1="W";
            else if(wKeta1=="8")wKeta1="J";
            else if(wKeta1=="7")wKeta1="G";
            else if(wKeta1=="6")wKeta1="E";
            else if(wKeta1=="5")wKeta1="C";
            else if(wKeta1=="4")wKeta1="A";
            else if(wKeta1=="3")wKeta1="L";
            else if(wKeta1=="2")wKeta1="N";
            else if(wKeta1=="1")wKeta1="Q";
            else if(wKeta1=="0")wKeta1="S";

            return wKeta1+wKeta2;
        }
        /// <summary>
        /// Same scheme as noToStr3P but with different tables, so 23 yields M then G, giving MG.
        /// </summary>
        private static string noToStr3P2(int no)
        {
            string wNoStr = Convert.ToString(no);
            string wKeta1 = "";
            string wKeta2 = "";
            wKeta1 = wNoStr.Substring(wNoStr.Length - 1);
            if (wNoStr.Length > 1) wKeta2 = wNoStr.Substring(wNoStr.Length - 2, 1);

            if (wKeta2 == "9") wKeta2 = "S";
            else if (wKeta2 == "8") wKeta2 = "Q";
            else if (wKeta2 == "7") wKeta2 = "N";
            else if (wKeta2 == "6") wKeta2 = "L";
            else if (wKeta2 == "5") wKeta2 = "A";
            else if (wKeta2 == "4") wKeta2 = "C";
            else if (wKeta2 == "3") wKeta2 = "E";
            else if (wKeta2 == "2") wKeta2 = "G";
            else if (wKeta2 == "1") wKeta2 = "J";
            else if (wKeta2 == "0") wKeta2 = "W";

            if (wKeta1 == "9") wKeta1 = "Y";
            else if (wKeta1 == "8") wKeta1 = "H";
            else if (wKeta1 == "7") wKeta1 = "F";
            else if (wKeta1 == "6") wKeta1 = "D";
            else if (wKeta1 == "5") wKeta1 = "B";
            else if (wKeta1 == "4") wKeta1 = "K";
            else if (wKeta1 == "3") wKeta1 = "M";
            else if (wKeta1 == "2") wKeta1 = "P";
            else if (wKeta1 == "1") wKeta1 = "R";
            else if (wKeta1 == "0") wKeta1 = "T";

            return wKeta1 + wKeta2;
        }
        /// <summary>
        /// Returns true only if id matches the value derived from str. The listed id also closes
        /// the application before returning false.
        /// </summary>
        public static bool chkID(string str, string id)
        {
            try
            {
                if (!deleteIdChk(id))
                {
                    MessageBox.Show(str + "は、ライセンス代金未払いのため使用できません\n又、旧バージョンの使用も、今からの支払いもお断りいたします。");
                    Application.Exit();
                    return false;
                }

                string strs = "";
                int[] nums = new int[str.Length];
                string[] format = new string[str.Length];
                int i;
                // Pads each character code to five digits by prepending the loop index rather than
                // zeros, so code 65 becomes 265, then 3265, then 43265.
                for (i = 0; i < str.Length; i++)//整形
                {
                    nums[i] = Convert.ToInt32(str[i]);
                    format[i] = Convert.ToString(nums[i]);
                    int n=format[i].Length;
                    for (int m = n; m < 5; m++)
                    {
                        format[i] = Convert.ToString(m) + format[i];
                    }
                    strs += format[i]+"\n";
                }
                // idNo[n] is the sum of digit n over all padded codes, so each entry is at least
                // zero and grows with the length of str.
                int[] idNo = new int[5];
                for (int n = 0; n < 5; n++)
                {
                    for (int m = 0; m < str.Length; m++)
                    {
                        idNo[n] = Convert.ToInt32(format[m].Substring(n,1)) + idNo[n];
                    }
                }

                // Only IDs starting with LDR can match the letter form; any other id is compared
                // with the newline-joined padded codes. An id shorter than three characters throws
                // here, and the catch returns false.
                if (id.Substring(0, 3) == "LDR")
                {
                    strs = id.Substring(0, 3) + noToStr3P2(idNo[3]) + noToStr3P(idNo[4])
                        + noToStr3P2(idNo[1]) + noToStr3P(idNo[0]) + noToStr3P2(idNo[2]);
                }
                if (id == strs) return true;
                return false;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Returns false only for the single ID listed; chkID treats that result as a refusal.
        /// </summary>
        public static bool deleteIdChk(string str)
        {
            if (str == "IMC-LHEHJHAHJH")return false;
            return true;
        }
    }
}
