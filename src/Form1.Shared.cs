/*
 * Holds the form's shared static state: the single Form1 instance, user identity and sharing
 * flags, three ArrayList collections of drawing data, and the selection mode, output size and text
 * size settings. LineRecord stores one drawn segment.
 */
using System.Windows.Forms;
using System.Collections;

namespace LaserDraw
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Built by Form1's static initialization, so the first use of any static member of Form1
        /// also constructs this form.
        /// </summary>
        public static Form1 form1 = new Form1();
        public static string userName = "";
        public static string userID = "";
        public static bool SherUserFlag = false;  //共有かどうか
        public static bool OpenGLDoubleBufferFlag = true;  //裏画面処理してフリッカーを防止

        /// <summary>
        /// ArrayList stores items as object, so struct records are boxed, and each cast back gives
        /// a copy.
        /// </summary>
        private static ArrayList lineData = new ArrayList();    //加工パスデータ
        public static ArrayList CadData = new ArrayList();     //元画面　データライン
        public static ArrayList WakuDat2 = new ArrayList();    //白枠　Dat2データ

        public static char selectMode = 'I';    //選択モード
        public static float outSizeX = 100.0f;  //基準サイズ
        public static float outSizeY = 50.0f;   //基準サイズ
        public static bool Stop = true;         //ビームストップ文字サイズ
        public static float TextHeight = 10;    //　同上
        public static float TextWidth = 10f;    //　同上
        public static uint GrpCount = 0;        //CadDataで選択した線のグループ　CadData.CadData[n].GrpCount=GroupCount
        public static ArrayList nList = new ArrayList();  //dat2分割　移動中

        //加工で書いた線の管理用
        public struct LineRecord
        {
            public double Xs, Ys, Xe, Ye;
            public int Z;
            /// <summary>
            /// Copies both endpoints and Z exactly as given.
            /// </summary>
            public LineRecord(double xs, double ys, double xe, double ye, int z)
            {
                Xs = xs;
                Ys = ys;
                Xe = xe;
                Ye = ye;
                Z = z;
            }
        }

        private delegate void SetTextCallback(string text);
    }

}
