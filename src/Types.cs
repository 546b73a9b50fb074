namespace LaserDraw
{
    // Plain value types for points and for the results of the geometry helpers (ClassCall,
    // ClassNc). F of the TFPdata2/3/8 results counts the points found; F of TFPdata says whether
    // the one point was found.
    public struct T2Ddata
    {
        public double x, y;
    }

    public struct T2DdataF
    {
        public float x, y;
    }

    public struct T2DdataI
    {
        public double x, y;
        public int No, Grp;

        public T2DdataI(double x, double y, int no, int grp)
        {
            this.x = x;
            this.y = y;
            No = no;
            Grp = grp;
        }
    }

    public struct TFPdata
    {
        public bool F;
        public double x, y;

        public TFPdata(bool f, double x, double y)
        {
            F = f;
            this.x = x;
            this.y = y;
        }
    }

    public struct TFPdata2
    {
        public int F;
        public double x1, y1, x2, y2;

        public TFPdata2(int f, double x1, double y1, double x2, double y2)
        {
            F = f;
            this.x1 = x1;
            this.y1 = y1;
            this.x2 = x2;
            this.y2 = y2;
        }
    }

    public struct TFPdata3
    {
        public int F;
        public double x1, y1, x2, y2, r;
    }

    public struct TFPdata8
    {
        public int F;
        public double x1, y1, x2, y2, x3, y3, x4, y4, x5, y5, x6, y6, x7, y7, x8, y8;
    }
}
