/*
 * Defines three value-type records for drawing data: an element record holding group, color, line
 * style, layer, centre and radius, angles, length and start and end points; a layer record; and a
 * block insertion record. Because they are structs, assigning one copies all of its fields, so a
 * changed copy has to be stored back wherever the record is kept.
 */
using System.Drawing;

namespace LaserDraw
{
    //DXFデータ構造体
    public struct DxfDataRecord
    {
        public uint Grp;      //グループ識別

        public Color Color;  //線色　マゼンダ
        public byte Line;    //線の種類　80μ

        public byte Patern;  //パターン　0
        public byte Width;   //線の太さ　幅１
        public byte Layer;   //レイヤー

        public double Cx;    //ADCenter_を使えば不要
        public double Cy;
        public double R;

        public double Qs;    //角度角度
        public double Qp;
        public double Dim;   //長さ

        public double Xs;   //始点
        public double Ys;
        public double Xe;     //終点
        public double Ye;
        public byte ColorNo; //HP-GLの加工抜け不足
        public bool LayerMode;    //レイヤーモードか
        /// <summary>
        /// Assigns every field, as a struct constructor must before it returns. A new record starts
        /// blue with ColorNo 22, Width 1, Patern 0, LayerMode true, and zero for all coordinates,
        /// angles and length.
        /// </summary>
        public DxfDataRecord(string para)
        {
            Grp = 0;
            Color = Color.Blue;
            ColorNo = 22;      //HP-GL加工抜け不足
            Line = 0;
            Patern = 0;
            Width = 1;
            Layer = 0;

            Cx = 0.0;
            Cy = 0.0;
            R = 0.0;

            Qs = 0.0;
            Qp = 0.0;
            Dim = 0.0;

            Xs = 0.0;    //始点
            Ys = 0.0;
            Xe = 0.0;
            Ye = 0.0;
            LayerMode = true;
        }
        /// <summary>
        /// Gives the same defaults as the other constructor except Patern, which takes dpatern
        /// instead of 0.
        /// </summary>
        public DxfDataRecord(string dname, byte dpatern)
        {
            Grp = 0;
            Color = Color.Blue;
            ColorNo = 22;      //HP-GL加工抜け不足
            Line = 0;
            Patern = dpatern;
            Width = 1;
            Layer = 0;

            Cx = 0.0;
            Cy = 0.0;
            R = 0.0;

            Qs = 0.0;
            Qp = 0.0;
            Dim = 0.0;

            Xs = 0.0;    //始点
            Ys = 0.0;
            Xe = 0.0;
            Ye = 0.0;
            LayerMode = true;
        }
    }

    public struct DxfLayerRecord
    {
        /// <summary>
        /// Byte range, so at most 256 distinct layer numbers fit before wrapping.
        /// </summary>
        public byte No;
        public string Name;
        public byte Line;
        public Color Color;

        /// <summary>
        /// Copies its four arguments into No, Name, Line and Color unchanged.
        /// </summary>
        public DxfLayerRecord(byte no, string n, byte l, Color c)
        {
            No = no;
            Name = n;
            Line = l;
            Color = c;
        }
    }
    //ブロック構造体
    public struct BlockRecord
    {
        public string Name;   //名前
        public double Cx;     //ブロック挿入点
        public double Cy;
        public double Byx;    //ブロック拡大率
        public double Byy;
        public double Q;      //ブロック角度

        public int Count;    //ブロックID

        /// <summary>
        /// The five geometry and name fields come straight from the arguments, while Count always
        /// starts at 0.
        /// </summary>
        public BlockRecord(string name, double cx, double cy, double byx, double byy, double q)
        {
            Name = name;
            Cx = cx;
            Cy = cy;
            Byx = byx;
            Byy = byy;
            Q = q;
            Count = 0;
        }
    }

}
