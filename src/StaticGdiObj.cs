namespace DrawPics
{
    using System.Drawing;

    ///<summary>只创建一次的绘图对象</summary>
    internal static class StaticGdiObj
    {
        ///<summary>左对齐，垂直居中：姓名与文字</summary>
        public static readonly StringFormat stringFormat1 = new StringFormat { Alignment = StringAlignment.Near, LineAlignment = StringAlignment.Center };
        ///<summary>水平垂直居中：次数、分数、时间</summary>
        public static readonly StringFormat stringFormat2 = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
        ///<summary>水平垂直居中，不换行：考试线路与项目名称</summary>
        public static readonly StringFormat stringFormat3 = new StringFormat(StringFormatFlags.NoWrap) { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
    }
}
